/*
 * Builds an account's summary totals from a list of folio items. The four-argument Summarize
 * stores the statement date range in fields and then calls the two-argument Summarize. That
 * overload clears every total and sorts each current, grid-visible item into charges, payments,
 * taxes, fees and advance-deposit figures by its ledger account type. A second pass over the raw
 * list adds each item's contribution from beginningBalanceAmount into BeginBalance, and Balance is
 * then computed from the totals. The date fields are read only in that second pass and are never
 * cleared by the two-argument overload, so a later call keeps the dates from the previous
 * four-argument call.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Web;


namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Provides the Account's Summary.
	/// </summary>
	public class AccountBalance:SummaryBase
	{	
		/// <summary>
		/// Reset to zero at the start of each Summarize and rebuilt only by the second pass, from
		/// beginningBalanceAmount.
		/// </summary>
		public double BeginBalance;
		/// <summary>
		/// Empty means that end of the statement range is not set. A non-empty value is parsed with
		/// Convert.ToDateTime in beginningBalanceAmount.
		/// </summary>
		protected string statementFromDate = string.Empty;
		protected string statementToDate = string.Empty;

		/// <summary>
		/// Default Constructor
		/// </summary>
		public AccountBalance()
		{
		}
		


		/// <summary>
		/// Provides the Account's Summary.
		/// </summary>
		/// <param name="folioItems">List of FolioItems</param>
		/// <param name="includePendingInTotal">Pending transactions are included or not in the Summary total</param>
		/// <param name="pStatementToDate">Statement to date</param>
		/// <param name="pStatementFromDate">Statement from date</param>
		public override void Summarize(List<FolioItem> folioItems, bool includePendingInTotal, string pStatementToDate, string pStatementFromDate)
		{
			// Must be assigned before delegating, because the begin-balance pass reads these
			// fields.
			statementFromDate = pStatementFromDate;
			statementToDate = pStatementToDate;
			Summarize(folioItems, includePendingInTotal);
		}


		/// <summary>
		/// Provides the Account's Summary.
		/// </summary>
		/// <param name="folioItems">List of FolioItems</param>
		/// <param name="includePendingInTotal">Pending transactions are included or not in the Summary total</param>
		public override void Summarize(List<FolioItem> folioItems, bool includePendingInTotal)
		{
			// Clears the totals so that repeated calls on one instance do not accumulate.
			ReservationCharges = 0;
			RoomCharges = 0;
			Incidentals = 0;
			Payments = 0;
			TaxesSurcharges		= 0;
			TotalAmount			= 0;
			Balance				= 0;
			BeginBalance		= 0;
			Payments			= 0;
			NewCharges			= 0;
			AdvanceDepositBalance	= 0;
			Fees				= 0;
			ServiceFees			= 0;

			foreach(FolioItem fItemTemp in folioItems)
			{
				
				FolioItem fItem = fItemTemp;
				// From here on the loop uses the item returned by getCurrentFolioItem, not the
				// list entry.
				fItem = getCurrentFolioItem(fItem);
				if(fItem.isIncludedInGrid)
				{
				
					// Taxes are added separately from the switch below, so a taxable item of
					// ledger type 6, 7 or 8 still adds its tax even though the switch skips it.
					if(fItem.isTaxable && ((fItem.transactionStatusID != 1) || includePendingInTotal) && fItem.transactionStatusID != 3  && fItem.transactionStatusID != 7 && fItem.transactionStatusID != 9)
					{
						TaxesSurcharges += Utils.getRoundValue(fItem.amount_taxes_aggregate);
					}

					// Status 1 counts only when includePendingInTotal is true. Statuses 3, 7 and 9
					// never count here.
					if((fItem.transactionStatusID != 1 || includePendingInTotal) && fItem.transactionStatusID != 3 && fItem.transactionStatusID != 7 && fItem.transactionStatusID != 9)
					{
						switch (fItem.ledgeraccounttypeid)
						{
							case 6:
							case 7:
							case 8:
								continue;
							case 1:
								NewCharges			+= Utils.getRoundValue(fItem.amount_aggregate);
								// A negative type-1 amount with transactionID -1 also moves the
								// advance deposit by amount plus tax. For example, an amount of
								// -100 and tax of -8 add -108 here, while NewCharges gets -100.
								if((fItem.amount_aggregate < 0) && (fItem.transactionID == -1)) 
								{
									AdvanceDepositBalance	+= Utils.getRoundValue(fItem.amount_aggregate) + Utils.getRoundValue(fItem.amount_taxes_aggregate);
								}												
								break;
							case 2:
								NewCharges			+= Utils.getRoundValue(fItem.amount_aggregate);							
								break;
							case 3:
								// This category is kept out of Payments but still runs through the
								// advance-deposit logic below.
								if (!"Account (Advanced Deposit)".Equals(fItem.Category))
								{
									Payments += Utils.getRoundValue(fItem.amount_aggregate);
								}
								// A utilised item adds ItemAdvanceDepositAmount and an unutilised
								// one subtracts it. For example, 50 gives +50 or -50.
								if (fItem.transactionID == -1)
								{
									if (fItem.isItemAdvanceUtilised)
									{
										AdvanceDepositBalance += Utils.getRoundValue(fItem.ItemAdvanceDepositAmount);
									}
									else
									{
										AdvanceDepositBalance += Utils.getRoundValue(-fItem.ItemAdvanceDepositAmount);
									}
								}
								else if (fItem.oldtransactionStatusID == -1)
								{
									if (fItem.IsCardType())
									{
										if (fItem.isItemAdvanceUtilised)
										{
											AdvanceDepositBalance += Utils.getRoundValue(fItem.ItemAdvanceDepositAmount);
										}
										else
										{
											AdvanceDepositBalance += Utils.getRoundValue(-fItem.ItemAdvanceDepositAmount);
										}
									}
								}
								break;
							case 4:
								if(fItem.isTaxable == true)
								{
									TaxesSurcharges	+= Utils.getRoundValue(fItem.amount_aggregate);
								}
								break;
							case 5:
								// In a Buyout folio, type 5 counts as a payment. Otherwise it
								// counts as both a reservation charge and a new charge.
								if((fItem.Parent.FolioType == ReservationFolioType.Buyout))
								{
									Payments += Utils.getRoundValue(fItem.amount_aggregate);
								}
								else
								{
									ReservationCharges	+= Utils.getRoundValue(fItem.amount_aggregate);
									NewCharges			+= Utils.getRoundValue(fItem.amount_aggregate);
								}
								break;
							case 15:
								ServiceFees+=Utils.getRoundValue(fItem.amount_aggregate);
								break;
							case 16:
								Fees+=Utils.getRoundValue(fItem.amount_aggregate);
								break;
							case 9:
								Payments += Utils.getRoundValue(fItem.amount_aggregate);
								break;
							default:
								break;
						}
					}
					else
					{
						// This is to adjust the balance for advance deposit check refer if condition for need.
						if ((fItem.transactionStatusID != fItem.oldtransactionStatusID) && (fItem.DirtyFlag == 1) && (fItem.transactionStatusID == 3))
						{
							// Runs when the item's status has just changed to 3 and DirtyFlag is
							// 1. It subtracts the raw amount of every list entry whose
							// ParentPaymentItemID is this item's itemID.
							foreach (FolioItem subItems in folioItems)
							{
								if (fItem.itemID == subItems.ParentPaymentItemID)
								{
									AdvanceDepositBalance += Utils.getRoundValue(-subItems.amount);
								}
							}
						}
					}
				}
			}	

			// Uses the raw list entries, without getCurrentFolioItem and without the
			// isIncludedInGrid filter.
			foreach(FolioItem fItem in folioItems)
			{
				if(fItem.transactionStatusID	!= 3)
				{
					if(fItem.referenceTypeId	!= 3)
					{
						if(fItem.referenceTypeId	!= 4)
						{
							BeginBalance += beginningBalanceAmount(fItem);
						}
					}
				}
			}
			// ReservationCharges cancels out, so Balance equals BeginBalance + Payments +
			// NewCharges + TaxesSurcharges. For example, 200 + (-150) + 300 + 24 = 374.
			Balance = BeginBalance + Payments + (NewCharges - ReservationCharges) + TaxesSurcharges + ReservationCharges;
			
			
		}

		/// <summary>
		/// To Calculate BeginBalance for the account
		/// </summary>
		/// <param name="fItem"></param>
		/// <returns>Begin Balance</returns>
		public double beginningBalanceAmount(FolioItem fItem)
		{
			// The result is either the item's TheAmountSummary.Balance or 0; which one depends on
			// which statement dates are set.
			double reBeginningBalAmt = 0;
			if(statementFromDate.Equals(string.Empty) && statementToDate.Equals(string.Empty))
			{
				// With no dates set, an item counts when its account has a statement date, or a
				// commission date for a Travel_Agent_Commission account.
				if(!(fItem.Parent.AccountParent == null))
				{
					if(((fItem.Parent.AccountParent.AccountType != Convert.ToString((int)AccountType.AccountTypeItem.Travel_Agent_Commission)) && 
						(!(fItem.dateStatement == null))) || ((fItem.Parent.AccountParent.AccountType == Convert.ToString((int)AccountType.AccountTypeItem.Travel_Agent_Commission))
						&& (!(fItem.dateCommission == null ))))
					{
						reBeginningBalAmt	= fItem.TheAmountSummary.Balance;
					}
				}
			}
			else if(!(statementFromDate.Equals(string.Empty)) && !(statementToDate.Equals(string.Empty)))
			{
				// With both dates set, only dateEffective against the from date decides. For
				// example, effective on the 3rd and from the 5th means the item counts.
				if(fItem.dateEffective.Date < Convert.ToDateTime(statementFromDate).Date)
				{
					reBeginningBalAmt	= fItem.TheAmountSummary.Balance;
				}
			}
			else if(statementToDate.Equals(string.Empty))
			{
				// Reached only when the from date is set and the to date is empty. If only the to
				// date is set, no branch matches and 0 is returned.
				if(!(fItem.Parent.AccountParent == null))
				{
					if((fItem.Parent.AccountParent.AccountType != Convert.ToString((int)AccountType.AccountTypeItem.Travel_Agent_Commission)) && (!(fItem.dateStatement == null)) && (!statementFromDate.Equals(string.Empty)))
					{
						if(Convert.ToDateTime(fItem.dateStatement).Date < Convert.ToDateTime(statementFromDate).Date)
						{
							reBeginningBalAmt	= fItem.TheAmountSummary.Balance;
						}
					}
				}
				// The two account-type tests exclude each other, so at most one of these blocks
				// assigns.
				if(!(fItem.Parent.AccountParent == null))
				{
					if((fItem.Parent.AccountParent.AccountType == Convert.ToString((int)AccountType.AccountTypeItem.Travel_Agent_Commission)) && (!(fItem.dateCommission == null)) && (!statementFromDate.Equals(string.Empty)))
					{
						if(Convert.ToDateTime(fItem.dateCommission).Date < Convert.ToDateTime(statementFromDate).Date)
						{
							reBeginningBalAmt	= fItem.TheAmountSummary.Balance;
						}
					}
				}
			}
			return reBeginningBalAmt;
		}

		

	}
}
