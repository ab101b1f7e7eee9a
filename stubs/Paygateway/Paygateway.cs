// Stand-in for PPI's "Paygateway" .NET client SDK, which no package registry serves.
// It holds only the members zenraLix.PaymentProcessing calls. No gateway is reached: the
// response is built from the request it is given (order id, amount, last digits of the card,
// a new transaction id). PPI is a card gateway, a billing service, so every request is declined
// unless a test's own call sets TransactionClient.Approve.
using System;
using System.Globalization;
using System.Threading;

namespace Paygateway
{
    public class CreditCardRequest
    {
        internal string CreditCardNumber, ExpireMonth, ExpireYear, ChargeTotal, ChargeType, BillFirstName,
            CreditCardVerificationNumber, BillAddressOne, BillAddressTwo, BillCity, BillStateOrProvince,
            BillPostalCode, FolioNumber, OrderId, ReferenceId, Track1, Track2, BankApprovalCode, Industry;
        internal int ServiceStartYear, ServiceStartMonth, ServiceStartDay, ServiceEndYear, ServiceEndMonth,
            ServiceEndDay, TransactionConditionCode;

        public void setCreditCardNumber(string value) { CreditCardNumber = value; }
        public void setExpireMonth(string value) { ExpireMonth = value; }
        public void setExpireYear(string value) { ExpireYear = value; }
        public void setChargeTotal(string value) { ChargeTotal = value; }
        public void setChargeType(string value) { ChargeType = value; }
        public void setBillFirstName(string value) { BillFirstName = value; }
        public void setCreditCardVerificationNumber(string value) { CreditCardVerificationNumber = value; }
        public void setBillAddressOne(string value) { BillAddressOne = value; }
        public void setBillAddressTwo(string value) { BillAddressTwo = value; }
        public void setBillCity(string value) { BillCity = value; }
        public void setBillStateOrProvince(string value) { BillStateOrProvince = value; }
        public void setBillPostalCode(string value) { BillPostalCode = value; }
        public void setFolioNumber(string value) { FolioNumber = value; }
        public void setOrderId(string value) { OrderId = value; }
        public void setReferenceId(string value) { ReferenceId = value; }
        public void setTrack1(string value) { Track1 = value; }
        public void setTrack2(string value) { Track2 = value; }
        public void setBankApprovalCode(string value) { BankApprovalCode = value; }
        public void setIndustry(string value) { Industry = value; }
        public void setServiceStartYear(int value) { ServiceStartYear = value; }
        public void setServiceStartMonth(int value) { ServiceStartMonth = value; }
        public void setServiceStartDay(int value) { ServiceStartDay = value; }
        public void setServiceEndYear(int value) { ServiceEndYear = value; }
        public void setServiceEndMonth(int value) { ServiceEndMonth = value; }
        public void setServiceEndDay(int value) { ServiceEndDay = value; }
        public void setTransactionConditionCode(int value) { TransactionConditionCode = value; }
    }

    /// <summary>What doTransaction hands back; callers cast it to the response of their request.</summary>
    public abstract class TransactionResponse
    {
    }

    public class CreditCardResponse : TransactionResponse
    {
        private readonly CreditCardRequest _request;
        private readonly bool _approved;
        private readonly string _transactionId;
        /// <summary>
        /// The result is built from the request without any call to the payment gateway.
        /// </summary>
        private readonly DateTime _created;

        internal CreditCardResponse(CreditCardRequest request, bool approved, string transactionId)
        {
            _request = request;
            _approved = approved;
            _transactionId = transactionId;
            _created = DateTime.UtcNow;
        }

        private string Last4
        {
            get { string n = _request.CreditCardNumber; return string.IsNullOrEmpty(n) || n.Length < 4 ? string.Empty : n.Substring(n.Length - 4); }
        }

        /// <summary>1 is success; 2 is a decline by the bank.</summary>
        public int getResponseCode() { return _approved ? 1 : 2; }
        public string getResponseCodeText() { return _approved ? "Successful transaction" : "Declined by bank, card ending " + Last4; }
        public int getSecondaryResponseCode() { return 0; }
        public bool getRetryRecommended() { return false; }
        public long getTimeStamp() { return (_created.Ticks - 621355968000000000L) / 10000L; }
        public string getTimeStampCreated() { return _created.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }
        public string getAvsCode() { return _approved && !string.IsNullOrEmpty(_request.BillPostalCode) ? "Y" : string.Empty; }
        public string getCreditCardVerificationResponse() { return _approved && !string.IsNullOrEmpty(_request.CreditCardVerificationNumber) ? "M" : string.Empty; }
        public string getAuthorizedAmount() { return _approved ? _request.ChargeTotal : "0"; }
        public string getOriginalAuthorizedAmount() { return _request.ChargeTotal; }
        public string getCapturedAmount() { return "0"; }
        public string getCreditedAmount() { return "0"; }
        public string getBankApprovalCode() { return _approved ? (string.IsNullOrEmpty(_request.BankApprovalCode) ? "A" + _transactionId.Substring(_transactionId.Length - 5) : _request.BankApprovalCode) : string.Empty; }
        public string getBankTransactionId() { return _transactionId; }
        public string getBatchId() { return _approved ? "1" : string.Empty; }
        public string getCaptureReferenceId() { return string.Empty; }
        public string getIsoCode() { return _approved ? "00" : "05"; }
        public string getOrderId() { return _request.OrderId ?? _transactionId; }
        public string getReferenceId() { return _request.ReferenceId ?? _transactionId; }
        public string getState() { return _approved ? "AUTHORIZED" : "DECLINED"; }
    }

    public static class TransactionClient
    {
        /// <summary>Off unless a test turns it on: the stand-in then approves what it is sent.</summary>
        public static bool Approve { get; set; }

        private static int _transactionCounter = 70000000;

        public static TransactionResponse doTransaction(CreditCardRequest request, string accountToken)
        {
            if (request == null) throw new ArgumentNullException("request");
            string transactionId = Interlocked.Increment(ref _transactionCounter).ToString(CultureInfo.InvariantCulture);
            return new CreditCardResponse(request, Approve, transactionId);
        }
    }
}
