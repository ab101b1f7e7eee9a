/*
 * Builds and maintains the charges on a reservation's folio tree: ResMasterFolio plus the sub
 * folios held in its SubFolios table, keyed by folio ID. RoomsAssignmentList holds one
 * RoomAssignment per night, built by GetRoomAssignmentCollection from the first row of an
 * availability query, and most methods read its first entry, so it must be filled before they run.
 * Room charges are posted in one of three ways: from a pipe-separated amount string, as Manual
 * Override items at AdhocRateAmount, or from rate details returned by setRateDetails and handed to
 * CreateAutoGenerationItems. When dates change, the recreation helpers first adjust existing
 * charges, then void nights that fell out of the stay or post charges for new ones, and
 * createRoomChargesForNewDates carries that choice into ChangeORRecreateFolioItems. Other methods
 * compute cancellation, no-show and deposit amounts from property options, void items or payments,
 * total balances and resolve which folio a payment refers to.
 */
using zenraLix.innUtilsV2.DTO;
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Collections.Generic;

namespace zenraLix.innUtilsV2
{
    /// <summary>
    /// The business object that we process in life-cycle of a reservation.
    /// This class is responsiable for extending,recreating,cancelling,void and postings in a reservation Folio
    /// </summary>
    public partial class Reservation : innUtilBase
    {
        /// <summary>
        /// Adds a Reservation-type sub folio under ResMasterFolio that is linked to member account
        /// pAccountID with no room, stored under innConstants.DefaultFolioID. Its title is the
        /// account name with the account code in parentheses when the code is not empty. For
        /// example, AccountName "Smith", AccountNo "12" and AccountNoAlpha "A" give "Smith (12A)",
        /// while empty code parts give just "Smith".
        /// </summary>
        public void CreateGroupFolioForReservation(int pAccountID)
        {

            // String concatenation with + treats null as empty, so two null code parts yield ""
            // and the parenthesised suffix is left off.
            string code = this.GuestProfile.AccountNo + this.GuestProfile.AccountNoAlpha;
            string foliotitle = this.GuestProfile.AccountName + ((code.Equals(string.Empty)) ? "" : " (" + code + ")");
            // The header description is built exactly like the title, so both show the same text.
            string folioHeaderDescription = this.GuestProfile.AccountName + ((code.Equals(string.Empty)) ? "" : " (" + code + ")");
            // The new folio takes ResMasterFolio.FolioIdentity as its parent reference and shares
            // the reservation's ConnInnUtils connection.
            FolioClass createdFolio = new FolioClass(innConstants.DefaultFolioID, 1, ResMasterFolio.FolioIdentity, (int)innConstants.FolioType.Reservation, 3, ConnInnUtils, false, foliotitle, folioHeaderDescription, 1);
            createdFolio.Parent = this;
            // SubFolios is created on first use so that setFolioObject below always has a
            // collection to store into.
            if (this.ResMasterFolio.SubFolios == null)
                this.ResMasterFolio.SubFolios = new FolioClasses();
            createdFolio.TransAccountRoomID = null;
            createdFolio.TransAccountRefID = pAccountID;
            createdFolio.AccountType = (int)innConstants.AccountsType.Member;
            // The folio is stored under the fixed key DefaultFolioID rather than a generated ID,
            // so repeated calls use the same key.
            this.ResMasterFolio.SubFolios.setFolioObject(innConstants.DefaultFolioID, createdFolio);
        }
        /// <summary>
        /// Posts room charges for the reservation. When ChangedReservationAmountDetails is false,
        /// it first re-queries availability and rebuilds RoomsAssignmentList from the first
        /// available row; when true, the existing list is reused. It then posts by one of three
        /// paths: explicit per-night amounts in pAmount, the default rate plan (recreated through
        /// ChangeORRecreateFolioItems), or rate details from setRateDetails. RoomsAssignmentList
        /// must hold at least one night, because the ledger lookup reads its first entry.
        /// </summary>
        private void SetRoomNoDataTotheReservation(string pAssignRoom, bool pIsTaxable, string pAmount, bool ChangedReservationAmountDetails, string pBlockID)
        {
            int ledgeraccountId;
            string errorMsg;
            DataTable dtAvailableRooms=null;

            if (!ChangedReservationAmountDetails)
            {
                // A non-zero ad hoc rate means the rate plan is not used for filtering, so
                // DefaultIDMinusOneString is sent instead of RatePlanID.
                if (AdhocRateAmount != innConstants.DEFAULTIDZERO)
                {
                    dtAvailableRooms = GetAvilableRoomNoDataTable(Adults.ToString(), Childern.ToString(), StartDate.ToString(), EndDate.ToString(), SourceID.ToString(), TownID.ToString(), SessionData.ClientID.ToString(), PropertyID.ToString(), RoomClassID.ToString(), innConstants.DefaultIDMinusOneString, pAssignRoom, ReservationID.ToString());
                }
                else
                {
                    dtAvailableRooms = GetAvilableRoomNoDataTable(Adults.ToString(), Childern.ToString(), StartDate.ToString(), EndDate.ToString(), SourceID.ToString(), TownID.ToString(), SessionData.ClientID.ToString(), PropertyID.ToString(), RoomClassID.ToString(), RatePlanID.ToString(), pAssignRoom, ReservationID.ToString());
                }

                // An empty result stops the posting with an exception that lists the search
                // criteria, before RoomsAssignmentList is touched.
                if (dtAvailableRooms.Rows.Count == innConstants.DEFAULTIDZERO)
                    throw new Exception("No Rooms avilable for the criteria : Adults : " + Adults + ";Childrens : " + Childern + ";StartDate : " + StartDate + ";End Date : " + EndDate + ";PropertyID : " + PropertyID + ";RoomClassID : " + RoomClassID + ";ReservationID : " + ReservationID);

                // Only the first available row is used, and its columns are read by position: 4 is
                // the room class ID, 5 the room ID, 9 both the room number and the display name, 8
                // the property name, 7 the room class name and 10 the room set ID.
                RoomsAssignmentList = GetRoomAssignmentCollection(
                                          Convert.ToString((dtAvailableRooms.Rows[0])[4]),
                                          Convert.ToString((dtAvailableRooms.Rows[0])[5]),
                                          Convert.ToString((dtAvailableRooms.Rows[0])[9]),
                                          Convert.ToString((dtAvailableRooms.Rows[0])[8]),
                                          Convert.ToString((dtAvailableRooms.Rows[0])[7]),
                                          Convert.ToString((dtAvailableRooms.Rows[0])[9]),
                                          pBlockID,
                                          (dtAvailableRooms.Rows[0][10]).ToString()
                                        );
            }
            TaxCalculation objTaxClass = new TaxCalculation(ConnInnUtils);
            // Looks up the RoomCharge ledger account for the property of the first night, taking
            // the first row of the first table. It throws if the list or the result is empty.
            ledgeraccountId = Convert.ToInt32(objTaxClass.getLedgerAccountByProperty(Convert.ToInt32(((RoomAssignment)RoomsAssignmentList[0]).propertyID), innConstants.GetEnumDescription(innConstants.LedgerAccountName.RoomCharge)).Tables[0].Rows[0]["ledgeraccountId"]);
            // A non-empty pAmount holds one pipe-separated entry per night, in the same order as
            // RoomsAssignmentList.
            if (!pAmount.Equals(string.Empty))
            {
                string[] arrAmount = pAmount.Split(innConstants.PipeSeparator.ToCharArray());
                for (int i = 0; i < RoomsAssignmentList.Count; i++)
                {
                    RoomAssignment objAssignmentList = (RoomAssignment)RoomsAssignmentList[i];
                    // Takes all characters after the last colon of this night's entry, so
                    // "12:1200" gives 1200. There must be at least one pipe-separated entry per night, or
                    // arrAmount[i] throws.
                    double amount = Convert.ToDouble(arrAmount[i].Substring(arrAmount[i].LastIndexOf(innConstants.ColonSeparator) + 1));

                    // The folio's PropertyID is set before each item is created, so every posted
                    // charge belongs to the reservation's property.
                    this.CurrentFolio.PropertyID = this.PropertyID;
                    // Each night gets one room charge dated on that night's dateEffective,
                    // carrying its room ID and number. The amount is rounded by
                    // Utils.getRoundValue, and pIsTaxable decides whether it is taxed.
                    this.CurrentFolio.CreateNewFolioItem(innConstants.DefaultIDMinusOne, Convert.ToDateTime(objAssignmentList.dateEffective), innConstants.GetEnumDescription(innConstants.LedgerAccountName.RoomCharge), ledgeraccountId, innConstants.GetEnumDescription(innConstants.LedgerAccountName.RoomCharge), Convert.ToInt32(objAssignmentList.roomID), objAssignmentList.roomNumber, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne, Utils.getRoundValue(amount), "1.gif", innConstants.DEFAULTIDONE, pIsTaxable);
                }
            }
            else if (this.RatePlanID == innConstants.DefaultRatePlanID.ToString())
            {
                // For the default rate plan, all room charges are recreated as Manual Override
                // items. The empty void flag means non-room charges are not moved to the new
                // dates.
                this.ChangeORRecreateFolioItems("", this.IsTaxExempt, System.Convert.ToString(this.StartDate), System.Convert.ToString(this.EndDate), this.ConnInnUtils);
            }
            else
            {
                // Get Default Rates
                DataSet dsDefaultrates = this.setRateDetails(this, this.InnClientID, this.SourceID, IsRoomsSplit, 0, out errorMsg);
                // If setRateDetails reports an error, nothing is posted and the message is kept in
                // NoRateCombinationmsg for the caller.
                if (errorMsg.Equals(string.Empty))
                {
                    this.ResMasterFolio.CreateAutoGenerationItems(RoomsAssignmentList, ledgeraccountId, SourceID, dsDefaultrates, pIsTaxable, 0, this);// second parameter ledgerAccountId pass
                }
                else
                    NoRateCombinationmsg = errorMsg;
            }
        }

