/*
 * Works out taxes and fees for a folio's items and creates, orders and saves folio items.
 * CalculateTaxes and CalculateFees pick out newly inserted master items, wrap them in a
 * FolioBuilderRequest (filled partly by AutoMapper from the reservation), and send them to
 * folioBuilderClient. The items that come back are merged in: taxes become each item's
 * sub-transactions, and fees are stamped and slotted into the folio list by date. The
 * item-creation methods share the same steps. Each gets a new id from GetNextItemID and a
 * DirtyFlag, then goes into this folio's folioItems through AddFolioItemInDateOrder.
 * SaveFolioDetails later persists the folio, its changed items and every sub-folio through
 * FolioQueries.
 */
using AutoMapper;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;
using zenraLix.innUtilsV2.DTO;

namespace zenraLix.innUtilsV2
{
    public partial class FolioClass : innUtilBase
    {
        #region methods
        /// <summary>
        /// Only items passed by GetFolioItemsEligibleForTaxes are sent to the builder and changed;
        /// other items in fItemList keep their sub-transactions and amounts. When reservation is
        /// null, account must be non-null, because the request is then built from
        /// account.CurrentFolio.
        /// </summary>
        public void CalculateTaxes(List<FolioItem> fItemList, Reservation currentReservation, Account account = null)
        {
            var applicableTaxableFolioItems = GetFolioItemsEligibleForTaxes(fItemList);
            var taxBuilderRequest = BuildFolioBuilderRequest(currentReservation, applicableTaxableFolioItems, account);

            // The builder returns its own list, and each eligible item is found in it again by
            // itemID in BuildTaxSubTransactions. An item missing from the result makes that step
            // throw ArgumentException after earlier items may already have been updated.
            var calculatedTaxFolioItems = folioBuilderClient.FolioChargeBuilder<List<FolioItem>, FolioBuilderRequest>(taxBuilderRequest, applicableTaxableFolioItems);

            UpdateFolioItemsWithCalculatedTaxes(applicableTaxableFolioItems, calculatedTaxFolioItems);
        }

        /// <summary>
        /// Nothing happens when no item is eligible or the builder returns no fees. Otherwise the
        /// returned fees are stamped by UpdateFeeItems and then merged into folio.FolioItems.
        /// Stamping has to come first, because the merge reads the fees' dateEffective and
        /// transactionStatusID.
        /// </summary>
        public void CalculateFees(FolioClass folio, Reservation reservation)
        {
            var applicableFolioItems = GetFolioItemsEligibleForFees(folio.FolioItems);
            if (applicableFolioItems.Any())
            {
                var feeBuilderRequest = BuildFeeBuilderRequest(reservation, applicableFolioItems);
                var calculatedFeeFolioItems = folioBuilderClient.FolioChargeBuilder<List<FolioItem>, FolioBuilderRequest>(feeBuilderRequest, applicableFolioItems);

                if (calculatedFeeFolioItems.Any())
                {
                    UpdateFeeItems(reservation, applicableFolioItems, calculatedFeeFolioItems);
                    UpdateFolioItemsList(folio, calculatedFeeFolioItems);
                }
            }
        }

        /// <summary>
        /// Tax requests always use the Roombooking ledger type and the UpdateTaxAmount build type.
        /// The entity type and the remaining context depend on whether a reservation is given.
        /// </summary>
        private FolioBuilderRequest BuildFolioBuilderRequest(Reservation reservation, List<FolioItem> folioItems, Account account)
        {
            var templateContext = new FolioBuilderRequest()
            {
                LedgerAccountType = LedgerAccountType.Roombooking,
                FolioItemBuildType = FolioItemBuildType.UpdateTaxAmount,
                FolioEntityType = reservation != null ? zenraLix.Folio.ViewModels.Enums.FolioEntityType.Folio : zenraLix.Folio.ViewModels.Enums.FolioEntityType.AccountFolios,
                FolioItems = folioItems
            };

            if (reservation != null)
            {
                // AutoMapper maps the reservation onto the existing templateContext and returns
                // it. The ledger, build type and FolioItems set above travel on the same object.
                return mapper.Map<Reservation, FolioBuilderRequest>(reservation, templateContext);
            }
            else
            {
                // Account path: the property comes from this folio, and the account type is cast
                // from CurrentFolio.AccountType. A null account throws here.
                templateContext.PropertyId = PropertyID;
                templateContext.Account = new AccountContext()
                {
                    AccountType = (zenraLix.Folio.ViewModels.Enums.AccountType)account.CurrentFolio.AccountType
                };
                return templateContext;
            }
        }

        /// <summary>
        /// Fee requests always target a reservation folio with RecalculateCharges. The reservation
        /// is mapped onto the template, so a reservation is required.
        /// </summary>
        private FolioBuilderRequest BuildFeeBuilderRequest(Reservation reservation, List<FolioItem> folioItems)
        {
            var templateContext = new FolioBuilderRequest()
            {
                LedgerAccountType = LedgerAccountType.Fees,
                FolioItemBuildType = FolioItemBuildType.UpdateMasterAmountNotAutoAdlustments,
                FolioEntityType = zenraLix.Folio.ViewModels.Enums.FolioEntityType.Folio,
                Reservation = new ReservationContext()
                {
                    RecalculateOption = RecalculateOption.RecalculateCharges
                },
                FolioItems = folioItems
            };

            return mapper.Map<Reservation, FolioBuilderRequest>(reservation, templateContext);
        }

