// Stand-in for salesforce.com's partner web service and its generated client (SForce.WSDL_CUST):
// salesforce.com can't be reached here. In-process, with only the types and members that
// salesforce.cs uses. It keeps one org in memory for the process, whose name, users and object
// types it reads from org.txt beside it, and answers SOQL queries and SOSL searches in the forms
// that salesforce.cs builds. A query answers in batches of BatchSize records; queryMore gives the next.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Services.Protocols;
using System.Xml;

namespace SForce.WSDL_CUST
{
    public class SessionHeader { public string sessionId; }

    public class LoginResult { public string serverUrl; public string sessionId; }

    public class GetServerTimestampResult { public DateTime timestamp; }

    public class GetUserInfoResult { public string userFullName; public string userEmail; public string userLanguage; public string organizationName; }

    public class sObject { public string type; public string Id; public XmlElement[] Any; }

    public class QueryResult { public int size; public sObject[] records; public bool done; public string queryLocator; }

    public class DescribeGlobalSObjectResult { public string name; }

    public class DescribeGlobalResult { public DescribeGlobalSObjectResult[] sobjects; }

    public enum fieldType { @string, id }

    public class Field { public string name; public fieldType type; }

    public class DescribeSObjectResult { public Field[] fields; }

    public class Error { public string message; }

    public class SaveResult { public bool success; public string id; public Error[] errors; }

    public class UpsertResult : SaveResult { }

    public class DeleteResult : SaveResult { }

    public class UndeleteResult : SaveResult { }

    public class EmptyRecycleBinResult : SaveResult { }

    public class DeletedRecord { public string id; public DateTime deletedDate; }

    public class GetDeletedResult { public DeletedRecord[] deletedRecords; }

    public class GetUpdatedResult { public string[] ids; }

    public class SearchRecord { public sObject record; }

    public class SearchResult { public SearchRecord[] searchRecords; }

    public class SforceService
    {
        class Record
        {
            public string Type;
            public Dictionary<string, string> Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public DateTime Modified;
            public DateTime? Deleted;
        }

        const StringComparison NoCase = StringComparison.OrdinalIgnoreCase;
        const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        /// <summary>
        /// Only select fields from a type with an optional where clause is understood, and Term
        /// takes only field = 'text' tests joined by and. salesforce.com's SOQL also takes other
        /// operators, or, ordering and limits, which this stub rejects as MALFORMED_QUERY.
        /// </summary>
        static readonly Regex Soql = new Regex(@"^\s*select\s+(.+?)\s+from\s+(\w+)(?:\s+where\s+(.*?))?\s*$", Options);
        static readonly Regex Term = new Regex(@"^\s*(\w+)\s*=\s*'((?:[^'\\]|\\.)*)'\s*(?:and\s+(.*))?$", Options);
        static readonly Regex Sosl = new Regex(@"^\s*find\s*\{(.*)\}\s*in\s+(\w+)\s+fields\s+returning\s+(.+)$", Options);
        static readonly Regex Returning = new Regex(@"(\w+)\s*\(([^)]*)\)");

        static string orgName;
        static readonly List<string[]> users = new List<string[]>();
        static readonly Dictionary<string, string[]> types = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        static readonly List<Record> records = new List<Record>();
        static int lastId;
        const int BatchSize = 500;
        static readonly Dictionary<string, sObject[]> cursors = new Dictionary<string, sObject[]>();

        /// <summary>
        /// Timeout is never read here, whereas on a SOAP client it bounds each call. Url is only
        /// handed back as the login's serverUrl, where salesforce.com answers with the server the
        /// session should use.
        /// </summary>
        public int Timeout;
        public string Url;
        /// <summary>
        /// SessionHeaderValue is never checked, so every call except getUserInfo works without a
        /// login. salesforce.com refuses calls without a valid session.
        /// </summary>
        public SessionHeader SessionHeaderValue;
        string[] user;

