/*
 * Exercises the client wrappers end to end: chunked and synchronous uploads, aborting, attribute
 * updates, search and deletion. Service errors reach these tests as FaultException of the
 * Internals fault types. The tests reuse the RandomBytes, ReadAll and WaitUntil helpers of
 * FilesServiceTests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Autodesk.Social.Services.Files.ServiceContracts.Client;
using Xunit;
using Internals = Autodesk.Social.Services.Files.ServiceContracts.Client.Internals;

namespace Tests
{
    /// <summary>
    /// The client library's wrappers, called over WCF on the service that host/start.sh started,
    /// with the endpoints of the tests' App.config.
    /// </summary>
    public class ClientTests
    {
        private readonly FileUploadServiceClient _uploads = new FileUploadServiceClient();
        private readonly FileDownloadServiceClient _downloads = new FileDownloadServiceClient();
        private readonly FilesServiceClient _files = new FilesServiceClient();
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own application id;
        /// that is why the search at 513 can expect exactly one match.
        /// </summary>
        private readonly string _applicationId = Guid.NewGuid().ToString("N");

        [Fact]
        public void ChunkedUploadIsDownloaded()
        {
            var bytes = FilesServiceTests.RandomBytes(200000);
            var id = _uploads.UploadStart(_applicationId, "", bytes.Length, new Dictionary<string, object> { { "name", "c.bin" } }, null);
            // Two uneven chunks, 150000 and 50000 bytes, whose sum equals the 200000 announced to
            // UploadStart.
            _uploads.UploadChunk(new Internals.FileUploadMessage(id, new MemoryStream(bytes, 0, 150000)));
            _uploads.UploadChunk(new Internals.FileUploadMessage(id, new MemoryStream(bytes, 150000, 50000)));
            _uploads.UploadFinish(id);
            // Finishing is not immediate, so the test waits, for at most about 10 s, until the
            // file stops uploading.
            FilesServiceTests.WaitUntil(() => !_files.GetFileById(id).IsUploading);

            using (var download = _downloads.DownloadFile(new Internals.FileDownloadMessage(id)))
            {
                Assert.Equal(bytes.Length, download.StreamLength);
                Assert.Equal("c.bin", download.Attributes["name"]);
                Assert.Equal(bytes, FilesServiceTests.ReadAll(download.Stream));
            }
        }

        [Fact]
        public void SynchronousUploadIsStoredUpToTheLimit()
        {
            var response = _uploads.SynchronousUpload(Message(new byte[10]));
            Assert.Equal(10, _files.GetFileById(response.FileId).Size);

            // 1048577 is 2^20 + 1 bytes; the test expects it refused with FileTooLargeFault, while
            // 10 bytes were stored.
            var tooLarge = new byte[1048577];
            Assert.Throws<FaultException<Internals.FileTooLargeFault>>(() => _uploads.SynchronousUpload(Message(tooLarge)));
        }

        [Fact]
        public void AbortUploadRemovesTheUpload()
        {
            var id = _uploads.UploadStart(_applicationId, "", 10, new Dictionary<string, object>(), null);
            // Aborts before any chunk is sent; afterwards the id is expected to be unknown.
            _uploads.AbortUpload(id);

            Assert.Throws<FaultException<Internals.NotFoundFault>>(() => _files.GetFileById(id));
        }

        [Fact]
        public void AttributesAreUpdatedFoundAndTheFileDeleted()
        {
            var id = _uploads.SynchronousUpload(Message(new byte[10])).FileId;
            _files.UpdateFileAttributes(id, new Dictionary<string, object> { { "colour", "red" } });

            var found = _files.GetFilesThatMatchAttributes(_applicationId, "", new Dictionary<string, object> { { "colour", "red" } });
            Assert.Equal(id, found.Single().Id);

            _files.DeleteFile(id);
            Assert.Throws<FaultException<Internals.NotFoundFault>>(() => _files.GetFileById(id));
        }

        /// <summary>
        /// Sends the whole array with a ContentLength equal to its length, no attributes and the
        /// test's application id.
        /// </summary>
        private Internals.SynchronousFileUploadMessage Message(byte[] bytes)
        {
            return new Internals.SynchronousFileUploadMessage(_applicationId, new Dictionary<string, object>(), bytes.Length, "", new MemoryStream(bytes));
        }
    }
}
