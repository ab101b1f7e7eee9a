/*
 * Holds the SMTP host, port, sender address and login that SesEmailDispatcher reads from
 * configuration.
 */
namespace zenraLix.innUtilsV2
    {
    public class SmtpSettings
        {
        public string SenderEmailAddress { get; set; }

        public string Host { get; set; }

        public int Port { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
        }
    }
