// Stand-in for the PPAY (Merchant Partners) XML card gateway, a host these machines cannot reach.
// A loopback HTTP server at the address the PPayURL setting names: it reads the
// interface_driver/trans_catalog/transaction/inputs XML that PPayPaymentGateway posts and answers
// in the interface_driver/trans_catalog/transaction/outputs XML that PPayGatewayResponse reads,
// built from the request (service, amount, order id, last four digits, a new history id, a new
// token for a profile request, the stored card for a retrieve). A body it cannot read gets an
// "Error:" text. PPAY is a card gateway, a billing service, so every request is declined unless
// a test's own call sets PPayGatewayServer.Approve.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace PPayGateway
{
    public sealed class PPayGatewayServer : IDisposable
    {
        /// <summary>Off unless a test turns it on: the stand-in then approves what it is sent.</summary>
        public static bool Approve { get; set; }

        /// <summary>Transaction names by the service codes PPayPaymentGateway sends.</summary>
        private static readonly Dictionary<string, string> Services = new Dictionary<string, string>
        {
            { "1", "AUTH" }, { "2", "SALE" }, { "3", "CAPTURE" }, { "5", "VOID" }, { "6", "CREDIT" },
            { "7", "PROFILE" }, { "9", "UPDATE" }, { "12", "RETRIEVE" }, { "21", "AUTHVOID" }
        };

        private static int _historyCounter = 700000;
        private readonly Dictionary<string, string> _profiles = new Dictionary<string, string>();
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>Starts listening at the address the PPayURL setting names, e.g. http://127.0.0.1:18451/cgi-bin/ProcessXML.cgi.</summary>
        public PPayGatewayServer(string url)
        {
            _listener.Prefixes.Add(new Uri(url).GetLeftPart(UriPartial.Authority) + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                string requestXML;
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    requestXML = reader.ReadToEnd();
                }
                byte[] body = Encoding.UTF8.GetBytes(Answer(requestXML));
                context.Response.ContentType = "text/xml";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private string Answer(string requestXML)
        {
            XElement inputs;
            try { inputs = XDocument.Parse(requestXML).Root.Element("trans_catalog").Element("transaction").Element("inputs"); }
            catch (Exception ex) { return "Error: unreadable request, " + ex.Message; }
            Func<string, string> input = name => (string)inputs.Element(name) ?? string.Empty;
            string service;
            if (!Services.TryGetValue(input("service"), out service)) return "Error: unknown service " + input("service");

            string ccnum = input("ccnum"), token = input("userprofileid"), history = Interlocked.Increment(ref _historyCounter).ToString();
            string message = Approve ? "Approved" : "Not approved";
            lock (_profiles)
            {
                string stored;
                if (service == "PROFILE")
                {
                    if (Approve) _profiles[token = "UP" + history] = ccnum;
                }
                else if (_profiles.TryGetValue(token, out stored))
                {
                    if (service == "UPDATE" && Approve) _profiles[token] = ccnum; else ccnum = stored;
                }
                else if (token != string.Empty || service == "UPDATE" || service == "RETRIEVE") message = "Unknown profile";
            }
            bool approved = message == "Approved";
            string authcode = approved ? "A" + history.Substring(1) : string.Empty;
            string last4 = ccnum.Length >= 4 ? ccnum.Substring(ccnum.Length - 4) : input("last4digits");
            string result = approved ? service + ":" + authcode + ":" + message + ":001:" + history : "DECLINED::" + message;

            return new XElement("interface_driver", new XElement("trans_catalog", new XElement("transaction",
                new XElement("outputs",
                    new XElement("status", approved ? "Approved" : "Declined"), new XElement("result", result),
                    new XElement("historyid", history), new XElement("orderid", input("orderkeyid")),
                    new XElement("authcode", authcode), new XElement("total", input("amount")),
                    new XElement("avsresult", string.Empty), new XElement("cvv2result", string.Empty),
                    new XElement("duplicate", "0"), new XElement("userprofileid", token),
                    new XElement("ccnum_decrypt", service == "RETRIEVE" && approved ? ccnum : string.Empty),
                    new XElement("last4digits", last4))))).ToString();
        }
    }
}
