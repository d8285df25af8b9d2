/*
 * Records which of seven features are unlocked, each defaulting to locked.
 */
namespace XBEliteWPF.Infrastructure
{
    public struct LicenseData
    {
        public bool IsMacroFeatureUnlocked;
        public bool IsAdvancedMappingFeatureUnlocked;
        public bool IsTurboFeatureUnlocked;
        public bool IsToggleFeatureUnlocked;
        public bool IsSlotFeatureUnlocked;
        public bool IsMobileControllerFeatureUnlocked;
        public bool IsRadialMenuFeatureUnlocked;

        /// <summary>
        /// Parameter order differs from field order: turbo and toggle come before advanced mapping,
        /// so LicenseData(true, true) unlocks macro and turbo, not advanced mapping. A bare new
        /// LicenseData() also leaves every flag false.
        /// </summary>
        public LicenseData(
            bool isMacroFeatureUnlocked = false,
            bool isTurboFeatureUnlocked = false,
            bool isToggleFeatureUnlocked = false,
            bool isAdvancedMappingFeatureUnlocked = false,
            bool isSlotFeatureUnlocked = false,
            bool isMobileControllerFeatureUnlocked = false,
            bool isRadialMenuFeatureUnlocked = false)
        {
            IsMacroFeatureUnlocked = isMacroFeatureUnlocked;
            IsTurboFeatureUnlocked = isTurboFeatureUnlocked;
            IsToggleFeatureUnlocked = isToggleFeatureUnlocked;
            IsAdvancedMappingFeatureUnlocked = isAdvancedMappingFeatureUnlocked;
            IsSlotFeatureUnlocked = isSlotFeatureUnlocked;
            IsMobileControllerFeatureUnlocked = isMobileControllerFeatureUnlocked;
            IsRadialMenuFeatureUnlocked = isRadialMenuFeatureUnlocked;
        }
    }
}
