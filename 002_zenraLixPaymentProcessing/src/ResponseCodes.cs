/*
 * Holds a set of named response-code strings that callers compare against a response's code. Each
 * gateway response builder fills in its own values, so the same name may carry different strings
 * for different gateways.
 */
using System;

namespace zenraLix.PaymentProcessing {
	/// <summary>
	/// The fields are public and can be changed after construction, so a shared instance can be
	/// changed by any holder.
	/// </summary>
	[Serializable]
	public class ResponseCodes {
		public string SUCCESSFUL_TRANSACTION;
		public string INVALID_REQUEST_FIELD;
		public string ILLEGAL_TRANSACTION_REQUEST;
		public string TRANSACTION_SERVER_ERROR;
		public string TRANSACTION_NOT_POSSIBLE;
		public string INVALID_VERSION;
		public string MISSING_REQUIRED_RESPONSE_FIELD;
		public string INVALID_RESPONSE_FIELD;
		public string TRANSACTION_CLIENT_ERROR;
		public string CREDIT_CARD_DECLINED;
		public string ACQUIRER_GATEWAY_ERROR;
		public string PAYMENT_ENGINE_ERROR;

		/// <summary>
		/// The parameterless constructor leaves all twelve fields null.
		/// </summary>
		public ResponseCodes() { }
		/// <summary>
		/// Values are assigned strictly by position in the parameter order shown. Swapping two
		/// arguments silently swaps their meanings, since every parameter is a string.
		/// </summary>
		public ResponseCodes(string sUCCESSFUL_TRANSACTION, string iNVALID_REQUEST_FIELD, string iLLEGAL_TRANSACTION_REQUEST, 
					  string tRANSACTION_SERVER_ERROR, string tRANSACTION_NOT_POSSIBLE, string iNVALID_VERSION, 
					  string mISSING_REQUIRED_RESPONSE_FIELD, string iNVALID_RESPONSE_FIELD, string tRANSACTION_CLIENT_ERROR, string cREDIT_CARD_DECLINED,
					  string aCQUIRER_GATEWAY_ERROR, string pAYMENT_ENGINE_ERROR) {
			this.SUCCESSFUL_TRANSACTION			  = sUCCESSFUL_TRANSACTION;
			this.INVALID_REQUEST_FIELD			  = iNVALID_REQUEST_FIELD;
			this.ILLEGAL_TRANSACTION_REQUEST	  = iLLEGAL_TRANSACTION_REQUEST;
			this.TRANSACTION_SERVER_ERROR		  = tRANSACTION_SERVER_ERROR;
			this.TRANSACTION_NOT_POSSIBLE		  = tRANSACTION_NOT_POSSIBLE;
			this.INVALID_VERSION				  = iNVALID_VERSION;
			this.MISSING_REQUIRED_RESPONSE_FIELD  = mISSING_REQUIRED_RESPONSE_FIELD;
			this.INVALID_RESPONSE_FIELD			  = iNVALID_RESPONSE_FIELD;
			this.TRANSACTION_CLIENT_ERROR		  = tRANSACTION_CLIENT_ERROR;
			this.CREDIT_CARD_DECLINED			  = cREDIT_CARD_DECLINED;
			this.ACQUIRER_GATEWAY_ERROR			  = aCQUIRER_GATEWAY_ERROR;
			this.PAYMENT_ENGINE_ERROR			  = pAYMENT_ENGINE_ERROR;
		}
	}
}
