/*
 * Saves and loads reservation data: room assignments, excluded dates, folios, rates and room
 * availability. It also copies account profile data onto the reservation. Every stored-procedure
 * call reuses the shared resCommandObj, setting its CommandText, CommandType and parameters before
 * it executes. The wrappers around resQuries first rebind that shared query object to
 * ConnInnUtils. Rate assignment walks RoomsAssignmentList from a given index, writing one entry
 * per night, and returns the inventory rows for those nights. Copying from an account runs billing
 * and mailing before general info, so general info has the last word on billing salutation and
 * names.
 */
using System;
using System.Collections;
using System.Linq;
using LowestRateCalculator;
using Microsoft.ApplicationBlocks.Data;
using System.Data;
using System.Data.SqlClient;

namespace zenraLix.innUtilsV2
{
    public partial class Reservation : innUtilBase
    {
        #region public functions

        /// <summary>
        /// Sends one room-assignment change to Save_AssignRooms_GQ through the shared command,
        /// stamped with the current local time as the update date. The start and end dates arrive
        /// as strings into DateTime parameters, so the provider must parse them when the command
        /// runs. A non-numeric user or block string makes Convert.ToInt32 throw a FormatException
        /// before any database call.
        /// </summary>
        private void SaveRoomAssignment(string pStartDate, string pEndDate, string pUserUpdate, int pReservationID, string pBlockID, int pAssignedRoomID, int pUnAssignedRoomID
                                           , string pRoomNumber, bool pIsNewlyAssigned, bool pIsNewReservation)
        {
            SqlParameter[] sqlParameterArray = new SqlParameter[13];
            sqlParameterArray[0] = new SqlParameter("@iClientID", SqlDbType.Int);
            sqlParameterArray[0].Value = this.InnClientID;
            sqlParameterArray[1] = new SqlParameter("@iPropertyID", SqlDbType.Int);
            sqlParameterArray[1].Value = this.PropertyID;
            sqlParameterArray[2] = new SqlParameter("@dStartdate", SqlDbType.DateTime);
            sqlParameterArray[2].Value = pStartDate;
            sqlParameterArray[3] = new SqlParameter("@dEnddate", SqlDbType.DateTime);
            sqlParameterArray[3].Value = pEndDate;
            sqlParameterArray[4] = new SqlParameter("@userUpdate", SqlDbType.Int);
            // A null or empty user is stored as SQL NULL. Otherwise the trimmed text must be an
            // integer.
            if (string.IsNullOrEmpty(pUserUpdate))
                sqlParameterArray[4].Value = DBNull.Value;
            else
                sqlParameterArray[4].Value = Convert.ToInt32(pUserUpdate.Trim());
            sqlParameterArray[5] = new SqlParameter("@reservationID", SqlDbType.Int);
            sqlParameterArray[5].Value = pReservationID;
            sqlParameterArray[6] = new SqlParameter("@blockID", SqlDbType.Int);
            // A missing block ID is sent as the -1 default instead of NULL, so the procedure can
            // tell "no block" apart from a real block.
            if (string.IsNullOrEmpty(pBlockID))
                sqlParameterArray[6].Value = innConstants.DefaultIDMinusOne;
            else
                sqlParameterArray[6].Value = Convert.ToInt32(pBlockID);
            sqlParameterArray[7] = new SqlParameter("@assignRoomID", SqlDbType.Int);
            sqlParameterArray[7].Value = pAssignedRoomID;
            sqlParameterArray[8] = new SqlParameter("@unassignRoomID", SqlDbType.Int);
            sqlParameterArray[8].Value = pUnAssignedRoomID;
            sqlParameterArray[9] = new SqlParameter("@roomNumber", SqlDbType.NVarChar, 100);
            sqlParameterArray[9].Value = pRoomNumber;
            sqlParameterArray[10] = new SqlParameter("@isNewlyassigned", SqlDbType.Bit);
            sqlParameterArray[10].Value = pIsNewlyAssigned;
            sqlParameterArray[11] = new SqlParameter("@isNewReservation", SqlDbType.Bit);
            sqlParameterArray[11].Value = pIsNewReservation;
            sqlParameterArray[12] = new SqlParameter("@dateUpdate", SqlDbType.DateTime);
            sqlParameterArray[12].Value = DateTime.Now;
            // CommandText and CommandType are set before the parameters are attached, and the
            // command runs only after all three. These fields are overwritten on every use of
            // resCommandObj.
            this.resCommandObj.CommandText = "Save_AssignRooms_GQ";
            this.resCommandObj.CommandType = CommandType.StoredProcedure;
            this.setParametersToSqlCommand(sqlParameterArray, this.resCommandObj);
            // A scalar result of 0, or no rows (ExecuteScalar returns null, which Convert.ToInt32
            // turns into 0), means the rooms were not saved.
            int num = Convert.ToInt32(this.resCommandObj.ExecuteScalar());
            if (num == 0)
                throw new Exception(innConstants.NO_ROOMS_ERROR_MESSAGE);
        }

