using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using zenraLix.Folio.Core.Misc;

namespace zenraLix.innUtilsV2
{
    public partial class FolioClass : innUtilBase
    {
        #region folio loading

        /// <summary>
        /// Loads the stored folios of the reservation or account. The default row gives this master
        /// folio its ID and status; every other row becomes a sub-folio, keyed by its room, by its
        /// block for room-block folios, or else by its folio ID. A folio that is not stored yet
        /// (NewFolio) gets an empty collection.
        /// </summary>
        private void createSubFolios()
        {
            subFolios = new FolioClasses();
            subFolios.HtFolioObjects = new Hashtable();
            if (FolioStatus == (int)innConstants.FolioStatus.NewFolio)
            {
                return;
            }

            DataSet dsFolios = folioQueries.getFolios(reservationID, accountID);
            foreach (DataRow drFolio in dsFolios.Tables[0].Rows)
            {
                int pFolioID = Convert.ToInt32(drFolio["folioID"]);
                int pFolioStatusID = Convert.ToInt32(drFolio["folioStatusID"]);
                if (Convert.ToInt32(drFolio["isDefault"]) == innConstants.MasterFolio)
                {
                    this.folioID = pFolioID;
                    this.FolioStatusID = pFolioStatusID;
                    continue;
                }

                FolioClass subFolio = new FolioClass(accountType, pFolioID, pFolioStatusID, FolioIdentity, Convert.ToInt32(drFolio["folioType"]), FolioStatus, ConnInnUtils,
                    drFolio["folioName"].ToString(), drFolio["folioDescription"].ToString(), folioEntityType);
                subFolio.PropertyID = Convert.IsDBNull(drFolio["propertyID"]) ? propertyID : Convert.ToInt32(drFolio["propertyID"]);
                subFolio.TransAccountRoomID = Convert.IsDBNull(drFolio["roomID"]) ? null : drFolio["roomID"].ToString();
                subFolio.TransAccountRefID = Convert.IsDBNull(drFolio["referenceID"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(drFolio["referenceID"]);
                subFolio.BlockID = Convert.IsDBNull(drFolio["blockID"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(drFolio["blockID"]);
                subFolio.CreditLimit = Convert.IsDBNull(drFolio["creditlimit"]) ? 0 : Convert.ToDouble(drFolio["creditlimit"]);
                subFolio.AccessTelephoneLevel = Convert.IsDBNull(drFolio["accessLevel"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(drFolio["accessLevel"]);
                subFolio.MovieRestrictions = Convert.IsDBNull(drFolio["movieRestrictions"]) ? innConstants.DEFAULTIDZERO : Convert.ToInt32(drFolio["movieRestrictions"]);
                subFolio.POSPosting = Convert.IsDBNull(drFolio["posPosting"]) || Convert.ToBoolean(drFolio["posPosting"]);
                subFolio.ChargeRoutingOption = Convert.IsDBNull(drFolio["chargeRoutingOption"]) ? "0" : drFolio["chargeRoutingOption"].ToString();
                subFolio.getPaymentAndBillingInfo(pFolioID, dsFolios.Tables[1]);

                int key = pFolioID;
                if (subFolio.TransAccountRoomID != null)
                {
                    key = Convert.ToInt32(subFolio.TransAccountRoomID);
                }
                else if (subFolio.FolioType == (int)innConstants.FolioType.AccountRoomBlock)
                {
                    key = subFolio.BlockID;
                }
                subFolios.setFolioObject(key, subFolio);
            }
        }

        /// <summary>
        /// Copies the billing contact, payment type and stored card of the folio's row in the
        /// payment table onto this folio. A folio without a row keeps what it has.
        /// </summary>
        public void getPaymentAndBillingInfo(int pFolioID, DataTable dtPayments)
        {
            DataRow[] drPayments = dtPayments.Select("folioid = " + pFolioID);
            if (drPayments.Length == 0)
            {
                return;
            }
            DataRow dr = drPayments[0];
            BillInformation = new BillingInformation(Convert.ToString(dr["firstName"]), Convert.ToString(dr["lastName"]),
                Convert.ToString(dr["phoneAreaCode"]), Convert.ToString(dr["phoneNumber"]), Convert.ToString(dr["phoneExtension"]),
                Convert.ToString(dr["altPhoneAreaCode"]), Convert.ToString(dr["altPhoneNumber"]), Convert.ToString(dr["altPhoneExtension"]),
                Convert.ToString(dr["faxAreaCode"]), Convert.ToString(dr["faxNumber"]), Convert.ToString(dr["faxExtension"]),
                Convert.ToString(dr["email"]), Convert.ToString(dr["address1"]), Convert.ToString(dr["address2"]), Convert.ToString(dr["address3"]),
                Convert.ToString(dr["city"]), Convert.ToString(dr["countryID"]), Convert.ToString(dr["territoryID"]), Convert.ToString(dr["postalCode"]),
                Convert.ToString(dr["altPhoneCountryCode"]), Convert.ToString(dr["phoneCountryCode"]), Convert.ToString(dr["faxCountryCode"]),
                Convert.ToString(dr["salutation"]));
            PaymentTypeId = Convert.ToString(dr["paymentTypeID"]);
            PaymentReferenceID = Convert.ToString(dr["paymentReferenceID"]);
            SameAsParent = Convert.IsDBNull(dr["sameAsParent"]) ? 0 : Convert.ToInt32(dr["sameAsParent"]);
            // The stored account number is the card token; it is kept as the old card too, so
            // saving the folio unchanged asks for no new token.
            TokenNo = Convert.ToString(dr["accountNumber"]);
            if (TokenNo != string.Empty)
            {
                PaymentInformation = new PaymentInfo((BillInformation.FirstName + " " + BillInformation.LastName), TokenNo, Convert.ToString(dr["dateExpiration"]), string.Empty,
                    BillInformation.Address1, BillInformation.Address2, BillInformation.City, BillInformation.TerritoryId, BillInformation.PostalCode, true, null, null, -1, TokenNo, Convert.ToString(dr["ccLast4Digits"]));
                PaymentInformation.OldCreditCard = TokenNo;
            }
        }

        /// <summary>
        /// Hands the folio's parent on to its sub-folios, so their items find the same reservation
        /// or account.
        /// </summary>
        private void setParentProperty(innUtilBase pParent)
        {
            if (SubFolios != null && SubFolios.HtFolioObjects != null)
            {
                foreach (DictionaryEntry de in SubFolios.HtFolioObjects)
                {
                    SubFolios.getFolioObject((int)de.Key).Parent = pParent;
                }
            }
        }

        #endregion

        #region folio status

        /// <summary>
        /// A folio marked new, changed, deleted or closed keeps its status. An unchanged folio
        /// becomes Changed when any item or sub transaction carries a dirty flag.
        /// </summary>
        public int getFolioStatus()
        {
            if (FolioStatus != (int)innConstants.FolioStatus.NoChange)
            {
                return FolioStatus;
            }
            foreach (FolioItem fItem in FolioItems)
            {
                if (fItem.DirtyFlag != 0 || fItem.subTransactions.Exists(sub => sub.DirtyFlag != 0))
                {
                    return (int)innConstants.FolioStatus.Changed;
                }
            }
            return (int)innConstants.FolioStatus.NoChange;
        }

        /// <summary>
        /// Marks the folio, its items and its sub-folios as unchanged, as after a save.
        /// </summary>
        public void resetFolioStatus()
        {
            FolioStatus = (int)innConstants.FolioStatus.NoChange;
            foreach (FolioItem fItem in FolioItems)
            {
                fItem.setIsModifiedToFalseFItem();
            }
            if (SubFolios != null && SubFolios.HtFolioObjects != null)
            {
                foreach (DictionaryEntry de in SubFolios.HtFolioObjects)
                {
                    SubFolios.getFolioObject((int)de.Key).resetFolioStatus();
                }
            }
        }

        public void resetIsIncluded(FolioItem fItem, bool isInclude)
        {
            fItem.isIncludedInGrid = isInclude;
            resetFolioItemsToInclude(fItem.subTransactions, isInclude);
        }

        /// <summary>
        /// Marks an unchanged folio as changed.
        /// </summary>
        private void setFolioChanged()
        {
            if (FolioStatus == (int)innConstants.FolioStatus.NoChange)
            {
                FolioStatus = (int)innConstants.FolioStatus.Changed;
            }
        }

        #endregion

        #region balances and charges

        /// <summary>
        /// The folio's own balance for one property (-1 for every property), counted as the folio
        /// summary counts it: every top-level item that is not voided, with its sub transactions
        /// and, when taxable, its taxes; payments are stored negative. Service and processing fees
        /// stay out, and items linked to a parent payment are counted through that payment.
        /// </summary>
        public double CalculateFolioTotalBalance(int pPropertyID)
        {
            double dBalance = 0.0;
            foreach (FolioItem fi in FolioItems)
            {
                if (fi.transactionStatusID != (int)FolioItemStatusIDs.Voided && fi.ParentPaymentItemID == innConstants.DefaultGuid
                    && fi.ledgeraccounttypeid != enumLedgerAccountType.ServiceCharge && fi.ledgeraccounttypeid != enumLedgerAccountType.ProcFee
                    && (pPropertyID == innConstants.DefaultIDMinusOne || fi.propertyID == pPropertyID))
                {
                    fi.Aggregate();
                    dBalance = dBalance + Utils.getRoundValue(fi.amount_aggregate);
                    if (fi.isTaxable)
                    {
                        dBalance = dBalance + Utils.getRoundValue(fi.amount_taxes_aggregate);
                    }
                }
            }
            return Utils.getRoundValue(dBalance);
        }

        /// <summary>
        /// The base of a percentage cancellation or no-show fee: room charges, or room charges and
        /// incidentals for TotalCharges, voided items excluded, over this folio and its sub-folios.
        /// </summary>
        public double calPercentCancelNoShowCharge(int postChargeType, bool includeTaxes)
        {
            double dAmount = 0.0;
            foreach (FolioItem fi in FolioItems)
            {
                if (fi.transactionStatusID != (int)FolioItemStatusIDs.Voided && (fi.ledgeraccounttypeid == (int)StandardItemTypes.RoomCharge
                    || (postChargeType == (int)innConstants.postCancellationChargeType.TotalCharges && fi.ledgeraccounttypeid == (int)innConstants.ledgerAccountType.Incidental)))
                {
                    dAmount = dAmount + fi.GetAmount(includeTaxes, true, folioEntityType, isQuote);
                }
            }

            if (SubFolios != null)
            {
                foreach (DictionaryEntry deSubFolio in SubFolios.HtFolioObjects)
                {
                    dAmount = dAmount + SubFolios.getFolioObject((int)deSubFolio.Key).calPercentCancelNoShowCharge(postChargeType, includeTaxes);
                }
            }
            return dAmount;
        }

        /// <summary>
        /// The room charges of the nights in arrDates (DateTime values, date only), voided items
        /// excluded, over this folio and its sub-folios. A charge that covers a rate interval of
        /// several nights (its quantity, at most the nights of the stay) counts its nightly share
        /// for each charged night it covers.
        /// </summary>
        public double calNightsCancelNoShowCharge(ArrayList arrDates, bool includeTaxes, int stayNights)
        {
            double dAmount = 0.0;
            foreach (FolioItem fi in FolioItems)
            {
                if (fi.ledgeraccounttypeid == (int)StandardItemTypes.RoomCharge && fi.transactionStatusID != (int)FolioItemStatusIDs.Voided)
                {
                    int coveredNights = Math.Max(1, Math.Min(fi.ItemQuantity, stayNights));
                    int chargedNights = 0;
                    for (int night = 0; night < coveredNights; night++)
                    {
                        if (arrDates.Contains(fi.dateEffective.Date.AddDays(night)))
                        {
                            chargedNights++;
                        }
                    }
                    if (chargedNights > 0)
                    {
                        dAmount = dAmount + fi.GetAmount(includeTaxes, true, folioEntityType, isQuote) * chargedNights / coveredNights;
                    }
                }
            }

            if (SubFolios != null)
            {
                foreach (DictionaryEntry deSubFolio in SubFolios.HtFolioObjects)
                {
                    dAmount = dAmount + SubFolios.getFolioObject((int)deSubFolio.Key).calNightsCancelNoShowCharge(arrDates, includeTaxes, stayNights);
                }
            }
            return dAmount;
        }

        #endregion

        #region packages

        /// <summary>
        /// The number of different rooms in the room assignments.
        /// </summary>
        public int getRoomCount(ArrayList roomsAssignmentList)
        {
            ArrayList rooms = new ArrayList();
            foreach (RoomAssignment roomAssignment in roomsAssignmentList)
            {
                if (!rooms.Contains(roomAssignment.roomID))
                {
                    rooms.Add(roomAssignment.roomID);
                }
            }
            return rooms.Count;
        }

        /// <summary>
        /// Loads the package's components into PackageComponents, each priced for the occupancy by
        /// its calculation method: per adult, per child, per person or per room, and per night,
        /// per interval or per stay. A per-room, per-stay component is charged for every room of
        /// the stay.
        /// </summary>
        public void getComponentsForPackage(int packageID, int adults, int children, int roomCount, int roomID, string roomNumber, bool isTaxable, int lengthOfStay)
        {
            DataTable dtComponents = new RateQueries(ConnInnUtils).getPackageDetails(packageID).Tables[2];
            foreach (DataRow drComponent in dtComponents.Rows)
            {
                innConstants.CalculationMethod method = (innConstants.CalculationMethod)Convert.ToInt32(drComponent["calculationMethodID"]);
                string methodName = method.ToString();
                bool isPerStay = methodName.EndsWith("PerStay");
                int units = 1;
                if (methodName.StartsWith("PerAdult"))
                {
                    units = adults;
                }
                else if (methodName.StartsWith("PerChild"))
                {
                    units = children;
                }
                else if (methodName.StartsWith("PerPerson"))
                {
                    units = adults + children;
                }
                else if (isPerStay)
                {
                    units = roomCount;
                }

                Hashtable component = new Hashtable();
                component["packageID"] = packageID;
                component["ledgerAccountID"] = Convert.ToInt32(drComponent["ledgerAccountID"]);
                component["description"] = Convert.ToString(drComponent["ledgerAccountDescription"]);
                component["amount"] = Utils.getRoundValue(Convert.ToDouble(drComponent["amount"]) * units);
                component["isPerStay"] = isPerStay;
                component["isPerNight"] = methodName.EndsWith("PerNight");
                component["roomID"] = roomID;
                component["roomNumber"] = roomNumber;
                component["isTaxable"] = isTaxable;
                PackageComponents.Add(component);
            }
        }

        /// <summary>
        /// Posts the loaded package components for a charge of count nights: per-night and
        /// per-interval components count times, per-stay components once, only while the package
        /// is not yet in arrPackageContainer.
        /// </summary>
        public void createFItemsForComponents(DateTime dateEffective, bool isTaxable, int count)
        {
            createFItemsForComponents(dateEffective, isTaxable, count, count);
        }

        /// <summary>
        /// Posts the loaded package components for one billing period of a long stay: per-night
        /// components for each night of the interval, per-interval components once for the period
        /// and per-stay components once for the stay.
        /// </summary>
        public void createFItemsForMonthlyComponents(DateTime dateEffective, bool isTaxable, int interval)
        {
            createFItemsForComponents(dateEffective, isTaxable, interval, 1);
        }

        private void createFItemsForComponents(DateTime dateEffective, bool isTaxable, int nightQuantity, int intervalQuantity)
        {
            foreach (Hashtable component in PackageComponents)
            {
                int packageID = (int)component["packageID"];
                int quantity = (bool)component["isPerNight"] ? nightQuantity : intervalQuantity;
                string displayCaption = component["description"] + innConstants.PerNightComponentString;
                if ((bool)component["isPerStay"])
                {
                    if (arrPackageContainer.Contains(packageID))
                    {
                        continue;
                    }
                    quantity = 1;
                    displayCaption = component["description"] + innConstants.RateComponantString;
                }
                CreateNewFolioItem(innConstants.DefaultIDMinusOne, dateEffective, component["description"].ToString(), (int)component["ledgerAccountID"], displayCaption,
                    (int)component["roomID"], (string)component["roomNumber"], packageID, (int)innConstants.ReferenceTypes.Package, (double)component["amount"] * quantity,
                    "1.gif", folioEntityType, isTaxable && (bool)component["isTaxable"], (int)StandardItemTypes.PackageCharge, quantity);
            }
        }

        #endregion

        #region voids

        /// <summary>
        /// Voids the folio's unposted room charges ("RoomCharge"), or with a null type its
        /// incidentals and unposted room charges, and with isSubFolios the same on every
        /// sub-folio.
        /// </summary>
        public void voidAllFolioItems(string itemType, string voidNote, bool isSubFolios)
        {
            voidItemsOfType(itemType == null ? (int?)null : (int)Enum.Parse(typeof(innConstants.ledgerAccountType), itemType), voidNote, isSubFolios);
        }

        /// <summary>
        /// Voids the folio's unposted items of the named ledger account type ("ServiceFee").
        /// </summary>
        public void voidAllFolioItemsForServiceFee(string itemType, string voidNote, bool isSubFolios)
        {
            voidItemsOfType((int)Enum.Parse(typeof(innConstants.ledgerAccountType), itemType), voidNote, isSubFolios);
        }

        private void voidItemsOfType(int? ledgerAccountTypeID, string voidNote, bool isSubFolios)
        {
            foreach (FolioItem fItem in FolioItems)
            {
                if (fItem.masterItem && fItem.transactionStatusID != (int)FolioItemStatusIDs.Voided
                    && (ledgerAccountTypeID == null
                        ? fItem.ledgeraccounttypeid == (int)innConstants.ledgerAccountType.Incidental || (fItem.ledgeraccounttypeid == (int)StandardItemTypes.RoomCharge && !fItem.IsItemPosted())
                        : fItem.ledgeraccounttypeid == ledgerAccountTypeID && !fItem.IsItemPosted()))
                {
                    fItem.voidFolioItem(voidNote);
                    setFolioChanged();
                }
            }
            if (isSubFolios && SubFolios != null)
            {
                foreach (DictionaryEntry de in SubFolios.HtFolioObjects)
                {
                    SubFolios.getFolioObject((int)de.Key).voidItemsOfType(ledgerAccountTypeID, voidNote, false);
                }
            }
        }

        /// <summary>
        /// Voids every payment of the folio and its sub-folios, with the matching entries in the
        /// folios that the payments were made from.
        /// </summary>
        public void voidAllPaymentItems(Reservation curRes, Account curAcc, string voidNote, bool isChangeStatus, SqlConnection connInnUtils)
        {
            string userName = innUserContainer != null ? innUserContainer.UserName : string.Empty;
            foreach (FolioItem fItem in FolioItems)
            {
                if (fItem.masterItem && fItem.ledgeraccounttypeid == (int)StandardItemTypes.Payment && fItem.transactionStatusID != (int)FolioItemStatusIDs.Voided)
                {
                    fItem.voidPaymentItem(curRes, curAcc, voidNote, connInnUtils, userName, isChangeStatus);
                }
            }
            if (SubFolios != null)
            {
                foreach (DictionaryEntry de in SubFolios.HtFolioObjects)
                {
                    SubFolios.getFolioObject((int)de.Key).voidAllPaymentItems(curRes, curAcc, voidNote, isChangeStatus, connInnUtils);
                }
            }
        }

        /// <summary>
        /// Voids every unposted item of the folio and its sub-folios.
        /// </summary>
        public void voidItemsinFolio()
        {
            foreach (FolioItem fItem in FolioItems)
            {
                if (fItem.masterItem && fItem.transactionStatusID != (int)FolioItemStatusIDs.Voided && !fItem.IsItemPosted())
                {
                    fItem.voidFolioItem(string.Empty);
                    setFolioChanged();
                }
            }
            if (SubFolios != null)
            {
                foreach (DictionaryEntry de in SubFolios.HtFolioObjects)
                {
                    SubFolios.getFolioObject((int)de.Key).voidItemsinFolio();
                }
            }
        }

        /// <summary>
        /// Voids the room charges dated on the given nights (DateTime values) in the folio and its
        /// sub-folios. A posted charge is kept and reported in ErrorMsg.
        /// </summary>
        public void voidAllRoomChargesInFoliosInSelectedDates(ArrayList arrDates)
        {
            foreach (FolioItem fItem in FolioItems)
            {
                if (fItem.masterItem && fItem.ledgeraccounttypeid == (int)StandardItemTypes.RoomCharge && fItem.transactionStatusID != (int)FolioItemStatusIDs.Voided
                    && arrDates.Contains(fItem.dateEffective.Date))
                {
                    if (fItem.IsItemPosted())
                    {
                        ErrorMsg = "The room charge of " + fItem.dateEffective.ToString(Global.strDateFormat) + " is posted and cannot be voided";
                    }
                    else
                    {
                        fItem.voidFolioItem(string.Empty);
                        setFolioChanged();
                    }
                }
            }
            if (SubFolios != null)
            {
                foreach (DictionaryEntry de in SubFolios.HtFolioObjects)
                {
                    FolioClass subFolio = SubFolios.getFolioObject((int)de.Key);
                    subFolio.voidAllRoomChargesInFoliosInSelectedDates(arrDates);
                    if (subFolio.ErrorMsg != string.Empty)
                    {
                        ErrorMsg = subFolio.ErrorMsg;
                        subFolio.ErrorMsg = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Voids this folio's unposted room charges, before they are generated again.
        /// </summary>
        public void CreateVoidSubTransactionsForRoomCharges()
        {
            voidItemsOfType((int)StandardItemTypes.RoomCharge, string.Empty, false);
        }

        /// <summary>
        /// Voids, in this folio, fItem itself or the items transferred from it, unless already
        /// voided.
        /// </summary>
        public void CreateVoidSubTransactionsForFItem(FolioItem fItem, SqlConnection connInnUtils)
        {
            if (ConnInnUtils == null)
            {
                ConnInnUtils = connInnUtils;
            }
            foreach (FolioItem fi in FolioItems)
            {
                if (fi.masterItem && fi.transactionStatusID != (int)FolioItemStatusIDs.Voided && (fi.itemID == fItem.itemID || fi.parentItemID == fItem.itemID))
                {
                    fi.voidFolioItem(fItem.note);
                    setFolioChanged();
                }
            }
        }

        #endregion

        #region changed stay dates

        /// <summary>
        /// Moves the room charges of the old stay night by night onto the new stay's nights and
        /// rooms: the charge of the old stay's n-th night goes to roomsAssignmentList[n]. Nights
        /// beyond the new stay keep their charge.
        /// </summary>
        public void changeRoomchargeForEachFolio(ArrayList roomsAssignmentList, DateTime departDateBefore, DateTime arriveDateBefore)
        {
            changeChargesForEachFolio(roomsAssignmentList, departDateBefore, arriveDateBefore, true, false);
        }

        /// <summary>
        /// Moves the other charges (neither room charges nor payments) of the old stay night by
        /// night onto the new stay; those beyond its end go to its last night.
        /// </summary>
        public void changeNonRoomchargeForEachFolio(ArrayList roomsAssignmentList, DateTime departDateBefore, DateTime arriveDateBefore)
        {
            changeChargesForEachFolio(roomsAssignmentList, departDateBefore, arriveDateBefore, false, false);
        }

        /// <summary>
        /// Before room charges are generated again for changed dates: each room charge of the old
        /// stay whose night is still in the stay takes that night's room. The others are left for
        /// the caller to void.
        /// </summary>
        public void changeRoomchargeForEachFolioForRecreation(ArrayList roomsAssignmentList, DateTime departDateBefore, DateTime arriveDateBefore)
        {
            changeChargesForEachFolio(roomsAssignmentList, departDateBefore, arriveDateBefore, true, true);
        }

        private void changeChargesForEachFolio(ArrayList roomsAssignmentList, DateTime departDateBefore, DateTime arriveDateBefore, bool isRoomCharge, bool isSameNight)
        {
            foreach (FolioItem fItem in FolioItems)
            {
                if (!fItem.masterItem || fItem.transactionStatusID == (int)FolioItemStatusIDs.Voided || fItem.ledgeraccounttypeid == (int)StandardItemTypes.Payment
                    || (fItem.ledgeraccounttypeid == (int)StandardItemTypes.RoomCharge) != isRoomCharge
                    || fItem.dateEffective.Date < arriveDateBefore.Date || fItem.dateEffective.Date >= departDateBefore.Date)
                {
                    continue;
                }
                RoomAssignment roomAssignment = null;
                if (isSameNight)
                {
                    foreach (RoomAssignment ra in roomsAssignmentList)
                    {
                        if (Convert.ToDateTime(ra.dateEffective).Date == fItem.dateEffective.Date)
                        {
                            roomAssignment = ra;
                        }
                    }
                }
                else
                {
                    int night = (fItem.dateEffective.Date - arriveDateBefore.Date).Days;
                    if (night < roomsAssignmentList.Count)
                    {
                        roomAssignment = (RoomAssignment)roomsAssignmentList[night];
                    }
                    else if (!isRoomCharge && roomsAssignmentList.Count > 0)
                    {
                        roomAssignment = (RoomAssignment)roomsAssignmentList[roomsAssignmentList.Count - 1];
                    }
                }
                if (roomAssignment != null)
                {
                    fItem.changeRoomIdOnFitem(Convert.ToInt32(roomAssignment.roomID), Convert.ToDateTime(roomAssignment.dateEffective), roomAssignment.roomNumber);
                    setFolioChanged();
                }
            }
            if (SubFolios != null)
            {
                foreach (DictionaryEntry de in SubFolios.HtFolioObjects)
                {
                    SubFolios.getFolioObject((int)de.Key).changeChargesForEachFolio(roomsAssignmentList, departDateBefore, arriveDateBefore, isRoomCharge, isSameNight);
                }
            }
        }

        #endregion

        #region templates and routing

        /// <summary>
        /// Copies this template folio's items that are not voided, with their sub transactions,
        /// into targetFolio as new items remembering their template item; with isSubFolios the
        /// sub-folios' items too.
        /// </summary>
        public void CopyTemplateItemsToRespectiveFolio(FolioClass targetFolio, bool isSubFolios)
        {
            foreach (FolioItem fItem in FolioItems)
            {
                if (!fItem.masterItem || fItem.transactionStatusID == (int)FolioItemStatusIDs.Voided)
                {
                    continue;
                }
                FolioItem copiedItem = (FolioItem)fItem.Clone();
                copiedItem.TemplateItemID = fItem.itemID;
                copiedItem.itemID = targetFolio.GetNextItemID();
                copiedItem.transactionID = innConstants.DefaultIDMinusOne;
                copiedItem.DirtyFlag = (int)DirtyStatus.Create;
                copiedItem.isIncludedInGrid = true;
                foreach (FolioItem subItem in copiedItem.subTransactions)
                {
                    subItem.itemID = copiedItem.itemID;
                    subItem.transactionID = innConstants.DefaultIDMinusOne;
                    subItem.DirtyFlag = (int)DirtyStatus.Create;
                }
                copiedItem.setParentProperty(copiedItem, targetFolio);
                targetFolio.AddFolioItemInDateOrder(targetFolio.FolioItems, copiedItem);
                targetFolio.setFolioChanged();
            }
            if (isSubFolios && SubFolios != null)
            {
                foreach (DictionaryEntry de in SubFolios.HtFolioObjects)
                {
                    SubFolios.getFolioObject((int)de.Key).CopyTemplateItemsToRespectiveFolio(targetFolio, false);
                }
            }
        }

        /// <summary>
        /// Moves the charges that the folio's routing option sends to the account (all charges, or
        /// room charges only) from this folio to accountFolio. Payments, voided items and items
        /// marked DoNotRoute stay.
        /// </summary>
        public void applyChargeRouting(FolioClass accountFolio)
        {
            int routingOption;
            if (accountFolio == null || accountFolio == this || accountFolio.FolioItems == null || !int.TryParse(ChargeRoutingOption, out routingOption)
                || (routingOption != (int)innConstants.ChargeRoutingOptions.AllItems && routingOption != (int)innConstants.ChargeRoutingOptions.RoomChargesOnly))
            {
                return;
            }
            foreach (FolioItem fItem in FolioItems.ToArray())
            {
                if (fItem.masterItem && !fItem.DoNotRoute && fItem.transactionStatusID != (int)FolioItemStatusIDs.Voided && fItem.ledgeraccounttypeid != (int)StandardItemTypes.Payment
                    && (routingOption == (int)innConstants.ChargeRoutingOptions.AllItems || fItem.ledgeraccounttypeid == (int)StandardItemTypes.RoomCharge))
                {
                    FolioItems.Remove(fItem);
                    fItem.setParentProperty(fItem, accountFolio);
                    accountFolio.AddFolioItemInDateOrder(accountFolio.FolioItems, fItem);
                    setFolioChanged();
                    accountFolio.setFolioChanged();
                }
            }
        }

        /// <summary>
        /// Posts the fee adjustment of an Expedia account folio to this folio once; a folio that
        /// already holds a live item on that ledger account gets no second one.
        /// </summary>
        public void AddExpediaFeeAdjustmentFolioItem(DateTime dateEffective, int roomID, string roomNumber, int ledgerAccountID, double amount)
        {
            if (FolioItems.Exists(fi => fi.ledgeraccountID == ledgerAccountID && fi.transactionStatusID != (int)FolioItemStatusIDs.Voided))
            {
                return;
            }
            string ledgerAccountName = innConstants.GetEnumDescription(innConstants.LedgerAccountName.FeeAdjustment);
            CreateNewFolioItem(innConstants.DefaultIDMinusOne, dateEffective, ledgerAccountName, ledgerAccountID, ledgerAccountName, roomID, roomNumber, innConstants.DefaultIDMinusOne,
                innConstants.DefaultIDMinusOne, amount, "1.gif", folioEntityType, false, (int)innConstants.ledgerAccountType.Fee, 1);
            setFolioChanged();
        }

        #endregion

        #region single items

        /// <summary>
        /// Saves one item of this folio at once, within the caller's command.
        /// </summary>
        public void SetFItemToSave(FolioItem fItem, SqlCommand innCenterCommand)
        {
            SaveFolioItem(fItem, innCenterCommand, SessionData.UserID, folioID);
        }

        /// <summary>
        /// True when this folio holds a live item transferred from the item itemID.
        /// </summary>
        public bool CheckTransferItem(Guid itemID)
        {
            return FolioItems.Exists(fi => fi.parentItemID == itemID && fi.transactionStatusID != (int)FolioItemStatusIDs.Voided);
        }

        #endregion
    }
}
