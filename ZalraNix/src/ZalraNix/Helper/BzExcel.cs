using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace ZalraNix.Helper
{
    /// <summary>
    /// Excel 导出、导入
    /// </summary>
    public static class BzExcel
    {
        /// <summary>
        /// 选择保存位置后导出：columns 为 [{"field":字段名,"title":表头}]，rows 为数据行；.xls 存为 97-2003 格式，其余为 .xlsx
        /// </summary>
        public static void ExcelExportToFile(JArray rows, JArray columns, string fileName)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = fileName;
            dialog.Filter = "Excel文件|*.xlsx;*.xls";
            // Cancelling the dialog returns without creating a file.
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            string path = dialog.FileName;
            // Only a name ending in .xls picks the 97-2003 format. Any other name, including one
            // with no extension, gets .xlsx content.
            IWorkbook workbook = path.EndsWith(".xls", StringComparison.OrdinalIgnoreCase) ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Sheet1");
            IRow header = sheet.CreateRow(0);
            for (int c = 0; c < columns.Count; c++)
            {
                header.CreateCell(c).SetCellValue(columns[c].Value<string>("title"));
            }
            for (int r = 0; r < rows.Count; r++)
            {
                // Data starts at row 1 because row 0 holds the titles.
                IRow row = sheet.CreateRow(r + 1);
                for (int c = 0; c < columns.Count; c++)
                {
                    // A row missing the field gets an empty cell. JSON integers and floats become
                    // numeric cells, and anything else is stored as its JSON text.
                    JToken value = rows[r][columns[c].Value<string>("field")];
                    if (value != null && (value.Type == JTokenType.Integer || value.Type == JTokenType.Float))
                    {
                        row.CreateCell(c).SetCellValue(value.Value<double>());
                    }
                    else
                    {
                        row.CreateCell(c).SetCellValue(value == null ? "" : value.ToString());
                    }
                }
            }
            // FileMode.Create overwrites any existing file at the chosen path.
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                workbook.Write(fs);
            }
            workbook.Close();
        }

        /// <summary>
        /// 读取第 sheetIndex 个工作表（从 0 起），第 headerRowNo 行（从 0 起）为列名，其后各行为数据（按显示的文本）
        /// </summary>
        public static DataTable ExcelImport(string path, int headerRowNo, int sheetIndex)
        {
            // Every cell is read as its formatted display text with formulas evaluated, so all
            // columns of the table hold strings.
            DataTable table = new DataTable();
            using (FileStream fs = File.OpenRead(path))
            {
                IWorkbook workbook = WorkbookFactory.Create(fs);
                DataFormatter formatter = new DataFormatter();
                IFormulaEvaluator evaluator = workbook.GetCreationHelper().CreateFormulaEvaluator();
                ISheet sheet = workbook.GetSheetAt(sheetIndex);
                IRow header = sheet.GetRow(headerRowNo);
                // LastCellNum is one past the last cell index, so every header cell is covered. A
                // repeated header text makes Columns.Add throw.
                for (int c = 0; c < header.LastCellNum; c++)
                {
                    table.Columns.Add(formatter.FormatCellValue(header.GetCell(c), evaluator));
                }
                for (int r = headerRowNo + 1; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    // Rows that do not exist in the sheet come back null and are skipped, so they
                    // get no table row.
                    if (row == null)
                    {
                        continue;
                    }
                    DataRow dr = table.NewRow();
                    // Cells beyond the header width are ignored, and a missing cell formats to an
                    // empty string.
                    for (int c = 0; c < table.Columns.Count; c++)
                    {
                        dr[c] = formatter.FormatCellValue(row.GetCell(c), evaluator);
                    }
                    table.Rows.Add(dr);
                }
                workbook.Close();
            }
            return table;
        }
    }
}
