/*
 * Reads the file named on the command line, uploads it in ChunkSize pieces through the client
 * wrappers, then polls GetFileById until IsUploading turns false. It then downloads the file,
 * compares the bytes with what was sent, searches by the run's random tag and deletes the file.
 * Every step prints one line, and each call depends on the id that UploadStart returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.Social.Services.Files.ServiceContracts.Client;
using Internals = Autodesk.Social.Services.Files.ServiceContracts.Client.Internals;

namespace Example
{
    /// <summary>
    /// Uploads the file named on the command line in chunks, waits until it is stored, downloads
    /// it, finds it by its attribute and deletes it, printing each step.
    /// </summary>
    public static class Program
    {
        private const int ChunkSize = 64 * 1024;

        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: mono Example.exe FILE");
                // Exit code 2 means a wrong argument count; the end of Main returns 0, and
                // exceptions from the service calls are not caught.
                return 2;
            }

            var bytes = File.ReadAllBytes(args[0]);
            var uploads = new FileUploadServiceClient();
            var files = new FilesServiceClient();
            // A fresh GUID per run, so the search at the end can tell this upload apart from files
            // that earlier runs left under "example".
            var tag = Guid.NewGuid().ToString("N");
            var attributes = new Dictionary<string, object> { { "name", Path.GetFileName(args[0]) }, { "tag", tag } };

            // The length given here is the total size; the last argument is null, so no callback
            // address is passed.
            var id = uploads.UploadStart("example", "", bytes.Length, attributes, null);
            Console.WriteLine("UploadStart: id {0}", id);
            // A 150000-byte file goes as 65536 bytes at 0, 65536 at 65536 and 18928 at 131072; an
            // empty file sends no chunk but is still finished.
            for (var offset = 0; offset < bytes.Length; offset += ChunkSize)
            {
                var count = Math.Min(ChunkSize, bytes.Length - offset);
                // This MemoryStream constructor wraps the slice of the array without copying it.
                uploads.UploadChunk(new Internals.FileUploadMessage(id, new MemoryStream(bytes, offset, count)));
                Console.WriteLine("UploadChunk: {0} bytes at {1}", count, offset);
            }
            uploads.UploadFinish(id);
            Console.WriteLine("UploadFinish");

            // Polls every 200 ms with no time limit; the size is read by a second call once
            // storing is done.
            while (files.GetFileById(id).IsUploading)
            {
                Thread.Sleep(200);
            }
            Console.WriteLine("GetFileById: stored, {0} bytes", files.GetFileById(id).Size);

            var download = new FileDownloadServiceClient().DownloadFile(new Internals.FileDownloadMessage(id));
            using (download)
            using (var copy = new MemoryStream())
            {
                download.Stream.CopyTo(copy);
                Console.WriteLine("DownloadFile: {0} bytes, {1}", download.StreamLength,
                                  copy.ToArray().SequenceEqual(bytes) ? "same as uploaded" : "DIFFERENT from uploaded");
            }

            var found = files.GetFilesThatMatchAttributes("example", "", new Dictionary<string, object> { { "tag", tag } });
            Console.WriteLine("GetFilesThatMatchAttributes: {0}", string.Join(", ", found.Select(f => f.Id)));

            files.DeleteFile(id);
            Console.WriteLine("DeleteFile: done");
            return 0;
        }
    }
}
