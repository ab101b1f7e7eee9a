using System;
using Paygateway;

namespace zenraLix.PaymentProcessing.PPI {
    /// <summary>
    /// This class represents the Payment Gateway Object for PPI
    /// </summary>
    public class PPIPaymentGateway : IPaymentGateway {
        private readonly string _gatewayId = "PPI";
        private readonly string _merchantId;
        private readonly string _merchantPassword;
        private readonly string _merchantLoginID;
        private readonly string _merchantTransactionKey;
        /// <summary>
        /// Replaced with a fresh request on every transaction, so one instance must not run
        /// concurrent transactions.
        /// </summary>
        private CreditCardRequest ccReqest;
        /// <summary>
        /// Never assigned; DoTransaction rethrows whenever the gateway call or response
        /// mapping throws.
        /// </summary>
        private CardAuthResponse objCardAuthResponse;       

        string _track1Data = string.Empty;
        string _track2Data = string.Empty;





        /// <summary>
        /// This method will Initialize the properties with the appropriate values
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="merchantTransactionKey"></param>
        /// <param name="merchantLoginID"></param>
        /// <param name="merchantPassword"></param>
        internal PPIPaymentGateway(string merchantId, string merchantTransactionKey, string merchantLoginID, string merchantPassword) {
            _merchantId = merchantId;
            _merchantPassword = merchantPassword;
            _merchantLoginID = merchantLoginID;
            _merchantTransactionKey = merchantTransactionKey;            

            // This ResponseCodes instance is built but not stored; the codes reaching callers are
            // set in PPIGatewayResponse.
            ResponseCodes onjResponseCodes = new ResponseCodes(1.ToString(), 9.ToString(),
                                                              4.ToString(), 5.ToString(),
                                                              6.ToString(), 7.ToString(),
                                                              8.ToString(), 9.ToString(),
                                                              10.ToString(), 100.ToString(),
                                                              101.ToString(), 102.ToString());
        }

        public string Track1Data
        {
            get { return _track1Data; }
            set { _track1Data = value; }
        }

        public string Track2Data
        {
            get { return _track2Data; }
            set { _track2Data = value; }
        }

        public string GatewayID { get { return _gatewayId; } }

        public string GatewayAPILoginID { get { return _merchantLoginID; } }

        public string GatewayAPIPassword { get { return _merchantPassword; } }

        public string GatewayId
        {
            get { return _gatewayId; }
        }

        public string MerchantID
        {
            get { return _merchantId; }
        }
        public string GatewayTransactionKey
        {
            get { return _merchantTransactionKey; }
        }

        /// <summary>
        /// Leaves the merchant credentials null; GatewayTransactionKey is then null as the account
        /// token.
        /// </summary>
        public PPIPaymentGateway()
        {
            ccReqest = new CreditCardRequest();
        }

        /// <summary>
        /// This Method will initiate the Card Authentication calls iternally
        /// </summary>
        /// <param name="reqInfo"></param>
        /// <returns></returns>
        public CardAuthResponse AuthorizeCard(CardAuthRequestInfo reqInfo)
        {            
            return (DoTransaction(reqInfo, GatewayTransactionKey));
        }

        /// <summary>
        /// This method will do the Credit Card Request and recevie the response from the Gateway.
        /// </summary>
        /// <param name="reqInfo"></param>
        /// <param name="accountToken"></param>
        private CardAuthResponse DoTransaction(CardAuthRequestInfo reqInfo, string accountToken)
        {
            setValuestoPPICreditCardRequestObject(reqInfo);
            try
            {
                // The gateway reply is cast with "as", so a non-credit-card response becomes null
                // and fails inside the mapper, ending in the catch below.
                return PPIGatewayResponse.CreateCardAuthResponse(TransactionClient.doTransaction(ccReqest, accountToken) as CreditCardResponse);
            }
            catch (Exception)
            {
                throw;
            }
            // Not reached: any exception above is rethrown to the caller with its detail.
            return objCardAuthResponse;
        }
        /// <summary>
        /// Card Present, non-CVV Card Read using track1/track2bytes
        // Card Present, CVV-based Card Read using track1/track2bytes and CVV
        // Card Not-Present, CVV-based Card Read using CardNumber, ExpMonth, ExpYear, BillingZip, and CVV
        // Card Not-Present, non-CVV Card Read using CardNumber, ExpMonth, ExpYear, and BillingZip
        /// </summary>
        /// <param name="isCardPresent"></param>
        /// <param name="isKeyedIn"></param>
        /// <returns></returns>
        private int GetTransactionConditionCode(bool isCardPresent, bool isKeyedIn) //Recomendation from PPI to send the tranfromation condition code instaed of the previous codes like Card Not-Present, Card-Making
        {
            //MOTO
            if (!isCardPresent && !isKeyedIn)
                return 2;
            //Card keyed in
            if ((!isCardPresent && isKeyedIn) || (isCardPresent && isKeyedIn))
                return 9;
            //Standard non-CVV tract
            return 7;
        }


