using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using SkiaSharp;

namespace ZalraNix.Helper
{
    public static class BzPDF
    {
        /// <summary>
        /// 下载 PDF（网址或文件路径），在指定打印机上逐页打印
        /// </summary>
        public static void PrintPDF(string fileUrl, string printerName)
        {
            PrintPDF(fileUrl, printerName, null);
        }

        /// <summary>
        /// 自定义纸张尺寸打印（宽、高单位：百分之一英寸）
        /// </summary>
        public static void PrintPDF(string fileUrl, string printerName, int width, int height)
        {
            // Sizes are in hundredths of an inch, e.g. 400 x 600 is a 4 x 6 inch sheet.
            PrintPDF(fileUrl, printerName, new PaperSize("Custom", width, height));
        }

        private static void PrintPDF(string fileUrl, string printerName, PaperSize paperSize)
        {
            byte[] pdf;
            using (WebClient client = new WebClient())
            {
                // The whole document is held in memory and reused for every page.
                pdf = client.DownloadData(fileUrl);
            }
            int pageCount = PDFtoImage.Conversion.GetPageCount(pdf);
            int page = 0;
            using (PrintDocument pd = new PrintDocument())
            {
                // Mono 对未安装的打印机名会抛异常，只设置已安装的打印机
                if (PrinterSettings.InstalledPrinters.Cast<string>().Contains(printerName))
                {
                    pd.PrinterSettings.PrinterName = printerName;
                }
                if (paperSize != null)
                {
                    pd.DefaultPageSettings.PaperSize = paperSize;
                }
                // Each callback renders the current page at 200 DPI and stretches it over the full
                // page bounds. page lives in the closure, so it advances across callbacks.
                pd.PrintPage += (s, e) =>
                {
                    using (SKBitmap sk = PDFtoImage.Conversion.ToImage(pdf, page: page, options: new PDFtoImage.RenderOptions(Dpi: 200)))
                    using (SKData data = sk.Encode(SKEncodedImageFormat.Png, 100))
                    using (Bitmap bmp = new Bitmap(new MemoryStream(data.ToArray())))
                    {
                        e.Graphics.DrawImage(bmp, e.PageBounds);
                    }
                    // The page index is 0-based, e.g. a 3-page document runs this handler for
                    // pages 0, 1 and 2, then stops.
                    e.HasMorePages = ++page < pageCount;
                };
                pd.Print();
            }
        }
    }
}
