/*
 * Exposes a single switch for turning device detection on or off.
 */
namespace XBEliteWPF.Services.Interfaces
{
    public interface IDeviceDetectionService
    {
        bool IsEnabled { get; set; }
    }
}
