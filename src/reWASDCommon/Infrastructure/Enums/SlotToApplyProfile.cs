/*
 * Target slot for a profile: Current is 0, then slots 1 and 2.
 */
namespace reWASDCommon.Infrastructure.Enums
{
	public enum SlotToApplyProfile
	{
		Current = 0,
		Slot1 = 1,
		Slot2 = 2
	}
}
