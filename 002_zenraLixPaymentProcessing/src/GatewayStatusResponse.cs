/*
 * Immutable snapshot of a transaction's status: status code, message, authorization code, AVS and
 * CVV2 results, posted and settled dates, merchant reference and raw reply. The constructor fixes
 * all ten values, and read-only properties return them unchanged.
 */
using System;

namespace zenraLix.PaymentProcessing
{
    public class GatewayStatusResponse
    {
        private readonly string _transactionId;
        private readonly GatewayStatusCode _statusCode;
        private readonly string _message;
        private readonly string _authorizationCode;
        /// <summary>
        /// AVS and CVV2 outcomes are stored as plain AvsResultCode and Cvv2ResultCode values, not
        /// wrapped in AvsResult and Cvv2Result objects as CardAuthResponse does.
        /// </summary>
        private readonly AvsResultCode _avsResultCode;
        private readonly Cvv2ResultCode _cvv2ResultCode;
        private readonly DateTime _postedDate;
        /// <summary>
        /// DateTime is a value type, so a transaction that was never settled still needs some date
        /// passed here, and no value is treated as special.
        /// </summary>
        private readonly DateTime _settledDate;
        /// <summary>
        /// Called MerchantReferenceId here, while the request classes use MerchantReferenceNumber.
        /// </summary>
        private readonly string _merchantReferenceId;
        private readonly object _rawGatewayResponse;

        public GatewayStatusResponse(string transactionId, GatewayStatusCode statusCode, string message, string authorizationCode,
            AvsResultCode avsResultCode, Cvv2ResultCode cvv2ResultCode, DateTime postedDate, DateTime settledDate, string merchantReferenceId,
            object rawGatewayResponse)
        {
            _transactionId = transactionId;
            _statusCode = statusCode;
            _message = message;
            _authorizationCode = authorizationCode;
            _avsResultCode = avsResultCode;
            _cvv2ResultCode = cvv2ResultCode;
            _postedDate = postedDate;
            _settledDate = settledDate;
            _merchantReferenceId = merchantReferenceId;
            _rawGatewayResponse = rawGatewayResponse;
        }

        public string TransactionId
        {
            get { return _transactionId; }
        }

        public GatewayStatusCode StatusCode
        {
            get { return _statusCode; }
        }

        public string Message
        {
            get { return _message; }
        }

        public string AuthorizationCode
        {
            get { return _authorizationCode; }
        }

        public AvsResultCode AvsResultCode
        {
            get { return _avsResultCode; }
        }

        public Cvv2ResultCode Cvv2ResultCode
        {
            get { return _cvv2ResultCode; }
        }

        public DateTime PostedDate
        {
            get { return _postedDate; }
        }

        public DateTime SettledDate
        {
            get { return _settledDate; }
        }

        public string MerchantReferenceId
        {
            get { return _merchantReferenceId; }
        }

        public object RawGatewayResponse
        {
            get { return _rawGatewayResponse; }
        }
    }
}
