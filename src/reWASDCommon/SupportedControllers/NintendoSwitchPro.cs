/*
 * Describes one controller model to the shared SupportedGamepad base by overriding four members: a
 * constant enum tag, two icon key strings and a table of buttons. The button table maps
 * GamepadButton values to SupportedGamepadButton objects. Each object is built from a fixed or
 * localized text, an icon or zone key, and an optional third key. The table is then merged with
 * the entries of a new Gyro instance. Nothing is cached: each read of any property returns a
 * freshly built value. Code that reads Buttons in a loop therefore rebuilds the whole table and
 * repeats every DTLocalization lookup each time.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using reWASDCommon.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace reWASDCommon.SupportedControllers {
	/// <summary>
	/// Declared without an access modifier, so the class is internal to its assembly and is reached
	/// from elsewhere in that assembly by name or through its SupportedGamepad base. It has no
	/// fields and no constructor logic, so instances carry no state and any two are
	/// interchangeable. All behaviour lives in the expression-bodied overrides below. Changing what
	/// this controller reports means editing those overrides rather than setting anything at
	/// runtime.
	/// </summary>
	class NintendoSwitchPro : SupportedGamepad {
		/// <summary>
		/// Returns the same constant on every read. It is the only member that ties this class to
		/// an enum value, so the Buttons table below is paired with NintendoSwitchPro solely
		/// through this override. Changing the tag moves that entire table onto a different enum
		/// value.
		/// </summary>
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.NintendoSwitchPro;
		/// <summary>
		/// Icon and IconBT return plain string keys, not loaded resources. Nothing here checks that
		/// a resource with either name exists, and the string is handed on exactly as written. A
		/// typo therefore compiles and runs without any error at this point.
		/// </summary>
		public override string Icon => "MiniGamepadNSPro";
		/// <summary>
		/// A second, independent constant that shares Icon's base name plus a suffix. Renaming one
		/// key does not rename the other, so both must be kept in step with whatever resources they
		/// name.
		/// </summary>
		public override string IconBT => "MiniGamepadNSProBluetooth";

		/// <summary>
		/// Built anew on each read in three steps: the 64 entries below, then Union with new
		/// Gyro().Buttons, then ToDictionary. A repeated key inside the initializer makes Add throw
		/// ArgumentException. Union compares whole KeyValuePair values, so a Gyro key equal to one
		/// here survives unless its value also counts as equal, and ToDictionary then throws
		/// ArgumentException too. Keep the key sets apart. Entries 1 to 4 map to B, A, Y and X in
		/// that order, and the d-pad and both sticks reuse the direction strings 11047 to 11050.
		/// Only the 30 zone entries pass a non-null third argument: six whole-zone keys ending in
		/// All and 24 per-direction keys.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
			{
				{GamepadButton.BUTTON_1                     , new SupportedGamepadButton("B",                        "IcoNSBtnB",               null          )},
				{GamepadButton.BUTTON_2                     , new SupportedGamepadButton("A",                        "IcoNSBtnA",               null          )},
				{GamepadButton.BUTTON_3                     , new SupportedGamepadButton("Y",                        "IcoNSBtnY",               null          )},
				{GamepadButton.BUTTON_4                     , new SupportedGamepadButton("X",                        "IcoNSBtnX",               null          )},
				{GamepadButton.BUTTON_5                     , new SupportedGamepadButton("L",                        "IcoNSBtnL",               null          )},
				{GamepadButton.BUTTON_6                     , new SupportedGamepadButton("R",                        "IcoNSBtnR",               null          )},
				{GamepadButton.BUTTON_7                     , new SupportedGamepadButton(DTLocalization.GetString(11678),       "IcoNSBtnMinus",           null          )},
				{GamepadButton.BUTTON_8                     , new SupportedGamepadButton(DTLocalization.GetString(11682),       "IcoNSBtnPlus",            null          )},
				{GamepadButton.BUTTON_9                     , new SupportedGamepadButton(DTLocalization.GetString(11683),      "IcoNSLThumb",             null          )},
				{GamepadButton.BUTTON_10                    , new SupportedGamepadButton(DTLocalization.GetString(11683),      "IcoNSRThumb",             null          )},
				{GamepadButton.BUTTON_11                    , new SupportedGamepadButton(DTLocalization.GetString(11684),       "IcoNSBtnHome",            null          )},
				{GamepadButton.BUTTON_12                    , new SupportedGamepadButton(DTLocalization.GetString(11687),      "IcoNSBtnCapture",         null          )},
				{GamepadButton.BTN_DPAD_UP                  , new SupportedGamepadButton(DTLocalization.GetString(11047),             "IcoNSDPADUp",             null          )},
				{GamepadButton.BTN_DPAD_DOWN                , new SupportedGamepadButton(DTLocalization.GetString(11048),           "IcoNSDPADDown",           null          )},
				{GamepadButton.BTN_DPAD_LEFT                , new SupportedGamepadButton(DTLocalization.GetString(11049),       "IcoNSDPADLeft",                null          )},
				{GamepadButton.BTN_DPAD_RIGHT               , new SupportedGamepadButton(DTLocalization.GetString(11050),      "IcoNSDPADRight",          null          )},
				{GamepadButton.BTN_LEFT_THUMBSTICK_LOW      , new SupportedGamepadButton(DTLocalization.GetString(11701),"UriZoneLow",              "UriZoneLowAllLS"  )},
				{GamepadButton.BTN_LEFT_THUMBSTICK_MED      , new SupportedGamepadButton(DTLocalization.GetString(11708),"UriZoneMed",              "UriZoneMedAllLS"  )},
				{GamepadButton.BTN_LEFT_THUMBSTICK_HIGH     , new SupportedGamepadButton(DTLocalization.GetString(11715),"UriZoneHigh",             "UriZoneHighAllLS" )},
				{GamepadButton.BTN_LEFT_THUMBSTICK_UP       , new SupportedGamepadButton(DTLocalization.GetString(11047),       "IcoNSLStickUp",           null          )},
				{GamepadButton.BTN_LEFT_THUMBSTICK_DOWN     , new SupportedGamepadButton(DTLocalization.GetString(11048),     "IcoNSLStickDown",         null          )},
				{GamepadButton.BTN_LEFT_THUMBSTICK_LEFT     , new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoNSLStickLeft",         null          )},
				{GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT    , new SupportedGamepadButton(DTLocalization.GetString(11050),"IcoNSLStickRight",        null          )},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_LOW     , new SupportedGamepadButton(DTLocalization.GetString(11702),"UriZoneLow",              "UriZoneLowAllRS"  )},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_MED     , new SupportedGamepadButton(DTLocalization.GetString(11709),"UriZoneMed",              "UriZoneMedAllRS"  )},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH    , new SupportedGamepadButton(DTLocalization.GetString(11716),"UriZoneHigh",             "UriZoneHighAllRS" )},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_UP      , new SupportedGamepadButton(DTLocalization.GetString(11047),       "IcoNSRStickUp",           null          )},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN    , new SupportedGamepadButton(DTLocalization.GetString(11048),     "IcoNSRStickDown",         null          )},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT    , new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoNSRStickLeft",         null          )},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT   , new SupportedGamepadButton(DTLocalization.GetString(11050),"IcoNSRStickRight",        null          )},
				{GamepadButton.BTN_LEFT_TRIGGER             , new SupportedGamepadButton("ZL",                       "IcoNSBtnZL",              null          )},
				{GamepadButton.BTN_RIGHT_TRIGGER            , new SupportedGamepadButton("ZR",                       "IcoNSBtnZR",              null          )},
				

				{GamepadButton.BTN_LEFT_THUMBSTICK_LOW_UP         , new SupportedGamepadButton(DTLocalization.GetString(11701),"UriZoneLow","UriZoneLowUpLS")},
				{GamepadButton.BTN_LEFT_THUMBSTICK_LOW_DOWN       , new SupportedGamepadButton(DTLocalization.GetString(11701),"UriZoneLow","UriZoneLowDownLS")},
				{GamepadButton.BTN_LEFT_THUMBSTICK_LOW_LEFT       , new SupportedGamepadButton(DTLocalization.GetString(11701),"UriZoneLow","UriZoneLowLeftLS")},
				{GamepadButton.BTN_LEFT_THUMBSTICK_LOW_RIGHT      , new SupportedGamepadButton(DTLocalization.GetString(11701),"UriZoneLow","UriZoneLowRightLS")},
				{GamepadButton.BTN_LEFT_THUMBSTICK_MED_UP         , new SupportedGamepadButton(DTLocalization.GetString(11708),"UriZoneMed","UriZoneMedUpLS")},
				{GamepadButton.BTN_LEFT_THUMBSTICK_MED_DOWN       , new SupportedGamepadButton(DTLocalization.GetString(11708),"UriZoneMed","UriZoneMedDownLS")},
				{GamepadButton.BTN_LEFT_THUMBSTICK_MED_LEFT       , new SupportedGamepadButton(DTLocalization.GetString(11708),"UriZoneMed","UriZoneMedLeftLS")},
				{GamepadButton.BTN_LEFT_THUMBSTICK_MED_RIGHT      , new SupportedGamepadButton(DTLocalization.GetString(11708),"UriZoneMed","UriZoneMedRightLS")},
				{GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_UP        , new SupportedGamepadButton(DTLocalization.GetString(11715),"UriZoneHigh","UriZoneHighUpLS")},
				{GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_DOWN      , new SupportedGamepadButton(DTLocalization.GetString(11715),"UriZoneHigh","UriZoneHighDownLS")},
				{GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_LEFT      , new SupportedGamepadButton(DTLocalization.GetString(11715),"UriZoneHigh","UriZoneHighLeftLS")},
				{GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_RIGHT     , new SupportedGamepadButton(DTLocalization.GetString(11715),"UriZoneHigh","UriZoneHighRightLS")},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_UP        , new SupportedGamepadButton(DTLocalization.GetString(11702),"UriZoneLow","UriZoneLowUpRS")},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_DOWN      , new SupportedGamepadButton(DTLocalization.GetString(11702),"UriZoneLow","UriZoneLowDownRS")},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_LEFT      , new SupportedGamepadButton(DTLocalization.GetString(11702),"UriZoneLow","UriZoneLowLeftRS")},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_RIGHT     , new SupportedGamepadButton(DTLocalization.GetString(11702),"UriZoneLow","UriZoneLowRightRS")},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_MED_UP        , new SupportedGamepadButton(DTLocalization.GetString(11709),"UriZoneMed","UriZoneMedUpRS")},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_MED_DOWN      , new SupportedGamepadButton(DTLocalization.GetString(11709),"UriZoneMed","UriZoneMedDownRS")},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_MED_LEFT      , new SupportedGamepadButton(DTLocalization.GetString(11709),"UriZoneMed","UriZoneMedLeftRS")},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_MED_RIGHT     , new SupportedGamepadButton(DTLocalization.GetString(11709),"UriZoneMed","UriZoneMedRightRS")},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_UP       , new SupportedGamepadButton(DTLocalization.GetString(11716),"UriZoneHigh","UriZoneHighUpRS")},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_DOWN     , new SupportedGamepadButton(DTLocalization.GetString(11716),"UriZoneHigh","UriZoneHighDownRS")},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_LEFT     , new SupportedGamepadButton(DTLocalization.GetString(11716),"UriZoneHigh","UriZoneHighLeftRS")},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_RIGHT    , new SupportedGamepadButton(DTLocalization.GetString(11716),"UriZoneHigh","UriZoneHighRightRS")},
				
				{GamepadButton.BTN_LEFT_THUMBSTICK_UP_LEFT        , new SupportedGamepadButton(DTLocalization.GetString(11890),"IcoSStickUp-LeftL", null)},
				{GamepadButton.BTN_LEFT_THUMBSTICK_UP_RIGHT       , new SupportedGamepadButton(DTLocalization.GetString(11889),"IcoSStickUp-RightL", null)},
				{GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_LEFT      , new SupportedGamepadButton(DTLocalization.GetString(11892),"IcoSStickDown-LeftL", null)},
				{GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_RIGHT     , new SupportedGamepadButton(DTLocalization.GetString(11891),"IcoSStickDown-RightL", null)},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT       , new SupportedGamepadButton(DTLocalization.GetString(11890),"IcoSStickUp-LeftR", null)},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT      , new SupportedGamepadButton(DTLocalization.GetString(11889),"IcoSStickUp-RightR", null)},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT     , new SupportedGamepadButton(DTLocalization.GetString(11892),"IcoSStickDown-LeftR", null)},
				{GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT    , new SupportedGamepadButton(DTLocalization.GetString(11891),"IcoSStickDown-RightR"       , null)}
			}
			.Union(new Gyro().Buttons)
			.ToDictionary(k => k.Key, v => v.Value);
	}
}
