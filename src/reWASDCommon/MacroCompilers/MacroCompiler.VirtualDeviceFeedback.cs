using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    /// <summary>
    /// The hardware-to-virtual loops that carry the virtual gamepad's rumble back to the physical
    /// motors and the physical gyro to the virtual gamepad, and the small filters the trackpad and
    /// mouse-stick macros use. Each loop ends with a timer tick ({ 20, period, 0 }) and a jump back
    /// to its start.
    /// </summary>
    public static partial class MacroCompiler
    {
        /// <summary>
        /// The four virtual motor read commands (command_x36..x39) in the order main left, main
        /// right, trigger left, trigger right; the destination commands follow the same order.
        /// </summary>
        private const byte VirtualMotorSourceFirst = 54;

        /// <summary>
        /// The loop that carries one virtual motor (srcMotor, 54 to 57) to the physical pad
        /// (controllerIndexBitmask): every tick it reads the motor into varVirtualCur and, when the
        /// value changed since varVirtualPrev, writes it, scaled by the motor's vibration settings,
        /// to the motor's own destination (dstMotor, a block of four commands in the same order)
        /// unless that motor is turned off, and to every motor set to play instead of it. A
        /// trigger motor is read only from a virtual Xbox One gamepad and written only to a pad
        /// with trigger motors. Null settings (the licence does not unlock vibration settings)
        /// pass the motor on unchanged. Returns null when nothing would be written.
        /// </summary>
        private static byte[] VirtualMotorPress(VirtualGamepadType virtualGamepadType, bool controllerTriggerRumbleMotorPresent,
            ushort controllerIndexBitmask, byte srcMotor, byte dstMotor, byte varVirtualPrev, byte varVirtualCur, Performance performance,
            VibrationSettings mainLeft, VibrationSettings mainRight, VibrationSettings triggerLeft, VibrationSettings triggerRight)
        {
            List<KeyValuePair<byte, VibrationSettings>> destinations = GetVirtualMotorDestinations(virtualGamepadType, controllerTriggerRumbleMotorPresent,
                srcMotor, dstMotor, mainLeft, mainRight, triggerLeft, triggerRight);
            if (destinations == null)
            {
                return null;
            }

            List<byte[]> body = new List<byte[]>();
            foreach (KeyValuePair<byte, VibrationSettings> destination in destinations)
            {
                body.Add(ApplyMotorInternal(controllerIndexBitmask, destination.Key, varVirtualCur, destination.Value));
            }
            body.Add(new byte[] { 182, varVirtualPrev, varVirtualCur });
            byte[] bodyBytes = body.SelectMany(x => x).ToArray();

            List<byte[]> macro = new List<byte[]>
            {
                // The previous value starts at 0xFFFF, which no motor value equals, so the first
                // tick always writes.
                new byte[] { 150, varVirtualPrev, 0xFF, 0xFF }
            };
            int loopStart = XBUtils.GetListRangeElementsTotalSize(ref macro, 0, macro.Count);
            macro.Add(GetVirtualMotorInternal(srcMotor, varVirtualCur));
            macro.Add(new byte[] { 189, varVirtualCur, varVirtualPrev, (byte)(bodyBytes.Length % 256), (byte)(bodyBytes.Length / 256) });
            macro.Add(bodyBytes);
            macro.Add(new byte[] { 20, GetVirtualTimerPeriod(performance), 0 });
            int jumpBack = loopStart - (XBUtils.GetListRangeElementsTotalSize(ref macro, 0, macro.Count) + 3);
            macro.Add(new byte[] { 6, (byte)(jumpBack & 0xFF), (byte)((jumpBack >> 8) & 0xFF) });

            return macro.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// The release of the motor loop: every destination VirtualMotorPress writes to is set to
        /// zero (dstMotor is the first of the four stop commands, in the same order). Returns null
        /// when there is no destination.
        /// </summary>
        private static byte[] VirtualMotorRelease(VirtualGamepadType virtualGamepadType, bool controllerTriggerRumbleMotorPresent,
            ushort controllerIndexBitmask, byte srcMotor, byte dstMotor,
            VibrationSettings mainLeft, VibrationSettings mainRight, VibrationSettings triggerLeft, VibrationSettings triggerRight)
        {
            List<KeyValuePair<byte, VibrationSettings>> destinations = GetVirtualMotorDestinations(virtualGamepadType, controllerTriggerRumbleMotorPresent,
                srcMotor, dstMotor, mainLeft, mainRight, triggerLeft, triggerRight);
            if (destinations == null)
            {
                return null;
            }

            return destinations.SelectMany(destination => ApplyZeroMotorInternal(controllerIndexBitmask, destination.Key))
                .Concat(new byte[] { 0 }).ToArray();
        }

        /// <summary>
        /// The physical motors one virtual motor drives, each with the settings that scale it.
        /// dstMotorOfSource is the command of the source motor's own destination; the other motors'
        /// commands are at the same distance from theirs.
        /// </summary>
        private static List<KeyValuePair<byte, VibrationSettings>> GetVirtualMotorDestinations(VirtualGamepadType virtualGamepadType,
            bool controllerTriggerRumbleMotorPresent, byte srcMotor, byte dstMotorOfSource,
            VibrationSettings mainLeft, VibrationSettings mainRight, VibrationSettings triggerLeft, VibrationSettings triggerRight)
        {
            int sourceIndex = srcMotor - VirtualMotorSourceFirst;
            if (sourceIndex < 0 || sourceIndex > 3)
            {
                return null;
            }

            bool isTriggerSource = sourceIndex >= 2;
            if (isTriggerSource && virtualGamepadType != VirtualGamepadType.XboxOneBT)
            {
                return null;
            }

            byte dstMotorFirst = (byte)(dstMotorOfSource - sourceIndex);
            var destinations = new List<KeyValuePair<byte, VibrationSettings>>();

            CheckVibrationSettings(srcMotor, mainLeft, mainRight, triggerLeft, triggerRight,
                out VibrationSettings vibrationSettings, out bool vibrationTurnedOff, out bool externalVibrationPresent);

            if (mainLeft == null || mainRight == null || triggerLeft == null || triggerRight == null)
            {
                // Without settings the motor goes to its own destination at full strength.
                if (!isTriggerSource || controllerTriggerRumbleMotorPresent)
                {
                    destinations.Add(new KeyValuePair<byte, VibrationSettings>(dstMotorOfSource, new VibrationSettings()));
                }
                return destinations.Count > 0 ? destinations : null;
            }

            if (vibrationSettings != null && !vibrationTurnedOff && (!isTriggerSource || controllerTriggerRumbleMotorPresent))
            {
                destinations.Add(new KeyValuePair<byte, VibrationSettings>(dstMotorOfSource, vibrationSettings));
            }

            if (externalVibrationPresent)
            {
                VibrationSettings[] motors = { mainLeft, mainRight, triggerLeft, triggerRight };
                for (int motorIndex = 0; motorIndex < motors.Length; motorIndex++)
                {
                    if (motorIndex == sourceIndex || (motorIndex >= 2 && !controllerTriggerRumbleMotorPresent))
                    {
                        continue;
                    }

                    VibrationSettings motor = motors[motorIndex];
                    bool playsInstead = sourceIndex switch
                    {
                        0 => motor.InsteadOfMainLeft,
                        1 => motor.InsteadOfMainRight,
                        2 => motor.InsteadOfTriggerLeft,
                        _ => motor.InsteadOfTriggerRight
                    };
                    if (playsInstead)
                    {
                        destinations.Add(new KeyValuePair<byte, VibrationSettings>((byte)(dstMotorFirst + motorIndex), motor));
                    }
                }
            }

            return destinations.Count > 0 ? destinations : null;
        }

        /// <summary>
        /// The loop that carries the physical gyro (X, Y and Z, read with 0x2D, 0x2E and 0x2F as
        /// the gyro zone managers read them) to the virtual gamepad's gyro (pitch, yaw and roll,
        /// through the gyro commands 108, 112 and 110 of FindVirtualGyroCommandByKeyScanCode), in
        /// each of the layerTotal layers except those in unmappedLayers, where the config unmaps
        /// the gyro.
        /// </summary>
        private static byte[] VirtualGyroPress(int layerTotal, ushort controllerIndexBitmask, List<int> unmappedLayers, Performance performance)
        {
            byte low = (byte)(controllerIndexBitmask % 256);
            byte high = (byte)(controllerIndexBitmask / 256);
            byte[] passGyro =
            {
                0x2D, low, high, 32,
                0x2E, low, high, 33,
                0x2F, low, high, 34,
                108, 0x00, 0x80, 32,
                112, 0x00, 0x80, 33,
                110, 0x00, 0x80, 34
            };

            List<byte[]> macro = new List<byte[]>();
            for (int layer = 0; layer < layerTotal; layer++)
            {
                if (unmappedLayers.Contains(layer))
                {
                    continue;
                }

                // Run only in this layer; the header skips the block in every other one.
                macro.Add(new byte[] { 209, 1, (byte)layer, (byte)(passGyro.Length % 256), (byte)(passGyro.Length / 256) });
                macro.Add(passGyro);
            }
            macro.Add(new byte[] { 20, GetGyroTiltVirtualTimerPeriod(performance), 0 });
            int jumpBack = 0 - (XBUtils.GetListRangeElementsTotalSize(ref macro, 0, macro.Count) + 3);
            macro.Add(new byte[] { 6, (byte)(jumpBack & 0xFF), (byte)((jumpBack >> 8) & 0xFF) });

            return macro.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// The Steam Controller's left trackpad position (varX, varY) filtered as a stick position
        /// (FilterStickPosition), so that the pad's jitter does not reach the virtual stick.
        /// varTemp is the scratch variable the caller reserves for it; the filter needs none.
        /// </summary>
        private static byte[] FilterSteamLeftTrackPad(ControllerTypeEnum controllerType, byte varX, byte varY, byte varTemp)
        {
            return FilterStickPosition(varX).Concat(FilterStickPosition(varY)).ToArray();
        }

        /// <summary>
        /// The right-trackpad counterpart of FilterSteamLeftTrackPad.
        /// </summary>
        private static byte[] FilterSteamRightTrackPad(ControllerTypeEnum controllerType, byte varX, byte varY, byte varTemp)
        {
            return FilterStickPosition(varX).Concat(FilterStickPosition(varY)).ToArray();
        }

        /// <summary>
        /// Runs the spring-mode deflection of one axis (X in variable 163, Y in 166) through its
        /// smoothing buffer (0 for X, 1 for Y; MouseStickSpringModePress sets both up with the
        /// group's Smoothing points). With one point there is nothing to smooth and null is
        /// returned. noiseFilter is applied to the raw deltas before, not here.
        /// </summary>
        private static byte[] SmoothingDelta(bool isY, uint smoothing, uint noiseFilter)
        {
            if (smoothing <= 1)
            {
                return null;
            }

            byte deflectionVar = isY ? (byte)166 : (byte)163;
            return new byte[] { 233, isY ? (byte)1 : (byte)0, deflectionVar, deflectionVar };
        }
    }
}
