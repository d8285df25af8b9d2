/*
 * Outcomes of applying a config; Success is 0, which is also the default value.
 */
namespace reWASDCommon.Infrastructure.Enums
{
    public enum ApplyResultStatus
    {
        Success,
        Failed,
        ConfigParseError,
        ExternalDeviceInvalidParameter,
        InvalidSlotConfig
    }
}
