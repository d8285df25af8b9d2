/*
 * Builds HTTP requests against the local engine's versioned base address and sends them through
 * HttpClient, retrying once after trying to start the engine when the route is local. Each request
 * builder returns a new HttpRequestMessage. The sending methods take a factory instead of a
 * message, so each attempt gets a new message.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using JalraLia.NET.Base.Utils;
using Newtonsoft.Json;
using reWASDCommon.Utils;

namespace reWASDCommon.Network.HTTP
{
    public class HttpUtils
    {
        public static HttpClient client;

        /// <summary>
        /// The shared client times out after five seconds, and ConnectionClose closes each
        /// connection after its response.
        /// </summary>
        static HttpUtils()
        {
            client = new HttpClient();
            client.Timeout = TimeSpan.FromSeconds(5);
            client.DefaultRequestHeaders.ConnectionClose = true;
        }

        [DataContract]
        [JsonObject(MemberSerialization.OptOut)]
        public class ErrorMessage
        {
            [DataMember]
            public string Message { set; get; }
        }

        public static HttpRequestMessage DeleteRequest(string route)
        {
            return new HttpRequestMessage(HttpMethod.Delete, GetServerAddress() + route);
        }

        public static HttpRequestMessage PostRequest(string route, string json = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, GetServerAddress() + route);
            if (json != null)
            {
                var stringContent = new StringContent(json, Encoding.UTF8, "application/json");
                request.Content = stringContent;
            }

            return request;
        }

        public static HttpRequestMessage GetRequest(string route)
        {
            return new HttpRequestMessage(HttpMethod.Get, GetServerAddress() + route);
        }

        /// <summary>
        /// Does not await SendAsync, so it returns before the request completes. The try only
        /// catches exceptions thrown while requestFunc runs or while the call starts, and later
        /// failures are unobserved.
        /// </summary>
        public static void SendRequestAsync(
            Func<HttpRequestMessage> requestFunc
        )
        {
            try
            {
                client.SendAsync(requestFunc.Invoke());
            }
            catch (Exception)
            {
                return;
            }
        }

        public static async Task<HttpResponseMessage> SendRequestWithTimeout(
            Func<HttpRequestMessage> requestFunc,
            int secTimeout
        )
        {

            //for connect with timeout
            using (var clientTimout = new HttpClient())
            {
                clientTimout.DefaultRequestHeaders.ConnectionClose = true;
                clientTimout.Timeout = TimeSpan.FromSeconds(secTimeout);

                var retryIndex = 0;
                // Makes at most two attempts. After a failure on a local route it tries to start the
                // engine and returns null if that fails; otherwise it tries again, and it returns null
                // after two failures.
                while (retryIndex < 2)
                {
                    try
                    {
                        // requestFunc runs on each attempt because one HttpRequestMessage cannot be
                        // sent twice.
                        return await clientTimout.SendAsync(requestFunc.Invoke());
                    }
                    catch (Exception e)
                    {
                        Tracer.TraceException(e);
                        var isLocalRoute = HttpServerSettings.GetIsLocalRoute();
                        if (isLocalRoute && !await UtilsCommon.TryRunEngine(true))
                        {
                            return null;
                        }
                    }

                    retryIndex++;
                }

                return null;
            }
        }

        /// <summary>
        /// Same two-attempt logic on the shared five-second client; error HTTP statuses are
        /// returned as responses, and only thrown exceptions lead to a retry.
        /// </summary>
        public static async Task<HttpResponseMessage> SendRequest(
            Func<HttpRequestMessage> requestFunc
        )
        {
            var retryIndex = 0;
            while (retryIndex < 2)
            {
                try
                {
                    return await client.SendAsync(requestFunc.Invoke());
                }
                catch (Exception e)
                {
                    Tracer.TraceException(e);
                    var isLocalRoute = HttpServerSettings.GetIsLocalRoute();
                    if (isLocalRoute && !await UtilsCommon.TryRunEngine(true))
                    {
                        return null;
                    }
                }

                retryIndex++;
            }

            return null;
        }

        private static string GetServerAddress()
        {
            var port = HttpServerSettings.GetPort();
            var route = HttpServerSettings.GetActualLocalRoute();
            return $"http://{route}:{port}/{v2}/";
        }

        private const string v2 = "v2.0";
    }
}
