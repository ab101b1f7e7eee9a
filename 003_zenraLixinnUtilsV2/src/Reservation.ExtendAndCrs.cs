/*
 * Extends a reservation by one night, checks and prices that extension, fills rate details into
 * room assignments, and passes lookups (default status, key rack, checkout posting, CRS code
 * mappings, state and country ids) on to ReservationQueries. Both extension methods look for the
 * assignment whose effective date is the night before departure. They clone it into a new
 * assignment for the following night, move every assignment's departure one day later and post a
 * room charge to the reservation's master folio. checkWhetherRoomAvalibleToExtend first asks the
 * database whether a room is available and picks the existing room-charge item the new night
 * copies, while extendNightForReservation prices the new night from rate plan data or override
 * rates. State is shared through the reservation's ResDetails list, its RoomsAssignmentList and
 * its master folio, all of which are changed in place.
 */
using zenraLix.Folio.ViewModels;
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
namespace zenraLix.innUtilsV2
{
    public partial class Reservation : innUtilBase
    {
        #region Methods

        #region public methods:

        /// <summary>
        /// This method extends the night for the reservation by one night
        /// and assign the earliest rate avaliable.
        /// </summary>
        /// <returns></returns>
        public bool extendNightForReservation(Reservation NoRateReservation, int pClientID, int pSourceID)
        {
            // Holds the cloned assignment for the added night; it stays null when no assignment
            // falls on the last night, in which case nothing is changed and false is returned.
            RoomAssignment ra = null;
            DataSet myDataSet = null;
            DataSet lastRAsDataSet = null;
            DataSet rateDataSet;
            bool result = false;
            // Rate plan rows for the reservation's plan and client; only the first table is used,
            // as input to assignRatesDetailsToRoomAssigmments.
            myDataSet = ReservationQueries.getRatePlanList(Convert.ToInt32(NoRateReservation.RatePlanID), pClientID, ConnInnUtils);
            TaxCalculation tc = new TaxCalculation(ConnInnUtils);
            // Room charge ledger account for the property of the first assignment; row 0's
            // ledgeraccountId is used for every charge posted below, so an empty assignment list
            // or an empty result throws here or at the first posting.
            lastRAsDataSet = tc.getLedgerAccountByProperty(Convert.ToInt32(((RoomAssignment)NoRateReservation.RoomsAssignmentList[0]).propertyID), "Room Charge");
            int index = 0;
            // index counts every assignment, so it ends equal to the list's count before the Add
            // below, which is the position the new assignment takes: with three assignments index
            // ends at 3 and the clone is stored at [3].
            foreach (RoomAssignment roomAssignment in NoRateReservation.RoomsAssignmentList)
            {
                // Matches the last night of the stay: with departure on day 5, the assignment
                // effective on day 4 matches, and its clone becomes effective on day 5 and departs
                // on day 6. If several assignments match, the clone of the last one is kept.
                if (Convert.ToDateTime(roomAssignment.dateEffective) == Convert.ToDateTime(roomAssignment.DepartDate).AddDays(-1))
                {
                    ra = (RoomAssignment)roomAssignment.Clone();
                    ra.dateEffective = roomAssignment.DepartDate;
                    ra.DepartDate = Convert.ToDateTime(roomAssignment.DepartDate).AddDays(1).ToString();
                }
                index = index + 1;
            }
            if (ra != null)
            {
                foreach (RoomAssignment roomAssignment in NoRateReservation.RoomsAssignmentList)
                {
                    // Every departure, including the one the clone was built from, moves one day
                    // later, so the existing assignments and the clone agree on the new departure
                    // date.
                    roomAssignment.DepartDate = Convert.ToDateTime(roomAssignment.DepartDate).AddDays(1).ToString();
                }
                // The assignment is added before any rate lookup, and it stays added and the
                // departures stay moved even when no charge is found and false is returned.
                NoRateReservation.RoomsAssignmentList.Add(ra);
                // Rate plan 574 skips all rate lookups and is charged adhocRateAmount in the final
                // else branch.
                if (Convert.ToInt32(NoRateReservation.RatePlanID) != 574)
                {
                    // Rate plan pricing runs only when a user container exists and UseRatesFrom is
                    // not 2; a null container or UseRatesFrom 2 goes to the override-only branch
                    // below.
                    if (innUserContainer != null && innUserContainer.UseRatesFrom != 2)
                    {
                        // Prices only the added night, from its effective date to the next day,
                        // starting at the new assignment's position; a null result skips posting
                        // and leaves result false.
                        rateDataSet = NoRateReservation.assignRatesDetailsToRoomAssigmments(Convert.ToInt32(ra.roomClassID), pSourceID, myDataSet.Tables[0], index, true, Convert.ToInt32(NoRateReservation.RatePlanID), NoRateReservation.PromoCode, Convert.ToDateTime(ra.dateEffective), Convert.ToDateTime(ra.dateEffective).AddDays(1));
                        // With UseRatesFrom 3 an override rate is checked before the rate plan
                        // result is used, and a hit ends the method.
                        if (innUserContainer.UseRatesFrom == 3)
                        {

                            FolioClass tempFolio = NoRateReservation.resMasterFolio;
                            // The override query covers just the added night, and Select keeps the
                            // row whose dateStay text equals the clone's effective date text; only
                            // the first match's amount is charged.
                            DataRow[] dr = fQueries.getRateOverrideRates(Adults, Adults + childern, Convert.ToDateTime(ra.dateEffective), Convert.ToDateTime(ra.dateEffective).AddDays(1), SessionData.SourceID, SessionData.ClientID, PropertyID, Convert.ToInt32(ra.roomClassID), Convert.ToInt32(RatePlanID), PromoCode).Tables[0].Select("dateStay = '" + ra.dateEffective + "'");
                            if (dr.Length >= 1)
                            {
                                // Rate id "-1" marks the assignment as an override; the charge is
                                // posted with reference id -1, reference type 2 and the rounded
                                // override amount.
                                ra.rateID = "-1";
                                ra.rateName = "Rate Override";
                                tempFolio.CreateNewFolioItem(-1, Convert.ToDateTime(ra.dateEffective), "Room Charge", Convert.ToInt32(lastRAsDataSet.Tables[0].Rows[0]["ledgeraccountId"]), ra.rateName,
                                                             Convert.ToInt32(ra.roomID), ra.roomNumber, -1, 2, Utils.getRoundValue(Convert.ToDouble(dr[0]["amount"])),
                                                             "1.gif", 1, !IsTaxExempt, 2, 1);
                                result = true;
                                // Returning here skips the rate plan result, so no plan-based
                                // charge and no package items are created for this night.
                                ra = null;
                                return result;
                            }

                        }
                        if (rateDataSet != null)
                        {
                            // The folio gets the connection and property before it creates items
                            // or runs the package queries below.
                            NoRateReservation.ResMasterFolio.ConnInnUtils = ConnInnUtils;
                            NoRateReservation.ResMasterFolio.PropertyID = NoRateReservation.PropertyID;
                            DataRow[] foundRow = null;
                            // An empty rate id on the new assignment leaves foundRow null, so
                            // nothing is posted and false is returned.
                            if (!ra.rateID.Equals(string.Empty))
                            {
                                foundRow = rateDataSet.Tables[0].Select("rateid = " + ra.rateID + "");
                            }

                            if (foundRow != null && foundRow.Length >= 1)
                            {
                                // Always 1 here; it is passed through to getComponentsForPackage.
                                int variableRate = 1;
                                int roomCount = NoRateReservation.ResMasterFolio.getRoomCount(RoomsAssignmentList);
                                // The matched rate's packageID decides the item type: zero posts a
                                // plain charge with reference type 2, any other value posts
                                // reference type 8 and adds the package components below.
                                int rateTypeID = Convert.ToInt32(Utils.getValueForDataColumn(foundRow[0]["packageID"]));

                                // The room charge excludes the component amount: a rateValue of
                                // 150 with componentAmount 30 posts 120, rounded by
                                // Utils.getRoundValue.
                                double derivedAmount = (Convert.ToDouble(ra.rateValue) - Convert.ToDouble(Utils.getValueForDataColumn(foundRow[0]["componentAmount"])));

                                // The reference id is the matched rate id, and rateInterval and
                                // derivedRateID come from the matched rate row.
                                NoRateReservation.ResMasterFolio.CreateNewFolioItem(innConstants.DefaultIDMinusOne, Convert.ToDateTime(ra.dateEffective), "Room Charge",
                                                        Convert.ToInt32(lastRAsDataSet.Tables[0].Rows[0]["ledgeraccountId"]), ra.rateName, Convert.ToInt32(ra.roomID), ra.roomNumber, Convert.ToInt32(ra.rateID), rateTypeID == innConstants.DEFAULTIDZERO ? 2 : 8,
                                                        Utils.getRoundValue(derivedAmount), "1.gif", 1, !NoRateReservation.IsTaxExempt,
                                                        2, Convert.ToInt32(foundRow[0]["rateInterval"]), Convert.ToInt32(foundRow[0]["derivedRateID"]));

                                if (rateTypeID != innConstants.ZERO)
                                {
                                    // Gathers the package ids of every active (status not 3)
                                    // room-charge item of reference type 8 already on the folio;
                                    // each such item costs one rate-details query, and the
                                    // Contains check keeps each id once.
                                    foreach (FolioItem fItem in NoRateReservation.ResMasterFolio.FolioItems)
                                    {
                                        if (fItem.transactionStatusID != 3 && fItem.ledgeraccountID == Convert.ToInt32(lastRAsDataSet.Tables[0].Rows[0]["ledgeraccountId"]) &&
                                          fItem.referenceTypeId == 8)
                                        {
                                            RateQueries rq = new RateQueries(ConnInnUtils);
                                            int pId = Convert.ToInt32(Utils.getValueForDataColumn(rq.getRateDetails(fItem.referenceId).Tables[0].Rows[0]["packageID"]));
                                            if (!NoRateReservation.ResMasterFolio.arrPackageContainer.Contains(pId))
                                            {
                                                NoRateReservation.ResMasterFolio.arrPackageContainer.Add(pId);
                                            }
                                        }
                                    }
                                    NoRateReservation.ResMasterFolio.isPackageAutoGenerated = true;
                                    NoRateReservation.ResMasterFolio.getComponentsForPackage(rateTypeID, Convert.ToInt32(ra.maxAdults), Convert.ToInt32(ra.maxChildren), roomCount, Convert.ToInt32(ra.roomID), ra.roomNumber, !NoRateReservation.IsTaxExempt, variableRate);
                                    // Component items are created for the added night only, using
                                    // its effective date.
                                    NoRateReservation.ResMasterFolio.createFItemsForComponents(Convert.ToDateTime(ra.dateEffective), !NoRateReservation.IsTaxExempt, 1);
                                }
                                // Clears the package state on the shared folio so a later call
                                // does not reuse this night's components or package ids.
                                NoRateReservation.ResMasterFolio.PackageComponents = null;
                                NoRateReservation.ResMasterFolio.isPackageAutoGenerated = false;
                                NoRateReservation.ResMasterFolio.arrPackageContainer = new ArrayList();

                                NoRateReservation.ResMasterFolio.FolioStatus = 1;

                                foreach(FolioItem fitem in NoRateReservation.ResMasterFolio.FolioItems)
                                {
                                    // Among the newly inserted items for the added night, those
                                    // whose oldtransactionStatusID equals the room id get
                                    // resetIsIncluded(true).
                                    if(fitem.dateEffective == Convert.ToDateTime(ra.dateEffective) && fitem.DirtyFlag == innConstants.DirtyFlagInsert && fitem.oldtransactionStatusID == Convert.ToInt32(ra.roomID))
                                    {
                                        NoRateReservation.ResMasterFolio.resetIsIncluded(fitem, true);
                                    }
                                }

                                result = true;
                            }
                        }
                    }
                    else
                    {
                        // Override-only pricing: without an override row for the night nothing is
                        // posted and false is returned, although the assignment stays added.
                        FolioClass tempFolio = NoRateReservation.resMasterFolio;
                        DataRow[] dr = fQueries.getRateOverrideRates(Adults, Adults + childern, Convert.ToDateTime(ra.dateEffective), Convert.ToDateTime(ra.dateEffective).AddDays(1), SessionData.SourceID, SessionData.ClientID, PropertyID, Convert.ToInt32(ra.roomClassID), Convert.ToInt32(RatePlanID), PromoCode).Tables[0].Select("dateStay = '" + ra.dateEffective + "'");
                        if (dr.Length >= 1)
                        {
                            // This branch stores the ManualOverride constant as the rate id, where
                            // the UseRatesFrom 3 branch stores "-1"; the posted item uses
                            // reference id -1 in both.
                            ra.rateID = innConstants.RATEPLAN.ManualOverride.ToString();
                            ra.rateName = "Rate Override";
                            tempFolio.CreateNewFolioItem(-1, Convert.ToDateTime(ra.dateEffective), "Room Charge", Convert.ToInt32(lastRAsDataSet.Tables[0].Rows[0]["ledgeraccountId"]), ra.rateName,
                                                         Convert.ToInt32(ra.roomID), ra.roomNumber, -1, 2, Utils.getRoundValue(Convert.ToDouble(dr[0]["amount"])),
                                                        "1.gif", 1, !IsTaxExempt, 2, 1);
                            result = true;
                        }
                    }
                }
                // 2013-08-30 For walkin rate plan, regardless of UseRatesFrom
                else
                {
                    // Charges the rounded adhocRateAmount of this instance under the clone's rate
                    // name with reference id -1 and type 2, and always reports success.
                    NoRateReservation.resMasterFolio.CreateNewFolioItem(-1, Convert.ToDateTime(ra.dateEffective), "Room Charge", Convert.ToInt32(lastRAsDataSet.Tables[0].Rows[0]["ledgeraccountId"]), ra.rateName,
                                                 Convert.ToInt32(ra.roomID), ra.roomNumber, -1, 2, Utils.getRoundValue(this.adhocRateAmount),
                                                        "1.gif", 1, !IsTaxExempt, 2, 1);
                    result = true;
                }

            }
            // result is true only when one of the branches above posted a charge.
            ra = null;
            return result;
        }

