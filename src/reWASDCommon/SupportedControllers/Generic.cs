/*
 * Describes the controller type registered as Generic in ControllersHelper.SupportedControllers,
 * and the SupportedGamepadButton record that every button table is built from. Generic supplies a
 * table mapping each GamepadButton to a localized friendly name and icon resource names. The table
 * is merged with the left and right stick groups. ControllersHelper looks the entry up by
 * ControllerType and reads Buttons for icons, descriptions and existence checks.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using reWASDCommon.SupportedControllers.Groups;
using reWASDCommon.SupportedControllers.interfaces;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.SupportedControllers
{
    /// <summary>
    /// Xbox compatible
    /// </summary>
    class Generic : SupportedGamepad
    {
        #region Public Properties
        /// <summary>
        /// ControllersHelper finds this entry by comparing this value in FirstOrDefault, so it must
        /// stay distinct from every other entry's ControllerType.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Generic;
        public override string Icon => "MiniGamepadControllerTypeGeneric";
        public override string IconBT => null;
        #endregion
        #region Buttons
        /// <summary>
        /// Expression-bodied, so every read builds a fresh dictionary and calls DTLocalization
        /// again. A single ControllersHelper call reads it twice, once for Count and once for
        /// TryGetValue. Union compares whole key/value pairs, and SupportedGamepadButton shows no
        /// Equals override, so two newly created entries with the same key are both kept.
        /// ToDictionary would then throw ArgumentException. The stick groups must therefore not
        /// reuse any key listed here. Because the table is never empty, the XboxElite fallback in
        /// GetAnnotationDrawingResourceNameForGamepadButton is not taken for Generic.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => 
            new Dictionary<GamepadButton, SupportedGamepadButton>()
            {
                { GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoGCTGBtnDoubleCross") },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoGCTGBtnDoubleCircle") },
                { GamepadButton.BUTTON_3, new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoGCTGBtnDoubleSquare") },
                { GamepadButton.BUTTON_4, new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoGCTGBtnDoubleTriangle") },
                { GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816),"IcoXbBtnLB") },
                { GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818),"IcoXbBtnRB") },
                { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11675),"IcoXb360BtnBack") },
                { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681),"IcoXb360BtnStart") },
                { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683),"IcoXBLThumb") },
                { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683),"IcoXBRThumb") },
                { GamepadButton.BUTTON_11, new SupportedGamepadButton("Xbox","IcoGCTGBtn1")},

                { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047),"IcoXBDPADUp") },
                { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048),"IcoXBDPADDown") },
                { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049),"IcoXBDPADLeft") },
                { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050),"IcoXBDPADRight") },

                { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoXbBtnLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },
                { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoXbBtnRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699),"UriZoneLow", "UriZoneLowRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706),"UriZoneMed", "UriZoneMedRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713),"UriZoneHigh", "UriZoneHighRT") },
            }
            .Union(new LeftStick().Buttons)
            .Union(new RightStick().Buttons)
            .ToDictionary(k => k.Key, v => v.Value);
        #endregion
    }

    /// <summary>
    /// Class describes gamepad button.
    /// For each button we have human freindly name description and resources name of glyph, image or other visual to show.
    /// </summary>
    public class SupportedGamepadButton
    {
        /// <summary>
        /// General name of button
        /// </summary>
        public string FriendlyName { get; private set; }
        /// <summary>
        /// Glyph or image resource name
        /// </summary>
        public string IconResourceName { get; private set; }
        /// <summary>
        /// Glyph or image resource name in Extended Mode
        /// </summary>
        public string ExtendedIconResourceName { get; private set; }
        /// <summary>
        /// Is button ( trigger / key / mouse ) virtual
        /// </summary>
        public bool IsVirtual { get; private set; }

        /// <summary>
        /// extendedIconResourceName and isVirtual are optional, so most table entries pass only a
        /// name and one icon.
        /// </summary>
        public SupportedGamepadButton(string buttonName, string iconResourceName,
                                        string extendedIconResourceName = null, bool isVirtual = false)
        {
            FriendlyName = buttonName;
            IconResourceName = iconResourceName;
            // An empty or null extended name falls back to the normal icon, so ExtendedMode
            // lookups still get a resource name. For example, BUTTON_5 passes only "IcoXbBtnLB",
            // so both IconResourceName and ExtendedIconResourceName are "IcoXbBtnLB".
            // BTN_LEFT_TRIGGER_LOW keeps "UriZoneLow" normally and "UriZoneLowLT" in Extended
            // Mode.
            ExtendedIconResourceName = !string.IsNullOrEmpty(extendedIconResourceName) ? extendedIconResourceName : iconResourceName;
            // The properties have private setters, so these values are fixed once the constructor
            // returns.
            IsVirtual = isVirtual;
        }
    }
}
