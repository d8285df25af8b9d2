/*
 * Fills one device's gamepad part of a binding collection from a parsed version 3.0 config model,
 * and reports whether it found anything beyond the defaults. ReadBaseGamepadBindingCollection
 * works in a fixed order. It reads the touchpad settings first. It then makes one pass over the
 * gamepad buttons, matching single-element masks and mappings to bindings, activators and rumble.
 * Next come whole-stick and per-direction stick remaps from the mapping list, and last the stick,
 * gyro and adaptive trigger hardware settings. Each step that finds a non-default value sets one
 * shared local flag, isTouchPadMappingsPresent; ReadBaseTrackPad also updates it by reference, and
 * it becomes the return value.
 */
using System;
using System.Collections.Generic;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.XBUtilModel;
using XBEliteWPF.Utils.Wrappers;

namespace reWASDCommon.Infrastructure.JSONModel {
    
    
    public partial class ConfigJSON_3_0 {
        /// <summary>
        /// Mutates bindings in place and returns true when it reads a hardware remap, an activator
        /// with a virtual mapping, rumble, a stick unmap or direction remap, or a non-default
        /// sensitivity, rotation, deadzone or curve. A non-default adaptive trigger setting also
        /// counts, and the touchpad reader may set the flag too. maskList must not be null, because
        /// its Count is read without a guard. A null or empty mappingList only skips the
        /// mapping-based steps. currShift is the shift layer's own JSON record and is only used for
        /// shift collections.
        /// </summary>
        private bool ReadBaseGamepadBindingCollection(byte deviceIndex, BaseXBBindingCollection bindings, ShiftModificatorDictionary shiftModificators, ref reWASDConfigJSON_3_0.RewasdJson rewasdJson, ref System.Collections.Generic.List<reWASDConfigJSON_3_0.Mask> maskList, ref System.Collections.Generic.List<reWASDConfigJSON_3_0.Mapping> mappingList, reWASDConfigJSON_3_0.ShiftShift currShift = null) {
            // Decided once up front. The result is used only where the rumble duration is copied
            // to the Single activator near the end of the button loop.
            bool convertPauseUnitsToMs = IsConvertPauseUnitsToMs(ref rewasdJson);
            bool isTouchPadMappingsPresent = false;
            bool isShiftCollection = bindings.IsShiftCollection;
            // For a base collection id keeps this default and is passed to the hardware lookups
            // together with isShiftCollection set to false.
            reWASDCommon.Enums.ShiftModificatorNum id = reWASDCommon.Enums.ShiftModificatorNum.Shift1;
            if (isShiftCollection) {
                // The collection's number is lowered by one before the cast, so a collection
                // numbered 1 reads the enum member whose underlying value is 0. The same id
                // indexes shiftModificators and selects the layer in every hardware lookup below.
                id = (ShiftModificatorNum)(((ShiftXBBindingCollection)bindings).ShiftModificatorNum - 1);
                // A layer switched by a gamepad button cannot be read without its JSON shift
                // record, which supplies the layer's button and its unheritable masks. In that
                // case the method returns false before touching bindings.
                if (shiftModificators[id].IsGamepad && currShift == null) {
                    return false;
                }
            }
            // Both main stick groups start on the global mouse sensitivity. The stick blocks below
            // clear this only when the config holds a valid per-stick value that differs from the
            // global one. The additional stick and gyro groups are not reset here.
            bindings.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity = true;
            bindings.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity = true;
            // Touchpad 1 record for this device and layer. When it exists, ReadBaseTrackPad fills
            // the group and may raise the shared result flag through its ref parameter.
            reWASDConfigJSON_3_0.TouchpadElement touchpad1Hardware = this.GetTouchpadHardware(deviceIndex, ref rewasdJson, 1, isShiftCollection, id);
            if (touchpad1Hardware != null) {
                this.ReadBaseTrackPad(bindings.Touchpad1DirectionalGroup, ref touchpad1Hardware, ref isTouchPadMappingsPresent);
            } else {
                // With no touchpad record, the group gets a blank deflection filled with the
                // physical trackpad default curve. Both axis sensitivities get 13573, the value
                // the stick fallbacks also use and the stick readers treat as unchanged. Nothing
                // in this branch touches the result flag.
                BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION nativeDeflection = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBUtils.SetPhysicalTrackPadCurveDeflectionDefault(ref nativeDeflection);
                XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE nativeDeflectionNProp = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(nativeDeflection);
                bindings.Touchpad1DirectionalGroup.Sensitivity = nativeDeflectionNProp;
                bindings.Touchpad1DirectionalGroup.XSensitivity = 13573;
                bindings.Touchpad1DirectionalGroup.YSensitivity = 13573;
            }

            // Second touchpad, handled the same way as the first: read the record if present,
            // otherwise apply the trackpad default curve and 13573 sensitivities.
            reWASDConfigJSON_3_0.TouchpadElement touchpad2Hardware = this.GetTouchpadHardware(deviceIndex, ref rewasdJson, 2, isShiftCollection, id);
            if (touchpad2Hardware != null) {
                this.ReadBaseTrackPad(bindings.Touchpad2DirectionalGroup, ref touchpad2Hardware, ref isTouchPadMappingsPresent);
            } else {
                BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION nativeDeflection2 = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBUtils.SetPhysicalTrackPadCurveDeflectionDefault(ref nativeDeflection2);
                XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE nativeDeflectionNProp = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(nativeDeflection2);
                bindings.Touchpad2DirectionalGroup.Sensitivity = nativeDeflectionNProp;
                bindings.Touchpad2DirectionalGroup.XSensitivity = 13573;
                bindings.Touchpad2DirectionalGroup.YSensitivity = 13573;
            }

            // One pass per GamepadButton enum value. All per-button locals are declared inside the
            // loop, so rumble values, masks and mappings never carry over from one button to the
            // next.
            foreach (object obj in Enum.GetValues(typeof(reWASDCommon.Infrastructure.Enums.GamepadButton))) {
                reWASDCommon.Infrastructure.Enums.GamepadButton button = (reWASDCommon.Infrastructure.Enums.GamepadButton)obj;
                // The placeholder values BTN_EMPTY and BTN_LAST_ITEM are skipped. So are values
                // the extension methods classify as mouse stick or mouse scroll; those get no
                // binding from this loop.
                if (button != reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_EMPTY && button != reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LAST_ITEM && !XBEliteWPF.Utils.Extensions.GamepadButtonExtensions.IsMouseStick(button) && !XBEliteWPF.Utils.Extensions.GamepadButtonExtensions.IsMouseScroll(button)) {
                    // Rumble accumulators. ReadGamepadRumble fills them, and they are applied to
                    // the Single activator only after the branches below have made sure a binding
                    // exists.
                    bool isRumblePresent = false;
                    uint rumbleDuration = 0U;
                    byte rumbleLeftTriggerSpeed = 0;
                    byte rumbleRightTriggerSpeed = 0;
                    byte rumbleLeftMotorSpeed = 0;
                    byte rumbleRightMotorSpeed = 0;
                    // Records that a binding was built for this button in this pass. It guards the
                    // later reads of bindings[button] and decides whether the fallback binding is
                    // created.
                    bool isTouchPadEnabled = false;
                    reWASDConfigJSON_3_0.MaskMask mask = null;
                    // Set when the button's mask appears in the shift layer's UnheritableMasks.
                    // Such a button gets a NoInheritance mapping instead of its own activators.
                    bool isShiftGamepadMapping = false;
                    List<reWASDConfigJSON_3_0.Mapping> maskMappings = null;
                    reWASDConfigJSON_3_0.Mapping singleMapping = null;
                    reWASDConfigJSON_3_0.Mapping remapMapping = null;
                    // A button with no entry in GAMEPAD_BUTTON_DESCRIPTIONS is skipped entirely,
                    // so the description table limits which buttons this reader can fill.
                    XBEliteWPF.Infrastructure.GamepadButtonDescription gamepadButtonDescription = System.Array.Find<XBEliteWPF.Infrastructure.GamepadButtonDescription>(XBEliteWPF.Infrastructure.GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, (XBEliteWPF.Infrastructure.GamepadButtonDescription x) => x.Button == button);
                    if (gamepadButtonDescription != null) {
                        // Stays empty. It is handed as is to the activator readers and to the
                        // fallback activator.
                        string description = "";
                        // Stays null, or becomes NoInheritance in the unheritable-mask cases. It
                        // is read only for the fallback activator and the result-flag test.
                        XBEliteWPF.Infrastructure.reWASDMapping.BaseRewasdMapping baseRewasdMapping = null;
                        if (mappingList != null && mappingList.Count > 0) {
                            // A hardware remap is a mapping conditioned on the device's button
                            // itself (Condition.Hardware, device ids counted from 1), the form
                            // ReadButtonHardwareRemap reads. Mappings conditioned on a mask are
                            // picked up below through the mask id.
                            remapMapping = mappingList.Find((reWASDConfigJSON_3_0.Mapping x) => x.Condition?.Hardware?.DeviceId == deviceIndex + 1 && x.Condition.Hardware.ButtonId == (long)button);
                        }
                        if (maskList.Count > 0) {
                            // A mask qualifies only if its set holds exactly one element on this
                            // device (ids counted from 1, as the mask writer stores them) and
                            // button. Masks combining several buttons are handled by
                            // other readers, not here.
                            mask = maskList.Find((reWASDConfigJSON_3_0.Mask x) => x.MaskMask?.Set?.Count == 1 && x.MaskMask.Set[0].DeviceId == deviceIndex + 1 && x.MaskMask.Set[0].ButtonId == (long)button).MaskMask;
                            if (mask != null) {
                                if (mappingList != null && mappingList.Count > 0) {
                                    // All mappings conditioned on the mask feed the non-Single
                                    // activators. The first of them whose activator type is Single
                                    // becomes singleMapping, the only source of rumble. With a
                                    // null or empty mapping list both stay null.
                                    maskMappings = mappingList.FindAll((reWASDConfigJSON_3_0.Mapping x) => x.Condition?.Mask?.Id == mask.Id);
                                    singleMapping = mappingList.Find((reWASDConfigJSON_3_0.Mapping x) => x.Condition?.Mask?.Id == mask.Id && x.Condition.Mask.Activator?.Type == reWASDConfigJSON_3_0.ActivatorType.Single);
                                }
                                // Only shift collections check this. A mask listed in the layer's
                                // UnheritableMasks marks the button as blocked from inheriting the
                                // base layer's binding.
                                if (isShiftCollection && currShift?.UnheritableMasks != null && currShift.UnheritableMasks.Exists((long x) => x == mask.Id)) {
                                    isShiftGamepadMapping = true;
                                }
                            }
                        }
                        // Starts as the button itself. ReadButtonHardwareRemap may replace it with
                        // the target of a hardware remap, and IsHardwareRemap later compares the
                        // two to decide whether a remap happened.
                        XBEliteWPF.Infrastructure.GamepadButtonDescription remapedDescription = gamepadButtonDescription;
                        // Inside a shift layer, the button that switches the layer is handled
                        // apart from the others. It gets no activators, remap or rumble, only the
                        // Single mapping's description when there is one.
                        if (isShiftCollection && shiftModificators[id].IsGamepad && object.Equals(shiftModificators[id].GamepadButton, gamepadButtonDescription.Button)) {
                            // Each id is taken from the first element of its Set. A missing record
                            // or Set gives null rather than an exception.
                            long? shiftButtonId = currShift?.Set?[0].ButtonId;
                            long? maskButtonId = mask?.Set?[0].ButtonId;
                            // Lifted comparison of two nullable ids: true when both are null or
                            // both hold the same value. For example, shift button 5 and mask
                            // button 5 pass, while 5 and null do not.
                            if ((shiftButtonId.GetValueOrDefault() == maskButtonId.GetValueOrDefault()) & (shiftButtonId != null == (maskButtonId != null))) {
                                // A binding is created only to carry the description. If the
                                // Single mapping has no description, the layer's own button gets
                                // no binding from this pass.
                                if (!string.IsNullOrEmpty(singleMapping?.Description)) {
                                    bindings[button] = new XBBinding(bindings, gamepadButtonDescription, remapedDescription);
                                    bindings[button].SingleActivator.Description = singleMapping.Description;
                                }
                            }
                        } else {
                            // A button with no mask mappings, no hardware remap and no unheritable
                            // mask is left untouched. So a binding changes only where the file
                            // names that button.
                            if (maskMappings?.Count > 0 || remapMapping != null || isShiftGamepadMapping) {
                                // The path depends on the enum's numeric order. Values 37 to 50
                                // plus BUTTON_9 and BUTTON_10 take the first path, 51 to 58 plus
                                // the two full-pull triggers take the second, and everything else
                                // takes the general path. Renumbering GamepadButton changes which
                                // path a button takes.
                                if ((int)gamepadButtonDescription.Button >= 37 && (int)gamepadButtonDescription.Button <= 50 || gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BUTTON_9 || gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BUTTON_10) {
                                    // BUTTON_9 and BUTTON_10 are read as ordinary buttons:
                                    // hardware remap first, then the Single activator and the
                                    // other activators.
                                    if (gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BUTTON_10 || gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BUTTON_9) {
                                        // Has to run before the binding is constructed, because
                                        // the constructor takes remapedDescription as the
                                        // binding's target.
                                        remapedDescription = this.ReadButtonHardwareRemap(gamepadButtonDescription, remapMapping);
                                        // For an unheritable mask no binding is built here.
                                        // isTouchPadEnabled stays false, and the fallback after
                                        // the branches builds the binding with the NoInheritance
                                        // mapping.
                                        if (isShiftGamepadMapping) {
                                            baseRewasdMapping = KeyScanCodeV2.NoInheritance;
                                        } else {
                                            // The binding is built before the activator readers
                                            // are called with bindings and button.
                                            bindings[button] = new XBBinding(bindings, gamepadButtonDescription, remapedDescription);
                                            isTouchPadEnabled = true;
                                            this.ReadGemapadButtonSingleActivator(ref rewasdJson, ref bindings, singleMapping, button, gamepadButtonDescription, description);
                                            this.ReadGamepadButtonOtherActivators(ref rewasdJson, ref bindings, maskMappings, button, gamepadButtonDescription);
                                        }
                                        // Rumble is taken only from the first macro of the Single
                                        // mapping, and only when that Rumble exists and its Macro
                                        // flag is not true. A Rumble marked as part of the macro
                                        // is not copied to the activator here.
                                        if (singleMapping != null && singleMapping.Macros?.Count > 0) {
                                            reWASDConfigJSON_3_0.Rumble rumble = singleMapping.Macros[0].Rumble;
                                            if (!(rumble != null && rumble.Macro == true) && singleMapping.Macros[0].Rumble != null) {
                                                isRumblePresent = true;
                                                this.ReadGamepadRumble(singleMapping.Macros[0].Rumble, ref isRumblePresent, ref rumbleDuration, ref rumbleLeftMotorSpeed, ref rumbleRightMotorSpeed, ref rumbleLeftTriggerSpeed, ref rumbleRightTriggerSpeed);
                                            }
                                        }
                                    }
                                    // The numeric range itself gets only a zone Single activator
                                    // through ReadStickZoneAndDirectionSingleActivator. It gets no
                                    // hardware remap and no other activators, so
                                    // remapedDescription stays the button itself.
                                    if ((int)gamepadButtonDescription.Button >= 37 && (int)gamepadButtonDescription.Button <= 50) {
                                        if (isShiftGamepadMapping) {
                                            baseRewasdMapping = KeyScanCodeV2.NoInheritance;
                                        } else {
                                            bindings[button] = new XBBinding(bindings, gamepadButtonDescription, remapedDescription);
                                            isTouchPadEnabled = true;
                                            this.ReadStickZoneAndDirectionSingleActivator(ref rewasdJson, ref bindings, singleMapping, button, gamepadButtonDescription, description, false, false);
                                        }
                                        // Within this range, rumble is read only for the six
                                        // thumbstick LOW, MED and HIGH values.
                                        if ((gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_THUMBSTICK_LOW || gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_THUMBSTICK_MED || gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_THUMBSTICK_HIGH || gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_THUMBSTICK_LOW || gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_THUMBSTICK_MED || gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH) && singleMapping != null && singleMapping.Macros?.Count > 0) {
                                            reWASDConfigJSON_3_0.Rumble rumble2 = singleMapping.Macros[0].Rumble;
                                            if (!(rumble2 != null && rumble2.Macro == true) && singleMapping.Macros[0].Rumble != null) {
                                                isRumblePresent = true;
                                                this.ReadGamepadRumble(singleMapping.Macros[0].Rumble, ref isRumblePresent, ref rumbleDuration, ref rumbleLeftMotorSpeed, ref rumbleRightMotorSpeed, ref rumbleLeftTriggerSpeed, ref rumbleRightTriggerSpeed);
                                            }
                                        }
                                    }
                                } else if ((int)gamepadButtonDescription.Button >= 51 && (int)gamepadButtonDescription.Button <= 58 || gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER_FULL_PULL || gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER_FULL_PULL) {
                                    // The main trigger and full-pull trigger buttons are read like
                                    // ordinary buttons, with a hardware remap and all activators.
                                    if (gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER || gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER || gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER_FULL_PULL || gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER_FULL_PULL) {
                                        // As in the BUTTON_9 case, the remap target is resolved
                                        // before the binding is built.
                                        remapedDescription = this.ReadButtonHardwareRemap(gamepadButtonDescription, remapMapping);
                                        if (isShiftGamepadMapping) {
                                            baseRewasdMapping = KeyScanCodeV2.NoInheritance;
                                        } else {
                                            bindings[button] = new XBBinding(bindings, gamepadButtonDescription, remapedDescription);
                                            isTouchPadEnabled = true;
                                            this.ReadGemapadButtonSingleActivator(ref rewasdJson, ref bindings, singleMapping, button, gamepadButtonDescription, description);
                                            this.ReadGamepadButtonOtherActivators(ref rewasdJson, ref bindings, maskMappings, button, gamepadButtonDescription);
                                        }
                                        if (singleMapping != null && singleMapping.Macros?.Count > 0) {
                                            reWASDConfigJSON_3_0.Rumble rumble3 = singleMapping.Macros[0].Rumble;
                                            if (!(rumble3 != null && rumble3.Macro == true) && singleMapping.Macros[0].Rumble != null) {
                                                isRumblePresent = true;
                                                this.ReadGamepadRumble(singleMapping.Macros[0].Rumble, ref isRumblePresent, ref rumbleDuration, ref rumbleLeftMotorSpeed, ref rumbleRightMotorSpeed, ref rumbleLeftTriggerSpeed, ref rumbleRightTriggerSpeed);
                                            }
                                        }
                                    }
                                    // The trigger LOW, MED and HIGH values get only the zone
                                    // Single activator. Any value in this range that matches
                                    // neither test builds no binding here and gets the fallback
                                    // binding further down.
                                    if (gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER_LOW || gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER_MED || gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER_HIGH || gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER_LOW || gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER_MED || gamepadButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER_HIGH) {
                                        if (isShiftGamepadMapping) {
                                            baseRewasdMapping = KeyScanCodeV2.NoInheritance;
                                        } else {
                                            bindings[button] = new XBBinding(bindings, gamepadButtonDescription, remapedDescription);
                                            isTouchPadEnabled = true;
                                            this.ReadStickZoneAndDirectionSingleActivator(ref rewasdJson, ref bindings, singleMapping, button, gamepadButtonDescription, description, false, false);
                                        }
                                        if (singleMapping != null && singleMapping.Macros?.Count > 0) {
                                            reWASDConfigJSON_3_0.Rumble rumble4 = singleMapping.Macros[0].Rumble;
                                            if (!(rumble4 != null && rumble4.Macro == true) && singleMapping.Macros[0].Rumble != null) {
                                                isRumblePresent = true;
                                                this.ReadGamepadRumble(singleMapping.Macros[0].Rumble, ref isRumblePresent, ref rumbleDuration, ref rumbleLeftMotorSpeed, ref rumbleRightMotorSpeed, ref rumbleLeftTriggerSpeed, ref rumbleRightTriggerSpeed);
                                            }
                                        }
                                    }
                                } else {
                                    // General path. Rumble is collected before the remap and the
                                    // binding, but it is still applied only after the binding
                                    // exists.
                                    if (singleMapping != null && singleMapping.Macros?.Count > 0) {
                                        reWASDConfigJSON_3_0.Rumble rumble5 = singleMapping.Macros[0].Rumble;
                                        if (!(rumble5 != null && rumble5.Macro == true) && singleMapping.Macros[0].Rumble != null) {
                                            isRumblePresent = true;
                                            this.ReadGamepadRumble(singleMapping.Macros[0].Rumble, ref isRumblePresent, ref rumbleDuration, ref rumbleLeftMotorSpeed, ref rumbleRightMotorSpeed, ref rumbleLeftTriggerSpeed, ref rumbleRightTriggerSpeed);
                                        }
                                    }
                                    // Hardware remap, then the Single activator and the other
                                    // activators, in the same order as the BUTTON_9 case.
                                    remapedDescription = this.ReadButtonHardwareRemap(gamepadButtonDescription, remapMapping);
                                    if (isShiftGamepadMapping) {
                                        baseRewasdMapping = KeyScanCodeV2.NoInheritance;
                                    } else {
                                        bindings[button] = new XBBinding(bindings, gamepadButtonDescription, remapedDescription);
                                        isTouchPadEnabled = true;
                                        this.ReadGemapadButtonSingleActivator(ref rewasdJson, ref bindings, singleMapping, button, gamepadButtonDescription, description);
                                        this.ReadGamepadButtonOtherActivators(ref rewasdJson, ref bindings, maskMappings, button, gamepadButtonDescription);
                                    }
                                }
                                // The result flag is raised for a remap whose target differs from
                                // the button, for a binding built in this pass that has any
                                // virtual mapping, or for rumble. A NoInheritance mapping alone
                                // does not raise it. bindings[button] is read only when
                                // isTouchPadEnabled shows the binding was built in this pass.
                                if ((baseRewasdMapping != null && !object.ReferenceEquals(baseRewasdMapping, KeyScanCodeV2.NoInheritance)) || this.IsHardwareRemap(gamepadButtonDescription, remapedDescription) || (isTouchPadEnabled && bindings[button].IsAnyActivatorVirtualMappingPresent) || isRumblePresent) {
                                    isTouchPadMappingsPresent = true;
                                }
                                // Fallback for buttons where no branch built a binding. Its Single
                                // activator carries no macro and carries baseRewasdMapping, which
                                // is NoInheritance for unheritable masks.
                                if (!isTouchPadEnabled) {
                                    bindings[button] = new XBBinding(bindings, gamepadButtonDescription, remapedDescription)
                                    {
                                        ActivatorXBBindingDictionary = 
                                        {
                                            [reWASDCommon.Enums.ActivatorType.Single] = new ActivatorXBBinding(gamepadButtonDescription.Button, reWASDCommon.Enums.ActivatorType.Single, (MacroSequence)null, baseRewasdMapping, description)
                                        }
                                    };
                                }
                                if (isRumblePresent) {
                                    // Each local rumble flag is true only for a speed from 1 to
                                    // 100. For example, left motor 40 and right motor 0 give true
                                    // for the left motor and false for the right.
                                    bindings[button].SingleActivator.SetIsRumbleLocal(rumbleLeftMotorSpeed > 0 && rumbleLeftMotorSpeed <= 100, rumbleRightMotorSpeed > 0 && rumbleRightMotorSpeed <= 100, rumbleLeftTriggerSpeed > 0 && rumbleLeftTriggerSpeed <= 100, rumbleRightTriggerSpeed > 0 && rumbleRightTriggerSpeed <= 100);
                                    // Stored durations are multiplied by 10 when
                                    // convertPauseUnitsToMs holds, so a stored 25 becomes 250.
                                    // Otherwise the value is copied unchanged.
                                    bindings[button].SingleActivator.RumbleDuration = (convertPauseUnitsToMs ? (rumbleDuration * 10U) : rumbleDuration);
                                    // A speed of 0 is not written, so the activator keeps its own
                                    // value for that motor or trigger.
                                    if (rumbleLeftMotorSpeed > 0) {
                                        bindings[button].SingleActivator.RumbleLeftMotorSpeed = rumbleLeftMotorSpeed;
                                    }
                                    if (rumbleRightMotorSpeed > 0) {
                                        bindings[button].SingleActivator.RumbleRightMotorSpeed = rumbleRightMotorSpeed;
                                    }
                                    if (rumbleLeftTriggerSpeed > 0) {
                                        bindings[button].SingleActivator.RumbleLeftTriggerSpeed = rumbleLeftTriggerSpeed;
                                    }
                                    if (rumbleRightTriggerSpeed > 0) {
                                        bindings[button].SingleActivator.RumbleRightTriggerSpeed = rumbleRightTriggerSpeed;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Stick-level mappings. These compare Source.DeviceId with deviceIndex as given. The
            // checks run in sequence, so a later match overwrites RemapedTo values that an earlier
            // one set on the same group.
            if (mappingList != null && mappingList.Count > 0) {
                // A whole stick is unmapped only when the device has both a disabled mapping on
                // that stick's element and a disabled mapping with no element at all. Either one
                // alone does nothing.
                if (mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && ("stick-left" == x.Source?.Element) && (x.Action?.IsDisabled == true)) && mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && x.Source?.Element == null && (x.Action?.IsDisabled == true))) {
                    // Unmapping a stick also raises the result flag.
                    bindings.LeftStickDirectionalGroup.Unmap();
                    isTouchPadMappingsPresent = true;
                }
                // The same two-part test, for the right stick.
                if (mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && ("stick-right" == x.Source?.Element) && (x.Action?.IsDisabled == true)) && mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && x.Source?.Element == null && (x.Action?.IsDisabled == true))) {
                    bindings.RightStickDirectionalGroup.Unmap();
                    isTouchPadMappingsPresent = true;
                }
                // The same two-part test, for the additional stick.
                if (mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && ("stick-additional" == x.Source?.Element) && (x.Action?.IsDisabled == true)) && mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && x.Source?.Element == null && (x.Action?.IsDisabled == true))) {
                    bindings.AdditionalStickDirectionalGroup.Unmap();
                    isTouchPadMappingsPresent = true;
                }
                // A disabled left-up mapping inverts the left stick's vertical axis: up is
                // remapped to down and down to up.
                if (mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && (reWASDConfigJSON_3_0.Element.StickLeftUp == x.Source?.ItemElement) && (x.Action?.IsDisabled == true))) {
                    bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                    bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                    isTouchPadMappingsPresent = true;
                }
                // A left-up mapping whose action targets the right stick's element makes the left
                // stick's vertical directions follow the right stick with the same orientation. If
                // the inversion above also matched, this assignment wins.
                if (mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && (reWASDConfigJSON_3_0.Element.StickLeftUp == x.Source?.ItemElement) && (x.Action?.IsDisabled == false) && ("stick-right" == x.Action?.Element?.StickRight?.Element))) {
                    bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                    bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                    isTouchPadMappingsPresent = true;
                }
                // A right-down source with a right-stick action also sets the left stick's
                // vertical directions to the right stick's, but inverted. Being later, it
                // overrides the two checks above.
                if (mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && (reWASDConfigJSON_3_0.Element.StickRightDown == x.Source?.ItemElement) && (x.Action?.IsDisabled == false) && ("stick-right" == x.Action?.Element?.StickRight?.Element))) {
                    bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                    bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                    isTouchPadMappingsPresent = true;
                }
                // Horizontal counterparts for the left stick. A disabled left inverts, a left
                // source with a right-stick action keeps orientation, and a right-right source
                // with a right-stick action inverts.
                if (mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && (reWASDConfigJSON_3_0.Element.StickLeftLeft == x.Source?.ItemElement) && (x.Action?.IsDisabled == true))) {
                    bindings.LeftStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                    bindings.LeftStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                    isTouchPadMappingsPresent = true;
                }
                if (mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && (reWASDConfigJSON_3_0.Element.StickLeftLeft == x.Source?.ItemElement) && (x.Action?.IsDisabled == false) && ("stick-right" == x.Action?.Element?.StickRight?.Element))) {
                    bindings.LeftStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                    bindings.LeftStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                    isTouchPadMappingsPresent = true;
                }
                if (mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && (reWASDConfigJSON_3_0.Element.StickRightRight == x.Source?.ItemElement) && (x.Action?.IsDisabled == false) && ("stick-right" == x.Action?.Element?.StickRight?.Element))) {
                    bindings.LeftStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                    bindings.LeftStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                    isTouchPadMappingsPresent = true;
                }
                // Right stick group, with the same pattern mirrored. A disabled source inverts the
                // axis, while actions that target the left stick's element redirect it to the left
                // stick's directions.
                if (mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && (reWASDConfigJSON_3_0.Element.StickRightUp == x.Source?.ItemElement) && (x.Action?.IsDisabled == true))) {
                    bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                    bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                    isTouchPadMappingsPresent = true;
                }
                if (mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && (reWASDConfigJSON_3_0.Element.StickRightUp == x.Source?.ItemElement) && (x.Action?.IsDisabled == false) && ("stick-left" == x.Action?.Element?.StickLeft?.Element))) {
                    bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                    bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                    isTouchPadMappingsPresent = true;
                }
                if (mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && (reWASDConfigJSON_3_0.Element.StickLeftDown == x.Source?.ItemElement) && (x.Action?.IsDisabled == false) && ("stick-left" == x.Action?.Element?.StickLeft?.Element))) {
                    bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                    bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                    isTouchPadMappingsPresent = true;
                }
                if (mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && (reWASDConfigJSON_3_0.Element.StickRightLeft == x.Source?.ItemElement) && (x.Action?.IsDisabled == true))) {
                    bindings.RightStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                    bindings.RightStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                    isTouchPadMappingsPresent = true;
                }
                if (mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && (reWASDConfigJSON_3_0.Element.StickRightLeft == x.Source?.ItemElement) && (x.Action?.IsDisabled == false) && ("stick-left" == x.Action?.Element?.StickLeft?.Element))) {
                    bindings.RightStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                    bindings.RightStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                    isTouchPadMappingsPresent = true;
                }
                if (mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && (reWASDConfigJSON_3_0.Element.StickLeftRight == x.Source?.ItemElement) && (x.Action?.IsDisabled == false) && ("stick-left" == x.Action?.Element?.StickLeft?.Element))) {
                    bindings.RightStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                    bindings.RightStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                    isTouchPadMappingsPresent = true;
                }
                // The additional stick group reacts to a left-up source whose action targets the
                // additional stick's element. Its own up and down are then swapped.
                if (mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && (reWASDConfigJSON_3_0.Element.StickLeftUp == x.Source?.ItemElement) && (x.Action?.IsDisabled == false) && ("stick-additional" == x.Action?.Element?.StickAdditional?.Element))) {
                    bindings.AdditionalStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.AdditionalStickDown;
                    bindings.AdditionalStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.AdditionalStickUp;
                    isTouchPadMappingsPresent = true;
                }
                // Horizontal counterpart for the additional stick: its left and right are swapped.
                if (mappingList.Exists((reWASDConfigJSON_3_0.Mapping x) => x.Source?.DeviceId == deviceIndex && (reWASDConfigJSON_3_0.Element.StickLeftLeft == x.Source?.ItemElement) && (x.Action?.IsDisabled == false) && ("stick-additional" == x.Action?.Element?.StickAdditional?.Element))) {
                    bindings.AdditionalStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.AdditionalStickRight;
                    bindings.AdditionalStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.AdditionalStickLeft;
                    isTouchPadMappingsPresent = true;
                }
            }
            // Hardware records for the three sticks and the gyro, for this device and layer. A
            // null record sends that group to its default branch.
            reWASDConfigJSON_3_0.StickElement leftStickHardware = this.GetStickHardware(deviceIndex, ref rewasdJson, reWASDConfigJSON_3_0.StickEnum.Left, isShiftCollection, id, false);
            reWASDConfigJSON_3_0.StickElement rightStickHardware = this.GetStickHardware(deviceIndex, ref rewasdJson, reWASDConfigJSON_3_0.StickEnum.Right, isShiftCollection, id, false);
            reWASDConfigJSON_3_0.StickElement additionalStickHardware = this.GetStickHardware(deviceIndex, ref rewasdJson, reWASDConfigJSON_3_0.StickEnum.Additional, isShiftCollection, id, false);
            reWASDConfigJSON_3_0.StickElement gyroHardware = this.GetStickHardware(deviceIndex, ref rewasdJson, reWASDConfigJSON_3_0.StickEnum.Gyro, isShiftCollection, id, false);
            if (leftStickHardware != null) {
                // DiagonalZones overwrites the group only when the key is present in the record.
                bool? diagonalZones = leftStickHardware.DiagonalZones;
                if (diagonalZones != null) {
                    bindings.LeftStickDirectionalGroup.IsDiagonalDirections = diagonalZones.GetValueOrDefault();
                }
                // X sensitivity is narrowed to ushort before the range test and kept only from 1
                // to 32768. A 0 or a missing key leaves the group's value. Only a value other than
                // 13573 raises the result flag.
                long? value = leftStickHardware.Sensitivity?.X;
                if (value != null) {
                    long xValue = value.GetValueOrDefault();
                    ushort xSensitivity = (ushort)xValue;
                    if (xSensitivity > 0 && xSensitivity <= 32768) {
                        bindings.LeftStickDirectionalGroup.XSensitivity = xSensitivity;
                        if (xSensitivity != 13573) {
                            isTouchPadMappingsPresent = true;
                        }
                    }
                }
                // Y sensitivity follows the same rules as X.
                value = leftStickHardware.Sensitivity?.Y;
                if (value != null) {
                    long yValue = value.GetValueOrDefault();
                    ushort ySensitivity = (ushort)yValue;
                    if (ySensitivity > 0 && ySensitivity <= 32768) {
                        bindings.LeftStickDirectionalGroup.YSensitivity = ySensitivity;
                        if (ySensitivity != 13573) {
                            isTouchPadMappingsPresent = true;
                        }
                    }
                }
                // Rotation is kept only when it is non-zero and between -45 and 45. A 0 is
                // skipped, so the group keeps its previous rotation.
                value = leftStickHardware.Rotation;
                if (value != null) {
                    long rotation = value.GetValueOrDefault();
                    if (rotation != 0L && rotation >= -45L && rotation <= 45L) {
                        bindings.LeftStickDirectionalGroup.Rotation = (short)rotation;
                        if (bindings.LeftStickDirectionalGroup.Rotation != 0) {
                            isTouchPadMappingsPresent = true;
                        }
                    }
                }
                // The record's curve becomes the group's Sensitivity. A first horizontal point
                // with a travel distance but an output of 0 is treated as a deadzone:
                // TravelDistance 2500 with NewValue 0 sets XLow to 2500 and IsHardwareDeadzone.
                BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION leftDeflection = GetStickDeflection(leftStickHardware.Curves, reWASDCommon.Infrastructure.Enums.Stick.Left);
                XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE leftDeflectionNProp = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(leftDeflection);
                if (leftDeflectionNProp.HorizontalPoint[0].TravelDistance != 0 && leftDeflectionNProp.HorizontalPoint[0].NewValue == 0) {
                    // Convert.ToUInt16 throws OverflowException for a travel distance outside the
                    // ushort range.
                    bindings.LeftStickDirectionalGroup.XLow = Convert.ToUInt16(leftDeflectionNProp.HorizontalPoint[0].TravelDistance);
                    bindings.LeftStickDirectionalGroup.IsHardwareDeadzone = true;
                    isTouchPadMappingsPresent = true;
                }
                // A curve that IsStickCurveDeflectionCustom reports as custom also raises the
                // result flag.
                if (XBUtils.IsStickCurveDeflectionCustom(ref leftDeflection)) {
                    isTouchPadMappingsPresent = true;
                }
                // Assigned even when neither check fired, so the group always ends up with the
                // curve from the record.
                bindings.LeftStickDirectionalGroup.Sensitivity = leftDeflectionNProp;
                // Kept only from 1 to 100 and when it differs from the group's global value, in
                // which case the group stops using the global setting. Convert.ToUInt16 throws
                // OverflowException for values below 0 or above 65535 before the range test runs.
                // Mouse and flick values never raise the result flag.
                value = leftStickHardware.Mouse?.Sensitivity;
                if (value != null) {
                    long mouseValue = value.GetValueOrDefault();
                    ushort mouseSensitivity = Convert.ToUInt16(mouseValue);
                    if (mouseSensitivity != bindings.LeftStickDirectionalGroup.GlobalMouseSensitivity && mouseSensitivity > 0 && mouseSensitivity <= 100) {
                        bindings.LeftStickDirectionalGroup.MouseSensitivity = mouseSensitivity;
                        bindings.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity = false;
                    }
                }
                // The Y value clears the same global flag, so either axis alone switches the group
                // to its own mouse values.
                value = leftStickHardware.Mouse?.SensitivityY;
                if (value != null) {
                    long mouseYValue = value.GetValueOrDefault();
                    ushort mouseSensitivityY = Convert.ToUInt16(mouseYValue);
                    if (mouseSensitivityY != bindings.LeftStickDirectionalGroup.GlobalMouseSensitivity && mouseSensitivityY > 0 && mouseSensitivityY <= 100) {
                        bindings.LeftStickDirectionalGroup.MouseSensitivityY = mouseSensitivityY;
                        bindings.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity = false;
                    }
                }
                // Flick settings are each copied only within a range: sensitivity 1 to 2000,
                // duration up to 1500, threshold 1000 to 32768, smoothing 1 to 32.
                value = leftStickHardware.Mouse?.FlickSensitivity;
                if (value != null) {
                    long flickSensitivityValue = value.GetValueOrDefault();
                    ushort flickSensitivity = Convert.ToUInt16(flickSensitivityValue);
                    if (flickSensitivity > 0 && flickSensitivity <= 2000) {
                        bindings.LeftStickDirectionalGroup.FlickStickSensitivity = flickSensitivity;
                    }
                }
                value = leftStickHardware.Mouse?.FlickDuration;
                if (value != null) {
                    long flickDurationValue = value.GetValueOrDefault();
                    ushort flickDuration = Convert.ToUInt16(flickDurationValue);
                    if (flickDuration >= 0 && flickDuration <= 1500) {
                        bindings.LeftStickDirectionalGroup.FlickStickDuration = flickDuration;
                    }
                }
                value = leftStickHardware.Mouse?.FlickThreshold;
                if (value != null) {
                    long flickThresholdValue = value.GetValueOrDefault();
                    ushort flickThreshold = Convert.ToUInt16(flickThresholdValue);
                    if (flickThreshold >= 1000 && flickThreshold <= 32768) {
                        bindings.LeftStickDirectionalGroup.FlickStickThreshold = flickThreshold;
                    }
                }
                value = leftStickHardware.Mouse?.FlickSmoothing;
                if (value != null) {
                    long flickSmoothingValue = value.GetValueOrDefault();
                    ushort flickSmoothing = Convert.ToUInt16(flickSmoothingValue);
                    // The smoothing upper bound is tested on the original long value, and the
                    // lower bound on the narrowed one.
                    if (flickSmoothing > 0 && flickSmoothingValue <= 32L) {
                        bindings.LeftStickDirectionalGroup.MouseFlickSmoothing = flickSmoothing;
                    }
                }
            } else {
                // No left stick record: the default stick curve and 13573 for both axes. The
                // result flag is untouched.
                BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION nativeDeflection4 = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBUtils.SetStickCurveDeflectionDefault(ref nativeDeflection4);
                XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE nativeDeflectionNProp = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(nativeDeflection4);
                bindings.LeftStickDirectionalGroup.Sensitivity = nativeDeflectionNProp;
                bindings.LeftStickDirectionalGroup.XSensitivity = 13573;
                bindings.LeftStickDirectionalGroup.YSensitivity = 13573;
            }
            // Right stick, read with exactly the same steps, ranges and flag rules as the left
            // stick.
            if (rightStickHardware != null) {
                bool? diagonalZones = rightStickHardware.DiagonalZones;
                if (diagonalZones != null) {
                    bindings.RightStickDirectionalGroup.IsDiagonalDirections = diagonalZones.GetValueOrDefault();
                }
                long? value = rightStickHardware.Sensitivity?.X;
                if (value != null) {
                    long xValue = value.GetValueOrDefault();
                    ushort xSensitivity = (ushort)xValue;
                    if (xSensitivity > 0 && xSensitivity <= 32768) {
                        bindings.RightStickDirectionalGroup.XSensitivity = xSensitivity;
                        if (xSensitivity != 13573) {
                            isTouchPadMappingsPresent = true;
                        }
                    }
                }
                value = rightStickHardware.Sensitivity?.Y;
                if (value != null) {
                    long yValue = value.GetValueOrDefault();
                    ushort ySensitivity = (ushort)yValue;
                    if (ySensitivity > 0 && ySensitivity <= 32768) {
                        bindings.RightStickDirectionalGroup.YSensitivity = ySensitivity;
                        if (ySensitivity != 13573) {
                            isTouchPadMappingsPresent = true;
                        }
                    }
                }
                value = rightStickHardware.Rotation;
                if (value != null) {
                    long rotation = value.GetValueOrDefault();
                    if (rotation != 0L && rotation >= -45L && rotation <= 45L) {
                        bindings.RightStickDirectionalGroup.Rotation = (short)rotation;
                        if (bindings.RightStickDirectionalGroup.Rotation != 0) {
                            isTouchPadMappingsPresent = true;
                        }
                    }
                }
                // The deadzone and custom-curve checks work as they do for the left stick.
                BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION rightDeflection = GetStickDeflection(rightStickHardware.Curves, reWASDCommon.Infrastructure.Enums.Stick.Right);
                XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE rightDeflectionNProp = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(rightDeflection);
                if (rightDeflectionNProp.HorizontalPoint[0].TravelDistance != 0 && rightDeflectionNProp.HorizontalPoint[0].NewValue == 0) {
                    bindings.RightStickDirectionalGroup.XLow = Convert.ToUInt16(rightDeflectionNProp.HorizontalPoint[0].TravelDistance);
                    bindings.RightStickDirectionalGroup.IsHardwareDeadzone = true;
                    isTouchPadMappingsPresent = true;
                }
                if (XBUtils.IsStickCurveDeflectionCustom(ref rightDeflection)) {
                    isTouchPadMappingsPresent = true;
                }
                bindings.RightStickDirectionalGroup.Sensitivity = rightDeflectionNProp;
                // Mouse and flick values use the same ranges as the left stick and leave the
                // result flag unchanged.
                value = rightStickHardware.Mouse?.Sensitivity;
                if (value != null) {
                    long mouseValue = value.GetValueOrDefault();
                    ushort mouseSensitivity = Convert.ToUInt16(mouseValue);
                    if (mouseSensitivity != bindings.RightStickDirectionalGroup.GlobalMouseSensitivity && mouseSensitivity > 0 && mouseSensitivity <= 100) {
                        bindings.RightStickDirectionalGroup.MouseSensitivity = mouseSensitivity;
                        bindings.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity = false;
                    }
                }
                value = rightStickHardware.Mouse?.SensitivityY;
                if (value != null) {
                    long mouseYValue = value.GetValueOrDefault();
                    ushort mouseSensitivityY = Convert.ToUInt16(mouseYValue);
                    if (mouseSensitivityY != bindings.RightStickDirectionalGroup.GlobalMouseSensitivity && mouseSensitivityY > 0 && mouseSensitivityY <= 100) {
                        bindings.RightStickDirectionalGroup.MouseSensitivityY = mouseSensitivityY;
                        bindings.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity = false;
                    }
                }
                value = rightStickHardware.Mouse?.FlickSensitivity;
                if (value != null) {
                    long flickSensitivityValue = value.GetValueOrDefault();
                    ushort flickSensitivity = Convert.ToUInt16(flickSensitivityValue);
                    if (flickSensitivity > 0 && flickSensitivity <= 2000) {
                        bindings.RightStickDirectionalGroup.FlickStickSensitivity = flickSensitivity;
                    }
                }
                value = rightStickHardware.Mouse?.FlickDuration;
                if (value != null) {
                    long flickDurationValue = value.GetValueOrDefault();
                    ushort flickDuration = Convert.ToUInt16(flickDurationValue);
                    if (flickDuration >= 0 && flickDuration <= 1500) {
                        bindings.RightStickDirectionalGroup.FlickStickDuration = flickDuration;
                    }
                }
                value = rightStickHardware.Mouse?.FlickThreshold;
                if (value != null) {
                    long flickThresholdValue = value.GetValueOrDefault();
                    ushort flickThreshold = Convert.ToUInt16(flickThresholdValue);
                    if (flickThreshold >= 1000 && flickThreshold <= 32768) {
                        bindings.RightStickDirectionalGroup.FlickStickThreshold = flickThreshold;
                    }
                }
                value = rightStickHardware.Mouse?.FlickSmoothing;
                if (value != null) {
                    long flickSmoothingValue = value.GetValueOrDefault();
                    ushort flickSmoothing = Convert.ToUInt16(flickSmoothingValue);
                    if (flickSmoothing > 0 && flickSmoothingValue <= 32L) {
                        bindings.RightStickDirectionalGroup.MouseFlickSmoothing = flickSmoothing;
                    }
                }
            } else {
                // No right stick record: the same defaults as for the left stick.
                BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION nativeDeflection6 = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBUtils.SetStickCurveDeflectionDefault(ref nativeDeflection6);
                XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE nativeDeflectionNProp = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(nativeDeflection6);
                bindings.RightStickDirectionalGroup.Sensitivity = nativeDeflectionNProp;
                bindings.RightStickDirectionalGroup.XSensitivity = 13573;
                bindings.RightStickDirectionalGroup.YSensitivity = 13573;
            }
            if (additionalStickHardware != null) {
                // Native mode is read first. When it is on, every other additional-stick setting,
                // the curve included, is skipped and the group keeps its current values.
                bool? nativeMode = additionalStickHardware.NativeMode;
                if (nativeMode != null) {
                    bindings.AdditionalStickDirectionalGroup.IsNativeMode = nativeMode.GetValueOrDefault();
                }
                if (!bindings.AdditionalStickDirectionalGroup.IsNativeMode) {
                    bool? diagonalZones = additionalStickHardware.DiagonalZones;
                    if (diagonalZones != null) {
                        bindings.AdditionalStickDirectionalGroup.IsDiagonalDirections = diagonalZones.GetValueOrDefault();
                    }
                    // Outside native mode, the additional stick follows the left stick's rules for
                    // sensitivity, rotation, deadzone, curve, mouse and flick settings.
                    long? value = additionalStickHardware.Sensitivity?.X;
                    if (value != null) {
                        long xValue = value.GetValueOrDefault();
                        ushort xSensitivity = (ushort)xValue;
                        if (xSensitivity > 0 && xSensitivity <= 32768) {
                            bindings.AdditionalStickDirectionalGroup.XSensitivity = xSensitivity;
                            if (xSensitivity != 13573) {
                                isTouchPadMappingsPresent = true;
                            }
                        }
                    }
                    value = additionalStickHardware.Sensitivity?.Y;
                    if (value != null) {
                        long yValue = value.GetValueOrDefault();
                        ushort ySensitivity = (ushort)yValue;
                        if (ySensitivity > 0 && ySensitivity <= 32768) {
                            bindings.AdditionalStickDirectionalGroup.YSensitivity = ySensitivity;
                            if (ySensitivity != 13573) {
                                isTouchPadMappingsPresent = true;
                            }
                        }
                    }
                    value = additionalStickHardware.Rotation;
                    if (value != null) {
                        long rotation = value.GetValueOrDefault();
                        if (rotation != 0L && rotation >= -45L && rotation <= 45L) {
                            bindings.AdditionalStickDirectionalGroup.Rotation = (short)rotation;
                            if (bindings.AdditionalStickDirectionalGroup.Rotation != 0) {
                                isTouchPadMappingsPresent = true;
                            }
                        }
                    }
                    // The curve, deadzone test and custom-curve test match the left stick's.
                    BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION additionalDeflection = GetStickDeflection(additionalStickHardware.Curves, reWASDCommon.Infrastructure.Enums.Stick.Additional);
                    XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE additionalDeflectionNProp = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(additionalDeflection);
                    if (additionalDeflectionNProp.HorizontalPoint[0].TravelDistance != 0 && additionalDeflectionNProp.HorizontalPoint[0].NewValue == 0) {
                        bindings.AdditionalStickDirectionalGroup.XLow = Convert.ToUInt16(additionalDeflectionNProp.HorizontalPoint[0].TravelDistance);
                        bindings.AdditionalStickDirectionalGroup.IsHardwareDeadzone = true;
                        isTouchPadMappingsPresent = true;
                    }
                    if (XBUtils.IsStickCurveDeflectionCustom(ref additionalDeflection)) {
                        isTouchPadMappingsPresent = true;
                    }
                    bindings.AdditionalStickDirectionalGroup.Sensitivity = additionalDeflectionNProp;
                    // Mouse sensitivities must fall from 1 to 100 and differ from the global
                    // value. Either axis clears the group's global flag.
                    value = additionalStickHardware.Mouse?.Sensitivity;
                    if (value != null) {
                        long mouseValue = value.GetValueOrDefault();
                        ushort mouseSensitivity = Convert.ToUInt16(mouseValue);
                        if (mouseSensitivity != bindings.AdditionalStickDirectionalGroup.GlobalMouseSensitivity && mouseSensitivity > 0 && mouseSensitivity <= 100) {
                            bindings.AdditionalStickDirectionalGroup.MouseSensitivity = mouseSensitivity;
                            bindings.AdditionalStickDirectionalGroup.IsUseGlobalMouseSensitivity = false;
                        }
                    }
                    value = additionalStickHardware.Mouse?.SensitivityY;
                    if (value != null) {
                        long mouseYValue = value.GetValueOrDefault();
                        ushort mouseSensitivityY = Convert.ToUInt16(mouseYValue);
                        if (mouseSensitivityY != bindings.AdditionalStickDirectionalGroup.GlobalMouseSensitivity && mouseSensitivityY > 0 && mouseSensitivityY <= 100) {
                            bindings.AdditionalStickDirectionalGroup.MouseSensitivityY = mouseSensitivityY;
                            bindings.AdditionalStickDirectionalGroup.IsUseGlobalMouseSensitivity = false;
                        }
                    }
                    // Flick ranges are the same as the main sticks'. None of them affects the
                    // result.
                    value = additionalStickHardware.Mouse?.FlickSensitivity;
                    if (value != null) {
                        long flickSensitivityValue = value.GetValueOrDefault();
                        ushort flickSensitivity = Convert.ToUInt16(flickSensitivityValue);
                        if (flickSensitivity > 0 && flickSensitivity <= 2000) {
                            bindings.AdditionalStickDirectionalGroup.FlickStickSensitivity = flickSensitivity;
                        }
                    }
                    value = additionalStickHardware.Mouse?.FlickDuration;
                    if (value != null) {
                        long flickDurationValue = value.GetValueOrDefault();
                        ushort flickDuration = Convert.ToUInt16(flickDurationValue);
                        if (flickDuration >= 0 && flickDuration <= 1500) {
                            bindings.AdditionalStickDirectionalGroup.FlickStickDuration = flickDuration;
                        }
                    }
                    value = additionalStickHardware.Mouse?.FlickThreshold;
                    if (value != null) {
                        long flickThresholdValue = value.GetValueOrDefault();
                        ushort flickThreshold = Convert.ToUInt16(flickThresholdValue);
                        if (flickThreshold >= 1000 && flickThreshold <= 32768) {
                            bindings.AdditionalStickDirectionalGroup.FlickStickThreshold = flickThreshold;
                        }
                    }
                    value = additionalStickHardware.Mouse?.FlickSmoothing;
                    if (value != null) {
                        long flickSmoothingValue = value.GetValueOrDefault();
                        ushort flickSmoothing = Convert.ToUInt16(flickSmoothingValue);
                        if (flickSmoothing > 0 && flickSmoothingValue <= 32L) {
                            bindings.AdditionalStickDirectionalGroup.MouseFlickSmoothing = flickSmoothing;
                        }
                    }
                }
            } else {
                // No additional stick record: the default stick curve and 13573 sensitivities, as
                // for the other sticks.
                BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION nativeDeflection8 = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBUtils.SetStickCurveDeflectionDefault(ref nativeDeflection8);
                XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE nativeDeflectionNProp = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(nativeDeflection8);
                bindings.AdditionalStickDirectionalGroup.Sensitivity = nativeDeflectionNProp;
                bindings.AdditionalStickDirectionalGroup.XSensitivity = 13573;
                bindings.AdditionalStickDirectionalGroup.YSensitivity = 13573;
            }
            // The gyro gets its curve and a deadzone XLow. Unlike the sticks, it sets no
            // IsHardwareDeadzone, and nothing in the gyro block raises the result flag.
            if (gyroHardware != null) {
                XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE gyroDeflectionNProp = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(GetStickDeflection(gyroHardware.Curves, reWASDCommon.Infrastructure.Enums.Stick.Gyro));
                // The same first-point test as the sticks: a travel of 1200 with an output of 0
                // gives XLow 1200.
                if (gyroDeflectionNProp.HorizontalPoint[0].TravelDistance != 0 && gyroDeflectionNProp.HorizontalPoint[0].NewValue == 0) {
                    bindings.GyroTiltDirectionalGroup.XLow = Convert.ToUInt16(gyroDeflectionNProp.HorizontalPoint[0].TravelDistance);
                }
                bindings.GyroTiltDirectionalGroup.Sensitivity = gyroDeflectionNProp;
                // Gyro mouse sensitivities follow the stick rules: 1 to 100, different from the
                // global value, and clearing IsUseGlobalMouseSensitivity when kept.
                long? value = gyroHardware.Mouse?.Sensitivity;
                if (value != null) {
                    long mouseValue = value.GetValueOrDefault();
                    ushort mouseSensitivity = Convert.ToUInt16(mouseValue);
                    if (mouseSensitivity != bindings.GyroTiltDirectionalGroup.GlobalMouseSensitivity && mouseSensitivity > 0 && mouseSensitivity <= 100) {
                        bindings.GyroTiltDirectionalGroup.MouseSensitivity = mouseSensitivity;
                        bindings.GyroTiltDirectionalGroup.IsUseGlobalMouseSensitivity = false;
                    }
                }
                value = gyroHardware.Mouse?.SensitivityY;
                if (value != null) {
                    long mouseYValue = value.GetValueOrDefault();
                    ushort mouseSensitivityY = Convert.ToUInt16(mouseYValue);
                    if (mouseSensitivityY != bindings.GyroTiltDirectionalGroup.GlobalMouseSensitivity && mouseSensitivityY > 0 && mouseSensitivityY <= 100) {
                        bindings.GyroTiltDirectionalGroup.MouseSensitivityY = mouseSensitivityY;
                        bindings.GyroTiltDirectionalGroup.IsUseGlobalMouseSensitivity = false;
                    }
                }
                value = gyroHardware.Mouse?.Smoothing;
                if (value != null) {
                    long smoothingValue = value.GetValueOrDefault();
                    ushort mouseSmoothing = Convert.ToUInt16(smoothingValue);
                    // Smoothing is kept from 1 to 32, except that 10 is never written, so the
                    // group keeps its own value in that case.
                    if (mouseSmoothing != 10 && mouseSmoothing > 0 && mouseSmoothing <= 32) {
                        bindings.GyroTiltDirectionalGroup.MouseSmoothing = mouseSmoothing;
                    }
                }
            } else {
                // No gyro record: only the default gyro curve is applied. Unlike the stick
                // fallbacks, no axis sensitivities are set.
                BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION nativeDeflection9 = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBUtils.SetGyroCurveDeflectionDefault(ref nativeDeflection9);
                XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE nativeDeflectionNProp = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(nativeDeflection9);
                bindings.GyroTiltDirectionalGroup.Sensitivity = nativeDeflectionNProp;
            }
            // Trigger records for this device and layer. Each side is handled only when its record
            // exists and holds adaptive settings.
            reWASDConfigJSON_3_0.TriggerElement leftTriggerHardware = this.GetTriggerHardware(deviceIndex, ref rewasdJson, reWASDConfigJSON_3_0.LeftRightEnum.Left, isShiftCollection, id);
            reWASDConfigJSON_3_0.TriggerElement rightTriggerHardware = this.GetTriggerHardware(deviceIndex, ref rewasdJson, reWASDConfigJSON_3_0.LeftRightEnum.Right, isShiftCollection, id);
            // When the collection has no settings object yet, one is created with preset None
            // first, so the reader always has a target to fill.
            if (leftTriggerHardware != null && IsAdaptiveTriggerSettingsPresent(leftTriggerHardware)) {
                if (bindings.AdaptiveLeftTriggerSettings == null) {
                    bindings.AdaptiveLeftTriggerSettings = new reWASDCommon.Infrastructure.KeyBindingsModel.AdaptiveTriggerSettings(reWASDCommon.Enums.AdaptiveTriggerPreset.None);
                }
                // The reader fills the existing settings object in place and is told whether this
                // is a shift collection.
                this.ReadBaseAdaptiveTriggerSettings(leftTriggerHardware, bindings.AdaptiveLeftTriggerSettings, isShiftCollection);
                // Only settings that differ from the defaults raise the result flag.
                if (bindings.AdaptiveLeftTriggerSettings.AdaptiveTriggerSettingsNonDefault()) {
                    isTouchPadMappingsPresent = true;
                }
            }
            // The right trigger goes through the same steps as the left.
            if (rightTriggerHardware != null && IsAdaptiveTriggerSettingsPresent(rightTriggerHardware)) {
                if (bindings.AdaptiveRightTriggerSettings == null) {
                    bindings.AdaptiveRightTriggerSettings = new reWASDCommon.Infrastructure.KeyBindingsModel.AdaptiveTriggerSettings(reWASDCommon.Enums.AdaptiveTriggerPreset.None);
                }
                this.ReadBaseAdaptiveTriggerSettings(rightTriggerHardware, bindings.AdaptiveRightTriggerSettings, isShiftCollection);
                if (bindings.AdaptiveRightTriggerSettings.AdaptiveTriggerSettingsNonDefault()) {
                    isTouchPadMappingsPresent = true;
                }
            }
            // True when any step above, or ReadBaseTrackPad, found non-default data. A false
            // result can also mean the early exit for a gamepad-button shift without its record.
            return isTouchPadMappingsPresent;
        }
    }
}
