/*
 * Turns a card request into the gateway's nested XML, posts it over HTTP and maps the XML reply
 * into a CardAuthResponse. PPayPaymentGateway picks a service code from the charge type or from
 * the profile, retrieve and update flags. It fills an inputs object, wraps it in transaction,
 * trans_catalog and interface_driver, serializes it and posts it through ProcessRequest. When that
 * post throws, ProcessRequest resends a copy with a different service code through
 * RetrieveTransaction, which retries with a configurable count and wait. PPayGatewayResponse
 * deserializes the reply and reads its first outputs element; any text containing "Error:" instead
 * yields a declined response.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using zenraLix.PaymentProcessing.PPAYGateWay;

namespace zenraLix.PaymentProcessing.PPAY
{
    /// <summary>
    /// Stateless parser: every method is static and works only on the reply text passed in.
    /// </summary>
    public class PPayGatewayResponse
    {
        /// <summary>
        /// Creates a new CardAuthResponse object from the Merchant Partners Response XML
        /// </summary>
        public static CardAuthResponse CreateCardAuthResponse(string PPayResponseXML)
        {
            // The string passed is either the raw gateway reply or an Error: text built by
            // ProcessRequest or RetrieveTransaction.
            return ResponsetoObject(PPayResponseXML);
        }
        /// <summary>
        /// Converts the PPay response XML into CardAuthResponse object
        /// </summary>
        /// <returns>CardAuthResponse object</returns>
        private static CardAuthResponse ResponsetoObject(string PPayResponseXML)
        {
            // Any occurrence of "error:", in any case and anywhere in the text, sends the input to
            // the declined path at the end of the method without parsing it as XML, so a reply
            // carrying that text inside a field is also treated as a failure.
            if (!Regex.Match(PPayResponseXML, "Error:", RegexOptions.IgnoreCase).Success)
            {
                // Reads only the first catalog, first transaction and first outputs element,
                // mirroring the single-element nesting that BuildPPayRequestXML sends; a reply
                // lacking any of these levels makes the indexers throw out of this method.
                PPAYGateWay.outputs output = Deserialize(PPayResponseXML).trans_catalogCollection[0].transactionCollection[0].outputsCollection[0];
                // AVS and CVV2 letters are mapped before the status is known, so approved and
                // declined responses both carry them; an absent element leaves the field null,
                // which maps through the default branches.
                CardAuthResponse response = new CardAuthResponse(AvsCodeToEnum(output.avsresult), Cvv2CodeToEnum(output.cvv2result));
                // The status element must be present, because a null status throws on ToUpper.
                // Case is ignored, so "accepted" or "Approved" both count as approval, and Status
                // stays empty for approvals.
                if ((output.status.ToUpper() == "ACCEPTED") || (output.status.ToUpper() == "APPROVED"))
                {
                    response.ResponseCode = "APPROVED";
                    response.Message = "APPROVED";
                    response.Status = string.Empty;
                }
                else
                {
                    response.ResponseCode = "DECLINED";
                    response.Message = "DECLINED";
                    // A declined response keeps the gateway's own status text, which later
                    // prefixes Message when the result's first field is DECLINED.
                    response.Status = output.status;
                }
                // HistoryID and ReferenceID both receive historyid; ReferenceID is the field
                // BuildPPayRequestXML sends as Historykeyid when it is copied back into a request.
                response.HistoryID = output.historyid;
                response.Duplicate = output.duplicate;
                response.OrderID = output.orderid;
                response.ReferenceID = output.historyid;
                // AuthorizationCode is set from authcode here but is overwritten below from the
                // result text whenever its first colon-separated field is non-empty;
                // BankApprovalCode keeps the authcode element.
                response.AuthorizationCode = output.authcode;
                response.BankApprovalCode = output.authcode;
                response.CCTokenNo = output.userprofileid;
                response.Last4Digit = output.last4digits;
                response.CCNumber = output.ccnum;
                response.TotalAmount = output.total;
                response.MiscMessage = output.result;
                // Splits result on colons by position. Example: result "A:B:C:D:E" gives
                // TransactionType "A", AuthorizationCode "B", BatchId "D" and TransactionId "E". A
                // non-declined result therefore needs at least five fields and a declined one at
                // least three, since GetValue throws past the array's end. An empty result splits
                // into one empty field.
                string[] strTR = Regex.Split(output.result, ":", RegexOptions.IgnoreCase);
                response.TransactionType = strTR.GetValue(0).ToString();
                if (response.TransactionType != string.Empty)
                {
                    // The type is compared case-insensitively but stored as received, so
                    // "declined" selects the declined branch and stays lowercase in
                    // TransactionType.
                    if (response.TransactionType.ToUpper() != "DECLINED")
                    {
                        response.AuthorizationCode = strTR.GetValue(1).ToString();                        
                        response.BatchId = strTR.GetValue(3).ToString();
                        response.TransactionId = strTR.GetValue(4).ToString();
                    }
                    else if (response.TransactionType.ToUpper() == "DECLINED")
                    {
                        response.AuthorizationCode = strTR.GetValue(1).ToString();
                        // Example: status "Declined" and result "DECLINED:X:Y" produce Message
                        // "Declined:Y".
                        response.Message = response.Status + ":" + strTR.GetValue(2).ToString();
                    }
                }
                else
                {
                    // An empty first field, as with an empty result, is reported as DECLINED
                    // without setting AuthorizationCode, BatchId or TransactionId from the result.
                    response.TransactionType = "DECLINED";
                }
                // Checked last so that "Duplicate Order" replaces any Message set above, approved
                // or declined; only the exact text "1" matches.
                if (output.duplicate == "1")
                {
                    response.Message = "Duplicate Order";
                }
                // Every slot after the first takes Status, which is empty for approvals and the
                // gateway's status text for declines.
                ResponseCodes codes = new ResponseCodes("APPROVED", response.Status, response.Status, response.Status, response.Status, response.Status, response.Status, response.Status, response.Status, response.Status, response.Status, response.Status);
                response.ResponseCodes = codes;
                response.RawGatewayResponse = PPayResponseXML;
                return response;
            }
            // Empty AVS and CVV2 strings map to the Empty members, and the whole input text, such
            // as the Error: message with exception details and duration built by ProcessRequest,
            // becomes MiscMessage so callers can see why no reply was parsed.
            CardAuthResponse errorResponse = new CardAuthResponse(AvsCodeToEnum(string.Empty), Cvv2CodeToEnum(string.Empty))
            {
                ResponseCode = "DECLINED"
            };
            ResponseCodes errorCodes = new ResponseCodes(string.Empty, "DECLINED",
                                       "DECLINED", "DECLINED",
                                       "DECLINED", "DECLINED",
                                       "DECLINED", "DECLINED",
                                       "DECLINED", "DECLINED",
                                       "DECLINED", "DECLINED");
            errorResponse.ResponseCodes = errorCodes;
            errorResponse.MiscMessage = PPayResponseXML;
            errorResponse.RawGatewayResponse = PPayResponseXML;
            return errorResponse;
        }
        /// <summary>
        /// Converts the cvv2 code string into enum type
        /// </summary>
        private static Cvv2ResultCode Cvv2CodeToEnum(string code)
        {
            // Matches exactly and case-sensitively; lowercase letters, unknown codes and null all
            // fall to the default and yield E, while only the empty string yields Empty.
            switch (code)
            {
                case "M":
                    return Cvv2ResultCode.M;

                case "N":
                    return Cvv2ResultCode.N;

                case "P":
                    return Cvv2ResultCode.P;

                case "S":
                    return Cvv2ResultCode.S;

                case "U":
                    return Cvv2ResultCode.U;

                case "E":
                    return Cvv2ResultCode.E;

                case "":
                    return Cvv2ResultCode.Empty;

                default:
                    return Cvv2ResultCode.E;
            }
        }
        /// <summary>
        /// Converts the avs Code string into enum type
        /// </summary>
        private static AvsResultCode AvsCodeToEnum(string code)
        {
            // Same shape as the CVV2 mapping: exact match, the empty string gives Empty, and
            // anything else, including null and lowercase letters, falls back to S.
            switch (code)
            {
                case "X":
                    return AvsResultCode.X;

                case "Y":
                    return AvsResultCode.Y;

                case "A":
                    return AvsResultCode.A;

                case "W":
                    return AvsResultCode.W;

                case "Z":
                    return AvsResultCode.Z;

                case "N":
                    return AvsResultCode.N;

                case "U":
                    return AvsResultCode.U;

                case "R":
                    return AvsResultCode.R;

                case "E":
                    return AvsResultCode.E;

                case "S":
                    return AvsResultCode.S;

                case "":
                    return AvsResultCode.Empty;

                default:
                    return AvsResultCode.S;
            }
        }
        /// <summary>
        /// Escapes bare ampersands before parsing, because the XML reader rejects an &amp; that
        /// does not start an entity. Example: "A&amp;B" becomes "A&amp;amp;B" while an existing
        /// "&amp;amp;" is left as is. Malformed XML or a root that does not match interface_driver
        /// makes Deserialize throw out to the caller.
        /// </summary>
        private static PPAYGateWay.interface_driver Deserialize(string PPayResponseXML)
        {
            PPayResponseXML = Regex.Replace(PPayResponseXML, "&(?!(amp);)", "&amp;");
            StringReader oTxtReader = new StringReader(PPayResponseXML);
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(PPAYGateWay.interface_driver));
            return xmlSerializer.Deserialize(oTxtReader) as PPAYGateWay.interface_driver;
        }
    }
    /// <summary>
    /// Holds one merchant's credentials; each public card operation builds a request with
    /// BuildPPayRequestXML, posts it with ProcessRequest and parses the reply with
    /// PPayGatewayResponse.
    /// </summary>
    public class PPayPaymentGateway : IPaymentGateway
    {
        /// <summary>
        /// Default endpoint, used only when the PPayURL app setting is absent; ProcessRequest and
        /// RetrieveTransaction both read that setting on every call.
        /// </summary>
        public const string URL = "https://trans.merchantpartners.com/cgi-bin/ProcessXML.cgi";

        /// <summary>
        /// Merchant ID
        /// </summary>
        private readonly string _merchantId;
        /// <summary>
        /// Merchant Password
        /// </summary>
        private readonly string _merchantPassword;
        /// <summary>
        /// Merchant Login ID 
        /// </summary>
        private readonly string _merchantLoginID;
        /// <summary>
        /// MP Account Key
        /// </summary>
        private readonly string _merchantTransactionKey;
        /// <summary>
        /// Gateway ID
        /// </summary>
        private readonly string _gatewayId = "PPay";

        /// <summary>
        /// Argument order differs from the field order: the transaction key is second and the
        /// password last. The key is later sent as acctid, the login ID as subid and the password
        /// as Merchantpin, while the merchant ID is only exposed through MerchantID.
        /// </summary>
        internal PPayPaymentGateway(string merchantId, string merchantTransactionKey, string merchantLoginID, string merchantPassword)
        {
            _merchantId = merchantId;
            _merchantPassword = merchantPassword;
            _merchantLoginID = merchantLoginID;
            _merchantTransactionKey = merchantTransactionKey;
        }

        /// <summary>
        /// Leaves every credential field null, so requests built by this instance carry null
        /// acctid, subid and Merchantpin values.
        /// </summary>
        public PPayPaymentGateway()
        {
        }
        public string GatewayID
        {
            get
            {
                return _gatewayId;
            }
        }
        public string GatewayAPILoginID
        {
            get
            {
                return _merchantLoginID;
            }
        }

        public string GatewayAPIPassword
        {
            get
            {
                return _merchantPassword;
            }
        }
        /// <summary>
        /// Returns the same fixed "PPay" identifier as GatewayID.
        /// </summary>
        public string GatewayId
        {
            get
            {
                return _gatewayId;
            }
        }
        public string MerchantID
        {
            get
            {
                return _merchantId;
            }
        }
        public string GatewayTransactionKey
        {
            get
            {
                return _merchantTransactionKey;
            }
        }
        public CardAuthResponse AuthorizeCard(CardAuthRequestInfo reqInfo)
        {
            // The transaction key doubles as the account token that becomes acctid in the request.
            return this.DoTransaction(reqInfo, _merchantTransactionKey);
        }

        public CardAuthResponse AuthorizeCardWithVoiceAuth(CardAuthRequestInfo reqInfo)
        {
            return null;
        }

        public CardRefundResponse RefundCard(string transactionId, decimal amount, string referenceNumber, string creditCardNumber, string expMonth, string expYear, decimal originalAmount)
        {
            return null;
        }

        public CardSettleResponse SettleCardTransaction(string transactionId, decimal amount, string authorizationNumber, string creditCardNumber, string expMonth, string expYear)
        {
            return null;
        }

        public CardVoidResponse VoidTransaction(string transactionId)
        {
            return null;
        }

        public BankAccountResponse DebitBankAccount(BankAccountRequestInfo reqInfo)
        {
            return null;
        }

        public BankAccountResponse RefundBankAccount(BankAccountRequestInfo reqInfo)
        {
            return null;
        }

        public GatewayStatusResponse GetTransactionStatus(string transactionId)
        {
            return null;
        }

        /// <summary>
        /// Processes the transactions initializes the variables and objects needed to send the request try to execute the request.
        /// </summary>
        /// <param name="reqInfo"></param>
        /// <param name="accountToken"></param>
        private CardAuthResponse DoTransaction(CardAuthRequestInfo reqInfo, string accountToken)
        {
            // Neither profile, update nor retrieve is requested, so the service code comes from
            // ChargeType alone.
            string requestXML = BuildPPayRequestXML(reqInfo, false, accountToken, false, false);
            return PPayGatewayResponse.CreateCardAuthResponse(ProcessRequest(requestXML));                              
        }
        /// <summary>
        /// Excutes the process Request with the request string
        /// </summary>
        private string ProcessRequest(string requestXML)
        {
            // The same 100-second value bounds the request timeout and the lease and idle time of
            // the ServicePoint for this URL.
            const int timeout = 100 * 1000; // 100 seconds
            String postBackURL = System.Configuration.ConfigurationSettings.AppSettings["PPayURL"] ?? URL;

            String strResponse = String.Empty;           
            Log.info("MP Payment Request");
            Log.LogRequestXML(requestXML);

            // Taken before the first attempt, so the duration in an error message also covers the
            // time spent in RetrieveTransaction's retries.
            DateTime startTime = DateTime.Now;
            System.Net.HttpWebRequest objSendRequest = null;
            try
            {                
                // Sending the request to the gateway's server and getting the response object containg the Reponse string.
                objSendRequest = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(new Uri(postBackURL));
                objSendRequest.Method = "POST";
                objSendRequest.ContentType = "text/xml; charset=utf-8";
                objSendRequest.KeepAlive = false;
                objSendRequest.Timeout = timeout;
                // A null proxy sends the post straight to the endpoint rather than through a
                // configured proxy; KeepAlive false closes the connection after each request.
                objSendRequest.Proxy = null;
                objSendRequest.ServicePoint.ConnectionLeaseTimeout = timeout;
                objSendRequest.ServicePoint.MaxIdleTime = timeout;

                // Pouplating the request string to be sent to the gateway's server. 
                byte[] bytesRequestString = System.Text.Encoding.UTF8.GetBytes(requestXML);
                // Decoding the UTF-8 bytes as ASCII yields one character per byte, so
                // ContentLength equals the number of bytes the ASCII writer sends; any byte above
                // 127 becomes a question mark in the body.
                String strPostData = System.Text.Encoding.ASCII.GetString(bytesRequestString);
                objSendRequest.ContentLength = strPostData.Length;

                // The writer must be closed before GetResponse so the body is flushed and the
                // request stream completed.
                StreamWriter myWriter = new StreamWriter(objSendRequest.GetRequestStream(), System.Text.Encoding.ASCII);
                myWriter.Write(strPostData);
                myWriter.Close();

                using (System.Net.HttpWebResponse objResponse = (System.Net.HttpWebResponse)objSendRequest.GetResponse())
                {
                    using (StreamReader objServerResponse = new StreamReader(objResponse.GetResponseStream()))
                    {
                        strResponse = objServerResponse.ReadToEnd();
                        objServerResponse.Close();
                    }
                    objResponse.Close();
                }

                // The reply text is returned as read; HTTP error statuses surface as WebException
                // from GetResponse, so only thrown exceptions reach the retry path.
                return strResponse;
            }
            catch (System.Net.WebException webEx)
            {
                Log.info(webEx.Message + ";" + webEx.StackTrace);
                // On a transport failure the same request is resent through RetrieveTransaction.
                // If every retry also failed, its Error: text is replaced with one describing this
                // first exception; a successful retry reply is kept and parsed as usual.
                // Exceptions thrown inside RetrieveTransaction, such as from parsing the request
                // XML, leave this method uncaught.
                strResponse = RetrieveTransaction(requestXML);
                if (Regex.Match(strResponse, "Error:", RegexOptions.IgnoreCase).Success)
                {
                    strResponse = "Error:" + webEx.Message.ToString() + ",stackTrace: " + webEx.StackTrace + ",Process Duration(in milliSeconds):" + ((int)(DateTime.Now - startTime).TotalMilliseconds).ToString();
                }                
                // A WebException for an HTTP error status carries the response, which is closed
                // here to release the connection.
                if (webEx.Response != null)
                {
                    webEx.Response.Close();
                }
            }
            catch (Exception ex)
            {
                Log.info(ex.Message + ";" + ex.StackTrace);
                strResponse = RetrieveTransaction(requestXML);
                if (Regex.Match(strResponse, "Error:", RegexOptions.IgnoreCase).Success)
                {
                    strResponse = "Error:" + ex.Message.ToString() + ",stackTrace: " + ex.StackTrace + ",Process Duration(in milliSeconds):" + ((int)(DateTime.Now - startTime).TotalMilliseconds).ToString();
                }                
            }
            finally
            {
                // Abort runs on every path, including after a fully read response.
                if (objSendRequest != null)
                    objSendRequest.Abort();
            }
            // Reached only from the catch blocks; returns either the retry reply or the Error:
            // text.
            return strResponse;
        }

        /// <summary>
        /// Builds the PPay request XML.
        /// </summary>
        private string BuildPPayRequestXML(CardAuthRequestInfo reqInfo, bool isProfile, string accountToken, bool isUpdate, bool isRetrive)
        {
            // Any exception while building, such as a null ChargeType on a non-profile request, is
            // rethrown as a plain Exception carrying only the original message.
            try
            {                
                inputs objInput = new inputs();
                string crServicecode = string.Empty;
                // Precedence: a profile request uses 7 and never reads ChargeType; otherwise
                // ChargeType, compared without case, picks the code, and an unrecognized value
                // leaves the service empty. The retrieve and update flags are applied afterwards
                // and override whatever was chosen, with update winning when both are set.
                if (isProfile)
                {
                    crServicecode = "7";
                }
                else if (reqInfo.ChargeType.ToUpper() == "AUTH" || reqInfo.ChargeType.ToUpper() == "FORCE_AUTH")
                {
                    crServicecode = "1";
                }
                else if (reqInfo.ChargeType.ToUpper() == "SALE" || reqInfo.ChargeType.ToUpper() == "FORCE_SALE")
                {
                    crServicecode = "2";
                }
                else if (reqInfo.ChargeType.ToUpper() == "CAPTURE")
                {
                    crServicecode = "3";
                }
                else if (reqInfo.ChargeType.ToUpper() == "CREDIT")
                {
                    crServicecode = "6";
                }
                else if (reqInfo.ChargeType.ToUpper() == "VOID" )
                {
                    // Example: a VOID whose TransactionName is "PreAuth" contains AUTH after
                    // upper-casing and gets 21; a name such as "Sale" gets 5.
                    if (reqInfo.TransactionName.ToUpper().Contains("AUTH"))
                        crServicecode = "21";
                    else
                        crServicecode = "5";
                }

                if (isRetrive)
                {
                    crServicecode = "12";
                }
                if (isUpdate)
                {
                    crServicecode = "9";
                }

                //"service" string - value range(0 - 20) 0) DONT USE WITH XML 1) Authorization Only 2) Sale 3) Capture 4) Return 5) Void 6) Credit 7) Profile 8) Transaction Status 9) Update 10) Delete Profile 11) Check 12) Retrieve 16) eGiftcard Load 17) SignUp+Sale 18) SignUp+Load 19) Blaze API Load OR eGC 21) Auth Void 22) Reserved 23) Reserved 24) Transaction Credit Card Recurring Management 25) Transaction eCheck Recurring Management 26)PNP API

                objInput.service = crServicecode;
                // Track data is sent only when present; this assignment is also what later sets
                // Cardpresentreader.
                if (reqInfo.CardTrack != null && reqInfo.CardTrack != string.Empty)
                {
                    objInput.swipedata = reqInfo.CardTrackURLEncoded;
                }

                // acctid carries the token passed by the caller, which every public method here
                // supplies from the merchant transaction key.
                objInput.acctid = accountToken;
                objInput.subid = _merchantLoginID;

                objInput.consumername = reqInfo.NameonCard.ToString();
                objInput.billaddr1 = reqInfo.Address1;
                objInput.billaddr2 = reqInfo.Address2;
                objInput.billcity = reqInfo.City;
                objInput.billstate = reqInfo.State;
                objInput.billcountry = reqInfo.Country;
                objInput.billzip = reqInfo.PostalCode;
                objInput.ipaddress = reqInfo.IPAdress;
                objInput.email = reqInfo.EmailAddress;
                objInput.phone = reqInfo.PhoneNumber;
                objInput.last4digits = reqInfo.Last4Digit;
                objInput.Merchantpin = _merchantPassword;

                // CardState 3 forces industry D and condition code 5 regardless of other inputs.
                // Both branches write into reqInfo itself, so the caller's object keeps the
                // derived Industry and TransactionConditionCode after this call.
                if (reqInfo.CardState == 3)
                {
                    //MOTO
                    reqInfo.Industry = GetIndustryCode(IndustryCodes.Direct_Marketing);
                    reqInfo.TransactionConditionCode = 5;
                }
                else
                {
                    // An Industry already supplied by the caller is kept; only a null or empty one
                    // is derived from card presence, keyed entry and CheckinCheckOutStatus.
                    if (reqInfo.Industry == null || reqInfo.Industry == string.Empty)
                    {
                        reqInfo.Industry = GetIndustry(reqInfo.IsCardPresent, reqInfo.IsKeyedIn, reqInfo.CheckinCheckOutStatus);
                    }
                    // A condition code of 0 or 2 is recomputed on each call, so a 2 derived
                    // earlier is re-derived from the current flags; any other value set by the
                    // caller is kept.
                    if (reqInfo.TransactionConditionCode == 0 || reqInfo.TransactionConditionCode == 2)
                    {
                        reqInfo.TransactionConditionCode = GetTransactionConditionCode(reqInfo.IsCardPresent, reqInfo.IsKeyedIn);
                    }
                }

                objInput.ccname = reqInfo.NameonCard.ToString();
                objInput.ccnum = reqInfo.CardNumber;
                objInput.cctype = reqInfo.CardType.ToString();
                objInput.expmon = reqInfo.ExpirationMonth;
                objInput.expyear = reqInfo.ExpirationYear;
                // Always two decimals: 12.5 becomes "12.50" and 3.456 becomes "3.46"; the decimal
                // separator follows the current culture.
                objInput.amount = string.Format("{0:F2}", reqInfo.Amount);

                objInput.merchantordernumber = reqInfo.MerchantReferenceNumber;
                objInput.Orderkeyid = reqInfo.OrderID;

                //"historykeyid" string - required - use to connect the current transaction to the original transaction (capture, return, void)
                objInput.Historykeyid = reqInfo.ReferenceID;
                objInput.userprofileid = reqInfo.TokenNumber;
                // Recurring-billing fields are set to empty strings, so they are serialized as
                // empty elements instead of being left out.
                objInput.recurtrans = "";
                objInput.recurcycle = "";
                objInput.recurmaxlimit = "";
                objInput.recurfirst = "";
                objInput.recurprice = "";

                objInput.server_host = reqInfo.ServerHost;
                objInput.cvv2 = reqInfo.CvvNumber.ToString();
                // Cardpresent is "1" only for CardState 1; Cardpresentreader is "1" only when
                // swipe data was set above.
                objInput.Cardpresent = (reqInfo.CardState == 1) ? "1" : string.Empty;
                objInput.Cardpresentreader = (objInput.swipedata != null) ? "1" : string.Empty;
                objInput.Industrycode = reqInfo.Industry;
                // Dates are sent only when both start and end days are non-zero, each as YYMMDD: a
                // four-digit year contributes its last two digits and single-digit months and days
                // gain a leading zero, so month 3 and day 15 give "03" and "15". A year with fewer
                // than four digits makes Substring throw.
                if (reqInfo.ServiceEndDay != 0 && reqInfo.ServiceStartDay != 0)
                {
                    string Servicestmonth = reqInfo.ServiceStartMonth.ToString();
                    string Servicestday = reqInfo.ServiceStartDay.ToString();
                    if (reqInfo.ServiceStartMonth < 10)
                    {
                        Servicestmonth = "0" + Servicestmonth;
                    }

                    if (reqInfo.ServiceStartDay < 10)
                    {
                        Servicestday = "0" + Servicestday;
                    }

                    objInput.Checkindate = reqInfo.ServiceStartYear.ToString().Substring(2, 2) + Servicestmonth + Servicestday;

                    Servicestmonth = reqInfo.ServiceEndMonth.ToString();
                    Servicestday = reqInfo.ServiceEndDay.ToString();
                    if (reqInfo.ServiceEndMonth < 10)
                    {
                        Servicestmonth = "0" + Servicestmonth;
                    }

                    if (reqInfo.ServiceEndDay < 10)
                    {
                        Servicestday = "0" + Servicestday;
                    }
                    objInput.Checkoutdate = reqInfo.ServiceEndYear.ToString().Substring(2, 2) + Servicestmonth + Servicestday;
                }
                // The request's bank approval code is copied into voiceauth on every request.
                objInput.voiceauth = reqInfo.BankApprovalCode;

                // Builds the nesting interface_driver, trans_catalog, transaction, inputs with one
                // element at each level, the same path ResponsetoObject reads back at index 0.
                transaction transaction = new transaction
                                              {
                                                  name = "creditcard"
                                              };
                transaction.Add(objInput);
                trans_catalog trans_catalog = new trans_catalog();
                trans_catalog.Add(transaction);
                interface_driver interface_driver = new interface_driver();
                interface_driver.Add(trans_catalog);

                return GetSerializedCCRequest(interface_driver);                                                 
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Gets last 4 digits of CCNumber
        /// </summary>
        private string GetLast4Digits(string ccNumber)
        {
            // Returns the last four characters; a string shorter than four characters, or null,
            // throws inside the try and yields an empty string instead.
            try
            {
                return ccNumber.Substring(ccNumber.Length - 4, 4);
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Gets the serialized request message.
        /// </summary>
        private string GetSerializedCCRequest(interface_driver PPayRequest)
        {
            // Stays empty when serialization fails, since the catch swallows the exception.
            string requestString = string.Empty;
            try
            {
                // A StringWriter reports UTF-16, so the serializer's XML declaration names that
                // encoding; the replacements below strip it along with the xsd and xsi namespace
                // declarations the serializer adds to the root element.
                StringWriter XMLWriter = new StringWriter(new StringBuilder());
                XmlSerializer serializer = new XmlSerializer(PPayRequest.GetType());
                serializer.Serialize(XMLWriter, PPayRequest);
                requestString = XMLWriter.GetStringBuilder().ToString();
                requestString = requestString.Replace("xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", string.Empty);
                requestString = requestString.Replace("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", string.Empty);
                requestString = requestString.Replace("encoding=\"utf-16\"", string.Empty);
            }
            catch { }
            return requestString;
        }

        /// <summary>
        /// Neither present nor keyed gives 2, keyed entry gives 9 whether or not the card is
        /// present, and a present card without keyed entry gives 7.
        /// </summary>
        private int GetTransactionConditionCode(bool isCardPresent, bool isKeyedIn)
        {
            if (!isCardPresent && !isKeyedIn)
            {
                return 2;
            }
            else if ((!isCardPresent && isKeyedIn) || (isCardPresent && isKeyedIn))
            {
                return 9;
            }
            else
            {
                return 7;
            }
        }

        /// <summary>
        /// A null resStatus matches neither comparison and falls to the last branch, where only a
        /// card that is neither present nor keyed gives D. Example: resStatus "Reserved" with no
        /// card and no keyed entry gives D; the same with keyed entry gives R.
        /// </summary>
        private string GetIndustry(bool isCardPresent, bool isKeyedIn, string resStatus)
        {
            if (resStatus == string.Empty)
            {
                return GetIndustryCode(IndustryCodes.Retail);
            }
            else if (resStatus == "CheckInCheckOut")
            {
                return GetIndustryCode(IndustryCodes.Hotel_Lodging);
            }
            else
            {
                if (!isCardPresent && !isKeyedIn)
                {
                    return GetIndustryCode(IndustryCodes.Direct_Marketing);
                }
                else
                {
                    return GetIndustryCode(IndustryCodes.Retail);
                }
            }
        }
        /// <summary>
        /// Registers the card information with MP and retrieves token.
        /// </summary>
        public CardAuthResponse GetTokenNumber(CardAuthRequestInfo reqInfo)
        {
            // isProfile selects service 7, so ChargeType is never read for this request.
            string profileRequestXML = BuildPPayRequestXML(reqInfo, true, _merchantTransactionKey, false, false);
            return PPayGatewayResponse.CreateCardAuthResponse(ProcessRequest(profileRequestXML));
        }
        /// <summary>
        /// Retrieves the credit card information by using token number.
        /// </summary>
        public CardAuthResponse GetCreditCardNumber(CardAuthRequestInfo reqInfo)
        {
            // Same request as RetriveCCInfo: service 12 with the transaction key as acctid.
            // ChargeType must still be non-null because it is upper-cased before the retrieve flag
            // overrides the code.
            string profileRequestXML = BuildPPayRequestXML(reqInfo, false, _merchantTransactionKey, false, true);
            return PPayGatewayResponse.CreateCardAuthResponse(ProcessRequest(profileRequestXML));
        }
        /// <summary>
        /// Updates the credit card information as per the new request.
        /// </summary>
        public CardAuthResponse UpdateCCInfo(CardAuthRequestInfo reqInfo)
        {
            // The update flag forces service 9 after the ChargeType mapping, so ChargeType must
            // still be non-null here because it is upper-cased first.
            string profileRequestXML = BuildPPayRequestXML(reqInfo, false, _merchantTransactionKey, true, false);
            return PPayGatewayResponse.CreateCardAuthResponse(ProcessRequest(profileRequestXML));
        }

        /// <summary>
        /// Retrives the credit card information by using the token number against Merchant Transaction Key.
        /// </summary>
        public CardAuthResponse RetriveCCInfo(CardAuthRequestInfo reqInfo)
        {
            string profileRequestXML = BuildPPayRequestXML(reqInfo, false, _merchantTransactionKey, false, true);
            return PPayGatewayResponse.CreateCardAuthResponse(ProcessRequest(profileRequestXML));
        }

        /// <summary>
        /// Get the Industry Code by passing the Enum of Industry codes
        /// </summary>
        public static string GetIndustryCode(IndustryCodes iCode)
        {
            string Id = "";
            // Unmapped enum values fall back to R, the same letter as Retail.
            switch (iCode)
            {
                case IndustryCodes.Hotel_Lodging:
                    Id = "H";
                    break;
                case IndustryCodes.Ecommerce:
                    Id = "E";
                    break;
                case IndustryCodes.Retail:
                    Id = "R";
                    break;
                case IndustryCodes.Direct_Marketing:
                    Id = "D";
                    break;
                case IndustryCodes.Food:
                    Id = "I";
                    break;
                case IndustryCodes.Autorental:
                    Id = "A";
                    break;
                default:
                    Id = "R";
                    break;
            }
            return Id;
        }

        /// <summary>
        /// Retries the transaction making a POST request.
        /// </summary>
        private string RetrieveTransaction(string requestXML)
        {
            // Parses the already-built request so only its service element changes; a null
            // XmlResolver keeps LoadXml from fetching external resources referenced in the
            // document.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(requestXML);            
            // Takes the first element named service anywhere under the root and sets it to 19; the
            // request must contain such an element, or Item(0) returns null and the assignment
            // throws.
            XmlNode newService = doc.DocumentElement.GetElementsByTagName("service").Item(0);
            newService.InnerText = "19";
            requestXML = doc.InnerXml;
            Log.info("MP Payment Retrieve Request");
            Log.LogRequestXML(requestXML);

            // Defaults are three attempts and a one-second wait. RetrieveAttempt and WaitDuration
            // are used only when they consist of digits alone, so "2" gives two attempts while
            // "-1" or "3 " are ignored; a digit string too large for int makes Convert throw. A
            // RetrieveAttempt of 0 makes no attempt and returns an empty string.
            int maxRetryCount = 3;
            Regex rgx = new Regex(@"^[0-9]+$");
            var waitDuraion = 1000;

            string strResponse = string.Empty;

            if (System.Configuration.ConfigurationSettings.AppSettings["RetrieveAttempt"] != null && rgx.IsMatch(System.Configuration.ConfigurationSettings.AppSettings["RetrieveAttempt"]))
            {
                maxRetryCount = Convert.ToInt32(System.Configuration.ConfigurationSettings.AppSettings["RetrieveAttempt"]);
            }
                        

            // Each pass posts the same modified request with the same settings as ProcessRequest;
            // the reply of the last pass is returned whether or not it succeeded.
            for (int counter = 0; counter < maxRetryCount; counter++)
            {
                Log.info("MP Payment Retrieve Request -" + counter);
                const int timeout = 100 * 1000; // 100 seconds
                String postBackURL = System.Configuration.ConfigurationSettings.AppSettings["PPayURL"] ?? URL;

                DateTime startTime = DateTime.Now;
                System.Net.HttpWebRequest objSendRequest = null;
                try
                {                   
                    // Sending the request to the gateway's server and getting the response object containg the Reponse string.
                    objSendRequest = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(new Uri(postBackURL));
                    objSendRequest.Method = "POST";
                    objSendRequest.ContentType = "text/xml; charset=utf-8";
                    objSendRequest.KeepAlive = false;
                    objSendRequest.Timeout = timeout;
                    objSendRequest.Proxy = null;
                    objSendRequest.ServicePoint.ConnectionLeaseTimeout = timeout;
                    objSendRequest.ServicePoint.MaxIdleTime = timeout;

                    // Pouplating the request string to be sent to the gateway's server. 
                    byte[] bytesRequestString = System.Text.Encoding.UTF8.GetBytes(requestXML);
                    String strPostData = System.Text.Encoding.ASCII.GetString(bytesRequestString);
                    objSendRequest.ContentLength = strPostData.Length;

                    StreamWriter myWriter = new StreamWriter(objSendRequest.GetRequestStream(), System.Text.Encoding.ASCII);
                    myWriter.Write(strPostData);
                    myWriter.Close();

                    using (System.Net.HttpWebResponse objResponse = (System.Net.HttpWebResponse)objSendRequest.GetResponse())
                    {
                        using (StreamReader objServerResponse = new StreamReader(objResponse.GetResponseStream()))
                        {
                            strResponse = objServerResponse.ReadToEnd();
                            objServerResponse.Close();
                        }
                        objResponse.Close();
                    }
                }
                catch (System.Net.WebException webEx)
                {
                    Log.info(webEx.Message + ";" + webEx.StackTrace);
                    // Failures are recorded as Error: text instead of being thrown, which is what
                    // the check after the try uses to decide whether to retry.
                    strResponse = "Error:" + webEx.Message.ToString() + ",stackTrace: " + webEx.StackTrace + ",Process Duration(in milliSeconds):" + ((int)(DateTime.Now - startTime).TotalMilliseconds).ToString();
                    if (webEx.Response != null)
                    {
                        webEx.Response.Close();
                    }
                }
                catch (Exception ex)
                {
                    Log.info(ex.Message + ";" + ex.StackTrace);
                    strResponse = "Error:" + ex.Message.ToString() + ",stackTrace: " + ex.StackTrace + ",Process Duration(in milliSeconds):" + ((int)(DateTime.Now - startTime).TotalMilliseconds).ToString();
                }
                finally
                {
                    if (objSendRequest != null)
                        objSendRequest.Abort();
                }

                // Stops on the first reply without "error:" in any case. Otherwise it sleeps,
                // re-reading WaitDuration each time, including after the final failed attempt;
                // three failing attempts with the default wait make three posts and three
                // one-second sleeps.
                if (!Regex.Match(strResponse, "Error:", RegexOptions.IgnoreCase).Success)
                {
                    break;
                }
                else
                {
                    if (System.Configuration.ConfigurationSettings.AppSettings["WaitDuration"] != null && rgx.IsMatch(System.Configuration.ConfigurationSettings.AppSettings["WaitDuration"]))
                    {
                        waitDuraion = Convert.ToInt32(System.Configuration.ConfigurationSettings.AppSettings["WaitDuration"]);
                    }
                    
                    System.Threading.Thread.Sleep(waitDuraion);
                }
            }
            return strResponse;
        }
    }

    /// <summary>
    /// Typed ArrayList wrapper: Add returns the added item so it can be filled in place, and the
    /// indexer casts, so an element of another type stored through the base ArrayList methods
    /// throws InvalidCastException when read here.
    /// </summary>
    [Serializable]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public class transactionCollection : System.Collections.ArrayList
    {

        public transaction Add(transaction obj)
        {
            base.Add(obj);
            return obj;
        }

        /// <summary>
        /// Creates, appends and returns a new empty transaction.
        /// </summary>
        public transaction Add()
        {
            return Add(new transaction());
        }

        public void Insert(int index, transaction obj)
        {
            base.Insert(index, obj);
        }

        public void Remove(transaction obj)
        {
            base.Remove(obj);
        }

        public new transaction this[int index]
        {
            get
            {
                return (transaction)base[index];
            }
            set
            {
                base[index] = value;
            }
        }
    }

    /// <summary>
    /// Same typed wrapper as transactionCollection, holding trans_catalog elements.
    /// </summary>
    [Serializable]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public class trans_catalogCollection : System.Collections.ArrayList
    {

        public trans_catalog Add(trans_catalog obj)
        {
            base.Add(obj);
            return obj;
        }

        public trans_catalog Add()
        {
            return Add(new trans_catalog());
        }

        public void Insert(int index, trans_catalog obj)
        {
            base.Insert(index, obj);
        }

        public void Remove(trans_catalog obj)
        {
            base.Remove(obj);
        }

        public new trans_catalog this[int index]
        {
            get
            {
                return (trans_catalog)base[index];
            }
            set
            {
                base[index] = value;
            }
        }
    }
}
namespace zenraLix.PaymentProcessing.PPAYGateWay
{
    #region "outputs"
    /// <summary>
    /// Receives one outputs element of the reply. XmlSerializer fills the public double-underscore
    /// fields by element name, and the matching properties are marked XmlIgnore so each value is
    /// bound once; an element missing from the reply leaves its field null.
    /// </summary>
    [System.Xml.Serialization.XmlType(TypeName = "outputs")]
    [Serializable()]
    public class outputs
    {
        /// <summary>
        /// IsNullable false means a null field is left out when serializing instead of being
        /// written as a nil element.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "status", IsNullable = false, DataType = "string")]
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string __status;
        [System.Xml.Serialization.XmlElement(ElementName = "result", IsNullable = false, DataType = "string")]
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string __result;
        [System.Xml.Serialization.XmlElement(ElementName = "historyid", IsNullable = false, DataType = "string")]
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string __historyid;
        [System.Xml.Serialization.XmlElement(ElementName = "orderid", IsNullable = false, DataType = "string")]
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string __orderid;
        [System.Xml.Serialization.XmlElement(ElementName = "refcode", IsNullable = false, DataType = "string")]
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string __refcode;
        [System.Xml.Serialization.XmlElement(ElementName = "authcode", IsNullable = false, DataType = "string")]
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string __authcode;
        [System.Xml.Serialization.XmlElement(ElementName = "total", IsNullable = false, DataType = "string")]
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string __total;
        [System.Xml.Serialization.XmlElement(ElementName = "merchantordernumber", IsNullable = false, DataType = "string")]
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string __merchantordernumber;
        [System.Xml.Serialization.XmlElement(ElementName = "recurprice", IsNullable = false, DataType = "string")]
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string __recurprice;
        [System.Xml.Serialization.XmlElement(ElementName = "recurcycle", IsNullable = false, DataType = "string")]
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string __recurcycle;
        [System.Xml.Serialization.XmlElement(ElementName = "nextbillingdate", IsNullable = false, DataType = "string")]
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string __nextbillingdate;
        [System.Xml.Serialization.XmlElement(ElementName = "cvv2result", IsNullable = false, DataType = "string")]
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string __cvv2result;
        [System.Xml.Serialization.XmlElement(ElementName = "avsresult", IsNullable = false, DataType = "string")]
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string __avsresult;
        [System.Xml.Serialization.XmlElement(ElementName = "duplicate", IsNullable = false, DataType = "string")]
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string __duplicate;
        [System.Xml.Serialization.XmlElement(ElementName = "userprofileid", IsNullable = false, DataType = "string")]
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string __userprofileid;
        /// <summary>
        /// The ccnum property reads the ccnum_decrypt element, not an element named ccnum.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "ccnum_decrypt", IsNullable = false, DataType = "string")]
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string __ccnum;
        [System.Xml.Serialization.XmlElement(ElementName = "reason", IsNullable = false, DataType = "string")]
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string __reason;
        [System.Xml.Serialization.XmlElement(ElementName = "accountname", IsNullable = false, DataType = "string")]
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string __accountname;
        [System.Xml.Serialization.XmlElement(ElementName = "last4digits", IsNullable = false, DataType = "string")]
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string __last4digits;

        /// <summary>
        /// The properties only pass values to and from the fields; ResponsetoObject reads status,
        /// result and the other reply values through them.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public string status
        {
            get
            {
                return this.__status;

            }
            set
            {
                this.__status = value;

            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public string result
        {
            get
            {
                return this.__result;

            }
            set
            {
                this.__result = value;

            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public string historyid
        {
            get
            {
                return this.__historyid;

            }
            set
            {
                this.__historyid = value;

            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public string orderid
        {
            get
            {
                return this.__orderid;

            }
            set
            {
                this.__orderid = value;

            }
        }
        [System.Xml.Serialization.XmlIgnore()]
        public string refcode
        {
            get
            {
                return this.__refcode;

            }
            set
            {
                this.__refcode = value;

            }
        }
        [System.Xml.Serialization.XmlIgnore()]
        public string authcode
        {
            get
            {
                return this.__authcode;

            }
            set
            {
                this.__authcode = value;

            }
        }
        [System.Xml.Serialization.XmlIgnore()]
        public string total
        {
            get
            {
                return this.__total;

            }
            set
            {
                this.__total = value;

            }
        }
        [System.Xml.Serialization.XmlIgnore()]
        public string merchantordernumber
        {
            get
            {
                return this.__merchantordernumber;

            }
            set
            {
                this.__merchantordernumber = value;

            }
        }
        [System.Xml.Serialization.XmlIgnore()]
        public string recurprice
        {
            get
            {
                return this.__recurprice;

            }
            set
            {
                this.__recurprice = value;

            }
        }
        [System.Xml.Serialization.XmlIgnore()]
        public string recurcycle
        {
            get
            {
                return this.__recurcycle;

            }
            set
            {
                this.__recurcycle = value;

            }
        }
        [System.Xml.Serialization.XmlIgnore()]
        public string nextbillingdate
        {
            get
            {
                return this.__nextbillingdate;

            }
            set
            {
                this.__nextbillingdate = value;

            }
        }
        [System.Xml.Serialization.XmlIgnore()]
        public string cvv2result
        {
            get
            {
                return this.__cvv2result;

            }
            set
            {
                this.__cvv2result = value;

            }
        }
        [System.Xml.Serialization.XmlIgnore()]
        public string avsresult
        {
            get
            {
                return this.__avsresult;

            }
            set
            {
                this.__avsresult = value;

            }
        }
        [System.Xml.Serialization.XmlIgnore()]
        public string duplicate
        {
            get
            {
                return this.__duplicate;

            }
            set
            {
                this.__duplicate = value;

            }
        }
        [System.Xml.Serialization.XmlIgnore()]
        public string userprofileid
        {
            get
            {
                return this.__userprofileid;

            }
            set
            {
                this.__userprofileid = value;

            }
        }
        [System.Xml.Serialization.XmlIgnore()]
        public string ccnum
        {
            get
            {
                return this.__ccnum;

            }
            set
            {
                this.__ccnum = value;

            }
        }
        [System.Xml.Serialization.XmlIgnore()]
        public string reason
        {
            get
            {
                return this.__reason;

            }
            set
            {
                this.__reason = value;

            }
        }
        [System.Xml.Serialization.XmlIgnore()]
        public string accountname
        {
            get
            {
                return this.__accountname;

            }
            set
            {
                this.__accountname = value;

            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public string last4digits
        {
            get
            {
                return this.__last4digits;

            }
            set
            {
                this.__last4digits = value;

            }
        }
    }
    #endregion
}
