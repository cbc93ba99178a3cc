/*
 * Exposes file upload, download and management operations as a WCF service, forwarding each call
 * unchanged to an IFiles implementation resolved from the Castle container. The constructor
 * registers three container configuration files, and the private _Files property resolves IFiles
 * on first use and caches it per instance. A resolution failure is turned into a FaultException
 * carrying a FileFault, so WCF clients receive a typed fault. The id returned by UploadStart is
 * the one that UploadChunk, UploadFinish and AbortUpload calls later pass along.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Autodesk.Social.Services.Files;
using Autodesk.Social.Services.Files.ServiceContracts;

namespace Autodesk.Social.Files.Services
{
    public class FilesService : IFileUploadService, IFileDownloadService, IFilesService
    {
        #region Public methods

        public FilesService()
        {
            // The files are added before any Resolve so the container knows the IFiles
            // registration; InitializeComponents.Startup relies on this by constructing a
            // FilesService before it resolves IFiles.
            Core.InversionOfControl.CastleClassFactory.Instance.AddConfigFile("CoreCastle.config");
            Core.InversionOfControl.CastleClassFactory.Instance.AddConfigFile("FilesCastle.config");
            Core.InversionOfControl.CastleClassFactory.Instance.AddConfigFile("WebCastle.config");
        }

        public SynchronousFileUploadResponseMessage SynchronousUpload(SynchronousFileUploadMessage message)
        {
            return _Files.SynchronousUpload(message);
        }

        public void AbortUpload(string uploadId)
        {
            _Files.AbortUpload(uploadId);
        }

        public string UploadStart(
            string applicationId,
            string scopingId,
            long contentLength,
            Dictionary<string, object> attributes,
            string finishedCallbackUrl)
        {
            return _Files.UploadStart(
                applicationId,
                scopingId,
                contentLength,
                attributes,
                finishedCallbackUrl);
        }

        public void UploadChunk(FileUploadMessage message)
        {
            // Only the upload id and the stream are taken from the message and forwarded.
            _Files.UploadChunk(message.UploadId, message.Stream);
        }

        public void UploadFinish(string uploadId)
        {
            _Files.UploadFinish(uploadId);
        }

        public FileDownloadMessageStream DownloadFile(FileDownloadMessage message)
        {
            return _Files.GetFileContents(message.FileId);
        }

        public FileElement GetFileById(string id)
        {
            return _Files.GetFileById(id);
        }

        public void DeleteFile(string fileId)
        {
            _Files.DeleteFile(fileId);
        }

        public void UpdateFileAttributes(string fileId, Dictionary<string, object> newAttributeValues)
        {
            _Files.UpdateFileAttributes(fileId, newAttributeValues);
        }

        public IList<FileElement> GetFilesThatMatchAttributes(string applicationId, string scopingId, IDictionary<string, object> attributeValuesToMatch)
        {
            // ToList materialises the sequence, so the result is a concrete list WCF can serialise
            // and any deferred query runs inside this call.
            var fileElements = _Files.GetFilesThatMatchAttributes(applicationId, scopingId, attributeValuesToMatch).ToList();
            return fileElements;
        }
        #endregion

        #region Properties

        private IFiles _Files
        {
            get
            {
                // Resolution happens at most once per successful call path on an instance, and
                // later calls reuse the cached value.
                if (_filesValue == null)
                {
                    try
                    {
                        lock (_lockObj)
                        {
                            _filesValue = Core.InversionOfControl.CastleClassFactory.Instance.Resolve<IFiles>();
                        }
                    }
                    catch (Exception ex)
                    {
                        var fileFault = new FileFault();
                        // The fault reason holds ex.ToString(), so the client receives the full
                        // exception text, including the stack trace.
                        throw new FaultException<FileFault>(fileFault, new FaultReason(ex.ToString()));
                    }
                }

                return _filesValue;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// This field is static, so the lock is shared by every FilesService instance, while the
        /// cached _filesValue belongs to each instance.
        /// </summary>
        private static object _lockObj = new object();
        private IFiles _filesValue = null;

        #endregion
    }
}
