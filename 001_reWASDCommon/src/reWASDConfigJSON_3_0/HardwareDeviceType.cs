/*
 * Two hardware device kinds, converted by HardwareDeviceTypeConverter in System.Text.Json.
 */
using System.Text.Json.Serialization;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(HardwareDeviceTypeConverter))]
public enum HardwareDeviceType
{
	Multimedia,
	Standard
}
