/*
 * Compiles mask bindings whose conditions span two to four relevant items into macros in the
 * controller profile, working from four-item masks down to two-item masks and compiling each
 * distinct bit mask once. For each mask it maps every condition to source virtual global buttons
 * and attaches jump-to-layer and mapping-lock buttons to the condition. It then does a first
 * compile pass only to learn which activator, start, release and zero-rumble macros exist, adds
 * the jump-to-layer macro, and then compiles each found macro again with tracing and stores it.
 * The ref counters for virtual buttons and macros, the macro list and the feature-need flags are
 * shared with the callers and updated as it goes. It returns false as soon as the macro limit or a
 * size error stops a store.
 */
using JalraLia.NET.Common.Utils;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using reWASDCommon.Properties;
using reWASDCommon.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Managers;
using XBEliteWPF.Resources;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using BelsaZo;

namespace reWASDCommon.MacroCompilers
{
	public static partial class MacroCompiler
	{
		#region Complex Masks

		///// <returns>true if compiled successfully</returns>
		private static bool CompileComplexMasks(ref ControllerProfileInfoCollection[] controllerInfos, ref REWASD_CONTROLLER_PROFILE controllerProfile, ConfigData bindingsCollections,
			ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons,
			Mask.MaskItemCollection maskItemCollection, ConfigDataAnalyzer configDataAnalyzer,
			ref uint macroCounter, int modeIndex, ref bool needMacroFeature,
			ref bool needRapidFireFeature, ref bool needAdvancedMappingFeature, ref uint totalMacroSizeError,
			ref List<byte[]> slotMacroList, ref uint currentMacroIndex, ref bool isCheatsExist, LicenseData licenseData, ref MacroInfo macroInfo, string traceWriteTag = "")
		{
			// Worked out once; it lets each condition below be moved to the second slot when its
			// button is not on the controller in slot 0.
			bool isJoyconPair = IsJoyconPair(ref controllerInfos);
			// modeIndex is -1 for the main layer, so (modeIndex + 1) > 0 picks shift sticks for
			// any modeIndex of 0 or more; for example modeIndex 0 gives the sticks of shift 0 in
			// the enum, while -1 falls back to MainVirtualSticks.
			VirtualSticks vs = ((modeIndex + 1) > 0) ? bindingsCollections.GetShiftVirtualSticks(((ShiftModificatorNum)(modeIndex))) : bindingsCollections.MainVirtualSticks;
			// Bit masks already compiled in this call; a mask whose wrapper Equals one here is
			// skipped. A wrapper is added only at the end of a full compile, so masks that fail
			// validation do not block a later equal mask.
			List<MaskItemBitMaskWrapper> maskItemBitMaskList = new List<MaskItemBitMaskWrapper>();
			// Runs the levels 4, 3 and 2, so masks with more relevant items are compiled first;
			// masks with one or zero relevant items are not handled here.
			for (int maskLevelByControllersCount = 4; maskLevelByControllersCount > 1; maskLevelByControllersCount--)
			{
				// Items without an XBBinding are dropped here, which lets the code below use
				// maskItem.XBBinding without a null check.
				var maskItemsFiltered = maskItemCollection.Where(
					x => x.MaskConditions.RelevantItemsCount == maskLevelByControllersCount && x.MaskConditions.RelevantItemsCount > 1 && x.XBBinding != null);
				foreach (var maskItem in maskItemsFiltered)
				{
					// Invalid conditions are skipped without any trace and without touching the
					// dedup list.
					if (maskItem.IsMaskConditionsValid)
					{
						// The bit mask is recalculated before the wrapper is read, so the dedup
						// comparison uses the current conditions.
						maskItem.MaskConditions.RecalculateBitMask();
						var maskItemBitMaskWrapper = maskItem.MaskConditions.MaskItemBitMaskWrapper;
						if (maskItemBitMaskList.Exists(x => x.Equals(maskItemBitMaskWrapper)))
							continue;

						// One compiler per relevant condition; its position in this list is the
						// slot used in srcVgButtonList and in the parallel lists filled next.
						List<MaskItemConditionCompiler> maskItemConditionCompilers = new MaskItemConditionCompilerCollection(maskItem.MaskConditions).GetRelevantItemsCollection().ToList();
						// Fills controllerTypes and controllerIndexList with one entry per
						// condition, in the same order as maskItemConditionCompilers.
						GetMaskItemConditionsControllerIndexList(ref controllerInfos, ref maskItemConditionCompilers, out List<ControllerTypeEnum> controllerTypes, out List<int> controllerIndexList, true);

						// A mask whose conditions do not fit the resolved controller types and
						// slots is skipped, like an invalid one.
						if (!maskItemConditionCompilers.IsMaskItemConditionsValid(controllerTypes, controllerIndexList))
						{
							continue;
						}

						XBBinding xbBinding = maskItem.XBBinding;

						// The need flags are outputs for the caller and do not stop the compile;
						// the check runs only while turbo is locked and the flag is not yet set,
						// and either a turbo or a toggle flag sets needRapidFireFeature.
						if (!licenseData.IsTurboFeatureUnlocked && !needRapidFireFeature)
						{
							if (xbBinding.IsAnyCompilerTurboFlagPresent)
							{
								needRapidFireFeature = true;
							}
							if (xbBinding.IsAnyCompilerToggleFlagPresent)
							{
								needRapidFireFeature = true;
							}
						}

						// Sets needMacroFeature when a macro sequence needs a licence the user
						// does not have; compilation still goes on.
						if (xbBinding.IsAnyMacroSequenceNeedLicence)
						{
							if (!licenseData.IsMacroFeatureUnlocked)
							{
								needMacroFeature = true;
							}
						}

						// Four entries, one per possible condition, since at most four relevant
						// items reach here; slots with no condition keep 0.
						ushort[] srcVgButtonList = new ushort[4];
						ushort[] srcVgButtonGroupList = new ushort[4];

						// Read once per mask; it decides below whether each source entry gets its
						// high bit.
						bool isZoneOrDirectionsPresent = maskItem.MaskConditions.IsZoneOrDirectionsPresent();

						int index = 0;
						// Kept as the exact initial text so the comparison below can tell whether
						// a " + " separator is needed before the next condition.
						string traceSource = "Source    -> ";
						foreach (var maskItemCondition in maskItemConditionCompilers)
						{
							if (isJoyconPair)
							{
								// Takes the first gamepad type in slot 0; if the condition's
								// button is not on that half, the condition is moved to
								// ControllerSlotEnum.Second and takes the gamepad type found in
								// controllerInfos[1].
								var controllerType = controllerInfos[0].ControllerProfileInfos.Where(controllerProfileInfos => controllerProfileInfos.ControllerType.IsGamepad())
									.Select(controllerProfileInfos => controllerProfileInfos.ControllerType).FirstOrDefault();
								if (controllerType == ControllerTypeEnum.NintendoSwitchJoyConL && !maskItemCondition.GamepadButton.IsJoyConLeftContainsButton() ||
									controllerType == ControllerTypeEnum.NintendoSwitchJoyConR && !maskItemCondition.GamepadButton.IsJoyConRightContainsButton())
								{ 
									controllerIndexList[index] = (int)ControllerSlotEnum.Second; 
									controllerTypes[index] = controllerInfos[1].ControllerProfileInfos.Where(controllerProfileInfos => controllerProfileInfos.ControllerType.IsGamepad())
										.Select(controllerProfileInfos => controllerProfileInfos.ControllerType).FirstOrDefault(); 
								}
							}
							if (traceSource != "Source    -> ")
							{
								traceSource += " + ";
							}
							// First and All both trace as "All"; any other value is read as a bit
							// set over bits 0 to 14, for example 6 (binary 110) traces as "1 2".
							var controllerIndexListString = "All";
							if (controllerIndexList[index] != (int)ControllerSlotEnum.First && controllerIndexList[index] != (int)ControllerSlotEnum.All) //when joy-con compile second
							{
								controllerIndexListString = "";
								for(int i = 0; i < 15; i++)
								{
									if (Convert.ToBoolean(controllerIndexList[index] & (1 << i)))
									{
										if (!string.IsNullOrEmpty(controllerIndexListString))
										{
											controllerIndexListString += " ";
										}
										controllerIndexListString += i;
									}
								}
							}
							VirtualGlobalButton srcActivatorVgButton = null;
							VirtualGlobalButton srcGroup = null;
							if (maskItemCondition.ControllerFamily.IsGamepad())
							{
								//for DS4 or DS touch buttons we should encode as Digital, because MaskChecker key is different
								var isSonyDs4TwoFinger = (controllerTypes[index].IsSonyDS4OrDualSense() && maskItemCondition.ControllerButton.IsGamepad && maskItemCondition.GamepadButton.IsPhysicalTrackPad1Direction());
								// Analog encoding is used when the button, with its tilt mode, has
								// an analog virtual enum, except for the two trackpad cases below
								// that are forced to digital.
								bool isVirtualGlobalAnalog = IsVirtualGlobalAnalogEnumValid(maskItemCondition.GamepadButton, maskItemCondition.IsTiltMode);
								
								if (isSonyDs4TwoFinger || maskItemCondition.GamepadButton.IsAnyPhysicalTrackPadTap())
								{
									isVirtualGlobalAnalog = false;
								}
								// The analog form is keyed by the analog enum on layer modeIndex +
								// 1, the digital form by the button on the layer from
								// GetMappingsLayer; each lookup passes the shared counter by ref,
								// so the order of these calls is the order in which that counter
								// can change.
								srcActivatorVgButton = isVirtualGlobalAnalog ? 
													new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (ushort)(controllerIndexList[index]),
																			GetVirtualGlobalAnalogEnum(maskItemCondition.GamepadButton, maskItemCondition.IsTiltMode),
																			(byte)(modeIndex + 1))) : 
													new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (ushort)(controllerIndexList[index]),
																			new AssociatedControllerButtonCompiler(maskItemCondition.GamepadButton),
																			(byte)GetMappingsLayer((byte)(modeIndex + 1))));
								// An analog activator is its own group; a digital one gets a
								// second button looked up by the same key in the
								// MacroActivatorVgButtonGroups layer.
								srcGroup = isVirtualGlobalAnalog ? srcActivatorVgButton : new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (ushort)(controllerIndexList[index]),
																		new AssociatedControllerButtonCompiler(maskItemCondition.GamepadButton),
																		(byte)MappingsLayers.MacroActivatorVgButtonGroups, false));