        /// <summary>
        /// Makes each returned fee look like a posted, automatic master item of this folio.
        /// Category takes the ledger account name the builder returned before ledgerAccountName is
        /// overwritten with "Fees", so the order of these two assignments matters. For example, a
        /// returned name of "Resort" becomes Category "Resort" with ledgerAccountName "Fees".
        /// </summary>
        private void UpdateFeeItems(Reservation reservation, List<FolioItem> folioItems, List<FolioItem> applicableFees)
        {
            foreach (var fee in applicableFees)
            {
                fee.Category = fee.ledgerAccountName;
                fee.CategoryID = fee.ledgeraccountID;
                fee.isAutomatic = true;
                fee.isIncludedInGrid = true;
                fee.IssuedTo = string.Empty;
                fee.ItemQuantity = 1;
                fee.ledgerAccountName = LedgerAccountType.Fees.ToString();
                // folioItems is never empty here, because CalculateFees calls this only after
                // applicableFolioItems.Any().
                fee.propertyID = folioItems.FirstOrDefault().propertyID;
                fee.roomID = reservation.RoomID;
                // The fee first takes the reservation's room, then the room of the assignment
                // whose effective calendar date equals fee.dateEffective exactly. A fee carrying a
                // time of day matches no assignment and keeps the reservation room.
                RoomAssignment roomAssignment = reservation.RoomsAssignmentList
                            .Cast<RoomAssignment>()
                            .ToList()
                            .FirstOrDefault(x => Convert.ToDateTime(x.dateEffective).Date == fee.dateEffective);
                if (roomAssignment != null)
                {
                    // The assignment's roomID is a string and is parsed with int.Parse, which
                    // throws on non-numeric text.
                    fee.roomID = int.Parse(roomAssignment.roomID);
                    fee.roomNumber = roomAssignment.roomNumber;
                }
                fee.transactionStatusID = 1;//Posted
                fee.Parent = this;
                fee.masterItem = true;
            }
        }

        /// <summary>
        /// Merges date-sorted fees into the folio list and assumes the existing items are already
        /// in date order. For example, existing items dated 1, 2 and 4 with fees dated 2 and 3: fee
        /// 2 pulls items 1 and 2 and is then added, fee 3 finds item 4 later and is added, and item
        /// 4 is appended last, giving 1, 2, fee2, fee3, 4.
        /// </summary>
        private void UpdateFolioItemsList(FolioClass folio, List<FolioItem> applicableFees)
        {
            // Sorts the builder's list in place. List.Sort is not stable, so fees sharing a date
            // may change their relative order.
            applicableFees.Sort((x, y) => DateTime.Compare(x.dateEffective, y.dateEffective));
            var queue = new Queue<FolioItem>(folio.FolioItems);
            var feesQueue = new Queue<FolioItem>(applicableFees);
            var actualTransactions = new List<FolioItem>();
            while (feesQueue.Count > 0)
            {
                FolioItem fee = feesQueue.Peek();
                // An item with transactionStatusID 3 at the head of the queue is moved forward
                // whatever its date, so it lands before the current fee.
                while (queue.Count > 0 && (queue.Peek().dateEffective <= fee.dateEffective || queue.Peek().transactionStatusID == 3))
                {
                    actualTransactions.Add(queue.Dequeue());
                }
                // Takes every fee with the same date in one pass, including the peeked one. At
                // least one fee leaves the queue each round, so the outer loop always ends.
                while (feesQueue.Count > 0 && feesQueue.Peek().dateEffective == fee.dateEffective)
                {
                    actualTransactions.Add(feesQueue.Dequeue());
                }
            }
            // Existing items dated after the last fee are kept, in their order, at the end.
            actualTransactions.AddRange(queue);
            folio.FolioItems = actualTransactions;
        }

        /// <summary>
        /// Each eligible item's sub-transactions are replaced outright by the mapped list from
        /// BuildTaxSubTransactions. Aggregate is then called on the item so it works from the new
        /// sub-transactions.
        /// </summary>
        private void UpdateFolioItemsWithCalculatedTaxes(List<FolioItem> folioItems, List<FolioItem> calculatedTaxes)
        {
            //Update original file items with calculated tax sub items and calculated amounts for applicable taxable items
            foreach (var folioItem in folioItems)
            {
                var taxSubTransactions = BuildTaxSubTransactions(this, folioItem, calculatedTaxes);
                folioItem.subTransactions = taxSubTransactions;
                folioItem.Aggregate();
            }
        }

        /// <summary>
        /// Finds the builder's copy of folioItem by itemID and throws if there is none. An item
        /// without its own sub-transactions takes the flat mapping; an item with them (a bundle)
        /// takes the ordered mapping.
        /// </summary>
        private List<FolioItem> BuildTaxSubTransactions(FolioClass folio, FolioItem folioItem, List<FolioItem> calculatedTaxes)
        {
            var actualSubTransactions = new List<FolioItem>();
            var matchingFolioItemWithCalculatedTaxes = calculatedTaxes.FirstOrDefault(t => t.itemID == folioItem.itemID);

            if (matchingFolioItemWithCalculatedTaxes == null)
            {
                throw new ArgumentException("Could not found a matching folio item in calculated taxes");
            }

            // With no calculated sub-transactions an empty list is returned, and the caller
            // assigns it. Any sub-transactions the item had are dropped and its amount stays
            // unchanged.
            if (!matchingFolioItemWithCalculatedTaxes.subTransactions.Any())
            {
                return actualSubTransactions;
            }

            var mappedItems = !folioItem.subTransactions.Any() ?
                MapNotBundleTaxItems(matchingFolioItemWithCalculatedTaxes, folioItem, folio) :
                MapBundleTaxItems(matchingFolioItemWithCalculatedTaxes, folioItem, folio);

            actualSubTransactions.AddRange(mappedItems);

            // The builder's amount replaces the item's own amount only when at least one returned
            // tax is marked isVAT. Without VAT the original amount is kept.
            if (matchingFolioItemWithCalculatedTaxes.subTransactions.Where(x => x.isVAT).Any())
            {
                UpdateParentFolioItemAmountWithCalculatedTaxAmount(folioItem, matchingFolioItemWithCalculatedTaxes);
            }

            return actualSubTransactions;
        }

