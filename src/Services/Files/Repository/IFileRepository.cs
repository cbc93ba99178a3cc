/*
 * Persistence for File records: create, restore, update, delete, fetch by id, page through files
 * matching attributes, and list files by upload status.
 */
using System.Collections.Generic;
using Autodesk.Social.DocumentDatabase;
namespace Autodesk.Social.Services.Files.Repository
{
    public interface IFileRepository
    {
        void CreateFile( File file );

        void RestoreFile(File file);

        void UpdateFile (File file);

        bool DeleteFile( File file );

        File GetFileById( string id );

        IEnumerable<File> GetFilesByAttributes( string applicationId, string scopingId, IEnumerable<KeyValuePair<string, object>> attributeValues, PagingAndSortingInfo pagingAndSortingInfo );

        IEnumerable<File> FilesByUploadStatus( UploadStatus status );
    }

    /// <summary>
    /// Unknown is the first member, so it is UploadStatus's default value.
    /// </summary>
    public enum UploadStatus
    {
        Unknown,
        Uploading,
        Processing,
        UploadComplete
    }
}
