/*
 * Wraps the folio, rate, payment-method and posting stored procedures of a SQL Server database in
 * one class, turning method arguments into SqlParameter arrays and returning DataSets, DataTables,
 * strings or numbers. There are two paths. Plain lookups, and the notes copy, run through
 * SqlHelper on the connection given to the constructor. Saves, voids, postings and a few reads
 * take the caller's SqlCommand, overwrite its text and type, and execute it, so they run on
 * whatever connection and transaction the caller set on that command. Three lookup results are
 * cached per instance, and several arguments use a minus-one value that is sent as DBNull or
 * swapped for the session user.
 */
using Microsoft.ApplicationBlocks.Data;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

namespace zenraLix.innUtilsV2
{
    /// <summary>
    /// Relies on the base class for the ConnInnUtils connection property and for
    /// setParametersToSqlCommand, which every method that takes a caller's SqlCommand uses to load
    /// its parameter array before executing.
    /// </summary>
    public class FolioQueries : innUtilBase
    {

        #region "Local Variables and Constructor"

        /// <summary>
        /// Per-instance caches filled on first use by the matching get...DS method and never
        /// refreshed after that. Because the fields are public, setting one back to null makes the
        /// next call query the database again.
        /// </summary>
        public DataSet dsLedgerAccountTypes;
        public DataSet dsStatusTypes;
        public DataSet dsItemStatusTypes;
        private cryptography objcryptography = new cryptography();

        /// <summary>
        /// Keeps the connection that every SqlHelper-based method here uses. Methods that take a
        /// SqlCommand ignore it and run on the command's own connection instead.
        /// </summary>
        public FolioQueries(SqlConnection connInnUtils)
        {
            this.ConnInnUtils = connInnUtils;
        }

        #endregion

        #region "Folio General Info"

        /// <summary>
        /// Sends the minus-one reference ID, so this overload is the same as calling the
        /// three-argument one with innConstants.DefaultIDMinusOne. Both overloads call the same
        /// procedure with the same three parameters.
        /// </summary>
        public DataSet getLineItems(int folioID, bool isAccount = false)
        {
            SqlParameter[] sqlParam = new SqlParameter[3];
            sqlParam[0] = new SqlParameter("@folioID", SqlDbType.Int);
            sqlParam[0].Value = folioID;
            sqlParam[1] = new SqlParameter("@referenceID", SqlDbType.Int);
            sqlParam[1].Value = innConstants.DefaultIDMinusOne;
            sqlParam[2] = new SqlParameter("@isAccount", SqlDbType.Bit);
            sqlParam[2].Value = isAccount;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_folio_info_withOriginalTransactions", sqlParam);
        }

        /// <summary>
        /// Use this overload when a specific reference ID must narrow the result. isAccount goes to
        /// the procedure as a bit, false by default.
        /// </summary>
        public DataSet getLineItems(int folioID, int pReferenceID, bool isAccount = false)
        {
            SqlParameter[] sqlParam = new SqlParameter[3];
            sqlParam[0] = new SqlParameter("@folioID", SqlDbType.Int);
            sqlParam[0].Value = folioID;
            sqlParam[1] = new SqlParameter("@referenceID", SqlDbType.Int);
            sqlParam[1].Value = pReferenceID;
            sqlParam[2] = new SqlParameter("@isAccount", SqlDbType.Bit);
            sqlParam[2].Value = isAccount;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_folio_info_withOriginalTransactions", sqlParam);
        }

        /// <summary>
        /// Returns every table the procedure yields for the folio. The string overload below reads
        /// the same procedure through the caller's command.
        /// </summary>
        public DataSet getFolioDetails(int folioID)
        {
            SqlParameter[] sqlParam = new SqlParameter[1];
            sqlParam[0] = new SqlParameter("@folioID", SqlDbType.Int);
            sqlParam[0].Value = folioID;
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_folio_details ", sqlParam);
        }

        /// <summary>
        /// Runs on the caller's command, so it shares that command's connection and transaction. It
        /// returns the accountID column as text, or string.Empty when the folio has no row.
        /// </summary>
        public string getFolioDetails(int folioID, SqlCommand innCenterCommand1)
        {
            SqlParameter[] sqlParam = new SqlParameter[1];
            sqlParam[0] = new SqlParameter("@folioID", SqlDbType.Int);
            sqlParam[0].Value = folioID;
            innCenterCommand1.CommandText = "get_folio_details";
            innCenterCommand1.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(sqlParam, innCenterCommand1);
            SqlDataReader sqlDRFolio = innCenterCommand1.ExecuteReader();
            string strAccountId = string.Empty;
            // Each row overwrites the previous value, so when several rows come back the last
            // one's accountID is returned.
            while (sqlDRFolio.Read()) {
                strAccountId = sqlDRFolio["accountID"].ToString();
            }
            // The reader has to be closed before the shared command or its connection runs
            // anything else, because ADO.NET lets only one open reader per connection unless
            // multiple active result sets are on.
            sqlDRFolio.Close();
            return strAccountId;
        }

        /// <summary>
        /// Reads every folio of the reservation or account and returns the folioID of the row whose
        /// isDefault equals innConstants.DEFAULTIDONE. It returns 0 when no row is marked default,
        /// and the last such row when several are.
        /// </summary>
        public int getFolioIDForAccount(Int32 reservationID, Int32 accountID, SqlCommand innCenterCommand1)
        {
            Int32 defaultFolioID = 0;
            SqlParameter[] sqlParam = new SqlParameter[3];
            sqlParam[0] = new SqlParameter("@reservationID", SqlDbType.Int);
            sqlParam[0].Value = reservationID;
            sqlParam[1] = new SqlParameter("@accountID", SqlDbType.Int);
            sqlParam[1].Value = accountID;
            sqlParam[2] = new SqlParameter("@userId", SqlDbType.Int);
            // The minus-one reservation ID means "no reservation". Only then is the session user
            // sent, so the procedure can scope by user; otherwise @userId is DBNull. getFolios
            // applies the same rule.
            if (reservationID == innConstants.DefaultIDMinusOne)
            {
                sqlParam[2].Value = SessionData.UserID;
            }
            else
            {
                sqlParam[2].Value = System.DBNull.Value;
            }
            innCenterCommand1.CommandText = "get_folios";
            innCenterCommand1.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(sqlParam, innCenterCommand1);
            SqlDataReader sqlDRFolios = innCenterCommand1.ExecuteReader();
            while (sqlDRFolios.Read())
            {
                // isDefault goes through Convert.ToInt32, so a bit column (true gives 1) and an
                // integer column compare the same way.
                if (Convert.ToInt32(sqlDRFolios["isDefault"]) == innConstants.DEFAULTIDONE)
                {
                    defaultFolioID = (Int32)sqlDRFolios["folioID"];
                }
            }
            sqlDRFolios.Close();
            return defaultFolioID;
        }

        #endregion "Folio General Info"

        #region "get Rates Based On the Criteria"

        /// <summary>
        /// Looks up nightly rates for a stay. The thirteen arguments map one to one onto procedure
        /// parameters, and getRates is built on top of this method.
        /// </summary>
        public DataSet getInventoryRates(int adults, int persons, System.DateTime arriveDate, System.DateTime departDate, int sourceID, int townID, int clientId,
            int propertyID, int roomClassID, int roomID, string folioItemDate, int ratePlanID, string ratePromocode)
        {
            SqlParameter[] sqlParam = new SqlParameter[13];
            sqlParam[0] = new SqlParameter("@adults", SqlDbType.Int);
            sqlParam[0].Value = adults;
            sqlParam[1] = new SqlParameter("@persons", SqlDbType.Int);
            sqlParam[1].Value = persons;
            sqlParam[2] = new SqlParameter("@dateArrived", SqlDbType.DateTime);
            sqlParam[2].Value = arriveDate;
            sqlParam[3] = new SqlParameter("@dateDeparted", SqlDbType.DateTime);
            sqlParam[3].Value = departDate;
            sqlParam[4] = new SqlParameter("@sourceID", SqlDbType.Int);
            sqlParam[4].Value = sourceID;
            sqlParam[5] = new SqlParameter("@townID", SqlDbType.Int);
            sqlParam[5].Value = townID;
            sqlParam[6] = new SqlParameter("@clientID", SqlDbType.Int);
            sqlParam[6].Value = clientId;
            sqlParam[7] = new SqlParameter("@propertyID", SqlDbType.Int);
            sqlParam[7].Value = propertyID;
            sqlParam[8] = new SqlParameter("@roomClassID", SqlDbType.Int);
            sqlParam[8].Value = roomClassID;
            sqlParam[9] = new SqlParameter("@roomID", SqlDbType.Int);
            sqlParam[9].Value = roomID;
            sqlParam[10] = new SqlParameter("@FolioItemDate", SqlDbType.DateTime);
            // folioItemDate is a string in a DateTime parameter, so it must hold text that
            // converts to a date when the command runs. Otherwise execution fails, not this
            // assignment.
            sqlParam[10].Value = folioItemDate;
            sqlParam[11] = new SqlParameter("@ratePlanID", SqlDbType.Int);
            sqlParam[11].Value = ratePlanID;
            sqlParam[12] = new SqlParameter("@ratePromoCode", SqlDbType.NVarChar, 50);
            // ratePromocode must not be null, because Equals is called on it. An empty string is
            // sent as DBNull, and any other value is sent as typed, up to the declared 50
            // characters.
            if (ratePromocode.Equals(string.Empty)) {
                sqlParam[12].Value = DBNull.Value;
            } else {
                sqlParam[12].Value = ratePromocode;
            }

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_inventory_rates", sqlParam);
        }

        /// <summary>
        /// Finds the ledger item created by a "Transferred balance from Reservation" transfer whose
        /// parent is the given folio item, scoped to the property, and returns its itemid.
        /// </summary>
        public Guid getVoidItemId(Guid folioItemID, string propertyId)
        {
            string query = "select itemid from folio_ledger_trans where parentitemid = @parentItemID and propertyid = @propertyID " +
                "and itemDetail = 'Transferred balance from Reservation'";

            SqlParameter[] sqlParam = new SqlParameter[2];
            sqlParam[0] = new SqlParameter("@parentItemID", SqlDbType.UniqueIdentifier);
            sqlParam[0].Value = folioItemID;
            sqlParam[1] = new SqlParameter("@propertyID", SqlDbType.NVarChar);
            // A null propertyId is sent as DBNull. Under standard SQL null comparison, "propertyid
            // = NULL" matches no row, so that case returns the empty Guid.
            sqlParam[1].Value = (object)propertyId ?? DBNull.Value;

            object result = SqlHelper.ExecuteScalar(ConnInnUtils, CommandType.Text, query, sqlParam);
            // ExecuteScalar returns null when the query finds no row, and the method then returns
            // an empty Guid rather than throwing.
            if (result != null) {
                return (Guid)result;
            } else return new Guid();
        }

