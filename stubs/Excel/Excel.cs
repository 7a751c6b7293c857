// Stand-in for Microsoft.Office.Interop.Excel: Excel can't run here and no registry serves its
// interop assembly. Only the members that OsmxlsIF calls, with the work handed to NPOI: a workbook
// holds the cell texts of one sheet, opened from an .xls workbook or from tab-delimited text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate { xlWBATWorksheet }

    public enum XlPlatform { xlWindows }

    public enum XlFileFormat { xlTextWindows, xlCSVWindows, xlWorkbookNormal }

    public enum XlSaveAsAccessMode { xlExclusive }

    public enum XlSaveConflictResolution { xlLocalSessionChanges }

    public class Application
    {
        /// <summary>
        /// Setting Visible shows no window here, unlike Excel.
        /// </summary>
        public bool Visible;
        public bool AlertBeforeOverwriting = true;
        public Workbooks Workbooks = new Workbooks();

        // Workbooks live in memory only: nothing stays open to close.
        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        public Workbook Add(object template)
        {
            return new Workbook();
        }

        /// <summary>
        /// Every argument but the file name is ignored, unlike Excel, which honours the format,
        /// delimiter and passwords; here a file NPOI can't read as .xls is split on tabs, and only
        /// the first sheet of an .xls is taken.
        /// </summary>
        public Workbook Open(string fileName, object updateLinks, object readOnly, object format, object password,
            object writeResPassword, object ignoreReadOnlyRecommended, object origin, object delimiter, object editable,
            object notify, object converter, object addToMru, object local, object corruptLoad)
        {
            Workbook workbook = new Workbook();
            IWorkbook xls = null;
            using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                try { xls = new HSSFWorkbook(file); }
                catch (Exception) { }
            }
            if (xls == null)
            {
                workbook.Rows.AddRange(File.ReadAllLines(fileName).Select(line => line.Split('\t').ToList()));
            }
            else if (xls.NumberOfSheets > 0)
            {
                ISheet sheet = xls.GetSheetAt(0);
                for (int i = 0; i <= sheet.LastRowNum; i++)
                {
                    IRow row = sheet.GetRow(i);
                    List<string> cells = new List<string>();
                    for (int j = 0; row != null && j < row.LastCellNum; j++)
                    {
                        ICell cell = row.GetCell(j);
                        cells.Add(cell == null ? "" : cell.ToString());
                    }
                    workbook.Rows.Add(cells);
                }
                workbook.Format = XlFileFormat.xlWorkbookNormal;
            }
            return workbook;
        }
    }

    public class Workbook
    {
        internal List<List<string>> Rows = new List<List<string>>();
        internal XlFileFormat Format = XlFileFormat.xlTextWindows;

        /// <summary>
        /// Only the name and format are used; the password, access mode and other options are
        /// ignored, unlike Excel.
        /// </summary>
        public void SaveAs(object fileName, object fileFormat, object password, object writeResPassword,
            object readOnlyRecommended, object createBackup, object accessMode, object conflictResolution,
            object addToMru, object textCodepage, object textVisualLayout, object local)
        {
            string path = (string)fileName;
            switch ((XlFileFormat)fileFormat)
            {
                case XlFileFormat.xlTextWindows:
                    File.WriteAllLines(path, Rows.Select(cells => string.Join("\t", cells)));
                    break;
                case XlFileFormat.xlCSVWindows:
                    File.WriteAllLines(path, Rows.Select(cells => string.Join(",", cells.Select(CsvValue))));
                    break;
                default:
                    HSSFWorkbook xls = new HSSFWorkbook();
                    ISheet sheet = xls.CreateSheet("Sheet1");
                    for (int i = 0; i < Rows.Count; i++)
                    {
                        IRow row = sheet.CreateRow(i);
                        for (int j = 0; j < Rows[i].Count; j++)
                            row.CreateCell(j).SetCellValue(Rows[i][j]);
                    }
                    using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write))
                    {
                        xls.Write(file);
                    }
                    break;
            }
        }

        public void Close(object saveChanges, object fileName, object routeWorkbook)
        {
            if (saveChanges is bool && (bool)saveChanges)
                SaveAs(fileName, Format, null, null, null, null, null, null, null, null, null, null);
        }

        static string CsvValue(string value)
        {
            if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
                return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
