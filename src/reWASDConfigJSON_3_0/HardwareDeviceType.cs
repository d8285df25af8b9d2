/*
 * Two hardware device kinds, converted by HardwareDeviceTypeConverter in Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(HardwareDeviceTypeConverter))]
public enum HardwareDeviceType
{
	Multimedia,
	Standard
}
