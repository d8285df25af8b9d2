namespace XBEliteWPF.Services.Interfaces
{
    /// <summary>
    /// Feature flags written with a macro. A binding without feature flags of its own is written
    /// with 32, under either name.
    /// </summary>
    public enum MacroFeatureFlags : uint
    {
        Unknown_32 = 32,
        DEFAULT_FEATURE_FLAG = Unknown_32
    }
}
