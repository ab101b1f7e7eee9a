/*
 * Sends card payments to Moneris through its HttpsPostRequest API, and defines XML-serializable
 * types for a catalog of transactions and their inputs. MonerisPaymentGateway keeps four
 * credentials set by the internal constructor. AuthorizeCard, GetTokenNumber, GetCreditCardNumber,
 * UpdateCCInfo and RetriveCCInfo all reach ProcessRequest, directly or through DoTransaction.
 * ProcessRequest picks the Moneris transaction from ChargeType and posts it; when anything throws,
 * it reposts in a configurable retry loop, and MonerisGatewayResponse turns the resulting Receipt
 * into a CardAuthResponse. ProcessRequest reads and writes the ASP.NET session key PINPADRESPONSE,
 * so it needs a web request with session state. interface_driver, trans_catalog and transaction,
 * with their typed collections, form a three-level tree that XmlSerializer maps to nested
 * elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Moneris;
using System.Collections;
using System.Configuration;
using System.Text.RegularExpressions;

namespace zenraLix.PaymentProcessing.MPAY
{
    public class MonerisPaymentGateway : IPaymentGateway
    {
        private readonly string _merchantId;
        private readonly string _merchantToken;
        private readonly string _merchantUrl;
        private readonly string _merchantStoreId;
        /// <summary>
        /// Initialized to an empty string and assigned by neither constructor, so GatewayID and
        /// GatewayId both always return an empty string.
        /// </summary>
        private readonly string _gatewayId = string.Empty;
        
        /// <summary>
        /// Parameters are stored under different names: merchantLoginID goes to _merchantUrl,
        /// merchantPassword to _merchantToken and merchantTransactionKey to _merchantStoreId. Every
        /// HttpsPostRequest below receives these three in the order _merchantUrl, _merchantStoreId,
        /// _merchantToken.
        /// </summary>
        internal MonerisPaymentGateway(string merchantId, string merchantLoginID, string merchantPassword, string merchantTransactionKey)
        {
            _merchantId = merchantId;
            _merchantUrl = merchantLoginID;
            _merchantToken = merchantPassword;
            _merchantStoreId = merchantTransactionKey;
        }

        /// <summary>
        /// Leaves all four credential fields null, so requests built by an instance created this
        /// way carry null credentials.
        /// </summary>
        public MonerisPaymentGateway()
        { 

        }
        public string GatewayID { 
            get { 
                return _gatewayId; 
            } 
        }

        /// <summary>
        /// Returns the value passed as merchantLoginID.
        /// </summary>
        public string GatewayAPILoginID {
            get {
                return _merchantUrl;
            }
        }

        /// <summary>
        /// Returns the value passed as merchantPassword.
        /// </summary>
        public string GatewayAPIPassword {
            get {
                return _merchantToken;
            }
        }

        public string GatewayId { 
            get {
                return _gatewayId; 
            } 
        } 
        
        public string MerchantID { 
            get {
                return _merchantId; 
            } 
        } 

        /// <summary>
        /// Returns the value passed as merchantTransactionKey.
        /// </summary>
        public string GatewayTransactionKey { 
            get {
                return _merchantStoreId; 
            } 
        } 

        /// <summary>
        /// Runs the full ProcessRequest path, so the Moneris transaction type comes from
        /// reqInfo.ChargeType and not from this method's name; SALE, AUTH, CAPTURE, VOID, CREDIT
        /// and FORCE_SALE are all reachable from here.
        /// </summary>
        public CardAuthResponse AuthorizeCard(CardAuthRequestInfo reqInfo)
        {
           return DoTransaction(reqInfo, _merchantStoreId);
        }

        /// <summary>
        /// Returns null without contacting the gateway; the refund, settle, void, bank account and
        /// status methods below do the same.
        /// </summary>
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
        /// Wraps ProcessRequest's Receipt in a CardAuthResponse through MonerisGatewayResponse. The
        /// receipt may be null on the session and failure paths described in ProcessRequest.
        /// </summary>
        private CardAuthResponse DoTransaction(CardAuthRequestInfo reqInfo, string accountToken)
        {
            return MonerisGatewayResponse.CreateCardAuthResponse(ProcessRequest(reqInfo));
        }

        /// <summary>
        /// Callers can get null when the session already holds a pin pad response or when every
        /// attempt fails. After retries run out, they can also get a receipt carrying a declining
        /// code.
        /// </summary>
        private Receipt ProcessRequest(CardAuthRequestInfo reqInfo)
        {
            Receipt resp = null;
            HttpsPostRequest req = null;
            string expDate = string.Empty;
            
            try
            {
                // Builds YYMM from a four-digit year: year "2027" and month "05" give "2705". A
                // year shorter than two characters makes Remove throw, which sends control to the
                // catch block with expDate still empty.
                expDate = reqInfo.ExpirationYear.Remove(0, 2) + reqInfo.ExpirationMonth;
                Log.info("Moneris Payment Request");
                // Only Last4Digit is logged here; the full CardNumber is not part of this line.
                Log.info("PaymentType=" + reqInfo.ChargeType.ToUpper() + ",ReceiptID=" + reqInfo.ReceiptID + ",Amount=" + reqInfo.Amount.ToString("0.00") + ",Last4Digit=" + reqInfo.Last4Digit + ",ExpDate=" + expDate + ",ECInd=" + reqInfo.EcommerceIndicator);

                // A non-empty EMV response is stored in the session before the check below, so
                // this same call then finds the key set and skips the post.
                if (reqInfo.EMVResponse != null && reqInfo.EMVResponse != string.Empty)
                {
                    System.Web.HttpContext.Current.Session["PINPADRESPONSE"] = reqInfo.EMVResponse;
                }

                // A request is built only when the session has no pin pad response. This method
                // itself never clears the key, so later calls in the same session take the else
                // branch and return null for as long as the key stays set.
                if (System.Web.HttpContext.Current.Session["PINPADRESPONSE"] == null || System.Web.HttpContext.Current.Session["PINPADRESPONSE"].ToString() == string.Empty)
                {
                    // Both adjustments write into the caller's reqInfo, so the changed values are
                    // still visible to the caller after return.
                    if (reqInfo.IsKeyedIn)
                    {
                        reqInfo.TransactionConditionCode = 9;
                    }

                    // The indicator is set before the switch, so the forced "7" is copied into
                    // whichever request is built below.
                    if (reqInfo.CardState == 3)
                    {
                        reqInfo.EcommerceIndicator = "7";
                    }

                    // ToUpper makes matching case-insensitive. An unrecognized ChargeType leaves
                    // req null, so GetReceipt throws a NullReferenceException and the retry path
                    // runs. There req also stays null on every pass, so the method returns null.
                    switch (reqInfo.ChargeType.ToUpper())
                    {
                        case "SALE":
                            req = new HttpsPostRequest(_merchantUrl, _merchantStoreId, _merchantToken,
                              new Purchase(reqInfo.ReceiptID,
                                      reqInfo.Amount.ToString("0.00"),
                                      reqInfo.CardNumber,
                                       expDate, reqInfo.EcommerceIndicator));
                            break;
                        case "AUTH":
                            req = new HttpsPostRequest(_merchantUrl, _merchantStoreId, _merchantToken,
                               new PreAuth(reqInfo.ReceiptID,
                                       reqInfo.Amount.ToString("0.00"),
                                       reqInfo.CardNumber,
                                       expDate, reqInfo.EcommerceIndicator));
                            break;
                        // Completion is built from TransactionNumber rather than card data, so no
                        // card number or expiry date is sent for a capture.
                        case "CAPTURE":
                            req = new HttpsPostRequest(_merchantUrl, _merchantStoreId, _merchantToken,
                                 new Completion(reqInfo.ReceiptID,
                                        reqInfo.Amount.ToString("0.00"),
                                        reqInfo.TransactionNumber, reqInfo.EcommerceIndicator));
                            break;
                        case "VOID":
                            // CAPTURE is tested before AUTH, so a TransactionName containing both,
                            // such as "AUTH_CAPTURE", is voided as a PurchaseCorrection. A name
                            // containing neither leaves req null, with the same outcome as an
                            // unknown ChargeType.
                            if (reqInfo.TransactionName.ToUpper().Contains("CAPTURE"))
                            {
                                req = new HttpsPostRequest(_merchantUrl, _merchantStoreId, _merchantToken,
                                    new PurchaseCorrection(reqInfo.ReceiptID, reqInfo.TransactionNumber, reqInfo.EcommerceIndicator));
                            }
                            else if (reqInfo.TransactionName.ToUpper().Contains("AUTH"))
                            {
                                // An authorization is voided by completing it for "0.00" instead
                                // of sending a correction.
                                req = new HttpsPostRequest(_merchantUrl, _merchantStoreId, _merchantToken,
                                    new Completion(reqInfo.ReceiptID, "0.00", reqInfo.TransactionNumber, reqInfo.EcommerceIndicator));
                            }
                            break;
                        case "CREDIT":
                            req = new HttpsPostRequest(_merchantUrl, _merchantStoreId, _merchantToken,
                                      new IndependentRefund(reqInfo.ReceiptID,
                                              reqInfo.Amount.ToString("0.00"),
                                              reqInfo.CardNumber,
                                               expDate, reqInfo.EcommerceIndicator));
                            break;
                        case "FORCE_SALE":
                            // Only this case sends reqInfo.BankApprovalCode.
                            req = new HttpsPostRequest(_merchantUrl, _merchantStoreId, _merchantToken,
                                 new ForcePost(reqInfo.ReceiptID,
                                         reqInfo.Amount.ToString("0.00"),
                                         reqInfo.CardNumber,
                                  expDate, reqInfo.BankApprovalCode, reqInfo.EcommerceIndicator));
                            break;
                        default:
                            break;
                    }
                    // Any exception from this call or from the steps above lands in the catch
                    // block, which sends the request again.
                    resp = req.GetReceipt();
                }
                else
                {
                    // No request is sent on this branch, and resp stays null.
                    reqInfo.TransactionConditionCode = 7;
                }
            }
            catch (Exception ex)
            {
                Log.info(ex.Message + ";" + ex.StackTrace);
                // Passed as the extra fourth argument to every HttpsPostRequest in the retry loop;
                // the first attempt above does not pass it.
                string strTimeout = "true";
                
                Log.info("Moneris Payment Retrieve Request");
                Log.info("PaymentType=" + reqInfo.ChargeType.ToUpper() + ",ReceiptID=" + reqInfo.ReceiptID + ",Amount=" + reqInfo.Amount.ToString("0.00") + ",Last4Digit=" + reqInfo.Last4Digit + ",ExpDate=" + expDate + ",ECInd=" + reqInfo.EcommerceIndicator);

                // Defaults are 3 attempts and 1000 ms between them. A setting is used only when it
                // is all digits, so "-1", "" or "3 " fall back to the default. A value of "0"
                // means no attempt runs and the method returns null. A digit string beyond Int32
                // range makes Convert.ToInt32 throw OverflowException, which nothing in this catch
                // block handles, so it escapes ProcessRequest.
                int retryAttempt = 3;
                Regex objPattern = new Regex("^[0-9]+$");

                int WaitDuration = 1000;
                if (ConfigurationSettings.AppSettings["RetrieveAttempt"] != null)
                {
                    if (objPattern.IsMatch(ConfigurationSettings.AppSettings["RetrieveAttempt"]))
                    {
                        retryAttempt = Convert.ToInt32(ConfigurationSettings.AppSettings["RetrieveAttempt"]);
                    }
                }

                // Each pass rebuilds the request from scratch with the same switch as the first
                // attempt.
                for (int i = 0; i < retryAttempt; i++)
                {
                    try
                    {
                        Log.info("Moneris Payment Retrieve Request - " + i.ToString());
                        switch (reqInfo.ChargeType.ToUpper())
                        {
                            case "SALE":
                                req = new HttpsPostRequest(_merchantUrl, _merchantStoreId, _merchantToken, strTimeout,
                                  new Purchase(reqInfo.ReceiptID,
                                          reqInfo.Amount.ToString("0.00"),
                                          reqInfo.CardNumber,
                                           expDate, reqInfo.EcommerceIndicator));
                                break;
                            case "AUTH":
                                req = new HttpsPostRequest(_merchantUrl, _merchantStoreId, _merchantToken, strTimeout,
                                   new PreAuth(reqInfo.ReceiptID,
                                           reqInfo.Amount.ToString("0.00"),
                                           reqInfo.CardNumber,
                                           expDate, reqInfo.EcommerceIndicator));
                                break;
                            case "CAPTURE":
                                req = new HttpsPostRequest(_merchantUrl, _merchantStoreId, _merchantToken, strTimeout,
                                     new Completion(reqInfo.ReceiptID,
                                            reqInfo.Amount.ToString("0.00"),
                                            reqInfo.TransactionNumber, reqInfo.EcommerceIndicator));
                                break;
                            case "VOID":
                                if (reqInfo.TransactionName.ToUpper().Contains("CAPTURE"))
                                {
                                    req = new HttpsPostRequest(_merchantUrl, _merchantStoreId, _merchantToken, strTimeout,
                                        new PurchaseCorrection(reqInfo.ReceiptID, reqInfo.TransactionNumber, reqInfo.EcommerceIndicator));
                                }
                                else if (reqInfo.TransactionName.ToUpper().Contains("AUTH"))
                                {
                                    req = new HttpsPostRequest(_merchantUrl, _merchantStoreId, _merchantToken, strTimeout,
                                        new Completion(reqInfo.ReceiptID, "0.00", reqInfo.TransactionNumber, reqInfo.EcommerceIndicator));
                                }
                                break;
                            case "CREDIT":
                                req = new HttpsPostRequest(_merchantUrl, _merchantStoreId, _merchantToken, strTimeout,
                                          new IndependentRefund(reqInfo.ReceiptID,
                                                  reqInfo.Amount.ToString("0.00"),
                                                  reqInfo.CardNumber,
                                                   expDate, reqInfo.EcommerceIndicator));
                                break;
                            case "FORCE_SALE":
                                req = new HttpsPostRequest(_merchantUrl, _merchantStoreId, _merchantToken, strTimeout,
                                     new ForcePost(reqInfo.ReceiptID,
                                             reqInfo.Amount.ToString("0.00"),
                                             reqInfo.CardNumber,
                                      expDate, reqInfo.BankApprovalCode, reqInfo.EcommerceIndicator));
                                break;
                            default:
                                break;
                        }
                        // resp is overwritten by every attempt that reaches this line, so when the
                        // loop runs out it holds the last receipt received, even one with a
                        // declining code.
                        resp = req.GetReceipt();
                        // Retrying stops once the response code parses below 50: "027" gives 27
                        // and ends the loop, while "476" leads to another attempt. A null code
                        // converts to 0 and also ends the loop; only the literal string "null" is
                        // excluded. A non-numeric code makes Convert.ToInt64 throw, and the inner
                        // catch logs it.
                        if (resp != null && resp.GetResponseCode() != "null" && Convert.ToInt64(resp.GetResponseCode()) < 50)
                        {
                            break;
                        }
                        // The setting is re-read on every pass that reaches this point. The sleep
                        // also runs after the last attempt, adding one delay before the method
                        // returns.
                        if (ConfigurationSettings.AppSettings["WaitDuration"] != null)
                        {
                            if (objPattern.IsMatch(ConfigurationSettings.AppSettings["WaitDuration"]))
                            {
                                WaitDuration = Convert.ToInt32(ConfigurationSettings.AppSettings["WaitDuration"]);
                            }
                        }
                        System.Threading.Thread.Sleep(WaitDuration);
                    }
                    catch (Exception exRetry)
                    {
                        Log.info(exRetry.Message + ";" + exRetry.StackTrace);
                    }
                }
            }
            return resp;
        }


        /// <summary>
        /// As with AuthorizeCard, only reqInfo.ChargeType chooses the Moneris call, with no
        /// handling specific to this method. The same holds for the three methods below.
        /// </summary>
        public CardAuthResponse GetTokenNumber(CardAuthRequestInfo reqInfo)
        {
            return MonerisGatewayResponse.CreateCardAuthResponse(ProcessRequest(reqInfo));
        }
        public CardAuthResponse GetCreditCardNumber(CardAuthRequestInfo reqInfo)
        {
            return MonerisGatewayResponse.CreateCardAuthResponse(ProcessRequest(reqInfo));
        }

        public CardAuthResponse UpdateCCInfo(CardAuthRequestInfo reqInfo)
        {
            return MonerisGatewayResponse.CreateCardAuthResponse(ProcessRequest(reqInfo));
        }

        public CardAuthResponse RetriveCCInfo(CardAuthRequestInfo reqInfo)
        {
            return MonerisGatewayResponse.CreateCardAuthResponse(ProcessRequest(reqInfo));
        }

        /// <summary>
        /// Fetches the Industry Code to be passed in the request
        /// </summary>
        public static string GetIndustryCode(IndustryCodes iCode)
        {
            // Hotel_Lodging maps to "H" and Food to "I"; Retail and any value not listed both give
            // "R".
            switch (iCode)
            {
                case IndustryCodes.Hotel_Lodging:
                    return "H";
                case IndustryCodes.Ecommerce:
                    return "E";
                case IndustryCodes.Retail:
                    return "R";
                case IndustryCodes.Direct_Marketing:
                    return "D";
                case IndustryCodes.Food:
                    return "I";
                case IndustryCodes.Autorental:
                    return "A";
                default:
                    return "R";
            }

        }
    }

    /// <summary>
    /// Typed wrapper over ArrayList for transaction items. The new Add returns the added item so
    /// calls can chain, and Add() appends a freshly constructed transaction. Items added through
    /// the base ArrayList members are not type-checked, and reading such an item through this
    /// indexer throws InvalidCastException.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class transactionCollection : System.Collections.ArrayList
    {
        public new transaction Add(transaction obj)
        {
            base.Add(obj);
            return obj;
        }

        public transaction Add()
        {
            return this.Add(new transaction());
        }

        public void Insert(int index, transaction obj)
        {
            base.Insert(index, obj);
        }

        /// <summary>
        /// Removes the first item equal to obj under ArrayList.Remove's Equals comparison, and does
        /// nothing if obj is absent.
        /// </summary>
        public void Remove(transaction obj)
        {
            base.Remove(obj);
        }

        public new transaction this[int index]
        {
            get
            {
                return (transaction)(base[index]);
            }
            set
            {
                base[index] = value;
            }
        }
    }
    

    /// <summary>
    /// Same typed-wrapper pattern as transactionCollection, for trans_catalog items.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class trans_catalogCollection : System.Collections.ArrayList
    {
        public new trans_catalog Add(trans_catalog obj)
        {
            base.Add(obj);
            return obj;
        }
        
        public trans_catalog Add()
        {
            return this.Add(new trans_catalog());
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
                return (trans_catalog)(base[index]);
            }
            set 
            {
                base[index] = value;
            }
        }
    }
    

    /// <summary>
    /// Same typed-wrapper pattern as transactionCollection, for inputs items.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class inputsCollection : System.Collections.ArrayList
    {
        public new inputs Add(inputs obj)
        {
            base.Add(obj);
            return obj;
        }

        public inputs Add()
        {
            return this.Add(new inputs());
        }

        public void Insert(int index, inputs obj)
        {
            base.Insert(index, obj);
        }

        public void Remove(inputs obj)
        {
            base.Remove(obj);
        }

        public new inputs this[int index]
        {
            get
            {
                return (inputs)(base[index]);
            }
            set 
            {
                base[index] = value;
            }
        }
    }

    /// <summary>
    /// Root of the XML tree, serialized as an interface_driver element with one trans_catalog child
    /// per item. Because XmlElementAttribute sits on a collection field, the children are written
    /// directly under the root with no wrapper element. Only the public double-underscore field is
    /// serialized; the matching property is XmlIgnore and creates the collection on first use.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "interface_driver", IsNullable = false)]
    public class interface_driver
    {
        [System.Xml.Serialization.XmlElementAttribute(typeof(trans_catalog), ElementName = "trans_catalog", IsNullable = false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public trans_catalogCollection __trans_catalogCollection;

        /// <summary>
        /// DispId -4 marks this as the COM enumerator, and a public GetEnumerator also lets C#
        /// foreach iterate an instance directly.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.trans_catalogCollection.GetEnumerator();
        }

        public trans_catalog Add(trans_catalog obj)
        {
            return this.trans_catalogCollection.Add(obj);
        }

        [System.Xml.Serialization.XmlIgnore()]
        public trans_catalog this[int index]
        {
            get
            {
                return this.trans_catalogCollection[index];
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public int Count
        {
            get
            {
                return this.trans_catalogCollection.Count; 
            }
        }
        
        public void Clear()
        {
            this.trans_catalogCollection.Clear();
        }

        /// <summary>
        /// Reads the item at index, then removes it by value. If the same object appears more than
        /// once, the first occurrence is removed, which may sit before index. An out-of-range index
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public trans_catalog Remove(int index)
        {
            trans_catalog obj = this.trans_catalogCollection[index];
            this.trans_catalogCollection.Remove(obj);
            return obj;
        }

        public void Remove(object obj)
        {
            this.trans_catalogCollection.Remove(obj);
        }

        /// <summary>
        /// Creates the collection when the field is null, so Count, Clear and enumeration work on
        /// an instance whose field was never set. Assigning null here makes the next read create a
        /// new empty collection.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public trans_catalogCollection trans_catalogCollection
        {
            get
            {
                if ((this.__trans_catalogCollection == null))
                {
                    this.__trans_catalogCollection = new trans_catalogCollection();
                }
                return this.__trans_catalogCollection;
            }
            set { this.__trans_catalogCollection = value; }
        }
    }
    

    /// <summary>
    /// Middle level of the tree: a trans_catalog element holding repeated transaction children,
    /// with the same lazy collection and delegating members as interface_driver.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlType(TypeName = "trans_catalog")]
    public class trans_catalog
    {

        [System.Xml.Serialization.XmlElementAttribute(typeof(transaction), ElementName = "transaction", IsNullable = false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public transactionCollection __transactionCollection;
        
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.transactionCollection.GetEnumerator();
        }

        public transaction Add(transaction obj)
        {
            return this.transactionCollection.Add(obj);
        }

        [System.Xml.Serialization.XmlIgnore()]
        public transaction this[int index]
        {
            get
            {
                return this.transactionCollection[index];
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public int Count
        {
            get
            {
                return this.transactionCollection.Count; 
            }
        }
        
        public void Clear()
        {
            this.transactionCollection.Clear();
        }

        /// <summary>
        /// Same first-occurrence removal by value as interface_driver.Remove(int).
        /// </summary>
        public transaction Remove(int index)
        {
            transaction obj = this.transactionCollection[index];
            this.transactionCollection.Remove(obj);
            return obj;
        }

        public void Remove(object obj)
        {
            this.transactionCollection.Remove(obj);
        }

        [System.Xml.Serialization.XmlIgnore()]
        public transactionCollection transactionCollection
        {
            get
            {
                if ((this.__transactionCollection == null))
                {
                    this.__transactionCollection = new transactionCollection();
                }
                return this.__transactionCollection;
            }
            set { this.__transactionCollection = value; }
        }
    }
 

    /// <summary>
    /// Leaf level of the tree: a transaction element whose name becomes the name attribute and
    /// whose inputs items become repeated inputs children.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlType(TypeName = "transaction")]
    public class transaction
    {
        [System.Xml.Serialization.XmlAttribute(AttributeName = "name", DataType = "string")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string __name;
        
        [System.Xml.Serialization.XmlElementAttribute(typeof(inputs), ElementName = "inputs", IsNullable = false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public inputsCollection __inputsCollection;
        
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.inputsCollection.GetEnumerator();
        }

        public inputs Add(inputs obj)
        {
            return this.inputsCollection.Add(obj);
        }

        [System.Xml.Serialization.XmlIgnore()]
        public inputs this[int index]
        {
            get
            {
                return this.inputsCollection[index];
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public int Count
        {
            get
            {
                return this.inputsCollection.Count; 
            }
        }
        
        public void Clear()
        {
            this.inputsCollection.Clear();
        }

        public inputs Remove(int index)
        {
            inputs obj = this.inputsCollection[index];
            this.inputsCollection.Remove(obj);
            return obj;
        }

        public void Remove(object obj)
        {
            this.inputsCollection.Remove(obj);
        }

        /// <summary>
        /// XmlIgnore keeps the name from being written twice; __name alone carries the attribute.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public string name
        {
            get
            {
                return this.__name;
            }
            set { this.__name = value; }
        }

        /// <summary>
        /// Lazily creates the collection like interface_driver's property, so an instance whose
        /// field was never set reports Count 0 instead of throwing.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public inputsCollection inputsCollection
        {
            get
            {
                if ((this.__inputsCollection == null))
                {
                    this.__inputsCollection = new inputsCollection();
                }
                return this.__inputsCollection;
            }
            set { this.__inputsCollection = value; }
        }
    }
}
