/*
 * The service behind IThirdPartyOperations, hosted by the LED helper (apps/AppLED). A new instance
 * serves each call, so all of them share one ColorOrchestrator over one
 * ThirdPartyDeviceColorChanger: a newer colour request or a Stop cancels the running effect. A
 * colour operation starts its effect and answers at once; the effect ends after durationMS. The
 * active configs are counted in the inherited RunningTasksCounter, so the helper stays up while any
 * is active.
 */
namespace reWASDCommon;

using System.Windows.Media;
using CoreWCF;
using JalraLia.NET.Common.WCF;
using reWASDCommon._3dPartyManufacturersAPI;
using zColor = JalraLia.NET.Base.ColorStuff.zColor;

[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
public class ThirdPartyOperationsService : BaseInterProcessCommunicationServiceWCF, IThirdPartyOperations
{
    private static readonly ThirdPartyDeviceColorChanger DeviceColorChanger = new();
    private static readonly ColorOrchestrator ColorOrchestrator = new(DeviceColorChanger);

    /// <summary>
    /// The host loop ends once no config is active.
    /// </summary>
    public bool ExitHelper()
    {
        ClosePending = true;
        return true;
    }

    /// <summary>
    /// The one changer drives the devices' LED SDK in this process, so there is always one.
    /// </summary>
    public bool IsAnyServiceRunning() => true;

    /// <summary>
    /// Both Stops cancel the running effect without the orchestrator's own reset, then release the
    /// devices as the flags ask.
    /// </summary>
    public bool Stop(bool resetColor = true, bool resetSlotIndication = true, bool stopMice = true, bool stopKeyboards = true)
    {
        ColorOrchestrator.Stop(false);
        DeviceColorChanger.Stop(resetColor, resetSlotIndication, stopMice, stopKeyboards);
        return true;
    }

    public bool Stop2(LEDDeviceInfo ledDeviceInfo, bool resetColor = true, bool resetSlotIndication = true)
    {
        ColorOrchestrator.Stop(ledDeviceInfo, false);
        DeviceColorChanger.Stop(ledDeviceInfo, resetColor, resetSlotIndication);
        return true;
    }

    /// <summary>
    /// With no device given the colour goes to the device-independent target.
    /// </summary>
    public bool SetColor1(zColor color, LEDColorMode ledColorMode = LEDColorMode.Solid, int durationMS = 5000) =>
        SetColor3(color, new LEDDeviceInfo(), ledColorMode, durationMS);

    /// <summary>
    /// A Solid colour that may not be redirected is written straight to the device, as the
    /// orchestrator writes its own steps; everything else plays through the orchestrator.
    /// </summary>
    public bool SetColor2(Color color, LEDDeviceInfo ledDeviceInfo, LEDColorMode ledColorMode = LEDColorMode.Solid, int durationMS = 5000, bool isAllowColorSolidOrchestratorRedirect = true)
    {
        if (ledColorMode == LEDColorMode.Solid && !isAllowColorSolidOrchestratorRedirect)
        {
            DeviceColorChanger.SetColor(color, ledDeviceInfo, ledColorMode, durationMS, false);
        }
        else
        {
            ColorOrchestrator.SetColor(color, ledDeviceInfo, ledColorMode, durationMS);
        }
        return true;
    }

    public bool SetColor3(zColor color, LEDDeviceInfo ledDeviceInfo, LEDColorMode ledColorMode = LEDColorMode.Solid, int durationMS = 5000, bool isAllowColorSolidOrchestratorRedirect = true) =>
        SetColor2(Color.FromArgb(color.A, color.R, color.G, color.B), ledDeviceInfo, ledColorMode, durationMS, isAllowColorSolidOrchestratorRedirect);

    public bool IncrementActiveConfigs()
    {
        RunningTasksCounter++;
        return true;
    }

    public bool DecrementActiveConfigs()
    {
        RunningTasksCounter--;
        return true;
    }
}
