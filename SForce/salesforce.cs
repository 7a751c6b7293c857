using System;
using System.Linq;
using System.Data;
using System.Text.RegularExpressions;
using SForce.WSDL_CUST;
using System.Xml;
using System.Web.Services;
using System.Windows.Forms;

namespace SForce
{
    /// <summary>
    /// This class has all methods to interact with salesforce.com webserivce.
    /// Wherever possible we have avoided returning system defined objects from the methods. 
    /// The rationale of this approach is that the later versions of WSDL may have different 
    /// return structure. This will be cumbersome to change if the class returns the system defined object.
    /// </summary>
    public class salesforce
    {
        #region VARIABLES

        #region private variables

        /// <summary>
        /// Shared by every method and replaced on each login, which also points it at the session's
        /// server.
        /// </summary>
        static SforceService binding = null;

        static LoginResult loginResult = null;

        static string un = "";

        static string pw = "";

        /// <summary>
        /// Server time from the last timestamp call; getmodifications measures its time windows
        /// back from this value.
        /// </summary>
        static DateTime serverTime;

        static string error = "";

        /// <summary>
        /// Becomes true only after the session header is set; while false, each public method logs
        /// in again first.
        /// </summary>
        static bool loggedIn = false;

        /// <summary>
        /// Set only when login fails with a SOAP fault; the public login then returns the trimmed
        /// fault text.
        /// </summary>
        static bool invalidunORpw = false;

        static bool enabledAPI = true;

        static GetUserInfoResult userInfo = null;

        /// <summary>
        /// One table shared by most methods: each call disposes the table the previous call
        /// returned and builds a new one.
        /// </summary>
        static DataTable dtresult;

        #endregion
        #endregion

        #region Methods

        #region private methods
        /// <summary>
        /// This method is used to get value of any field based on its field name and all of the fields hold by a record
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="fields"></param>
        /// <returns></returns>
        static string getFieldValue(string fieldName, System.Xml.XmlElement[] fields)
        {
            try
            {
                string xmlStr = "";
                // A null field array gives an empty result, the same value as a missing or empty
                // field.
                if (fields != null)
                {
                    for (int i = 0; i < fields.Length; i++)
                    {
                        // Names match without regard to case, and if several elements match, the
                        // last one wins.
                        if (fields[i].LocalName.ToLower().Equals(fieldName.ToLower()))
                        {
                            xmlStr = fields[i].InnerText;
                        }
                    }
                }
                return xmlStr;
            }
            catch (Exception ex)
            {
                HandleException(ex, "getFieldValue");
                return "";
            }
        }

        /// <summary>
        /// This method stores the credentials and logs in to salesforce.com webservice
        /// </summary>
        /// <param name="username">The user name</param>
        /// <param name="password">The password</param>
        /// <returns>"connected" on success, else the error message</returns>
        public static string login(string username, string password)
        {
            try
            {
                // Credentials are kept so that any later method can log in again by itself when
                // loggedIn is false.
                un = username;
                pw = password;
                // Reset so that an error text from an earlier attempt is not returned for this
                // one.
                invalidunORpw = false;
                enabledAPI = true;
                if (login()) return "connected";
                // error is only meaningful after a SOAP fault; any other failure gives the fixed
                // text below.
                if (invalidunORpw)
                {
                    return error;
                }
                return "Failed To Connect";
            }
            catch (Exception ex)
            {
                HandleException(ex, "login");
                // This path returns the full exception text, stack trace included, rather than
                // only the message.
                return ex.ToString();
            }
        }

        /// <summary>
        /// This method is used to login to salesforce.com webservice
        /// Note: the login method should be invoked before invoking almost all the method of this class
        /// All the methods will logged in automatically if they are called befor calling this 
        /// method
        /// </summary>
        /// <returns></returns>
        static bool login()
        {
            try
            {
                // Null credentials fail without a server call; empty strings still go to the
                // server.
                if (un == null)
                {
                    return false;
                }

                if (pw == null)
                {
                    return false;
                }
                // Cleared first so that a failed attempt leaves the class logged out and the next
                // call retries.
                loggedIn = false;
                binding = new SforceService();
                // The timeout is in milliseconds, so each call may wait up to one minute.
                binding.Timeout = 60000;
                loginResult = binding.login(un, pw);
                // Login answers with the server for this session; later calls must go there, not
                // to the login endpoint.
                binding.Url = loginResult.serverUrl;

                // Every later call carries this session id in its SOAP header.
                binding.SessionHeaderValue = new SessionHeader();
                binding.SessionHeaderValue.sessionId = loginResult.sessionId;
                // Set before the two calls below, which check loggedIn and would call login again,
                // endlessly, if it were still false.
                loggedIn = true;

                // Fills serverTime and userInfo; if either fails, it is logged but the login still
                // counts as successful.
                getServerTimestamp();
                getUserInfo();
                return true;
            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                invalidunORpw = true;
                // Only the text after the first colon is kept, so a fault "CODE: Bad login"
                // becomes " Bad login", leading space included.
                if (ex.Message.Contains(':'))
                {
                    error = ex.Message.Substring(ex.Message.IndexOf(':') + 1);
                }
                else error = ex.Message;
                HandleException(ex, "login");
                return false;
            }
            catch (Exception ex1)
            {
                // Non-SOAP failures leave invalidunORpw false, so the public login returns "Failed
                // To Connect".
                HandleException(ex1, "login");
                return false;
            }

        }


