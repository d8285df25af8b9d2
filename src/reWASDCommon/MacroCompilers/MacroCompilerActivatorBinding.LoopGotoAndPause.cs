/*
 * Builds the byte-encoded macro records for a looping activator. CompileLoopGoto emits, for each
 * usable mask-item condition, an optional break record and a 0x1E record whose skip length covers
 * a release block: key ups, gamepad button and trigger releases, stick recentering, relative stick
 * reset, touchpad release and a closing zero byte. It then re-presses zero-timing keys or pauses,
 * and most paths end with a 0x06 backward goto. CompileLoopPause emits one timed step and
 * subtracts the elapsed time from the caller's pause duration and key timings through ref
 * parameters, so later calls see the reduced values. Unsupported or empty input returns null
 * rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers;

public static partial class MacroCompiler
{
    public partial class MacroCompilerActivatorBinding
    {
        /// <summary>
        /// Every validation failure returns null and discards any records already built. The
        /// mask-item condition, controller type and bitmask lists are read in parallel by the same
        /// index. maskItemConditions is dereferenced without a null check.
        /// </summary>
        private byte[] CompileLoopGoto(ConfigDataAnalyzer configDataAnalyzer,
            ref Dictionary<KeyScanCodeV2, uint> keyDict,
            ref Dictionary<KeyScanCodeV2, uint> keyDictPressed,
            ref List<MacroGamepadBinding> gamepadButtonDict,
            ref List<MacroGamepadBinding> touchpadDict,
            ref List<MacroGamepadStick> gamepadStickDict,
            ref List<MaskItemConditionCompiler> maskItemConditions,
            ref List<ControllerTypeEnum> controllerTypeList,
            ref List<int> controllerBitmaskList,
            KeyboardData keyboardData,
            bool breakOnShiftChange,
            byte modeIndex,
            bool isVirtualDS3)
        {
            // gamepadStickDict is not part of this test, so stick-only input with all four
            // collections null still returns null here.
            if (keyDict == null && gamepadButtonDict == null && touchpadDict == null && keyDictPressed == null)
            {
                return null;
            }

            var keyPressCount = 0;
            if (keyDict != null)
            {
                keyPressCount = keyDict.Count;
            }

            var keyPressedCount = 0;
            if (keyDictPressed != null)
            {
                keyPressedCount = keyDictPressed.Count;
            }

            var digitalGamepadButtonCount = 0;
            var touchPointDCount = 0;
            if (gamepadButtonDict != null)
            {
                // Trigger presses, and DS3 analog buttons on a virtual DS3, are released with an
                // absolute zero value rather than a button-up record, so they are counted apart.
                // For example, five entries with one trigger give touchPointDCount 1 and
                // digitalGamepadButtonCount 4.
                touchPointDCount = gamepadButtonDict.Where(x => x.GamepadButtonDescription.Button.IsAnyTriggerPress()).ToList()
                    .Count;
                if (isVirtualDS3)
                {
                    touchPointDCount += gamepadButtonDict.Where(x => x.GamepadButtonDescription.Button.IsDS3AnalogButton()).ToList().Count;
                }

                digitalGamepadButtonCount = gamepadButtonDict.Count - touchPointDCount;


                if (gamepadButtonDict.Count > 0)
                {
                    // One unsupported digital button rejects the whole binding.
                    if (gamepadButtonDict.Any(x => !IsVirtualGamepadDigitalButtonValid(x.GamepadButtonDescription.Button)))
                    {
                        return null;
                    }
                }
            }


            var touchpadTouchFingerOneReleaseMacroSize = 0;
            byte[] touchpadReleaseMacroRecord = null;
            if (touchpadDict != null)
            {
                // A one-finger or a two-finger touch both lead to the same release record, built
                // once and reused for every condition.
                var touchpadTouch1Count = touchpadDict.Any(x => x.GamepadButtonDescription.Button.IsTouchpadOneFingerTouch());
                var touchpadTouch2Count = touchpadDict.Any(x => x.GamepadButtonDescription.Button.IsTouchpadTwoFingersTouch());
                if (touchpadTouch1Count || touchpadTouch2Count)
                {
                    touchpadReleaseMacroRecord = CompileVirtualGamepadTouchpadTwoFingersRelease();
                    touchpadTouchFingerOneReleaseMacroSize = touchpadReleaseMacroRecord.Length;
                }
            }

            var hasRelativeSticksMacroSize = 0;
            var hasRelativeSticks = gamepadStickDict != null && gamepadStickDict.Any(x => x.Relative);
            if (hasRelativeSticks)
            {
                // Only the length of a sample reset record is needed here, for the skip-length
                // sum. The record itself is built again for each condition.
                hasRelativeSticksMacroSize = ResetVirtualGamepadStickRelativeDirection(0xFF).Length;
            }

            var gamepadStickMacroSize = 0;
            List<GamepadButton> sticksToCompile = new();

            if (gamepadStickDict != null)
            {
                // Any stick entry that has no valid virtual analog mapping rejects the binding
                // before sizes are counted.
                if (gamepadStickDict.Any(x => !IsVirtualGlobalAnalogEnumValid(x.GamepadButtonDescription.Button, false)))
                {
                    return null;
                }

                // Absolute stick entries are reduced to one record per axis: either direction on
                // an axis adds a single representative (RIGHT for X, UP for Y). This gives at most
                // four recenter records. Relative entries are handled by the reset instead.
                if (gamepadStickDict.Any(x => !x.Relative && 
                                              (x.GamepadButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_LEFT || x.GamepadButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT)))
                {
                    sticksToCompile.Add(GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT);
                    gamepadStickMacroSize++;
                }

                if (gamepadStickDict.Any(x => !x.Relative && 
                                              (x.GamepadButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_UP || x.GamepadButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN)))
                {
                    sticksToCompile.Add(GamepadButton.BTN_LEFT_THUMBSTICK_UP);
                    gamepadStickMacroSize++;
                }

                if (gamepadStickDict.Any(x => !x.Relative && 
                                              (x.GamepadButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT || x.GamepadButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT)))
                {
                    sticksToCompile.Add(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT);
                    gamepadStickMacroSize++;
                }

                if (gamepadStickDict.Any(x => !x.Relative && 
                                              (x.GamepadButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_UP || x.GamepadButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN)))
                {
                    sticksToCompile.Add(GamepadButton.BTN_RIGHT_THUMBSTICK_UP);
                    gamepadStickMacroSize++;
                }
            }

            // With nothing to release, a loop has no body, so no records are produced.
            if (keyPressCount == 0 && digitalGamepadButtonCount == 0 && touchPointDCount == 0 && gamepadStickMacroSize == 0 && !hasRelativeSticks && keyPressedCount == 0 && touchpadTouchFingerOneReleaseMacroSize == 0)
            {
                return null;
            }

            // True only for a single gamepad condition on a gyro tilt direction. It adds the tilt
            // records just before the closing goto.
            var iscompleDCustom = maskItemConditions.Count == 1 && maskItemConditions[0].ControllerButton.IsGamepad && maskItemConditions[0].ControllerButton.GamepadButton.IsAnyGyroTiltDirection();


            // No conditions, or a set that fails validation against the type and bitmask lists,
            // skips the conditional block entirely. Output then begins with the press or pause
            // records.
            var maskItemConditionsIsValid = maskItemConditions.Count > 0 && XBUtils.IsMaskItemConditionsValid(maskItemConditions, controllerTypeList, controllerBitmaskList);


            List<byte[]> recordsList = new();
            if (maskItemConditionsIsValid)
            {
                var conditionIndex = 0;
                foreach (var dCompiler in maskItemConditions)
                {
                    // -1 marks a condition that matched neither the gamepad nor the keyboard or
                    // mouse branch.
                    var buttonIndex = -1;
                    var controllerBitmask = controllerBitmaskList[conditionIndex];
                    if (dCompiler.ControllerFamily.IsGamepad() && IsGamepadButtonValid(dCompiler.GamepadButton, controllerTypeList[conditionIndex], dCompiler.IsTiltMode))
                    {
                        if (dCompiler.VirtualGlobalButton.IsGlobal)
                        {
                            // Global virtual buttons use their global index and clear the
                            // controller bitmask. In that case the record does not select a
                            // controller.
                            buttonIndex = (int)dCompiler.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            controllerBitmask = 0;
                        }
                        else
                        {
                            buttonIndex = (byte)GetGamepadButtonIndex(dCompiler.GamepadButton, controllerTypeList[conditionIndex], dCompiler.IsTiltMode);
                        }
                    }
                    else if (dCompiler.ControllerFamily.IsKeyboardOrMouse() && KeyScanCodeV2.IsPeripheralValid(dCompiler.KeyScanCode))
                    {
                        if (dCompiler.VirtualGlobalButton.IsGlobal)
                        {
                            buttonIndex = (int)dCompiler.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            controllerBitmask = 0;
                        }
                        else
                        {
                            // Mouse buttons use their service button number and keyboard keys
                            // their scan index, both shifted down by one.
                            buttonIndex = (byte)((dCompiler.KeyScanCode.IsMouse ? (ushort)KeyScanCodeV2.GetMouseServiceButton(dCompiler.KeyScanCode) : (ushort)KeyScanCodeV2.GetIndex(dCompiler.KeyScanCode)) - 1);
                        }
                    }

                    // The index still advances for a skipped condition, so the type and bitmask
                    // lists stay aligned with the conditions.
                    if (buttonIndex == -1)
                    {
                        ++conditionIndex;
                        continue;
                    }

                    // A break record is added only when shift-change breaking is on and modeIndex
                    // is within 1..19. Other mode indexes get no break record.
                    if (breakOnShiftChange && modeIndex >= 1 && modeIndex <= 19)
                    {
                        byte[] breakMacroRecord = { 0xD0, 0x01, modeIndex, 0x03, 0x00, 0x06, 0x07, 0x00 };
                        recordsList.Add(breakMacroRecord);
                    }

                    // Skip length for the 0x1E record covers the release block that follows, up to
                    // and including its closing zero byte. It is built from counts and one sample
                    // record of each kind, so each release record must keep its sample's length.
                    // Two zero-timing keys in keyDict and nothing else give 2*2 + 1 = 5, stored as 0x05, 0x00.
                    var loopGotoMacrodataSize = digitalGamepadButtonCount * CompileVirtualGamepadButtonUp(configDataAnalyzer, 0, true).Length +
                                                touchPointDCount * CompileVirtualGamepadTriggerButtonAbs(configDataAnalyzer, GamepadButton.BTN_LEFT_TRIGGER, 0, true).Length +
                                                (keyDict?.Count(x => x.Value == 0 && KeyScanCodeV2.IsValid(x.Key)) ?? 0) * 2 +
                                                (keyDictPressed?.Count(x => x.Value == 0 && KeyScanCodeV2.IsValid(x.Key)) ?? 0) * 2 +
                                                gamepadStickMacroSize * CompileVirtualGamepadStickAbsoluteDirection(configDataAnalyzer, VirtualGlobalAnalogButtonEnum.Invalid, 0, true).Length +
                                                hasRelativeSticksMacroSize + touchpadTouchFingerOneReleaseMacroSize +
                                                1; //RETURN
                    // The skip length is split little-endian into two bytes. For example, 300
                    // becomes 0x2C, 0x01. Values above 65535 lose their high bits.
                    var dWord = (byte)(loopGotoMacrodataSize & 0xFF);
                    var uWord = (byte)(loopGotoMacrodataSize >> 8 & 0xFF);

                    // Layout: opcode 0x1E, bitmask low and high, button index low and high, skip
                    // length low and high. The % and / by 0x100 split each value into
                    // little-endian bytes.
                    byte[] loopGotoMacroRecord = { 0x1E, (byte)(controllerBitmask % 0x100), (byte)(controllerBitmask / 0x100), (byte)(buttonIndex % 0x100), (byte)(buttonIndex / 0x100), dWord, uWord };
                    conditionIndex++;
                    recordsList.Add(loopGotoMacroRecord);


                    // Only valid keys with zero timing are released, matching the keyDictPressed
                    // term of the size sum. Mouse buttons use 0x41 and keyboard keys 0x3D.
                    if (keyDictPressed != null)
                    {
                        foreach (var keyScanCode in new List<KeyScanCodeV2>(keyDictPressed.Keys))
                        {
                            if (keyDictPressed[keyScanCode] == 0 && KeyScanCodeV2.IsValid(keyScanCode))
                            {
                                byte[] keyUpMacroRecord = { keyScanCode.IsMouseDigital ? (byte)0x41 : (byte)0x3D, keyScanCode.IsMouseDigital ? (byte)KeyScanCodeV2.FindMouseServiceButtonIndexByKeyScanCode(keyScanCode) : (byte)KeyScanCodeV2.GetIndex(keyScanCode) };
                                recordsList.Add(keyUpMacroRecord);
                            }
                        }
                    }

                    // These releases follow the same rule as above and must stay in step with the
                    // keyDict term of the skip length.
                    if (keyDict != null)
                    {
                        foreach (var keyScanCode in new List<KeyScanCodeV2>(keyDict.Keys))
                        {
                            if (keyDict[keyScanCode] == 0 && KeyScanCodeV2.IsValid(keyScanCode))
                            {
                                byte[] keyUpMacroRecord = { keyScanCode.IsMouseDigital ? (byte)0x41 : (byte)0x3D, keyScanCode.IsMouseDigital ? (byte)KeyScanCodeV2.FindMouseServiceButtonIndexByKeyScanCode(keyScanCode) : (byte)KeyScanCodeV2.GetIndex(keyScanCode) };
                                recordsList.Add(keyUpMacroRecord);
                            }
                        }
                    }

                    if (gamepadButtonDict != null)
                    {
                        foreach (var pair in gamepadButtonDict)
                        {
                            // This choice must match the split that produced
                            // digitalGamepadButtonCount and touchPointDCount. Otherwise the
                            // release block no longer equals the stored skip length.
                            var zUpRecord = pair.GamepadButtonDescription.Button.IsAnyTriggerPress() || (isVirtualDS3 && pair.GamepadButtonDescription.Button.IsDS3AnalogButton())
                                ? CompileVirtualGamepadTriggerButtonAbs(
                                    configDataAnalyzer,
                                    pair.GamepadButtonDescription.Button,
                                    0,
                                    false)
                                : CompileVirtualGamepadButtonUp(
                                    configDataAnalyzer,
                                    GetVirtualGamepadDigitalButton(pair.GamepadButtonDescription.Button),
                                    false);
                            // A missing release record returns null for the whole compile, because
                            // a partial block would not match its skip length.
                            if (zUpRecord != null)
                            {
                                recordsList.Add(zUpRecord);
                            }
                            else
                            {
                                return null;
                            }
                        }
                    }

                    if (gamepadStickMacroSize > 0)
                    {
                        foreach (var gamepadButton in sticksToCompile)
                        {
                            // Each representative axis button is mapped to its analog enum and
                            // recentered with value 0.
                            var virtualAnalogEnumButton = GetVirtualGlobalAnalogEnum(gamepadButton);
                            var analogUpRecord = CompileVirtualGamepadStickAbsoluteDirection(
                                configDataAnalyzer,
                                virtualAnalogEnumButton,
                                0,
                                false);
                            if (analogUpRecord != null)
                            {
                                recordsList.Add(analogUpRecord);
                            }
                            else
                            {
                                return null;
                            }
                        }
                    }

                    if (hasRelativeSticks)
                    {
                        // Built with the same 0xFF argument whose length was counted in
                        // hasRelativeSticksMacroSize.
                        var analogRelReset = ResetVirtualGamepadStickRelativeDirection(0xFF);
                        if (analogRelReset != null)
                        {
                            recordsList.Add(analogRelReset);
                        }
                        else
                        {
                            return null;
                        }
                    }

                    if (touchpadTouchFingerOneReleaseMacroSize > 0 && touchpadReleaseMacroRecord != null && touchpadReleaseMacroRecord.Length > 0)
                    {
                        recordsList.Add(touchpadReleaseMacroRecord);
                    }


                    // This single zero byte closes the release block and is the final 1 counted in
                    // the skip length.
                    recordsList.Add(new byte[1]);
                }
            }

            // When keyDict is present, the loop tail depends on the keyboard repeat settings.
            // Without it, a fixed pause is used.
            if (keyDict != null)
            {
                // With repeat disabled and a zero repeat value, the bytes are returned right away.
                // This output has no presses, no tilt records and no closing goto.
                if (keyboardData.VirtualKeyboardRepeatRate == KeyboardRepeatType.Disabled && keyboardData.VirtualKeyboardRepeatValueInMs == 0)
                {
                    return recordsList.SelectMany(x => x).ToArray();
                }

                foreach (var keyScanCode in new List<KeyScanCodeV2>(keyDict.Keys))
                {
                    if (keyDict[keyScanCode] == 0 && KeyScanCodeV2.IsValid(keyScanCode))
                    {
                        // Valid zero-timing keys are pressed again after the release block. Mouse
                        // buttons use 0x40 and keyboard keys 0x3C, the press counterparts of 0x41
                        // and 0x3D.
                        byte[] keyDownMacroRecord = { keyScanCode.IsMouseDigital ? (byte)0x40 : (byte)0x3C, keyScanCode.IsMouseDigital ? (byte)KeyScanCodeV2.FindMouseServiceButtonIndexByKeyScanCode(keyScanCode) : (byte)KeyScanCodeV2.GetIndex(keyScanCode) };
                        recordsList.Add(keyDownMacroRecord);
                    }
                }

                switch (keyboardData.VirtualKeyboardRepeatRate)
                {
                    case KeyboardRepeatType.Disabled:
                    {
                        // Disabled repeat with a nonzero repeat value reaches this case and adds a
                        // fixed eight-byte record instead of a pause.
                        byte[] setGlobalVarDefaults2 = { 0xD6, 0x18, 0x00, 0x24, 0x00, 0x20, 0x16, 0x20 };
                        recordsList.Add(setGlobalVarDefaults2);
                        break;
                    }
                    case KeyboardRepeatType.Fast or KeyboardRepeatType.Slow:
                    {
                        // Fast repeat pauses 10. Slow repeat pauses 50 only when its value is
                        // exactly 50; any other Slow value also pauses 10.
                        ushort pauseDuration = 10;
                        if (keyboardData.VirtualKeyboardRepeatRate == KeyboardRepeatType.Slow && keyboardData.VirtualKeyboardRepeatValueInMs == 50)
                        {
                            pauseDuration = 50;
                        }

                        var pauseRepeat = CompilePauseDuration(pauseDuration);
                        if (pauseRepeat != null && pauseRepeat.Length > 0)
                        {
                            recordsList.Add(pauseRepeat);
                        }

                        break;
                    }
                    default:
                        // Any other repeat type rejects the binding.
                        return null;
                }
            }
            else
            {
                // Without a key dictionary, the loop always waits 10 before jumping back.
                var pauseDefault = CompilePauseDuration(10);
                if (pauseDefault != null && pauseDefault.Length > 0)
                {
                    recordsList.Add(pauseDefault);
                }
            }


            if (iscompleDCustom)
            {
                // The local variable is set from the global bit first, then the tilt record is
                // added. The bit used is the lowest set bit of the first controller bitmask.
                byte[] compileTilt = { 0xAE, 0x9F, 0x00, 0x00, 0x01, 0x00, 0x00 }; //force tilt axis == 0;
                recordsList.Add(SetVarGlobalBitToLocal(36, 159, GetFirstNonZeroBit((ushort)controllerBitmaskList[0])));
                recordsList.Add(compileTilt);
            }

            // Everything added so far counts, including records from every condition, presses,
            // pauses and tilt records.
            var recordsListTotalSize = XBUtils.GetListRangeElementsTotalSize(ref recordsList);
            // The offset is minus the size of all earlier records plus the goto's own three bytes.
            // For example, 40 bytes of records give -43, stored as 0xD5, 0xFF.
            var olCGotoDWord = 0 - (recordsListTotalSize + 3);

            var olCGotoSWord = (byte)(olCGotoDWord & 0xFF);
            var olCGotoUWord = (byte)(olCGotoDWord >> 8 & 0xFF);

            byte[] gotoMacroRecord = { 0x06, olCGotoSWord, olCGotoUWord };
            recordsList.Add(gotoMacroRecord);

            return recordsList.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// rumbleDuration is used as the pause duration, so CompileLoopPause reduces it through the
        /// ref. A null macroRumble returns null without touching any argument.
        /// </summary>
        private byte[] CompileLoopPauseWithRumble(
            ref uint rumbleDuration,
            ref Dictionary<KeyScanCodeV2, uint> keyDict,
            MacroRumble macroRumble)
        {
            if (macroRumble != null)
            {
                return CompileLoopPause(ref rumbleDuration, ref keyDict, true, macroRumble);
            }

            return null;
        }

        /// <summary>
        /// Produces one step of a timed pause and consumes the time it covers. On return,
        /// pauseDuration and every key timing in keyDict are reduced, for the caller to reuse.
        /// Returns null for zero duration, for a null or empty dictionary, or when neither branch
        /// applies.
        /// </summary>
        private byte[] CompileLoopPause(ref uint pauseDuration,
            ref Dictionary<KeyScanCodeV2, uint> keyDict,
            bool insertRumble = false,
            MacroRumble macroRumble = null)
        {
            if (pauseDuration == 0)
            {
                return null;
            }

            if (keyDict == null)
            {
                return null;
            }

            if (keyDict.Count == 0)
            {
                return null;
            }

            // Write cursor shared by every copy into buffer. Each copy is done only when the whole
            // record fits.
            var recordIndex = 0;
            byte[] buffer;

            // Holds the starting duration. The limits below use this value while pauseDuration
            // itself is being reduced.
            var pauseDurationRemaining = pauseDuration;
            var minKeyTiming = GetMinKeyTiming(ref keyDict);
            var minNonZeroKeyTiming = GetMinNonZeroKeyTiming(ref keyDict);
            var keysWithZeroTiming = keyDict.Count(b => b.Value == 0);


            /*
             * Minimum key timing exists.
             * Pause macrodata size must be changed.
             */

            byte pause = 1;
            // Every key still has time left, so a single pause covers the shortest key timing or
            // the rest of the pause, whichever is smaller.
            if (minKeyTiming > 0)
            {
                // For example, key timings 3 and 7 with pauseDuration 5 give 3. pauseDuration
                // drops to 2, the keys to 0 and 4, and the pause record gets 30.
                var loopMinTiming = Math.Min(minKeyTiming, pauseDurationRemaining);

                // Compile Pause to buffer
                var recordSize = CompilePauseDuration(10).Length;
                if (insertRumble && macroRumble != null)
                {
                    recordSize += (byte)CompileRumble(macroRumble).Length;
                }

                buffer = new byte[recordSize];

                if (insertRumble && macroRumble != null)
                {
                    var rumbleRecord = CompileRumble(macroRumble);
                    if (rumbleRecord != null && rumbleRecord.Length > 0)
                    {
                        // A record that would overrun the buffer is dropped whole rather than cut
                        // short.
                        if (recordIndex + rumbleRecord.Length - 1 < recordSize)
                        {
                            foreach (var b in rumbleRecord)
                            {
                                if (recordIndex < recordSize)
                                {
                                    buffer[recordIndex] = b;
                                    recordIndex++;
                                }
                            }
                        }
                    }
                }


                pauseDuration = pauseDuration - loopMinTiming;

                //Decrement keyDict timing.
                foreach (var key in new List<KeyScanCodeV2>(keyDict.Keys))
                {
                    // Each key's remaining timing shrinks by the time this pause covers. A key
                    // that reaches 0 falls into the zero-timing branch on a later call.
                    keyDict[key] = keyDict[key] - loopMinTiming;
                }


                var pauseRecord = CompilePauseDuration(loopMinTiming * 10);
                if (pauseRecord != null && pauseRecord.Length > 0)
                {
                    if (recordIndex + pauseRecord.Length - 1 < recordSize)
                    {
                        foreach (var b in pauseRecord)
                        {
                            if (recordIndex < recordSize)
                            {
                                buffer[recordIndex] = b;
                                recordIndex++;
                            }
                        }
                    }
                }

                return buffer;
            }


            /*
             * Some keys have zero timing.
             * Set maximum pause (loop) length.
             */
            if (minKeyTiming == 0 && keysWithZeroTiming > 0)
            {
                // The loop runs until the next key with time left would need attention, or until
                // the pause ends. When no key has a nonzero timing and the helper reports 0, the
                // whole remaining pause is used.
                var loopMaxTiming = Math.Min(minNonZeroKeyTiming, pauseDurationRemaining);
                if (minNonZeroKeyTiming == 0)
                {
                    loopMaxTiming = pauseDurationRemaining;
                }

                uint bufferUsedSize = 0;

                // A single iteration needs no counter or loop-back: it is just the presses and one
                // pause.
                if (loopMaxTiming == 1)
                {
                    bufferUsedSize = (uint)(keysWithZeroTiming * 2 + CompilePauseDuration(10).Length);
                }
                else if (loopMaxTiming > 1)
                {
                    // Two bytes per zero-timing key, one sample pause, and eight extra bytes. Four
                    // of those hold the 0x09 loop-back record written at the end.
                    bufferUsedSize = (uint)((keysWithZeroTiming * 2) + CompilePauseDuration(10).Length + 4 + 4);
                }

                if (insertRumble && macroRumble != null)
                {
                    bufferUsedSize += (byte)CompileRumble(macroRumble).Length;
                }


                buffer = new byte[(int)(bufferUsedSize)];
                // For example, keys A=0 and B=4 with pauseDuration 6 give loopMaxTiming 4.
                // pauseDuration becomes 2, B becomes 0, and A is pressed on each of 4 spins.
                pauseDuration = pauseDuration - loopMaxTiming;
                if (loopMaxTiming > 1)
                {
                    // Counter 0x12 is loaded with the iteration count. The 0x09 record at the end
                    // names the same counter.
                    var setSpinCount = CompileSetLoopCounter(0x12, loopMaxTiming);
                    if (setSpinCount != null && setSpinCount.Length > 0)
                    {
                        if (recordIndex + setSpinCount.Length - 1 < bufferUsedSize)
                        {
                            foreach (var b in setSpinCount)
                            {
                                if (recordIndex < bufferUsedSize)
                                {
                                    buffer[recordIndex] = b;
                                    recordIndex++;
                                }
                            }
                        }
                    }
                }

                // Loop body start: the backward jump returns here, so the counter setup runs only
                // once.
                var goTo = (uint)recordIndex;
                foreach (var key in new List<KeyScanCodeV2>(keyDict.Keys))
                {
                    // Zero-timing keys are pressed in every spin. Keys with time left are not
                    // pressed and only have the loop's length taken off their timing.
                    if (keyDict[key] == 0)
                    {
                        if (KeyScanCodeV2.IsValid(key) && recordIndex + 1 < bufferUsedSize)
                        {
                            buffer[recordIndex] = key.IsMouseDigital ? (byte)0x40 : (byte)0x3C;
                            buffer[recordIndex + 1] = key.IsMouseDigital
                                ? (byte)KeyScanCodeV2.FindMouseServiceButtonIndexByKeyScanCode(key)
                                : (byte)KeyScanCodeV2.GetIndex(key);

                            recordIndex += 2;
                        }

                        continue;
                    }

                    keyDict[key] -= loopMaxTiming;
                }

                if (insertRumble && macroRumble != null)
                {
                    var rumbleRecord = CompileRumble(macroRumble);
                    if (rumbleRecord != null && rumbleRecord.Length > 0)
                    {
                        if (recordIndex + rumbleRecord.Length - 1 < bufferUsedSize)
                        {
                            foreach (var b in rumbleRecord)
                            {
                                if (recordIndex < bufferUsedSize)
                                {
                                    buffer[recordIndex] = b;
                                    recordIndex++;
                                }
                            }
                        }
                    }
                }

                // pause is fixed at 1, so each spin waits 10. The spin count, not the pause value,
                // sets the total length.
                var pauseMacroRecord = CompilePauseDuration(pause * 10u);
                if (pauseMacroRecord.Length > 0)
                {
                    if (recordIndex + pauseMacroRecord.Length - 1 < bufferUsedSize)
                    {
                        foreach (var b in pauseMacroRecord)
                        {
                            if (recordIndex < bufferUsedSize)
                            {
                                buffer[recordIndex] = b;
                                recordIndex++;
                            }
                        }
                    }
                }

                // Only multi-spin loops get the loop-back record. It is written only if all four
                // bytes fit in the buffer.
                if (loopMaxTiming > 1)
                {
                    if (recordIndex + 3 < bufferUsedSize)
                    {
                        // The offset is measured from the end of this 4-byte record back to goTo
                        // and wraps in uint. For example, goTo 4 and recordIndex 10 give
                        // 0xFFFFFFF6, stored as 0xF6, 0xFF.
                        var loopSpinGoto = goTo - (recordIndex + 4);
                        var loopGotoSWord = (byte)(loopSpinGoto & 0xFF);
                        var loopGotoUWord = (byte)(loopSpinGoto >> 8 & 0xFF);
                        buffer[recordIndex] = 0x09;
                        buffer[recordIndex + 1] = 0x12;
                        buffer[recordIndex + 2] = loopGotoSWord;
                        buffer[recordIndex + 3] = loopGotoUWord;
                    }
                }


                return buffer;
            }

            return null;
        }
    }
}
