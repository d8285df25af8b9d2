/*
 * Passes activation input to native code as a sequential Unicode struct. Its strings are stored
 * inline as fixed-size character arrays that include a terminator.
 */
using System.Runtime.InteropServices;
using XBEliteWPF.License.Licensing.Enums;

namespace XBEliteWPF.License.Licensing.ComStructures
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct ActivationLicenseInfo
	{
		public LicenseType licenseType;

		/// <summary>
		/// 33 characters hold 32 characters of text plus the terminating null.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
		public string serial;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
		public string email;
	}
}
