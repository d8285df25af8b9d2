/*
 * Kinds of system event, sent by name; Heartbeat is 0, the default.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.System;
[JsonConverter(typeof(StringEnumConverter))]
public enum SystemEventType
{
	Heartbeat = 0,
	InputLanguage = 1,
	LockedKeys = 2
}
