/*
 * Carries the result of one credit card operation as plain strings. The values are either copied
 * from a Paygateway.CreditCardResponse by the mapping constructor or set one by one through the
 * properties after the parameterless constructor. Each field backs one public property whose name
 * differs only in the case of its first letter, and after construction the values are only stored
 * and returned, never checked or converted. Results from the response that pass through ToString,
 * such as the response code and timestamp, are kept as that text.
 */
namespace zenraLix.innUtilsV2 {
    public class PaymentGatewayResponseClass {
        /// <summary>
        /// Every field starts as null; the parameterless constructor leaves them so, and the
        /// mapping constructor assigns all of them except GetPayerAuthenticationResponse.
        /// </summary>
        private string GetAuthorizedAmount;

        private string GetAvsCode;

        private string GetBankApprovalCode;

        private string GetBankTransactionId;

        private string GetBatchId;

        private string GetCapturedAmount;

        private string GetCaptureReferenceId;

        private string GetCreditCardVerificationResponse;

        private string GetCreditedAmount;

        /// <summary>
        /// Holds the text of the response object's hash code rather than a value from one of the
        /// response's getters; see the mapping constructor.
        /// </summary>
        private string GetHashCode1;

        private string GetIsoCode;

        private string GetOrderId;

        private string GetOriginalAuthorizedAmount;

        private string GetPayerAuthenticationResponse;

        private string GetReferenceId;

        private string GetResponseCode;

        /// <summary>
        /// Unlike the other fields this one is public, so code may write it directly, and
        /// getResponseCodeText then returns that value.
        /// </summary>
        public string GetResponseCodeText;

        private string GetRetryRecommended;

        private string GetSecondaryResponseCode;

        private string GetState;

        private string GetTimeStamp;

        private string GetTimeStampCreated;

        /// <summary>
        /// Leaves every value null, for callers that fill the properties themselves.
        /// </summary>
        public PaymentGatewayResponseClass() {

        }

        public string getAuthorizedAmount {
            get {
                return this.GetAuthorizedAmount;
            }

            set {
                this.GetAuthorizedAmount = value;
            }
        }

        public string getAvsCode {
            get {
                return this.GetAvsCode;
            }

            set {
                this.GetAvsCode = value;
            }
        }

        public string getBankApprovalCode {
            get {
                return this.GetBankApprovalCode;
            }

            set {
                this.GetBankApprovalCode = value;
            }
        }

        public string getBankTransactionId {
            get {
                return this.GetBankTransactionId;
            }

            set {
                this.GetBankTransactionId = value;
            }
        }

        public string getBatchId {
            get {
                return this.GetBatchId;
            }

            set {
                this.GetBatchId = value;
            }
        }

        public string getCapturedAmount {
            get {
                return this.GetCapturedAmount;
            }

            set {
                this.GetCapturedAmount = value;
            }
        }

        public string getCaptureReferenceId {
            get {
                return this.GetCaptureReferenceId;
            }

            set {
                this.GetCaptureReferenceId = value;
            }
        }

        public string getCreditCardVerificationResponse {
            get {
                return this.GetCreditCardVerificationResponse;
            }

            set {
                this.GetCreditCardVerificationResponse = value;
            }
        }

        public string getCreditedAmount {
            get {
                return this.GetCreditedAmount;
            }

            set {
                this.GetCreditedAmount = value;
            }
        }

        /// <summary>
        /// This property differs from object.GetHashCode in letter case, so it neither overrides
        /// nor affects hashing of PaymentGatewayResponseClass instances.
        /// </summary>
        public string getHashCode {
            get {
                return this.GetHashCode1;
            }

            set {
                this.GetHashCode1 = value;
            }
        }

        public string getIsoCode {
            get {
                return this.GetIsoCode;
            }

            set {
                this.GetIsoCode = value;
            }
        }

        public string getOrderId {
            get {
                return this.GetOrderId;
            }

            set {
                this.GetOrderId = value;
            }
        }

        public string getOriginalAuthorizedAmount {
            get {
                return this.GetOriginalAuthorizedAmount;
            }

            set {
                this.GetOriginalAuthorizedAmount = value;
            }
        }

