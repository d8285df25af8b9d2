/*
 * Checks whether the mouse sub-config leaves the mouse unmapped in its main layer before a config
 * is applied. If it does, it searches the shift layers for one where the mouse is mapped, and
 * warns through GUI message boxes and/or CLI response dialogs. It may then edit and save the
 * config. The layer search runs in up to four passes, each only if the earlier ones found nothing.
 * Three outcomes follow: a layer that already has a jump button gets an informational message, a
 * layer without one gets an offer to add an LWin jump, and no layer gets a warning the user may
 * cancel on. Results reach the caller only through the two out flags. CLI callers are expected to
 * call again with the chosen buttons recorded in the bundle's UserActions.
 */
using System;
using System.Linq;
using System.Windows;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.JSONModel;
using JalraLia.NET.Common.Localization;
using JalraLia.NET.Common.Utils;
using JalraLia.NET.Common.View.SecondaryWindows;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// shouldCancelApply asks the caller to stop applying the config, and shouldReloadConfig is
        /// true only after a successful file write. showGuiMessages gates only the message boxes;
        /// the CLI dialogs depend on the bundle, not on this flag.
        /// </summary>
        private static void TryShowUnmappedMouseWarning(string configPath, ConfigData configData,
            LicenseData licenseData, string traceWriteTag, out bool shouldCancelApply, out bool shouldReloadConfig, bool showGuiMessages, EnableRemapBundle enableRemapBundle = null,  EnableRemapResponse enableRemapResponse = null)
        {
            // A non-null bundle switches on the CLI path. Its UserActions hold the buttons already
            // chosen, so each dialog below is added only while its answer is still missing.
            bool isCLICapabilitiesSupport = enableRemapBundle != null;
            if (isCLICapabilitiesSupport && enableRemapResponse == null)
            {
                enableRemapResponse = new EnableRemapResponse();
            }
            // Shift layers are numbered from 1, and layer i reads ShiftXBBindingCollections[i -
            // 1]. For example, LayersCount 4 gives layersCount 3, so indices 0, 1 and 2 are
            // checked.
            int layersCount = configData.LayersCount - 1;

            // Both flags start false, so every early return means apply as is with no reload.
            shouldCancelApply = false;
            shouldReloadConfig = false;

            if (!configData.IsSubConfigMouseExist())
            {
                return;
            }

            MainXBBindingCollection mainBindingCollection = configData.FindSubConfigMouse()?.MainXBBindingCollection;
            if (mainBindingCollection == null)
            {
                return;
            }

            // Nothing is reported unless the main layer's mouse is unmapped. The same license flag
            // is passed to every layer check below, so all layers are judged alike.
            if (!IsMouseUnmapped(mainBindingCollection, licenseData.IsAdvancedMappingFeatureUnlocked))
            {
                return;
            }

            if (!string.IsNullOrEmpty(traceWriteTag))
            {
                Tracer.TraceWriteTag(traceWriteTag, "Mouse unmapped in main");
            }

            // Holds the 1-based shift layer chosen as the target, where IsMouseUnmapped returned
            // false. A value of 0 means no layer was found, which selects the final warning
            // branch.
            int unMappedIndx = 0;

            bool lWinBindingExist = false;
            string lWinToggleButtonDescription = "";
            bool isLWinToggled = false;
            // The first pass stops at the first layer with an existing LWin jump, even if that
            // layer's mouse is also unmapped. In that case unMappedIndx stays 0 while
            // lWinBindingExist blocks the later passes. Example: LWin jumps to layer 2, which is
            // unmapped, while layer 3 is mapped, so layer 3 is never considered.
            for (int i = 1; i <= layersCount; i++)
            {
                // The count check keeps the index in range when LayersCount exceeds the stored
                // shift collections.
                if (i - 1 < mainBindingCollection.ShiftXBBindingCollections.Count &&
                    configData.IsMainJumpToLayerExist(i, KeyScanCodeV2.LWin, out XBBinding xbBinding))
                {
                    lWinBindingExist = true;

                    if (!IsMouseUnmapped(mainBindingCollection.ShiftXBBindingCollections[i - 1], licenseData.IsAdvancedMappingFeatureUnlocked))
                    {
                        unMappedIndx = i;
                    }

                    // Gamepad buttons are named as Xbox 360 buttons and keys by FriendlyName. A
                    // non-empty description later selects the informational branch.
                    if (xbBinding != null && xbBinding.ControllerButton?.IsSet == true)
                    {
                        lWinToggleButtonDescription = xbBinding.ControllerButton.IsGamepad
                            ? GetGamepadButtonDescriptionForTrace(xbBinding.ControllerButton.GamepadButton, ControllerTypeEnum.Xbox360, false)
                            : xbBinding.ControllerButton.KeyScanCode.FriendlyName;
                        // Counts as toggled only when some activator both jumps to a shift and has
                        // Toggle shift type, and the toggle feature is licensed. The flag picks
                        // between the two message formats.
                        if (xbBinding.ActivatorXBBindingDictionary.Any(x => x.Value.IsJumpToShiftPresent && (x.Value).GetCurrentShiftType() == ActivatorShiftType.Toggle) && licenseData.IsToggleFeatureUnlocked)
                        {
                            isLWinToggled = true;
                        }
                    }

                    break;
                }
            }

            // Passes two and three search only layers with a mapped mouse, take the first one that
            // has a jump binding, and differ only in the first bool argument.
            if (!lWinBindingExist)
            {
                // with toggle layer button if toggle exists (main first)
                for (int i = 1; i <= layersCount; i++)
                {
                    if (i - 1 < mainBindingCollection.ShiftXBBindingCollections.Count &&
                        !IsMouseUnmapped(mainBindingCollection.ShiftXBBindingCollections[i - 1], licenseData.IsAdvancedMappingFeatureUnlocked) && configData.IsMainJumpToLayerExist(i, out XBBinding xbBinding, false, true, KeyScanCodeV2.LWin))
                    {
                        if (xbBinding != null && xbBinding.ControllerButton?.IsSet == true)
                        {
                            lWinToggleButtonDescription =xbBinding.ControllerButton.IsGamepad
                                ? GetGamepadButtonDescriptionForTrace(xbBinding.ControllerButton.GamepadButton, ControllerTypeEnum.Xbox360, false)
                                : xbBinding.ControllerButton.KeyScanCode.FriendlyName;
                            if (xbBinding.ActivatorXBBindingDictionary.Any(x => x.Value.IsJumpToShiftPresent && x.Value.GetCurrentShiftType() == ActivatorShiftType.Toggle) && licenseData.IsToggleFeatureUnlocked)
                            {
                                isLWinToggled = true;
                            }
                        }

                        unMappedIndx = i;

                        break;
                    }
                }
            }

            if (!lWinBindingExist && unMappedIndx == 0)
            {
                // with toggle controller toggle if toggle exists (main first)
                for (int i = 1; i <= layersCount; i++)
                {
                    if (i - 1 < mainBindingCollection.ShiftXBBindingCollections.Count &&
                        !IsMouseUnmapped(mainBindingCollection.ShiftXBBindingCollections[i - 1], licenseData.IsAdvancedMappingFeatureUnlocked) && configData.IsMainJumpToLayerExist(i, out XBBinding xbBinding, true, true, KeyScanCodeV2.LWin))
                    {
                        if (xbBinding != null && xbBinding.ControllerButton?.IsSet == true)
                        {
                            lWinToggleButtonDescription = xbBinding.ControllerButton.IsGamepad
                                ? GetGamepadButtonDescriptionForTrace(xbBinding.ControllerButton.GamepadButton, ControllerTypeEnum.Xbox360, false)
                                : xbBinding.ControllerButton.KeyScanCode.FriendlyName;
                            if (xbBinding.ActivatorXBBindingDictionary.Any(x => x.Value.IsJumpToShiftPresent && x.Value.GetCurrentShiftType() == ActivatorShiftType.Toggle) && licenseData.IsToggleFeatureUnlocked)
                            {
                                isLWinToggled = true;
                            }
                        }

                        unMappedIndx = i;

                        break;
                    }
                }
            }

            if (!lWinBindingExist && unMappedIndx == 0)
            {
                // without toggle layer button (main first)
                for (int i = 1; i <= layersCount; i++)
                {
                    // The last pass settles for the first mapped layer with no jump binding. The
                    // description stays empty, so the offer-to-fix branch runs.
                    if (i - 1 < mainBindingCollection.ShiftXBBindingCollections.Count &&
                        !IsMouseUnmapped(mainBindingCollection.ShiftXBBindingCollections[i - 1], licenseData.IsAdvancedMappingFeatureUnlocked))
                    {
                        unMappedIndx = i;
                        break;
                    }
                }
            }


            // Serves as the header for every message box and as the prefix of the CLI dialog
            // messages. It is replaced only in the informational case.
            string text10 = DTLocalization.GetString(11571);

            if (unMappedIndx > 0)
            {
                if (!string.IsNullOrEmpty(lWinToggleButtonDescription))
                {
                    text10 = DTLocalization.GetString(12502);
                    string text = isLWinToggled ? string.Format(DTLocalization.GetString(11572), lWinToggleButtonDescription) : string.Format(DTLocalization.GetString(11573), lWinToggleButtonDescription);

                    if (showGuiMessages)
                    {
                        MessageBoxWithDoNotShowLogic.Show(Application.Current.MainWindow, text, MessageBoxButton.OK, MessageBoxImage.Information, "RemindAboutUnmappedMouse", MessageBoxResult.OK, doNotShowForResult: false, 0.0, null, null, null, null, text10);
                    }

                    // The CLI dialog is added only while the reminder registry value, which
                    // defaults to true, is set and the informational button is not yet in
                    // UserActions. Apply is not cancelled here.
                    if (isCLICapabilitiesSupport && RegistryHelper.GetBool(RegistryHelper.CONFIRMATION_REG_PATH,"RemindAboutUnmappedMouse", true))
                    {
                        if (!enableRemapBundle.UserActions.Contains(EnableRemapButtonAction.UnmappedMouseInformational))
                        {
                            var responseDialog = new EnableRemapResponseDialog
                            {
                                Message = text,
                            };
                            responseDialog.AddButton(new EnableRemapResponseButton
                            {
                                Text = DTLocalization.GetString(5004),
                                ButtonAction = EnableRemapButtonAction.UnmappedMouseInformational
                            }, true);

                            enableRemapResponse.AddDialog(responseDialog);
                        }
                    }

                    // If the target layer has no left mouse button binding, one is added with
                    // mapped key NoInheritance and the config is written. If such a binding
                    // already exists, nothing is written and shouldReloadConfig stays false.
                    if (mainBindingCollection.ShiftXBBindingCollections[unMappedIndx - 1].ControllerBindings.Where(x => x.XBBinding != null && Equals(x.XBBinding.KeyScanCode, KeyScanCodeV2.MouseButtonLeft)).ToList().Count == 0)
                    {
                        var controllerBinding = new ControllerBinding(new XBBinding(mainBindingCollection.ShiftXBBindingCollections[unMappedIndx - 1]), mainBindingCollection.ShiftXBBindingCollections[unMappedIndx - 1].ControllerBindings)
                        {
                            XBBinding = { KeyScanCode = KeyScanCodeV2.MouseButtonLeft }
                        };
                        controllerBinding.XBBinding.SingleActivator.MappedKey = KeyScanCodeV2.NoInheritance;
                        mainBindingCollection.ShiftXBBindingCollections[unMappedIndx - 1].ControllerBindings.Add(controllerBinding);

                        try
                        {
                            // Set only when the write succeeds. It tells the
                            // caller to reload the config from disk.
                            shouldReloadConfig = new ConfigJSON_3_0().WriteBindingsToFile(configPath, configData, out Exception ex);
                        }
                        catch (Exception ex)
                        {
                            Tracer.TraceException(ex, "TryShowUnmappedMouseWarning");
                        }
                    }
                }
                else
                {
                    var text2 = DTLocalization.GetString(11574);
                    var text3 = DTLocalization.GetString(11575);
                    var text4 = DTLocalization.GetString(11576);
                    var text5 = DTLocalization.GetString(5005);

                    if (showGuiMessages)
                    {
                        // No leaves the config untouched and lets apply continue, Cancel aborts
                        // apply, and any other result goes on to the registry checks and the edit.
                        var result = MessageBoxWithRememberMyChoiceLogic.Show(Application.Current.MainWindow, text2, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, "ConfirmAskwhetherToFixConfigWithUnmappedMouse", "GuiNamespace", "AskwhetherToFixConfigWithUnmappedMouse", button1Message: text3, button2Message: text5, button3Message: text4, headerString: text10);
                        if (result == MessageBoxResult.No)
                        {
                            return;
                        }

                        if (result == MessageBoxResult.Cancel)
                        {
                            shouldCancelApply = true;
                            return;
                        }
                    }

                    // When this value is true on the CLI path, the first call with no recorded
                    // choice adds a two-button dialog and cancels apply so the caller can return
                    // it. A later call holding UnmappedMouseApplyWithoutConfigChanges returns
                    // without editing, while UnmappedMouseApplyWithConfigChanges falls through to
                    // the edit. Without CLI, the code falls through as well.
                    if (RegistryHelper.GetBool(RegistryHelper.CONFIRMATION_REG_PATH,"ConfirmAskwhetherToFixConfigWithUnmappedMouse", true))
                    {
                        if (isCLICapabilitiesSupport)
                        {
                            if (!enableRemapBundle.UserActions.Contains(EnableRemapButtonAction.UnmappedMouseApplyWithConfigChanges))
                            {
                                if (!enableRemapBundle.UserActions.Contains(EnableRemapButtonAction.UnmappedMouseApplyWithoutConfigChanges))
                                {
                                    var responseDialog = new EnableRemapResponseDialog
                                    {
                                        Message = text10 + ". " + text2,
                                    };
                                    responseDialog.AddButton(new EnableRemapResponseButton
                                    {
                                        Text = text3,
                                        ButtonAction = EnableRemapButtonAction.UnmappedMouseApplyWithConfigChanges
                                    }, true);
                                    responseDialog.AddButton(new EnableRemapResponseButton
                                    {
                                        Text = text4,
                                        ButtonAction = EnableRemapButtonAction.UnmappedMouseApplyWithoutConfigChanges
                                    }, false);

                                    enableRemapResponse.AddDialog(responseDialog);

                                    shouldCancelApply = true;
                                    return;
                                }
                            }

                            if (enableRemapBundle.UserActions.Contains(EnableRemapButtonAction.UnmappedMouseApplyWithoutConfigChanges))
                            {
                                return;
                            }
                        }
                    }
                    else
                    {
                        // With the confirmation value cleared, the remembered choice under
                        // GuiNamespace decides, and false skips the edit.
                        bool askWaether = RegistryHelper.GetBool("GuiNamespace", "AskwhetherToFixConfigWithUnmappedMouse", true);
                        if (!askWaether)
                        {
                            return;
                        }
                    }

                    // do change
                    var keyboardBindingCollection = configData.FindSubConfigKeyboard(0,true)?.MainXBBindingCollection;
                    // The LWin jump to the chosen layer is added to the keyboard sub-config's main
                    // collection.
                    if (keyboardBindingCollection != null)
                    {
                        keyboardBindingCollection.CreateLWinJumpToLayer(unMappedIndx);
                    }

                    // The same jump is added to the mouse main collection only when that
                    // collection already holds bindings.
                    if (mainBindingCollection.ControllerBindings?.Count > 0)
                    {
                        mainBindingCollection.CreateLWinJumpToLayer(unMappedIndx);
                    }

                    // This adds the same left-button entry as the informational branch. Here,
                    // though, the file is written whether or not the entry was added, because the
                    // jump bindings above already changed the config.
                    if (mainBindingCollection.ShiftXBBindingCollections[unMappedIndx - 1].ControllerBindings.Where(x => x.XBBinding != null && Equals(x.XBBinding.KeyScanCode, KeyScanCodeV2.MouseButtonLeft)).ToList().Count == 0)
                    {
                        var controllerBinding = new ControllerBinding(new XBBinding(mainBindingCollection.ShiftXBBindingCollections[unMappedIndx - 1]), mainBindingCollection.ShiftXBBindingCollections[unMappedIndx - 1].ControllerBindings)
                        {
                            XBBinding = { KeyScanCode = KeyScanCodeV2.MouseButtonLeft }
                        };
                        controllerBinding.XBBinding.SingleActivator.MappedKey = KeyScanCodeV2.NoInheritance;
                        mainBindingCollection.ShiftXBBindingCollections[unMappedIndx - 1].ControllerBindings.Add(controllerBinding);
                    }

                    try
                    {
                        // shouldReloadConfig takes the return value of WriteBindingsToFile. A
                        // thrown exception is traced and leaves the flag false.
                        shouldReloadConfig = new ConfigJSON_3_0().WriteBindingsToFile(configPath, configData, out Exception ex);
                    }
                    catch (Exception ex)
                    {
                        Tracer.TraceException(ex, "TryShowUnmappedMouseWarning");
                    }
                }

            }
            else
            {
                // No shift layer has a mapped mouse, so nothing is edited; the user is only warned
                // and may cancel.
                var text6 = DTLocalization.GetString(11577);
                var text7 = DTLocalization.GetString(11099);
                var text8 = DTLocalization.GetString(5005);

                if (showGuiMessages)
                {
                    var result = MessageBoxWithDoNotShowLogic.Show(Application.Current.MainWindow, text6, MessageBoxButton.OKCancel,
                        MessageBoxImage.Question, "RemindAboutUnmappedMouse", MessageBoxResult.OK,
                        false, groupName: null, keyName: null, button1Message: text7, button2Message: text8, headerString: text10);

                    // OK leaves shouldCancelApply false.
                    shouldCancelApply = result == MessageBoxResult.Cancel;
                }

                // The CLI path sets shouldCancelApply whenever it adds the dialog, even after a
                // GUI OK. Once UserActions holds UnmappedMouseApplyInCaseConfigCantBeChanged, no
                // dialog is added and apply proceeds.
                if (isCLICapabilitiesSupport && RegistryHelper.GetBool(RegistryHelper.CONFIRMATION_REG_PATH, "RemindAboutUnmappedMouse", true))
                {
                    if (!enableRemapBundle.UserActions.Contains(EnableRemapButtonAction.UnmappedMouseApplyInCaseConfigCantBeChanged))
                    {
                        var responseDialog = new EnableRemapResponseDialog
                        {
                            Message = text10 + ". " + text6,
                        };
                        responseDialog.AddButton(new EnableRemapResponseButton
                        {
                            Text = text7,
                            ButtonAction = EnableRemapButtonAction.UnmappedMouseApplyInCaseConfigCantBeChanged
                        }, true);
                        // The second button records NoAction, so choosing it adds nothing that
                        // would suppress this dialog on a later call.
                        responseDialog.AddButton(new EnableRemapResponseButton
                        {
                            Text = text8,
                            ButtonAction = EnableRemapButtonAction.NoAction
                        }, false);

                        enableRemapResponse.AddDialog(responseDialog);

                        shouldCancelApply = true;
                    }
                }
            }
        }

    }
}
