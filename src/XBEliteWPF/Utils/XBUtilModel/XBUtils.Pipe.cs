using System;
using System.Runtime.InteropServices;

namespace XBEliteWPF.Utils.XBUtilModel
{
    /// <summary>
    /// The struct/byte conversion of the service pipe, apart from the rest of XBUtils so the
    /// service clients build without the binding model. Callers use both the static and the
    /// extension form (request.ObjectToByteArray(), bytes.ByteArrayToStructure&lt;T&gt;()).
    /// </summary>
    public static partial class XBUtils
    {
        /// <summary>
        /// The struct's bytes as the service reads them. With a length the result has that many
        /// bytes: a longer one ends in zeros, a shorter one is cut. Null gives null.
        /// </summary>
        public static byte[] ObjectToByteArray<T>(this T obj, int length = -1)
        {
            if (obj == null)
            {
                return null;
            }

            int objSize = Marshal.SizeOf<T>();
            byte[] bytes = new byte[length == -1 ? objSize : length];
            IntPtr ptr = Marshal.AllocHGlobal(objSize);
            try
            {
                Marshal.StructureToPtr(obj, ptr, false);
                Marshal.Copy(ptr, bytes, 0, Math.Min(objSize, bytes.Length));
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }

            return bytes;
        }

        /// <summary>
        /// The struct held in the bytes. Bytes shorter than the struct read as zeros past their
        /// end, and bytes past the struct are ignored.
        /// </summary>
        public static T ByteArrayToStructure<T>(this byte[] bytes)
        {
            byte[] buffer = new byte[Marshal.SizeOf<T>()];
            Array.Copy(bytes, buffer, Math.Min(bytes.Length, buffer.Length));
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                return Marshal.PtrToStructure<T>(handle.AddrOfPinnedObject());
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
