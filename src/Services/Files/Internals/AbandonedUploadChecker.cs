/*
 * Deletes file versions whose uploads appear stuck: it removes the repository record, reports an
 * Aborted result to any registered finish callback URL and then deletes the stored content.
 * DeleteAbandonedVersions can be called often, because a Mutex lets one thread check at a time and
 * a timestamp limits checks to one per configured interval. A file counts as abandoned when its
 * LastUploadTime is older than the timeout for its status, with one timeout for Uploading and one
 * for Processing. Exceptions that reach DeleteAbandonedVersions are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autodesk.Social.Services.Files.Repository;
using Castle.Core.Logging;

namespace Autodesk.Social.Services.Files.Internals
{
    internal class AbandonedUploadChecker : IAbandonedUploadChecker
    {
        #region Public methods

        public AbandonedUploadChecker(IAbandonedUploadSettings settings, IUploadCallbackSender callbackSender)
        {
            _settings = settings;
            _callbackSender = callbackSender;
        }

        #endregion

        #region Properties

        public ILogger Logger
        {
            get { return _logger; }
            set { _logger = value; }
        }

        #endregion

        #region Public methods

        public void DeleteAbandonedVersions(IFileRepository fileRepository, IFileStorage<SaveFileCallbackContext> fileStorage)
        {
            // A Mutex is owned by the thread that acquires it, so returning here, before the try,
            // keeps the finally block from releasing a mutex this thread never acquired.
            if (!_abandonmentCheckLock.WaitOne(0))
            {
                //another thread is doing abandonment checking
                return;
            }

            try
            {
                // For example, with a 300 second frequency and a check at 10:00:00, a call at
                // 10:04:59 returns here and a call at 10:05:00 runs a check.
                if (DateTime.Now.Subtract(_lastAbandonmentCheck) < _settings.AbandonedUploadCheckFrequency)
                {
                    //not time to check yet
                    return;
                }

                Logger.Info("Running check for abandoned versions");

                // Set only when a check runs, so calls in between do not put the next check off.
                _lastAbandonmentCheck = DateTime.Now;
                _DeleteAbandonedVersions(fileRepository, fileStorage);
            }
            catch (Exception ex)
            {
                Logger.Error("Error while checking for abandoned versions: " + ex);
            }
            finally
            {
                _abandonmentCheckLock.ReleaseMutex();
            }
        }

        #endregion

        #region Private methods

        private void _DeleteAbandonedVersions(IFileRepository repository, IFileStorage<SaveFileCallbackContext> fileStorage)
        {
            var uploadingFiles = repository.FilesByUploadStatus(UploadStatus.Uploading);
            // Where is lazy and reads DateTime.UtcNow for each element as _DeleteVersions
            // enumerates, comparing LastUploadTime against UTC. With a 600 second timeout at 12:00
            // UTC, a file last updated at 11:49 is deleted and one updated at 11:51 is kept.
            var abandonedFiles = uploadingFiles.Where(f => f.LastUploadTime < DateTime.UtcNow.Subtract(_settings.UploadingToFileManagerTimeout));

            _DeleteVersions(repository, fileStorage, abandonedFiles, "timedout uploading to fileManager");

            // Processing files are queried separately and judged by the S3 timeout, which can be
            // set differently from the Uploading one.
            uploadingFiles = repository.FilesByUploadStatus(UploadStatus.Processing);
            abandonedFiles = uploadingFiles.Where(f => f.LastUploadTime < DateTime.UtcNow.Subtract(_settings.UploadingToS3Timeout));

            _DeleteVersions(repository, fileStorage, abandonedFiles, "timedout uploading to S3");
        }

        private void _DeleteVersions(
            IFileRepository repository,
            IFileStorage<SaveFileCallbackContext> fileStorage,
            IEnumerable<File> abandonedFiles,
            string reason)
        {
            foreach (var abandonedFile in abandonedFiles)
            {
                Logger.InfoFormat("Deleting abandoned fileId={0} because {1}.  LastUploadTime={2}", abandonedFile.Id, reason, abandonedFile.LastUploadTime.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                // The record goes first and the callback next, so a failed storage delete below
                // still leaves the record removed and the client told.
                repository.DeleteFile(abandonedFile);

                // Files without a finish callback URL are removed without any notification.
                if (!string.IsNullOrEmpty(abandonedFile.AsynchronousUploadFinishCallbackUrl))
                {
                    var callbackContext = new SaveFileCallbackContext(abandonedFile, abandonedFile.AsynchronousUploadFinishCallbackUrl);
                    // Exceptions from the callback are not caught here, so they end this loop
                    // before the storage delete. The remaining files wait for the next check, and
                    // the outer catch logs the error.
                    _callbackSender.MakeCallback(callbackContext, ServiceContracts.UploadFinishResult.Aborted);
                }

                try
                {
                    // Storage failures are only logged, so one file that cannot be deleted does
                    // not stop the rest of the batch.
                    fileStorage.DeleteFile(abandonedFile.Id);
                }
                catch (Exception ex)
                {
                    Logger.WarnFormat("Error occurred trying to delete file {0} from storage: {1}", abandonedFile.Id, ex);
                }
            }
        }

        #endregion

        #region Fields

        private readonly IUploadCallbackSender _callbackSender;
        private readonly IAbandonedUploadSettings _settings;
        private ILogger _logger = Castle.Core.Logging.NullLogger.Instance;
        /// <summary>
        /// MinValue makes the first call run a check, because the time elapsed since then exceeds
        /// any configured frequency.
        /// </summary>
        private DateTime _lastAbandonmentCheck = DateTime.MinValue;
        /// <summary>
        /// Each checker instance has its own mutex and timestamp.
        /// </summary>
        private readonly Mutex _abandonmentCheckLock = new Mutex(false);

        #endregion
    }
}