        /// <summary>
        /// Updates the assignment number for one night (dateEffective) of one room class, within a
        /// block and reservation, through Update_RoomAssignmentNO_GQ. As with SaveRoomAssignment, a
        /// scalar result of 0 or no result raises the no-rooms error. Any other value returns
        /// normally.
        /// </summary>
        private void Update_RoomAssignmentNO(DateTime dateEffective, int roomClassID, int roomAssignmentNumber, int BlockID, int ReservationID)
        {
            SqlParameter[] sqlParameterArray = new SqlParameter[5];
            sqlParameterArray[0] = new SqlParameter("@dateEffective", SqlDbType.DateTime);
            sqlParameterArray[0].Value = dateEffective;
            sqlParameterArray[1] = new SqlParameter("@roomClassID", SqlDbType.Int);
            sqlParameterArray[1].Value = roomClassID;
            sqlParameterArray[2] = new SqlParameter("@roomAssignmentNumber", SqlDbType.Int);
            sqlParameterArray[2].Value = roomAssignmentNumber;
            sqlParameterArray[3] = new SqlParameter("@blockID", SqlDbType.Int);
            sqlParameterArray[3].Value = BlockID;
            sqlParameterArray[4] = new SqlParameter("@reservationID", SqlDbType.Int);
            sqlParameterArray[4].Value = ReservationID;
            this.resCommandObj.CommandText = "Update_RoomAssignmentNO_GQ";
            this.resCommandObj.CommandType = CommandType.StoredProcedure;
            this.setParametersToSqlCommand(sqlParameterArray, this.resCommandObj);
            if (Convert.ToInt32(this.resCommandObj.ExecuteScalar()) != 0)
                return;
            throw new Exception(innConstants.NO_ROOMS_ERROR_MESSAGE);
        }

        /*
         * Extended Stay: Exclude dates from Reservation.
         * This method removes the rooms whose dates are supposed to be excluded from arrRoomAssignment.
        */
        public ArrayList removeRoomsFromResRoomsAssignmentList(ArrayList arrRoomAssignment, string pSelectedExcludeRoomDate)
        {
            // Collects the indexes of matched assignments, for example "1," when the second
            // assignment matches. The string is built but does not affect the returned list.
            string strExcludedRoomIndex = string.Empty;
            ArrayList arrRoomList = new ArrayList();
            // The exclusion string is comma-separated and each piece is parsed with
            // Convert.ToDateTime. An empty string gives one empty piece that cannot be parsed, so
            // the method throws as soon as there is at least one assignment to check.
            string[] dates = pSelectedExcludeRoomDate.Split(',');
            bool roomFound = false;
            // Returns a new list in the original order, holding only the assignments whose
            // effective date matches none of the excluded dates. Only the calendar date is
            // compared, so time parts are ignored. Example: with three assignments and one
            // excluded date equal to the second one's date, the result holds the first and third,
            // and the input list is left unchanged.
            for (int i = 0; i < arrRoomAssignment.Count; i++)
            {
                for (int j = 0; j < dates.Length; j++)
                {
                    RoomAssignment roomAssignment = (RoomAssignment)arrRoomAssignment[i];
                    if (Convert.ToDateTime(dates[j].ToString()).Date == Convert.ToDateTime(roomAssignment.dateEffective).Date)
                    {
                        strExcludedRoomIndex = strExcludedRoomIndex + i + ",";
                        roomFound = true;
                    }
                }
                if (!roomFound)
                {
                    arrRoomList.Add(arrRoomAssignment[i]);
                }
                // The flag is reset for each assignment, so one match only drops the assignment it
                // belongs to.
                roomFound = false;
            }
            return arrRoomList;
        }

        /*
         * Extended Stay: Exclude dates from Reservation.
         * Upadates Excluded Rooms.
        */

        public void excludeRoomsForReservation(int pReservationID, string strSelectedExcludedRoom, int pStatusID, int pUserID)
        {
            SqlParameter[] paramArray = new SqlParameter[4];
            paramArray[0] = new SqlParameter("@reservationID", SqlDbType.Int);
            paramArray[0].Value = pReservationID;
            paramArray[1] = new SqlParameter("@statusID", SqlDbType.Int);
            paramArray[1].Value = pStatusID;
            paramArray[2] = new SqlParameter("@dateEffective", SqlDbType.VarChar);
            paramArray[2].Value = strSelectedExcludedRoom;
            paramArray[3] = new SqlParameter("@userID", SqlDbType.Int);
            paramArray[3].Value = pUserID;
            this.resCommandObj.CommandText = "update_reservation_status";
            this.resCommandObj.CommandType = CommandType.StoredProcedure;
            this.setParametersToSqlCommand(paramArray, this.resCommandObj);
            this.resCommandObj.ExecuteNonQuery();
        }

#endregion

        /// <summary>
        /// Same as the three-argument overload with no room ID.
        /// </summary>
        public void SaveAccountFolio(int pAccountID, FolioClass accntFolio)
        {
            SaveAccountFolio(pAccountID, accntFolio, null);
        }

		/// <summary>
		/// Saves an account folio against this reservation's ID type, passing along AccntFolios,
		/// the shared command and the current user. Afterwards the status is set to open on the
		/// reservation's master folio (resMasterFolio), not on the folio passed in.
		/// </summary>
		public void SaveAccountFolio(int pAccountID, FolioClass accntFolio, string pRoomID)
        {
            accntFolio.SaveFolioDetails(pAccountID, (int) innConstants.AccountOrReservation.Reservation,
                AccntFolios, resCommandObj, userId, pRoomID, null);

			resMasterFolio.FolioStatusID = innConstants.FolioOpenStatusID;
        }

