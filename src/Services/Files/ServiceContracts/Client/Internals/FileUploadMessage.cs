namespace Autodesk.Social.Services.Files.ServiceContracts.Client.Internals {
    using System.ServiceModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="FileUploadMessage", WrapperNamespace="http://autodesk.com/files/2009/01", IsWrapped=true)]
    public class FileUploadMessage {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://autodesk.com/files/2009/01")]
        public string UploadId;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://autodesk.com/files/2009/01", Order=0)]
        public System.IO.Stream Stream;
        
        public FileUploadMessage() {
        }
        
        public FileUploadMessage(string UploadId, System.IO.Stream Stream) {
            this.UploadId = UploadId;
            this.Stream = Stream;
        }
    }
}
