/*
 * Holds a merchant's gateway credentials and a test-mode switch in public fields. The constructor
 * takes merchantID first but assigns it last, and because the fields are writable any holder can
 * change them afterwards.
 */
namespace zenraLix.PaymentProcessing
{
    public class GatewayConfiguration
    {
        public string MerchantID;
        public string GatewayAPILoginID;
        public string GatewayAPIPassword;
        public string GatewayTransactionKey;

        public bool UseTestMode;
      
        public GatewayConfiguration(string merchantID,string gatewayAPILoginID, string gatewayAPIPassword, 
            string gatewayTransactionKey, bool useTestMode)
        {
            GatewayAPILoginID = gatewayAPILoginID;
            GatewayAPIPassword = gatewayAPIPassword;
            GatewayTransactionKey = gatewayTransactionKey;
            UseTestMode = useTestMode;
            MerchantID = merchantID;
        }
    }
}
