using System;
namespace zenraLix.innUtilsV2
{
    /// <summary>
    /// Class representing pegasus entity.
    /// It contains all the data of the reservation such as
    /// Pegasus PMS property ID,reservation status,hf property id,rate plans,reservation source,booked rates
    /// airline frequent flyer numbers,Guaranteed policies,guest location details.
    /// Date of Batch,guest personal information and etc,.
    /// </summary>
    [Serializable()]
    public class PegasusEntity : GDSBase
    {

        /// <summary>
        /// All fields keep their initializers, so a default entity has empty strings, zero counts
        /// and today's date.
        /// </summary>
        public PegasusEntity()
            : base()
        {
        }

        ///<summary>
        /// This is the only this is used to find a pegasus property.
        ///</summary>
        private string hFPropertyID = string.Empty;

        ///<summary>
        /// This number is used to generate confirmation and send it to the PMS system.
        ///</summary>
        private string hFConfirmationNo = string.Empty;

        ///<summary>
        /// This number is used to cancel the reservation based on this number in the PMS.
        ///</summary>
        private string hFCancellationNo = string.Empty;

        ///<summary>
        /// First name of the guest.
        ///</summary>
        private string guestFirstName = string.Empty;

        ///<summary>
        /// Last name of the guest.
        ///</summary>
        private string guestLastName = string.Empty;

        ///<summary>
        /// Address of the guest property.
        ///</summary>
        private string guestAddressOne = string.Empty;

        ///<summary>
        /// Address of the guest property.
        ///</summary>
        private string guestAddressTwo = string.Empty;

        ///<summary>
        /// Address of the guest property.
        ///</summary>
        private string guestAddressThree = string.Empty;

        ///<summary>
        /// City of the guest.
        ///</summary>
        private string guestCity = string.Empty;

        ///<summary>
        /// State in which the guest stay
        ///</summary>
        private string guestState = string.Empty;

        ///<summary>
        /// Guest stay country.
        ///</summary>
        private string guestCountryID = string.Empty;

        ///<summary>
        /// Guest stay country name
        ///</summary>
        private string guestCountryName = string.Empty;

        ///<summary>
        /// Postal code of the guest residing at.
        ///</summary>
        private string postalCode = string.Empty;

        ///<summary>
        /// Phone number of the guest.
        ///</summary>
        private string guestPhone = string.Empty;

        ///<summary>
        /// Fax of the guest property.
        ///</summary>
        private string guestFax = string.Empty;

        ///<summary>
        /// Guest email address.
        ///</summary>
        private string guestEmailAddress = string.Empty;

        ///<summary>
        /// Credit card type of the user.
        ///</summary>
        private string creditCardType = string.Empty;

        ///<summary>
        /// Credit card number of the user.
        ///</summary>
        private string guaranteeNumber = string.Empty;

        ///<summary>
        /// Credit card expiration date of the user.
        ///</summary>
        private string creditCardExpirationDate = string.Empty;

        ///<summary>
        /// Credit card name of the user.
        ///</summary>
        private string guaranteeName = string.Empty;

        ///<summary>
        /// Number of adults.
        ///</summary>
        private int noOfAdults = innConstants.DEFAULTIDZERO;

        ///<summary>
        /// Number of childrens.
        ///</summary>
        private int noOfChildren = innConstants.DEFAULTIDZERO;

        ///<summary>
        /// Arrival date.
        ///</summary>
        private string arrivalDate = DateTime.Now.ToShortDateString();

        ///<summary>
        /// Departure date.
        ///</summary>
        private string departureDate = DateTime.Now.ToShortDateString();

        ///<summary>
        /// Number of nights stay.
        ///</summary>
        private int noOfNights = innConstants.DEFAULTIDZERO;

        /// <summary>
        /// zenraLix rate table which contains number of rate.
        /// This can be changes to different combinations.
        /// </summary>
        private string hFRatePlan = string.Empty;

