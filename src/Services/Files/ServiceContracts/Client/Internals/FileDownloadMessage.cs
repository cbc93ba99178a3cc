namespace Autodesk.Social.Services.Files.ServiceContracts.Client.Internals {
    using System.ServiceModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="FileDownloadMessage", WrapperNamespace="http://autodesk.com/files/2009/01", IsWrapped=true)]
    public class FileDownloadMessage {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://autodesk.com/files/2009/01")]
        public string FileId;
        
        public FileDownloadMessage() {
        }
        
        public FileDownloadMessage(string FileId) {
            this.FileId = FileId;
        }
    }
}
