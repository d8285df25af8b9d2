/*
 * Three sets of adapter states with display texts: a per-device state, a three-way summary, and a
 * finer state that also tracks the connection to targets. Several member names appear in more than
 * one of these enums but at different numeric values, so a value must be converted by name and not
 * by casting its integer.
 */
using System.ComponentModel;
using JalraLia.NET.Base.Utils.Attributes;

namespace reWASDCommon.Infrastructure.Enums
{

    /// <summary>
    /// Only this enum also carries LocalizedDescription numbers; its values run from 0 to 10 in
    /// declaration order.
    /// </summary>
    public enum ExternalDeviceState
    {
        [Description("Unknown")]
        [LocalizedDescription(11540)]
        Unknown = 0,

        [Description("No adapters added")]
        [LocalizedDescription(12000)]
        NoExternalDevicesAdded,

        [Description("OK")]
        [LocalizedDescription(11993)]
        Ok,

        [Description("Not connected")]
        [LocalizedDescription(11994)]
        DeviceIsOffline,

        [Description("Adapter is not working properly")]
        [LocalizedDescription(11995)]
        DeviceIsNotWorkingProperly,

        /// <summary>
        /// DeviceIsUsed is 5 here but 11 in ExternalState, so casting the integer from one enum to
        /// the other lands on the wrong member.
        /// </summary>
        [Description("Adapter is used for another active config")]
        [LocalizedDescription(11996)]
        DeviceIsUsed,

        [Description("Authorization is required")]
        [LocalizedDescription(11997)]
        AuthorizationRequired,

        [Description("Authorization is not supported")]
        [LocalizedDescription(11998)]
        AuthorizationIsNotSupported,

        [Description("Adapter is not supported")]
        [LocalizedDescription(11999)]
        DeviceIsNotSupported,

        [Description("Adapter doesn't support this virtual controller")]
        [LocalizedDescription(12032)]
        DeviceIsNotSupportedWithVirtualGamepad,

        [Description("Authorization controller is not connected")]
        [LocalizedDescription(12646)]
        AuthorizationControllerIsOffline
    }

    /// <summary>
    /// A three-way summary across all adapters, with English display texts only;
    /// NoAppliedConfigWithExternalDevice is 0 and so is the default.
    /// </summary>
    public enum ExternalStateAgent
    {
        [Description("There is no applied config with external adapter")]
        NoAppliedConfigWithExternalDevice,

        [Description("All external adapters connected to targets")]
        ExternalDevicesSuccess,

        /// <summary>
        /// Shares its display text with DeviceIsNotWorkingProperly in the other two enums.
        /// </summary>
        [Description("Adapter is not working properly")]
        ExternalDevicesError
    }

    /// <summary>
    /// Adds connection-progress states (waiting, connecting, connected) among the shared ones,
    /// which moves the shared states after Connected up to 11 through 16.
    /// </summary>
    public enum ExternalState
    {
        [Description("Unknown")] 
        Unknown,
        
        [Description("No adapters added")]
        NoExternalDevicesAdded,

        [Description("Adapter is not working properly")]
        DeviceIsNotWorkingProperly,

        [Description("Not connected to target yet")]
        DeviceIsNotConnectedToClient,

        [Description("Not connected to selected target yet")]
        DeviceIsNotConnectedToSelectedClient,

        [Description("Not connected to any target yet")]
        DeviceIsNotConnectedToAnyClient,

        [Description("Waiting for the connection")]
        WaitingForConnection,

        [Description("Disconnected")]
        Disconnected,

        [Description("Connecting")]
        Connecting,

        /// <summary>
        /// Its text ends in a space after "to", unlike Connected, so any text placed after it reads
        /// as a separate word.
        /// </summary>
        [Description("Connected to ")]
        ConnectedTo,

        [Description("Connected")]
        Connected,

        [Description("Adapter is used for another active config")]
        DeviceIsUsed,

        [Description("Authorization is required")]
        AuthorizationRequired,
        
        [Description("Authorization is not supported")]
        AuthorizationIsNotSupported,

        [Description("Adapter is not supported")]
        DeviceIsNotSupported,

        [Description("Adapter doesn't support this virtual controller")]
        DeviceIsNotSupportedWithVirtualGamepad,

        [Description("Authorization controller is not connected")]
        AuthorizationControllerIsOffline
    }
}
