/*
 * Storage for file contents keyed by file name. It offers a callback-reporting save, a
 * size-limited synchronous save, abort, read and delete.
 */
using System;
using System.IO;

namespace Autodesk.Social.Services.Files.Internals
{
    public interface IFileStorage<TCallbackContext> where TCallbackContext : IComparable
    {
        void SaveFile( Stream streamToSave, string fileNameToSaveAs, SaveFileCallbackInfo<TCallbackContext> callbackInfo );

        void SynchronousSaveFile(Stream streamToSave, string fileNameToSaveAs, long maxInputStreamSize);

        bool AbortSave( string fileNameToSaveAs );

        Stream GetFileContents( string fileName );

        void DeleteFile( string fileName );
    }
}
