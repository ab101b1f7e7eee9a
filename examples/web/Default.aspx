<%@ Page Language="C#" %>
<%@ Import Namespace="zenraLix.PaymentProcessing" %>
<script runat="server">
    // Runs a few jobs on the request's query, e.g. ?card=4111111111111111&amount=25.00
    protected void Page_Load(object sender, EventArgs e)
    {
        var request = new CardAuthRequestInfo
        {
            ChargeType = "AUTH", TransactionName = "AUTH", ReceiptID = "EX-1", OrderID = "EX-1", ReferenceID = "",
            CardNumber = Request.QueryString["card"] ?? "", Amount = Convert.ToDouble(Request.QueryString["amount"] ?? "0"),
            ExpirationMonth = "12", ExpirationYear = "2030", NameonCard = "Example Guest", CheckinCheckOutStatus = ""
        };
        CardAuthResponse auth = PaymentGatewayManager.GetPaymentGateway("PPAY", new GatewayConfiguration("EX", "login", "password", "key", false)).AuthorizeCard(request);
        Response.Write("card authorization: " + auth.ResponseCode + " " + auth.Message + " amount " + auth.TotalAmount + "\n");
    }
</script>
