/*
 * Exercises the salesforce class against the in-memory org read from org.txt. Each test logs in
 * through the constructor, makes records named with its own mark, then checks what the reading,
 * writing, deleting, change-tracking and search methods return as strings and DataTables. Failures
 * are expected as returned text, such as FAIL or the fault message, or as null, not as exceptions.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SForce;
using Xunit;

namespace BackEnd.Tests
{
    // The stand-in's org lives as long as the process: each test makes its own records.
    public class SForceTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own eight hex
        /// characters. The org's records outlive the test, so the mark keeps equality filters from
        /// matching another test's records.
        /// </summary>
        readonly string mark = Guid.NewGuid().ToString("N").Substring(0, 8);

        public SForceTests()
        {
            Assert.Equal("connected", salesforce.login("admin@backend.test", "backend1"));
        }

        string Create(string name)
        {
            string id = salesforce.createrecord(new[,] { { "Name", name }, { "AccountNumber", name + "-no" } }, "Account");
            // The in-memory org numbers new Ids from a0, so any other reply, such as a FAIL text,
            // stops the test here.
            Assert.StartsWith("a0", id);
            return id;
        }

        static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(row => row[column].ToString()).ToArray();
        }

        [Fact]
        public void LogsIn()
        {
            Assert.True((DateTime.Parse(salesforce.getServerTimestamp()) - DateTime.UtcNow).Duration() < TimeSpan.FromMinutes(1));
            DataRow user = salesforce.getUserInfo().Rows[0];
            // The four values are the user's full name, e-mail, language and org name, as org.txt
            // gives them.
            Assert.Equal(new object[] { "Test Admin", "admin@backend.test", "en_US", "Back end test org" }, user.ItemArray);
        }

        [Fact]
        public void WrongPasswordReturnsTheErrorTextAndLogsIt()
        {
            // The log is named by today's date in the ddMMMyy form and may already hold earlier
            // runs, so growth is checked against its length before the call.
            string log = Application.StartupPath + "/Error_log_" + DateTime.Now.ToString("ddMMMyy") + ".txt";
            long before = File.Exists(log) ? new FileInfo(log).Length : 0;
            // The leading space and the log line ending in login are the forms expected from the
            // fault INVALID_LOGIN: the user name or the password is wrong.
            Assert.Equal(" the user name or the password is wrong", salesforce.login("admin@backend.test", "wrong"));
            Assert.True(new FileInfo(log).Length > before);
            Assert.Contains("MESSAGE :: INVALID_LOGIN: the user name or the password is wrong login", File.ReadAllText(log));
        }

        [Fact]
        public void DescribesTheOrg()
        {
            Assert.Equal(new[] { "Account", "Contact" }, Column(salesforce.getallobjects(), "Entities"));
            // Account's five fields are expected in the order that org.txt gives them, joined by
            // space, comma, space.
            Assert.Equal("Id , Name , AccountNumber , Phone , Website", salesforce.getallfields("Account", false));
            Assert.Equal("Id", salesforce.getallfields("Contact", true));
        }

        [Fact]
        public void ReadsRecords()
        {
            string first = Create("Read " + mark);
            string second = Create("Read " + mark + " too");

            // Only first matches, because the filter is an equality test and second's Name has the
            // extra word too.
            DataTable specific = salesforce.getspecificdata(new[] { "Id", "Name" }, "Account", "Name = 'Read " + mark + "'", false);
            Assert.Equal(new object[] { first, "Read " + mark }, specific.Rows.Cast<DataRow>().Single().ItemArray);
            DataTable more = salesforce.getdata("SELECT Id, Name FROM Account WHERE Name = 'Read " + mark + " too'", false);
            Assert.Equal(new object[] { second, "Read " + mark + " too" }, more.Rows.Cast<DataRow>().Single().ItemArray);

            Assert.Contains(second, Column(salesforce.getalldata("Account", "", false), "Id"));
            // The lower-case field name and value still match because the org compares both
            // without case. The row holds all five Account fields, with Phone and Website empty.
            DataTable all = salesforce.getalldata("Account", "WHERE name = 'read " + mark + "' and AccountNumber = 'Read " + mark + "-no'", false);
            Assert.Equal(new object[] { first, "Read " + mark, "Read " + mark + "-no", "", "" }, all.Rows.Cast<DataRow>().Single().ItemArray);

            Assert.Equal(second, salesforce.deleterecord("Account", new[] { second }, ""));
            string condition = "Name = 'Read " + mark + " too'";
            // The deleted record is missing from the plain query but comes back when the last
            // argument is true.
            Assert.Empty(salesforce.getalldata("Account", condition, false).Rows);
            Assert.Equal(new[] { second }, Column(salesforce.getalldata("Account", condition, true), "Id"));

            DataTable retrieved = salesforce.retrievedata(new[] { "Name", "AccountNumber" }, "Account", new[] { first });
            Assert.Equal(new object[] { "Read " + mark, "Read " + mark + "-no" }, retrieved.Rows.Cast<DataRow>().Single().ItemArray);
        }

        [Fact]
        public void ReadsEveryBatch()
        {
            for (int i = 0; i < 501; i++)
                salesforce.createrecord(new[,] { { "Name", "Many " + mark } }, "Account");
            // 501 records exceed the org's batch of 500, so the count reaches 501 only if
            // getspecificdata follows the query locator for the last record.
            Assert.Equal(501, salesforce.getspecificdata(new[] { "Id" }, "Account", "Name = 'Many " + mark + "'", false).Rows.Count);
        }

        [Fact]
        public void UnknownTypeGivesNull()
        {
            // The org throws INVALID_TYPE for the unknown type; the test expects getalldata to
            // answer null instead.
            Assert.Null(salesforce.getalldata("Unknown", "", false));
        }

        [Fact]
        public void WritesRecords()
        {
            string id = Create("Write " + mark);
            Assert.Equal(id, salesforce.updaterecord(new[,] { { "Phone", "111" } }, id, "Account", ""));
            // With an empty Id, the record is found by the Where condition, and the reply is still
            // its Id.
            Assert.Equal(id, salesforce.updaterecord(new[,] { { "Website", "example.test" } }, "", "Account", "Where Name = 'Write " + mark + "'"));
            DataTable read = salesforce.getspecificdata(new[] { "Phone", "Website" }, "Account", "where Id = '" + id + "'", false);
            Assert.Equal(new object[] { "111", "example.test" }, read.Rows[0].ItemArray);

            string upserted = salesforce.upsertrecord("Account", "AccountNumber", new[,] { { "AccountNumber", "U-" + mark }, { "Name", "Upsert " + mark } });
            Assert.NotEqual(id, upserted);
            // The second upsert finds the record by AccountNumber, so it returns the same Id,
            // changes Phone and keeps the Name from the first upsert.
            Assert.Equal(upserted, salesforce.upsertrecord("Account", "AccountNumber", new[,] { { "AccountNumber", "U-" + mark }, { "Phone", "222" } }));
            read = salesforce.getspecificdata(new[] { "Id", "Name", "Phone" }, "Account", "AccountNumber = 'U-" + mark + "'", false);
            Assert.Equal(new object[] { upserted, "Upsert " + mark, "222" }, read.Rows.Cast<DataRow>().Single().ItemArray);
        }

        [Fact]
        public void WritesThatCantBeHadFail()
        {
            // The org has no record a0missing and no field Unknown, so both writes come back as
            // error results.
            Assert.StartsWith("FAIL", salesforce.updaterecord(new[,] { { "Phone", "1" } }, "a0missing", "Account", ""));
            Assert.StartsWith("FAIL", salesforce.createrecord(new[,] { { "Unknown", "1" } }, "Account"));
        }

        [Fact]
        public void DeletesUndeletesAndEmptiesTheRecycleBin()
        {
            string first = Create("Delete " + mark);
            string second = Create("Delete " + mark);
            Assert.Equal(first, salesforce.deleterecord("Account", new[] { first }, ""));
            // first is already in the recycle bin, so the condition with null Ids deletes only
            // second; deleting first again fails.
            Assert.Equal(second, salesforce.deleterecord("Account", null, "Name = 'Delete " + mark + "'"));
            Assert.StartsWith("FAIL", salesforce.deleterecord("Account", new[] { first }, ""));

            Assert.Equal(first, salesforce.undelete(new[] { first }));
            Assert.Equal(new[] { first }, Column(salesforce.getspecificdata(new[] { "Id" }, "Account", "Name = 'Delete " + mark + "'", false), "Id"));

            // After the undelete, first is no longer in the recycle bin, so emptying it fails.
            // second is removed for good, so even the query with true finds nothing.
            Assert.StartsWith("FAIL", salesforce.emptyRecycleBin(new[] { first }));
            Assert.Equal(second, salesforce.emptyRecycleBin(new[] { second }));
            Assert.Empty(salesforce.getspecificdata(new[] { "Id" }, "Account", "Id = '" + second + "'", true).Rows);
        }

        [Fact]
        public void TellsChangesSince()
        {
            string kept = Create("Change " + mark);
            string gone = Create("Change " + mark);
            salesforce.deleterecord("Account", new[] { gone }, "");

            string[] changes = Column(salesforce.getmodifications("Account", true, true, 0, 0, 5), "Information");
            Assert.Contains(changes, line => line.StartsWith(gone + " was deleted on "));
            Assert.Contains(kept + " was updated or created.", changes);
            // The deleted record is reported only as deleted, because the org leaves deleted
            // records out of its updated list.
            Assert.DoesNotContain(gone + " was updated or created.", changes);

            // No test here deletes a Contact, so the answer is a single line saying none were
            // deleted.
            Assert.StartsWith("No deleted Contact since ", Column(salesforce.getmodifications("Contact", true, false, 1, 0, 0), "Information").Single());
        }

        [Fact]
        public void Searches()
        {
            string account = Create("Acme" + mark + " Ltd");
            string contact = salesforce.createrecord(new[,] { { "FirstName", "Ann" }, { "LastName", "acme" + mark } }, "Contact");

            DataSet all = salesforce.search("ALL", "Acme" + mark, new[,] { { "Account", "Id,Name" }, { "Contact", "Id,LastName" } });
            // ALL searches every field. The text matches the account's Name as a substring and the
            // contact's lower-case LastName without case.
            Assert.Equal(new object[] { account, "Acme" + mark + " Ltd" }, all.Tables["Account"].Rows.Cast<DataRow>().Single().ItemArray);
            Assert.Equal(new[] { contact }, Column(all.Tables["Contact"], "Id"));

            DataSet byPhone = salesforce.search("PHONE", "Acme" + mark, new[,] { { "Account", "Id" } });
            // PHONE searches only fields whose name holds PHONE, and this account's Phone is
            // empty, so the Account table comes back with no rows.
            Assert.Empty(byPhone.Tables["Account"].Rows);
        }
    }
}
