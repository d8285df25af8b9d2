/*
 * Icon source with no Unknown member; Standard 0 and User 1 match RadialMenuIconType.
 */
using Newtonsoft.Json;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(IconTypeJsonConverter))]
public enum IconTypeJson
{
	Standard,
	User
}
