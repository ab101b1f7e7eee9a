/*
 * Defines the shared totals that a summary type fills from a list of folio items, plus the two
 * Summarize overloads each subclass must supply. getCurrentFolioItem picks which transaction in an
 * item's sub-transaction list should stand for it, based on transaction status codes. When the
 * item's status needs no substitution, it returns the item itself.
 */
using System.Collections.Generic;

namespace zenraLix.innUtilsV2
{
    public abstract class SummaryBase  
    {
        /// <summary>
        /// These are public fields rather than properties: Summarize writes them directly and
        /// callers read them after it returns.
        /// </summary>
        public double RoomCharges;
        public double Incidentals;
        public double Payments;
        
        public double TaxesSurcharges;
        public double Fees;
        public double ServiceFees;
        public double TotalAmount;
        public double Balance;

        public double ReservationCharges;
        public double NewCharges;

        public double UnitExpenses;
        public double UnitRevenues;
        public double Distribution;
        public double NetForPeriod;

        public double GiftCertificateAmount;
        public double RedeemedAmount;

        public double AdvanceDepositBalance;

        public abstract void Summarize(List<FolioItem> folioItems, bool includePendingInTotal);
        public abstract void Summarize(List<FolioItem> folioItems, bool includePendingInTotal, string pStatementToDate, string pStatementFromDate);
        /// <summary>
        /// Example for status 7 with sub-transactions in order 8, 3, 8: the first 8 is taken and
        /// the 3 is recorded as original. The last 8 then replaces the first 8, and finally the
        /// recorded original overrides it, so the status-3 item is returned.
        /// </summary>
        public  FolioItem getCurrentFolioItem(FolioItem fCurrentItem)
        {

            // Takes the first status-3 sub-transaction. If none exists, the void item itself is
            // returned.
            if (fCurrentItem.transactionStatusID == 8) // if void grab original
            {
                foreach (FolioItem f in fCurrentItem.subTransactions)
                {
                    if (f.transactionStatusID == 3)// find original item
                    {
                        fCurrentItem = f;
                        break;
                    }
                }
            }
            else if (fCurrentItem.transactionStatusID == 7)  // if pending grab last void void
            {
                FolioItem originalItem = null;
                // The foreach keeps iterating the starting item's subTransactions even after
                // fCurrentItem is reassigned, because the collection is captured once when the
                // loop begins. The last status-8 entry wins, unless a status-3 entry exists, in
                // which case the last status-3 entry wins.
                foreach (FolioItem f in fCurrentItem.subTransactions)
                {
                    if (f.transactionStatusID == 8)// grab void void
                    {
                        fCurrentItem = f;
                    }
                    // if void is followed by an original that item is no longer pending so show original
                    if (f.transactionStatusID == 3)// grab original
                    {
                        originalItem = f;
                    }
                }
                if (originalItem != null)
                    fCurrentItem = originalItem;
            }
            else if (fCurrentItem.transactionStatusID == 9)  // if split void only show original void or maser item
            {
                // Among master sub-transactions, the last status-7 one is chosen, but any status 8
                // or 10 master overrides it. Non-master entries are ignored, and with no match the
                // item itself is returned.
                FolioItem voidItem = null;
                foreach (FolioItem f in fCurrentItem.subTransactions)
                {
                    if (f.transactionStatusID == 7 && f.masterItem)
                    {
                        fCurrentItem = f;
                    }
                    else  if (f.transactionStatusID == 8 && f.masterItem)
                    {
                        voidItem = f;
                    }
                    else  if (f.transactionStatusID == 10 && f.masterItem)
                    {
                        voidItem = f;
                    }
                }
                if (voidItem != null)
                    fCurrentItem = voidItem;
            }

            return fCurrentItem;
        }
    }
}
