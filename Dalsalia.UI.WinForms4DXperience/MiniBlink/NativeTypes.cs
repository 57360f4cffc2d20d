/*
 * Interop declarations: a four-byte BLENDFUNCTION with one byte per field at fixed offsets, the
 * COMPOSITIONFORM and POINT structs laid out in field order, a window procedure delegate, and the
 * cdecl jsCallAsFunctionCallback delegate.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalsalia.UI.WinForms4DXperience.MiniBlink
{
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    public struct BLENDFUNCTION
    {
        [FieldOffset(0)]
        public byte BlendOp;
        [FieldOffset(1)]
        public byte BlendFlags;
        [FieldOffset(2)]
        public byte SourceConstantAlpha;
        [FieldOffset(3)]
        public byte AlphaFormat;
    }

    public struct COMPOSITIONFORM
    {
        public int dwStyle;
        public POINT ptCurrentPos;
        public RECT rcArea;
    }

    public struct POINT
    {
        public int x;
        public int y;
    }

    public delegate IntPtr WndProcCallback(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// Cdecl has to match the native caller's calling convention, or the stack is left unbalanced
    /// when the callback returns.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate long jsCallAsFunctionCallback(IntPtr es, long obj, IntPtr args, int argCount);
}
