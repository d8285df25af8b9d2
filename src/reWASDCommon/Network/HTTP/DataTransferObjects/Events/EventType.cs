/*
 * Kinds of desktop event sent to HTTP clients. BaseEvent writes the member name to JSON, so only
 * the names matter to readers; the UI* kinds are the copies meant for the user interface.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events;

[JsonConverter(typeof(StringEnumConverter))]
public enum EventType
{
	ControllerAdded,
	ControllerChanged,
	AllControllersDisconnected,
	UIAllControllersDisconnected,
	BatteryLevel,
	UIBatteryLevel,
	ConfigApplied,
	ConfigSaved,
	ConfigDeleted,
	ConfigRenamed,
	CompositeSettingsChanged,
	ExternalDeviceOutdated,
	LicenseChanged
}
