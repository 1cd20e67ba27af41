/*
 * Runs delegates on the main form's UI thread when they are called from another thread. Init must
 * be called first; before that, or before the form's handle exists, Execute runs the action on the
 * caller's thread.
 */
using System;
using System.Windows.Forms;

namespace ZalraNix
{
    /// <summary>
    /// 在主窗体的界面线程上执行委托（浏览器回调来自其他线程）
    /// </summary>
    public static class UISync
    {
        private static Form mainForm;

        public static void Init(Form form)
        {
            mainForm = form;
        }

        public static void Execute(Action action)
        {
            if (mainForm != null && mainForm.IsHandleCreated && mainForm.InvokeRequired)
            {
                mainForm.Invoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
