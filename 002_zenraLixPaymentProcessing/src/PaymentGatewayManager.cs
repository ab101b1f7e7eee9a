/*
 * Chooses and builds the IPaymentGateway implementation for a gateway id. Credentials are taken
 * from a GatewayConfiguration. Before choosing, it forces TLS 1.2 for outbound .NET connections.
 * Test mode changes the arguments only for the PPAY gateway.
 */
namespace zenraLix.PaymentProcessing {
	public class PaymentGatewayManager {
		/// <summary>
		/// Creates a gateway object using the passed-in gateway id and gateway configuration
		/// </summary>
		/// <param name="gatewayId"></param>
		/// <param name="config"></param>
		/// <returns></returns>
		public static IPaymentGateway GetPaymentGateway(string gatewayId, GatewayConfiguration config) {
            // This sets a process-wide ServicePointManager value, so it affects every later .NET
            // connection in the application, not just this gateway.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
			IPaymentGateway gateway;
            // Matching is exact and case-sensitive. For example, "ppi" falls to the default and
            // returns null.
            switch (gatewayId)
            {
                // Both the test-mode branch and the normal branch pass identical config values to
                // the PPI gateway. A null config throws NullReferenceException when UseTestMode is
                // read.
                case "PPI":
                    if (config.UseTestMode)
                    {
                        gateway = new PPI.PPIPaymentGateway(config.MerchantID, config.GatewayTransactionKey, config.GatewayAPILoginID, config.GatewayAPIPassword);
                        return gateway;
                    }
                    gateway = new PPI.PPIPaymentGateway(config.MerchantID, config.GatewayTransactionKey, config.GatewayAPILoginID, config.GatewayAPIPassword);
                    return gateway;
                case "PPAY":
                    // In test mode, fixed literals replace the transaction key and password, while
                    // merchant id and login id still come from config.
                    if (config.UseTestMode)
                    {
                        gateway = new PPAY.PPayPaymentGateway(config.MerchantID, "TEST0", config.GatewayAPILoginID, "1234567890");
                        return gateway;
                    }
                    gateway = new PPAY.PPayPaymentGateway(config.MerchantID, config.GatewayTransactionKey, config.GatewayAPILoginID, config.GatewayAPIPassword);
                    return gateway;
                case "MONERIS":
                    // The MONERIS gateway ignores UseTestMode. Its constructor takes the login id
                    // and password before the transaction key, an order unlike the other two
                    // gateways.
                    gateway = new MPAY.MonerisPaymentGateway(config.MerchantID, config.GatewayAPILoginID, config.GatewayAPIPassword, config.GatewayTransactionKey);
                    return gateway;
                // Unknown ids return null without reading config, so callers must null-check the
                // result.
                default:
                    return null;
            }
		}
	}
}
