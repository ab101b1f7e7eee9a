/*
 * Writes a folio's in-memory items to the database through a shared SqlCommand, then rewrites
 * in-memory references so they use the identifiers the database assigned. SaveFolioItemDetails
 * first marks allocated items audited for certain account types. It then walks folioItems, calling
 * SaveFolioItem for each one and reading back the stored id with getParentID. That id is pushed
 * through updateParentItemId and updateParentPaymentItemID before it is assigned to the item and
 * its sub-transactions. SaveFolioItem picks insert or update from DirtyFlag, may record a card
 * gateway transaction and re-save, and may insert payment details. The other members manage
 * temporary items, load payment-method tables, look up items and toggle ignore flags.
 */
using Microsoft.ApplicationBlocks.Data;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;

namespace zenraLix.innUtilsV2
{
    public partial class FolioClass : innUtilBase
    {
        #region save folio items 
        //method for saving Folio Items of Folio or Account 
        private void SaveFolioItemDetails(int pFolioEntityType, FolioClasses resFolioClassesObj, SqlCommand innCenterCommand1, int userId, FolioClasses accFolioClassesObj)
        {
            // Holds the stored id that getParentID fetches for a master item. It starts as the
            // default Guid and is only read after being assigned in the same iteration.
            Guid itemID = innConstants.DefaultGuid;
            // Nothing is written unless the folio has an id and the owner selected by the
            // FolioEntityType property has an id. With folioID at -1 the method returns without
            // touching the database. The later reservation-versus-account split uses the
            // pFolioEntityType argument instead.
            if (folioID != -1)
            {
                if ((FolioEntityType == 2 && accountID != -1) || FolioEntityType == 1 && reservationID != -1)
                {
                    //payment methods money validation from public folio
                    if (this != null)
                        if (AccountType == 1 || AccountType == 7)
                        {
                            // Pre-save audit pass. Each master item of ledger account type 3 that
                            // has checked, non-advance allocations in TempListFolioItemPayments
                            // causes the items those allocations point at to be marked audited
                            // before anything is written.
                            foreach (FolioItem fItem in folioItems)
                            {
                                if (TempListFolioItemPayments != null)
                                {
                                    if (fItem.masterItem && fItem.ledgeraccounttypeid == 3)
                                    {
                                        // Returns the allocations recorded under this item id, or
                                        // null when there are none. A null result skips the item.
                                        List<FolioItemPayment> tempFolioItemPayObj = TempListFolioItemPayments.getFolioItemPayObject(fItem.itemID);
                                        if (tempFolioItemPayObj != null)
                                        {
                                            // Keeps only allocations the user ticked that are not
                                            // advance deposits. For example, three allocations
                                            // where one is unticked and one is an advance deposit
                                            // leave one.
                                            List<FolioItemPayment> tempFolioItemPayObjListChecked = tempFolioItemPayObj.FindAll(
                                                    delegate(FolioItemPayment fitempay)
                                                    {
                                                        return fitempay.IsChecked && !fitempay.IsAdvanceDeposit;
                                                    }
                                                    );
                                            if (tempFolioItemPayObjListChecked.Count() > 0)
                                            {
                                                foreach (FolioItemPayment fitemPay in tempFolioItemPayObjListChecked)
                                                {
                                                    // Each checked allocation is compared against every
                                                    // folio item, so the work grows with allocations
                                                    // times items.
                                                    foreach (FolioItem fItemAppli in folioItems)
                                                    {
                                                        // The branch depends on the paying item, not on the
                                                        // inner item, so it is the same for the whole inner
                                                        // loop. With no parent payment id, the target is the
                                                        // item named by the allocation. Otherwise the target
                                                        // is the paying item's parent payment item, and the
                                                        // allocation's ItemID is not compared.
                                                        if (fItem.ParentPaymentItemID == innConstants.DefaultGuid)
                                                        {
                                                            // The target must be a master item that is not
                                                            // ignored and whose status is not 2. Items already
                                                            // at status 2 keep their status and flag.
                                                            if (fItemAppli.itemID == fitemPay.ItemID && fItemAppli.masterItem && fItemAppli.isIgnore == false
                                                                && fItemAppli.transactionStatusID != 2)
                                                            {
                                                                // The audit date is kept as a string of local time.
                                                                // GetSQLParameters converts DateAudited back with
                                                                // Convert.ToDateTime when the row is written.
                                                                fItemAppli.transactionStatusID = innConstants.AUDITED_ID;
                                                                fItemAppli.dateAudited = DateTime.Now.ToString();
                                                                {
                                                                    // Items flagged New stay New so they are still
                                                                    // inserted. Any other flag besides Update becomes
                                                                    // Update so that SaveFolioItem writes the status
                                                                    // change.
                                                                    if (fItemAppli.DirtyFlag != (int)innConstants.DirtyFlagStatus.New
                                                                                && fItemAppli.DirtyFlag != (int)innConstants.DirtyFlagStatus.Update)
                                                                    {
                                                                        fItemAppli.DirtyFlag = (int)innConstants.DirtyFlagStatus.Update;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Any folio item whose id equals the paying item's
                                                            // parent payment id is treated as the target. This
                                                            // happens once per checked allocation, so repeated
                                                            // allocations only re-apply the same change.
                                                            if (fItemAppli.itemID == fItem.ParentPaymentItemID)
                                                            {
                                                                // The parent must also not be ledger type 3, must
                                                                // have a negative aggregate amount, and must not be
                                                                // at status 2.
                                                                if (fItemAppli.masterItem && fItemAppli.isIgnore == false &&
                                                                fItemAppli.ledgeraccounttypeid != 3 && fItemAppli.amount_aggregate < 0 && fItemAppli.transactionStatusID != 2)
                                                                {
                                                                    // A card-type paying item leaves its parent's status
                                                                    // and audit date untouched.
                                                                    if (!fItem.IsCardType())
                                                                    {
                                                                        fItemAppli.transactionStatusID = innConstants.AUDITED_ID;
                                                                        fItemAppli.dateAudited = DateTime.Now.ToString();
                                                                        {
                                                                            if (fItemAppli.DirtyFlag != (int)innConstants.DirtyFlagStatus.New
                                                                                        && fItemAppli.DirtyFlag != (int)innConstants.DirtyFlagStatus.Update)
                                                                            {
                                                                                fItemAppli.DirtyFlag = (int)innConstants.DirtyFlagStatus.Update;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                // After its allocations are applied, the paying item
                                                // is audited unless it is card type. Its audit date
                                                // is stamped in both cases, but its DirtyFlag is not
                                                // changed here.
                                                if (!(fItem.IsCardType()))
                                                {
                                                    fItem.transactionStatusID = innConstants.AUDITED_ID;
                                                }
                                                fItem.dateAudited = DateTime.Now.ToString();
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    // Save pass. Items with isItemAdvanceUtilised are never written through
                    // SaveFolioItem. They can only get payment-detail rows in the else branch
                    // below.
                    foreach (FolioItem fItem in folioItems)
                    {
                        if (!fItem.isItemAdvanceUtilised)
                        {
                            // Keeps the pre-save id so updateParentPaymentItemID can still find
                            // items pointing at it after fItem.itemID is overwritten with the
                            // stored id.
                            Guid tempItemID = fItem.itemID;
                            // SaveFolioItem replaces fItem.transactionID with the database value.
                            // The getParentID calls below depend on that value to read back the
                            // stored item id.
                            SaveFolioItem(fItem, innCenterCommand1, userId, folioID);
                            // Reservation master items: fetch the stored id, rewrite references in
                            // the reservation folio set, and relink parent payments, in that
                            // order.
                            if (fItem.masterItem && pFolioEntityType == (int)innConstants.FolioType.RESERVATION)
                            {
                                itemID = getParentID(fItem.transactionID, innCenterCommand1);
                                // Must run before fItem.itemID is replaced, because
                                // updateParentItemID matches other items against the item's old
                                // id.
                                this.updateParentItemId(fItem, itemID, resFolioClassesObj, innCenterCommand1);
                                {
                                    //Start for adding parent payment id in table
                                    bool isAppliedItem = (innUserContainer != null) && innUserContainer.RunningAgedReceivables == 2
                                        && (AccountType == 1 || AccountType == 7)
                                        && (fItem.ledgeraccounttypeid != 3 && fItem.amount < 0); // applied credit/debit items 

                                    // Because && binds tighter than ||, this reads as (a cash item
                                    // whose Category is none of the listed account or reservation
                                    // categories) or isAppliedItem. For example, a cash item with
                                    // Category "Account - X" fails the first part and passes only
                                    // when isAppliedItem is true.
                                    if (fItem.ledgeraccounttypeid == (int)innConstants.LedgerAcctTypes.Cash
                                        && !fItem.Category.Equals(innConstants.STRING_ACCOUNT_UNIT_OWNER)
                                        && !fItem.Category.Equals(innConstants.STRING_ACCOUNT_CORPORATE_MEMBER)
                                        && !fItem.Category.Equals(innConstants.STRING_ACCOUNT_HOUSE)
                                        && !fItem.Category.Equals(innConstants.STRING_ACCOUNT_TRAVELAGENT)
                                        && !fItem.Category.Equals(innConstants.STRING_ACCOUNT_GROUP)
                                        && !fItem.Category.Equals(innConstants.STRING_RESERVATION)
                                        && !fItem.Category.StartsWith("Account - ")
                                        && !fItem.Category.StartsWith(innConstants.STRING_RESERVATION + " - ")
                                        ||
                                        isAppliedItem
                                    )
                                    {
                                        // Applied items are always relinked. Other qualifying cash
                                        // items are relinked only when a reservation parent exists
                                        // and the item's effective date is on or before the
                                        // reservation start date. An item dated a day after the
                                        // start is left alone.
                                        if (isAppliedItem)
                                        {
                                            updateParentPaymentItemID(fItem, folioItems, tempItemID, itemID);
                                        }
                                        else if (fItem.Parent.ReservationParent != null && fItem.dateEffective <= fItem.Parent.ReservationParent.StartDate)
                                        {
                                            updateParentPaymentItemID(fItem, folioItems, tempItemID, itemID);
                                        }
                                    }
                                    //End for adding parent payment id in table
                                }

                                // If this item was recorded as the checkout-transfer item, that
                                // field is moved to the stored id so later code refers to the
                                // saved row.
                                if (resCheckOutTransferFItemID != innConstants.DefaultGuid)
                                {
                                    if (resCheckOutTransferFItemID == fItem.itemID)
                                    {
                                        resCheckOutTransferFItemID = itemID;
                                    }
                                }

                                // From here on, the in-memory item carries the database id, and
                                // the sub-transactions below copy it.
                                fItem.itemID = itemID;
                            }
                            else if (fItem.masterItem && pFolioEntityType == (int)innConstants.FolioType.ACCOUNT)
                            {
                                // Account master items get the same id fetch. References in the
                                // account folio set are rewritten only when that set is non-null
                                // and holds at least one folio.
                                itemID = getParentID(fItem.transactionID, innCenterCommand1);
                                //Start for updating the itemID its parent account referenceID
                                if (accFolioClassesObj != null && accFolioClassesObj.HtFolioObjects.Count > 0)
                                {
                                    this.updateParentItemId(fItem, itemID, accFolioClassesObj, innCenterCommand1);
                                }//End for updating the itemID its parent account referenceID
                                // Parent payment links for account items are kept only when the
                                // parent account's AccountType string equals the GC or UnitOwners
                                // enum value written as text.
                                if (fItem.Parent.AccountParent.AccountType == ((int)innConstants.AccountType.GC).ToString() || fItem.Parent.AccountParent.AccountType == ((int)innConstants.AccountType.UnitOwners).ToString())
                                {
                                    //Start for adding parent payment id in table
                                    if ((innUserContainer != null) && innUserContainer.RunningAgedReceivables == 2
                                        && (AccountType == 1 || AccountType == 7)
                                        && fItem.ledgeraccounttypeid != 3 && fItem.amount < 0) // applied credit/debit items 
                                    {
                                        // Applied items use the same test as isAppliedItem in the
                                        // reservation branch: mode 2, AccountType 1 or 7, not
                                        // ledger type 3, and a negative amount.
                                        updateParentPaymentItemID(fItem, folioItems, tempItemID, itemID);
                                    }
                                    else if ((fItem.ledgeraccounttypeid == 3) ||
                                        (fItem.ledgeraccounttypeid != 3 && fItem.amount_aggregate < 0))
                                    {
                                        if (!fItem.Category.Equals(innConstants.STRING_ACCOUNT_UNIT_OWNER)
                                            && !fItem.Category.Equals(innConstants.STRING_ACCOUNT_CORPORATE_MEMBER)
                                            && !fItem.Category.Equals(innConstants.STRING_ACCOUNT_HOUSE)
                                            && !fItem.Category.Equals(innConstants.STRING_ACCOUNT_TRAVELAGENT)
                                            && !fItem.Category.Equals(innConstants.STRING_ACCOUNT_GROUP)
                                            && !fItem.Category.Equals(innConstants.STRING_RESERVATION)
                                            && !fItem.Category.StartsWith("Account - ")
                                            && !fItem.Category.StartsWith(innConstants.STRING_RESERVATION + " - "))
                                        {
                                            updateParentPaymentItemID(fItem, folioItems, tempItemID, itemID);
                                        }
                                    }
                                    //End for adding parent payment id in table
                                }
                                // Unlike the reservation branch, the checkout-transfer field is
                                // not remapped for account items.
                                fItem.itemID = itemID;
                            }

                            // Sub-transactions take the parent's current id before being saved
                            // under the same folio id. For a master item that is the stored id;
                            // for a non-master item it is the unchanged in-memory id.
                            foreach (FolioItem subFItem in fItem.subTransactions)
                            {
                                subFItem.itemID = fItem.itemID;
                                SaveFolioItem(subFItem, innCenterCommand1, userId, folioID);
                            }

                            // A reservation bill statement is created for ledger type 3 items
                            // whose DirtyFlag is 2 after saving, and only when associatedAccountID
                            // differs from DefaultIDMinusOne.
                            if (fItem.ledgeraccounttypeid == 3 && fItem.DirtyFlag == 2 && associatedAccountID != innConstants.DefaultIDMinusOne)
                            {
                                //create statement  
                                CreateReservationBillStatement(fItem, innCenterCommand1, userId);
                            }

                        }
                        else
                        {
                            //Added for public folio
                            if (innUserContainer != null && innUserContainer.RunningAgedReceivables == 2 && this != null)
                            {
                                if (AccountType == 1 || AccountType == 7)
                                {
                                    // Advance-utilised, non-card items in a folio that is not a
                                    // card payment only get payment-detail rows. The item row
                                    // itself is not written.
                                    if (fItem.IsCardType() == false && IsCardPayment == false && fItem.isItemAdvanceUtilised == true)
                                    {
                                        InsertPaymentDetails(System.Guid.Empty, fItem, userId, innCenterCommand1);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves one item and its sub-transactions under the given folio id. Returns the stored id
        /// for master items, or the default Guid for non-master items.
        /// </summary>
        public Guid savePaymentDetails(int folioTypeMode, FolioItem fItem, SqlCommand innCenterCommand1, int userId, int iFolioID)
        {
            Guid itemID = innConstants.DefaultGuid;
            SaveFolioItem(fItem, innCenterCommand1, userId, iFolioID);
            if (fItem.masterItem)
            {
                // Relies on the transactionID that SaveFolioItem just set. Sub-items at the next
                // step inherit this id.
                itemID = getParentID(fItem.transactionID, innCenterCommand1);
                fItem.itemID = itemID;
            }

            foreach (FolioItem subFItem in fItem.subTransactions)
            {
                subFItem.itemID = fItem.itemID;
                SaveFolioItem(subFItem, innCenterCommand1, userId, iFolioID);
            }
            return itemID;
        }

        //Method to replace the itemID within its parent folio or account referenceID

        public void updateParentItemId(FolioItem fItem, Guid ItemID, FolioClasses folioClassesObj, SqlCommand innCenterCommand1)
        {
            // Only items that reference an account or a folio are handled. For any other reference
            // type the method returns without effect.
            if (fItem.referenceTypeId == (int)innConstants.FolioItemReferenceType.ACCOUNT ||
                (fItem.referenceTypeId == (int)innConstants.FolioItemReferenceType.FOLIO))
            {
                // folioQueries is a shared field that is replaced on each call and built from
                // ConnInnUtils. The queries themselves run on innCenterCommand1.
                folioQueries = new FolioQueries(ConnInnUtils);
                string Acc_Folio = string.Empty;
                int f_ID = -1;

                if (fItem.referenceTypeId == (int)innConstants.FolioItemReferenceType.ACCOUNT)
                {
                    // For account references, referenceId identifies the account. The string from
                    // getFolioDetails is converted to int and passed with -1 to
                    // getFolioIDForAccount to get the folio id. A non-numeric string makes
                    // Convert.ToInt32 throw FormatException.
                    Acc_Folio = folioQueries.getFolioDetails(fItem.referenceId, innCenterCommand1);
                    f_ID = folioQueries.getFolioIDForAccount(-1, Convert.ToInt32(Acc_Folio), innCenterCommand1);
                }
                else
                {
                    // For folio references, referenceId is already the folio id.
                    f_ID = fItem.referenceId;
                }

                // getFolioObject can return null when the folio is not in the set. In that case
                // nothing is rewritten.
                FolioClass fTempClassObj = folioClassesObj.getFolioObject(f_ID);
                if (fTempClassObj != null)
                {
                    // The folio is rewritten first, then each of its sub-folios. The sub-folios
                    // are reached through the HtFolioObjects keys, which are cast to int.
                    this.updateParentItemID(fItem, ItemID, fTempClassObj);
                    if (fTempClassObj.SubFolios != null)
                    {
                        System.Collections.IDictionaryEnumerator foSub = null;
                        foSub = fTempClassObj.SubFolios.HtFolioObjects.GetEnumerator();
                        while (foSub.MoveNext())
                        {
                            this.updateParentItemID(fItem, ItemID, fTempClassObj.SubFolios.getFolioObject((int)foSub.Key));
                        }
                    }
                }
            }
        }

        //Method to replace the itemID within its parent folio or account referenceID
        public void updateParentPaymentItemID(FolioItem paymentItem, List<FolioItem> folioItems, Guid itemIDBeforeSave, Guid itemID)
        {
            // Scans only the top-level items of the given list. Below a matched item only one
            // level of sub-transactions is set, and those are set whatever their previous value.
            // For example, items A and B both holding old id X end with the new id Y, as do A's
            // direct children.
            foreach (FolioItem fItem in folioItems)
            {
                // Every item pointing at the pre-save id is updated, along with its
                // direct sub-transactions.
                if (fItem.ParentPaymentItemID == itemIDBeforeSave) //'if condition added for updating descendent ParentPaymentItemID
                {
                    fItem.ParentPaymentItemID = itemID;

                    //Update ParentPaymentItemID for child items of child items ie; (Tax for tax for tax)
                    foreach (FolioItem tFItem in fItem.subTransactions)
                    {
                        tFItem.ParentPaymentItemID = itemID;
                    }

                    // This is the last statement of the loop body, so the scan continues to the
                    // next item whether or not a match was found.
                    continue;
                }
            }
        }

        //Method to replace the itemID within its parent folio or account referenceID
        private void updateParentItemID(FolioItem fItem, Guid ItemID, FolioClass fTempClassObj)
        {
            // Works on the live list held by the other folio object, so changes are visible there
            // at once without any save.
            List<FolioItem> tempFItemsList = fTempClassObj.getFiloItemsList();

            //Update itemID which is based on referenceId,
            for (int j = 0; j < tempFItemsList.Count; j++)
            {
                FolioItem folioItem = tempFItemsList[j];
                // Only items owned by the folio whose id equals the saved item's referenceId are
                // examined.
                if (folioItem.Parent.FolioID == fItem.referenceId)
                {
                    // Children that pointed at the saved item's old id are redirected to the new
                    // stored id.
                    if (folioItem.parentItemID == fItem.itemID)
                        folioItem.parentItemID = ItemID;

                    // When the saved item's own parent is this item and the saved item has a GCID
                    // other than DefaultIDMinusOne, sub-transactions of that parent that point at
                    // the old id are redirected too.
                    if (fItem.parentItemID == folioItem.itemID)
                        if (fItem.GCID != innConstants.DefaultIDMinusOne) //For GC
                            foreach (FolioItem _folioItem in folioItem.subTransactions)
                            {
                                if (_folioItem.parentItemID == fItem.itemID)
                                    _folioItem.parentItemID = ItemID;
                            }
                }
            }
        }

        //***for saving folio items      
        public void SaveFolioItem(FolioItem fItem, SqlCommand innCenterCommand1, int userId, int ifolioID)
        {
            // A payment gateway helper and a fresh folioQueries are created on every call,
            // including the recursive one. Both are built from ConnInnUtils, while statements run
            // through innCenterCommand1.
            PaymentGateways PaymentGateways;
            PaymentGateways = new PaymentGateways(ConnInnUtils);

            folioQueries = new FolioQueries(ConnInnUtils);

            SqlParameter[] SQLparameters = null;
            // Items flagged NONE or TEMPORARY are skipped entirely: no query runs and no fields
            // change.
            if (fItem.DirtyFlag != (int)innConstants.DirtyFlagStatus.NONE && fItem.DirtyFlag != (int)innConstants.DirtyFlagStatus.TEMPORARY)
            {
                // New items are passed with iFlag 1 and updated items with iFlag 2, which reaches
                // the procedure as @iFlag.
                if (fItem.DirtyFlag == (int)innConstants.DirtyFlagStatus.New)
                    SQLparameters = GetSQLParameters(1, fItem, userId, ifolioID);
                else if (fItem.DirtyFlag == (int)innConstants.DirtyFlagStatus.Update)
                    SQLparameters = GetSQLParameters(2, fItem, userId, ifolioID);

                // The returned transaction id overwrites fItem.transactionID. Every later
                // getParentID call in this method depends on it.
                fItem.transactionID = folioQueries.SaveFolioItem(SQLparameters, innCenterCommand1);

                if (fItem.DirtyFlag == (int)innConstants.DirtyFlagStatus.New)
                {
                    #region credit card payment, payment gateway - GPN

                    // The card branch runs only for new items that carry payment information with
                    // a non-empty card number.
                    if (fItem.PaymentInformation != null && !fItem.PaymentInformation.CreditCardNo.Equals(string.Empty))
                    {
                        // The stored id is read before the recursive re-save, and it becomes the
                        // parent link of the gateway transaction.
                        Guid savedParentID = getParentID(fItem.transactionID, innCenterCommand1);

                        // A token is requested when no token exists and the card number passes
                        // isValidCreditCard, or when the existing token value itself passes
                        // isValidCreditCard.
                        if ((Utils.IsStringEmptyOrNull(fItem.PaymentInformation.CCTokenNo) && Utils.isValidCreditCard(fItem.PaymentInformation.CreditCardNo)) ||
                                 (!Utils.IsStringEmptyOrNull(fItem.PaymentInformation.CCTokenNo) && Utils.isValidCreditCard(fItem.PaymentInformation.CCTokenNo)
                                ))
                        {
                            try
                            {
                                // The token is cleared first, so a failed request leaves it empty
                                // rather than holding the earlier value. Exceptions are logged and
                                // the save continues.
                                fItem.PaymentInformation.CCTokenNo = string.Empty;
                                //loads the credit card token#
                                fItem.PaymentInformation.CCTokenNo = TokenProvider.GetCCToken(fItem.PaymentInformation,
                                          propertyID, FolioID, 7,
                                          2,
                                          innCenterCommand1);
                                // The log entry records only whether a token came back, writing
                                // "none" or a mask instead of the value.
                                Log.error("FolioClass: getting token Token#:" + (Utils.IsStringEmptyOrNull(fItem.PaymentInformation.CCTokenNo) ? "none" : "****"), innCenterCommand1.Connection);
                            }
                            catch (Exception ex)
                            {
                                Log.error(ex, innCenterCommand1.Connection);
                            }
                        }

                        // Records the gateway transaction. The last four digits are cut from the
                        // card number when it validates; otherwise CCLast4Digits is used. The
                        // amount is negated, so a payment item of -50.00 is recorded as 50.0. The
                        // status is AUDITED, and the returned id becomes the item's reference.
                        var CCTransactionID = PaymentGateways.savePaymentTrans(
                                 -1,
                                 ifolioID,
                                 savedParentID,
                                 fItem.PaymentInformation.CCTokenNo,
                                 Utils.isValidCreditCard(fItem.PaymentInformation.CreditCardNo) ? fItem.PaymentInformation.CreditCardNo.Substring((fItem.PaymentInformation.CreditCardNo.Length - 4), 4) : fItem.PaymentInformation.CCLast4Digits,
                                 fItem.PaymentInformation.ExpDate,
                                 fItem.PaymentInformation.NameOnCard,
                                 Convert.ToDouble(fItem.amount) * -1,
                                 null,//chargeAdvice,
                                 0,
                                 System.DateTime.Now,
                                 null,//AuthCode
                                 string.Empty,//setup
                                 null,
                                 0,
                                 true,//OverRideFlag,
                                 fItem.PaymentInformation.Address1,
                                 fItem.PaymentInformation.Address2,
                                 fItem.PaymentInformation.City,
                                 fItem.PaymentInformation.State,
                                 fItem.PaymentInformation.PostalCode,
                                 false,//Batched
                                 0,//BatchedStatusID
                                 string.Empty,//Batch#
                                 null,//ResID
                                 (int)innConstants.TransactionStatus.AUDITED,  //TransactionStatusID
                                 null,//  AuthorizationCode string
                                 null,//  ResultMessage nvarchar
                                 innCenterCommand1);

                        // The item is switched to Update with a card-payment reference and saved
                        // again so the row carries the gateway id. On that recursive call
                        // DirtyFlag is Update, so this card branch is not entered again.
                        fItem.DirtyFlag = (int)innConstants.DirtyFlagStatus.Update;
                        fItem.referenceTypeId = (int)innConstants.FolioItemReferenceType.PAYMENT_CC;
                        fItem.referenceId = CCTransactionID;

                        this.SaveFolioItem(fItem, innCenterCommand1, userId, ifolioID);

                    }

                    #endregion credit card payment, payment gateway - GPN
                    //insert payment into payment method installment (payment method from public folio)
                    if ((innUserContainer != null) && ((innUserContainer.RunningAgedReceivables == 2 && this != null && (AccountType == 1 || AccountType == 7))
                        || ((innUserContainer.IsIncrementalRelization > 0 && FolioEntityType == 1 || (FolioEntityType == 2 && ReservationParent != null && ReservationParent.IsGroup && innUserContainer.RunningAgedReceivables == 2))))
                        && !fItem.IsCardType() && (!this.IsCardPayment || fItem.Category.Equals(innConstants.STRING_ACCOUNT_ADV_DEPOSIT)))
                    {
                        InsertPaymentDetails(System.Guid.Empty, fItem, userId, innCenterCommand1);
                    }
                }
                else
                {
                    //insert payment into payment method installment (payment method from public folio)
                    if (innUserContainer != null)
                    {
                        // For updated items, the same gate also admits entity type 1 items whose
                        // itemDetail contains "Account - " and whose status is 3.
                        if ((innUserContainer.RunningAgedReceivables == 2 && this != null && (AccountType == 1 || AccountType == 7))
                            || ((innUserContainer.IsIncrementalRelization > 0 || fItem.itemDetail != null && fItem.itemDetail.Contains("Account - ") && fItem.transactionStatusID == 3) && FolioEntityType == 1 || (FolioEntityType == 2 && ReservationParent != null && ReservationParent.IsGroup && innUserContainer.RunningAgedReceivables == 2))) //to communicate only the non-master payments for post to avoid muliple amount payment entries
                        {
                            //inserting/deleting card typr;

                            if (fItem.IsCardType() && this.IsCardPayment)
                            {
                                // Card items in a card-payment folio are handled by status. Master
                                // payments at PAYMENT_CREATED get payment details inserted. Master
                                // payments at PAYMENT_VOID have their allocation entries removed
                                // from TempListFolioItemPayments, and nothing is inserted for
                                // them.
                                bool insertCardPaymntMethods = false;
                                if (fItem.masterItem && fItem.transactionStatusID == (int)innConstants.TransactionStatus.PAYMENT_CREATED)
                                {
                                    insertCardPaymntMethods = true;
                                }
                                else if (fItem.masterItem && fItem.transactionStatusID == (int)innConstants.TransactionStatus.PAYMENT_VOID)
                                {
                                    Guid itemID1 = innConstants.DefaultGuid;
                                    // If the item still has the default id, the stored id is read
                                    // from the database by transactionID. Otherwise the in-memory
                                    // id is used.
                                    if (itemID1.Equals(fItem.itemID))
                                    {
                                        itemID1 = getParentID(fItem.transactionID, innCenterCommand1);
                                    }
                                    else
                                    {
                                        itemID1 = fItem.itemID;
                                    }
                                    if (itemID1 != innConstants.DefaultGuid && TempListFolioItemPayments != null)
                                    {
                                        TempListFolioItemPayments.removeFolioItemPayObjectkeyType(itemID1);
                                    }
                                }

                                if (insertCardPaymntMethods)
                                {
                                    InsertPaymentDetails(System.Guid.Empty, fItem, userId, innCenterCommand1);
                                }
                            }

                            // With && binding tighter than ||, this groups as (not card, and
                            // either the folio is not a card payment or the category is advance
                            // deposit), or (advance deposit at status 3), or the incremental or
                            // group clause. When the last clause holds, a card item can reach both
                            // this block and the card block above.
                            if (fItem.IsCardType() == false && (this.IsCardPayment == false || fItem.Category.Equals(innConstants.STRING_ACCOUNT_ADV_DEPOSIT)) ||
                             fItem.Category.Equals(innConstants.STRING_ACCOUNT_ADV_DEPOSIT) && fItem.transactionStatusID == 3 ||
                             (innUserContainer.IsIncrementalRelization > 0 && FolioEntityType == 1 || (FolioEntityType == 2 && ReservationParent != null && ReservationParent.IsGroup && innUserContainer.RunningAgedReceivables == 2)))
                            {
                                InsertPaymentDetails(System.Guid.Empty, fItem, userId, innCenterCommand1);

                                //if it is payment type then void the itemsPosted with master parent item
                                if (FolioEntityType == 1 && innUserContainer.IsIncrementalRelization > 0 && fItem.IsFolioItemPosted && fItem.transactionStatusID == (int)innConstants.TransactionStatus.AUDITED && !fItem.IsReservationItemRoute)
                                {
                                    // After inserting details on entity type 1 with incremental
                                    // realization, audited items that are already posted and are
                                    // not reservation routes have their posts voided by item id.
                                    VoidFolioItemPost_Realization(fItem.itemID, innCenterCommand1);
                                }
                            }
                        }
                    }
                }

                //Start of changes made to set the user audited and the date audited after the void process is completed
                if (fItem.Parent.FolioType == (int)innConstants.FolioType.COMP && fItem.masterItem && fItem.transactionStatusID == 3)
                {
                    // For COMP folios, master items at status 3 have their stored id appended,
                    // followed by a comma, to itemIdForVoidedItems. Two items would give
                    // "id1,id2,".
                    Guid itemIDForVoidedItem = getParentID(fItem.transactionID, innCenterCommand1);
                    itemIdForVoidedItems = itemIdForVoidedItems + itemIDForVoidedItem.ToString() + ",";
                }
                else if (fItem.Parent.FolioType == (int)innConstants.FolioType.COMP && fItem.masterItem && fItem.DirtyFlag != (int)innConstants.DirtyFlagStatus.Update && fItem.transactionStatusID == 1)
                {
                    // New master items at status 1 in COMP folios go to itemIdForNewItems in the
                    // same comma-terminated form. Items switched to Update by the card branch are
                    // excluded by the DirtyFlag check.
                    Guid itemIDForNewItem = getParentID(fItem.transactionID, innCenterCommand1);
                    itemIdForNewItems = itemIdForNewItems + itemIDForNewItem.ToString() + ",";
                }
                //End of changes made to set the user audited and the date audited after the void process is completed
            }
        }
       
        public Guid getParentID(int transactionID, SqlCommand innCenterCommand1)
        {
            // Wraps the transaction id in a single @transactionID parameter and asks folioQueries
            // for the stored item id, using the shared command.
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = new SqlParameter("@transactionID", SqlDbType.Int);
            parameters[0].Value = transactionID;
            folioQueries = new FolioQueries(ConnInnUtils);

            return folioQueries.getParentID(parameters, innCenterCommand1);
        }

        public SqlParameter[] GetSQLParameters(int iFlag, FolioItem fItem, int userId, int iFolioID)
        {
            // Builds the 40 parameters for the item save. iFlag comes from SaveFolioItem as 1 for
            // insert or 2 for update, and every field is read from fItem, apart from the folio id,
            // user and flag arguments.
            SqlParameter[] SQLparameters = new SqlParameter[40];
            SQLparameters[0] = new SqlParameter("@iitemID", SqlDbType.UniqueIdentifier);
            SQLparameters[0].Value = fItem.itemID;

            SQLparameters[1] = new SqlParameter("@itransactionID", SqlDbType.Int);
            SQLparameters[1].Value = fItem.transactionID;

            SQLparameters[2] = new SqlParameter("@ifolioID", SqlDbType.Int);

            SQLparameters[2].Value = iFolioID;

            SQLparameters[3] = new SqlParameter("@itransactionStatusID", SqlDbType.Int);
            SQLparameters[3].Value = fItem.transactionStatusID;

            SQLparameters[4] = new SqlParameter("@iledgerAccountID", SqlDbType.Int);
            SQLparameters[4].Value = fItem.ledgeraccountID;

            SQLparameters[5] = new SqlParameter("@ndisplayCaption", SqlDbType.NVarChar);
            SQLparameters[5].Value = fItem.displayCaptionFull;

            SQLparameters[6] = new SqlParameter("@iroomID", SqlDbType.Int);
            SQLparameters[6].Value = fItem.roomID;

            SQLparameters[7] = new SqlParameter("@ireservationID", SqlDbType.Int);
            SQLparameters[7].Value = fItem.reservationID;

            SQLparameters[8] = new SqlParameter("@mamount", SqlDbType.Money);
            // The amount is sent as text formatted to two decimals, so 7.1 becomes "7.10", and the
            // provider converts it to Money.
            SQLparameters[8].Value = string.Format("{0:F2}", fItem.amount);

            SQLparameters[9] = new SqlParameter("@ddateEffective", SqlDbType.DateTime);
            // The effective date goes through getExactDateAndTime and getServerDate as strings
            // before Convert.ToDateTime parses it back.
            SQLparameters[9].Value = Convert.ToDateTime(getServerDate(getExactDateAndTime(fItem.dateEffective.ToString())));

            SQLparameters[10] = new SqlParameter("@nnote", SqlDbType.NVarChar);
            // A null or empty note is sent as DBNull.
            if (fItem.note == "" || fItem.note == null)
                SQLparameters[10].Value = System.DBNull.Value;
            else
                SQLparameters[10].Value = fItem.note;

            SQLparameters[11] = new SqlParameter("@nitemDetail", SqlDbType.NVarChar);
            if (fItem.itemDetail == "" || fItem.itemDetail == null)
                SQLparameters[11].Value = System.DBNull.Value;
            else
                SQLparameters[11].Value = fItem.itemDetail.Trim().Length > 50 ? fItem.itemDetail.Substring(0, 46) + "..." : fItem.itemDetail; ;

            SQLparameters[12] = new SqlParameter("@ddateStatement", SqlDbType.DateTime);
            // A null statement date is sent as DBNull; otherwise it is converted the same way as
            // the effective date.
            if (fItem.dateStatement == null)
                SQLparameters[12].Value = System.DBNull.Value;
            else
                SQLparameters[12].Value = Convert.ToDateTime(getServerDate(getExactDateAndTime(fItem.dateStatement)));

            SQLparameters[13] = new SqlParameter("@ireferenceID", SqlDbType.Int);
            SQLparameters[13].Value = fItem.referenceId;

            SQLparameters[14] = new SqlParameter("@ireferenceTypeID", SqlDbType.Int);
            SQLparameters[14].Value = fItem.referenceTypeId;

            SQLparameters[15] = new SqlParameter("@bmaster", SqlDbType.Bit);
           
                SQLparameters[15].Value = fItem.masterItem;
            

            SQLparameters[16] = new SqlParameter("@ddateInsert", SqlDbType.DateTime);
            // The insert date is the current local time on every call, including updates.
            SQLparameters[16].Value = Convert.ToDateTime(DateTime.Now);

            SQLparameters[17] = new SqlParameter("@nuserInsert", SqlDbType.Int);
            // A userId of -1 sends DBNull for both the inserting user and the status user.
            if (userId == -1)
                SQLparameters[17].Value = System.DBNull.Value;
            else
                SQLparameters[17].Value = userId;

            SQLparameters[18] = new SqlParameter("@ddateStatus", SqlDbType.DateTime);
            // The status date is always sent as DBNull.
            SQLparameters[18].Value = System.DBNull.Value;

            SQLparameters[19] = new SqlParameter("@nuserStatus", SqlDbType.Int);
            if (userId == -1)
                SQLparameters[19].Value = System.DBNull.Value;
            else
                SQLparameters[19].Value = userId;

            SQLparameters[20] = new SqlParameter("@iFlag", SqlDbType.Int);
            SQLparameters[20].Value = iFlag;

            SQLparameters[21] = new SqlParameter("@propertyID", SqlDbType.Int);
            SQLparameters[21].Value = fItem.propertyID;

            SQLparameters[22] = new SqlParameter("@taxItemValue", SqlDbType.Money);
            SQLparameters[22].Value = fItem.taxItemValue;

            SQLparameters[23] = new SqlParameter("@isPercent", SqlDbType.Bit);
            SQLparameters[23].Value = fItem.isPercent;

            SQLparameters[24] = new SqlParameter("@iparentItemID", SqlDbType.UniqueIdentifier);
            SQLparameters[24].Value = fItem.parentItemID;

            SQLparameters[25] = new SqlParameter("@isTaxable", SqlDbType.Bit);
            SQLparameters[25].Value = fItem.isTaxable;

            SQLparameters[26] = new SqlParameter("@isIgnore", SqlDbType.Bit);
            SQLparameters[26].Value = fItem.isIgnore;

            SQLparameters[27] = new SqlParameter("@packageQuantity", SqlDbType.Int);
            SQLparameters[27].Value = fItem.ItemQuantity;

            SQLparameters[28] = new SqlParameter("@parentLedgerAccountID ", SqlDbType.Int);
            // A parent ledger account id equal to DEFAULTIDZERO is sent as DBNull. The same rule
            // applies to the gift certificate number and the issuer below.
            if (fItem.parentLedgerAccountID == innConstants.DEFAULTIDZERO)
                SQLparameters[28].Value = System.DBNull.Value;
            else
                SQLparameters[28].Value = fItem.parentLedgerAccountID;

            SQLparameters[29] = new SqlParameter("@templateItemID", SqlDbType.UniqueIdentifier);
            SQLparameters[29].Value = fItem.TemplateItemID;

            SQLparameters[30] = new SqlParameter("@giftCertificateNo", SqlDbType.Int);
            if (fItem.GiftCertificateNo == innConstants.DEFAULTIDZERO)
                SQLparameters[30].Value = System.DBNull.Value;
            else
                SQLparameters[30].Value = fItem.GiftCertificateNo;

            SQLparameters[31] = new SqlParameter("@issuedBy", SqlDbType.Int);
            if (fItem.IssuedBy == innConstants.DEFAULTIDZERO)
                SQLparameters[31].Value = System.DBNull.Value;
            else
                SQLparameters[31].Value = fItem.IssuedBy;

            SQLparameters[32] = new SqlParameter("@issuedTo", SqlDbType.NVarChar);
            // Only an exactly empty IssuedTo becomes DBNull; any other value is passed through.
            if (fItem.IssuedTo == string.Empty)
                SQLparameters[32].Value = System.DBNull.Value;
            else
                SQLparameters[32].Value = fItem.IssuedTo;

            SQLparameters[33] = new SqlParameter("@dateAudited", SqlDbType.DateTime);
            // A null DateAudited is sent as DBNull; otherwise it is parsed with
            // Convert.ToDateTime.
            if (fItem.DateAudited == null)
                SQLparameters[33].Value = System.DBNull.Value;
            else
                SQLparameters[33].Value = Convert.ToDateTime(fItem.DateAudited);

            SQLparameters[34] = new SqlParameter("@userAudited", SqlDbType.Int);
            // A UserAudited of -1 is sent as DBNull.
            if (fItem.UserAudited == -1)
                SQLparameters[34].Value = System.DBNull.Value;
            else
                SQLparameters[34].Value = fItem.UserAudited;

            SQLparameters[35] = new SqlParameter("@DoNotRoute", SqlDbType.Bit);
            SQLparameters[35].Value = fItem.DoNotRoute;

            SQLparameters[36] = new SqlParameter("@isVAT", SqlDbType.Bit);
            SQLparameters[36].Value = fItem.isVAT;

            SQLparameters[37] = new SqlParameter("@derivedRateID", SqlDbType.Int);
            SQLparameters[37].Value = fItem.DerivedRateID;

            //Added for ParentPayment/pendingAmt Reservation/Account
            SQLparameters[38] = new SqlParameter("@ParentPaymentItemID", SqlDbType.UniqueIdentifier);
            SQLparameters[38].Value = fItem.ParentPaymentItemID;

            SQLparameters[39] = new SqlParameter("@DueDate", SqlDbType.DateTime);
            // Only the date part of DueDate is used. If the round trip through getExactDateAndTime
            // and getServerDate yields DateTime.MinValue, as for an unset DateTime, DBNull is
            // sent.
            if (DateTime.MinValue.Equals(Convert.ToDateTime(getServerDate(getExactDateAndTime((fItem.DueDate).Date.ToString())))))
                SQLparameters[39].Value = System.DBNull.Value;
            else
                SQLparameters[39].Value = Convert.ToDateTime(getServerDate(getExactDateAndTime((fItem.DueDate).Date.ToString())));

            return SQLparameters;
        }

        public void ChangeItemStatus(FolioItem fItem, int transtID, string pDateAudited, int pUserAudited)
        {
            // New items stay New so they are still inserted; any other item becomes Update. The
            // status, audit user and audit date are then overwritten with the arguments.
            if (fItem.DirtyFlag != (int)innConstants.DirtyFlagStatus.New)
                fItem.DirtyFlag = (int)innConstants.DirtyFlagStatus.Update;
            fItem.transactionStatusID = transtID;
            fItem.UserAudited = pUserAudited;
            fItem.dateAudited = pDateAudited;
        }

        #endregion

    #region Temporary items
        public void ChangeTemporaryItems(bool remove, bool isCancel)
        {
            // Does nothing when no item is selected. Otherwise the selected item first resolves
            // its own temporary sub-items. Then, if the item itself is TEMPORARY or this is a
            // cancel, it is either removed with the selection cleared, or made New and marked as
            // just added so the next save inserts it.
            if (this.selectedFolioItem != null)
            {
                this.selectedFolioItem.ChangeTemporaryItems(remove);

                if (this.selectedFolioItem.DirtyFlag == (int)innConstants.DirtyFlagStatus.TEMPORARY ||
                    isCancel)
                {
                    if (remove) //Completely remove the items
                    {
                        folioItems.Remove(selectedFolioItem);
                        selectedFolioItem = null;
                    }
                    else // don't completely remove the items but make them non-temporary
                    {
                        this.selectedFolioItem.DirtyFlag = (int)innConstants.DirtyFlagStatus.New;
                        this.selectedFolioItem.isItemAddedNow = true;
                    }
                }

            }

        }

        public void RemoveAllTemporaryItems()
        {
            // Iterates backwards so that removing an entry does not shift positions still to be
            // visited.
            for (int i = FolioItems.Count - 1; i >= 0; i--)
            {
                FolioItem fItem = FolioItems[i];

                // TEMPORARY top-level items are removed. Other changed items lose their temporary
                // sub-transactions and recompute totals with Aggregate. Items flagged NONE are
                // left alone.
                if (fItem.DirtyFlag == (int)innConstants.DirtyFlagStatus.TEMPORARY)
                    FolioItems.Remove(fItem);
                else if (fItem.DirtyFlag != (int)innConstants.DirtyFlagStatus.NONE)
                {
                    fItem.RemoveTemporarySubTrasaction();
                    fItem.Aggregate();
                }
            }
        }

        #endregion
        #region Folio Payment

        public System.Data.DataTable FolioPaymentMethods(int pClientID, int pPropertyID, int pGuestID, int pCompanyID, int pTravelAgentID, int pHouseAccountID)
        {
            // Each overload creates a fresh folioQueries and returns only the first table of the
            // resulting DataSet.
            folioQueries = new FolioQueries(ConnInnUtils);
            return folioQueries.GetFolioPaymentMethods(pClientID, pPropertyID, pGuestID, pCompanyID, pTravelAgentID, pHouseAccountID).Tables[0];
        }
        public System.Data.DataTable FolioPaymentMethodsForAdvDeposit(int pClientID, int pPropertyID, int pGuestID, int pCompanyID, int pTravelAgentID, int pHouseAccountID, System.Data.SqlClient.SqlConnection ConnInnUtils)
        {
            // Uses the connection argument, which hides the ConnInnUtils member inside this
            // method, and passes -1 for the last four query arguments.
            folioQueries = new FolioQueries(ConnInnUtils);
            return folioQueries.GetFolioPaymentMethodsForAdvDeposit(pClientID, pPropertyID, pGuestID, pCompanyID, pTravelAgentID, pHouseAccountID, -1, -1, -1, -1).Tables[0];
        }
        
        public System.Data.DataTable FolioPaymentMethods(int pClientID, int pPropertyID, int pGuestID, int pCompanyID, int pTravelAgentID, int pHouseAccountID, int pGCAccountID, int pGCID)
        {
            folioQueries = new FolioQueries(ConnInnUtils);
            return folioQueries.GetFolioPaymentMethods(pClientID, pPropertyID, pGuestID, pCompanyID, pTravelAgentID, pHouseAccountID, pGCAccountID, pGCID).Tables[0];
        }

        public System.Data.DataTable FolioPaymentMethods(int pClientID, int pPropertyID, int pGuestID, int pCompanyID, int pTravelAgentID, int pHouseAccountID, int pGCAccountID, int pGCID, int resID)
        {
            folioQueries = new FolioQueries(ConnInnUtils);
            return folioQueries.GetFolioPaymentMethods(pClientID, pPropertyID, pGuestID, pCompanyID, pTravelAgentID, pHouseAccountID, pGCAccountID, pGCID, resID).Tables[0];
        }

        public System.Data.DataTable FolioPaymentMethods(int pClientID, int pPropertyID)
        {
            folioQueries = new FolioQueries(ConnInnUtils);
            return folioQueries.GetFolioPaymentMethods(pClientID, pPropertyID).Tables[0];
        }

        public System.Data.DataTable FolioPaymentMethods(int pClientID, int pPropertyID, int FolioTypeMode)
        {
            folioQueries = new FolioQueries(ConnInnUtils);
            return folioQueries.GetFolioPaymentMethods(pClientID, pPropertyID, FolioTypeMode).Tables[0];
        }

        public System.Data.DataTable FolioPaymentMethods()
        {
            folioQueries = new FolioQueries(ConnInnUtils);
            // Uses this object's own clientID and propertyID in place of arguments.
            return folioQueries.GetFolioPaymentMethods(this.clientID, this.propertyID).Tables[0];
        }

        /// <summary>
        /// This method Get the Payment Information Done in the Folio Payment Method using Distribution Method Types..
        /// </summary>
        public System.Data.DataTable FolioPaymentMethods(int pClientID)
        {
            folioQueries = new FolioQueries(ConnInnUtils);
            return folioQueries.GetFolioPaymentMethodsForDistribution(pClientID).Tables[0];
        }

        #endregion
        public List<FolioItem> getFiloItemsList()
        {
            // Returns the folio's own list, not a copy. updateParentItemID edits items through it,
            // and removing entries here changes the folio.
            return folioItems;
        }

        public FolioItem getFolioItemForAnItem(Guid itemID)
        {
            FolioItem tempFItem = null;
            
            // Linear search over top-level items that returns the first match or null.
            // Sub-transactions are not searched.
            foreach (FolioItem fItem in FolioItems)
            {
                if (fItem.itemID == itemID)
                {
                    tempFItem = fItem;
                    break;
                }
            }
            return tempFItem;
        }

        public void updateIsIgnoreStatus(bool isIgnoreState)
        {
            foreach (FolioItem fItem in this.FolioItems)
            {
                // For cash ledger items, an advance-deposit ledger name (compared
                // case-insensitively) or a non-master item is always ignored. Every other item
                // takes isIgnoreState.
                if (fItem.ledgeraccounttypeid == (int)innConstants.LedgerAcctTypes.Cash)
                {
                    if (fItem.ledgerAccountName.Equals(innConstants.STRING_ACCOUNT_ADV_DEPOSIT, StringComparison.OrdinalIgnoreCase) || !fItem.masterItem)
                    {
                        fItem.isIgnore = true;
                    }
                    else
                    {
                        fItem.isIgnore = isIgnoreState;
                    }
                }
                else
                {
                    fItem.isIgnore = isIgnoreState;
                }
                
                // When clearing ignore, items already saved (transactionID > 0) are flagged Update
                // so the change is written. Setting ignore to true leaves DirtyFlag unchanged, so
                // that change reaches the database only if the item was already flagged.
                if (fItem.transactionID > 0 && isIgnoreState == false)
                {
                    fItem.DirtyFlag = (int)innConstants.DirtyFlagStatus.Update;
                }

                foreach (FolioItem fSubItem in fItem.subTransactions)
                {
                    // For sub-items, the ledger type and account name are taken from the parent
                    // item, but master status is the sub-item's own. A non-master sub-item of a
                    // cash parent is therefore always ignored.
                    if (fItem.ledgeraccounttypeid == (int)innConstants.LedgerAcctTypes.Cash)
                    {
                        if (fItem.ledgerAccountName.Equals(innConstants.STRING_ACCOUNT_ADV_DEPOSIT, StringComparison.OrdinalIgnoreCase) || !fSubItem.masterItem)
                        {
                            fSubItem.isIgnore = true;
                        }
                        else
                        {
                            fSubItem.isIgnore = isIgnoreState;
                        }
                    }
                    else
                    {
                        fSubItem.isIgnore = isIgnoreState;
                    }

                    if (fSubItem.transactionID > 0 && isIgnoreState == false)
                    {
                        fSubItem.DirtyFlag = (int)innConstants.DirtyFlagStatus.Update;
                    }
                }
            }
        }

    }
}
