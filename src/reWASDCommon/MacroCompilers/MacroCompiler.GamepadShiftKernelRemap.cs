/*
 * Builds the per-layer hardware remap tables that describe how a physical gamepad's buttons,
 * triggers, sticks, stick curves and touchpad/gyro flags are rerouted.
 * PrepareGamepadHardwareProfileMap starts from FillGamepadDefaultKernelRemap's table, applies the
 * main bindings and radial-menu silencing, and copies the result into every layer. It then
 * rebuilds each shift layer from that main table with PrepareGamepadShiftKernelRemap. Every step
 * ORs what it found into ref flags: unmaps, hardware remaps, and settings dropped because the
 * advanced mapping license is locked. The main table must be complete before any shift is built,
 * because shifts both clone it and compare against it.
 */
using System;
using BelsaZo;
using JalraLia.NET.Common.Utils;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Services.Interfaces;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;


namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {

        #region Gamepad

        /// <summary>
        /// The hardware remap of one gamepad for every layer. The main layer starts from the
        /// controller's default table and takes the main bindings' unmaps and remaps; each shift
        /// layer starts from the main layer's table and takes its own. Buttons and sticks that open
        /// a radial menu are silenced in every layer. A hardware remap on a controller type that
        /// needs the advanced mapping feature, or a setting dropped because that feature is locked,
        /// marks the feature as needed.
        /// </summary>
        private static void PrepareGamepadHardwareProfileMap(ConfigDataAnalyzer configDataAnalyzer, int layerTotal, MainXBBindingCollection bindingCollection,
            ref JALRALIA_KERNEL_REMAP[,] remap, ref REWASD_CONTROLLER_PROFILE controllerProfile, ControllerTypeEnum controllerType, byte controllerIndex,
            ref bool needAdvancedMappingFeature, ref bool skippedAdvancedMapping, ref bool hwMappingWithoutUnmappingPresent, ref bool unmappingPresent,
            LicenseData licenseData, IUserSettingsService userSettingsService, bool controllerTriggerRumbleMotorPresent, bool unmapGamepadInputBehind,
            string traceWriteTag = "")
        {
            // A rejected call returns before writing to remap or to any ref flag. remap must have
            // a row at controllerIndex and at least layerTotal columns, or the writes below go out
            // of range.
            if (bindingCollection == null || controllerIndex >= 15 || !controllerType.IsGamepad())
            {
                if (!string.IsNullOrEmpty(traceWriteTag))
                {
                    Tracer.TraceWriteTag(traceWriteTag, "PrepareGamepadHardwareProfileMap: invalid parameters");
                }
                Tracer.TraceWrite("PrepareGamepadHardwareProfileMap: invalid parameters");
                return;
            }

            // The license check is read once here and used for both the main layer and the shift
            // layers; PrepareGamepadShiftKernelRemap reads it again from licenseData.
            bool isAdvancedMappingEnabled = licenseData.IsAdvancedMappingFeatureUnlocked;
            bool hwMappingPresent = false;
            bool skippedPresent = false;

            // The main table is built in three steps: defaults, then the main bindings, then
            // radial-menu silencing. Silencing runs last so it wins over any remap the bindings
            // set on the same control.
            JALRALIA_KERNEL_REMAP mainKernelRemap = JALRALIA_KERNEL_REMAP.CreateBlankInstance();
            FillGamepadDefaultKernelRemap(ref mainKernelRemap, controllerType, userSettingsService, isAdvancedMappingEnabled);
            // With the physical gamepad hidden behind the virtual one, its rumble is left alone.
            PrepareGamepadKernelRemap(configDataAnalyzer, ref mainKernelRemap, bindingCollection, controllerType, controllerIndex, ref hwMappingPresent, ref unmappingPresent,
                ref skippedPresent, ref controllerProfile.FeatureFlags, controllerTriggerRumbleMotorPresent, unmapGamepadInputBehind, isAdvancedMappingEnabled, traceWriteTag);
            PrepareGamepadRadialMenuShiftKernelRemap(ref mainKernelRemap, bindingCollection, controllerType);
            // Every layer first receives a DeepClone of the main table, so a layer with no shift
            // collection stays equal to main. Example: layerTotal 4 with two shift collections
            // overwrites layers 1 and 2, and layer 3 keeps the main table.
            for (int layer = 0; layer < layerTotal; layer++)
            {
                remap[controllerIndex, layer] = mainKernelRemap.DeepClone(controllerType);
            }

            bool unmappingShiftPresent = false;
            bool hardwareShiftPresent = false;
            // Shift i is layer i + 1; a shift past the layers of the config is not compiled.
            for (int i = 0; i < bindingCollection.ShiftXBBindingCollections.Count && i + 1 < layerTotal; i++)
            {
                // The shift starts as a clone of main, so any control the shift bindings leave
                // alone keeps the main layer's routing. The untouched mainKernelRemap is still
                // passed in, as the reference for "unchanged" checks.
                JALRALIA_KERNEL_REMAP shiftKernelRemap = mainKernelRemap.DeepClone(controllerType);
                // hwMappingPresent and skippedPresent are shared across the main and all shift
                // passes, so one hit in any layer is enough to set them.
                PrepareGamepadShiftKernelRemap(configDataAnalyzer, (byte)i, ref shiftKernelRemap, ref mainKernelRemap, bindingCollection.ShiftXBBindingCollections[i],
                    controllerType, controllerIndex, ref hwMappingPresent, ref unmappingShiftPresent, ref hardwareShiftPresent, ref skippedPresent,
                    ref controllerProfile.FeatureFlags, licenseData, userSettingsService, traceWriteTag);
                PrepareGamepadRadialMenuShiftKernelRemap(ref shiftKernelRemap, bindingCollection.ShiftXBBindingCollections[i], controllerType);
                // This write replaces the main-table clone stored for this layer by the loop
                // above.
                remap[controllerIndex, i + 1] = shiftKernelRemap;
            }

            // Shift unmaps are kept in a separate local and merged only here, after every shift
            // has been built.
            unmappingPresent |= unmappingShiftPresent;
            hwMappingWithoutUnmappingPresent |= hwMappingPresent;
            skippedAdvancedMapping |= skippedPresent;
            // Example: license locked, nothing skipped, and a hardware remap on a type for which
            // IsAllowedHardwareMappingWithoutAdvancedFeature is true leaves
            // needAdvancedMappingFeature unchanged. The same remap on a type where it is false
            // sets it.
            if (!isAdvancedMappingEnabled && (skippedPresent || (hwMappingPresent && !controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature())))
            {
                needAdvancedMappingFeature = true;
            }
        }

        /// <summary>
        /// Rewrites one shift layer's table in place from its bindings, using mainKernelRemap as
        /// the baseline for restoring and comparing values. It ORs its findings into the ref flags
        /// and never clears them. Bit 4 of featureFlags is set on the layer and on each binding
        /// whose change is accepted. bindings must be a ShiftXBBindingCollection at runtime, or the
        /// casts near the end throw InvalidCastException.
        /// </summary>
        private static void PrepareGamepadShiftKernelRemap(ConfigDataAnalyzer configDataAnalyzer, byte modeIndex, ref JALRALIA_KERNEL_REMAP newKernelRemap, ref JALRALIA_KERNEL_REMAP mainKernelRemap, BaseXBBindingCollection bindings,
           ControllerTypeEnum controllerType, byte controllerIndex, ref bool hwMappingWithoutUnmappingPresent, ref bool unmappingShiftPresent, ref bool hardwareShiftPresent, ref bool skippedAdvancedMapping, ref UInt32 featureFlags, LicenseData licenseData,
           IUserSettingsService userSettingsService, string traceWriteTag = "")
        {
            // These locals collect what this shift changed; they are only turned into table flags
            // and ref outputs at the end of the method.
            bool unmappingButtonPresent = false;
            bool hardwareButtonPresent = false;
            bool hwVirtualMappingButtonPresent = false;
            bool stickXYUnmapped = false;
            bool stickXYchanged = false;
            bool hardwareTriggersPresent = false;
            bool triggersUnmapped = false;
            bool unmappingTouchpadPresent = false;
            bool unmappingGyroAccelPresent = false;

            bool isAdvancedMappingEnabled = licenseData.IsAdvancedMappingFeatureUnlocked;

            // A fresh default table, built with the same license state, is the reference the
            // virtual-mapping branch restores button slots from.
            JALRALIA_KERNEL_REMAP defaultKernelRemap = JALRALIA_KERNEL_REMAP.CreateBlankInstance();
            FillGamepadDefaultKernelRemap(ref defaultKernelRemap, controllerType, userSettingsService, isAdvancedMappingEnabled);

            // Each binding is handled by at most one of three cases (unmap, hardware remap,
            // virtual mapping), each ending with continue; bindings matching none leave the cloned
            // main values in place.
            foreach (XBEliteWPF.Infrastructure.KeyBindingsModel.XB.XBBinding bnd in bindings)
            {
                // The description is only assembled when tracing is on; otherwise it stays empty
                // and is never used.
                string bndDescr = "";
                if (!string.IsNullOrEmpty(traceWriteTag))
                {
                    bndDescr = String.Format("Gamepad [{0} {1}: ", controllerType.GetLetter(), controllerIndex) + GetGamepadButtonDescriptionForTrace(bnd.GamepadButton, controllerType, false) + "] ";
                }

                if (object.Equals(bnd.RemapedTo, XBEliteWPF.Infrastructure.GamepadButtonDescription.Unmapped))
                {
                    // Slot value 0 is used for an unmap. If ApplyGamepadHardwareRemap returns
                    // false, nothing is flagged and the binding is skipped.
                    if (ApplyGamepadHardwareRemap(ref newKernelRemap, bnd.GamepadButton, 0, controllerType))
                    {
                        // The table change made just above stays either way; only the feature bit
                        // depends on the controller type or the license.
                        if (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || isAdvancedMappingEnabled)
                        {
                            featureFlags |= 4u;
                            bnd.FeatureFlags |= 4u;
                        }
                        if (!string.IsNullOrEmpty(traceWriteTag))
                        {
                            Tracer.TraceWriteTag(traceWriteTag, String.Format("    Unmap                             [Shift {0}]  ", modeIndex + 1) + "Unmap     -> " + bndDescr, false);
                        }

                        unmappingButtonPresent = true;

                        // Unmapping a trigger also zeroes its analog axis, not just its button
                        // slot, and counts as a trigger unmap for the flags at the end.
                        if (bnd.GamepadButton == GamepadButton.BTN_LEFT_TRIGGER)
                        {
                            newKernelRemap.Gamepad.LeftTrigger = 0;
                            triggersUnmapped = true;
                        }
                        else if (bnd.GamepadButton == GamepadButton.BTN_RIGHT_TRIGGER)
                        {
                            newKernelRemap.Gamepad.RightTrigger = 0;
                            triggersUnmapped = true;
                        }
                    }
                    continue;
                }

                if (bnd.RemapedTo != null && bnd.IsRemaped)
                {
                    // Paddles take part only when IsPaddleRemaped reports a real remap; other
                    // paddle bindings fall through to continue with no change.
                    if (!XBUtils.IsPaddle(bnd.GamepadButtonDescription) || XBUtils.IsPaddleRemaped(bnd.GamepadButtonDescription, bnd.RemapedTo))
                    {
                        // GetGamepadHardwareRemap may return true without writing, so starting at
                        // 0 makes such a target behave like an unmap value.
                        int hardwareRemap = 0;
                        // Both calls must succeed, and the right side runs only if the target
                        // button has a hardware value.
                        if (GetGamepadHardwareRemap(bnd.RemapedTo.Button, ref hardwareRemap, controllerType) &&
                            ApplyGamepadHardwareRemap(ref newKernelRemap, bnd.GamepadButton, (byte)hardwareRemap, controllerType))
                        {
                            if (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || isAdvancedMappingEnabled)
                            {
                                featureFlags |= 4u;
                                bnd.FeatureFlags |= 4u;
                            }
                            if (!string.IsNullOrEmpty(traceWriteTag))
                            {
                                string hardwareDescr = GetGamepadButtonDescriptionForTrace(bnd.RemapedTo.Button, controllerType, false);
                                Tracer.TraceWriteTag(traceWriteTag, String.Format("    Remap                             [Shift {0}]  ", modeIndex + 1) + "Remap     -> " + bndDescr + "to " + hardwareDescr, false);
                            }
                            hardwareButtonPresent = true;

                            // A remapped trigger loses its analog axis unless the target is also a
                            // trigger-type value.
                            if (bnd.GamepadButton == GamepadButton.BTN_LEFT_TRIGGER)
                            {
                                newKernelRemap.Gamepad.LeftTrigger = 0;
                                hardwareTriggersPresent = true;
                                // Example: left trigger remapped to BTN_RIGHT_TRIGGER gets 28 from
                                // GetGamepadHardwareRemap, so LeftTrigger becomes 34, the value
                                // FillGamepadDefaultKernelRemap gives RightTrigger. Any target
                                // other than 34 or 28 leaves the axis at 0.
                                if ((byte)hardwareRemap == 34 || (byte)hardwareRemap == 28)
                                {
                                    newKernelRemap.Gamepad.LeftTrigger = 34;
                                }
                            }
                            else if (bnd.GamepadButton == GamepadButton.BTN_RIGHT_TRIGGER)
                            {
                                newKernelRemap.Gamepad.RightTrigger = 0;
                                hardwareTriggersPresent = true;
                                if ((byte)hardwareRemap == 33 || (byte)hardwareRemap == 27)
                                {
                                    newKernelRemap.Gamepad.RightTrigger = 33;
                                }
                            }
                            // Any source button sent to one of these four values marks triggers as
                            // hardware-changed, even when the source is not a trigger.
                            if ((byte)hardwareRemap == 33 || (byte)hardwareRemap == 34 ||
                                (byte)hardwareRemap == 27 || (byte)hardwareRemap == 28)
                            {
                                hardwareTriggersPresent = true;
                            }
                        }
                    }
                    continue;
                }

                // A binding with activator virtual mapping in this shift needs the physical
                // control routed normally, so a slot the main layer had hardware-remapped is put
                // back.
                if (bnd.IsAnyActivatorVirtualMappingPresent)
                {
                    int gamepadButtonIndex = GetGamepadButtonIndex(bnd.GamepadButton, controllerType, false, true, false);
                    // Buttons with no slot index (-1) are skipped.
                    if (gamepadButtonIndex != -1)
                    {
                        // Only a slot that differs from the default is rewritten and flagged; a
                        // slot already at default counts as no change.
                        if (newKernelRemap.Gamepad.Buttons[gamepadButtonIndex] != defaultKernelRemap.Gamepad.Buttons[gamepadButtonIndex])
                        {
                            newKernelRemap.Gamepad.Buttons[gamepadButtonIndex] = defaultKernelRemap.Gamepad.Buttons[gamepadButtonIndex];
                            hwVirtualMappingButtonPresent = true;

                            if (bnd.GamepadButton == GamepadButton.BTN_LEFT_TRIGGER)
                            {
                                // The trigger axis comes back from the main layer, or 33 if main
                                // had it at 0. Example: main left trigger unmapped (0) gives 33;
                                // main value 34 gives 34 and counts as a hardware trigger change.
                                newKernelRemap.Gamepad.LeftTrigger = mainKernelRemap.Gamepad.LeftTrigger != 0 ? mainKernelRemap.Gamepad.LeftTrigger : (byte)33;
                                if (newKernelRemap.Gamepad.LeftTrigger != 33)
                                {
                                    hardwareTriggersPresent = true;
                                }
                            }
                            else if (bnd.GamepadButton == GamepadButton.BTN_RIGHT_TRIGGER)
                            {
                                // Same rule for the right trigger, with 34 as the fallback and the
                                // non-change value.
                                newKernelRemap.Gamepad.RightTrigger = mainKernelRemap.Gamepad.RightTrigger != 0 ? mainKernelRemap.Gamepad.RightTrigger : (byte)34;
                                if (newKernelRemap.Gamepad.RightTrigger != 34)
                                {
                                    hardwareTriggersPresent = true;
                                }
                            }
                        }
                    }
                    continue;
                }
            }

            // A fully unmapped stick zeroes both axes only with the license unlocked or on a Steam
            // type; otherwise the shift keeps main's axes and the setting is recorded as skipped.
            if (bindings.LeftStickDirectionalGroup.IsUnmapped)
            {
                if (isAdvancedMappingEnabled || controllerType.IsAnySteam())
                {
                    featureFlags |= 4u;
                    newKernelRemap.Gamepad.LeftStickX = 0;
                    newKernelRemap.Gamepad.LeftStickY = 0;
                    stickXYUnmapped = true;
                }
                else
                {
                    skippedAdvancedMapping = true;
                }
            }
            else if (!bindings.LeftStickDirectionalGroup.IsAnyDirectionRemapedOrUnmapped && !bindings.LeftStickDirectionalGroup.IsAnyDirectionVirtualMappingPresent)
            {
                newKernelRemap.Gamepad.LeftStickX = mainKernelRemap.Gamepad.LeftStickX;
                newKernelRemap.Gamepad.LeftStickY = mainKernelRemap.Gamepad.LeftStickY;
            }
            else
            {
                // Any direction change in the shift resets the stick to the default axis values; a
                // change counts only if main had something else.
                newKernelRemap.Gamepad.LeftStickX = 35;
                newKernelRemap.Gamepad.LeftStickY = 36;
                if (newKernelRemap.Gamepad.LeftStickX != mainKernelRemap.Gamepad.LeftStickX || newKernelRemap.Gamepad.LeftStickY != mainKernelRemap.Gamepad.LeftStickY)
                {
                    stickXYchanged = true;
                }
                // Swap and invert are read from the whole shift collection, so this block also
                // rewrites right-stick values. It repeats in the right-stick branch below, where
                // the right axes are first reset to 37/38 and then rewritten.
                if (bindings.IsLeftStickSwapped || bindings.IsRightStickSwapped ||
                    bindings.IsLeftStickXInverted || bindings.IsRightStickXInverted ||
                    bindings.IsLeftStickYInverted || bindings.IsRightStickYInverted)
                {
                    if (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || isAdvancedMappingEnabled)
                    {
                        featureFlags |= 4u;
                        // Unswapped invert picks 39 for X and 40 for Y. Example: left X inverted,
                        // not swapped, gives LeftStickX 39 and LeftStickY stays 36.
                        if (!bindings.IsLeftStickSwapped)
                        {
                            if (bindings.IsLeftStickXInverted)
                            {
                                newKernelRemap.Gamepad.LeftStickX = 39;
                            }
                            if (bindings.IsLeftStickYInverted)
                            {
                                newKernelRemap.Gamepad.LeftStickY = 40;
                            }
                            stickXYchanged = true;
                        }
                        else
                        {
                            // A swapped left stick takes the right stick's default axes (37/38),
                            // or 41/42 when inverted. This needs the license or an Xbox Elite/One
                            // type; otherwise it is recorded as skipped.
                            if (isAdvancedMappingEnabled || controllerType.IsXboxEliteOrOne())
                            {
                                newKernelRemap.Gamepad.LeftStickX = 37;
                                newKernelRemap.Gamepad.LeftStickY = 38;

                                if (bindings.IsLeftStickXInverted)
                                {
                                    newKernelRemap.Gamepad.LeftStickX = 41;
                                }
                                if (bindings.IsLeftStickYInverted)
                                {
                                    newKernelRemap.Gamepad.LeftStickY = 42;
                                }
                                stickXYchanged = true;
                            }
                            else
                            {
                                skippedAdvancedMapping = true;
                            }
                        }
                        // A right stick gets 41/42 when inverted and not swapped. When swapped it
                        // gets 35/36, or 39/40 when inverted, again only with the license or an
                        // Xbox Elite/One type.
                        if (!bindings.IsRightStickSwapped)
                        {
                            if (bindings.IsRightStickXInverted)
                            {
                                newKernelRemap.Gamepad.RightStickX = 41;
                            }
                            if (bindings.IsRightStickYInverted)
                            {
                                newKernelRemap.Gamepad.RightStickY = 42;
                            }
                            stickXYchanged = true;
                        }
                        else
                        {

                            if (isAdvancedMappingEnabled || controllerType.IsXboxEliteOrOne())
                            {

                                newKernelRemap.Gamepad.RightStickX = 35;
                                newKernelRemap.Gamepad.RightStickY = 36;

                                if (bindings.IsRightStickXInverted)
                                {
                                    newKernelRemap.Gamepad.RightStickX = 39;
                                }
                                if (bindings.IsRightStickYInverted)
                                {
                                    newKernelRemap.Gamepad.RightStickY = 40;
                                }
                                stickXYchanged = true;
                            }
                            else
                            {
                                skippedAdvancedMapping = true;
                            }
                        }
                    }
                    else
                    {
                        // A controller type not allowed without the feature, with the license
                        // locked, drops all swap and invert settings and records them as skipped.
                        skippedAdvancedMapping = true;
                    }
                }
            }
            // The right stick follows the same three cases as the left. Its reset values here are
            // 37/38.
            if (bindings.RightStickDirectionalGroup.IsUnmapped)
            {
                if (isAdvancedMappingEnabled || controllerType.IsAnySteam())
                {
                    featureFlags |= 4u;
                    newKernelRemap.Gamepad.RightStickX = 0;
                    newKernelRemap.Gamepad.RightStickY = 0;
                    stickXYUnmapped = true;
                }
                else
                {
                    skippedAdvancedMapping = true;
                }
            }
            else if (!bindings.RightStickDirectionalGroup.IsAnyDirectionRemapedOrUnmapped && !bindings.RightStickDirectionalGroup.IsAnyDirectionVirtualMappingPresent)
            {
                newKernelRemap.Gamepad.RightStickX = mainKernelRemap.Gamepad.RightStickX;
                newKernelRemap.Gamepad.RightStickY = mainKernelRemap.Gamepad.RightStickY;
            }
            else
            {
                // This reset overwrites any right-stick value the left branch's swap/invert block
                // wrote; the block below then applies the same settings again.
                newKernelRemap.Gamepad.RightStickX = 37;
                newKernelRemap.Gamepad.RightStickY = 38;
                if (newKernelRemap.Gamepad.RightStickX != mainKernelRemap.Gamepad.RightStickX || newKernelRemap.Gamepad.RightStickY != mainKernelRemap.Gamepad.RightStickY)
                {
                    stickXYchanged = true;
                }
                if (bindings.IsLeftStickSwapped || bindings.IsRightStickSwapped ||
                    bindings.IsLeftStickXInverted || bindings.IsRightStickXInverted ||
                    bindings.IsLeftStickYInverted || bindings.IsRightStickYInverted)
                {
                    if (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || isAdvancedMappingEnabled)
                    {
                        featureFlags |= 4u;
                        if (!bindings.IsLeftStickSwapped)
                        {
                            if (bindings.IsLeftStickXInverted)
                            {
                                newKernelRemap.Gamepad.LeftStickX = 39;
                            }
                            if (bindings.IsLeftStickYInverted)
                            {
                                newKernelRemap.Gamepad.LeftStickY = 40;
                            }
                            stickXYchanged = true;
                        }
                        else
                        {
                            if (isAdvancedMappingEnabled || controllerType.IsXboxEliteOrOne())
                            {
                                newKernelRemap.Gamepad.LeftStickX = 37;
                                newKernelRemap.Gamepad.LeftStickY = 38;

                                if (bindings.IsLeftStickXInverted)
                                {
                                    newKernelRemap.Gamepad.LeftStickX = 41;
                                }
                                if (bindings.IsLeftStickYInverted)
                                {
                                    newKernelRemap.Gamepad.LeftStickY = 42;
                                }
                                stickXYchanged = true;
                            }
                            else
                            {
                                skippedAdvancedMapping = true;
                            }
                        }
                        if (!bindings.IsRightStickSwapped)
                        {
                            if (bindings.IsRightStickXInverted)
                            {
                                newKernelRemap.Gamepad.RightStickX = 41;
                            }
                            if (bindings.IsRightStickYInverted)
                            {
                                newKernelRemap.Gamepad.RightStickY = 42;
                            }
                            stickXYchanged = true;
                        }
                        else
                        {
                            if (isAdvancedMappingEnabled || controllerType.IsXboxEliteOrOne())
                            {
                                newKernelRemap.Gamepad.RightStickX = 35;
                                newKernelRemap.Gamepad.RightStickY = 36;

                                if (bindings.IsRightStickXInverted)
                                {
                                    newKernelRemap.Gamepad.RightStickX = 39;
                                }
                                if (bindings.IsRightStickYInverted)
                                {
                                    newKernelRemap.Gamepad.RightStickY = 40;
                                }
                                stickXYchanged = true;
                            }
                            else
                            {
                                skippedAdvancedMapping = true;
                            }
                        }
                    }
                    else
                    {
                        skippedAdvancedMapping = true;
                    }
                }
            }

            // A final pass over the table catches changes no matter which path set them. Any axis
            // that is neither 0 nor its default (35–38) counts as changed, including values kept
            // from main.
            if ((newKernelRemap.Gamepad.LeftStickX != 0 && newKernelRemap.Gamepad.LeftStickX != 35) ||
                (newKernelRemap.Gamepad.LeftStickY != 0 && newKernelRemap.Gamepad.LeftStickY != 36) ||
                (newKernelRemap.Gamepad.RightStickX != 0 && newKernelRemap.Gamepad.RightStickX != 37) ||
                (newKernelRemap.Gamepad.RightStickY != 0 && newKernelRemap.Gamepad.RightStickY != 38))
            {
                stickXYchanged = true;
            }
            // Any axis at 0 marks the sticks as unmapped, including a zero inherited from the main
            // layer through the untouched-stick copy.
            if (newKernelRemap.Gamepad.LeftStickX == 0 || newKernelRemap.Gamepad.LeftStickY == 0 ||
                 newKernelRemap.Gamepad.RightStickX == 0 || newKernelRemap.Gamepad.RightStickY == 0)
            {
                stickXYUnmapped = true;
            }
            // Triggers away from their defaults 33/34 but not 0 count as hardware-changed; a
            // trigger at 0 counts as unmapped.
            if ((newKernelRemap.Gamepad.LeftTrigger != 0 && newKernelRemap.Gamepad.LeftTrigger != 33) ||
                (newKernelRemap.Gamepad.RightTrigger != 0 && newKernelRemap.Gamepad.RightTrigger != 34))
            {
                hardwareTriggersPresent = true;
            }
            if (newKernelRemap.Gamepad.LeftTrigger == 0 ||
                 newKernelRemap.Gamepad.RightTrigger == 0)
            {
                triggersUnmapped = true;
            }

            // The curve is built on top of a default deflection, so points the binding does not
            // set keep their defaults.
            if (bindings.LeftStickDirectionalGroup.Sensitivity != null)
            {
                JALRALIA_GAMEPAD_STICK_DEFLECTION stickCurveDeflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBUtils.SetStickCurveDeflectionDefault(ref stickCurveDeflection);
                XBUtils.CopyStickDeflectionFromBinding(bindings.LeftStickDirectionalGroup.Sensitivity, ref stickCurveDeflection);

                if (!isAdvancedMappingEnabled)
                {
                    // With the license locked, a first point whose output is 0 on either axis is
                    // not allowed. Point 0 takes point 1's values on both axes, and the setting is
                    // recorded as skipped.
                    if (stickCurveDeflection.HorizontalPoint[0].NewValue == 0 || stickCurveDeflection.VerticalPoint[0].NewValue == 0)
                    {
                        skippedAdvancedMapping = true;
                        stickCurveDeflection.HorizontalPoint[0].TravelDistance = stickCurveDeflection.HorizontalPoint[1].TravelDistance;
                        stickCurveDeflection.HorizontalPoint[0].NewValue = stickCurveDeflection.HorizontalPoint[1].NewValue;
                        stickCurveDeflection.VerticalPoint[0].TravelDistance = stickCurveDeflection.VerticalPoint[1].TravelDistance;
                        stickCurveDeflection.VerticalPoint[0].NewValue = stickCurveDeflection.VerticalPoint[1].NewValue;
                    }
                }

                // A custom curve needs the license; without it the layer's curve is forced back to
                // default. A non-custom curve only needs the license or an allowed controller
                // type, and is written only if it differs from default.
                if (XBUtils.IsStickCurveDeflectionCustom(ref stickCurveDeflection))
                {
                    if (isAdvancedMappingEnabled)
                    {
                        featureFlags |= 4u;
                        XBUtils.CopyStickDeflection(ref stickCurveDeflection, ref newKernelRemap.Gamepad.LeftStickCurve);
                        stickXYchanged = true;
                    }
                    else
                    {
                        skippedAdvancedMapping = true;
                        XBUtils.SetStickCurveDeflectionDefault(ref newKernelRemap.Gamepad.LeftStickCurve);
                    }
                }
                else
                {
                    if (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || isAdvancedMappingEnabled)
                    {
                        if (!XBUtils.IsStickCurveDeflectionDefault(ref stickCurveDeflection))
                        {
                            featureFlags |= 4u;
                            XBUtils.CopyStickDeflection(ref stickCurveDeflection, ref newKernelRemap.Gamepad.LeftStickCurve);
                            stickXYchanged = true;
                        }
                    }
                    else
                    {
                        // With neither the license nor an allowed type, the left curve is reset to
                        // default even if main had a curve.
                        XBUtils.SetStickCurveDeflectionDefault(ref newKernelRemap.Gamepad.LeftStickCurve);
                    }
                }
            }

            // The right curve follows the same rules as the left.
            if (bindings.RightStickDirectionalGroup.Sensitivity != null)
            {
                JALRALIA_GAMEPAD_STICK_DEFLECTION stickCurveDeflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBUtils.SetStickCurveDeflectionDefault(ref stickCurveDeflection);
                XBUtils.CopyStickDeflectionFromBinding(bindings.RightStickDirectionalGroup.Sensitivity, ref stickCurveDeflection);

                if (!isAdvancedMappingEnabled)
                {
                    if (stickCurveDeflection.HorizontalPoint[0].NewValue == 0 || stickCurveDeflection.VerticalPoint[0].NewValue == 0)
                    {
                        skippedAdvancedMapping = true;
                        stickCurveDeflection.HorizontalPoint[0].TravelDistance = stickCurveDeflection.HorizontalPoint[1].TravelDistance;
                        stickCurveDeflection.HorizontalPoint[0].NewValue = stickCurveDeflection.HorizontalPoint[1].NewValue;
                        stickCurveDeflection.VerticalPoint[0].TravelDistance = stickCurveDeflection.VerticalPoint[1].TravelDistance;
                        stickCurveDeflection.VerticalPoint[0].NewValue = stickCurveDeflection.VerticalPoint[1].NewValue;
                    }
                }

                if (XBUtils.IsStickCurveDeflectionCustom(ref stickCurveDeflection))
                {
                    if (isAdvancedMappingEnabled)
                    {
                        featureFlags |= 4u;
                        XBUtils.CopyStickDeflection(ref stickCurveDeflection, ref newKernelRemap.Gamepad.RightStickCurve);
                        stickXYchanged = true;
                    }
                    else
                    {
                        skippedAdvancedMapping = true;
                        XBUtils.SetStickCurveDeflectionDefault(ref newKernelRemap.Gamepad.RightStickCurve);
                    }
                }
                else
                {
                    if (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || isAdvancedMappingEnabled)
                    {
                        if (!XBUtils.IsStickCurveDeflectionDefault(ref stickCurveDeflection))
                        {
                            featureFlags |= 4u;
                            XBUtils.CopyStickDeflection(ref stickCurveDeflection, ref newKernelRemap.Gamepad.RightStickCurve);
                            stickXYchanged = true;
                        }
                    }
                    else
                    {
                        XBUtils.SetStickCurveDeflectionDefault(ref newKernelRemap.Gamepad.RightStickCurve);
                    }
                }
            }

            // The touchpad flag is set only with the license, a Sony-touchpad type, and the parent
            // collection reporting the touchpad unmapped for layer modeIndex + 1. In every other
            // case it is cleared, even if the main layer had set it.
            if (isAdvancedMappingEnabled && controllerType.IsGamepadWithSonyTouchpad() &&
                IsSonyTouchpadUnmapped(((ShiftXBBindingCollection)bindings).ParentBindingCollection, true, modeIndex + 1))
            {
                SetRemapFlagTouchpad(ref newKernelRemap.Gamepad.Flags);
                unmappingTouchpadPresent = true;
            }
            else
            {
                ResetRemapFlagTouchpad(ref newKernelRemap.Gamepad.Flags);
            }

            // For this one combination of virtual mapping, hidden original gamepad and bitmask
            // value, the gyro flag is not touched at all and keeps what the clone of main carried.
            if (!(configDataAnalyzer.VirtualGamepadMapping && configDataAnalyzer.HideOriginalGamepad && configDataAnalyzer.ApplyToPhysicalBitmask == 32768u))
            {
                if (isAdvancedMappingEnabled && IsGyroAccelUnmapped(controllerType, ((ShiftXBBindingCollection)bindings).ParentBindingCollection, isAdvancedMappingEnabled, true, modeIndex + 1))
                {
                    SetRemapFlagGyro(ref newKernelRemap.Gamepad.Flags);
                    unmappingGyroAccelPresent = true;
                }
                else
                {
                    ResetRemapFlagGyro(ref newKernelRemap.Gamepad.Flags);
                }
            }

            // The argument passed below is always true here, so the buttons, sticks and triggers
            // flags are only ever set, never cleared. When nothing changed, they keep the main
            // layer's state.
            if (unmappingButtonPresent || hwVirtualMappingButtonPresent || hardwareButtonPresent)
            {
                bool changed = unmappingButtonPresent || hardwareButtonPresent;
                changed |= hwVirtualMappingButtonPresent;
                ChangeRemapFlagButtons(ref newKernelRemap.Gamepad.Flags, changed);
            }
            if (stickXYUnmapped || stickXYchanged)
            {
                ChangeRemapFlagSticks(ref newKernelRemap.Gamepad.Flags, stickXYUnmapped || stickXYchanged);
            }
            if (triggersUnmapped || hardwareTriggersPresent)
            {
                ChangeRemapFlagTriggers(ref newKernelRemap.Gamepad.Flags, triggersUnmapped || hardwareTriggersPresent);
            }

            // Outputs are ORed in, so results from earlier shifts and from the main pass are kept.
            unmappingShiftPresent |= unmappingButtonPresent || triggersUnmapped || stickXYUnmapped || unmappingTouchpadPresent || unmappingGyroAccelPresent;
            // The hardware result also reads the table flags, so sticks or triggers flagged in the
            // main layer and inherited by this clone count as well.
            hardwareShiftPresent |= hwVirtualMappingButtonPresent || hardwareButtonPresent || IsRemapFlagTriggersPresent(ref newKernelRemap.Gamepad.Flags) || IsRemapFlagSticksPresent(ref newKernelRemap.Gamepad.Flags);
            // Motor flags inherited from the table also count toward hardware mapping.
            hwMappingWithoutUnmappingPresent |= hardwareButtonPresent || hardwareTriggersPresent || stickXYchanged || IsRemapFlagMotorsPresent(ref newKernelRemap.Gamepad.Flags);
        }

        /// <summary>
        /// Fills a blank table with the identity button mapping, default axis values, default
        /// curves, full motor scale and the flags that depend on controller type and settings. Both
        /// prepare methods build their baseline from it.
        /// </summary>
        public static void FillGamepadDefaultKernelRemap(ref JALRALIA_KERNEL_REMAP newXboxMap, ControllerTypeEnum controllerType, IUserSettingsService userSettingsService, bool isAdvancedMappingFeatureUnlocked = false)
        {
            // For these types the table is left exactly as passed in, so callers keep whatever
            // CreateBlankInstance produced.
            if (XBEliteWPF.Utils.Extensions.ControllerTypeExtensions.IsAnyAzeron(controllerType) || XBEliteWPF.Utils.Extensions.ControllerTypeExtensions.IsEngineControllerControlPad(controllerType))
            {
                return;
            }

            bool settingsLedSupported = false;
            var ledSupportedType = XBEliteWPF.Utils.Extensions.ControllerTypeExtensions.ConvertEnumToLEDSupportedType(controllerType);
            if (ledSupportedType != null)
            {
                // LED flag support depends on the per-device setting's IsExclusiveAccess.
                // userSettingsService is used only when the type has an LED-supported mapping.
                settingsLedSupported = userSettingsService.PerDeviceGlobalLedSettings[ledSupportedType.Value].IsExclusiveAccess;
            }


            // The registry value defaults to 1, so paddles are locked unless the setting is
            // present and converts to false.
            bool disableXBPaddlesOnLocked = Convert.ToBoolean(RegistryHelper.GetValue("Config", "DisablePaddlesOnLocked", 1, false));

            // init default remap:
            for (int i = 0; i < 32; i++)
            {
                // Slot i maps to value i + 1. Example: slot 0 holds 1 and slot 31 holds 32, so 0
                // is free for an unmap.
                newXboxMap.Gamepad.Buttons[i] = (byte)(i + 1);
            }
            if (XBEliteWPF.Utils.Extensions.ControllerTypeExtensions.IsAnyXboxElite(controllerType)
                || XBEliteWPF.Utils.Extensions.ControllerTypeExtensions.IsGamepadWithSonyTouchpad(controllerType))
            {
                // Xbox Elite and Sony-touchpad types start with slots 12 to 15 at 0.
                newXboxMap.Gamepad.Buttons[12] = 0;
                newXboxMap.Gamepad.Buttons[14] = 0;
                newXboxMap.Gamepad.Buttons[13] = 0;
                newXboxMap.Gamepad.Buttons[15] = 0;
            }
            // These trigger and stick axis values are the defaults that the shift code compares
            // against: 33/34 for triggers and 35–38 for stick axes.
            newXboxMap.Gamepad.LeftTrigger = 33;
            newXboxMap.Gamepad.RightTrigger = 34;
            newXboxMap.Gamepad.LeftTriggerMin = 0;
            // Both triggers start with the range 0 to 32768.
            newXboxMap.Gamepad.LeftTriggerMax = 32768;
            newXboxMap.Gamepad.RightTriggerMin = 0;
            newXboxMap.Gamepad.RightTriggerMax = 32768;

            // Stick axes start at their defaults with zero deltas and radial curves.
            newXboxMap.Gamepad.LeftStickX = 35;
            newXboxMap.Gamepad.LeftStickY = 36;
            newXboxMap.Gamepad.RightStickX = 37;
            newXboxMap.Gamepad.RightStickY = 38;
            newXboxMap.Gamepad.LeftStickXDelta = 0;
            newXboxMap.Gamepad.LeftStickYDelta = 0;
            newXboxMap.Gamepad.RightStickXDelta = 0;
            newXboxMap.Gamepad.RightStickYDelta = 0;
            newXboxMap.Gamepad.LeftStickCurveRadial = true;
            newXboxMap.Gamepad.RightStickCurveRadial = true;
            XBUtils.SetStickCurveDeflectionDefault(ref newXboxMap.Gamepad.LeftStickCurve);
            XBUtils.SetStickCurveDeflectionDefault(ref newXboxMap.Gamepad.RightStickCurve);

            // All four motors start at a scale of 100.
            newXboxMap.Gamepad.ScaleFactorLeftMotor = 100;
            newXboxMap.Gamepad.ScaleFactorRightMotor = 100;
            newXboxMap.Gamepad.ScaleFactorLeftTriggerMotor = 100;
            newXboxMap.Gamepad.ScaleFactorRightTriggerMotor = 100;

            // Button, trigger and stick flags are reset only for types not allowed hardware
            // mapping without the feature; other types keep whatever flags the passed-in table
            // already had.
            if (!XBEliteWPF.Utils.Extensions.ControllerTypeExtensions.IsAllowedHardwareMappingWithoutAdvancedFeature(controllerType))
            {
                ResetRemapFlagButtons(ref newXboxMap.Gamepad.Flags); ResetRemapFlagTriggers(ref newXboxMap.Gamepad.Flags);
                ResetRemapFlagSticks(ref newXboxMap.Gamepad.Flags);
            }
            // The motor flag is reset for every type that gets this far.
            ResetRemapFlagMotors(ref newXboxMap.Gamepad.Flags);
            if (settingsLedSupported)
            {
                SetRemapFlagLeds(ref newXboxMap.Gamepad.Flags);
            }
            if (disableXBPaddlesOnLocked && XBEliteWPF.Utils.Extensions.ControllerTypeExtensions.IsAnyXboxElite(controllerType))
            {
                SetRemapFlagLockPaddles(ref newXboxMap.Gamepad.Flags);
            }
        }

        /// <summary>
        /// Turns a target button into the slot value written into the table. It returns false for
        /// buttons with no hardware value. Some cases return true without writing, so the caller's
        /// starting value is used.
        /// </summary>
        static private bool GetGamepadHardwareRemap(GamepadButton button, ref int hardwareValue, ControllerTypeEnum controllerType)
        {
            switch (button)
            {
                case GamepadButton.BUTTON_1:
                    hardwareValue = 1;
                    return true;
                case GamepadButton.BUTTON_2:
                    hardwareValue = 2;
                    return true;
                case GamepadButton.BUTTON_3:
                    hardwareValue = 3;
                    return true;
                case GamepadButton.BUTTON_4:
                    hardwareValue = 4;
                    return true;
                case GamepadButton.BUTTON_5:
                    hardwareValue = 5;
                    return true;
                case GamepadButton.BUTTON_6:
                    hardwareValue = 6;
                    return true;
                case GamepadButton.BUTTON_7:
                    hardwareValue = 7;
                    return true;
                case GamepadButton.BUTTON_8:
                    hardwareValue = 8;
                    return true;
                case GamepadButton.BUTTON_9:
                    hardwareValue = 9;
                    return true;
                case GamepadButton.BUTTON_10:
                    hardwareValue = 10;
                    return true;
                case GamepadButton.BUTTON_11:
                    // On SonyDualshock3Adapter this case returns true but leaves hardwareValue as
                    // passed in; the caller starts it at 0.
                    if (controllerType != ControllerTypeEnum.SonyDualshock3Adapter)
                    {
                        hardwareValue = 11;
                    }
                    return true;
                case GamepadButton.BUTTON_12:
                    // BUTTON_12 only gets 12 on the listed types; on others it returns true
                    // without writing.
                    if (controllerType.IsGamepadWithSonyTouchpad()
                        || controllerType.IsNintendoSwitch()
                        || controllerType.IsGoogle()
                        || controllerType.IsGeneric14B()
                        || controllerType.IsSwitchOnlineN64()
                        || controllerType.IsSega())
                    {
                        hardwareValue = 12;
                    }
                    return true;
                case GamepadButton.BUTTON_13:
                    // BUTTON_13 maps to 21, not 13, and only on the listed types.
                    if (controllerType.IsGoogle()
                        || controllerType.IsAnySonyDualSense()
                        || controllerType.IsXboxOneX()
                        || controllerType.IsRazerWolverine2()
                        || controllerType.IsNVidiaShield())
                    {
                        hardwareValue = 21;
                    }
                    return true;
                // D-pad directions map to 29–32 on every type.
                case GamepadButton.BTN_DPAD_UP:
                    hardwareValue = 29;
                    return true;
                case GamepadButton.BTN_DPAD_DOWN:
                    hardwareValue = 30;
                    return true;
                case GamepadButton.BTN_DPAD_LEFT:
                    hardwareValue = 31;
                    return true;
                case GamepadButton.BTN_DPAD_RIGHT:
                    hardwareValue = 32;
                    return true;
                // Trigger buttons map to 27 and 28. The shift code treats these, together with 33
                // and 34, as trigger values.
                case GamepadButton.BTN_LEFT_TRIGGER:
                    hardwareValue = 27;
                    return true;
                case GamepadButton.BTN_RIGHT_TRIGGER:
                    hardwareValue = 28;
                    return true;
                // The trackpad click shares value 12 with BUTTON_12 on the listed types; on other
                // types it returns true without writing.
                case GamepadButton.BTN_TRACKPAD_1_CLICK:
                    if(controllerType.IsGamepadWithSonyTouchpad() || controllerType.IsHoriMiniDualshock4() || controllerType.IsNVidiaShield2015())
                        hardwareValue = 12;
                    return true;
                // Buttons not listed return false, so the caller applies no hardware remap.
                default:
                    return false;
            }
        }

       
        #endregion // END Gamepad
       
    }
    // END CLASS MacroCompiler

}
