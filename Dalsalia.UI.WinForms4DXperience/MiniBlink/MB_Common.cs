/*
 * Copies data between native memory and managed values. Strings are read up to a terminating zero,
 * and the UTF-8 path decodes the bytes that StructToBytes collects. ByteToUtf8Ptr writes bytes
 * plus a trailing zero into Marshal.AllocHGlobal memory, which the caller frees with
 * Marshal.FreeHGlobal.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Dalsalia.UI.WinForms4DXperience.MiniBlink
{
    /// <summary>
    /// 原生内存与托管字符串、结构、字节之间的转换
    /// </summary>
    public static class MB_Common
    {
        /// <summary>
        /// 读取以0结尾的UTF-16字符串；空指针返回null
        /// </summary>
        public static string UnicodePtrToStr(IntPtr ptr)
        {
            return ptr == IntPtr.Zero ? null : Marshal.PtrToStringUni(ptr);
        }

        /// <summary>
        /// 读取以0结尾的UTF-8字符串；空指针返回null
        /// </summary>
        public static string UTF8PtrToStr(IntPtr ptr)
        {
            byte[] data = StructToBytes(ptr);
            return data == null ? null : Encoding.UTF8.GetString(data);
        }

        /// <summary>
        /// 把指针处的原生结构复制为托管结构；空指针返回该类型的默认值
        /// </summary>
        public static object UTF8PtrToStruct(IntPtr ptr, Type type)
        {
            // For a class type, a zero pointer gives a new object from its parameterless
            // constructor, not null.
            return ptr == IntPtr.Zero ? Activator.CreateInstance(type) : Marshal.PtrToStructure(ptr, type);
        }

        /// <summary>
        /// 读取指针处直到0字节（不含）的字节；空指针返回null
        /// </summary>
        public static byte[] StructToBytes(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
            {
                return null;
            }
            int length = 0;
            // Counting stops only at a 0 byte, so the block must contain one. For bytes 41 42 00
            // the length is 2 and the terminator is not copied.
            while (Marshal.ReadByte(ptr, length) != 0)
            {
                length++;
            }
            byte[] data = new byte[length];
            Marshal.Copy(ptr, data, 0, length);
            return data;
        }

        /// <summary>
        /// 把字节复制到新分配的原生内存并以0字节结尾；内存不会自动释放
        /// </summary>
        public static IntPtr ByteToUtf8Ptr(byte[] data)
        {
            data = data ?? new byte[0];
            // Allocates one byte more than the data: 3 bytes allocate 4, with the 0 at offset 3.
            // Null data gives a one-byte block holding only the 0.
            IntPtr ptr = Marshal.AllocHGlobal(data.Length + 1);
            Marshal.Copy(data, 0, ptr, data.Length);
            Marshal.WriteByte(ptr, data.Length, 0);
            return ptr;
        }
    }
}
