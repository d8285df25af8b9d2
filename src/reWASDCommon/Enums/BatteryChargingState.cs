/*
 * Explicit values run from 0 to 3, and the default, 0, is Inactive rather than Unknown.
 */
namespace reWASDCommon.Enums
{
    public enum BatteryChargingState
    {
        Inactive = 0,
        Active = 1,
        Error = 2,
        Unknown = 3
    }
}
