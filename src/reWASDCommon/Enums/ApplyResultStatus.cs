/*
 * Success is 0, so an unset ApplyResultStatus reads as success, not failure.
 */
namespace reWASDCommon.Enums
{
    public enum ApplyResultStatus
    {
        Success = 0,
        Failed = 1,
        ConfigParseError = 2,
        ExternalDeviceInvalidParameter = 3,
        InvalidSlotConfig = 4
    }
}
