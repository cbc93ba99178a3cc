/*
 * Stores uploaded files by pairing a metadata repository with a content storage back end. A
 * chunked upload runs UploadStart, which creates a record with status Uploading and the expected
 * size. Any number of UploadChunk calls then append to a temporary file named by the record id and
 * add to its byte count. UploadFinish checks the count, marks the record Processing and hands the
 * temporary file to storage with callbacks that complete or discard the record. SynchronousUpload
 * does this in one call, and the remaining operations read, update or delete records while keeping
 * repository and storage in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Social.Core;
using Autodesk.Social.Services.Files.Configuration;
using Autodesk.Social.Services.Files.Internals;
using Autodesk.Social.Services.Files.Repository;
using Autodesk.Social.Services.Files.ServiceContracts;
using Autodesk.Social.Core.Files;
using Castle.Core.Logging;
using Autodesk.Social.Core.ExceptionHandling;
using File = Autodesk.Social.Services.Files.Repository.File;
using System.Linq;

namespace Autodesk.Social.Services.Files
{
    /// <summary>
    /// Implementation for the files service
    /// </summary>
    [SoapFaultExceptionHandling(DefaultFault = typeof(FileFault))]
    [Castle.Core.Interceptor(typeof(ExceptionInterceptor))]
    public class FilesImplementation : IFiles
    {
        /// <summary>
        /// Holds the file records, whose UploadStatus, Size and BytesUploaded drive every upload
        /// step below.
        /// </summary>
        private readonly IFileRepository _fileRepository;
        /// <summary>
        /// Content store whose saves and deletes are keyed by the record id; asynchronous saves
        /// report back with a SaveFileCallbackContext.
        /// </summary>
        private readonly IFileStorage<SaveFileCallbackContext> _fileStorage;
        /// <summary>
        /// Supplies TempPath for the chunk files and MaxSynchronousUploadSize for
        /// SynchronousUpload.
        /// </summary>
        private readonly IFilesImplementationSettings _settings;
        /// <summary>
        /// Starts as NullLogger.Instance, so logging calls work even when no logger is ever
        /// assigned through Logger.
        /// </summary>
        private ILogger _logger = NullLogger.Instance;
        /// <summary>
        /// File-system access for the temporary chunk files; directory creation in _GetUploadPath
        /// calls Directory directly instead.
        /// </summary>
        private readonly IFileIO _fileIO;
        /// <summary>
        /// Called after each successful asynchronous save with both the repository and the storage.
        /// </summary>
        private readonly IAbandonedUploadChecker _abandonedUploadChecker;
        /// <summary>
        /// Receives the save context, which carries the callback URL, together with the outcome of
        /// each asynchronous save.
        /// </summary>
        private readonly IUploadCallbackSender _callbackSender;

        /// <summary>
        /// Constructor
        /// </summary>
        public FilesImplementation(IFilesImplementationSettings settings, IFileRepository fileRepository, IFileIO fileIO,
                                   IFileStorage<SaveFileCallbackContext> fileStorage,
                                   IAbandonedUploadChecker abandonedUploadChecker, IUploadCallbackSender callbackSender)
        {
            _fileRepository = fileRepository;
            _fileStorage = fileStorage;
            _settings = settings;
            _fileIO = fileIO;
            _abandonedUploadChecker = abandonedUploadChecker;
            _callbackSender = callbackSender;
        }

        /// <summary>
        /// Logger
        /// </summary>
        public ILogger Logger
        {
            get { return _logger; }
            set { _logger = value; }
        }

        /// <summary>
        /// Start an upload
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="scopingId"></param>
        /// <param name="contentLength"></param>
        /// <param name="attributes"></param>
        /// <param name="finishedCallbackUrl"></param>
        public string UploadStart(string applicationId, string scopingId, long contentLength, Dictionary<string, object> attributes, string finishedCallbackUrl)
        {
            // The record starts with status Uploading and Size equal to contentLength; the
            // returned id is what UploadChunk, UploadFinish and AbortUpload take as uploadId.
            var file = _CreateFileForUpload(applicationId, scopingId, contentLength, attributes, finishedCallbackUrl);
            return file.Id;
        }

        /// <summary>
        /// Upload a chunk of data
        /// </summary>
        /// <param name="uploadId">Id of the already started upload</param>
        /// <param name="chunkStream">Stream containing the chunk of the data to save</param>
        public void UploadChunk(string uploadId, Stream chunkStream)
        {
            // Throws NotFoundException before anything is written if no record exists for this id.
            var file = _GetFileFromId(uploadId);

            // Appends to the temporary file, so chunks must arrive in order; nothing here checks
            // offsets.
            int bytesRead = _StoreChunkToDisk(uploadId, chunkStream);
            
            // The running total is later compared with Size by UploadFinish; for example, Size
            // 100000 sent as chunks of 70000 and 30000 reaches 100000 and passes.
            _UpdateFile(file, bytesRead);
        }

        /// <summary>
        /// Finish uploading a file
        /// </summary>
        /// <param name="uploadId">The id of the file being uploaded</param>
        [SoapFaultExceptionHandling(Exception = typeof(CorruptFileException), Fault = typeof(CorruptFileFault))]
        public void UploadFinish(string uploadId)
        {
            // GetValueForInvalidData in the nested class returns the last record read, which may
            // be null or short of bytes, so the checks below repeat both conditions.
            var getFile = new RetryingGetFile(uploadId, _fileRepository, Logger);
            var file = getFile.RetrieveData();

            if (file == null)
            {
                throw new NotFoundException("File not found: id=" + uploadId);
            }

            // Only an Uploading record may be finished; because the status becomes Processing
            // below, a second UploadFinish for the same id throws FilesException here.
            if (file.UploadStatus != UploadStatus.Uploading)
            {
                var msg = string.Format("Expected uploadStatus of Uploading, but got {0} for file {1}", file.UploadStatus, uploadId);
                throw new FilesException(msg);
            }

            // A mismatch, for example Size 100000 with BytesUploaded 70000, is reported as
            // CorruptFileException, which the method's attribute maps to CorruptFileFault.
            if (file.Size != file.BytesUploaded)
            {
                var msg = string.Format("TotalBytes uploaded ({0}) does not match expected file size ({1}) for file {2}", file.BytesUploaded, file.Size, uploadId);
                throw new CorruptFileException(msg);
            }

            // Persisted before the save starts, so a repeated finish fails the status check and
            // FileElement.IsUploading stays true until the success callback runs.
            _SetUploadStatus(file, UploadStatus.Processing);

            var path = _GetUploadPath(file.Id);
            // The temporary file assembled by UploadChunk becomes the source stream for the
            // storage save.
            var uploadStream = _fileIO.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            // The context carries the record and its callback URL, which stays unset when
            // UploadStart received an empty URL.
            var context = new SaveFileCallbackContext(file, file.AsynchronousUploadFinishCallbackUrl);

            // The outcome arrives through _UploadCompleteCallback, _UploadAbortedCallback or
            // _UploadErrorCallback, each of which is given this context.
            _fileStorage.SaveFile(uploadStream, file.Id, new SaveFileCallbackInfo<SaveFileCallbackContext>(context, new SaveFileSuccessCallback<SaveFileCallbackContext>(_UploadCompleteCallback), new SaveFileAbortedCallback<SaveFileCallbackContext>(_UploadAbortedCallback), new SaveFileErrorCallback<SaveFileCallbackContext>(_UploadErrorCallback)));
        }

        /// <summary>
        /// Upload the whole file in one step 
        /// </summary>
        /// <param name="message"></param>
        [SoapFaultExceptionHandling(Exception = typeof(CorruptFileException), Fault = typeof(CorruptFileFault))]
        [SoapFaultExceptionHandling(Exception = typeof(FileTooLargeException), Fault = typeof(FileTooLargeFault))]
        public SynchronousFileUploadResponseMessage SynchronousUpload(SynchronousFileUploadMessage message)
        {
            // No callback URL is passed, so no finish notification URL is recorded for this
            // record.
            var file = _CreateFileForUpload(message.ApplicationId, message.ScopingId, message.ContentLength, message.Attributes, null);
            // save the file in the drop
            try
            {
                // The record passes through Processing while the stream is written, and becomes
                // UploadComplete only after SynchronousSaveFile returns without throwing.
                _SetUploadStatus(file, UploadStatus.Processing);
                // FileTooLargeException and CorruptFileException, if thrown from here, are mapped
                // to their faults by the method's attributes.
                _fileStorage.SynchronousSaveFile(message.Stream, file.Id, _settings.MaxSynchronousUploadSize);
                _SetUploadStatus(file, UploadStatus.UploadComplete);
            }
            catch (Exception)
            {
                // Rollback removes any stored content first and then the record, before rethrowing
                // the original exception.
                try
                {
                    // Only FilesException is swallowed here; any other exception type from this
                    // delete escapes the catch block and replaces the original error.
                    _fileStorage.DeleteFile(file.Id);
                }
                catch (FilesException)
                {
                }

                _fileRepository.DeleteFile(file);
                // throw; rethrows the original exception with its stack trace intact.
                throw;
            }

            return new SynchronousFileUploadResponseMessage{ FileId = file.Id };
        }

        /// <summary>
        /// Download the contents of the  file 
        /// </summary>
        /// <param name="fileId"></param>
        [SoapFaultExceptionHandling(Exception = typeof(NotFoundException), Fault = typeof(NotFoundFault))]
        public FileDownloadMessageStream GetFileContents(string fileId)
        {
            // Reads the repository directly, so a missing id produces this message, but it is
            // still a NotFoundException.
            var file = _fileRepository.GetFileById(fileId);
            if (file == null)
            {
                var msg = string.Format("Could not find file with fileId={0}", fileId);
                throw new NotFoundException(msg);
            }

            var fileStream = _fileStorage.GetFileContents(fileId);
            // StreamLength comes from the record's Size, not from the stream itself.
            var message = new FileDownloadMessageStream
                {
                    FileId = fileId,
                    StreamLength = file.Size,
                    Stream = fileStream,
                    Attributes = file.Attributes
                };

            return message;
        }
        /// <summary>
        /// Abort uploading a start, as well as uploaded chunks of data
        /// </summary>
        /// <param name="uploadId">id of the upload that is being deleted</param>
        [SoapFaultExceptionHandling(Exception = typeof(NotFoundException), Fault = typeof(NotFoundFault))]
        public void AbortUpload(string uploadId)
        {
            var file = _GetFileFromId(uploadId);
            if (file == null)
            {
                throw new NotFoundException("Could not find file with id: " + uploadId);
            }

            // if the file is uploaded, do nothing.  The user either finished uploading but shouldn't have called this,
            // or just didn't get the finish callback.
            if (file.UploadStatus == UploadStatus.UploadComplete)
            {
                return;
            }

            // abort uploading the file
            _fileStorage.AbortSave(uploadId);

            // delete the file from the database
            _fileRepository.DeleteFile(file);
        }

        /// <summary>
        /// Gets a file element from the database based off the id
        /// </summary>
        /// <param name="id">id of the file to get</param>
        [SoapFaultExceptionHandling(Exception = typeof(NotFoundException), Fault = typeof(NotFoundFault))]
        public FileElement GetFileById(string id)
        {
            // _GetFileFromId throws NotFoundException for an unknown id, which the attribute maps
            // to NotFoundFault.
            var file = _GetFileFromId(id);
            return _ConvertFileToFileElement(file);
        }

        /// <summary>
        /// Deletes a file
        /// </summary>
        /// <param name="id">id of the file to delete</param>
        [SoapFaultExceptionHandling(Exception = typeof(NotFoundException), Fault = typeof(NotFoundFault))]
        public void DeleteFile(string id)
        {
            var file = _GetFileFromId(id);
            if (file == null)
            {
                throw new NotFoundException("Could not find file with id: " + id);
            }

            // The record is deleted first; if the storage delete then throws, RestoreFile puts the
            // record back and the original exception is rethrown.
            _fileRepository.DeleteFile(file);

            try
            {
                _fileStorage.DeleteFile(id);
            }
            catch (Exception)
            {
                _fileRepository.RestoreFile(file);
                throw;
            }
        }
        
        /// <summary>
        /// Updates a file's attributes
        /// </summary>
        /// <param name="fileId">The id of the file to update</param>
        /// <param name="newAttributeValues">A dictionary of name-value pairs to update</param>
        [SoapFaultExceptionHandling(Exception = typeof(NotFoundException), Fault = typeof(NotFoundFault))]
        public void UpdateFileAttributes(string fileId, Dictionary<string, object> newAttributeValues)
        {
            var file = _GetFileFromId(fileId);
            if (file == null)
            {
                throw new NotFoundException("Could not find file with id: " + fileId);
            }

            // Merges rather than replaces: existing keys are overwritten, new keys are added and
            // unmentioned keys are kept. For example, {a:1, b:2} updated with {b:3, c:4} becomes
            // {a:1, b:3, c:4}.
            foreach (var value in newAttributeValues)
            {
                file.Attributes[value.Key] = value.Value;
            }

            // A single UpdateFile persists all changes after the loop.
            _fileRepository.UpdateFile(file);
        }
        
        /// <summary>
        /// Gets the file elements that match the given attributes
        /// </summary>
        /// <param name="applicationId">The application ID to scope onto</param>
        /// <param name="scopingId">The scoping ID to scope onto</param>
        /// <param name="attributeValuesToMatch">The attributes to match</param>
        /// <returns>the matching files converted to file elements.</returns>
        public IEnumerable<FileElement> GetFilesThatMatchAttributes(string applicationId, string scopingId, IDictionary<string, object> attributeValuesToMatch)
        {
            var files = _fileRepository.GetFilesByAttributes(applicationId, scopingId, attributeValuesToMatch, null);
            // Select is lazy, so each record is converted only when the caller enumerates the
            // result, and again on each further enumeration.
            return files.Select(f => _ConvertFileToFileElement(f));
        }

        /// <summary>
        /// Maps a record to its contract; null maps to null, and IsUploading is true for every
        /// status other than UploadComplete, including Processing.
        /// </summary>
        private static FileElement _ConvertFileToFileElement(File f)
        {
            if (f == null)
            {
                return null;
            }
            return new FileElement
                {
                    Id = f.Id,
                    Size = f.Size,
                    CreationTime = f.CreationTime,
                    Attributes = f.Attributes,
                    IsUploading = f.UploadStatus != UploadStatus.UploadComplete
                };
        }

        /// <summary>
        /// Success path of UploadFinish: removes the temporary chunk file, marks the record
        /// UploadComplete, clears abandoned versions, then sends the Success notification.
        /// </summary>
        private void _UploadCompleteCallback(SaveFileCallbackContext context)
        {
            Logger.Info("UploadComplete called for file " + context.FileBeingSaved.Id);
            var path = _GetUploadPath(context.FileBeingSaved.Id);
            _fileIO.DeleteFile(path);
            // Re-reads the record instead of using the context's copy, so changes made since
            // UploadFinish captured it are kept. Throws NotFoundException if the record was
            // deleted in the meantime.
            var updatedFile = _GetFileFromId(context.FileBeingSaved.Id);
            _SetUploadStatus(updatedFile, UploadStatus.UploadComplete);

            _abandonedUploadChecker.DeleteAbandonedVersions(_fileRepository, _fileStorage);
            // The notification is sent last, after the record is already stored as UploadComplete.
            _callbackSender.MakeCallback(context, UploadFinishResult.Success);
		}

        /// <summary>
        /// Aborted save: the record is deleted and the caller is told Aborted.
        /// </summary>
        private void _UploadAbortedCallback(SaveFileCallbackContext context)
        {
            Logger.Info("UploadAbort called for file " + context.FileBeingSaved.Id);
            _DeleteFile(context.FileBeingSaved);
			_callbackSender.MakeCallback(context, UploadFinishResult.Aborted);
		}

        /// <summary>
        /// The exception e is neither logged nor rethrown; the failure is reported only through the
        /// Error notification after the record is deleted.
        /// </summary>
        private void _UploadErrorCallback(SaveFileCallbackContext context, Exception e)
        {
            Logger.Info("UploadError called for file " + context.FileBeingSaved.Id);
            _DeleteFile(context.FileBeingSaved);
			_callbackSender.MakeCallback(context, UploadFinishResult.Error);
        }

        private void _DeleteFile(File file)
        {
            _fileRepository.DeleteFile(file);
        }

        /// <summary>
        /// Changes the passed File object in place and writes it at once, so later reads of the
        /// repository see the new status.
        /// </summary>
        private void _SetUploadStatus(File file, UploadStatus status)
        {
            file.UploadStatus = status;
            _fileRepository.UpdateFile(file);
        }
        
        /// <summary>
        /// Builds and persists the record that every upload path starts from: status Uploading,
        /// creation time in UTC, and Size set to the declared length, which UploadFinish later
        /// requires BytesUploaded to match.
        /// </summary>
        private File _CreateFileForUpload(string applicationId, string scopingId, long length, IDictionary<string, object> attributes, string finishedCallbackUrl)
        {
            var file = new File {
                                  ApplicationId = applicationId,
                                  ScopingId = scopingId,
                                  Attributes = attributes,
                                  CreationTime = DateTime.UtcNow,
                                  Size = length,
                                  UploadStatus = UploadStatus.Uploading
                              };

            // A null or empty URL leaves AsynchronousUploadFinishCallbackUrl at the default given
            // by File.
            if (!string.IsNullOrEmpty(finishedCallbackUrl))
            {
                file.AsynchronousUploadFinishCallbackUrl = finishedCallbackUrl;
            }

            // Callers read file.Id only after this call has run.
            _fileRepository.CreateFile(file);

            return file;
        }

        /// <summary>
        /// Adds the chunk's byte count and stamps LastUploadTime in UTC before saving the record.
        /// </summary>
        private void _UpdateFile(File file, int bytesRead)
        {
            file.BytesUploaded += bytesRead;
            file.LastUploadTime = DateTime.UtcNow;
            _fileRepository.UpdateFile(file);
        }

        /// <summary>
        /// Copies the whole chunk stream to the end of the temporary file in reads of up to 32768
        /// bytes and returns the total copied.
        /// </summary>
        private int _StoreChunkToDisk(string uploadId, Stream chunkStream)
        {
            var uploadPath = _GetUploadPath(uploadId);

            // FileMode.Append creates the file on the first chunk and appends on later ones.
            using (var fileStream = _fileIO.Open(uploadPath, FileMode.Append, FileAccess.Write, FileShare.Write))
            {
                var bytesRead = 0;
                const int maxBytesPerRead = 32768;
                var bytes = new byte[maxBytesPerRead];
                
                // while there is still data left to read...
                int numBytesRead;
                // Loops until Read returns 0, and that last pass writes zero bytes. For example,
                // 70000 bytes read in full buffers give 32768 + 32768 + 4464 + 0 = 70000.
                do
                {
                    // read data
                    numBytesRead = chunkStream.Read(bytes, 0, maxBytesPerRead);
                    
                    // write it to the file
                    fileStream.Write(bytes, 0, numBytesRead);
                    bytesRead += numBytesRead;
                }
                while (numBytesRead > 0);

                return bytesRead;
            }
        }
        
        /// <summary>
        /// Shared lookup that turns a missing record into NotFoundException, so callers never
        /// receive null from it.
        /// </summary>
        private File _GetFileFromId(string uploadId)
        {
            var file = _fileRepository.GetFileById(uploadId);
            if (file == null)
            {
                throw new NotFoundException("File not found: id=" + uploadId);
            }
            return file;
        }

        /// <summary>
        /// Creates the temporary directory if needed and returns TempPath combined with the id; for
        /// example, TempPath uploads and id abc give uploads\abc on Windows. UploadChunk,
        /// UploadFinish and the success callback all depend on this same path.
        /// </summary>
        private string _GetUploadPath(string versionId)
        {
            var path = _TempUploadPath;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            path = Path.Combine(path, versionId);
            return path;
        }
        
        private string _TempUploadPath
        {
            get { return _settings.TempPath; }
        }

        /// <summary>
        /// Supplies the fetch, the validity test and the fallback value to
        /// RetryingDataRetrieverTemplate for UploadFinish.
        /// </summary>
        class RetryingGetFile : RetryingDataRetrieverTemplate<File>
        {
            private readonly string _uploadId;
            private readonly IFileRepository _fileRepository;
            private File _lastRetrievedFile;
            private readonly ILogger _logger;

            public RetryingGetFile(string uploadId, IFileRepository fileRepository, ILogger logger)
                : base(logger)
            {
                _uploadId = uploadId;
                _fileRepository = fileRepository;
                _logger = logger;
            }

            /// <summary>
            /// Each attempt reads the record afresh and remembers it for the fallback.
            /// </summary>
            public override File GetData()
            {
                _lastRetrievedFile = _fileRepository.GetFileById(_uploadId);
                return _lastRetrievedFile;
            }

            /// <summary>
            /// Valid only when the record exists and every declared byte has arrived, for example
            /// Size 100000 with BytesUploaded 100000.
            /// </summary>
            public override bool IsDataValid(File data)
            {
                return data != null && data.Size == data.BytesUploaded;
            }

            /// <summary>
            /// Logs which condition failed and returns the last record read, which may be null or
            /// incomplete.
            /// </summary>
            public override File GetValueForInvalidData()
            {
                if (_lastRetrievedFile == null)
                {
                    _logger.WarnFormat("Failed to retrieve file matching id {0}.  lastItem=<null>",
                        new object[] { _uploadId });
                }
                else
                {
                    _logger.WarnFormat("Failed to retrieve item matching id {0} file.Size={1} file.BytesUploaded={2}",
                        new object[] { _uploadId, _lastRetrievedFile.Size, _lastRetrievedFile.BytesUploaded });
                }
                return _lastRetrievedFile;
            }
        }
    }
}