        static SforceService()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "org.txt");
            foreach (string[] parts in File.ReadAllLines(path).Select(line => line.Split('\t')))
            {
                if (parts[0] == "org")
                    orgName = parts[1];
                else if (parts[0] == "user")
                    users.Add(parts.Skip(1).ToArray());
                else if (parts[0] == "object")
                    types[parts[1]] = parts[2].Split(',');
            }
        }

        static SoapException Fault(string code, string text)
        {
            return new SoapException(code + ": " + text, SoapException.ClientFaultCode);
        }

        static string[] FieldsOf(string type)
        {
            string[] fields;
            if (type == null || !types.TryGetValue(type, out fields))
                throw Fault("INVALID_TYPE", "no object type " + type);
            return fields;
        }

        // The type's own spelling of each name given; an unknown one throws.
        static string[] Select(string type, IEnumerable<string> names)
        {
            string[] fields = FieldsOf(type);
            return names.Select(name => fields.FirstOrDefault(f => f.Equals(name.Trim(), NoCase))
                ?? throw Fault("INVALID_FIELD", "no field " + name.Trim() + " in " + type)).ToArray();
        }

        static string Value(Record record, string field)
        {
            string value;
            return record.Values.TryGetValue(field, out value) ? value : "";
        }

        static sObject ToSObject(Record record, string[] fields)
        {
            XmlDocument doc = new XmlDocument();
            return new sObject
            {
                type = record.Type,
                Id = record.Values["Id"],
                Any = fields.Select(field =>
                {
                    XmlElement element = doc.CreateElement(field);
                    element.InnerText = Value(record, field);
                    return element;
                }).ToArray()
            };
        }

        static Record Find(string id, bool inRecycleBin)
        {
            return records.FirstOrDefault(r => r.Values["Id"] == id && (r.Deleted != null) == inRecycleBin)
                ?? throw Fault("INVALID_ID", "no record with Id " + id + (inRecycleBin ? " in the recycle bin" : ""));
        }

        // Writes the fields that the sObject names into the record, and files a new record with a new Id.
        static Record Save(Record record, sObject values)
        {
            string[] fields = Select(record.Type, values.Any.Select(element => element.LocalName));
            for (int i = 0; i < fields.Length; i++)
            {
                if (fields[i] != "Id")
                    record.Values[fields[i]] = values.Any[i].InnerText;
            }
            record.Modified = DateTime.UtcNow;
            if (!records.Contains(record))
            {
                // Every object type gets an Id made of a0 and thirteen counting digits, 15
                // characters in all. salesforce.com's Ids instead begin with a prefix of the
                // object type and come back 18 characters long from the API.
                record.Values["Id"] = "a0" + (++lastId).ToString("D13");
                records.Add(record);
            }
            return record;
        }

        // One result per item: its record's Id, or the error that the work threw.
        static T[] Each<T, TItem>(TItem[] items, Func<TItem, Record> work) where T : SaveResult, new()
        {
            return items.Select(item =>
            {
                try
                {
                    return new T { success = true, id = work(item).Values["Id"] };
                }
                catch (SoapException ex)
                {
                    return new T { errors = new[] { new Error { message = ex.Message } } };
                }
            }).ToArray();
        }

        QueryResult Query(string soql, bool withRecycleBin)
        {
            Match match = Soql.Match(soql);
            if (!match.Success)
                throw Fault("MALFORMED_QUERY", soql);
            string type = match.Groups[2].Value;
            string[] fields = Select(type, match.Groups[1].Value.Split(','));
            IEnumerable<Record> found = records.Where(r => r.Type.Equals(type, NoCase) && (withRecycleBin || r.Deleted == null));
            string terms = match.Groups[3].Success ? match.Groups[3].Value : null;
            while (terms != null)
            {
                Match term = Term.Match(terms);
                if (!term.Success)
                    throw Fault("MALFORMED_QUERY", soql);
                string field = Select(type, new[] { term.Groups[1].Value })[0];
                string value = Regex.Replace(term.Groups[2].Value, @"\\(.)", "$1");
                found = found.Where(r => Value(r, field).Equals(value, NoCase));
                terms = term.Groups[3].Success ? term.Groups[3].Value : null;
            }
            return Batch(found.Select(r => ToSObject(r, fields)).ToArray(), 0);
        }

        // The batch of the result that starts at start; its locator names the rest, if any.
        static QueryResult Batch(sObject[] result, int start)
        {
            QueryResult batch = new QueryResult { size = result.Length, records = result.Skip(start).Take(BatchSize).ToArray(), done = start + BatchSize >= result.Length };
            if (!batch.done)
            {
                batch.queryLocator = Guid.NewGuid().ToString("N") + "-" + (start + BatchSize);
                cursors[batch.queryLocator] = result;
            }
            return batch;
        }

        public LoginResult login(string username, string password)
        {
            user = users.FirstOrDefault(u => u[0].Equals(username, NoCase) && u[1] == password)
                ?? throw Fault("INVALID_LOGIN", "the user name or the password is wrong");
            return new LoginResult { serverUrl = Url, sessionId = Guid.NewGuid().ToString("N") };
        }

        public GetServerTimestampResult getServerTimestamp()
        {
            return new GetServerTimestampResult { timestamp = DateTime.UtcNow };
        }

        public GetUserInfoResult getUserInfo()
        {
            return new GetUserInfoResult { userFullName = user[2], userEmail = user[3], userLanguage = user[4], organizationName = orgName };
        }

        public QueryResult query(string queryString)
        {
            return Query(queryString, false);
        }

        public QueryResult queryAll(string queryString)
        {
            return Query(queryString, true);
        }

        public QueryResult queryMore(string queryLocator)
        {
            sObject[] result;
            if (queryLocator == null || !cursors.TryGetValue(queryLocator, out result))
                throw Fault("INVALID_QUERY_LOCATOR", "no query " + queryLocator);
            cursors.Remove(queryLocator);
            return Batch(result, int.Parse(queryLocator.Substring(queryLocator.IndexOf('-') + 1)));
        }

        public DescribeGlobalResult describeGlobal()
        {
            return new DescribeGlobalResult { sobjects = types.Keys.Select(type => new DescribeGlobalSObjectResult { name = type }).ToArray() };
        }

        public DescribeSObjectResult[] describeSObjects(string[] sObjectType)
        {
            // Fields are typed only as id or string here, whereas salesforce.com reports each
            // field's own type, such as phone, url or reference.
            return sObjectType.Select(type => new DescribeSObjectResult
            {
                fields = FieldsOf(type).Select(f => new Field { name = f, type = f == "Id" ? fieldType.id : fieldType.@string }).ToArray()
            }).ToArray();
        }

        public sObject[] retrieve(string fieldList, string sObjectType, string[] ids)
        {
            string[] fields = Select(sObjectType, fieldList.Split(','));
            return records.Where(r => r.Deleted == null && r.Type.Equals(sObjectType, NoCase) && ids.Contains(r.Values["Id"]))
                .Select(r => ToSObject(r, fields)).ToArray();
        }

        public SaveResult[] create(sObject[] sObjects)
        {
            return Each<SaveResult, sObject>(sObjects, values => Save(new Record { Type = values.type }, values));
        }

        public SaveResult[] update(sObject[] sObjects)
        {
            return Each<SaveResult, sObject>(sObjects, values => Save(Find(values.Id, false), values));
        }

        public UpsertResult[] upsert(string externalIDFieldName, sObject[] sObjects)
        {
            return Each<UpsertResult, sObject>(sObjects, values =>
            {
                string field = Select(values.type, new[] { externalIDFieldName })[0];
                XmlElement key = values.Any.FirstOrDefault(element => element.LocalName.Equals(field, NoCase))
                    ?? throw Fault("MISSING_ARGUMENT", "no value for " + field);
                // Here the first matching record is updated, and the key may be any field the type
                // has. salesforce.com takes only Id or a field marked as an external Id, and fails
                // when several records match.
                Record found = records.FirstOrDefault(r => r.Deleted == null && r.Type.Equals(values.type, NoCase) && Value(r, field).Equals(key.InnerText, NoCase));
                return Save(found ?? new Record { Type = values.type }, values);
            });
        }

        public DeleteResult[] delete(string[] ids)
        {
            return Each<DeleteResult, string>(ids, id =>
            {
                Record record = Find(id, false);
                record.Deleted = DateTime.UtcNow;
                return record;
            });
        }

        public UndeleteResult[] undelete(string[] ids)
        {
            return Each<UndeleteResult, string>(ids, id =>
            {
                Record record = Find(id, true);
                record.Deleted = null;
                return record;
            });
        }

        public EmptyRecycleBinResult[] emptyRecycleBin(string[] ids)
        {
            return Each<EmptyRecycleBinResult, string>(ids, id =>
            {
                Record record = Find(id, true);
                records.Remove(record);
                return record;
            });
        }

        public GetDeletedResult getDeleted(string sObjectType, DateTime startDate, DateTime endDate)
        {
            FieldsOf(sObjectType);
            DeletedRecord[] found = records.Where(r => r.Type.Equals(sObjectType, NoCase) && r.Deleted >= startDate && r.Deleted <= endDate)
                .Select(r => new DeletedRecord { id = r.Values["Id"], deletedDate = r.Deleted.Value }).ToArray();
            return new GetDeletedResult { deletedRecords = found.Length > 0 ? found : null };
        }

        public GetUpdatedResult getUpdated(string sObjectType, DateTime startDate, DateTime endDate)
        {
            FieldsOf(sObjectType);
            string[] found = records.Where(r => r.Type.Equals(sObjectType, NoCase) && r.Deleted == null && r.Modified >= startDate && r.Modified <= endDate)
                .Select(r => r.Values["Id"]).ToArray();
            return new GetUpdatedResult { ids = found.Length > 0 ? found : null };
        }

        // The records of the types named whose fields of the group (ALL: every field; else the
        // fields whose name holds the group's word) hold the text.
        public SearchResult search(string searchString)
        {
            Match match = Sosl.Match(searchString);
            if (!match.Success)
                throw Fault("MALFORMED_SEARCH", searchString);
            string text = match.Groups[1].Value;
            string group = match.Groups[2].Value;
            List<SearchRecord> found = new List<SearchRecord>();
            foreach (Match returning in Returning.Matches(match.Groups[3].Value))
            {
                string type = returning.Groups[1].Value;
                string[] fields = Select(type, returning.Groups[2].Value.Split(','));
                // The group is matched only against field names, so PHONE searches fields whose
                // name holds PHONE, and the text is a plain substring. salesforce.com picks fields
                // by their type for groups like PHONE or EMAIL and reads the text with its own
                // operators and wildcards.
                string[] searched = FieldsOf(type).Where(f => group.Equals("ALL", NoCase) || f.IndexOf(group, NoCase) >= 0).ToArray();
                found.AddRange(records.Where(r => r.Deleted == null && r.Type.Equals(type, NoCase) && searched.Any(f => Value(r, f).IndexOf(text, NoCase) >= 0))
                    .Select(r => new SearchRecord { record = ToSObject(r, fields) }));
            }
            return new SearchResult { searchRecords = found.ToArray() };
        }
    }
}
