/*
 * Gives the wired Switch controller's remappable inputs as one table of 64 literal entries plus
 * the Gyro group. The three identity properties are constants, and Buttons builds its result from
 * scratch on each read, so nothing is shared between calls. Its keys are exactly the keys of the
 * two split halves without their four paddle keys. Each shared key keeps the same label id and
 * icon as in those halves: BUTTON_12, for example, is capture with label 11687 and IcoNSBtnCapture
 * in all three places. Entries without an overlay pass null explicitly, where the halves use the
 * two-argument constructor form.
 */
using Manatee.Json;
using Manatee.Json.Serialization;
using reWASDCommon.SupportedControllers.Base;
using reWASDCommon.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using reWASDCommon.Enums;
using JalraLia.NET.Common.Localization;

namespace reWASDCommon.SupportedControllers
{
	/// <summary>
	/// Remappable input layout for the wired Switch controller. Sticks and their zones are listed
	/// inline here, and only the motion group is merged in from Gyro.
	/// </summary>
	internal class NintendoSwitchWired : SupportedGamepad
	{
		/// <summary>
		/// Identifies this layout. The other members of the class are looked up through this value,
		/// so it must stay unique among SupportedGamepad subclasses.
		/// </summary>
		public override ControllerTypeEnum ControllerType { get { return ControllerTypeEnum.NintendoSwitchWired; } }
		/// <summary>
		/// Resource key for the small controller picture. The string must match an existing image
		/// resource exactly, because nothing checks it at compile time.
		/// </summary>
		public override string Icon { get { return "MiniGamepadNSPro"; } }
		/// <summary>
		/// Picture used when the same controller is connected over Bluetooth. It follows the same
		/// naming rule as Icon, with a Bluetooth suffix.
		/// </summary>
		public override string IconBT { get { return "MiniGamepadNSProBluetooth"; } }