        /// <summary>
        /// This method is used to get Original Server TimeStamp when you take test data from server
        /// It should uually be called at the beginning of the test script.
        /// All other functions at called later on have 'updated time stamp' therefore this function is not required
        /// </summary>
        /// <returns></returns>
        public static string getServerTimestamp()
        {
            try
            {
                if (!loggedIn)
                {
                    // An empty result means that either the login or the timestamp call failed.
                    if (!login())
                        return "";
                }
                GetServerTimestampResult sTime = binding.getServerTimestamp();
                // Stored for getmodifications; if the call throws, the earlier value stays.
                serverTime = sTime.timestamp;
                return serverTime.ToString();
            }
            catch (Exception ex)
            {
                HandleException(ex, "getServerTimestamp");
                return "";
            }
        }


        /// <summary>
        /// This method is not in general use
        /// </summary>
        /// <returns></returns>
        public static DataTable getUserInfo()
        {
            try
            {
                if (!loggedIn)
                {
                    if (!login())
                        return null;
                }
                userInfo = binding.getUserInfo();
                // Replaces the shared table, so any table returned by an earlier call is disposed
                // here.
                if (dtresult != null)
                    dtresult.Dispose();
                dtresult = new DataTable();
                DataColumn[] dc = new DataColumn[] { new DataColumn("FullName"), new DataColumn("Email"), new DataColumn("Language"), new DataColumn("OrganizationName") };
                dtresult.Columns.AddRange(dc);
                DataRow newRow = dtresult.NewRow();
                // A null value in the user info throws here, and the method then returns null.
                newRow["FullName"] = userInfo.userFullName.ToString();
                newRow["Email"] = userInfo.userEmail.ToString();
                newRow["Language"] = userInfo.userLanguage.ToString();
                newRow["OrganizationName"] = userInfo.organizationName.ToString();
                dtresult.Rows.Add(newRow);
                return dtresult;
            }
            catch (Exception ex)
            {
                HandleException(ex, "getUserInfo");
                return null;
            }
        }

