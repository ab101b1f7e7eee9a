/*
 * Immutable refund request: the constructor stores a transaction id, a decimal amount and a
 * merchant reference without checks, and read-only properties return them. Zero, negative or null
 * values pass through unchanged.
 */
namespace zenraLix.PaymentProcessing
{
    public class CardRefundRequestInfo
    {
        private readonly string _transId;
        private readonly decimal _amount;
        private readonly string _merchantReferenceNumber;

        public CardRefundRequestInfo(string transId, decimal amount, string merchantReferenceNumber)
        {
            _transId = transId;
            _amount = amount;
            _merchantReferenceNumber = merchantReferenceNumber;
        }

        public string TransId
        {
            get { return _transId;}
        }

        public decimal Amount
        {
            get { return _amount; }
        }

        public string MerchantReferenceNumber
        {
            get { return _merchantReferenceNumber; }
        }
    }
}
