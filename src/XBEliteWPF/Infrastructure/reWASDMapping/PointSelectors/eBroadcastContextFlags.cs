namespace XBEliteWPF.Infrastructure.reWASDMapping.PointSelectors
{
    /// <summary>
    /// Flags in a profile's BroadcastFlags. SlotModeOn is the bit REWASD_CONTROLLER_PROFILE_EX sets
    /// (as 2) on its slot manager profile.
    /// </summary>
    public enum eBroadcastContextFlags : ushort
    {
        SlotModeOn = 2
    }
}
