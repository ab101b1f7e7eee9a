<%@ Page Language="C#" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="System.Data.SqlClient" %>
<%@ Import Namespace="zenraLix.PaymentProcessing" %>
<%@ Import Namespace="zenraLix.innUtilsV2" %>
<%@ Import Namespace="zenraLix.innUtilsV2.Events" %>
<script runat="server">
    // Runs a few jobs for one reservation on the request's query, e.g.
    // ?gateway=PPAY&card=4111111111111111&amount=25.00&reservation=1001&nights=3&rate=110
    protected void Page_Load(object sender, EventArgs e)
    {
        int reservationID = Convert.ToInt32(Request.QueryString["reservation"] ?? "1001");
        DateTime arrival = DateTime.Today;

        // 1. A card authorization through the gateway the id names (PPAY: the loopback stand-in).
        string gatewayID = Request.QueryString["gateway"] ?? "PPAY";
        IPaymentGateway gateway = PaymentGatewayManager.GetPaymentGateway(gatewayID, new GatewayConfiguration("EX", "login", "password", "key", false));
        if (gateway == null)
        {
            Response.Write("card authorization: no payment gateway has the id '" + gatewayID + "'\n");
            return;
        }
        var request = new CardAuthRequestInfo
        {
            ChargeType = "AUTH", TransactionName = "AUTH", ReceiptID = "EX-" + reservationID, OrderID = "EX-" + reservationID, ReferenceID = "",
            CardNumber = Request.QueryString["card"] ?? "", Amount = Convert.ToDouble(Request.QueryString["amount"] ?? "0"),
            ExpirationMonth = "12", ExpirationYear = "2030", NameonCard = "Example Guest", CheckinCheckOutStatus = ""
        };
        CardAuthResponse auth = gateway.AuthorizeCard(request);
        Response.Write("card authorization (" + gateway.GatewayID + "): " + auth.ResponseCode + " " + auth.Message + ", amount " + auth.TotalAmount + ", order " + auth.OrderID + "\n");

        // 2. The reservation's balance summary: a room charge a night, and the payment when approved.
        FolioClass folio = new FolioClass((SqlConnection)null);
        folio.FolioItems = new List<FolioItem>();
        folio.FolioEntityType = 1;
        folio.SubFolios = new FolioClasses();
        folio.SubFolios.HtFolioObjects = new Hashtable();
        int nights = Convert.ToInt32(Request.QueryString["nights"] ?? "1");
        double rate = Convert.ToDouble(Request.QueryString["rate"] ?? "100");
        for (int night = 0; night < nights; night++)
            folio.CreateNewFolioItem(-1, arrival.AddDays(night), "Room Charge", 12, "Room Charge", 7, "107", -1, 2, rate, "1.gif", 1, false, 2, 1);
        if (auth.ResponseCode == "APPROVED")
            folio.CreateNewFolioItem(-1, arrival, "Payment", 13, "Card payment", 7, "107", -1, 2, -request.Amount, "1.gif", 1, false, 3, 1);
        double folioBalance = folio.CalculateFolioTotalBalance(-1);
        ReservationBalance balance = new ReservationBalance();
        balance.Summarize(folio.FolioItems, true);
        Response.Write("reservation " + reservationID + " balance: charges " + balance.TotalAmount.ToString("0.00")
            + ", payments " + balance.Payments.ToString("0.00") + ", balance " + balance.Balance.ToString("0.00") + " (folio " + folioBalance.ToString("0.00") + ")\n");

        // 3. The folio update event for the reservation's items.
        using (EventPublisherScope scope = EventPublisherScope.BeginScope())
        {
            new FolioEventPublisher(scope.GetEventPublisher(), ConfigurationManager.AppSettings["PublisherId"], null)
                .RaiseReservationFolioUpdatedEvent(1, 1, reservationID, reservationID, 1, folio.FolioItems.ConvertAll(item => item.itemID));
        }
        Response.Write("folio update event published for reservation " + reservationID + " (" + folio.FolioItems.Count + " items)\n");
    }
</script>
