/*
 * One direction of a stick as the source of a mapping; ElementConverter writes them as
 * "stick-left-up" ... "stick-right-right".
 */
using Newtonsoft.Json;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(ElementConverter))]
public enum Element
{
	StickLeftUp,
	StickLeftDown,
	StickLeftLeft,
	StickLeftRight,
	StickRightUp,
	StickRightDown,
	StickRightLeft,
	StickRightRight
}
