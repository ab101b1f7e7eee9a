/*
 * Acts as a one-session SMTP host on the loopback address for tests. The constructor starts
 * listening and runs Serve on a background task exposed as Session. Serve answers each command of
 * one client, moves the connection onto TLS at STARTTLS, and stores the login name, envelope and
 * body in the properties. Session completes at QUIT or when the client closes, so waiting on it
 * gives the final values.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace zenraLix.Tests
{
    /// <summary>
    /// A mail host on 127.0.0.1 for the tests: takes one SMTP session (STARTTLS with the given
    /// certificate, AUTH LOGIN) and records the sign-in, envelope and message text it is sent.
    /// </summary>
    internal sealed class LoopbackSmtpServer : IDisposable
    {
        private readonly TcpListener listener;
        private readonly X509Certificate2 certificate;

        public LoopbackSmtpServer(int port, X509Certificate2 certificate)
        {
            this.certificate = certificate;
            listener = new TcpListener(IPAddress.Loopback, port);
            // Listening starts before Serve runs, so a client may connect as soon as the
            // constructor returns.
            listener.Start();
            Session = Task.Run(() => Serve());
        }

        public Task Session { get; private set; }
        /// <summary>
        /// Values stay null until their command arrives; a repeated MAIL or RCPT overwrites the
        /// earlier one.
        /// </summary>
        public string UserName { get; private set; }
        public string MailFrom { get; private set; }
        public string RcptTo { get; private set; }
        public string Data { get; private set; }

        private void Serve()
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                Stream stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                var writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                writer.WriteLine("220 localhost ESMTP");
                bool secure = false;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // The first word, upper-cased, picks the reply, so "ehlo x" counts as EHLO.
                    string verb = line.Split(' ')[0].ToUpperInvariant();
                    // STARTTLS is offered before encryption and AUTH LOGIN after it.
                    if (verb == "EHLO")
                        writer.WriteLine(secure ? "250-localhost\r\n250 AUTH LOGIN" : "250-localhost\r\n250 STARTTLS");
                    else if (verb == "STARTTLS")
                    {
                        writer.WriteLine("220 ready");
                        var ssl = new SslStream(stream);
                        ssl.AuthenticateAsServer(certificate);
                        // Reader and writer are rebuilt because the old ones still wrap the
                        // unencrypted stream.
                        stream = ssl;
                        reader = new StreamReader(stream, Encoding.ASCII);
                        writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                        secure = true;
                    }
                    else if (verb == "AUTH")
                    {
                        writer.WriteLine("334 VXNlcm5hbWU6");
                        // The first answer is decoded from Base64 as UTF-8; the second is read and
                        // dropped, and any sign-in is accepted.
                        UserName = Encoding.UTF8.GetString(Convert.FromBase64String(reader.ReadLine()));
                        writer.WriteLine("334 UGFzc3dvcmQ6");
                        reader.ReadLine();
                        writer.WriteLine("235 authenticated");
                    }
                    else if (verb == "MAIL")
                    {
                        // "MAIL FROM:<a@b>" gives "<a@b>"; with no colon, IndexOf returns -1 and
                        // the whole line is kept.
                        MailFrom = line.Substring(line.IndexOf(':') + 1).Trim();
                        writer.WriteLine("250 ok");
                    }
                    else if (verb == "RCPT")
                    {
                        RcptTo = line.Substring(line.IndexOf(':') + 1).Trim();
                        writer.WriteLine("250 ok");
                    }
                    else if (verb == "DATA")
                    {
                        writer.WriteLine("354 end with .");
                        var data = new StringBuilder();
                        // Lines are read until a lone dot; a line starting with a doubled dot
                        // loses one dot, which undoes SMTP dot-stuffing.
                        while ((line = reader.ReadLine()) != null && line != ".")
                            data.AppendLine(line.StartsWith("..") ? line.Substring(1) : line);
                        Data = data.ToString();
                        writer.WriteLine("250 queued");
                    }
                    else if (verb == "QUIT")
                    {
                        writer.WriteLine("221 bye");
                        break;
                    }
                    else
                        writer.WriteLine("250 ok");
                }
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
