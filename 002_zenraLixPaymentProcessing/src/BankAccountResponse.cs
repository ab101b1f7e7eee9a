/*
 * Immutable result of a bank-account transaction: the constructor fixes every value and each one
 * is exposed read-only. Successful is stored as its own flag rather than derived from Status, so
 * the two can disagree if the creator passes values that do not match.
 */
using System;

namespace zenraLix.PaymentProcessing
{
    public class BankAccountResponse
    {
        private readonly string _transactionId;
        private readonly GatewayStatusCode _status;
        private readonly string _message;
        private readonly string _authorizationCode;
        private readonly bool _successful;
        private readonly DateTime _transactionDate;
        /// <summary>
        /// Typed as object, so callers must cast it to whatever type the creator stored; it holds
        /// the same reference that was passed in.
        /// </summary>
        private readonly object _rawGatewayResponse;

        /// <summary>
        /// No argument is checked, so null strings come back as null.
        /// </summary>
        public BankAccountResponse(string transactionId, GatewayStatusCode status, string message, string authorizationCode, bool successful, DateTime transactionDate, object rawGatewayResponse)
        {
           _transactionId = transactionId;
            _status = status;
            _message = message;
            _authorizationCode = authorizationCode;
            _successful = successful;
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

        public bool Successful
        {
            get { return _successful; }
        }

        public DateTime TransactionDate
        {
            get { return _transactionDate; }
        }

        public object RawGatewayResponse
        {
            get { return _rawGatewayResponse; }
        }
    }
}
