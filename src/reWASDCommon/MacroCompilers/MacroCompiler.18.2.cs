/*
 * Compiles virtual global analog buttons into flat byte programs. Each compiler first checks that
 * no enum value is Invalid. It then resolves a result button and one button per source (or per
 * mode) through the shared VirtualGlobalButtons lookup. The output joins a start block, one "check
 * index" block per source and one closing output block. Every lookup takes the same ref index
 * counter, so a change made by one lookup is seen by the next and by the caller. Any invalid type
 * or failed lookup is traced and makes the whole result null, never a partial array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;
using JalraLia.NET.Common.Utils;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Builds the Or form. The two bytes after 0xAA, 0x21 in its output block hold a fixed 1,
        /// where the And form stores the source count. The result button is resolved first, then
        /// each source in list order. An empty source list yields just the start block and the
        /// output block.
        /// </summary>
        private static byte[] CompileOrVirtualGlobalAnalogButtons(ref uint currentVirtualGlobalButtonIndex, List<VirtualGlobalAnalogButtonEnum> sourceGlobalButtonTypesList, VirtualGlobalAnalogButtonEnum resultGlobalAnalogButtonType, ref VirtualGlobalButtons virtualGlobalButtons, UInt16 controllerIndexBitmask, int modeIndex)
        {
            // Rejects the call before any lookup if the result type or any source type is Invalid,
            // so a request that cannot compile never reaches the counter.
            if (sourceGlobalButtonTypesList.Any(x => x == VirtualGlobalAnalogButtonEnum.Invalid) || (resultGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.Invalid))
            {
                Tracer.TraceWrite($"{nameof(CompileOrVirtualGlobalAnalogButtons)}: invalid GlobalButtonType. ", false);
                return null;
            }

            // modeIndex is cast to byte, so only values 0 to 255 reach the lookup unchanged. The
            // last argument is true for every lookup in this file.
            var resultVirtualGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, resultGlobalAnalogButtonType, (byte)modeIndex, true);
            if (resultVirtualGlobalAnalogButton == null || !resultVirtualGlobalAnalogButton.IsValid())
            {
                Tracer.TraceWrite($"{nameof(CompileOrVirtualGlobalAnalogButtons)}: GetVirtualGlobalAnalogButton failed. " + GetGamepadButtonDescriptionForTrace(resultGlobalAnalogButtonType), false);
                return null;
            }

            // Blocks are collected as separate arrays and flattened only at the end, so an early
            // return discards everything built so far.
            var bytesCollection = new List<byte[]>
            {
                new byte[] { 0x96, 0x21, 0x00, 0x00 },   // encoding table start
            };

            foreach(var sourceGlobalButtonType in sourceGlobalButtonTypesList)
            {
                var sourceGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, sourceGlobalButtonType, (byte)modeIndex, true);
                if (sourceGlobalAnalogButton == null || !sourceGlobalAnalogButton.IsValid())
                {
                    Tracer.TraceWrite($"{nameof(CompileOrVirtualGlobalAnalogButtons)}: GetVirtualGlobalAnalogButton failed. " + GetGamepadButtonDescriptionForTrace(sourceGlobalButtonType), false);
                    return null;
                }

                // Each index is written low byte first. Index 300 gives 300 % 256 = 44 (0x2C),
                // then 300 / 256 = 1, so the block holds 0x2C, 0x01. The two bytes cover indexes 0
                // to 65535.
                bytesCollection.AddRange(new List<byte[]>()
                {
                    new byte[] { 0x1F, 0x00, 0x00, (byte)(sourceGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(sourceGlobalAnalogButton.VirtualGlobalButtonIndex / 256), 0x04, 0x00, 0x98, 0x21, 1, 0 }, // check index
                });
            }

            // The result index appears twice in the output block, each time in the same
            // low-then-high order as the check blocks.
            bytesCollection.AddRange(new List<byte[]>()
            {
                new byte[] { 0xAA, 0x21, 0x01, 0x00, 0x08, 0x00, 0x5B, 0x00, 0x00, (byte)(resultVirtualGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(resultVirtualGlobalAnalogButton.VirtualGlobalButtonIndex / 256), 0x06, 0x05, 0x00, 0x5A, 0x00, 0x00, (byte)(resultVirtualGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(resultVirtualGlobalAnalogButton.VirtualGlobalButtonIndex / 256) }, // output
                // no jump needed, just on/off result signal
            });

            // SelectMany keeps block order: the start block comes first, the checks follow in
            // source order, and the output block ends the array.
            return bytesCollection.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Builds the And form, which matches the Or form except for the output header. Lookups,
        /// failure handling and block order are the same as in CompileOrVirtualGlobalAnalogButtons.
        /// </summary>
        private static byte[] CompileAndVirtualGlobalAnalogButtons(ref uint currentVirtualGlobalButtonIndex, List<VirtualGlobalAnalogButtonEnum> sourceGlobalButtonTypesList, VirtualGlobalAnalogButtonEnum resultGlobalAnalogButtonType, ref VirtualGlobalButtons virtualGlobalButtons, UInt16 controllerIndexBitmask, int modeIndex)
        {
            if (sourceGlobalButtonTypesList.Any(x => x == VirtualGlobalAnalogButtonEnum.Invalid) || (resultGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.Invalid))
            {
                Tracer.TraceWrite($"{nameof(CompileOrVirtualGlobalAnalogButtons)}: invalid GlobalButtonType. ", false);
                return null;
            }

            var resultVirtualGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, resultGlobalAnalogButtonType, (byte)modeIndex, true);
            if (resultVirtualGlobalAnalogButton == null || !resultVirtualGlobalAnalogButton.IsValid())
            {
                Tracer.TraceWrite($"{nameof(CompileOrVirtualGlobalAnalogButtons)}: GetVirtualGlobalAnalogButton failed. " + GetGamepadButtonDescriptionForTrace(resultGlobalAnalogButtonType), false);
                return null;
            }

            var bytesCollection = new List<byte[]>
            {
                new byte[] { 0x96, 0x21, 0x00, 0x00 },   // encoding table start
            };

            foreach (var sourceGlobalButtonType in sourceGlobalButtonTypesList)
            {
                var sourceGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, sourceGlobalButtonType, (byte)modeIndex, true);
                if (sourceGlobalAnalogButton == null || !sourceGlobalAnalogButton.IsValid())
                {
                    Tracer.TraceWrite($"{nameof(CompileOrVirtualGlobalAnalogButtons)}: GetVirtualGlobalAnalogButton failed. " + GetGamepadButtonDescriptionForTrace(sourceGlobalButtonType), false);
                    return null;
                }

                bytesCollection.AddRange(new List<byte[]>()
                {
                    new byte[] { 0x1F, 0x00, 0x00, (byte)(sourceGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(sourceGlobalAnalogButton.VirtualGlobalButtonIndex / 256), 0x04, 0x00, 0x98, 0x21, 1, 0 }, // check index
                });
            }

            // The source count is split into two bytes like the indexes, so three sources give 3,
            // 0. An empty list writes 0, 0, with no check blocks before it.
            bytesCollection.AddRange(new List<byte[]>()
            {
                new byte[] { 0xAE, 0x21, (byte) (sourceGlobalButtonTypesList.Count % 256), (byte)(sourceGlobalButtonTypesList.Count / 256), 0x08, 0x00, 0x5B, 0x00, 0x00, (byte)(resultVirtualGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(resultVirtualGlobalAnalogButton.VirtualGlobalButtonIndex / 256), 0x06, 0x05, 0x00, 0x5A, 0x00, 0x00, (byte)(resultVirtualGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(resultVirtualGlobalAnalogButton.VirtualGlobalButtonIndex / 256) }, // AndCheck output ResultGlobalButtonIndex
                // no need of jumps, only 1 thing to do
            });

            return bytesCollection.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Builds one output from a single analog type across several modes. The result is that
        /// type looked up under specialMode. Each entry of modeIndexList adds a check block for
        /// that same type looked up under that mode. modeIndexList is passed by ref but only read
        /// here.
        /// </summary>
        private static byte[] CompileSpecialModeVirtualGlobalAnalogButton(ref uint currentVirtualGlobalButtonIndex, VirtualGlobalAnalogButtonEnum sourceGlobalAnalogButtonType, ref VirtualGlobalButtons virtualGlobalButtons, UInt16 controllerIndexBitmask, ref List<int> modeIndexList, int specialMode)
        {
            // Only one type is checked here, since the result and every source share it.
            if (sourceGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.Invalid)
            {
                Tracer.TraceWrite($"{nameof(CompileSpecialModeVirtualGlobalAnalogButton)}: invalid GlobalButtonType. ", false);
                return null;
            }

            // get Special VirtualGlobalButton's index
            var specialResultVirtualGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, sourceGlobalAnalogButtonType, (byte)specialMode, true);
            if (specialResultVirtualGlobalAnalogButton == null || !specialResultVirtualGlobalAnalogButton.IsValid())
            {
                Tracer.TraceWrite($"{nameof(CompileSpecialModeVirtualGlobalAnalogButton)}: GetCustomVirtualGlobalButton failed. " + GetGamepadButtonDescriptionForTrace(sourceGlobalAnalogButtonType), false);
                return null;
            }

            var bytesCollection = new List<byte[]>
            {
                    new byte[] { 0x96, 0x21, 0x00, 0x00 },   // encoding table start
            };

            // Modes are processed in list order. A duplicate mode adds another check block built
            // from whatever that lookup returns. An empty list leaves only the start and output
            // blocks.
            foreach (var modeIndex in modeIndexList)
            {
                var sourceGlobalButtonBase = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, sourceGlobalAnalogButtonType, (byte)modeIndex, true);
                if (sourceGlobalButtonBase == null || !sourceGlobalButtonBase.IsValid())
                {
                    Tracer.TraceWrite($"{nameof(CompileSpecialModeVirtualGlobalAnalogButton)}: GetVirtualGlobalAnalogButton failed. " + GetGamepadButtonDescriptionForTrace(sourceGlobalAnalogButtonType), false);
                    return null;
                }

                bytesCollection.AddRange(new List<byte[]>()
            {
                new byte[] { 0x1F, 0x00, 0x00, (byte)(sourceGlobalButtonBase.VirtualGlobalButtonIndex % 256), (byte)(sourceGlobalButtonBase.VirtualGlobalButtonIndex / 256), 0x04, 0x00, 0x98, 0x21, 1, 0 }, // check index
            });
            }

            // The output block has the same bytes as the Or form's, with the special button's
            // index in both index slots.
            bytesCollection.AddRange(new List<byte[]>()
            {
                new byte[] { 0xAA, 0x21, 0x01, 0x00, 0x08, 0x00, 0x5B, 0x00, 0x00, (byte)(specialResultVirtualGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(specialResultVirtualGlobalAnalogButton.VirtualGlobalButtonIndex / 256), 0x06, 0x05, 0x00, 0x5A, 0x00, 0x00, (byte)(specialResultVirtualGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(specialResultVirtualGlobalAnalogButton.VirtualGlobalButtonIndex / 256) }, // output special event
                // no need of jumps, only 1 thing to do
            });

            return bytesCollection.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Returns true when GetVirtualGlobalAnalogEnum maps the button, under the given tilt
        /// setting, to anything other than Invalid. Unlike the compilers, it is public.
        /// </summary>
        public static bool IsVirtualGlobalAnalogEnumValid(GamepadButton button, bool isTiltMode)
        {
            return GetVirtualGlobalAnalogEnum(button, isTiltMode) != VirtualGlobalAnalogButtonEnum.Invalid;
        }
    }
}
