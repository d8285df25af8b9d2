/*
 * Gives the byte widths of C++ scalar types, used for sizing buffers shared with native code.
 */
namespace XBEliteWPF.Infrastructure
{
    static public class CppValueSizes
    {
        public const int BOOLEAN_SIZE = 1;
        public const int USHORT_SIZE = 2;
        public const int SHORT_SIZE = 2;
        public const int UCHAR_SIZE = 1;
        public const int WCHAR_SIZE = 2;
        public const int ULONG_SIZE = 4;
        /// <summary>
        /// sizeof(ulong) is the compile-time constant 8.
        /// </summary>
        public const int ULONG64_SIZE = sizeof(ulong);
    }
}
