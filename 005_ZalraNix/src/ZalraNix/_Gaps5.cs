// PLACEHOLDER (issue 5): replaced by the real classes.
using System.Data;
using Newtonsoft.Json.Linq;
namespace ZalraNix.Helper
{
    public static class BzExcel
    {
        public static void ExcelExportToFile(JArray rows, JArray columns, string fileName) { }
        public static DataTable ExcelImport(string path, int headerRowNo, int sheetIndex) { return new DataTable(); }
    }
}