        /// <summary>
        /// Builds one RoomAssignment per night, from StartDate up to but not including EndDate. For
        /// example, a stay from the 10th to the 13th gives three entries dated the 10th, 11th and
        /// 12th. If EndDate is not after StartDate, the list is empty. Adults, children, dates,
        /// reservation, room class and property come from the reservation itself, while room, block
        /// and room set come from the parameters.
        /// </summary>
        public ArrayList GetRoomAssignmentCollection(string pRoomClassID, string pRoomID, string pRoomNumber, string pPropertyName, string pRoomClassName, string pRoomDisplayName, string pBlockID, string pRoomSetID)
        {

            TimeSpan totalDays = this.EndDate - this.StartDate;
            // TimeSpan.Days drops any partial day, so a gap of 2 days 20 hours counts as 2 nights.
            int days = totalDays.Days;
            ArrayList arrDays = new ArrayList();

            for (int i = 0; i < days; i++)
            {
                DateTime date = this.StartDate.AddDays(i);
                // A blank children value is sent as "0". The display text joins the room class
                // name and display name with " : ".
                arrDays.Add(fillRoomAssignmentObjectList(ResMasterFolio, this.StartDate.ToString(), this.EndDate.ToString(), this.Adults.ToString(), this.Childern.ToString().Trim() == "" ? "0" : this.Childern.ToString(), this.ReservationID.ToString(), this.RoomClassID.ToString(), pRoomID, pRoomNumber, this.PropertyID.ToString(), pPropertyName, date.ToString(), pRoomClassName, pRoomClassName + " : " + pRoomDisplayName,pBlockID,pRoomSetID));
            }
            return arrDays;
        }

        /// <summary>
        /// Convenience overload that searches availability with no block, passing
        /// DefaultIDMinusOneString as the block ID.
        /// </summary>
        public DataTable GetAvilableRoomNoDataTable(string pAdults, string pPerson, string pStartDate, string pEndDate, string pSourceID, string pTownID, string pClientID, string pPropertyID, string pRoomClassID, string pRatePlanID, string pAssignRoom, string pReservationId)
        {
            return this.GetAvilableRoomNoDataTable(pAdults,
                pPerson,
                pStartDate,
                pEndDate,
                pSourceID,
                pTownID,
                pClientID,
                pPropertyID,
                pRoomClassID,
                pRatePlanID,
                pAssignRoom,
                pReservationId,
                innConstants.DefaultIDMinusOneString);
        }

        /// <summary>
        /// Runs the availability query with overbooking and dirty-room booking turned off and no
        /// transient block (-1). The reservation's current RoomID and PromoCode are added to the
        /// caller's criteria, and every value is sent as a string, so the two flags go in as
        /// "False".
        /// </summary>
        public DataTable GetAvilableRoomNoDataTable(string pAdults, string pPerson, string pStartDate, string pEndDate, string pSourceID, string pTownID, string pClientID, string pPropertyID, string pRoomClassID, string pRatePlanID, string pAssignRoom, string pReservationId,string pBlockID)
        {
            bool pIsOverbooking = false;
            bool pIsDirtyBook = false;
            int pTransientBlockId = innConstants.DefaultIDMinusOne;
            return ReservationQueries.GetCommonlyAvailableRoomsForThatDateRange(
                    ReservationQueries.getConcurrencyParameters(
                        pAdults,
                        pPerson,
                        pStartDate,
                        pEndDate,
                        pSourceID,
                        pTownID,
                        pClientID,
                        pPropertyID,
                        pRoomClassID,
                        this.RoomID.ToString(),
                        pIsOverbooking.ToString(),
                        pIsDirtyBook.ToString(),
                        pAssignRoom,
                        pReservationId,
                        pTransientBlockId.ToString(),
                        pRatePlanID,
                        this.PromoCode,
                        pBlockID)
                        , -1, this.ConnInnUtils);
        }

