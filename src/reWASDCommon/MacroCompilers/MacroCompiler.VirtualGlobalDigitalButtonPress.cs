/*
 * Builds the byte sequences for macros that press or reset a virtual global digital button,
 * identified either by a fixed index or by variables. The fixed-index compilers write the 16-bit
 * index low byte first, and the size properties use those compilers to measure fixed macro
 * lengths. The special-mode compiler looks up one button for the special mode and one for each
 * listed mode. It then concatenates per-mode blocks with a reset and a press of the special-mode
 * button, using the measured sizes as skip lengths. Lookups and validity checks report failures
 * through the tracer and a null result.
 */
using reWASDCommon.Enums;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Utils.Extensions;
using reWASDCommon.Infrastructure;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {

        #region virtual global button packets compilers
        /// <summary>
        /// The result is always 12 bytes: a 5-byte block, the 2 bytes 0x05 0x00, and another 5-byte
        /// block, with the index repeated in both 5-byte blocks. For index 300, the index bytes are
        /// 0x2C then 0x01. Only the low 16 bits of the index are encoded.
        /// </summary>
        public static byte[] CompileVirtualGlobalDigitalButtonPress(uint virtualGlobalButtonIndex)
        {
            return new byte[]
            {
                0x1e, 0x00, 0x00, (byte)(virtualGlobalButtonIndex % 0x100), (byte)(virtualGlobalButtonIndex / 0x100),
                0x05, 0x00,
                0x5a, 0x00, 0x00, (byte)(virtualGlobalButtonIndex % 0x100), (byte)(virtualGlobalButtonIndex / 0x100)
            };
        }

        /// <summary>
        /// Takes variable numbers rather than values, so the index is resolved when the macro runs.
        /// The result is always 8 bytes.
        /// </summary>
        public static byte[] CompileVirtualGlobalDigitalButtonPressByVar(byte varVirtualGlobalButtonIndex, byte varController)
        {
            //op codes: 0xF5 - "set index var", 0xf7 - "set var controller value"
            return new byte[] {
            0xf5, varController, varVirtualGlobalButtonIndex, 0x03, 0x00,
            0xf7, varController, varVirtualGlobalButtonIndex
            };
            
        }
        /// <summary>
        /// The length does not depend on the index, so compiling with index 0 gives the size of
        /// every fixed-index press macro, which is 12.
        /// </summary>
        public static uint VirtualGlobalDigitalButtonPressMacroSize
        {
            get
            {
                return (uint) MacroCompiler.CompileVirtualGlobalDigitalButtonPress(0).Length;
            }
        }

        /// <summary>
        /// Measured with dummy arguments 0 and 0, because the by-variable layout has a fixed length
        /// of 8.
        /// </summary>
        public static uint VirtualGlobalDigitalButtonPressByVarMacroSize
        {
            get
            {
                return (uint)MacroCompiler.CompileVirtualGlobalDigitalButtonPressByVar(0, 0).Length;
            }
        }

        /// <summary>
        /// Returns null when the button is null or fails IsValid. Otherwise it delegates to the
        /// index overload.
        /// </summary>
        public static byte[] CompileVirtualGlobalDigitalButtonPress(VirtualGlobalDigitalButton virtualGlobalButton)
        {
            if (virtualGlobalButton == null)
            {
                return null;
            }
            if (!virtualGlobalButton.IsValid())
            {
                return null;
            }
            return MacroCompiler.CompileVirtualGlobalDigitalButtonPress(virtualGlobalButton.VirtualGlobalButtonIndex);
        }


        /// <summary>
        /// Same 12-byte layout as the press macro, but with different leading bytes in each 5-byte
        /// block. For index 300 the index bytes are again 0x2C, 0x01.
        /// </summary>
        public static byte[] CompileVirtualGlobalDigitalButtonReset(uint virtualGlobalButtonIndex)
        {
            return new byte[] {
                0x1f, 0x00, 0x00, (byte) (virtualGlobalButtonIndex % 0x100), (byte) (virtualGlobalButtonIndex / 0x100),
                0x05, 0x00,
                0x5b, 0x00, 0x00, (byte) (virtualGlobalButtonIndex % 0x100), (byte) (virtualGlobalButtonIndex / 0x100)
            };
        }

        /// <summary>
        /// Measured with dummy arguments, since the layout is always 8 bytes.
        /// </summary>
        public static uint VirtualGlobalDigitalButtonResetByVarMacroSize
        {
            get
            {
                return (uint)MacroCompiler.CompileVirtualGlobalDigitalButtonResetByVar(0, 0).Length;
            }
        }
        /// <summary>
        /// Mirrors the by-variable press layout, with the reset opcodes named in the comment below.
        /// </summary>
        public static byte[] CompileVirtualGlobalDigitalButtonResetByVar(byte varVirtualGlobalButtonIndex, byte varController)
        {
            //op codes: 0xF6 - "set index var", 0xf8 - "reset var controller value"
            return new byte[] {
            0xf6, varController, varVirtualGlobalButtonIndex, 0x03, 0x00,
            0xf8, varController, varVirtualGlobalButtonIndex
            };

        }
        /// <summary>
        /// Gives 12. The special-mode compiler uses this value to build its skip lengths.
        /// </summary>
        public static uint VirtualGlobalDigitalButtonResetMacroSize
        {
            get
            {
                return (uint)MacroCompiler.CompileVirtualGlobalDigitalButtonReset(0).Length;
            }
        }

        /// <summary>
        /// Unlike the press overload, this reads VirtualGlobalButtonIndex directly, with no null or
        /// validity check.
        /// </summary>
        public static byte[] CompileVirtualGlobalDigitalButtonReset(VirtualGlobalDigitalButton virtualGlobalButton)
        {
            return MacroCompiler.CompileVirtualGlobalDigitalButtonReset(virtualGlobalButton.VirtualGlobalButtonIndex);
        }

        /// <summary>
        /// currentVirtualGlobalButtonIndex is passed by reference to every lookup, so any change it
        /// receives reaches the caller. The special-mode button is fetched first, then one button
        /// per entry of modeIndexList in list order.
        /// </summary>
        private static byte[] CompileSpecialModeVirtualGlobalDigitalButton(ref uint currentVirtualGlobalButtonIndex, AssociatedControllerButtonCompiler controllerButton, ref VirtualGlobalButtons virtualGlobalButtons, ControllerTypeEnum controllerType, ushort controllerIndexBitmask, ref List<int> modeIndexList, int specialMode)
        {
            if (!controllerButton.IsSet)
            {
                Tracer.TraceWrite("CompileSpecialModeVirtualGlobalDigitalButton: invalid ControllerButton. ", false);
                return null;
            }

            // specialMode is cast to byte, so only its low 8 bits select the mode.
            VirtualGlobalDigitalButton digitalButton1 = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, controllerButton, (byte)specialMode, true);

            if (digitalButton1 == null || !digitalButton1.IsValid())
            {
                Tracer.TraceWrite("CompileSpecialModeVirtualGlobalDigitalButton: GetVirtualGlobalButton failed. " + MacroCompiler.GetGamepadButtonDescriptionForTrace(controllerButton.GamepadButton, controllerType, false), false);
                return null;
            }
            
            // The macro begins with this 4-byte header. Every later block is appended in order and
            // flattened at the end.
            List<byte[]> macroList = new List<byte[]>
            {
                new byte[] {
                    //if var =
                    0x96, 0x21, 0, 0
                }
            };
            // With an empty modeIndexList, the macro holds only the header followed by the fixed
            // tail.
            foreach (int modeIndex in modeIndexList)
            {
                // A failed lookup returns null, and every block built so far is discarded.
                VirtualGlobalDigitalButton digitalButton2 = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, controllerButton, (byte)modeIndex, true);
                if (digitalButton2 == null || !digitalButton2.IsValid())
                {
                    Tracer.TraceWrite("CompileSpecialModeVirtualGlobalAnalogButton: GetVirtualGlobalAnalogButton failed. " + MacroCompiler.GetGamepadButtonDescriptionForTrace(controllerButton.GamepadButton, controllerType, false), false);
                    return null;
                }

                //skip next specialmode
                macroList.Add(new byte[]
                {
                    0x1f, 0x00, 0x00, (byte)(digitalButton2.VirtualGlobalButtonIndex % 0x100), (byte)(digitalButton2.VirtualGlobalButtonIndex / 0x100),
                    0x04, 0x00, 0x98, 0x21, 0x01, 0x00
                });
            }
            //compile variable skip op-code
            macroList.Add(new byte[]
            {
                0xAA, 0x21, 0x01, 0x00
            });
            // Two-byte little-endian length equal to the reset macro size plus the 3-byte 0x06
            // block that follows it: 12 + 3 = 15, written as 0x0F 0x00.
            macroList.Add(new byte[] { (byte)((MacroCompiler.VirtualGlobalDigitalButtonResetMacroSize + 3) % 0x100), (byte)((MacroCompiler.VirtualGlobalDigitalButtonResetMacroSize + 3) / 0x100) });
            macroList.Add(MacroCompiler.CompileVirtualGlobalDigitalButtonReset(digitalButton1));
            // The 0x06 block carries the press macro size, 12, written as 0x0C 0x00, right before
            // the press bytes.
            macroList.Add(new byte[] { 0x06, (byte)(MacroCompiler.VirtualGlobalDigitalButtonPressMacroSize % 0x100), (byte)(MacroCompiler.VirtualGlobalDigitalButtonPressMacroSize / 0x100) });
            macroList.Add(MacroCompiler.CompileVirtualGlobalDigitalButtonPress(digitalButton1));

            // Concatenates the blocks in insertion order. The skip lengths above depend on this
            // order.
            return macroList.SelectMany(x => x).ToArray();
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Traces a generic error and returns false for a null or invalid button. It returns true
        /// otherwise.
        /// </summary>
        private static bool IsVirtualGlobalDigitalButtonValid(VirtualGlobalDigitalButton virtualGlobalDigitalButton)
        {
            if (virtualGlobalDigitalButton == null || !virtualGlobalDigitalButton.IsValid())
            {
                Tracer.TraceWrite("IsVirtualGlobalDigitalButtonValid: error", false);
                return false;
            }
            return true;
        }
        #endregion
    }
}
