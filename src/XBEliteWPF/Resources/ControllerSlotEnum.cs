namespace XBEliteWPF.Resources
{
    /// <summary>
    /// Controller index masks of a mask condition (bit n = controller n, bits 0 to 14). First (0)
    /// and All (every bit) address the whole set; Second is the second Joy-Con of a pair.
    /// </summary>
    public enum ControllerSlotEnum
    {
        First = 0,
        Second = 2,
        All = 32767
    }
}
