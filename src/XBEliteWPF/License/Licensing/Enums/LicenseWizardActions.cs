/*
 * Names wizard pages and actions with explicit values from 0 to 14. Because the values are fixed,
 * reordering the members leaves stored numbers unchanged.
 */
namespace XBEliteWPF.License.Licensing.Enums
{
    public enum LicenseWizardActions
    {
        Info = 0,
        LicensePaidUnchecked = 1,
        LicenseTrialUnchecked = 2,
        LicenseErrorWithOffer = 3,
        LicenseTrialWarning = 4,
        LicenseTrialExpired = 5,
        LicenseTryExpired = 6,
        WelcomeNotActivatedPage = 7,
        WelcomeTrialPage = 8,
        EnterSerial = 9,
        Finish = 10,
        UpdateAvailable = 11,
        EnterEmail = 12,
        Close = 13,
        Back = 14,
    }
}
