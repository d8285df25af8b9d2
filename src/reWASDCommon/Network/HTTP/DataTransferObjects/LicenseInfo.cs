/*
 * Captures, at construction time, which paid features a licensing service reports as unlocked, as
 * seven independent flags that Json.NET writes out as public properties. The object keeps no link
 * to the service, so a license change needs a new instance.
 */
using Newtonsoft.Json;
using XBEliteWPF.Services;
using XBEliteWPF.Services.Interfaces;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [JsonObject(MemberSerialization.OptOut)]
    public class LicenseInfo
    {
        public bool IsSlotFeatureUnlocked { get; set; }
        public bool IsMacroFeatureUnlocked { get; set; }

        public bool IsAdvancedMappingFeatureUnlocked { get; set; }

        public bool IsTurboFeatureUnlocked { get; set; }

        public bool IsToggleFeatureUnlocked { get; set; }

        public bool IsMobileControllerFeatureUnlocked { get; set; }
        
        public bool IsRadialMenuFeatureUnlocked { get; set; }

        /// <summary>
        /// Each flag is read once from the service and none is derived from another, so the slot
        /// flag can be true while all the others are false.
        /// </summary>
        public LicenseInfo(ILicensingService service) 
        {
            IsMacroFeatureUnlocked = service.IsMacroFeatureUnlocked;
            IsAdvancedMappingFeatureUnlocked = service.IsAdvancedMappingFeatureUnlocked;
            IsTurboFeatureUnlocked = service.IsTurboFeatureUnlocked;
            IsToggleFeatureUnlocked = service.IsToggleFeatureUnlocked;
            IsMobileControllerFeatureUnlocked = service.IsMobileControllerFeatureUnlocked;
            IsRadialMenuFeatureUnlocked = service.IsRadialMenuFeatureUnlocked;
            IsSlotFeatureUnlocked = service.IsSlotFeatureUnlocked;
        }
    }
}