        /// <summary>
        /// RateTable xml contains room type along with rate. We have to send it with a comma seperated
        /// one or muliple room types for single or multiple room reservations.
        /// </summary>
        private string hFRoomType = string.Empty;

        ///<summary>
        /// Number of rooms.
        ///</summary>
        private int noOfRooms = innConstants.DEFAULTIDZERO;

        ///<summary>
        /// Reservation status of the reservation.
        ///</summary>
        private string reservationStatus = string.Empty;

        ///<summary>
        /// Reservation source of the reservation.
        ///</summary>
        private string reservationSource = string.Empty;

        ///<summary>
        /// Reservation sub-source of the reservation.
        ///</summary>
        private string reservationSubSource = string.Empty;

        ///<summary>
        /// IATA number of the travel agency.
        ///</summary>
        private string travelAgentIATANumber = string.Empty;

        ///<summary>
        /// Travel agency name.
        ///</summary>
        private string travelAgentName = string.Empty;

        ///<summary>
        /// Travel agency address.
        ///</summary>
        private string travelAgentAddressOne = string.Empty;

        ///<summary>
        /// Travel agency address.
        ///</summary>
        private string travelAgentAddressTwo = string.Empty;

        ///<summary>
        /// Travel agency address.
        ///</summary>
        private string travelAgentAddressThree = string.Empty;

        ///<summary>
        /// Travel agency city.
        ///</summary>
        private string travelAgentCity = string.Empty;

        ///<summary>
        /// Travel agency state.
        ///</summary>
        private string travelAgentStateCode = string.Empty;

        ///<summary>
        /// Travel agency postal code.
        ///</summary>
        private string travelAgentPostalCode = string.Empty;

        ///<summary>
        /// Travel agency phone.
        ///</summary>
        private string travelAgentPhone = string.Empty;

        ///<summary>
        /// Frequent Guest Number of the TravelAgent
        ///</summary>
        private string frequentGuestNo = string.Empty;

        ///<summary>
        /// Actual price that guest rate.
        ///</summary>
        private string bookedRates = string.Empty;

        ///<summary>
        /// Remarks in the reservation.
        ///</summary>
        private string remarks = string.Empty;

        ///<summary>
        /// First booked on date.
        ///</summary>
        private DateTime originallyBookedOn = DateTime.Today;

        ///<summary>
        /// Date on which reservation was last updated.
        ///</summary>
        private DateTime dateUpdate = DateTime.Today;

        ///<summary>
        /// Hotel chain identifier in the PMS
        ///</summary>
        private string chainCode = string.Empty;

        ///<summary>
        /// PNR of the reservation but this is not mandatory
        ///</summary>
        private string passengerNameRecord = string.Empty;

        ///<summary>
        /// Corporate name of the guest
        ///</summary>
        private string guestCompanyName = string.Empty;

        ///<summary>
        /// Why the guest is staying here
        ///</summary>
        private string purposeOfStay = string.Empty;

        ///<summary>
        /// Batch number  which is sequence number in the group file
        ///</summary>
        private int batchNumber = innConstants.DEFAULTIDZERO;

        ///<summary>
        /// Sequence number in the array index
        ///</summary>
        private int sequenceNumber = innConstants.DEFAULTIDZERO;

        ///<summary>
        /// Deposit Type in the reservation
        ///</summary>
        private string depositType = string.Empty;

        ///<summary>
        /// Caller name
        ///</summary>
        private string callerName = string.Empty;

        ///<summary>
        /// State of the TravelAgent
        ///</summary>
        private string travelAgentStateName = string.Empty;

        ///<summary>
        /// Country of the TravelAgent
        ///</summary>
        private string travelAgentCountryName = string.Empty;

        ///<summary>
        /// Country code of the TravelAgent
        ///</summary>
        private string travelAgentCountryCode = string.Empty;

        ///<summary>
        /// State of the GuestAddress
        ///</summary>
        private string guestStateName = string.Empty;

        ///<summary>
        /// Folio ID of the corporate folio in zenraLix
        ///</summary>
        private string hfGroupReservationID = string.Empty;

