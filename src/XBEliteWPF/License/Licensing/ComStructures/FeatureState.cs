/*
 * Describes one feature's licence state for native interop: the feature id inline in 64 UTF-16
 * characters, then its status and the number of trial days left.
 */
using System.Runtime.InteropServices;
using XBEliteWPF.License.Licensing.Enums;

namespace XBEliteWPF.License.Licensing.ComStructures
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FeatureState
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] 
        public string pszFeatureId;

        public FeatureLicenseStatus licenseStatus;
        public int TrialDaysLeft;
    }
}
