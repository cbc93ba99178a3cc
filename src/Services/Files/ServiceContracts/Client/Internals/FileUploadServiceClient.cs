namespace Autodesk.Social.Services.Files.ServiceContracts.Client.Internals {
    using System.ServiceModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class FileUploadServiceClient : System.ServiceModel.ClientBase<IFileUploadService>, IFileUploadService {
        
        /// <remarks/>
        public FileUploadServiceClient() {
        }
        
        /// <remarks/>
        public FileUploadServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <remarks/>
        public FileUploadServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public FileUploadServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public FileUploadServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <remarks/>
        public string UploadStart(string applicationId, string scopingId, long contentLength, System.Collections.Generic.Dictionary<string, object > attributes, string finishedCallbackUrl) {
            return base.Channel.UploadStart(applicationId, scopingId, contentLength, attributes, finishedCallbackUrl);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UploadChunkResponse IFileUploadService.UploadChunk(FileUploadMessage request) {
            return base.Channel.UploadChunk(request);
        }
        
        /// <remarks/>
        public void UploadChunk(string UploadId, System.IO.Stream Stream) {
            FileUploadMessage inValue = new FileUploadMessage();
            inValue.UploadId = UploadId;
            inValue.Stream = Stream;
            ((IFileUploadService)(this)).UploadChunk(inValue);
        }
        
        /// <remarks/>
        public void UploadFinish(string uploadId) {
            base.Channel.UploadFinish(uploadId);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SynchronousFileUploadResponseMessage IFileUploadService.SynchronousUpload(SynchronousFileUploadMessage request) {
            return base.Channel.SynchronousUpload(request);
        }
        
        /// <remarks/>
        public string SynchronousUpload(string ApplicationId, System.Collections.Generic.Dictionary<string, object > Attributes, long ContentLength, string ScopingId, System.IO.Stream Stream) {
            SynchronousFileUploadMessage inValue = new SynchronousFileUploadMessage();
            inValue.ApplicationId = ApplicationId;
            inValue.Attributes = Attributes;
            inValue.ContentLength = ContentLength;
            inValue.ScopingId = ScopingId;
            inValue.Stream = Stream;
            SynchronousFileUploadResponseMessage retVal = ((IFileUploadService)(this)).SynchronousUpload(inValue);
            return retVal.FileId;
        }
        
        /// <remarks/>
        public void AbortUpload(string uploadId) {
            base.Channel.AbortUpload(uploadId);
        }
    }
}
