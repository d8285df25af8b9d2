/*
 * The reply of a licence request to the service. It carries the same reply and validity flag as
 * ServiceResponseWrapper; a new wrapper is invalid until the caller marks it valid, so an
 * unanswered licence request never counts as a pass.
 */
namespace reWASDCommon.Infrastructure
{
    public class ServiceLicensingResponseWrapper<T> : ServiceResponseWrapper<T>
    {
        public ServiceLicensingResponseWrapper()
        {
        }

        public ServiceLicensingResponseWrapper(T serviceResponse, bool isResponseValid = false)
            : base(serviceResponse, isResponseValid)
        {
        }
    }
}
