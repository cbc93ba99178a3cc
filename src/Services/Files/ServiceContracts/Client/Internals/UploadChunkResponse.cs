namespace Autodesk.Social.Services.Files.ServiceContracts.Client.Internals {
    using System.ServiceModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class UploadChunkResponse {
        
        public UploadChunkResponse() {
        }
    }
}
