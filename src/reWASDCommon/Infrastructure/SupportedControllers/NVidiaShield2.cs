/*
 * Gives the second controller model's fixed description to SupportedGamepad in the same shape as
 * NVidiaShield. Buttons builds a label-and-icon map merged with the LeftStick and RightStick
 * entries, and the remaining overrides return constant codes and image keys. Nothing is stored, so
 * every read recomputes its value.
 */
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
    /// Compared with NVidiaShield, this map has no paddle, touch gesture, trackpad or virtual
    /// touchpad entries. Its icons use the IcoNS17 prefix, except the home button, which keeps
    /// IcoNS15Button.
    /// </summary>
    class NVidiaShield2 : SupportedGamepad
    {
        /// <summary>
        /// Same build rules as NVidiaShield.Buttons: each read creates a fresh dictionary and calls
        /// GetString anew. ToDictionary throws ArgumentException if a stick entry shares a key here
        /// with a different value. BUTTON_12 is again absent, and label id 11683 serves both stick
        /// presses.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
        {
            {GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
            {GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB") },
            {GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX") },
            {GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY") },

            {GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoNS17BtnLB") },
            {GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoNS17BtnRB") },

            {GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoNS17BtnBack") },
            {GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoNS17BtnStart") },

            {GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb") },
            {GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb") },

            {GamepadButton.BUTTON_11, new SupportedGamepadButton("Nvidia", "IcoNS15Button") },
            
            {GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoNS17BtnCapture") },

            {GamepadButton.BTN_DPAD_UP            , new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
            {GamepadButton.BTN_DPAD_DOWN          , new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
            {GamepadButton.BTN_DPAD_LEFT          , new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
            {GamepadButton.BTN_DPAD_RIGHT         , new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },

            {GamepadButton.BTN_LEFT_TRIGGER       , new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoNS17BtnLT") },
            {GamepadButton.BTN_LEFT_TRIGGER_LOW   , new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
            {GamepadButton.BTN_LEFT_TRIGGER_MED   , new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
            {GamepadButton.BTN_LEFT_TRIGGER_HIGH  , new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },
            {GamepadButton.BTN_RIGHT_TRIGGER      , new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoNS17BtnRT") },
            {GamepadButton.BTN_RIGHT_TRIGGER_LOW  , new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT") },
            {GamepadButton.BTN_RIGHT_TRIGGER_MED  , new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT") },
            {GamepadButton.BTN_RIGHT_TRIGGER_HIGH , new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT") },
        }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).ToDictionary(k => k.Key, v => v.Value);

        /// <summary>
        /// Constant type code, one above the 160 returned by NVidiaShield.
        /// </summary>
        public override uint ServiceControllerType => 161;
        /// <summary>
        /// Enum value matching this class rather than NVidiaShield.
        /// </summary>
        public override ControllerType ControllerType => ControllerType.NVidiaShield2;

        /// <summary>
        /// Mini icon key for a cable connection.
        /// </summary>
        public override string Icon => "MiniGamepadNvidiaShield2017";

        /// <summary>
        /// Mini icon key for a wireless connection: the Icon key with a Bluetooth suffix.
        /// </summary>
        public override string IconBT => "MiniGamepadNvidiaShield2017Bluetooth";

        /// <summary>
        /// Key of the full controller picture.
        /// </summary>
        public override string Image => "GamepadNvidiaShield2017";
    }
}