        /// <summary>
        /// The mapping constructor does not assign this value, so it stays null unless a caller
        /// sets it.
        /// </summary>
        public string getPayerAuthenticationResponse {
            get {
                return this.GetPayerAuthenticationResponse;
            }

            set {
                this.GetPayerAuthenticationResponse = value;
            }
        }

        public string getReferenceId {
            get {
                return this.GetReferenceId;
            }

            set {
                this.GetReferenceId = value;
            }
        }

        public string getResponseCode {
            get {
                return this.GetResponseCode;
            }

            set {
                this.GetResponseCode = value;
            }
        }

        public string getResponseCodeText {
            get {
                return this.GetResponseCodeText;
            }

            set {
                this.GetResponseCodeText = value;
            }
        }

        public string getRetryRecommended {
            get {
                return this.GetRetryRecommended;
            }

            set {
                this.GetRetryRecommended = value;
            }
        }

        public string getSecondaryResponseCode {
            get {
                return this.GetSecondaryResponseCode;
            }

            set {
                this.GetSecondaryResponseCode = value;
            }
        }

        public string getState {
            get {
                return this.GetState;
            }

            set {
                this.GetState = value;
            }
        }

        public string getTimeStamp {
            get {
                return this.GetTimeStamp;
            }

            set {
                this.GetTimeStamp = value;
            }
        }

        public string getTimeStampCreated {
            get {
                return this.GetTimeStampCreated;
            }

            set {
                this.GetTimeStampCreated = value;
            }
        }

        /// <summary>
        /// Copies each value from ccResponse, mostly through the matching property, so a null
        /// ccResponse throws NullReferenceException on the first call.
        /// </summary>
        public PaymentGatewayResponseClass(Paygateway.CreditCardResponse ccResponse) {
            // Amounts are kept as the strings the response returns, so any arithmetic on them
            // requires parsing first.
            this.getAuthorizedAmount = ccResponse.getAuthorizedAmount();
            this.getAvsCode = ccResponse.getAvsCode();
            this.getBankApprovalCode = ccResponse.getBankApprovalCode();
            this.getBankTransactionId = ccResponse.getBankTransactionId();
            this.getBatchId = ccResponse.getBatchId();
            this.getCapturedAmount = ccResponse.getCapturedAmount();
            this.getCaptureReferenceId = ccResponse.getCaptureReferenceId();
            this.getCreditCardVerificationResponse = ccResponse.getCreditCardVerificationResponse();
            this.getCreditedAmount = ccResponse.getCreditedAmount();
            // Writes the field directly and stores the result of ccResponse.GetHashCode() as
            // decimal text, so a hash of 12345 becomes "12345". The value comes from the response
            // object's own GetHashCode rather than from one of its gateway getters.
            this.GetHashCode1 = ccResponse.GetHashCode().ToString();
            this.getIsoCode = ccResponse.getIsoCode();
            this.getOrderId = ccResponse.getOrderId();
            this.getOriginalAuthorizedAmount = ccResponse.getOriginalAuthorizedAmount();
            this.getReferenceId = ccResponse.getReferenceId();
            // The response code, retry recommendation, secondary response code and timestamp pass
            // through ToString before storage, so readers get their text form and must parse it
            // back if they need the original type.
            this.getResponseCode = ccResponse.getResponseCode().ToString();
            this.getResponseCodeText = ccResponse.getResponseCodeText();
            this.getRetryRecommended = ccResponse.getRetryRecommended().ToString();
            this.getSecondaryResponseCode = ccResponse.getSecondaryResponseCode().ToString();
            this.getState = ccResponse.getState();
            // The stored format here is set by the ToString of whatever type getTimeStamp returns,
            // not by this class.
            this.getTimeStamp = ccResponse.getTimeStamp().ToString();
            // getTimeStampCreated is copied without ToString, unlike getTimeStamp, so it keeps the
            // value exactly as the response returns it.
            this.getTimeStampCreated = ccResponse.getTimeStampCreated();
        }

    }
}