        ///<summary>
        /// Confirmation number in the PMS
        ///</summary>
        private string pMSConfirmationNo = string.Empty;

        ///<summary>
        /// Group name which is very useful
        ///</summary>
        private string groupName = string.Empty;

        /// <summary>
        /// Guest frequent air flyer numbers
        /// </summary>
        private string frequentAirNumbers = string.Empty;

        /// <summary>
        /// Credit card policy codes
        /// 1. Guranteed
        /// 2. CorporateCardCompany Guranteed
        /// 3. Guranteed and Prepaid
        /// 4. Last room availability
        /// </summary>
        private string guaranteeCancelPolicyCodes = string.Empty;

        /// <summary>
        /// Guranteed policies user defined text.
        /// </summary>
        private string guaranteePolicyText = string.Empty;

        /// <summary>
        /// Record Number from the Transaction table
        /// </summary>
        private string recordNo = string.Empty;

        /// <summary>
        /// Status and the two fields after it are filled only through the last three constructor
        /// parameters or their properties.
        /// </summary>
        private string status = string.Empty;

        private string recordRemarks = string.Empty;

        private string guestAccountNumber = string.Empty;
        private string guestAltPhone = string.Empty;

        /// <summary>
        /// Room number and room ID are held as strings and are not set by the full constructor;
        /// they default to empty.
        /// </summary>
        private string roomNumber = string.Empty;
        private string roomID = string.Empty;

        /// <summary>
        /// The properties below are plain pass-throughs with no checks, so null can be stored even
        /// though every field starts as an empty string.
        /// </summary>
        public string HFPropertyID
        {
            get { return hFPropertyID; }
            set { hFPropertyID = value; }
        }

        public string HFConfirmationNo
        {
            get { return hFConfirmationNo; }
            set { hFConfirmationNo = value; }
        }

        public string HFCancellationNo
        {
            get { return hFCancellationNo; }
            set { hFCancellationNo = value; }
        }

        public string GuestFirstName
        {
            get { return guestFirstName; }
            set { guestFirstName = value; }
        }

        public string GuestLastName
        {
            get { return guestLastName; }
            set { guestLastName = value; }
        }

        public string GuestAddressOne
        {
            get { return guestAddressOne; }
            set { guestAddressOne = value; }
        }

        public string GuestAddressTwo
        {
            get { return guestAddressTwo; }
            set { guestAddressTwo = value; }
        }

        public string GuestAddressThree
        {
            get { return guestAddressThree; }
            set { guestAddressThree = value; }
        }

        public string GuestCity
        {
            get { return guestCity; }
            set { guestCity = value; }
        }

        public string GuestState
        {
            get { return guestState; }
            set { guestState = value; }
        }

        public string GuestCountryID
        {
            get { return guestCountryID; }
            set { guestCountryID = value; }
        }

        public string PostalCode
        {
            get { return postalCode; }
            set { postalCode = value; }
        }

        public string GuestPhone
        {
            get { return guestPhone; }
            set { guestPhone = value; }
        }

        public string GuestFax
        {
            get { return guestFax; }
            set { guestFax = value; }
        }

        public string GuestEmailAddress
        {
            get { return guestEmailAddress; }
            set { guestEmailAddress = value; }
        }

        public string CreditCardType
        {
            get { return creditCardType; }
            set { creditCardType = value; }
        }

        /// <summary>
        /// Despite the field comment, this is a free string with no format or length check.
        /// </summary>
        public string GuaranteeNumber
        {
            get { return guaranteeNumber; }
            set { guaranteeNumber = value; }
        }

        public string CreditCardExpirationDate
        {
            get { return creditCardExpirationDate; }
            set { creditCardExpirationDate = value; }
        }

        public string GuaranteeName
        {
            get { return guaranteeName; }
            set { guaranteeName = value; }
        }

        public int NoOfAdults
        {
            get { return noOfAdults; }
            set { noOfAdults = value; }
        }

        public int NoOfChildren
        {
            get { return noOfChildren; }
            set { noOfChildren = value; }
        }

