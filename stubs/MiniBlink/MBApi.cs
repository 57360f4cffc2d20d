// Stand-in for the miniblink browser engine's native string API (wkeString handles), which the
// engine's DLL exports. A handle is a block of unmanaged memory holding a pointer to the string's
// NUL-terminated UTF-16 text, also in unmanaged memory.
using System;
using System.Runtime.InteropServices;

namespace Dalsalia.UI.WinForms4DXperience.MiniBlink
{
    public static class MBApi
    {
        /// <summary>Creates a string handle holding the first len chars of str.</summary>
        public static IntPtr wkeCreateStringW(string str, int len)
        {
            IntPtr handle = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(handle, IntPtr.Zero);
            wkeSetStringW(handle, str, len);
            return handle;
        }

        /// <summary>Frees a handle made by wkeCreateStringW and its text.</summary>
        public static void wkeDeleteString(IntPtr str)
        {
            if (str == IntPtr.Zero)
            {
                return;
            }
            Marshal.FreeHGlobal(Marshal.ReadIntPtr(str));
            Marshal.FreeHGlobal(str);
        }

        /// <summary>The handle's text as a NUL-terminated UTF-16 pointer, valid until the next set or delete.</summary>
        public static IntPtr wkeGetStringW(IntPtr str)
        {
            return str == IntPtr.Zero ? IntPtr.Zero : Marshal.ReadIntPtr(str);
        }

        /// <summary>Replaces the handle's text with the first len chars of value.</summary>
        public static void wkeSetStringW(IntPtr str, string value, int len)
        {
            if (str == IntPtr.Zero)
            {
                return;
            }
            value = value ?? string.Empty;
            string text = value.Substring(0, Math.Max(0, Math.Min(len, value.Length)));
            IntPtr old = Marshal.ReadIntPtr(str);
            Marshal.WriteIntPtr(str, Marshal.StringToHGlobalUni(text));
            if (old != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(old);
            }
        }
    }
}
