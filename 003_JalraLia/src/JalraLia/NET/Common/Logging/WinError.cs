/*
 * Windows system error codes (winerror.h) the logging code reports.
 */
namespace JalraLia.NET.Common.Logging
{
    public class WinError
    {
        public enum Error
        {
            ERROR_PATH_NOT_FOUND = 3,
            ERROR_ACCESS_DENIED = 5
        }
    }
}
