/*
 * Saves a reservation inside a transaction the caller has already opened on commandObj, and works
 * out the master folio's credit limit. saveReservation writes the reservation row and reads back
 * its ID and confirmation number. It then rewrites the room nights, saves notes and the master
 * folio, and marks rooms dirty for in-house stays, setting the savepoints "ReservationSave",
 * "RoomAssignmentSave" and "folioSave" as it goes. Room ranges go through SaveRoomAssignment or
 * its GDS variant, which call a stored procedure. When a room cannot be placed, they either throw
 * or roll back to "ReservationSave" and record Errmsg. Errmsg and
 * CheckToSaveFolioWhenRoomsNotSaved are shared with saveReservation and decide whether later room
 * ranges and the folio are still saved. calculateReservationCreditLimit keeps a non-zero limit;
 * otherwise it derives one from property settings as a percentage, a fixed amount or a number of
 * nights' charges.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using System.Configuration;

namespace zenraLix.innUtilsV2
{
    #region Reservation
    /// <summary>
    /// Summary description for Reservation.
    /// </summary>
    public partial class Reservation : innUtilBase
    {
        #region SaveReservation
        /// <summary>
        /// Saves the reservation and corressponding rooms assignment and folio
        /// </summary>
        /// <param name="commandObj"></param>
        /// <param name="pRoomsAssignmentList"></param>
        public FolioClasses saveReservation(SqlCommand commandObj, DataTable dtRoomsAvailable, ArrayList pRoomsAssignmentList, DataTable dtRoomsAvailableBeforeSave, bool chkSplitRoomOrNot, int UserId, string pSelectedExcludeRoomDate, int loggedInSourceID, bool pIsNewlyAssigned = false)
        {
            // These three values are filled only in the advanced-group branch and are passed on to
            // SaveFolioForAdvancedGroups. A null BlockID reaches that call as 0, because
            // Convert.ToInt32 turns a null string into 0.
            string BlockID = null;
            int roomID = 0;
            int unAssignRoomID = 0;


            // The inputs are stored in fields because SaveRoomAssignment and its GDS variant read
            // the command, the assignment list and the before-save table from these fields, not
            // from parameters.
            this.resCommandObj = commandObj;
            this.dtResRoomsAvailable = dtRoomsAvailable;
            this.resRoomsAssignmentList = pRoomsAssignmentList;
            this.dtResRoomsAvailableBeforeSave = dtRoomsAvailableBeforeSave;
            this.splitRoomOrNot = chkSplitRoomOrNot;
            this.userId = UserId;
            // Kept because saveReservationDetails overwrites ReservationID. The old value restores
            // the object on a concurrency failure, selects the room rows to delete, and tells
            // SaveRoomAssignment whether the reservation is new.
            int existingReservationID = ReservationID;
            if (pSelectedExcludeRoomDate != null && pSelectedExcludeRoomDate != string.Empty)
            {
                //Include Rooms for Edited Date Range;
                resQuries.excludeRoomsForReservation(ReservationID, pSelectedExcludeRoomDate, 2, this.userId, commandObj);
                // The field is replaced by the filtered list, so every room save below works only
                // on the remaining nights.
                resRoomsAssignmentList = removeRoomsFromResRoomsAssignmentList(resRoomsAssignmentList, pSelectedExcludeRoomDate);
            }

            //reset folio credit limit
            if (PrevReservationStatus == ((int)innConstants.ReservationStatus.InHouse).ToString())
            {
                // The limit is reset only when the status moves from InHouse to something else; a
                // reservation that stays in house keeps its limit. After a reset,
                // calculateReservationCreditLimit no longer returns early and recomputes the limit
                // from property settings. ResMasterFolio must be set here.
                if (this.ReservationStatusValue != ((int)innConstants.ReservationStatus.InHouse).ToString())
                {
                    resetFolioCreditLimit();
                }
            }
            // Returns the saved reservation's ID, with -1 signalling a concurrency conflict.
            ReservationID = resQuries.saveReservationDetails(this, commandObj);
            if (ReservationID == -1)
            {
                // The previous ID is restored before throwing, so the object is not left holding
                // -1. Rolling back the transaction is left to the caller.
                ReservationID = existingReservationID;
                throw new Exception(innConstants.RESERVATION_CONCURRENCY);
                
            }   
            // Read through the same command, so a new reservation finds the row just inserted in
            // the open transaction.
            ConfirmationNo = resQuries.getConfirmationNo(ReservationID, commandObj);
            ConfirmationNumber = ConfirmationNo.ToString();//ph2 added for req CICO flow            
            // Later room failures roll back to this savepoint. That undoes the room deletion and
            // inserts below but keeps the reservation row.
            this.resCommandObj.Transaction.Save("ReservationSave");
            this.DateLastUpdated = this.DateUpdate;

            // A new reservation has no room rows yet. For an existing one, the old rows are
            // removed before the new ranges are inserted.
            if (existingReservationID != innConstants.defaultReservationID)
            {
                resQuries.deleteRoomsForThisReservation(existingReservationID, this.resCommandObj);
            }

            if (!IsAdvancedGroupReservation)
            {
                if (resRoomsAssignmentList != null)
                {

                    // Stays null. It is passed as the room assignment number, so the stored
                    // procedure receives @roomAssignmentNumber = 1.
                    string ratePromocode = null;
                    #region RoomAssignment
                    // temp is read again after both branches for its BlockID. In the split branch
                    // it is never reassigned.
                    RoomAssignment temp = new RoomAssignment();
                    RoomAssignment first = new RoomAssignment();
                    RoomAssignment room = new RoomAssignment();
                    #region condition:when not multiple
                    // Single-room stay: one range is saved. Its arrival argument is
                    // reservDetails[2] and its departure is the day after the last entry's
                    // dateEffective; for example, a last night on Wednesday gives a Thursday
                    // departure. The non-GDS call relies on reservDetails already being filled,
                    // because setReservDetailslist runs only on the GDS path.
                    if (!this.splitRoomOrNot)
                    {
                        // Index Count - 1 throws on an empty list. The last entry supplies the
                        // final night.
                        temp = (RoomAssignment)resRoomsAssignmentList[resRoomsAssignmentList.Count - 1];
                        // A GDS modification also sends the previous start and end dates and the
                        // previous room class to the GDS stored procedure.
                        if (GDSModificationGDSCRSID != _defaultBlackoutCrsID)
                        {
                            setReservDetailslist();
                            SaveRoomAssignmentForGDSModification(reservDetails[2].ToString(), Convert.ToDateTime(temp.dateEffective).AddDays(1).Date.ToString(), Convert.ToInt32(temp.roomClassID), Convert.ToInt32(temp.roomID), this.ReservationStatusValue, this.UserUpdate == innConstants.DEFAULT_USERID ? string.Empty : this.UserUpdate.ToString(), existingReservationID, this.PromoCode == null ? string.Empty : this.PromoCode, temp.BlockID, loggedInSourceID, dtPrevStartDate, dtPrevEndDate, GDSModificationRoomclassID, ratePromocode);
                        }
                        else
                        {
                            SaveRoomAssignment(reservDetails[2].ToString(), Convert.ToDateTime(temp.dateEffective).AddDays(1).Date.ToString(), Convert.ToInt32(temp.roomClassID), Convert.ToInt32(temp.roomID), this.ReservationStatusValue, this.UserUpdate == innConstants.DEFAULT_USERID ? string.Empty : this.UserUpdate.ToString(), existingReservationID, this.PromoCode == null ? string.Empty : this.PromoCode, temp.BlockID, loggedInSourceID, ratePromocode);
                        }
                    }
                    #endregion
                    #region condition: when multiple
                    else//handling saving of multiple rooms
                    {

                        // Split stay: consecutive entries with the same roomID form a run, and
                        // each run is saved as one range. Example: Monday R1, Tuesday R1,
                        // Wednesday R2 saves Monday to Wednesday for R1 in the loop, then
                        // Wednesday to Thursday for R2 after it. Only roomID is compared, so a
                        // room that comes back later, after a different room, is saved as a
                        // separate run.
                        first = (RoomAssignment)resRoomsAssignmentList[0];
                        int RoomCount = 1;
                        string FirstArriveDate = first.dateEffective.ToString();
                        for (int i = 1; i < resRoomsAssignmentList.Count; i++)
                        {
                            // Same room as the start of the current run, so this entry only adds
                            // one night to the run length.
                            if (((RoomAssignment)resRoomsAssignmentList[i]).roomID == first.roomID)
                            {
                                RoomCount++;
                                continue;
                            }
                            else
                            {
                                // The run ends RoomCount days after its first night. A run of 2
                                // nights starting Monday departs on Wednesday.
                                string departureDate = Convert.ToDateTime(FirstArriveDate).AddDays(RoomCount).Date.ToString();
                                if (GDSModificationGDSCRSID != _defaultBlackoutCrsID)
                                {
                                    setReservDetailslist();
                                    SaveRoomAssignmentForGDSModification(FirstArriveDate, departureDate, Convert.ToInt32(first.roomClassID), Convert.ToInt32(first.roomID), this.ReservationStatusValue, this.UserUpdate == innConstants.DEFAULT_USERID ? string.Empty : this.UserUpdate.ToString(), existingReservationID, this.PromoCode == null ? string.Empty : this.PromoCode, first.BlockID, loggedInSourceID, dtPrevStartDate, dtPrevEndDate, GDSModificationRoomclassID, ratePromocode);
                                }
                                else
                                {
                                    // The default room assignment number applies here, so this
                                    // call sends 1, like the GDS call.
                                    SaveRoomAssignment(FirstArriveDate, departureDate, Convert.ToInt32(first.roomClassID), Convert.ToInt32(first.roomID), this.ReservationStatusValue, this.UserUpdate == innConstants.DEFAULT_USERID ? string.Empty : this.UserUpdate.ToString(), existingReservationID, this.PromoCode == null ? string.Empty : this.PromoCode, first.BlockID, loggedInSourceID);
                                }
                                // SaveRoomAssignment may set Errmsg after rolling back to
                                // "ReservationSave". Null is normalised to empty so the comparison
                                // below works.
                                if (this.Errmsg == null)
                                {
                                    this.Errmsg = string.Empty;
                                }
                                if (this.Errmsg != string.Empty)
                                {
                                    // After a rollback, no further runs are inserted.
                                    break;
                                }
                                // The entry with a different room becomes the start of the next
                                // run.
                                first = (RoomAssignment)resRoomsAssignmentList[i];
                                RoomCount = 1;
                                FirstArriveDate = first.dateEffective.ToString();
                            }
                        }
                        if (this.Errmsg == null)
                        {
                            this.Errmsg = string.Empty;
                        }
                        // The last run is never flushed inside the loop, so it is saved here, but
                        // only if no earlier run failed.
                        if (this.Errmsg == string.Empty)
                        {
                            string departureDate = Convert.ToDateTime(FirstArriveDate).AddDays(RoomCount).Date.ToString();
                            if (GDSModificationGDSCRSID != _defaultBlackoutCrsID)
                            {
                                setReservDetailslist();
                                SaveRoomAssignmentForGDSModification(FirstArriveDate, departureDate, Convert.ToInt32(first.roomClassID), Convert.ToInt32(first.roomID), this.ReservationStatusValue, this.UserUpdate == innConstants.DEFAULT_USERID ? string.Empty : this.UserUpdate.ToString(), existingReservationID, this.PromoCode == null ? string.Empty : this.PromoCode, first.BlockID, loggedInSourceID, dtPrevStartDate, dtPrevEndDate, GDSModificationRoomclassID, ratePromocode);
                            }
                            else
                            {
                                SaveRoomAssignment(FirstArriveDate, departureDate, Convert.ToInt32(first.roomClassID), Convert.ToInt32(first.roomID), this.ReservationStatusValue, this.UserUpdate == innConstants.DEFAULT_USERID ? string.Empty : this.UserUpdate.ToString(), existingReservationID, this.PromoCode == null ? string.Empty : this.PromoCode, first.BlockID, loggedInSourceID);
                            }
                        }
                    }
                    // Renumbers room assignments for group reservations with a positive block when
                    // advanced groups are enabled. This uses the rooms as they were before the
                    // save and the new ReservationID.
                    if (innUserContainer != null && innUserContainer.EnabledAdvanceGroups && this.IsGroup && dtRoomsAvailableBeforeSave != null && Convert.ToInt32(temp.BlockID) > 0)
                    {
                        for (int i = 0; i < dtRoomsAvailableBeforeSave.Rows.Count; i++)
                        {
                            // Each before-save row supplies the date, room class and assignment
                            // number used for the update.
                            Update_RoomAssignmentNO(Convert.ToDateTime(dtRoomsAvailableBeforeSave.Rows[i]["dateEffective"]), Convert.ToInt32(dtRoomsAvailableBeforeSave.Rows[i]["roomClassID"]), Convert.ToInt32(dtRoomsAvailableBeforeSave.Rows[i]["roomAssignmentNumber"]), Convert.ToInt32(temp.BlockID), ReservationID);
                        }
                    }
                    #endregion
                    // Marks the state after all room work. It is set even when Errmsg holds a
                    // message.
                    this.resCommandObj.Transaction.Save("RoomAssignmentSave");
                #endregion
                }
            }
            else
            {
                string username = null;
                string roomassignmentnumber = null;
                bool isAdvGroupsNewlyAssigned = false;
                bool autoassign = false;
                string startdate = null;
                string enddate = null;
                int roomcount = 0;

                // The caller decides whether the group's rooms count as newly assigned.
                isAdvGroupsNewlyAssigned = pIsNewlyAssigned;

                // Both IDs start at DefaultIDMinusOne, and the loop below overwrites at most one
                // of them.
                unAssignRoomID = roomID = innConstants.DefaultIDMinusOne;

                // This branch reads the RoomsAssignmentList property, not the
                // resRoomsAssignmentList field that was filtered for excluded dates above.
                if (RoomsAssignmentList != null)
                {
                    foreach (RoomAssignment RoomsAssignment in this.RoomsAssignmentList)
                    {
                        // Only the first entry is examined, because both paths break. The text
                        // after the first colon in roomDisplayName, trimmed, is the assignment
                        // number; "Deluxe : 4" gives "4". A missing colon gives an empty number.
                        roomassignmentnumber = (!string.IsNullOrEmpty(RoomsAssignment.roomDisplayName) && RoomsAssignment.roomDisplayName.Split(':').Length > 1) ? RoomsAssignment.roomDisplayName.Split(':')[1].Trim() : string.Empty;
                        BlockID = RoomsAssignment.BlockID;
                        // A real assignment number sets roomID. An empty number, or one equal to
                        // Unassigned_GQ (compared without regard to case), sets unAssignRoomID
                        // instead.
                        if (!string.IsNullOrEmpty(roomassignmentnumber) && !string.Equals(roomassignmentnumber, innConstants.Unassigned_GQ, StringComparison.InvariantCultureIgnoreCase))
                        {
                            roomID = Convert.ToInt32(RoomsAssignment.roomID);
                            break;
                        }
                        unAssignRoomID = Convert.ToInt32(RoomsAssignment.roomID);
                        break;
                    }

                    roomcount = RoomsAssignmentList.Count;
                    // The range runs from the first entry's ArriveDate to the last entry's
                    // DepartDate. Both are formatted as "MMM dd yyyy" before being passed on as
                    // strings.
                    startdate = Convert.ToDateTime(((RoomAssignment)RoomsAssignmentList[0]).ArriveDate).ToString("MMM dd yyyy");
                    enddate = Convert.ToDateTime(((RoomAssignment)RoomsAssignmentList[roomcount - 1]).DepartDate).ToString("MMM dd yyyy");

                    username = this.UserUpdate == innConstants.DEFAULT_USERID ? string.Empty : this.UserUpdate.ToString();
                    autoassign = true;

                    // The group overload gets the whole range in one call, together with the
                    // block, the assigned or unassigned room, and the assignment number.
                    SaveRoomAssignment(startdate, enddate, username, ReservationID, BlockID, roomID, unAssignRoomID, roomassignmentnumber, isAdvGroupsNewlyAssigned, autoassign);
                    this.resCommandObj.Transaction.Save("RoomAssignmentSave");
                }

            }

            #region Folio
            // Save Reservation Notes
            if (currentNotes != null)
            {
                // Notes are linked to the ID returned by the save, so a new reservation's notes
                // get the new ID.
                currentNotes.EntityRefID = ReservationID;
                currentNotes.EntityType = 3;
                this.CurrentNotes.saveNotes(resCommandObj);
            }

            
            if (this.Errmsg == null )
            {
                this.Errmsg = string.Empty;
            }
            // The folio is saved when no room error occurred. It is also saved when an error
            // occurred but CheckToSaveFolioWhenRoomsNotSaved is true, which SaveRoomAssignment
            // sets only when no night changed rooms compared with before the save.
            if (this.Errmsg == string.Empty || (this.Errmsg != string.Empty && CheckToSaveFolioWhenRoomsNotSaved))
            {
                if (this.ResMasterFolio != null)
                {
                    if (!IsAdvancedGroupReservation)
                    {
                        this.SaveFolio();                        
                    }
                    else
                    {
                        // An empty BlockID would make Convert.ToInt32 throw a FormatException
                        // here; a null one is passed as 0.
                        SaveFolioForAdvancedGroups(Convert.ToInt32(BlockID), roomID, unAssignRoomID);
                    }
                }
                // This savepoint is set whether or not a master folio existed.
                this.resCommandObj.Transaction.Save("folioSave");
            }


            #region ChnaeRoomsToDirty
            //Whenever the reservation status is Occupied after update, Mark the Room as Dirty and then available.
            if ((this.oldRoomsAssignmentList != null) && (this.oldRoomsAssignmentList.Count > 0) && (this.InitReservationID != innConstants.DEFAULTIDZERO))
            {
                // Runs only for a reservation that is in house after the update, had old rooms,
                // and has an InitReservationID other than DEFAULTIDZERO. The parameterless call
                // runs first. The overload is called with roomsNeedDirtyStatus only when that list
                // has entries.
                if (this.ReservationStatusValue == ((int)innConstants.ReservationStatus.InHouse).ToString())
                {
                    changeRoomsToDirty();
                    if (roomsNeedDirtyStatus.Count > 0)
                    {
                        changeRoomsToDirty(this.roomsNeedDirtyStatus);
                    }
                }
            }
            #endregion changeRoomsToDirty
            #endregion
            // Returns the folios held on the object after the save.
            return this.AccntFolios;
        }
        #endregion SaveReservation

        /// <summary>
        /// Resets the folio credit limit
        /// </summary>
        private void resetFolioCreditLimit()
        {
            // A zero limit makes calculateReservationCreditLimit derive a fresh limit instead of
            // keeping the old one.
            ResMasterFolio.CreditLimit = 0;
        }

        /// <summary>
        /// Calculate the credit limit
        /// Credit limit will be assigned to CreditLimit before the property of the Folio.
        /// </summary>
        public void calculateReservationCreditLimit()
        {
            //if CreditLimit have some value, That should be used for further calulations
            if (ResMasterFolio.CreditLimit != innConstants.DEFAULTIDZERO)
            {
                // A limit already set, for example one entered by hand or stored earlier, takes
                // priority. It is only rounded, and property defaults are not read.
                ResMasterFolio.CreditLimit = Utils.getRoundValue(ResMasterFolio.CreditLimit);
                return;
            }

            #region varAssignmentSet
                // Uses the shared ConnInnUtils connection. A blank connection string is filled
                // from the "dbString" app setting, and the connection is left open after this
                // method.
                if (ConnInnUtils.State == ConnectionState.Closed)
                {
                    if (string.IsNullOrEmpty(ConnInnUtils.ConnectionString))
                    {
                        ConnInnUtils.ConnectionString = ConfigurationSettings.AppSettings["dbString"];
                    }
                    ConnInnUtils.Open();
                }                
                // Row 0 of table 0 holds the property settings. An empty result throws when
                // indexed.
                DataSet dsDetails = Utils.GetPropertyDetails(this.PropertyID, this.ConnInnUtils);
                // The mode is 1 for percentage, 2 for fixed amount and 3 for nights. DBNull
                // becomes -1, and any value of 0 or less leaves CreditLimit unchanged and
                // unrounded.
                int defCredLimt = dsDetails.Tables[0].Rows[0]["defaultCreditLimitOnReservation"] == DBNull.Value ? -1 : Convert.ToInt32(dsDetails.Tables[0].Rows[0]["defaultCreditLimitOnReservation"]);                
            #endregion varAssignmentSet
            
                #region common
                if (defCredLimt > 0)
                {
                    #region percentBasedCalc
                    if (defCredLimt == 1)
                    {
                        defCredLimt = dsDetails.Tables[0].Rows[0]["defaultCreditLimitType"] == DBNull.Value ? -1 : Convert.ToInt32(dsDetails.Tables[0].Rows[0]["defaultCreditLimitType"]);
                        double percLimt = Convert.ToDouble(dsDetails.Tables[0].Rows[0]["percentCreditLimitOnReservation"]);
                        if (defCredLimt == 1)//basis total charges
                        {
                            calculateCreditLimitBasisTotalCharges();
                        }
                        else if (defCredLimt == 2)//basis room charges
                        {
                            calculateCreditLimitBasisRoomCharges();
                        }
                        else if (defCredLimt == 3)//basis balance
                        {
                            calculateCreditLimitBasisBalance();
                        }
                        // The basis methods produce the full amount, and the percentage is applied
                        // here. Example: a basis of 400 with a percentage of 25 gives 400 * (25 /
                        // 100) = 100. Double division keeps fractional percentages such as 12.5.
                        ResMasterFolio.CreditLimit = ResMasterFolio.CreditLimit * (percLimt / 100);
                    }
                    #endregion(1)
                    #region fixedBasedCalc
                    else if (defCredLimt == 2)
                    {
                        calculateCreditLimitBasisFixedAmount(Convert.ToDouble(dsDetails.Tables[0].Rows[0]["FixedCreditLimitOnReservation"]));
                    }
                    #endregion(2)
                    #region nightBasedCalc
                    else if (defCredLimt == 3)
                    {
                        // noOfNightChargesasCreditOnReservation must not be DBNull, because
                        // Convert.ToInt32 throws on it.
                        calculateCreditLimitBasisNightCharges(Convert.ToInt32(dsDetails.Tables[0].Rows[0]["noOfNightChargesasCreditOnReservation"]));
                    }
                    #endregion(3)
                    // All three modes are rounded in one place.
                    ResMasterFolio.CreditLimit = Utils.getRoundValue(ResMasterFolio.CreditLimit);
                }
                #endregion
        }
        #region CalculateCreditBasedOnType
        /// <summary>
        /// calculates the credit limit basis the night charges
        /// </summary>
        /// <param name="totalNights"></param>
        private void calculateCreditLimitBasisNightCharges(int totalNights)
        {
            // Builds totalNights consecutive dates starting at StartDate: 3 gives StartDate, +1
            // day and +2 days. Zero or a negative count gives an empty list.
            ArrayList nightsList = new ArrayList();
            DateTime strDatePointer = this.StartDate;
            while(totalNights > 0)
            {
                nightsList.Add(strDatePointer);
                strDatePointer = strDatePointer.AddDays(1);
                totalNights--;
            }
            // The folio sums the charges for exactly those dates. The result is not rounded here;
            // the caller rounds it.
            this.resMasterFolio.CreditLimit = resMasterFolio.calNightsChargeReservationCreditLimit(nightsList, true);
        }

        /// <summary>
        /// Calculates the credit limit basis fixed amount
        /// </summary>
        /// <param name="fixedCreditLimit"></param>
        private void calculateCreditLimitBasisFixedAmount(double fixedCreditLimit)
        {
            // Taken as is; rounding happens in calculateReservationCreditLimit.
            this.ResMasterFolio.CreditLimit = fixedCreditLimit;
        }

        /// <summary>
        /// calculates the credit limit basis total charges
        /// </summary>
        private void calculateCreditLimitBasisTotalCharges()
        {
            // Produces the basis amount only; the caller multiplies it by the property's
            // percentage.
            this.resMasterFolio.CreditLimit = resMasterFolio.calPercentReservationCreditLimit((int)innConstants.creditLimitType.TotalCharges, true);
        }

        /// <summary>
        /// calculates the credit limit basis room charges
        /// </summary>
        private void calculateCreditLimitBasisRoomCharges()
        {
            // Same as the total-charges basis, but only room charges are counted; the caller
            // applies the percentage.
            this.resMasterFolio.CreditLimit = resMasterFolio.calPercentReservationCreditLimit((int)innConstants.creditLimitType.RoomCharges, true);
        }

        /// <summary>
        /// calculates the credit limit basis balance due
        /// </summary>
        private void calculateCreditLimitBasisBalance()
        {
            // The balance for PropertyID becomes the basis, and the caller scales it by the
            // percentage.
            this.resMasterFolio.CreditLimit = this.CalculateReservationTotalBalance(this.PropertyID);
        }
        #endregion CalculateCreditBasedOnType

        /// <summary>
        /// Set Exemption for the reservation
        /// </summary>
        /// <param name="reservationID">Reservation ID should not be a zero or greater</param>
        /// <param name="isUpdateFolio">should be 0 or 1. 1-Update the folio for checking out day; 0- No update</param>
        /// <param name="exemptFrom">Exempt From date which should not be lesser than reservation start date</param>
        /// <param name="exemptTo">Exempt to date which should not be greater than reservation end date</param>
        /// <param name="currentDate">Current Date</param>
        /// <param name="conInnCenter">Connection Class Instance</param>
        public void setExemption(int reservationID, int isUpdateFolio, DateTime exemptFrom, DateTime exemptTo, DateTime currentDate, SqlConnection conInnCenter)
        {
            // Runs on the connection the caller passes, not on resCommandObj, so it is not part of
            // the save transaction.
            this.resQuries.setExemption(reservationID, isUpdateFolio, exemptFrom, exemptTo, currentDate, conInnCenter);
        }

        /// <summary>
        /// Gets the list of folioitems and associated items with it for exmeption
        /// </summary>
        /// <param name="reservationID">reservationID should not be a zero or greater</param>
        /// <param name="exemptFrom">Exempt From date which should not be lesser than reservation start date</param>
        /// <param name="exemptTo">Exempt to date which should not be greater than reservation end date</param>
        /// <param name="conInnCenter">Connection Class Instance</param>
        /// <returns></returns>
        public DataSet getFolioItemsForExemption(int reservationID, DateTime exemptFrom, DateTime exemptTo, SqlConnection conInnCenter)
        {
            // Read on the caller's connection, outside the save transaction.
            return this.resQuries.getFolioItemsForExemption(reservationID, exemptFrom, exemptTo, conInnCenter);
        }

        #region SaveRoomAssignment
        /// <summary>
        /// Save the rooms against the reservation ID in RoomAssignment table
        /// </summary>
        /// <param name="pdateArrived"></param>
        /// <param name="pdateDeparted"></param>
        /// <param name="proomclassID"></param>
        /// <param name="proomID"></param>
        /// <param name="preservationStatus"></param>
        /// <param name="puserUpdate"></param>
        /// <param name="pReservationID"></param>
        private void SaveRoomAssignment(string pdateArrived, string pdateDeparted, int proomclassID, int proomID,
                            string preservationStatus, string puserUpdate, int pReservationID, string pPromocode)
        {
            // Uses DefaultIDMinusOneString as the block and the sourceID field as the source. The
            // room assignment number defaults to 1.
            SaveRoomAssignment(pdateArrived, pdateDeparted, proomclassID, proomID, preservationStatus, puserUpdate, pReservationID, pPromocode, innConstants.DefaultIDMinusOneString, sourceID);

        }

        /// <summary>
        /// Save the rooms against the reservation ID in RoomAssignment table
        /// </summary>
        /// <param name="pdateArrived"></param>
        /// <param name="pdateDeparted"></param>
        /// <param name="proomclassID"></param>
        /// <param name="proomID"></param>
        /// <param name="preservationStatus"></param>
        /// <param name="puserUpdate"></param>
        /// <param name="pReservationID"></param>
        /// <param name="pBlockID">
        /// To get the allocated activty 'Occupy/Allocated' while saving the room
        /// </param>
        /// <param name="loggedInSourceID"></param>
        /// <param name="roomAssignmentNumber"></param>
        /// 
        private void SaveRoomAssignment(string pdateArrived, string pdateDeparted, int proomclassID, int proomID,
                            string preservationStatus, string puserUpdate, int pReservationID, string pPromocode, string pBlockID, int loggedInSourceID, string roomAssignmentNumber = null)
        {
            // The indices 0 to 20 match the parameters of insert_room_details, so adding a
            // parameter means resizing this array.
            SqlParameter[] prmroomset = new SqlParameter[21];
            prmroomset[0] = new SqlParameter("@adults", SqlDbType.Int);
            // For blackout codeation
            prmroomset[0].Value = Convert.ToInt32(reservDetails[0].ToString());
            // Persons is adults plus the second reservDetails entry, with an empty entry counted
            // as 0. "2" and "" give 2; "2" and "1" give 3. Both entries must be numeric.
            prmroomset[1] = new SqlParameter("@persons", SqlDbType.Int);
            // For blackout codeation
            prmroomset[1].Value = (Convert.ToInt32(reservDetails[0].ToString()) +
                Convert.ToInt32(reservDetails[1].ToString() == "" ? "0" : reservDetails[1].ToString()));

            prmroomset[2] = new SqlParameter("@dateArrived", SqlDbType.DateTime);
            prmroomset[2].Value = Convert.ToDateTime(getServerDate(getServerDate(pdateArrived)));

            prmroomset[3] = new SqlParameter("@dateDeparted", SqlDbType.DateTime);
            prmroomset[3].Value = Convert.ToDateTime(getServerDate(getServerDate(pdateDeparted)));

            prmroomset[4] = new SqlParameter("@sourceid", SqlDbType.Int);
            prmroomset[4].Value = loggedInSourceID;
            prmroomset[5] = new SqlParameter("@townID", SqlDbType.Int);
            prmroomset[5].Value = Convert.ToInt32(TownID);
            prmroomset[6] = new SqlParameter("@clientID", SqlDbType.Int);
            prmroomset[6].Value = Convert.ToInt32(this.InnClientID);
            prmroomset[7] = new SqlParameter("@propertyID", SqlDbType.Int);
            prmroomset[7].Value = Convert.ToInt32(PropertyID);
            prmroomset[8] = new SqlParameter("@roomClassID", SqlDbType.Int);
            prmroomset[8].Value = proomclassID;
            prmroomset[9] = new SqlParameter("@roomID", SqlDbType.Int);
            prmroomset[9].Value = proomID;
            prmroomset[10] = new SqlParameter("@enforce", SqlDbType.Bit);
            prmroomset[10].Value = false;
            prmroomset[11] = new SqlParameter("@validRate", SqlDbType.Bit);
            prmroomset[11].Value = false;
            // 1 when the first list entry's RoomSetID is "1" or "3", else 0. The list is read from
            // the RoomsAssignmentList property and must not be empty.
            prmroomset[12] = new SqlParameter("@assignRoom", SqlDbType.Int);
            // Reservation Engine - Reservation Quote
            prmroomset[12].Value = (((RoomAssignment)RoomsAssignmentList[0]).RoomSetID == "1" || ((RoomAssignment)RoomsAssignmentList[0]).RoomSetID == "3" ? 1 : 0);
            prmroomset[13] = new SqlParameter("@reservationID", SqlDbType.Int);
            // The ID saved just before is sent here. pReservationID is the pre-save ID and is used
            // only for the new-reservation test below.
            prmroomset[13].Value = Convert.ToInt32(ReservationID);
            prmroomset[14] = new SqlParameter("@StatusID", SqlDbType.Int);
            prmroomset[14].Value = Convert.ToInt32(preservationStatus);
            prmroomset[15] = new SqlParameter("@userUpdate", SqlDbType.Int);
            // saveReservation passes an empty string when UserUpdate equals DEFAULT_USERID, and
            // that becomes a database NULL.
            if (puserUpdate == string.Empty)
                prmroomset[15].Value = DBNull.Value;
            else
                prmroomset[15].Value = Convert.ToInt32(puserUpdate.Trim());
            prmroomset[16] = new SqlParameter("@dateUpdate", SqlDbType.DateTime);
            // The application server's clock is used, not the database's.
            prmroomset[16].Value = System.DateTime.Now;
            prmroomset[17] = new SqlParameter("@roomAssignmentNumber", SqlDbType.Int);
            // Null gives assignment number 1, which is what saveReservation's callers end up
            // sending.
            if (roomAssignmentNumber != null)
                prmroomset[17].Value = Convert.ToInt32(roomAssignmentNumber);
            else
                prmroomset[17].Value = 1;
            prmroomset[18] = new SqlParameter("@isNewReservation", SqlDbType.Bit);
            // True only when the pre-save ID is still defaultReservationID, meaning the
            // reservation was just created.
            if (pReservationID == innConstants.defaultReservationID)
                prmroomset[18].Value = true;
            else
                prmroomset[18].Value = false;
            prmroomset[19] = new SqlParameter("@ratePromoCode", SqlDbType.NVarChar);
            // pPromocode must not be null, because Equals would throw. saveReservation maps a null
            // PromoCode to an empty string first.
            if (pPromocode.Equals(string.Empty))
            {
                prmroomset[19].Value = DBNull.Value;
            }
            else
            {
                prmroomset[19].Value = pPromocode;
            }
            prmroomset[20] = new SqlParameter("@blockID", SqlDbType.Int);
            // An empty block becomes DefaultIDMinusOne. A null block is not equal to string.Empty,
            // and Convert.ToInt32 turns it into 0.
            if (pBlockID != string.Empty)
            {
                prmroomset[20].Value = Convert.ToInt32(pBlockID);
            }
            else// -1
            {
                prmroomset[20].Value = innConstants.DefaultIDMinusOne;
            }

            ArrayList whichdayscheck = new ArrayList();
            RoomAssignment roomassignmentclass = new RoomAssignment();
            // The shared transactional command is reused, so its previous CommandText and
            // parameters are replaced for this call.
            resCommandObj.CommandText = "insert_room_details";
            resCommandObj.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(prmroomset, resCommandObj);
            // A scalar of 0 means the room range was not placed. A null result also converts to 0
            // and is treated the same way.
            if (Convert.ToInt32(resCommandObj.ExecuteScalar()) == 0)
            {
                // A new reservation always throws (below). An existing one is checked against the
                // rooms it held before the save.
                if (pReservationID != innConstants.defaultReservationID)
                {
                    //used to check whether a new room has been added or not which was not available before save
                    bool flag = false;
                    if (dtResRoomsAvailableBeforeSave != null)
                    {
                        // Differing night counts mean the stay itself changed. The method throws
                        // and disables saving the folio.
                        if (dtResRoomsAvailableBeforeSave.Rows.Count != resRoomsAssignmentList.Count)
                        {
                            CheckToSaveFolioWhenRoomsNotSaved = false;
                            throw new Exception(innConstants.NO_ROOMS_ERROR_MESSAGE);
                        }
                        // Each before-save row looks for the list entry with the same date; a
                        // different roomID on that date sets flag and stops the search. Example:
                        // before-save night 2 in room "12" but list night 2 in room "14" sets flag
                        // and leads to a throw. roomID is compared as a string, and a row with no
                        // matching date leaves flag false.
                        foreach (DataRow dr in dtResRoomsAvailableBeforeSave.Rows)
                        {
                            flag = false;
                            whichdayscheck = new ArrayList();
                            // whichdayscheck refers to the same list object, not a copy.
                            whichdayscheck = resRoomsAssignmentList;
                            roomassignmentclass = new RoomAssignment();
                            for (int i = 0; i < resRoomsAssignmentList.Count; i++)
                            {
                                roomassignmentclass = (RoomAssignment)whichdayscheck[i];
                                if (Convert.ToDateTime(roomassignmentclass.dateEffective.ToString()).Date == Convert.ToDateTime(dr["dateEffective"].ToString()).Date)
                                {
                                    if (roomassignmentclass.roomID == dr["roomID"].ToString())
                                        break;
                                    else
                                    {
                                        flag = true;
                                        break;
                                    }
                                }
                            }
                            if (flag)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        throw new Exception(innConstants.NO_ROOMS_ERROR_MESSAGE);
                    }
                    // The folio may still be saved only when every matched night kept its room.
                    CheckToSaveFolioWhenRoomsNotSaved = !flag;
                    if (flag)
                    {
                        throw new Exception(innConstants.NO_ROOMS_ERROR_MESSAGE);
                    }
                    // A booking without automatic room assignment fails outright. Otherwise the
                    // message is recorded, and saveReservation stops inserting further runs.
                    if (this.IsBook && !this.IsAssignRoomsAutomatic)
                    {
                        throw new Exception(innConstants.NO_ROOMS_ERROR_MESSAGE);
                    }
                    else
                    {
                        this.Errmsg = innConstants.NO_ROOMS_ERROR_MESSAGE_WITH_SAVE;
                        // Rolling back to the savepoint restores the room rows deleted earlier and
                        // drops any ranges inserted since then. The reservation row and the open
                        // transaction stay intact.
                        resCommandObj.Transaction.Rollback("ReservationSave");
                    }
                }
                else
                {
                    throw new Exception(innConstants.NO_ROOMS_ERROR_MESSAGE);
                }
            }
        }  
        /// <summary>
        /// Same parameters and failure handling as SaveRoomAssignment, plus the reservation's
        /// previous start date, end date and room class, sent to insert_room_details_GDS.
        /// </summary>
        private void SaveRoomAssignmentForGDSModification(string pdateArrived, string pdateDeparted, int proomclassID, int proomID,
                          string preservationStatus, string puserUpdate, int pReservationID, string pPromocode, string pBlockID, int loggedInSourceID, DateTime resstartdate, DateTime resenddate, int strroomclassId, string roomAssignmentNumber)
        {
            // The 21 parameters of insert_room_details at the same indices, plus three at indices
            // 21 to 23.
            SqlParameter[] prmroomset = new SqlParameter[24];
            prmroomset[0] = new SqlParameter("@adults", SqlDbType.Int);
            // For blackout codeation
            prmroomset[0].Value = Convert.ToInt32(reservDetails[0].ToString());
            prmroomset[1] = new SqlParameter("@persons", SqlDbType.Int);
            // For blackout codeation
            prmroomset[1].Value = (Convert.ToInt32(reservDetails[0].ToString()) +
                Convert.ToInt32(reservDetails[1].ToString() == "" ? "0" : reservDetails[1].ToString()));

            prmroomset[2] = new SqlParameter("@dateArrived", SqlDbType.DateTime);
            prmroomset[2].Value = Convert.ToDateTime(getServerDate(getServerDate(pdateArrived)));

            prmroomset[3] = new SqlParameter("@dateDeparted", SqlDbType.DateTime);
            prmroomset[3].Value = Convert.ToDateTime(getServerDate(getServerDate(pdateDeparted)));

            prmroomset[4] = new SqlParameter("@sourceid", SqlDbType.Int);
            prmroomset[4].Value = loggedInSourceID;
            prmroomset[5] = new SqlParameter("@townID", SqlDbType.Int);
            prmroomset[5].Value = Convert.ToInt32(TownID);
            prmroomset[6] = new SqlParameter("@clientID", SqlDbType.Int);
            prmroomset[6].Value = Convert.ToInt32(this.InnClientID);
            prmroomset[7] = new SqlParameter("@propertyID", SqlDbType.Int);
            prmroomset[7].Value = Convert.ToInt32(PropertyID);
            prmroomset[8] = new SqlParameter("@roomClassID", SqlDbType.Int);
            prmroomset[8].Value = proomclassID;
            prmroomset[9] = new SqlParameter("@roomID", SqlDbType.Int);
            prmroomset[9].Value = proomID;
            prmroomset[10] = new SqlParameter("@enforce", SqlDbType.Bit);
            prmroomset[10].Value = false;
            prmroomset[11] = new SqlParameter("@validRate", SqlDbType.Bit);
            prmroomset[11].Value = false;
            prmroomset[12] = new SqlParameter("@assignRoom", SqlDbType.Int);
            // Reservation Engine - Reservation Quote
            prmroomset[12].Value = (((RoomAssignment)RoomsAssignmentList[0]).RoomSetID == "1" || ((RoomAssignment)RoomsAssignmentList[0]).RoomSetID == "3" ? 1 : 0);
            prmroomset[13] = new SqlParameter("@reservationID", SqlDbType.Int);
            prmroomset[13].Value = Convert.ToInt32(ReservationID);
            prmroomset[14] = new SqlParameter("@StatusID", SqlDbType.Int);
            prmroomset[14].Value = Convert.ToInt32(preservationStatus);
            prmroomset[15] = new SqlParameter("@userUpdate", SqlDbType.Int);
            if (puserUpdate == string.Empty)
                prmroomset[15].Value = DBNull.Value;
            else
                prmroomset[15].Value = Convert.ToInt32(puserUpdate.Trim());
            prmroomset[16] = new SqlParameter("@dateUpdate", SqlDbType.DateTime);
            prmroomset[16].Value = System.DateTime.Now;
            prmroomset[17] = new SqlParameter("@roomAssignmentNumber", SqlDbType.Int);
            // Callers in saveReservation pass a null ratePromocode here, so 1 is sent.
            if (roomAssignmentNumber != null)
                prmroomset[17].Value = Convert.ToInt32(roomAssignmentNumber);
            else
                prmroomset[17].Value = 1;
            prmroomset[18] = new SqlParameter("@isNewReservation", SqlDbType.Bit);
            if (pReservationID == innConstants.defaultReservationID)
                prmroomset[18].Value = true;
            else
                prmroomset[18].Value = false;
            prmroomset[19] = new SqlParameter("@ratePromoCode", SqlDbType.NVarChar);
            if (pPromocode.Equals(string.Empty))
            {
                prmroomset[19].Value = DBNull.Value;
            }
            else
            {
                prmroomset[19].Value = pPromocode;
            }
            prmroomset[20] = new SqlParameter("@blockID", SqlDbType.Int);
            if (pBlockID != string.Empty)
            {
                prmroomset[20].Value = Convert.ToInt32(pBlockID);
            }
            else// -1
            {
                prmroomset[20].Value = innConstants.DefaultIDMinusOne;
            }

            // dtPrevStartDate, dtPrevEndDate and GDSModificationRoomclassID arrive here from
            // saveReservation.
            prmroomset[21] = new SqlParameter("@res_adate", SqlDbType.DateTime);
            prmroomset[21].Value = resstartdate;

            // res_ddate for GDs
            prmroomset[22] = new SqlParameter("@res_ddate", SqlDbType.DateTime);
            prmroomset[22].Value = resenddate;

            prmroomset[23] = new SqlParameter("@res_roomclassid", SqlDbType.Int);
            prmroomset[23].Value = strroomclassId;



            ArrayList whichdayscheck = new ArrayList();
            RoomAssignment roomassignmentclass = new RoomAssignment();
            resCommandObj.CommandText = "insert_room_details_GDS";
            resCommandObj.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(prmroomset, resCommandObj);
            // A 0 or null scalar triggers the same comparison, throw and rollback to
            // "ReservationSave" as in SaveRoomAssignment.
            if (Convert.ToInt32(resCommandObj.ExecuteScalar()) == 0)
            {
                if (pReservationID != innConstants.defaultReservationID)
                {
                    //used to check whether a new room has been added or not which was not available before save
                    bool flag = false;
                    if (dtResRoomsAvailableBeforeSave != null)
                    {
                        if (dtResRoomsAvailableBeforeSave.Rows.Count != resRoomsAssignmentList.Count)
                        {
                            CheckToSaveFolioWhenRoomsNotSaved = false;
                            throw new Exception(innConstants.NO_ROOMS_ERROR_MESSAGE);
                        }
                        foreach (DataRow dr in dtResRoomsAvailableBeforeSave.Rows)
                        {
                            flag = false;
                            whichdayscheck = new ArrayList();
                            whichdayscheck = resRoomsAssignmentList;
                            roomassignmentclass = new RoomAssignment();
                            for (int i = 0; i < resRoomsAssignmentList.Count; i++)
                            {
                                roomassignmentclass = (RoomAssignment)whichdayscheck[i];
                                if (Convert.ToDateTime(roomassignmentclass.dateEffective.ToString()).Date == Convert.ToDateTime(dr["dateEffective"].ToString()).Date)
                                {
                                    if (roomassignmentclass.roomID == dr["roomID"].ToString())
                                        break;
                                    else
                                    {
                                        flag = true;
                                        break;
                                    }
                                }
                            }
                            if (flag)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        throw new Exception(innConstants.NO_ROOMS_ERROR_MESSAGE);
                    }
                    // Set before the throws below, so saveReservation sees the value even when the
                    // reservation is later kept with an error message.
                    CheckToSaveFolioWhenRoomsNotSaved = !flag;
                    if (flag)
                    {
                        throw new Exception(innConstants.NO_ROOMS_ERROR_MESSAGE);
                    }
                    if (this.IsBook && !this.IsAssignRoomsAutomatic)
                    {
                        throw new Exception(innConstants.NO_ROOMS_ERROR_MESSAGE);
                    }
                    else
                    {
                        this.Errmsg = innConstants.NO_ROOMS_ERROR_MESSAGE_WITH_SAVE;
                        // Undoes the room deletion and any inserted ranges since
                        // "ReservationSave", while keeping the reservation row.
                        resCommandObj.Transaction.Rollback("ReservationSave");
                    }
                }
                else
                {
                    throw new Exception(innConstants.NO_ROOMS_ERROR_MESSAGE);
                }
            }
        }    
        #endregion
    }
    #endregion Reservation
}
