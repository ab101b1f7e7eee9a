/*
 * Sends one HTML email through an SMTP server. The host, port, sender address and credentials are
 * read from app settings once, in the constructor, and kept in an SmtpSettings instance for every
 * later send. SendEmailAsync checks the body, recipient and subject, then builds a MailMessage
 * with an optional CC, Reply-To header and file attachment. It passes the message to
 * DispatchEmailAsync, which opens an SSL SmtpClient for each message. Any failure along the way is
 * written to Trace and rethrown to the caller.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Threading.Tasks;
using System.Diagnostics;

namespace zenraLix.innUtilsV2
    {
    public class SesEmailDispatcher
        {
        /// <summary>
        /// Filled in the constructor and only read afterwards, so settings changed later are not
        /// seen by an existing instance.
        /// </summary>
        private SmtpSettings _smtpSettings;

        public SesEmailDispatcher()
            {

            // Convert.ToInt32 returns 0 for a missing port setting and throws FormatException for
            // a non-numeric one, so a bad port shows up when the dispatcher is constructed.
            _smtpSettings = new SmtpSettings
                                {
                                Host = ConfigurationManager.AppSettings["AwsSmtpHostUrl"],
                                Port = Convert.ToInt32(ConfigurationManager.AppSettings["AwsSmtpEmailPort"]),
                                SenderEmailAddress = ConfigurationManager.AppSettings["SenderEmailAddress"],
                                UserName = ConfigurationManager.AppSettings["AwsSmtpUserName"],
                                Password = ConfigurationManager.AppSettings["AwsSmtpPassword"]
                                };
            }

        public async Task SendEmailAsync(string toAddress, string msg, string subject, string cc, string replyTo, string attachedFilepath)
            {
            try
                {
                // Runs before any MailMessage is built, so an ArgumentException here is logged and
                // rethrown without touching SMTP.
                ValidateEmailParameters(msg, toAddress, subject);

                using (var message = new MailMessage())
                    {
                message.To.Add(new MailAddress(toAddress));

                // cc goes into a single MailAddress, so it holds one address.
                if (!string.IsNullOrEmpty(cc))
                    message.CC.Add(new MailAddress(cc));

                message.From = new MailAddress(_smtpSettings.SenderEmailAddress);

                message.Subject = subject;
                // A path that does not exist is skipped without error, and the mail is still sent.
                if (!string.IsNullOrEmpty(attachedFilepath) && File.Exists(attachedFilepath))
                    message.Attachments.Add(new Attachment(attachedFilepath));

                message.IsBodyHtml = true;
                message.BodyEncoding = Encoding.UTF8;
                message.Body = msg;
                // Reply-To is added as a raw header string rather than through ReplyToList, so
                // replyTo is not parsed as an address here.
                if (!string.IsNullOrEmpty(replyTo))
                    message.Headers.Add("Reply-To", replyTo);

                // Awaited inside the using block, so the message and its attachment are not
                // disposed until sending completes.
                await DispatchEmailAsync(message);
                    }
                }
            catch (Exception ex)
                {
                Trace.WriteLine(ex.ToString());
                // throw; keeps the original stack trace after the Trace entry is written.
                throw;
                }
            }

        /// <summary>
        /// Checks only for null or empty. Whitespace-only values and malformed addresses pass here;
        /// a malformed address fails later, when MailAddress parses it.
        /// </summary>
        private void ValidateEmailParameters(string msg, string toAddress, string subject)
            {
            if (string.IsNullOrEmpty(msg))
                {
                throw new ArgumentException("Invalid message body supplied, the message body must be a non empty value.");
                }
            if (string.IsNullOrEmpty(toAddress))
                {
                throw new ArgumentException(
                    "Invalid recipient email address supplied, the message body must be a valid email.");
                }

            if (string.IsNullOrEmpty(subject))
                {
                throw new ArgumentException(
                    "Invalid subject supplied, the message subject must be a non empty value.");
                }
            }

        private async Task DispatchEmailAsync(MailMessage message)
            {
            // A new client is created for each message and disposed after the send. SSL is always
            // turned on.
            using (var client = new SmtpClient(_smtpSettings.Host, _smtpSettings.Port))
                {
                client.Credentials = new NetworkCredential(_smtpSettings.UserName, _smtpSettings.Password);
                client.EnableSsl = true;
                await client.SendMailAsync(message);
                }
            }

        }
    }
