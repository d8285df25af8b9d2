namespace XBEliteWPF.Infrastructure.KeyBindingsModel.LayerBehaviors
{
    /// <summary>
    /// Key operation bytes of a mapping macro. Both stop operations are byte 20: the other copy of
    /// the same compiler step writes the stop sequence as 20, 20, 0, 4.
    /// </summary>
    public enum ReWasdMappingKeyOpType : byte
    {
        StatusMacroStopPress = 20,
        StatusMacroStopRelease = 20
    }
}
