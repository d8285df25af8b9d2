/*
 * Checks whether the main mouse sub-config leaves left click or the mouse directional group
 * unmapped. If it does, it looks for a shift layer (1 to 4) where the mouse still works, warns the
 * user and may rewrite the config file so that layer holds a left-click binding and is reachable
 * through an LWin jump-to-layer. TryShowUnmappedMouseWarning reports back through two out flags,
 * through optional GUI message boxes and, when an EnableRemapBundle is passed, by adding dialogs
 * to the EnableRemapResponse it is given. The user's answers to those dialogs come back as bundle
 * UserActions on a later call. IsMouseUnmapped is the single test applied to the main collection
 * and to every shift collection. IsJoyconPair separately tells whether two controller entries form
 * a left and right Joy-Con pair.
 */
using JalraLia.NET.Common.Localization;
using JalraLia.NET.Common.Utils;
using JalraLia.NET.Common.View.SecondaryWindows;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.JSONModel;
using System;
using System.Linq;
using System.Windows;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Decides whether applying the config may go on (shouldCancelApply) and whether the config
        /// file was rewritten and must be reloaded (shouldReloadConfig). configData and licenseData
        /// are dereferenced without null checks, so callers must supply them. GUI prompts depend
        /// only on showGuiMessages, while response dialogs depend only on enableRemapBundle being
        /// non-null, so a call can do either, both or neither.
        /// </summary>
        private static void TryShowUnmappedMouseWarning(string configPath, ConfigData configData, LicenseData licenseData, string traceWriteTag, out bool shouldCancelApply, out bool shouldReloadConfig, bool showGuiMessages, EnableRemapBundle enableRemapBundle = null, EnableRemapResponse enableRemapResponse = null)
        {
            // The bundle carries the user's earlier dialog choices, so its presence switches on
            // the request/answer round trip through EnableRemapResponse.
            bool shouldProduceEnableRemapResponse = enableRemapBundle != null;
            if (shouldProduceEnableRemapResponse)
            {
                if (enableRemapResponse == null)
                {
                    enableRemapResponse = new EnableRemapResponse();
                }
            }

            // Both out flags are set before the first early return, so every exit without a
            // problem means "apply as is, nothing to reload".
            shouldCancelApply = false;
            shouldReloadConfig = false;

            // Only mouse sub-config index 0 is examined; other sub-configs are never checked here.
            if (!configData.IsSubConfigMouseExist(0))
            {
                return;
            }

            MainXBBindingCollection configXBCollection = configData.FindSubConfigMouse(0)?.MainXBBindingCollection;
            if (configXBCollection == null)
            {
                return;
            }

            // With advanced mapping locked, only the left-button test can make this true, because
            // the directional group is ignored.
            if (!IsMouseUnmapped(configXBCollection, licenseData.IsAdvancedMappingFeatureUnlocked))
            {
                return;
            }

            if (!string.IsNullOrEmpty(traceWriteTag))
            {
                Tracer.TraceWriteTag(traceWriteTag, "Mouse unmapped in main");
            }

            // shiftNumberInCaseMouseIsMapped ends as 0 (no usable layer) or 1 to 4. A non-empty
            // gamepadButtonDescription means some button in main already jumps to that layer, and
            // this choice selects the informational branch below.
            int shiftNumberInCaseMouseIsMapped = 0;
            bool lWinJumpToLayerInMain = false;
            string gamepadButtonDescription = "";
            bool backToShiftBehaviourToogle = false;
            // First pass: find the lowest shift that main reaches through an LWin jump-to-layer.
            // Every path inside the match breaks, so only that first shift is considered. Example:
            // LWin jumps to shift 2 and shift 2 also has an unmapped mouse, so
            // lWinJumpToLayerInMain becomes true, the shift stays 0, all later passes are skipped
            // and the "config can't be fixed" branch runs.
            for (int i = 1; i <= 4; i++)
            {
                // The (i - 1) < Count guard keeps the shift index inside ShiftXBBindingCollections
                // when fewer than four shift layers exist.
                if ((i - 1) < configXBCollection.ShiftXBBindingCollections.Count && configData.IsMainJumpToLayerExist(i, KeyScanCodeV2.LWin, out XBBinding jumpToLayerBinding))
                {
                    lWinJumpToLayerInMain = true;
                    if (!IsMouseUnmapped(configXBCollection.ShiftXBBindingCollections[i - 1], licenseData.IsAdvancedMappingFeatureUnlocked))
                    {
                        shiftNumberInCaseMouseIsMapped = i;
                    }

                    // Without the binding there is no button to describe, so the description stays
                    // empty and a found shift leads to the fix-question branch instead of the
                    // informational one.
                    if (jumpToLayerBinding == null)
                    {
                        break;
                    }

                    if (jumpToLayerBinding.ControllerButton?.IsSet == true)
                    {
                        // Gamepad buttons are named as on an Xbox 360 pad; keyboard buttons use
                        // the key's friendly name.
                        gamepadButtonDescription = jumpToLayerBinding.ControllerButton.IsGamepad ? GetGamepadButtonDescriptionForTrace(jumpToLayerBinding.ControllerButton.GamepadButton, ControllerTypeEnum.Xbox360) : jumpToLayerBinding.ControllerButton.KeyScanCode.FriendlyName;
                        // The toggle wording is used only when some activator jumps to a shift as
                        // a toggle and the toggle feature is licensed.
                        if (jumpToLayerBinding.ActivatorXBBindingDictionary.Any(x => x.Value.IsJumpToShiftPresent && (x.Value.GetCurrentShiftType() == ActivatorXBBinding.ShiftType.Toggle)) && licenseData.IsToggleFeatureUnlocked)
                        {
                            backToShiftBehaviourToogle = true;
                            break;
                        }
                    }

                    break;
                }
            }

            // Second pass, run only when no LWin jump exists: take the first shift whose mouse
            // works and that main can jump to, with the third IsMainJumpToLayerExist argument
            // false. A null shift collection counts as working here, because IsMouseUnmapped
            // returns false for null.
            if (!lWinJumpToLayerInMain)
            {
                for (int i = 1; i <= 4; i++)
                {
                    if ((i - 1) < configXBCollection.ShiftXBBindingCollections.Count && !IsMouseUnmapped(configXBCollection.ShiftXBBindingCollections[i - 1], licenseData.IsAdvancedMappingFeatureUnlocked) && configData.IsMainJumpToLayerExist(i, out XBBinding jumpToLayerBinding, false, true, KeyScanCodeV2.LWin))
                    {
                        if (jumpToLayerBinding?.ControllerButton?.IsSet == true)
                        {
                            gamepadButtonDescription = jumpToLayerBinding.ControllerButton.IsGamepad ? GetGamepadButtonDescriptionForTrace(jumpToLayerBinding.ControllerButton.GamepadButton, ControllerTypeEnum.Xbox360) : jumpToLayerBinding.ControllerButton.KeyScanCode.FriendlyName;
                            if (jumpToLayerBinding.ActivatorXBBindingDictionary.Any(x => x.Value.IsJumpToShiftPresent && (x.Value.GetCurrentShiftType() == ActivatorXBBinding.ShiftType.Toggle)) && licenseData.IsToggleFeatureUnlocked)
                            {
                                backToShiftBehaviourToogle = true;
                            }
                        }

                        shiftNumberInCaseMouseIsMapped = i;
                        break;
                    }
                }
            }

            // Third pass repeats the second with the third argument true, and runs only if the
            // second found nothing.
            if (!lWinJumpToLayerInMain && (shiftNumberInCaseMouseIsMapped == 0))
            {
                for (int i = 1; i <= 4; i++)
                {
                    if ((i - 1) < configXBCollection.ShiftXBBindingCollections.Count && !IsMouseUnmapped(configXBCollection.ShiftXBBindingCollections[i - 1], licenseData.IsAdvancedMappingFeatureUnlocked) && configData.IsMainJumpToLayerExist(i, out XBBinding jumpToLayerBinding, true, true, KeyScanCodeV2.LWin))
                    {
                        if (jumpToLayerBinding?.ControllerButton?.IsSet == true)
                        {
                            gamepadButtonDescription = jumpToLayerBinding.ControllerButton.IsGamepad ? GetGamepadButtonDescriptionForTrace(jumpToLayerBinding.ControllerButton.GamepadButton, ControllerTypeEnum.Xbox360) : jumpToLayerBinding.ControllerButton.KeyScanCode.FriendlyName;
                            if (jumpToLayerBinding.ActivatorXBBindingDictionary.Any(x => x.Value.IsJumpToShiftPresent && (x.Value.GetCurrentShiftType() == ActivatorXBBinding.ShiftType.Toggle)) && licenseData.IsToggleFeatureUnlocked)
                            {
                                backToShiftBehaviourToogle = true;
                            }
                        }

                        shiftNumberInCaseMouseIsMapped = i;
                        break;
                    }
                }
            }

            // Last resort: any shift with a working mouse, with no jump binding involved.
            // gamepadButtonDescription stays empty, so the fix question is asked.
            if (!lWinJumpToLayerInMain && (shiftNumberInCaseMouseIsMapped == 0))
            {
                for (int i = 1; i <= 4; i++)
                {
                    if ((i - 1) < configXBCollection.ShiftXBBindingCollections.Count && !IsMouseUnmapped(configXBCollection.ShiftXBBindingCollections[i - 1], licenseData.IsAdvancedMappingFeatureUnlocked))
                    {
                        shiftNumberInCaseMouseIsMapped = i;
                        break;
                    }
                }
            }

            // Default caption; the informational branch replaces it with its own.
            string infoCaption = DTLocalization.GetString(11571);

            // Three outcomes follow. A working layer that a button already reaches gets a notice.
            // A working layer with no button gets an offer to add an LWin jump. No working layer
            // gets a warning that the config can't be fixed.
            if (shiftNumberInCaseMouseIsMapped > 0)
            {
                if (!string.IsNullOrEmpty(gamepadButtonDescription))
                {
                    infoCaption = DTLocalization.GetString(12502);
                    // Both messages are format strings that take the button description; only the
                    // toggle flag chooses between them.
                    string message = backToShiftBehaviourToogle ? string.Format(DTLocalization.GetString(11572), gamepadButtonDescription) : string.Format(DTLocalization.GetString(11573), gamepadButtonDescription);
                    if (showGuiMessages)
                    {
                        MessageBoxWithDoNotShowLogic.Show(Application.Current.MainWindow, message, MessageBoxButton.OK, MessageBoxImage.Asterisk, "RemindAboutUnmappedMouse", MessageBoxResult.OK, false, 0, null, null, null, null, infoCaption);
                    }

                    // The registry value has the same name as the message box's do-not-show key,
                    // so the response dialog is also offered only while that reminder is enabled.
                    if (shouldProduceEnableRemapResponse && RegistryHelper.GetBool(RegistryHelper.CONFIRMATION_REG_PATH, "RemindAboutUnmappedMouse", true))
                    {
                        // Once the bundle carries the informational acknowledgement, no dialog is
                        // added again. This branch never sets shouldCancelApply, so the apply goes
                        // ahead either way.
                        if (!enableRemapBundle.UserActions.Exists(x => x == EnableRemapButtonAction.UnmappedMouseInformational))
                        {
                            var enableRemapResponseDialog = new EnableRemapResponseDialog { Message = message };
                            enableRemapResponseDialog.AddButton(new EnableRemapResponseButton { Text = DTLocalization.GetString(5004), ButtonAction = EnableRemapButtonAction.UnmappedMouseInformational }, true);
                            enableRemapResponse.AddDialog(enableRemapResponseDialog);
                        }
                    }

                    // Makes sure the target layer has its own left-click binding. The config is
                    // written, and the reload flag can become true, only when one had to be added.
                    var mouseButtonLeftBindingInConfig = configXBCollection.ShiftXBBindingCollections[shiftNumberInCaseMouseIsMapped - 1].ControllerBindings.Where(x => (x.XBBinding != null) && Equals(x.XBBinding.KeyScanCode, KeyScanCodeV2.MouseButtonLeft)).ToList();
                    if (mouseButtonLeftBindingInConfig.Count <= 0)
                    {
                        var controllerBindingToAdd = new ControllerBinding(new XBBinding(configXBCollection.ShiftXBBindingCollections[shiftNumberInCaseMouseIsMapped - 1]), configXBCollection.ShiftXBBindingCollections[shiftNumberInCaseMouseIsMapped - 1].ControllerBindings)
                        {
                            XBBinding = { KeyScanCode = KeyScanCodeV2.MouseButtonLeft }
                        };
                        // The new binding's single activator maps to NoInheritance rather than to
                        // a mouse key.
                        controllerBindingToAdd.XBBinding.SingleActivator.MappedKey = KeyScanCodeV2.NoInheritance;
                        configXBCollection.ShiftXBBindingCollections[shiftNumberInCaseMouseIsMapped - 1].ControllerBindings.Add(controllerBindingToAdd);
                        try
                        {
                            // shouldReloadConfig stays false if the call throws or the write
                            // fails.
                            shouldReloadConfig = new ConfigJSON_3_0().WriteBindingsToFile(configPath, configData, out Exception exception);
                        }
                        catch (Exception e)
                        {
                            Tracer.TraceException(e, nameof(TryShowUnmappedMouseWarning));
                        }
                    }
                }
                else
                {
                    // Reached when a working layer exists but no button leads to it, so fixing
                    // means adding an LWin jump to that layer.
                    string messageQuestion = DTLocalization.GetString(11574);
                    string returnYesRemember = DTLocalization.GetString(11575);
                    string returnNoRemember = DTLocalization.GetString(11576);
                    string returnCancelRemember = DTLocalization.GetString(5005);
                    if (showGuiMessages)
                    {
                        // No leaves the config untouched and lets the apply continue. Cancel stops
                        // the apply. Yes falls through to the registry checks and the fix.
                        MessageBoxResult messageResult = MessageBoxWithRememberMyChoiceLogic.Show(Application.Current.MainWindow, messageQuestion, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, "ConfirmAskwhetherToFixConfigWithUnmappedMouse", "GuiNamespace", "AskwhetherToFixConfigWithUnmappedMouse", false, 0, null, returnCancelRemember, returnYesRemember, returnNoRemember, infoCaption);
                        if (messageResult == MessageBoxResult.No)
                        {
                            return;
                        }

                        if (messageResult == MessageBoxResult.Cancel)
                        {
                            shouldCancelApply = true;
                            return;
                        }
                    }

                    // With confirmation on and a bundle, the first round (neither apply action
                    // present) adds a Yes/No dialog and cancels the apply so the caller can ask
                    // and retry. A later round carrying ApplyWithoutConfigChanges returns
                    // unchanged, and one carrying ApplyWithConfigChanges falls through to the fix.
                    // Without a bundle it also falls through.
                    if (RegistryHelper.GetBool(RegistryHelper.CONFIRMATION_REG_PATH, "ConfirmAskwhetherToFixConfigWithUnmappedMouse", true))
                    {
                        if (shouldProduceEnableRemapResponse)
                        {
                            if (!enableRemapBundle.UserActions.Exists(x => x == EnableRemapButtonAction.UnmappedMouseApplyWithConfigChanges))
                            {
                                if (!enableRemapBundle.UserActions.Exists(x => x == EnableRemapButtonAction.UnmappedMouseApplyWithoutConfigChanges))
                                {
                                    var enableRemapResponseDialog = new EnableRemapResponseDialog { Message = infoCaption + ". " + messageQuestion };
                                    enableRemapResponseDialog.AddButton(new EnableRemapResponseButton { Text = returnYesRemember, ButtonAction = EnableRemapButtonAction.UnmappedMouseApplyWithConfigChanges }, true);
                                    enableRemapResponseDialog.AddButton(new EnableRemapResponseButton { Text = returnNoRemember, ButtonAction = EnableRemapButtonAction.UnmappedMouseApplyWithoutConfigChanges }, false);
                                    enableRemapResponse.AddDialog(enableRemapResponseDialog);
                                    shouldCancelApply = true;
                                    return;
                                }
                            }

                            if (enableRemapBundle.UserActions.Exists(x => x == EnableRemapButtonAction.UnmappedMouseApplyWithoutConfigChanges))
                            {
                                return;
                            }
                        }
                    }
                    else if (!RegistryHelper.GetBool("GuiNamespace", "AskwhetherToFixConfigWithUnmappedMouse", true))
                    {
                        return;
                    }

                    // The LWin jump is added to keyboard sub-config 0 when present, and to the
                    // mouse main collection only if that collection already has bindings.
                    MainXBBindingCollection kmBindingCollection = configData.FindSubConfigKeyboard(0, true)?.MainXBBindingCollection;
                    kmBindingCollection?.CreateLWinJumpToLayer(shiftNumberInCaseMouseIsMapped);
                    if (configXBCollection.ControllerBindings?.Count > 0)
                    {
                        configXBCollection.CreateLWinJumpToLayer(shiftNumberInCaseMouseIsMapped);
                    }

                    // Same left-click insertion as the informational branch, but here the file is
                    // written in every case because the jump bindings were just added.
                    var mouseButtonLeftBindingInConfig = configXBCollection.ShiftXBBindingCollections[shiftNumberInCaseMouseIsMapped - 1].ControllerBindings.Where(x => (x.XBBinding != null) && Equals(x.XBBinding.KeyScanCode, KeyScanCodeV2.MouseButtonLeft)).ToList();
                    if (mouseButtonLeftBindingInConfig.Count <= 0)
                    {
                        var controllerBindingToAdd = new ControllerBinding(new XBBinding(configXBCollection.ShiftXBBindingCollections[shiftNumberInCaseMouseIsMapped - 1]), configXBCollection.ShiftXBBindingCollections[shiftNumberInCaseMouseIsMapped - 1].ControllerBindings)
                        {
                            XBBinding = { KeyScanCode = KeyScanCodeV2.MouseButtonLeft }
                        };
                        controllerBindingToAdd.XBBinding.SingleActivator.MappedKey = KeyScanCodeV2.NoInheritance;
                        configXBCollection.ShiftXBBindingCollections[shiftNumberInCaseMouseIsMapped - 1].ControllerBindings.Add(controllerBindingToAdd);
                    }

                    try
                    {
                        // shouldReloadConfig is true only when WriteBindingsToFile reports
                        // success. An exception is traced and leaves it false.
                        shouldReloadConfig = new ConfigJSON_3_0().WriteBindingsToFile(configPath, configData, out Exception exception);
                    }
                    catch (Exception e)
                    {
                        Tracer.TraceException(e, nameof(TryShowUnmappedMouseWarning));
                    }
                }
            }
            else
            {
                // No shift layer has a working mouse, so the config can't be repaired. The user
                // may only continue or cancel.
                string message = DTLocalization.GetString(11577);
                string returnYesRemember = DTLocalization.GetString(11099);
                string returnCancelRemember = DTLocalization.GetString(5005);
                if (showGuiMessages)
                {
                    var messageResult = MessageBoxWithDoNotShowLogic.Show(Application.Current.MainWindow, message, MessageBoxButton.OKCancel, MessageBoxImage.Question, "RemindAboutUnmappedMouse", MessageBoxResult.OK, false, 0, returnYesRemember, returnCancelRemember, null, null, infoCaption);
                    // Without GUI messages this line does not run, and shouldCancelApply stays
                    // false unless the response path below sets it.
                    shouldCancelApply = messageResult == MessageBoxResult.Cancel;
                }

                if (shouldProduceEnableRemapResponse && RegistryHelper.GetBool(RegistryHelper.CONFIRMATION_REG_PATH, "RemindAboutUnmappedMouse", true))
                {
                    // Until the bundle carries UnmappedMouseApplyInCaseConfigCantBeChanged, the
                    // apply is cancelled and a dialog is queued. Choosing the NoAction button
                    // leaves that action missing, so the next call queues the dialog again.
                    if (!enableRemapBundle.UserActions.Exists(x => x == EnableRemapButtonAction.UnmappedMouseApplyInCaseConfigCantBeChanged))
                    {
                        var enableRemapResponseDialog = new EnableRemapResponseDialog { Message = infoCaption + ". " + message };
                        enableRemapResponseDialog.AddButton(new EnableRemapResponseButton { Text = returnYesRemember, ButtonAction = EnableRemapButtonAction.UnmappedMouseApplyInCaseConfigCantBeChanged }, true);
                        enableRemapResponseDialog.AddButton(new EnableRemapResponseButton { Text = returnCancelRemember, ButtonAction = EnableRemapButtonAction.NoAction }, false);
                        enableRemapResponse.AddDialog(enableRemapResponseDialog);
                        shouldCancelApply = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the collection's left button counts as unmapped or, with advanced
        /// mapping licensed, when its mouse directional group is unmapped. A null collection
        /// returns false, so the callers treat a missing shift layer as one where the mouse works.
        /// </summary>
        private static bool IsMouseUnmapped(BaseXBBindingCollection bindingCollection, bool isAdvancedMappingFeatureUnlocked)
        {
            if (bindingCollection == null)
            {
                return false;
            }

            bool unmappedMouseButtonLeft = false;
            bool unmappedMouse4Directional = false;

            if (bindingCollection.ControllerBindings != null)
            {
                // Only unmapped left-button bindings are kept, and only the first of them is
                // inspected.
                var mouseButtonLeftBindings = bindingCollection.ControllerBindings.Where(x => (x.XBBinding != null) && Equals(x.XBBinding.KeyScanCode, KeyScanCodeV2.MouseButtonLeft) && x.XBBinding.IsUnmapped).ToList();
                if (mouseButtonLeftBindings.Count > 0)
                {
                    bool mouse1 = false;
                    if (mouseButtonLeftBindings[0].XBBinding.SingleActivator != null)
                    {
                        // A left button whose single activator maps to a key described as
                        // "MOUSE_BTN_1…" still produces a click, so it is not counted as unmapped.
                        mouse1 = (mouseButtonLeftBindings[0].XBBinding.SingleActivator.MappedKey != null) && (mouseButtonLeftBindings[0].XBBinding.SingleActivator.MappedKey.Description.StartsWith("MOUSE_BTN_1"));
                    }

                    unmappedMouseButtonLeft = mouseButtonLeftBindings[0].XBBinding.IsUnmapped && !mouse1;
                }
            }

            if (isAdvancedMappingFeatureUnlocked)
            {
                if (bindingCollection.MouseDirectionalGroup != null)
                {
                    unmappedMouse4Directional = bindingCollection.MouseDirectionalGroup.IsUnmapped;
                }
            }

            return unmappedMouseButtonLeft || unmappedMouse4Directional;
        }

        /// <summary>
        /// True only when, after dropping entries whose family is None, exactly two remain, both
        /// families are gamepads, and their first gamepad-type profiles are a left and a right
        /// Joy-Con. Null or empty input returns false.
        /// </summary>
        private static bool IsJoyconPair(ref ControllerProfileInfoCollection[] controllerInfos)
        {
            if (controllerInfos == null)
            {
                return false;
            }

            if (controllerInfos.Length == 0)
            {
                return false;
            }

            bool joyconPair = false;
            // Filtering first means something like [None, JoyConL, JoyConR] still counts as two
            // controllers.
            var controllerProfileInfoCollections = controllerInfos.Where(x => x.ControllerFamily != ControllerFamilyEnum.None).ToList();
            if (controllerProfileInfoCollections.Count == 2)
            {
                bool hasOnlyGamepads = controllerProfileInfoCollections.All(x => x.ControllerFamily.IsGamepad());

                if (hasOnlyGamepads)
                {
                    // Indexes 0 and 1 of the filtered list are read, so entries with family None
                    // are skipped.
                    ControllerTypeEnum oneController = controllerProfileInfoCollections[0].ControllerProfileInfos.Where(controllerProfileInfos => controllerProfileInfos.ControllerType.IsGamepad()).Select(controllerProfileInfos => controllerProfileInfos.ControllerType).FirstOrDefault();
                    // FirstOrDefault gives the enum default when a collection has no gamepad
                    // profile, and that value matches neither Joy-Con check below.
                    ControllerTypeEnum twoController = controllerProfileInfoCollections[1].ControllerProfileInfos.Where(controllerProfileInfos => controllerProfileInfos.ControllerType.IsGamepad()).Select(controllerProfileInfos => controllerProfileInfos.ControllerType).FirstOrDefault();
                    // Both orders are accepted, so it does not matter which half is listed first.
                    if ((oneController == ControllerTypeEnum.NintendoSwitchJoyConL) && (twoController == ControllerTypeEnum.NintendoSwitchJoyConR))
                    {
                        joyconPair = true;
                    }

                    if ((oneController == ControllerTypeEnum.NintendoSwitchJoyConR) && (twoController == ControllerTypeEnum.NintendoSwitchJoyConL))
                    {
                        joyconPair = true;
                    }
                }
            }

            return joyconPair;
        }
    }
}
