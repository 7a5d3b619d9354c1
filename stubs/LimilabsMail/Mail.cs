// Stand-in for the Limilabs Mail.dll (commercial SMTP client and MIME builder) that RenlaZo
// sends its reminder mails with. Only the members RenlaZo calls; the work is handed on to
// System.Net.Mail: MailBuilder builds a MailMessage, Smtp sends it with SmtpClient.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using System.Security.Authentication;
using System.Text;
using Limilabs.Mail;

namespace Limilabs.Client
{
    /// <summary>
    /// Imitates Mail.dll's SMTP client and mail builder on top of System.Net.Mail:
    /// MailBuilder.Create wraps a MailMessage in the internal MimeMail, and SendMessage casts the
    /// mail back to MimeMail, so only mails built by this MailBuilder can be sent, and only the
    /// first From address is used.
    /// </summary>
    public class SSLConfiguration
    {
        public SslProtocols EnabledSslProtocols { get; set; }
    }

    public class ServerCertificateValidateEventArgs : EventArgs
    {
        public bool IsValid { get; set; }
    }
}

namespace Limilabs.Client.SMTP
{
    using Limilabs.Client;

    public class Smtp : IDisposable
    {
        private SmtpClient _client;

        public SSLConfiguration SSLConfiguration { get; } = new SSLConfiguration();

        public event EventHandler<ServerCertificateValidateEventArgs> ServerCertificateValidate;

        public void Connect(string host, int port)
        {
            _client = new SmtpClient(host, port) { DeliveryMethod = SmtpDeliveryMethod.Network };
        }

        /// <summary>SmtpClient knows only STARTTLS, so both secured forms use it.</summary>
        public void ConnectSSL(string host, int port)
        {
            Connect(host, port);
            StartTLS();
        }

        public void StartTLS()
        {
            _client.EnableSsl = true;
            if (ServerCertificateValidate != null)
            {
                // The callback is set on ServicePointManager, so it applies to every connection in
                // the process and stays set after Close, rather than to this client alone.
                ServicePointManager.ServerCertificateValidationCallback = (s, cert, chain, errors) =>
                {
                    var e = new ServerCertificateValidateEventArgs { IsValid = errors == System.Net.Security.SslPolicyErrors.None };
                    ServerCertificateValidate(this, e);
                    return e.IsValid;
                };
            }
        }

        public void UseBestLogin(string user, string password)
        {
            _client.Credentials = new NetworkCredential(user, password);
        }

        public void SendMessage(IMail mail)
        {
            _client.Send(((MimeMail)mail).Message);
        }

        public void Close()
        {
            _client?.Dispose();
            _client = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}

namespace Limilabs.Mail
{
    using Limilabs.Mail.Headers;

    public interface IMail
    {
        string Subject { get; }
    }

    internal class MimeMail : IMail
    {
        public MailMessage Message;
        public string Subject => Message.Subject;
    }

    public class MailBuilder
    {
        private readonly List<string> _attachments = new List<string>();

        public string Text { get; set; }
        public string Html { get; set; }
        public string Subject { get; set; }
        public IList<MailBox> From { get; } = new List<MailBox>();
        public IList<MailBox> To { get; } = new List<MailBox>();
        public IList<MailBox> Bcc { get; } = new List<MailBox>();
        public IList<MailBox> ReplyTo { get; } = new List<MailBox>();

        public void AddAttachment(string path)
        {
            _attachments.Add(path);
        }

        /// <summary>Plain text is the body; HTML, when given, follows as alternative view.</summary>
        public IMail Create()
        {
            var m = new MailMessage { Subject = Subject, SubjectEncoding = Encoding.UTF8, Body = Text ?? "", BodyEncoding = Encoding.UTF8 };
            m.From = new MailAddress(From[0].Address);
            foreach (var b in To) m.To.Add(b.Address);
            foreach (var b in Bcc) m.Bcc.Add(b.Address);
            foreach (var b in ReplyTo) m.ReplyToList.Add(b.Address);
            if (!string.IsNullOrEmpty(Html))
            {
                m.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(Html, Encoding.UTF8, MediaTypeNames.Text.Html));
            }
            foreach (var a in _attachments) m.Attachments.Add(new Attachment(a));
            return new MimeMail { Message = m };
        }
    }
}

namespace Limilabs.Mail.Headers
{
    public class MailBox
    {
        public MailBox(string address)
        {
            Address = address;
        }

        public string Address { get; }
    }
}