        /// <summary>
        /// Saves the master folio only once the reservation has a real ID. While ReservationID
        /// still holds the -1 default, nothing is written and the folio status stays as it is.
        /// </summary>
        private void SaveFolio()
        {
            if (ReservationID != innConstants.DefaultIDMinusOne)
            {
                resMasterFolio.SaveFolioDetails(ReservationID,
                    (int) innConstants.AccountOrReservation.Reservation,
                    AccntFolios, resCommandObj, userId, null, null);

				resMasterFolio.FolioStatusID = innConstants.FolioOpenStatusID;
            }
        }

        /// <summary>
        /// Advanced-group variant: saves the master folio without the account folio collection
        /// (null is passed), then transfers folio data between the unassigned and assigned rooms of
        /// the block. Both steps use the same command. The save comes first so the transfer works
        /// on a stored folio. The guest profile's tax-exempt flag is forwarded to the transfer.
        /// With the -1 default reservation ID, neither step runs.
        /// </summary>
        private void SaveFolioForAdvancedGroups(int pBlockID, int pAssignedRoomID, int pUnAssignedRoomID)
        {

            if (ReservationID != innConstants.DefaultIDMinusOne)
            {
                resMasterFolio.SaveFolioDetails(ReservationID,
                    (int)innConstants.AccountOrReservation.Reservation,
                    null, resCommandObj, userId, null, null);
                resMasterFolio.TransferFolioForAdvancedGroups(InnClientID, PropertyID, pBlockID, pAssignedRoomID, pUnAssignedRoomID, ReservationID, StartDate, endDate, userId, GuestProfile.IsTaxExempt, resCommandObj);

				resMasterFolio.FolioStatusID = innConstants.FolioOpenStatusID;
			}

		}


        public int getConfirmationNo(int resID)
        {
            // Convert.ToInt32 turns the query result into an integer. A non-numeric result throws.
            return Convert.ToInt32(resQuries.getConfirmationNo(resID));   
        }

		public bool checkSyndicateRooms(DateTime dateStart, DateTime dateEnd, int pRoomID)
		{
            // resQuries is a shared field, so its connection is rebound to the current
            // ConnInnUtils before each delegated call, here and in the wrappers below.
            resQuries.ConnInnUtils = ConnInnUtils;
            return resQuries.checkSyndicateRooms(dateStart, dateEnd, pRoomID);
		}

		public DataSet getPropertyDetails(int pPropertyID)
		{
            resQuries.ConnInnUtils = ConnInnUtils;
			return resQuries.getPropertyDetails(pPropertyID);
		}

		public void changeReservationStatusValue(int pReservationID, int pStatusValue, int userID)
		{
            resQuries.ConnInnUtils = ConnInnUtils;
			resQuries.changeReservationStatusValue(pReservationID, pStatusValue, userID);
		}

        public void changeReservationStatusAndCreditLimit(int pReservationID, int pStatusValue, int userID, double creditLimit)
        {
            resQuries.ConnInnUtils = ConnInnUtils;
            resQuries.changeReservationStatusAndCreditLimitValue(pReservationID, pStatusValue, userID, creditLimit);
        }

        /// <summary>
        /// Copies every mailing phone, fax, address, country, territory, salutation, contact-name
        /// and email value from the guest profile. Existing reservation values are overwritten even
        /// when the profile's value is empty.
        /// </summary>
        public void copyAccountMailingToReservation()
        {
            this.Mailing_altPhonecountryCode = this.GuestProfile.Mailing_altPhonecountryCode;
            this.Mailing_altPhoneExtention = this.GuestProfile.Mailing_altPhoneExtention;
            this.Mailing_altPhoneNumber = this.GuestProfile.Mailing_altPhoneNumber;
            this.Mailing_faxCountryCode = this.GuestProfile.Mailing_faxCountryCode;
            this.Mailing_faxNumber = this.GuestProfile.Mailing_faxNumber;
            this.Mailing_faxExtention = this.GuestProfile.Mailing_faxExtention;
            this.Mailing_phoneCountryCode = this.GuestProfile.Mailing_phoneCountryCode;
            this.Mailing_phoneExtention = this.GuestProfile.Mailing_phoneExtention;
            this.Mailing_phoneNumber = this.GuestProfile.Mailing_phoneNumber;
            this.MailingAddress1 = this.GuestProfile.MailingAddress1;
            this.MailingAddress2 = this.GuestProfile.MailingAddress2;
            this.MailingAddress3 = this.GuestProfile.MailingAddress3;
            this.MailingCity = this.GuestProfile.MailingCity;
            this.MailingPostalCode = this.GuestProfile.MailingPostalCode;
            this.MailingCountryID = this.GuestProfile.MailingCountryID;
            this.MailingTerritoryId = this.GuestProfile.MailingTerritoryId;
            this.MailingSalutation = this.GuestProfile.MailingSalutation;
			this.ContactFirstName = this.GuestProfile.ContactFirstName;
            this.ContactLastName = this.GuestProfile.ContactLastName;
            this.MailingEmail = this.GuestProfile.MailingEmail;
        }

