using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// The card transactions recorded against folios: authorizations and payments sent through
	/// a gateway, each keyed by the folio item it belongs to.
	/// </summary>
	public class PaymentGateways
	{
		private SqlConnection connInnUtils;

		public PaymentGateways(SqlConnection pConnInnUtils)
		{
			connInnUtils = pConnInnUtils;
		}

		/// <summary>
		/// The folio's card authorizations (column ItemId: the folio item), narrowed to one item
		/// and to one innConstants.GateWayAuthorizationType when those are given.
		/// </summary>
		public DataTable getAuthList(int folioID, string itemID = null, int authType = -1)
		{
			SqlParameter[] arParms = new SqlParameter[3];
			arParms[0] = new SqlParameter("@folioID", SqlDbType.Int);
			arParms[0].Value = folioID;
			arParms[1] = new SqlParameter("@itemID", SqlDbType.NVarChar);
			arParms[1].Value = (object)itemID ?? DBNull.Value;
			arParms[2] = new SqlParameter("@authType", SqlDbType.Int);
			arParms[2].Value = authType == innConstants.DefaultIDMinusOne ? (object)DBNull.Value : authType;
			return SqlHelper.ExecuteDataset(connInnUtils, CommandType.StoredProcedure, "get_PaymentGateway_AuthList", arParms).Tables[0];
		}

		/// <summary>
		/// Records a card transaction of a folio item on the caller's command and returns its ID
		/// (a new one when ccTransactionID is -1).
		/// </summary>
		public int savePaymentTrans(int ccTransactionID, int folioID, Guid itemID, string ccTokenNo, string ccLast4digits, string expDate,
			string nameOnCard, double amount, string chargeAdvice, int authType, DateTime transactionDate, string authCode, string setup,
			string gatewayTransactionID, int gatewayID, bool overRideFlag, string address1, string address2, string city, string state,
			string postalCode, bool batched, int batchedStatusID, string batchNo, int? reservationID, int transactionStatusID,
			string authorizationCode, string resultMessage, SqlCommand command)
		{
			object[] values = { folioID, itemID, ccTokenNo, ccLast4digits, expDate, nameOnCard, amount, chargeAdvice, authType, transactionDate,
				authCode, setup, gatewayTransactionID, gatewayID, overRideFlag, address1, address2, city, state, postalCode, batched,
				batchedStatusID, batchNo, reservationID, transactionStatusID, authorizationCode, resultMessage };
			string[] names = { "@folioID", "@itemID", "@ccTokenNo", "@ccLast4digits", "@expDate", "@nameOnCard", "@amount", "@chargeAdvice",
				"@authType", "@transactionDate", "@authCode", "@setup", "@gatewayTransactionID", "@gatewayID", "@overRideFlag", "@address1",
				"@address2", "@city", "@state", "@postalCode", "@batched", "@batchedStatusID", "@batchNo", "@reservationID",
				"@transactionStatusID", "@authorizationCode", "@resultMessage" };
			SqlParameter[] arParms = new SqlParameter[values.Length + 1];
			for (int i = 0; i < values.Length; i++)
				arParms[i] = new SqlParameter(names[i], values[i] ?? DBNull.Value);
			arParms[values.Length] = new SqlParameter("@ccTransactionID", SqlDbType.Int);
			arParms[values.Length].Direction = ParameterDirection.InputOutput;
			arParms[values.Length].Value = ccTransactionID;
			if (command.Transaction != null)
				SqlHelper.ExecuteNonQuery(command.Transaction, CommandType.StoredProcedure, "save_PaymentGateway_Trans", arParms);
			else
				SqlHelper.ExecuteNonQuery(command.Connection, CommandType.StoredProcedure, "save_PaymentGateway_Trans", arParms);
			return Convert.ToInt32(arParms[values.Length].Value);
		}
	}
}
