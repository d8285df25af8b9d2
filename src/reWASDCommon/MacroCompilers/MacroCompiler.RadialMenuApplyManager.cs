/*
 * Builds the radial menu's compiled macros from the overlay menu's sectors. The outer
 * CompileRadialMenuSectorMappings walks the menu's sectors and submenus and calls the per-sector
 * overload for each one that has a virtual mapping. That overload reserves a virtual global
 * button, appends a RadialMenuSectorInfo to the shared list, and compiles and stores the sector's
 * activator macro. CompileRadialMenuApplyManager then turns that shared list into a single looping
 * byte macro, so it only emits per-sector blocks for entries that were added to the list before it
 * runs.
 */
using reWASDCommon.Utils;
using BelsaZo;
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.OverlayMenu;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
	public static partial class MacroCompiler
	{
		/// <summary>
		/// Assembles the manager macro as an ordered list of byte blocks and flattens it at the
		/// end. Every offset is computed from the summed sizes of the blocks already added, so the
		/// order of the source.Add calls matters: inserting or resizing an earlier block shifts
		/// every later jump value. Returns false when AddCustomMacrosToList rejects the macro.
		/// </summary>
		private static bool CompileRadialMenuApplyManager(ref REWASD_CONTROLLER_PROFILE controllerProfile, ConfigData configData, ref List<RadialMenuSectorInfo> radialMenuSectorInfoList, ref uint macroCounter, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex)
		{
			// source holds the blocks in emission order. GetListRangeElementsTotalSize over the
			// whole list gives the current byte position in the macro.
			List<byte[]> source = new List<byte[]>();
			int shiftModificatorNum = configData.GetRadialMenuBaseXbBindingCollection().ShiftModificatorNum;
			byte[] headerBlock = new byte[1] { 255 };
			source.Add(headerBlock);
			// loopStartOffset is the size of the one-byte header, so loopStartOffset = 1. Every jump below is computed
			// back to this offset.
			int loopStartOffset = source.SelectMany((byte[] x) => x).ToArray().Length;
			// sectorBlocks and prefixedSectorBlocks receive the same array references for each
			// sector. With an empty sector list, prefixedSectorBytes is just the 3-byte prefix and
			// sectorBytes is empty, but both jump sections are still emitted.
			List<byte[]> sectorBlocks = new List<byte[]>();
			// prefixedSectorBytes is the 3-byte prefix followed by the same per-sector blocks as sectorBytes. sectorBytes
			// has no prefix.
			List<byte[]> prefixedSectorBlocks = new List<byte[]>
			{
				new byte[3] { 207, 46, 0 }
			};
			foreach (RadialMenuSectorInfo sectorInfo in radialMenuSectorInfoList)
			{
				// The virtual button index is split into a low byte and a high byte. For example,
				// index 300 becomes 44, 1.
				byte[] sectorBlock = new byte[12]
				{
					31,
					0,
					0,
					(byte)(sectorInfo.VirtualGlobalButton.VirtualGlobalButtonIndex % 256),
					(byte)(sectorInfo.VirtualGlobalButton.VirtualGlobalButtonIndex / 256),
					5,
					0,
					91,
					0,
					0,
					(byte)(sectorInfo.VirtualGlobalButton.VirtualGlobalButtonIndex % 256),
					(byte)(sectorInfo.VirtualGlobalButton.VirtualGlobalButtonIndex / 256)
				};
				prefixedSectorBlocks.Add(sectorBlock);
				sectorBlocks.Add(sectorBlock);
			}
			byte[] prefixedSectorBytes = prefixedSectorBlocks.SelectMany((byte[] x) => x).ToArray();
			byte[] sectorBytes = sectorBlocks.SelectMany((byte[] x) => x).ToArray();
			// The last two bytes are the length of prefixedSectorBytes plus the 6-byte jump block
			// that follows, in little-endian order. For one sector this is 15+6 = 21, giving 21,
			// 0.
			source.Add(new byte[8]
			{
				209,
				1,
				(byte)shiftModificatorNum,
				3,
				0,
				6,
				(byte)((prefixedSectorBytes.Length + 6) % 256),
				(byte)((prefixedSectorBytes.Length + 6) / 256)
			});
			source.Add(prefixedSectorBytes);
			// This is a backward offset to position loopStartOffset, taken from the end of the 6-byte block
			// being added. For one sector, prefixedSectorBytes is 15 bytes, the size so far is 1+8+15 = 24, and
			// firstJumpBackOffset = 1-(24+6) = -29. Its low two bytes are 0xE3, 0xFF.
			int firstJumpBackOffset = loopStartOffset - (XBUtils.GetListRangeElementsTotalSize(ref source, 0, source.Count) + 6);
			source.Add(new byte[6]
			{
				20,
				2,
				0,
				6,
				(byte)(firstJumpBackOffset & 0xFF),
				(byte)((firstJumpBackOffset >> 8) & 0xFF)
			});
			// Uses the same layout as the first 8-byte block, but sized over sectorBytes. For one
			// sector this is 12+6 = 18.
			source.Add(new byte[8]
			{
				209,
				46,
				0,
				3,
				0,
				6,
				(byte)((sectorBytes.Length + 6) % 256),
				(byte)((sectorBytes.Length + 6) / 256)
			});
			source.Add(sectorBytes);
			// This uses the same calculation as firstJumpBackOffset, now including the second block and sectorBytes.
			int secondJumpBackOffset = loopStartOffset - (XBUtils.GetListRangeElementsTotalSize(ref source, 0, source.Count) + 6);
			// For one sector the size so far is 1+8+15+6+8+12 = 50, so secondJumpBackOffset =
			// 1-(50+6) = -55. Its low two bytes are 0xC9, 0xFF.
			source.Add(new byte[6]
			{
				20,
				2,
				0,
				6,
				(byte)(secondJumpBackOffset & 0xFF),
				(byte)((secondJumpBackOffset >> 8) & 0xFF)
			});
			// This second pass emits one 32-byte block per sector whose main index is 0 to 15 and
			// whose sub index is below 8, so a sub index of -1 also passes. A top-level sector
			// (sub -1) uses GlobalVar 48 and compares its main index. A sub-sector uses 49 plus
			// the main index and compares its sub index. For example, main 2, sub 3 gives 51 and
			// 3.
			foreach (RadialMenuSectorInfo sectorInfo in radialMenuSectorInfoList)
			{
				if (sectorInfo.MainMenuSectorIndex != -1 && sectorInfo.MainMenuSectorIndex < 16 && sectorInfo.SubMenuSectorIndex < 8)
				{
					GlobalVar globalVar = (GlobalVar)((sectorInfo.SubMenuSectorIndex == -1) ? 48 : (49 + sectorInfo.MainMenuSectorIndex));
					int comparedSectorIndex = ((sectorInfo.SubMenuSectorIndex == -1) ? sectorInfo.MainMenuSectorIndex : sectorInfo.SubMenuSectorIndex);
					// The block has a fixed length of 32 bytes and repeats the button index four
					// times. Its size counts toward closingJumpOffset.
					source.Add(new byte[32]
					{
						208,
						(byte)(int)globalVar,
						(byte)comparedSectorIndex,
						15,
						0,
						31,
						0,
						0,
						(byte)(sectorInfo.VirtualGlobalButton.VirtualGlobalButtonIndex % 256),
						(byte)(sectorInfo.VirtualGlobalButton.VirtualGlobalButtonIndex / 256),
						5,
						0,
						91,
						0,
						0,
						(byte)(sectorInfo.VirtualGlobalButton.VirtualGlobalButtonIndex % 256),
						(byte)(sectorInfo.VirtualGlobalButton.VirtualGlobalButtonIndex / 256),
						6,
						12,
						0,
						30,
						0,
						0,
						(byte)(sectorInfo.VirtualGlobalButton.VirtualGlobalButtonIndex % 256),
						(byte)(sectorInfo.VirtualGlobalButton.VirtualGlobalButtonIndex / 256),
						5,
						0,
						90,
						0,
						0,
						(byte)(sectorInfo.VirtualGlobalButton.VirtualGlobalButtonIndex % 256),
						(byte)(sectorInfo.VirtualGlobalButton.VirtualGlobalButtonIndex / 256)
					});
				}
			}
			byte[] tickBlock = new byte[3] { 20, 2, 0 };
			source.Add(tickBlock);
			// Measured after tickBlock is added, so the closing offset includes it.
			int listRangeElementsTotalSize = XBUtils.GetListRangeElementsTotalSize(ref source, 0, source.Count);
			// The closing jump returns to offset loopStartOffset. The +3 covers the 3-byte jump block itself.
			int closingJumpOffset = loopStartOffset - (listRangeElementsTotalSize + 3);
			// With one sector and one 32-byte block, the total is 56+32+3 = 91. That gives
			// closingJumpOffset = 1-(91+3) = -93, which encodes as 0xA3, 0xFF.
			byte closingJumpLow = (byte)(closingJumpOffset & 0xFF);
			byte closingJumpHigh = (byte)((closingJumpOffset >> 8) & 0xFF);
			byte[] closingJumpBlock = new byte[3] { 6, closingJumpLow, closingJumpHigh };
			source.Add(closingJumpBlock);
			byte[] pressMacro = source.SelectMany((byte[] x) => x).ToArray();
			if (pressMacro.Length != 0)
			{
				byte[] optionSuffix = new byte[1];
				// The macro is passed with a one-byte zero optionSuffix. A false result means the
				// size or slot limits were hit, and that failure propagates to the caller.
				if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref pressMacro, ref optionSuffix, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, 0u, 0u, 0u, 0u, 0u, 0u, 0u, 0u, 202u, 0u, 0u, 0u, true, "skip"))
				{
					Tracer.TraceWrite("CompileLayerManager: TotalMacroSizeError!", printAdditional: false);
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Walks the top-level sectors. mainMenuSectorIndex counts every sector, including ones not compiled, so
		/// indices stay equal to menu positions.
		/// </summary>
		private static bool CompileRadialMenuSectorMappings(MacroCompiler.ConfigDataAnalyzer configDataAnalyzer, ref List<RadialMenuSectorInfo> radialMenuSectorInfoList, ref REWASD_CONTROLLER_PROFILE controllerProfile, ConfigData configData, ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons, ref uint macroCounter, ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, ref bool needRadialMenuFeature, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, ref bool isCheatsExist, LicenseData licenseData, string traceWriteTag)
		{
			// The shift number is passed to each per-sector call as modeIndex, which selects the
			// mode byte for the reserved virtual button.
			int shiftModificatorNum = configData.GetRadialMenuBaseXbBindingCollection().ShiftModificatorNum;
			int mainMenuSectorIndex = 0;
			foreach (SectorItem sector in configData.OverlayMenu.Menu.Sectors)
			{
				// If a submenu holds any virtual mapping, its sub-sectors are compiled
				// individually. Otherwise the sector is compiled as a whole with sub index -1, but
				// only if it has its own virtual mapping. A submenu without virtual mappings
				// therefore falls through to that else branch.
				if (sector.IsSubmenuPresent() && sector.Submenu.IsAnySectorVirtualMappingPresent())
				{
					int subMenuSectorIndex = 0;
					foreach (SectorItem subSector in sector.Submenu.Sectors)
					{
						// A sub-sector with a null XBBinding is skipped, because the
						// null-conditional comparison yields false.
						if (subSector.XBBinding?.IsAnyActivatorVirtualMappingPresent == true && !CompileRadialMenuSectorMappings(configDataAnalyzer, mainMenuSectorIndex, subMenuSectorIndex, configData.LayersCount, ref radialMenuSectorInfoList, subSector, ref controllerProfile, configData[0].MainXBBindingCollection, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref macroCounter, shiftModificatorNum, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isCheatsExist, licenseData, traceWriteTag))
						{
							Tracer.TraceWrite("CompileRadialMenuSectorMappings: CompileRadialMenuSectorMappings failed", printAdditional: false);
							return false;
						}
						// subMenuSectorIndex counts every sub-sector, including those with no virtual mapping.
						subMenuSectorIndex++;
					}
				}
				else if (sector.IsVirtualMappingPresent() && !CompileRadialMenuSectorMappings(configDataAnalyzer, mainMenuSectorIndex, -1, configData.LayersCount, ref radialMenuSectorInfoList, sector, ref controllerProfile, configData[0].MainXBBindingCollection, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref macroCounter, shiftModificatorNum, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, ref isCheatsExist, licenseData, traceWriteTag))
				{
					Tracer.TraceWrite("CompileRadialMenuSectorMappings: CompileRadialMenuSectorMappings failed", printAdditional: false);
					return false;
				}
				// This increments for every top-level sector, whether or not it was compiled.
				mainMenuSectorIndex++;
			}
			// Reached when no sector fails, including for a menu with no sectors.
			return true;
		}

		private static bool CompileRadialMenuSectorMappings(MacroCompiler.ConfigDataAnalyzer configDataAnalyzer, int mainMenuSectorIndex, int subMenuSectorIndex, int layerTotal, ref List<RadialMenuSectorInfo> radialMenuSectorInfoList, SectorItem sectorItem, ref REWASD_CONTROLLER_PROFILE controllerProfile, MainXBBindingCollection bindingCollection, ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons, ref uint macroCounter, int modeIndex, ref bool needMacroFeature, ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, ref bool needRadialMenuFeature, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, ref bool isCheatsExist, LicenseData licenseData, string traceWriteTag)
		{
			// Each main sector owns a run of 8 buttons starting at RadialMenuSectorFirstIndex.
			// For example, main 2, sub 3 gives RadialMenuSectorFirstIndex + 19.
			VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonEnum = VirtualGlobalAnalogButtonEnum.RadialMenuSectorFirstIndex + mainMenuSectorIndex * 8;
			if (subMenuSectorIndex != -1)
			{
				virtualGlobalAnalogButtonEnum += subMenuSectorIndex;
			}
			// The button is reserved, and the sector recorded in the list, before the activators
			// are compiled. The entry therefore stays in radialMenuSectorInfoList even when no
			// press macro is produced, and CompileRadialMenuApplyManager still emits blocks for
			// it.
			VirtualGlobalAnalogButton virtualGlobalButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, 1, virtualGlobalAnalogButtonEnum, (byte)modeIndex, true);
			RadialMenuSectorInfo sectorInfo = new RadialMenuSectorInfo(mainMenuSectorIndex, subMenuSectorIndex, sectorItem, virtualGlobalButton);
			radialMenuSectorInfoList.Add(sectorInfo);
			// This only sets the flag and never clears it, so a flag set by an earlier sector
			// survives later ones.
			if (sectorItem.XBBinding.IsAnyMacroSequenceNeedLicence && !licenseData.IsMacroFeatureUnlocked)
			{
				needMacroFeature = true;
			}
			List<ControllerTypeEnum> controllerTypeList = ControllerTypeExtensions.ConvertPhysicalTypesToEnums(ControllerTypeEnum.Unknown, controllerProfile.Type, controllerProfile.Id).ToList();
			List<int> fakeButtonList = new List<int>();
			KeyboardData globalKeyboardData = new KeyboardData(bindingCollection.VirtualKeyboardRepeatRate, bindingCollection.VirtualKeyboardRepeatValue);
			MouseData globalMouseData = new MouseData(bindingCollection.MouseSensitivity, bindingCollection.MouseDeflection, bindingCollection.MouseAcceleration, bindingCollection.WheelDeflection);
			List<MaskItemConditionCompiler> maskItemConditionList = new List<MaskItemConditionCompiler>();
			string logText = string.Empty;
			string sourceText = string.Empty;
			// The log text is built only when a trace tag is given. Otherwise sourceText stays
			// empty, and the AddMacrosToList label becomes just "(Activator)".
			if (!string.IsNullOrEmpty(traceWriteTag))
			{
				// For example, modeIndex 2 gives "Shift 2", and 0 gives "Main".
				string modeName = ((modeIndex != 0) ? $"Shift {modeIndex}" : "Main");
				logText = "    Activator                         [" + modeName + "   ]  ";
				sourceText = ((subMenuSectorIndex != -1) ? $"Source    -> RadialMenuSector [main sector index: {mainMenuSectorIndex}, sub-sector index: {subMenuSectorIndex}] " : $"Source    -> RadialMenuSector [main sector index: {mainMenuSectorIndex}] ");
				logText += sourceText;
			}
			MaxDeflectionData maxDeflectionData = VirtualGamepadGenerateMaxDeflections(layerTotal, bindingCollection);
			// Macros are stored only when CompileActivators succeeds and press bytes exist. In
			// every other case the method still returns true, so a failed activator compile does
			// not stop the outer walk.
			if (sectorItem.XBBinding.MacroCompilerButtonBinding.CompileActivators(configDataAnalyzer, ref controllerProfile, ref maskItemConditionList, ref controllerTypeList, ref fakeButtonList, false, false, false, ref isCheatsExist, licenseData, globalMouseData, globalKeyboardData, maxDeflectionData, bindingCollection.VirtualDeviceSettings, ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, ref needRadialMenuFeature, false, false, false, false, 0, traceWriteTag, logText) && sectorItem.XBBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
			{
				// The 2048 cap is checked before adding, so macroCounter never passes it here.
				if (macroCounter >= 2048)
				{
					Tracer.TraceWrite("CompileRadialMenuSectorMappings: macro counter >= REWASD_MAX_MACROS", printAdditional: false);
					return false;
				}
				if (virtualGlobalButton?.IsValid() == true)
				{
					// The button index is stored plus one, so index 5 is written as 6. The other
					// three slots stay zero.
					ushort buttonIndexPlusOne = (ushort)(virtualGlobalButton.VirtualGlobalButtonIndex + 1);
					ushort[] virtualGlobalAnalogButtonIndices = new ushort[4] { buttonIndexPlusOne, 0, 0, 0 };
					ushort[] disabled_VirtualGlobalAnalogButtonIndices = new ushort[4];
					// A zero FeatureFlags value on the binding is replaced by 32.
					uint featureFlags = ((sectorItem.XBBinding.FeatureFlags != 0) ? sectorItem.XBBinding.FeatureFlags : 32u);
					if (!AddMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref sectorItem.XBBinding, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, virtualGlobalAnalogButtonIndices, disabled_VirtualGlobalAnalogButtonIndices, 202u, 0u, 0u, featureFlags, false, false, false, false, false, sourceText + "(Activator)"))
					{
						Tracer.TraceWrite("CompileRadialMenuSectorMappings: TotalMacroSizeError!", printAdditional: false);
						return false;
					}
				}
			}
			return true;
		}
	}
}
