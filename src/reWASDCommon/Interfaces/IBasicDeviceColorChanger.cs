/*
 * Declares the LED control surface. IBasicDeviceColorChanger holds per-device work: stopping,
 * setting slot LEDs and setting colours with an animation mode and duration. IDeviceColorChanger
 * adds running-state flags, a deinitialize/reinitialize lifecycle and a device-less SetColor.
 * Every action returns a Task, so callers can await completion. Both interfaces inherit the
 * read-write timings of ILedConstants.
 */
using System.Threading.Tasks;
using System.Windows.Media;
using zColor = JalraLia.NET.Base.ColorStuff.zColor;
using reWASD3rdPartyHelper.Enums;
using reWASDCommon._3dPartyManufacturersAPI;

namespace reWASDCommon.Interfaces
{
    public interface IBasicDeviceColorChanger : ILedConstants
    {
        // stop all device actions
        Task Stop(bool resetColor = true, bool resetSlotIndication = true, bool stopMice = true, bool stopKeyboards = true);

        // stop all device actions
        Task Stop(LEDDeviceInfo ledDeviceInfo, bool resetColor = true, bool resetSlotIndication = true);

        /// <summary>
        /// SetUserLed takes the slot state as a raw byte for the given device.
        /// </summary>
        Task SetUserLed(LEDDeviceInfo ledDeviceInfo, byte slots);

        /// <summary>
        /// The two SetColor overloads differ only in colour type; the WPF Color one matches
        /// SetColor2 and the zColor one matches SetColor3 in IThirdPartyOperations.
        /// </summary>
        Task SetColor(Color color, LEDDeviceInfo ledDeviceInfo, LEDColorMode ledColorMode = LEDColorMode.Solid, int durationMS = 5000, bool isAllowColorSolidOrchestratorRedirect = true);
        Task SetColor(zColor color, LEDDeviceInfo ledDeviceInfo, LEDColorMode ledColorMode = LEDColorMode.Solid, int durationMS = 5000, bool isAllowColorSolidOrchestratorRedirect = true);
    }

    public interface IDeviceColorChanger: IBasicDeviceColorChanger, ILedConstants
    {
        bool IsServiceRunning { get; }

        bool IsPumpingEffectActive { get; }

        // deinitialize device, simply initialize it back by successfull next SetColor
        void Deinitialize();

        // reinitialize device only when it was initialized before
        void ReInit();

        /// <summary>
        /// This SetColor has neither a device nor the redirect flag, so it matches SetColor1 in
        /// IThirdPartyOperations.
        /// </summary>
        Task SetColor(zColor color, LEDColorMode ledColorMode = LEDColorMode.Solid, int durationMS = 5000);
    }
}
