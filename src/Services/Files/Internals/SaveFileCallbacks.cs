namespace Autodesk.Social.Services.Files.Internals
{
    /// <summary>
    /// These callbacks are used with the IFileStorage.SaveFile() method.
    /// </summary>

    public delegate void SaveFileSuccessCallback<T>( T callbackContext );

    /// <summary>
    /// Gets the exception that ended the save.
    /// </summary>
    public delegate void SaveFileErrorCallback<T>( T callbackContext, System.Exception e );

    public delegate void SaveFileAbortedCallback<T>( T callbackContext );
}
