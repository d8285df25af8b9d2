/*
 * Provides static helpers for the macro compiler: readable trace labels for buttons and flag bit
 * masks, feature-flag accumulation, per-controller-type capability checks, lookup of a saved
 * external device relation, and a filter that decides which gamepad buttons to leave out of
 * analysis. The members keep no shared state and depend only on their arguments. The GamepadButton
 * description overload hands off to the two narrower overloads. SkipAnalyzeGamepadButton relies on
 * the track pad checks, so changing which types allow a track pad also changes which buttons are
 * skipped.
 */
using JalraLia.NET.Common.Utils.ExtensionMethods;
using BelsaZo;
using reWASDCommon.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using XBEliteWPF.Infrastructure.ExternalDeviceRelations;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {

        /// <summary>
        /// Clears the touchpad remap flag in the caller's variable by passing false to
        /// ChangeRemapFlagTouchpad.
        /// </summary>
        private static void ResetRemapFlagTouchpad(ref uint destination)
        {
            ChangeRemapFlagTouchpad(ref destination, false);
        }

        /// <summary>
        /// Starts from the shared XBUtils description and removes a leading "button " prefix, so
        /// "button 5" is traced as "5". For the controller family checked below, four button
        /// indices are then replaced with fixed touchpad-zone labels.
        /// </summary>
        private static string GetGamepadButtonDescriptionForTrace(JALRALIA_GAMEPAD_BUTTON button,
            ControllerTypeEnum controllerType)
        {
            var result = XBUtils.GetGamepadButtonDescription(button, controllerType);
            if (result.StartsWith("button "))
                result = result.Remove(0, "button ".Length);
            if (controllerType.IsSonyDS4OrDualSense())
            {
                if (button == JALRALIA_GAMEPAD_BUTTON.JalraLiaGamepadButton13)
                    result = "Left upper touchpad";
                if (button == JALRALIA_GAMEPAD_BUTTON.JalraLiaGamepadButton15)
                    result = "Left lower touchpad";
                if (button == JALRALIA_GAMEPAD_BUTTON.JalraLiaGamepadButton14)
                    result = "Right upper touchpad";
                if (button == JALRALIA_GAMEPAD_BUTTON.JalraLiaGamepadButton16)
                    result = "Right lower touchpad";
            }
            return result;
        }



        private static string GetGamepadButtonDescriptionForTrace(VirtualGlobalAnalogButtonEnum analogButton)
        {
            // NotDefined yields an empty label rather than the enum's own description.
            if (analogButton == VirtualGlobalAnalogButtonEnum.NotDefined) return "";
            return analogButton.TryGetDescription();
        }



        /// <summary>
        /// A virtual global analog value, when valid, takes priority over a plain button index. If
        /// neither mapping is valid for the controller type and tilt mode, the label is empty.
        /// </summary>
        private static string GetGamepadButtonDescriptionForTrace(GamepadButton button,
            ControllerTypeEnum controllerType, bool isTiltMode)
        {
            if (IsVirtualGlobalAnalogEnumValid(button, isTiltMode))
            {
                return GetGamepadButtonDescriptionForTrace(GetVirtualGlobalAnalogEnum(button, isTiltMode));
            }

            if (IsGamepadButtonIndexValid(button, controllerType, isTiltMode, false))
            {
                return GetGamepadButtonDescriptionForTrace((JALRALIA_GAMEPAD_BUTTON)GetGamepadButtonIndex(button, controllerType, isTiltMode, false), controllerType);
            }

            return "";
        }



        /// <summary>
        /// Appends one space-prefixed name for each set bit, so the result is empty when no known
        /// bit is set. Names follow the order of the checks, not bit order. For example, 0x03 gives
        /// " Keyboard Mouse", because the 0x02 check comes before the 0x01 check.
        /// </summary>
        private static string GetDeviceStatFlags(ulong deviceStatFlags)
        {
            var stringBuilder = "";
            if (Convert.ToBoolean(deviceStatFlags & 0x10))
                stringBuilder += " Xbox360";
            if (Convert.ToBoolean(deviceStatFlags & 0x8))
                stringBuilder += " XboxOne";
            if (Convert.ToBoolean(deviceStatFlags & 0x4))
                stringBuilder += " XboxElite";
            if (Convert.ToBoolean(deviceStatFlags & 0x20))
                stringBuilder += " DS4";
            if (Convert.ToBoolean(deviceStatFlags & 0x8000))
                stringBuilder += " DualSense";
            if (Convert.ToBoolean(deviceStatFlags & 0x40))
                stringBuilder += " DS3";
            if (Convert.ToBoolean(deviceStatFlags & 0x80))
                stringBuilder += " Nav";
            if (Convert.ToBoolean(deviceStatFlags & 0x200))
                stringBuilder += " SwitchPro";
            if (Convert.ToBoolean(deviceStatFlags & 0x100))
                stringBuilder += " JoyCon";
            if (Convert.ToBoolean(deviceStatFlags & 0x400))
                stringBuilder += " Stadia";
            if (Convert.ToBoolean(deviceStatFlags & 0x800))
                stringBuilder += " Logitech";
            if (Convert.ToBoolean(deviceStatFlags & 0x1000))
                stringBuilder += " Steam";
            if (Convert.ToBoolean(deviceStatFlags & 0x2000))
                stringBuilder += " GameCube";
            if (Convert.ToBoolean(deviceStatFlags & 0x4000))
                stringBuilder += " Azeron";
            if (Convert.ToBoolean(deviceStatFlags & 0x10000))
                stringBuilder += " NvidiaShield";
            if (Convert.ToBoolean(deviceStatFlags & 0x20000))
                stringBuilder += " Android";
            if (Convert.ToBoolean(deviceStatFlags & 0x40000))
                stringBuilder += " Snes";
            if (Convert.ToBoolean(deviceStatFlags & 0x80000))
                stringBuilder += " Generic";
            if (Convert.ToBoolean(deviceStatFlags & 0x100000))
                stringBuilder += " DualAnalog";
            if (Convert.ToBoolean(deviceStatFlags & 0x200000))
                stringBuilder += " Wii";
            if (Convert.ToBoolean(deviceStatFlags & 0x400000))
                stringBuilder += " Flydigi";
            if (Convert.ToBoolean(deviceStatFlags & 0x800000))
                stringBuilder += " NSO";
            if (Convert.ToBoolean(deviceStatFlags & 0x02))
                stringBuilder += " Keyboard";
            if (Convert.ToBoolean(deviceStatFlags & 0x01))
                stringBuilder += " Mouse";
            return stringBuilder;
        }



        public static void PrintDeviceStatFlagsStatistics(ulong deviceStatFlags)
        {
        }



        /// <summary>
        /// Builds a label the same way as GetDeviceStatFlags, one space-prefixed name per set bit.
        /// For example, 0x0C gives " AdvancedMapping Combo", and 0 gives an empty string.
        /// </summary>
        private static string GetFeatureFlags(uint featureFlags)
        {
            var stringBuilder = "";
            if (Convert.ToBoolean(featureFlags & 0x01))
                stringBuilder += " VirtualGamepadOnly";
            if (Convert.ToBoolean(featureFlags & 0x02))
                stringBuilder += " VirtualBTGamepadOnly";
            if (Convert.ToBoolean(featureFlags & 0x04))
                stringBuilder += " AdvancedMapping";
            if (Convert.ToBoolean(featureFlags & 0x08))
                stringBuilder += " Combo";
            if (Convert.ToBoolean(featureFlags & 0x10))
                stringBuilder += " RapidFire";
            if (Convert.ToBoolean(featureFlags & 0x20))
                stringBuilder += " Basic";
            if (Convert.ToBoolean(featureFlags & 0x40))
                stringBuilder += " Slots";
            return stringBuilder;
        }



        private static void PrintStatistics(REWASD_BUTTON_MACRO buttonMacro, uint macroCounter, int modeIndex, string sourceResult)
        {
        }



        /// <summary>
        /// When the current value is exactly Basic (32) or exactly VirtualGamepadOnly (1), the new
        /// flag replaces it instead of being added. For example, 32 with newFlag 8 gives 8. Any
        /// other value has the new flag ORed in, so 40 with newFlag 16 gives 56.
        /// </summary>
        private static void SetFeatureFlags(ref uint featureFlags, uint newFlag)
        {
            if (featureFlags == 32 || featureFlags == 1)
            {
                featureFlags = newFlag;
                return;
            }
            featureFlags |= newFlag;
        }



        private static bool IsAnyTrackPadAllowed(ControllerTypeEnum controllerType)
        {
            // True when either track pad is allowed for the type. The second pad is allowed only
            // for a subset of the types that allow the first.
            return IsTrackPad1Allowed(controllerType) || IsTrackPad2Allowed(controllerType);
        }



        private static bool IsTrackPad1Allowed(ControllerTypeEnum controllerType)
        {
            return controllerType.IsSteam() || controllerType.IsSonyDS4OrDualSense() ||
                    controllerType.IsNVidiaShield2015();
        }



        private static bool IsTrackPad2Allowed(ControllerTypeEnum controllerType)
        {
            return controllerType.IsSteam();
        }



        /// <summary>
        /// Returns null for null inputs, or when every controller id is zero. Otherwise it returns
        /// the first relation with the same game and config names whose ids match the nonzero ids,
        /// ignoring order.
        /// </summary>
        private static ExternalDeviceRelation GetExternalDeviceRelation(ObservableCollection<ExternalDeviceRelation> externalDeviceRelationsCollection, string gameName, string configName, ulong[] controllerIds)
        {
            if (controllerIds is null || externalDeviceRelationsCollection is null)
                return null;
            if (controllerIds.Length == 0 || controllerIds.All(x => x == 0))
                return null;
            // Zero ids are dropped before comparing. For example, [5, 0, 7] becomes [5, 7], which
            // matches a stored [7, 5].
            var compareIdsArray = new List<ulong>(controllerIds).Where(x => x != 0).ToArray();
            return externalDeviceRelationsCollection.FirstOrDefault(item => item.GameName == gameName
                && item.ConfigName == configName
                && item.ControllerIds != null
                && item.ControllerIds.Length == compareIdsArray.Length
                && !item.ControllerIds.Except(compareIdsArray).Any()
                && !compareIdsArray.Except(item.ControllerIds).Any());
        }



        /// <summary>
        /// Returns true when the button should be left out of analysis for this controller and its
        /// reported capabilities. The checks run in order and the first match returns.
        /// </summary>
        private static bool SkipAnalyzeGamepadButton(GamepadButton gamepadButton, byte controllerIndex, ControllerTypeEnum controllerType,
                bool controllerAnalogTriggersPresent, bool controllerGyroPresent, bool isTiltMode, bool joyconPair, bool isClone)
        {
            // Mouse stick and mouse scroll buttons are skipped for every controller.
            if (gamepadButton.IsMouseStick() || gamepadButton.IsMouseScroll())
                return true;

            // Without a gyro, any tilt-direction button is skipped.
            if (controllerGyroPresent == false && gamepadButton.IsAnyGyroTiltDirection())
                return true;

            if (isTiltMode)
            {
                if (gamepadButton.IsGyroLean() || gamepadButton.IsGyroLeanZone())
                    return true;
            }

            // In a paired, cloned setup, tilt directions are analyzed only for controller index 0.
            // Every later index skips them.
            if (gamepadButton.IsAnyGyroTiltDirection() && joyconPair && isClone && controllerIndex > 0)
                return true;

            // Each single half of the pair keeps only the buttons that exist on that half.
            if (controllerType.IsNintendoSwitchJoyConL() && !gamepadButton.IsJoyConLeftContainsButton())
                return true;

            if (controllerType.IsNintendoSwitchJoyConR() && !gamepadButton.IsJoyConRightContainsButton())
                return true;

            if (controllerType.IsSteam() && gamepadButton.IsRightStick())
                return true;

            // For this family, diagonal directions of the first physical track pad are skipped
            // even though the pad itself is allowed.
            if (controllerType.IsSonyDS4OrDualSense() && gamepadButton.IsPhysicalTrack1DiagonalDirection())
                return true;

            // Track pad buttons are skipped when the type does not allow that pad, using the same
            // checks as IsAnyTrackPadAllowed.
            if (IsTrackPad1Allowed(controllerType) == false && gamepadButton.IsPhysicalTrackPad1())
                return true;

            if (IsTrackPad2Allowed(controllerType) == false && gamepadButton.IsPhysicalTrackPad2())
                return true;

            if (controllerType.IsIpega() && gamepadButton == GamepadButton.BUTTON_11)
            {
                return true;
            }

            // Full-pull trigger presses are kept only for the two types tested here.
            if (gamepadButton.IsAnyTriggerFullPullPress() && !controllerType.IsSteam() && !controllerType.IsGameCube())
            {
                return true;
            }
            // Trigger zones need analog triggers, and DS3 analog zones are kept only for that
            // controller type.
            if (controllerAnalogTriggersPresent == false && gamepadButton.IsAnyTriggerZone())
            {
                return true;
            }
            if (gamepadButton.IsDS3AnalogZone() == true && controllerType.IsSonyDS3() == false)
            {
                return true;
            }
            if (controllerType.IsSNES() && gamepadButton.IsAnyStickZone())
            {
                return true;
            }

            // Additional stick buttons are kept only for the one type tested here.
            if (gamepadButton.IsAdditionalStick() && controllerType.IsFlydigiApex2() == false)
                return true;

            // For this family, gyro tilt is skipped in tilt mode.
            if (controllerType.IsFlydigi() && gamepadButton.IsGyroTilt() && isTiltMode)
                return true;
            return false;
        }



        /// <summary>
        /// Four trigger-reading commands count as trigger commands; every other command value
        /// returns false.
        /// </summary>
        public static bool IsTriggerCommand(REWASD_MACRO_COMMAND command)
        {
            switch (command)
            {
                case REWASD_MACRO_COMMAND.m_get_trigger:
                case REWASD_MACRO_COMMAND.m_get_trigger_left:
                case REWASD_MACRO_COMMAND.m_get_trigger_right:
                case REWASD_MACRO_COMMAND.m_virtual_trigger_abs:
                    return true;
            }
            return false;
        }



        /// <summary>
        /// Casts a raw command byte to the enum. Byte values outside the listed cases return false.
        /// </summary>
        public static bool IsTriggerCommand(byte command)
        {
            return IsTriggerCommand((REWASD_MACRO_COMMAND)command);
        }



        /// <summary>
        /// Maps the left trigger to 1, the right trigger to 2, and anything else to 0.
        /// </summary>
        public static int GetTriggerIndex(GamepadButton gamepadButton)
        {
            if (gamepadButton.IsLeftTrigger())
            {
                return 1;
            }
            else if (gamepadButton.IsRightTrigger())
            {
                return 2;
            }
            return 0;
        }



        /// <summary>
        /// Returns the index of the fixed left trigger button, which is 1.
        /// </summary>
        public static int GetLeftTriggerIndex()
        {
            return GetTriggerIndex(GamepadButton.BTN_LEFT_TRIGGER);
        }



        /// <summary>
        /// Returns the index of the fixed right trigger button, which is 2.
        /// </summary>
        public static int GetRightTriggerIndex()
        {
            return GetTriggerIndex(GamepadButton.BTN_RIGHT_TRIGGER);
        }
    }
}
