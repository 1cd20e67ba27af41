using System.Windows.Forms;

namespace ZalraNix
{
    /// <summary>
    /// 程序窗体的公共基类
    /// </summary>
    public class BaseForm : Form
    {
    }
}
