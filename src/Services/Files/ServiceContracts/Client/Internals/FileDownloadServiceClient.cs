namespace Autodesk.Social.Services.Files.ServiceContracts.Client.Internals {
    using System.ServiceModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class FileDownloadServiceClient : System.ServiceModel.ClientBase<IFileDownloadService>, IFileDownloadService {
        
        /// <remarks/>
        public FileDownloadServiceClient() {
        }
        
        /// <remarks/>
        public FileDownloadServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <remarks/>
        public FileDownloadServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public FileDownloadServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public FileDownloadServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FileDownloadMessageStream IFileDownloadService.DownloadFile(FileDownloadMessage request) {
            return base.Channel.DownloadFile(request);
        }
        
        /// <remarks/>
        public System.Collections.Generic.Dictionary<string, object > DownloadFile(ref string FileId, out long StreamLength, out System.IO.Stream Stream) {
            FileDownloadMessage inValue = new FileDownloadMessage();
            inValue.FileId = FileId;
            FileDownloadMessageStream retVal = ((IFileDownloadService)(this)).DownloadFile(inValue);
            FileId = retVal.FileId;
            StreamLength = retVal.StreamLength;
            Stream = retVal.Stream;
            return retVal.Attributes;
        }
    }
}
