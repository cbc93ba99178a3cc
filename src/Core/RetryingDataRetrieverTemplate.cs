using System;
using System.Threading;
using Castle.Core.Logging;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Social.Core
{
    ///<summary>
    /// A template class for situations where the data that must be retrieved may or may not be valid.
    /// For cases where the validity of the data can be determined on the client side, such as
    /// a content hash, this template class can be used to automatically make multiple attempts
    /// against a service in order to eventually obtain a piece of verifiable data.
    /// This template will retry a fixed number of times (currently 6)
    /// and will be called into a sleep method between each retry to allow whatever
    /// issue there is with the data to get resolved before making the next attempt.  The sleep method uses
    /// an exponential backoff sleep strategy, so each sleep attempt is longer than the previous.
    ///</summary>
    public abstract class RetryingDataRetrieverTemplate<T>
    {
        /// <summary>
        /// At most 6 calls to GetData. A sleep follows every invalid result, including the last
        /// one: 100, 200, 400, 800, 1600 and 3200 ms, about 6.3 s in the worst case before
        /// GetValueForInvalidData.
        /// </summary>
        private const int MaxRetries = 6;

        /// <summary>
        /// Called to get the data.  This should do whatever work is necessary to
        /// obtain the data, such as call a service.
        /// </summary>
        /// <returns></returns>
        public abstract T GetData();

        /// <summary>
        /// Called to determine if the given data is valid.  Should return true if
        /// the data is considered valid, false otherwise.
        /// </summary>
        /// <returns></returns>
        public abstract bool IsDataValid(T data);

        /// <summary>
        /// Called if the retry limit has been hit.  Allows the caller to determine
        /// what response to send if the data can not be determined to be valid.
        /// </summary>
        /// <returns></returns>
        public abstract T GetValueForInvalidData();

        /// <summary>
        /// Subclasses can pass in a logger to log the current retry attempt.  If null,
        /// defaults to NullLogger.
        /// </summary>
        /// <param name="logger"></param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "I'm okay with null.")]
        protected RetryingDataRetrieverTemplate(ILogger logger)
        {
            // With null, the NullLogger set by the field initializer stays, because initializers
            // run before the constructor body.
            if (logger != null)
            {
                _logger = logger;
            }
        }

        ///<summary>
        /// Gets the data in a retry loop.  This method calls GetData, and if IsDataValid is
        /// not true it will sleep some time and then retry the GetData.  This continues until IsDataValid
        /// is true or we exceed the MAX_RETRIES.  If that happens, the GetValueForInvalidData is called.
        ///</summary>
        public T RetrieveData()
        {
            for (var retries = 0; retries < MaxRetries; retries++)
            {
                var data = GetData();
                if (IsDataValid(data))
                {
                    // Success on the first attempt is not logged. retries counts attempts from
                    // zero.
                    if (retries > 0)
                    {
                        _logger.InfoFormat("RetryingDataRetriever<{0}> got valid result on retry {1}", typeof(T).Name, retries);
                    }
                    return data;
                }
                // The sleep time will start out short but increase exponentially
                // with each retry
                var sleepTime = (int)(Math.Pow(2, retries) * 100);
                // Blocks the calling thread for the whole wait.
                Thread.Sleep(sleepTime);
            }

            // Exceptions from GetData or IsDataValid are not caught and end the loop at once.
            return GetValueForInvalidData();
        }

        ///<summary> Configurable logger </summary>
        private ILogger _logger = NullLogger.Instance;
    }
}
