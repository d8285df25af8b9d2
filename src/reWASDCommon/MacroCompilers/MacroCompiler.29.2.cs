/*
 * Compiles one button binding's activators (single, long, double, triple and, for layer jumps,
 * start and release) into two flat byte programs, a press macro and a release macro, stored in
 * _compiledPressMacroBytes and _compiledReleaseMacroBytes. Each present activator is first
 * compiled on its own through CompileActivator, which fills its ActivatorCompiled… byte properties
 * and shares the profile, condition lists, virtual sticks and feature flags passed by ref. The
 * method then appends blocks to two List<byte[]> in a fixed order: the release-activator and
 * start-activator parts, the prologue checks, then the triple, double, long and single parts, then
 * closing returns. Check blocks are appended with placeholder fields, their list positions are
 * remembered, and the fields are overwritten later with byte counts of what followed. Both lists
 * are flattened into the stored arrays only at the very end, so a false return leaves the previous
 * arrays untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.GamepadButtonsDescriptionModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBLiteReasyGuiSdk;
using reWASDCommon.Infrastructure;
using reWASDCommon.Enums;
using reWASDCommon.Utils;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        public partial class MacroCompilerButtonBinding
        {
            /// <summary>
            /// Returns true after storing both macros, and false only when
            /// CompileResetCounterAfterDoubleHoldActivator yields an empty array. The ref arguments
            /// reach every CompileActivator call unchanged, so each activator adds to the same
            /// profile, mask conditions, controller lists, virtual sticks and need…Feature flags.
            /// onlyJumpToLayer turns on the start and release activators and the hold-jump reset
            /// steps. A modeIndex above zero, with onlyJumpToLayer off, turns on the jump-layer
            /// blocks.
            /// </summary>
            private bool CompileAllActivators(ref REWASD_CONTROLLER_PROFILE controllerProfile, bool onlyZeroRumble, bool onlyJumpToLayer, ref List<MaskItemConditionCompiler> maskItemConditions, ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, bool controllerAnalogTriggersPresent, bool controllerTriggerRumbleMotorPresent, bool joyconPair, ref bool isCheatsExist, LicenseData licenseData, MouseData mouseData, KeyboardData keyboardData, MaxDeflectionData maxDeflectionData, ref VirtualSticks virtualSticks, ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, bool additionalStickNativeMode, bool isMask = false, bool isMaskItem = false, bool breakOnShiftChange = false, byte modeIndex = 0, string traceWriteTag = "", string logText = "")
            {
                // An activator counts as present only when it exists and reports a virtual
                // mapping. A null activator gives false through ?. and ?? false, so a true flag
                // here also means that activator was non-null when it was read.
                bool IsSingleActivatorExist = _binding.SingleActivator?.IsVirtualMappingPresent ?? false;
                bool IsLongActivatorExist = _binding.LongActivator?.IsVirtualMappingPresent ?? false;
                bool IsDoubleActivatorExist = _binding.DoubleActivator?.IsVirtualMappingPresent ?? false;
                bool IsTripleActivatorExist = _binding.TripleActivator?.IsVirtualMappingPresent ?? false;
                bool IsStartActivatorExist = _binding.StartActivator?.IsVirtualMappingPresent ?? false;
                bool IsReleaseActivatorExist = _binding.ReleaseActivator?.IsVirtualMappingPresent ?? false;

                // Turbo and toggle are read only for the four timed activators. Start and release
                // never go through any turbo or toggle branch below.
                bool isTurboSingleActivator = _binding.SingleActivator?.turboFlagForCompiler ?? false;
                bool isTurboLongActivator = _binding.LongActivator?.turboFlagForCompiler ?? false;
                bool isTurboDoubleActivator = _binding.DoubleActivator?.turboFlagForCompiler ?? false;
                bool isTurboTripleActivator = _binding.TripleActivator?.turboFlagForCompiler ?? false;

                bool isToggleSingleActivator = _binding.SingleActivator?.toggleFlagForCompiler ?? false;
                bool isToggleLongActivator = _binding.LongActivator?.toggleFlagForCompiler ?? false;
                bool isToggleDoubleActivator = _binding.DoubleActivator?.toggleFlagForCompiler ?? false;
                bool isToggleTripleActivator = _binding.TripleActivator?.toggleFlagForCompiler ?? false;

                // Read once from the binding. It picks between the toggle-counter layout and the
                // plain layout in nearly every section below, so clearing it under the toggle
                // license switches the whole method to the plain layout.
                bool isToggleCounterFlagPresentInAllActivators = _binding.IsAnyCompilerToggleFlagPresent;

                // Start and release activators take part only in layer-jump compilation. Forcing
                // them off here removes them from the trace text, from the compile calls and from
                // every later branch.
                if (!onlyJumpToLayer)
                {
                    IsStartActivatorExist = false;
                    IsReleaseActivatorExist = false;
                }

                // Clearing the local toggle flags makes every later branch act as if no activator
                // toggles. The per-activator CompileActivator calls still receive licenseData and
                // apply it themselves.
                if (!licenseData.IsToggleFeatureUnlocked)
                {
                    isToggleCounterFlagPresentInAllActivators = false;
                    isToggleSingleActivator = false;
                    isToggleLongActivator = false;
                    isToggleDoubleActivator = false;
                    isToggleTripleActivator = false;
                }

                // Turbo is gated the same way. The single and double compile passes below also
                // check licenseData.IsTurboFeatureUnlocked directly to decide whether to do their
                // extra non-turbo pass.
                if (!licenseData.IsTurboFeatureUnlocked)
                {
                    isTurboSingleActivator = false;
                    isTurboLongActivator = false;
                    isTurboDoubleActivator = false;
                    isTurboTripleActivator = false;
                }

                // Set to 2, 3 or 4 when the single, double or triple activator is compiled. The
                // later assignment wins, so the highest present one decides. Counter steps use it
                // with offsets: with a triple it is 4, so +2 gives 6, +1 gives 5, -1 gives 3 and
                // -2 gives 2; with only a single it is 2, so +2 gives 4.
                byte countOfNot0ndSvarNumber = 0;
                // These hold -1 until a check block is appended. They then hold the list count
                // right after that append, so index value minus one addresses the check block when
                // its placeholder bytes are overwritten later.
                int toggleCounterCheckMax_PressBytesCount = -1;
                int toggleCounterCheckMax_ReleaseBytesCount = -1;
                int singleAndDoublePreventAccidentalDoublePressBytesCount = -1;
                int longPreventLongPressWhenSingleReleaseBytesCount = -1;
                int hardCodedHoldTimeInS1Activator = -1;
                List<byte[]> newBytesPressMacro = new List<byte[]>();
                List<byte[]> newBytesReleaseMacro = new List<byte[]>();
                // Default timing values, all in tens of milliseconds judging by how they are
                // derived below: 30 for the long wait, 15 each for the extra single and double
                // waits. The 25 below is compared against these same tens-of-milliseconds values.
                byte singleActivator_WaitTimeInTensOfMs = 30;
                byte doubleActivatorLocalAdditionalWaitTimeInTensOfMs = 15;
                byte singleActivatorLocalAdditionalWaitTimeInTensOfMs = 15;
                byte preventAccidentalDoublePressMaxWaitTimeInMs = 25;
                // Filled only when an activator is compiled a second time. They keep the press
                // bytes of the first, non-turbo compile for use in the release macro.
                byte[] doubleActivatorMacroForVirtualMappingWhenIsTurboComesOnlyWithTriple = null;
                byte[] singleActivatorMacroForVirtualMappingWhenIsTurboComesOnlyWithDoubleOrTriple = null;

                // Values outside 1..900 keep the default of 15. For example a SingleWaitTimeInMs
                // of 250 gives 25, while 0 or 950 leaves 15.
                if (reWASDCommon.Infrastructure.Constants.SingleWaitTimeInMs > 0 && reWASDCommon.Infrastructure.Constants.SingleWaitTimeInMs <= 900)
                {
                    singleActivatorLocalAdditionalWaitTimeInTensOfMs = (byte)(reWASDCommon.Infrastructure.Constants.SingleWaitTimeInMs / 10);
                }

                // Uses only the part of the double wait beyond the single wait, and only when the
                // double wait is larger and at most 1000. Double 400 and single 250 give
                // (400-250)/10 = 15. Double 200 and single 250 keep the default.
                if (reWASDCommon.Infrastructure.Constants.DoubleWaitTimeInMs > reWASDCommon.Infrastructure.Constants.SingleWaitTimeInMs && reWASDCommon.Infrastructure.Constants.DoubleWaitTimeInMs > 0 && reWASDCommon.Infrastructure.Constants.DoubleWaitTimeInMs <= 1000)
                {
                    doubleActivatorLocalAdditionalWaitTimeInTensOfMs = (byte)((reWASDCommon.Infrastructure.Constants.DoubleWaitTimeInMs - reWASDCommon.Infrastructure.Constants.SingleWaitTimeInMs) / 10);
                }

                // The long wait is converted whole. For example 500 gives 50, and the upper bound
                // 2500 gives 250, which still fits in a byte.
                if (reWASDCommon.Infrastructure.Constants.LongWaitTimeInMs > 0 && reWASDCommon.Infrastructure.Constants.LongWaitTimeInMs <= 2500)
                {
                    singleActivator_WaitTimeInTensOfMs = (byte)(reWASDCommon.Infrastructure.Constants.LongWaitTimeInMs / 10);
                }

                // Keeps the accidental-press wait strictly above the extra single wait. With the
                // default 15 it stays 25; if the extra single wait is 30 it becomes 31.
                if (preventAccidentalDoublePressMaxWaitTimeInMs < singleActivatorLocalAdditionalWaitTimeInTensOfMs)
                    preventAccidentalDoublePressMaxWaitTimeInMs = (byte)(singleActivatorLocalAdditionalWaitTimeInTensOfMs + 1);

                // With a triple activator the wait must also exceed the extra double wait, by the
                // same rule. A double gap of 40 would make it 41.
                if (IsTripleActivatorExist && preventAccidentalDoublePressMaxWaitTimeInMs < doubleActivatorLocalAdditionalWaitTimeInTensOfMs)
                    preventAccidentalDoublePressMaxWaitTimeInMs = (byte)(doubleActivatorLocalAdditionalWaitTimeInTensOfMs + 1);

                // Release blocks built once and appended wherever a cleanup step needs them. The
                // same array can appear several times in a list. The patch steps below write only
                // into the check blocks whose positions they recorded, never into these.
                byte[] virtualGamepadStickButtonsReleased_Bytes = MacroCompiler.ResetVirtualStickAxis(true);
                byte[] virtualGamepadTouchpadTwoFingersRelease_Bytes = MacroCompiler.CompileVirtualGamepadTouchpadTwoFingersRelease();
                byte[] virtualGamepadTriggerButtonAbs_LeftTrigger_Released_Bytes = CompileVirtualGamepadTriggerButtonAbs(GamepadButton.BTN_LEFT_TRIGGER, 0, false, 32768);
                byte[] virtualGamepadTriggerButtonAbs_RightTrigger_Released_Bytes = CompileVirtualGamepadTriggerButtonAbs(GamepadButton.BTN_RIGHT_TRIGGER, 0, false, 32768);

                // Trace output is skipped for rumble-only passes and when no tag is given. It has
                // no effect on the compiled bytes.
                if (!onlyZeroRumble && !string.IsNullOrEmpty(traceWriteTag))
                {
                    // Both prefixes are 13 characters ("Mapping" plus "   -> ", or "AutoMap" plus
                    // six spaces), so the activator lists of hidden and visible mappings line up
                    // in the trace.
                    string mappingCompiledText = $"{(logText.Contains("[hidden") ? "AutoMap" : "Mapping")}{(logText.Contains("[hidden") ? "      " : "   -> ")}";
                    // The prefix length is captured before anything else is added. Each later
                    // entry compares against it to decide whether a " / " separator is needed. The
                    // "[Unmapped] " marker also makes the text longer, so a Long entry written
                    // after it gets a separator even without a Single entry.
                    int mappingCompiledTextLength = mappingCompiledText.Length;
                    mappingCompiledText += object.Equals(_binding.RemapedTo, GamepadButtonDescription.Unmapped) ? $"[Unmapped] " : "";
                    if (IsSingleActivatorExist && _binding.SingleActivator != null)
                    {
                        // The Single entry reads turboFlagForCompiler and toggleFlagForCompiler
                        // straight from the activator, not the license-cleared locals. The trace
                        // can therefore show Turbo or Toggle that the compiled bytes do not use.
                        mappingCompiledText += $"Single:{(_binding.SingleActivator.IsOneKeyVirtualMappingPresent ? $" (0x{_binding.SingleActivator.MappedKeyBytes:X2} - {_binding.SingleActivator.MappedKey.Description})" : "")}{(_binding.SingleActivator.IsMacroMapping ? $" Macro" : "")}{(_binding.SingleActivator.turboFlagForCompiler ? $" Turbo" : "")}{(_binding.SingleActivator.toggleFlagForCompiler ? $" Toggle" : "")}{(_binding.SingleActivator.IsRumble ? $" Rumble" : "")}";
                    }
                    if (IsLongActivatorExist && _binding.LongActivator != null)
                    {
                        mappingCompiledText += $"{(mappingCompiledText.Length == mappingCompiledTextLength ? "" : $" / ")}Long:{(_binding.LongActivator.IsOneKeyVirtualMappingPresent ? $" (0x{_binding.LongActivator.MappedKeyBytes:X2} - {_binding.LongActivator.MappedKey.Description})" : "")}{(_binding.LongActivator.IsMacroMapping ? $" Macro" : "")}{(_binding.LongActivator.turboFlagForCompiler ? $" Turbo" : "")}{(_binding.LongActivator.toggleFlagForCompiler ? $" Toggle" : "")}";
                    }
                    if (IsDoubleActivatorExist && _binding.DoubleActivator != null)
                    {
                        mappingCompiledText += $"{(mappingCompiledText.Length == mappingCompiledTextLength ? "" : $" / ")}Double:{(_binding.DoubleActivator.IsOneKeyVirtualMappingPresent ? $" (0x{_binding.DoubleActivator.MappedKeyBytes:X2} - {_binding.DoubleActivator.MappedKey.Description})" : "")}{(_binding.DoubleActivator.IsMacroMapping ? $" Macro" : "")}{(_binding.DoubleActivator.turboFlagForCompiler ? $" Turbo" : "")}{(_binding.DoubleActivator.toggleFlagForCompiler ? $" Toggle" : "")}";
                    }
                    if (IsTripleActivatorExist && _binding.TripleActivator != null)
                    {
                        mappingCompiledText += $"{(mappingCompiledText.Length == mappingCompiledTextLength ? "" : $" / ")}Triple:{(_binding.TripleActivator.IsOneKeyVirtualMappingPresent ? $" (0x{_binding.TripleActivator.MappedKeyBytes:X2} - {_binding.TripleActivator.MappedKey.Description})" : "")}{(_binding.TripleActivator.IsMacroMapping ? $" Macro" : "")}{(_binding.TripleActivator.turboFlagForCompiler ? $" Turbo" : "")}{(_binding.TripleActivator.toggleFlagForCompiler ? $" Toggle" : "")}";
                    }
                    if (IsStartActivatorExist && _binding.StartActivator != null)
                    {
                        mappingCompiledText += $"{(mappingCompiledText.Length == mappingCompiledTextLength ? "" : $" / ")}Start:{(_binding.StartActivator.IsOneKeyVirtualMappingPresent ? $" (0x{_binding.StartActivator.MappedKeyBytes:X2} - {_binding.StartActivator.MappedKey.Description})" : "")}";
                    }
                    if (IsReleaseActivatorExist && _binding.ReleaseActivator != null)
                    {
                        mappingCompiledText += $"{(mappingCompiledText.Length == mappingCompiledTextLength ? "" : $" / ")}Release:{(_binding.ReleaseActivator.IsOneKeyVirtualMappingPresent ? $" (0x{_binding.ReleaseActivator.MappedKeyBytes:X2} - {_binding.ReleaseActivator.MappedKey.Description})" : "")}";
                    }

                    // Writes the caller's logText first, then the activator summary indented by 49
                    // spaces on its own line.
                    Tracer.TraceWriteTag(traceWriteTag, logText, false);
                    Tracer.TraceWriteTag(traceWriteTag, $"{new string(' ', 49)}{mappingCompiledText}", false);
                }

                //***Press
                if (IsSingleActivatorExist && _binding.SingleActivator != null)
                {
                    // Turbo for the single activator follows the license unless a long activator
                    // exists. In that case turbo is passed as off and forceZeroTurboDelay is set
                    // for the single compile.
                    bool isTurboDoubleOrTripleActivatorExist = licenseData.IsTurboFeatureUnlocked;
                    bool forceZeroTurboDelay = false;
                    if (IsLongActivatorExist)
                    {
                        isTurboDoubleOrTripleActivatorExist = false;
                        forceZeroTurboDelay = true;
                    }

                    // With a double or triple activator and turbo allowed, the single activator is
                    // compiled twice. The first pass uses a license copy with false passed in
                    // place of turbo; the other macro, toggle, advanced-mapping and slot flags
                    // come from licenseData.
                    if ((IsTripleActivatorExist || IsDoubleActivatorExist) && isTurboDoubleOrTripleActivatorExist)
                    {
                        LicenseData newLicenseDataSingleActivator = new LicenseData(licenseData.IsMacroFeatureUnlocked, false, licenseData.IsToggleFeatureUnlocked, licenseData.IsAdvancedMappingFeatureUnlocked, licenseData.IsSlotFeatureUnlocked);
                        _binding.SingleActivator.CompileActivator(ref controllerProfile, onlyZeroRumble, onlyJumpToLayer, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, newLicenseDataSingleActivator, licenseData, mouseData, keyboardData, maxDeflectionData, ref virtualSticks, ref _binding.FeatureFlags, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, additionalStickNativeMode, breakOnShiftChange, modeIndex, false, isMask, isMaskItem, forceZeroTurboDelay);
                        // Must be read between the two CompileActivator calls. After the second
                        // call ActivatorCompiledPressMacroBytes holds the turbo build, and the
                        // release path uses this saved value when single turbo is on.
                        singleActivatorMacroForVirtualMappingWhenIsTurboComesOnlyWithDoubleOrTriple = _binding.SingleActivator.ActivatorCompiledPressMacroBytes;
                    }

                    // The final single compile, whose output properties all later sections read.
                    // Turbo is on only when the license allows it and no long activator exists.
                    LicenseData isTurboDoubleOrTripleActivatorLicenseData = new LicenseData(licenseData.IsMacroFeatureUnlocked, isTurboDoubleOrTripleActivatorExist, licenseData.IsToggleFeatureUnlocked, licenseData.IsAdvancedMappingFeatureUnlocked, licenseData.IsSlotFeatureUnlocked);
                    _binding.SingleActivator.CompileActivator(ref controllerProfile, onlyZeroRumble, onlyJumpToLayer, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, isTurboDoubleOrTripleActivatorLicenseData, licenseData, mouseData, keyboardData, maxDeflectionData, ref virtualSticks, ref _binding.FeatureFlags, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, additionalStickNativeMode, breakOnShiftChange, modeIndex, false, isMask, isMaskItem, forceZeroTurboDelay);
                    // Set after each successful compile, so a binding with single and double ends
                    // at 3 once the double block runs.
                    countOfNot0ndSvarNumber = 2;
                }

                if (IsLongActivatorExist)
                {
                    // The long activator is compiled once with the full license. It passes false
                    // where the single compile passes isMask, isMaskItem and forceZeroTurboDelay.
                    _binding.LongActivator?.CompileActivator(ref controllerProfile, onlyZeroRumble, onlyJumpToLayer, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, licenseData, licenseData, mouseData, keyboardData, maxDeflectionData, ref virtualSticks, ref _binding.FeatureFlags, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, additionalStickNativeMode, breakOnShiftChange, modeIndex, false, false, false, false);
                }

                if (IsDoubleActivatorExist && _binding.DoubleActivator != null)
                {
                    // Same two-pass scheme as the single activator, but triggered only by a triple
                    // activator. A long activator does not switch turbo off here.
                    bool isTurboTripleActivatorExist = licenseData.IsTurboFeatureUnlocked;
                    if (IsTripleActivatorExist && isTurboTripleActivatorExist)
                    {
                        LicenseData newLicenseDataDoubleActivator = new LicenseData(licenseData.IsMacroFeatureUnlocked, false, licenseData.IsToggleFeatureUnlocked, licenseData.IsAdvancedMappingFeatureUnlocked, licenseData.IsSlotFeatureUnlocked);
                        _binding.DoubleActivator.CompileActivator(ref controllerProfile, onlyZeroRumble, onlyJumpToLayer, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, newLicenseDataDoubleActivator, licenseData, mouseData, keyboardData, maxDeflectionData, ref virtualSticks, ref _binding.FeatureFlags, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, additionalStickNativeMode, breakOnShiftChange, modeIndex, false, isMask, isMaskItem, false);
                        // Saved from the non-turbo pass. The release part of the double branch
                        // appends these bytes instead of the turbo press bytes when double turbo
                        // is on.
                        doubleActivatorMacroForVirtualMappingWhenIsTurboComesOnlyWithTriple = _binding.DoubleActivator.ActivatorCompiledPressMacroBytes;
                    }

                    LicenseData isTurboTripleActivatorLicenseData = new LicenseData(licenseData.IsMacroFeatureUnlocked, isTurboTripleActivatorExist, licenseData.IsToggleFeatureUnlocked, licenseData.IsAdvancedMappingFeatureUnlocked, licenseData.IsSlotFeatureUnlocked);
                    _binding.DoubleActivator.CompileActivator(ref controllerProfile, onlyZeroRumble, onlyJumpToLayer, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, isTurboTripleActivatorLicenseData, licenseData, mouseData, keyboardData, maxDeflectionData, ref virtualSticks, ref _binding.FeatureFlags, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, additionalStickNativeMode, breakOnShiftChange, modeIndex, false, isMask, isMaskItem, false);
                    countOfNot0ndSvarNumber = 3;
                }

                if (IsTripleActivatorExist && _binding.TripleActivator != null)
                {
                    // The triple activator needs no non-turbo copy, so one compile with the full
                    // license is enough.
                    _binding.TripleActivator.CompileActivator(ref controllerProfile, onlyZeroRumble, onlyJumpToLayer, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, licenseData, licenseData, mouseData, keyboardData, maxDeflectionData, ref virtualSticks, ref _binding.FeatureFlags, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, additionalStickNativeMode, breakOnShiftChange, modeIndex, false, isMask, isMaskItem, false);
                    countOfNot0ndSvarNumber = 4;
                }

                if (IsStartActivatorExist)
                {
                    // Start compiles ignore the mask flags. IsStartActivatorExist can only be true
                    // here when onlyJumpToLayer is set.
                    _binding.StartActivator?.CompileActivator(ref controllerProfile, onlyZeroRumble, onlyJumpToLayer, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, licenseData, licenseData, mouseData, keyboardData, maxDeflectionData, ref virtualSticks, ref _binding.FeatureFlags, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, additionalStickNativeMode, breakOnShiftChange, modeIndex, false, false, false, false);
                }

                if (IsReleaseActivatorExist)
                {
                    // IsReleaseActivatorExist is false unless onlyJumpToLayer, so whenever this
                    // runs the ternaries pass isMask and isMaskItem through.
                    _binding.ReleaseActivator?.CompileActivator(ref controllerProfile, onlyZeroRumble, onlyJumpToLayer, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, licenseData, licenseData, mouseData, keyboardData, maxDeflectionData, ref virtualSticks, ref _binding.FeatureFlags, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, additionalStickNativeMode, breakOnShiftChange, modeIndex, false, onlyJumpToLayer ? isMask : false, onlyJumpToLayer ? isMaskItem : false, false);
                }

                if (IsReleaseActivatorExist)
                {
                    // Builds the release-activator part at the front of the release macro, and
                    // only when that activator produced one-key bytes.
                    if (_binding.ReleaseActivator?.IsActivatorCompiledOneKeyMappingBytesNotNull ?? false)
                    {
                        // Applies when the single (or the long) activator is the only one of the
                        // first four, is not toggled, and has one-key bytes or a
                        // hold-until-release macro. It does not apply to a single that sits
                        // together with a double, for example.
                        if (IsOnlySingleActivatorExistInFirst4Activators() && !isToggleSingleActivator && ((_binding.SingleActivator?.IsActivatorCompiledOneKeyMappingBytesNotNull ?? false) || _binding.SingleActivator?.MacroSequence?.IsHoldUntilRelease == true)
                            || (IsOnlyLongActivatorExistInFirst4Activators() && !isToggleLongActivator
                            && ((_binding.LongActivator?.IsActivatorCompiledOneKeyMappingBytesNotNull ?? false)
                            || _binding.LongActivator?.MacroSequence?.IsHoldUntilRelease == true)))
                        {
                            // Neither a single nor a long swipe or zoom one-key mapping gets the
                            // stop-press block before the release activator's bytes.
                            if (!(_binding.SingleActivator?.IsOneKeySwipeOrZoomMappingPresent ?? false) && !(_binding.LongActivator?.IsOneKeySwipeOrZoomMappingPresent ?? false))
                            {
                                newBytesReleaseMacro.Add(CommandStopPressMacro);
                            }
                        }
                        if (_binding.ReleaseActivator.ActivatorCompiledOneKeyMappingBytes != null)
                        {
                            newBytesReleaseMacro.Add(_binding.ReleaseActivator.ActivatorCompiledOneKeyMappingBytes);
                        }
                        // A one-unit CompilePause ends the release-activator part.
                        byte[] pause1 = CompilePause(1);
                        newBytesReleaseMacro.Add(pause1);
                    }
                }

                // Press-side extras for a toggled single activator, appended before the timing
                // checks.
                if (IsSingleActivatorExist && _binding.SingleActivator != null && isToggleSingleActivator)
                {
                    if (_binding.SingleActivator.IsRumble)
                    {
                        // rumbleOn is true only when the returned bitmask is non-zero and at least
                        // one rumble speed is non-zero. A mask of 0 gives false whatever the
                        // speeds are. The block is added either way, with that flag.
                        ushort controllersSum = MacroCompiler.GetAllXboxEliteOrOneGamepadsBitmask(controllerTypeList.ToArray());
                        byte leftRumbleSpeed = (byte)_binding.SingleActivator.RumbleLeftTriggerSpeed;
                        byte rightRumbleSpeed = (byte)_binding.SingleActivator.RumbleRightTriggerSpeed;
                        bool rumbleOn = controllersSum != 0 && (leftRumbleSpeed != 0 || rightRumbleSpeed != 0);

                        byte[] bytes = CompileRumbleStop(rumbleOn, controllersSum);
                        newBytesPressMacro.Add(bytes);
                    }
                    // Resets are added only for a double or triple activator that is not itself
                    // toggled. The same numbers 38 and 39 reappear in CompileSetVar calls in the
                    // double and triple parts.
                    if (IsDoubleActivatorExist && !isToggleDoubleActivator)
                    {
                        byte[] d = CompileResetCounterAfterHoldActivator(38);
                        newBytesPressMacro.Add(d);
                    }
                    if (IsTripleActivatorExist && !isToggleTripleActivator)
                    {
                        byte[] d = CompileResetCounterAfterHoldActivator(39);
                        newBytesPressMacro.Add(d);
                    }
                }

                if (IsStartActivatorExist)
                {
                    // For a mask item with a single, double or triple activator, a fixed byte
                    // block goes into the release macro. It pairs with the CompileSetVar(28,
                    // 1)/(28, 0) bracket that the same condition adds around the start bytes on
                    // the press side.
                    if (_binding.StartActivator?.IsActivatorCompiledOneKeyMappingBytesNotNull ?? false)
                    {
                        if ((isMaskItem && (IsSingleActivatorExist || IsDoubleActivatorExist || IsTripleActivatorExist)))
                        {
                            byte[] cmdReturnReset = new byte[] { 174, 28, 0, 0, 7, 0, 20, 20, 0, 150, 28, 0, 0 };

                            newBytesReleaseMacro.Add(cmdReturnReset);
                        }
                    }
                }

                // Plain-layout prologue: a running-press check goes into release first, then a
                // turbo stop when the binding has any turbo.
                if (!isToggleCounterFlagPresentInAllActivators)
                {
                    byte[] commandIfCounterNot0ThenRetAndReturnPressIfNot0 = CompileReturnIfPressMacroRunning();
                    newBytesReleaseMacro.Add(commandIfCounterNot0ThenRetAndReturnPressIfNot0);

                    if (_binding.IsAnyTurboPresent)
                    {
                        byte[] stopPressMacro = CompileStopTurboMacroRunning(36);
                        newBytesReleaseMacro.Add(stopPressMacro);
                    }

                    // With a double or triple activator, each hold-style single, long or double
                    // mapping gets its own reset block on the press side: 30 for single, 31 for
                    // long, 32 for double. A hold-style mapping means one-key bytes or a non-empty
                    // hold-until-release macro.
                    if (IsDoubleActivatorExist || IsTripleActivatorExist)
                    {
                        if ((_binding.SingleActivator?.IsActivatorCompiledOneKeyMappingBytesNotNull ?? false) || _binding.SingleActivator?.MacroSequence?.Count > 0 && _binding.SingleActivator.MacroSequence.IsHoldUntilRelease)
                        {
                            byte[] svarToZeroSingleActivatorIfMaskItemAndHold = CompileResetCounterAfterHoldActivator(30);
                            newBytesPressMacro.Add(svarToZeroSingleActivatorIfMaskItemAndHold);
                        }

                        if ((_binding.LongActivator?.IsActivatorCompiledOneKeyMappingBytesNotNull ?? false) || _binding.LongActivator?.MacroSequence?.Count > 0 && _binding.LongActivator.MacroSequence.IsHoldUntilRelease)
                        {
                            byte[] svarToZiroActivator = CompileResetCounterAfterHoldActivator(31);
                            newBytesPressMacro.Add(svarToZiroActivator);
                        }

                        if (IsDoubleActivatorExist)
                        {
                            if ((_binding.DoubleActivator?.IsActivatorCompiledOneKeyMappingBytesNotNull ?? false) || _binding.DoubleActivator?.MacroSequence?.Count > 0 && _binding.DoubleActivator.MacroSequence.IsHoldUntilRelease)
                            {
                                byte[] CounterCheck = CompileResetCounterAfterDoubleHoldActivator(32, _binding.DoubleActivator.IsVirtualTouchpadMacroMappingPresent, _binding.DoubleActivator.IsGamepadLeftTriggerMacroSequencePresent, _binding.DoubleActivator.IsGamepadRightTriggerMacroSequencePresent, onlyJumpToLayer, _binding.DoubleActivator);
                                // An empty result aborts the whole compilation with false before
                                // either stored array is replaced. The blocks gathered so far are
                                // discarded.
                                if (CounterCheck.Length > 0)
                                    newBytesPressMacro.Add(CounterCheck);
                                else
                                    return false;
                            }
                        }
                    }
                }

                if (IsStartActivatorExist)
                {
                    // Start-activator press part: with a mask item and a single, double or triple
                    // activator, variable 28 is set to 1 before the start bytes and back to 0
                    // after the one-unit pause.
                    if (_binding.StartActivator?.IsActivatorCompiledOneKeyMappingBytesNotNull ?? false)
                    {
                        if (isMaskItem && (IsSingleActivatorExist || IsDoubleActivatorExist || IsTripleActivatorExist))
                        {
                            byte[] cmdSetVar = CompileSetVar(28, 1);
                            newBytesPressMacro.Add(cmdSetVar);
                        }

                        if (_binding.StartActivator.ActivatorCompiledOneKeyMappingBytes != null)
                        {
                            newBytesPressMacro.Add(_binding.StartActivator.ActivatorCompiledOneKeyMappingBytes);
                        }
                        byte[] pause1 = CompilePause(1);
                        newBytesPressMacro.Add(pause1);

                        if (isMaskItem && (IsSingleActivatorExist || IsDoubleActivatorExist || IsTripleActivatorExist))
                        {
                            byte[] cmdSetVar = CompileSetVar(28, 0);
                            newBytesPressMacro.Add(cmdSetVar);
                        }
                    }
                }

                // ***Release
                if (isToggleCounterFlagPresentInAllActivators && (IsDoubleActivatorExist || IsTripleActivatorExist || IsSingleActivatorExist))
                {
                    // Each flag is true when any of the four timed activators has a touchpad,
                    // stick, left-trigger or right-trigger macro. The press check gets all four
                    // flags and the release check all but the stick flag.
                    bool virtualTouchpadMacroCanRunInOneThread = (_binding.SingleActivator?.IsVirtualTouchpadMacroMappingPresent ?? false) || (_binding.LongActivator?.IsVirtualTouchpadMacroMappingPresent ?? false) || (_binding.DoubleActivator?.IsVirtualTouchpadMacroMappingPresent ?? false) || (_binding.TripleActivator?.IsVirtualTouchpadMacroMappingPresent ?? false);
                    bool virtualGamepadStickMacroCanRunInOneThread = (_binding.SingleActivator?.IsGamepadStickMacroMappingPresent ?? false) || (_binding.LongActivator?.IsGamepadStickMacroMappingPresent ?? false) || (_binding.DoubleActivator?.IsGamepadStickMacroMappingPresent ?? false) || (_binding.TripleActivator?.IsGamepadStickMacroMappingPresent ?? false);
                    bool virtualGamepadTriggerMacroCanRunInOneThread = (_binding.SingleActivator?.IsGamepadLeftTriggerMacroSequencePresent ?? false) || (_binding.LongActivator?.IsGamepadLeftTriggerMacroSequencePresent ?? false) || (_binding.DoubleActivator?.IsGamepadLeftTriggerMacroSequencePresent ?? false) || (_binding.TripleActivator?.IsGamepadLeftTriggerMacroSequencePresent ?? false);
                    bool virtualGamepadTrigger2MacroCanRunInOneThread = (_binding.SingleActivator?.IsGamepadRightTriggerMacroSequencePresent ?? false) || (_binding.LongActivator?.IsGamepadRightTriggerMacroSequencePresent ?? false) || (_binding.DoubleActivator?.IsGamepadRightTriggerMacroSequencePresent ?? false) || (_binding.TripleActivator?.IsGamepadRightTriggerMacroSequencePresent ?? false);

                    // Uses countOfNot0ndSvarNumber + 2. With a triple that is 6, with only a
                    // single 4.
                    byte[] toggleExecutionSVarIfNotReleaseTriggersMacro = CompileToggleCounterCheckMax_PressMacro((byte)(countOfNot0ndSvarNumber + 2), virtualGamepadStickMacroCanRunInOneThread, virtualTouchpadMacroCanRunInOneThread, virtualGamepadTriggerMacroCanRunInOneThread, virtualGamepadTrigger2MacroCanRunInOneThread);
                    newBytesPressMacro.Add(toggleExecutionSVarIfNotReleaseTriggersMacro);

                    bool jumpToShiftTurboToggleAndDelayFeatureCanBeUsed = false;
                    // Applies only in a mode pass (modeIndex above zero, not onlyJumpToLayer) and
                    // when a toggled single, double or triple has a jump-to-shift target of 0. The
                    // flag changes only the release-side check.
                    if (!onlyJumpToLayer && modeIndex > 0)
                    {
                        if ((isToggleSingleActivator && (_binding.SingleActivator.IsJumpToShiftPresent && _binding.SingleActivator.JumpToShift == 0)) ||
                        (isToggleDoubleActivator && (_binding.DoubleActivator.IsJumpToShiftPresent && _binding.DoubleActivator.JumpToShift == 0)) ||
                        (isToggleTripleActivator && (_binding.TripleActivator.IsJumpToShiftPresent && _binding.TripleActivator.JumpToShift == 0)))
                        {
                            jumpToShiftTurboToggleAndDelayFeatureCanBeUsed = true;
                        }
                    }

                    byte[] toggleExecutionSVarIfNotReleaseTriggersMacroRelease = CompileToggleCounterCheckMax_ReleaseMacro((byte)(countOfNot0ndSvarNumber + 2), virtualTouchpadMacroCanRunInOneThread, virtualGamepadTriggerMacroCanRunInOneThread, virtualGamepadTrigger2MacroCanRunInOneThread, jumpToShiftTurboToggleAndDelayFeatureCanBeUsed, ref maskItemConditions);
                    newBytesReleaseMacro.Add(toggleExecutionSVarIfNotReleaseTriggersMacroRelease);
                    // The second release check uses + 1, one lower than the first: 5 with a
                    // triple, 3 with only a single.
                    byte[] toggleExecutionSVarIfNotMaxRelease = CompileToggleCounterCheckMaxWithoutReset_ReleaseMacro((byte)(countOfNot0ndSvarNumber + 1));
                    newBytesReleaseMacro.Add(toggleExecutionSVarIfNotMaxRelease);
                }

                // var64 is fixed at 35. isVar35Used records whether jump-layer blocks were
                // emitted, and it decides below whether the counter and release-time checks get a
                // header block and whether a closing block is added.
                bool isVar35Used = false;
                byte var64 = 35;
                if (modeIndex > 0 && !onlyJumpToLayer)
                {
                    List<byte[]> doublePressJumpLayerByteBlocks = new List<byte[]>();
                    List<byte[]> triplePressJumpLayerByteBlocks = new List<byte[]>();

                    // One block is collected per mask condition whose virtual global button has a
                    // valid jump-to-layer button for the double (or, below, the triple) activator.
                    // With no such conditions the lists stay empty and nothing is emitted.
                    if (IsDoubleActivatorExist && _binding.DoubleActivator != null)
                    {
                        foreach (MaskItemConditionCompiler maskItemConditionCompiler in maskItemConditions)
                        {
                            if (maskItemConditionCompiler.VirtualGlobalButton?.JumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton?.IsValid() == true)
                            {
                                uint index = maskItemConditionCompiler.VirtualGlobalButton.JumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton.VirtualGlobalButtonIndex;
                                // The button index is written twice as low byte then high byte:
                                // index 300 becomes 44, 1. The byte casts keep only those two
                                // bytes, so indices above 65535 lose their upper bits.
                                // countOfNot0ndSvarNumber - 1 is at least 2 here because a double
                                // or triple is present.
                                doublePressJumpLayerByteBlocks.Add(new byte[] { 31, 0, 0, (byte)(index % 256), (byte)(index / 256), 13, 0, 91, 0, 0, (byte)(index % 256), (byte)(index / 256), 150, 0, (byte)(countOfNot0ndSvarNumber - 1), 0, 150, var64, 1, 0 });
                            }
                        }
                    }
                    if (IsTripleActivatorExist && _binding.TripleActivator != null)
                    {
                        foreach (MaskItemConditionCompiler maskItemConditionCompiler in maskItemConditions)
                        {
                            if (maskItemConditionCompiler.VirtualGlobalButton?.JumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton?.IsValid() == true)
                            {
                                uint index = maskItemConditionCompiler.VirtualGlobalButton.JumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton.VirtualGlobalButtonIndex;
                                triplePressJumpLayerByteBlocks.Add(new byte[] { 31, 0, 0, (byte)(index % 256), (byte)(index / 256), 13, 0, 91, 0, 0, (byte)(index % 256), (byte)(index / 256), 150, 0, (byte)(countOfNot0ndSvarNumber - 1), 0, 150, var64, 1, 0 });
                            }
                        }
                    }

                    // Each list is flattened into one array so it can be appended as a single
                    // block, or skipped entirely when empty.
                    byte[] bytesDoublePressJumpLayerBlocks = doublePressJumpLayerByteBlocks.SelectMany(x => x).ToArray();
                    byte[] bytesTriplePressJumpLayerBlocks = triplePressJumpLayerByteBlocks.SelectMany(x => x).ToArray();

                    if (bytesDoublePressJumpLayerBlocks.Length > 0 || bytesTriplePressJumpLayerBlocks.Length > 0)
                    {
                        // Opening block with var64, added only when at least one jump-layer block
                        // exists. The matching block with the same bytes is appended after the
                        // release-time check.
                        newBytesPressMacro.Add(new byte[] { 150, var64, 0, 0 });

                        if (bytesDoublePressJumpLayerBlocks.Length > 0)
                        {
                            newBytesPressMacro.Add(bytesDoublePressJumpLayerBlocks);
                        }

                        if (bytesTriplePressJumpLayerBlocks.Length > 0)
                        {
                            newBytesPressMacro.Add(bytesTriplePressJumpLayerBlocks);
                        }

                        isVar35Used = true;
                    }
                }

                if (isToggleCounterFlagPresentInAllActivators || IsDoubleActivatorExist || IsTripleActivatorExist)
                {
                    byte[] newCounterCheck = CompileCounterCheck(2);
                    if (isVar35Used)
                    {
                        // Header placed in front of the counter check. Its last two bytes hold the
                        // check's length, low byte first; a 13-byte check would give 13, 0.
                        newBytesPressMacro.Add(new byte[]
                            { 174, var64, 1, 0, (byte)(newCounterCheck.Length % 256), (byte)(newCounterCheck.Length / 256) });
                    }

                    newBytesPressMacro.Add(newCounterCheck);
                    // Remembers the position just after the press counter check. Its bytes 4 and 5
                    // are overwritten once the parts it covers have been appended.
                    toggleCounterCheckMax_PressBytesCount = newBytesPressMacro.Count;
                    byte[] newCounterCheck2 = CompileCounterCheck(2);
                    // A separate CompileCounterCheck(2) instance for the release list, with its
                    // own recorded position and its own later overwrite.
                    newBytesReleaseMacro.Add(newCounterCheck2);
                    toggleCounterCheckMax_ReleaseBytesCount = newBytesReleaseMacro.Count;
                }

                if (IsDoubleActivatorExist || IsTripleActivatorExist)
                {
                    // CompileCheckReleaseTime gets the accidental-press wait computed above, 25 by
                    // default. Its bytes 6 and 7 are overwritten later, not bytes 4 and 5.
                    byte[] preventAccidentalDoublePress = CompileCheckReleaseTime(preventAccidentalDoublePressMaxWaitTimeInMs);
                    if (isVar35Used)
                    {
                        newBytesPressMacro.Add(new byte[]
                            { 174, var64, 1, 0, (byte)(preventAccidentalDoublePress.Length % 256), (byte)(preventAccidentalDoublePress.Length / 256) });
                    }

                    newBytesPressMacro.Add(preventAccidentalDoublePress);
                    singleAndDoublePreventAccidentalDoublePressBytesCount = newBytesPressMacro.Count;
                }

                if (isVar35Used)
                {
                    // Closes the jump-layer sequence after both checks, so the header blocks and
                    // the checks fall between the two var64 blocks.
                    newBytesPressMacro.Add(new byte[] { 150, var64, 0, 0 });
                }

                if (IsTripleActivatorExist)
                {
                    // With a triple activator, a counter check using countOfNot0ndSvarNumber - 1
                    // (3) is added to both lists. The position of each is remembered for the
                    // overwrite at the end of the triple part.
                    byte[] withoutResetIfVarNot0 = CompileCounterCheck((byte)(countOfNot0ndSvarNumber - 1));
                    newBytesPressMacro.Add(withoutResetIfVarNot0);
                    hardCodedHoldTimeInS1Activator = newBytesPressMacro.Count;

                    byte[] withoutResetIfVarNot02 = CompileCounterCheck((byte)(countOfNot0ndSvarNumber - 1));
                    newBytesReleaseMacro.Add(withoutResetIfVarNot02);
                    longPreventLongPressWhenSingleReleaseBytesCount = newBytesReleaseMacro.Count;
                }

                if (IsTripleActivatorExist && _binding.TripleActivator != null)
                {
                    if (!isToggleCounterFlagPresentInAllActivators)
                    {
                        // In the plain layout a release-running check comes first when the single
                        // or double activator is present and not toggled.
                        if (IsSingleActivatorExist && !isToggleSingleActivator || IsDoubleActivatorExist && !isToggleDoubleActivator)
                        {
                            byte[] commandIfCounterNot0ThenRetAndReturnPressIfNot02 = CompileReturnIfReleaseMacroRunning();
                            newBytesPressMacro.Add(commandIfCounterNot0ThenRetAndReturnPressIfNot02);
                        }
                    }

                    {
                        // The stop-release block is added unconditionally inside the triple part.
                        newBytesPressMacro.Add(CommandStopReleaseMacro);
                    }

                    if (isToggleCounterFlagPresentInAllActivators && !isToggleTripleActivator)
                    {
                        byte bytesToUseForCompileSetCounter;
                        // A one-time triple macro sets the counter to count + 1 (5); otherwise
                        // count + 2 (6). These values are only reached with the toggle counter on
                        // and a non-toggled triple.
                        if (_binding.TripleActivator.MacroSequence.Count > 0 && _binding.TripleActivator.MacroSequence.IsOnetime)
                        {
                            bytesToUseForCompileSetCounter = (byte)(countOfNot0ndSvarNumber + 1);
                        }
                        else
                        {
                            bytesToUseForCompileSetCounter = (byte)(countOfNot0ndSvarNumber + 2);
                        }

                        if (bytesToUseForCompileSetCounter > 0)
                        {
                            byte[] setCounterTo3Or4 = CompileSetCounter(bytesToUseForCompileSetCounter);
                            newBytesPressMacro.Add(setCounterTo3Or4);
                        }
                    }

                    if (isToggleTripleActivator)
                    {
                        // A toggled triple sets the counter to count + 1, which is 5.
                        byte[] setCounterTo4 = CompileSetCounter((byte)(countOfNot0ndSvarNumber + 1));
                        newBytesPressMacro.Add(setCounterTo4);
                    }

                    // Only for a plain tap-style triple (no toggle, no one-key bytes, no
                    // hold-until-release, no turbo) next to a toggled single is variable 39 set to
                    // 1. That is the same number reset by the toggled-single prologue.
                    if (IsSingleActivatorExist && !isToggleTripleActivator && !(_binding.TripleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull) && !(_binding.TripleActivator.MacroSequence.IsHoldUntilRelease) && !isTurboTripleActivator)
                    {
                        if (isToggleSingleActivator)
                        {
                            byte[] setVar37 = CompileSetVar(39, 1);
                            newBytesPressMacro.Add(setVar37);
                        }
                    }

                    // Without a double, variable 37 is 0 on this press path. The triple release
                    // part sets it to 1, and the single release part reads it with
                    // CompileJmpIfVarZero(37, …).
                    if (!IsDoubleActivatorExist && IsSingleActivatorExist)
                    {
                        byte[] setVar37 = CompileSetVar(37, 0);
                        newBytesPressMacro.Add(setVar37);
                    }

                    // SetVarPressToOne and the later SetVarPressToZero use identical conditions,
                    // so they always come as a pair around the triple press bytes. Changing one
                    // condition without the other would leave the variable set.
                    if (!isToggleTripleActivator && !isToggleCounterFlagPresentInAllActivators && !(_binding.TripleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull) && !(_binding.TripleActivator.MacroSequence.IsHoldUntilRelease) && !isTurboTripleActivator)
                    {
                        SetVarPressToOne(ref newBytesPressMacro);
                    }

                    if (_binding.TripleActivator.ActivatorCompiledPressMacroBytes != null)
                    {
                        newBytesPressMacro.Add(_binding.TripleActivator.ActivatorCompiledPressMacroBytes);

                        // A toggled triple whose one-key mapping is a gamepad key ends its part
                        // right after its bytes: counter count + 1 (5), then a return.
                        if (isToggleTripleActivator && _binding.TripleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull && _binding.TripleActivator.MappedKey.IsGamepad)
                        {
                            byte[] setCounter = CompileSetCounter((byte)(countOfNot0ndSvarNumber + 1));
                            newBytesPressMacro.Add(setCounter);
                            newBytesPressMacro.Add(CommandRet);
                        }
                    }

                    if (!isToggleCounterFlagPresentInAllActivators && !isToggleTripleActivator && !(_binding.TripleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull) && !(_binding.TripleActivator.MacroSequence.IsHoldUntilRelease) && !isTurboTripleActivator)
                    {
                        SetVarPressToZero(ref newBytesPressMacro);
                    }

                    // A tap-style triple next to a single sets the counter to count + 2 (6) and
                    // returns before the reset-and-return below.
                    if (IsSingleActivatorExist && !isToggleTripleActivator && !(_binding.TripleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull) && !(_binding.TripleActivator.MacroSequence.IsHoldUntilRelease) && !isTurboTripleActivator)
                    {
                        byte[] setCounterTo5 = CompileSetCounter((byte)(countOfNot0ndSvarNumber + 2));
                        newBytesPressMacro.Add(setCounterTo5);
                        newBytesPressMacro.Add(CommandRet);
                    }

                    // Every triple press part ends with this block, after any earlier return
                    // blocks.
                    newBytesPressMacro.Add(CommandResetAndRet);

                    if (hardCodedHoldTimeInS1Activator >= 0)
                    {
                        // Counts the bytes appended after the triple counter check. If those later
                        // blocks total 300 bytes, byte 4 becomes 44 and byte 5 becomes 1. The
                        // count covers only what exists now, so blocks added later are not
                        // included.
                        int countOfNotZerothCounterCheckBytes = newBytesPressMacro.SelectMany(bytes => bytes).ToArray().Length - newBytesPressMacro.GetRange(0, hardCodedHoldTimeInS1Activator).SelectMany(bytes => bytes).ToArray().Length;

                        byte lowByte = (byte)(countOfNotZerothCounterCheckBytes & 0xFF); // First byte
                        byte highByte = (byte)((countOfNotZerothCounterCheckBytes >> 8) & 0xFF); // Second byte

                        newBytesPressMacro[hardCodedHoldTimeInS1Activator - 1][4] = lowByte; // Set the low byte
                        newBytesPressMacro[hardCodedHoldTimeInS1Activator - 1][5] = highByte; // Set the high byte
                    }

                    // Release handling for the triple: with the toggle counter and no triple
                    // toggle a reset-and-return is enough; a toggled one-key triple returns at
                    // once; otherwise cleanup blocks are added.
                    if (isToggleCounterFlagPresentInAllActivators && !isToggleTripleActivator)
                    {
                        newBytesReleaseMacro.Add(CommandResetAndRet);
                    }
                    else if (_binding.TripleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull)
                    {
                        if (isToggleTripleActivator)
                        {
                            newBytesReleaseMacro.Add(CommandRet);
                        }
                        else
                        {
                            // A reset-and-return comes first when all of the following hold:
                            // onlyJumpToLayer is set, turbo and toggle are both licensed, a
                            // jump-to-shift target is present, the delay-before-jump is checked
                            // and positive, and the shift type is not Hold.
                            if (onlyJumpToLayer && licenseData.IsTurboFeatureUnlocked && licenseData.IsToggleFeatureUnlocked && _binding.TripleActivator.IsJumpToShiftPresent && _binding.TripleActivator.IsDelayBerforeJumpChecked && _binding.TripleActivator.DelayBerforeJump > 0 && _binding.TripleActivator.GetCurrentShiftType() != ActivatorShiftType.Hold)
                            {
                                newBytesReleaseMacro.Add(CommandResetAndRet);
                            }

                            // A one-key swipe or zoom without a macro sequence gets a
                            // reset-and-return here. With turbo, the two-finger touchpad release
                            // comes first.
                            if (_binding.TripleActivator.MacroSequence.Count == 0 && _binding.TripleActivator.IsOneKeySwipeOrZoomMappingPresent)
                            {
                                if (!isTurboTripleActivator)
                                {
                                    newBytesReleaseMacro.Add(CommandResetAndRet);
                                }
                                else
                                {
                                    newBytesReleaseMacro.Add(virtualGamepadTouchpadTwoFingersRelease_Bytes);
                                    newBytesReleaseMacro.Add(CommandResetAndRet);
                                }
                            }

                            // Cleanup for a one-key triple: stop the press macro, reset a
                            // hold-type layer jump in onlyJumpToLayer passes, then release the
                            // virtual sticks. Touchpad and trigger releases follow when the
                            // mapping uses them.
                            newBytesReleaseMacro.Add(CommandStopPressMacro);

                            if (onlyJumpToLayer && _binding.TripleActivator.IsJumpToShiftPresent && _binding.TripleActivator.GetCurrentShiftType() == ActivatorShiftType.Hold && _binding.TripleActivator.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
                            {
                                newBytesReleaseMacro.Add(_binding.TripleActivator.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                            }

                            newBytesReleaseMacro.Add(virtualGamepadStickButtonsReleased_Bytes);

                            if (_binding.TripleActivator.IsVirtualTouchpadMacroMappingPresent)
                            {
                                if ((_binding.TripleActivator.IsOneKeyVirtualTouchpadTapMappingPresent || (_binding.TripleActivator.MacroSequence.IsHoldUntilRelease)) | isTurboTripleActivator)
                                {
                                    newBytesReleaseMacro.Add(virtualGamepadTouchpadTwoFingersRelease_Bytes);
                                }
                            }

                            // Trigger releases are added only for hold-until-release or turbo
                            // triples, and only for the triggers their macro uses.
                            if ((_binding.TripleActivator.MacroSequence?.IsHoldUntilRelease ?? false) || isTurboTripleActivator)
                            {
                                if (_binding.TripleActivator.IsGamepadLeftTriggerMacroSequencePresent)
                                {
                                    newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_LeftTrigger_Released_Bytes);
                                }
                                if (_binding.TripleActivator.IsGamepadRightTriggerMacroSequencePresent)
                                {
                                    newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_RightTrigger_Released_Bytes);
                                }
                            }

                            newBytesReleaseMacro.Add(CommandRet);
                        }
                    }
                    else if ((_binding.TripleActivator.MacroSequence.IsHoldUntilRelease) || isTurboTripleActivator)
                    {
                        // A hold-until-release or turbo triple without one-key bytes gets the same
                        // cleanup sequence, ending in a plain return.
                        newBytesReleaseMacro.Add(CommandStopPressMacro);

                        if (onlyJumpToLayer && _binding.TripleActivator.IsJumpToShiftPresent && _binding.TripleActivator.GetCurrentShiftType() == ActivatorShiftType.Hold && _binding.TripleActivator.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
                        {
                            newBytesReleaseMacro.Add(_binding.TripleActivator.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                        }

                        newBytesReleaseMacro.Add(virtualGamepadStickButtonsReleased_Bytes);

                        if (_binding.TripleActivator.IsVirtualTouchpadMacroMappingPresent)
                        {
                            if ((_binding.TripleActivator.IsOneKeyVirtualTouchpadTapMappingPresent || (_binding.TripleActivator.MacroSequence.IsHoldUntilRelease)) | isTurboTripleActivator)
                            {
                                newBytesReleaseMacro.Add(virtualGamepadTouchpadTwoFingersRelease_Bytes);
                            }
                        }

                        if (_binding.TripleActivator.IsGamepadLeftTriggerMacroSequencePresent)
                        {
                            newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_LeftTrigger_Released_Bytes);
                        }
                        if (_binding.TripleActivator.IsGamepadRightTriggerMacroSequencePresent)
                        {
                            newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_RightTrigger_Released_Bytes);
                        }

                        newBytesReleaseMacro.Add(CommandRet);
                    }
                    else
                    {
                        newBytesReleaseMacro.Add(CommandResetAndRet);
                    }

                    if (longPreventLongPressWhenSingleReleaseBytesCount >= 0)
                    {
                        // Writes the byte count that follows the release-side triple check into
                        // its bytes 4 and 5, in the same way as the press side. Here the count
                        // covers all triple release blocks added above.
                        int countOfNotZerothCounterCheckBytes = newBytesReleaseMacro.SelectMany(bytes => bytes).ToArray().Length - newBytesReleaseMacro.GetRange(0, longPreventLongPressWhenSingleReleaseBytesCount).SelectMany(bytes => bytes).ToArray().Length;

                        byte lowByte = (byte)(countOfNotZerothCounterCheckBytes & 0xFF); // First byte
                        byte highByte = (byte)((countOfNotZerothCounterCheckBytes >> 8) & 0xFF); // Second byte

                        newBytesReleaseMacro[longPreventLongPressWhenSingleReleaseBytesCount - 1][4] = lowByte; // Set the low byte
                        newBytesReleaseMacro[longPreventLongPressWhenSingleReleaseBytesCount - 1][5] = highByte; // Set the high byte
                    }

                    if (!IsDoubleActivatorExist && IsSingleActivatorExist)
                    {
                        // Release-side counterpart of the CompileSetVar(37, 0) on the press path,
                        // added under the same no-double-with-single condition.
                        byte[] setVar37 = CompileSetVar(37, 1);
                        newBytesReleaseMacro.Add(setVar37);
                    }

                    // Without a double activator the triple press part is closed here. When a
                    // double exists, the double part that follows closes it instead.
                    if (!IsDoubleActivatorExist)
                    {
                        {
                            newBytesPressMacro.Add(CommandStopReleaseMacro);
                        }
                        newBytesPressMacro.Add(CommandRet);
                    }
                }

                if (IsDoubleActivatorExist && _binding.DoubleActivator != null)
                {
                    if (!isToggleCounterFlagPresentInAllActivators)
                    {
                        // The release-running check is skipped in the toggle-counter layout. It is
                        // also skipped when every relevant activator is toggled.
                        if (IsSingleActivatorExist && !isToggleSingleActivator || IsTripleActivatorExist && !isToggleDoubleActivator)
                        {
                            byte[] commandIfCounterNot0ThenRetAndReturnPressIfNot02 = CompileReturnIfReleaseMacroRunning();
                            newBytesPressMacro.Add(commandIfCounterNot0ThenRetAndReturnPressIfNot02);
                        }
                    }

                    {
                        newBytesPressMacro.Add(CommandStopReleaseMacro);
                    }

                    // Decides whether the release macro stops a running double press. With a
                    // triple present only a stop-press block is added; without one the full
                    // cleanup runs for hold, one-key or turbo doubles.
                    if (IsTripleActivatorExist && !isToggleTripleActivator || ((IsSingleActivatorExist && !isToggleSingleActivator || IsDoubleActivatorExist && !isToggleDoubleActivator)))
                    {
                        if (!isToggleDoubleActivator)
                        {
                            if (!IsTripleActivatorExist)
                            {
                                // The second half leaves out a double whose jump-to-shift has a
                                // positive delay-before-jump and a non-Hold shift type. That case
                                // applies only when onlyJumpToLayer is set and turbo and toggle
                                // are both licensed.
                                if ((_binding.DoubleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull || _binding.DoubleActivator.MacroSequence?.IsHoldUntilRelease == true || isTurboDoubleActivator)
                                    && (!onlyJumpToLayer || !licenseData.IsTurboFeatureUnlocked || !licenseData.IsToggleFeatureUnlocked || !_binding.DoubleActivator.IsJumpToShiftPresent || !_binding.DoubleActivator.IsDelayBerforeJumpChecked || _binding.DoubleActivator.DelayBerforeJump <= 0 || _binding.DoubleActivator.GetCurrentShiftType() == ActivatorShiftType.Hold))
                                {
                                    // A swipe or zoom one-key double without a macro sequence gets
                                    // no stop-press. With turbo it gets only the two-finger
                                    // touchpad release.
                                    if (_binding.DoubleActivator.MacroSequence?.Count == 0 && (_binding.DoubleActivator.IsOneKeySwipeOrZoomMappingPresent))
                                    {
                                        if (isTurboDoubleActivator)
                                        {
                                            newBytesReleaseMacro.Add(virtualGamepadTouchpadTwoFingersRelease_Bytes);
                                        }
                                    }
                                    else
                                    {
                                        newBytesReleaseMacro.Add(CommandStopPressMacro);

                                        if (onlyJumpToLayer && _binding.DoubleActivator.IsJumpToShiftPresent && _binding.DoubleActivator.GetCurrentShiftType() == ActivatorShiftType.Hold && _binding.DoubleActivator.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
                                        {
                                            newBytesReleaseMacro.Add(_binding.DoubleActivator.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                                        }

                                        if (_binding.DoubleActivator.IsVirtualTouchpadMacroMappingPresent)
                                        {
                                            if ((_binding.DoubleActivator.IsOneKeyVirtualTouchpadTapMappingPresent || _binding.DoubleActivator.MacroSequence?.IsHoldUntilRelease == true) || isTurboDoubleActivator)
                                            {
                                                newBytesReleaseMacro.Add(virtualGamepadTouchpadTwoFingersRelease_Bytes);
                                            }
                                        }

                                        if ((_binding.DoubleActivator.MacroSequence?.IsHoldUntilRelease ?? false) || isTurboDoubleActivator)
                                        {
                                            if (_binding.DoubleActivator.IsGamepadLeftTriggerMacroSequencePresent)
                                            {
                                                newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_LeftTrigger_Released_Bytes);
                                            }
                                            if (_binding.DoubleActivator.IsGamepadRightTriggerMacroSequencePresent)
                                            {
                                                newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_RightTrigger_Released_Bytes);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                newBytesReleaseMacro.Add(CommandStopPressMacro);
                            }
                        }
                    }

                    if (IsTripleActivatorExist)
                    {
                        // With a triple present, the extra double wait (15 units by default) is
                        // paused on both lists. The press side also stops the release macro after
                        // the pause.
                        byte[] pause3 = CompilePause(doubleActivatorLocalAdditionalWaitTimeInTensOfMs);
                        newBytesPressMacro.Add(pause3);
                        newBytesPressMacro.Add(CommandStopReleaseMacro);
                        newBytesReleaseMacro.Add(pause3);

                        if (!isToggleDoubleActivator)
                        {
                            if (_binding.DoubleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull || _binding.DoubleActivator.MacroSequence?.Count > 0 && _binding.DoubleActivator.MacroSequence.IsHoldUntilRelease)
                            {
                                // Added for a non-toggled double with one-key bytes or a
                                // hold-until-release macro. It is the release-side partner of the
                                // CompileResetCounterAfterDoubleHoldActivator block in the
                                // prologue.
                                byte[] mycommand = CompileReturnIfDoubleHoldMacroRunning(_binding.DoubleActivator.IsVirtualTouchpadMacroMappingPresent, _binding.DoubleActivator.IsGamepadLeftTriggerMacroSequencePresent, _binding.DoubleActivator.IsGamepadRightTriggerMacroSequencePresent, onlyJumpToLayer, _binding.DoubleActivator);
                                newBytesReleaseMacro.Add(mycommand);
                            }
                        }
                    }

                    // 0 means no counter block. A toggled double gives count + 1. In the
                    // toggle-counter layout a one-time macro gives count + 1 and anything else
                    // count + 2. With only single and double (count 3) these are 4 and 5.
                    byte bytesToUseForCompileSetCounter = 0;

                    if (isToggleDoubleActivator)
                    {
                        bytesToUseForCompileSetCounter = (byte)(countOfNot0ndSvarNumber + 1);
                    }
                    else if (isToggleCounterFlagPresentInAllActivators)
                    {
                        if (_binding.DoubleActivator.MacroSequence?.Count > 0 && _binding.DoubleActivator.MacroSequence.IsOnetime)
                        {
                            bytesToUseForCompileSetCounter = (byte)(countOfNot0ndSvarNumber + 1);
                        }
                        else
                        {
                            bytesToUseForCompileSetCounter = (byte)(countOfNot0ndSvarNumber + 2);
                        }
                    }

                    if (bytesToUseForCompileSetCounter > 0)
                    {
                        byte[] setCounterTo3Or4 = CompileSetCounter(bytesToUseForCompileSetCounter);
                        newBytesPressMacro.Add(setCounterTo3Or4);
                        // In the toggle-counter layout a non-toggled double also sets count + 2 on
                        // the release side.
                        if (isToggleCounterFlagPresentInAllActivators && !isToggleDoubleActivator)
                        {
                            byte[] setCounterTo4 = CompileSetCounter((byte)(countOfNot0ndSvarNumber + 2));
                            newBytesReleaseMacro.Add(setCounterTo4);
                        }
                    }

                    if (IsTripleActivatorExist)
                    {
                        // With a triple present the double's action runs from the release macro. A
                        // non-toggled double in the plain layout brackets it with
                        // SetVarReleaseToOne/SetVarReleaseToZero under identical conditions.
                        if (!isToggleDoubleActivator && !isToggleCounterFlagPresentInAllActivators)
                        {
                            SetVarReleaseToOne(ref newBytesReleaseMacro);
                        }

                        if (_binding.DoubleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull)
                        {
                            if (isToggleDoubleActivator)
                            {
                                // A toggled one-key double appends its full press bytes on
                                // release. A non-toggled one appends only its one-key bytes.
                                if (_binding.DoubleActivator.ActivatorCompiledPressMacroBytes != null)
                                {
                                    newBytesReleaseMacro.Add(_binding.DoubleActivator.ActivatorCompiledPressMacroBytes);
                                }
                            }
                            else if (_binding.DoubleActivator.ActivatorCompiledOneKeyMappingBytes != null)
                            {
                                newBytesReleaseMacro.Add(_binding.DoubleActivator.ActivatorCompiledOneKeyMappingBytes);
                            }
                        }
                        else if (_binding.DoubleActivator.MacroSequence?.IsOnetime ?? false)
                        {
                            // When double turbo is on, the saved non-turbo press bytes are used if
                            // the two-pass compile produced them. Otherwise the normal press bytes
                            // are used.
                            if (isTurboDoubleActivator && doubleActivatorMacroForVirtualMappingWhenIsTurboComesOnlyWithTriple != null)
                            {
                                newBytesReleaseMacro.Add(doubleActivatorMacroForVirtualMappingWhenIsTurboComesOnlyWithTriple);
                            }
                            else if (_binding.DoubleActivator.ActivatorCompiledPressMacroBytes != null)
                            {
                                newBytesReleaseMacro.Add(_binding.DoubleActivator.ActivatorCompiledPressMacroBytes);
                            }
                        }

                        if (!isToggleDoubleActivator && !isToggleCounterFlagPresentInAllActivators)
                        {
                            SetVarReleaseToZero(ref newBytesReleaseMacro);
                        }

                        if (isToggleDoubleActivator)
                        {
                            newBytesReleaseMacro.Add(CommandRet);
                        }
                        else
                        {
                            // A hold-style double gets stop-press, a one-unit pause and cleanup
                            // ending in reset-and-return, and then the unconditional
                            // reset-and-return below.
                            if (_binding.DoubleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull || _binding.DoubleActivator.MacroSequence?.Count > 0 && _binding.DoubleActivator.MacroSequence.IsHoldUntilRelease)
                            {
                                newBytesReleaseMacro.Add(CommandStopPressMacro);
                                byte[] pause1 = CompilePause(1);
                                newBytesReleaseMacro.Add(pause1);

                                if (onlyJumpToLayer && _binding.DoubleActivator.IsJumpToShiftPresent && _binding.DoubleActivator.GetCurrentShiftType() == ActivatorShiftType.Hold && _binding.DoubleActivator.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
                                {
                                    newBytesReleaseMacro.Add(_binding.DoubleActivator.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                                }

                                newBytesReleaseMacro.Add(virtualGamepadStickButtonsReleased_Bytes);

                                if (_binding.DoubleActivator.IsVirtualTouchpadMacroMappingPresent)
                                {
                                    if ((_binding.DoubleActivator.IsOneKeyVirtualTouchpadTapMappingPresent || _binding.DoubleActivator.MacroSequence?.IsHoldUntilRelease == true) || isTurboDoubleActivator)
                                    {
                                        newBytesReleaseMacro.Add(virtualGamepadTouchpadTwoFingersRelease_Bytes);
                                    }
                                }

                                if ((_binding.DoubleActivator.MacroSequence?.IsHoldUntilRelease ?? false) || isTurboDoubleActivator)
                                {
                                    if (_binding.DoubleActivator.IsGamepadLeftTriggerMacroSequencePresent)
                                    {
                                        newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_LeftTrigger_Released_Bytes);
                                    }
                                    if (_binding.DoubleActivator.IsGamepadRightTriggerMacroSequencePresent)
                                    {
                                        newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_RightTrigger_Released_Bytes);
                                    }
                                }

                                newBytesReleaseMacro.Add(CommandResetAndRet);
                            }

                            newBytesReleaseMacro.Add(CommandResetAndRet);
                        }
                    }

                    if (IsTripleActivatorExist && bytesToUseForCompileSetCounter == 0)
                    {
                        // Reached only with a triple and no counter value chosen above. The
                        // counter becomes count - 1 (3). A hold-style non-toggled double instead
                        // sets variable 32 to 1 and the counter to count - 2 (2).
                        byte[] setCounterTo3Or4 = CompileSetCounter((byte)(countOfNot0ndSvarNumber - 1));
                        if (!isToggleDoubleActivator)
                        {
                            if (_binding.DoubleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull || _binding.DoubleActivator.MacroSequence?.Count > 0 && _binding.DoubleActivator.MacroSequence.IsHoldUntilRelease)
                            {
                                byte[] setVar38 = CompileSetVar(32, 1);
                                newBytesPressMacro.Add(setVar38);

                                setCounterTo3Or4 = CompileSetCounter((byte)(countOfNot0ndSvarNumber - 2));
                            }
                        }

                        newBytesPressMacro.Add(setCounterTo3Or4);
                    }

                    // For a tap-style double next to a toggled single, variable 38 is set to 1.
                    // That is the number the toggled-single prologue resets.
                    if (IsSingleActivatorExist && !isToggleDoubleActivator && !(_binding.DoubleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull) && !(_binding.DoubleActivator.MacroSequence.IsHoldUntilRelease) && !isTurboDoubleActivator)
                    {
                        if (isToggleSingleActivator)
                        {
                            byte[] setVar38 = CompileSetVar(38, 1);
                            newBytesPressMacro.Add(setVar38);
                        }
                    }

                    // Same paired-bracket rule as in the triple part: the conditions for To-One
                    // and To-Zero match, so the variable returns to zero after the double press
                    // bytes.
                    if (!isToggleDoubleActivator && !isToggleCounterFlagPresentInAllActivators && !(_binding.DoubleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull) && !(_binding.DoubleActivator.MacroSequence.IsHoldUntilRelease) && !isTurboDoubleActivator)
                    {
                        SetVarPressToOne(ref newBytesPressMacro);
                    }

                    if (_binding.DoubleActivator?.ActivatorCompiledPressMacroBytes != null)
                    {
                        newBytesPressMacro.Add(_binding.DoubleActivator.ActivatorCompiledPressMacroBytes);
                    }

                    if (!isToggleDoubleActivator && !isToggleCounterFlagPresentInAllActivators && !(_binding.DoubleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull) && !(_binding.DoubleActivator.MacroSequence.IsHoldUntilRelease) && !isTurboDoubleActivator)
                    {
                        SetVarPressToZero(ref newBytesPressMacro);
                    }

                    // A tap-style double next to a single sets the counter to count + 2 and
                    // returns before the common return below.
                    if (IsSingleActivatorExist && !isToggleDoubleActivator && !(_binding.DoubleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull) && !(_binding.DoubleActivator.MacroSequence.IsHoldUntilRelease) && !isTurboDoubleActivator)
                    {
                        byte bytesToUseForCompileSetCounter2;
                        bytesToUseForCompileSetCounter2 = (byte)(countOfNot0ndSvarNumber + 2);

                        byte[] setCounterToX = CompileSetCounter(bytesToUseForCompileSetCounter2);
                        newBytesPressMacro.Add(setCounterToX);
                        newBytesPressMacro.Add(CommandRet);
                    }

                    if (isToggleCounterFlagPresentInAllActivators && !isToggleDoubleActivator)
                    {
                        // In the toggle-counter layout a non-toggled one-time double macro resets
                        // the counter to 0 after its bytes.
                        if (_binding.DoubleActivator.MacroSequence?.Count > 0 && _binding.DoubleActivator.MacroSequence.IsOnetime)
                        {
                            byte[] setCounterTo42 = CompileSetCounter(0);
                            newBytesPressMacro.Add(setCounterTo42);
                        }
                    }

                    newBytesPressMacro.Add(CommandRet);

                    // Plain-layout release cleanup for the double: hold-type layer reset, then
                    // stick release for stick-direction one-key mappings or hold-until-release
                    // stick macros, then touchpad and trigger releases where they apply.
                    if (!isToggleCounterFlagPresentInAllActivators)
                    {
                        if (onlyJumpToLayer && _binding.DoubleActivator.IsJumpToShiftPresent && _binding.DoubleActivator.GetCurrentShiftType() == ActivatorShiftType.Hold && _binding.DoubleActivator.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
                        {
                            newBytesReleaseMacro.Add(_binding.DoubleActivator.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                        }

                        if ((_binding.DoubleActivator.IsOneKeyVirtualMappingPresent && (_binding.DoubleActivator.MappedKey?.IsGamepad ?? false) && KeyScanCodeV2.IsMappedVirtualGamepadStickDirection(_binding.DoubleActivator.MappedKeyBytes)) || (_binding.DoubleActivator.IsVirtualMappingPresent && (_binding.DoubleActivator.MacroSequence?.Count > 0 && _binding.DoubleActivator.MacroSequence.IsHoldUntilRelease && _binding.DoubleActivator.MacroSequence.IsGamepadStickBindingPresent)))
                        {
                            newBytesReleaseMacro.Add(virtualGamepadStickButtonsReleased_Bytes);
                        }
                        if (_binding.DoubleActivator.IsVirtualTouchpadMacroMappingPresent)
                        {
                            if (((_binding.DoubleActivator.IsOneKeyVirtualTouchpadTapMappingPresent || _binding.DoubleActivator.MacroSequence?.IsHoldUntilRelease == true)) || isTurboDoubleActivator)
                            {
                                newBytesReleaseMacro.Add(virtualGamepadTouchpadTwoFingersRelease_Bytes);
                            }
                        }

                        if ((_binding.DoubleActivator.MacroSequence?.IsHoldUntilRelease ?? false) || isTurboDoubleActivator)
                        {
                            if (_binding.DoubleActivator.IsGamepadLeftTriggerMacroSequencePresent)
                            {
                                newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_LeftTrigger_Released_Bytes);
                            }
                            if (_binding.DoubleActivator.IsGamepadRightTriggerMacroSequencePresent)
                            {
                                newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_RightTrigger_Released_Bytes);
                            }
                        }
                    }

                    newBytesReleaseMacro.Add(CommandResetAndRet);
                }

                if (IsDoubleActivatorExist || IsTripleActivatorExist)
                {
                    // This counter block is the point the earlier checks are patched to, so its
                    // place in the order matters.
                    byte[] setSVarToOneForUsingDetectLongPress = CompileSetCounter(1);
                    if (singleAndDoublePreventAccidentalDoublePressBytesCount >= 0)
                    {
                        // The accidental-press check gets its count before this block is added, so
                        // bytes 6 and 7 hold the byte count up to just before it. For example 80
                        // later bytes give 80, 0.
                        int countOfNotZerothCounterCheckBytes = newBytesPressMacro.SelectMany(bytes => bytes).ToArray().Length - newBytesPressMacro.GetRange(0, singleAndDoublePreventAccidentalDoublePressBytesCount).SelectMany(bytes => bytes).ToArray().Length;

                        byte lowByte = (byte)(countOfNotZerothCounterCheckBytes & 0xFF); // First byte
                        byte highByte = (byte)((countOfNotZerothCounterCheckBytes >> 8) & 0xFF); // Second byte

                        newBytesPressMacro[singleAndDoublePreventAccidentalDoublePressBytesCount - 1][6] = lowByte; // Set the low byte
                        newBytesPressMacro[singleAndDoublePreventAccidentalDoublePressBytesCount - 1][7] = highByte; // Set the high byte
                    }

                    // The press counter check is patched after this append, so its count in bytes
                    // 4 and 5 includes this block, while the release-time check's count excludes
                    // it.
                    newBytesPressMacro.Add(setSVarToOneForUsingDetectLongPress);

                    if (toggleCounterCheckMax_PressBytesCount >= 0)
                    {
                        int countOfNotZerothCounterCheckBytes = newBytesPressMacro.SelectMany(bytes => bytes).ToArray().Length - newBytesPressMacro.GetRange(0, toggleCounterCheckMax_PressBytesCount).SelectMany(bytes => bytes).ToArray().Length;

                        byte lowByte = (byte)(countOfNotZerothCounterCheckBytes & 0xFF); // First byte
                        byte highByte = (byte)((countOfNotZerothCounterCheckBytes >> 8) & 0xFF); // Second byte

                        newBytesPressMacro[toggleCounterCheckMax_PressBytesCount - 1][4] = lowByte; // Set the low byte
                        newBytesPressMacro[toggleCounterCheckMax_PressBytesCount - 1][5] = highByte; // Set the high byte
                    }

                    if (toggleCounterCheckMax_ReleaseBytesCount >= 0)
                    {
                        // The release counter check is patched here and may be patched again in
                        // the long or single parts. Each later write replaces the earlier one with
                        // the then-current release length.
                        int countOfNotZerothCounterCheckBytes = newBytesReleaseMacro.SelectMany(bytes => bytes).ToArray().Length - newBytesReleaseMacro.GetRange(0, toggleCounterCheckMax_ReleaseBytesCount).SelectMany(bytes => bytes).ToArray().Length;

                        byte lowByte = (byte)(countOfNotZerothCounterCheckBytes & 0xFF); // First byte
                        byte highByte = (byte)((countOfNotZerothCounterCheckBytes >> 8) & 0xFF); // Second byte

                        newBytesReleaseMacro[toggleCounterCheckMax_ReleaseBytesCount - 1][4] = lowByte; // Set the low byte
                        newBytesReleaseMacro[toggleCounterCheckMax_ReleaseBytesCount - 1][5] = highByte; // Set the high byte
                    }
                }

                if (IsLongActivatorExist && _binding.LongActivator != null)
                {
                    if (IsOnlyLongActivatorExistInFirst4Activators() && isToggleLongActivator)
                    {
                        // A toggled long activator that is the only one of the first four gets a
                        // toggle init block built with count + 2 and its touchpad and trigger
                        // flags.
                        newBytesPressMacro.Add(CompileToggleInitCode((byte)(countOfNot0ndSvarNumber + 2), _binding.LongActivator.IsVirtualTouchpadMacroMappingPresent, _binding.LongActivator.IsGamepadLeftTriggerMacroSequencePresent, _binding.LongActivator.IsGamepadRightTriggerMacroSequencePresent));
                    }

                    if (!isToggleCounterFlagPresentInAllActivators)
                    {
                        // In the plain layout a release-running check comes first for an untoggled
                        // single, or for a triple plus double where the double is not toggled.
                        if (IsSingleActivatorExist && !isToggleSingleActivator || IsTripleActivatorExist && IsDoubleActivatorExist && !isToggleDoubleActivator)
                        {
                            byte[] commandIfCounterNot0ThenRetAndReturnPressIfNot02 = CompileReturnIfReleaseMacroRunning();
                            newBytesPressMacro.Add(commandIfCounterNot0ThenRetAndReturnPressIfNot02);
                        }
                    }

                    // The long activator waits the converted LongWaitTimeInMs, 30 units by
                    // default. The release side uses the same value in its CompilePressTime check.
                    byte[] d = CompilePause(singleActivator_WaitTimeInTensOfMs);
                    newBytesPressMacro.Add(d);

                    byte bytesToUseForCompileSetCounter = 0;

                    // A toggled long gives count + 1. A non-toggled long in the toggle-counter
                    // layout gives count + 2. Otherwise no counter block is added.
                    if (isToggleLongActivator)
                    {
                        bytesToUseForCompileSetCounter = (byte)(countOfNot0ndSvarNumber + 1);
                    }
                    else if (!isToggleLongActivator && isToggleCounterFlagPresentInAllActivators)
                    {
                        bytesToUseForCompileSetCounter = (byte)(countOfNot0ndSvarNumber + 2);
                    }

                    if (bytesToUseForCompileSetCounter > 0)
                    {
                        byte[] setFlag = CompileSetCounter(bytesToUseForCompileSetCounter);
                        newBytesPressMacro.Add(setFlag);
                    }

                    if (!isToggleLongActivator && !isToggleCounterFlagPresentInAllActivators && !(_binding.LongActivator.IsActivatorCompiledOneKeyMappingBytesNotNull) && !(_binding.LongActivator.MacroSequence.IsHoldUntilRelease) && !isTurboLongActivator)
                    {
                        SetVarPressToOne(ref newBytesPressMacro);
                    }

                    // In the plain layout with a double or triple, a one-time long macro sets the
                    // counter to count + 2 before its bytes.
                    if ((IsDoubleActivatorExist || IsTripleActivatorExist) && !isToggleCounterFlagPresentInAllActivators && _binding.LongActivator.MacroSequence.Count > 0 && _binding.LongActivator.MacroSequence.IsOnetime)
                    {
                        byte[] setCounterTo4 = CompileSetCounter((byte)(countOfNot0ndSvarNumber + 2));
                        newBytesPressMacro.Add(setCounterTo4);
                    }

                    if (_binding.LongActivator.ActivatorCompiledPressMacroBytes != null)
                    {
                        newBytesPressMacro.Add(_binding.LongActivator.ActivatorCompiledPressMacroBytes);
                    }

                    if (!isToggleLongActivator && !isToggleCounterFlagPresentInAllActivators && !(_binding.LongActivator.IsActivatorCompiledOneKeyMappingBytesNotNull) && !(_binding.LongActivator.MacroSequence.IsHoldUntilRelease) && !isTurboLongActivator)
                    {
                        SetVarPressToZero(ref newBytesPressMacro);
                    }

                    // The long press part ends here. The single press part is built only when no
                    // long activator exists.
                    newBytesPressMacro.Add(CommandRet);

                    byte[] newCheckPressTime = CompileCheckPressTime(singleActivator_WaitTimeInTensOfMs);
                    int longCheckPressTimeBytesCount = -1;

                    // The release counter check is rewritten to count the release bytes up to this
                    // point, before the press-time check is appended.
                    if (toggleCounterCheckMax_ReleaseBytesCount >= 0)
                    {
                        int countOfNotZerothCounterCheckBytes = newBytesReleaseMacro.SelectMany(bytes => bytes).ToArray().Length - newBytesReleaseMacro.GetRange(0, toggleCounterCheckMax_ReleaseBytesCount).SelectMany(bytes => bytes).ToArray().Length;

                        byte lowByte = (byte)(countOfNotZerothCounterCheckBytes & 0xFF); // First byte
                        byte highByte = (byte)((countOfNotZerothCounterCheckBytes >> 8) & 0xFF); // Second byte

                        newBytesReleaseMacro[toggleCounterCheckMax_ReleaseBytesCount - 1][4] = lowByte; // Set the low byte
                        newBytesReleaseMacro[toggleCounterCheckMax_ReleaseBytesCount - 1][5] = highByte; // Set the high byte
                    }

                    newBytesReleaseMacro.Add(newCheckPressTime);
                    // Recorded so bytes 6 and 7 of the press-time check can hold the size of the
                    // long release handling added next.
                    longCheckPressTimeBytesCount = newBytesReleaseMacro.Count;

                    if (!(_binding.LongActivator.IsActivatorCompiledOneKeyMappingBytesNotNull) || isToggleLongActivator)
                    {
                        // A non-toggled hold-until-release or turbo long without one-key bytes
                        // gets stop-press, hold-type layer reset, stick, touchpad and trigger
                        // releases, and a return.
                        if (!isToggleLongActivator && (_binding.LongActivator.MacroSequence.IsHoldUntilRelease || isTurboLongActivator))
                        {
                            newBytesReleaseMacro.Add(CommandStopPressMacro);
                            if (onlyJumpToLayer && _binding.LongActivator.IsJumpToShiftPresent && _binding.LongActivator.GetCurrentShiftType() == ActivatorShiftType.Hold && _binding.LongActivator.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
                            {
                                newBytesReleaseMacro.Add(_binding.LongActivator.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                            }

                            newBytesReleaseMacro.Add(virtualGamepadStickButtonsReleased_Bytes);

                            if (_binding.LongActivator.IsVirtualTouchpadMacroMappingPresent)
                            {
                                if ((_binding.LongActivator.IsOneKeyVirtualTouchpadTapMappingPresent || _binding.LongActivator.MacroSequence?.IsHoldUntilRelease == true) || isTurboLongActivator)
                                {
                                    newBytesReleaseMacro.Add(virtualGamepadTouchpadTwoFingersRelease_Bytes);
                                }
                            }

                            if ((_binding.LongActivator.MacroSequence?.IsHoldUntilRelease ?? false) || isTurboLongActivator)
                            {
                                if (_binding.LongActivator.IsGamepadLeftTriggerMacroSequencePresent)
                                {
                                    newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_LeftTrigger_Released_Bytes);
                                }
                                if (_binding.LongActivator.IsGamepadRightTriggerMacroSequencePresent)
                                {
                                    newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_RightTrigger_Released_Bytes);
                                }
                            }

                            newBytesReleaseMacro.Add(CommandRet);
                        }
                        else
                        {
                            // In a mode pass with onlyJumpToLayer and a toggled long that is alone
                            // among the first four and has jump-to-shift target 0, a six-byte
                            // header carrying the length (low, high) is added before the toggle
                            // jump-layer reset bytes.
                            if (onlyJumpToLayer && _binding.LongActivator.IsJumpToShiftPresent && _binding.LongActivator.JumpToShift == 0 && modeIndex > 0 && (IsOnlyLongActivatorExistInFirst4Activators() && isToggleLongActivator))
                            {
                                byte[] bytesShiftJumpCheckHoldRelease = CompileResetToggleJumpToLayerOnReleaseButton(ref maskItemConditions);
                                newBytesReleaseMacro.Add(new byte[] { 170, 0, 1, 0, (byte)(bytesShiftJumpCheckHoldRelease.Length % 256), (byte)(bytesShiftJumpCheckHoldRelease.Length / 256) });
                                newBytesReleaseMacro.Add(bytesShiftJumpCheckHoldRelease);
                            }

                            newBytesReleaseMacro.Add(CommandRet);
                        }
                    }
                    else if (isToggleCounterFlagPresentInAllActivators && !isToggleLongActivator)
                    {
                        // In the toggle-counter layout a non-toggled one-key long stops its press.
                        // Hold shifts reset through their compiled bytes; other shifts use
                        // CompileResetToggleJumpToLayerOnReleaseButton. The part ends in
                        // reset-and-return.
                        newBytesReleaseMacro.Add(CommandStopPressMacro);
                        if (onlyJumpToLayer && _binding.LongActivator.IsJumpToShiftPresent)
                        {
                            if (_binding.LongActivator.GetCurrentShiftType() == ActivatorShiftType.Hold && _binding.LongActivator.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
                            {
                                newBytesReleaseMacro.Add(_binding.LongActivator.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                            }
                            else
                            {
                                newBytesReleaseMacro.Add(CompileResetToggleJumpToLayerOnReleaseButton(ref maskItemConditions));
                            }
                        }

                        newBytesReleaseMacro.Add(virtualGamepadStickButtonsReleased_Bytes);

                        if (_binding.LongActivator.IsVirtualTouchpadMacroMappingPresent)
                        {
                            if ((_binding.LongActivator.IsOneKeyVirtualTouchpadTapMappingPresent || (_binding.LongActivator.MacroSequence?.IsHoldUntilRelease == true)) || isTurboLongActivator)
                            {
                                newBytesReleaseMacro.Add(virtualGamepadTouchpadTwoFingersRelease_Bytes);
                            }
                        }

                        if ((_binding.LongActivator.MacroSequence?.IsHoldUntilRelease ?? false) || isTurboLongActivator)
                        {
                            if (_binding.LongActivator.IsGamepadLeftTriggerMacroSequencePresent)
                            {
                                newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_LeftTrigger_Released_Bytes);
                            }
                            if (_binding.LongActivator.IsGamepadRightTriggerMacroSequencePresent)
                            {
                                newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_RightTrigger_Released_Bytes);
                            }
                        }

                        newBytesReleaseMacro.Add(CommandResetAndRet);
                    }
                    else
                    {
                        // A non-toggled one-key long in the plain layout: a swipe or zoom mapping
                        // gets an early return (after a two-finger touchpad release when turbo is
                        // on). The blocks after it then follow for the other cases.
                        if (_binding.LongActivator.MacroSequence.Count == 0 && _binding.LongActivator.IsOneKeySwipeOrZoomMappingPresent)
                        {
                            if (!isTurboLongActivator)
                            {
                                newBytesReleaseMacro.Add(CommandRet);
                            }
                            else
                            {
                                newBytesReleaseMacro.Add(virtualGamepadTouchpadTwoFingersRelease_Bytes);
                                newBytesReleaseMacro.Add(CommandRet);
                            }
                        }

                        newBytesReleaseMacro.Add(CommandStopPressMacro);

                        if (onlyJumpToLayer && _binding.LongActivator.IsJumpToShiftPresent)
                        {
                            if (_binding.LongActivator.GetCurrentShiftType() == ActivatorShiftType.Hold && _binding.LongActivator.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
                            {
                                newBytesReleaseMacro.Add(_binding.LongActivator.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                            }
                            else if (isToggleLongActivator)
                            {
                                newBytesReleaseMacro.Add(CompileResetToggleJumpToLayerOnReleaseButton(ref maskItemConditions));
                            }
                        }

                        newBytesReleaseMacro.Add(virtualGamepadStickButtonsReleased_Bytes);

                        if (_binding.LongActivator.IsVirtualTouchpadMacroMappingPresent)
                        {
                            if ((_binding.LongActivator.IsOneKeyVirtualTouchpadTapMappingPresent || _binding.LongActivator.MacroSequence.IsHoldUntilRelease) || isTurboLongActivator)
                            {
                                newBytesReleaseMacro.Add(virtualGamepadTouchpadTwoFingersRelease_Bytes);
                            }
                        }

                        if ((_binding.LongActivator.MacroSequence?.IsHoldUntilRelease ?? false) || isTurboLongActivator)
                        {
                            if (_binding.LongActivator.IsGamepadLeftTriggerMacroSequencePresent)
                            {
                                newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_LeftTrigger_Released_Bytes);
                            }
                            if (_binding.LongActivator.IsGamepadRightTriggerMacroSequencePresent)
                            {
                                newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_RightTrigger_Released_Bytes);
                            }
                        }

                        newBytesReleaseMacro.Add(CommandRet);
                    }

                    if (longCheckPressTimeBytesCount >= 0)
                    {
                        // Bytes 6 and 7 of the long press-time check receive the byte count of
                        // every release block added after it, 256 bytes giving 0, 1.
                        int countOfNotZerothCounterCheckBytes2 = newBytesReleaseMacro.SelectMany(bytes => bytes).ToArray().Length - newBytesReleaseMacro.GetRange(0, longCheckPressTimeBytesCount).SelectMany(bytes => bytes).ToArray().Length;

                        byte lowByte = (byte)(countOfNotZerothCounterCheckBytes2 & 0xFF); // First byte
                        byte highByte = (byte)((countOfNotZerothCounterCheckBytes2 >> 8) & 0xFF); // Second byte

                        newBytesReleaseMacro[longCheckPressTimeBytesCount - 1][6] = lowByte; // Set the low byte
                        newBytesReleaseMacro[longCheckPressTimeBytesCount - 1][7] = highByte; // Set the high byte
                    }

                    // Without a single activator the long release adds one more stop-press. A
                    // toggled long also resets its layer jump, touchpad, triggers and virtual
                    // stick 48.
                    if (!IsSingleActivatorExist)
                    {
                        newBytesReleaseMacro.Add(CommandStopPressMacro);

                        if (isToggleLongActivator)
                        {
                            if (onlyJumpToLayer && _binding.LongActivator.IsJumpToShiftPresent)
                            {
                                newBytesReleaseMacro.Add(CompileResetToggleJumpToLayerOnReleaseButton(ref maskItemConditions));
                            }

                            if (_binding.LongActivator.IsVirtualTouchpadMacroMappingPresent)
                            {
                                newBytesReleaseMacro.Add(virtualGamepadTouchpadTwoFingersRelease_Bytes);
                            }

                            if (_binding.LongActivator.IsGamepadLeftTriggerMacroSequencePresent)
                            {
                                newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_LeftTrigger_Released_Bytes);
                            }
                            if (_binding.LongActivator.IsGamepadRightTriggerMacroSequencePresent)
                            {
                                newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_RightTrigger_Released_Bytes);
                            }

                            byte[] d2 = MacroCompiler.CompileResetVirtualStick(48);
                            newBytesReleaseMacro.Add(d2);
                        }
                    }
                }

                if (IsSingleActivatorExist && _binding.SingleActivator != null)
                {
                    // This single release part exists only with a double or triple and no long. A
                    // long activator already added its own press-time check to this path.
                    if ((IsDoubleActivatorExist || IsTripleActivatorExist) && !IsLongActivatorExist)
                    {
                        // Uses the extra single wait (15 by default) and follows the same order as
                        // the long part: rewrite the release counter check, append, record the
                        // position.
                        byte[] newCheckPressTime = CompileCheckPressTime(singleActivatorLocalAdditionalWaitTimeInTensOfMs);
                        int singleCheckPressTimeBytesCount = -1;

                        if (toggleCounterCheckMax_ReleaseBytesCount >= 0)
                        {
                            int countOfNotZerothCounterCheckBytes = newBytesReleaseMacro.SelectMany(bytes => bytes).ToArray().Length - newBytesReleaseMacro.GetRange(0, toggleCounterCheckMax_ReleaseBytesCount).SelectMany(bytes => bytes).ToArray().Length;

                            byte lowByte = (byte)(countOfNotZerothCounterCheckBytes & 0xFF); // First byte
                            byte highByte = (byte)((countOfNotZerothCounterCheckBytes >> 8) & 0xFF); // Second byte

                            newBytesReleaseMacro[toggleCounterCheckMax_ReleaseBytesCount - 1][4] = lowByte; // Set the low byte
                            newBytesReleaseMacro[toggleCounterCheckMax_ReleaseBytesCount - 1][5] = highByte; // Set the high byte
                        }

                        newBytesReleaseMacro.Add(newCheckPressTime);
                        singleCheckPressTimeBytesCount = newBytesReleaseMacro.Count;

                        // A toggled one-key single only returns. A non-toggled one gets swipe/zoom
                        // early returns, stop-press and the cleanup releases, ending in a return.
                        if (_binding.SingleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull)
                        {
                            if (isToggleSingleActivator)
                            {
                                newBytesReleaseMacro.Add(CommandRet);
                            }
                            else
                            {
                                if (_binding.SingleActivator.MacroSequence.Count == 0 && _binding.SingleActivator.IsOneKeySwipeOrZoomMappingPresent)
                                {
                                    if (!isTurboSingleActivator)
                                    {
                                        newBytesReleaseMacro.Add(CommandRet);
                                    }
                                    else
                                    {
                                        newBytesReleaseMacro.Add(virtualGamepadTouchpadTwoFingersRelease_Bytes);
                                        newBytesReleaseMacro.Add(CommandRet);
                                    }
                                }

                                newBytesReleaseMacro.Add(CommandStopPressMacro);

                                if (onlyJumpToLayer && _binding.SingleActivator.IsJumpToShiftPresent && _binding.SingleActivator.GetCurrentShiftType() == ActivatorShiftType.Hold && _binding.SingleActivator.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
                                {
                                    newBytesReleaseMacro.Add(_binding.SingleActivator.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                                }

                                newBytesReleaseMacro.Add(virtualGamepadStickButtonsReleased_Bytes);

                                if (_binding.SingleActivator.IsVirtualTouchpadMacroMappingPresent)
                                {
                                    if ((_binding.SingleActivator.IsOneKeyVirtualTouchpadTapMappingPresent || _binding.SingleActivator.MacroSequence.IsHoldUntilRelease) || isTurboSingleActivator)
                                    {
                                        newBytesReleaseMacro.Add(virtualGamepadTouchpadTwoFingersRelease_Bytes);
                                    }
                                }

                                // Trigger releases also cover a one-key single mapped straight to
                                // the gamepad left or right trigger, found by comparing MappedKey
                                // with KeyScanCodeV2.GamepadButtonTriggerLeft/Right.
                                if ((_binding.SingleActivator.MacroSequence?.IsHoldUntilRelease ?? false) || isTurboSingleActivator || _binding.SingleActivator.IsOneKeyVirtualMappingPresent)
                                {
                                    if (_binding.SingleActivator.IsGamepadLeftTriggerMacroSequencePresent || (_binding.SingleActivator.MappedKey?.IsGamepad ?? false) && _binding.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonTriggerLeft)
                                    {
                                        newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_LeftTrigger_Released_Bytes);
                                    }
                                    if (_binding.SingleActivator.IsGamepadRightTriggerMacroSequencePresent || (_binding.SingleActivator.MappedKey?.IsGamepad ?? false) && _binding.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonTriggerRight)
                                    {
                                        newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_RightTrigger_Released_Bytes);
                                    }
                                }

                                newBytesReleaseMacro.Add(CommandRet);
                            }
                        }
                        else
                        {
                            // A single without one-key bytes gets cleanup only for
                            // hold-until-release macros. Every other single here just returns.
                            if (_binding.SingleActivator.MacroSequence.IsHoldUntilRelease)
                            {
                                newBytesReleaseMacro.Add(CommandStopPressMacro);

                                if (onlyJumpToLayer && _binding.SingleActivator.IsJumpToShiftPresent && _binding.SingleActivator.GetCurrentShiftType() == ActivatorShiftType.Hold && _binding.SingleActivator.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
                                {
                                    newBytesReleaseMacro.Add(_binding.SingleActivator.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                                }

                                if (_binding.SingleActivator.IsVirtualMappingPresent)
                                {
                                    if (_binding.SingleActivator.MacroSequence?.Count > 0 && _binding.SingleActivator.MacroSequence.IsHoldUntilRelease && _binding.SingleActivator.MacroSequence.IsGamepadStickBindingPresent)
                                        newBytesReleaseMacro.Add(virtualGamepadStickButtonsReleased_Bytes);
                                }

                                if (_binding.SingleActivator.IsVirtualTouchpadMacroMappingPresent)
                                {
                                    newBytesReleaseMacro.Add(virtualGamepadTouchpadTwoFingersRelease_Bytes);
                                }

                                if (_binding.SingleActivator.IsGamepadLeftTriggerMacroSequencePresent)
                                {
                                    newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_LeftTrigger_Released_Bytes);
                                }
                                if (_binding.SingleActivator.IsGamepadRightTriggerMacroSequencePresent)
                                {
                                    newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_RightTrigger_Released_Bytes);
                                }

                                // Each relative stick entry is mapped through
                                // GetVirtualGlobalAnalogEnum, GetVarGlobalVirtualStickRelativeAxis
                                // and GetVarGlobalLockedVirtualRelativeAxis to a global variable
                                // and its local counterpart. The list keeps each global variable
                                // to one SetVarGlobalFalse block, so two entries that map to the
                                // same variable produce one block.
                                if (_binding.SingleActivator.MacroSequence.Any(x => x.IsGamepadStick && ((MacroGamepadStick)x).Relative))
                                {
                                    List<BaseMacro> relativeGamepadStickMacroSequence = _binding.SingleActivator.MacroSequence.Where(x => x.IsGamepadStick && ((MacroGamepadStick)x).Relative).ToList();
                                    List<byte> varGlobalRelativeLockedStickUsed = new List<byte>();
                                    foreach (MacroGamepadStick relativeGamepadStickMacro in relativeGamepadStickMacroSequence)
                                    {
                                        byte varGlobalVirtualRelativeLokedStick = GetVarGlobalLockedVirtualRelativeAxis(GetVarGlobalVirtualStickRelativeAxis(GetVirtualGlobalAnalogEnum(relativeGamepadStickMacro.GamepadButtonDescription.Button, false)));
                                        byte varLocalVirtualRelativeLokedStick = GetVarLocalLockedVirtualRelativeAxis(varGlobalVirtualRelativeLokedStick);

                                        if (!varGlobalRelativeLockedStickUsed.Contains(varGlobalVirtualRelativeLokedStick))
                                        {
                                            newBytesReleaseMacro.Add(SetVarGlobalFalse(varGlobalVirtualRelativeLokedStick, varLocalVirtualRelativeLokedStick));
                                            varGlobalRelativeLockedStickUsed.Add(varGlobalVirtualRelativeLokedStick);
                                        }
                                    }
                                }
                            }

                            newBytesReleaseMacro.Add(CommandRet);
                        }

                        if (singleCheckPressTimeBytesCount >= 0)
                        {
                            // Bytes 6 and 7 of the single press-time check receive the byte count
                            // of the single release handling just added.
                            int countOfNotZerothCounterCheckBytes = newBytesReleaseMacro.SelectMany(bytes => bytes).ToArray().Length - newBytesReleaseMacro.GetRange(0, singleCheckPressTimeBytesCount).SelectMany(bytes => bytes).ToArray().Length;

                            byte lowByte = (byte)(countOfNotZerothCounterCheckBytes & 0xFF); // First byte
                            byte highByte = (byte)((countOfNotZerothCounterCheckBytes >> 8) & 0xFF); // Second byte

                            newBytesReleaseMacro[singleCheckPressTimeBytesCount - 1][6] = lowByte; // Set the low byte
                            newBytesReleaseMacro[singleCheckPressTimeBytesCount - 1][7] = highByte; // Set the high byte
                        }
                    }

                    if ((IsDoubleActivatorExist || IsTripleActivatorExist || IsLongActivatorExist))
                    {
                        // Adds a one-unit pause, a stop-press and the hold cleanup unless the
                        // single is toggled. When a long activator exists this is added whatever
                        // the single toggle is.
                        if (!isToggleSingleActivator || IsLongActivatorExist)
                        {
                            byte[] pauseX = CompilePause(1);

                            newBytesReleaseMacro.Add(pauseX);
                            newBytesReleaseMacro.Add(CommandStopPressMacro);
                            if (onlyJumpToLayer && _binding.SingleActivator.IsJumpToShiftPresent && _binding.SingleActivator.GetCurrentShiftType() == ActivatorShiftType.Hold && _binding.SingleActivator.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
                            {
                                newBytesReleaseMacro.Add(_binding.SingleActivator.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                            }

                            if (_binding.SingleActivator.MacroSequence.IsHoldUntilRelease)
                            {
                                if (_binding.SingleActivator.IsVirtualMappingPresent)
                                {
                                    if (_binding.SingleActivator.MacroSequence?.Count > 0 && _binding.SingleActivator.MacroSequence.IsHoldUntilRelease && _binding.SingleActivator.MacroSequence.IsGamepadStickBindingPresent)
                                        newBytesReleaseMacro.Add(virtualGamepadStickButtonsReleased_Bytes);
                                }

                                if (_binding.SingleActivator.IsVirtualTouchpadMacroMappingPresent)
                                {
                                    newBytesReleaseMacro.Add(virtualGamepadTouchpadTwoFingersRelease_Bytes);
                                }

                                if (_binding.SingleActivator.IsGamepadLeftTriggerMacroSequencePresent)
                                {
                                    newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_LeftTrigger_Released_Bytes);
                                }
                                if (_binding.SingleActivator.IsGamepadRightTriggerMacroSequencePresent)
                                {
                                    newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_RightTrigger_Released_Bytes);
                                }

                                if (_binding.SingleActivator.MacroSequence.Any(x => x.IsGamepadStick && ((MacroGamepadStick)x).Relative))
                                {
                                    List<BaseMacro> relativeGamepadStickMacroSequence = _binding.SingleActivator.MacroSequence.Where(x => x.IsGamepadStick && ((MacroGamepadStick)x).Relative).ToList();
                                    List<byte> varGlobalRelativeLockedStickUsed = new List<byte>();
                                    foreach (MacroGamepadStick relativeGamepadStickMacro in relativeGamepadStickMacroSequence)
                                    {
                                        byte varGlobalVirtualRelativeLokedStick = GetVarGlobalLockedVirtualRelativeAxis(GetVarGlobalVirtualStickRelativeAxis(GetVirtualGlobalAnalogEnum(relativeGamepadStickMacro.GamepadButtonDescription.Button, false)));
                                        byte varLocalVirtualRelativeLokedStick = GetVarLocalLockedVirtualRelativeAxis(varGlobalVirtualRelativeLokedStick);

                                        if (!varGlobalRelativeLockedStickUsed.Contains(varGlobalVirtualRelativeLokedStick))
                                        {
                                            newBytesReleaseMacro.Add(SetVarGlobalFalse(varGlobalVirtualRelativeLokedStick, varLocalVirtualRelativeLokedStick));
                                            varGlobalRelativeLockedStickUsed.Add(varGlobalVirtualRelativeLokedStick);
                                        }
                                    }
                                }
                            }
                        }

                        if (IsDoubleActivatorExist || IsTripleActivatorExist)
                        {
                            // The extra single wait goes on the release side every time. It goes
                            // on the press side only without a long activator, whose press part
                            // already waits.
                            byte[] d3 = CompilePause(singleActivatorLocalAdditionalWaitTimeInTensOfMs);
                            if (!IsLongActivatorExist)
                            {
                                newBytesPressMacro.Add(d3);
                            }
                            newBytesReleaseMacro.Add(d3);
                        }

                        {
                            // Same counter values as the long part: toggled single count + 1,
                            // non-toggled single in the toggle-counter layout count + 2. The
                            // release side always gets count + 2 when a counter is set.
                            byte bytesToUseForCompileSetCounter = 0;
                            if (isToggleSingleActivator)
                            {
                                bytesToUseForCompileSetCounter = (byte)(countOfNot0ndSvarNumber + 1);
                            }
                            else if (!isToggleSingleActivator && isToggleCounterFlagPresentInAllActivators)
                            {
                                bytesToUseForCompileSetCounter = (byte)(countOfNot0ndSvarNumber + 2);
                            }

                            if (bytesToUseForCompileSetCounter > 0)
                            {
                                byte[] setFlag = CompileSetCounter(bytesToUseForCompileSetCounter);
                                byte[] setCounterTo4 = CompileSetCounter((byte)(countOfNot0ndSvarNumber + 2));
                                if (!IsLongActivatorExist)
                                {
                                    newBytesPressMacro.Add(setFlag);
                                }
                                newBytesReleaseMacro.Add(setCounterTo4);
                            }

                            // A triple without a double jumps over the single's one-key bytes when
                            // variable 37 is zero. Variable 37 is set to 0 on the triple press
                            // path and 1 on its release path.
                            if (!IsDoubleActivatorExist && IsTripleActivatorExist)
                            {
                                if (_binding.SingleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull)
                                {
                                    // The jump length is the one-key byte count, plus one for a
                                    // toggled single, the case that appends a reset-and-return
                                    // after them. Six one-key bytes on a toggled single give 7.
                                    ushort jumpNumber = (ushort)_binding.SingleActivator.ActivatorCompiledOneKeyMappingBytes.Length;
                                    if (isToggleSingleActivator)
                                    {
                                        jumpNumber += 1;
                                    }

                                    byte[] jmpCommand = CompileJmpIfVarZero(37, jumpNumber);
                                    newBytesReleaseMacro.Add(jmpCommand);
                                    newBytesReleaseMacro.Add(_binding.SingleActivator.ActivatorCompiledOneKeyMappingBytes);

                                    if (isToggleSingleActivator)
                                    {
                                        newBytesReleaseMacro.Add(CommandResetAndRet);
                                    }
                                }
                                else if (_binding.SingleActivator.MacroSequence.IsOnetime)
                                {
                                    if (isToggleSingleActivator)
                                    {
                                        // A toggled one-time single macro jumps by 1 over the
                                        // reset-and-return that follows when variable 37 is zero.
                                        byte[] jmpCommand = CompileJmpIfVarZero(37, 1);
                                        newBytesReleaseMacro.Add(jmpCommand);
                                        newBytesReleaseMacro.Add(CommandResetAndRet);
                                    }
                                }
                            }

                            // Paired with the SetVarReleaseToZero after the single bytes under the
                            // same condition.
                            if (!isToggleSingleActivator && !isToggleCounterFlagPresentInAllActivators)
                            {
                                SetVarReleaseToOne(ref newBytesReleaseMacro);
                            }

                            if (_binding.SingleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull)
                            {
                                if (isToggleSingleActivator)
                                {
                                    if (_binding.SingleActivator.ActivatorCompiledPressMacroBytes != null)
                                    {
                                        newBytesReleaseMacro.Add(_binding.SingleActivator.ActivatorCompiledPressMacroBytes);
                                    }
                                }
                                else
                                {
                                    if (_binding.SingleActivator.ActivatorCompiledOneKeyMappingBytes != null)
                                    {
                                        // In onlyJumpToLayer passes, one-key bytes equal to
                                        // exactly the two bytes 255, 0 get a variable reset before
                                        // them, in addition to the reset after them.
                                        if (onlyJumpToLayer && UtilsCommon.CompareTwoByteArrays(_binding.SingleActivator.ActivatorCompiledOneKeyMappingBytes, new byte[] { 255, 0 }))
                                        {
                                            SetVarReleaseToZero(ref newBytesReleaseMacro);
                                        }
                                        newBytesReleaseMacro.Add(_binding.SingleActivator.ActivatorCompiledOneKeyMappingBytes);
                                    }
                                }
                            }
                            else if (_binding.SingleActivator.MacroSequence.IsOnetime)
                            {
                                if ((IsDoubleActivatorExist || IsTripleActivatorExist) && isToggleSingleActivator)
                                {
                                    newBytesReleaseMacro.Add(CommandStopPressMacro);
                                }

                                // With a double or triple and single turbo on, the saved non-turbo
                                // press bytes are used if the first compile pass ran.
                                if ((IsDoubleActivatorExist || IsTripleActivatorExist) && isTurboSingleActivator && singleActivatorMacroForVirtualMappingWhenIsTurboComesOnlyWithDoubleOrTriple != null)
                                {
                                    newBytesReleaseMacro.Add(singleActivatorMacroForVirtualMappingWhenIsTurboComesOnlyWithDoubleOrTriple);
                                }
                                else if (_binding.SingleActivator.ActivatorCompiledPressMacroBytes != null)
                                {
                                    newBytesReleaseMacro.Add(_binding.SingleActivator.ActivatorCompiledPressMacroBytes);
                                }
                            }

                            if (!isToggleSingleActivator && !isToggleCounterFlagPresentInAllActivators)
                            {
                                SetVarReleaseToZero(ref newBytesReleaseMacro);
                            }

                            // A toggled single ends its release part with a plain return. Every
                            // other single ends with reset-and-return.
                            newBytesReleaseMacro.Add(isToggleSingleActivator ? CommandRet : CommandResetAndRet);
                        }
                    }

                    // The press path for the single exists only without a long activator, because
                    // the long part already returns on the press path.
                    if (!IsLongActivatorExist)
                    {
                        if (!isToggleCounterFlagPresentInAllActivators)
                        {
                            // The release-running check comes first in the plain layout for an
                            // untoggled single with a double or triple, or for a triple with an
                            // untoggled double.
                            if ((IsDoubleActivatorExist || IsTripleActivatorExist) && !isToggleSingleActivator || IsTripleActivatorExist && IsDoubleActivatorExist && !isToggleDoubleActivator)
                            {
                                byte[] commandIfCounterNot0ThenRetAndReturnPressIfNot02 = CompileReturnIfReleaseMacroRunning();
                                newBytesPressMacro.Add(commandIfCounterNot0ThenRetAndReturnPressIfNot02);
                            }
                        }

                        if (!isToggleSingleActivator && !isToggleCounterFlagPresentInAllActivators && !(_binding.SingleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull) && !(_binding.SingleActivator.MacroSequence.IsHoldUntilRelease) && !isTurboSingleActivator)
                        {
                            SetVarPressToOne(ref newBytesPressMacro);
                        }

                        if ((IsDoubleActivatorExist || IsTripleActivatorExist) && isToggleSingleActivator)
                        {
                            newBytesPressMacro.Add(CommandStopReleaseMacro);
                        }

                        // In the plain layout with a double or triple, a one-time single macro
                        // sets the counter to count + 2 before its bytes.
                        if ((IsDoubleActivatorExist || IsTripleActivatorExist) && !isToggleCounterFlagPresentInAllActivators && _binding.SingleActivator.MacroSequence?.Count > 0 && _binding.SingleActivator.MacroSequence.IsOnetime)
                        {
                            byte[] setCounterTo4 = CompileSetCounter((byte)(countOfNot0ndSvarNumber + 2));

                            newBytesPressMacro.Add(setCounterTo4);
                        }

                        if (_binding.SingleActivator.ActivatorCompiledPressMacroBytes != null)
                        {
                            newBytesPressMacro.Add(_binding.SingleActivator.ActivatorCompiledPressMacroBytes);
                        }

                        if (!isToggleSingleActivator && !isToggleCounterFlagPresentInAllActivators && !(_binding.SingleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull) && !(_binding.SingleActivator.MacroSequence.IsHoldUntilRelease) && !isTurboSingleActivator)
                        {
                            SetVarPressToZero(ref newBytesPressMacro);
                        }

                        newBytesPressMacro.Add(CommandRet);
                    }
                }

                // The last press-side block; nothing is appended to the press list after it.
                newBytesPressMacro.Add(CommandRet);

                // A toggled single that is alone among the first four ends release with counter
                // count + 2 (4). Other bindings get the stop-press and cleanup tail.
                if (IsOnlySingleActivatorExistInFirst4Activators() && isToggleSingleActivator)
                {
                    byte[] setCounter = CompileSetCounter((byte)(countOfNot0ndSvarNumber + 2));
                    newBytesReleaseMacro.Add(setCounter);
                }
                else
                {
                    // A lone, untoggled, non-turbo swipe or zoom one-key single without a macro
                    // returns before the stop-press. This holds only in the plain layout.
                    if (IsOnlySingleActivatorExistInFirst4Activators() && !isToggleCounterFlagPresentInAllActivators && !isTurboSingleActivator && _binding.SingleActivator.MacroSequence.Count == 0 && _binding.SingleActivator.IsOneKeySwipeOrZoomMappingPresent)
                    {
                        newBytesReleaseMacro.Add(CommandRet);
                    }

                    newBytesReleaseMacro.Add(CommandStopPressMacro);

                    if (!isToggleCounterFlagPresentInAllActivators)
                    {
                        if (onlyJumpToLayer && _binding.SingleActivator.IsJumpToShiftPresent && _binding.SingleActivator.GetCurrentShiftType() == ActivatorShiftType.Hold && _binding.SingleActivator.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
                        {
                            newBytesReleaseMacro.Add(_binding.SingleActivator.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                        }

                        // The stick release is added for one-key gamepad stick directions and for
                        // hold-until-release macros that bind a stick.
                        if ((_binding.SingleActivator.IsOneKeyVirtualMappingPresent && _binding.SingleActivator.MappedKey.IsGamepad && KeyScanCodeV2.IsMappedVirtualGamepadStickDirection(_binding.SingleActivator.MappedKeyBytes)) || (_binding.SingleActivator.IsVirtualMappingPresent && _binding.SingleActivator.MacroSequence.Count > 0 && _binding.SingleActivator.MacroSequence.IsHoldUntilRelease && _binding.SingleActivator.MacroSequence.IsGamepadStickBindingPresent))
                        {
                            newBytesReleaseMacro.Add(virtualGamepadStickButtonsReleased_Bytes);
                        }

                        if (_binding.SingleActivator.IsVirtualTouchpadMacroMappingPresent)
                        {
                            if ((_binding.SingleActivator.IsOneKeyVirtualTouchpadTapMappingPresent || _binding.SingleActivator.MacroSequence.IsHoldUntilRelease) || isTurboSingleActivator)
                            {
                                newBytesReleaseMacro.Add(virtualGamepadTouchpadTwoFingersRelease_Bytes);
                            }
                        }

                        // Trigger releases also apply to any single with compiled one-key bytes
                        // and a one-key virtual mapping, not only to hold and turbo singles.
                        if ((_binding.SingleActivator.MacroSequence?.IsHoldUntilRelease ?? false) || isTurboSingleActivator || (_binding.SingleActivator.IsActivatorCompiledOneKeyMappingBytesNotNull && (_binding.SingleActivator.IsOneKeyVirtualMappingPresent)))
                        {
                            if (_binding.SingleActivator.IsGamepadLeftTriggerMacroSequencePresent || (_binding.SingleActivator.MappedKey?.IsGamepad ?? false) && _binding.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonTriggerLeft)
                            {
                                newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_LeftTrigger_Released_Bytes);
                            }
                            if (_binding.SingleActivator.IsGamepadRightTriggerMacroSequencePresent || (_binding.SingleActivator.MappedKey?.IsGamepad ?? false) && _binding.SingleActivator.MappedKey == KeyScanCodeV2.GamepadButtonTriggerRight)
                            {
                                newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_RightTrigger_Released_Bytes);
                            }
                        }

                        // When the triple is the only one of the first four, its hold-type layer
                        // reset, touchpad and trigger releases are added to this tail as well.
                        if (_binding.TripleActivator != null && IsOnlyTripleActivatorExistInFirst4Activators())
                        {
                            if (onlyJumpToLayer && _binding.TripleActivator.IsJumpToShiftPresent && _binding.TripleActivator.GetCurrentShiftType() == ActivatorShiftType.Hold && _binding.TripleActivator.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
                            {
                                newBytesReleaseMacro.Add(_binding.TripleActivator.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                            }

                            if (_binding.TripleActivator.IsVirtualTouchpadMacroMappingPresent)
                            {
                                if ((_binding.TripleActivator.IsOneKeyVirtualTouchpadTapMappingPresent || (_binding.TripleActivator.MacroSequence?.IsHoldUntilRelease == true)) || isTurboTripleActivator)
                                {
                                    newBytesReleaseMacro.Add(virtualGamepadTouchpadTwoFingersRelease_Bytes);
                                }
                            }

                            if ((_binding.TripleActivator.MacroSequence?.IsHoldUntilRelease ?? false) || isTurboTripleActivator)
                            {
                                if (_binding.TripleActivator.IsGamepadLeftTriggerMacroSequencePresent)
                                {
                                    newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_LeftTrigger_Released_Bytes);
                                }
                                if (_binding.TripleActivator.IsGamepadRightTriggerMacroSequencePresent)
                                {
                                    newBytesReleaseMacro.Add(virtualGamepadTriggerButtonAbs_RightTrigger_Released_Bytes);
                                }
                            }
                        }
                    }
                }

                // The last release-side block, appended after every branch above.
                newBytesReleaseMacro.Add(CommandRet);

                // Both lists are flattened in order into the stored arrays. This is the only place
                // the method writes them.
                _compiledPressMacroBytes = newBytesPressMacro.SelectMany(bytes => bytes).ToArray();
                _compiledReleaseMacroBytes = newBytesReleaseMacro.SelectMany(bytes => bytes).ToArray();

                return true;
            }
        }
    }
}
