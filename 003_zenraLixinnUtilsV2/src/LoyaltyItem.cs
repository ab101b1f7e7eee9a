/*
 * Loads, edits and saves a loyalty item and its links to ledger accounts, rate plans and room
 * classes through stored procedures on the ConnInnUtils connection. The detailed constructor reads
 * the item and its associations straight away, while the connection-only constructor leaves the
 * item at ID -1 as a new record. saveLoyaltyItem writes the item through the caller-supplied
 * LoyaltyItemComObj command and keeps the ID it returns. It then reuses that command to save each
 * non-null association table as a comma-separated ID list. The list and picklist methods are
 * independent queries, and each database method rethrows failures as an ApplicationException
 * prefixed with its own name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
{
    public class LoyaltyItem : innUtilBase
    {
        /// <summary>
        /// -1 marks an item that is not loaded or saved. setLoyaltyItemDetails skips loading for
        /// it, and Save_LoyaltyItem receives it as the item ID.
        /// </summary>
        private int loyaltyItemID = -1;
        private string loyaltyItemName = String.Empty;
        private string loyaltyItemDescription = String.Empty;
        private string loyaltyItemDisplayName = String.Empty;
        private int propertyID = 0;
        private int clientID = 0;
        private double loyaltyItemValue;
        private int categoryID = 0;
        private int loyaltyItemType;
        private int isNight = 0;
        private int active = 0;
        /// <summary>
        /// Must be set by the caller before saveLoyaltyItem, as a command whose connection can
        /// execute. The item save and each association save run through it, with CommandText and
        /// CommandType replaced every time.
        /// </summary>
        private SqlCommand loyaltyItemComObj;
        private String propertyName;
        /// <summary>
        /// Built during a load with the columns from CreateAssignLedgAccTable. Each loaded row gets
        /// mode "E".
        /// </summary>
        private DataTable associatedLedgerAccounts;
        private DataTable associatedRatePlans;
        private DataTable associatedRoomClass;

        /// <summary>
        /// userUpdate, loginID and dateUpdate are filled from the stored row on load.
        /// saveLoyaltyItem sends its pUserID argument instead of the userUpdate field.
        /// </summary>
        private int userUpdate = 0;
        private String loginID;
        private DateTime dateUpdate;

        public SqlCommand LoyaltyItemComObj
        {
            get { return loyaltyItemComObj; }
            set { loyaltyItemComObj = value; }
        }

        public DataTable AssociatedLedgerAccounts
        {
            get { return associatedLedgerAccounts; }
            set { associatedLedgerAccounts = value; }
        }

        public DataTable AssociatedRatePlans
        {
            get { return associatedRatePlans; }
            set { associatedRatePlans = value; }
        }

        public DataTable AssociatedRoomClass
        {
            get { return associatedRoomClass; }
            set { associatedRoomClass = value; }
        }

        public int PropertyID
        {
            get { return propertyID; }
            set { propertyID = value; }
        }
        public int ClientID
        {
            get { return clientID; }
            set { clientID = value; }
        }
        public string PropertyName
        {
            get { return propertyName; }
            set { propertyName = value; }
        }

        public int LoyaltyItemID
        {
            get { return loyaltyItemID; }
            set { loyaltyItemID = value; }
        }

        public String LoyaltyItemName
        {
            get { return loyaltyItemName; }
            set { loyaltyItemName = value; }
        }

        public String LoyaltyItemDescription
        {
            get { return loyaltyItemDescription; }
            set { loyaltyItemDescription = value; }
        }

        public String LoyaltyItemDisplayName
        {
            get { return loyaltyItemDisplayName; }
            set { loyaltyItemDisplayName = value; }
        }

        public double LoyaltyItemValue
        {
            get { return loyaltyItemValue; }
            set { loyaltyItemValue = value; }
        }

        public int CategoryID
        {
            get { return categoryID; }
            set { categoryID = value; }
        }
        public int LoyaltyItemType
        {
            get { return loyaltyItemType; }
            set { loyaltyItemType = value; }
        }
        public int IsNight
        {
            get { return isNight; }
            set { isNight = value; }
        }
        public int Active
        {
            get { return active; }
            set { active = value; }
        }
        public int UserUpdate
        {
            get { return userUpdate; }
            set { userUpdate = value; }
        }
        public string LoginID
        {
            get { return loginID; }
            set { loginID = value; }
        }
        public DateTime DateUpdate
        {
            get { return dateUpdate; }
            set { dateUpdate = value; }
        }
        /// <summary>
        /// Sets only the connection, leaving loyaltyItemID at -1 so the object starts as a new,
        /// unsaved item with no associations loaded.
        /// </summary>
        public LoyaltyItem(SqlConnection conInnUtilsConnection)
        {
            ConnInnUtils = conInnUtilsConnection;
        }

        /// <summary>
        /// Sets identity and context fields before setLoyaltyItemDetails runs, because the rate
        /// plan query reads clientID and the room class query reads propertyID from the fields. Any
        /// failure, including one from loading, is rewrapped with the constructor's name, so the
        /// message carries both prefixes.
        /// </summary>
        public LoyaltyItem(int entityID, int pItemID, int pPropertyID, string pPropertyName, SqlConnection pConInnUtilsConnection, int pClientID)
        {
            try
            {
                ConnInnUtils = pConInnUtilsConnection;
                loyaltyItemID = pItemID;
                this.propertyID = pPropertyID;
                this.propertyName = pPropertyName;
                this.clientID = pClientID;
                setLoyaltyItemDetails();
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Loyalty_Item.Loyalty_Item constructor " + ex.Message);
            }
        }

        /// <summary>
        /// Runs only for a saved item. It reads the detail DataSet, copies row 0 of table 0 into
        /// the fields, turns the ledger account rows into associatedLedgerAccounts, then fetches
        /// rate plans and room classes. The order matters: fillLoyaltyItemProperties replaces
        /// propertyID with the stored value before the room class query uses it.
        /// </summary>
        private void setLoyaltyItemDetails()
        {
            try
            {
                if (loyaltyItemID != -1)
                {
                    DataSet dsLoyaltyItemDetail = get_LoyaltyItem_detail(loyaltyItemID);
                    if (dsLoyaltyItemDetail != null && dsLoyaltyItemDetail.Tables.Count > 0)
                        fillLoyaltyItemProperties(dsLoyaltyItemDetail.Tables[0]);

                    // A fresh table is built on each load, so ledger rows from an earlier load do
                    // not carry over into this one.
                    associatedLedgerAccounts = new DataTable();
                    associatedLedgerAccounts = CreateAssignLedgAccTable(associatedLedgerAccounts);

                    if (dsLoyaltyItemDetail.Tables.Count >= 1)
                    {
                        foreach (DataRow dr in dsLoyaltyItemDetail.Tables[1].Rows)
                        {
                            DataRow drLedgAcc = associatedLedgerAccounts.NewRow();
                            drLedgAcc["ledgerAccountID"] = dr["ledgerAccountID"].ToString();
                            drLedgAcc["ledgerAccountName"] = dr["ledgerAccountName"].ToString();
                            // Rows read from the database are marked "E". CreateAssignLedgAccTable
                            // gives this column a Hidden mapping.
                            drLedgAcc["mode"] = "E";
                            associatedLedgerAccounts.Rows.Add(drLedgAcc);
                        }
                    }
                    DataSet ds = new DataSet();
                    ds = get_Loyalty_Assc_ratePlans_list();
                    // When a query returns no tables, the association field keeps its earlier
                    // value. On a fresh object that value is null, and saveLoyaltyItem then skips
                    // that association.
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        associatedRatePlans = ds.Tables[0];
                    }
                    ds = get_Loyalty_Assc_roomClass_list();
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        associatedRoomClass = ds.Tables[0];
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Loyalty_Item.setLoyaltyItemDetails " + ex.Message);
            }
        }

        /// <summary>
        /// Reads only the first row, so an empty table makes Rows[0] throw. Most columns go through
        /// ToString and then Convert, so a DBNull becomes an empty string that fails to parse.
        /// active, userUpdate and dateUpdate are converted directly, and a DBNull there throws as
        /// well. loginID uses Convert.ToString, which turns DBNull into an empty string.
        /// </summary>
        private void fillLoyaltyItemProperties(DataTable dtLoyaltyItemDetail)
        {
            try
            {
                propertyID = Convert.ToInt32(dtLoyaltyItemDetail.Rows[0]["propertyID"].ToString());
                loyaltyItemName = dtLoyaltyItemDetail.Rows[0]["LoyaltyItemName"].ToString();
                loyaltyItemDescription = dtLoyaltyItemDetail.Rows[0]["LoyaltyItemDescription"].ToString();
                loyaltyItemDisplayName = dtLoyaltyItemDetail.Rows[0]["LoyaltyItemDisplayName"].ToString();
                loyaltyItemValue = Convert.ToDouble(dtLoyaltyItemDetail.Rows[0]["LoyaltyItemValue"].ToString());
                categoryID = Convert.ToInt32(dtLoyaltyItemDetail.Rows[0]["category"].ToString());
                loyaltyItemType = Convert.ToInt32(dtLoyaltyItemDetail.Rows[0]["LoyaltyItemType"].ToString());
                active = Convert.ToInt32(dtLoyaltyItemDetail.Rows[0]["active"]);
                userUpdate = Convert.ToInt32(dtLoyaltyItemDetail.Rows[0]["userUpdate"]);
                loginID = Convert.ToString(dtLoyaltyItemDetail.Rows[0]["loginID"]);
                dateUpdate = Convert.ToDateTime(dtLoyaltyItemDetail.Rows[0]["dateUpdate"]);
                this.IsNight = Convert.ToInt32(dtLoyaltyItemDetail.Rows[0]["isNight"].ToString());
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Loyalty_Item.fillLoyaltyItemProperties " + ex.Message);
            }
        }

        public DataSet getLoyaltyTypeList()
        {
            try
            {

                // Takes no parameters and returns the DataSet from get_LoyaltyItemTypes as
                // SqlHelper produces it.
                return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_LoyaltyItemTypes");

            }
            catch (Exception ex)
            {
                throw new ApplicationException("Loyalty_Item.getLoyaltyTypeList " + ex.Message);
            }
        }

        /// <summary>
        /// setLoyaltyItemDetails reads the item fields from table 0 of this result and the ledger
        /// accounts, with ledgerAccountID and ledgerAccountName, from table 1.
        /// </summary>
        public DataSet get_LoyaltyItem_detail(int Loyalty_ItemID)
        {
            DataSet ds = new DataSet();
            try
            {
                SqlParameter[] sqlArray = new SqlParameter[1];
                sqlArray[0] = new SqlParameter("@LoyaltyItemID", Loyalty_ItemID);

                ds = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_LoyaltyItem_detail", sqlArray);
                return ds;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Loyalty_Item.get_LoyaltyItem_detail " + ex.Message);
            }
        }

        /// <summary>
        /// Uses the loyaltyItemID and clientID fields rather than arguments, so it reflects
        /// whichever item this object holds. For an unsaved item it sends -1.
        /// </summary>
        public DataSet get_Loyalty_Assc_ratePlans_list()
        {
            DataSet ds = new DataSet();
            try
            {
                List<SqlParameter> sqlArray = new List<SqlParameter>();
                sqlArray.Add(new SqlParameter("@LoyaltyItemID", loyaltyItemID));
                sqlArray.Add(new SqlParameter("@clientID", clientID));
                ds = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_Loyalty_Assc_ratePlans_list", sqlArray.ToArray());
                return ds;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Loyalty_Item.get_Loyalty_Assc_ratePlans_list " + ex.Message);
            }
        }

        /// <summary>
        /// Same pattern with the propertyID field. After a load, that field holds the property
        /// stored on the item, which may differ from the one passed to the constructor.
        /// </summary>
        public DataSet get_Loyalty_Assc_roomClass_list()
        {
            DataSet ds = new DataSet();
            try
            {
                List<SqlParameter> sqlArray = new List<SqlParameter>();
                sqlArray.Add(new SqlParameter("@LoyaltyItemID", loyaltyItemID));
                sqlArray.Add(new SqlParameter("@propertyId", propertyID));
                ds = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_Loyalty_Assc_roomClass_list", sqlArray.ToArray());
                return ds;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Loyalty_Item.get_Loyalty_Assc_roomClass_list " + ex.Message);
            }
        }

        /// <summary>
        /// The propertyID argument shadows the field, so the list is for the property given here.
        /// status is translated through StatusFlag.Value before it is sent, while type is sent
        /// unchanged.
        /// </summary>
        public DataSet get_LoyaltyItem_list(int propertyID, int status, int type)
        {
            DataSet ds = new DataSet();
            try
            {
                SqlParameter[] sqlArray = new SqlParameter[4];
                sqlArray[0] = new SqlParameter("@propertyID", SqlDbType.Int);
                sqlArray[0].Value = propertyID;
                sqlArray[1] = new SqlParameter("@status", SqlDbType.Int);
                sqlArray[1].Value = StatusFlag.Value(status);
                sqlArray[2] = new SqlParameter("@type", SqlDbType.Int);
                sqlArray[2].Value = type;

                ds = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_LoyaltyItem_list", sqlArray);
                return ds;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Loyalty_Item.get_LoyaltyItem_list " + ex.Message);
            }
        }


        /// <summary>
        /// Sends the current field values to Save_LoyaltyItem and takes its scalar result as
        /// loyaltyItemID, so after saving a new item the object holds the database ID. Associations
        /// are written only when that ID is positive; a null scalar converts to 0 and skips them.
        /// They are saved in the order ledger accounts, rate plans, room classes, and any table
        /// that is null is skipped.
        /// </summary>
        public void saveLoyaltyItem(int pUserID)
        {
            try
            {
                List<SqlParameter> sqlArray = new List<SqlParameter>();
                sqlArray.Add(new SqlParameter("@LoyaltyItemID", loyaltyItemID));
                sqlArray.Add(new SqlParameter("@propertyID", propertyID));
                sqlArray.Add(new SqlParameter("@LoyaltyItemName", loyaltyItemName));
                sqlArray.Add(new SqlParameter("@LoyaltyItemDescription", loyaltyItemDescription));
                sqlArray.Add(new SqlParameter("@LoyaltyItemDisplayName", loyaltyItemDisplayName));
                sqlArray.Add(new SqlParameter("@LoyaltyItemValue", loyaltyItemValue));
                sqlArray.Add(new SqlParameter("@isNight", isNight));
                sqlArray.Add(new SqlParameter("@LoyaltyItemType", LoyaltyItemType));
                sqlArray.Add(new SqlParameter("@category", CategoryID));
                sqlArray.Add(new SqlParameter("@active", active));
                sqlArray.Add(new SqlParameter("@userUpdate", pUserID));

                // The shared command is pointed at this procedure before the parameter array is
                // attached to it.
                loyaltyItemComObj.CommandText = "Save_LoyaltyItem";
                loyaltyItemComObj.CommandType = CommandType.StoredProcedure;
                setParametersToSqlCommand(sqlArray.ToArray(), loyaltyItemComObj);

                loyaltyItemID = Convert.ToInt32(loyaltyItemComObj.ExecuteScalar());
                if (loyaltyItemID > 0)
                {
                    if (associatedLedgerAccounts != null)
                    {
                        save_Loyalty_ledgerAccounts(associatedLedgerAccounts);
                    }
                    if (associatedRatePlans != null)
                    {
                        save_Loyalty_RatePlans(associatedRatePlans);
                    }
                    if (associatedRoomClass != null)
                    {
                        save_Loyalty_RoomClasss(associatedRoomClass);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Loyalty_Item.saveLoyaltyItem " + ex.Message);
            }
        }

        /// <summary>
        /// Joins every ledgerAccountID with a trailing comma, so rows 12 and 40 give "12,40,", and
        /// sends that string in one call. An empty table yields an empty string, so no call is
        /// made. Every path that does not throw returns true.
        /// </summary>
        private bool save_Loyalty_ledgerAccounts(DataTable pAssociatedLedgerAccounts)
        {
            bool flag = true;
            try
            {
                StringBuilder sbledgerAccIds = new StringBuilder();
                foreach (DataRow drAccTrans in pAssociatedLedgerAccounts.Rows)
                {
                    sbledgerAccIds.Append(drAccTrans["ledgerAccountID"].ToString() + ",");
                }
                if (sbledgerAccIds.ToString().Trim() == "")
                {
                    return flag;
                }
                List<SqlParameter> sqlArray = new List<SqlParameter>();
                sqlArray.Add(new SqlParameter("@propertyID", propertyID));
                sqlArray.Add(new SqlParameter("@LoyaltyItemID", LoyaltyItemID));
                sqlArray.Add(new SqlParameter("@ledgeraccountIDs", sbledgerAccIds.ToString()));

                loyaltyItemComObj.CommandText = "save_Loyalty_ledgerAccounts";
                loyaltyItemComObj.CommandType = CommandType.StoredProcedure;
                setParametersToSqlCommand(sqlArray.ToArray(), loyaltyItemComObj);
                loyaltyItemComObj.ExecuteScalar();

                return flag;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Loyalty_Item.save_Loyalty_ledgerAccounts " + ex.Message);
            }

        }

        /// <summary>
        /// Same comma-list pattern over rateplanID. Any non-empty table leads to exactly one
        /// save_Loyalty_RatePlans call carrying the whole list.
        /// </summary>
        private bool save_Loyalty_RatePlans(DataTable pAssociatedRatePlans)
        {
            bool flag = true;
            try
            {
                StringBuilder sbratePlanIds = new StringBuilder();
                foreach (DataRow drAccTrans in pAssociatedRatePlans.Rows)
                {
                    sbratePlanIds.Append(drAccTrans["rateplanID"].ToString() + ",");
                }
                if (sbratePlanIds.ToString().Trim() == "")
                {
                    return flag;
                }
                List<SqlParameter> sqlArray = new List<SqlParameter>();
                sqlArray.Add(new SqlParameter("@propertyID", propertyID));
                sqlArray.Add(new SqlParameter("@LoyaltyItemID", LoyaltyItemID));
                sqlArray.Add(new SqlParameter("@rateplanIDs", sbratePlanIds.ToString()));

                loyaltyItemComObj.CommandText = "save_Loyalty_RatePlans";
                loyaltyItemComObj.CommandType = CommandType.StoredProcedure;
                setParametersToSqlCommand(sqlArray.ToArray(), loyaltyItemComObj);
                loyaltyItemComObj.ExecuteScalar();

                return flag;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Loyalty_Item.save_Loyalty_RatePlans " + ex.Message);
            }
        }

        private bool save_Loyalty_RoomClasss(DataTable pAssociatedRoomClass)
        {
            bool flag = true;
            try
            {
                StringBuilder sbRoomClassIds = new StringBuilder();
                foreach (DataRow drAccTrans in pAssociatedRoomClass.Rows)
                {
                    sbRoomClassIds.Append(drAccTrans["roomClassID"].ToString() + ",");
                }
                if (sbRoomClassIds.ToString().Trim() == "")
                {
                    return flag;
                }
                List<SqlParameter> sqlArray = new List<SqlParameter>();
                sqlArray.Add(new SqlParameter("@propertyID", propertyID));
                sqlArray.Add(new SqlParameter("@LoyaltyItemID", LoyaltyItemID));
                sqlArray.Add(new SqlParameter("@RoomClassIDs", sbRoomClassIds.ToString()));

                loyaltyItemComObj.CommandText = "save_Loyalty_RoomClasses";
                loyaltyItemComObj.CommandType = CommandType.StoredProcedure;
                setParametersToSqlCommand(sqlArray.ToArray(), loyaltyItemComObj);
                loyaltyItemComObj.ExecuteScalar();

                return flag;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Loyalty_Item.save_Loyalty_RoomClasss " + ex.Message);
            }
        }


        public DataTable get_Loyalty_Category_list(int pClientID, int pPropertyID, int pLoyaltyItemID)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] sqlArray = new SqlParameter[3];
                sqlArray[0] = new SqlParameter("@clientID", SqlDbType.Int);
                sqlArray[0].Value = pClientID;
                sqlArray[1] = new SqlParameter("@propertyID", SqlDbType.Int);
                sqlArray[1].Value = pPropertyID;
                sqlArray[2] = new SqlParameter("@loyaltyItemTypeId", SqlDbType.Int);
                sqlArray[2].Value = pLoyaltyItemID;

                DataSet ds = new DataSet();
                ds = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_Loyalty_Category_list", sqlArray);
                if (ds != null && ds.Tables.Count > 0)
                {
                    return ds.Tables[0];
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Loyalty_Item.get_Loyalty_Category_list " + ex.Message);
            }
        }



        /// <summary>
        /// Runs delete_LoyaltyItem through ExecuteDataset and discards the result. This object's
        /// fields, including loyaltyItemID, are left as they were.
        /// </summary>
        public void deleteLoyaltyItem(int pLoyaltyItemID)
        {

            try
            {
                SqlParameter[] sqlArray = new SqlParameter[1];
                sqlArray[0] = new SqlParameter("@LoyaltyItemID", SqlDbType.Int);
                sqlArray[0].Value = pLoyaltyItemID;

                SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "delete_LoyaltyItem", sqlArray);

            }
            catch (Exception ex)
            {
                throw new ApplicationException("Loyalty_Item.deleteLoyaltyItem " + ex.Message);
            }
        }

        /// <summary>
        /// Adds the three string columns used for ledger associations to the table passed in and
        /// returns that same table. Calling it twice on one table throws DuplicateNameException.
        /// ledgerAccountID and mode get a Hidden mapping, leaving ledgerAccountName as the only
        /// column with the default mapping.
        /// </summary>
        public DataTable CreateAssignLedgAccTable(DataTable tb)
        {
            tb.Columns.Add("ledgerAccountID", System.Type.GetType("System.String"));
            tb.Columns.Add("ledgerAccountName", System.Type.GetType("System.String"));
            tb.Columns.Add("mode", System.Type.GetType("System.String"));

            tb.Columns["ledgerAccountID"].ColumnMapping = System.Data.MappingType.Hidden;
            tb.Columns["mode"].ColumnMapping = System.Data.MappingType.Hidden;

            return tb;
        }

        /// <summary>
        /// Returns false without querying when there are no ledger accounts. Otherwise it builds
        /// comma lists of ledger account, rate plan and room class IDs, adding the last two only
        /// when non-empty, and asks checkifLoyaltyCombinationsExists for a count. A count above
        /// zero, such as "2", makes the result true.
        /// </summary>
        public bool checkifLoyaltyCombinationsExists()
        {
            bool flag = false;
            try
            {
                List<SqlParameter> sqlArray = new List<SqlParameter>();
                StringBuilder sbledgerAccIds = new StringBuilder();
                if (associatedLedgerAccounts != null)
                {
                    foreach (DataRow dr in associatedLedgerAccounts.Rows)
                    {
                        sbledgerAccIds.Append(dr["ledgerAccountID"].ToString() + ",");
                    }
                }

                if (sbledgerAccIds.ToString().Trim() == "")
                {
                    return flag;
                }
                sqlArray.Add(new SqlParameter("@ledgeraccountIDs", sbledgerAccIds.ToString()));
                // The one builder is cleared and reused for each list, so every parameter carries
                // only its own IDs.
                sbledgerAccIds = sbledgerAccIds.Clear();

                if (associatedRatePlans != null)
                {
                    foreach (DataRow dr in associatedRatePlans.Rows)
                    {
                        sbledgerAccIds.Append(dr["rateplanID"].ToString() + ",");
                    }
                }
                if (sbledgerAccIds.ToString().Trim() != "")
                    sqlArray.Add(new SqlParameter("@ratePlanIDs", sbledgerAccIds.ToString()));
                sbledgerAccIds = sbledgerAccIds.Clear();


                if (associatedRoomClass != null)
                {
                    foreach (DataRow dr in associatedRoomClass.Rows)
                    {
                        sbledgerAccIds.Append(dr["roomClassID"].ToString() + ",");
                    }
                }
                if (sbledgerAccIds.ToString().Trim() != "")
                    sqlArray.Add(new SqlParameter("@roomClassIDs", sbledgerAccIds.ToString()));

                sbledgerAccIds = sbledgerAccIds.Clear();

                sqlArray.Add(new SqlParameter("@propertyID", propertyID));
                sqlArray.Add(new SqlParameter("@LoyaltyItemID", loyaltyItemID));
                sqlArray.Add(new SqlParameter("@loyaltyItemType", loyaltyItemType));

                // ToString is called on the scalar, so a null result throws here and surfaces as
                // an ApplicationException rather than false.
                string cnt = SqlHelper.ExecuteScalar(ConnInnUtils, CommandType.StoredProcedure, "checkifLoyaltyCombinationsExists", sqlArray.ToArray()).ToString();

                if (cnt != null && cnt.Length > 0 && Convert.ToInt32(cnt) > 0)
                {
                    flag = true;
                }

                return flag;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Loyalty_Item.checkifLoyaltyCombinationsExists " + ex.Message);
            }
        }


        /// <summary>
        /// Takes the property from SessionData rather than from this item and sends -1 for rate and
        /// rule. An empty table is returned when no result set comes back.
        /// </summary>
        public DataTable get_roomClass_picklist()
        {
            DataTable dtRoomClasses = new DataTable();
            try
            {
                List<SqlParameter> sqlArray = new List<SqlParameter>();
                sqlArray.Add(new SqlParameter("@propertyId", SessionData.PropertyID));
                sqlArray.Add(new SqlParameter("@rateId", -1));
                sqlArray.Add(new SqlParameter("@ruleId", -1));
                DataSet ds = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_roomClass_picklist", sqlArray.ToArray());
                if (ds != null && ds.Tables.Count > 0)
                {
                    dtRoomClasses = ds.Tables[0];
                }
                return dtRoomClasses;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Loyalty_Item.get_roomClass_picklist " + ex.Message);
            }
        }

        public DataTable get_ratePlan_list()
        {
            DataTable dtRoomClasses = new DataTable();
            try
            {
                List<SqlParameter> sqlArray = new List<SqlParameter>();
                sqlArray.Add(new SqlParameter("@ratePlanID", -1));
                sqlArray.Add(new SqlParameter("@clientID", SessionData.ClientID));
                DataSet ds = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_ratePlan_list", sqlArray.ToArray());
                if (ds != null && ds.Tables.Count > 0)
                {
                    dtRoomClasses = ds.Tables[0];
                }
                return dtRoomClasses;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Loyalty_Item.get_ratePlan_list " + ex.Message);
            }
        }

        /// <summary>
        /// Same shape as get_Loyalty_Category_list but filtered only by client, calling
        /// get_Loyalty_All_Category_list and falling back to an empty table.
        /// </summary>
        public DataTable GetAllLoyaltyCategories(int pClientID)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] sqlArray = new SqlParameter[1];
                sqlArray[0] = new SqlParameter("@clientID", SqlDbType.Int);
                sqlArray[0].Value = pClientID;

                DataSet ds = new DataSet();
                ds = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_Loyalty_All_Category_list", sqlArray);
                if (ds != null && ds.Tables.Count > 0)
                {
                    return ds.Tables[0];
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Loyalty_Item.GetAllLoyaltyCategories " + ex.Message);
            }
        }
    }
}