        /// <summary>
        /// Map folio item with bundle items to tax folio item
        /// </summary>
        /// <param name="folioItemWithTaxes"></param>
        /// <param name="originalFolioItem"></param>
        /// <param name="parentFolio"></param>
        /// <returns></returns>
        /// <example>
        /// Apply Discount
        //                          Discount          =>  Discount
        //    Discount              Suite Upgrade     =>  Suite Upgrade
        //    Suite Upgrade         Tax 1             =>  Tax 1
        //                          Tax 2             =>  Tax 2
        /// </example>
        private List<FolioItem> MapBundleTaxItems(FolioItem folioItemWithTaxes, FolioItem originalFolioItem, FolioClass parentFolio)
        {
            // Expects the builder's sub-transactions in a fixed order: the master's taxes first,
            // then each bundle sub-item followed by its own taxes. For example, Discount with
            // sub-item Upgrade and returned [TaxA, Upgrade, TaxB] gives [TaxA, original Upgrade,
            // TaxB].
            var mappedItems = new List<FolioItem>();
            var queue = new Queue<FolioItem>(folioItemWithTaxes.subTransactions);

            // The master's taxes are the leading entries whose parentLedgerAccountID equals the
            // master's ledgeraccountID. There may be none.
            var masterCalculatedTaxSubTransactions = DequeueCalculatedTaxItems(queue, originalFolioItem.ledgeraccountID);
            masterCalculatedTaxSubTransactions.ForEach(tax => UpdateCalculatedTaxTransaction(tax, originalFolioItem, parentFolio));
            mappedItems.AddRange(masterCalculatedTaxSubTransactions);

            foreach (var taxableSubItem in originalFolioItem.subTransactions)
            {
                // Each original sub-item must match the queue head by itemID and ledgeraccountID.
                // A mismatch or an empty queue means the structures disagree and the method
                // throws.
                if (!queue.Any() || taxableSubItem.itemID != queue.Peek().itemID || taxableSubItem.ledgeraccountID != queue.Peek().ledgeraccountID)
                {
                    throw new InvalidOperationException("Taxes for Incidentals are not calculated in correct order");
                }
                // The original sub-item object is kept in the output, not the builder's copy. Its
                // amount takes the builder's value only when one of its taxes is VAT.
                mappedItems.Add(taxableSubItem);
                FolioItem taxableSubItemWithTaxes = queue.Dequeue();
                var taxSubTransactions = DequeueCalculatedTaxItems(queue, taxableSubItemWithTaxes.ledgeraccountID);

                if (taxSubTransactions.Any())
                {
                    taxSubTransactions.ForEach(tax => UpdateCalculatedTaxTransaction(tax, taxableSubItem, parentFolio));
                    mappedItems.AddRange(taxSubTransactions);

                    if (taxSubTransactions.Any(t => t.isVAT))
                    {
                        taxableSubItem.amount = taxableSubItemWithTaxes.amount;
                    }
                }
            }

            // Entries the original bundle did not account for are treated as an ordering error.
            if (queue.Any())
            {
                throw new InvalidOperationException("Taxes for Incidentals are not calculated in correct order");
            }

            return mappedItems;
        }

        /// <summary>
        /// Takes the run of entries at the head of the queue that meet all four conditions, and
        /// stops at the first entry that fails one. For example, queue [T1(type 4, parent 7),
        /// T2(type 4, parent 7), S] with parent 7 returns T1 and T2 and leaves S at the head. An
        /// empty queue or a parent id of 0 or less returns an empty list without calling Peek.
        /// </summary>
        private List<FolioItem> DequeueCalculatedTaxItems(Queue<FolioItem> queue, int parentLedgerAccountId)
        {
            var taxSubTransactions = new List<FolioItem>();
            if (!queue.Any() || parentLedgerAccountId <= 0)
            {
                return taxSubTransactions;
            }

            for (var item = queue.Peek();
                item.ledgeraccounttypeid == 4
                && item.parentLedgerAccountID == parentLedgerAccountId
                && item.referenceId > 0
                && item.CategoryID > 0;
                item = queue.Peek())
            {
                taxSubTransactions.Add(item);
                queue.Dequeue();
                // The loop's step calls Peek, which throws on an empty queue, so the loop must
                // break as soon as the last entry is taken.
                if (!queue.Any())
                {
                    break;
                }
            }

            return taxSubTransactions;
        }

        /// <summary>
        /// Map folio item with no bundle items to tax folio item 
        /// </summary>
        /// <param name="folioItemWithTaxes"></param>
        /// <param name="folioItem"></param>
        /// <param name="folio"></param>
        /// <returns></returns>
        /// <example>
        /// Apply Discount
        //                          Tax 1 => Discount Tax 1
        //    Discount              Tax 2 => Discount Tax 2
        /// </example>
        private List<FolioItem> MapNotBundleTaxItems(FolioItem folioItemWithTaxes, FolioItem folioItem, FolioClass folio)
        {
            // Returns the builder's own list object after each tax is mapped from the taxable
            // item. No copy is made here.
            var calculatedTaxSubTransactions = folioItemWithTaxes.subTransactions;
            calculatedTaxSubTransactions.ForEach(tax => UpdateCalculatedTaxTransaction(tax, folioItem, folio));
            return calculatedTaxSubTransactions;
        }

