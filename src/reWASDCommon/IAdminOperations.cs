/*
 * Declares a WCF service contract, extending IInterProcessCommunicationServiceWCF, for setup and
 * system-level operations: installing services and the driver, stopping and starting services,
 * Bluetooth settings, HTTP URL reservations, a UDP emulator port and several device settings. Only
 * members marked [OperationContract] are exposed over WCF, so any new member needs that attribute.
 * The int results are codes whose meaning is set by the implementation.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using JalraLia.NET.Common.Interfaces;

namespace reWASDCommon
{
    [ServiceContract]
    public interface IAdminOperations : IInterProcessCommunicationServiceWCF
    {
        [OperationContract]
        int InstallServices();

        [OperationContract]
        int InstallDriver();

        [OperationContract]
        int RestartServices();

        [OperationContract]
        int StopSystemServices();

        [OperationContract]
        int StartSystemServices();

        [OperationContract]
        int DeleteNonVolatileRebootKeys();

        /// <summary>
        /// From here on, most operations return Task, which WCF handles with the task-based
        /// asynchronous pattern; SetDisableOnCadValue is the one synchronous call after this point.
        /// </summary>
        [OperationContract]
        Task<bool> SwitchVirtualAdapter(bool isEnabled);

        [OperationContract]
        Task<int> InitBluetoothSettingsForRewasd();

        [OperationContract]
        Task<int> RemoveBluetoothSettingsForRewasd();

        /// <summary>
        /// ReserveHttpUrl and RemoveHttpUrlReservation take the same isOverLocalNetwork and port
        /// pair, and the UDP reserve and remove calls likewise share a port argument.
        /// </summary>
        [OperationContract]
        Task<bool> ReserveHttpUrl(bool isOverLocalNetwork, int port);

        [OperationContract]
        Task<bool> RemoveHttpUrlReservation(bool isOverLocalNetwork, int port);

        [OperationContract]
        Task<bool> ReserveUDPEmulatorPort(int port);

        [OperationContract]
        Task<bool> RemoveUDPEmulatorPort(int port);

        [OperationContract]
        Task<bool> SetUsePhysicalUSBHub(bool value);

        [OperationContract]
        Task<bool> SetAppleTrackPadSupport(bool value);

        [OperationContract]
        bool SetDisableOnCadValue(bool value);

        [OperationContract]
        Task<bool> ChangeESP32DeviceLatency(string serialPort, int value);

        [OperationContract]
        Task<bool> DeleteESP32DeviceRegKeys(string bluetoothMacAddress);

        [OperationContract]
        Task<bool> DeleteESP32TargetRegValues(string bluetoothMacAddress);
    }
}
