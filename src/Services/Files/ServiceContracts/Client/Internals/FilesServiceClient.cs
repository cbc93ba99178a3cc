namespace Autodesk.Social.Services.Files.ServiceContracts.Client.Internals {
    using System.ServiceModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class FilesServiceClient : System.ServiceModel.ClientBase<IFilesService>, IFilesService {
        
        /// <remarks/>
        public FilesServiceClient() {
        }
        
        /// <remarks/>
        public FilesServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <remarks/>
        public FilesServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public FilesServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public FilesServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <remarks/>
        public Autodesk.Social.Services.Files.ServiceContracts.Client.Internals.FileElement GetFileById(string id) {
            return base.Channel.GetFileById(id);
        }
        
        /// <remarks/>
        public void DeleteFile(string fileId) {
            base.Channel.DeleteFile(fileId);
        }
        
        /// <remarks/>
        public void UpdateFileAttributes(string fileId, System.Collections.Generic.Dictionary<string, object> newAttributeValues) {
            base.Channel.UpdateFileAttributes(fileId, newAttributeValues);
        }
        
        /// <remarks/>
        public FileElement[] GetFilesThatMatchAttributes(string applicationId, string scopingId, System.Collections.Generic.Dictionary<string, object > attributeValuesToMatch) {
            return base.Channel.GetFilesThatMatchAttributes(applicationId, scopingId, attributeValuesToMatch);
        }
    }
}
