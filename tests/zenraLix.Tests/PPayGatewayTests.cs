using System;
using System.Configuration;
using System.Data;
using PPayGateway;
using Xunit;
using zenraLix.innUtilsV2;
using zenraLix.PaymentProcessing;
using static zenraLix.Tests.PaymentProcessingTests;

namespace zenraLix.Tests
{
    /// <summary>
    /// The PPAY gateway, inside a web request as the application calls it, against the loopback
    /// stand-in started at the address App.config's PPayURL names.
    /// </summary>
    [Collection("Gateway stand-ins")]
    public class PPayGatewayTests : IDisposable
    {
        private readonly PPayGatewayServer _server = new PPayGatewayServer(ConfigurationSettings.AppSettings["PPayURL"]);
        private readonly IPaymentGateway _gateway = PaymentGatewayManager.GetPaymentGateway("PPAY", Config());
        /// <summary>
        /// Sets HttpContext.Current for the test's gateway calls; the gateway on the line above is
        /// built before this context exists.
        /// </summary>
        private readonly WebRequestContext _request = new WebRequestContext();

        public void Dispose()
        {
            _request.Dispose();
            // Approval is reset so the next test starts from the declining default that the first
            // test relies on.
            PPayGatewayServer.Approve = false;
            // The Moneris flag is reset too, since the theory below turns it on.
            Moneris.HttpsPostRequest.Approve = false;
            _server.Dispose();
        }

        /// <summary>
        /// Builds a VOID request that names the transaction kind it cancels; voiding a SALE comes
        /// back as VOID and voiding an AUTH as AUTHVOID.
        /// </summary>
        private static CardAuthRequestInfo Void(string transactionName)
        {
            CardAuthRequestInfo request = Card("VOID");
            request.TransactionName = transactionName;
            return request;
        }

        [Fact]
        public void Authorization_IsDeclinedUntilApprovalIsSet_ThenReadsTheReply()
        {
            CardAuthResponse declined = _gateway.AuthorizeCard(Card("AUTH"));
            Assert.Equal("DECLINED", declined.ResponseCode);
            Assert.Equal("Declined:Not approved", declined.Message);

            PPayGatewayServer.Approve = true;
            CardAuthResponse approved = _gateway.AuthorizeCard(Card("AUTH"));
            Assert.Equal("APPROVED", approved.ResponseCode);
            Assert.Equal("AUTH", approved.TransactionType);
            Assert.False(string.IsNullOrEmpty(approved.AuthorizationCode));
            Assert.Equal(approved.HistoryID, approved.TransactionId);
            Assert.Equal("125.50", approved.TotalAmount);
            Assert.Equal("R-1001", approved.OrderID);
            Assert.Equal("1111", approved.Last4Digit);
        }

        [Fact]
        public void SaleCreditAndVoids_EachReachTheGatewayWithTheirOwnService()
        {
            PPayGatewayServer.Approve = true;
            Assert.Equal("SALE", _gateway.AuthorizeCard(Card("SALE")).TransactionType);
            Assert.Equal("CREDIT", _gateway.AuthorizeCard(Card("CREDIT")).TransactionType);
            Assert.Equal("VOID", _gateway.AuthorizeCard(Void("SALE")).TransactionType);
            Assert.Equal("AUTHVOID", _gateway.AuthorizeCard(Void("AUTH")).TransactionType);
        }

        [Theory]
        [InlineData("PPAY", "AUTHVOID", "125.50")]
        [InlineData("MONERIS", "", "0.00")]
        public void CancelAuthorizeTransaction_IsApprovedAsTheVoidOfTheAuthorization(string gatewayId, string transactionType, string total)
        {
            PPayGatewayServer.Approve = Moneris.HttpsPostRequest.Approve = true;
            IPaymentGateway gateway = PaymentGatewayManager.GetPaymentGateway(gatewayId, Config());
            DataTable auths = new DataTable();
            // The row holds an approved authorization's TransactionId, an empty token, the last
            // four digits and the amount.
            auths.Columns.AddRange(new[] { new DataColumn("gatewayTransactionID"), new DataColumn("ccTokenNo"), new DataColumn("ccLast4digits"), new DataColumn("amount") });
            auths.Rows.Add(gateway.AuthorizeCard(Card("AUTH")).TransactionId, string.Empty, "1111", 125.50);

            CardAuthResponse voided = Payment.CancelAuthorizeTransaction(gateway, auths.Rows[0]);
            // PPAY answers the void as AUTHVOID for the full 125.50, while MONERIS answers with an
            // empty type and 0.00.
            Assert.Equal(transactionType, voided.TransactionType);
            Assert.Equal(total, voided.TotalAmount);
        }

        [Fact]
        public void CardProfile_ReturnsAToken_ThatRetrieveAndUpdateSend()
        {
            PPayGatewayServer.Approve = true;
            // Card(string.Empty) has no transaction type; the token it yields is then used to
            // update the profile and read it back.
            string token = _gateway.GetTokenNumber(Card(string.Empty)).CCTokenNo;
            Assert.False(string.IsNullOrEmpty(token));

            CardAuthRequestInfo update = Card(string.Empty);
            update.TokenNumber = token;
            update.CardNumber = "5500000000000004";
            Assert.Equal("APPROVED", _gateway.UpdateCCInfo(update).ResponseCode);

            CardAuthResponse retrieved = _gateway.RetriveCCInfo(new CardAuthRequestInfo { TokenNumber = token });
            Assert.Equal("APPROVED", retrieved.ResponseCode);
            Assert.Equal(token, retrieved.CCTokenNo);
            Assert.Equal("5500000000000004", retrieved.CCNumber);
            // The last four digits follow the updated number, so 5500000000000004 gives 0004.
            Assert.Equal("0004", retrieved.Last4Digit);
        }

        [Fact]
        public void CardProfile_OfASaleRequest_IsAProfileNotACharge()
        {
            PPayGatewayServer.Approve = true;
            CardAuthResponse profile = _gateway.GetTokenNumber(Card("SALE"));
            // GetTokenNumber makes a profile even when the request's type is SALE, so no SALE
            // transaction is reported.
            Assert.NotEqual("SALE", profile.TransactionType);
            Assert.False(string.IsNullOrEmpty(profile.CCTokenNo));
        }

        [Fact]
        public void ErrorReply_IsDeclined()
        {
            PPayGatewayServer.Approve = true;
            // Even with approval on, REFUND is answered with an error reply, which comes back as
            // DECLINED with MiscMessage starting Error:.
            CardAuthResponse response = _gateway.AuthorizeCard(Card("REFUND"));
            Assert.Equal("DECLINED", response.ResponseCode);
            Assert.StartsWith("Error:", response.MiscMessage);
        }
    }
}
