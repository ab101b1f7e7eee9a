/*
 * Checks the payment layer. PaymentGatewayManager picks a gateway class from an id string. The
 * Moneris and PPI gateways turn a card request into a CardAuthResponse whose decline or approval
 * follows a static Approve flag on the client class each one calls. The approval tests set that
 * flag to false, then true, and put it back to false in finally. The rest covers reading a
 * magnetic-stripe swipe into a request, card-type detection, AVS and CVV texts, and industry code
 * lookups.
 */
using Xunit;
using zenraLix.PaymentProcessing;

namespace zenraLix.Tests
{
    /// <summary>
    /// xUnit runs tests that share a collection one after another, not in parallel. That matters
    /// here because the tests below set static Approve flags, which the whole process sees.
    /// </summary>
    [Collection("Gateway stand-ins")]
    public class PaymentProcessingTests
    {
        /// <summary>
        /// One configuration serves every gateway id. No test here asserts anything on its values.
        /// </summary>
        internal static GatewayConfiguration Config()
        {
            return new GatewayConfiguration("M1", "localhost", "token", "store1", false);
        }

        /// <summary>
        /// ReceiptID and OrderID hold the same value, which the approval asserts read back as
        /// OrderID. The amount 125.50 comes back as "125.50" from Moneris and as "125.5" from PPI.
        /// </summary>
        internal static CardAuthRequestInfo Card(string chargeType)
        {
            return new CardAuthRequestInfo
            {
                ChargeType = chargeType, TransactionName = chargeType, ReceiptID = "R-1001", OrderID = "R-1001", ReferenceID = "",
                Amount = 125.50, CardNumber = "4111111111111111", Last4Digit = "1111", ExpirationMonth = "08", ExpirationYear = "2029",
                NameonCard = "Ann Guest", FirstName = "Ann", PostalCode = "90210", CvvNumber = "123", Industry = "", CheckinCheckOutStatus = ""
            };
        }

        [Fact]
        public void GetPaymentGateway_ChoosesTheGatewayById()
        {
            Assert.IsType<zenraLix.PaymentProcessing.PPI.PPIPaymentGateway>(PaymentGatewayManager.GetPaymentGateway("PPI", Config()));
            Assert.IsType<zenraLix.PaymentProcessing.PPAY.PPayPaymentGateway>(PaymentGatewayManager.GetPaymentGateway("PPAY", Config()));
            Assert.IsType<zenraLix.PaymentProcessing.MPAY.MonerisPaymentGateway>(PaymentGatewayManager.GetPaymentGateway("MONERIS", Config()));
            // An unknown id gives null rather than an exception, so a caller has to check the
            // result.
            Assert.Null(PaymentGatewayManager.GetPaymentGateway("NOPE", Config()));
        }

        [Fact]
        public void MonerisAuthorization_IsDeclinedUntilApprovalIsSet_ThenReadsTheReceipt()
        {
            IPaymentGateway gateway = PaymentGatewayManager.GetPaymentGateway("MONERIS", Config());
            try
            {
                // The Moneris calls run with HttpContext.Current set to a request with a session,
                // and it is cleared again on dispose. The PPI test makes its calls without one.
                using (new WebRequestContext())
                {
                    // With Approve false, the same request is declined. Both ResponseCode and the
                    // start of Message read "DECLINED".
                    Moneris.HttpsPostRequest.Approve = false;
                    CardAuthResponse declined = gateway.AuthorizeCard(Card("AUTH"));
                    Assert.Equal("DECLINED", declined.ResponseCode);
                    Assert.StartsWith("DECLINED", declined.Message);

                    Moneris.HttpsPostRequest.Approve = true;
                    CardAuthResponse approved = gateway.AuthorizeCard(Card("AUTH"));
                    Assert.Equal("APPROVED", approved.ResponseCode);
                    Assert.Equal("R-1001", approved.OrderID);
                    // The double 125.50 is reported with two decimals here, unlike the PPI
                    // response below.
                    Assert.Equal("125.50", approved.TotalAmount);
                    Assert.False(string.IsNullOrEmpty(approved.AuthorizationCode));
                    // TransactionId and TransactionNumber carry the same value in an approved
                    // response.
                    Assert.Equal(approved.TransactionId, approved.TransactionNumber);
                    Assert.Contains("1111", approved.MiscMessage);
                    // HashCode holds a CardType=V entry for this card number, and MiscMessage
                    // holds the last four digits.
                    Assert.Contains("CardType=V", approved.HashCode);
                }
            }
            finally
            {
                // Resetting in finally means a failed assert cannot leave approvals switched on
                // for later tests.
                Moneris.HttpsPostRequest.Approve = false;
            }
        }