		/// <summary>
		/// Every read reruns the collection initializer, whose entries go through Dictionary.Add,
		/// so a key written twice in the literal throws ArgumentException at read time and not at
		/// compile time. After Union appends Gyro's pairs, ToDictionary throws on any Gyro key that
		/// repeats one of these 64 keys, unless the two pairs compare equal. Zone entries share one
		/// label per zone and stick and differ only in their overlay. For example,
		/// BTN_LEFT_THUMBSTICK_LOW and BTN_LEFT_THUMBSTICK_LOW_UP both use label 11701 and icon
		/// UriZoneLow, with overlays UriZoneLowAllLS and UriZoneLowUpLS. Both stick clicks share
		/// label 11683, so only their icons tell them apart.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
		{
			{ GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB", null) },
			{ GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA", null) },
			{ GamepadButton.BUTTON_3, new SupportedGamepadButton("Y", "IcoNSBtnY", null) },
			{ GamepadButton.BUTTON_4, new SupportedGamepadButton("X", "IcoNSBtnX", null) },
			{ GamepadButton.BUTTON_5, new SupportedGamepadButton("L", "IcoNSBtnL", null) },
			{ GamepadButton.BUTTON_6, new SupportedGamepadButton("R", "IcoNSBtnR", null) },
			{ GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11678), "IcoNSBtnMinus", null) },
			{ GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11682), "IcoNSBtnPlus", null) },
			{ GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoNSLThumb", null) },
			{ GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoNSRThumb", null) },
			{ GamepadButton.BUTTON_11, new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoNSBtnHome", null) },
			{ GamepadButton.BUTTON_12, new SupportedGamepadButton(DTLocalization.GetString(11687), "IcoNSBtnCapture", null) },
			{ GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoNSDPADUp", null) },
			{ GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoNSDPADDown", null) },
			{ GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoNSDPADLeft", null) },
			{ GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoNSDPADRight", null) },

			//Thumbsticks Zone
			{ GamepadButton.BTN_LEFT_THUMBSTICK_LOW, new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowAllLS") },
			{ GamepadButton.BTN_LEFT_THUMBSTICK_MED, new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedAllLS") },
			{ GamepadButton.BTN_LEFT_THUMBSTICK_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighAllLS") },

			//Left Thumbstick
			{ GamepadButton.BTN_LEFT_THUMBSTICK_UP, new SupportedGamepadButton(DTLocalization.GetString(11047),"IcoNSLStickUp", null) },
			{ GamepadButton.BTN_LEFT_THUMBSTICK_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048),"IcoNSLStickDown", null) },
			{ GamepadButton.BTN_LEFT_THUMBSTICK_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049),"IcoNSLStickLeft", null) },
			{ GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050),"IcoNSLStickRight", null) },

			//Right Thumbstick
			{ GamepadButton.BTN_RIGHT_THUMBSTICK_LOW, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowAllRS") },
			{ GamepadButton.BTN_RIGHT_THUMBSTICK_MED, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedAllRS") },
			{ GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighAllRS") },

			{ GamepadButton.BTN_RIGHT_THUMBSTICK_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoNSRStickUp", null) },
			{ GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoNSRStickDown", null) },
			{ GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoNSRStickLeft", null) },
			{ GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoNSRStickRight", null) },

			//Left Trigger
			{ GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("ZL","IcoNSBtnZL", null) },

			//Right Trigger
			{ GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("ZR","IcoNSBtnZR", null) },

			//Virtual Thumbstick Zone
			{ GamepadButton.BTN_LEFT_THUMBSTICK_LOW_UP, new SupportedGamepadButton(DTLocalization.GetString(11701),"UriZoneLow","UriZoneLowUpLS") },
			{ GamepadButton.BTN_LEFT_THUMBSTICK_LOW_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11701),"UriZoneLow","UriZoneLowDownLS") },
			{ GamepadButton.BTN_LEFT_THUMBSTICK_LOW_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11701),"UriZoneLow","UriZoneLowLeftLS") },
			{ GamepadButton.BTN_LEFT_THUMBSTICK_LOW_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11701),"UriZoneLow","UriZoneLowRightLS") },

			{ GamepadButton.BTN_LEFT_THUMBSTICK_MED_UP, new SupportedGamepadButton(DTLocalization.GetString(11708),"UriZoneMed","UriZoneMedUpLS") },
			{ GamepadButton.BTN_LEFT_THUMBSTICK_MED_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11708),"UriZoneMed","UriZoneMedDownLS") },
			{ GamepadButton.BTN_LEFT_THUMBSTICK_MED_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11708),"UriZoneMed","UriZoneMedLeftLS") },
			{ GamepadButton.BTN_LEFT_THUMBSTICK_MED_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11708),"UriZoneMed","UriZoneMedRightLS") },

			{ GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_UP, new SupportedGamepadButton(DTLocalization.GetString(11715),"UriZoneHigh","UriZoneHighUpLS") },
			{ GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11715),"UriZoneHigh","UriZoneHighDownLS") },
			{ GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11715),"UriZoneHigh","UriZoneHighLeftLS") },
			{ GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11715),"UriZoneHigh","UriZoneHighRightLS") },

			{ GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_UP, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowUpRS") },
			{ GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowDownRS") },
			{ GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowLeftRS") },
			{ GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowRightRS") },

			{ GamepadButton.BTN_RIGHT_THUMBSTICK_MED_UP, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedUpRS") },
			{ GamepadButton.BTN_RIGHT_THUMBSTICK_MED_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedDownRS") },
			{ GamepadButton.BTN_RIGHT_THUMBSTICK_MED_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedLeftRS") },
			{ GamepadButton.BTN_RIGHT_THUMBSTICK_MED_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedRightRS") },

			{ GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_UP, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighUpRS") },
			{ GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighDownRS") },
			{ GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighLeftRS") },
			{ GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighRightRS") },

			//Snap Thumbstick Areas
			{ GamepadButton.BTN_LEFT_THUMBSTICK_UP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftL", null) },
			{ GamepadButton.BTN_LEFT_THUMBSTICK_UP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightL", null) },
			{ GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftL", null) },
			{ GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightL", null) },
			{ GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftR", null) },
			{ GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightR", null) },
			{ GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftR", null) },
			{ GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightR", null) },
		}.Union(new Gyro().Buttons).ToDictionary(k => k.Key, v => v.Value);
	}
}
