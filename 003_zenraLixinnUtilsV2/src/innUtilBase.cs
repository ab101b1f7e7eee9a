/*
 * Serves as a Page base class that keeps per-user state in Session and shared state in
 * Application, and gives derived pages transaction helpers around the ConnInnUtils connection.
 * startInnTran opens the connection and builds innUtilsCommand inside a transaction, and
 * endInnTran or rollBackInnTrans then closes it. In between, queue methods such as
 * createSendAvailabilityTable and CreateSendReservationData load a stored procedure and its
 * parameters into whatever command they are given. The folio helpers build and update an in-memory
 * table, and the static date helpers cut seasons into capped 31-day blocks for availability
 * messages.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using System.Xml;

namespace zenraLix.innUtilsV2
{
    public class innUtilBase : System.Web.UI.Page
    {
        public innUtilBase()
        {
        }

        /// <summary>
        /// Created on first access from the current Session and then reused for the life of this
        /// page object.
        /// </summary>
        protected innData.SessionData SessionData => mobjData ?? (mobjData = new innData.SessionData(Session));
        /// <summary>
        /// Yields null when the session has no userContainer entry, and the
        /// createSendAvailabilityTable overloads that read UserID then throw.
        /// </summary>
        protected UserContainer innUserContainer => (UserContainer)Session["userContainer"];
        /// <summary>
        /// Static form that reads the session of the current HTTP request, for code without a page
        /// instance; outside a request HttpContext.Current is null.
        /// </summary>
        protected static UserContainer innUserContainer1 => (UserContainer)System.Web.HttpContext.Current.Session["userContainer"];
        #region method declarations

        private string errorMsg = string.Empty;
        private innData.SessionData mobjData;
        private SqlConnection connInnUtils;
        /// <summary>
        /// Set by startInnTran and used by endInnTran and rollBackInnTrans; it is not cleared after
        /// commit or rollback.
        /// </summary>
        protected SqlTransaction tranInnUtils;
        /// <summary>
        /// Bound to the open connection and transaction; clearCommand sets it to null, so
        /// startInnTran must create it again before each transaction.
        /// </summary>
        protected SqlCommand innUtilsCommand;
        private int entityID;
        private DataTable dtFolioCollection;

        //Methods
        public SqlConnection ConnInnUtils
        {
            get
            {
                return connInnUtils;
            }
            set
            {
                connInnUtils = value;
            }
        }

        //used to clear existing parameters and populate new params for inn-center by this method
        public void setParametersToSqlCommand(SqlParameter[] arParameters, SqlCommand innCenterCommand)
        {
            // Clearing first lets one command be reused across procedure calls; null slots are
            // skipped, so callers may size an array larger than the parameters they fill.
            innCenterCommand.Parameters.Clear();
            for (int i = 0; i < arParameters.Length; i++)
            {
                if (arParameters[i] != null)
                {
                    innCenterCommand.Parameters.Add(arParameters[i]);
                }
            }
        }

        public int EntityID
        {
            get { return entityID; }
            set
            {
                entityID = value;
            }
        }

        public string ErrorMsg
        {
            get { return errorMsg; }
            set
            {
                errorMsg = value;
            }
        }

        public DataTable DtFolioCollection
        {
            get
            {
                return dtFolioCollection;
            }
            set
            {
                dtFolioCollection = value;
            }
        }

        /// <summary>
        /// Must run before addDataRowToFolioCollection, which selects from the table without
        /// checking that it exists; FolioIdentity is a string column and MasterFolio an int.
        /// </summary>
        public void createDataTableForFolioCollection()
        {
            dtFolioCollection = new DataTable();
            DataColumn col = new DataColumn("FolioIdentity", System.Type.GetType("System.String"));
            dtFolioCollection.Columns.Add(col);

            col = new DataColumn("FolioName", System.Type.GetType("System.String"));
            dtFolioCollection.Columns.Add(col);

            col = new DataColumn("MasterFolio", System.Type.GetType("System.Int32"));
            dtFolioCollection.Columns.Add(col);
        }

        /// <summary>
        /// Keeps one row per folio: a master folio matches any existing master row, so only one
        /// master is kept whatever its identity, while other folios match on FolioIdentity. A match
        /// only has its name replaced; otherwise a new row is added.
        /// </summary>
        public void addDataRowToFolioCollection(string pFolioIdentity, string pFolioName, int pMasterFolio)
        {
            DataRow[] drCheck;
            if (pMasterFolio == innConstants.MasterFolio)
            {
                drCheck = dtFolioCollection.Select("MasterFolio=" + innConstants.MasterFolio.ToString());
            }
            else
            {
                drCheck = dtFolioCollection.Select("FolioIdentity='" + pFolioIdentity + "'");
            }

            if (drCheck.Length == 0)
            {
                DataRow dr = dtFolioCollection.NewRow();
                if (pFolioIdentity != string.Empty)
                {
                    // A non-empty identity must parse as an int, else FormatException; the int is
                    // stored back as text, so "007" is kept as "7" and a later lookup by "007"
                    // will not find that row.
                    dr["FolioIdentity"] = Convert.ToInt32(pFolioIdentity);
                }
                else
                {
                    dr["FolioIdentity"] = string.Empty;
                }
                dr["FolioName"] = pFolioName;
                dr["MasterFolio"] = pMasterFolio;
                dtFolioCollection.Rows.Add(dr);
            }
            else
            {
                drCheck[0]["FolioName"] = pFolioName;
                // AcceptChanges commits every pending change in the table, not just this row, so
                // all rows then read as Unchanged.
                dtFolioCollection.AcceptChanges();
            }
        }

        /// <summary>
        /// Returns the argument as it came in; getServerDate and getExactDateAndTime do the same,
        /// so no time-zone shift is applied.
        /// </summary>
        public string getClientDate(string dtServerDate)
        {
            return dtServerDate;
        }

        public string getServerDate(string dtClientDate)
        {
            return dtClientDate;
        }

        public string getExactDateAndTime(string dtServerDate)
        {
            return dtServerDate;
        }

        /// <summary>
        /// Held in Application state, so one data set is shared by every session and request in the
        /// application.
        /// </summary>
        public DataSet DsStateCountry
        {
            get
            {
                return (DataSet)System.Web.HttpContext.Current.Application["DsStatesCountry"];
            }
            set
            {
                System.Web.HttpContext.Current.Application["DsStatesCountry"] = value;
            }
        }

        /// <summary>
        /// Reads the file under the application base directory to its end and returns the text of
        /// the last newKey element, or an empty string when there is none. XmlResolver is set to
        /// null so external resources referenced by the document are not fetched.
        /// </summary>
        public static string GetKeyFromXmlFile(string pFileName)
        {
            string result = string.Empty;
            XmlTextReader reader = new XmlTextReader(AppDomain.CurrentDomain.BaseDirectory + pFileName);
            if (reader != null)
            {
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "newKey")
                        {
                            result = reader.ReadString();
                        }
                    }
                }
            }
            return result;
        }

        public int getNextEntityCount()
        {
            // Requires Session["entityCount"] to hold an int, since unboxing a missing entry
            // throws NullReferenceException; the value after incrementing is returned, e.g. 4
            // becomes 5 and 5 is returned.
            int count = (int)this.Session["entityCount"];
            count++;
            this.Session["entityCount"] = count;
            return this.getCurrentEntityCount();
        }

        public int getCurrentEntityCount()
        {
            return (int)this.Session["entityCount"];
        }

        public Guid getNextItemEntityCount()
        {
            // Replaces the session's current item id with a new Guid and returns it;
            // getCurrentItemEntityCount creates one lazily if none exists.
            Guid count = Guid.NewGuid();
            this.Session["itemEntityCount"] = count;
            return this.getCurrentItemEntityCount();
        }

        public Guid getCurrentItemEntityCount()
        {
            if (this.Session["itemEntityCount"] == null)
            {
                this.Session["itemEntityCount"] = Guid.NewGuid();
            }
            return (Guid)this.Session["itemEntityCount"];
        }

        protected void startInnTran()
        {
            // Opens only if the connection is not already open, then starts the transaction and
            // builds innUtilsCommand on it. CommandTimeout 0 removes the time limit, so statements
            // wait indefinitely. Each call must be paired with endInnTran or rollBackInnTrans, and
            // both close the connection.
            if (connInnUtils.State != ConnectionState.Open)
            {
                ConnInnUtils.Open();
            }
            tranInnUtils = ConnInnUtils.BeginTransaction();
            innUtilsCommand = new SqlCommand();
            innUtilsCommand.Transaction = tranInnUtils;
            innUtilsCommand.Connection = ConnInnUtils;
            innUtilsCommand.CommandTimeout = 0;
        }

        protected void endInnTran()
        {
            tranInnUtils.Commit();
            clearCommand();
        }

        protected void rollBackInnTrans()
        {
            // Rollback runs only while the connection is open; the connection is closed either
            // way.
            if (ConnInnUtils.State == ConnectionState.Open)
            {
                tranInnUtils.Rollback();
            }
            clearCommand();
        }

        protected void clearCommand()
        {
            innUtilsCommand = null;
            // The connection is closed after each transaction, so the next startInnTran has to
            // reopen it.
            ConnInnUtils.Close();
        }

        #endregion
        /// <summary>
        /// Writes a six-line file, one value per line, to the folder named by the
        /// SendAvailabilityFileLocation app setting, mapped to a server path for the current
        /// request.
        /// </summary>
        public static void createSendAvailabilityFile(string sMessageType, string sourceID, string propertyID, string roomclassID, string dateStart, string dateEnd)
        {
            DateTime d = System.DateTime.Now;
            string sFileName = System.Web.HttpContext.Current.Server.MapPath(System.Configuration.ConfigurationSettings.AppSettings["SendAvailabilityFileLocation"].ToString());
            // The name joins the OLE Automation date number of now with its hour, minute, second
            // and millisecond, so two calls from different threads in the same millisecond get the
            // same name and the second overwrites the first.
            sFileName = sFileName + "\\" + d.ToOADate().ToString() + "_" + d.Hour.ToString() + "_" + d.Minute.ToString() + "_" + d.Second.ToString() + "_" + d.Millisecond.ToString() + ".otasa";

            // Both dates are parsed with the current culture and rewritten as yyyy-MM-dd; input
            // that cannot be parsed throws before the file is created.
            dateStart = DateTime.Parse(dateStart).ToString("yyyy-MM-dd");
            dateEnd = DateTime.Parse(dateEnd).ToString("yyyy-MM-dd");

            using (TextWriter tw = new StreamWriter(sFileName))
            {
                tw.WriteLine(sMessageType);
                tw.WriteLine(sourceID);
                tw.WriteLine(propertyID);
                tw.WriteLine(roomclassID);
                tw.WriteLine(dateStart);
                tw.WriteLine(dateEnd);
                tw.Close();
            }
            // Delays the return by 100 ms, so consecutive calls from one thread get distinct file
            // names.
            System.Threading.Thread.Sleep(100);
        }

        public void createSendAvailabilityTable(string sMessageType, string sourceID, string propertyID, string roomclassID, string dateStart, string dateEnd, string RatePromocode, string pageName, int ratePlanID, SqlCommand pCommandObj)
        {
            // Same as the next overload, with the user id taken from the session's UserContainer.
            createSendAvailabilityTable(sMessageType, sourceID, propertyID, roomclassID, dateStart, dateEnd, RatePromocode, pageName, ratePlanID, innUserContainer.UserID.ToString(), pCommandObj);
        }

        public void createSendAvailabilityTable(string sMessageType, string sourceID, string propertyID, string roomclassID, string dateStart, string dateEnd, string RatePromocode, string pageName, int ratePlanID, string userID, SqlCommand pCommandObj)
        {
            // Loads insert_SendAvailability_StatusInTable and its ten parameters into the caller's
            // command and runs it, so the row joins whatever connection and transaction that
            // command carries. The dates and the user id are strings placed in DateTime and Int
            // parameters, converted when the command runs; a value that does not convert makes the
            // call throw.
            SqlParameter[] arParameters = new SqlParameter[10];

            arParameters[0] = new SqlParameter("@MessageType", System.Data.SqlDbType.NVarChar);
            arParameters[0].Value = sMessageType;

            arParameters[1] = new SqlParameter("@SourceID", System.Data.SqlDbType.NVarChar);
            arParameters[1].Value = sourceID;

            arParameters[2] = new SqlParameter("@PropertyID", System.Data.SqlDbType.NVarChar);
            arParameters[2].Value = propertyID;

            arParameters[3] = new SqlParameter("@RoomClassID", System.Data.SqlDbType.NVarChar);
            arParameters[3].Value = roomclassID;

            arParameters[4] = new SqlParameter("@DateStart", System.Data.SqlDbType.DateTime);
            arParameters[4].Value = dateStart;

            arParameters[5] = new SqlParameter("@DateEnd", System.Data.SqlDbType.DateTime);
            arParameters[5].Value = dateEnd;

            arParameters[6] = new SqlParameter("@RatePromocode", System.Data.SqlDbType.NVarChar);
            arParameters[6].Value = RatePromocode;

            arParameters[7] = new SqlParameter("@userInsert", System.Data.SqlDbType.Int);
            arParameters[7].Value = userID;

            arParameters[8] = new SqlParameter("@pageName", System.Data.SqlDbType.NVarChar);
            arParameters[8].Value = pageName;

            arParameters[9] = new SqlParameter("@ratePlanID", System.Data.SqlDbType.Int);
            arParameters[9].Value = ratePlanID;

            pCommandObj.CommandText = "dbo.insert_SendAvailability_StatusInTable";
            pCommandObj.CommandType = System.Data.CommandType.StoredProcedure;
            this.setParametersToSqlCommand(arParameters, pCommandObj);
            Convert.ToInt32(pCommandObj.ExecuteScalar());
        }

        public void createSendAvailabilityTable(string sMessageType, string sourceID, string propertyID, string roomclassID, string dateStart, string dateEnd, string RatePromocode, string pageName, int ratePlanID, int ruleID, string roomClassIDDetail, string delroomClassID, int rateID, int recStatus, SqlCommand pCommandObj)
        {
            // All fifteen slots are filled below; parameters reach a stored procedure by name, so
            // recStatus in slot 13 and rateID in slot 14 arrive at the right arguments whatever
            // their order.
            SqlParameter[] arParameters = new SqlParameter[15];

            string pUserId = innUserContainer.UserID.ToString();
            arParameters[0] = new SqlParameter("@MessageType", System.Data.SqlDbType.NVarChar);
            arParameters[0].Value = sMessageType;

            arParameters[1] = new SqlParameter("@SourceID", System.Data.SqlDbType.NVarChar);
            arParameters[1].Value = sourceID;

            arParameters[2] = new SqlParameter("@PropertyID", System.Data.SqlDbType.NVarChar);
            arParameters[2].Value = propertyID;

            arParameters[3] = new SqlParameter("@RoomClassID", System.Data.SqlDbType.NVarChar);
            arParameters[3].Value = roomclassID;

            arParameters[4] = new SqlParameter("@DateStart", System.Data.SqlDbType.DateTime);
            arParameters[4].Value = dateStart;

            arParameters[5] = new SqlParameter("@DateEnd", System.Data.SqlDbType.DateTime);
            arParameters[5].Value = dateEnd;

            arParameters[6] = new SqlParameter("@RatePromocode", System.Data.SqlDbType.NVarChar);
            arParameters[6].Value = RatePromocode;

            arParameters[7] = new SqlParameter("@userInsert", System.Data.SqlDbType.Int);
            arParameters[7].Value = pUserId;

            arParameters[8] = new SqlParameter("@pageName", System.Data.SqlDbType.NVarChar);
            arParameters[8].Value = pageName;

            arParameters[9] = new SqlParameter("@ratePlanID", System.Data.SqlDbType.Int);
            arParameters[9].Value = ratePlanID;

            arParameters[10] = new SqlParameter("@ruleID", System.Data.SqlDbType.Int);
            arParameters[10].Value = ruleID;

            arParameters[11] = new SqlParameter("@RoomClassIDDetail", System.Data.SqlDbType.NVarChar);
            arParameters[11].Value = roomClassIDDetail;

            arParameters[12] = new SqlParameter("@delRoomClassID", System.Data.SqlDbType.NVarChar);
            arParameters[12].Value = delroomClassID;

            arParameters[14] = new SqlParameter("@rateID", System.Data.SqlDbType.Int);
            arParameters[14].Value = rateID;

            arParameters[13] = new SqlParameter("@recStatus", System.Data.SqlDbType.Int);
            arParameters[13].Value = recStatus;

            pCommandObj.CommandText = "dbo.insert_SendAvailability_StatusInTable";
            pCommandObj.CommandType = System.Data.CommandType.StoredProcedure;
            this.setParametersToSqlCommand(arParameters, pCommandObj);
            Convert.ToInt32(pCommandObj.ExecuteScalar());
        }
        public void CreateSendReservationData(string messageType, string propertyID, int reservationID, string reservationStatus, SqlCommand pCommandObj)
        {
            // The array has five slots but only four are filled; setParametersToSqlCommand skips
            // the empty one.
            SqlParameter[] parameters = new SqlParameter[5];

            parameters[0] = new SqlParameter("@MessageType", System.Data.SqlDbType.NVarChar);
            parameters[0].Value = messageType;

            parameters[1] = new SqlParameter("@PropertyID", System.Data.SqlDbType.NVarChar);
            parameters[1].Value = propertyID;

            parameters[2] = new SqlParameter("@ReservationID", System.Data.SqlDbType.Int);
            parameters[2].Value = reservationID;

            parameters[3] = new SqlParameter("@ReservationStatus", System.Data.SqlDbType.NVarChar);
            parameters[3].Value = reservationStatus;

            pCommandObj.CommandText = "dbo.Insert_SendReservationData";
            pCommandObj.CommandType = System.Data.CommandType.StoredProcedure;
            this.setParametersToSqlCommand(parameters, pCommandObj);
            pCommandObj.ExecuteNonQuery();
        }

        public static System.Data.DataTable getUniqueDateRange(System.Data.DataTable dtSelectedSeasons)
        {
            // Clones the input's schema and, for each season row, adds to the clone the blocks
            // SplitSeasons makes from its dates; the row built here only carries the dates and is
            // never added itself. Seasons are not merged, so overlapping seasons give overlapping
            // blocks. Returns null for null input.
            DataTable dtBreachDates = null;
            if (dtSelectedSeasons != null)
            {
                DateTime seasonStart, seasonEnd;
                dtBreachDates = dtSelectedSeasons.Clone();

                foreach (DataRow dr in dtSelectedSeasons.Rows)
                {
                    // Values go through ToString and are parsed again with the current culture.
                    seasonStart = Convert.ToDateTime(dr["dateStart"].ToString());
                    seasonEnd = Convert.ToDateTime(dr["dateEnd"].ToString());

                    DataRow newDr = dtBreachDates.NewRow();
                    newDr["dateStart"] = seasonStart;
                    newDr["dateEnd"] = seasonEnd;
                    SplitSeasons(dtBreachDates, newDr);
                }
            }
            return dtBreachDates;
        }

        public System.Data.DataTable getDerivedRatesRatePlanList(int ratePlanId, int propertyID, SqlCommand pCommandObj)
        {
            // Runs get_DerivedRates_RatePlan on the caller's command and copies rateId,
            // ratePromoCode and ratePlanID from each result row into a new table.
            SqlParameter[] arParameters = new SqlParameter[2];
            arParameters[0] = new SqlParameter("@ratePlanID", System.Data.SqlDbType.Int);
            arParameters[0].Value = ratePlanId;
            arParameters[1] = new SqlParameter("@propertyID", System.Data.SqlDbType.Int);
            arParameters[1].Value = propertyID;

            pCommandObj.CommandText = "dbo.get_DerivedRates_RatePlan";
            pCommandObj.CommandType = System.Data.CommandType.StoredProcedure;
            this.setParametersToSqlCommand(arParameters, pCommandObj);

            DataTable dtDerivedRatePlans = new DataTable();
            this.createDataColumnsForDerivedRatePlans(dtDerivedRatePlans);

            SqlDataReader reader = pCommandObj.ExecuteReader();
            while (reader.Read())
            {
                DataRow dr = dtDerivedRatePlans.NewRow();
                dr.BeginEdit();
                dr["rateId"] = reader["rateId"];
                dr["ratePromoCode"] = reader["ratePromoCode"];
                dr["ratePlanID"] = reader["ratePlanID"];
                dr.EndEdit();
                dtDerivedRatePlans.Rows.Add(dr);
                // Marks the row Unchanged, so the returned table reports no pending changes.
                dr.AcceptChanges();
            }
            // Closing the reader before returning frees the command's connection for its next
            // statement.
            reader.Close();
            return dtDerivedRatePlans;
        }

        public void createDataColumnsForDerivedRatePlans(DataTable dtDerivedRatePlans)
        {
            dtDerivedRatePlans.Columns.Add(new DataColumn("rateId", System.Type.GetType("System.Int32")));
            dtDerivedRatePlans.Columns.Add(new DataColumn("ratePromoCode", System.Type.GetType("System.String")));
            dtDerivedRatePlans.Columns.Add(new DataColumn("ratePlanID", System.Type.GetType("System.Int32")));
        }

        public static void SplitSeasons(DataTable dtSeasons, DataRow drSeasons)
        {
            // Caps both dates at today plus Utils.SendAvailabilityDays and appends rows spanning
            // at most 31 days inclusive. For example, a span from day 0 to day 70 gives blocks
            // 0–30, 31–61 and 62–70. If start is after end no row is added; if both lie past the
            // cap, both become the cap and one single-day row results.
            DateTime start = Convert.ToDateTime(drSeasons["dateStart"]);
            DateTime end = Convert.ToDateTime(drSeasons["dateEnd"]);
            if (end > DateTime.Today.AddDays(Utils.SendAvailabilityDays))
            {
                end = DateTime.Today.AddDays(Utils.SendAvailabilityDays);
            }
            if (start > DateTime.Today.AddDays(Utils.SendAvailabilityDays))
            {
                start = DateTime.Today.AddDays(Utils.SendAvailabilityDays);
            }
            while (start <= end)
            {
                TimeSpan ts = end - start;
                int intDayDiff = ts.Days;
                DataRow drToAdd = dtSeasons.NewRow();
                // A gap above 30 days means the remainder is longer than one 31-day block, so a
                // full block ending 30 days on is written and the next one starts the day after.
                if (intDayDiff > 30)
                {
                    drToAdd["dateStart"] = start;
                    drToAdd["dateEnd"] = start.AddDays(30);
                    dtSeasons.Rows.Add(drToAdd);
                    start = start.AddDays(31);
                }
                else
                {
                    drToAdd["dateStart"] = start;
                    drToAdd["dateEnd"] = end;
                    dtSeasons.Rows.Add(drToAdd);
                    // The last block ends at end, so the method returns without checking the loop
                    // again.
                    return;
                }
            }
        }
    }
}