        /// <summary>
        /// This method is used to get data from salesforce based on the salesforce. query language 
        /// </summary>
        /// <param name="query"> The SQL string has to be a valid string as per the available salesforce.com query language syntax</param>
        /// <param name="isdelete">true if you want to extract deleted items as well.</param>
        /// <returns></returns>
        public static DataTable getdata(string query, bool isdelete)
        {
            try
            {
                if (!loggedIn)
                {
                    if (!login())
                        return null;
                }
                if (dtresult != null) dtresult.Dispose();
                dtresult = new DataTable();
                // Columns come from the select list, trimmed: "SELECT Id, Name FROM Account" gives
                // columns "Id" and "Name". The lazy match stops at the first "from" that has
                // whitespace on both sides.
                foreach (string field in Regex.Match(query, @"^\s*select\s+(.+?)\s+from\s", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups[1].Value.Split(','))
                    dtresult.Columns.Add(field.Trim());
                QueryResult qr = null;
                // queryAll also returns deleted and archived records; query returns live records
                // only.
                if (isdelete)
                {
                    qr = binding.queryAll(query);
                }
                else
                {
                    qr = binding.query(query);
                }
                // With no matches, the table keeps its columns and has no rows.
                if (qr.size > 0)
                {
                    bool done = false;
                    while (!done)
                    {
                        for (int n = 0; n < qr.records.Length; n++)
                        {
                            DataRow newrow = dtresult.NewRow();
                            sObject namerecord = qr.records[n];
                            for (int i = 0; i < dtresult.Columns.Count; i++)
                            {
                                // Each cell is looked up by the column's name, so a column is
                                // filled only when its select-list text equals the returned
                                // element name, ignoring case.
                                newrow[i] = getFieldValue(dtresult.Columns[i].ColumnName, namerecord.Any);
                            }
                            dtresult.Rows.Add(newrow);
                        }
                        // The server returns results in batches; queryMore fetches the next batch
                        // until done is set.
                        done = qr.done;
                        if (!done)
                            qr = binding.queryMore(qr.queryLocator);
                    }
                }
                return dtresult;
            }
            catch (Exception ex)
            {
                HandleException(ex, "getdata");
                return null;
            }

        }



        /// <summary>
        /// This method is used to get all data from an object. This method can be slow running in case you have large number of records in object.
        /// Use query language method in case you want to extract data based on some filter
        /// </summary>
        /// <param name="entity"> Object whose data you want</param>
        /// <param name="deleteditems">true if you want to extract deleted items as well.</param>
        /// <returns></returns>
        public static DataTable getalldata(string entity, string condition, bool deleteditems)
        {
            try
            {
                if (!loggedIn)
                {
                    if (!login())
                        return null;
                }
                // A leading "where" is stripped, so "  WHERE Name='a'" and "Name='a'" give the
                // same query. The condition must not be null; pass "" for no filter.
                condition = Regex.Replace(condition, @"^\s*where\b", "", RegexOptions.IgnoreCase);
                // getallfields does not log in by itself, so it must come after the login check.
                // It joins names with " , ", and getdata trims each name after splitting.
                string qstr = "SELECT " + getallfields(entity, false) + " From " + entity;
                qstr += (condition != "") ? " WHERE " + condition : "";
                return getdata(qstr, deleteditems);
            }
            catch (Exception ex)
            {
                HandleException(ex, "getalldata");
                return null;
            }
        }
        /// <summary>
        /// This method is used to get particular fields EOF an object. This method can be slow running in case you have large number of records in object.
        /// Use query language method in case you want to extract data based on some filter
        /// </summary>
        /// <param name="fields"> Fields you want to get from the objec</param>
        /// <param name="entity"> Object t0 get data from</param>
        /// <param name="deleteditems">true if you want to extract deleted items as well.</param>
        /// <returns></returns>
        public static DataTable getspecificdata(string[] fields, string entity, string condition, bool deleteditems)
        {
            try
            {
                if (!loggedIn)
                {
                    if (!login())
                        return null;
                }

                if (dtresult != null) dtresult.Dispose();
                dtresult = new DataTable();

                // The fields are joined with commas in the order given, so the select list matches
                // the columns.
                string dt_fields = "";
                foreach (string field in fields)
                {
                    if (dt_fields != "")
                    {
                        dt_fields = dt_fields + "," + field;
                    }
                    else
                    {
                        dt_fields = field;
                    }
                    DataColumn dc = new DataColumn(field);
                    dtresult.Columns.Add(dc);
                }
                condition = Regex.Replace(condition, @"^\s*where\b", "", RegexOptions.IgnoreCase);
                string qstr = "SELECT " + dt_fields + " From " + entity;
                qstr += (condition != "") ? " WHERE " + condition : "";
                // getdata disposes this table and builds its own from the select list, so the
                // result's columns come from that list.
                return getdata(qstr, deleteditems);
            }
            catch (Exception ex)
            {
                HandleException(ex, "getspecificdata");
                return null;
            }

        }

        /// <summary>
        /// This method is use to get all the objects which are defined in salesforce.com webservice.
        /// </summary>
        /// <returns></returns>
        public static DataTable getallobjects()
        {
            try
            {
                if (!loggedIn)
                {
                    if (!login())
                        return null;
                }
                // Uses a local table, so the shared table is left alone; null is returned when
                // describeGlobal gives no objects.
                DataTable dt = null;
                DescribeGlobalResult describeGlobalResult = binding.describeGlobal();
                if (describeGlobalResult != null)
                {
                    DescribeGlobalSObjectResult[] dt_entities = describeGlobalResult.sobjects;
                    if (dt_entities != null)
                    {
                        dt = new DataTable();
                        DataColumn[] dc = new DataColumn[] { new DataColumn("Entities") };
                        dt.Columns.Add(dc[0]);
                        for (int n = 0; n < dt_entities.Length; n++)
                        {
                            DataRow newrow = dt.NewRow();
                            newrow["Entities"] = dt_entities[n].name.ToString();
                            dt.Rows.Add(newrow);
                        }

                    }
                }
                return dt;
            }
            catch (Exception ex)
            {
                HandleException(ex, "getallobjects");
                return null;
            }
        }
        /// <summary>
        /// This method is to get all fields defined by an object. 
        /// Provide an option to extract only ID field of the object
        /// </summary>
        /// <param name="entity">The object Name</param>
        /// <param name="onlyId">false if you want all data field of an object else true</param>
        /// <returns></returns>
        public static string getallfields(string entity, bool onlyId)
        {
            try
            {
                // Disposes whatever table the previous call returned, including tables that
                // updaterecord and deleterecord read later.
                if (dtresult != null) dtresult.Dispose();
                dtresult = new DataTable();

                string fields = "";

                // There is no login check here: a login must already have set binding, or the call
                // throws and the result is empty.
                DescribeSObjectResult[] describeSObjectResults = binding.describeSObjects(new String[]{entity});

                 for (int i = 0; i < describeSObjectResults.Length; i++)
                 {
                     DescribeSObjectResult description = describeSObjectResults[i];

                    Field[] fieldsFound = description.fields;
                    if (fieldsFound != null)
                    {
                        for (int j = 0; j < fieldsFound.Length; j++)
                        {
                            Field fd = fieldsFound[j];
                            if (fields != "")
                            {
                                // Names are joined with " , "; callers that split on commas must
                                // trim each name.
                                fields = fields + " , " + fieldsFound[j].name;
                            }
                            else
                            {
                                fields = fieldsFound[j].name;
                            }
                            string fieldName = fd.name;
                            fieldType type = fd.type;
                            if (onlyId)
                            {
                                // With onlyId, the name of the first field of type id is returned
                                // as soon as it is reached. If no such field exists, the full list
                                // is returned.
                                if (type == fieldType.id) return fieldName;
                            }

                            DataColumn dc = new DataColumn(fieldName);
                            dtresult.Columns.Add(dc);

                        }
                    }
                }
                return fields;
            }
            catch (Exception ex)
            {
                HandleException(ex, "getallfields");
                return "";
            }
        }

        /// <summary>
        /// This method returns the xml element as required by sales force webservice
        /// This xml element can be created for groupable attributes as off now
        /// it will be ignored for any other attribute values.
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="nodeValue"></param>
        /// <returns></returns>
        static System.Xml.XmlElement GetNewXmlElement(string Name, string nodeValue)
        {
            // Each element gets its own throwaway document; the elements are only handed to the
            // service, never appended to that document.
            System.Xml.XmlDocument dummyXmlDoc = new System.Xml.XmlDocument();
            System.Xml.XmlElement nameNode = dummyXmlDoc.CreateElement(Name);
            nameNode.InnerText = nodeValue;
            return nameNode;
        }

        /// <summary>
        /// This method is used to retrieve specific fields for an object based on the object ids
        /// </summary>
        /// <param name="field"></param>
        /// <param name="entity"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static DataTable retrievedata(string[] field, string entity, string[] ids)
        {
            try
            {
                if (!loggedIn)
                {
                    if (!login())
                        return null;
                }
                if (dtresult != null) dtresult.Dispose();
                dtresult = new DataTable();

                string dt_fields = "";
                for (int i = 0; i < field.Length; i++)
                {
                    DataColumn dc = new DataColumn(field[i].ToString());
                    if (dt_fields != "")
                    {
                        dt_fields = dt_fields + "," + field[i].ToString();
                    }
                    else
                    {
                        dt_fields = field[i].ToString();
                    }
                    dtresult.Columns.Add(dc);
                }

                // retrieve takes the field names as one comma-separated string and the ids as an
                // array.
                sObject[] sObjects = binding.retrieve(dt_fields, entity, ids);
                if (sObjects != null)
                {
                    foreach (sObject sobj in sObjects)
                    {
                        DataRow newrow = dtresult.NewRow();
                        for (int i = 0; i < dtresult.Columns.Count; i++)
                        {
                            // Values are matched to columns by name, as in getdata, so field names
                            // must match the returned element names.
                            newrow[i] = getFieldValue(dtresult.Columns[i].ColumnName, sobj.Any);
                        }
                        dtresult.Rows.Add(newrow);
                    }
                }
                return dtresult;
            }
            catch (Exception ex)
            {
                HandleException(ex, "retrievedata");
                return null;
            }
        }

        /// <summary>
        /// This method is used to create the record in salesforce. Id of the created record is returned on success
        /// </summary>
        /// <param name="fields">The object field name and its value</param>
        /// <param name="objectname">Name of the object where record has to be created</param>
        /// <returns>Returns the ID of created record on success else error message string</returns>
        public static string createrecord(string[,] fields, string objectname)
        {
            string createdid = "";
            try
            {
                if (!loggedIn)
                {
                    // Returns empty when login fails, whereas errors during the call return text
                    // starting with FAIL.
                    if (!login())
                        return "";
                }
                // One record is sent per call.
                sObject[] newRecords = new sObject[1];
                for (int i = 0; i < newRecords.Length; i++)
                {
                    sObject newRecord = new sObject();
                    // For a string[n,2] array, Length is 2n and Rank is 2, so size is n; for
                    // example, 3 rows give 6 / 2 = 3. This holds only when the second dimension is
                    // exactly 2.
                    int size = fields.Length / fields.Rank;
                    XmlElement[] nameNodes = new XmlElement[size];
                    for (int k = 0; k < size; k++)
                    {
                        // Column 0 holds the field name and column 1 its value; every value is
                        // sent as text.
                        nameNodes[k] = GetNewXmlElement(fields[k, 0].ToString(), fields[k, 1].ToString());
                    }
                    newRecord.Any = nameNodes;
                    newRecord.type = objectname;
                    newRecords[i] = newRecord;
                }
                // Results come back in request order, one per record.
                SaveResult[] saveResults = binding.create(newRecords);
                for (int i = 0; i < saveResults.Length; i++)
                {
                    if (saveResults[i].success)
                    {
                        // The result lists ids separated by commas; a failed record appears as
                        // "FAIL" followed by its first error message.
                        if (createdid == "")
                        {
                            createdid = saveResults[i].id.ToString();
                        }
                        else
                        {
                            createdid = createdid + "," + saveResults[i].id.ToString();
                        }
                    }
                    else
                    {
                        if (createdid == "")
                        {
                            createdid = "FAIL" + saveResults[i].errors[0].message.ToString();
                        }
                        else
                        {
                            createdid = createdid + ",FAIL" + saveResults[i].errors[0].message.ToString();
                        }

                    }
                }
                return createdid;
            }
            catch (Exception ex)
            {
                HandleException(ex, "createrecord");
                return "FAIL" + ex.Message;
            }

        }

        /// <summary>
        /// This method is used to update the existing record
        /// </summary>
        /// <param name="fields">Fields and their valus which is to be updated</param>
        /// <param name="id">Id of the record to be updated</param>
        /// <param name="entity">Object where record has to be updated</param>
        /// <param name="condition">To provide the update condition for that object</param>
        /// <returns>Returns The ID of the updated records</returns>
        public static string updaterecord(string[,] fields, string id, string entity, string condition)
        {
            string name = "";
            string updatedid = "";
            try
            {
                if (!loggedIn)
                {
                    if (!login())
                        return "";
                }
                sObject[] updateRecords = null;
                DataTable dt = null;
                // A non-empty id takes precedence, and the condition is used only when id is
                // empty; with neither, nothing is sent.
                if (id != "")
                {
                    updateRecords = new sObject[1];
                }
                else if (condition != "")
                {
                    // name is the object's id field, which getspecificdata then selects for every
                    // record matching the condition.
                    name = getallfields(entity, true);
                    condition = Regex.Replace(condition, @"^\s*where\b", "", RegexOptions.IgnoreCase);
                    dt = getspecificdata(new string[] { name }, entity, condition, false);
                    // One update record is built per matching row.
                    if (dt != null)
                        updateRecords = new sObject[dt.Rows.Count];
                }
                else
                {
                    return "";
                }

                for (int i = 0; i < updateRecords.Length; i++)
                {
                    sObject updateRecord = new sObject();
                    // Same n-by-2 layout as in createrecord: size is the number of rows.
                    int size = fields.Length / fields.Rank;
                    XmlElement[] nameNodes = new XmlElement[size];
                    for (int k = 0; k < size; k++)
                    {
                        nameNodes[k] = GetNewXmlElement(fields[k, 0].ToString(), fields[k, 1].ToString());
                    }
                    updateRecord.type = entity;
                    updateRecord.Any = nameNodes;
                    // In the condition branch, ids are read from dtresult, which is the very table
                    // getspecificdata returned, because getdata stores its result there.
                    if (id != "") updateRecord.Id = id;
                    else updateRecord.Id = dtresult.Rows[i][name].ToString();
                    updateRecords[i] = updateRecord;
                }
                // Every record gets the same field values; only the Id differs.
                SaveResult[] saveResults = binding.update(updateRecords);
                for (int i = 0; i < saveResults.Length; i++)
                {
                    if (saveResults[i].success)
                    {
                        if (updatedid == "")
                        {
                            updatedid = saveResults[i].id.ToString();
                        }
                        else
                        {
                            updatedid = updatedid + "," + saveResults[i].id.ToString();
                        }
                    }
                    else
                    {
                        if (updatedid == "")
                        {
                            updatedid = "FAIL" + saveResults[i].errors[0].message.ToString();
                        }
                        else
                        {
                            updatedid = updatedid + ",FAIL" + saveResults[i].errors[0].message.ToString();
                        }

                    }
                }
                return updatedid;
            }
            catch (Exception ex)
            {
                HandleException(ex, "updaterecord");
                return "FAIL" + ex.Message;
            }
        }
        /// <summary>
        /// This method is to delete a record from salesforce
        /// </summary>
        /// <param name="entity">Object where record has to be deleted</param>
        /// <param name="id">Id of the record to be deleted</param>
        /// <param name="condition">To provide the delete condition for that object</param>
        /// <returns></returns>
        public static string deleterecord(string entity, string[] id, string condition)
        {
            string name = "";
            string updatedid = "";
            try
            {
                if (!loggedIn)
                {
                    if (!login())
                        return "";
                }
                string[] ids = null;
                DataTable dt = null;
                // A non-null id array takes precedence over the condition; getspecificdata strips
                // any leading "where" from the condition.
                if (id != null)
                {
                    ids = id;
                }
                else if (condition != "")
                {
                    name = getallfields(entity, true);
                    dt = getspecificdata(new string[] { name }, entity, condition, false);
                    if (dt != null)
                    {
                        ids = new string[dt.Rows.Count];
                        for (int i = 0; i < dt.Rows.Count; i++)
                            ids[i] = dt.Rows[i][name].ToString();
                    }
                }
                else
                {
                    return "";
                }



                // The result string has the same format as in createrecord: ids, or FAIL plus a
                // message, separated by commas.
                DeleteResult[] saveResults = binding.delete(ids);
                for (int i = 0; i < saveResults.Length; i++)
                {
                    if (saveResults[i].success)
                    {
                        if (updatedid == "")
                        {
                            updatedid = saveResults[i].id.ToString();
                        }
                        else
                        {
                            updatedid = updatedid + "," + saveResults[i].id.ToString();
                        }
                    }
                    else
                    {
                        if (updatedid == "")
                        {
                            updatedid = "FAIL" + saveResults[i].errors[0].message.ToString();
                        }
                        else
                        {
                            updatedid = updatedid + ",FAIL" + saveResults[i].errors[0].message.ToString();
                        }

                    }
                }
                return updatedid;
            }
            catch (Exception ex)
            {
                HandleException(ex, "deleterecord");
                return "FAIL" + ex.Message;
            }
        }

        
        /// <summary>
        /// This method is used to create/update a record based on external field. It is also known as UpSert in webservices
        /// If there is no record with specified external field value, record will be created
        /// else record will be updated.
        /// </summary>
        /// <param name="objectname">The name of the object</param>
        /// <param name="externalid">The field which is considered as external id for that object. External Id can only be string</param>
        /// <param name="fields">The values of the fields which is to be upserted</param>
        /// <returns></returns>
        public static string upsertrecord(string objectname, string externalid, string[,] fields)
        {
            string updatedid = "";
            try
            {
                if (!loggedIn)
                {
                    if (!login())
                    {
                        return "";
                    }
                }
                // One record is sent per call, built from the same n-by-2 field layout as in
                // createrecord.
                sObject[] upsertRecords = new sObject[1];
                for (int i = 0; i < upsertRecords.Length; i++)
                {
                    sObject upsertRecord = new sObject();
                    int size = fields.Length / fields.Rank;
                    XmlElement[] nameNodes = new XmlElement[size];
                    for (int k = 0; k < size; k++)
                    {
                        nameNodes[k] = GetNewXmlElement(fields[k, 0].ToString(), fields[k, 1].ToString());
                    }
                    upsertRecord.Any = nameNodes;
                    upsertRecord.type = objectname;
                    upsertRecords[i] = upsertRecord;
                }
                // externalid names the field the server matches on: a match updates that record,
                // and no match creates one.
                UpsertResult[] upsertResults = binding.upsert(externalid, upsertRecords);
                for (int i = 0; i < upsertResults.Length; i++)
                {
                    if (upsertResults[i].success)
                    {
                        if (updatedid == "")
                        {
                            updatedid = upsertResults[i].id.ToString();
                        }
                        else
                        {
                            updatedid = updatedid + "," + upsertResults[i].id.ToString();
                        }
                    }
                    else
                    {
                        if (updatedid == "")
                        {
                            updatedid = "FAIL" + upsertResults[i].errors[0].message.ToString();
                        }
                        else
                        {
                            updatedid = updatedid + ",FAIL" + upsertResults[i].errors[0].message.ToString();
                        }

                    }
                }
                return updatedid;
            }
            catch (Exception ex)
            {
                HandleException(ex, "upsertrecord");
                return "FAIL" + ex.Message;
            }

        }

        /// <summary>
        /// This method is used to undelete a record from recycle bin
        /// </summary>
        /// <param name="ids">Ids of the record which is to be undeleted</param>
        /// <returns></returns>
        public static string undelete(string[] ids)
        {
            string undeletedids = "";
            try
            {
                if (!loggedIn)
                {
                    if (!login())
                        return "";
                }
                // The results are reported in the same comma-separated format as in createrecord.
                UndeleteResult[] undeleteresults = binding.undelete(ids);
                for (int i = 0; i < undeleteresults.Length; i++)
                {
                    if (undeleteresults[i].success)
                    {
                        if (undeletedids == "")
                        {
                            undeletedids = undeleteresults[i].id.ToString();
                        }
                        else
                        {
                            undeletedids = undeletedids + "," + undeleteresults[i].id.ToString();
                        }
                    }
                    else
                    {
                        if (undeletedids == "")
                        {
                            undeletedids = "FAIL" + undeleteresults[i].errors[0].message.ToString();
                        }
                        else
                        {
                            undeletedids = undeletedids + ",FAIL" + undeleteresults[i].errors[0].message.ToString();
                        }

                    }
                }
                return undeletedids;
            }
            catch (Exception ex)
            {
                HandleException(ex, "undelete");
                return "FAIL" + ex.Message;
            }

        }

        /// <summary>
        /// This method is used to get which objects are to be deleted and inserted (or updated) from last inquiry timestamp
        /// </summary>
        /// <param name="objectname">Name of the object</param>
        /// <param name="delete">true if to get the deleted records from last inquiry</param>
        /// <param name="update">true if to get the updated records from last inquiry</param>
        /// <param name="days">Number of days from last inquiry</param>
        /// <param name="hours">Number of hours from last inquiry</param>
        /// <param name="minutes">Number of minutes from last inquiry</param>
        /// <returns></returns>
        public static DataTable getmodifications(string objectname, bool delete, bool update, int days, int hours, int minutes)
        {
            try
            {
                if (!loggedIn)
                {
                    if (!login())
                        return null;
                }
                if (dtresult != null) dtresult.Dispose();
                dtresult = new DataTable();
                DataColumn dc = new DataColumn("Information");
                dtresult.Columns.Add(dc);
                // Refreshes serverTime; if this fails, the earlier value is used, which is the
                // default DateTime if no timestamp was ever read.
                getServerTimestamp();
                if (delete)
                {
                    // The window ends at server time and starts the given span before it: days 1,
                    // hours 2, minutes 30 covers the last 26 hours 30 minutes.
                    GetDeletedResult getdeletedresults = binding.getDeleted(objectname, serverTime.Subtract(new TimeSpan(days, hours, minutes, 0, 0)), serverTime);
                    if (getdeletedresults.deletedRecords != null)
                    {
                        for (int i = 0; i < getdeletedresults.deletedRecords.Length; i++)
                        {
                            DataRow newrow = dtresult.NewRow();
                            newrow[0] = getdeletedresults.deletedRecords[i].id + " was deleted on " + getdeletedresults.deletedRecords[i].deletedDate.ToString();
                            dtresult.Rows.Add(newrow);
                        }
                    }
                    else
                    {
                        DataRow newrow = dtresult.NewRow();
                        newrow[0] = "No deleted " + objectname + " since " + serverTime.Subtract(new TimeSpan(days, hours, minutes, 0, 0));
                        dtresult.Rows.Add(newrow);
                    }
                    // Refreshed so the update window below ends at the newer server time; its
                    // start moves forward by the same amount.
                    serverTime = binding.getServerTimestamp().timestamp;
                }
                if (update)
                {
                    GetUpdatedResult getupdatedresults = binding.getUpdated(objectname, serverTime.Subtract(new TimeSpan(days, hours, minutes, 0, 0)), serverTime);
                    if (getupdatedresults.ids != null)
                    {
                        for (int i = 0; i < getupdatedresults.ids.Length; i++)
                        {
                            DataRow newrow = dtresult.NewRow();
                            newrow[0] = getupdatedresults.ids[i] + " was updated or created.";
                            dtresult.Rows.Add(newrow);
                        }
                    }
                    else
                    {
                        DataRow newrow = dtresult.NewRow();
                        newrow[0] = "No updates to " + objectname + " since " + serverTime.Subtract(new TimeSpan(days, hours, minutes, 0, 0));
                        dtresult.Rows.Add(newrow);
                    }
                    // serverTime is left at the latest timestamp for later calls.
                    serverTime = binding.getServerTimestamp().timestamp;
                }
                return dtresult;
            }
            catch (Exception ex)
            {
                HandleException(ex, "getmodifications");
                return null;
            }
        }

        /// <summary>
        /// This is used to permanently delete of the existing object
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static string emptyRecycleBin(string[] ids)
        {
            string emptyRecyclebinids = "";
            try
            {
                if (!loggedIn)
                {
                    if (!login())
                        return "";
                }
                // The results are reported in the same comma-separated format as in createrecord.
                EmptyRecycleBinResult[] emptyrecyclebinresults = binding.emptyRecycleBin(ids);
                for (int i = 0; i < emptyrecyclebinresults.Length; i++)
                {
                    if (emptyrecyclebinresults[i].success)
                    {
                        if (emptyRecyclebinids == "")
                        {
                            emptyRecyclebinids = emptyrecyclebinresults[i].id.ToString();
                        }
                        else
                        {
                            emptyRecyclebinids = emptyRecyclebinids + "," + emptyrecyclebinresults[i].id.ToString();
                        }
                    }
                    else
                    {
                        if (emptyRecyclebinids == "")
                        {
                            emptyRecyclebinids = "FAIL" + emptyrecyclebinresults[i].errors[0].message.ToString();
                        }
                        else
                        {
                            emptyRecyclebinids = emptyRecyclebinids + ",FAIL" + emptyrecyclebinresults[i].errors[0].message.ToString();
                        }

                    }
                }
                return emptyRecyclebinids;
            }
            catch (Exception ex)
            {
                HandleException(ex, "emptyrecyclebin");
                return "FAIL" + ex.Message;
            }

        }


        /// <summary>
        /// This method is provided to enable search on salesforce 
        /// It returns a dataset where one datatable is provided for each object's fields sent in 
        /// We have developed this library so as to restrict usage of return type objects specific to a given webservice. In case if the webservice changes in 
        /// future then the calling progarm may not required any change and this library can handle the same.
        /// </summary>
        /// <param name="searchfield"></param>
        /// <param name="searchvalue"></param>
        /// <param name="entity_withfields"></param>
        /// <returns></returns>
        public static DataSet search(string searchfield, string searchvalue, string[,] entity_withfields)
        {
            try
            {
                if (!loggedIn)
                {
                    if (!login())
                        return null;
                }
                SearchResult searchresults = null;
                DataSet searchedDS = new DataSet();
                // For searchvalue "acme", searchfield "ALL" and rows {"Account","Id,Name"},
                // {"Contact","Id"}, this builds "find {acme} in ALL fields returning
                // Account(Id,Name), Contact(Id)".
                string search = "find {" + searchvalue + "} in " + searchfield + " fields returning ";

                // As in createrecord, this counts rows only when the second dimension is 2.
                int count = entity_withfields.Length / entity_withfields.Rank;
                for (int i = 0; i < count; i++)
                {
                    if (i == count - 1)
                    {
                        search = search + entity_withfields[i, 0].ToString() + "(" + entity_withfields[i, 1].ToString() + ")";
                    }
                    else
                    {
                        search = search + entity_withfields[i, 0].ToString() + "(" + entity_withfields[i, 1].ToString() + "), ";

                    }
                }
                searchresults = binding.search(search);
                SearchRecord[] searchRecords = searchresults.searchRecords;

                // This local array hides the shared field, so search does not dispose the shared
                // table.
                DataTable[] dtresult = new DataTable[count];
                for (int n = 0; n < count; n++)
                {
                    // Field names are split on commas without trimming, so "Id, Name" yields a
                    // column " Name" that never matches a field; list fields without spaces.
                    dtresult[n] = PrepareDataTable(entity_withfields[n, 0].ToString(), entity_withfields[n, 1].ToString().Split(','));
                }
                if (searchRecords != null)
                {
                    for (int i = 0; i < searchRecords.Length; i++)
                    {
                        for (int j = 0; j < dtresult.Length; j++)
                        {
                            // A record goes to the table whose name equals its type, ignoring
                            // case; each entity should appear once, because a DataSet rejects two
                            // tables with the same name.
                            if (searchRecords[i].record.type.ToLower().Equals(dtresult[j].TableName.ToLower()))
                            {
                                sObject namerecord = searchRecords[i].record;
                                DataRow dr = dtresult[j].NewRow();
                                foreach (DataColumn dc in dtresult[j].Columns)
                                {
                                    dr[dc] = getFieldValue(dc.ToString(), namerecord.Any);
                                }
                                dtresult[j].Rows.Add(dr);
                            }
                        }
                    }
                    // Tables are added only when records were found; otherwise an empty DataSet is
                    // returned.
                    foreach (DataTable dt in dtresult)
                        searchedDS.Tables.Add(dt);
                }
                return searchedDS;
            }
            catch (Exception ex)
            {
                HandleException(ex, "search");
                return null;
            }
        }

        static DataTable PrepareDataTable(string tablename, string[] columns)
        {
            // The table name is the entity name, which search uses to route records by type.
            DataTable dta = new DataTable(tablename);
            foreach (string str in columns)
            {
                DataColumn dc = new DataColumn(str);
                dta.Columns.Add(dc);
            }
            return dta;
        }

        static void HandleException(Exception ex, string ErrorLocation)
        {
            // One log file per day, named from the day, abbreviated month and two-digit year in
            // the current culture.
            string curDate = DateTime.Now.ToString("ddMMMyy");
            // Logs are written to the folder of the running executable.
            string path = Application.StartupPath;
             
            string ErrorMessage = ex.Message + " " + ErrorLocation;
            
            PelriVo.WriteErrorLog(path, "Error_log_" + curDate, "MESSAGE :: " + ErrorMessage + " STACKTRACE :: " + ex.StackTrace.ToString() + " on " + DateTime.Now.ToString());
        }

        #endregion
        #endregion
    }
}
