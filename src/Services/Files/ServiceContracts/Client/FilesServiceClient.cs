using System;
using System.Collections.Generic;
using Autodesk.Social.Services.Files.ServiceContracts.Client.Internals;

namespace Autodesk.Social.Services.Files.ServiceContracts.Client
{
    /// <summary>
    /// Make proxy calls to IFileService
    /// </summary>
    public class FilesServiceClient : IFilesService
    {
        /// <summary>
        /// Delete an existing file
        /// </summary>
        /// <param name="fileId">The ID of the file that you wish to delete.</param>
        public void DeleteFile(string fileId)
        {
            // Each call makes a new proxy from the "files" endpoint configuration and closes it on
            // success.
            var client = new Internals.FilesServiceClient("files");
            try
            {
                client.DeleteFile(fileId);
                client.Close();
            }
            catch (Exception)
            {
                // Abort on any failure, since Close can throw on a faulted channel; the original
                // exception is rethrown unchanged.
                client.Abort();
                throw;
            }
        }

        /// <summary>
        /// Updates the attributes of a file 
        /// </summary>
        /// <param name="fileId">file ID</param>
        /// <param name="newAttributeValues">Dictionary of name-value pairs to update to update the file</param>
        public void UpdateFileAttributes(string fileId, Dictionary<string, object> newAttributeValues)
        {
            var client = new Internals.FilesServiceClient("files");
            try
            {
                client.UpdateFileAttributes(fileId, newAttributeValues);
                client.Close();
            }
            catch (Exception)
            {
                client.Abort();
                throw;
            }
        }

        /// <summary>
        /// Gets the file elements that match the given attributes.
        /// </summary>
        /// <param name="applicationId">The application ID to scope onto</param>
        /// <param name="scopingId">The scoping ID to scope onto</param>
        /// <param name="attributeValuesToMatch">Key-value pairs to match on</param>
        /// <returns>A list of files that match an attribute.</returns>
        public Internals.FileElement[] GetFilesThatMatchAttributes(string applicationId, string scopingId, Dictionary<string, object> attributeValuesToMatch)
        {
            var client = new Internals.FilesServiceClient("files");
            try
            {
                // The proxy returns an array, so the whole result is read before the channel
                // closes.
                var result = client.GetFilesThatMatchAttributes(applicationId, scopingId, attributeValuesToMatch);
                client.Close();
                return result;
            }
            catch (Exception)
            {
                client.Abort();
                throw;
            }
        }

        /// <summary>
        /// Get's a FileElement by id
        /// </summary>
        /// <param name="id">The ID of the element to find</param>
        /// <returns>file element</returns>
        public Internals.FileElement GetFileById(string id)
        {
            var client = new Internals.FilesServiceClient("files");
            try
            {
                // Faults from the service, such as NotFoundFault, reach the caller after the
                // channel is aborted.
                var result = client.GetFileById(id);
                client.Close();
                return result;
            }
            catch (Exception)
            {
                client.Abort();
                throw;
            }
        }
    }
}
