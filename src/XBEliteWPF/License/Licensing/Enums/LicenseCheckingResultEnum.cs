/*
 * Lists licence check result codes with explicit, sparse numbers. Values 4, 11–13 and 25 have no
 * member, so casting one of them yields an unnamed value, and a switch over these codes needs a
 * default branch.
 */
namespace XBEliteWPF.License.Licensing.Enums
{
    public enum LicenseCheckingResultEnum
    {
        /// <summary>
        /// Zero is also what a default or zero-filled LicenseCheckResult reports, so a struct that
        /// was never filled reads as success.
        /// </summary>
        lcrSuccess                       = 0  ,
        lcrFailed                        = 1  ,
        lcrInvalidLicense                = 2  ,
        lcrRequestEmail                  = 3  ,
        lcrTrialExpired                  = 5  ,
        lcrConnectionError               = 6  ,
        lcrUncheckedWarning              = 7  ,
        lcrUncheckedTimeout              = 8  ,
        lcrSystemIdChanged               = 9  ,
        lcrOnAnotherSystemId             = 10 ,
        lcrTrialWarning                  = 14 ,
        lcrNotActivated                  = 15 ,
        lcrUpdatePeriodRanOut            = 16 ,
        lcrDataFileSavingError           = 17 ,
        lcrSerialIsOld                   = 18 ,
        lcrEmptyMultilicenseInstances    = 19 ,
        lcrSubscriptionAuthError         = 20 ,
        lcrUserAlreadyExists             = 21 ,
        lcrSubscriptionExpired           = 22 ,
        lcrSubscriptionDifferentOwner    = 23 ,
        lcrBlockedUser                   = 24 ,
        lcrEmailNotConfirmed             = 26 ,
        lcrPasswordChanged               = 27 ,
        lcrNeedLogin                     = 28 ,
        lcrBlockedLicense                = 29
    }
}
