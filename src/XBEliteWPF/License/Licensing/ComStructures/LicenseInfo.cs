/*
 * Returns stored licence details from native code in sequential Unicode layout. It holds the
 * serial, installation name, current and initial licence type, hardware id, trial and subscription
 * state, and 50 inline feature states.
 */
using System.Runtime.InteropServices;
using XBEliteWPF.License.Licensing.Enums;

namespace XBEliteWPF.License.Licensing.ComStructures
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct LicenseInfo
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
        public string Serial;

        /// <summary>
        /// 129 characters hold 128 characters of text plus the terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
        public string InstallationName;

        public LicenseType License;
        public LicenseType InitialLicense;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
        public string HardwareId;
        
        public int TrialDaysLeft;
        public int VerifiedLicense;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string Email;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string Expires;

        public SubscriptionType Subscription;
        /// <summary>
        /// Unlike in LicenseCheckResult, these two fields are public here, while sitting in the
        /// same relative place.
        /// </summary>
        public int SubscriptionDaysLeft;
        public int IsEmailConfirmed;
        public int IsLifetime;
        public int FeaturesCount;

        /// <summary>
        /// Fixed at 50 elements, as in LicenseCheckResult. A managed array of a different length
        /// cannot be marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public FeatureState[] FeaturesStates;
    }
}
