using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Enums;
using XBEliteWPF;
using XBEliteWPF.Application.XBEnv;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ButtonsMapping;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings.Gamepad;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ModeCaps;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Shift;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.MacroCompilers
{
	public static partial class MacroCompiler
	{
		public partial class ConfigDataAnalyzer
		{
			/// <summary>
			/// Processes every base-layer gamepad binding and stops at the first ProcessBinding
			/// failure; a missing binding for a button is not an error.
			/// </summary>
			private bool AnalyzeGamepad(ref ControllerProfileInfoCollection[] controllerInfos, byte controllerIndex, ulong id, ControllerTypeEnum controllerType, MainXBBindingCollection bindingCollection, LicenseData licenseData, bool controllerAnalogTriggersPresent, bool controllerGyroPresent, bool joyconPair, byte gamepadIndex, bool virtualGamepadMapping, bool hideOriginalGamepad, bool isClone)
			{
				bool isGyroTiltMode = bindingCollection.GyroTiltDirectionalGroup.IsTiltMode;
				ControllerInfo controllerInfo = GetControllerInfo(ref controllerInfos, controllerIndex, id, controllerType, gamepadIndex, 0, 0);
				if (controllerInfo == null)
				{
					Tracer.TraceWrite("ConfigDataAnalyzer:AnalyzeGamepad: Error! ControllerInfo is NULL", false);
					return false;
				}
				foreach (GamepadButtonDescription item in GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS)
				{
					XBBinding xBBinding = bindingCollection.TryGetValue(item.Button);
					if (xBBinding == null)
					{
						continue;
					}
					GamepadButtonEnum gamepadButton = xBBinding.GamepadButton;
					// Trackpad taps pass even when the button index check fails;
					// SkipAnalyzeGamepadButton then filters buttons that depend on triggers, gyro,
					// tilt mode, Joy-Con pairing or cloning.
					if ((gamepadButton.IsAnyPhysicalTrackPadTap() || MacroCompiler.IsGamepadButtonIndexValid(xBBinding.GamepadButton, controllerType, false, true)) && !SkipAnalyzeGamepadButton(xBBinding.GamepadButton, controllerIndex, controllerType, controllerAnalogTriggersPresent, controllerGyroPresent, isGyroTiltMode, joyconPair, isClone) && !ProcessBinding(controllerType, bindingCollection, licenseData, controllerInfo, 0, xBBinding, virtualGamepadMapping, hideOriginalGamepad))
					{
						Tracer.TraceWrite("ConfigDataAnalyzer:AnalyzeGamepad: Error! ProcessBinding return FALSE", false);
						return false;
					}
				}
				return true;
			}

			/// <summary>
			/// Same as AnalyzeGamepad but reads shift collection shiftIndex; layer 0 is the base,
			/// so shift layers are passed as shiftIndex + 1.
			/// </summary>
			private bool AnalyzeGamepadShift(ref ControllerProfileInfoCollection[] controllerInfos, byte controllerIndex, ulong id, ControllerTypeEnum controllerType, MainXBBindingCollection bindingCollection, LicenseData licenseData, int shiftIndex, bool controllerAnalogTriggersPresent, bool controllerGyroPresent, bool joyconPair, byte gamepadIndex, bool virtualGamepadMapping, bool hideOriginalGamepad, bool isClone)
			{
				bool isGyroTiltMode = bindingCollection.GyroTiltDirectionalGroup.IsTiltMode;
				ControllerInfo controllerInfo = GetControllerInfo(ref controllerInfos, controllerIndex, id, controllerType, gamepadIndex, 0, 0);
				if (controllerInfo == null)
				{
					Tracer.TraceWrite("ConfigDataAnalyzer:AnalyzeGamepadShift: Error! ControllerInfo is NULL", false);
					return false;
				}
				foreach (GamepadButtonDescription item in GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS)
				{
					XBBinding xBBinding = bindingCollection.ShiftXBBindingCollections[shiftIndex].TryGetValue(item.Button);
					if (xBBinding == null)
					{
						continue;
					}
					GamepadButtonEnum gamepadButton = xBBinding.GamepadButton;
					if ((gamepadButton.IsAnyPhysicalTrackPadTap() || MacroCompiler.IsGamepadButtonIndexValid(xBBinding.GamepadButton, controllerType, false, true)) && !SkipAnalyzeGamepadButton(xBBinding.GamepadButton, controllerIndex, controllerType, controllerAnalogTriggersPresent, controllerGyroPresent, isGyroTiltMode, joyconPair, isClone) && !ProcessBinding(controllerType, bindingCollection, licenseData, controllerInfo, (byte)(shiftIndex + 1), xBBinding, virtualGamepadMapping, hideOriginalGamepad))
					{
						Tracer.TraceWrite("ConfigDataAnalyzer:AnalyzeGamepadShift: Error! ProcessBinding return FALSE", false);
						return false;
					}
				}
				return true;
			}

			/// <summary>
			/// Walks peripherals in the group, selecting bindings that are virtually mapped or
			/// unmapped for each device category.
			/// </summary>
			private bool AnalyzePeripheral(ref ControllerProfileInfoCollection[] controllerInfos, byte controllerGroupIndex, ControllerProfileInfoCollection controllerProfileInfoCollection, MainXBBindingCollection bindingCollection, LicenseData licenseData, byte keyboardIndex, byte mouseIndex)
			{
				// b tracks the controller slot and must advance once per profile, including
				// skipped types, so later slots stay aligned with their profiles.
				byte b = controllerGroupIndex;
				foreach (ControllerProfileInfo controllerProfileInfo in controllerProfileInfoCollection.ControllerProfileInfos)
				{
					List<ControllerBinding> list;
					switch (controllerProfileInfo.ControllerType)
					{
						case ControllerTypeEnum.Keyboard:
							// PS/2 keyboards take all keyboard scan-code categories; others only
							// the standard category.
							if (controllerProfileInfo.IsPS2)
							{
								list = (from x in bindingCollection.ControllerBindings
									where x.XBBinding.KeyScanCode.IsCategoryAllKeyboardTypes && (x.XBBinding.IsAnyActivatorVirtualMappingPresent || x.XBBinding.IsUnmapped)
									select x).ToList();
							}
							else
							{
								list = (from x in bindingCollection.ControllerBindings
									where x.XBBinding.KeyScanCode.IsCategoryKeyboardStandart && (x.XBBinding.IsAnyActivatorVirtualMappingPresent || x.XBBinding.IsUnmapped)
									select x).ToList();
							}
							break;
						case ControllerTypeEnum.System:
							list = (from x in bindingCollection.ControllerBindings
								where x.XBBinding.KeyScanCode.IsCategoryKeyboardSystem && (x.XBBinding.IsAnyActivatorVirtualMappingPresent || x.XBBinding.IsUnmapped)
								select x).ToList();
							break;
						case ControllerTypeEnum.Consumer:
							list = (from x in bindingCollection.ControllerBindings
								where x.XBBinding.KeyScanCode.IsCategoryKeyboardConsumer && (x.XBBinding.IsAnyActivatorVirtualMappingPresent || x.XBBinding.IsUnmapped)
								select x).ToList();
							break;
						case ControllerTypeEnum.Mouse:
							list = (from x in bindingCollection.ControllerBindings
								where x.XBBinding.KeyScanCode.IsCategoryMouseDigital && (x.XBBinding.IsAnyActivatorVirtualMappingPresent || x.XBBinding.IsUnmapped)
								select x).ToList();
							break;
						default:
							// Profiles of other types get no analysis but still consume a slot.
							b++;
							continue;
					}
					ControllerInfo controllerInfo = GetControllerInfo(ref controllerInfos, b, controllerProfileInfo.Id, controllerProfileInfo.ControllerType, 0, keyboardIndex, mouseIndex);
					if (controllerInfo == null)
					{
						Tracer.TraceWrite("ConfigDataAnalyzer:AnalyzePeripheral: Error! ControllerInfo is NULL", false);
						return false;
					}
					if (list.Count > 0)
					{
						foreach (ControllerBinding item in list)
						{
							// A null binding entry is ignored rather than treated as failure.
							if (item != null && item.XBBinding != null)
							{
								XBBinding xBBinding = item.XBBinding;
								// Peripherals never use virtual gamepad mapping or hiding of the
								// original gamepad, hence both flags are false.
								if (!ProcessBinding(controllerProfileInfo.ControllerType, bindingCollection, licenseData, controllerInfo, 0, xBBinding, false, false))
								{
									Tracer.TraceWrite("ConfigDataAnalyzer:AnalyzePeripheral: Error! ProcessBinding return FALSE", false);
									return false;
								}
							}
						}
					}
					b++;
				}
				return true;
			}

			/// <summary>
			/// Shift-layer version of AnalyzePeripheral; the same slot counting applies, and layer
			/// numbers are shiftIndex + 1.
			/// </summary>
			private bool AnalyzePeripheralShift(ref ControllerProfileInfoCollection[] controllerInfos, byte controllerGroupIndex, ControllerProfileInfoCollection controllerProfileInfoCollection, MainXBBindingCollection bindingCollection, LicenseData licenseData, int shiftIndex, byte keyboardIndex, byte mouseIndex, bool isClone)
			{
				byte b = controllerGroupIndex;
				foreach (ControllerProfileInfo controllerProfileInfo in controllerProfileInfoCollection.ControllerProfileInfos)
				{
					List<ControllerBinding> list;
					switch (controllerProfileInfo.ControllerType)
					{
						case ControllerTypeEnum.Keyboard:
							if (controllerProfileInfo.IsPS2)
							{
								list = (from x in bindingCollection.ShiftXBBindingCollections[shiftIndex].ControllerBindings
									where x.XBBinding.KeyScanCode.IsCategoryAllKeyboardTypes && (x.XBBinding.IsAnyActivatorVirtualMappingPresent || x.XBBinding.IsUnmapped)
									select x).ToList();
							}
							else
							{
								list = (from x in bindingCollection.ShiftXBBindingCollections[shiftIndex].ControllerBindings
									where x.XBBinding.KeyScanCode.IsCategoryKeyboardStandart && (x.XBBinding.IsAnyActivatorVirtualMappingPresent || x.XBBinding.IsUnmapped)
									select x).ToList();
							}
							break;
						case ControllerTypeEnum.System:
							list = (from x in bindingCollection.ShiftXBBindingCollections[shiftIndex].ControllerBindings
								where x.XBBinding.KeyScanCode.IsCategoryKeyboardSystem && (x.XBBinding.IsAnyActivatorVirtualMappingPresent || x.XBBinding.IsUnmapped)
								select x).ToList();
							break;
						case ControllerTypeEnum.Consumer:
							list = (from x in bindingCollection.ShiftXBBindingCollections[shiftIndex].ControllerBindings
								where x.XBBinding.KeyScanCode.IsCategoryKeyboardConsumer && (x.XBBinding.IsAnyActivatorVirtualMappingPresent || x.XBBinding.IsUnmapped)
								select x).ToList();
							break;
						case ControllerTypeEnum.Mouse:
							list = (from x in bindingCollection.ShiftXBBindingCollections[shiftIndex].ControllerBindings
								where x.XBBinding.KeyScanCode.IsCategoryMouseDigital && (x.XBBinding.IsAnyActivatorVirtualMappingPresent || x.XBBinding.IsUnmapped)
								select x).ToList();
							break;
						default:
							b++;
							continue;
					}
					ControllerInfo controllerInfo = GetControllerInfo(ref controllerInfos, b, controllerProfileInfo.Id, controllerProfileInfo.ControllerType, 0, keyboardIndex, mouseIndex);
					if (controllerInfo == null)
					{
						Tracer.TraceWrite("ConfigDataAnalyzer:AnalyzePeripheralShift: Error! ControllerInfo is NULL", false);
						return false;
					}
					if (list.Count > 0)
					{
						foreach (ControllerBinding item in list)
						{
							if (item != null && item.XBBinding != null)
							{
								XBBinding xBBinding = item.XBBinding;
								if (!ProcessBinding(controllerProfileInfo.ControllerType, bindingCollection, licenseData, controllerInfo, (byte)(shiftIndex + 1), xBBinding, false, false))
								{
									Tracer.TraceWrite("AnalyzeGamepadShift: Error! ProcessBinding return FALSE", false);
									return false;
								}
							}
						}
					}
					b++;
				}
				return true;
			}

			/// <summary>
			/// Records, for each controller button used in a valid multi-button mask, whether the
			/// mask's binding has virtual mapping or a layer jump in this mode. Always returns true
			/// unless a ControllerInfo cannot be obtained.
			/// </summary>
			private bool AnalyzeComplexMasks(ref ControllerProfileInfoCollection[] controllerInfos, MaskItemCollection maskItemCollection, int modeIndex, List<REWASD_CONTROLLER_INFO> fullControllersList = null)
			{
				bool joyConPairedController = MacroCompiler.IsJoyconPair(ref controllerInfos);
				ulong[] controllerIds = controllerInfos.GetControllerIds(false, fullControllersList);
				List<MaskItemBitMaskWrapper> list = new List<MaskItemBitMaskWrapper>();
				// Walks masks from four conditions down to two, so a larger combination is
				// recorded before any smaller one; single-condition masks are never visited
				// because i stops at 2.
				for (int i = 4; i > 1; i--)
				{
					foreach (MaskItem item in maskItemCollection.Where((MaskItem x) => (x.MaskConditions.RelevantItemsCount == i) & (x.MaskConditions.RelevantItemsCount > 1) & (x.XBBinding != null)))
					{
						if (!item.IsMaskConditionsValid)
						{
							continue;
						}
						// The bit mask is recalculated before the duplicate check so the
						// comparison uses the current conditions, not a stale value.
						item.MaskConditions.RecalculateBitMask();
						MaskItemBitMaskWrapper mainMaskItemBitMaskWrapper = item.MaskConditions.MaskItemBitMaskWrapper;
						// A bit mask already handled, from this pass or from a larger mask, is
						// skipped, so each distinct button combination is recorded at most once.
						if (list.Exists((MaskItemBitMaskWrapper x) => x.Equals(mainMaskItemBitMaskWrapper)))
						{
							continue;
						}
						List<MaskItemConditionCompiler> list2 = new MaskItemConditionCompilerCollection(item.MaskConditions).GetRelevantItemsCollection().ToList();
						MacroCompiler.GetMaskItemConditionsControllerIndexList(ref controllerInfos, ref list2, out var masterControllerTypes, out var controllerIndexes, true);
						if (!XBUtilModel.XBUtils.IsMaskItemConditionsValid(list2, masterControllerTypes, controllerIndexes))
						{
							continue;
						}
						XBBinding xBBinding = item.XBBinding;
						// num indexes masterControllerTypes and controllerIndexes in step with
						// list2, so it must advance once per condition on every path, including
						// the early continue for a virtual analog.
						int num = 0;
						foreach (MaskItemConditionCompiler item2 in list2)
						{
							bool flag = false;
							if (item2.ControllerFamily.IsGamepad())
							{
								flag = MacroCompiler.IsVirtualGlobalAnalogEnumValid(item2.GamepadButton, item2.IsTiltMode);
								// By C# precedence the trailing trackpad-tap test stands alone, so
								// a physical trackpad tap clears the flag for any controller type,
								// while a trackpad direction clears it only on a Sony DS4 or
								// DualSense.
								if (masterControllerTypes[num].IsSonyDS4OrDualSense() && item2.ControllerFamily.IsGamepad() && item2.GamepadButton.IsPhysicalTrackPad1Direction() || item2.GamepadButton.IsAnyPhysicalTrackPadTap())
								{
									flag = false;
								}
							}
							// Conditions satisfied by a virtual global analog get no
							// per-controller digital button entry.
							if (flag)
							{
								num++;
								continue;
							}
							if (joyConPairedController)
							{
								// In a Joy-Con pair the first gamepad type in group 0 decides
								// which half owns a button; FirstOrDefault yields the enum default
								// when that group has no gamepad.
								ControllerTypeEnum type = controllerInfos[0].ControllerProfileInfos.Where((ControllerProfileInfo controllerProfileInfos) => controllerProfileInfos.ControllerType.IsGamepad()).Select((ControllerProfileInfo controllerProfileInfos) => controllerProfileInfos.ControllerType).FirstOrDefault();
								if ((type == ControllerTypeEnum.NintendoSwitchJoyConL && !item2.GamepadButton.IsJoyConLeftContainsButton()) || (type == ControllerTypeEnum.NintendoSwitchJoyConR && !item2.GamepadButton.IsJoyConRightContainsButton()))
								{
									// A button the first Joy-Con lacks is redirected to index
									// value 2, which sets only bit 1 in the loop below, and the
									// master type is taken from the entry at position num.
									controllerIndexes[num] = 2;
									masterControllerTypes[num] = controllerInfos[num].ControllerProfileInfos.Where((ControllerProfileInfo controllerProfileInfos) => controllerProfileInfos.ControllerType.IsGamepad()).Select((ControllerProfileInfo controllerProfileInfos) => controllerProfileInfos.ControllerType).FirstOrDefault();
								}
							}
							// Zero selects no controller and 32767 sets all of bits 0 to 14; both
							// are skipped here.
							if (controllerIndexes[num] != 0 && controllerIndexes[num] != 32767)
							{
								// Bits 0 to 14 of controllerIndexes[num] pick which controller
								// slots get this condition; for example a value of 5 (binary 101)
								// visits slots 0 and 2.
								for (int j = 0; j < 15; j++)
								{
									// Even after redirection, a slot whose master Joy-Con half
									// does not contain the button is skipped.
									if (!Convert.ToBoolean(controllerIndexes[num] & (1 << j)) || (!flag && joyConPairedController && ((masterControllerTypes[num] == ControllerTypeEnum.NintendoSwitchJoyConL && !item2.GamepadButton.IsJoyConLeftContainsButton()) || (masterControllerTypes[num] == ControllerTypeEnum.NintendoSwitchJoyConR && !item2.GamepadButton.IsJoyConRightContainsButton()))))
									{
										continue;
									}
									// Only the family-index argument matching the condition's
									// family carries ControllerFamilyIndex; the other two are
									// zero.
									ControllerInfo controllerInfo = MacroCompiler.GetControllerInfo(ref controllerInfos, (byte)j, controllerIds[j], masterControllerTypes[num], item2.ControllerFamily.IsGamepad() ? item2.ControllerFamilyIndex : ((byte)0), item2.ControllerFamily.IsKeyboard() ? item2.ControllerFamilyIndex : ((byte)0), item2.ControllerFamily.IsMouse() ? item2.ControllerFamilyIndex : ((byte)0));
									if (controllerInfo == null)
									{
										Tracer.TraceWrite("ConfigDataAnalyzer:AnalyzePeripheral: Error! ControllerInfo is NULL", false);
										return false;
									}
									controllerInfo.InitDigitalButton(new AssociatedControllerButtonCompiler(item2.ControllerButton));
									// The lookup follows InitDigitalButton so the entry exists;
									// KeyScanCode is matched by reference, so it must be the same
									// instance that InitDigitalButton stored.
									ConfigDataDigitalButtonInfo configDataDigitalButtonInfo = controllerInfo.DigitalButtonInfoList.Find((ConfigDataDigitalButtonInfo x) => x.ControllerButton.GamepadButton == item2.ControllerButton.GamepadButton && object.ReferenceEquals(x.ControllerButton.KeyScanCode, item2.ControllerButton.KeyScanCode));
									// Flags are kept per mode index, so each mode's analysis
									// writes only its own slot.
									configDataDigitalButtonInfo.MaskVirtualMappingPresent[modeIndex] = xBBinding.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer;
									configDataDigitalButtonInfo.MaskJumpToLayerPresent[modeIndex] = xBBinding.IsAnyActivatorJumpToLayerPresent;
								}
							}
							num++;
						}
						// The wrapper is recorded only after every condition is processed, so a
						// mask skipped as invalid above is never recorded.
						list.Add(mainMaskItemBitMaskWrapper);
					}
				}
				return true;
			}

			/// <summary>
			/// Shift masks are analyzed exactly like base masks; only the collection passed in
			/// differs.
			/// </summary>
			private bool AnalyzeComplexMasksShiftInternal(ref ControllerProfileInfoCollection[] controllerInfos, MaskItemCollection shiftMaskItemCollection, int modeIndex, List<REWASD_CONTROLLER_INFO> fullControllersList = null)
			{
				return AnalyzeComplexMasks(ref controllerInfos, shiftMaskItemCollection, modeIndex, fullControllersList);
			}
		}
	}
}