        /// <summary>
        /// Copies billing contact, phone, fax and address values from the guest profile. Payment
        /// details (billing type, type name, account number, card expiry) are copied only when the
        /// profile's payment type is not the no-auto-charge type; otherwise the reservation keeps
        /// its current payment details.
        /// </summary>
        public void copyAccountBillingToReservation()
        {
            this.Billing_altPhonecountryCode = this.GuestProfile.Billing_altPhonecountryCode;
            this.Billing_altPhoneExtention = this.GuestProfile.Billing_altPhoneExtention;
            this.Billing_altPhoneNumber = this.GuestProfile.Billing_altPhoneNumber;
            this.Billing_faxCountryCode = this.GuestProfile.Billing_faxCountryCode;
            this.Billing_faxExtention = this.GuestProfile.Billing_faxExtention;
            this.Billing_faxNumber = this.GuestProfile.Billing_faxNumber;
            this.BillingSalutation = this.GuestProfile.BillingSalutation;
            this.Billing_FirstName = this.GuestProfile.Billing_ContactFirstName;
            this.Billing_LastName = this.GuestProfile.Billing_ContactLastName;
            this.Billing_phoneCountryCode = this.GuestProfile.Billing_phoneCountryCode;
            this.Billing_phoneExtention = this.GuestProfile.Billing_phoneExtention;
            this.Billing_phoneNumber = this.GuestProfile.Billing_phoneNumber;
            this.BillingAddress1 = this.GuestProfile.BillingAddress1;
            this.BillingAddress2 = this.GuestProfile.BillingAddress2;
            this.BillingAddress3 = this.GuestProfile.BillingAddress3;
            this.BillingCity = this.GuestProfile.BillingCity;
            this.BillingPostalCode = this.GuestProfile.BillingPostalCode;
            this.BillingCountryID = this.GuestProfile.BillingCountryID;
            this.BillingTerritoryId = this.GuestProfile.BillingTerritoryId;
            this.BillingEmail = this.GuestProfile.BillingEmail;
            if (this.GuestProfile.AccountPaymentTypeID != innConstants.RESERVATION_NO_AUTO_CHARGE_PAYMENT_TYPE_ID) {
                // ToString on the profile's billing type name throws if that value is null.
                this.BillingTypeID = this.GuestProfile.BillingTypeID.ToString();
                this.BillingTypeName = this.GuestProfile.BillTypeName.ToString();
                this.BillingAccountNumber = this.GuestProfile.BillingAccountNumber;
                this.BillingCreditCardExpDate = this.GuestProfile.BillingCreditCardExpDate;
            }
        }

        /// <summary>
        /// Decides which profile sections reach the reservation. An individual account also fills
        /// the guest salutation and names. A group account whose first room assignment belongs to a
        /// block copies mailing and billing only when the profile's matching copy flags are set.
        /// Every other case copies both sections unconditionally. General info is always copied
        /// last.
        /// </summary>
        public void copyAccountToReservation()
        {
            if (GuestProfile.AccountType == innConstants.AccountTypeInd.ToString()) {
                GuestSalutation = GuestProfile.Salutation;
                GuestFirstName = GuestProfile.AccountFirstName;
                GuestLastName = GuestProfile.AccountLastName;
            }
			// Only the first assignment's BlockID is checked. A non-null but empty
			// RoomsAssignmentList makes the [0] index throw before any copying.
			if (GuestProfile.AccountType == innConstants.AccountTypeGrp.ToString() && RoomsAssignmentList != null && ((RoomAssignment)RoomsAssignmentList[0]).BlockID!=innConstants.DefaultIDMinusOneString)
			{
				if (GuestProfile.IsCopyMailingToReservation)
				{
					copyAccountMailingToReservation();
				}

				if (GuestProfile.IsCopyBillingToReservation)
				{
					copyAccountBillingToReservation();
				}
			}
			else
			{
				copyAccountBillingToReservation();
                copyAccountMailingToReservation();
			}
            copyGeneralInfoToreservation();
        }

        public void copyGeneralInfoToreservation()
        {
            // When billing was not meant to be copied, the billing salutation and contact names
            // are still taken from the profile. Because this runs after the billing copy, these
            // three fields always end up equal to the profile's values.
            if (!GuestProfile.IsCopyBillingToReservation)
            {
                this.BillingSalutation = this.GuestProfile.BillingSalutation;
                this.Billing_FirstName = this.GuestProfile.Billing_ContactFirstName;
                this.Billing_LastName = this.GuestProfile.Billing_ContactLastName;
            }
            this.SpecialInstructions = this.GuestProfile.SpecialInstructions;
            this.IsUseMailInfoChecked = this.GuestProfile.IsUseMailInfoChecked;
            // The account ID goes to exactly one link field, chosen by account type: individual,
            // travel agent, house account, or otherwise company. Corporate, government, group and
            // any other type therefore all land in CompanyID.
            if (this.GuestProfile.AccountType == innConstants.AccountTypeInd.ToString())
            {
                this.FrequentGuestID = this.GuestProfile.AccountID;
            }
            else if (this.GuestProfile.AccountType == innConstants.AccountTypeTA.ToString())
            {
                this.TravelAgentID = this.GuestProfile.AccountID;
            }
            else if (this.GuestProfile.AccountType == innConstants.AccountTypeHouseAccount.ToString())
            {
                this.HouseAccountID = this.GuestProfile.AccountID;
            }
            else
            {
                this.CompanyID = this.GuestProfile.AccountID;
            }
            this.IsTaxExempt = this.GuestProfile.IsTaxExempt;
            this.TaxExemptID = this.GuestProfile.TaxExemptID;
            this.BillingNotes = this.GuestProfile.BillingNotes;
            this.CCLast4digits = this.GuestProfile.CCLast4digits;
            // The reservation's client ID is replaced by the account's client ID. Later
            // stored-procedure calls that send InnClientID then use the account's value.
            this.InnClientID = this.GuestProfile.AccClientID;
            // The company name is copied only for corporate, government and group accounts, and
            // the agent name only for travel agents. Other types leave these names as they were.
            if (this.GuestProfile.AccountType == innConstants.AccountTypeCor.ToString() || this.GuestProfile.AccountType == innConstants.AccountTypeGov.ToString()
                || this.GuestProfile.AccountType == innConstants.AccountTypeGrp.ToString())
            {
                this.CompanyName = this.GuestProfile.AccountName;
            }
            if (this.GuestProfile.AccountType == innConstants.AccountTypeTA.ToString())
            {
                this.TravelAgentName = this.GuestProfile.AccountName;
            }
            MarketSegmentValue = GuestProfile.MarketSegmentValue;
            ReferralsValue = Convert.ToInt32(GuestProfile.ReferralValue);

            MarketSegmentName = GuestProfile.MarketSegmentName;
            ReferralName = Convert.ToString(GuestProfile.ReferralName);
        }

