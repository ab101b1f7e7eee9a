/*
 * Builds a CardAuthResponse from one of two sources: a pin-pad reply stored as XML text in the web
 * session under PINPADRESPONSE, or, when that entry is missing or empty, the gateway Receipt
 * passed in. Both paths use the same rule: a numeric response code below 50 is approved and
 * anything else is declined. Each path then attaches a ResponseCodes object built from twelve
 * identical APPROVED or DECLINED strings. Two switch helpers map AVS and CVV letters to enums. The
 * session entry is consumed: it is removed after parsing, so it serves only one call.
 */
namespace zenraLix.PaymentProcessing.MPAY
{
    using System;
    using System.IO;
    using System.Xml.Serialization;
    using System.Web;
    using System.Data;
    using zenraLix.PaymentProcessing.MonerisGateWay;

    public class MonerisGatewayResponse
    {
        /// <summary>
        /// Public entry point. The session must be reachable, because the worker reads
        /// HttpContext.Current.Session before it looks at the receipt.
        /// </summary>
        public static CardAuthResponse CreateCardAuthResponse(Moneris.Receipt monerisReceipt)
        {
            return ResponsetoObject(monerisReceipt);
        }

        private static CardAuthResponse ResponsetoObject(Moneris.Receipt monerisReceipt)
        {
            CardAuthResponse cardAuthResponse = null;
            // A stored pin-pad reply takes priority, so the receipt argument is ignored whenever
            // the session holds non-empty text.
            if (HttpContext.Current.Session["PINPADRESPONSE"] == null || HttpContext.Current.Session["PINPADRESPONSE"].ToString()==string.Empty )
            {
                // The literal text "null" counts as no code. For example, "027" converts to 27,
                // which is below 50, so it is approved; "050" gives 50 and is declined. A code
                // that is not numeric makes Convert.ToInt64 throw, and the exception reaches the
                // caller.
                if (monerisReceipt != null && monerisReceipt.GetResponseCode() != "null" && Convert.ToInt64(monerisReceipt.GetResponseCode()) < 50L)
                {
                    // The AVS enum is fed from GetAvsResultCode and the CVV enum from
                    // GetCavvResultCode. Letters the helpers do not list fall to their default
                    // cases.
                    cardAuthResponse = new CardAuthResponse(MonerisGatewayResponse.AvsCodeToEnum(monerisReceipt.GetAvsResultCode()), MonerisGatewayResponse.Cvv2CodeToEnum(monerisReceipt.GetCavvResultCode()))
                    {
                        // OrderID and ReceiptID both take the receipt id, and TransactionId and
                        // TransactionNumber both take the transaction number.
                        ResponseCode = "APPROVED",
                        Message = "APPROVED",
                        Status = monerisReceipt.GetStatusCode(),
                        OrderID = monerisReceipt.GetReceiptId(),
                        ReferenceID = monerisReceipt.GetReferenceNum(),
                        AuthorizationCode = monerisReceipt.GetAuthCode(),
                        CCTokenNo = monerisReceipt.GetTicket(),
                        TotalAmount = monerisReceipt.GetTransAmount(),
                        MiscMessage = monerisReceipt.GetMessage(),
                        TransactionId = monerisReceipt.GetTxnNumber(),
                        ReceiptID = monerisReceipt.GetReceiptId(),
                        TransactionNumber = monerisReceipt.GetTxnNumber()
                    };
                    // HashCode is a comma-joined key=value string, for example
                    // "ResponseCode=027,IsoCode=01,CardType=V".
                    cardAuthResponse.HashCode = "ResponseCode=" + monerisReceipt.GetResponseCode();
                    cardAuthResponse.HashCode = cardAuthResponse.HashCode + ",IsoCode=" + monerisReceipt.GetISO();
                    cardAuthResponse.HashCode = cardAuthResponse.HashCode + ",CardType=" + monerisReceipt.GetCardType();
                    ResponseCodes responseCodes = new ResponseCodes("APPROVED", "APPROVED", "APPROVED", "APPROVED", "APPROVED", "APPROVED", "APPROVED", "APPROVED", "APPROVED", "APPROVED", "APPROVED", "APPROVED");
                    cardAuthResponse.ResponseCodes = responseCodes;
                }
                else
                {
                    // Passing empty strings makes both enums Empty. When no receipt exists at all,
                    // the message falls back to the fixed text "DECLINE".
                    cardAuthResponse = new CardAuthResponse(MonerisGatewayResponse.AvsCodeToEnum(string.Empty), MonerisGatewayResponse.Cvv2CodeToEnum(string.Empty))
                    {
                        ResponseCode = "DECLINED",
                        Message = ( monerisReceipt == null ? "DECLINE" : monerisReceipt.GetMessage())
                    };
                    // Unlike the approved set, the first of the twelve values here is empty rather
                    // than DECLINED.
                    ResponseCodes responseCodes = new ResponseCodes(string.Empty, "DECLINED", "DECLINED", "DECLINED", "DECLINED", "DECLINED", "DECLINED", "DECLINED", "DECLINED", "DECLINED", "DECLINED", "DECLINED");
                    cardAuthResponse.ResponseCodes = responseCodes;
                }
            }
            else
            {
                // DataSet.ReadXml infers tables and columns from the XML itself. Only the first
                // row of the first table is read, and each named column must exist, or the DataRow
                // indexer throws.
                StringReader ApoResponseXML = new StringReader(HttpContext.Current.Session["PINPADRESPONSE"].ToString());
                DataSet ApoResponse = new DataSet();
                ApoResponse.ReadXml(ApoResponseXML);
                // With no tables, cardAuthResponse stays null and null is returned, but the
                // session entry is still removed.
                if (ApoResponse.Tables.Count > 0)
                {
                    // A null argument matches no case label, so the AVS result becomes S and the
                    // CVV result becomes E, not Empty as on the receipt decline path.
                    cardAuthResponse = new CardAuthResponse(MonerisGatewayResponse.AvsCodeToEnum(null), MonerisGatewayResponse.Cvv2CodeToEnum(null));
                    cardAuthResponse.OrderID = ApoResponse.Tables[0].Rows[0]["OrderID"].ToString();
                    cardAuthResponse.ReferenceID = ApoResponse.Tables[0].Rows[0]["RefNum"].ToString();
                    cardAuthResponse.AuthorizationCode = ApoResponse.Tables[0].Rows[0]["AuthCode"].ToString();
                    cardAuthResponse.BankApprovalCode = ApoResponse.Tables[0].Rows[0]["ReceiptId"].ToString();
                    // TransactionNo fills three fields (CCTokenNo, TransactionId,
                    // TransactionNumber), and ReceiptId fills both BankApprovalCode and ReceiptID.
                    cardAuthResponse.CCTokenNo = ApoResponse.Tables[0].Rows[0]["TransactionNo"].ToString();
                    cardAuthResponse.Last4Digit = ApoResponse.Tables[0].Rows[0]["Pan"].ToString();
                    cardAuthResponse.TotalAmount = ApoResponse.Tables[0].Rows[0]["Amount"].ToString();
                    cardAuthResponse.MiscMessage = ApoResponse.Tables[0].Rows[0]["ErrorCode"].ToString();
                    cardAuthResponse.TransactionId = ApoResponse.Tables[0].Rows[0]["TransactionNo"].ToString();
                    cardAuthResponse.ReceiptID = ApoResponse.Tables[0].Rows[0]["ReceiptId"].ToString();
                    cardAuthResponse.TransactionNumber = ApoResponse.Tables[0].Rows[0]["TransactionNo"].ToString();
                    // Seventeen pin-pad fields are appended in a fixed order. Some keys differ
                    // from their columns: IsoCode comes from IsoValue, AccountType from Account
                    // and Terminal from TerminalID.
                    cardAuthResponse.HashCode = "Lang=" + ApoResponse.Tables[0].Rows[0]["Language"].ToString();
                    cardAuthResponse.HashCode = cardAuthResponse.HashCode + ",TransactionType=" + ApoResponse.Tables[0].Rows[0]["TransactionType"].ToString();
                    cardAuthResponse.HashCode = cardAuthResponse.HashCode + ",IsoCode=" + ApoResponse.Tables[0].Rows[0]["IsoValue"].ToString();
                    cardAuthResponse.HashCode = cardAuthResponse.HashCode + ",ResponseCode=" + ApoResponse.Tables[0].Rows[0]["ResponseCode"].ToString();
                    cardAuthResponse.HashCode = cardAuthResponse.HashCode + ",AccountType=" + ApoResponse.Tables[0].Rows[0]["Account"].ToString();
                    cardAuthResponse.HashCode = cardAuthResponse.HashCode + ",CardPlan=" + ApoResponse.Tables[0].Rows[0]["CardPlan"].ToString();
                    cardAuthResponse.HashCode = cardAuthResponse.HashCode + ",CardType=" + ApoResponse.Tables[0].Rows[0]["CardType"].ToString();
                    cardAuthResponse.HashCode = cardAuthResponse.HashCode + ",Aid=" + ApoResponse.Tables[0].Rows[0]["Aid"].ToString();
                    cardAuthResponse.HashCode = cardAuthResponse.HashCode + ",AppPreferredName=" + ApoResponse.Tables[0].Rows[0]["AppPreferredName"].ToString();
                    cardAuthResponse.HashCode = cardAuthResponse.HashCode + ",AppLabel=" + ApoResponse.Tables[0].Rows[0]["AppLabel"].ToString();
                    cardAuthResponse.HashCode = cardAuthResponse.HashCode + ",ARQC=" + ApoResponse.Tables[0].Rows[0]["ARQC"].ToString();
                    cardAuthResponse.HashCode = cardAuthResponse.HashCode + ",TCACC=" + ApoResponse.Tables[0].Rows[0]["TCACC"].ToString();
                    cardAuthResponse.HashCode = cardAuthResponse.HashCode + ",TvrARQC=" + ApoResponse.Tables[0].Rows[0]["TvrARQC"].ToString();
                    cardAuthResponse.HashCode = cardAuthResponse.HashCode + ",TvrTCACC=" + ApoResponse.Tables[0].Rows[0]["TvrTCACC"].ToString();
                    cardAuthResponse.HashCode = cardAuthResponse.HashCode + ",Terminal=" + ApoResponse.Tables[0].Rows[0]["TerminalID"].ToString();
                    cardAuthResponse.HashCode = cardAuthResponse.HashCode + ",PanEntry=" + ApoResponse.Tables[0].Rows[0]["PanEntry"].ToString();
                    cardAuthResponse.HashCode = cardAuthResponse.HashCode + ",CvmIndicator=" + ApoResponse.Tables[0].Rows[0]["CvmIndicator"].ToString();
                    // The IsNullOrEmpty check stops Convert.ToInt64 from running on an empty code,
                    // which is declined instead. For example, "49" is approved and "" is declined.
                    if (!string.IsNullOrEmpty(ApoResponse.Tables[0].Rows[0]["ResponseCode"].ToString()) && Convert.ToInt64(ApoResponse.Tables[0].Rows[0]["ResponseCode"].ToString()) < 50L)
                    {
                        cardAuthResponse.ResponseCode = "APPROVED";
                        cardAuthResponse.Message = "APPROVED";
                        ResponseCodes responseCodes = new ResponseCodes("APPROVED", "APPROVED", "APPROVED", "APPROVED", "APPROVED", "APPROVED", "APPROVED", "APPROVED", "APPROVED", "APPROVED", "APPROVED", "APPROVED");
                        cardAuthResponse.ResponseCodes = responseCodes;
                    }
                    else
                    {
                        cardAuthResponse.ResponseCode = "DECLINED";
                        // The Message column is preferred, and ErrorCode is used when Message is
                        // empty.
                        cardAuthResponse.Message = !(ApoResponse.Tables[0].Rows[0]["Message"].ToString() == string.Empty) ? ApoResponse.Tables[0].Rows[0]["Message"].ToString() : ApoResponse.Tables[0].Rows[0]["ErrorCode"].ToString();
                        ResponseCodes responseCodes = new ResponseCodes(string.Empty, "DECLINED", "DECLINED", "DECLINED", "DECLINED", "DECLINED", "DECLINED", "DECLINED", "DECLINED", "DECLINED", "DECLINED", "DECLINED");
                        cardAuthResponse.ResponseCodes = responseCodes;
                    }
                }
                // Removing the key sends the next call in the session to the receipt path unless a
                // new reply is stored. Code that throws earlier in this branch leaves the key in
                // place.
                HttpContext.Current.Session.Remove("PINPADRESPONSE");
            }
            return cardAuthResponse;
        }

