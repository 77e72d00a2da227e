// Stands in for a COM client (VB6, VBA, a script) that creates Lordevan.NetEmail.LordevanNetEMail
// by its ProgId. Usage: server port sender user password ssl to [cc] [bcc] [attachment]
using System;
using Lordevan.NetEmail;

class Program
{
    static void Main(string[] a)
    {
        var mail = new LordevanNetEMail { SMTPServerName = a[0], SMTPPort = int.Parse(a[1]), SMTPSenderEmailId = a[2], SMTPUserId = a[3], SMTPPassword = a[4], SSLAuth = bool.Parse(a[5]) };
        string sArg(int i) => a.Length > i ? a[i] : "";
        string sBody = mail.GetHtmlText("<p>Hello</p>");
        Console.WriteLine("GetHtmlText: " + sBody);
        string sMsg;
        bool bOk = mail.SendEmail(a[6], sArg(7), sArg(8), "Test", sBody, sArg(9), out sMsg, true);
        Console.WriteLine("SendEmail: " + bOk + " " + sMsg);
        bOk = mail.SendEmailDirect(a[6], sArg(7), sArg(8), "Test", sBody, sArg(9), out sMsg, false);
        Console.WriteLine("SendEmailDirect: " + bOk + " " + sMsg);
    }
}
