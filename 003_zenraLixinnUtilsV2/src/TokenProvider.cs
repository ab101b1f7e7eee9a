using System;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using zenraLix.PaymentProcessing;

namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Card tokens. A card number is exchanged for the gateway's token, which is stored against
	/// the folio, item or account it pays for; a stored token is exchanged back for the number.
	/// The work runs on the caller's command (and so in its transaction), whose text and
	/// parameters are replaced. The gateway and its merchant login are the client's token provider
	/// for the property.
	/// </summary>
	public static class TokenProvider
	{
		/// <summary>
		/// The client whose token provider is used.
		/// </summary>
		public static int ClientID = innConstants.DefaultIDMinusOne;

		/// <summary>
		/// Gets the token for the card and stores it, with the card's last four digits, against
		/// the reference. Returns the token.
		/// </summary>
		public static string GetCCToken(PaymentInfo paymentInfo, int propertyID, int referenceID, int referenceTypeID, int gatewayTransactionType, SqlCommand command)
		{
			CardAuthRequestInfo request = new CardAuthRequestInfo();
			request.CardNumber = paymentInfo.CreditCardNo;
			request.NameonCard = paymentInfo.NameOnCard;
			request.Address1 = paymentInfo.Address1;
			request.Address2 = paymentInfo.Address2;
			request.City = paymentInfo.City;
			request.State = paymentInfo.State;
			request.PostalCode = paymentInfo.PostalCode;
			request.IsKeyedIn = paymentInfo.IsKeyedIn;
			string expiry = Regex.Replace(paymentInfo.ExpDate ?? string.Empty, @"\D", string.Empty);
			if (expiry.Length >= 4)
			{
				request.ExpirationMonth = expiry.Substring(0, 2);
				request.ExpirationYear = expiry.Substring(expiry.Length - 2);
			}
			CardAuthResponse response = GetGateway(propertyID, command).GetTokenNumber(request);
			if (response == null || string.IsNullOrEmpty(response.CCTokenNo))
				throw new ApplicationException("The card could not be tokenized: " + (response == null ? string.Empty : response.Message));

			string last4 = paymentInfo.CreditCardNo.Length >= 4 ? paymentInfo.CreditCardNo.Substring(paymentInfo.CreditCardNo.Length - 4) : paymentInfo.CCLast4Digits;
			SqlParameter[] arParms = new SqlParameter[5];
			arParms[0] = new SqlParameter("@referenceID", SqlDbType.Int);
			arParms[0].Value = referenceID;
			arParms[1] = new SqlParameter("@referenceTypeID", SqlDbType.Int);
			arParms[1].Value = referenceTypeID;
			arParms[2] = new SqlParameter("@gatewayTransactionType", SqlDbType.Int);
			arParms[2].Value = gatewayTransactionType;
			arParms[3] = new SqlParameter("@ccTokenNo", SqlDbType.NVarChar);
			arParms[3].Value = response.CCTokenNo;
			arParms[4] = new SqlParameter("@ccLast4digits", SqlDbType.NVarChar);
			arParms[4].Value = last4;
			Run(command, "save_CCToken", arParms).ExecuteNonQuery();
			return response.CCTokenNo;
		}

		public static string GetCCToken(PaymentInfo paymentInfo, int propertyID, int referenceID, innConstants.PaymentProcessingSource source,
			innConstants.PaymentProcessingSystemLink systemLink, SqlCommand command)
		{
			return GetCCToken(paymentInfo, propertyID, referenceID, (int)systemLink, (int)source, command);
		}

		/// <summary>
		/// Gets the card number a stored token stands for.
		/// </summary>
		public static string GetCCToken(string ccToken, string ccLast4Digits, int propertyID, int referenceID, int referenceTypeID, int gatewayTransactionType, SqlCommand command)
		{
			CardAuthRequestInfo request = new CardAuthRequestInfo();
			request.TokenNumber = ccToken;
			request.Last4Digit = ccLast4Digits;
			CardAuthResponse response = GetGateway(propertyID, command).GetCreditCardNumber(request);
			if (response == null || string.IsNullOrEmpty(response.CCNumber))
				throw new ApplicationException("The card of the token could not be retrieved: " + (response == null ? string.Empty : response.Message));
			return response.CCNumber;
		}

		/// <summary>
		/// The client's token provider for the property (or for every property when propertyID is
		/// -1): the gateway name and merchant login of its first row.
		/// </summary>
		internal static IPaymentGateway GetGateway(int propertyID, SqlCommand command)
		{
			SqlParameter[] arParms = new SqlParameter[2];
			arParms[0] = new SqlParameter("@clientID", SqlDbType.Int);
			arParms[0].Value = ClientID;
			arParms[1] = new SqlParameter("@propertyID", SqlDbType.Int);
			arParms[1].Value = propertyID;
			DataTable dt = new DataTable();
			using (SqlDataAdapter adapter = new SqlDataAdapter(Run(command, "get_tokenProvider_gateway", arParms)))
				adapter.Fill(dt);
			if (dt.Rows.Count == 0)
				throw new ApplicationException("The client has no token provider.");
			DataRow row = dt.Rows[0];
			GatewayConfiguration config = new GatewayConfiguration(Convert.ToString(row["merchantAccountNumber"]), Convert.ToString(row["gatewayAPILoginID"]),
				Convert.ToString(row["gatewayAPIPassword"]), Convert.ToString(row["gatewayTransactionKey"]), Convert.ToInt32(row["testMode"]) == (int)innConstants.TESTMODE.True);
			IPaymentGateway gateway = PaymentGatewayManager.GetPaymentGateway(Convert.ToString(row["gatewayName"]), config);
			if (gateway == null)
				throw new ApplicationException("Unknown gateway " + row["gatewayName"]);
			return gateway;
		}

		private static SqlCommand Run(SqlCommand command, string procedure, SqlParameter[] arParms)
		{
			command.CommandText = procedure;
			command.CommandType = CommandType.StoredProcedure;
			command.Parameters.Clear();
			command.Parameters.AddRange(arParms);
			if (command.Connection.State != ConnectionState.Open)
				command.Connection.Open();
			return command;
		}
	}
}
