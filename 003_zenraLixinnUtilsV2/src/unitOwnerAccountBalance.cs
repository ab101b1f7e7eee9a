using System.Data.SqlClient;
using System.Collections.Generic;
using System.Web;

namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Provides the Owner Account's Summary.
	/// </summary>
	public class UnitOwnerAccountBalance:AccountBalance
	{
		/// <summary>
		/// Default Constructor
		/// </summary>
		public UnitOwnerAccountBalance()
		{
		}

		/// <summary>
		/// Provides the Unit Owner Account's Summary.
		/// (Extended to handle the UnitExpenses, UnitRevenues and Distribution)
		/// </summary>
		/// <param name="folioItems">List of FolioItems</param>
		/// <param name="includePendingInTotal">Pending transactions are included or not in the Summary total</param>
		/// <param name="pStatementToDate">Statement to date</param>
		/// <param name="pStatementFromDate">Statement from date</param>
		public override void Summarize(List<FolioItem> folioItems, bool includePendingInTotal, string pStatementToDate, string pStatementFromDate)
		{
			statementFromDate	= pStatementFromDate;
			statementToDate		= pStatementToDate;
			Summarize(folioItems, includePendingInTotal);
		}

		/// <summary>
		/// Provides the Unit Owner Account's Summary.
		/// (Extended to handle the UnitExpenses, UnitRevenues and Distribution)
		/// </summary>
		/// <param name="folioItems">List of FolioItems</param>
		/// <param name="includePendingInTotal">Pending transactions are included or not in the Summary total</param>
		public override void Summarize(List<FolioItem> folioItems, bool includePendingInTotal)
		{
			ReservationCharges	= 0;
			RoomCharges			= 0;
			Incidentals			= 0;
			Payments			= 0;
			TaxesSurcharges		= 0;
			TotalAmount			= 0;
			Balance				= 0;
			BeginBalance		= 0;
			Payments			= 0;
			NewCharges			= 0;
			UnitExpenses		= 0;
			UnitRevenues		= 0;
			Distribution		= 0;
			NetForPeriod		= 0;		
			Fees				= 0;
			ServiceFees			= 0;

			foreach (FolioItem fItemTemp in folioItems)
			{
				FolioItem fItem = fItemTemp;
				fItem = getCurrentFolioItem(fItem);
				if (fItem.isIncludedInGrid)
				{
					if (fItem.isTaxable && ((fItem.transactionStatusID != 1) || includePendingInTotal) && fItem.transactionStatusID != 3  && fItem.transactionStatusID != 7 && fItem.transactionStatusID != 9)
					{
						TaxesSurcharges += Utils.getRoundValue(fItem.amount_taxes_aggregate);
					}
					if ((fItem.transactionStatusID != 1 || includePendingInTotal) && fItem.transactionStatusID != 3 && fItem.transactionStatusID != 7 && fItem.transactionStatusID != 9)
					{
						switch (fItem.ledgeraccounttypeid)
						{
							case 1:
								UnitExpenses	+= Utils.getRoundValue(fItem.amount_aggregate);
								break;
							case 2:
								UnitRevenues	+= Utils.getRoundValue(fItem.amount_aggregate);
								break;
							case 3:
								Distribution	+= Utils.getRoundValue(fItem.amount_aggregate);
								break;
							case 4:
								if(fItem.isTaxable)
								{
									TaxesSurcharges	+= Utils.getRoundValue(fItem.amount_aggregate);
								}
								break;
							case 5:
							case 6:
								 UnitExpenses	+= Utils.getRoundValue(fItem.amount_aggregate);
								break;
							case 7:
								UnitRevenues	+= Utils.getRoundValue(fItem.amount_aggregate);
								break;
							case 8:
								 UnitRevenues		+= Utils.getRoundValue(fItem.amount_aggregate);
								break;
							case 15:
								ServiceFees+=Utils.getRoundValue(fItem.amount_aggregate);
								break;
							case 16:
								Fees+=Utils.getRoundValue(fItem.amount_aggregate);
								break;

							case 9:
								Distribution	+= Utils.getRoundValue(fItem.amount_aggregate);
								break;
							default:
								break;
						}
					}
				}
			}	
			double beginAmount = 0;
			double totalRevenues = 0;
			double totalIntAndAdjRevenues = 0;

			foreach (FolioItem fItem in folioItems)
			{
				if(fItem.transactionStatusID	!= 3)
				{
					// beginAmount is set for each item, then added to one of two running totals.
					beginAmount				= beginningBalanceAmount(fItem);
					// Distribution, revenue and type 9 items add to the begin balance. All other
					// ledger types subtract from it.
					if ((fItem.ledgeraccounttypeid == 3) || (fItem.ledgeraccounttypeid == 7) || (fItem.ledgeraccounttypeid == 8) || (fItem.ledgeraccounttypeid == 9))
					{
						totalRevenues		= totalRevenues + beginAmount;
					}
					else if ((fItem.ledgeraccounttypeid != 3) && (fItem.ledgeraccounttypeid != 7) && (fItem.ledgeraccounttypeid != 8) && (fItem.ledgeraccounttypeid != 9))
					{
						totalIntAndAdjRevenues = totalIntAndAdjRevenues + beginAmount;
					}
				}
			}	
			BeginBalance	=  totalRevenues - totalIntAndAdjRevenues;
			// NetForPeriod is revenues plus taxes minus expenses. For example, 500 + 40 - 120
			// gives 420.
			NetForPeriod	= UnitRevenues + TaxesSurcharges - UnitExpenses;
			// The balance here is the begin balance plus NetForPeriod and distributions.
			Balance			= BeginBalance + NetForPeriod + Distribution;
		}
	}
}
