/*
 * The icon chosen for a radial-menu sector, saved with the sector; Resource names the image, and
 * an empty one means the sector shows no icon.
 */
namespace XBEliteWPF.Infrastructure.KeyBindingsModel.OverlayMenu
{
    public class RadialMenuIcon
    {
        public string Resource { get; set; }
    }
}
