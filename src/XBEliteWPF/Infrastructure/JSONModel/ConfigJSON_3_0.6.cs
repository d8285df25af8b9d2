/*
 * Reads one device's gamepad section of a version 3.0 JSON config into a base or shift binding
 * collection, and returns whether any value read differs from what the code treats as default. The
 * path runs in a fixed order. First come both touchpads. Then each gamepad button is matched
 * against the mask list and the mapping list to build its binding, activators and rumble. Stick
 * axis remaps from the mapping list follow. Then left stick, right stick and gyro tuning, and last
 * the adaptive trigger settings. A single isSetChanged flag collects the result across all stages,
 * and bindings is changed in place throughout.
 */
using System;
using System.Collections.Generic;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Utils.Extensions;

namespace XBEliteWPF.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
            /// <summary>
            /// Fills bindings for deviceIndex from rewasdJson and the given mask and mapping lists,
            /// and returns true once any stage sees a non-default value. A shift collection uses
            /// the shift modifier number taken from the collection itself for every hardware
            /// lookup. The rewasdJson, bindings and list arguments are passed on to the helper
            /// readers. currShift is needed only for shift layers whose modifier is a gamepad
            /// button.
            /// </summary>
            private bool ReadBaseGamepadBindingCollection(byte deviceIndex, BaseXBBindingCollection bindings, XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators.ShiftModificatorDictionary shiftModificators, ref reWASDConfigJSON_3_0.RewasdJson rewasdJson, ref List<reWASDConfigJSON_3_0.Mask> maskList, ref List<reWASDConfigJSON_3_0.Mapping> mappingList, reWASDConfigJSON_3_0.ShiftShift currShift = null)
        {
            // Computed once and used only for rumble duration, which is multiplied by 10 when this
            // is true.
            bool isConvertPauseUnitsToMs = IsConvertPauseUnitsToMs(ref rewasdJson);
            // Only ever set to true below and never reset, so the result is true if at least one
            // stage reports a change.
            bool isSetChanged = false;

            bool isBindingShiftCollection = bindings.IsShiftCollection;
            // For a base collection this stays Shift1 and goes to the hardware lookups together
            // with isBindingShiftCollection false.
            ShiftModificatorNum regBindingShiftModificatorNum = ShiftModificatorNum.Shift1;
            if (isBindingShiftCollection)
            {
                regBindingShiftModificatorNum = ((ShiftXBBindingCollection)bindings).ShiftModificatorNum;

                // A shift layer switched by a gamepad button is skipped entirely without
                // currShift. Nothing in bindings is touched and false is returned.
                if (shiftModificators[regBindingShiftModificatorNum].IsGamepad && currShift == null)
                    return false;
            }

            // Both sticks are set back to the global mouse sensitivity before reading. The stick
            // sections further down then turn this off only when the file holds an acceptable
            // custom value, so a value from an earlier read does not linger.
            bindings.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity = true;
            bindings.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity = true;

            // Touchpad 1 settings come from the hardware element when one exists. Otherwise the
            // touchpad gets a default curve and a fixed XY sensitivity.
            reWASDConfigJSON_3_0.TouchpadElement regTouchpadElement1 = GetTouchpadHardware(deviceIndex, ref rewasdJson, 1, isBindingShiftCollection, regBindingShiftModificatorNum);

            if (regTouchpadElement1 != null)
                ReadBaseTrackPad(bindings.Touchpad1DirectionalGroup, ref regTouchpadElement1, ref isSetChanged);
            else
            {
                // Builds a blank deflection, fills it with the physical trackpad defaults and
                // wraps it as the group's sensitivity. A missing touchpad never sets isSetChanged.
                BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION instanceTouchpadCurveDeflection = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBEliteWPF.Utils.XBUtilModel.XBUtils.SetPhysicalTrackPadCurveDeflectionDefault(ref instanceTouchpadCurveDeflection);
                XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE defultSensitivity = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(instanceTouchpadCurveDeflection);
                bindings.Touchpad1DirectionalGroup.Sensitivity = defultSensitivity;

                // 13573 is the same value that the stick sections later treat as unchanged when it
                // appears in the file.
                bindings.Touchpad1DirectionalGroup.XSensitivity = 13573;
                bindings.Touchpad1DirectionalGroup.YSensitivity = 13573;
            }

            // Touchpad 2 follows exactly the same rule as touchpad 1, with its own lookup index 2.
            reWASDConfigJSON_3_0.TouchpadElement regTouchpadElement2 = GetTouchpadHardware(deviceIndex, ref rewasdJson, 2, isBindingShiftCollection, regBindingShiftModificatorNum);
            if (regTouchpadElement2 != null)
                ReadBaseTrackPad(bindings.Touchpad2DirectionalGroup, ref regTouchpadElement2, ref isSetChanged);
            else
            {
                BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION instanceTouchpadCurveDeflectionTouchpad2 = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBEliteWPF.Utils.XBUtilModel.XBUtils.SetPhysicalTrackPadCurveDeflectionDefault(ref instanceTouchpadCurveDeflectionTouchpad2);
                XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE defultSensitivityTouchpad2 = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(instanceTouchpadCurveDeflectionTouchpad2);
                bindings.Touchpad2DirectionalGroup.Sensitivity = defultSensitivityTouchpad2;

                bindings.Touchpad2DirectionalGroup.XSensitivity = 13573;
                bindings.Touchpad2DirectionalGroup.YSensitivity = 13573;
            }
            // Walks every value of the GamepadButton enum, so each button is looked up in the
            // lists once per call.
            foreach (reWASDCommon.Infrastructure.Enums.GamepadButton button in Enum.GetValues(typeof(reWASDCommon.Infrastructure.Enums.GamepadButton)))
            {
                // The enum sentinels and the mouse stick and mouse scroll entries are skipped here
                // and get no binding from this loop.
                if (button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_EMPTY || button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LAST_ITEM || button.IsMouseStick() || button.IsMouseScroll())
                    continue;

                // Per-button state is reset on each pass. This flag is set true in every branch
                // that builds the binding and reads its activators. When it is still false after
                // the branches, a fallback binding is built further down.
                bool isGamepadButtonAdaptiveTriggerUpdated = false;
                // The rumble values are filled by ReadGamepadRumble through ref parameters. They
                // stay 0 when the button has no rumble.
                uint regRumbleDuration = 0;
                byte regRumbleLeftMotorSpeed = 0;
                byte regRumbleLeftTriggerSpeed = 0;
                byte regRumbleRightMotorSpeed = 0;
                byte regRumbleRightTriggerSpeed = 0;
                bool isGamepadButtonRumbleUpdated = false;

                reWASDConfigJSON_3_0.MaskMask currMask = null;
                bool isMaskInherited = false;
                List<reWASDConfigJSON_3_0.Mapping> mappingListPerShift = null;
                reWASDConfigJSON_3_0.Mapping currButtonSingleActivatorMapping = null;
                reWASDConfigJSON_3_0.Mapping regHardwareMapping = null;

                // Buttons without an entry in GAMEPAD_BUTTON_DESCRIPTIONS are left entirely as
                // they are.
                GamepadButtonDescription gbd = Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, x => x.Button == button);
                if (gbd != null)
                {
                    // These stay empty in this method. They are passed on to the activator readers
                    // and to the fallback activator.
                    string currButtonDescription = "";
                    string currButtonMacro = "";
                    reWASDMapping.BaseRewasdMapping currButtonRemap = null;

                    // Starts as the button's own description. Only the branches that call
                    // ReadButtonHardwareRemap replace it, so stick zone and trigger zone buttons
                    // keep gbd.
                    GamepadButtonDescription currButtonRemapHard = gbd;

                    // The hardware mapping is the first mapping without a Condition whose input
                    // code names this button. Because && short-circuits, Enum.Parse runs only on
                    // unconditioned mappings, and it throws if one of them has an input code that
                    // is not a GamepadButton name.
                    if (mappingList?.Count > 0)
                        regHardwareMapping = mappingList.Find(x => x.Condition == null && button == (reWASDCommon.Infrastructure.Enums.GamepadButton)Enum.Parse(typeof(reWASDCommon.Infrastructure.Enums.GamepadButton), x.Input.Code));

                    // maskList is dereferenced without a null check here, so callers must pass a
                    // list, even an empty one.
                    if (maskList.Count > 0)
                    {
                        // Takes the first mask whose input code parses to this button. Enum.Parse
                        // is applied to each mask in turn until a match is found, so every earlier
                        // mask must carry a valid GamepadButton name.
                        currMask = maskList.Find(x => button == (reWASDCommon.Infrastructure.Enums.GamepadButton)Enum.Parse(typeof(reWASDCommon.Infrastructure.Enums.GamepadButton), x.Input.Code))?.MaskMask;

                        if (currMask != null)
                        {
                            if (mappingList?.Count > 0)
                            {
                                // The per-shift list holds every mapping conditioned on this mask,
                                // including the single activator mapping that is picked out
                                // separately on the next line.
                                mappingListPerShift = mappingList.FindAll(x => x.Condition?.Mask?.Id == currMask.Id);
                                currButtonSingleActivatorMapping = mappingList.Find(x => x.Condition?.Mask?.Id == currMask.Id && x.Condition.Mask.Activator?.Type == reWASDConfigJSON_3_0.ActivatorType.Single);
                            }

                            if (isBindingShiftCollection)
                            {
                                // In a shift collection, a mask listed in currShift's
                                // UnheritableMasks sets isMaskInherited. That leads each branch
                                // below to store NoInheritance instead of reading activators.
                                if (currShift?.UnheritableMasks != null && currShift.UnheritableMasks.Exists(x => x == currMask.Id))
                                    isMaskInherited = true;
                            }
                        }
                    }

                    // This is the button that itself switches this shift layer. Only the single
                    // activator's description is copied into a fresh binding, and isSetChanged is
                    // not touched.
                    if (isBindingShiftCollection && shiftModificators[regBindingShiftModificatorNum].IsGamepad && shiftModificators[regBindingShiftModificatorNum].GamepadButton.Equals(gbd.Button))
                    {
                        // The binding is rebuilt only when the first set button ids agree. When
                        // both sides resolve to null they also compare equal.
                        if (currShift?.Set?[0].ButtonId == currMask?.Set?[0].ButtonId)
                        {
                            if (!string.IsNullOrEmpty(currButtonSingleActivatorMapping?.Description))
                            {
                                bindings[button] = new XBEliteWPF.Infrastructure.KeyBindingsModel.XB.XBBinding(bindings, gbd, currButtonRemapHard);
                                bindings[button].SingleActivator.Description = currButtonSingleActivatorMapping.Description;
                            }
                        }
                    }
                    else if (mappingListPerShift?.Count > 0 || regHardwareMapping != null || isMaskInherited)
                    {
                        // The first group is the range BTN_A to BTN_RIGHT_THUMBSTICK plus BUTTON_9
                        // and BUTTON_10. The two numbered buttons take the plain-button path, and
                        // the range takes the stick zone path.
                        if ((gbd.Button >= reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_A && gbd.Button <= reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_THUMBSTICK) || gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BUTTON_9 || gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BUTTON_10)
                        {
                            if (gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BUTTON_9 || gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BUTTON_10)
                            {
                                // A hardware remap is looked up for the numbered buttons even when
                                // the mask is inherited, so it can still make isSetChanged true
                                // below.
                                currButtonRemapHard = ReadButtonHardwareRemap(gbd, regHardwareMapping);
                                if (isMaskInherited)
                                    currButtonRemap = reWASDMapping.KeyScanCodes.KeyScanCodeV2.NoInheritance;
                                else
                                {
                                    bindings[button] = new XBEliteWPF.Infrastructure.KeyBindingsModel.XB.XBBinding(bindings, gbd, currButtonRemapHard);
                                    isGamepadButtonAdaptiveTriggerUpdated = true;
                                    // The single activator comes from its own mapping, and the
                                    // remaining activators from the whole per-shift list.
                                    ReadGemapadButtonSingleActivator(ref rewasdJson, ref bindings, currButtonSingleActivatorMapping, button, gbd, currButtonMacro);
                                    ReadGamepadButtonOtherActivators(ref rewasdJson, ref bindings, mappingListPerShift, button, gbd);
                                }

                                // Rumble is taken only from the first macro of the single
                                // activator mapping. It is read even when the mask is inherited.
                                if (currButtonSingleActivatorMapping != null && currButtonSingleActivatorMapping.Macros?.Count > 0)
                                {
                                    var rumble = currButtonSingleActivatorMapping.Macros[0].Rumble;
                                    if (rumble != null)
                                    {
                                        isGamepadButtonRumbleUpdated = true;
                                        ReadGamepadRumble(rumble, ref isGamepadButtonRumbleUpdated, ref regRumbleDuration, ref regRumbleLeftMotorSpeed, ref regRumbleRightMotorSpeed, ref regRumbleLeftTriggerSpeed, ref regRumbleRightTriggerSpeed);
                                    }
                                }
                            }

                            // Buttons in the range are read as a stick zone or direction with a
                            // single activator only. No hardware remap is looked up and no other
                            // activators are read.
                            if (gbd.Button >= reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_A && gbd.Button <= reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_THUMBSTICK)
                            {
                                if (isMaskInherited)
                                    currButtonRemap = reWASDMapping.KeyScanCodes.KeyScanCodeV2.NoInheritance;
                                else
                                {
                                    bindings[button] = new XBEliteWPF.Infrastructure.KeyBindingsModel.XB.XBBinding(bindings, gbd, currButtonRemapHard);
                                    isGamepadButtonAdaptiveTriggerUpdated = true;
                                    ReadStickZoneAndDirectionSingleActivator(ref rewasdJson, ref bindings, currButtonSingleActivatorMapping, button, gbd, currButtonMacro, false, false);
                                }

                                // Within the range, rumble is read only for the low, medium and
                                // high zones of either thumbstick.
                                if ((gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_THUMBSTICK_LOW || gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_THUMBSTICK_MED || gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_THUMBSTICK_HIGH || gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_THUMBSTICK_LOW || gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_THUMBSTICK_MED || gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH) && currButtonSingleActivatorMapping != null && currButtonSingleActivatorMapping.Macros?.Count > 0)
                                {
                                    var rumble = currButtonSingleActivatorMapping.Macros[0].Rumble;
                                    if (rumble != null)
                                    {
                                        isGamepadButtonRumbleUpdated = true;
                                        ReadGamepadRumble(rumble, ref isGamepadButtonRumbleUpdated, ref regRumbleDuration, ref regRumbleLeftMotorSpeed, ref regRumbleRightMotorSpeed, ref regRumbleLeftTriggerSpeed, ref regRumbleRightTriggerSpeed);
                                    }
                                }
                            }
                        }
                        //buttons LT/RT--------------------------------------------------------------------------
                        else if ((gbd.Button >= reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER && gbd.Button <= reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER_MED) || gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER_FULL_PULL || gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER_FULL_PULL)
                        {
                            // Plain trigger and full-pull buttons follow the plain-button path:
                            // hardware remap, single activator and the other activators.
                            if (gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER || gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER || gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER_FULL_PULL || gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER_FULL_PULL)
                            {
                                currButtonRemapHard = ReadButtonHardwareRemap(gbd, regHardwareMapping);

                                if (isMaskInherited)
                                    currButtonRemap = reWASDMapping.KeyScanCodes.KeyScanCodeV2.NoInheritance;
                                else
                                {
                                    bindings[button] = new XBEliteWPF.Infrastructure.KeyBindingsModel.XB.XBBinding(bindings, gbd, currButtonRemapHard);
                                    isGamepadButtonAdaptiveTriggerUpdated = true;
                                    ReadGemapadButtonSingleActivator(ref rewasdJson, ref bindings, currButtonSingleActivatorMapping, button, gbd, currButtonMacro);
                                    ReadGamepadButtonOtherActivators(ref rewasdJson, ref bindings, mappingListPerShift, button, gbd);
                                }

                                if (currButtonSingleActivatorMapping != null && currButtonSingleActivatorMapping.Macros?.Count > 0)
                                {
                                    var rumble = currButtonSingleActivatorMapping.Macros[0].Rumble;
                                    if (rumble != null)
                                    {
                                        isGamepadButtonRumbleUpdated = true;
                                        ReadGamepadRumble(rumble, ref isGamepadButtonRumbleUpdated, ref regRumbleDuration, ref regRumbleLeftMotorSpeed, ref regRumbleRightMotorSpeed, ref regRumbleLeftTriggerSpeed, ref regRumbleRightTriggerSpeed);
                                    }
                                }
                            }

                            // Trigger zones are read through the stick zone reader with only a
                            // single activator, and currButtonRemapHard stays gbd.
                            if (gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER_LOW || gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER_MED || gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER_HIGH || gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER_LOW || gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER_MED || gbd.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER_HIGH)
                            {
                                if (isMaskInherited)
                                    currButtonRemap = reWASDMapping.KeyScanCodes.KeyScanCodeV2.NoInheritance;
                                else
                                {
                                    bindings[button] = new XBEliteWPF.Infrastructure.KeyBindingsModel.XB.XBBinding(bindings, gbd, currButtonRemapHard);
                                    isGamepadButtonAdaptiveTriggerUpdated = true;
                                    ReadStickZoneAndDirectionSingleActivator(ref rewasdJson, ref bindings, currButtonSingleActivatorMapping, button, gbd, currButtonMacro, false, false);
                                }

                                if (currButtonSingleActivatorMapping != null && currButtonSingleActivatorMapping.Macros?.Count > 0)
                                {
                                    var rumble = currButtonSingleActivatorMapping.Macros[0].Rumble;
                                    if (rumble != null)
                                    {
                                        isGamepadButtonRumbleUpdated = true;
                                        ReadGamepadRumble(rumble, ref isGamepadButtonRumbleUpdated, ref regRumbleDuration, ref regRumbleLeftMotorSpeed, ref regRumbleRightMotorSpeed, ref regRumbleLeftTriggerSpeed, ref regRumbleRightTriggerSpeed);
                                    }
                                }
                            }
                        }
                        //other buttons--------------------------------------------------------------------------
                        else
                        {
                            // For all remaining buttons, rumble is read first, then the hardware
                            // remap and the activators. The two steps fill separate variables, so
                            // their order does not change the result.
                            if (currButtonSingleActivatorMapping != null && currButtonSingleActivatorMapping.Macros?.Count > 0)
                            {
                                var rumble = currButtonSingleActivatorMapping.Macros[0].Rumble;
                                if (rumble != null)
                                {
                                    isGamepadButtonRumbleUpdated = true;
                                    ReadGamepadRumble(rumble, ref isGamepadButtonRumbleUpdated, ref regRumbleDuration, ref regRumbleLeftMotorSpeed, ref regRumbleRightMotorSpeed, ref regRumbleLeftTriggerSpeed, ref regRumbleRightTriggerSpeed);
                                }
                            }

                            currButtonRemapHard = ReadButtonHardwareRemap(gbd, regHardwareMapping);

                            if (isMaskInherited)
                                currButtonRemap = reWASDMapping.KeyScanCodes.KeyScanCodeV2.NoInheritance;
                            else
                            {
                                bindings[button] = new XBEliteWPF.Infrastructure.KeyBindingsModel.XB.XBBinding(bindings, gbd, currButtonRemapHard);
                                isGamepadButtonAdaptiveTriggerUpdated = true;
                                ReadGemapadButtonSingleActivator(ref rewasdJson, ref bindings, currButtonSingleActivatorMapping, button, gbd, currButtonMacro);
                                ReadGamepadButtonOtherActivators(ref rewasdJson, ref bindings, mappingListPerShift, button, gbd);
                            }
                        }


                        // The button counts as changed when its hardware target differs from
                        // itself, or when rumble was read. It also counts when a binding was built
                        // on this pass and any of its activators has a virtual mapping. The
                        // activator check runs only when this pass built the binding, so a binding
                        // left from before is never inspected.
                        if ((currButtonRemap == null || currButtonRemap == reWASDMapping.KeyScanCodes.KeyScanCodeV2.NoInheritance) && (IsHardwareRemap(gbd, currButtonRemapHard) || (isGamepadButtonAdaptiveTriggerUpdated && bindings[button].IsAnyActivatorVirtualMappingPresent) || isGamepadButtonRumbleUpdated))
                            isSetChanged = true;

                        // When no branch built the binding, for example for an inherited mask, the
                        // fallback single activator carries currButtonRemap (NoInheritance when
                        // inherited) and an empty description.
                        if (!isGamepadButtonAdaptiveTriggerUpdated)
                        {
                            //in case of mask inheritance of the default bindings, the single activator may not exist at this point, so add it manually
                            bindings[button] = new XBEliteWPF.Infrastructure.KeyBindingsModel.XB.XBBinding(bindings, gbd, currButtonRemapHard)
                            {
                                ActivatorXBBindingDictionary =
                                    { [reWASDCommon.Enums.ActivatorType.Single] = new XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB.ActivatorXBBinding(gbd.Button, reWASDCommon.Enums.ActivatorType.Single, null, currButtonRemap, currButtonDescription) }
                            };
                        }

                        // Rumble is applied after the binding is sure to exist. Each local flag is
                        // true only for a speed from 1 to 100, but any speed above 0 is stored.
                        // For example, a left motor speed of 150 is stored while its flag stays
                        // false, and a speed of 0 leaves the activator's earlier value in place.
                        if (isGamepadButtonRumbleUpdated)
                        {
                            bindings[button].SingleActivator.SetIsRumbleLocal(regRumbleLeftMotorSpeed > 0 && regRumbleLeftMotorSpeed <= 100, regRumbleRightMotorSpeed > 0 && regRumbleRightMotorSpeed <= 100, regRumbleLeftTriggerSpeed > 0 && regRumbleLeftTriggerSpeed <= 100, regRumbleRightTriggerSpeed > 0 && regRumbleRightTriggerSpeed <= 100);
                            // Worked case: a duration of 30 becomes 300 when the pause units are
                            // converted, and stays 30 otherwise.
                            bindings[button].SingleActivator.RumbleDuration = isConvertPauseUnitsToMs ? ((uint)regRumbleDuration) * 10 : (uint)regRumbleDuration;

                            if (regRumbleLeftMotorSpeed > 0)
                                bindings[button].SingleActivator.RumbleLeftMotorSpeed = regRumbleLeftMotorSpeed;
                            if (regRumbleRightMotorSpeed > 0)
                                bindings[button].SingleActivator.RumbleRightMotorSpeed = regRumbleRightMotorSpeed;
                            if (regRumbleLeftTriggerSpeed > 0)
                                bindings[button].SingleActivator.RumbleLeftTriggerSpeed = regRumbleLeftTriggerSpeed;
                            if (regRumbleRightTriggerSpeed > 0)
                                bindings[button].SingleActivator.RumbleRightTriggerSpeed = regRumbleRightTriggerSpeed;
                        }
                    }
                }
            }
            // These axis checks look only at input and output codes and ignore Condition, so a
            // mapping conditioned on a mask also triggers them. They run after the button loop and
            // change the stick groups directly.
            if (mappingList?.Count > 0)
            {
                // Both conditions must hold for the same mapping. A left-stick axis input mapped
                // to a NULL output unmaps the whole left stick.
                if (mappingList.Exists(x => (x.Input.Code == reWASDConfigJSON_3_0.ElementCode.LEFT_THUMB_X.ToString() || x.Input.Code == reWASDConfigJSON_3_0.ElementCode.LEFT_THUMB_Y.ToString()) && x.Output.Code == reWASDCommon.Enums.MappingEnum.NULL.ToString()))
                {
                    // Unmapping a stick always counts as a change.
                    bindings.LeftStickDirectionalGroup.Unmap();
                    isSetChanged = true;
                }
                if (mappingList.Exists(x => (x.Input.Code == reWASDConfigJSON_3_0.ElementCode.RIGHT_THUMB_X.ToString() || x.Input.Code == reWASDConfigJSON_3_0.ElementCode.RIGHT_THUMB_Y.ToString()) && x.Output.Code == reWASDCommon.Enums.MappingEnum.NULL.ToString()))
                {
                    bindings.RightStickDirectionalGroup.Unmap();
                    isSetChanged = true;
                }

                // The three Y checks for the left stick run in order, and later matches overwrite
                // earlier ones. Any YDOWN input first inverts up and down. A YDOWN to
                // RIGHT_THUMB_YUP mapping then points up at right stick up and down at right stick
                // down. A YDOWN to RIGHT_THUMB_YDOWN mapping points them at right stick down and
                // up instead.
                if (mappingList.Exists(x => x.Input.Code == reWASDConfigJSON_3_0.ElementCode.LEFT_THUMB_YDOWN.ToString()))
                {
                    bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                    bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                    isSetChanged = true;
                }
                if (mappingList.Exists(x => x.Input.Code == reWASDConfigJSON_3_0.ElementCode.LEFT_THUMB_YDOWN.ToString() && x.Output.Code == reWASDConfigJSON_3_0.ElementCode.RIGHT_THUMB_YUP.ToString()))
                {
                    bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                    bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                    isSetChanged = true;
                }
                if (mappingList.Exists(x => x.Input.Code == reWASDConfigJSON_3_0.ElementCode.LEFT_THUMB_YDOWN.ToString() && x.Output.Code == reWASDConfigJSON_3_0.ElementCode.RIGHT_THUMB_YDOWN.ToString()))
                {
                    bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                    bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                    isSetChanged = true;
                }

                // Same pattern for the left stick X axis. Any XRIGHT input swaps left and right,
                // and outputs on the right stick's XLEFT or XRIGHT then redirect both directions
                // to the right stick, straight or swapped.
                if (mappingList.Exists(x => x.Input.Code == reWASDConfigJSON_3_0.ElementCode.LEFT_THUMB_XRIGHT.ToString()))
                {
                    bindings.LeftStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                    bindings.LeftStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                    isSetChanged = true;
                }
                if (mappingList.Exists(x => x.Input.Code == reWASDConfigJSON_3_0.ElementCode.LEFT_THUMB_XRIGHT.ToString() && x.Output.Code == reWASDConfigJSON_3_0.ElementCode.RIGHT_THUMB_XLEFT.ToString()))
                {
                    bindings.LeftStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                    bindings.LeftStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                    isSetChanged = true;
                }
                if (mappingList.Exists(x => x.Input.Code == reWASDConfigJSON_3_0.ElementCode.LEFT_THUMB_XRIGHT.ToString() && x.Output.Code == reWASDConfigJSON_3_0.ElementCode.RIGHT_THUMB_XRIGHT.ToString()))
                {
                    bindings.LeftStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                    bindings.LeftStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                    isSetChanged = true;
                }

                // The right stick Y checks mirror the left ones and redirect to the left stick for
                // LEFT_THUMB_YUP or LEFT_THUMB_YDOWN outputs.
                if (mappingList.Exists(x => x.Input.Code == reWASDConfigJSON_3_0.ElementCode.RIGHT_THUMB_YDOWN.ToString()))
                {
                    bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                    bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                    isSetChanged = true;
                }
                if (mappingList.Exists(x => x.Input.Code == reWASDConfigJSON_3_0.ElementCode.RIGHT_THUMB_YDOWN.ToString() && x.Output.Code == reWASDConfigJSON_3_0.ElementCode.LEFT_THUMB_YUP.ToString()))
                {
                    bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                    bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                    isSetChanged = true;
                }
                if (mappingList.Exists(x => x.Input.Code == reWASDConfigJSON_3_0.ElementCode.RIGHT_THUMB_YDOWN.ToString() && x.Output.Code == reWASDConfigJSON_3_0.ElementCode.LEFT_THUMB_YDOWN.ToString()))
                {
                    bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                    bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                    isSetChanged = true;
                }

                // The right stick X checks mirror the left ones and redirect to the left stick for
                // LEFT_THUMB_XLEFT or LEFT_THUMB_XRIGHT outputs.
                if (mappingList.Exists(x => x.Input.Code == reWASDConfigJSON_3_0.ElementCode.RIGHT_THUMB_XRIGHT.ToString()))
                {
                    bindings.RightStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                    bindings.RightStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                    isSetChanged = true;
                }
                if (mappingList.Exists(x => x.Input.Code == reWASDConfigJSON_3_0.ElementCode.RIGHT_THUMB_XRIGHT.ToString() && x.Output.Code == reWASDConfigJSON_3_0.ElementCode.LEFT_THUMB_XLEFT.ToString()))
                {
                    bindings.RightStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                    bindings.RightStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                    isSetChanged = true;
                }
                if (mappingList.Exists(x => x.Input.Code == reWASDConfigJSON_3_0.ElementCode.RIGHT_THUMB_XRIGHT.ToString() && x.Output.Code == reWASDConfigJSON_3_0.ElementCode.LEFT_THUMB_XRIGHT.ToString()))
                {
                    bindings.RightStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                    bindings.RightStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                    isSetChanged = true;
                }
            }

            // Three separate hardware elements are fetched for the left stick, right stick and
            // gyro. A null element means that device part gets default values below.
            reWASDConfigJSON_3_0.StickElement regLeftStickElement = GetStickHardware(deviceIndex, ref rewasdJson, reWASDConfigJSON_3_0.StickEnum.Left, isBindingShiftCollection, regBindingShiftModificatorNum);
            reWASDConfigJSON_3_0.StickElement regRightStickElement = GetStickHardware(deviceIndex, ref rewasdJson, reWASDConfigJSON_3_0.StickEnum.Right, isBindingShiftCollection, regBindingShiftModificatorNum);
            reWASDConfigJSON_3_0.StickElement regGyroStickElement = GetStickHardware(deviceIndex, ref rewasdJson, reWASDConfigJSON_3_0.StickEnum.Gyro, isBindingShiftCollection, regBindingShiftModificatorNum);

            //get left stick settings                    
            if (regLeftStickElement != null)
            {
                // Diagonal zones are assigned only when the file has the field, otherwise the
                // current setting is kept.
                if (regLeftStickElement.DiagonalZones != null) { bindings.LeftStickDirectionalGroup.IsDiagonalDirections = (bool)regLeftStickElement.DiagonalZones; }
                // The X sensitivity is accepted only from 1 through 32768. Outside that range the
                // current value is kept, and a value of exactly 13573 is stored without counting
                // as a change.
                if (regLeftStickElement.Sensitivity?.X is long lX)
                {
                    ushort xValue = (ushort)lX;
                    if (xValue > 0 && xValue <= 32768)
                    {
                        bindings.LeftStickDirectionalGroup.XSensitivity = xValue;
                        if (xValue != 13573)
                            isSetChanged = true;
                    }
                }
                if (regLeftStickElement.Sensitivity?.Y is long lY)
                {
                    ushort yValue = (ushort)lY;
                    if (yValue > 0 && yValue <= 32768)
                    {
                        bindings.LeftStickDirectionalGroup.YSensitivity = yValue;
                        if (yValue != 13573)
                            isSetChanged = true;
                    }
                }

                // Rotation is accepted from -45 through 45. A value of 0 is skipped, so an earlier
                // rotation stays in place. Any accepted value is non-zero and so counts as a
                // change.
                if (regLeftStickElement.Rotation is long rotation)
                {
                    if (rotation != 0 && rotation >= -45 && rotation <= 45)
                    {
                        bindings.LeftStickDirectionalGroup.Rotation = (short)rotation;
                        if (bindings.LeftStickDirectionalGroup.Rotation != 0)
                            isSetChanged = true;
                    }
                }

                // The curve from the file is wrapped once and used both for the deadzone test and
                // as the stored sensitivity.
                BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION leftStickDeflection = GetStickDeflection(regLeftStickElement.Curves, reWASDCommon.Infrastructure.Enums.Stick.Left);
                XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE tmpSensitivity = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(leftStickDeflection);
                // When the curve's first point has travel but zero output, that travel becomes the
                // hardware deadzone. For example, a first point with TravelDistance 3000 and
                // NewValue 0 gives XLow 3000 and IsHardwareDeadzone true. Convert.ToUInt16 throws
                // if the travel lies outside 0 to 65535.
                if (tmpSensitivity.HorizontalPoint[0].TravelDistance != 0 && tmpSensitivity.HorizontalPoint[0].NewValue == 0)
                {
                    bindings.LeftStickDirectionalGroup.XLow = Convert.ToUInt16(tmpSensitivity.HorizontalPoint[0].TravelDistance);
                    bindings.LeftStickDirectionalGroup.IsHardwareDeadzone = true;
                    isSetChanged = true;
                }
                // The custom-curve test runs on the raw deflection. The curve is stored either
                // way, and only a custom curve counts as a change.
                if (XBEliteWPF.Utils.XBUtilModel.XBUtils.IsStickCurveDeflectionCustom(ref leftStickDeflection))
                    isSetChanged = true;

                bindings.LeftStickDirectionalGroup.Sensitivity = tmpSensitivity;

                // Convert.ToUInt16 throws on a long outside 0 to 65535. A value from 1 to 100 that
                // differs from the global sensitivity becomes a stick-specific one and turns off
                // the global flag. For example, with global 50, a file value of 50 keeps the
                // global setting and 70 makes it local. Neither case sets isSetChanged.
                if (regLeftStickElement.Mouse?.Sensitivity is long mouseSensitivity)
                {
                    ushort sensitivity = Convert.ToUInt16(mouseSensitivity);
                    if (sensitivity != bindings.LeftStickDirectionalGroup.GlobalMouseSensitivity && sensitivity > 0 && sensitivity <= 100)
                    {
                        bindings.LeftStickDirectionalGroup.MouseSensitivity = sensitivity;
                        bindings.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity = false;
                    }
                }
                // The Y mouse sensitivity follows the same rule on its own. Either axis alone is
                // enough to turn off the global flag.
                if (regLeftStickElement.Mouse?.SensitivityY is long mouseSensitivityY)
                {
                    ushort sensitivityY = Convert.ToUInt16(mouseSensitivityY);
                    if (sensitivityY != bindings.LeftStickDirectionalGroup.GlobalMouseSensitivity && sensitivityY > 0 && sensitivityY <= 100)
                    {
                        bindings.LeftStickDirectionalGroup.MouseSensitivityY = sensitivityY;
                        bindings.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity = false;
                    }
                }
                // Flick sensitivity is accepted from 1 to 2000. None of the flick settings count
                // as a change.
                if (regLeftStickElement.Mouse?.FlickSensitivity is long flickSensitivity)
                {
                    ushort sensitivityFlick = Convert.ToUInt16(flickSensitivity);
                    if (sensitivityFlick > 0 && sensitivityFlick <= 2000)
                        bindings.LeftStickDirectionalGroup.FlickStickSensitivity = sensitivityFlick;
                }
                // Flick duration is accepted from 0 through 1500. Larger values keep the current
                // duration.
                if (regLeftStickElement.Mouse?.FlickDuration is long flickDuration)
                {
                    ushort duration = Convert.ToUInt16(flickDuration);

                    if (duration >= 0 && duration <= 1500)
                        bindings.LeftStickDirectionalGroup.FlickStickDuration = duration;
                }
                // The flick threshold is accepted from 1000 through 32768.
                if (regLeftStickElement.Mouse?.FlickThreshold is long flickThreshold)
                {
                    ushort threshold = Convert.ToUInt16(flickThreshold);
                    if (threshold >= 1000 && threshold <= 32768)
                        bindings.LeftStickDirectionalGroup.FlickStickThreshold = threshold;
                }
                // Flick smoothing is accepted from 1 through 32.
                if (regLeftStickElement.Mouse?.FlickSmoothing is long flickSmoothing)
                {
                    ushort smoothing = Convert.ToUInt16(flickSmoothing);

                    if (smoothing > 0 && flickSmoothing <= 32)
                        bindings.LeftStickDirectionalGroup.MouseFlickSmoothing = smoothing;
                }
            }
            else
            {
                // Without a left stick element, the stick gets the default curve and the fixed
                // 13573 XY sensitivity. This does not count as a change.
                BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION instanceCurveDeflection = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBEliteWPF.Utils.XBUtilModel.XBUtils.SetStickCurveDeflectionDefault(ref instanceCurveDeflection);
                XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE defultSensitivity2 = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(instanceCurveDeflection);

                bindings.LeftStickDirectionalGroup.Sensitivity = defultSensitivity2;

                bindings.LeftStickDirectionalGroup.XSensitivity = 13573;
                bindings.LeftStickDirectionalGroup.YSensitivity = 13573;
            }

            //get right stick settings
            if (regRightStickElement != null)
            {
                // The right stick follows exactly the same field rules, ranges and change
                // conditions as the left stick.
                if (regRightStickElement.DiagonalZones != null) { bindings.RightStickDirectionalGroup.IsDiagonalDirections = (bool)regRightStickElement.DiagonalZones; }
                if (regRightStickElement.Sensitivity?.X is long lX)
                {
                    ushort xValue = (ushort)lX;
                    if (xValue > 0 && xValue <= 32768)
                    {
                        bindings.RightStickDirectionalGroup.XSensitivity = xValue;
                        if (xValue != 13573)
                            isSetChanged = true;
                    }
                }
                if (regRightStickElement.Sensitivity?.Y is long lY)
                {
                    ushort yValue = (ushort)lY;
                    if (yValue > 0 && yValue <= 32768)
                    {
                        bindings.RightStickDirectionalGroup.YSensitivity = yValue;
                        if (yValue != 13573)
                            isSetChanged = true;
                    }
                }
                // Rotation for the right stick follows the same -45 to 45 rule, again skipping 0.
                if (regRightStickElement.Rotation is long rotation)
                {
                    if (rotation != 0 && rotation >= -45 && rotation <= 45)
                    {
                        bindings.RightStickDirectionalGroup.Rotation = (short)rotation;
                        if (bindings.RightStickDirectionalGroup.Rotation != 0)
                            isSetChanged = true;
                    }
                }

                // The right stick's deadzone and custom-curve tests match the left stick's. An
                // accepted deadzone always counts as a change.
                BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION rightStickDeflection = GetStickDeflection(regRightStickElement.Curves, reWASDCommon.Infrastructure.Enums.Stick.Right);
                XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE tmpSensitivity = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(rightStickDeflection);
                if (tmpSensitivity.HorizontalPoint[0].TravelDistance != 0 && tmpSensitivity.HorizontalPoint[0].NewValue == 0)
                {
                    bindings.RightStickDirectionalGroup.XLow = Convert.ToUInt16(tmpSensitivity.HorizontalPoint[0].TravelDistance);
                    bindings.RightStickDirectionalGroup.IsHardwareDeadzone = true;
                    isSetChanged = true;
                }
                if (XBEliteWPF.Utils.XBUtilModel.XBUtils.IsStickCurveDeflectionCustom(ref rightStickDeflection))
                    isSetChanged = true;

                bindings.RightStickDirectionalGroup.Sensitivity = tmpSensitivity;

                // Mouse sensitivity for the right stick is local only when it lies from 1 to 100
                // and differs from the global value.
                if (regRightStickElement.Mouse?.Sensitivity is long mouseSensitivity)
                {
                    ushort sensitivity = Convert.ToUInt16(mouseSensitivity);
                    if (sensitivity != bindings.RightStickDirectionalGroup.GlobalMouseSensitivity && sensitivity > 0 && sensitivity <= 100)
                    {
                        bindings.RightStickDirectionalGroup.MouseSensitivity = sensitivity;
                        bindings.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity = false;
                    }
                }
                if (regRightStickElement.Mouse?.SensitivityY is long mouseSensitivityY)
                {
                    ushort sensitivityY = Convert.ToUInt16(mouseSensitivityY);
                    if (sensitivityY != bindings.RightStickDirectionalGroup.GlobalMouseSensitivity && sensitivityY > 0 && sensitivityY <= 100)
                    {
                        bindings.RightStickDirectionalGroup.MouseSensitivityY = sensitivityY;
                        bindings.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity = false;
                    }
                }
                // The right stick's flick settings use the same ranges as the left stick's and
                // never set isSetChanged.
                if (regRightStickElement.Mouse?.FlickSensitivity is long flickSensitivity)
                {
                    ushort sensitivityFlick = Convert.ToUInt16(flickSensitivity);
                    if (sensitivityFlick > 0 && sensitivityFlick <= 2000)
                        bindings.RightStickDirectionalGroup.FlickStickSensitivity = sensitivityFlick;
                }
                if (regRightStickElement.Mouse?.FlickDuration is long flickDuration)
                {
                    ushort duration = Convert.ToUInt16(flickDuration);

                    if (duration >= 0 && duration <= 1500)
                        bindings.RightStickDirectionalGroup.FlickStickDuration = duration;
                }
                if (regRightStickElement.Mouse?.FlickThreshold is long flickThreshold)
                {
                    ushort threshold = Convert.ToUInt16(flickThreshold);
                    if (threshold >= 1000 && threshold <= 32768)
                        bindings.RightStickDirectionalGroup.FlickStickThreshold = threshold;
                }
                if (regRightStickElement.Mouse?.FlickSmoothing is long flickSmoothing)
                {
                    ushort smoothing = Convert.ToUInt16(flickSmoothing);
                    if (smoothing > 0 && flickSmoothing <= 32)
                        bindings.RightStickDirectionalGroup.MouseFlickSmoothing = smoothing;
                }
            }
            else
            {
                // Without a right stick element, the same defaults as the left stick apply, with
                // no change flagged.
                BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION instanceCurveDeflection = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBEliteWPF.Utils.XBUtilModel.XBUtils.SetStickCurveDeflectionDefault(ref instanceCurveDeflection);
                XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE defultSensitivity2 = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(instanceCurveDeflection);

                bindings.RightStickDirectionalGroup.Sensitivity = defultSensitivity2;

                bindings.RightStickDirectionalGroup.XSensitivity = 13573;
                bindings.RightStickDirectionalGroup.YSensitivity = 13573;
            }

            //get gyro stick settings 
            if (regGyroStickElement != null)
            {
                // The gyro curve sets XLow from a zero-output first point, but without
                // IsHardwareDeadzone. Neither the curve nor the deadzone counts as a change.
                BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION gyroStickDeflection = GetStickDeflection(regGyroStickElement.Curves, reWASDCommon.Infrastructure.Enums.Stick.Gyro);
                XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE tmpSensitivity = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(gyroStickDeflection);
                if (tmpSensitivity.HorizontalPoint[0].TravelDistance != 0 && tmpSensitivity.HorizontalPoint[0].NewValue == 0)
                    bindings.GyroTiltDirectionalGroup.XLow = Convert.ToUInt16(tmpSensitivity.HorizontalPoint[0].TravelDistance);

                bindings.GyroTiltDirectionalGroup.Sensitivity = tmpSensitivity;

                // The gyro group's global flag is not reset at the top of the method, so this only
                // ever turns it off. The sensitivity range rules match the sticks.
                if (regGyroStickElement.Mouse?.Sensitivity is long mouseSensitivity)
                {
                    ushort sensitivity = Convert.ToUInt16(mouseSensitivity);
                    if (sensitivity != bindings.GyroTiltDirectionalGroup.GlobalMouseSensitivity && sensitivity > 0 && sensitivity <= 100)
                    {
                        bindings.GyroTiltDirectionalGroup.MouseSensitivity = sensitivity;
                        bindings.GyroTiltDirectionalGroup.IsUseGlobalMouseSensitivity = false;
                    }
                }
                if (regGyroStickElement.Mouse?.SensitivityY is long mouseSensitivityY)
                {
                    ushort sensitivityY = Convert.ToUInt16(mouseSensitivityY);
                    if (sensitivityY != bindings.GyroTiltDirectionalGroup.GlobalMouseSensitivity && sensitivityY > 0 && sensitivityY <= 100)
                    {
                        bindings.GyroTiltDirectionalGroup.MouseSensitivityY = sensitivityY;
                        bindings.GyroTiltDirectionalGroup.IsUseGlobalMouseSensitivity = false;
                    }
                }
                // Gyro smoothing is accepted from 1 through 32 except 10. A value of exactly 10
                // leaves the current smoothing untouched.
                if (regGyroStickElement.Mouse?.Smoothing is long mouseSmoothing)
                {
                    ushort smoothing = Convert.ToUInt16(mouseSmoothing);
                    if (smoothing != 10 && smoothing > 0 && smoothing <= 32)
                        bindings.GyroTiltDirectionalGroup.MouseSmoothing = smoothing;
                }
            }
            else
            {
                // Without a gyro element, only the gyro default curve is stored. Unlike the
                // sticks, no XY sensitivity is written.
                BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION instanceCurveDeflection = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBEliteWPF.Utils.XBUtilModel.XBUtils.SetGyroCurveDeflectionDefault(ref instanceCurveDeflection);
                XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE defultSensitivity2 = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(instanceCurveDeflection);
                bindings.GyroTiltDirectionalGroup.Sensitivity = defultSensitivity2;
            }

            // Trigger hardware is fetched per side with the same shift parameters as the other
            // lookups.
            reWASDConfigJSON_3_0.TriggerElement regLeftTriggerElement = GetTriggerHardware(deviceIndex, ref rewasdJson, reWASDConfigJSON_3_0.LeftRightEnum.Left, isBindingShiftCollection, regBindingShiftModificatorNum);
            reWASDConfigJSON_3_0.TriggerElement regRightTriggerElement = GetTriggerHardware(deviceIndex, ref rewasdJson, reWASDConfigJSON_3_0.LeftRightEnum.Right, isBindingShiftCollection, regBindingShiftModificatorNum);

            // Adaptive settings are read only when the element carries them. A missing settings
            // object is first created with preset None, so the reader always has a target.
            if (regLeftTriggerElement != null && IsAdaptiveTriggerSettingsPresent(regLeftTriggerElement))
            {
                if (bindings.AdaptiveLeftTriggerSettings == null)
                    bindings.AdaptiveLeftTriggerSettings = new reWASDCommon.Infrastructure.KeyBindingsModel.AdaptiveTriggerSettings(reWASDCommon.Enums.AdaptiveTriggerPreset.None);
                ReadBaseAdaptiveTriggerSettings(regLeftTriggerElement, bindings.AdaptiveLeftTriggerSettings, isBindingShiftCollection);
                // Only settings that end up non-default count as a change.
                if (bindings.AdaptiveLeftTriggerSettings.AdaptiveTriggerSettingsNonDefault())
                    isSetChanged = true;
            }
            if (regRightTriggerElement != null && IsAdaptiveTriggerSettingsPresent(regRightTriggerElement))
            {
                if (bindings.AdaptiveRightTriggerSettings == null)
                    bindings.AdaptiveRightTriggerSettings = new reWASDCommon.Infrastructure.KeyBindingsModel.AdaptiveTriggerSettings(reWASDCommon.Enums.AdaptiveTriggerPreset.None);
                ReadBaseAdaptiveTriggerSettings(regRightTriggerElement, bindings.AdaptiveRightTriggerSettings, isBindingShiftCollection);
                if (bindings.AdaptiveRightTriggerSettings.AdaptiveTriggerSettingsNonDefault())
                    isSetChanged = true;
            }
            // True if any touchpad, button, axis remap, stick or trigger stage above flagged a
            // change.
            return isSetChanged;
        }
    }
}