        private void UpdateParentFolioItemAmountWithCalculatedTaxAmount(FolioItem folioItem, FolioItem matchingFolioItemWithCalculatedTaxes)
        {
            folioItem.amount = matchingFolioItemWithCalculatedTaxes.amount;
        }

        /// <summary>
        /// Parent is set to the folio before AutoMapper copies fields from the taxable item onto
        /// the tax. Which fields are copied depends on the mapper configuration.
        /// </summary>
        private void UpdateCalculatedTaxTransaction(FolioItem calculatedTaxFolioItem, FolioItem folioItem, FolioClass folio)
        {
            calculatedTaxFolioItem.Parent = folio;
            mapper.Map(folioItem, calculatedTaxFolioItem);
        }

        /// <summary>
        /// Get applicable folio items for automatic taxes
        /// </summary>
        /// <param name="folioItems"></param>
        /// <returns></returns>
        private List<FolioItem> GetFolioItemsEligibleForTaxes(List<FolioItem> folioItems)
        {
            // Only master items that are newly inserted (DirtyFlag 2), not in transaction status 2
            // or 3, and of an allowed ledger type are sent for tax calculation.
            return folioItems
                .Where(x => x.transactionStatusID != 3 &&
                            x.transactionStatusID != 2 &&
                            x.DirtyFlag == 2 &&
                            IsLedgerAccountTypeIdEligibleForTaxes(x.ledgeraccounttypeid) &&
                            x.masterItem)
                .ToList();
        }

        /// <summary>
        /// Get folio items applicable to be processed in fee builder
        /// </summary>
        /// <param name="folioItems"></param>
        /// <returns></returns>
        private List<FolioItem> GetFolioItemsEligibleForFees(List<FolioItem> folioItems)
        {
            // Fee items differ from tax items in two ways: status 2 is allowed, and only ledger
            // type 2 automatic master items with DirtyFlag 2 qualify.
            return folioItems
                .Where(f => f.transactionStatusID != 3 &&
                            f.DirtyFlag == 2 &&
                            f.ledgeraccounttypeid == 2 &&
                            f.isAutomatic &&
                            f.masterItem
                ).ToList();
        }

        /// <summary>
        /// Get all ledger accounts types that can be applicable for taxes
        /// </summary>
        /// <param name="ledgerAccountTypeId"></param>
        /// <returns></returns>
        private bool IsLedgerAccountTypeIdEligibleForTaxes(int ledgerAccountTypeId)
        {
            // Seven type ids are accepted. Types 3 and 5, which CreateNewPaymentItem and the
            // transfer methods assign, are not, so those items are never taxed.
            return ledgerAccountTypeId == 2/*PropertyRevenue*/ ||
                   ledgerAccountTypeId == 1 /*Asset*/ ||
                   ledgerAccountTypeId == 10 /*PropertyLiability*/ ||
                   ledgerAccountTypeId == 11 /*BrandedLiability*/ ||
                   ledgerAccountTypeId == 12 /*BrandedRevenue*/ ||
                   ledgerAccountTypeId == 13/*BrandedAsset*/ ||
                   ledgerAccountTypeId == 16; /*Fee*/
        }

        /// <summary>
        /// Builds an unsaved item (DirtyFlag 2) for this folio, inserts it into folioItems by date
        /// and returns it. The item id always comes from GetNextItemID.
        /// </summary>
        public FolioItem CreateFolioItem(int itemID, DateTime dateEffective, string ledgerAccountChosen, int ledgerAccountID,
          string displayCaption, int roomId, string roomNumber, int referenceId, int referenceTypeId, double amount,
          string transactionstatus, int iFolioEntityType, bool isTaxable, int ledgerType, int rtComponentQuantity, int giftCertificateNo, int issuedBy, string issuedTo, int derivedRateID)
        {
            var newFolioItem = new FolioItem(true, this);
            newFolioItem.itemID = GetNextItemID();
            newFolioItem.transactionID = innConstants.DefaultIDMinusOne;

            // A status string ending in "1.gif" gives status 1, and any other text gives 2. A null
            // string throws.
            if (transactionstatus.EndsWith("1.gif"))
            {
                newFolioItem.transactionStatusID = 1;
            }
            else
            {
                newFolioItem.transactionStatusID = 2;
            }

            newFolioItem.dateEffective = dateEffective;
            newFolioItem.ledgerAccountName = ledgerAccountChosen;
            newFolioItem.ledgeraccountID = ledgerAccountID;
            newFolioItem.ledgeraccounttypeid = ledgerType;
            newFolioItem.Category = ledgerAccountChosen;
            newFolioItem.CategoryID = ledgerAccountID;
            newFolioItem.displayCaption = displayCaption;
            newFolioItem.GiftCertificateNo = giftCertificateNo;
            newFolioItem.IssuedBy = issuedBy;
            newFolioItem.IssuedTo = issuedTo;
            newFolioItem.DerivedRateID = derivedRateID;

            // The room is set when the folio's folioEntityType is 1, and when it is 2 only if
            // roomNumber is not null. Otherwise the room fields keep their defaults.
            if (folioEntityType == 1)
            {
                newFolioItem.roomID = roomId;
                newFolioItem.roomNumber = roomNumber;
            }
            else if (folioEntityType == 2 && roomNumber != null)
            {
                newFolioItem.roomID = roomId;
                newFolioItem.roomNumber = roomNumber;
            }
            newFolioItem.propertyID = PropertyID;

            // referenceId and referenceTypeId are copied together, and only when referenceTypeId
            // is not DefaultIDMinusOne.
            if (referenceTypeId != innConstants.DefaultIDMinusOne)
            {
                newFolioItem.referenceId = referenceId;
                newFolioItem.referenceTypeId = referenceTypeId;
            }

            newFolioItem.amount = Utils.getRoundValue(amount);
            newFolioItem.ItemQuantity = rtComponentQuantity;

            // Details
            newFolioItem.DirtyFlag = 2;
            newFolioItem.isIncludedInGrid = true;

            // Inserting in date order keeps folioItems sorted, which the merge in
            // UpdateFolioItemsList relies on.
            this.AddFolioItemInDateOrder(this.folioItems, newFolioItem);

            return newFolioItem;
        }