        // The extend night function does not check whether there is enough room before it extends the night,
        // therefore we need to check again before extending the night
        public bool checkWhetherRoomAvalibleToExtend(Reservation extendReservation, int pSourceID, int pClientID, out int extendReason)
        {
            // Replaces the resQuries field of this instance with a query object bound to the
            // current connection; fQueries is replaced the same way once a room is found.
            resQuries = new ReservationQueries(ConnInnUtils);
            RoomAssignment ra = null;
            DateTime passDepartDate = DateTime.MinValue;
            DateTime afterPassDepartDate = DateTime.MinValue;
            DataSet myDataSet;
            bool result = false;
            // Outcome codes set below: 4 stays when no assignment is on the last night, 3 when no
            // room is available, 2 when no existing charge can be reused, 1 when the night was
            // added.
            extendReason = 4;
            // DefaultGuid means no folio item was chosen to copy; the test after the item search
            // depends on it.
            Guid rateItemId = innConstants.DefaultGuid;
            // Collects the matching room charges across all loop iterations; the chosen one is
            // cloned for the new night after the loop.
            ArrayList folioItems = new ArrayList();
            TaxCalculation tc = new TaxCalculation(ConnInnUtils);
            // Row 0's ledgeraccountId filters room charges and is used for override postings, so
            // the first assignment and a ledger row must exist.
            DataSet lastRAsDataSet = tc.getLedgerAccountByProperty(Convert.ToInt32(((RoomAssignment)extendReservation.RoomsAssignmentList[0]).propertyID), "Room Charge");


            foreach (RoomAssignment roomA in extendReservation.RoomsAssignmentList)
            {
                if (Convert.ToDateTime(roomA.dateEffective) == Convert.ToDateTime(roomA.DepartDate).AddDays(-1))
                {
                    // The new night is taken from ResDetails[3], the reservation's departure, not
                    // from the assignment: it runs from that date to the day after.
                    passDepartDate = Convert.ToDateTime(extendReservation.ResDetails[3]);
                    afterPassDepartDate = passDepartDate.AddDays(1);

                    SqlParameter[] concurrencyParameters = null;

                    // The two parameter sets differ only in the rate plan argument, which is "-1"
                    // for rate plan 574 and the reservation's own plan otherwise.
                    concurrencyParameters = (Convert.ToInt32(extendReservation.RatePlanID) != 574) ?
                                ReservationQueries.getConcurrencyParameters(extendReservation.ResDetails[0].ToString(), extendReservation.ResDetails[1].ToString().Trim(), passDepartDate.ToString(),
                                                  afterPassDepartDate.ToString(), pSourceID.ToString(), innConstants.DefaultIDMinusOneString, pClientID.ToString(),
                                                         extendReservation.PropertyID.ToString(), roomA.roomClassID, roomA.roomID, false.ToString(), false.ToString(), "1", extendReservation.ReservationID.ToString(), innConstants.DefaultIDMinusOneString, extendReservation.RatePlanID, extendReservation.PromoCode) :
                                ReservationQueries.getConcurrencyParameters(extendReservation.ResDetails[0].ToString(), extendReservation.ResDetails[1].ToString().Trim(), passDepartDate.ToString(),
                                                  afterPassDepartDate.ToString(), pSourceID.ToString(), innConstants.DefaultIDMinusOneString, pClientID.ToString(),
                                                  extendReservation.PropertyID.ToString(), roomA.roomClassID, roomA.roomID, false.ToString(), false.ToString(), "1", extendReservation.ReservationID.ToString(), innConstants.DefaultIDMinusOneString, "-1", extendReservation.PromoCode);

                    // At least one returned row counts as an available room for the new night; no
                    // rows set reason 3 and leave result false.
                    if (resQuries.GetAvaliableRoomsForEachDay(concurrencyParameters, extendReservation.ReservationID).Rows.Count >= 1)
                    {

                        // result becomes true as soon as a room is available, so reason 2 is
                        // returned together with true.
                        result = true;

                        fQueries = new FolioQueries(ConnInnUtils);
                        foreach (FolioItem fItem in extendReservation.ResMasterFolio.FolioItems)
                        {
                            //for extend night they need to check whether it got folioitem for exist room with specific date
                            if (fItem.dateEffective == passDepartDate.AddDays(-1) && fItem.transactionStatusID != 3 && fItem.ledgeraccountID == Convert.ToInt32(lastRAsDataSet.Tables[0].Rows[0]["ledgeraccountId"]))
                            {
                                // Only room charges dated the night before departure that are not
                                // in status 3 are kept.
                                folioItems.Add(fItem);
                            }
                        }

                        // With several matches the loop leaves tempRateId at the last item's id:
                        // items A, B and C give C.
                        if (folioItems.Count > 1)
                        {
                            Guid tempRateId = ((FolioItem)folioItems[0]).itemID;
                            foreach (FolioItem mergeItem in folioItems)
                            {
                                if (tempRateId != mergeItem.itemID)
                                {
                                    tempRateId = mergeItem.itemID;
                                }
                            }
                            rateItemId = tempRateId;
                        }
                        else if (folioItems.Count == 1)
                        {
                            // A single item with reference id -1 is reused as is, without any rate
                            // check, when UseRatesFrom equals DEFAULTIDONE or the plan is 574.
                            if (((FolioItem)folioItems[0]).referenceId == innConstants.DefaultIDMinusOne && ((innUserContainer != null && innUserContainer.UseRatesFrom == innConstants.DEFAULTIDONE) || Convert.ToInt32(RatePlanID) == 574))
                            {
                                rateItemId = ((FolioItem)folioItems[0]).itemID;
                            }
                            else
                            {
                                // Non-long reservations check override rates and then daily
                                // inventory rates; long reservations go straight to monthly
                                // inventory rates.
                                if (!IsLongRes)
                                {
                                    // Override rates are consulted only with no user container or
                                    // with UseRatesFrom 2 or 3, and only when the existing charge
                                    // carries reference id -1.
                                    if (innUserContainer == null || innUserContainer.UseRatesFrom == 2 || innUserContainer.UseRatesFrom == 3)
                                    {

                                        if (((FolioItem)folioItems[0]).referenceId == innConstants.DefaultIDMinusOne)
                                        {


                                            FolioClass tempFolio = extendReservation.resMasterFolio;
                                            // Looks up the override row for the night starting at
                                            // endDate, filtered by a dateStay equal to endDate's
                                            // text.
                                            DataRow[] dr = fQueries.getRateOverrideRates(Adults, Adults + childern, Convert.ToDateTime(endDate), Convert.ToDateTime(endDate).AddDays(1), SessionData.SourceID, SessionData.ClientID, PropertyID, Convert.ToInt32(roomA.roomClassID), Convert.ToInt32(RatePlanID), PromoCode).Tables[0].Select("dateStay = '" + endDate.ToString() + "'");

                                            if (dr.Length >= 1)
                                            {
                                                // On an override hit, the night is added and charged
                                                // here and the method returns with reason 1. The
                                                // generic extension below is skipped, so the
                                                // existing assignments' departures are moved here
                                                // as well.
                                                ra = new RoomAssignment();
                                                // The clone covers the endDate night, departs a day
                                                // later and is marked as an override with rate id
                                                // "-1".
                                                ra = (RoomAssignment)roomA.Clone();
                                                ra.dateEffective = Convert.ToDateTime(endDate).ToString();

                                                ra.DepartDate = Convert.ToDateTime(endDate).AddDays(1).ToString();
                                                ra.rateID = "-1";
                                                ra.rateName = "Rate Override";
                                                foreach (RoomAssignment roomAssignment in extendReservation.RoomsAssignmentList)
                                                {
                                                    roomAssignment.DepartDate = Convert.ToDateTime(roomAssignment.DepartDate).AddDays(1).ToString();
                                                }
                                                extendReservation.RoomsAssignmentList.Add(ra);
                                                // Keeps the summary in step: ResDetails[3] takes the
                                                // new departure, the night count in ResDetails[6]
                                                // grows by one and endDate moves one day later.
                                                extendReservation.ResDetails[3] = ra.DepartDate;
                                                extendReservation.ResDetails[6] = Convert.ToInt32(extendReservation.ResDetails[6]) + 1;
                                                extendReservation.endDate = Convert.ToDateTime(endDate).AddDays(1);
                                                // Posts the override charge with reference id -1,
                                                // reference type 2 and the rounded amount of the
                                                // first override row.
                                                tempFolio.CreateNewFolioItem(-1, Convert.ToDateTime(ra.dateEffective), "Room Charge", Convert.ToInt32(lastRAsDataSet.Tables[0].Rows[0]["ledgeraccountId"]), ra.rateName,
                                                                 Convert.ToInt32(ra.roomID), ra.roomNumber, -1, 2, Utils.getRoundValue(Convert.ToDouble(dr[0]["amount"])),
                                                                    "1.gif", 1, !IsTaxExempt, 2, 1);
                                                extendReason = 1;
                                                result = true;
                                                return result;
                                            }

                                            // Reached only when no override row was found, and the
                                            // item already has reference id -1 here, so the method
                                            // returns reason 2 and true without extending.
                                            if (((FolioItem)folioItems[0]).referenceId == innConstants.DefaultIDMinusOne)
                                            {
                                                extendReason = 2;
                                                result = true;
                                                return result;
                                            }
                                        }
                                    }
                                    // Daily inventory rates from the reservation start through the
                                    // day after the new night; an empty ResDetails[1] is sent as
                                    // 0.
                                    myDataSet = fQueries.getInventoryRates(Convert.ToInt32(extendReservation.ResDetails[0]), (Convert.ToString(extendReservation.ResDetails[1]).Equals(string.Empty) ?
                                0 : Convert.ToInt32(extendReservation.ResDetails[1])), extendReservation.StartDate, afterPassDepartDate, pSourceID,
                                                                       innConstants.DefaultIDMinusOne, pClientID, extendReservation.PropertyID, Convert.ToInt32(roomA.roomClassID), Convert.ToInt32(roomA.roomID), null, Convert.ToInt32(extendReservation.RatePlanID), extendReservation.PromoCode);
                                }
                                else
                                {
                                    // Same request for long reservations, using the monthly rate
                                    // query.
                                    myDataSet = fQueries.getMonthlyInventoryRates(Convert.ToInt32(extendReservation.ResDetails[0]), (Convert.ToString(extendReservation.ResDetails[1]).Equals(string.Empty) ?
                               0 : Convert.ToInt32(extendReservation.ResDetails[1])), extendReservation.StartDate, afterPassDepartDate, pSourceID,
                                                                      innConstants.DefaultIDMinusOne, pClientID, extendReservation.PropertyID, Convert.ToInt32(roomA.roomClassID), Convert.ToInt32(roomA.roomID), null, Convert.ToInt32(extendReservation.RatePlanID), extendReservation.PromoCode);
                                }
                                DataRow[] foundRow = null;
                                // A row whose rateID equals the item's reference id means that
                                // rate is still offered over the extended range, and the item is
                                // chosen; no row leaves rateItemId unset, giving reason 2.
                                foundRow = myDataSet.Tables[0].Select("rateID =" + ((FolioItem)folioItems[0]).referenceId.ToString());
                                if (foundRow != null)
                                {
                                    if (foundRow.Length >= 1)
                                    {
                                        rateItemId = ((FolioItem)folioItems[0]).itemID;
                                    }
                                }
                            }

                        }
                        // An item was chosen, so the clone for the new night is built; its
                        // departure is the following day.
                        if (rateItemId != innConstants.DefaultGuid)
                        {
                            ra = new RoomAssignment();
                            ra = (RoomAssignment)roomA.Clone();
                            ra.dateEffective = roomA.DepartDate;
                            ra.DepartDate = Convert.ToDateTime(roomA.DepartDate).AddDays(1).ToString();
                        }
                        else
                        {
                            // No item to copy: reason 2 is set but the room-available result stays
                            // true.
                            extendReason = 2;
                        }
                    }
                    else
                    {
                        extendReason = 3;
                    }
                }
            }

            // The extension is applied once, after the loop, from whichever clone was built last.
            if (ra != null)
            {
                foreach (RoomAssignment roomAssignment in extendReservation.RoomsAssignmentList)
                {
                    roomAssignment.DepartDate = Convert.ToDateTime(roomAssignment.DepartDate).AddDays(1).ToString();
                }

                extendReservation.RoomsAssignmentList.Add(ra);
                // ResDetails[3] takes the new departure and the night count in ResDetails[6] grows
                // by one.
                extendReservation.ResDetails[3] = ra.DepartDate;
                extendReservation.ResDetails[6] = Convert.ToInt32(extendReservation.ResDetails[6]) + 1;
                // there is no link for the second extend night chage folio with the first extended night change folio.
                FolioClass tempFolio = extendReservation.ResMasterFolio;
                // Non-long reservations copy the chosen charge to the new night; long reservations
                // rebuild their folio items for the whole stay instead.
                if (!IsLongRes)
                {
                    FolioItem extendFolioItem = null;
                    foreach (FolioItem existingItem in folioItems)
                    {
                        // Only the item whose id equals rateItemId is cloned; with duplicate ids
                        // the last one wins.
                        if (existingItem.itemID == rateItemId)
                        {
                            extendFolioItem = (FolioItem)existingItem.Clone();
                            // The copy gets a fresh id from the folio so it does not share the
                            // source item's id.
                            extendFolioItem.itemID = tempFolio.GetNextItemID();
                            extendFolioItem.dateEffective = Convert.ToDateTime(ra.dateEffective);
                            extendFolioItem.DirtyFlag = (int)innConstants.DirtyFlagStatus.New;
                            // 2014-08-30 - this applies to charge only. The valid value for status column in FolioModal.cs should be 1 (ChargeID), 2 (CreditCardID) or 3 (InActiveID)
                            extendFolioItem.transactionStatusID = 1;
                            // Clearing the audit, commission and statement dates and setting
                            // transactionID to -1 makes the copy a new, unposted charge rather
                            // than a record of the earlier night.
                            extendFolioItem.dateAudited = null;
                            extendFolioItem.dateCommission = null;
                            extendFolioItem.dateStatement = null;
                            extendFolioItem.transactionID = innConstants.DefaultIDMinusOne;
                            // Sub-transactions are given the parent's new item id, the new date
                            // and the same resets, so they stay linked to the copy.
                            foreach (FolioItem subFitem in extendFolioItem.subTransactions)
                            {
                                subFitem.itemID = extendFolioItem.itemID;
                                subFitem.dateEffective = Convert.ToDateTime(ra.dateEffective);
                                subFitem.DirtyFlag = (int)innConstants.DirtyFlagStatus.New;
                                subFitem.dateAudited = null;
                                subFitem.dateCommission = null;
                                subFitem.dateStatement = null;
                                subFitem.transactionID = innConstants.DefaultIDMinusOne;
                            }
                        }
                    }
                    // If no item matched, nothing is added to the folio but the method still
                    // returns reason 1.
                    if (extendFolioItem != null)
                    {
                        tempFolio.FolioItems.Add(extendFolioItem);
                        //2014-09-12 - changing the value to 1- may affect other functionality means activity log etc
                        tempFolio.FolioStatus = 1;
                    }
                }
                else
                {
                    // endDate must be moved to the new departure first, since
                    // ChangeORRecreateFolioItems receives StartDate through endDate as text.
                    endDate = DateTime.Parse(ra.DepartDate);
                    ChangeORRecreateFolioItems("", IsTaxExempt, Convert.ToString(StartDate), Convert.ToString(endDate), ConnInnUtils);
                }
                extendReason = 1;
                result = true;

            }
            return result;

        }


