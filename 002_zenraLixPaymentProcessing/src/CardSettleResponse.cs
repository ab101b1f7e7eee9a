/*
 * Immutable result of a card settlement: the public constructor fixes six values that are returned
 * read-only. The raw gateway reply is kept as an untyped object for callers that need fields not
 * mapped here.
 */
using System;

namespace zenraLix.PaymentProcessing
{
    public class CardSettleResponse
    {
        private readonly string _transactionId;
        private readonly GatewayStatusCode _statusCode;
        private readonly string _message;
        private readonly string _authorizationCode;
        private readonly DateTime _transactionDate;
        private readonly object _rawGatewayResponse;

        /// <summary>
        /// No argument is checked, so a null transaction id or message is returned as null.
        /// </summary>
        public CardSettleResponse(string transactionId, GatewayStatusCode statusCode, string message, string authorizationCode, DateTime transactionDate, object rawGatewayResponse)
        {
            _transactionId = transactionId;
            _statusCode = statusCode;
            _message = message;
            _authorizationCode = authorizationCode;
            _transactionDate = transactionDate;
            _rawGatewayResponse = rawGatewayResponse;
        }

        public string TransactionId
        {
            get { return _transactionId; }
        }

        /// <summary>
        /// Called StatusCode here, whereas the refund and void responses call the same
        /// GatewayStatusCode value Status.
        /// </summary>
        public GatewayStatusCode StatusCode
        {
            get { return _statusCode; }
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
