/*
 * Sends one email from within the form's load or shown event, and reports the outcome through
 * SentSuccess and RetMsg. The constructor captures the message fields in a closure, but the SMTP
 * settings are read from the properties only when the send runs, so they must be set before the
 * form is shown. Without the please-wait flag the send runs in OnLoad; with it, the send runs in
 * OnShown. Either way, SendAndClose stores any exception message in RetMsg and then closes the
 * form.
 */
using System;
using System.Windows.Forms;

namespace Lordevan.NetEmail
{
    /// <summary>
    /// Says 'Please wait' while it sends one email, then closes itself; with x_bShowPleaseWait
    /// false it sends on load and is never seen.
    /// </summary>
    internal class frmSendEmail : Form
    {
        public string SMTPServerName { get; set; }
        public string SMTPUserId { get; set; }
        public string SMTPPassword { get; set; }
        public string SMTPSenderEmailId { get; set; }
        public int SMTPPort { get; set; }
        public bool SSLAuth { get; set; }
        /// <summary>
        /// This stays false unless m_Send returns without throwing.
        /// </summary>
        public bool SentSuccess { get; private set; }
        public string RetMsg { get; private set; }

        private readonly Action m_Send;
        private readonly bool m_bShowPleaseWait;

        public frmSendEmail(string x_sToList, string x_sCCList, string x_sBCCList, string x_sSubject, string x_sBody, string x_sAttechFile, bool x_bShowPleaseWait)
        {
            m_Send = () =>
            {
                new LordevanNetEMail { SMTPServerName = SMTPServerName, SMTPPort = SMTPPort, SMTPUserId = SMTPUserId, SMTPPassword = SMTPPassword, SMTPSenderEmailId = SMTPSenderEmailId, SSLAuth = SSLAuth }
                    .Send(x_sToList, x_sCCList, x_sBCCList, x_sSubject, x_sBody, x_sAttechFile);
                // This line is skipped if Send throws, and the catch block then puts the exception
                // message in RetMsg instead.
                RetMsg = "Email Sent to " + x_sToList;
            };
            m_bShowPleaseWait = x_bShowPleaseWait;
            ClientSize = new System.Drawing.Size(240, 80);
            Controls.Add(new Label { Text = "Please wait...", Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!m_bShowPleaseWait) SendAndClose();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (!m_bShowPleaseWait) return;
            // Pending window messages are processed first so the "Please wait" label is drawn
            // before the blocking send starts.
            Application.DoEvents();
            SendAndClose();
        }

        private void SendAndClose()
        {
            try
            {
                m_Send();
                SentSuccess = true;
            }
            catch (Exception ex)
            {
                RetMsg = ex.Message;
            }
            Close();
        }
    }
}
