/*
 * Decides, for one binding in one mode, whether its physical control needs a digital-button entry
 * in the controller info, and if so registers that entry and hands the binding to it. A binding
 * qualifies when it has a virtual-mapped activator or rumble, is remapped or unmapped, or the
 * virtual gamepad hides the original. Gamepad controls with a valid virtual global analog value
 * skip the entry, except Sony trackpad directions and trackpad taps. Failure of lookup or of the
 * entry returns false with a trace.
 */
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        public partial class ConfigDataAnalyzer
        {

            private bool ProcessBinding(ControllerTypeEnum controllerType,
                MainXBBindingCollection bindingCollection, LicenseData licenseData, ControllerInfo controllerInfo,
                byte modeIndex, XBBinding binding,
                bool virtualGamepadMapping, bool hideOriginalGamepad)
            {
                // Tilt mode counts only for gamepad controller types; other types pass false,
                // which changes how IsVirtualGlobalAnalogEnumValid judges the button.
                bool isTiltMode = controllerType.IsGamepad() ? bindingCollection.GyroTiltDirectionalGroup.IsTiltMode : false;

                bool canUseVirtualGlobalButtons = binding.IsAnyActivatorVirtualMappingPresent || binding.SingleActivator.IsRumble;
                bool needToHide = binding.IsRemapedOrUnmapped;
                bool needToHideAtVirtualMapping = virtualGamepadMapping && hideOriginalGamepad;

                // When none of the three conditions holds, nothing is registered and the method
                // returns true.
                if (canUseVirtualGlobalButtons || needToHide || needToHideAtVirtualMapping)
                {
                    var isVirtualGlobalBtnPresent = binding.ControllerButton.IsGamepad ? IsVirtualGlobalAnalogEnumValid(binding.GamepadButton, isTiltMode) : false;

                    // The tap check sits outside the Sony and gamepad conditions, so a trackpad
                    // tap forces the digital-button path for any controller type.
                    if ((controllerType.IsSonyDS4OrDualSense() &&
                         binding.ControllerButton.IsGamepad && binding.GamepadButton.IsPhysicalTrackPad1Direction()) ||
                        binding.GamepadButton.IsAnyPhysicalTrackPadTap())
                    {
                        isVirtualGlobalBtnPresent = false; // touchpad is special: no VB for it
                    }

                    // An unset controller button is skipped and counts as success.
                    if (!isVirtualGlobalBtnPresent && binding.ControllerButton.IsSet)
                    {
                        // Initialization must come before the lookup below so an entry exists to
                        // find; the lookup matches on both gamepad button and key scan code.
                        controllerInfo.InitDigitalButton(new AssociatedControllerButtonCompiler(binding.ControllerButton));

                        ConfigDataDigitalButtonInfo digitalButtonInfo = controllerInfo.DigitalButtonInfoList.Find(x => x.ControllerButton.GamepadButton == binding.ControllerButton.GamepadButton &&
                                                                                                                      x.ControllerButton.KeyScanCode == binding.ControllerButton.KeyScanCode);

                        if (digitalButtonInfo != null)
                        {
                            // needToHideAtVirtualMapping is passed on so the entry can hide the
                            // original control when the virtual gamepad replaces it.
                            if (!digitalButtonInfo.ProcessBinding(controllerType, 
                                bindingCollection, licenseData, modeIndex, binding, 
                                needToHideAtVirtualMapping))
                            {
                                if (binding.ControllerButton.IsGamepad)
                                    Tracer.TraceWrite("ConfigDataAnalyzer:ProcessBinding: Error! ProcessBinding return FALSE. " + string.Format("GamepadButton: {0}", (int)binding.GamepadButton));

                                if(binding.ControllerButton.IsKeyScanCode)
                                    Tracer.TraceWrite("ConfigDataAnalyzer:ProcessBinding: Error! ProcessBinding return FALSE. KeyScanCode: " + binding.KeyScanCode.Description);

                                return false;
                            }
                        }
                        else
                        {
                            if (binding.ControllerButton.IsGamepad)
                                Tracer.TraceWrite("ConfigDataAnalyzer:ProcessBinding: Error! ConfigDataDigitalButtonInfo is NULL. " + string.Format("GamepadButton: {0}", (int)binding.GamepadButton));

                            if (binding.ControllerButton.IsKeyScanCode)
                                Tracer.TraceWrite("ConfigDataAnalyzer:ProcessBinding: Error! ConfigDataDigitalButtonInfo is NULL. KeyScanCode: " + binding.KeyScanCode.Description);

                            return false;
                        }
                    }
                }

                return true;
            }
        }
    }
}
