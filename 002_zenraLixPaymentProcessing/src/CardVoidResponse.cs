/*
 * Immutable result of voiding a card transaction. The public constructor fixes the id, status,
 * message, authorization code, date and raw gateway reply, and each one has a read-only property.
 */
using System;

namespace zenraLix.PaymentProcessing
{
    public class CardVoidResponse
    {
        private readonly string _transactionId;
        private readonly GatewayStatusCode _status;
        private readonly string _message;
        private readonly string _authorizationCode;
        private readonly DateTime _transactionDate;
        private readonly object _rawGatewayResponse;
        /// <summary>
        /// Stores every argument as given, so TransactionDate is whatever date the creator passes,
        /// not the time the object was built.
        /// </summary>
        public CardVoidResponse(string transactionId, GatewayStatusCode status, string message, string authorizationCode, DateTime transactionDate, object rawGatewayResponse)
        {
            _transactionId = transactionId;
            _status = status;
            _message = message;
            _authorizationCode = authorizationCode;
            _transactionDate = transactionDate;
            _rawGatewayResponse = rawGatewayResponse;
           
        }

        public string TransactionId
        {
            get { return _transactionId; }
        }

        public GatewayStatusCode Status
        {
            get { return _status; }
        }

        public string Message
        {
            get { return _message; }
        }

        public string AuthorizationCode
        {
            get { return _authorizationCode; }
        }

        public DateTime TransactionDate
        {
            get { return _transactionDate;  }
        }

        /// <summary>
        /// Typed as object, so callers cast it to the type the creator stored; it returns the same
        /// reference that was passed in.
        /// </summary>
        public object RawGatewayResponse
        {
            get { return _rawGatewayResponse; }
        }
    }
}