        /// <summary>
        /// Same steps as the overload above except that DerivedRateID is not set, so a change to
        /// one overload usually belongs in both.
        /// </summary>
        public FolioItem CreateFolioItem(int itemID, DateTime dateEffective, string ledgerAccountChosen, int ledgerAccountID,
            string displayCaption, int roomId, string roomNumber, int referenceId, int referenceTypeId, double amount,
            string transactionstatus, int iFolioEntityType, bool isTaxable, int ledgerType, int rtComponentQuantity, int giftCertificateNo, int issuedBy, string issuedTo)
        {
            var newFolioItem = new FolioItem(true, this);
            newFolioItem.itemID = GetNextItemID();
            newFolioItem.transactionID = innConstants.DefaultIDMinusOne;

            if (transactionstatus.EndsWith("1.gif"))
            {
                newFolioItem.transactionStatusID = 1;
            }
            else
            {
                newFolioItem.transactionStatusID = 2;
            }

            newFolioItem.dateEffective = dateEffective;
            newFolioItem.ledgerAccountName = ledgerAccountChosen;
            newFolioItem.ledgeraccountID = ledgerAccountID;
            newFolioItem.ledgeraccounttypeid = ledgerType;
            newFolioItem.Category = ledgerAccountChosen;
            newFolioItem.CategoryID = ledgerAccountID;
            newFolioItem.displayCaption = displayCaption;
            newFolioItem.GiftCertificateNo = giftCertificateNo;
            newFolioItem.IssuedBy = issuedBy;
            newFolioItem.IssuedTo = issuedTo;

            if (folioEntityType == 1)
            {
                newFolioItem.roomID = roomId;
                newFolioItem.roomNumber = roomNumber;
            }
            else if (folioEntityType == 2 && roomNumber != null)
            {
                newFolioItem.roomID = roomId;
                newFolioItem.roomNumber = roomNumber;
            }
            newFolioItem.propertyID = PropertyID;

            if (referenceTypeId != innConstants.DefaultIDMinusOne)
            {
                newFolioItem.referenceId = referenceId;
                newFolioItem.referenceTypeId = referenceTypeId;
            }

            newFolioItem.amount = Utils.getRoundValue(amount);
            newFolioItem.ItemQuantity = rtComponentQuantity;

            // Details
            newFolioItem.DirtyFlag = 2;
            newFolioItem.isIncludedInGrid = true;

            this.AddFolioItemInDateOrder(this.folioItems, newFolioItem);

            return newFolioItem;
        }

        /// <summary>
        /// Inserts the item before the first entry dated strictly later, so it goes after any
        /// entries with the same date. For example, dates [1,3,3,5] with a new 3 give i = 3,
        /// producing [1,3,3,new,5]. An empty list takes the item at index 0.
        /// </summary>
        public void AddFolioItemInDateOrder(List<FolioItem> fItems, FolioItem fItem)
        {
            int i = 0;

            for (int j = 0; j < fItems.Count; j++)
            {
                FolioItem tmpFItem = fItems[j];

                if (fItem.dateEffective < tmpFItem.dateEffective)
                    break;

                i = j + 1;
            }

            fItems.Insert(i, fItem);
        }

        public void createTransferFolioItem(string itemID, DateTime dateEffective, string ledgerAccountChosen, string ledgerAccountID, string displayCaption,
            string referenceId, string referenceTypeId, string amount, string property, FolioItem fTransferItem, string pAccountID, int pFolioEntityType, FolioClass resMasterFolio, bool isTaxable)
        {

            var newFolioItem = new FolioItem(true, this);
            newFolioItem.itemID = GetNextItemID(); //id
            newFolioItem.transactionID = -1;
            // Status and, below, DueDate are read from fTransferItem before any null check, so a
            // null source throws here.
            newFolioItem.transactionStatusID = fTransferItem.transactionStatusID;
            newFolioItem.dateEffective = dateEffective;
            newFolioItem.ledgerAccountName = ledgerAccountChosen;
            newFolioItem.ledgeraccountID = Convert.ToInt32(ledgerAccountID);
            newFolioItem.ledgeraccounttypeid = 5;
            newFolioItem.Category = ledgerAccountChosen;
            newFolioItem.CategoryID = Convert.ToInt32(ledgerAccountID);
            newFolioItem.displayCaption = displayCaption;
            newFolioItem.itemDetail = displayCaption;
            newFolioItem.propertyID = Convert.ToInt32(property);
            newFolioItem.referenceId = Convert.ToInt32(referenceId);

            // A null referenceTypeId leaves the item's default reference type.
            if (referenceTypeId != null)
            {
                newFolioItem.referenceTypeId = Convert.ToInt32(referenceTypeId);
            }

            newFolioItem.amount = Utils.getRoundValue(Convert.ToDouble(amount));
            if (fTransferItem != null)
            {
                newFolioItem.parentItemID = fTransferItem.itemID;
            }
            else 
            {
                newFolioItem.parentItemID = innConstants.DefaultGuid;
            }
            newFolioItem.DirtyFlag = 2;
            newFolioItem.UserUpdateDate = DateTime.Now;
            newFolioItem.UserUpdateName = innUserContainer.UserName;
            newFolioItem.isIncludedInGrid = true;
            newFolioItem.DueDate = fTransferItem.DueDate.Date;

            this.AddFolioItemInDateOrder(folioItems, newFolioItem);

            if (fTransferItem != null)
            {
                foreach (FolioItem relSubTr in fTransferItem.subTransactions)
                {
                    // The list is positional, so CreateNewSubTransaction depends on this order of
                    // entries.
                    var allFields = new ArrayList();
                    allFields.Add(relSubTr.dateEffective.ToString());
                    allFields.Add(relSubTr.ledgeraccountID.ToString());
                    allFields.Add(relSubTr.ledgerAccountName.ToString());
                    // The amount is negated in the field list and again assigned at the end of
                    // this loop. A source amount of 12.5 gives -12.5 both times.
                    allFields.Add((-relSubTr.amount).ToString());
                    allFields.Add(relSubTr.displayCaption.ToString());
                    allFields.Add(relSubTr.note.ToString());
                    allFields.Add((false).ToString());
                    allFields.Add("0.00");
                    allFields.Add(false);
                    allFields.Add(string.Empty);
                    allFields.Add(false);
                    // The new parent's transactionID is -1 at this point, so sub-transactions are
                    // linked by the new item's id.
                    var fSub = newFolioItem.CreateNewSubTransaction(allFields, newFolioItem.transactionID.ToString(), newFolioItem.itemID.ToString(), folioEntityType, isTaxable, IsQuote, ConnInnUtils);
                    fSub.DirtyFlag = 2;
                    fSub.itemDetail = displayCaption;

                    fSub.amount = -relSubTr.amount;
                    fSub.referenceId = innConstants.DefaultIDMinusOne;
                    // Every copied sub-transaction gets referenceTypeId 3 and referenceId
                    // DefaultIDMinusOne, whatever the source carried.
                    fSub.referenceTypeId = 3;
                    fSub.DueDate = fTransferItem.DueDate.Date;
                }
            }
        }

