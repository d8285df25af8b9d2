/*
 * Tracer contract that sends a text message and exposes a Guid.
 */
using System;

namespace JalraLia.NET.Base.Utils.Tracing.LogmanTracing;

public interface ILogmanTracer
{
    void Trace(string message);
    Guid Guid { get; }
}
