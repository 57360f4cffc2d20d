/*
 * Declares a rectangle, enums and structures meant for native interop. The structures keep their
 * fields in declared order, so Marshal.PtrToStructure, as MB_Common.UTF8PtrToStruct uses it, can
 * copy them from native memory. Each enum counts from 0 in member order, so inserting a member
 * renumbers those after it.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalsalia.UI.WinForms4DXperience.MiniBlink
{
    /// <summary>
    /// No StructLayout attribute is needed to keep field order: C# structs are sequential by
    /// default, so Left, Top, Right, Bottom stay in this order.
    /// </summary>
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    /// <summary>
    /// 新视图的导航来源
    /// </summary>
    public enum wkeNavigationType
    {
        LinkClick,
        FormSubmit,
        BackForward,
        Reload,
        FormResubmit,
        Other,
    }

    /// <summary>
    /// 其他加载事件的种类
    /// </summary>
    public enum wkeOtherLoadType
    {
        WillSendRequest,
        DidStartLoading,
        DidStopLoading,
    }

    /// <summary>
    /// 请求的资源种类
    /// </summary>
    public enum wkeResourceType
    {
        MainFrame,
        SubFrame,
        StyleSheet,
        Script,
        Image,
        Font,
        Other,
    }

    /// <summary>
    /// 新窗口的位置和大小
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct wkeWindowFeatures
    {
        public int x;
        public int y;
        public int width;
        public int height;
    }

    /// <summary>
    /// 媒体加载信息
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct wkeMediaLoadInfo
    {
        public int size;
        public int width;
        public int height;
        /// <summary>
        /// Three ints fill 12 bytes, so under default packing the double is aligned to offset 16
        /// and Marshal.SizeOf gives 24.
        /// </summary>
        public double duration;
    }

    /// <summary>
    /// 其他加载事件的回调信息
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct wkeTempCallbackInfo
    {
        public int size;
        public IntPtr frame;
        public IntPtr willSendRequestInfo;
    }

    /// <summary>
    /// 即将发送的请求信息
    /// </summary>
    public struct wkeWillSendRequestInfo
    {
        /// <summary>
        /// Under default marshalling, a bool field is a 4-byte Windows BOOL and each string field
        /// is a pointer to a zero-terminated ANSI string.
        /// </summary>
        public bool isHolded;
        public string url;
        public string newUrl;
        public wkeResourceType resourceType;
        public int httpResponseCode;
        public string method;
        public string referrer;
        public IntPtr headers;
    }

    /// <summary>
    /// 下载进度事件参数
    /// </summary>
    public class DownloadProgressEventArgs : EventArgs
    {
    }
}