        /// <summary>
        /// Clones the account's open general and reminder notes onto this reservation. Each clone
        /// is re-pointed to ReservationID and marked New so it is saved as a new note. Other types
        /// or statuses are skipped. Existing reservation notes are not compared, so calling this
        /// twice appends a second set of clones. Nothing happens when there is no guest profile.
        /// </summary>
        public void copyAccountNotesToReservationNotes()
        {
            if (GuestProfile != null)
            {
                if (CurrentNotes.NotesItems == null)
                {
                    CurrentNotes.NotesItems = new ArrayList();
                }                    
                NotesItem notesItem=null;
                foreach (NotesItem accNotesItem in GuestProfile.CurrentNotes.NotesItems)
                {
                    if (accNotesItem.NoteStatusID == (int) innConstants.NoteStatusEnum.Open)
                    {
                        if ((accNotesItem.NoteTypeID == (int) innConstants.NoteTypeEnum.General) || (accNotesItem.NoteTypeID == (int) innConstants.NoteTypeEnum.Reminder))
                        {
                            notesItem = (NotesItem)accNotesItem.Clone();
                            notesItem.ReferenceID = ReservationID;
                            notesItem.ReferenceTypeID = (int) innConstants.NoteReferenceTypeEnum.Reservation;
                            notesItem.DirtyFlag = (int) innConstants.DirtyFlagEnum.New;
                            CurrentNotes.NotesItems.Add(notesItem);
                        }
                    }
                }
            }
        }

        public void copyChargeRoutingToReservation()
        {
            //copy charge routing
            FolioClass accFolio;
            // For a block booking, the charge routing comes from the account's sub-folio keyed by
            // the first assignment's block ID; otherwise it comes from the account's master folio.
            // Only the routing option is copied, not the folio items.
            if (RoomsAssignmentList != null && ((RoomAssignment)RoomsAssignmentList[0]).BlockID!=innConstants.DefaultIDMinusOneString)
            {
                accFolio =
                    GuestProfile.AccMasterFolio.SubFolios.getFolioObject(
                        Convert.ToInt32(((RoomAssignment) RoomsAssignmentList[0]).BlockID));
            }
            else
            {
               accFolio = GuestProfile.AccMasterFolio;
            }
            ResMasterFolio.ChargeRoutingOption = accFolio.ChargeRoutingOption;
        }

        //LA-3241
        //Find the Fee Adjustment amount 
        //and update this amount is guest folio.
        public void ProcessExpediaFeeAdjustmentsToGuestFolio(FolioClass AccountFolio)
        {
            if (AccountFolio == null) {
                return;
            }
            TaxCalculation taxCalc = new TaxCalculation(this.ConnInnUtils);
            DataSet ds = taxCalc.getLedgerAccountIdByName(this.PropertyID, innConstants.GetEnumDescription(innConstants.LedgerAccountName.FeeAdjustment));
            int ledgerAccountId = Convert.ToInt32(ds.Tables[0].Rows[0]["ledgeraccountId"]);


            FolioItem folioItem = AccountFolio.FolioItems.Where(x => x.ledgeraccountID == ledgerAccountId).FirstOrDefault();

            if (folioItem != null && folioItem.amount < 0) {
                ResMasterFolio.AddExpediaFeeAdjustmentFolioItem(folioItem.dateEffective, folioItem.roomID, folioItem.roomNumber, ledgerAccountId, Math.Abs(folioItem.amount));
            }
        }

        /// <summary>
        /// Resets the status of the reservation master folio and then of each account folio. Each
        /// folio is looked up again by its hashtable key, which must be an int for the cast to
        /// succeed.
        /// </summary>
        public void resetFolioStatus()
        {
			ResMasterFolio.resetFolioStatus();
			if (AccntFolios != null && AccntFolios.HtFolioObjects.Count>0)
			{
				foreach (DictionaryEntry objEntry in AccntFolios.HtFolioObjects)
				{
					AccntFolios.getFolioObject((int) objEntry.Key).resetFolioStatus();
				}
            }
        }

        public DataSet getReservationInformation(int resID)
        {
            // Replaces the shared resQuries with a new instance on the current connection, so
            // later wrappers that use resQuries work on this instance.
            resQuries = new ReservationQueries(ConnInnUtils);
            return resQuries.getReservationInformation(resID);
        }