        /// <summary>
        /// This method assigns the rate details to the room Assigments
        /// </summary>
        /// <returns></returns>
        public DataSet setRateDetails(Reservation currentReservation, int pClientID, int pSourceID, bool isNonSplit, int roomAssignmentStart, out string exceptionMessage)
        {
            // rowCounter holds the length of the previous run of same-class assignments, and
            // arriveDate is moved forward by it at the top of each run.
            int rowCounter = 0;
            ArrayList resDetails = currentReservation.ResDetails;
            ArrayList roomsAssignment = currentReservation.RoomsAssignmentList;
            // The connection object is shared with the reservation passed in, so closing it on a
            // failed run below also closes this instance's connection.
            currentReservation.ConnInnUtils = this.ConnInnUtils;
            RoomAssignment ra = (RoomAssignment)roomsAssignment[0];
            DataSet tempDataSet = new DataSet();
            exceptionMessage = "";
            DataSet myDataSet = ReservationQueries.getRatePlanList(Convert.ToInt32(currentReservation.RatePlanID), pClientID, ConnInnUtils);
            // Non-split mode prices the whole stay, ResDetails[2] to ResDetails[3], in one call
            // using the first assignment's room class.
            if (isNonSplit)
            {
                tempDataSet = assignRatesDetailsToRoomAssigmments(Convert.ToInt32((((RoomAssignment)currentReservation.RoomsAssignmentList[0]).roomClassID)),
                 pSourceID, myDataSet.Tables[0], roomAssignmentStart, isNonSplit, Convert.ToInt32(currentReservation.RatePlanID), currentReservation.PromoCode, Convert.ToDateTime(resDetails[2].ToString()), Convert.ToDateTime(resDetails[3].ToString()));
                if (Utils.IsEmptyDataSet(tempDataSet))
                {
                    exceptionMessage = "No rate combination can be found!";
                    // On failure the dates are restored from the first old assignment and
                    // ResDetails[6] is recomputed as TotalDays, a double: arrival on day 2 and
                    // departure on day 5 give 3.
                    if (currentReservation.oldRoomsAssignmentList != null)
                    {
                        currentReservation.ResDetails[2] = ((RoomAssignment)currentReservation.oldRoomsAssignmentList[0]).ArriveDate;
                        currentReservation.ResDetails[3] = ((RoomAssignment)currentReservation.oldRoomsAssignmentList[0]).DepartDate;
                        currentReservation.ResDetails[6] = ((Convert.ToDateTime(currentReservation.ResDetails[3].ToString()) - Convert.ToDateTime(currentReservation.ResDetails[2].ToString())).TotalDays);
                    }
                }
            }
            else
            {
                DateTime arriveDate = Convert.ToDateTime(resDetails[2].ToString());
                DateTime departDate = Convert.ToDateTime(resDetails[2].ToString());
                if (!IsLongRes)
                {
                    // Splits the assignments into runs of consecutive equal roomClassID and prices
                    // each run separately: classes A, A, B arriving on day 1 give a run covering
                    // indexes 0 to 1 for days 1 to 3, then a run at index 2 for days 3 to 4.
                    for (int index = roomAssignmentStart; index < roomsAssignment.Count; index++)
                    {
                        ra = (RoomAssignment)roomsAssignment[index];
                        arriveDate = arriveDate.AddDays(rowCounter);
                        int lastSameRatePlanIndex = 0;
                        int assignmentStartIndex = index;
                        rowCounter = 0;
                        for (int rAssignmentCounter = index; rAssignmentCounter < roomsAssignment.Count; rAssignmentCounter++)
                        {
                            RoomAssignment nextRoomAssignment = (RoomAssignment)roomsAssignment[rAssignmentCounter];
                            if (ra.roomClassID != nextRoomAssignment.roomClassID)
                            {
                                break;
                            }
                            lastSameRatePlanIndex = rAssignmentCounter;
                            rowCounter = rowCounter + 1;
                        }

                        // Jumping to the run's last index lets the loop's increment land on the
                        // first assignment of the next run.
                        index = lastSameRatePlanIndex;
                        // The run's span is its length in nights, counted from the run's own
                        // arrival date.
                        departDate = arriveDate.AddDays(rowCounter);
                        DataSet tempDataSet1 = assignRatesDetailsToRoomAssigmments(Convert.ToInt32((ra.roomClassID)),
                         pSourceID, myDataSet.Tables[0], assignmentStartIndex, isNonSplit, Convert.ToInt32(currentReservation.RatePlanID), currentReservation.PromoCode, Convert.ToDateTime(arriveDate), Convert.ToDateTime(departDate));
                        if (Utils.IsEmptyDataSet(tempDataSet1))
                        {
                            exceptionMessage = "No rate combination can be found!";
                            if (currentReservation.oldRoomsAssignmentList != null)
                            {
                                currentReservation.ResDetails[2] = ((RoomAssignment)currentReservation.oldRoomsAssignmentList[0]).ArriveDate;
                                currentReservation.ResDetails[3] = ((RoomAssignment)currentReservation.oldRoomsAssignmentList[0]).DepartDate;
                                currentReservation.ResDetails[6] = ((Convert.ToDateTime(currentReservation.ResDetails[3].ToString()) - Convert.ToDateTime(currentReservation.ResDetails[2].ToString())).TotalDays);
                            }
                            // A failed run closes the shared connection and stops pricing; results
                            // merged from earlier runs stay in the returned set.
                            if (currentReservation.ConnInnUtils != null && currentReservation.ConnInnUtils.State != ConnectionState.Closed)
                            {
                                currentReservation.ConnInnUtils.Close();
                            }
                            break;
                        }
                        // Each run's rows are merged into one result set.
                        tempDataSet.Merge(tempDataSet1);
                    }
                }
                else
                {
                    // Long reservations are priced in one call over the whole stay with room class
                    // -1.
                    tempDataSet = assignRatesDetailsToRoomAssigmments(innConstants.DefaultIDMinusOne,
                 pSourceID, myDataSet.Tables[0], roomAssignmentStart, isNonSplit, Convert.ToInt32(currentReservation.RatePlanID), currentReservation.PromoCode, Convert.ToDateTime(resDetails[2].ToString()), Convert.ToDateTime(resDetails[3].ToString()));
                }
            }
            // An empty set together with a non-empty exceptionMessage tells the caller that
            // pricing failed.
            return tempDataSet;
        }

