/*
 * Loads, edits, saves and deletes a unit owner item and the ledger accounts linked to it, all
 * through stored procedures. The five-argument constructor loads a stored item: table 0 of the
 * detail dataset fills the scalar fields, and table 1 becomes the associatedLedgerAccounts table.
 * Lookups and deletes run through SqlHelper on ConnInnUtils. Saves instead run on
 * UnitOwnerItemComObj, which the caller must assign first. saveUnitOwnerItem writes the item,
 * takes the ID the procedure returns, and then writes each linked ledger account using that same
 * command object.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;



namespace zenraLix.innUtilsV2
{
    public class UnitOwnerItem : innUtilBase
    {
        private int unitOwnerItemID = -1;
        private int propertyID;
        private string unitOwnerItemName = string.Empty;
        private string unitOwnerItemDescription = string.Empty;
        private string unitOwnerItemDisplayName = string.Empty;
        private double unitOwnerItemValue;
        private int categoryID;
        private int unitOwnerItemType;
        private bool groupIndividualItems;
        private int active;
        /// <summary>
        /// Never created in this class. Both save methods dereference it, so a caller must assign
        /// it before saving, or a NullReferenceException is thrown.
        /// </summary>
        private SqlCommand unitOwnerItemComObj;
        private string propertyName;
        /// <summary>
        /// Holds ledgerAccountID, ledgerAccountName and mode columns once built by
        /// CreateAssignLedgAccTable. While it is null, saveUnitOwnerItem saves no ledger accounts.
        /// </summary>
        private DataTable associatedLedgerAccounts;
        private int userUpdate;
        private string loginID;
        private DateTime dateUpdate;
        private bool netOfExpenses;
        /// <summary>
        /// An empty string stands for no rank and is saved as NULL. Any other value must parse as
        /// an integer when saving.
        /// </summary>
        private string rank;
        private bool includeOtherNetExpenses;
        /// <summary>
        /// Kept as an int but sent to the database as a Bit parameter.
        /// </summary>
        private int isPercent;

        public SqlCommand UnitOwnerItemComObj
        {
            get { return unitOwnerItemComObj; }
            set { unitOwnerItemComObj = value; }
        }
        public DataTable AssociatedLedgerAccounts
        {
            get { return associatedLedgerAccounts; }
            set { associatedLedgerAccounts = value; }
        }
        public string PropertyName
        {
            get { return propertyName; }
            set { propertyName = value; }
        }
        public int UnitOwnerItemID
        {
            get { return unitOwnerItemID; }
            set { unitOwnerItemID = value; }
        }

        public int PropertyID
        {
            get { return propertyID; }
            set { propertyID = value; }
        }

        public string UnitOwnerItemName
        {
            get { return unitOwnerItemName; }
            set { unitOwnerItemName = value; }
        }

        public string UnitOwnerItemDescription
        {
            get { return unitOwnerItemDescription; }
            set { unitOwnerItemDescription = value; }
        }

        public string UnitOwnerItemDisplayName
        {
            get { return unitOwnerItemDisplayName; }
            set { unitOwnerItemDisplayName = value; }
        }

        public double UnitOwnerItemValue
        {
            get { return unitOwnerItemValue; }
            set { unitOwnerItemValue = value; }
        }

        public int CategoryID
        {
            get { return categoryID; }
            set { categoryID = value; }
        }

        public int UnitOwnerItemType
        {
            get { return unitOwnerItemType; }
            set { unitOwnerItemType = value; }
        }
        public bool GroupIndividualItems
        {
            get { return groupIndividualItems; }
            set { groupIndividualItems = value; }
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

        public bool NetOfExpenses
        {
            get { return netOfExpenses; }
            set { netOfExpenses = value; }
        }

        public string Rank
        {
            get { return rank; }
            set { rank = value; }
        }

        public bool IncludeOtherNetExpenses
        {
            get { return includeOtherNetExpenses; }
            set { includeOtherNetExpenses = value; }
        }

        public int IsPercent
        {
            get { return isPercent; }
            set { isPercent = value; }
        }

        /// <summary>
        /// Sets only the connection, so every field keeps its default and the ID stays -1.
        /// </summary>
        public UnitOwnerItem(SqlConnection conInnUtilsConnection)
        {
            this.ConnInnUtils = conInnUtilsConnection;
        }

        /// <summary>
        /// propertyID is set here but then overwritten from the loaded row when the ID is not -1.
        /// propertyName is kept as passed, because the load never touches it.
        /// </summary>
        public UnitOwnerItem(int pEntityID, int pUnitOwnerItemID, int pPropertyID, string pPropertyName, SqlConnection pConInnUtilsConnection)
        {
            this.EntityID = pEntityID;
            this.ConnInnUtils = pConInnUtilsConnection;

            this.UnitOwnerItemID = pUnitOwnerItemID;
            this.propertyID = pPropertyID;
            this.propertyName = pPropertyName;
            setUnitOwnerItemDetails();
        }

        /// <summary>
        /// The detail dataset must hold two tables: the item row first, then its ledger account
        /// rows.
        /// </summary>
        private void setUnitOwnerItemDetails()
        {
            if (this.UnitOwnerItemID != -1)
            {
                DataSet dsUnitOwnerItemDetails = get_unitOwnerItem_detail(UnitOwnerItemID);
                fillUnitOwnerItemProperties(dsUnitOwnerItemDetails.Tables[0]);
                // The table is built empty and then given its three columns before any rows are
                // added.
                associatedLedgerAccounts = new DataTable();
                associatedLedgerAccounts = CreateAssignLedgAccTable(associatedLedgerAccounts);
                foreach (DataRow dr in dsUnitOwnerItemDetails.Tables[1].Rows)
                {
                    DataRow dr2 = associatedLedgerAccounts.NewRow();
                    dr2["ledgerAccountID"] = dr["ledgerAccountID"].ToString();
                    dr2["ledgerAccountName"] = dr["ledgerAccountName"].ToString();
                    // Every row loaded from the database gets mode "E".
                    dr2["mode"] = "E";
                    associatedLedgerAccounts.Rows.Add(dr2);

                }
            }
        }

        /// <summary>
        /// Reads only the first row, so an empty table throws IndexOutOfRangeException. Columns
        /// read through ToString then Convert, such as propertyID, must not be NULL, since DBNull
        /// becomes "" and Convert.ToInt32("") throws FormatException.
        /// </summary>
        private void fillUnitOwnerItemProperties(DataTable dtUnitOwnerItemDetail)
        {

            this.propertyID = Convert.ToInt32(dtUnitOwnerItemDetail.Rows[0]["propertyID"].ToString());
            this.unitOwnerItemName = dtUnitOwnerItemDetail.Rows[0]["unitOwnerItemName"].ToString();
            this.unitOwnerItemDescription = dtUnitOwnerItemDetail.Rows[0]["unitOwnerItemDescription"].ToString();
            this.unitOwnerItemDisplayName = dtUnitOwnerItemDetail.Rows[0]["unitOwnerItemDisplayName"].ToString();
            this.unitOwnerItemValue = Convert.ToDouble(dtUnitOwnerItemDetail.Rows[0]["unitOwnerItemValue"].ToString());
            // The database column "category" maps to categoryID.
            this.categoryID = Convert.ToInt32(dtUnitOwnerItemDetail.Rows[0]["category"].ToString());
            this.unitOwnerItemType = Convert.ToInt32(dtUnitOwnerItemDetail.Rows[0]["unitOwnerItemType"].ToString());
            // A NULL bit column is read as false instead of throwing. The same rule applies to
            // netOfExpenses and includeOtherNetExpenses.
            this.groupIndividualItems = !Convert.IsDBNull(dtUnitOwnerItemDetail.Rows[0]["groupIndividualItems"]) && Convert.ToBoolean(dtUnitOwnerItemDetail.Rows[0]["groupIndividualItems"]);
            // Convert.ToInt32 on a DBNull object throws InvalidCastException, so active and
            // userUpdate must be present. Convert.ToString turns a NULL loginID into "".
            this.active = Convert.ToInt32(dtUnitOwnerItemDetail.Rows[0]["active"]);
            this.userUpdate = Convert.ToInt32(dtUnitOwnerItemDetail.Rows[0]["userUpdate"]);
            this.loginID = Convert.ToString(dtUnitOwnerItemDetail.Rows[0]["loginID"]);
            this.dateUpdate = Convert.ToDateTime((dtUnitOwnerItemDetail.Rows[0]["dateUpdate"]));

            this.netOfExpenses = !Convert.IsDBNull(dtUnitOwnerItemDetail.Rows[0]["netOfExpenses"]) && Convert.ToBoolean(dtUnitOwnerItemDetail.Rows[0]["netOfExpenses"]);
            // The netExpRank column feeds rank, and NULL becomes "", which saveUnitOwnerItem later
            // sends back as NULL.
            this.rank = Convert.IsDBNull(dtUnitOwnerItemDetail.Rows[0]["netExpRank"]) ? "" : dtUnitOwnerItemDetail.Rows[0]["netExpRank"].ToString();
            this.includeOtherNetExpenses = !Convert.IsDBNull(dtUnitOwnerItemDetail.Rows[0]["includeOtherNetExpenses"]) && Convert.ToBoolean(dtUnitOwnerItemDetail.Rows[0]["includeOtherNetExpenses"]);
            this.isPercent = Convert.ToInt32(dtUnitOwnerItemDetail.Rows[0]["isPercent"].ToString());

        }
        public DataSet getUnitOwnerTypeList()
        {
            // Takes no parameters and returns every type row the procedure yields.
            DataSet unitOwnerTypes = SqlHelper.ExecuteDataset(this.ConnInnUtils, CommandType.StoredProcedure, "get_unitOwnerItemTypes");
            return unitOwnerTypes;
        }
        /// <summary>
        /// Return all unit owner item details for the propertyID passed as parameter. If the parameter passed is zero
        /// then return details for all properties
        /// </summary>
        public DataSet get_unitOwnerItem_list(int pPropertyID, int pStatus, int pType)
        {
            SqlParameter[] sqlParams = new SqlParameter[3];
            sqlParams[0] = new SqlParameter("@propertyID", SqlDbType.Int);
            sqlParams[0].Value = pPropertyID;

            sqlParams[1] = new SqlParameter("@status", SqlDbType.Int);
            sqlParams[1].Value = StatusFlag.Value(pStatus);

            sqlParams[2] = new SqlParameter("@type", SqlDbType.Int);
            sqlParams[2].Value = pType;

            DataSet unitOwnerItems = SqlHelper.ExecuteDataset(this.ConnInnUtils, CommandType.StoredProcedure, "get_unitOwnerItem_list", sqlParams);
            return unitOwnerItems;
        }
        /// <summary>
        /// get the unitOwnerItem detail for the unitOwnerItemID entered. Get two tables, one for the unitOwnerItem and 
        /// the associated ledger account ids in the other table
        /// </summary>
        public DataSet get_unitOwnerItem_detail(int pUnitOwnerItemID)
        {
            SqlParameter[] sqlParams = new SqlParameter[1];
            sqlParams[0] = new SqlParameter("@unitOwnerItemID", SqlDbType.Int);
            sqlParams[0].Value = pUnitOwnerItemID;
            DataSet detail = SqlHelper.ExecuteDataset(this.ConnInnUtils, CommandType.StoredProcedure, "get_unitOwnerItem_detail", sqlParams);
            return detail;
        }

        /// <summary>
        /// Writes the item first, then its ledger accounts only if the returned ID is positive. The
        /// ledger rows therefore always carry the ID the database assigned, not the -1 used before
        /// the first save.
        /// </summary>
        public void saveUnitOwnerItem(int pUserID)
        {
            SqlParameter[] sqlParams = new SqlParameter[15];
            sqlParams[0] = new SqlParameter("@unitOwnerItemID", SqlDbType.Int);
            sqlParams[0].Value = unitOwnerItemID;

            sqlParams[1] = new SqlParameter("@propertyID", SqlDbType.Int);
            sqlParams[1].Value = propertyID;

            sqlParams[2] = new SqlParameter("@unitOwnerItemName", SqlDbType.NVarChar);
            sqlParams[2].Value = unitOwnerItemName;

            sqlParams[3] = new SqlParameter("@unitOwnerItemDescription", SqlDbType.NVarChar);
            sqlParams[3].Value = unitOwnerItemDescription;

            sqlParams[4] = new SqlParameter("@unitOwnerItemDisplayName", SqlDbType.NVarChar);
            sqlParams[4].Value = unitOwnerItemDisplayName;

            sqlParams[5] = new SqlParameter("@unitOwnerItemValue", SqlDbType.Money);
            // The double is bound to a Money parameter.
            sqlParams[5].Value = unitOwnerItemValue;

            sqlParams[6] = new SqlParameter("@category", SqlDbType.Int);
            sqlParams[6].Value = categoryID;

            sqlParams[7] = new SqlParameter("@unitOwnerItemType", SqlDbType.Int);
            sqlParams[7].Value = unitOwnerItemType;


            sqlParams[8] = new SqlParameter("@groupIndividualItems", SqlDbType.Bit);
            sqlParams[8].Value = groupIndividualItems;

            sqlParams[9] = new SqlParameter("@active", SqlDbType.Int);
            // active is mapped through StatusFlag.Value, the same conversion used for the list
            // filter.
            sqlParams[9].Value = StatusFlag.Value(active);

            sqlParams[10] = new SqlParameter("@userUpdate", SqlDbType.Int);
            // The caller's pUserID is saved, not the userUpdate field loaded earlier.
            sqlParams[10].Value = pUserID;

            sqlParams[11] = new SqlParameter("@netOfExpenses", SqlDbType.Bit);
            sqlParams[11].Value = netOfExpenses;

            sqlParams[12] = new SqlParameter("@rank", SqlDbType.Int);
            // For example, rank "" is sent as NULL and rank "3" as 3. A non-numeric rank such as
            // "x" throws FormatException before anything is executed.
            if (rank.Equals(string.Empty))
            {
                sqlParams[12].Value = DBNull.Value;
            }
            else
            {
                sqlParams[12].Value = Convert.ToInt32(rank);
            }

            sqlParams[13] = new SqlParameter("@includeOtherNetExpenses", SqlDbType.Bit);
            sqlParams[13].Value = includeOtherNetExpenses;

            sqlParams[14] = new SqlParameter("@isPercent", SqlDbType.Bit);
            // The int field is handed to a Bit parameter, so it is expected to hold 0 or 1.
            sqlParams[14].Value = this.isPercent;

            unitOwnerItemComObj.CommandText = "save_unitOwnerItem";
            unitOwnerItemComObj.CommandType = CommandType.StoredProcedure;
            this.setParametersToSqlCommand(sqlParams, unitOwnerItemComObj);
            // A scalar of null converts to 0, and a result of 0 or less skips the ledger account
            // save. A DBNull result would throw InvalidCastException instead.
            this.unitOwnerItemID = Convert.ToInt32(unitOwnerItemComObj.ExecuteScalar());
            if ((this.unitOwnerItemID > 0) && (associatedLedgerAccounts != null))
            {
                saveUnitOwnerLedgerAccounts(associatedLedgerAccounts);
            }
        }

        /// <summary>
        /// Issues one procedure call per row on the shared command, resetting the command text and
        /// type each time. Rows are saved whatever their mode value is. This method removes
        /// nothing, and if a row fails partway, the rows before it stay saved.
        /// </summary>
        private void saveUnitOwnerLedgerAccounts(DataTable pAssociatedLedgerAccounts)
        {
            // Save each ledger account listed in assigned table
            foreach (DataRow dr in pAssociatedLedgerAccounts.Rows)
            {
                SqlParameter[] sqlParams = new SqlParameter[3];

                sqlParams[0] = new SqlParameter("@propertyID", SqlDbType.Int);
                sqlParams[0].Value = propertyID;

                sqlParams[1] = new SqlParameter("@unitOwnerItemID", SqlDbType.Int);
                sqlParams[1].Value = unitOwnerItemID;

                sqlParams[2] = new SqlParameter("@ledgeraccountID", SqlDbType.Int);
                // ledgerAccountID is stored as a string column, so it is converted here. A
                // non-numeric value throws FormatException and ends the loop.
                sqlParams[2].Value = Convert.ToInt32(dr["ledgerAccountID"].ToString());

                unitOwnerItemComObj.CommandText = "save_unitOwner_ledgerAccounts";
                unitOwnerItemComObj.CommandType = CommandType.StoredProcedure;
                this.setParametersToSqlCommand(sqlParams, unitOwnerItemComObj);
                unitOwnerItemComObj.ExecuteScalar();
            }
        }
        /// <summary>
        /// This method is used to get the unit owner type for a client and property. 
        /// The drop down on the Unit owner items javascript mode editor page is populated from the table returned.
        /// </summary>
        public DataTable get_UnitOwner_Category(int pClientID, int pPropertyID, int pType)
        {
            // Unlike get_unitOwnerItem_list, this filters by client as well as property and type.
            SqlParameter[] sqlParams = new SqlParameter[3];

            sqlParams[0] = new SqlParameter("@clientID", SqlDbType.Int);
            sqlParams[0].Value = pClientID;

            sqlParams[1] = new SqlParameter("@propertyID", SqlDbType.Int);
            sqlParams[1].Value = pPropertyID;

            sqlParams[2] = new SqlParameter("@type", SqlDbType.Int);
            sqlParams[2].Value = pType;

            DataSet ds= SqlHelper.ExecuteDataset(this.ConnInnUtils, CommandType.StoredProcedure, "get_unitOwnerType_ledgerAccounts", sqlParams);
            // Only the first result table is returned, and any further tables are dropped.
            return ds.Tables[0] ;
        }
        /// <summary>
        /// Adds the columns to the table passed in and returns that same table. Calling it twice on
        /// one table throws DuplicateNameException. Hidden mapping keeps ledgerAccountID and mode
        /// out of the DataSet's XML output.
        /// </summary>
        public DataTable CreateAssignLedgAccTable(DataTable tb)
        {
            tb.Columns.Add("ledgerAccountID", System.Type.GetType("System.String"));
            tb.Columns.Add("ledgerAccountName", System.Type.GetType("System.String"));
            tb.Columns.Add("mode", System.Type.GetType("System.String"));
            tb.Columns["ledgerAccountID"].ColumnMapping = MappingType.Hidden;
            tb.Columns["mode"].ColumnMapping = MappingType.Hidden;
            return tb;
        }
        /// <summary>
        /// Deletes by the ID passed in, not by this object's field, and leaves this object's fields
        /// unchanged. The dataset that ExecuteDataset returns is discarded.
        /// </summary>
        public void deleteUnitOwnerItem(int pUnitOwnerItemID)
        {
            SqlParameter[] sqlParams = new SqlParameter[1];
            sqlParams[0] = new SqlParameter("@unitOwnerItemID", SqlDbType.Int);
            sqlParams[0].Value = pUnitOwnerItemID;
            SqlHelper.ExecuteDataset(this.ConnInnUtils, CommandType.StoredProcedure, "delete_unitOwnerItem", sqlParams);
        }

    }
}
