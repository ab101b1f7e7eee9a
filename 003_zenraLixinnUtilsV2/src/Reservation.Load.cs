/*
 * Loads a Reservation's state either from database result tables or, for a group booking, from a
 * RoomBlock with fixed defaults, and then builds the room-assignment list, a summary list and the
 * master folio from that state. Reservation header values come from row 0 of a details table.
 * Mailing contact data comes from row 0 and billing contact data from row 1 of a second table.
 * Each room row becomes a RoomAssignment whose rate fields come from the folio's rate lookup.
 * loadRoomDetails reads StartDate, endDate, Adults, childern and ReservationID from the object, so
 * the reservation details must be loaded before it runs. createDefaultFolio queries through
 * ConnInnUtils, which the overload taking a SqlConnection sets before delegating.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
{
    public partial class Reservation : innUtilBase
    {
        /// <summary>
        /// This method will fill  the dataTable and pass on this to Reservation class
        /// from Room Assignment ArrayList
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable fillAssRoomListTable(ArrayList roomAssignmentObjectList)
        {
            // A new ReservationUtils is assigned to the shared resUtils field on every call,
            // replacing any earlier instance; the shape of the returned table is decided entirely
            // by CreateAssignedRoomsList.
            resUtils = new ReservationUtils();
            return resUtils.CreateAssignedRoomsList(roomAssignmentObjectList);
        }


        /// <summary>
        /// This method loads the variables with the reservation details
        /// optimized method to load reservation details from dataTable
        /// instead of dataReaders
        /// </summary>
        /// <param name="dtReservationDetails"></param>
        private void loadReservationDetails(DataTable dtReservationDetails, bool bAllResDetails)
        {
            // Only row 0 is read, so the caller must pass a table with at least one row; an empty
            // table throws IndexOutOfRangeException before any field is set. The status is kept as
            // text.
            this.ReservationStatusValue = Convert.IsDBNull(dtReservationDetails.Rows[0]["statusID"].ToString()) ? "1"
                : dtReservationDetails.Rows[0]["statusID"].ToString();
            this.confirmationNumber = dtReservationDetails.Rows[0]["confirmationNumber"].ToString();
            this.GuestFirstName = dtReservationDetails.Rows[0]["guestFirstName"].ToString();
            this.guestLastName = dtReservationDetails.Rows[0]["guestLastName"].ToString();
            // Nullable ID columns in this method share one pattern: DBNull gives
            // innConstants.DefaultIDMinusOne, and any other value is converted through its string
            // form, so non-numeric text throws FormatException.
            this.FrequentGuestID = Convert.IsDBNull(dtReservationDetails.Rows[0]["frequentGuestID"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dtReservationDetails.Rows[0]["frequentGuestID"].ToString());
            this.CompanyName = dtReservationDetails.Rows[0]["companyName"].ToString();
            this.TravelAgentName = dtReservationDetails.Rows[0]["travelAgentAccountName"].ToString();
            // AccountID and CompanyID are both read from the accountID column, one kept as text
            // and one as an integer, each with the matching string or integer form of the
            // minus-one default for DBNull.
            this.AccountID = Convert.IsDBNull(dtReservationDetails.Rows[0]["accountID"]) ? innConstants.DefaultIDMinusOneString : dtReservationDetails.Rows[0]["accountID"].ToString();
            this.CompanyID = Convert.IsDBNull(dtReservationDetails.Rows[0]["accountID"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dtReservationDetails.Rows[0]["accountID"].ToString());
            this.TravelAgentID = Convert.IsDBNull(dtReservationDetails.Rows[0]["travelAgentID"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dtReservationDetails.Rows[0]["travelAgentID"].ToString());
            this.HouseAccountID = Convert.IsDBNull(dtReservationDetails.Rows[0]["houseAccountID"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dtReservationDetails.Rows[0]["houseAccountID"].ToString());
            this.GCAccountID = Convert.IsDBNull(dtReservationDetails.Rows[0]["gcAccountID"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dtReservationDetails.Rows[0]["gcAccountID"].ToString());
            this.gcID = Convert.IsDBNull(dtReservationDetails.Rows[0]["gcID"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dtReservationDetails.Rows[0]["gcID"].ToString());
            this.specialInstructions = dtReservationDetails.Rows[0]["specialInstructions"].ToString();
            // This tests for empty text rather than DBNull; DBNull.Value.ToString() returns an
            // empty string, so a null sourceID also ends up as 0.
            this.sourceID = dtReservationDetails.Rows[0]["sourceID"].ToString().Equals(string.Empty) ? 0 : Convert.ToInt32(dtReservationDetails.Rows[0]["sourceID"].ToString());
            // A direct unboxing cast, so this column must hold a bit value; DBNull here throws
            // InvalidCastException.
            this.IsUseMailInfoChecked = (bool)dtReservationDetails.Rows[0]["useMailingInfo"];
            this.DoNotMove = dtReservationDetails.Rows[0]["doNotMove"].ToString();
            // A null isGroup column counts as not a group, and the conversion runs only when the
            // value is present.
            this.isGroup = !Convert.IsDBNull(dtReservationDetails.Rows[0]["isGroup"]) && Convert.ToBoolean(dtReservationDetails.Rows[0]["isGroup"]);
            // The chained assignment stores the same billing account value in OldCreditCardNumber,
            // billingAccountNo and TokenNumber. If the converted value is empty the result is
            // string.Empty; otherwise Utils.getValueForDataColumn is called again and its text is
            // kept.
            this.OldCreditCardNumber = this.billingAccountNo = this.TokenNumber = Convert.ToString(Utils.getValueForDataColumn(dtReservationDetails.Rows[0]["billingAccountNumber"])) == string.Empty ? string.Empty : Utils.getValueForDataColumn(dtReservationDetails.Rows[0]["billingAccountNumber"]).ToString();
            ccLast4digits = Convert.ToString(Utils.getValueForDataColumn(dtReservationDetails.Rows[0]["cclast4digits"])) == string.Empty ? string.Empty : Utils.getValueForDataColumn(dtReservationDetails.Rows[0]["cclast4digits"]).ToString();
            this.BillingCreditCardExpDate = dtReservationDetails.Rows[0]["dateExpiration"].ToString();
            // A null taxExempt column gives false; otherwise the text form ("True" or "False" for
            // a bit column) is parsed by Convert.ToBoolean.
            this.IsTaxExempt = !Convert.IsDBNull(dtReservationDetails.Rows[0]["taxExempt"]) && Convert.ToBoolean(dtReservationDetails.Rows[0]["taxExempt"].ToString());
            this.TaxExemptID = dtReservationDetails.Rows[0]["taxExemptID"].ToString();
            this.BillingNotes = dtReservationDetails.Rows[0]["cvvCode"].ToString(); // This is currently used to store the Notes corresponding to the Billing Information.
            // The guest counts have no DBNull handling: an empty value makes Convert.ToInt32 throw
            // FormatException, so these columns must always be filled.
            this.Adults = Convert.ToInt32(dtReservationDetails.Rows[0]["numberOfAdults"].ToString());
            this.childern = Convert.ToInt32(dtReservationDetails.Rows[0]["numberOfChildren"].ToString());
            // The stay dates are passed as text through getClientDate and only then parsed, so
            // whatever getClientDate returns must be a date string that Convert.ToDateTime accepts
            // under the current culture.
            this.StartDate = Convert.ToDateTime(getClientDate(dtReservationDetails.Rows[0]["dateStart"].ToString()));
            this.endDate = Convert.ToDateTime(getClientDate(dtReservationDetails.Rows[0]["dateEnd"].ToString()));
            this.EarlyCheckout = Convert.IsDBNull(dtReservationDetails.Rows[0]["earlyCheckOut"].ToString()) ? string.Empty : dtReservationDetails.Rows[0]["earlyCheckOut"].ToString();
            this.billingTypeId = dtReservationDetails.Rows[0]["billingTypeID"].ToString();
            this.billingTypeName = dtReservationDetails.Rows[0]["billingTypeName"].ToString();
            this.PaymentReferenceID = dtReservationDetails.Rows[0]["paymentReferenceID"].ToString();
            this.guestSalutation = Convert.IsDBNull(dtReservationDetails.Rows[0]["Salutation"].ToString()) ? string.Empty : dtReservationDetails.Rows[0]["Salutation"].ToString().Trim();

            // Market segment and referral values fall back to 0 on DBNull and are otherwise
            // converted straight from the column object.
            this.MarketSegmentValue = Convert.IsDBNull(dtReservationDetails.Rows[0]["marketSegmentValue"]) ? 0 : Convert.ToInt32(dtReservationDetails.Rows[0]["marketSegmentValue"]); ;
            this.referralsValue = Convert.IsDBNull(dtReservationDetails.Rows[0]["referralsValue"])?0: Convert.ToInt32(dtReservationDetails.Rows[0]["referralsValue"]); ;
            // userId and UserUpdate receive the same value, and a null UserUpdate column gives 0
            // for both.
            this.userId = this.UserUpdate = Convert.IsDBNull(dtReservationDetails.Rows[0]["UserUpdate"])?0: Convert.ToInt32(dtReservationDetails.Rows[0]["UserUpdate"]);
            // A null dateupdate falls back to the current time, sent through getClientDate like
            // the stored value. UserUpdateDate below is computed again by the same rule rather
            // than copied from this field.
            this.DateUpdate = Convert.IsDBNull(dtReservationDetails.Rows[0]["dateupdate"])?Convert.ToDateTime(getClientDate(DateTime.Now.ToString())): Convert.ToDateTime(getClientDate(dtReservationDetails.Rows[0]["dateupdate"].ToString()));
            this.DateLastUpdated = DateUpdate;
            this.userUpdateName = Convert.IsDBNull(dtReservationDetails.Rows[0]["loginid"])?string.Empty: dtReservationDetails.Rows[0]["loginid"].ToString();
            this.UserUpdateDate = Convert.IsDBNull(dtReservationDetails.Rows[0]["dateupdate"])?Convert.ToDateTime(getClientDate(DateTime.Now.ToString())): Convert.ToDateTime(getClientDate(dtReservationDetails.Rows[0]["dateupdate"].ToString()));
            this.RatePlanID = Convert.IsDBNull(dtReservationDetails.Rows[0]["rateplanid"]) ? string.Empty : Convert.ToString(dtReservationDetails.Rows[0]["rateplanid"]);
            this.RatePlanName = Convert.IsDBNull(dtReservationDetails.Rows[0]["rateplanName"]) ? string.Empty : Convert.ToString(dtReservationDetails.Rows[0]["rateplanName"]);
            this.PromoCode = Convert.IsDBNull(dtReservationDetails.Rows[0]["ratePromoCode"]) ? string.Empty : Convert.ToString(dtReservationDetails.Rows[0]["ratePromoCode"]);
            // Convert.ToString returns an empty string for null, so ExtConfirmationNumber is never
            // null after this line.
            this.ExtConfirmationNumber = Convert.ToString(Utils.getValueForDataColumn(dtReservationDetails.Rows[0]["extConfirmationNumber"]));
            this.BlockID = Convert.IsDBNull(dtReservationDetails.Rows[0]["blockID"]) ? innConstants.DefaultIDMinusOneString : dtReservationDetails.Rows[0]["blockID"].ToString();
            // The block flags are parsed from text with no DBNull check, so both columns must hold
            // integers.
            this.IsBlockedRes = Convert.ToInt32(dtReservationDetails.Rows[0]["isBlockedRes"].ToString());
            this.IsPickedRes = Convert.ToInt32(dtReservationDetails.Rows[0]["isPickedRes"].ToString());
            this.RoomBlockStatus = Convert.IsDBNull(dtReservationDetails.Rows[0]["blockRes_status"])?innConstants.DefaultIDMinusOneString:Convert.ToString(dtReservationDetails.Rows[0]["blockRes_status"]);
            this.marketsegmentName = Convert.IsDBNull(dtReservationDetails.Rows[0]["marketSegment"]) ? string.Empty : Convert.ToString(dtReservationDetails.Rows[0]["marketSegment"]);
            this.ReferralName = Convert.IsDBNull(dtReservationDetails.Rows[0]["referral"]) ? string.Empty : Convert.ToString(dtReservationDetails.Rows[0]["referral"]);
            this.CancellationNumber = dtReservationDetails.Rows[0]["cancellationNumber"].ToString();
            // These three columns are converted straight from the column object; DBNull throws
            // InvalidCastException, so each column must always hold a value.
            this.AdhocRateAmount = Convert.ToDouble(dtReservationDetails.Rows[0]["adhocRateAmount"]);
            this.TransferReservationID = Convert.ToInt32(dtReservationDetails.Rows[0]["transferResID"]);
            this.SubSourceID = Convert.ToInt32(dtReservationDetails.Rows[0]["subSourceID"]);
            // The booking audit fields are read only when bAllResDetails is true; otherwise they
            // keep whatever values the object already held, and the three columns need not be
            // present in the table.
            if (bAllResDetails)
            {
                this.BookedOn = dtReservationDetails.Rows[0]["bookedon"].ToString();
                this.UserBooked = dtReservationDetails.Rows[0]["userbooked"].ToString();
                this.userBookedName = dtReservationDetails.Rows[0]["userbookedname"].ToString();
            }

        }

        /// <summary>
        /// Fills the same reservation fields for a group booking built from a RoomBlock. Identity,
        /// account and billing fields get empty or innConstants.DefaultIDMinusOne values, and the
        /// guest first name becomes innConstants.GroupName. Source, user and client come from
        /// SessionData. Only the stay fields (guest counts, dates, rate plan, promo code and ad hoc
        /// amount) come from rBlock.RoomBlockStayInformation. Fields this overload never assigns,
        /// such as gcID, GCAccountID, BlockID, RatePlanName and CancellationNumber, keep whatever
        /// the object already held.
        /// </summary>
        private void loadReservationDetails(RoomBlock rBlock)
        {
            this.ReservationStatusValue = 13.ToString();
            this.confirmationNumber = innConstants.DefaultIDMinusOneString;
            this.GuestFirstName = innConstants.GroupName;
            this.guestLastName = string.Empty;
            this.FrequentGuestID = innConstants.DefaultIDMinusOne;
            this.CompanyName = innConstants.DefaultIDMinusOneString;
            this.TravelAgentName = innConstants.DefaultIDMinusOneString;
            this.AccountID = innConstants.DefaultIDMinusOneString;
            this.CompanyID = innConstants.DefaultIDMinusOne;
            this.TravelAgentID = innConstants.DefaultIDMinusOne;
            this.HouseAccountID = innConstants.DefaultIDMinusOne;
            this.specialInstructions = string.Empty;
            // Source, user, client and update-user name come from the current session rather than
            // from the block.
            this.sourceID = SessionData.SourceID;
            this.IsUseMailInfoChecked = true;
            this.DoNotMove = false.ToString();
            this.isGroup = true;
            this.billingAccountNo = string.Empty;
            this.BillingCreditCardExpDate = string.Empty;
            this.IsTaxExempt = false;
            this.TaxExemptID = string.Empty;
            this.BillingNotes = string.Empty;
            // Adults falls back to 0 only on DBNull; any other value is converted with
            // Convert.ToInt32.
            this.Adults = Convert.IsDBNull(rBlock.RoomBlockStayInformation.Adults) ? 0 : Convert.ToInt32(rBlock.RoomBlockStayInformation.Adults);
            // Children is text, and Convert.ToInt32 on an empty string throws FormatException, so
            // an empty value is mapped to 0 before any conversion is tried.
            if (rBlock.RoomBlockStayInformation.Children != string.Empty)
            {
                this.childern = Convert.IsDBNull(rBlock.RoomBlockStayInformation.Children) ? 0 : Convert.ToInt32(rBlock.RoomBlockStayInformation.Children);
            }
            else
            {
                this.childern = 0;
            }
            
            // A missing arrive or depart date becomes DateTime.Now directly. Unlike DateUpdate,
            // these fallback values are not passed through getClientDate.
            this.StartDate = Convert.IsDBNull(rBlock.RoomBlockStayInformation.ArriveDate) ? DateTime.Now : Convert.ToDateTime(rBlock.RoomBlockStayInformation.ArriveDate);
            this.endDate = Convert.IsDBNull(rBlock.RoomBlockStayInformation.DepartDate) ? DateTime.Now : Convert.ToDateTime(rBlock.RoomBlockStayInformation.DepartDate);
            this.EarlyCheckout = string.Empty;
            this.billingTypeId = string.Empty;
            this.billingTypeName = string.Empty;
            this.PaymentReferenceID = string.Empty;
            this.guestSalutation = string.Empty;
            this.MarketSegmentValue = 0;
            this.referralsValue = 0;
            this.userId = this.UserUpdate = SessionData.UserID;
            // Update timestamps are the current time passed through getClientDate, and
            // DateLastUpdated mirrors DateUpdate.
            this.DateUpdate = Convert.ToDateTime(getClientDate(DateTime.Now.ToString()));
            this.DateLastUpdated = DateUpdate;
            this.userUpdateName = innUserContainer.UserName;
            this.UserUpdateDate = Convert.ToDateTime(getClientDate(DateTime.Now.ToString()));
            this.RatePlanID = Convert.IsDBNull(rBlock.RoomBlockStayInformation.RatePlanID) ? string.Empty : Convert.ToString(rBlock.RoomBlockStayInformation.RatePlanID);
            this.PromoCode = Convert.IsDBNull(rBlock.RoomBlockStayInformation.PromoCode) ? string.Empty : Convert.ToString(rBlock.RoomBlockStayInformation.PromoCode);
            this.InnClientID = SessionData.ClientID;
            this.ExtConfirmationNumber = string.Empty;
            // The block's ad hoc amount is copied only when the rate plan ID converts to 574 and
            // the amount differs from innConstants.DEFAULTIDZERO. In every other case
            // AdhocRateAmount keeps its previous value.
            if (Convert.ToInt32(this.RatePlanID) == 574 && rBlock.AdhocRateAmount != innConstants.DEFAULTIDZERO)
            {
                this.AdhocRateAmount = rBlock.AdhocRateAmount;
            }
        }

        /// <summary>
        /// This works the same way like LoadReservationDetails() method, but this is optimized
        /// to use the dataTable that is fetched from the database
        /// </summary>
        /// <param name="dtRoomDetails"></param>
        /// <param name="folioObj"></param>
        public void loadRoomDetails(DataTable dtRoomDetails, FolioClass folioObj)
        {
            // Property and client values are taken from row 0 only, on the assumption that every
            // room row shares them; with no rows these fields keep their previous values.
            if (dtRoomDetails.Rows.Count >= 1)
            {
                this.PropertyID = Convert.ToInt32(dtRoomDetails.Rows[0]["propertyID"].ToString());
                this.TownID = Convert.ToInt32(dtRoomDetails.Rows[0]["townID"].ToString());
                this.PropertyName = dtRoomDetails.Rows[0]["propertyName"].ToString();
                this.InnClientID = Convert.IsDBNull(dtRoomDetails.Rows[0]["clientID"]) ? 0 : Convert.ToInt32(dtRoomDetails.Rows[0]["clientID"]);
            }
            // Both lists are replaced even when the table is empty, so zero rows leave
            // RoomsAssignmentList empty. reservDetails is rebuilt by setReservDetailslist at the
            // end of this method.
            RoomsAssignmentList = new ArrayList();
            reservDetails = new ArrayList();
            if (dtRoomDetails.Rows.Count >= 1)
            {
                for (int i = 0; i < dtRoomDetails.Rows.Count; i++)
                {
                    // Each row becomes a RoomAssignment through the folio overload. Stay dates,
                    // guest counts and ReservationID come from the object, so
                    // loadReservationDetails must already have run. Room, property, block and
                    // room-set values come from the row. dateEffective passes through
                    // getClientDate and is formatted with Global.strDateFormat here, then parsed
                    // again by the final overload. Every row also triggers one
                    // folioObj.GetRateNameAndAmount lookup.
                    RoomsAssignmentList.Add(fillRoomAssignmentObjectList(folioObj, StartDate.ToString(Global.strDateFormat), endDate.ToString(Global.strDateFormat),
                                                     Adults.ToString(), childern.ToString(), Convert.ToString(ReservationID), dtRoomDetails.Rows[i]["roomClassID"].ToString(), dtRoomDetails.Rows[i]["roomID"].ToString(), dtRoomDetails.Rows[i]["roomNumber"].ToString(),
                                                     dtRoomDetails.Rows[i]["propertyID"].ToString(), dtRoomDetails.Rows[i]["propertyName"].ToString(), DateTime.Parse(getClientDate(dtRoomDetails.Rows[i]["dateEffective"].ToString())).ToString(Global.strDateFormat),
                                                     dtRoomDetails.Rows[i]["roomClassName"].ToString(), dtRoomDetails.Rows[i]["roomDisplayName"].ToString(),dtRoomDetails.Rows[i]["blockID"].ToString(),dtRoomDetails.Rows[i]["roomSetId"].ToString()));
                }

                // IsRoomsSplit is recomputed only when rows exist; with an empty table it keeps
                // its previous value.
                IsRoomsSplit = checkForSplitRooms(dtRoomDetails);
            }
            // SavedRoomsList references the same DataTable object that was passed in, so later
            // changes to that table are seen through SavedRoomsList.
            SavedRoomsList = dtRoomDetails;

            // RoomID and RoomClassID describe a single room only: with exactly one row they come
            // from that row, while zero rows or several rooms set both to 0.
            if (dtRoomDetails.Rows.Count == 1)
            {
                RoomID = Convert.ToInt32(dtRoomDetails.Rows[0]["roomID"].ToString());
                RoomClassID = Convert.ToInt32(dtRoomDetails.Rows[0]["roomClassID"].ToString());
            }
            else
            {
                RoomID = 0;
                RoomClassID = 0;
            }

            // This rebuild must run after the property fields above are set, because PropertyID
            // and PropertyName are copied into the list.
            setReservDetailslist();
        }

        /// <summary>
        /// This method creates ArrayList for Reservation detai
        /// like arrival date,departDate,etc..
        /// </summary>
        public void setReservDetailslist()
        {
            // The list is positional: adults, children, start date, end date, property ID,
            // property name, number of days and early checkout text, in that order. Any code that
            // reads it by index depends on this order, and every call discards the old list.
            reservDetails = new ArrayList();

            reservDetails.Add(Adults);
            reservDetails.Add(childern);
            reservDetails.Add(StartDate.ToString());
            reservDetails.Add(endDate.ToString());
            reservDetails.Add(PropertyID);
            reservDetails.Add(PropertyName);
            // The day count keeps fractions. For example, a start of 10 March 14:00 and an end of
            // 13 March 11:00 give 2 days and 21 hours, stored as "2.875"; two dates that are both
            // at midnight, three days apart, give "3".
            TimeSpan tsRateDays = endDate - StartDate;
            reservDetails.Add(tsRateDays.TotalDays.ToString());
            reservDetails.Add(EarlyCheckout);

        }

        /// <summary>
        /// This method will fill the object with the values and 
        /// will return "RoomAssignment" object
        /// </summary>
        /// <param name="pStartDate"></param>
        /// <param name="pEndDate"></param>
        /// <param name="pAdults"></param>
        /// <param name="pChildern"></param>
        /// <param name="pReservationID"></param>
        /// <param name="pRoomClassID"></param>
        /// <param name="pRoomID"></param>
        /// <param name="pRoomNumber"></param>
        /// <param name="pPropertyID"></param>
        /// <param name="pPropertyName"></param>
        /// <param name="pDateEffective"></param>
        /// <param name="pRoomClassName"></param>
        /// <param name="pRoomDisplayName"></param>
        /// <returns>RoomAssignment</returns>
        public RoomAssignment fillRoomAssignmentObjectList(FolioClass folioObj,string pStartDate, string pEndDate, string pAdults,
                                                     string pChildern, string pReservationID, string pRoomClassID, string pRoomID, string pRoomNumber,
                                                     string pPropertyID, string pPropertyName, string pDateEffective, 
                                                     string pRoomClassName, string pRoomDisplayName)
        {
            // Delegates to the folio overload that takes block and room-set IDs, passing
            // innConstants.DefaultIDMinusOneString for both.
            return fillRoomAssignmentObjectList(folioObj, pStartDate, pEndDate, pAdults,
                                                     pChildern, pReservationID, pRoomClassID, pRoomID, pRoomNumber,
                                                     pPropertyID, pPropertyName, pDateEffective,
                                                     pRoomClassName, pRoomDisplayName, innConstants.DefaultIDMinusOneString,
                                                     innConstants.DefaultIDMinusOneString);
               

        }

        /// <summary>
        /// Used when the caller already knows the rate ID, name and value, so no folio lookup
        /// happens; block and room-set IDs again default to innConstants.DefaultIDMinusOneString.
        /// </summary>
        public RoomAssignment fillRoomAssignmentObjectList(string pStartDate, string pEndDate, string pAdults,
                                                     string pChildern, string pReservationID, string pRoomClassID, string pRoomID, string pRoomNumber,
                                                     string pPropertyID, string pPropertyName, string pDateEffective, string pRateID, string pRateName, string pRateValue,
                                                     string pRoomClassName, string pRoomDisplayName)
        {
            return fillRoomAssignmentObjectList(pStartDate, pEndDate, pAdults, pChildern, pReservationID, pRoomClassID, pRoomID, pRoomNumber, 
                pPropertyID, pPropertyName, pDateEffective, pRateID, pRateName, pRateValue, pRoomClassName, pRoomDisplayName, 
                innConstants.DefaultIDMinusOneString, innConstants.DefaultIDMinusOneString);
        }

        public RoomAssignment fillRoomAssignmentObjectList(FolioClass folioObj,string pStartDate, string pEndDate, string pAdults,
                                                     string pChildern, string pReservationID, string pRoomClassID, string pRoomID, string pRoomNumber,
                                                     string pPropertyID, string pPropertyName, string pDateEffective,
                                                     string pRoomClassName, string pRoomDisplayName,string pBlockID,string pRoomSetID)
        {
            // The ArrayList created on the line above is replaced by the lookup result. pRoomID
            // must be numeric, or Convert.ToInt32 throws FormatException before the lookup.
            ArrayList rateInfo = new ArrayList();
            rateInfo = folioObj.GetRateNameAndAmount(Convert.ToInt32(pRoomID), pDateEffective);

            return fillRoomAssignmentObjectList(pStartDate, pEndDate, pAdults, pChildern, pReservationID, pRoomClassID, pRoomID, pRoomNumber,
                pPropertyID, pPropertyName, pDateEffective, rateInfo[0].ToString(), rateInfo[0].ToString() == innConstants.DefaultIDMinusOneString ? "Multiple Rates" : rateInfo[1].ToString(), String.Format("{0:F2}", rateInfo[2].ToString()),
                pRoomClassName, pRoomDisplayName, pBlockID, pRoomSetID);
        }

        public RoomAssignment fillRoomAssignmentObjectList(string pStartDate, string pEndDate, string pAdults,
                                                     string pChildern, string pReservationID, string pRoomClassID, string pRoomID, string pRoomNumber,
                                                     string pPropertyID, string pPropertyName, string pDateEffective, string pRateID, string pRateName, string pRateValue,
                                                     string pRoomClassName, string pRoomDisplayName, string pBlockID, string pRoomSetID)
        {
            // Every overload ends here. pAdults and pChildern are stored as maxAdults and
            // maxChildren, and the other values are copied as given. pDateEffective is parsed with
            // DateTime.Parse and reformatted with Global.strDateFormat, so text that does not
            // parse under the current culture throws FormatException.
            return new RoomAssignment()
            {
                ArriveDate = pStartDate,
                DepartDate = pEndDate,
                roomClassID = pRoomClassID,
                roomID = pRoomID,
                roomNumber = pRoomNumber,
                maxAdults = pAdults,
                maxChildren = pChildern,
                ReservationID = pReservationID,
                propertyID = pPropertyID,
                propertyName = pPropertyName,
                rateID = pRateID,
                rateName = pRateName,
                rateValue = pRateValue,
                roomClassName = pRoomClassName,
                roomDisplayName = pRoomDisplayName,
                dateEffective = DateTime.Parse(pDateEffective).ToString(Global.strDateFormat),
                BlockID=pBlockID,
                RoomSetID=pRoomSetID
            };
        }



        /// <summary>
        ///This method loads the mailing and billing details
        ///into the appropriate Class variables
        /// </summary>
        /// <param name="dtMailAndBillDetails"></param>
        private void loadMailingAndBillingDetails(DataTable dtMailAndBillDetails)
        {
            // A null or empty table leaves every contact field unchanged. Row 0 holds the mailing
            // contact and row 1 the billing contact, so a non-empty table must contain both rows.
            if (dtMailAndBillDetails != null && dtMailAndBillDetails.Rows.Count > 0)
            {
                this.ContactFirstName = dtMailAndBillDetails.Rows[0]["contactFirstName"].ToString();
                ContactLastName = dtMailAndBillDetails.Rows[0]["contactLastName"].ToString();
                // Phone and fax numbers are passed through Utils.ReplaceRepeatedSpecialCharacter,
                // while extensions, postal code and country codes are only trimmed.
                Mailing_phoneNumber = Utils.ReplaceRepeatedSpecialCharacter(dtMailAndBillDetails.Rows[0]["phoneNumber"].ToString());
                Mailing_phoneExtention = dtMailAndBillDetails.Rows[0]["phoneExtension"].ToString().Trim();
                Mailing_altPhoneNumber = Utils.ReplaceRepeatedSpecialCharacter(dtMailAndBillDetails.Rows[0]["altPhoneNumber"].ToString());
                Mailing_altPhoneExtention = dtMailAndBillDetails.Rows[0]["altPhoneExtension"].ToString().Trim();
                Mailing_faxNumber = Utils.ReplaceRepeatedSpecialCharacter(dtMailAndBillDetails.Rows[0]["faxNumber"].ToString());
                Mailing_faxExtention = dtMailAndBillDetails.Rows[0]["faxExtension"].ToString().Trim();
                MailingEmail = dtMailAndBillDetails.Rows[0]["email"].ToString();
                MailingAddress1 = dtMailAndBillDetails.Rows[0]["address1"].ToString();
                MailingAddress2 = dtMailAndBillDetails.Rows[0]["address2"].ToString();
                this.mailingAddress3 = dtMailAndBillDetails.Rows[0]["address3"].ToString();
                MailingCity = dtMailAndBillDetails.Rows[0]["city"].ToString();
                // A null country becomes "1" and a null territory becomes innConstants.SELECT; the
                // billing fields below use the same defaults.
                MailingCountryID = Convert.IsDBNull(dtMailAndBillDetails.Rows[0]["countryID"]) ? 1.ToString() : dtMailAndBillDetails.Rows[0]["countryID"].ToString();
                MailingTerritoryId = Convert.IsDBNull(dtMailAndBillDetails.Rows[0]["territoryID"]) ? innConstants.SELECT : dtMailAndBillDetails.Rows[0]["territoryID"].ToString();
                MailingPostalCode = dtMailAndBillDetails.Rows[0]["postalCode"].ToString().Trim();
                this.Mailing_altPhonecountryCode = Convert.IsDBNull(dtMailAndBillDetails.Rows[0]["altPhoneCountryCode"]) ? string.Empty : dtMailAndBillDetails.Rows[0]["altPhoneCountryCode"].ToString().Trim();
                this.Mailing_phoneCountryCode = Convert.IsDBNull(dtMailAndBillDetails.Rows[0]["PhoneCountryCode"]) ? string.Empty : dtMailAndBillDetails.Rows[0]["PhoneCountryCode"].ToString().Trim();
                this.mailing_faxCountryCode = Convert.IsDBNull(dtMailAndBillDetails.Rows[0]["faxCountryCode"]) ? string.Empty : dtMailAndBillDetails.Rows[0]["faxCountryCode"].ToString().Trim();

                // The billing fields follow the same rules as the mailing fields but are read from
                // row 1.
                this.Billing_FirstName = dtMailAndBillDetails.Rows[1]["contactFirstName"].ToString();
                Billing_LastName = dtMailAndBillDetails.Rows[1]["contactLastName"].ToString();
                Billing_phoneNumber = Utils.ReplaceRepeatedSpecialCharacter(dtMailAndBillDetails.Rows[1]["phoneNumber"].ToString());
                Billing_phoneExtention = dtMailAndBillDetails.Rows[1]["phoneExtension"].ToString().Trim();
                Billing_altPhoneNumber = Utils.ReplaceRepeatedSpecialCharacter(dtMailAndBillDetails.Rows[1]["altPhoneNumber"].ToString());
                Billing_altPhoneExtention = dtMailAndBillDetails.Rows[1]["altPhoneExtension"].ToString().Trim();
                Billing_faxNumber = Utils.ReplaceRepeatedSpecialCharacter(dtMailAndBillDetails.Rows[1]["faxNumber"].ToString());
                this.billing_faxExtention = dtMailAndBillDetails.Rows[1]["faxExtension"].ToString().Trim();
                BillingEmail = dtMailAndBillDetails.Rows[1]["email"].ToString();
                BillingAddress1 = dtMailAndBillDetails.Rows[1]["address1"].ToString();
                BillingAddress2 = dtMailAndBillDetails.Rows[1]["address2"].ToString();
                this.billingAddress3 = dtMailAndBillDetails.Rows[1]["address3"].ToString();
                BillingCity = dtMailAndBillDetails.Rows[1]["city"].ToString();
                BillingCountryID = Convert.IsDBNull(dtMailAndBillDetails.Rows[1]["countryID"]) ? 1.ToString() : dtMailAndBillDetails.Rows[1]["countryID"].ToString();
                this.Billing_altPhonecountryCode = Convert.IsDBNull(dtMailAndBillDetails.Rows[1]["altPhoneCountryCode"]) ? string.Empty : dtMailAndBillDetails.Rows[1]["altPhoneCountryCode"].ToString().Trim();
                this.Billing_phoneCountryCode = Convert.IsDBNull(dtMailAndBillDetails.Rows[1]["PhoneCountryCode"]) ? string.Empty : dtMailAndBillDetails.Rows[1]["PhoneCountryCode"].ToString().Trim();
                this.billing_faxCountryCode = Convert.IsDBNull(dtMailAndBillDetails.Rows[1]["faxCountryCode"]) ? string.Empty : dtMailAndBillDetails.Rows[1]["faxCountryCode"].ToString().Trim();
                BillingTerritoryId = Convert.IsDBNull(dtMailAndBillDetails.Rows[1]["territoryID"]) ? innConstants.SELECT : dtMailAndBillDetails.Rows[1]["territoryID"].ToString();
                BillingPostalCode = dtMailAndBillDetails.Rows[1]["postalCode"].ToString().Trim();
                // Both salutations are set last and trimmed, the billing one from row 1 and the
                // mailing one from row 0.
                this.BillingSalutation = Convert.IsDBNull(dtMailAndBillDetails.Rows[1]["salutation"].ToString()) ? string.Empty : dtMailAndBillDetails.Rows[1]["salutation"].ToString().Trim();
                this.MailingSalutation = Convert.IsDBNull(dtMailAndBillDetails.Rows[0]["salutation"].ToString()) ? string.Empty : dtMailAndBillDetails.Rows[0]["salutation"].ToString().Trim();
            }
        }

        /// <summary>
        /// Only a true isGroupReservation clears the contact fields; false leaves them as they
        /// were. Country becomes "1" as in the table overload, but territory becomes empty here
        /// rather than innConstants.SELECT.
        /// </summary>
        private void loadMailingAndBillingDetails(bool isGroupReservation)
        {

            if (isGroupReservation)
            {
                ContactFirstName = string.Empty;
                ContactLastName = string.Empty;
                Mailing_phoneNumber = string.Empty;
                Mailing_phoneExtention = string.Empty;
                Mailing_altPhoneNumber = string.Empty;
                Mailing_altPhoneExtention = string.Empty;
                Mailing_faxNumber = string.Empty;
                Mailing_faxExtention = string.Empty;
                MailingEmail = string.Empty;
                MailingAddress1 = string.Empty;
                MailingAddress2 = string.Empty;
                this.mailingAddress3 = string.Empty;
                MailingCity = string.Empty;
                MailingCountryID = 1.ToString();
                MailingTerritoryId = string.Empty;
                MailingPostalCode = string.Empty;
                this.Mailing_altPhonecountryCode = string.Empty;
                this.Mailing_phoneCountryCode = string.Empty;
                this.mailing_faxCountryCode = string.Empty;

                this.Billing_FirstName = string.Empty;
                Billing_LastName = string.Empty;
                Billing_phoneNumber = string.Empty;
                Billing_phoneExtention = string.Empty;
                Billing_altPhoneNumber = string.Empty;
                Billing_altPhoneExtention = string.Empty;
                Billing_faxNumber = string.Empty;
                this.billing_faxExtention = string.Empty;
                BillingEmail = string.Empty;
                BillingAddress1 = string.Empty;
                BillingAddress2 = string.Empty;
                this.billingAddress3 = string.Empty;
                BillingCity = string.Empty;
                BillingCountryID = 1.ToString();
                this.Billing_altPhonecountryCode = string.Empty;
                this.billing_faxCountryCode = string.Empty;
                this.Billing_phoneCountryCode = string.Empty;
                BillingTerritoryId = string.Empty;
                BillingPostalCode = string.Empty;
                this.BillingSalutation = string.Empty;
                this.MailingSalutation = string.Empty;
            }
        }



        /// <summary>
        /// Creates the default master folio for the reservation. For an existing reservation
        /// the settings of its default folio are loaded from the database.
        /// </summary>
        public void createDefaultFolio()
        {
            // These locals hold the settings used for a new reservation; for an existing
            // reservation they are overwritten from the stored default folio before the FolioClass
            // is built.
            int folioDefaultSetting;
            string defaultFolioName = innConstants.defaultReservationFolioName;
            string defaultFolioDescription = innConstants.defaultReservationFolioDescription;
            double creditlimit = 0;
            int accessLevel = innConstants.DefaultIDMinusOne;
            int movieRestrictions = innConstants.DEFAULTIDZERO;
            bool posPosting = true;
            string routingOption = Convert.ToString(0);
            DataSet dsFolioDetails = null;

            // A ReservationID equal to innConstants.defaultReservationID marks a reservation not
            // yet saved. It gets setting 3 and no database query; a saved one gets 0 and has its
            // folio data loaded.
            if ((this.ReservationID == innConstants.defaultReservationID))
                folioDefaultSetting = 3;
            else
            {
                folioDefaultSetting = 0;
                // getFolios returns a DataSet in which this code reads folio rows from table 0 and
                // payment rows from table 1.
                FolioQueries fQueries = new FolioQueries(ConnInnUtils);
                dsFolioDetails = fQueries.getFolios(ReservationID, innConstants.DefaultIDMinusOne);
                if (dsFolioDetails != null && dsFolioDetails.Tables != null && dsFolioDetails.Tables.Count > 0 && dsFolioDetails.Tables[0].Rows.Count > 0)
                {
                    // The first row whose isDefault equals innConstants.MasterFolio is used. If no
                    // row matches, Select returns an empty array and indexing it throws
                    // IndexOutOfRangeException, so a saved reservation must have such a folio.
                    DataRow defaultRowFolio = dsFolioDetails.Tables[0].Select(string.Concat("isDefault=", innConstants.MasterFolio).ToString())[0];
                    defaultFolioName = defaultRowFolio["folioName"].ToString();
                    defaultFolioDescription = defaultRowFolio["folioDescription"].ToString();
                    this.PropertyID = Convert.ToInt32(defaultRowFolio["propertyID"].ToString());//This line is added for identifying the propertyID corresponding to the first folio if the reservation is a Group reservation.
                    this.fQueries = null; //This line is added so that there is no conflict while creating the connection object with the fQueries object
                    // A null accessLevel falls back to minus one and a null movieRestrictions to
                    // zero, but a null posPosting counts as true, matching the default set above.
                    creditlimit = Convert.ToDouble(Utils.getValueForDataColumn(defaultRowFolio["creditlimit"]));
                    accessLevel = Convert.IsDBNull(defaultRowFolio["accessLevel"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(defaultRowFolio["accessLevel"]);
                    movieRestrictions = Convert.IsDBNull(defaultRowFolio["movieRestrictions"]) ? innConstants.DEFAULTIDZERO : Convert.ToInt32(defaultRowFolio["movieRestrictions"]);
                    posPosting = Convert.IsDBNull(defaultRowFolio["posPosting"]) || Convert.ToBoolean(defaultRowFolio["posPosting"]);
                    routingOption = Convert.ToString(Utils.getValueForDataColumn(defaultRowFolio["chargeRoutingOption"]));
                }
            }

            // PropertyID is read at this point, so for a saved reservation the folio uses the
            // property of its stored default folio, which was just written into this.PropertyID.
            ResMasterFolio = new FolioClass(this.ReservationID, 1, folioDefaultSetting,
                                          ConnInnUtils, defaultFolioName, defaultFolioDescription, 1, this.PropertyID, -1);

            // Parent links the folio back to this reservation. The limit, access, posting, routing
            // and movie settings are applied after construction, so they hold the loaded values,
            // or the defaults for a new reservation.
            ResMasterFolio.Parent = this;
            ResMasterFolio.CreditLimit = creditlimit;
            ResMasterFolio.AccessTelephoneLevel = accessLevel;
            ResMasterFolio.POSPosting = posPosting;
            ResMasterFolio.ChargeRoutingOption = routingOption;
            ResMasterFolio.MovieRestrictions = movieRestrictions;
            // dsFolioDetails is non-null only for a saved reservation, so a new reservation skips
            // the payment lookup. Payment and billing data come from table 1 and are selected by
            // the folio's FolioID.
            if (dsFolioDetails != null)
            {
                ResMasterFolio.getPaymentAndBillingInfo(ResMasterFolio.FolioID, dsFolioDetails.Tables[1]);
                // The first payment row for this folio supplies the billing type ID and name; if
                // no row matches, both keep the values the folio already had.
                DataRow[] drP = dsFolioDetails.Tables[1].Select("folioid = " + ResMasterFolio.FolioID);
                if (drP.Length > 0)
                {
                    ResMasterFolio.BillingTypeID = drP[0]["paymentTypeID"].ToString();
                    ResMasterFolio.BillingTypeName = drP[0]["paymentTypeName"].ToString();
                }
            }
            // instantiates an empty AccntFolios class
            AccntFolios = new FolioClasses();
            // AccntFolios starts with an empty Hashtable, and CurrentFolio is set to the same
            // FolioClass object as ResMasterFolio, not a copy.
            AccntFolios.HtFolioObjects = new Hashtable();
            CurrentFolio = ResMasterFolio;
        }


        /// <summary>
        /// Overloaded method to manage resolve the connection to database
        /// by receiving the connection object directly, instead of rebuilding
        /// the connection
        /// </summary>
        /// <param name="pconInnUtilsConnection"></param>
        public void createDefaultFolio(SqlConnection pconInnUtilsConnection)
        {
            // The given connection replaces ConnInnUtils before delegating, so the FolioQueries
            // and FolioClass created inside use it, and it remains the reservation's connection
            // after the call returns.
            ConnInnUtils = pconInnUtilsConnection;
            createDefaultFolio();
        }

        /// <summary>
        /// Empty function for now.
        /// </summary>
        public void createNotes()
        {
        }
    }
}
