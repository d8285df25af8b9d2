/*
 * Kinds of emulator event, sent by name; Heartbeat is 0, as in SystemEventType.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Emulator;

[JsonConverter(typeof(StringEnumConverter))]
public enum EmulatorEventType
{
	Heartbeat = 0,
	LED = 1,
	Vibrate = 2,
	VirtualGamepad = 3
}
