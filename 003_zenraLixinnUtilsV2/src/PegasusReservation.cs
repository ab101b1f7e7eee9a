/*
 * Converts a Pegasus reservation entity into this inn reservation object and, for new bookings,
 * saves it inside the transaction held by crsBaseObj. SetReservationData routes by the entity's
 * status. It maps guest mailing data, copies it to billing, and resolves property, source, rate
 * plan, status and payment IDs through ReservationQueries. It then fills the stay details and
 * either picks a room and posts nightly charges, compares a modification with the stored booking
 * and reposts, or voids folio items for a cancellation according to the property options. The
 * steps share state through the inherited Reservation members and the two change flags, so their
 * order matters: SetPegasusCrossRefData must run before any room or rate lookup because it sets
 * PropertyID, SourceID and InnClientID.
 */
namespace zenraLix.innUtilsV2
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.SessionState;
    using Microsoft.ApplicationBlocks.Data;
    using System.Linq;

    public class PegasusReservation : Reservation, IGDS
    {
        /// <summary>
        /// Replaced in SetPegasusCrossRefData by the looked-up CRS type ID, then passed to every
        /// cross-reference query there and to SetPaymentDetails.
        /// </summary>
        private int intCrsType = innConstants.defaultReservationID;
        private string connDBString = string.Empty;
        /// <summary>
        /// Recreated over ConnInnUtils on each SetPegasusCrossRefData call and not assigned before
        /// that call.
        /// </summary>
        private ReservationQueries resCrsQuries;
        public innCrsBase crsBaseObj;
        /// <summary>
        /// Set only through the out parameters of checkReservationUpdateTypeStatus in the M branch.
        /// Both flags live on the instance, so a later N or D call on the same object still sees
        /// the values left by an earlier M call. On a fresh object they start false, and a true
        /// amount flag makes SetRoomNoDataTotheReservation skip the room search.
        /// </summary>
        private bool ChangedReservationDetails;
        private bool ChangedReservationAmountDetails;

        /// <summary>
        /// Leaves crsBaseObj null, so it must be assigned before CreateNewReservation is called.
        /// </summary>
        public PegasusReservation()
            : base()
        {

        }

        public string ConnDBString
        {
            get { return connDBString; }
            set { connDBString = value; }
        }

        /// <summary>
        /// Stores the connection string and the CRS helper whose command and transaction methods
        /// CreateNewReservation uses.
        /// </summary>
        public PegasusReservation(int pEntityID, string pConString, innCrsBase pCrsBaseObj)
            : base(pEntityID)
        {
            ConnDBString = pConString;
            crsBaseObj = pCrsBaseObj;
        }

        /// <summary>
        /// Passes the reservation, source and town IDs and an open connection to the base
        /// constructor; the folio flag comes from the caller while the other three flags are fixed
        /// to false.
        /// </summary>
        public PegasusReservation(int pEntityID, int pReservationID, int pSourceID, int pTownID, bool pAutoGenerateFolio, SqlConnection objConnection, string pConString, innCrsBase pCrsBaseObj)
            : base(pEntityID, pReservationID, pSourceID, pTownID, false, pAutoGenerateFolio, false, false, objConnection)
        {
            ConnDBString = pConString;
            crsBaseObj = pCrsBaseObj;
        }

        /* creation of reservation*/
        public int CreateNewReservation(GDSBase gDSEntityObj)
        {
            // Mapping runs before the transaction starts, so a missing cross-reference or an
            // unavailable room throws here with nothing to roll back. Inside the transaction the
            // guest account is saved first, so its AccountID can become FrequentGuestID before the
            // reservation is written. Any failure rolls the transaction back and rethrows. The
            // guest account is rebuilt only by the N and D branches of SetReservationData.
            SetReservationData((PegasusEntity)gDSEntityObj);

            try
            {
                crsBaseObj.StartInnTran();
                GuestProfile.saveAccount(crsBaseObj.InnCenterCommand);
                this.FrequentGuestID = GuestProfile.AccountID;

                // Uses the room classes, per-night room assignments and split flag set during
                // mapping, together with the fixed user ID and this reservation's SourceID.
                saveReservation(crsBaseObj.InnCenterCommand, this.DtListRoomClasses, this.RoomsAssignmentList, 
                    null, this.IsRoomsSplit, innConstants.USERID, string.Empty, this.SourceID, false);

                crsBaseObj.EndInnTran();
            }

            catch (Exception ex)
            {
                crsBaseObj.rollBackInnTrans();
                throw ex;
            }

            // Reached only after EndInnTran succeeds; on failure the exception propagates instead
            // of a confirmation number.
            return this.ConfirmationNo;
        }

        /*Set reservation data */
        public void SetReservationData(PegasusEntity pegasusEntityObj)
        {
            /*Pegasus reservation entity  data assingned to reservation class reference */
            this.RoomID = innConstants.DefaultIDMinusOne;
            // RoomID starts at the DefaultIDMinusOne placeholder, and the cross-reference step may
            // replace it with the entity's RoomID. Statuses N and D build the booking from the
            // entity, M updates it, X cancels it, and L does nothing. Any other status also leaves
            // the reservation untouched apart from the three fields set above the switch.
            this.SpecialInstructions = string.Empty;
            this.CompanyName = string.Empty;

            switch (pegasusEntityObj.ReservationStatus)
            {
                case "N":
                case "D":
                    // ReservationID, the folio flag, the split flag and the external confirmation
                    // number come from the entity only in this branch. For M and X they keep
                    // whatever the object already holds.
                    this.ReservationID = pegasusEntityObj.ReservationId;
                    this.AutoGenerateFolio = pegasusEntityObj.AutoGenerateFolio;
                    this.IsRoomsSplit = pegasusEntityObj.IsSplitOrNot;
                    this.ExtConfirmationNumber = pegasusEntityObj.HFConfirmationNo;

                    CallCommonMethodsToReservation(pegasusEntityObj);

                    // Arrival and departure are parsed with Convert.ToDateTime and cut to the
                    // date, so a time part never changes the night count. This call must come
                    // after CallCommonMethodsToReservation, which sets PropertyID and
                    // PropertyName. It must also come before the room lookup, which reads
                    // StartDate, EndDate, Adults and Childern.
                    SetResDetailReservation(pegasusEntityObj.NoOfAdults, pegasusEntityObj.NoOfChildren, Convert.ToDateTime(pegasusEntityObj.ArrivalDate).Date, Convert.ToDateTime(pegasusEntityObj.DepartureDate).Date, this.PropertyID, this.PropertyName);

                    // The assigned room is passed as text. BookedRates carries the pipe-separated
                    // nightly rates that become folio items.
                    SetRoomNoDataTotheReservation(pegasusEntityObj.AssignRoom.ToString(), pegasusEntityObj.IsTaxable, pegasusEntityObj.BookedRates, ChangedReservationAmountDetails, pegasusEntityObj.CreditCardType);

                    // Built last so that the profile picks up the mailing and billing data set
                    // above.
                    CreateGuestProfile(pegasusEntityObj.GuestAccountNumber);
                    break;

                case "M":
                    this.RoomID = innConstants.DefaultIDMinusOne;
                    CallCommonMethodsToReservation(pegasusEntityObj);

                    // Must run before SetResDetailReservation on the next line, because it
                    // compares against the stored StartDate, EndDate, Adults and Childern that the
                    // next call overwrites. The results come back through out parameters into this
                    // object's fields.
                    checkReservationUpdateTypeStatus(pegasusEntityObj.NoOfAdults, pegasusEntityObj.NoOfChildren, pegasusEntityObj.HFRoomType, pegasusEntityObj.BookedRates, System.Convert.ToDateTime(pegasusEntityObj.ArrivalDate).Date, System.Convert.ToDateTime(pegasusEntityObj.DepartureDate).Date, this, out ChangedReservationDetails, out ChangedReservationAmountDetails);

                    SetResDetailReservation(pegasusEntityObj.NoOfAdults, pegasusEntityObj.NoOfChildren, Convert.ToDateTime(pegasusEntityObj.ArrivalDate).Date, Convert.ToDateTime(pegasusEntityObj.DepartureDate).Date, this.PropertyID, this.PropertyName);

                    // The current folio items are voided and the room and charges rebuilt only
                    // when something changed; an unchanged modification keeps the existing folio.
                    // When only the amount changed, the room search is skipped and the stored room
                    // assignments are reused with the new rates.
                    if (ChangedReservationDetails.Equals(true) || (ChangedReservationAmountDetails.Equals(true)))
                    {
                        VoidFolioItems(this.CurrentFolio);
                        SetRoomNoDataTotheReservation(pegasusEntityObj.AssignRoom.ToString(), pegasusEntityObj.IsTaxable, pegasusEntityObj.BookedRates, ChangedReservationAmountDetails, pegasusEntityObj.CreditCardType);
                    }
                    break;

                case "X":
                    CallCommonMethodsToReservation(pegasusEntityObj);
                    // Voiding happens before the stay details are rewritten and uses PropertyID
                    // and InnClientID from the cross-reference step. RoomsAssignmentList still
                    // holds the stored nights, which the nights-based cancellation fee reads.
                    voidCancellationItems(this.CurrentFolio, this.PropertyID, this.InnClientID);
                    SetResDetailReservation(pegasusEntityObj.NoOfAdults, pegasusEntityObj.NoOfChildren, Convert.ToDateTime(pegasusEntityObj.ArrivalDate).Date, Convert.ToDateTime(pegasusEntityObj.DepartureDate).Date, this.PropertyID, this.PropertyName);
                    break;


                case "L":
                    break;
            }
        }

        /// <summary>
        /// Runs the steps shared by statuses N, D, M and X in a fixed order: mailing, billing
        /// copied from mailing, cross-reference IDs, then notes. Billing needs the mailing fields,
        /// and notes need the client ID set by the cross-reference step.
        /// </summary>
        public void CallCommonMethodsToReservation(PegasusEntity pegasusEntityObj)
        {
            SetMailingData(pegasusEntityObj);
            SetBillingData();
            // The CRS type is passed as the enum name of Pegasus. HFPropertyID must be an integer
            // string, or int.Parse throws FormatException. Card type, guarantee number and expiry
            // are turned into strings before being stored as payment details.
            SetPegasusCrossRefData(innConstants.Type.Pegasus.ToString(), int.Parse(pegasusEntityObj.HFPropertyID), pegasusEntityObj.ReservationSource, pegasusEntityObj.HFRoomType, pegasusEntityObj.HFRatePlan, pegasusEntityObj.ReservationStatus, pegasusEntityObj.CreditCardType.ToString(), pegasusEntityObj.GuaranteeNumber.ToString(), pegasusEntityObj.CreditCardExpirationDate.ToString(), pegasusEntityObj.ChainCode, pegasusEntityObj.PurposeOfStay, pegasusEntityObj.RoomID);

            // An empty remark is replaced by the NotesType constant on the entity itself, so
            // SetNotes always receives text. A null remark is not equal to string.Empty and passes
            // through as null.
            if (pegasusEntityObj.Remarks == string.Empty)
            {
                pegasusEntityObj.Remarks = innConstants.NotesType;
            }
            SetNotes(this, this.InnClientID, pegasusEntityObj.Remarks, Convert.ToDateTime(pegasusEntityObj.ArrivalDate).Date);
        }

        /// <summary>
        /// Copies the guest name, address and contact numbers from the entity into the mailing
        /// fields. The country ID decides both the territory lookup and the phone format, so it is
        /// settled before any number is split. Every Guest* string is tested with Equals or Length,
        /// so a null value throws NullReferenceException.
        /// </summary>
        public void SetMailingData(PegasusEntity pegasusEntityObj)
        {
            this.MailingSalutation = string.Empty;
            this.ContactFirstName = pegasusEntityObj.GuestFirstName;
            this.ContactLastName = pegasusEntityObj.GuestLastName;
            this.MailingAddress1 = pegasusEntityObj.GuestAddressOne;
            this.MailingAddress2 = pegasusEntityObj.GuestAddressTwo;
            this.MailingAddress3 = pegasusEntityObj.GuestAddressThree;
            this.MailingTerritoryName = pegasusEntityObj.GuestState;

            // There are three cases. A state with no country ID looks up the territory by state
            // name and copies the country fields as given. A country ID copies the country and
            // looks up the territory only when a state is present. With neither, territory and
            // country name are left empty and DEFAULTIDONE becomes the country ID.
            if (!pegasusEntityObj.GuestState.Equals(string.Empty) && pegasusEntityObj.GuestCountryID.Equals(string.Empty))
            {
                this.MailingTerritoryId = getStateIdBasedOnState(pegasusEntityObj.GuestState);
                this.MailingCountryID = pegasusEntityObj.GuestCountryID;
                this.MailingCountryName = pegasusEntityObj.GuestCountryName;
            }
            else if (pegasusEntityObj.GuestCountryID.Length != innConstants.DEFAULTIDZERO)
            {
                this.MailingCountryName = pegasusEntityObj.GuestCountryName;
                this.MailingCountryID = pegasusEntityObj.GuestCountryID;
                if (pegasusEntityObj.GuestState.Length != innConstants.DEFAULTIDZERO)
                {
                    this.MailingTerritoryId = getStateIdBasedOnState(pegasusEntityObj.GuestState);
                }
                else
                {
                    this.MailingTerritoryId = string.Empty;
                }
            }
            else
            {
                // This default country ID is also what FormatPhoneNo receives below for every
                // number.
                this.MailingCountryID = (innConstants.DEFAULTIDONE).ToString();
                this.MailingCountryName = string.Empty;
                this.MailingTerritoryId = string.Empty;
            }

            this.MailingCity = pegasusEntityObj.GuestCity;
            this.MailingEmail = pegasusEntityObj.GuestEmailAddress;
            this.MailingPostalCode = pegasusEntityObj.PostalCode;

            if (!pegasusEntityObj.GuestPhone.Equals(string.Empty))
            {
                // The split is expected to give four parts: country code, area code, number and
                // extension. A number longer than 5 characters gets a dash after its third digit
                // (FormatPhoneNo keeps it at 7 digits at most). For example,
                // "5551234" becomes "555-1234", and with area code "212" the result is
                // "212-555-1234".
                string[] phoneSplit = GDSUtil.GetNumberSplit(GDSUtil.FormatPhoneNo(this.MailingCountryID, pegasusEntityObj.GuestPhone), innConstants.SPLITTER);
                this.Mailing_phoneCountryCode = Convert.ToString(phoneSplit[0]);
                if (phoneSplit[2].Length > 5)
                {
                    this.Mailing_phoneNumber = phoneSplit[2].Substring(0, 3).ToString() + "-" + phoneSplit[2].Substring(3).ToString();
                }
                else
                {
                    this.Mailing_phoneNumber = Convert.ToString(phoneSplit[2]);
                }
                this.Mailing_phoneNumber = Convert.ToString(phoneSplit[1]) + "-" + (this.Mailing_phoneNumber);
                this.Mailing_phoneExtention = Convert.ToString(phoneSplit[3]);

                // The alternate-phone fields are first built from the main number's parts and are
                // replaced below only when GuestAltPhone is not empty.
                this.Mailing_altPhonecountryCode = Convert.ToString(phoneSplit[0]);
                this.Mailing_altPhoneNumber = Convert.ToString(phoneSplit[1]) + "-" + Convert.ToString(this.Mailing_phoneNumber);
                this.Mailing_altPhoneExtention = Convert.ToString(phoneSplit[3]);
            }
            else
            {
                // With no main phone, both phone slots and the fax are cleared; the fax block
                // below still refills the fax when GuestFax has a value.
                this.setMailingPhoneDetailsEmpty();
                this.setMailingFaxDetailsEmpty();
            }

            if (!pegasusEntityObj.GuestAltPhone.Equals(string.Empty))
            {
                // Formatted with the same MailingCountryID as the main phone, so both numbers
                // follow the same country's format.
                string[] phoneSplit = GDSUtil.GetNumberSplit(GDSUtil.FormatPhoneNo(this.MailingCountryID, pegasusEntityObj.GuestAltPhone), innConstants.SPLITTER);
                this.Mailing_altPhonecountryCode = Convert.ToString(phoneSplit[0]);

                if (phoneSplit[2].Length > 5)
                {
                    this.Mailing_altPhoneNumber = phoneSplit[2].Substring(0, 3).ToString() + "-" + phoneSplit[2].Substring(3).ToString();
                }
                else
                {
                    this.Mailing_altPhoneNumber = Convert.ToString(phoneSplit[1]) + "-" + Convert.ToString(phoneSplit[2]);
                }
                this.Mailing_altPhoneNumber = this.Mailing_altPhoneNumber;
                this.Mailing_altPhoneExtention = Convert.ToString(phoneSplit[3]);
            }

            if (!pegasusEntityObj.GuestFax.Equals(string.Empty))
            {
                // The fax keeps the area code in both branches. Parts "212" and "5551234" give
                // "212-555-1234", while "212" and "12345" give "212-12345" because five characters
                // is not over the limit.
                string[] faxSplit = GDSUtil.GetNumberSplit(GDSUtil.FormatPhoneNo(this.MailingCountryID, pegasusEntityObj.GuestFax), innConstants.SPLITTER);
                this.Mailing_faxCountryCode = Convert.ToString(faxSplit[0]);
                if (faxSplit[2].Length > 5)
                {
                    this.Mailing_faxNumber = Convert.ToString(faxSplit[1]) + "-" + faxSplit[2].Substring(0, 3).ToString() + "-" + faxSplit[2].Substring(3).ToString();
                }
                else
                {
                    this.Mailing_faxNumber = Convert.ToString(faxSplit[1]) + "-" + Convert.ToString(faxSplit[2]);
                }
                this.Mailing_faxExtention = Convert.ToString(faxSplit[3]);
            }
            else
            {
                this.setMailingFaxDetailsEmpty();
            }
        }

        /// <summary>
        /// Billing becomes an exact copy of the mailing data and the use-mail flag is set, so this
        /// must run after SetMailingData. The guest name fields are filled from the contact name
        /// here as well.
        /// </summary>
        public void SetBillingData()
        {
            this.IsUseMailInfoChecked = true;

            this.BillingSalutation = string.Empty;
            this.GuestFirstName = this.ContactFirstName;
            this.GuestLastName = this.ContactLastName;
            this.Billing_FirstName = this.ContactFirstName;
            this.Billing_LastName = this.ContactLastName;
            this.BillingAddress1 = this.MailingAddress1;
            this.BillingAddress2 = this.MailingAddress2;
            this.BillingAddress3 = this.MailingAddress3;
            this.BillingTerritoryName = this.MailingTerritoryName;
            this.BillingTerritoryId = this.MailingTerritoryId;
            this.BillingCountryID = this.MailingCountryID;
            this.BillingCountryName = this.MailingCountryName;
            this.BillingCity = this.MailingCity;
            this.BillingEmail = this.MailingEmail;
            this.BillingPostalCode = this.MailingPostalCode;

            this.Billing_phoneCountryCode = this.Mailing_phoneCountryCode;
            this.Billing_phoneNumber = this.Mailing_phoneNumber;
            this.Billing_phoneExtention = this.Mailing_phoneExtention;
            this.Billing_altPhonecountryCode = this.Mailing_altPhonecountryCode;
            this.Billing_altPhoneNumber = this.Mailing_altPhoneNumber;
            this.Billing_altPhoneExtention = this.Mailing_altPhoneExtention;
            this.Billing_faxCountryCode = this.Mailing_faxCountryCode;
            this.Billing_faxNumber = this.Mailing_faxNumber;
            this.Billing_faxExtention = this.Mailing_faxExtention;
        }

        public void SetPegasusCrossRefData(string pCRSType, int pPropertyID, string pReservationSource, string pRoomType, string pRatePlan, string pReservationStatus, string pCCType, string pCCNumber, string pExpDate, string pChainCode, string pReferralID, string pRoomID)
        {
            // Every lookup below takes intCrsType, so the CRS type ID is resolved first.
            resCrsQuries = new ReservationQueries(ConnInnUtils);
            intCrsType = resCrsQuries.getInnCenterCrsId(pCRSType);
            // getPropertyId maps the Pegasus property code to the inn property. A DEFAULTIDZERO
            // result means there is no mapping and stops the whole conversion with an exception;
            // an unmapped reservation source below does the same.
            PropertyID = getPropertyId(intCrsType, pPropertyID.ToString());
            if (PropertyID == innConstants.DEFAULTIDZERO)
            {
                throw new Exception("This property is not configured in CrsProperty_Property_ref table");
            }
            SourceID = resCrsQuries.getinnCenterSourceIdByCrsSourceId(intCrsType, pReservationSource, innConstants.USERID);
            if (SourceID == innConstants.DEFAULTIDZERO)
            {
                throw new Exception("ReservationSource is not configured in ccCrsSource_source_ref table");
            }
            // An empty chain code, referral, room type or room ID becomes the DefaultIDMinusOne
            // placeholder. Any other value must be an integer string, or Convert.ToInt32 throws
            // FormatException. From the call site, the chain code is stored as the market segment
            // and the purpose of stay arrives as pReferralID.
            this.MarketSegmentValue = pChainCode == string.Empty ? innConstants.DefaultIDMinusOne : Convert.ToInt32(pChainCode);
            this.ReferralsValue = pReferralID == string.Empty ? innConstants.DefaultIDMinusOne : Convert.ToInt32(pReferralID);
            this.RoomClassID = pRoomType == string.Empty ? innConstants.DefaultIDMinusOne : Convert.ToInt32(pRoomType);
            this.RoomID = pRoomID == string.Empty ? innConstants.DefaultIDMinusOne : Convert.ToInt32(pRoomID);
            RatePlanID = resCrsQuries.getinnCenterRatePlanListValueByCrsRatePlanCode(intCrsType, pRatePlan, innConstants.USERID);
            // The status lookup result is stored as text in ReservationStatusValue.
            ReservationStatusValue = Convert.ToString(resCrsQuries.getinnCenterResStatusIdByCrsResStatusId(intCrsType, pReservationStatus));
            // Property name and client ID are read by column position (1 and 11) from the first
            // row, so the query's column order must stay fixed. An empty result throws
            // IndexOutOfRangeException, and column 11 must parse as an integer.
            DataTable dtPropertyData = resCrsQuries.getPropertyInfoByPropertyID(PropertyID);
            PropertyName = dtPropertyData.Rows[0][1].ToString();
            InnClientID = int.Parse(dtPropertyData.Rows[0][11].ToString());
            // Payment details need the client ID read just above, so this call stays last.
            SetPaymentDetails(intCrsType, InnClientID, pCCType, pCCNumber, pExpDate);
        }

        /// <summary>
        /// Besides setting the stay fields, builds ResDetails as an ArrayList in a fixed order:
        /// adults, children, arrival, departure, property ID, property name, night count as text,
        /// and an empty string. Arrival on the 1st and departure on the 4th give TotalDays 3,
        /// stored as "3". TownID is always reset to the placeholder.
        /// </summary>
        public void SetResDetailReservation(int pNoOfAdults, int pNoOfChildren, DateTime pArrivalDate, DateTime pDepartureDate, int pPropertyID, string pPropertyName)
        {
            this.Adults = pNoOfAdults;
            this.Childern = pNoOfChildren;
            this.StartDate = pArrivalDate;
            this.EndDate = pDepartureDate;
            this.TownID = innConstants.DefaultIDMinusOne;
            ArrayList ResDetailReservation = new ArrayList();
            ResDetailReservation.Add(pNoOfAdults);
            ResDetailReservation.Add(pNoOfChildren);
            ResDetailReservation.Add(pArrivalDate);
            ResDetailReservation.Add(pDepartureDate);
            ResDetailReservation.Add(pPropertyID);
            ResDetailReservation.Add(pPropertyName);
            ResDetailReservation.Add(Convert.ToString((pDepartureDate - pArrivalDate).TotalDays));
            ResDetailReservation.Add(string.Empty);
            ResDetails = ResDetailReservation;
        }

        /** for every reservation there is decent chance of split  - no code specific to split now */
        public DataTable GetAvilableRoomNoDataTable(string pAdults, string pChildern, string pStartDate, string pEndDate, string pSourceID, string pTownID, string pClientID, string pPropertyID, string pRoomClassID, string pRatePlanID, string pAssignRoom, string pReservationId)
        {
            // booleans added to avoid ambiguity
            bool pIsHouseIgnored = false;
            // The house and overbook flags are sent as the text "False", the query type as
            // placeholder text and the rate plan or room class name as empty. The room ID sent is
            // this object's RoomID field rather than a parameter, and -1 is passed as the second
            // argument of the room query.
            bool pIsOverbookIgnored = false;
            int pQueryType = innConstants.DefaultIDMinusOne;
            string RatePlanOrRoomClassName = string.Empty;
            return ReservationQueries.GetCommonlyAvailableRoomsForThatDateRange(ReservationQueries.getConcurrencyParameters(pAdults, pChildern, pStartDate, pEndDate, pSourceID, pTownID, pClientID, pPropertyID, pRoomClassID, RoomID.ToString(), pIsHouseIgnored.ToString(), pIsOverbookIgnored.ToString(), pAssignRoom, pReservationId, pQueryType.ToString(), pRatePlanID, RatePlanOrRoomClassName), -1, ConnInnUtils);
        }

        /// <summary>
        /// Chooses rooms unless only the amount changed, checks that the payment and room-charge
        /// ledger accounts exist, then posts one folio item per night from the booked rates.
        /// Without booked rates it generates items from the rate plan instead. The
        /// ChangedReservationAmountDetails parameter hides the field of the same name.
        /// </summary>
        public void SetRoomNoDataTotheReservation(string pAssignRoom, bool pIsTaxable, string pAmount, bool ChangedReservationAmountDetails, string pCreditCardType)
        {
            int pLedgerAccountId;
            string pDescription;

            // When only the amount changed, the search is skipped and the RoomsAssignmentList
            // already on the reservation is reused.
            if (!ChangedReservationAmountDetails)
            {
                DataTable availableRooms = GetAvilableRoomNoDataTable(Convert.ToString(this.Adults), Convert.ToString(this.Childern), Convert.ToString(this.StartDate), Convert.ToString(this.EndDate), Convert.ToString(this.SourceID), Convert.ToString(this.TownID), Convert.ToString(this.InnClientID), Convert.ToString(this.PropertyID), Convert.ToString(this.RoomClassID), this.RatePlanID.ToString(), pAssignRoom, Convert.ToString(this.ReservationID));
                // An empty availability result throws with the search criteria in the message,
                // before any charge is posted.
                if (availableRooms.Rows.Count == innConstants.DEFAULTIDZERO)
                {
                    throw (new Exception("No Rooms avilable for the criteria : Adults : " + this.Adults + ";Childrens : " + this.Childern + ";StartDate : " + this.StartDate + ";End Date : " + this.EndDate + ";PropertyID : " + this.PropertyID + ";RoomClassID : " + this.RoomClassID + ";ReservationID : " + this.ReservationID));
                }
                // Only the first available row is used. Its columns are read by position, with
                // column 9 passed in two places and roomSetID read by name, and the result
                // replaces the nightly room assignments.
                RoomsAssignmentList = GetRoomAssignmentCollection(Convert.ToString(availableRooms.Rows[0][4]), Convert.ToString(availableRooms.Rows[0][5]), Convert.ToString(availableRooms.Rows[0][9]), Convert.ToString(availableRooms.Rows[0][8]), Convert.ToString(availableRooms.Rows[0][7]), Convert.ToString(availableRooms.Rows[0][9]), innConstants.DefaultIDMinusOneString, Convert.ToString(availableRooms.Rows[0]["roomSetID"]));
            }

            ReservationQueries rqueries = new ReservationQueries(this.ConnInnUtils);
            // The payment ledger account is looked up by property, client and card type. A
            // DEFAULTIDZERO result throws before any folio item is written.
            if (rqueries.getLedgerAccountIdBasedOnCRSPropertyIdAndLegerAccountName(PropertyID, InnClientID, pCreditCardType) == innConstants.DEFAULTIDZERO)
            {
                throw (new Exception("Payment related LedgerAccountID is not configured for this " + this.PropertyName + "; PropertyID :" + this.PropertyID + " ;PaymentMethod :" + pCreditCardType));
            }

            // Sets room charge to correspond to HFC
            TaxCalculation TaxCalculationObj = new TaxCalculation(this.ConnInnUtils);
            // The property ID comes from the first room assignment, so the list needs at least one
            // night. A stay with equal arrival and departure leaves it empty, and indexing then
            // throws.
            DataSet Legeracc = TaxCalculationObj.getLedgerAccountByProperty(Convert.ToInt32(((RoomAssignment)this.RoomsAssignmentList[0]).propertyID), innConstants.GetEnumDescription(innConstants.LedgerAccountName.RoomCharge));
            if (Legeracc.Tables[0].Rows.Count == innConstants.DEFAULTIDZERO)
            {
                throw (new Exception("RoomCharge related LedgerAccountID is not configured for this " + this.PropertyName + "; PropertyID :" + this.PropertyID));
            }
            // The first row's ledgeraccountId becomes the account for every nightly room charge
            // posted below.
            pLedgerAccountId = Convert.ToInt32(Legeracc.Tables[0].Rows[0]["ledgeraccountId"]);

            this.PromoCode = string.Empty;

            if (!pAmount.Equals(string.Empty))
            {
                // Night i takes pipe entry i, so there must be at least as many entries as nights.
                // Each entry is split on colons, the third part is the rate, and an entry with
                // fewer than three parts posts 0. For two nights with "a:b:95.5|a:b:100" the folio
                // gets 95.5 and 100, each rounded by Utils.getRoundValue and dated by its night's
                // dateEffective.
                string[] bookedRates = pAmount.Split(innConstants.PipeSeparator.ToCharArray());
                for (int split = 0; split < this.RoomsAssignmentList.Count; ++split)
                {
                    RoomAssignment roomAssignment = (RoomAssignment)this.RoomsAssignmentList[split];
                    double rate = 0;
                    string[] BookedValues = bookedRates[split].ToString().Split(':');
                    if (BookedValues.Length > 2)
                    {
                        rate = Convert.ToDouble(BookedValues[2].ToString());
                    }
                    this.CurrentFolio.PropertyID = this.PropertyID;
                    this.CurrentFolio.CreateNewFolioItem(innConstants.DefaultIDMinusOne, Convert.ToDateTime(roomAssignment.dateEffective), innConstants.GetEnumDescription(innConstants.LedgerAccountName.RoomCharge), pLedgerAccountId, innConstants.GetEnumDescription(innConstants.LedgerAccountName.RoomCharge), Convert.ToInt32(roomAssignment.roomID), roomAssignment.roomNumber, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne, Utils.getRoundValue(rate), "1.gif", innConstants.DEFAULTIDONE, pIsTaxable);
                }
            }
            else
            {
                // Without booked rates, rates come from setRateDetails. Items are generated only
                // when it returns an empty description; otherwise nothing is posted.
                DataSet dsRates = setRateDetails(this, this.InnClientID, this.SourceID, this.IsRoomsSplit, 0, out pDescription);

                if (pDescription.Equals(string.Empty))
                {
                    this.ResMasterFolio.CreateAutoGenerationItems(this.RoomsAssignmentList, pLedgerAccountId, this.SourceID, dsRates, pIsTaxable, 0, this);
                }
            }
        }

        public ArrayList GetRoomAssignmentCollection(string pRoomClassID, string pRoomID, string pRoomNumber, string pPropertyName, string pRoomClassName, string pRoomDisplayName)
        {
            // Builds one RoomAssignment per night, all for the same room, from StartDate up to but
            // not including EndDate. For the 1st to the 4th, DateDiff.Days is 3 and the entries
            // are dated the 1st, 2nd and 3rd. A zero or negative span returns an empty list.
            System.TimeSpan DateDiff = this.EndDate - this.StartDate;
            int diff = DateDiff.Days;
            ArrayList roomAssignmentCollection = new ArrayList();
            for (int i = 0; i < diff; i++)
            {
                DateTime dt = this.StartDate.AddDays(i);
                // The display text joins the room class name and display value with " : ", so
                // "Deluxe" and "101" become "Deluxe : 101".
                roomAssignmentCollection.Add(fillRoomAssignmentObjectList(this.ResMasterFolio, this.StartDate.ToString(), this.EndDate.ToString(), this.Adults.ToString(), this.Childern.ToString().Trim() == string.Empty ? "0" : this.Childern.ToString(), this.ReservationID.ToString(), this.RoomClassID.ToString(), pRoomID, pRoomNumber, this.PropertyID.ToString(), pPropertyName, dt.ToString(), pRoomClassName, pRoomClassName + " : " + pRoomDisplayName));
            }

            return roomAssignmentCollection;
        }


        /* set notes */
        public void SetNotes(Reservation pResevationObj, int pClientId, string pRemarks, DateTime pArrivalDate)
        {
            // Does nothing when the reservation has no notes object. An empty list gets one new
            // item, typed and titled with NotesType and due on arrival. Otherwise the first item's
            // text and due date are overwritten and no item is added.
            if (pResevationObj.CurrentNotes != null)
            {
                if (pResevationObj.CurrentNotes.NotesItems.Count == innConstants.DEFAULTIDZERO)
                {
                    NotesClass CurrentNotes = pResevationObj.CurrentNotes;
                    NoteQueries notesQueries = new NoteQueries(this.ConnInnUtils);
                    NotesItem notesItem = new NotesItem();
                    // Note type and status IDs are found by name in these tables; a name missing
                    // from either table throws in GetNoteTypeId or GetNoteStatusId.
                    DataTable dtNotesTypes = notesQueries.getNotesTypes(innConstants.DefaultIDMinusOne, pClientId, "1");
                    int NoteTypeID = this.GetNoteTypeId(dtNotesTypes, innConstants.NotesType.ToString());
                    DataTable dtNotesStatus = notesQueries.getNoteStatus();
                    int noteStatusID = this.GetNoteStatusId(dtNotesStatus, innConstants.NotesStatus.ToString());
                    notesItem.NoteTypeID = NoteTypeID;
                    notesItem.NoteTypeName = innConstants.NotesType.ToString();
                    notesItem.NoteSubject = innConstants.NotesType.ToString();
                    notesItem.NoteDetails = pRemarks;
                    notesItem.NoteStatusID = noteStatusID;
                    notesItem.IsActionRequired = true;
                    notesItem.DateOrTimeDue = pArrivalDate;
                    // Marked as a new item and stamped with local time, with action required.
                    notesItem.DirtyFlag = (int)innConstants.NoteItemStatus.NewItem;
                    notesItem.DateUpdate = System.DateTime.Now;
                    CurrentNotes.NotesItems.Add(notesItem);
                }
                else
                {
                    NotesItem notesItem = (NotesItem)pResevationObj.CurrentNotes.NotesItems[0];
                    notesItem.NoteDetails = pRemarks;
                    notesItem.DateOrTimeDue = pArrivalDate;
                }
            }
        }

        /// <summary>
        /// Returns the noteTypeId of the first row whose noteTypeName equals the given text. No
        /// match makes the array indexer throw IndexOutOfRangeException, and the value must parse
        /// as an integer.
        /// </summary>
        public int GetNoteTypeId(DataTable dtNotesInfo, string pNotesType)
        {
            return Int32.Parse(dtNotesInfo.Select("noteTypeName='" + pNotesType + "'")[0]["noteTypeId"].ToString());
        }

        /// <summary>
        /// Same lookup for statuses: the first row matching noteStatusName supplies noteStatusID,
        /// and no match throws.
        /// </summary>
        public int GetNoteStatusId(DataTable dtNotesInfo, string pNotesStatus)
        {
            return Int32.Parse(dtNotesInfo.Select("noteStatusName ='" + pNotesStatus + "'")[0]["noteStatusID"].ToString());
        }

        /// <summary>
        /// An empty card type clears the billing type, account number and expiry. Otherwise the
        /// Pegasus card type is mapped to the inn card type ID for this CRS and client, and the
        /// number and expiry are stored as received.
        /// </summary>
        public void SetPaymentDetails(int pCRSType, int pClientID, string pCCType, string pCCNumber, string pExpDate)
        {
            if (pCCType.Equals(string.Empty))
            {
                this.BillingTypeID = string.Empty;
                this.BillingAccountNumber = string.Empty;
                this.BillingCreditCardExpDate = string.Empty;
            }
            else
            {
                this.BillingTypeID = Convert.ToString(this.getInnCenterCRSCCTypeId(pCRSType, pClientID, pCCType));
                this.BillingAccountNumber = pCCNumber;
                this.BillingCreditCardExpDate = pExpDate;
            }
        }

        /// <summary>
        /// Each pipe-separated part goes to SetNotes with this.ClientID, which must be an integer
        /// string. Because SetNotes reuses the first note, "a|b" on an empty list first adds a note
        /// with "a" and then replaces its text with "b".
        /// </summary>
        public void SetMultipleNotes(string NotesInfo, DateTime ArrivalDate)
        {
            foreach (string Notes in NotesInfo.Split(innConstants.PipeSeparator.ToCharArray()))
            {
                SetNotes(this, Convert.ToInt32(this.ClientID), Notes, ArrivalDate);
            }
        }

        public void setBillingPhoneDetailsEmpty()
        {
            this.Billing_phoneCountryCode = string.Empty;
            this.Billing_phoneNumber = string.Empty;
            this.Billing_phoneExtention = string.Empty;
            this.Billing_altPhonecountryCode = string.Empty;
            this.Billing_altPhoneNumber = string.Empty;
            this.Billing_altPhoneExtention = string.Empty;
        }

        public void setBillingFaxDetailsEmpty()
        {
            this.Billing_faxCountryCode = string.Empty;
            this.Billing_faxNumber = string.Empty;
            this.Billing_faxExtention = string.Empty;
        }

        /// <summary>
        /// Clears both the main and the alternate mailing phone fields; the fax has its own
        /// clearing method.
        /// </summary>
        public void setMailingPhoneDetailsEmpty()
        {
            this.Mailing_phoneCountryCode = string.Empty;
            this.Mailing_phoneNumber = string.Empty;
            this.Mailing_phoneExtention = string.Empty;
            this.Mailing_altPhonecountryCode = string.Empty;
            this.Mailing_altPhoneNumber = string.Empty;
            this.Mailing_altPhoneExtention = string.Empty;
        }

        public void setMailingFaxDetailsEmpty()
        {
            this.Mailing_faxCountryCode = string.Empty;
            this.Mailing_faxNumber = string.Empty;
            this.Mailing_faxExtention = string.Empty;
        }

        /// <summary>
        /// Returns true whatever the arguments are.
        /// </summary>
        public bool checkReservationStatus(string CrsType, GDSBase GDSBaseObj, Reservation ReservationObj)
        {
            return true;
        }

        /// <summary>
        /// Checks run in order: arrival, departure, adults, children, then room class per stored
        /// night. The first difference sets ChangedReservationDetails and returns at once, so the
        /// amount flag is only evaluated when none of these changed. An unchanged booking with
        /// matching rates returns false for both flags.
        /// </summary>
        public void checkReservationUpdateTypeStatus(int NoOfAdults, int NoOfChildren, string RoomclassId, string Amount, DateTime ArrivalDate, DateTime DepartureDate, Reservation ReservationObj, out bool ChangedReservationDetails, out bool ChangedReservationAmountDetails)
        {
            ChangedReservationDetails = false;
            ChangedReservationAmountDetails = false;
            if (ArrivalDate != ReservationObj.StartDate)
            {
                ChangedReservationDetails = true;
                return;
            }
            if (DepartureDate != ReservationObj.EndDate)
            {
                ChangedReservationDetails = true;
                return;
            }
            // Adults and Childern go through ToString and int.Parse before the comparison.
            if (NoOfAdults != int.Parse(ReservationObj.Adults.ToString()))
            {
                ChangedReservationDetails = true;
                return;
            }
            if (NoOfChildren != int.Parse(ReservationObj.Childern.ToString()))
            {
                ChangedReservationDetails = true;
                return;
            }
            // The incoming room class is compared with the stored room class of every night.
            // RoomClassID cannot be used: it is 0 for a stay of several nights, and
            // SetReservationData has already overwritten it with the incoming class.
            int incomingRoomClassID = RoomclassId == string.Empty ? innConstants.DefaultIDMinusOne : Convert.ToInt32(RoomclassId);
            foreach (RoomAssignment storedRoom in ReservationObj.RoomsAssignmentList)
            {
                if (Convert.ToInt32(storedRoom.roomClassID) != incomingRoomClassID)
                {
                    ChangedReservationDetails = true;
                    return;
                }
            }
            // An empty Amount leaves the amount flag false. Only folio items whose
            // transactionStatusID equals DEFAULTIDONE are compared, and the loop keeps going after
            // setting the flag. For example, an entry ending in ":120" against an item of 110 sets
            // it.
            if (!Amount.Equals(string.Empty))
            {
                string[] BookedValue = Amount.Split(innConstants.PipeSeparator.ToCharArray());
                for (int split = innConstants.DEFAULTIDZERO; split < BookedValue.Length; ++split)
                {
                    // Each pipe-separated entry is read from just after its last colon to its end.
                    // Entry i is compared with folio item i by position, so there must be at least
                    // as many folio items as entries.
                    double Rate = double.Parse(BookedValue[split].Substring(BookedValue[split].LastIndexOf(innConstants.ColonSeparator) + 1));
                    FolioItem folioItemTemp = ReservationObj.CurrentFolio.FolioItems[split];
                    if (folioItemTemp.transactionStatusID == innConstants.DEFAULTIDONE && Rate != folioItemTemp.amount)
                    {
                        ChangedReservationAmountDetails = true;
                    }
                }
            }
        }

        /// <summary>
        /// Creates void sub-transactions for the room charges first, then for each folio item in
        /// turn using ConnInnUtils. It is called before charges are reposted for a changed
        /// reservation.
        /// </summary>
        public void VoidFolioItems(FolioClass FolioClassObj)
        {
            FolioClassObj.CreateVoidSubTransactionsForRoomCharges();

            foreach (FolioItem fItem in FolioClassObj.FolioItems)
            {
                FolioClassObj.CreateVoidSubTransactionsForFItem(fItem, ConnInnUtils);
            }
        }

        /// <summary>
        /// Property options are reloaded for the given property, and nothing happens unless
        /// Void_cancellation is on. The fee is computed before any item is voided, so it reflects
        /// the folio as it stood. It is posted only when PostCancellationFee is also on.
        /// </summary>
        public void voidCancellationItems(FolioClass FolioClassObj, int pPropertyID, int pClientID)
        {
            this.propertyOptions = new property(this.ConnInnUtils, pPropertyID);
            if (propertyOptions.Void_cancellation)
            {
                double postingAmount = 0.0;

                postingAmount = caluclateAmountForCancellation(FolioClassObj);

                voidFolioItemsOnCancellation(FolioClassObj);

                if (propertyOptions.PostCancellationFee)
                {
                    this.createFolioItemForCancellationFee(FolioClassObj, postingAmount, innConstants.CANCELLATION_FEE, pPropertyID, pClientID);
                }
            }
        }

        /// <summary>
        /// Fee type 1 is a percentage of a base summed over the master folio and every sub-folio,
        /// skipping status 3 items. Charge type 1 counts ledger type 2 items, charge type 2 counts
        /// types 1 and 2, and any other charge type leaves the base at 0. Fee type 2 is a fixed
        /// amount, type 3 sums ledger type 2 items on the first N nights, and any other fee type
        /// returns 0.
        /// </summary>
        private double caluclateAmountForCancellation(FolioClass folioClass)
        {
            double postingAmount = 0.0;
            double baseValue = 0.0;
            switch (PropertyOptions.PostCancellationFeeType)
            {
                case 1://% of the baseValue
                    if (PropertyOptions.PostCancellationChargeType == 1)//all room charges
                    {
                        foreach (FolioItem fItem in folioClass.FolioItems)
                        {
                            if (fItem.ledgeraccounttypeid == 2 && fItem.transactionStatusID != 3)
                            {
                                baseValue += fItem.amount;
                            }
                        }

                        if (folioClass.SubFolios != null)
                        {
                            foreach (DictionaryEntry de in folioClass.SubFolios.HtFolioObjects)
                            {
                                foreach (FolioItem fItem in folioClass.SubFolios.getFolioObject((int)de.Key).FolioItems)
                                {
                                    if (fItem.ledgeraccounttypeid == 2 && fItem.transactionStatusID != 3)
                                    {
                                        baseValue += fItem.amount;
                                    }
                                }
                            }
                        }
                    }
                    else if (PropertyOptions.PostCancellationChargeType == 2)//all Items
                    {
                        foreach (FolioItem fItem in folioClass.FolioItems)
                        {
                            if (fItem.transactionStatusID != 3)
                                if ((fItem.ledgeraccounttypeid == 1 || fItem.ledgeraccounttypeid == 2))
                                {
                                    baseValue += fItem.amount;
                                }
                        }

                        if (folioClass.SubFolios != null)
                        {
                            foreach (DictionaryEntry de in folioClass.SubFolios.HtFolioObjects)
                            {
                                foreach (FolioItem fItem in folioClass.SubFolios.getFolioObject((int)de.Key).FolioItems)
                                {
                                    if (fItem.transactionStatusID != 3)
                                        if ((fItem.ledgeraccounttypeid == 1 || fItem.ledgeraccounttypeid == 2))
                                        {
                                            baseValue += fItem.amount;
                                        }
                                }
                            }
                        }
                    }
                    // For a base of 250 and a fee value of 10, the amount is 250 * 10 / 100 = 25.
                    postingAmount = (baseValue * PropertyOptions.PostCancellationFeeValue) / 100;
                    break;

                case 2://fixed Amount
                    postingAmount = PropertyOptions.PostCancellationFeeValue;
                    break;

                case 3://nights
                    RoomAssignment RoomAssignmentObj = null;
                    ArrayList arrDates = new ArrayList();
                    // N is PostCancellationFeeValue, and indexes past the stay are skipped. A
                    // value of 5 on a 3-night stay uses all 3 dates, and a value of 0 gives no
                    // dates and a fee of 0.
                    for (int i = 0; i < PropertyOptions.PostCancellationFeeValue; i++)
                    {
                        if (i < this.RoomsAssignmentList.Count)
                        {
                            RoomAssignmentObj = (RoomAssignment)this.RoomsAssignmentList[i];
                            arrDates.Add(Convert.ToDateTime(RoomAssignmentObj.dateEffective).Date);
                        }
                    }
                    foreach (FolioItem fItem in folioClass.FolioItems)
                    {
                        // Only the date parts are compared, so the item's time of day does not
                        // matter.
                        if (fItem.ledgeraccounttypeid == 2 && arrDates.Contains(fItem.dateEffective.Date) && fItem.transactionStatusID != 3)
                        {
                            baseValue += fItem.amount;
                        }
                    }
                    if (folioClass.SubFolios != null)
                    {
                        foreach (DictionaryEntry de in folioClass.SubFolios.HtFolioObjects)
                        {
                            foreach (FolioItem fItem in folioClass.SubFolios.getFolioObject((int)de.Key).FolioItems)
                            {
                                if (fItem.ledgeraccounttypeid == 2 && arrDates.Contains(fItem.dateEffective.Date) && fItem.transactionStatusID != 3)
                                {
                                    baseValue += fItem.amount;
                                }
                            }
                        }
                    }
                    postingAmount = baseValue;
                    break;
            }

            return postingAmount;
        }

        private void voidFolioItemsOnCancellation(FolioClass folioClass)
        {
            // A VoidCancellationChargeTypeID of 0 skips everything. Type 1 voids eligible ledger
            // type 2 items and type 2 voids eligible items of types 1 and 2, in the master folio
            // and in each sub-folio. For any non-zero type, including values other than 1 and 2,
            // the folio status then becomes 1 and the folio is stored as ResMasterFolio.
            if (PropertyOptions.VoidCancellationChargeTypeID != 0)
            {
                if (PropertyOptions.VoidCancellationChargeTypeID == 1)
                {
                    voidRoomChargesFItems(folioClass);
                    if (folioClass.SubFolios != null)
                    {
                        foreach (DictionaryEntry de in folioClass.SubFolios.HtFolioObjects)
                        {
                            // Sub-folios are keyed by int in HtFolioObjects and fetched through
                            // getFolioObject.
                            FolioClass subFolioObj = folioClass.SubFolios.getFolioObject((int)de.Key);
                            voidRoomChargesFItems(subFolioObj);
                        }
                    }
                }
                else if (PropertyOptions.VoidCancellationChargeTypeID == 2)
                {
                    voidAllFItems(folioClass);
                    if (folioClass.SubFolios != null)
                    {
                        foreach (DictionaryEntry de in folioClass.SubFolios.HtFolioObjects)
                        {
                            FolioClass subFolioObj = folioClass.SubFolios.getFolioObject((int)de.Key);
                            voidAllFItems(subFolioObj);
                        }
                    }
                }
                folioClass.FolioStatus = 1;
                this.ResMasterFolio = folioClass;
            }
        }

        /// <summary>
        /// An item is voided only if it is ledger type 2, not already status 3, and has no audit,
        /// statement or commission date. If any item was voided, a folio status of 0 or 1 becomes
        /// 1; other statuses are kept.
        /// </summary>
        private void voidRoomChargesFItems(FolioClass folioClass)
        {
            Boolean voidableItemLeft = false;
            foreach (FolioItem fItem in folioClass.FolioItems)
            {
                if ((fItem.ledgeraccounttypeid == 2 && fItem.transactionStatusID != 3 && fItem.dateAudited == null && fItem.dateStatement == null && fItem.dateCommission == null))
                {
                    voidableItemLeft = true;
                    voidFItems(fItem, folioClass);
                }
            }
            if (voidableItemLeft)
            {
                if (folioClass.FolioStatus == 0 || folioClass.FolioStatus == 1) { folioClass.FolioStatus = 1; }
            }
        }

        /// <summary>
        /// Selects the item on the folio by itemID and works on the item the folio hands back. It
        /// creates the void transactions with the cancellation reason, then aggregates the item,
        /// then calls ChangeTemporaryItems(false), in that order.
        /// </summary>
        private void voidFItems(FolioItem fItem, FolioClass folioClass)
        {
            folioClass.SelectedItem(fItem.itemID);
            FolioItem selectedItem = folioClass.GetSelectedItem();
            selectedItem.CreateVoidItemTransactions("Cancellation of Reservation");
            selectedItem.Aggregate();
            selectedItem.ChangeTemporaryItems(false);
        }

        /// <summary>
        /// Ledger type 1 items are voided whatever their dates, ledger type 2 items only without an
        /// audit, statement or commission date, and status 3 items are skipped. The folio status
        /// follows the same rule as voidRoomChargesFItems.
        /// </summary>
        private void voidAllFItems(FolioClass folioClass)
        {
            Boolean voidableItemLeft = false;
            foreach (FolioItem fItem in folioClass.FolioItems)
            {
                if (fItem.transactionStatusID != 3)
                    if (fItem.ledgeraccounttypeid == 1 || (fItem.ledgeraccounttypeid == 2 && fItem.dateAudited == null && fItem.dateStatement == null && fItem.dateCommission == null))
                    {
                        voidableItemLeft = true;
                        voidFItems(fItem, folioClass);
                    }
            }
            if (voidableItemLeft)
            {
                if (folioClass.FolioStatus == 0 || folioClass.FolioStatus == 1) { folioClass.FolioStatus = 1; }
            }
        }

        /// <summary>
        /// Takes the first ledger account named ledgerAccountName among the property's Room Charge
        /// categories; with no match, indexing the empty result throws. The fee item is dated today
        /// with no room and marked taxable. It passes 3 where room charges pass DEFAULTIDONE, and
        /// the folio is left at status 1.
        /// </summary>
        private void createFolioItemForCancellationFee(FolioClass fClass, double amountToPost, string ledgerAccountName, int pPropertyID, int pClientID)
        {
            DataTable dtLedger;
            int pLedgerId = 0;
            FolioQueries folioQuery = new FolioQueries(this.ConnInnUtils);

            dtLedger = folioQuery.GetFolioCategories(pClientID, pPropertyID, -1, "Room Charge", -1).Tables[0];
            pLedgerId = Convert.ToInt32(dtLedger.Select("ledgerAccountName='" + ledgerAccountName + "'")[0]["ledgerAccountID"]);

            fClass.PropertyID = pPropertyID;
            // The folio receives this object's property and connection before the item is created.
            fClass.ConnInnUtils = this.ConnInnUtils;
            fClass.CreateNewFolioItem(-1, System.DateTime.Now.Date, "Room Charge", pLedgerId, ledgerAccountName, -1, string.Empty, -1, -1, amountToPost, "1.gif", 3, true);

            fClass.FolioStatus = 1;
        }

        /// <summary>
        /// Builds a new active account with AccountID 0 and account type "4" from the mailing and
        /// billing fields already set, so it must run after SetMailingData and SetBillingData.
        /// CreateNewReservation later saves it and reads back its AccountID.
        /// </summary>
        private void CreateGuestProfile(string pGuestAccountNumber)
        {
            this.GuestProfile = new Account(getNextEntityCount(), 0, "", this.ConnInnUtils);
            this.GuestProfile.AccClientID = this.InnClientID;
            this.GuestProfile.AccountID = 0;
            this.GuestProfile.Active = "1";
            this.GuestProfile.AccountPaymentTypeID = 1;
            this.GuestProfile.AccountType = "4";
            this.GuestProfile.IsUseMailInfoChecked = true;
            this.GuestProfile.TaxExemptID = this.TaxExemptID;
            this.GuestProfile.IsTaxExempt = this.IsTaxExempt;
            this.GuestProfile.Mailing_phoneNumber = this.Mailing_phoneNumber;
            this.GuestProfile.Mailing_phoneExtention = this.Mailing_phoneExtention;
            this.GuestProfile.Mailing_faxNumber = this.Mailing_faxNumber;
            this.GuestProfile.Mailing_faxExtention = this.Mailing_faxExtention;
            this.GuestProfile.MailingEmail = this.MailingEmail;
            this.GuestProfile.MailingAddress1 = this.MailingAddress1;
            this.GuestProfile.MailingAddress2 = this.MailingAddress2;
            this.GuestProfile.MailingAddress3 = this.MailingAddress3;
            this.GuestProfile.MailingCity = this.MailingCity;
            this.GuestProfile.MailingPostalCode = this.MailingPostalCode;
            this.GuestProfile.MailingCountryID = this.MailingCountryID;
            this.GuestProfile.MailingTerritoryId = this.MailingTerritoryId;
            this.GuestProfile.Billing_phoneNumber = this.Billing_phoneNumber;
            this.GuestProfile.Billing_phoneExtention = this.Billing_phoneExtention;
            this.GuestProfile.Billing_faxNumber = this.Billing_faxNumber;
            this.GuestProfile.Billing_faxExtention = this.Mailing_faxExtention;
            this.GuestProfile.BillingEmail = this.BillingEmail;
            this.GuestProfile.BillingAddress1 = this.BillingAddress1;
            this.GuestProfile.BillingAddress2 = this.BillingAddress2;
            this.GuestProfile.BillingAddress3 = this.BillingAddress3;
            this.GuestProfile.BillingCity = this.BillingCity;
            this.GuestProfile.BillingCountryID = this.BillingCountryID;
            this.GuestProfile.BillingTerritoryId = this.BillingTerritoryId;
            this.GuestProfile.BillingPostalCode = this.BillingPostalCode;
            this.GuestProfile.MailingSalutation = this.MailingSalutation;
            this.GuestProfile.ContactFirstName = this.ContactFirstName;
            this.GuestProfile.ContactLastName = this.ContactLastName;
            this.GuestProfile.BillingSalutation = this.BillingSalutation;
            this.GuestProfile.Billing_ContactFirstName = this.Billing_FirstName;
            this.GuestProfile.Billing_ContactLastName = this.Billing_LastName;
            this.GuestProfile.Mailing_altPhoneNumber = this.Mailing_altPhoneNumber;
            this.GuestProfile.Mailing_altPhoneExtention = this.Mailing_altPhoneExtention;
            this.GuestProfile.Mailing_altPhonecountryCode = this.Mailing_altPhonecountryCode;
            this.GuestProfile.Mailing_phoneCountryCode = this.Mailing_phoneCountryCode;
            this.GuestProfile.Mailing_faxCountryCode = this.Mailing_faxCountryCode;
            this.GuestProfile.Billing_altPhoneNumber = this.Billing_altPhoneNumber;
            this.GuestProfile.Billing_altPhoneExtention = this.Billing_altPhoneExtention;
            this.GuestProfile.Billing_altPhonecountryCode = this.Billing_altPhonecountryCode;
            this.GuestProfile.Billing_faxCountryCode = this.Billing_faxCountryCode;
            this.GuestProfile.Billing_phoneCountryCode = this.Billing_phoneCountryCode;

            /* Not Received from GDS  */
            this.GuestProfile.BillingTypeID = string.Empty;
            // Payment and card fields stay empty on the profile even when SetPaymentDetails filled
            // them on the reservation.
            this.GuestProfile.PaymentTypeID = string.Empty;
            this.GuestProfile.BillTypeName = string.Empty;
            this.GuestProfile.BillingAccountNumber = string.Empty;
            this.GuestProfile.BillingCreditCardExpDate = string.Empty;
            this.GuestProfile.SpecialInstructions = string.Empty;
            this.GuestProfile.AccountNoAlpha = string.Empty;
            this.GuestProfile.BillingNotes = string.Empty;
            this.GuestProfile.CCLast4digits = string.Empty;

            // The Pegasus guest account number becomes AccountNo, and AccountSince is today's date
            // in Global.strDateFormat.
            this.GuestProfile.AccountNo = pGuestAccountNumber;
            this.GuestProfile.AccountSince = Convert.ToDateTime(System.DateTime.Now).ToString(Global.strDateFormat);
            this.GuestProfile.SocialSecurityNo = string.Empty;
            this.GuestProfile.AccountType = "4";
            this.GuestProfile.Salutation = GuestSalutation;
            this.GuestProfile.AccountFirstName = this.GuestFirstName;
            this.GuestProfile.AccountLastName = this.GuestLastName;
            this.GuestProfile.UserUpdate = innConstants.USERID;
            // A placeholder market segment is stored as 0 on the profile, while the referral value
            // is copied as it is, placeholder included.
            this.GuestProfile.MarketSegmentValue = this.MarketSegmentValue == innConstants.DefaultIDMinusOne ? 0 : this.MarketSegmentValue;
            this.GuestProfile.ReferralValue = ReferralsValue;
            this.GuestProfile.MarketSegmentName = this.MarketSegmentName;
            this.GuestProfile.ReferralName = this.ReferralName;
        }
    }
}
