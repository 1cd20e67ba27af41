/*
 * Settings dialog for UpgradeConfig.xml in the startup folder. On load it shows the AppCode and
 * UpgradeUrl elements in two text boxes. Save writes a fresh document that holds only those two
 * elements under root, replacing the whole file. The upgrade form rereads this file each time
 * UpgradeBefore runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;

namespace AutoUpgrade
{
  public partial class frmInstallConfig : Form
  {
    public frmInstallConfig()
    {
      InitializeComponent();
    }

    private void frmInstallConfig_Load(object sender, EventArgs e)
    {
      XDocument doc = XDocument.Load(System.Xml.XmlReader.Create(new StringReader(System.IO.File.ReadAllText(System.IO.Path.Combine(Application.StartupPath, "UpgradeConfig.xml")))));
      // First() throws if either element is missing, so the dialog needs an existing, complete
      // file.
      txtAppCode.Text = doc.Elements("root").Elements("AppCode").First().Value;
      txtUpgradeUrl.Text = doc.Elements("root").Elements("UpgradeUrl").First().Value;
    }

    private void btnSave_Click(object sender, EventArgs e)
    {
      XmlDocument xDoc = new XmlDocument();  //创建类XmlDocument的一个实例，即创建一个XML实例
      XmlDeclaration xDec = xDoc.CreateXmlDeclaration("1.0", "utf-8", null);//创建后面将键入XmlDocument中的XML说明，
      xDoc.AppendChild(xDec);//把XML说明键入到XmlDocument中
      XmlElement root = xDoc.CreateElement("root"); //创建XML的元素
      //把刚创建的根元素添加到XmlDocument中，AppendChild的含义就是键入指定节点，
      //如果想在根节点下面添加子节点则用某个元素.AppendChild
      xDoc.AppendChild(root);

      //创建AppCode节点
      XmlElement AppCode = xDoc.CreateElement("AppCode");
      AppCode.InnerText = txtAppCode.Text;//AppCode.InnerText的解释是得到或设置指定节点和所有子节点的串联值，
      root.AppendChild(AppCode);//即把AppCode元素添加到root根元素中
      //创建UpgradeUrl节点
      XmlElement UpgradeUrl = xDoc.CreateElement("UpgradeUrl");
      UpgradeUrl.InnerText = txtUpgradeUrl.Text;
      root.AppendChild(UpgradeUrl);

      // Save overwrites the file, and any other elements it held are not carried over. The text
      // box values are stored as element text, so characters such as & and < are escaped by
      // XmlDocument.
      xDoc.Save(System.IO.Path.Combine(Application.StartupPath, "UpgradeConfig.xml"));//把XML数据保存到指定的路径下
      MessageBox.Show("保存成功");
    }
  }
}
