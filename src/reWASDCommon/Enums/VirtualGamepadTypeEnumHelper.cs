/*
 * Supplies enum value lists for the UI. One helper returns every LED device kind except
 * DeviceIndependant. An attached property fills any ItemsControl it is set on with the values of
 * the given enum type. Setting that property runs OnEnumChanged, which drops XboxOneBT and
 * NintendoSwitchPro before Windows 10, and drops SonyDualshock3 when Constants.HideVirtualDS3 is
 * set.
 */
using reWASDCommon.Infrastructure;
using reWASDCommon.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace reWASDCommon.Enums
{
    public static class LEDSupportedDeviceHelper
    {
        public static List<LEDSupportedDevice> GetUserAvailableItems()
        {
            // Enum.GetValues returns the values sorted by underlying value, and the list keeps
            // that order.
            var list = new List<LEDSupportedDevice>(Enum.GetValues(typeof(LEDSupportedDevice)).Cast<LEDSupportedDevice>());

            list.Remove(LEDSupportedDevice.DeviceIndependant);

            return list;

        }
    }

    public class VirtualGamepadTypeEnumHelper : DependencyObject
    {
        public static readonly DependencyProperty EnumProperty =
            DependencyProperty.RegisterAttached("Enum", typeof(Type), typeof(VirtualGamepadTypeEnumHelper), new PropertyMetadata(null, OnEnumChanged));


        public static Type GetEnum(DependencyObject obj)
        {
            return (Type)obj.GetValue(EnumProperty);
        }

        public static void SetEnum(DependencyObject obj, Type value)
        {
            obj.SetValue(EnumProperty, value);
        }


        static void OnEnumChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Only ItemsControl targets with a non-null Type value are handled; anything else
            // leaves ItemsSource untouched.
            var control = sender as ItemsControl;
            if (control != null)
            {
                var value = e.NewValue as Type;
                if (value != null)
                {
                    var array = Enum.GetValues(value);
                    // Both filters cast the value array to VirtualGamepadType[], so they expect
                    // the attached enum to be VirtualGamepadType.
                    if (!UtilsNative.IsWindows10OrHigher())
                    {
                        array = Array.FindAll((VirtualGamepadType[])array, val => val != VirtualGamepadType.XboxOneBT && val != VirtualGamepadType.NintendoSwitchPro);
                    }

                    if (Constants.HideVirtualDS3)
                    {
                        array = Array.FindAll((VirtualGamepadType[])array, val => val != VirtualGamepadType.SonyDualshock3);
                    }

                    control.ItemsSource = array;
                }
            }
        }
    }
}