								traceSource += $"Gamepad [{controllerTypes[index].GetLetter()} {controllerIndexListString}: {GetGamepadButtonDescriptionForTrace(maskItemCondition.GamepadButton, controllerTypes[index], maskItemCondition.IsTiltMode)}]";
							}
							else if (maskItemCondition.ControllerFamily.IsKeyboardOrMouse())
							{
								// Keyboard and mouse conditions are always digital, keyed by scan
								// code, with the same activator and group pair as digital gamepad
								// buttons.
								srcActivatorVgButton = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (ushort)(controllerIndexList[index]),
																		new AssociatedControllerButtonCompiler(maskItemCondition.KeyScanCode),
																		(byte)GetMappingsLayer((byte)(modeIndex + 1))));
								srcGroup = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, (ushort)(controllerIndexList[index]),
																		new AssociatedControllerButtonCompiler(maskItemCondition.KeyScanCode),
																		(byte)MappingsLayers.MacroActivatorVgButtonGroups, false));

								// Used only for the trace: mouse keys show their service button
								// number and keyboard keys their index, printed as two hex digits.
								int keyIndex = maskItemCondition.KeyScanCode.IsMouse ? (ushort)KeyScanCodes.KeyScanCodeV2.GetMouseServiceButton(maskItemCondition.KeyScanCode) : KeyScanCodes.KeyScanCodeV2.GetIndex(maskItemCondition.KeyScanCode);
								traceSource += $"Peripheral [{controllerTypes[index].GetLetter()} {controllerIndexListString}: {string.Format("0x{0:X2} - {1}]", keyIndex, maskItemCondition.KeyScanCode.Description)}";
							}
							// For example, an activator at index 5 is stored as 6.
							srcVgButtonList[index] = (ushort)(srcActivatorVgButton.GetVirtualGlobalButtonIndex() + 1); //+1 because indexing from 1 for masks
							if (!isZoneOrDirectionsPresent)
							{
								//for zones and joysticks we need to check only mask role button, but need to excecute actual activator button : see CheckIsMaskItemConditionsZoneOrDirectionValid
								srcVgButtonList[index] |= 0x8000;
							}
							// The group button is set when present and the activator otherwise;
							// for digital buttons this is the MacroActivatorVgButtonGroups entry.
							maskItemCondition.VirtualGlobalButton.SetVirtualGlobalButton(srcGroup ?? srcActivatorVgButton);

							//Check layer control for place jumpToShift if layer was activated
							VirtualGlobalButton jumpToLayerExecutedVirtualGlobalButton = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
																			(ushort)(controllerIndexList[index]),
																			new AssociatedControllerButtonCompiler(maskItemCondition.ControllerButton),
																			(byte)(MappingsLayers.JumpToLayerExecuted)));
							// Each of the three jump-to-layer lookups and the lock lookup below is
							// attached to the condition only when the result is valid and digital;
							// otherwise the condition keeps whatever it had.
							if (jumpToLayerExecutedVirtualGlobalButton.IsValid() && jumpToLayerExecutedVirtualGlobalButton.IsGlobalDigital)
							{
								maskItemCondition.VirtualGlobalButton.SetJumpToLayerExecutedVirtualGlobalDigitalButton(jumpToLayerExecutedVirtualGlobalButton.VirtualGlobalDigitalButton);
							}
							VirtualGlobalButton jumpToLayerExecutedDoubleActivatorVirtualGlobalButton = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
																			(ushort)(controllerIndexList[index]),
																			new AssociatedControllerButtonCompiler(maskItemCondition.ControllerButton),
																			(byte)(MappingsLayers.JumpToLayerExecutedDoubleActivator)));
							if (jumpToLayerExecutedDoubleActivatorVirtualGlobalButton.IsValid() && jumpToLayerExecutedDoubleActivatorVirtualGlobalButton.IsGlobalDigital)
							{
								maskItemCondition.VirtualGlobalButton.SetJumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton(jumpToLayerExecutedDoubleActivatorVirtualGlobalButton.VirtualGlobalDigitalButton);
							}
							VirtualGlobalButton jumpToLayerExecutedTripleActivatorVirtualGlobalButton = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
																			(ushort)(controllerIndexList[index]),
																			new AssociatedControllerButtonCompiler(maskItemCondition.ControllerButton),
																			(byte)(MappingsLayers.JumpToLayerExecutedTripleActivator)));
							if (jumpToLayerExecutedTripleActivatorVirtualGlobalButton.IsValid() && jumpToLayerExecutedTripleActivatorVirtualGlobalButton.IsGlobalDigital)
							{
								maskItemCondition.VirtualGlobalButton.SetJumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton(jumpToLayerExecutedTripleActivatorVirtualGlobalButton.VirtualGlobalDigitalButton);
							}
							VirtualGlobalButton jumpToLayerExecutedSingleToggleActivatorVirtualGlobalButton = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
																			(ushort)(controllerIndexList[index]),
																			new AssociatedControllerButtonCompiler(maskItemCondition.ControllerButton),
																			(byte)(MappingsLayers.JumpToLayerExecutedSingleToggleActivator)));
							if (jumpToLayerExecutedSingleToggleActivatorVirtualGlobalButton.IsValid() && jumpToLayerExecutedSingleToggleActivatorVirtualGlobalButton.IsGlobalDigital)
							{
								maskItemCondition.VirtualGlobalButton.SetJumpToLayerExecutedSingleToggleActivatorVirtualGlobalDigitalButton(jumpToLayerExecutedSingleToggleActivatorVirtualGlobalButton.VirtualGlobalDigitalButton);
							}
							// The lock button comes from the lock layer of the current mode, found
							// through GetMappingsLockLayer(modeIndex + 1).
							VirtualGlobalButton mappingLockVirtualGlobalButton = new VirtualGlobalButton(virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex,
																			(ushort)(controllerIndexList[index]),
																			new AssociatedControllerButtonCompiler(maskItemCondition.ControllerButton),
																			(byte)GetMappingsLockLayer((byte)(modeIndex + 1))));
							if (mappingLockVirtualGlobalButton.IsValid() && mappingLockVirtualGlobalButton.IsGlobalDigital)
							{
								maskItemCondition.VirtualGlobalButton.SetMappingLockVirtualGlobalDigitalButton(mappingLockVirtualGlobalButton.VirtualGlobalDigitalButton);
							}
							// Advances the slot shared by the four source entries and the parallel
							// controller lists.
							index++;
						}
						traceSource += "  ";
						// Defaults are used unless a sub-config exists for the family of the first
						// condition.
						KeyboardData keyboardData = new KeyboardData();
						MouseData mouseData = new MouseData();
						// Only the first condition picks the sub-config, so for a mask mixing
						// families the first condition's family and index decide the repeat and
						// mouse settings.
						if (maskItemConditionCompilers.Count > 0)
						{
							var controllerFamily = maskItemConditionCompilers[0].ControllerFamily;
							var controllerFamilyIndex = maskItemConditionCompilers[0].ControllerFamilyIndex;
							MainXBBindingCollection subConfigMainXBBindingCollection = null;
							// A family other than these three leaves the sub-config null and the
							// defaults in place.
							switch (controllerFamily)
							{
								case ControllerFamily.Gamepad:
									if (bindingsCollections.IsSubConfigGamepadExist(controllerFamilyIndex))
									{
										subConfigMainXBBindingCollection = bindingsCollections.FindSubConfigGamepad(controllerFamilyIndex, false)?.MainXBBindingCollection;
									}
									break;
								case ControllerFamily.Keyboard:
									if (bindingsCollections.IsSubConfigKeyboardExist(controllerFamilyIndex))
									{
										subConfigMainXBBindingCollection = bindingsCollections.FindSubConfigKeyboard(controllerFamilyIndex, false)?.MainXBBindingCollection;
									}
									break;
								case ControllerFamily.Mouse:
									if (bindingsCollections.IsSubConfigMouseExist(controllerFamilyIndex))
									{
										subConfigMainXBBindingCollection = bindingsCollections.FindSubConfigMouse(controllerFamilyIndex, false)?.MainXBBindingCollection;
									}
									break;
							}
							if (subConfigMainXBBindingCollection != null)
							{
								keyboardData.VirtualKeyboardRepeatRate = subConfigMainXBBindingCollection.VirtualKeyboardRepeatRate;
								keyboardData.VirtualKeyboardRepeatValueInMs = subConfigMainXBBindingCollection.VirtualKeyboardRepeatValue;
							}

							if (subConfigMainXBBindingCollection != null)
							{
								mouseData.MouseSensitivity = subConfigMainXBBindingCollection.MouseSensitivity;
								mouseData.MouseDeflection = subConfigMainXBBindingCollection.MouseDeflection;
								mouseData.MouseAcceleration = subConfigMainXBBindingCollection.MouseAcceleration;
								mouseData.WheelDeflection = subConfigMainXBBindingCollection.WheelDeflection;
							}
						}
						// Always false here; it is passed unchanged to every compile call below.
						bool isFinalArmedJumpToLayer = false;
						// Label for the trace; for example modeIndex 1 gives "[Shift 2]" and
						// modeIndex -1 gives "[Main   ]".
						string traceTarget = (modeIndex + 1) == 0 ? "    Activator  [masks]                [Main   ]  " : $"    Activator  [masks]                [Shift {modeIndex + 1}]  ";
						// Deflection limits of the current layer, passed to every activator
						// compile.
						MaxDeflectionData maskMaxDeflectionData = MaskGenerateMaxDeflections(bindingsCollections, (byte)(modeIndex + 1));
						// True when any condition's controller type passes IsXboxEliteOrOne;
						// passed to each compile call.
						bool isControllerHasOutputMacroCount = controllerTypes.Any(x => x.IsXboxEliteOrOne());
						// These four results of the first pass decide which macros are stored and
						// how their fired-event flags are set; the two bytes are only ever 0 or 1.
						bool isByMacroCompiled = false;
						bool isZeroRumbleCompiled = false;
						byte finalArmedMacroStartPressedComplexMaskMst = 0;
						byte finalArmedMacroStopPressedComplexMaskMst = 0;
						// Jump-to-layer is left out here and compiled on its own below, ahead of
						// the other macros.
						bool isActivatorsInCompile = xbBinding.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer;
						bool isJumpToLayerInCompile = xbBinding.IsAnyActivatorJumpToLayerPresent;
						// First pass: compiles with empty trace text and stores nothing, only
						// recording which macros give press bytes while macroCounter is below
						// 2048; the flags of each stored macro depend on which later macros exist,
						// so all must be known first.
						if (isActivatorsInCompile)
						{
							if (xbBinding.IsFirstFourActivatorVirtualMappingPresentSkipJumpToLayer)
							{
								if (xbBinding.MacroCompilerButtonBinding.CompileActivators(ref controllerProfile, ref maskItemConditionCompilers, ref controllerTypes, ref controllerIndexList,
									false, isControllerHasOutputMacroCount, isJoyconPair, ref isCheatsExist, licenseData, mouseData, keyboardData, maskMaxDeflectionData, vs,
									ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, false, true, false, isFinalArmedJumpToLayer,
									(byte)(modeIndex + 1), "", "") && 
									xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull && macroCounter < 2048)
								{
									isByMacroCompiled = true;
								}
							}
							if (xbBinding.IsStartActivatorVirtualMappingPresentSkipJumpToLayer)
							{
								if (xbBinding.MacroCompilerButtonBinding.CompileStartActivator(ref controllerProfile, false, ref maskItemConditionCompilers, ref controllerTypes, ref controllerIndexList, false, isControllerHasOutputMacroCount,
									isJoyconPair, ref isCheatsExist, licenseData, mouseData, keyboardData, maskMaxDeflectionData, ref vs,
									ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, false, true, false, isFinalArmedJumpToLayer,
									(byte)(modeIndex + 1), "", "") && 
									xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull && macroCounter < 2048)
								{
									finalArmedMacroStartPressedComplexMaskMst = 1;
								}
							}
							if (xbBinding.IsReleaseActivatorVirtualMappingPresentSkipJumpToLayer)
							{
								if (xbBinding.MacroCompilerButtonBinding.CompileReleaseActivator(ref controllerProfile, false, ref maskItemConditionCompilers, ref controllerTypes, ref controllerIndexList, false, isControllerHasOutputMacroCount,
									isJoyconPair, ref isCheatsExist, licenseData, mouseData, keyboardData, maskMaxDeflectionData, ref vs,
									ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, false, true, false, isFinalArmedJumpToLayer,
									(byte)(modeIndex + 1), "", "") && 
									xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull && macroCounter < 2048)
								{
									finalArmedMacroStopPressedComplexMaskMst = 1;
								}
							}
						}
						// Zero rumble is checked whenever the single activator is rumble, apart
						// from the activator flags above.
						if (xbBinding.SingleActivator.IsRumble)
						{
							if (xbBinding.MacroCompilerButtonBinding.CompileZeroRumble(ref controllerProfile, ref maskItemConditionCompilers, ref controllerTypes, ref controllerIndexList,
									 isControllerHasOutputMacroCount, vs,
									ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, licenseData.IsTurboFeatureUnlocked, licenseData.IsToggleFeatureUnlocked,
									isFinalArmedJumpToLayer,
									(byte)(modeIndex + 1), "", "") && 
									xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull && macroCounter < 2048)
							{
								isZeroRumbleCompiled = true;
							}
						}
						// True when any of the four macros was found; it sets flag 16 on the
						// jump-to-layer macro.
						bool isMacroCompiled = isByMacroCompiled | finalArmedMacroStartPressedComplexMaskMst == 1 | finalArmedMacroStopPressedComplexMaskMst == 1 | isZeroRumbleCompiled;
						// The jump-to-layer macro is compiled and stored before all others, with
						// trace "skip" and feature flags 0.
						if (isJumpToLayerInCompile && xbBinding.MacroCompilerButtonBinding.CompileJumpToLayer(ref controllerProfile, ref maskItemConditionCompilers, ref controllerTypes, ref controllerIndexList,
										isControllerHasOutputMacroCount,
										licenseData, vs,
										ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, true, false,
										isFinalArmedJumpToLayer, 
										(byte)(modeIndex + 1), "", "") && 
										xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
						{
							// 2048 is the limit the trace names as the maximum macro count;
							// returning false ends the whole call, and macros already stored for
							// earlier masks stay in the list.
							if (macroCounter >= 2048)
							{
								Tracer.TraceWrite($"CompileComplexMasks: macro counter >= REWASD_MAX_MACROS");
								return false;
							}
							byte finalFiredEventFlags = 0;
							if (isMacroCompiled)
							{
								finalFiredEventFlags |= 16;
							}
							if (!AddMacrosToList(ref controllerProfile, ref macroCounter, modeIndex + 1, ref xbBinding, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
										srcVgButtonList, srcVgButtonGroupList,
										178, (byte)(Constants.ShortcutPressTimeInMs / 10),
										finalFiredEventFlags, 0, false, true, false, false, false, "skip"))
							{
								Tracer.TraceWrite($"CompileComplexMasks: TotalMacroSizeError!");
								return false;
							}
						}
						// Second pass: each found macro is compiled again, this time with trace
						// text, right before it is stored; press bytes are read back from the same
						// MacroCompilerButtonBinding after every compile call, so each compile
						// must come just before its own store.
						if (isByMacroCompiled | finalArmedMacroStartPressedComplexMaskMst == 1 | finalArmedMacroStopPressedComplexMaskMst == 1)
						{
							if (isByMacroCompiled)
							{
								if (xbBinding.MacroCompilerButtonBinding.CompileActivators(ref controllerProfile, ref maskItemConditionCompilers, ref controllerTypes, ref controllerIndexList,
									false, isControllerHasOutputMacroCount, isJoyconPair, ref isCheatsExist, licenseData, mouseData, keyboardData, maskMaxDeflectionData, vs,
									ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, false, true, false, isFinalArmedJumpToLayer,
									(byte)(modeIndex + 1), traceWriteTag, traceTarget + traceSource) && 
									xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
								{
									if (macroCounter >= 2048)
									{
										Tracer.TraceWrite($"CompileComplexMasks: macro counter >= REWASD_MAX_MACROS");
										return false;
									}
									// When the release bytes are non-empty and
									// IsMacroStopPressMacroResetAndRet holds, they are replaced by
									// the fixed four-byte sequence before storing.
									if (xbBinding.MacroCompilerButtonBinding.CompiledReleaseMacroBytes != null && xbBinding.MacroCompilerButtonBinding.CompiledReleaseMacroBytes.Length > 0 &&
										xbBinding.MacroCompilerButtonBinding.IsMacroStopPressMacroResetAndRet())
									{
										byte[] macroReset = { 20, 20, 0, 4 };
										xbBinding.MacroCompilerButtonBinding.ReplaceReleaseMacroBytes(macroReset);
									}
									// A binding with FeatureFlags 0 is stored with 32 instead.
									uint finalFeatureFlags = xbBinding.FeatureFlags != 0 ? (uint)xbBinding.FeatureFlags : 32;
									byte finalFiredEventFlags = 0;
									// Flag 16 is set exactly when a macro later in the order
									// activators, start, release, rumble was found in the first
									// pass; jump-to-layer above sets it when any of them was found
									// and rumble, stored last, gets 0.
									if (finalArmedMacroStartPressedComplexMaskMst == 1 | finalArmedMacroStopPressedComplexMaskMst == 1 | isZeroRumbleCompiled)
									{
										finalFiredEventFlags |= 16;
									}
									// All five trailing booleans are false for the activator
									// macro; the start macro sets the fourth, jump-to-layer the
									// second and zero rumble the first.
									if (!AddMacrosToList(ref controllerProfile, ref macroCounter, modeIndex + 1, ref xbBinding, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
										srcVgButtonList, srcVgButtonGroupList,
										178, (byte)(Constants.ShortcutPressTimeInMs / 10),
										finalFiredEventFlags, finalFeatureFlags, false, false, false, false, false, traceSource + "(Activator)"))
									{
										Tracer.TraceWrite($"CompileComplexMasks: TotalMacroSizeError!");
										return false;
									}
								}
							}
							if (finalArmedMacroStartPressedComplexMaskMst == 1)
							{
								if (xbBinding.MacroCompilerButtonBinding.CompileStartActivator(ref controllerProfile, false, ref maskItemConditionCompilers, ref controllerTypes, ref controllerIndexList,
									false, isControllerHasOutputMacroCount, isJoyconPair, ref isCheatsExist, licenseData, mouseData, keyboardData, maskMaxDeflectionData, ref vs,
									ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, false, true, false, isFinalArmedJumpToLayer,
									(byte)(modeIndex + 1), traceWriteTag, traceTarget + traceSource) && 
									xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
								{
									if (macroCounter >= 2048)
									{
										Tracer.TraceWrite($"CompileComplexMasks: macro counter >= REWASD_MAX_MACROS");
										return false;
									}
									if (xbBinding.MacroCompilerButtonBinding.CompiledReleaseMacroBytes != null && xbBinding.MacroCompilerButtonBinding.CompiledReleaseMacroBytes.Length > 0 &&
										xbBinding.MacroCompilerButtonBinding.IsMacroStopPressMacroResetAndRet())
									{
										byte[] macroReset = { 20, 20, 0, 4 };
										xbBinding.MacroCompilerButtonBinding.ReplaceReleaseMacroBytes(macroReset);
									}
									uint finalFeatureFlags = xbBinding.FeatureFlags != 0 ? (uint)xbBinding.FeatureFlags : 32;
									byte finalFiredEventFlags = 0;
									// Only the release and rumble macros follow the start macro,
									// so only they set flag 16 here.
									if (finalArmedMacroStopPressedComplexMaskMst == 1 | isZeroRumbleCompiled)
									{
										finalFiredEventFlags |= 16;
									}
									// The fourth trailing boolean is true only for the
									// start-activator macro.
									if (!AddMacrosToList(ref controllerProfile, ref macroCounter, modeIndex + 1, ref xbBinding, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
										srcVgButtonList, srcVgButtonGroupList,
										178, (byte)(Constants.ShortcutPressTimeInMs / 10),
										finalFiredEventFlags, finalFeatureFlags, false, false, false, true, false, traceSource + "(Activator)"))
									{
										Tracer.TraceWrite($"CompileComplexMasks: TotalMacroSizeError!");
										return false;
									}
								}
							}
							if (finalArmedMacroStopPressedComplexMaskMst == 1)
							{
								if (xbBinding.MacroCompilerButtonBinding.CompileReleaseActivator(ref controllerProfile, false, ref maskItemConditionCompilers, ref controllerTypes, ref controllerIndexList,
									false, isControllerHasOutputMacroCount, isJoyconPair, ref isCheatsExist, licenseData, mouseData, keyboardData, maskMaxDeflectionData, ref vs,
									ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, false, true, false, isFinalArmedJumpToLayer,
									(byte)(modeIndex + 1), traceWriteTag, traceTarget + traceSource) && 
									xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
								{
									if (macroCounter >= 2048)
									{
										Tracer.TraceWrite($"CompileComplexMasks: macro counter >= REWASD_MAX_MACROS");
										return false;
									}
									uint finalFeatureFlags = xbBinding.FeatureFlags != 0 ? (uint)xbBinding.FeatureFlags : 32;
									byte finalFiredEventFlags = 0;
									// Only the rumble macro follows the release macro, so only it
									// sets flag 16.
									if (isZeroRumbleCompiled)
									{
										finalFiredEventFlags |= 16;
									}
									// The release macro is stored through AddCustomMacrosToList,
									// which takes the four source and group pairs one by one and a
									// one-byte destination list instead of the binding.
									byte[] dstVgButtonList = new byte[1];
									var macroBinding = xbBinding.MacroCompilerButtonBinding.CompiledPressMacroBytes;
									if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, modeIndex + 1, ref dstVgButtonList, ref macroBinding, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
												srcVgButtonList[0], srcVgButtonGroupList[0], srcVgButtonList[1], srcVgButtonGroupList[1],
												srcVgButtonList[2], srcVgButtonGroupList[2], srcVgButtonList[3], srcVgButtonGroupList[3],
												178, (byte)(Constants.ShortcutPressTimeInMs / 10),
												finalFiredEventFlags, finalFeatureFlags, false, traceSource + "(Activator)"))
									{
										Tracer.TraceWrite($"CompileComplexMasks: error! TotalMacroSizeError!");
										return false;
									}
									// Only in the main layer (modeIndex -1) it records
									// macroCounter - 1, for example 9 when the counter reads 10
									// after the add.
									if (modeIndex + 1 == 0)
									{
										xbBinding.MacroCompilerButtonBinding.MacroCounterReleaseActivator = (int)macroCounter - 1;
									}
								}
							}
						}
						// The rumble macro is stored last, with fired-event and feature flags 0,
						// the first trailing boolean set and trace "skip".
						if (isZeroRumbleCompiled)
						{
							if (xbBinding.MacroCompilerButtonBinding.CompileZeroRumble(ref controllerProfile, ref maskItemConditionCompilers, ref controllerTypes, ref controllerIndexList,
											 isControllerHasOutputMacroCount, vs,
											ref needMacroFeature, ref needRapidFireFeature, ref needAdvancedMappingFeature, licenseData.IsTurboFeatureUnlocked, licenseData.IsToggleFeatureUnlocked,
											isFinalArmedJumpToLayer,
											(byte)(modeIndex + 1), "", "") && 
											xbBinding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull)
							{
								if (macroCounter >= 2048)
								{
									Tracer.TraceWrite($"CompileComplexMasks: macro counter >= REWASD_MAX_MACROS");
									return false;
								}
								byte finalFiredEventFlags = 0;
								if (!AddMacrosToList(ref controllerProfile, ref macroCounter, modeIndex + 1, ref xbBinding, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError,
										srcVgButtonList, srcVgButtonGroupList,
										178, (byte)(Constants.ShortcutPressTimeInMs / 10),
										finalFiredEventFlags, 0, true, false, false, false, false, "skip"))
								{
									Tracer.TraceWrite($"CompileComplexMasks: TotalMacroSizeError!");
									return false;
								}
							}
						}
						// Macro info is filled in after all macros for this mask have been stored.
						XBUtils.PopulateMacroInfo(ref macroInfo, xbBinding);
						// Marks this bit mask as done, so later equal masks at this or a lower
						// level are skipped.
						maskItemBitMaskList.Add(maskItemBitMaskWrapper);
					}
				}
			}
			// Also true when no mask matched any level, since then nothing was stored.
			return true;
		}

		#endregion Complex Masks
	}
}
