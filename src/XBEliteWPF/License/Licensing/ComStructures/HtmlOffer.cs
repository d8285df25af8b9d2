/*
 * Carries an offer to and from native code. It holds the offer text, link, button text, feature
 * and an extra link with its label as fixed-width inline Unicode strings, plus an integer offer
 * type, in sequential layout.
 */
using System.Runtime.InteropServices;

namespace XBEliteWPF.License.Licensing.ComStructures
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct HtmlOffer
    {
        /// <summary>
        /// 8192 UTF-16 characters take 16384 bytes inline. All six strings together take 8192 + 5 ×
        /// 1024 = 13312 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8192)]
        public string OfferText;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string OfferLink;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string OfferButtonText;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string OfferFeature;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string AdditionalURL;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string AdditionalURLText;

        public int OfferType;
    }
}
