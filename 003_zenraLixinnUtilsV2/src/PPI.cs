/*
 * Holds card payment details as settable properties and fills the card number, expiry date and
 * name on card from raw magnetic-stripe text. TrackReader and MonerisTrackReader split the text
 * the same way and differ only in how they trim the card number; both write through the public
 * properties. getCardType and getMonerisCardType read CreditCardNumber, so a reader or the setter
 * must run first. getMonerisCardType can instead classify from an account type and a card type
 * code passed in.
 */
using zenraLix.innUtilsV2;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;


namespace zenraLix.innUtilsV2
{
    public class PPI
    {
        #region Declarations 
        private string m_userName;
        private string m_orderId;
        private string m_password;
        private string m_accountToken;
        private string m_nameOnCard;
        private string m_creditCardNumber;
        private string m_expDate;
        private string m_mychargeType;
        private string m_amount;
        private string m_cvvCode;
        private string m_industry;
        private string m_address1;
        private string m_address2;
        private string m_city;
        private string m_state;
        private string m_postalCode;
        /// <summary>
        /// This starts at 5 for every new instance unless the setter changes it.
        /// </summary>
        private int m_transactionConditionCode = 5;

        // Mag Stripe Data
        private string track1Data = string.Empty;
        /// <summary>
        /// Both track fields stay empty until a reader finds at least two '?'-separated parts.
        /// </summary>
        private string track2Data = string.Empty;


        public string UserName
        {
            get { return m_userName; }
            set { m_userName = value; }
        }

        public string Password
        {
            get { return m_password; }
            set { m_password = value; }
        }

        public string OrderId
        {
            get { return m_orderId; }
            set { m_orderId = value; }
        }
        public string AccountToken
        {
            get { return m_accountToken; }
            set { m_accountToken = value; }
        }
        public string NameOnCard
        {
            get { return m_nameOnCard; }
            set { m_nameOnCard = value; }
        }
        public string CreditCardNumber
        {
            get { return m_creditCardNumber; }
            set { m_creditCardNumber = value; }
        }
        public string ExpiryDate
        {
            get { return m_expDate; }
            set { m_expDate = value; }
        }
        public string MychargeType
        {
            get { return m_mychargeType; }
            set { m_mychargeType = value; }
        }
        public string Amount
        {
            get { return m_amount; }
            set { m_amount = value; }
        }
        public string CvvCode
        {
            get { return m_cvvCode; }
            set { m_cvvCode = value; }
        }
        public string Address1
        {
            get { return m_address1; }
            set { m_address1 = value; }
        }
        public string Address2
        {
            get { return m_address2; }
            set { m_address2 = value; }
        }
        public string City
        {
            get { return m_city; }
            set { m_city = value; }
        }
        public string State
        {
            get { return m_state; }
            set { m_state = value; }
        }
        public string PostalCode
        {
            get { return m_postalCode; }
            set { m_postalCode = value; }
        }
        public string Industry
        {
            get { return m_industry; }
            set { m_industry = value; }
        }
        public int TransactionConditionCode
        {
            get { return m_transactionConditionCode; }
            set { m_transactionConditionCode = value; }
        }

        public string Track1Data
        {
            get { return track1Data; }
            set { track1Data = value; }
        }

        public string Track2Data
        {
            get { return track2Data; }
            set { track2Data = value; }
        }

        #region Not In Use
        // use for proxies
        private bool setProxy(string proxyHost, string proxyPort, string proxyUserName, string proxyPassword)
        {
            return true;
        }
        private bool setProxy(string proxyHost, string proxyPort)
        {
            return true;
        }
        private object doTransaction(object collectionObject, string accountToken)
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Substring throws ArgumentOutOfRangeException when length exceeds the string. Inside the
        /// readers that exception is swallowed.
        /// </summary>
        private string Left(string param, int length)
        {
            return param.Substring(0, length);
        }

        private string Right(string param, int length)
        {
            return param.Substring(param.Length - length, length);
        }

