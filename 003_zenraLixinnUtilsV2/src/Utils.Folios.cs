using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// The helpers that hand folio objects about: they find a folio of a reservation or account by
	/// its ID, or load it into the object that keeps it.
	/// </summary>
	public partial class Utils
	{
		/// <summary>
		/// The payment methods with repeated rows left out, as when several accounts offer the same
		/// method.
		/// </summary>
		public static DataTable setDistinctValueToPayments(DataTable dtPayments)
		{
			string[] columnNames = new string[dtPayments.Columns.Count];
			for (int i = 0; i < columnNames.Length; i++)
			{
				columnNames[i] = dtPayments.Columns[i].ColumnName;
			}
			return dtPayments.DefaultView.ToTable(true, columnNames);
		}

		/// <summary>
		/// A reservation folio: the reservation's master folio or one of its sub-folios, else a
		/// reservation folio that the account keeps. Null when neither holds it.
		/// </summary>
		public static FolioClass GetResFolioObjectForFolioID(int folioID, Reservation curRes, Account curAcc, SqlConnection conn)
		{
			FolioClass folio = findFolio(folioID, curRes.ResMasterFolio);
			if (folio == null && curAcc != null)
			{
				folio = findFolio(folioID, curAcc.ResFolios);
			}
			return folio;
		}

		/// <summary>
		/// An account folio that the reservation or the account keeps. One that neither keeps yet is
		/// loaded with its account's folios into the reservation.
		/// </summary>
		public static FolioClass GetFolioObjectForFolioID(int folioID, Reservation curRes, Account curAcc, SqlConnection conn)
		{
			FolioClass folio = findFolio(folioID, curRes.AccntFolios);
			if (folio == null && curAcc != null)
			{
				folio = findFolio(folioID, curAcc.AccMasterFolio) ?? findFolio(folioID, curAcc.AccFolios);
			}
			if (folio == null)
			{
				DataRow drFolio = new FolioQueries(conn).getFolioDetails(folioID).Tables[0].Rows[0];
				int accountID = System.Convert.ToInt32(drFolio["accountID"]);
				SetAccountFolioToResObj(GetfolioIDForAssociatedAccount(accountID, conn), curRes, accountID, conn);
				folio = findFolio(folioID, curRes.AccntFolios);
			}
			return folio;
		}

		/// <summary>
		/// Loads the folios of the reservation that owns folioID into the account's reservation
		/// folios, keyed by the reservation ID.
		/// </summary>
		public static void setReservationFolioObject(int folioID, Account curAcc, SqlConnection conn)
		{
			DataRow drFolio = new FolioQueries(conn).getFolioDetails(folioID).Tables[0].Rows[0];
			int reservationID = System.Convert.ToInt32(drFolio["reservationID"]);
			FolioClass folio = new FolioClass(reservationID, 1, (int)innConstants.FolioStatus.NoChange, conn, innConstants.defaultReservationFolioName,
				innConstants.defaultReservationFolioDescription, 1, System.Convert.ToInt32(drFolio["propertyID"]), -1);
			if (curAcc.ResFolios == null)
			{
				curAcc.ResFolios = new FolioClasses();
				curAcc.ResFolios.HtFolioObjects = new Hashtable();
			}
			curAcc.ResFolios.setFolioObject(reservationID, folio);
		}

		/// <summary>
		/// Loads an account's folios into the reservation's account folios, keyed by the account's
		/// master folio ID.
		/// </summary>
		public static void SetAccountFolioToResObj(int folioID, Reservation curRes, int accountID, SqlConnection conn)
		{
			int accountType = System.Convert.ToInt32(new AccountQuries(conn).getAccountDetails(accountID).Tables[0].Rows[0]["accountType"]);
			FolioClass folio = new FolioClass(accountType, accountID, 2, (int)innConstants.FolioStatus.NoChange, conn, innConstants.defaultAccountFolioName,
				innConstants.defaultAccountFolioDescription, 2);
			if (curRes.AccntFolios.HtFolioObjects == null)
			{
				curRes.AccntFolios.HtFolioObjects = new Hashtable();
			}
			curRes.AccntFolios.setFolioObject(folioID, folio);
		}

		private static FolioClass findFolio(int folioID, FolioClass folio)
		{
			if (folio == null || folio.FolioID == folioID)
			{
				return folio;
			}
			return findFolio(folioID, folio.SubFolios);
		}

		private static FolioClass findFolio(int folioID, FolioClasses folios)
		{
			if (folios != null && folios.HtFolioObjects != null)
			{
				foreach (DictionaryEntry de in folios.HtFolioObjects)
				{
					FolioClass folio = findFolio(folioID, (FolioClass)de.Value);
					if (folio != null)
					{
						return folio;
					}
				}
			}
			return null;
		}
	}
}
