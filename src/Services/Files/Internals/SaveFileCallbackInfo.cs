/*
 * Pairs a context chosen by the caller with the three delegates a background save reports through:
 * one for success, one for abort and one for error. DiskFileStorage passes the context back
 * unchanged to whichever delegate it invokes.
 */
namespace Autodesk.Social.Services.Files.Internals
{
    public class SaveFileCallbackInfo<T>
    {
        public SaveFileCallbackInfo(T callbackContext, SaveFileSuccessCallback<T> uploadCompleteCallback, SaveFileAbortedCallback<T> abortCallback, SaveFileErrorCallback<T> errorCallback)
        {
            CallbackContext = callbackContext;
            UploadCompleteCallback = uploadCompleteCallback;
            AbortCallback = abortCallback;
            ErrorCallback = errorCallback;
        }

        public T CallbackContext { get; private set; }

        public SaveFileSuccessCallback<T> UploadCompleteCallback { get; private set; }

        public SaveFileAbortedCallback<T> AbortCallback { get; private set; }

        public SaveFileErrorCallback<T> ErrorCallback { get; private set; }
    }
}
