/*
 * Wraps gift certificate queries and a filter for sold certificates. Each data method builds a new
 * GiftCertificateQueries over the connection given to the constructor, returns its result and
 * overwrites the public objGiftCertificateQueries field. CheckFolioItemAddedToGridorNot joins
 * eight checks on one FolioItem with short-circuit &&, reading bounds from a Hashtable. The range
 * checks treat an empty bound as open and both bounds as inclusive, and the id checks accept any
 * value when given DefaultIDMinusOne.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

namespace zenraLix.innUtilsV2
{
	public class GiftCertificate : innUtilBase 
	{
		#region Private Variable Member
		private SqlConnection objSqlConnection;
		#endregion
		#region Initializions
		public GiftCertificate(SqlConnection connInnUtils)
		{
			// The same connection becomes both the private field that the query methods use and
			// the inherited ConnInnUtils.
			objSqlConnection = ConnInnUtils = connInnUtils;
		}
		/// <summary>
		/// Each query method replaces this instance, so it only holds the one from the latest call.
		/// </summary>
		public GiftCertificateQueries objGiftCertificateQueries;
		#endregion
		#region Gift Cert Methods
		public DataTable GetGCDetailById(int pGCID)
		{
			objGiftCertificateQueries = new GiftCertificateQueries(objSqlConnection);
			// Only the first table of the returned DataSet is used; a DataSet with no tables
			// throws here.
			return objGiftCertificateQueries.GetGCDetailById(pGCID).Tables[0];
		}

		/// <summary>
		/// This method returns Gift Certificate Number to the inncenter.
		/// </summary>
		/// <param name="pClientID">client identification number</param>
		/// <returns>retunrs Giftcertificate number</returns>
		public int getNewGiftCertificateNumber(int pClientID)
		{
			objGiftCertificateQueries = new GiftCertificateQueries(objSqlConnection);
			return objGiftCertificateQueries.getNewGiftCertificateNumberforClient(pClientID);
		}

		/// <summary>
		/// This method returns Users List
		/// </summary>
		/// <param name="pClientID">Client identification number</param>
		/// <returns>list of users</returns>
		public DataSet fillUserList(int pClientID)
		{
			objGiftCertificateQueries = new GiftCertificateQueries(objSqlConnection);
			return objGiftCertificateQueries.fillUsers(pClientID);
		}

		/// <summary>
		/// This method checks whether entered Gift Certificate Number is already assigned or not
		/// </summary>
		/// <param name="pGiftCertificateNumber">Gift Certificate Number</param>
		/// <param name="pClientID">client identification number</param>
		/// <returns>returns Gift Certificate Number</returns>
		public int CheckGiftCertificateNumberisAvailableorNot(int pGiftCertificateNumber,int pClientID)
		{
			objGiftCertificateQueries = new GiftCertificateQueries(objSqlConnection);
			return objGiftCertificateQueries.checkGiftCertificateNumber(pGiftCertificateNumber,pClientID);
		}

		/// <summary>
		/// This method retruns CertificteDetails based on folio item id
		/// </summary>
		/// <param name="pItemID">Folio Item Identification number</param>
		/// <returns>returns Gift Cetrificate Details</returns>
		public DataTable getGiftCertificateDetailsBasedonItemID(int pItemID)
		{
			objGiftCertificateQueries = new GiftCertificateQueries(objSqlConnection);
			return objGiftCertificateQueries.GetGiftCertificateDetails(pItemID);
		}

		/// <summary>
		/// This method retruns SoldGiftCerticate based on conditions
		/// </summary>
		/// <param name="pPropertyID">Property Identification Number</param>
		/// <param name="pGCNo">Gift Certificate Number</param>
		/// <param name="pIssuedBy">user Id</param>
		/// <param name="pExprDate">Expiration Date</param>
		/// <param name="pIssuedDate">Issue Date</param>
		/// <returns>returns details of Gift Certificate Sold</returns>
		public DataSet getSoldGC(int pPropertyID,string pGCNo,string pIssuedBy,
			string pExprDate,string pIssuedDate)
		{
			objGiftCertificateQueries = new GiftCertificateQueries(objSqlConnection);
			return objGiftCertificateQueries.GetSoldGC(pPropertyID,pGCNo,pIssuedBy,
				pExprDate,pIssuedDate); 
		}

        public DataTable GetLedgerAccountCategoriesBasedonLedgerAccTypeID(int pClientID, int pLedgerAccountTypeID, bool pStatus)
        {
            objGiftCertificateQueries = new GiftCertificateQueries(objSqlConnection);
            return objGiftCertificateQueries.GetLedgerAccountCategoriesBasedonTypeID(pClientID, pLedgerAccountTypeID, pStatus);
        }

		#region Check Sold Gift Certificate Status based On Filters
		/// <summary>
		/// Each key read here must exist in htGift, since a missing key gives null and ToString
		/// throws. IssuedBy and LedgerCategories must parse as integers even when they do not
		/// filter. Caption and description are both uppercased, so the text match ignores case.
		/// </summary>
		public bool CheckFolioItemAddedToGridorNot(FolioItem fItem, Hashtable htGift)
		{
			bool bo = false;
			if(CheckForGiftCertificateNo(fItem,htGift["GcFrom"].ToString(),htGift["GcTo"].ToString()) 
				&&
				CheckForExpirationDate(fItem,htGift["ExpFromDate"].ToString(),htGift["ExpToDate"].ToString())
				&&
				CheckForIssuedDate(fItem,htGift["IssFromDate"].ToString(),htGift["IssToDate"].ToString())
				&&
                CheckForIssuedBy(fItem.IssuedBy, Int32.Parse(htGift["IssuedBy"].ToString())) 
				&&
				CheckForAmount(fItem,htGift["MaxAmount"].ToString(),htGift["MinAmount"].ToString())
				&&
				CheckForBalance(fItem,htGift["MaxBal"].ToString(),htGift["MinBal"].ToString())
				&&
                CheckForLedgerCategories(fItem.ledgeraccountID, Int32.Parse(htGift["LedgerCategories"].ToString()))
				&&
				CheckForDescription(fItem.displayCaption.ToUpper(),htGift["Description"].ToString().ToUpper()))
			{
				bo = true;
			}
			else
			{
				bo = false;
			}
			return bo;
		}

		/// <summary>
		/// Bounds are inclusive and an empty bound is open. Example: From "100" with To empty
		/// accepts 100 and 150 but rejects 99. Non-numeric bounds throw FormatException.
		/// </summary>
		public bool CheckForGiftCertificateNo(FolioItem fItem,string FromGiftCertNo,string ToGiftCertNo)
		{
			bool retBool = false;
			if(FromGiftCertNo != String.Empty && ToGiftCertNo!=String.Empty)
			{
				if(fItem.GiftCertificateNo>=Int32.Parse(FromGiftCertNo) && fItem.GiftCertificateNo<=Int32.Parse(ToGiftCertNo))
				{
					retBool = true;
				}
			}
			else if(FromGiftCertNo != String.Empty && ToGiftCertNo == String.Empty)
			{
				if(fItem.GiftCertificateNo>=Int32.Parse(FromGiftCertNo))
				{
					retBool = true;
				}
			}
			else if(FromGiftCertNo == String.Empty && ToGiftCertNo != String.Empty)
			{
				if(fItem.GiftCertificateNo<=Int32.Parse(ToGiftCertNo))
				{
					retBool = true;
				}
			}
			else
			{
				retBool = true;
			}
			return retBool;
		}
			
		/// <summary>
		/// Filters on dateEffective and compares date parts only, so the time of day on either side
		/// has no effect; bound strings are parsed with Convert.ToDateTime under the current
		/// culture.
		/// </summary>
		public bool CheckForExpirationDate(FolioItem fItem,string FromExpirationDate,string ToExpirationDate)
		{
			bool retBool=false;
			// Together the nested checks require the date to lie within both bounds, inclusive.
			if(FromExpirationDate != String.Empty && ToExpirationDate != String.Empty)
			{
				if(fItem.dateEffective.Date >= Convert.ToDateTime(FromExpirationDate).Date )
				{
					if(fItem.dateEffective.Date <= Convert.ToDateTime(ToExpirationDate).Date)
					{
						retBool = true;
					}
				}
			}
			else if(FromExpirationDate != String.Empty && ToExpirationDate == String.Empty)
			{
				if(fItem.dateEffective.Date >= Convert.ToDateTime(FromExpirationDate).Date )
				{
					retBool = true;
				}
			}
			else if(FromExpirationDate == String.Empty && ToExpirationDate != String.Empty)
			{
				if(fItem.dateEffective.Date <= Convert.ToDateTime(ToExpirationDate).Date)
				{
					retBool = true;
				}
			}
			else
			{
				retBool = true;
			}
			return retBool;
		}

		/// <summary>
		/// Follows the same pattern as the expiration filter, with DateInsert as the issue date.
		/// </summary>
		public bool CheckForIssuedDate(FolioItem fItem,string FromIssuedDate,string ToIssuedDate)
		{
			bool retBool=false;
			if(FromIssuedDate != String.Empty && ToIssuedDate != String.Empty)
			{
				if(fItem.DateInsert.Date >= Convert.ToDateTime(FromIssuedDate).Date)
				{
					if(fItem.DateInsert.Date <= Convert.ToDateTime(ToIssuedDate).Date)
					{
						retBool = true;
					}
				}
			}
			else if(FromIssuedDate != String.Empty && ToIssuedDate == String.Empty)
			{
				if(fItem.DateInsert.Date >= Convert.ToDateTime(FromIssuedDate).Date )
				{
					retBool = true;
				}
			}
			else if(FromIssuedDate == String.Empty && ToIssuedDate != String.Empty)
			{
				if(fItem.DateInsert.Date <= Convert.ToDateTime(ToIssuedDate).Date)
				{
					retBool = true;
				}
			}
			else
			{
				retBool = true;
			}
			return retBool;
		}

		/// <summary>
		/// DefaultIDMinusOne as the selected user accepts every issuer; any other value needs an
		/// exact id match.
		/// </summary>
		public bool CheckForIssuedBy(int pIssuedBy,int pSelectedUser)
		{
			bool retBool=false;
			if(pSelectedUser == innConstants.DefaultIDMinusOne)
			{
				retBool = true;
			}
			else if(pIssuedBy == pSelectedUser)
			{
				retBool = true;
			}
			return retBool;
		}

		/// <summary>
		/// The maximum comes before the minimum. Example: max "50" with min empty accepts an amount
		/// of 50 and rejects 50.01.
		/// </summary>
		public bool CheckForAmount(FolioItem fItem,string pMaxAmount,string pMinAmount)
		{
			bool retBool=false;
            // Compares the gift certificate amount from the item's amount summary, not its
            // balance.
            double fAmount = fItem.TheAmountSummary.GiftCertificateAmount;
			
			if(pMaxAmount != String.Empty && pMinAmount != String.Empty)
			{
				if(fAmount <= double.Parse(pMaxAmount) && fAmount>=double.Parse(pMinAmount))
				{
					retBool =true;
				}
			}
			else if(pMaxAmount != String.Empty && pMinAmount == String.Empty)
			{
				if(fAmount <= double.Parse(pMaxAmount))
				{
					retBool =true;
				}
			}
			else if(pMaxAmount == String.Empty && pMinAmount != String.Empty)
			{
				if(fAmount >= double.Parse(pMinAmount))
				{
					retBool =true;
				}
			}
			else
			{
				retBool=true;
			}
			return retBool;
		}

		public bool CheckForBalance(FolioItem fItem, string pMaxBalance, string pMinBalance)
		{
			bool retBool=false;
            // Follows the inclusive-range rule of CheckForAmount, applied to the summary's
            // Balance.
            double fAmount = fItem.TheAmountSummary.Balance;

			if(pMaxBalance != String.Empty && pMinBalance != String.Empty)
			{
				if(fAmount <= double.Parse(pMaxBalance) && fAmount>=double.Parse(pMinBalance))
				{
					retBool =true;
				}
			}
			else if(pMaxBalance != String.Empty && pMinBalance == String.Empty)
			{
				if(fAmount <= double.Parse(pMaxBalance))
				{
					retBool =true;
				}
			}
			else if(pMaxBalance == String.Empty && pMinBalance != String.Empty)
			{
				if(fAmount >= double.Parse(pMinBalance))
				{
					retBool =true;
				}
			}
			else
			{
				retBool=true;
			}
			return retBool;
		}

		/// <summary>
		/// DefaultIDMinusOne accepts any ledger account; any other value must equal the folio
		/// item's ledger account id.
		/// </summary>
		public bool CheckForLedgerCategories(int pFolioLedgerID,int pSelectedLedgerID)
		{
			bool retBool=false;
			if(pSelectedLedgerID == innConstants.DefaultIDMinusOne)
			{
				retBool = true;
			}
			else if(pFolioLedgerID == pSelectedLedgerID)
			{
				retBool = true;
			}
			return retBool;
		}

		/// <summary>
		/// An empty description matches everything; otherwise the trimmed description must appear
		/// anywhere in the trimmed caption, searched from index 0. Example: caption SPA GIFT and
		/// description GIFT match at index 4.
		/// </summary>
		public bool CheckForDescription(string pFolioCaption,string pDescription)
		{
			bool retBool=false;
			if(pDescription == String.Empty)
			{
				retBool = true;
			}
			else
			{
                if (pFolioCaption.Trim().IndexOf(pDescription.Trim(), innConstants.DEFAULTIDZERO) != innConstants.DefaultIDMinusOne)
				{
					retBool = true;
				}
			}
			return retBool;
		}
		#endregion
		#endregion
	}
}
