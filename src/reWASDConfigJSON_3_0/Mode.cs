/*
 * Button modes; the first two match MacroSequenceType's numbers 0 and 1.
 */
using Newtonsoft.Json;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(ModeConverter))]
public enum Mode
{
	HoldUntilRelease,
	Onetime,
	Repeat,
	Toggle,
	Turbo
}
