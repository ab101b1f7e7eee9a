/*
 * Holds the data for one payment: billing and payment type identifiers, a billing type name, a
 * payment reference, three account or card IDs, and attached PaymentInfo and BillingInformation
 * objects. Values arrive through the settable properties or one of the constructors, and nothing
 * here reads or writes the database.
 */
using System.Data.SqlClient;

namespace zenraLix.innUtilsV2 {
    public class PaymentDetail {

        #region Private Variables

        private string billingTypeId = string.Empty;
        private string paymentTypeId = string.Empty;
        private string billingTypeName = string.Empty;
        private string paymentReferenceID = string.Empty;
        /// <summary>
        /// The three integer IDs start at innConstants.DefaultIDMinusOne, so a PaymentDetail built
        /// with the parameterless constructor reports that value until an ID is assigned.
        /// </summary>
        private int houseAccountID = innConstants.DefaultIDMinusOne;
        private int gcAccountID = innConstants.DefaultIDMinusOne;
        private int gcID = innConstants.DefaultIDMinusOne;
        /// <summary>
        /// No default object is created here, so PaymentInformation returns null until a value is
        /// set.
        /// </summary>
        private PaymentInfo paymentInformation;
        private BillingInformation billInformation = new BillingInformation();

        #endregion

        #region Properties

        public string BillingTypeID {
            get { return billingTypeId; }
            set { billingTypeId = value; }
        }

        public string PaymentTypeId {
            get { return paymentTypeId; }
            set { paymentTypeId = value; }
        }

        public string BillingTypeName {
            get { return billingTypeName; }
            set { billingTypeName = value; }
        }

        public string PaymentReferenceID {
            get { return paymentReferenceID; }
            set { paymentReferenceID = value; }
        }
        public int HouseAccountID {
            get { return houseAccountID; }
            set { houseAccountID = value; }
        }

        public int GCAccountID {
            get { return gcAccountID; }
            set { gcAccountID = value; }
        }
        public int GCID {
            get { return gcID; }
            set { gcID = value; }
        }

        public PaymentInfo PaymentInformation {
            get { return paymentInformation; }
            set { paymentInformation = value; }
        }

        public BillingInformation BillInformation {
            // The getter creates an empty BillingInformation whenever the field is null, so
            // callers never get null here; for example, passing null as pBillingInfo to a
            // constructor yields a fresh empty object on the first read.
            get {
                if (billInformation == null) {
                    billInformation = new BillingInformation();
                }
                return billInformation;
            }
            set { billInformation = value; }
        }

        #endregion

        #region Constructors

        public PaymentDetail() {

        }

        /// <summary>
        /// Assigns every value except PaymentTypeId, which therefore stays string.Empty when this
        /// overload is used.
        /// </summary>
        public PaymentDetail(string pBillingTypeID, string pBillingTypeName, string pPaymentReferenceID, int pHouseAccountID, int pGCAccountID, int pGCID, PaymentInfo pPaymentInfo, BillingInformation pBillingInfo) {
            BillingTypeID = pBillingTypeID;
            BillingTypeName = pBillingTypeName;
            PaymentReferenceID = pPaymentReferenceID;
            HouseAccountID = pHouseAccountID;
            GCAccountID = pGCAccountID;
            GCID = pGCID;
            PaymentInformation = pPaymentInfo;
            BillInformation = pBillingInfo;
        }

        /// <summary>
        /// Runs the eight-argument constructor first and then sets PaymentTypeId, so all nine
        /// values are filled.
        /// </summary>
        public PaymentDetail(string pBillingTypeID, string pBillingTypeName, string pPaymentReferenceID, int pHouseAccountID, int pGCAccountID, int pGCID, PaymentInfo pPaymentInfo, BillingInformation pBillingInfo, string pPaymentTypeID)
            : this(pBillingTypeID, pBillingTypeName, pPaymentReferenceID, pHouseAccountID, pGCAccountID, pGCID, pPaymentInfo, pBillingInfo) {
            this.PaymentTypeId = pPaymentTypeID;
        }

        #endregion

    }
}
