using System;
using Autodesk.Social.Services.Files.Repository;

namespace Autodesk.Social.Services.Files
{
    /// <summary>
    /// Callback context for Saving a file
    /// </summary>
    public class SaveFileCallbackContext : IComparable
    {
        /// <summary>
        /// Internal so only the service builds contexts; the file snapshot is taken when the save
        /// starts and is not refreshed.
        /// </summary>
        internal SaveFileCallbackContext(File fileBeingSaved, string callbackUrl)
        {
            FileBeingSaved = fileBeingSaved;
            CallbackUrl = callbackUrl;
        }

        internal File FileBeingSaved { get; private set; }

        internal string CallbackUrl { get; private set; }

        /// <summary>
        /// Compare to another Save File Callback Context
        /// </summary>
        /// <param name="obj"></param>
        public int CompareTo(object obj)
        {
            var context = obj as SaveFileCallbackContext;
            // Any null side sorts before the other, so two null-file contexts each compare as less
            // than the other and the ordering is not symmetric.
            if (context == null || context.FileBeingSaved == null || FileBeingSaved == null)
            {
                return -1;
            }

            // compare file id
            return string.Compare(FileBeingSaved.Id, context.FileBeingSaved.Id);
        }
    }
}
