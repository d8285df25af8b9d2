/*
 * Adds timed color effects on top of Stop. The after-done callback is optional and defaults to
 * null.
 */
using System;
using JalraLia.NET.Base.ColorStuff;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.LED.Orchestrator;

public interface IColorOrchestrator : ILedOrchestrator
{
	void SetColorMode(zColor color, LEDColorMode colorMode, int durationMS, Action? executeAfterDone = null);
}
