namespace Autodesk.Social.Core
{
    /// <summary>
    /// Common constants
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Generic internal server error response
        /// </summary>
        public static readonly string InternalSvrErrMsg = "Internal Server Error";
    }
}
