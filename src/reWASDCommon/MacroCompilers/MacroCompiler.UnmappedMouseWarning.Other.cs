/*
 * Holds two independent checks over profile data, with no shared state between them.
 * IsMouseUnmapped reports whether the left mouse button binding or, with advanced mapping
 * unlocked, the mouse directional group has been unmapped. IsJoyconPair tells whether the given
 * controller collections form one left and one right Joy-Con. Both methods return false rather
 * than throwing when their input is null.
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
        /// A null collection counts as nothing unmapped.
        /// </summary>
        private static bool IsMouseUnmapped(BaseXBBindingCollection bindingCollection, bool isAdvancedMappingFeatureUnlocked)
        {
            if (bindingCollection == null)
            {
                return false;
            }
            bool isMouseButtonUnmapped = false;
            bool isMouseDirectionalGroupUnmapped = false;
            if (bindingCollection.ControllerBindings != null)
            {
                // Only bindings whose key is the left mouse button and whose binding is flagged
                // unmapped are collected. Only the first match is inspected after that.
                var list = bindingCollection.ControllerBindings.Where(x => x.XBBinding != null &&
                                                            (Equals(x.XBBinding.KeyScanCode, KeyScanCodeV2.MouseButtonLeft) && x.XBBinding.IsUnmapped)).ToList();
                if (list.Count > 0)
                {
                    var isMapped = false;
                    // The binding still counts as mapped when its single activator has a mapped
                    // key whose description starts with "MOUSE_BTN_1", so unmapping the button and
                    // binding it back to itself gives no report.
                    if (list[0].XBBinding.SingleActivator != null)
                    {
                        isMapped = list[0].XBBinding.SingleActivator.MappedKey is not null && list[0].XBBinding.SingleActivator.MappedKey.Description.StartsWith("MOUSE_BTN_1");
                    }
                    // The result is true when the first match has no single activator, or its
                    // activator maps to another key or to nothing.
                    isMouseButtonUnmapped = !isMapped && list[0].XBBinding.IsUnmapped;
                }
            }

            // The directional group is ignored unless advanced mapping is unlocked, even if the
            // group itself is unmapped.
            if (isAdvancedMappingFeatureUnlocked && bindingCollection.MouseDirectionalGroup != null)
            {
                isMouseDirectionalGroupUnmapped = bindingCollection.MouseDirectionalGroup.IsUnmapped;
            }
            // Either condition alone is enough to report the mouse as unmapped.
            return (isMouseDirectionalGroupUnmapped || isMouseButtonUnmapped);
        }

        /// <summary>
        /// Returns true only when exactly two entries have a known family, both are gamepad
        /// families, and the first gamepad types of those two entries are the left and right
        /// Joy-Con in either order. Null or empty input returns false.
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

            var isJoycon = false;
            // Entries with an Unknown family are dropped before counting. For example, three
            // entries where one is Unknown can still form a pair.
            var filteredControllerProfiles = controllerInfos.Where(x => x.ControllerFamily != ControllerFamily.Unknown).ToList();
            if (filteredControllerProfiles.Count == 2)
            {
                if (filteredControllerProfiles.All(x => x.ControllerFamily.IsGamepad()))
                {
                    // Only the first gamepad-type entry of each collection is compared, and
                    // ControllerProfileInfos must not be null or Where throws.
                    var type1 = filteredControllerProfiles[0].ControllerProfileInfos
                        .Where(controllerProfileInfos => controllerProfileInfos.ControllerType.IsGamepad())
                        .Select(controllerProfileInfos => controllerProfileInfos.ControllerType).FirstOrDefault();

                    var type2 = filteredControllerProfiles[1].ControllerProfileInfos
                        .Where(controllerProfileInfos => controllerProfileInfos.ControllerType.IsGamepad())
                        .Select(controllerProfileInfos => controllerProfileInfos.ControllerType).FirstOrDefault();

                    // Together with the next check this accepts either order. For example, types
                    // [R, L] set the result through the second check.
                    if (type1 == ControllerTypeEnum.NintendoSwitchJoyConL && type2 == ControllerTypeEnum.NintendoSwitchJoyConR)
                    {
                        isJoycon = true;
                    }
                    if (type1 == ControllerTypeEnum.NintendoSwitchJoyConR && type2 == ControllerTypeEnum.NintendoSwitchJoyConL)
                    {
                        isJoycon = true;
                    }
                }
            }

            return isJoycon;
        }
    }
}