        /// <summary>
        /// Same parameter set and promo-code rule as getInventoryRates, but it calls the
        /// derived-rates procedure. A change to one parameter list usually needs the same change
        /// here and in getMonthlyInventoryRates.
        /// </summary>
        public DataSet getDerivedInventoryRates(int adults, int persons, System.DateTime arriveDate, System.DateTime departDate, int sourceID, int townID, int clientId,
            int propertyID, int roomClassID, int roomID, string folioItemDate, int ratePlanID, string ratePromocode)
        {
            SqlParameter[] sqlParam = new SqlParameter[13];
            sqlParam[0] = new SqlParameter("@adults", SqlDbType.Int);
            sqlParam[0].Value = adults;
            sqlParam[1] = new SqlParameter("@persons", SqlDbType.Int);
            sqlParam[1].Value = persons;
            sqlParam[2] = new SqlParameter("@dateArrived", SqlDbType.DateTime);
            sqlParam[2].Value = arriveDate;
            sqlParam[3] = new SqlParameter("@dateDeparted", SqlDbType.DateTime);
            sqlParam[3].Value = departDate;
            sqlParam[4] = new SqlParameter("@sourceID", SqlDbType.Int);
            sqlParam[4].Value = sourceID;
            sqlParam[5] = new SqlParameter("@townID", SqlDbType.Int);
            sqlParam[5].Value = townID;
            sqlParam[6] = new SqlParameter("@clientID", SqlDbType.Int);
            sqlParam[6].Value = clientId;
            sqlParam[7] = new SqlParameter("@propertyID", SqlDbType.Int);
            sqlParam[7].Value = propertyID;
            sqlParam[8] = new SqlParameter("@roomClassID", SqlDbType.Int);
            sqlParam[8].Value = roomClassID;
            sqlParam[9] = new SqlParameter("@roomID", SqlDbType.Int);
            sqlParam[9].Value = roomID;
            sqlParam[10] = new SqlParameter("@FolioItemDate", SqlDbType.DateTime);
            sqlParam[10].Value = folioItemDate;
            sqlParam[11] = new SqlParameter("@ratePlanID", SqlDbType.Int);
            sqlParam[11].Value = ratePlanID;
            sqlParam[12] = new SqlParameter("@ratePromoCode", SqlDbType.NVarChar, 50);
            if (ratePromocode.Equals(string.Empty)) {
                sqlParam[12].Value = DBNull.Value;
            } else {
                sqlParam[12].Value = ratePromocode;
            }

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_derived_rates", sqlParam);
        }

        public DataSet getRateOverrideRates(int adults, int persons, System.DateTime arriveDate, System.DateTime departDate, int sourceID, int clientId,
            int propertyID, int roomClassID, int ratePlanID, string ratePromocode)
        {
            SqlParameter[] sqlParam = new SqlParameter[10];
            sqlParam[0] = new SqlParameter("@clientID", SqlDbType.Int);
            sqlParam[0].Value = clientId;
            sqlParam[1] = new SqlParameter("@propertyID", SqlDbType.Int);
            sqlParam[1].Value = propertyID;
            sqlParam[2] = new SqlParameter("@roomClassID", SqlDbType.Int);
            sqlParam[2].Value = roomClassID;
            sqlParam[3] = new SqlParameter("@sourceID", SqlDbType.Int);
            sqlParam[3].Value = sourceID;
            sqlParam[4] = new SqlParameter("@dateStart", SqlDbType.DateTime);
            sqlParam[4].Value = arriveDate;
            sqlParam[5] = new SqlParameter("@dateEnd", SqlDbType.DateTime);
            sqlParam[5].Value = departDate;
            sqlParam[6] = new SqlParameter("@adults", SqlDbType.Int);
            sqlParam[6].Value = adults;
            sqlParam[7] = new SqlParameter("@persons", SqlDbType.Int);
            sqlParam[7].Value = persons;
            sqlParam[8] = new SqlParameter("@ratePlanID", SqlDbType.Int);
            sqlParam[8].Value = ratePlanID;
            sqlParam[9] = new SqlParameter("@ratePromoCode", SqlDbType.NVarChar, 50);
            if (ratePromocode.Equals(string.Empty)) {
                sqlParam[9].Value = DBNull.Value;
            } else {
                sqlParam[9].Value = ratePromocode;
            }
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_rateOverride_rates", sqlParam);
        }

        /// <summary>
        /// Identical parameters to getInventoryRates, sent to the monthly rates procedure. The
        /// promo code must likewise be non-null, and empty text becomes DBNull.
        /// </summary>
        public DataSet getMonthlyInventoryRates(int adults, int persons, System.DateTime arriveDate, System.DateTime departDate, int sourceID, int townID, int clientId,
            int propertyID, int roomClassID, int roomID, string folioItemDate, int ratePlanID, string ratePromocode)
        {
            SqlParameter[] sqlParam = new SqlParameter[13];
            sqlParam[0] = new SqlParameter("@adults", SqlDbType.Int);
            sqlParam[0].Value = adults;
            sqlParam[1] = new SqlParameter("@persons", SqlDbType.Int);
            sqlParam[1].Value = persons;
            sqlParam[2] = new SqlParameter("@dateArrived", SqlDbType.DateTime);
            sqlParam[2].Value = arriveDate;
            sqlParam[3] = new SqlParameter("@dateDeparted", SqlDbType.DateTime);
            sqlParam[3].Value = departDate;
            sqlParam[4] = new SqlParameter("@sourceID", SqlDbType.Int);
            sqlParam[4].Value = sourceID;
            sqlParam[5] = new SqlParameter("@townID", SqlDbType.Int);
            sqlParam[5].Value = townID;
            sqlParam[6] = new SqlParameter("@clientID", SqlDbType.Int);
            sqlParam[6].Value = clientId;
            sqlParam[7] = new SqlParameter("@propertyID", SqlDbType.Int);
            sqlParam[7].Value = propertyID;
            sqlParam[8] = new SqlParameter("@roomClassID", SqlDbType.Int);
            sqlParam[8].Value = roomClassID;
            sqlParam[9] = new SqlParameter("@roomID", SqlDbType.Int);
            sqlParam[9].Value = roomID;
            sqlParam[10] = new SqlParameter("@FolioItemDate", SqlDbType.DateTime);
            sqlParam[10].Value = folioItemDate;
            sqlParam[11] = new SqlParameter("@ratePlanID", SqlDbType.Int);
            sqlParam[11].Value = ratePlanID;
            sqlParam[12] = new SqlParameter("@ratePromoCode", SqlDbType.NVarChar, 50);
            if (ratePromocode.Equals(string.Empty)) {
                sqlParam[12].Value = DBNull.Value;
            } else {
                sqlParam[12].Value = ratePromocode;
            }

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_monthly_inventoryRates", sqlParam);
        }

        //'For Folio Rates and Taxes
        public DataTable getRates(int adults, int persons, System.DateTime arriveDate, System.DateTime departDate, int sourceID, int townID, int clientId,
               int propertyID, int roomClassID, int roomID, string folioItemDate, int ratePlanID, string ratePromoCode)
        {
            // Builds a display table of distinct rates for a stay. It takes the getInventoryRates
            // result, keeps distinct rows over nine rate columns, and copies each one into a new
            // table whose money columns hold text formatted to two decimals.
            DataSet dsFolioId = getInventoryRates(adults, persons, arriveDate, departDate, sourceID, townID, clientId, propertyID, roomClassID, roomID,
                                        folioItemDate, ratePlanID, ratePromoCode);
            DataTable dtFolioRates = new DataTable();
            dtFolioRates.Columns.Add("rateID", System.Type.GetType("System.Int32"));
            dtFolioRates.Columns.Add("rateDisplayName", System.Type.GetType("System.String"));
            dtFolioRates.Columns.Add("Amount", System.Type.GetType("System.String"));
            dtFolioRates.Columns.Add("rateInterval", System.Type.GetType("System.String"));
            dtFolioRates.Columns.Add("maxAdults", System.Type.GetType("System.String"));
            dtFolioRates.Columns.Add("maxPersons", System.Type.GetType("System.String"));
            dtFolioRates.Columns.Add("perAddAdult", System.Type.GetType("System.String"));
            dtFolioRates.Columns.Add("perAddChild", System.Type.GetType("System.String"));
            dtFolioRates.Columns.Add("packageID", System.Type.GetType("System.Int32"));
            // The schema clone stands in when the procedure returns no rows, so the loop below
            // runs zero times and an empty nine-column table is returned.
            DataTable tmpDt = dsFolioId.Tables[0].Clone();
            ReservationUtils objReservationUtils = new ReservationUtils();
            if (dsFolioId.Tables[0].Rows.Count > 0)
            {
                string[] columns = new string[] {"rateID", "rateDisplayName", "Amount", "rateInterval", "maxAdults",
                                    "maxPersons", "perAddAdult", "perAddChild", "packageID"
                                 };

                //Distinct by rate Id
                tmpDt = objReservationUtils.SelectDistinct(dsFolioId.Tables[0], columns);
            }

            for (Int32 rateCount = 0; rateCount < tmpDt.Rows.Count; rateCount++)
            {
                DataRow objDr = dtFolioRates.NewRow();
                objDr["rateID"] = Convert.ToInt32(tmpDt.Rows[rateCount]["rateID"].ToString());
                objDr["rateDisplayName"] = tmpDt.Rows[rateCount]["rateDisplayName"].ToString();
                objDr["Amount"] = String.Format("{0:F2}", Convert.ToDouble(tmpDt.Rows[rateCount]["Amount"].ToString()));
                objDr["rateInterval"] = tmpDt.Rows[rateCount]["rateInterval"].ToString();
                objDr["maxAdults"] = tmpDt.Rows[rateCount]["maxAdults"].ToString();
                objDr["maxPersons"] = tmpDt.Rows[rateCount]["maxPersons"].ToString();
                // A null surcharge reads as empty text and is copied through unchanged. Any other
                // value is formatted to two decimals, so 10 becomes "10.00". perAddChild on the
                // next line follows the same rule.
                objDr["perAddAdult"] = tmpDt.Rows[rateCount]["perAddAdult"].ToString() != "" ? String.Format("{0:F2}", Convert.ToDouble(tmpDt.Rows[rateCount]["perAddAdult"].ToString())) : tmpDt.Rows[rateCount]["perAddAdult"].ToString();
                objDr["perAddChild"] = tmpDt.Rows[rateCount]["perAddChild"].ToString() != "" ? String.Format("{0:F2}", Convert.ToDouble(tmpDt.Rows[rateCount]["perAddChild"].ToString())) : tmpDt.Rows[rateCount]["perAddChild"].ToString();
                objDr["packageID"] = Convert.ToInt32(Utils.getValueForDataColumn(tmpDt.Rows[rateCount]["packageID"]));
                dtFolioRates.Rows.Add(objDr);
            }
            return dtFolioRates;
        }

        /// <summary>
        /// rateID is converted to an integer before the call, so text that is not a number throws
        /// FormatException here and never reaches the database.
        /// </summary>
        public DataSet getRateDetails(string rateID)
        {
            SqlParameter[] objSqlParam = new SqlParameter[1];

            objSqlParam[0] = new SqlParameter("@rateID", SqlDbType.Int);
            objSqlParam[0].Value = Convert.ToInt32(rateID);
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_rates_detail", objSqlParam);
        }

