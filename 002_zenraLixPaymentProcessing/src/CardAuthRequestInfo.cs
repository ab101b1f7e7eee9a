/*
 * Carries the fields a card authorization request may need as a mutable set of get/set properties,
 * and can fill the card fields itself by parsing a raw track string. TrackReader splits that
 * string into Track1 and Track2. It takes the card number from track 1, or from track 2 when the
 * track 1 number is not all digits. It derives ExpirationMonth, ExpirationYear, ExpiryDate and
 * NameonCard from the '^'-separated pieces of track 1. Left, Right and OnlyNumbers are private
 * helpers used only by that parser, and no other property is validated or linked to another.
 */
using System;
using System.Text.RegularExpressions;

namespace zenraLix.PaymentProcessing
{
    public class CardAuthRequestInfo
    {
        /// <summary>
        /// Stored as a double, unlike the decimal ConvenienceFee, so Amount is binary floating
        /// point while the fee is exact.
        /// </summary>
        private double _Amount;
        /// <summary>
        /// String fields initialized to String.Empty read as "" until assigned. Later fields with
        /// no initializer, such as m_ckType, m_serverHost or m_ckaba, read as null instead.
        /// </summary>
        private string _CardNumber = String.Empty;
        private string _Address1 = String.Empty;
        private string _postalCode = String.Empty;
        private string _ExpirationMonth = String.Empty;
        private string _ExpirationYear = String.Empty;
        private string _CvvNumber = String.Empty;
        private string _MerchantReferenceNumber = String.Empty;
        private string _Address2 = String.Empty;
        private string _voiceAuthorizationNumber = String.Empty;
        /// <summary>
        /// Independent of m_cardPresent: IsCardPresent (bool) and CardPresent (int) are separate
        /// properties, and setting one never changes the other.
        /// </summary>
        private bool m_isCardPresent;
        private bool m_isKeyedIn;
        private int m_cardState;
        /// <summary>
        /// The service start and end parts are six separate ints with no date check, so 0 means
        /// never set and a value such as month 13 is accepted.
        /// </summary>
        private int _serviceStartYear;
        private int _serviceStartMonth;
        private int _serviceStartDay;
        private int _serviceEndYear;
        private int _serviceEndMonth;
        private int _serviceEndDay;
        private string _customerIpAddress = string.Empty;
        private string _phoneNumber = String.Empty;
        private string _firstName = String.Empty;
        private string _lastName = String.Empty;
        private string _city = String.Empty;
        private string _state = String.Empty;
        private string _country = String.Empty;
        private string _emailAddress = String.Empty;
        private string _paymentNote = String.Empty;
        private decimal _convenienceFee = 0.00m;
        private string _cardType = String.Empty;
        private string _last4Digit = String.Empty;
        private string m_checkinCheckoutStatus = String.Empty;
        private string m_tokenNumber = String.Empty;
        private string m_EcommerceIndicator = String.Empty;
        private string m_ReceiptID = String.Empty;
        private string m_TransactionNumber = String.Empty;
        private string m_EMVResponse = String.Empty;


        public int CardState
        {
            get { return m_cardState; }
            set { m_cardState = value; }
        }

        public string Last4Digit
        {
            get { return _last4Digit; }
            set { _last4Digit = value; }
        }

        public string TokenNumber
        {
            get { return m_tokenNumber; }
            set { m_tokenNumber = value; }
        }

        public string CheckinCheckOutStatus
        {
            get { return m_checkinCheckoutStatus; }
            set { m_checkinCheckoutStatus = value; }
        }

        public bool IsKeyedIn
        {
            get { return m_isKeyedIn; }
            set { m_isKeyedIn = value; }
        }

        public bool IsCardPresent
        {
            get { return m_isCardPresent; }
            set { m_isCardPresent = value; }
        }

        private int _transactionConditionCode;
        public int TransactionConditionCode
        {
            get { return _transactionConditionCode; }
            set { _transactionConditionCode = value; }
        }

        /// <summary>
        /// The recurring settings are plain ints with no check between them; RecurMaxLimit is not
        /// enforced against RecurTrans here.
        /// </summary>
        private int m_recurtrans;
        public int RecurTrans
        {
            get { return m_recurtrans; }
            set { m_recurtrans = value; }
        }

        private int m_recurmaxlimit;
        public int RecurMaxLimit
        {
            get { return m_recurmaxlimit; }
            set { m_recurmaxlimit = value; }
        }

        private int m_recurcycle;
        public int Recurcycle
        {
            get { return m_recurcycle; }
            set { m_recurcycle = value; }
        }

        private string m_ckType;
        public string CheckType
        {
            get { return m_ckType; }
            set { m_ckType = value; }
        }

