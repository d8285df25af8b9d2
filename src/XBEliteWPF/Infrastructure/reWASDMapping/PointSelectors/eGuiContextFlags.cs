namespace XBEliteWPF.Infrastructure.reWASDMapping.PointSelectors
{
    /// <summary>
    /// Flags in the low bits of a profile's GuiContext; the high 32 bits hold the slots wrapper id.
    /// SlotManager is the bit REWASD_CONTROLLER_PROFILE_EX sets (as 1) on its slot manager profile.
    /// </summary>
    public enum eGuiContextFlags : uint
    {
        SlotManager = 1
    }
}