        public void VoidAllFolioItems()
        {
            // Voiding is left entirely to the master folio's voidItemsinFolio.
            this.ResMasterFolio.voidItemsinFolio();
        }

        /// <summary>
        /// Copies template charges from a room block into this reservation. It loads the
        /// reservation's account and takes that account's sub folio keyed by pRoomBlockID as the
        /// template. It copies that folio's charge routing option onto ResMasterFolio, copies the
        /// items across and then applies routing toward the account folio. AccountID must be
        /// numeric, since Convert.ToInt32 throws otherwise.
        /// </summary>
        public void CopyTemplateItems(int pRoomBlockID, SqlConnection sqlConnection)
        {
            Account objAccount = new Account(this.getNextEntityCount(), Convert.ToInt32(this.AccountID), "Accounts", sqlConnection, innConstants.DefaultIDMinusOneString, false);
            FolioClass objfolioClass = objAccount.AccMasterFolio.SubFolios.getFolioObject(pRoomBlockID);
            //Remove advanced groups room items
            if (innUserContainer.EnabledAdvanceGroups)
            {
                // The loop runs over a copy of the items, so FolioItems can have items removed
                // without changing the collection being enumerated.
                ArrayList lstFolios = new ArrayList(objfolioClass.FolioItems);
                foreach (FolioItem item in lstFolios)
                {
                    // With advanced groups on, template items with referenceTypeId 2 that are tied
                    // to a real room are dropped, so they are not copied into the reservation.
                    if (item.referenceTypeId == 2 && item.roomID != innConstants.DefaultIDMinusOne)
                        objfolioClass.FolioItems.Remove(item);
                }
            }

            // The routing option must be set before getAccountFolio is called, because that
            // overload passes ResMasterFolio.ChargeRoutingOption on to the account folio it finds.
            ResMasterFolio.ChargeRoutingOption = objfolioClass.ChargeRoutingOption;
            FolioClass objAccountFolio = getAccountFolio(sqlConnection);
            objfolioClass.CopyTemplateItemsToRespectiveFolio(ResMasterFolio, false);
            ResMasterFolio.applyChargeRouting(objAccountFolio);
        }

        /// <summary>
        /// Searches the reservation's sub folios for one with FolioType 4 whose TransAccountRefID
        /// matches AccountID, and stamps mChargeRoutingOptions on it. The search runs only when
        /// there are sub folios, AccountID parses to a positive number and the account's type is
        /// Member, Company or Group. If no sub folio is visited, the new empty FolioClass is
        /// returned.
        /// </summary>
        public FolioClass getAccountFolio(string mChargeRoutingOptions, SqlConnection sqlConnection)
        {

            FolioClass objAccountFolio = new FolioClass(sqlConnection);
            AccountQuries objAccQry = new AccountQuries(sqlConnection);
            int accountID = -1;
            // int.TryParse sets accountID to 0 when AccountID is null or not numeric, which fails
            // the accountID > 0 check and skips the search.
            int.TryParse(this.AccountID, out accountID);

            if (ResMasterFolio.SubFolios != null && ResMasterFolio.SubFolios.HtFolioObjects.Count > 0 && accountID > 0)
            {
                foreach (DictionaryEntry de in ResMasterFolio.SubFolios.HtFolioObjects)
                {
                    // The account type comes from the first row of the account details query, so a
                    // missing account throws here.
                    int accountType = Convert.ToInt32(objAccQry.getAccountDetails(accountID).Tables[0].Rows[0]["accountType"]);
                    //checking for key i.e folio object
                    //getting accountid in folio object 
                    if (accountType == (int)innConstants.AccountsType.Member
                      || accountType == (int)innConstants.AccountsType.Company
                      || accountType == (int)innConstants.AccountsType.Group)
                    {
                        objAccountFolio = ResMasterFolio.SubFolios.getFolioObject((int)de.Key);
                        if (objAccountFolio.FolioType == 4
                          && objAccountFolio.TransAccountRefID == accountID)
                        {
                            objAccountFolio.ChargeRoutingOption = mChargeRoutingOptions;
                            // The loop stops at the first match, so only one folio gets the
                            // routing option.
                            break;
                        }
                    }
                }
            }
            return objAccountFolio;
        }

        public FolioClass getAccountFolio(SqlConnection sqlConnection)
        {
            // Uses the routing option already stored on ResMasterFolio.
            return getAccountFolio(this.ResMasterFolio.ChargeRoutingOption, sqlConnection);
        }

