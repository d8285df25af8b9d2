/*
 * Builds the byte sequences and bit masks that the macro compiler emits for a remapping profile,
 * plus helpers that decide which controls to analyze and how to label them in traces. Stick
 * response curves pass through PrepareDeflectionPointsForCompiler, which takes four horizontal
 * points and can rescale them around a dead zone, and then through InitDeflection, which encodes
 * each point as two little-endian 16-bit fields. Remap flags live in a uint the caller owns and
 * passes by ref. The public Set/Reset wrappers go through Change* methods down to SetRemapFlag and
 * ResetRemapFlag, which ignore any value outside the eleven known single bits. Feature flags,
 * device statistics flags, trigger indices and timer periods come from small stateless lookups, so
 * no state carries over between calls.
 */
using JalraLia.NET.Base.Utils.ExtensionMethods;
using JalraLia.Services.RemapService.Enums;
using BelsaZo;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.ExternalDeviceRelations;
using XBEliteWPF.Infrastructure.HID.Enums;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using static BelsaZo.JALRALIA_REWASD_SERVICE;
using GamepadButton = reWASDCommon.Infrastructure.Enums.GamepadButton;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// ORs a single remap bit into the caller's mask. The accepted bits are 1, 2, 4, 8, 16, 64,
        /// 128, 256, 512, 1024 and 2048. Any other value is ignored without error, and that
        /// includes combined masks such as 3 and the bit 32.
        /// </summary>
        private static void SetRemapFlag(ref uint destination, uint flag)
        {
            if (flag != 1u &&
                flag != 2u &&
                flag != 256u &&
                flag != 512u &&
                flag != 4u &&
                flag != 1024u &&
                flag != 2048u &&
                flag != 8u &&
                flag != 16u &&
                flag != 128u &&
                flag != 64u)
            {
                return;
            }
            destination |= flag;
        }

        /// <summary>
        /// Clears one known remap bit. Unknown values, and bits that are not set, leave the mask
        /// untouched.
        /// </summary>
        private static void ResetRemapFlag(ref uint destination, uint flag)
        {
            if (flag != 1u &&
                flag != 2u &&
                flag != 256u &&
                flag != 512u &&
                flag != 4u &&
                flag != 1024u &&
                flag != 2048u &&
                flag != 8u &&
                flag != 16u &&
                flag != 128u &&
                flag != 64u)
            {
                return;
            }
            if (IsRemapFlagPresent(ref destination, flag))
            {
                destination &= ~flag;
            }
        }

        /// <summary>
        /// Returns true only when the flag is one of the eleven known single bits and that bit is
        /// set in the mask. An unknown flag returns false even if its bits are set.
        /// </summary>
        private static bool IsRemapFlagPresent(ref uint destination, uint flag)
        {
            if (flag != 1u &&
                flag != 2u &&
                flag != 256u &&
                flag != 512u &&
                flag != 4u &&
                flag != 1024u &&
                flag != 2048u &&
                flag != 8u &&
                flag != 16u &&
                flag != 128u &&
                flag != 64u)
            {
                return false;
            }
            return Convert.ToBoolean(destination & flag);
        }

        /// <summary>
        /// Checks each known bit in turn. A mask that holds only bits outside the known set, such
        /// as 32, returns false.
        /// </summary>
        private static bool IsAnyRemapFlagPresent(ref uint destination)
        {
            return IsRemapFlagPresent(ref destination, 1u) ||
                IsRemapFlagPresent(ref destination, 2u) ||
                IsRemapFlagPresent(ref destination, 256u) ||
                IsRemapFlagPresent(ref destination, 512u) ||
                IsRemapFlagPresent(ref destination, 4u) ||
                IsRemapFlagPresent(ref destination, 1024u) ||
                IsRemapFlagPresent(ref destination, 2048u) ||
                IsRemapFlagPresent(ref destination, 8u) ||
                IsRemapFlagPresent(ref destination, 16u) ||
                IsRemapFlagPresent(ref destination, 128u) ||
                IsRemapFlagPresent(ref destination, 64u);
        }

        /// <summary>
        /// Bit 1 marks buttons as remapped.
        /// </summary>
        private static bool IsRemapFlagButtonsPresent(ref uint destination)
        {
            return IsRemapFlagPresent(ref destination, 1u);
        }

        /// <summary>
        /// Bit 2 marks triggers. The per-side trigger bits 256 and 512 are not checked here.
        /// </summary>
        private static bool IsRemapFlagTriggersPresent(ref uint destination)
        {
            return IsRemapFlagPresent(ref destination, 2u);
        }

        /// <summary>
        /// Bit 4 marks sticks. The per-side stick bits 1024 and 2048 are not checked here.
        /// </summary>
        private static bool IsRemapFlagSticksPresent(ref uint destination)
        {
            return IsRemapFlagPresent(ref destination, 4u);
        }

        /// <summary>
        /// Bit 8 marks motors.
        /// </summary>
        private static bool IsRemapFlagMotorsPresent(ref uint destination)
        {
            return IsRemapFlagPresent(ref destination, 8u);
        }

        /// <summary>
        /// Bit 16 marks LEDs. This is the only presence check that is public.
        /// </summary>
        public static bool IsRemapFlagLedsPresent(ref uint destination)
        {
            return IsRemapFlagPresent(ref destination, 16u);
        }

        /// <summary>
        /// Bit 128 marks the touchpad.
        /// </summary>
        private static bool IsRemapFlagTouchpadPresent(ref uint destination)
        {
            return IsRemapFlagPresent(ref destination, 128u);
        }

        /// <summary>
        /// Bit 64 marks the gyro.
        /// </summary>
        private static bool IsRemapFlagGyroPresent(ref uint destination)
        {
            return IsRemapFlagPresent(ref destination, 64u);
        }

        private static void ChangeRemapFlagButtons(ref uint destination, bool value)
        {
            if (value)
            {
                MacroCompiler.SetRemapFlag(ref destination, 1u);
                return;
            }
            MacroCompiler.ResetRemapFlag(ref destination, 1u);
        }

        /// <summary>
        /// Setting is additive. Passing false for a side does not clear a side bit that is already
        /// set; only the reset path clears bits 256 and 512 together with bit 2.
        /// </summary>
        private static void ChangeRemapFlagTriggers(ref uint destination, bool value, bool leftTriggerUnmap, bool rightTriggerUnmap)
        {
            if (value)
            {
                MacroCompiler.SetRemapFlag(ref destination, 2u);

                // The left-trigger bit 256 is set only together with the general trigger bit 2.
                if (leftTriggerUnmap)
                {
                    MacroCompiler.SetRemapFlag(ref destination, 256u);
                }

                if (rightTriggerUnmap)
                {
                    MacroCompiler.SetRemapFlag(ref destination, 512u);
                }
                   
                return;
            }
            // Clearing the general trigger bit also clears both side bits, so no side bit is left
            // without bit 2.
            MacroCompiler.ResetRemapFlag(ref destination, 2u);
            MacroCompiler.ResetRemapFlag(ref destination, 256u);
            MacroCompiler.ResetRemapFlag(ref destination, 512u);

        }

        /// <summary>
        /// Works like the trigger version, with bit 4 for sticks and 1024/2048 for the left and
        /// right sides. Passing false for a side while setting leaves any existing side bit in
        /// place.
        /// </summary>
        private static void ChangeRemapFlagSticks(ref uint destination, bool value, bool leftStickUnmap, bool rightStickUnmap)
        {
            if (value)
            {
                MacroCompiler.SetRemapFlag(ref destination, 4u);

                if (leftStickUnmap)
                {
                    MacroCompiler.SetRemapFlag(ref destination, 1024u);
                }

                if (rightStickUnmap)
                {
                    MacroCompiler.SetRemapFlag(ref destination, 2048u);
                }

                return;
            }
            // The reset clears all three stick bits, so no side bit can outlive the general stick
            // bit.
            MacroCompiler.ResetRemapFlag(ref destination, 4u);
            MacroCompiler.ResetRemapFlag(ref destination, 1024u);
            MacroCompiler.ResetRemapFlag(ref destination, 2048u);

        }

        private static void ChangeRemapFlagMotors(ref uint destination, bool value)
        {
            if (value)
            {
                MacroCompiler.SetRemapFlag(ref destination, 8u);
                return;
            }
            MacroCompiler.ResetRemapFlag(ref destination, 8u);
        }

        private static void ChangeRemapFlagLeds(ref uint destination, bool value)
        {
            if (value)
            {
                MacroCompiler.SetRemapFlag(ref destination, 16u);
                return;
            }
            MacroCompiler.ResetRemapFlag(ref destination, 16u);
        }

        private static void ChangeRemapFlagTouchpad(ref uint destination, bool value)
        {
            if (value)
            {
                MacroCompiler.SetRemapFlag(ref destination, 128u);
                return;
            }
            MacroCompiler.ResetRemapFlag(ref destination, 128u);
        }

        private static void ChangeRemapFlagGyro(ref uint destination, bool value)
        {
            if (value)
            {
                MacroCompiler.SetRemapFlag(ref destination, 64u);
                return;
            }
            MacroCompiler.ResetRemapFlag(ref destination, 64u);
        }

        public static void SetRemapFlagButtons(ref uint destination)
        {
            MacroCompiler.ChangeRemapFlagButtons(ref destination, true);
        }

        private static void ResetRemapFlagButtons(ref uint destination)
        {
            MacroCompiler.ChangeRemapFlagButtons(ref destination, false);
        }

        public static void SetRemapFlagTriggers(ref uint destination, bool leftTriggerUnmap, bool rightTriggerUnmap)
        {
            MacroCompiler.ChangeRemapFlagTriggers(ref destination, true, leftTriggerUnmap, rightTriggerUnmap);
        }

        private static void ResetRemapFlagTriggers(ref uint destination)
        {
            MacroCompiler.ChangeRemapFlagTriggers(ref destination, false, false, false);
        }

        public static void SetRemapFlagSticks(ref uint destination, bool leftStickUnmap, bool rightStickUnmap)
        {
            MacroCompiler.ChangeRemapFlagSticks(ref destination, true, leftStickUnmap, rightStickUnmap);
        }

        private static void ResetRemapFlagSticks(ref uint destination)
        {
            MacroCompiler.ChangeRemapFlagSticks(ref destination, false, false, false);
        }

        public static void SetRemapFlagMotors(ref uint destination)
        {
            MacroCompiler.ChangeRemapFlagMotors(ref destination, true);
        }

        public static void ResetRemapFlagMotors(ref uint destination)
        {
            MacroCompiler.ChangeRemapFlagMotors(ref destination, false);
        }

        public static void SetRemapFlagLeds(ref uint destination)
        {
            MacroCompiler.ChangeRemapFlagLeds(ref destination, true);
        }

        public static void ResetRemapFlagLeds(ref uint destination)
        {
            MacroCompiler.ChangeRemapFlagLeds(ref destination, false);
        }


        private static void SetRemapFlagTouchpad(ref uint destination)
        {
            MacroCompiler.ChangeRemapFlagTouchpad(ref destination, true);
        }

        private static void ResetRemapFlagTouchpad(ref uint destination)
        {
            MacroCompiler.ChangeRemapFlagTouchpad(ref destination, false);
        }

        private static void SetRemapFlagGyro(ref uint destination)
        {
            MacroCompiler.ChangeRemapFlagGyro(ref destination, true);
        }

        private static void ResetRemapFlagGyro(ref uint destination)
        {
            MacroCompiler.ChangeRemapFlagGyro(ref destination, false);
        }

        /// <summary>
        /// Finds the relation stored for a game, config and set of controllers. It returns null on
        /// null inputs, an empty id array, an id array of only zeros, or when nothing matches. If
        /// several items match, the first in list order is returned.
        /// </summary>
        private static ExternalDeviceRelation GetExternalDeviceRelation(List<ExternalDeviceRelation> externalDeviceRelationsCollection, string gameName, string configName, ulong[] controllerIds)
        {
            if (controllerIds == null || externalDeviceRelationsCollection == null)
            {
                return null;
            }
            if (controllerIds.Length == 0 || controllerIds.All(x => x == 0))
            {
                return null;
            }
            // Zero ids are treated as empty slots and removed before comparing. For example, [0,
            // 42, 17] is compared as [42, 17].
            var compareIdsArray = new List<ulong>(controllerIds).Where(x => x != 0).ToArray();

            // The names must match exactly, with ordinal, case-sensitive string equality. The ids
            // must have the same count and the same set of values, with order ignored, so [42, 17]
            // matches a stored [17, 42].
            return externalDeviceRelationsCollection.FirstOrDefault(item => item.GameName == gameName && item.ConfigName == configName
                && item.ControllerIds != null && item.ControllerIds.Count == compareIdsArray.Length
                && !item.ControllerIds.Except(compareIdsArray).Any()
                && !compareIdsArray.Except(item.ControllerIds).Any());
        }
    }
}
