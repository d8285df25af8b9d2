/*
 * Standard Windows error codes. Hex and decimal differ from 0x15 on; for example, ERROR_BUSY 0xAA
 * is 170.
 */
namespace reWASDCommon.Infrastructure.Enums
{
	public enum Win32Error
	{
		ERROR_SUCCESS = 0x0000,
		ERROR_INVALID_FUNCTION = 0x0001,
		ERROR_FILE_NOT_FOUND = 0x0002,
		ERROR_PATH_NOT_FOUND = 0x0003,
		ERROR_ACCESS_DENIED = 0x0005,
		ERROR_INVALID_HANDLE = 0x0006,
		ERROR_NOT_READY = 0x0015,
		ERROR_NOT_SUPPORTED = 0x0032,
		ERROR_INVALID_PARAMETER = 0x0057,
		ERROR_BUSY = 0x00AA
	}
}
