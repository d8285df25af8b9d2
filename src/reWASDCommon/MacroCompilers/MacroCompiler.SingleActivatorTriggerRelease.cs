/*
 * Compiles one single-activator button binding into two flat byte arrays, one for press and one
 * for release, which are stored in the instance fields _compiledPressMacroBytes and
 * _compiledReleaseMacroBytes. When the toggle feature applies, toggle-counter chunks are queued
 * ahead of everything else. A trace summary of the mapping is written next, and then the
 * activator's own compiler runs and its press and release chunks are appended after the toggle
 * chunks. A separate static helper builds release chunks that return virtual triggers, and on a
 * virtual DS3 also the six buttons and the D-pad, to zero.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;

namespace reWASDCommon.MacroCompilers;

public static partial class MacroCompiler
{
    public partial class MacroCompilerButtonBinding
    {
        /// <summary>
        /// The bool it returns is exactly what CompileActivator returns. The compiled macro bytes
        /// come out as a side effect in the two instance fields, and those fields are overwritten
        /// on every call, even when the activator produces no bytes.
        /// </summary>
        private bool CompileOnlySingleActivator(ConfigDataAnalyzer configDataAnalyzer,
            ref BelsaZo.REWASD_CONTROLLER_PROFILE controllerProfile, bool onlyZeroRumble,
            bool onlyJumpToLayer, ref List<MaskItemConditionCompiler> maskItemConditions,
            ref List<ControllerTypeEnum> controllerTypeList,
            ref List<int> controllerBitmaskList, bool controllerAnalogTriggersPresent,
            bool controllerTriggerRumbleMotorPresent, bool joyconPair,
            ref bool isCheatsExist, XBEliteWPF.Infrastructure.LicenseData licenseData,
            XBEliteWPF.Infrastructure.MouseData mouseData,
            XBEliteWPF.Infrastructure.KeyboardData keyboardData, XBEliteWPF.Infrastructure.MaxDeflectionData
                maxDeflectionData, ref XBEliteWPF.Infrastructure.VirtualDeviceSettings virtualDeviceSettings,
            ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature,
            ref bool needRadialMenuFeature,
            bool additionalStickNativeMode, bool isMask = false, bool isMaskItem = false, bool breakOnShiftChange = false, byte modeIndex = 0,
            string traceWriteTag = "", string logText = "")
        {
            // The flag is true only when VirtualType equals 20. It is passed to both toggle
            // helpers as their per-button DS3 switch.
            bool isVirtualDS3 = controllerProfile.VirtualType == 20;

            bool toggleFlagForCompiler = _binding.SingleActivator.toggleFlagForCompiler;
            // A locked toggle license suppresses the toggle chunks even when the binding requests
            // them. The trace further down reads the binding's own flag rather than this local, so
            // it can still print " Toggle" in that case.
            if (!licenseData.IsToggleFeatureUnlocked)
                toggleFlagForCompiler = false;

            // Each list collects chunks in the order they must run. Both are concatenated once at
            // the end, so the insertion order below becomes the execution order.
            List<byte[]> bytesPressedMacro = new List<byte[]>();
            List<byte[]> bytesReleaseMacro = new List<byte[]>();

            // With toggle active, press starts with one counter-check chunk and release starts
            // with two: the counter check and then the variant without reset. The activator's own
            // bytes are appended after these in both lists.
            if (toggleFlagForCompiler)
            {
                byte[] toggleCounterCheckMaxPressedMacro = CompileToggleCounterCheckMax_PressMacro(configDataAnalyzer,
                    2, _binding.SingleActivator.IsGamepadStickMacroMappingPresent,
                    _binding.SingleActivator.IsVirtualTouchpadMacroMappingPresent,
                    _binding.SingleActivator.IsGamepadLeftTriggerMacroSequencePresent,
                    _binding.SingleActivator.IsGamepadRightTriggerMacroSequencePresent,
                    isVirtualDS3,
                    _binding.SingleActivator.IsGamepadButton1MacroSequencePresent,
                    _binding.SingleActivator.IsGamepadButton2MacroSequencePresent,
                    _binding.SingleActivator.IsGamepadButton3MacroSequencePresent,
                    _binding.SingleActivator.IsGamepadButton4MacroSequencePresent,
                    _binding.SingleActivator.IsGamepadButton5MacroSequencePresent,
                    _binding.SingleActivator.IsGamepadButton6MacroSequencePresent,
                    _binding.SingleActivator.IsGamepadDpadDownMacroSequencePresent,
                    _binding.SingleActivator.IsGamepadDpadUpMacroSequencePresent,
                    _binding.SingleActivator.IsGamepadDpadLeftMacroSequencePresent,
                    _binding.SingleActivator.IsGamepadDpadRightMacroSequencePresent);
                bytesPressedMacro.Add(toggleCounterCheckMaxPressedMacro);

                // Example: with onlyJumpToLayer false, IsJumpToShiftPresent true, JumpToShift 0
                // and modeIndex 2, the flag is true. The same binding compiled with modeIndex 0
                // gives false.
                bool jumpToDefaultLayerPresentFlag = !onlyJumpToLayer && _binding.SingleActivator.IsJumpToShiftPresent && _binding.SingleActivator.JumpToShift == 0 && modeIndex > 0;
                // maskItemConditions is passed by reference, so this helper can extend the
                // caller's list of conditions before the activator compiler also receives it.
                byte[] toggleCounterCheckMaxReleaseMacro = CompileToggleCounterCheckMax_ReleaseMacro(configDataAnalyzer, 2,
                    _binding.SingleActivator.IsVirtualTouchpadMacroMappingPresent,
                    _binding.SingleActivator.IsGamepadLeftTriggerMacroSequencePresent,
                    _binding.SingleActivator.IsGamepadRightTriggerMacroSequencePresent, jumpToDefaultLayerPresentFlag,
                    ref maskItemConditions, isVirtualDS3,
                    _binding.SingleActivator.IsGamepadButton1MacroSequencePresent,
                    _binding.SingleActivator.IsGamepadButton2MacroSequencePresent,
                    _binding.SingleActivator.IsGamepadButton3MacroSequencePresent,
                    _binding.SingleActivator.IsGamepadButton4MacroSequencePresent,
                    _binding.SingleActivator.IsGamepadButton5MacroSequencePresent,
                    _binding.SingleActivator.IsGamepadButton6MacroSequencePresent,
                    _binding.SingleActivator.IsGamepadDpadDownMacroSequencePresent,
                    _binding.SingleActivator.IsGamepadDpadUpMacroSequencePresent,
                    _binding.SingleActivator.IsGamepadDpadLeftMacroSequencePresent,
                    _binding.SingleActivator.IsGamepadDpadRightMacroSequencePresent);
                bytesReleaseMacro.Add(toggleCounterCheckMaxReleaseMacro);

                // This chunk is added after the reset variant, so at release time it runs second
                // among the toggle chunks.
                byte[] toggleCounterCheckMaxWithoutResetReleaseMacro =
                    CompileToggleCounterCheckMaxWithoutReset_ReleaseMacro(1);
                bytesReleaseMacro.Add(toggleCounterCheckMaxWithoutResetReleaseMacro);
            }

            // Tracing is skipped during a zero-rumble-only pass and whenever no tag is supplied.
            if (!onlyZeroRumble && !string.IsNullOrEmpty(traceWriteTag))
            {
                string flagsTrace = "Mapping";
                // A logText containing "[hidden" relabels the line as AutoMap and swaps the arrow
                // for plain padding. For example, "X [hidden]" yields "AutoMap      Single:..."
                // where a normal entry gives "Mapping   -> Single:...".
                if (logText.Contains("[hidden"))
                    flagsTrace = "AutoMap";

                flagsTrace += logText.Contains("[hidden") ? "      " : "   -> ";
                // The "[Unmapped] " marker is only considered for non-mask bindings. Masks never
                // show it, even when RemapedTo is Unmapped.
                if (!isMask)
                    flagsTrace += Equals(_binding.RemapedTo, XBEliteWPF.Infrastructure.GamepadButtonDescription
                        .Unmapped)
                        ? "[Unmapped] "
                        : "";
                flagsTrace += "Single:";
                // NoInheritance takes precedence over the key description. When the key is not
                // NoInheritance, details appear only if a one-key virtual mapping is present;
                // otherwise nothing is added here.
                if (Equals(_binding.SingleActivator.MappedKey,
                    XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.NoInheritance))
                    flagsTrace += " Do not inherit";
                else
                    flagsTrace += _binding.SingleActivator.IsOneKeyVirtualMappingPresent
                        ? $" (0x{_binding.SingleActivator.MappedKeyBytes:X2} - {_binding.SingleActivator.MappedKey.Description})"
                        : "";

                flagsTrace += _binding.SingleActivator.IsMacroMapping ? " Macro" : "";
                flagsTrace += _binding.SingleActivator.turboFlagForCompiler ? " Turbo" : "";
                flagsTrace += _binding.SingleActivator.toggleFlagForCompiler ? " Toggle" : "";
                flagsTrace += _binding.SingleActivator.IsRumble ? " Rumble" : "";

                // Two trace lines are written: the caller's logText unchanged, then the flag
                // summary indented by a fixed run of spaces so it sits under the first line.
                Tracer.TraceWriteTag(traceWriteTag, logText, false);
                Tracer.TraceWriteTag(traceWriteTag, "                                                 " + flagsTrace,
                    false);
            }

            // The binding's FeatureFlags is passed by reference, so the activator compiler can
            // update it in place alongside the need*Feature outputs.
            bool result =
                _binding.SingleActivator.MacroCompilerActivatorBinding.CompileActivator(configDataAnalyzer,
                    ref controllerProfile,
                    onlyZeroRumble, onlyJumpToLayer, ref maskItemConditions, ref controllerTypeList,
                    ref controllerBitmaskList, controllerAnalogTriggersPresent, controllerTriggerRumbleMotorPresent,
                    joyconPair, ref isCheatsExist,
                    licenseData, licenseData, mouseData, keyboardData, maxDeflectionData,
                    ref virtualDeviceSettings,
                    ref _binding.FeatureFlags, ref needMacroFeature, ref needRapidFireFeature,
                    ref needAdvancedMappingFeature, ref needRadialMenuFeature, additionalStickNativeMode,
                    breakOnShiftChange, modeIndex, true, 
                    isMask, isMaskItem);

            // The activator compiler can leave either byte array null. In that case only the
            // toggle chunks, if any, make up that side.
            if (_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes != null)
                bytesPressedMacro.Add(_binding.SingleActivator.MacroCompilerActivatorBinding
                    .ActivatorCompiledPressMacroBytes);
            if (_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledReleaseMacroBytes != null)
                bytesReleaseMacro.Add(_binding.SingleActivator.MacroCompilerActivatorBinding
                    .ActivatorCompiledReleaseMacroBytes);

            // SelectMany flattens the chunks in list order. Chunks [a,b] and [c] give [a,b,c]. An
            // empty list gives an empty array, never null.
            _compiledPressMacroBytes = bytesPressedMacro.SelectMany(bytes => bytes).ToArray();
            _compiledReleaseMacroBytes = bytesReleaseMacro.SelectMany(bytes => bytes).ToArray();

            // The toggle chunks do not affect the return value, which depends only on the
            // activator compilation.
            return result;
        }

        /// <summary>
        /// Appends to resultReleaseMacro one chunk per control that must be returned to 0 on
        /// release, as built by CompileVirtualGamepadTriggerButtonAbs. A control qualifies when its
        /// macro-sequence flag is set, or when checkMappedKey is true and the activator's single
        /// MappedKey is a gamepad key equal to that control. Because of MappedKey?.IsGamepad ==
        /// true, a null MappedKey never matches and throws no exception. Chunks are appended in
        /// this order: left trigger, right trigger, buttons 1 to 6, then D-pad down, up, left and
        /// right.
        /// </summary>
        public static void AnalyzeTriggerRelease(ConfigDataAnalyzer configDataAnalyzer,
            ref List<byte[]> resultReleaseMacro,
            XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB.ActivatorXBBinding activator, bool isVirtualDS3,
            bool checkMappedKey = false)
        {
            // The triggers are checked for every virtual type, while the button and D-pad checks
            // below run only when isVirtualDS3 is true.
            if (activator.IsGamepadLeftTriggerMacroSequencePresent || (checkMappedKey && activator.MappedKey?.IsGamepad == true && activator.MappedKey == XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.GamepadButtonTriggerLeft))
                resultReleaseMacro.Add(CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER, 0));
            if (activator.IsGamepadRightTriggerMacroSequencePresent || (checkMappedKey && activator.MappedKey?.IsGamepad == true && activator.MappedKey == XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.GamepadButtonTriggerRight))
                resultReleaseMacro.Add(CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER, 0));

            // Example: with isVirtualDS3 and checkMappedKey both true, MappedKey equal to
            // GamepadButton3 and no sequence flags set, exactly one chunk is appended, for
            // BUTTON_3. With isVirtualDS3 false, the same input appends nothing.
            if (isVirtualDS3)
            {
                if (activator.IsGamepadButton1MacroSequencePresent || (checkMappedKey && activator.MappedKey?.IsGamepad == true && activator.MappedKey == XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.GamepadButton1))
                    resultReleaseMacro.Add(CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer,
                        Infrastructure.Enums.GamepadButton.BUTTON_1, 0));
                if (activator.IsGamepadButton2MacroSequencePresent || (checkMappedKey && activator.MappedKey?.IsGamepad == true && activator.MappedKey == XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.GamepadButton2))
                    resultReleaseMacro.Add(CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer,
                        Infrastructure.Enums.GamepadButton.BUTTON_2, 0));
                if (activator.IsGamepadButton3MacroSequencePresent || (checkMappedKey && activator.MappedKey?.IsGamepad == true && activator.MappedKey == XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.GamepadButton3))
                    resultReleaseMacro.Add(CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer,
                        Infrastructure.Enums.GamepadButton.BUTTON_3, 0));
                if (activator.IsGamepadButton4MacroSequencePresent || (checkMappedKey && activator.MappedKey?.IsGamepad == true && activator.MappedKey == XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.GamepadButton4))
                    resultReleaseMacro.Add(CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer,
                        Infrastructure.Enums.GamepadButton.BUTTON_4, 0));
                if (activator.IsGamepadButton5MacroSequencePresent || (checkMappedKey && activator.MappedKey?.IsGamepad == true && activator.MappedKey == XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.GamepadButton5))
                    resultReleaseMacro.Add(CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer,
                        Infrastructure.Enums.GamepadButton.BUTTON_5, 0));
                if (activator.IsGamepadButton6MacroSequencePresent || (checkMappedKey && activator.MappedKey?.IsGamepad == true && activator.MappedKey == XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.GamepadButton6))
                    resultReleaseMacro.Add(CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer,
                        Infrastructure.Enums.GamepadButton.BUTTON_6, 0));

                // The D-pad chunks follow the button chunks in the order down, up, left, right,
                // which matches the order of the D-pad flags passed to the toggle helpers above.
                if (activator.IsGamepadDpadDownMacroSequencePresent || (checkMappedKey && activator.MappedKey?.IsGamepad == true && activator.MappedKey == XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.GamepadButtonDpadDown))
                    resultReleaseMacro.Add(CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer,
                        Infrastructure.Enums.GamepadButton.BTN_DPAD_DOWN, 0));
                if (activator.IsGamepadDpadUpMacroSequencePresent || (checkMappedKey && activator.MappedKey?.IsGamepad == true && activator.MappedKey == XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.GamepadButtonDpadUp))
                    resultReleaseMacro.Add(CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer,
                        Infrastructure.Enums.GamepadButton.BTN_DPAD_UP, 0));
                if (activator.IsGamepadDpadLeftMacroSequencePresent || (checkMappedKey && activator.MappedKey?.IsGamepad == true && activator.MappedKey == XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.GamepadButtonDpadLeft))
                    resultReleaseMacro.Add(CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer,
                        Infrastructure.Enums.GamepadButton.BTN_DPAD_LEFT, 0));
                if (activator.IsGamepadDpadRightMacroSequencePresent || (checkMappedKey && activator.MappedKey?.IsGamepad == true && activator.MappedKey == XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.GamepadButtonDpadRight))
                    resultReleaseMacro.Add(CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer,
                        Infrastructure.Enums.GamepadButton.BTN_DPAD_RIGHT, 0));
            }
        }
    }
}
