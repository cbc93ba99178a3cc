/*
 * Timing settings for abandoned uploads: how often to check and how long each upload stage may
 * take.
 */
using System;

namespace Autodesk.Social.Services.Files.Internals
{
    internal interface IAbandonedUploadSettings
    {
        TimeSpan AbandonedUploadCheckFrequency { get; }

        TimeSpan UploadingToFileManagerTimeout { get; }

        TimeSpan UploadingToS3Timeout { get; }
    }
}
