/*
 * Describes one threshold: its offset, its maximum value and a text description, stored as given.
 */
namespace XBEliteWPF.Infrastructure
{
    public struct THRESHOLD_DESCRIPTION
    {
        public uint Offset;
        public ushort MaxValue;
        public string Description;

        public THRESHOLD_DESCRIPTION(uint offset, ushort maxValue, string description)
        {
            Offset = offset;
            MaxValue = maxValue;
            Description = description;
        }
    }
}
