/*
 * Stores file contents as files under a configured folder, either synchronously with a size limit
 * or in the background on the thread pool with success, abort and error callbacks. SaveFile
 * records an abort event for each file name in a shared dictionary and queues the work, and
 * AbortSave sets that event, which the copy loop polls before each read. When the worker ends,
 * whatever the outcome, it removes a still-registered event, so a later AbortSave returns false.
 * Both paths go through _SaveFile, which copies in reads of up to 1 MB, deletes the partial file
 * on abort or oversize, and logs read timing statistics.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Autodesk.Social.Core.Files;
using Castle.Core.Logging;

namespace Autodesk.Social.Services.Files.Internals
{
    /// <summary>
    /// TCallbackContext is never inspected here; it is only handed back through the callbacks in
    /// SaveFileCallbackInfo.
    /// </summary>
    internal class DiskFileStorage<TCallbackContext> : IFileStorage<TCallbackContext> where TCallbackContext : IComparable
    {
        #region Types

        /// <summary>
        /// Bundles what the thread-pool worker needs, because QueueUserWorkItem passes a single
        /// object; the abort event starts unsignalled.
        /// </summary>
        protected class WorkItem
        {
            public WorkItem(Stream streamToSave, string fileNameToSaveAs, SaveFileCallbackInfo<TCallbackContext> callbackInfo)
            {
                StreamToSave = streamToSave;
                FileNameToSaveAs = fileNameToSaveAs;
                CallbackInfo = callbackInfo;
                AbortUploadEvent = new ManualResetEvent(false);
            }

            public Stream StreamToSave { get; private set; }
            public string FileNameToSaveAs { get; private set; }
            public SaveFileCallbackInfo<TCallbackContext> CallbackInfo { get; private set; }
            public ManualResetEvent AbortUploadEvent { get; private set; }
        }

        #endregion

        #region Public methods

        public DiskFileStorage(IDiskFileStorageSettings settings, IFileIO fileIO)
        {
            _settings = settings;
            _fileIO = fileIO;
        }

        #endregion

        #region Properties

        public ILogger Logger
        {
            get { return _logger; }
            set { _logger = value; }
        }

        #endregion

        #region IFileStorage<TCallbackContext> Members

        public void SaveFile(
            Stream streamToSave,
            string fileNameToSaveAs,
            SaveFileCallbackInfo<TCallbackContext> callbackInfo)
        {
            var workItem = new WorkItem(streamToSave, fileNameToSaveAs, callbackInfo);
            lock (_saveAbortEvents)
            {
                // Dictionary.Add throws ArgumentException if a save under the same file name is
                // still registered, so a duplicate SaveFile fails here before anything is queued.
                _saveAbortEvents.Add(fileNameToSaveAs, workItem.AbortUploadEvent);
            }

            // The worker's _SaveFile takes over the caller's stream and disposes it after copying,
            // so the caller must not reuse it.
            ThreadPool.QueueUserWorkItem(_SaveVersionThreadProc, workItem);
        }

        public void SynchronousSaveFile(Stream streamToSave, string fileNameToSaveAs, long maxInputStreamSize)
        {
            // Runs on the caller's thread with no abort event and no callbacks, so exceptions
            // reach the caller directly and maxInputStreamSize caps the size.
            _SaveFile(fileNameToSaveAs, streamToSave, maxInputStreamSize, null, null);
        }

        /// <summary>
        /// Because the entry is removed under the lock, only one caller gets the event, and a
        /// second AbortSave for the same name returns false.
        /// </summary>
        public bool AbortSave(string fileNameToSaveAs)
        {
            ManualResetEvent abortEvent = null;
            lock (_saveAbortEvents)
            {
                if (_saveAbortEvents.TryGetValue(fileNameToSaveAs, out abortEvent))
                {
                    _saveAbortEvents.Remove(fileNameToSaveAs);
                }
            }

            if (abortEvent != null)
            {
                // The worker sees this at its next poll, before its next read, so a chunk already
                // being read or written is still completed first.
                abortEvent.Set();
                return true;
            }

            return false;
        }

        public Stream GetFileContents(string fileName)
        {
            try
            {
                string filePath = Path.Combine(_settings.StoragePath, fileName);

                // The stream is returned open and the caller must dispose it; FileShare.Read lets
                // other readers open the same file.
                var fileStream = _fileIO.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                return fileStream;
            }
            catch (FileNotFoundException fnfEx)
            {
                // Only FileNotFoundException becomes NotFoundException; every other failure,
                // including a missing directory, becomes FilesException.
                throw new NotFoundException("Could not find file " + fileName, fnfEx);
            }
            catch(Exception ex)
            {
                throw new FilesException("Error retrieving file: " + fileName, ex);
            }
        }

        public void DeleteFile(string fileName)
        {
            string filePath = Path.Combine(_settings.StoragePath, fileName);
            try
            {
                _fileIO.DeleteFile(filePath);
            }
            catch (DirectoryNotFoundException dnfEx)
            {
                // Here a missing directory maps to NotFoundException, and any other failure is
                // wrapped in FilesException.
                throw new NotFoundException("Could not find file " + fileName, dnfEx);
            }
            catch (Exception ex)
            {
                throw new FilesException("Error deleting file: " + fileName, ex);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs on a thread-pool thread, where an unhandled exception would end the process, so
        /// failures are caught and reported through ErrorCallback.
        /// </summary>
        protected void _SaveVersionThreadProc(object workItemInfo)
        {
            Logger.Debug("starting saveVersion thread");
            var workItem = (WorkItem)workItemInfo;

            try
            {
                var streamToSave = workItem.StreamToSave;
                var fileNameToSaveAs = workItem.FileNameToSaveAs;
                var abortUploadEvent = workItem.AbortUploadEvent;
                var callbackInfo = workItem.CallbackInfo;

                // Passing -1 disables the size limit, because the check applies only when the
                // maximum is positive.
                var wasSaved = _SaveFile(fileNameToSaveAs, streamToSave, -1, abortUploadEvent, callbackInfo);
                // False means the save was aborted, and AbortCallback has already run inside
                // _SaveFile, so nothing more is reported here.
                if (wasSaved)
                {
                    workItem.CallbackInfo.UploadCompleteCallback(workItem.CallbackInfo.CallbackContext);
                }
            }
            catch(Exception ex)
            {
                // Catches exceptions from _SaveFile and from UploadCompleteCallback alike, so a
                // success callback that throws is also reported through ErrorCallback.
                workItem.CallbackInfo.ErrorCallback(workItem.CallbackInfo.CallbackContext, ex);
            }
            finally
            {
                // Once the save has ended it can no longer be aborted. An event that AbortSave has
                // already taken is left to it, since it may still be setting it.
                lock (_saveAbortEvents)
                {
                    if (_saveAbortEvents.Remove(workItem.FileNameToSaveAs))
                    {
                        workItem.AbortUploadEvent.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Formats a TimeSpan as days.hours.minutes.seconds.milliseconds without padding, so 1 day,
        /// 2 h, 3 min and 4.005 s gives 1.2.3.4.5.
        /// </summary>
        private static String ShowTimeSpanProperties(TimeSpan interval)
        {
            return
                interval.Days.ToString() + "." +
                interval.Hours.ToString() + "." +
                interval.Minutes.ToString() + "." +
                interval.Seconds.ToString() + "." +
                interval.Milliseconds.ToString();
        }

        private bool _SaveFile(
            string fileNameToSaveAs,
            Stream streamToSave,
            long maxInputStreamSize,
            WaitHandle abortUploadEvent,
            SaveFileCallbackInfo<TCallbackContext> callbackInfo)
        {
            Logger.Info("Entered DiskFileStorage._SaveFile");

            // CreateDirectory does nothing when the folder already exists, so calling it before
            // every save is harmless.
            Directory.CreateDirectory(_settings.StoragePath);
            string filePath = Path.Combine(_settings.StoragePath, fileNameToSaveAs);

            long minTicks = Int64.MaxValue;
            long maxTicks = Int64.MinValue;

            long ticksForMaxBytes = Int64.MinValue ;

            long ticksForMinBytes = Int64.MaxValue;

            long maxBytes = 0;

            long cumulativeBytes = 0;
            // Starts at 2 MB, above any single read into the 1 MB buffer, so the first non-empty
            // read replaces it.
            long minBytes = 2*1024*1024;
            long bytesSavedForMinTicks = 0,
                 bytesSavedForMaxTicks = 0,
                 loopCount = 0;

            const int maxReadBufferLength = 1024*1024;
            try
            {
                // Disposing the input here means both the synchronous and the background path
                // release the caller's stream, including on abort and on oversize.
                using (streamToSave)
                {
                    // FileMode.Create truncates an existing file with the same name, so saving
                    // again replaces the earlier content.
                    using (var fileStoreStream = _fileIO.Open(filePath, FileMode.Create, FileAccess.Write, FileShare.Write))
                    {
                        Logger.InfoFormat("Opened file to write at path: {0}", filePath);
                        var buffer = new byte[maxReadBufferLength];
                        var wasAborted = false;
                        int bytesRead;
                        do
                        {
                            DateTime readStart = DateTime.Now;
                            loopCount++;

                            // The event is checked before each read, so an abort is noticed
                            // between chunks and not during a blocked Read.
                            if (abortUploadEvent != null && abortUploadEvent.WaitOne(0))
                            {
                                callbackInfo.AbortCallback(callbackInfo.CallbackContext);
                                wasAborted = true;
                                break;
                            }

                            bytesRead = streamToSave.Read(buffer, 0, buffer.Length);
                            cumulativeBytes += bytesRead;
                            // The running total is checked after the read and before the write.
                            // With a 5 MB limit, the sixth full 1 MB read trips it and only 5 MB
                            // was written; a limit of zero or less disables the check.
                            if (maxInputStreamSize > 0 && cumulativeBytes > maxInputStreamSize)
                            {
                                throw new FileTooLargeException("File being saved was larger than the maximum allowed: " + maxInputStreamSize);
                            }

                            if (bytesRead > 0)
                            {
                                fileStoreStream.Write(buffer, 0, bytesRead);
                            }

                            DateTime readEnd = DateTime.Now;
                            // Ticks are 100 ns units, and each sample covers the abort check, the
                            // read and the write of one pass.
                            var ticksTaken = readEnd.Ticks - readStart.Ticks;
 
                            // The final zero-byte read that ends the loop is left out of the
                            // statistics but still counts in loopCount.
                            if (bytesRead > 0)
                            {
                                if (ticksTaken < minTicks)
                                {
                                    minTicks = ticksTaken;
                                    bytesSavedForMinTicks = bytesRead;
                                }
                                if (ticksTaken > maxTicks)
                                {
                                    maxTicks = ticksTaken;
                                    bytesSavedForMaxTicks = bytesRead;
                                }
                                if(bytesRead < minBytes)
                                {
                                    minBytes = bytesRead;
                                    ticksForMinBytes = ticksTaken;
                                }

                                if (bytesRead > maxBytes )
                                {
                                    maxBytes = bytesRead;
                                    ticksForMaxBytes = ticksTaken;

                                }
                            }


                        } while (bytesRead > 0);

                        if (wasAborted)
                        {
                            // The stream is closed before the delete so the file is no longer held
                            // open by it when it is removed.
                            fileStoreStream.Close();
                            _fileIO.DeleteFile(filePath);
                            return false;
                        }
                    }
                }
            }
            catch (FileTooLargeException)
            {
                // Both using blocks have already disposed their streams by this point, so the
                // partial file can be deleted before the exception is rethrown unchanged.
                _fileIO.DeleteFile(filePath);
                throw;
            }


            // loopCount is at least 1 here because the loop body runs before its condition is
            // tested, so the average has no zero divisor; an empty stream gives 0 bytes over 1
            // pass.
            Logger.InfoFormat(
                "Returning from DiskFileStorage._SaveFile. totalBytesRead = {0}, loopCount = {1}, Avg per read = {2}, Min bytes read = {3}, Max bytes read = {4}, " +
                "Time spent for min bytes read = {5}, Time spent for max bytes read = {6}, Min loop time = {7}, Max loop time = {8}, Bytes read for fastest loop = {9}, Bytes read for slowest loop = {10}",
                cumulativeBytes, loopCount, (cumulativeBytes / loopCount).ToString(),minBytes.ToString(), maxBytes .ToString(),
                ticksForMinBytes.ToString(), ticksForMaxBytes.ToString(), minTicks.ToString(), maxTicks.ToString(), bytesSavedForMinTicks.ToString(), bytesSavedForMaxTicks.ToString());
            return true;
        }

        #endregion

        #region Fields

        private readonly IDiskFileStorageSettings _settings;
        private readonly IFileIO _fileIO;
        private ILogger _logger = Castle.Core.Logging.NullLogger.Instance;
        /// <summary>
        /// Keyed by file name and shared by SaveFile and AbortSave callers and by worker threads,
        /// so every access locks the dictionary itself.
        /// </summary>
        private readonly IDictionary<string, ManualResetEvent> _saveAbortEvents = new Dictionary<string, ManualResetEvent>();

        #endregion
    }
}