        /// <summary>
        /// Return the next default Status to for a reservation,
        /// </summary>
        /// <param name="pSourceID"></param>
        /// <param name="pPropertyID"></param>
        /// <param name="sqlCommand"></param>
        /// <returns></returns>
        public int getDefaultStatusValue(int pSourceID, int pPropertyID, SqlCommand sqlCommand)
        {
            // Runs the lookup on the caller's command, which can carry the caller's connection and
            // transaction.
            ReservationQueries tempQueries = new ReservationQueries();
            return tempQueries.getDefaultStatusValue(pSourceID, pPropertyID, sqlCommand);
        }
        /// <summary>
        /// Return the next default Status to for a reservation,
        /// </summary>
        /// <param name="pSourceID"></param>
        /// <param name="pPropertyID"></param>
        /// <param name="pConnection"></param>
        /// <returns></returns>
        public int getDefaultStatusValue(int pSourceID, int pPropertyID, SqlConnection pConnection)
        {
            // Same lookup on an explicit connection; neither overload uses ConnInnUtils.
            ReservationQueries tempQueries = new ReservationQueries();
            return tempQueries.getDefaultStatusValue(pSourceID, pPropertyID, pConnection);
        }

        /// <summary>
        ///   This method returns the avaliable key information for checkout
        /// </summary>
        /// <param name="pToStationNumber"></param>
        /// <param name="pTerminalNumber"></param>
        /// <param name="pPropertyID"></param>
        /// <param name="pConnection"></param>
        /// <returns></returns>
        /// Returns DataSet
        public DataSet getKeyInformation(string pToStationNumber, string pTerminalNumber, int pPropertyID, SqlConnection pConnection, int keyLink = 0)
        {
            // keyLink defaults to 0 and is passed unchanged to the query.
            ReservationQueries tempQueries = new ReservationQueries();
            return tempQueries.getKeyInformation(pToStationNumber, pTerminalNumber, pPropertyID, pConnection, keyLink);
        }

