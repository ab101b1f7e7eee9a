using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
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
            public string Setting(string key)
            {
                return ConfigurationManager.AppSettings[key];
            }

            public void Send(string toAddress, string msg, string subject, string replyTo, string attachedFilepath)
            {
                ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
                new SesEmailDispatcher().SendEmailAsync(toAddress, msg, subject, null, replyTo, attachedFilepath).GetAwaiter().GetResult();
            }
        }

        [Fact]
        public void SesEmailDispatcher_DeliversSubjectRecipientAndAttachment_ToTheConfiguredHost()
        {
            byte[] pfx;
            using (Stream resource = typeof(DeviceMailDocumentTests).Assembly.GetManifestResourceStream("loopback-smtp.pfx"))
            {
                pfx = new byte[resource.Length];
                resource.Read(pfx, 0, pfx.Length);
            }
            string attachment = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName, "Confirmation_1001.txt");
            File.WriteAllText(attachment, "Confirmation 1001");
            AppDomain domain = AppDomain.CreateDomain("mail", null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = typeof(MailDomain).Assembly.Location + ".config"
            });
            try
            {
                var mail = (MailDomain)domain.CreateInstanceAndUnwrap(typeof(MailDomain).Assembly.FullName, typeof(MailDomain).FullName);
                using (var server = new LoopbackSmtpServer(Convert.ToInt32(mail.Setting("AwsSmtpEmailPort")), new X509Certificate2(pfx, string.Empty)))
                {
                    mail.Send("guest@example.com", "<p>Welcome</p>", "Reservation # : 1001", "desk@hotel.test", attachment);
                    Assert.True(server.Session.Wait(10000));

                    Assert.Equal("ses-user", server.UserName);
                    Assert.Equal("<frontdesk@hotel.test>", server.MailFrom);
                    Assert.Equal("<guest@example.com>", server.RcptTo);
                    Assert.Contains("Subject: Reservation # : 1001", server.Data);
                    Assert.Contains("Reply-To: desk@hotel.test", server.Data);
                    Assert.Contains("filename=Confirmation_1001.txt", server.Data);
                    Assert.Contains(Convert.ToBase64String(File.ReadAllBytes(attachment)), server.Data);
                }
            }
            finally
            {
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

            var entity = (PegasusEntity)GDSUtil.DeSerializePegasusEntity(xml);

            Assert.Equal("PEG-77", entity.HFPropertyID);
            Assert.Equal("83910245", entity.HFConfirmationNo);
            Assert.Equal("Ann", entity.GuestFirstName);
            Assert.Equal("Guest", entity.GuestLastName);
            Assert.Equal(2, entity.NoOfAdults);
            Assert.Equal("03/14/2027", entity.ArrivalDate);
            Assert.Equal(3, entity.NoOfNights);
            Assert.Equal("N", entity.ReservationStatus);
            Assert.Equal(new DateTime(2027, 1, 5), entity.OriginallyBookedOn);
            Assert.False(entity.IsTaxable);
            Assert.Equal(innConstants.DEFAULTIDONE, entity.TownId);
            Assert.Equal(string.Empty, entity.GuestEmailAddress);
            Assert.Throws<InvalidOperationException>(() => GDSUtil.DeSerializePegasusEntity("<Reservation><HFPropertyID>PEG-77</HFPropertyID></Reservation>"));
        }
    }
}
