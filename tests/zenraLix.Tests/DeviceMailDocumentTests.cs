/*
 * Tests mail delivery, the reading of Pegasus reservation XML, the XML messages exchanged with
 * devices, and the letters and reports built from a reservation's data. The mail and report tests
 * run their code in a separate application domain made by TestDomain. That domain reads the test
 * assembly's own config file. The test builds a MarshalByRefObject there and calls it through a
 * proxy, so only strings, DataSets and other serializable values cross the boundary. ExampleSite
 * also points that domain's web application root at a temporary folder holding the example field
 * list. Each test that makes a domain unloads it and deletes its folders in a finally block.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;
using System.Web.Hosting;
using Xunit;
using zenraLix.innUtilsV2;

namespace zenraLix.Tests
{
    public class DeviceMailDocumentTests
    {
        /// <summary>
        /// Runs the mail dispatcher in an application domain of its own: once a test of another class has
        /// run System.Web, this domain's appSettings read System.Web's empty ones.
        /// </summary>
        public sealed class MailDomain : MarshalByRefObject
        {
            /// <summary>
            /// Runs inside the mail domain, so the value comes from the config file TestDomain set
            /// as ConfigurationFile rather than from the test runner's settings.
            /// </summary>
            public string Setting(string key)
            {
                return ConfigurationManager.AppSettings[key];
            }

            public void Send(string toAddress, string msg, string subject, string replyTo, string attachedFilepath)
            {
                // ServicePointManager is static state, and statics are per application domain, so
                // accepting every certificate here does not change validation in the test runner's
                // domain.
                ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
                // Blocks on the task inside the domain because a Task cannot be handed back across
                // the domain boundary; any exception from sending reaches the test through the
                // proxy call instead.
                new SesEmailDispatcher().SendEmailAsync(toAddress, msg, subject, null, replyTo, attachedFilepath).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Runs EmailContent in an application domain whose web application root is a folder of the
        /// test's own, as the web host would set it, so Server.MapPath maps the field list and the
        /// report folder there.
        /// </summary>
        public sealed class ReportSite : MarshalByRefObject
        {
            public ReportSite()
            {
                // Runs WebRequestContext's static constructor in the new domain as soon as the
                // proxy is created, before either method below is called.
                RuntimeHelpers.RunClassConstructor(typeof(WebRequestContext).TypeHandle);
            }

            public string GenerateCustomReport(string reportPath, string fileName, string docContent)
            {
                // A fresh HttpContext over a SimpleWorkerRequest gives EmailContent a current
                // request, so "~/..." paths resolve against the .appPath that ExampleSite put on
                // this domain.
                HttpContext.Current = new HttpContext(new SimpleWorkerRequest("default.aspx", string.Empty, TextWriter.Null));
                return new EmailContent().generateCustomReport(reportPath, fileName, docContent);
            }

            public string FillTemplate(DataSet reservationInfo, string docContent)
            {
                HttpContext.Current = new HttpContext(new SimpleWorkerRequest("default.aspx", string.Empty, TextWriter.Null));
                // Global.strDateFormat is static, so setting it here only affects this domain;
                // with it, the arrival date 2024-10-30 is written as 10/30/2024, which is the form
                // the report test expects.
                Global.strDateFormat = "MM/dd/yyyy";
                return new EmailContent().setDocumentContent(reservationInfo, docContent);
            }
        }

        /// <summary>
        /// A reservation's information with the tables and columns the template fields read, in
        /// EmailContent's order: reservation, room classes, notes, rates, payments, property,
        /// policies, rooms.
        /// </summary>
        private static DataSet ReservationInformation()
        {
            var info = new DataSet();
            DataTable reservation = info.Tables.Add();
            foreach (string column in "adult_children,noOfnights,roomcount,resroomCharges,resincidentals,taxes,restotalCharges,payments,address1,address2,address3,City,territory,PostalCode,country".Split(','))
                reservation.Columns.Add(column);
            // Only the two date columns are typed DateTime, so they are formatted with
            // strDateFormat; every other column holds strings.
            reservation.Columns.Add("arrivalDate", typeof(DateTime));
            reservation.Columns.Add("departureDate", typeof(DateTime));
            // Traced into the report test: restotalCharges 726 becomes "$ 726.00", and the two
            // dates become 10/30/2024 and 11/05/2024.
            reservation.Rows.Add("2/0", "6", "1", "660", "0", "66", "726", "0", "1 Main St", "", "", "Springfield", "IL", "62701", "USA", new DateTime(2024, 10, 30), new DateTime(2024, 11, 5));
            info.Tables.Add().Columns.Add("roomClassName");
            info.Tables.Add().Columns.Add("note");
            info.Tables.Add().Columns.Add("amount");
            DataTable payments = info.Tables.Add();
            foreach (string column in "creditcardNumber,ccLast4Digits,Amount,paymentMethod,expDate".Split(','))
                payments.Columns.Add(column);
            DataTable property = info.Tables.Add();
            foreach (string column in "legalName,phoneNumber,email,address1,address2,address3,City,territoryabrv,PostalCode".Split(','))
                property.Columns.Add(column);
            property.Rows.Add("Hotel Test LLC", "555-0100", "desk@hotel.test", "1 Main St", "", "", "Springfield", "IL", "62701");
            info.Tables.Add().Columns.Add("policy");
            DataTable rooms = info.Tables.Add();
            rooms.Columns.Add("roomNumber");
            rooms.Columns.Add("stationID");
            // Room 107 is what the letter's Room field becomes.
            rooms.Rows.Add("107", "2107");
            return info;
        }

        private static AppDomain TestDomain(string name)
        {
            // ApplicationBase is the runner's folder, so the new domain loads the same assemblies.
            // ConfigurationFile is the test assembly's path plus ".config", so AppSettings in the
            // domain read that file.
            return AppDomain.CreateDomain(name, null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = typeof(MailDomain).Assembly.Location + ".config"
            });
        }

        /// <summary>
        /// A report site in its own application domain, rooted in a new folder that holds the field
        /// list the example application ships, where App.config's documentXMLPath finds it.
        /// </summary>
        private static ReportSite ExampleSite(string site, out AppDomain domain)
        {
            Directory.CreateDirectory(site);
            // Climbs five folders up from the test output directory to reach examples/web, so
            // changing how deep the build output sits breaks this path.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "examples", "web", "entityType.xml"), Path.Combine(site, "entityType.xml"));
            domain = TestDomain(Path.GetFileName(site));
            // .appPath and .appVPath are the values HttpRuntime takes as the application's
            // physical and virtual root. They are set before CreateInstanceAndUnwrap so they are
            // already in place when ReportSite is constructed.
            domain.SetData(".appPath", site + Path.DirectorySeparatorChar);
            domain.SetData(".appVPath", "/");
            return (ReportSite)domain.CreateInstanceAndUnwrap(typeof(ReportSite).Assembly.FullName, typeof(ReportSite).FullName);
        }

        [Fact]
        public void SesEmailDispatcher_DeliversSubjectRecipientAndAttachment_ToTheConfiguredHost()
        {
            byte[] pfx;
            // GetManifestResourceStream gives null when no resource carries exactly this name, and
            // the next line would then throw NullReferenceException.
            using (Stream resource = typeof(DeviceMailDocumentTests).Assembly.GetManifestResourceStream("loopback-smtp.pfx"))
            {
                pfx = new byte[resource.Length];
                resource.Read(pfx, 0, pfx.Length);
            }
            // The attachment sits in its own GUID-named temp folder, so the finally block can
            // delete the whole folder.
            string attachment = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName, "Confirmation_1001.txt");
            File.WriteAllText(attachment, "Confirmation 1001");
            AppDomain domain = TestDomain("mail");
            try
            {
                var mail = (MailDomain)domain.CreateInstanceAndUnwrap(typeof(MailDomain).Assembly.FullName, typeof(MailDomain).FullName);
                // The port is read inside the mail domain, from the same setting the dispatcher
                // uses, so the loopback server listens where the mail will be sent. The
                // certificate is loaded from the embedded pfx with an empty password.
                using (var server = new LoopbackSmtpServer(Convert.ToInt32(mail.Setting("AwsSmtpEmailPort")), new X509Certificate2(pfx, string.Empty)))
                {
                    mail.Send("guest@example.com", "<p>Welcome</p>", "Reservation # : 1001", "desk@hotel.test", attachment);
                    // Waits up to ten seconds for the SMTP session to end before any captured
                    // field is read.
                    Assert.True(server.Session.Wait(10000));

                    // The user name and the sender are not among Send's arguments, so these two
                    // checks show they come from the domain's config.
                    Assert.Equal("ses-user", server.UserName);
                    Assert.Equal("<frontdesk@hotel.test>", server.MailFrom);
                    Assert.Equal("<guest@example.com>", server.RcptTo);
                    Assert.Contains("Subject: Reservation # : 1001", server.Data);
                    Assert.Contains("Reply-To: desk@hotel.test", server.Data);
                    Assert.Contains("filename=Confirmation_1001.txt", server.Data);
                    // Checks that the attachment travels as the base64 form of the file's exact
                    // bytes.
                    Assert.Contains(Convert.ToBase64String(File.ReadAllBytes(attachment)), server.Data);
                }
            }
            finally
            {
                // The domain is unloaded before the folder is deleted.
                AppDomain.Unload(domain);
                Directory.Delete(Path.GetDirectoryName(attachment), true);
            }
        }

        [Fact]
        public void PegasusReservationXml_IsReadIntoPegasusEntity_WithTheChannelDefaultsKept()
        {
            const string xml = "<PegasusEntity><ReservationId>0</ReservationId><IsTaxable>false</IsTaxable>"
                + "<HFPropertyID>PEG-77</HFPropertyID><HFConfirmationNo>83910245</HFConfirmationNo><GuestFirstName>Ann</GuestFirstName>"
                + "<GuestLastName>Guest</GuestLastName><NoOfAdults>2</NoOfAdults><ArrivalDate>03/14/2027</ArrivalDate>"
                + "<DepartureDate>03/17/2027</DepartureDate><NoOfNights>3</NoOfNights><ReservationStatus>N</ReservationStatus>"
                + "<OriginallyBookedOn>2027-01-05T00:00:00</OriginallyBookedOn></PegasusEntity>";

            // The result is cast, so DeSerializePegasusEntity must hand back a PegasusEntity for
            // this input.
            var entity = (PegasusEntity)GDSUtil.DeSerializePegasusEntity(xml);

            Assert.Equal("PEG-77", entity.HFPropertyID);
            Assert.Equal("83910245", entity.HFConfirmationNo);
            Assert.Equal("Ann", entity.GuestFirstName);
            Assert.Equal("Guest", entity.GuestLastName);
            Assert.Equal(2, entity.NoOfAdults);
            // ArrivalDate stays the string it was given. OriginallyBookedOn below is a DateTime
            // parsed from the xs:dateTime form.
            Assert.Equal("03/14/2027", entity.ArrivalDate);
            Assert.Equal(3, entity.NoOfNights);
            Assert.Equal("N", entity.ReservationStatus);
            Assert.Equal(new DateTime(2027, 1, 5), entity.OriginallyBookedOn);
            Assert.False(entity.IsTaxable);
            // TownId and GuestEmailAddress have no element in the XML, so these checks show the
            // entity's defaults survive deserialization.
            Assert.Equal(innConstants.DEFAULTIDONE, entity.TownId);
            Assert.Equal(string.Empty, entity.GuestEmailAddress);
            // Input whose root element is not PegasusEntity throws InvalidOperationException
            // rather than giving an empty entity.
            Assert.Throws<InvalidOperationException>(() => GDSUtil.DeSerializePegasusEntity("<Reservation><HFPropertyID>PEG-77</HFPropertyID></Reservation>"));
        }

        [Fact]
        public void PegasusModification_WithAnotherRoomType_IsTakenAsAChangedStay()
        {
            // GetUninitializedObject runs no constructor, so only the fields set below hold
            // values; every other field is null or zero.
            var reservation = (PegasusReservation)FormatterServices.GetUninitializedObject(typeof(PegasusReservation));
            reservation.StartDate = new DateTime(2027, 3, 14);
            reservation.EndDate = new DateTime(2027, 3, 16);
            reservation.Adults = 2;
            // Both rooms are of class 4, which the two calls below compare against.
            reservation.RoomsAssignmentList = new ArrayList { new RoomAssignment { roomClassID = "4" }, new RoomAssignment { roomClassID = "4" } };
            bool changed, amountChanged;

            // Room type "5" differs from the assigned class 4, so the stay counts as changed even
            // though the dates and the adult count are unchanged.
            reservation.checkReservationUpdateTypeStatus(2, 0, "5", string.Empty, reservation.StartDate, reservation.EndDate, reservation, out changed, out amountChanged);
            Assert.True(changed);

            reservation.checkReservationUpdateTypeStatus(2, 0, "4", string.Empty, reservation.StartDate, reservation.EndDate, reservation, out changed, out amountChanged);
            Assert.False(changed);
        }

        [Fact]
        public void PegasusGuestPhone_WithASixDigitNumber_IsImported()
        {
            var reservation = (PegasusReservation)FormatterServices.GetUninitializedObject(typeof(PegasusReservation));
            reservation.SetMailingData(new PegasusEntity { GuestPhone = "555123" });

            // The six digits come back as an empty first group, then 555 and 123, each group led
            // by a dash.
            Assert.Equal("-555-123", reservation.Mailing_phoneNumber);
        }

        [Fact]
        public void DeviceEventXml_IsReadIntoItsFields_ByElementName()
        {
            // The maid code event as DeviceFactory.PostEventData and PBXAdapter read it.
            const string xml = "<MAIDCODEEVENT><pszStationNumber>2104</pszStationNumber><pszStatus>3</pszStatus>"
                + "<pszDate>10/30/2024</pszDate></MAIDCODEEVENT>";

            Hashtable fields = DeviceFactory.LoadHashData(xml);

            // The count of 3 shows that only the elements present become keys. A missing key such
            // as pszRoomNumber reads as null, as Hashtable gives for an absent key.
            Assert.Equal(3, fields.Count);
            Assert.Equal("2104", fields["pszStationNumber"]);
            Assert.Equal("3", fields["pszStatus"]);
            Assert.Equal("10/30/2024", fields["pszDate"]);
            Assert.Null(fields["pszRoomNumber"]);
        }

        [Fact]
        public void DeviceRequestXml_KeepsAGuestNameWithAnAmpersand()
        {
            // The last name holds "&", which must be escaped in the message body for LoadHashData
            // to read the name back whole.
            string keyRequest = KeyLockAdapter.KeyCreateRequestMessageBody("Welcome", "10/30/2024", "1", "11/02/2024", "DBL", "0",
                "Ann", "Smith & Jones", "1001", "214", "3", "1", "", "1", "2", "11:00", "11/02/2024", "12:00", "0", "3", "", "", "", "", "", "7", "10.0.0.5");
            string posResponse = POSAdapter.PosPostResponseMessageBody("Ann Smith & Jones", "1001", "1", "0", string.Empty, "Accepted", "P1", "55", "1");

            Assert.Equal("Smith & Jones", DeviceFactory.LoadHashData(keyRequest)["LastName"]);
            Assert.Equal("Ann Smith & Jones", DeviceFactory.LoadHashData(posResponse)["GuestName"]);
        }

        [Fact]
        public void CustomReport_IsFilledFromTheExampleFieldList_AndWrittenAsAPdfFile_InTheMappedReportFolder_OrAnsweredNullWithoutIt()
        {
            string site = Path.Combine(Path.GetTempPath(), "zenraLix-report-site-" + Guid.NewGuid().ToString("N"));
            AppDomain domain;
            ReportSite reportSite = ExampleSite(site, out domain);
            // Only Reports is created, so "~/Reports" maps to an existing folder while "~/Archive"
            // at the end does not.
            Directory.CreateDirectory(Path.Combine(site, "Reports"));
            try
            {
                // The placeholders in the template are written as &lt;field&gt;. Arrival and
                // departure become the reservation's dates, Room becomes 107 from the rooms table,
                // and TotalCharges becomes 726 written as "$ 726.00".
                string letter = reportSite.FillTemplate(ReservationInformation(), "<html><head><title>Letter</title></head><body><p>Dear Ann Guest,</p>"
                    + "<p>Your stay &lt;arrivalDate&gt; - &lt;departureDate&gt; in room &lt;Room&gt; is confirmed, total &lt;TotalCharges&gt;.</p></body></html>");
                string name = reportSite.GenerateCustomReport("~/Reports", "Letter_1001.pdf", letter);

                Assert.Equal("Letter_1001.pdf", name);
                // Code page 28591 (ISO-8859-1) turns each byte into exactly one character, so the
                // PDF's text literals can be searched as a string.
                string pdf = Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(Path.Combine(site, "Reports", name)));
                Assert.StartsWith("%PDF-", pdf);
                Assert.Contains("(Dear Ann Guest,)", pdf);
                Assert.Contains("(Your stay 10/30/2024 - 11/05/2024 in room 107 is confirmed, total $ 726.00.)", pdf);
                // A report folder that does not exist under the site gives null rather than a file
                // name.
                Assert.Null(reportSite.GenerateCustomReport("~/Archive", "Letter_1001.pdf", "<p>Dear Ann Guest,</p>"));
            }
            finally
            {
                AppDomain.Unload(domain);
                Directory.Delete(site, true);
            }
        }

        [Fact]
        public void PaymentFields_ListAPaymentWithoutMethodOrCard_AfterACardPayment()
        {
            string site = Path.Combine(Path.GetTempPath(), "zenraLix-payment-site-" + Guid.NewGuid().ToString("N"));
            AppDomain domain;
            ReportSite reportSite = ExampleSite(site, out domain);
            try
            {
                DataSet info = ReservationInformation();
                // Tables[4] is the payments table. The first row is a card payment, and the second
                // has a null method, an empty last-four and a null card number.
                info.Tables[4].Rows.Add("4111111111111111", "1111", "100", "Visa", "12/27");
                info.Tables[4].Rows.Add(null, "", "50", null, "");

                string letter = reportSite.FillTemplate(info, "<p>&lt;PaymentName&gt; / &lt;CCLast4digits&gt;</p>");

                // Each payment adds one entry followed by "<br />" and padding spaces. The card's
                // last four become XXXX1111, and the second payment adds an empty entry to both
                // lists.
                Assert.Equal("<p>Visa<br />              <br /> / XXXX1111<br />             <br /></p>", letter.Trim());
            }
            finally
            {
                AppDomain.Unload(domain);
                Directory.Delete(site, true);
            }
        }
    }
}
