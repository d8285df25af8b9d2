/*
 * Declares a WCF contract for a helper: exiting it, checking for running services, stopping and
 * setting LED colors on third-party devices, and raising or lowering an active-config count. The
 * zColor alias points to JalraLia.NET.Base.ColorStuff.zColor, which SetColor1 and SetColor3 take,
 * while SetColor2 takes System.Windows.Media.Color.
 */
using zColor = JalraLia.NET.Base.ColorStuff.zColor;
using JalraLia.NET.Common.Interfaces;
using reWASDCommon.Enums;
using System.ServiceModel;
using System.Windows.Media;

namespace reWASDCommon
{
    [ServiceContract]
    public interface IThirdPartyOperations : IInterProcessCommunicationServiceWCF
    {
        [OperationContract]
        bool ExitHelper();
        [OperationContract]
        bool IsAnyServiceRunning();

        //3d party manufacturers API
        [OperationContract]
        bool Stop(bool resetColor = true, bool resetSlotIndication = true, bool stopMice = true, bool stopKeyboards = true);

        /// <summary>
        /// Stop2 adds a LEDDeviceInfo argument and drops the stopMice and stopKeyboards flags of
        /// Stop; every flag in both calls defaults to true.
        /// </summary>
        [OperationContract]
        bool Stop2(_3dPartyManufacturersAPI.LEDDeviceInfo ledDeviceInfo, bool resetColor = true, bool resetSlotIndication = true);

        /// <summary>
        /// Each SetColor call defaults to LEDColorMode.Solid and durationMS 5000. WCF needs a
        /// distinct name for each operation in a contract, which the numbered SetColor names
        /// provide.
        /// </summary>
        [OperationContract]
        bool SetColor1(zColor color, LEDColorMode ledColorMode = LEDColorMode.Solid, int durationMS = 5000);

        [OperationContract]
        bool SetColor2(Color color, _3dPartyManufacturersAPI.LEDDeviceInfo ledDeviceInfo, LEDColorMode ledColorMode = LEDColorMode.Solid, int durationMS = 5000, bool isAllowColorSolidOrchestratorRedirect = true);

        [OperationContract]
        bool SetColor3(zColor color, _3dPartyManufacturersAPI.LEDDeviceInfo ledDeviceInfo, LEDColorMode ledColorMode = LEDColorMode.Solid, int durationMS = 5000, bool isAllowColorSolidOrchestratorRedirect = true);

        /// <summary>
        /// IncrementActiveConfigs and DecrementActiveConfigs take no arguments, so no call names
        /// which config it counts.
        /// </summary>
        [OperationContract]
        bool IncrementActiveConfigs();

        [OperationContract]
        bool DecrementActiveConfigs();
    }
}
