/*
 * Numbered commands for shift, slot and overlay changes; JSON writes member names.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum RewasdHiddenServiceCommand
	{
		Shift0Activated	= 0,
		Shift1Activated	= 1,
		Shift2Activated	= 2,
		Shift3Activated	= 3,
		Shift4Activated	= 4,
		/// <summary>
		/// Shifts 0 to 4 and this last one are named. Shifts in between exist only as the
		/// numbers 5 to 20, and Slot1Activated follows at 22.
		/// </summary>
		ShiftLastActivated = 21,

		Slot1Activated = 22,
		Slot2Activated = 23,
		Slot3Activated = 24,
		Slot4Activated = 25,

		OverlayShowGamepad = 26,               //!<command to toggle gamepad preview in overlay. no need to convert to mappings - made for control panel itself
		OverlayShowMappings = 27,               //!<command to toggle layer manager preview in overlay. no need to convert to mappings - made for control panel itself
		OverlayShowMappingDescriptions = 28,     //!<command to toggle user text descriptions in overlay. no need to convert to mappings - made for control panel itself
		OverlayHideRadialMenu = 29,

		Shift1ActivatedToggle = 30,
		Shift2ActivatedToggle = 31,
		Shift3ActivatedToggle = 32,
		Shift4ActivatedToggle = 33,
		/// <summary>
		/// The toggle versions span 30 up to this value, 50.
		/// </summary>
		ShiftLastActivatedToggle = 50
	}
}
