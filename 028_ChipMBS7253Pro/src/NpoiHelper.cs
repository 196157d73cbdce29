using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Nova.Base.Helper
{
    /// <summary>
    /// Reads Excel (.xls) tables through NPOI.
    /// </summary>
    public static class NpoiHelper
    {
        /// <summary>
        /// The first sheet of the workbook as a table: its first row names the columns, each
        /// later row is a row of values (numbers as double, text as string, empty cells DBNull).
        /// </summary>
        public static DataTable ToTable(string excelFilePath)
        {
            using (var stream = File.OpenRead(excelFilePath))
            {
                ISheet sheet = new HSSFWorkbook(stream).GetSheetAt(0);
                var table = new DataTable(sheet.SheetName);
                IRow header = sheet.GetRow(sheet.FirstRowNum);
                if (header == null)
                {
                    return table;
                }
                for (int c = 0; c < header.LastCellNum; c++)
                {
                    table.Columns.Add(header.GetCell(c)?.ToString().Trim() ?? string.Empty, typeof(object));
                }
                for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    if (row == null)
                    {
                        continue;
                    }
                    DataRow dataRow = table.NewRow();
                    for (int c = 0; c < table.Columns.Count; c++)
                    {
                        ICell cell = row.GetCell(c);
                        if (cell == null || cell.CellType == CellType.Blank)
                        {
                            continue;
                        }
                        dataRow[c] = cell.CellType == CellType.Numeric ? (object)cell.NumericCellValue : cell.ToString();
                    }
                    table.Rows.Add(dataRow);
                }
                return table;
            }
        }
    }
}