        /// <summary>
        ///   This method removes the used key information from Keyrack table
        /// </summary>
        /// <param name="pToStationNumber"></param>
        /// <param name="pTerminalNumber"></param>
        /// <param name="pPropertyID"></param>
        /// <param name="pConnection"></param>
        /// <returns></returns>
        public void removeKeyInformation(string pToStationNumber, string pTerminalNumber, int pPropertyID, SqlConnection pConnection, int keyLink = 0)
        {
            // Removes the key rack entry for the station, terminal and property given; keyLink is
            // passed unchanged.
            ReservationQueries tempQueries = new ReservationQueries();
            tempQueries.removeKeyInformation(pToStationNumber, pTerminalNumber, pPropertyID, pConnection, keyLink);
        }
        /// <summary>
        ///   Post all pending folio items to the guest folio master when the CheckOut for the reservation occurs.
        /// </summary>
        /// <param name="autotransferFItemID">The folio item ID.</param>
        /// <param name="isConfirm">if set to <c>confirm.</c></param>
        public void postFoliosOnCheckOut(Guid autotransferFItemID, int isConfirm)
        {
            // Uses this instance's ReservationID and userId, so both must be set before checkout
            // posting.
            ReservationQueries tempQueries = new ReservationQueries(ConnInnUtils);
            tempQueries.postFoliosOnCheckOut(ReservationID, userId, autotransferFItemID, isConfirm);
        }

