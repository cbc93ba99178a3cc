using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Autodesk.Social.Services.Files.ServiceContracts;


namespace Autodesk.Social.Services.Files.ServiceContracts.Client.Internals {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://autodesk.com/files/2009/01", ConfigurationName="Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.IFileDownloadService" +
        "")]
    public interface IFileDownloadService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://autodesk.com/files/2009/01/IFileDownloadService/DownloadFile", ReplyAction="http://autodesk.com/files/2009/01/IFileDownloadService/DownloadFileResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.FileNotYetAvailableFault), Action="http://autodesk.com/files/2009/01/IFileDownloadService/DownloadFileFileNotYetAvaila" +
            "bleFaultFault", Name="FileNotYetAvailableFault")]
        [System.ServiceModel.FaultContractAttribute(typeof(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.NotFoundFault), Action="http://autodesk.com/files/2009/01/IFileDownloadService/DownloadFileNotFoundFaultFa" +
            "ult", Name="NotFoundFault")]
        [System.ServiceModel.FaultContractAttribute(typeof(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.FileFault), Action="http://autodesk.com/files/2009/01/IFileDownloadService/DownloadFileFileFaultFault" +
            "", Name="FileFault")]
        Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.FileDownloadMessageStream DownloadFile(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.FileDownloadMessage request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://autodesk.com/files/2009/01", ConfigurationName="Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.IFileUploadService" +
        "")]
    public interface IFileUploadService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://autodesk.com/files/2009/01/IFileUploadService/UploadStart", ReplyAction="http://autodesk.com/files/2009/01/IFileUploadService/UploadStartResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.FileFault), Action="http://autodesk.com/files/2009/01/IFileUploadService/UploadStartFileFaultFault" +
            "", Name="FileFault")]
        string UploadStart(string applicationId, string scopingId, long contentLength, System.Collections.Generic.Dictionary<string, object> attributes, string finishedCallbackUrl);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://autodesk.com/files/2009/01/IFileUploadService/UploadChunk", ReplyAction="http://autodesk.com/files/2009/01/IFileUploadService/UploadChunkResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.FileFault), Action="http://autodesk.com/files/2009/01/IFileUploadService/UploadChunkFileFaultFault" +
            "", Name="FileFault")]
        Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.UploadChunkResponse UploadChunk(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.FileUploadMessage request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://autodesk.com/files/2009/01/IFileUploadService/UploadFinish", ReplyAction="http://autodesk.com/files/2009/01/IFileUploadService/UploadFinishResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.FileFault), Action="http://autodesk.com/files/2009/01/IFileUploadService/UploadFinishFileFaultFault" +
            "", Name="FileFault")]
        [System.ServiceModel.FaultContractAttribute(typeof(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.CorruptFileFault), Action="http://autodesk.com/files/2009/01/IFileUploadService/UploadFinishCorruptFileFaul" +
            "tFault", Name="CorruptFileFault")]
        void UploadFinish(string uploadId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://autodesk.com/files/2009/01/IFileUploadService/SynchronousUpload", ReplyAction="http://autodesk.com/files/2009/01/IFileUploadService/SynchronousUploadResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.FileTooLargeFault), Action="http://autodesk.com/files/2009/01/IFileUploadService/SynchronousUploadFileTooLar" +
            "geFaultFault", Name="FileTooLargeFault")]
        [System.ServiceModel.FaultContractAttribute(typeof(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.FileFault), Action="http://autodesk.com/files/2009/01/IFileUploadService/SynchronousUploadFileFaultFaul" +
            "t", Name="FileFault")]
        [System.ServiceModel.FaultContractAttribute(typeof(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.CorruptFileFault), Action="http://autodesk.com/files/2009/01/IFileUploadService/SynchronousUploadCorruptFile" +
            "FaultFault", Name="CorruptFileFault")]
        Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.SynchronousFileUploadResponseMessage SynchronousUpload(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.SynchronousFileUploadMessage request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://autodesk.com/files/2009/01/IFileUploadService/AbortUpload", ReplyAction="http://autodesk.com/files/2009/01/IFileUploadService/AbortUploadResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.FileFault), Action="http://autodesk.com/files/2009/01/IFileUploadService/AbortUploadFileFaultFaul" +
            "t", Name="FileFault")]
        void AbortUpload(string uploadId);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://autodesk.com/files/2009/01", ConfigurationName="Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.IFilesService")]
    public interface IFilesService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://autodesk.com/files/2009/01/IFilesService/GetFileById", ReplyAction="http://autodesk.com/files/2009/01/IFilesService/GetFileByIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.FileFault), Action="http://autodesk.com/files/2009/01/IFilesService/GetFileByIdFileFaultFault" +
            "", Name="FileFault")]
        [System.ServiceModel.FaultContractAttribute(typeof(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.NotFoundFault), Action="http://autodesk.com/files/2009/01/IFilesService/GetFileByIdNotFoundFaultFa" +
            "ult", Name="NotFoundFault")]
        Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.FileElement GetFileById(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://autodesk.com/files/2009/01/IFilesService/DeleteFile", ReplyAction="http://autodesk.com/files/2009/01/IFilesService/DeleteFileResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.FileFault), Action="http://autodesk.com/files/2009/01/IFilesService/DeleteFileFileFaultFau" +
            "lt", Name="FileFault")]
        [System.ServiceModel.FaultContractAttribute(typeof(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.NotFoundFault), Action="http://autodesk.com/files/2009/01/IFilesService/DeleteFileNotFoundFaultF" +
            "ault", Name="NotFoundFault")]
        void DeleteFile(string fileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://autodesk.com/files/2009/01/IFilesService/UpdateFileAttributes", ReplyAction="http://autodesk.com/files/2009/01/IFilesService/UpdateFileAttributesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.NotFoundFault), Action="http://autodesk.com/files/2009/01/IFilesService/UpdateFileAttributesNotF" +
            "oundFaultFault", Name="NotFoundFault")]
        [System.ServiceModel.FaultContractAttribute(typeof(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.FileFault), Action="http://autodesk.com/files/2009/01/IFilesService/UpdateFileAttributesFileFaultF" +
            "ault", Name="FileFault")]
        void UpdateFileAttributes(string fileId, System.Collections.Generic.Dictionary<string, object> newAttributeValues);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://autodesk.com/files/2009/01/IFilesService/GetFilesThatMatchAttributes", ReplyAction="http://autodesk.com/files/2009/01/IFilesService/GetFilesThatMatchAttributesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.FileFault), Action="http://autodesk.com/files/2009/01/IFilesService/GetFilesThatMatchAttributes" +
            "FileFaultFault", Name="FileFault")]
        Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.FileElement[] GetFilesThatMatchAttributes(string applicationId, string scopingId, System.Collections.Generic.Dictionary<string, object> attributeValuesToMatch);
    }
}
