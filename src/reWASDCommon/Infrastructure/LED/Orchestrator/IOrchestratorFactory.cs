/*
 * Builds an orchestrator from a Type. The result is typed as ILedOrchestrator, so callers needing
 * SetColorMode must cast it.
 */
using System;

namespace reWASDCommon.Infrastructure.LED.Orchestrator;

public interface IOrchestratorFactory
{
	public ILedOrchestrator CreateOrchestrator(Type type, IColorChanger colorChanger, LEDDeviceInfo deviceInfo);
}
