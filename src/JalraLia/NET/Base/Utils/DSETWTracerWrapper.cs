/*
 * ETW tracer of the application: an EventSource whose events a logman session (or any ETW/EventPipe
 * listener) can collect by the source's Guid. Trace does nothing while no session listens.
 */
using System;
using System.Diagnostics.Tracing;
using JalraLia.NET.Base.Utils.Tracing.LogmanTracing;

namespace JalraLia.NET.Base.Utils;

public class DSETWTracerWrapper : ILogmanTracer
{
    [EventSource(Name = "JalraLia-DSTracer")]
    private sealed class DSEventSource : EventSource
    {
        public static readonly DSEventSource Log = new DSEventSource();

        [Event(1, Level = EventLevel.Informational)]
        public void Message(string text) => WriteEvent(1, text);
    }

    public Guid Guid => DSEventSource.Log.Guid;

    public void Trace(string message)
    {
        if (DSEventSource.Log.IsEnabled())
            DSEventSource.Log.Message(message);
    }
}