        /// <summary>
        /// Voids and reposts the room charges for the current RoomsAssignmentList. If rate details
        /// fail, only NoRateCombinationmsg is set and the folios are left alone. Otherwise it may
        /// switch to the first night's rate plan, voids existing room charges, and reposts them
        /// from rates or as Manual Override items. It then resets the folio status and, when
        /// pVoidAllCharges is "1", moves non-room charges based on the earlier arrival and
        /// departure dates. ConnInnUtils is replaced by connInncenter for this and later calls.
        /// </summary>
        public void ChangeORRecreateFolioItems(string pVoidAllCharges, bool pTaxExempt, string pArrivalDateBefore, string pDepartDateBefore, SqlConnection connInncenter)
        {
            // isAllSameRoom is true only when the list has two or more nights and all share the
            // first night's room. For example, rooms 101, 101 give true, 101, 101, 102 give false,
            // and a single night gives false because the loop never runs.
            bool isAllSameRoom=false;
            DataSet dsDefaultrates=null;
            ArrayList arrRooms = this.RoomsAssignmentList;
            this.ConnInnUtils = connInncenter;
            TaxCalculation objTaxClass = new TaxCalculation(connInncenter);
            // The ledger is looked up by the literal name "Room Charge" for the first night's
            // property. An empty RoomsAssignmentList throws here, before any folio is changed.
            DataSet dsRoomCharge = objTaxClass.getLedgerAccountByProperty(Convert.ToInt32(((RoomAssignment)RoomsAssignmentList[0]).propertyID), "Room Charge");
            RoomAssignment objRoomAssignment = (RoomAssignment)arrRooms[0];
            for (int roomCount = 1; roomCount < arrRooms.Count; roomCount++)
            {
                var objAssignmentItem = (RoomAssignment)arrRooms[roomCount];
                if (objRoomAssignment.roomID == objAssignmentItem.roomID)
                {
                    isAllSameRoom = true;
                }
                else
                {
                    isAllSameRoom = false;
                    break;
                }
            }
            // The client's rate plan list is loaded here, and its only use is the name lookup when
            // the rate plan is switched below. RatePlanID must be numeric.
            DataSet ds = ReservationQueries.getRatePlanList(Convert.ToInt32(RatePlanID), SessionData.ClientID, connInncenter);
            string errorMsg = string.Empty;
            // For the default rate plan, dsDefaultrates stays null and errorMsg stays empty, so
            // the work continues down the Manual Override path.
            if (RatePlanID != innConstants.DefaultRatePlanID.ToString())
                dsDefaultrates = setRateDetails(this, SessionData.ClientID, SessionData.SourceID, isAllSameRoom, 0, out errorMsg);

            if (errorMsg == string.Empty)
            {
                // For a picked room that is not a long reservation, under a non-default plan,
                // where the first night has DerivedRateID 0 and a real rate plan, the reservation
                // takes on that night's plan. The name lookup throws if the plan ID is missing
                // from the loaded list, because Select returns an empty array.
                if ((RatePlanID != innConstants.DefaultRatePlanID.ToString() && !IsLongRes) && IsPickedRoom && Convert.ToInt32(((RoomAssignment)arrRooms[0]).DerivedRateID) == 0 && Convert.ToInt32(((RoomAssignment)arrRooms[0]).ratePlanID) != innConstants.DefaultIDMinusOne)
                {
                    RatePlanID = ((RoomAssignment)arrRooms[0]).ratePlanID;
                    RatePlanName = ds.Tables[0].Select("rateplanid='" + ((RoomAssignment)arrRooms[0]).ratePlanID + "'")[0]["rateplanname"].ToString();
                }
                int ledgeraccountId = Convert.ToInt32(dsRoomCharge.Tables[0].Rows[0]["ledgeraccountId"]);
                FolioClass tmpResMasterFolio = ResMasterFolio;
                tmpResMasterFolio.ConnInnUtils = connInncenter;
                // Existing room charges are voided on the master folio and on every sub folio. The
                // one case that skips this is the default plan with createRoomChargesForNewDates
                // set to Ok (set by RecreateRoomCharges), where existing charges are kept and only
                // uncharged nights are posted.
                if ((RatePlanID == innConstants.DefaultRatePlanID.ToString() && createRoomChargesForNewDates != innConstants.Ok) || RatePlanID != innConstants.DefaultRatePlanID.ToString())
                {
                    tmpResMasterFolio.CreateVoidSubTransactionsForRoomCharges();

                    if (ResMasterFolio.SubFolios != null)
                        foreach (DictionaryEntry de in ResMasterFolio.SubFolios.HtFolioObjects)
                        {
                            var tmpObj = ResMasterFolio.SubFolios.getFolioObject((int)de.Key);
                            tmpObj.CreateVoidSubTransactionsForRoomCharges();
                            // Sub folios that were Open or Final are set back to Open after
                            // voiding, and any other status is left unchanged.
                            if (tmpObj.FolioStatus == (int)innConstants.FolioStatusType.Open || tmpObj.FolioStatus == (int)innConstants.FolioStatusType.Final)
                                tmpObj.FolioStatus = (int)innConstants.FolioStatusType.Open;
                        }
                }
                // Under a non-default plan, charges normally go to the master folio. The one
                // exception is a group reservation with an AccountID, a status other than "13", a
                // real BlockID, a block folio found on the account with routing option "1" or "2",
                // and existing sub folios. In that case each Reservation-type sub folio gets the
                // generated charges instead.
                if (RatePlanID != innConstants.DefaultRatePlanID.ToString())
                {
                    if (isGroup)
                    {
                        if (!string.IsNullOrEmpty(AccountID) && ReservationStatusValue != "13")
                        {
                            // The group account is loaded only to read the charge routing option
                            // of its block folio.
                            Account objAccount = new Account(getNextEntityCount(), Convert.ToInt32(AccountID), "Accounts", ConnInnUtils, innConstants.DefaultIDMinusOneString, false);
                            if (Convert.ToInt32(BlockID) != innConstants.DefaultIDMinusOne)
                            {
                                FolioClass accFolioClass = objAccount.AccMasterFolio.SubFolios.getFolioObject(Convert.ToInt32(BlockID));
                                if (accFolioClass != null)
                                {
                                    string chargeRoutingOption = accFolioClass.ChargeRoutingOption;
                                    if (chargeRoutingOption == "1" || chargeRoutingOption == "2")
                                    {
                                        if (ResMasterFolio.SubFolios != null)
                                        {
                                            foreach (DictionaryEntry de in ResMasterFolio.SubFolios.HtFolioObjects)
                                            {
                                                FolioClass TempResFolioObject = ResMasterFolio.SubFolios.getFolioObject((int)de.Key);
                                                if (TempResFolioObject != null)
                                                {
                                                    if (TempResFolioObject.FolioType == (int)innConstants.FolioType.Reservation)
                                                    {
                                                        TempResFolioObject.ConnInnUtils = ConnInnUtils;
                                                        // Each Reservation sub folio is first given the
                                                        // reservation's connection, then generates items
                                                        // with taxability set to the opposite of pTaxExempt.
                                                        TempResFolioObject.CreateAutoGenerationItems(RoomsAssignmentList, ledgeraccountId, SessionData.SourceID, dsDefaultrates, !pTaxExempt, 0, this);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                            tmpResMasterFolio.CreateAutoGenerationItems(RoomsAssignmentList, ledgeraccountId, SessionData.SourceID, dsDefaultrates, !pTaxExempt, 0, this);// second parameter ledgerAccountId pass
                                    }
                                    else
                                        tmpResMasterFolio.CreateAutoGenerationItems(RoomsAssignmentList, ledgeraccountId, SessionData.SourceID, dsDefaultrates, !pTaxExempt, 0, this);// second parameter ledgerAccountId pass
                                }
                                else
                                    tmpResMasterFolio.CreateAutoGenerationItems(RoomsAssignmentList, ledgeraccountId, SessionData.SourceID, dsDefaultrates, !pTaxExempt, 0, this);// second parameter ledgerAccountId pass
                            }
                            else
                                tmpResMasterFolio.CreateAutoGenerationItems(RoomsAssignmentList, ledgeraccountId, SessionData.SourceID, dsDefaultrates, !pTaxExempt, 0, this);// second parameter ledgerAccountId pass
                        }
                        else
                            tmpResMasterFolio.CreateAutoGenerationItems(RoomsAssignmentList, ledgeraccountId, SessionData.SourceID, dsDefaultrates, !pTaxExempt, 0, this);// second parameter ledgerAccountId pass
                    }

                    else
                        tmpResMasterFolio.CreateAutoGenerationItems(RoomsAssignmentList, ledgeraccountId, SessionData.SourceID, dsDefaultrates, !pTaxExempt, 0, this);// second parameter ledgerAccountId pass

                }
                else // Manual Override
                {
                    // Manual Override items use the property of the first night.
                    tmpResMasterFolio.PropertyID = Convert.ToInt32(((RoomAssignment)RoomsAssignmentList[0]).propertyID);

                    // chargedDates holds the nights that already carry a non-void room charge, so a
                    // manual-rate extension does not post them twice. For example, with 5 nights
                    // and 3 already charged, only the other 2 are posted, wherever they sit in the
                    // list.
                    ArrayList chargedDates = new ArrayList();
                    // chargedDates is filled only when createRoomChargesForNewDates is Ok.
                    // Otherwise it stays empty and every night is posted after the voiding above.
                    if (createRoomChargesForNewDates == innConstants.Ok)
                    {
                        ArrayList arrRoomsAssgn = new ArrayList();
                        foreach (RoomAssignment objroomAssign in RoomsAssignmentList)
                        {
                            arrRoomsAssgn.Add(objroomAssign.dateEffective);
                        }
                        foreach (FolioItem objFolio in tmpResMasterFolio.FolioItems)
                        {
                            if (objFolio.ledgerAccountName.Equals("Room Charge") && (objFolio.transactionStatusID != 3))
                            {
                                // Dates are compared as strings, so an existing charge matches
                                // only when dateEffective uses the same Global.strDateFormat text.
                                // Items with transactionStatusID 3, and dates no longer in the
                                // stay, are not counted.
                                if (arrRoomsAssgn.Contains(objFolio.dateEffective.Date.ToString(Global.strDateFormat)))
                                {
                                    chargedDates.Add(objFolio.dateEffective.Date.ToString(Global.strDateFormat));
                                }
                            }
                        }
                    }
                    for (int i = 0; i < arrRooms.Count; i++)
                    {
                        RoomAssignment objAssignmentItem = ((RoomAssignment)arrRooms[i]);
                        if (chargedDates.Contains(objAssignmentItem.dateEffective))
                            continue;
                        // Each night posted is marked with the ManualOverride rate and gets the
                        // same AdhocRateAmount, rounded. Taxability here comes from the
                        // IsTaxExempt property, not from the pTaxExempt parameter.
                        objAssignmentItem.rateID = innConstants.RATEPLAN.ManualOverride.ToString();
                        objAssignmentItem.rateName = "Manual Override";
                        tmpResMasterFolio.CreateNewFolioItem(innConstants.DefaultIDMinusOne, Convert.ToDateTime(objAssignmentItem.dateEffective), "Room Charge", ledgeraccountId, objAssignmentItem.rateName, Convert.ToInt32(objAssignmentItem.roomID), objAssignmentItem.roomNumber, innConstants.DefaultIDMinusOne, 2, Utils.getRoundValue(AdhocRateAmount), "1.gif", 1, !IsTaxExempt, 2, 1);
                    }
                }

                // An Open or Final master folio ends up Open, and any other status becomes Hold.
                if (tmpResMasterFolio.FolioStatus == (int)innConstants.FolioStatusType.Open || tmpResMasterFolio.FolioStatus == (int)innConstants.FolioStatusType.Final)
                    tmpResMasterFolio.FolioStatus = (int)innConstants.FolioStatusType.Open;
                else
                    tmpResMasterFolio.FolioStatus = (int)innConstants.FolioStatusType.Hold;

                // Only the value "1" moves non-room charges. Any other value, including "", leaves
                // them where they are.
                if (pVoidAllCharges == "1")
                {
                    changeNonRoomChargesForFolio(pArrivalDateBefore, pDepartDateBefore);
                }

                this.ResMasterFolio = tmpResMasterFolio;
                // AutoGenerateFolio is cleared once charges have been rebuilt.
                this.AutoGenerateFolio = false;
            }
            else
                this.NoRateCombinationmsg = errorMsg;

        }

        /// <summary>
        /// Parses the earlier departure and arrival with Convert.ToDateTime, which throws on text
        /// it cannot read. It then lets the master folio move non-room charges relative to the
        /// current nights.
        /// </summary>
        private void changeNonRoomChargesForFolio(string pArrivalDateBefore, string pDepartDateBefore)
        {
            DateTime DepartDateBeforeNonRoomChange = Convert.ToDateTime(pDepartDateBefore);
            DateTime ArriveDateBeforeNonRoomChange = Convert.ToDateTime(pArrivalDateBefore);

            this.ResMasterFolio.changeNonRoomchargeForEachFolio(this.RoomsAssignmentList, DepartDateBeforeNonRoomChange, ArriveDateBeforeNonRoomChange);
        }

        /// <summary>
        /// Public counterpart for room charges. It parses the earlier dates the same way and passes
        /// them to changeRoomchargeForEachFolio along with the current nights.
        /// </summary>
        public void changeRoomChargesForFolio(string pArrivalDateBefore, string pDepartDateBefore)
        {

            DateTime DepartDateBeforeRoomsChange = Convert.ToDateTime(pDepartDateBefore);
            DateTime ArriveDateBeforeRoomsChange = Convert.ToDateTime(pArrivalDateBefore);
                      
            this.ResMasterFolio.changeRoomchargeForEachFolio(this.RoomsAssignmentList, DepartDateBeforeRoomsChange, ArriveDateBeforeRoomsChange);
        }

        /// <summary>
        /// First adjusts room charges against the earlier dates. Then, if confirmed with Ok, it
        /// voids room charges on nights that have dropped out of the stay at either end. For
        /// example, if the stay was the 10th to the 15th and is now the 12th to the 14th, the 10th,
        /// 11th and 14th are voided.
        /// </summary>
        public void changeFolioItemDetailsForRemove(string ArriveDateBeforeRoomsChange, string DepartDateBeforeRoomsChange, string hdChangeRoomChargesConfirm)
        {

            changeRoomChargesForFolioForRecreation(ArriveDateBeforeRoomsChange, DepartDateBeforeRoomsChange);
            if (hdChangeRoomChargesConfirm == innConstants.Ok)
            {
                DateTime departDateBefore = Convert.ToDateTime(DepartDateBeforeRoomsChange);
                DateTime arriveDateBefore = Convert.ToDateTime(ArriveDateBeforeRoomsChange);

                ArrayList arrDates = new ArrayList();

                // Nights before the new start run from the old arrival up to the day before
                // StartDate.
                if (this.StartDate > arriveDateBefore)
                {
                    TimeSpan extendeddefault = this.StartDate - arriveDateBefore;
                    if (extendeddefault.Days > 0)
                    {
                        for (int i = 0; i < extendeddefault.Days; i++)
                        {
                            arrDates.Add(arriveDateBefore.AddDays(i));
                        }

                    }
                }

                // Nights after the new end run from endDate up to the day before the old
                // departure, so an old departure of the 15th and a new end of the 14th give just
                // the 14th.
                if (endDate < departDateBefore)
                {
                    TimeSpan extendedenddefault = departDateBefore - endDate;
                    if (extendedenddefault.Days > 0)
                    {
                        for (int i = 0; i < extendedenddefault.Days; i++)
                        {
                            arrDates.Add(endDate.AddDays(i));
                        }
                    }
                }

                this.ResMasterFolio.voidAllRoomChargesInFoliosInSelectedDates(arrDates);
                // The folio's error is copied to the reservation and then cleared on the folio, so
                // a later call does not report the same message again.
                if (resMasterFolio.ErrorMsg != string.Empty)
                {
                    this.ErrorMsg = resMasterFolio.ErrorMsg;
                    resMasterFolio.ErrorMsg = string.Empty;
                }
            }
        }


        /// <summary>
        /// Rebuilds room charges after the stay's dates change. It adjusts existing charges against
        /// the earlier dates first, then, if confirmed with Ok, sets createRoomChargesForNewDates
        /// to Ok for the rest of this object's life and posts charges. A non-default plan generates
        /// items through CreateAutoGenerationItemsForRecreation. The default plan goes through
        /// ChangeORRecreateFolioItems, which with that flag posts Manual Override charges only for
        /// uncharged nights and, because of the "1", also moves non-room charges.
        /// </summary>
        public void RecreateRoomCharges(string ArriveDateBeforeRoomsChange, string DepartDateBeforeRoomsChange, string hdChangeRoomChargesConfirm, SqlConnection connInncenter)
        {
            changeRoomChargesForFolioForRecreation(ArriveDateBeforeRoomsChange, DepartDateBeforeRoomsChange);
            if (hdChangeRoomChargesConfirm == innConstants.Ok)
            {
                createRoomChargesForNewDates = innConstants.Ok;
                FolioClass tmpResMasterFolio = this.ResMasterFolio;

                string errorMsg = string.Empty;
                ConnInnUtils = connInncenter;
                DataSet dsDefaultrates = null;

                if (RatePlanID != innConstants.DefaultRatePlanID.ToString())
                    dsDefaultrates = setRateDetails(this, SessionData.ClientID, SessionData.SourceID, false, 0, out errorMsg);

                // On a rate error the message is logged and Errmsg is set, and the method returns
                // without posting. The adjustment already made at the start is not undone.
                if (errorMsg != string.Empty)
                {
                    Log.debug(errorMsg, ConnInnUtils);
                    Errmsg = "The reservation is successfully extended, but a rate could not be determined";
                    return;
                }

                TaxCalculation objTaxClass = new TaxCalculation(connInncenter);
                tmpResMasterFolio.ConnInnUtils = connInncenter;
                int ledgeraccountId = Convert.ToInt32(objTaxClass.getLedgerAccountByProperty(Convert.ToInt32(((RoomAssignment)RoomsAssignmentList[0]).propertyID), "Room Charge").Tables[0].Rows[0]["ledgeraccountId"]);

                if (RatePlanID != innConstants.DefaultRatePlanID.ToString())
                {
                    tmpResMasterFolio.CreateAutoGenerationItemsForRecreation(RoomsAssignmentList, ledgeraccountId, SessionData.SourceID, dsDefaultrates, !IsTaxExempt, 0, this, ArriveDateBeforeRoomsChange, DepartDateBeforeRoomsChange);// second parameter ledgerAccountId pass
                    // The master folio's status is recomputed from its contents after generation.
                    tmpResMasterFolio.FolioStatus = tmpResMasterFolio.getFolioStatus();
                }
                else // Manual Override
                    this.ChangeORRecreateFolioItems("1",IsTaxExempt, ArriveDateBeforeRoomsChange, DepartDateBeforeRoomsChange, this.ConnInnUtils);
            }
        }

        /// <summary>
        /// Parses the earlier dates and passes departure, then arrival, to the master folio's
        /// recreation adjustment for the current nights.
        /// </summary>
        public void changeRoomChargesForFolioForRecreation(string pArrivalDateBefore, string pDepartDateBefore)
        {

            DateTime DepartDateBeforeRoomsChange = Convert.ToDateTime(pDepartDateBefore);
            DateTime ArriveDateBeforeRoomsChange = Convert.ToDateTime(pArrivalDateBefore);


            this.ResMasterFolio.changeRoomchargeForEachFolioForRecreation(this.RoomsAssignmentList, DepartDateBeforeRoomsChange, ArriveDateBeforeRoomsChange);
        }

        /// <summary>
        /// Calculate Amount for Reservation Cancellation
        /// </summary>
        /// <param name="pPropertyOption"></param>
        /// <returns></returns>
        public double caluclateAmountForCancellation(property pPropertyOption)
        {
            // Uses the property's cancellation fee type, charge type and value, without taxes.
            return this.calculateAmountForNoShowCancel(pPropertyOption.PostCancellationFeeType, pPropertyOption.PostCancellationChargeType, pPropertyOption.PostCancellationFeeValue);
        }

        /// <summary>
        /// Calculate Amount for Reservation No Show
        /// </summary>
        /// <param name="pPropertyOption"></param>
        /// <returns></returns>
        public double calculateAmountForNoShow(property pPropertyOption)
        {
            // Uses the property's no-show fee type, charge type and value, without taxes.
            return this.calculateAmountForNoShowCancel(pPropertyOption.PostNoShowFeeType, pPropertyOption.PostNoShowChargeType, pPropertyOption.PostNoShowFeeValue);
        }

        /// <summary>
        /// Computes the amount to authorise on an extended reservation. The fee value is chosen by
        /// the AuthorizeOnExtRes setting (percentage, fixed amount or number of nights), and an
        /// unknown setting gives 0. The same setting is then passed as the fee type to
        /// calculateAmountForNoShowCancel, with taxes included.
        /// </summary>
        public double CaluclateDepositForExtRes(property pPropertyOption)
        {
            double FeeValue = 0;
            switch (pPropertyOption.AuthorizeOnExtRes)
            {
                case (int)innConstants.DepositFeeConfiguration.Percentage:
                    FeeValue = pPropertyOption.PercentAuthorizeOnExtRes;
                    break;
                case (int)innConstants.DepositFeeConfiguration.FixedAmount:
                    FeeValue = pPropertyOption.FixedAmoutOnExtRes;
                    break;
                case (int)innConstants.DepositFeeConfiguration.NumberOfNights:
                    FeeValue = pPropertyOption.NumberOfNightChargesOnExtRes;
                    break;
            }
            return this.calculateAmountForNoShowCancel(pPropertyOption.AuthorizeOnExtRes, pPropertyOption.PercentAuthorizeOnExtResChargeType, FeeValue, true);
        }


        public double calculateAmountForNoShowCancel(int pFeeType, int pPostChargeType, double pFeeValue)
        {
            // Overload that leaves taxes out.
            return calculateAmountForNoShowCancel(pFeeType, pPostChargeType, pFeeValue, false);
        }

        /// <summary>
        /// Percentage takes the folio's base charge for pPostChargeType and applies pFeeValue as a
        /// percent, so a base of 400 at 25 gives 100. FlatFee returns pFeeValue unchanged. Nights
        /// totals the charges on the first pFeeValue nights. Any other fee type returns 0.
        /// </summary>
        public double calculateAmountForNoShowCancel(int pFeeType, int pPostChargeType, double pFeeValue, bool includeTaxes)
        {
            double pAmount = 0;
            FolioClass objResFolio = this.ResMasterFolio;
            switch (pFeeType)
            {
                case (int)innConstants.CancellNoShowFeeType.Percentage:
                    pAmount = objResFolio.calPercentCancelNoShowCharge(pPostChargeType, includeTaxes) * pFeeValue / 100;
                    break;
                case (int)innConstants.CancellNoShowFeeType.FlatFee:
                    pAmount = pFeeValue;
                    break;
                case (int)innConstants.CancellNoShowFeeType.Nights:
                    pAmount = objResFolio.calNightsCancelNoShowCharge(this.getPostChargeDates(pFeeValue), includeTaxes, RoomsAssignmentList.Count);
                    break;
                default:
                    break;
            }
            return pAmount;
        }

        /// <summary>
        /// Returns the dates, without time, of the first nights of the stay, up to
        /// postChargeNights. The loop runs while i is below a double, so 2.5 gives three dates. The
        /// count is capped at the number of nights: 5 on a 3-night stay gives three, and 0 or a
        /// negative value gives none.
        /// </summary>
        public ArrayList getPostChargeDates(double postChargeNights)
        {
            ArrayList dates = new ArrayList();
            for (int i = 0; i < postChargeNights; i++)
            {
                if (i < RoomsAssignmentList.Count)
                    dates.Add(Convert.ToDateTime(((RoomAssignment)RoomsAssignmentList[i]).dateEffective).Date);
            }
            return dates;
        }

        /// <summary>
        /// Voids charges on cancellation or no-show according to the property option.
        /// RoomChargesOnly passes the "RoomCharge" filter, and RoomTaxItems passes null as the
        /// filter. Both use the reason "Cancellation of Reservation", even for a no-show. The
        /// master folio is set to Open afterward in every case, even when nothing was voided.
        /// </summary>
        public void voidFolioItemsOnCancelNoShow(bool isCancel)
        {

            FolioClass objResFolio = ResMasterFolio;
            if (isCancel && PropertyOptions.VoidCancellationChargeTypeID != (int)innConstants.VoidCancellNoShowChargeType.NoRoutingLogic)
            {
                if (PropertyOptions.VoidCancellationChargeTypeID == (int)innConstants.VoidCancellNoShowChargeType.RoomChargesOnly)
                {
                    objResFolio.voidAllFolioItems("RoomCharge", "Cancellation of Reservation", true);
                }
                else if (PropertyOptions.VoidCancellationChargeTypeID == (int)innConstants.VoidCancellNoShowChargeType.RoomTaxItems)
                {
                    objResFolio.voidAllFolioItems(null, "Cancellation of Reservation", true);
                }
            }
            else if (PropertyOptions.VoidNoShowChargeTypeID != (int)innConstants.VoidCancellNoShowChargeType.NoRoutingLogic)
            {
                if (PropertyOptions.VoidNoShowChargeTypeID.Equals((int)innConstants.VoidCancellNoShowChargeType.RoomChargesOnly))
                {
                    objResFolio.voidAllFolioItems("RoomCharge", "Cancellation of Reservation", true);
                }
                else if (PropertyOptions.VoidNoShowChargeTypeID.Equals((int)innConstants.VoidCancellNoShowChargeType.RoomTaxItems))
                {
                    objResFolio.voidAllFolioItems(null, "Cancellation of Reservation", true);
                }
            }

            objResFolio.FolioStatus = (int)innConstants.FolioStatusType.Open;
            ResMasterFolio = objResFolio;
        }

        public void voidFolioItemsOnCancelServiceFee()
        {
            // Service fee items are voided on the master folio with the reason "Cancellation of
            // ServiceFee".
            this.ResMasterFolio.voidAllFolioItemsForServiceFee("ServiceFee", "Cancellation of ServiceFee", true);
        }

        /// <summary>
        /// Voids the master folio's payment items with the reason "Void Payment" on ConnInnUtils,
        /// then sets the folio status to 1.
        /// </summary>
        public void voidAllPayments()
        {   
            FolioClass objResFolio = ResMasterFolio;
            objResFolio.voidAllPaymentItems(this, null, "Void Payment", true, ConnInnUtils);
            objResFolio.FolioStatus = 1;
            ResMasterFolio = objResFolio;
        }

        /// <summary>
        /// function to find if the reservation is split reservation or not
        /// </summary>
        public bool checkSplitRoom()
        {
            // Returns true as soon as any pair of nights differs in room class or room ID,
            // comparing each night with itself and every later night. For example, rooms 101, 101,
            // 102 return true at the first and third nights. An empty list or a single night
            // returns false.
            bool isSplitReservation = false;
            ArrayList arrAssignedRooms = this.RoomsAssignmentList;
            for (int i = 0; i < arrAssignedRooms.Count; i++)
            {
                RoomAssignment objAssignmentList = (RoomAssignment)arrAssignedRooms[i];
                for (int j = i; j < arrAssignedRooms.Count; j++)
                {
                    RoomAssignment objAssignmentListNext = (RoomAssignment)arrAssignedRooms[j];
                    if (objAssignmentList.roomClassID == objAssignmentListNext.roomClassID && objAssignmentList.roomID == objAssignmentListNext.roomID)
                        isSplitReservation = false;
                    else
                    {
                        isSplitReservation = true;
                        break;
                    }
                }
                if (isSplitReservation) break;
            }
            return isSplitReservation;
        }

        /// <summary>
        /// function to calculate reservation total balance based on property and sub folios
        /// </summary>
        /// <param name="pPropertyID">ProperyId</param>
        /// <returns>double</returns>
        public double CalculateReservationTotalBalance(int pPropertyID)
        {
            double ReservationBalance = 0;
            // The balance is the master folio's total for pPropertyID plus the total of each sub
            // folio in its SubFolios table for the same property.
            ReservationBalance = ResMasterFolio.CalculateFolioTotalBalance(pPropertyID);
            if (ResMasterFolio.SubFolios != null)
            {
                foreach (System.Collections.DictionaryEntry des in ResMasterFolio.SubFolios.HtFolioObjects)
                {
                    ReservationBalance += ResMasterFolio.SubFolios.getFolioObject((int)des.Key).CalculateFolioTotalBalance(pPropertyID);
                }
            }
            return ReservationBalance;
        }

        /// <summary>
        /// Finds the folio ID that a folio's payment refers to, as a string. It returns empty
        /// unless FolioTypeMode is ReservationView. Billing and payment type come from PayDetail
        /// when isUsePayDetail is set, otherwise from the folio itself. A room reference, when one
        /// is found, points into the company account's sub folios. Without one, the billing type's
        /// ledger name picks an account, travel agent or transferred reservation whose folio ID is
        /// returned.
        /// </summary>
        public string GetPaymentReferenceIdForFolio(FolioClass fClass, DataTable DtPaymentMethods, bool isUsePayDetail, SqlConnection pConninnCenter)
        {
            string strFolioId = string.Empty;
            int foundCompanyFolioId = 0;
            string strTransAccountRoomId = null;
            string strBillingTypeId = string.Empty;
            string strPaymentId = string.Empty;
            if (isUsePayDetail)
            {
                strBillingTypeId = fClass.PayDetail.BillingTypeID;
                strPaymentId = fClass.PayDetail.PaymentTypeId;
            }
            else
            {
                strBillingTypeId = fClass.BillingTypeID;
                strPaymentId = fClass.PaymentTypeId;
            }
            FolioQueries objFolioQueries = new FolioQueries(pConninnCenter);
            if (this.FolioTypeMode == (int)innConstants.FolioView.ReservationView)
            {
                if (fClass.FolioType == (int)innConstants.FolioType.Reservation)
                {
                    // A Reservation folio takes its room reference directly from
                    // TransAccountRoomID, which may be null.
                    strTransAccountRoomId = fClass.TransAccountRoomID;
                }
                else if (fClass.FolioType == (int)innConstants.FolioType.Account || fClass.FolioType == (int)innConstants.FolioType.InnAccount)
                {
                    // For account folios the room reference is the text after the first '@' in the
                    // payment ID. For example, "7@25" gives "25", while "7" or "7@" leave it null.
                    string[] tokens = strPaymentId.Split('@');
                    if (tokens.Length > 1 && tokens[1] != String.Empty)
                    {
                        strTransAccountRoomId = tokens[1].ToString();
                    }
                }

                if (strTransAccountRoomId == null)
                {
                    string strAccountLedgerName = objFolioQueries.getLedgerAccountName(strBillingTypeId, DtPaymentMethods);
                    int referenceId = innConstants.DefaultIDMinusOne;
                    // Member, unit owner and group ledgers use the reservation's AccountID, which
                    // must be numeric here.
                    if (strAccountLedgerName.Equals("Account (Corp/Member)")
                        || strAccountLedgerName.Equals("Account (Unit Owner)")
                        || strAccountLedgerName.Equals("Account (Group)")
                        )
                    {
                        referenceId = Convert.ToInt32(this.AccountID);
                    }
                    else if (strAccountLedgerName.Equals("Account (Travel Agent)"))
                        referenceId = this.TravelAgentID;
                    else if (strAccountLedgerName.Equals(innConstants.ReservationPayment))
                    {
                        referenceId = this.TransferReservationID;
                    }

                    // If the ledger name matches none of the cases, referenceId stays -1 and the
                    // result is an empty string.
                    if (referenceId != innConstants.DefaultIDMinusOne)
                    {
                        if (strAccountLedgerName.Equals(innConstants.ReservationPayment))
                        {
                            strFolioId = Utils.GetfolioIDForAssociatedReservation(referenceId, pConninnCenter).ToString();
                        }
                        else
                            strFolioId = (Utils.GetfolioIDForAssociatedAccount(referenceId, pConninnCenter)).ToString();
                    }

                }
                else if (strTransAccountRoomId != String.Empty)
                {
                    // A non-empty room reference resolves through the company account's folio. A
                    // company folio ID of 0 leaves the result empty.
                    foundCompanyFolioId = Utils.GetfolioIDForAssociatedAccount(CompanyID, pConninnCenter);
                    if (foundCompanyFolioId != innConstants.DEFAULTIDZERO)
                    {
                        if (AccntFolios.HtFolioObjects != null && !AccntFolios.HtFolioObjects.ContainsKey(foundCompanyFolioId))
                        {
                            // When the company folio is not yet in AccntFolios, it is loaded into
                            // the reservation first, so the lookup below can find it.
                            Utils.SetAccountFolioToResObj(foundCompanyFolioId, this, CompanyID, pConninnCenter);
                        }
                        // The room reference is used as the sub folio key and must be numeric. The
                        // lookup throws if that sub folio does not exist.
                        strFolioId = AccntFolios.getFolioObject(foundCompanyFolioId).SubFolios.getFolioObject(Convert.ToInt32(strTransAccountRoomId)).FolioID.ToString();
                    }
                }
            }
            return strFolioId;
        }

        /// <summary>
        /// Opens no connection of its own. The caller's SqlCommand is passed through to the status
        /// update.
        /// </summary>
        public void ChangeReservationStatus(int pReservationID, int pStatusID, int pUserID, SqlCommand objSqlCommand)
        {
            ReservationQueries objResQry = new ReservationQueries();
            objResQry.changeReservationStatus(pReservationID, pStatusID, pUserID, objSqlCommand);
        }
    }
}
