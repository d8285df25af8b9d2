/*
 * Minimal orchestrator contract: a Stop call that takes a resetLeds flag.
 */
namespace reWASDCommon.Infrastructure.LED.Orchestrator
{
	public interface ILedOrchestrator
	{
		void Stop(bool resetLeds);
	}
}
