/*
 * Unknown is 0, so an unset value stays Unknown, and the other members follow in order.
 */
namespace reWASDCommon.Enums
{
    public enum ConsoleType
    {
        Unknown,
        PS4,
        PS5,
        Xbox,
        NintendoSwitch
    }
}
