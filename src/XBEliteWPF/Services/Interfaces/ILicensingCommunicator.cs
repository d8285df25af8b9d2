/*
 * Offers async access to a licensing service. It fetches the version, sends a raw licence control
 * buffer with separate input and output sizes, reinitialises the service, and raises an event once
 * the service is inited.
 */
using System.Threading.Tasks;
using reWASDCommon.Infrastructure;

namespace XBEliteWPF.Services.Interfaces
{
    public interface ILicensingCommunicator
    {
        event LicensingCommunicator.LicensingCommunicatorInitedDelegate LicensingCommunicatorInited;

        Task<ServiceResponseWrapper<BelsaZo.REWASD_GET_VERSION_RESPONSE>> GetVersion();

        /// <summary>
        /// The sizes are passed apart from the buffer, so they need not equal buffer.Length.
        /// </summary>
        Task<ServiceLicensingResponseWrapper<BelsaZo.REWASD_LICENSE_CONTROL_RESPONSE>>
            LicenseControl(
                byte[] buffer, uint inputBufferSize, uint outputBufferSize);

        Task ReinitService(bool checkServices = true);
    }
}
