/*
 * Wraps the generated upload proxy so that each call builds a fresh client from the "upload"
 * endpoint configuration, makes one request and closes it. On any exception the client is aborted
 * instead of closed and the exception is rethrown unchanged. UploadChunk, UploadFinish and
 * AbortUpload identify their target by an upload id. SynchronousUpload sends a whole stream in one
 * call and returns the new file id.
 */
using System;
using System.IO;

using Autodesk.Social.Services.Files.ServiceContracts.Client.Internals;

namespace Autodesk.Social.Services.Files.ServiceContracts.Client {

	public class FileUploadServiceClient : IFileUploadService {
		#region Interface IFileUploadService methods.

		public void AbortUpload( string uploadId ) {
			var client = new Internals.FileUploadServiceClient( "upload" );
			try {
				client.AbortUpload( uploadId );
				client.Close();
			} catch (Exception) {
				// Abort is used because Close can itself throw on a faulted channel, while Abort
				// still releases it.
				client.Abort();
				throw;
			}
		}

		public SynchronousFileUploadResponseMessage SynchronousUpload(SynchronousFileUploadMessage request) {
			var client = new Internals.FileUploadServiceClient( "upload" );
			try {
				var fileId = client.SynchronousUpload(
					request.ApplicationId,
					request.Attributes,
					request.ContentLength,
					request.ScopingId,
					request.Stream
				);

				var response =
					new SynchronousFileUploadResponseMessage() {
						FileId = fileId
					};

				// Close runs inside the try, so if closing fails the catch aborts the client and
				// the caller gets the exception instead of the file id.
				client.Close();
				return response;
			} catch (Exception) {
				client.Abort();
				throw;
			}
		}

		public string UploadStart(string applicationId, string scopingId, long contentLength, System.Collections.Generic.Dictionary<string, object > attributes, string finishedCallbackUrl) {
			var client = new Internals.FileUploadServiceClient( "upload" );
			try {
				var id = client.UploadStart(
					applicationId,
					scopingId,
					contentLength,
					attributes,
					finishedCallbackUrl
				);
				client.Close();
				return id;
			} catch (Exception) {
				client.Abort();
				throw;
			}
		}

		public UploadChunkResponse UploadChunk(FileUploadMessage request) {
			var client = new Internals.FileUploadServiceClient( "upload" );
			try {
				client.UploadChunk(
					request.UploadId,
					request.Stream
				);
				client.Close();
				// Returns a new empty response, because the typed proxy call discards the one the
				// service sent.
				return new UploadChunkResponse();
			} catch (Exception) {
				client.Abort();
				throw;
			}
		}

		public void UploadFinish(string uploadId) {
			var client = new Internals.FileUploadServiceClient( "upload" );
			try {
				client.UploadFinish(
					uploadId
				);
				client.Close();
			} catch (Exception) {
				client.Abort();
				throw;
			}
		}

		#endregion
	}
}
