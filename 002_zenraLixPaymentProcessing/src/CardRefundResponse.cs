/*
 * Immutable result of a card refund: six values are fixed at construction and exposed read-only,
 * with the raw gateway reply kept as an untyped object.
 */
using System;

namespace zenraLix.PaymentProcessing
{
    public class CardRefundResponse
    {
        private readonly string _transactionID;
        private readonly GatewayStatusCode _Status;
        private readonly string _message;
        private readonly string _authorizationCode;
        private readonly DateTime _transactionDate;
        private readonly object _rawGatewayResponse;
        /// <summary>
        /// protected internal, so only code in the same assembly or in a derived class can create
        /// one; other callers can receive instances but cannot build them.
        /// </summary>
        protected internal CardRefundResponse(string transactionId, GatewayStatusCode status, string message, 
            string authorizationCode, DateTime transactionDate, object rawGatewayResponse)
        {
            _transactionID = transactionId;
            _Status = status;
            _message = message;
            _authorizationCode = authorizationCode;
            _transactionDate = transactionDate;
            _rawGatewayResponse = rawGatewayResponse;
        }

        public string TransactionId
        {
            get { return _transactionID; }
        }

        /// <summary>
        /// The outcome is reported only through GatewayStatusCode; unlike BankAccountResponse there
        /// is no separate success flag.
        /// </summary>
        public GatewayStatusCode Status
        {
            get { return _Status; }
        }

        public string AuthorizationCode
        {
            get { return _authorizationCode; }
        }

        public DateTime TransactionDate
        {
            get { return _transactionDate; }
        }

        public object RawGatewayResponse
        {
            get { return _rawGatewayResponse; }
        }

        public string Message
        {
            get { return _message; }
        }
    }
}
