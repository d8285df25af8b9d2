/*
 * Client of the elevated admin helper (AppUAC). Each IAdminOperations member hands its own name to
 * the base decider, which runs the AdminOperationsService in this process when the program already
 * runs elevated, and otherwise launches the helper with the "runas" verb (a UAC prompt), probes its
 * mutex and calls the same operation over the helper's named pipe. The helper's file name, mutex
 * and pipe are the ones AppUAC hosts under.
 */
using System;
using System.Threading.Tasks;
using JalraLia.NET.Common.WCF;
using reWASDCommon;
using reWASDCommon.Infrastructure;

namespace XBEliteWPF.Utils
{
    public class AdminOperationsDecider : BaseWCFOperationDecider<IAdminOperations, AdminOperationsService>, IAdminOperations
    {
        protected override string PipeName => Constants.REWASD_UAC_WCF_PIPE_NAME;

        /// <summary>
        /// The helper's executable (apps/AppUAC), looked for in the program folder.
        /// </summary>
        protected override string HelperApplicationName => "AppUAC.exe";

        protected override string HelperApplicationMutex => Constants.REWASD_UAC_WCF_MODE_MUTEX_NAME;

        /// <summary>
        /// Asks Windows to start the helper elevated.
        /// </summary>
        protected override string RunVerb => "runas";

        /// <summary>
        /// A program that already runs elevated needs no helper. Read by the base constructor, so
        /// it depends on nothing this class sets.
        /// </summary>
        protected override bool IsExecuteInternally => Environment.IsPrivilegedProcess;

        public int InstallServices() => DecideAndExecuteIntServiceOperation();

        public int InstallDriver() => DecideAndExecuteIntServiceOperation();

        public int RestartServices() => DecideAndExecuteIntServiceOperation();

        public int StopSystemServices() => DecideAndExecuteIntServiceOperation();

        public int StartSystemServices() => DecideAndExecuteIntServiceOperation();

        public int DeleteNonVolatileRebootKeys() => DecideAndExecuteIntServiceOperation();

        public Task<bool> SwitchVirtualAdapter(bool isEnabled) => DecideAndExecuteBoolServiceOperationAsync(new object[] { isEnabled });

        public Task<int> InitBluetoothSettingsForRewasd() => DecideAndExecuteIntServiceOperationAsync();

        public Task<int> RemoveBluetoothSettingsForRewasd() => DecideAndExecuteIntServiceOperationAsync();

        public Task<bool> ReserveHttpUrl(bool isOverLocalNetwork, int port) => DecideAndExecuteBoolServiceOperationAsync(new object[] { isOverLocalNetwork, port });

        public Task<bool> RemoveHttpUrlReservation(bool isOverLocalNetwork, int port) => DecideAndExecuteBoolServiceOperationAsync(new object[] { isOverLocalNetwork, port });

        public Task<bool> ReserveUDPEmulatorPort(int port) => DecideAndExecuteBoolServiceOperationAsync(new object[] { port });

        public Task<bool> RemoveUDPEmulatorPort(int port) => DecideAndExecuteBoolServiceOperationAsync(new object[] { port });

        public Task<bool> SetUsePhysicalUSBHub(bool value) => DecideAndExecuteBoolServiceOperationAsync(new object[] { value });

        public Task<bool> SetAppleTrackPadSupport(bool value) => DecideAndExecuteBoolServiceOperationAsync(new object[] { value });

        public bool SetDisableOnCadValue(bool value) => DecideAndExecuteBoolServiceOperationWithParams(new object[] { value });

        public Task<bool> ChangeESP32DeviceLatency(string serialPort, int value) => DecideAndExecuteBoolServiceOperationAsync(new object[] { serialPort, value });

        public Task<bool> DeleteESP32DeviceRegKeys(string bluetoothMacAddress) => DecideAndExecuteBoolServiceOperationAsync(new object[] { bluetoothMacAddress });

        public Task<bool> DeleteESP32TargetRegValues(string bluetoothMacAddress) => DecideAndExecuteBoolServiceOperationAsync(new object[] { bluetoothMacAddress });
    }
}