        /// <summary>
        /// Fills rate details into consecutive room assignments, one per night, starting at
        /// rmAssignCountStart, and returns inventory rows for the stay. ResDetails[0] holds the
        /// adult count and ResDetails[1] the child count, with an empty child value read as 0. The
        /// number of nights is the whole-day difference between the end and start dates; for
        /// example, a start and end three days apart gives three nights. For a standard stay, when
        /// no rate plan produces a usable rate, the method writes nothing to the assignments and
        /// returns null. Long stays skip the nightly assignment and only return monthly inventory
        /// rates.
        /// </summary>
        public DataSet assignRatesDetailsToRoomAssigmments(int pRoomClassID, int pSourceID, DataTable dtChargeType, int rmAssignCountStart,
                                                           Boolean pIsSplit, int pRatePlanID, string pPromocode,
                                                           DateTime dtStart, DateTime dtEnd)
        {
            DataSet dsData = null;
            ArrayList arrAdultsRatesLevels = new ArrayList();
			ArrayList globalArrAdultsRatesLevels = new ArrayList();
            TaxCalculation taxCalc = new TaxCalculation(ConnInnUtils);
            fQueries = new FolioQueries(ConnInnUtils);
            Utils utils = new Utils(ConnInnUtils);
            
            int adults = Convert.ToInt32(ResDetails[0].ToString());

			int children = (Convert.ToString(ResDetails[1].ToString()).Equals(string.Empty)) ? 0 : Convert.ToInt32(ResDetails[1].ToString());
            int LoopCount = (dtEnd - dtStart).Days;

            if (!IsLongRes)
            {
                // Each row of dtChargeType names one rate plan. The rate engine picks that plan's
                // best combined rate for the stay, using the PromoCode property rather than the
                // pPromocode argument.
                for (int index = 0; index < dtChargeType.Rows.Count; index++)
                {
                    ArrayList arrayRatesLevels = null;

                    RateEngine re = new RateEngine(dtStart, dtEnd, adults, children, pRoomClassID, pSourceID, Convert.ToInt32(dtChargeType.Rows[index]["ratePlanID"]), PromoCode, PropertyID.ToString(), SessionData.ClientID.ToString(), ConnInnUtils);
                    CombinedRate thisRate = re.BestRate;
                    if (!thisRate.IsNull)
                    {
                        arrayRatesLevels = getDailyRates(thisRate, adults, children, pRoomClassID, pSourceID, PromoCode, PropertyID.ToString(), SessionData.ClientID.ToString(), ConnInnUtils);
                        arrAdultsRatesLevels = arrayRatesLevels;
                        // A plan whose daily list does not cover exactly one entry per night stops
                        // the loop. Plans already collected are still used, and later rows are
                        // never tried.
                        if (arrAdultsRatesLevels.Count != LoopCount)
                        {
                            arrAdultsRatesLevels = new ArrayList();
                            break;
                        }

                        globalArrAdultsRatesLevels.Add(arrAdultsRatesLevels);

                    }
                }

                if (globalArrAdultsRatesLevels.Count > 0)
                {
                    ArrayList arrAdultsChildrensRatesLevel = (ArrayList)globalArrAdultsRatesLevels[0];

                    // With more than one plan, the nightly lists are folded pairwise through
                    // getBestRates, starting from the first plan, so the result is one combined
                    // list.
                    if (globalArrAdultsRatesLevels.Count > 1)
                    {
                        for (int x = 1; x < globalArrAdultsRatesLevels.Count; x++)
                        {
                            arrAdultsChildrensRatesLevel = utils.getBestRates(arrAdultsChildrensRatesLevel,
                                                                  (ArrayList)globalArrAdultsRatesLevels[x], adults,
                                                                  children, ConnInnUtils);
                        }
                    }

                    arrAdultsRatesLevels = arrAdultsChildrensRatesLevel;

                    DataSet dsDetails = null;

                    Hashtable htTemp = new Hashtable();
                    // The assignments written run from rmAssignCountStart to rmAssignCountStart +
                    // nights - 1, so RoomsAssignmentList must already hold that many entries in
                    // night order.
                    for (int n = 0; n < LoopCount; n++)
                    {
                        int currentitem = 0;
                        int previosuitem = 0;
                        currentitem = Convert.ToInt32(((System.Web.UI.WebControls.ListItem)arrAdultsRatesLevels[n]).Value.ToString());
                        if (n != 0)
                            previosuitem = Convert.ToInt32(((System.Web.UI.WebControls.ListItem)arrAdultsRatesLevels[n - 1]).Value.ToString());


                        /*
                         * If n=0 then value of n=currentitem and previousitem possible to be equal. To rectify 
                         * this error need to use n==0 condition also while making database hit to get dsDetail.
                         * Same applies for the case where two consecutive values are equal.
                         */

                        if (n == 0 || currentitem != previosuitem)
                        {
                            if (htTemp.ContainsKey(((System.Web.UI.WebControls.ListItem)arrAdultsRatesLevels[n]).Value.ToString()))
                                dsDetails = (DataSet)htTemp[((System.Web.UI.WebControls.ListItem)arrAdultsRatesLevels[n]).Value.ToString()];
                            else
                            {
                                dsDetails = fQueries.getRateDetails(((System.Web.UI.WebControls.ListItem)arrAdultsRatesLevels[n]).Value);
                                htTemp.Add(((System.Web.UI.WebControls.ListItem)arrAdultsRatesLevels[n]).Value.ToString(), dsDetails);
                            }
                        }
                        ((RoomAssignment)RoomsAssignmentList[rmAssignCountStart]).rateID = ((System.Web.UI.WebControls.ListItem)arrAdultsRatesLevels[n]).Value;

                        // An inventory rate with no override takes its display name and plan from
                        // the rate details. Any other rate is labelled "Rate Override" and given
                        // the reservation's RatePlanID.
                        if ((Convert.ToInt32(((System.Web.UI.WebControls.ListItem)arrAdultsRatesLevels[n]).Attributes["invRate"]) == innConstants.DEFAULTIDONE &&
                        Convert.ToInt32(((System.Web.UI.WebControls.ListItem)arrAdultsRatesLevels[n]).Attributes["RateOverrideIdV1"])==0))
                        {
                            ((RoomAssignment)RoomsAssignmentList[rmAssignCountStart]).rateName = dsDetails.Tables[0].Rows[0]["rateDisplayName"].ToString();
                            ((RoomAssignment)RoomsAssignmentList[rmAssignCountStart]).ratePlanID = dsDetails.Tables[0].Rows[0]["ratePlanID"].ToString();
                        }
                        else
                        {
                            ((RoomAssignment)RoomsAssignmentList[rmAssignCountStart]).rateName = "Rate Override";
                            ((RoomAssignment)RoomsAssignmentList[rmAssignCountStart]).ratePlanID = RatePlanID;
                        }

                        ((RoomAssignment)RoomsAssignmentList[rmAssignCountStart]).rateValue = string.Format("{0:F2}", Convert.ToDouble(((System.Web.UI.WebControls.ListItem)arrAdultsRatesLevels[n]).Text));

                        ((RoomAssignment)RoomsAssignmentList[rmAssignCountStart]).DerivedRateID = Convert.ToInt32(((System.Web.UI.WebControls.ListItem)arrAdultsRatesLevels[n]).Attributes["derivedrateID"]);
                        ((RoomAssignment)RoomsAssignmentList[rmAssignCountStart]).InvRate = Convert.ToInt32(((System.Web.UI.WebControls.ListItem)arrAdultsRatesLevels[n]).Attributes["invRate"]);
                        ((RoomAssignment)RoomsAssignmentList[rmAssignCountStart]).RateOverrideIdV1 = Convert.ToInt32(((System.Web.UI.WebControls.ListItem)arrAdultsRatesLevels[n]).Attributes["RateOverrideIdV1"]);
                        rmAssignCountStart++;

                    }
                    dsDetails = null;
                    htTemp = null;

                    //get Inventory and derived Inventory available count
                    fQueries = new FolioQueries(ConnInnUtils);
                    // Regular and derived inventory rates are fetched with the same filters. When
                    // both return tables, the derived rows are merged into the first regular
                    // table. When only the derived query returns tables, its data set is used
                    // instead.
                    dsData = fQueries.getInventoryRates(adults, adults + children, dtStart, dtEnd, pSourceID,
                                                              innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne,
                                                              Convert.ToInt32(
                                                                  ((RoomAssignment) RoomsAssignmentList[0]).propertyID.
                                                                      ToString()), innConstants.DefaultIDMinusOne,
                                                              innConstants.DefaultIDMinusOne, null,
                                                              Convert.ToInt32(pRatePlanID), pPromocode);

                    DataSet dsInvDerivedDetails = fQueries.getDerivedInventoryRates(adults, adults + children, dtStart, dtEnd, pSourceID, innConstants.DefaultIDMinusOne,
                                                   innConstants.DefaultIDMinusOne, Convert.ToInt32(((RoomAssignment)RoomsAssignmentList[0]).propertyID.ToString()),
                                                   innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne, null, Convert.ToInt32(pRatePlanID), pPromocode);
                    if (dsData.Tables.Count > 0 && dsInvDerivedDetails.Tables.Count > 0)
                    {
                        dsData.Tables[0].Merge(dsInvDerivedDetails.Tables[0]);
                    }
                    else if (dsData.Tables.Count == 0 && dsInvDerivedDetails.Tables.Count != 0)
                    {
                        dsData = dsInvDerivedDetails;

                    }
                    // If the rates were found but the inventory data set is empty, a single row
                    // with rateid -1 is added, so callers receive a row instead of an empty table.
                    if (Utils.IsEmptyDataSet(dsData) && globalArrAdultsRatesLevels.Count > 0)
                    {
                        DataRow drow = dsData.Tables[0].NewRow();
                        drow["rateid"] = -1;
                        dsData.Tables[0].Rows.Add(drow);
                    }
                }
            }
            else
            {
                //case scenario monthly stay
                dsData = fQueries.getMonthlyInventoryRates(adults, adults + children, dtStart, dtEnd, pSourceID,
                                                          innConstants.DefaultIDMinusOne, SessionData.ClientID,
                                                          Convert.ToInt32(
                                                              ((RoomAssignment)RoomsAssignmentList[0]).propertyID.
                                                                  ToString()), pRoomClassID, innConstants.DefaultIDMinusOne, null,
                                                          Convert.ToInt32(pRatePlanID), pPromocode);
            }

            return dsData;

        }

