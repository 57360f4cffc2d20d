/*
 * Event argument classes for a Miniblink web view wrapper. Each one derives from
 * MiniblinkEventArgs to carry the view handle, keeps the raw native pointers it was built with,
 * and converts them to managed strings, structs or byte arrays only when a property is read. Two
 * conversions are used. Wke string handles go through MBApi.wkeGetStringW and then
 * MB_Common.UnicodePtrToStr, while the URL, MIME and similar pointers of the load and download
 * events are read directly as UTF-8. Settable members such as Result, Cancel, SaveFilePath,
 * NewWebViewHandle and ResultString let a handler leave an answer on the object.
 * WindowProcEventArgs stands apart and wraps a window message rather than a view.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalsalia.UI.WinForms4DXperience.MiniBlink
{
    #region EventArgs

    /// <summary>
    /// Base for the view events; Handle is the native web view pointer that the callback supplied.
    /// </summary>
    public class MiniblinkEventArgs : EventArgs
    {
        public IntPtr Handle { get; }
        public MiniblinkEventArgs(IntPtr webView)
        {
            this.Handle = webView;
        }
    }

    public class MouseOverUrlChangedEventArgs : MiniblinkEventArgs
    {
        private IntPtr m_url;
        public MouseOverUrlChangedEventArgs(IntPtr webView, IntPtr url) : base(webView)
        {
            m_url = url;
        }

        /// <summary>
        /// Decoded on every read, so each access calls the native string API again rather than
        /// returning a cached value.
        /// </summary>
        public string URL
        {
            get
            {
                return MB_Common.UnicodePtrToStr(MBApi.wkeGetStringW(m_url));
            }
        }
    }

    public class TitleChangeEventArgs : MiniblinkEventArgs
    {
        private IntPtr m_title;
        public TitleChangeEventArgs(IntPtr webView, IntPtr title) : base(webView)
        {
            m_title = title;
        }

        public string Title
        {
            get
            {
                return MB_Common.UnicodePtrToStr(MBApi.wkeGetStringW(m_title));
            }
        }
    }

    public class UrlChangeEventArgs : MiniblinkEventArgs
    {
        private IntPtr m_url;
        public UrlChangeEventArgs(IntPtr webView, IntPtr url, IntPtr webFrame) : base(webView)
        {
            m_url = url;
            this.WebFrame = webFrame;
        }

        public string URL
        {
            get
            {
                return MB_Common.UnicodePtrToStr(MBApi.wkeGetStringW(m_url));
            }
        }

        public IntPtr WebFrame { get; }
    }

    public class AlertBoxEventArgs : MiniblinkEventArgs
    {
        private IntPtr m_msg;
        public AlertBoxEventArgs(IntPtr webView, IntPtr msg) : base(webView)
        {
            m_msg = msg;
        }

        public string Msg
        {
            get
            {
                return MB_Common.UnicodePtrToStr(MBApi.wkeGetStringW(m_msg));
            }
        }
    }

    public class ConfirmBoxEventArgs : MiniblinkEventArgs
    {
        private IntPtr m_msg;
        /// <summary>
        /// Defaults to false until a handler sets it.
        /// </summary>
        public bool Result { get; set; }
        public ConfirmBoxEventArgs(IntPtr webView, IntPtr msg) : base(webView)
        {
            m_msg = msg;
        }

        public string Msg
        {
            get
            {
                return MB_Common.UnicodePtrToStr(MBApi.wkeGetStringW(m_msg));
            }
        }
    }

    public class PromptBoxEventArgs : MiniblinkEventArgs
    {
        private IntPtr m_msg;
        private IntPtr m_defaultStr;
        private IntPtr m_resultStr;
        public PromptBoxEventArgs(IntPtr webView, IntPtr msg, IntPtr defaultResult, IntPtr result) : base(webView)
        {
            m_msg = msg;
            m_defaultStr = defaultResult;
            m_resultStr = result;
        }
        /// <summary>
        /// Defaults to false until a handler sets it; the text answer goes through ResultString.
        /// </summary>
        public bool Result { get; set; }
        public string Msg
        {
            get
            {
                return MB_Common.UnicodePtrToStr(MBApi.wkeGetStringW(m_msg));
            }
        }

        public string DefaultResultString
        {
            get
            {
                return MB_Common.UnicodePtrToStr(MBApi.wkeGetStringW(m_defaultStr));
            }
        }
        /// <summary>
        /// Write-only. It copies the value into the native result string, using the value's UTF-16
        /// code unit count as the length. A null value throws NullReferenceException at
        /// value.Length before any native call.
        /// </summary>
        public string ResultString
        {
            set
            {
                MBApi.wkeSetStringW(m_resultStr, value, value.Length);
            }
        }
    }

    public class CreateViewEventArgs : MiniblinkEventArgs
    {
        private IntPtr m_url;
        private IntPtr m_windowFeatures;
        public CreateViewEventArgs(IntPtr webView, wkeNavigationType navigationType, IntPtr url, IntPtr windowFeatures) : base(webView)
        {
            this.NavigationType = navigationType;
            this.m_url = url;
            this.m_windowFeatures = windowFeatures;
            // Starts as the originating view handle, so a handler that leaves it alone hands back
            // the same view.
            this.NewWebViewHandle = webView;
        }
        public wkeNavigationType NavigationType { get; }

        public IntPtr NewWebViewHandle { get; set; }
        public string URL
        {
            get
            {
                return MB_Common.UnicodePtrToStr(MBApi.wkeGetStringW(m_url));
            }
        }
        /// <summary>
        /// Marshaled into a new wkeWindowFeatures struct through MB_Common.UTF8PtrToStruct on each
        /// read.
        /// </summary>
        public wkeWindowFeatures WindowFeatures
        {
            get
            {
                return (wkeWindowFeatures)MB_Common.UTF8PtrToStruct(m_windowFeatures, typeof(wkeWindowFeatures));
            }
        }
    }

    public class DocumentReadyEventArgs : MiniblinkEventArgs
    {
        public DocumentReadyEventArgs(IntPtr webView, IntPtr frame) : base(webView)
        {
            this.Frame = frame;
        }
        public IntPtr Frame { get; }
    }

    #region Download Event

    public class DownloadEventArgs2 : MiniblinkEventArgs
    {
        private IntPtr m_url;
        private IntPtr m_mime;
        private IntPtr m_disposition;
        private IntPtr m_dataBind;
        public DownloadEventArgs2(IntPtr webView, IntPtr param, uint expectedContentLength, IntPtr url, IntPtr mime, IntPtr disposition, IntPtr job, IntPtr dataBind) : base(webView)
        {
            this.m_url = url;
            this.m_mime = mime;
            this.m_disposition = disposition;
            this.m_dataBind = dataBind;

            // Widens the uint expected length to long, so every value up to 4294967295 is kept as
            // it is.
            this.ContentLength = expectedContentLength;
            this.Job = job;
        }

        public string SaveFilePath { get; set; }
        public bool Cancel { get; set; }

        public long ContentLength { get; set; }
        public IntPtr Job { get; }


        /// <summary>
        /// Unlike the view events above, these pointers are read straight as UTF-8 text without a
        /// wke string handle.
        /// </summary>
        public string URL
        {
            get
            {
                return MB_Common.UTF8PtrToStr(m_url);
            }
        }
        public string Mime
        {
            get
            {
                return MB_Common.UTF8PtrToStr(m_mime);
            }
        }

        public string Disposition
        {
            get
            {
                return MB_Common.UTF8PtrToStr(m_disposition);
            }
        }
        public string DataBind
        {
            get
            {
                return MB_Common.UTF8PtrToStr(m_dataBind);
            }
        }



        /// <summary>
        /// Progress and Finish are raised only through OnProgress and OnFinish; with no
        /// subscribers, the null-conditional invoke does nothing.
        /// </summary>
        public event EventHandler<DownloadProgressEventArgs> Progress;
        public void OnProgress(DownloadProgressEventArgs e)
        {
            Progress?.Invoke(this, e);
        }

        public event EventHandler<DownloadFinishEventArgs> Finish;
        public void OnFinish(DownloadFinishEventArgs e)
        {
            Finish?.Invoke(this, e);
        }
    }
    /// <summary>
    /// Result of a download, filled in by whoever raises Finish; IsCompleted starts false and Error
    /// starts null.
    /// </summary>
    public class DownloadFinishEventArgs : EventArgs
    {
        public Exception Error { get; set; }
        public bool IsCompleted { get; set; }
    }

    #endregion

    public class LoadUrlBeginEventArgs : MiniblinkEventArgs
    {
        private IntPtr m_url;
        public LoadUrlBeginEventArgs(IntPtr webView, IntPtr url, IntPtr job) : base(webView)
        {
            this.m_url = url;
            this.Job = job;
        }

        public string URL
        {
            get
            {
                return MB_Common.UTF8PtrToStr(m_url);
            }
        }

        public IntPtr Job { get; }

        /// <summary>
        /// Starts false; a handler sets it to leave a cancel request on the event.
        /// </summary>
        public bool Cancel { get; set; }
    }

    public class LoadUrlEndEventArgs : MiniblinkEventArgs
    {
        private IntPtr m_url;
        private IntPtr m_buf;
        public LoadUrlEndEventArgs(IntPtr webView, IntPtr url, IntPtr job, IntPtr buf, int len) : base(webView)
        {
            this.m_url = url;
            this.Job = job;
            this.m_buf = buf;
            this.Len = len;
        }

        public IntPtr Job
        {
            get;
        }

        public int Len
        {
            get;
            private set;
        }

        public string URL
        {
            get
            {
                return MB_Common.UTF8PtrToStr(m_url);
            }
        }

        /// <summary>
        /// Each read allocates a new array and copies Len bytes from the native buffer. A zero
        /// pointer gives null, and a Len of 0 gives an empty array.
        /// </summary>
        public byte[] Data
        {
            get
            {
                if (m_buf == IntPtr.Zero)
                {
                    return null;
                }
                byte[] data = new byte[Len];
                Marshal.Copy(m_buf, data, 0, Len);
                return data;
            }
            // The setter repoints m_buf and Len at a new buffer built from the bytes rather than
            // writing into the buffer given to the constructor.
            set
            {
                m_buf = MB_Common.ByteToUtf8Ptr(value);
                // A null value sets Len to 0, so later reads copy nothing whatever ByteToUtf8Ptr
                // returned.
                Len = value == null ? 0 : value.Length;
            }
        }
    }

    public class LoadUrlFailEventArgs : MiniblinkEventArgs
    {
        private IntPtr m_url;
        public LoadUrlFailEventArgs(IntPtr webView, IntPtr url, IntPtr job) : base(webView)
        {
            this.m_url = url;
            this.Job = job;
        }

        public IntPtr Job
        {
            get;
        }

        public string URL
        {
            get
            {
                return MB_Common.UTF8PtrToStr(m_url);
            }
        }
    }

    public class WillReleaseScriptContextEventArgs : MiniblinkEventArgs
    {
        public WillReleaseScriptContextEventArgs(IntPtr webView, IntPtr frame, IntPtr context, int worldId) : base(webView)
        {
            this.Frame = frame;
            this.Context = context;
            this.WorldId = worldId;
        }
        public IntPtr Frame { get; }

        public IntPtr Context { get; }

        public int WorldId { get; }
    }

    public class NetResponseEventArgs : MiniblinkEventArgs
    {
        private IntPtr m_url;

        public NetResponseEventArgs(IntPtr webView, IntPtr url, IntPtr job) : base(webView)
        {
            this.m_url = url;
            this.Job = job;
        }
        public string URL
        {
            get
            {
                return MB_Common.UTF8PtrToStr(m_url);
            }
        }

        public IntPtr Job { get; }

        public bool Cancel { get; set; }
    }

    public class WillMediaLoadEventArgs : MiniblinkEventArgs
    {
        private IntPtr m_url;
        private wkeMediaLoadInfo m_info;
        public WillMediaLoadEventArgs(IntPtr webView, IntPtr url, IntPtr info) : base(webView)
        {
            this.m_url = url;
            // The media info struct is copied out once here, so Info returns that snapshot without
            // reading the native pointer again.
            this.m_info = (wkeMediaLoadInfo)Marshal.PtrToStructure(info, typeof(wkeMediaLoadInfo));
        }

        public string URL
        {
            get
            {
                return MB_Common.UTF8PtrToStr(m_url);
            }
        }

        public wkeMediaLoadInfo Info
        {
            get
            {
                return m_info;
            }
        }
    }

    public class OtherLoadEventArgs : MiniblinkEventArgs
    {
        private wkeTempCallbackInfo m_info;
        public OtherLoadEventArgs(IntPtr webView, wkeOtherLoadType type, IntPtr info) : base(webView)
        {
            this.LoadType = type;
            // Copied once at construction; Size and Frame read from this copy, not from the native
            // memory.
            this.m_info = (wkeTempCallbackInfo)Marshal.PtrToStructure(info, typeof(wkeTempCallbackInfo));
        }

        public wkeOtherLoadType LoadType { get; }

        public int Size
        {
            get
            {
                return m_info.size;
            }
        }
        public IntPtr Frame
        {
            get
            {
                return m_info.frame;
            }
        }

        /// <summary>
        /// Built field by field from fixed byte offsets: an int flag at 0, string handles at 4 and
        /// 8, ints at 12 and 16, string handles at 20 and 24, and the header pointer at 28. The
        /// offsets step by 4 for each pointer, so they line up only where IntPtr is 4 bytes. A zero
        /// pointer yields a default struct with null strings.
        /// </summary>
        public wkeWillSendRequestInfo WillSendRequestInfo
        {
            get
            {
                wkeWillSendRequestInfo info;
                info = new wkeWillSendRequestInfo();
                if (this.m_info.willSendRequestInfo != IntPtr.Zero)
                {
                    // Any nonzero int counts as true, so both 1 and -1 give isHolded true.
                    info.isHolded = Marshal.ReadInt32(this.m_info.willSendRequestInfo) != 0;
                    IntPtr stringHandle = Marshal.ReadIntPtr(this.m_info.willSendRequestInfo, 4);
                    info.url = MB_Common.UnicodePtrToStr(MBApi.wkeGetStringW(stringHandle));
                    stringHandle = Marshal.ReadIntPtr(this.m_info.willSendRequestInfo, 8);
                    info.newUrl = MB_Common.UnicodePtrToStr(MBApi.wkeGetStringW(stringHandle));
                    info.resourceType = (wkeResourceType)Marshal.ReadInt32(this.m_info.willSendRequestInfo, 12);
                    info.httpResponseCode = Marshal.ReadInt32(this.m_info.willSendRequestInfo, 16);
                    stringHandle = Marshal.ReadIntPtr(this.m_info.willSendRequestInfo, 20);
                    info.method = MB_Common.UnicodePtrToStr(MBApi.wkeGetStringW(stringHandle));
                    stringHandle = Marshal.ReadIntPtr(this.m_info.willSendRequestInfo, 24);
                    info.referrer = MB_Common.UnicodePtrToStr(MBApi.wkeGetStringW(stringHandle));
                    // Headers stay a raw pointer and are not decoded here.
                    info.headers = Marshal.ReadIntPtr(this.m_info.willSendRequestInfo, 28);
                }
                return info;
            }
        }
        /// <summary>
        /// Raw pointer for callers that need the native request struct itself rather than the
        /// decoded copy.
        /// </summary>
        public IntPtr WillSendRequestInfoPtr
        {
            get
            {
                return m_info.willSendRequestInfo;
            }
        }
    }

    /// <summary>
    /// Wraps one window message. It is not tied to a view and derives from EventArgs directly, with
    /// Result and bHand left for a handler to set.
    /// </summary>
    public class WindowProcEventArgs : EventArgs
    {
        public WindowProcEventArgs(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            this.Handle = hWnd;
            this.Msg = msg;
            this.wParam = wParam;
            this.lParam = lParam;
        }

        /// <summary>
        /// 接收消息的窗口句柄。
        /// </summary>
        public IntPtr Handle { get; }

        /// <summary>
        /// 消息 ID。
        /// </summary>
        public int Msg { get; }

        /// <summary>
        /// 消息的 WParam 字段。
        /// </summary>
        public IntPtr wParam { get; }

        /// <summary>
        /// 消息的 LParam 字段。
        /// </summary>
        public IntPtr lParam { get; }

        /// <summary>
        /// 消息的返回值。
        /// </summary>
        public IntPtr Result { get; set; }

        public bool bHand { get; set; }
    }
    #endregion
}
