namespace Autodesk.Social.Services.Files.ServiceContracts.Client.Internals {
    using System.ServiceModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SynchronousFileUploadMessage", WrapperNamespace="http://autodesk.com/files/2009/01", IsWrapped=true)]
    public class SynchronousFileUploadMessage {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://autodesk.com/files/2009/01")]
        public string ApplicationId;
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://autodesk.com/files/2009/01")]
        public System.Collections.Generic.Dictionary<string, object > Attributes;
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://autodesk.com/files/2009/01")]
        public long ContentLength;
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://autodesk.com/files/2009/01")]
        public string ScopingId;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://autodesk.com/files/2009/01", Order=0)]
        public System.IO.Stream Stream;
        
        public SynchronousFileUploadMessage() {
        }
        
        public SynchronousFileUploadMessage(string ApplicationId, System.Collections.Generic.Dictionary<string, object > Attributes, long ContentLength, string ScopingId, System.IO.Stream Stream) {
            this.ApplicationId = ApplicationId;
            this.Attributes = Attributes;
            this.ContentLength = ContentLength;
            this.ScopingId = ScopingId;
            this.Stream = Stream;
        }
    }
}
