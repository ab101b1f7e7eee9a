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
            string attachment = Path.Combine(Path.GetTempPath(), "Confirmation_1001.txt");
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
                File.Delete(attachment);
            }
        }
    }
}
