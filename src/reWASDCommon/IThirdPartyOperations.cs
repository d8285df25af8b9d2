/*
 * Defines the WCF contract that the main application calls in the helper process to stop LED
 * effects, set colours and adjust a count of active configs. The operations take simple values
 * plus LEDDeviceInfo and report success as a bool, so every argument type must be serializable by
 * WCF.
 */
using System.ServiceModel;
using System.Windows.Media;
using JalraLia.NET.Common.Interfaces;
using zColor = JalraLia.NET.Base.ColorStuff.zColor;
using reWASD3rdPartyHelper.Enums;
using reWASDCommon._3dPartyManufacturersAPI;
using reWASDCommon;
using reWASDCommon.Interfaces;

namespace reWASDCommon
{
    [ServiceContract]
    public interface IThirdPartyOperations : IInterProcessCommunicationServiceWCF
    {
        #region logic
        [OperationContract]
        bool ExitHelper();

        [OperationContract]
        bool IsAnyServiceRunning();

        /// <summary>
        /// The flags default to true; passing false for stopMice or stopKeyboards leaves that
        /// lighting running while everything else stops.
        /// </summary>
        [OperationContract]
        bool Stop(bool resetColor = true, bool resetSlotIndication = true, bool stopMice = true, bool stopKeyboards = true);

        /// <summary>
        /// Stop2 does the same as Stop but for one device. It needs its own name because operation
        /// names must be unique within a WCF contract, so overloads cannot share one.
        /// </summary>
        [OperationContract]
        bool Stop2(LEDDeviceInfo ledDeviceInfo, bool resetColor = true, bool resetSlotIndication = true);

        /// <summary>
        /// SetColor1 takes no device argument and matches the device-less SetColor on
        /// IDeviceColorChanger. The optional defaults are filled in by the C# caller at compile
        /// time; the contract does not carry them.
        /// </summary>
        [OperationContract]
        bool SetColor1(zColor color, LEDColorMode ledColorMode = LEDColorMode.Solid,  int durationMS = 5000);

        /// <summary>
        /// SetColor2 and SetColor3 differ only in the colour type: a WPF Color here, and zColor in
        /// SetColor3.
        /// </summary>
        [OperationContract]
        bool SetColor2(Color color, LEDDeviceInfo ledDeviceInfo, LEDColorMode ledColorMode = LEDColorMode.Solid, int durationMS = 5000, bool isAllowColorSolidOrchestratorRedirect = true);

        [OperationContract]
        bool SetColor3(zColor color, LEDDeviceInfo ledDeviceInfo, LEDColorMode ledColorMode = LEDColorMode.Solid, int durationMS = 5000, bool isAllowColorSolidOrchestratorRedirect = true);

        [OperationContract]
        bool IncrementActiveConfigs();

        [OperationContract]
        bool DecrementActiveConfigs();
        #endregion logic

    }
}
