namespace Autodesk.Social.Services.Files.ServiceContracts.Client.Internals {
    using System.IO;
    using System.ServiceModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="FileDownloadMessageStream", WrapperNamespace="http://autodesk.com/files/2009/01", IsWrapped=true)]
    public class FileDownloadMessageStream : System.IDisposable {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://autodesk.com/files/2009/01")]
        public System.Collections.Generic.Dictionary<string, object > Attributes;
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://autodesk.com/files/2009/01")]
        public string FileId;
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://autodesk.com/files/2009/01")]
        public long StreamLength;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://autodesk.com/files/2009/01", Order=0)]
        public Stream Stream;

		public void Dispose() {
			if( Stream != null ) {
				Stream.Close();
				Stream = null;
			}
		}


        public FileDownloadMessageStream() {
        }

        public FileDownloadMessageStream(
			System.Collections.Generic.Dictionary<string, object > Attributes,
			string FileId,
			long StreamLength,
			System.IO.Stream Stream
			) {
            this.Attributes = Attributes;
            this.FileId = FileId;
            this.StreamLength = StreamLength;
            this.Stream = Stream;
        }
	}
}
