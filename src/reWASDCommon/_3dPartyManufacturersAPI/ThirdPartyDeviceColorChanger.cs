/*
 * The device colour changer the third-party ColorOrchestrator drives: it writes colours and
 * player-light masks to each device's LED SDK, opened by the device's LED kind and id, and on Stop
 * clears the player lights and hands the colour back to the device. Its effect timings start at
 * the values Constants defines.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using zColor = JalraLia.NET.Base.ColorStuff.zColor;
using LedDevices;
using reWASDCommon.Infrastructure;
using reWASDCommon.Interfaces;

namespace reWASDCommon._3dPartyManufacturersAPI
{
    /// <summary>
    /// Writes colours and player-light masks straight to LED devices opened through LedSdk, and
    /// keeps one LedDevice per (LED kind, device id) pair so that repeated calls reuse the same
    /// handle. Every public method reaches its device through Device, which opens the device on
    /// first use under the lock on _devices. Each method does its work synchronously and then
    /// returns an already completed Task. Stop either releases one device or walks a snapshot of
    /// every cached device. Released devices stay in the cache, so a later SetColor or SetUserLed
    /// writes to the same handle again.
    /// </summary>
    public class ThirdPartyDeviceColorChanger : IBasicDeviceColorChanger
    {
        #region ILedConstants
        /// <summary>
        /// These timings are only stored here with their Constants starting values; no method of
        /// this class reads them, and the writes below take no timing.
        /// </summary>
        public int LEDShimmerToSaturateMS { get; set; } = Constants.LEDShimmerToSaturateMS;
        public int LEDShimmerBeatFullColorTimeMS { get; set; } = Constants.LEDShimmerBeatFullColorTimeMS;
        public int LEDShimmerDelayMS { get; set; } = Constants.LEDShimmerDelayMS;

        public int LEDBreathToSaturateMS { get; set; } = Constants.LEDBreathToSaturateMS;
        public int LEDBreathBeatFullColorTimeMS { get; set; } = Constants.LEDBreathBeatFullColorTimeMS;
        public int LEDBreathDelayMS { get; set; } = Constants.LEDBreathDelayMS;

        public int LEDHeartBeatColorToSaturateMS { get; set; } = Constants.LEDHeartBeatColorToSaturateMS;
        public int LEDHeartBeatFullColorTimeMS { get; set; } = Constants.LEDHeartBeatFullColorTimeMS;
        public int LEDHeartBeatDelay1MS { get; set; } = Constants.LEDHeartBeatDelay1MS;
        public int LEDHeartBeatDelay2MS { get; set; } = Constants.LEDHeartBeatDelay2MS;

        public int LEDStroboscopeDelayBetweenFlashesMS { get; set; } = Constants.LEDStroboscopeDelayBetweenFlashesMS;

        public int LEDRainbowTransitionTimeSec { get; set; } = Constants.LEDRainbowTransitionTimeSec;
        public int LEDRainbowColorUpdateDelayMS { get; set; } = Constants.LEDRainbowColorUpdateDelayMS;

        public bool UseFixedGradientUpdateTimimg { get; set; } = Constants.UseFixedGradientUpdateTimimg;
        public int FixedGradientUpdateTimimgMS { get; set; } = Constants.FixedGradientUpdateTimimgMS;
        #endregion ILedConstants

        /// <summary>
        /// The devices this changer has driven, which the device-less Stop releases.
        /// </summary>
        private readonly Dictionary<(LEDSupportedDevice, ulong), LedDevice> _devices = new Dictionary<(LEDSupportedDevice, ulong), LedDevice>();

        /// <summary>
        /// stopMice and stopKeyboards false leave mice or keyboards lit; every other device is
        /// released.
        /// </summary>
        public Task Stop(bool resetColor = true, bool resetSlotIndication = true, bool stopMice = true, bool stopKeyboards = true)
        {
            // The cache is copied under the lock and released outside it, so a Device call on
            // another thread can add an entry without breaking this enumeration or waiting on the
            // SDK calls in Release.
            List<KeyValuePair<(LEDSupportedDevice, ulong), LedDevice>> devices;
            lock (_devices)
            {
                devices = _devices.ToList();
            }
            foreach (var (key, device) in devices)
            {
                // && binds tighter than ||, so an entry is skipped only when it is a mouse and
                // stopMice is false, or a keyboard and stopKeyboards is false; with stopMice
                // false, a mouse entry is skipped while a keyboard entry is still released when
                // stopKeyboards is true.
                if (key.Item1 == LEDSupportedDevice.Mice && !stopMice || key.Item1 == LEDSupportedDevice.Keyboards && !stopKeyboards)
                {
                    continue;
                }
                // The entry stays in _devices, so a later device-less Stop releases it again.
                Release(device, resetColor, resetSlotIndication);
            }
            return Task.CompletedTask;
        }

        public Task Stop(LEDDeviceInfo ledDeviceInfo, bool resetColor = true, bool resetSlotIndication = true)
        {
            // Device opens and caches a device that was never driven, so stopping an unknown
            // device first adds it to the cache and then releases it.
            Release(Device(ledDeviceInfo), resetColor, resetSlotIndication);
            return Task.CompletedTask;
        }

        public Task SetUserLed(LEDDeviceInfo ledDeviceInfo, byte slots)
        {
            // slots reaches the SDK unchanged as a bit mask; Release clears the lights by writing
            // 0 through the same call.
            Device(ledDeviceInfo).SetPlayerLights(slots);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes the colour as it is; the orchestrator builds every effect from such writes.
        /// </summary>
        public Task SetColor(Color color, LEDDeviceInfo ledDeviceInfo, LEDColorMode ledColorMode = LEDColorMode.Solid, int durationMS = 5000, bool isAllowColorSolidOrchestratorRedirect = true)
        {
            // Only the colour reaches the SDK, in alpha, red, green, blue order; ledColorMode,
            // durationMS and the redirect flag are not read.
            Device(ledDeviceInfo).SetColor(color.A, color.R, color.G, color.B);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The zColor overload ends in the same SDK call, so both colour types behave alike.
        /// </summary>
        public Task SetColor(zColor color, LEDDeviceInfo ledDeviceInfo, LEDColorMode ledColorMode = LEDColorMode.Solid, int durationMS = 5000, bool isAllowColorSolidOrchestratorRedirect = true)
        {
            Device(ledDeviceInfo).SetColor(color.A, color.R, color.G, color.B);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The two flags act independently: with both false nothing is written and the device keeps
        /// its current lights and colour.
        /// </summary>
        private static void Release(LedDevice device, bool resetColor, bool resetSlotIndication)
        {
            if (resetSlotIndication)
            {
                device.SetPlayerLights(0);
            }
            if (resetColor)
            {
                device.Reset();
            }
        }

        /// <summary>
        /// The key pairs the LED kind with the device id, so the same id under two kinds gives two
        /// separate devices.
        /// </summary>
        private LedDevice Device(LEDDeviceInfo ledDeviceInfo)
        {
            lock (_devices)
            {
                var key = (ledDeviceInfo.LEDSupportedDevice, ledDeviceInfo.DeviceID);
                // On a miss the device is opened while the lock is held, so two threads asking for
                // the same new key open it only once.
                if (!_devices.TryGetValue(key, out var device))
                {
                    // The SDK gets the enum member's name as text, for example Mice becomes
                    // "Mice". If Open throws, nothing is stored and the exception reaches the
                    // caller.
                    _devices[key] = device = LedSdk.Open(ledDeviceInfo.LEDSupportedDevice.ToString(), ledDeviceInfo.DeviceID);
                }
                return device;
            }
        }
    }
}
