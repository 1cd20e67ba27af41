/*
 * Carries the URL that a page asks to open in a new window.
 */
using System;

namespace ZalraNix
{
    /// <summary>
    /// 页面请求打开新窗口时的参数
    /// </summary>
    public class NewWindowEventArgs : EventArgs
    {
        public string Url { get; set; }
    }
}