        /// <summary>
        /// Arrival and departure are held as short date strings in the current culture, so their
        /// text depends on the culture of the process that built the entity.
        /// </summary>
        public string ArrivalDate
        {
            get { return arrivalDate; }
            set { arrivalDate = value; }
        }

        public string DepartureDate
        {
            get { return departureDate; }
            set { departureDate = value; }
        }

        /// <summary>
        /// The night count is stored on its own and is never worked out from the arrival and
        /// departure dates, so the three can disagree.
        /// </summary>
        public int NoOfNights
        {
            get { return noOfNights; }
            set { noOfNights = value; }
        }

        public string HFRatePlan
        {
            get { return hFRatePlan; }
            set { hFRatePlan = value; }
        }

        /// <summary>
        /// Per the field comment, several room types are sent as one comma separated string, for
        /// example "KNG,DBL" for two rooms.
        /// </summary>
        public string HFRoomType
        {
            get { return hFRoomType; }
            set { hFRoomType = value; }
        }

        /// <summary>
        /// Nothing ties this count to the number of room types in HFRoomType.
        /// </summary>
        public int NoOfRooms
        {
            get { return noOfRooms; }
            set { noOfRooms = value; }
        }

        public string ReservationStatus
        {
            get { return reservationStatus; }
            set { reservationStatus = value; }
        }

        public string ReservationSource
        {
            get { return reservationSource; }
            set { reservationSource = value; }
        }

        public string ReservationSubSource
        {
            get { return reservationSubSource; }
            set { reservationSubSource = value; }
        }

        public string TravelAgentIATANumber
        {
            get { return travelAgentIATANumber; }
            set { travelAgentIATANumber = value; }
        }

        public string TravelAgentName
        {
            get { return travelAgentName; }
            set { travelAgentName = value; }
        }

        public string TravelAgentAddressOne
        {
            get { return travelAgentAddressOne; }
            set { travelAgentAddressOne = value; }
        }

        public string TravelAgentAddressTwo
        {
            get { return travelAgentAddressTwo; }
            set { travelAgentAddressTwo = value; }
        }

        public string TravelAgentAddressThree
        {
            get { return travelAgentAddressThree; }
            set { travelAgentAddressThree = value; }
        }

        public string TravelAgentCity
        {
            get { return travelAgentCity; }
            set { travelAgentCity = value; }
        }

        public string TravelAgentStateCode
        {
            get { return travelAgentStateCode; }
            set { travelAgentStateCode = value; }
        }

        public string TravelAgentPostalCode
        {
            get { return travelAgentPostalCode; }
            set { travelAgentPostalCode = value; }
        }

        public string TravelAgentPhone
        {
            get { return travelAgentPhone; }
            set { travelAgentPhone = value; }
        }

        public string FrequentGuestNo
        {
            get { return frequentGuestNo; }
            set { frequentGuestNo = value; }
        }

        public string BookedRates
        {
            get { return bookedRates; }
            set { bookedRates = value; }
        }

        public string Remarks
        {
            get { return remarks; }
            set { remarks = value; }
        }

        /// <summary>
        /// These two dates default to DateTime.Today, so an entity that is never filled in carries
        /// today's date.
        /// </summary>
        public DateTime OriginallyBookedOn
        {
            get { return originallyBookedOn; }
            set { originallyBookedOn = value; }
        }

        public DateTime DateUpdate
        {
            get { return dateUpdate; }
            set { dateUpdate = value; }
        }

        public string ChainCode
        {
            get { return chainCode; }
            set { chainCode = value; }
        }

        public string PassengerNameRecord
        {
            get { return passengerNameRecord; }
            set { passengerNameRecord = value; }
        }

        public string GuestCompanyName
        {
            get { return guestCompanyName; }
            set { guestCompanyName = value; }
        }

        public string PurposeOfStay
        {
            get { return purposeOfStay; }
            set { purposeOfStay = value; }
        }

        public int BatchNumber
        {
            get { return batchNumber; }
            set { batchNumber = value; }
        }