        /// <summary>
        /// Reads the amount column of the first row from the same rate-detail procedure as
        /// getRateDetails. An ID with no rate row makes Rows[0] throw, so callers must pass an
        /// existing rate.
        /// </summary>
        public string getRateAmount(string rateID)
        {
            DataSet dsAmount = new DataSet();

            SqlParameter[] objSqlParam = new SqlParameter[1];
            objSqlParam[0] = new SqlParameter("@rateID", SqlDbType.Int);
            objSqlParam[0].Value = rateID;
            dsAmount = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_rates_detail", objSqlParam);
            return dsAmount.Tables[0].Rows[0]["amount"].ToString();

        }

        #endregion

        #region "Saving Information to DB"

        /// <summary>
        /// Saves a folio with its billing, payment and option fields in one procedure call on the
        /// caller's command, and returns the ID the procedure hands back. When a card number is
        /// present, a card token is then requested for that saved folio. It writes the rounded
        /// credit limit back into fClass and may clear PaymentInformation.CCTokenNo.
        /// </summary>
        public int SaveFolioDetails(Int32 folioID, Int32 reservationID, Int32 accountID, Int32 folioStatusID, Int32 iMode,
                SqlCommand innCenterCommand1, string roomID, FolioClass fClass)
        {
            Int32 itemAdded = 0;
            try
            {
                SqlParameter[] sqlParamArray = new SqlParameter[53];
                sqlParamArray[0] = new SqlParameter("@iMode", SqlDbType.Int);
                sqlParamArray[0].Value = iMode;
                sqlParamArray[1] = new SqlParameter("@folioID", SqlDbType.Int);
                sqlParamArray[1].Value = folioID;
                sqlParamArray[2] = new SqlParameter("@accountid", SqlDbType.Int);
                sqlParamArray[2].Value = accountID;
                sqlParamArray[3] = new SqlParameter("@reservationid", SqlDbType.Int);
                sqlParamArray[3].Value = reservationID;
                sqlParamArray[4] = new SqlParameter("@folioStatusID", SqlDbType.Int);
                sqlParamArray[4].Value = folioStatusID;
                sqlParamArray[5] = new SqlParameter("@folioName", SqlDbType.Char);
                sqlParamArray[5].Value = fClass.FolioName;
                sqlParamArray[6] = new SqlParameter("@folioDescription", SqlDbType.Char);
                sqlParamArray[6].Value = fClass.FolioDescription;
                sqlParamArray[7] = new SqlParameter("@roomID", SqlDbType.Int);
                // Account folios never store a room, whatever roomID is passed. A null roomID is
                // also sent as DBNull, and any other text is converted by the Int parameter when
                // the command runs.
                if (roomID == null || fClass.FolioType == (Int32)innConstants.enumFolioType.Account)
                {
                    sqlParamArray[7].Value = System.DBNull.Value;
                }
                else
                {
                    sqlParamArray[7].Value = roomID;
                }
                sqlParamArray[8] = new SqlParameter("@isDefault", SqlDbType.Int);
                // The master-folio flag becomes DEFAULTIDONE or DEFAULTIDZERO, the same pair
                // getFolioIDForAccount tests isDefault against when it looks for the default
                // folio.
                sqlParamArray[8].Value = fClass.IsMasterFolio ? innConstants.DEFAULTIDONE : innConstants.DEFAULTIDZERO;
                sqlParamArray[9] = new SqlParameter("@referenceID", SqlDbType.Int);
                // The minus-one value marks "no reference" and is sent as DBNull. The house
                // account, telephone access level, GC account and GC ID fields below follow the
                // same rule.
                if (fClass.TransAccountRefID == innConstants.DefaultIDMinusOne)
                {
                    sqlParamArray[9].Value = System.DBNull.Value;
                }
                else
                {
                    sqlParamArray[9].Value = fClass.TransAccountRefID;
                }
                sqlParamArray[10] = new SqlParameter("@folioType", SqlDbType.Int);
                sqlParamArray[10].Value = fClass.FolioType;

                sqlParamArray[11] = new SqlParameter("@salutation", SqlDbType.NVarChar);    // 'Bill Information Starts from here
                sqlParamArray[12] = new SqlParameter("@firstName", SqlDbType.NVarChar);
                sqlParamArray[13] = new SqlParameter("@lastName", SqlDbType.NVarChar);

                sqlParamArray[14] = new SqlParameter("@phoneCountryCode", SqlDbType.NVarChar);
                sqlParamArray[15] = new SqlParameter("@phoneAreaCode", SqlDbType.NVarChar);
                sqlParamArray[16] = new SqlParameter("@phoneNumber", SqlDbType.NVarChar);
                sqlParamArray[17] = new SqlParameter("@phoneExtension", SqlDbType.NVarChar);

                sqlParamArray[18] = new SqlParameter("@altPhoneCountryCode", SqlDbType.NVarChar);
                sqlParamArray[19] = new SqlParameter("@altPhoneAreaCode", SqlDbType.NVarChar);
                sqlParamArray[20] = new SqlParameter("@altPhoneNumber", SqlDbType.NVarChar);
                sqlParamArray[21] = new SqlParameter("@altPhoneExtension", SqlDbType.NVarChar);

                sqlParamArray[22] = new SqlParameter("@faxCountryCode", SqlDbType.NVarChar);
                sqlParamArray[23] = new SqlParameter("@faxAreaCode", SqlDbType.NVarChar);
                sqlParamArray[24] = new SqlParameter("@faxNumber", SqlDbType.NVarChar);
                sqlParamArray[25] = new SqlParameter("@faxExtension", SqlDbType.NVarChar);

                sqlParamArray[26] = new SqlParameter("@email", SqlDbType.NVarChar);
                sqlParamArray[27] = new SqlParameter("@address1", SqlDbType.NVarChar);
                sqlParamArray[28] = new SqlParameter("@address2", SqlDbType.NVarChar);
                sqlParamArray[29] = new SqlParameter("@address3", SqlDbType.NVarChar);

                sqlParamArray[30] = new SqlParameter("@city", SqlDbType.NVarChar);
                sqlParamArray[31] = new SqlParameter("@territoryID", SqlDbType.Int);
                sqlParamArray[32] = new SqlParameter("@postalCode", SqlDbType.NVarChar);
                sqlParamArray[33] = new SqlParameter("@countryID", SqlDbType.Int);
                sqlParamArray[34] = new SqlParameter("@paymentTypeID", SqlDbType.Int);
                sqlParamArray[35] = new SqlParameter("@accountNumber", SqlDbType.NVarChar);
                sqlParamArray[36] = new SqlParameter("@dateExpiration", SqlDbType.NVarChar);
                sqlParamArray[37] = new SqlParameter("@billingNotes", SqlDbType.NVarChar);

                // Fill information
                sqlParamArray[11].Value = fClass.BillInformation.Salutation;
                sqlParamArray[12].Value = fClass.BillInformation.FirstName;
                sqlParamArray[13].Value = fClass.BillInformation.LastName;

                sqlParamArray[14].Value = fClass.BillInformation.PhoneCountryCode;
                // The area code parameters are always DBNull. Only country code, number and
                // extension carry data, with the number first passed through
                // Utils.ReplaceRepeatedSpecialCharacter. The alternate phone and fax do the same.
                sqlParamArray[15].Value = DBNull.Value;
                sqlParamArray[16].Value = Utils.ReplaceRepeatedSpecialCharacter(fClass.BillInformation.PhoneNumber);
                sqlParamArray[17].Value = fClass.BillInformation.PhoneExtention;

                sqlParamArray[18].Value = fClass.BillInformation.AltPhonecountryCode;
                sqlParamArray[19].Value = DBNull.Value;
                sqlParamArray[20].Value = Utils.ReplaceRepeatedSpecialCharacter(fClass.BillInformation.AltPhoneNumber);
                sqlParamArray[21].Value = fClass.BillInformation.AltPhoneExtention;

                sqlParamArray[22].Value = fClass.BillInformation.FaxCountryCode;
                sqlParamArray[23].Value = DBNull.Value;
                sqlParamArray[24].Value = Utils.ReplaceRepeatedSpecialCharacter(fClass.BillInformation.FaxNumber);
                sqlParamArray[25].Value = fClass.BillInformation.FaxExtention;

                sqlParamArray[26].Value = fClass.BillInformation.Email;
                sqlParamArray[27].Value = fClass.BillInformation.Address1;
                sqlParamArray[28].Value = fClass.BillInformation.Address2;
                sqlParamArray[29].Value = fClass.BillInformation.Address3;
                sqlParamArray[30].Value = fClass.BillInformation.City;

                // An empty territory is sent as DBNull. Any other text is converted with
                // Convert.ToInt32, so a non-numeric value throws before the procedure runs.
                if (fClass.BillInformation.TerritoryId != string.Empty)
                {
                    sqlParamArray[31].Value = Convert.ToInt32(fClass.BillInformation.TerritoryId);
                }
                else {
                    sqlParamArray[31].Value = System.DBNull.Value;
                }
                sqlParamArray[32].Value = fClass.BillInformation.PostalCode;
                // An empty country does not become DBNull: it falls back to the value 1. A filled
                // value is converted to an integer and throws on non-numeric text.
                if (fClass.BillInformation.CountryID != string.Empty)
                {
                    sqlParamArray[33].Value = Convert.ToInt32(fClass.BillInformation.CountryID);
                }
                else { 
                    sqlParamArray[33].Value = 1;
                }

                if ((fClass.BillingTypeID != string.Empty))
                {
                    sqlParamArray[34].Value = fClass.BillingTypeID;
                }
                else {
                    sqlParamArray[34].Value = System.DBNull.Value;
                }
                // Card fields are filled only when PaymentInformation exists and has a card
                // number. @billingNotes is DBNull in both branches, so this method never stores
                // billing notes.
                if (fClass.PaymentInformation != null && !Utils.IsStringEmptyOrNull(fClass.PaymentInformation.CreditCardNo))
                {
                    // A stored token is preferred over the raw card number for @accountNumber. The
                    // raw number is written only when CCTokenNo is null or empty.
                    sqlParamArray[35].Value = (!Utils.IsStringEmptyOrNull(fClass.PaymentInformation.CCTokenNo) ? fClass.PaymentInformation.CCTokenNo : fClass.PaymentInformation.CreditCardNo);
                    sqlParamArray[36].Value = fClass.PaymentInformation.ExpDate;
                    sqlParamArray[37].Value = System.DBNull.Value;
                }
                else
                {
                    sqlParamArray[35].Value = System.DBNull.Value;
                    sqlParamArray[36].Value = System.DBNull.Value;
                    sqlParamArray[37].Value = System.DBNull.Value;
                }

                sqlParamArray[38] = new SqlParameter("@sameAsParent", SqlDbType.Bit);
                sqlParamArray[38].Value = fClass.SameAsParent;
                sqlParamArray[39] = new SqlParameter("@paymentReferenceID", SqlDbType.Int);
                if (fClass.PaymentReferenceID == string.Empty)
                {
                    sqlParamArray[39].Value = System.DBNull.Value;
                }
                else
                {
                    sqlParamArray[39].Value = fClass.PaymentReferenceID;
                }
                sqlParamArray[40] = new SqlParameter("@houseAccountID", SqlDbType.Int);
                if (fClass.HouseAccountID == innConstants.DefaultIDMinusOne)
                {
                    sqlParamArray[40].Value = System.DBNull.Value;
                }
                else
                {
                    sqlParamArray[40].Value = fClass.HouseAccountID;
                }
                // With no routing option, the parameter is typed BigInt with no value. ADO.NET
                // sends a null Value as a request for the procedure's default. Otherwise the value
                // is converted to Int32, and the constructor infers an Int parameter from it.
                sqlParamArray[41] = fClass.ChargeRoutingOption == string.Empty ? new SqlParameter("@chargeRoutingOption", SqlDbType.BigInt) : new SqlParameter("@chargeRoutingOption", Convert.ToInt32(fClass.ChargeRoutingOption));
                sqlParamArray[42] = new SqlParameter("@creditLimit", SqlDbType.Money);
                // A zero credit limit, compared with DEFAULTIDZERO, means "no limit" and is sent
                // as DBNull.
                if (fClass.CreditLimit == innConstants.DEFAULTIDZERO)
                {
                    sqlParamArray[42].Value = System.DBNull.Value;
                }
                else
                {
                    // The rounded limit is written back into fClass, so the caller's object holds
                    // the same value that was saved.
                    fClass.CreditLimit = Utils.getRoundValue(fClass.CreditLimit);
                    sqlParamArray[42].Value = fClass.CreditLimit;
                }
                sqlParamArray[43] = new SqlParameter("@accessLevel", SqlDbType.Int);
                if (fClass.AccessTelephoneLevel == innConstants.DefaultIDMinusOne)
                {
                    sqlParamArray[43].Value = System.DBNull.Value;
                }
                else
                {
                    sqlParamArray[43].Value = fClass.AccessTelephoneLevel;
                }
                sqlParamArray[44] = new SqlParameter("@blockID", SqlDbType.Int);
                sqlParamArray[44].Value = fClass.BlockID;
                sqlParamArray[45] = new SqlParameter("@gcAccountID", SqlDbType.Int);
                if (fClass.GCAccountID == innConstants.DefaultIDMinusOne)
                {
                    sqlParamArray[45].Value = System.DBNull.Value;
                }
                else
                {
                    sqlParamArray[45].Value = fClass.GCAccountID;
                }
                sqlParamArray[46] = new SqlParameter("@gcID", SqlDbType.Int);
                if (fClass.GCID == innConstants.DefaultIDMinusOne)
                {
                    sqlParamArray[46].Value = System.DBNull.Value;
                }
                else
                {
                    sqlParamArray[46].Value = fClass.GCID;
                }
                sqlParamArray[47] = new SqlParameter("@enforceDeposite", SqlDbType.Bit);
                sqlParamArray[47].Value = fClass.IsEnforceDepositeRequirement;
                sqlParamArray[48] = new SqlParameter("@CreditCardRequired", SqlDbType.Bit);
                sqlParamArray[48].Value = fClass.IsCreditCardRequired;
                sqlParamArray[49] = new SqlParameter("@posPosting", SqlDbType.Bit);
                sqlParamArray[49].Value = fClass.POSPosting;
                // Whenever PaymentInformation exists, its last four digits are sent, even when no
                // card number is set. Only a missing PaymentInformation sends DBNull.
                sqlParamArray[50] = new SqlParameter("@ccLast4Digits", SqlDbType.NVarChar);
                if (fClass.PaymentInformation != null) {
                    sqlParamArray[50].Value = fClass.PaymentInformation.CCLast4Digits;
                } else {
                    sqlParamArray[50].Value = System.DBNull.Value;
                }
                sqlParamArray[51] = new SqlParameter("@movieRestrictions", SqlDbType.Int);
                sqlParamArray[51].Value = fClass.MovieRestrictions;
                sqlParamArray[52] = new SqlParameter("@suppressFolioPrint", SqlDbType.Bit);
                // When SuppressPrinting is null, the parameter's Value is left unset, so the
                // procedure gets its default rather than an explicit DBNull.
                if (fClass.SuppressPrinting.HasValue) {
                    sqlParamArray[52].Value = fClass.SuppressPrinting.Value;
                }
                innCenterCommand1.CommandText = "save_Folio_Details";
                innCenterCommand1.CommandType = CommandType.StoredProcedure;
                setParametersToSqlCommand(sqlParamArray, innCenterCommand1);
                // The first column of the first row is taken as the saved folio's ID. If the
                // procedure returns no row, ExecuteScalar gives null and Convert.ToInt32 turns it
                // into 0.
                itemAdded = Convert.ToInt32(innCenterCommand1.ExecuteScalar());

                // This step runs after the save because the token request below needs itemAdded,
                // the ID of the folio just written.
                if ((fClass.PaymentInformation != null) && (fClass.PaymentInformation.CreditCardNo != string.Empty))
                {
                    // A card number that differs from OldCreditCard makes any stored token stale,
                    // so the token is cleared. That forces a new token request for the new number.
                    if (fClass.PaymentInformation.CreditCardNo != fClass.PaymentInformation.OldCreditCard)
                    {
                        fClass.PaymentInformation.CCTokenNo = string.Empty;
                    }
                    if ((fClass.PaymentInformation.CCTokenNo == string.Empty))
                    {
                        // Asks TokenProvider for a token built from the billing name and the card
                        // details, tagged with the property, the saved folio ID and the Folio
                        // link. It runs on the same command, so it joins the caller's connection
                        // and transaction.
                        TokenProvider.GetCCToken(new PaymentInfo((fClass.BillInformation.FirstName + " " + fClass.BillInformation.LastName), fClass.PaymentInformation.CreditCardNo, fClass.PaymentInformation.ExpDate, string.Empty,
                                                                fClass.PaymentInformation.Address1, fClass.PaymentInformation.Address2, fClass.PaymentInformation.City,
                                                                fClass.PaymentInformation.State, fClass.PaymentInformation.PostalCode, true, null, null, -1, fClass.PaymentInformation.CCTokenNo, fClass.PaymentInformation.CCLast4Digits),
                                                                fClass.PropertyID, itemAdded, innConstants.PaymentProcessingSource.IBE_DirectReservation, innConstants.PaymentProcessingSystemLink.Folio, innCenterCommand1);
                    }

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return itemAdded;

        }

        /// <summary>
        /// Returns the sub-transactions of one folio item, identified by the item's Guid together
        /// with its folio.
        /// </summary>
        public DataSet getTransactionList(Guid itemID, int folioID)
        {
            SqlParameter[] sqlParam = new SqlParameter[2];
            sqlParam[0] = new SqlParameter("@itemID", SqlDbType.UniqueIdentifier);
            sqlParam[0].Value = itemID;
            sqlParam[1] = new SqlParameter("@folioID", SqlDbType.Int);
            sqlParam[1].Value = folioID;
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_folio_item_subtransactions", sqlParam);
        }

        #endregion

        #region "Get Ledger Account and Status Types"

        /// <summary>
        /// Queries only on the first call or after the field is reset to null. Later calls on this
        /// instance return the same DataSet object, so changes a caller makes to it are seen by
        /// everyone else.
        /// </summary>
        public DataSet getLedgerAccountTypesDS()
        {
            if (dsLedgerAccountTypes == null)
            {
                dsLedgerAccountTypes = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_ledgerAccount_Types");
            }
            return dsLedgerAccountTypes;
        }

        /// <summary>
        /// Cached the same way as the ledger account types, in dsStatusTypes.
        /// </summary>
        public DataSet getStatusTypesDS()
        {
            if (dsStatusTypes == null)
            {
                dsStatusTypes = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_Active_Types");
            }
            return dsStatusTypes;
        }

        /// <summary>
        /// Binds the folio status list to the drop-down, showing foliostatusname and posting
        /// foliostatusid. With no DataMember set, a DataSet source binds its first table, so the
        /// procedure must return the status rows first.
        /// </summary>
        public void setFolioStatusList(DropDownList dropdown)
        {
            dropdown.DataSource = getFolioStatusList();
            dropdown.DataTextField = "foliostatusname";
            dropdown.DataValueField = "foliostatusid";
            dropdown.DataBind();
        }

        /// <summary>
        /// Unlike the three get...DS lookups, this list is not cached: every call, including each
        /// setFolioStatusList, runs the procedure again.
        /// </summary>
        public DataSet getFolioStatusList()
        {
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_folio_status_list");
        }

        /// <summary>
        /// Cached the same way as the other two lookups, in dsItemStatusTypes.
        /// </summary>
        public DataSet getItemStatusTypesDS()
        {
            if (dsItemStatusTypes == null)
            {
                dsItemStatusTypes = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_sys_itemStatus_list");
            }
            return dsItemStatusTypes;

        }
        #endregion

        #region "Get Categories, Folio Properties, Ledger Account Types, Status

        /// <summary>
        /// accountID defaults to -1 when a caller has no account to scope by. The other four values
        /// are passed through as given.
        /// </summary>
        public DataSet GetFolioCategories(int clientID, int propertyID, int ledgerAccountID, string systemLedgerAccount, int accountID = -1)
        {

            SqlParameter[] objSqlParam = new SqlParameter[5];

            objSqlParam[0] = new SqlParameter("@clientID", SqlDbType.Int);
            objSqlParam[0].Value = clientID;
            objSqlParam[1] = new SqlParameter("@propertyID", SqlDbType.Int);
            objSqlParam[1].Value = propertyID;
            objSqlParam[2] = new SqlParameter("@ledgerAccountID", SqlDbType.Int);
            objSqlParam[2].Value = ledgerAccountID;
            objSqlParam[3] = new SqlParameter("@systemLedgerAccount", SqlDbType.NVarChar);
            objSqlParam[3].Value = systemLedgerAccount;
            objSqlParam[4] = new SqlParameter("@accountID", SqlDbType.Int);
            objSqlParam[4].Value = accountID;


            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_ledgerAccount_Categories", objSqlParam);

        }

        /// <summary>
        /// Fills the drop-down through the shared Utils helper on this class's connection, passing
        /// an empty string as the last argument.
        /// </summary>
        public void FillFolioProperties(DropDownList drpFolioProperty, int clientID, int townID, int iUserID)
        {
            Utils.FillPropertyListWithInsertItem(drpFolioProperty, clientID, townID, iUserID, ConnInnUtils, "");
        }

        public DataSet GetFolioPaymentMethods(int clientID, int propertyID)
        {
            return GetFolioPaymentMethods(clientID, propertyID, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne);
        }

        public DataSet GetFolioPaymentMethods(int clientID, int propertyID, int pFolioTypeMode)
        {
            return GetFolioPaymentMethods(clientID, propertyID, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne, pFolioTypeMode, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne);
        }
        /// <summary>
        /// The six-, eight- and nine-argument overloads all fix the folio type mode at DEFAULTIDONE
        /// and fill any IDs they lack with minus one before calling the full overload.
        /// </summary>
        public DataSet GetFolioPaymentMethods(int pClientID, int pPropertyID, int pGuestID, int pCompanyID, int pTravelAgentID, int pHouseAccountID)
        {
            return GetFolioPaymentMethods(pClientID, pPropertyID, pGuestID, pCompanyID, pTravelAgentID, pHouseAccountID, innConstants.DEFAULTIDONE, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne);
        }
        public DataSet GetFolioPaymentMethods(int pClientID, int pPropertyID, int pGuestID, int pCompanyID, int pTravelAgentID, int pHouseAccountID, int pGCAccountID, int pGCID)
        {
            return GetFolioPaymentMethods(pClientID, pPropertyID, pGuestID, pCompanyID, pTravelAgentID, pHouseAccountID, innConstants.DEFAULTIDONE, pGCAccountID, pGCID, innConstants.DefaultIDMinusOne);
        }
        public DataSet GetFolioPaymentMethods(int pClientID, int pPropertyID, int pGuestID, int pCompanyID, int pTravelAgentID, int pHouseAccountID, int pGCAccountID, int pGCID, int resID)
        {
            return GetFolioPaymentMethods(pClientID, pPropertyID, pGuestID, pCompanyID, pTravelAgentID, pHouseAccountID, innConstants.DEFAULTIDONE, pGCAccountID, pGCID, resID);
        }
        public DataSet GetFolioPaymentMethods(int pClientID, int pPropertyID, int pGuestID, int pCompanyID, int pTravelAgentID, int pHouseAccountID, int pFolioTypeMode, int pGCAccountID, int pGCID, int resID)
        {

            SqlParameter[] objSqlParam = new SqlParameter[9];

            objSqlParam[0] = new SqlParameter("@clientID", SqlDbType.Int);
            objSqlParam[0].Value = pClientID;
            objSqlParam[1] = new SqlParameter("@propertyID", SqlDbType.Int);
            objSqlParam[1].Value = pPropertyID;
            objSqlParam[2] = new SqlParameter("@companyID", SqlDbType.Int);
            objSqlParam[2].Value = pCompanyID;
            objSqlParam[3] = new SqlParameter("@travelAgentID", SqlDbType.Int);
            objSqlParam[3].Value = pTravelAgentID;
            objSqlParam[4] = new SqlParameter("@houseAccountID", SqlDbType.Int);
            objSqlParam[4].Value = pHouseAccountID;
            objSqlParam[5] = new SqlParameter("@userID", SqlDbType.Int);
            if (pFolioTypeMode == (int)innConstants.enumFolioType.House)
            {
                objSqlParam[5].Value = innConstants.DEFAULTIDZERO;
            }
            else
            {
                objSqlParam[5].Value = SessionData.UserID;
            }
            // These three parameters use the name-and-value constructor, so SqlClient infers their
            // Int type from the boxed int rather than having it declared.
            objSqlParam[6] = new SqlParameter("@gCAccountID", pGCAccountID);
            objSqlParam[7] = new SqlParameter("@gCID", pGCID);
            objSqlParam[8] = new SqlParameter("@reservationID", resID);

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_paymentmethods_ByProperty", objSqlParam);
        }

        public DataSet GetFolioPaymentMethodsForAdvDeposit(int pClientID, int pPropertyID, int pGuestID, int pCompanyID, int pTravelAgentID, int pHouseAccountID, int pFolioTypeMode, int pGCAccountID, int pGCID, int resID)
        {

            SqlParameter[] objSqlParam = new SqlParameter[9];

            objSqlParam[0] = new SqlParameter("@clientID", SqlDbType.Int);
            objSqlParam[0].Value = pClientID;
            objSqlParam[1] = new SqlParameter("@propertyID", SqlDbType.Int);
            objSqlParam[1].Value = pPropertyID;
            objSqlParam[2] = new SqlParameter("@companyID", SqlDbType.Int);
            objSqlParam[2].Value = pCompanyID;
            objSqlParam[3] = new SqlParameter("@travelAgentID", SqlDbType.Int);
            objSqlParam[3].Value = pTravelAgentID;
            objSqlParam[4] = new SqlParameter("@houseAccountID", SqlDbType.Int);
            objSqlParam[4].Value = pHouseAccountID;
            objSqlParam[5] = new SqlParameter("@userID", SqlDbType.Int);
            objSqlParam[5].Value = innConstants.DEFAULTIDZERO;
            objSqlParam[6] = new SqlParameter("@gCAccountID", pGCAccountID);
            objSqlParam[7] = new SqlParameter("@gCID", pGCID);
            objSqlParam[8] = new SqlParameter("@reservationID", resID);

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_paymentmethods_ByProperty", objSqlParam);
        }

        public DataSet GetFolioPaymentMethodsForDistribution(int clientID)
        {

            SqlParameter[] objSqlParam = new SqlParameter[2];

            objSqlParam[0] = new SqlParameter("@clientID", SqlDbType.Int);
            objSqlParam[0].Value = clientID;
            objSqlParam[1] = new SqlParameter("@active", SqlDbType.Int);
            objSqlParam[1].Value = innConstants.DEFAULTIDONE;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_distributionMethods", objSqlParam);

        }

        /// <summary>
        /// Turns the procedure's rows into a two-column table by position. Column 0 becomes
        /// RateTaxID and column 1 RateTaxName, so reordering the procedure's output changes what
        /// lands here. A null column 0 reads as empty text and fails the integer conversion.
        /// </summary>
        public DataTable GetFolioRatesTaxes(int propertyID, int ledgerAccTypeId)
        {

            SqlParameter[] objSqlParam = new SqlParameter[2];

            objSqlParam[0] = new SqlParameter("@propertyID", SqlDbType.Int);
            objSqlParam[0].Value = propertyID;
            objSqlParam[1] = new SqlParameter("@ledgerAccTypeId", SqlDbType.Int);
            objSqlParam[1].Value = ledgerAccTypeId;

            DataSet objDS = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_rateortax", objSqlParam);
            DataTable dt = new DataTable();
            DataRow objDR;
            dt.Columns.Add("RateTaxID", System.Type.GetType("System.Int32"));
            dt.Columns.Add("RateTaxName", System.Type.GetType("System.String"));
            for (Int32 intCnt = 0; intCnt <= objDS.Tables[0].Rows.Count - 1; intCnt++)
            {
                objDR = dt.NewRow();
                objDR["RateTaxID"] = Convert.ToInt32(objDS.Tables[0].Rows[intCnt][0].ToString());
                objDR["RateTaxName"] = objDS.Tables[0].Rows[intCnt][1].ToString();
                dt.Rows.Add(objDR);
            }
            return dt;

        }

        /// <summary>
        /// Calls the same procedure as GetFolioRatesTaxes but returns its first table untouched,
        /// with the procedure's own column names and types.
        /// </summary>
        public DataTable GetFolioRates(int propertyID, int ledgerAccTypeId)
        {

            SqlParameter[] objSqlParam = new SqlParameter[2];

            objSqlParam[0] = new SqlParameter("@propertyID", SqlDbType.Int);
            objSqlParam[0].Value = propertyID;
            objSqlParam[1] = new SqlParameter("@ledgerAccTypeId", SqlDbType.Int);
            objSqlParam[1].Value = ledgerAccTypeId;

            DataSet objDS = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_rateortax", objSqlParam);
            DataTable dt = objDS.Tables[0];

            return dt;

        }

        #endregion

        #region "Method to Save Folio Item"

        /// <summary>
        /// The caller builds the whole parameter array, and this method only attaches it to the
        /// shared command. It returns the procedure's first scalar as an integer, or 0 when no row
        /// comes back.
        /// </summary>
        public int SaveFolioItem(SqlParameter[] arParameters, SqlCommand innCenterCommand1)
        {
            innCenterCommand1.CommandText = "save_folio_item";
            innCenterCommand1.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(arParameters, innCenterCommand1);
            return Convert.ToInt32(innCenterCommand1.ExecuteScalar());
        }

        /// <summary>
        /// Converts the procedure's scalar to text and then to a Guid. A missing row makes ToString
        /// throw, and text that is not a Guid makes the constructor throw.
        /// </summary>
        public Guid getParentID(SqlParameter[] arParameters, SqlCommand innCenterCommand1)
        {
            innCenterCommand1.CommandText = "get_fItem_parentID";
            innCenterCommand1.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(arParameters, innCenterCommand1);
            return new Guid(innCenterCommand1.ExecuteScalar().ToString());
        }

        /// <summary>
        /// Returns the first column of the first row as the category, or -1 when the procedure
        /// returns no rows.
        /// </summary>
        public int GetReservationCategory(int clientID)
        {

            SqlParameter[] objSqlParam = new SqlParameter[1];

            objSqlParam[0] = new SqlParameter("@clientID", SqlDbType.Int);
            objSqlParam[0].Value = clientID;
            DataSet objDataSet = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.getReservationCategory", objSqlParam);
            if (objDataSet.Tables[0].Rows.Count > 0)
            {
                return Convert.ToInt32(objDataSet.Tables[0].Rows[0][0]);
            }
            return -1;

        }

        /// <summary>
        /// Returns null for an empty ledger account ID instead of querying. Non-empty text must be
        /// numeric, or Convert.ToInt32 throws.
        /// </summary>
        public DataSet GetPaymentType(string strLedgerAccountID)
        {
            if (strLedgerAccountID != string.Empty)
            {
                SqlParameter[] objSqlParam = new SqlParameter[1];

                objSqlParam[0] = new SqlParameter("@ledgerAccountID", SqlDbType.Int);
                objSqlParam[0].Value = Convert.ToInt32(strLedgerAccountID);

                return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_CreditCardStatus", objSqlParam);
            }
            else {
                return null;
            }

        }

        /// <summary>
        /// Returns false for an empty ID, for no data set, for no rows, and for any flag other than
        /// true.
        /// </summary>
        public bool IsCreditCard(string pLedgerAccountID)
        {
            bool isCreditCard = false;
            DataSet dsPaymentType = GetPaymentType(pLedgerAccountID);
            // An empty ledger account ID gives no data set, which means "not a credit card".
            if (dsPaymentType == null) {
                return isCreditCard;
            }
            DataTable dtbl = dsPaymentType.Tables[0];
            if (dtbl.Rows.Count == 0) {
                return isCreditCard;
            }
            // A bit column reaches the DataRow as a bool, whose ToString is "True", so this text
            // comparison matches only a true flag.
            if (dtbl.Rows[0]["isCreditcard"].ToString() == "True")
            {
                isCreditCard = true;
            }
            return isCreditCard;
        }

        /// <summary>
        /// Checks the caller's payment-method table first and asks the database only when that
        /// table is missing, empty, has no row for the ID, or holds a null flag.
        /// </summary>
        public bool IsCreditCard(string pLedgerAccountID, DataTable pDtPaymentMethods)
        {
            bool creditCard = false;
            if (pDtPaymentMethods == null || pDtPaymentMethods.Rows.Count == 0)
            {
                return IsCreditCard(pLedgerAccountID);
            }
            // The ID is written inside quotes in the DataTable filter, so the match uses the
            // value's text against the ledgerAccountId column.
            DataRow[] dr = pDtPaymentMethods.Select("ledgerAccountId='" + pLedgerAccountID + "'");
            if (dr.Length > 0 && !Convert.IsDBNull(dr[0]["isCreditCard"]))
            {
                // In this table the flag is compared with "1", not "True", so the payment-method
                // table is expected to hold it as a number. A bool true here would give false.
                if (dr[0]["isCreditCard"].ToString() == "1")
                {
                    creditCard = true;
                }
                else
                {
                    creditCard = false;
                }
            }
            else
            {
                creditCard = IsCreditCard(pLedgerAccountID);
            }
            return creditCard;

        }

        /// <summary>
        /// Clears the shared command's parameters because this procedure is called with none.
        /// Otherwise parameters left from the previous call would be sent with it. It returns the
        /// scalar as an integer, or 0 when no row comes back.
        /// </summary>
        public int GetMaxFolioItemID(SqlCommand innCenterCommand)
        {
            innCenterCommand.CommandText = "get_max_folioItemId";
            innCenterCommand.CommandType = CommandType.StoredProcedure;
            innCenterCommand.Parameters.Clear();
            return Convert.ToInt32(innCenterCommand.ExecuteScalar());

        }

        /// <summary>
        /// Converts the ID to an integer and returns ledgerAccountName from the first row. An
        /// unknown ID leaves no row, so Rows[0] throws.
        /// </summary>
        public string getLedgerAccountName(string pLedgerAccountID)
        {

            SqlParameter[] objSqlParam = new SqlParameter[1];

            objSqlParam[0] = new SqlParameter("@ledgerAccountID", SqlDbType.Int);
            objSqlParam[0].Value = Convert.ToInt32(pLedgerAccountID);

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_Payment_Methods", objSqlParam).Tables[0].Rows[0]["ledgerAccountName"].ToString();

        }

        /// <summary>
        /// Prefers the caller's payment-method table. The name read there comes from
        /// originalLedgerAccountName, while the database fallback reads ledgerAccountName.
        /// </summary>
        public string getLedgerAccountName(string pLedgerAccountID, DataTable pDtPaymentMethod)
        {
            string ledgerAccountName = string.Empty;
            // A null table is replaced by an empty match array before Select is called, so the
            // fallback test below can check dr.Length without a null check.
            DataRow[] dr = pDtPaymentMethod == null ? new DataRow[0] : pDtPaymentMethod.Select("ledgerAccountId='" + pLedgerAccountID + "'");
            if (pDtPaymentMethod == null || pDtPaymentMethod.Rows.Count == 0 || dr.Length == 0)
            {
                ledgerAccountName = getLedgerAccountName(pLedgerAccountID);
            }
            else
            {
                ledgerAccountName = dr[0]["originalLedgerAccountName"].ToString();
            }
            return ledgerAccountName;
        }

        /// <summary>
        /// Returns true only when the item has a row and that row's dateStatement is not null. A
        /// missing row and a null date both count as "not on a statement".
        /// </summary>
        public bool getFolioItemStatementStatus(int transactionID)
        {

            SqlParameter[] objSqlParam = new SqlParameter[1];

            objSqlParam[0] = new SqlParameter("@transactionID", SqlDbType.Int);
            objSqlParam[0].Value = transactionID;

            DataSet objDataSet = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_folioItem_statement_status", objSqlParam);
            if (objDataSet.Tables[0].Rows.Count == 0 || objDataSet.Tables[0].Rows[0]["dateStatement"].Equals(System.DBNull.Value))
            {
                return false;
            }
            else {
                return true;
            }


        }

        /// <summary>
        /// taxItemID is text in an Int parameter and is converted only when the command runs, so
        /// non-numeric text fails at execution.
        /// </summary>
        public DataSet getTaxItemDetails(string taxItemID)
        {
            SqlParameter[] sqlParam = new SqlParameter[1];
            sqlParam[0] = new SqlParameter("@taxItemID", SqlDbType.Int);
            sqlParam[0].Value = taxItemID;
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_taxitem_detail", sqlParam);
        }

        /// <summary>
        /// Uses the same user rule as getFolioIDForAccount: the session user is sent only when
        /// reservationID is the minus-one value, and DBNull otherwise.
        /// </summary>
        public DataSet getFolios(Int32 reservationID, Int32 accountID)
        {
            SqlParameter[] sqlParam = new SqlParameter[3];
            sqlParam[0] = new SqlParameter("@reservationID", SqlDbType.Int);
            sqlParam[0].Value = reservationID;
            sqlParam[1] = new SqlParameter("@accountID", SqlDbType.Int);
            sqlParam[1].Value = accountID;
            sqlParam[2] = new SqlParameter("@userId", SqlDbType.Int);
            if (reservationID == innConstants.DefaultIDMinusOne)
            {
                sqlParam[2].Value = SessionData.UserID;
            }
            else
            {
                sqlParam[2].Value = System.DBNull.Value;
            }
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_folios", sqlParam);
        }

        /// <summary>
        /// Reads the folios on the caller's command into a five-column table made by
        /// createDataColumnsForFolios. Other columns the procedure returns are dropped.
        /// </summary>
        public DataTable getFolios(int reservationID, int accountID, SqlCommand folioCommandObj)
        {

            DataTable dtFolios = new DataTable();
            createDataColumnsForFolios(dtFolios);

            SqlParameter[] sqlParam = new SqlParameter[3];
            sqlParam[0] = new SqlParameter("@reservationID", SqlDbType.Int);
            sqlParam[0].Value = reservationID;
            sqlParam[1] = new SqlParameter("@accountID", SqlDbType.Int);
            sqlParam[1].Value = accountID;
            sqlParam[2] = new SqlParameter("@userId", SqlDbType.Int);
            if (reservationID == innConstants.DefaultIDMinusOne)
            {
                sqlParam[2].Value = SessionData.UserID;
            }
            else
            {
                sqlParam[2].Value = System.DBNull.Value;
            }

            folioCommandObj.CommandText = "get_folios";
            folioCommandObj.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(sqlParam, folioCommandObj);
            SqlDataReader sqlDRFolios = folioCommandObj.ExecuteReader();

            while (sqlDRFolios.Read())
            {
                DataRow drow = dtFolios.NewRow();
                drow.BeginEdit();
                drow["folioID"] = sqlDRFolios["folioID"];
                drow["accountID"] = sqlDRFolios["accountID"];
                drow["reservationID"] = sqlDRFolios["reservationID"];
                drow["folioStatusID"] = sqlDRFolios["folioStatusID"];
                drow["roomID"] = sqlDRFolios["roomID"];
                drow.EndEdit();
                dtFolios.Rows.Add(drow);

                // Accepting each row right after adding it marks it Unchanged rather than Added. A
                // later GetChanges or data adapter update therefore sees no pending inserts from
                // this load.
                drow.AcceptChanges();
            }
            // Closed before returning so the caller can reuse the command and its connection,
            // which can hold only one open reader.
            sqlDRFolios.Close();

            return dtFolios;

        }

        /// <summary>
        /// Adds the five Int32 columns that getFolios fills. The table must not already have
        /// columns with these names, or Columns.Add throws DuplicateNameException.
        /// </summary>
        public void createDataColumnsForFolios(DataTable dtFolios)
        {

            DataColumn foliosColumn = new DataColumn("folioID", Type.GetType("System.Int32"));
            dtFolios.Columns.Add(foliosColumn);

            foliosColumn = new DataColumn("accountID", Type.GetType("System.Int32"));
            dtFolios.Columns.Add(foliosColumn);

            foliosColumn = new DataColumn("reservationID", Type.GetType("System.Int32"));
            dtFolios.Columns.Add(foliosColumn);

            foliosColumn = new DataColumn("folioStatusID", Type.GetType("System.Int32"));
            dtFolios.Columns.Add(foliosColumn);

            foliosColumn = new DataColumn("roomID", Type.GetType("System.Int32"));
            dtFolios.Columns.Add(foliosColumn);

        }

        /// <summary>
        /// Returns only the first table of the charge routing procedure's result.
        /// </summary>
        public DataTable getChargeRoutingOptions()
        {
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_chargeRouting_options").Tables[0];
        }

        /// <summary>
        /// Sends the lists of new and voided template item IDs, with minus-one text standing in for
        /// an empty list, plus the copy flag and the session user. It runs on the caller's command.
        /// </summary>
        public void SynchronizeTemplateItems(string pItemIdForNewItems, string pItemIdForVoidedItems, bool pCopyNewFolioItemToPickedReservation, SqlCommand innCenterCommand)
        {

            int copyNewFolioToPickedReservation = 0;

            SqlParameter[] sqlParam = new SqlParameter[4];

            // Identical lists cancel out: the new list is dropped, so the same items are not both
            // added and voided. For example, new "a,b" and voided "a,b" become new = minus-one
            // text and voided = "a,b".
            if (pItemIdForNewItems == pItemIdForVoidedItems)
            {
                pItemIdForNewItems = String.Empty;
            }
            // Both checks run after the equality test, so two empty lists end up as the minus-one
            // string in both parameters rather than as empty text.
            if (pItemIdForNewItems == String.Empty)
            {
                pItemIdForNewItems = innConstants.DefaultIDMinusOneString;
            }
            if (pItemIdForVoidedItems == String.Empty)
            {
                pItemIdForVoidedItems = innConstants.DefaultIDMinusOneString;
            }
            // The bool becomes 1 or 0 for the bit parameter, defaulting to 0.
            if (pCopyNewFolioItemToPickedReservation) {
                copyNewFolioToPickedReservation = 1;
            }

            sqlParam[0] = new SqlParameter("@newItemslist", SqlDbType.NVarChar);
            sqlParam[0].Value = pItemIdForNewItems;
            sqlParam[1] = new SqlParameter("@voidItemslist", SqlDbType.NVarChar);
            sqlParam[1].Value = pItemIdForVoidedItems;
            sqlParam[2] = new SqlParameter("@CopyNewFolioItemToPickedReservation", SqlDbType.Bit);
            sqlParam[2].Value = copyNewFolioToPickedReservation;
            sqlParam[3] = new SqlParameter("@userUpdate", SqlDbType.Int);
            sqlParam[3].Value = SessionData.UserID;

            innCenterCommand.CommandText = "dbo.synchronizeTemplateItems_for_groups";
            innCenterCommand.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(sqlParam, innCenterCommand);
            innCenterCommand.ExecuteNonQuery();

        }

        /// <summary>
        /// Synchronizes group template items for one block, room change and date range in a single
        /// procedure call on the caller's command, with the user and tax exemption passed in
        /// explicitly.
        /// </summary>
        public void SynchronizeTemplateItemsForAdvancedGroups(int pClientID, int pPropertyID, int pBlockID, int pAssignedRoomID, int pUnAssignedRoomID, int pReservationID, DateTime pStartDate, DateTime pEndDate, int pUserID, bool isTaxExempt, SqlCommand innCenterCommand)
        {

            SqlParameter[] sqlParam = new SqlParameter[10];

            sqlParam[0] = new SqlParameter("@iClientID", SqlDbType.Int);
            sqlParam[0].Value = pClientID;
            sqlParam[1] = new SqlParameter("@iPropertyID", SqlDbType.Int);
            sqlParam[1].Value = pPropertyID;
            sqlParam[2] = new SqlParameter("@blockID", SqlDbType.Int);
            sqlParam[2].Value = pBlockID;
            sqlParam[3] = new SqlParameter("@assignRoomID", SqlDbType.Int);
            sqlParam[3].Value = pAssignedRoomID;
            sqlParam[4] = new SqlParameter("@unassignRoomID", SqlDbType.Int);
            sqlParam[4].Value = pUnAssignedRoomID;
            sqlParam[5] = new SqlParameter("@reservationID", SqlDbType.Int);
            sqlParam[5].Value = pReservationID;
            sqlParam[6] = new SqlParameter("@dStartdate", SqlDbType.DateTime);
            sqlParam[6].Value = pStartDate;
            sqlParam[7] = new SqlParameter("@dEnddate", SqlDbType.DateTime);
            sqlParam[7].Value = pEndDate;
            sqlParam[8] = new SqlParameter("@userUpdate", SqlDbType.Int);
            sqlParam[8].Value = pUserID;
            sqlParam[9] = new SqlParameter("@taxExempt", SqlDbType.Bit);
            sqlParam[9].Value = isTaxExempt;

            innCenterCommand.CommandText = "dbo.synchronizeTemplateItems_for_groups_GQ";
            innCenterCommand.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(sqlParam, innCenterCommand);
            // Throws only when the procedure reports exactly zero affected rows. ExecuteNonQuery
            // returns -1 when the procedure reports no row counts, and that value passes this
            // check.
            if (innCenterCommand.ExecuteNonQuery() == 0)
            {
                throw new Exception("Advanvced Group Folio synchronization failed");
            }

        }

        /// <summary>
        /// Returns the procedure's scalar as an integer, which is 0 if it returns no row. The
        /// meaning of other values is left to the caller.
        /// </summary>
        public Int32 chkDateLocked(DateTime dateEffective, int propertyID)
        {

            SqlParameter[] sqlParam = new SqlParameter[2];

            sqlParam[0] = new SqlParameter("@dateEffective", SqlDbType.DateTime);
            sqlParam[0].Value = dateEffective;
            sqlParam[1] = new SqlParameter("@propertyID", SqlDbType.Int);
            sqlParam[1].Value = propertyID;

            return Convert.ToInt32(SqlHelper.ExecuteScalar(ConnInnUtils, CommandType.StoredProcedure, "check_date_locked", sqlParam));
        }

        public string getFolioDueDate(int folioID, Guid itemID)
        {
            SqlParameter[] sqlParam = new SqlParameter[3];

            sqlParam[0] = new SqlParameter("@clientID", SqlDbType.Int);
            sqlParam[0].Value = SessionData.ClientID;
            sqlParam[1] = new SqlParameter("@folioID", SqlDbType.Int);
            sqlParam[1].Value = folioID;
            sqlParam[2] = new SqlParameter("@itemID", SqlDbType.UniqueIdentifier);
            sqlParam[2].Value = itemID;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "Get_folioitems_Duedate", sqlParam).Tables[0].Rows[0][0].ToString();
        }

        /// <summary>
        /// Same procedure with the client passed in and two extra parameters. isNewItem defaults to
        /// false, and dateEffective defaults to a fixed date string.
        /// </summary>
        public string getFolioDueDate(int clientID, int folioID, Guid itemID, string dateEffective = "01/01/1900", bool isNewItem = false)
        {
            SqlParameter[] sqlParam = new SqlParameter[5];

            sqlParam[0] = new SqlParameter("@clientID", SqlDbType.Int);
            sqlParam[0].Value = clientID;
            sqlParam[1] = new SqlParameter("@folioID", SqlDbType.Int);
            sqlParam[1].Value = folioID;
            sqlParam[2] = new SqlParameter("@itemID", SqlDbType.UniqueIdentifier);
            sqlParam[2].Value = itemID;
            sqlParam[3] = new SqlParameter("@isNewItem", SqlDbType.Bit);
            sqlParam[3].Value = isNewItem;
            sqlParam[4] = new SqlParameter("@dateEffective", SqlDbType.DateTime);
            // The text is parsed with Convert.ToDateTime under the current culture, so its day and
            // month order must suit that culture. Only the date part is sent.
            sqlParam[4].Value = Convert.ToDateTime(dateEffective).Date;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "Get_folioitems_Duedate", sqlParam).Tables[0].Rows[0][0].ToString();
        }

