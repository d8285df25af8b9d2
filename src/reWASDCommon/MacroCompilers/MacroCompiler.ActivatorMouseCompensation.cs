/*
 * Builds byte-coded macro programs for an activator and keeps state for a button binding. The
 * activator code turns stick compensation percentages into one byte block per nonzero stick axis.
 * It also compiles mouse analog or digital mappings: it clamps the settings, turns the mapped key
 * byte into a mouse code and passes them to virtual mouse templates. CompileMouseAnalog clears the
 * activator's cached byte arrays before it stores new press and release bytes, so afterwards they
 * reflect only that call. The button binding code holds counters that start at -1 and the compiled
 * press and release arrays, and checks which activators have virtual mappings and whether a
 * compiled macro is a single control byte.
 */
using BelsaZo;
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.CommonModel.Mapping;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using reWASDCommon.Infrastructure.Enums;
using JalraLia.NET.Common;
using static reWASDCommon.MacroCompilers.MacroCompiler.MacroCompilerButtonBinding;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        public partial class MacroCompilerActivatorBinding
        {
            #region Methods

            #region CompileCompensationInternal

            /// <summary>
            /// Returns null for a zero percentage. Otherwise it returns a byte block that drives
            /// one virtual stick axis by a share of full deflection. When both locked relative-axis
            /// variables exist, extra commands on those variables are placed before and after that
            /// block.
            /// </summary>
            byte[] CompileCompensationInternal(GamepadButton button, int percentage)
            {
                if (percentage == 0)
                {
                    return null;
                }

                List<byte[]> bytes = new List<byte[]>();

                // For a negative percentage the button is replaced by the result of
                // RevertStickAxis, and the percentage keeps its sign. For -50 the axis is reverted
                // and stickPlungerValue becomes 32767 * -50 / 100 = -16383.
                if (percentage < 0)
                {
                    button = button.RevertStickAxis();
                }
                var virtualButton = GetVirtualGlobalAnalogEnum(button, false);
                // Integer scaling of the full 16-bit stick range: 100 gives 32767, and 50 gives
                // 16383 (16383.5 truncated). Values above 100 give more than 32767.
                var stickPlungerValue = 32767 * percentage / 100;

                // Each lookup feeds the next one: the virtual button gives the global
                // relative-axis variable, that gives the global locked variable, and that gives
                // the local locked variable.
                var globalRelativeAxis = GetVarGlobalVirtualStickRelativeAxis(virtualButton);
                var globalLockedRelativeAxis = GetVarGlobalLockedVirtualRelativeAxis(globalRelativeAxis);
                var localLockedRelativeAxis = GetVarLocalLockedVirtualRelativeAxis(globalLockedRelativeAxis);
                // A zero from either locked lookup counts as no variable, so the extra commands
                // before and after the stick bytes are emitted only when both are nonzero.
                bool collectCompensationDataExist = globalLockedRelativeAxis != 0 && localLockedRelativeAxis != 0;

                if (collectCompensationDataExist)
                {
                    List<byte[]> start = new List<byte[]>();
                    start.Add(SetVarGlobalToLocal(globalLockedRelativeAxis, localLockedRelativeAxis, 8));
                    start.Add(new byte[] { 0xAE, localLockedRelativeAxis, 0x00, 0x00, 0x06, 0x00, 0x14, 0x01, 0x00 });


                    // skip is the same list as start, not a copy, so the Add calls below also grow
                    // start.
                    var skip = start;

                    // Total byte length of the two entries already in the list, measured before
                    // the three-byte command is appended.
                    var rangeSize = XBUtils.GetListRangeElementsTotalSize(ref skip, 0, skip.Count);

                    // The operand equals minus the sum of the bytes before it and the command's
                    // own three bytes. For example, a 20-byte prefix gives x = -23, which is
                    // encoded little-endian in two's complement as 0xE9, 0xFF.
                    int x = 0 - (rangeSize + 3);
                    var skipLowByte = (byte)(x & 0xFF);
                    var skipHighByte = (byte)((x >> 8) & 0xFF);

                    var rangeSkip = new byte[] { 0x06, skipLowByte, skipHighByte };

                    skip.Add(rangeSkip);

                    // The set-true command comes right after the three-byte command. A matching
                    // set-false is added after the stick bytes, so the stick movement sits between
                    // the two.
                    skip.Add(SetVarGlobalTrue(globalLockedRelativeAxis, localLockedRelativeAxis));

                    bytes.Add(skip.SelectMany(x => x).ToArray());
                }

                // The last argument is true only when the activator's controller button is a
                // gamepad button for which IsMouseZone holds.
                bytes.Add(CompileVirtualGamepadStickRelativeDirection(
                    virtualButton,
                    stickPlungerValue,
                    true,
                    false,
                    _activator.ControllerButton.IsGamepad && _activator.ControllerButton.GamepadButton.IsMouseZone()));

                if (collectCompensationDataExist)
                {
                    bytes.Add(SetVarGlobalFalse(globalLockedRelativeAxis, localLockedRelativeAxis));
                }


                // Joins the optional prefix block, the stick bytes and the optional set-false
                // bytes into one array, in that order.
                return bytes.SelectMany(x => x).ToArray();
            }

            #endregion

            #region CompileCompensation

            /// <summary>
            /// Adds one block per nonzero compensation axis to resultPressMacro, in the order left
            /// X, left Y, right X, right Y. It adds nothing when the compensation is null or the
            /// advanced mapping feature is locked.
            /// </summary>
            void CompileCompensation(ref MacroGamepadStickCompensation macroGamepadStickCompensation, int repeatCount, ref List<byte[]> resultPressMacro, bool isAdvancedMappingFeatureUnlocked)
            {
                if (macroGamepadStickCompensation == null || !isAdvancedMappingFeatureUnlocked)
                {
                    return;
                }

                if (macroGamepadStickCompensation.LeftStickX != 0)
                {
                    // A repeat count above 1 multiplies the percentage, so LeftStickX 10 with
                    // repeatCount 3 becomes 30. Counts of 1 or less leave it unchanged.
                    var val = repeatCount > 1 ? macroGamepadStickCompensation.LeftStickX * repeatCount : macroGamepadStickCompensation.LeftStickX;
                    // X axes are compiled against the RIGHT button and Y axes against the UP
                    // button. Negative values are handled by the sign check in
                    // CompileCompensationInternal.
                    var bytes = CompileCompensationInternal(GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, val);
                    // The null-conditional check skips both null results and empty arrays.
                    if (bytes?.Length > 0)
                    {
                        resultPressMacro.Add(bytes);
                    }
                }

                if (macroGamepadStickCompensation.LeftStickY != 0)
                {
                    var val = repeatCount > 1 ? macroGamepadStickCompensation.LeftStickY * repeatCount : macroGamepadStickCompensation.LeftStickY;
                    var bytes = CompileCompensationInternal(GamepadButton.BTN_LEFT_THUMBSTICK_UP, val);
                    if (bytes?.Length > 0)
                    {
                        resultPressMacro.Add(bytes);
                    }
                }

                if (macroGamepadStickCompensation.RightStickX != 0)
                {
                    var val = repeatCount > 1 ? macroGamepadStickCompensation.RightStickX * repeatCount : macroGamepadStickCompensation.RightStickX;
                    var bytes = CompileCompensationInternal(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, val);
                    if (bytes?.Length > 0)
                    {
                        resultPressMacro.Add(bytes);
                    }
                }

                if (macroGamepadStickCompensation.RightStickY != 0)
                {
                    var val = repeatCount > 1 ? macroGamepadStickCompensation.RightStickY * repeatCount : macroGamepadStickCompensation.RightStickY;
                    var bytes = CompileCompensationInternal(GamepadButton.BTN_RIGHT_THUMBSTICK_UP, val);
                    if (bytes?.Length > 0)
                    {
                        resultPressMacro.Add(bytes);
                    }
                }
            }

            #endregion

            #region CompileMouseAnalog
            /// <summary>
            /// Returns false, with the cached bytes left untouched, when the activator has a macro
            /// sequence or its mapped key is not a mouse analog key. Otherwise it clears all four
            /// cached arrays, stores the new press bytes with a one-byte
            /// STOP_PRESS_MACRO_RESET_AND_RET release, and returns true.
            /// </summary>
            public bool CompileMouseAnalog(ushort controllerIndexBitmask, bool isTiltMode, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, bool additionalStickNativeMode, Performance performance,
                byte mouseSensitivity = 0x04, byte wheelDeflection = 0x0D, REWASD_CURVE_TYPE curve = REWASD_CURVE_TYPE.XBEliteCurveParabolic, byte modeIndex = 0, Int16 rotation = 0)
            {
                if (_activator.MacroSequence.Count != 0 || !KeyScanCodeV2.IsMappedKeyByteMouseAnalog(_activator.MappedKeyBytes))
                {

                    return false;
                }

                List<byte[]> resultPressMacro = new List<byte[]>();
                List<byte[]> resultReleaseMacro = new List<byte[]>();

                byte[] releaseMacro = new byte[] { (byte)MacroCommandType.STOP_PRESS_MACRO_RESET_AND_RET };

                #region RESET ALL COMPILED DATA

                if (IsActivatorCompiledPressMacroBytesNotNull)
                {
                    _activatorCompiledPressMacroBytes = null;
                }

                if (IsActivatorCompiledReleaseMacroBytesNotNull)
                {
                    _activatorCompiledReleaseMacroBytes = null;
                }

                if (IsActivatorCompiledOneKeyMappingBytesNotNull)
                {
                    _activatorCompiledOneKeyMappingBytes = null;
                }

                if (IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
                {
                    _activatorCompiledResetHoldJumpToLayerMappingBytes = null;
                }
                #endregion

                // If no bytes come back, the press and release arrays become empty rather than
                // null and the method still returns true. The one-key and jump-to-layer arrays
                // stay null.
                var bytes = CompileMouseAnalogBytes(controllerIndexBitmask, isTiltMode, ref deflectionPoints, additionalStickNativeMode, performance, mouseSensitivity, wheelDeflection, curve, modeIndex, rotation);
                if (bytes != null)
                {
                    resultPressMacro.Add(bytes);
                    resultReleaseMacro.Add(releaseMacro);
                }

                _activatorCompiledPressMacroBytes = resultPressMacro.SelectMany(bytes => bytes).ToArray();
                _activatorCompiledReleaseMacroBytes = resultReleaseMacro.SelectMany(bytes => bytes).ToArray();

                return true;
            }
            #endregion

            #region CompileMouseAnalogBytes
            /// <summary>
            /// Repeats the guard from CompileMouseAnalog, so a direct call for an activator without
            /// a mouse analog key returns null.
            /// </summary>
            byte[] CompileMouseAnalogBytes(ushort controllerIndexBitmask, bool isTiltMode, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, bool additionalStickNativeMode, Performance performance,
                byte mouseSensitivity = 0x04, byte wheelDeflection = 0x0D, REWASD_CURVE_TYPE curve = REWASD_CURVE_TYPE.XBEliteCurveParabolic, byte modeIndex = 0, Int16 rotation = 0)
            {
                if (_activator.MacroSequence.Count != 0 || !KeyScanCodeV2.IsMappedKeyByteMouseAnalog(_activator.MappedKeyBytes))
                {
                    return null;
                }

                // A sensitivity of 0 falls back to the default 4, and values above 100 are capped
                // at 100. The wheel deflection is passed on without clamping.
                if (mouseSensitivity == 0)
                {
                    mouseSensitivity = 0x04;
                }

                if (mouseSensitivity > 100)
                {
                    mouseSensitivity = 100;
                }

                // Offsets the mapped key byte so that 0xF0 becomes 66 (0x42) and 0xF4 becomes 70
                // (0x46). The cast keeps only the low byte.
                var mappedKeyMouse = (byte)(_activator.MappedKeyBytes - 0xF0 + 66);

                // Codes of 0x46 or above pass the wheel deflection to the template, and lower
                // codes pass the sensitivity.
                var xs = mappedKeyMouse >= 0x46 ? wheelDeflection : mouseSensitivity;

                byte[] macroBytes = null;

                // Gyro tilt directions outside tilt mode take the gyro path, which receives no
                // curve, rotation or native-mode flag. Every other case goes through the analog
                // template.
                if (_activator.GamepadButton.IsAnyGyroTiltDirection() && !isTiltMode)
                {
                    macroBytes = GyroVirtualMouseDirection(controllerIndexBitmask, ref deflectionPoints, _activator.GamepadButton, xs, mappedKeyMouse, performance, modeIndex);
                }
                else
                {
                    macroBytes = MacroCompilerVirtualMouse.VirtualMouseMacroAnalogTemplate(controllerIndexBitmask, isTiltMode, ref deflectionPoints, _activator.GamepadButton, xs, mappedKeyMouse, (byte)curve, modeIndex, additionalStickNativeMode, rotation);
                }

                return macroBytes;
            }

            #endregion

            #region CompileMouseDigitalBytes
            /// <summary>
            /// Same guard as the analog path, but it clamps more settings. It builds a digital
            /// virtual mouse template that also receives the mask, controller type and bitmask
            /// lists by reference.
            /// </summary>
            byte[] CompileMouseDigitalBytes(ref List<MaskItemConditionCompiler> maskItemConditions, ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList,
                byte mouseSensitivity = 0x04, byte mouseDeflection = 0x08, byte mouseAcceleration = 0x08, byte wheelDeflection = 0x0D, REWASD_CURVE_TYPE curve = REWASD_CURVE_TYPE.XBEliteCurveParabolic)
            {
                if (_activator.MacroSequence.Count != 0 || !KeyScanCodeV2.IsMappedKeyByteMouseAnalog(_activator.MappedKeyBytes))
                {
                    return null;
                }

                if (mouseSensitivity == 0)
                {
                    mouseSensitivity = 0x04;
                }

                if (mouseSensitivity > 100)
                {
                    mouseSensitivity = 100;
                }

                // Wheel keys always use sensitivity 4, which overrides both the caller's value and
                // the clamp above.
                if (KeyScanCodeV2.IsMappedKeyByteMouseWheel(_activator.MappedKeyBytes))
                {
                    mouseSensitivity = 4;
                }

                // Deflections of 0 fall back to their defaults (8 for mouse, 13 for wheel), and
                // both are capped at 16. Acceleration has no fallback, so 0 stays 0, and it is
                // only capped at 16.
                if (mouseDeflection == 0)
                {
                    mouseDeflection = 0x08;
                }

                if (mouseDeflection > 16)
                {
                    mouseDeflection = 16;
                }

                if (wheelDeflection == 0)
                {
                    wheelDeflection = 0x0D;
                }

                if (wheelDeflection > 16)
                {
                    wheelDeflection = 16;
                }

                if (mouseAcceleration > 16)
                {
                    mouseAcceleration = 16;
                }

                var mappedKeyMouse = (byte)(_activator.MappedKeyBytes - 0xF0 + 66);

                // Multiplying by 8 keeps the value within a byte: the cap of 16 gives 128, the
                // wheel default 13 gives 104 and the mouse default 8 gives 64. This choice tests
                // IsMappedKeyByteMouseWheel, while the acceleration and the final flag below test
                // mappedKeyMouse >= 0x46.
                var xs = KeyScanCodeV2.IsMappedKeyByteMouseWheel(_activator.MappedKeyBytes) ?
                           (byte)(wheelDeflection * 8) :
                           (byte)(mouseDeflection * 8);

                var macroBytes = MacroCompilerVirtualMouse.VirtualMouseMacroDigitalTemplate(
                                                                        ref maskItemConditions,
                                                                        ref controllerTypeList,
                                                                        ref controllerBitmaskList,
                                                                        mappedKeyMouse,
                                                                        xs,
                                                                        mouseSensitivity,
                                                                        mappedKeyMouse >= 0x46 ? (byte)0 : mouseAcceleration, // Don't use virtual mouse acceleration for scrolling
                                                                        (byte)curve,
                                                                        (byte)(mappedKeyMouse >= 0x46 ? 1 : 0),
                                                                        CalculateMouseDeltaOffset);

                return macroBytes;
            }
            #endregion

            #endregion
        }

        public partial class MacroCompilerButtonBinding
        {
            #region Fields

            /// <summary>
            /// The binding whose activators the helper checks below inspect. It is set only by the
            /// constructor.
            /// </summary>
            XBBinding _binding;

            /// <summary>
            /// Every counter starts at -1. The class only stores them, and their public properties
            /// read and write them without any checks.
            /// </summary>
            int _macroCounter = -1;

            int _macroCounterStartActivator = -1;

            int _macroCounterReleaseActivator = -1;

            int _zeroRumbleCounter = -1;

            int _jmpToLayerCounter = -1;

            int _lockMappingCounter = -1;

            int _compileGamepadButtonToVirtualGamepadCounter = -1;

            /// <summary>
            /// The IsCompiled...NotNull properties treat null and empty arrays alike. The IsMacro
            /// checks read Length directly, so they need a non-null array.
            /// </summary>
            byte[] _compiledPressMacroBytes;

            byte[] _compiledReleaseMacroBytes;

            #endregion

            #region Constants

            /// <summary>
            /// Press and release checks share the same byte pair 0x06 and 0x07, while counter
            /// checks use 0x04 and 0x05.
            /// </summary>
            const int CHECK_PRESS_TIME_LOW_BYTE = 0x06;
            const int CHECK_PRESS_TIME_HIGH_BYTE = 0x07;

            const int CHECK_RELEASE_TIME_LOW_BYTE = 0x06;
            const int CHECK_RELEASE_TIME_HIGH_BYTE = 0x07;

            const int COUNTER_CHECK_LOW_BYTE = 0x04;
            const int COUNTER_CHECK_HIGH_BYTE = 0x05;

            #endregion

            #region Properties

            public int MacroCounter
            {
                get => _macroCounter;
                set => _macroCounter = value;
            }

            public int MacroCounterStartActivator
            {
                get => _macroCounterStartActivator;
                set => _macroCounterStartActivator = value;
            }

            public int MacroCounterReleaseActivator
            {
                get => _macroCounterReleaseActivator;
                set => _macroCounterReleaseActivator = value;
            }

            public int ZeroRumbleCounter
            {
                get => _zeroRumbleCounter;
                set => _zeroRumbleCounter = value;
            }

            public int JumpToLayerCounter
            {
                get => _jmpToLayerCounter;
                set => _jmpToLayerCounter = value;
            }

            public int LockMappingCounter
            {
                get => _lockMappingCounter;
                set => _lockMappingCounter = value;
            }

            public int CompileGamepadButtonToVirtualGamepadCounter
            {
                get => _compileGamepadButtonToVirtualGamepadCounter;
                set => _compileGamepadButtonToVirtualGamepadCounter = value;
            }

            internal byte[] CompiledPressMacroBytes => _compiledPressMacroBytes;

            internal byte[] CompiledReleaseMacroBytes => _compiledReleaseMacroBytes;

            /// <summary>
            /// True only when the array is non-null and also has at least one byte, so an empty
            /// array gives false too.
            /// </summary>
            public bool IsCompiledPressMacroBytesNotNull
            {
                get
                {
                    var pressMcroBytes = CompiledPressMacroBytes;
                    return pressMcroBytes != null && pressMcroBytes.Length > 0;
                }
            }

            public bool IsCompiledReleaseMacroBytesNotNull
            {
                get
                {
                    var releaseMcroBytes = CompiledReleaseMacroBytes;
                    return releaseMcroBytes != null && releaseMcroBytes.Length > 0;
                }
            }

            /// <summary>
            /// Each get-only property is initialised once per instance, so every read returns the
            /// same one-byte array. Changing an element would change it for all later reads.
            /// </summary>
            byte[] CommandRet { get; } = new byte[] { (byte)MacroCommandType.RETURN };
            byte[] CommandResetAndRet { get; } = new byte[] { (byte)MacroCommandType.RESET_AND_RET };
            byte[] CommandStopPressMacro { get; } = new byte[] { (byte)MacroCommandType.STOP_PRESS_MACRO };
            byte[] CommandStopReleaseMacro { get; } = new byte[] { (byte)MacroCommandType.STOP_RELEASE_MACRO };
            #endregion


            /// <summary>
            /// Stores the binding and sets every counter back to -1.
            /// </summary>
            public MacroCompilerButtonBinding(XBBinding controllerButtonBinding)
            {
                _binding = controllerButtonBinding;

                _macroCounter = -1;
                _macroCounterStartActivator = -1;
                _macroCounterReleaseActivator = -1;
                _zeroRumbleCounter = -1;
                _lockMappingCounter = -1;
                _jmpToLayerCounter = -1;
                _compileGamepadButtonToVirtualGamepadCounter = -1;
            }

            /// <summary>
            /// True only when the single activator has a virtual mapping and none of long, double,
            /// triple, start or release does. A null activator counts as having none, because ?.
            /// yields null and null != true.
            /// </summary>
            bool IsOnlySingleActivatorExist()
            {
                if (_binding.SingleActivator?.IsVirtualMappingPresent == true)
                {
                    if (_binding.LongActivator?.IsVirtualMappingPresent != true)
                        if (_binding.DoubleActivator?.IsVirtualMappingPresent != true)
                            if (_binding.TripleActivator?.IsVirtualMappingPresent != true)
                                if (_binding.StartActivator?.IsVirtualMappingPresent != true)
                                    if (_binding.ReleaseActivator?.IsVirtualMappingPresent != true)
                                        return true;
                }
                return false;
            }

            /// <summary>
            /// The same test limited to single, long, double and triple, so start and release
            /// activators are ignored.
            /// </summary>
            bool IsOnlySingleActivatorExistInFirst4Activators()
            {
                if (_binding.SingleActivator?.IsVirtualMappingPresent == true)
                {
                    if (_binding.LongActivator?.IsVirtualMappingPresent != true)
                        if (_binding.DoubleActivator?.IsVirtualMappingPresent != true)
                            if (_binding.TripleActivator?.IsVirtualMappingPresent != true)
                                return true;
                }
                return false;
            }

            /// <summary>
            /// The same pattern for the long activator: true only when long is the only one of the
            /// first four with a virtual mapping.
            /// </summary>
            bool IsOnlyLongActivatorExistInFirst4Activators()
            {
                if (_binding.SingleActivator?.IsVirtualMappingPresent != true)
                    if (_binding.LongActivator?.IsVirtualMappingPresent == true)
                        if (_binding.DoubleActivator?.IsVirtualMappingPresent != true)
                            if (_binding.TripleActivator?.IsVirtualMappingPresent != true)
                                return true;
                return false;
            }

            /// <summary>
            /// The same pattern for the triple activator, with single, long and double required to
            /// have no virtual mapping.
            /// </summary>
            bool IsOnlyTripleActivatorExistInFirst4Activators()
            {
                if (_binding.SingleActivator?.IsVirtualMappingPresent != true)
                    if (_binding.LongActivator?.IsVirtualMappingPresent != true)
                        if (_binding.DoubleActivator?.IsVirtualMappingPresent != true)
                            if (_binding.TripleActivator?.IsVirtualMappingPresent == true)
                                return true;
                return false;
            }

            /// <summary>
            /// True only when the chosen compiled array is exactly one RETURN byte. It reads the
            /// press array by default and the release array when releaseMacro is true. A null array
            /// throws here, so the array must be set first.
            /// </summary>
            internal bool IsMacroRet(bool releaseMacro = false)
            {
                if (!releaseMacro)
                {
                    if (CompiledPressMacroBytes.Length == 1 && CompiledPressMacroBytes[0] == (byte)MacroCommandType.RETURN)
                        return true;
                }
                else
                {
                    if (CompiledReleaseMacroBytes.Length == 1 && CompiledReleaseMacroBytes[0] == (byte)MacroCommandType.RETURN)
                        return true;
                }
                return false;
            }

            /// <summary>
            /// The same single-byte test for RESET_AND_RET, with the same press or release choice
            /// and the same non-null precondition.
            /// </summary>
            internal bool IsMacroResetAndRet(bool releaseMacro = false)
            {
                if (!releaseMacro)
                {
                    if (CompiledPressMacroBytes.Length == 1 && CompiledPressMacroBytes[0] == (byte)MacroCommandType.RESET_AND_RET)
                        return true;
                }
                else
                {
                    if (CompiledReleaseMacroBytes.Length == 1 && CompiledReleaseMacroBytes[0] == (byte)MacroCommandType.RESET_AND_RET)
                        return true;
                }
                return false;
            }

            /// <summary>
            /// The three stop checks from here on look only at the release array. Each one matches
            /// a different single control byte and is false for any longer array.
            /// </summary>
            internal bool IsMacroStopPressMacro()
            {
                if (CompiledReleaseMacroBytes.Length == 1 && CompiledReleaseMacroBytes[0] == (byte)MacroCommandType.STOP_PRESS_MACRO)
                    return true;
                return false;
            }

            internal bool IsMacroStopPressMacroAndRet()
            {
                if (CompiledReleaseMacroBytes.Length == 1 && CompiledReleaseMacroBytes[0] == (byte)MacroCommandType.STOP_PRESS_MACRO_AND_RET)
                    return true;
                return false;
            }

            internal bool IsMacroStopPressMacroResetAndRet()
            {
                if (CompiledReleaseMacroBytes.Length == 1 && CompiledReleaseMacroBytes[0] == (byte)MacroCommandType.STOP_PRESS_MACRO_RESET_AND_RET)
                    return true;
                return false;
            }
        }
    }
}