        /// <summary>
        /// Expands a combined best rate into one list item per date: Value holds the rate ID, Text
        /// the nightly amount. The rate's derived-rate, inventory and override IDs are added as
        /// attributes. Example: a period with three dates and rate ID 12 adds three items, each
        /// with Value "12". The result follows the order of the inventory rates and of their dates.
        /// </summary>
        private ArrayList getDailyRates(CombinedRate bestRate, int adults, int children, int pRoomClassID, int pSourceID, string promoCode, string propertyID, string clientID, SqlConnection connInn)
        {
            ArrayList arrLists = new ArrayList();

            for (int i = 0; i < bestRate.InventoryRates.Length; i++)
            {
                InventoryRate iRate = bestRate.InventoryRates[i];
                int dateCounter = 0;
                while (dateCounter < iRate.RatePeriod.Dates.Length)
                {
                    System.Web.UI.WebControls.ListItem _ListItem = new System.Web.UI.WebControls.ListItem();
                    _ListItem.Value = iRate.RateId.ToString();
					// For a derived rate without an override, the revised derived amount is looked
					// up for the whole period, using the day after ToDate as the end. Because the
					// lookup depends only on the period, every date in that period gets the same
					// amount. An empty or negative result falls back to the stored amount.
					if (iRate.DerivedRateId > 0 && iRate.RateOverrideIdV1 == 0)
					{
						ReservationQueries resQueries = new ReservationQueries();
                        string nightDerivedRateValue = resQueries.GetRevisedDerivedRate(clientID, propertyID, pRoomClassID, pSourceID, iRate.RatePeriod.FromDate, iRate.RatePeriod.ToDate.AddDays(1), adults, children, promoCode, iRate.DerivedRateId, connInn);
						if (nightDerivedRateValue != string.Empty && Convert.ToDouble(nightDerivedRateValue)>=0)
						{
							_ListItem.Text = nightDerivedRateValue;
						}
						else
						{
							_ListItem.Text = iRate.Amount.ToString();
						}
					}
					else
						_ListItem.Text = iRate.Amount.ToString();

                    _ListItem.Attributes.Add("derivedRateID", iRate.DerivedRateId.ToString());
                    _ListItem.Attributes.Add("invRate", iRate.InvRate.ToString());
					_ListItem.Attributes.Add("RateOverrideIdV1", iRate.RateOverrideIdV1.ToString());

                    arrLists.Add(_ListItem);
                    dateCounter++;
                }
            }
            return arrLists;
        }

