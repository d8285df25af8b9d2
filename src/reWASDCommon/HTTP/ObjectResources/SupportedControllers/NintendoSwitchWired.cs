/*
 * Provides the wired controller's type, its two icon names and its button table. The table covers
 * both sticks, each with a click, four directions, four diagonals, an all-directions zone for each
 * level and a zone for each direction and level. It also covers both triggers, the D-pad, Home and
 * Capture. Each read of Buttons builds the listed pairs, adds the Gyro group through Union and
 * copies the result with ToDictionary. For the same keys, the face labels differ from the
 * NVidiaShield table: here BUTTON_1 is labelled B and BUTTON_2 is labelled A. Read a button's
 * label from the table rather than inferring it from the key.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// Gamepad description for the wired type. It supplies the controller type, its two small icons
    /// and the full button table. Any new button here must not share a key with the motion-sensor
    /// buttons merged in below.
    /// </summary>
    internal class NintendoSwitchWired : SupportedGamepad
    {
        /// <summary>
        /// This value links the description to its enum member. Two descriptions returning the same
        /// member would compete for one controller type.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.NintendoSwitchWired;

        /// <summary>
        /// Icon resource name for wired use. It is looked up by this exact string, so renaming the
        /// resource means changing it here too.
        /// </summary>
        public override string Icon => "MiniGamepadNSPro";

        /// <summary>
        /// Icon resource name for wireless use. It follows the same rule as the wired icon: it must
        /// match an existing resource name exactly.
        /// </summary>
        public override string IconBT => "MiniGamepadNSProBluetooth";

        /// <summary>
        /// Zone entries use the three-argument constructor: a label ID, a shared level icon and a
        /// second icon name ending in LS or RS. For example, BTN_LEFT_THUMBSTICK_MED_LEFT gets
        /// 11708, UriZoneMed and UriZoneMedLeftLS, and BTN_RIGHT_THUMBSTICK_MED_LEFT gets 11709,
        /// UriZoneMed and UriZoneMedLeftRS. Each per-direction zone reuses the all-directions ID of
        /// its level. BUTTON_9 and BUTTON_10 share ID 11683. The diagonal IDs run 11890, 11889,
        /// 11892 and 11891 for up-left, up-right, down-left and down-right, so copy them by key,
        /// not by position.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton> {
                { GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB") },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA") },
                { GamepadButton.BUTTON_3, new SupportedGamepadButton("Y", "IcoNSBtnY") },
                { GamepadButton.BUTTON_4, new SupportedGamepadButton("X", "IcoNSBtnX") },
                { GamepadButton.BUTTON_5, new SupportedGamepadButton("L", "IcoNSBtnL") },
                { GamepadButton.BUTTON_6, new SupportedGamepadButton("R", "IcoNSBtnR") },
                { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11678), "IcoNSBtnMinus") },
                { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11682), "IcoNSBtnPlus") },
                { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoNSLThumb") },
                { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoNSRThumb") },
                { GamepadButton.BUTTON_11, new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoNSBtnHome") },
                { GamepadButton.BUTTON_12, new SupportedGamepadButton(DTLocalization.GetString(11687), "IcoNSBtnCapture") },
                { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoNSDPADUp") },
                { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoNSDPADDown") },
                { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoNSDPADLeft") },
                { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoNSDPADRight") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_LOW, new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowAllLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_MED, new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedAllLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighAllLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoNSLStickUp") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoNSLStickDown") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoNSLStickLeft") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoNSLStickRight") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowAllRS") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_MED, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedAllRS") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighAllRS") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoNSRStickUp") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoNSRStickDown") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoNSRStickLeft") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoNSRStickRight") },
                { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("ZL", "IcoNSBtnZL") },
                { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("ZR", "IcoNSBtnZR") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_UP, new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowUpLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowDownLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowLeftLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowRightLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_MED_UP, new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedUpLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_MED_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedDownLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_MED_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedLeftLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_MED_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedRightLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_UP, new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighUpLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighDownLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighLeftLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighRightLS") },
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
                { GamepadButton.BTN_LEFT_THUMBSTICK_UP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftL") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_UP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightL") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftL") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightL") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftR") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightR") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftR") },
                { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightR") },
            }.Union(new Gyro().Buttons).ToDictionary(k => k.Key, v => v.Value);

    }
}
