/*
 * Reads delimited text files one logical record at a time and writes records back in the same
 * format, with DataTable loading and tab-separated text conversion built on top. readNextLine runs
 * each raw line through fixed substitutions with tokens from StringDecoder.Decode. It then peels
 * fields off the front, pulling in extra physical lines for fields that open with the Decode("#")
 * token, and joins the fields with a separator token. readNextLineInArray splits that result on
 * '~', and readCSVinDT and convertCSVtoText build on it; writeArrayToCSV does the reverse for one
 * record, and convertTexttoCSV feeds it tab-split lines. All state is static and shared, and
 * ShowMessages turns on MessageBox dialogs throughout.
 */
using System;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Windows.Forms;


namespace VelmeDor
{
    public class SoltazoCSVIF
    {
        public static string osmstr = "";
        /// <summary>
        /// When true, the parsing and writing methods show intermediate values in MessageBox
        /// dialogs, and each dialog blocks until it is dismissed.
        /// </summary>
        internal static bool ShowMessages = false;
        public static DataTable DT = new DataTable();
        internal static int LogLevel = 0;

        /// <summary>
        /// Every member is static, so these values are shared by the whole process rather than held
        /// per instance.
        /// </summary>
        public struct statistics
        {
            public static int numberofRec;
            public static string[] records;
        }

        public static int FRvalue;

        #region file and csv operations
        /// <summary>
        /// Set by fileopen; the reading methods take their own StreamReader parameter, which
        /// shadows this field inside them, so callers must pass the handle explicitly.
        /// </summary>
        public static StreamReader filehndl;
        /// <summary>
        /// Set by fileOpenToWrite; writeArrayToCSV opens its own StreamWriter and does not use this
        /// handle.
        /// </summary>
        public static StreamWriter fileWriteHndl;
        /// <summary>
        /// Holds the last line read by either readHeader overload and is overwritten on each call.
        /// </summary>
        public static string fileHeader;

        //***********************************
        /// <summary>
        /// It opens the CSV or TXT files on given path and returns 1
        /// </summary>
        /// <returns>1</returns>
        /// <param name="path">Path.</param>
        /// <param name="filename">Filename.</param>
        public static int fileopen(string path, string filename)
        {
            // The path is joined with a literal "/" and opened by File.OpenText, so a missing file
            // surfaces as an exception; the method returns 1 whenever it returns at all.
            filehndl = File.OpenText(path + "/" + filename);
            return 1;
        }

        /// <summary>
        /// Creates the file when absent and otherwise opens it for appending, so existing content
        /// is kept; like fileopen it returns 1 or throws.
        /// </summary>
        public static int fileOpenToWrite(string path, string filename)
        {
            if (!File.Exists(path + "/" + filename))
            {
                fileWriteHndl = File.CreateText(path + "/" + filename);
            }
            else
            {
                fileWriteHndl = File.AppendText(path + "/" + filename);
            }
            return 1;
        }

        public static string readHeader(StreamReader filehndl)
        {
            // Reads one raw line without any of the substitutions readNextLine applies, and
            // returns null at end of stream.
            fileHeader = filehndl.ReadLine();

            return fileHeader;
        }

        /// <summary>
        /// Same as the single-argument overload; numOfColumns and filePath are ignored.
        /// </summary>
        public static string readHeader(StreamReader filehndl, int numOfColumns, string filePath)
        {
            fileHeader = filehndl.ReadLine();

            return fileHeader;
        }

