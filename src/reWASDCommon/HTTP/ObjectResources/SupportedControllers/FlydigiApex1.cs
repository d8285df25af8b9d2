/*
 * Defines the Flydigi Apex 1 entry that ControllersHelper.SupportedControllers holds and that its
 * lookups find by ControllerType. The Buttons getter builds a table of the face, shoulder, menu,
 * C/Z, four paddle, D-pad and trigger inputs. It then appends the LeftStick, RightStick and Gyro
 * groups with Union and copies the result into a new dictionary. The LeftStick alias pins that
 * group to the Infrastructure groups namespace, while RightStick and Gyro come from the HTTP
 * Groups namespace. Unlike the Apex 2 entry, it has no BUTTON_16/BUTTON_17 (M5, M6) and no
 * AdditionalStick group, and only its BUTTON_12 entry passes isVirtual: false.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using LeftStick = reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// Describes one controller model to the remapping UI: its type, its small icon and the full
    /// set of inputs a user can see and remap.
    /// </summary>
    internal class FlydigiApex1 : SupportedGamepad
    {
        #region SupportedGamepad implementation

        /// <summary>
        /// This value is what ties the class to a detected device, so it must stay unique across
        /// the supported controller classes.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.FlydigiApex1;
        /// <summary>
        /// The button icons mix shared IcoDS and IcoXb resource names with this model's own IcoFA1
        /// names. The Home, Back and Pair entries reuse the IcoFA2 names that the Apex 2 entry also
        /// uses, so renaming those resources affects both models. Each trigger has low, medium and
        /// high zone entries, and each passes a second resource name that differs only by an LT or
        /// RT suffix. For example, UriZoneLow is paired with UriZoneLowLT on the left trigger and
        /// UriZoneLowRT on the right.
        /// </summary>
        public override string Icon => "MiniGamepadFlydigiApex1";
        /// <summary>
        /// An empty string here, where the other model returns null, so callers must treat both as
        /// "no Bluetooth icon" if they test for one.
        /// </summary>
        public override string IconBT => "";

        /// <summary>
        /// The dictionary is rebuilt on every read, which also re-runs each localization lookup;
        /// callers that read it often should keep a copy.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                {GamepadButton.BUTTON_1, new SupportedGamepadButton("A",                           "IcoXbBtnA")},
                {GamepadButton.BUTTON_2, new SupportedGamepadButton("B",                           "IcoXbBtnB")},
                {GamepadButton.BUTTON_3, new SupportedGamepadButton("X",                           "IcoXbBtnX")},
                {GamepadButton.BUTTON_4, new SupportedGamepadButton("Y",                           "IcoXbBtnY")},
                {GamepadButton.BUTTON_5, new SupportedGamepadButton("L1",                          "IcoDSBtnL1")},
                {GamepadButton.BUTTON_6, new SupportedGamepadButton("R1",                          "IcoDSBtnR1")},
                {GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoFA1BtnSelect")},
                {GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoFA1BtnStart")},
                {GamepadButton.BUTTON_9, new SupportedGamepadButton("L3",                          "IcoDSBtnL3")},
                {GamepadButton.BUTTON_10, new SupportedGamepadButton("R3",                         "IcoDSBtnR3")},
                {GamepadButton.BUTTON_11, new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoFA2BtnSelectHome")},
                {GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoFA2BtnSelectBack")},
                {GamepadButton.BUTTON_12, new SupportedGamepadButton(DTLocalization.GetString(11869), "IcoFA2BtnSelectPair", isVirtual: false)},
                {GamepadButton.BUTTON_14, new SupportedGamepadButton("C",                          "IcoFA1BtnC")},
                {GamepadButton.BUTTON_15, new SupportedGamepadButton("Z",                          "IcoFA1BtnZ")},
                {GamepadButton.BTN_RIGHT_LOWER_PADDLE, new SupportedGamepadButton("M1",            "IcoFA1BtnM1")},
                {GamepadButton.BTN_LEFT_LOWER_PADDLE, new SupportedGamepadButton("M2",             "IcoFA1BtnM2")},
                {GamepadButton.BTN_RIGHT_UPPER_PADDLE, new SupportedGamepadButton("M3",            "IcoFA1BtnM3")},
                {GamepadButton.BTN_LEFT_UPPER_PADDLE, new SupportedGamepadButton("M4",             "IcoFA1BtnM4")},
                {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp")},
                {GamepadButton.BTN_DPAD_DOWN,  new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown")},
                {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft")},
                {GamepadButton.BTN_DPAD_RIGHT,  new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight")},
                {GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2",                  "IcoDSBtnL2")},
                {GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT")},
                {GamepadButton.BTN_LEFT_TRIGGER_MED,  new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT")},
                {GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT")},
                {GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2",                 "IcoDSBtnR2")},
                {GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT")},
                {GamepadButton.BTN_RIGHT_TRIGGER_MED,  new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT")},
                {GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT")},
            }.Union(new LeftStick().Buttons)
            .Union(new RightStick().Buttons)
            .Union(new Gyro().Buttons)
            .ToDictionary(k => k.Key, v => v.Value);

        #endregion SupportedGamepad implementation
    }
}