        private string m_ckNo;
        public string CheckNumber
        {
            get { return m_ckNo; }
            set { m_ckNo = value; }
        }

        private string m_ipAddress;
        /// <summary>
        /// Backed by m_ipAddress, which is a different field from _customerIpAddress behind
        /// CustomerIpAddress; the two are never kept in step.
        /// </summary>
        public string IPAdress
        {
            get { return m_ipAddress; }
            set { m_ipAddress = value; }
        }

        private int m_cardPresent;
        public int CardPresent
        {
            get { return m_cardPresent; }
            set { m_cardPresent = value; }
        }

        private int m_cardPresentReader;
        public int CardPresendReader
        {
            get { return m_cardPresentReader; }
            set { m_cardPresentReader = value; }
        }

        private string m_cardtrack;
        public string CardTrack
        {
            get { return m_cardtrack; }
            set { m_cardtrack = value; }
        }

        private string m_cardtrackencoded;
        /// <summary>
        /// Only stores what a caller sets. Nothing here encodes CardTrack into it, and TrackReader
        /// reads neither property but takes its input as a parameter.
        /// </summary>
        public string CardTrackURLEncoded
        {
            get { return m_cardtrackencoded; }
            set { m_cardtrackencoded = value; }
        }

        private int m_chargeTypeAMX;
        public int ChargeTypeAMX
        {
            get { return m_chargeTypeAMX; }
            set { m_chargeTypeAMX = value; }
        }

        /// <summary>
        /// RoomRateAmount, ExtraCharges and CashBackAmount are ints, unlike the double Amount, so
        /// they hold whole numbers only.
        /// </summary>
        private int m_roomRateAmount;
        public int RoomRateAmount
        {
            get { return m_roomRateAmount; }
            set { m_roomRateAmount = value; }
        }

        /// <summary>
        /// Check-in and check-out dates are free strings with no format check.
        /// </summary>
        private string m_checkinDate;
        public string CheckInDate
        {
            get { return m_checkinDate; }
            set { m_checkinDate = value; }
        }

        private string m_checkoutDate;
        public string CheckOutDate
        {
            get { return m_checkoutDate; }
            set { m_checkoutDate = value; }
        }

        private int m_purchaseID;
        public int PurchaseID
        {
            get { return m_purchaseID; }
            set { m_purchaseID = value; }
        }

        private int m_extracharges;
        public int ExtraCharges
        {
            get { return m_extracharges; }
            set { m_extracharges = value; }
        }

        private int m_cashBackAmount;
        public int CashBackAmount
        {
            get { return m_cashBackAmount; }
            set { m_cashBackAmount = value; }
        }
        
        private string m_serverHost;
        public string ServerHost
        {
            get { return m_serverHost; }
            set { m_serverHost = value; }
        }

        private int m_service;
        public int Service
        {
            get { return m_service; }
            set { m_service = value; }
        }

        private string m_transactionName;
        public string TransactionName
        {
            get { return m_transactionName; }
            set { m_transactionName = value; }
        }        

        private string m_accountID;
        public string AccountID
        {
            get { return m_accountID; }
            set { m_accountID = value; }
        }

        private string m_subID;
        public string SubID
        {
            get { return m_subID; }
            set { m_subID = value; }
        }

        private string m_ckaba;
        /// <summary>
        /// Backed by m_ckaba, while AccountName below is backed by m_ckacct; both start as null.
        /// </summary>
        public string RoutingNumber
        {
            get { return m_ckaba; }
            set { m_ckaba = value; }
        }

        private string m_ckacct;
        public string AccountName
        {
            get { return m_ckacct; }
            set { m_ckacct = value; }
        }

        public string ReceiptID
        {
            get { return m_ReceiptID; }
            set { m_ReceiptID = value; }
        }

        public string TransactionNumber
        {
            get { return m_TransactionNumber; }
            set { m_TransactionNumber = value; }
        }

        public string EcommerceIndicator
        {
            get { return m_EcommerceIndicator; }
            set { m_EcommerceIndicator = value; }
        }

        public string EMVResponse
        {
            get { return m_EMVResponse; }
            set { m_EMVResponse = value; }
        }


        private string _authCode = String.Empty;
        public string AuthCode
        {
            get { return _authCode; }
            set { _authCode = value; }
        }

        /// <summary>
        /// Both start as "", so Track1 and Track2 read as empty until TrackReader runs or a caller
        /// sets them.
        /// </summary>
        private string _track1 = String.Empty;
        private string _track2 = String.Empty;