        /// <summary>
        /// It returns the next line of CSV file
        /// </summary>
        /// <returns>string of next line</returns>
        /// <param name="filehndl">Filehndl.</param>
        public static string readNextLine(StreamReader filehndl)
        {
            // Null at end of stream is returned as is; readNextLineInArray and the readCSVinDT
            // loops rely on that null to stop.
            string line = filehndl.ReadLine();

            if (line == null)
                return null;

            // Collects the extracted fields, each followed by the Decode("-") separator token,
            // except the final field, whose append ends the loop with break.
            StringBuilder logrecords = new StringBuilder();

            // Five substitutions run in a fixed order: two tokens are stripped, two
            // multi-character sequences are then folded into those just-stripped tokens, and one
            // token is expanded last. Stripping first means any Decode("}") or Decode("_") token
            // left afterwards came from a folded sequence, not from the input.
            line = line.Replace(StringDecoder.Decode("}"), "");
            line = line.Replace(StringDecoder.Decode("_"), "");
            line = line.Replace(StringDecoder.Decode("&\u0121\u0220\u0323"), StringDecoder.Decode("_"));
            line = line.Replace(StringDecoder.Decode(" \u0123"), StringDecoder.Decode("}"));
            line = line.Replace(StringDecoder.Decode("\u007F"), StringDecoder.Decode("!\u015D\u0224\u032B"));

            // Any exception in the field loop is logged by the catch below, and the record built
            // so far is still run through the final substitutions and returned.
            try
            {
                // Each pass cuts one field off the front of line, then either continues with the
                // remainder or breaks once the last field has been appended.
                while (true)
                {
                    // A single leading Decode("}") or Decode("_") token is removed before the
                    // Decode("#") test. These flags later decide how much is cut from the field's
                    // front and whether the "_" token is put back.
                    bool isFirstCharacterBrace = false;
                    bool isFirstCharacterUnderScore = false;
                    if (line.StartsWith(StringDecoder.Decode("}")))
                    {
                        line = line.Remove(0, 1);
                        isFirstCharacterBrace = true;
                    }
                    else if (line.StartsWith(StringDecoder.Decode("_")))
                    {
                        line = line.Remove(0, 1);
                        isFirstCharacterUnderScore = true;
                    }

                    if (line.StartsWith(StringDecoder.Decode("#")))
                    {
                        int index = -1;
                        string outer;

                        // Keeps reading physical lines until the closing sequence appears or the
                        // line ends with '"'. A line of exactly one character, the opening marker
                        // alone, always forces another read.
                        while (true)
                        {
                            index = line.IndexOf(StringDecoder.Decode(" \u012D"));

                            if ((index >= 0 || line[line.Length - 1] == '"') && line.Length != 1)
                                break;

                            // If the stream ends while a field is still open, ReadLine returns
                            // null and the next Replace throws, so the catch ends parsing with
                            // what was collected so far.
                            outer = filehndl.ReadLine();
                            outer = outer.Replace(StringDecoder.Decode("_"), "");
                            outer = outer.Replace(StringDecoder.Decode("\u007F"), StringDecoder.Decode("!\u015D\u0224\u032B"));
                            outer = outer.Replace(StringDecoder.Decode("}"), "");
                            outer = outer.Replace(StringDecoder.Decode("&\u0121\u0220\u0323"), StringDecoder.Decode("_"));
                            outer = outer.Replace(StringDecoder.Decode(" \u0123"), StringDecoder.Decode("}"));

                            if (line.Length == 1 || outer.Length == 1)
                                line += outer;
                            else
                                line = line + StringDecoder.Decode("\u000B") + outer;

                        }  // while loop

                        int indexOfNearestTilda = -1;
                        // Searched again because joining continuation lines may have placed the
                        // closing sequence in the text.
                        indexOfNearestTilda = line.IndexOf(StringDecoder.Decode(" \u012D"));

                        // A positive index means the closing sequence lies after the first
                        // character, so the field text sits between the opening marker and that
                        // index.
                        if (indexOfNearestTilda > 0)
                        {
                            string partStr = "";

                            // Without the brace flag, position 0 holds the opening marker and is
                            // skipped. For example, with the closing sequence at index 5,
                            // Substring(1, 4) takes characters 1 to 4; with the flag set,
                            // Substring(0, 5) keeps position 0.
                            if (isFirstCharacterBrace == false)
                            {
                                partStr = line.Substring(1, indexOfNearestTilda - 1);
                            }
                            else
                            {

                                partStr = line.Substring(0, indexOfNearestTilda);
                            }

                            // Restores the Decode("_") token that was stripped before the
                            // Decode("#") test.
                            if (isFirstCharacterUnderScore == true)
                            {
                                partStr = StringDecoder.Decode("_") + partStr;
                            }

                            if (ShowMessages)
                            {
                                MessageBox.Show("Index of nearest tilda is " + indexOfNearestTilda + StringDecoder.Decode("u\u0170\u0266\u0323\u043F\u0521") + partStr);
                            }

                            partStr = partStr.Replace(StringDecoder.Decode("-"), StringDecoder.Decode("D\u0125\u0228\u0324"));
                            logrecords.Append(partStr + StringDecoder.Decode("-"));
                        }
                        else
                        {

                            string partStr = "";

                            // The closing sequence was not found past the first character. If a
                            // separator sits at position 1, the first character is dropped and the
                            // closing sequence is searched for again.
                            if (line.IndexOf(StringDecoder.Decode("-")) == 1)
                            {
                                line = line.Substring(1);

                                indexOfNearestTilda = line.IndexOf(StringDecoder.Decode(" \u012D"));

                                if (indexOfNearestTilda > 0)
                                {
                                    // Takes the text before the closing sequence minus one further
                                    // character, then continues with the following fields.
                                    partStr = line.Substring(0, indexOfNearestTilda - 1);
                                    partStr = partStr.Replace(StringDecoder.Decode("-"), StringDecoder.Decode("D\u0125\u0228\u0324"));
                                    logrecords.Append(partStr + StringDecoder.Decode("-"));
                                }
                                else
                                {
                                    // No closing sequence remains, so this is the last field: the
                                    // final two characters are dropped and parsing ends.
                                    partStr = line.Substring(0, line.Length - 2);
                                    partStr = partStr.Replace(StringDecoder.Decode("-"), StringDecoder.Decode("D\u0125\u0228\u0324"));
                                    logrecords.Append(partStr);
                                    break;
                                }
                            }
                            else
                            {
                                // The wrapped field runs to the end of the line and is the last
                                // one. Without the brace flag both the first and the last
                                // character are dropped, so a 7-character line yields characters 1
                                // to 5; with the flag only the last is dropped.
                                if (isFirstCharacterBrace == false)
                                {
                                    partStr = line.Substring(1, line.Length - 2);
                                }
                                else
                                {
                                    partStr = line.Substring(0, line.Length - 1);
                                }

                                if (isFirstCharacterUnderScore == true)
                                {
                                    partStr = StringDecoder.Decode("_") + partStr;
                                }

                                if (ShowMessages)
                                {
                                    MessageBox.Show("Length of original string is " + line.Length + ", and Part string is: " + partStr);
                                }

                                partStr = partStr.Replace(StringDecoder.Decode("-"), StringDecoder.Decode("D\u0125\u0228\u0324"));
                                logrecords.Append(partStr);
                                break;
                            }

                        }

                        // Resumes two characters past the start of the closing sequence. For
                        // example, with the sequence at index 5, parsing continues from index 7.
                        line = line.Substring(indexOfNearestTilda + 2);

                    }

                    else
                    {

                        int index = -1;
                        // Unwrapped fields end at the first Decode("-") separator.
                        index = line.IndexOf(StringDecoder.Decode("-"));
                        if (index > 0)
                        {
                            // One leading and one trailing Decode("}") token are trimmed from the
                            // field before it is appended with its separator.
                            string part = line.Substring(0, index);
                            if (part.StartsWith(StringDecoder.Decode("}")))
                            {
                                part = part.Remove(0, 1);
                            }

                            if (part.EndsWith(StringDecoder.Decode("}")))
                            {
                                part = part.Remove(part.Length - 1, 1);
                            }

                            logrecords.Append(part + StringDecoder.Decode("-"));

                            if (ShowMessages)
                            {
                                MessageBox.Show("Index of - is " + index + StringDecoder.Decode("u\u0170\u0266\u0323\u043F\u0521") + part);
                            }
                        }
                        else
                        {
                            // Index 0 means the line starts with a separator, so an empty field is
                            // recorded and the Substring at the end of this branch drops that
                            // separator. Index -1 means the rest of the line is the final field.
                            string part = "";
                            if (line.StartsWith(StringDecoder.Decode("-")))
                            {
                                logrecords.Append(part + StringDecoder.Decode("-"));
                            }
                            else
                            {
                                // Covers the remaining text, including an empty remainder, which
                                // occurs when the line ended in a separator. In that case an empty
                                // last field is appended before the loop breaks.
                                part = line.Substring(0, line.Length);
                                if (part.StartsWith(StringDecoder.Decode("}")))
                                {
                                    part = part.Remove(0, 1);
                                }

                                if (part.EndsWith(StringDecoder.Decode("}")))
                                {
                                    part = part.Remove(part.Length - 1, 1);
                                }

                                if (ShowMessages)
                                {
                                    MessageBox.Show("" + part);
                                }

                                logrecords.Append(part);
                                break;
                            }
                        }

                        // Skips past the separator; the index is at least 0 here, because the -1
                        // case broke out above.
                        line = line.Substring(index + 1);


                        if (ShowMessages)
                        {
                            MessageBox.Show("" + line);
                        }

                    }



                } //while (true)
            } // try
            catch (Exception ex)
            {
                // The error message alone is appended, in the system default encoding, to
                // IFCSVFileErrorLog.txt in the application's startup folder, and nothing is
                // rethrown.
                string path = System.Windows.Forms.Application.StartupPath + "/IFCSVFileErrorLog.txt";
                StreamWriter fileHook = new StreamWriter(path, true, System.Text.Encoding.Default);
                string message = "\nCSVFIleError:\n" + ex.Message;
                fileHook.WriteLine(message);
                fileHook.Close();
            }

            if (ShowMessages)
            {
                MessageBox.Show("" + logrecords);
            }

            logrecords = logrecords.Replace(StringDecoder.Decode("-"), StringDecoder.Decode("\u007F"));
            logrecords = logrecords.Replace(StringDecoder.Decode("D\u0125\u0228\u0324"), StringDecoder.Decode("-"));
            logrecords = logrecords.Replace(StringDecoder.Decode("}"), StringDecoder.Decode("#"));
            // Unlike the neighbouring lines, this search string is a literal and is not passed
            // through Decode.
            logrecords = logrecords.Replace(" \u007B", StringDecoder.Decode("}"));
            logrecords = logrecords.Replace(StringDecoder.Decode("_"), StringDecoder.Decode(" \u0123"));
            logrecords = logrecords.Replace(((char)31).ToString(), StringDecoder.Decode("_"));
            if (ShowMessages)
            {
                MessageBox.Show("" + logrecords);
            }

            return logrecords.ToString();

        }

