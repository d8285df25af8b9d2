/*
 * Checks whether a profile leaves the mouse unmapped in its base layer and, if so, looks for a
 * shift layer where the mouse is mapped. It then does one of three things: adds a left-click
 * binding to that layer, creates an LWin jump to it and saves the file, or reports through
 * EnableRemapResponse dialogs that no such layer exists. The dialog answers come back on a later
 * call in EnableRemapBundle.UserActions, so the method is meant to be called again with the user's
 * choice. The nested classes hold per-binding macro compile state and the JSON parameter objects
 * passed along with an enable-remap request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Serialization;
using JalraLia.NET.Base.Localization;
using BelsaZo;
using JalraLia.NET.Base.Utils;
using Newtonsoft.Json;
using reWASDCommon.DataModels.ControllerProfileInfo;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.EObj;
using reWASDCommon.Infrastructure.JSONModel;
using reWASDCommon.Infrastructure.Layout;
using reWASDCommon.Infrastructure.Layout.EObjPosition;
using reWASDCommon.Infrastructure.Layout.EObjPosition.EObjData;
using reWASDCommon.Infrastructure.Layout.EObjPosition.EObjPositionData;
using reWASDCommon.Infrastructure.Layout.EObjSettings;
using reWASDCommon.Infrastructure.reWASDSerializable;
using reWASDCommon.Utils;
using reWASDCommon.Utils.Extensions;
using reWASDProtocol.Infrastructure;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.ControllerCustomizations;
using XBEliteWPF.Infrastructure.ExternalDeviceRelations;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    { 
        /// <summary>
        /// Both out flags start false. shouldCancelApply becomes true only when a dialog was queued
        /// that must be answered before applying, or when the answer to the Cancel/Fix dialog was
        /// Cancel. shouldReloadConfig becomes true only after configData was changed and written
        /// back to configPath. A non-null enableRemapBundle marks an enable-remap call, and only
        /// such calls queue dialogs.
        /// </summary>
        public static void TryShowUnmappedMouseWarning(string configPath, ConfigData configData, LicenseData licenseData, out bool shouldCancelApply, out bool shouldReloadConfig, EnableRemapBundle enableRemapBundle = null, EnableRemapResponse enableRemapResponse = null)
        {
            var isEnableRemapCall = enableRemapBundle != null;

            // Makes sure the AddDialog calls further down never run on a null response when a
            // bundle was given.
            if (isEnableRemapCall && enableRemapResponse is null)
            {
                enableRemapResponse = new EnableRemapResponse();
            }

            // Layer 0 is the base layer, so the passes below visit shift layers 1 to LayersCount -
            // 1. Layer n reads ShiftXBBindingCollections[n - 1]. With LayersCount = 4, check runs
            // 1, 2, 3 and reads indices 0, 1, 2.
            var layersCount = configData.LayersCount - 1;

            // Out parameters must be assigned before the early returns that follow.
            shouldCancelApply = false;
            shouldReloadConfig = false;

            // Without a base mouse sub-config, or with one that IsMouseUnmapped does not flag, the
            // method returns without touching the profile or the response.
            if (!configData.IsSubConfigMouseExist(0))
                return;

            var mouseConfig = configData.FindSubConfigMouse(0)?.MainXBBindingCollection;

            if (mouseConfig is null)
                return;

            if (!IsMouseUnmapped(mouseConfig, licenseData.IsAdvancedMappingFeatureUnlocked))
                return;

            Tracer.TraceWrite($"Mouse unmapped in main. ConfigPath = {configPath}");

            // 0 is the "none found" value for the target layer, because a shift layer is never 0.
            // An empty gamepadButtonString later selects the branch that creates a jump itself.
            var layerForMapping     = 0;
            var isLWinExist         = false;
            var gamepadButtonString = "";
            var isHoldToggle        = false;

            // First pass: stops at the lowest layer that has an LWin jump in the main config. It
            // takes that layer as the target only if the mouse is mapped there. Once such a jump
            // is found, isLWinExist blocks the later passes, so a jump to a layer whose mouse is
            // still unmapped ends with layerForMapping = 0 and the no-layers message.
            for (var check = 1; check <= layersCount; check++)
            {
                if ( check - 1 < mouseConfig.ShiftXBBindingCollections.Count && configData.IsMainJumpToLayerExist(check, KeyScanCodeV2.LWin, out var xb))
                {
                    isLWinExist = true;

                    if (!IsMouseUnmapped(mouseConfig.ShiftXBBindingCollections[check - 1], licenseData.IsAdvancedMappingFeatureUnlocked))
                    {
                        layerForMapping = check;
                    }

                    // Every path through a found jump ends the loop, whether or not a button
                    // string can be built.
                    if (xb == null) 
                        break;

                    if (xb.ControllerButton?.IsSet != true) 
                        break;
                    
                    // A gamepad trigger is described through its button index with the XboxOne
                    // layout. Any other trigger uses the key's friendly name.
                    gamepadButtonString = xb.ControllerButton.IsGamepad ?  GetGamepadButtonDescriptionForTrace(GetGamepadButtonIndex(xb.ControllerButton.GamepadButton, checkMustBeNoneTTWithList:true), ControllerType.XboxOne) : xb.ControllerButton.KeyScanCode.FriendlyName;
                        
                    // Selects the toggle wording later. This needs an activator that both jumps to
                    // a shift layer and uses the Toggle shift type, and the toggle feature must be
                    // unlocked.
                    if (xb.ActivatorXBBindingDictionary.Any(x => x.Value.IsJumpToShiftPresent && x.Value.GetCurrentShiftType() == ActivatorShiftType.Toggle) && licenseData.IsToggleFeatureUnlocked)
                    {
                        isHoldToggle = true;
                    }

                    break;
                }
            }

            // Second pass: only layers whose mouse is mapped, with any jump found by this
            // IsMainJumpToLayerExist overload. It differs from the third pass only in the first
            // boolean argument.
            if (!isLWinExist)
            {
                for (var check = 1; check <= layersCount; check++)
                {
                    if ((check - 1) < mouseConfig.ShiftXBBindingCollections.Count && !IsMouseUnmapped(mouseConfig.ShiftXBBindingCollections[check - 1], licenseData.IsAdvancedMappingFeatureUnlocked))
                    {
                        if (configData.IsMainJumpToLayerExist(check, out var xb, false, true, KeyScanCodeV2.LWin))
                        {
                            if (xb != null)
                            {
                                if (xb.ControllerButton?.IsSet == true)
                                {
                                    gamepadButtonString = xb.ControllerButton.IsGamepad ? GetGamepadButtonDescriptionForTrace(GetGamepadButtonIndex(xb.ControllerButton.GamepadButton, checkMustBeNoneTTWithList: true), ControllerType.XboxOne) : xb.ControllerButton.KeyScanCode.FriendlyName;

                                    if (xb.ActivatorXBBindingDictionary.Any(x => x.Value.IsJumpToShiftPresent && x.Value.GetCurrentShiftType() == ActivatorShiftType.Toggle) && licenseData.IsToggleFeatureUnlocked)
                                    {
                                        isHoldToggle = true;
                                    }
                                }
                            }

                            // The layer is taken even when no usable trigger button was returned.
                            // In that case gamepadButtonString stays empty and the fix branch adds
                            // its own LWin jump.
                            layerForMapping = check;
                                
                            break;
                        }
                    }
                  
                }
            }
            
            // Third pass: the same search with the first boolean set to true. It runs only when
            // neither earlier pass chose a layer.
            if (!isLWinExist && layerForMapping == 0)
            {
                for (var check = 1; check <= layersCount; check++)
                {
                    if ((check - 1) < mouseConfig.ShiftXBBindingCollections.Count && !IsMouseUnmapped(mouseConfig.ShiftXBBindingCollections[check - 1], licenseData.IsAdvancedMappingFeatureUnlocked))
                    {
                        if (configData.IsMainJumpToLayerExist(check, out var xb, true, true, KeyScanCodeV2.LWin))
                        {
                            if (xb != null)
                            {
                                if (xb.ControllerButton?.IsSet == true)
                                {
                                    gamepadButtonString = xb.ControllerButton.IsGamepad ? GetGamepadButtonDescriptionForTrace(GetGamepadButtonIndex(xb.ControllerButton.GamepadButton, checkMustBeNoneTTWithList: true), ControllerType.XboxOne) : xb.ControllerButton.KeyScanCode.FriendlyName;
                                    
                                    if (xb.ActivatorXBBindingDictionary.Any(x => x.Value.IsJumpToShiftPresent && x.Value.GetCurrentShiftType() == ActivatorShiftType.Toggle) && licenseData.IsToggleFeatureUnlocked)
                                    {
                                        isHoldToggle = true;
                                    }
                                }
                            }
                            
                            layerForMapping = check;
                            
                            break;
                        }
                    }
                   
                }
            }   

            // Last resort: the first layer with a mapped mouse, no jump needed.
            // gamepadButtonString stays empty here, which leads to the fix branch.
            if (!isLWinExist && layerForMapping == 0)
            {
                for (var check = 1; check <= layersCount; check++)
                {
                    if ((check - 1) < mouseConfig.ShiftXBBindingCollections.Count && !IsMouseUnmapped(mouseConfig.ShiftXBBindingCollections[check - 1], licenseData.IsAdvancedMappingFeatureUnlocked))
                    {
                        layerForMapping = check;

                        break;
                    }
                }
            }

            // Default prefix for the dialogs. It is swapped for another string once a trigger
            // button name is known.
            var premiumFeaturesString = DTLocalization.GetString(11571);
            var confirmMsg = "";

            // Three outcomes. A layer and a button name are known: remind the user and add a left
            // click. A layer is known but no button: create an LWin jump, possibly after asking.
            // No layer: show a message only.
            if (layerForMapping > 0)
            {
                if (!string.IsNullOrEmpty(gamepadButtonString))
                {
                    premiumFeaturesString = DTLocalization.GetString(12502);
                    
                    // The button name fills the first placeholder of whichever format string the
                    // toggle check chose.
                    confirmMsg = isHoldToggle ? string.Format(DTLocalization.GetString(11572), gamepadButtonString) : string.Format(DTLocalization.GetString(11573), gamepadButtonString);

                    // The reminder is informational: shouldCancelApply stays false, so the apply
                    // goes on. Once the bundle carries DontRemindAboutUnmappedMouse, the dialog is
                    // no longer queued.
                    if (isEnableRemapCall && RegistryHelper.GetBool(RegistryHelper.CONFIRMATION_REG_PATH, "RemindAboutUnmappedMouse", true))
                    {
                        if (!enableRemapBundle.UserActions.Exists(x=>x==EnableRemapButtonAction.DontRemindAboutUnmappedMouse))
                        {
                            var enableRemapResponseRemindDialog = new EnableRemapResponseDialog()
                            {
                                Message = confirmMsg,
                            };

                            enableRemapResponseRemindDialog.AddButton(
                                new EnableRemapResponseButton()
                                {
                                    Text = DTLocalization.GetString(5004),
                                    ButtonAction = EnableRemapButtonAction.DontRemindAboutUnmappedMouse,
                                },
                                true);

                            enableRemapResponse.AddDialog(enableRemapResponseRemindDialog);
                        }
                    }

                    // Adds a left-mouse-button binding to the target layer only if none with that
                    // key exists, so repeated calls do not duplicate it. The index is in range
                    // because every pass that set layerForMapping checked check - 1 < Count.
                    if (mouseConfig.ShiftXBBindingCollections[layerForMapping-1].ControllerBindings.Where(x => x.XBBinding != null && Equals(x.XBBinding.KeyScanCode, KeyScanCodeV2.MouseButtonLeft)).ToList().Count == 0)
                    {
                        // The object initializer sets the key after the binding is built around
                        // the target layer's collection. The single activator then gets
                        // NoInheritance as its mapped key.
                        var v2GamepadBindingForApply = new ControllerBinding(new XBBinding(mouseConfig.ShiftXBBindingCollections[layerForMapping - 1]), mouseConfig.ShiftXBBindingCollections[layerForMapping - 1].ControllerBindings) { XBBinding = { KeyScanCode = KeyScanCodeV2.MouseButtonLeft } };
                        v2GamepadBindingForApply.XBBinding.SingleActivator.MappedKey = KeyScanCodeV2.NoInheritance;
                        mouseConfig.ShiftXBBindingCollections[layerForMapping - 1].ControllerBindings.Add(v2GamepadBindingForApply);
                        // In this branch the file is written only when a binding was added. A
                        // write failure is traced and leaves shouldReloadConfig false, while the
                        // in-memory change stays.
                        try
                        {
                            shouldReloadConfig = new ConfigJSON_3_0().WriteBindingsToFile(configPath, configData, out _);
                        }
                        catch (Exception e)
                        {
                            Tracer.TraceException(e);
                        }
                    }
                }
                else
                {
                    // A layer with a mapped mouse exists, but no trigger button leads to it, so
                    // this branch builds the jump itself.
                    confirmMsg = DTLocalization.GetString(11574);

                    var buttonCancelString = DTLocalization.GetString(11575);
                    var buttonFixString    = DTLocalization.GetString(11576);
                    _ = DTLocalization.GetString(5005);

                    // With confirmation enabled on an enable-remap call, a bundle holding neither
                    // CancelApply nor FixUnmappedMouse queues a Cancel/Fix dialog and returns
                    // without changes. A bundle with FixUnmappedMouse and no CancelApply falls
                    // through to the fix, and one with CancelApply and no FixUnmappedMouse
                    // cancels the apply without changes. Calls without a bundle fix directly.
                    if (RegistryHelper.GetBool(RegistryHelper.CONFIRMATION_REG_PATH, "ConfirmAskwhetherToFixConfigWithUnmappedMouse", true))
                    {
                        if (isEnableRemapCall)
                        {
                            if (!enableRemapBundle.UserActions.Exists(x => x == EnableRemapButtonAction.CancelApply))
                            {
                                if (!enableRemapBundle.UserActions.Exists(x => x == EnableRemapButtonAction.FixUnmappedMouse))
                                {
                                    var enableRemapResponseRemindDialog = new EnableRemapResponseDialog()
                                    {
                                        Message = $"{premiumFeaturesString}. {confirmMsg}",
                                    };

                                    enableRemapResponseRemindDialog.AddButton(
                                        new EnableRemapResponseButton()
                                        {
                                            Text = buttonCancelString,
                                            ButtonAction = EnableRemapButtonAction.CancelApply,
                                        },
                                        true);

                                    enableRemapResponseRemindDialog.AddButton(
                                        new EnableRemapResponseButton()
                                        {
                                            Text = buttonFixString,
                                            ButtonAction = EnableRemapButtonAction.FixUnmappedMouse,
                                        });

                                    enableRemapResponse.AddDialog(enableRemapResponseRemindDialog);

                                    // Stops the apply until the user answers. The answer arrives
                                    // as a UserActions entry on the next call.
                                    shouldCancelApply = true;
                                    
                                    return;
                                }
                            }
                            else if (enableRemapBundle.UserActions.Exists(x => x == EnableRemapButtonAction.FixUnmappedMouse))
                            {
                                return;
                            }
                            else
                            {
                                shouldCancelApply = true;
                                return;
                            }
                        }
                    }
                    else if (!RegistryHelper.GetBool("GuiNamespace", "AskwhetherToFixConfigWithUnmappedMouse", true))
                    {
                        return;
                    }

                    // The keyboard's base collection may be absent, and the null-conditional call
                    // then skips creating its jump.
                    var keyboardConfig = configData.FindSubConfigKeyboard(0, true)?.MainXBBindingCollection;

                    keyboardConfig?.CreateLWinJumpToLayer(layerForMapping);

                    // The mouse collection gets the same LWin jump only if it already holds
                    // bindings.
                    if (mouseConfig.ControllerBindings?.Count > 0)
                        mouseConfig.CreateLWinJumpToLayer(layerForMapping);

                    // Same duplicate-guarded left-click insertion as the branch above.
                    if (mouseConfig.ShiftXBBindingCollections[layerForMapping - 1].ControllerBindings.Where(x=> x.XBBinding != null && Equals(x.XBBinding.KeyScanCode, KeyScanCodeV2.MouseButtonLeft)).ToList().Count == 0)
                    {
                        var vGamepadButtonVGamepadBindingForApply = new ControllerBinding(new XBBinding(mouseConfig.ShiftXBBindingCollections[layerForMapping - 1]), mouseConfig.ShiftXBBindingCollections[layerForMapping - 1].ControllerBindings) { XBBinding = { KeyScanCode = KeyScanCodeV2.MouseButtonLeft } };
                        vGamepadButtonVGamepadBindingForApply.XBBinding.SingleActivator.MappedKey = KeyScanCodeV2.NoInheritance;
                        mouseConfig.ShiftXBBindingCollections[layerForMapping - 1].ControllerBindings.Add(vGamepadButtonVGamepadBindingForApply);
                    }

                    // Unlike the branch above, this branch always writes, because the jump
                    // creation has already changed configData.
                    try
                    {
                        shouldReloadConfig = new ConfigJSON_3_0().WriteBindingsToFile(configPath, configData, out _);
                    }
                    catch (Exception e)
                    {
                        Tracer.TraceException(e);
                    }
                }
            }
            else
            {
                // No layer was found, or an LWin jump leads to a layer whose mouse is still
                // unmapped. Nothing is repaired here.
                confirmMsg = DTLocalization.GetString(11577);

                var buttonOkString = DTLocalization.GetString(11099);
                _ = DTLocalization.GetString(5005);

                // On an enable-remap call the message pauses the apply via shouldCancelApply until
                // the bundle carries DontRemindAboutUnmappedMouseNoLayers. Other calls return with
                // the profile unchanged.
                if (isEnableRemapCall && RegistryHelper.GetBool(RegistryHelper.CONFIRMATION_REG_PATH, "RemindAboutUnmappedMouse", true))
                {
                    if (!enableRemapBundle.UserActions.Exists(x => x == EnableRemapButtonAction.DontRemindAboutUnmappedMouseNoLayers))
                    {
                        var enableRemapResponseRemindDialog = new EnableRemapResponseDialog()
                        {
                            Message = $"{premiumFeaturesString}. {confirmMsg}",
                        };

                        enableRemapResponseRemindDialog.AddButton(
                            new EnableRemapResponseButton()
                            {
                                Text = buttonOkString,
                                ButtonAction = EnableRemapButtonAction.DontRemindAboutUnmappedMouseNoLayers,
                            },
                            true);

                        enableRemapResponseRemindDialog.AddButton(
                            new EnableRemapResponseButton()
                            {
                                Text = DTLocalization.GetString(5005),
                                ButtonAction = EnableRemapButtonAction.Empty,
                            });

                        enableRemapResponse.AddDialog(enableRemapResponseRemindDialog);

                        shouldCancelApply = true;
                    }
                }
            }   
        }

        /// <summary>
        /// Wraps one XBBinding with the per-binding state used while compiling its macros: several
        /// counters and the compiled press and release byte arrays. Its helpers classify the
        /// binding's activators and recognise one-byte compiled macros.
        /// </summary>
        public class MacroCompilerButtonBinding
        {
            private XBBinding _binding;
            /// <summary>
            /// Every counter starts at -1, which the constructor sets again, so a fresh instance
            /// never holds a non-negative counter.
            /// </summary>
            private int _macroCounter = -1;
            private int _macroCounterStartActivator = -1;
            private int _macroCounterReleaseActivator = -1;
            private int _zeroRumbleCounter = -1;
            private int _jmpToLayerCounter = -1;
            private int _lockMappingCounter = -1;
            private int _compileGamepadButtonToVirtualGamepadCounter = -1;
            private byte[] _compiledPressMacroBytes;
            private byte[] _compiledReleaseMacroBytes;
            /// <summary>
            /// Byte offsets in low/high pairs. The press and release time checks share offsets 6
            /// and 7, and the counter check uses 4 and 5.
            /// </summary>
            private const int CHECK_PRESS_TIME_LOW_BYTE = 6;
            private const int CHECK_PRESS_TIME_HIGH_BYTE = 7;
            private const int CHECK_RELEASE_TIME_LOW_BYTE = 6;
            private const int CHECK_RELEASE_TIME_HIGH_BYTE = 7;
            private const int COUNTER_CHECK_LOW_BYTE = 4;
            private const int COUNTER_CHECK_HIGH_BYTE = 5;
            public int MacroCounter
            {
                get
                {
                    return _macroCounter;
                }
                set
                {
                    _macroCounter = value;
                }
            }
            public int MacroCounterStartActivator
            {
                get
                {
                    return _macroCounterStartActivator;
                }
                set
                {
                    _macroCounterStartActivator = value;
                }
            }
            public int MacroCounterReleaseActivator
            {
                get
                {
                    return _macroCounterReleaseActivator;
                }
                set
                {
                    _macroCounterReleaseActivator = value;
                }
            }
            public int ZeroRumbleCounter
            {
                get
                {
                    return _zeroRumbleCounter;
                }
                set
                {
                    _zeroRumbleCounter = value;
                }
            }

            public int JumpToLayerCounter
            {
                get
                {
                    return _jmpToLayerCounter;
                }
                set
                {
                    _jmpToLayerCounter = value;
                }
            }

            public int LockMappingCounter
            {
                get
                {
                    return _lockMappingCounter;
                }
                set
                {
                    _lockMappingCounter = value;
                }
            }

            public int CompileGamepadButtonToVirtualGamepadCounter
            {
                get
                {
                    return _compileGamepadButtonToVirtualGamepadCounter;
                }
                set
                {
                    _compileGamepadButtonToVirtualGamepadCounter = value;
                }
            }
            /// <summary>
            /// Read-only outside the class. No shown member assigns these arrays, so they start
            /// null.
            /// </summary>
            internal byte[] CompiledPressMacroBytes
            {
                get
                {
                    return _compiledPressMacroBytes;
                }
            }
            internal byte[] CompiledReleaseMacroBytes
            {
                get
                {
                    return _compiledReleaseMacroBytes;
                }
            }
            /// <summary>
            /// A zero-length array counts the same as null, so callers can use these before the
            /// IsMacro helpers, which read Length directly.
            /// </summary>
            public bool IsCompiledPressMacroBytesNotNull => !(CompiledPressMacroBytes is null) && CompiledPressMacroBytes.Length != 0;
            public bool IsCompiledReleaseMacroBytesNotNull => !(CompiledReleaseMacroBytes is null) && CompiledReleaseMacroBytes.Length != 0;

            /// <summary>
            /// One-byte command sequences. The IsMacro helpers below test for exactly these
            /// single-byte forms.
            /// </summary>
            private byte[] CommandRet { get; } = new byte[] { (byte)MacroCommands.Ret };
            private byte[] CommandResetAndRet { get; } = new byte[] { (byte)MacroCommands.ResetAndRet };

            private byte[] CommandStopPressMacro { get; } = new byte[] { (byte)MacroCommands.StopPressMacro };
            private byte[] CommandStopReleaseMacro { get; } = new byte[] { (byte)MacroCommands.StopReleaseMacro };

            public MacroCompilerButtonBinding(XBBinding controllerButtonBinding)
            {
                _binding = controllerButtonBinding;
                
                _macroCounter = -1;
                _macroCounterStartActivator = -1;
                _macroCounterReleaseActivator = -1;
                _zeroRumbleCounter = -1;
                
                _lockMappingCounter = -1;
                _jmpToLayerCounter = -1;
                
                _compileGamepadButtonToVirtualGamepadCounter = -1;
 
            }

            /// <summary>
            /// An activator that is null or has no virtual mapping counts as absent, because the
            /// test is != true. The result is true only when the single activator is the only one
            /// of all six with a virtual mapping.
            /// </summary>
            private bool IsOnlySingleActivatorExist()
            {
                if (_binding.SingleActivator?.IsVirtualMappingPresent == true && _binding.LongActivator?.IsVirtualMappingPresent != true &&
                    _binding.DoubleActivator?.IsVirtualMappingPresent != true &&
                    _binding.TripleActivator?.IsVirtualMappingPresent != true && _binding.StartActivator?.IsVirtualMappingPresent != true &&
                    _binding.ReleaseActivator?.IsVirtualMappingPresent != true)
                    return true;

                return false;
            }

            /// <summary>
            /// Same test as above, but limited to single, long, double and triple. Start and
            /// release activators may also be mapped.
            /// </summary>
            private bool IsOnlySingleActivatorExistInFirst4Activators()
            {
                if (_binding.SingleActivator?.IsVirtualMappingPresent == true && _binding.LongActivator?.IsVirtualMappingPresent != true &&
                    _binding.DoubleActivator?.IsVirtualMappingPresent != true &&
                    _binding.TripleActivator?.IsVirtualMappingPresent != true)
                    return true;

                return false;
            }

            /// <summary>
            /// True when long is the only one of single, long, double and triple with a virtual
            /// mapping.
            /// </summary>
            private bool IsOnlyLongActivatorExistInFirst4Activators()
            {
                if (_binding.SingleActivator?.IsVirtualMappingPresent != true && _binding.LongActivator?.IsVirtualMappingPresent == true &&
                    _binding.DoubleActivator?.IsVirtualMappingPresent != true &&
                    _binding.TripleActivator?.IsVirtualMappingPresent != true)
                    return true;

                return false;
            }

            /// <summary>
            /// True when triple is the only one of single, long, double and triple with a virtual
            /// mapping.
            /// </summary>
            private bool IsOnlyTripleActivatorExistInFirst4Activators()
            {
                if (_binding.SingleActivator?.IsVirtualMappingPresent != true && _binding.LongActivator?.IsVirtualMappingPresent != true &&
                    _binding.DoubleActivator?.IsVirtualMappingPresent != true &&
                    _binding.TripleActivator?.IsVirtualMappingPresent == true)
                    return true;

                return false;
            }

            /// <summary>
            /// Checks the press array by default and the release array when releaseMacro is true.
            /// The chosen array must not be null, since Length is read directly. A longer array
            /// that starts with Ret returns false.
            /// </summary>
            internal bool IsMacroRet(bool releaseMacro = false)
            {
                if (!releaseMacro)
                {
                    if (CompiledPressMacroBytes.Length == 1 && CompiledPressMacroBytes[0] == (byte)MacroCommands.Ret)
                        return true;
                }
                else
                {
                    if (CompiledReleaseMacroBytes.Length == 1 && CompiledReleaseMacroBytes[0] == (byte)MacroCommands.Ret)
                        return true;
                }

                return false;
            }

            /// <summary>
            /// Same one-byte test as IsMacroRet, but for ResetAndRet.
            /// </summary>
            internal bool IsMacroResetAndRet(bool releaseMacro = false)
            {
                if (!releaseMacro)
                {
                    if (CompiledPressMacroBytes.Length == 1 && CompiledPressMacroBytes[0] == (byte)MacroCommands.ResetAndRet)
                        return true;
                }
                else
                {
                    if (CompiledReleaseMacroBytes.Length == 1 && CompiledReleaseMacroBytes[0] == (byte)MacroCommands.ResetAndRet)
                        return true;
                }

                return false;
            }

            /// <summary>
            /// Looks only at the release array, which must be non-null. It is true when the whole
            /// release macro is the single StopPressMacro command.
            /// </summary>
            internal bool IsMacroStopPressMacro()
            {
                if (CompiledReleaseMacroBytes.Length == 1 && CompiledReleaseMacroBytes[0] == (byte)MacroCommands.StopPressMacro)
                    return true;

                return false;
            }

            /// <summary>
            /// Release array only: true when it consists of the single StopPressMacroAndRet
            /// command.
            /// </summary>
            internal bool IsMacroStopPressMacroAndRet()
            {
                if (CompiledReleaseMacroBytes.Length == 1 && CompiledReleaseMacroBytes[0] == (byte)MacroCommands.StopPressMacroAndRet)
                    return true;

                return false;
            }

            /// <summary>
            /// Release array only: true when it consists of the single StopPressMacroResetAndRet
            /// command.
            /// </summary>
            internal bool IsMacroStopPressMacroResetAndRet()
            {
                if (CompiledReleaseMacroBytes.Length == 1 && CompiledReleaseMacroBytes[0] == (byte)MacroCommands.StopPressMacroResetAndRet)
                    return true;

                return false;
            }
        }
    }
}
