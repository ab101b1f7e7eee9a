/*
 * Mutable result of a card authorization, filled property by property through setters. Nearly
 * every value, amounts and timestamps included, is a string that starts as String.Empty. The
 * second constructor wraps the AVS and CVV2 codes in AvsResult and Cvv2Result objects, and the
 * parameterless one leaves both null. Related values such as TransactionId, BankTransactionId and
 * TransactionNumber are independent fields that nothing links.
 */
using System;

namespace zenraLix.PaymentProcessing
{
    [Serializable]
    public class CardAuthResponse
    {
        private AvsResult _AvsResult;
        private string _TransactionId = string.Empty;
        private string _message = String.Empty;
        private string _status = String.Empty;
        private Cvv2Result _cvv2Result;
        private string _AuthorizationCode = String.Empty;
        /// <summary>
        /// Assigned nowhere in this class and exposed without a setter, so TransactionDate always
        /// returns DateTime.MinValue.
        /// </summary>
        private DateTime _transactionDate;
        /// <summary>
        /// Holds whatever object a caller assigns. Because the class is [Serializable], that object
        /// must itself be serializable for runtime serialization of the response to succeed.
        /// </summary>
        private object _rawGatewayResponse;

        /// <summary>
        /// AuthorisedAmount, CapturedAmount, CreditedAmount, OriginalAuthorizedAmount and
        /// TotalAmount are strings. Any arithmetic or comparison needs parsing first, and an unset
        /// amount reads as "", not "0".
        /// </summary>
        private string m_authorizedAmount = String.Empty;
        private string m_avsCode = String.Empty;
        private string m_bankApprovalCode = String.Empty;
        private string m_bankTransactionId = String.Empty;
        private string m_batchId = String.Empty;
        private string m_capturedAmount = String.Empty;
        private string m_captureReferenceId = String.Empty;
        private string m_hashCode = String.Empty;
        private string m_retryRecommended = String.Empty;
        private string m_secondaryResponseCode = String.Empty;
        private string m_creditCardVerificationResponse = String.Empty;
        private string m_creditedAmount = String.Empty;
        private string m_isoCode = String.Empty;
        private string m_orderId = String.Empty;
        private string m_originalAuthorizedAmount = String.Empty;
        private string m_referenceId = String.Empty;
        private string m_state = String.Empty;
        private string m_timeStamp = String.Empty;
        private string m_timeStampCreated = String.Empty;
        private string m_responseCode = String.Empty;
        private string m_total = String.Empty;

        /// <summary>
        /// Held by ResponseCodes, separately from the string ResponseCode; nothing links the two.
        /// </summary>
        private ResponseCodes m_responseCodes;
        private string _historyID = String.Empty;
        private string _userprofileID = String.Empty;
        private string _transactionType = String.Empty;
        /// <summary>
        /// Backs the BatchNumber property despite its spelling; BatchId uses the separate
        /// m_batchId.
        /// </summary>
        private string _batchMumber = String.Empty;
        private string _miscMessage = String.Empty;
        private string _ccNumber = String.Empty;
        private string _ccTokenNo = String.Empty;
        private string _last4digit = String.Empty;
        private string _duplicate = String.Empty;
        private string _receiptID = String.Empty;
        private string _transactionNumber = String.Empty;


        /// <summary>
        /// Leaves AvsResultCode and Cvv2ResultCode null, so code reading them after this
        /// constructor must check for null first.
        /// </summary>
        public CardAuthResponse()
        {
        }

        /// <summary>
        /// Builds new result wrappers from the two codes; every string property still starts as "".
        /// </summary>
        public CardAuthResponse(AvsResultCode avsResultCode, Cvv2ResultCode cvv2ResultCode)
        {
            _cvv2Result = new Cvv2Result(cvv2ResultCode);
            _AvsResult = new AvsResult(avsResultCode);
        }

        /// <summary>
        /// Held as a string, not a bool, so the value is whatever text the setter stored.
        /// </summary>
        public string Duplicate
        {
            get { return _duplicate; }
            set { _duplicate = value; }
        }

        public string Last4Digit
        {
            get { return _last4digit; }
            set { _last4digit = value; }
        }

        public string CCTokenNo
        {
            get { return _ccTokenNo; }
            set { _ccTokenNo = value; }
        }

        /// <summary>
        /// CCNumber, CCTokenNo and Last4Digit are independent strings; setting CCNumber does not
        /// fill Last4Digit.
        /// </summary>
        public string CCNumber
        {
            get { return _ccNumber; }
            set { _ccNumber = value; }
        }

