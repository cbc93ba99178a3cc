namespace Autodesk.Social.Services.Files.ServiceContracts.Client.Internals {
    using System.ServiceModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SynchronousFileUploadResponseMessage", WrapperNamespace="http://autodesk.com/files/2009/01", IsWrapped=true)]
    public class SynchronousFileUploadResponseMessage {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://autodesk.com/files/2009/01")]
        public string FileId;
        
        public SynchronousFileUploadResponseMessage() {
        }
        
        public SynchronousFileUploadResponseMessage(string FileId) {
            this.FileId = FileId;
        }
    }
}
