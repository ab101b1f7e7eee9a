/*
 * Converts a Paygateway CreditCardResponse into the library's CardAuthResponse. The gateway's AVS
 * and CVV answers are first mapped to AvsResultCode and Cvv2ResultCode values, and the gateway's
 * other fields are then copied across. A fixed ResponseCodes table is attached so callers can
 * compare the returned ResponseCode string against named codes. The two mapping helpers are
 * private and are used only while building the response.
 */
using System;
using System.Linq;
using Paygateway;

namespace zenraLix.PaymentProcessing.PPI
{
    /// <summary>
    /// Holds static members only and is internal to the assembly.
    /// </summary>
    internal class PPIGatewayResponse
    {
        /// <summary>
        /// This Function will accept the ResponseObject from the Gateway based on the number of calls made internally 
        /// 
        /// </summary>
        /// <returns></returns>
        public static CardAuthResponse CreateCardAuthResponse(CreditCardResponse ccResponse)
        {
            // The AVS and CVV codes are read twice: once to build the typed result enums, and once
            // to keep the raw strings. HashCode is the response object's own GetHashCode, so it is
            // not a value sent by the gateway.
            CardAuthResponse objCardAuthResponse = new CardAuthResponse(AvsCodeToEnum(ccResponse.getAvsCode()), Cvv2CodeToEnum(ccResponse.getCreditCardVerificationResponse()))
            {
                AuthorisedAmount = ccResponse.getAuthorizedAmount(),
                AVSCode = ccResponse.getAvsCode(),
                BankApprovalCode = ccResponse.getBankApprovalCode(),
                BankTransactionId = ccResponse.getBankTransactionId(),
                BatchId = ccResponse.getBatchId(),
                CapturedAmount = ccResponse.getCapturedAmount(),
                CapturedReferenceId = ccResponse.getCaptureReferenceId(),
                HashCode = ccResponse.GetHashCode().ToString(),
                CreditCardVerificationResponse = ccResponse.getCreditCardVerificationResponse(),
                CreditedAmount = ccResponse.getCreditedAmount(),
                ISOCode = ccResponse.getIsoCode(),
                OrderID = ccResponse.getOrderId(),
                OriginalAuthorizedAmount = ccResponse.getOriginalAuthorizedAmount(),
                ReferenceID = ccResponse.getReferenceId(),
                RetryRecommended = ccResponse.getRetryRecommended().ToString(),
                SecondaryResponseCode = ccResponse.getSecondaryResponseCode().ToString(),
                State = ccResponse.getState(),
                TimeStamp = ccResponse.getTimeStamp().ToString(),
                TimestampCreated = ccResponse.getTimeStampCreated(),
                ResponseCode = ccResponse.getResponseCode().ToString(),
                RawGatewayResponse = ccResponse.getCreditCardVerificationResponse(),
                Message = ccResponse.getResponseCodeText()
               
            };
           
           // The strings map, in order, to SUCCESSFUL_TRANSACTION "1", INVALID_REQUEST_FIELD "9",
           // ILLEGAL_TRANSACTION_REQUEST "4" and so on through PAYMENT_ENGINE_ERROR "102".
           // INVALID_REQUEST_FIELD and INVALID_RESPONSE_FIELD both hold "9", so a ResponseCode of
           // "9" equals both.
           ResponseCodes onjResponseCodes = new ResponseCodes(1.ToString(), 9.ToString(),
                                                              4.ToString(), 5.ToString(),
                                                              6.ToString(), 7.ToString(),
                                                              8.ToString(), 9.ToString(),
                                                              10.ToString(), 100.ToString(),
                                                              101.ToString(), 102.ToString());
            objCardAuthResponse.ResponseCodes = onjResponseCodes;
            return objCardAuthResponse;
        }


        /// <summary>
        /// Converts to the appropirate AVSResultCode based on the responseCode from PPI
        /// </summary>
        /// <param name="avsVal"></param>
        /// <returns></returns>
        private static AvsResultCode AvsCodeToEnum(string avsVal)
        {
            // An empty string is turned into "0", which maps to AvsResultCode.Empty below. A null
            // is not caught here, so ToUpper throws NullReferenceException.
            if (avsVal == string.Empty)
            {
                avsVal = "0";
            }
            // Numeric and letter codes share cases, and letters are upper-cased first. For
            // example, "x" becomes "X" and maps to AvsResultCode.X, and "5" maps to
            // AvsResultCode.N.
            switch (avsVal.ToUpper())
            {
                case "1":
                case "5":
                case "N":
                    return AvsResultCode.N;
                case "2":
                case "X":
                    return AvsResultCode.X;
                case "3":
                case "Y":
                    return AvsResultCode.Y;
                case "4":
                case "A":
                    return AvsResultCode.A;
                case "6":
                case "Z":
                    return AvsResultCode.Z;
                case "7":
                case "U":
                    return AvsResultCode.U;
                case "8":
                case "R":
                    return AvsResultCode.R;
                case "9":
                case "10":
                case "11":
                case "S":
                    return AvsResultCode.S;
                case "12":
                case "E":
                    return AvsResultCode.E;
                case "0":
                    return AvsResultCode.Empty;
                // Any other value, such as "13" or "Q", is treated as AvsResultCode.E.
                default:
                    return AvsResultCode.E;
            }
        }


        /// <summary>
        /// Converts to the appropriate CVC2ResultCode based on the responseCode from PPI
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        private static Cvv2ResultCode Cvv2CodeToEnum(string code)
        {
            // Only the digit strings and "" match; there is no upper-casing. A letter such as "M",
            // a digit such as "6", and null (which matches no case) all reach the default and give
            // Cvv2ResultCode.E.
            switch (code)
            {
                case "1":
                    return Cvv2ResultCode.M;
                case "2":
                    return Cvv2ResultCode.N;
                case "3":
                    return Cvv2ResultCode.P;
                case "4":
                    return Cvv2ResultCode.S;
                case "5":
                    return Cvv2ResultCode.U;
                case "7":
                    return Cvv2ResultCode.X;
                case "":
                    return Cvv2ResultCode.Empty;
                default:
                    return Cvv2ResultCode.E;
            }
        }
    }
}
