using System;
using System.Data;
using System.IO;
using System.Linq;
using SForce;
using VelmeDor;

// Reads the CSV file named on the command line, writes it to an .xls beside it,
// reads that back and prints its rows; then creates an Account in the salesforce.com
// stand-in's org and prints it.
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

        Console.WriteLine(salesforce.login("admin@backend.test", "backend1"));
        string id = salesforce.createrecord(new[,] { { "Name", "Acme" }, { "Phone", "555-0100" } }, "Account");
        foreach (DataRow row in salesforce.getspecificdata(new[] { "Id", "Name", "Phone" }, "Account", "Id = '" + id + "'", false).Rows)
            Console.WriteLine(string.Join(" | ", row.ItemArray));
    }
}