        /// <summary>
        /// Follows createTransferFolioItem with these differences: the room comes from the source
        /// item, IsIgnore is set on the item and each sub-transaction, the user name has a
        /// fallback, and no DueDate is set.
        /// </summary>
        public void createAdvDepositTransferFolioItem(string itemID, DateTime dateEffective, string ledgerAccountChosen, string ledgerAccountID, string displayCaption,
           string referenceId, string referenceTypeId, string amount, string property, FolioItem fTransferItem, string pAccountID, int pFolioEntityType, FolioClass resMasterFolio, bool isTaxable, bool IsIgnore)
        {

            var newFolioItem = new FolioItem(true, this);
            newFolioItem.itemID = GetNextItemID(); //id
            newFolioItem.transactionID = -1;
            newFolioItem.transactionStatusID = fTransferItem.transactionStatusID;
            newFolioItem.dateEffective = dateEffective;
            newFolioItem.ledgerAccountName = ledgerAccountChosen;
            newFolioItem.ledgeraccountID = Convert.ToInt32(ledgerAccountID);
            newFolioItem.ledgeraccounttypeid = 5;
            newFolioItem.Category = ledgerAccountChosen;
            newFolioItem.CategoryID = Convert.ToInt32(ledgerAccountID);
            newFolioItem.displayCaption = displayCaption;
            newFolioItem.itemDetail = displayCaption;
            newFolioItem.propertyID = Convert.ToInt32(property);
            newFolioItem.isIgnore = IsIgnore; ;

            if (fTransferItem != null)
            {
                newFolioItem.roomID = fTransferItem.roomID;
                newFolioItem.roomNumber = fTransferItem.roomNumber;
            }
            
            
            
            
            newFolioItem.referenceId = Convert.ToInt32(referenceId);

            if (referenceTypeId != null)
            {
                newFolioItem.referenceTypeId = Convert.ToInt32(referenceTypeId);
            }

            newFolioItem.amount = Utils.getRoundValue(Convert.ToDouble(amount));
            if (fTransferItem != null)
            {
                newFolioItem.parentItemID = fTransferItem.itemID;
            }
            else
            {
                newFolioItem.parentItemID = innConstants.DefaultGuid;
            }
            newFolioItem.DirtyFlag = 2;
            newFolioItem.UserUpdateDate = DateTime.Now;
            // With no user container, a fixed name is recorded as the updater instead of throwing.
            if (innUserContainer != null)
            {
                newFolioItem.UserUpdateName = innUserContainer.UserName;
            }
            else
            {
                newFolioItem.UserUpdateName = "CRSAdapter";
            }
            newFolioItem.isIncludedInGrid = true;

            this.AddFolioItemInDateOrder(folioItems, newFolioItem);

            if (fTransferItem != null)
            {
                foreach (FolioItem relSubTr in fTransferItem.subTransactions)
                {
                    var allFields = new ArrayList();
                    allFields.Add(relSubTr.dateEffective.ToString());
                    allFields.Add(relSubTr.ledgeraccountID.ToString());
                    allFields.Add(relSubTr.ledgerAccountName.ToString());
                    allFields.Add((-relSubTr.amount).ToString());
                    allFields.Add(relSubTr.displayCaption.ToString());
                    allFields.Add(relSubTr.note.ToString());
                    allFields.Add((false).ToString());
                    allFields.Add("0.00");
                    allFields.Add(false);
                    allFields.Add(string.Empty);
                    allFields.Add(false);
                    var fSub = newFolioItem.CreateNewSubTransaction(allFields, newFolioItem.transactionID.ToString(), newFolioItem.itemID.ToString(), folioEntityType, isTaxable, IsQuote, ConnInnUtils);
                    fSub.DirtyFlag = 2;
                    fSub.itemDetail = displayCaption;
                    fSub.amount = -relSubTr.amount;
                    fSub.referenceId = innConstants.DefaultIDMinusOne;
                    fSub.referenceTypeId = 3;
                    fSub.isIgnore = IsIgnore;
                }
            }
        }

