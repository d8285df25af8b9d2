/*
 * Groups five LED settings objects, one main set and four shift sets, each of which can be read or
 * replaced on its own. It also inherits ISettingsChanger.
 */
using reWASDCommon.Infrastructure.LED;

namespace XBEliteWPF.Infrastructure.LED
{
    public interface ILEDSettingsPerCollectionContainer : ISettingsChanger
    {
        LEDSettingsPerCollection MainLEDSettings { get; set; }
        
        LEDSettingsPerCollection Shift1LEDSettings { get; set; }
        
        LEDSettingsPerCollection Shift2LEDSettings { get; set; }
        
        LEDSettingsPerCollection Shift3LEDSettings { get; set; }

        LEDSettingsPerCollection Shift4LEDSettings { get; set; }
    }
}
