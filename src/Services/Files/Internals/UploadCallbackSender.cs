/*
 * Tells a client's callback URL the outcome of an upload by POSTing the file's ids, creation time,
 * size, attributes and result as JSON. The payload is serialized with DataContractJsonSerializer,
 * and the response is parsed with Json.NET only to log whether the receiver reported success.
 * Exceptions from sending the request or reading the response are not caught here and reach the
 * caller of MakeCallback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using Autodesk.Social.Services.Files.ServiceContracts;
using Autodesk.Social.Web;
using Castle.Core.Logging;
using Newtonsoft.Json;

namespace Autodesk.Social.Services.Files.Internals
{
    internal class UploadCallbackSender : IUploadCallbackSender
    {
        #region Public methods

        public UploadCallbackSender(IWebRequestFactory requestFactory)
        {
            _requestFactory = requestFactory;
        }

        #endregion

        #region Properties

        public ILogger Logger
        {
            get { return _logger; }
            set { _logger = value; }
        }

        #endregion

        #region IUploadCallbackSender Members

        public void MakeCallback(SaveFileCallbackContext context, UploadFinishResult result)
        {
            // A null or empty URL means no callback was registered, so nothing is sent.
            if (!String.IsNullOrEmpty(context.CallbackUrl))
            {
                var callbackData = new UploadServiceCallbackData()
                {
                    ApplicationId = context.FileBeingSaved.ApplicationId,
                    ScopingId = context.FileBeingSaved.ScopingId,
                    CreationTime = context.FileBeingSaved.CreationTime,
                    Result = result,
                    Size = context.FileBeingSaved.Size,
                    UploadId = context.FileBeingSaved.Id,
                    Attributes = context.FileBeingSaved.Attributes
                };

                _SendCallbackRequest(context.CallbackUrl, callbackData);
            }
        }

        #endregion

        #region Private Methods

        private void _SendCallbackRequest(string url, UploadServiceCallbackData callbackData)
        {
            byte[] buffer;
            using (MemoryStream ms = new MemoryStream())
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(UploadServiceCallbackData));
                serializer.WriteObject(ms, callbackData);
                buffer = ms.ToArray();
            }

            var request = _requestFactory.CreateRequest(url);
            request.ContentType = "application/json";
            request.Method = "POST";
            // The 2000 ms timeout bounds getting the request stream and the response, so a slow
            // receiver causes a WebException instead of a long block.
            request.Timeout = 2000;
            // The body is fully serialized into the buffer beforehand, so its exact length is
            // known before GetRequestStream is called.
            request.ContentLength = buffer.Length;

            using (var stream = request.GetRequestStream())
            {
                stream.Write(buffer, 0, buffer.Length);
            }

            // For HTTP, an error status makes GetResponse throw WebException, so _ValidateResponse
            // only sees successful responses.
            var response = request.GetResponse();
            _ValidateResponse(callbackData, url, response);
        }

        private void _ValidateResponse(UploadServiceCallbackData callbackData, string url, WebResponse response)
        {
            using (var stream = response.GetResponseStream())
            {
                // The whole body, however many reads it takes.
                var responseString = new StreamReader(stream, UTF8Encoding.UTF8).ReadToEnd();

                // Expects a JSON object. A body that is not an object makes DeserializeObject
                // throw; {"success":false} logs an error, while {"success":"false"} or a missing
                // key logs a warning, because only a real boolean counts.
                var dict = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseString);
                if (dict.TryGetValue("success", out object success) && success is bool)
                {
                    if (!(bool)success)
                    {
                        Logger.ErrorFormat("Callback failed for {0} with fileId {1}", url, callbackData.UploadId);
                    }
                }
                else
                {
                    Logger.WarnFormat("Could not determine success of callback for {0} with fileId {1}", url, callbackData.UploadId);
                }
            }
        }

        #endregion

        #region Fields

        private readonly IWebRequestFactory _requestFactory;
        private ILogger _logger = Castle.Core.Logging.NullLogger.Instance;

        #endregion
    }
}
