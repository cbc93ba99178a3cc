/*
 * Declares the WCF contracts of the file service, all sharing the XML namespace held in
 * ServiceNamespaces.FilesService. They cover file lookup and maintenance, chunked and one-shot
 * upload, and streamed download. Each operation lists the typed faults it may return, so clients
 * can catch FaultException<T> for those detail types, the form SoapFaultExceptionHandlingAttribute
 * produces. UploadFinishResult is the outcome handed to upload callbacks.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Autodesk.Social.Services.Files.ServiceContracts
{
    public static class ServiceNamespaces
    {
        /// <summary>
        /// This must stay a const so it can appear inside attribute arguments. Changing it changes
        /// the wire namespace of all three contracts.
        /// </summary>
        public const string FilesService = @"http://autodesk.com/files/2009/01";
    }

    [ServiceContract(Namespace = ServiceNamespaces.FilesService)]
    public interface IFilesService
    {
        [OperationContract]
        [FaultContract(typeof(FileFault))]
        [FaultContract(typeof(NotFoundFault))]
        FileElement GetFileById(string id);

        [FaultContract(typeof(FileFault))]
        [FaultContract(typeof(NotFoundFault))]
        [OperationContract]
        void DeleteFile(string fileId);

        [FaultContract(typeof(FileFault))]
        [FaultContract(typeof(NotFoundFault))]
        [OperationContract]
        void UpdateFileAttributes(string fileId, Dictionary<string, object> newAttributeValues);

        [FaultContract(typeof(FileFault))]
        [OperationContract]
        IList<FileElement> GetFilesThatMatchAttributes( string applicationId, string scopingId, IDictionary<string, object> attributeValuesToMatch);
    }

    [ServiceContract(Namespace = ServiceNamespaces.FilesService)]
    public interface IFileUploadService
    {
        [OperationContract]
        [FaultContract(typeof(FileFault))]
        string UploadStart(string applicationId, string scopingId, long contentLength, Dictionary<string, object> attributes, string finishedCallbackUrl);

        [OperationContract]
        [FaultContract(typeof(FileFault))]
        void UploadChunk(FileUploadMessage message);

        [OperationContract]
        [FaultContract(typeof(FileFault))]
        [FaultContract(typeof(CorruptFileFault))]
        void UploadFinish(string uploadId);

        /// <summary>
        /// SynchronousUpload is the only operation here that declares FileTooLargeFault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FileFault))]
        [FaultContract(typeof(CorruptFileFault))]
        [FaultContract(typeof(FileTooLargeFault))]
        SynchronousFileUploadResponseMessage SynchronousUpload(SynchronousFileUploadMessage message);

        [OperationContract]
        [FaultContract(typeof(FileFault))]
        void AbortUpload(string uploadId);
    }

    [ServiceContract(Namespace = ServiceNamespaces.FilesService)]
    public interface IFileDownloadService
    {
        /// <summary>
        /// Download alone declares FileNotYetAvailableFault, in addition to the common file and
        /// not-found faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FileFault))]
        [FaultContract(typeof(NotFoundFault))]
        [FaultContract(typeof(FileNotYetAvailableFault))]
        FileDownloadMessageStream DownloadFile(FileDownloadMessage message);
    }

    /// <summary>
    /// Success is the first member, so it is the enum's default value.
    /// </summary>
    public enum UploadFinishResult
    {
        Success,
        Error,
        Aborted
    }
}
