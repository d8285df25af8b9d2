/*
 * Which DPI GetDpiForMonitor (Shcore.dll) reports; the values are those of the Windows
 * MONITOR_DPI_TYPE enumeration it takes.
 */
namespace reWASDCommon.Utils.Extensions;

public enum DpiType
{
    Effective = 0,
    Angular = 1,
    Raw = 2
}
