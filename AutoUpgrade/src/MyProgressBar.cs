/*
 * ProgressBar subclass that paints itself when visual styles are on. It draws the themed track,
 * fills a chunk in proportion to Value/Maximum, and centres the percentage with two decimals over
 * the bar. The constructor's user-paint style is what routes drawing to OnPaint.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AutoUpgrade
{
  /// <summary>
  /// 重写滚动条控件以实现在Vista的IBeam界面下的显示滚动条的百分比
  /// </summary>
  public class MyProgressBar : ProgressBar
  {
    public MyProgressBar() : base()
    {
      if (Application.RenderWithVisualStyles)
      {
        //重绘背景
        SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
      }
    }
    //擦除背景
    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams p = base.CreateParams;
        p.Style &= ~0x2000000;
        return p;
      }
    }
    //绘制滚动条
    protected override void OnPaint(PaintEventArgs e)
    {
      if (!ProgressBarRenderer.IsSupported) return;//Mono 下无视觉样式也会调用 OnPaint，进度条由控件自身绘制
      Rectangle rec = ClientRectangle;
      Graphics g = e.Graphics;
      ProgressBarRenderer.DrawHorizontalBar(g, rec);
      rec.Inflate(-3, -3);

      if (Value > 0)
      {
        // The chunk width scales the inset rectangle. With Value 50, Maximum 200 and the
        // designer's 279-pixel bar (273 after the 3-pixel inset), the fill is (int)(0.25 × 273) =
        // 68 pixels.
        Rectangle clip = new Rectangle(rec.X, rec.Y, (int)((float)Value / Maximum * rec.Width), rec.Height);

        ProgressBarRenderer.DrawHorizontalChunks(g, clip);
      }

      // Float division, so Value 50 of 200 prints "25.00%".
      string text = string.Format("{0}%", (Value * 100f / Maximum).ToString("0.00"));
      using (Font f = new Font(FontFamily.GenericSerif, 10))
      {
        SizeF sz = g.MeasureString(text, f);

        PointF location = new PointF((rec.Width / 2 - sz.Width / 2), (rec.Height / 2 - sz.Height / 2) + 2);

        g.DrawString(text, f, Brushes.Black, location);
      }
    }
  }
}
