/*
 * Builds a button binding's press program and release program as byte code from its single, long,
 * double, triple, start and release activators. Toggle and turbo flags are first masked by the
 * license, and timing counters are derived from the wait-time constants. Each bound activator is
 * then compiled through its MacroCompilerActivatorBinding, and its compiled byte arrays are read
 * afterwards. Both programs grow as lists of blocks: shared counter and time checks, then the
 * triple, double, long and single stages, then closing blocks. Some checks later receive the byte
 * length of what follows them, so block order between a check and its patch matters. On success
 * both lists are flattened into the two fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Immutable;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Utils;
using XBEliteWPF.Infrastructure;
using BelsaZo.Enums;
using System.Windows;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        public partial class MacroCompilerButtonBinding
        {
            /// <summary>
            /// Compile all activators 
            /// </summary>
            private bool CompileAllActivators(
                MacroCompiler.ConfigDataAnalyzer configDataAnalyzer,
                ref REWASD_CONTROLLER_PROFILE controllerProfile,
                bool onlyZeroRumble,
                bool onlyJumpToLayer, 
                ref List<MacroCompiler.MaskItemConditionCompiler> maskItemConditions,
                ref List<ControllerTypeEnum> controllerTypeList, 
                ref List<int> controllerBitmaskList,
                bool controllerAnalogTriggersPresent,
                bool controllerTriggerRumbleMotorPresent,
                bool joyconPair,
                ref bool isCheatsExist, 
                LicenseData licenseData,
                MouseData mouseData, 
                KeyboardData keyboardData, 
                MaxDeflectionData maxDeflectionData,
                ref VirtualDeviceSettings virtualDeviceSettings,
                ref bool needMacroFeature,
                ref bool needRapidFireFeature,
                ref bool needAdvancedMappingFeature,
                ref bool needRadialMenuFeature,
                bool additionalStickNativeMode,
                bool isMask = false, 
                bool isMaskItem = false, 
                bool breakOnShiftChange = false, 
                byte modeIndex = 0, 
                string traceWriteTag = "", 
                string logText = "")
            {
                // True when the profile's virtual device type equals the Xbox One enum value. It
                // is passed to the trigger-release, toggle and double-hold helpers below. It also
                // decides whether the ten per-button and D-pad macro flags in the toggle counter
                // section are computed; for any other virtual type all ten stay false.
                bool isXboxControllerVirtualType = controllerProfile.VirtualType == (uint)VirtualTypeEnum.XBOXONE;

                // Each flag is false when its activator is null, so later sections can test these
                // flags instead of null-checking the activator. Which flags are true decides which
                // stages are written, what value counterBaseIndex ends with, and which counter and
                // time checks are emitted.
                bool isVirtualMappingPresentSingle = _binding.SingleActivator?.IsVirtualMappingPresent ?? false;
                bool isVirtualMappingPresentLong = _binding.LongActivator?.IsVirtualMappingPresent ?? false;
                bool isVirtualMappingPresentDouble = _binding.DoubleActivator?.IsVirtualMappingPresent ?? false;
                bool isVirtualMappingPresentTriple = _binding.TripleActivator?.IsVirtualMappingPresent ?? false;
                bool isVirtualMappingPresentStart = _binding.StartActivator?.IsVirtualMappingPresent ?? false;
                bool isVirtualMappingPresentRelease = _binding.ReleaseActivator?.IsVirtualMappingPresent ?? false;

                // Only the four tap and hold activators have turbo and toggle flags. For start and
                // release activators none of these flags is read, so their compiled bytes are
                // inserted as they come.
                bool isTurboSingle = _binding.SingleActivator?.turboFlagForCompiler ?? false;
                bool isTurboLong = _binding.LongActivator?.turboFlagForCompiler ?? false;
                bool isTurboDouble = _binding.DoubleActivator?.turboFlagForCompiler ?? false;
                bool isTurboTriple = _binding.TripleActivator?.turboFlagForCompiler ?? false;

                bool isToggleSingle = _binding.SingleActivator?.toggleFlagForCompiler ?? false;
                bool isToggleLong = _binding.LongActivator?.toggleFlagForCompiler ?? false;
                bool isToggleDouble = _binding.DoubleActivator?.toggleFlagForCompiler ?? false;
                bool isToggleTriple = _binding.TripleActivator?.toggleFlagForCompiler ?? false;

                // Read from the binding's own aggregate rather than OR-ed from the four
                // per-activator toggle flags. It switches between the non-toggle block that opens
                // the release program and the toggle counter blocks, and it chooses between
                // counter values in every stage.
                bool isAtLeastOneToggleExist = _binding.IsAnyCompilerToggleFlagPresent;

                // Start and release activators are honored only in a jump-to-layer compile. In any
                // other compile both flags are cleared here, so their log parts, their
                // CompileActivator calls and every start or release block below are skipped.
                if (!onlyJumpToLayer)
                {
                    isVirtualMappingPresentStart = false;
                    isVirtualMappingPresentRelease = false;
                }

                // Without the toggle license every toggle flag, including the aggregate, is
                // cleared. All toggle counters, toggle init code and toggle-specific tails are
                // then left out, and the activators compile as plain press and release mappings.
                if (!licenseData.IsToggleFeatureUnlocked)
                {
                    isAtLeastOneToggleExist = false;
                    isToggleSingle = false;
                    isToggleLong = false;
                    isToggleDouble = false;
                    isToggleTriple = false;
                }

                // Without the turbo license the four turbo flags are cleared, but the aggregate
                // toggle flag is left as it is. The CompileActivator calls get the same turbo
                // state through the LicenseData objects they receive.
                if (!licenseData.IsTurboFeatureUnlocked)
                {
                    isTurboSingle = false;
                    isTurboLong = false;
                    isTurboDouble = false;
                    isTurboTriple = false;
                }

                // Grows with the highest tap activator present: 2 after single, 3 after double, 4
                // after triple. Long does not change it, so a long-only binding keeps 0. Counter
                // values are offsets from it. Example: with single, double and triple bound it
                // ends at 4, so the triple counter check uses 3 and the toggle maximum is 6.
                byte counterBaseIndex = 0;
                byte[] temp = null;
                // Each index is -1 until its check block is appended, and then holds the list
                // count right after that append, so the check itself sits at index - 1. The patch
                // steps use the index both to find the check and to measure every block after it.
                // A value of -1 means the check was never emitted, and its patch is skipped.
                int state1IndexStart = -1;
                int state3IndexStart = -1;
                int state3IndexEnd = -1;
                int errState3IndexStart = -1;
                int errState3IndexEnd = -1;
                // Both programs are collected as ordered lists of byte-array blocks and only
                // flattened at the end. Because the blocks stay separate, checks that are already
                // added can be edited in place by index, and spans can be measured as sums of
                // block lengths.
                List<byte[]> compiledPressBytes = [];
                List<byte[]> compiledReleaseBytes = [];

                // These defaults apply when the matching wait-time constant is out of range. The
                // values go to CompilePause, CompileCheckPressTime and CompileCheckReleaseTime,
                // and each replacement value is a millisecond constant divided by 10.
                byte doubleHoldCounter = 30;
                byte returnCounter = 15;
                byte singleCheckCounter = 15;
                byte errReleaseCounter = 25;

                // These hold the non-turbo press bytes of single and double, captured between the
                // two CompileActivator calls each of those activators may get. They stay null
                // unless turbo is licensed and a later tap activator is bound. When that activator
                // has turbo, they replace its regular press bytes in the release program.
                byte[] pressDoubleHoldFirstBytes = null;
                byte[] doubleHoldCounterBytesOnFirstPress = null;

                // Only values from 1 to 900 ms are accepted. Example: SingleWaitTimeInMs = 250
                // gives 25, while 0 or 1000 leave the default 15. The 900 ms ceiling keeps the
                // quotient at most 90, inside a byte.
                if (Constants.SingleWaitTimeInMs > 0 && Constants.SingleWaitTimeInMs <= 900)
                {
                    singleCheckCounter = (byte)(Constants.SingleWaitTimeInMs / 10);
                }
                // The double window is the gap between the double and single waits. It is used
                // only when DoubleWaitTimeInMs is larger than SingleWaitTimeInMs and at most 1000.
                // Example: 250 and 500 give (500 - 250) / 10 = 25, while 500 and 400 leave the
                // default 15.
                if (Constants.DoubleWaitTimeInMs > Constants.SingleWaitTimeInMs && Constants.DoubleWaitTimeInMs > 0 && Constants.DoubleWaitTimeInMs <= 1000)
                {
                    returnCounter = (byte)((Constants.DoubleWaitTimeInMs - Constants.SingleWaitTimeInMs) / 10);
                }
                // Values from 1 to 2500 ms are accepted, so the result is at most 250 and fits a
                // byte. Example: LongWaitTimeInMs = 1000 gives 100. That value becomes the pause
                // before the long action on press and the press-time check on release.
                if (Constants.LongWaitTimeInMs > 0 && Constants.LongWaitTimeInMs <= 2500)
                {
                    doubleHoldCounter = (byte)(Constants.LongWaitTimeInMs / 10);
                }

                // Only a smaller value is raised, so afterwards errReleaseCounter is no smaller
                // than singleCheckCounter. Example: singleCheckCounter 30 lifts it from 25 to 31,
                // and 25 leaves it at 25.
                if (errReleaseCounter < singleCheckCounter)
                {
                    errReleaseCounter = (byte)(singleCheckCounter + 1);
                }
                // With a triple activator the value must also be no smaller than returnCounter.
                // This step runs after the single adjustment, so the result satisfies both.
                // Example: returnCounter 40 raises it to 41.
                if (isVirtualMappingPresentTriple && errReleaseCounter < returnCounter)
                {
                    errReleaseCounter = (byte)(returnCounter + 1);
                }

                // Both reset blocks are built once and appended to many release tails below, and
                // the same array object is added each time. The patch steps edit only check
                // blocks, and these shared arrays must stay out of any in-place edit.
                byte[] virtualStickReset = ResetVirtualStickAxis(configDataAnalyzer, true);
                byte[] virtualTouchpadReset = CompileVirtualGamepadTouchpadTwoFingersRelease();

                // Writes one trace entry that describes what each active activator maps to. It is
                // skipped for rumble-only compiles and when no trace tag is supplied. It only
                // reads the binding and the masked flags, so it does not affect the compiled
                // bytes.
                if (!onlyZeroRumble && !string.IsNullOrEmpty(traceWriteTag))
                {
                    string logString = "Mapping";

                    // Log text that contains "[hidden" switches the prefix from Mapping to AutoMap
                    // and uses spaces instead of the arrow, so both prefixes are thirteen
                    // characters long.
                    if (logText.Contains("[hidden"))
                        logString = "AutoMap";

                    logString += logText.Contains("[hidden") ? "      " : "   -> ";

                    // The prefix length is remembered so each later part can tell whether anything
                    // was appended after it, and a " / " separator is inserted only then. Example:
                    // Single and Long give "Mapping   -> Single: Macro / Long: Turbo". An
                    // "[Unmapped] " marker also counts, so without a single part the next part
                    // still gets a separator.
                    var tempLogStringLength = logString.Length;

                    logString += object.Equals(_binding.RemapedTo, GamepadButtonDescription.Unmapped) ? "[Unmapped] " : "";

                    if (isVirtualMappingPresentSingle && _binding.SingleActivator is not null)
                    {
                        logString += "Single:";

                        // For a single-key mapping the key code is printed in hex with the key's
                        // description, and macro, turbo, toggle and rumble are appended as words.
                        // The turbo and toggle words read the activator fields, not the masked
                        // locals, so they still appear when the license cleared those flags.
                        logString += _binding.SingleActivator.IsOneKeyVirtualMappingPresent ? $" (0x{_binding.SingleActivator.MappedKeyBytes:X2} - {_binding.SingleActivator.MappedKey.Description})" : "";
                        logString += _binding.SingleActivator.IsMacroMapping ? " Macro" : "";
                        logString += _binding.SingleActivator.turboFlagForCompiler ? " Turbo" : "";
                        logString += _binding.SingleActivator.toggleFlagForCompiler ? " Toggle" : "";
                        logString += _binding.SingleActivator.IsRumble ? " Rumble" : "";
                    }

                    if (isVirtualMappingPresentLong && _binding.LongActivator is not null)
                    {
                        // Long, double and triple follow the same pattern as single, without the
                        // rumble word.
                        if (logString.Length != tempLogStringLength)
                        {
                            logString += " / ";
                        }

                        logString += "Long:";

                        logString += _binding.LongActivator.IsOneKeyVirtualMappingPresent ? $" (0x{_binding.LongActivator.MappedKeyBytes:X2} - {_binding.LongActivator.MappedKey.Description})" : "";
                        logString += _binding.LongActivator.IsMacroMapping ? " Macro" : "";
                        logString += _binding.LongActivator.turboFlagForCompiler ? " Turbo" : "";
                        logString += _binding.LongActivator.toggleFlagForCompiler ? " Toggle" : "";
                    }

                    if (isVirtualMappingPresentDouble && _binding.DoubleActivator is not null)
                    {
                        if (logString.Length != tempLogStringLength)
                        {
                            logString += " / ";
                        }

                        logString += "Double:";

                        logString += _binding.DoubleActivator.IsOneKeyVirtualMappingPresent ? $" (0x{_binding.DoubleActivator.MappedKeyBytes:X2} - {_binding.DoubleActivator.MappedKey.Description})" : "";
                        logString += _binding.DoubleActivator.IsMacroMapping ? " Macro" : "";
                        logString += _binding.DoubleActivator.turboFlagForCompiler ? " Turbo" : "";
                        logString += _binding.DoubleActivator.toggleFlagForCompiler ? " Toggle" : "";
                    }

                    if (isVirtualMappingPresentTriple && _binding.TripleActivator is not null)
                    {
                        if (logString.Length != tempLogStringLength)
                        {
                            logString += " / ";
                        }

                        logString += "Triple:";

                        logString += _binding.TripleActivator.IsOneKeyVirtualMappingPresent ? $" (0x{_binding.TripleActivator.MappedKeyBytes:X2} - {_binding.TripleActivator.MappedKey.Description})" : "";
                        logString += _binding.TripleActivator.IsMacroMapping ? " Macro" : "";
                        logString += _binding.TripleActivator.turboFlagForCompiler ? " Turbo" : "";
                        logString += _binding.TripleActivator.toggleFlagForCompiler ? " Toggle" : "";
                    }

                    // Start and release parts show only the single-key code and description,
                    // because no macro, turbo or toggle flag is read for them.
                    if (isVirtualMappingPresentStart && _binding.StartActivator is not null)
                    {
                        if (logString.Length != tempLogStringLength)
                        {
                            logString += " / ";
                        }

                        logString += "Start:";

                        logString += _binding.StartActivator.IsOneKeyVirtualMappingPresent ? $" (0x{_binding.StartActivator.MappedKeyBytes:X2} - {_binding.StartActivator.MappedKey.Description})" : "";
                    }

                    if (isVirtualMappingPresentRelease && _binding.ReleaseActivator is not null)
                    {
                        if (logString.Length != tempLogStringLength)
                        {
                            logString += " / ";
                        }

                        logString += "Release:";

                        logString += _binding.ReleaseActivator.IsOneKeyVirtualMappingPresent ? $" (0x{_binding.ReleaseActivator.MappedKeyBytes:X2} - {_binding.ReleaseActivator.MappedKey.Description})" : "";
                    }

                    // Writes the original log text and the built summary as two entries under the
                    // same tag, with the second entry prefixed by a fixed run of spaces.
                    Tracer.TraceWriteTag(traceWriteTag, logText, false);
                    Tracer.TraceWriteTag(traceWriteTag, "                                                 " + logString, false);
                }

                //STATE 1: PRESS SINGLE OR LONG OR DOUBLE OR TRIPLE or START or RELEASE
                if (isVirtualMappingPresentSingle && _binding.SingleActivator is not null)
                {

                    // Single gets turbo only when it is licensed and no long activator exists.
                    // With a long activator, turbo is withheld and isSingleCompiledForJumpTriple
                    // is passed as true to both CompileActivator calls.
                    bool isTurboFeatureUnlocked = licenseData.IsTurboFeatureUnlocked;
                    bool isSingleCompiledForJumpTriple = false;

                    if (isVirtualMappingPresentLong)
                    {
                        isTurboFeatureUnlocked = false;
                        isSingleCompiledForJumpTriple = true;
                    }

                    // When a double or triple activator follows, single is first compiled without
                    // turbo and its press bytes are kept. The turbo-allowed compile below runs in
                    // every case. Because of the long check above, this first compile never
                    // happens when a long activator is bound.
                    if ((isVirtualMappingPresentTriple || isVirtualMappingPresentDouble) && isTurboFeatureUnlocked)
                    {
                        var licenseDataNoTurbo = new LicenseData(licenseData.IsMacroFeatureUnlocked, false,
                            licenseData.IsToggleFeatureUnlocked, licenseData.IsAdvancedMappingFeatureUnlocked, licenseData.IsSlotFeatureUnlocked, licenseData.IsMobileControllerFeatureUnlocked, licenseData.IsRadialMenuFeatureUnlocked);

                        _binding.SingleActivator.MacroCompilerActivatorBinding.CompileActivator(configDataAnalyzer,
                            ref controllerProfile,
                            onlyZeroRumble, 
                            onlyJumpToLayer, 
                            ref maskItemConditions,
                            ref controllerTypeList, 
                            ref controllerBitmaskList, 
                            controllerAnalogTriggersPresent,
                            controllerTriggerRumbleMotorPresent,
                            joyconPair, 
                            ref isCheatsExist,
                            licenseDataNoTurbo, 
                            licenseData,
                            mouseData, 
                            keyboardData,
                            maxDeflectionData,
                            ref virtualDeviceSettings,
                            ref _binding.FeatureFlags,
                            ref needMacroFeature,
                            ref needRapidFireFeature,
                            ref needAdvancedMappingFeature,
                            ref needRadialMenuFeature,
                            additionalStickNativeMode,
                            breakOnShiftChange,
                            modeIndex,
                            false,
                            isMask,
                            isMaskItem,
                            isSingleCompiledForJumpTriple);

                        // Read between the two compiles, so it holds the press bytes of the
                        // non-turbo compile. The single release stage uses it when single has
                        // turbo and a double or triple is bound.
                        doubleHoldCounterBytesOnFirstPress = _binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes;
                    }

                    //EXECUTE VIRTUAL MAPPING ON TURBO
                    var licenseDataAllowTurbo = new LicenseData(licenseData.IsMacroFeatureUnlocked, isTurboFeatureUnlocked,
                        licenseData.IsToggleFeatureUnlocked, licenseData.IsAdvancedMappingFeatureUnlocked, licenseData.IsSlotFeatureUnlocked, licenseData.IsMobileControllerFeatureUnlocked, licenseData.IsRadialMenuFeatureUnlocked);

                    // This is the second, turbo-allowed compile, and every later section reads
                    // this call's compiled bytes. Its first license carries turbo as decided
                    // above, while the next argument keeps the full licenseData.
                    _binding.SingleActivator.MacroCompilerActivatorBinding.CompileActivator(configDataAnalyzer,
                        ref controllerProfile,
                        onlyZeroRumble, 
                        onlyJumpToLayer, 
                        ref maskItemConditions,
                        ref controllerTypeList, 
                        ref controllerBitmaskList, 
                        controllerAnalogTriggersPresent,
                        controllerTriggerRumbleMotorPresent,
                        joyconPair, 
                        ref isCheatsExist,
                        licenseDataAllowTurbo, 
                        licenseData,
                        mouseData, 
                        keyboardData,
                        maxDeflectionData,
                        ref virtualDeviceSettings, 
                        ref _binding.FeatureFlags,
                        ref needMacroFeature,
                        ref needRapidFireFeature,
                        ref needAdvancedMappingFeature,
                        ref needRadialMenuFeature,
                        additionalStickNativeMode,
                        breakOnShiftChange,
                        modeIndex,
                        false,
                        isMask,
                        isMaskItem,
                        isSingleCompiledForJumpTriple);

                    // Set only after single compiles. A double or triple activator later raises it
                    // to 3 or 4.
                    counterBaseIndex = 2;
                }

                if (isVirtualMappingPresentLong)
                {
                    // Long is compiled once with the full license. The trailing flags are all
                    // false, so mask and mask-item status never reach the long activator's
                    // compile.
                    _binding.LongActivator?.MacroCompilerActivatorBinding.CompileActivator(configDataAnalyzer,
                        ref controllerProfile,
                        onlyZeroRumble, 
                        onlyJumpToLayer, 
                        ref maskItemConditions,
                        ref controllerTypeList, 
                        ref controllerBitmaskList, 
                        controllerAnalogTriggersPresent,
                        controllerTriggerRumbleMotorPresent, 
                        joyconPair,
                        ref isCheatsExist, 
                        licenseData,
                        licenseData,
                        mouseData, 
                        keyboardData, 
                        maxDeflectionData,
                        ref virtualDeviceSettings,
                        ref _binding.FeatureFlags,
                        ref needMacroFeature,
                        ref needRapidFireFeature,
                        ref needAdvancedMappingFeature,
                        ref needRadialMenuFeature,
                        additionalStickNativeMode,
                        breakOnShiftChange,
                        modeIndex,
                        false,
                        false,
                        false,
                        false);
                }

                if (isVirtualMappingPresentDouble && _binding.DoubleActivator is not null)
                {
                    // Double mirrors single: when a triple follows and turbo is licensed, a
                    // non-turbo compile runs first and its press bytes are kept. Unlike single, a
                    // long activator does not turn off turbo for double.
                    var isTurboFeatureUnlocked = licenseData.IsTurboFeatureUnlocked;
                    if (isVirtualMappingPresentTriple && isTurboFeatureUnlocked)
                    {
                        var licenseDataNoTurbo = new LicenseData(licenseData.IsMacroFeatureUnlocked, false, licenseData.IsToggleFeatureUnlocked, licenseData.IsAdvancedMappingFeatureUnlocked, licenseData.IsSlotFeatureUnlocked, licenseData.IsMobileControllerFeatureUnlocked, licenseData.IsRadialMenuFeatureUnlocked);

                        _binding.DoubleActivator.MacroCompilerActivatorBinding.CompileActivator(configDataAnalyzer,
                            ref controllerProfile,
                            onlyZeroRumble,
                            onlyJumpToLayer,
                            ref maskItemConditions,
                            ref controllerTypeList, 
                            ref controllerBitmaskList,
                            controllerAnalogTriggersPresent,
                            controllerTriggerRumbleMotorPresent,
                            joyconPair, 
                            ref isCheatsExist, 
                            licenseDataNoTurbo, 
                            licenseData, 
                            mouseData,
                            keyboardData, 
                            maxDeflectionData,
                            ref virtualDeviceSettings,
                            ref _binding.FeatureFlags,
                            ref needMacroFeature,
                            ref needRapidFireFeature,
                            ref needAdvancedMappingFeature,
                            ref needRadialMenuFeature,
                            additionalStickNativeMode,
                            breakOnShiftChange,
                            modeIndex,
                            false,
                            isMask,
                            isMaskItem,
                            false);

                        // Kept for the double action in the release program under triple, where it
                        // replaces the regular press bytes when double has turbo.
                        pressDoubleHoldFirstBytes = _binding.DoubleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes;

                    }

                    //EXECUTE VIRTUAL MAPPING ON TURBO
                    var licenseDataAllowTurbo = new LicenseData(licenseData.IsMacroFeatureUnlocked,
                        isTurboFeatureUnlocked, licenseData.IsToggleFeatureUnlocked, licenseData.IsAdvancedMappingFeatureUnlocked, licenseData.IsSlotFeatureUnlocked, licenseData.IsMobileControllerFeatureUnlocked, licenseData.IsRadialMenuFeatureUnlocked);

                    // Final double compile, whose compiled bytes are the ones the double stage
                    // reads later.
                    _binding.DoubleActivator.MacroCompilerActivatorBinding.CompileActivator(configDataAnalyzer,
                        ref controllerProfile,
                        onlyZeroRumble, 
                        onlyJumpToLayer, 
                        ref maskItemConditions,
                        ref controllerTypeList, 
                        ref controllerBitmaskList, 
                        controllerAnalogTriggersPresent,
                        controllerTriggerRumbleMotorPresent, 
                        joyconPair, 
                        ref isCheatsExist,
                        licenseDataAllowTurbo, 
                        licenseData, 
                        mouseData,
                        keyboardData, 
                        maxDeflectionData,
                        ref virtualDeviceSettings,
                        ref _binding.FeatureFlags,
                        ref needMacroFeature,
                        ref needRapidFireFeature,
                        ref needAdvancedMappingFeature,
                        ref needRadialMenuFeature,
                        additionalStickNativeMode,
                        breakOnShiftChange,
                        modeIndex,
                        false,
                        isMask,
                        isMaskItem,
                        false);

                    // Double raises counterBaseIndex to 3, and a triple activator raises it again
                    // to 4.
                    counterBaseIndex = 3;
                }

                if (isVirtualMappingPresentTriple && _binding.TripleActivator is not null)
                {
                    // Triple has no later tap stage, so it is compiled once with the full license
                    // and no non-turbo copy is kept.
                    _binding.TripleActivator.MacroCompilerActivatorBinding.CompileActivator(configDataAnalyzer,
                        ref controllerProfile,
                        onlyZeroRumble, 
                        onlyJumpToLayer, 
                        ref maskItemConditions,
                        ref controllerTypeList, 
                        ref controllerBitmaskList, 
                        controllerAnalogTriggersPresent,
                        controllerTriggerRumbleMotorPresent, 
                        joyconPair,
                        ref isCheatsExist, 
                        licenseData, 
                        licenseData,
                        mouseData, 
                        keyboardData, 
                        maxDeflectionData,
                        ref virtualDeviceSettings,
                        ref _binding.FeatureFlags,
                        ref needMacroFeature,
                        ref needRapidFireFeature,
                        ref needAdvancedMappingFeature,
                        ref needRadialMenuFeature,
                        additionalStickNativeMode,
                        breakOnShiftChange,
                        modeIndex,
                        false,
                        isMask,
                        isMaskItem,
                        false);

                    // 4 is the highest value counterBaseIndex takes.
                    counterBaseIndex = 4;
                }

                if (isVirtualMappingPresentStart)
                {
                    // Start is compiled like long, with the full license and no mask flags. Its
                    // one-key bytes are placed into the press program further down.
                    _binding.StartActivator?.MacroCompilerActivatorBinding.CompileActivator(configDataAnalyzer,
                        ref controllerProfile,
                        onlyZeroRumble, 
                        onlyJumpToLayer, 
                        ref maskItemConditions,
                        ref controllerTypeList, 
                        ref controllerBitmaskList, 
                        controllerAnalogTriggersPresent,
                        controllerTriggerRumbleMotorPresent, 
                        joyconPair,
                        ref isCheatsExist, 
                        licenseData, 
                        licenseData,
                        mouseData, 
                        keyboardData, 
                        maxDeflectionData,
                        ref virtualDeviceSettings,
                        ref _binding.FeatureFlags,
                        ref needMacroFeature,
                        ref needRapidFireFeature,
                        ref needAdvancedMappingFeature,
                        ref needRadialMenuFeature,
                        additionalStickNativeMode,
                        breakOnShiftChange, 
                        modeIndex,
                        false,
                        false,
                        false,
                        false);
                }

                if (isVirtualMappingPresentRelease)
                {
                    // isVirtualMappingPresentRelease is true only in a jump-to-layer compile, so
                    // the ternaries here pass isMask and isMaskItem through unchanged.
                    _binding.ReleaseActivator?.MacroCompilerActivatorBinding.CompileActivator(configDataAnalyzer,
                        ref controllerProfile,
                        onlyZeroRumble, 
                        onlyJumpToLayer, 
                        ref maskItemConditions,
                        ref controllerTypeList, 
                        ref controllerBitmaskList, 
                        controllerAnalogTriggersPresent,
                        controllerTriggerRumbleMotorPresent, 
                        joyconPair,
                        ref isCheatsExist, 
                        licenseData, 
                        licenseData,
                        mouseData, 
                        keyboardData, 
                        maxDeflectionData,
                        ref virtualDeviceSettings,
                        ref _binding.FeatureFlags,                        
                        ref needMacroFeature,
                        ref needRapidFireFeature,
                        ref needAdvancedMappingFeature,
                        ref needRadialMenuFeature,                        
                        additionalStickNativeMode,
                        breakOnShiftChange, 
                        modeIndex,
                        false,
                        onlyJumpToLayer ? isMask : false,
                        onlyJumpToLayer ? isMaskItem : false,
                        false);
                }

                if (isVirtualMappingPresentRelease)
                {
                    // The release activator adds to the release program only when its compile
                    // produced one-key mapping bytes. A macro-only release activator adds nothing
                    // here.
                    if (_binding.ReleaseActivator?.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull is true)
                    {
                        // A press-macro stop goes first in two cases. Single or long must be the
                        // only one of the four tap and hold activators and must not be toggled. It
                        // must also map one key or a hold-until-release macro. The
                        // null-conditional comparisons make a missing activator count as false.
                        if ((IsOnlySingleActivatorExistInFirst4Activators()
                        && !isToggleSingle
                        && (_binding.SingleActivator?.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == true
                        || _binding.SingleActivator?.MacroSequence?.IsHoldUntilRelease == true)) ||
                        (IsOnlyLongActivatorExistInFirst4Activators()
                        && !isToggleLong
                        && (_binding.LongActivator?.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == true
                        || _binding.LongActivator?.MacroSequence?.IsHoldUntilRelease == true)))
                        {
                            // A swipe or zoom one-key mapping on single or long suppresses that
                            // stop.
                            if ((_binding.SingleActivator?.IsOneKeySwipeOrZoomMappingPresent ?? false) == false
                            && (_binding.LongActivator?.IsOneKeySwipeOrZoomMappingPresent ?? false) == false)
                            {
                                compiledReleaseBytes.Add(CommandStopPressMacro);
                            }
                        }

                        // Checked again before adding, because the final SelectMany flattening
                        // cannot take a null block. The release key bytes are followed by a
                        // one-unit pause.
                        if (_binding.ReleaseActivator!.MacroCompilerActivatorBinding.ActivatorCompiledOneKeyMappingBytes is not null)
                        {
                            compiledReleaseBytes.Add(_binding.ReleaseActivator.MacroCompilerActivatorBinding.ActivatorCompiledOneKeyMappingBytes);
                        }

                        temp = CompilePause(1);
                        compiledReleaseBytes.Add(temp);
                    }
                }

                if (isVirtualMappingPresentSingle && _binding.SingleActivator is not null && isToggleSingle)
                {
                    // A toggled single rumble mapping puts a rumble-stop block at the start of the
                    // press program.
                    if (_binding.SingleActivator.IsRumble)
                    {
                        // Only Xbox One and Xbox Elite gamepads in controllerTypeList contribute
                        // bits, so the mask is 0 when none of them is in the list.
                        ushort usMaskRumble = GetAllXboxEliteOrOneGamepadsBitmask(controllerTypeList.ToArray());  // Xbox One and Xbox Elite support rumbling
                        byte leftTriggerRumbleSpeed = (byte)_binding.SingleActivator.RumbleLeftTriggerSpeed;
                        byte rightTriggerRumbleSpeed = (byte)_binding.SingleActivator.RumbleRightTriggerSpeed;
                        // Rumble counts as present only with a non-zero mask and at least one
                        // non-zero trigger speed, read after the byte casts. CompileRumbleStop
                        // receives this flag and the mask in either case.
                        bool isRumbleExist = (usMaskRumble != 0 && (leftTriggerRumbleSpeed != 0 || rightTriggerRumbleSpeed != 0));
                        byte[] rumbleStopBytes = CompileRumbleStop(isRumbleExist, usMaskRumble);
                        compiledPressBytes.Add(rumbleStopBytes);
                    }

                    // When single is toggled but double or triple is not, the press program resets
                    // the matching number. 38 pairs with CompileSetVar(38, 1) in the double stage,
                    // and 39 pairs with CompileSetVar(39, 1) in the triple stage.
                    if (isVirtualMappingPresentDouble && !isToggleDouble)
                    {
                        byte[] resetCounterBytes = CompileResetCounterAfterHoldActivator(38);
                        compiledPressBytes.Add(resetCounterBytes);
                    }

                    if (isVirtualMappingPresentTriple && !isToggleTriple)
                    {
                        byte[] resetCounterBytes = CompileResetCounterAfterHoldActivator(39);
                        compiledPressBytes.Add(resetCounterBytes);
                    }
                }

                if (isVirtualMappingPresentStart)
                {
                    if (_binding.StartActivator?.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull is true)
                    {
                        // For a mask item with a tap activator, the release program gets this
                        // fixed block. The same condition surrounds the start bytes in the press
                        // program with CompileSetVar(27, 1) and CompileSetVar(27, 0).
                        if (isMaskItem && (isVirtualMappingPresentSingle || isVirtualMappingPresentDouble || isVirtualMappingPresentTriple))
                        {
                            temp = new byte[] { 0xAE, 27, 0, 0, 7, 0, 20, 20, 0, 0x96, 27, 0, 0 }; // RWAD-17399
                            compiledReleaseBytes.Add(temp);
                        }
                    }
                }

                // When no toggle exists, the release program opens with a guard from
                // CompileReturnIfPressMacroRunning and, if the binding has turbo, a turbo stop.
                // The press program gets hold-counter resets for single, long and double, but only
                // when a double or triple stage exists.
                if (!isAtLeastOneToggleExist)
                {
                    //RWAD-19030
                    byte[] jmpToRetIfPressNotRunningBytes = CompileReturnIfPressMacroRunning();
                    compiledReleaseBytes.Add(jmpToRetIfPressNotRunningBytes);

                    // IsAnyTurboPresent is read from the binding, so this stop is emitted even
                    // when the turbo license cleared the local turbo flags.
                    if (_binding.IsAnyTurboPresent)
                    {
                        temp = CompileStopTurboMacroRunning(36);
                        compiledReleaseBytes.Add(temp);
                    }

                    // Single qualifies when it maps one key or a non-empty hold-until-release
                    // macro. A null activator or sequence makes both tests false.
                    if (isVirtualMappingPresentDouble || isVirtualMappingPresentTriple)
                    {
                        if (_binding.SingleActivator?.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == true ||
                            (_binding.SingleActivator?.MacroSequence?.Count > 0 && _binding.SingleActivator.MacroSequence.IsHoldUntilRelease))
                        {
                            temp = CompileResetCounterAfterHoldActivator(29);
                            compiledPressBytes.Add(temp);
                        }
                    }

                    // Long qualifies by the same one-key or non-empty hold-until-release test as
                    // single.
                    if (isVirtualMappingPresentDouble || isVirtualMappingPresentTriple)
                    {
                        if (_binding.LongActivator?.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == true ||
                            (_binding.LongActivator?.MacroSequence?.Count > 0 && _binding.LongActivator.MacroSequence.IsHoldUntilRelease))
                        {
                            temp = CompileResetCounterAfterHoldActivator(30);
                            compiledPressBytes.Add(temp);
                        }
                    }

                    // Double qualifies by the same test, and its reset helper also takes the
                    // double activator, the jump-to-layer flag and the virtual type.
                    if (isVirtualMappingPresentDouble)
                    {
                        if ((_binding.DoubleActivator?.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == true ||
                            (_binding.DoubleActivator?.MacroSequence?.Count > 0 && _binding.DoubleActivator.MacroSequence.IsHoldUntilRelease))
                            && isVirtualMappingPresentDouble)
                        {
                            // Unlike the other reset helpers, this one can fail. An empty result
                            // aborts the whole compile with false, and because the two fields are
                            // assigned only at the end, they keep whatever an earlier compile
                            // stored.
                            temp = CompileResetCounterAfterDoubleHoldActivator(configDataAnalyzer, 31, onlyJumpToLayer, _binding.DoubleActivator, isXboxControllerVirtualType);
                            if (temp.Length > 0)
                            {
                                compiledPressBytes.Add(temp);
                            }
                            else
                            {
                                return false; //error has occurred
                            }
                        }
                    }
                }

                // The start activator runs from the press program: its one-key bytes followed by a
                // one-unit pause. A start activator without one-key bytes adds nothing here.
                if (isVirtualMappingPresentStart)
                {
                    if (_binding.StartActivator?.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull is true)
                    {
                        // For a mask item with a tap activator, 27 is set to 1 before the start
                        // bytes and back to 0 after them, under the same condition as the fixed
                        // release block added earlier.
                        if (isMaskItem && (isVirtualMappingPresentSingle || isVirtualMappingPresentDouble || isVirtualMappingPresentTriple))
                        {
                            temp = CompileSetVar(27, 1);
                            compiledPressBytes.Add(temp);
                        }

                        if (_binding.StartActivator.MacroCompilerActivatorBinding.ActivatorCompiledOneKeyMappingBytes is not null)
                        {
                            compiledPressBytes.Add(_binding.StartActivator.MacroCompilerActivatorBinding.ActivatorCompiledOneKeyMappingBytes);
                        }

                        temp = CompilePause(1);
                        compiledPressBytes.Add(temp);

                        if (isMaskItem && (isVirtualMappingPresentSingle || isVirtualMappingPresentDouble || isVirtualMappingPresentTriple))
                        {
                            temp = CompileSetVar(27, 0);
                            compiledPressBytes.Add(temp);
                        }
                    }
                }

                //Toggle Counter

                if (isAtLeastOneToggleExist
                    && (isVirtualMappingPresentDouble || isVirtualMappingPresentTriple || isVirtualMappingPresentSingle))
                {
                    // Each flag is true when any of the four tap and hold activators has that kind
                    // of macro mapping, and a null activator counts as false. The flags go to both
                    // toggle counter helpers below.
                    var virtualTouchpadMacroMappingFlag = _binding.SingleActivator?.IsVirtualTouchpadMacroMappingPresent == true
                    || _binding.LongActivator?.IsVirtualTouchpadMacroMappingPresent == true
                    || _binding.DoubleActivator?.IsVirtualTouchpadMacroMappingPresent == true
                    || _binding.TripleActivator?.IsVirtualTouchpadMacroMappingPresent == true;

                    var virtualStickMacroMappingFlag = _binding.SingleActivator?.IsGamepadStickMacroMappingPresent == true
                        || _binding.LongActivator?.IsGamepadStickMacroMappingPresent == true
                        || _binding.DoubleActivator?.IsGamepadStickMacroMappingPresent == true
                        || _binding.TripleActivator?.IsGamepadStickMacroMappingPresent == true;

                    var virtualLeftTriggerMacroMappingFlag = _binding.SingleActivator?.IsGamepadLeftTriggerMacroSequencePresent == true
                        || _binding.LongActivator?.IsGamepadLeftTriggerMacroSequencePresent == true
                        || _binding.DoubleActivator?.IsGamepadLeftTriggerMacroSequencePresent == true
                        || _binding.TripleActivator?.IsGamepadLeftTriggerMacroSequencePresent == true;

                    var virtualRightTriggerMacroMappingFlag = _binding.SingleActivator?.IsGamepadRightTriggerMacroSequencePresent == true
                        || _binding.LongActivator?.IsGamepadRightTriggerMacroSequencePresent == true
                        || _binding.DoubleActivator?.IsGamepadRightTriggerMacroSequencePresent == true
                        || _binding.TripleActivator?.IsGamepadRightTriggerMacroSequencePresent == true;

                    // The per-button and D-pad flags stay false unless the virtual device is the
                    // Xbox One type.
                    bool virtualButton1MacroMappingFlag = false;
                    bool virtualButton2MacroMappingFlag = false;
                    bool virtualButton3MacroMappingFlag = false;
                    bool virtualButton4MacroMappingFlag = false;
                    bool virtualButton5MacroMappingFlag = false;
                    bool virtualButton6MacroMappingFlag = false;
                    bool virtualButtonDpadDownMacroMappingFlag = false;
                    bool virtualButtonDpadUpMacroMappingFlag = false;
                    bool virtualButtonDpadLeftMacroMappingFlag = false;
                    bool virtualButtonDpadRightMacroMappingFlag = false;

                    if (isXboxControllerVirtualType)
                    {
                        virtualButton1MacroMappingFlag = _binding.SingleActivator?.IsGamepadButton1MacroSequencePresent == true
                            || _binding.LongActivator?.IsGamepadButton1MacroSequencePresent == true
                            || _binding.DoubleActivator?.IsGamepadButton1MacroSequencePresent == true
                            || _binding.TripleActivator?.IsGamepadButton1MacroSequencePresent == true;

                        virtualButton2MacroMappingFlag = _binding.SingleActivator?.IsGamepadButton2MacroSequencePresent == true
                            || _binding.LongActivator?.IsGamepadButton2MacroSequencePresent == true
                            || _binding.DoubleActivator?.IsGamepadButton2MacroSequencePresent == true
                            || _binding.TripleActivator?.IsGamepadButton2MacroSequencePresent == true;

                        virtualButton3MacroMappingFlag = _binding.SingleActivator?.IsGamepadButton3MacroSequencePresent == true
                            || _binding.LongActivator?.IsGamepadButton3MacroSequencePresent == true
                            || _binding.DoubleActivator?.IsGamepadButton3MacroSequencePresent == true
                            || _binding.TripleActivator?.IsGamepadButton3MacroSequencePresent == true;

                        virtualButton4MacroMappingFlag = _binding.SingleActivator?.IsGamepadButton4MacroSequencePresent == true
                            || _binding.LongActivator?.IsGamepadButton4MacroSequencePresent == true
                            || _binding.DoubleActivator?.IsGamepadButton4MacroSequencePresent == true
                            || _binding.TripleActivator?.IsGamepadButton4MacroSequencePresent == true;

                        virtualButton5MacroMappingFlag = _binding.SingleActivator?.IsGamepadButton5MacroSequencePresent == true
                            || _binding.LongActivator?.IsGamepadButton5MacroSequencePresent == true
                            || _binding.DoubleActivator?.IsGamepadButton5MacroSequencePresent == true
                            || _binding.TripleActivator?.IsGamepadButton5MacroSequencePresent == true;

                        virtualButton6MacroMappingFlag = _binding.SingleActivator?.IsGamepadButton6MacroSequencePresent == true
                            || _binding.LongActivator?.IsGamepadButton6MacroSequencePresent == true
                            || _binding.DoubleActivator?.IsGamepadButton6MacroSequencePresent == true
                            || _binding.TripleActivator?.IsGamepadButton6MacroSequencePresent == true;

                        virtualButtonDpadDownMacroMappingFlag = _binding.SingleActivator?.IsGamepadDpadDownMacroSequencePresent == true
                            || _binding.LongActivator?.IsGamepadDpadDownMacroSequencePresent == true
                            || _binding.DoubleActivator?.IsGamepadDpadDownMacroSequencePresent == true
                            || _binding.TripleActivator?.IsGamepadDpadDownMacroSequencePresent == true;

                        virtualButtonDpadUpMacroMappingFlag = _binding.SingleActivator?.IsGamepadDpadUpMacroSequencePresent == true
                            || _binding.LongActivator?.IsGamepadDpadUpMacroSequencePresent == true
                            || _binding.DoubleActivator?.IsGamepadDpadUpMacroSequencePresent == true
                            || _binding.TripleActivator?.IsGamepadDpadUpMacroSequencePresent == true;

                        virtualButtonDpadLeftMacroMappingFlag = _binding.SingleActivator?.IsGamepadDpadLeftMacroSequencePresent == true
                            || _binding.LongActivator?.IsGamepadDpadLeftMacroSequencePresent == true
                            || _binding.DoubleActivator?.IsGamepadDpadLeftMacroSequencePresent == true
                            || _binding.TripleActivator?.IsGamepadDpadLeftMacroSequencePresent == true;

                        virtualButtonDpadRightMacroMappingFlag = _binding.SingleActivator?.IsGamepadDpadRightMacroSequencePresent == true
                            || _binding.LongActivator?.IsGamepadDpadRightMacroSequencePresent == true
                            || _binding.DoubleActivator?.IsGamepadDpadRightMacroSequencePresent == true
                            || _binding.TripleActivator?.IsGamepadDpadRightMacroSequencePresent == true;
                    }

                    // The toggle limit is counterBaseIndex + 2. This block runs only with a tap
                    // activator bound, so counterBaseIndex is at least 2. Example: single and
                    // double give 3 + 2 = 5, and single alone gives 4. The release-side helper
                    // below gets the same value.
                    temp = CompileToggleCounterCheckMax_PressMacro(configDataAnalyzer,
                        (byte)(counterBaseIndex + 2),
                        virtualStickMacroMappingFlag,
                        virtualTouchpadMacroMappingFlag,
                        virtualLeftTriggerMacroMappingFlag,
                        virtualRightTriggerMacroMappingFlag,
                        isXboxControllerVirtualType,
                        virtualButton1MacroMappingFlag,
                        virtualButton2MacroMappingFlag,
                        virtualButton3MacroMappingFlag,
                        virtualButton4MacroMappingFlag,
                        virtualButton5MacroMappingFlag,
                        virtualButton6MacroMappingFlag,
                        virtualButtonDpadDownMacroMappingFlag,
                        virtualButtonDpadUpMacroMappingFlag,
                        virtualButtonDpadLeftMacroMappingFlag,
                        virtualButtonDpadRightMacroMappingFlag
                        );

                    compiledPressBytes.Add(temp);

                    // True only outside a jump-to-layer compile, in a mode above 0, when some
                    // toggled tap activator jumps to shift 0. Each activator member is read only
                    // after its toggle flag is true. A true flag means the activator is not null,
                    // because each flag defaulted to false through ?? on a null activator.
                    var jumpingPareToIsOk = !onlyJumpToLayer
                        && modeIndex > 0
                        && ((isToggleSingle
                        && _binding.SingleActivator.IsJumpToShiftPresent == true
                        && _binding.SingleActivator.JumpToShift == 0)
                        || (isToggleDouble
                        && _binding.DoubleActivator.IsJumpToShiftPresent == true
                        && _binding.DoubleActivator.JumpToShift == 0)
                        || (isToggleTriple
                        && _binding.TripleActivator.IsJumpToShiftPresent == true
                        && _binding.TripleActivator.JumpToShift == 0));

                    // Passes the jump result and the mask item conditions to the release-side
                    // toggle check, which receives maskItemConditions by ref.
                    temp = CompileToggleCounterCheckMax_ReleaseMacro(configDataAnalyzer,
                        (byte)(counterBaseIndex + 2),
                        virtualTouchpadMacroMappingFlag,
                        virtualLeftTriggerMacroMappingFlag,
                        virtualRightTriggerMacroMappingFlag,
                        jumpingPareToIsOk,
                        ref maskItemConditions,
                        isXboxControllerVirtualType,
                        virtualButton1MacroMappingFlag,
                        virtualButton2MacroMappingFlag,
                        virtualButton3MacroMappingFlag,
                        virtualButton4MacroMappingFlag,
                        virtualButton5MacroMappingFlag,
                        virtualButton6MacroMappingFlag,
                        virtualButtonDpadDownMacroMappingFlag,
                        virtualButtonDpadUpMacroMappingFlag,
                        virtualButtonDpadLeftMacroMappingFlag,
                        virtualButtonDpadRightMacroMappingFlag
                        );

                    compiledReleaseBytes.Add(temp);

                    // A second release check, without reset, uses counterBaseIndex + 1, one below
                    // the limit. Example: counterBaseIndex 3 gives 4 here and 5 in the checks
                    // above.
                    temp = CompileToggleCounterCheckMaxWithoutReset_ReleaseMacro((byte)(counterBaseIndex + 1));
                    compiledReleaseBytes.Add(temp);
                }

                // Set when jump blocks for double or triple are emitted. The counter and
                // release-time checks below then get a six-byte guard in front, and a closing
                // four-byte block on errCounterVariableIndex is added after them.
                bool isResetToggleJumpOnReleaseAdded = false;

                // One fixed index is shared by every jump block, guard and closing block below, so
                // they must all use the same value.
                byte errCounterVariableIndex = 34;

                // Double and triple record jump-to-layer blocks from the mask item conditions only
                // outside a jump-to-layer compile and in a mode above 0.
                if (modeIndex > 0 && !onlyJumpToLayer)
                {
                    List<byte[]> jumpBytesForDouble = [];
                    List<byte[]> jumpBytesForTriple = [];

                    if (isVirtualMappingPresentDouble && _binding.DoubleActivator is not null)
                    {
                        // Every condition whose double-activator global jump button is valid
                        // yields one 20-byte block, so duplicate conditions yield duplicate
                        // blocks.
                        foreach (var maskItemCondition in maskItemConditions)
                        {
                            if (maskItemCondition.VirtualGlobalButton?.JumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton?.IsValid() == true)
                            {
                                // The uint index is split into two bytes below, so only values
                                // below 65536 fit.
                                uint FGlobalErrIndex = maskItemCondition.VirtualGlobalButton.JumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton.VirtualGlobalButtonIndex;

                                // The global index is stored twice, low byte first, and
                                // counterBaseIndex - 1 and errCounterVariableIndex fill two more
                                // positions. Example: index 300 with counterBaseIndex 3 gives 44
                                // and 1 at positions 3-4 and 10-11, 2 at position 14, and 34 at
                                // position 17.
                                jumpBytesForDouble.Add([
                                    31,
                                    0x00,
                                    0x00,
                                    (byte)(FGlobalErrIndex % 256),
                                    (byte)(FGlobalErrIndex / 256),
                                    13,
                                    0x00,
                                    91,
                                    0x00,
                                    0x00,
                                    (byte)(FGlobalErrIndex % 256),
                                    (byte)(FGlobalErrIndex / 256),
                                    0x96,
                                    0x00,
                                    (byte)(counterBaseIndex - 1),
                                    0x00,
                                    0x96,
                                    errCounterVariableIndex,
                                    0x01,
                                    0x00]);
                            }
                        }
                    }


                    // The triple branch builds the same 20-byte block from the triple jump button.
                    // Both branches run after all compiles, so with triple bound counterBaseIndex
                    // is 4, and the double blocks also carry 3 at position 14.
                    if (isVirtualMappingPresentTriple && _binding.TripleActivator is not null)
                    {
                        foreach (var maskItemCondition in maskItemConditions)
                        {
                            if (maskItemCondition.VirtualGlobalButton?.JumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton?.IsValid() == true)
                            {
                                uint FGlobalErrIndex = maskItemCondition.VirtualGlobalButton.JumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton.VirtualGlobalButtonIndex;

                                jumpBytesForTriple.Add([
                                    31,
                                    0x00,
                                    0x00,
                                    (byte)(FGlobalErrIndex % 256),
                                    (byte)(FGlobalErrIndex / 256),
                                    13,
                                    0x00,
                                    91,
                                    0x00,
                                    0x00,
                                    (byte)(FGlobalErrIndex % 256),
                                    (byte)(FGlobalErrIndex / 256),
                                    0x96,
                                    0x00,
                                    (byte)(counterBaseIndex - 1),
                                    0x00,
                                    0x96,
                                    errCounterVariableIndex,
                                    0x01,
                                    0x00]);
                            }
                        }
                    }

                    // Each list is joined into one array, so the press program gets one block per
                    // stage.
                    byte[] jumpDoubleBytes = [.. jumpBytesForDouble.SelectMany(x => x)];
                    byte[] jumpTripleBytes = [.. jumpBytesForTriple.SelectMany(x => x)];

                    // The blocks are added only if at least one exists. A four-byte block on
                    // errCounterVariableIndex comes first, and double blocks come before triple
                    // blocks.
                    if (jumpDoubleBytes.Length > 0 || jumpTripleBytes.Length > 0)
                    {
                        compiledPressBytes.Add(
                        [
                            0x96,
                            errCounterVariableIndex,
                            0x00,
                            0x00,
                        ]);

                        if (jumpDoubleBytes.Length > 0)
                        {
                            compiledPressBytes.Add(jumpDoubleBytes);
                        }

                        if (jumpTripleBytes.Length > 0)
                        {
                            compiledPressBytes.Add(jumpTripleBytes);
                        }

                        // Marks that jump blocks were added, so the following checks get their
                        // guard blocks.
                        isResetToggleJumpOnReleaseAdded = true;
                    }
                }

                // Counter checks with value 2 open both programs whenever a toggle, double or
                // triple exists. Without toggles, a binding with only single and long has no
                // counter check, and state1IndexStart and state3IndexStart stay -1.
                if (isAtLeastOneToggleExist || isVirtualMappingPresentDouble || isVirtualMappingPresentTriple)
                {
                    byte[] pressCounterCheck = CompileCounterCheck(2);

                    // The six-byte guard ends with the length of pressCounterCheck, low byte
                    // first, so it must be built from the check appended right after it. Example:
                    // a length of 260 is written as 4, 1.
                    if (isResetToggleJumpOnReleaseAdded)
                    {
                        compiledPressBytes.Add(
                        [
                            0xAE,
                            errCounterVariableIndex,
                            0x01,
                            0x00,
                            (byte)(pressCounterCheck.Length % 256),
                            (byte)(pressCounterCheck.Length / 256),
                        ]);
                    }
                    
                    compiledPressBytes.Add(pressCounterCheck);

                    // Index after the press counter check. Its bytes 4 and 5 are filled at the end
                    // of the double and triple handling with the length of everything after it.
                    state1IndexStart = compiledPressBytes.Count;

                    // The release program gets its own counter check. Bytes 4 and 5 may be written
                    // by the double and triple closing step and then again by either the long or
                    // the single stage; the last write wins.
                    byte[] releaseCounterCheck = CompileCounterCheck(2);
                    compiledReleaseBytes.Add(releaseCounterCheck);
                    state3IndexStart = compiledReleaseBytes.Count;
                }

                // Double or triple stages add a release-time check, sized by errReleaseCounter, to
                // the press program. Its bytes 6 and 7 are later filled with the length of the
                // press code that follows it.
                if (isVirtualMappingPresentDouble || isVirtualMappingPresentTriple)
                {
                    //RWAD-17393
                    byte[] releaseTimeCheck = CompileCheckReleaseTime(errReleaseCounter);

                    if (isResetToggleJumpOnReleaseAdded)
                    {
                        compiledPressBytes.Add(
                        [
                            0xAE,
                            errCounterVariableIndex,
                            0x01,
                            0x00,
                            (byte)(releaseTimeCheck.Length % 256),
                            (byte)(releaseTimeCheck.Length / 256),
                        ]);
                    }
                    
                    compiledPressBytes.Add(releaseTimeCheck);

                    // Index after the release-time check, used by that later patch.
                    errState3IndexStart = compiledPressBytes.Count;
                }

                // Whenever jump blocks were emitted, a closing four-byte block on
                // errCounterVariableIndex follows the checks.
                if (isResetToggleJumpOnReleaseAdded)
                {
                    compiledPressBytes.Add(
                    [
                        0x96,
                        errCounterVariableIndex,
                        0x00,
                        0x00,
                    ]);
                }

                // Triple adds one more counter check to each program with counterBaseIndex - 1.
                // Since triple set counterBaseIndex to 4, that value is 3.
                if (isVirtualMappingPresentTriple)
                {
                    byte[] pressTripleCounterCheck = CompileCounterCheck((byte)(counterBaseIndex - 1));
                    compiledPressBytes.Add(pressTripleCounterCheck);
                    // Index after the press triple check. The triple stage patches its bytes 4 and
                    // 5 with the triple press span.
                    errState3IndexEnd = compiledPressBytes.Count;

                    byte[] releaseTripleCounterCheck = CompileCounterCheck((byte)(counterBaseIndex - 1));
                    compiledReleaseBytes.Add(releaseTripleCounterCheck);
                    // Index after the release triple check. The triple stage patches its bytes 4
                    // and 5, and the long stage later reuses this variable for its own check.
                    state3IndexEnd = compiledReleaseBytes.Count;
                }

                // The triple stage is written first in both programs. Every block up to its
                // patches below counts toward the triple spans.
                if (isVirtualMappingPresentTriple && _binding.TripleActivator != null)
                {
                    if (!isAtLeastOneToggleExist)
                    {
                        // Without toggles, a guard from CompileReturnIfReleaseMacroRunning is
                        // added when single or double is bound and untoggled. The && binds tighter
                        // than ||, so the test reads as (single and untoggled) or (double and
                        // untoggled).
                        if (isVirtualMappingPresentSingle && !isToggleSingle || (isVirtualMappingPresentDouble && !isToggleDouble))
                        {
                            //RWAD-19030
                            byte[] jmpToRetIfReleaseNotRunningBytes = CompileReturnIfReleaseMacroRunning();
                            compiledPressBytes.Add(jmpToRetIfReleaseNotRunningBytes);
                        }
                    }

                    // The triple press path stops the release macro before its own blocks in every
                    // case.
                    compiledPressBytes.Add(CommandStopReleaseMacro);

                    if (isAtLeastOneToggleExist && !isToggleTriple)
                    {
                        byte setCounterValue = 0;
                        // With toggles but an untoggled triple, a non-empty one-time macro moves
                        // the counter to counterBaseIndex + 1, and anything else moves it to + 2.
                        // With counterBaseIndex at 4 that gives 5 or 6, so the > 0 test below
                        // always passes here.
                        if (_binding.TripleActivator.MacroSequence.Count > 0 && _binding.TripleActivator.MacroSequence.IsOnetime == true)
                            setCounterValue = (byte)(counterBaseIndex + 1);
                        else
                            setCounterValue = (byte)(counterBaseIndex + 2);

                        if (setCounterValue > 0)
                        {
                            temp = CompileSetCounter(setCounterValue);
                            compiledPressBytes.Add(temp);
                        }
                    }

                    // A toggled triple sets the counter to counterBaseIndex + 1, which is 5.
                    if (isToggleTriple)
                    {
                        temp = CompileSetCounter((byte)(counterBaseIndex + 1));
                        compiledPressBytes.Add(temp);
                    }

                    // When single is toggled and triple is a plain press action with no one-key
                    // bytes, hold-until-release or turbo, 39 is set to 1. The single-toggle block
                    // at the start of the press program resets the same number.
                    if (isVirtualMappingPresentSingle
                        && isToggleTriple == false
                        && _binding.TripleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == false
                        && _binding.TripleActivator.MacroSequence.IsHoldUntilRelease == false
                        && isTurboTriple == false)
                    {
                        if (isToggleSingle)
                        {
                            temp = CompileSetVar(39, 1);
                            compiledPressBytes.Add(temp);
                        }
                    }

                    // Without double but with single, the triple press sets 37 to 0 and the triple
                    // release tail sets it back to 1. The single stage tests 37 with
                    // CompileJmpIfVarZero.
                    if (isVirtualMappingPresentDouble == false && isVirtualMappingPresentSingle)
                    {
                        temp = CompileSetVar(37, 0);
                        compiledPressBytes.Add(temp);
                    }

                    // This condition is identical to the one before SetVarPressToZero below, so
                    // the set-to-one and set-to-zero blocks surround the triple press bytes as a
                    // pair or are both absent.
                    if (isToggleTriple == false
                        && isAtLeastOneToggleExist == false
                        && _binding.TripleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == false
                        && _binding.TripleActivator.MacroSequence.IsHoldUntilRelease == false
                        && isTurboTriple == false)
                    {
                        SetVarPressToOne(ref compiledPressBytes);
                    }

                    if (_binding.TripleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes is not null)
                    {
                        compiledPressBytes.Add(_binding.TripleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes);

                        // A toggled triple whose one-key mapping is a gamepad key sets the counter
                        // to counterBaseIndex + 1 and appends a return block right after its press
                        // bytes.
                        if (isToggleTriple
                            && _binding.TripleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull is true
                            && _binding.TripleActivator.MappedKey.IsGamepad is true)
                        {
                            temp = CompileSetCounter((byte)(counterBaseIndex + 1));
                            compiledPressBytes.Add(temp);
                            compiledPressBytes.Add(CommandRet);
                        }
                    }

                    if (isToggleTriple == false
                        && isAtLeastOneToggleExist == false
                        && _binding.TripleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == false
                        && _binding.TripleActivator.MacroSequence.IsHoldUntilRelease == false
                        && isTurboTriple == false)
                    {
                        SetVarPressToZero(ref compiledPressBytes);
                    }

                    // With single bound and triple a plain press action, the press program sets
                    // the counter to counterBaseIndex + 2, which is 6, and appends a return block.
                    if (isVirtualMappingPresentSingle
                        && isToggleTriple == false
                        && _binding.TripleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == false
                        && _binding.TripleActivator.MacroSequence.IsHoldUntilRelease == false
                        && isTurboTriple == false)
                    {
                        temp = CompileSetCounter((byte)(counterBaseIndex + 2));
                        compiledPressBytes.Add(temp);

                        compiledPressBytes.Add(CommandRet);
                    }

                    compiledPressBytes.Add(CommandResetAndRet);

                    if (errState3IndexEnd >= 0)
                    {
                        // The offset field at bytes 4 and 5 of the triple counter check is filled
                        // in here. That check is the block just before errState3IndexEnd. The
                        // value is the byte length of every press block added after the check so
                        // far. It must run after the CommandResetAndRet above so the span includes
                        // it, and before the double section adds more. Example: 38 bytes after the
                        // check give countDxLow = 38 and countDxHigh = 0. 300 bytes give 0x2C and 0x01. Only
                        // two bytes are written, so the span must stay under 65536 bytes.
                        var countDx = compiledPressBytes.SelectMany(bytes => bytes).ToArray().Length - compiledPressBytes.GetRange(0, errState3IndexEnd).SelectMany(bytes => bytes).ToArray().Length;
                        byte countDxLow = (byte)(countDx & 0xff);
                        byte countDxHigh = (byte)((countDx >> 8) & 0xff);
                        compiledPressBytes[errState3IndexEnd - 1][4] = countDxLow;
                        compiledPressBytes[errState3IndexEnd - 1][5] = countDxHigh;
                    }

                    // The triple release tail takes one of four shapes. Reset-and-return when
                    // toggles exist but triple is untoggled; a one-key tail; a hold or turbo tail;
                    // or reset-and-return for anything else.
                    if (isAtLeastOneToggleExist && !isToggleTriple)
                    {
                        compiledReleaseBytes.Add(CommandResetAndRet);
                    }
                    else if (_binding.TripleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull is true)
                    {
                        // A toggled one-key triple only returns on release. An untoggled one stops
                        // the press macro and adds the stick, touchpad and trigger resets that
                        // apply.
                        if (isToggleTriple)
                        {
                            compiledReleaseBytes.Add(CommandRet);
                        }
                        else
                        {
                            //RWAD-16289 fixed
                            if (onlyJumpToLayer
                                && licenseData.IsTurboFeatureUnlocked
                                && licenseData.IsToggleFeatureUnlocked
                                && _binding.TripleActivator.IsJumpToShiftPresent == true
                                && _binding.TripleActivator.IsDelayBerforeJumpChecked == true
                                && _binding.TripleActivator.DelayBerforeJump > 0
                                && _binding.TripleActivator.GetCurrentShiftType() != ActivatorShiftType.None)
                            {
                                // Added in a jump-to-layer compile with turbo and toggle both
                                // licensed, when triple jumps to a shift with a positive delay
                                // before the jump. The blocks after it are still appended.
                                compiledReleaseBytes.Add(CommandResetAndRet);
                            }

                            // A swipe or zoom one-key triple with an empty macro gets a
                            // reset-and-return, preceded by a touchpad two-finger release when
                            // triple has turbo.
                            if (_binding.TripleActivator.MacroSequence.Count == 0 && _binding.TripleActivator.IsOneKeySwipeOrZoomMappingPresent)
                            {
                                if (isTurboTriple == false)
                                {
                                    compiledReleaseBytes.Add(CommandResetAndRet);
                                }
                                else
                                {
                                    compiledReleaseBytes.Add(virtualTouchpadReset);
                                    compiledReleaseBytes.Add(CommandResetAndRet);
                                }
                            }

                            compiledReleaseBytes.Add(CommandStopPressMacro);

                            // The activator's reset-hold-jump bytes are added only in a
                            // jump-to-layer compile of a jump with no shift type, and only when
                            // the compile produced them. The same four-part test recurs in every
                            // release tail below.
                            if (onlyJumpToLayer
                                && _binding.TripleActivator.IsJumpToShiftPresent == true
                                && _binding.TripleActivator.GetCurrentShiftType() == ActivatorShiftType.None
                                && _binding.TripleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull == true)
                            {
                                compiledReleaseBytes.Add(_binding.TripleActivator.MacroCompilerActivatorBinding.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                            }

                            // In this tail the virtual stick reset is added in every case. The
                            // touchpad reset needs a tap mapping, a hold-until-release macro or
                            // turbo.
                            compiledReleaseBytes.Add(virtualStickReset);

                            if (_binding.TripleActivator.IsVirtualTouchpadMacroMappingPresent)
                            {
                                if (_binding.TripleActivator.IsOneKeyVirtualTouchpadTapMappingPresent || _binding.TripleActivator.MacroSequence.IsHoldUntilRelease || isTurboTriple)
                                {
                                    compiledReleaseBytes.Add(virtualTouchpadReset);
                                }

                            }

                            // Trigger releases are emitted only for hold-until-release macros or
                            // turbo. AnalyzeTriggerRelease appends to compiledReleaseBytes through
                            // ref.
                            if (_binding.TripleActivator.MacroSequence?.IsHoldUntilRelease == true || isTurboTriple)
                            {
                                AnalyzeTriggerRelease(configDataAnalyzer, ref compiledReleaseBytes, _binding.TripleActivator, isXboxControllerVirtualType);
                            }

                            compiledReleaseBytes.Add(CommandRet);
                        }
                    }
                    else if (_binding.TripleActivator.MacroSequence.IsHoldUntilRelease || isTurboTriple)
                    {
                        // For a hold or turbo triple without one-key bytes, the tail stops the
                        // press macro, adds the jump, stick, touchpad and trigger resets, and
                        // returns. The branch condition already requires hold or turbo, so the
                        // trigger release here needs no further test.
                        compiledReleaseBytes.Add(CommandStopPressMacro);

                        if (onlyJumpToLayer
                            && _binding.TripleActivator.IsJumpToShiftPresent == true
                            && _binding.TripleActivator.GetCurrentShiftType() == ActivatorShiftType.None
                            && _binding.TripleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull == true)
                        {
                            compiledReleaseBytes.Add(_binding.TripleActivator.MacroCompilerActivatorBinding.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                        }

                        compiledReleaseBytes.Add(virtualStickReset);

                        if (_binding.TripleActivator.IsVirtualTouchpadMacroMappingPresent)
                        {
                            if (_binding.TripleActivator.IsOneKeyVirtualTouchpadTapMappingPresent || _binding.TripleActivator.MacroSequence.IsHoldUntilRelease || isTurboTriple)
                            {
                                compiledReleaseBytes.Add(virtualTouchpadReset);
                            }
                        }

                        AnalyzeTriggerRelease(configDataAnalyzer, ref compiledReleaseBytes, _binding.TripleActivator, isXboxControllerVirtualType);
                        compiledReleaseBytes.Add(CommandRet);
                    }
                    else
                    {
                        // A plain one-shot triple gets only a reset-and-return on release.
                        compiledReleaseBytes.Add(CommandResetAndRet);
                    }

                    // Fills bytes 4 and 5 of the release triple check with the length of the
                    // triple release tail. It is measured before the optional 37 block and any
                    // later stage are added.
                    if (state3IndexEnd >= 0)
                    {
                        var countDx = compiledReleaseBytes.SelectMany(bytes => bytes).ToArray().Length - compiledReleaseBytes.GetRange(0, state3IndexEnd).SelectMany(bytes => bytes).ToArray().Length;
                        byte countDxLow = (byte)(countDx & 0xff);
                        byte countDxHigh = (byte)((countDx >> 8) & 0xff);
                        compiledReleaseBytes[state3IndexEnd - 1][4] = countDxLow;
                        compiledReleaseBytes[state3IndexEnd - 1][5] = countDxHigh;
                    }

                    // Release half of the 37 pair that the triple press path set to 0.
                    if (isVirtualMappingPresentDouble == false && isVirtualMappingPresentSingle)
                    {
                        temp = CompileSetVar(37, 1);
                        compiledReleaseBytes.Add(temp);
                    }

                    // Without double, the triple stage closes its own press path with a
                    // release-macro stop and a return. With double, the double stage follows
                    // instead.
                    if (isVirtualMappingPresentDouble == false)
                    {
                        compiledPressBytes.Add(CommandStopReleaseMacro);
                        compiledPressBytes.Add(CommandRet);
                    }
                }

                // The double stage is written next in both programs. Inside this section
                // isVirtualMappingPresentDouble is true, so any part of a condition that tests it
                // is already satisfied.
                if (isVirtualMappingPresentDouble && _binding.DoubleActivator is not null)
                {
                    if (!isAtLeastOneToggleExist)
                    {
                        // The guard is added when single is bound and untoggled, or when triple is
                        // bound and double is untoggled.
                        if ((isVirtualMappingPresentSingle && !isToggleSingle) || (isVirtualMappingPresentTriple && !isToggleDouble))
                        {
                            //RWAD-19030
                            byte[] jmpToRetIfReleaseNotRunningBytes = CompileReturnIfReleaseMacroRunning();
                            compiledPressBytes.Add(jmpToRetIfReleaseNotRunningBytes);
                        }
                    }

                    // The double press path stops the release macro first in every case.
                    compiledPressBytes.Add(CommandStopReleaseMacro);

                    // With double present the outer test is true whenever double is untoggled, and
                    // the inner !isToggleDouble repeats that test. Nothing in here is added for a
                    // toggled double.
                    if (isVirtualMappingPresentTriple && !isToggleTriple || ((isVirtualMappingPresentSingle && !isToggleSingle) || (isVirtualMappingPresentDouble && !isToggleDouble)))
                    {
                        if (!isToggleDouble)
                        {
                            if (!isVirtualMappingPresentTriple)
                            {
                                // Without triple, the double release tail handles one-key, hold or
                                // turbo mappings by stopping the press macro and adding the jump,
                                // touchpad and trigger resets. It does not do this when the
                                // delayed shift jump condition holds.
                                if ((_binding.DoubleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull
                                    || _binding.DoubleActivator.MacroSequence?.IsHoldUntilRelease == true
                                    || isTurboDouble)
                                    && !(onlyJumpToLayer
                                    && licenseData.IsTurboFeatureUnlocked
                                    && licenseData.IsToggleFeatureUnlocked
                                    && _binding.DoubleActivator.IsJumpToShiftPresent == true
                                    && _binding.DoubleActivator.IsDelayBerforeJumpChecked == true
                                    && _binding.DoubleActivator.DelayBerforeJump > 0
                                    && _binding.DoubleActivator.GetCurrentShiftType() != ActivatorShiftType.None))
                                {
                                    // A swipe or zoom mapping with an empty macro gets only a
                                    // touchpad release, and only with turbo. MacroSequence?.Count
                                    // == 0 is false for a null sequence, so that case takes the
                                    // else branch.
                                    if (_binding.DoubleActivator.MacroSequence?.Count == 0 && _binding.DoubleActivator.IsOneKeySwipeOrZoomMappingPresent)
                                    {
                                        if (isTurboDouble)
                                        {
                                            compiledReleaseBytes.Add(virtualTouchpadReset);
                                        }
                                    }
                                    else
                                    {
                                        compiledReleaseBytes.Add(CommandStopPressMacro);

                                        if (onlyJumpToLayer
                                            && _binding.DoubleActivator.IsJumpToShiftPresent == true
                                            && _binding.DoubleActivator.GetCurrentShiftType() == ActivatorShiftType.None
                                            && _binding.DoubleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull == true)
                                        {
                                            compiledReleaseBytes.Add(_binding.DoubleActivator.MacroCompilerActivatorBinding.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                                        }

                                        if (_binding.DoubleActivator.IsVirtualTouchpadMacroMappingPresent
                                            && (_binding.DoubleActivator.IsOneKeyVirtualTouchpadTapMappingPresent || _binding.DoubleActivator.MacroSequence?.IsHoldUntilRelease == true || isTurboDouble))
                                        {
                                            compiledReleaseBytes.Add(virtualTouchpadReset);
                                        }

                                        if (_binding.DoubleActivator.MacroSequence?.IsHoldUntilRelease == true || isTurboDouble)
                                        {
                                            AnalyzeTriggerRelease(configDataAnalyzer, ref compiledReleaseBytes, _binding.DoubleActivator, isXboxControllerVirtualType);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // With triple also bound, the double release tail only stops the
                                // press macro. The double action itself is emitted into the
                                // release program further down.
                                compiledReleaseBytes.Add(CommandStopPressMacro);
                            }
                        }
                    }

                    if (isVirtualMappingPresentTriple)
                    {
                        // The same pause array, sized by returnCounter, is appended to both
                        // programs. Example: waits of 250 and 500 ms give a pause of 25.
                        temp = CompilePause(returnCounter);
                        compiledPressBytes.Add(temp);

                        // After the pause, the press path stops the release macro again.
                        compiledPressBytes.Add(CommandStopReleaseMacro);

                        compiledReleaseBytes.Add(temp);
                        if (!isToggleDouble)
                        {
                            // An untoggled double that maps one key or a non-empty
                            // hold-until-release macro gets a guard from
                            // CompileReturnIfDoubleHoldMacroRunning in the release program.
                            if (_binding.DoubleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == true
                                || ((_binding.DoubleActivator.MacroSequence?.Count > 0) && _binding.DoubleActivator.MacroSequence.IsHoldUntilRelease == true))
                            {
                                temp = CompileReturnIfDoubleHoldMacroRunning(configDataAnalyzer, onlyJumpToLayer, _binding.DoubleActivator, isXboxControllerVirtualType);
                                compiledReleaseBytes.Add(temp);
                            }
                        }
                    }

                    // Press-side counter for double. A toggled double uses counterBaseIndex + 1.
                    // When toggles exist elsewhere, a non-empty one-time macro uses + 1 and
                    // anything else uses + 2. Example: counterBaseIndex 3 gives 4 or 5. The value
                    // stays 0 only when double is untoggled and no toggle exists.
                    byte setCounterValue = 0;

                    if (isToggleDouble)
                    {
                        setCounterValue = (byte)(counterBaseIndex + 1);
                    }

                    if (isAtLeastOneToggleExist && !isToggleDouble)
                    {
                        if (_binding.DoubleActivator.MacroSequence?.Count > 0 && _binding.DoubleActivator.MacroSequence.IsOnetime)
                        {
                            setCounterValue = (byte)(counterBaseIndex + 1);
                        }
                        else
                        {
                            setCounterValue = (byte)(counterBaseIndex + 2);
                        }
                    }

                    if (setCounterValue > 0)
                    {
                        temp = CompileSetCounter(setCounterValue);
                        compiledPressBytes.Add(temp);

                        // With toggles but an untoggled double, the release program also sets the
                        // counter, always to counterBaseIndex + 2.
                        if (isAtLeastOneToggleExist && !isToggleDouble)
                        {
                            temp = CompileSetCounter((byte)(counterBaseIndex + 2));
                            compiledReleaseBytes.Add(temp);
                        }
                    }

                    // With triple bound, the double action runs from the release program. It uses
                    // the one-key bytes, or the press bytes when toggled, or a one-time macro.
                    if (isVirtualMappingPresentTriple)
                    {
                        // SetVarReleaseToOne and SetVarReleaseToZero surround the double bytes
                        // under the same condition, so both appear or neither does.
                        if (isToggleDouble == false && isAtLeastOneToggleExist == false)
                        {
                            SetVarReleaseToOne(ref compiledReleaseBytes);
                        }

                        if (_binding.DoubleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull is true)
                        {
                            if (isToggleDouble)
                            {
                                if (_binding.DoubleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes is not null)
                                {
                                    compiledReleaseBytes.Add(_binding.DoubleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes);
                                }
                            }
                            else if (_binding.DoubleActivator.MacroCompilerActivatorBinding.ActivatorCompiledOneKeyMappingBytes is not null)
                            {
                                compiledReleaseBytes.Add(_binding.DoubleActivator.MacroCompilerActivatorBinding.ActivatorCompiledOneKeyMappingBytes);
                            }
                        }
                        else if (_binding.DoubleActivator.MacroSequence?.IsOnetime == true)
                        {
                            // A turbo double under triple uses the non-turbo press bytes kept from
                            // the first compile. Otherwise it uses the press bytes from the
                            // turbo-allowed compile.
                            if (isVirtualMappingPresentTriple && isTurboDouble && pressDoubleHoldFirstBytes != null)
                            {
                                compiledReleaseBytes.Add(pressDoubleHoldFirstBytes);
                            }
                            else
                            {
                                if (_binding.DoubleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes is not null)
                                {
                                    compiledReleaseBytes.Add(_binding.DoubleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes);
                                }
                            }
                        }

                        if (isToggleDouble == false && isAtLeastOneToggleExist == false)
                        {
                            SetVarReleaseToZero(ref compiledReleaseBytes);
                        }

                        // A toggled double returns. An untoggled double that maps one key or a
                        // hold macro adds a stop, a one-unit pause, the usual reset blocks and a
                        // reset-and-return. Every untoggled double then gets one more
                        // reset-and-return.
                        if (isToggleDouble)
                        {
                            compiledReleaseBytes.Add(CommandRet);
                        }
                        else
                        {
                            if (_binding.DoubleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == true
                                || ((_binding.DoubleActivator.MacroSequence?.Count > 0) && _binding.DoubleActivator.MacroSequence.IsHoldUntilRelease == true))
                            {
                                compiledReleaseBytes.Add(CommandStopPressMacro);

                                temp = CompilePause(1);
                                compiledReleaseBytes.Add(temp);

                                if (onlyJumpToLayer
                                    && _binding.DoubleActivator.IsJumpToShiftPresent == true
                                    && _binding.DoubleActivator.GetCurrentShiftType() == ActivatorShiftType.None
                                    && _binding.DoubleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull == true)
                                {
                                    compiledReleaseBytes.Add(_binding.DoubleActivator.MacroCompilerActivatorBinding.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                                }

                                compiledReleaseBytes.Add(virtualStickReset);

                                if (_binding.DoubleActivator.IsVirtualTouchpadMacroMappingPresent
                                    && (_binding.DoubleActivator.IsOneKeyVirtualTouchpadTapMappingPresent || _binding.DoubleActivator.MacroSequence?.IsHoldUntilRelease == true || isTurboDouble))
                                {
                                    compiledReleaseBytes.Add(virtualTouchpadReset);
                                }

                                if (_binding.DoubleActivator.MacroSequence?.IsHoldUntilRelease == true || isTurboDouble)
                                {
                                    AnalyzeTriggerRelease(configDataAnalyzer, ref compiledReleaseBytes, _binding.DoubleActivator, isXboxControllerVirtualType);
                                }

                                compiledReleaseBytes.Add(CommandResetAndRet);
                            }

                            compiledReleaseBytes.Add(CommandResetAndRet);
                        }
                    }

                    // setCounterValue is 0 only without toggles, since counterBaseIndex is at
                    // least 3 here. The press path then sets the counter to counterBaseIndex - 1.
                    // For a one-key or hold double it instead sets 31 to 1 and uses
                    // counterBaseIndex - 2. Example with triple bound: 3, or 2 for a hold double.
                    if (isVirtualMappingPresentTriple && setCounterValue == 0)
                    {
                        temp = CompileSetCounter((byte)(counterBaseIndex - 1));
                        if (!isToggleDouble)
                        {
                            if (_binding.DoubleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == true
                                || ((_binding.DoubleActivator.MacroSequence?.Count > 0) && _binding.DoubleActivator.MacroSequence.IsHoldUntilRelease == true))
                            {
                                var state2Bytes = CompileSetVar(31, 1);
                                compiledPressBytes.Add(state2Bytes);
                                temp = CompileSetCounter((byte)(counterBaseIndex - 2));
                            }
                        }

                        compiledPressBytes.Add(temp);
                    }

                    // With single toggled and double a plain press action, 38 is set to 1. The
                    // single-toggle block at the start of the press program resets the same
                    // number.
                    if (isVirtualMappingPresentSingle
                        && isToggleDouble == false
                        && _binding.DoubleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == false
                        && _binding.DoubleActivator.MacroSequence.IsHoldUntilRelease == false
                        && isTurboDouble == false)
                    {
                        if (isToggleSingle)
                        {
                            temp = CompileSetVar(38, 1);
                            compiledPressBytes.Add(temp);
                        }
                    }

                    // The same paired set-to-one and set-to-zero blocks as in the triple stage,
                    // around the double press bytes.
                    if (isToggleDouble == false
                        && isAtLeastOneToggleExist == false
                        && _binding.DoubleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == false
                        && _binding.DoubleActivator.MacroSequence.IsHoldUntilRelease == false
                        && isTurboDouble == false)
                    {
                        SetVarPressToOne(ref compiledPressBytes);
                    }

                    // The double's press bytes go into the press program whenever its compile
                    // produced them.
                    if (_binding.DoubleActivator?.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes is not null)
                    {
                        compiledPressBytes.Add(_binding.DoubleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes);
                    }

                    if (isToggleDouble == false
                        && isAtLeastOneToggleExist == false
                        && _binding.DoubleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == false
                        && _binding.DoubleActivator.MacroSequence.IsHoldUntilRelease == false
                        && isTurboDouble == false)
                    {
                        SetVarPressToZero(ref compiledPressBytes);
                    }

                    // With single bound and double a plain press action, the counter moves to
                    // counterBaseIndex + 2, followed by a return block.
                    if (isVirtualMappingPresentSingle
                        && isToggleDouble == false
                        && _binding.DoubleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == false
                        && _binding.DoubleActivator.MacroSequence.IsHoldUntilRelease == false
                        && isTurboDouble == false)
                    {
                        temp = CompileSetCounter((byte)(counterBaseIndex + 2));
                        compiledPressBytes.Add(temp);

                        compiledPressBytes.Add(CommandRet);
                    }

                    // With toggles but an untoggled double, a non-empty one-time double macro sets
                    // the counter to 0 after its bytes.
                    if (isAtLeastOneToggleExist && !isToggleDouble)
                    {
                        if (_binding.DoubleActivator.MacroSequence?.Count > 0 && _binding.DoubleActivator.MacroSequence.IsOnetime == true)
                        {
                            temp = CompileSetCounter(0);
                            compiledPressBytes.Add(temp);
                        }
                    }

                    // Closes the double press stage.
                    compiledPressBytes.Add(CommandRet);

                    // Without toggles, the double release tail adds the jump reset bytes and the
                    // stick, touchpad and trigger resets that apply. It ends with reset-and-return
                    // in every case.
                    if (isAtLeastOneToggleExist == false)
                    {
                        if (onlyJumpToLayer
                            && _binding.DoubleActivator.IsJumpToShiftPresent == true
                            && _binding.DoubleActivator.GetCurrentShiftType() == ActivatorShiftType.None
                            && _binding.DoubleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull == true)
                        {
                            compiledReleaseBytes.Add(_binding.DoubleActivator.MacroCompilerActivatorBinding.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                        }

                        // The stick reset is added for a one-key gamepad stick direction, or for a
                        // non-empty hold-until-release macro that binds a gamepad stick. Other
                        // double mappings get no stick reset here.
                        if ((_binding.DoubleActivator.IsOneKeyVirtualMappingPresent
                            && _binding.DoubleActivator.MappedKey?.IsGamepad == true
                            && KeyScanCodeV2.IsMappedVirtualGamepadStickDirection(_binding.DoubleActivator.MappedKeyBytes))
                            || (_binding.DoubleActivator.IsVirtualMappingPresent
                            && _binding.DoubleActivator.MacroSequence?.Count > 0
                            && _binding.DoubleActivator.MacroSequence.IsHoldUntilRelease is true
                            && _binding.DoubleActivator.MacroSequence.IsGamepadStickBindingPresent is true))
                        {
                            compiledReleaseBytes.Add(virtualStickReset);
                        }

                        if (_binding.DoubleActivator.IsVirtualTouchpadMacroMappingPresent)
                        {
                            if (_binding.DoubleActivator.IsOneKeyVirtualTouchpadTapMappingPresent || _binding.DoubleActivator.MacroSequence?.IsHoldUntilRelease == true || isTurboDouble)
                            {
                                compiledReleaseBytes.Add(virtualTouchpadReset);
                            }
                        }

                        if (_binding.DoubleActivator.MacroSequence?.IsHoldUntilRelease == true || isTurboDouble)
                        {
                            AnalyzeTriggerRelease(configDataAnalyzer, ref compiledReleaseBytes, _binding.DoubleActivator, isXboxControllerVirtualType);
                        }
                    }

                    compiledReleaseBytes.Add(CommandResetAndRet);
                }

                // Closes the shared double and triple checks once their stages are written.
                // CompileSetCounter(1) is built first but appended only after the release-time
                // patch, so that patch leaves it out while the counter-check patch below includes
                // it.
                if (isVirtualMappingPresentDouble || isVirtualMappingPresentTriple)
                {
                    temp = CompileSetCounter(1);

                    // Bytes 6 and 7 of the press release-time check get the length of every press
                    // block after it, which covers the triple and double stages. Example: 120
                    // bytes give 120 and 0.
                    if (errState3IndexStart >= 0)
                    {
                        var countDx = compiledPressBytes.SelectMany(bytes => bytes).ToArray().Length - compiledPressBytes.GetRange(0, errState3IndexStart).SelectMany(bytes => bytes).ToArray().Length;
                        byte countDxLow = (byte)(countDx & 0xff);
                        byte countDxHigh = (byte)((countDx >> 8) & 0xff);
                        compiledPressBytes[errState3IndexStart - 1][6] = countDxLow;
                        compiledPressBytes[errState3IndexStart - 1][7] = countDxHigh;
                    }
                    
                    compiledPressBytes.Add(temp);

                    // Bytes 4 and 5 of the press counter check get the length of everything after
                    // it, including the release-time check, the triple check, both stages and the
                    // set-counter block.
                    if (state1IndexStart >= 0)
                    {
                        var countDx = compiledPressBytes.SelectMany(bytes => bytes).ToArray().Length - compiledPressBytes.GetRange(0, state1IndexStart).SelectMany(bytes => bytes).ToArray().Length;
                        byte countDxLow = (byte)(countDx & 0xff);
                        byte countDxHigh = (byte)((countDx >> 8) & 0xff);
                        compiledPressBytes[state1IndexStart - 1][4] = countDxLow;
                        compiledPressBytes[state1IndexStart - 1][5] = countDxHigh;
                    }

                    // This is the first value for the release counter check. The long or single
                    // stage overwrites bytes 4 and 5 when it adds its own press-time check.
                    if (state3IndexStart >= 0)
                    {
                        var countDx = compiledReleaseBytes.SelectMany(bytes => bytes).ToArray().Length - compiledReleaseBytes.GetRange(0, state3IndexStart).SelectMany(bytes => bytes).ToArray().Length;
                        byte countDxLow = (byte)(countDx & 0xff);
                        byte countDxHigh = (byte)((countDx >> 8) & 0xff);
                        compiledReleaseBytes[state3IndexStart - 1][4] = countDxLow;
                        compiledReleaseBytes[state3IndexStart - 1][5] = countDxHigh;
                    }
                }

                // The long stage follows. Its press path waits doubleHoldCounter before the long
                // action, and its release path begins with a press-time check on the same counter.
                if (isVirtualMappingPresentLong && _binding.LongActivator is not null)
                {
                    // A long that is the only tap or hold activator and is toggled gets toggle
                    // init code first. Its limit is counterBaseIndex + 2, which is 2 when
                    // counterBaseIndex is 0.
                    if (IsOnlyLongActivatorExistInFirst4Activators() &&
                        isToggleLong)
                    {
                        compiledPressBytes.Add(CompileToggleInitCode(configDataAnalyzer, (byte)(counterBaseIndex + 2), _binding.LongActivator, isXboxControllerVirtualType));
                    }

                    // Without toggles, the guard is added when single is untoggled, or when double
                    // and triple are both bound and double is untoggled.
                    if (!isAtLeastOneToggleExist) //RWAD-17189
                    {
                        if ((isVirtualMappingPresentSingle && !isToggleSingle)
                        || (isVirtualMappingPresentTriple && isVirtualMappingPresentDouble && !isToggleDouble))
                        {
                            byte[] jmpToRetIfReleaseNotRunningBytes = CompileReturnIfReleaseMacroRunning();
                            compiledPressBytes.Add(jmpToRetIfReleaseNotRunningBytes);
                        }
                    }

                    // Example: a LongWaitTimeInMs of 1000 makes this a pause of 100.
                    temp = CompilePause(doubleHoldCounter);
                    compiledPressBytes.Add(temp);


                    // Counter for long: counterBaseIndex + 1 when long is toggled, + 2 when
                    // another activator is toggled, otherwise none. Example: a toggled long on its
                    // own gives 1.
                    byte setCounterValue = 0;

                    if (isToggleLong)
                    {
                        setCounterValue = (byte)(counterBaseIndex + 1);
                    }

                    if (isAtLeastOneToggleExist && !isToggleLong)
                    {
                        setCounterValue = (byte)(counterBaseIndex + 2);
                    }

                    if (setCounterValue > 0)
                    {
                        temp = CompileSetCounter(setCounterValue);
                        compiledPressBytes.Add(temp);
                    }

                    // The same paired set-to-one and set-to-zero blocks, around the long press
                    // bytes.
                    if (isToggleLong == false
                        && isAtLeastOneToggleExist == false
                        && _binding.LongActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == false
                        && _binding.LongActivator.MacroSequence.IsHoldUntilRelease == false
                        && isTurboLong == false)
                    {
                        SetVarPressToOne(ref compiledPressBytes);
                    }

                    // With double or triple and no toggles, a non-empty one-time long macro sets
                    // the counter to counterBaseIndex + 2 before its bytes.
                    if ((isVirtualMappingPresentTriple || isVirtualMappingPresentDouble)
                        && isAtLeastOneToggleExist == false
                        && _binding.LongActivator.MacroSequence.Count > 0
                        && _binding.LongActivator.MacroSequence.IsOnetime == true)
                    {
                        temp = CompileSetCounter((byte)(counterBaseIndex + 2));
                        compiledPressBytes.Add(temp);
                    }

                    if (_binding.LongActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes is not null)
                    {
                        compiledPressBytes.Add(_binding.LongActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes);
                    }

                    if (isToggleLong == false
                        && isAtLeastOneToggleExist == false
                        && _binding.LongActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == false
                        && _binding.LongActivator.MacroSequence.IsHoldUntilRelease == false
                        && isTurboLong == false)
                    {
                        SetVarPressToZero(ref compiledPressBytes);
                    }

                    // Ends the long press stage.
                    compiledPressBytes.Add(CommandRet);


                    byte[] pressTimeCheck = CompileCheckPressTime(doubleHoldCounter);

                    if (state3IndexStart >= 0)
                    {
                        // Written before pressTimeCheck is appended, so the span from the release counter
                        // check stops just short of the long press-time check. It replaces any
                        // value written by the double and triple tail.
                        var countDx = compiledReleaseBytes.SelectMany(bytes => bytes).ToArray().Length - compiledReleaseBytes.GetRange(0, state3IndexStart).SelectMany(bytes => bytes).ToArray().Length;
                        byte countDxLow = (byte)(countDx & 0xff);
                        byte countDxHigh = (byte)((countDx >> 8) & 0xff);
                        compiledReleaseBytes[state3IndexStart - 1][4] = countDxLow;
                        compiledReleaseBytes[state3IndexStart - 1][5] = countDxHigh;
                    }
                    
                    // The long press-time check follows the patched span in the release program.
                    compiledReleaseBytes.Add(pressTimeCheck);
                    
                    // state3IndexEnd is reused for the long press-time check. The triple value it
                    // replaces was already used by the triple patch.
                    state3IndexEnd = compiledReleaseBytes.Count;
                    // The long release tail takes one of three branches. One for a long without
                    // one-key bytes or a toggled long, one for one-key bytes when another
                    // activator is toggled, and one for one-key bytes without toggles.
                    if (_binding.LongActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == false || isToggleLong)
                    {
                        // An untoggled hold or turbo long adds its stop and resets, then returns.
                        // Otherwise only the layer 0 toggle reset may be added before the return.
                        if (!isToggleLong && (_binding.LongActivator.MacroSequence.IsHoldUntilRelease || isTurboLong))
                        {
                            compiledReleaseBytes.Add(CommandStopPressMacro);

                            if (onlyJumpToLayer
                                && _binding.LongActivator.IsJumpToShiftPresent == true
                                && _binding.LongActivator.GetCurrentShiftType() == ActivatorShiftType.None
                                && _binding.LongActivator.MacroCompilerActivatorBinding.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull == true)
                            {
                                compiledReleaseBytes.Add(_binding.LongActivator.MacroCompilerActivatorBinding.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                            }

                            compiledReleaseBytes.Add(virtualStickReset);
                            if (_binding.LongActivator.IsVirtualTouchpadMacroMappingPresent)
                            {
                                if (_binding.LongActivator.IsOneKeyVirtualTouchpadTapMappingPresent || _binding.LongActivator.MacroSequence?.IsHoldUntilRelease == true || isTurboLong)
                                {
                                    compiledReleaseBytes.Add(virtualTouchpadReset);
                                }

                            }
                            if (_binding.LongActivator.MacroSequence?.IsHoldUntilRelease == true || isTurboLong)
                            {
                                AnalyzeTriggerRelease(configDataAnalyzer, ref compiledReleaseBytes, _binding.LongActivator, isXboxControllerVirtualType);
                            }

                            compiledReleaseBytes.Add(CommandRet);
                        }
                        else
                        {
                            // The reset code is added only for a toggled long in a jump-to-layer
                            // compile when long is the sole tap or hold activator, jumps to shift
                            // 0 and runs in a mode above 0.
                            if (onlyJumpToLayer
                                && _binding.LongActivator.IsJumpToShiftPresent == true
                                && _binding.LongActivator.JumpToShift == 0
                                && modeIndex > 0
                                && IsOnlyLongActivatorExistInFirst4Activators()
                                && isToggleLong == true)
                            {
                                byte[] jumpingInitCodeForLayer0 = CompileResetToggleJumpToLayerOnReleaseButton(ref maskItemConditions);

                                // The six-byte block ends with the reset code's length, low byte
                                // first, so it must match the block appended right after it.
                                // Example: 70 bytes give 70, 0.
                                compiledReleaseBytes.Add([0xAA, 0, 1, 0, (byte)(jumpingInitCodeForLayer0.Length % 256), (byte)(jumpingInitCodeForLayer0.Length / 256)]); //if toggle already works, do nothing
                                compiledReleaseBytes.Add(jumpingInitCodeForLayer0);
                            }

                            compiledReleaseBytes.Add(CommandRet);
                        }
                    }
                    else if (isAtLeastOneToggleExist && !isToggleLong)
                    {
                        // When another activator is toggled, the one-key long tail stops the press
                        // macro. It resets a jump with its own reset-hold bytes or with
                        // CompileResetToggleJumpToLayerOnReleaseButton, adds the stick, touchpad
                        // and trigger resets, and resets the counter.
                        compiledReleaseBytes.Add(CommandStopPressMacro);

                        if (onlyJumpToLayer
                            && _binding.LongActivator.IsJumpToShiftPresent == true)
                        {
                            if (_binding.LongActivator.GetCurrentShiftType() == ActivatorShiftType.None
                                && _binding.LongActivator.MacroCompilerActivatorBinding.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull == true)
                            {
                                compiledReleaseBytes.Add(_binding.LongActivator.MacroCompilerActivatorBinding.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                            }
                            else
                            {
                                compiledReleaseBytes.Add(CompileResetToggleJumpToLayerOnReleaseButton(ref maskItemConditions));
                            }
                        }

                        compiledReleaseBytes.Add(virtualStickReset);
                        if (_binding.LongActivator.IsVirtualTouchpadMacroMappingPresent)
                        {
                            if (_binding.LongActivator.IsOneKeyVirtualTouchpadTapMappingPresent || _binding.LongActivator.MacroSequence?.IsHoldUntilRelease == true || isTurboLong)
                            {
                                compiledReleaseBytes.Add(virtualTouchpadReset);
                            }
                        }
                        if (_binding.LongActivator.MacroSequence?.IsHoldUntilRelease == true || isTurboLong)
                        {
                            AnalyzeTriggerRelease(configDataAnalyzer, ref compiledReleaseBytes, _binding.LongActivator, isXboxControllerVirtualType);
                        }

                        compiledReleaseBytes.Add(CommandResetAndRet);
                    }
                    else
                    {
                        // A swipe or zoom one-key long with an empty macro returns at once, after
                        // a touchpad release when it has turbo. The stop and the resets after it
                        // are still appended.
                        if (_binding.LongActivator.MacroSequence.Count == 0 && _binding.LongActivator.IsOneKeySwipeOrZoomMappingPresent)
                        {
                            if (isTurboLong == false)
                            {
                                compiledReleaseBytes.Add(CommandRet);
                            }
                            else
                            {
                                compiledReleaseBytes.Add(virtualTouchpadReset);
                                compiledReleaseBytes.Add(CommandRet);
                            }
                        }

                        // In this branch the toggle jump reset is used only for a toggled long
                        // when its own reset-hold bytes do not apply.
                        compiledReleaseBytes.Add(CommandStopPressMacro);

                        if (onlyJumpToLayer
                            && _binding.LongActivator.IsJumpToShiftPresent == true)
                        {
                            if (_binding.LongActivator.GetCurrentShiftType() == ActivatorShiftType.None
                                && _binding.LongActivator.MacroCompilerActivatorBinding.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull == true)
                            {
                                compiledReleaseBytes.Add(_binding.LongActivator.MacroCompilerActivatorBinding.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                            }
                            else if (isToggleLong)
                            {
                                compiledReleaseBytes.Add(CompileResetToggleJumpToLayerOnReleaseButton(ref maskItemConditions));
                            }
                        }

                        compiledReleaseBytes.Add(virtualStickReset);
                        if (_binding.LongActivator.IsVirtualTouchpadMacroMappingPresent)
                        {
                            if (_binding.LongActivator.IsOneKeyVirtualTouchpadTapMappingPresent || _binding.LongActivator.MacroSequence.IsHoldUntilRelease || isTurboLong)
                            {
                                compiledReleaseBytes.Add(virtualTouchpadReset);
                            }
                        }
                        if (_binding.LongActivator.MacroSequence?.IsHoldUntilRelease == true || isTurboLong)
                        {
                            AnalyzeTriggerRelease(configDataAnalyzer, ref compiledReleaseBytes, _binding.LongActivator, isXboxControllerVirtualType);
                        }

                        compiledReleaseBytes.Add(CommandRet);
                    }

                    // Bytes 6 and 7 of the long press-time check get the length of the long
                    // release tail just written.
                    if (state3IndexEnd >= 0)
                    {
                        var countDx = compiledReleaseBytes.SelectMany(bytes => bytes).ToArray().Length - compiledReleaseBytes.GetRange(0, state3IndexEnd).SelectMany(bytes => bytes).ToArray().Length;
                        byte countDxLow = (byte)(countDx & 0xff);
                        byte countDxHigh = (byte)((countDx >> 8) & 0xff);
                        compiledReleaseBytes[state3IndexEnd - 1][6] = countDxLow;
                        compiledReleaseBytes[state3IndexEnd - 1][7] = countDxHigh;
                    }

                    // Without single, the long stage adds a press-macro stop to the release
                    // program. A toggled long also gets jump, touchpad, trigger and virtual stick
                    // resets.
                    if (!isVirtualMappingPresentSingle)
                    {
                        compiledReleaseBytes.Add(CommandStopPressMacro);

                        if (isToggleLong)
                        {
                            if (onlyJumpToLayer
                                && _binding.LongActivator.IsJumpToShiftPresent == true)
                            {
                                compiledReleaseBytes.Add(CompileResetToggleJumpToLayerOnReleaseButton(ref maskItemConditions));
                            }

                            if (_binding.LongActivator.IsVirtualTouchpadMacroMappingPresent)
                            {
                                compiledReleaseBytes.Add(virtualTouchpadReset);
                            }

                            AnalyzeTriggerRelease(configDataAnalyzer, ref compiledReleaseBytes, _binding.LongActivator, isXboxControllerVirtualType);

                            byte[] resetVirtualStick = CompileResetVirtualStick(configDataAnalyzer, 48);
                            compiledReleaseBytes.Add(resetVirtualStick);
                        }
                    }
                }

                // The single stage comes last. Its release path depends on which of the double,
                // triple and long stages came before it.
                if (isVirtualMappingPresentSingle && _binding.SingleActivator is not null)
                {
                    // Without long, a press-time check on singleCheckCounter begins the single
                    // release tail. The release counter check is patched again here so it ends
                    // right before that check.
                    if ((isVirtualMappingPresentDouble || isVirtualMappingPresentTriple) && !isVirtualMappingPresentLong)
                    {
                        temp = CompileCheckPressTime(singleCheckCounter);
                        int singleIndexEnd = -1;

                        if (state3IndexStart >= 0)
                        {
                            var countDx = compiledReleaseBytes.SelectMany(bytes => bytes).ToArray().Length - compiledReleaseBytes.GetRange(0, state3IndexStart).SelectMany(bytes => bytes).ToArray().Length;
                            byte countDxLow = (byte)(countDx & 0xff);
                            byte countDxHigh = (byte)((countDx >> 8) & 0xff);
                            compiledReleaseBytes[state3IndexStart - 1][4] = countDxLow;
                            compiledReleaseBytes[state3IndexStart - 1][5] = countDxHigh;
                        }
                        
                        compiledReleaseBytes.Add(temp);
                        // Index after the single press-time check. The tail written below is
                        // measured from here.
                        singleIndexEnd = compiledReleaseBytes.Count;

                        // A toggled one-key single returns. An untoggled one stops the press macro
                        // and adds the reset blocks, and here the trigger release also runs for
                        // any one-key virtual mapping, with true as the extra argument.
                        if (_binding.SingleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull is true)
                        {
                            if (isToggleSingle)
                            {
                                compiledReleaseBytes.Add(CommandRet);
                            }
                            else
                            {
                                //RWAD-19694
                                if (_binding.SingleActivator.MacroSequence.Count == 0 && _binding.SingleActivator.IsOneKeySwipeOrZoomMappingPresent)
                                {
                                    // A swipe or zoom single with an empty macro returns at once,
                                    // after a touchpad release when it has turbo. The stop and the
                                    // resets after it are still appended.
                                    if (isTurboSingle == false)
                                    {
                                        compiledReleaseBytes.Add(CommandRet);
                                    }
                                    else
                                    {
                                        //RWAD-19244
                                        compiledReleaseBytes.Add(virtualTouchpadReset);
                                        compiledReleaseBytes.Add(CommandRet);
                                    }
                                }

                                compiledReleaseBytes.Add(CommandStopPressMacro);

                                if (onlyJumpToLayer
                                    && _binding.SingleActivator.IsJumpToShiftPresent == true
                                    && _binding.SingleActivator.GetCurrentShiftType() == ActivatorShiftType.None
                                    && _binding.SingleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull == true)
                                {
                                    compiledReleaseBytes.Add(_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                                }

                                compiledReleaseBytes.Add(virtualStickReset);
                                if (_binding.SingleActivator.IsVirtualTouchpadMacroMappingPresent)
                                {
                                    if (_binding.SingleActivator.IsOneKeyVirtualTouchpadTapMappingPresent || _binding.SingleActivator.MacroSequence.IsHoldUntilRelease || isTurboSingle)
                                    {
                                        //RWAD-19244
                                        compiledReleaseBytes.Add(virtualTouchpadReset);
                                    }
                                }

                                if (_binding.SingleActivator.MacroSequence?.IsHoldUntilRelease == true || isTurboSingle || _binding.SingleActivator.IsOneKeyVirtualMappingPresent)
                                {
                                    AnalyzeTriggerRelease(configDataAnalyzer, ref compiledReleaseBytes, _binding.SingleActivator, isXboxControllerVirtualType, true);
                                }

                                compiledReleaseBytes.Add(CommandRet);
                            }
                        }
                        else
                        {
                            // For a macro single, only a hold-until-release macro gets a stop and
                            // reset blocks. Every macro single then returns.
                            if (_binding.SingleActivator.MacroSequence.IsHoldUntilRelease)
                            {
                                compiledReleaseBytes.Add(CommandStopPressMacro);

                                if (onlyJumpToLayer
                                    && _binding.SingleActivator.IsJumpToShiftPresent == true
                                    && _binding.SingleActivator.GetCurrentShiftType() == ActivatorShiftType.None
                                    && _binding.SingleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull == true)
                                {
                                    compiledReleaseBytes.Add(_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                                }

                                if (_binding.SingleActivator.IsVirtualMappingPresent
                                    && _binding.SingleActivator.MacroSequence?.Count > 0
                                    && _binding.SingleActivator.MacroSequence.IsHoldUntilRelease is true
                                    && _binding.SingleActivator.MacroSequence.IsGamepadStickBindingPresent is true)
                                {
                                    compiledReleaseBytes.Add(virtualStickReset);
                                }

                                if (_binding.SingleActivator.IsVirtualTouchpadMacroMappingPresent)
                                {
                                    compiledReleaseBytes.Add(virtualTouchpadReset);
                                }

                                AnalyzeTriggerRelease(configDataAnalyzer, ref compiledReleaseBytes, _binding.SingleActivator, isXboxControllerVirtualType);

                                // Each relative gamepad-stick entry in the macro maps to a global
                                // locked axis, and one SetVarGlobalFalse block is emitted per
                                // distinct axis. Example: two relative entries on the same stick
                                // axis produce one block. The cast relies on the IsGamepadStick
                                // filter.
                                if (_binding.SingleActivator.MacroSequence.Any(x => x.IsGamepadStick && ((MacroGamepadStick)x).Relative))
                                {
                                    var virtualStickMacrosWithRelative =  _binding.SingleActivator.MacroSequence.Where(x => x.IsGamepadStick && ((MacroGamepadStick)x).Relative).ToList();
                                    var compiledGlobalAxes = new List<byte>();
                                    foreach (var virtualStickMacroWithRelative in virtualStickMacrosWithRelative)
                                    {
                                        var globalAxisGamepadStick = GetVarGlobalLockedVirtualRelativeAxis(GetVarGlobalVirtualStickRelativeAxis(GetVirtualGlobalAnalogEnum(((MacroGamepadStick)virtualStickMacroWithRelative).GamepadButtonDescription.Button)));
                                        var localAxisGamepadStick = GetVarLocalLockedVirtualRelativeAxis(globalAxisGamepadStick);
                                        if (!compiledGlobalAxes.Contains(globalAxisGamepadStick))
                                        {
                                            compiledReleaseBytes.Add(SetVarGlobalFalse(globalAxisGamepadStick, localAxisGamepadStick));
                                            compiledGlobalAxes.Add(globalAxisGamepadStick);
                                        }
                                    }
                                }
                            }

                            compiledReleaseBytes.Add(CommandRet);
                        }

                        // Bytes 6 and 7 of the single press-time check get the length of the
                        // single release tail.
                        if (singleIndexEnd >= 0)
                        {
                            var countDx = compiledReleaseBytes.SelectMany(bytes => bytes).ToArray().Length - compiledReleaseBytes.GetRange(0, singleIndexEnd).SelectMany(bytes => bytes).ToArray().Length;
                            byte countDxLow = (byte)(countDx & 0xff);
                            byte countDxHigh = (byte)((countDx >> 8) & 0xff);
                            compiledReleaseBytes[singleIndexEnd - 1][6] = countDxLow;
                            compiledReleaseBytes[singleIndexEnd - 1][7] = countDxHigh;
                        }
                    }

                    // When another stage is bound, the release program adds a one-unit pause, a
                    // press-macro stop and the hold reset blocks for single. It skips them when
                    // single is toggled and no long is bound.
                    if (isVirtualMappingPresentDouble || isVirtualMappingPresentTriple || isVirtualMappingPresentLong)
                    {
                        if (isToggleSingle == false || isVirtualMappingPresentLong)
                        {
                            temp = CompilePause(1);
                            compiledReleaseBytes.Add(temp);

                            compiledReleaseBytes.Add(CommandStopPressMacro);

                            if (onlyJumpToLayer
                                && _binding.SingleActivator.IsJumpToShiftPresent == true
                                && _binding.SingleActivator.GetCurrentShiftType() == ActivatorShiftType.None
                                && _binding.SingleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull == true)
                            {
                                compiledReleaseBytes.Add(_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                            }

                            if (_binding.SingleActivator.MacroSequence.IsHoldUntilRelease)
                            {
                                if (_binding.SingleActivator.IsVirtualMappingPresent
                                    && _binding.SingleActivator.MacroSequence?.Count > 0
                                    && _binding.SingleActivator.MacroSequence.IsHoldUntilRelease is true
                                    && _binding.SingleActivator.MacroSequence.IsGamepadStickBindingPresent is true)
                                {
                                    compiledReleaseBytes.Add(virtualStickReset);
                                }

                                if (_binding.SingleActivator.IsVirtualTouchpadMacroMappingPresent)
                                {
                                    compiledReleaseBytes.Add(virtualTouchpadReset);
                                }

                                AnalyzeTriggerRelease(configDataAnalyzer, ref compiledReleaseBytes, _binding.SingleActivator, isXboxControllerVirtualType);

                                // The same per-axis deduplication as in the single release tail
                                // above.
                                if (_binding.SingleActivator.MacroSequence.Any(x => x.IsGamepadStick && ((MacroGamepadStick)x).Relative))
                                {
                                    var virtualStickMacrosWithRelative = _binding.SingleActivator.MacroSequence.Where(x => x.IsGamepadStick && ((MacroGamepadStick)x).Relative).ToList();
                                    var compiledGlobalAxes = new List<byte>();
                                    foreach (var virtualStickMacroWithRelative in virtualStickMacrosWithRelative)
                                    {
                                        var globalAxisGamepadStick = GetVarGlobalLockedVirtualRelativeAxis(GetVarGlobalVirtualStickRelativeAxis(GetVirtualGlobalAnalogEnum(((MacroGamepadStick)virtualStickMacroWithRelative).GamepadButtonDescription.Button)));
                                        var localAxisGamepadStick = GetVarLocalLockedVirtualRelativeAxis(globalAxisGamepadStick);
                                        if (!compiledGlobalAxes.Contains(globalAxisGamepadStick))
                                        {
                                            compiledReleaseBytes.Add(SetVarGlobalFalse(globalAxisGamepadStick, localAxisGamepadStick));
                                            compiledGlobalAxes.Add(globalAxisGamepadStick);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (isVirtualMappingPresentDouble || isVirtualMappingPresentTriple || isVirtualMappingPresentLong)
                    {
                        // One pause array sized by singleCheckCounter goes to the release program,
                        // and to the press program only when no long is bound.
                        if (isVirtualMappingPresentDouble || isVirtualMappingPresentTriple)
                        {
                            temp = CompilePause(singleCheckCounter);

                            if (!isVirtualMappingPresentLong)
                            {
                                compiledPressBytes.Add(temp);
                            }

                            compiledReleaseBytes.Add(temp);
                        }

                        // Counter for single: + 1 when toggled, + 2 when another activator is
                        // toggled. Whenever a value is set, the release program gets + 2, and the
                        // press program gets the value only without long. Example:
                        // counterBaseIndex 3 and a toggled single give 4 on press and 5 on
                        // release.
                        byte setCounterValue = 0;

                        if (isToggleSingle)
                        {
                            setCounterValue = (byte)(counterBaseIndex + 1);
                        }

                        if (isAtLeastOneToggleExist && !isToggleSingle)
                        {
                            setCounterValue = (byte)(counterBaseIndex + 2);
                        }

                        if (setCounterValue > 0)
                        {
                            temp = CompileSetCounter(setCounterValue);
                            byte[] releaseSetCounterBytes = CompileSetCounter((byte)(counterBaseIndex + 2));

                            if (!isVirtualMappingPresentLong)
                            {
                                compiledPressBytes.Add(temp);
                            }

                            compiledReleaseBytes.Add(releaseSetCounterBytes);
                        }

                        // With triple but no double, the single one-key bytes in the release
                        // program are placed behind CompileJmpIfVarZero on 37, with a length that
                        // covers them. The triple press path sets 37 to 0, and the triple release
                        // tail sets it back to 1.
                        if (!isVirtualMappingPresentDouble && isVirtualMappingPresentTriple)
                        {
                            if (_binding.SingleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull)
                            {
                                // The length covers the one-key bytes, plus one for the
                                // CommandResetAndRet that follows them when single is toggled.
                                // Example: 6 one-key bytes give 6, or 7 when toggled.
                                ushort jumpLength = (ushort)_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledOneKeyMappingBytes.Length;
                                if (isToggleSingle)
                                {
                                    jumpLength++;
                                }

                                temp = CompileJmpIfVarZero(37, jumpLength);
                                compiledReleaseBytes.Add(temp);
                                compiledReleaseBytes.Add(_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledOneKeyMappingBytes);

                                if (isToggleSingle)
                                {
                                    compiledReleaseBytes.Add(CommandResetAndRet);
                                }
                            }
                            else if (_binding.SingleActivator.MacroSequence.IsOnetime)
                            {
                                // A toggled one-time single puts a length-1 CompileJmpIfVarZero on
                                // 37 in front of a reset-and-return.
                                if (isToggleSingle)
                                {
                                    temp = CompileJmpIfVarZero(37, 1);
                                    compiledReleaseBytes.Add(temp);
                                    compiledReleaseBytes.Add(CommandResetAndRet);
                                }
                            }
                        }

                        // The paired release set-to-one and set-to-zero blocks surround the single
                        // action when no toggle applies.
                        if (isToggleSingle == false && isAtLeastOneToggleExist == false)
                        {
                            SetVarReleaseToOne(ref compiledReleaseBytes);
                        }

                        // This is the single action in the release program: the press bytes when
                        // toggled, otherwise the one-key bytes, or a one-time macro.
                        if (_binding.SingleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull)
                        {
                            if (isToggleSingle)
                            {
                                if (_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes is not null)
                                {
                                    compiledReleaseBytes.Add(_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes);
                                }
                            }
                            else if (_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledOneKeyMappingBytes is not null)
                            {
                                // In a jump-to-layer compile, one-key bytes equal to exactly
                                // {0xFF, 0x00} also get a SetVarReleaseToZero before them.
                                if (onlyJumpToLayer && UtilsCommon.CompareTwoByteArrays(_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledOneKeyMappingBytes, new byte[] { 0xFF, 0x00 }))
                                {
                                    SetVarReleaseToZero(ref compiledReleaseBytes);
                                }

                                compiledReleaseBytes.Add(_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledOneKeyMappingBytes);
                            }
                        }
                        else if (_binding.SingleActivator.MacroSequence.IsOnetime)
                        {
                            // A toggled one-time single with double or triple stops the press
                            // macro first. With turbo, the non-turbo press bytes kept from the
                            // first compile replace the regular ones.
                            if ((isVirtualMappingPresentDouble || isVirtualMappingPresentTriple) && isToggleSingle)
                            {
                                compiledReleaseBytes.Add(CommandStopPressMacro);
                            }

                            if ((isVirtualMappingPresentDouble || isVirtualMappingPresentTriple) && isTurboSingle && doubleHoldCounterBytesOnFirstPress != null)
                            {
                                compiledReleaseBytes.Add(doubleHoldCounterBytesOnFirstPress);
                            }
                            else if (_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes is not null)
                            {
                                compiledReleaseBytes.Add(_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes);
                            }
                        }

                        if (isToggleSingle == false && isAtLeastOneToggleExist == false)
                        {
                            SetVarReleaseToZero(ref compiledReleaseBytes);
                        }

                        // A toggled single returns here, and any other single closes the stage
                        // with reset-and-return.
                        compiledReleaseBytes.Add(isToggleSingle ? CommandRet : CommandResetAndRet);
                    }

                    // Without long, the single action also goes into the press program with its
                    // guard, paired set-to-one and set-to-zero blocks and counter step, and ends
                    // with a return.
                    if (!isVirtualMappingPresentLong)
                    {
                        if (!isAtLeastOneToggleExist)
                        {
                            // The guard is added when single is untoggled with double or triple,
                            // or when double is untoggled with both double and triple bound.
                            if (((isVirtualMappingPresentDouble || isVirtualMappingPresentTriple) && !isToggleSingle)
                                || (isVirtualMappingPresentTriple && isVirtualMappingPresentDouble && !isToggleDouble))
                            {
                                byte[] jmpToRetIfReleaseNotRunningBytes = CompileReturnIfReleaseMacroRunning();
                                compiledPressBytes.Add(jmpToRetIfReleaseNotRunningBytes);
                            }
                        }

                        if (isToggleSingle == false
                            && isAtLeastOneToggleExist == false
                            && _binding.SingleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == false
                            && _binding.SingleActivator.MacroSequence.IsHoldUntilRelease == false
                            && isTurboSingle == false)
                        {
                            SetVarPressToOne(ref compiledPressBytes);
                        }

                        // A toggled single with double or triple stops the release macro before
                        // its press bytes.
                        if ((isVirtualMappingPresentDouble || isVirtualMappingPresentTriple) && isToggleSingle)
                        {
                            compiledPressBytes.Add(CommandStopReleaseMacro);
                        }

                        //RWAD-19694
                        if ((isVirtualMappingPresentDouble || isVirtualMappingPresentTriple)
                            && isAtLeastOneToggleExist == false
                            && _binding.SingleActivator.MacroSequence.Count > 0
                            && _binding.SingleActivator.MacroSequence.IsOnetime == true)
                        {
                            // With double or triple and no toggles, a non-empty one-time single
                            // sets the counter to counterBaseIndex + 2 first. Example: with double
                            // as the highest stage that is 5.
                            temp = CompileSetCounter((byte)(counterBaseIndex + 2));
                            compiledPressBytes.Add(temp);
                        }

                        if (_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes is not null)
                        {
                            compiledPressBytes.Add(_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes);
                        }

                        if (isToggleSingle == false
                            && isAtLeastOneToggleExist == false
                            && _binding.SingleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull == false
                            && _binding.SingleActivator.MacroSequence.IsHoldUntilRelease == false
                            && isTurboSingle == false)
                        {
                            SetVarPressToZero(ref compiledPressBytes);
                        }

                        // Ends the single press stage.
                        compiledPressBytes.Add(CommandRet);
                    }
                }

                //State: end
                compiledPressBytes.Add(CommandRet);

                // Closes the release program. A toggled single that is the only activator just
                // sets the counter to counterBaseIndex + 2, which is 4. Every other binding stops
                // the press macro and, without toggles, adds the single and triple resets.
                if (IsOnlySingleActivatorExistInFirst4Activators() && isToggleSingle)
                {
                    temp = CompileSetCounter((byte)(counterBaseIndex + 2));
                    compiledReleaseBytes.Add(temp);
                }
                else
                {
                    // A sole untoggled, non-turbo single swipe or zoom with an empty macro returns
                    // before the stop.
                    if (IsOnlySingleActivatorExistInFirst4Activators()
                    && isAtLeastOneToggleExist == false
                    && isTurboSingle == false
                    && _binding.SingleActivator.MacroSequence.Count == 0
                    && _binding.SingleActivator.IsOneKeySwipeOrZoomMappingPresent)
                    {
                        compiledReleaseBytes.Add(CommandRet);
                    }

                    compiledReleaseBytes.Add(CommandStopPressMacro);

                    if (isAtLeastOneToggleExist == false)
                    {
                        if (onlyJumpToLayer
                            && _binding.SingleActivator.IsJumpToShiftPresent == true
                            && _binding.SingleActivator.GetCurrentShiftType() == ActivatorShiftType.None
                            && _binding.SingleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull == true)
                        {
                            compiledReleaseBytes.Add(_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                        }

                        // The single stick reset follows the same rule as the double one: a
                        // one-key stick direction, or a non-empty hold-until-release macro that
                        // binds a gamepad stick.
                        if ((_binding.SingleActivator.IsOneKeyVirtualMappingPresent
                            && _binding.SingleActivator.MappedKey.IsGamepad
                            && KeyScanCodeV2.IsMappedVirtualGamepadStickDirection(_binding.SingleActivator.MappedKeyBytes))
                            || (_binding.SingleActivator.IsVirtualMappingPresent
                            && _binding.SingleActivator.MacroSequence.Count > 0
                            && _binding.SingleActivator.MacroSequence.IsHoldUntilRelease
                            && _binding.SingleActivator.MacroSequence.IsGamepadStickBindingPresent))
                        {
                            compiledReleaseBytes.Add(virtualStickReset);
                        }

                        if (_binding.SingleActivator.IsVirtualTouchpadMacroMappingPresent)
                        {
                            if (_binding.SingleActivator.IsOneKeyVirtualTouchpadTapMappingPresent || _binding.SingleActivator.MacroSequence.IsHoldUntilRelease || isTurboSingle)
                            {
                                compiledReleaseBytes.Add(virtualTouchpadReset);
                            }

                        }

                        // Trigger release is added for hold, turbo or one-key virtual single
                        // mappings, with true as the extra argument.
                        if (_binding.SingleActivator.MacroSequence?.IsHoldUntilRelease == true || isTurboSingle
                            || (_binding.SingleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull
                            && _binding.SingleActivator.IsOneKeyVirtualMappingPresent))
                        {
                            AnalyzeTriggerRelease(configDataAnalyzer, ref compiledReleaseBytes, _binding.SingleActivator, isXboxControllerVirtualType, true); //RWAD-18457,RWAD-19380,RWAD-19319
                        }

                        // When triple is the only tap or hold activator, its jump, touchpad and
                        // trigger resets are added here as well.
                        if (_binding.TripleActivator != null && IsOnlyTripleActivatorExistInFirst4Activators())
                        {
                            if (onlyJumpToLayer
                               && _binding.TripleActivator.IsJumpToShiftPresent == true
                               && _binding.TripleActivator.GetCurrentShiftType() == ActivatorShiftType.None
                               && _binding.TripleActivator.MacroCompilerActivatorBinding.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull == true)
                            {
                                compiledReleaseBytes.Add(_binding.TripleActivator.MacroCompilerActivatorBinding.ActivatorCompiledResetHoldJumpToLayerMappingBytes);
                            }

                            if (_binding.TripleActivator.IsVirtualTouchpadMacroMappingPresent
                                && (_binding.TripleActivator.IsOneKeyVirtualTouchpadTapMappingPresent || _binding.TripleActivator.MacroSequence?.IsHoldUntilRelease == true || isTurboTriple))
                            {
                                compiledReleaseBytes.Add(virtualTouchpadReset);
                            }

                            if (_binding.TripleActivator.MacroSequence?.IsHoldUntilRelease == true || isTurboTriple)
                            {
                                AnalyzeTriggerRelease(configDataAnalyzer, ref compiledReleaseBytes, _binding.TripleActivator, isXboxControllerVirtualType);
                            }
                        }
                    }
                }

                // Final return block of the release program.
                compiledReleaseBytes.Add(CommandRet);

                // Flattening keeps block order, so every span written into a check matches the
                // byte layout of these arrays. Both fields are assigned only on this success path.
                _compiledPressMacroBytes = [.. compiledPressBytes.SelectMany(bytes => bytes)];
                _compiledReleaseMacroBytes = [.. compiledReleaseBytes.SelectMany(bytes => bytes)];

                return true;
            }

        }
    }
}