        /// <summary>
        /// payDetails is positional: index 0 holds the date, 1 the ledger id, 2 the ledger name, 3
        /// the amount, 4 the caption and 5 the note. Each is parsed and throws on bad input. The
        /// payment is stored with its sign negated, so 100 becomes -100 after rounding, and it
        /// becomes the selected item.
        /// </summary>
        public void CreateNewPaymentItem(ArrayList payDetails)
        {
            DateTime transDate = DateTime.Parse(payDetails[0].ToString());
            int ledgerAccountID = Convert.ToInt32(payDetails[1].ToString());
            string ledgerAccountChosen = payDetails[2].ToString();
            double paymentAmount = Convert.ToDouble(payDetails[3]);
            string displayCaption = payDetails[4].ToString();
            string noteContent = payDetails[5].ToString();
            string strToolTip = string.Empty;

            var newFolioItem = new FolioItem(true, this);
            newFolioItem.itemID = GetNextItemID();
            newFolioItem.transactionID = -1;
            newFolioItem.transactionStatusID = 1;
            newFolioItem.dateEffective = transDate;
            newFolioItem.ledgerAccountName = ledgerAccountChosen;
            newFolioItem.ledgeraccountID = ledgerAccountID;
            newFolioItem.ledgeraccounttypeid = 3;
            newFolioItem.Category = ledgerAccountChosen;
            newFolioItem.CategoryID = ledgerAccountID;
            newFolioItem.displayCaption = displayCaption.Equals(string.Empty) ? strToolTip : displayCaption;
            newFolioItem.itemDetail = displayCaption;
            newFolioItem.note = noteContent;
            newFolioItem.amount = Utils.getRoundValue(-paymentAmount);
            // The payment stays temporary until ChangeTemporaryItems keeps or drops it.
            newFolioItem.DirtyFlag = (int)innConstants.DirtyFlagStatus.TEMPORARY;

            this.AddFolioItemInDateOrder(this.folioItems, newFolioItem);
            this.selectedFolioItem = newFolioItem;
        }

        /// <summary>
        /// Posts a mirror of fItem to the associated account's master folio, which is built here as
        /// a new FolioClass. That folio carries this folio's clientID, and the entry is tagged with
        /// this folio's reservationID.
        /// </summary>
        private void CreateReservationBillStatement(FolioItem fItem, SqlCommand innCenterCommand1, int userId)
        {
            // This is for account master folio
            FolioClass folioObj = new FolioClass(associatedAccountID, 2, this.folioStatus, ConnInnUtils, "Account-Master", "Account-Master Description", 2, -1);
            folioObj.ClientID = clientID;

            folioObj.AddReservationBillStatemenet(fItem, reservationID, innCenterCommand1, userId);
        }

        /// <summary>
        /// The new item is not added to folioItems. It is written straight to the database through
        /// SaveFolioItem using the caller's command, and its amount is fItem's amount negated.
        /// </summary>
        private void AddReservationBillStatemenet(FolioItem fItem, int pReservationID, SqlCommand innCenterCommand1, int userId)
        {
            FolioItem newFolioItem = new FolioItem(true, this);
            newFolioItem.itemID = GetNextItemID();
            newFolioItem.dateEffective = fItem.dateEffective;
            newFolioItem.amount = Utils.getRoundValue(-fItem.amount);
            newFolioItem.reservationID = pReservationID;
            newFolioItem.transactionStatusID = fItem.transactionStatusID;
            newFolioItem.ledgeraccounttypeid = 1;
            newFolioItem.displayCaption = "Restaurant";
            newFolioItem.DirtyFlag = 2;
            // Replaces this folio's folioQueries before it is used to look up the client's
            // reservation category.
            this.folioQueries = new FolioQueries(ConnInnUtils);
            newFolioItem.ledgeraccountID = this.folioQueries.GetReservationCategory(clientID);

            // if it is guest bill(room category is not assigned), then insertion is not possible in guesttransaction table.
            // Hence, if it is guest bill, then it will be inserted to accounttransaction table.
            if (newFolioItem.ledgeraccountID != innConstants.DefaultIDMinusOne)
            {
                SaveFolioItem(newFolioItem, innCenterCommand1, userId, folioID);
            }

        }
        #endregion

        #region methods supplements
        /// <summary>
        /// Item ids are Guids produced by getNextItemEntityCount.
        /// </summary>
        public Guid GetNextItemID()
        {
            return getNextItemEntityCount();
        }

