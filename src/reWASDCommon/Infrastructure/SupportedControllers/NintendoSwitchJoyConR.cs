/*
 * Describes the right half in the same shape as the left half: an enum type, a numeric service
 * code, icon and picture names, and a button table merged with the Gyro group's motion buttons.
 * Data flows one way: callers read the overridden properties, and Buttons produces a new
 * dictionary each time from fixed entries plus localized strings. The face buttons, Plus, Home,
 * right stick, right trigger and the side paddles replace the left half's controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Face-button labels are literal letters and not localized. BUTTON_1 maps to "B" and BUTTON_2
    /// to "A", so button numbers do not follow label order. The stick-click entry reuses the left
    /// half's label id but has its own icon.
    /// </summary>
    internal class NintendoSwitchJoyConR : SupportedGamepad
    {
        /// <summary>
        /// Returned on every call; this enum value and ServiceControllerType identify the same
        /// controller through separate constants.
        /// </summary>
        public override ControllerType ControllerType => ControllerType.NintendoSwitchJoyConR;
        /// <summary>
        /// Chosen independently of ControllerType and one above the left half's 49. Nothing here
        /// ties the two values together.
        /// </summary>
        public override UInt32 ServiceControllerType => 50u;
        /// <summary>
        /// Set once when the object is built and then fixed for its lifetime, because the property
        /// has no setter.
        /// </summary>
        public override string Icon { get; } = "MiniGamepadNJConR";
        public override string IconBT { get; } = "MiniGamepadNJConRBluetooth";
        /// <summary>
        /// The same picture name as the left half, so any change here affects how both halves look.
        /// </summary>
        public override string Image { get; } = "GamepadNJCon";

        /// <summary>
        /// A new table is built on each read, so a caller that reads Buttons twice gets two
        /// separate dictionaries, and changing one leaves the other and later reads unaffected.
        /// Every low, medium and high zone entry reuses one label per zone, and the third argument
        /// alone tells the directions apart. The diagonals share label ids with the left half but
        /// take icons ending in R. The upper paddle shows SR and the lower one SL. The Gyro keys
        /// must not repeat any key here, or ToDictionary throws when the property is read.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
        {
            { GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB") },
            { GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA") },
            { GamepadButton.BUTTON_3, new SupportedGamepadButton("Y", "IcoNSBtnY") },
            { GamepadButton.BUTTON_4, new SupportedGamepadButton("X", "IcoNSBtnX") },
            { GamepadButton.BUTTON_6, new SupportedGamepadButton("R", "IcoNSBtnR") },
            { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11682), "IcoNSBtnPlus") },
            { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoNSRThumb") },
            { GamepadButton.BUTTON_11, new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoNSBtnHome") },
            { GamepadButton.BTN_RIGHT_UPPER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11691), "IcoNSBtnSR") },
            { GamepadButton.BTN_RIGHT_LOWER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11695), "IcoNSBtnSL") },

            { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowAllRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_MED, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedAllRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighAllRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoNSRStickUp") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoNSRStickDown") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoNSRStickLeft") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoNSRStickRight") },

            { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("ZR", "IcoNSBtnZR") },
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
            { GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftR") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightR") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftR") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightR") },
        }.Union(new Gyro().Buttons).ToDictionary(k => k.Key, v => v.Value);
    }
}
