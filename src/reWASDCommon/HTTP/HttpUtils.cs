/*
 * Builds JSON POST and GET requests against a locally configured HTTP server. It sends them
 * through a shared HttpClient with a 5-second timeout, or through a per-call client with a timeout
 * the caller chooses. Callers pass a request factory rather than a message, because an
 * HttpRequestMessage can be sent only once and each retry needs a fresh one. SendRequest and
 * SendRequestWithTimeout make up to two attempts. After a failure on a local route they try to
 * start the engine, and if that fails they give up with null.
 */
using reWASDCommon.Infrastructure;
using reWASDCommon.Utils;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using JalraLia.NET;
using JalraLia.NET.Common;
using JalraLia.NET.Common.Utils;
using Newtonsoft.Json;
using Manatee.Json.Serialization;

namespace reWASDCommon.HTTP
{
    /// <summary>
    /// Server utils
    /// </summary>
    public class HttpUtils
    {
        public static HttpClient client;
        static HttpUtils()
        {
            client = new HttpClient();
            client.Timeout = new TimeSpan(0,0,5);
        }

        public static HttpRequestMessage GetPostRequest(string json, string route)
        {
            var stringContent = new StringContent(json, Encoding.UTF8, "application/json");
            // GetServerAddress ends with a slash, so route is expected without a leading one.
            return new HttpRequestMessage(HttpMethod.Post, GetServerAddress() + route)
            {
                Content = stringContent
            };
        }

        public static HttpRequestMessage GetRequest(string route)
        {
            return new HttpRequestMessage(HttpMethod.Get, GetServerAddress() + route);
        }

        public static void SendRequestAsync(Func<HttpRequestMessage> requestFunc)
        {

            try
            {
                // The returned task is not awaited, so the catch only sees exceptions thrown
                // synchronously, such as from requestFunc itself.
                client.SendAsync(requestFunc());
            }
            catch (Exception)
            { 
            }

            return;   
        }

        public static async Task<HttpResponseMessage> SendRequestWithTimeout(Func<HttpRequestMessage> requestFunc, int secTimeout)
        {
            // Timeout is set per client, so a separate client is created and disposed here instead
            // of changing the shared one.
            using (HttpClient clientTimout = new HttpClient())
            {
                clientTimout.Timeout = new TimeSpan(0,0, secTimeout);
                for (int i = 0; i < 2; i++)
                {
                    try
                    {
                        return await clientTimout.SendAsync(requestFunc());
                    }
                    catch (Exception e)
                    {
                        Tracer.TraceException(e, "SendRequestWithTimeout");
                        // A failure on a non-local route, or one where the engine does start,
                        // falls through to the next attempt; null after the loop means both
                        // attempts failed.
                        if (HttpServerSettings.GetIsLocalRoute() && !UtilsCommon.TryRunEngine())
                        {
                            return null;
                        }
                    }
                }
                return null;
            }
        }

        public static async Task<HttpResponseMessage> SendRequest(Func<HttpRequestMessage> requestFunc)
        {
            for (int i = 0; i < 2; i++)
            {
                try
                {
                    return await client.SendAsync(requestFunc());
                }
                catch (Exception e)
                {
                    Tracer.TraceException(e, "SendRequest");
                    if (HttpServerSettings.GetIsLocalRoute() && !UtilsCommon.TryRunEngine())
                    {
                        return null;
                    }
                }
            }
            return null;
        }

        [DataContract]
        [JsonObject(MemberSerialization.OptOut)]
        public class ErrorMessage
        {
            [DataMember]
            public string Message { get; set; }
        }

        static string GetServerAddress()
        {
            int port = HttpServerSettings.GetPort();
            string actualLocalRoute = HttpServerSettings.GetActualLocalRoute();
            // With port 5000 and route "profiles", the request URL ends in ":5000/v1.3/profiles".
            return string.Format("http://{0}:{1}/{2}/", actualLocalRoute, port , "v1.3");
        }
    }
}