        /// <summary>
        /// TrackReader sets this to everything before the first '?' of its input. Setting it
        /// directly does not reparse anything.
        /// </summary>
        public string Track1
        {
            get { return _track1; }
            set { _track1 = value; }
        }

        public string Track2
        {
            get { return _track2; }
            set { _track2 = value; }
        }

        private string _referenceID = string.Empty;
        public string ReferenceID
        {
            get { return _referenceID; }
            set { _referenceID = value; }
        }

        private string _orderID = string.Empty;
        public string OrderID
        {
            get { return _orderID; }
            set { _orderID = value; }
        }

        private string _industry = string.Empty;
        public string Industry
        {
            get { return _industry; }
            set { _industry = value; }
        }

        private string _folioNumber = string.Empty;
        public string FolioNumber
        {
            get { return _folioNumber; }
            set { _folioNumber = value; }
        }

        public int ServiceStartYear
        {
            get { return _serviceStartYear; }
            set { _serviceStartYear = value; }
        }

        public int ServiceStartMonth
        {
            get { return _serviceStartMonth; }
            set { _serviceStartMonth = value; }
        }

        public int ServiceStartDay
        {
            get { return _serviceStartDay; }
            set { _serviceStartDay = value; }
        }

        public int ServiceEndYear
        {
            get { return _serviceEndYear; }
            set { _serviceEndYear = value; }
        }

        public int ServiceEndMonth
        {
            get { return _serviceEndMonth; }
            set { _serviceEndMonth = value; }
        }

        public int ServiceEndDay
        {
            get { return _serviceEndDay; }
            set { _serviceEndDay = value; }
        }
        private string  _chargeType =string.Empty;
        public string ChargeType
        {
            get { return _chargeType; }
            set { _chargeType = value; }
        }
        /// <summary>
        /// TrackReader writes it as month/year, e.g. "09/27". Assigning it directly does not update
        /// ExpirationMonth or ExpirationYear.
        /// </summary>
        public string ExpiryDate
        {
            get { return _expiryDate; }
            set { _expiryDate = value; }
        }

        public string BankApprovalCode
        {
            get { return _bankApprovalCode; }
            set { _bankApprovalCode = value; }
        }

        private string _nameOnCard = string.Empty;
        public string NameonCard
        {
            get { return _nameOnCard; }
            set { _nameOnCard = value; }
        }

        /// <summary>
        /// Declared after the properties that use them, which is fine because member order in a C#
        /// class does not matter here.
        /// </summary>
        private string _bankApprovalCode = String.Empty;
        private string _expiryDate = String.Empty;

        /// <summary>
        /// Leaves every field at its initializer or default, and no property must be set before
        /// use.
        /// </summary>
        public CardAuthRequestInfo(){}

        public string CardNumber
        {
            get
            {
                return _CardNumber;
            }
            set
            {
                _CardNumber = value;
            }
        }
        public double Amount
        {
            get
            {
                return _Amount;
            }
            set
            {
                _Amount = value;
            }
        }

        public string Address1
        {
            get
            {
                return _Address1;
            }
            set
            {
                _Address1 = value;
            }
        }
        public string Address2
        {
            get
            {
                return _Address2;
            }
            set
            {
                _Address2 = value;
            }
        }

        public string PostalCode
        {
            get
            {
                return _postalCode;
            }
            set
            {
                _postalCode = value;
            }
        }

        /// <summary>
        /// When TrackReader sets it, it is a two-character string such as "09"; keeping it as text
        /// preserves the leading zero.
        /// </summary>
        public string ExpirationMonth
        {
            get
            {
                return _ExpirationMonth;
            }
            set
            {
                _ExpirationMonth = value;
            }
        }

        public string ExpirationYear
        {
            get
            {
                return _ExpirationYear;
            }
            set
            {
                _ExpirationYear = value;
            }
        }

        public string CvvNumber
        {
            get
            {
                return _CvvNumber;
            }
            set
            {
                _CvvNumber = value;
            }
        }

        public string MerchantReferenceNumber
        {
            get
            {
                return _MerchantReferenceNumber;
            }
            set
            {
                _MerchantReferenceNumber = value;
            }
        }

        public string VoiceAuthorizationNumber
        {
            get
            {
                return _voiceAuthorizationNumber;
            }
            set
            {
                _voiceAuthorizationNumber = value;
            }
        }

