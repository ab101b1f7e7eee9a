/*
 * Loads, edits and saves a management item record and the ledger accounts linked to it, all
 * through stored procedures. The detailed constructor sets the connection and ids and, for any id
 * other than -1, reads the item row into the fields and the linked accounts into
 * AssociatedLedgerAccounts. Lookups and the delete run through SqlHelper on ConnInnUtils.
 * saveManagementItem and the ledger link save run on the SqlCommand in ManagementItemComObj, which
 * the caller must set first. A save stores the id returned by the procedure in ManagementItemID
 * and then writes one link per row of AssociatedLedgerAccounts.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;


namespace zenraLix.innUtilsV2
{
    /// <summary>
    /// Summary description for ManagementItem.
    /// </summary>
    /// 
    public class ManagementItem : innUtilBase
    {
        /// <summary>
        /// Default construtor
        /// </summary>
        public ManagementItem() { }

        /// <summary>
        /// Only sets the connection. The fields keep their defaults, with ManagementItemID at -1.
        /// </summary>
        public ManagementItem(SqlConnection conInnUtilsConnection)
        {
            ConnInnUtils = conInnUtilsConnection;
        }

        /// <summary>
        /// Reads from the database right away when pItemID is not -1, so the connection must be
        /// usable at construction. When a record loads, its propertyID replaces pPropertyID, while
        /// pPropertyName is kept as given.
        /// </summary>
        public ManagementItem(int entityID, int pItemID, int pPropertyID, string pPropertyName, SqlConnection pConInnUtilsConnection)
        {
            ConnInnUtils = pConInnUtilsConnection;
            managementItemID = pItemID;
            propertyID = pPropertyID;
            propertyName = pPropertyName;
            setmanagementItemDetails();
        }

        /// <summary>
        /// Expects the detail DataSet to hold the item row in table 0 and its linked ledger
        /// accounts in table 1. With -1 nothing is read and AssociatedLedgerAccounts stays null.
        /// </summary>
        private void setmanagementItemDetails()
        {
            if (managementItemID != -1)
            {
                DataSet ds = get_managementItem_detail(managementItemID);
                fillmanagementItemProperties(ds.Tables[0]);
                // Associated coorelated Ledger Accounts to Management Item
                associatedLedgerAccounts = new DataTable();
                // Every row copied from table 1 gets mode "E". savemanagementLedgerAccounts later
                // writes each row whatever its mode.
                associatedLedgerAccounts = CreateAssignLedgAccTable(associatedLedgerAccounts);
                DataRow drLedgerAccounts = null;
                foreach (DataRow dr in ds.Tables[1].Rows)
                {
                    drLedgerAccounts = associatedLedgerAccounts.NewRow();
                    drLedgerAccounts["ledgerAccountID"] = dr["ledgerAccountID"].ToString();
                    drLedgerAccounts["ledgerAccountName"] = dr["ledgerAccountName"].ToString();
                    drLedgerAccounts["mode"] = "E"; // 'E' Denotes a Existing or Saved Record "'U' is used when we are trying to do a new save
                    associatedLedgerAccounts.Rows.Add(drLedgerAccounts);
                }
            }
        }

        /// <summary>
        /// Reads only row 0, so a detail result with no rows throws IndexOutOfRangeException. A
        /// NULL in a numeric or date column also throws, because ToString yields an empty string
        /// that Convert cannot parse, or Convert rejects DBNull directly. NULL text columns become
        /// empty strings.
        /// </summary>
        private void fillmanagementItemProperties(DataTable dtmanagementItemDetail)
        {
            propertyID = Convert.ToInt32(dtmanagementItemDetail.Rows[0]["propertyID"].ToString());
            managementItemName = dtmanagementItemDetail.Rows[0]["managementItemName"].ToString();
            managementItemDescription = dtmanagementItemDetail.Rows[0]["managementItemDescription"].ToString();
            managementItemDisplayName = dtmanagementItemDetail.Rows[0]["managementItemDisplayName"].ToString();
            managementItemValue = Convert.ToDouble(dtmanagementItemDetail.Rows[0]["managementItemValue"].ToString());
            categoryID = Convert.ToInt32(dtmanagementItemDetail.Rows[0]["category"].ToString());
            managementItemType = Convert.ToInt32(dtmanagementItemDetail.Rows[0]["managementItemType"].ToString());
            active = Convert.ToInt32(dtmanagementItemDetail.Rows[0]["active"]);
            userUpdate = Convert.ToInt32(dtmanagementItemDetail.Rows[0]["userUpdate"]);
            loginID = Convert.ToString(dtmanagementItemDetail.Rows[0]["loginID"]);
            dateUpdate = Convert.ToDateTime(dtmanagementItemDetail.Rows[0]["dateUpdate"]);
            IsPercent = Convert.ToInt32(dtmanagementItemDetail.Rows[0]["isPercent"].ToString());
        }

        private int managementItemID = -1;
        private string managementItemName = String.Empty;
        private string managementItemDescription = String.Empty;
        private string managementItemDisplayName = String.Empty;

        /// <summary>
        /// Use to identify the AccountType - Used in Selection Criteria
        /// </summary>
        private int accountType;
        public int AccountType
        {
            get { return accountType; }
            set { accountType = value; }
        }
        /// <summary>
        /// The command used by both save methods. It must be set before saving, with an open
        /// connection, because neither method creates a command or a connection.
        /// </summary>
        private SqlCommand managementItemComObj;
        public SqlCommand ManagementItemComObj
        {
            get { return managementItemComObj; }
            set { managementItemComObj = value; }
        }
        private double managementItemValue;
        private int categoryID;
        private int managementItemType;
        private int active;
        private int propertyID;
        private string propertyName;
        /// <summary>
        /// Holds string columns ledgerAccountID, ledgerAccountName and mode, as laid out by
        /// CreateAssignLedgAccTable.
        /// </summary>
        private DataTable associatedLedgerAccounts;
        public DataTable AssociatedLedgerAccounts
        {
            get { return associatedLedgerAccounts; }
            set { associatedLedgerAccounts = value; }
        }

        public int PropertyID
        {
            get { return propertyID; }
            set { propertyID = value; }
        }
        public string PropertyName
        {
            get { return propertyName; }
            set { propertyName = value; }
        }

        public int ManagementItemID
        {
            get { return managementItemID; }
            set { managementItemID = value; }
        }
        public string ManagementItemName
        {
            get { return managementItemName; }
            set { managementItemName = value; }
        }

        public string ManagementItemDescription
        {
            get { return managementItemDescription; }
            set { managementItemDescription = value; }
        }
        public string ManagementItemDisplayName
        {
            get { return managementItemDisplayName; }
            set { managementItemDisplayName = value; }
        }
        public double ManagementItemValue
        {
            get { return managementItemValue; }
            set { managementItemValue = value; }
        }
        public int CategoryID
        {
            get { return categoryID; }
            set { categoryID = value; }
        }
        public int ManagementItemType
        {
            get { return managementItemType; }
            set { managementItemType = value; }
        }
        public int Active
        {
            get { return active; }
            set { active = value; }
        }
        private int userUpdate;
        public int UserUpdate
        {
            get { return userUpdate; }
            set { userUpdate = value; }
        }

        private string loginID;
        public string LoginID
        {
            get { return loginID; }
            set { loginID = value; }
        }

        private DateTime dateUpdate;
        public DateTime DateUpdate
        {
            get { return dateUpdate; }
            set { dateUpdate = value; }
        }

        public int IsPercent { get; set; }

        public DataSet getManagementTypeList()
        {
            // Runs get_managementItemTypes on ConnInnUtils with no parameters.
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_managementItemTypes");
        }

        /// <summary>
        /// status is passed through StatusFlag.Value before it is sent. propertyID and type go as
        /// given.
        /// </summary>
        public DataSet get_managementItem_list(int propertyID, int status, int type)
        {
            SqlParameter[] paramList = new SqlParameter[4];
            paramList[0] = new SqlParameter("@propertyID", SqlDbType.Int);
            paramList[0].Value = propertyID;
            paramList[1] = new SqlParameter("@status", SqlDbType.Int);
            paramList[1].Value = StatusFlag.Value(status);
            paramList[2] = new SqlParameter("@type", SqlDbType.Int);
            paramList[2].Value = type;
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_managementItem_list", paramList);
        }

        public DataSet get_managementItem_detail(int managementItemID)
        {
            SqlParameter[] paramList = new SqlParameter[1];
            paramList[0] = new SqlParameter("@managementItemID", SqlDbType.Int);
            paramList[0].Value = managementItemID;
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_managementItem_detail", paramList);

        }

        public void saveManagementItem(int pUserID)
        {
            SqlParameter[] paramList = new SqlParameter[11];
            paramList[0] = new SqlParameter("@managementItemID", SqlDbType.Int);
            paramList[0].Value = managementItemID;
            paramList[1] = new SqlParameter("@propertyID", SqlDbType.Int);
            paramList[1].Value = propertyID;
            paramList[2] = new SqlParameter("@managementItemName", SqlDbType.NVarChar);
            paramList[2].Value = managementItemName;
            paramList[3] = new SqlParameter("@managementItemDescription", SqlDbType.NVarChar);
            paramList[3].Value = managementItemDescription;
            paramList[4] = new SqlParameter("@managementItemDisplayName", SqlDbType.NVarChar);
            paramList[4].Value = managementItemDisplayName;
            paramList[5] = new SqlParameter("@managementItemValue", SqlDbType.Money);
            paramList[5].Value = managementItemValue;
            paramList[6] = new SqlParameter("@category", SqlDbType.Int);
            paramList[6].Value = categoryID;
            paramList[7] = new SqlParameter("@managementItemType", SqlDbType.Int);
            paramList[7].Value = managementItemType;
            paramList[8] = new SqlParameter("@active", SqlDbType.Int);
            paramList[8].Value = StatusFlag.Value(active);
            paramList[9] = new SqlParameter("@userUpdate", SqlDbType.Int);
            paramList[9].Value = pUserID;
            paramList[10] = new SqlParameter("@isPercent", SqlDbType.Int);
            paramList[10].Value = IsPercent;
            // Overwrites the text and type of the shared command, then hands the parameter list
            // and the command to setParametersToSqlCommand from innUtilBase.
            managementItemComObj.CommandText = "save_managementItem";
            managementItemComObj.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(paramList, managementItemComObj);
            // The procedure's scalar result becomes ManagementItemID, so an item sent as -1 comes
            // back with its stored id, for example 42, which the ledger rows then use. A null
            // result converts to 0 and skips the ledger save, while a DBNull result makes
            // Convert.ToInt32 throw.
            managementItemID = Convert.ToInt32(managementItemComObj.ExecuteScalar());

            // Save Management Ledger Associated Accounts
            if (managementItemID > 0 && associatedLedgerAccounts != null)
            {
                // Skipped if AssociatedLedgerAccounts was never set. It is set only when an
                // existing item is loaded or the caller assigns it.
                savemanagementLedgerAccounts(associatedLedgerAccounts);
            }
        }

        /// <summary>
        /// Runs save_management_ledgerAccounts once per row with the same property and item id,
        /// reusing ManagementItemComObj, and an empty table issues no calls. A row whose
        /// ledgerAccountID is empty or not numeric throws FormatException and stops the loop after
        /// the earlier rows have already run.
        /// </summary>
        private void savemanagementLedgerAccounts(DataTable pAssociatedLedgerAccounts)
        {
            foreach (DataRow dr in pAssociatedLedgerAccounts.Rows)
            {
                SqlParameter[] paramList = new SqlParameter[3];
                paramList[0] = new SqlParameter("@propertyID", SqlDbType.Int);
                paramList[0].Value = propertyID;
                paramList[1] = new SqlParameter("@managementItemID", SqlDbType.Int);
                paramList[1].Value = managementItemID;
                paramList[2] = new SqlParameter("@ledgeraccountID", SqlDbType.Int);
                paramList[2].Value = Convert.ToInt32(dr["ledgerAccountID"].ToString());
                managementItemComObj.CommandText = "save_management_ledgerAccounts";
                managementItemComObj.CommandType = CommandType.StoredProcedure;
                setParametersToSqlCommand(paramList, managementItemComObj);
                managementItemComObj.ExecuteScalar();
            }
        }

        /// <summary>
        /// Calls get_managementItemType_ledgerAccounts with the client, property and type ids and
        /// returns only table 0 of the result.
        /// </summary>
        public DataTable get_management_Category(int pClientID, int pPropertyID, int pType)
        {
            SqlParameter[] paramList = new SqlParameter[3];
            paramList[0] = new SqlParameter("@clientID", SqlDbType.Int);
            paramList[0].Value = pClientID;
            paramList[1] = new SqlParameter("@propertyID", SqlDbType.Int);
            paramList[1].Value = pPropertyID;
            paramList[2] = new SqlParameter("@type", SqlDbType.Int);
            paramList[2].Value = pType;

            return (SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_managementItemType_ledgerAccounts", paramList)).Tables[0];
        }

        /// <summary>
        /// Creating the DataTable for add the assigned ledger accounts to it 
        /// </summary>
        /// <returns></returns>
        public DataTable CreateAssignLedgAccTable(DataTable tb)
        {
            tb.Columns.Add("ledgerAccountID", typeof(System.String));
            tb.Columns.Add("ledgerAccountName", typeof(System.String));
            tb.Columns.Add("mode", typeof(System.String));
            tb.Columns["ledgerAccountID"].ColumnMapping = MappingType.Hidden;
            tb.Columns["mode"].ColumnMapping = MappingType.Hidden;
            return tb;
        }

        /// <summary>
        /// Runs delete_managementItem on ConnInnUtils rather than ManagementItemComObj and discards
        /// the returned DataSet. The id comes from the argument, not from ManagementItemID.
        /// </summary>
        public void deleteManagementItem(int pmanagementItemID)
        {
            SqlParameter[] paramList = new SqlParameter[1];
            paramList[0] = new SqlParameter("@managementItemID", SqlDbType.Int);
            paramList[0].Value = pmanagementItemID;
            SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "delete_managementItem", paramList);
        }
    }
}