        /// <summary>
        /// Recommnedation from PPI to send the Industry again instead of sending TransactionType(Card keyed in)
        /// </summary>
        /// <param name="isCardPresent"></param>
        /// <param name="isKeyedIn"></param>
        /// <param name="resStatus"></param>
        /// <returns></returns>
        private string GetIndustry(bool isCardPresent, bool isKeyedIn, string resStatus)
        {
            // CheckinCheckOutStatus must not be null here; null skips the first two checks and
            // falls to the card-presence rules.
            if (resStatus == string.Empty)
                return "RETAIL";
            if (resStatus == "CheckInCheckOut")
                return "LODGING";
            if (!isCardPresent && !isKeyedIn)
                return "DIRECT_MARKETING";

            return "RETAIL";
        }

        /// <summary>
        /// This Method will set the values form the CardAuthRequestObject into the PPI Credit Card Request Object, to send it to the Gateway respectively.
        /// </summary>
        /// <param name="reqInfo"></param>
        private void setValuestoPPICreditCardRequestObject(CardAuthRequestInfo reqInfo)
        {
            ccReqest = new CreditCardRequest();
            // Track data from CardTrack overwrites any Track1/Track2 already set on the request,
            // and the request object itself is changed.
            if (reqInfo.CardTrack != null)
            {
                TrackReader(reqInfo.CardTrack);
                reqInfo.Track1 = this.Track1Data;
                reqInfo.Track2 = this.Track2Data;
            }
            ccReqest.setCreditCardNumber(reqInfo.CardNumber);
            ccReqest.setExpireMonth(reqInfo.ExpirationMonth);
            ccReqest.setExpireYear(reqInfo.ExpirationYear);
            ccReqest.setChargeTotal(reqInfo.Amount.ToString());
            ccReqest.setChargeType(reqInfo.ChargeType);
            ccReqest.setBillFirstName(reqInfo.FirstName);
            ccReqest.setCreditCardVerificationNumber(reqInfo.CvvNumber);
            ccReqest.setBillAddressOne(reqInfo.Address1);
            ccReqest.setBillAddressTwo(reqInfo.Address2);
            ccReqest.setBillCity(reqInfo.City);
            ccReqest.setBillStateOrProvince(reqInfo.State);
            ccReqest.setBillPostalCode(reqInfo.PostalCode);
            ccReqest.setFolioNumber(reqInfo.FolioNumber);
            // Zero means "not supplied", so service dates are sent only for parts that were set.
            if (reqInfo.ServiceStartYear != 0) ccReqest.setServiceStartYear(reqInfo.ServiceStartYear);
            if (reqInfo.ServiceStartMonth != 0) ccReqest.setServiceStartMonth(reqInfo.ServiceStartMonth);
            if (reqInfo.ServiceStartDay != 0) ccReqest.setServiceStartDay(reqInfo.ServiceStartDay);
            if (reqInfo.ServiceEndYear != 0) ccReqest.setServiceEndYear(reqInfo.ServiceEndYear);
            if (reqInfo.ServiceEndMonth != 0) ccReqest.setServiceEndMonth(reqInfo.ServiceEndMonth);
            if (reqInfo.ServiceEndDay != 0) ccReqest.setServiceEndDay(reqInfo.ServiceEndDay);

            // OrderID of "-1" or empty means none; the reference id is sent only together with an
            // order id.
            if (reqInfo.OrderID != string.Empty && reqInfo.OrderID != "-1")
            {
                ccReqest.setOrderId(reqInfo.OrderID);
                ccReqest.setReferenceId(reqInfo.ReferenceID);
            }


            ccReqest.setTrack1(reqInfo.Track1);
            ccReqest.setTrack2(reqInfo.Track2);
            ccReqest.setBankApprovalCode(reqInfo.BankApprovalCode);
            //Recommendated by PPI

            if (reqInfo.CardState == 3)
            {
                reqInfo.Industry = "DIRECT_MARKETING";
                reqInfo.TransactionConditionCode = 5;
            }
            else
            {
                if (reqInfo.Industry == null || reqInfo.Industry == string.Empty)
                {
                  reqInfo.Industry =  GetIndustry(reqInfo.IsCardPresent, reqInfo.IsKeyedIn, reqInfo.CheckinCheckOutStatus);
                }
                // A caller-supplied code other than 0 or 2 is kept; 0 and 2 are recomputed from
                // card presence and keying.
                if (reqInfo.TransactionConditionCode == 0 || reqInfo.TransactionConditionCode == 2)
                {
                    reqInfo.TransactionConditionCode = GetTransactionConditionCode(reqInfo.IsCardPresent, reqInfo.IsKeyedIn);
                }
            }
            
            ccReqest.setIndustry(reqInfo.Industry);
            ccReqest.setTransactionConditionCode(reqInfo.TransactionConditionCode);           
        }

