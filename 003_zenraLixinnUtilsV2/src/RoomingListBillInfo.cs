/*
 * Holds a reservation's billing and payment choices for a rooming list as plain settable
 * properties, with no database access of its own. Its payment and billing objects are created up
 * front. IDs start at innConstants.DefaultIDMinusOne, strings start empty and flags start false.
 */
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using zenraLix.innUtilsV2;


namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Summary description for RoomingListBillInfo.
	/// </summary>
	public class RoomingListBillInfo
	{
		#region DataMembers
		//reservation bill info
		private string billingTypeId   = string.Empty;
		private string paymentTypeId = string.Empty;
        private string billingTypeName = string.Empty;
        /// <summary>
        /// Created with the instance, so PaymentInformation and BillInformation return an object
        /// until a caller assigns null.
        /// </summary>
        private PaymentInfo paymentInformation = new PaymentInfo();
        private BillingInformation billInformation = new BillingInformation();
		/// <summary>
		/// These four IDs stay at innConstants.DefaultIDMinusOne until a caller assigns a value.
		/// </summary>
		private int houseAccountID = innConstants.DefaultIDMinusOne;
		private int gcAccountID	   = innConstants.DefaultIDMinusOne;
		private int gcID		   = innConstants.DefaultIDMinusOne;
		private int blockID		   = innConstants.DefaultIDMinusOne;
	    private bool isEnforceDepositeRequirement;
		private bool isCreditCardRequired;
		private bool isCreditCardSelect;
		private bool isUpdated;
		#endregion

		#region Properties

        public PaymentInfo PaymentInformation
		{
			get
			{
				return paymentInformation;
			}
			set
			{
				paymentInformation = value;
			}
		}

        public BillingInformation BillInformation
		{
			get
			{
				return billInformation;
			}
			set
			{
				billInformation = value;
			}
		}

	/// <summary>
	/// Kept as a string, like PaymentTypeId, and starts empty rather than null.
	/// </summary>
	public string BillingTypeId
		{
			get{return billingTypeId;}
			set{billingTypeId = value;}
		}

		public string PaymentTypeId
		{
			get{return paymentTypeId;}
			set{paymentTypeId = value;}
		}

        public string BillingTypeName
        {
            get { return billingTypeName; }
            set { billingTypeName = value; }
        }

		public int HouseAccountID
		{
			get{return houseAccountID;}
			set{houseAccountID = value;}
		}

		public int GCAccountID
		{
			get{return gcAccountID;}
			set{gcAccountID = value;}
		}

		public int GCID
		{
			get{return gcID;}
			set{gcID = value;}
		}

		public int BlockID
		{
			get{return blockID;}
			set{blockID = value;}
		}

		/// <summary>
		/// This is used to store enforce deposite requirement.
		/// </summary>
		public bool IsEnforceDepositeRequirement
		{
			get{return isEnforceDepositeRequirement;}
			set{isEnforceDepositeRequirement = value;}
		}

		/// <summary>
		/// To store is credit card required or not
		/// </summary>
		public bool IsCreditCardRequired
		{
			get{return isCreditCardRequired;}
			set{isCreditCardRequired = value;}
		}

		/// <summary>
		/// To store is credit card selected for payment.
		/// </summary>
		public bool IsCreditCardSelect
		{
			get{return isCreditCardSelect;}
			set{isCreditCardSelect = value;}
		}

		/// <summary>
		/// To store Is attached payment updated
		/// </summary>
		public bool IsUpdated
		{
			get{return isUpdated;}
			set{isUpdated = value;}
		}
		#endregion

		/// <summary>
		/// Sets nothing beyond the field initializers.
		/// </summary>
		public RoomingListBillInfo()
		{
			
		}
	}
}