        public static string readNextLine(StreamReader filehndl, int numOfColumns, string filePath)
        {
            // Ignores numOfColumns and filePath and behaves exactly like the single-argument
            // overload.
            return readNextLine(filehndl);
        }

        public static string[] readNextLineInArray(StreamReader filehndl)
        {

            string[] record;

            string line;
            // Returns null only at end of stream, which the DataTable and text conversion loops
            // use as their stop condition.
            if ((line = readNextLine(filehndl)) == null)
                return null;

            // Split without options keeps empty entries, so a record with n '~' characters always
            // gives n + 1 fields, and two adjacent '~' give an empty string.
            record = line.Split('~');
            try
            {
                for (int i = 0; i < record.Length; i++)
                {
                    record[i] = record[i].Replace(StringDecoder.Decode("!\u015D\u0224\u032B"), StringDecoder.Decode("\u007F"));
                }
            }
            catch (Exception ex)
            {

                string path = System.Windows.Forms.Application.StartupPath + "/IFCSVFileErrorLog.txt";
                StreamWriter fileHook = new StreamWriter(path, true, System.Text.Encoding.Default);
                string message = "\nFileError:\n" + ex.Message;
                fileHook.WriteLine(message);
                fileHook.Close();

            }

            return record;

        }

        public static string[] readNextLineInArray(StreamReader filehndl, int debug, string msgfile)
        {
            // debug and msgfile are ignored.
            return readNextLineInArray(filehndl);
        }


