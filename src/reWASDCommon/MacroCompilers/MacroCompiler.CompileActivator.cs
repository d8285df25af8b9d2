/*
 * Compiles one activator of a binding into byte programs and stores them in the instance's
 * compiled-bytes fields: a press program, a release program, a one-key-mapping program and, for
 * layer jumps, a reset-hold program. Unless turbo and toggle are both flagged, CompileActivator
 * first clears those fields, then checks license data and reports missing features through the ref
 * need* flags, featureFlags bits and isCheatsExist. It then takes one of three routes: a
 * rumble-only program, a jump-to-layer program, or the full compile of the mapped key or macro
 * sequence. Each route collects byte arrays in lists and flattens them with SelectMany. The ref
 * flags let callers accumulate results across many activators.
 */
using System.Collections.Generic;
using System.Linq;
using BelsaZo;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands.RewasdCommands;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using reWASDCommon.Enums;

namespace reWASDCommon.MacroCompilers
{
    /// <summary>
    /// MacroCompiler class
    /// </summary>
    public static partial class MacroCompiler
    {
        public partial class MacroCompilerActivatorBinding
        {
            /// <summary>
            /// Compiles pressed and released buttons actions
            /// </summary>
            /// <param name="configDataAnalyzer">Analyzes services data</param>
            /// <param name="controllerProfile">Controller profile</param>
            /// <param name="onlyZeroRumble">Compile only the rumble part</param>
            /// <param name="onlyJumpToLayer">Compile only the jump to layer part</param>
            /// <param name="maskItemConditions">Mask conditions</param>
            /// <param name="controllerTypeList">Controller types</param>
            /// <param name="controllerBitmaskList">Controller masks</param>
            /// <param name="controllerAnalogTriggersPresent">Is controller LT/RT analog</param>
            /// <param name="controllerTriggerRumbleMotorPresent">Is controller LT/RT have rumble</param>
            /// <param name="joyconPair">Is joycon(pair) mask</param>
            /// <param name="isCheatsExist">Is cheats exist flag</param>
            /// <param name="compilerFeatureFlags">Compiler features</param>
            /// <param name="licenseData">License features</param>
            /// <param name="mouseData">Mouse settings</param>
            /// <param name="keyboardData">Keyboard settings</param>
            /// <param name="maxDeflectionData">Mapping parameters</param>
            /// <param name="virtualDeviceSettings">Virtual devices settings</param>
            /// <param name="featureFlags">Feature flags for profile</param>
            /// <param name="needMacroFeature">Macro feature is required</param>
            /// <param name="needRapidFireFeature">Turbo or Toggle feature is required</param>
            /// <param name="needAdvancedMappingFeature">Advanced mapping feature is required</param>
            /// <param name="needRadialMenuFeature">Radial menu feature is required</param>
            /// <param name="additionalStickNativeMode">Add native stick mode</param>
            /// <param name="breakOnShiftChange">Compile break macros on shift change</param>
            /// <param name="modeIndex">Shift number</param>
            /// <param name="bAddFinalReturnByte">When activator compiling need to add return byte</param>
            /// <param name="isMask">Check is mask conditions compiling</param>
            /// <param name="isMaskItem">Check is mask item conditions compiling</param>
            /// <param name="oneKeyCustomPauseOnRelease">Use the longer pause on release</param>
            /// <returns>Compile result</returns>
            public bool CompileActivator(ConfigDataAnalyzer configDataAnalyzer,
                ref REWASD_CONTROLLER_PROFILE controllerProfile,
                bool onlyZeroRumble,
                bool onlyJumpToLayer,
                ref List<MaskItemConditionCompiler> maskItemConditions,
                ref List<ControllerTypeEnum> controllerTypeList,
                ref List<int> controllerBitmaskList,
                bool controllerAnalogTriggersPresent,
                bool controllerTriggerRumbleMotorPresent,
                bool joyconPair,
                ref bool isCheatsExist,
                LicenseData compilerFeatureFlags,
                LicenseData licenseData,
                MouseData mouseData,
                KeyboardData keyboardData,
                MaxDeflectionData maxDeflectionData,
                ref VirtualDeviceSettings virtualDeviceSettings,
                ref uint featureFlags,
                ref bool needMacroFeature,
                ref bool needRapidFireFeature,
                ref bool needAdvancedMappingFeature,
                ref bool needRadialMenuFeature,
                bool additionalStickNativeMode,
                bool breakOnShiftChange = false,
                byte modeIndex = 0,
                bool bAddFinalReturnByte = true,
                bool isMask = false,
                bool isMaskItem = false,
                bool oneKeyCustomPauseOnRelease = false
                )
            {
                // An activator flagged for both turbo and toggle is rejected here, before any
                // compiled field is cleared. Bytes from an earlier successful compile therefore
                // stay in the fields when this returns false. Every later rejection happens after
                // the fields are cleared, so those leave the fields null.
                if (_activator.turboFlagForCompiler && _activator.toggleFlagForCompiler) return false;
                // The four outputs are cleared before any other check. A later return false leaves
                // them null rather than holding an older program. The mouse-scroll shortcuts
                // further down set only the press and release fields, so for them the one-key and
                // reset-hold fields stay null.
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
                // With no macro entries and no virtual mapping there is nothing to compile, and
                // the method returns false with all four outputs null. Either a non-empty sequence
                // or a mapped virtual key lets compilation continue.
                if ((_activator.MacroSequence.Count == 0) && !_activator.IsVirtualMappingPresent) return false;

                // The profile's virtual type is compared with 20. isVirtualDS3 later widens which
                // gamepad buttons are written as analog values inside the macro loop. It also adds
                // face and d-pad buttons to the list of buttons zeroed in the release program of
                // hold sequences, and it is passed to CompileLoopGoto.
                bool isVirtualDS3 = (controllerProfile.VirtualType == 20u);
                // isTiltQR holds only when there is exactly one mask condition and it is a
                // gyro-tilt gamepad button. When true, the tilt prologue is added to the press and
                // one-key programs just below. The turbo tail adds the prologue to the press
                // program again after its mask checks.
                bool isTiltQR = (maskItemConditions.Count == 1 && maskItemConditions[0].ControllerButton.IsGamepad && maskItemConditions[0].ControllerButton.GamepadButton.IsGyroTilt());

                // These per-kind counts drive the license gates, the feature bits and the cheat
                // flags below. They also drive the release bytes added for touch and stick entries
                // at the end. They are taken once, before any entry is compiled, so later changes
                // to RepeatCount do not affect them.
                int gamepadMacrosCount = _activator.MacroSequence.Count(m => m.IsGamepadBinding);
                int stickMacrosCount = _activator.MacroSequence.Count(m => m.IsGamepadStick);
                int touchSwipeMacrosCount = _activator.MacroSequence.Count(m => m.IsTouchSwipe);
                int touchZoomMacrosCount = _activator.MacroSequence.Count(m => m.IsTouchZoom);
                // touchpadMacrosCount counts only gamepad entries whose button is a one- or
                // two-finger touchpad touch, so every entry it counts is also in
                // gamepadMacrosCount. It is added to the zoom and swipe counts, never to the
                // gamepad count, so no entry is counted twice in one sum.
                int touchpadMacrosCount = _activator.MacroSequence.Count(m => m.IsGamepadBinding && (((MacroGamepadBinding)m).GamepadButtonDescription.Button.IsTouchpadOneFingerTouch() || ((MacroGamepadBinding)m).GamepadButtonDescription.Button.IsTouchpadTwoFingersTouch()));

                // The license gates apply only on the full compile route. The rumble-only and
                // jump-to-layer passes skip them, so those passes never set
                // needAdvancedMappingFeature or needMacroFeature, and they never set feature bit 4
                // or 8.
                if (!onlyZeroRumble && !onlyJumpToLayer)
                {
                    // Without the advanced mapping license, a sequence that contains gamepad,
                    // stick, swipe or zoom entries is still accepted when it is small enough. The
                    // two tests below define "small" differently for one-time and
                    // hold-until-release sequences.
                    if ((gamepadMacrosCount + stickMacrosCount + touchSwipeMacrosCount + touchZoomMacrosCount) > 0 && !licenseData.IsAdvancedMappingFeatureUnlocked)
                    {
                        // For one-time sequences, gamepad entries are halved with integer division
                        // before the count is tested. For example, two gamepad entries and nothing
                        // else give 2/2 = 1, which passes. Two gamepad entries plus one stick give
                        // 1 + 1 = 2, which fails, sets needAdvancedMappingFeature and returns
                        // false. Three gamepad entries alone give 3/2 = 1 and pass.
                        if (_activator.MacroSequence.IsOnetime && ((gamepadMacrosCount / 2) + stickMacrosCount + touchSwipeMacrosCount + touchZoomMacrosCount) > 1)
                        {
                            needAdvancedMappingFeature = true;
                            return false;
                        }
                        // Hold-until-release sequences count gamepad entries without halving. The
                        // same two gamepad entries give 2 here and fail with
                        // needAdvancedMappingFeature set. A single gamepad entry passes.
                        if (_activator.MacroSequence.IsHoldUntilRelease && (gamepadMacrosCount + stickMacrosCount + touchSwipeMacrosCount + touchZoomMacrosCount) > 1)
                        {
                            needAdvancedMappingFeature = true;
                            return false;
                        }
                    }

                    // Touch features need both the advanced mapping and macro licenses. Each of
                    // the three checks below sets the need flag for whichever of the two licenses
                    // is missing and returns false. Lacking only one license is enough to enter
                    // this block.
                    if (!licenseData.IsAdvancedMappingFeatureUnlocked || !licenseData.IsMacroFeatureUnlocked)
                    {
                        if (touchSwipeMacrosCount > 0)
                        {
                            // A swipe passes this check only when every swipe has a duration of
                            // exactly 250 and is not a two-finger swipe. Any other duration, or
                            // any two-finger swipe, fails here.
                            if (_activator.MacroSequence.Any(x => x.IsTouchSwipe && (((MacroTouchSwipe)x).Duration != 250 || ((MacroTouchSwipe)x).GamepadButton.IsTouchpadTwoFingersSwipe())))
                            {
                                if (!licenseData.IsMacroFeatureUnlocked) needMacroFeature = true;
                                if (!licenseData.IsAdvancedMappingFeatureUnlocked) needAdvancedMappingFeature = true;
                                return false;
                            }
                        }
                        // Any zoom entry fails when either license is missing, whatever its
                        // duration.
                        if (touchZoomMacrosCount > 0)
                        {
                            if (!licenseData.IsMacroFeatureUnlocked) needMacroFeature = true;
                            if (!licenseData.IsAdvancedMappingFeatureUnlocked) needAdvancedMappingFeature = true;
                            return false;
                        }
                        // Any touchpad touch, zoom or swipe entry in a non-empty sequence fails
                        // here. Swipes that passed the 250 check above therefore still stop at
                        // this point when a license is missing. The Count test is always true
                        // here, because the counts are non-zero only when the sequence has
                        // entries.
                        if ((touchpadMacrosCount + touchZoomMacrosCount + touchSwipeMacrosCount) > 0 && _activator.MacroSequence.Count != 0)
                        {
                            if (!licenseData.IsMacroFeatureUnlocked) needMacroFeature = true;
                            if (!licenseData.IsAdvancedMappingFeatureUnlocked) needAdvancedMappingFeature = true;
                            return false;
                        }
                    }

                    // Feature bit 4 records advanced mapping use when the license is present. A
                    // sequence small enough to pass the tests above, such as a single gamepad
                    // entry, sets needAdvancedMappingFeature here without returning. Compilation
                    // then continues.
                    if ((gamepadMacrosCount + stickMacrosCount + touchSwipeMacrosCount + touchZoomMacrosCount) > 0)
                    {
                        if (licenseData.IsAdvancedMappingFeatureUnlocked)
                        {
                            featureFlags = featureFlags | 4u;
                        }
                        else
                        {
                            needAdvancedMappingFeature = true;
                        }
                    }
                }

                //check license and adjust rapid fire features
                bool turboFlag = _activator.turboFlagForCompiler;
                // Local copies of the turbo and toggle flags are switched off below by compiler
                // features, by license and by activator type. The activator's own flags are left
                // unchanged.
                bool toggleFlag = _activator.toggleFlagForCompiler;
                int repeatCount = _activator.MacroSequence.RepeatCount;
                int repeatInterval = _activator.MacroSequence.RepeatInterval;
                // RepeatCount is clamped to 9999 both in the local copy and on the sequence
                // itself, so this call mutates the activator. For example, 12000 becomes 9999 in
                // both places.
                if (repeatCount > 9999)
                {
                    repeatCount = 9999;
                    _activator.MacroSequence.RepeatCount = 9999;
                }
                // compilerFeatureFlags switches turbo or toggle off silently, without setting
                // needRapidFireFeature. Only the licenseData check below reports a missing feature
                // to the caller.
                if (!compilerFeatureFlags.IsTurboFeatureUnlocked)
                {
                    turboFlag = false;
                }
                if (!compilerFeatureFlags.IsToggleFeatureUnlocked)
                {
                    toggleFlag = false;
                }

                // On the full route only, a turbo or toggle flag without its license sets
                // needRapidFireFeature and is then dropped. The binding still compiles, as a
                // non-turbo, non-toggle press.
                if (!onlyZeroRumble && !onlyJumpToLayer)
                {
                    if (turboFlag && !licenseData.IsTurboFeatureUnlocked)
                    {
                        needRapidFireFeature = true;
                        turboFlag = false;
                    }
                    if (toggleFlag && !licenseData.IsToggleFeatureUnlocked)
                    {
                        needRapidFireFeature = true;
                        toggleFlag = false;
                    }
                }

                // Start and release activators never compile as toggle, and release activators
                // never compile as turbo, whatever their flags say.
                if (_activator.IsStartActivator || _activator.IsReleaseActivator)
                {
                    toggleFlag = false;
                    if (_activator.IsReleaseActivator)
                    {
                        turboFlag = false;
                    }
                }

                // The break count sets the size of the break header, and it decides whether
                // segment jumps are compiled. The pause count affects the macro feature bit and
                // the cheat flag.
                int breakMacrosCount = _activator.MacroSequence.Count(m => m.IsBreak);
                int pauseMacrosCount = _activator.MacroSequence.Count(m => m.IsPause);

                int breakCounter = 0;
                int currentByteArrayIndex = 0;
                // A turbo or toggle activator whose sequence contains a break entry is rejected
                // here with false. The compiled fields were already cleared, so they stay null.
                if ((turboFlag | toggleFlag) && breakMacrosCount > 0) return false;

                // Turbo and toggle take over repetition. RepeatCount and RepeatInterval are reset
                // to 1 and 0 on the sequence itself as well as in the locals. isCheatsExist is
                // raised and feature bit 16 is set.
                if (turboFlag | toggleFlag)
                {
                    _activator.MacroSequence.RepeatCount = 1;
                    _activator.MacroSequence.RepeatInterval = 0;
                    repeatCount = 1;
                    repeatInterval = 0;
                    isCheatsExist = true;
                    featureFlags = featureFlags | 16u;
                }

                if (!onlyZeroRumble && !onlyJumpToLayer)
                {
                    // More than one entry, any pause or break, or a repeat count above 1 makes the
                    // binding a macro. Bit 8 is set when licensed; otherwise needMacroFeature is
                    // raised and compilation continues. RepeatCount is read after the turbo or
                    // toggle reset above, so a turbo sequence with a single entry does not trip
                    // this test.
                    if (_activator.MacroSequence.RepeatCount > 1 || pauseMacrosCount > 0 || breakMacrosCount > 0 || _activator.MacroSequence.Count > 1)
                    {
                        if (licenseData.IsMacroFeatureUnlocked)
                        {
                            featureFlags = featureFlags | 8u;
                        }
                        else
                        {
                            needMacroFeature = true;
                        }
                    }
                }

                // Repeats and pauses raise the cheat flag on every route, including the
                // rumble-only and jump-to-layer passes. With turbo or toggle, RepeatCount has
                // already been forced to 1, so only pauses count then.
                if (_activator.MacroSequence.RepeatCount > 1 || pauseMacrosCount > 0)
                {
                    isCheatsExist = true;
                }

                // In a one-time sequence, key entries are halved before the count is tested. Four
                // key entries give 2 > 1 and raise the cheat flag, while two or three give 1 and
                // do not.
                if (_activator.MacroSequence.IsOnetime)
                {
                    if ((_activator.MacroSequence.Count(m => m.IsKeyBinding) / 2) > 1)
                    {
                        isCheatsExist = true;
                    }

                    if (((gamepadMacrosCount / 2) + stickMacrosCount + touchSwipeMacrosCount + touchZoomMacrosCount) > 1)
                    {
                        isCheatsExist = true;
                    }
                }

                // A hold-until-release sequence with more than one gamepad, stick or touch entry
                // counts as a cheat. Unlike the one-time test above, gamepad entries are not
                // halved here.
                if (_activator.MacroSequence.IsHoldUntilRelease && (gamepadMacrosCount + stickMacrosCount + touchSwipeMacrosCount + touchZoomMacrosCount) > 1)
                {
                    isCheatsExist = true;
                }

                // Working state for the main compile. macroUsedKeyBindings and keyDictionary track
                // the keys currently held, each with a timing value of 50. releaseKeyDictionary
                // gathers keys handed to CompileLoopGoto. The used gamepad, touchpad and stick
                // lists go to CompileLoopGoto and to the release program. The three byte lists
                // collect the press, release and one-key programs.
                List<MacroKeyBinding> macroUsedKeyBindings = new List<MacroKeyBinding>();
                Dictionary<KeyScanCodeV2, uint> keyDictionary = new Dictionary<KeyScanCodeV2, uint>();
                Dictionary<KeyScanCodeV2, uint> releaseKeyDictionary = new Dictionary<KeyScanCodeV2, uint>();
                List<MacroGamepadBinding> macroUsedGamepadBindings = new List<MacroGamepadBinding>();
                List<MacroGamepadBinding> macroUsedTouchpadBindings = new List<MacroGamepadBinding>();
                List<MacroGamepadStick> macroUsedGamepadSticks = new List<MacroGamepadStick>();
                List<byte[]> macroBytesList = new List<byte[]>();
                List<byte[]> releaseMacroBytesList = new List<byte[]>();
                List<byte[]> oneKeyMappingBytesList = new List<byte[]>();
                // pressReturnByte is a single zero byte. It ends the press and one-key programs
                // and closes each break segment. In the rumble and jump-to-layer routes it is also
                // the whole release program, or its last byte.
                byte[] pressReturnByte = new byte[] { 0 };
                byte[] releaseGotoByte = new byte[] { 0x03 }; //GOTO equal 3
                byte[] releaseReturnByte = new byte[] { 0x04 }; //RETURN equal 4
                bool isActivatorCompiled = false;

                // pressTimeStack counts commands emitted since the last pause. Once it exceeds 30
                // inside an entry loop, a 10-unit pause is inserted and the counter resets.
                // keyMacroHeaderSize holds the byte length of the turbo header, which the turbo
                // tail subtracts from its backward offset.
                uint pressTimeStack = 0;
                int keyMacroHeaderSize = 0;
                // toggleMacrosBytesListLength is measured just before the macro entries are
                // compiled, when toggle is on. The toggle tail's backward offset lands at that
                // position, so the entry bytes after it repeat while the mapped-key bytes before
                // it run once.
                int toggleMacrosBytesListLength = 0;
                // activatorVar stays 0 unless the sequence has break entries; it names the
                // variable used in the break header, the segment jumps and the segment endings.
                // breakRepeatCountVar is the variable written by the four-byte loop header.
                byte activatorVar = 0;
                byte breakRepeatCountVar = 0;

                if (!toggleFlag)
                {
                    // Without toggle, a hold-until-release sequence or a plain mapped key gets a
                    // four-byte header. It uses variable 29 for single activators and 30 for long
                    // ones, and other activator types get none. MappedKeyBytes values 0 and 85 are
                    // excluded here, as in the matching mapped-key tests further down.
                    if ((_activator.MacroSequence.Count > 0 && _activator.MacroSequence.IsHoldUntilRelease) ||
                        (_activator.MacroSequence.Count == 0 && _activator.MappedKeyBytes != 0 && _activator.MappedKeyBytes != 85))
                    {
                        if (_activator.IsSingleActivator)
                        {
                            breakRepeatCountVar = 29;
                        }
                        if (_activator.IsLongActivator)
                        {
                            breakRepeatCountVar = 30;
                        }
                        if (breakRepeatCountVar > 0)
                        {
                            // This header counts as one command in pressTimeStack. It is not added
                            // to keyMacroHeaderSize, so a turbo tail offset does not skip it.
                            byte[] loopTypeBytes = new byte[4] { 150, breakRepeatCountVar, 1, 0 };
                            macroBytesList.Add(loopTypeBytes);
                            pressTimeStack++;
                        }
                    }
                }

                // A one-time turbo sequence gets its own header using variable 36. Its four bytes
                // are added to keyMacroHeaderSize, and the turbo tail subtracts that size from its
                // backward offset, so the loop does not re-run these bytes.
                if (turboFlag && _activator.MacroSequence.Count > 0 && _activator.MacroSequence.IsOnetime)
                {
                    breakRepeatCountVar = 36;
                    byte[] loopTypeBytes = new byte[4] { 150, breakRepeatCountVar, 1, 0 };
                    macroBytesList.Add(loopTypeBytes);
                    pressTimeStack++;
                    keyMacroHeaderSize += loopTypeBytes.Length;
                }

                // With break entries, a 16-byte header is added, made of groups of 6, 6 and 4
                // bytes. activatorVar is picked by activator type, from 19 for single through 24
                // for release. If several type tests were true, the last one wins. The middle
                // group embeds breakMacrosCount + 2, so two breaks give 4. pressTimeStack grows by
                // 3, one for each group.
                if (breakMacrosCount > 0) // loop with header type=2
                {
                    if (_activator.IsSingleActivator)
                    {
                        activatorVar = 19;
                    }
                    if (_activator.IsLongActivator)
                    {
                        activatorVar = 20;
                    }
                    if (_activator.IsDoubleActivator)
                    {
                        activatorVar = 21;
                    }
                    if (_activator.IsTripleActivator)
                    {
                        activatorVar = 22;
                    }
                    if (_activator.IsStartActivator)
                    {
                        activatorVar = 23;
                    }
                    if (_activator.IsReleaseActivator)
                    {
                        activatorVar = 24;
                    }
                    byte[] loopTypeBytes = new byte[]
                    {
                        174, activatorVar, 0, 0, 6, 0,
                        172, activatorVar, (byte)(breakMacrosCount + 2), 0, 4, 0,
                        150, activatorVar, 1, 0
                    };
                    macroBytesList.Add(loopTypeBytes);
                    pressTimeStack += 3;
                }

                // The same gyroTiltOnBytes instance is added to both the press and one-key lists.
                // Neither list changes it, so both programs receive identical bytes when
                // flattened. The turbo tail adds the same instance to the press list once more.
                byte[] gyroTiltOnBytes = new byte[] { 174, 159, 0, 0, 1, 0, 0 };

                if (isTiltQR)
                {
                    // SetVarGlobalBitToLocal receives variable 36, the value 159 and the bit that
                    // GetFirstNonZeroBit finds in the first controller's bitmask, truncated to 16
                    // bits. The 159 matches the second byte of gyroTiltOnBytes, which follows.
                    // controllerBitmaskList must hold at least one entry for this index to
                    // succeed.
                    macroBytesList.Add(SetVarGlobalBitToLocal(36, 159, GetFirstNonZeroBit((ushort)controllerBitmaskList[0])));
                    macroBytesList.Add(gyroTiltOnBytes);

                    oneKeyMappingBytesList.Add(gyroTiltOnBytes);
                }

                // In the rumble-only pass, every branch ends in a return, so the general compile
                // below never runs when onlyZeroRumble is set. The release program on each path is
                // just the zero return byte.
                if (onlyZeroRumble)
                {
                    //RUMBLE Press when mask released
                    if (_activator.IsRumble)
                    {
                        // A rumble with macro entries, or any rumble without toggle, plays a pulse
                        // of RumbleDuration. A toggle rumble with no macro entries falls to the
                        // else branch, which loops back over the rumble command.
                        if ((_activator.MacroSequence.Count > 0) || !toggleFlag)
                        {
                            if (_activator.RumbleDuration == 0)
                            {
                                // A zero RumbleDuration rejects the whole activator with false,
                                // instead of emitting a rumble followed by a zero-length pause.
                                // The compiled fields stay null.
                                return false;
                            }

                            List<byte[]> rumbleBytesList = new List<byte[]>();

                            // Each motor's speed is passed only when that motor is enabled,
                            // otherwise 0. Trigger motor speeds are passed the same way, together
                            // with whether the controller has trigger rumble motors.
                            byte[] rumbleCommand = CompileRumble(controllerBitmaskList, _activator.IsRumbleLeftMotor ? (byte)_activator.RumbleLeftMotorSpeed : (byte)0, _activator.IsRumbleRightMotor ? (byte)_activator.RumbleRightMotorSpeed : (byte)0, controllerTriggerRumbleMotorPresent, _activator.IsRumbleLeftTrigger ? (byte)_activator.RumbleLeftTriggerSpeed : (byte)0, _activator.IsRumbleRightTrigger ? (byte)_activator.RumbleRightTriggerSpeed : (byte)0);
                            rumbleBytesList.Add(rumbleCommand);

                            // Without turbo, the rumble is start, a pause of RumbleDuration, then
                            // stop, and it runs once.
                            if (turboFlag == false)
                            {
                                byte[] rumblePauseCommand = CompilePauseDuration(_activator.RumbleDuration);
                                rumbleBytesList.Add(rumblePauseCommand);

                                byte[] rumbleStopCommand = CompileRumbleStop();
                                rumbleBytesList.Add(rumbleStopCommand);
                            }
                            else
                            {
                                // With turbo, a one-key virtual mapping or a macro mapping gets
                                // the same single pulse. Otherwise the pulse is followed by a gap,
                                // optional mask checks and a backward offset, so the pulse
                                // repeats.
                                if (_activator.IsOneKeyVirtualMappingPresent || _activator.IsMacroMapping)
                                {
                                    byte[] rumblePauseCommand = CompilePauseDuration(_activator.RumbleDuration);
                                    rumbleBytesList.Add(rumblePauseCommand);

                                    byte[] rumbleStopCommand = CompileRumbleStop();
                                    rumbleBytesList.Add(rumbleStopCommand);
                                }
                                else
                                {
                                    byte[] rumblePauseCommand = CompilePauseDuration(_activator.RumbleDuration);
                                    rumbleBytesList.Add(rumblePauseCommand);

                                    byte[] rumbleStopCommand = CompileRumbleStop();
                                    rumbleBytesList.Add(rumbleStopCommand);

                                    // The gap between turbo pulses is TurboDelay, or 10 when
                                    // TurboDelay is 0. A zero delay therefore never produces
                                    // back-to-back pulses.
                                    if (_activator.TurboDelay > 0)
                                    {
                                        byte[] rumbleTurboCommand = CompilePauseDuration(_activator.TurboDelay);
                                        rumbleBytesList.Add(rumbleTurboCommand);
                                    }
                                    else
                                    {
                                        byte[] rumbleTurboCommand = CompilePauseDuration(10);
                                        rumbleBytesList.Add(rumbleTurboCommand);
                                    }

                                    // When the mask conditions pass
                                    // XBUtils.IsMaskItemConditionsValid, each condition that
                                    // resolves to a button gets an 18-byte guarded block ending in
                                    // a zero byte. A condition that does not resolve adds nothing
                                    // but still advances maskIndex. This keeps maskIndex aligned
                                    // with controllerTypeList and controllerBitmaskList.
                                    if (maskItemConditions.Count > 0 && XBUtils.IsMaskItemConditionsValid(maskItemConditions, controllerTypeList, controllerBitmaskList))
                                    {
                                        int maskIndex = 0;
                                        foreach (MaskItemConditionCompiler maskItemCondition in maskItemConditions)
                                        {
                                            int buttonIndex = -1;
                                            int tempControllerBitmask = controllerBitmaskList[maskIndex];

                                            // A gamepad condition whose button is valid for that
                                            // controller type uses the gamepad button index. When
                                            // the condition is a global virtual button, that
                                            // button's own index is used instead, with a zero
                                            // bitmask.
                                            if (maskItemCondition.ControllerFamily.IsGamepad() && IsGamepadButtonValid(maskItemCondition.GamepadButton, controllerTypeList[maskIndex], maskItemCondition.IsTiltMode))
                                            {
                                                if (maskItemCondition.VirtualGlobalButton.IsGlobal)
                                                {
                                                    buttonIndex = (int)maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                                                    tempControllerBitmask = 0;
                                                }
                                                else
                                                {
                                                    // The (byte) cast truncates the button index to
                                                    // 0..255 before it widens back to int. buttonIndex
                                                    // therefore never stays -1 once this branch runs.
                                                    buttonIndex = (byte)GetGamepadButtonIndex(maskItemCondition.GamepadButton, controllerTypeList[maskIndex], maskItemCondition.IsTiltMode, false, false);
                                                }
                                            }
                                            else if (maskItemCondition.ControllerFamily.IsKeyboardOrMouse() && KeyScanCodeV2.IsPeripheralValid(maskItemCondition.KeyScanCode))
                                            {
                                                if (maskItemCondition.VirtualGlobalButton.IsGlobal)
                                                {
                                                    buttonIndex = (int)maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                                                    tempControllerBitmask = 0;
                                                }
                                                else
                                                {
                                                    // Keyboard and mouse conditions use the mouse
                                                    // service button or the key index, minus one. For
                                                    // example, a key index of 30 gives buttonIndex 29.
                                                    // The (byte) cast wraps an index of 0 to 255 rather
                                                    // than -1, so such a condition is not skipped.
                                                    buttonIndex = (byte)((maskItemCondition.KeyScanCode.IsMouse ? KeyScanCodeV2.GetMouseServiceButton(maskItemCondition.KeyScanCode) : KeyScanCodeV2.GetIndex(maskItemCondition.KeyScanCode)) - 1);
                                                }
                                            }
                                            if (buttonIndex == -1)
                                            {
                                                maskIndex++;
                                            }
                                            else
                                            {
                                                // The bitmask and button index are split
                                                // little-endian into low and high bytes. For
                                                // example, bitmask 258 gives 2 and 1, and button 300
                                                // gives 44 and 1. The 11 in the header equals the
                                                // count of bytes that follow it: two five-byte
                                                // groups and a zero byte.
                                                byte[] gotoMaskCommand = new byte[]
                                                {
                                                    30, (byte)(tempControllerBitmask % 256), (byte)(tempControllerBitmask / 256), (byte)(buttonIndex % 256), (byte)(buttonIndex / 256), 11, 0,
                                                    80, 255, 127, 1, 0,
                                                    81, 255, 127, 1, 0,
                                                    0
                                                };
                                                maskIndex++;
                                                rumbleBytesList.Add(gotoMaskCommand);
                                            }
                                        }
                                    }

                                    // The backward offset is the size of everything in
                                    // rumbleBytesList plus 3 for the offset command itself, stored
                                    // as a 16-bit two's-complement value. For example, 40 bytes
                                    // give -43, which is 0xFFD5, so low 213 and high 255. Only
                                    // rumbleBytesList is measured, so the offset never reaches
                                    // back into headers already in macroBytesList.
                                    int listRangeElementsSize = XBUtils.GetListRangeElementsTotalSize(ref rumbleBytesList, 0, rumbleBytesList.Count);

                                    int releaseGoto = 0 - (listRangeElementsSize + 3);
                                    byte low16 = (byte)(releaseGoto & 0xFF);
                                    byte high16 = (byte)((releaseGoto >> 8) & 0xFF);
                                    byte[] releaseGotoBytesCommand = new byte[] { 6, low16, high16 };
                                    rumbleBytesList.Add(releaseGotoBytesCommand);
                                }
                            }

                            // The rumble pieces are flattened into one array and added as a single
                            // element. The same array goes to the one-key program only for a
                            // mapped key with no macro entries.
                            byte[] rumblePressByteArray = rumbleBytesList.SelectMany<byte[], byte>(x => x).ToArray();
                            macroBytesList.Add(rumblePressByteArray);

                            if (_activator.MacroSequence.Count == 0 && _activator.MappedKeyBytes != 0 && _activator.MappedKeyBytes != 85)
                            {
                                oneKeyMappingBytesList.Add(rumblePressByteArray);
                            }

                            // The release program in this pass is just the zero return byte.
                            releaseMacroBytesList.Add(pressReturnByte);

                            // The fields are set directly here because this route returns before
                            // the finishing code at the end of the method. The reset-hold field
                            // stays null.
                            _activatorCompiledPressMacroBytes = macroBytesList.SelectMany(bytes => bytes).ToArray();
                            _activatorCompiledReleaseMacroBytes = releaseMacroBytesList.SelectMany(bytes => bytes).ToArray();
                            _activatorCompiledOneKeyMappingBytes = oneKeyMappingBytesList.SelectMany(bytes => bytes).ToArray();

                            return true;
                        }
                        else
                        {
                            // Toggle rumble without macro entries: a four-byte header with
                            // variable 28, then the rumble command and a 10-unit pause, then a
                            // backward offset that excludes the header.
                            List<byte[]> rumbleBytesList = new List<byte[]>();

                            byte[] rumbleInfinitiveLoopCommand = new byte[] { 150, 28, 1, 0 };
                            rumbleBytesList.Add(rumbleInfinitiveLoopCommand);
                            int rumbleInfinitiveLoopCommandLength = rumbleInfinitiveLoopCommand.Length;

                            byte[] rumbleCommand = CompileRumble(controllerBitmaskList, _activator.IsRumbleLeftMotor ? (byte)_activator.RumbleLeftMotorSpeed : (byte)0, _activator.IsRumbleRightMotor ? (byte)_activator.RumbleRightMotorSpeed : (byte)0, controllerTriggerRumbleMotorPresent, _activator.IsRumbleLeftTrigger ? (byte)_activator.RumbleLeftTriggerSpeed : (byte)0, _activator.IsRumbleRightTrigger ? (byte)_activator.RumbleRightTriggerSpeed : (byte)0);
                            rumbleBytesList.Add(rumbleCommand);

                            byte[] rumblePauseCommand = CompilePauseDuration(10);
                            rumbleBytesList.Add(rumblePauseCommand);

                            byte[] rumbleInfinitiveLoopCommandArray = rumbleBytesList.SelectMany<byte[], byte>(x => x).ToArray();
                            macroBytesList.Add(rumbleInfinitiveLoopCommandArray);

                            int listRangeElementsSize = XBUtils.GetListRangeElementsTotalSize(ref macroBytesList, 0, macroBytesList.Count);
                            // This offset measures all of macroBytesList, minus the header's own
                            // four bytes, plus the three bytes of the offset command. For example,
                            // with no earlier entries and 20 bytes in total, -(20 - 4 + 3) = -19
                            // gives low 237 and high 255, which lands right after the four-byte
                            // header.
                            int releaseGoto = -(listRangeElementsSize - rumbleInfinitiveLoopCommandLength + 3);
                            byte low16 = (byte)(releaseGoto & 0xFF);
                            byte high16 = (byte)((releaseGoto >> 8) & 0xFF);
                            byte[] releaseGotoBytesCommand = new byte[] { 6, low16, high16 };
                            macroBytesList.Add(releaseGotoBytesCommand);

                            // The one-key program gets only the four-byte header, not the rumble
                            // or the pause.
                            oneKeyMappingBytesList.Add(rumbleInfinitiveLoopCommand);

                            releaseMacroBytesList.Add(pressReturnByte);

                            _activatorCompiledPressMacroBytes = macroBytesList.SelectMany(bytes => bytes).ToArray();
                            _activatorCompiledReleaseMacroBytes = releaseMacroBytesList.SelectMany(bytes => bytes).ToArray();
                            _activatorCompiledOneKeyMappingBytes = oneKeyMappingBytesList.SelectMany(bytes => bytes).ToArray();

                            return true;
                        }
                    }
                    else //no rumble, but need to compile release
                    {
                        // No rumble: the press and one-key programs get two bytes, 255 then 0. The
                        // second byte is raised to 255 for start and release activators. The same
                        // array instance goes into both lists, and the release program is the zero
                        // return byte.
                        byte[] additionalModeSuffixCondition = new byte[] { 255, 0 };
                        if (_activator.IsStartActivator || _activator.IsReleaseActivator)
                        {
                            additionalModeSuffixCondition[1] = 255;
                        }

                        macroBytesList.Add(additionalModeSuffixCondition);
                        oneKeyMappingBytesList.Add(additionalModeSuffixCondition);

                        releaseMacroBytesList.Add(pressReturnByte);

                        _activatorCompiledPressMacroBytes = macroBytesList.SelectMany(bytes => bytes).ToArray();
                        _activatorCompiledReleaseMacroBytes = releaseMacroBytesList.SelectMany(bytes => bytes).ToArray();
                        _activatorCompiledOneKeyMappingBytes = oneKeyMappingBytesList.SelectMany(bytes => bytes).ToArray();
                        return true;
                    }
                }

                // Jump-to-layer pass: it decides whether the layer change is allowed under the
                // license, then builds a block headed by the mode index that performs the change.
                // Like the rumble pass it returns here, and it returns true in every case.
                if (onlyJumpToLayer)
                {
                    //JTL
                    bool isChangeLayer = false;
                    List<byte[]> jtlMacroBytesList = new List<byte[]>();

                    // On the base layer (modeIndex 0), a shift jump needs both the toggle and
                    // turbo licenses. Without them, a custom shift, or a toggle shift on a start
                    // or release activator, is blocked through isChangeLayer. needRapidFireFeature
                    // is set for any shift type that reaches this check.
                    if (modeIndex == 0 && _activator.GetCurrentShiftType() != ActivatorShiftType.None && _activator.JumpToShift > 0)
                    {
                        if (!licenseData.IsToggleFeatureUnlocked || !licenseData.IsTurboFeatureUnlocked)
                        {
                            if (_activator.GetCurrentShiftType() == ActivatorShiftType.Custom)
                            {
                                isChangeLayer = true;
                            }
                            else if (_activator.GetCurrentShiftType() == ActivatorShiftType.Toggle)
                            {
                                if (_activator.IsStartActivator || _activator.IsReleaseActivator)
                                {
                                    isChangeLayer = true;
                                }
                            }
                            needRapidFireFeature = true;
                        }
                    }

                    if (modeIndex > 0)
                    {
                        // On a shifted layer, any jump other than -1 is blocked without both
                        // licenses. The one exception is a release activator jumping to layer 0.
                        if (!(_activator.JumpToShift == 0 && _activator.IsReleaseActivator))
                        {
                            if (_activator.JumpToShift != -1)
                            {
                                if (!licenseData.IsToggleFeatureUnlocked || !licenseData.IsTurboFeatureUnlocked)
                                {
                                    isChangeLayer = true;
                                    needRapidFireFeature = true;
                                }
                            }
                        }
                    }

                    // Only targets 0 through 19 that were not blocked above compile a jump.
                    // Anything else falls through to the two-byte no-jump suffix at the end of
                    // this pass.
                    if (_activator.JumpToShift != -1 && _activator.JumpToShift >= 0 && _activator.JumpToShift <= 19 && !isChangeLayer)
                    {
                        if (!licenseData.IsRadialMenuFeatureUnlocked)
                        {
                            // A target layer whose collection is a radial menu needs the radial
                            // menu license. A null anywhere in the null-conditional chain makes
                            // the comparison false, so the check is skipped.
                            if (_activator.HostCollection?.SubConfigData?.MainXBBindingCollection?.GetCollectionByLayer(_activator.JumpToShift)?.IsRadialMenuCollection == true)
                            {
                                needRadialMenuFeature = true;
                            }
                        }

                        // Three facts decide whether a reset button is emitted: whether the
                        // activator resets on release, whether the current or target layer binding
                        // has long, double or triple activators, and whether the host dictionary
                        // has any.
                        bool isResetOnRelease = false;
                        bool isAnyTurboCurrent = false;
                        bool isAnyTurboJump = false;

                        bool isAnyComboInProfile = _activator.HostDictionary.HasLong || _activator.HostDictionary.HasDouble || _activator.HostDictionary.HasTriple;

                        // Only single activators can reset on release. This happens on the base
                        // layer when the shift type is Toggle. It also happens on a shifted layer
                        // jumping back to 0 when the base layer's single activator jumps to this
                        // very layer.
                        if (_activator.IsSingleActivator)
                        {
                            isResetOnRelease = (modeIndex == 0 && _activator.GetCurrentShiftType() == ActivatorShiftType.Toggle);
                            // From the base layer with a toggle shift, isAnyTurboJump notes that
                            // the target layer's binding has long, double or triple activators.
                            if (modeIndex == 0 && _activator.IsJumpToShiftPresent && _activator.GetCurrentShiftType() == ActivatorShiftType.Toggle)
                            {
                                var xbBinding = _activator.GetXBBindingByLayer(_activator.JumpToShift, false);
                                if (xbBinding?.ActivatorXBBindingDictionary != null)
                                {
                                    if (xbBinding.ActivatorXBBindingDictionary.HasLong || xbBinding.ActivatorXBBindingDictionary.HasDouble || xbBinding.ActivatorXBBindingDictionary.HasTriple)
                                    {
                                        isAnyTurboJump = true;
                                    }
                                }
                            }

                            if (modeIndex > 0 && _activator.IsJumpToShiftPresent && _activator.JumpToShift == 0)
                            {
                                // Layer 0's binding is read to confirm the round trip: its single
                                // activator must jump to modeIndex. isAnyTurboCurrent then notes
                                // whether that binding has long, double or triple activators.
                                var xbBinding = _activator.GetXBBindingByLayer(0, false);
                                if (xbBinding?.ActivatorXBBindingDictionary != null && xbBinding.ActivatorXBBindingDictionary.HasSingle && xbBinding.ActivatorXBBindingDictionary[ActivatorType.Single].JumpToShift == modeIndex)
                                {
                                    isResetOnRelease = true;

                                    if (xbBinding.ActivatorXBBindingDictionary.HasLong || xbBinding.ActivatorXBBindingDictionary.HasDouble || xbBinding.ActivatorXBBindingDictionary.HasTriple)
                                    {
                                        isAnyTurboCurrent = true;
                                    }
                                }
                            }
                        }

                        // For each mask condition whose global virtual button and jump-executed
                        // button are both valid, this list receives a block guarded by the mask's
                        // button. Inside the block, that jump-executed button, and for double or
                        // triple activators their own button, are handled.
                        List<byte[]> jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytesList = new List<byte[]>();

                        foreach (var maskItemCondition in maskItemConditions)
                        {
                            if (maskItemCondition.VirtualGlobalButton?.IsValid() == true)
                            {
                                if (maskItemCondition.VirtualGlobalButton?.JumpToLayerExecutedVirtualGlobalDigitalButton?.IsValid() == true)
                                {
                                    var virtualGlobalButtonIndex = maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                                    var jumpToLayerVirtualGlobalButtonIndex = maskItemCondition.VirtualGlobalButton.JumpToLayerExecutedVirtualGlobalDigitalButton.VirtualGlobalButtonIndex;
                                    var jumpToLayerResetMacroBytesList = new List<byte[]>();
                                    // Each 12-byte pair targets the jump-executed button. The
                                    // leading group carries a header length of 5, and exactly five
                                    // bytes follow it: 90, two zero bytes, and the index split low
                                    // and high. For example, index 70 gives 70 and 0.
                                    jumpToLayerResetMacroBytesList.Add(new byte[] {
                                        30, 0x00, 0x00, (byte)(jumpToLayerVirtualGlobalButtonIndex % 256), (byte)(jumpToLayerVirtualGlobalButtonIndex / 256),
                                        5, 0, // Header length
                                        90, 0x00, 0x00, (byte)(jumpToLayerVirtualGlobalButtonIndex % 256), (byte)(jumpToLayerVirtualGlobalButtonIndex / 256),
                                    });
                                    // A double or triple activator jumping from the base layer
                                    // adds a second pair for its own jump-executed button. This
                                    // needs the target layer's activator of the same type to have
                                    // IsVirtualMappingPresentSkipJumpToLayer while this activator
                                    // does not.
                                    if (_activator.IsDoubleActivator || _activator.IsTripleActivator)
                                    {
                                        if (modeIndex == 0 && _activator.JumpToShift > 0)
                                        {
                                            XBBinding jumpBinding = _activator.GetXBBindingByLayer(_activator.JumpToShift, false);
                                            if (jumpBinding != null)
                                            {
                                                ActivatorXBBinding jumpBindingActivatorXBBinding = jumpBinding.ActivatorXBBindingDictionary.TryGetValue(_activator.ActivatorType);
                                                if (jumpBindingActivatorXBBinding != null && !_activator.IsVirtualMappingPresentSkipJumpToLayer && jumpBindingActivatorXBBinding.IsVirtualMappingPresentSkipJumpToLayer)
                                                {
                                                    uint jumpToLayerExecutedActivatorVirtualGlobalButtonIndex = 0;
                                                    if (_activator.IsDoubleActivator)
                                                    {
                                                        if (maskItemCondition.VirtualGlobalButton.JumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton?.IsValid() == true)
                                                        {
                                                            jumpToLayerExecutedActivatorVirtualGlobalButtonIndex = maskItemCondition.VirtualGlobalButton.JumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton.VirtualGlobalButtonIndex;
                                                        }
                                                    }
                                                    if (_activator.IsTripleActivator)
                                                    {
                                                        if (maskItemCondition.VirtualGlobalButton.JumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton?.IsValid() == true)
                                                        {
                                                            jumpToLayerExecutedActivatorVirtualGlobalButtonIndex = maskItemCondition.VirtualGlobalButton.JumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton.VirtualGlobalButtonIndex;
                                                        }
                                                    }
                                                    // An index of 0 means no valid double or triple
                                                    // button was found, and then no second pair is
                                                    // added.
                                                    if (jumpToLayerExecutedActivatorVirtualGlobalButtonIndex > 0)
                                                    {
                                                        jumpToLayerResetMacroBytesList.Add(new byte[] {
                                                            30, 0x00, 0x00, (byte)(jumpToLayerExecutedActivatorVirtualGlobalButtonIndex % 256), (byte)(jumpToLayerExecutedActivatorVirtualGlobalButtonIndex / 256),
                                                            5, 0, // Header length
                                                            90, 0x00, 0x00, (byte)(jumpToLayerExecutedActivatorVirtualGlobalButtonIndex % 256), (byte)(jumpToLayerExecutedActivatorVirtualGlobalButtonIndex / 256),
                                                        });
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // The pairs are flattened and wrapped under a seven-byte
                                    // header on the mask's own virtual button. Its 16-bit length
                                    // field holds the wrapped array's length. For example, one
                                    // pair gives 12 and 0, and two pairs give 24 and 0.
                                    var jumpToLayerResetMacroBytesArray = jumpToLayerResetMacroBytesList.SelectMany<byte[], byte>(x => x).ToArray();
                                    jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytesList.Add(new byte[] {
                                        31, 0x00, 0x00, (byte)(virtualGlobalButtonIndex % 256), (byte)(virtualGlobalButtonIndex / 256),
                                        (byte)(jumpToLayerResetMacroBytesArray.Length % 256), (byte)(jumpToLayerResetMacroBytesArray.Length / 256), // Header length
                                    });
                                    jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytesList.Add(jumpToLayerResetMacroBytesArray);
                                }
                            }
                        }

                        // From the base layer, a toggle shift adds a three-byte command carrying
                        // the target layer. Other shift types add a seven-byte command instead.
                        // Either one comes before the mode switch suffix.
                        if (modeIndex == 0 && _activator.JumpToShift > 0)
                        {
                            if (_activator.GetCurrentShiftType() == ActivatorShiftType.Toggle)
                            {
                                jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytesList.Add(
                                    new byte[] { 206, 45, (byte)_activator.JumpToShift }
                                    );
                            }
                            else
                            {
                                jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytesList.Add(
                                    new byte[] { 150, 32, 0x00, 0x00, 201, 45, 32 }
                                    );
                            }
                        }

                        // modeSwitchSuffix is 20 bytes long and carries the target layer in its
                        // seventh byte. It is added once per compile, either alone or inside the
                        // reset-button layout below.
                        byte[] modeSwitchSuffix = new byte[]
                        {
                            150, 32, 0x00, 0x00,
                            202, 32, (byte)_activator.JumpToShift,
                            200, 1, 35, 8, 201, 2, 35, 201, 3, 32, 206, 4, 0
                        };

                        // A reset button is used only for activators that reset on release in a
                        // profile with multi-press activators, and only when the first mask
                        // condition names a valid single-toggle jump-executed button. An index of
                        // 0 leaves both byte arrays null, and the plain suffix is used.
                        uint isResetVirtualGlobalDigitalButtonIndex = 0;
                        byte[] isResetVirtualGlobalDigitalButtonIndexMacroBytes = null;
                        byte[] isResetVirtualGlobalDigitalButtonIndexMacroBytesOnRelease = null;
                        bool isResetOrJump = (isAnyTurboCurrent || isAnyTurboJump || isAnyComboInProfile);
                        if (isResetOnRelease && isResetOrJump)
                        {
                            if (maskItemConditions.Count > 0)
                            {
                                if (maskItemConditions[0].VirtualGlobalButton.JumpToLayerExecutedSingleToggleActivatorVirtualGlobalDigitalButton?.IsValid() == true)
                                {
                                    isResetVirtualGlobalDigitalButtonIndex = maskItemConditions[0].VirtualGlobalButton.JumpToLayerExecutedSingleToggleActivatorVirtualGlobalDigitalButton.VirtualGlobalButtonIndex;
                                }
                            }

                            if (isResetVirtualGlobalDigitalButtonIndex > 0)
                            {
                                isResetVirtualGlobalDigitalButtonIndexMacroBytes = CompileVirtualGlobalDigitalButtonReset(isResetVirtualGlobalDigitalButtonIndex);
                                isResetVirtualGlobalDigitalButtonIndexMacroBytesOnRelease = CompileVirtualGlobalDigitalButtonPress(isResetVirtualGlobalDigitalButtonIndex);
                            }
                        }

                        if (isResetVirtualGlobalDigitalButtonIndexMacroBytes != null && isResetVirtualGlobalDigitalButtonIndexMacroBytesOnRelease != null)
                        {
                            // The reset bytes lead the layout only when the profile has no long,
                            // double or triple activators. Next comes a header on the reset button
                            // whose length covers the press bytes, the suffix and a three-byte
                            // skip. For example, an eight-byte press gives 20 + 8 + 3 = 31. The
                            // skip's length equals the reset bytes that close the layout.
                            if (!isAnyComboInProfile)
                            {
                                jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytesList.Add(isResetVirtualGlobalDigitalButtonIndexMacroBytes);
                            }
                            jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytesList.Add(
                                new byte[] {
                                    30, 0x00, 0x00, (byte)(isResetVirtualGlobalDigitalButtonIndex % 256u), (byte)(isResetVirtualGlobalDigitalButtonIndex / 256u),
                                    (byte)((modeSwitchSuffix.Length + isResetVirtualGlobalDigitalButtonIndexMacroBytesOnRelease.Length + 3) % 256), (byte)((modeSwitchSuffix.Length + isResetVirtualGlobalDigitalButtonIndexMacroBytesOnRelease.Length + 3) / 256)
                            });
                            jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytesList.Add(isResetVirtualGlobalDigitalButtonIndexMacroBytesOnRelease);
                            jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytesList.Add(modeSwitchSuffix);
                            jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytesList.Add(
                                new byte[] {
                                    6, (byte)(isResetVirtualGlobalDigitalButtonIndexMacroBytes.Length % 256), (byte)(isResetVirtualGlobalDigitalButtonIndexMacroBytes.Length / 256)
                            });
                            jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytesList.Add(isResetVirtualGlobalDigitalButtonIndexMacroBytes);
                        }
                        else
                        {
                            jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytesList.Add(modeSwitchSuffix);
                        }

                        // Plain activators with no shift, other than start and release, get a
                        // reset-hold block for every mask condition whose four jump-executed
                        // buttons are all valid. The block resets the three buttons and adds 23
                        // bytes. Those 23 bytes are the seven-byte command used for non-toggle
                        // shifts, followed by modeSwitchSuffix from its fifth byte, with layer 0.
                        if (_activator.GetCurrentShiftType() == ActivatorShiftType.None && !_activator.IsStartActivator && !_activator.IsReleaseActivator)
                        {
                            foreach (var maskItemCondition in maskItemConditions)
                            {
                                if (maskItemCondition.VirtualGlobalButton?.IsValid() == true &&
                                    maskItemCondition.VirtualGlobalButton?.JumpToLayerExecutedVirtualGlobalDigitalButton?.IsValid() == true &&
                                    maskItemCondition.VirtualGlobalButton?.JumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton?.IsValid() == true &&
                                    maskItemCondition.VirtualGlobalButton?.JumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton?.IsValid() == true)
                                {
                                    uint virtualGlobalButtonIndex = maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                                    uint jumpToLayerVirtualGlobalButtonIndex = maskItemCondition.VirtualGlobalButton.JumpToLayerExecutedVirtualGlobalDigitalButton.VirtualGlobalButtonIndex;
                                    uint jumpToLayerDoubleVirtualGlobalButtonIndex = maskItemCondition.VirtualGlobalButton.JumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton.VirtualGlobalButtonIndex;
                                    uint jumpToLayerTripleVirtualGlobalButtonIndex = maskItemCondition.VirtualGlobalButton.JumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton.VirtualGlobalButtonIndex;
                                    List<byte[]> resetHoldMacroBytesList = new List<byte[]>();
                                    resetHoldMacroBytesList.Add(CompileVirtualGlobalDigitalButtonReset(jumpToLayerVirtualGlobalButtonIndex));
                                    resetHoldMacroBytesList.Add(CompileVirtualGlobalDigitalButtonReset(jumpToLayerDoubleVirtualGlobalButtonIndex));
                                    resetHoldMacroBytesList.Add(CompileVirtualGlobalDigitalButtonReset(jumpToLayerTripleVirtualGlobalButtonIndex));
                                    resetHoldMacroBytesList.Add(new byte[] { 150, 32, 0, 0, 201, 45, 32, 202, 32, 0, 200, 1, 35, 8, 201, 2, 35, 201, 3, 32, 206, 4, 0 });
                                    byte[] resetHoldMacroBytes = resetHoldMacroBytesList.SelectMany<byte[], byte>(x => x).ToArray();
                                    // The guard uses the mask's button, with a length equal to the
                                    // reset-hold bytes. The same two arrays go into the jump
                                    // block, the release program and jtlMacroBytesList, which
                                    // later becomes the reset-hold output.
                                    byte[] resetHoldConditionBytes = new byte[] { 30, 0, 0, (byte)(virtualGlobalButtonIndex % 256u), (byte)(virtualGlobalButtonIndex / 256u), (byte)(resetHoldMacroBytes.Length % 256), (byte)(resetHoldMacroBytes.Length / 256) };
                                    jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytesList.Add(resetHoldConditionBytes);
                                    jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytesList.Add(resetHoldMacroBytes);
                                    releaseMacroBytesList.Add(resetHoldConditionBytes);
                                    releaseMacroBytesList.Add(resetHoldMacroBytes);
                                    jtlMacroBytesList.Add(resetHoldConditionBytes);
                                    jtlMacroBytesList.Add(resetHoldMacroBytes);
                                }
                            }
                        }

                        // Everything after the mode header is flattened here, so its length can
                        // feed the mode header, the delay loop's final skip and the bitmask
                        // prefix.
                        byte[] jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytes = jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytesList.SelectMany<byte[], byte>(x => x).ToArray();

                        List<byte[]> jumpToLayerInternalDelayMacrosBytesList = new List<byte[]>();

                        bool delayBerforeJumpChecked = _activator.IsDelayBerforeJumpChecked;
                        int delayBerforeJump = _activator.DelayBerforeJump;

                        // Delay before jump needs both the toggle and turbo licenses. Without them
                        // it is reported through needRapidFireFeature and dropped, by clearing the
                        // local copies only.
                        if (delayBerforeJumpChecked && delayBerforeJump > 0)
                        {
                            if (!licenseData.IsToggleFeatureUnlocked || !licenseData.IsTurboFeatureUnlocked)
                            {
                                needRapidFireFeature = true;
                                delayBerforeJumpChecked = false;
                                delayBerforeJump = 0;
                            }
                        }

                        if (delayBerforeJumpChecked && delayBerforeJump > 0)
                        {
                            // A shift jump, or a delay of 10 or less, becomes a single pause of
                            // DelayBerforeJump. A longer delay on an activator with no shift
                            // becomes a loop built from the variables 0x21 and 0x22.
                            if (_activator.GetCurrentShiftType() != ActivatorShiftType.None || _activator.DelayBerforeJump <= 10)
                            {
                                jumpToLayerInternalDelayMacrosBytesList.Add(CompilePauseDuration((uint)_activator.DelayBerforeJump));
                            }
                            else
                            {
                                byte loopCounterVar = 0x22;
                                byte delayBeforeJumbTempVar = 0x21;

                                // The eight-byte header names variables 0x21 and 0x22. Its length
                                // is measured so the backward offset below lands right after it,
                                // which keeps the header out of the loop.
                                byte[] delayBeforeJumbRemoveMaskMacrosBytesHeader = { 150, delayBeforeJumbTempVar, 1, 0, 150, loopCounterVar, 0, 0 };
                                jumpToLayerInternalDelayMacrosBytesList.Add(delayBeforeJumbRemoveMaskMacrosBytesHeader);
                                int delayBeforeJumbRemoveMaskMacrosBytesHeaderLength = (jumpToLayerInternalDelayMacrosBytesList.SelectMany<byte[], byte>(x => x).ToArray()).Length;

                                foreach (var maskItemCondition in maskItemConditions)
                                {
                                    if (maskItemCondition.VirtualGlobalButton?.IsValid() == true)
                                    {
                                        var jumpToLayerVirtualGlobalButtonIndex = maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                                        // Each mask condition with a valid global virtual button
                                        // adds an 11-byte guarded group on that button naming
                                        // 0x21. The header length 4 equals the four bytes that
                                        // follow it.
                                        jumpToLayerInternalDelayMacrosBytesList.Add(new byte[] {
                                            30, 0x00, 0x00, (byte)(jumpToLayerVirtualGlobalButtonIndex % 256), (byte)(jumpToLayerVirtualGlobalButtonIndex / 256),
                                            4, 0, // Header length
                                            150, delayBeforeJumbTempVar, 0, 0
                                            });
                                    }
                                }
                                // The 19-byte step embeds DelayBerforeJump split little-endian.
                                // For example, 1500 gives 220 and 5. It also references both loop
                                // variables.
                                jumpToLayerInternalDelayMacrosBytesList.Add(new byte[] { 174, delayBeforeJumbTempVar, 0, 0, 19, 0, 152, loopCounterVar, 10, 0, 20, 10, 0, 170, loopCounterVar, (byte)(_activator.DelayBerforeJump % 256), (byte)(_activator.DelayBerforeJump / 256), 3, 0 });
                                int jumpToLayerInternalDelayMacrosBytesLength = XBUtils.GetListRangeElementsTotalSize(ref jumpToLayerInternalDelayMacrosBytesList, 0, jumpToLayerInternalDelayMacrosBytesList.Count);
                                // The offset lands on the first byte after the header. For
                                // example, with an 8-byte header and 35 bytes in the list, 8 - (35
                                // + 3) = -30, stored as low 226 and high 255.
                                int releaseGoto = delayBeforeJumbRemoveMaskMacrosBytesHeaderLength - (jumpToLayerInternalDelayMacrosBytesLength + 3);
                                byte low16 = (byte)(releaseGoto & 0xFF);
                                byte high16 = (byte)((releaseGoto >> 8) & 0xFF);
                                byte[] releaseGotoBytesCommand = new byte[] { 6, low16, high16 };
                                jumpToLayerInternalDelayMacrosBytesList.Add(releaseGotoBytesCommand);
                                // Two three-byte commands follow. The first carries 3, which is
                                // the length of the second. The second carries the length of the
                                // flattened jump block built above.
                                jumpToLayerInternalDelayMacrosBytesList.Add(new byte[] { 6, 3, 0, 6, (byte)(jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytes.Length % 256), (byte)(jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytes.Length / 256) });
                            }
                        }

                        // When no delay was compiled, jumpToLayerInternalDelayArray stays null.
                        // Every later use of it is guarded by isDelayPresent.
                        bool isDelayPresent = jumpToLayerInternalDelayMacrosBytesList.Count > 0;
                        byte[] jumpToLayerInternalDelayArray = isDelayPresent ? jumpToLayerInternalDelayMacrosBytesList.SelectMany<byte[], byte>(x => x).ToArray() : null;

                        // This five-byte header names modeIndex. The code fills its last two bytes
                        // with the little-endian length of the delay plus the jump block. For
                        // example, a 30-byte delay and a 45-byte block give 75 and 0.
                        byte[] modeIndexTurboRemoveMaskMacrosBytesHeader = new byte[]
                        {
                            209, 1, modeIndex, 0, 0 //body length
                        };

                        if (isDelayPresent)
                        {
                            modeIndexTurboRemoveMaskMacrosBytesHeader[modeIndexTurboRemoveMaskMacrosBytesHeader.Length - 2] = (byte)((jumpToLayerInternalDelayArray.Length + jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytes.Length) % 256);
                            modeIndexTurboRemoveMaskMacrosBytesHeader[modeIndexTurboRemoveMaskMacrosBytesHeader.Length - 1] = (byte)((jumpToLayerInternalDelayArray.Length + jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytes.Length) / 256);
                        }
                        else
                        {
                            modeIndexTurboRemoveMaskMacrosBytesHeader[modeIndexTurboRemoveMaskMacrosBytesHeader.Length - 2] = (byte)((jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytes.Length) % 256);
                            modeIndexTurboRemoveMaskMacrosBytesHeader[modeIndexTurboRemoveMaskMacrosBytesHeader.Length - 1] = (byte)((jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytes.Length) / 256);
                        }

                        List<byte[]> modeIndexMacrosBytesList = new List<byte[]>();

                        // Bitmask restoring applies when any mask condition is a global virtual
                        // button with a valid jump-executed button. It adds a prefix in front of
                        // the mode header.
                        bool isRestoreBitmasks = maskItemConditions.Any(x => x.VirtualGlobalButton.IsGlobal && x.VirtualGlobalButton.JumpToLayerExecutedVirtualGlobalDigitalButton?.IsValid() == true);
                        if (isRestoreBitmasks)
                        {
                            List<byte[]> modeIndexRemoveBitmasksResults = new List<byte[]>();

                            modeIndexRemoveBitmasksResults.Add(new byte[] { 150, 34, 0, 0 });

                            // Masks compiled for a release activator add extra four-byte groups on
                            // variable 33, guarded by each jump-executed button.
                            if (isMask && _activator.IsReleaseActivator)
                            {
                                modeIndexRemoveBitmasksResults.Add(new byte[] { 150, 33, 0, 0 });
                            }

                            foreach (var maskItemCondition in maskItemConditions)
                            {
                                if (maskItemCondition.VirtualGlobalButton?.JumpToLayerExecutedVirtualGlobalDigitalButton?.IsValid() == true)
                                {
                                    var jumpToLayerVirtualGlobalButtonIndex = maskItemCondition.VirtualGlobalButton.JumpToLayerExecutedVirtualGlobalDigitalButton.VirtualGlobalButtonIndex;
                                    // Each valid jump-executed button adds an 11-byte guarded
                                    // group on variable 34. The header length 4 equals the four
                                    // bytes that follow it.
                                    modeIndexRemoveBitmasksResults.Add(new byte[] { 31, 0x00, 0x00, (byte)(jumpToLayerVirtualGlobalButtonIndex % 256), (byte)(jumpToLayerVirtualGlobalButtonIndex / 256), 4, 0, 152, 34, 1, 0 });

                                    if (isMask && _activator.IsReleaseActivator)
                                    {
                                        modeIndexRemoveBitmasksResults.Add(new byte[] { 30, 0x00, 0x00, (byte)(jumpToLayerVirtualGlobalButtonIndex % 256), (byte)(jumpToLayerVirtualGlobalButtonIndex / 256), 4, 0, 152, 33, 1, 0 });
                                    }
                                }
                            }

                            if (isMask && _activator.IsReleaseActivator)
                            {
                                modeIndexRemoveBitmasksResults.Add(new byte[] { 174, 33, 0, 0, 4, 0, 150, 34, 0, 0 });
                            }

                            // The prefix ends with a six-byte command whose last two bytes hold
                            // the size of the mode header, the delay and the jump block, which
                            // together follow it. For example, a 5-byte header, a 30-byte delay
                            // and a 45-byte block give 80 and 0.
                            if (isDelayPresent)
                            {
                                modeIndexRemoveBitmasksResults.Add(new byte[] { 170, 34, 1, 0, (byte)((modeIndexTurboRemoveMaskMacrosBytesHeader.Length + jumpToLayerInternalDelayArray.Length + jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytes.Length) % 256), (byte)((modeIndexTurboRemoveMaskMacrosBytesHeader.Length + jumpToLayerInternalDelayArray.Length + jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytes.Length) / 256) });
                            }
                            else
                            {
                                modeIndexRemoveBitmasksResults.Add(new byte[] { 170, 34, 1, 0, (byte)((modeIndexTurboRemoveMaskMacrosBytesHeader.Length + jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytes.Length) % 256), (byte)((modeIndexTurboRemoveMaskMacrosBytesHeader.Length + jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytes.Length) / 256) });
                            }

                            var modeIndexRemoveBitmasksResultsBytes = modeIndexRemoveBitmasksResults.SelectMany<byte[], byte>(x => x).ToArray();
                            modeIndexMacrosBytesList.Add(modeIndexRemoveBitmasksResultsBytes);
                        }

                        // The mode block is laid out as the optional bitmask prefix, the mode
                        // header, the optional delay, then the jump block.
                        modeIndexMacrosBytesList.Add(modeIndexTurboRemoveMaskMacrosBytesHeader);
                        if (isDelayPresent)
                        {
                            modeIndexMacrosBytesList.Add(jumpToLayerInternalDelayArray);
                        }
                        modeIndexMacrosBytesList.Add(jumpToLayerExecutedVirtualGlobalDigitalButtonsMacrosBytes);

                        var modeIndexTurboByteArray = modeIndexMacrosBytesList.SelectMany<byte[], byte>(x => x).ToArray();
                        // The same array is used for the press and one-key programs. The zero
                        // return byte is added to both only when bAddFinalReturnByte is true.
                        macroBytesList.Add(modeIndexTurboByteArray);
                        oneKeyMappingBytesList.Add(modeIndexTurboByteArray);
                        if (bAddFinalReturnByte)
                        {
                            macroBytesList.Add(pressReturnByte);
                            oneKeyMappingBytesList.Add(pressReturnByte);
                        }

                        // The release program resets the three jump-executed buttons of every mask
                        // condition with all four buttons valid. Each reset is guarded by the
                        // mask's button, with a length equal to the reset bytes. For activators
                        // with no shift, the reset-hold blocks added earlier come before these.
                        foreach (var maskItemCondition in maskItemConditions)
                        {
                            if (maskItemCondition.VirtualGlobalButton?.IsValid() == true &&
                                maskItemCondition.VirtualGlobalButton?.JumpToLayerExecutedVirtualGlobalDigitalButton?.IsValid() == true &&
                                maskItemCondition.VirtualGlobalButton?.JumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton?.IsValid() == true &&
                                maskItemCondition.VirtualGlobalButton?.JumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton?.IsValid() == true)
                            {
                                uint virtualGlobalButtonIndex = maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                                uint jumpToLayerVirtualGlobalButtonIndex = maskItemCondition.VirtualGlobalButton.JumpToLayerExecutedVirtualGlobalDigitalButton.VirtualGlobalButtonIndex;
                                uint jumpToLayerDoubleVirtualGlobalButtonIndex = maskItemCondition.VirtualGlobalButton.JumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton.VirtualGlobalButtonIndex;
                                uint jumpToLayerTripleVirtualGlobalButtonIndex = maskItemCondition.VirtualGlobalButton.JumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton.VirtualGlobalButtonIndex;
                                byte[] resetMacroBytes = new List<byte[]>
                                {
                                    CompileVirtualGlobalDigitalButtonReset(jumpToLayerVirtualGlobalButtonIndex),
                                    CompileVirtualGlobalDigitalButtonReset(jumpToLayerDoubleVirtualGlobalButtonIndex),
                                    CompileVirtualGlobalDigitalButtonReset(jumpToLayerTripleVirtualGlobalButtonIndex)
                                }.SelectMany<byte[], byte>(x => x).ToArray();
                                releaseMacroBytesList.Add(new byte[] { 30, 0, 0, (byte)(virtualGlobalButtonIndex % 256u), (byte)(virtualGlobalButtonIndex / 256u), (byte)(resetMacroBytes.Length % 256), (byte)(resetMacroBytes.Length / 256) });
                                releaseMacroBytesList.Add(resetMacroBytes);
                            }
                        }

                        // The release program on this route always ends with the zero return byte,
                        // even when bAddFinalReturnByte is false.
                        releaseMacroBytesList.Add(pressReturnByte);

                        _activatorCompiledPressMacroBytes = macroBytesList.SelectMany(bytes => bytes).ToArray();
                        _activatorCompiledReleaseMacroBytes = releaseMacroBytesList.SelectMany(bytes => bytes).ToArray();
                        _activatorCompiledOneKeyMappingBytes = oneKeyMappingBytesList.SelectMany(bytes => bytes).ToArray();
                        // The reset-hold output stays null unless at least one reset-hold block
                        // was built above.
                        if (jtlMacroBytesList.Count > 0)
                        {
                            _activatorCompiledResetHoldJumpToLayerMappingBytes = jtlMacroBytesList.SelectMany(bytes => bytes).ToArray();
                        }
                        return true;
                    }

                    // When no jump can be compiled, the press and one-key programs get the same
                    // two-byte suffix as the no-rumble case. It is 255 then 0, or 255 twice for
                    // start and release activators.
                    byte[] noJumpSuffix = new byte[] { 255, 0 };
                    if (_activator.IsStartActivator || _activator.IsReleaseActivator)
                    {
                        noJumpSuffix[1] = 255;
                    }
                    macroBytesList.Add(noJumpSuffix);
                    oneKeyMappingBytesList.Add(noJumpSuffix);
                    releaseMacroBytesList.Add(pressReturnByte);

                    _activatorCompiledPressMacroBytes = macroBytesList.SelectMany(bytes => bytes).ToArray();
                    _activatorCompiledReleaseMacroBytes = releaseMacroBytesList.SelectMany(bytes => bytes).ToArray();
                    _activatorCompiledOneKeyMappingBytes = oneKeyMappingBytesList.SelectMany(bytes => bytes).ToArray();
                    return true;
                }

                // On the general route, repeats put a loop-counter setter first.
                // currentByteArrayIndex then marks the list element after it, and the repeat and
                // break offsets are measured from that element. If the setter comes back empty,
                // the index stays 0.
                if (repeatCount > 1)
                {
                    byte[] loopCounterBytes = CompileRepeatSetLoopCounter((uint)repeatCount);
                    if (loopCounterBytes.Length > 0)
                    {
                        macroBytesList.Add(loopCounterBytes);
                        currentByteArrayIndex = macroBytesList.Count;
                    }
                }

                // A binding with no macro entries compiles its mapped key here. The entry loop
                // further down then runs no iterations, because the sequence is empty.
                if (_activator.MacroSequence.Count == 0)
                {
                    KeyScanCodeV2 mappedKeyScanCodeV2 = _activator.MappedKey as KeyScanCodeV2;
                    // MappedKey values that are not KeyScanCodeV2, or that are NoInheritance, or
                    // whose mapped bytes are 0 or 85, skip this block. A user command is checked
                    // separately below.
                    if (mappedKeyScanCodeV2 != null && mappedKeyScanCodeV2 != KeyScanCodeV2.NoInheritance && _activator.MappedKeyBytes != 0 && _activator.MappedKeyBytes != 85)
                    {
                        // For mouse analog output, an analog trigger on a controller with analog
                        // triggers uses the trigger's deflection curve. Any other source uses the
                        // digital mouse template with the mask lists.
                        if (KeyScanCodeV2.IsMappedKeyByteMouseAnalog(_activator.MappedKeyBytes))
                        {
                            byte[] computerAnalogCommand;
                            if (controllerAnalogTriggersPresent && (_activator.GamepadButton == GamepadButton.BTN_LEFT_TRIGGER || _activator.GamepadButton == GamepadButton.BTN_RIGHT_TRIGGER))
                            {
                                // The curve starts from the default. When the trigger's
                                // RightDeadZone is 1 to 32768, travel Low maps to output 0, and
                                // points 1 to 3 map travel RightDeadZone to full 32768. For
                                // example, Low 2000 and RightDeadZone 30000 reach full output at
                                // 30000 of travel.
                                JALRALIA_GAMEPAD_STICK_DEFLECTION deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                                XBUtils.SetStickCurveDeflectionDefault(ref deflection);
                                // Only the first controller's bitmask is used, truncated to 16
                                // bits.
                                ushort controllerSerial = (ushort)controllerBitmaskList[0];
                                MainXBBindingCollection mainXBBindingCollection = _activator.HostDictionary?.HostXBBinding?.HostCollection?.SubConfigData?.MainXBBindingCollection;
                                if (mainXBBindingCollection != null)
                                {
                                    ushort Low = 0;
                                    ushort RightDeadZone = 0;
                                    if (_activator.GamepadButton == GamepadButton.BTN_LEFT_TRIGGER)
                                    {
                                        Low = mainXBBindingCollection.LeftTrigger.Low;
                                        RightDeadZone = mainXBBindingCollection.LeftTrigger.RightDeadZone;
                                    }
                                    if (_activator.GamepadButton == GamepadButton.BTN_RIGHT_TRIGGER)
                                    {
                                        Low = mainXBBindingCollection.RightTrigger.Low;
                                        RightDeadZone = mainXBBindingCollection.RightTrigger.RightDeadZone;
                                    }
                                    if (RightDeadZone > 0 && RightDeadZone <= 32768)
                                    {
                                        deflection.HorizontalPoint[0].TravelDistance = Low;
                                        deflection.HorizontalPoint[0].NewValue = 0;
                                        deflection.HorizontalPoint[1].TravelDistance = RightDeadZone;
                                        deflection.HorizontalPoint[1].NewValue = 32768;
                                        deflection.HorizontalPoint[2].TravelDistance = RightDeadZone;
                                        deflection.HorizontalPoint[2].NewValue = 32768;
                                        deflection.HorizontalPoint[3].TravelDistance = RightDeadZone;
                                        deflection.HorizontalPoint[3].NewValue = 32768;
                                    }
                                }
                                List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints = PrepareDeflectionPointsForCompiler(ref deflection, false, 0);
                                computerAnalogCommand = CompileMouseAnalogBytes(controllerSerial, false, ref deflectionPoints, additionalStickNativeMode, configDataAnalyzer.Performance, (byte)mouseData.MouseSensitivity, (byte)mouseData.WheelDeflection, REWASD_CURVE_TYPE.XBEliteCurveParabolic, 0, 0);
                            }
                            else
                            {
                                computerAnalogCommand = CompileMouseDigitalBytes(ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, (byte)mouseData.MouseSensitivity, (byte)mouseData.MouseDeflection, (byte)mouseData.MouseAcceleration, (byte)mouseData.WheelDeflection, REWASD_CURVE_TYPE.XBEliteCurveParabolic);
                            }
                            if (computerAnalogCommand != null)
                            {
                                macroBytesList.Add(computerAnalogCommand);

                                // For a mouse wheel, the one-key program gets a six-byte command
                                // whose fifth byte is MappedKeyBytes - 240 + 66. For example, 242
                                // gives 68.
                                if (mappedKeyScanCodeV2.IsMouseWheel)
                                {
                                    byte virtualButtonIndex = (byte)(_activator.MappedKeyBytes - 240 + 66);
                                    oneKeyMappingBytesList.Add(new byte[] { 150, 79, 120, 0, virtualButtonIndex, 79 });
                                }
                            }
                        }
                        else if (KeyScanCodeV2.IsMappedVirtualGamepadGyro(_activator.MappedKeyBytes))
                        {
                            //Virtual gyro
                            byte virtualGyroCommand = FindVirtualGyroCommandByKeyScanCode(mappedKeyScanCodeV2);
                            // A zero gyro command compiles nothing for this mapping, and nothing
                            // is added to the one-key program.
                            if (virtualGyroCommand != 0)
                            {
                                byte[] pressByteArray;
                                // The plus pitch, roll and yaw codes map to RightStickRight, and
                                // every other gyro code maps to RightStickUp. This value is used
                                // only by the digital template below.
                                VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonEnum = mappedKeyScanCodeV2 == KeyScanCodeV2.VirtualGyroPitchPlus || mappedKeyScanCodeV2 == KeyScanCodeV2.VirtualGyroRollPlus || mappedKeyScanCodeV2 == KeyScanCodeV2.VirtualGyroYawPlus ? VirtualGlobalAnalogButtonEnum.RightStickRight : VirtualGlobalAnalogButtonEnum.RightStickUp;
                                if (controllerAnalogTriggersPresent && (_activator.GamepadButton == GamepadButton.BTN_LEFT_TRIGGER || _activator.GamepadButton == GamepadButton.BTN_RIGHT_TRIGGER))
                                {
                                    // The analog trigger path builds the same trigger curve as the
                                    // mouse analog case. It also picks trigger index 3 for the
                                    // left trigger and 4 for the right, and passes modeIndex and
                                    // breakOnShiftChange to VirtualGyroAnalogDirectionPress.
                                    ushort controllerSerial = (ushort)controllerBitmaskList[0];
                                    byte triggerIndex = 0;
                                    ushort Low = 0;
                                    ushort RightDeadZone = 0;
                                    JALRALIA_GAMEPAD_STICK_DEFLECTION deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                                    XBUtils.SetStickCurveDeflectionDefault(ref deflection);
                                    MainXBBindingCollection mainXBBindingCollection = _activator.HostDictionary?.HostXBBinding?.HostCollection?.SubConfigData?.MainXBBindingCollection;
                                    if (mainXBBindingCollection != null)
                                    {
                                        if (_activator.GamepadButton == GamepadButton.BTN_LEFT_TRIGGER)
                                        {
                                            Low = mainXBBindingCollection.LeftTrigger.Low;
                                            RightDeadZone = mainXBBindingCollection.LeftTrigger.RightDeadZone;
                                        }
                                        if (_activator.GamepadButton == GamepadButton.BTN_RIGHT_TRIGGER)
                                        {
                                            Low = mainXBBindingCollection.RightTrigger.Low;
                                            RightDeadZone = mainXBBindingCollection.RightTrigger.RightDeadZone;
                                        }
                                        if (RightDeadZone > 0 && RightDeadZone <= 32768)
                                        {
                                            deflection.HorizontalPoint[0].TravelDistance = Low;
                                            deflection.HorizontalPoint[0].NewValue = 0;
                                            deflection.HorizontalPoint[1].TravelDistance = RightDeadZone;
                                            deflection.HorizontalPoint[1].NewValue = 32768;
                                            deflection.HorizontalPoint[2].TravelDistance = RightDeadZone;
                                            deflection.HorizontalPoint[2].NewValue = 32768;
                                            deflection.HorizontalPoint[3].TravelDistance = RightDeadZone;
                                            deflection.HorizontalPoint[3].NewValue = 32768;
                                        }
                                    }
                                    List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints = PrepareDeflectionPointsForCompiler(ref deflection, false, 0);
                                    if (_activator.GamepadButton == GamepadButton.BTN_LEFT_TRIGGER)
                                    {
                                        triggerIndex = 3;
                                    }
                                    if (_activator.GamepadButton == GamepadButton.BTN_RIGHT_TRIGGER)
                                    {
                                        triggerIndex = 4;
                                    }
                                    pressByteArray = VirtualGyroAnalogDirectionPress(_activator.GamepadButton, controllerSerial, false, virtualGyroCommand, false, ref deflectionPoints, maxDeflectionData, triggerIndex, modeIndex, additionalStickNativeMode, configDataAnalyzer.Performance, breakOnShiftChange);
                                }
                                else
                                {
                                    // Non-trigger sources use the masked digital gyro template
                                    // with the virtual gyro settings, the performance setting and
                                    // modeIndex.
                                    pressByteArray = VirtualGyroDigitalTemplateWithMask(ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, maxDeflectionData, virtualDeviceSettings.VirtualGyro, virtualGlobalAnalogButtonEnum, configDataAnalyzer.Performance, virtualGyroCommand, breakOnShiftChange, modeIndex);
                                }

                                // For gyro mappings, the one-key program gets only a single byte,
                                // 255.
                                if (pressByteArray != null)
                                {
                                    macroBytesList.Add(pressByteArray);

                                    oneKeyMappingBytesList.Add(new byte[] { 255 });
                                }
                            }
                        }
                        else if (KeyScanCodeV2.IsMappedVirtualGamepad(_activator.MappedKeyBytes))
                        {
                            //Virtual gamepad
                            KeyScanCodeV2 scanCode = KeyScanCodeV2.GetKeyScanCodeByIndex(_activator.MappedKeyBytes);
                            // A code with no scan code, NoMap, compiles nothing.
                            if (scanCode != KeyScanCodeV2.NoMap)
                            {
                                GamepadButton gamepadButton = KeyScanCodeV2.FindGamepadButtonByKeyScanCode(scanCode);
                                // Touchpad targets split into touches, which press and later
                                // release, and swipes or zoom, which are compiled as gestures with
                                // duration 250.
                                if (gamepadButton.IsAnyVirtualTouchpad())
                                {
                                    if (gamepadButton.IsTouchpadOneFingerTouch() || gamepadButton.IsTouchpadTwoFingersTouch())
                                    {
                                        byte[] pressByteArray = gamepadButton.IsTouchpadTwoFingersTouch() ? CompileVirtualGamepadTouchpadTwoFingersPress() : CompileVirtualGamepadTouchpadOneFingerPress(gamepadButton);
                                        if (pressByteArray == null)
                                        {
                                            // A null press array rejects the whole activator with
                                            // false. The compiled fields stay null.
                                            return false;
                                        }
                                        macroBytesList.Add(pressByteArray);

                                        oneKeyMappingBytesList.Add(pressByteArray);
                                        // The one-key release pause is 10, or 20 with
                                        // oneKeyCustomPauseOnRelease. Start and release activators
                                        // get 20 either way.
                                        byte pauseByte = 10;

                                        if (oneKeyCustomPauseOnRelease)
                                        {
                                            pauseByte = 20;
                                        }
                                        byte[] pauseBytes = CompilePauseDuration(pauseByte);

                                        if (_activator.IsStartActivator || _activator.IsReleaseActivator)
                                        {
                                            pauseBytes = CompilePauseDuration(20);
                                        }
                                        oneKeyMappingBytesList.Add(pauseBytes);
                                        byte[] touchpadOneFingerReleaseBytes = CompileVirtualGamepadTouchpadTwoFingersRelease();
                                        oneKeyMappingBytesList.Add(touchpadOneFingerReleaseBytes);

                                        if (!toggleFlag && !turboFlag) //because inner loop compile may also happen
                                        {
                                            // Without turbo or toggle, a Down touchpad binding is
                                            // recorded in macroUsedTouchpadBindings. That list is
                                            // later passed to CompileLoopGoto.
                                            GamepadButtonDescription gamepadButtonDescription = GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(gamepadButton);
                                            macroUsedTouchpadBindings.Add(new MacroGamepadBinding(gamepadButtonDescription, MacroKeyType.Down));
                                        }
                                    }
                                    else if (gamepadButton.IsTouchpadOneFingerSwipe() || gamepadButton.IsTouchpadTwoFingersSwipe() || gamepadButton.IsTouchpadZoom())
                                    {
                                        byte[] singleSwipeByteArray = null;
                                        if (gamepadButton.IsTouchpadOneFingerSwipe())
                                        {
                                            // Each gesture kind compiles with duration 250, the
                                            // hold flag off and the mask lists passed by
                                            // reference. The same array goes to the press and
                                            // one-key programs.
                                            singleSwipeByteArray = CompileVirtualGamepadTouchpadSwipeOneFinger(false, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, gamepadButton, 250, false);
                                        }
                                        else if (gamepadButton.IsTouchpadTwoFingersSwipe())
                                        {
                                            singleSwipeByteArray = CompileVirtualGamepadTouchpadSwipeTwoFingers(false, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, gamepadButton, 250, false);
                                        }
                                        else if (gamepadButton.IsTouchpadZoom())
                                        {
                                            singleSwipeByteArray = CompileVirtualGamepadTouchpadZoom(false, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, gamepadButton, 250, false);
                                        }
                                        macroBytesList.Add(singleSwipeByteArray);

                                        oneKeyMappingBytesList.Add(singleSwipeByteArray);
                                        // As for touches, the one-key program then gets a pause of
                                        // 10, or 20 with oneKeyCustomPauseOnRelease or for start
                                        // and release activators, followed by a touch release.
                                        byte pauseByte = 10;

                                        if (oneKeyCustomPauseOnRelease)
                                        {
                                            pauseByte = 20;
                                        }
                                        byte[] pauseBytes = CompilePauseDuration(pauseByte);

                                        if (_activator.IsStartActivator || _activator.IsReleaseActivator)
                                        {
                                            pauseBytes = CompilePauseDuration(20);
                                        }
                                        oneKeyMappingBytesList.Add(pauseBytes);
                                        byte[] touchpadOneFingerReleaseBytes = CompileVirtualGamepadTouchpadTwoFingersRelease();
                                        oneKeyMappingBytesList.Add(touchpadOneFingerReleaseBytes);
                                    }
                                }
                                else
                                {
                                    // isAnalogTriggerMapping covers an analog trigger source
                                    // mapped to a trigger or a stick direction, on a single
                                    // activator without turbo or toggle.
                                    bool isAnalogTriggerMapping = controllerAnalogTriggersPresent
                                        && (_activator.GamepadButton == GamepadButton.BTN_LEFT_TRIGGER || _activator.GamepadButton == GamepadButton.BTN_RIGHT_TRIGGER)
                                        && (gamepadButton == GamepadButton.BTN_LEFT_TRIGGER || gamepadButton == GamepadButton.BTN_RIGHT_TRIGGER || gamepadButton.IsAnyStickDirection())
                                        && _activator.IsSingleActivator && !toggleFlag && !turboFlag;

                                    if (isAnalogTriggerMapping)
                                    {
                                        ushort controllerSerial = (ushort)controllerBitmaskList[0];
                                        byte loopCounterVar = 0;
                                        byte analogValue = 0;
                                        byte triggerIndex = 0;
                                        bool analogValueIsNegative = false;
                                        byte[] loopCommand = null;
                                        byte[] loopResetCommand = null;
                                        bool isDeflectionLimited = false;
                                        ushort Low = 0;
                                        ushort RightDeadZone = 0;
                                        // This builds the same trigger curve as the mouse case.
                                        // isDeflectionLimited records that the RightDeadZone range
                                        // test passed, and Low and RightDeadZone are passed on to
                                        // VirtualTriggerPressWithMask.
                                        JALRALIA_GAMEPAD_STICK_DEFLECTION deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                                        XBUtils.SetStickCurveDeflectionDefault(ref deflection);
                                        MainXBBindingCollection mainXBBindingCollection = _activator.HostDictionary?.HostXBBinding?.HostCollection?.SubConfigData?.MainXBBindingCollection;
                                        if (mainXBBindingCollection != null)
                                        {
                                            if (_activator.GamepadButton == GamepadButton.BTN_LEFT_TRIGGER)
                                            {
                                                Low = mainXBBindingCollection.LeftTrigger.Low;
                                                RightDeadZone = mainXBBindingCollection.LeftTrigger.RightDeadZone;
                                            }
                                            if (_activator.GamepadButton == GamepadButton.BTN_RIGHT_TRIGGER)
                                            {
                                                Low = mainXBBindingCollection.RightTrigger.Low;
                                                RightDeadZone = mainXBBindingCollection.RightTrigger.RightDeadZone;
                                            }
                                            if (RightDeadZone > 0 && RightDeadZone <= 32768)
                                            {
                                                isDeflectionLimited = true;
                                                deflection.HorizontalPoint[0].TravelDistance = Low;
                                                deflection.HorizontalPoint[0].NewValue = 0;
                                                deflection.HorizontalPoint[1].TravelDistance = RightDeadZone;
                                                deflection.HorizontalPoint[1].NewValue = 32768;
                                                deflection.HorizontalPoint[2].TravelDistance = RightDeadZone;
                                                deflection.HorizontalPoint[2].NewValue = 32768;
                                                deflection.HorizontalPoint[3].TravelDistance = RightDeadZone;
                                                deflection.HorizontalPoint[3].NewValue = 32768;
                                            }
                                        }
                                        List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints = PrepareDeflectionPointsForCompiler(ref deflection, false, 0);
                                        // Both triggers use loop variable 0x24. Because
                                        // isAnalogTriggerMapping requires a trigger source,
                                        // loopCounterVar is always set on this path.
                                        if (_activator.GamepadButton == GamepadButton.BTN_LEFT_TRIGGER)
                                        {
                                            triggerIndex = 3;
                                            loopCounterVar = 0x24;
                                        }
                                        if (_activator.GamepadButton == GamepadButton.BTN_RIGHT_TRIGGER)
                                        {
                                            triggerIndex = 4;
                                            loopCounterVar = 0x24;
                                        }

                                        if (gamepadButton.IsAnyStickDirection())
                                        {
                                            //Stick mapping
                                            if (IsVirtualGlobalAnalogEnumValid(gamepadButton, false))
                                            {
                                                VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonEnum = GetVirtualGlobalAnalogEnum(gamepadButton, false);

                                                // analogValue is 131 for left stick up and down, 130
                                                // for left stick left and right, 133 for right stick
                                                // up and down, and 132 for right stick left and
                                                // right. Left and down directions also set
                                                // analogValueIsNegative. For example, right stick
                                                // down gives 133 and negative.
                                                if (Equals(scanCode, KeyScanCodeV2.GamepadButtonLeftStickUp) || Equals(scanCode, KeyScanCodeV2.GamepadButtonLeftStickDown))
                                                {
                                                    analogValue = 131;
                                                }
                                                if (Equals(scanCode, KeyScanCodeV2.GamepadButtonLeftStickLeft) || Equals(scanCode, KeyScanCodeV2.GamepadButtonLeftStickRight))
                                                {
                                                    analogValue = 130;
                                                }
                                                if (Equals(scanCode, KeyScanCodeV2.GamepadButtonLeftStickLeft) || Equals(scanCode, KeyScanCodeV2.GamepadButtonLeftStickDown))
                                                {
                                                    analogValueIsNegative = true;
                                                }

                                                if (Equals(scanCode, KeyScanCodeV2.GamepadButtonRightStickUp) || Equals(scanCode, KeyScanCodeV2.GamepadButtonRightStickDown))
                                                {
                                                    analogValue = 133;
                                                }
                                                if (Equals(scanCode, KeyScanCodeV2.GamepadButtonRightStickLeft) || Equals(scanCode, KeyScanCodeV2.GamepadButtonRightStickRight))
                                                {
                                                    analogValue = 132;
                                                }
                                                if (Equals(scanCode, KeyScanCodeV2.GamepadButtonRightStickLeft) || Equals(scanCode, KeyScanCodeV2.GamepadButtonRightStickDown))
                                                {
                                                    analogValueIsNegative = true;
                                                }

                                                if (loopCounterVar != 0 && analogValue != 0)
                                                {
                                                    // The global and local relative-axis variables are
                                                    // looked up from the analog value and the source
                                                    // trigger index. The press loop and its release
                                                    // command are built from them.
                                                    byte varGlobalVirtualStickRelativeAxis = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)analogValue, GetTriggerIndex(_activator.GamepadButton));
                                                    byte varLocalVirtualStickRelativeAxis = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)analogValue, GetTriggerIndex(_activator.GamepadButton));
                                                    loopCommand = VirtualDirectionPress(configDataAnalyzer, _activator.GamepadButton, controllerSerial, false, analogValue, analogValueIsNegative, GetTriggerIndex(_activator.GamepadButton), varGlobalVirtualStickRelativeAxis, varLocalVirtualStickRelativeAxis, ref deflectionPoints, triggerIndex, modeIndex, additionalStickNativeMode);
                                                    loopResetCommand = VirtualDirectionRelease(configDataAnalyzer, analogValue, GetTriggerIndex(_activator.GamepadButton), varGlobalVirtualStickRelativeAxis, varLocalVirtualStickRelativeAxis, triggerIndex);
                                                    // Max deflection comes from the virtual stick
                                                    // settings and is clamped to 32767. The pressed
                                                    // value is max minus 1 for positive commands and
                                                    // minus max for negative ones. For example,
                                                    // MaxDeflection 40000 clamps to 32767, which gives
                                                    // 32766 or -32767.
                                                    int maxDeflectionValue = 32767; //default maximum
                                                    if (virtualDeviceSettings != null)
                                                    {
                                                        if (gamepadButton.IsLeftStickDirection())
                                                        {
                                                            maxDeflectionValue = (int)virtualDeviceSettings.VirtualLeftStick.MaxDeflection;
                                                        }
                                                        if (gamepadButton.IsRightStickDirection())
                                                        {
                                                            maxDeflectionValue = (int)virtualDeviceSettings.VirtualRightStick.MaxDeflection;
                                                        }
                                                        if (maxDeflectionValue >= 32768) //maximum valid deflection point
                                                        {
                                                            maxDeflectionValue = 32767;
                                                        }
                                                    }
                                                    int analogValueAbsoluteResult = maxDeflectionValue - 1;
                                                    if (!IsVirtualStickCommandPositive(virtualGlobalAnalogButtonEnum))
                                                    {
                                                        analogValueAbsoluteResult = 0 - maxDeflectionValue;
                                                    }
                                                    // For a stick target, the one-key program is full
                                                    // deflection, a pause of 10 or 20, then zero.
                                                    byte[] stickReleaseOnce = CompileVirtualGamepadStickAbsoluteDirection(configDataAnalyzer, virtualGlobalAnalogButtonEnum, analogValueAbsoluteResult, false);
                                                    if (stickReleaseOnce != null)
                                                    {
                                                        oneKeyMappingBytesList.Add(stickReleaseOnce);
                                                    }
                                                    byte pauseByte = 10;

                                                    if (oneKeyCustomPauseOnRelease)
                                                    {
                                                        pauseByte = 20;
                                                    }
                                                    byte[] pauseBytes = CompilePauseDuration(pauseByte);
                                                    oneKeyMappingBytesList.Add(pauseBytes);

                                                    byte[] stickReleaseZero = CompileVirtualGamepadStickAbsoluteDirection(configDataAnalyzer, virtualGlobalAnalogButtonEnum, 0, false);
                                                    if (stickReleaseZero != null)
                                                    {
                                                        oneKeyMappingBytesList.Add(stickReleaseZero);
                                                    }
                                                }
                                            }
                                        }
                                        else if (IsVirtualGamepadDigitalButtonValid(gamepadButton, controllerProfile.VirtualType))
                                        {
                                            //Button mapping
                                            byte varLocalVirtualTrigger = GetVirtualGamepadDigitalButton(gamepadButton, 1u);
                                            // Trigger targets get analogValue 128. The loop, its
                                            // reset and the one-key steps are built only when both
                                            // loopCounterVar and analogValue are non-zero.
                                            if (gamepadButton == GamepadButton.BTN_LEFT_TRIGGER || gamepadButton == GamepadButton.BTN_RIGHT_TRIGGER)
                                            {
                                                analogValue = 128;
                                            }

                                            if (loopCounterVar != 0 && analogValue != 0)
                                            {
                                                // The press loop receives the curve's limits along
                                                // with both trigger indices, so the output follows
                                                // the source trigger's travel.
                                                loopCommand = VirtualTriggerPressWithMask(configDataAnalyzer, controllerSerial, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, loopCounterVar, GetTriggerIndex(_activator.GamepadButton), analogValue, GetTriggerIndex(gamepadButton), triggerIndex, isDeflectionLimited, Low, RightDeadZone);
                                                loopResetCommand = VirtualTriggerRelease(configDataAnalyzer, analogValue, GetTriggerIndex(gamepadButton), triggerIndex);

                                                byte[] digitalButtonReleaseOnce = CompileVirtualGamepadButtonDown(configDataAnalyzer, varLocalVirtualTrigger);
                                                oneKeyMappingBytesList.Add(digitalButtonReleaseOnce);

                                                byte pauseByte = 10;

                                                if (oneKeyCustomPauseOnRelease)
                                                {
                                                    pauseByte = 20;
                                                }
                                                byte[] pauseBytes = CompilePauseDuration(pauseByte);
                                                oneKeyMappingBytesList.Add(pauseBytes);

                                                // The 14-byte zero command embeds the output bitmask
                                                // for 128 and the output bitmask for 91, each split
                                                // low and high. It also embeds the trigger index,
                                                // the target trigger index minus one, and the
                                                // digital button variable.
                                                byte[] digitalButtonReleaseZero = new byte[] { 150, triggerIndex, 0x00, 0x00, analogValue, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(analogValue) % 256u), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(analogValue) / 256u), triggerIndex, (byte)(GetTriggerIndex(gamepadButton) - 1), 91, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(91) % 256u), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(91) / 256u), varLocalVirtualTrigger, 0 };

                                                oneKeyMappingBytesList.Add(digitalButtonReleaseZero);
                                            }
                                        }
                                        // The loop goes into the press program, and its reset into
                                        // the release program, only when both were built.
                                        if (loopCounterVar != 0 && analogValue != 0 && loopCommand != null && loopResetCommand != null)
                                        {
                                            macroBytesList.Add(loopCommand);
                                            releaseMacroBytesList.Add(loopResetCommand);
                                        }
                                    }
                                    else if (isVirtualDS3 && controllerTypeList[0].IsSonyDS3() && _activator.GamepadButton.IsDS3AnalogButton() && gamepadButton == _activator.GamepadButton && _activator.IsSingleActivator && !toggleFlag && !turboFlag)
                                    {
                                        //Sony DS3 mapping
                                        ushort controllerSerial = (ushort)controllerBitmaskList[0];
                                        byte[] loopCommand = null;
                                        byte[] loopResetCommand = null;
                                        if (IsVirtualGamepadDigitalButtonValid(gamepadButton, controllerProfile.VirtualType))
                                        {
                                            byte varLocalVirtualTrigger = GetVirtualGamepadDigitalButton(gamepadButton, 1u);
                                            loopCommand = VirtualDS3PressWithMask(configDataAnalyzer, controllerSerial, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, 36, GetTriggerIndex(_activator.GamepadButton), 128, GetTriggerIndex(gamepadButton), 3);
                                            loopResetCommand = VirtualDS3Release(configDataAnalyzer, 128, GetTriggerIndex(gamepadButton), 3);

                                            byte[] digitalButtonReleaseOnce = CompileVirtualGamepadButtonDown(configDataAnalyzer, varLocalVirtualTrigger);
                                            oneKeyMappingBytesList.Add(digitalButtonReleaseOnce);

                                            byte pauseByte = 10;

                                            if (oneKeyCustomPauseOnRelease)
                                            {
                                                pauseByte = 20;
                                            }
                                            byte[] pauseBytes = CompilePauseDuration(pauseByte);
                                            oneKeyMappingBytesList.Add(pauseBytes);

                                            byte[] digitalButtonReleaseZero = new byte[] { 150, 3, 0x00, 0x00, 128, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(128) % 256u), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(128) / 256u), 3, (byte)(GetTriggerIndex(gamepadButton) - 1), 91, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(91) % 256u), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(91) / 256u), varLocalVirtualTrigger, 0 };

                                            oneKeyMappingBytesList.Add(digitalButtonReleaseZero);
                                        }

