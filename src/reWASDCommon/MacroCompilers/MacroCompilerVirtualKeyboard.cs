/*
 * Builds a byte-coded macro that makes one keyboard key follow an analog input: a stick direction,
 * a trigger, or a gyro tilt direction. The public entry validates the key byte and hands off to
 * the private template builder. The builder assembles a list of byte blocks in a fixed order:
 * deflection setup, a reset block, an optional gyro guard, the input test, the key template, an
 * optional mode check and a closing block. The closing block's offset is measured back from the
 * end of the macro to the point recorded after the reset block. Any unsupported input or invalid
 * key yields null instead of bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers;

public static class MacroCompilerVirtualKeyboard
{
    /// <summary>
    ///     Analog stick macro template for emulating keys using virtual keyboard
    /// </summary>
    private static byte[] VirtualKeyboardMacroAnalogTemplate(
        ushort controllerIndexBitmask,
        bool isTiltMode,
        byte keyScanCode,
        KeyboardData keyboardData,
        ref List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints,
        GamepadButton gamepadButton,
        byte modeIndex)
    {
        // Returns null when key repeat is disabled, when the scan code is zero, or when it is past
        // the last index of SCAN_CODE_TABLE, so later code can embed keyScanCode without further
        // checks.
        if (keyboardData.VirtualKeyboardRepeatRate == KeyboardRepeatType.Disabled || keyScanCode == 0 || keyScanCode > KeyScanCodeV2.SCAN_CODE_TABLE.Length-1)
        {
            return null;
        }

        var totalMacro = new List<byte[]>();

        // The count is taken before InitDeflection receives the list by reference, and the cast
        // keeps only the low eight bits, so 256 points would be written as 0.
        var pointsCount = (byte)deflectionPoints.Count;

        // Joystick deflection read
        byte[] sensitivityTest;
        switch (gamepadButton)
        {
            case GamepadButton.BTN_LEFT_THUMBSTICK_LEFT:
            case GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT:
                // Every test embeds the controller bitmask as two bytes, low byte first; a bitmask
                // of 0x0102 is written as 0x02 then 0x01.
                sensitivityTest = new byte[]{42, (byte)(controllerIndexBitmask & 255), (byte) (controllerIndexBitmask >> 8 & 255), 0x93, 0x20 }; //  SENS_TEST_CTL LTHUMBX 
                break;
            case GamepadButton.BTN_LEFT_THUMBSTICK_UP:
            case GamepadButton.BTN_LEFT_THUMBSTICK_DOWN:
                sensitivityTest = new byte[] { 42, (byte)(controllerIndexBitmask & 255), (byte)(controllerIndexBitmask >> 8 & 255), 0x20, 0x93 }; //  SENS_TEST_CTL LTHUMBY
                break;
            case GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT:
            case GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT:
                sensitivityTest = new byte[] { 43, (byte)(controllerIndexBitmask & 255), (byte)(controllerIndexBitmask >> 8 & 255), 0x93, 0x20 }; //  SENS_TEST_CTL RTHUMBX
                break;
            case GamepadButton.BTN_RIGHT_THUMBSTICK_UP:
            case GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN:
                sensitivityTest = new byte[] { 43, (byte)(controllerIndexBitmask & 255), (byte)(controllerIndexBitmask >> 8 & 255), 0x20, 0x93 }; //  SENS_TEST_CTL RTHUMBY
                break;
            case GamepadButton.BTN_LEFT_TRIGGER:
                sensitivityTest = new byte[] { 36, (byte)(controllerIndexBitmask & 255), (byte)(controllerIndexBitmask >> 8 & 255), 0x93, 0x00 }; //  SENS_TEST_CTL LTRIGGER
                break;
            case GamepadButton.BTN_RIGHT_TRIGGER:
                sensitivityTest = new byte[] { 36, (byte)(controllerIndexBitmask & 255), (byte)(controllerIndexBitmask >> 8 & 255), 0x93, 0x01 }; //  SENS_TEST_CTL RTRIGGER
                break;
            case GamepadButton.BTN_GYRO_TILT_LEFT:
            case GamepadButton.BTN_GYRO_TILT_RIGHT:
                if (isTiltMode)
                {
                    sensitivityTest = new byte[] { 44, (byte)(controllerIndexBitmask & 255), (byte)(controllerIndexBitmask >> 8 & 255), 0x93, 0x20 };//  SENS_TEST_CTL AKSTILTX
                }
                else
                {
                    // Outside tilt mode, left and right roll share one block that starts with
                    // SetVarGlobalBitToLocal for the lowest set bit of the bitmask. The lean case
                    // below builds the same block with the two roll tests in the opposite order.
                    var totalResult = new List<byte[]>();
                    totalResult.Add(MacroCompiler.SetVarGlobalBitToLocal(0x23, 0x9D, MacroCompiler.GetFirstNonZeroBit(controllerIndexBitmask)));
                    totalResult.Add(new byte[] // SENS_TEST_CTL IF AKSROLL<0
                    { 
                        0xAE, 0x9D, 0x00, 0x00, 0x07, 0x00,
                        0x2F, (byte)(controllerIndexBitmask & 255), (byte)(controllerIndexBitmask >> 8 & 255), 0x93, 0x06, // AKSROLL<0, if true +7 bytes
                        0x04, 0x00, //RUNS 4 bytes if false
                        0x2E, (byte)(controllerIndexBitmask & 255), (byte)(controllerIndexBitmask >> 8 & 255), 0x93, // AKSROLL>0
                    });
                    // The two parts are flattened into one array, so the later length arithmetic
                    // treats them as one test.
                    sensitivityTest = totalResult.SelectMany(x => x).ToArray();
                }
                break;
            case GamepadButton.BTN_GYRO_TILT_UP:
            case GamepadButton.BTN_GYRO_TILT_DOWN:
                if(isTiltMode)
                {
                    sensitivityTest = new byte[] { 44, (byte)(controllerIndexBitmask & 255), (byte)(controllerIndexBitmask >> 8 & 255), 0x20, 0x93 };//  SENS_TEST_CTL AKSTILTY
                }
                else
                {
                    sensitivityTest = new byte[] { 45, (byte)(controllerIndexBitmask & 255), (byte)(controllerIndexBitmask >> 8 & 255), 0x93 };//  SENS_TEST_CTL AKSPITCH
                }
                break;
            case GamepadButton.BTN_GYRO_TILT_LEAN_LEFT:
            case GamepadButton.BTN_GYRO_TILT_LEAN_RIGHT:
                if (isTiltMode)
                {
                    // In tilt mode a lean binding produces no macro at all, not an empty one.
                    return null; //can exists in database, when tilting from left to right mirrors bind to lean left from center
                }
                var totalResult2 = new List<byte[]>();
                totalResult2.Add(MacroCompiler.SetVarGlobalBitToLocal(0x23, 0x9D, MacroCompiler.GetFirstNonZeroBit(controllerIndexBitmask)));
                totalResult2.Add(new byte[] // SENS_TEST_CTL IF AKSROLL>0
                {
                        0xAE, 0x9D, 0x00, 0x00, 0x07, 0x00,
                        0x2E, (byte)(controllerIndexBitmask & 255), (byte)(controllerIndexBitmask >> 8 & 255), 0x93, 0x06, // AKSROLL>0, if true +7 bytes
                        0x04, 0x00, //RUNS 4 bytes if false
                        0x2F, (byte)(controllerIndexBitmask & 255), (byte)(controllerIndexBitmask >> 8 & 255), 0x93, // AKSROLL<0
                });
                sensitivityTest = totalResult2.SelectMany(x => x).ToArray();
                break;
            // Any button not listed, such as face buttons, gets no analog macro.
            default:
                return null;
        }

        byte[] analogStickMacroTemplate =
        {
            0x96, 0x95, 0x00, 0x00, // VAR_RESET  ANLG_DFX
            0x96, 0x9B, 0x00, 0x00, // VAR_RESET  ANLG_DFY
        }; // Stick deflection read - 8
        // Only these first two blocks are counted in totalOffsetSize, which marks where the
        // closing offset points to.
        totalMacro.Add(MacroCompiler.InitDeflection(ref deflectionPoints));
        totalMacro.Add(analogStickMacroTemplate);
        // Flattening just to read a length allocates a copy; only the byte count is kept.
        var totalOffsetSize = totalMacro.SelectMany(x => x).ToArray().Length; // The rest of the code should be placed after this


        byte[] virtualKeyboardAnalogTemplate =
         {
            0xC4, 0x93, 0x13, 0x00,     //ATTRIBUTE MODEDEPENDENT DISABLEALWAYS
            0x96, 0x95, 0x00, 0x00, // VAR_RESET  ANLG_DFX
            0xAE, 0x9B, 0x00, 0x00,
            0x06, 0x00, 0x3D, keyScanCode, //IF  ANLG_DFY = 0 
            0x96, 0x9B, 0x00, 0x00,         //5, VAR_RESET ANLG_DFY
            0x06, 0x67, 0x00,               //ELSE 103
            0xBF, 0x93, 0xB6, 0x96, 0x93, 0xFF, 0xB6, 0x94, 0x96, 0xE0, 0x94, pointsCount, 0x32, // ANLG_SNS_TSELLIPSE DX DY TIME NUM_POINTS_0      
            0xAE, 0x94, 0x00, 0x00, // 12 NOT
            0xD4, 0xFF, 0xB9, 0x93, 0x94, // CLEAR VAR_RESET
            0xBA, 0x93, 0x96, 0xAE, 0x93, // VAR_LE  TIMER_0 DX; IF
            0x00, 0x00, 0xC8, 0xFF, // 165
            0x96, 0x97, 0x00, 0x80, // 173
            0xB8, 0x97, 0x94, 0x98, // 177
            0x97, 0x01, 0x00, 0x96, // 181
            0x98, 0x00, 0x80, 0x9C, // 185
            0x98, 0x0A, 0x00, 0x9E, // 189
            0x98, 0x1E, 0x00, 0xB6, 0x99, 0x94, 0x9C, 0x99, 
            0x0A, 0x00, 0xBA, 0x99, 0x98, 0x98, 0x99, 0x0F, 
            0x00, 0xB6, 0x9A, 0x97, 0x9C, 0x9A, 0x0A, 0x00, 
            0xBA, 0x9A, 0x98, 0x98, 0x9A, 0x01, 0x00, 0xBB,
            0x99, 0x95, 0x14, 0x00, 0xAE, 0x9B, 0x00, 0x00, // 249
            0x02, 0x00, 0x3D, keyScanCode,      // IF ANLG_DFY = XX key pressed
            0x16, 0x9A, 0x3C, keyScanCode,      // SOFT_KEY_UP XX key
            0x96, 0x9B, 0x01, 0x00,     // VAR_RESET ANLG_DFY - 24
            0x96, 0x95, 0x00, 0x00,  // VAR_RESET ANLG_DFX - 32
            0x14, 0x0A, 0x00, 0x98, 0x95, 0x0A, 0x00 }; // 32
        // For the right and up stick directions and both triggers, the first template byte becomes
        // 0xC3 and the third byte goes from 0x13 to 0x15. The gyro branch below makes the same
        // edit for its own buttons. No button is in both lists, so the edit is applied at most
        // once.
        if (gamepadButton==GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT  || //If ANLG_DFX>=96
            gamepadButton==GamepadButton.BTN_LEFT_THUMBSTICK_UP ||
            gamepadButton==GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT ||
            gamepadButton==GamepadButton.BTN_RIGHT_THUMBSTICK_UP ||
            gamepadButton==GamepadButton.BTN_LEFT_TRIGGER ||  
            gamepadButton==GamepadButton.BTN_RIGHT_TRIGGER)  
        {
            virtualKeyboardAnalogTemplate[0] = 0xC3; //ATTRIBUTE MODEDEPENDENT DISABLEALWAYS
            virtualKeyboardAnalogTemplate[2]+=2; // Length +2 bytes
        }
        // In tilt mode only right and down get the edit. Otherwise right, up and lean-right get
        // it, so left, down and lean-left keep the template unchanged.
        if (gamepadButton.IsAnyGyroTiltDirection()) //If AKSROLL>=140 or AKSPITCH>=-140
        {
            if (isTiltMode)
            {
                if (gamepadButton == GamepadButton.BTN_GYRO_TILT_RIGHT || 
                    gamepadButton== GamepadButton.BTN_GYRO_TILT_DOWN )
                {
                    virtualKeyboardAnalogTemplate[0] = 0xC3; //ATTRIBUTE MODEDEPENDENT DISABLEALWAYS
                    virtualKeyboardAnalogTemplate[2]+=2; // Length +2 bytes
                }
            }
            else if (gamepadButton == GamepadButton.BTN_GYRO_TILT_RIGHT || 
                     gamepadButton == GamepadButton.BTN_GYRO_TILT_UP || 
                     gamepadButton == GamepadButton.BTN_GYRO_TILT_LEAN_RIGHT)
            {
                virtualKeyboardAnalogTemplate[0] = 0xC3; //ATTRIBUTE MODEDEPENDENT DISABLEALWAYS
                virtualKeyboardAnalogTemplate[2]+=2; // Length +2 bytes
            }
        }

        if (gamepadButton.IsGyroTiltDirection())
        {
            // The guard's two trailing bytes hold the combined length of the test and the key
            // template, low byte first. For a total of 300 they are 44 and 1. The guard does not
            // cover the mode check added later.
            totalMacro.Add(new byte[] {0xAE, 0x9F, 0x01, 0x00, // Runs when true,
                                        (byte)((sensitivityTest.Length + virtualKeyboardAnalogTemplate.Length) % 256), (byte)((sensitivityTest.Length + virtualKeyboardAnalogTemplate.Length) / 256)}); // IF AKSROLL>=140 or AKSPITCH>=-140
        }
        
        totalMacro.Add(sensitivityTest);
        totalMacro.Add(virtualKeyboardAnalogTemplate);

        // Mode indices outside 1 to 19, including 0, skip the mode check entirely.
        if (modeIndex >= 1 && modeIndex <= 19)
        {
            byte[] modeCheck = MacroCompiler.CompileProfileModeCheck(modeIndex);
            // The runs-on-true body is a single zero byte, because a new array is zero-filled.
            byte[] runsOnTrue = new byte[1];
            // The last two bytes returned by CompileProfileModeCheck are overwritten with that
            // body length, giving 0x01, 0x00.
            modeCheck[modeCheck.Length - 2] = (byte)(runsOnTrue.Length % 256);
            modeCheck[modeCheck.Length - 1] = (byte)(runsOnTrue.Length / 256);
            totalMacro.Add(modeCheck);
            totalMacro.Add(runsOnTrue);
        }

        // currentSize covers every block added so far, but not the three-byte closing block added
        // next.
        var currentSize = XBUtils.GetListRangeElementsTotalSize(ref totalMacro, 0, totalMacro.Count);
        // Adding 3 measures from the end of the closing block, so the value is negative. For
        // totalOffsetSize 20 and currentSize 200 it is -183, written as 0x49 then 0xFF in two's
        // complement.
        int iWrittenValue = totalOffsetSize - (currentSize + 3);
        var macroLengthByte0 = (byte)(iWrittenValue & 255);
        var macroLengthByte1 = (byte)((iWrittenValue >> 8) & 255);

        // Joystick deflection stop
        byte[] analogStickMacroTemplateEnd = { 0x06, macroLengthByte0, macroLengthByte1 }; // Stick deflection stop - 3
        totalMacro.Add(analogStickMacroTemplateEnd);
        // The blocks are concatenated in the order they were added, so moving any Add call changes
        // the offsets computed above.
        return totalMacro.SelectMany(x => x).ToArray();
    }

    public static byte[] CompileVirtualKeyboardAnalogBytes(ushort controllerIndexBitmask, bool isTiltMode, KeyboardData keyboardData, byte mappedKeysByte, GamepadButton gamepadButton, ref List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, byte modeIndex )
    {
        // The key byte must pass IsMappedKeyByteKeyboard before it is used directly as the scan
        // code. The repeat-rate test repeats the one inside the template builder.
        if (keyboardData.VirtualKeyboardRepeatRate == KeyboardRepeatType.Disabled || !KeyScanCodeV2.IsMappedKeyByteKeyboard(mappedKeysByte))
        {
            return null;
        }

        // The result is null whenever the builder rejects the button, the tilt-mode lean case, or
        // the scan code range.
        var macro = VirtualKeyboardMacroAnalogTemplate( controllerIndexBitmask, isTiltMode, mappedKeysByte,keyboardData, ref deflectionPoints, gamepadButton, modeIndex);
        return macro;
    }
}
