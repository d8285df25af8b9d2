using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using JalraLia.NET.Common.Utils;
using XBEliteWPF.Infrastructure;
using Xunit;

namespace Tests.Misc
{
    public class StatisticsTests
    {
        // The profile-apply statistics: one Measurement Protocol event per feature the profile uses,
        // the jump-to-shift counts and the longest macro of each kind, all labelled with the
        // controller family. The events are read as the HTTP client starts them, and stopped there,
        // so nothing is contacted (the sender traces the failed posts).
        [Fact]
        public void ProfileAppliedSendsOneEventPerUsedFeatureCountAndMacroLength()
        {
            string family = "Family" + Guid.NewGuid().ToString("N");
            var macroInfo = new MacroInfo();
            macroInfo.MacroTypes[0].MaxTurboLength = 3;
            macroInfo.MacroTypes[2].MaxOnetimeLength = 7;

            using (var posts = new CollectorPosts(family))
            {
                SenderGoogleAnalytics.SendProfileAppliedEvent(true, false, true, macroInfo, false, true, 2, 0,
                    false, false, true, false, family);
                SenderGoogleAnalytics.SendProfileAppliedEvent(family, "SteamOld");

                var events = posts.WaitFor(8);
                Assert.All(events, e =>
                {
                    Assert.Equal("1", e["v"]);
                    Assert.Equal("event", e["t"]);
                    Assert.Equal("UA-XXXXXXXX-X", e["tid"]);
                    Assert.False(string.IsNullOrEmpty(e["cid"]));
                });
                Assert.Single(events.Select(e => e["cid"]).Distinct());
                Assert.Equal(new[]
                {
                    "Apply/JumpToShiftHold/2",
                    "Apply/RapidFireFeature/",
                    "Apply/Rumble/",
                    "Apply/Shift/",
                    "Apply/SteamOld/",
                    "Apply/Wheel/",
                    "Macros/KMTurbo/3",
                    "Macros/MixedOneTime/7",
                }, events.Select(e => e["ec"] + "/" + e["ea"] + "/" + (e.TryGetValue("ev", out string v) ? v : "")).OrderBy(s => s, StringComparer.Ordinal));
            }
        }

        // Collects the form posts to a collector whose label is the given family, and fails every
        // such post before it connects.
        private sealed class CollectorPosts : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>, IDisposable
        {
            private readonly string _label;
            private readonly ConcurrentQueue<Dictionary<string, string>> _events = new ConcurrentQueue<Dictionary<string, string>>();
            private readonly List<IDisposable> _subscriptions = new List<IDisposable>();

            public CollectorPosts(string label)
            {
                _label = label;
                _subscriptions.Add(DiagnosticListener.AllListeners.Subscribe(this));
            }

            public List<Dictionary<string, string>> WaitFor(int count)
            {
                SpinWait.SpinUntil(() => _events.Count >= count, TimeSpan.FromSeconds(10));
                Thread.Sleep(200);
                return _events.ToList();
            }

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    lock (_subscriptions)
                        _subscriptions.Add(listener.Subscribe(this, (name, _, _) => true));
            }

            public void OnNext(KeyValuePair<string, object> value)
            {
                if (value.Key != "System.Net.Http.HttpRequestOut.Start")
                    return;
                var request = (HttpRequestMessage)value.Value.GetType().GetProperty("Request").GetValue(value.Value);
                if (request.Method != HttpMethod.Post || request.RequestUri.AbsolutePath != "/collect")
                    return;
                Dictionary<string, string> fields = request.Content.ReadAsStringAsync().Result.Split('&')
                    .Select(pair => pair.Split('='))
                    .ToDictionary(pair => pair[0], pair => WebUtility.UrlDecode(pair[1]));
                if (fields.TryGetValue("el", out string label) && label == _label)
                    _events.Enqueue(fields);
                // The post goes no further: the send fails before any connection, as with no
                // collector, and the sender only traces it.
                throw new HttpRequestException("no collector in the tests");
            }

            public void OnCompleted() { }
            public void OnError(Exception error) { }

            public void Dispose()
            {
                lock (_subscriptions)
                    _subscriptions.ForEach(s => s.Dispose());
            }
        }
    }
}
