/*
 * USB vendor ids the catalog compares device vendor ids with.
 */
namespace reWASDProtocol.Infrastructure.Enums;

public enum VID : ushort
{
    SONY_VID = 0x054C
}
