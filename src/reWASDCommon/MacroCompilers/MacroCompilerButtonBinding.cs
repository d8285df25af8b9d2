using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using reWASDCommon.Enums;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        public partial class MacroCompilerButtonBinding
        {
            #region Public methods

            /// <summary>
            /// Method for compiling a player-defined mapping for an XInput-compatible virtual device button into macro bytes that can be recognized by a Director service application.
            /// </summary>
            /// <param name="configDataAnalyzer">Configuration data analyzer class from MacroCompiler module.</param>
            /// <param name="controllerProfile">The link on the service agreement with the settings of the physical controller.</param>
            /// <param name="layerTotal">Layer total.</param>
            /// <param name="maskItemConditions">List of conditions for using masks.</param>
            /// <param name="controllerTypeList">List of controller types from different layers for using masks.</param>
            /// <param name="controllerBitmaskList">List of controller indexes from different layers for using masks.</param>
            /// <param name="controllerTriggerRumbleMotorPresent">Does the controller have rumble.</param>
            /// <param name="licenseData">License data.</param>
            /// <param name="virtualDeviceSettings">Virtual device settings.</param>
            /// <param name="needMacroFeature">Need macro functionality if set otherwise macro functionality not need.</param>
            /// <param name="needRapidFireFeature">Need rapid fire functionality if set otherwise rapid fire functionality not need.</param>
            /// <param name="needAdvancedMappingFeature">Need advanced mapping functionality if set otherwise advanced mapping functionality not need.</param>
            /// <param name="needRadialMenuFeature">Need radial menu functionality if set otherwise radial menu functionality not need.</param>
            /// <param name="isMask">Flag for mask processing.</param>
            /// <param name="isMaskItem">Flag for mask item processing.</param>
            /// <param name="breakOnShiftChange">Flag for breaking on shift change.</param>
            /// <param name="modeIndex"></param>
            /// <param name="traceWriteTag">Tag for logging.</param>
            /// <param name="logText">Description for logging.</param>
            /// <returns>true - if the binding has been successfully compiled. false if the binding failed to compile.</returns>
            public bool CompileJumpToLayer(ConfigDataAnalyzer configDataAnalyzer, int layerTotal, ref REWASD_CONTROLLER_PROFILE controllerProfile,
                ref List<MaskItemConditionCompiler> maskItemConditions, ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, bool controllerTriggerRumbleMotorPresent, 
                LicenseData licenseData, VirtualDeviceSettings virtualDeviceSettings, ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, ref bool needRadialMenuFeature, 
                bool isMask = false, bool isMaskItem = false, bool breakOnShiftChange = false, byte modeIndex = 0, string traceWriteTag = "", string logText = "")
            {
                var result = false;
                // Analog trigger presence is always passed as false. The cheat flag written by the
                // compilers is never read afterwards.
                var controllerAnalogTriggersPresent = false;
                var isCheatsExist = false;
                // Only the turbo, toggle and radial menu unlock states come from the caller. The
                // other license flags are passed as false, and both compile branches receive this
                // reduced license instead of licenseData.
                var adjustedLicense = new LicenseData(false, licenseData.IsTurboFeatureUnlocked, licenseData.IsToggleFeatureUnlocked, false, false,
                    false, licenseData.IsRadialMenuFeatureUnlocked);
                // Local keyboard, mouse and max deflection data with default values go to the
                // compilers below. MaxDeflectionData is initialised for layerTotal layers.
                var keyboardData = new KeyboardData();
                var mouseData = new MouseData(0,0,0,0);
                var maxDeflectionData = new MaxDeflectionData();
                maxDeflectionData.InitMaxDeflectionData(layerTotal);

                // This returns before the compiled byte buffers are cleared, so output from an
                // earlier compile stays in place when no activator jumps to a layer.
                if (!_binding.IsAnyActivatorJumpToLayerPresent)
                    return false;

                _jmpToLayerCounter = -1;

                // If neither compile branch below runs, both buffers stay null and the method
                // returns false.
                if (IsCompiledPressMacroBytesNotNull)
                {
                    _compiledPressMacroBytes = null;
                }

                if (IsCompiledReleaseMacroBytesNotNull)
                {
                    _compiledReleaseMacroBytes = null;
                }

                // [BEGIN] If turbo or toggle are not present we should add all jmp to shift/layer of another buttons from all layers
                if (!licenseData.IsToggleFeatureUnlocked || !licenseData.IsTurboFeatureUnlocked)
                {
                    // Between here and the restore block after compilation, JumpToShift,
                    // JumpToShiftSave, JumpToShiftRestore and DeleteActivator are changed on
                    // binding objects that other buttons and layers share. The restore block uses
                    // the same license check and the same modeIndex split, so change both
                    // together, and add no return between them or the bindings stay altered. With
                    // modeIndex 0 the changes go to each jumping activator's shift activator and
                    // to this button's binding in the target layer.
                    if (modeIndex == 0)
                    {
                        foreach (var keyValuePair in _binding.ActivatorXBBindingDictionary)
                        {
                            // Start and Release activators, null entries and activators with
                            // JumpToShift of 0 or less are left out.
                            if (keyValuePair.Key != ActivatorType.Start && keyValuePair.Key != ActivatorType.Release
                                && keyValuePair.Value != null && keyValuePair.Value.JumpToShift > 0)
                            {
                                // The target layer binding is looked up by this activator's
                                // JumpToShift, which stays unchanged in this mode.
                                var bnd = keyValuePair.Value.GetXBBindingByLayer(keyValuePair.Value.JumpToShift, false);
                                var shiftActivatorXBBinding = keyValuePair.Value.ShiftActivatorXBBinding;
                                // A shift activator that itself jumps to a layer has its jump set
                                // to -1 for this compile. The old value and the restore flag let
                                // the restore block put it back.
                                if (shiftActivatorXBBinding is { IsJumpToShiftPresent: true })
                                {
                                    shiftActivatorXBBinding.MacroCompilerActivatorBinding.JumpToShiftSave = shiftActivatorXBBinding.JumpToShift;
                                    shiftActivatorXBBinding.JumpToShift = -1;
                                    shiftActivatorXBBinding.MacroCompilerActivatorBinding.JumpToShiftRestore = true;
                                }

                                if (bnd != null)
                                {
                                    var hasRelease = bnd.ActivatorXBBindingDictionary.HasRelease;
                                    if (!hasRelease)
                                    {
                                        // When the target layer has no Release activator,
                                        // FillEmpty is called for it so the lookup below can
                                        // return one to carry the jump setting.
                                        bnd.ActivatorXBBindingDictionary.FillEmpty(ActivatorType.Release);
                                    }

                                    var releaseActivatorXBBinding = bnd.ActivatorXBBindingDictionary.TryGetValue(ActivatorType.Release);

                                    if (releaseActivatorXBBinding != null)
                                    {
                                        releaseActivatorXBBinding.MacroCompilerActivatorBinding.JumpToShiftSave = releaseActivatorXBBinding.JumpToShift;
                                        // The Release activator gets 0 here, not -1 as the shift
                                        // activator above does. Its previous value is kept in
                                        // JumpToShiftSave.
                                        releaseActivatorXBBinding.JumpToShift = 0;
                                        releaseActivatorXBBinding.MacroCompilerActivatorBinding.JumpToShiftRestore = true;
                                        // DeleteActivator records that the Release activator did
                                        // not exist before, so the restore step calls FillEmpty on
                                        // it again.
                                        releaseActivatorXBBinding.MacroCompilerActivatorBinding.DeleteActivator = !hasRelease;
                                    }
                                }
                            }
                        }
                    }

                    // With modeIndex above 0, every jumping activator of this button loses its
                    // jump. This button's own Release activator is created if missing and given
                    // JumpToShift 0.
                    if (modeIndex>0)
                    {
                        foreach (var keyValuePair in _binding.ActivatorXBBindingDictionary)
                        {
                            if (keyValuePair.Key != ActivatorType.Start && keyValuePair.Key != ActivatorType.Release
                                                                    && keyValuePair.Value != null && keyValuePair.Value.JumpToShift > 0)
                            {
                                // After this the activator's JumpToShift is -1, so the restore
                                // loop for modeIndex above 0 cannot filter on JumpToShift > 0. It
                                // picks activators by the JumpToShiftRestore flag instead.
                                keyValuePair.Value.MacroCompilerActivatorBinding.JumpToShiftSave = keyValuePair.Value.JumpToShift;
                                keyValuePair.Value.JumpToShift = -1;
                                keyValuePair.Value.MacroCompilerActivatorBinding.JumpToShiftRestore = true;
                            }
                        }

                        var hasRelease = _binding.ActivatorXBBindingDictionary.HasRelease;
                        if (!hasRelease)
                        {
                            _binding.ActivatorXBBindingDictionary.FillEmpty(ActivatorType.Release);
                        }

                        var releaseActivatorXBBinding = _binding.ActivatorXBBindingDictionary.TryGetValue(ActivatorType.Release);

                        if (releaseActivatorXBBinding != null)
                        {
                            releaseActivatorXBBinding.MacroCompilerActivatorBinding.JumpToShiftSave = releaseActivatorXBBinding.JumpToShift;
                            releaseActivatorXBBinding.JumpToShift = 0;
                            releaseActivatorXBBinding.MacroCompilerActivatorBinding.JumpToShiftRestore = true;
                            releaseActivatorXBBinding.MacroCompilerActivatorBinding.DeleteActivator = !hasRelease;
                        }
                    } 
                }
                // [END] 
                if (IsOnlySingleActivatorExist())
                {
                    // Process single activator
                    result = CompileOnlySingleActivator(configDataAnalyzer, ref controllerProfile, 
                        false, true, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, 
                        controllerTriggerRumbleMotorPresent, false, ref isCheatsExist, adjustedLicense, mouseData, 
                        keyboardData, maxDeflectionData, ref virtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature,
                        ref needAdvancedMappingFeature, ref needRadialMenuFeature, false,  isMask, isMaskItem, breakOnShiftChange, modeIndex, traceWriteTag, logText);
                }
                else if (_binding.IsAnyActivatorVirtualMappingPresent)
                {
                    // Process all activators
                    result = CompileAllActivators(configDataAnalyzer, ref controllerProfile, 
                        false, true, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent, 
                        controllerTriggerRumbleMotorPresent, false, ref isCheatsExist, adjustedLicense, mouseData, keyboardData,
                        maxDeflectionData, ref virtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, 
                        ref needRadialMenuFeature, false, isMask, isMaskItem, breakOnShiftChange, modeIndex, traceWriteTag, logText);
                }

                // [BEGIN] Restore original JumpToShift of Activators
                if (!licenseData.IsToggleFeatureUnlocked || !licenseData.IsTurboFeatureUnlocked)
                {
                    // This mirrors the preparation block above and runs whether or not a compile
                    // branch ran, so the bindings are restored even when result stays false.
                    if (modeIndex==0)
                    {
                        foreach (var keyValuePair in _binding.ActivatorXBBindingDictionary)
                        {
                            if (keyValuePair.Key != ActivatorType.Start && keyValuePair.Key != ActivatorType.Release
                                                                        && keyValuePair.Value != null && keyValuePair.Value.JumpToShift > 0)
                            {
                                var shiftActivatorXBBinding = keyValuePair.Value.ShiftActivatorXBBinding;
                                // Only shift activators marked during preparation are restored.
                                // Clearing the flag and resetting the saved value to -1 means a
                                // second pass leaves JumpToShift untouched.
                                if (shiftActivatorXBBinding is { MacroCompilerActivatorBinding: { JumpToShiftRestore: true } })
                                {
                                    shiftActivatorXBBinding.MacroCompilerActivatorBinding.JumpToShiftRestore = false;
                                    shiftActivatorXBBinding.JumpToShift = shiftActivatorXBBinding.MacroCompilerActivatorBinding.JumpToShiftSave;
                                    shiftActivatorXBBinding.MacroCompilerActivatorBinding.JumpToShiftSave = -1;
                                }

                                // In mode 0 the activator's own JumpToShift is never changed, so
                                // this lookup finds the same layer binding that was edited before
                                // compilation.
                                var bindingForLayer = keyValuePair.Value.GetXBBindingByLayer(keyValuePair.Value.JumpToShift, false);
                                if (bindingForLayer != null)
                                {
                                    var releaseActivatorXBBinding = bindingForLayer.ActivatorXBBindingDictionary.TryGetValue(ActivatorType.Release);
                                    if (releaseActivatorXBBinding is { MacroCompilerActivatorBinding: { JumpToShiftRestore: true } })
                                    {
                                        releaseActivatorXBBinding.MacroCompilerActivatorBinding.JumpToShiftRestore = false;
                                        releaseActivatorXBBinding.JumpToShift = releaseActivatorXBBinding.MacroCompilerActivatorBinding.JumpToShiftSave;
                                        releaseActivatorXBBinding.MacroCompilerActivatorBinding.JumpToShiftSave = -1;
                                    }

                                    var hasRelease = bindingForLayer.ActivatorXBBindingDictionary.HasRelease;
                                    if (hasRelease)
                                    {
                                        // The Release entry is indexed only after HasRelease
                                        // confirms that it exists.
                                        if (bindingForLayer.ActivatorXBBindingDictionary[ActivatorType.Release].MacroCompilerActivatorBinding.DeleteActivator)
                                        {
                                            bindingForLayer.ActivatorXBBindingDictionary.FillEmpty(ActivatorType.Release);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (modeIndex>0)
                    {
                        foreach (var keyValuePair in _binding.ActivatorXBBindingDictionary)
                        {
                            if (keyValuePair.Key != ActivatorType.Start && keyValuePair.Key != ActivatorType.Release)
                            {
                                // The null-conditional check skips null entries. Only activators
                                // flagged during preparation get their JumpToShift back.
                                if (keyValuePair.Value?.MacroCompilerActivatorBinding.JumpToShiftRestore == true)
                                {
                                    keyValuePair.Value.MacroCompilerActivatorBinding.JumpToShiftRestore = false;
                                    keyValuePair.Value.JumpToShift = keyValuePair.Value.MacroCompilerActivatorBinding.JumpToShiftSave;
                                    keyValuePair.Value.MacroCompilerActivatorBinding.JumpToShiftSave = -1;
                                }
                            }
                        }

                        var releaseActivatorXBBinding = _binding.ActivatorXBBindingDictionary.TryGetValue(ActivatorType.Release);
                        if (releaseActivatorXBBinding is { MacroCompilerActivatorBinding: { JumpToShiftRestore: true } })
                        {
                            releaseActivatorXBBinding.MacroCompilerActivatorBinding.JumpToShiftRestore = false;
                            releaseActivatorXBBinding.JumpToShift = releaseActivatorXBBinding.MacroCompilerActivatorBinding.JumpToShiftSave;
                            releaseActivatorXBBinding.MacroCompilerActivatorBinding.JumpToShiftSave = -1;
                        }

                        var hasRelease = _binding.ActivatorXBBindingDictionary.HasRelease;
                        if (hasRelease)
                        {
                            // A Release activator that FillEmpty added during preparation gets
                            // FillEmpty again here.
                            if (_binding.ActivatorXBBindingDictionary[ActivatorType.Release].MacroCompilerActivatorBinding.DeleteActivator)
                            {
                                _binding.ActivatorXBBindingDictionary.FillEmpty(ActivatorType.Release);
                            }
                        }
                    }
                }
                // [END] 

                return result;
            }

            /// <summary>
            /// Method for compiling a player-defined mapping for a stick assigned to mouse analog movement mode into macro bytes that can be recognized by a Director service application.
            /// </summary>
            /// <param name="controllerIndexBitmask">Controller index or bitmask which is necessary for certain mapping.</param>
            /// <param name="isTiltMode">True if gyroscope is assigned to Tilt mode.</param>
            /// <param name="deflectionPoints">Deflection points.</param>
            /// <param name="additionalStickNativeMode">Flag that indicates active ADDITIONAL STICK ACTIVE MODE.</param>
            /// <param name="performance">Auto or High mode.</param>
            /// <param name="mouseSensitivity">Mouse Sensitivity on a scale of 0 (less sensitive) to 9 (more sensitive).</param>
            /// <param name="wheelDeflection">Wheel Mouse Deflection on a scale of 1(shortest) to 25(longest).</param>
            /// <param name="traceWriteTag">Tag for logging.</param>
            /// <param name="logText">Description for logging.</param>
            /// <param name="curve">Stick curve.</param>
            /// <param name="modeIndex"></param>
            /// <param name="rotation">Rotation.</param>
            /// <returns>true - if the binding has been successfully compiled. false if the binding failed to compile.</returns>
            public bool CompileStickMouse(ushort controllerIndexBitmask, bool isTiltMode, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints,
                                          bool additionalStickNativeMode, Performance performance, byte mouseSensitivity = 4, byte wheelDeflection = 13, 
                                          string traceWriteTag = "", string logText = "", REWASD_CURVE_TYPE curve = REWASD_CURVE_TYPE.XBEliteCurveLinear, byte modeIndex = 0, short rotation = 0)
            {
                var outputBytesPress = new List<byte[]>();
                var outputBytesRelease = new List<byte[]>();

                // Previous output is cleared first. After this method both buffers are always
                // non-null, though they may be empty arrays.
                if (IsCompiledPressMacroBytesNotNull)
                {
                    _compiledPressMacroBytes = null;
                }

                if (IsCompiledReleaseMacroBytesNotNull)
                {
                    _compiledReleaseMacroBytes = null;
                }

                // Trace lines are written only when a tag is given, and they describe only the
                // single activator.
                if (!string.IsNullOrEmpty(traceWriteTag))
                {
                    var tag = $"Mapping";
                    tag += $"   -> ";
                    tag += Equals(_binding.RemapedTo, GamepadButtonDescription.Unmapped) ? "[Unmapped] " : "";
                    tag += "Single:";
                    tag += _binding.SingleActivator.IsOneKeyVirtualMappingPresent ? $" (0x{_binding.SingleActivator.MappedKeyBytes:X2} - {_binding.SingleActivator.MappedKey.Description})" : "";
                    Tracer.TraceWriteTag(traceWriteTag, logText);
                    Tracer.TraceWriteTag(traceWriteTag, $"                                                 {tag}");
                }

                // Bytes are collected whatever mouseResult is, so callers must check the return
                // value before using the buffers.
                var mouseResult = _binding.SingleActivator.MacroCompilerActivatorBinding.CompileMouseAnalog(controllerIndexBitmask, isTiltMode, ref deflectionPoints,
                    additionalStickNativeMode, performance, mouseSensitivity, wheelDeflection, curve, modeIndex, rotation);

                if (_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes != null)
                {
                    outputBytesPress.Add(_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes);
                }

                if (_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledReleaseMacroBytes != null)
                {
                    outputBytesRelease.Add(_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledReleaseMacroBytes);
                }

                // ToArray builds a new array, so the stored buffer is never the activator's own
                // array. With no bytes it is an empty array, not null.
                _compiledPressMacroBytes = outputBytesPress.SelectMany(bytes => bytes).ToArray();

                _compiledReleaseMacroBytes = outputBytesRelease.SelectMany(bytes => bytes).ToArray();

                return mouseResult;
            }

            // for keyboard->stick mapping
            public bool CompileStickKeyboard(ushort controllerIndexBitmask, bool isTiltMode, KeyboardData keyboardData, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints,
                                          string traceWriteTag = "", string logText = "", byte modeIndex = 0)
            {
                var outputBytesPress = new List<byte[]>();
                var outputBytesRelease = new List<byte[]>();

                if (IsCompiledPressMacroBytesNotNull)
                {
                    _compiledPressMacroBytes = null;
                }

                if (IsCompiledReleaseMacroBytesNotNull)
                {
                    _compiledReleaseMacroBytes = null;
                }

                if (!string.IsNullOrEmpty(traceWriteTag))
                {
                    var tag = $"Mapping";
                    tag += $"   -> ";
                    tag += Equals(_binding.RemapedTo, GamepadButtonDescription.Unmapped) ? "[Unmapped] " : "";
                    tag += "Single:";
                    tag += _binding.SingleActivator.IsOneKeyVirtualMappingPresent ? $" (0x{_binding.SingleActivator.MappedKeyBytes:X2} - {_binding.SingleActivator.MappedKey.Description})" : "";
                    Tracer.TraceWriteTag(traceWriteTag, logText);
                    Tracer.TraceWriteTag(traceWriteTag, $"                                                 {tag}");
                }

                // As with the mouse path, the activator's bytes are copied even when kbdResult is
                // false.
                var kbdResult = _binding.SingleActivator.MacroCompilerActivatorBinding.CompileKeyboardAnalog(controllerIndexBitmask, isTiltMode, keyboardData, ref deflectionPoints, modeIndex);

                if (_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes != null)
                {
                    outputBytesPress.Add(_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes);
                }

                if (_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledReleaseMacroBytes != null)
                {
                    outputBytesRelease.Add(_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledReleaseMacroBytes);
                }

                _compiledPressMacroBytes = outputBytesPress.SelectMany(bytes => bytes).ToArray();

                _compiledReleaseMacroBytes = outputBytesRelease.SelectMany(bytes => bytes).ToArray();

                return kbdResult;
            }

            /// <summary>
            /// Method for compiling stick direction to virtual device stick direction (for non-XInput hid ds4 devices) into macro bytes that can be recognized by a Director service application
            /// </summary>
            /// <param name="configDataAnalyzer">Configuration data analyzer class from MacroCompiler module.</param>
            /// <param name="controllerIndexBitmask">Controller index or bitmask which is necessary for certain mapping.</param>
            /// <param name="isTiltMode">True if gyroscope is assigned to Tilt mode.</param>
            /// <param name="deflectionPoints">Deflection points.</param>
            /// <param name="additionalStickNativeMode">Flag that indicates active ADDITIONAL STICK ACTIVE MODE.</param>
            /// <param name="traceWriteTag">Tag for logging.</param>
            /// <param name="logText">Description for logging.</param>
            /// <param name="modeIndex"></param>
            /// <returns>true - if the binding has been successfully compiled. false if the binding failed to compile.</returns>
            public bool CompileStickDirectionToVirtualDirection(ConfigDataAnalyzer configDataAnalyzer, ushort controllerIndexBitmask, bool isTiltMode, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints,
                bool additionalStickNativeMode, string traceWriteTag = "", string logText = "", byte modeIndex = 0)
            {
                var outputBytesPress = new List<byte[]>();
                var outputBytesRelease = new List<byte[]>();

                if (IsCompiledPressMacroBytesNotNull)
                {
                    _compiledPressMacroBytes = null;
                }

                if (IsCompiledReleaseMacroBytesNotNull)
                {
                    _compiledReleaseMacroBytes = null;
                }

                if (!string.IsNullOrEmpty(traceWriteTag))
                {
                    var tag = $"Mapping";
                    tag += $"   -> ";
                    tag += Equals(_binding.RemapedTo, GamepadButtonDescription.Unmapped) ? "[Unmapped] " : "";
                    tag += "Single:";
                    tag += _binding.SingleActivator.IsOneKeyVirtualMappingPresent ? $" (0x{_binding.SingleActivator.MappedKeyBytes:X2} - {_binding.SingleActivator.MappedKey.Description})" : "";
                    Tracer.TraceWriteTag(traceWriteTag, logText);
                    Tracer.TraceWriteTag(traceWriteTag, $"                                                 {tag}");
                }
                // As with the mouse path, the activator's bytes are copied even when
                // stickDirResult is false.
                var stickDirResult = _binding.SingleActivator.MacroCompilerActivatorBinding.CompileStickDirectionToVirtualDirection(configDataAnalyzer, controllerIndexBitmask, isTiltMode, ref deflectionPoints,
                    additionalStickNativeMode, modeIndex);

                if (_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes != null)
                {
                    outputBytesPress.Add(_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes);
                }

                if (_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledReleaseMacroBytes != null)
                {
                    outputBytesRelease.Add(_binding.SingleActivator.MacroCompilerActivatorBinding.ActivatorCompiledReleaseMacroBytes);
                }

                _compiledPressMacroBytes = outputBytesPress.SelectMany(bytes => bytes).ToArray();

                _compiledReleaseMacroBytes = outputBytesRelease.SelectMany(bytes => bytes).ToArray();

                return stickDirResult;
            }

            #endregion

            #region Private methods

            /// <summary>
            /// Method for compiling a player-defined mapping for a custom activator.
            /// </summary>
            /// <param name="configDataAnalyzer">Configuration data analyzer class from MacroCompiler module.</param>
            /// <param name="controllerProfile">The link on the service agreement with the settings of the physical controller.</param>
            /// <param name="onlyJumpToLayer">Flag that indicates only jump to another layer shall be included in compilation if set otherwise shall not be included.</param>
            /// <param name="activator">Activator.</param>
            /// <param name="maskItemConditions">List of conditions for using masks.</param>
            /// <param name="controllerTypeList">List of controller types from different layers for using masks.</param>
            /// <param name="controllerBitmaskList">List of controller indexes from different layers for using masks.</param>
            /// <param name="controllerAnalogTriggersPresent">Does the controller have analogue triggers.</param>
            /// <param name="controllerTriggerRumbleMotorPresent">Does the controller have rumble.</param>
            /// <param name="joyconPair"></param>
            /// <param name="isCheatsExist">A cheat is equivalent to a bit shift</param>
            /// <param name="licenseData">License data.</param>
            /// <param name="mouseData">Mouse settings data.</param>
            /// <param name="keyboardData">Keyboard settings data.</param>
            /// <param name="maxDeflectionData">Maximum deflections.</param>
            /// <param name="virtualDeviceSettings">Virtual device settings.</param>
            /// <param name="needMacroFeature">Need macro functionality if set otherwise macro functionality not need.</param>
            /// <param name="needRapidFireFeature">Need rapid fire functionality if set otherwise rapid fire functionality not need.</param>
            /// <param name="needAdvancedMappingFeature">Need advanced mapping functionality if set otherwise advanced mapping functionality not need.</param>
            /// <param name="needRadialMenuFeature">Need radial menu functionality if set otherwise radial menu functionality not need.</param>
            /// <param name="additionalStickNativeMode">Flag that indicates active ADDITIONAL STICK ACTIVE MODE.</param>
            /// <param name="isMask">Flag for mask processing.</param>
            /// <param name="isMaskItem">Flag for mask item processing.</param>
            /// <param name="breakOnShiftChange">Flag for breaking on shift change.</param>
            /// <param name="modeIndex"></param>
            /// <param name="traceWriteTag">Tag for logging.</param>
            /// <param name="logText">Description for logging.</param>
            /// <param name="activatorName">Activator name for logging.</param>
            /// <returns>true - if the activator has been successfully compiled. false if the activator failed to compile.</returns>
            private bool CompileCustomActivator(ConfigDataAnalyzer configDataAnalyzer, ref REWASD_CONTROLLER_PROFILE controllerProfile, bool onlyJumpToLayer, ActivatorXBBinding activator,
                ref List<MaskItemConditionCompiler> maskItemConditions, ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, bool controllerAnalogTriggersPresent,
                bool controllerTriggerRumbleMotorPresent, bool joyconPair, ref bool isCheatsExist, LicenseData licenseData, MouseData mouseData, KeyboardData keyboardData, MaxDeflectionData maxDeflectionData, ref VirtualDeviceSettings virtualDeviceSettings,
                ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, ref bool needRadialMenuFeature, bool additionalStickNativeMode, bool isMask = false, bool isMaskItem = false, bool breakOnShiftChange = false, byte modeIndex = 0, string traceWriteTag = "", string logText = "", string activatorName = "")
            {
                // Unlike the public methods, this does not null the buffers first. It always
                // overwrites both at the end.
                var outputBytesPress = new List<byte[]>();
                var outputBytesRelease = new List<byte[]>();

                if (!string.IsNullOrEmpty(traceWriteTag))
                {
                    var tag = $"Mapping";
                    // Log text containing "[hidden" labels the entry AutoMap and uses blank
                    // padding instead of the arrow.
                    if (logText.Contains("[hidden")) 
                        tag = $"AutoMap";
                    tag += logText.Contains("[hidden") ? $"      " : $"   -> ";
                    // Mask entries never get the Unmapped marker.
                    if (!isMask)
                        tag += Equals(_binding.RemapedTo, GamepadButtonDescription.Unmapped) ? "[Unmapped] " : "";
                    tag += activatorName;
                    tag += ":";
                    // NoInheritance is logged as "Do not inherit" instead of a key code.
                    if (Equals(activator.MappedKey, KeyScanCodeV2.NoInheritance))
                    {
                        tag += " Do not inherit";
                    }
                    else
                    {
                        tag += activator.IsOneKeyVirtualMappingPresent ? $" (0x{activator.MappedKeyBytes:X2} - {activator.MappedKey.Description})" : "";
                    }

                    tag += activator.IsMacroMapping ? " Macro" : "";
                    tag += activator.turboFlagForCompiler ? " Turbo" : "";
                    tag += activator.toggleFlagForCompiler ? " Toggle" : "";
                    tag += activator.IsRumble ? " Rumble" : "";
                    Tracer.TraceWriteTag(traceWriteTag, logText);
                    Tracer.TraceWriteTag(traceWriteTag, $"                                                 {tag}");
                }

                // licenseData is passed for both license arguments. _binding.FeatureFlags is
                // passed by reference, so compiling this activator can update the binding's flags.
                var activatorResult = activator.MacroCompilerActivatorBinding.CompileActivator(configDataAnalyzer, ref controllerProfile, false, onlyJumpToLayer,
                    ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, controllerAnalogTriggersPresent,
                    controllerTriggerRumbleMotorPresent, joyconPair, ref isCheatsExist, licenseData, licenseData, mouseData, keyboardData, maxDeflectionData, 
                    ref virtualDeviceSettings, ref _binding.FeatureFlags, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, 
                    ref needRadialMenuFeature,  additionalStickNativeMode, breakOnShiftChange, modeIndex, true, isMask, isMaskItem);

                // Release activators start as one-key candidates.
                var isOneKey = activator.IsReleaseActivator;

                // START 4.4.10542
                if (activator.IsStartActivator && activator.IsOneKeyVirtualMappingPresent && !activator.turboFlagForCompiler)
                {
                    // A Start activator that maps to a single virtual key without turbo also
                    // becomes one-key. Keys in the touchpad, mouse analog, stick and gyro tilt
                    // categories are the exception and keep the press/release macro path.
                    if (activator.MappedKey is KeyScanCodeV2 pcKeyScanCode 
                        && pcKeyScanCode.PCKeyCategory != PCKeyCategory.GamepadTouchpad
                        && pcKeyScanCode.PCKeyCategory != PCKeyCategory.MouseAnalog
                        && pcKeyScanCode.PCKeyCategory != PCKeyCategory.GamepadStick 
                        && pcKeyScanCode.PCKeyCategory != PCKeyCategory.GamepadGyroTilt
                        )
                        isOneKey = true;
                }

                // Without compiled one-key bytes the macro path is used, whatever the checks above
                // decided.
                if (!activator.MacroCompilerActivatorBinding.IsActivatorCompiledOneKeyMappingBytesNotNull )
                {
                    isOneKey = false;
                }

                if (isOneKey)
                {
                    // For example, 3 one-key bytes give a 4-byte press buffer (the 3 bytes, then
                    // 0) and a 1-byte release buffer holding 0.
                    outputBytesPress.Add(activator.MacroCompilerActivatorBinding.ActivatorCompiledOneKeyMappingBytes);
                    outputBytesPress.Add(new byte[]{0});
                    outputBytesRelease.Add(new byte[]{0});
                }
                else
                {
                    // Null macro arrays are skipped, so a missing side ends up as an empty array.
                    if (activator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes != null)
                    {
                        outputBytesPress.Add(activator.MacroCompilerActivatorBinding.ActivatorCompiledPressMacroBytes);
                    }

                    if (activator.MacroCompilerActivatorBinding.ActivatorCompiledReleaseMacroBytes != null)
                    {
                        outputBytesRelease.Add(activator.MacroCompilerActivatorBinding.ActivatorCompiledReleaseMacroBytes);
                    }
                }

                _compiledPressMacroBytes = outputBytesPress.SelectMany(bytes => bytes).ToArray();

                _compiledReleaseMacroBytes = outputBytesRelease.SelectMany(bytes => bytes).ToArray();

                return activatorResult;
            }

            #endregion
        }
    }
}