        [Fact]
        public void PpiAuthorization_IsDeclinedUntilApprovalIsSet()
        {
            IPaymentGateway gateway = PaymentGatewayManager.GetPaymentGateway("PPI", Config());
            try
            {
                Paygateway.TransactionClient.Approve = false;
                CardAuthResponse declined = gateway.AuthorizeCard(Card("AUTH"));
                // PPI reports numeric codes, "2" for a decline here and "1" for an approval below,
                // and sets State to "DECLINED" on a decline.
                Assert.Equal("2", declined.ResponseCode);
                Assert.Equal("DECLINED", declined.State);

                Paygateway.TransactionClient.Approve = true;
                CardAuthResponse approved = gateway.AuthorizeCard(Card("AUTH"));
                Assert.Equal("1", approved.ResponseCode);
                Assert.Equal("R-1001", approved.OrderID);
                // The same 125.50 amount comes back without its trailing zero.
                Assert.Equal("125.5", approved.AuthorisedAmount);
                Assert.False(string.IsNullOrEmpty(approved.BankApprovalCode));
            }
            finally
            {
                Paygateway.TransactionClient.Approve = false;
            }
        }

        [Fact]
        public void TrackReader_ReadsNumberNameAndExpiryFromASwipe()
        {
            var request = new CardAuthRequestInfo();
            // The swipe holds two tracks. The asserts read the number, the name exactly as written
            // with its slash, and the expiry month and year.
            request.TrackReader("%B4111111111111111^GUEST/ANN^2908101000000?;4111111111111111=29081010000000000000?");
            // Only the last 16 characters of CardNumber are compared, so the check holds whatever
            // comes before them.
            Assert.Equal("4111111111111111", request.CardNumber.Substring(request.CardNumber.Length - 16));
            Assert.Equal("GUEST/ANN", request.NameonCard);
            Assert.Equal("08", request.ExpirationMonth);
            Assert.Equal("29", request.ExpirationYear);
            // ExpiryDate joins the month and the two-digit year as MM/YY.
            Assert.Equal("08/29", request.ExpiryDate);
        }

        [Fact]
        public void CardType_IsReadFromTheNumber_AndLeftEmptyForAnUnknownOne()
        {
            Assert.Equal("Amex", new zenraLix.innUtilsV2.PPI { CreditCardNumber = "378282246310005" }.getCardType());
            Assert.Equal("Discover", new zenraLix.innUtilsV2.PPI { CreditCardNumber = "6011111111111117" }.getCardType());
            // An unrecognised number and an empty one both give an empty string rather than an
            // exception.
            Assert.Equal(string.Empty, new zenraLix.innUtilsV2.PPI { CreditCardNumber = "9999111111111111" }.getCardType());
            Assert.Equal(string.Empty, new zenraLix.innUtilsV2.PPI { CreditCardNumber = string.Empty }.getCardType());
        }

        [Fact]
        public void ResultTextsAndIndustryCodes()
        {
            Assert.StartsWith("Match - Street address and 5-digit ZIP", new AvsResult(AvsResultCode.Y).AvsStatusDescription);
            // The Empty AVS code gives an empty description.
            Assert.Equal(string.Empty, new AvsResult(AvsResultCode.Empty).AvsStatusDescription);
            Assert.NotEqual(string.Empty, new Cvv2Result(Cvv2ResultCode.M).Cvv2ResultDescription);
            // Each gateway has its own IndustryCodes enum and GetIndustryCode. PPAY maps
            // Hotel_Lodging to "H", and Moneris maps Food to "I".
            Assert.Equal("H", zenraLix.PaymentProcessing.PPAY.PPayPaymentGateway.GetIndustryCode(zenraLix.PaymentProcessing.PPAY.IndustryCodes.Hotel_Lodging));
            Assert.Equal("I", zenraLix.PaymentProcessing.MPAY.MonerisPaymentGateway.GetIndustryCode(zenraLix.PaymentProcessing.MPAY.IndustryCodes.Food));
        }
    }
}