        #endregion
        #region CSV read and Write in/to  file and DataTable

        /// <summary>
        /// The caller owns the reader, which is left open. The first record supplies the column
        /// names; a repeated name makes DataColumnCollection.Add throw DuplicateNameException.
        /// </summary>
        public static DataTable readCSVinDT(StreamReader filehndl)
        {
            DataTable dt = new DataTable();
            string[] columns = readNextLineInArray(filehndl);   // first line is always the structure of data
            // An empty stream gives a table with no columns and no rows.
            if (columns == null)
                return dt;
            int rowsReturned = 0;
            int numberOfColumns = 0;

            // Read columns from CSV file
            for (int k = 0; k < columns.Length; k++)
            {
                dt.Columns.Add(columns[k].ToString());
                numberOfColumns = numberOfColumns + 1;
            }

            // Read subsequent rows from CSV file

            string[] rec;
            while ((rec = readNextLineInArray(filehndl)) != null)
            {
                // Rows are fitted to the header width. With 3 columns, a 5-field record keeps its
                // first 3 fields, and a 2-field record leaves the third array slot null.
                int count = rec.Length;
                if (numberOfColumns < rec.Length)
                    count = numberOfColumns;

                String[] temp = new String[numberOfColumns];
                for (int i = 0; i < count; i++)
                {
                    temp[i] = rec[i];
                    if (ShowMessages)
                    {
                        MessageBox.Show("" + i + StringDecoder.Decode("\\") + rec[i].ToString());
                    }
                }

                dt.Rows.Add(temp);
                rowsReturned++;
            }

            // return the datatable
            return dt;
        }