        public string MiscMessage
        {
            get { return _miscMessage; }
            set { _miscMessage = value; }
        }

        public string BatchNumber
        {
            get { return _batchMumber; }
            set { _batchMumber = value; }
        }

        public string TransactionType
        {
            get { return _transactionType; }
            set { _transactionType = value; }
        }

        public string HistoryID
        {
            get { return _historyID; }
            set { _historyID = value; }
        }

        public ResponseCodes ResponseCodes
        {
            get { return m_responseCodes; }
            set { m_responseCodes = value; }
        }

        public string ResponseCode
        {
            get { return m_responseCode; }
            set { m_responseCode = value; }
        }

        public string BankTransactionId
        {
            get { return m_bankTransactionId; }
            set { m_bankTransactionId = value; }
        }

        public string BatchId
        {
            get { return m_batchId; }
            set { m_batchId = value; }
        }

        public string HashCode
        {
            get { return m_hashCode; }
            set { m_hashCode = value; }
        }

        public string RetryRecommended
        {
            get { return m_retryRecommended; }
            set { m_retryRecommended = value; }
        }

        public string SecondaryResponseCode
        {
            get { return m_secondaryResponseCode; }
            set { m_secondaryResponseCode = value; }
        }

        public string CapturedAmount
        {
            get { return m_capturedAmount; }
            set { m_capturedAmount = value; }
        }

        public string CapturedReferenceId
        {
            get { return m_captureReferenceId; }
            set { m_captureReferenceId = value; }
        }

        public string CreditCardVerificationResponse
        {
            get { return m_creditCardVerificationResponse; }
            set { m_creditCardVerificationResponse = value; }
        }

        public string CreditedAmount
        {
            get { return m_creditedAmount; }
            set { m_creditedAmount = value; }
        }

        public string ISOCode
        {
            get { return m_isoCode; }
            set { m_isoCode = value; }
        }

        public string OrderID
        {
            get { return m_orderId; }
            set { m_orderId = value; }
        }

        public string OriginalAuthorizedAmount
        {
            get { return m_originalAuthorizedAmount; }
            set { m_originalAuthorizedAmount = value; }
        }

        public string ReferenceID
        {
            get { return m_referenceId; }
            set { m_referenceId = value; }
        }

        /// <summary>
        /// Separate from Status; both are plain strings set independently.
        /// </summary>
        public string State
        {
            get { return m_state; }
            set { m_state = value; }
        }

        /// <summary>
        /// Held as a string rather than a DateTime, so its format is whatever the setter supplied;
        /// TimestampCreated is a separate field.
        /// </summary>
        public string TimeStamp
        {
            get { return m_timeStamp; }
            set { m_timeStamp = value; }
        }

        public string TimestampCreated
        {
            get { return m_timeStampCreated; }
            set { m_timeStampCreated = value; }
        }

        public string TransactionId
        {
            get { return _TransactionId; }
            set { _TransactionId = value; }
        }

        public string AuthorizationCode
        {
            get { return _AuthorizationCode; }
            set { _AuthorizationCode = value; }
        }

        public string AuthorisedAmount
        {
            get { return m_authorizedAmount; }
            set { m_authorizedAmount = value; }
        }

        public string AVSCode
        {
            get { return m_avsCode; }
            set { m_avsCode = value; }
        }

        public string BankApprovalCode
        {
            get { return m_bankApprovalCode; }
            set { m_bankApprovalCode = value; }
        }

        public string TotalAmount
        {
            get { return m_total; }
            set { m_total = value; }
        }

        /// <summary>
        /// Returns the AvsResult wrapper, not an AvsResultCode value, despite the property name;
        /// Cvv2ResultCode below does the same with Cvv2Result.
        /// </summary>
        public AvsResult AvsResultCode
        {
            get { return _AvsResult; }
            set { _AvsResult = value; }
        }

        public Cvv2Result Cvv2ResultCode
        {
            get { return _cvv2Result; }
            set { _cvv2Result = value; }
        }

        public DateTime TransactionDate
        {
            get { return _transactionDate; }
        }

        public object RawGatewayResponse
        {
            get { return _rawGatewayResponse; }
            set { _rawGatewayResponse = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        /// <summary>
        /// A free string, unlike the GatewayStatusCode used by the other response classes, so
        /// comparisons against it are textual.
        /// </summary>
        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string ReceiptID
        {
            get { return _receiptID; }
            set { _receiptID = value; }
        }

        public string TransactionNumber
        {
            get { return _transactionNumber; }
            set { _transactionNumber = value; }
        }

    }
}
