/*
 * Runs the document stored procedures, one per method: each method builds an SqlParameter array,
 * fills it from its arguments and executes one procedure. Most calls go through SqlHelper on the
 * ConnInnUtils connection that the constructor stores. saveDocumentProperty and
 * saveDocumentFunctions instead run on DocCommandObj, which a caller must assign before calling
 * them. For getDocumentList, getDocumentByID and getDocumentIDForFunction, the overload with a
 * trailing bool calls the _SCH or _sch procedure; which overload is chosen, not the flag's value,
 * picks the procedure. Reads return a DataSet or its first DataTable, and saveDocument returns the
 * DataSet from save_document.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
{
    public class DocumentScheduleMapping
    {
        public int FdtxId { get; set; }
        public int ScheduleId { get; set; }
        public string FunctionId { get; set; }
        public string Dimension { get; set; }
        public string Trigger { get; set; }
        public int Interval { get; set; }
        public string Attatchment { get; set; }
        public int TriggerId { get; set; }
        public int RuleID { get; set; }

    }
    /// <summary>
    /// ConnInnUtils, innUserContainer and setParametersToSqlCommand are not declared here and come
    /// from the base class innUtilBase.
    /// </summary>
    public class DocumentQueries : innUtilBase
    {
        /// <summary>
        /// Nothing in this class assigns the command. The caller must set it, with an open
        /// connection, before calling saveDocumentProperty or saveDocumentFunctions, or those calls
        /// throw NullReferenceException.
        /// </summary>
        public SqlCommand DocCommandObj;
        public DocumentQueries(System.Data.SqlClient.SqlConnection connInnUtil)
        {
            // Every SqlHelper call below reuses this one connection.
            this.ConnInnUtils = connInnUtil;
        }
        public System.Data.DataSet getDocumentList(int propertyID, int entityID, int active, int pClientID, string functionID, int sourceID)
        {
            SqlParameter[] objAparam =
{
				new SqlParameter("@propertyID",SqlDbType.Int),
				new SqlParameter("@entityID",SqlDbType.Int),
				new SqlParameter("@active",SqlDbType.Int),
                new SqlParameter("@clientID",SqlDbType.Int),
                new SqlParameter("@functionID",SqlDbType.VarChar),
                new SqlParameter("@sourceID",SqlDbType.VarChar)
			};
            objAparam[0].Value = propertyID;
            objAparam[1].Value = entityID;
            // The value -9 is rewritten to -1 before it is sent. For example, active = -9 reaches
            // the procedure as -1, while 0, 1 or any other value passes through unchanged.
            if (active == -9)
                active = -1;
            objAparam[2].Value = active;
            objAparam[3].Value = pClientID;
            // A null or empty functionID is sent as DBNull, so the procedure sees SQL NULL rather
            // than an empty string.
            if (!string.IsNullOrEmpty(functionID))
                objAparam[4].Value = functionID;
            else
                objAparam[4].Value = System.DBNull.Value;
            objAparam[5].Value = sourceID;
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_documentList", objAparam);

        }

        /// <summary>
        /// The parameter mapping is identical to the six-argument overload, including the -9
        /// rewrite and the NULL function ID; only the procedure name differs.
        /// </summary>
        public System.Data.DataSet getDocumentList(int propertyID, int entityID, int active, int pClientID, string functionID, int sourceID, bool IsEnabledscheduling)
        {
            SqlParameter[] objAparam =
{
				new SqlParameter("@propertyID",SqlDbType.Int),
				new SqlParameter("@entityID",SqlDbType.Int),
				new SqlParameter("@active",SqlDbType.Int),
                new SqlParameter("@clientID",SqlDbType.Int),
                new SqlParameter("@functionID",SqlDbType.VarChar),
                new SqlParameter("@sourceID",SqlDbType.VarChar)
			};
            objAparam[0].Value = propertyID;
            objAparam[1].Value = entityID;
            if (active == -9)
                active = -1;
            objAparam[2].Value = active;
            objAparam[3].Value = pClientID;
            if (!string.IsNullOrEmpty(functionID))
                objAparam[4].Value = functionID;
            else
                objAparam[4].Value = System.DBNull.Value;
            objAparam[5].Value = sourceID;
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_documentList_SCH", objAparam);

        }

        /// <summary>
        /// Sends the document ID alone to get_documentDetail and returns every result set the
        /// procedure produces.
        /// </summary>
        public System.Data.DataSet getDocumentByID(int DocID, int pClientID)
        {
            SqlParameter[] objAparam =
            {
                new SqlParameter("@documentID",SqlDbType.Int)			
            };
            objAparam[0].Value = DocID;
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_documentDetail", objAparam);

        }
        /// <summary>
        /// Same binding as the overload above, but it targets get_documentDetail_SCH.
        /// </summary>
        public System.Data.DataSet getDocumentByID(int DocID, int pClientID, bool IsEnabledscheduling)
        {
            SqlParameter[] objAparam =
            {
                new SqlParameter("@documentID",SqlDbType.Int)			
            };
            objAparam[0].Value = DocID;
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_documentDetail_SCH", objAparam);

        }
        public DataTable getDocumentByName(string DocName)
        {
            SqlParameter[] objAparam =
			{
				new SqlParameter("@documentID",SqlDbType.NVarChar,255)
			};
            objAparam[0].Value = DocName;
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_doumentDetail_ByName", objAparam).Tables[0];
        }
        /// <summary>
        /// The call is made through ExecuteDataset, but any rows it returns are discarded.
        /// </summary>
        public void deleteDocument(int DocID)
        {
            SqlParameter[] objAparam =
			{
				new SqlParameter("@documentID",SqlDbType.Int)
			};
            objAparam[0].Value = DocID;
            SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "delete_document", objAparam);

        }
        /// <summary>
        /// Unlike the single-argument overload, this one also sends the acting user ID and calls
        /// delete_document_SCH.
        /// </summary>
        public void deleteDocument(int DocID, int iUserID, bool isEnableScheduling)
        {
            SqlParameter[] objAparam =
			{
				new SqlParameter("@documentID",SqlDbType.Int),
                new SqlParameter("@userid",SqlDbType.Int)
			};
            objAparam[0].Value = DocID;
            objAparam[1].Value = iUserID;
            SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "delete_document_SCH", objAparam);

        }
        /// <summary>
        /// The property, function and source ID lists are passed through as single NVarChar
        /// strings, unparsed, so their format is whatever save_document expects.
        /// </summary>
        public DataSet saveDocument(DocumentClass document, string strPropertyIDs, string strFunctions, string strSources, int defaultTemplate)
        {
            SqlParameter[] objAparam =
			{
				    new SqlParameter("@documentID",SqlDbType.Int),	 
					new SqlParameter("@documentName",SqlDbType.NVarChar,50),
					new SqlParameter("@documentDescription",SqlDbType.NVarChar,255),
					new SqlParameter("@entityId",SqlDbType.Int),
					new SqlParameter("@documentContent",SqlDbType.NVarChar),
					new SqlParameter("@active",SqlDbType.Int),
					new SqlParameter("@dateUpdate",SqlDbType.DateTime),
					new SqlParameter("@userUpdate",SqlDbType.Int),
					new SqlParameter("@clientID",SqlDbType.Int),
                    new SqlParameter("@propertyIDs",SqlDbType.NVarChar),
                    new SqlParameter("@functionIDs",SqlDbType.NVarChar),
                    new SqlParameter("@sourceIDs",SqlDbType.NVarChar),
                    new SqlParameter("@defaultTemplate",SqlDbType.Bit),
                    new SqlParameter("@EmailSubject",SqlDbType.NVarChar)
			};
            objAparam[0].Value = document.DocumentID;
            objAparam[1].Value = document.DocumentName;
            objAparam[2].Value = document.DocumentDescription;
            objAparam[3].Value = document.EntityType;
            objAparam[4].Value = document.DocumentContent;
            objAparam[5].Value = document.DocumentStatus;
            // DateTime.Now.Date takes the local clock with the time cut to midnight. A save at
            // 14:30 on a given day is therefore stamped 00:00 of that day.
            objAparam[6].Value = DateTime.Now.Date;
            objAparam[7].Value = document.UserUpdate;
            objAparam[8].Value = document.InnClientID;
            objAparam[9].Value = strPropertyIDs;
            objAparam[10].Value = strFunctions;
            objAparam[11].Value = strSources;
            objAparam[12].Value = defaultTemplate;

            // The subject is sent only when scheduling is enabled on the inherited user container.
            // Otherwise @EmailSubject is NULL whatever document.EmailSubject holds.
            if (this.innUserContainer.IsEnableScheduling)
                objAparam[13].Value = document.EmailSubject;
            else
                objAparam[13].Value = System.DBNull.Value;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "save_document", objAparam);

        }
        /// <summary>
        /// The insert runs on the caller-supplied DocCommandObj rather than on SqlHelper, so it
        /// uses whatever connection the caller attached to that command.
        /// </summary>
        public void saveDocumentProperty(string strPropertyIDs, int docID)
        {
            SqlParameter[] objAparam =
			{
				    new SqlParameter("@documentID",SqlDbType.Int),	 
                    new SqlParameter("@propertyIDs",SqlDbType.NVarChar,1000)
			};
            objAparam[0].Value = docID;
            objAparam[1].Value = strPropertyIDs;
            // CommandText and CommandType are reset on every call. This lets the same command be
            // reused in sequence for the property and function inserts.
            DocCommandObj.CommandText = "insert_document_property_xref";
            DocCommandObj.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(objAparam, DocCommandObj);
            DocCommandObj.ExecuteNonQuery();
        }
        /// <summary>
        /// Follows the same DocCommandObj pattern as saveDocumentProperty, and adds the client ID
        /// to the parameters.
        /// </summary>
        public void saveDocumentFunctions(string strFunctionIDs, int docID, int pClientID)
        {
            SqlParameter[] objAparam =
			{
				    new SqlParameter("@documentID",SqlDbType.Int),	 
                    new SqlParameter("@clientID",SqlDbType.Int),
                    new SqlParameter("@functionIDs",SqlDbType.NVarChar,1000)
			};
            objAparam[0].Value = docID;
            objAparam[1].Value = pClientID;
            objAparam[2].Value = strFunctionIDs;
            DocCommandObj.CommandText = "insert_document_function_xref";
            DocCommandObj.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(objAparam, DocCommandObj);
            DocCommandObj.ExecuteNonQuery();
        }
        /// <summary>
        /// Returns only the first table of the result.
        /// </summary>
        public DataTable getFuntionList(int clientID, int entityType)
        {
            SqlParameter[] objAparam =
            {
                new SqlParameter("@clientID",SqlDbType.Int),
                new SqlParameter("@type",SqlDbType.Int)
            };
            objAparam[0].Value = clientID;
            objAparam[1].Value = entityType;
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_function_list", objAparam).Tables[0];
        }

        public DataSet getDocumentIDForFunction(string strFunctionID, int clientID, int propertyID, int sourceID)
        {
            // Char(25) is fixed-length, so SQL Server pads a shorter function ID with spaces to 25
            // characters.
            SqlParameter[] objAparam =
            {
                new SqlParameter("@functionID",SqlDbType.Char,25),
                 new SqlParameter("@clientID",SqlDbType.Int),
                 new SqlParameter("@propertyID",SqlDbType.Int),
                 new SqlParameter("@sourceID",SqlDbType.Int)
            };
            objAparam[0].Value = strFunctionID;
            objAparam[1].Value = clientID;
            objAparam[2].Value = propertyID;
            objAparam[3].Value = sourceID;
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_document", objAparam);
        }
        /// <summary>
        /// Binds the same four values as the overload above, but calls get_document_sch.
        /// </summary>
        public DataSet getDocumentIDForFunction(string strFunctionID, int clientID, int propertyID, int sourceID ,bool isenabledsch)
        {
            SqlParameter[] objAparam =
            {
                new SqlParameter("@functionID",SqlDbType.Char,25),
                 new SqlParameter("@clientID",SqlDbType.Int),
                 new SqlParameter("@propertyID",SqlDbType.Int),
                 new SqlParameter("@sourceID",SqlDbType.Int)
            };
            objAparam[0].Value = strFunctionID;
            objAparam[1].Value = clientID;
            objAparam[2].Value = propertyID;
            objAparam[3].Value = sourceID;
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_document_sch", objAparam);
        }
        /// <summary>
        /// Returns null when documentID is 0. Otherwise it returns a new DocumentClass built from
        /// the ID, the shared connection and the client ID. The return type is object, so callers
        /// must cast.
        /// </summary>
        public object getDocumentContent(int documentID, int clientID)
        {
            object obj = null;
            if (documentID != 0)
            {
                obj = new DocumentClass(documentID, ConnInnUtils, clientID);
            }
            return obj;
        }
        /// <summary>
        /// Same as above, except that the flag is passed into the DocumentClass constructor.
        /// </summary>
        public object getDocumentContent(int documentID, int clientID, bool IsEnabledscheduling)
        {
            object obj = null;
            if (documentID != 0)
            {
                obj = new DocumentClass(documentID, ConnInnUtils, clientID,IsEnabledscheduling);
            }
            return obj;
        }
        public void updateDefaultDocument(int documentID, int clientID)
        {
            SqlParameter[] objAparam =
			{
				    new SqlParameter("@documentID",SqlDbType.Int),	 
                    new SqlParameter("@defaultTemplate",SqlDbType.Int),
                    new SqlParameter("@clientID",SqlDbType.Int)
			};
            objAparam[0].Value = documentID;
            objAparam[1].Value = 1;
            objAparam[2].Value = clientID;
            SqlHelper.ExecuteNonQuery(ConnInnUtils, CommandType.StoredProcedure, "update_defaultTemplate", objAparam);
        }
        /// <summary>
        /// This overload is keyed on one document and returns the whole DataSet, unlike the client
        /// overload, which returns only its first table.
        /// </summary>
        public DataSet getFuntionList(int documentID)
        {
            SqlParameter[] objAparam =
            {
                new SqlParameter("@documentID",SqlDbType.Int)
            };
            objAparam[0].Value = documentID;
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_function_list_by_documentID", objAparam);
        }
    }
}