        //***********************************************
        /// <summary> Read the CSV file into Datatable
        /// 
        /// </summary>
        /// <param name="path">path+filename</param>
        /// <returns></returns>
        public static DataTable readCSVinDT(string path)
        {
            DataTable dt = new DataTable();
            // Opens and disposes its own reader, so the early return on an empty file still closes
            // it; otherwise it matches the StreamReader overload.
            using (StreamReader sr = new StreamReader(path))
            {
                string[] columns = readNextLineInArray(sr);   // first line is always the structure of data
                if (columns == null)
                    return dt;
                int rowsReturned = 0;
                int numberOfColumns = 0;

                // Read columns from CSV file
                for (int k = 0; k < columns.Length; k++)
                {
                    dt.Columns.Add(columns[k].ToString());
                    numberOfColumns = numberOfColumns + 1;
                }

                // Read subsequent rows from CSV file

                string[] rec;

                while ((rec = readNextLineInArray(sr)) != null)
                {
                    int count = rec.Length;
                    if (numberOfColumns < rec.Length)
                        count = numberOfColumns;

                    String[] temp = new String[numberOfColumns];
                    for (int i = 0; i < count; i++)
                    {
                        temp[i] = rec[i];
                        if (ShowMessages)
                        {
                            MessageBox.Show("" + i + StringDecoder.Decode("\\") + rec[i].ToString());
                        }
                    }

                    dt.Rows.Add(temp);
                    rowsReturned++;
                }
                sr.Close();
            }

            // return the datatable
            return dt;
        }

        public static DataTable readCSVinDT(StreamReader filehndl, int numOfColumns, string filePath)
        {
            // numOfColumns and filePath are ignored; the logic is the same as the single-reader
            // overload.
            DataTable dt = new DataTable();
            string[] columns = readNextLineInArray(filehndl);   // first line is always the structure of data
            if (columns == null)
                return dt;
            int rowsReturned = 0;
            int numberOfColumns = 0;

            // Read columns from CSV file
            for (int k = 0; k < columns.Length; k++)
            {
                dt.Columns.Add(columns[k].ToString());
                numberOfColumns = numberOfColumns + 1;
            }

            // Read subsequent rows from CSV file

            string[] rec;

            while ((rec = readNextLineInArray(filehndl)) != null)
            {
                int count = rec.Length;
                if (numberOfColumns < rec.Length)
                    count = numberOfColumns;

                String[] temp = new String[numberOfColumns];
                for (int i = 0; i < count; i++)
                {
                    temp[i] = rec[i];
                    if (ShowMessages)
                    {
                        MessageBox.Show("" + i + StringDecoder.Decode("\\") + rec[i].ToString());
                    }
                }

                dt.Rows.Add(temp);
                rowsReturned++;
            }

            // return the datatable
            return dt;
        }

