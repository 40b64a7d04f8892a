/*
 * Keeps the program's data in the SQLite database named by the CurrentConnectionString setting:
 * imported XML files, the tree of items extracted from them, the value chosen for each item, which
 * items are selected, the source column names each file offers, and serialized reports. Each
 * database method opens and closes its own connection, and SQLite errors raised by its statements
 * are written to the console rather than thrown. AddFile and UpdateItems hand each file's XML to
 * ExtractItems workers on the thread pool through one shared ExtractItemParameters, poll a static
 * counter until those workers finish, then store the collected items with SetItems. Item IDs are
 * paths of indexes joined by QLDItems.delimiter below a file ID, so prefix LIKE patterns select
 * the descendants of a file or item. For charting, GetXValues produces the list of item IDs that
 * GetYValues then walks.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data;
using System.Xml;
using System.Threading;
using ZedGraph;
using ChartManager.Properties;

namespace ChartManager {
    internal static class DataContoller {
        /// <summary>
        /// Number of queued ExtractItems workers that have not finished. AddFile and UpdateItems
        /// set it to 0, add one for each successful QueueUserWorkItem, and poll until it is back to
        /// 0. Each worker subtracts one in its finally block, so a worker that fails on bad XML
        /// still releases the wait. Because it is static, every call that extracts items shares it.
        /// </summary>
        private static int extractItemThreadCount = 0;

        /// <summary>
        /// Work handed to the ExtractItems workers. fileIDs, fileNames and xmls are parallel
        /// queues: entry 0 of each list belongs to the same file, and each worker takes and removes
        /// the front entries while holding a lock on this object. items gathers the results of all
        /// workers, also added under that lock, and is written out once the workers are done.
        /// report supplies the axis settings that decide which value each item gets.
        /// </summary>
        private class ExtractItemParameters {
            internal Report report;
            internal List<int> fileIDs;
            internal List<string> fileNames;
            internal List<string> xmls;
            internal QLDItems items;

            public ExtractItemParameters() {
                report = null;
                fileIDs = new List<int>();
                fileNames = new List<string>();
                xmls = new List<string>();
                items = new QLDItems();
            }
        }

        #region FILES

        /// <summary>
        /// Creates the six tables when they are missing, so calling it on an existing database
        /// changes nothing. Items and Values are both keyed by the item ID string, which gives each
        /// item at most one value row. Selections holds only the IDs of selected items. Sources is
        /// keyed by file ID, column name and type, so repeated REPLACE statements don't add
        /// duplicates. The Values table name is quoted wherever it appears because VALUES is an SQL
        /// keyword. A failing statement is logged and the statements after it are skipped.
        /// </summary>
        internal static void CreateDatabase() {
            using(SQLiteConnection connection = new SQLiteConnection(Settings.Default.CurrentConnectionString)) {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();
                
                try {
                    // Create a reports table if it doesn't exist
                    command.CommandText = "CREATE TABLE IF NOT EXISTS Reports (ID INTEGER, Report TEXT, PRIMARY KEY (ID));";
                    command.ExecuteNonQuery();

                    // Create a file table if it doesn't exist
                    command.CommandText = "CREATE TABLE IF NOT EXISTS Files (ID INTEGER, Name TEXT, XML TEXT, PRIMARY KEY (ID));";
                    command.ExecuteNonQuery();

                    // Create an item table if it doesn't exist
                    command.CommandText = "CREATE TABLE IF NOT EXISTS Items (ID TEXT, Name TEXT, Type TEXT, Information TEXT, PRIMARY KEY (ID));";
                    command.ExecuteNonQuery();

                    // Create a value table if it doesn't exist
                    command.CommandText = "CREATE TABLE IF NOT EXISTS 'Values' (ItemID TEXT, Type TEXT, Value TEXT, PRIMARY KEY (ItemID));";
                    command.ExecuteNonQuery();

                    // Create an item selection table if it doesn't exist
                    command.CommandText = "CREATE TABLE IF NOT EXISTS Selections (ItemID TEXT, PRIMARY KEY (ItemID));";
                    command.ExecuteNonQuery();

                    // Create available values table if it doesn't exist
                    command.CommandText = "CREATE TABLE IF NOT EXISTS Sources (FileID INTEGER, Name TEXT, Type TEXT, PRIMARY KEY (FileID, Name, Type));";
                    command.ExecuteNonQuery();
                }

                catch(SQLiteException e) {
                    Console.WriteLine(e.Message);
                }

                connection.Close();
            }
        }

        /// <summary>
        /// Returns true when some Files row has exactly this name; SQLite's default text comparison
        /// is used, so case matters. A query error is logged and counts as not found.
        /// </summary>
        internal static bool IsFileInDatabase(string filename) {
            bool bFound = false;

            using(SQLiteConnection connection = new SQLiteConnection(Settings.Default.CurrentConnectionString)) {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();

                try {
                    command.CommandText = "SELECT ID FROM Files WHERE Name=$NAME;";
                    command.Parameters.AddWithValue("$NAME", filename);

                    if(command.ExecuteScalar() != null) {
                        bFound = true;
                    }
                }

                catch(SQLiteException e) {
                    Console.WriteLine(e.Message);
                }

                connection.Close();
            }

            return bFound;
        }

        /// <summary>
        /// Stores one XML file and extracts its items. The new file gets the highest existing ID
        /// plus one, or 0 when Files is empty: with IDs 0, 1 and 4 it gets 5. After the row is
        /// inserted, one ExtractItems worker is queued for the file while this thread records in
        /// Sources the column names the XML offers for each item type. The method then blocks until
        /// the worker has finished and writes the items with SetItems, so on return the Items and
        /// Values rows exist. Errors are logged, not thrown.
        /// </summary>
        internal static void AddFile(Report report, string filename, string xml) {
            using(SQLiteConnection connection = new SQLiteConnection(Settings.Default.CurrentConnectionString)) {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();

                try {
                    // IFNULL turns the NULL that MAX gives on an empty table into -1, which the
                    // next branch maps to ID 0.
                    command.CommandText = "SELECT IFNULL(MAX(ID),-1) FROM Files;";

                    int fileID = Convert.ToInt32(command.ExecuteScalar());

                    if(fileID < 0) {
                        fileID = 0;
                    }

                    else {
                        fileID++;
                    }

                    command.CommandText = "INSERT INTO Files VALUES ($ID, $NAME, $XML);";
                    command.Parameters.Add("$ID", DbType.Int32).Value = fileID;
                    command.Parameters.Add("$NAME", DbType.String).Value = filename;
                    command.Parameters.Add("$XML", DbType.String).Value = xml;
                    command.ExecuteNonQuery();

                    // The counter is reset before queuing, so the wait below counts only the
                    // worker started here.
                    extractItemThreadCount = 0;

                    ExtractItemParameters parameters = new ExtractItemParameters();
                    parameters.report = report;
                    parameters.fileIDs.Add(fileID);
                    parameters.fileNames.Add(filename);
                    parameters.xmls.Add(xml);

                    // The counter is raised only when the work item was queued. If queuing fails,
                    // the wait below ends at once and SetItems gets an empty collection.
                    if(ThreadPool.QueueUserWorkItem(new WaitCallback(ExtractItems), parameters)) {
                        Interlocked.Increment(ref extractItemThreadCount);
                    }

                    DataSet data = new DataSet();
                    // DataSet.ReadXml infers one table per repeated element name and links nested
                    // tables through generated key columns whose names end in "_Id".
                    data.ReadXml(XmlReader.Create(new StringReader(xml)));

                    SQLiteTransaction transaction = connection.BeginTransaction();

                    // For every item type, each column of the table with that type's name becomes
                    // a Sources row holding the file ID and the type name. These names are what
                    // GetValuesOfType later offers.
                    foreach(QLDItem.Types type in Enum.GetValues(typeof(QLDItem.Types))) {
                        foreach(DataColumn sourceColumn in data.Tables[type.ToString()].Columns) {
                            // Skips the generated relation key columns, which are not values in
                            // the file.
                            if(!sourceColumn.ColumnName.EndsWith("_Id")) {
                                command.CommandText = "REPLACE INTO Sources VALUES($FILEID, $SOURCE, $TYPE);";
                                command.Parameters.Clear();
                                // The ID is passed as text; the INTEGER column converts it back to
                                // a number when it is stored.
                                command.Parameters.AddWithValue("$FILEID", Convert.ToString(fileID));
                                command.Parameters.AddWithValue("$SOURCE", sourceColumn.ColumnName);
                                command.Parameters.AddWithValue("$TYPE", type.ToString());
                                command.ExecuteNonQuery();
                            }
                        }

                        // Compound values are read from a child element named after the report's
                        // peak type (see GetValueDetails), so that table's columns are also
                        // listed, under the type Compound. When the XML has no such table, nothing
                        // extra is added.
                        if(type == QLDItem.Types.Compound) {
                            if(data.Tables[report.DataCompoundPeakType.ToString()] != null) {
                                foreach(DataColumn sourceColumn in data.Tables[report.DataCompoundPeakType.ToString()].Columns) {
                                    if(!sourceColumn.ColumnName.EndsWith("_Id")) {
                                        command.CommandText = "REPLACE INTO Sources VALUES($FILEID, $SOURCE, $TYPE);";
                                        command.Parameters.Clear();
                                        command.Parameters.AddWithValue("$FILEID", Convert.ToString(fileID));
                                        command.Parameters.AddWithValue("$SOURCE", sourceColumn.ColumnName);
                                        command.Parameters.AddWithValue("$TYPE", type.ToString());
                                        command.ExecuteNonQuery();
                                    }
                                }
                            }
                        }
                    }

                    // The Sources rows are committed together. The Files row was inserted before
                    // the transaction began and is not part of it.
                    transaction.Commit();

                    // This polls until every queued worker has decremented the counter, which each
                    // does also when it can't read its file.
                    while(extractItemThreadCount > 0) {
                        Thread.Sleep(100);
                    }

                    // Runs only after the poll above, when the worker has added its items to
                    // parameters.items.
                    SetItems(parameters.items);
                }

                catch(SQLiteException e) {
                    Console.WriteLine(e.Message);
                }

                catch(XmlException e) {
                    Console.WriteLine(e.Message);
                }

                connection.Close();
            }
        }

        /// <summary>
        /// Deletes a file and everything derived from it. This covers its Files row, the items,
        /// values and selections whose ID is the file ID or begins with the file ID and the
        /// delimiter, and its Sources rows, all in one transaction that is rolled back on a SQLite
        /// error. An empty name returns false without opening the database. The result is true once
        /// the transaction commits and VACUUM runs, which also happens when no file had the name.
        /// </summary>
        internal static bool RemoveFile(string filename) {
            bool success = false;

            if(filename.Length > 0) {
                using(SQLiteConnection connection = new SQLiteConnection(Settings.Default.CurrentConnectionString)) {
                    connection.Open();

                    SQLiteCommand command = connection.CreateCommand();

                    SQLiteTransaction transaction = connection.BeginTransaction();

                    try {
                        command.CommandText = "SELECT ID FROM Files WHERE Name=$NAME;";
                        command.Parameters.AddWithValue("$NAME", filename);

                        // If the name is not found, ExecuteScalar returns null and the file ID is -1,
                        // which no row holds, so nothing is removed.
                        int fileID = Convert.ToInt32(command.ExecuteScalar() ?? -1);

                        command.CommandText = "DELETE FROM Files WHERE Name=$NAME;";
                        command.ExecuteNonQuery();

                        // The statements below carry their values in the text, so the $NAME
                        // parameter is dropped.
                        command.Parameters.Clear();

                        // The two patterns cover the file's dataset item, such as "3", and its
                        // descendants, "3" plus the delimiter plus anything. Putting the delimiter
                        // before % keeps file 3 from matching the IDs of file 30.
                        command.CommandText = "DELETE FROM Items WHERE ID LIKE '" + fileID.ToString() + new string(QLDItems.delimiter) + "%';";
                        command.ExecuteNonQuery();

                        command.CommandText = "DELETE FROM Items WHERE ID='" + fileID.ToString() + "';";
                        command.ExecuteNonQuery();

                        command.CommandText = "DELETE FROM 'Values' WHERE ItemID LIKE '" + fileID.ToString() + new string(QLDItems.delimiter) + "%';";
                        command.ExecuteNonQuery();

                        command.CommandText = "DELETE FROM 'Values' WHERE ItemID='" + fileID.ToString() + "';";
                        command.ExecuteNonQuery();

                        command.CommandText = "DELETE FROM Selections WHERE ItemID LIKE '" + fileID.ToString() + new string(QLDItems.delimiter) + "%';";
                        command.ExecuteNonQuery();

                        command.CommandText = "DELETE FROM Selections WHERE ItemID='" + fileID.ToString() + "';";
                        command.ExecuteNonQuery();

                        // The ID is compared as quoted text; the INTEGER affinity of FileID makes
                        // SQLite compare it as a number.
                        command.CommandText = "DELETE FROM Sources WHERE FileID='" + fileID + "';";
                        command.ExecuteNonQuery();

                        transaction.Commit();

                        // VACUUM runs after Commit because SQLite can't vacuum inside a
                        // transaction; it shrinks the database file after the deletes.
                        command.CommandText = "VACUUM;";
                        command.ExecuteNonQuery();

                        success = true;
                    }

                    catch(SQLiteException e) {
                        transaction.Rollback();

                        Console.WriteLine(e.Message);
                    }

                    connection.Close();
                }
            }

            return success;
        }

        #endregion

        #region ITEMS

        /// <summary>
        /// Reads every item that has a Values row, joining the two tables on the item ID, and adds
        /// each one to items under its ID. Rows with an empty ID or name are skipped. The stored
        /// Type column is not read; the type is taken from the depth of the ID instead.
        /// </summary>
        internal static void GetItems(ref QLDItems items) {
            using(SQLiteConnection connection = new SQLiteConnection(Settings.Default.CurrentConnectionString)) {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();

                try {
                    command.CommandText = "SELECT Items.ID, Items.Name, 'Values'.Type, Items.Information, 'Values'.Value FROM Items, 'Values' WHERE Items.ID='Values'.ItemID;";

                    using(SQLiteDataReader reader = command.ExecuteReader()) {
                        while(reader.Read()) {
                            string id = reader["ID"].ToString();
                            string name = reader["Name"].ToString();
                            string valueType = reader["Type"].ToString();
                            string information = reader["Information"].ToString();
                            string dataValue = reader["Value"].ToString();

                            if(id.Length > 0 && name.Length > 0) {
                                QLDItem item = new QLDItem();
                                item.ID = id;
                                item.Name = name;
                                // The number of parts minus one is cast to Types: "3" gives 0, and
                                // "3", delimiter, "0", delimiter, "2" gives 2. The cast relies on
                                // the Types values following the nesting depth that ExtractItems
                                // gives each level.
                                string[] depth = id.Split(QLDItems.delimiter);
                                item.Type = (QLDItem.Types)(depth.Length - 1);
                                item.AdditionalInformation = information;
                                item.ValueType = valueType;
                                item.DataValue = dataValue;

                                items.Add(item.ID, item);
                            }
                        }
                    }
                }
                catch(SQLiteException e) {
                    Console.WriteLine(e.Message);
                }

                connection.Close();
            }
        }

        /// <summary>
        /// Writes each item's Items row and Values row under its ID. REPLACE overwrites rows
        /// already stored under the same ID, so re-extracting a file updates its items in place.
        /// All writes share one transaction that is rolled back on a SQLite error.
        /// </summary>
        internal static void SetItems(QLDItems items) {
            using(SQLiteConnection connection = new SQLiteConnection(Settings.Default.CurrentConnectionString)) {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();

                SQLiteTransaction transaction = connection.BeginTransaction();

                try {
                    foreach(QLDItem item in items.Values) {
                        // The parameters are set before the text because both statements below use
                        // $ID and each takes the names it needs from the same set.
                        command.Parameters.Clear();
                        command.Parameters.AddWithValue("$ID", item.ID);
                        command.Parameters.AddWithValue("$NAME", item.Name);
                        command.Parameters.AddWithValue("$TYPE", item.Type.ToString());
                        command.Parameters.AddWithValue("$INFORMATION", item.AdditionalInformation);
                        command.Parameters.AddWithValue("$VALUETYPE", item.ValueType);
                        command.Parameters.AddWithValue("$VALUE", item.DataValue);

                        command.CommandText = "REPLACE INTO Items VALUES($ID, $NAME, $TYPE, $INFORMATION);";
                        command.ExecuteNonQuery();

                        command.CommandText = "REPLACE INTO 'Values' VALUES($ID, $VALUETYPE, $VALUE);";
                        command.ExecuteNonQuery();
                    }

                    transaction.Commit();
                }
                catch(SQLiteException e) {
                    transaction.Rollback();

                    Console.WriteLine(e.Message);
                }

                connection.Close();
            }
        }

        /// <summary>
        /// Re-extracts the items of every stored file with the given report, so each item's
        /// ValueType and DataValue follow that report's axis types and values. The items are then
        /// stored with SetItems. One ExtractItems worker is queued for each Files row, and the
        /// method waits for all of them.
        /// </summary>
        internal static void UpdateItems(Report report, QLDItems items) {
            using(SQLiteConnection connection = new SQLiteConnection(Settings.Default.CurrentConnectionString)) {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();

                try {
                    // Reset before queuing; the poll below waits for all workers queued in this
                    // call.
                    extractItemThreadCount = 0;

                    ExtractItemParameters parameters = new ExtractItemParameters();
                    parameters.report = report;
                    
                    command.CommandText = "SELECT ID, Name, XML FROM Files;";

                    using(SQLiteDataReader reader = command.ExecuteReader()) {
                        while(reader.Read()) {
                            int fileID = Convert.ToInt32(reader["ID"]);

                            // Workers queued for earlier rows take entries under the same lock.
                            lock(parameters) {
                                parameters.fileIDs.Add(fileID);
                                parameters.fileNames.Add(reader["Name"].ToString());

                                string xml = reader["XML"].ToString();
                                parameters.xmls.Add(xml);
                            }

                            // Each worker takes the front entries of the queues, which need not be
                            // the row that queued it. Every row is still queued once and taken
                            // once.
                            if(ThreadPool.QueueUserWorkItem(new WaitCallback(ExtractItems), parameters)) {
                                Interlocked.Increment(ref extractItemThreadCount);
                            }
                        }

                        // The wait runs while the reader is still open; SetItems then opens its
                        // own connection.
                        while(extractItemThreadCount > 0) {
                            Thread.Sleep(100);
                        }

                        SetItems(parameters.items);
                    }
                }
                catch(SQLiteException e) {
                    Console.WriteLine(e.Message);
                }

                connection.Close();
            }
        }

        private static void ExtractItems(object theParameters) {
            ExtractItemParameters parameters = theParameters as ExtractItemParameters;

            int fileID;
            string fileName;
            string xml;

            // Remove deletes the first matching entry, which for a value just read at index 0 is
            // that entry, so all three lists lose their front element together.
            lock(parameters) {
                fileID = parameters.fileIDs[0];
                parameters.fileIDs.Remove(fileID);

                fileName = parameters.fileNames[0];
                parameters.fileNames.Remove(fileName);

                xml = parameters.xmls[0];
                parameters.xmls.Remove(xml);
            }
            
            // The counter goes down whatever happens, and a file that can't be read is only
            // logged, so the caller's wait ends and the program goes on.
            try {
                using(XmlReader xmlReader = XmlReader.Create(new StringReader(xml))) {
                    // MoveToContent skips the XML declaration and any other leading nodes to reach
                    // the root element.
                    xmlReader.MoveToContent();

                    // Element names are the type names in upper case, such as DATASET for
                    // Types.Dataset.
                    xmlReader.ReadToDescendant(QLDItem.Types.Dataset.ToString().ToUpper());

                    // Dataset item
                    QLDItem datasetItem = new QLDItem();

                    datasetItem.ID = fileID.ToString();
                    datasetItem.Name = fileName;
                    datasetItem.Type = QLDItem.Types.Dataset;
                    // GetValueDetails reads a value only when Dataset is one of the report's axis
                    // types; the item is added either way.
                    GetValueDetails(xmlReader, parameters.report, datasetItem);

                    lock(parameters) {
                        parameters.items.Add(datasetItem.ID, datasetItem);
                    }

                    int groupIndex = 0;
                    int sampleIndex = 0;
                    int compoundIndex = 0;

                    // ReadToFollowing searches forward through the whole document, not just the
                    // children of the current element.
                    xmlReader.ReadToFollowing(QLDItem.Types.Group.ToString().ToUpper());

                    // Group items
                    do {
                        // When the element has no name attribute, the reader stays on the element,
                        // whose Value is empty. Such groups are skipped and take no index.
                        xmlReader.MoveToAttribute("name");

                        if(xmlReader.Value.Length > 0) {
                            QLDItem groupItem = new QLDItem();

                            groupItem.ID = datasetItem.ID + new string(QLDItems.delimiter) + groupIndex.ToString();
                            groupItem.Name = xmlReader.Value;
                            groupItem.Type = QLDItem.Types.Group;
                            GetValueDetails(xmlReader, parameters.report, groupItem);

                            lock(parameters) {
                                parameters.items.Add(groupItem.ID, groupItem);
                            }

                            // Only named groups advance the index, so the group IDs stay
                            // consecutive.
                            groupIndex++;

                            // Sample and compound indexes start again at 0 under each group.
                            sampleIndex = 0;
                            compoundIndex = 0;

                            // The reader goes back from the attribute to the element, so the
                            // search for samples starts from the group.
                            xmlReader.MoveToElement();
                            xmlReader.ReadToFollowing(QLDItem.Types.Sample.ToString().ToUpper());

                            // Sample items
                            do {
                                // Samples without a name attribute are skipped the same way and
                                // take no index.
                                xmlReader.MoveToAttribute("name");

                                if(xmlReader.Value.Length > 0) {
                                    QLDItem sampleItem = new QLDItem();

                                    sampleItem.ID = groupItem.ID + new string(QLDItems.delimiter) + sampleIndex.ToString();
                                    sampleItem.Name = xmlReader.Value;
                                    sampleItem.Type = QLDItem.Types.Sample;

                                    // The information joins the two attributes with a comma, so
                                    // type="Standard" and sampleid="12" give "Standard, 12".
                                    xmlReader.MoveToAttribute("type");
                                    string info = xmlReader.Value;
                                    xmlReader.MoveToAttribute("sampleid");
                                    info += ", " + xmlReader.Value;
                                    sampleItem.AdditionalInformation = info;

                                    GetValueDetails(xmlReader, parameters.report, sampleItem);

                                    lock(parameters) {
                                        parameters.items.Add(sampleItem.ID, sampleItem);
                                    }

                                    sampleIndex++;

                                    compoundIndex = 0;

                                    xmlReader.MoveToElement();

                                    // Compound items
                                    xmlReader.ReadToDescendant(QLDItem.Types.Compound.ToString().ToUpper());

                                    do {
                                        xmlReader.MoveToAttribute("name");

                                        if(xmlReader.Value.Length > 0) {
                                            QLDItem compoundItem = new QLDItem();

                                            compoundItem.ID = sampleItem.ID + new string(QLDItems.delimiter) + compoundIndex.ToString();
                                            compoundItem.Name = xmlReader.Value;
                                            compoundItem.Type = QLDItem.Types.Compound;
                                            GetValueDetails(xmlReader, parameters.report, compoundItem);

                                            lock(parameters) {
                                                parameters.items.Add(compoundItem.ID, compoundItem);
                                            }

                                            compoundIndex++;

                                            xmlReader.MoveToElement();
                                        }
                                    } while(xmlReader.ReadToNextSibling(QLDItem.Types.Compound.ToString().ToUpper()));
                                }
                            } while(xmlReader.ReadToNextSibling(QLDItem.Types.Sample.ToString().ToUpper()));
                        }
                    } while(xmlReader.ReadToNextSibling(QLDItem.Types.Group.ToString().ToUpper()));
                }
            }
            catch(XmlException e) {
                // A malformed document is logged. Items added before the error stay in
                // parameters.items and are stored by the caller.
                Console.WriteLine(e.Message);
            }
            finally {
                Interlocked.Decrement(ref extractItemThreadCount);
            }
        }

        /// <summary>
        /// Sets item.ValueType and item.DataValue when the item's type is the report's X or Y axis
        /// type. The attribute read is the one named by XAxisValue, or by YAxisValue when only the
        /// Y type matches; if both axes use the same type, the X value wins. For a compound, the
        /// attribute is read from its first descendant named after DataCompoundPeakType in upper
        /// case, not from the compound itself. When that element or attribute is missing, the item
        /// keeps the values it had.
        /// </summary>
        private static void GetValueDetails(XmlReader xmlReader, Report report, QLDItem item) {
            if(item.Type == report.XAxisType || item.Type == report.YAxisType) {
                string valueType = item.Type == report.XAxisType ? report.XAxisValue : report.YAxisValue;

                bool foundMatchingType = true;

                if(item.Type == QLDItem.Types.Compound) {
                    // MoveToElement returns from the name attribute the caller read, because
                    // ReadToDescendant has to start from the compound element.
                    xmlReader.MoveToElement();

                    foundMatchingType = xmlReader.ReadToDescendant(report.DataCompoundPeakType.ToString().ToUpper());
                }

                // MoveToAttribute returns false when the attribute is absent, and then nothing is
                // set.
                if(foundMatchingType && xmlReader.MoveToAttribute(valueType)) {
                    item.ValueType = valueType;
                    item.DataValue = xmlReader.Value;
                }

                if(foundMatchingType && item.Type == QLDItem.Types.Compound) {
                    xmlReader.MoveToElement();

                    // Step the reader past the remaining peak-type siblings, so it rests on the
                    // compound's end tag and the next compound is read, with or without a value.
                    while(xmlReader.ReadToNextSibling(report.DataCompoundPeakType.ToString().ToUpper())) { continue; }
                }
            }
        }

        /// <summary>
        /// Brings the Selections table in line with each item's Selected flag. Selected IDs are
        /// written with REPLACE, so an ID already stored is not duplicated, and unselected IDs are
        /// deleted. Everything runs in one transaction that is rolled back on a SQLite error.
        /// Stored IDs with no item in the collection keep their state.
        /// </summary>
        internal static void SetItemSelections(QLDItems items) {
            using(SQLiteConnection connection = new SQLiteConnection(Settings.Default.CurrentConnectionString)) {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();

                SQLiteTransaction transaction = connection.BeginTransaction();

                try {
                    foreach(QLDItem item in items.Values) {
                        command.Parameters.Clear();
                        command.Parameters.AddWithValue("$ID", item.ID);

                        if(item.Selected) {
                            command.CommandText = "REPLACE INTO Selections VALUES($ID);";
                            command.ExecuteNonQuery();
                        }
                        
                        else {
                            command.CommandText = "DELETE FROM Selections WHERE ItemID=$ID;";
                            command.ExecuteNonQuery();
                        }
                    }

                    transaction.Commit();
                }
                catch(SQLiteException e) {
                    transaction.Rollback();

                    Console.WriteLine(e.Message);
                }

                connection.Close();
            }
        }

        /// <summary>
        /// Does the same as SetItemSelections for a single item, in its own transaction.
        /// </summary>
        internal static void SetItemSelection(QLDItem item) {
            using(SQLiteConnection connection = new SQLiteConnection(Settings.Default.CurrentConnectionString)) {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();

                SQLiteTransaction transaction = connection.BeginTransaction();

                try {
                    command.Parameters.AddWithValue("$ID", item.ID);

                    if(item.Selected) {
                        command.CommandText = "REPLACE INTO Selections VALUES($ID);";
                        command.ExecuteNonQuery();
                    }
                    
                    else {
                        command.CommandText = "DELETE FROM Selections WHERE ItemID=$ID;";
                        command.ExecuteNonQuery();
                    }

                    transaction.Commit();
                }
                catch(SQLiteException e) {
                    transaction.Rollback();

                    Console.WriteLine(e.Message);
                }

                connection.Close();
            }
        }

        /// <summary>
        /// Sets Selected to true on each item whose ID is in Selections. It never sets a flag to
        /// false, so flags that are already set stay set. Stored IDs with no matching item in the
        /// collection are ignored.
        /// </summary>
        internal static void GetItemSelections(QLDItems items) {
            using(SQLiteConnection connection = new SQLiteConnection(Settings.Default.CurrentConnectionString)) {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();

                try {
                    command.CommandText = "SELECT ItemID FROM Selections;";

                    using(SQLiteDataReader reader = command.ExecuteReader()) {
                        while(reader.Read()) {
                            if(items.ContainsKey(reader["ItemID"].ToString())) {
                                QLDItem item = items[reader["ItemID"].ToString()];
                                if(item != null) {
                                    item.Selected = true;
                                }
                            }
                        }
                    }
                }
                catch(SQLiteException e) {
                    Console.WriteLine(e.Message);
                }

                connection.Close();
            }
        }

        #endregion

        #region GRAPH

        /// <summary>
        /// Collects the X axis of a chart. For each selected dataset item, it finds the selected
        /// items below it whose type is the report's X axis type and that have a Values row. Each
        /// one's ID and value are appended to itemIDs and xValues at the same position. The lists
        /// are appended to, not cleared, and GetYValues later uses itemIDs to find the Y values.
        /// </summary>
        internal static void GetXValues(Report report, ref List<string> itemIDs, ref List<string> xValues) {
            using(SQLiteConnection connection = new SQLiteConnection(Settings.Default.CurrentConnectionString)) {
                connection.Open();

                SQLiteCommand filesCommand = connection.CreateCommand();

                SQLiteCommand datasetCommand = connection.CreateCommand();

                try {
                    // Items.Type holds the type name that SetItems wrote, so the dataset type name
                    // compared here matches it.
                    filesCommand.CommandText = "SELECT Items.ID FROM Items, Selections WHERE Items.ID=Selections.ItemID AND Items.Type='" + QLDItem.Types.Dataset.ToString() + "';";

                    using(SQLiteDataReader filesReader = filesCommand.ExecuteReader()) {
                        while(filesReader.Read()) {
                            // A second command is used because filesReader keeps the first one
                            // busy on the same connection.
                            datasetCommand.CommandText = "SELECT Items.ID, 'Values'.Value FROM Items, 'Values', Selections " +
                                                              "WHERE Items.ID LIKE $PATTERN " +
                                                              "AND Items.ID='Values'.ItemID AND Items.ID=Selections.ItemID AND Items.Type=$TYPE;";
                            datasetCommand.Parameters.Clear();
                            // A pattern of "5" plus the delimiter plus % limits the search to the
                            // items of file 5.
                            datasetCommand.Parameters.AddWithValue("$PATTERN", filesReader["ID"].ToString() + new string(QLDItems.delimiter) + "%");
                            datasetCommand.Parameters.AddWithValue("$TYPE", report.XAxisType.ToString());

                            using(SQLiteDataReader datasetReader = datasetCommand.ExecuteReader()) {
                                while(datasetReader.Read()) {
                                    itemIDs.Add(datasetReader["ID"].ToString());
                                    xValues.Add(datasetReader["Value"].ToString());
                                }
                            }
                        }
                    }
                }
                catch(SQLiteException e) {
                    Console.WriteLine(e.Message);
                }

                connection.Close();
            }
        }

        /// <summary>
        /// Builds the points of one curve. For each ID in itemIDs, in order, it looks for a
        /// selected descendant whose name contains group and whose value type is the report's
        /// YAxisValue, and uses the first non-empty value found. The n-th ID gives the point at x =
        /// n, counting from 1. An ID without a value gives a point with y = double.MaxValue, the
        /// value ZedGraph uses to mark a missing point. A value that is not a number ends the loop,
        /// and the points added so far are kept.
        /// </summary>
        internal static void GetYValues(Report report, string group, List<string> itemIDs, ref PointPairList values) {
            using(SQLiteConnection connection = new SQLiteConnection(Settings.Default.CurrentConnectionString)) {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();

                try {
                    double xIndex = 1;
                    bool bError = false;
                    double lastValue = 0;
                    bool bFoundFirstValue = false;

                    foreach(string itemID in itemIDs) {
                        bool bFound = false;

                        command.CommandText = "SELECT 'Values'.Value FROM Items, 'Values', Selections " +
                                                   "WHERE Items.ID='Values'.ItemID AND Items.ID=Selections.ItemID " +
                                                   "AND Items.ID LIKE $PATTERN " +
                                                   "AND Items.Name LIKE $GROUP " +
                                                   "AND 'Values'.Type=$TYPE;";
                        command.Parameters.Clear();
                        command.Parameters.AddWithValue("$PATTERN", itemID + new string(QLDItems.delimiter) + "%");
                        // SQLite's LIKE ignores case for ASCII letters, so a group of "std" also
                        // matches names containing "STD". Any % or _ inside group acts as a
                        // wildcard.
                        command.Parameters.AddWithValue("$GROUP", "%" + group + "%");
                        command.Parameters.AddWithValue("$TYPE", report.YAxisValue);

                        using(SQLiteDataReader reader = command.ExecuteReader()) {
                            // The loop stops at the first usable value; rows with an empty value
                            // are passed over.
                            while(reader.Read() && !bFound) {
                                string val = reader["Value"].ToString();
                                
                                if(val.Length > 0) {
                                    try {
                                        // In relative mode the first value found is the baseline:
                                        // it is plotted as 0, and later points show their value
                                        // minus the baseline. Values 10, 12 and 9 give 0, 2 and
                                        // -1, since lastValue is not changed after the first
                                        // value.
                                        if(report.YAxisScale == Report.AxisScaleTypes.Relative) {
                                            if(bFoundFirstValue) {
                                                values.Add(xIndex, Convert.ToDouble(val) - lastValue);
                                            }

                                            else {
                                                values.Add(xIndex, lastValue);
                                                lastValue = Convert.ToDouble(val);
                                                bFoundFirstValue = true;
                                            }
                                        }

                                        else {
                                            values.Add(xIndex, Convert.ToDouble(val));
                                        }
                                        bFound = true;
                                    }

                                    catch(FormatException e) {
                                        Console.WriteLine(e.Message);
                                        bError = true;
                                        // The break leaves only the read loop; bError then ends
                                        // the loop over the IDs.
                                        break;
                                    }
                                }
                            }
                        }

                        if(bError) {
                            break;
                        }

                        else if(!bFound) {
                            values.Add(xIndex, double.MaxValue);
                        }

                        // The x position advances for every ID, found or not, so the point at x =
                        // n belongs to the n-th ID.
                        xIndex++;
                    }
                }
                catch(SQLiteException e) {
                    Console.WriteLine(e.Message);
                }

                connection.Close();
            }
        }

        /// <summary>
        /// Returns the distinct column names that AddFile recorded in Sources for the type, across
        /// all files. After an error it returns whatever was read before it, possibly an empty
        /// array.
        /// </summary>
        internal static string[] GetValuesOfType(QLDItem.Types type) {
            List<string> values = new List<string>();

            using(SQLiteConnection connection = new SQLiteConnection(Settings.Default.CurrentConnectionString)) {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();

                try {
                    command.CommandText = "SELECT DISTINCT Name FROM Sources WHERE Type='" + type.ToString() + "';";

                    using(SQLiteDataReader reader = command.ExecuteReader()) {
                        while(reader.Read()) {
                            values.Add(reader["Name"].ToString());
                        }
                    }
                }

                catch(SQLiteException e) {
                    Console.WriteLine(e.Message);
                }

                connection.Close();
            }

            return values.ToArray();
        }

        #endregion

        /// <summary>
        /// Replaces all stored reports with the given ones. Each report is serialized by ToXml and
        /// stored under its position in the enumeration, starting at 0. The delete and the inserts
        /// share one transaction, so a SQLite error rolls back to the previous set.
        /// </summary>
        internal static void SetReports(Reports reports) {
            using(SQLiteConnection connection = new SQLiteConnection(Settings.Default.CurrentConnectionString)) {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();

                SQLiteTransaction transaction = connection.BeginTransaction();

                try {
                    command.CommandText = "DELETE FROM Reports;";
                    command.ExecuteNonQuery();

                    int index = 0;

                    foreach(Report report in reports) {
                        command.CommandText = "INSERT INTO Reports VALUES ($ID, $REPORT);";
                        command.Parameters.Add("$ID", DbType.Int32).Value = index;
                        command.Parameters.Add("$REPORT", DbType.String).Value = report.ToXml();
                        command.ExecuteNonQuery();

                        index++;
                    }

                    transaction.Commit();
                }
                catch(SQLiteException e) {
                    transaction.Rollback();

                    Console.WriteLine(e.Message);
                }

                connection.Close();
            }
        }

        /// <summary>
        /// Adds each stored report, rebuilt by Report.FromXml, to reports; reports already in the
        /// collection stay.
        /// </summary>
        internal static void GetReports(ref Reports reports) {
            using(SQLiteConnection connection = new SQLiteConnection(Settings.Default.CurrentConnectionString)) {
                connection.Open();

                SQLiteCommand command = connection.CreateCommand();

                try {
                    command.CommandText = "SELECT Report FROM Reports;";

                    using(SQLiteDataReader reader = command.ExecuteReader()) {
                        while(reader.Read()) {
                            reports.Add(Report.FromXml(reader["Report"].ToString()));
                        }
                    }
                }
                catch(SQLiteException e) {
                    Console.WriteLine(e.Message);
                }

                connection.Close();
            }
        }
    }
}
