/*
 * Supplies the button table, icon names and controller type for the Elite model, in the same
 * pattern as Xbox360: a literal map from GamepadButton to label and icon, merged with the
 * LeftStick and RightStick groups. It differs by adding four paddle entries, by giving IconBT a
 * second icon name, and by using other localization ids and icons for BUTTON_7 and BUTTON_8.
 * XboxElite2 derives from this class, so every override here also shapes that model unless it
 * replaces the member itself. Nothing is cached; each property is computed when read.
 */
using JalraLia.NET.Common;
using JalraLia.NET.Common.Localization;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using LeftStick = reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// Not sealed: XboxElite2 inherits all of these members and overrides only ControllerType, so
    /// edits to the button table or icons apply to both models.
    /// </summary>
    internal class XboxElite : SupportedGamepad
    {
        /// <summary>
        /// XboxElite2 overrides this with its own enum value while inheriting everything else from
        /// this class.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.XboxElite;
        /// <summary>
        /// The default icon name; unlike Xbox360, it is paired with a separate non-null name in
        /// IconBT.
        /// </summary>
        public override string              Icon           => "MiniGamepadXBElite";
        /// <summary>
        /// Non-null here, and XboxElite2 inherits this name unchanged because it does not override
        /// IconBT.
        /// </summary>
        public override string              IconBT         => "MiniGamepadXBEliteBluetooth";


        /// <summary>
        /// A new dictionary and fresh stick group objects are built on every read, and each
        /// localized label is fetched again through DTLocalization.GetString. Beyond the Xbox360
        /// set, it maps the four paddle keys, each with its own localization id and icon. BUTTON_7
        /// and BUTTON_8 use ids 11046 and 11680 with the View and Menu icons instead. A repeated
        /// key in the initializer throws ArgumentException, and a stick group key that collides
        /// with one listed here makes ToDictionary throw unless Union already dropped the pair as
        /// equal.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
		{
	        {
		        GamepadButton.BUTTON_1,
		        new SupportedGamepadButton(
			        "A",
			        "IcoXbBtnA")
	        },
	        {
		        GamepadButton.BUTTON_2,
		        new SupportedGamepadButton(
			        "B",
			        "IcoXbBtnB")
	        },
	        {
		        GamepadButton.BUTTON_3,
		        new SupportedGamepadButton(
			        "X",
			        "IcoXbBtnX")
	        },
	        {
		        GamepadButton.BUTTON_4,
		        new SupportedGamepadButton(
			        "Y",
			        "IcoXbBtnY")
	        },
	        {
		        GamepadButton.BUTTON_5,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11816),
			        "IcoXbBtnLB")
	        },
	        {
		        GamepadButton.BUTTON_6,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11818),
			        "IcoXbBtnRB")
	        },
	        {
		        GamepadButton.BUTTON_7,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11046),
			        "IcoXbBtnView")
	        },
	        {
		        GamepadButton.BUTTON_8,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11680),
			        "IcoXbBtnMenu")
	        },
	        {
		        GamepadButton.BUTTON_9,
		        new SupportedGamepadButton (
			        DTLocalization.GetString(11683),
			        "IcoXBLThumb")
	        },
	        {
		        GamepadButton.BUTTON_10,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11683),
			        "IcoXBRThumb")
	        },
	        {
		        GamepadButton.BUTTON_11,
		        new SupportedGamepadButton(
			        "Xbox",
			        "IcoXbButton")
	        },
	        {
		        GamepadButton.BTN_LEFT_UPPER_PADDLE,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11690),
			        "IcoXBRTPaddle")
	        },
	        {
		        GamepadButton.BTN_RIGHT_UPPER_PADDLE,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11692),
			        "IcoXBLTPaddle")
	        },
	        {
		        GamepadButton.BTN_LEFT_LOWER_PADDLE,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11694),
			        "IcoXBRBPaddle")
	        },
	        {
		        GamepadButton.BTN_RIGHT_LOWER_PADDLE,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11696),
			        "IcoXBLBPaddle")
	        },
	        {
		        GamepadButton.BTN_DPAD_UP,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11047),
			        "IcoXBDPADUp")
	        },
	        {
		        GamepadButton.BTN_DPAD_DOWN,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11048),
			        "IcoXBDPADDown")
	        },
	        {
		        GamepadButton.BTN_DPAD_LEFT,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11049),
			        "IcoXBDPADLeft")
	        },
	        {
		        GamepadButton.BTN_DPAD_RIGHT,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11050),
			        "IcoXBDPADRight")
	        },
	        {
		        GamepadButton.BTN_LEFT_TRIGGER,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11817),
			        "IcoXbBtnLT")
	        },
	        {
		        GamepadButton.BTN_LEFT_TRIGGER_LOW,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11697),
			        "UriZoneLow",
			        "UriZoneLowLT")
	        },
	        {
		        GamepadButton.BTN_LEFT_TRIGGER_MED,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11704),
			        "UriZoneMed",
			        "UriZoneMedLT")
	        },
	        {
		        GamepadButton.BTN_LEFT_TRIGGER_HIGH,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11711),
			        "UriZoneHigh",
			        "UriZoneHighLT")
	        },
	        {
		        GamepadButton.BTN_RIGHT_TRIGGER,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11819),
			        "IcoXbBtnRT")
	        },
	        {
		        GamepadButton.BTN_RIGHT_TRIGGER_LOW,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11699),
			        "UriZoneLow",
			        "UriZoneLowRT")
	        },
	        {
		        GamepadButton.BTN_RIGHT_TRIGGER_MED,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11706),
			        "UriZoneMed",
			        "UriZoneMedRT")
	        },
	        {
		        GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11713),
			        "UriZoneHigh",
			        "UriZoneHighRT")
	        }
        }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).ToDictionary(k => k.Key, v => v.Value);
    }
}