        /// <summary>
        /// Maps a one-letter CVV code to its enum. "" gives Empty, while null and unlisted letters
        /// give E; for example, "X" gives E.
        /// </summary>
        private static Cvv2ResultCode Cvv2CodeToEnum(string code)
        {
            switch (code)
            {
                case "E":
                    return Cvv2ResultCode.E;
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
                case "":
                    return Cvv2ResultCode.Empty;
                default:
                    return Cvv2ResultCode.E;
            }
        }

        /// <summary>
        /// Maps a one-letter AVS code to its enum. "" gives Empty, while null and unlisted letters
        /// give S; for example, "B" gives S.
        /// </summary>
        private static AvsResultCode AvsCodeToEnum(string code)
        {
            switch (code)
            {
                case "A":
                    return AvsResultCode.A;
                case "E":
                    return AvsResultCode.E;
                case "N":
                    return AvsResultCode.N;
                case "R":
                    return AvsResultCode.R;
                case "S":
                    return AvsResultCode.S;
                case "U":
                    return AvsResultCode.U;
                case "W":
                    return AvsResultCode.W;
                case "X":
                    return AvsResultCode.X;
                case "Y":
                    return AvsResultCode.Y;
                case "Z":
                    return AvsResultCode.Z;
                case "":
                    return AvsResultCode.Empty;
                default:
                    return AvsResultCode.S;
            }
        }
 
        /// <summary>
        /// Parses XML text into the interface_driver object tree, creating a new XmlSerializer on
        /// each call. Malformed XML makes Deserialize throw InvalidOperationException.
        /// </summary>
        private static interface_driver Deserialize(string PPayResponseXML)
        {
            StringReader XMLstream = new StringReader(PPayResponseXML);
            XmlSerializer serializer = new XmlSerializer(typeof(interface_driver));
            return serializer.Deserialize(XMLstream) as interface_driver;
        }
    }
}
