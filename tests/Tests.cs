/*
 * Each test starts a local test SMTP server on port 2526, drives LordevanNetEMail against it, and
 * checks the returned flag, the message, and what the server received. Received asserts the
 * success text and that exactly one email arrived, addressed to a, b and c.
 */
using System.Linq;
using System.Windows.Forms;
using Lordevan.NetEmail;
using netDumbster.smtp;
using Xunit;

// netDumbster under Mono drops any message with an attachment (it fails reading the attachment's
// Content-ID), so the attachment is not checked here.
public class Tests : System.IDisposable
{
    readonly SimpleSmtpServer server = SimpleSmtpServer.Start(2526);
    readonly LordevanNetEMail mail = new LordevanNetEMail { SMTPServerName = "127.0.0.1", SMTPPort = 2526, SMTPSenderEmailId = "me@example.com" };
    string msg;

    public void Dispose() { server.Dispose(); }

    SmtpMessage Received()
    {
        Assert.Equal("Email Sent to a@example.com", msg);
        var e = server.ReceivedEmail.Single();
        // Joining the local parts of the To, CC and BCC addresses gives "a b c" only when each
        // list holds just its one expected address.
        Assert.Equal("a b c", string.Join(" ", e.ToAddresses.Concat(e.CcAddresses).Concat(e.BccAddresses).Select(a => a.Address.Split('@')[0])));
        return e;
    }

    [Theory, InlineData(true), InlineData(false)]
    public void SendEmailReachesToCCAndBCC(bool bShowPleaseWait)
    {
        Assert.True(mail.SendEmail("a@example.com", "b@example.com", "c@example.com", "Hi", "x", " ", out msg, bShowPleaseWait));
        Assert.Equal("Hi", Received().Subject);
    }

    /// <summary>
    /// A plain body such as "x" arrives wrapped as "&lt;html&gt; &lt;body&gt; x&lt;/body&gt;
    /// &lt;/html&gt;", while a body that already contains &lt;body&gt; is sent unchanged.
    /// </summary>
    [Theory, InlineData("x", "<html> <body> x</body> </html>"), InlineData("<body>x</body>", "<body>x</body>")]
    public void SendEmailDirectReachesToCCAndBCCAndWrapsBodyOnce(string sBody, string sSent)
    {
        Assert.True(mail.SendEmailDirect("a@example.com", "b@example.com", "c@example.com", "Hi", sBody, "", out msg, false));
        Assert.Equal(sSent, Received().MessageParts[0].BodyData);
    }

    [Fact]
    public void FailuresReturnFalseWithOrWithoutStackTrace()
    {
        // Both calls are expected to fail on port 1. SendEmail's message must contain no " at "
        // stack frames, while SendEmailDirect's message must contain them.
        mail.SMTPPort = 1;
        Assert.False(mail.SendEmail("a@example.com", "", "", "Hi", "x", "", out msg, false));
        Assert.DoesNotContain(" at ", msg);
        Assert.False(mail.SendEmailDirect("a@example.com", "", "", "Hi", "x", "", out msg, false));
        Assert.Contains(" at ", msg);
    }

    [Fact]
    public void GetHtmlTextReturnsEditedText()
    {
        // While GetHtmlText blocks, the timer ticks on the message loop, finds the open editor
        // form, appends "!" to its text and clicks OK, so the edited text is what gets returned.
        var timer = new Timer { Enabled = true };
        timer.Tick += (s, e) =>
        {
            var f = Application.OpenForms.Cast<Form>().FirstOrDefault();
            if (f == null) return;
            timer.Stop();
            var box = f.Controls.OfType<TextBox>().Single();
            box.Text += "!";
            f.Controls.OfType<Button>().Single().PerformClick();
        };
        Assert.Equal("<b>x</b>!", mail.GetHtmlText("<b>x</b>"));
    }
}