        //***********************************************
        /// <summary> This function writes the arry to CSV file
        /// </summary>
        /// <param name="path">path + filename</param>
        /// <param name="record">array which needs to be written as CSV</param>
        public static void writeArrayToCSV(string path, string[] record, bool append)
        {

            // Builds one output line and writes it with WriteLine; the writer uses the system
            // default encoding and either appends or overwrites according to append.
            StringBuilder sbstr = new StringBuilder();
            // The writer is created outside the try, so a failure to open the file reaches the
            // caller instead of the MessageBox below.
            StreamWriter sr = new StreamWriter(path, append, System.Text.Encoding.Default);

            if (ShowMessages)
            {
                MessageBox.Show(StringDecoder.Decode("i\u0161\u0223\u033F\u0421") + record.Length);
            }

            try
            {
                for (int i = 0; i < record.Length; i++)
                {
                    // An empty or null field is written as a separator alone, even when it is the
                    // last element. So ["a", ""] produces "a", a separator, and a second
                    // separator.
                    if ((record[i]) == "" || (record[i] == null))   // means next column intentionally kept blank
                    {
                        sbstr.Append(StringDecoder.Decode("-"));
                        continue;
                    }
                    string strTemp = null;

                    int index = -1;

                    // A field containing the Decode("#") token gets every occurrence replaced, and
                    // the change is written back into the caller's array before the field is
                    // wrapped in markers.
                    index = record[i].IndexOf(StringDecoder.Decode("#"));
                    if (index >= 0)
                    {
                        record[i] = record[i].Replace(StringDecoder.Decode("#"), StringDecoder.Decode(" \u0123"));
                        strTemp = StringDecoder.Decode("#") + record[i] + StringDecoder.Decode("#");
                    }
                    else
                    {
                        if (record[i].IndexOf(StringDecoder.Decode("-")) >= 0 || record[i].IndexOf(StringDecoder.Decode("\u000B")) >= 0)
                        {
                            strTemp = StringDecoder.Decode("#") + record[i] + StringDecoder.Decode("#");
                        }
                        else
                        {
                            strTemp = record[i];
                        }
                    }
                    sbstr.Append(strTemp);
                    // Other fields get a separator only between elements, not after the last.
                    if (i < record.Length - 1)
                    {
                        sbstr.Append(StringDecoder.Decode("-"));
                    }
                }

                sr.WriteLine(sbstr.ToString());
                sr.Flush();
                sr.Close();

            }
            catch (Exception ex)
            {
                // On failure the writer is closed and the message is shown; the exception is not
                // rethrown.
                sr.Close();
                MessageBox.Show("" + ex.Message);
            }

        }  // writearraytocsv

        public static void writeArrayToCSV(string path, string[] record, bool append, int flag, string filePath)
        {
            // flag and filePath are ignored.
            writeArrayToCSV(path, record, append);
        }  // writearraytocsv

        #endregion

        #region Other Functions

