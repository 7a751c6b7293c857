/*
 * Moves tabular data between DataTables and spreadsheet files. NPOI's HSSF classes handle the
 * legacy .xls format in memory: one method builds a workbook from a DataTable into a stream that
 * another method writes to disk, and three overloads read a sheet back into a DataTable whose
 * columns all hold cell text. An OLE DB query reads .xlsx worksheets, while the three convert
 * methods drive a hidden Excel instance through COM to save a workbook as tab-separated text or
 * CSV, or a text file as .xls, and report the result as a Constants code. Most methods show a
 * message box on failure rather than throwing, so callers detect errors by a null stream, an empty
 * table or a return code.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Data.OleDb;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.POIFS.FileSystem;
using Excel = Microsoft.Office.Interop.Excel;

namespace VelmeDor
{
    public class OsmxlsIF
    {
        /// <summary>
        /// Builds an .xls workbook with a single sheet: row 0 gets the column names and each
        /// DataRow becomes the next sheet row, with every value written as its ToString() text, so
        /// numbers and dates arrive in Excel as text cells. Returns a MemoryStream positioned at 0,
        /// or null if anything failed after the message box was shown.
        /// </summary>
        public static Stream WriteDataTabletoStream(DataTable myDataTable, string strSheetName = "Sheet1")
        {
            MemoryStream ms = new MemoryStream();

            try
            {
                // Create a new Excel Workbook and a sheet
                HSSFWorkbook hssfworkbook = new HSSFWorkbook();
                HSSFSheet worksheet = (HSSFSheet)hssfworkbook.CreateSheet(strSheetName);

                // Create a header row
                HSSFRow headerRow = (HSSFRow)worksheet.CreateRow(0);

                //label the columns appropriately with the columnName
                foreach (DataColumn column in myDataTable.Columns)
                {
                    
                    // Create the corresponding Column in the Excel Worksheet with the same name as the corresponding DataColumn
                    headerRow.CreateCell(column.Ordinal).SetCellValue(column.ColumnName); 
                }

                //loop through each row in the row collection of the DataTable
                int rowIndex = 1;

                // Cell indexes are the column ordinals, so sheet columns follow DataTable column
                // order from column A, and sheet row i+1 holds DataRow i; for example, a three-row
                // table fills sheet rows 1 to 3 under the header.
                foreach (DataRow row in myDataTable.Rows)
                {
                    //Create a counter for the HSSF Worksheet Rows
                    int worksheetRowCounter = rowIndex++;

                    // Create each row on the Excel Worksheet
                    HSSFRow dataRow = (HSSFRow)worksheet.CreateRow(worksheetRowCounter);

                    // Create Cells for each Column in the Datatable
                    foreach (DataColumn column in myDataTable.Columns)
                    {
                        // Write data from the Datatable to the Excel Worksheet
                        dataRow.CreateCell(column.Ordinal).SetCellValue(row[column].ToString());  //ordinal
                    }
                }

                // Write serializes the whole workbook into the stream; rewinding to 0 afterwards
                // lets the caller read it from the start without seeking.
                hssfworkbook.Write(ms);
                ms.Flush();
                ms.Position = 0;


                worksheet = null;
                headerRow = null;

                hssfworkbook = null;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Exception: " + ex.Message, "Error");
                // Returning null is the failure signal that WriteDataTableToExcel checks before
                // touching the disk.
                ms = null;
            }
            return ms;
        }


        /// <summary>
        /// Writes the DataTable to an .xls file at strFilePath, replacing any existing file because
        /// FileMode.Create truncates it. No file is created if building the stream failed.
        /// </summary>
        public static void WriteDataTableToExcel(
           DataTable myDataTable, string strSheetName, string strFilePath)
        {
            // The as cast recovers the MemoryStream so ToArray can be used; a null from a failed
            // build stays null here and ends the method.
            MemoryStream ms = WriteDataTabletoStream(myDataTable, strSheetName) as MemoryStream;
            if (ms == null)
                return;

            try
            {
                //Write the Excel file to the storage location
                FileStream file = new FileStream(strFilePath, FileMode.Create, FileAccess.Write);
                //Convert Memory Stream to Byte array and Write it to FileStream
                byte[] bytes = ms.ToArray();
                // The bytes come from ToArray, which copies the whole buffer whatever the stream's
                // Position, so the complete workbook is written.
                file.Write(bytes, 0, bytes.Length); 
                file.Flush();
                file.Close();

                bytes = null;
                file = null;
                ms = null;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Exception: " + ex.Message, "Error");
            }
        }

        // Returns the DataTable organized by the Excel data WITH HEADERS.
        public static DataTable ReadExcelinDT(string xlsfile, string worksheetname, int rowHeaders)
        {
            // Reads the named sheet into a DataTable: row rowHeaders (0-based) supplies the column
            // names, and every later row up to LastRowNum becomes a DataRow of cell text. Errors
            // show a message box and return whatever table had been built so far, so an empty or
            // partial table can come back.
            DataTable dtTable = new DataTable();
            try
            {
                HSSFWorkbook hssfworkbook;
                // The using block closes the file as soon as the constructor has parsed it, so the
                // file is not held open while the sheet is read.
                using (FileStream file = new FileStream(xlsfile, FileMode.Open, FileAccess.Read))
                {
                    hssfworkbook = new HSSFWorkbook(file);
                }

                // GetSheet gives null for an unknown name, which then fails on the GetRow call and
                // is reported by the catch below.
                HSSFSheet sheet = (HSSFSheet)hssfworkbook.GetSheet(worksheetname);

                // GetRow gives null for a row that has no cells in the file, which stops the read
                // with an empty table.
                HSSFRow headerRow = (HSSFRow)sheet.GetRow(rowHeaders);
                if (headerRow == null)
                {
                    MessageBox.Show("Error. No headers.. Check Parameters. Cannot Continue","Error");
                    return dtTable;
                }

                // LastCellNum is one past the last used cell index, so the loop runs from
                // FirstCellNum up to and including the last header cell.
                int cellCount = headerRow.LastCellNum;
                for (int j = headerRow.FirstCellNum; j < cellCount; j++)
                {
                    HSSFCell cell = headerRow.GetCell(j) as HSSFCell;

                    // A header cell that is absent gets the name "Missing"; the new cell only
                    // supplies that text and is not added to the header row.
                    if (cell == null)  // this column has no header!
                    {
                        //addtional to write to excel header cell
                        cell = new HSSFCell(hssfworkbook, sheet, 0, (short)j);
                        cell.SetCellValue("Missing");
                    }

                    // Duplicate names get the sheet column index appended: headers "Qty" at column
                    // 0 and "Qty" at column 3 give columns "Qty" and "Qty3", and blank headers at
                    // columns 1 and 2 give "Missing" and "Missing2". Columns.Add(string) creates
                    // string-typed columns.
                    dtTable.Columns.Add(dtTable.Columns.Contains(cell.ToString()) ? cell.ToString() + j : cell.ToString());
                }

                // LastRowNum is the 0-based index of the last row, hence the inclusive bound in
                // the loop.
                int rowCount = sheet.LastRowNum;
                for (int i = (rowHeaders + 1); i <= rowCount; i++)
                {
                    HSSFRow row = (HSSFRow)sheet.GetRow(i);
                    DataRow dataRow = dtTable.NewRow();

                    // A row absent from the sheet still adds an all-null DataRow, so DataTable row
                    // k always matches sheet row rowHeaders + 1 + k.
                    if (row != null)
                    {
                        for (int j = headerRow.FirstCellNum; j < cellCount; j++)
                        {
                            // Subtracting FirstCellNum maps sheet columns onto DataTable columns:
                            // with headers in columns C to E (2 to 4), a cell in column D (3)
                            // lands in DataTable column 1. Cells outside the header span are
                            // ignored, and empty cells stay DBNull.
                            if (row.GetCell(j) != null)
                                dataRow[j - headerRow.FirstCellNum] = row.GetCell(j).ToString();
                        }
                    }

                    dtTable.Rows.Add(dataRow);
                }
                hssfworkbook = null;
                sheet = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception: " + ex.Message, "Error");
            }
            return dtTable;
        } // ReadExcelinDT (file,sheetname, rowheaders)

        /// <summary>
        /// Performs the same read as the name overload, but chooses the sheet by 0-based position
        /// through GetSheetAt, so 0 is the first tab.
        /// </summary>
        public static DataTable ReadExcelinDT(string xlsfile, int worksheetindex, int rowHeaders)
        {
            DataTable dtTable = new DataTable();
            try
            {
                HSSFWorkbook hssfworkbook;
                using (FileStream file = new FileStream(xlsfile, FileMode.Open, FileAccess.Read))
                {
                    hssfworkbook = new HSSFWorkbook(file);
                }

                // An index outside the workbook's sheets raises an exception here, which the catch
                // below turns into a message box and an empty table.
                HSSFSheet sheet = (HSSFSheet)hssfworkbook.GetSheetAt(worksheetindex);

                HSSFRow headerRow = (HSSFRow)sheet.GetRow(rowHeaders);
                if (headerRow == null)
                {
                    MessageBox.Show("Error. No headers.. Check Parameters. Cannot Continue", "Error");
                    return dtTable;
                }

                int cellCount = headerRow.LastCellNum;

                for (int j = headerRow.FirstCellNum; j < cellCount; j++)
                {
                    HSSFCell cell = headerRow.GetCell(j) as HSSFCell;

                    if (cell == null)  // this column has no header!
                    {
                         //addtional to write to excel header cell
                        cell = new HSSFCell(hssfworkbook, sheet, 0, (short)j);
                        cell.SetCellValue("Missing");
                    }

                    // Uses the same naming rule as the other overloads, in which a duplicate or
                    // repeated "Missing" name gets its sheet column index appended.
                    dtTable.Columns.Add(dtTable.Columns.Contains(cell.ToString()) ? cell.ToString() + j : cell.ToString());
                }

                int rowCount = sheet.LastRowNum;

                for (int i = (rowHeaders + 1); i <= rowCount; i++)
                {
                    HSSFRow row = (HSSFRow)sheet.GetRow(i);
                    DataRow dataRow = dtTable.NewRow();

                    if (row != null)
                    {
                        for (int j = headerRow.FirstCellNum; j < cellCount; j++)
                        {
                            // Cells map to DataTable columns by offset from the header's
                            // FirstCellNum, exactly as in the name overload.
                            if (row.GetCell(j) != null)
                                dataRow[j - headerRow.FirstCellNum] = row.GetCell(j).ToString();
                        }
                    }

                    dtTable.Rows.Add(dataRow);
                }
                hssfworkbook = null;
                sheet = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception: " + ex.Message, "Error");
            }
            return dtTable;
        } // ReadExcelinDT (file,sheetindex, rowheaders)

        /// <summary>
        /// Reads the first sheet with row 0 as the header row. Unlike the other overloads, the file
        /// open and sheet lookup sit outside the try, so a missing or unreadable file throws to the
        /// caller instead of showing a message box.
        /// </summary>
        public static DataTable ReadExcelinDT(string xlsfile)
        {
            DataTable dtTable = new DataTable();
            HSSFWorkbook hssfworkbook;
            using (FileStream file = new FileStream(xlsfile, FileMode.Open, FileAccess.Read))
            {
                POIFSFileSystem fileSystem = new POIFSFileSystem(file);
                hssfworkbook = new HSSFWorkbook(fileSystem, false);
            }

            // first sheet! (Return 1st one found)
            HSSFSheet sheet = (HSSFSheet)hssfworkbook.GetSheetAt(0);

            IEnumerator rows = sheet.GetRowEnumerator();

            HSSFRow headerRow = (HSSFRow)sheet.GetRow(0);
            if (headerRow == null)
            {
                MessageBox.Show("Error. No headers.. Check Parameters. Cannot Continue", "Error");
                return dtTable;
            }

            try
            {
                int cellCount = headerRow.LastCellNum;

                // Header columns start at index 0 here, so leading empty header positions become
                // "Missing" columns rather than being skipped.
                for (int j = 0; j < cellCount; j++)
                {
                    HSSFCell cell = headerRow.GetCell(j) as HSSFCell;

                    if (cell == null)  // this column has no header!
                    {
                        //addtional to write to excel header cell
                        cell = new HSSFCell(hssfworkbook, sheet, 0, (short)j);
                        cell.SetCellValue("Missing");
                    }

                    dtTable.Columns.Add(dtTable.Columns.Contains(cell.ToString()) ? cell.ToString() + j : cell.ToString());
                }

                // Data starts one row after FirstRowNum and runs to LastRowNum inclusive, adding
                // an empty DataRow for each absent row as the other overloads do.
                for (int i = (sheet.FirstRowNum + 1); i <= sheet.LastRowNum; i++)
                {
                    HSSFRow row = (HSSFRow)sheet.GetRow(i);
                    DataRow dataRow = dtTable.NewRow();

                    if (row != null)
                    {
                        // Cells are copied by their sheet column index with no offset, because the
                        // columns begin at index 0; the loop starts at the row's own FirstCellNum,
                        // so a row's leading empty cells remain DBNull.
                        for (int j = row.FirstCellNum; j < cellCount; j++)
                        {
                            if (row.GetCell(j) != null)
                                dataRow[j] = row.GetCell(j).ToString();
                        }
                    }

                    dtTable.Rows.Add(dataRow);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception: " + ex.Message, "Error");
            }
            return dtTable;
        }  // ReadExcelinDT

        //XLSX - Only supports .xlsx extension
        // works on  32-bit machines
        public static DataTable ReadXLSXWorksheetinDT(string XLSXfileName, string worksheetname)
        {
            // Runs "Select * FROM [name]" against the workbook through the ACE OLE DB 12.0
            // provider and returns every result row. There is no catch, so open or query failures
            // propagate to the caller after the finally block closes the connection.
            DataTable dtTable;
            String sFile;

            sFile = XLSXfileName; //  file name & dir

            // variables
            String connectionString = "Provider=Microsoft.ACE.OLEDB.12.0" + ";" + "Data Source=" + sFile + ";" + "Extended Properties=Excel 12.0;";
            //Excel connection
            OleDbConnection connection = new OleDbConnection(connectionString);

            try
            {
                //sheet name
                connection.Open(); ;
                // Each ']' is removed so the name cannot end the bracketed identifier early, and a
                // null name becomes empty; otherwise the name goes in unchanged, so it must match
                // the table name the provider exposes for the sheet.
                string sqlSheetQuery = string.Format("Select * FROM [{0}]", (worksheetname ?? "").Replace("]", ""));
                
                OleDbDataAdapter dataadapter = new OleDbDataAdapter(sqlSheetQuery, connection);
                //Dataset to collect information
                dtTable = new DataTable();
                // Fill builds the columns from the provider's result schema and loads all rows;
                // because the connection is already open, Fill leaves it open for the finally
                // block to close.
                dataadapter.Fill(dtTable);
            }
            finally
            {
                connection.Close();
                connection.Dispose();
            }
            return dtTable;
        } // ReadXLSXWorksheetinDT

        //
        // XLS to TXT  
        // the output file will replace the one selected
        public static int convertXLStoText(String xlsfile, String txtfile)
        {
            // Saves an .xls workbook as tab-separated text through a hidden Excel instance,
            // returning FILENOTFOUND, ACTIONFAILED or ACTIONSUCCESS from Constants.
            string outputDirectory = System.IO.Path.GetDirectoryName(txtfile);
            String fileName = System.IO.Path.GetFileName(xlsfile);                //gets the file name!
            // The temp copy sits in the output directory: xlsfile "C:\in\b.xls" with txtfile
            // "C:\out\a.txt" gives "C:\out\temp.xlsb.xls".
            string tempname = outputDirectory + "\\temp.xls" + fileName;

            if (!System.IO.File.Exists(xlsfile))
            {
                return Constants.FILENOTFOUND;
            }

            // input.. copy the input in case the same file name is used..
            SoltazoFileRW.SoltazoFileDelete(tempname,false);
            // Excel opens this copy, not xlsfile, so the delete of txtfile below cannot remove the
            // input when both paths name the same file; the copy must therefore come before that
            // delete.
            SoltazoFileRW.SoltazoFileCopy(xlsfile, tempname, true);

            // Copy input file before delete in case it is the same file and needs to be used
            SoltazoFileRW.SoltazoFileDelete(txtfile, true);

            // Create the output directory if it does not exist
            if (!System.IO.Directory.Exists(outputDirectory))
                System.IO.Directory.CreateDirectory(outputDirectory);

            // Creating the Application starts an Excel process through COM; Quit is called on both
            // the success and failure paths to end it.
            Excel.Application excelApp = new Excel.Application();
            Excel.Workbook curWkb = null;

            excelApp.Visible = false;

            excelApp.Workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);

            try
            {
                curWkb = excelApp.Workbooks.Open(tempname, 0, false, 5,
                         "", "", false, Excel.XlPlatform.xlWindows, "",
                         true, false, 0, true, false, false);
                excelApp.AlertBeforeOverwriting = false;
                // xlTextWindows writes tab-separated text; as with other text formats, Excel
                // writes only the active sheet.
                curWkb.SaveAs(txtfile, Excel.XlFileFormat.xlTextWindows,
                    Type.Missing, Type.Missing, false, false,
                    Excel.XlSaveAsAccessMode.xlExclusive, Excel.XlSaveConflictResolution.xlLocalSessionChanges,
                    false, Type.Missing, Type.Missing, Type.Missing);

                // The temp workbook is closed without saving, so the copy is left unchanged until
                // the delete below.
                curWkb.Close(false, tempname, Type.Missing);
                excelApp.Quit();

            }
            catch (Exception e)
            {
                SoltazoFileRW.SoltazoMessageBox("Error", "Could not convert file:" + txtfile + " To Closing.. Save settings in Excel and try again.", 1);
                SoltazoFileRW.SoltazoWriteToStream(Constants.IdeaListLogFile, "Error: " + e.Message, true);
                // On failure the workbook is closed with SaveChanges true against the temp path,
                // and the method returns before the temp delete, so the copy remains on disk.
                if (curWkb != null)
                    curWkb.Close(true, tempname, Type.Missing);
                excelApp.Quit();
                return Constants.ACTIONFAILED;
            }

            // The temp copy is removed only after a successful save.
            SoltazoFileRW.SoltazoFileDelete(tempname,false);

            return Constants.ACTIONSUCCESS;
        }  //convertXLStoText

        //
        // TXT to XLS - currently won't bother with the $ market so it assumes 1st column is a string
        // the output file will replace the one selected
        //
        public static int convertTexttoXLS(String txtfile, String xlsfile)
        {
            // Saves a text file as a legacy .xls workbook through hidden Excel after removing any
            // existing xlsfile. A Retry answer on failure calls the method again from the start,
            // including the delete and a new Excel instance, while Cancel returns ACTIONCANCEL.
            int flag;

            if (!System.IO.File.Exists(txtfile))
            {
                return Constants.FILENOTFOUND;
            }

            // The conversion runs only when the delete result is neither ACTIONCANCEL nor
            // ACTIONFAILED; either of those returns ACTIONCANCEL without starting Excel.
            flag = SoltazoFileRW.SoltazoFileDelete(xlsfile, true);

            if ((flag != Constants.ACTIONCANCEL) &&
                (flag != Constants.ACTIONFAILED))
            {
                Excel.Application excelApp = new Excel.Application();
                excelApp.Visible = false;
                excelApp.Workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);

                Excel.Workbook curWkbtxt = null;
                excelApp.AlertBeforeOverwriting = false;

                try
                {
                    // The text file is opened read-only, so closing it below without saving leaves
                    // txtfile untouched.
                    curWkbtxt = excelApp.Workbooks.Open(txtfile, 0, true, 1, "", "", true, Excel.XlPlatform.xlWindows, "", true, false, 0, false, false, false);
                    // xlWorkbookNormal is the Excel 97-2003 .xls format, the same format the NPOI
                    // readers above parse.
                    curWkbtxt.SaveAs(xlsfile, Excel.XlFileFormat.xlWorkbookNormal,
                    Type.Missing, Type.Missing, false, false,
                    Excel.XlSaveAsAccessMode.xlExclusive, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

                    curWkbtxt.Close(false, txtfile, Type.Missing);

                    excelApp.Quit();

                }
                catch (Exception e)
                {
                    if (curWkbtxt != null)
                        curWkbtxt.Close(false, txtfile, Type.Missing);

                    // Excel is quit before the dialog appears, so a retry starts with no instance
                    // from this attempt still running.
                    excelApp.Quit();

                    SoltazoFileRW.SoltazoWriteToStream(Constants.IdeaListLogFile, "Error: " + e.Message, true);
                    DialogResult rv = SoltazoFileRW.SoltazoMessageBox("Error", "Could not convert file. :" + xlsfile + " To Closing.. Save settings in Excel and try again.", 2);

                    if (rv == DialogResult.Retry)
                    {
                        return convertTexttoXLS(txtfile, xlsfile);
                    }
                    else if (rv == DialogResult.Cancel)
                        return Constants.ACTIONCANCEL;
                }
            }
            else
                return Constants.ACTIONCANCEL;

            return Constants.ACTIONSUCCESS;
        }  //convertTexttoXLS

        //
        // XLS to CSV  - 
        // the output file will replace the one selected
        // 
        public static int convertXLStoCSV(String xlsfile, String txtfile)
        {
            // Follows the same steps as convertXLStoText, with the temp copy in the output
            // directory and the same return codes, but saves as xlCSVWindows, so the output is
            // comma-separated text of the active sheet.
            string outputDirectory = System.IO.Path.GetDirectoryName(txtfile);
            String fileName = System.IO.Path.GetFileName(xlsfile);                //gets the file name!
            string tempname = outputDirectory + "\\temp.xls" + fileName;

            if (!System.IO.File.Exists(xlsfile))
            {
                return Constants.FILENOTFOUND;
            }

            // input.. copy the input in case the same file name is used..
            SoltazoFileRW.SoltazoFileDelete(tempname, false);
            SoltazoFileRW.SoltazoFileCopy(xlsfile, tempname, true);

            // Copy input file before delete in case it is the same file and needs to be used
            SoltazoFileRW.SoltazoFileDelete(txtfile, true);

            // Create the output directory if it does not exist
            if (!System.IO.Directory.Exists(outputDirectory))
                System.IO.Directory.CreateDirectory(outputDirectory);

            Excel.Application excelApp = new Excel.Application();
            Excel.Workbook curWkb = null;

            excelApp.Visible = false;

            excelApp.Workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);

            try
            {
                curWkb = excelApp.Workbooks.Open(tempname, 0, false, 5,
                         "", "", false, Excel.XlPlatform.xlWindows, "",
                         true, false, 0, true, false, false);
                excelApp.AlertBeforeOverwriting = false;
                // The CSV save uses the same overwrite and conflict settings as the text
                // conversion, and only the format argument differs.
                curWkb.SaveAs(txtfile, Excel.XlFileFormat.xlCSVWindows,
                    Type.Missing, Type.Missing, false, false,
                    Excel.XlSaveAsAccessMode.xlExclusive, Excel.XlSaveConflictResolution.xlLocalSessionChanges,
                    false, Type.Missing, Type.Missing, Type.Missing);

                curWkb.Close(false, tempname, Type.Missing);
                excelApp.Quit();

            }
            catch (Exception e)
            {
                SoltazoFileRW.SoltazoMessageBox("Error", "Could not convert file:" + txtfile + " To Closing.. Save settings in Excel and try again.", 1);
                SoltazoFileRW.SoltazoWriteToStream(Constants.IdeaListLogFile, "Error: " + e.Message, true);
                if (curWkb != null)
                    curWkb.Close(true, tempname, Type.Missing);
                excelApp.Quit();
                return Constants.ACTIONFAILED;
            }

            // As in the text conversion, this delete runs only on success, and a failed save
            // leaves the temp copy in place.
            SoltazoFileRW.SoltazoFileDelete(tempname, false);

            return Constants.ACTIONSUCCESS;
        }  //convertXLStoCSV

    }  // OsmxlsIF
}  // namespace VelmeDor
