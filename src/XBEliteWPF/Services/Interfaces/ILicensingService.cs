/*
 * Exposes licence state and operations to the app. Read-only flags report whether the licence is
 * valid, whether the user has paid and which features are unlocked. Async methods check the
 * licence, activate it or a single feature, fetch licence info and look for updates. Three events
 * report a changed licence, a failure or an activation. WaitForLicenseChecked lets callers await a
 * check before reading the flags. TryActivateFeatureOnApplyConfig takes the needed features as
 * flags and returns a bool.
 */
using System.Threading.Tasks;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.License.Licensing.ComStructures;

namespace XBEliteWPF.Services.Interfaces
{
    public interface ILicensingService
    {
        event LicenseServiceDelegates.LicenseChangedDelegate OnLicenseChangedCompleted;
        event LicenseServiceDelegates.LicenseFailedDelegate OnLicenseFailed;
        event LicenseServiceDelegates.LicenseActivatedDelegate OnLicenseActivated;

        bool IsValidLicense { get; }
        bool IsSlotFeatureUnlocked { get; }
        bool IsMacroFeatureUnlocked { get; }
        bool IsAdvancedMappingFeatureUnlocked { get; }
        bool IsTurboFeatureUnlocked { get; }
        bool IsToggleFeatureUnlocked { get; }
        bool IsMobileControllerFeatureUnlocked { get; }
        bool IsRadialMenuFeatureUnlocked { get; }

        /// <summary>
        /// This is the only settable flag; the rest are read-only.
        /// </summary>
        bool NewVersionAvailable { get; set; }
        bool IsPaidUser { get; }

        string Serial { get; }

        void ShowLicenseDialog();

        Task CheckForUpdate();

        /// <summary>
        /// force defaults to false, so a plain call does not pass the force option.
        /// </summary>
        Task<LicenseCheckResult> CheckLicenseAsync(bool force = false);

        Task<LicenseCheckResult> ActivateFeatureAsync(string featureGuid);

        Task<LicenseCheckResult> Activate(ActivationLicenseInfo licenseInfo);

        Task WaitForLicenseChecked();

        Task<LicenseInfo> GetLicenseInfo();

        /// <summary>
        /// onlineActivation defaults to true.
        /// </summary>
        Task OnLicenseChanged(LicenseCheckResult result, bool onlineActivation = true);

        Task<bool> TryActivateFeatureOnApplyConfig(
            bool needMacroFeature,
            bool needAdvancedMappingFeature,
            bool needRapidFireFeature,
            bool showGuiMessages,
            EnableRemapBundle enableRemapBundle = null,
            EnableRemapResponse enableRemapResponse = null);
    }
}
