/*
 * Holds one folio payment allocation record and wraps the FolioQueries calls that read, insert and
 * void such records. The constructor builds a SqlConnection from Global.strDBinnCenter and a
 * FolioQueries bound to it. Read methods go through that object, while the insert and void methods
 * hand FolioQueries the SqlCommand the caller passes in. GetPaymentDetails and
 * getItemPaymentDetails turn the first result table into new FolioItemPayment instances, each
 * built through the same constructor.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using Microsoft.ApplicationBlocks.Data;
namespace zenraLix.innUtilsV2
{
    public class FolioItemPayment : innUtilBase
    {
        #region Properties
        /// <summary>
        /// A value of -1 marks a property ID that has not been set.
        /// </summary>
        private int propertyId = -1;
        public DateTime DateInserted { get; set; }
        public string DueDate { get; set; }
        public int FolioID { get; set; }
        public int FromFolioID { get; set; }
        public int ToFolioID { get; set; }
        public Guid ItemID { get; set; }
        public Guid PaymentItemID { get; set; }
        public double PaidAmount { get; set; }
        public int UserInserted { get; set; }
        public bool IsAdvanceDeposit { get; set; }
        public bool IsVoid { get; set; }
        /// <summary>
        /// LedgerAccountName is a public field rather than a property, and it starts as an empty
        /// string.
        /// </summary>
        public string LedgerAccountName = "";
        public int FolioAccountType { get; set; }
        public bool IsAdvanceDepositUtilised { get; set; }
        public string ItemName { get; set; }
        
        public int PropertyID
        {
            get { return propertyId; }
            set { propertyId = value; }
        }
        private bool isPayment = true;
        public bool IsPayment
        {
            get { return isPayment; }
            set { isPayment = value; }
        }
        /// <summary>
        /// Defaults to true, as do isPayment and isPaymentMode.
        /// </summary>
        private bool isSameReservationFolios = true;
        public bool IsSameReservationFolios
        {
            get { return isSameReservationFolios; }
            set { isSameReservationFolios = value; }
        }
        #endregion Properties
        #region Object Connection
        public FolioQueries ObjFolioQueries;
        /// <summary>
        /// Each instance creates its own connection object, including every instance the read
        /// methods below build per row.
        /// </summary>
        public System.Data.SqlClient.SqlConnection connInncenter = new SqlConnection(Global.strDBinnCenter);
        #endregion Object Connection
        public FolioItemPayment()
        {
            ObjFolioQueries = new FolioQueries(connInncenter);
        }

        public double TotalAmount { get; set; }
        public double OpeningBalance { get; set; }
        public bool IsFullyConsumed { get; set; }
        private bool ischeck;
        public bool IsChecked
        {
            get { return ischeck; }
            set { ischeck = value; }
        }
        public void InsertPaymentDetails(SqlCommand innCenterCommand, FolioItemPayment folioItemPayment)
        {
            ObjFolioQueries.InsertPaymentItemDetails(folioItemPayment, innCenterCommand);
        }

        public List<FolioItemPayment> GetPaymentDetails(int folioID)
        {
            DataSet ds = new DataSet();
            ds = ObjFolioQueries.getPaymentItemsDetails(folioID);
            List<FolioItemPayment> paymentItemsList = new List<FolioItemPayment>();
            // Each row becomes a new object with PropertyID, ItemID, ItemName and the amounts set;
            // all other properties keep their defaults.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                FolioItemPayment paymentItems = new FolioItemPayment();
                paymentItems.PropertyID = Convert.ToInt32(row["PropertyID"]);
                paymentItems.ItemID = Guid.Parse(row["itemID"].ToString());
                paymentItems.ItemName = row["DisplayCaption"].ToString();
                // DueDate is filled only when a user container exists and its
                // RunningAgedReceivables is 2; otherwise it stays null.
                if (innUserContainer != null && innUserContainer.RunningAgedReceivables == 2)
                {
                    if (row["DueDate"] != null && row["DueDate"] != System.DBNull.Value && !string.IsNullOrEmpty(row["DueDate"].ToString().Trim()))
                    {
                        paymentItems.DueDate = row["DueDate"].ToString();
                    }
                    else
                    {
                        DateTime parsedDate;
                        // When the row has no usable due date, one is fetched separately for this
                        // folio and item.
                        string strDueDate = ObjFolioQueries.getFolioDueDate(folioID, paymentItems.ItemID);
                        // Day-first is tried before month-first, so a string valid in both forms
                        // is read as day/month. If neither form parses, the fetched string is kept
                        // as it is. A parsed date is written back with DateTime.ToString, in the
                        // current culture's format.
                        if (DateTime.TryParseExact(strDueDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out parsedDate))
                        {
                            strDueDate = parsedDate.ToString();
                        }
                        else if (DateTime.TryParseExact(strDueDate, "MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out parsedDate))
                        {
                            strDueDate = parsedDate.ToString();
                        }
                        paymentItems.DueDate = strDueDate;
                    }
                }
                // DBNull amounts and opening balances become 0; all other values go through
                // double.Parse in the current culture.
                paymentItems.TotalAmount = double.Parse(row["Amount"].Equals(System.DBNull.Value) ? "0":row["Amount"].ToString());
                paymentItems.OpeningBalance = double.Parse(row["OpeningBalance"].Equals(System.DBNull.Value) ? "0":row["OpeningBalance"].ToString());
                
                paymentItemsList.Add(paymentItems);
            }

            return paymentItemsList;
        }

        public List<FolioItemPayment> getItemPaymentDetails(Guid itemID, bool isPaymentItemId)
        {
            DataSet ds = new DataSet();
            ds = ObjFolioQueries.getItemPaymentDetails(itemID, isPaymentItemId);
            List<FolioItemPayment> paymentItemsList = new List<FolioItemPayment>();

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                FolioItemPayment paymentItems = new FolioItemPayment();
                paymentItems.PaymentItemID = Guid.Parse(row["PaymentItemID"].ToString());
                paymentItems.ItemID = Guid.Parse(row["itemID"].ToString());
                paymentItems.ItemName = row["DisplayCaption"].ToString();
                // DueDate is taken from the IDate column here.
                paymentItems.DueDate = row["IDate"].ToString();
                // Amount is parsed with no DBNull check; DBNull gives an empty string, which
                // double.Parse rejects with FormatException.
                paymentItems.TotalAmount = double.Parse(row["Amount"].ToString());
                paymentItemsList.Add(paymentItems);
            }
            return paymentItemsList;
        }

        public void InsertPaymentDetailsTable(SqlCommand innCenterCommand, System.Data.DataTable folioItemPaymentTable)
        {
            ObjFolioQueries.InsertPaymentItemDetailsTable(folioItemPaymentTable, innCenterCommand);
        }

        public void InsertPaymentDetailsXMl(SqlCommand innCenterCommand,string folioItemPaymentXml, bool isFromAdvanceDeposit)
        {
            ObjFolioQueries.InsertPaymentItemDetailsXml(folioItemPaymentXml, isFromAdvanceDeposit, innCenterCommand);
        }

        /// <summary>
        /// isPayment defaults to true and is passed last to FolioQueries.
        /// </summary>
        public void VoidFolioItemAdvanceDepositPayment(SqlCommand innCenterCommand, Guid folioItemID,  int clientId, int propertyId, string accountledgertype, bool isPayment = true)
        {
            ObjFolioQueries.VoidAdvanceDepositPayment(folioItemID, clientId, propertyId, accountledgertype, innCenterCommand, isPayment);
        }

        public Guid getVoidItemId(Guid folioItemID, string propertyId)
        {
            return ObjFolioQueries.getVoidItemId(folioItemID, propertyId);
        }

        public void VoidFolioItemPost_Realization(SqlCommand innCenterCommand, Guid folioItemID)
        {
            ObjFolioQueries.VoidFolioItemPost(folioItemID, innCenterCommand);
        }

        // for routing

        public void VoidFolioRoutingItemAdvanceDepositPayment(SqlCommand innCenterCommand, Guid folioItemID, int clientId, int propertyId, string accountledgertype, int fromFolioId, int toFolioId, int folioAccountType, bool isSameReservationFolios, bool isPayment = true)
        {
            // The routing variant also passes the source and target folios, the account type and
            // the same-reservation flag.
            ObjFolioQueries.VoidRouteItemAdvanceDepositPayment(folioItemID, clientId, propertyId, accountledgertype, innCenterCommand, fromFolioId,  toFolioId,  folioAccountType,  isSameReservationFolios, isPayment);
        }

        public bool IsPaymentMode {
            get { return isPaymentMode; }
            set { isPaymentMode = value; }
        }

        private bool isPaymentMode = true;

        public bool IsReservationItemRoute {
            get;
            set;
        }

    }
}
