/*
 * Holds one document template's fields and loads, lists, saves and deletes templates through a
 * DocumentQueries object bound to the connection in ConnInnUtils. It also keeps scheduler rules
 * for a template in step with a list of DocumentScheduleMapping entries.
 * saveDocumentScheduleDetails reads the stored schedule rows and sends each mapping to
 * UpdateExistingSchedule or CreateNewSchedule, which write rules, per-property schedules,
 * function/source links and attachment links. DeleteScheduleDetails then clears stored rules that
 * no longer appear in the list. innClientID and docID must be set, by a constructor, a load or a
 * save, before the query and scheduling methods that read them. Client and user ids for scheduler
 * calls come from SessionData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using Microsoft.ApplicationBlocks.Data;
using System.Xml.Serialization;

namespace zenraLix.innUtilsV2
{
    /// <summary>
    /// Document template
    /// </summary>
    public class DocumentClass : innUtilBase, System.ICloneable
    {
        /// <summary>
        /// Replaced by a new DocumentQueries on each call that uses it, so it always works on the
        /// current ConnInnUtils; only the last instance is kept.
        /// </summary>
        private DocumentQueries docQuries;
        /// <summary>
        /// The string fields start empty, so their properties return "" rather than null before a
        /// document is loaded.
        /// </summary>
        private string docName = string.Empty;
        private string docDesc = string.Empty;
        private string docContent = string.Empty;
        /// <summary>
        /// Collects the rule ids made by CreateNewSchedule, each followed by a comma, for example
        /// "12,15,". DeleteScheduleDetails declares a local of the same name that hides this field.
        /// </summary>
        private string strRuleId = string.Empty;
        private int docID;
        /// <summary>
        /// Set by EntityType or by fillDocumentClass from the entityID column, and sent by
        /// getFuntionList to filter functions.
        /// </summary>
        private int entityTypeID;
        private int docStatus;
        private int userUpdate;
        /// <summary>
        /// fillDocumentClass never assigns this field, so it stays null until DocEntityName is set.
        /// </summary>
        private string docEntityName;
        /// <summary>
        /// Must be assigned before any load or list call, since getDocumentByID and getDocumentList
        /// pass it to DocumentQueries.
        /// </summary>
        private int innClientID;
        private string emailSubject = string.Empty;
        /// <summary>
        /// Replaced with the second table of the getDocumentByID result each time a document is
        /// loaded.
        /// </summary>
        private DataTable dtAssociatedProperty;
        private DataTable dtAssociatedFunctions;
        /// <summary>
        /// Filled only by the scheduling overload of getDocumentByID, as the sixth result table;
        /// the other overload leaves it as it was.
        /// </summary>
        private DataTable dtSchedulableFunctions;
        private DataTable dtAssociateSources;
        /// <summary>
        /// Keeps the comma-separated property ids passed to the last saveDocument call.
        /// </summary>
        private string strGridPropertyIds = string.Empty;
        /// <summary>
        /// Loaded from the defaultTemplate column, with a database null read as false.
        /// </summary>
        private bool isDefault;
        private DataTable dtAssociatedResStatus;

        /// <summary>
        /// Email subject
        /// </summary>
        public string EmailSubject
        {
            set
            {
                this.emailSubject = value;
            }
            get
            {
                return this.emailSubject;
            }
        }

        /// <summary>
        /// Associated Function
        /// </summary>
        public DataTable AssociatedFunctions
        {
            set
            {
                this.dtAssociatedFunctions = value;
            }
            get
            {
                return this.dtAssociatedFunctions;
            }
        }

        /// <summary>
        /// SchedulableFunctions
        /// </summary>
        public DataTable SchedulableFunctions
        {
            set
            {
                this.dtSchedulableFunctions = value;
            }
            get
            {
                return this.dtSchedulableFunctions;
            }
        }

        /// <summary>
        /// Associated Properties
        /// </summary>
        public DataTable AssociatedProperty
        {
            set
            {
                this.dtAssociatedProperty = value;
            }
            get
            {
                return this.dtAssociatedProperty;
            }
        }

        /// <summary>
        /// Client id
        /// </summary>
        public int InnClientID
        {
            set
            {
                this.innClientID = value;
            }
            get
            {
                return this.innClientID;
            }
        }

        /// <summary>
        /// Document entity name
        /// </summary>
        public string DocEntityName
        {
            set
            {
                this.docEntityName = value;
            }
            get
            {
                return this.docEntityName;
            }
        }

        /// <summary>
        /// User Update
        /// </summary>
        public int UserUpdate
        {
            set
            {
                this.userUpdate = value;
            }
            get
            {
                return this.userUpdate;
            }
        }

        /// <summary>
        /// Document status
        /// </summary>
        public int DocumentStatus
        {
            set
            {
                this.docStatus = value;
            }
            get
            {
                return this.docStatus;
            }
        }

        /// <summary>
        /// Entity type
        /// </summary>
        public int EntityType
        {
            set
            {
                this.entityTypeID = value;
            }
            get
            {
                return this.entityTypeID;
            }
        }

        /// <summary>
        /// Document id
        /// </summary>
        public int DocumentID
        {
            set
            {
                this.docID = value;
            }
            get
            {
                return this.docID;
            }
        }

        /// <summary>
        /// Document name
        /// </summary>
        public string DocumentName
        {
            set
            {
                this.docName = value;
            }
            get
            {
                return this.docName;
            }
        }

        /// <summary>
        /// Document description
        /// </summary>
        public string DocumentDescription
        {
            set
            {
                this.docDesc = value;
            }
            get
            {
                return this.docDesc;
            }
        }

        /// <summary>
        /// Document content
        /// </summary>
        public string DocumentContent
        {
            set
            {
                this.docContent = value;
            }
            get
            {
                return this.docContent;
            }
        }

        /// <summary>
        /// GetSources
        /// </summary>
        public DataTable AssociateSources
        {
            set
            {
                this.dtAssociateSources = value;
            }
            get
            {
                return this.dtAssociateSources;
            }
        }

        /// <summary>
        /// IsDefault Template
        /// </summary>
        public bool IsDefault
        {
            set
            {
                this.isDefault = value;
            }
            get
            {
                return this.isDefault;
            }
        }

        /// <summary>
        /// Reservation Status
        /// </summary>
        public DataTable AssociatedResStatus
        {
            set
            {
                this.dtAssociatedResStatus = value;
            }
            get
            {
                return this.dtAssociatedResStatus;
            }
        }


        /// <summary>
        /// DEfault Constructor
        /// </summary>
        public DocumentClass()
        {
        }

        /// <summary>
        /// Parameterized Constructor
        /// </summary>
        public DocumentClass(SqlConnection sqlConnection)
        {
            // Sets only the connection; innClientID stays 0 until InnClientID is assigned.
            this.ConnInnUtils = sqlConnection;
        }

        /// <summary>
        /// Parameterized Constructor
        /// </summary>
        public DocumentClass(int pDocumentID, SqlConnection sqlConnection, int pClientID)
        {
            this.ConnInnUtils = sqlConnection;
            // The client id is stored before the load because getDocumentByID passes innClientID
            // to the query.
            this.innClientID = pClientID;
            getDocumentByID(pDocumentID);
        }

        /// <summary>
        /// Parameterized Constructor
        /// </summary>
        public DocumentClass(int pDocumentID, SqlConnection sqlConnection, int pClientID, bool IsEnabledscheduling)
        {
            this.ConnInnUtils = sqlConnection;
            this.innClientID = pClientID;
            // Uses the scheduling overload, which also fills SchedulableFunctions.
            getDocumentByID(pDocumentID, IsEnabledscheduling);
        }

        /// <summary>
        /// Document template for scheduling
        /// </summary>
        public void getDocumentByID(int pDocID, bool IsEnabledscheduling)
        {
            // A document id of -1 skips the query, so every field keeps its current value.
            if (pDocID != -1)
            {
                docQuries = new DocumentQueries(this.ConnInnUtils);
                // The query is expected to return at least six tables in a fixed order: details,
                // properties, functions, sources, reservation statuses and schedulable functions.
                DataSet ds = docQuries.getDocumentByID(pDocID, innClientID, IsEnabledscheduling);
                // Only the first row of the details table is read; an empty table throws before
                // any associated table is assigned.
                fillDocumentClass(ds.Tables[0]);
                this.dtAssociatedProperty = ds.Tables[1];
                this.dtAssociatedFunctions = ds.Tables[2];
                this.dtAssociateSources = ds.Tables[3];
                this.dtAssociatedResStatus = ds.Tables[4];
                // The sixth table is read only here; with fewer tables this indexer throws.
                this.dtSchedulableFunctions = ds.Tables[5];
            }
        }

        /// <summary>
        /// Sets all the properties defined in this class based on the input parameter
        /// </summary>
        /// <param name="pDocID">Input Document id</param>
        public void getDocumentByID(int pDocID)
        {
            // As in the scheduling overload, -1 leaves the instance untouched.
            if (pDocID != -1)
            {
                docQuries = new DocumentQueries(this.ConnInnUtils);
                // This overload needs five tables and never touches dtSchedulableFunctions.
                DataSet ds = docQuries.getDocumentByID(pDocID, innClientID);
                fillDocumentClass(ds.Tables[0]);
                this.dtAssociatedProperty = ds.Tables[1];
                this.dtAssociatedFunctions = ds.Tables[2];
                this.dtAssociateSources = ds.Tables[3];
                this.dtAssociatedResStatus = ds.Tables[4];
            }
        }

        /// <summary>
        /// Fills document class according to the input/parameters passed.
        /// </summary>
        public void fillDocumentClass(DataTable dtDocDetails)
        {
            // Each numeric column is turned to text and then parsed. A database null becomes "",
            // and Convert.ToInt32 throws on it, so documentID, entityID, active and userUpdate
            // must hold values.
            this.docID = Convert.ToInt32(dtDocDetails.Rows[0]["documentID"].ToString());
            this.docDesc = dtDocDetails.Rows[0]["documentDescription"].ToString();
            this.docName = dtDocDetails.Rows[0]["documentName"].ToString();
            this.entityTypeID = Convert.ToInt32(dtDocDetails.Rows[0]["entityID"].ToString());
            this.docContent = dtDocDetails.Rows[0]["documentContent"].ToString();
            // The active value must read as an integer string, for example "1", before it becomes
            // DocumentStatus.
            this.docStatus = Convert.ToInt32(dtDocDetails.Rows[0]["active"].ToString());
            this.userUpdate = Convert.ToInt32(dtDocDetails.Rows[0]["userUpdate"].ToString());
            // A database null becomes the string "false". Other values go to Convert.ToBoolean,
            // which accepts a bool, a number (nonzero is true) or the text "true"/"false".
            this.isDefault = Convert.ToBoolean(dtDocDetails.Rows[0]["defaultTemplate"] == DBNull.Value ? "false" : dtDocDetails.Rows[0]["defaultTemplate"]);
            // A null subject comes back as "" through DBNull.ToString.
            this.emailSubject = dtDocDetails.Rows[0]["EmailSubject"].ToString();
        }

        /// <summary>
        /// Gets the document list
        /// </summary>
        public DataSet getDocumentList(int propertyID, int entityID, int active, string functionID, int sourceID)
        {
            docQuries = new DocumentQueries(this.ConnInnUtils);
            // The client filter comes from innClientID, not from a parameter; functionID is passed
            // on as a string.
            return docQuries.getDocumentList(propertyID, entityID, active, innClientID, functionID, sourceID);
        }

        /// <summary>
        /// Gets the document list for scheduled documents
        /// </summary>
        public DataSet getDocumentList(int propertyID, int entityID, int active, string functionID, int sourceID,bool IsEnabledscheduling)
        {
            docQuries = new DocumentQueries(this.ConnInnUtils);
            // Same list as the overload above with the scheduling flag added; the flag goes
            // unchanged to DocumentQueries.
            return docQuries.getDocumentList(propertyID, entityID, active, innClientID, functionID, sourceID, IsEnabledscheduling);
        }

        /// <summary>
        /// Save document
        /// </summary>
        public void saveDocument(string strPropertyIDs, string strFunctions, string strSourceIDs, int defaultTemplate, SqlCommand sqlCommandObj)
        {
            // A new query object is created and given the caller's SqlCommand through
            // DocCommandObj, so the save runs on that command.
            this.docQuries = new DocumentQueries(this.ConnInnUtils);
            this.docQuries.DocCommandObj = sqlCommandObj;
            // The whole instance is passed, so DocumentQueries reads the fields set on this object
            // together with the id lists and the defaultTemplate flag.
            DataSet ds = docQuries.saveDocument(this, strPropertyIDs, strFunctions, strSourceIDs, defaultTemplate);
            // The first cell of the first result table becomes docID. It is assigned before the
            // checks below, so docID changes even when an exception follows.
            this.docID = Convert.ToInt32(ds.Tables[0].Rows[0][0]);
            this.strGridPropertyIds = strPropertyIDs;

            // A second result table lists templates that are already default. Its presence alone
            // throws, even when docID holds a valid new id.
            if (ds.Tables.Count > 1)
            {
                string template_names = string.Empty;
                foreach (DataRow row in ds.Tables[1].Rows)
                {
                    // Each name gets a trailing comma; a null name adds just the comma.
                    template_names += row["documentName"]?.ToString() + ",";
                }
                if (template_names.Length > 0)
                {
                    // Removes the final comma, for example "A,B," becomes "A,B".
                    template_names = template_names.Substring(0, template_names.Length - 1);
                }
                // The message begins with '-' and uses '@' between the conflict sentence and the
                // "Continuing will remove" sentence.
                throw new Exception("-The following template(s) are currentely set to be the default template : \" " +
                    template_names + "\"" + "@Continuing will remove that status from them and make the current template the default");
            }
            // Checked after the default-template test, so a default conflict is reported before a
            // -1 failure; the failure text is the second column of the first row.
            if (this.docID == -1)
                throw new Exception(ds.Tables[0].Rows[0][1].ToString());
        }

        /// <summary>
        /// Saves document scheduler details to all associated properties
        /// </summary>
        /// <param name="docScheduleMapping">Schedule information of the document</param>
        /// <param name="InnPropID">All associated properties</param>
        /// <param name="innFunctionList">All associated functions</param>
        /// <param name="innSourceId">All associated reservation sourcesiu</param>
        public void saveDocumentScheduleDetails(List<DocumentScheduleMapping> docScheduleMapping, string InnPropID, string innFunctionList, string innSourceId)
        {
            // firstArg keeps its last value when a Dimension matches none of the four names, and
            // starts at -1.
            int firstArg = -1; DataTable dtDocSchedules = null;
            // Stored schedules are read only when the document has an id other than
            // innConstants.DefaultIDMinusOne; otherwise dtDocSchedules stays null.
            if (this.DocumentID != innConstants.DefaultIDMinusOne)
            {
                dtDocSchedules = this.getDocumentScheduleFunctions();
            }
            foreach (DocumentScheduleMapping row in docScheduleMapping)
            {
                // Unknown trigger names give an empty rule type, which is passed on unchanged.
                string ruleType = GetSchedulingRuleType(row.Trigger);
                DataTable dtProps = innUserContainer.Documentclass.AssociatedProperty;

                // Dimension maps to the interval operator sent to the scheduler: On 1, Before 2,
                // After 3, None 4.
                if (row.Dimension == "On")
                {
                    firstArg = 1;
                }
                else if (row.Dimension == "Before")
                {
                    firstArg = 2;
                }
                else if (row.Dimension == "After")
                {
                    firstArg = 3;
                }
                else if (row.Dimension == "None")
                {
                    firstArg = 4;
                }

                // A mapping whose RuleID matches a stored row is updated, any other is created.
                // For example, stored rows with RuleID 7 make a mapping with RuleID 7 go to
                // UpdateExistingSchedule.
                if (dtDocSchedules.Select("RuleID = " + row.RuleID.ToString()).Count() > 0)
                {
                    //Update
                    UpdateExistingSchedule(InnPropID, innFunctionList, innSourceId, firstArg, dtDocSchedules, row, ruleType);
                }
                else
                {
                    //Create New
                    CreateNewSchedule(InnPropID, innFunctionList, innSourceId, firstArg, row, ruleType);
                }
            }
            // Runs once after all mappings. CreateNewSchedule has already written new RuleIDs back
            // into the mappings, so new rules count as present.
            DeleteScheduleDetails(docScheduleMapping, dtDocSchedules);
        }

        /// <summary>
        /// Runs DeleteAttach_Document for the given id on ConnInnUtils and returns nothing.
        /// </summary>
        public void DeleteAttatchmentforDocument(int idocumentID)
        {
            SqlParameter[] _ParamName = new SqlParameter[]
            
            {
            new SqlParameter("@DocumentID", idocumentID ),
            };
            SqlHelper.ExecuteNonQuery(this.ConnInnUtils, CommandType.StoredProcedure, "DeleteAttach_Document", _ParamName);

        }

        /// <summary>
        /// Deletes schedule connected to document
        /// </summary>
        /// <param name="docScheduleMapping">Schedule Information of the document</param>
        /// <param name="dtDocSchedules">List of schedules</param>
        private void DeleteScheduleDetails(List<DocumentScheduleMapping> docScheduleMapping, DataTable dtDocSchedules)
        {
            // The table passed in is replaced by a fresh read, so rules created earlier in the
            // same save are included in the comparison.
            bool isDataDeleted = false;
            dtDocSchedules = this.getDocumentScheduleFunctions();

            // An empty mapping list marks all stored rows for deletion when any exist.
            if (docScheduleMapping.Count == innConstants.DEFAULTIDZERO)
            {
                if (dtDocSchedules != null && dtDocSchedules.Rows.Count > innConstants.DEFAULTIDZERO)
                {
                    isDataDeleted = true;
                }
            }
            else
            {
                // Each incoming mapping removes its rows from the in-memory table. Whatever
                // remains belongs to stored rules no longer in the list.
                foreach (DocumentScheduleMapping data in docScheduleMapping)
                {
                    if (dtDocSchedules != null && dtDocSchedules.Rows.Count > innConstants.DEFAULTIDZERO)
                    {
                        DataRow[] foundRows; foundRows = dtDocSchedules.Select("RuleID = " + data.RuleID.ToString());
                        if (foundRows != null && foundRows.Length >= innConstants.DEFAULTIDONE)
                        {
                            foreach (DataRow row in foundRows)
                            {
                                dtDocSchedules.Rows.Remove(row);
                            }
                            // isDataDeleted becomes true only when some mapping matched a stored
                            // row. With a non-empty list and no match, the leftover rows below are
                            // not processed.
                            isDataDeleted = true;
                        }
                        // Commits the removals to the DataTable itself; nothing is written to the
                        // database here.
                        dtDocSchedules.AcceptChanges();
                    }
                }
            }
            // Leftover rows are processed only when rows remain and the flag above was set.
            if (dtDocSchedules != null && dtDocSchedules.Rows.Count > innConstants.DEFAULTIDZERO)
            {
                if (isDataDeleted == true)
                {
                    string strRuleId = string.Empty;
                    foreach (DataRow row in dtDocSchedules.Rows)
                    {
                        // Every row's scheduler entry is deleted. Only the previous RuleID is
                        // remembered, so the rule itself and its attachment link are updated once
                        // per run of adjacent rows of that rule.
                        if (row["RuleID"] != null)
                        {
                            // For example, leftover rows with RuleIDs 5, 5, 8 call DeleteRules(5)
                            // and DeleteRules(8) once each, while 5, 8, 5 calls DeleteRules(5)
                            // twice.
                            bool isNewRule = strRuleId != row["RuleID"].ToString();
                            if (isNewRule)
                                DeleteRules(Convert.ToInt32(row["RuleID"]));
                            strRuleId = row["RuleID"].ToString();
                            // The stored TriggerEvent is mapped again. An unknown trigger gives
                            // "", so that row's scheduler entry and attachment link are left
                            // alone, though the rule itself was already passed to DeleteRules.
                            string ruleType = GetSchedulingRuleType(row["TriggerEvent"].ToString());

                            if (String.IsNullOrEmpty(ruleType) == false)
                            {

                                // Argument order for DeleteSchedule: client id, property id, user
                                // id, schedule id, rule type.
                                string[] arrRunEventParams = new String[]
                                    {
                                        SessionData.ClientID.ToString(), 
                                        row["PropertyId"].ToString(),
                                        SessionData.UserID.ToString(),
                                        row["ScheduleId"].ToString(),
                                        ruleType
                                    };
                                SchedulingClient.DeleteSchedule(arrRunEventParams);
                                // Rewrites the attachment link with Active DEFAULTIDZERO; an empty
                                // attachmentID is sent as innConstants.DefaultIDMinusOneString.
                                if (isNewRule)
                                    InsertDocumentAttatchment(docID, Convert.ToInt32(row["RuleID"].ToString()), !string.IsNullOrEmpty(row["attachmentID"].ToString()) ? row["attachmentID"].ToString() : innConstants.DefaultIDMinusOneString, innConstants.DEFAULTIDZERO);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates new schedule to properties
        /// </summary>
        /// <param name="InnPropID">All associated properties</param>
        /// <param name="innFunctionList">All associated functions</param>
        /// <param name="innSourceId">All associated sources</param>
        /// <param name="intervalOperator">On/After/Before</param>
        /// <param name="docScheduleMapping">Schedule information for the document</param>
        /// <param name="ruleType">Rule type: like, reservation, arrival date etc</param>
        private void CreateNewSchedule(string InnPropID, string innFunctionList, string innSourceId, int intervalOperator, DocumentScheduleMapping docScheduleMapping, string ruleType)
        {
            // Both ids start at innConstants.DefaultIDMinusOne; the schedule id's value decides
            // which branch SaveSchedule takes.
            int propScheduleId = innConstants.DefaultIDMinusOne; int newRuleId = innConstants.DefaultIDMinusOne;
            // A rule is created only for a non-empty trigger. GetTriggerId returns the first
            // column of the first matching event row.
            if (!String.IsNullOrEmpty(docScheduleMapping.Trigger))
            {
                int ruleTrigger = GetTriggerId(docScheduleMapping.Trigger);
                if (ruleTrigger != -1)
                {
                    // The rule name is ruleType followed by "for ", and saveSchedulingRules adds
                    // the client name. intervalOperator goes into the RuleTrigger slot and the
                    // event id into RuleEvent; an empty ruleType is sent as null.
                    newRuleId = this.saveSchedulingRules(ref newRuleId, this, ruleType + "for ", "This rule executes a trigger based on " + docScheduleMapping.Trigger, "ZenraLix.SchedulerActions.MailAction", null, DateTime.Now, DateTime.Now, SessionData.UserID, intervalOperator, ruleTrigger, true, !string.IsNullOrEmpty(ruleType) ? ruleType : null);
                }
                // Appended even when no rule was made, in which case "-1," is added.
                strRuleId = strRuleId + newRuleId.ToString() + ",";
            }
            // Property ids are split on commas and empty entries are skipped; for example "3,5,"
            // gives 3 and 5. Convert.ToInt32 accepts leading or trailing spaces.
            string[] innProperties = InnPropID.Split(',');
            foreach (int propertyCount in Enumerable.Range(0, innProperties.Length))
            {
                if (!String.IsNullOrEmpty(innProperties[propertyCount]) || innProperties[propertyCount] != "")
                {
                    // With the schedule id at its start value, SaveSchedule creates a new
                    // scheduler entry whenever newRuleId is non-zero and writes the new id back
                    // through ref.
                    SaveSchedule(ref propScheduleId, SessionData.ClientID, DocumentID, intervalOperator, docScheduleMapping.Interval, newRuleId, innConstants.DEFAULTIDZERO,
                        !string.IsNullOrEmpty(ruleType) ? ruleType : null, Convert.ToInt32(innProperties[propertyCount]), false, ruleType, docScheduleMapping.Trigger);
                }
                // Reset after each property so the next one also takes the create branch instead
                // of the delete branch for the id just returned.
                propScheduleId = innConstants.DefaultIDMinusOne;
            }

            // Function, source and attachment links are saved only when a rule id was obtained,
            // all with Active set to true/DEFAULTIDONE.
            if (newRuleId != -1)
            {
                this.SaveDocumentFunctionChildTable(this, innFunctionList, true, innSourceId, newRuleId);
                InsertDocumentAttatchment(docID, newRuleId, !string.IsNullOrEmpty(docScheduleMapping.Attatchment) ? docScheduleMapping.Attatchment : innConstants.DefaultIDMinusOneString, innConstants.DEFAULTIDONE);
                // Written back into the caller's mapping so DeleteScheduleDetails finds the new
                // rule and keeps it.
                docScheduleMapping.RuleID = newRuleId;
            }
        }


        /// <summary>
        /// Updates schedule already exist
        /// </summary>
        /// <param name="InnPropID">All associated properties</param>
        /// <param name="innFunctionList">All associated functions</param>
        /// <param name="innSourceId">All associated sources</param>
        /// <param name="intervalOperator">On/After/Before</param>
        /// <param name="dtDocSchedules">List of schedules</param>
        /// <param name="docScheduleMapping">Schedule information for the document</param>
        /// <param name="ruleType">Rule type: like, reservation, arrival date etc</param>
        private void UpdateExistingSchedule(string InnPropID, string innFunctionList, string innSourceId, int intervalOperator, DataTable dtDocSchedules, DocumentScheduleMapping docScheduleMapping, string ruleType)
        {
            // The schedule id starts at -2; SaveSchedule takes its update branch when the id
            // equals innConstants.DefaultIDMinusTwo.
            int propScheduleId = -2; int index = innConstants.DEFAULTIDZERO;
            if (dtDocSchedules.Rows.Count >= index)
            {
                // Split and empty-entry handling match CreateNewSchedule.
                string[] innProperties = InnPropID.Split(',');

                foreach (int propertyCount in Enumerable.Range(0, innProperties.Length))
                {
                    if (!String.IsNullOrEmpty(innProperties[propertyCount]) || innProperties[propertyCount] != "")
                    {
                        DataRow[] drs = null;
                        // Builds a DataTable filter such as "PropertyId = 5 AND RuleId = 7" from
                        // the trimmed property id and the mapping's rule id.
                        drs = dtDocSchedules.Select("PropertyId = " + innProperties[propertyCount].Trim() + " AND RuleId = " + docScheduleMapping.RuleID);
                        if (drs.Length > innConstants.DEFAULTIDZERO)
                        {
                            bool isTimestampUpdated = false;
                            // Only a change in Dimension, TriggerEvent or Interval compared with
                            // the stored row sets the flag, which reaches
                            // UpdateNonRecurringSchedule as deleteTrigger.
                            if (drs[innConstants.DEFAULTIDZERO]["Dimension"].ToString() != docScheduleMapping.Dimension || drs[innConstants.DEFAULTIDZERO]["TriggerEvent"].ToString() != docScheduleMapping.Trigger || Convert.ToInt32(drs[innConstants.DEFAULTIDZERO]["Interval"]) != docScheduleMapping.Interval)
                            {
                                isTimestampUpdated = true;
                            }
                            // The second column of the matched row, by position, is used as the
                            // existing schedule id, so the column order returned by
                            // get_document_schedule matters here.
                            SaveSchedule(ref propScheduleId, innConstants.DEFAULTIDZERO, DocumentID, intervalOperator, docScheduleMapping.Interval, docScheduleMapping.RuleID, Convert.ToInt32(drs[innConstants.DEFAULTIDZERO].ItemArray[1].ToString()), null, Convert.ToInt32(innProperties[propertyCount]), isTimestampUpdated, ruleType, docScheduleMapping.Trigger);
                        }
                        else
                        {
                            // A property with no stored row for this rule only gets a
                            // property-to-rule link; no scheduler entry is made for it here.
                            insertScheduleTemplateProp(Convert.ToInt32(innProperties[propertyCount]), docScheduleMapping.RuleID);
                        }
                    }
                }

                index++;
            }

            // Same argument order as on create: interval operator as RuleTrigger, event id as
            // RuleEvent.
            int ruleTrigger = GetTriggerId(docScheduleMapping.Trigger);
            if (ruleTrigger != -1)
            {
                this.UpdateSchedulingRules(docScheduleMapping.RuleID, intervalOperator, ruleTrigger, true, ruleType);
            }
            // Function/source and attachment links are rewritten for any rule id other than
            // innConstants.DefaultIDMinusOne.
            if (docScheduleMapping.RuleID != innConstants.DefaultIDMinusOne)
            {
                this.SaveDocumentFunctionChildTable(this, innFunctionList, true, innSourceId, docScheduleMapping.RuleID);
                InsertDocumentAttatchment(docID, docScheduleMapping.RuleID, !string.IsNullOrEmpty(docScheduleMapping.Attatchment) ? docScheduleMapping.Attatchment : innConstants.DefaultIDMinusOneString, innConstants.DEFAULTIDONE);
            }
        }

        /// <summary>
        /// Get Schduling rule type
        /// </summary>
        /// <param name="trigger">Scheduler trigger</param>
        /// <returns>Rule Type</returns>
        private string GetSchedulingRuleType(string trigger)
        {
            // Returns "" for any trigger not listed, including null.
            string rulevalue = string.Empty;
            switch (trigger)
            {
                // The nine reservation status names all share the ReservationRule type.
                case "Reserved":
                case "Confirmed":
                case "Guaranteed":
                case "In-House":
                case "Departed":
                case "Quote":
                case "On Hold":
                case "Cancelled":
                case "No Show":
                    rulevalue = "ReservationRule"; break;
                case "Arrival Date":
                    rulevalue = "ArrivalDateRule"; break;
                case "Departure Date":
                    rulevalue = "DepartureDateRule"; break;
                case "Date Change":
                    rulevalue = "DateRule"; break;
                case "Rate Change":
                    rulevalue = "RateRule"; break;
                case "Room Change":
                    rulevalue = "RoomRule"; break;
                // "No Rule" maps to AutoReleaseGroupBlock, not to an empty type.
                case "No Rule":
                    rulevalue = "AutoReleaseGroupBlock"; break;
            }
            return rulevalue;
        }


        /// <summary>
        /// Inserts schedule to table
        /// </summary>
        /// <param name="propertyId">Property id</param>
        /// <param name="ruleId">Rule id</param>
        /// <returns>rule id</returns>
        public int insertScheduleTemplateProp(int propertyId, int ruleId)
        {
            // Both parameters are typed Int. The scalar result is converted; a null result from no
            // rows becomes 0.
            SqlParameter[] _ParamName = new SqlParameter[2];
            _ParamName[0] = new SqlParameter("@PropertyId", SqlDbType.Int);
            _ParamName[0].Value = propertyId;
            _ParamName[1] = new SqlParameter("@RuleID", SqlDbType.Int);
            _ParamName[1].Value = ruleId;
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnInnUtils, CommandType.StoredProcedure, "insert_ScheduleTemplate_Property", _ParamName));
        }

        /// <summary>
        /// Creates attatchment based on rule id
        /// </summary>
        /// <param name="DocumentId">Document id</param>
        /// <param name="RuleId">Rule id</param>
        /// <param name="AttatchmentId">attatchment id</param>
        /// <param name="Active">scheduler active</param>
        public void InsertDocumentAttatchment(int DocumentId, int RuleId, string AttatchmentId, int Active)
        {
            // Active is DEFAULTIDONE on the create and update paths and DEFAULTIDZERO on the
            // delete path. An empty attachment is sent as innConstants.DefaultIDMinusOneString.
            SqlParameter[] _ParamName = new SqlParameter[5];
            _ParamName[0] = new SqlParameter("@DocumentID", SqlDbType.Int);
            _ParamName[0].Value = DocumentId;
            _ParamName[1] = new SqlParameter("@RuleId", SqlDbType.Int);
            _ParamName[1].Value = RuleId;
            _ParamName[2] = new SqlParameter("@AttachmentId", SqlDbType.VarChar);
            _ParamName[2].Value = AttatchmentId;
            _ParamName[3] = new SqlParameter("@Active", SqlDbType.Int);
            _ParamName[3].Value = Active;
            _ParamName[4] = new SqlParameter("@clientID", SqlDbType.Int);
            // The client id comes from SessionData, not from innClientID.
            _ParamName[4].Value = SessionData.ClientID;

            // Called through ExecuteScalar, but its result is discarded.
            SqlHelper.ExecuteScalar(this.ConnInnUtils, CommandType.StoredProcedure, "InsertDoc_Attachment", _ParamName);
        }

        /// <summary>
        /// Get Client Inserted ScheduleID
        /// </summary>
        public DataTable GetClentInsertedTriggerScheduleID(int iScheduleid)
        {
            SqlParameter[] _ParamName = new SqlParameter[]
                {
                    new SqlParameter("@scheduleID", iScheduleid)
                };

            // Only the first result table is returned; further tables are dropped.
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnInnUtils, CommandType.StoredProcedure, "Get_ScheduleTrigger_ScheduleID", _ParamName);
            return ds.Tables[innConstants.DEFAULTIDZERO];
        }

        /// <summary>
        /// GetSendCCmailIdforscheduler
        /// </summary>
        public DataTable GetSendCCmailIdforscheduler(int PropertyId)
        {
            SqlParameter[] _ParamName = new SqlParameter[]
                {
                    new SqlParameter("@PropertyId", PropertyId)
                };

            // Returns the first table for the property.
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnInnUtils, CommandType.StoredProcedure, "get_MailCC_forscheduler", _ParamName);
            return ds.Tables[innConstants.DEFAULTIDZERO];
        }

        /// <summary>
        /// Get Attatchment Based On RuleID
        /// </summary>
        public DataTable GetAttatchmentBasedOnRuleID(int RuleId)
        {
            SqlParameter[] _ParamName = new SqlParameter[]
                {
                    new SqlParameter("@RuleId", (object)RuleId)
                };

            // The rule id is boxed to object so the SqlParameter(string, object) constructor is
            // chosen.
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnInnUtils, CommandType.StoredProcedure, "get_Attachment_List", _ParamName);
            return ds.Tables[innConstants.DEFAULTIDZERO];
        }

        /// <summary>
        /// Deletes a rule
        /// </summary>
        /// <param name="RuleId">Rule id</param>
        /// <returns>Rule id</returns>
        public int DeleteRules(int RuleId)
        {
            // Sends the rule id with Active DEFAULTIDZERO in a Bit parameter and returns the
            // scalar result as an int.
            SqlParameter[] _ParamName = new SqlParameter[2];
            _ParamName[0] = new SqlParameter("@RuleID", SqlDbType.Int);
            _ParamName[0].Value = RuleId;
            _ParamName[1] = new SqlParameter("@Active", SqlDbType.Bit);
            _ParamName[1].Value = innConstants.DEFAULTIDZERO;
            return Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnInnUtils, CommandType.StoredProcedure, "Delete_Scheduling_Rules", _ParamName));
        }

        /// <summary>
        /// Get trigger id based on trigger name
        /// </summary>
        /// <param name="TriggerName">Trigger Name</param>
        public int GetTriggerId(string TriggerName)
        {
            // Reads the full event list on every call with no parameters. The trigger name is
            // quoted into a DataTable filter on DESCRIPTION.
            DataSet dsTrigger = SqlHelper.ExecuteDataset(this.ConnInnUtils, CommandType.StoredProcedure, "Get_ScheduleEventName_Details");
            // Returns the first column of the first matching row. If no row matches, indexing the
            // empty array throws IndexOutOfRangeException rather than returning -1.
            return Convert.ToInt32(dsTrigger.Tables[innConstants.DEFAULTIDZERO].Select("DESCRIPTION = '" + TriggerName + "'")[innConstants.DEFAULTIDZERO].ItemArray[innConstants.DEFAULTIDZERO]);
        }

        /// <summary>
        /// Save document function child table
        /// </summary>
        public void SaveDocumentFunctionChildTable(DocumentClass docInfo, string strFunctionList, bool isActive, string sourceId, int ruleIds)
        {
            try
            {
                // Parameters fill slots 1 to 9 of a ten-slot array; slot 0 is never assigned.
                SqlParameter[] parametersDetails = new SqlParameter[10];
                parametersDetails[1] = new SqlParameter("@UserUpdate", SqlDbType.Int);
                parametersDetails[1].Value = SessionData.UserID;
                parametersDetails[2] = new SqlParameter("@DocumentId", SqlDbType.Int);
                // The document id comes from docInfo's docID, so the document must already be
                // saved.
                parametersDetails[2].Value = docInfo.docID;
                parametersDetails[3] = new SqlParameter("@functionId", SqlDbType.NVarChar, 225);
                parametersDetails[3].Value = strFunctionList;
                parametersDetails[4] = new SqlParameter("@active", SqlDbType.Bit);
                parametersDetails[4].Value = isActive;
                parametersDetails[5] = new SqlParameter("@DateInsert", SqlDbType.DateTime);
                // Stamped in UTC, while rules made in CreateNewSchedule get local DateTime.Now
                // values.
                parametersDetails[5].Value = DateTime.UtcNow;
                parametersDetails[6] = new SqlParameter("@AttachmentID", SqlDbType.NVarChar);
                // AttachmentID is always DEFAULTIDONE here; real attachment links are written
                // separately by InsertDocumentAttatchment.
                parametersDetails[6].Value = innConstants.DEFAULTIDONE;
                parametersDetails[7] = new SqlParameter("@SourceId", SqlDbType.NVarChar);
                parametersDetails[7].Value = sourceId;
                parametersDetails[8] = new SqlParameter("@RuleId", SqlDbType.Int);
                parametersDetails[8].Value = ruleIds;
                parametersDetails[9] = new SqlParameter("@clientID", SqlDbType.Int);
                parametersDetails[9].Value = SessionData.ClientID;

                SqlHelper.ExecuteNonQuery(this.ConnInnUtils, CommandType.StoredProcedure, "insert_document_Child", parametersDetails);
            }
            catch (SqlException)
            {
                throw;
            }
        }

        /// <summary>
        /// Update scheduling rules table.
        /// </summary>
        /// <param name="ruleId">Rule id</param>
        /// <param name="RuleTrigger">Rule Trigger</param>
        /// <param name="RuleEvent">Rule Event</param>
        /// <param name="IsActive">IsActive</param>
        /// <param name="ruletypeID">ruletypeID</param>
        public void UpdateSchedulingRules(int ruleId, int RuleTrigger, int RuleEvent, bool IsActive, string ruletypeID)
        {
            try
            {
                // No client id is sent; the rule is chosen by @RuleID alone.
                SqlParameter[] parametersDetails = new SqlParameter[6];
                parametersDetails[0] = new SqlParameter("@RuleID", SqlDbType.Int);
                parametersDetails[0].Value = ruleId;
                parametersDetails[1] = new SqlParameter("@UserId", SqlDbType.Int);
                parametersDetails[1].Value = SessionData.UserID;
                parametersDetails[2] = new SqlParameter("@RuleTrigger", SqlDbType.Int);
                parametersDetails[2].Value = RuleTrigger;
                parametersDetails[3] = new SqlParameter("@RuleEvent", SqlDbType.Int);
                parametersDetails[3].Value = RuleEvent;
                parametersDetails[4] = new SqlParameter("@Active", SqlDbType.Bit);
                parametersDetails[4].Value = IsActive;
                parametersDetails[5] = new SqlParameter("@RuleTypeName", SqlDbType.NVarChar, 225);
                parametersDetails[5].Value = ruletypeID;

                // Run through ExecuteScalar, but the result is ignored.
                SqlHelper.ExecuteScalar(this.ConnInnUtils, CommandType.StoredProcedure, "Update_Scheduling_Rules", parametersDetails);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Save scheduling rules
        /// </summary>
        /// <param name="ruleId">Save schedule</param>
        /// <param name="docInfo">Document information</param>
        /// <param name="CreatedDate">CreatedDate</param>
        /// <param name="ModifiedDate">ModifiedDate</param>
        /// <param name="UserId">UserId</param>
        /// <param name="RuleTrigger">RuleTrigger</param>
        /// <param name="RuleEvent">RuleEvent</param>
        /// <param name="IsActive">IsActive</param>
        /// <param name="RuleTypeName">Rule Type</param>
        public int saveSchedulingRules(ref int ruleId, DocumentClass docInfo, string RuleName, string RuleDesc, string RuleActionType, string DecisionCriteria, DateTime CreatedDate, DateTime ModifiedDate, int UserId, int RuleTrigger, int RuleEvent, bool IsActive, string RuleTypeName)
        {
            try
            {
                SqlParameter[] parametersDetails = new SqlParameter[13];
                parametersDetails[0] = new SqlParameter("@RuleName", SqlDbType.NVarChar);
                // The client name from innUserContainer is added to both the rule name and the
                // description.
                parametersDetails[0].Value = RuleName + innUserContainer.ClientName;
                parametersDetails[1] = new SqlParameter("@RuleDesc", SqlDbType.NVarChar, 225);
                parametersDetails[1].Value = RuleDesc + innUserContainer.ClientName;
                parametersDetails[2] = new SqlParameter("@RuleActionType", SqlDbType.NVarChar, 225);
                parametersDetails[2].Value = RuleActionType;
                parametersDetails[3] = new SqlParameter("@DecisionCriteria", SqlDbType.NVarChar, 225);
                parametersDetails[3].Value = DecisionCriteria;
                parametersDetails[4] = new SqlParameter("@CreatedDate", SqlDbType.DateTime);
                parametersDetails[4].Value = CreatedDate;
                parametersDetails[5] = new SqlParameter("@ModifiedDate", SqlDbType.DateTime);
                parametersDetails[5].Value = ModifiedDate;
                parametersDetails[6] = new SqlParameter("@UserId", SqlDbType.Int);
                parametersDetails[6].Value = UserId;
                parametersDetails[7] = new SqlParameter("@Trigger", SqlDbType.Int);
                parametersDetails[7].Value = RuleTrigger;
                parametersDetails[8] = new SqlParameter("@Event", SqlDbType.Int);
                parametersDetails[8].Value = RuleEvent;
                parametersDetails[9] = new SqlParameter("@Active", SqlDbType.Bit);
                parametersDetails[9].Value = IsActive;
                parametersDetails[10] = new SqlParameter("@RuleTypeName", SqlDbType.NVarChar, 225);
                parametersDetails[10].Value = RuleTypeName;
                parametersDetails[11] = new SqlParameter("@clientID", SqlDbType.Int);
                parametersDetails[11].Value = SessionData.ClientID;
                parametersDetails[12] = new SqlParameter("@documentID", SqlDbType.Int);
                // The document id comes from this instance's docID, not from docInfo.
                parametersDetails[12].Value = docID;

                // The new rule id is both written through ref and returned, so callers can use
                // either.
                ruleId = Convert.ToInt32(SqlHelper.ExecuteScalar(this.ConnInnUtils, CommandType.StoredProcedure, "Insert_Scheduling_Rules", parametersDetails));
            }
            catch (Exception)
            {
                throw;
            }

            return ruleId;
        }

        /// <summary>
        /// Update Document Schedule
        /// </summary>
        public void updateDocumentSchedule(List<int> lstFdtxIds)
        {
            string fdtxIds = string.Empty;

            if (lstFdtxIds != null)
            {
                // Joins the ids with commas, for example [4, 9] becomes "4,9".
                fdtxIds = string.Join(",", lstFdtxIds);
            }

            SqlParameter[] _ParamName = new SqlParameter[]
                {
                    new SqlParameter("@FdtxId", (object) (string.IsNullOrEmpty(fdtxIds) ? DBNull.Value.ToString() : fdtxIds)),
                    new SqlParameter("@Active", (object) (-2)),
                    new SqlParameter("@DocumentId", (object) DocumentID)
                };

            DataSet dataset = SqlHelper.ExecuteDataset(this.ConnInnUtils, CommandType.StoredProcedure, "Update_Scheduling_Rules_ByDocument", _ParamName);

            // Each scheduleId the procedure returns is removed from the scheduler, with client and
            // property "0" and rule type ReservationRule for every row.
            foreach (DataRow row in dataset.Tables[0].Rows)
            {
                string scheduledId = row["scheduleId"].ToString();
                string[] arrRunEventParams = new String[]{
                     "0", 
                     "0",
                     SessionData.UserID.ToString(), 
                     scheduledId, 
                     "ReservationRule"
                };
                SchedulingClient.DeleteSchedule(arrRunEventParams);
            }
        }

        /// <summary>
        /// getDocumentScheduleFunctions
        /// </summary>
        public DataTable getDocumentScheduleFunctions()
        {
            // Uses the current DocumentID, so the id must be set by a load or save first.
            return this.getDocumentScheduleFunctions(this.DocumentID);
        }

        /// <summary>
        /// Gets document schedule functions
        /// </summary>
        /// <param name="docId">Document id</param>
        /// <returns>Associated functions</returns>
        public DataTable getDocumentScheduleFunctions(int docId)
        {
            SqlParameter[] _ParamName = new SqlParameter[]
                {
                    new SqlParameter("@documentId", docId)
                };

            // Rows must include RuleID, PropertyId, ScheduleId, TriggerEvent, Dimension, Interval
            // and attachmentID, the columns read by the schedule methods.
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnInnUtils, CommandType.StoredProcedure, "get_document_schedule", _ParamName);
            return ds.Tables[innConstants.DEFAULTIDZERO];
        }

        /// <summary>
        /// Gets document email subject
        /// </summary>
        /// <param name="docId">Document id</param>
        /// <returns>Document email subject</returns>
        public DataTable getDocumentEmailSubject(int docId)
        {
            SqlParameter[] _ParamName = new SqlParameter[]
                {
                    new SqlParameter("@documentId", docId)
                };

            // Returns the first table of the get_document_defaulttemplete result for the id.
            DataSet ds = SqlHelper.ExecuteDataset(this.ConnInnUtils, CommandType.StoredProcedure, "get_document_defaulttemplete", _ParamName);
            return ds.Tables[innConstants.DEFAULTIDZERO];
        }

        /// <summary>
        /// Saves document schedule mapping
        /// </summary>
        /// <param name="scheduleId">Schedule</param>
        /// <param name="fdtxId">Document</param>
        private void SaveDocumentScheduleMapping(int scheduleId, int fdtxId)
        {
            // Links a document, an fdtx id and a schedule id with
            // innConstants.ActiveStatus.Active.
            SqlParameter[] _ParamName = new SqlParameter[]
                {
                    new SqlParameter("@documentId", DocumentID),
                    new SqlParameter("@fdtxId", fdtxId),
                    new SqlParameter("@scheduleId", scheduleId),
                    new SqlParameter("@active", innConstants.ActiveStatus.Active)
                };

            SqlHelper.ExecuteNonQuery(this.ConnInnUtils, CommandType.StoredProcedure, "save_document_function_schedule_Info", _ParamName);
        }

        /// <summary>
        /// Saves schedule
        /// </summary>
        /// <param name="scheduleId">Save Schedule</param>
        /// <param name="intClientId">Client</param>
        /// <param name="documentId">Document</param>
        /// <param name="intervalOperator">On/After/Before</param>
        /// <param name="intervalDuration">Schedule interval</param>
        /// <param name="Ruleoptionalint">Ruleoptionalint</param>
        /// <param name="scheduledid">scheduledid</param>
        /// <param name="Ruleoptionalstr">Ruleoptionalstr</param>
        /// <param name="OptionalPropId">OptionalPropId</param>
        /// <param name="deleteTrigger">deleteTrigger</param>
        /// <param name="ruleType">ruleType</param>
        /// <param name="triggerEvent">triggerEvent</param>
        private void SaveSchedule(ref int scheduleId, int intClientId, int documentId, int intervalOperator, int intervalDuration,
            [Optional]int Ruleoptionalint, [Optional]int scheduledid, [Optional]string Ruleoptionalstr, [Optional]int OptionalPropId,
            bool deleteTrigger, string ruleType, string triggerEvent)
        {
            // The time-zone lookup runs before any branch, so every call needs an entry for
            // OptionalPropId in hsTimeZone; a null entry makes ToString throw.
            string Timestamp = innUserContainer.hsTimeZone[OptionalPropId].ToString();
            // Branch choice: scheduleId -1 with a non-zero rule creates and returns the new id, -2
            // with a non-zero rule updates schedule scheduledid, anything else deletes scheduleId.
            // For example, (-1, rule 12) creates and (-2, rule 7) updates.
            if (scheduleId == innConstants.DefaultIDMinusOne && Ruleoptionalint != innConstants.DEFAULTIDZERO)
            {
                scheduleId = SchedulingClient.CreateNonRecurringSchedule(Ruleoptionalint, SessionData.ClientID, OptionalPropId != innConstants.DEFAULTIDZERO ? OptionalPropId : innConstants.DEFAULTIDZERO, documentId, (int)innConstants.RecurrenceType.NonRecurringDocument, intervalOperator, SessionData.UserID, intervalDuration);
            }
            else if (scheduleId == innConstants.DefaultIDMinusTwo && Ruleoptionalint != innConstants.DEFAULTIDZERO)
            {
                // The update sends deleteTrigger, the trigger name, the rule type and the
                // time-zone string looked up above.
                SchedulingClient.UpdateNonRecurringSchedule(Ruleoptionalint, SessionData.ClientID, OptionalPropId != innConstants.DEFAULTIDZERO ? OptionalPropId : innConstants.DEFAULTIDZERO, scheduledid, (int)innConstants.RecurrenceType.NonRecurringDocument, intervalOperator, SessionData.UserID, intervalDuration, deleteTrigger, triggerEvent, ruleType, Timestamp);
            }
            else
            {
                // The delete uses SessionData.PropertyID rather than OptionalPropId, and falls
                // back to "ReservationRule" when Ruleoptionalstr is empty.
                string[] arrRunEventParams = new String[] { Convert.ToString(SessionData.ClientID), Convert.ToString(SessionData.PropertyID), SessionData.UserID.ToString(), scheduleId.ToString(), !string.IsNullOrEmpty(Ruleoptionalstr) ? Ruleoptionalstr : !string.IsNullOrEmpty(Ruleoptionalstr) ? Ruleoptionalstr : "ReservationRule" };
                SchedulingClient.DeleteSchedule(arrRunEventParams);
            }
        }

        /// <summary>
        /// delete document
        /// </summary>
        public void deleteDocument(int pDocumentID)
        {
            docQuries = new DocumentQueries(this.ConnInnUtils);
            docQuries.deleteDocument(pDocumentID);
        }

        /// <summary>
        /// delete document for schedule
        /// </summary>
        public void deleteDocument(int pDocumentID, bool Isenabledscheduling)
        {
            docQuries = new DocumentQueries(this.ConnInnUtils);
            // This overload passes innUserContainer.UserID and true to the three-argument query.
            docQuries.deleteDocument(pDocumentID, innUserContainer.UserID, true);
        }
        /// <summary>
        /// Returns details of the documents according to the input.
        /// </summary>
        public DataTable getDocumentByName(string pDocName)
        {
            docQuries = new DocumentQueries(this.ConnInnUtils);
            return docQuries.getDocumentByName(pDocName);
        }

        /// <summary>
        /// Returns details of the functions according to the input.
        /// </summary>
        public DataTable getFuntionList()
        {
            docQuries = new DocumentQueries(this.ConnInnUtils);
            // Filters by innClientID and entityTypeID, so both must be set first.
            return docQuries.getFuntionList(innClientID, entityTypeID);
        }

        /// <summary>
        /// Clone this instance.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone is shallow: the clone shares the DataTable objects and the
            // DocumentQueries reference with the original.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Updates default document
        /// </summary>
        /// <param name="documentID">Document id</param>
        /// <param name="clientID">Client id</param>
        /// <param name="sqlCommandObj">SQL command object</param>
        public void updateDefaultDocument(int documentID, int clientID, SqlCommand sqlCommandObj)
        {
            docQuries = new DocumentQueries(this.ConnInnUtils);
            // As in saveDocument, the caller's SqlCommand is handed to the query object before the
            // update runs.
            docQuries.DocCommandObj = sqlCommandObj;
            docQuries.updateDefaultDocument(documentID, clientID);
        }

        /// <summary>
        /// Get function list
        /// </summary>
        /// <param name="documentID">Document id</param>
        /// <returns>List of functions</returns>
        public DataSet getFunctionList(int documentID)
        {
            docQuries = new DocumentQueries(this.ConnInnUtils);
            // This overload filters by document id instead of client and entity type.
            return docQuries.getFuntionList(documentID);
        }
    }
}
