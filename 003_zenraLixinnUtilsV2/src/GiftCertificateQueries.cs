/*
 * Wraps stored-procedure calls for gift certificates, user lists and ledger accounts. Each call
 * runs through SqlHelper on the SqlConnection passed to the constructor and held in the inherited
 * ConnInnUtils. Every method builds its parameter array, runs one procedure and returns a scalar,
 * DataSet or DataTable, keeping no state beyond that connection. GetSoldGC sends empty-string
 * filters as DBNull, and GetLedgerAccountCategoriesBasedonTypeID merges two result tables into
 * one.
 */
using System;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;

namespace zenraLix.innUtilsV2 {

	public class GiftCertificateQueries : innUtilBase {
		/// <summary>
		/// Every query method uses this connection, so it must be set before any call.
		/// </summary>
		public GiftCertificateQueries(SqlConnection connInnUtils) {
			ConnInnUtils = connInnUtils;
		}

		/// <summary>
		/// Returns the procedure's scalar plus DEFAULTIDONE, except that a scalar equal to
		/// DEFAULTIDZERO maps straight to DEFAULTIDONE rather than being incremented.
		/// </summary>
		public int getNewGiftCertificateNumberforClient(int pClientId) {
			SqlParameter[] _arParms = new SqlParameter[innConstants.DEFAULTIDONE];
			_arParms[0] = new SqlParameter("@ClientID", SqlDbType.Int);
			_arParms[0].Value = pClientId;
			// Convert.ToInt32 turns a null scalar, such as when the procedure returns no row, into
			// 0, which then takes the DEFAULTIDZERO branch if that constant is zero.
			int _giftCertificateNum = Convert.ToInt32(SqlHelper.ExecuteScalar(ConnInnUtils, CommandType.StoredProcedure,
																				"get_NewGiftCertificateNo", _arParms));
			if (_giftCertificateNum == innConstants.DEFAULTIDZERO)
				_giftCertificateNum = innConstants.DEFAULTIDONE;
			else
				_giftCertificateNum = _giftCertificateNum + innConstants.DEFAULTIDONE;
			return _giftCertificateNum;
		}

		public DataSet fillUsers(int pClientID) {
			DataSet _dsUserAccess = new DataSet();
			SqlParameter[] _arParms = new SqlParameter[innConstants.DEFAULTIDONE];
			_arParms[0] = new SqlParameter("@ClientID", SqlDbType.Int);
			_arParms[0].Value = pClientID;
			_dsUserAccess = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_user_list", _arParms);
			return _dsUserAccess;
		}

		/// <summary>
		/// The procedure's scalar is returned unchanged as an int; what its values mean is decided
		/// entirely by the procedure.
		/// </summary>
		public int checkGiftCertificateNumber(int pGiftcertificateNo, int pClientID) {
			SqlParameter[] _arParms = new SqlParameter[2];
			_arParms[0] = new SqlParameter("@giftCertificateNo", SqlDbType.Int);
			_arParms[0].Value = pGiftcertificateNo;
			_arParms[1] = new SqlParameter("@clientID", SqlDbType.Int);
			_arParms[1].Value = pClientID;
			int _isExists = Convert.ToInt32(SqlHelper.ExecuteScalar(ConnInnUtils, CommandType.StoredProcedure,
																	"check_giftCertificateNumber", _arParms));
			return _isExists;
		}

		public DataTable GetGiftCertificateDetails(int pItemID) {
			SqlParameter[] _arParms = new SqlParameter[1];
			_arParms[0] = new SqlParameter("@itemID", SqlDbType.Int);
			_arParms[0].Value = pItemID;
			// Only the first table of the result set is returned; any further tables are
			// discarded.
			DataTable dtItems = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_CertificateDetailsBasedonItemID", _arParms).Tables[0];
			return dtItems;
		}
		public DataSet GetSoldGC(int pPropertyID, string pGCNo, string pIssuedBy, string pExprDate, string pIssuedDate) {
			SqlParameter[] arParms = new SqlParameter[6];
            arParms[0] = new SqlParameter("@propertyID", pPropertyID);
            // Only an exact empty string becomes DBNull, so the procedure gets SQL NULL for that
            // filter; any other string is passed as given.
            arParms[1] = (pGCNo == string.Empty ? new SqlParameter("@gCNo", System.DBNull.Value) : new SqlParameter("@gCNo", pGCNo));
            arParms[2] = (pExprDate == string.Empty ? new SqlParameter("@gCExpireDate", System.DBNull.Value) : new SqlParameter("@gCExpireDate", pExprDate));
            arParms[3] = (pIssuedDate == string.Empty ? new SqlParameter("@gCIssuedDate", System.DBNull.Value) : new SqlParameter("@gCIssuedDate", pIssuedDate));
            arParms[4] = (pIssuedBy == string.Empty ? new SqlParameter("@issuedBy", System.DBNull.Value) : new SqlParameter("@issuedBy", pIssuedBy));
			// ClientID from SessionData is sent only when pPropertyID is -1. For example,
			// pPropertyID 5 sends @ClientID as NULL, while -1 sends the session's client.
			arParms[5] = (pPropertyID!=-1 ? new SqlParameter("@ClientID", System.DBNull.Value) : new SqlParameter("@ClientID", SessionData.ClientID));
			return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_GiftCertificateListByResv", arParms);
		}
		public DataSet GetGCDetailById(int gcId) {
			SqlParameter[] arParms = new SqlParameter[1];
			arParms[0] = new SqlParameter("@gcID", gcId);
			return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_GCDetailById", arParms);
		}

		public DataTable GetLedgerAccountCategoriesBasedonTypeID(int pClientID, int pLedgerAccountTypeID, bool pStatus) {
			SqlParameter[] _arParms = new SqlParameter[3];
			_arParms[0] = new SqlParameter("@clientId", SqlDbType.Int);
			_arParms[0].Value = pClientID;
			_arParms[1] = new SqlParameter("@accType", SqlDbType.Int);
			_arParms[1].Value = pLedgerAccountTypeID;
			_arParms[2] = new SqlParameter("@status", SqlDbType.Bit);
			_arParms[2].Value = pStatus;

			// The procedure must return at least two tables, because both Tables[0] and Tables[1]
			// are read below.
			DataSet _dsresult = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_ledgerAccounts", _arParms);
			DataTable _dtResults = new DataTable();

			// The output always has exactly these two columns, whatever other columns the
			// procedure returns.
			_dtResults.Columns.Add("ledgerAccountID", System.Type.GetType("System.Int32"));
			_dtResults.Columns.Add("ledgerAccountName", System.Type.GetType("System.String"));

			foreach (DataRow dr in _dsresult.Tables[0].Rows) {
				DataRow _newDR = _dtResults.NewRow();
				// The ID goes through ToString before Convert.ToInt32, so it is parsed from its
				// text form whatever its column type.
				_newDR["ledgerAccountID"] = Convert.ToInt32(dr["ledgerAccountID"].ToString());
				_newDR["ledgerAccountName"] = Convert.ToString(dr["ledgerAccountName"]);
				_dtResults.Rows.Add(_newDR);
			}

			// Rows from the second table are appended after the first, and duplicate IDs across
			// the two are kept.
			foreach (DataRow dr in _dsresult.Tables[1].Rows) {
				DataRow _newDR = _dtResults.NewRow();
				_newDR["ledgerAccountID"] = Convert.ToInt32(dr["ledgerAccountID"].ToString());
				_newDR["ledgerAccountName"] = Convert.ToString(dr["ledgerAccountName"]);
				_dtResults.Rows.Add(_newDR);
			}
			return _dtResults;
		}
	}
}
