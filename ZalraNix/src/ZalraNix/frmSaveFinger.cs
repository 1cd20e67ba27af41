/*
 * Fills in the SaveFingerForm steps with the AxFingerX control, which is created in code and
 * placed on the form, and which does the reading, matching and registering itself. Opening always
 * succeeds and closing does nothing. Each scan is run on the UI thread through Invoke. The
 * template comes from the control's own register call once the second and third features match the
 * first.
 */
using AxLorvoNo;
using System;
using System.ComponentModel;
using System.Drawing;

namespace ZalraNix
{
    /// <summary>
    /// 指纹登记（FingerX 控件）：三次读取的特征相互比对一致后，由控件登记模板
    /// </summary>
    public class frmSaveFinger : SaveFingerForm
    {
        internal AxFingerX axFingerX1;

        public frmSaveFinger()
        {
            axFingerX1 = new AxFingerX();
            ((ISupportInitialize)axFingerX1).BeginInit();
            axFingerX1.Location = new Point(283, 186);
            axFingerX1.Name = "axFingerX1";
            axFingerX1.Size = new Size(86, 56);
            Controls.Add(axFingerX1);
            ((ISupportInitialize)axFingerX1).EndInit();
        }

        protected override bool OpenDevice()
        {
            return true;
        }

        /// <summary>
        /// 控件只能在界面线程调用
        /// </summary>
        protected override FingerVo Scan()
        {
            return (FingerVo)Invoke(new Func<FingerVo>(() => new FingerVo { pimg = Convert.ToString(axFingerX1.TELTATROGetImgCode()) }));
        }

        protected override string ToTemplate(string f1, string f2, string f3)
        {
            if (string.IsNullOrEmpty(f1) || !Match(f1, f2) || !Match(f1, f3))
                return "";
            return Convert.ToString(axFingerX1.TELTATRORegFinger());
        }

        protected override bool Match(string a, string b)
        {
            // The control's match call takes ref object arguments, so the strings are boxed into
            // locals first.
            object src = a, dst = b;
            // A result above zero counts as a match.
            return Convert.ToInt32(axFingerX1.TELTATROMatch(ref src, ref dst)) > 0;
        }

        protected override void CloseDevice()
        {
        }
    }
}
