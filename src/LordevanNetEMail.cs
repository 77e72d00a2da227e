using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Net;
using System.Net.Mail;
using System.Windows.Forms;

namespace Lordevan.NetEmail
{
    /// <summary>
    /// The fixed GUID and ProgId are what COM clients bind to; changing them breaks existing
    /// callers.
    /// </summary>
    [Guid("00C9DE7C-FACF-4EA2-A948-83B2E52C8D96")]
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    [ProgId("Lordevan.NetEmail.LordevanNetEMail")]
    public class LordevanNetEMail
    {
        [ComVisible(true)]
        public string SMTPServerName { get; set; }
        [ComVisible(true)]
        public string SMTPUserId { get; set; }
        [ComVisible(true)]
        public string SMTPPassword { get; set; }
        [ComVisible(true)]
        public string SMTPSenderEmailId { get; set; }
        [ComVisible(true)]
        public int SMTPPort { get; set; }
        [ComVisible(true)]
        public bool SSLAuth { get; set; }

        [ComVisible(true)]
        public bool SendEmail(string x_sToList, string x_sCCList, string x_sBCCList, string x_sSubject, string x_sBody, string x_sAttechFile, out string x_sRetMsg, bool x_bShowPleaseWait)
        {            

            bool result = false;

            try
            {
                using (frmSendEmail fe = new frmSendEmail(x_sToList, x_sCCList, x_sBCCList, x_sSubject, x_sBody, x_sAttechFile, x_bShowPleaseWait))
                {
                    fe.SMTPServerName = this.SMTPServerName;
                    fe.SMTPPort = this.SMTPPort;
                    fe.SMTPUserId = this.SMTPUserId;
                    fe.SMTPPassword = this.SMTPPassword;
                    fe.SMTPSenderEmailId = this.SMTPSenderEmailId;
                    fe.SSLAuth = this.SSLAuth;

                    // Blocks until the form closes; SentSuccess and RetMsg are read only after
                    // that.
                    fe.ShowDialog();

                    result = fe.SentSuccess;
                    // The out parameter must be set on every path, so the catch assigns it as
                    // well.
                    x_sRetMsg = fe.RetMsg;
                }
            }
            catch (Exception ex)
            {
                x_sRetMsg = ex.Message;
                result = false;
            }

         return result;
        }

        [ComVisible(true)]
        public bool SendEmailDirect(string x_sToList, string x_sCCList, string x_sBCCList, string x_sSubject, string x_sBody, string x_sAttechFile, out string x_sRetMsg, bool x_bShowPleaseWait)
        {
            bool result = false;
            x_sRetMsg = "";

            try
            {
                Send(x_sToList, x_sCCList, x_sBCCList, x_sSubject, x_sBody, x_sAttechFile);

                x_sRetMsg = "Email Sent to " + x_sToList;
                result = true;
            }
            catch (Exception ex)
            {
                // Returns the full exception text, stack trace included, unlike SendEmail, which
                // returns only the message.
                x_sRetMsg = ex.ToString();

            }

            return result;
        }

        /// <summary>
        /// Sends one email with the SMTP settings; throws on failure. Shared by SendEmailDirect and
        /// frmSendEmail, which report the failure each in its own way.
        /// </summary>
        internal void Send(string x_sToList, string x_sCCList, string x_sBCCList, string x_sSubject, string x_sBody, string x_sAttechFile)
        {
            MailMessage mail = new MailMessage();
            SmtpClient SmtpServer = new SmtpClient();

            SmtpServer.Host = this.SMTPServerName;
            SmtpServer.Port = this.SMTPPort;
            SmtpServer.Credentials = new NetworkCredential(this.SMTPUserId, this.SMTPPassword);
            SmtpServer.EnableSsl = this.SSLAuth;

            mail.From = new MailAddress(this.SMTPSenderEmailId);

            mail.Subject = x_sSubject;
            mail.IsBodyHtml = true;

            // A body with its own body tag, in any case or with attributes, is not wrapped again.
            if (x_sBody.IndexOf("<body", StringComparison.OrdinalIgnoreCase) < 0)
            {
                x_sBody = "<html> <body> " + x_sBody + "</body> </html>";
            }
            mail.Body = x_sBody;
            // To.Add parses the whole string, so several recipients must be comma-separated;
            // the same holds for the CC and BCC lists, which are added where not blank.
            mail.To.Add(x_sToList);
            if (!string.IsNullOrWhiteSpace(x_sCCList)) mail.CC.Add(x_sCCList);
            if (!string.IsNullOrWhiteSpace(x_sBCCList)) mail.Bcc.Add(x_sBCCList);

            // Throws NullReferenceException on a null path, which the caller's catch turns into a false
            // result; an empty or blank path means no attachment.
            if (x_sAttechFile.Trim() != "")
            {
                Attachment attach = new Attachment(x_sAttechFile);
                mail.Attachments.Add(attach);
            }

            // Mono's MailMessage.Dispose leaves the attachments' files open, so they are disposed too.
            using (mail)
            using (mail.Attachments)
            using (SmtpServer)
            {
                SmtpServer.Send(mail);
            }
        }

        [ComVisible(true)]
        public string GetHtmlText(string x_sHtmlText)
        {
            string sResult = x_sHtmlText;

            try
            {
                using (frmHTMLText f = new frmHTMLText())
                {
                    f.HtmlText = x_sHtmlText;
                    f.ShowDialog();
                    sResult = f.HtmlText;
                }
            }
            catch (Exception ) { }

            return sResult;
        }


        
    }
}
