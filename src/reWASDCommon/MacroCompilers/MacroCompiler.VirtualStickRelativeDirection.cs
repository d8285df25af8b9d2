/*
 * Builds byte sequences for a macro command stream that move virtual gamepad sticks and triggers
 * relative to their current value, and that clear the slots used for it. The two public
 * Compile…Bytes entry points check that a stick or gyro-tilt direction is mapped to a virtual
 * gamepad direction. The templates then turn the target key scan code into a source axis command
 * byte, a trigger index and variable slot numbers, and pass them to the press and release builders
 * elsewhere in the class. CompileVirtualGamepadStickRelativeDirection concatenates fragments from
 * CompileGetAxisValue, CalculateStickOverflow, FilterStickPosition and the reset helpers into one
 * array. Several fragments carry the byte length of the fragments after them, so their sizes and
 * order must change together.
 */
using JalraLia.NET.Common;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using KeyScanCodeV2 = XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.MacroCompilers;

public static partial class MacroCompiler
{
    /// <summary>
    /// Returns null unless the source button is a stick or gyro-tilt direction and the target index
    /// is valid and mapped. For example, BTN_LEFT_THUMBSTICK_DOWN mapped to
    /// GamepadButtonRightStickLeft gives stickVar 5, inverseAxis true, srcAxisCommand 132 and
    /// inverseTargetAxis true, and goes to VirtualDirectionPress.
    /// </summary>
    private static byte[] DirectionToVirtualDirectionPressTemplate(ConfigDataAnalyzer configDataAnalyzer, UInt16 controllerIndexBitmask,
        bool isTiltMode, UInt16 keyScanCodeByte, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, GamepadButton gamepadButton, byte modeIndex, bool additionalStickNativeMode)
    {
        // IsValidIndex must pass before GetKeyScanCodeByIndex runs below. The public wrapper does
        // not check it, so this check is the one that guards the lookup.
        if (!gamepadButton.IsAnyStickOrGyroTiltDirection() || !KeyScanCodeV2.IsValidIndex(keyScanCodeByte) ||
            KeyScanCodeV2.IsMappedVirtualGamepadDirection(keyScanCodeByte) == false)
        {
            return null;
        }
        bool inverseAxis = false;
        bool inverseTargetAxis = false;
        byte srcAxisCommand = 0;
        int srcTriggerIndex = 0;
        byte stickVar = 0;
        var keyScanCode = KeyScanCodeV2.GetKeyScanCodeByIndex(keyScanCodeByte);
        // The three stick tests run one after another, and the right and additional sticks both
        // use stickVar 6. A gyro-tilt button matches none of them and leaves stickVar at 0, but
        // only the non-gyro branch uses stickVar.
        if (gamepadButton.IsLeftStickDirection())
        {
            stickVar = 5;
            if (gamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_LEFT || gamepadButton == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN)
            {
                inverseAxis = true;
            }
        }
        if (gamepadButton.IsRightStickDirection())
        {
            stickVar = 6;
            if (gamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT || gamepadButton == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN)
            {
                inverseAxis = true;
            }
        }
        if (gamepadButton.IsAdditionalStickDirection())
        {
            stickVar = 6;
            if (gamepadButton == GamepadButton.BTN_THUMBSTICK_3_LEFT || gamepadButton == GamepadButton.BTN_THUMBSTICK_3_DOWN)
            {
                inverseAxis = true;
            }
        }
        // Up/down and left/right targets share one command per axis, because the sign of the
        // target is carried separately in inverseTargetAxis.
        if (Equals(keyScanCode, KeyScanCodeV2.GamepadButtonLeftStickUp) || Equals(keyScanCode, KeyScanCodeV2.GamepadButtonLeftStickDown))
        {
            srcAxisCommand = 131;
        }
        if (Equals(keyScanCode, KeyScanCodeV2.GamepadButtonLeftStickLeft) || Equals(keyScanCode, KeyScanCodeV2.GamepadButtonLeftStickRight))
        {
            srcAxisCommand = 130;
        }
        if (Equals(keyScanCode, KeyScanCodeV2.GamepadButtonLeftStickLeft) || Equals(keyScanCode, KeyScanCodeV2.GamepadButtonLeftStickDown))
        {
            inverseTargetAxis = true;
        }
        if (Equals(keyScanCode, KeyScanCodeV2.GamepadButtonRightStickUp) || Equals(keyScanCode, KeyScanCodeV2.GamepadButtonRightStickDown))
        {
            srcAxisCommand = 133;
        }
        if (Equals(keyScanCode, KeyScanCodeV2.GamepadButtonRightStickLeft) || Equals(keyScanCode, KeyScanCodeV2.GamepadButtonRightStickRight))
        {
            srcAxisCommand = 132;
        }
        if (Equals(keyScanCode, KeyScanCodeV2.GamepadButtonRightStickLeft) || Equals(keyScanCode, KeyScanCodeV2.GamepadButtonRightStickDown))
        {
            inverseTargetAxis = true;
        }
        // Both triggers share command 128 and differ only by srcTriggerIndex, which is 1 for left
        // and 2 for right. CompileGetAxisValue turns this one-based index into a zero-based byte.
        if (Equals(keyScanCode, KeyScanCodeV2.GamepadButtonTriggerLeft))
        {
            srcAxisCommand = 128;
            srcTriggerIndex = 1;
        }
        if (Equals(keyScanCode, KeyScanCodeV2.GamepadButtonTriggerRight))
        {
            srcAxisCommand = 128;
            srcTriggerIndex = 2;
        }
        // Any mapped key that is not a stick direction or a trigger leaves the command at 0, so
        // the caller gets null and nothing is emitted.
        if (srcAxisCommand == 0)
        {
            return null;
        }
        // The global and local slot numbers come from lookups keyed by command and trigger index.
        // The release template writes its slot numbers inline instead.
        var varGlobal = GetVarGlobalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)srcAxisCommand, srcTriggerIndex);
        var varLocal = GetVarLocalVirtualStickRelativeAxisByCommand((REWASD_MACRO_COMMAND)srcAxisCommand, srcTriggerIndex);
        // The gyro path takes isTiltMode but not inverseAxis, stickVar or
        // additionalStickNativeMode. The stick path takes those and not isTiltMode.
        if (gamepadButton.IsAnyGyroTiltDirection())
        {
            return GyroTiltVirtualDirectionPress(configDataAnalyzer, isTiltMode, gamepadButton, controllerIndexBitmask, srcAxisCommand, inverseTargetAxis, srcTriggerIndex, varGlobal, varLocal, ref deflectionPoints, modeIndex);
        }
        else
        {
            return VirtualDirectionPress(configDataAnalyzer, gamepadButton, controllerIndexBitmask, inverseAxis, srcAxisCommand, inverseTargetAxis, srcTriggerIndex, varGlobal, varLocal, ref deflectionPoints, stickVar, modeIndex, additionalStickNativeMode);
        }
    }

    /// <summary>
    /// Mirrors the press template but needs no controller bitmask and no deflection points. For
    /// example, target GamepadButtonRightStickLeft gives srcAxisCommand 132, varGlobal 19, varLocal
    /// 115 and triggerIndex 0.
    /// </summary>
    private static byte[] DirectionToVirtualDirectionReleaseTemplate(ConfigDataAnalyzer configDataAnalyzer, bool isTiltMode, UInt16 keyScanCodeByte, GamepadButton gamepadButton)
    {
        if (!gamepadButton.IsAnyStickOrGyroTiltDirection() || !KeyScanCodeV2.IsValidIndex(keyScanCodeByte) ||
            KeyScanCodeV2.IsMappedVirtualGamepadDirection(keyScanCodeByte) == false)
        {
            return null;
        }

        byte srcAxisCommand = 0;
        byte varGlobal = 0;
        byte varLocal = 0;
        byte stickVar = 0;

        var keyScanCode = KeyScanCodeV2.GetKeyScanCodeByIndex(keyScanCodeByte);

        if (gamepadButton.IsLeftStickDirection())
        {
            stickVar = 5;
        }
        if (gamepadButton.IsRightStickDirection())
        {
            stickVar = 6;
        }
        if (gamepadButton.IsAdditionalStickDirection())
        {
            stickVar = 6;
        }
        // Gyro tilt sets 7 so the stickVar == 0 test below lets gyro buttons through. The gyro
        // release call does not receive stickVar.
        if (gamepadButton.IsAnyGyroTiltDirection())
        {
            stickVar = 7;
        }
        // This is reached only when the button matched none of the four groups.
        if (stickVar == 0)
        {
            return null;
        }

        // Each axis pairs a fixed global slot (17 to 22) with a local slot five apart from the
        // next axis's local slot (105, 110, 115, 120, 125, 130).
        if (Equals(keyScanCode, KeyScanCodeV2.GamepadButtonLeftStickUp) || Equals(keyScanCode, KeyScanCodeV2.GamepadButtonLeftStickDown))
        {
            srcAxisCommand = 131;
            varGlobal = 18;
            varLocal = 110;
        }
        if (Equals(keyScanCode, KeyScanCodeV2.GamepadButtonLeftStickLeft) || Equals(keyScanCode, KeyScanCodeV2.GamepadButtonLeftStickRight))
        {
            srcAxisCommand = 130;
            varGlobal = 17;
            varLocal = 105;
        }
        if (Equals(keyScanCode, KeyScanCodeV2.GamepadButtonRightStickUp) || Equals(keyScanCode, KeyScanCodeV2.GamepadButtonRightStickDown))
        {
            srcAxisCommand = 133;
            varGlobal = 20;
            varLocal = 120;
        }
        if (Equals(keyScanCode, KeyScanCodeV2.GamepadButtonRightStickLeft) || Equals(keyScanCode, KeyScanCodeV2.GamepadButtonRightStickRight))
        {
            srcAxisCommand = 132;
            varGlobal = 19;
            varLocal = 115;
        }
        // Only the two trigger targets set a non-zero index, so stick axes pass 0 here.
        int triggerIndex = 0;
        if (Equals(keyScanCode, KeyScanCodeV2.GamepadButtonTriggerLeft))
        {
            srcAxisCommand = 128;
            varGlobal = 21;
            varLocal = 125;
            triggerIndex = 1;
        }
        if (Equals(keyScanCode, KeyScanCodeV2.GamepadButtonTriggerRight))
        {
            srcAxisCommand = 128;
            varGlobal = 22;
            varLocal = 130;
            triggerIndex = 2;
        }
        if (srcAxisCommand == 0)
        {
            return null;
        }
        if (gamepadButton.IsAnyGyroTiltDirection())
        {
            return GyroTiltVirtualDirectionRelease(configDataAnalyzer, isTiltMode, srcAxisCommand, triggerIndex, varGlobal, varLocal);
        }
        else
        {
            return VirtualDirectionRelease(configDataAnalyzer, srcAxisCommand, triggerIndex, varGlobal, varLocal, stickVar);
        }
    }

    /// <summary>
    /// Does not call IsValidIndex; the template does that before it looks anything up.
    /// deflectionPoints is passed by ref, so the press builders can replace the caller's list and
    /// not only change its contents.
    /// </summary>
    public static byte[] CompileDirectionToVirtualDirectionPressBytes(ConfigDataAnalyzer configDataAnalyzer, ushort controllerIndexBitmask,
        bool isTiltMode, ushort mappedKeysByte, GamepadButton gamepadButton, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, bool additionalStickNativeMode, byte modeIndex = 0)
    {
        if (!gamepadButton.IsAnyStickOrGyroTiltDirection() || !KeyScanCodeV2.IsMappedVirtualGamepadDirection(mappedKeysByte))
        {
            return null;
        }

        return DirectionToVirtualDirectionPressTemplate(configDataAnalyzer, controllerIndexBitmask, isTiltMode,
            mappedKeysByte, ref deflectionPoints, gamepadButton, modeIndex, additionalStickNativeMode);
    }

    /// <summary>
    /// Same gate as the press entry point, then hands off to the release template, which repeats
    /// these checks.
    /// </summary>
    public static byte[] CompileDirectionToVirtualDirectionReleaseBytes(ConfigDataAnalyzer configDataAnalyzer, bool isTiltMode,
        ushort mappedKeysByte, GamepadButton gamepadButton)
    {
        if (!gamepadButton.IsAnyStickOrGyroTiltDirection() || !KeyScanCodeV2.IsMappedVirtualGamepadDirection(mappedKeysByte))
        {
            return null;
        }

        return DirectionToVirtualDirectionReleaseTemplate(configDataAnalyzer, isTiltMode, mappedKeysByte, gamepadButton);
    }

    /// <summary>
    /// Emits a read of one axis into resultVar. The layout is the command byte, the controller
    /// bitmask as low then high byte (32768 becomes 0, 128), then operands. For a trigger command
    /// with index 0 it logs and returns null.
    /// </summary>
    private static byte[] CompileGetAxisValue(REWASD_MACRO_COMMAND command, int triggerIndex, UInt16 controllerIndexBitmask, byte resultVar, bool isAxisY = false)
    {
        if (IsTriggerCommand(command) && triggerIndex == 0)
        {
            Tracer.TraceWrite("VirtualDirectionPress: invalid TriggerIndex!");
            return null;
        }

        // Computed before the branch but used only by the trigger branch. Index 1 becomes 0 and
        // index 2 becomes 1.
        byte triggerByte = (byte)(triggerIndex - 1);
        byte[] res;
        // Stick reads take two slot operands, X then Y. The slot not wanted is filled with 32, so
        // isAxisY decides whether resultVar goes in the fourth or fifth byte.
        if (command == REWASD_MACRO_COMMAND.m_get_left_stick || command == REWASD_MACRO_COMMAND.m_get_right_stick)
        {
            if (!isAxisY)
            {
                res = new byte[] { (byte)command, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), resultVar, 32 };
            }
            else
            {
                res = new byte[] { (byte)command, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 32, resultVar };
            }
        }
        else
        if (command == REWASD_MACRO_COMMAND.m_get_trigger)
        {
            res = new byte[] { (byte)command, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), resultVar, triggerByte };
        }
        else
        {
            // Any other command gets only the result slot, giving a 4-byte fragment against 5
            // bytes for the branches above.
            res = new byte[] { (byte)command, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), resultVar };
        }
        return res;
    }

    /// <summary>
    /// True only for the four stick up/down values. Triggers and left/right values give false, so
    /// their reads put resultVar in the first slot.
    /// </summary>
    private static bool IsAxisY(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
    {
        if (virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.LeftStickUp
            || virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.LeftStickDown
            || virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.RightStickUp
            || virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.RightStickDown)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Emits an X-axis block, a Y-axis block and a closing block: 22 + 22 + 5 = 49 bytes. Each axis
    /// block uses the press, release and virtual-gamepad-press constants for that axis, uses
    /// operand bytes 32 and 33 in both blocks, and ends with the set command for that axis
    /// addressed to outputGamepadBitmask as low and high byte.
    /// </summary>
    private static byte[] VirtualGamepadStickUpdate(Stick stick, UInt16 outputGamepadBitmask)
    {
        var writeVarDataRanges = new List<byte[]>();

        byte STICK_X_PRESS;
        byte STICK_Y_PRESS;
        byte STICK_X_RELEASE;
        byte STICK_Y_RELEASE;
        byte STICK_X_SET_COMMAND;
        byte STICK_Y_SET_COMMAND;
        byte STICK_X_VG_PRESS;
        byte STICK_Y_VG_PRESS;
        byte VAR_UPDATE;

        // The set commands 130/131 (left X/Y) and 132/133 (right X/Y) are the same command bytes
        // the templates above choose for left and right stick targets.
        switch (stick)
        {
            case Stick.Left:
                STICK_X_PRESS = 11;
                STICK_Y_PRESS = 12;
                STICK_X_RELEASE = 17;
                STICK_Y_RELEASE = 18;
                STICK_X_SET_COMMAND = 130;
                STICK_Y_SET_COMMAND = 131;
                STICK_X_VG_PRESS = 23;
                STICK_Y_VG_PRESS = 24;
                VAR_UPDATE = 91;
                break;
            case Stick.Right:
                STICK_X_PRESS = 13;
                STICK_Y_PRESS = 14;
                STICK_X_RELEASE = 19;
                STICK_Y_RELEASE = 20;
                STICK_X_SET_COMMAND = 132;
                STICK_Y_SET_COMMAND = 133;
                STICK_X_VG_PRESS = 25;
                STICK_Y_VG_PRESS = 26;
                VAR_UPDATE = 102;
                break;
            // Any Stick value other than Left or Right yields null.
            default:
                return null;
        }

        // Same block shape as stickY below; only the constants chosen in the switch differ.
        byte[] stickX =
        {
                200, STICK_X_PRESS, 32, 8,
                200, STICK_X_RELEASE, 33, 8,
                183, 32, 33,
                200, STICK_X_VG_PRESS, 33, 8,
                183, 32, 33,
                STICK_X_SET_COMMAND, (byte)(outputGamepadBitmask % 256), (byte)(outputGamepadBitmask / 256), 32
            };
        byte[] stickY =
        {
                200, STICK_Y_PRESS, 32, 8,
                200, STICK_Y_RELEASE, 33, 8,
                183, 32, 33,
                200, STICK_Y_VG_PRESS, 33, 8,
                183, 32, 33,
                STICK_Y_SET_COMMAND, (byte)(outputGamepadBitmask % 256), (byte)(outputGamepadBitmask / 256), 32
            };
        // The closing block differs between the sticks only in its last byte, VAR_UPDATE (91 for
        // left, 102 for right).
        byte[] done =
        {
                20, 1, 0, 8, VAR_UPDATE
            };

        writeVarDataRanges.Add(stickX);
        writeVarDataRanges.Add(stickY);
        writeVarDataRanges.Add(done);

        return writeVarDataRanges.SelectMany(x => x).ToArray();
    }

    /// <summary>
    /// Thin wrapper so callers need not pass the Stick enum.
    /// </summary>
    public static byte[] VirtualGamepadLeftStickUpdate(UInt16 outputGamepadBitmask)
    {
        return VirtualGamepadStickUpdate(Stick.Left, outputGamepadBitmask);
    }

    public static byte[] VirtualGamepadRightStickUpdate(UInt16 outputGamepadBitmask)
    {
        return VirtualGamepadStickUpdate(Stick.Right, outputGamepadBitmask);
    }
    /// <summary>
    /// Returns null for a non-stick button unless skipValidation is set, and for a zero value. The
    /// value is clamped to the Int16 range unless skipCutStickDirectionValue is set. The sign goes
    /// into isDirectionPositive and the magnitude into four little-endian bytes. For example, -300
    /// gives bytes 44, 1, 0, 0 with a negative direction, and Int16.MinValue gives 0, 128, 0, 0.
    /// </summary>
    public static byte[] CompileVirtualGamepadStickRelativeDirection(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton, int stickDirectionValue, bool skipCutStickDirectionValue = false, bool skipValidation = false, bool isMouseZone = false)
    {
        if (!skipValidation && !IsVirtualStickDirection(virtualGlobalAnalogButton))
        {
            return null;
        }

        if (stickDirectionValue == 0)
        {
            return null;
        }

        if (!skipCutStickDirectionValue)
        {
            if (stickDirectionValue > Int16.MaxValue)
            {
                stickDirectionValue = Int16.MaxValue;
            }
            else
            if (stickDirectionValue < Int16.MinValue)
            {
                stickDirectionValue = Int16.MinValue;
            }
        }

        // Zero was rejected above, so this is true only for strictly positive values.
        bool isDirectionPositive = stickDirectionValue >= 0;

        stickDirectionValue = Math.Abs(stickDirectionValue);

        // Masking each byte before Convert.ToByte keeps it in 0..255, so the conversion cannot
        // overflow.
        var stickDirectionValue0 = Convert.ToByte(stickDirectionValue & 0xFF);
        var stickDirectionValue1 = Convert.ToByte((stickDirectionValue >> 8) & 0xFF);
        var stickDirectionValue2 = Convert.ToByte((stickDirectionValue >> 16) & 0xFF);
        var stickDirectionValue3 = Convert.ToByte((stickDirectionValue >> 24) & 0xFF);


        REWASD_MACRO_COMMAND axisCommand;
        int triggerIndex;
        // This trigger index is reused for every axis read in this method, including reads of the
        // second axis. The index returned with the absolute command is discarded.
        axisCommand = StickGetAxisCommand(virtualGlobalAnalogButton, out triggerIndex);

        int ignoredTriggerIndex;
        var ABSOLUTE_CMD = GetVirtualStickAbsoluteCommand(virtualGlobalAnalogButton, out ignoredTriggerIndex);
        var VAR_VIRTUAL_STICK = GetVirtualStickVar(virtualGlobalAnalogButton);
        var VAR_GLOBAL_VIRTUAL_STICK_RELATIVE = GetVarGlobalVirtualStickRelativeAxis(virtualGlobalAnalogButton);
        var VAR_LOCAL_VIRTUAL_STICK_RELATIVE = GetVarLocalVirtualStickRelativeAxis(virtualGlobalAnalogButton);
        var VAR_RESTORE_VIRTUAL_STICK_RELATIVE = GetVarVirtualStickRelativeAxisRestore(virtualGlobalAnalogButton);
        var VAR_RELATIVE_VIRTUAL_STICK_RELATIVE_OVERFLOW = GetVarVirtualStickRelativeAxisOverflow(virtualGlobalAnalogButton);
        var VAR_RELATIVE_VIRTUAL_STICK_RELATIVE_LACK = GetVarVirtualStickRelativeAxisLack(virtualGlobalAnalogButton);
        var VAR_TEMP_VIRTUAL_STICK_RELATIVE = GetVarVirtualStickRelativeAxisTemp(virtualGlobalAnalogButton);

        // The perpendicular axis of the same stick. Its overflow, lack and temp slots feed the
        // second-axis fragments, which are skipped for triggers.
        var SECOND_STICK_VALUE = StickGetSecondAxisButton(virtualGlobalAnalogButton);

        REWASD_MACRO_COMMAND secondAxisCommand;
        secondAxisCommand = StickGetAxisCommand(SECOND_STICK_VALUE, out ignoredTriggerIndex);

        var VAR_TEMP_VIRTUAL_STICK_RELATIVE_SECOND_OVERFLOW = GetVarVirtualStickRelativeAxisOverflow(SECOND_STICK_VALUE);
        var VAR_TEMP_VIRTUAL_STICK_RELATIVE_SECOND_LACK = GetVarVirtualStickRelativeAxisLack(SECOND_STICK_VALUE);
        var VAR_TEMP_VIRTUAL_STICK_RELATIVE_SECOND_TEMP = GetVarVirtualStickRelativeAxisTemp(SECOND_STICK_VALUE);

        // Decided by enum comparison, apart from the IsTriggerCommand(ABSOLUTE_CMD) test that
        // shapes the header.
        var isTriggerCommand = virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.LeftTrigger || virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.RightTrigger;
        var writeVarDataRanges = new List<byte[]>();

        var update_main_var = new List<byte[]>();

        // Layout matters: index 0 is 151, index 1 is the temp slot, indices 2 to 5 hold the
        // magnitude bytes, and indices 6 and 7 are the pair overwritten later for positive
        // directions.
        update_main_var.Add(new byte[] { 151, VAR_TEMP_VIRTUAL_STICK_RELATIVE, stickDirectionValue0, stickDirectionValue1, stickDirectionValue2, stickDirectionValue3,
            192, VAR_TEMP_VIRTUAL_STICK_RELATIVE,
            200, VAR_GLOBAL_VIRTUAL_STICK_RELATIVE, VAR_LOCAL_VIRTUAL_STICK_RELATIVE, 8,
            183, VAR_LOCAL_VIRTUAL_STICK_RELATIVE, VAR_TEMP_VIRTUAL_STICK_RELATIVE,
            183, VAR_RESTORE_VIRTUAL_STICK_RELATIVE, VAR_TEMP_VIRTUAL_STICK_RELATIVE});
        // Reads the current axis value into VAR_VIRTUAL_STICK, using controller bitmask 32768
        // (bytes 0, 128) and the slot position that IsAxisY selects.
        update_main_var.Add(CompileGetAxisValue(axisCommand, triggerIndex, 32768, VAR_VIRTUAL_STICK, IsAxisY(virtualGlobalAnalogButton)));
        update_main_var.Add(new byte[] { 183, VAR_VIRTUAL_STICK, VAR_TEMP_VIRTUAL_STICK_RELATIVE });
        update_main_var.Add(new byte[] { 183, VAR_VIRTUAL_STICK, VAR_RELATIVE_VIRTUAL_STICK_RELATIVE_OVERFLOW });
        var update_main = update_main_var.SelectMany(x => x).ToArray();

        var second_update_main_var = new List<byte[]>();
        // Built for every button but added to the output only for stick axes.
        second_update_main_var.Add(new byte[] { 182, VAR_RELATIVE_VIRTUAL_STICK_RELATIVE_LACK, VAR_VIRTUAL_STICK });
        second_update_main_var.Add(CompileGetAxisValue(secondAxisCommand, triggerIndex, 32768, VAR_TEMP_VIRTUAL_STICK_RELATIVE_SECOND_LACK, IsAxisY(SECOND_STICK_VALUE)));
        var second_update_main = second_update_main_var.SelectMany(x => x).ToArray();

        var header_var = new List<byte[]>();
        // Trigger absolute commands carry a fifth, zero-based trigger byte. Stick commands end
        // after the slot, in the same way as CompileGetAxisValue.
        if (IsTriggerCommand(ABSOLUTE_CMD))
        {
            header_var.Add(new byte[] { (byte)ABSOLUTE_CMD, 0, 128, VAR_VIRTUAL_STICK, (byte)(triggerIndex - 1) });
        }
        else
        {
            header_var.Add(new byte[] { (byte)ABSOLUTE_CMD, 0, 128, VAR_VIRTUAL_STICK });
        }
        header_var.Add(new byte[] { 201, VAR_GLOBAL_VIRTUAL_STICK_RELATIVE, VAR_LOCAL_VIRTUAL_STICK_RELATIVE, 20, 2, 0 });
        var header = header_var.SelectMany(x => x).ToArray();

        var second_update_var = new List<byte[]>();
        second_update_var.Add(CompileGetAxisValue(axisCommand, triggerIndex, 32768, VAR_TEMP_VIRTUAL_STICK_RELATIVE, IsAxisY(virtualGlobalAnalogButton)));
        second_update_var.Add(new byte[] { 184, VAR_RELATIVE_VIRTUAL_STICK_RELATIVE_LACK, VAR_TEMP_VIRTUAL_STICK_RELATIVE, 183, VAR_RELATIVE_VIRTUAL_STICK_RELATIVE_OVERFLOW, VAR_RELATIVE_VIRTUAL_STICK_RELATIVE_LACK });
        second_update_var.Add(CompileGetAxisValue(secondAxisCommand, triggerIndex, 32768, VAR_TEMP_VIRTUAL_STICK_RELATIVE_SECOND_TEMP, IsAxisY(SECOND_STICK_VALUE)));
        second_update_var.Add(new byte[] { 184, VAR_TEMP_VIRTUAL_STICK_RELATIVE_SECOND_LACK, VAR_TEMP_VIRTUAL_STICK_RELATIVE_SECOND_TEMP, 183, VAR_TEMP_VIRTUAL_STICK_RELATIVE_SECOND_OVERFLOW, VAR_TEMP_VIRTUAL_STICK_RELATIVE_SECOND_LACK });
        var second_update = second_update_var.SelectMany(x => x).ToArray();

        // Replaces the 192 and temp-slot bytes at indices 6 and 7 of update_main. This depends on
        // the first array at the top of update_main keeping its layout.
        if (isDirectionPositive)
        {
            update_main[6] = 255;
            update_main[7] = 255;
        }

        // Output order: update_main, an optional filter for mouse zones, overflow, local reset of
        // the stick slot, filter, the second-axis read (sticks only), header, the second-axis
        // update (sticks only), then the three resets. With isMouseZone the stick slot is filtered
        // twice.
        writeVarDataRanges.Add(update_main);

        if (isMouseZone)
        {
            writeVarDataRanges.Add(FilterStickPosition(VAR_VIRTUAL_STICK));
        }
        //CALCULATE OVERFLOW
        writeVarDataRanges.Add(CalculateStickOverflow(VAR_VIRTUAL_STICK, VAR_RELATIVE_VIRTUAL_STICK_RELATIVE_OVERFLOW, VAR_TEMP_VIRTUAL_STICK_RELATIVE));

        // Uses the default deadzone of 255, encoded as 255, 0 inside the reset block.
        writeVarDataRanges.Add(ResetLocalVirtualGamepadStickRelativeErrorInternal(VAR_VIRTUAL_STICK));

        writeVarDataRanges.Add(FilterStickPosition(VAR_VIRTUAL_STICK));

        if (!isTriggerCommand)
        {
            writeVarDataRanges.Add(second_update_main);
        }

        writeVarDataRanges.Add(header);

        if (!isTriggerCommand)
        {
            writeVarDataRanges.Add(second_update);
        }

        // Clears the restore and overflow slots and then runs the global reset over all six axes,
        // not only the one moved here.
        writeVarDataRanges.Add(ResetLocalVirtualGamepadStickRelativeErrorInternal(VAR_RESTORE_VIRTUAL_STICK_RELATIVE));
        writeVarDataRanges.Add(ResetLocalVirtualGamepadStickRelativeErrorInternal(VAR_RELATIVE_VIRTUAL_STICK_RELATIVE_OVERFLOW));
        writeVarDataRanges.Add(ResetGlobalVirtualDirectionRelativeError());

        return writeVarDataRanges.SelectMany(x => x).ToArray();
    }

    /// <summary>
    /// A two-byte fragment naming only the slot to filter.
    /// </summary>
    private static byte[] FilterStickPosition(byte stickVar)
    {
        return new byte[] { 194, stickVar };
    }

    /// <summary>
    /// Emits one fixed 37-byte block. The list wrapper only flattens that single array into a new
    /// one.
    /// </summary>
    private static byte[] CalculateStickOverflow(byte stickVar, byte varOverflow, byte varTemp)
    {
        byte[] mainUpdateOverflow = {
            182, varTemp, stickVar,
            195, stickVar, 2, 0,
            192, varTemp,
            170, varTemp, 0, 128, 9, 0,
            151, varOverflow, 0, 0, 0, 0,
            6, 13, 0,
            154, varTemp, 255, 127,
            195, stickVar, 2, 0,
            192, varTemp,
            182, varOverflow, varTemp
        };

        var writeVarDataRanges = new List<byte[]>()
        {
            mainUpdateOverflow
        };

        return writeVarDataRanges.SelectMany(x => x).ToArray();
    }

    /// <summary>
    /// Emits four blocks: 8 + 4 + 22 + 12 = 46 bytes. deadzone is written as low then high byte,
    /// and the default 255 becomes 255, 0.
    /// </summary>
    private static byte[] ResetLocalVirtualGamepadStickRelativeErrorInternal(byte varLocal, UInt16 deadzone = 255)
    {
        var writeVarDataRanges = new List<byte[]>();

        var CHECK_DEADZONE_LIMIT_LOW = (byte)deadzone;
        var CHECK_DEADZONE_LIMIT_HIGH = (byte)(deadzone >> 8);

        var updateVarLocalRelative_OverflowReset = new byte[] {
            175, varLocal,
            0, 0, 0, 0, 0, 0
        };
        var updateVarLocalRelative_OverflowCheckError = new byte[] {
            195, varLocal,
            0, 0
        };
        var updateVarLocalRelative_OverflowErrorIn2Tries = new byte[] {
            191, varLocal,
            170, varLocal, CHECK_DEADZONE_LIMIT_LOW, CHECK_DEADZONE_LIMIT_HIGH, 9, 0,
            151, varLocal, 0, 0, 0, 0,
            6, 2, 0,
            190, varLocal, 6, 0, 0
        };
        var updateVarLocalRelative_OverflowErrorReset = new byte[] {
            170, varLocal, CHECK_DEADZONE_LIMIT_LOW, CHECK_DEADZONE_LIMIT_HIGH, 6, 0,
            151, varLocal, 0, 0, 0, 0
        };

        // Each block's second-to-last byte is set to the length of the blocks after it. The first
        // block gets 4 + 22 + 12 = 38, the check block gets 22, and the two-tries block gets 12.
        // These are one-byte lengths, so the blocks must stay under 256 bytes in total.
        updateVarLocalRelative_OverflowReset[updateVarLocalRelative_OverflowReset.Length - 2] = Convert.ToByte(updateVarLocalRelative_OverflowCheckError.Length + updateVarLocalRelative_OverflowErrorIn2Tries.Length + updateVarLocalRelative_OverflowErrorReset.Length);
        updateVarLocalRelative_OverflowCheckError[updateVarLocalRelative_OverflowCheckError.Length - 2] = Convert.ToByte(updateVarLocalRelative_OverflowErrorIn2Tries.Length);
        updateVarLocalRelative_OverflowErrorIn2Tries[updateVarLocalRelative_OverflowErrorIn2Tries.Length - 2] = Convert.ToByte(updateVarLocalRelative_OverflowErrorReset.Length);

        writeVarDataRanges.Add(updateVarLocalRelative_OverflowReset);
        writeVarDataRanges.Add(updateVarLocalRelative_OverflowCheckError);
        writeVarDataRanges.Add(updateVarLocalRelative_OverflowErrorIn2Tries);
        writeVarDataRanges.Add(updateVarLocalRelative_OverflowErrorReset);
        
        return writeVarDataRanges.SelectMany(x => x).ToArray();
    }

    /// <summary>
    /// Emits one 29-byte block that uses varTemp as the working slot for varGlobal. The 17 equals
    /// the number of bytes that follow it in this block, the same kind of value
    /// ResetLocalVirtualGamepadStickRelativeErrorInternal computes and patches into its own block
    /// starting with 175. Here it is a constant and is not recomputed.
    /// </summary>
    private static byte[] ResetGlobalVirtualAxisRelativeErrorInternal(byte varGlobal, byte varTemp, UInt16 deadzone = 255)
    {
        var writeVarDataRanges = new List<byte[]>();

        var CHECK_DEADZONE_LIMIT_LOW = (byte)deadzone;
        var CHECK_DEADZONE_LIMIT_HIGH = (byte)(deadzone >> 8);

        var updateVarGlobalRelative_Reset = new byte[] {
            200, varGlobal, varTemp, 8,
                175, varTemp,
                0, 0, 0, 0, 17, 0,
                191, varTemp,
                170, varTemp, CHECK_DEADZONE_LIMIT_LOW, CHECK_DEADZONE_LIMIT_HIGH, 9, 0,
                151, varTemp, 0, 0, 0, 0,
                201, varGlobal, varTemp
        };

        writeVarDataRanges.Add(updateVarGlobalRelative_Reset);

        return writeVarDataRanges.SelectMany(x => x).ToArray();
    }

    /// <summary>
    /// Covers global slots 17 to 22, the same numbers the release template uses for left X, left Y,
    /// right X, right Y and the two triggers. Each temp slot is four above that axis's local slot.
    /// The two trigger resets always use deadzone 255 and ignore the parameter. Output is 6 × 29 =
    /// 174 bytes.
    /// </summary>
    private static byte[] ResetGlobalVirtualDirectionRelativeError(UInt16 virtualStickRelativeDeadzone = 255)
    {
        return new List<byte[]>()
        {
            ResetGlobalVirtualAxisRelativeErrorInternal(17, 109, virtualStickRelativeDeadzone),
            ResetGlobalVirtualAxisRelativeErrorInternal(18, 114, virtualStickRelativeDeadzone),
            ResetGlobalVirtualAxisRelativeErrorInternal(19, 119, virtualStickRelativeDeadzone),
            ResetGlobalVirtualAxisRelativeErrorInternal(20, 124, virtualStickRelativeDeadzone),
            ResetGlobalVirtualAxisRelativeErrorInternal(21, 129, 255),
            ResetGlobalVirtualAxisRelativeErrorInternal(22, 134, 255)
        }.SelectMany(x => x).ToArray();
    }


    /// <summary>
    /// Returns null if either the source or the destination is a trigger command with index 0.
    /// Otherwise it emits a check block followed by three fragments, whose total length is patched
    /// into the check block as two bytes, low then high.
    /// </summary>
    private static byte[] ResetVirtualDirectionRelativeInternal(byte globalVar, byte localVar, byte restoreVar, byte overflowVar, byte tempVar,
        REWASD_MACRO_COMMAND srcAxisCommand, int srcTriggerIndex, byte dstAxisCommand, int dstTriggerIndex,
        UInt16 deadzone = 255, bool isAxisY = false)
    {
        if ((IsTriggerCommand(srcAxisCommand) && srcTriggerIndex == 0) || (IsTriggerCommand(dstAxisCommand) && dstTriggerIndex == 0))
        {
            Tracer.TraceWrite("ResetVirtualDirectionRelativeInternal: invalid TriggerIndex!");
            return null;
        }

        // Computed before the branch, so index 0 would become 255, but the guard above rejects
        // that case for trigger destinations.
        byte dstTriggerByte = (byte)(dstTriggerIndex - 1);

        var createCheckDataX = new byte[]
        {
                175, restoreVar,
                0, 0, 0, 0, 0, 0
            };

        var writeVarDataRangesFirst = new List<byte[]>();
        writeVarDataRangesFirst.Add(CompileGetAxisValue(srcAxisCommand, srcTriggerIndex, 32768, tempVar, isAxisY));
        // Runs right after the source axis is read into tempVar, and works with the overflow and
        // restore slots.
        writeVarDataRangesFirst.Add(new byte[] { 183, tempVar, overflowVar, 184, tempVar, restoreVar });

        var firstResetCall = writeVarDataRangesFirst.SelectMany(x => x).ToArray();

        // The 46-byte local reset, applied to tempVar with the caller's deadzone.
        var secondResetCall = ResetLocalVirtualGamepadStickRelativeErrorInternal(tempVar, deadzone);

        var updateVarGlobalLocal = new List<byte[]>();
        
        
        // The destination write is addressed with bitmask bytes 0, 128 and takes a trigger byte
        // only for trigger commands, giving 5 bytes against 4.
        if (IsTriggerCommand(dstAxisCommand))
        {
            updateVarGlobalLocal.Add(new byte[] { dstAxisCommand, 0, 128, tempVar, dstTriggerByte });
        }
        else
        {
            updateVarGlobalLocal.Add(new byte[] { dstAxisCommand, 0, 128, tempVar });
        }
        // After the destination write, updates the global and local slots and then zeroes the
        // restore and overflow slots, so the next relative move starts from zero.
        updateVarGlobalLocal.Add(new byte[] {    200, globalVar, localVar, 8,
                184, localVar, restoreVar,
                201, globalVar, localVar,
                151, restoreVar, 0, 0, 0, 0,
                151, overflowVar, 0, 0, 0, 0  });

        var thirdResetCall = updateVarGlobalLocal.SelectMany(x => x).ToArray();


        // Holds the length of all three fragments, not only the third. For example, with a 4-byte
        // source read and a non-trigger destination, this is (4 + 6) + 46 + (4 + 22) = 82, which
        // is written as 82, 0.
        int thirdResetCallLength = secondResetCall.Length + firstResetCall.Length + thirdResetCall.Length;
        var CHECK_DEADZONE_LIMIT_LOW = Convert.ToByte(thirdResetCallLength & 0xff);
        var CHECK_DEADZONE_LIMIT_HIGH = Convert.ToByte((thirdResetCallLength >> 8) & 0xff);

        createCheckDataX[6] = CHECK_DEADZONE_LIMIT_LOW;
        createCheckDataX[7] = CHECK_DEADZONE_LIMIT_HIGH;

        var writeVarDataRanges = new List<byte[]>()
        {
            createCheckDataX,
            firstResetCall,
            secondResetCall,
            thirdResetCall
        };

        return writeVarDataRanges.SelectMany(x => x).ToArray();
    }
}