        public static int convertCSVtoText(string csvfiletoread, string textfiletowrite)
        {
            // The copy's path concatenates the destination's directory string with the source's
            // file name. Reading goes through that copy, which is passed to SoltazoFileDelete at
            // the end.
            string destdirpath = Path.GetDirectoryName(textfiletowrite);
            string tempfilenameCSV = Path.GetFileName(csvfiletoread);
            string filetoread = destdirpath + @"" + tempfilenameCSV;
            try
            {
                int ch;

                // Path.GetDirectoryName returns an empty string for a bare file name, and
                // Directory.CreateDirectory then throws ArgumentException, which the catch turns
                // into Constants.ACTIONFAILED.
                if (!Directory.Exists(destdirpath))
                {
                    Directory.CreateDirectory(destdirpath);
                }

                // When the source is missing, Constants.FILENOTFOUND is returned before any output
                // is touched, though the destination directory may already have been created.
                if (File.Exists(csvfiletoread))
                {
                    SoltazoFileRW.SoltazoFileDelete(filetoread, false);
                    SoltazoFileRW.SoltazoFileCopy(csvfiletoread, filetoread, true);
                }
                else
                {
                    return Constants.FILENOTFOUND;
                }

                if (File.Exists(textfiletowrite))
                {
                    // A non-success result from the first delete call triggers one more call,
                    // whose result is not checked.
                    ch = SoltazoFileRW.SoltazoFileDelete(textfiletowrite, false);
                    if (ch != Constants.ACTIONSUCCESS)
                    {
                        SoltazoFileRW.SoltazoFileDelete(textfiletowrite, false);
                    }
                }

                using (StreamReader textsr = new StreamReader(filetoread))
                using (StreamWriter textwr = new StreamWriter(textfiletowrite))
                {
                    string[] columnToReadInArray;
                    while ((columnToReadInArray = readNextLineInArray(textsr)) != null)
                    {
                        string sbstr = "";
                        for (int i = 0; i < columnToReadInArray.Length; i++)
                        {
                            // Every field is followed by a tab, including the last. For example,
                            // ["a", "b"] becomes "a\tb\t".
                            sbstr = sbstr + columnToReadInArray[i].ToString() + "\t";
                        }
                        textwr.WriteLine(sbstr);
                    }
                    textwr.Close();
                    textsr.DiscardBufferedData();
                    textsr.Close();
                }
                // This overload does not log; any exception becomes Constants.ACTIONFAILED, and
                // the copy may be left behind.
                SoltazoFileRW.SoltazoFileDelete(filetoread, false);
                return Constants.ACTIONSUCCESS;
            }
            catch (Exception)
            {
                return Constants.ACTIONFAILED;
            }

        }

        /// <summary>
        /// Same conversion as the two-argument overload, with progress text collected in msgstr
        /// according to the debug level.
        /// </summary>
        public static int convertCSVtoText(string csvfiletoread, string textfiletowrite,int debug, string msgfile)
        {
            StringBuilder msgstr = new StringBuilder();
            // With debug above 0, the call's arguments are recorded first.
            if (debug > 0)
                msgstr.Append("Called convertCSVtoText: " + csvfiletoread + StringDecoder.Decode("#\u012E\u0221") + textfiletowrite + StringDecoder.Decode("#\u012E\u0221") + debug + StringDecoder.Decode("#\u012E\u0221") + msgfile);

            try
            {
                string destdirpath = Path.GetDirectoryName(textfiletowrite);
                string tempfilenameCSV = Path.GetFileName(csvfiletoread);
                string filetoread = destdirpath + @"" + tempfilenameCSV;
                int ch;

                if(debug >2)
                    msgstr.Append("\n");

                if (!Directory.Exists(destdirpath))
                {
                    Directory.CreateDirectory(destdirpath);
                }

                if (File.Exists(csvfiletoread))
                {
                    SoltazoFileRW.SoltazoFileDelete(filetoread, false);
                    SoltazoFileRW.SoltazoFileCopy(csvfiletoread, filetoread, true);
                }
                else
                {
                    // This early return writes none of the collected messages.
                    return Constants.FILENOTFOUND;
                }

                if (File.Exists(textfiletowrite))
                {
                    ch = SoltazoFileRW.SoltazoFileDelete(textfiletowrite, false);
                    if (ch != Constants.ACTIONSUCCESS)
                    {
                        SoltazoFileRW.SoltazoFileDelete(textfiletowrite, false);
                    }
                }

                using (StreamReader textsr = new StreamReader(filetoread))
                using (StreamWriter textwr = new StreamWriter(textfiletowrite))
                {
                    if (debug > 1)
                        msgstr.Append("\n");

                    string[] columnToReadInArray;
                    // This overload passes debug and msgfile, but readNextLineInArray ignores
                    // them.
                    while ((columnToReadInArray = readNextLineInArray(textsr, debug, msgfile)) != null)
                    {
                        string sbstr = "";
                        // With debug above 2, the field count of each record is noted.
                        if (debug > 2)
                            msgstr.Append("\nDelimeters of current record: " + columnToReadInArray.Length + ".\n");
                        for (int i = 0; i < columnToReadInArray.Length; i++)
                        {
                            sbstr = sbstr + columnToReadInArray[i].ToString() + "\t";
                        }
                        textwr.WriteLine(sbstr);
                    }
                    textwr.Close();
                    textsr.DiscardBufferedData();
                    textsr.Close();
                }
                SoltazoFileRW.SoltazoFileDelete(filetoread, false);
                // On success, messages are written to msgfile only when debug is above 1.
                if (debug > 1)
                {
                    msgstr.Append("\n");
                    SoltazoFileRW.SoltazoWriteToStream(msgfile, msgstr.ToString(), true);
                }
                return Constants.ACTIONSUCCESS;
            }
            catch (Exception ex)
            {
                // On failure, messages go to msgfile with an extra flag when debug is above 0, and
                // to Constants.fileIFLog otherwise; in both cases the return value is
                // Constants.ACTIONFAILED.
                msgstr.Append("\nError: " + ex.Message);
                if (debug > 0)
                    SoltazoFileRW.SoltazoWriteToStream(msgfile, msgstr.ToString(), true,true);
                else
                    SoltazoFileRW.SoltazoWriteToStream(Constants.fileIFLog, msgstr.ToString(), true);
                return Constants.ACTIONFAILED;
            }

        }

