/*
 * Reports an upload's outcome (success, error or aborted) for a given callback context.
 */
using Autodesk.Social.Services.Files.ServiceContracts;

namespace Autodesk.Social.Services.Files.Internals
{
    public interface IUploadCallbackSender
    {
        void MakeCallback( SaveFileCallbackContext context, UploadFinishResult result );
    }
}