        /// <summary>
        /// Returns the payment details recorded for a folio.
        /// </summary>
        public DataSet getPaymentItemsDetails(int folioID)
        {
            SqlParameter[] sqlParam = new SqlParameter[1];

            sqlParam[0] = new SqlParameter("@FolioID", SqlDbType.Int);
            sqlParam[0].Value = folioID;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "Get_payment_Details", sqlParam);
        }

        /// <summary>
        /// IsPaymentItemId tells the procedure whether itemID is the paying item or the item being
        /// paid.
        /// </summary>
        public DataSet getItemPaymentDetails(Guid itemID, bool IsPaymentItemId)
        {
            SqlParameter[] sqlParam = new SqlParameter[2];

            sqlParam[0] = new SqlParameter("@itemID", SqlDbType.UniqueIdentifier);
            sqlParam[0].Value = itemID;
            sqlParam[1] = new SqlParameter("@IsPaymentItemId", SqlDbType.Bit);
            sqlParam[1].Value = IsPaymentItemId;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "Get_item_payment_Details", sqlParam);
        }

        /// <summary>
        /// Writes one payment allocation, for one item paid by one payment item, on the caller's
        /// command. The two save methods below write through the same procedure name with a
        /// different parameter set, so changing its signature affects all three.
        /// </summary>
        public void InsertPaymentItemDetails(FolioItemPayment folioItemPayment, SqlCommand innCenterCommand)
        {
            SqlParameter[] sqlParam = new SqlParameter[7];

            sqlParam[0] = new SqlParameter("@FolioID", SqlDbType.Int);
            sqlParam[0].Value = folioItemPayment.FolioID;
            sqlParam[1] = new SqlParameter("@itemID", SqlDbType.UniqueIdentifier);
            sqlParam[1].Value = folioItemPayment.ItemID;
            sqlParam[2] = new SqlParameter("@paymentItemID", SqlDbType.UniqueIdentifier);
            sqlParam[2].Value = folioItemPayment.PaymentItemID;
            sqlParam[3] = new SqlParameter("@paidamount", SqlDbType.Money);
            sqlParam[3].Value = folioItemPayment.PaidAmount;
            sqlParam[4] = new SqlParameter("@userInsert", SqlDbType.Int);
            sqlParam[4].Value = folioItemPayment.UserInserted;
            sqlParam[5] = new SqlParameter("@IsAdvanceDeposit", SqlDbType.Bit);
            sqlParam[5].Value = folioItemPayment.IsAdvanceDeposit;
            sqlParam[6] = new SqlParameter("@IsVoid", SqlDbType.Bit);
            sqlParam[6].Value = folioItemPayment.IsVoid;
            innCenterCommand.CommandText = "save_payment_Details";
            innCenterCommand.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(sqlParam, innCenterCommand);
            innCenterCommand.ExecuteNonQuery();
        }

        public void InsertPaymentItemDetailsTable(DataTable folioItemPaymentTable, SqlCommand innCenterCommand)
        {
            SqlParameter sqlParam = new SqlParameter();

            sqlParam.ParameterName = "@folioItemsTable";
            // A Structured parameter sends the DataTable as a table-valued parameter, so its
            // columns must match, in order and type, the table type the procedure declares.
            sqlParam.SqlDbType = SqlDbType.Structured;
            sqlParam.Value = folioItemPaymentTable;

            // The parameter is appended straight to the command without the helper. The command is
            // shared, so parameters left from an earlier call are cleared first.
            innCenterCommand.Parameters.Clear();
            innCenterCommand.Parameters.Add(sqlParam);

            innCenterCommand.CommandText = "save_payment_Details";
            innCenterCommand.CommandType = CommandType.StoredProcedure;
            innCenterCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Sends the allocations as one XML document together with a flag for payments drawn from
        /// an advance deposit. It runs on the caller's command.
        /// </summary>
        public void InsertPaymentItemDetailsXml(string folioItemPaymentXml, bool isFromAdvanceDeposit, SqlCommand innCenterCommand)
        {
            SqlParameter[] sqlParam = new SqlParameter[2];

            sqlParam[0] = new SqlParameter("@paymentdetailxml", SqlDbType.Xml);
            sqlParam[0].Value = folioItemPaymentXml;

            sqlParam[1] = new SqlParameter("@PaidFromAdvancedDeposit", SqlDbType.Bit);
            sqlParam[1].Value = isFromAdvanceDeposit;

            innCenterCommand.CommandText = "save_payment_Details";
            innCenterCommand.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(sqlParam, innCenterCommand);
            innCenterCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Calls the advance-deposit update procedure for one folio item, with the session user
        /// recorded as inserter. isPayment defaults to true.
        /// </summary>
        public void VoidAdvanceDepositPayment(Guid folioItemID, Int32 clientId, Int32 propertyId, string accountledgertype, SqlCommand innCenterCommand, Boolean isPayment = true)
        {
            SqlParameter[] sqlParam = new SqlParameter[6];

            sqlParam[0] = new SqlParameter("@ItemID", SqlDbType.UniqueIdentifier);
            sqlParam[0].Value = folioItemID;

            sqlParam[1] = new SqlParameter("@isPayment", SqlDbType.Bit);
            sqlParam[1].Value = isPayment;
            sqlParam[2] = new SqlParameter("@ClientId", SqlDbType.Int);
            sqlParam[2].Value = clientId;
            sqlParam[3] = new SqlParameter("@PropertyId", SqlDbType.Int);
            sqlParam[3].Value = propertyId;
            sqlParam[4] = new SqlParameter("@systemLedgerAccount", SqlDbType.NVarChar);
            sqlParam[4].Value = accountledgertype;
            sqlParam[5] = new SqlParameter("@UserInsert", SqlDbType.Int);
            sqlParam[5].Value = SessionData.UserID;

            innCenterCommand.CommandText = "update_AdvanceDeposit";
            innCenterCommand.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(sqlParam, innCenterCommand);
            innCenterCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Posts one item. The same Guid text goes into both item lists, and the audit date is
        /// today's date from the server's local clock.
        /// </summary>
        public void VoidFolioItemPost(Guid itemID, SqlCommand innCenterCommand)
        {
            SqlParameter[] objSqlParam = new SqlParameter[6];

            objSqlParam[0] = new SqlParameter("@itemIDs", SqlDbType.NVarChar);
            objSqlParam[0].Value = itemID.ToString();
            objSqlParam[1] = new SqlParameter("@clientID", SqlDbType.Int);
            objSqlParam[1].Value = SessionData.ClientID;
            objSqlParam[2] = new SqlParameter("@userAudited", SqlDbType.Int);
            objSqlParam[2].Value = SessionData.UserID;
            objSqlParam[3] = new SqlParameter("@dateAudited", SqlDbType.DateTime);
            // DateTime.Now.Date drops the time, so the audit date is the local midnight of the
            // current day, not the property's own time zone.
            objSqlParam[3].Value = DateTime.Now.Date;
            objSqlParam[4] = new SqlParameter("@IsIncRelize", SqlDbType.Int);
            objSqlParam[4].Value = innUserContainer.IsIncrementalRelization;
            objSqlParam[5] = new SqlParameter("@itemIDs_Res", SqlDbType.NVarChar);
            objSqlParam[5].Value = itemID.ToString();

            innCenterCommand.CommandText = "post_transactions";
            innCenterCommand.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(objSqlParam, innCenterCommand);
            innCenterCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Same posting procedure as VoidFolioItemPost, but with the caller's prepared item list
        /// passed unchanged into both list parameters.
        /// </summary>
        public void BulkReservationPost(string itemIDs, SqlCommand innCenterCommand)
        {
            SqlParameter[] objSqlParam = new SqlParameter[6];

            objSqlParam[0] = new SqlParameter("@itemIDs", SqlDbType.NVarChar);
            objSqlParam[0].Value = itemIDs;
            objSqlParam[1] = new SqlParameter("@clientID", SqlDbType.Int);
            objSqlParam[1].Value = SessionData.ClientID;
            objSqlParam[2] = new SqlParameter("@userAudited", SqlDbType.Int);
            objSqlParam[2].Value = SessionData.UserID;
            objSqlParam[3] = new SqlParameter("@dateAudited", SqlDbType.DateTime);
            objSqlParam[3].Value = DateTime.Now.Date;
            objSqlParam[4] = new SqlParameter("@IsIncRelize", SqlDbType.Int);
            objSqlParam[4].Value = innUserContainer.IsIncrementalRelization;
            objSqlParam[5] = new SqlParameter("@itemIDs_Res", SqlDbType.NVarChar);
            objSqlParam[5].Value = itemIDs;

            innCenterCommand.CommandText = "post_transactions";
            innCenterCommand.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(objSqlParam, innCenterCommand);
            innCenterCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// The folio ID is sent as NVarChar, so tempFolioId is passed as text in whatever form the
        /// procedure expects.
        /// </summary>
        public void BulkReservationCheckout(string tempFolioId, SqlCommand innCenterCommand)
        {
            SqlParameter[] objSqlParam = new SqlParameter[2];

            objSqlParam[0] = new SqlParameter("@FolioID", SqlDbType.NVarChar);
            objSqlParam[0].Value = tempFolioId;
            objSqlParam[1] = new SqlParameter("@userAudited", SqlDbType.Int);
            objSqlParam[1].Value = SessionData.UserID;

            innCenterCommand.CommandText = "save_IncrementalRelize_Checkout";
            innCenterCommand.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(objSqlParam, innCenterCommand);
            innCenterCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Voids an advance deposit while routing an item from one folio to another.
        /// isSameReservationFolios and isPayment both default to true.
        /// </summary>
        public void VoidRouteItemAdvanceDepositPayment(Guid folioItemID, Int32 clientId, Int32 propertyId, string accountledgertype,
            SqlCommand innCenterCommand, int fromFolioId, int toFolioId, int folioAccountType, bool isSameReservationFolios = true, Boolean isPayment = true)
        {
            SqlParameter[] sqlParam = new SqlParameter[11];

            sqlParam[0] = new SqlParameter("@ItemID", SqlDbType.UniqueIdentifier);
            sqlParam[0].Value = folioItemID;

            sqlParam[1] = new SqlParameter("@isPayment", SqlDbType.Bit);
            sqlParam[1].Value = isPayment;
            sqlParam[2] = new SqlParameter("@ClientId", SqlDbType.Int);
            sqlParam[2].Value = clientId;
            sqlParam[3] = new SqlParameter("@PropertyId", SqlDbType.Int);
            sqlParam[3].Value = propertyId;
            sqlParam[4] = new SqlParameter("@systemLedgerAccount", SqlDbType.NVarChar);
            sqlParam[4].Value = accountledgertype;
            sqlParam[5] = new SqlParameter("@UserInsert", SqlDbType.Int);
            sqlParam[5].Value = SessionData.UserID;
            sqlParam[6] = new SqlParameter("@FromFolioId", SqlDbType.Int);
            sqlParam[6].Value = fromFolioId;
            sqlParam[7] = new SqlParameter("@ToFolioId", SqlDbType.Int);
            sqlParam[7].Value = toFolioId;
            sqlParam[8] = new SqlParameter("@isSameReservationFolios", SqlDbType.Bit);
            sqlParam[8].Value = isSameReservationFolios;
            sqlParam[9] = new SqlParameter("@folioAccountType", SqlDbType.Int);
            sqlParam[9].Value = folioAccountType;
            sqlParam[10] = new SqlParameter("@isAging", SqlDbType.Bit);
            // The aging flag is true only while innUserContainer reports the aged receivables run
            // as IsRunning_True.
            sqlParam[10].Value = (innUserContainer.RunningAgedReceivables == (int)innConstants.RunningReceivables.IsRunning_True);

            innCenterCommand.CommandText = "VoidAdvanceDeposits";
            innCenterCommand.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(sqlParam, innCenterCommand);
            innCenterCommand.ExecuteNonQuery();
        }
        #endregion

        #region "Pickup Folio Items"

        public DataSet getFolioItemsForPickup(Int32 blockID, DateTime startDate, DateTime endDate, Int32 roomClassId, Boolean isNewReservation, Int32 reservationId, Boolean isNewlyAssigned, Int32 assignRoomId)
        {

            SqlParameter[] objSqlParam = new SqlParameter[8];
            objSqlParam[0] = new SqlParameter("@blockID", SqlDbType.Int);
            objSqlParam[0].Value = blockID;
            objSqlParam[1] = new SqlParameter("@dStartdate", SqlDbType.DateTime);
            objSqlParam[1].Value = startDate;
            objSqlParam[2] = new SqlParameter("@dEnddate", SqlDbType.DateTime);
            objSqlParam[2].Value = endDate;
            objSqlParam[3] = new SqlParameter("@roomClassID", SqlDbType.Int);
            objSqlParam[3].Value = roomClassId;
            objSqlParam[4] = new SqlParameter("@isNewReservation", SqlDbType.Bit);
            objSqlParam[4].Value = isNewReservation;
            objSqlParam[5] = new SqlParameter("@reservationID", SqlDbType.Int);
            objSqlParam[5].Value = reservationId;
            objSqlParam[6] = new SqlParameter("@isNewlyassigned", SqlDbType.Bit);
            objSqlParam[6].Value = isNewlyAssigned;
            objSqlParam[7] = new SqlParameter("@assignRoomID", SqlDbType.Int);
            objSqlParam[7].Value = assignRoomId;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_blockDetails_wrapper", objSqlParam);
        }
        public DataSet getFolioItemsForPickup(Int32 blockID, DateTime startDate, DateTime endDate, Int32 roomClassId, Boolean isNewReservation, Int32 reservationId, Boolean isNewlyAssigned, Int32 assignRoomId, Int32 pickupType)
        {

            SqlParameter[] objSqlParam = new SqlParameter[9];
            objSqlParam[0] = new SqlParameter("@blockID", SqlDbType.Int);
            objSqlParam[0].Value = blockID;
            objSqlParam[1] = new SqlParameter("@dStartdate", SqlDbType.DateTime);
            objSqlParam[1].Value = startDate;
            objSqlParam[2] = new SqlParameter("@dEnddate", SqlDbType.DateTime);
            objSqlParam[2].Value = endDate;
            objSqlParam[3] = new SqlParameter("@roomClassID", SqlDbType.Int);
            objSqlParam[3].Value = roomClassId;
            objSqlParam[4] = new SqlParameter("@isNewReservation", SqlDbType.Bit);
            objSqlParam[4].Value = isNewReservation;
            objSqlParam[5] = new SqlParameter("@reservationID", SqlDbType.Int);
            objSqlParam[5].Value = reservationId;
            objSqlParam[6] = new SqlParameter("@isNewlyassigned", SqlDbType.Bit);
            objSqlParam[6].Value = isNewlyAssigned;
            objSqlParam[7] = new SqlParameter("@assignRoomID", SqlDbType.Int);
            objSqlParam[7].Value = assignRoomId;
            objSqlParam[8] = new SqlParameter("@pickupType", SqlDbType.Int);
            objSqlParam[8].Value = pickupType;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_blockDetails_wrapper", objSqlParam);
        }

        /// <summary>
        /// Returns the folio details found for a block.
        /// </summary>
        public DataSet getFolioDetailsByBlockID(int blockID)
        {

            SqlParameter[] objSqlParam = new SqlParameter[1];
            objSqlParam[0] = new SqlParameter("@blockID", SqlDbType.Int);
            objSqlParam[0].Value = blockID;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "getFolioIdByBlockID", objSqlParam);
        }

        /// <summary>
        /// reservationIDs is sent as one VarChar value, so several reservations travel as a single
        /// string in whatever form the procedure splits.
        /// </summary>
        public void copyNotesToReservations(int accountId, string reservationIDs)
        {
            try
            {
                SqlParameter[] objSqlParam = new SqlParameter[2];

                objSqlParam[0] = new SqlParameter("@accountID", SqlDbType.Int);
                objSqlParam[0].Value = accountId;
                objSqlParam[1] = new SqlParameter("@reservation_ids", SqlDbType.VarChar);
                objSqlParam[1].Value = reservationIDs;

                SqlHelper.ExecuteNonQuery(ConnInnUtils, CommandType.StoredProcedure, "copy_notes", objSqlParam);

            }
            catch (Exception err)
            {
                throw err;
            }
        }
        /// <summary>
        /// blockID is passed as text in an NVarChar parameter, unlike getFolioDetailsByBlockID,
        /// which takes an int.
        /// </summary>
        public DataSet fillPreviewFolioLineItems(string blockID)
        {

            SqlParameter[] objSqlParam = new SqlParameter[1];

            objSqlParam[0] = new SqlParameter("@blockID", SqlDbType.NVarChar);
            objSqlParam[0].Value = blockID;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_PreviewFolio_LineItems", objSqlParam);
        }

        /// <summary>
        /// Returns the current time at the property, not a time zone. It reads the property's time
        /// zone ID from the database and converts the server's current local time into that zone.
        /// </summary>
        public DateTime GetPropertyTimeZone(int propertyId)
        {
            SqlParameter[] sqlParam = new SqlParameter[1];

            sqlParam[0] = new SqlParameter("@PropertyId", SqlDbType.NVarChar);
            sqlParam[0].Value = propertyId;

            // A procedure that returns no row leaves ExecuteScalar null, so ToString throws. A
            // returned ID reaches the conversion below as text.
            string timeZone = SqlHelper.ExecuteScalar(ConnInnUtils, CommandType.StoredProcedure, "get_Property_Timezone", sqlParam).ToString();
            // The ID must be a system time zone known to the server, such as "Eastern Standard
            // Time" on Windows, or TimeZoneNotFoundException is thrown. DateTime.Now is local, so
            // the server's own zone is the starting point.
            DateTime propertyCurrentTimeZone = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(
                DateTime.Now,
                timeZone);
            return propertyCurrentTimeZone;
        }

        #endregion
    }
}
