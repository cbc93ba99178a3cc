/*
 * Core file-service operations. UploadStart returns a string id, and UploadChunk, UploadFinish and
 * AbortUpload each take an upload id. It also covers a one-shot synchronous upload, plus download,
 * lookup, deletion, attribute updates and attribute-based search of files.
 */
using System.Collections.Generic;
using System.IO;
using Autodesk.Social.Services.Files.ServiceContracts;

namespace Autodesk.Social.Services.Files
{
    public interface IFiles
    {
        string UploadStart( string applicationId, string scopingId, long contentLength, Dictionary<string, object> attributes, string finishedCallbackUrl );

        void UploadChunk( string uploadId, Stream chunkStream );

        void UploadFinish( string uploadId );

        SynchronousFileUploadResponseMessage SynchronousUpload( SynchronousFileUploadMessage message );

        FileDownloadMessageStream GetFileContents( string fileId );

        void AbortUpload( string uploadId );

        FileElement GetFileById( string id );

        void DeleteFile( string id );

        void UpdateFileAttributes (string fileId, Dictionary<string, object> newAttributeValues);

        IEnumerable<FileElement> GetFilesThatMatchAttributes( string applicationId, string scopingId, IDictionary<string, object> attributeValuesToMatch );
    }
}