                                        if (loopCommand != null && loopResetCommand != null)
                                        {
                                            macroBytesList.Add(loopCommand);
                                            releaseMacroBytesList.Add(loopResetCommand);
                                        }
                                    }
                                    else if (gamepadButton.IsAnyStickDirection())
                                    {
                                        //Stick mapping
                                        if (IsVirtualGlobalAnalogEnumValid(gamepadButton, false))
                                        {
                                            // Plain stick targets cover sticks from non-trigger
                                            // sources and from any source under turbo or toggle.
                                            VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonEnum = GetVirtualGlobalAnalogEnum(gamepadButton, false);
                                            int maxDeflectionValue = 32767; //default maximum
                                            VirtualStickSettings virtualStickSettings = null;
                                            byte[] loopCommand;

                                            if (toggleFlag)
                                            {
                                                // Under toggle, a long activator first adds a stick
                                                // reset using variable 0x30 and a four-byte group
                                                // with 0x30 and 1. Every toggle stick then adds a
                                                // four-byte group on the stick's own running
                                                // variable.
                                                if (_activator.IsLongActivator)
                                                {
                                                    byte[] secondeStickSwapValue = CompileResetVirtualStick(configDataAnalyzer, 0x30);
                                                    macroBytesList.Add(secondeStickSwapValue);

                                                    byte[] isTimeExceed = new byte[] { 0x96, 0x30, 1, 0 };
                                                    macroBytesList.Add(isTimeExceed);
                                                }
                                                byte virtualStickRunningVar = GetVirtualStickRunningVar(virtualGlobalAnalogButtonEnum);
                                                byte[] activatorActiveArray = new byte[] { 0x96, virtualStickRunningVar, 1, 0 };
                                                macroBytesList.Add(activatorActiveArray);
                                            }

                                            // The maximum deflection follows the same rule as the
                                            // trigger path: the settings value clamped to 32767,
                                            // then max minus 1 or minus max. For example, the
                                            // default 32767 gives 32766 for positive and -32767
                                            // for negative.
                                            if (virtualDeviceSettings != null)
                                            {
                                                if (gamepadButton.IsLeftStickDirection())
                                                {
                                                    virtualStickSettings = virtualDeviceSettings.VirtualLeftStick;
                                                    maxDeflectionValue = (int)virtualStickSettings.MaxDeflection;
                                                }
                                                if (gamepadButton.IsRightStickDirection())
                                                {
                                                    virtualStickSettings = virtualDeviceSettings.VirtualRightStick;
                                                    maxDeflectionValue = (int)virtualStickSettings.MaxDeflection;
                                                }
                                                if (maxDeflectionValue >= 32768) //maximum valid deflection point
                                                {
                                                    maxDeflectionValue = 32767;
                                                }
                                            }
                                            int analogValueAbsoluteResult = maxDeflectionValue - 1;
                                            if (!IsVirtualStickCommandPositive(virtualGlobalAnalogButtonEnum))
                                            {
                                                analogValueAbsoluteResult = 0 - maxDeflectionValue;
                                            }

                                            // A stick binding without turbo or toggle uses the
                                            // masked analog template. Turbo or toggle use a fixed
                                            // absolute deflection instead.
                                            if (!toggleFlag && !turboFlag)
                                            {
                                                loopCommand = VirtualGamepadStickAnalogDirectionTemplateWithMask(configDataAnalyzer, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, maxDeflectionData, virtualStickSettings, virtualGlobalAnalogButtonEnum, breakOnShiftChange, modeIndex);
                                            }
                                            else
                                            {
                                                loopCommand = CompileVirtualGamepadStickAbsoluteDirection(configDataAnalyzer, virtualGlobalAnalogButtonEnum, analogValueAbsoluteResult, false);
                                            }
                                            if (loopCommand != null)
                                            {
                                                macroBytesList.Add(loopCommand);
                                            }

                                            byte[] stickReleaseOnce = CompileVirtualGamepadStickAbsoluteDirection(configDataAnalyzer, virtualGlobalAnalogButtonEnum, analogValueAbsoluteResult, false);
                                            if (stickReleaseOnce != null)
                                            {
                                                oneKeyMappingBytesList.Add(stickReleaseOnce);
                                            }
                                            byte pauseByte = 10;

                                            if (oneKeyCustomPauseOnRelease)
                                            {
                                                pauseByte = 20;
                                            }
                                            byte[] pauseBytes = CompilePauseDuration(pauseByte);
                                            oneKeyMappingBytesList.Add(pauseBytes);

                                            byte[] stickReleaseZero = CompileVirtualGamepadStickAbsoluteDirection(configDataAnalyzer, virtualGlobalAnalogButtonEnum, 0, false);
                                            if (stickReleaseZero != null)
                                            {
                                                oneKeyMappingBytesList.Add(stickReleaseZero);
                                            }
                                        }
                                    }
                                    else if (IsVirtualGamepadDigitalButtonValid(gamepadButton, controllerProfile.VirtualType))
                                    {
                                        //Digital button mapping
                                        byte varLocalVirtualDigitalButton = GetVirtualGamepadDigitalButton(gamepadButton, 1u);
                                        // For a mouse scroll source, the press program is replaced
                                        // by button down, a three-byte command with 50, button up
                                        // and return. Any header or repeat setter is discarded.
                                        // The method returns true at once with an empty release
                                        // program, and the one-key field stays null.
                                        if (_activator.GamepadButton.IsMouseScroll())
                                        {
                                            macroBytesList.Clear();
                                            macroBytesList.Add(CompileVirtualGamepadButtonDown(configDataAnalyzer, varLocalVirtualDigitalButton));
                                            macroBytesList.Add(new byte[] { 20, 50, 0 });
                                            macroBytesList.Add(CompileVirtualGamepadButtonUp(configDataAnalyzer, varLocalVirtualDigitalButton, false));
                                            macroBytesList.Add(pressReturnByte);
                                            _activatorCompiledPressMacroBytes = macroBytesList.SelectMany(bytes => bytes).ToArray();
                                            _activatorCompiledReleaseMacroBytes = releaseMacroBytesList.SelectMany(bytes => bytes).ToArray();
                                            return true;
                                        }

                                        // A plain digital button uses the masked press template,
                                        // and turbo or toggle use a bare button down. The one-key
                                        // program is down, a pause of 10 or 20 (always 20 for
                                        // start and release activators), then up.
                                        byte[] digitalButtonOnceMacroBytes;
                                        if (!toggleFlag && !turboFlag)
                                        {
                                            digitalButtonOnceMacroBytes = VirtualDigitalButtonPressTemplateWithMask(configDataAnalyzer, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, varLocalVirtualDigitalButton, isMaskItem, breakOnShiftChange, modeIndex);
                                        }
                                        else
                                        {
                                            digitalButtonOnceMacroBytes = CompileVirtualGamepadButtonDown(configDataAnalyzer, varLocalVirtualDigitalButton);
                                        }
                                        macroBytesList.Add(digitalButtonOnceMacroBytes);

                                        byte[] digitalButtonReleaseOnce = CompileVirtualGamepadButtonDown(configDataAnalyzer, varLocalVirtualDigitalButton);
                                        oneKeyMappingBytesList.Add(digitalButtonReleaseOnce);
                                        byte pauseByte = 10;

                                        if (oneKeyCustomPauseOnRelease)
                                        {
                                            pauseByte = 20;
                                        }
                                        byte[] pauseBytes = CompilePauseDuration(pauseByte);

                                        if (_activator.IsStartActivator || _activator.IsReleaseActivator)
                                        {
                                            pauseBytes = CompilePauseDuration(20);
                                        }
                                        oneKeyMappingBytesList.Add(pauseBytes);

                                        byte[] digitalButtonReleaseZero = CompileVirtualGamepadButtonUp(configDataAnalyzer, varLocalVirtualDigitalButton, false);
                                        oneKeyMappingBytesList.Add(digitalButtonReleaseZero);
                                    }
                                }
                            }
                        }
                        else if (KeyScanCodeV2.IsMappedKeyByteMouseDigitalOrKeyboard(_activator.MappedKeyBytes))
                        {
                            //Press scancode
                            byte[] pressByteArray = new byte[] { KeyScanCodeV2.IsMappedKeyByteMouseDigital(_activator.MappedKeyBytes) ? (byte)64 : (byte)60, KeyScanCodeV2.IsMappedKeyByteMouseDigital(_activator.MappedKeyBytes) ? (byte)(_activator.MappedKeyBytes - 248) : (byte)_activator.MappedKeyBytes };

                            macroBytesList.Add(pressByteArray);

                            oneKeyMappingBytesList.Add(pressByteArray);
                            byte pauseByte = 10;

                            if (oneKeyCustomPauseOnRelease)
                            {
                                pauseByte = 20;
                            }
                            byte[] pauseBytes = CompilePauseDuration(pauseByte);
                            oneKeyMappingBytesList.Add(pauseBytes);

                            //Release scancode
                            byte[] releaseByteArray = new byte[] { KeyScanCodeV2.IsMappedKeyByteMouseDigital(_activator.MappedKeyBytes) ? (byte)65 : (byte)61, KeyScanCodeV2.IsMappedKeyByteMouseDigital(_activator.MappedKeyBytes) ? (byte)(_activator.MappedKeyBytes - 248) : (byte)_activator.MappedKeyBytes };
                            oneKeyMappingBytesList.Add(releaseByteArray);

                            // For a mouse scroll source, the press program becomes press, pause,
                            // release and return, discarding any header or repeat setter. The
                            // method returns true with an empty release program.
                            if (_activator.GamepadButton.IsMouseScroll())
                            {
                                macroBytesList.Clear();
                                macroBytesList.Add(pressByteArray);
                                macroBytesList.Add(pauseBytes);
                                macroBytesList.Add(releaseByteArray);
                                macroBytesList.Add(pressReturnByte);
                                _activatorCompiledPressMacroBytes = macroBytesList.SelectMany(bytes => bytes).ToArray();
                                _activatorCompiledReleaseMacroBytes = releaseMacroBytesList.SelectMany(bytes => bytes).ToArray();
                                return true;
                            }

                            // Without turbo or toggle, a mouse button is added to
                            // releaseKeyDictionary with 0. That dictionary is later passed to
                            // CompileLoopGoto.
                            if (!toggleFlag && !turboFlag && KeyScanCodeV2.IsMappedKeyByteMouseDigital(_activator.MappedKeyBytes))
                            {
                                releaseKeyDictionary.Add(mappedKeyScanCodeV2, 0u);
                            }
                        }

                        // Keyboard keys, and under turbo also mouse buttons, get timing handling.
                        // Without turbo, the key enters keyDictionary with 50, and
                        // CompileLoopPause is called until stackTime reaches 0. With turbo, a
                        // 10-unit pause and the release command follow, giving the pulse that the
                        // turbo tail repeats.
                        if (KeyScanCodeV2.IsMappedKeyByteKeyboard(_activator.MappedKeyBytes) || (turboFlag && KeyScanCodeV2.IsMappedKeyByteMouseDigitalOrKeyboard(_activator.MappedKeyBytes)))
                        {
                            if (!turboFlag)
                            {
                                keyDictionary.Add(mappedKeyScanCodeV2, 50);
                                uint stackTime = 50;
                                while (stackTime > 0)
                                {
                                    byte[] commandBytes = CompileLoopPause(ref stackTime, ref keyDictionary, false, null);
                                    if (commandBytes != null && (commandBytes.Length > 0))
                                    {
                                        macroBytesList.Add(commandBytes);
                                    }
                                }
                            }
                            else
                            {
                                byte[] commands = CompilePauseDuration(10);
                                macroBytesList.Add(commands);
                                pressTimeStack = 0;

                                byte[] mainCommandBytes = null;
                                if (KeyScanCodeV2.IsMappedKeyByteMouseDigitalOrKeyboard(_activator.MappedKeyBytes))
                                {
                                    mainCommandBytes = new byte[] { KeyScanCodeV2.IsMappedKeyByteMouseDigital(_activator.MappedKeyBytes) ? (byte)65 : (byte)61, KeyScanCodeV2.IsMappedKeyByteMouseDigital(_activator.MappedKeyBytes) ? (byte)(_activator.MappedKeyBytes - 248) : (byte)_activator.MappedKeyBytes };
                                }
                                if (mainCommandBytes != null)
                                {
                                    macroBytesList.Add(mainCommandBytes);
                                }
                            }
                        }

                        // For turbo on a virtual gamepad target, a 10-unit pause is followed by a
                        // touch release, a stick set to zero, or a button up. This gives the press
                        // and release pulse that the turbo tail loops over.
                        if (KeyScanCodeV2.IsMappedVirtualGamepad(_activator.MappedKeyBytes))
                        {
                            if (turboFlag)
                            {
                                KeyScanCodeV2 scanCode = KeyScanCodeV2.GetKeyScanCodeByIndex(_activator.MappedKeyBytes);
                                if (scanCode != KeyScanCodeV2.NoMap)
                                {
                                    GamepadButton gamepadButton = KeyScanCodeV2.FindGamepadButtonByKeyScanCode(scanCode);
                                    if (gamepadButton.IsAnyVirtualTouchpad())
                                    {
                                        byte[] commands = CompilePauseDuration(10);
                                        macroBytesList.Add(commands);
                                        pressTimeStack = 0;
                                        macroBytesList.Add(CompileVirtualGamepadTouchpadTwoFingersRelease());
                                    }
                                    else if (gamepadButton.IsAnyStickDirection())
                                    {
                                        //Stick mapping
                                        if (IsVirtualGlobalAnalogEnumValid(gamepadButton, false))
                                        {
                                            VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonEnum = GetVirtualGlobalAnalogEnum(gamepadButton, false);
                                            byte[] commands = CompilePauseDuration(10);
                                            if (commands.Length > 0)
                                            {
                                                macroBytesList.Add(commands);
                                                pressTimeStack = 0;
                                            }
                                            byte[] virtualStickCommand = CompileVirtualGamepadStickAbsoluteDirection(configDataAnalyzer, virtualGlobalAnalogButtonEnum, 0, false);
                                            if (virtualStickCommand != null)
                                            {
                                                macroBytesList.Add(virtualStickCommand);
                                            }
                                        }
                                    }
                                    else if (IsVirtualGamepadDigitalButtonValid(gamepadButton, controllerProfile.VirtualType))
                                    {
                                        //Button mapping
                                        byte varLocalVirtualGamepadDigitalButton = GetVirtualGamepadDigitalButton(gamepadButton, 1u);
                                        byte[] commands = CompilePauseDuration(10);
                                        macroBytesList.Add(commands);
                                        pressTimeStack = 0;
                                        byte[] digitalButtonOnceMacroBytes = CompileVirtualGamepadButtonUp(configDataAnalyzer, varLocalVirtualGamepadDigitalButton, false);
                                        macroBytesList.Add(digitalButtonOnceMacroBytes);
                                    }
                                }
                            }
                        }
                    }

                    // MappedKey can also be a user command: a service command, a macro user
                    // command, or another command compiled by its id. In all three cases the press
                    // program gets the zero return byte after it.
                    BaseRewasdUserCommand rewasdUserCommand = _activator.MappedKey as BaseRewasdUserCommand;
                    if (rewasdUserCommand != null)
                    {
                        SimpleServiceUserCommand simpleServiceUserCommand = rewasdUserCommand as SimpleServiceUserCommand;
                        MacroUserCommand macroUserCommand = rewasdUserCommand as MacroUserCommand;
                        if (simpleServiceUserCommand != null)
                        {
                            switch (simpleServiceUserCommand.RewasdUserServiceCommand)
                            {
                                case RewasdUserServiceCommand.VirtualGyroReset:
                                    {
                                        // The 28-byte gyro reset goes to both programs. Its last
                                        // four bytes are 136, the output bitmask for 136 split low
                                        // and high, and 60.
                                        byte[] gyroResetBytes = new byte[] { 151, 60, 0, 0, 128, 63, 151, 61, 0, 0, 0, 0, 151, 62, 0, 0, 0, 0, 151, 63, 0, 0, 0, 0, 136, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(136) % 256u), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(136) / 256u), 60 };
                                        macroBytesList.Add(gyroResetBytes);
                                        oneKeyMappingBytesList.Add(gyroResetBytes);
                                        break;
                                    }
                                case RewasdUserServiceCommand.TiltReset:
                                    {
                                        // For a tilt reset, a joycon pair uses one command with
                                        // 255 and 127. Otherwise each gamepad mask condition gets
                                        // a command carrying its bitmask low and high. A stick
                                        // axis reset follows, in the press program only.
                                        if (joyconPair)
                                        {
                                            byte[] tiltResetBytes = new byte[] { 217, 255, 127 };
                                            macroBytesList.Add(tiltResetBytes);
                                            oneKeyMappingBytesList.Add(tiltResetBytes);
                                        }
                                        else
                                        {
                                            int controllerIndex = 0;
                                            // controllerIndex advances for every condition,
                                            // gamepad or not, so it stays aligned with
                                            // controllerBitmaskList.
                                            foreach (MaskItemConditionCompiler maskItemCondition in maskItemConditions)
                                            {
                                                if (maskItemCondition.ControllerFamily == ControllerFamily.Gamepad)
                                                {
                                                    byte[] tiltResetBytes = new byte[] { 217, (byte)(controllerBitmaskList[controllerIndex] % 256), (byte)(controllerBitmaskList[controllerIndex] / 256) };
                                                    macroBytesList.Add(tiltResetBytes);
                                                    oneKeyMappingBytesList.Add(tiltResetBytes);
                                                }
                                                controllerIndex++;
                                            }
                                        }
                                        macroBytesList.Add(ResetVirtualStickAxis(configDataAnalyzer, true));
                                        break;
                                    }
                                case RewasdUserServiceCommand.GyroSwitch:
                                    {
                                        if (joyconPair)
                                        {
                                            // A joycon pair calls InvertVarGlobalBit on variable
                                            // 35 for bits 0 and 1, then leaves the switch.
                                            byte[] gyroSwitchBytes = InvertVarGlobalBit(35, 0);
                                            macroBytesList.Add(gyroSwitchBytes);
                                            oneKeyMappingBytesList.Add(gyroSwitchBytes);
                                            gyroSwitchBytes = InvertVarGlobalBit(35, 1);
                                            macroBytesList.Add(gyroSwitchBytes);
                                            oneKeyMappingBytesList.Add(gyroSwitchBytes);
                                            break;
                                        }
                                        // Other controllers call InvertVarGlobalBit once per bit
                                        // below 15 from each gamepad mask, skipping Flydigi
                                        // controllers. handledBits prevents repeats: if
                                        // GetNonZeroBitsFromBitmask yields 0 and 2 for one mask
                                        // and 2 for the next, bit 2 is emitted once. A null result
                                        // is not recorded as handled.
                                        List<byte> handledBits = new List<byte>();
                                        int controllerIndex = 0;
                                        foreach (MaskItemConditionCompiler maskItemCondition in maskItemConditions)
                                        {
                                            bool isFlydigi = controllerTypeList[controllerIndex].IsFlydigi();
                                            if (maskItemCondition.ControllerFamily == ControllerFamily.Gamepad && !isFlydigi)
                                            {
                                                foreach (byte bitNumber in GetNonZeroBitsFromBitmask((ushort)controllerBitmaskList[controllerIndex]).Where(bit => bit < 15))
                                                {
                                                    if (!handledBits.Exists(x => x == bitNumber))
                                                    {
                                                        byte[] gyroSwitchBytes = InvertVarGlobalBit(35, bitNumber);
                                                        if (gyroSwitchBytes != null)
                                                        {
                                                            handledBits.Add(bitNumber);
                                                            macroBytesList.Add(gyroSwitchBytes);
                                                            oneKeyMappingBytesList.Add(gyroSwitchBytes);
                                                        }
                                                    }
                                                }
                                            }
                                            controllerIndex++;
                                        }
                                        break;
                                    }
                                // The three tilt commands share the tilt reset logic used above.
                                // They then call InvertVarGlobalBit, ResetVarGlobalBit or
                                // SetVarGlobalBit on variable 36, for toggle, turn on and turn off
                                // respectively.
                                case RewasdUserServiceCommand.GyroTiltToggleOnOff:
                                case RewasdUserServiceCommand.GyroTiltTurnOn:
                                case RewasdUserServiceCommand.GyroTiltTurnOff:
                                    {
                                        if (joyconPair)
                                        {
                                            byte[] tiltResetBytes = new byte[] { 217, 255, 127 };
                                            macroBytesList.Add(tiltResetBytes);
                                            oneKeyMappingBytesList.Add(tiltResetBytes);
                                        }
                                        else
                                        {
                                            int controllerIndex = 0;
                                            foreach (MaskItemConditionCompiler maskItemCondition in maskItemConditions)
                                            {
                                                if (maskItemCondition.ControllerFamily == ControllerFamily.Gamepad)
                                                {
                                                    byte[] tiltResetBytes = new byte[] { 217, (byte)(controllerBitmaskList[controllerIndex] % 256), (byte)(controllerBitmaskList[controllerIndex] / 256) };
                                                    macroBytesList.Add(tiltResetBytes);
                                                    oneKeyMappingBytesList.Add(tiltResetBytes);
                                                }
                                                controllerIndex++;
                                            }
                                        }
                                        macroBytesList.Add(ResetVirtualStickAxis(configDataAnalyzer, true));
                                        byte[] gyroTiltBytes = null;
                                        // A joycon pair applies the chosen call to bits 0 and 1,
                                        // each going to both programs, then leaves the switch.
                                        if (joyconPair)
                                        {
                                            if (simpleServiceUserCommand.RewasdUserServiceCommand == RewasdUserServiceCommand.GyroTiltToggleOnOff)
                                            {
                                                gyroTiltBytes = InvertVarGlobalBit(36, 0);
                                            }
                                            else if (simpleServiceUserCommand.RewasdUserServiceCommand == RewasdUserServiceCommand.GyroTiltTurnOn)
                                            {
                                                gyroTiltBytes = ResetVarGlobalBit(36, 0);
                                            }
                                            else if (simpleServiceUserCommand.RewasdUserServiceCommand == RewasdUserServiceCommand.GyroTiltTurnOff)
                                            {
                                                gyroTiltBytes = SetVarGlobalBit(36, 0);
                                            }
                                            if (gyroTiltBytes != null)
                                            {
                                                macroBytesList.Add(gyroTiltBytes);
                                                oneKeyMappingBytesList.Add(gyroTiltBytes);
                                            }
                                            if (simpleServiceUserCommand.RewasdUserServiceCommand == RewasdUserServiceCommand.GyroTiltToggleOnOff)
                                            {
                                                gyroTiltBytes = InvertVarGlobalBit(36, 1);
                                            }
                                            else if (simpleServiceUserCommand.RewasdUserServiceCommand == RewasdUserServiceCommand.GyroTiltTurnOn)
                                            {
                                                gyroTiltBytes = ResetVarGlobalBit(36, 1);
                                            }
                                            else if (simpleServiceUserCommand.RewasdUserServiceCommand == RewasdUserServiceCommand.GyroTiltTurnOff)
                                            {
                                                gyroTiltBytes = SetVarGlobalBit(36, 1);
                                            }
                                            if (gyroTiltBytes != null)
                                            {
                                                macroBytesList.Add(gyroTiltBytes);
                                                oneKeyMappingBytesList.Add(gyroTiltBytes);
                                            }
                                            break;
                                        }
                                        // Unlike GyroSwitch, this loop does not skip Flydigi
                                        // controllers. Each bit below 15 is still emitted once
                                        // across all masks.
                                        List<byte> handledBits = new List<byte>();
                                        int bitmaskIndex = 0;
                                        foreach (MaskItemConditionCompiler maskItemCondition in maskItemConditions)
                                        {
                                            if (maskItemCondition.ControllerFamily == ControllerFamily.Gamepad)
                                            {
                                                foreach (byte bitNumber in GetNonZeroBitsFromBitmask((ushort)controllerBitmaskList[bitmaskIndex]).Where(bit => bit < 15))
                                                {
                                                    if (!handledBits.Exists(x => x == bitNumber))
                                                    {
                                                        if (simpleServiceUserCommand.RewasdUserServiceCommand == RewasdUserServiceCommand.GyroTiltToggleOnOff)
                                                        {
                                                            gyroTiltBytes = InvertVarGlobalBit(36, bitNumber);
                                                        }
                                                        else if (simpleServiceUserCommand.RewasdUserServiceCommand == RewasdUserServiceCommand.GyroTiltTurnOn)
                                                        {
                                                            gyroTiltBytes = ResetVarGlobalBit(36, bitNumber);
                                                        }
                                                        else if (simpleServiceUserCommand.RewasdUserServiceCommand == RewasdUserServiceCommand.GyroTiltTurnOff)
                                                        {
                                                            gyroTiltBytes = SetVarGlobalBit(36, bitNumber);
                                                        }
                                                        if (gyroTiltBytes != null)
                                                        {
                                                            handledBits.Add(bitNumber);
                                                            macroBytesList.Add(gyroTiltBytes);
                                                            oneKeyMappingBytesList.Add(gyroTiltBytes);
                                                        }
                                                    }
                                                }
                                            }
                                            bitmaskIndex++;
                                        }
                                        break;
                                    }
                                // For each gamepad mask, a JoyCon first gets an extra block in the
                                // press program, whose eight-byte header carries the block's
                                // length of 21. Every gamepad then gets an 11-byte sequence with
                                // its bitmask, which also goes to the one-key program.
                                case RewasdUserServiceCommand.TurnWirelessGamepadOff:
                                    {
                                        int controllerIndex = 0;
                                        foreach (MaskItemConditionCompiler maskItemCondition in maskItemConditions)
                                        {
                                            if (maskItemCondition.ControllerFamily == ControllerFamily.Gamepad)
                                            {
                                                byte bitmaskLow = (byte)(controllerBitmaskList[controllerIndex] % 256);
                                                byte bitmaskHigh = (byte)(controllerBitmaskList[controllerIndex] / 256);
                                                if (controllerTypeList[controllerIndex].IsNintendoSwitchJoyCon())
                                                {
                                                    byte[] joyConOffBytes = new byte[] { 150, 32, 0, 0, 150, 33, 0, 0, 150, 34, 0, 0, 215, bitmaskLow, bitmaskHigh, 32, 33, 34, 20, 50, 0 };
                                                    macroBytesList.Add(new byte[] { 213, bitmaskLow, bitmaskHigh, 3, 0, 6, (byte)(joyConOffBytes.Length % 256), (byte)(joyConOffBytes.Length / 256) });
                                                    macroBytesList.Add(joyConOffBytes);
                                                }
                                                byte[] gamepadOffBytes = new byte[] { 213, bitmaskLow, bitmaskHigh, 3, 0, 6, 3, 0, 211, bitmaskLow, bitmaskHigh };
                                                macroBytesList.Add(gamepadOffBytes);
                                                oneKeyMappingBytesList.Add(gamepadOffBytes);
                                            }
                                            controllerIndex++;
                                        }
                                        break;
                                    }
                                case RewasdUserServiceCommand.ReconnectToExternalTarget:
                                    {
                                        // A reconnect is the single byte 220 in both programs.
                                        byte[] reconnectBytes = new byte[] { 220 };
                                        macroBytesList.Add(reconnectBytes);
                                        oneKeyMappingBytesList.Add(reconnectBytes);
                                        break;
                                    }
                            }
                        }
                        else if (macroUserCommand != null)
                        {
                            // For a macro user command, only its key entries are compiled, using
                            // the same held-key bookkeeping as the main entry loop. Other entry
                            // kinds still take part in the key-delay and pause-count checks.
                            for (int i = 0; i < macroUserCommand.MacroSequence.Count; i++)
                            {
                                BaseMacroBinding macro = null;
                                if (macroUserCommand.MacroSequence[i].IsKeyBinding)
                                {
                                    macro = (BaseMacroBinding)macroUserCommand.MacroSequence[i];
                                    MacroKeyBinding macroKeyBinding = (MacroKeyBinding)macro;
                                    byte keyIndex = (byte)KeyScanCodeV2.GetIndex(macroKeyBinding.KeyScanCode);
                                    // A Down of a key with index below 240 that is not already
                                    // held replaces the held set. Under hold-until-release, the
                                    // previously held keys are first added to
                                    // releaseKeyDictionary. The hold flag is read from the
                                    // activator's own sequence.
                                    if (macro.MacroKeyType == MacroKeyType.Down && keyIndex < 240 && macroUsedKeyBindings.FirstOrDefault(b => b.KeyScanCode == macroKeyBinding.KeyScanCode && b.MacroKeyType == macro.MacroKeyType) == null)
                                    {
                                        if (_activator.MacroSequence.IsHoldUntilRelease)
                                        {
                                            foreach (KeyValuePair<KeyScanCodeV2, uint> keyTiming in keyDictionary)
                                            {
                                                releaseKeyDictionary.Add(keyTiming.Key, 0u);
                                            }
                                        }
                                        macroUsedKeyBindings.Clear();
                                        keyDictionary.Clear();
                                        macroUsedKeyBindings.Add(macroKeyBinding);
                                        keyDictionary.Add(macroKeyBinding.KeyScanCode, 50u);
                                    }
                                    if (macro.MacroKeyType == MacroKeyType.Up)
                                    {
                                        // An Up removes the matching held Down from both trackers.
                                        // An Up with no matching Down changes nothing.
                                        MacroKeyBinding pressedKeyBinding = macroUsedKeyBindings.FirstOrDefault(b => b.KeyScanCode == macroKeyBinding.KeyScanCode && b.MacroKeyType == MacroKeyType.Down);
                                        if (pressedKeyBinding != null)
                                        {
                                            macroUsedKeyBindings.Remove(pressedKeyBinding);
                                            keyDictionary.Remove(pressedKeyBinding.KeyScanCode);
                                        }
                                    }
                                    byte[] keyBytes = null;
                                    if (macro.MacroKeyType == MacroKeyType.Down || macro.MacroKeyType == MacroKeyType.SingleDown)
                                    {
                                        keyBytes = CompileKeyDown((MacroKeyBinding)macroUserCommand.MacroSequence[i]);
                                    }
                                    // Up entries compile only when the sequence type is not the
                                    // enum's default value. Otherwise keyBytes stays null and
                                    // nothing is added.
                                    if (macro.MacroKeyType == MacroKeyType.Up && macroUserCommand.MacroSequence.MacroSequenceType != default)
                                    {
                                        keyBytes = CompileKeyUp((MacroKeyBinding)macroUserCommand.MacroSequence[i]);
                                    }
                                    if (keyBytes != null && keyBytes.Length != 0)
                                    {
                                        macroBytesList.Add(keyBytes);
                                        pressTimeStack++;
                                    }
                                }
                                // A key-delay pause follows an entry when KeyDelay is above 0 and
                                // one of three cases holds. In a one-time sequence, the next entry
                                // is a key, gamepad or stick entry. In a repeating one-time
                                // sequence, an Up is followed by a break or an invalid entry. Or,
                                // when repeating or under turbo or toggle, the last entry is an
                                // Up.
                                if ((macroUserCommand.MacroSequence.IsOnetime && i + 1 < macroUserCommand.MacroSequence.Count && (macroUserCommand.MacroSequence[i + 1].IsKeyBinding || macroUserCommand.MacroSequence[i + 1].IsGamepadBinding || macroUserCommand.MacroSequence[i + 1].IsGamepadStick) && macroUserCommand.MacroSequence.KeyDelay > 0)
                                    || (macroUserCommand.MacroSequence.RepeatCount > 1 && macroUserCommand.MacroSequence.IsOnetime && i + 1 < macroUserCommand.MacroSequence.Count && (macroUserCommand.MacroSequence[i + 1].IsBreak || macroUserCommand.MacroSequence[i + 1].MacroItemType == MacroItemType.InvalidType) && macroUserCommand.MacroSequence.KeyDelay > 0 && macro?.MacroKeyType == MacroKeyType.Up)
                                    || ((macroUserCommand.MacroSequence.RepeatCount > 1 || turboFlag || toggleFlag) && macroUserCommand.MacroSequence.IsOnetime && i + 1 == macroUserCommand.MacroSequence.Count && macroUserCommand.MacroSequence.KeyDelay > 0 && macro?.MacroKeyType == MacroKeyType.Up))
                                {
                                    byte[] keyDelayBytes = CompilePauseDuration((uint)macroUserCommand.MacroSequence.KeyDelay);
                                    macroBytesList.Add(keyDelayBytes);
                                    pressTimeStack = 0;
                                }
                                // After more than 30 commands without a pause, a 10-unit pause is
                                // forced and the counter resets.
                                if (pressTimeStack > 30)
                                {
                                    byte[] pauseBytes = CompilePauseDuration(10);
                                    if (pauseBytes.Length != 0)
                                    {
                                        macroBytesList.Add(pauseBytes);
                                        pressTimeStack = 0;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Command id 132 gets a 17-byte press sequence and a three-byte
                            // release command. Any other id gets a three-byte command with the id
                            // little-endian. For example, id 300 gives 210, 44 and 1.
                            int commandId = rewasdUserCommand.CommandId;
                            byte[] commandBytes = null;
                            if (commandId == 132)
                            {
                                commandBytes = new byte[] { 206, 46, 0, 210, (byte)(commandId % 256), (byte)(commandId / 256), 209, 47, 0, 6, 0, 20, 10, 0, 206, 5, 0 };
                                releaseMacroBytesList.Add(new byte[] { 207, 46, 0 });
                            }
                            else
                            {
                                commandBytes = new byte[] { 210, (byte)(commandId % 256), (byte)(commandId / 256) };
                            }
                            macroBytesList.Add(commandBytes);
                            oneKeyMappingBytesList.Add(commandBytes);
                        }
                        macroBytesList.Add(pressReturnByte);
                    }
                }

                if (toggleFlag)
                {
                    // Under toggle, the bytes compiled so far are measured here. The toggle tail
                    // jumps back to this point, so the mapped-key bytes before it run once and the
                    // entry bytes after it repeat.
                    toggleMacrosBytesListLength = XBUtils.GetListRangeElementsTotalSize(ref macroBytesList, 0, macroBytesList.Count);
                }

                // Macro entries compile only with the macro license. Without it, a sequence still
                // gets its headers, tail and release program, but no entry bytes.
                if (licenseData.IsMacroFeatureUnlocked)
                {
                    for (int i = 0; i < _activator.MacroSequence.Count; i++)
                    {
                        // Key, gamepad, stick, swipe and zoom entries each finish with the
                        // key-delay and pause-count checks. Pause, rumble and break entries are
                        // handled after that block.
                        if (_activator.MacroSequence[i].IsKeyBinding || _activator.MacroSequence[i].IsGamepadBinding || _activator.MacroSequence[i].IsGamepadStick || _activator.MacroSequence[i].IsTouchSwipe || _activator.MacroSequence[i].IsTouchZoom)
                        {
                            BaseMacroBinding macro = null;
                            if (_activator.MacroSequence[i].IsKeyBinding)
                            {
                                macro = (MacroKeyBinding)_activator.MacroSequence[i];
                                MacroKeyBinding macroKeyBinding = (MacroKeyBinding)macro;
                                byte keyIndex = (byte)KeyScanCodeV2.GetIndex(macroKeyBinding.KeyScanCode);
                                // Key entries use the same held-set rules as the macro user
                                // command loop above. Here the hold flag and the sequence type
                                // both come from this activator's sequence.
                                if (macro.MacroKeyType == MacroKeyType.Down && keyIndex < 240 && macroUsedKeyBindings.FirstOrDefault(b => b.KeyScanCode == macroKeyBinding.KeyScanCode && b.MacroKeyType == macro.MacroKeyType) == null)
                                {
                                    if (_activator.MacroSequence.IsHoldUntilRelease)
                                    {
                                        foreach (KeyValuePair<KeyScanCodeV2, uint> keyTiming in keyDictionary)
                                        {
                                            releaseKeyDictionary.Add(keyTiming.Key, 0u);
                                        }
                                    }
                                    macroUsedKeyBindings.Clear();
                                    keyDictionary.Clear();
                                    macroUsedKeyBindings.Add(macroKeyBinding);
                                    keyDictionary.Add(macroKeyBinding.KeyScanCode, 50u);
                                }
                                if (macro.MacroKeyType == MacroKeyType.Up)
                                {
                                    MacroKeyBinding pressedKeyBinding = macroUsedKeyBindings.FirstOrDefault(b => b.KeyScanCode == macroKeyBinding.KeyScanCode && b.MacroKeyType == MacroKeyType.Down);
                                    if (pressedKeyBinding != null)
                                    {
                                        macroUsedKeyBindings.Remove(pressedKeyBinding);
                                        keyDictionary.Remove(pressedKeyBinding.KeyScanCode);
                                    }
                                }
                                byte[] keyBytes = null;
                                if (macro.MacroKeyType == MacroKeyType.Down || macro.MacroKeyType == MacroKeyType.SingleDown)
                                {
                                    keyBytes = CompileKeyDown((MacroKeyBinding)_activator.MacroSequence[i]);
                                }
                                if (macro.MacroKeyType == MacroKeyType.Up && _activator.MacroSequence.MacroSequenceType != default)
                                {
                                    keyBytes = CompileKeyUp((MacroKeyBinding)_activator.MacroSequence[i]);
                                }
                                if (keyBytes != null && keyBytes.Length != 0)
                                {
                                    macroBytesList.Add(keyBytes);
                                    pressTimeStack++;
                                }
                            }
                            else if (_activator.MacroSequence[i].IsGamepadBinding)
                            {
                                macro = (MacroGamepadBinding)_activator.MacroSequence[i];
                                GamepadButton macroGamepadButton = macro.GamepadBinding.GamepadButtonDescription.Button;
                                // For touchpad touch entries, Down and SingleDown press with one
                                // or two fingers, and Up releases. Under hold-until-release the
                                // entry is recorded for CompileLoopGoto, whatever its key type.
                                if (macroGamepadButton.IsTouchpadOneFingerTouch() || macroGamepadButton.IsTouchpadTwoFingersTouch())
                                {
                                    byte[] touchpadBytes = null;
                                    if (macro.MacroKeyType == MacroKeyType.Down || macro.MacroKeyType == MacroKeyType.SingleDown)
                                    {
                                        touchpadBytes = macroGamepadButton.IsTouchpadTwoFingersTouch() ? CompileVirtualGamepadTouchpadTwoFingersPress() : CompileVirtualGamepadTouchpadOneFingerPress(macroGamepadButton);
                                    }
                                    if (macro.MacroKeyType == MacroKeyType.Up && _activator.MacroSequence.MacroSequenceType != default)
                                    {
                                        touchpadBytes = CompileVirtualGamepadTouchpadTwoFingersRelease();
                                    }
                                    if (touchpadBytes != null && touchpadBytes.Length != 0)
                                    {
                                        macroBytesList.Add(touchpadBytes);
                                        pressTimeStack++;
                                    }
                                    if (_activator.MacroSequence.IsHoldUntilRelease)
                                    {
                                        macroUsedTouchpadBindings.Add((MacroGamepadBinding)macro);
                                    }
                                }
                                else if (IsVirtualGamepadDigitalButtonValid(macroGamepadButton, controllerProfile.VirtualType))
                                {
                                    byte varLocalVirtualDigitalButton = GetVirtualGamepadDigitalButton(macroGamepadButton, 1u);
                                    byte[] gamepadBytes = null;
                                    // Triggers, and DS3 analog buttons on a DS3 virtual pad, are
                                    // written as absolute values. Other valid buttons use virtual
                                    // button down and up.
                                    bool isAnalogButton = macroGamepadButton.IsAnyTriggerPress() || (isVirtualDS3 && macroGamepadButton.IsDS3AnalogButton());
                                    if (macro.MacroKeyType == MacroKeyType.Down || macro.MacroKeyType == MacroKeyType.SingleDown)
                                    {
                                        if (isAnalogButton)
                                        {
                                            // The down value is 32768 times DeflectionPercentage
                                            // divided by 100, cast to ushort. For example, 50
                                            // gives 16384 and 100 gives 32768. Without advanced
                                            // mapping, a positive DS3 percentage becomes 100;
                                            // trigger percentages are kept as they are.
                                            short deflectionPercentage = ((MacroGamepadBinding)macro).DeflectionPercentage;
                                            if (!licenseData.IsAdvancedMappingFeatureUnlocked)
                                            {
                                                if (isVirtualDS3 && macroGamepadButton.IsDS3AnalogButton() && deflectionPercentage > 0)
                                                {
                                                    deflectionPercentage = 100;
                                                }
                                            }
                                            gamepadBytes = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, macroGamepadButton, (ushort)(32768 * deflectionPercentage / 100), false);
                                        }
                                        else
                                        {
                                            gamepadBytes = CompileVirtualGamepadButtonDown(configDataAnalyzer, varLocalVirtualDigitalButton);
                                        }
                                    }
                                    if (macro.MacroKeyType == MacroKeyType.Up && _activator.MacroSequence.MacroSequenceType != default)
                                    {
                                        if (isAnalogButton)
                                        {
                                            // Up writes an absolute 0 for analog buttons and
                                            // button up otherwise. Under hold-until-release, every
                                            // valid gamepad entry is recorded for the release
                                            // program.
                                            gamepadBytes = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, macroGamepadButton, 0, false);
                                        }
                                        else
                                        {
                                            gamepadBytes = CompileVirtualGamepadButtonUp(configDataAnalyzer, varLocalVirtualDigitalButton, false);
                                        }
                                    }
                                    if (gamepadBytes != null && gamepadBytes.Length != 0)
                                    {
                                        macroBytesList.Add(gamepadBytes);
                                        pressTimeStack++;
                                    }
                                    if (_activator.MacroSequence.IsHoldUntilRelease)
                                    {
                                        macroUsedGamepadBindings.Add((MacroGamepadBinding)macro);
                                    }
                                }
                            }
                            else if (_activator.MacroSequence[i].IsTouchSwipe)
                            {
                                MacroTouchSwipe macroTouchSwipe = (MacroTouchSwipe)_activator.MacroSequence[i];
                                // A swipe needs a positive duration and a swipe button. Its hold
                                // flag comes from the sequence, and a 10-unit pause follows it and
                                // resets pressTimeStack.
                                if (macroTouchSwipe.Duration > 0 && macroTouchSwipe.GamepadButton.IsTouchpadSwipe())
                                {
                                    byte[] swipeBytes = macroTouchSwipe.GamepadButton.IsTouchpadOneFingerSwipe()
                                        ? CompileVirtualGamepadTouchpadSwipeOneFinger(_activator.MacroSequence.IsHoldUntilRelease, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, macroTouchSwipe.GamepadButton, macroTouchSwipe.Duration, false)
                                        : CompileVirtualGamepadTouchpadSwipeTwoFingers(_activator.MacroSequence.IsHoldUntilRelease, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, macroTouchSwipe.GamepadButton, macroTouchSwipe.Duration, false);
                                    if (swipeBytes != null && swipeBytes.Length != 0)
                                    {
                                        macroBytesList.Add(swipeBytes);
                                    }
                                    byte[] pauseBytes = CompilePauseDuration(10);
                                    if (pauseBytes != null && pauseBytes.Length != 0)
                                    {
                                        macroBytesList.Add(pauseBytes);
                                        pressTimeStack = 0;
                                    }
                                }
                            }
                            else if (_activator.MacroSequence[i].IsTouchZoom)
                            {
                                MacroTouchZoom macroTouchZoom = (MacroTouchZoom)_activator.MacroSequence[i];
                                if (macroTouchZoom.Duration > 0 && macroTouchZoom.GamepadButton.IsTouchpadZoom())
                                {
                                    // A zoom follows the same rules as a swipe: positive duration,
                                    // a zoom button, the sequence's hold flag, then a 10-unit
                                    // pause.
                                    byte[] zoomBytes = CompileVirtualGamepadTouchpadZoom(_activator.MacroSequence.IsHoldUntilRelease, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, macroTouchZoom.GamepadButton, macroTouchZoom.Duration, false);
                                    if (zoomBytes != null && zoomBytes.Length != 0)
                                    {
                                        macroBytesList.Add(zoomBytes);
                                    }
                                    byte[] pauseBytes = CompilePauseDuration(10);
                                    if (pauseBytes != null && pauseBytes.Length != 0)
                                    {
                                        macroBytesList.Add(pauseBytes);
                                        pressTimeStack = 0;
                                    }
                                }
                            }
                            else if (_activator.MacroSequence[i].IsGamepadStick)
                            {
                                MacroGamepadStick macroGamepadStick = (MacroGamepadStick)_activator.MacroSequence[i];
                                // For stick entries, a negative percentage flips the axis with
                                // RevertStickAxis, and the value stays negative. For example, -40
                                // gives 32767 * -40 / 100 = -13106 on the flipped button.
                                if (macroGamepadStick.GamepadButtonDescription.Button.IsAnyStickDirection() && IsVirtualGlobalAnalogEnumValid(macroGamepadStick.GamepadButtonDescription.Button, false))
                                {
                                    short deflectionPercentage = macroGamepadStick.DeflectionPercentage;
                                    GamepadButton stickButton = macroGamepadStick.GamepadButtonDescription.Button;
                                    if (deflectionPercentage < 0)
                                    {
                                        stickButton = stickButton.RevertStickAxis();
                                    }
                                    // Without advanced mapping, percentages snap to 100 or -100.
                                    // Relative entries drop to 0, so a relative entry then emits
                                    // nothing.
                                    if (!licenseData.IsAdvancedMappingFeatureUnlocked)
                                    {
                                        if (deflectionPercentage > 0)
                                        {
                                            deflectionPercentage = 100;
                                        }
                                        if (deflectionPercentage < 0)
                                        {
                                            deflectionPercentage = -100;
                                        }
                                        if (macroGamepadStick.Relative)
                                        {
                                            deflectionPercentage = 0;
                                        }
                                    }
                                    VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonEnum = GetVirtualGlobalAnalogEnum(stickButton, false);
                                    int stickValue = 32767 * deflectionPercentage / 100;
                                    if (macroGamepadStick.Relative)
                                    {
                                        if (stickValue != 0)
                                        {
                                            byte varGlobalLockedRelativeAxis = GetVarGlobalLockedVirtualRelativeAxis(GetVarGlobalVirtualStickRelativeAxis(virtualGlobalAnalogButtonEnum));
                                            byte varLocalLockedRelativeAxis = GetVarLocalLockedVirtualRelativeAxis(varGlobalLockedRelativeAxis);
                                            // The lock block is used only when both lock variables
                                            // are non-zero. It contains SetVarGlobalToLocal, a
                                            // nine-byte check, then a backward offset over those
                                            // bytes.
                                            bool isAxisLockUsed = varGlobalLockedRelativeAxis != 0 && varLocalLockedRelativeAxis != 0;
                                            if (isAxisLockUsed)
                                            {
                                                List<byte[]> axisLockBytesList = new List<byte[]>();
                                                axisLockBytesList.Add(SetVarGlobalToLocal(varGlobalLockedRelativeAxis, varLocalLockedRelativeAxis, 8));
                                                axisLockBytesList.Add(new byte[] { 174, varLocalLockedRelativeAxis, 0, 0, 6, 0, 20, 1, 0 });
                                                int axisLockBytesSize = XBUtils.GetListRangeElementsTotalSize(ref axisLockBytesList, 0, axisLockBytesList.Count);
                                                // For example, if SetVarGlobalToLocal returned 5
                                                // bytes, the size is 14 and the offset is -17,
                                                // stored as low 239 and high 255. SetVarGlobalTrue
                                                // follows, and SetVarGlobalFalse comes after the
                                                // stick write.
                                                int releaseGoto = 0 - (axisLockBytesSize + 3);
                                                byte low16 = (byte)(releaseGoto & 0xFF);
                                                byte high16 = (byte)((releaseGoto >> 8) & 0xFF);
                                                axisLockBytesList.Add(new byte[] { 6, low16, high16 });
                                                axisLockBytesList.Add(SetVarGlobalTrue(varGlobalLockedRelativeAxis, varLocalLockedRelativeAxis));
                                                macroBytesList.Add(axisLockBytesList.SelectMany<byte[], byte>(x => x).ToArray());
                                            }
                                            // The last argument tells
                                            // CompileVirtualGamepadStickRelativeDirection whether
                                            // the activator's own gamepad button is a mouse zone.
                                            byte[] relativeStickBytes = CompileVirtualGamepadStickRelativeDirection(virtualGlobalAnalogButtonEnum, stickValue, false, false, _activator.ControllerButton.IsGamepad && _activator.ControllerButton.GamepadButton.IsMouseZone());
                                            if (relativeStickBytes != null && relativeStickBytes.Length != 0)
                                            {
                                                macroBytesList.Add(relativeStickBytes);
                                            }
                                            if (isAxisLockUsed)
                                            {
                                                macroBytesList.Add(SetVarGlobalFalse(varGlobalLockedRelativeAxis, varLocalLockedRelativeAxis));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Absolute entries write stickValue directly. Under
                                        // hold-until-release the entry is recorded, so the release
                                        // program can zero its axis.
                                        byte[] absoluteStickBytes = CompileVirtualGamepadStickAbsoluteDirection(configDataAnalyzer, virtualGlobalAnalogButtonEnum, stickValue, false);
                                        if (absoluteStickBytes != null && absoluteStickBytes.Length != 0)
                                        {
                                            macroBytesList.Add(absoluteStickBytes);
                                        }
                                    }
                                    if (_activator.MacroSequence.IsHoldUntilRelease)
                                    {
                                        macroUsedGamepadSticks.Add(macroGamepadStick);
                                    }
                                    // Every compiled stick entry is followed by a 10-unit pause,
                                    // which resets pressTimeStack.
                                    byte[] pauseBytes = CompilePauseDuration(10);
                                    if (pauseBytes != null && pauseBytes.Length != 0)
                                    {
                                        macroBytesList.Add(pauseBytes);
                                        pressTimeStack = 0;
                                    }
                                }
                            }
                            if ((_activator.MacroSequence.IsOnetime && i + 1 < _activator.MacroSequence.Count && (_activator.MacroSequence[i + 1].IsKeyBinding || _activator.MacroSequence[i + 1].IsGamepadBinding || _activator.MacroSequence[i + 1].IsGamepadStick) && _activator.MacroSequence.KeyDelay > 0)
                                || (_activator.MacroSequence.RepeatCount > 1 && _activator.MacroSequence.IsOnetime && i + 1 < _activator.MacroSequence.Count && (_activator.MacroSequence[i + 1].IsBreak || _activator.MacroSequence[i + 1].MacroItemType == MacroItemType.InvalidType) && _activator.MacroSequence.KeyDelay > 0 && macro?.MacroKeyType == MacroKeyType.Up)
                                || ((_activator.MacroSequence.RepeatCount > 1 || turboFlag || toggleFlag) && _activator.MacroSequence.IsOnetime && i + 1 == _activator.MacroSequence.Count && _activator.MacroSequence.KeyDelay > 0 && macro?.MacroKeyType == MacroKeyType.Up))
                            {
                                byte[] keyDelayBytes = CompilePauseDuration((uint)_activator.MacroSequence.KeyDelay);
                                macroBytesList.Add(keyDelayBytes);
                                pressTimeStack = 0;
                            }
                            if (pressTimeStack > 30)
                            {
                                byte[] pauseBytes = CompilePauseDuration(10);
                                if (pauseBytes.Length != 0)
                                {
                                    macroBytesList.Add(pauseBytes);
                                    pressTimeStack = 0;
                                }
                            }
                        }
                        // For pauses, when no key is held, CompilePause emits the pause directly.
                        // While a key is held, the pause is split into CompileLoopPause steps over
                        // keyDictionary.
                        if (_activator.MacroSequence[i].IsPause)
                        {
                            MacroPause macroPause = (MacroPause)_activator.MacroSequence[i];
                            if (macroUsedKeyBindings.Count == 0)
                            {
                                byte[] pauseBytes = CompilePause(macroPause);
                                if (pauseBytes != null && pauseBytes.Length != 0)
                                {
                                    macroBytesList.Add(pauseBytes);
                                    pressTimeStack = 0;
                                }
                            }
                            else
                            {
                                uint pauseDuration = GetPauseDuration(macroPause);
                                // The remainder is the duration minus ten times GetPauseDuration's
                                // result. For example, if GetPauseDuration gave 123 for 1234, the
                                // remainder is 4, and it is emitted as a three-byte command when
                                // it is 1 to 9.
                                uint pauseRemainder = macroPause.Duration - pauseDuration * 10u;
                                uint previousPauseDuration = pauseDuration;
                                while (pauseDuration > 0)
                                {
                                    byte[] loopPauseBytes = CompileLoopPause(ref pauseDuration, ref keyDictionary, false, null);
                                    if (loopPauseBytes != null && loopPauseBytes.Length != 0)
                                    {
                                        macroBytesList.Add(loopPauseBytes);
                                        pressTimeStack = 0;
                                    }
                                    // The loop stops when a step leaves pauseDuration unchanged.
                                    // Without this, a step that made no progress would repeat
                                    // forever.
                                    if (previousPauseDuration - pauseDuration == 0)
                                    {
                                        break;
                                    }
                                    previousPauseDuration = pauseDuration;
                                }
                                if (pauseRemainder > 0 && pauseRemainder < 10)
                                {
                                    macroBytesList.Add(new byte[] { 20, (byte)pauseRemainder, 0 });
                                    pressTimeStack = 0;
                                }
                            }
                        }
                        // Rumbles follow the same split as pauses. With no key held, the output is
                        // the rumble, a pause of the rumble duration times 10, then stop. With a
                        // key held, CompileLoopPauseWithRumble steps run until there is no
                        // progress, and stop follows.
                        if (_activator.MacroSequence[i].IsRumble)
                        {
                            MacroRumble macroRumble = (MacroRumble)_activator.MacroSequence[i];
                            if (macroUsedKeyBindings.Count == 0)
                            {
                                byte[] rumbleBytes = CompileRumble(macroRumble);
                                if (rumbleBytes != null && rumbleBytes.Length != 0)
                                {
                                    macroBytesList.Add(rumbleBytes);
                                    pressTimeStack++;
                                }
                                byte[] rumblePauseBytes = CompilePauseDuration(GetRumbleDuration(macroRumble) * 10u);
                                if (rumblePauseBytes != null && rumblePauseBytes.Length != 0)
                                {
                                    macroBytesList.Add(rumblePauseBytes);
                                    pressTimeStack = 0;
                                }
                                byte[] rumbleStopBytes = CompileRumbleStop();
                                if (rumbleStopBytes.Length != 0)
                                {
                                    macroBytesList.Add(rumbleStopBytes);
                                    pressTimeStack++;
                                }
                            }
                            else
                            {
                                uint rumbleDuration = GetRumbleDuration(macroRumble);
                                uint previousRumbleDuration = rumbleDuration;
                                while (rumbleDuration > 0)
                                {
                                    byte[] loopRumbleBytes = CompileLoopPauseWithRumble(ref rumbleDuration, ref keyDictionary, macroRumble);
                                    if (loopRumbleBytes != null && loopRumbleBytes.Length != 0)
                                    {
                                        macroBytesList.Add(loopRumbleBytes);
                                        pressTimeStack = 0;
                                    }
                                    if (previousRumbleDuration - rumbleDuration == 0)
                                    {
                                        break;
                                    }
                                    previousRumbleDuration = rumbleDuration;
                                }
                                byte[] rumbleStopBytes = CompileRumbleStop();
                                if (rumbleStopBytes.Length != 0)
                                {
                                    macroBytesList.Add(rumbleStopBytes);
                                    pressTimeStack++;
                                }
                            }
                        }
                        if (_activator.MacroSequence[i].IsBreak)
                        {
                            if (turboFlag | toggleFlag)
                            {
                                return false;
                            }
                            // A hold sequence closes its segment. It adds a four-byte group with
                            // activatorVar, then drains held keys, each pass pausing for the
                            // smallest non-zero timing, then emits CompileLoopGoto.
                            if ((_activator.MacroSequence.Count > 0 && _activator.MacroSequence.IsHoldUntilRelease) || (_activator.MacroSequence.Count == 0 && _activator.MappedKeyBytes != 0 && _activator.MappedKeyBytes != 85))
                            {
                                if (_activator.MacroSequence.Count > 0 && _activator.MacroSequence.IsHoldUntilRelease)
                                {
                                    macroBytesList.Add(new byte[] { 152, activatorVar, 1, 0 });
                                }
                                while (true)
                                {
                                    uint minKeyTiming = GetMinNonZeroKeyTiming(ref keyDictionary);
                                    if (minKeyTiming == 0)
                                    {
                                        break;
                                    }
                                    byte[] loopPauseBytes = CompileLoopPause(ref minKeyTiming, ref keyDictionary, false, null);
                                    if (loopPauseBytes != null && loopPauseBytes.Length != 0)
                                    {
                                        macroBytesList.Add(loopPauseBytes);
                                    }
                                }
                                byte[] loopGotoBytes = CompileLoopGoto(configDataAnalyzer, ref keyDictionary, ref releaseKeyDictionary, ref macroUsedGamepadBindings, ref macroUsedTouchpadBindings, ref macroUsedGamepadSticks, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, keyboardData, breakOnShiftChange, modeIndex, isVirtualDS3);
                                if (loopGotoBytes != null && loopGotoBytes.Length != 0)
                                {
                                    macroBytesList.Add(loopGotoBytes);
                                }
                            }
                            // With repeats, a repeat counter closes the segment. Its offset is
                            // minus the bytes added since currentByteArrayIndex, and its interval
                            // is RepeatInterval, or 10 when that is 0. For example, 60 segment
                            // bytes give an offset of -60.
                            if (repeatCount > 1)
                            {
                                int repeatBeginPosition = XBUtils.GetListRangeElementsTotalSize(ref macroBytesList, 0, currentByteArrayIndex);
                                int repeatLength = XBUtils.GetListRangeElementsTotalSize(ref macroBytesList, 0, macroBytesList.Count) - repeatBeginPosition;
                                byte[] loopCounterBytes = repeatInterval > 0 ? CompileRepeatLoopCounter((uint)repeatInterval, 0 - repeatLength) : CompileRepeatLoopCounter(10, 0 - repeatLength);
                                if (loopCounterBytes != null && loopCounterBytes.Length != 0)
                                {
                                    macroBytesList.Add(loopCounterBytes);
                                }
                            }
                            // Each segment ends with four-byte groups on activatorVar, 25 and 26,
                            // then the zero return byte.
                            macroBytesList.Add(new byte[] { 152, activatorVar, 1, 0 });
                            macroBytesList.Add(new byte[] { 150, 25, 0, 0 });
                            macroBytesList.Add(new byte[] { 150, 26, 0, 0 });
                            macroBytesList.Add(pressReturnByte);
                            breakCounter++;
                            if (breakCounter <= breakMacrosCount)
                            {
                                // A jump carrying activatorVar, breakCounter + 1 and the segment
                                // length is inserted at the segment start. For example, the first
                                // break gives 2. The length is taken before insertion, so it
                                // excludes the jump itself.
                                int partBeginPosition = XBUtils.GetListRangeElementsTotalSize(ref macroBytesList, 0, currentByteArrayIndex);
                                int partLength = XBUtils.GetListRangeElementsTotalSize(ref macroBytesList, 0, macroBytesList.Count) - partBeginPosition;
                                byte[] jumpBytes = CompileJmpGreatOrEqualToNextMacros(activatorVar, (byte)(breakCounter + 1), partLength);
                                macroBytesList.Insert(currentByteArrayIndex, jumpBytes);
                                // With repeats, a fresh loop-counter setter starts the next
                                // segment. currentByteArrayIndex then moves past it, so the next
                                // segment's offsets are measured from there.
                                if (repeatCount > 1)
                                {
                                    byte[] loopCounterBytes = CompileRepeatSetLoopCounter((uint)repeatCount);
                                    if (loopCounterBytes != null && loopCounterBytes.Length != 0)
                                    {
                                        macroBytesList.Add(loopCounterBytes);
                                    }
                                }
                                currentByteArrayIndex = macroBytesList.Count;
                            }
                            if (breakCounter == breakMacrosCount)
                            {
                                // After the last break, a four-byte group with activatorVar and 1
                                // is added. Entries after the last break compile after it.
                                macroBytesList.Add(new byte[] { 150, activatorVar, 1, 0 });
                            }
                            // All held-key and used-binding state is cleared, so the next segment
                            // starts with nothing held.
                            macroUsedKeyBindings.Clear();
                            keyDictionary.Clear();
                            releaseKeyDictionary.Clear();
                            macroUsedGamepadBindings.Clear();
                            macroUsedTouchpadBindings.Clear();
                            macroUsedGamepadSticks.Clear();
                        }
                    }
                }

                // The tail for activators without turbo or toggle comes next. A hold sequence that
                // does not end in a break, or a plain mapped key, drains held keys and ends with
                // CompileLoopGoto, the same way a break does.
                if (!turboFlag && !toggleFlag)
                {
                    bool isHoldWithoutFinalBreak = _activator.MacroSequence.Count > 0 && _activator.MacroSequence.IsHoldUntilRelease && !_activator.MacroSequence[_activator.MacroSequence.Count - 1].IsBreak;
                    if (isHoldWithoutFinalBreak || (_activator.MacroSequence.Count == 0 && _activator.MappedKeyBytes != 0 && _activator.MappedKeyBytes != 85))
                    {
                        while (true)
                        {
                            uint minKeyTiming = GetMinNonZeroKeyTiming(ref keyDictionary);
                            if (minKeyTiming == 0)
                            {
                                break;
                            }
                            byte[] loopPauseBytes = CompileLoopPause(ref minKeyTiming, ref keyDictionary, false, null);
                            if (loopPauseBytes != null && loopPauseBytes.Length != 0)
                            {
                                macroBytesList.Add(loopPauseBytes);
                            }
                        }
                        byte[] loopGotoBytes = CompileLoopGoto(configDataAnalyzer, ref keyDictionary, ref releaseKeyDictionary, ref macroUsedGamepadBindings, ref macroUsedTouchpadBindings, ref macroUsedGamepadSticks, ref maskItemConditions, ref controllerTypeList, ref controllerBitmaskList, keyboardData, breakOnShiftChange, modeIndex, isVirtualDS3);
                        if (loopGotoBytes != null && loopGotoBytes.Length != 0)
                        {
                            macroBytesList.Add(loopGotoBytes);
                        }
                    }

                    // With repeats, the last stick-compensation entry of a one-time sequence is
                    // compiled before the repeat counter, so it falls inside the repeated range.
                    // The counter is skipped when no bytes follow currentByteArrayIndex.
                    if (repeatCount > 1)
                    {
                        //added check "gamepadStickRelativeCompensation" only in onetime don't place to all
                        if (_activator.MacroSequence.Count > 0 && _activator.MacroSequence.IsOnetime)
                        {
                            if (_activator.MacroSequence.Any(x => x.IsGamepadStickCompensation) && licenseData.IsMacroFeatureUnlocked)
                            {
                                BaseMacro macroGamepadStickCompensation = _activator.MacroSequence.Last(x => x.IsGamepadStickCompensation);
                                if (macroGamepadStickCompensation != null)
                                {
                                    MacroGamepadStickCompensation compensation = ((MacroGamepadStickCompensation)macroGamepadStickCompensation);
                                    CompileCompensation(ref compensation, 1, ref macroBytesList, licenseData.IsAdvancedMappingFeatureUnlocked);
                                }
                            }
                        }
                        int repeatBeginPosition = XBUtils.GetListRangeElementsTotalSize(ref macroBytesList, 0, currentByteArrayIndex);
                        int listRangeElementsSize = XBUtils.GetListRangeElementsTotalSize(ref macroBytesList, 0, macroBytesList.Count) - repeatBeginPosition;
                        if (listRangeElementsSize > 0)
                        {
                            byte[] loopCounterBytes = repeatInterval > 0 ? CompileRepeatLoopCounter((uint)repeatInterval, 0 - listRangeElementsSize) : CompileRepeatLoopCounter(10, 0 - listRangeElementsSize);
                            if (loopCounterBytes != null && loopCounterBytes.Length > 0)
                            {
                                macroBytesList.Add(loopCounterBytes);
                            }
                        }
                    }

                    // Without repeats, the last compensation entry of a one-time sequence goes at
                    // the end instead, once.
                    if (repeatCount < 2 && _activator.MacroSequence.Count > 0 && _activator.MacroSequence.IsOnetime)
                    {
                        if (_activator.MacroSequence.Any(x => x.IsGamepadStickCompensation) && licenseData.IsMacroFeatureUnlocked)
                        {
                            BaseMacro macroGamepadStickCompensation = _activator.MacroSequence.Last(x => x.IsGamepadStickCompensation);
                            if (macroGamepadStickCompensation != null)
                            {
                                MacroGamepadStickCompensation compensation = ((MacroGamepadStickCompensation)macroGamepadStickCompensation);
                                CompileCompensation(ref compensation, 1, ref macroBytesList, licenseData.IsAdvancedMappingFeatureUnlocked);
                            }
                        }
                    }
                }
                else if (turboFlag)
                {
                    //added check "gamepadStickRelativeCompensation" only in onetime don't place to all
                    if (_activator.MacroSequence.Count > 0 && _activator.MacroSequence.IsOnetime)
                    {
                        // The turbo tail adds compensation as above, then a pause of TurboDelay,
                        // or 10 when TurboDelay is 0.
                        if (_activator.MacroSequence.Any(x => x.IsGamepadStickCompensation) && licenseData.IsMacroFeatureUnlocked)
                        {
                            BaseMacro macroGamepadStickCompensation = _activator.MacroSequence.Last(x => x.IsGamepadStickCompensation);
                            if (macroGamepadStickCompensation != null)
                            {
                                MacroGamepadStickCompensation compensation = ((MacroGamepadStickCompensation)macroGamepadStickCompensation);
                                CompileCompensation(ref compensation, 1, ref macroBytesList, licenseData.IsAdvancedMappingFeatureUnlocked);
                            }
                        }
                    }

                    if (_activator.TurboDelay == 0)
                    {
                        byte[] rapidFireMakePressDuration = CompilePauseDuration(10);
                        macroBytesList.Add(rapidFireMakePressDuration);
                    }
                    else
                    {
                        byte[] rapidFireMakeTurboDuration = CompilePauseDuration(_activator.TurboDelay);
                        macroBytesList.Add(rapidFireMakeTurboDuration);
                    }

                    //Turbo + masks
                    if (maskItemConditions.Count > 0 && XBUtils.IsMaskItemConditionsValid(maskItemConditions, controllerTypeList, controllerBitmaskList))
                    {
                        // Masks resolve the same way as in the rumble pass. Here each guarded body
                        // is a single zero byte rather than eleven.
                        int maskIndex = 0;
                        foreach (MaskItemConditionCompiler maskItemCondition in maskItemConditions)
                        {
                            int buttonIndex = -1;
                            int tempControllerBitmask = controllerBitmaskList[maskIndex];
                            if (maskItemCondition.ControllerFamily.IsGamepad() && IsGamepadButtonValid(maskItemCondition.GamepadButton, controllerTypeList[maskIndex], maskItemCondition.IsTiltMode))
                            {
                                if (maskItemCondition.VirtualGlobalButton.IsGlobal)
                                {
                                    buttonIndex = (int)maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                                    tempControllerBitmask = 0;
                                }
                                else
                                {
                                    buttonIndex = (byte)GetGamepadButtonIndex(maskItemCondition.GamepadButton, controllerTypeList[maskIndex], maskItemCondition.IsTiltMode, false, false);
                                }
                            }
                            else if (maskItemCondition.ControllerFamily.IsKeyboardOrMouse() && KeyScanCodeV2.IsPeripheralValid(maskItemCondition.KeyScanCode))
                            {
                                if (maskItemCondition.VirtualGlobalButton.IsGlobal)
                                {
                                    buttonIndex = (int)maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                                    tempControllerBitmask = 0;
                                }
                                else
                                {
                                    buttonIndex = (byte)((maskItemCondition.KeyScanCode.IsMouse ? KeyScanCodeV2.GetMouseServiceButton(maskItemCondition.KeyScanCode) : KeyScanCodeV2.GetIndex(maskItemCondition.KeyScanCode)) - 1);
                                }
                            }
                            if (buttonIndex == -1)
                            {
                                maskIndex++;
                            }
                            else
                            {
                                byte[] gotoMaskCommand = new byte[] {
                                    30, (byte)(tempControllerBitmask % 256), (byte)(tempControllerBitmask / 256), (byte)(buttonIndex % 256), (byte)(buttonIndex / 256), 1, 0, //Do next 1 bytes if condition true
                                    0
                                };
                                maskIndex++;
                                macroBytesList.Add(gotoMaskCommand);
                            }
                        }

                        // The tilt prologue is added after the mask checks only when the masks
                        // pass validation.
                        if (isTiltQR)
                        {
                            macroBytesList.Add(SetVarGlobalBitToLocal(36, 159, GetFirstNonZeroBit((ushort)controllerBitmaskList[0])));
                            macroBytesList.Add(gyroTiltOnBytes);
                        }
                    }

                    // The offset subtracts keyMacroHeaderSize, so the turbo header is not
                    // repeated. For example, a 4-byte header and 50 bytes in the list give 4 - 53
                    // = -49, stored as low 207 and high 255.
                    int listRangeElementsSize = XBUtils.GetListRangeElementsTotalSize(ref macroBytesList, 0, macroBytesList.Count);
                    int releaseGoto = keyMacroHeaderSize - (listRangeElementsSize + 3);
                    byte low16 = (byte)(releaseGoto & 0xFF);
                    byte high16 = (byte)((releaseGoto >> 8) & 0xFF);
                    byte[] releaseGotoBytesCommand = new byte[] { 6, low16, high16 };
                    macroBytesList.Add(releaseGotoBytesCommand);
                }
                else if (toggleFlag)
                {
                    uint pauseDuration = 10;
                    byte[] tempVarClearingCommands = null;
                    // For the toggle tail, a plain key below 240 with key repeat enabled is
                    // pressed first. Native repeat then uses an eight-byte command. Fast and Slow
                    // choose a pause of 10, or 50 only for Slow at 50 ms.
                    if (_activator.MacroSequence.Count == 0 && _activator.MappedKeyBytes != 0 && _activator.MappedKeyBytes != 85 && _activator.MappedKeyBytes < 240 && keyboardData.VirtualKeyboardRepeatRate != KeyboardRepeatType.Disabled)
                    {
                        byte[] pressCommands = new byte[] { 60, (byte)_activator.MappedKeyBytes };
                        macroBytesList.Add(pressCommands);

                        switch (keyboardData.VirtualKeyboardRepeatRate)
                        {
                            case KeyboardRepeatType.Native:
                                tempVarClearingCommands = new byte[] { 214, 24, 0, 36, 0, 32, 22, 32 };
                                break;
                            case KeyboardRepeatType.Fast:
                            case KeyboardRepeatType.Slow:
                                {
                                    pauseDuration = 10;
                                    if (keyboardData.VirtualKeyboardRepeatRate == KeyboardRepeatType.Slow && keyboardData.VirtualKeyboardRepeatValueInMs == 50)
                                    {
                                        pauseDuration = 50;
                                    }
                                    break;
                                }
                        }
                    }

                    // Except for a mapped key of 240 or above with no macro, the toggle tail adds
                    // that command or the pause, plus a backward offset to
                    // toggleMacrosBytesListLength. For example, a start of 6 and a total of 20
                    // give 6 - 23 = -17, stored as low 239 and high 255.
                    if (_activator.MacroSequence.Count != 0 || _activator.MappedKeyBytes == 0 || _activator.MappedKeyBytes == 85 || _activator.MappedKeyBytes < 240)
                    {
                        if (tempVarClearingCommands != null)
                        {
                            macroBytesList.Add(tempVarClearingCommands);
                        }
                        else
                        {
                            byte[] tempVarClearingPause = CompilePauseDuration(pauseDuration);
                            macroBytesList.Add(tempVarClearingPause);
                        }

                        int macroBytesListLengthByOneKey = XBUtils.GetListRangeElementsTotalSize(ref macroBytesList, 0, macroBytesList.Count);
                        int releaseGoto = toggleMacrosBytesListLength - (macroBytesListLengthByOneKey + 3);
                        byte low16 = (byte)(releaseGoto & 0xFF);
                        byte high16 = (byte)((releaseGoto >> 8) & 0xFF);
                        byte[] releaseGotoBytesCommand = new byte[] { 6, low16, high16 };
                        macroBytesList.Add(releaseGotoBytesCommand);
                    }
                }

                // When the press list is empty, isActivatorCompiled stays false, though the
                // one-key program below may still be set.
                if (macroBytesList.Count > 0)
                {
                    if (bAddFinalReturnByte)
                    {
                        macroBytesList.Add(pressReturnByte);
                    }

                    // The release program is built for hold sequences and plain mapped keys
                    // without toggle, and for every turbo activator.
                    if ((((_activator.MacroSequence.Count == 0 && _activator.MappedKeyBytes != 0 && _activator.MappedKeyBytes != 85) || _activator.MacroSequence.IsHoldUntilRelease) && !toggleFlag) || turboFlag)
                    {
                        //Release all gamepad, mouse movements
                        if (_activator.MacroSequence.Count == 0 && KeyScanCodeV2.IsMappedVirtualGamepadTouchpad(_activator.MappedKeyBytes))
                        {
                            KeyScanCodeV2 scanCode = KeyScanCodeV2.GetKeyScanCodeByIndex(_activator.MappedKeyBytes);
                            if (scanCode != KeyScanCodeV2.NoMap)
                            {
                                GamepadButton gamepadButton = KeyScanCodeV2.FindGamepadButtonByKeyScanCode(scanCode);
                                if (gamepadButton.IsTouchpadOneFingerTouch() || gamepadButton.IsTouchpadTwoFingersTouch())
                                {
                                    releaseMacroBytesList.Add(CompileVirtualGamepadTouchpadTwoFingersRelease());
                                }
                            }
                        }
                        if (_activator.MacroSequence.Count == 0 && KeyScanCodeV2.IsMappedVirtualGamepadStickDirection(_activator.MappedKeyBytes))
                        {
                            KeyScanCodeV2 scanCode = KeyScanCodeV2.GetKeyScanCodeByIndex(_activator.MappedKeyBytes);
                            if (scanCode != KeyScanCodeV2.NoMap)
                            {
                                GamepadButton gamepadButton = KeyScanCodeV2.FindGamepadButtonByKeyScanCode(scanCode);
                                if (IsVirtualGlobalAnalogEnumValid(gamepadButton, false))
                                {
                                    VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonEnum = GetVirtualGlobalAnalogEnum(gamepadButton, false);
                                    byte[] virtualStickCommand = CompileVirtualGamepadStickAbsoluteDirection(configDataAnalyzer, virtualGlobalAnalogButtonEnum, 0, false);
                                    if (virtualStickCommand != null)
                                    {
                                        releaseMacroBytesList.Add(virtualStickCommand);
                                    }
                                }
                            }
                        }
                        // Hold sequences release what they used: stick axes at zero, and relative
                        // sticks through ResetVirtualGamepadStickRelativeDirection with 255.
                        // Triggers, and DS3 buttons on a DS3 virtual pad, are zeroed, and touch
                        // entries get a 0x02 byte then a two-finger release.
                        if (_activator.MacroSequence.IsHoldUntilRelease)
                        {
                            List<GamepadButton> joinSticksToRelease = new List<GamepadButton>();
                            if (macroUsedGamepadSticks != null)
                            {
                                if (macroUsedGamepadSticks.All(x => IsVirtualGlobalAnalogEnumValid(x.GamepadButtonDescription.Button, false)))
                                {
                                    if (macroUsedGamepadSticks.Any(x => (!x.Relative && x.GamepadButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_LEFT) || x.GamepadButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT))
                                    {
                                        joinSticksToRelease.Add(GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT);
                                    }
                                    if (macroUsedGamepadSticks.Any(x => (!x.Relative && x.GamepadButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_UP) || x.GamepadButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN))
                                    {
                                        joinSticksToRelease.Add(GamepadButton.BTN_LEFT_THUMBSTICK_UP);
                                    }
                                    if (macroUsedGamepadSticks.Any(x => (!x.Relative && x.GamepadButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT) || x.GamepadButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT))
                                    {
                                        joinSticksToRelease.Add(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT);
                                    }
                                    if (macroUsedGamepadSticks.Any(x => (!x.Relative && x.GamepadButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_UP) || x.GamepadButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN))
                                    {
                                        joinSticksToRelease.Add(GamepadButton.BTN_RIGHT_THUMBSTICK_UP);
                                    }
                                    if (joinSticksToRelease.Count > 0)
                                    {
                                        foreach (var joinStickToRelease in joinSticksToRelease)
                                        {
                                            VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonEnum = GetVirtualGlobalAnalogEnum(joinStickToRelease, false);
                                            byte[] releaseCommand = CompileVirtualGamepadStickAbsoluteDirection(configDataAnalyzer, virtualGlobalAnalogButtonEnum, 0, false);
                                            if (releaseCommand != null)
                                            {
                                                releaseMacroBytesList.Add(releaseCommand);
                                            }
                                        }
                                    }

                                    if (macroUsedGamepadSticks.Any(x => x.Relative))
                                    {
                                        byte[] releaseCommand = ResetVirtualGamepadStickRelativeDirection(255);
                                        if (releaseCommand != null)
                                        {
                                            releaseMacroBytesList.Add(releaseCommand);
                                        }
                                    }
                                }
                            }

                            if (macroUsedGamepadBindings != null)
                            {
                                // Only triggers are released as absolute zero, plus the listed
                                // face and d-pad buttons on a DS3 virtual pad. This matches the
                                // analog writes in the entry loop.
                                List<GamepadButton> buttonsToRelease = new List<GamepadButton> { GamepadButton.BTN_LEFT_TRIGGER, GamepadButton.BTN_RIGHT_TRIGGER };
                                if (isVirtualDS3)
                                {
                                    buttonsToRelease.AddRange(new[]
                                    {
                                        GamepadButton.BUTTON_1, GamepadButton.BUTTON_2, GamepadButton.BUTTON_3,
                                        GamepadButton.BUTTON_4, GamepadButton.BUTTON_5, GamepadButton.BUTTON_6,
                                        GamepadButton.BTN_DPAD_DOWN, GamepadButton.BTN_DPAD_UP, GamepadButton.BTN_DPAD_LEFT, GamepadButton.BTN_DPAD_RIGHT
                                    });
                                }
                                foreach (GamepadButton buttonToRelease in buttonsToRelease)
                                {
                                    if (macroUsedGamepadBindings.Any(x => x.GamepadButtonDescription.Button == buttonToRelease))
                                    {
                                        byte[] releaseCommand = CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, buttonToRelease, 0, false);
                                        if (releaseCommand != null)
                                        {
                                            releaseMacroBytesList.Add(releaseCommand);
                                        }
                                    }
                                }
                            }

                            if ((touchpadMacrosCount + touchZoomMacrosCount + touchSwipeMacrosCount) > 0 && _activator.MacroSequence.Count != 0)
                            {
                                releaseMacroBytesList.Add(new byte[] { 0x02 });
                                releaseMacroBytesList.Add(CompileVirtualGamepadTouchpadTwoFingersRelease());
                            }
                        }

                        // Plain mouse analog targets add the 0x04 byte, and plain swipe targets
                        // add the zero byte.
                        if (_activator.MacroSequence.Count == 0 && KeyScanCodeV2.IsMappedKeyByteMouseAnalog(_activator.MappedKeyBytes))
                        {
                            releaseMacroBytesList.Add(releaseReturnByte);
                        }

                        if (_activator.MacroSequence.Count == 0 && KeyScanCodeV2.IsMappedVirtualGamepadTouchpadSwipe(_activator.MappedKeyBytes))
                        {
                            releaseMacroBytesList.Add(pressReturnByte);
                        }

                        // Without breaks, the release program ends with releaseReturnByte. With
                        // breaks, releaseGotoByte is appended instead.
                        if (breakMacrosCount == 0)
                        {
                            // A turbo one-time sequence whose release list is still empty gets
                            // trigger releases from AnalyzeTriggerRelease. Stick entries add
                            // clears of the relative locks and an axis reset, between 0x02 and
                            // 0x01 bytes.
                            if (turboFlag && _activator.MacroSequence.Count > 0 && _activator.MacroSequence.IsOnetime && releaseMacroBytesList.Count == 0)
                            {
                                MacroCompilerButtonBinding.AnalyzeTriggerRelease(configDataAnalyzer, ref releaseMacroBytesList, _activator, isVirtualDS3, false);

                                if (stickMacrosCount > 0)
                                {
                                    if (_activator.MacroSequence.Any(x => x.IsGamepadStick && ((MacroGamepadStick)x).Relative))
                                    {
                                        List<BaseMacro> gamepadStickMacros = _activator.MacroSequence.Where(x => x.IsGamepadStick && ((MacroGamepadStick)x).Relative).ToList();

                                        // Each locked relative axis is cleared once.
                                        // handledRelativeAxes skips repeats of the same global
                                        // variable.
                                        List<byte> handledRelativeAxes = new List<byte>();
                                        foreach (BaseMacro gamepadStickMacro in gamepadStickMacros)
                                        {
                                            byte varGlobalVirtualStickRelativeAxis = GetVarGlobalLockedVirtualRelativeAxis(GetVarGlobalVirtualStickRelativeAxis(GetVirtualGlobalAnalogEnum(((MacroGamepadStick)gamepadStickMacro).GamepadButtonDescription.Button, false)));
                                            byte varLocalVirtualStickRelativeAxis = GetVarLocalLockedVirtualRelativeAxis(varGlobalVirtualStickRelativeAxis);

                                            if (!handledRelativeAxes.Contains(varGlobalVirtualStickRelativeAxis))
                                            {
                                                byte[] releaseCommand = SetVarGlobalFalse(varGlobalVirtualStickRelativeAxis, varLocalVirtualStickRelativeAxis);
                                                releaseMacroBytesList.Add(releaseCommand);
                                                handledRelativeAxes.Add(varGlobalVirtualStickRelativeAxis);
                                            }
                                        }
                                    }
                                    releaseMacroBytesList.Add(new byte[] { 0x02 });
                                    releaseMacroBytesList.Add(ResetVirtualStickAxis(configDataAnalyzer, true));
                                    releaseMacroBytesList.Add(new byte[] { 0x01 });
                                }
                            }

                            // A turbo one-time sequence with swipe or zoom entries, and a release
                            // list still empty, gets a two-finger release between 0x02 and 0x01.
                            if (turboFlag && _activator.MacroSequence.Count > 0 && _activator.MacroSequence.IsOnetime && (touchSwipeMacrosCount + touchZoomMacrosCount) > 0 && releaseMacroBytesList.Count == 0)
                            {
                                releaseMacroBytesList.Add(new byte[] { 0x02 });
                                releaseMacroBytesList.Add(CompileVirtualGamepadTouchpadTwoFingersRelease());
                                releaseMacroBytesList.Add(new byte[] { 0x01 });
                            }

                            releaseMacroBytesList.Add(releaseReturnByte);
                        }
                        else
                        {
                            releaseMacroBytesList.Add(releaseGotoByte);
                        }
                    }
                    // The release field is set, and isActivatorCompiled becomes true, only when
                    // the flattened press program is non-empty.
                    _activatorCompiledPressMacroBytes = macroBytesList.SelectMany(bytes => bytes).ToArray();
                    if (_activatorCompiledPressMacroBytes.Length > 0)
                    {
                        _activatorCompiledReleaseMacroBytes = releaseMacroBytesList.SelectMany(bytes => bytes).ToArray();
                        isActivatorCompiled = true;
                    }
                }

                // The one-key program is independent of the result. It is set whenever anything
                // was added to its list, with the return byte when bAddFinalReturnByte is true.
                if (oneKeyMappingBytesList.Count > 0)
                {
                    if (bAddFinalReturnByte)
                    {
                        oneKeyMappingBytesList.Add(pressReturnByte);
                    }
                    _activatorCompiledOneKeyMappingBytes = oneKeyMappingBytesList.SelectMany(bytes => bytes).ToArray();
                }

                // This returns false when the general route produced no press bytes, even if a
                // one-key program was stored.
                return isActivatorCompiled;
            }
        }
    }
}
