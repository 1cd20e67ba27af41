// Part of the Grid++Report stand-in: lays out and draws the report's plain page.
// Read from the report JSON: Font {Name, Size in 1/10000 pt}; Printer {Width, Height, LeftMargin,
// TopMargin, RightMargin, BottomMargin in cm}; ReportHeader and ReportFooter: sections {Height,
// Control: [{Type, Name, Text, Left, Top, Width, Height}]} (cm). Between them come the data rows:
// every <Row> or <Table> element of the XML data, one line each, its child elements as columns,
// under a line of the field names. A PictureBox control draws the picture loaded for it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace gregn6Lib
{
    internal class GRReportPage
    {
        private class Block
        {
            public float Height;
            public Action<Graphics, RectangleF> Draw;
        }

        private static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;
        private readonly GridppReportClass report;
        private readonly PrintDocument document;
        private List<Block> blocks;
        private int next;
        private Font font;

        public GRReportPage(GridppReportClass report, PrintDocument document)
        {
            this.report = report;
            this.document = document;
        }

        /// <summary>cm → hundredths of an inch.</summary>
        internal static int Cm(JToken cm)
        {
            return cm == null ? 0 : (int)Math.Round((double)cm / 2.54 * 100);
        }

        public void Start()
        {
            JToken f = report.Report["Font"];
            font = new Font((string)f?["Name"] ?? "宋体", f?["Size"] != null ? (float)f["Size"] / 10000 : 10.5f);
            blocks = new List<Block>();
            Sections("ReportHeader");
            if (report.Rows.Count > 0)
            {
                blocks.Add(Line(report.Rows[0].Elements().Select(c => c.Name.LocalName)));
                blocks.AddRange(report.Rows.Select(r => Line(r.Elements().Select(c => c.Value))));
            }
            Sections("ReportFooter");
            next = 0;
        }

        public void PrintPage(object sender, PrintPageEventArgs e)
        {
            Rectangle area = e.MarginBounds;
            float y = area.Top;
            while (next < blocks.Count && (y == area.Top || y + blocks[next].Height <= area.Bottom))
            {
                blocks[next].Draw(e.Graphics, new RectangleF(area.Left, y, area.Width, blocks[next].Height));
                y += blocks[next++].Height;
            }
            e.HasMorePages = next < blocks.Count;
        }

        private void Sections(string name)
        {
            JToken sections = report.Report[name];
            foreach (JToken section in sections is JArray ? sections.Children() : new[] { sections }.Where(s => s != null))
            {
                JToken[] controls = section["Control"]?.Children().ToArray() ?? new JToken[0];
                float height = section["Height"] != null ? Cm(section["Height"])
                    : controls.Select(c => Cm(c["Top"]) + (c["Height"] != null ? Cm(c["Height"]) : font.GetHeight(100))).DefaultIfEmpty(font.GetHeight(100)).Max();
                blocks.Add(new Block
                {
                    Height = height,
                    Draw = (g, r) =>
                    {
                        foreach (JToken c in controls)
                        {
                            RectangleF box = new RectangleF(r.Left + Cm(c["Left"]), r.Top + Cm(c["Top"]),
                                c["Width"] != null ? Cm(c["Width"]) : r.Width, c["Height"] != null ? Cm(c["Height"]) : font.GetHeight(100));
                            if (report.Pictures.TryGetValue((string)c["Name"] ?? "", out Image picture))
                            {
                                float scale = Math.Min(box.Width / picture.Width, box.Height / picture.Height);
                                g.DrawImage(picture, box.Left + (box.Width - picture.Width * scale) / 2, box.Top, picture.Width * scale, picture.Height * scale);
                            }
                            else if (c["Text"] != null)
                            {
                                DrawString(g, (string)c["Text"], box);
                            }
                        }
                    }
                });
            }
        }

        private Block Line(IEnumerable<string> cells)
        {
            string[] texts = cells.ToArray();
            return new Block
            {
                Height = font.GetHeight(100) * 1.2f,
                Draw = (g, r) =>
                {
                    float width = r.Width / Math.Max(texts.Length, 1);
                    for (int i = 0; i < texts.Length; i++)
                    {
                        DrawString(g, texts[i], new RectangleF(r.Left + i * width, r.Top, width, r.Height));
                    }
                }
            };
        }

        // libgdiplus' printing surface draws text without the Display (1/100 in) → point scale, so it comes
        // out 100/72 too big and too far out; scale it back (not in the preview, which has no such fault).
        private void DrawString(Graphics g, string text, RectangleF box)
        {
            using (StringFormat format = new StringFormat())
            {
                if (!IsMono || (document.PrintController?.IsPreview ?? false) || g.PageUnit != GraphicsUnit.Display)
                {
                    g.DrawString(text, font, Brushes.Black, box, format);
                    return;
                }
                GraphicsState state = g.Save();
                g.ScaleTransform(0.72f, 0.72f);
                format.FormatFlags |= StringFormatFlags.NoClip;
                g.DrawString(text, font, Brushes.Black, box, format);
                g.Restore(state);
            }
        }
    }
}