        /// <summary>
        /// This Method is not being implemented for PPI
        /// </summary>
        /// <param name="reqInfo"></param>
        /// <returns></returns>
        public CardAuthResponse AuthorizeCardWithVoiceAuth(CardAuthRequestInfo reqInfo)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This Method is not being implemented for PPI
        /// </summary>
        /// <param name="transactionId"></param>
        /// <param name="amount"></param>
        /// <param name="referenceNumber"></param>
        /// <param name="creditCardNumber"></param>
        /// <param name="expMonth"></param>
        /// <param name="expYear"></param>
        /// <param name="originalAmount"></param>
        /// <returns></returns>        
        public CardRefundResponse RefundCard(string transactionId, decimal amount, string referenceNumber, string creditCardNumber, string expMonth, string expYear, decimal originalAmount)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This Method is not being implemented for PPI
        /// </summary>
        /// <param name="transactionId"></param>
        /// <param name="amount"></param>
        /// <param name="authorizationNumber"></param>
        /// <param name="creditCardNumber"></param>
        /// <param name="expMonth"></param>
        /// <param name="expYear"></param>
        /// <returns></returns>
        public CardSettleResponse SettleCardTransaction(string transactionId, decimal amount, string authorizationNumber, string creditCardNumber, string expMonth, string expYear)
        {
            throw new NotSupportedException();
        }



        /// <summary>
        /// This Method is not being implemented for PPI
        /// </summary>
        /// <param name="transactionId"></param>
        /// <returns></returns>
        public CardVoidResponse VoidTransaction(string transactionId)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// This Method is not being implemented for PPI
        /// </summary>
        /// <param name="reqInfo"></param>
        /// <returns></returns>
        public BankAccountResponse DebitBankAccount(BankAccountRequestInfo reqInfo)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// This Method is not being implemented for PPI
        /// </summary>
        /// <param name="reqInfo"></param>
        /// <returns></returns>
        public BankAccountResponse RefundBankAccount(BankAccountRequestInfo reqInfo)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// This Method is not being implemented for PPI
        /// </summary>
        /// <param name="transactionId"></param>
        /// <returns></returns>
        public GatewayStatusResponse GetTransactionStatus(string transactionId)
        {
            throw new NotSupportedException();
        }
        public void TrackReader(string CardTrack)
        {
            // Expects tracks separated by '?': text before the first '?' is track 1, the next
            // segment is track 2.
            string[] strTrackData = CardTrack.Split('?');
            try
            {
                // Both tracks are assigned before any failure point, so with no '?' track 1 is set
                // and track 2 keeps its previous value.
                Track1Data = strTrackData[0].ToString();
                Track2Data = strTrackData[1].ToString();
                string[] strTrack1Data = strTrackData[0].ToString().Split('^');
            }
            catch (Exception err)
            {
                // Rethrows only the inner exception; for an out-of-range index that is null, and
                // throwing null raises a NullReferenceException instead.
                throw err.InnerException;
            }         

        }

        /// <summary>
        /// This Method is not being implemented for PPI
        /// </summary>
        public CardAuthResponse GetTokenNumber(CardAuthRequestInfo reqInfo)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This Method is not being implemented for PPI
        /// </summary>
        /// <param name="reqInfo"></param>
        public CardAuthResponse GetCreditCardNumber(CardAuthRequestInfo reqInfo)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This Method is not being implemented for PPI
        /// </summary>
        /// <param name="reqInfo"></param>
        public CardAuthResponse UpdateCCInfo(CardAuthRequestInfo reqInfo)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This Method is not being implemented for PPI
        /// </summary>
        /// <param name="reqInfo"></param>
        public CardAuthResponse RetriveCCInfo(CardAuthRequestInfo reqInfo)
        {
            throw new NotSupportedException();
        }
    }


}
