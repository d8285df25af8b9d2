/*
 * The four shift layers. Shift1 is 0: callers add 1 to get the JSON shift id and index per-shift
 * arrays with the value itself.
 */
namespace reWASDCommon.Enums
{
    public enum ShiftModificatorNum
    {
        Shift1 = 0,
        Shift2 = 1,
        Shift3 = 2,
        Shift4 = 3
    }
}
