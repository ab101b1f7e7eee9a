// Stand-in for the Moneris eSELECTplus .NET client SDK, which no package registry serves.
// It holds only the members zenraLix.PaymentProcessing calls. No processor is reached: the
// receipt is built from the transaction it is given (order id, amount, last digits of the card,
// a new transaction number). Moneris is a card gateway, a billing service, so every request is
// declined unless a test's own call sets HttpsPostRequest.Approve.
using System;
using System.Globalization;
using System.Threading;

namespace Moneris
{
    /// <summary>The values one transaction carries to the processor.</summary>
    public abstract class Transaction
    {
        internal string OrderId;
        internal string Amount;
        internal string Pan;
        internal string ExpDate;
        internal string TxnNumber;
        internal string AuthCode;
        internal string Crypt;
        internal abstract string TransType { get; }
    }

    public class Purchase : Transaction
    {
        public Purchase(string orderId, string amount, string pan, string expdate, string crypt)
        { OrderId = orderId; Amount = amount; Pan = pan; ExpDate = expdate; Crypt = crypt; }
        internal override string TransType { get { return "00"; } }
    }

    public class PreAuth : Transaction
    {
        public PreAuth(string orderId, string amount, string pan, string expdate, string crypt)
        { OrderId = orderId; Amount = amount; Pan = pan; ExpDate = expdate; Crypt = crypt; }
        internal override string TransType { get { return "01"; } }
    }

    public class Completion : Transaction
    {
        public Completion(string orderId, string amount, string txnNumber, string crypt)
        { OrderId = orderId; Amount = amount; TxnNumber = txnNumber; Crypt = crypt; }
        internal override string TransType { get { return "02"; } }
    }

    public class PurchaseCorrection : Transaction
    {
        public PurchaseCorrection(string orderId, string txnNumber, string crypt)
        { OrderId = orderId; Amount = "0.00"; TxnNumber = txnNumber; Crypt = crypt; }
        internal override string TransType { get { return "11"; } }
    }

    public class IndependentRefund : Transaction
    {
        public IndependentRefund(string orderId, string amount, string pan, string expdate, string crypt)
        { OrderId = orderId; Amount = amount; Pan = pan; ExpDate = expdate; Crypt = crypt; }
        internal override string TransType { get { return "04"; } }
    }

    public class ForcePost : Transaction
    {
        public ForcePost(string orderId, string amount, string pan, string expdate, string authCode, string crypt)
        { OrderId = orderId; Amount = amount; Pan = pan; ExpDate = expdate; AuthCode = authCode; Crypt = crypt; }
        internal override string TransType { get { return "54"; } }
    }

    public class HttpsPostRequest
    {
        /// <summary>Off unless a test turns it on: the stand-in then approves what it is sent.</summary>
        public static bool Approve { get; set; }

        private static int _txnCounter = 100000;
        private readonly Transaction _transaction;

        public HttpsPostRequest(string host, string storeId, string apiToken, Transaction transaction)
            : this(host, storeId, apiToken, "false", transaction)
        { }

        /// <summary>
        /// The host, store id, API token and status check are ignored and nothing is sent, whereas
        /// the real client posts the transaction to that host with those credentials.
        /// </summary>
        public HttpsPostRequest(string host, string storeId, string apiToken, string statusCheck, Transaction transaction)
        {
            if (transaction == null) throw new ArgumentNullException("transaction");
            _transaction = transaction;
        }

        public Receipt GetReceipt()
        {
            // Numbers come from one counter shared by all requests in the process, so the first
            // receipt gets 100001-0_1 and reference number 6600100001, where the real ones come
            // from the processor.
            string txnNumber = Interlocked.Increment(ref _txnCounter).ToString(CultureInfo.InvariantCulture) + "-0_1";
            return new Receipt(_transaction, Approve, txnNumber);
        }
    }

    public class Receipt
    {
        private readonly Transaction _txn;
        private readonly bool _approved;
        private readonly string _txnNumber;

        internal Receipt(Transaction transaction, bool approved, string txnNumber)
        {
            _txn = transaction;
            _approved = approved;
            _txnNumber = txnNumber;
        }

        private string Last4
        {
            get { return string.IsNullOrEmpty(_txn.Pan) || _txn.Pan.Length < 4 ? string.Empty : _txn.Pan.Substring(_txn.Pan.Length - 4); }
        }

        public string GetResponseCode() { return _approved ? "027" : "481"; }
        public string GetISO() { return _approved ? "01" : "05"; }
        public string GetMessage() { return (_approved ? "APPROVED" : "DECLINED") + "           * " + Last4 + " ="; }
        public string GetReceiptId() { return _txn.OrderId; }
        public string GetReferenceNum() { return "6600" + _txnNumber.Split('-')[0]; }
        /// <summary>
        /// An approved transaction with no auth code of its own gets A plus counter digits, as
        /// A00001 for 100001-0_1.
        /// </summary>
        public string GetAuthCode() { return _approved ? (_txn.AuthCode ?? "A" + _txnNumber.Substring(1, 5)) : string.Empty; }
        public string GetTicket() { return "null"; }
        public string GetTransAmount() { return _txn.Amount; }
        public string GetTxnNumber() { return _txnNumber; }
        public string GetStatusCode() { return "null"; }
        public string GetAvsResultCode() { return "null"; }
        public string GetCavvResultCode() { return "null"; }

        public string GetCardType()
        {
            if (string.IsNullOrEmpty(_txn.Pan)) return "null";
            switch (_txn.Pan[0])
            {
                case '4': return "V";
                case '5': return "M";
                case '3': return "AX";
                case '6': return "NO";
                default: return "null";
            }
        }
    }
}
