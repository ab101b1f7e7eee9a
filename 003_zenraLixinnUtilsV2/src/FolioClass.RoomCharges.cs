using zenraLix.innUtilsV2.DTO;
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using DropDownList = System.Web.UI.WebControls.DropDownList;

namespace zenraLix.innUtilsV2
{
    public partial class FolioClass : innUtilBase
    {
        #region CreateAutomatedItemRegion

        /// <summary>
        /// Create Folio Items For Record Modification
        /// </summary>
        public void CreateAutoGenerationItemsForRecreation(ArrayList roomsAssignmentList, int ledgerAccountID, int sourceID, DataSet dSetRateDetails, bool isTaxable, int roomAssignmentStart, Reservation currentReservation, string ArriveDateBeforeRoomsChange, string DepartDateBeforeRoomsChange)
        {
            // Both folio-level values are assigned once, before the walk over the nights starts;
            // nothing later in this method changes them again.
            FolioMode = 3;
            FolioStatusID = 1;

            // The first assignment supplies PropertyID. In the long-stay branch it is also the
            // entry whose maxAdults and maxChildren size every package's components, because
            // roomsAssignment is not reassigned there. An empty list throws
            // ArgumentOutOfRangeException at this index.
            RoomAssignment roomsAssignment = (RoomAssignment)roomsAssignmentList[0];
            PropertyID = Convert.ToInt32(roomsAssignment.propertyID);

            RoomAssignment nextRoomsAssignment;

            // Holds dates that already have a Room Charge, as text in Global.strDateFormat. A
            // night is matched by string equality through ArrayList.Contains, so a night counts as
            // already charged only when roomsAssignment.dateEffective is written in that same
            // format.
            ArrayList datesFoundInFItemsList = new ArrayList();
            int rateinterval;
            bool flag = true;
            int blockNights;
            DataRow[] drRateDetails;

            foreach (FolioItem fitem in this.FolioItems)
            {
                // Preventing charge for rooms if Rescinded.
                if (fitem.Category.Equals("Room Charge") && fitem.transactionStatusID != 3)
                {
                    // A date is added once per matching item. Duplicates do no harm, because the
                    // list is only ever searched with Contains.
                    datesFoundInFItemsList.Add(fitem.dateEffective.ToString(Global.strDateFormat));
                }
            }

            // rateinterval and packageExistInDb carry over between nights. When a night's rateID
            // finds no row in the rate table, both keep the values of the last night that did find
            // one, or stay 0 if none has yet.
            rateinterval = 0;
            int packageExistInDb = 0;
            // count comes from getRoomCount, while roomCountFromIterator is the raw number of
            // entries. They reach CreateNewRoomChargeItem as its roomCount and lengthOfStay
            // arguments, which are handed on to getComponentsForPackage.
            int count = getRoomCount(roomsAssignmentList);
            int roomCountFromIterator = roomsAssignmentList.Count;
            int lengthOfStayCount = 0;
            // Ordinary reservations are charged entry by entry from roomsAssignmentList. Long
            // reservations skip that walk and take their charge rows from LongStayRates instead.
            if (currentReservation.IsLongRes == false)
            {
                // The walk starts at roomAssignmentStart, so entries before that index are never
                // charged here. Every branch below must move iterator forward, by one entry, by a
                // whole rate interval or by the old stay's length, or the loop does not advance.
                int iterator = roomAssignmentStart;

                while (iterator < roomsAssignmentList.Count)
                {
                    roomsAssignment = (RoomAssignment)roomsAssignmentList[iterator];

                    // The filter text is built by joining rateID into the expression. An empty
                    // rateID skips the lookup entirely and leaves drRateDetails null, which sends
                    // the night to the error branch at the end of the loop.
                    drRateDetails = roomsAssignment.rateID != string.Empty ? dSetRateDetails.Tables[0].Select("rateid = " + roomsAssignment.rateID) : null;
                    if (roomsAssignment.rateID != string.Empty)
                    {
                        if (drRateDetails != null && drRateDetails.Length > 0)
                        {
                            rateinterval = Convert.ToInt32(drRateDetails[0]["rateInterval"].ToString());

                            // TryParse leaves packageExistInDb at 0 when packageID is empty or not
                            // a number, and the tests below treat 0 as a rate without a package.
                            int.TryParse((drRateDetails[0]["packageID"].ToString()), out packageExistInDb);
                        }

                        // This branch posts one flat charge at the assignment's own rateValue,
                        // captioned with the reservation's rate plan name. It is taken when
                        // InvRate equals DEFAULTIDZERO, or when an override rate is set and its
                        // rate row has no package. No lock-date check and no package handling
                        // happen on this path.
                        if (roomsAssignment.InvRate == innConstants.DEFAULTIDZERO || (roomsAssignment.RateOverrideIdV1 > 0 && packageExistInDb == 0))
                        {
                            roomsAssignment.rateName = currentReservation.RatePlanName;
                            if (!datesFoundInFItemsList.Contains(roomsAssignment.dateEffective))
                            {
                                // Passes -1 as itemID and referenceId and 1 as
                                // rtComponentQuantity. The 15-argument overload trims the date to
                                // midnight before the item is built.
                                CreateNewFolioItem(-1, Convert.ToDateTime(roomsAssignment.dateEffective), "Room Charge", ledgerAccountID, roomsAssignment.rateName, Convert.ToInt32(roomsAssignment.roomID), roomsAssignment.roomNumber, -1, 2, Utils.getRoundValue(Convert.ToDouble(roomsAssignment.rateValue)), "1.gif", 1, isTaxable, 2, 1);
                            }

                            // Moves on by one entry even when the date was already charged, so a
                            // duplicate night is skipped rather than retried.
                            iterator = iterator + 1;
                        }
                        else
                        {
                            // An override rate that carries a package takes its caption from the
                            // reservation's rate plan description, looked up by plan ID and the
                            // property's clientID. Only the first row of each result is read, so
                            // an empty result throws.
                            if (roomsAssignment.RateOverrideIdV1 > 0 && packageExistInDb > 0)
                            {
                                roomsAssignment.rateName = Convert.ToString(ReservationQueries.getRatePlanList(Convert.ToInt32(currentReservation.RatePlanID),
                                    Convert.ToInt32(currentReservation.propertyOptions.PropertyDetail.Tables[0].Rows[0]["clientID"].ToString()), ConnInnUtils).Tables[0].Rows[0]["ratePlanDesc"]);
                            }
                            // The two caption branches exclude each other: the one above needs
                            // RateOverrideIdV1 above zero, while this one needs it equal to zero
                            // and a derived rate set.
                            if (roomsAssignment.RateOverrideIdV1 == 0 && roomsAssignment.DerivedRateID != innConstants.DEFAULTIDZERO)
                            {
                                DataSet dsDerivedRatePlanDetails = new DataSet();

                                // A new FolioQueries over ConnInnUtils replaces the field's value
                                // each time this branch runs.
                                folioQueries = new FolioQueries(ConnInnUtils);
                                dsDerivedRatePlanDetails = folioQueries.getRateDetails(roomsAssignment.DerivedRateID.ToString());
                                roomsAssignment.rateName = dsDerivedRatePlanDetails.Tables[0].Rows[0]["rateDisplayName"].ToString();
                            }
                            // Single-night rates are handled one entry at a time against the old
                            // stay. Nights before the old arrival, or on or after the old
                            // departure, are new and get charged. The old arrival night jumps over
                            // the whole old stay, and any other night moves on by one.
                            if (rateinterval == 1)
                            {
                                // The room charge is the night's rateValue less the rate row's
                                // componentAmount. For example, rateValue 120 with componentAmount
                                // 20 posts 100.
                                double effectiveAmount = Convert.ToDouble(roomsAssignment.rateValue) - Convert.ToDouble(Utils.getValueForDataColumn(drRateDetails[0]["componentAmount"])); ;

                                if (Convert.ToDateTime(roomsAssignment.dateEffective) < Convert.ToDateTime(ArriveDateBeforeRoomsChange))
                                {
                                    if (!datesFoundInFItemsList.Contains(roomsAssignment.dateEffective))
                                    {
                                        CreateNewRoomChargeItem(drRateDetails[0], roomsAssignment, ledgerAccountID, isTaxable, rateinterval, count, effectiveAmount, roomCountFromIterator);
                                    }
                                    iterator = iterator + 1;
                                }
                                else if (Convert.ToDateTime(roomsAssignment.dateEffective) == (Convert.ToDateTime(ArriveDateBeforeRoomsChange)))
                                {
                                    // The old stay length in days decides the jump. An old arrival
                                    // on the 10th and departure on the 13th give 3, so iterator
                                    // skips three entries. The jump counts entries as nights, so
                                    // it lines up only when the list holds one entry per night in
                                    // date order.
                                    lengthOfStayCount = (Convert.ToDateTime(DepartDateBeforeRoomsChange) - Convert.ToDateTime(ArriveDateBeforeRoomsChange)).Days;

                                    iterator = iterator + lengthOfStayCount;
                                }
                                else if (Convert.ToDateTime(roomsAssignment.dateEffective) >= Convert.ToDateTime(DepartDateBeforeRoomsChange))
                                {
                                    if (!datesFoundInFItemsList.Contains(roomsAssignment.dateEffective))
                                    {
                                        CreateNewRoomChargeItem(drRateDetails[0], roomsAssignment, ledgerAccountID, isTaxable, rateinterval, count, effectiveAmount, roomCountFromIterator);
                                    }
                                    iterator = iterator + 1;
                                }
                                else
                                {
                                    // Nights inside the old stay that are not its arrival night
                                    // land here and pass uncharged.
                                    iterator = iterator + 1;
                                }
                            }
                            else
                            {
                                // Multi-night rates first count how many following entries share
                                // this rateID, up to rateinterval. The charge is then chosen by
                                // where the block starts relative to the old stay.
                                flag = true;
                                blockNights = 1;
                                var updateDataSetIterator = iterator;
                                // Looks ahead from the current night while the following nights
                                // keep the same rateID, counting at most rateinterval nights. For
                                // example, a 3-night rate with three matching nights in a row ends
                                // with blockNights == 3, so one charge can cover the whole block.
                                while (flag && updateDataSetIterator + 1 < roomsAssignmentList.Count)
                                {
                                    //rate and number or records should match.
                                    nextRoomsAssignment = (RoomAssignment)roomsAssignmentList[updateDataSetIterator + 1];
                                    if (roomsAssignment.rateID == nextRoomsAssignment.rateID && blockNights < rateinterval)
                                    {
                                        blockNights++;
                                        updateDataSetIterator++;
                                        // roomsAssignment and rateinterval move with the
                                        // look-ahead, so after the loop they describe the last
                                        // night counted. Each branch below reloads both from the
                                        // block's first night.
                                        roomsAssignment = (RoomAssignment)roomsAssignmentList[updateDataSetIterator];

                                        drRateDetails = dSetRateDetails.Tables[0].Select("rateid = " + roomsAssignment.rateID);
                                        rateinterval = Convert.ToInt32(drRateDetails[0]["rateInterval"].ToString());
                                    }
                                    else
                                    {
                                        flag = false;
                                    }
                                }

                                // A full block was found. With rateinterval 7, seven matching
                                // nights ahead give blockNights 7 and this branch. Only four
                                // matching nights give blockNights 4 and the else branch.
                                if (blockNights == rateinterval)
                                {
                                    // Steps back to the block's first night, because the
                                    // look-ahead left roomsAssignment on the last one.
                                    roomsAssignment = (RoomAssignment)roomsAssignmentList[iterator];
                                    drRateDetails = dSetRateDetails.Tables[0].Select("rateid = " + roomsAssignment.rateID);
                                    rateinterval = Convert.ToInt32(drRateDetails[0]["rateInterval"].ToString());
                                    // A block is charged the rate row's effectiveAmount less
                                    // componentAmount, not the night's own rateValue as on the
                                    // single-night path.
                                    double Amount = Convert.ToDouble(Utils.getValueForDataColumn(drRateDetails[0]["effectiveAmount"])) - Convert.ToDouble(Utils.getValueForDataColumn(drRateDetails[0]["componentAmount"]));
                                    if (Convert.ToDateTime(roomsAssignment.dateEffective) < Convert.ToDateTime(ArriveDateBeforeRoomsChange))
                                    {
                                        // Counts the days from this night to the old arrival. A
                                        // 7-night rate starting on the 1st with the old arrival on
                                        // the 4th gives 3, fewer than the interval, so only those
                                        // three new nights are charged.
                                        int LenthOfstayTOFormerDate = (Convert.ToDateTime(ArriveDateBeforeRoomsChange) - Convert.ToDateTime(roomsAssignment.dateEffective)).Days;
                                        if (LenthOfstayTOFormerDate < rateinterval)
                                        {
                                            blockNights = LenthOfstayTOFormerDate;
                                            // A prorated rate posts one prorated item per new
                                            // night. Any other rate posts the full block amount
                                            // once and jumps by the new-night count.
                                            if (Convert.ToBoolean(drRateDetails[0]["isProrated"].ToString()))
                                            {
                                                bool isInterval = true;
                                                for (int j = 0; j < blockNights; j++)
                                                {
                                                    // The prorated amount is effectiveProrateAmount less
                                                    // proRatedComponentAmount. It is recomputed on each
                                                    // pass but reads the same row every time.
                                                    Amount = Convert.ToDouble(Utils.getValueForDataColumn(drRateDetails[0]["effectiveProrateAmount"])) - Convert.ToDouble(Utils.getValueForDataColumn(drRateDetails[0]["proRatedComponentAmount"]));
                                                    // isInterval is passed as useRateInterval, so each
                                                    // of these items creates its package components with
                                                    // a count of rateinterval instead of 1.
                                                    CreateNewRoomChargeItem(drRateDetails[0], roomsAssignment, ledgerAccountID, isTaxable, rateinterval, count, Amount, isInterval, roomCountFromIterator);
                                                    // Moves to the next entry after each prorated night.
                                                    // The bound check keeps the last pass from reading
                                                    // past the list and leaves roomsAssignment on the
                                                    // final entry.
                                                    iterator += 1;
                                                    if (iterator < roomsAssignmentList.Count)
                                                        roomsAssignment = (RoomAssignment)roomsAssignmentList[iterator];
                                                }
                                            }
                                            else
                                            {
                                                // The full block amount is posted before
                                                // rateinterval is shortened, so the item records the
                                                // whole interval. The iterator then moves only by
                                                // the new-night count, so the next entry is the old
                                                // arrival night.
                                                CreateNewRoomChargeItem(drRateDetails[0], roomsAssignment, ledgerAccountID, isTaxable, rateinterval, count, Amount, roomCountFromIterator);
                                                rateinterval = LenthOfstayTOFormerDate;
                                                iterator += rateinterval;
                                            }
                                        }
                                        else if (LenthOfstayTOFormerDate == rateinterval)
                                        {
                                            // The block ends on the night before the old arrival,
                                            // so one full charge covers it. This path posts
                                            // without consulting datesFoundInFItemsList.
                                            CreateNewRoomChargeItem(drRateDetails[0], roomsAssignment, ledgerAccountID, isTaxable, rateinterval, count, Amount, roomCountFromIterator);
                                            iterator += rateinterval;
                                        }
                                        else if (LenthOfstayTOFormerDate > rateinterval)
                                        {
                                            // A gap longer than the interval posts one full block.
                                            // The next block is measured against the old arrival
                                            // again when the loop comes back.
                                            CreateNewRoomChargeItem(drRateDetails[0], roomsAssignment, ledgerAccountID, isTaxable, rateinterval, count, Amount, roomCountFromIterator);
                                            iterator += rateinterval;
                                        }
                                    }
                                    else if (Convert.ToDateTime(roomsAssignment.dateEffective) == (Convert.ToDateTime(ArriveDateBeforeRoomsChange)))
                                    {
                                        // Same jump over the old stay as on the single-night path.
                                        lengthOfStayCount = (Convert.ToDateTime(DepartDateBeforeRoomsChange) - Convert.ToDateTime(ArriveDateBeforeRoomsChange)).Days;

                                        iterator = iterator + lengthOfStayCount;
                                    }
                                    else if (Convert.ToDateTime(roomsAssignment.dateEffective) == (Convert.ToDateTime(DepartDateBeforeRoomsChange)))
                                    {
                                        // The old departure night starts a new block only if no
                                        // Room Charge is already dated on it.
                                        if (!datesFoundInFItemsList.Contains(roomsAssignment.dateEffective))
                                        {
                                            // Counts the nights left from here to the
                                            // reservation's EndDate, and stays 0 when this night
                                            // is on or after EndDate. An old departure on the 13th
                                            // with EndDate on the 15th gives 2.
                                            int lenthOfstayToNewDate = 0;
                                            if (Convert.ToDateTime(roomsAssignment.dateEffective) < currentReservation.EndDate)
                                                lenthOfstayToNewDate = (Convert.ToDateTime(currentReservation.EndDate) - Convert.ToDateTime(roomsAssignment.dateEffective)).Days;
                                            if (lenthOfstayToNewDate < rateinterval)
                                            {
                                                // Both the interval recorded on the item and the
                                                // block length shrink to the remaining nights, so a
                                                // 7-night rate with two nights left posts with
                                                // interval 2.
                                                rateinterval = lenthOfstayToNewDate;
                                                blockNights = lenthOfstayToNewDate;
                                                if (Convert.ToBoolean(drRateDetails[0]["isProrated"].ToString()))
                                                {
                                                    bool isInterval = true;
                                                    for (int j = 0; j < blockNights; j++)
                                                    {
                                                        Amount = Convert.ToDouble(Utils.getValueForDataColumn(drRateDetails[0]["effectiveProrateAmount"])) - Convert.ToDouble(Utils.getValueForDataColumn(drRateDetails[0]["proRatedComponentAmount"]));
                                                        // Each prorated night carries the shortened
                                                        // rateinterval as its component count.
                                                        CreateNewRoomChargeItem(drRateDetails[0], roomsAssignment, ledgerAccountID, isTaxable, rateinterval, count, Amount, isInterval, roomCountFromIterator);
                                                        iterator += 1;
                                                        if (iterator < roomsAssignmentList.Count)
                                                            roomsAssignment = (RoomAssignment)roomsAssignmentList[iterator];
                                                    }
                                                }
                                                else
                                                {
                                                    // Posts the full block amount once, with
                                                    // rateinterval already holding the shortened count
                                                    // for both the item and the jump.
                                                    CreateNewRoomChargeItem(drRateDetails[0], roomsAssignment, ledgerAccountID, isTaxable, rateinterval, count, Amount, roomCountFromIterator);
                                                    iterator += rateinterval;
                                                }
                                            }
                                            else if (lenthOfstayToNewDate == rateinterval)
                                            {
                                                CreateNewRoomChargeItem(drRateDetails[0], roomsAssignment, ledgerAccountID, isTaxable, rateinterval, count, Amount, roomCountFromIterator);
                                                iterator += rateinterval;
                                            }
                                            else if (lenthOfstayToNewDate > rateinterval)
                                            {
                                                CreateNewRoomChargeItem(drRateDetails[0], roomsAssignment, ledgerAccountID, isTaxable, rateinterval, count, Amount, roomCountFromIterator);
                                                iterator += rateinterval;
                                            }
                                        }
                                        else
                                            iterator = iterator + 1;
                                    }
                                    else if (Convert.ToDateTime(roomsAssignment.dateEffective) >= Convert.ToDateTime(DepartDateBeforeRoomsChange))
                                    {
                                        // Only nights after the old departure reach here, since
                                        // equality was taken above. The count is the days since
                                        // the old departure, not the nights left in the stay: a
                                        // night two days after it gives 2.
                                        int lenthOfstayToNewDate = (Convert.ToDateTime(roomsAssignment.dateEffective) - Convert.ToDateTime(DepartDateBeforeRoomsChange)).Days;
                                        if (lenthOfstayToNewDate < rateinterval)
                                        {
                                            // A count below the interval becomes the recorded
                                            // interval and the number of prorated nights.
                                            rateinterval = lenthOfstayToNewDate;
                                            blockNights = lenthOfstayToNewDate;
                                            if (Convert.ToBoolean(drRateDetails[0]["isProrated"].ToString()))
                                            {
                                                bool isInterval = true;
                                                for (int j = 0; j < blockNights; j++)
                                                {
                                                    Amount = Convert.ToDouble(Utils.getValueForDataColumn(drRateDetails[0]["effectiveProrateAmount"])) - Convert.ToDouble(Utils.getValueForDataColumn(drRateDetails[0]["proRatedComponentAmount"]));
                                                    // One prorated item per night, each with the
                                                    // shortened interval as its component count.
                                                    CreateNewRoomChargeItem(drRateDetails[0], roomsAssignment, ledgerAccountID, isTaxable, rateinterval, count, Amount, isInterval, roomCountFromIterator);
                                                    iterator += 1;
                                                    if (iterator < roomsAssignmentList.Count)
                                                        roomsAssignment = (RoomAssignment)roomsAssignmentList[iterator];
                                                }
                                            }
                                            else
                                            {
                                                CreateNewRoomChargeItem(drRateDetails[0], roomsAssignment, ledgerAccountID, isTaxable, rateinterval, count, Amount, roomCountFromIterator);
                                                iterator += rateinterval;
                                            }
                                        }
                                        else if (lenthOfstayToNewDate == rateinterval)
                                        {
                                            // With exactly an interval's distance since the old
                                            // departure, one full block is posted and the iterator
                                            // moves by the interval.
                                            CreateNewRoomChargeItem(drRateDetails[0], roomsAssignment, ledgerAccountID, isTaxable, rateinterval, count, Amount, roomCountFromIterator);
                                            iterator += rateinterval;
                                        }
                                        else if (lenthOfstayToNewDate > rateinterval)
                                        {
                                            CreateNewRoomChargeItem(drRateDetails[0], roomsAssignment, ledgerAccountID, isTaxable, rateinterval, count, Amount, roomCountFromIterator);
                                            iterator += rateinterval;
                                        }
                                    }
                                }
                                else
                                {
                                    // A partial block, with fewer matching nights than the
                                    // interval, is handled here only when the list holds more
                                    // entries than the interval. The rate row is then reloaded
                                    // from the block's first night.
                                    if (blockNights < rateinterval && roomsAssignmentList.Count > rateinterval)
                                    {
                                        roomsAssignment = (RoomAssignment)roomsAssignmentList[iterator];
                                        drRateDetails = dSetRateDetails.Tables[0].Select("rateid = " + roomsAssignment.rateID);
                                        rateinterval = Convert.ToInt32(drRateDetails[0]["rateInterval"].ToString());
                                        if (Convert.ToBoolean(drRateDetails[0]["isProrated"].ToString()))
                                        {
                                            bool isInterval = true;
                                            // Before the old arrival, the prorated night count is
                                            // cut to the days left until it, so no prorated night
                                            // reaches into the old stay. blockNights 4 with the
                                            // old arrival 2 days away charges 2.
                                            if (Convert.ToDateTime(roomsAssignment.dateEffective) < Convert.ToDateTime(ArriveDateBeforeRoomsChange))
                                            {
                                                var length = (Convert.ToDateTime(ArriveDateBeforeRoomsChange) - Convert.ToDateTime(roomsAssignment.dateEffective)).Days;
                                                if (blockNights > length)
                                                    blockNights = length;
                                            }
                                            else if (Convert.ToDateTime(roomsAssignment.dateEffective) == (Convert.ToDateTime(ArriveDateBeforeRoomsChange)))
                                            {
                                                // The old arrival night sets blockNights to 0, so
                                                // the loop below posts nothing, and the iterator
                                                // jumps over the old stay.
                                                blockNights = 0;
                                                lengthOfStayCount = (Convert.ToDateTime(DepartDateBeforeRoomsChange) - Convert.ToDateTime(ArriveDateBeforeRoomsChange)).Days;

                                                iterator = iterator + lengthOfStayCount;
                                            }
                                            else if ((Convert.ToDateTime(roomsAssignment.dateEffective)).AddDays(-1) == (Convert.ToDateTime(DepartDateBeforeRoomsChange)))
                                            {
                                                blockNights = 0;
                                                iterator = iterator + 1;
                                            }

                                            // Each pass charges the current entry at the prorated
                                            // rate, then steps one entry forward.
                                            for (int j = 0; j < blockNights; j++)
                                            {
                                                double Amount = Convert.ToDouble(Utils.getValueForDataColumn(drRateDetails[0]["effectiveProrateAmount"])) - Convert.ToDouble(Utils.getValueForDataColumn(drRateDetails[0]["proRatedComponentAmount"]));

                                                // blockNights of 0 means the night falls in a skipped
                                                // range. Nights already on the folio as Room Charge
                                                // are also not charged a second time.
                                                if (!datesFoundInFItemsList.Contains(roomsAssignment.dateEffective) && blockNights != innConstants.DEFAULTIDZERO)
                                                {
                                                    CreateNewRoomChargeItem(drRateDetails[0], roomsAssignment, ledgerAccountID, isTaxable, rateinterval, count, Amount, isInterval, roomCountFromIterator);
                                                }
                                                // The iterator moves one entry per pass whether or
                                                // not that night was charged.
                                                iterator += 1;
                                                if (iterator < roomsAssignmentList.Count)
                                                    roomsAssignment = (RoomAssignment)roomsAssignmentList[iterator];
                                            }
                                        }
                                        else
                                        {
                                            // blockStart records where this pass began, so the
                                            // test after posting can tell whether any branch moved
                                            // the iterator.
                                            int blockStart = iterator;
                                            roomsAssignment = (RoomAssignment)roomsAssignmentList[iterator];
                                            drRateDetails = dSetRateDetails.Tables[0].Select("rateid = " + roomsAssignment.rateID);
                                            rateinterval = Convert.ToInt32(drRateDetails[0]["rateInterval"].ToString());
                                            // The non-prorated partial block is charged the full
                                            // block amount, effectiveAmount less componentAmount.
                                            double Amount = Convert.ToDouble(Utils.getValueForDataColumn(drRateDetails[0]["effectiveAmount"])) - Convert.ToDouble(Utils.getValueForDataColumn(drRateDetails[0]["componentAmount"]));
                                            if (Convert.ToDateTime(roomsAssignment.dateEffective) < Convert.ToDateTime(ArriveDateBeforeRoomsChange))
                                            {
                                                // Before the old arrival, a block longer than the
                                                // days left is cut to them. The cut count also
                                                // becomes the recorded interval, and the iterator
                                                // moves by it before the posting test.
                                                var length = (Convert.ToDateTime(ArriveDateBeforeRoomsChange) - Convert.ToDateTime(roomsAssignment.dateEffective)).Days;
                                                if (blockNights > length)
                                                {
                                                    blockNights = length;
                                                    rateinterval = length;
                                                    iterator += blockNights;
                                                }
                                            }
                                            else if (Convert.ToDateTime(roomsAssignment.dateEffective) == (Convert.ToDateTime(ArriveDateBeforeRoomsChange)))
                                            {
                                                blockNights = 0;
                                                lengthOfStayCount = (Convert.ToDateTime(DepartDateBeforeRoomsChange) - Convert.ToDateTime(ArriveDateBeforeRoomsChange)).Days;
                                                iterator = iterator + lengthOfStayCount;
                                            }
                                            else if ((Convert.ToDateTime(roomsAssignment.dateEffective)).AddDays(-1) == (Convert.ToDateTime(DepartDateBeforeRoomsChange)) && datesFoundInFItemsList.Contains(roomsAssignment.dateEffective))
                                            {
                                                blockNights = 0;
                                                iterator = iterator + 1;
                                            }
                                            // When a charge is posted, the iterator moves a whole
                                            // interval forward. When nothing is posted, it moves
                                            // as far as the branch above set it, or one night when
                                            // no branch moved it.
                                            if (!datesFoundInFItemsList.Contains(roomsAssignment.dateEffective) && blockNights != innConstants.DEFAULTIDZERO)
                                            {
                                                CreateNewRoomChargeItem(drRateDetails[0], roomsAssignment, ledgerAccountID, isTaxable, rateinterval, count, Amount,
                                                    roomCountFromIterator);
                                                iterator += rateinterval;
                                            }
                                            if (iterator == blockStart)
                                                iterator = iterator + 1;
                                        }
                                    }
                                    else
                                    {
                                        // Covers the remaining cases: blockNights above
                                        // rateinterval, or a partial block in a list no longer
                                        // than the interval. The rate is reloaded from the current
                                        // night and the charge uses the full block amount.
                                        roomsAssignment = (RoomAssignment)roomsAssignmentList[iterator];
                                        drRateDetails = dSetRateDetails.Tables[0].Select("rateid = " + roomsAssignment.rateID);
                                        rateinterval = Convert.ToInt32(drRateDetails[0]["rateInterval"].ToString());
                                        double Amount = Convert.ToDouble(Utils.getValueForDataColumn(drRateDetails[0]["effectiveAmount"])) - Convert.ToDouble(Utils.getValueForDataColumn(drRateDetails[0]["componentAmount"]));
                                        if (Convert.ToDateTime(roomsAssignment.dateEffective) < Convert.ToDateTime(ArriveDateBeforeRoomsChange))
                                        {
                                            // As above, a block reaching past the old arrival is
                                            // cut to the days left, and that count becomes both
                                            // the interval and the first jump.
                                            var length = (Convert.ToDateTime(ArriveDateBeforeRoomsChange) - Convert.ToDateTime(roomsAssignment.dateEffective)).Days;
                                            if (blockNights > length)
                                            {
                                                blockNights = length;
                                                rateinterval = length;
                                                iterator += blockNights;
                                            }
                                        }
                                        else if (Convert.ToDateTime(roomsAssignment.dateEffective) == (Convert.ToDateTime(ArriveDateBeforeRoomsChange)))
                                        {
                                            blockNights = 0;
                                            lengthOfStayCount = (Convert.ToDateTime(DepartDateBeforeRoomsChange) - Convert.ToDateTime(ArriveDateBeforeRoomsChange)).Days;
                                            iterator = iterator + lengthOfStayCount;
                                        }
                                        else if ((Convert.ToDateTime(roomsAssignment.dateEffective)).AddDays(-1) == (Convert.ToDateTime(DepartDateBeforeRoomsChange)))
                                        {
                                            blockNights = 0;
                                            iterator = iterator + 1;
                                        }
                                        // Posts only for a night not already charged and not
                                        // zeroed by a branch above.
                                        if (!datesFoundInFItemsList.Contains(roomsAssignment.dateEffective) && blockNights != innConstants.DEFAULTIDZERO)
                                        {
                                            CreateNewRoomChargeItem(drRateDetails[0], roomsAssignment, ledgerAccountID, isTaxable, rateinterval, count, Amount, roomCountFromIterator);
                                        }
                                        // The iterator moves by blockNights whether or not a charge
                                        // was posted. When blockNights is 0 and no branch above moved
                                        // the iterator, the loop stays on the same entry.
                                        iterator += blockNights;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A night without a rateID sets the reservation's Errmsg and is skipped.
                        // This is a different member from ErrorMsg, which receives the lock-date
                        // message at the end.
                        currentReservation.Errmsg = "The reservation is successfully extended, but a rate could not be determined";
                        iterator = iterator + 1;
                    }
                }
            }
            else
            {
                DataTable dtLongStayRate = null;

                // LongStayRates works from the stay's start and end dates, the rate table, the
                // reservation's own RoomsAssignmentList rather than the list passed in, and the
                // user's long-reservation format. Each row it returns becomes one Room Charge.
                dtLongStayRate = LongStayRates(currentReservation.StartDate, currentReservation.EndDate, dSetRateDetails.Tables[0], currentReservation.RoomsAssignmentList, innUserContainer.LongReservationFormat);

                if (dtLongStayRate.Rows.Count > 0)
                {
                    foreach (DataRow drLongStay in dtLongStayRate.Rows)
                    {
                        // The row supplies date, caption, room, rate reference and amount, and its
                        // Interval column is passed as rtComponentQuantity. No lock-date check and
                        // no already-charged check apply on this path.
                        CreateNewFolioItem(-1, Convert.ToDateTime(drLongStay["DateEffective"]), "Room Charge", ledgerAccountID, drLongStay["rateDisplayName"].ToString(), Convert.ToInt32(drLongStay["roomID"].ToString()), drLongStay["roomNumber"].ToString(), Convert.ToInt32(drLongStay["rateID"]), 2, Utils.getRoundValue(Convert.ToDouble(drLongStay["Amount"])), "1.gif", 1, isTaxable, 2, Convert.ToInt32(drLongStay["Interval"]));
                        int currentPackageID = Convert.ToInt32(Utils.getValueForDataColumn(drLongStay["packageID"]));
                        if (currentPackageID != innConstants.ZERO)
                        {
                            isPackageAutoGenerated = true;
                            // Components are sized by the guests of the list's first entry, since
                            // roomsAssignment was last set at the top of the method.
                            getComponentsForPackage(currentPackageID, Convert.ToInt32(roomsAssignment.maxAdults), Convert.ToInt32(roomsAssignment.maxChildren), count, Convert.ToInt32(drLongStay["roomID"].ToString()), drLongStay["roomNumber"].ToString(), isTaxable, roomCountFromIterator);
                            // Monthly component items take the row's date and Interval.
                            createFItemsForMonthlyComponents(Convert.ToDateTime(drLongStay["DateEffective"]), isTaxable, Convert.ToInt32(drLongStay["Interval"]));
                            // Each package ID is kept once in arrPackageContainer.
                            if (!arrPackageContainer.Contains(currentPackageID))
                                arrPackageContainer.Add(currentPackageID);
                            // Cleared so that the next row starts without components from this
                            // package.
                            PackageComponents = null;
                        }
                    }
                }
            }

            // Copies any lock-date message left by CreateNewRoomChargeItem onto the reservation.
            // The folio's own ErrorMsg is not cleared here.
            if (ErrorMsg != string.Empty)
            {
                currentReservation.ErrorMsg = ErrorMsg;
            }

            // Package state is reset so the next call starts with isPackageAutoGenerated false and
            // an empty package list.
            isPackageAutoGenerated = false;
            arrPackageContainer = new ArrayList();
        }

        /// <summary>
        /// Create the Folio Items With Respect To Program Settings
        /// </summary>
        private void CreateNewRoomChargeItem(DataRow drPackageDetail, RoomAssignment roomsAssignment, int ledgerAccountID, bool isTaxable, int rateInterval, int roomCount, double pAmount, int lengthOfStay)
        {
            // Forwards with useRateInterval false, so package components are created with a count
            // of 1.
            CreateNewRoomChargeItem(drPackageDetail, roomsAssignment, ledgerAccountID, isTaxable, rateInterval, roomCount, pAmount, false, lengthOfStay);
        }

        /// <summary>
        /// Create the Folio Items With Respect To Program Settings
        /// </summary>
        private void CreateNewRoomChargeItem(DataRow drPackageDetail, RoomAssignment roomsAssignment, int ledgerAccountID, bool isTaxable, int rateInterval, int roomCount, double pAmount, bool useRateInterval, int lengthOfStay)
        {
            // Component count used for createFItemsForComponents; it becomes rateInterval only
            // when useRateInterval is true.
            int count = 1;

            // The lock date is fetched once per FolioClass instance, for the property of the first
            // assignment that reaches here, and reused for later calls.
            if (dsInitialLockDate == null)
            {
                dsInitialLockDate = Utils.getInitialLockDate(Convert.ToInt32(roomsAssignment.propertyID), ConnInnUtils);
            }

            // Column 1 of the first row holds the lock date, and one day is taken off so that the
            // comparison below admits the lock date itself. A lock date of the 15th gives the
            // 14th, so a night on the 15th is posted and one on the 14th is not.
            DateTime dtInitialLock = Convert.ToDateTime(dsInitialLockDate.Tables[0].Rows[0][1]).AddDays(-1);

            if (dtInitialLock < Convert.ToDateTime(roomsAssignment.dateEffective))
            {
                int packageID = Convert.ToInt32(Utils.getValueForDataColumn(drPackageDetail["packageID"]));

                // A derived rate is carried on the item through the 16-argument overload;
                // otherwise the 15-argument one is used.
                if (roomsAssignment.DerivedRateID == 0)
                {
                    // referenceTypeId is 2 when the rate row has no package and 8 when it has one,
                    // and rateInterval travels as rtComponentQuantity.
                    CreateNewFolioItem(-1, Convert.ToDateTime(roomsAssignment.dateEffective), "Room Charge", ledgerAccountID, roomsAssignment.rateName, Convert.ToInt32(roomsAssignment.roomID), roomsAssignment.roomNumber, Convert.ToInt32(roomsAssignment.rateID), packageID == innConstants.DEFAULTIDZERO ? 2 : 8, Utils.getRoundValue(pAmount), "1.gif", 1, isTaxable, 2, rateInterval);
                }
                else
                {
                    // This overload passes dateEffective on as given, without the trimming to
                    // midnight that the 15-argument overload applies.
                    CreateNewFolioItem(-1, Convert.ToDateTime(roomsAssignment.dateEffective), "Room Charge", ledgerAccountID, roomsAssignment.rateName, Convert.ToInt32(roomsAssignment.roomID), roomsAssignment.roomNumber, Convert.ToInt32(roomsAssignment.rateID), packageID == innConstants.DEFAULTIDZERO ? 2 : 8, Utils.getRoundValue(pAmount), "1.gif", 1, isTaxable, 2, rateInterval, roomsAssignment.DerivedRateID);
                }
                if (packageID != innConstants.ZERO)
                {
                    isPackageAutoGenerated = true;
                    // getComponentsForPackage runs before createFItemsForComponents, and
                    // PackageComponents is set to null after both. Each room charge therefore
                    // starts with no components left over from the one before.
                    getComponentsForPackage(packageID, Convert.ToInt32(roomsAssignment.maxAdults), Convert.ToInt32(roomsAssignment.maxChildren), roomCount, Convert.ToInt32(roomsAssignment.roomID), roomsAssignment.roomNumber, isTaxable, lengthOfStay);
                    if (useRateInterval)
                        count = rateInterval;
                    createFItemsForComponents(Convert.ToDateTime(roomsAssignment.dateEffective), isTaxable, count);
                    if (!arrPackageContainer.Contains(packageID))
                        arrPackageContainer.Add(packageID);
                }
                PackageComponents = null;
            }
            else
            {
                // The night is not posted. ErrorMsg is overwritten with the day before the lock
                // date in Global.strDateFormat, followed by the FolioItemsAddMsg app setting. If
                // that setting is absent, the indexer returns null and ToString throws
                // NullReferenceException.
                ErrorMsg = dtInitialLock.ToString(Global.strDateFormat) + System.Configuration.ConfigurationSettings.AppSettings["FolioItemsAddMsg"].ToString();
            }
        }

        #endregion CreateAutomatedItemRegion

        #region CreateNewItem

        /// <summary>
        /// Builds a folio item from the controls of an edited grid row and inserts it into
        /// folioItems in date order. When a property is set, a tax sub-transaction is added
        /// afterwards.
        /// </summary>
        public void CreateNewFolioItem(int mode, DataGridItem dgi, int iFolioEntityType, bool isTaxable)
        {
            var txtDate = ((TextBox)dgi.FindControl("txtdateeffective"));
            DropDownList ddlLedgerAccount = ((DropDownList)dgi.FindControl("drpLedgeraccountname"));
            TextBox txtDisplayCaption = ((TextBox)dgi.FindControl("txtDisplaycaption"));
            ImageButton btnReferences = ((ImageButton)dgi.FindControl("hprStatus"));
            DropDownList ddlDisplayCaption = (DropDownList)dgi.FindControl("drpDisplayCaption");
            DropDownList ddlRoom = (DropDownList)dgi.FindControl("drpRoomNumber");
            DropDownList ddlProperty = (DropDownList)dgi.FindControl("drpFolioProperty");
            TextBox txtAmount = (TextBox)dgi.FindControl("txtAmount");
            TextBox txtQuantity = (TextBox)dgi.FindControl("txtQuantity");
            string strFolioStatus = btnReferences.ImageUrl;
            // DateTime.Parse throws FormatException when the date text cannot be read.
            DateTime dteChargeDate = DateTime.Parse(txtDate.Text);
            string ledgeraccountname = ddlLedgerAccount.SelectedItem.Text;
            int ledgeraccountID = Convert.ToInt32(ddlLedgerAccount.SelectedValue);
            // The ledger type comes from the ledgerAccountTypeID column of GetLedgerType's result
            // and is unboxed directly to int.
            int ledgeraccounttypeid = (int)GetLedgerType(ledgeraccountID)["ledgerAccountTypeID"];
            string displayCaption = string.Empty;
            int referenceTypeId = -1;
            int referenceId = -1;

            // Ledger types 1 and 4 always use the free-text caption. The other types prefer the
            // caption dropdown and record its value as a reference.
            if (ledgeraccounttypeid == 1 || ledgeraccounttypeid == 4)
            {
                displayCaption = txtDisplayCaption.Text;
            }
            else
            {
                // A selected value of "--Select--" counts as no choice, and the text box caption
                // is used instead.
                if (ddlDisplayCaption.Items.Count > 0 && ddlDisplayCaption.SelectedValue != "--Select--")
                {
                    displayCaption = ddlDisplayCaption.SelectedItem.Text;
                    referenceId = Convert.ToInt32(ddlDisplayCaption.SelectedValue);
                    // Ledger type 2 gives reference type 2; every other type reaching here gives
                    // 1.
                    if (ledgeraccounttypeid == 2)
                    {
                        referenceTypeId = 2;
                    }
                    else
                    {
                        referenceTypeId = 1;
                    }
                }
                else
                {
                    displayCaption = txtDisplayCaption.Text;
                }
            }

            double amount = Convert.ToDouble(txtAmount.Text);
            FolioItem item = new FolioItem(true, this);
            item.itemID = GetNextItemID();
            item.transactionID = -1;
            // Status is 1 when the status button's image URL ends in 1.gif and 2 otherwise. The
            // automated charges above pass that same file name as transactionstatus.
            if (strFolioStatus.EndsWith("1.gif"))
                item.transactionStatusID = 1;
            else
                item.transactionStatusID = 2;

            item.dateEffective = dteChargeDate;
            item.ledgerAccountName = ledgeraccountname;
            item.ledgeraccountID = ledgeraccountID;
            item.ledgeraccounttypeid = ledgeraccounttypeid;
            item.Category = ledgeraccountname;
            item.CategoryID = ledgeraccountID;
            item.displayCaption = displayCaption;
            item.isIncludedInGrid = true;
            Label lblGiftCertificateNo = (Label)dgi.FindControl("lblGiftCertificateNo");
            // Gift certificate number and issuer are parsed only when their labels have text.
            // Int32.Parse throws FormatException on any non-integer text.
            if (lblGiftCertificateNo.Text != string.Empty)
            {
                item.GiftCertificateNo = Int32.Parse(lblGiftCertificateNo.Text);
            }

            Label lblFrom = (Label)dgi.FindControl("lblFrom");
            if (lblFrom.Text != string.Empty)
            {
                item.IssuedBy = Int32.Parse(lblFrom.Text);
            }

            Label lblTo = (Label)dgi.FindControl("lblTo");
            if (lblTo.Text != string.Empty)
            {
                item.IssuedTo = lblTo.Text;
            }

            Label lblNotes = (Label)dgi.FindControl("lblNotes");
            if (lblNotes.Text != string.Empty)
            {
                item.note = lblNotes.Text;
            }
            // The insert time is the current time passed through getClientDate.
            item.DateInsert = Convert.ToDateTime(getClientDate(DateTime.Now.ToString()));

            // Room or property depends on the folio's FolioEntityType property, not on the
            // iFolioEntityType parameter. With type 1 and no room selected, a dropdown of exactly
            // two entries supplies its second one; with any other count, no room is set.
            if (FolioEntityType == 1)
            {
                if (ddlRoom.SelectedItem.Text != string.Empty)
                {
                    item.roomID = Convert.ToInt32(ddlRoom.SelectedValue);
                    item.roomNumber = ddlRoom.SelectedItem.Text;
                    item.propertyID = propertyID;
                }
                else if (ddlRoom.Items.Count == 2)
                {
                    item.roomID = Convert.ToInt32(ddlRoom.Items[1].Value);
                    item.roomNumber = ddlRoom.Items[1].Text;
                    item.propertyID = propertyID;
                }
            }
            else
                if (FolioEntityType == 2 && ddlProperty.SelectedItem.Text != string.Empty)
            {
                item.propertyID = Convert.ToInt32(ddlProperty.SelectedValue);
                item.propertyName = ddlProperty.SelectedItem.Text;
                // Choosing a property here also changes the folio's propertyID, which decides
                // below whether tax is added.
                propertyID = item.propertyID;
            }

            // A reference is stored only when the caption came from the dropdown.
            if (referenceTypeId != -1)
            {
                item.referenceId = referenceId;
                item.referenceTypeId = referenceTypeId;
            }
            // Rounding is applied to the unit amount before it is multiplied by quantity, so a
            // unit of 40 with quantity 3 gives 120. Convert.ToInt32 throws FormatException on a
            // non-integer quantity.
            item.amount = Utils.getRoundValue(amount) * Convert.ToInt32(txtQuantity.Text);
            item.ItemQuantity = Convert.ToInt32(txtQuantity.Text);
            // Items added to a quote are marked isIgnore.
            if (IsQuote)
            {
                item.isIgnore = true;
            }
            // DirtyFlag 2 and isItemAddedNow mark the item as added in this session.
            item.DirtyFlag = 2;
            item.isItemAddedNow = true;
            // The item is placed in the list before its tax sub-transaction is attached.
            AddFolioItemInDateOrder(folioItems, item);

            // Tax is added only when propertyID is not -1, using the already rounded total.
            if (propertyID != -1)
                item.AddTaxSubTransaction(Utils.getRoundValue(item.amount), dteChargeDate, true, string.Empty, string.Empty, iFolioEntityType, isTaxable, IsQuote, ConnInnUtils);
        }

        /// <summary>
        /// Defaults ledgerType to 2 and rtComponentQuantity to 0, then forwards.
        /// </summary>
        public void CreateNewFolioItem(int itemID, DateTime dateEffective, string ledgerAccountChosen, int ledgerAccountID, string displayCaption, int roomId, string roomNumber, int referenceId, int referenceTypeId, double amount, string transactionstatus, int iFolioEntityType, bool isTaxable)
        {
            CreateNewFolioItem(itemID, dateEffective, ledgerAccountChosen, ledgerAccountID, displayCaption, roomId, roomNumber, referenceId, referenceTypeId, amount, transactionstatus, iFolioEntityType, isTaxable, 2, 0);
        }


        public void CreateNewFolioItem(int itemID, DateTime dateEffective, string ledgerAccountChosen, int ledgerAccountID, string displayCaption, int roomId, string roomNumber, int referenceId, int referenceTypeId, double amount, string transactionstatus, int iFolioEntityType, bool isTaxable, int ledgerType, int rtComponentQuantity)
        {
            // Round-trips the date through ToShortDateString to drop its time part. It then
            // supplies 0, 0 and an empty string for gift certificate number, issuer and recipient.
            CreateNewFolioItem(itemID, Convert.ToDateTime(dateEffective.Date.ToShortDateString()), ledgerAccountChosen, ledgerAccountID, displayCaption, roomId, roomNumber, referenceId, referenceTypeId, amount, transactionstatus, iFolioEntityType, isTaxable, ledgerType, rtComponentQuantity, 0, 0, string.Empty);
        }

        public void CreateNewFolioItem(int itemID, DateTime dateEffective, string ledgerAccountChosen, int ledgerAccountID, string displayCaption, int roomId, string roomNumber, int referenceId, int referenceTypeId, double amount, string transactionstatus, int iFolioEntityType, bool isTaxable, int ledgerType, int rtComponentQuantity, int derivedRateID)
        {
            // Adds derivedRateID and keeps dateEffective exactly as given, with no time trimming.
            CreateNewFolioItem(itemID, dateEffective, ledgerAccountChosen, ledgerAccountID, displayCaption, roomId, roomNumber, referenceId, referenceTypeId, amount, transactionstatus, iFolioEntityType, isTaxable, ledgerType, rtComponentQuantity, 0, 0, string.Empty, derivedRateID);
        }

        public void CreateNewFolioItem(int itemID, DateTime dateEffective, string ledgerAccountChosen, int ledgerAccountID, string displayCaption, int roomId, string roomNumber, int referenceId, int referenceTypeId, double amount, string transactionstatus, int iFolioEntityType, bool isTaxable, int ledgerType, int rtComponentQuantity, int giftCertificateNo, int issuedBy, string issuedTo)
        {
            // CreateFolioItem builds the item and AccountID is copied from the folio. A tax
            // sub-transaction for the rounded amount follows only when propertyID is not
            // DefaultIDMinusOne.
            FolioItem item = CreateFolioItem(itemID, dateEffective, ledgerAccountChosen, ledgerAccountID, displayCaption, roomId, roomNumber, referenceId, referenceTypeId, amount, transactionstatus, iFolioEntityType, isTaxable, ledgerType, rtComponentQuantity, giftCertificateNo, issuedBy, issuedTo);
            item.AccountID = AccountID;
            if (propertyID != innConstants.DefaultIDMinusOne)
                item.AddTaxSubTransaction(Utils.getRoundValue(amount), dateEffective, true, string.Empty, string.Empty, iFolioEntityType, isTaxable, IsQuote, ConnInnUtils);
        }

        public void CreateNewFolioItem(int itemID, DateTime dateEffective, string ledgerAccountChosen, int ledgerAccountID, string displayCaption, int roomId, string roomNumber, int referenceId, int referenceTypeId, double amount, string transactionstatus, int iFolioEntityType, bool isTaxable, int ledgerType, int rtComponentQuantity, int giftCertificateNo, int issuedBy, string issuedTo, int derivedRateID)
        {
            // Same path with derivedRateID passed to CreateFolioItem. This method does not assign
            // AccountID.
            FolioItem item = CreateFolioItem(itemID, dateEffective, ledgerAccountChosen, ledgerAccountID, displayCaption, roomId, roomNumber, referenceId, referenceTypeId, amount, transactionstatus, iFolioEntityType, isTaxable, ledgerType, rtComponentQuantity, giftCertificateNo, issuedBy, issuedTo, derivedRateID);
            if (propertyID != innConstants.DefaultIDMinusOne)
                item.AddTaxSubTransaction(Utils.getRoundValue(amount), dateEffective, true, string.Empty, string.Empty, iFolioEntityType, isTaxable, IsQuote, ConnInnUtils);
        }

        /// <summary>
        /// Builds an item from a FolioItemDTO through the same CreateFolioItem call, sets the
        /// folio's AccountID and returns it. No tax sub-transaction is added in this method.
        /// </summary>
        public FolioItem CreateFolioLineItem(FolioItemDTO folioItemObj)
        {
            FolioItem item = CreateFolioItem(folioItemObj.ItemID, folioItemObj.DateEffective, folioItemObj.LedgerAccountChoosen, folioItemObj.LedgerAccountID, folioItemObj.DisplayCaption, folioItemObj.RoomId, folioItemObj.RoomNumber, folioItemObj.ReferenceID, folioItemObj.ReferenceTypeId, folioItemObj.Amount, folioItemObj.TransactionStatus, folioItemObj.FolioEntityType, folioItemObj.IsTaxable, folioItemObj.LedgerType, folioItemObj.RtComponentQuantity, folioItemObj.GiftCertificateNo, folioItemObj.IssuedBy, folioItemObj.IssuedTo);
            item.AccountID = AccountID;
            return item;
        }

        #endregion CreateNewItem
    }
}