        /// <summary>
        /// The text is split on '?'; the first part is treated as track 1 and the second as track
        /// 2.
        /// </summary>
        public void TrackReader(string CardTrack)
        {
            string[] arrTrack = CardTrack.Split('?');
            // The empty catch swallows any parsing error. Properties already set before the
            // failing step keep their new values, and the rest keep their previous values.
            try
            {
                if (arrTrack.Length > 1)
                {
                    // The raw tracks are stored before any parsing, so they are kept even if later
                    // steps fail.
                    Track1Data = arrTrack[0].ToString();
                    Track2Data = arrTrack[1].ToString();

                    // Track 1 needs at least three '^'-separated fields: the card number, the
                    // name, then a field whose first four characters hold the expiry.
                    string[] _arrTrack1 = arrTrack[0].ToString().Split('^');
                    if (_arrTrack1.Length > 2)
                    {
                        // Two leading characters are dropped, so "AB4111111111111111" gives
                        // "4111111111111111".
                        CreditCardNumber = _arrTrack1[0].ToString().Remove(0, 2);
                        // If the trimmed value is not all digits, the number is taken instead from
                        // track 2, before its first '=', with one leading character dropped.
                        if (!Utils.onlyNumbers(CreditCardNumber))
                        {
                            string[] _arrTrack2 = arrTrack[1].ToString().Split('=');
                            CreditCardNumber = _arrTrack2[0].ToString().Remove(0, 1);
                        }
                        // The two halves of the first four characters are swapped: "2512" becomes
                        // "12" + "/" + "25", which is "12/25". Fewer than four characters throws
                        // and leaves the expiry and name unset.
                        ExpiryDate = Right(_arrTrack1[2].ToString().Substring(0, 4), 2) + "/" + Left(_arrTrack1[2].ToString().Substring(0, 4), 2);
                        NameOnCard = _arrTrack1[1].ToString();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This parses the same way as TrackReader but keeps the card number exactly as split, with
        /// no leading characters dropped.
        /// </summary>
        public void MonerisTrackReader(string CardTrack)
        {
            string[] arrTrack = CardTrack.Split('?');
            try
            {
                if (arrTrack.Length > 1)
                {
                    Track1Data = arrTrack[0].ToString();
                    Track2Data = arrTrack[1].ToString();

                    string[] _arrTrack1 = arrTrack[0].ToString().Split('^');
                    if (_arrTrack1.Length > 2)
                    {
                        // The whole first track-1 field is used, so any leading non-digits make
                        // onlyNumbers fail and the track-2 fallback run.
                        CreditCardNumber = _arrTrack1[0].ToString();
                        if (!Utils.onlyNumbers(CreditCardNumber))
                        {
                            string[] _arrTrack2 = arrTrack[1].ToString().Split('=');
                            // The fallback also keeps the whole part before '=', with nothing
                            // removed.
                            CreditCardNumber = _arrTrack2[0].ToString();
                        }
                        ExpiryDate = Right(_arrTrack1[2].ToString().Substring(0, 4), 2) + "/" + Left(_arrTrack1[2].ToString().Substring(0, 4), 2);
                        NameOnCard = _arrTrack1[1].ToString();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Works by prefix match, in order. A number that matches no rule, the empty string
        /// included, and a null number return an empty string.
        /// </summary>
        public string getCardType()
        {
            string cType = string.Empty;
            if (CreditCardNumber == null) return cType;

            // Examples: "378282..." gives "Amex", "4111..." gives "Visa", "6011..." gives
            // "Discover", and "6500..." or "3000..." give an empty string.
            if (CreditCardNumber.StartsWith("34") || CreditCardNumber.StartsWith("37"))
            {
                cType = "Amex";
            }
            else if (CreditCardNumber.StartsWith("4"))
            {
                cType = "Visa";
            }
            else if (CreditCardNumber.StartsWith("51") || CreditCardNumber.StartsWith("52") || CreditCardNumber.StartsWith("53") || CreditCardNumber.StartsWith("54") || CreditCardNumber.StartsWith("55"))
            {
                cType = "MC";
            }
            else if (CreditCardNumber.StartsWith("6011"))
            {
                cType = "Discover";
            }
            else
            {
                cType = string.Empty;
            }
            return cType;
        }

        /// <summary>
        /// With an empty accountType, the type comes from the card number prefix, and
        /// CreditCardNumber must then be non-null. Otherwise only accountType is used: "1" and "2"
        /// map to debit types, "4" defers to cardType, and any other value gives an empty string.
        /// </summary>
        public string getMonerisCardType(string accountType = "", string cardType = "")
        {
            string cType = string.Empty;

            if (accountType == string.Empty)
            {
                // Any number that starts with 4 maps to Visa here.
                if (CreditCardNumber.StartsWith("4"))
                {
                    cType = "Visa";
                }
                else if (CreditCardNumber.StartsWith("34") || CreditCardNumber.StartsWith("37"))
                {
                    cType = "Amex";
                }
                else if (CreditCardNumber.StartsWith("51") || CreditCardNumber.StartsWith("52") || CreditCardNumber.StartsWith("53") || CreditCardNumber.StartsWith("54") || CreditCardNumber.StartsWith("55"))
                {
                    cType = "MC";
                }
                else if (CreditCardNumber.StartsWith("6011"))
                {
                    cType = "Discover";
                }
                else if (CreditCardNumber.StartsWith("50"))
                {
                    // Prefixes 51–55 are caught by the MC branch above, so only "50" reaches this
                    // branch.
                    cType = "Sears";
                }
                else if (CreditCardNumber.StartsWith("300") || CreditCardNumber.StartsWith("301") || CreditCardNumber.StartsWith("302") || CreditCardNumber.StartsWith("303") || CreditCardNumber.StartsWith("305") || CreditCardNumber.StartsWith("36") || CreditCardNumber.StartsWith("38"))       //300-303, 305
                {
                    // Prefixes 36 and 38 are also mapped to Diners, so "3600..." gives "Diners",
                    // while "3040..." matches nothing and gives an empty string.
                    cType = "Diners";
                }
            }
            else
            {
                switch (accountType)
                {
                    case "1":
                        cType = "Debit-Checking";
                        break;
                    case "2":
                        cType = "Debit-Savings";
                        break;
                    case "4":
                        // A code not listed, including an empty cardType, leaves the result empty.
                        switch (cardType)
                        {
                            case "V":
                                cType = "Visa";
                                break;
                            case "M":
                                cType = "MC";
                                break;
                            case "AX":
                                cType = "Amex";
                                break;
                            case "NO":
                                cType = "Discover";
                                break;
                            case "SE":
                                cType = "Sears";
                                break;
                            case "DC":
                                cType = "Diners";
                                break;
                        }
                        break;
                }
            }
            return cType;
        }
        #endregion
    }
}