        public string CustomerIpAddress
        {
            get {return _customerIpAddress; }
            set { _customerIpAddress = value; }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { _phoneNumber = value; }
        }

        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; }
        }

        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; }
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

        public string Country
        {
            get { return _country; }
            set { _country = value; }
        }

        public string EmailAddress
        {
            get { return _emailAddress; }
            set { _emailAddress = value; }
        }

        public string PaymentNote
        {
            get { return _paymentNote; }
            set { _paymentNote = value; }
        }

        /// <summary>
        /// Starts at 0.00m and is kept apart from Amount; nothing here adds the two.
        /// </summary>
        public decimal ConvenienceFee
        {
            get { return _convenienceFee; }
            set { _convenienceFee = value; }
        }

        public string CardType
        {
            get { return _cardType; }
            set { _cardType = value; }
        }

        /// <summary>
        /// Parses a raw track string and overwrites Track1, Track2, CardNumber, ExpiryDate,
        /// ExpirationMonth, ExpirationYear and NameonCard. Example:
        /// "%B1234^NAME^2709xyz?;1234=2709?" splits on '?' into Track1 "%B1234^NAME^2709xyz" and
        /// Track2 ";1234=2709". Track 1 split on '^' gives "%B1234", "NAME" and "2709xyz". Dropping
        /// two leading characters gives CardNumber "1234". The first four characters "2709" give
        /// month "09", year "27" and ExpiryDate "09/27".
        /// </summary>
        public void TrackReader(string pCardTrack)
        {
            string[] trackSplit;

            // This runs before the try block, so a null pCardTrack reaches the caller directly as
            // a NullReferenceException.
            trackSplit = pCardTrack.Split('?');
            try
            {
                // Input with no '?' gives a one-element array, so reading index 1 throws
                // IndexOutOfRangeException. Track1 is already assigned by then, and properties
                // written before any failure keep their new values.
                Track1 = trackSplit[0].ToString();
                Track2 = trackSplit[1].ToString();

                string[] myTrackSplit;
                myTrackSplit = trackSplit[0].ToString().Split('^');
                // Remove(0, 2) drops the first two characters of the first '^' piece; a piece
                // shorter than two characters throws.
                CardNumber = myTrackSplit[0].ToString().Remove(0, 2);

                // For Credit Cards in international format, the Number is on track 2.

                if (OnlyNumbers(CardNumber) == false)
                {
                    // Takes track 2 up to its first '=' and drops that piece's first character,
                    // e.g. ";1234=2709" becomes "1234". This path runs when the track 1 number
                    // holds any non-digit other than leading or trailing whitespace.
                    string[] myTrack2Split;
                    myTrack2Split = trackSplit[1].ToString().Split('=');
                    CardNumber = myTrack2Split[0].ToString().Remove(0, 1);
                }

                // Needs at least three '^' pieces and at least four characters in the third, or
                // indexing or Substring throws. Right takes the last two of those four characters
                // as the month and Left takes the first two as the year.
                ExpiryDate = Right(myTrackSplit[2].ToString().Substring(0, 4), 2) + "/" + Left(myTrackSplit[2].ToString().Substring(0, 4), 2);
                ExpirationMonth = Right(myTrackSplit[2].ToString().Substring(0, 4), 2);
                ExpirationYear = Left(myTrackSplit[2].ToString().Substring(0, 4), 2);
                // The second '^' piece is stored exactly as read, without trimming.
                NameonCard = myTrackSplit[1].ToString();

            }
            catch (Exception ex)
            {
                // Rethrows the inner exception when there is one, else the caught exception. The
                // framework exceptions raised above carry no inner exception, so the original one
                // propagates, with its stack trace restarting at this throw.
                throw (ex.InnerException ?? ex);
            }
        }

        /// <summary>
        /// Returns the first length characters, and throws ArgumentOutOfRangeException when param
        /// is shorter than length.
        /// </summary>
        private string Left(string param, int length)
        {
            return param.Substring(0, length);
        }

        /// <summary>
        /// Starts at param.Length - length: for "2709" and 2 it starts at index 2 and returns "09".
        /// A length greater than param.Length makes the start negative and throws.
        /// </summary>
        private string Right(string param, int length)
        {
            //start at the index based on the length of the sting minus
            //the specified length and assign it a variable
            string result = param.Substring(param.Length - length, length);
            //return the result of the operation
            return result;
        }

        /// <summary>
        /// Returns true when the trimmed string has no character outside 0-9, so an empty or
        /// all-whitespace string also passes. Trimming changes only the local copy, so the caller's
        /// CardNumber keeps any surrounding spaces.
        /// </summary>
        private bool OnlyNumbers(string strToCheck)
        {
            //Trim all blank spaces from the front and end of our string
            strToCheck = strToCheck.Trim();

            //Built in c# regular expression object
            Regex regEx = new Regex(@"[^0-9]");

            //Use the regular expression object to make sure the data is numeric
            if (regEx.IsMatch(strToCheck))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

    }
}