        /// <summary>
        ///   Get the InncenterCRSId
        /// </summary>
        /// <param name="pCRSName"></param>
        /// <returns></returns>
        public int getInnCenterCRSId(string pCRSName)
        {
            // Each CRS mapping below creates a query object bound to ConnInnUtils and returns its
            // result unchanged, apart from string conversion where shown.
            ReservationQueries tempQueries = new ReservationQueries(ConnInnUtils);
            return tempQueries.getInnCenterCrsId(pCRSName);
        }

        /// <summary>
        ///   Get the InncenterCRSCCTypeId
        /// </summary>
        /// <param name="pCRSId"></param>
        /// <param name="pCRSCCTypeName"></param>
        /// <returns></returns>
        public int getInnCenterCRSCCTypeId(int pCRSId, int pClientID, string pCRSCCTypeName)
        {
            // The client id is part of the card type mapping, so one CRS card type name can map
            // differently per client.
            ReservationQueries tempQueries = new ReservationQueries(ConnInnUtils);
            return tempQueries.getInnCenterCrsCCTypeId(pCRSId, pClientID, pCRSCCTypeName);
        }
        /// <summary>
        ///   Get InnCenter RatePlan Value.
        /// </summary>
        /// <param name="pCRSId"></param>
        /// <param name="pRatePlanCode"></param>
        /// <returns></returns>
        public string getinnCenterRatePlanListValueByCRSRatePlanCode(int pCRSId, string pRatePlanCode, int pClientID)
        {
            // The CRS rate plan code is resolved per client and returned as a string.
            ReservationQueries tempQueries = new ReservationQueries(ConnInnUtils);
            return tempQueries.getinnCenterRatePlanListValueByCrsRatePlanCode(pCRSId, pRatePlanCode, pClientID);
        }
        /// <summary>
        ///   Get InnCenter Room Class ID.
        /// </summary>
        /// <param name="pCRSId"></param>
        /// <param name="pRoomTypeCode"></param>
        /// <param name="pPropertyID"></param>
        /// <returns></returns>
        public int getinnCenterRoomClassIdByCRSRoomTypeCode(int pCRSId, string pRoomTypeCode, string pPropertyID)
        {
            // The property id is passed as text.
            ReservationQueries tempQueries = new ReservationQueries(ConnInnUtils);
            return tempQueries.getinnCenterRoomClassIdByCrsRoomTypeCode(pCRSId, pRoomTypeCode, pPropertyID);
        }