        public int SequenceNumber
        {
            get { return sequenceNumber; }
            set { sequenceNumber = value; }
        }

        public string DepositType
        {
            get { return depositType; }
            set { depositType = value; }
        }

        public string CallerName
        {
            get { return callerName; }
            set { callerName = value; }
        }

        public string TravelAgentStateName
        {
            get { return travelAgentStateName; }
            set { travelAgentStateName = value; }
        }

        public string TravelAgentCountryName
        {
            get { return travelAgentCountryName; }
            set { travelAgentCountryName = value; }
        }

        public string TravelAgentCountryCode
        {
            get { return travelAgentCountryCode; }
            set { travelAgentCountryCode = value; }
        }

        public string GuestStateName
        {
            get { return guestStateName; }
            set { guestStateName = value; }
        }

        public string HfGroupReservationID
        {
            get { return hfGroupReservationID; }
            set { hfGroupReservationID = value; }
        }

        public string PMSConfirmationNo
        {
            get { return pMSConfirmationNo; }
            set { pMSConfirmationNo = value; }
        }

        public string GroupName
        {
            get { return groupName; }
            set { groupName = value; }
        }

        public string FrequentAirNumbers
        {
            get { return frequentAirNumbers; }
            set { frequentAirNumbers = value; }
        }

        /// <summary>
        /// The allowed codes are listed on the field; the property itself accepts any string.
        /// </summary>
        public string GuaranteeCancelPolicyCodes
        {
            get { return guaranteeCancelPolicyCodes; }
            set { guaranteeCancelPolicyCodes = value; }
        }

        public string GuaranteePolicyText
        {
            get { return guaranteePolicyText; }
            set { guaranteePolicyText = value; }
        }

        public string RecordNo
        {
            get { return recordNo; }
            set { recordNo = value; }
        }

        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        public string RecordRemarks
        {
            get { return recordRemarks; }
            set { recordRemarks = value; }
        }

        public string GuestAccountNumber
        {
            get { return guestAccountNumber; }
            set { guestAccountNumber = value; }
        }

        public string GuestAltPhone
        {
            get { return guestAltPhone; }
            set { guestAltPhone = value; }
        }


