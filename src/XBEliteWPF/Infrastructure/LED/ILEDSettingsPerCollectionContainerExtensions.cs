/*
 * Maps a nullable shift number to one of five LED collection slots held by an
 * ILEDSettingsPerCollectionContainer, fills those slots with device-specific default colors, and
 * forwards each slot's change event to the container. GetShiftSettings reads a slot,
 * SetDefaultLEDSettingsPerCollections writes the slots using colors from GetDefaultColor, and
 * AttachOnSettingsChanged subscribes to them. The slots must be filled before
 * AttachOnSettingsChanged runs, since it dereferences all five without null checks.
 */
using System;
using JalraLia.NET.Common.Utils;
using XBEliteWPF.Infrastructure.LED;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using XBEliteWPF.ChangeObjects.Support;
using System.Windows.Media;

namespace XBEliteWPF.Infrastructure.LED
{
    public static class ILEDSettingsPerCollectionContainerExtensions
    {
        /// <summary>
        /// No shift (null) selects the main slot, and Shift1 through Shift4 each select their own
        /// slot. Any other enum value throws ArgumentOutOfRangeException, so adding a shift value
        /// needs a new case here.
        /// </summary>
        public static LEDSettingsPerCollection GetShiftSettings(this ILEDSettingsPerCollectionContainer instance, ShiftModificatorNum? shift)
        {
            switch (shift)
            {
                case null:
                    return instance.MainLEDSettings;
                case ShiftModificatorNum.Shift1:
                    return instance.Shift1LEDSettings;
                case ShiftModificatorNum.Shift2:
                    return instance.Shift2LEDSettings;
                case ShiftModificatorNum.Shift3:
                    return instance.Shift3LEDSettings;
                case ShiftModificatorNum.Shift4:
                    return instance.Shift4LEDSettings;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }


        /// <summary>
        /// With forceRecreate true, the default, all five slots are replaced by new objects, which
        /// drops any subscriptions made on the old ones. With false, only null slots are filled, so
        /// existing settings survive. The same device and isMicrophone values go into every slot it
        /// creates.
        /// </summary>
        public static void SetDefaultLEDSettingsPerCollections(this ILEDSettingsPerCollectionContainer instance,
            bool forceRecreate = true,
            LEDSupportedDevice device = LEDSupportedDevice.DeviceIndependant,
            bool isMicrophone = false)
        {
            // The null check is what lets a partially filled container be completed with
            // forceRecreate false.
            if (forceRecreate || instance.MainLEDSettings == null)
            {
                // Index 0 falls into GetDefaultColor's default branch, giving the device's main
                // color.
                instance.MainLEDSettings = new LEDSettingsPerCollection(null,
                    GetDefaultColor(0, device),
                    device,
                    isMicrophone);
            }

            if (forceRecreate || instance.Shift1LEDSettings == null)
            {
                instance.Shift1LEDSettings = new LEDSettingsPerCollection(ShiftModificatorNum.Shift1,
                    GetDefaultColor(1, device),
                    device,
                    isMicrophone);
            }

            if (forceRecreate || instance.Shift2LEDSettings == null)
            {
                instance.Shift2LEDSettings = new LEDSettingsPerCollection(ShiftModificatorNum.Shift2,
                    GetDefaultColor(2, device),
                    device,
                    isMicrophone);
            }

            if (forceRecreate || instance.Shift3LEDSettings == null)
            {
                instance.Shift3LEDSettings = new LEDSettingsPerCollection(ShiftModificatorNum.Shift3,
                    GetDefaultColor(3, device),
                    device,
                    isMicrophone);
            }

            if (forceRecreate || instance.Shift4LEDSettings == null)
            {
                instance.Shift4LEDSettings = new LEDSettingsPerCollection(ShiftModificatorNum.Shift4,
                    GetDefaultColor(4, device),
                    device,
                    isMicrophone);
            }
        }

        /// <summary>
        /// Picks one of three color tables by device: XBoxElite2, Flydigi, or the generic table for
        /// every other device. Within a table, shift 1 to 4 picks that shift's color, and any other
        /// number, such as 0, 5 or -1, picks the main color. For example, (2, Flydigi) yields
        /// LEDFlydigiColorShift2Collection.
        /// </summary>
        private static Color GetDefaultColor(int shift, LEDSupportedDevice device)
        {
            Color defaultColor;
            switch (device)
            {
                case LEDSupportedDevice.XBoxElite2:
                    switch (shift)
                    {
                        case 1:
                            defaultColor = reWASDCommon.Infrastructure.Constants.LEDEliteColorShift1Collection;
                            break;
                        case 2:
                            defaultColor = reWASDCommon.Infrastructure.Constants.LEDEliteColorShift2Collection;
                            break;
                        case 3:
                            defaultColor = reWASDCommon.Infrastructure.Constants.LEDEliteColorShift3Collection;
                            break;
                        case 4:
                            defaultColor = reWASDCommon.Infrastructure.Constants.LEDEliteColorShift4Collection;
                            break;
                        default:
                            defaultColor = reWASDCommon.Infrastructure.Constants.LEDEliteColorMainCollection;
                            break;
                    }
                    break;
                case LEDSupportedDevice.Flydigi:
                    switch (shift)
                    {
                        case 1:
                            defaultColor = reWASDCommon.Infrastructure.Constants.LEDFlydigiColorShift1Collection;
                            break;
                        case 2:
                            defaultColor = reWASDCommon.Infrastructure.Constants.LEDFlydigiColorShift2Collection;
                            break;
                        case 3:
                            defaultColor = reWASDCommon.Infrastructure.Constants.LEDFlydigiColorShift3Collection;
                            break;
                        case 4:
                            defaultColor = reWASDCommon.Infrastructure.Constants.LEDFlydigiColorShift4Collection;
                            break;
                        default:
                            defaultColor = reWASDCommon.Infrastructure.Constants.LEDFlydigiColorMainCollection;
                            break;
                    }
                    break;
                default:
                    switch (shift)
                    {
                        case 1:
                            defaultColor = reWASDCommon.Infrastructure.Constants.LEDColorShift1Collection;
                            break;
                        case 2:
                            defaultColor = reWASDCommon.Infrastructure.Constants.LEDColorShift2Collection;
                            break;
                        case 3:
                            defaultColor = reWASDCommon.Infrastructure.Constants.LEDColorShift3Collection;
                            break;
                        case 4:
                            defaultColor = reWASDCommon.Infrastructure.Constants.LEDColorShift4Collection;
                            break;
                        default:
                            defaultColor = reWASDCommon.Infrastructure.Constants.LEDColorMainCollection;
                            break;
                    }
                    break;
            }

            return defaultColor;
        }

        /// <summary>
        /// Each slot's OnSettingsChanged is routed to RaiseOnLEDSettingsChanged, so a change in any
        /// one collection notifies the container's listeners. The handlers are lambdas and cannot
        /// be removed. Calling this twice makes every change raise the container event twice. Slots
        /// replaced later by SetDefaultLEDSettingsPerCollections need this to be called again.
        /// </summary>
        public static void AttachOnSettingsChanged(this ILEDSettingsPerCollectionContainer instance)
        {
            instance.MainLEDSettings.OnSettingsChanged += (sender, args) => instance.RaiseOnLEDSettingsChanged();
            instance.Shift1LEDSettings.OnSettingsChanged += (sender, args) => instance.RaiseOnLEDSettingsChanged();
            instance.Shift2LEDSettings.OnSettingsChanged += (sender, args) => instance.RaiseOnLEDSettingsChanged();
            instance.Shift3LEDSettings.OnSettingsChanged += (sender, args) => instance.RaiseOnLEDSettingsChanged();
            instance.Shift4LEDSettings.OnSettingsChanged += (sender, args) => instance.RaiseOnLEDSettingsChanged();
        }
    }
}