        /// <summary>
        /// The reader is opened before the try, so a missing source throws to the caller.
        /// </summary>
        public static void convertTexttoCSV(string sourseText, string destCSV)
        {
            StreamReader textsr = new StreamReader(sourseText);

            try
            {
                string destdirpath = Path.GetDirectoryName(destCSV);

                if (!Directory.Exists(destdirpath))
                {
                    Directory.CreateDirectory(destdirpath);
                }

                // The destination is passed to SoltazoFileDelete before the loop, and then each
                // record is appended to it.
                SoltazoFileRW.SoltazoFileDelete(destCSV);

                string record;
                while ((record = textsr.ReadLine()) != null)
                {
                    // Blank lines are skipped, so they produce no records.
                    if (record == "")
                        continue;
                    // A trailing tab, as convertCSVtoText writes, yields a final empty element.
                    // For example, "a\tb\t" splits into ["a", "b", ""], and writeArrayToCSV then
                    // ends that line with two separators.
                    string[] columnToReadInArray = record.ToString().Split('\t');
                    // writeArrayToCSV opens, writes and closes the destination file once for every
                    // line.
                    writeArrayToCSV(destCSV, columnToReadInArray, true);
                }
                textsr.Close();
            }
            catch (Exception ex)
            {
                textsr.Close();
                MessageBox.Show("" + ex.Message);
            }

        }

        /// <summary>
        /// Same as the two-argument overload, except that errors are written through
        /// SoltazoWriteToStream instead of a MessageBox.
        /// </summary>
        public static void convertTexttoCSV(string sourseText, string destCSV, int debug, string msgfile)
        {
            StreamReader textsr = new StreamReader(sourseText);
            string destdirpath;
            string record;
            string[] columnToReadInArray;

            try
            {
                destdirpath = Path.GetDirectoryName(destCSV);

                if (!Directory.Exists(destdirpath))
                {
                    Directory.CreateDirectory(destdirpath);
                }

                SoltazoFileRW.SoltazoFileDelete(destCSV);

                while ((record = textsr.ReadLine()) != null)
                {
                    if (record == "")
                        continue;
                    columnToReadInArray = record.ToString().Split('\t');
                    writeArrayToCSV(destCSV, columnToReadInArray, true, debug, msgfile);
                }
                textsr.Close();
            }
            catch (Exception ex)
            {
                textsr.Close();

                // With debug above 0 the error goes to msgfile, otherwise to Constants.fileIFLog;
                // nothing is rethrown.
                if (debug > 0)
                    SoltazoFileRW.SoltazoWriteToStream(msgfile, ex.Message, true,true);
                else
                    SoltazoFileRW.SoltazoWriteToStream(Constants.fileIFLog, ex.Message, true);
            }
        }

        #endregion
    }
}
