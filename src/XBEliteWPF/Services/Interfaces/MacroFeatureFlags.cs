namespace XBEliteWPF.Services.Interfaces
{
    /// <summary>
    /// Feature flags written with a macro. A binding without feature flags of its own is written
    /// with 32, under either name.
    /// </summary>
    public enum MacroFeatureFlags : uint
    {
        Unknown_32 = 32,
        DEFAULT_FEATURE_FLAG = Unknown_32,

        /// <summary>
        /// Set on the macros of hardware-to-virtual conversions that have no counterpart on a Mac.
        /// The code names the bit but gives no number for it: 0x100, the bit after the eight
        /// REWASD_MACRO_FEATURE_FLAG uses, is this project's own choice.
        /// </summary>
        NotAvailableOnMac = 0x100
    }
}
