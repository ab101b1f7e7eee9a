/*
 * Totals a reservation's folio items into the shared SummaryBase fields: room charges,
 * incidentals, taxes and surcharges, payments, fees, service fees, total and balance. The
 * two-argument Summarize resets those fields and walks the list. It resolves each top-level item
 * through getCurrentFolioItem, filters it by transaction status, and adds its rounded amounts
 * according to ledger account type. Other SummaryBase fields, such as UnitExpenses or
 * GiftCertificateAmount, are not touched.
 */
using System.Collections.Generic;

namespace zenraLix.innUtilsV2
{
    public class ReservationBalance : SummaryBase
    {
        public ReservationBalance()
        {


        }
        public override void Summarize(List<FolioItem> folioItems, bool includePendingInTotal, string pStatementToDate, string pStatementFromDate)
        {

        }

        public override void Summarize(List<FolioItem> folioItems, bool includePendingInTotal)
        {
            // Resetting first lets the same instance be summarized again without carrying totals
            // over from an earlier call; an empty list leaves every total at 0.
            RoomCharges = 0;
            Incidentals = 0;
            Payments = 0;
            TaxesSurcharges = 0;
            TotalAmount = 0;
            Balance = 0;
            Fees = 0;
            ServiceFees = 0;

            foreach (FolioItem item in folioItems)
            {
                FolioItem currentItem = item;

                // Only items whose ParentPaymentItemID equals the default GUID are counted; items
                // carrying any other parent payment ID are skipped entirely.
                if (currentItem.ParentPaymentItemID == innConstants.DefaultGuid)
                {

                    // The resolved item may be a sub-transaction, so every check below reads the
                    // resolved item's status and amounts, not those of the list entry.
                    currentItem = getCurrentFolioItem(currentItem);

                    // Because | binds tighter than &&, this reads as: included in the grid, and
                    // (not pending or includePendingInTotal), and not voided, split or void-split.
                    // Example: a pending item counts only when includePendingInTotal is true, and
                    // a voided item never counts.
                    if (currentItem.isIncludedInGrid && !(currentItem.transactionStatusID == enumTransactionStatus.Pending) | includePendingInTotal && currentItem.transactionStatusID != enumTransactionStatus.Voided
                        && currentItem.transactionStatusID != enumTransactionStatus.Split && currentItem.transactionStatusID != enumTransactionStatus.VoidSplit)
                    {

                        // Whatever its ledger type, a taxable item adds its aggregate tax to both
                        // TaxesSurcharges and TotalAmount before the type-specific amounts are
                        // added.
                        if (currentItem.isTaxable)
                        {
                            TaxesSurcharges += Utils.getRoundValue(currentItem.amount_taxes_aggregate);
                            TotalAmount += Utils.getRoundValue(currentItem.amount_taxes_aggregate);
                        }
                        switch (currentItem.ledgeraccounttypeid)
                        {
                            // A room-charge item feeds separate incidental and room-charge parts,
                            // while TotalAmount takes its single aggregate amount.
                            case enumLedgerAccountType.RoomCharge:
                                {
                                    Incidentals += Utils.getRoundValue(currentItem.amount_Incidentals);
                                    TotalAmount += Utils.getRoundValue(currentItem.amount_aggregate);
                                    RoomCharges += Utils.getRoundValue(currentItem.amount_RoomCharges);
                                }
                                break;
                            case enumLedgerAccountType.Incidental:
                            case enumLedgerAccountType.NoShowFees:
                            case enumLedgerAccountType.Package:
                                {
                                    Incidentals += Utils.getRoundValue(currentItem.amount_aggregate);
                                    TotalAmount += Utils.getRoundValue(currentItem.amount_aggregate);
                                }
                                break;
                            case enumLedgerAccountType.RoomCredit:
                                {
                                    RoomCharges += Utils.getRoundValue(currentItem.amount_aggregate);
                                    TotalAmount += Utils.getRoundValue(currentItem.amount_aggregate);
                                }
                                break;
                            case enumLedgerAccountType.Payment:
                                {
                                    Payments += Utils.getRoundValue(currentItem.amount_aggregate);
                                }
                                break;
                            case enumLedgerAccountType.Tax:
                                {
                                    // A Tax-type line counts only when flagged taxable. Such an
                                    // item adds amount_taxes_aggregate above and amount_aggregate
                                    // here.
                                    if (currentItem.isTaxable)
                                    {
                                        TaxesSurcharges += Utils.getRoundValue(currentItem.amount_aggregate);
                                        TotalAmount += Utils.getRoundValue(currentItem.amount_aggregate);
                                    }
                                }
                                break;
                            case enumLedgerAccountType.Surcharge:
                                {
                                    Payments += Utils.getRoundValue(currentItem.amount_aggregate);
                                }
                                break;
                            case enumLedgerAccountType.ServiceCharge:
                                {
                                    // Service fees use the plain amount rather than the aggregate.
                                    // Like processing fees, they are not added to TotalAmount, so
                                    // they stay out of Balance.
                                    ServiceFees += Utils.getRoundValue(currentItem.amount);
                                }
                                break;
                            case enumLedgerAccountType.ProcFee:
                                {
                                    Fees += Utils.getRoundValue(currentItem.amount_aggregate);
                                }
                                break;
                            default:

                                break;
                        }

                        // Balance is recomputed after each counted item, so the final value
                        // reflects all of them. Example: TotalAmount 120 and Payments -100 give a
                        // Balance of 20.
                        Balance = Utils.getRoundValue(TotalAmount) + Utils.getRoundValue(Payments);
                    }

                }
            }
        }
    }
}
