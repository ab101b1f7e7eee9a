using System.Data.SqlClient;
using System.Collections.Generic;
using System.Web;

namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Providees the Gift Certificate's Summary.
	/// </summary>
	public class GiftCertificateBalance:ItemBalance
	{
		/// <summary>
		/// Default Constructor
		/// </summary>
		public GiftCertificateBalance():base()
		{
		}

		/// <summary>
		/// Provides the Gift Certificate's Summary.
		/// </summary>
		/// <param name="pfolioItems">List of Folio Items</param>
		/// <param name="pincludePendingInTotal">Pending transactions are included or not in the Summary total</param>
		/// <param name="pStatementToDate">Statement to date</param>
		/// <param name="pStatementFromDate">Statement from date</param>
		public override void Summarize(List<FolioItem> pfolioItems, bool pincludePendingInTotal, string pStatementToDate, string pStatementFromDate)
		{
			//Gift certificates are without any levels.

			GiftCertificateAmount	= 0;
			// The shared fields are cleared, but the per-item Summarize also resets them, so the
			// sums are kept in the temp variables.
			RedeemedAmount			= 0;
			Balance					= 0;
			TotalAmount				= 0;

			double tempGiftCertificateAmount	= 0;
			double tempRedeemedAmount			= 0;
			double tempBalance					= 0;
			double tempTotalAmount				= 0;
			foreach(FolioItem fItem in pfolioItems)
			{
				if(fItem.isIncludedInGrid)
				{
					if(((fItem.transactionStatusID != 1) || pincludePendingInTotal) && (fItem.transactionStatusID != 3) && (fItem.transactionStatusID != 7) && (fItem.transactionStatusID != 9))
					{
						// Each call overwrites GiftCertificateAmount, RedeemedAmount and Balance
						// for one item. Those values are added to the running sums straight away.
						Summarize(fItem, pincludePendingInTotal);
						tempGiftCertificateAmount			+= GiftCertificateAmount;
						tempRedeemedAmount					+= RedeemedAmount;
						tempBalance							+= Balance;
						tempTotalAmount						+= TotalAmount;

					}
				}
			}
			// TotalAmount is the sum over the items.
			TotalAmount							= tempTotalAmount;
			GiftCertificateAmount				= tempGiftCertificateAmount;
			RedeemedAmount						= tempRedeemedAmount;
			Balance								= tempBalance;
		}
	}
}
