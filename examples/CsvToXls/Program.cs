using System;
using System.Data;
using System.IO;
using System.Linq;
using VelmeDor;

// Reads the CSV file named on the command line, writes it to an .xls beside it,
// reads that back and prints its rows.
class Program
{
    static void Main(string[] args)
    {
        string xls = Path.ChangeExtension(Path.GetFullPath(args[0]), ".xls");
        DataTable table = SoltazoCSVIF.readCSVinDT(args[0]);
        OsmxlsIF.WriteDataTableToExcel(table, "Sheet1", xls);
        DataTable read = OsmxlsIF.ReadExcelinDT(xls, "Sheet1", 0);
        Console.WriteLine(string.Join(" | ", read.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
        foreach (DataRow row in read.Rows)
            Console.WriteLine(string.Join(" | ", row.ItemArray));
    }
}
