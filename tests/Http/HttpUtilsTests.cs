using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using reWASDCommon.Infrastructure;
using reWASDCommon.Utils;
using Xunit;
using HttpUtils = reWASDCommon.HTTP.HttpUtils;
using NetworkHttpUtils = reWASDCommon.Network.HTTP.HttpUtils;

namespace Tests.Http
{
    // Nothing listens on the engine's default port here, so every send fails at once; no
    // reWASDEngine.exe stands beside the tests, so the engine cannot be started either.
    [Collection("HttpServerSettings.CurrentRoute")]
    public class HttpUtilsTests
    {
        [Fact]
        public void RequestsGoToTheEnginesVersionedAddress()
        {
            Assert.Equal("http://127.0.0.1:35474/v1.3/games", HttpUtils.GetRequest("games").RequestUri.ToString());
            HttpRequestMessage post = HttpUtils.GetPostRequest("{}", "config");
            Assert.Equal((HttpMethod.Post, "application/json"), (post.Method, post.Content.Headers.ContentType.MediaType));

            Assert.Equal("http://127.0.0.1:35474/v2.0/games", NetworkHttpUtils.GetRequest("games").RequestUri.ToString());
            Assert.Null(NetworkHttpUtils.PostRequest("slot").Content);
            Assert.Equal(HttpMethod.Delete, NetworkHttpUtils.DeleteRequest("config").Method);
        }

        // A failed send to the local engine is tried again only while the engine runs (its mutex
        // exists) or could be started; to another host it is tried twice. Both give null.
        [Fact]
        public async Task AFailedSendIsRetriedOnlyWhenTheEngineRunsOrTheHostIsRemote()
        {
            async Task<(int, int)> Attempts()
            {
                int older = 0, newer = 0;
                Assert.Null(await HttpUtils.SendRequest(() => { older++; return HttpUtils.GetRequest("games"); }));
                Assert.Null(await NetworkHttpUtils.SendRequest(() => { newer++; return NetworkHttpUtils.GetRequest("games"); }));
                return (older, newer);
            }

            try
            {
                HttpServerSettings.CurrentRoute = null;
                Assert.Equal((1, 1), await Attempts());

                using (new Mutex(false, Constants.sEngineMutexName))
                    Assert.Equal((2, 2), await Attempts());

                HttpServerSettings.CurrentRoute = "127.0.0.2";
                Assert.Equal((2, 2), await Attempts());
            }
            finally
            {
                HttpServerSettings.CurrentRoute = null;
            }
        }
    }
}
