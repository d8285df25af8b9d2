/*
 * Gamepad kinds numbered from Ds4 at 0; GamepadTypeConverter handles JSON.
 */
using Newtonsoft.Json;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(GamepadTypeConverter))]
public enum GamepadType
{
	Ds4 = 0,
	The360,
	XboxOneBT,
	NintendoSwitchPro,
	Ds3
}
