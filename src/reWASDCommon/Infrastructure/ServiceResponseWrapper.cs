/*
 * A service reply together with a flag saying whether the reply arrived and passed the checks of
 * the request that asked for it. A new wrapper is invalid until the caller marks it valid.
 * ServiceResponse is a field: callers pass parts of the reply struct by ref (the gamepad state,
 * a controller entry) and call ref extension methods on its profile.
 */
namespace reWASDCommon.Infrastructure
{
    public class ServiceResponseWrapper<T>
    {
        public T ServiceResponse;

        public bool IsResponseValid { get; set; }

        public ServiceResponseWrapper()
        {
        }

        public ServiceResponseWrapper(T serviceResponse, bool isResponseValid = false)
        {
            ServiceResponse = serviceResponse;
            IsResponseValid = isResponseValid;
        }
    }
}
