/*
 * Compiles one button binding into a press macro byte array and a release macro byte array, kept
 * in _compiledPressMacroBytes and _compiledReleaseMacroBytes. Each compile method can write a
 * two-line trace and hands the work to an activator's own compile method. It then joins that
 * activator's press and release bytes, in order, into the two fields. CompileJumpToLayer is
 * different when toggle or turbo is locked: it first changes the JumpToShift values on the binding
 * or on the target layer, compiles through the single-activator or all-activators path, and then
 * puts the old values back. JumpToShiftSave holds each old value, and JumpToShiftRestore marks
 * which entries still need restoring.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using JalraLia.NET.Common.Utils;
using reWASDCommon.Enums;
using BelsaZo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        public partial class MacroCompilerButtonBinding
        {
            /// <summary>
            /// Returns false at once when no activator has a jump-to-layer, and true only when the
            /// compile branch that runs reports success. Both compile calls pass onlyJumpToLayer as
            /// true and use a reduced license instead of the caller's. The JumpToShift rewrite
            /// before the compile and the restore after it must stay paired: the restore looks only
            /// at entries that the rewrite marked.
            /// </summary>
            public bool CompileJumpToLayer(ref REWASD_CONTROLLER_PROFILE controllerProfile, ref List<MaskItemConditionCompiler> maskItemConditions, ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, bool controllerTriggerRumbleMotorPresent, LicenseData licenseData, VirtualSticks virtualSticks,
                ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, bool isMask = false, bool isMaskItem = false, bool breakOnShiftChange = false, byte modeIndex = 0, string traceWriteTag = "", string logText = "")
            {
                var retVal = false;
                // Passed by ref to the compile call and not read again afterwards.
                var isCheatsExist = false;

                // Only the turbo and toggle unlock states are copied from licenseData; the other
                // three constructor arguments are false. The downstream compile sees this copy.
                // The unchanged licenseData still decides whether the rewrite and restore blocks
                // run, so both blocks see the same condition.
                var localLicenseData = new LicenseData(
                    false,
                    licenseData.IsTurboFeatureUnlocked,
                    licenseData.IsToggleFeatureUnlocked,
                    false,
                    false);


                // Mouse, keyboard and deflection data are built fresh here rather than taken from
                // the caller, so the jump-to-layer compile does not depend on the caller's
                // settings for these.
                var mouseData = new MouseData(0, 0, 0, 0);
                var keyboardData = default(KeyboardData);
                var maxDeflectionData = default(MaxDeflectionData);
                maxDeflectionData.InitMaxDeflectionData(32768);


                // This exit happens before any JumpToShift value is changed, so nothing is left
                // waiting to be restored.
                if (_binding.IsAnyActivatorJumpToLayerPresent == false)
                {
                    return false;
                }

                // Reset on every call so each compile starts the counter from the same value.
                _jmpToLayerCounter = -1;

                // The old output is cleared first. If neither compile branch below runs, the
                // fields stay null and no stale bytes from an earlier compile remain.
                if (IsCompiledPressMacroBytesNotNull)
                {
                    _compiledPressMacroBytes = null;
                }

                if (IsCompiledReleaseMacroBytesNotNull)
                {
                    _compiledReleaseMacroBytes = null;
                }


                // The same condition guards the restore block further down. When toggle and turbo
                // are both unlocked, neither block runs and the binding is compiled exactly as
                // configured.
                if (licenseData.IsToggleFeatureUnlocked == false || licenseData.IsTurboFeatureUnlocked == false)
                {
                    // In mode 0 the rewrite acts on the layer each activator jumps to. It turns
                    // off the jump on the activator's shift counterpart, and on the target layer
                    // it makes the Release activator jump to layer 0.
                    if (modeIndex == 0)
                    {
                        foreach (var activatorKeyPair1 in _binding.ActivatorXBBindingDictionary)
                        {
                            var activator1 = activatorKeyPair1.Key;
                            var activatorXBBinding1 = activatorKeyPair1.Value;
                            // Start and Release entries are skipped, and so are null values. A
                            // target of 0, or the -1 written by these blocks, never passes the ">
                            // 0" filter.
                            if (activator1 != ActivatorType.Start && activator1 != ActivatorType.Release && activatorXBBinding1 != null && activatorXBBinding1.JumpToShift > 0)
                            {
                                var shiftXBBinding1 = activatorXBBinding1.GetXBBindingByLayer(activatorXBBinding1.JumpToShift, false);
                                var activatorXBBindingShift1 = activatorXBBinding1.ShiftActivatorXBBinding;
                                // The original target goes into JumpToShiftSave before -1 is
                                // written, so the restore can put it back. JumpToShiftRestore
                                // marks this entry for that restore.
                                if (activatorXBBindingShift1 != null && activatorXBBindingShift1.IsJumpToShiftPresent)
                                {
                                    activatorXBBindingShift1.JumpToShiftSave = activatorXBBindingShift1.JumpToShift;
                                    activatorXBBindingShift1.JumpToShift = -1;
                                    activatorXBBindingShift1.JumpToShiftRestore = true;
                                }
                                if (shiftXBBinding1 != null)
                                {
                                    // HasRelease is read before FillEmpty adds a Release entry.
                                    // This is the only record of whether the entry existed
                                    // beforehand.
                                    var hasRelease1 = shiftXBBinding1.ActivatorXBBindingDictionary.HasRelease;
                                    if (hasRelease1 == false)
                                    {
                                        shiftXBBinding1.ActivatorXBBindingDictionary.FillEmpty(ActivatorType.Release);
                                    }
                                    // TryGetValue can return null. In that case nothing is saved
                                    // or marked, so the restore has nothing to undo for this
                                    // layer.
                                    var activatorXBBindingShiftRelease1 = shiftXBBinding1.ActivatorXBBindingDictionary.TryGetValue(ActivatorType.Release);
                                    if (activatorXBBindingShiftRelease1 != null)
                                    {
                                        activatorXBBindingShiftRelease1.JumpToShiftSave = activatorXBBindingShiftRelease1.JumpToShift;
                                        activatorXBBindingShiftRelease1.JumpToShift = 0;
                                        activatorXBBindingShiftRelease1.JumpToShiftRestore = true;
                                        // DeleteActivator is true when the entry was created just
                                        // for this compile. Example: if the target layer had no
                                        // Release, hasRelease1 is false, FillEmpty adds one, and
                                        // this flag becomes true, so the restore empties it again
                                        // instead of restoring a target.
                                        activatorXBBindingShiftRelease1.DeleteActivator = !hasRelease1;
                                    }

                                }
                            }
                        }
                    }
                    // This is a separate "if", but it cannot overlap the mode-0 branch. With
                    // modeIndex above 0, the binding's own activators are changed instead of those
                    // on a target layer.
                    if (modeIndex > 0)
                    {
                        foreach (var activatorKeyPair2 in _binding.ActivatorXBBindingDictionary)
                        {
                            var activator2 = activatorKeyPair2.Key;
                            var activatorXBBinding2 = activatorKeyPair2.Value;
                            if (activator2 != ActivatorType.Start && activator2 != ActivatorType.Release && activatorXBBinding2 != null && activatorXBBinding2.JumpToShift > 0)
                            {
                                // The old target is saved, the jump is turned off with -1, and the
                                // entry is marked. The restore later finds it by this mark,
                                // because JumpToShift no longer passes the "> 0" filter.
                                activatorXBBinding2.JumpToShiftSave = activatorXBBinding2.JumpToShift;
                                activatorXBBinding2.JumpToShift = -1;
                                activatorXBBinding2.JumpToShiftRestore = true;
                            }
                        }
                        // As in mode 0, HasRelease is recorded before FillEmpty so the restore can
                        // tell a created Release entry from an existing one.
                        var hasRelease2 = _binding.ActivatorXBBindingDictionary.HasRelease;
                        if (hasRelease2 == false)
                        {
                            _binding.ActivatorXBBindingDictionary.FillEmpty(ActivatorType.Release);
                        }
                        var activatorXBBindingRelease2 = _binding.ActivatorXBBindingDictionary.TryGetValue(ActivatorType.Release);
                        if (activatorXBBindingRelease2 != null)
                        {
                            // The binding's own Release activator is made to jump to layer 0 while
                            // compiling, with its earlier target kept in JumpToShiftSave.
                            activatorXBBindingRelease2.JumpToShiftSave = activatorXBBindingRelease2.JumpToShift;
                            activatorXBBindingRelease2.JumpToShift = 0;
                            activatorXBBindingRelease2.JumpToShiftRestore = true;
                            activatorXBBindingRelease2.DeleteActivator = !hasRelease2;
                        }
                    }
                }


                // If neither branch applies, retVal stays false and the output fields stay null
                // after the clearing above. Both calls pass onlyZeroRumble as false and use the
                // reduced license instead of licenseData.
                if (IsOnlySingleActivatorExist())
                {//есть толко морда
                    if (CompileOnlySingleActivator(ref controllerProfile, false, true, ref maskItemConditions,
                        ref controllerTypeList, ref controllerBitmaskList, false, controllerTriggerRumbleMotorPresent,
                        false, ref isCheatsExist, localLicenseData, mouseData, keyboardData, maxDeflectionData, ref virtualSticks,
                        ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature,
                        false, isMask, isMaskItem, breakOnShiftChange, modeIndex, traceWriteTag, logText))
                    {
                        retVal = true;
                    }
                }
                else if (_binding.IsAnyActivatorVirtualMappingPresent)
                {//есть один из виртуальных активаторов, но нет морды
                    if (CompileAllActivators(ref controllerProfile, false, true, ref maskItemConditions,
                        ref controllerTypeList, ref controllerBitmaskList, false, controllerTriggerRumbleMotorPresent,
                        false, ref isCheatsExist, localLicenseData, mouseData, keyboardData, maxDeflectionData, ref virtualSticks,
                        ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, false, isMask, isMaskItem,
                        breakOnShiftChange, modeIndex, traceWriteTag, logText))
                    {
                        retVal = true;
                    }
                }


                // Uses the unchanged licenseData, so it matches the rewrite condition exactly.
                // Every value the rewrite changed is put back before returning.
                if (licenseData.IsToggleFeatureUnlocked == false || licenseData.IsTurboFeatureUnlocked == false)
                {
                    if (modeIndex == 0)
                    {
                        foreach (var activatorKeyPair3 in _binding.ActivatorXBBindingDictionary)
                        {
                            var activator3 = activatorKeyPair3.Key;
                            var activatorXBBinding3 = activatorKeyPair3.Value;
                            // The top-level activator's JumpToShift was not changed in mode 0,
                            // because only its shift counterpart and the target layer's Release
                            // were. So this filter selects the same activators that the rewrite
                            // visited.
                            if (activator3 != ActivatorType.Start && activator3 != ActivatorType.Release && activatorXBBinding3 != null && activatorXBBinding3.JumpToShift > 0)
                            {
                                var activatorXBBindingShift3 = activatorXBBinding3.ShiftActivatorXBBinding;
                                // Only counterparts marked by the rewrite are restored. The
                                // null-conditional skips activators that have no shift
                                // counterpart.
                                if (activatorXBBindingShift3?.JumpToShiftRestore == true)
                                {
                                    activatorXBBindingShift3.JumpToShiftRestore = false;
                                    activatorXBBindingShift3.JumpToShift = activatorXBBindingShift3.JumpToShiftSave;
                                    // The save slot is set back to -1 once the original value is
                                    // back, so a later compile does not see a leftover saved
                                    // target.
                                    activatorXBBindingShift3.JumpToShiftSave = -1;
                                }
                                // The target layer is looked up again from the unchanged
                                // JumpToShift, so this is the same layer whose Release entry was
                                // changed during the rewrite.
                                var shiftXBBinding3 = activatorXBBinding3.GetXBBindingByLayer(activatorXBBinding3.JumpToShift, false);
                                if (shiftXBBinding3 != null)
                                {
                                    var hasRelease3 = shiftXBBinding3.ActivatorXBBindingDictionary.HasRelease;
                                    if (hasRelease3 == true)
                                    {
                                        // A Release entry that was added only for the compile is
                                        // emptied again. One that existed before keeps its
                                        // content and gets its saved jump target back.
                                        var activatorXBBindingShiftRelease3 = shiftXBBinding3.ActivatorXBBindingDictionary[ActivatorType.Release];
                                        if (activatorXBBindingShiftRelease3.DeleteActivator == true)
                                        {
                                            shiftXBBinding3.ActivatorXBBindingDictionary.FillEmpty(ActivatorType.Release);
                                        }
                                        else if (activatorXBBindingShiftRelease3.JumpToShiftRestore == true)
                                        {
                                            activatorXBBindingShiftRelease3.JumpToShiftRestore = false;
                                            activatorXBBindingShiftRelease3.JumpToShift = activatorXBBindingShiftRelease3.JumpToShiftSave;
                                            activatorXBBindingShiftRelease3.JumpToShiftSave = -1;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Here the filter drops the "JumpToShift > 0" check. During the rewrite those
                    // values became -1 and would no longer match, so the JumpToShiftRestore flag
                    // alone picks the entries to restore.
                    if (modeIndex > 0)
                    {
                        foreach (var activatorKeyPair4 in _binding.ActivatorXBBindingDictionary)
                        {
                            var activator4 = activatorKeyPair4.Key;
                            var activatorXBBinding4 = activatorKeyPair4.Value;
                            if (activator4 != ActivatorType.Start && activator4 != ActivatorType.Release)
                            {
                                if (activatorXBBinding4?.JumpToShiftRestore == true)
                                {
                                    activatorXBBinding4.JumpToShiftRestore = false;
                                    activatorXBBinding4.JumpToShift = activatorXBBinding4.JumpToShiftSave;
                                    activatorXBBinding4.JumpToShiftSave = -1;
                                }
                            }
                        }
                        // The deletion case is checked before the restore case. A Release entry
                        // that was created for the compile is emptied again, even though it is
                        // also marked for restore.
                        if (_binding.ActivatorXBBindingDictionary.HasRelease && _binding.ActivatorXBBindingDictionary[ActivatorType.Release].DeleteActivator == true)
                        {
                            _binding.ActivatorXBBindingDictionary.FillEmpty(ActivatorType.Release);
                        }
                        else if (_binding.ActivatorXBBindingDictionary.HasRelease && _binding.ActivatorXBBindingDictionary[ActivatorType.Release].JumpToShiftRestore == true)
                        {
                            // The binding's own Release activator gets its saved jump target back,
                            // and its save slot is cleared to -1.
                            var activatorXBBindingRelease4 = _binding.ActivatorXBBindingDictionary[ActivatorType.Release];
                            activatorXBBindingRelease4.JumpToShiftRestore = false;
                            activatorXBBindingRelease4.JumpToShift = activatorXBBindingRelease4.JumpToShiftSave;
                            activatorXBBindingRelease4.JumpToShiftSave = -1;
                        }
                    }
                }


                return retVal;
            }

            /// <summary>
            /// Compiles the binding's single activator as mouse-driven stick input. Unlike
            /// CompileJumpToLayer, this method always leaves both output fields non-null. If the
            /// activator produced no bytes, each field becomes an empty array, because ToArray on
            /// an empty list returns a zero-length array.
            /// </summary>
            public bool CompileStickMouse(ushort controllerIndexBitmask, bool isTiltMode, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, bool additionalStickNativeMode,
                byte mouseSensitivity = 4, byte wheelDeflection = 13, string traceWriteTag = "", string logText = "", REWASD_CURVE_TYPE curve = REWASD_CURVE_TYPE.XBEliteCurveLinear, byte modeIndex = 0, short rotation = 0)
            {
                var compiledPressMacroBytesList = new List<byte[]>();
                var compiledReleaseMacroBytesList = new List<byte[]>();

                // The old output is cleared before the trace and the activator compile. A throw
                // from the activator then leaves null rather than bytes from an earlier compile.
                if (IsCompiledPressMacroBytesNotNull)
                {
                    _compiledPressMacroBytes = null;
                }

                if (IsCompiledReleaseMacroBytesNotNull)
                {
                    _compiledReleaseMacroBytes = null;
                }

                // Tracing happens only when a tag is given. The caller's logText is written first,
                // then an indented summary. Example: for an unmapped binding whose single
                // activator has a one-key mapping with MappedKeyBytes 30, the summary reads
                // "Mapping   -> [Unmapped] Single: (0x1E - " followed by the key's description and
                // ")".
                if (!String.IsNullOrEmpty(traceWriteTag))
                {
                    string revLogText = "Mapping";
                    revLogText += "   -> ";

                    revLogText += object.Equals(_binding.RemapedTo, GamepadButtonDescription.Unmapped) ? "[Unmapped] " : "";

                    revLogText += "Single:";
                    revLogText += _binding.SingleActivator.IsOneKeyVirtualMappingPresent ? $" (0x{_binding.SingleActivator.MappedKeyBytes:X2} - {_binding.SingleActivator.MappedKey.Description})" : "";

                    Tracer.TraceWriteTag(traceWriteTag, logText, false);
                    Tracer.TraceWriteTag(traceWriteTag, "                                                 " + revLogText, false);
                }

                // The activator's return value is passed through unchanged. The byte arrays it
                // leaves on the activator are collected afterwards whatever that result is.
                var retVal = _binding.SingleActivator.CompileMouseAnalog(controllerIndexBitmask, isTiltMode, ref deflectionPoints, additionalStickNativeMode, mouseSensitivity, wheelDeflection, curve, modeIndex, rotation);

                if (_binding.SingleActivator.ActivatorCompiledPressMacroBytes != null)
                {
                    // Only the single activator contributes, so each list holds at most one array.
                    // The join then simply copies it, or gives an empty array when the activator
                    // left null.
                    compiledPressMacroBytesList.Add(_binding.SingleActivator.ActivatorCompiledPressMacroBytes);
                }

                if (_binding.SingleActivator.ActivatorCompiledReleaseMacroBytes != null)
                {
                    compiledReleaseMacroBytesList.Add(_binding.SingleActivator.ActivatorCompiledReleaseMacroBytes);
                }

                // SelectMany joins the listed arrays in insertion order. Press and release are
                // joined separately and never mixed.
                _compiledPressMacroBytes = compiledPressMacroBytesList.SelectMany((bytes) => bytes).ToArray();
                _compiledReleaseMacroBytes = compiledReleaseMacroBytesList.SelectMany((bytes) => bytes).ToArray();

                return retVal;
            }

            /// <summary>
            /// Follows the same clear, trace, delegate and collect steps as CompileStickMouse, but
            /// hands the caller's keyboardData to the activator's keyboard analog compile. Both
            /// output fields also end up non-null here.
            /// </summary>
            public bool CompileStickKeyboard(ushort controllerIndexBitmask, bool isTiltMode, KeyboardData keyboardData, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, string traceWriteTag = "", string logText = "", byte modeIndex = 0)
            {
                var compiledPressMacroBytesList = new List<byte[]>();
                var compiledReleaseMacroBytesList = new List<byte[]>();

                if (IsCompiledPressMacroBytesNotNull)
                {
                    _compiledPressMacroBytes = null;
                }

                if (IsCompiledReleaseMacroBytesNotNull)
                {
                    _compiledReleaseMacroBytes = null;
                }

                if (!String.IsNullOrEmpty(traceWriteTag))
                {
                    string revLogText = "Mapping";
                    revLogText += "   -> ";

                    revLogText += object.Equals(_binding.RemapedTo, GamepadButtonDescription.Unmapped) ? "[Unmapped] " : "";

                    revLogText += "Single:";
                    revLogText += _binding.SingleActivator.IsOneKeyVirtualMappingPresent ? $" (0x{_binding.SingleActivator.MappedKeyBytes:X2} - {_binding.SingleActivator.MappedKey.Description})" : "";

                    Tracer.TraceWriteTag(traceWriteTag, logText, false);
                    Tracer.TraceWriteTag(traceWriteTag, "                                                 " + revLogText, false);
                }

                // deflectionPoints is passed by ref, so the activator can change the caller's
                // list. The return value of this method is the activator's result.
                var retVal = _binding.SingleActivator.CompileKeyboardAnalog(controllerIndexBitmask, isTiltMode, keyboardData, ref deflectionPoints, modeIndex);

                if (_binding.SingleActivator.ActivatorCompiledPressMacroBytes != null)
                {
                    compiledPressMacroBytesList.Add(_binding.SingleActivator.ActivatorCompiledPressMacroBytes);
                }

                if (_binding.SingleActivator.ActivatorCompiledReleaseMacroBytes != null)
                {
                    compiledReleaseMacroBytesList.Add(_binding.SingleActivator.ActivatorCompiledReleaseMacroBytes);
                }

                // An activator that produced nothing gives empty arrays here rather than null.
                _compiledPressMacroBytes = compiledPressMacroBytesList.SelectMany((bytes) => bytes).ToArray();
                _compiledReleaseMacroBytes = compiledReleaseMacroBytesList.SelectMany((bytes) => bytes).ToArray();

                return retVal;
            }

            /// <summary>
            /// Uses the same clear, trace, delegate and collect steps to compile the single
            /// activator's stick direction into a virtual direction. The mode index and the
            /// native-mode flag go straight to the activator.
            /// </summary>
            public bool CompileStickDirectionToVirtualDirection(ushort controllerIndexBitmask, bool isTiltMode, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, bool additionalStickNativeMode, string traceWriteTag = "", string logText = "", byte modeIndex = 0)
            {
                var compiledPressMacroBytesList = new List<byte[]>();
                var compiledReleaseMacroBytesList = new List<byte[]>();

                if (IsCompiledPressMacroBytesNotNull)
                {
                    _compiledPressMacroBytes = null;
                }

                if (IsCompiledReleaseMacroBytesNotNull)
                {
                    _compiledReleaseMacroBytes = null;
                }

                if (!String.IsNullOrEmpty(traceWriteTag))
                {
                    string revLogText = "Mapping";
                    revLogText += "   -> ";

                    revLogText += object.Equals(_binding.RemapedTo, GamepadButtonDescription.Unmapped) ? "[Unmapped] " : "";

                    revLogText += "Single:";
                    revLogText += _binding.SingleActivator.IsOneKeyVirtualMappingPresent ? $" (0x{_binding.SingleActivator.MappedKeyBytes:X2} - {_binding.SingleActivator.MappedKey.Description})" : "";

                    Tracer.TraceWriteTag(traceWriteTag, logText, false);
                    Tracer.TraceWriteTag(traceWriteTag, "                                                 " + revLogText, false);
                }

                var retVal = _binding.SingleActivator.CompileStickDirectionToVirtualDirection(controllerIndexBitmask, isTiltMode, ref deflectionPoints, additionalStickNativeMode, modeIndex);

                if (_binding.SingleActivator.ActivatorCompiledPressMacroBytes != null)
                {
                    compiledPressMacroBytesList.Add(_binding.SingleActivator.ActivatorCompiledPressMacroBytes);
                }

                if (_binding.SingleActivator.ActivatorCompiledReleaseMacroBytes != null)
                {
                    compiledReleaseMacroBytesList.Add(_binding.SingleActivator.ActivatorCompiledReleaseMacroBytes);
                }

                // As in the other stick methods, both fields are replaced by new arrays, which may
                // be empty.
                _compiledPressMacroBytes = compiledPressMacroBytesList.SelectMany((bytes) => bytes).ToArray();
                _compiledReleaseMacroBytes = compiledReleaseMacroBytesList.SelectMany((bytes) => bytes).ToArray();

                return retVal;
            }

            /// <summary>
            /// Compiles a given activator instead of the binding's single activator, and writes
            /// only that activator's bytes to the output fields. The press bytes come either from
            /// its one-key mapping, in release style, or from its press macro, depending on the
            /// decision below. The fields are not cleared first, but the assignments at the end
            /// replace them on every path that returns.
            /// </summary>
            private bool CompileCustomActivator(ref REWASD_CONTROLLER_PROFILE controllerProfile, bool onlyJumpToLayer, ActivatorXBBinding activator, ref List<MaskItemConditionCompiler> maskItemConditions, ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, bool controllerAnalogTriggersPresent, bool controllerTriggerRumbleMotorPresent, bool joyconPair, ref bool isCheatsExist, LicenseData licenseData, MouseData mouseData, KeyboardData keyboardData, MaxDeflectionData maxDeflectionData, ref VirtualSticks virtualSticks,
                ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, bool additionalStickNativeMode, bool isMask = false, bool isMaskItem = false, bool breakOnShiftChange = false, byte modeIndex = 0, string traceWriteTag = "", string logText = "", string activatorName = "")
            {
                List<byte[]> compiledPressMacroBytesList = new List<byte[]>();
                List<byte[]> compiledReleaseMacroBytesList = new List<byte[]>();

                bool retVal;

                bool isReleaseActivator;


                // When logText contains "[hidden", the summary starts with "AutoMap" and plain
                // spacing instead of "Mapping   -> ". For masks the "[Unmapped] " marker is left
                // out. A key equal to KeyScanCodeV2.NoInheritance prints " Do not inherit" instead
                // of the hex and description.
                if (!String.IsNullOrEmpty(traceWriteTag))
                {
                    string revLogText = "Mapping";
                    if (logText.Contains("[hidden") == true)
                    {
                        revLogText = "AutoMap";
                    }

                    revLogText += (logText.Contains("[hidden") == true) ? "      " : "   -> ";

                    if (isMask == false)
                    {
                        revLogText += object.Equals(_binding.RemapedTo, GamepadButtonDescription.Unmapped) ? "[Unmapped] " : "";
                    }

                    revLogText += activatorName;

                    revLogText += ":";

                    if (object.Equals(activator.MappedKey, KeyScanCodeV2.NoInheritance))
                    {
                        revLogText += " Do not inherit";
                    }
                    else
                    {
                        revLogText += activator.IsOneKeyVirtualMappingPresent ? $" (0x{activator.MappedKeyBytes:X2} - {activator.MappedKey.Description})" : "";
                    }

                    // Each flag adds one word, in this order. Example: a macro activator with
                    // turbo and toggle set, and no rumble, ends with " Macro Turbo Toggle".
                    revLogText += activator.IsMacroMapping ? " Macro" : "";
                    revLogText += activator.turboFlagForCompiler ? " Turbo" : "";
                    revLogText += activator.toggleFlagForCompiler ? " Toggle" : "";
                    revLogText += activator.IsRumble ? " Rumble" : "";

                    Tracer.TraceWriteTag(traceWriteTag, logText, false);
                    Tracer.TraceWriteTag(traceWriteTag, "                                                 " + revLogText, false);
                }

                // onlyZeroRumble is false here, and licenseData is passed in both license
                // positions. The activator stores its compiled bytes on itself; they are read
                // below.
                retVal = activator.CompileActivator(ref controllerProfile, false, onlyJumpToLayer, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, licenseData, licenseData, mouseData, keyboardData, maxDeflectionData, ref virtualSticks, ref _binding.FeatureFlags, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, additionalStickNativeMode, breakOnShiftChange, modeIndex, true, isMask, isMaskItem, false);

                // The release-style flag starts from the activator's own IsReleaseActivator and
                // can then be changed by the two checks that follow.
                isReleaseActivator = activator.IsReleaseActivator;

                // A Start activator with a one-key mapping and no turbo is also treated as release
                // style. This applies only when its key is a KeyScanCodeV2 whose category is not
                // touchpad, mouse analog or gamepad stick. Those analog categories keep their
                // press and release macros.
                if (activator.IsStartActivator && activator.IsOneKeyVirtualMappingPresent && activator.turboFlagForCompiler == false)
                {
                    var keyScanCodeV2 = activator.MappedKey as KeyScanCodeV2;
                    if (keyScanCodeV2 != null && keyScanCodeV2.PCKeyCategory != PCKeyCategory.GamepadTouchpad && keyScanCodeV2.PCKeyCategory != PCKeyCategory.MouseAnalog && keyScanCodeV2.PCKeyCategory != PCKeyCategory.GamepadStick)
                    {
                        isReleaseActivator = true;
                    }
                }

                // Without compiled one-key bytes the release-style path would have nothing to
                // emit. It is then turned off even for a Release activator, and the code falls
                // back to the press and release macros.
                if (activator.IsActivatorCompiledOneKeyMappingBytesNotNull == false)
                {
                    isReleaseActivator = false;
                }

                // In release style, the press output is the one-key bytes followed by one zero
                // byte, and the release output is a single zero byte. The activator's press and
                // release macros are ignored on this path.
                if (isReleaseActivator)
                {
                    compiledPressMacroBytesList.Add(activator.ActivatorCompiledOneKeyMappingBytes);
                    compiledPressMacroBytesList.Add(new byte[1]);
                    compiledReleaseMacroBytesList.Add(new byte[1]);
                }
                else
                {
                    // Null macro arrays are skipped, so a missing half gives an empty output array
                    // instead of an exception in SelectMany.
                    if (activator.ActivatorCompiledPressMacroBytes != null)
                    {
                        compiledPressMacroBytesList.Add(activator.ActivatorCompiledPressMacroBytes);
                    }

                    if (activator.ActivatorCompiledReleaseMacroBytes != null)
                    {
                        compiledReleaseMacroBytesList.Add(activator.ActivatorCompiledReleaseMacroBytes);
                    }
                }

                _compiledPressMacroBytes = compiledPressMacroBytesList.SelectMany((bytes) => bytes).ToArray();
                _compiledReleaseMacroBytes = compiledReleaseMacroBytesList.SelectMany((bytes) => bytes).ToArray();

                return retVal;
            }

            /// <summary>
            /// Compiles the binding's single activator. When toggle applies, toggle counter blocks
            /// are added in front of its bytes. Press output is the toggle max check followed by
            /// the activator's press macro. Release output is the toggle check, then the counter
            /// block, then the activator's release macro. When called from CompileJumpToLayer,
            /// licenseData is the reduced copy, so toggle depends on the unlock state copied there.
            /// </summary>
            private bool CompileOnlySingleActivator(ref REWASD_CONTROLLER_PROFILE controllerProfile, bool onlyZeroRumble, bool onlyJumpToLayer, ref List<MaskItemConditionCompiler> maskItemConditions, ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, bool controllerAnalogTriggersPresent, bool controllerTriggerRumbleMotorPresent, bool joyconPair, ref bool isCheatsExist, LicenseData licenseData, MouseData mouseData, KeyboardData keyboardData, MaxDeflectionData maxDeflectionData, ref VirtualSticks virtualSticks,
                ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, bool additionalStickNativeMode, bool isMask = false, bool isMaskItem = false, bool breakOnShiftChange = false, byte modeIndex = 0, string traceWriteTag = "", string logText = "")
            {
                bool toggleFlag = _binding.SingleActivator.toggleFlagForCompiler;

                // A toggle set on the activator is ignored when the license does not unlock
                // toggle. The toggle blocks are then left out and only the activator's own bytes
                // are emitted.
                if (licenseData.IsToggleFeatureUnlocked == false)
                {
                    toggleFlag = false;
                }

                List<byte[]> compiledPressMacroBytesList = new List<byte[]>();
                List<byte[]> compiledReleaseMacroBytesList = new List<byte[]>();

                // The toggle blocks are added to the lists before the activator compiles, so they
                // always come before the activator's bytes in the joined output.
                if (toggleFlag)
                {
                    byte[] compiledPressMacroBytes_ToggleCounterCheckMax;

                    var isResetJumpToZero = false;

                    byte[] compiledReleaseMacroBytes_ToggleCounterCheck;

                    byte[] compiledReleaseMacroBytes_ToggleCounter;

                    // The four flags tell the press-side check which kinds of macro content the
                    // activator holds: stick, touchpad, and left or right trigger sequences.
                    compiledPressMacroBytes_ToggleCounterCheckMax = CompileToggleCounterCheckMax_PressMacro(2, _binding.SingleActivator.IsGamepadStickMacroMappingPresent, _binding.SingleActivator.IsVirtualTouchpadMacroMappingPresent, _binding.SingleActivator.IsGamepadLeftTriggerMacroSequencePresent, _binding.SingleActivator.IsGamepadRightTriggerMacroSequencePresent);

                    compiledPressMacroBytesList.Add(compiledPressMacroBytes_ToggleCounterCheckMax);

                    // Example: with onlyJumpToLayer false, a jump-to-shift target of 0 and
                    // modeIndex 1, this is true. Any call from CompileJumpToLayer passes
                    // onlyJumpToLayer as true, which makes it false.
                    isResetJumpToZero = !onlyJumpToLayer && _binding.SingleActivator.IsJumpToShiftPresent && _binding.SingleActivator.JumpToShift == 0 && modeIndex > 0;

                    // maskItemConditions is passed by ref, so this step can change the caller's
                    // condition list before the activator compile sees it.
                    compiledReleaseMacroBytes_ToggleCounterCheck = CompileToggleCounterCheckMax_ReleaseMacro(2, _binding.SingleActivator.IsVirtualTouchpadMacroMappingPresent, _binding.SingleActivator.IsGamepadLeftTriggerMacroSequencePresent, _binding.SingleActivator.IsGamepadRightTriggerMacroSequencePresent, isResetJumpToZero, ref maskItemConditions);

                    compiledReleaseMacroBytesList.Add(compiledReleaseMacroBytes_ToggleCounterCheck);


                    // This block comes after the release-side check in the release list, and that
                    // order is kept in the joined bytes.
                    compiledReleaseMacroBytes_ToggleCounter = CompileToggleCounterCheckMaxWithoutReset_ReleaseMacro(1);

                    compiledReleaseMacroBytesList.Add(compiledReleaseMacroBytes_ToggleCounter);
                }

                // No trace is written for a zero-rumble-only compile, even when a tag is given.
                if (onlyZeroRumble == false)
                {
                    if (!String.IsNullOrEmpty(traceWriteTag))
                    {
                        string revLogText = "Mapping";

                        if (logText.Contains("[hidden") == true)
                        {
                            revLogText = "AutoMap";
                        }

                        revLogText += (logText.Contains("[hidden") == true) ? "      " : "   -> ";

                        if (isMask == false)
                        {
                            revLogText += object.Equals(_binding.RemapedTo, GamepadButtonDescription.Unmapped) ? "[Unmapped] " : "";
                        }

                        revLogText += "Single:";
                        if (object.Equals(_binding.SingleActivator.MappedKey, KeyScanCodeV2.NoInheritance))
                        {
                            revLogText += " Do not inherit";
                        }
                        else
                        {
                            revLogText += _binding.SingleActivator.IsOneKeyVirtualMappingPresent ? $" (0x{_binding.SingleActivator.MappedKeyBytes:X2} - {_binding.SingleActivator.MappedKey.Description})" : "";
                        }

                        revLogText += _binding.SingleActivator.IsMacroMapping ? " Macro" : "";
                        revLogText += _binding.SingleActivator.turboFlagForCompiler ? " Turbo" : "";
                        revLogText += _binding.SingleActivator.toggleFlagForCompiler ? " Toggle" : "";
                        revLogText += _binding.SingleActivator.IsRumble ? " Rumble" : "";

                        Tracer.TraceWriteTag(traceWriteTag, logText, false);
                        Tracer.TraceWriteTag(traceWriteTag, "                                                 " + revLogText, false);
                    }
                }


                // The toggle blocks added above do not depend on this result. They stay in the
                // output even when the activator compile returns false.
                var retVal = _binding.SingleActivator.CompileActivator(ref controllerProfile, onlyZeroRumble, onlyJumpToLayer, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, licenseData, licenseData, mouseData, keyboardData, maxDeflectionData, ref virtualSticks, ref _binding.FeatureFlags, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, additionalStickNativeMode, breakOnShiftChange, modeIndex, true, isMask, isMaskItem, false);

                // The activator's arrays are added after any toggle blocks. If the activator left
                // null, only the toggle blocks remain, or an empty array when toggle is off.
                if (_binding.SingleActivator.ActivatorCompiledPressMacroBytes != null)
                {
                    compiledPressMacroBytesList.Add(_binding.SingleActivator.ActivatorCompiledPressMacroBytes);
                }

                if (_binding.SingleActivator.ActivatorCompiledReleaseMacroBytes != null)
                {
                    compiledReleaseMacroBytesList.Add(_binding.SingleActivator.ActivatorCompiledReleaseMacroBytes);
                }

                // These assignments replace whatever the fields held, without the clearing step
                // the public stick methods use.
                _compiledPressMacroBytes = compiledPressMacroBytesList.SelectMany((bytes) => bytes).ToArray();
                _compiledReleaseMacroBytes = compiledReleaseMacroBytesList.SelectMany((bytes) => bytes).ToArray();

                return retVal;
            }
        }
    }
}
