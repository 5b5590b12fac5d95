// Stand-in for the maker's platform (LORVAVEX.PROCNASA.BusinessLayer): e-mail. Messages are sent
// through System.Net.Mail with the SMTP settings the caller gives.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    public static class CLS_Email
    {
        /// <summary>Whether the text is one well-formed e-mail address.</summary>
        public static bool IsValidEmailAddress(string Address)
        {
            if (String.IsNullOrWhiteSpace(Address))
                return false;
            try
            {
                return new MailAddress(Address.Trim()).Address == Address.Trim();
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <param name="Server">SMTP host.</param>
        /// <param name="Port">SMTP port.</param>
        /// <param name="Login">SMTP user name.</param>
        /// <param name="Password">SMTP password.</param>
        /// <param name="From">Sender address.</param>
        /// <param name="FromName">Sender display name.</param>
        /// <param name="To">Recipient addresses.</param>
        /// <param name="Subject">Subject.</param>
        /// <param name="Body">Body.</param>
        /// <param name="HighPriority">Send with high priority.</param>
        /// <param name="IsBodyHtml">The body is HTML.</param>
        /// <param name="Attachments">Paths of the files to attach, or null.</param>
        /// <param name="EnableSsl">Connect with SSL/TLS.</param>
        /// <param name="CC">Copy addresses, or null.</param>
        public static void SendEmailMessage(string Server, int Port, string Login, string Password,
            string From, string FromName, List<string> To, string Subject, string Body,
            bool HighPriority = false, bool IsBodyHtml = true, List<string> Attachments = null,
            bool EnableSsl = false, List<string> CC = null)
        {
            using (MailMessage message = new MailMessage())
            using (SmtpClient client = new SmtpClient(Server, Port))
            {
                message.From = new MailAddress(From, FromName);
                foreach (string address in To)
                    message.To.Add(address);
                if (CC != null)
                    foreach (string address in CC)
                        message.CC.Add(address);
                message.Subject = Subject;
                message.Body = Body;
                message.IsBodyHtml = IsBodyHtml;
                if (HighPriority)
                    message.Priority = MailPriority.High;
                if (Attachments != null)
                    foreach (string file in Attachments)
                        message.Attachments.Add(new Attachment(file));

                client.EnableSsl = EnableSsl;
                client.Credentials = new NetworkCredential(Login, Password);
                client.Send(message);
            }
        }
    }
}
