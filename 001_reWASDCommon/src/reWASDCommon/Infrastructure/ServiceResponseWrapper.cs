/*
 * A service reply together with a flag saying whether the reply arrived and passed the checks of
 * the request that asked for it. A new wrapper is invalid until the caller marks it valid. The
 * reply is a field, since the service client passes parts of it by ref and calls ref extensions
 * on it.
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
