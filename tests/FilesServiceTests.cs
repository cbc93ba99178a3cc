/*
 * Calls FilesService directly in this process and checks uploads, downloads, faults, attribute
 * search, deletion and the abandoned-upload check. Files are stored on disk under the paths of the
 * FilesConfiguration section. Finishing an upload completes later, after UploadFinish returns, so
 * tests poll GetFileById through WaitUntil before they check the stored file. The Upload and
 * SendChunks helpers drive the UploadStart, UploadChunk, UploadFinish sequence. CallbackListener
 * receives the HTTP callbacks that the service posts when an upload ends.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Autodesk.Social.Core.InversionOfControl;
using Autodesk.Social.Files.Services;
using Autodesk.Social.Services.Files;
using Autodesk.Social.Services.Files.Configuration;
using Autodesk.Social.Services.Files.Internals;
using Autodesk.Social.Services.Files.ServiceContracts;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The service's jobs, called on FilesService in this process, with the real Castle files and the
    /// FilesConfiguration of the tests' App.config.
    /// </summary>
    public class FilesServiceTests
    {
        /// <summary>
        /// Read once for all tests; TempPath, DiskStorage.StoragePath and
        /// S3Storage.AbandonedUploadCheckFrequencySeconds are used below.
        /// </summary>
        private static readonly FilesConfiguration Config = (FilesConfiguration)ConfigurationManager.GetSection("FilesConfiguration");
        private readonly FilesService _service = new FilesService();
        private readonly string _applicationId = Guid.NewGuid().ToString("N");

        [Fact]
        public void ChunkedUploadIsStoredAndDownloaded()
        {
            var bytes = RandomBytes(100000);
            var id = _service.UploadStart(_applicationId, "scope", bytes.Length, new Dictionary<string, object> { { "name", "a.bin" } }, null);
            // 100000 bytes in 30000-byte chunks go as 30000, 30000, 30000 and 10000; until
            // UploadFinish the file still reports IsUploading.
            SendChunks(id, bytes, 30000);
            Assert.True(_service.GetFileById(id).IsUploading);

            _service.UploadFinish(id);
            WaitUntil(() => !_service.GetFileById(id).IsUploading);

            // The temporary file, named by the upload id, is expected to be gone once storing
            // ends.
            Assert.False(File.Exists(Path.Combine(Config.TempPath, id)));
            using (var download = _service.DownloadFile(new FileDownloadMessage { FileId = id }))
            {
                Assert.Equal(bytes.Length, download.StreamLength);
                Assert.Equal("a.bin", download.Attributes["name"]);
                Assert.Equal(bytes, ReadAll(download.Stream));
            }
        }

        [Fact]
        public void UploadFinishChecksTheUploadedBytesAndTheStatus()
        {
            var shortId = _service.UploadStart(_applicationId, "", 10, new Dictionary<string, object>(), null);
            // Announces 10 bytes but sends 5, which UploadFinish is expected to refuse with
            // CorruptFileFault.
            SendChunks(shortId, new byte[5], 5);
            Assert.Throws<FaultException<CorruptFileFault>>(() => _service.UploadFinish(shortId));

            var id = Upload(new byte[3], new Dictionary<string, object>());
            // Finishing an upload that is already complete is expected to give FileFault.
            Assert.Throws<FaultException<FileFault>>(() => _service.UploadFinish(id));
        }

        [Fact]
        public void UploadFinishedCallbackPostsTheResult()
        {
            using (var listener = new CallbackListener())
            {
                // The last argument is the address the service posts its upload-finished result
                // to.
                var id = _service.UploadStart(_applicationId, "scope", 4, new Dictionary<string, object> { { "name", "b" } }, listener.Url);
                SendChunks(id, new byte[4], 4);
                _service.UploadFinish(id);

                // The listener answers with success padded by 3000 characters, so the reply the
                // service reads is long.
                var body = listener.NextBody(new string('x', 3000));
                Assert.Equal((int)UploadFinishResult.Success, (int)body["Result"]);
                Assert.Equal(id, (string)body["UploadId"]);
                // JSON integers are read as long here.
                Assert.Equal(4, (long)body["Size"]);
                Assert.Equal(_applicationId, (string)body["ApplicationId"]);
                // Attributes arrive as a list of Key/Value objects, not as a JSON object.
                Assert.Contains(body["Attributes"], a => (string)a["Key"] == "name" && (string)a["Value"] == "b");

                // A long reply is read whole: the save ends as a success and can no longer be aborted.
                Thread.Sleep(500);
                Assert.False(_service.GetFileById(id).IsUploading);
                Assert.False(CastleClassFactory.Instance.Resolve<IFileStorage<SaveFileCallbackContext>>().AbortSave(id));
            }
        }

        [Fact]
        public void SynchronousUploadStoresUpToTheLimit()
        {
            var bytes = RandomBytes(1000);
            var response = _service.SynchronousUpload(new SynchronousFileUploadMessage
                {
                    ApplicationId = _applicationId, ContentLength = bytes.Length, Stream = new MemoryStream(bytes),
                    Attributes = new Dictionary<string, object>()
                });
            // A synchronous upload is complete when the call returns, so no waiting is needed.
            Assert.False(_service.GetFileById(response.FileId).IsUploading);
            using (var download = _service.DownloadFile(new FileDownloadMessage { FileId = response.FileId }))
            {
                Assert.Equal(bytes, ReadAll(download.Stream));
            }

            // 1000 bytes were accepted and 1001 are refused, so the configured limit lies between
            // the two.
            Assert.Throws<FaultException<FileTooLargeFault>>(() => _service.SynchronousUpload(new SynchronousFileUploadMessage
                {
                    ApplicationId = _applicationId, ContentLength = 1001, Stream = new MemoryStream(new byte[1001]),
                    Attributes = new Dictionary<string, object> { { "large", true } }
                }));
            // A null scope searches every scope; an empty result shows the refused upload left no
            // record.
            Assert.Empty(_service.GetFilesThatMatchAttributes(_applicationId, null, new Dictionary<string, object> { { "large", true } }));
        }

        [Fact]
        public void UnknownIdsGiveNotFoundFaults()
        {
            const string unknown = "no-such-file";
            Assert.Throws<FaultException<NotFoundFault>>(() => _service.DownloadFile(new FileDownloadMessage { FileId = unknown }));
            Assert.Throws<FaultException<NotFoundFault>>(() => _service.AbortUpload(unknown));
            Assert.Throws<FaultException<NotFoundFault>>(() => _service.GetFileById(unknown));
            Assert.Throws<FaultException<NotFoundFault>>(() => _service.DeleteFile(unknown));
            Assert.Throws<FaultException<NotFoundFault>>(() => _service.UpdateFileAttributes(unknown, new Dictionary<string, object>()));
            // An unknown id in UploadChunk gives FileFault, not NotFoundFault as in the other
            // calls.
            Assert.Throws<FaultException<FileFault>>(() => _service.UploadChunk(new FileUploadMessage { UploadId = unknown, Stream = new MemoryStream() }));
        }

        [Fact]
        public void AbortUploadRemovesOnlyUnfinishedUploads()
        {
            var unfinished = _service.UploadStart(_applicationId, "", 10, new Dictionary<string, object>(), null);
            SendChunks(unfinished, new byte[5], 5);
            _service.AbortUpload(unfinished);
            Assert.Throws<FaultException<NotFoundFault>>(() => _service.GetFileById(unfinished));

            var complete = Upload(new byte[3], new Dictionary<string, object>());
            // Aborting a completed upload gives no fault and leaves the file stored.
            _service.AbortUpload(complete);
            Assert.False(_service.GetFileById(complete).IsUploading);
        }

        [Fact]
        public void DeleteFileRemovesTheRecordAndTheStoredBytes()
        {
            var id = Upload(new byte[3], new Dictionary<string, object>());
            // The stored bytes are a file named by the id under the disk storage path.
            Assert.True(File.Exists(Path.Combine(Config.DiskStorage.StoragePath, id)));

            _service.DeleteFile(id);

            Assert.Throws<FaultException<NotFoundFault>>(() => _service.GetFileById(id));
            Assert.False(File.Exists(Path.Combine(Config.DiskStorage.StoragePath, id)));
        }

        [Fact]
        public void UpdateFileAttributesOverwritesTheNamedKeysOnly()
        {
            var id = Upload(new byte[3], new Dictionary<string, object> { { "name", "old" }, { "kept", 7 } });

            _service.UpdateFileAttributes(id, new Dictionary<string, object> { { "name", "new" }, { "added", true } });

            var attributes = _service.GetFileById(id).Attributes;
            Assert.Equal("new", attributes["name"]);
            // The int 7 comes back as a long, as the stored attributes keep JSON numbers.
            Assert.Equal(7L, attributes["kept"]);
            Assert.Equal(true, attributes["added"]);
        }

        [Fact]
        public void GetFilesThatMatchAttributesFiltersByApplicationScopeAndValues()
        {
            var red = Upload(new byte[1], new Dictionary<string, object> { { "colour", "red" } }, "scope1");
            var blue = Upload(new byte[1], new Dictionary<string, object> { { "colour", "blue" } }, "scope2");
            // Same scope and colour as red but a different application id, so no search below may
            // find it.
            Upload(new byte[1], new Dictionary<string, object> { { "colour", "red" } }, "scope1", Guid.NewGuid().ToString("N"));

            Func<string, Dictionary<string, object>, IEnumerable<string>> find = (scope, values) =>
                _service.GetFilesThatMatchAttributes(_applicationId, scope, values).Select(f => f.Id).OrderBy(i => i);

            // A null scope and no attribute values match every file of the application, here red
            // and blue; the ids are sorted because the order is not fixed.
            Assert.Equal(new[] { red, blue }.OrderBy(i => i), find(null, new Dictionary<string, object>()));
            Assert.Equal(new[] { blue }, find("scope2", new Dictionary<string, object>()));
            Assert.Equal(new[] { red }, find(null, new Dictionary<string, object> { { "colour", "red" } }));
        }

        [Fact]
        public void CompletedUploadDeletesAbandonedUploadsAtTheCheckFrequency()
        {
            using (var listener = new CallbackListener())
            {
                // Receives 5 of its 10 bytes; the test expects it to stay uploading.
                var recent = _service.UploadStart(_applicationId, "", 10, new Dictionary<string, object>(), null);
                SendChunks(recent, new byte[5], 5);
                Upload(new byte[3], new Dictionary<string, object>());
                // Gets no chunks and has a callback address, so its removal can be observed as an
                // Aborted callback.
                var abandoned = _service.UploadStart(_applicationId, "", 10, new Dictionary<string, object>(), listener.Url);

                // Completions more often than the frequency do not put the next check off.
                var belowFrequency = TimeSpan.FromSeconds(Config.S3Storage.AbandonedUploadCheckFrequencySeconds * 0.6);
                Thread.Sleep(belowFrequency);
                Upload(new byte[3], new Dictionary<string, object>());
                Thread.Sleep(belowFrequency);
                Upload(new byte[3], new Dictionary<string, object>());

                var body = listener.NextBody();
                Assert.Equal((int)UploadFinishResult.Aborted, (int)body["Result"]);
                Assert.Equal(abandoned, (string)body["UploadId"]);
                Assert.Throws<FaultException<NotFoundFault>>(() => _service.GetFileById(abandoned));
                Assert.True(_service.GetFileById(recent).IsUploading);
            }
        }

        [Fact]
        public void ApplicationStartAndEndStartAndStopTheComponents()
        {
            // TestApplication exposes Global's protected start and end handlers; after End,
            // resolving IFiles is expected to throw.
            var application = new TestApplication();
            application.Start();
            Assert.NotNull(CastleClassFactory.Instance.Resolve<IFiles>());

            application.End();
            Assert.ThrowsAny<Exception>(() => CastleClassFactory.Instance.Resolve<IFiles>());
        }

        private class TestApplication : Global
        {
            public void Start() { Application_Start(this, EventArgs.Empty); }

            public void End() { Application_End(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Sends the whole array as one chunk and waits until the file is stored; the defaults use
        /// an empty scope and the test's application id.
        /// </summary>
        private string Upload(byte[] bytes, Dictionary<string, object> attributes, string scopingId = "", string applicationId = null)
        {
            var id = _service.UploadStart(applicationId ?? _applicationId, scopingId, bytes.Length, attributes, null);
            SendChunks(id, bytes, bytes.Length);
            _service.UploadFinish(id);
            WaitUntil(() => !_service.GetFileById(id).IsUploading);
            return id;
        }

        /// <summary>
        /// chunkSize must be positive when bytes is not empty, or offset never advances; an empty
        /// array sends no chunk.
        /// </summary>
        private void SendChunks(string id, byte[] bytes, int chunkSize)
        {
            for (var offset = 0; offset < bytes.Length; offset += chunkSize)
            {
                var stream = new MemoryStream(bytes, offset, Math.Min(chunkSize, bytes.Length - offset));
                _service.UploadChunk(new FileUploadMessage { UploadId = id, Stream = stream });
            }
        }

        internal static byte[] RandomBytes(int count)
        {
            var bytes = new byte[count];
            // Seeded with the count, so the same count gives the same bytes on every run.
            new Random(count).NextBytes(bytes);
            return bytes;
        }

        internal static byte[] ReadAll(Stream stream)
        {
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }

        internal static void WaitUntil(Func<bool> condition)
        {
            // Checks every 50 ms and fails after 10000 ms of sleeping, that is 200 polls; time
            // spent inside condition is not counted.
            for (var waited = 0; !condition(); waited += 50)
            {
                Assert.True(waited < 10000, "timed out");
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Receives the upload-finished callbacks on a free port of 127.0.0.1 and answers success.
        /// </summary>
        private class CallbackListener : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();

            public CallbackListener()
            {
                // Port 0 makes the system pick a free port; it is released at once so that
                // HttpListener can take it over.
                var port = new TcpListener(IPAddress.Loopback, 0);
                port.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/callback/";
                port.Stop();
                _listener.Prefixes.Add(Url);
                _listener.Start();
            }

            public string Url { get; private set; }

            public JObject NextBody(string padding = "")
            {
                // Each call takes one request and waits at most 10 s for it.
                var received = _listener.GetContextAsync();
                Assert.True(received.Wait(10000), "no callback");
                var context = received.Result;
                Assert.Equal("POST", context.Request.HttpMethod);
                Assert.Equal("application/json", context.Request.ContentType);
                var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var reply = Encoding.UTF8.GetBytes("{\"success\": true, \"padding\": \"" + padding + "\"}");
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
                // The request body is parsed only after the reply has been sent and closed.
                return JObject.Parse(body);
            }

            public void Dispose()
            {
                _listener.Close();
            }
        }
    }
}
