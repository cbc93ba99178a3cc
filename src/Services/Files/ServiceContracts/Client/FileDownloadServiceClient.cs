/*
 * Wraps a per-call service proxy to download a file. It closes the proxy after a successful call,
 * and aborts it and rethrows on any exception.
 */
using System;
using Autodesk.Social.Services.Files.ServiceContracts.Client.Internals;

namespace Autodesk.Social.Services.Files.ServiceContracts.Client
{
    /// <summary>
    /// Make proxy calls to IFileDownloadService
    /// </summary>
    public class FileDownloadServiceClient : IFileDownloadService
    {
        /// <summary>
        /// Download a file
        /// </summary>
        /// <param name="request">The request for the file to download</param>
        public Internals.FileDownloadMessageStream DownloadFile(Internals.FileDownloadMessage request)
        {
            var client = new Internals.FileDownloadServiceClient("download");
            try
            {
                long streamLength;
                System.IO.Stream stream;
                // FileId is passed by reference, so the proxy may update it, and the request's
                // value after the call is used to build the result.
                var attributes = client.DownloadFile(ref request.FileId, out streamLength, out stream);
                client.Close();
                return new Internals.FileDownloadMessageStream(attributes, request.FileId, streamLength, stream);
            }
            catch (Exception)
            {
                // Abort is used rather than Close because Close on a faulted channel can itself
                // throw and hide the original error.
                client.Abort();
                throw;
            }
        }
    }
}
