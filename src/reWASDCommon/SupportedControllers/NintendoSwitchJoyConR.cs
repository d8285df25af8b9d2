/*
 * Lists the inputs of the right half that can be remapped, using the same
 * key-to-SupportedGamepadButton table as the left half. It has 34 literal entries before Gyro's
 * pairs are merged in. The face slots follow the Switch lettering: BUTTON_1 shows "B" and BUTTON_2
 * shows "A", while the Shield layout puts "A" on BUTTON_1. Right-stick zone labels use ids 11702,
 * 11709 and 11716, one above the left half's 11701, 11708 and 11715. The diagonal labels 11889 to
 * 11892 are shared with the left half, and only the trailing R in their icon names separates the
 * sides. Nothing is cached or shared between calls.
 */
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using reWASDCommon.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.SupportedControllers
{
    /// <summary>
    /// Right half of the split controller. It mirrors the left class, with face buttons, plus,
    /// home, R/ZR and the right stick in place of the left-side inputs, and also merges in the Gyro
    /// inputs.
    /// </summary>
    class NintendoSwitchJoyConR : SupportedGamepad
    {
        /// <summary>
        /// Returns a fixed value that differs from the left half's value, so this property alone
        /// separates the two halves. The wired layout's keys cover both halves without their
        /// paddles, so the type value is the only thing that marks a layout as one half.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.NintendoSwitchJoyConR;
        /// <summary>
        /// This resource name is checked only where it is resolved, not when compiling. It matches
        /// the left half's name except for the final letter, so a renamed resource has to be
        /// changed in both places.
        /// </summary>
        public override string Icon => "MiniGamepadNJConR";
        /// <summary>
        /// This is the Icon name with Bluetooth appended, written as a separate literal, so it does
        /// not follow a change to Icon. The left half and the wired layout keep the same suffix
        /// rule.
        /// </summary>
        public override string IconBT => "MiniGamepadNJConRBluetooth";

        /// <summary>
        /// Rebuilt on every read, like the left half. A key repeated between this table and Gyro's
        /// buttons makes ToDictionary throw, because Union only removes pairs that are equal in
        /// both key and value.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>() {
                { GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB") },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA") },
                { GamepadButton.BUTTON_3, new SupportedGamepadButton("Y", "IcoNSBtnY") },
                { GamepadButton.BUTTON_4, new SupportedGamepadButton("X", "IcoNSBtnX") },
                { GamepadButton.BUTTON_6, new SupportedGamepadButton("R", "IcoNSBtnR") },
                { GamepadButton.BUTTON_8, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11682), "IcoNSBtnPlus") },
                { GamepadButton.BUTTON_10, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11683), "IcoNSRThumb") },
                { GamepadButton.BUTTON_11, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11684), "IcoNSBtnHome") },
                { GamepadButton.BTN_RIGHT_UPPER_PADDLE, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11691), "IcoNSBtnSR") },
                { GamepadButton.BTN_RIGHT_LOWER_PADDLE, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11695), "IcoNSBtnSL") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowAllRS") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_MED, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedAllRS") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighAllRS") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_UP, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11047), "IcoNSRStickUp") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11048), "IcoNSRStickDown") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11049), "IcoNSRStickLeft") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11050), "IcoNSRStickRight") },
                { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("ZR", "IcoNSBtnZR") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_UP, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowUpRS") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_DOWN, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowDownRS") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_LEFT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowLeftRS") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_RIGHT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowRightRS") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_UP, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedUpRS") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_DOWN, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedDownRS") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_LEFT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedLeftRS") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_RIGHT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedRightRS") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_UP, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighUpRS") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_DOWN, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighDownRS") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_LEFT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighLeftRS") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_RIGHT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighRightRS") },

                { GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11890), "IcoSStickUp-LeftR") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11889), "IcoSStickUp-RightR") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11892), "IcoSStickDown-LeftR") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11891), "IcoSStickDown-RightR") },

            }.Union(new Gyro().Buttons).ToDictionary(k => k.Key, v => v.Value);
    }
}
