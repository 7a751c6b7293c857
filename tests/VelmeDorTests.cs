/*
 * Tests the VelmeDor file helpers in a fresh temporary folder for each test. It covers reading CSV
 * record by record and into tables, writing and converting CSV and text, writing and reading XLS
 * through NPOI, converting between XLS, text and CSV, and the file write, copy and delete helpers
 * with their retry-or-cancel dialogs. Dialogs are answered through Dialogs.Press, and log files
 * under Application.StartupPath are checked by their growth.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using VelmeDor;
using Xunit;

namespace BackEnd.Tests
{
    public class VelmeDorTests : IDisposable
    {
        /// <summary>
        /// Three records under a header: a quoted comma, doubled quotes standing for one quote, and
        /// a quoted newline that makes Cy's record span two physical lines.
        /// </summary>
        const string Csv = "Name,Note,City\nAnn,\"Hello, world\",Oslo\nBob,\"He said \"\"hi\"\"\",Rome\nCy,\"two\nlines\",Nice\n";
        /// <summary>
        /// A new folder for each test instance, which xUnit makes per test; Dispose removes it with
        /// all its contents.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "velmedor-" + Guid.NewGuid().ToString("N"));

        public VelmeDorTests()
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "data.csv"), Csv);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        string PathOf(string name)
        {
            return Path.Combine(dir, name);
        }

        static void AssertTable(DataTable table)
        {
            Assert.Equal(new[] { "Name", "Note", "City" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new object[] { "Ann", "Hello, world", "Oslo" }, table.Rows[0].ItemArray);
            Assert.Equal(new object[] { "Bob", "He said \"hi\"", "Rome" }, table.Rows[1].ItemArray);
            Assert.Equal(new object[] { "Cy", "two\nlines", "Nice" }, table.Rows[2].ItemArray);
            Assert.Equal(3, table.Rows.Count);
        }

        string WriteXls()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Note");
            table.Rows.Add("Ann", "Hello, world");
            table.Rows.Add("Bob", "plain");
            string path = PathOf("data.xls");
            OsmxlsIF.WriteDataTableToExcel(table, "People", path);
            return path;
        }

        [Fact]
        public void ReadsCsvRecordByRecord()
        {
            // fileopen answers 1 on success and leaves its reader in the static filehndl, which
            // the test closes itself at the end.
            Assert.Equal(1, SoltazoCSVIF.fileopen(dir, "data.csv"));
            StreamReader reader = SoltazoCSVIF.filehndl;
            Assert.Equal("Name,Note,City", SoltazoCSVIF.readHeader(reader));
            // readNextLine strips the quotes and joins the fields with a tilde, keeping the comma
            // inside Hello, world.
            Assert.Equal("Ann~Hello, world~Oslo", SoltazoCSVIF.readNextLine(reader));
            Assert.Equal(new[] { "Bob", "He said \"hi\"", "Rome" }, SoltazoCSVIF.readNextLineInArray(reader));
            // The quoted newline keeps Cy's note in one field, and the reader answers null once
            // the file is used up.
            Assert.Equal(new[] { "Cy", "two\nlines", "Nice" }, SoltazoCSVIF.readNextLineInArray(reader));
            Assert.Null(SoltazoCSVIF.readNextLineInArray(reader));
            reader.Close();
        }

        [Fact]
        public void UnclosedQuoteAtTheEndIsLogged()
        {
            string log = Application.StartupPath + "/IFCSVFileErrorLog.txt";
            // The log is shared with other runs, so the test compares its length before and after
            // instead of checking that it exists.
            long before = File.Exists(log) ? new FileInfo(log).Length : 0;
            // A quote opened in the last record and never closed.
            File.WriteAllText(PathOf("bad.csv"), "Eve,\"open\n");
            using (StreamReader reader = new StreamReader(PathOf("bad.csv")))
            {
                Assert.StartsWith("Eve~", SoltazoCSVIF.readNextLine(reader));
            }
            Assert.True(new FileInfo(log).Length > before);
            Assert.Contains("CSVFIleError", File.ReadAllText(log));
        }

        [Fact]
        public void ReadsCsvIntoDataTable()
        {
            AssertTable(SoltazoCSVIF.readCSVinDT(PathOf("data.csv")));
            using (StreamReader reader = new StreamReader(PathOf("data.csv")))
            {
                AssertTable(SoltazoCSVIF.readCSVinDT(reader));
            }
            using (StreamReader reader = new StreamReader(PathOf("data.csv")))
            {
                // The third overload also takes a number and a path; all three must give the same
                // table.
                AssertTable(SoltazoCSVIF.readCSVinDT(reader, 3, PathOf("data.csv")));
            }
        }

        [Fact]
        public void WritesRecordsToCsv()
        {
            string path = PathOf("out.csv");
            SoltazoCSVIF.writeArrayToCSV(path, new[] { "a,b", "say \"x\"", "", "plain" }, false);
            SoltazoCSVIF.writeArrayToCSV(path, new[] { "two\nlines", null, "end" }, true);
            // Fields with a comma, quote or newline are quoted, with inner quotes doubled. The
            // empty string and null both become empty fields, lines end in a bare newline, and the
            // second call, with true, appends.
            Assert.Equal("\"a,b\",\"say \"\"x\"\"\",,plain\n\"two\nlines\",,end\n", File.ReadAllText(path));
            using (StreamReader reader = new StreamReader(path))
            {
                Assert.Equal(new[] { "a,b", "say \"x\"", "", "plain" }, SoltazoCSVIF.readNextLineInArray(reader));
            }

            // Opening log.csv twice keeps the first line, so fileOpenToWrite appends rather than
            // truncates.
            for (int i = 0; i < 2; i++)
            {
                SoltazoCSVIF.fileOpenToWrite(dir, "log.csv");
                SoltazoCSVIF.fileWriteHndl.WriteLine("line" + i);
                SoltazoCSVIF.fileWriteHndl.Close();
            }
            Assert.Equal(new[] { "line0", "line1" }, File.ReadAllLines(PathOf("log.csv")));
        }

        [Fact]
        public void ConvertsCsvToText()
        {
            // The out folder doesn't exist yet, so a result of 1 means the conversion creates it.
            Assert.Equal(1, SoltazoCSVIF.convertCSVtoText(PathOf("data.csv"), PathOf("out/data.txt")));
            // Every field is followed by a tab, the last one included, and Cy's quoted newline is
            // written raw, so ReadAllLines splits the four records into five lines.
            string[] expected = { "Name\tNote\tCity\t", "Ann\tHello, world\tOslo\t", "Bob\tHe said \"hi\"\tRome\t", "Cy\ttwo", "lines\tNice\t" };
            Assert.Equal(expected, File.ReadAllLines(PathOf("out/data.txt")));

            Assert.Equal(1, SoltazoCSVIF.convertCSVtoText(PathOf("data.csv"), PathOf("out/debug.txt"), 2, PathOf("debug.log")));
            Assert.Equal(expected, File.ReadAllLines(PathOf("out/debug.txt")));
            // The overload with a number and a log path also writes a line naming the input into
            // that log.
            Assert.Contains("Called convertCSVtoText: " + PathOf("data.csv"), File.ReadAllText(PathOf("debug.log")));

            Directory.CreateDirectory(PathOf("out/folder.txt"));
            // A folder sitting at the output path makes the write fail, which gives -1.
            Assert.Equal(-1, SoltazoCSVIF.convertCSVtoText(PathOf("data.csv"), PathOf("out/folder.txt")));
        }

        [Fact]
        public void MissingInputGivesThree()
        {
            // Every conversion answers 3 when its input file doesn't exist.
            Assert.Equal(3, SoltazoCSVIF.convertCSVtoText(PathOf("none.csv"), PathOf("out/none.txt")));
            Assert.Equal(3, SoltazoCSVIF.convertCSVtoText(PathOf("none.csv"), PathOf("out/none.txt"), 2, PathOf("debug.log")));
            Assert.Equal(3, OsmxlsIF.convertXLStoText(PathOf("none.xls"), PathOf("none.txt")));
            Assert.Equal(3, OsmxlsIF.convertXLStoCSV(PathOf("none.xls"), PathOf("none.csv")));
            Assert.Equal(3, OsmxlsIF.convertTexttoXLS(PathOf("none.txt"), PathOf("none.xls")));
        }

        [Fact]
        public void ConvertsTextToCsv()
        {
            File.WriteAllText(PathOf("data.txt"), "Name\tNote\nAnn\tHello, world\n\nBob\tsay \"hi\"\n");
            // The blank line is dropped, and only fields holding a comma or quote are quoted, with
            // quotes doubled.
            string[] expected = { "Name,Note", "Ann,\"Hello, world\"", "Bob,\"say \"\"hi\"\"\"" };
            SoltazoCSVIF.convertTexttoCSV(PathOf("data.txt"), PathOf("out/plain.csv"));
            Assert.Equal(expected, File.ReadAllLines(PathOf("out/plain.csv")));
            SoltazoCSVIF.convertTexttoCSV(PathOf("data.txt"), PathOf("out/debug.csv"), 1, PathOf("debug.log"));
            Assert.Equal(expected, File.ReadAllLines(PathOf("out/debug.csv")));
        }

        [Fact]
        public void WritesDataTableToXls()
        {
            HSSFWorkbook workbook = new HSSFWorkbook(File.OpenRead(WriteXls()));
            NPOI.SS.UserModel.ISheet sheet = workbook.GetSheet("People");
            // Row 0 holds the column names and data starts at row 1, so LastRowNum, the zero-based
            // index of the last row, is 2 for two records.
            Assert.Equal("Note", sheet.GetRow(0).GetCell(1).StringCellValue);
            Assert.Equal("Hello, world", sheet.GetRow(1).GetCell(1).StringCellValue);
            Assert.Equal(2, sheet.LastRowNum);

            DataTable table = new DataTable();
            table.Columns.Add("Id");
            table.Rows.Add("7");
            // The stream goes straight to HSSFWorkbook, so it must hold a whole workbook from its
            // current position, with a sheet named Sheet1.
            Stream stream = OsmxlsIF.WriteDataTabletoStream(table);
            Assert.Equal("7", new HSSFWorkbook(stream).GetSheet("Sheet1").GetRow(1).GetCell(0).StringCellValue);
        }

        [Fact]
        public void ReadsXlsIntoDataTable()
        {
            string path = WriteXls();
            // The table is read by sheet name with header row 0, with 0 in place of the sheet
            // name, and with defaults; all three must agree.
            foreach (DataTable table in new[] { OsmxlsIF.ReadExcelinDT(path, "People", 0), OsmxlsIF.ReadExcelinDT(path, 0, 0), OsmxlsIF.ReadExcelinDT(path) })
            {
                Assert.Equal(new[] { "Name", "Note" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                Assert.Equal(new object[] { "Ann", "Hello, world" }, table.Rows[0].ItemArray);
                Assert.Equal(new object[] { "Bob", "plain" }, table.Rows[1].ItemArray);
                Assert.Equal(2, table.Rows.Count);
            }
        }

        [Fact]
        public void ReadsXlsFromItsHeaderRowAndCell()
        {
            HSSFWorkbook workbook = new HSSFWorkbook();
            NPOI.SS.UserModel.ISheet sheet = workbook.CreateSheet("People");
            // Row 0 holds only a title, so reading from header row 1 must skip it.
            sheet.CreateRow(0).CreateCell(0).SetCellValue("People list");
            // The header starts in column 1, column 0 holds only the data word left, and Name
            // appears twice.
            string[][] cells = { new[] { null, "Name", "Note", "Name" }, new[] { "left", "Ann", "Hello", "Ann B" } };
            for (int i = 0; i < cells.Length; i++)
            {
                NPOI.SS.UserModel.IRow row = sheet.CreateRow(i + 1);
                for (int j = 0; j < 4; j++)
                    if (cells[i][j] != null)
                        row.CreateCell(j).SetCellValue(cells[i][j]);
            }
            using (FileStream file = File.Create(PathOf("list.xls")))
                workbook.Write(file);

            foreach (DataTable table in new[] { OsmxlsIF.ReadExcelinDT(PathOf("list.xls"), "People", 1), OsmxlsIF.ReadExcelinDT(PathOf("list.xls"), 0, 1) })
            {
                // Column 0 has no header, so its value left is dropped. The second Name, which is
                // both the sheet's column 3 and the table's third column, becomes Name3.
                Assert.Equal(new[] { "Name", "Note", "Name3" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                Assert.Equal(new object[] { "Ann", "Hello", "Ann B" }, table.Rows.Cast<DataRow>().Single().ItemArray);
            }
        }

        [Fact]
        public void XlsWithoutTheHeaderRowGivesItsMessageAndAnEmptyTable()
        {
            string path = WriteXls();
            // Header row 9 lies past the sheet's last row, 2, so both overloads show a message box
            // that Press answers with OK.
            foreach (Func<DataTable> read in new Func<DataTable>[] { () => OsmxlsIF.ReadExcelinDT(path, "People", 9), () => OsmxlsIF.ReadExcelinDT(path, 0, 9) })
            {
                string[] shown = null;
                DataTable table = Dialogs.Press("OK", read, form => shown = Dialogs.Texts(form));
                Assert.Contains("Error. No headers.. Check Parameters. Cannot Continue", shown);
                // After the message, the reader still returns a table, with neither columns nor
                // rows.
                Assert.Empty(table.Columns);
                Assert.Empty(table.Rows);
            }
        }

        [Fact]
        public void ConvertsXlsToTextAndCsv()
        {
            string path = WriteXls();
            Assert.Equal(1, OsmxlsIF.convertXLStoText(path, PathOf("out/data.txt")));
            // Unlike convertCSVtoText, fields are joined by tabs with no trailing tab.
            Assert.Equal(new[] { "Name\tNote", "Ann\tHello, world", "Bob\tplain" }, File.ReadAllLines(PathOf("out/data.txt")));
            Assert.Equal(1, OsmxlsIF.convertXLStoCSV(path, PathOf("out/data.csv")));
            Assert.Equal(new[] { "Name,Note", "Ann,\"Hello, world\"", "Bob,plain" }, File.ReadAllLines(PathOf("out/data.csv")));

            // Converting onto its own input replaces the xls with the text. WriteXls then writes
            // data.xls at the same path again before the CSV conversion overwrites it.
            Assert.Equal(1, OsmxlsIF.convertXLStoText(path, path));
            Assert.Equal(new[] { "Name\tNote", "Ann\tHello, world", "Bob\tplain" }, File.ReadAllLines(path));
            Assert.Equal(1, OsmxlsIF.convertXLStoCSV(WriteXls(), path));
            Assert.Equal(new[] { "Name,Note", "Ann,\"Hello, world\"", "Bob,plain" }, File.ReadAllLines(path));
        }

        [Fact]
        public void ConvertsTextToXls()
        {
            File.WriteAllText(PathOf("data.txt"), "Name\tNote\nAnn\tHello, world\n");
            Assert.Equal(1, OsmxlsIF.convertTexttoXLS(PathOf("data.txt"), PathOf("data.xls")));
            DataTable table = OsmxlsIF.ReadExcelinDT(PathOf("data.xls"));
            Assert.Equal(new[] { "Name", "Note" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new object[] { "Ann", "Hello, world" }, table.Rows[0].ItemArray);

            // Writing into a folder that doesn't exist raises a dialog. The test presses Ok, then
            // Cancel on the dialog that follows, and expects 2.
            Assert.Equal(2, Dialogs.Press("Ok,Cancel", () => OsmxlsIF.convertTexttoXLS(PathOf("data.txt"), PathOf("missing/data.xls"))));
        }

        [Fact]
        public void WritesDeletesAndCopiesFiles()
        {
            string path = PathOf("note.txt");
            Assert.Equal(Constants.ACTIONSUCCESS, SoltazoFileRW.SoltazoWriteToStream(path, "one", false));
            // The second call, with true as its third argument, adds two after one as a new line.
            Assert.Equal(Constants.ACTIONSUCCESS, SoltazoFileRW.SoltazoWriteToStream(path, "two", true, true));
            Assert.Equal(new[] { "one", "two" }, File.ReadAllLines(path));

            Assert.Equal(Constants.ACTIONSUCCESS, SoltazoFileRW.SoltazoFileCopy(path, PathOf("copy.txt"), true));
            Assert.Equal(new[] { "one", "two" }, File.ReadAllLines(PathOf("copy.txt")));
            Assert.Equal(Constants.FILENOTFOUND, SoltazoFileRW.SoltazoFileCopy(PathOf("none.txt"), PathOf("copy.txt"), true));

            Assert.Equal(Constants.ACTIONSUCCESS, SoltazoFileRW.SoltazoFileDelete(path));
            Assert.False(File.Exists(path));
            Assert.Equal(Constants.FILENOTFOUND, SoltazoFileRW.SoltazoFileDelete(path));
            // A missing file gives FILENOTFOUND with or without the extra flag.
            Assert.Equal(Constants.FILENOTFOUND, SoltazoFileRW.SoltazoFileDelete(path, true));
        }

        [Fact]
        public void FailedWriteAsksRetryOrCancelUnlessItIsALog()
        {
            string path = PathOf("missing/note.txt");
            string[] shown = null;
            // The missing folder makes the write fail and raise a dialog; the look callback
            // captures its text before Cancel is pressed.
            Assert.Equal(Constants.ACTIONCANCEL, Dialogs.Press("Cancel", () => SoltazoFileRW.SoltazoWriteToStream(path, "one", false), form => shown = Dialogs.Texts(form)));
            Assert.Contains(path + " file is write protected., close the program which is using this file. Press ok or cancel.", shown);
            Assert.Equal(Constants.ACTIONCANCEL, Dialogs.Press("Cancel", () => SoltazoFileRW.SoltazoWriteToStream(path, "one", true, false)));
            // With the last argument true, no dialog appears, which is why this call isn't wrapped
            // in Press: a dialog would block the test.
            Assert.Equal(Constants.ACTIONFAILED, SoltazoFileRW.SoltazoWriteToStream(path, "one", true, true));
            // Ok retries, the write fails again, and the second dialog is cancelled.
            Assert.Equal(Constants.ACTIONCANCEL, Dialogs.Press("Ok,Cancel", () => SoltazoFileRW.SoltazoWriteToStream(path, "one", false)));
            Assert.Equal(Constants.ACTIONCANCEL, Dialogs.Press("Ok,Cancel", () => SoltazoFileRW.SoltazoWriteToStream(path, "one", true, false)));
        }

        [Fact]
        public void FailedCopyAsksRetryOrCancelAndKeepsTheDestination()
        {
            File.WriteAllText(PathOf("new.txt"), "new");
            File.WriteAllText(PathOf("old.txt"), "old");
            // Copying without overwrite onto an existing file fails, and after Cancel the
            // destination keeps its old text.
            Assert.Equal(Constants.ACTIONCANCEL, Dialogs.Press("Cancel", () => SoltazoFileRW.SoltazoFileCopy(PathOf("new.txt"), PathOf("old.txt"), false)));
            Assert.Equal("old", File.ReadAllText(PathOf("old.txt")));
            Assert.Equal(Constants.ACTIONCANCEL, Dialogs.Press("Ok,Cancel", () => SoltazoFileRW.SoltazoFileCopy(PathOf("new.txt"), PathOf("missing/new.txt"), true)));
        }

        [Fact]
        public void MessageBoxesReturnTheButtonPressed()
        {
            Assert.Equal(DialogResult.OK, Dialogs.Press("OK", () => SoltazoFileRW.SoltazoMessageBox("Saved", "", 1)));
            // Type 2's button labelled Ok answers Retry, so callers see the retry result.
            Assert.Equal(DialogResult.Retry, Dialogs.Press("Ok", () => SoltazoFileRW.SoltazoMessageBox("Locked", "", 2)));
            Assert.Equal(DialogResult.Cancel, Dialogs.Press("Cancel", () => SoltazoFileRW.SoltazoMessageBox("Locked", "", 2)));
            Assert.Equal(DialogResult.Yes, Dialogs.Press("Yes", () => SoltazoFileRW.SoltazoMessageBox("Go on?", "", 3)));
            Assert.Equal(DialogResult.No, Dialogs.Press("No", () => SoltazoFileRW.SoltazoMessageBox("Go on?", "", 3)));

            bool help = false;
            // Type 4 is expected to show a visible Help button besides OK.
            Assert.Equal(DialogResult.OK, Dialogs.Press("OK", () => SoltazoFileRW.SoltazoMessageBox("Read the help", "", 4),
                form => help = form.Controls.OfType<Button>().Any(b => b.Text == "Help" && b.Visible)));
            Assert.True(help);

            bool icon = false;
            // The question icon is expected as a visible PictureBox with an image.
            Assert.Equal(DialogResult.No, Dialogs.Press("No", () => SoltazoFileRW.SoltazoMessageBox("Delete?", "", 3, 0, "", Constants.QUESTION_ICON),
                form => icon = form.Controls.OfType<PictureBox>().Single(p => p.Visible).Image != null));
            Assert.True(icon);
        }
    }
}
