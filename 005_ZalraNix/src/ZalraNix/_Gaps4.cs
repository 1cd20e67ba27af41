// PLACEHOLDER (issue 4): replaced by the real classes.
using System.Windows.Forms;
namespace ZalraNix
{
    public class frmToolPanel : Form { }
    public class frmInputPassWord : Form { public string PassWord { get; private set; } }
}
