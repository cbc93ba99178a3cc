using System;
using System.Collections.Generic;

namespace Autodesk.Social.Services.Files.ServiceContracts
{
    /// <summary>
    /// Data received from the Upload Finish Callback
    /// </summary>
    public class UploadServiceCallbackData
    {
        /// <summary>
        /// Result of the upload finish callback
        /// </summary>
        public UploadFinishResult Result { get; set; }

        /// <summary>
        /// Size of the upload (0 when Aborted)
        /// </summary>
        public long Size { get; set; }

        /// <summary>
        /// ApplicationId of the upload
        /// </summary>
        public string ApplicationId { get; set; }

        /// <summary>
        /// ScopingId of the upload
        /// </summary>
        public string ScopingId { get; set; }

        /// <summary>
        /// UploadId of the upload
        /// </summary>
        public string UploadId { get; set; }

        /// <summary>
        /// Time the upload file was created
        /// </summary>
        public DateTime CreationTime { get; set; }

        /// <summary>
        /// Attributes used to create the file
        /// </summary>
        public IDictionary<string, object> Attributes { get; set; }
    }
}
