namespace XBEliteWPF.Infrastructure.KeyBindingsModel.LayerBehaviors
{
    /// <summary>
    /// Key bytes with a special meaning inside mapping macros. NothingSymbol is the last byte of
    /// the stop sequence 20, 20, 0, 4.
    /// </summary>
    public static class SpecialKeys
    {
        public const byte NothingSymbol = 4;
    }
}
