/*
 * Passes one controller's or one peripheral group's bindings to ProcessBinding, for the base layer
 * and for shift layers. Each method first resolves a ControllerInfo through GetControllerInfo and
 * returns false if none is found. It then filters bindings and passes each remaining one with a
 * layer number: 0 for the base collection, or shiftIndex + 1 for entry shiftIndex of
 * ShiftXBBindingCollections. The gamepad methods walk the fixed GAMEPAD_BUTTON_DESCRIPTIONS list
 * and look up each button's binding. The peripheral methods walk a group's profiles and give each
 * profile a slot number, starting at controllerGroupIndex. Every method stops at the first
 * failure, and results already written into the ControllerInfo stay in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using GamepadButtonEnum = reWASDCommon.Infrastructure.Enums.GamepadButton;
using reWASDCommon.Enums;
using XBEliteWPF;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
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
				// Tilt mode is read once from the collection's gyro tilt group and applies to
				// every button checked below.
				bool isGyroTiltMode = bindingCollection.GyroTiltDirectionalGroup.IsTiltMode;
				// A gamepad resolves its ControllerInfo with gamepadIndex as the gamepad family
				// index and 0 for the keyboard and mouse indexes.
				ControllerInfo controllerInfo = GetControllerInfo(ref controllerInfos, controllerIndex, id, controllerType, gamepadIndex, 0, 0);
				if (controllerInfo == null)
				{
					Tracer.TraceWrite("ConfigDataAnalyzer:AnalyzeGamepad: Error! ControllerInfo is NULL", false);
					// Failing here means no binding of this controller is processed at all.
					return false;
				}
				// The description list fixes the order in which buttons are processed. A failure
				// partway leaves the earlier buttons already processed.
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
				// Also reached when no button has a binding, so an empty collection counts as
				// success.
				return true;
			}

			/// <summary>
			/// Same as AnalyzeGamepad but reads shift collection shiftIndex; layer 0 is the base,
			/// so shift layers are passed as shiftIndex + 1.
			/// </summary>
			private bool AnalyzeGamepadShift(ref ControllerProfileInfoCollection[] controllerInfos, byte controllerIndex, ulong id, ControllerTypeEnum controllerType, MainXBBindingCollection bindingCollection, LicenseData licenseData, int shiftIndex, bool controllerAnalogTriggersPresent, bool controllerGyroPresent, bool joyconPair, byte gamepadIndex, bool virtualGamepadMapping, bool hideOriginalGamepad, bool isClone)
			{
				// As in AnalyzeGamepad, tilt mode comes from the top-level collection's gyro
				// group, not from the shift collection being read.
				bool isGyroTiltMode = bindingCollection.GyroTiltDirectionalGroup.IsTiltMode;
				ControllerInfo controllerInfo = GetControllerInfo(ref controllerInfos, controllerIndex, id, controllerType, gamepadIndex, 0, 0);
				if (controllerInfo == null)
				{
					Tracer.TraceWrite("ConfigDataAnalyzer:AnalyzeGamepadShift: Error! ControllerInfo is NULL", false);
					return false;
				}
				foreach (GamepadButtonDescription item in GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS)
				{
					// shiftIndex is zero-based into ShiftXBBindingCollections. For example,
					// shiftIndex 0 reads the first shift collection, and its bindings are
					// processed as layer 1.
					XBBinding xBBinding = bindingCollection.ShiftXBBindingCollections[shiftIndex].TryGetValue(item.Button);
					if (xBBinding == null)
					{
						continue;
					}
					GamepadButtonEnum gamepadButton = xBBinding.GamepadButton;
					// ProcessBinding receives the top-level bindingCollection together with the
					// shift-layer binding.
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
				// Example of slot numbering: with controllerGroupIndex 3 and profiles Keyboard, a
				// type matching no case, then Mouse, the keyboard uses slot 3, slot 4 is consumed
				// unused, and the mouse uses slot 5.
				foreach (ControllerProfileInfo controllerProfileInfo in controllerProfileInfoCollection.ControllerProfileInfos)
				{
					List<ControllerBinding> list;
					// Each handled case assigns list before its break, and the code after the
					// switch relies on that. Only the default branch leaves list unassigned, and
					// it continues instead.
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
						// System and Consumer profiles take only bindings whose scan code falls in
						// their own keyboard category.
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
						// A mouse profile takes only bindings in the digital mouse category, so
						// other mouse bindings do not reach ProcessBinding here.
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
					// Both keyboardIndex and mouseIndex are passed whatever the profile type, and
					// the gamepad index is fixed at 0.
					ControllerInfo controllerInfo = GetControllerInfo(ref controllerInfos, b, controllerProfileInfo.Id, controllerProfileInfo.ControllerType, 0, keyboardIndex, mouseIndex);
					if (controllerInfo == null)
					{
						Tracer.TraceWrite("ConfigDataAnalyzer:AnalyzePeripheral: Error! ControllerInfo is NULL", false);
						return false;
					}
					// The ControllerInfo is resolved before this check, so a profile with no
					// matching bindings still fails the whole call if its ControllerInfo is
					// missing.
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
					// The slot advances after each handled profile just as in the default branch,
					// so every profile takes exactly one slot.
					b++;
				}
				// Also true when the group holds no profiles, or none of a handled type.
				return true;
			}

			/// <summary>
			/// Shift-layer version of AnalyzePeripheral; the same slot counting applies, and layer
			/// numbers are shiftIndex + 1.
			/// </summary>
			private bool AnalyzePeripheralShift(ref ControllerProfileInfoCollection[] controllerInfos, byte controllerGroupIndex, ControllerProfileInfoCollection controllerProfileInfoCollection, MainXBBindingCollection bindingCollection, LicenseData licenseData, int shiftIndex, byte keyboardIndex, byte mouseIndex, bool isClone)
			{
				// Slot counting starts at controllerGroupIndex and follows the same
				// one-slot-per-profile rule as AnalyzePeripheral.
				byte b = controllerGroupIndex;
				foreach (ControllerProfileInfo controllerProfileInfo in controllerProfileInfoCollection.ControllerProfileInfos)
				{
					List<ControllerBinding> list;
					switch (controllerProfileInfo.ControllerType)
					{
						case ControllerTypeEnum.Keyboard:
							if (controllerProfileInfo.IsPS2)
							{
								// Bindings come from shift collection shiftIndex. They pass the
								// same category filter and the same virtual-mapping-or-unmapped
								// filter as in the base layer.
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
					// Resolved with the same arguments as in AnalyzePeripheral; only the layer
					// number passed to ProcessBinding differs.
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
								// The layer number is shiftIndex + 1, matching
								// AnalyzeGamepadShift, so shift 0 is processed as layer 1 and
								// layer 0 stays the base.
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

		}
	}
}
