/*
 * Walks a controller configuration to prepare two things for the kernel remap tables: per-button
 * mask flags and per-device virtual global buttons. AnalyzeComplexMasks scans multi-button mask
 * bindings from the largest to the smallest group. For each controller slot a button maps to, it
 * marks the matching digital button as taking part in a mask with virtual mapping or jump-to-layer
 * activators for one mode. The shift entry points check the mode index, pick that mode's mask
 * collection and pass it to the same analysis. CompileVirtualGlobalButtons walks controllers in
 * order, giving each a slot index and a gamepad, keyboard or mouse sub-config; it then runs
 * hiding, hardware mapping and the virtual global button compilers, and stops with false at the
 * first failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.DataModels;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Services.Interfaces;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;

namespace reWASDCommon.MacroCompilers
{
    // Master MacroCompiler class which holds the general purpose methods
    public static partial class MacroCompiler
    {
        public partial class ConfigDataAnalyzer
        {
            /// <summary>
            /// Returns false only when a controller slot cannot be resolved for a mask button;
            /// otherwise it returns true after every qualifying mask has been visited, including
            /// when no mask qualifies. controllerInfos is passed by ref so the helpers it calls can
            /// work on the same array.
            /// </summary>
            private bool AnalyzeComplexMasks(ref ControllerProfileInfoCollection[] controllerInfos,
                MaskItemCollection maskItemCollection,
                int modeIndex,
                List<REWASD_CONTROLLER_INFO> fullControllersList = null)
            {
                // When a Joy-Con pair is detected, later steps may send a button to the second
                // Joy-Con's slot if the first cannot produce it.
                bool needJoyconPairing = IsJoyconPair(ref controllerInfos);
                // Indexed by slot number below, so entry n is the id passed for bit n of a slot
                // bitmask.
                ulong[] controllerIds = controllerInfos.GetControllerIds(false, fullControllersList);

                // Multiple choice bitmask

                List<MaskItemBitMaskWrapper> alreadyParsedMasks = new List<MaskItemBitMaskWrapper> ();

                // Visits masks of four relevant items first, then three, then two. Combined with
                // the duplicate check below, a larger group registers its bitmask before any
                // smaller group reaches the same check.
                for (int priority = 4; priority > 1; priority--)
                {
                    // Only masks with a binding attached are analysed, and single-item masks are
                    // never included.
                    foreach (MaskItem mainMaskItem in maskItemCollection.Where(x => x.MaskConditions.RelevantItemsCount == priority && x.MaskConditions.RelevantItemsCount > 1 && x.XBBinding != null))
                    {
                        if (mainMaskItem.IsMaskConditionsValid)
                        {
                            // The bitmask is rebuilt before its wrapper is read, so the duplicate
                            // comparison uses the current conditions and not a stale value.
                            mainMaskItem.MaskConditions.RecalculateBitMask();
                            MaskItemBitMaskWrapper mainMaskItemBitMaskWrapper = mainMaskItem.MaskConditions.MaskItemBitMaskWrapper;

                            // Skips a mask whose bitmask wrapper equals one already handled, so
                            // two masks on the same button combination set the per-button flags
                            // only once.
                            if (!alreadyParsedMasks.Exists(x => x.Equals(mainMaskItemBitMaskWrapper, false)))
                            {
                                MaskItemConditionCompilerCollection buttonItemCollection =
                                    new MaskItemConditionCompilerCollection(mainMaskItem.MaskConditions);
                                List<MaskItemConditionCompiler> buttonItems = buttonItemCollection.GetRelevantItemsCollection().ToList();

                                // Produces two lists aligned with buttonItems by position: the
                                // controller type for each item and a slot bitmask (flgIndexList)
                                // saying which controller slots the item belongs to.
                                GetMaskItemConditionsControllerIndexList(ref controllerInfos, ref buttonItems, out List<ControllerTypeEnum>? controllerTypeEnumList, out List<int>? flgIndexList, true);

                                // If the conditions fail validation, the mask is not added to
                                // alreadyParsedMasks, so a later mask with the same bitmask still
                                // gets its own attempt.
                                if (XBUtils.IsMaskItemConditionsValid (buttonItems, controllerTypeEnumList, flgIndexList))
                                {
                                    XBBinding bindingGroupComplex = mainMaskItem.XBBinding;

                                    // Position into controllerTypeEnumList and flgIndexList; it
                                    // moves forward once per button item, ignored or not, so the
                                    // three lists stay aligned.
                                    int controllerTypeEnumIndex = 0;
                                    foreach (MaskItemConditionCompiler buttonItem in buttonItems)
                                    {
                                        bool ignoredButton = false;

                                        if (buttonItem.ControllerFamily.IsGamepad())
                                        {
                                            // Gamepad buttons that count as valid virtual global
                                            // analog values, with tilt mode taken into account,
                                            // start out ignored and get no mask flags.
                                            ignoredButton = IsVirtualGlobalAnalogEnumValid(buttonItem.GamepadButton, buttonItem.IsTiltMode);

                                            // Clears the ignore flag for physical trackpad-1
                                            // directions on controllers with a Sony-style or
                                            // engine touchpad, and for any physical trackpad tap.
                                            // Either kind of button is then analysed like a normal
                                            // button.
                                            if ((controllerTypeEnumList[controllerTypeEnumIndex].IsGamepadWithSonyTouchpad() || controllerTypeEnumList[controllerTypeEnumIndex].IsEngineControllerWithTouchpad()) && buttonItem.ControllerFamily.IsGamepad() && buttonItem.GamepadButton.IsPhysicalTrackPad1Direction() || buttonItem.GamepadButton.IsAnyPhysicalTrackPadTap())
                                                ignoredButton = false;
                                        }

                                        if (!ignoredButton)
                                        {
                                            if (needJoyconPairing)
                                            {
                                                // Type of the first gamepad-type profile in
                                                // collection 0, taken as the first Joy-Con of the
                                                // pair; it is the enum default if there is none.
                                                ControllerTypeEnum joyconType = controllerInfos[0].ControllerProfileInfos.Where(controllerProfileInfos => controllerProfileInfos.ControllerType.IsGamepad ()).Select(controllerProfileInfos => controllerProfileInfos.ControllerType).FirstOrDefault();
                                                // Checks whether the first Joy-Con lacks this
                                                // button: a left Joy-Con without it, or a right
                                                // Joy-Con without it.
                                                if ((joyconType == ControllerTypeEnum.NintendoSwitchJoyConL && !buttonItem.GamepadButton.IsJoyConLeftContainsButton()) ||
                                                    (joyconType == ControllerTypeEnum.NintendoSwitchJoyConR && !buttonItem.GamepadButton.IsJoyConRightContainsButton()))
                                                {
                                                    // Bitmask value 2 has only bit 1 set, so the button
                                                    // goes to slot 1, the second Joy-Con. The type entry
                                                    // is switched to match, so the slot loop and
                                                    // GetControllerInfo see the second device.
                                                    flgIndexList[controllerTypeEnumIndex] = 2;

                                                    // 0 = Left Joy-Con; 1 = Right Joy-Con
                                                    controllerTypeEnumList[controllerTypeEnumIndex] = controllerInfos[1].ControllerProfileInfos.Where(controllerProfileInfos => controllerProfileInfos.ControllerType.IsGamepad()).Select(controllerProfileInfos => controllerProfileInfos.ControllerType).FirstOrDefault();
                                                }
                                            }

                                            // A bitmask of 0 selects no slot. The value
                                            // Int16.MaxValue, which has all 15 low bits set, is
                                            // also skipped here.
                                            if (flgIndexList[controllerTypeEnumIndex] != 0 && flgIndexList[controllerTypeEnumIndex] != Int16.MaxValue)
                                            {
                                                // Each set bit n of the slot bitmask names
                                                // controller slot n. Example: a bitmask of 5 (binary
                                                // 101) visits slots 0 and 2, and uses
                                                // controllerIds[0] and controllerIds[2].
                                                for (int flgIndex = 0; flgIndex < 15; flgIndex++)
                                                {
                                                    if (Convert.ToBoolean(flgIndexList[controllerTypeEnumIndex] & (0x1 << flgIndex)))
                                                    {
                                                        // Without Joy-Con pairing this always passes. With
                                                        // pairing, the button must exist on the Joy-Con type
                                                        // now assigned to this item, so a left-only button
                                                        // is not set on a right Joy-Con.
                                                        if (ignoredButton || !needJoyconPairing || ((controllerTypeEnumList[controllerTypeEnumIndex] != ControllerTypeEnum.NintendoSwitchJoyConL || buttonItem.GamepadButton.IsJoyConLeftContainsButton()) && (controllerTypeEnumList[controllerTypeEnumIndex] != ControllerTypeEnum.NintendoSwitchJoyConR || buttonItem.GamepadButton.IsJoyConRightContainsButton())))
                                                        {
                                                            ControllerInfo? controllerInfo;
                                                            // The item's family index goes only into the
                                                            // parameter for its own family (gamepad, keyboard or
                                                            // mouse), and the other two get 0.
                                                            controllerInfo = GetControllerInfo(ref controllerInfos, (byte)flgIndex, controllerIds[flgIndex], controllerTypeEnumList[controllerTypeEnumIndex], buttonItem.ControllerFamily.IsGamepad() ? buttonItem.ControllerFamilyIndex : (byte)0, buttonItem.ControllerFamily.IsKeyboard() ? buttonItem.ControllerFamilyIndex : (byte)0, buttonItem.ControllerFamily.IsMouse() ? buttonItem.ControllerFamilyIndex : (byte)0);
                                                            if (controllerInfo == null)
                                                            {
                                                                Tracer.TraceWrite("ConfigDataAnalyzer:AnalyzePeripheral: Error! ControllerInfo is NULL");
                                                                // Aborts the whole analysis. Flags already written
                                                                // for earlier buttons or masks stay in place.
                                                                return false;
                                                            }

                                                            // Makes sure a digital button entry exists for this
                                                            // button, because the Find below expects to get one
                                                            // back.
                                                            controllerInfo.InitDigitalButton(new
                                                                AssociatedControllerButtonCompiler(buttonItem
                                                                    .ControllerButton));

                                                            // Matches the entry on both gamepad button and key
                                                            // scan code, so keyboard keys and gamepad buttons
                                                            // with the same enum value stay apart.
                                                            ConfigDataDigitalButtonInfo digitalButtonInfo =
                                                                controllerInfo.DigitalButtonInfoList.Find(x =>
                                                                    x.ControllerButton.GamepadButton ==
                                                                    buttonItem.ControllerButton.GamepadButton &&
                                                                    x.ControllerButton.KeyScanCode ==
                                                                    buttonItem.ControllerButton.KeyScanCode);

                                                            // Flags are stored per mode index, so the base mode
                                                            // and each shift mode keep their own values on the
                                                            // same button.
                                                            digitalButtonInfo.MaskVirtualMappingPresent[modeIndex] = bindingGroupComplex.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer;
                                                            digitalButtonInfo.MaskJumpToLayerPresent[modeIndex] = bindingGroupComplex.IsAnyActivatorJumpToLayerPresent;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        controllerTypeEnumIndex++;
                                    }

                                    // Recorded only after all items are processed, so a mask that
                                    // fails validation never blocks a later one with the same
                                    // bitmask.
                                    alreadyParsedMasks.Add(mainMaskItemBitMaskWrapper);
                                }
                            }
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// Forwards to AnalyzeComplexMasks with a shift mode's mask collection, and returns its
            /// result unchanged.
            /// </summary>
            private bool AnalyzeComplexMasksShiftInternal(ref ControllerProfileInfoCollection[] controllerInfos,
                MaskItemCollection shiftMaskItemCollection,
                int modeIndex,
                List<REWASD_CONTROLLER_INFO> fullControllersList = null)
            {
                return AnalyzeComplexMasks(ref controllerInfos, shiftMaskItemCollection, modeIndex, fullControllersList);
            }

            /// <summary>
            /// Analyses the mask bindings of one shift mode. Returns false when the mode index is
            /// out of range or when the shared analysis fails.
            /// </summary>
            private bool AnalyzeComplexMasksShift(ref ControllerProfileInfoCollection[] controllerInfos,
                ConfigData configData,
                int modeIndex,
                List<REWASD_CONTROLLER_INFO> fullControllersList = null)
            {
                // Only shift modes 1 through 19 are accepted; index 0 and anything above 19 are
                // rejected before AdditionalData is indexed.
                if (modeIndex < 1 || modeIndex > 19)
                {
                    Tracer.TraceWrite("CompileComplexMasksShift: invalid shift index");
                    return false;
                }

                // The same modeIndex that selects the collection is later used as the per-mode
                // index into MaskVirtualMappingPresent and MaskJumpToLayerPresent.
                MaskItemCollection maskItemCollection = configData.AdditionalData[modeIndex].MaskBindingCollection;
                
                return AnalyzeComplexMasksShiftInternal(ref controllerInfos,
                    maskItemCollection,
                    modeIndex,
                    fullControllersList);
            }

            /// <summary>
            /// Compiles hardware mapping and virtual global buttons for each controller in order.
            /// Returns false at the first failing sub-compiler and true otherwise, including when
            /// controllerInfos is null or empty. The many ref parameters are running totals and
            /// tables shared with the called compilers, so the order of controllers affects indices
            /// such as currentVirtualGlobalButtonIndex and currentMacroIndex.
            /// </summary>
            public bool CompileVirtualGlobalButtons(
                ref JALRALIA_KERNEL_REMAP[,] remap,
                ref REWASD_CONTROLLER_PROFILE controllerProfile,
                ConfigData configData,
                ControllerProfileInfoCollection[] controllerInfos,
                ref uint currentVirtualGlobalButtonIndex,
                ref VirtualGlobalButtons virtualGlobalButtons,
                ref RadialMenuVirtualGlobalButtons radialMenuVirtualGlobalButtons,
                IUserSettingsService userSettingsService,
                LicenseData licenseData,
                ref bool needAdvancedMappingFeature,
                ref bool skippedAdvancedMapping,
                ref bool hwMappingWithoutUnmappingPresent,
                ref bool unmappingPresent,
                ref UInt32 macroCounter,
                ref UInt32 totalMacroSizeError,
                ref List<byte[]> slotMacroList,
                ref UInt32 currentMacroIndex,
                bool virtualGamepadMapping,
                bool hideOriginalGamepad,
                bool exclusiveHideXboxOrEliteGamepad,
                string traceWriteTag,
                List<REWASD_CONTROLLER_INFO> fullControllersList = null,
                List<Tuple<ulong, SimpleDeviceInfo>> simpleDeviceInfoList = null
                )
            {
                // Slot index into remap and the hidden-controller mask. Gamepads, built-in devices
                // and keyboard or mouse entries all take positions from it in the order they are
                // met.
                byte controllerTypeEnumIndex = 0;
                // Next sub-config to use for each family. These move forward only when a device of
                // that family is actually compiled.
                byte subConfigGamepadIndex = 0;
                byte subConfigKeyboardIndex = 0;
                byte subConfigMouseIndex = 0;

                // Once set in this call, it stays true and is passed as true to
                // PrepareGamepadHardwareProfileMap for each later gamepad as well.
                bool unmapGamepadInputBehind = false;
                int layerTotal = configData.LayersCount;
                
                if (controllerInfos != null && controllerInfos.Length > 0)
                {
                    foreach (var controllerInfo in controllerInfos)
                    {
                        // Only slots 0 through 14 are processed, which matches the 15 bits of a
                        // slot bitmask; any further controllers are left out.
                        if (controllerTypeEnumIndex >= 15)
                        {
                            break;
                        }
                        if (controllerInfo.ControllerFamily == ControllerFamily.Gamepad)
                        {
                            // Collections whose profiles are all of unknown type are skipped and
                            // take no slot.
                            if (controllerInfo.ControllerProfileInfos.Any(x => x.ControllerType != ControllerTypeEnum.Unknown))
                            {
                                MainXBBindingCollection gamepadProfileName = null;

                                ulong controllerId = 0;
                                ControllerTypeEnum controllerType = ControllerTypeEnum.Unknown;
                                Guid containerId = Guid.Empty;
                                // Defaults used when no profile in the collection has a gamepad
                                // type. In that case controllerType stays Unknown and the compile
                                // block below does not run.
                                bool gyroPresent = true;
                                bool analogTriggersPresent = false;
                                // Only the first gamepad-type profile in the collection supplies
                                // the id, type, container id and the two capability flags.
                                foreach (ControllerProfileInfo controllerProfileInfo in controllerInfo.ControllerProfileInfos)
                                {
                                    if (controllerProfileInfo.ControllerType.IsGamepad())
                                    {
                                        controllerId = controllerProfileInfo.Id;
                                        controllerType = controllerProfileInfo.ControllerType;
                                        containerId = controllerProfileInfo.ContainerId;
                                        gyroPresent = controllerProfileInfo.AnalogTriggersPresent;
                                        analogTriggersPresent = controllerProfileInfo.TriggerRumbleMotorPresent;
                                        break;
                                    }
                                }

                                // A gamepad without a sub-config of its own falls back to
                                // sub-config 0. The first gamepad has no fallback, so if
                                // sub-config 0 is missing, nothing is compiled for it.
                                if (configData.IsSubConfigGamepadExist(subConfigGamepadIndex))
                                {
                                    gamepadProfileName = configData.FindSubConfigGamepad(subConfigGamepadIndex)?.MainXBBindingCollection;
                                }
                                else
                                {
                                    if (subConfigGamepadIndex > 0 && configData.IsSubConfigGamepadExist(0))
                                    {
                                        gamepadProfileName = configData.FindSubConfigGamepad(0)?.MainXBBindingCollection;
                                    }
                                }

                                if (gamepadProfileName != null && controllerType.IsGamepad())
                                {
                                    // A gamepad is hidden when a virtual gamepad is mapped and the
                                    // original is to be hidden, when its type must always be
                                    // hidden, or when its sub-config asks to hide the physical
                                    // gamepad.
                                    if ((virtualGamepadMapping && hideOriginalGamepad) || controllerType.IsGamepadShouldBeAlwaysHidden() || gamepadProfileName.HidePhysicalGamepad)
                                    {
                                        if (virtualGamepadMapping && hideOriginalGamepad)
                                        {
                                            unmapGamepadInputBehind = true;
                                        }

                                        FillHiddenControllersMask(ref controllerProfile, controllerId,
                                            controllerTypeEnumIndex, controllerType, exclusiveHideXboxOrEliteGamepad, simpleDeviceInfoList, controllerProfile.AuthControllerId);
                                    }

                                    // Hardware mapping runs before the virtual global buttons are
                                    // compiled for the same slot and layers.
                                    PrepareGamepadHardwareProfileMap(this, layerTotal, gamepadProfileName, ref remap, ref controllerProfile, controllerType,
                                        controllerTypeEnumIndex, ref needAdvancedMappingFeature,
                                        ref skippedAdvancedMapping, ref hwMappingWithoutUnmappingPresent, ref unmappingPresent, licenseData, userSettingsService, 
                                        analogTriggersPresent, unmapGamepadInputBehind, traceWriteTag);

                                    // Builds the gamepad's virtual global buttons and radial menu
                                    // buttons over all layers, and moves the shared button and
                                    // macro counters forward.
                                    if (!CompileGamepadVirtualGlobalButtonManager(
                                            layerTotal,
                                            ref currentVirtualGlobalButtonIndex,
                                            gamepadProfileName,
                                            ref virtualGlobalButtons,
                                            ref radialMenuVirtualGlobalButtons,
                                            controllerType,
                                            controllerTypeEnumIndex,
                                            ref remap,
                                            ref controllerProfile,
                                            licenseData,
                                            ref macroCounter,
                                            ref totalMacroSizeError,
                                            ref slotMacroList,
                                            ref currentMacroIndex,
                                            _virtualGlobalButtonProcessOffset,
                                            _virtualGlobalButtonReleaseOffse,
                                            gyroPresent))
                                    {
                                        Tracer.TraceWrite("ConfigDataAnalyzer: CompileVirtualGlobalButtons: Error! CompileGamepadVirtualGlobalButtonManager failed");
                                        return false;
                                    }

                                    // Moves forward only after a successful compile, so the next
                                    // gamepad gets the next gamepad sub-config.
                                    subConfigGamepadIndex++;

                                    // A built-in keypad is found as a controller entry of type
                                    // 0x80000002 with the same container id as the gamepad. It
                                    // takes the next slot and is compiled as a one-device keyboard
                                    // with the gamepad's sub-config.
                                    if (controllerType.IsGamepadWithBuiltInAnyKeypad() && fullControllersList != null && fullControllersList.Exists(x => x.Type == 0x80000002 && x.ContainerId == containerId))
                                    {
                                        // The slot moves forward before the keypad compile.
                                        // Example: a gamepad in slot 2 with both a keypad and a
                                        // mouse gives keypad slot 3, mouse slot 4, and the next
                                        // controller slot 5.
                                        controllerTypeEnumIndex++;
                                        REWASD_CONTROLLER_INFO builtInKeyboardInfo = fullControllersList.Find(x => x.Type == 0x80000002 && x.ContainerId == containerId);
                                        ControllerProfileInfoCollection controllerProfileInfoCollection = new ControllerProfileInfoCollection()
                                        {
                                            ControllerFamily = ControllerFamily.Keyboard,
                                            ControllerProfileInfos = new ControllerProfileInfo[1]
                                        };

                                        controllerProfileInfoCollection.ControllerProfileInfos[0] = new ControllerProfileInfo()
                                        {
                                            Id = builtInKeyboardInfo.Id, ControllerType = ControllerTypeEnum.Consumer,
                                            VendorId = builtInKeyboardInfo.VendorId, ProductId = builtInKeyboardInfo.ProductId, ContainerId = builtInKeyboardInfo.ContainerId
                                        };

                                        if (!CompilePeripheralsVirtualGlobalButtons(controllerTypeEnumIndex,
                                                controllerProfileInfoCollection, ref remap,
                                                ref controllerProfile, gamepadProfileName, 
                                                ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref radialMenuVirtualGlobalButtons,
                                                ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex,
                                                licenseData, 
                                                ref skippedAdvancedMapping, ref unmappingPresent, traceWriteTag))
                                        {
                                            Tracer.TraceWrite("ConfigDataAnalyzer: CompileVirtualGlobalButtons: Error! CompilePeripheralsVirtualGlobalButtons failed");
                                            return false;
                                        }
                                    }

                                    // The built-in mouse is found the same way, as an entry of
                                    // type 0x80000001 with the gamepad's container id, and it
                                    // takes its own slot.
                                    if (controllerType.IsGamepadWithBuiltInMouse() && fullControllersList != null && fullControllersList.Exists(x => x.Type == 0x80000001 && x.ContainerId == containerId))
                                    {
                                        controllerTypeEnumIndex++;
                                        var builtInMouseInfo = fullControllersList.Find(x => x.Type == 0x80000001 && x.ContainerId == containerId);
                                        var controllerProfileInfoCollection = new ControllerProfileInfoCollection()
                                        {
                                            ControllerFamily = ControllerFamily.Mouse,
                                            ControllerProfileInfos = new ControllerProfileInfo[1]
                                        };

                                        controllerProfileInfoCollection.ControllerProfileInfos[0] = new ControllerProfileInfo()
                                        {
                                            Id = builtInMouseInfo.Id,
                                            ControllerType = ControllerTypeEnum.Mouse,
                                            VendorId = builtInMouseInfo.VendorId,
                                            ProductId = builtInMouseInfo.ProductId,
                                            ContainerId = builtInMouseInfo.ContainerId
                                        };

                                        // Copy of the license with advanced mapping unlocked; it
                                        // is used only for the Azeron Cyro's built-in mouse, and
                                        // the other feature flags are copied as they are.
                                        LicenseData licenseDataOverride = new LicenseData()
                                        {
                                            IsAdvancedMappingFeatureUnlocked = true,
                                            IsMacroFeatureUnlocked = licenseData.IsMacroFeatureUnlocked,
                                            IsMobileControllerFeatureUnlocked = licenseData.IsMobileControllerFeatureUnlocked,
                                            IsSlotFeatureUnlocked = licenseData.IsSlotFeatureUnlocked,
                                            IsToggleFeatureUnlocked = licenseData.IsToggleFeatureUnlocked,
                                            IsTurboFeatureUnlocked = licenseData.IsTurboFeatureUnlocked,
                                            IsRadialMenuFeatureUnlocked = licenseData.IsRadialMenuFeatureUnlocked
                                        };

                                        if (!CompilePeripheralsVirtualGlobalButtons(
                                            controllerTypeEnumIndex, controllerProfileInfoCollection, ref remap,
                                            ref controllerProfile, gamepadProfileName, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref radialMenuVirtualGlobalButtons,
                                            ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex,
                                            controllerType.IsAzeronCyro() ? licenseDataOverride : licenseData,
                                            ref skippedAdvancedMapping, ref unmappingPresent, traceWriteTag))
                                        {
                                            Tracer.TraceWrite("ConfigDataAnalyzer: CompileVirtualGlobalButtons: Error! CompilePeripheralsVirtualGlobalButtons failed");
                                            return false;
                                        }

                                        // For an Azeron Cyro, mouse button bits 0 to 4 are marked
                                        // unmapped on the mouse slot in every layer.
                                        if (controllerType.IsAzeronCyro())
                                        {
                                            for (int layerIndex = 0; layerIndex < layerTotal; layerIndex++)
                                            {
                                                // Example: the five shifts set bits 0x01 to 0x10, so
                                                // 0x1F is ORed into UnmappedButtons and bits already
                                                // set stay set.
                                                for (byte mouseButtonIndex = 0; mouseButtonIndex <= 4; mouseButtonIndex++)
                                                {
                                                    remap[controllerTypeEnumIndex, layerIndex].Mouse.UnmappedButtons |= (UInt16)(0x1 << mouseButtonIndex);
                                                }
                                            }
                                        }
                                    }
                                }

                                // Taken for every collection that has a known profile, even when
                                // nothing was compiled for it, so later slots still follow
                                // controller order.
                                controllerTypeEnumIndex++;
                            }
                        }

                        // A collection has one family, so at most one of the gamepad branch above
                        // and this branch runs for it.
                        if (controllerInfo.ControllerFamily == ControllerFamily.Keyboard || controllerInfo.ControllerFamily == ControllerFamily.Mouse)
                        {
                            if (controllerInfo.ControllerProfileInfos.Any(x => x.ControllerType != ControllerTypeEnum.Unknown))
                            {
                                MainXBBindingCollection keyboardOrMouseProfileName = null;

                                // Keyboards and mice keep separate sub-config counters. Each falls
                                // back to its family's sub-config 0 only when it is not the first
                                // device of that family.
                                if (controllerInfo.ControllerFamily == ControllerFamily.Keyboard)
                                {
                                    if (configData.IsSubConfigKeyboardExist(subConfigKeyboardIndex))
                                    {
                                        keyboardOrMouseProfileName = configData.FindSubConfigKeyboard(subConfigKeyboardIndex)?.MainXBBindingCollection;
                                    }
                                    else
                                    {
                                        if (subConfigKeyboardIndex > 0 && configData.IsSubConfigKeyboardExist(0))
                                        {
                                            keyboardOrMouseProfileName = configData.FindSubConfigKeyboard(0)?.MainXBBindingCollection;
                                        }
                                    }
                                }

                                if (controllerInfo.ControllerFamily == ControllerFamily.Mouse)
                                {
                                    if (configData.IsSubConfigMouseExist(subConfigMouseIndex))
                                    {
                                        keyboardOrMouseProfileName = configData.FindSubConfigMouse(subConfigMouseIndex)?.MainXBBindingCollection;
                                    }
                                    else
                                    {
                                        if (subConfigMouseIndex > 0 && configData.IsSubConfigMouseExist(0))
                                        {
                                            keyboardOrMouseProfileName = configData.FindSubConfigMouse(0)?.MainXBBindingCollection;
                                        }
                                    }
                                }

                                if (keyboardOrMouseProfileName != null)
                                {
                                    if (!CompilePeripheralsVirtualGlobalButtons(controllerTypeEnumIndex, controllerInfo, 
                                            ref remap, ref controllerProfile, keyboardOrMouseProfileName, 
                                            ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, ref radialMenuVirtualGlobalButtons,
                                            ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex,
                                            licenseData,
                                            ref skippedAdvancedMapping, ref unmappingPresent, traceWriteTag))
                                    {
                                        Tracer.TraceWrite("ConfigDataAnalyzer: CompileVirtualGlobalButtons: Error! CompilePeripheralsVirtualGlobalButtons failed");
                                        return false;
                                    }

                                    // The family counter moves forward only after a successful
                                    // compile, one step per collection even if it holds several
                                    // devices.
                                    switch (controllerInfo.ControllerFamily)
                                    {
                                        case ControllerFamily.Keyboard:
                                            subConfigKeyboardIndex++;
                                            break;
                                        case ControllerFamily.Mouse:
                                            subConfigMouseIndex++;
                                            break;
                                    }
                                }


                                // Moves forward by the number of known profiles in the collection,
                                // compiled or not. Example: a collection with two known keyboards
                                // advances the slot by 2.
                                controllerTypeEnumIndex += (byte)controllerInfo.ControllerProfileInfos.Count(x => x.ControllerType != ControllerTypeEnum.Unknown);
                            }
                        }

                    }
                }
                // Reached only after every processed controller compiled without error, or when
                // there was nothing to process.
                return true;
            }
        }

    }
}