        /// <summary>
        ///   Get CRS Room Type Code By innCenter Room Class ID
        /// </summary>
        /// <param name="pCRSId">CRS ID</param>
        /// <param name="pRoomClassID">innCenter Room Class ID</param>
        /// <returns>String CRS Room Type Code</returns>
        public string getCRSRoomTypeCodeByinnCenterRoomClassId(int pCRSId, string pRoomTypeCode, string pPropertyID)
        {
            // The query result is converted to a string with ToString.
            ReservationQueries tempQueries = new ReservationQueries(ConnInnUtils);
            return tempQueries.getCrsRoomTypeCodeByinnCenterRoomClassId(pCRSId, pRoomTypeCode, pPropertyID).ToString();
        }

        /// <summary>
        /// Get the InnCenter Res Status ID.
        /// </summary>
        /// <param name="pCRSId"></param>
        /// <param name="pCRSStatusCode"></param>
        /// <returns></returns>
        public int getinnCenterResStatusIdByCRSResStatusId(int pCRSId, string pCRSStatusCode)
        {
            // Maps a CRS status code to a reservation status id.
            ReservationQueries tempQueries = new ReservationQueries(ConnInnUtils);
            return tempQueries.getinnCenterResStatusIdByCrsResStatusId(pCRSId, pCRSStatusCode);
        }

        /// <summary>
        ///   Get the InnCenter Source ID.
        /// </summary>
        /// <param name="pCRSId"></param>
        /// <param name="pCSRSourceID"></param>
        /// <returns></returns>
        public int getinnCenterSourceIdByCrsResSourceId(int pCRSId, string pCSRSourceID, int pClientID)
        {
            // The CRS source id is resolved per client.
            ReservationQueries tempQueries = new ReservationQueries(ConnInnUtils);
            return tempQueries.getinnCenterSourceIdByCrsSourceId(pCRSId, pCSRSourceID, pClientID);
        }

