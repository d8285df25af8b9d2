/*
 * Numbers e1 through e8 as 1 to 8; no member is 0, so default(DebugEventCode) has no name.
 */
namespace XBEliteWPF.Utils
{
    public enum DebugEventCode
    {
        e1 = 1,
        e2 = 2,
        e3 = 3,
        e4 = 4,
        e5 = 5,
        e6 = 6,
        e7 = 7,
        e8 = 8,
    }
}
