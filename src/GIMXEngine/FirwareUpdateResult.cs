namespace GIMXEngine
{
    /// <summary>
    /// Outcome of an ESP32 flash or erase run: done, the tool or firmware archive missing, the
    /// archive not extractable, a failed run (bad image sum, tool error), or the chip not in its
    /// download (boot) mode.
    /// </summary>
    public enum FirwareUpdateResult
    {
        Success,
        NoTools,
        AccessDeniedForFirmware,
        Falied,
        WrongBootMode
    }
}
