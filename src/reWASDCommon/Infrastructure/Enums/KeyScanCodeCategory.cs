/*
 * Classifies scan codes by source, such as keyboard, mouse or gamepad. JSON stores the member
 * name.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum KeyScanCodeCategory
	{
		Empty,
		GuiReserved,
		KeyboardStandart,
		KeyboardConsumer,
		KeyboardSystem,
		MouseDigital,
		MouseAnalog,
		Gamepad,
		VirtualGamepad
	}
}
