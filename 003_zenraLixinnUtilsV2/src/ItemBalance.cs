/*
 * Summarizes one folio item together with its sub-transactions. Summarize(FolioItem) clears the
 * per-item totals, rounds the item's amount and routes it by ledger account type into totals and a
 * BalanceText label. It then passes fItem.subTransactions to the list overload. The list overload
 * adds each sub-item onto the same fields without clearing them and finally sets Balance. The
 * four-argument overload does nothing. GiftCertificateBalance calls the item overload once per
 * item and sums the resulting fields.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Web;

namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Provides the Item's Summary.
	/// </summary>
	public class ItemBalance:SummaryBase
	{
		/// <summary>
		/// balanceText
		/// </summary>
		private string balanceText = "";

		/// <summary>
		/// Default Constructor
		/// </summary>
		public ItemBalance()
		{
		}

		/// <summary>
		/// Provides the Item's Summary.
		/// </summary>
		/// <param name="folioItems">List of FolioItems</param>
		/// <param name="includePendingInTotal">Pending transactions are included or not in the Summary total</param>
		/// <param name="pStatementToDate">Statement to date</param>
		/// <param name="pStatementFromDate">Statement from date</param>
		public override void Summarize(List<FolioItem> folioItems, bool includePendingInTotal, string pStatementToDate,string pStatementFromDate)
		{
			//Will not be used
		}

		/// <summary>
		/// Provides the Item's Summary.
		/// </summary>
		/// <param name="fItem">Folio Item</param>
		/// <param name="includePendingInTotal">Pending transactions are included or not in the Summary total</param>
		public void Summarize(FolioItem fItem, bool includePendingInTotal)
		{
			// Only these fields are cleared. UnitExpenses, UnitRevenues, Distribution and
			// NewCharges keep growing across calls on one instance.
			RoomCharges				= 0;
			ReservationCharges		= 0;
			Incidentals				= 0;
			Payments				= 0;
			TaxesSurcharges			= 0;
			TotalAmount				= 0;
			Balance					= 0;
			//This will be used by the types GC and CC
			GiftCertificateAmount	= 0;
			RedeemedAmount			= 0;
			
			// Rounded once and used by every case, except that type 5 adds the rounded
			// amount_aggregate to UnitExpenses.
			double amount = Utils.getRoundValue(fItem.amount);
			// Reference type 1 items skip the switch and add only their tax below. Neither
			// overload reads includePendingInTotal; it is only passed on.
			if(fItem.referenceTypeId != 1 &&  fItem.transactionStatusID != 7 && fItem.transactionStatusID != 9)
			{
				switch (fItem.ledgeraccounttypeid)
				{
					case 1:
						Incidentals	+= amount;
						TotalAmount	+= amount;
						UnitExpenses	+= amount;
						// BalanceText keeps the label of the last item that set it. Type 4 sets it
						// to empty.
						BalanceText	= "Incidentals";
						break;
					case 2:
						RoomCharges	+= amount;
						TotalAmount	+= amount;	
						UnitRevenues += amount;
						BalanceText	= "Room Charges";
						break;
					case 3:
						Payments	+= amount;	
						Distribution += amount;
						break;
					case 4:
						if(fItem.isTaxable == true)
						{
							TaxesSurcharges	+= amount;	
							TotalAmount	+= amount;				
							BalanceText	= "";
						}
						break;
					case 5:
						ReservationCharges	+= amount;
						TotalAmount			+= amount;
						UnitExpenses += Utils.getRoundValue(fItem.amount_aggregate);
						break;
					case 6:
						UnitExpenses		+= amount;
						TotalAmount			+= amount;
						break;
					case 7:
						UnitRevenues		+= amount;
						TotalAmount			+= amount;
						break;
					case 8:
						UnitRevenues		+= amount;
						TotalAmount			+= amount;
						break;
					case 9:
						Payments	+= amount;	
						Distribution += amount;
						break;
					case 10:
						Incidentals	+= amount;
						TotalAmount	+= amount;
						BalanceText	= "Incidentals";
						break;
					case 11:
							Incidentals	+= amount;
							TotalAmount	+= amount;
							BalanceText	= "Incidentals";
						break;
					case 12:
						GiftCertificateAmount	+= amount;
						TotalAmount				+= amount;
						break;
					case 13:
						RedeemedAmount			+= amount;
						// A redemption lowers the total. For example, 25 adds 25 to RedeemedAmount
						// and -25 to TotalAmount.
						TotalAmount				-= amount;
						break;
					default:
						break;
				}
			}
			else
			{
				if(fItem.isTaxable == true && (fItem.transactionStatusID != 7 && fItem.transactionStatusID != 9))
				{
					TaxesSurcharges	+= amount;
					TotalAmount	+= amount;
				}
			}

			// Sub-transactions are added on top of this item's figures, and this call also sets
			// Balance.
			Summarize(fItem.subTransactions, includePendingInTotal);


		}
		
		/// <summary>
		/// Provides the Item's Summary.
		/// </summary>
		/// <param name="folioItems">List of FolioItems</param>
		/// <param name="includePendingInTotal">Pending transactions are included or not in the Summary total</param>
		public override void Summarize(List<FolioItem> folioItems, bool includePendingInTotal)
		{
			

			// Nothing is cleared here, so this overload relies on the item overload having run
			// first.
			foreach (FolioItem subItem in folioItems)
			{
				double amount = Utils.getRoundValue(subItem.amount);
				// Sub-items must be taxable to count at all, because the else branch also requires
				// isTaxable. A taxable reference type 1 sub-item adds only to taxes and the total.
				if (subItem.referenceTypeId != 1 && subItem.isTaxable && subItem.transactionStatusID != 7 && subItem.transactionStatusID != 9)
				{
				switch (subItem.ledgeraccounttypeid)
				{
					case 1:
						Incidentals	+= amount;
						TotalAmount	+= amount;
						// Unlike the item overload, sub-item charges also add to NewCharges.
						NewCharges	+= amount;
						BalanceText	= "Incidentals";
						break;
					case 2:
						RoomCharges	+= amount;
						TotalAmount	+= amount;
						NewCharges	+= amount;
						BalanceText	= "Room Charges";
						break;
					case 3:
						// Unlike the item overload, sub-item payments do not add to Distribution.
						Payments	+= amount;					
						break;
					case 4:
						if(subItem.isTaxable == true)
						{
							TaxesSurcharges	+= amount;
							TotalAmount	+= amount;
							NewCharges	+= amount;
							BalanceText	= "";
						}
						break;
					case 5:
						ReservationCharges+= amount;
						NewCharges		+= amount;			
						TotalAmount		+= amount;
						break;
					case 6:
						UnitExpenses	+= amount;
						TotalAmount		+= amount;
						break;
					case 7:
						UnitRevenues	+= amount;
						TotalAmount		+= amount;
						break;
					case 8:
						UnitRevenues	+= amount;
						TotalAmount		+= amount;
						break;
					case 9:
						Payments		+= amount;
						break;
					case 10:
						Incidentals	+= amount;
						TotalAmount	+= amount;
						BalanceText	= "Incidentals";
						break;
					case 11:
						Incidentals	+= amount;
						TotalAmount	+= amount;
						BalanceText	= "Incidentals";
						break;
					case 12:
						GiftCertificateAmount	+= amount;
						TotalAmount				+= amount;
						break;
					case 13:
						RedeemedAmount			+= amount;
						TotalAmount				-= amount;
						break;
					default:
						break;
				}
				}
				else
				{
					if(subItem.isTaxable == true && (subItem.transactionStatusID != 7 && subItem.transactionStatusID != 9))
					{
						TaxesSurcharges	+= amount;
						TotalAmount			+= amount;
					}
				}
			}
			// For example, a TotalAmount of 112 with Payments of -50 gives a Balance of 62.
			Balance = TotalAmount + Payments;
		}

		/// <summary>
		/// balanceText
		/// </summary>
		public string BalanceText
		{
			get
			{
				return this.balanceText;
			}
			set
			{
				this.balanceText = value;
			}				
		}		

	}
}