        public string GuestCountryName
        {
            get { return guestCountryName; }
            set { guestCountryName = value; }
        }
        public string RoomNumber
        {
            get { return roomNumber; }
            set { roomNumber = value; }
        }
        public string RoomID
        {
            get { return roomID; }
            set { roomID = value; }
        }
        /// <summary>
        /// Creates a Pegasus entity filled with the given reservation, guest,
        /// travel agent, folio and record values.
        /// </summary>
        public PegasusEntity(string hFPropertyID, string hFConfirmationNo, string hFCancellationNo,
                            string guestFirstName, string guestLastName, string guestAddressOne, string guestAddressTwo,
                            string guestAddressThree, string guestCity, string guestState, string guestCountryID,
                            string postalCode, string guestPhone, string guestFax, string guestEmailAddress,
                            string creditCardType, string guaranteeNumber, string creditCardExpirationDate,
                            string guaranteeName, int noOfAdults, int noOfChildren, string arrivalDate,
                            string departureDate, int noOfNights, string hFRatePlan, string hFRoomType,
                            int noOfRooms, string reservationStatus, string reservationSource, string reservationSubSource,
                            string travelAgentIATANumber, string travelAgentName, string travelAgentAddressOne,
                          string travelAgentAddressTwo, string travelAgentAddressThree, string travelAgentCity, string travelAgentStateCode,
                        string travelAgentPostalCode, string travelAgentPhone, string frequentGuestNo, string bookedRates, string remarks,
                        DateTime originallyBookedOn, DateTime dateUpdate, string chainCode, string passengerNameRecord,
                        string guestCompanyName, string purposeOfStay, int batchNumber, int sequenceNumber,
                        string depositType, string callerName, string travelAgentStateName, string travelAgentCountryName,
                        string travelAgentCountryCode, string guestStateName, string hfGroupReservationID, string pMSConfirmationNo,
                        string groupName, string frequentAirNumbers, string guaranteeCancelPolicyCodes, string guaranteePolicyText,
                        int entityId, int reservationId, int sourceId, int townId, bool autoGenerateFolio,
                      string precordNo,string pstatus, string precordRemarks
            )
        {
            // The constructor assigns through the properties rather than the fields, so any check
            // later added to a setter also runs here.
            HFPropertyID = hFPropertyID;
            HFConfirmationNo = hFConfirmationNo;
            HFCancellationNo = hFCancellationNo;
            GuestFirstName = guestFirstName;
            GuestLastName = guestLastName;
            GuestAddressOne = guestAddressOne;
            GuestAddressTwo = guestAddressTwo;
            GuestAddressThree = guestAddressThree;
            GuestCity = guestCity;
            GuestState = guestState;
            GuestCountryID = guestCountryID;
            PostalCode = postalCode;
            GuestPhone = guestPhone;
            GuestFax = guestFax;
            GuestEmailAddress = guestEmailAddress;
            CreditCardType = creditCardType;
            GuaranteeNumber = guaranteeNumber;
            CreditCardExpirationDate = creditCardExpirationDate;
            GuaranteeName = guaranteeName;
            NoOfAdults = noOfAdults;
            NoOfChildren = noOfChildren;
            // The date strings are stored exactly as passed, with no parsing, so any text is
            // accepted.
            ArrivalDate = arrivalDate;
            DepartureDate = departureDate;
            NoOfNights = noOfNights;
            HFRatePlan = hFRatePlan;
            HFRoomType = hFRoomType;
            NoOfRooms = noOfRooms;
            ReservationStatus = reservationStatus;
            ReservationSource = reservationSource;
            ReservationSubSource = reservationSubSource;
            TravelAgentIATANumber = travelAgentIATANumber;
            TravelAgentName = travelAgentName;
            TravelAgentAddressOne = travelAgentAddressOne;
            TravelAgentAddressTwo = travelAgentAddressTwo;
            TravelAgentAddressThree = travelAgentAddressThree;
            TravelAgentCity = travelAgentCity;
            TravelAgentStateCode = travelAgentStateCode;
            TravelAgentPostalCode = travelAgentPostalCode;
            TravelAgentPhone = travelAgentPhone;
            FrequentGuestNo = frequentGuestNo;
            BookedRates = bookedRates;
            Remarks = remarks;
            OriginallyBookedOn = originallyBookedOn;
            DateUpdate = dateUpdate;
            ChainCode = chainCode;
            PassengerNameRecord = passengerNameRecord;
            GuestCompanyName = guestCompanyName;
            PurposeOfStay = purposeOfStay;
            BatchNumber = batchNumber;
            SequenceNumber = sequenceNumber;
            DepositType = depositType;
            CallerName = callerName;
            TravelAgentStateName = travelAgentStateName;
            TravelAgentCountryName = travelAgentCountryName;
            TravelAgentCountryCode = travelAgentCountryCode;
            GuestStateName = guestStateName;
            HfGroupReservationID = hfGroupReservationID;
            PMSConfirmationNo = pMSConfirmationNo;
            GroupName = groupName;
            FrequentAirNumbers = frequentAirNumbers;
            GuaranteeCancelPolicyCodes = guaranteeCancelPolicyCodes;
            GuaranteePolicyText = guaranteePolicyText;
            // These five values are assigned to members of GDSBase, so the order in which the base
            // constructor and this body run matters: the values set here replace whatever the base
            // constructor set.
            EntityId = entityId;
            ReservationId = reservationId;
            SourceId = sourceId;
            TownId = townId;
            AutoGenerateFolio = autoGenerateFolio;


            // The record number, status and record remarks are set last; room number, room ID,
            // guest account number, alternate phone and country name are not set by this
            // constructor and keep their defaults.
            RecordNo = precordNo;
            Status = pstatus;
            RecordRemarks = precordRemarks;



        }


    }
}
