/*
 * Maps each LEDSupportedDevice to the LED features allowed for it. Each yes/no test is a switch
 * whose listed cases fall through to one return, and every other device gets the opposite answer.
 * The rest of the file supplies a device's fixed base color and blink mode, the list of color
 * modes to offer (where IsMonochromeColor decides whether Rainbow is dropped), and the byte value
 * for one player LED. No method keeps state, so calls can come in any order.
 */
using System;
using System.Collections.Generic;
using JalraLia.NET.Base.ColorStuff;
using reWASDCommon.Infrastructure.Enums;

// ReSharper disable once CheckNamespace
namespace XBEliteWPF.Utils.Extensions
{
    public static class LEDSupportedDeviceExtensions
    {
        /// <summary>
        /// Ten devices count as gamepads, and every other device returns false.
        /// </summary>
        public static bool IsGamepad(this LEDSupportedDevice d)
        {
            switch (d)
            {
                case LEDSupportedDevice.DualShock4: 
                case LEDSupportedDevice.DualSense: 
                case LEDSupportedDevice.DualShock3:
                case LEDSupportedDevice.PS3Navigation:
                case LEDSupportedDevice.Steam:
                case LEDSupportedDevice.XBoxElite2:
                case LEDSupportedDevice.XBoxOneSX:
                case LEDSupportedDevice.Nintendo:
                case LEDSupportedDevice.NintendoOnline:
                case LEDSupportedDevice.Flydigi:
                    return true;
            }

            return false;
        }
        /// <summary>
        /// Accepts exactly the same ten devices as IsGamepad.
        /// </summary>
        public static bool IsExclusiveLEDAccessAllowed(this LEDSupportedDevice d)
        {
            switch (d)
            {
                case LEDSupportedDevice.DualShock4: 
                case LEDSupportedDevice.DualSense: 
                case LEDSupportedDevice.DualShock3:
                case LEDSupportedDevice.PS3Navigation:
                case LEDSupportedDevice.Steam:
                case LEDSupportedDevice.XBoxElite2:
                case LEDSupportedDevice.XBoxOneSX:
                case LEDSupportedDevice.Nintendo:
                case LEDSupportedDevice.NintendoOnline:
                case LEDSupportedDevice.Flydigi:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Player LED indication is limited to DualShock3, DualSense and both Nintendo entries.
        /// PS3Navigation is handled by the custom variant below.
        /// </summary>
        public static bool IsPlayerLEDIndicationAllowed(this LEDSupportedDevice d)
        {
            switch (d)
            {
                case LEDSupportedDevice.DualShock3:
                case LEDSupportedDevice.DualSense:
                case LEDSupportedDevice.NintendoOnline:
                case LEDSupportedDevice.Nintendo:
                    return true;

            }

            return false;
        }

        /// <summary>
        /// Only PS3Navigation returns true here, so no device passes both this test and
        /// IsPlayerLEDIndicationAllowed.
        /// </summary>
        public static bool IsPlayerLEDCustomIndicationAllowed(this LEDSupportedDevice d)
        {
            switch (d)
            {
                case LEDSupportedDevice.PS3Navigation:
                    return true;

            }

            return false;
        }

        /// <summary>
        /// Eight devices allow the low-battery indication, and Steam and NintendoOnline are the
        /// ones left out.
        /// </summary>
        public static bool IsBatteryLowIndicationAllowed(this LEDSupportedDevice d)
        {
            switch (d)
            {
                case LEDSupportedDevice.DualShock4:
                case LEDSupportedDevice.DualShock3:
                case LEDSupportedDevice.DualSense:
                case LEDSupportedDevice.PS3Navigation:
                case LEDSupportedDevice.XBoxElite2:
                case LEDSupportedDevice.XBoxOneSX:
                case LEDSupportedDevice.Nintendo:
                case LEDSupportedDevice.Flydigi:
                    return true;
            }

            return false;
        }
        
        /// <summary>
        /// Critical battery indication is narrower: only DualShock4, DualSense and Flydigi.
        /// </summary>
        public static bool IsBatteryCriticalIndicationAllowed(this LEDSupportedDevice d)
        {
            switch (d)
            {
                case LEDSupportedDevice.DualShock4:
                case LEDSupportedDevice.DualSense:
                case LEDSupportedDevice.Flydigi:
                    return true;
            }

            return false;
        }

        public static bool IsBatteryColorIndicationAllowed(this LEDSupportedDevice d)
        {
            switch (d)
            {
                case LEDSupportedDevice.DualShock4:
                case LEDSupportedDevice.DualSense:
                case LEDSupportedDevice.XBoxElite2:
                case LEDSupportedDevice.XBoxOneSX:
                case LEDSupportedDevice.Nintendo:
                case LEDSupportedDevice.Flydigi:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Limited to five devices, so Steam, Flydigi, NintendoOnline, DualShock3 and PS3Navigation
        /// return false.
        /// </summary>
        public static bool IsAllowedOnDeviceConnected(this LEDSupportedDevice d)
        {
            switch (d)
            {
                case LEDSupportedDevice.Nintendo:
                case LEDSupportedDevice.DualShock4:
                case LEDSupportedDevice.DualSense:
                case LEDSupportedDevice.XBoxOneSX:
                case LEDSupportedDevice.XBoxElite2:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The default is inverted: every device returns true except DualShock3, NintendoOnline and
        /// PS3Navigation, so a device not listed anywhere in this class still passes.
        /// </summary>
        public static bool IsChangeColorOnSlotAndShiftChangeAllowed(this LEDSupportedDevice d)
        {
            switch (d)
            {
                case LEDSupportedDevice.DualShock3:
                case LEDSupportedDevice.NintendoOnline:
                case LEDSupportedDevice.PS3Navigation:
                    return false;
            }

            return true;
        }



        /// <summary>
        /// Five devices are monochrome, and for them GetSupportedLEDColorModesColor removes
        /// Rainbow.
        /// </summary>
        public static bool IsMonochromeColor(this LEDSupportedDevice d)
        {
            switch (d)
            {
                case LEDSupportedDevice.DualShock3:
                case LEDSupportedDevice.PS3Navigation:
                case LEDSupportedDevice.Nintendo:
                case LEDSupportedDevice.XBoxOneSX:
                case LEDSupportedDevice.Steam:
                    return true;
            }

            return false;
        }
        public static bool HasMicrophoneLed(this LEDSupportedDevice d)
        {
            switch (d)
            {
                case LEDSupportedDevice.DualSense:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Nintendo gets Blue and every other device gets White, whether or not IsMonochromeColor
        /// holds for it.
        /// </summary>
        public static Color GetMonoChromeBaseColor(this LEDSupportedDevice d)
        {
            if (d == LEDSupportedDevice.Nintendo)
                return Colors.Blue;

            return Colors.White;
        }

        /// <summary>
        /// DualShock3 alone gets the Сonsistently mode, and every other device blinks Together.
        /// </summary>
        public static LEDBlinkMode GetBlinkMode(this LEDSupportedDevice d)
        {
            if (d == LEDSupportedDevice.DualShock3)
                return LEDBlinkMode.Сonsistently;

            return LEDBlinkMode.Together;
        }
        public static List<LEDColorMode> GetSupportedLEDColorModesColor(this LEDSupportedDevice d, bool isMicrophone)
        {
            // The microphone list ignores the device and always holds None, Solid and Breath, in
            // that order.
            if (isMicrophone)
            {
                return new List<LEDColorMode>()
                {
                    LEDColorMode.None,
                    LEDColorMode.Solid,
                    LEDColorMode.Breath
                };
            }

            // Starts from every LEDColorMode value in the order Enum.GetValues returns them, in a
            // new list on each call, so callers can change it freely.
            var colorModes = new List<LEDColorMode>((LEDColorMode[]) Enum.GetValues(typeof(LEDColorMode)));

            if (d.IsMonochromeColor())
            {
                // Only Rainbow is removed, so monochrome devices keep every other mode, Solid and
                // Breath included.
                colorModes.Remove(LEDColorMode.Rainbow);
            }

            return colorModes;
        }

        public static byte GetPlayerLedIndicators(this LEDSupportedDevice d, int ledNumber)
        {
            // Stays 0 when DualSense gets a ledNumber outside 0 to 3.
            byte value = 0;
            // DualSense uses a fixed table of four values instead of a single bit, so for example
            // ledNumber 2 gives 21.
            if (d == LEDSupportedDevice.DualSense)
            {
                switch (ledNumber)
                {
                    case 0:
                        value = 4;
                        break;

                    case 1:
                        value = 10;
                        break;

                    case 2:
                        value = 21;
                        break;

                    case 3:
                        value = 27;
                        break;
                }
            }
            else
            {
                // Other devices get one bit per LED: ledNumber 0 gives 1 and 3 gives 8, while 8
                // gives 0 because the set bit lies outside the byte.
                value = (byte) (1 << ledNumber);
            }

            return value;
        }
    }
}