        /// <summary>
        ///   Get the innCenter Property ID.
        /// </summary>
        /// <param name="pCRSId"></param>
        /// <param name="pCRSPropertyId"></param>
        /// <returns></returns>
        public int getPropertyId(int pCRSId, string pCRSPropertyId)
        {
            // Maps a CRS property code to a property id.
            ReservationQueries tempQueries = new ReservationQueries(ConnInnUtils);
            return tempQueries.GetPropertyIdInfo(pCRSId, pCRSPropertyId);
        }

        /// <summary>
        /// Get the InnCenter List ID based on the CRSChianId.
        /// </summary>
        /// <param name="pCRSId"></param>
        /// <param name="pCRSChainCode"></param>
        /// <returns></returns>
        public int getListIdBasedonCrsChainCode(int pCRSId, string pCRSChainCode)
        {
            // Looks up a list id from the CRS chain code.
            ReservationQueries tempQueries = new ReservationQueries(ConnInnUtils);
            return tempQueries.GetListIdInfoBasedonCrsChainCode(pCRSId, pCRSChainCode);
        }

        /// <summary>
        /// Get the InncenterList ID based on the OrigionID.
        /// </summary>
        /// <param name="pCRSId"></param>
        /// <param name="pOrigionCode"></param>
        /// <returns></returns>
        public int getListIdBasedonOrigionCode(int pCRSId, string pOrigionCode)
        {
            // Looks up a list id from the origin code.
            ReservationQueries tempQueries = new ReservationQueries(ConnInnUtils);
            return tempQueries.GetListIdInfoBasedonOrigionCode(pCRSId, pOrigionCode);
        }

        /// <summary>
        /// Returns the state and country ids for a state text as one table.
        /// </summary>
        public DataTable getStateAndCountryIdBasedonState(string pState)
        {
            ReservationQueries tempQueries = new ReservationQueries(ConnInnUtils);
            return tempQueries.getStateIdAndCountryIdBasedOnState(pState);
        }
        /// <summary>
        /// Returns only the state id for the text, converted with ToString.
        /// </summary>
        public string getStateIdBasedOnState(string pState)
        {
            ReservationQueries tempQueries = new ReservationQueries(ConnInnUtils);
            return tempQueries.getStateIdBasedOnState(pState).ToString();
        }
        /// <summary>
        /// Returns only the country id derived from the state text.
        /// </summary>
        public string getCountryIdBasedOnState(string pState)
        {
            ReservationQueries tempQueries = new ReservationQueries(ConnInnUtils);
            return tempQueries.getCountryIdBasedOnState(pState).ToString();
        }

        /// <summary>
        /// Get the innCenter CountryId based on the Country.
        /// </summary>
        /// <param name="pCountry"></param>
        /// <returns></returns>
        public string getCountryIdBasedonCountry(string pCountry)
        {
            // Convert.ToString turns a null result into an empty string.
            ReservationQueries tempQueries = new ReservationQueries(ConnInnUtils);
            return Convert.ToString(tempQueries.getCountryIdInfoBasedonCountry(pCountry));
        }
        /// <summary>
        /// Get the innCenter CountryName based on the CountryId.
        /// </summary>
        /// <param name="pCountryId"></param>
        /// <returns></returns>
        public string getCountryNameBasedonCountryId(string pCountryId)
        {
            // Reverse lookup: country name from a country id.
            ReservationQueries tempQueries = new ReservationQueries(ConnInnUtils);
            return tempQueries.getCountryNameBasedonCountryId(pCountryId);
        }

        /// <summary>
        /// Creates a Blank reservation fot the Group Block Reservation
        /// </summary>
        /// <param name="pAccountID">AccountID of the Block</param>
        /// <param name="rBlock"> Room BlockClass for Block Information</param>
        /// <param name="pRoomClassID"> Room class ID</param>
        /// <param name="pPropertyID">current Property ID</param>
        /// <param name="pIsTaxable">whether the reservation is taxable</param>
        /// <returns>Intialized Reservation class</returns>
        public Reservation createReservationForGroup(string pAccountID, RoomBlock rBlock, int pRoomClassID, int pPropertyID,
                                                     bool pIsTaxable)
        {
            // Fills this instance from the block first; the method changes and returns this same
            // object rather than a new reservation.
            loadReservationDetails(rBlock);
            AccountID = pAccountID;
            BlockID = rBlock.RoomBlockID.ToString();
            // Mailing and billing details are loaded with the flag true.
            loadMailingAndBillingDetails(true);
            ParkingLotID = 0;
            ParkinglotName = string.Empty;
            PropertyID = pPropertyID;
            RoomClassID = pRoomClassID;
            // RoomID -1 leaves the room unassigned; SetRoomNoDataTotheReservation receives the
            // block's auto-assign setting below.
            RoomID = innConstants.DefaultIDMinusOne;
            // The details list is rebuilt after the block, property and class values are set,
            // before the stay length is measured.
            setReservDetailslist();
            DateTime departureTime = DateTime.Parse(EndDate.ToString());
            DateTime arrivalTime = DateTime.Parse(StartDate.ToString());
            TimeSpan difference = departureTime - arrivalTime;
            // Whole days between arrival and departure: arrival on day 1 and departure on day 32
            // give 31.
            int daysStaying = difference.Days;
            // IsLongRes is changed only when a user container exists with long reservations
            // enabled; otherwise the value it already had is kept.
            if (innUserContainer != null && innUserContainer.IsLongReservation)
            {
                // The limit is strict: with LongReservationValue 30, a 31-day stay is long and a
                // 30-day stay is not.
                if (daysStaying > innUserContainer.LongReservationValue)
                {
                    IsLongRes = true;
                }
                else
                {
                    IsLongRes = false;
                }
            }
            // Auto-assign is sent as "1" or "0" together with the block id as text.
            SetRoomNoDataTotheReservation(rBlock.AutoAssignRoom ? "1" : "0", pIsTaxable, string.Empty, false, Convert.ToString(rBlock.RoomBlockID));
            return this;
        }
        #endregion
        #endregion

    }
}
