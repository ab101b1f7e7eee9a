using System;

namespace zenraLix.innUtilsV2
    {
    /// <summary>
    /// This class contains properties used for stay information.
    /// </summary>
    public class StayInformation
        {
        /// <summary>
        /// As defined int the data model
        /// </summary>
        private string arriveDate = string.Empty;

        /// <summary>
        /// As defined int the data model
        /// </summary>
        private string departDate = string.Empty;

        /// <summary>
        /// As defined int the data model
        /// </summary>
        private string orignalArriveDate = string.Empty;

        /// <summary>
        /// As defined int the data model
        /// </summary>
        private string orignalDepartDate = string.Empty;

        /// <summary>
        /// As defined int the data model
        /// </summary>
        private string propertyID = innConstants.DefaultIDMinusOneString;

        /// <summary>
        /// As defined int the data model
        /// </summary>
        private string adults = "0";

        /// <summary>
        /// As defined int the data model
        /// </summary>
        private string children = "0";

        /// <summary>
        /// As defined int the data model
        /// </summary>
        private string ratePlanName = string.Empty;

        /// <summary>
        /// As defined int the data model
        /// </summary>
        private string ratePlanID = innConstants.DEFAULTIDONE.ToString();

        /// <summary>
        /// As defined int the data model
        /// </summary>
        private string promoCode = string.Empty;

        /// <summary>
        /// As defined int the data model
        /// </summary>
        private bool enforceRules = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="StayInformation"/> class.
        /// </summary>
        public StayInformation()
            {
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="StayInformation"/> class.
        /// </summary>
        /// <param name="pArriveDate">
        /// As defined int the data model
        /// </param>
        /// <param name="pDepartDate">
        /// As defined int the data model
        /// </param>
        /// <param name="pPropertyID">
        /// As defined int the data model
        /// </param>
        /// <param name="pAdults">
        /// As defined int the data model
        /// </param>
        /// <param name="pChildren">
        /// As defined int the data model
        /// </param>
        /// <param name="pRatePlanID">
        /// As defined int the data model
        /// </param>
        /// <param name="pPromoCode">
        /// As defined int the data model
        /// </param>
        /// <param name="pEnforceRules">
        /// As defined int the data model
        /// </param>
        public StayInformation(string pArriveDate, string pDepartDate, string pPropertyID, string pAdults, string pChildren, string pRatePlanID, string pPromoCode, bool pEnforceRules)
            {
            // Original dates start equal to the requested ones; ArriveDate and DepartDate may
            // later change while the originals keep the caller's values.
            this.arriveDate = pArriveDate;
            this.orignalArriveDate = pArriveDate;
            this.departDate = pDepartDate;
            this.orignalDepartDate = pDepartDate;
            this.propertyID = pPropertyID;
            this.adults = pAdults;
            this.children = pChildren;
            this.ratePlanID = pRatePlanID;
            this.promoCode = pPromoCode;
            this.enforceRules = pEnforceRules;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="StayInformation"/> class.
        /// </summary>
        /// <param name="pArriveDate">
        /// As defined int the data model
        /// </param>
        /// <param name="pDepartDate">
        /// As defined int the data model
        /// </param>
        /// <param name="pPropertyID">
        /// As defined int the data model
        /// </param>
        /// <param name="pAdults">
        /// As defined int the data model
        /// </param>
        /// <param name="pChildren">
        /// As defined int the data model
        /// </param>
        /// <param name="pRatePlanID">
        /// As defined int the data model
        /// </param>
        /// <param name="pPromoCode">
        /// As defined int the data model
        /// </param>
        /// <param name="pEnforceRules">
        /// As defined int the data model
        /// </param>
        /// <param name="pRatePlanName">
        /// As defined int the data model
        /// </param>
        public StayInformation(string pArriveDate, string pDepartDate, string pPropertyID, string pAdults, string pChildren, string pRatePlanID, string pPromoCode, bool pEnforceRules, string pRatePlanName)
            : this(pArriveDate, pDepartDate, pPropertyID, pAdults, pChildren, pRatePlanID, pPromoCode, pEnforceRules)
            {
            // The eight-argument constructor runs first, so every field it sets is filled before
            // the rate plan name is added.
            this.ratePlanName = pRatePlanName;
            }

        /// <summary>
        /// Gets or sets Date of Arrive
        /// </summary>
        public string ArriveDate
            {
            get
                {
                return this.arriveDate;
                }

            set
                {
                this.arriveDate = value;
                }
            }

        /// <summary>
        /// Gets or sets Date of Departure
        /// </summary>
        public string DepartDate
            {
            get
                {
                return this.departDate;
                }

            set
                {
                this.departDate = value;
                }
            }

        /// <summary>
        /// Gets Number of nights.
        /// </summary>
        public int Nights
            {
            // Dates are strings; an empty value on either side yields 0 nights instead of a parse
            // error.
            get
                {
                if (this.DepartDate != string.Empty && this.ArriveDate != string.Empty)
                    {
                    // Only whole days count, so a time of day is dropped; for 2 to 5 of a month
                    // this returns 3, and a depart date before arrival gives a negative number.
                    return Convert.ToDateTime(this.DepartDate).Subtract(Convert.ToDateTime(this.ArriveDate)).Days;
                    }
                else
                    {
                    return 0;
                    }
                }
            }

        /// <summary>
        /// Gets or sets ID of Property
        /// </summary>
        public string PropertyID
            {
            get
                {
                // An empty ID is replaced by the -1 default on read, and the field itself is
                // overwritten, so the getter has a side effect.
                if (propertyID == string.Empty)
                    {
                    propertyID = innConstants.DefaultIDMinusOneString;
                    }
                return this.propertyID;
                }

            set
                {
                this.propertyID = value;
                }
            }

        /// <summary>
        /// Gets or sets Adults
        /// </summary>
        public string Adults
            {
            get
                {
                return this.adults;
                }

            set
                {
                this.adults = value;
                }
            }

        /// <summary>
        /// Gets or sets Children
        /// </summary>
        public string Children
            {
            get
                {
                return this.children;
                }

            set
                {
                this.children = value;
                }
            }

        /// <summary>
        /// Gets Persons
        /// </summary>
        public int Persons
            {
            // Both counts are strings parsed on each read; a null counts as 0, but other
            // non-numeric text throws FormatException.
            get { return Convert.ToInt32(this.Adults) + Convert.ToInt32(this.Children); }
            }

        /// <summary>
        /// Gets or sets Rate Plan Name
        /// </summary>
        public string RatePlanName
            {
            get
                {
                return this.ratePlanName;
                }

            set
                {
                this.ratePlanName = value;
                }
            }

        /// <summary>
        /// Gets or sets Rate Plan ID
        /// </summary>
        public string RatePlanID
            {
            get
                {
                return this.ratePlanID;
                }

            set
                {
                this.ratePlanID = value;
                }
            }

        /// <summary>
        /// Gets or sets Promo Code
        /// </summary>
        public string PromoCode
            {
            get
                {
                return this.promoCode;
                }

            set
                {
                this.promoCode = value;
                }
            }

        /// <summary>
        /// Gets or sets Enforce Rules
        /// </summary>
        public bool EnforceRules
            {
            get
                {
                return this.enforceRules;
                }

            set
                {
                this.enforceRules = value;
                }
            }

        /// <summary>
        /// Gets or sets Orignal Arrive Date. Promotional Rule may enforce changing ArriveDate but we need orignal value as well.
        /// </summary>
        public string OrignalArriveDate
            {
            // Set only by the constructors or this setter; changing ArriveDate never updates it.
            get
                {
                return this.orignalArriveDate;
                }

            set
                {
                this.orignalArriveDate = value;
                }
            }

        /// <summary>
        /// Gets or sets Orignal Depart Date. Promotional Rule may enforce changing DepartDate but we need orignal value as well.
        /// </summary>
        public string OrignalDepartDate
            {
            // Kept apart from DepartDate so the requested departure survives any later change to
            // DepartDate.
            get
                {
                return this.orignalDepartDate;
                }

            set
                {
                this.orignalDepartDate = value;
                }
            }
        }
    }
