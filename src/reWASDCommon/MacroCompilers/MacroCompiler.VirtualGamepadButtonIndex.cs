/*
 * Checks, before a remap is applied, whether other physical gamepads would be left unmapped, and
 * maps gamepad buttons to digital button indices for a virtual gamepad.
 * TryShowWarningForAdditionalGamepads narrows the device list to gamepads that are not being
 * remapped. If any of them has no service profile, it adds a two-button dialog to the response and
 * sets breakApply so the caller stops. The button helpers share one switch-based lookup that
 * returns -1 for any button it does not map. IsVirtualGamepadDigitalButtonValid tests for that -1,
 * while GetVirtualGamepadDigitalButton casts the raw result to a byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JalraLia.NET.Base.Localization;
using JalraLia.NET.Base.Utils;
using reWASDProtocol.Infrastructure;
using reWASDProtocol.Infrastructure.Enums;

using XBEliteWPF.Infrastructure;
using XBEliteWPF.Utils.Extensions;

using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Utils.Converters;
using reWASDCommon.Utils.Extensions;

#nullable enable
namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Sets breakApply to true only when a confirmation dialog has been added to the response,
        /// so the caller can stop applying and show it.
        /// </summary>
        private static void TryShowWarningForAdditionalGamepads(bool showGuiMessages, bool localVirtualGamepadPresent, IEnumerable<ulong> controllerIds, IEnumerable<Tuple<ulong, SimpleDeviceInfo>> simpleDeviceInfoList, IEnumerable<REWASD_CONTROLLER_PROFILE_EX> serviceProfilesList, out bool breakApply, EnableRemapBundle? enableRemapBundle = null, EnableRemapResponse? enableRemapResponse = null)
        {
            // Every path that does not reach the dialog leaves this false, so applying continues
            // by default.
            breakApply = false;
            // The single | evaluates both sides; the check proceeds when GUI messages are wanted
            // or a bundle was passed, and only if a local virtual gamepad is present.
            if ((showGuiMessages | (enableRemapBundle != null)) && localVirtualGamepadPresent)
            {
                // Keeps only devices whose converted controller type is a gamepad and takes their
                // ulong ids.
                var additionalGamepadIds =
                simpleDeviceInfoList
                    .Where(simpleDeviceInfo => ControllerTypeConverter.FromPhysicalType(simpleDeviceInfo.Item2.Type, simpleDeviceInfo.Item2.Id).IsGamepad())
                    .Select(simpleDeviceInfo => simpleDeviceInfo.Item1)
                        .ToList();

                // List.Remove drops only the first match, so duplicates are collapsed first;
                // otherwise a remapped id listed twice would survive the loop below.
                additionalGamepadIds = additionalGamepadIds.Distinct().ToList();

                // Removes the controllers being remapped, leaving the other gamepads. For example,
                // device ids 1, 2, 2, 3 with controllerIds {2} become 1, 3.
                foreach (var controllerId in controllerIds)
                {
                    if (additionalGamepadIds.Contains(controllerId))
                    {
                        additionalGamepadIds.Remove(controllerId);
                    }
                }

                // Warns only if some remaining gamepad has no profile in serviceProfilesList,
                // matched by its id's decimal string; if every extra gamepad already has a
                // profile, nothing happens.
                if (additionalGamepadIds.Any(gamepadId => !ControllerProfileExContainsProfileForID(serviceProfilesList, gamepadId.ToString())))
                {
                    // A dialog is built only when a bundle exists and the registry confirmation
                    // flag is on, which defaults to true when the flag is unset.
                    if (enableRemapBundle != null && RegistryHelper.GetBool(RegistryHelper.CONFIRMATION_REG_PATH, "ConfirmUnplugPhysicalControler", true))
                    {
                        enableRemapResponse ??= new EnableRemapResponse();

                        // If the bundle already records the VirtualControllerMode choice, the
                        // dialog is skipped and applying goes on, so a user who has already picked
                        // it is not asked again.
                        if (!enableRemapBundle.UserActions.Exists(x => x == EnableRemapButtonAction.VirtualControllerMode))
                        {
                            var controllerChooseDialog = new EnableRemapResponseDialog()
                            {
                                Message = DTLocalization.GetString(11865)
                            };
                            // The virtual-controller-mode button is added with true and the Cancel
                            // button with false.
                            controllerChooseDialog.AddButton(new EnableRemapResponseButton()
                            {
                                Text = DTLocalization.GetString(11824),
                                ButtonAction = EnableRemapButtonAction.VirtualControllerMode
                            }, true);
                            controllerChooseDialog.AddButton(new EnableRemapResponseButton()
                            {
                                Text = DTLocalization.GetString(5005),
                                ButtonAction = EnableRemapButtonAction.Cancel
                            }, false);
                            enableRemapResponse.AddDialog(controllerChooseDialog);
                            breakApply = true;
                        }
                    }
                }
            }
        }

        public static bool IsVirtualGamepadDigitalButtonValid(GamepadButton button, uint virtualType = 1u)
        {
            // A button is valid exactly when the index lookup does not return -1.
            return GetVirtualGamepadDigitalButtonIndex(button, virtualType) != -1;
        }

        public static byte GetVirtualGamepadDigitalButton(GamepadButton button, uint virtualType = 1u)
        {
            // The result is cast without a check, so an unmapped button's -1 becomes 255.
            return (byte)GetVirtualGamepadDigitalButtonIndex(button, virtualType);
        }

        /// <summary>
        /// Maps BUTTON_1 through BUTTON_12 to indices 0 through 11, the triggers to 26 and 27, and
        /// D-pad up, down, left and right to 28 through 31. Any other button falls through to -1.
        /// </summary>
        private static int GetVirtualGamepadDigitalButtonIndex(GamepadButton button, uint virtualType = 1u)
        {
            // The index and the validity flag are kept apart so that a case can set an index and
            // then disqualify it for certain virtual types.
            bool isValid = false;
            int index = -1;

            switch (button)
            {
                case GamepadButton.BUTTON_1:
                    {
                        index = 0;
                        isValid = true;
                        break;
                    }
                case GamepadButton.BUTTON_2:
                    {
                        index = 1;
                        isValid = true;
                        break;
                    }
                case GamepadButton.BUTTON_3:
                    {
                        index = 2;
                        isValid = true;
                        break;
                    }
                case GamepadButton.BUTTON_4:
                    {
                        index = 3;
                        isValid = true;
                        break;
                    }
                case GamepadButton.BUTTON_5:
                    {
                        index = 4;
                        isValid = true;
                        break;
                    }
                case GamepadButton.BUTTON_6:
                    {
                        index = 5;
                        isValid = true;
                        break;
                    }
                case GamepadButton.BUTTON_7:
                    {
                        index = 6;
                        isValid = true;
                        break;
                    }
                case GamepadButton.BUTTON_8:
                    {
                        index = 7;
                        isValid = true;
                        break;
                    }
                case GamepadButton.BUTTON_9:
                    {
                        index = 8;
                        isValid = true;
                        break;
                    }
                case GamepadButton.BUTTON_10:
                    {
                        index = 9;
                        isValid = true;
                        break;
                    }
                case GamepadButton.BUTTON_11:
                    {
                        index = 10;
                        isValid = true;
                        break;
                    }
                case GamepadButton.BUTTON_12:
                    {
                        index = 11;
                        isValid = true;
                        // For virtualType 23 or 24, BUTTON_12 is rejected, so the method returns
                        // -1 instead of 11.
                        if (virtualType is 23u or 24u)
                        {
                            isValid = false;
                        }
                        break;
                    }
                case GamepadButton.BTN_DPAD_UP:
                    {
                        index = 28;
                        isValid = true;
                        break;
                    }
                case GamepadButton.BTN_DPAD_DOWN:
                    {
                        index = 29;
                        isValid = true;
                        break;
                    }
                case GamepadButton.BTN_DPAD_LEFT:
                    {
                        index = 30;
                        isValid = true;
                        break;
                    }
                case GamepadButton.BTN_DPAD_RIGHT:
                    {
                        index = 31;
                        isValid = true;
                        break;
                    }
                case GamepadButton.BTN_LEFT_TRIGGER:
                    {
                        index = 26;
                        isValid = true;
                        break;
                    }
                case GamepadButton.BTN_RIGHT_TRIGGER:
                    {
                        index = 27;
                        isValid = true;
                        break;
                    }
                case GamepadButton.BTN_TRACKPAD_1_CLICK:
                    {
                        // The trackpad click shares index 11 with BUTTON_12 but is rejected only
                        // for virtualType 48. For example, the trackpad click with type 23 gives
                        // 11, while BUTTON_12 with type 23 gives -1.
                        index = 11;
                        isValid = true;
                        if (virtualType == 48u)
                        {
                            isValid = false;
                        }
                        break;
                    }
            }
            // Any case that set isValid to false returns -1, even if it assigned an index.
            return isValid ? index : -1;
        }

        public static bool IsGamepadButtonIndexValid(GamepadButton button, ControllerType controllerType, bool isTiltMode, bool onlyHardware = false)
        {
            // Passes false as the last argument and treats any result other than -1 as a valid
            // index.
            return GetGamepadButtonIndex(button, controllerType, isTiltMode, onlyHardware, false) != -1;
        }
    }
}
