/*
 * Holds the data for one bank-account payment request. The eleven constructor values are fixed for
 * the object's life. Contact, identification and fee details are optional settable properties that
 * stay null, or zero for the fee, until a caller assigns them. No value is checked or normalized,
 * and each getter returns exactly what was stored.
 */
using System;

namespace zenraLix.PaymentProcessing
{
    public class BankAccountRequestInfo
    {
        /// <summary>
        /// Fields marked readonly are assigned only in the constructor, so their properties have
        /// getters but no setters.
        /// </summary>
        private readonly string _merchantReferenceNumber;
        private readonly decimal _amount;
        private readonly string _routingNumber;
        private readonly string _accountNumber;
        private readonly BankAccountType _accountType;
        private readonly string _address1;
        private readonly string _zip;
        private readonly DateTime _transactionDate;
        private readonly string _paymentDescription;
        /// <summary>
        /// Non-readonly fields like this one are never set by the constructor, so their setters are
        /// the only way to fill them.
        /// </summary>
        private string _customerIpAddress;
        private string _checkSerialNumber;
        private readonly string _firstName;
        private readonly string _lastName;
        private string _phoneNumber;
        private string _address2;
        private string _city;
        private string _state;
        private string _emailAddress;
        private string _bankName;
        private string _payerIdType;
        private string _payerIdNumber;
        private string _payerIdState;
        /// <summary>
        /// Stays 0 unless ConvenienceFee is assigned, and nothing here adds it to _amount.
        /// </summary>
        private decimal _convenienceFee;

        /// <summary>
        /// accountNumber is the last parameter, not the one next to routingNumber. Both are
        /// strings, so a positional call that swaps them still compiles. Nulls and empty strings
        /// are stored as given.
        /// </summary>
        public BankAccountRequestInfo(string merchantReferenceNumber, decimal amount, string routingNumber, BankAccountType accountType, string firstName, string lastName, string address1, string zip, DateTime transactionDate, string paymentDescription, string accountNumber)
        {
            _merchantReferenceNumber = merchantReferenceNumber;
            _accountNumber = accountNumber;
            _paymentDescription = paymentDescription;
            _transactionDate = transactionDate;
            _zip = zip;
            _address1 = address1;
            _firstName = firstName;
            _lastName = lastName;
            _accountType = accountType;
            _routingNumber = routingNumber;
            _amount = amount;
        }

        public string MerchantReferenceNumber
        {
            get { return _merchantReferenceNumber; }
        }

        /// <summary>
        /// A decimal, so cents stay exact. No sign or range check is made, so zero or negative
        /// amounts pass through.
        /// </summary>
        public decimal Amount
        {
            get { return _amount; }
        }

        public string RoutingNumber
        {
            get { return _routingNumber; }
        }

        public string AccountNumber
        {
            get { return _accountNumber; }
        }

        public BankAccountType AccountType
        {
            get { return _accountType; }
        }

        public string FirstName
        {
            get { return _firstName; }
        }

        public string LastName
        {
            get { return _lastName; }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { _phoneNumber = value; }
        }

        public string Address1
        {
            get { return _address1; }
        }

        public string Address2
        {
            get { return _address2; }
            set { _address2 = value; }
        }

        public string City
        {
            get { return _city; }
            set { _city = value; }
        }

        public string State
        {
            get { return _state; }
            set { _state = value; }
        }

        public string EmailAddress
        {
            get { return _emailAddress; }
            set { _emailAddress = value; }
        }

        public string Zip
        {
            get { return _zip; }
        }

        /// <summary>
        /// Stored exactly as passed, with no time-zone conversion and no cut to a date-only value.
        /// </summary>
        public DateTime TransactionDate
        {
            get { return _transactionDate; }
        }

        /// <summary>
        /// Returns the paymentDescription constructor argument under a different name.
        /// </summary>
        public string Description
        {
            get { return _paymentDescription; }
        }

        public string CustomerIpAddress
        {
            get { return _customerIpAddress; }
            set { _customerIpAddress = value; }
        }

        public string CheckSerialNumber
        {
            get { return _checkSerialNumber; }
            set { _checkSerialNumber = value; }
        }

        public string BankName
        {
            get { return _bankName; }
            set { _bankName = value; }
        }

        public string PayerIdType
        {
            get { return _payerIdType; }
            set { _payerIdType = value; }
        }

        public string PayerIdNumber
        {
            get { return _payerIdNumber; }
            set { _payerIdNumber = value; }
        }

        public string PayerIdState
        {
            get { return _payerIdState; }
            set { _payerIdState = value; }
        }

        public decimal ConvenienceFee
        {
            get { return _convenienceFee; }
            set { _convenienceFee = value; }
        }

 
    }
}
