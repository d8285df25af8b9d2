/*
 * Three wait times in milliseconds; ushort caps each at 65535 ms.
 */
namespace reWASDCommon.Infrastructure.KeyBindingsModel.XB
{
	public struct ActivatorsWaitTime
	{
		public ushort SingleWaitTimeInMs;
		public ushort DoubleWaitTimeInMs;
		public ushort LongWaitTimeInMs;
	}
}
