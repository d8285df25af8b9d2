/*
 * The four profile slots of a controller. Slot1 is 0; the service's slot numbers cast straight to
 * this enum, and per-slot arrays are indexed with the value.
 */
namespace reWASDCommon.Enums
{
    public enum Slot
    {
        Slot1 = 0,
        Slot2 = 1,
        Slot3 = 2,
        Slot4 = 3
    }
}
