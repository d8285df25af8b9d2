namespace XBEliteWPF.Infrastructure.KeyBindingsModel.OverlayMenu
{
    /// <summary>
    /// The icon chosen for a radial menu sector: the resource it is drawn from (empty for none).
    /// </summary>
    public class RadialMenuIcon
    {
        public string Resource;
    }
}
