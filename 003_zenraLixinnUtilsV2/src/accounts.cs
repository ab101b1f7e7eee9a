/*
 * Holds account search and report criteria and passes the whole object to AccountQuries, which
 * builds an account list or a group account summary from it. Callers set the properties first and
 * then call a fill method. Each fill creates a new AccountQuries on the inherited ConnInnUtils.
 */
using innReporting;
using Microsoft.ApplicationBlocks.Data;
using System.Data;
using System.Data.SqlClient;



namespace zenraLix.innUtilsV2
{
    /// <summary>
    /// 
    /// Class to handle account
    /// 
    /// </summary>
    /// 
    public class Accounts : innUtilBase
    {

        private string accRptOption = string.Empty;
        int accountType;
        /// <summary>
        /// The ID fields start at -1 rather than 0 and the text fields at empty strings. A fresh
        /// instance therefore carries these values into the query unless the caller changes them.
        /// </summary>
        int accountID = -1;
        int pClientID = -1;
        int statusID = -1;
        string accountName = string.Empty;
        string accountNumber = string.Empty;
        int propertyID = -1;
        string accountFirstName = string.Empty;
        string accountLastName = string.Empty;

        AccountQuries accQuries;
        /// <summary>
        /// FromDate and ToDate have no default and start null, and Combine starts false; nothing in
        /// this class reads them itself.
        /// </summary>
        string fromDate;
        string toDate;
        bool combine;
        public string FromDate
        {
            get{ return fromDate;}
            set { fromDate = value;}
        }
        public string ToDate
        {
            get { return toDate; }
            set { toDate = value; }
        }
        public string AccRptOption
        {
            get { return accRptOption; }
            set { accRptOption = value; }
        }
        public int AccountType
        {
            get
            {
                return accountType;
            }

            set
            {
                accountType = value;
            }
        }

        public int StatusID
        {
            get { return statusID; }
            set { statusID = value; }
        }

        public string AccountName
        {
            get { return accountName; }
            set { accountName = value; }
        }

        public string AccountNumber
        {
            get { return accountNumber; }
            set { accountNumber = value; }
        }

        public int PropertyID
        {
            get { return propertyID; }
            set { propertyID = value; }
        }

        public int AccountID
        {
            get { return accountID; }
            set { accountID = value; }
        }

        public int PClientID
        {
            get { return pClientID; }
            set { pClientID = value; }
        }

        /// <summary>
        /// Passes this instance rather than separate values, so every property set before the call
        /// is available to AccountQuries. The DataSet comes back unchanged.
        /// </summary>
        public DataSet fillAccountsList()
        {
            accQuries = new AccountQuries(ConnInnUtils);
            return accQuries.getAccountList(this);
        }


        public DataSet fillGroupAccountSummary()
        {
            accQuries = new AccountQuries(ConnInnUtils);
            return accQuries.getGroupAccountSummary(this);
           
        }

        public string AccountFirstName
        {
            get { return accountFirstName; }
            set { accountFirstName = value; }
        }

        public string AccountLastName
        {
            get { return accountLastName; }
            set { accountLastName = value; }
        }
        
        public bool Combine {
            get { return combine; }
            set { combine = value; }
        }
        /// <summary>
        /// An auto-property with no explicit backing field; it starts null.
        /// </summary>
        public string releaseDate { get; set; }
    }
}
