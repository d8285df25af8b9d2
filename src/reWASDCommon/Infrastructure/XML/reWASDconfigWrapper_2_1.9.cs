/*
 * Writes one gamepad binding collection, either the main one or a shift layer, into a common node
 * of the config XML. It first writes stick response curves. It then walks every binding and routes
 * it by button range into one of these nodes: stick click, stick zone, stick direction, trigger,
 * trigger zone or plain button. Last it writes whole-stick settings: unmapping, mouse sensitivity
 * and, for the main collection only, axis inversion and stick swapping. Zone values come from the
 * thresholds array, with indexes 0 to 5 for sticks and 6 to 11 for triggers. The identical-to-main
 * flags let a caller hold back stick click, zone and direction output.
 */
using BelsaZo;
using JalraLia.NET.Common.XmlRdp;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.XML;
using reWASDCommon.Utils;
using reWASDConfigXML_2_1;
using reWASDEngine;
using System;
using System.Collections.Generic;

using System.Windows;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.AdvancedAPI;
using XBEliteWPF.Infrastructure.GamepadModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.Infrastructure.XML
{
    public partial class reWASDconfigWrapper_2_1
    {
        #region methods

        #region write

        // used to write the whole gamepad config
        private void WriteBaseGamepadBindingCollection(common currNode, BaseXBBindingCollection bindings,
                                                        ShiftModificatorDictionary shiftModificators,
                                                        UInt16[] thresholds,
                                                        List<ShiftXBBindingCollection> shiftXBBindingCollections,
                                                        bool leftStickClickIdenticalToMain = false,
                                                        bool leftStickZonesIdenticalToMain = false,
                                                        bool leftStickDirectionsIdenticalToMain = false,
                                                        bool rightStickClickIdenticalToMain = false,
                                                        bool rightStickZonesIdenticalToMain = false,
                                                        bool rightStickDirectionsIdenticalToMain = false,
                                                        bool saveHardware = true)
        {
            // On a shift layer this flag changes two things: the layer's own modifier button is
            // handled specially in the loop, and the swap and inversion axis ids at the end are
            // written only when it is false.
            var isShiftCollection = bindings.IsShiftCollection;

            // Shift1 is the value kept for the main collection, where shiftNum is never read.
            ShiftModificatorNum shiftNum = ShiftModificatorNum.Shift1;
            // The layer's ShiftModificatorNum is lowered by one before it is used as the
            // dictionary key; for example, a layer number of 2 becomes enum value 1.
            if (isShiftCollection)
                shiftNum = (ShiftModificatorNum)(((ShiftXBBindingCollection)bindings).ShiftModificatorNum - 1);


            // The deflection struct exists only to test whether this stick's curve differs from
            // the default. It is reset to default, overlaid with the binding's sensitivity, and
            // then compared.
            if (bindings.LeftStickDirectionalGroup.Sensitivity != null)
            {
                // CreateBlankInstance alone is not the baseline; SetStickCurveDeflectionDefault
                // must run before the copy, or the comparison below would be against a blank
                // curve.
                JALRALIA_GAMEPAD_STICK_DEFLECTION deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBUtils.SetStickCurveDeflectionDefault(ref deflection);
                XBUtils.CopyStickDeflectionFromBinding(bindings.LeftStickDirectionalGroup.Sensitivity, ref deflection);
                // When shiftXBBindingCollections is non-null the curve is written even if it
                // equals the default. When it is null, a default curve means GetStick is never
                // called here, so this step adds no stick node.
                if (shiftXBBindingCollections != null || !XBUtils.IsStickCurveDeflectionDefault(ref deflection))
                {
                    var leftStick = GetStick(currNode, stickName.left);
                    // FillStickDeflection reads from the binding's sensitivity, not from the
                    // temporary struct built above.
                    FillStickDeflection(leftStick, bindings.LeftStickDirectionalGroup.Sensitivity);
                }
            }

            // Same default-curve test as the left stick, applied to the right stick's sensitivity.
            if (bindings.RightStickDirectionalGroup.Sensitivity != null)
            {
                JALRALIA_GAMEPAD_STICK_DEFLECTION deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBUtils.SetStickCurveDeflectionDefault(ref deflection);
                XBUtils.CopyStickDeflectionFromBinding(bindings.RightStickDirectionalGroup.Sensitivity, ref deflection);
                if (shiftXBBindingCollections != null || !XBUtils.IsStickCurveDeflectionDefault(ref deflection))
                {
                    var rightStick = GetStick(currNode, stickName.right);
                    FillStickDeflection(rightStick, bindings.RightStickDirectionalGroup.Sensitivity);
                }
            }

            // Each binding reaches at most one of the three branches below, chosen by its
            // GamepadButton value, unless a continue check drops it first.
            foreach (var binding in bindings)
            {

                // On a shift layer, the button that activates the layer gets no mapping here. Only
                // its single-activator description is saved, with mode hold_until_release, and the
                // binding is then skipped by the continue whether or not a description exists.
                if (isShiftCollection && shiftModificators[shiftNum].IsGamepad && shiftModificators[shiftNum].GamepadButton == binding.GamepadButton)
                {
                    if (binding.SingleActivator.IsDescriptionPresent)
                    {
                        var button = GetButton(currNode, ((UInt16)binding.GamepadButton).ToString());
                        // Both the activators node and its single entry may be missing, so each
                        // level is created before the description is set on it.
                        if (button.mapping.activators == null)
                        {
                            button.mapping.activators = new activators() { single = new activatorSingle() { mode = "hold_until_release" } };
                        }
                        if (button.mapping.activators.single == null)
                        {
                            button.mapping.activators.single = new activatorSingle() { mode = "hold_until_release" };
                        }
                        // Assigned again so that an existing single activator that had another
                        // mode is also forced to hold_until_release.
                        button.mapping.activators.single.mode = "hold_until_release";
                        button.mapping.activators.single.description = binding.SingleActivator.Description;
                    }
                    continue;
                }

                // A binding with no mapping (hardware counted only when saveHardware is true), no
                // zero-rumble entry and no activator description would write nothing, so no node
                // is created for it.
                if (!IsMappingExist(binding, saveHardware) && !IsZeroRumbleExist(binding) && !binding.IsAnyActivatorDescriptionPresent)
                {
                    continue;
                }
                // This branch covers the stick button range plus BUTTON_9 and BUTTON_10. Those two
                // are written as the click buttons inside the left and right stick nodes, not as
                // standalone button elements.
                if ((binding.GamepadButton >= GamepadButton.LEFT_THUMB_STICK && binding.GamepadButton <= GamepadButton.DPAD_DOWN_RIGHT) || 
                    (binding.GamepadButton == GamepadButton.BUTTON_9 || binding.GamepadButton == GamepadButton.BUTTON_10))
                {
                    #region stick buttons mapping and activators

                    // BUTTON_9 goes into the left stick's button element; the zone and direction
                    // checks further down never match it.
                    if (binding.GamepadButton == GamepadButton.BUTTON_9)
                    {
                        button leftStickButton = null;
                        var currSaveHardware = saveHardware;
                        // On a shift layer with the left stick swapped, a click remapped to the
                        // right stick click is written without its hardware mapping.
                        if (bindings.IsLeftStickSwapped && isShiftCollection && Equals(binding.RemapedTo, GamepadButtonDescription.RightStickClick))
                        {
                            currSaveHardware = false;
                        }

                        // skip empty mappings
                        if (!currSaveHardware && !binding.IsAnyActivatorDescriptionPresent
                            && (!binding.IsAnyActivatorVirtualMappingPresent || (binding.IsAnyActivatorVirtualMappingPresent && leftStickClickIdenticalToMain)))
                        {
                            // Example: saveHardware is false, there is no description, a virtual
                            // mapping is present and leftStickClickIdenticalToMain is true.
                            // Nothing new would be written, so GetStick is not called and the left
                            // stick node stays as it was.
                            continue;
                        }

                        // The element id is the numeric GamepadButton value as decimal text. The
                        // description is set only when the lookup returns a non-empty string.
                        leftStickButton = GetStick(currNode, stickName.left).button;
                        leftStickButton.id = ((UInt16)binding.GamepadButton).ToString();
                        var description = XBUtils.GetGamepadButtonDescription(binding.GamepadButton);
                        if (!string.IsNullOrEmpty(description))
                        {
                            leftStickButton.description = description;
                        }

                        // Mapping is written before activators, both into the same stick button
                        // element.
                        WriteMappedButton(leftStickButton, binding, currSaveHardware, true, true, true);
                        WriteMappedButtonActivators(leftStickButton, binding);
                    }

                    // Mirror of the BUTTON_9 case for BUTTON_10 and the right stick. Here the swap
                    // check looks for a remap to the left stick click.
                    if (binding.GamepadButton == GamepadButton.BUTTON_10)
                    {
                        button rightStickButton = null;
                        var currSaveHardware = saveHardware;
                        if (bindings.IsRightStickSwapped && isShiftCollection && Equals(binding.RemapedTo, GamepadButtonDescription.LeftStickClick))
                        {
                            currSaveHardware = false;
                        }

                        // skip empty mappings
                        if (!currSaveHardware && !binding.IsAnyActivatorDescriptionPresent
                            && (!binding.IsAnyActivatorVirtualMappingPresent || (binding.IsAnyActivatorVirtualMappingPresent && rightStickClickIdenticalToMain)))
                        {
                            continue;
                        }

                        rightStickButton = GetStick(currNode, stickName.right).button;
                        rightStickButton.id = ((UInt16)binding.GamepadButton).ToString();
                        var description = XBUtils.GetGamepadButtonDescription(binding.GamepadButton);
                        if (!string.IsNullOrEmpty(description))
                        {
                            rightStickButton.description = description;
                        }

                        WriteMappedButton(rightStickButton, binding, currSaveHardware, true, true, true);
                        WriteMappedButtonActivators(rightStickButton, binding);
                    }
                    #endregion
                    #region stick zones
                    // Zones are held back only when the caller marks them identical to main and
                    // the left stick is swapped or has an inverted axis. In every other case, a
                    // zone with a mapping or a description is written.
                    if (!leftStickZonesIdenticalToMain
                        || (!bindings.IsLeftStickSwapped && !bindings.IsLeftStickXInverted && !bindings.IsLeftStickYInverted))
                    {
                        if (binding.GamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_LOW)
                        {
                            // IsMappingExist is called with false here, unlike the
                            // saveHardware-based check at the top of the loop.
                            if (IsMappingExist(binding, false) || binding.IsAnyActivatorDescriptionPresent)
                            {
                                var leftStick = GetStick(currNode, stickName.left);
                                var leftZone = GetStickZone(leftStick, zoneName.low);
                                // thresholds[0], [1] and [2] hold the left stick's low, med and
                                // high zone values, stored as decimal text.
                                leftZone.value = thresholds[0].ToString();
                                WriteMappedZone(leftZone, binding);
                            }
                        }

                        if (binding.GamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_MED)
                        {
                            if (IsMappingExist(binding, false) || binding.IsAnyActivatorDescriptionPresent)
                            {
                                var leftStick = GetStick(currNode, stickName.left);
                                var leftZone = GetStickZone(leftStick, zoneName.med);
                                leftZone.value = thresholds[1].ToString();
                                WriteMappedZone(leftZone, binding);
                            }
                        }
                        if (binding.GamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_HIGH)
                        {
                            if (IsMappingExist(binding, false) || binding.IsAnyActivatorDescriptionPresent)
                            {
                                var leftStick = GetStick(currNode, stickName.left);
                                var leftZone = GetStickZone(leftStick, zoneName.high);
                                leftZone.value = thresholds[2].ToString();
                                WriteMappedZone(leftZone, binding);
                            }
                        }
                    }

                    // Same rule for the right stick, whose zones read thresholds[3], [4] and [5].
                    if (!rightStickZonesIdenticalToMain
                        || (!bindings.IsRightStickSwapped && !bindings.IsRightStickXInverted && !bindings.IsRightStickYInverted))
                    {
                        if (binding.GamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_LOW)
                        {
                            if (IsMappingExist(binding, false) || binding.IsAnyActivatorDescriptionPresent)
                            {
                                var rightStick = GetStick(currNode, stickName.right);
                                var rightZone = GetStickZone(rightStick, zoneName.low);
                                rightZone.value = thresholds[3].ToString();
                                WriteMappedZone(rightZone, binding);
                            }
                        }

                        if (binding.GamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_MED)
                        {
                            if (IsMappingExist(binding, false) || binding.IsAnyActivatorDescriptionPresent)
                            {
                                var rightStick = GetStick(currNode, stickName.right);
                                var rightZone = GetStickZone(rightStick, zoneName.med);
                                rightZone.value = thresholds[4].ToString();
                                WriteMappedZone(rightZone, binding);
                            }
                        }
                        if (binding.GamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH)
                        {
                            if (IsMappingExist(binding, false) || binding.IsAnyActivatorDescriptionPresent)
                            {
                                var rightStick = GetStick(currNode, stickName.right);
                                var rightZone = GetStickZone(rightStick, zoneName.high);
                                rightZone.value = thresholds[5].ToString();
                                WriteMappedZone(rightZone, binding);
                            }
                        }
                    }
                    #endregion
                    #region stick directions
                    // All eight directions share one presence test before the per-stick swap and
                    // inversion rule is applied.
                    if (IsMappingExist(binding, false) || binding.IsAnyActivatorDescriptionPresent)
                    {
                        if (!leftStickDirectionsIdenticalToMain 
                            || (!bindings.IsLeftStickSwapped && !bindings.IsLeftStickXInverted && !bindings.IsLeftStickYInverted))
                        {
                            if (binding.GamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_UP)
                            {
                                var leftStick = GetStick(currNode, stickName.left);
                                var leftStickDirectionUp = GetStickDirection(leftStick, directionName.up);
                                WriteMappedDirection(leftStickDirectionUp, binding);

                                // If the written direction ends up with an empty single activator,
                                // no description and disable_copying off, it is removed again from
                                // the stick's direction list, so no empty direction element
                                // remains.
                                if (IsActivatorEmpty(leftStickDirectionUp.mapping.activators.single)
                                    && string.IsNullOrEmpty(leftStickDirectionUp.mapping.description)
                                    && !leftStickDirectionUp.mapping.disable_copying)
                                {
                                    leftStick.analog.direction.Remove(leftStickDirectionUp);
                                }
                            }
                            // Down, left and right repeat the up case: write first, then prune the
                            // element if it holds nothing.
                            if (binding.GamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN)
                            {
                                var leftStick = GetStick(currNode, stickName.left);
                                var leftStickDirectionDown = GetStickDirection(leftStick, directionName.down);
                                WriteMappedDirection(leftStickDirectionDown, binding);

                                if (IsActivatorEmpty(leftStickDirectionDown.mapping.activators.single)
                                    && string.IsNullOrEmpty(leftStickDirectionDown.mapping.description)
                                    && !leftStickDirectionDown.mapping.disable_copying)
                                {
                                    leftStick.analog.direction.Remove(leftStickDirectionDown);
                                }
                            }
                            if (binding.GamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_LEFT)
                            {
                                var leftStick = GetStick(currNode, stickName.left);
                                var leftStickDirectionLeft = GetStickDirection(leftStick, directionName.left);
                                WriteMappedDirection(leftStickDirectionLeft, binding);

                                if (IsActivatorEmpty(leftStickDirectionLeft.mapping.activators.single)
                                    && string.IsNullOrEmpty(leftStickDirectionLeft.mapping.description)
                                    && !leftStickDirectionLeft.mapping.disable_copying)
                                {
                                    leftStick.analog.direction.Remove(leftStickDirectionLeft);
                                }
                            }
                            if (binding.GamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT)
                            {
                                var leftStick = GetStick(currNode, stickName.left);
                                var leftStickDirectionRight = GetStickDirection(leftStick, directionName.right);
                                WriteMappedDirection(leftStickDirectionRight, binding);

                                if (IsActivatorEmpty(leftStickDirectionRight.mapping.activators.single)
                                    && string.IsNullOrEmpty(leftStickDirectionRight.mapping.description)
                                    && !leftStickDirectionRight.mapping.disable_copying)
                                {
                                    leftStick.analog.direction.Remove(leftStickDirectionRight);
                                }
                            }
                        }

                        // Right stick directions follow the same rule and the same
                        // write-then-prune pattern, using the right stick's swap and inversion
                        // flags.
                        if (!rightStickDirectionsIdenticalToMain 
                            || (!bindings.IsRightStickSwapped && !bindings.IsRightStickXInverted && !bindings.IsRightStickYInverted))
                        {
                            if (binding.GamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_UP)
                            {
                                var rightStick = GetStick(currNode, stickName.right);
                                var rightStickDirectionUp = GetStickDirection(rightStick, directionName.up);
                                WriteMappedDirection(rightStickDirectionUp, binding);

                                if (IsActivatorEmpty(rightStickDirectionUp.mapping.activators.single)
                                    && string.IsNullOrEmpty(rightStickDirectionUp.mapping.description)
                                    && !rightStickDirectionUp.mapping.disable_copying)
                                {
                                    rightStick.analog.direction.Remove(rightStickDirectionUp);
                                }
                            }
                            if (binding.GamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN)
                            {
                                var rightStick = GetStick(currNode, stickName.right);
                                var rightStickDirectionDown = GetStickDirection(rightStick, directionName.down);
                                WriteMappedDirection(rightStickDirectionDown, binding);

                                if (IsActivatorEmpty(rightStickDirectionDown.mapping.activators.single)
                                    && string.IsNullOrEmpty(rightStickDirectionDown.mapping.description)
                                    && !rightStickDirectionDown.mapping.disable_copying)
                                {
                                    rightStick.analog.direction.Remove(rightStickDirectionDown);
                                }
                            }
                            if (binding.GamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT)
                            {
                                var rightStick = GetStick(currNode, stickName.right);
                                var rightStickDirectionLeft = GetStickDirection(rightStick, directionName.left);
                                WriteMappedDirection(rightStickDirectionLeft, binding);

                                if (IsActivatorEmpty(rightStickDirectionLeft.mapping.activators.single)
                                    && string.IsNullOrEmpty(rightStickDirectionLeft.mapping.description)
                                    && !rightStickDirectionLeft.mapping.disable_copying)
                                {
                                    rightStick.analog.direction.Remove(rightStickDirectionLeft);
                                }
                            }
                            if (binding.GamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT)
                            {
                                var rightStick = GetStick(currNode, stickName.right);
                                var rightStickDirectionRight = GetStickDirection(rightStick, directionName.right);
                                WriteMappedDirection(rightStickDirectionRight, binding);

                                if (IsActivatorEmpty(rightStickDirectionRight.mapping.activators.single)
                                    && string.IsNullOrEmpty(rightStickDirectionRight.mapping.description)
                                    && !rightStickDirectionRight.mapping.disable_copying)
                                {
                                    rightStick.analog.direction.Remove(rightStickDirectionRight);
                                }
                            }
                        }
                    }
                    #endregion
                }
                else if (binding.GamepadButton >= GamepadButton.LEFT_TRIGGER && binding.GamepadButton <= GamepadButton.RIGHT_TRIGGER_HIGH)
                {
                    #region triggers mapping
                    // This branch covers LEFT_TRIGGER to RIGHT_TRIGGER_HIGH. The trigger buttons
                    // themselves are written with the caller's saveHardware, while their zones
                    // below ignore hardware the same way stick zones do.
                    if (binding.GamepadButton == GamepadButton.BTN_LEFT_TRIGGER)
                    {
                        var leftTrigger = GetTrigger(currNode, triggerName.left);
                        WriteMappedTrigger(leftTrigger, binding, saveHardware);
                    }

                    if (binding.GamepadButton == GamepadButton.BTN_RIGHT_TRIGGER)
                    {
                        var rightTrigger = GetTrigger(currNode, triggerName.right);
                        WriteMappedTrigger(rightTrigger, binding, saveHardware);
                    }
                    #endregion
                    #region triggers zones
                    // Left trigger zones read thresholds[6], [7] and [8]; right trigger zones read
                    // [9], [10] and [11]. Writing the right high zone therefore needs an array of
                    // at least twelve entries.
                    if (binding.GamepadButton == GamepadButton.BTN_LEFT_TRIGGER_LOW)
                    {
                        if (IsMappingExist(binding, false) || binding.IsAnyActivatorDescriptionPresent)
                        {
                            var leftTrigger = GetTrigger(currNode, triggerName.left);
                            var leftZone = GetTriggerZone(leftTrigger, zoneName.low);
                            leftZone.value = thresholds[6].ToString();
                            WriteMappedZone(leftZone, binding);
                        }
                    }
                    if (binding.GamepadButton == GamepadButton.BTN_LEFT_TRIGGER_MED)
                    {
                        if (IsMappingExist(binding, false) || binding.IsAnyActivatorDescriptionPresent)
                        {
                            var leftTrigger = GetTrigger(currNode, triggerName.left);
                            var leftZone = GetTriggerZone(leftTrigger, zoneName.med);
                            leftZone.value = thresholds[7].ToString();
                            WriteMappedZone(leftZone, binding);
                        }
                    }
                    if (binding.GamepadButton == GamepadButton.BTN_LEFT_TRIGGER_HIGH)
                    {
                        if (IsMappingExist(binding, false) || binding.IsAnyActivatorDescriptionPresent)
                        {
                            var leftTrigger = GetTrigger(currNode, triggerName.left);
                            var leftZone = GetTriggerZone(leftTrigger, zoneName.high);
                            leftZone.value = thresholds[8].ToString();
                            WriteMappedZone(leftZone, binding);
                        }
                    }

                    if (binding.GamepadButton == GamepadButton.BTN_RIGHT_TRIGGER_LOW)
                    {
                        if (IsMappingExist(binding, false) || binding.IsAnyActivatorDescriptionPresent)
                        {
                            var rightTrigger = GetTrigger(currNode, triggerName.right);
                            var rightZone = GetTriggerZone(rightTrigger, zoneName.low);
                            rightZone.value = thresholds[9].ToString();
                            WriteMappedZone(rightZone, binding);
                        }
                    }

                    if (binding.GamepadButton == GamepadButton.BTN_RIGHT_TRIGGER_MED)
                    {
                        if (IsMappingExist(binding, false) || binding.IsAnyActivatorDescriptionPresent)
                        {
                            var rightTrigger = GetTrigger(currNode, triggerName.right);
                            var rightZone = GetTriggerZone(rightTrigger, zoneName.med);
                            rightZone.value = thresholds[10].ToString();
                            WriteMappedZone(rightZone, binding);
                        }
                    }

                    if (binding.GamepadButton == GamepadButton.BTN_RIGHT_TRIGGER_HIGH)
                    {
                        if (IsMappingExist(binding, false) || binding.IsAnyActivatorDescriptionPresent)
                        {
                            var rightTrigger = GetTrigger(currNode, triggerName.right);
                            var rightZone = GetTriggerZone(rightTrigger, zoneName.high);
                            rightZone.value = thresholds[11].ToString();
                            WriteMappedZone(rightZone, binding);
                        }
                    }
                    #endregion
                }
                else if (binding.GamepadButton != GamepadButton.NONE)
                {
                    // Any other button except NONE becomes a standalone button element keyed by
                    // its numeric GamepadButton value. BUTTON_12 is the one exception and is keyed
                    // as 63 instead.
                    var id = ((UInt16)binding.GamepadButton).ToString();
                    if (binding.GamepadButton == GamepadButton.BUTTON_12)
                    {
                        id = "63";
                    }
                    var button = GetButton(currNode, id);
                    var description = XBUtils.GetGamepadButtonDescription(binding.GamepadButton);
                    // The description is copied only when the lookup gives something other than an
                    // empty string.
                    if (description != "")
                    {
                        button.description = description;
                    }

                    // Same order as the stick click writes: mapping first, then activators, into
                    // the same button element.
                    WriteMappedButton(button, binding, saveHardware, true, true, true);
                    WriteMappedButtonActivators(button, binding);
                }
            }

            #region sticks write region

            // After the loop, whole-stick settings are applied. An unmapped stick gets the
            // hardware id unmap on both axes. On the main collection, the inversion and swap code
            // below can overwrite those ids; for example, an unmapped, unswapped left stick with Y
            // inverted ends with x = unmap and y set to the inverted left Y id.
            if (bindings.LeftStickDirectionalGroup.IsUnmapped)
            {
                var leftStick = GetStick(currNode, stickName.left);
                var leftStickAxisX = GetStickAxis(leftStick, axisName.x);
                var leftStickAxisY = GetStickAxis(leftStick, axisName.y);
                leftStickAxisX.mapping.hardware.id = "unmap";
                leftStickAxisY.mapping.hardware.id = "unmap";
            }
            if (bindings.RightStickDirectionalGroup.IsUnmapped)
            {
                var rightStick = GetStick(currNode, stickName.right);
                var rightStickAxisX = GetStickAxis(rightStick, axisName.x);
                var rightStickAxisY = GetStickAxis(rightStick, axisName.y);
                rightStickAxisX.mapping.hardware.id = "unmap";
                rightStickAxisY.mapping.hardware.id = "unmap";
            }

            // Mouse sensitivity is written only when the stick does not follow the global value
            // and its own value differs from it. Otherwise no mouse_sensitivity value is set by
            // this step.
            if (!bindings.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity &&
                bindings.LeftStickDirectionalGroup.MouseSensitivity != bindings.LeftStickDirectionalGroup.GlobalMouseSensitivity)
            {
                GetStick(currNode, stickName.left).mouse_sensitivity.value = bindings.LeftStickDirectionalGroup.MouseSensitivity.ToString();
            }

            if (!bindings.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity &&
                bindings.RightStickDirectionalGroup.MouseSensitivity != bindings.RightStickDirectionalGroup.GlobalMouseSensitivity)
            {
                GetStick(currNode, stickName.right).mouse_sensitivity.value = bindings.RightStickDirectionalGroup.MouseSensitivity.ToString();
            }

            // Swap and inversion are written only for the main collection, so shift layers never
            // get axis hardware ids from this block.
            if (!isShiftCollection)
            {
                // Not swapped: each inverted axis of the left stick points at the left stick's
                // inverted hardware axis, and a non-inverted axis is left as it is.
                if (!bindings.IsLeftStickSwapped)
                {
                    // invert y axis
                    if (bindings.IsLeftStickYInverted)
                    {
                        var leftStick = GetStick(currNode, stickName.left);
                        var leftStickAxisY = GetStickAxis(leftStick, axisName.y);
                        leftStickAxisY.mapping.hardware.id = GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_left_invert_y);
                    }

                    // invert x axis
                    if (bindings.IsLeftStickXInverted)
                    {
                        var leftStick = GetStick(currNode, stickName.left);
                        var leftStickAxisX = GetStickAxis(leftStick, axisName.x);
                        leftStickAxisX.mapping.hardware.id = GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_left_invert_x);
                    }
                }
                else
                {
                    // Swapped: the left stick node, held in variables named rightStick, is fed
                    // from the right hardware stick. Plain right axis ids are written first and
                    // then replaced per inverted axis; for example, Y inverted and X not gives y =
                    // stick_right_invert_y and x = stick_right_x.
                    var rightStick = GetStick(currNode, stickName.left);
                    var rightStickAxisX = GetStickAxis(rightStick, axisName.x);
                    var rightStickAxisY = GetStickAxis(rightStick, axisName.y);

                    rightStickAxisX.mapping.hardware.id = GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_right_x);
                    rightStickAxisY.mapping.hardware.id = GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_right_y);

                    // The inversion flags stay those of the left stick even though the hardware
                    // ids now name the right stick.
                    if (bindings.IsLeftStickYInverted)
                    {
                        rightStickAxisY.mapping.hardware.id = GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_right_invert_y);
                    }

                    if (bindings.IsLeftStickXInverted)
                    {
                        rightStickAxisX.mapping.hardware.id = GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_right_invert_x);
                    }
                }

                // The right stick mirrors the left one: only inverted axes are rewritten when it
                // is not swapped.
                if (!bindings.IsRightStickSwapped)
                {
                    // invert y axis
                    if (bindings.IsRightStickYInverted)
                    {
                        var rightStick = GetStick(currNode, stickName.right);
                        var rightStickAxisY = GetStickAxis(rightStick, axisName.y);
                        rightStickAxisY.mapping.hardware.id = GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_right_invert_y);
                    }

                    // invert x axis
                    if (bindings.IsRightStickXInverted)
                    {
                        var rightStick = GetStick(currNode, stickName.right);
                        var rightStickAxisX = GetStickAxis(rightStick, axisName.x);
                        rightStickAxisX.mapping.hardware.id = GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_right_invert_x);
                    }
                }
                else
                {
                    // Swapped right stick: the right stick node, held in variables named
                    // leftStick, takes the left hardware axis ids first. It then takes their
                    // inverted variants according to IsRightStickYInverted and
                    // IsRightStickXInverted.
                    var leftStick = GetStick(currNode, stickName.right);
                    var leftStickAxisX = GetStickAxis(leftStick, axisName.x);
                    var leftStickAxisY = GetStickAxis(leftStick, axisName.y);

                    leftStickAxisX.mapping.hardware.id = GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_left_x);
                    leftStickAxisY.mapping.hardware.id = GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_left_y);

                    if (bindings.IsRightStickYInverted)
                    {
                        leftStickAxisY.mapping.hardware.id = GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_left_invert_y);
                    }
                    if (bindings.IsRightStickXInverted)
                    {
                        leftStickAxisX.mapping.hardware.id = GetStickAxisMappingHardwareIdString(stickAxisMappingHardwareIdList.stick_left_invert_x);
                    }
                }
            }
            #endregion
        }
        #endregion
        #endregion
    }
}
