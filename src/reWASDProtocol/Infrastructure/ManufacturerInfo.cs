/*
 * The USB identity of a connected controller, from which a catalog entry picks its display name
 * (SupportedControllerInfo.GetName).
 */
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDProtocol.Infrastructure;

public class ManufacturerInfo
{
    /// <summary>USB product id of Sony's Access Controller; this project's own constant (see README).</summary>
    private const ushort SonyAccessControllerProductId = 0x0E5F;

    public ushort VendorId { get; set; }

    public ushort ProductId { get; set; }

    /// <summary>A Sony device with the Access Controller's product id.</summary>
    public bool IsSonyAccessController()
    {
        return VendorId == (ushort)VID.SONY_VID && ProductId == SonyAccessControllerProductId;
    }
}
