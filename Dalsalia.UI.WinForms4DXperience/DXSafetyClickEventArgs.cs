using System;

namespace Dalsalia.UI.WinForms4DXperience
{
    /// <summary>
    /// 安全点击事件参数
    /// </summary>
    public class DXSafetyClickEventArgs : EventArgs
    {
    }
}