        /// <summary>
        /// Returns available rooms for the reservation's request. Split stays are checked day by
        /// day; otherwise only rooms free for the whole range are returned. In both branches the
        /// room class comes from ResDetails[7] when it is set, and from ResDetails[3] otherwise.
        /// Only the whole-range branch passes ResDetails[4]; the per-day query gets the -1 default
        /// in that position.
        /// </summary>
        public DataTable getAvalibleRoomsForTheReservation(int pSourceID, SqlCommand innCommand)
        {
            DataTable dt = null;
            ReservationQueries reservationQueries = new ReservationQueries(ConnInnUtils);

            if (IsRoomsSplit)
            {
                // The pSourceID argument is passed here, as in the whole-range branch.
                dt = getRoomAvaliableforeachDay(ResDetails, pSourceID, innCommand);
            }
            else
            {
                string selectedRoomTypeClasID = string.Empty;
                if (!ResDetails[7].ToString().Equals(string.Empty) && !ResDetails[7].ToString().Equals(""))
                    selectedRoomTypeClasID = ResDetails[7].ToString();
                else
                    selectedRoomTypeClasID = ResDetails[3].ToString();

                SqlParameter[] sqlParameterArray = ReservationQueries.getConcurrencyParameters(ResDetails[0].ToString(), ResDetails[1].ToString(),
                                   ResDetails[2].ToString(),
                                   selectedRoomTypeClasID, pSourceID.ToString(), innConstants.DefaultIDMinusOneString, InnClientID.ToString(), ResDetails[4].ToString(),
								   innConstants.DefaultIDMinusOneString, innConstants.DefaultIDMinusOneString, false.ToString(), false.ToString(), IsBookByRoom, this.ReservationID.ToString(), innConstants.DefaultIDMinusOneString,
                                   innConstants.DefaultIDMinusOneString, string.Empty);
                dt = reservationQueries.GetCommonlyAvailableRoomsForThatDateRange(sqlParameterArray, ReservationID, innCommand);
            }
            return dt;
        }

        /// <summary>
        /// Builds the same concurrency parameters as the whole-range check, but uses the -1 default
        /// where ResDetails[4] would go, then asks for rooms available on each day of the stay. The
        /// query runs on the caller's command with this reservation's ID.
        /// </summary>
        private DataTable getRoomAvaliableforeachDay(ArrayList pReservDetails, int pSourceID, SqlCommand InnCenterCommand)
        {
            ReservationQueries reservationQuries = new ReservationQueries(ConnInnUtils);

            string selectedRoomTypeClasID = string.Empty;
            if (!pReservDetails[7].ToString().Equals(string.Empty) && !pReservDetails[7].ToString().Equals(""))
                selectedRoomTypeClasID = pReservDetails[7].ToString();
            else
                selectedRoomTypeClasID = pReservDetails[3].ToString();

            SqlParameter[] sqlParameterArray = ReservationQueries.getConcurrencyParameters(pReservDetails[0].ToString(), pReservDetails[1].ToString(),
                                   pReservDetails[2].ToString(),
                                  selectedRoomTypeClasID, pSourceID.ToString(), innConstants.DefaultIDMinusOneString, InnClientID.ToString(), innConstants.DefaultIDMinusOneString,
								  innConstants.DefaultIDMinusOneString,innConstants.DefaultIDMinusOneString, false.ToString(), false.ToString(), IsBookByRoom, this.ReservationID.ToString(), innConstants.DefaultIDMinusOneString,
                                   innConstants.DefaultIDMinusOneString, string.Empty);
            return reservationQuries.GetAvaliableRoomsForEachDay(sqlParameterArray, ReservationID, InnCenterCommand);
        }
    }
}
