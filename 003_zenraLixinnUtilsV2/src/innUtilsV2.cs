/*
 * Moves advance-deposit items between a folio and the reservation's account folios, and keeps
 * folios in an int-keyed table. SaveResAccountFolioChanges walks each folio held in the
 * reservation's FolioClasses table and re-points the child items of each deposit item at a target
 * folio. It flags the changed rows for update and drops the matched deposit item from this folio's
 * own item list. RollBackItemADPayments queues one voided transfer payment for a routed item on
 * the reservation folio's temporary payment list, but only under certain incremental-realization
 * or aged-receivables settings. FolioClasses wraps a lazily created Hashtable with get, set,
 * remove and clear helpers, and FolioDetails is a plain holder of name, description and mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using zenraLix.Folio.ViewModels;
using zenraLix.innUtilsV2;
using zenraLix.PaymentProcessing;

namespace zenraLix.innUtilsV2
{
    public partial class FolioClass : innUtilBase
    {
        /// <summary>
        /// For each folio in the reservation's account-folio table, routes the children of every
        /// item in advancedepositItems and advancedepositRealizedItems to targetFolio, and marks
        /// that folio modified when anything moved. A child matches when its parentItemID equals
        /// the deposit item's itemID, so one deposit item can match several children across several
        /// folios.
        /// </summary>
        private void SaveResAccountFolioChanges(Reservation currentReservation, List<FolioItem> advancedepositItems, 
          FolioClass targetFolio, List<FolioItem> advancedepositRealizedItems)
        {
            int keyType;
            FolioClass resFolioObject = null;
            // AccntFolios.HtFolioObjects is enumerated directly, so the table must be non-null
            // here, or the foreach throws a NullReferenceException.
            FolioClasses resAccountFolios = currentReservation.AccntFolios;
            foreach (DictionaryEntry de in resAccountFolios.HtFolioObjects)
            {
                // Each key is cast to int, so the table may hold only int keys, as setFolioObject
                // stores them.
                keyType = (int)de.Key;
                resFolioObject = resAccountFolios.getFolioObject(keyType, innConstants.FolioModes.ReservationMode.ToString());
                if (resFolioObject != null)
                {
                    // Both flags are reset for each folio, so the MODIFIED status set below
                    // reflects only the changes made in this folio.
                    bool dirtyFlag = false;
                    bool dirtyRealizedFlag = false;
                    foreach (FolioItem item in advancedepositItems)
                    {
                        bool itemRouted = false;
                        foreach (FolioItem fItem in resFolioObject.folioItems)
                        {
                            if (item.itemID == fItem.parentItemID)
                            {
                                // Rows that are already New or TEMPORARY keep that status, and
                                // only other rows become Update, so a New or TEMPORARY status is
                                // never overwritten.
                                if (fItem.DirtyFlag != (int)innConstants.DirtyFlagStatus.New && fItem.DirtyFlag != (int)innConstants.DirtyFlagStatus.TEMPORARY)
                                {
                                    fItem.DirtyFlag = (int)innConstants.DirtyFlagStatus.Update;
                                }
                                // Sub-transactions follow their parent under the same dirty rule
                                // and get the same referenceId, so the whole chain points at
                                // targetFolio.folioID.
                                foreach (FolioItem folioItem in fItem.subTransactions)
                                {
                                    if (folioItem.DirtyFlag != (int)innConstants.DirtyFlagStatus.New && folioItem.DirtyFlag != (int)innConstants.DirtyFlagStatus.TEMPORARY)
                                    {
                                        folioItem.DirtyFlag = (int)innConstants.DirtyFlagStatus.Update;
                                    }
                                    folioItem.referenceId = targetFolio.folioID;
                                }
                                fItem.referenceId = targetFolio.folioID;

                                dirtyFlag = true;
                                // itemRouted becomes true once any child in this folio matches,
                                // and only then is the deposit item removed below.
                                itemRouted = true;
                            }
                        }
                        if (itemRouted)
                        {
                            // Removes only the first entry in this instance's folioItems with the
                            // same itemID. counter tracks that entry's index because the loop is a
                            // foreach, and the break ends the enumeration right after RemoveAt, so
                            // the loop never moves on over the changed list.
                            int counter = 0;
                            foreach (FolioItem fItem in folioItems)
                            {
                                if (fItem.itemID == item.itemID)
                                {
                                    folioItems.RemoveAt(counter);
                                    break;
                                }
                                counter++;
                            }
                        }
                    }
                    // Realized deposit items take the same path, except that their
                    // sub-transactions get targetFolio.PropertyID as propertyID, while the parent
                    // row still gets targetFolio.folioID as referenceId.
                    foreach (FolioItem item in advancedepositRealizedItems)
                    {
                        bool realizedItemRouted = false;
                        foreach (FolioItem fItem in resFolioObject.folioItems)
                        {
                            if (item.itemID == fItem.parentItemID)
                            {
                                if (fItem.DirtyFlag != (int)innConstants.DirtyFlagStatus.New && fItem.DirtyFlag != (int)innConstants.DirtyFlagStatus.TEMPORARY)
                                {
                                    fItem.DirtyFlag = (int)innConstants.DirtyFlagStatus.Update;
                                }
                                foreach (FolioItem folioItem in fItem.subTransactions)
                                {
                                    if (folioItem.DirtyFlag != (int)innConstants.DirtyFlagStatus.New && folioItem.DirtyFlag != (int)innConstants.DirtyFlagStatus.TEMPORARY)
                                    {
                                        folioItem.DirtyFlag = (int)innConstants.DirtyFlagStatus.Update;
                                    }
                                    folioItem.propertyID = targetFolio.PropertyID;
                                }
                                fItem.referenceId = targetFolio.folioID;

                                dirtyRealizedFlag = true;
                                realizedItemRouted = true;
                            }
                        }
                        if (realizedItemRouted)
                        {
                            int counter = 0;
                            foreach (FolioItem fItem in folioItems)
                            {
                                if (fItem.itemID == item.itemID)
                                {
                                    folioItems.RemoveAt(counter);
                                    break;
                                }
                                counter++;
                            }
                        }
                    }
                    // The single | evaluates both flags, and either one being set is enough. A
                    // CLOSED folio keeps its status, and any other status becomes MODIFIED.
                    if (dirtyFlag | dirtyRealizedFlag)
                        if (resFolioObject.FolioStatus != (int)innConstants.FolioStatuses.CLOSED)
                        {
                            resFolioObject.FolioStatus = (int)innConstants.FolioStatuses.MODIFIED;
                        }
                }
            }
        }
        
        /// <summary>
        /// Setup for rollback payment of advance deposit items routed to reservation
        /// </summary>
        private void RollBackItemADPayments(FolioClass resFolioObject, FolioItem routingfitem,
          Account reservationMainAccount, FolioClass currentfolioObject, bool isSameReservationFolios)
        {
            // The route flag is set before any condition is checked, so it stays set even when no
            // payment is queued.
            routingfitem.IsReservationItemRoute = true;
            if (innUserContainer != null)
            {
                // A payment is queued in two cases. The first is when incremental realization is
                // on (IsIncrementalRelization > 0) and the reservation folio's FolioEntityType is
                // 1. The second is when the reservation folio's FolioType is 4, the main account
                // exists, its string AccountType equals the Corporate or Group enum value written
                // as a number, and aged receivables are set to IsPostingTransactions.
                if ((innUserContainer.IsIncrementalRelization > 0 && resFolioObject.FolioEntityType == 1) || (resFolioObject.FolioType == 4 && reservationMainAccount != null && ((reservationMainAccount.AccountType == ((int)innConstants.AccountTypes.IS_CORPORATE).ToString() || reservationMainAccount.AccountType == ((int)innConstants.AccountTypes.Group).ToString()) && innUserContainer.RunningAgedReceivables == (int)innConstants.RunningAgedReceivable.IsPostingTransactions)))
                {
                    if (routingfitem != null)
                    {
                        // The temporary payment list is created on first use and kept on the
                        // reservation folio, so later calls add to the same list.
                        if (resFolioObject.TempListFolioItemPayments == null)
                        {
                            resFolioObject.TempListFolioItemPayments = new FolioItemPaymentsClasses();
                        }

                        if (resFolioObject.TempListFolioItemPayments != null)
                        {
                            List<FolioItemPayment> paymentItems = new List<FolioItemPayment>();
                            FolioItemPayment folioItemPayment = new FolioItemPayment();
                            // The payment runs from this folio (FolioID and FromFolioID) to the
                            // reservation folio (ToFolioID).
                            folioItemPayment.FolioID = currentfolioObject.FolioID;
                            folioItemPayment.FromFolioID = currentfolioObject.FolioID;
                            folioItemPayment.ToFolioID = resFolioObject.FolioID;
                            folioItemPayment.IsSameReservationFolios = isSameReservationFolios;
                            folioItemPayment.FolioAccountType = resFolioObject.AccountType;
                            folioItemPayment.ItemID = routingfitem.itemID;
                            folioItemPayment.IsChecked = true;
                            folioItemPayment.ItemName = routingfitem.itemDetail;
                            folioItemPayment.PaymentItemID = innConstants.DefaultGuid;
                            // Paid and total are both the item's aggregate amount plus its
                            // aggregate taxes, so the whole item is covered: 100.00 and 8.00 give
                            // 108.00 for each.
                            folioItemPayment.PaidAmount = (routingfitem.amount_aggregate + routingfitem.amount_taxes_aggregate);
                            folioItemPayment.TotalAmount = (routingfitem.amount_aggregate + routingfitem.amount_taxes_aggregate);
                            folioItemPayment.PropertyID = routingfitem.propertyID;
                            // IsPayment is true only when the item's ledger account type equals
                            // OTHER_TYPE_2.
                            folioItemPayment.IsPayment = (routingfitem.ledgeraccounttypeid == (int)innConstants.MiscChargesTypesGroups.OTHER_TYPE_2);
                            folioItemPayment.UserInserted = SessionData.UserID;
                            // The ledger name depends on this folio's entity type but on the
                            // reservation folio's account type. For any other entity type or
                            // account type, LedgerAccountName is left unset.
                            if (FolioEntityType == (int)innConstants.FolioEntityType.Account)
                            {
                                if (resFolioObject.AccountType == (int)innConstants.AccountTypes.IS_CORPORATE)
                                {
                                    folioItemPayment.LedgerAccountName = "Acc (Corp/Mem)-Transfer";
                                }
                                if (resFolioObject.AccountType == (int)innConstants.AccountTypes.Group)
                                {
                                    folioItemPayment.LedgerAccountName = "Acc (Group)-Transfer";
                                }
                            }

                            // DateInserted takes the local time at the moment the entry is built.
                            // The entry is marked void, not an advance deposit, and a reservation
                            // route.
                            folioItemPayment.DateInserted = DateTime.Now;
                            folioItemPayment.IsAdvanceDeposit = false;
                            folioItemPayment.IsVoid = true;
                            folioItemPayment.IsReservationItemRoute = true;
                            paymentItems.Add(folioItemPayment);

                            // Stores the one-entry list on the reservation folio's temporary list,
                            // keyed by the routed item's ID.
                            resFolioObject.TempListFolioItemPayments.setFolioItemPayObject(routingfitem.itemID,
                              paymentItems);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Col11ection of FolioClass to handle folios accross all mode
    /// </summary>
    public class FolioClasses
    {
        #region CONSTRUCTOR
        public FolioClasses()
        {
        }
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Maps an int key to a FolioClass and stays null until setFolioObject runs or a table is
        /// assigned. The lookup, remove and clear methods below all accept that null.
        /// </summary>
        private Hashtable htFolioObjects;
        /// <summary>
        /// The setter replaces the whole table. Keys in an assigned table must be boxed ints,
        /// because getFolioObject(int, string) and SaveResAccountFolioChanges cast each key to int.
        /// </summary>
        public Hashtable HtFolioObjects
        {
            get { return htFolioObjects; }
            set { htFolioObjects = value; }
        }
        #endregion

        #region METHODS
        /// <summary>
        /// Set the folio object on the hashtable
        /// </summary>
        public void setFolioObject(int keyType, FolioClass folioObject)
        {
            if (htFolioObjects == null)
            {
                htFolioObjects = new Hashtable();
            }

            // Hashtable.Add throws on an existing key, so any existing entry is removed first. The
            // call therefore replaces, and the last object set for a key wins.
            if (htFolioObjects.ContainsKey(keyType))
            {
                htFolioObjects.Remove(keyType);
            }
            htFolioObjects.Add(keyType, folioObject);
        }

        /// <summary>
        /// Retrieves the folio object based on their keytype, this key type is probably the main account, 
        /// master account or reservation IDs
        /// </summary>
        public FolioClass getFolioObject(int keyType)
        {
            // Returns null both when the table is null and when the key is absent, so callers
            // cannot tell these two cases apart.
            if (checkKeyTypeExists(keyType))
            {
                return (FolioClass)htFolioObjects[keyType];
            }
            return null;
        }

        /// <summary>
        /// Validate folio key if exists in hashtable
        /// </summary>
        public bool checkKeyTypeExists(int keyType)
        {
            return htFolioObjects != null && htFolioObjects.ContainsKey(keyType);
        }

        /// <summary>
        /// Validate folio key if exists in hashtable with same folio mode
        /// </summary>
        public bool checkKeyTypeExists(int keyType, string folioMode)
        {
            // Returns true only when the key is present and the mode-aware lookup returns an
            // object; otherwise it returns false.
            bool existTFl = false;
            if (checkKeyTypeExists(keyType))
            {
                if (getFolioObject(keyType, folioMode) != null)
                {
                    existTFl = htFolioObjects.ContainsKey(keyType);
                }
                else
                {
                    existTFl = false;
                }
            }
            return existTFl;
        }

        /// <summary>
        /// Remove the folio object base on key type
        /// </summary>
        public void removeFolioObjectkeyType(int keyType)
        {
            // An absent key or a null table is ignored, so repeating the call has no further
            // effect.
            if (checkKeyTypeExists(keyType))
            {
                htFolioObjects.Remove(keyType);
            }
        }

        /// <summary>
        /// Clear the hashtbale
        /// </summary>
        public void clearHashTable()
        {
            // Empties the existing table rather than dropping it, so HtFolioObjects stays non-null
            // once it has been created.
            if (htFolioObjects != null)
            {
                htFolioObjects.Clear();
            }
        }

        /// <summary>
        /// Get the folio object by keytype and folio mode value
        /// </summary>
        public FolioClass getFolioObject(int keyType, string folioMode)
        {
            int key;
            FolioClass folio = null;
            // When htFolioObjects is null, an empty table is scanned and the result is null. Keys
            // in a Hashtable are unique, so at most one entry matches and folio ends as that
            // entry's object; the FolioMode comparison only ends the scan early.
            foreach (DictionaryEntry de in htFolioObjects ?? new Hashtable())
            {
                key = (int)de.Key;
                if (key == keyType)
                {
                    folio = getFolioObject(key);
                    if (folio.FolioMode.Equals(folioMode))
                    {
                        break;
                    }
                }
            }
            return folio;
        }
        #endregion
    }

    /// <summary>
    /// Has no members beyond an empty public constructor.
    /// </summary>
    public class FolioConstants
    {
        #region CONSTRUCTOR
        public FolioConstants()
        {

        }
        #endregion
    }

    /// <summary>
    /// Folio Details class
    /// </summary>
    public class FolioDetails
    {
        #region CONSTRUCTOR
        public FolioDetails()
        {
        }
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Plain backing fields behind pass-through properties, with no validation, so null strings
        /// and any int mode are accepted.
        /// </summary>
        private string folioName;

        public string FolioName
        {
            get { return folioName; }
            set { folioName = value; }
        }
        private string folioDescription;

        public string FolioDescription
        {
            get { return folioDescription; }
            set { folioDescription = value; }
        }
        private int folioDetailMode;

        public int FolioDetailMode
        {
            get { return folioDetailMode; }
            set { folioDetailMode = value; }
        }
        #endregion
    }
}
