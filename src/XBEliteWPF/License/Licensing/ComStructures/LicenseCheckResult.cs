/*
 * Receives the outcome of a licence check from native code in one fixed-layout Unicode struct. It
 * holds the result code, server message and button texts, update and offer details, instance and
 * subscription state, and a fixed table of feature states. Every field, private ones included,
 * takes space in declaration order, so any insertion, removal or reordering shifts every later
 * offset away from the native layout.
 */
using System.Runtime.InteropServices;
using XBEliteWPF.License.Licensing.Enums;

namespace XBEliteWPF.License.Licensing.ComStructures
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct LicenseCheckResult
    {
        public LicenseCheckingResultEnum Result;
        public int IsSuccessResult;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2048)]
        public string Message;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string URL;

        public int NewVersionAvailable;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string UpdateURL;

        /// <summary>
        /// 0x2000 is 8192 characters, the same capacity as OfferText.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 0x2000)]
        public string UpdateNotes;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
        public string PaidSerial;

        public int PaidMajorVersion;
        public int TrialDaysLeft;

        public ServerMessageType MessageType;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string MessageOpenLinkBtnText;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string MessageCloseBtnText;

        public int MessageHideCloseBtn;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8192)]
        public string OfferText;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string OfferLink;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string OfferButtonText;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string AdditionalURL;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string AdditionalURLText;

        public int ConfigurationInstances;
        public int IsInstanceActivated;
        public int IsInstanceMajorUpgraded;
        public int IsProlonged;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string Email;

        /// <summary>
        /// 11 characters leave room for 10 characters plus the terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string Expires;

        public SubscriptionType Subscription;
        /// <summary>
        /// Although private, these two ints are still marshalled and keep the offsets of
        /// FeaturesCount and FeaturesStates correct, so they cannot be dropped.
        /// </summary>
        private int SubscriptionDaysLeft;
        private int IsEmailConfirmed;

        public int FeaturesCount;

        /// <summary>
        /// The array is always marshalled as 50 inline FeatureState entries of 136 bytes each (128
        /// + 4 + 4), which is 6800 bytes. A managed array of any other length makes marshalling
        /// throw.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public FeatureState[] FeaturesStates;
    }
}