        /// <summary>
        /// Scans mainCategorySource row by row and returns the first row whose ledgerAccountID
        /// matches, or null. The (int) cast throws if that column holds DBNull or another type.
        /// </summary>
        public DataRow GetLedgerType(int ledgerID)
        {
            foreach (DataRow item in this.mainCategorySource.Rows)
            {
                if ((int)item["ledgerAccountID"] == ledgerID)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// folioMode 2 stores identity as the account id, and any other mode stores it as the
        /// reservation id. Parent flags are refreshed before getFolioStatus, so parents of changed
        /// sub-transactions count as changes. Status 0 skips saving this folio's own details, but
        /// sub-folios are still processed.
        /// </summary>
        public void SaveFolioDetails(int identity, int pFolioEntityType, FolioClasses resFolioClassesObj, SqlCommand innCenterCommand, int userId, string roomID, FolioClasses accFolioClassesObj)
        {
            if (folioMode == 2)
            {
                accountID = identity;
            }
            else
            {
                reservationID = identity;
            }
            FolioIdentity = identity;
            folioQueries = new FolioQueries(ConnInnUtils);
            setFolioItemsStatus();

            FolioStatus = getFolioStatus();

            if (FolioStatus != 0)//No changes
            {
                // Saving is skipped only when advance groups are enabled and the folio has the
                // default room block name. A null user container never skips it.
                if (innUserContainer == null || !innUserContainer.EnabledAdvanceGroups || folioName != innConstants.DefaultRoomBlockName)
                {
                    if (FolioStatus == 3)
                    {
                        // Status 3 inserts a new folio row. A result of DefaultIDMinusOne means
                        // the folio already exists and raises FOLIO_ALREADY_EXIST, which leaves
                        // the caller's command to deal with any earlier writes.
                        folioID = folioQueries.SaveFolioDetails(innConstants.DefaultIDMinusOne, reservationID, accountID, folioStatusID, 1, innCenterCommand, roomID, this);
                        if (folioID == innConstants.DefaultIDMinusOne)
                        {
                            throw new Exception(innConstants.FOLIO_ALREADY_EXIST);
                        }
                    }
                    else
                    {
                        folioID = folioQueries.SaveFolioDetails(folioID, reservationID, accountID, folioStatusID, 2, innCenterCommand, roomID, this);
                    }

                    // Item details are saved only when a positive folio id came back from the
                    // insert or update.
                    if (folioID > 0)
                    {
                        SaveFolioItemDetails(pFolioEntityType, resFolioClassesObj, innCenterCommand, userId, accFolioClassesObj);
                    }
                }
            }

            // Each sub-folio receives the same identity and is saved recursively. For Folio
            // entities the room is the sub-folio's transAccountRoomID; otherwise it is the
            // hashtable key as text, or null for the account master.
            if (SubFolios != null && SubFolios.HtFolioObjects.Count > 0)
            {
                foreach (DictionaryEntry de in SubFolios.HtFolioObjects)
                {
                    SubFolios.getFolioObject((int)de.Key).FolioIdentity = identity;
                    if (folioEntityType == (int)zenraLix.Folio.ViewModels.Enums.FolioEntityType.Folio)
                    {
                        SubFolios.getFolioObject((int)de.Key).SaveFolioDetails(FolioIdentity, pFolioEntityType, resFolioClassesObj, innCenterCommand, userId, SubFolios.getFolioObject((int)de.Key).transAccountRoomID, accFolioClassesObj);
                    }
                    else
                    {
                        var folioClass = SubFolios.getFolioObject((int)de.Key);
                        string roomId = folioClass.FolioType == (int)zenraLix.Folio.ViewModels.Enums.FolioType.AccountMaster ? null : de.Key.ToString();
                        folioClass.SaveFolioDetails(FolioIdentity, pFolioEntityType, resFolioClassesObj, innCenterCommand, userId, roomId, accFolioClassesObj);
                    }
                }
            }
            
            //This is to synchronize TemplateAccounts added/deleted folio items to create template
            if (( AccountType == (int) zenraLix.Folio.ViewModels.Enums.AccountType.Template ) && ( itemIdForNewItems != string.Empty || itemIdForVoidedItems != string.Empty ))
            {
                // The pending new and voided item id lists are sent and cleared only when
                // IsCopyNewFolioItemToPickedReservation is set. Otherwise they stay pending.
                if (IsCopyNewFolioItemToPickedReservation)
                {
                    this.folioQueries.SynchronizeTemplateItems(itemIdForNewItems, itemIdForVoidedItems, IsCopyNewFolioItemToPickedReservation, innCenterCommand);
                itemIdForNewItems = string.Empty;
                itemIdForVoidedItems = string.Empty;
            }
        }
        }

        /// <summary>
        /// Uses a fresh FolioQueries on this folio's connection and passes every argument straight
        /// to the advanced-groups synchronization.
        /// </summary>
        public void TransferFolioForAdvancedGroups(int pClientID, int pPropertyID, int pBlockID, int pAssignedRoomID, int pUnAssignedRoomID, int pReservationID, DateTime pStartDate, DateTime pEndDate, int pUserID, bool isTaxExempt, SqlCommand innCenterCommand)
        {
            folioQueries = new FolioQueries(ConnInnUtils);
            folioQueries.SynchronizeTemplateItemsForAdvancedGroups(pClientID, pPropertyID, pBlockID, pAssignedRoomID, pUnAssignedRoomID, pReservationID, pStartDate, pEndDate, pUserID, isTaxExempt, innCenterCommand);
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Promotes a parent from Unchanged to Updated when any of its direct sub-transactions is
        /// Updated or Inserted. Parents already flagged Inserted or Deleted keep their flag. For
        /// example, a parent with flag 0 and one sub-transaction with flag 2 ends with flag 1.
        /// </summary>
        private void setFolioItemsStatus()
        {
            /*
             * 0: No change Row in Folio
             * 1: Update Row in Folio
             * 2: Insert Row in Folio
             * 3: Delete Row in Folio
             *
             * Note: In Case of Sub transactions also, this process will run
             */
            bool flag = false;

            foreach (FolioItem item in FolioItems)
            {
                // The flag is reset for each parent so one item's changed sub-transactions do not
                // mark the next item.
                flag = false;
                foreach (FolioItem sitem in item.subTransactions)
                {
                    if (sitem.DirtyFlag == (int)DirtyFlag.Updated || sitem.DirtyFlag == (int)DirtyFlag.Inserted)
                    {
                        flag = true;
                    }
                }

                if (flag && item.DirtyFlag == (int)DirtyFlag.Unchanged)
                {
                    item.DirtyFlag = (int)DirtyFlag.Updated;
                }
            }
        }
        #endregion
    }
}
