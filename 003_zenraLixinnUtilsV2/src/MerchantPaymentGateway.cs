/*
 * Holds one merchant account's payment gateway settings as plain properties, together with a
 * Hashtable-based collection for lookup by int key. The PaymentGateway getter builds a
 * PaymentGateway from ConnInnUtils and GatewayID on first read and caches it. The
 * TestTransactionKey setter turns null into an empty string. MerchantPaymentGateways.FindByKey
 * casts a stored value back to MerchantPaymentGateway.
 */
using System.Collections;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
{
    /// <summary>
    /// Summary description for MerchantPaymentGateway.
    /// </summary>
    /// 
    public class MerchantPaymentGateway : innUtilBase
    {
        /// <summary>
        /// Default construtor
        /// </summary>
        public MerchantPaymentGateway() { }
        /// <summary>
        /// Stores the connection that the PaymentGateway getter later uses to build the gateway.
        /// </summary>
        public MerchantPaymentGateway(SqlConnection connInnUtils)
        {
            ConnInnUtils = connInnUtils;
        }

        #region Member Variables

        private int m_merchantAccountID;
        private string m_TokenId;
        private string m_Storeid;
        private string m_Url;

        public string TokenId
        {
            get { return m_TokenId; }
            set { m_TokenId = value; }
        }
        public string Storeid
        {
            get { return m_Storeid; }
            set { m_Storeid = value; }
        }
        public string Url
        {
            get { return m_Url; }
            set { m_Url = value; }
        }
        private string m_merchanntAccountNumber;
        private string m_merchangeAccountName;
        private string m_desc;

        private int m_gatewayID;
        private string m_gatewayAPILoginID;
        private string m_gatewayAPIPassword;
        private string m_gatewayTransactionKey;
        private string m_testTransactionKey;
        private string m_email;
        private string m_currencyCode;
        private string m_failureURL;
        private string m_notifyURL;
        private string m_certificateFileLocation;
        private string m_pkPassword;
        private int m_testMode;
        private string m_gatewayName;
        private int m_status;
        private string m_statusName;
        private string m_gatewayServerLiveURL;
        private string m_gatewayServerTestURL;
        private string m_gatewayDesc;
        private string m_transactionTypeName;
        private int m_transactionType;

        /// <summary>
        /// Unlike the other string properties, this one never holds null after assignment: setting
        /// null stores String.Empty.
        /// </summary>
        public string TestTransactionKey
        {
            get { return m_testTransactionKey; }
            set
            {
                if (value == null)
                {
                    m_testTransactionKey = string.Empty;
                }
                else
                {
                    m_testTransactionKey = value;
                }
            }
        }

        #endregion

        /// <summary>
        /// Cache behind the PaymentGateway property, where null means not yet built.
        /// </summary>
        private PaymentGateway _paymentGateway;

        public PaymentGateway PaymentGateway
        {
            // Built on first read from m_gatewayID, so GatewayID must be set before then, and
            // changing GatewayID later does not replace the cached gateway. If
            // CreatePaymentGatewayByID returns null, the cache stays null and the next read calls
            // it again.
            get
            {
                if (_paymentGateway == null)
                {
                    _paymentGateway = new PaymentGateway(ConnInnUtils).CreatePaymentGatewayByID(m_gatewayID);
                }
                return _paymentGateway;
            }
            // Assigning replaces the cache. Assigning null makes the next read rebuild the gateway
            // from GatewayID.
            set
            {
                _paymentGateway = value;
            }
        }

        #region Properties
        public int TransactionType
        {
            get { return m_transactionType; }
            set { m_transactionType = value; }

        }
        public string TransactionTypeName
        {
            get { return m_transactionTypeName; }
            set { m_transactionTypeName = value; }
        }
        public int GatewayID
        {
            get { return m_gatewayID; }
            set { m_gatewayID = value; }
        }
        public string StatusName
        {
            get { return m_statusName; }
            set { m_statusName = value; }
        }
        public string Description
        {
            get { return m_desc; }
            set { m_desc = value; }
        }
        public string MerchangeAccountName
        {
            get { return m_merchangeAccountName; }
            set { m_merchangeAccountName = value; }
        }
        public string MerchanntAccountNumber
        {
            get { return m_merchanntAccountNumber; }
            set { m_merchanntAccountNumber = value; }
        }
        public int MerchantAccountID
        {
            get { return m_merchantAccountID; }
            set { m_merchantAccountID = value; }
        }
        public string GatewayDesc
        {
            get { return m_gatewayDesc; }
            set { m_gatewayDesc = value; }
        }
        public string GatewayAPILoginID
        {
            get { return m_gatewayAPILoginID; }
            set { m_gatewayAPILoginID = value; }
        }
        public string GatewayAPIPassword
        {
            get { return m_gatewayAPIPassword; }
            set { m_gatewayAPIPassword = value; }
        }
        public string GatewayTransactionKey
        {
            get { return m_gatewayTransactionKey; }
            set { m_gatewayTransactionKey = value; }
        }
        public string mail
        {
            get { return m_email; }
            set { m_email = value; }
        }
        public string CurrencyCode
        {
            get { return m_currencyCode; }
            set { m_currencyCode = value; }
        }
        public string FailureURL
        {
            get { return m_failureURL; }
            set { m_failureURL = value; }
        }
        public string NotifyURL
        {
            get { return m_notifyURL; }
            set { m_notifyURL = value; }
        }
        public string CertificateFileLocation
        {
            get { return m_certificateFileLocation; }
            set { m_certificateFileLocation = value; }
        }
        public string PkPassword
        {
            get { return m_pkPassword; }
            set { m_pkPassword = value; }
        }
        public int TestMode
        {
            get { return m_testMode; }
            set { m_testMode = value; }
        }
        public string GatewayName
        {
            get { return m_gatewayName; }
            set { m_gatewayName = value; }
        }
        public int Status
        {
            get { return m_status; }
            set { m_status = value; }
        }
        public string GatewayServerLiveURL
        {
            get { return m_gatewayServerLiveURL; }
            set { m_gatewayServerLiveURL = value; }
        }
        public string GatewayServerTestURL
        {
            get { return m_gatewayServerTestURL; }
            set { m_gatewayServerTestURL = value; }
        }
        #endregion
    }

    /// <summary>
    /// Summary description for MerchantPaymentGateways.
    /// </summary>
    public class MerchantPaymentGateways : Hashtable
    {

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public MerchantPaymentGateways()
        {
        }
        #endregion

        /// <summary>
        /// The int key is boxed, and Hashtable matches keys with Equals, so only entries added
        /// under an int key are found. An entry added under the string "5" is not returned by
        /// FindByKey(5). Returns null when the key is absent or its value is not a
        /// MerchantPaymentGateway.
        /// </summary>
        public MerchantPaymentGateway FindByKey(int keyID)
        {
            return this[keyID] as MerchantPaymentGateway;
        }
    }
}
