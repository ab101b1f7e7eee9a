using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using zenraLix.PaymentProcessing;

namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Card payments of one reservation or account (identity, of the given folio entity type):
	/// cancelling a folio's card authorizations at the gateway.
	/// </summary>
	public class Payment
	{
		private int identity;
		private int folioEntityType;
		private SqlConnection connInnUtils;

		public Payment(int pIdentity, int pFolioEntityType, SqlConnection pConnInnUtils)
		{
			identity = pIdentity;
			folioEntityType = pFolioEntityType;
			connInnUtils = pConnInnUtils;
		}

		/// <summary>
		/// Voids the folio item's authorization at the property's gateway and records it as
		/// cancelled. A gateway that does not approve the void leaves the authorization standing
		/// and throws.
		/// </summary>
		public void CancelAuthorizeTransaction(FolioClass folio, Guid itemID, int propertyID, string dateEffective)
		{
			DataTable auths = new PaymentGateways(connInnUtils).getAuthList(folio.FolioID, itemID.ToString(), (int)innConstants.GateWayAuthorizationType.AuthorizationOnly);
			if (auths.Rows.Count == 0)
				return;
			CancelAuthorizeTransaction(TokenProvider.GetGateway(propertyID, connInnUtils.CreateCommand()), auths.Rows[0]);

			SqlParameter[] arParms = new SqlParameter[5];
			arParms[0] = new SqlParameter("@itemID", SqlDbType.UniqueIdentifier);
			arParms[0].Value = itemID;
			arParms[1] = new SqlParameter("@transactionStatusID", SqlDbType.Int);
			arParms[1].Value = (int)innConstants.paymentTransactionStatus.Cancel;
			arParms[2] = new SqlParameter("@referenceID", SqlDbType.Int);
			arParms[2].Value = identity;
			arParms[3] = new SqlParameter("@folioEntityType", SqlDbType.Int);
			arParms[3].Value = folioEntityType;
			arParms[4] = new SqlParameter("@dateEffective", SqlDbType.NVarChar);
			arParms[4].Value = dateEffective;
			SqlHelper.ExecuteNonQuery(connInnUtils, CommandType.StoredProcedure, "update_PaymentGateway_AuthStatus", arParms);
		}

		/// <summary>
		/// Sends the gateway the void of an authorization (a row of PaymentGateways.getAuthList),
		/// which names the authorization's gateway transaction. A gateway that does not approve the
		/// void throws.
		/// </summary>
		public static CardAuthResponse CancelAuthorizeTransaction(IPaymentGateway gateway, DataRow auth)
		{
			CardAuthRequestInfo request = new CardAuthRequestInfo();
			request.ChargeType = "VOID";
			request.TransactionName = "AUTH";
			request.ReferenceID = Convert.ToString(auth["gatewayTransactionID"]);
			request.TransactionNumber = request.ReferenceID;
			request.TokenNumber = Convert.ToString(auth["ccTokenNo"]);
			request.Last4Digit = Convert.ToString(auth["ccLast4digits"]);
			request.Amount = Convert.ToDouble(auth["amount"]);
			CardAuthResponse response = gateway.AuthorizeCard(request);
			if (response == null || response.ResponseCode != response.ResponseCodes.SUCCESSFUL_TRANSACTION)
				throw new ApplicationException("The authorization was not voided: " + (response == null ? string.Empty : response.Message));
			return response;
		}
	}
}
