/*
 * Builds byte-encoded macro programs as lists of small byte arrays, patches length operands once
 * the sizes of neighbouring blocks are known, then flattens the list with SelectMany. The two
 * Compile managers each end their program with a three-byte block holding a negative 16-bit offset
 * back to an earlier point, and register it through AddCustomMacrosToList. They return false if
 * registration fails, and the scroll manager also returns false for a non-mouse controller or a
 * failed button lookup. The stick-axis helpers only return fragments for callers to embed. The
 * rest maps layers to mapping and lock layers, lays out fixed regions counted down from 262144,
 * and defines per-layer flags for one controller button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Enums;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.MacroCompilers
{
	public static partial class MacroCompiler
	{
		/// <summary>
		/// Assembles one looping macro for a mouse that feeds the MouseScrollUp and MouseScrollDown
		/// virtual global buttons, then registers it as a custom macro. The blocks are appended in
		/// program order, so any reordering of Add calls changes both the program and every length
		/// operand that measures a following block.
		/// </summary>
		private static bool CompileMouseScrollsVirtualGlobalButtonManager(ref uint currentVirtualGlobalButtonIndex, ref MacroCompiler.VirtualGlobalButtons virtualGlobalButtons, ControllerTypeEnum controllerType, ushort controllerIndexBitmask, ref REWASD_CONTROLLER_PROFILE controllerProfile, ref uint macroCounter, int modeIndex, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, byte scrollUpSplitter, byte scrollDownSplitter)
		{
			// Rejects non-mouse controllers before any button index is requested or any macro is
			// added.
			if (controllerType != ControllerTypeEnum.Mouse)
			{
				return false;
			}
			List<byte[]> macroParts = new List<byte[]>();
			byte[] initBlock = new byte[]
			{
				20,
				100,
				0,
				232,
				0,
				32,
				0,
				232,
				1,
				32,
				0,
				35,
				(byte)(controllerIndexBitmask % 256),
				(byte)(controllerIndexBitmask / 256),
				161,
				150,
				162,
				0,
				0,
				150,
				173,
				0,
				0,
				150,
				171,
				0,
				0,
				150,
				175,
				0,
				0,
				150,
				168,
				0,
				0,
				150,
				100,
				0,
				0
			};
			macroParts.Add(initBlock);
			// iStart is the size of initBlock alone, 39 bytes, so the closing offset lands at the
			// start of loopStartBlock and initBlock runs only once.
			int iStart = macroParts.SelectMany((byte[] x) => x).ToArray<byte>().Length;
			byte[] loopStartBlock = new byte[]
			{
				35,
				(byte)(controllerIndexBitmask % 256),
				(byte)(controllerIndexBitmask / 256),
				160,
				174,
				100,
				0,
				0,
				3,
				0,
				6,
				4,
				0,
				35,
				(byte)(controllerIndexBitmask % 256),
				(byte)(controllerIndexBitmask / 256),
				161,
				182,
				100,
				160,
				182,
				162,
				160,
				184,
				162,
				161
			};
			macroParts.Add(loopStartBlock);
			byte[] scrollCheckBlock = new byte[]
			{
				150,
				33,
				0,
				0,
				150,
				34,
				0,
				0,
				174,
				162,
				0,
				0,
				3,
				0,
				6,
				11,
				0,
				233,
				0,
				162,
				33,
				233,
				1,
				162,
				34,
				6,
				0,
				0
			};
			byte[] scrollDeltaBlock = new byte[]
			{
				176,
				162,
				1,
				0,
				3,
				0,
				6,
				18,
				0,
				182,
				33,
				162,
				156,
				33,
				10,
				0,
				233,
				0,
				162,
				33,
				183,
				173,
				162,
				232,
				1,
				32,
				0,
				172,
				162,
				0,
				0,
				3,
				0,
				6,
				20,
				0,
				191,
				162,
				182,
				34,
				162,
				156,
				34,
				10,
				0,
				233,
				1,
				162,
				34,
				183,
				175,
				162,
				232,
				0,
				32,
				0
			};
			// The last two bytes of scrollCheckBlock are a little-endian placeholder filled with
			// the length of scrollDeltaBlock, which is 56, giving 56 and 0.
			scrollCheckBlock[scrollCheckBlock.Length - 2] = (byte)(scrollDeltaBlock.Length % 256);
			scrollCheckBlock[scrollCheckBlock.Length - 1] = (byte)(scrollDeltaBlock.Length / 256);
			macroParts.Add(scrollCheckBlock);
			macroParts.Add(scrollDeltaBlock);
			// Both lookups share currentVirtualGlobalButtonIndex by ref. modeIndex is narrowed to
			// a byte here and in modeSwitchBlock, so values above 255 wrap.
			VirtualGlobalAnalogButton scrollUpButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.MouseScrollUp, (byte)modeIndex, true);
			VirtualGlobalAnalogButton scrollDownButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, VirtualGlobalAnalogButtonEnum.MouseScrollDown, (byte)modeIndex, true);
			// If either button is missing or invalid, nothing is registered and the caller gets
			// false.
			if (scrollUpButton == null || !scrollUpButton.IsValid() || scrollDownButton == null || !scrollDownButton.IsValid())
			{
				Tracer.TraceWrite("CompileMouseStickVirtualGlobalButtonManager: GetVirtualGlobalAnalogButton failed", false);
				return false;
			}
			List<VirtualGlobalAnalogButton> scrollButtons = new List<VirtualGlobalAnalogButton>
			{
				scrollUpButton,
				scrollDownButton
			};
			// Its trailing two zero bytes are placeholders, patched below once modeSwitchBlock
			// exists.
			byte[] modeCheckBlock = new byte[]
			{
				208,
				6,
				0,
				0,
				0
			};
			byte[] modeSwitchBlock = new byte[]
			{
				208,
				1,
				(byte)modeIndex,
				0,
				0
			};
			// The reset code is followed by a three-byte tail whose two zero bytes are later
			// patched with the length of scrollBody.
			byte[] resetBlock = new List<byte[]>
			{
				MacroCompiler.CompileVirtualGlobalAnalogButtonReset(ref scrollButtons),
				new byte[]
				{
					6,
					0,
					0
				}
			}.SelectMany((byte[] x) => x).ToArray<byte>();
			List<byte[]> scrollBodyParts = new List<byte[]>();
			// Button indices are written low byte first. For example, index 300 becomes 44 and 1.
			byte[] scrollStateBlock = new byte[]
			{
				174,
				33,
				0,
				0,
				3,
				0,
				6,
				13,
				0,
				91,
				0,
				0,
				(byte)(scrollUpButton.VirtualGlobalButtonIndex % 256u),
				(byte)(scrollUpButton.VirtualGlobalButtonIndex / 256u),
				150,
				173,
				0,
				0,
				150,
				171,
				0,
				0,
				174,
				34,
				0,
				0,
				3,
				0,
				6,
				13,
				0,
				91,
				0,
				0,
				(byte)(scrollDownButton.VirtualGlobalButtonIndex % 256u),
				(byte)(scrollDownButton.VirtualGlobalButtonIndex / 256u),
				150,
				175,
				0,
				0,
				150,
				168,
				0,
				0
			};
			// Each splitter is multiplied by 120 and stored as two bytes. For example, a splitter
			// of 3 gives 360, written as 104 and 1. The largest byte, 255, gives 30600, which
			// still fits in 16 bits.
			byte[] scrollSplitBlock = new byte[]
			{
				170,
				173,
				120,
				0,
				3,
				0,
				6,
				15,
				0,
				170,
				171,
				1,
				0,
				9,
				0,
				90,
				0,
				0,
				(byte)(scrollUpButton.VirtualGlobalButtonIndex % 256u),
				(byte)(scrollUpButton.VirtualGlobalButtonIndex / 256u),
				150,
				171,
				1,
				0,
				170,
				173,
				(byte)(scrollUpSplitter * 120 % 256),
				(byte)(scrollUpSplitter * 120 / 256),
				3,
				0,
				6,
				8,
				0,
				150,
				171,
				0,
				0,
				154,
				173,
				(byte)(scrollUpSplitter * 120 % 256),
				(byte)(scrollUpSplitter * 120 / 256),
				170,
				175,
				120,
				0,
				3,
				0,
				6,
				15,
				0,
				170,
				168,
				1,
				0,
				9,
				0,
				90,
				0,
				0,
				(byte)(scrollDownButton.VirtualGlobalButtonIndex % 256u),
				(byte)(scrollDownButton.VirtualGlobalButtonIndex / 256u),
				150,
				168,
				1,
				0,
				170,
				175,
				(byte)(scrollDownSplitter * 120 % 256),
				(byte)(scrollDownSplitter * 120 / 256),
				3,
				0,
				6,
				8,
				0,
				150,
				168,
				0,
				0,
				154,
				175,
				(byte)(scrollDownSplitter * 120 % 256),
				(byte)(scrollDownSplitter * 120 / 256)
			};
			scrollBodyParts.Add(scrollStateBlock);
			scrollBodyParts.Add(scrollSplitBlock);
			byte[] scrollBody = scrollBodyParts.SelectMany((byte[] x) => x).ToArray<byte>();
			// Each of these three blocks carries the length of the block right after it:
			// modeCheckBlock gets 5 from modeSwitchBlock, modeSwitchBlock gets the reset length,
			// and resetBlock gets the scrollBody length. These patches must come after scrollBody
			// is built. Patching changes no lengths, so the sizes stay valid.
			modeCheckBlock[modeCheckBlock.Length - 2] = (byte)(modeSwitchBlock.Length % 256);
			modeCheckBlock[modeCheckBlock.Length - 1] = (byte)(modeSwitchBlock.Length / 256);
			modeSwitchBlock[modeSwitchBlock.Length - 2] = (byte)(resetBlock.Length % 256);
			modeSwitchBlock[modeSwitchBlock.Length - 1] = (byte)(resetBlock.Length / 256);
			resetBlock[resetBlock.Length - 2] = (byte)(scrollBody.Length % 256);
			resetBlock[resetBlock.Length - 1] = (byte)(scrollBody.Length / 256);
			macroParts.Add(modeCheckBlock);
			macroParts.Add(modeSwitchBlock);
			macroParts.Add(resetBlock);
			macroParts.Add(scrollBody);
			byte[] storeBlock = new byte[]
			{
				182,
				161,
				160
			};
			macroParts.Add(storeBlock);
			byte[] waitBlock = new byte[]
			{
				20,
				4,
				0
			};
			macroParts.Add(waitBlock);
			// Names the same two button indices again, low byte first, one five-byte entry per
			// button.
			byte[] releaseBlock = new byte[]
			{
				91,
				0,
				0,
				(byte)(scrollUpButton.VirtualGlobalButtonIndex % 256u),
				(byte)(scrollUpButton.VirtualGlobalButtonIndex / 256u),
				91,
				0,
				0,
				(byte)(scrollDownButton.VirtualGlobalButtonIndex % 256u),
				(byte)(scrollDownButton.VirtualGlobalButtonIndex / 256u)
			};
			macroParts.Add(releaseBlock);
			// The same waitBlock array is appended a second time, so its three bytes count twice
			// in the total size.
			macroParts.Add(waitBlock);
			// The total covers every block added so far, including initBlock.
			int listRangeElementsTotalSize = XBEliteWPF.Utils.XBUtilModel.XBUtils.GetListRangeElementsTotalSize(ref macroParts, 0, macroParts.Count);
			// The extra 3 accounts for the offset block itself, so the offset is measured from its
			// end. For example, if the total were 200, the result is 39 - 203 = -164, encoded as
			// 0xFF5C: low byte 92, high byte 255.
			int macroSize = iStart - (listRangeElementsTotalSize + 3);
			byte lowByte = (byte)(macroSize & 255);
			byte highByte = (byte)(macroSize >> 8 & 255);
			byte[] jumpBlock = new byte[]
			{
				6,
				lowByte,
				highByte
			};
			macroParts.Add(jumpBlock);
			byte[] macro = macroParts.SelectMany((byte[] x) => x).ToArray<byte>();
			if (macro.Length != 0)
			{
				byte[] convertedValue = new byte[1];
				// The assembled bytes go in as one custom macro. A false result means the macro
				// table size limit was hit, recorded through totalMacroSizeError.
				if (!MacroCompiler.AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref macro, ref convertedValue, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, 0, 0, 0, 0, 0, 0, 0, 0, 178, 0, 0, 0u, true, "skip"))
				{
					Tracer.TraceWrite("CompileMouseStickZonesVirtualGlobalButtonManager: TotalMacroSizeError!", false);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Builds a looping macro with one compiled block per requested virtual global button type,
		/// then a wait block. It registers the result the same way as the scroll manager.
		/// </summary>
		private static bool CompileConvertToVirtualGlobalButtonManager(ref uint currentVirtualGlobalButtonIndex, List<VirtualGlobalAnalogButtonEnum> virtualGlobalButtonTypesList, List<int> modeIndexList, ref MacroCompiler.VirtualGlobalButtons virtualGlobalButtons, ushort controllerIndexBitmask, ref REWASD_CONTROLLER_PROFILE controllerProfile, ref uint macroCounter, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex)
		{
			List<byte[]> macroParts = new List<byte[]>();
			foreach (VirtualGlobalAnalogButtonEnum virtualGlobalButtonType in virtualGlobalButtonTypesList)
			{
				// Blocks follow the order of virtualGlobalButtonTypesList. Each call shares the
				// button index counter and the mode list by ref and passes 50.
				macroParts.Add(MacroCompiler.CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex, virtualGlobalButtonType, ref virtualGlobalButtons, controllerIndexBitmask, ref modeIndexList, 50));
			}
			byte[] waitBlock = new byte[]
			{
				20,
				4,
				0
			};
			macroParts.Add(waitBlock);
			int listRangeElementsTotalSize = XBEliteWPF.Utils.XBUtilModel.XBUtils.GetListRangeElementsTotalSize(ref macroParts, 0, macroParts.Count);
			// The target here is byte 0, so the offset spans the whole macro. With an empty type
			// list, only the 3-byte waitBlock precedes it: the offset is -6, encoded as 250 and
			// 255.
			int macroSize = 0 - (listRangeElementsTotalSize + 3);
			byte lowByte = (byte)(macroSize & 255);
			byte highByte = (byte)(macroSize >> 8 & 255);
			byte[] jumpBlock = new byte[]
			{
				6,
				lowByte,
				highByte
			};
			macroParts.Add(jumpBlock);
			byte[] macro = macroParts.SelectMany((byte[] x) => x).ToArray<byte>();
			if (macro.Length != 0)
			{
				byte[] convertedValue = new byte[1];
				// A false result here is reported the same way as in the scroll manager.
				if (!MacroCompiler.AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref macro, ref convertedValue, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, 0, 0, 0, 0, 0, 0, 0, 0, 178, 0, 0, 0u, true, "skip"))
				{
					Tracer.TraceWrite("CompileConvertToVirtualGlobalButtonManager: TotalMacroSizeError!", false);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns a fragment built only from three variable indices. Every operand depends solely
		/// on fixed block sizes, so the output is always 105 bytes: 4 + 35 + 8 + 6 + 35 + 8 + 6 +
		/// 3.
		/// </summary>
		public static byte[] ApplyAdditionalStickAxisToAnotherStickAxis(byte varResultStickAxis, byte varAdditionalStickAxis, byte varTemp)
		{
			List<byte[]> macroParts = new List<byte[]>();
			// The leading four-byte block names varTemp followed by two zero bytes.
			macroParts.Add(new byte[]
			{
				150,
				varTemp,
				0,
				0
			});
			byte[] positiveBlock = new byte[]
			{
				187,
				varResultStickAxis,
				varAdditionalStickAxis,
				3,
				0,
				182,
				varResultStickAxis,
				varAdditionalStickAxis
			};
			byte[] negativeBlock = new byte[]
			{
				188,
				varResultStickAxis,
				varAdditionalStickAxis,
				3,
				0,
				182,
				varResultStickAxis,
				varAdditionalStickAxis
			};
			// positiveCheck is 35 bytes. Its final two bytes hold positiveBlock's length, 8, and
			// it is appended directly before positiveBlock.
			byte[] positiveCheck = new byte[]
			{
				195,
				varResultStickAxis,
				3,
				0,
				6,
				4,
				0,
				152,
				varTemp,
				1,
				0,
				195,
				varAdditionalStickAxis,
				3,
				0,
				6,
				4,
				0,
				162,
				varTemp,
				1,
				0,
				174,
				varTemp,
				2,
				0,
				7,
				0,
				150,
				varTemp,
				0,
				0,
				6,
				(byte)(positiveBlock.Length % 256),
				(byte)(positiveBlock.Length / 256)
			};
			macroParts.Add(positiveCheck);
			macroParts.Add(positiveBlock);
			byte[] negativeCheck = new byte[]
			{
				196,
				varResultStickAxis,
				3,
				0,
				6,
				4,
				0,
				152,
				varTemp,
				1,
				0,
				196,
				varAdditionalStickAxis,
				3,
				0,
				6,
				4,
				0,
				162,
				varTemp,
				1,
				0,
				174,
				varTemp,
				2,
				0,
				7,
				0,
				150,
				varTemp,
				0,
				0,
				6,
				(byte)(negativeBlock.Length % 256),
				(byte)(negativeBlock.Length / 256)
			};
			// Its operand is the combined length of the two blocks appended right after it: 35 + 8
			// = 43.
			byte[] negativeJump = new byte[]
			{
				170,
				varTemp,
				2,
				0,
				(byte)((negativeCheck.Length + negativeBlock.Length) % 256),
				(byte)((negativeCheck.Length + negativeBlock.Length) / 256)
			};
			// The order of these Add calls must match the operands above, since each operand
			// counts only the bytes that immediately follow it.
			macroParts.Add(negativeJump);
			macroParts.Add(negativeCheck);
			macroParts.Add(negativeBlock);
			byte[] plainAddBlock = new byte[]
			{
				183,
				varResultStickAxis,
				varAdditionalStickAxis
			};
			// Its operand is 3, the length of plainAddBlock, which is appended right after it.
			byte[] plainAddJump = new byte[]
			{
				170,
				varTemp,
				2,
				0,
				(byte)(plainAddBlock.Length % 256),
				(byte)(plainAddBlock.Length / 256)
			};
			macroParts.Add(plainAddJump);
			macroParts.Add(plainAddBlock);
			return macroParts.SelectMany((byte[] x) => x).ToArray<byte>();
		}

		/// <summary>
		/// Produces a fragment for one controller. It starts with a fixed header, then appends one
		/// per-axis sequence for X and one for Y from ApplyAdditionalStickAxisToAnotherStickAxis.
		/// </summary>
		public static byte[] ApplyAdditionalStickAxisToAnotherStick(ushort controllerIndexBitmask, byte varResultStickX, byte varResultStickY)
		{
			List<byte[]> macroParts = new List<byte[]>();
			// The header joins four sub-blocks. The first two carry the controller bitmask low
			// byte first and name variables 34 and 35, the same indices passed below as the
			// additional axes.
			macroParts.Add(new byte[]
			{
				36,
				(byte)(controllerIndexBitmask % 256),
				(byte)(controllerIndexBitmask / 256),
				34,
				0
			}.Concat(new byte[]
			{
				36,
				(byte)(controllerIndexBitmask % 256),
				(byte)(controllerIndexBitmask / 256),
				35,
				1
			}).ToArray<byte>().Concat(new byte[]
			{
				166,
				34,
				2,
				0,
				164,
				34,
				byte.MaxValue,
				127
			}).ToArray<byte>().Concat(new byte[]
			{
				166,
				35,
				2,
				0,
				164,
				35,
				byte.MaxValue,
				127
			}).ToArray<byte>());
			// Both axis calls use variable 33 as varTemp. X reads variable 34 and Y reads variable
			// 35.
			macroParts.Add(MacroCompiler.ApplyAdditionalStickAxisToAnotherStickAxis(varResultStickX, 34, 33));
			macroParts.Add(MacroCompiler.ApplyAdditionalStickAxisToAnotherStickAxis(varResultStickY, 35, 33));
			return macroParts.SelectMany((byte[] x) => x).ToArray<byte>();
		}

		/// <summary>
		/// Maps Layer0 to Layer4 onto the matching MappingLayer value. Any other LayerType throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public static LayerType GetMappingsLayer(LayerType layer)
		{
			LayerType result;
			switch (layer)
			{
			case LayerType.Layer0:
				result = LayerType.MappingLayer0;
				break;
			case LayerType.Layer1:
				result = LayerType.MappingLayer1;
				break;
			case LayerType.Layer2:
				result = LayerType.MappingLayer2;
				break;
			case LayerType.Layer3:
				result = LayerType.MappingLayer3;
				break;
			case LayerType.Layer4:
				result = LayerType.MappingLayer4;
				break;
			default:
				throw new ArgumentOutOfRangeException("LayerType", layer, "GetMappingsLayer: Invalid LayerType");
			}
			return result;
		}

		/// <summary>
		/// Rejects bytes of 5 and above before casting. Values 0 to 4 still go through the enum
		/// switch, which throws if the cast does not hit one of Layer0 to Layer4.
		/// </summary>
		public static LayerType GetMappingsLayer(byte layer)
		{
			if (layer >= 5)
			{
				throw new ArgumentOutOfRangeException(string.Format("GetMappingsLayer: Invalid LayerType: {0}", layer));
			}
			return MacroCompiler.GetMappingsLayer((LayerType)layer);
		}

		/// <summary>
		/// Same mapping as GetMappingsLayer, but onto the MappingLockLayer values. Any other layer
		/// throws.
		/// </summary>
		public static LayerType GetMappingsLockLayer(LayerType layer)
		{
			LayerType result;
			switch (layer)
			{
			case LayerType.Layer0:
				result = LayerType.MappingLockLayer0;
				break;
			case LayerType.Layer1:
				result = LayerType.MappingLockLayer1;
				break;
			case LayerType.Layer2:
				result = LayerType.MappingLockLayer2;
				break;
			case LayerType.Layer3:
				result = LayerType.MappingLockLayer3;
				break;
			case LayerType.Layer4:
				result = LayerType.MappingLockLayer4;
				break;
			default:
				throw new ArgumentOutOfRangeException("LayerType", layer, "GetMappingsLockLayer: Invalid LayerType");
			}
			return result;
		}

		/// <summary>
		/// Same range check as the byte overload of GetMappingsLayer, then delegates to the enum
		/// overload.
		/// </summary>
		public static LayerType GetMappingsLockLayer(byte layer)
		{
			if (layer >= 5)
			{
				throw new ArgumentOutOfRangeException(string.Format("GetMappingsLockLayer: Invalid LayerType: {0}", layer));
			}
			return MacroCompiler.GetMappingsLockLayer((LayerType)layer);
		}

		/// <summary>
		/// These static initializers run in the order written and each reads the one above it.
		/// Moving one above its dependency would make it read a default zero.
		/// </summary>
		public static readonly ushort MouseDeltaSize = (ushort)MacroCompilerVirtualMouse.CalculateVirtualMouseDelta().Length;

		/// <summary>
		/// The mouse delta code gets the topmost region, directly below 262144, with one byte left
		/// between. For example, a size of 100 would give 262043.
		/// </summary>
		public static readonly long CalculateMouseDeltaOffset = 262144L - (long)MacroCompiler.MouseDeltaSize - 1L;

		public static readonly ushort VirtualGamepadStickUpdateSize = (ushort)MacroCompiler.VirtualGamepadStickUpdate(Stick.Left).Length;

		/// <summary>
		/// Each further region is placed below the previous offset by its own size plus one: left
		/// stick, then right stick, then global button process and release.
		/// </summary>
		public static readonly long VirtualGamepadLeftStickUpdateOffset = MacroCompiler.CalculateMouseDeltaOffset - (long)MacroCompiler.VirtualGamepadStickUpdateSize - 1L;

		public static readonly long VirtualGamepadRightStickUpdateOffset = MacroCompiler.VirtualGamepadLeftStickUpdateOffset - (long)MacroCompiler.VirtualGamepadStickUpdateSize - 1L;

		public static readonly long VirtualGlobalButtonProcessOffset = MacroCompiler.VirtualGamepadRightStickUpdateOffset - (long)MacroCompiler.CompileVirtualGlobalDigitalButtonCommonFunctionProcessLength - 1L;

		public static readonly long VirtualGlobalButtonReleaseOffset = MacroCompiler.VirtualGlobalButtonProcessOffset - (long)MacroCompiler.CompileVirtualGlobalDigitalButtonCommonFunctionReleaseLength - 1L;

		/// <summary>
		/// Everything below the lowest fixed region is left for the macro table.
		/// </summary>
		public static readonly long MaxRewasdMacroTableSize = MacroCompiler.VirtualGlobalButtonReleaseOffset - 1L;

		public partial class ConfigDataDigitalButtonInfo
		{
			/// <summary>
			/// Records which service button index one controller button maps to. The index stays -1
			/// when the controller is null, the button is unset, or no lookup succeeds.
			/// </summary>
			public ConfigDataDigitalButtonInfo(MacroCompiler.ControllerInfo controller, MacroCompiler.AssociatedControllerButtonCompiler controllerButton)
			{
				// The index and the five-entry arrays are set before any check, so an early return
				// still leaves non-null arrays and IsServiceButtonValid false.
				this._serviceButtonIndex = -1;
				this.CreateBlankInstance();
				if (controller == null)
				{
					Tracer.TraceWrite("ConfigDataDigitalButtonInfo:Init: Error! Controller is NULL", false);
					return;
				}
				if (controllerButton == null || !controllerButton.IsSet)
				{
					Tracer.TraceWrite("ConfigDataDigitalButtonInfo:Init: Error! ControllerButton is Invalid", false);
					return;
				}
				// A base button object is created only after both checks pass. After an early
				// return it stays null and IsBaseVirtualGlobalButtonPresent is false.
				this._baseVirtualGlobalButton = new MacroCompiler.VirtualGlobalButton();
				this._controller = controller;
				this._controllerButton = controllerButton.Clone();
				if (this._controller.ControllerType.IsGamepad())
				{
					// The index is taken only when the gamepad button validates. An invalid
					// physical trackpad tap is left at -1 without a trace.
					if (MacroCompiler.IsGamepadButtonIndexValid(this._controllerButton.GamepadButton, controller.ControllerType, false, true))
					{
						this._serviceButtonIndex = MacroCompiler.GetGamepadButtonIndex(this._controllerButton.GamepadButton, controller.ControllerType, false, true);
					}
					else if (!this._controllerButton.GamepadButton.IsAnyPhysicalTrackPadTap())
					{
						Tracer.TraceWrite("ConfigDataDigitalButtonInfo:Init: Error! IsGamepadButtonIndexValid return FALSE. " + string.Format("GamepadButton {0}", this._controllerButton.GamepadButton), false);
					}
				}
				if (this._controller.ControllerType.IsAnyKeyboardTypesOrMouse())
				{
					// Mouse scan codes use the mouse-specific lookup, cast to int. Any other scan
					// code uses GetIndex.
					this._serviceButtonIndex = (this._controllerButton.KeyScanCode.IsMouse ? (int)XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.FindMouseServiceButtonIndexByKeyScanCode(this._controllerButton.KeyScanCode) : XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2.GetIndex(this._controllerButton.KeyScanCode));
				}
			}

			/// <summary>
			/// True when the button has a virtual mapping on at least one of the five layers.
			/// </summary>
			public bool IsVirtualMappingPresent
			{
				get
				{
					return this.VirtualMappingPresent.Any((bool x) => x);
				}
			}

			public bool IsMaskVirtualMappingPresent
			{
				get
				{
					return this.MaskVirtualMappingPresent.Any((bool x) => x);
				}
			}

			public bool IsAnyVirtualMappingPresent
			{
				get
				{
					return this.IsVirtualMappingPresent || this.IsMaskVirtualMappingPresent;
				}
			}

			public bool IsHwUnmapped
			{
				get
				{
					return this.HwUnmapped.Any((bool x) => x);
				}
			}

			public bool IsHwRemapped
			{
				get
				{
					// Requires a gamepad button as well as at least one remapped layer, so
					// keyboard and mouse buttons always report false.
					return this._controllerButton.IsGamepad && this.HwRemapped.Any((bool x) => x);
				}
			}

			/// <summary>
			/// Derived from the HwUnmapped and HwRemapped arrays. It does not read the
			/// HwRemappedOrUnmapped field.
			/// </summary>
			public bool IsHwRemappedOrUnmapped
			{
				get
				{
					return this.IsHwUnmapped || this.IsHwRemapped;
				}
			}

			public bool IsJumpToLayerPresent
			{
				get
				{
					return this.JumpToLayerPresent.Any((bool x) => x);
				}
			}

			public bool IsMaskJumpToLayerPresent
			{
				get
				{
					return this.MaskJumpToLayerPresent.Any((bool x) => x);
				}
			}

			public bool IsAnyJumpToLayerPresent
			{
				get
				{
					return this.IsJumpToLayerPresent || this.IsMaskJumpToLayerPresent;
				}
			}

			public MacroCompiler.AssociatedControllerButtonCompiler ControllerButton
			{
				get
				{
					return this._controllerButton;
				}
			}

			public MacroCompiler.ControllerInfo Controller
			{
				get
				{
					return this._controller;
				}
			}

			public bool IsServiceButtonValid
			{
				get
				{
					// -1 is the only value treated as invalid.
					return this._serviceButtonIndex != -1;
				}
			}

			public int ServiceButtonIndex
			{
				get
				{
					return this._serviceButtonIndex;
				}
			}

			public uint BaseVirtualGlobalButtonIndex
			{
				get
				{
					return this._baseVirtualGlobalButtonIndex;
				}
			}

			/// <summary>
			/// Separate from the index itself, so an index of 0 can be told apart from no index
			/// set.
			/// </summary>
			public bool IsBaseVirtualGlobalButtonIndexPresent
			{
				get
				{
					return this._baseVirtualGlobalButtonIndexPresent;
				}
			}

			private MacroCompiler.VirtualGlobalButton BaseVirtualGlobalButton
			{
				get
				{
					return this._baseVirtualGlobalButton;
				}
			}

			public bool IsBaseVirtualGlobalButtonPresent
			{
				get
				{
					// Needs a non-null base button that is either global analog or global digital.
					return this._baseVirtualGlobalButton != null && (this._baseVirtualGlobalButton.IsGlobalAnalog || this._baseVirtualGlobalButton.IsGlobalDigital);
				}
			}

			/// <summary>
			/// Every per-layer array gets five entries, the same count as the layers
			/// GetMappingsLayer accepts. Calling this again discards any flags already set.
			/// </summary>
			public void CreateBlankInstance()
			{
				this.JumpToLayerPresent = GeneratorUtils.CreateInitializedArray<bool>(5);
				this.VirtualMappingPresent = GeneratorUtils.CreateInitializedArray<bool>(5);
				this.VirtualMappingsMap = GeneratorUtils.CreateInitializedArray<byte>(5);
				this.DoNotInherit = GeneratorUtils.CreateInitializedArray<bool>(5);
				this.HwUnmapped = GeneratorUtils.CreateInitializedArray<bool>(5);
				this.HwRemapped = GeneratorUtils.CreateInitializedArray<bool>(5);
				this.HwRemappedOrUnmapped = GeneratorUtils.CreateInitializedArray<bool>(5);
				this.HwRemapsMap = GeneratorUtils.CreateInitializedArray<byte>(5);
				this.MaskVirtualMappingPresent = GeneratorUtils.CreateInitializedArray<bool>(5);
				this.MaskJumpToLayerPresent = GeneratorUtils.CreateInitializedArray<bool>(5);
			}

			/// <summary>
			/// Also sets the presence flag. Nothing here clears that flag again.
			/// </summary>
			public void SetBaseGlobalVirtualButtonIndex(uint baseVirtualGlobalButtonIndex)
			{
				this._baseVirtualGlobalButtonIndex = baseVirtualGlobalButtonIndex;
				this._baseVirtualGlobalButtonIndexPresent = true;
			}

			/// <summary>
			/// Passing null makes IsBaseVirtualGlobalButtonPresent false.
			/// </summary>
			public void SetBaseGlobalVirtualButton(MacroCompiler.VirtualGlobalButton baseVirtualGlobalButton)
			{
				this._baseVirtualGlobalButton = baseVirtualGlobalButton;
			}

			private MacroCompiler.ControllerInfo _controller;

			private MacroCompiler.AssociatedControllerButtonCompiler _controllerButton;

			/// <summary>
			/// A value of -1 means no service button; see the constructor.
			/// </summary>
			private int _serviceButtonIndex;

			/// <summary>
			/// The public arrays are indexed by layer 0 to 4 and written directly by callers.
			/// </summary>
			public bool[] VirtualMappingPresent;

			public byte[] VirtualMappingsMap;

			public bool[] DoNotInherit;

			public bool[] MaskVirtualMappingPresent;

			public bool[] HwUnmapped;

			public bool[] HwRemapped;

			public bool[] HwRemappedOrUnmapped;

			public byte[] HwRemapsMap;

			public bool[] JumpToLayerPresent;

			public bool[] MaskJumpToLayerPresent;

			private uint _baseVirtualGlobalButtonIndex;

			private bool _baseVirtualGlobalButtonIndexPresent;

			private MacroCompiler.VirtualGlobalButton _baseVirtualGlobalButton;
		}
	}
}
