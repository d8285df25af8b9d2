/*
 * The physical kind of a peripheral device as listed by the service. No file names a value.
 */
namespace reWASDProtocol.Infrastructure.Enums;

public enum PeripheralPhysicalType
{
}
