/*
 * The program's licensing service. Licences are checked and activated by the native licence
 * component against the licence server (it fills LicenseCheckResult and LicenseInfo); neither is
 * part of this project, so here there is no licence: every check reports the product not
 * activated, activation and feature activation are refused, no update is known, and every paid
 * feature stays locked. A config that needs a locked feature is not applied.
 */
using System.Threading.Tasks;
using System.Windows;
using JalraLia.NET.Common.View.SecondaryWindows.DTMessageBox;
using XBEliteWPF.License.Licensing.ComStructures;
using XBEliteWPF.License.Licensing.Enums;
using XBEliteWPF.Services.Interfaces;

namespace XBEliteWPF.Services
{
    public class LicensingService : ILicensingService
    {
        private readonly TaskCompletionSource _licenseChecked = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);

        public event LicenseServiceDelegates.LicenseChangedDelegate OnLicenseChangedCompleted;
        public event LicenseServiceDelegates.LicenseFailedDelegate OnLicenseFailed;
        public event LicenseServiceDelegates.LicenseActivatedDelegate OnLicenseActivated;

        public bool IsValidLicense => false;
        public bool IsSlotFeatureUnlocked => false;
        public bool IsMacroFeatureUnlocked => false;
        public bool IsAdvancedMappingFeatureUnlocked => false;
        public bool IsTurboFeatureUnlocked => false;
        public bool IsToggleFeatureUnlocked => false;
        public bool IsMobileControllerFeatureUnlocked => false;
        public bool IsRadialMenuFeatureUnlocked => false;

        public bool NewVersionAvailable { get; set; }
        public bool IsPaidUser => false;

        public string Serial => string.Empty;

        public void ShowLicenseDialog()
        {
            DTMessageBox.Show("This feature needs a licence, and no licence is activated.", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>No update server is reachable: NewVersionAvailable keeps its value.</summary>
        public Task CheckForUpdate()
        {
            return Task.CompletedTask;
        }

        public Task<LicenseCheckResult> CheckLicenseAsync(bool force = false)
        {
            var result = new LicenseCheckResult { Result = LicenseCheckingResultEnum.lcrNotActivated };
            _licenseChecked.TrySetResult();
            OnLicenseFailed?.Invoke();
            return Task.FromResult(result);
        }

        public Task<LicenseCheckResult> ActivateFeatureAsync(string featureGuid)
        {
            return Task.FromResult(new LicenseCheckResult { Result = LicenseCheckingResultEnum.lcrNotActivated });
        }

        public Task<LicenseCheckResult> Activate(ActivationLicenseInfo licenseInfo)
        {
            OnLicenseFailed?.Invoke();
            return Task.FromResult(new LicenseCheckResult { Result = LicenseCheckingResultEnum.lcrInvalidLicense });
        }

        public Task WaitForLicenseChecked()
        {
            return _licenseChecked.Task;
        }

        public Task<LicenseInfo> GetLicenseInfo()
        {
            return Task.FromResult(new LicenseInfo
            {
                Serial = string.Empty,
                License = LicenseType.ltNotSelected,
                InitialLicense = LicenseType.ltNotSelected,
                FeaturesStates = new FeatureState[50]
            });
        }

        public Task OnLicenseChanged(LicenseCheckResult result, bool onlineActivation = true)
        {
            OnLicenseChangedCompleted?.Invoke(result, onlineActivation);
            return Task.CompletedTask;
        }

        /// <summary>
        /// True only when the config needs none of the paid features; otherwise the licence dialog
        /// is shown when asked for and the config is not applied.
        /// </summary>
        public Task<bool> TryActivateFeatureOnApplyConfig(bool needMacroFeature, bool needAdvancedMappingFeature, bool needRapidFireFeature,
            bool showGuiMessages, EnableRemapBundle enableRemapBundle = null, EnableRemapResponse enableRemapResponse = null)
        {
            if (!needMacroFeature && !needAdvancedMappingFeature && !needRapidFireFeature)
                return Task.FromResult(true);
            if (showGuiMessages)
                ShowLicenseDialog();
            return Task.FromResult(false);
        }
    }
}
