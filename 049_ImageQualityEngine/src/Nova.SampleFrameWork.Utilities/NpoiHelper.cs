/*
 * Writes a DataTable to an .xlsx file with NPOI: one sheet, the column names in row 0 and each
 * table row beneath, with numbers as numeric cells and the rest as text.
 */
using System;
using System.Data;
using System.IO;
using NPOI.XSSF.UserModel;

namespace Nova.SampleFrameWork.Utilities
{
    /// <summary>
    /// Excel reports.
    /// </summary>
    public static class NpoiHelper
    {
        /// <summary>Writes the table as an .xlsx workbook: a header row of the column names, then a row an item.</summary>
        public static void Test(string path, DataTable table)
        {
            var workbook = new XSSFWorkbook();
            // An unnamed table falls back to the sheet name Sheet1.
            var sheet = workbook.CreateSheet(string.IsNullOrEmpty(table.TableName) ? "Sheet1" : table.TableName);
            var header = sheet.CreateRow(0);
            for (int c = 0; c < table.Columns.Count; c++)
                header.CreateCell(c).SetCellValue(table.Columns[c].ColumnName);
            for (int r = 0; r < table.Rows.Count; r++)
            {
                // Table row r goes to sheet row r + 1, below the header.
                var row = sheet.CreateRow(r + 1);
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    object value = table.Rows[r][c];
                    var cell = row.CreateCell(c);
                    // Only these numeric types become numeric cells, through double; other values,
                    // DateTime or byte included, become their text, and DBNull becomes an empty
                    // string.
                    if (value is double || value is float || value is int || value is long || value is decimal || value is short)
                        cell.SetCellValue(Convert.ToDouble(value));
                    else
                        cell.SetCellValue(value == DBNull.Value ? string.Empty : Convert.ToString(value));
                }
            }
            // FileMode.Create overwrites any existing file at path.
            using (var file = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(file);
            }
        }
    }
}
