/*
 * Covers the options page, report access rights, mail report settings and sending, and scheduled
 * mailing, all against the shared site. SmtpStandIn runs a Python SMTP server on a free loopback
 * port. One instance is shared per test class, and the server writes each received mail as a file
 * in a temporary maildir. The tests point the site's mail options at that port and trigger sends.
 * They wait on the site's mail log or the maildir, then decode base64 parts to inspect
 * attachments. Tests that change mail options snapshot the whole 'mailoptions' section of
 * sys_options first and write it back in finally.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace WebReports2.Tests
{
  /// <summary>The SMTP stand-in (aiosmtpd, Mailbox handler) on a free loopback port, storing mail in a temp maildir.</summary>
  public class SmtpStandIn : IDisposable
  {
    public readonly int Port;
    /// <summary>
    /// A fresh directory name per instance, so mail from earlier runs is never counted.
    /// </summary>
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "omt-mail-" + Guid.NewGuid().ToString("N"));
    readonly Process Server;

    public SmtpStandIn()
    {
      // Binding to port 0 lets the OS choose a free loopback port; the listener is stopped at once
      // so the SMTP process can bind that number.
      var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); Port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
      Server = Process.Start(new ProcessStartInfo("/usr/bin/python3", string.Format("-m aiosmtpd -n -l 127.0.0.1:{0} -c aiosmtpd.handlers.Mailbox {1}", Port, Dir)) { UseShellExecute = false });
      // Returns only once a TCP connect to the port succeeds, so no test can send before the
      // server is listening; a refused connect counts as not ready yet.
      OptionsMailTests.WaitFor(() => { try { new TcpClient("127.0.0.1", Port).Close(); return true; } catch (SocketException) { return false; } });
    }

    /// <summary>
    /// Reads every file in the maildir's "new" folder, one per received mail; before the first mail
    /// arrives the folder may not exist, and then the result is empty.
    /// </summary>
    public string[] Mails() { string d = Path.Combine(Dir, "new"); return Directory.Exists(d) ? Directory.GetFiles(d).Select(File.ReadAllText).ToArray() : new string[0]; }

    public void Dispose() { Server.Kill(); Server.WaitForExit(); if (Directory.Exists(Dir)) Directory.Delete(Dir, true); }
  }

  /// <summary>Options, report rights, mail reports and scheduled mailing (jobs 22-25).</summary>
  [Collection("Site")]
  public class OptionsMailTests : IClassFixture<SmtpStandIn>
  {
    readonly SiteFixture Site;
    readonly SmtpStandIn Smtp;
    public OptionsMailTests(SiteFixture s, SmtpStandIn smtp) { Site = s; Smtp = smtp; }

    /// <summary>
    /// done is tested before every sleep, so a condition already true returns at once; otherwise it
    /// is polled every 300 ms, and the assertion fails once the deadline has passed.
    /// </summary>
    public static void WaitFor(Func<bool> done, int seconds = 60)
    {
      for (DateTime end = DateTime.Now.AddSeconds(seconds); !done(); Thread.Sleep(300))
        Assert.True(DateTime.Now < end, "timed out");
    }

    /// <summary>The decoded base64 parts of a mail: content type and bytes.</summary>
    static Tuple<string, byte[]>[] Parts(string mail)
    {
      // Each match is one MIME part: group 1 is the content type up to ';' or line end, group 2 is
      // the rest of that header block up to the blank line, and group 3 is the base64 text after
      // it. Only parts whose headers mention base64 are kept, and whitespace is stripped before
      // decoding.
      return Regex.Matches(mail, @"Content-Type: ([^;\r\n]+)((?:[^\r\n]|\r?\n(?!\r?\n))*)\r?\n\r?\n([A-Za-z0-9+/=\r\n]+)", RegexOptions.IgnoreCase)
        .Cast<Match>().Where(m => m.Groups[2].Value.ToLower().Contains("base64")).Select(m => Tuple.Create(m.Groups[1].Value, Convert.FromBase64String(Regex.Replace(m.Groups[3].Value, @"\s", "")))).ToArray();
    }

    /// <summary>
    /// Returns the log from the last "Send to: &lt;address&gt;" entry onward, or "" when there is
    /// none. Callers use addresses made unique by the tick count, so a wait sees only the send it
    /// started.
    /// </summary>
    string MailLogAfter(Browser b, string marker)
    {
      string log = WebUtility.HtmlDecode(b.Get("PMailReportsLog.aspx").Body);
      int at = log.LastIndexOf("Send to: " + marker + "\n");
      return at < 0 ? "" : log.Substring(at);
    }

    [Fact]
    public void OptionsAreSavedAndShownAgain()
    {
      // A customer with balance 12.5 lets the report show the currency sign, expected as
      // "OMT12.50".
      Site.Sql(string.Format("delete from client where nick = 'omt_cust'; insert into client (nick, fname, customer_type, payment, r_owner, r_service_plan, balance, bdate) values ('omt_cust', 'Omt', 0, 2, 3, 1, 12.5, '{0}');", SiteFixture.Today()));
      Browser b = Site.SignIn();
      WebPage before = b.Get("POptions.aspx");
      try
      {
        // Sets the currency sign, picks printer profile 0 and turns on local-host-only access in
        // one save.
        b.Post(before, "ButtonSetOptions", "editCurrencySign", "OMT", "RadioButtonListPrinterProfile", "0", "CheckBoxEnableLocalHostAccessOnly", "on");
        WebPage again = b.Get("POptions.aspx");
        Assert.Contains("value=\"OMT\"", again.Body);
        Assert.Matches("LocalHostAccessOnly\"[^>]*checked", again.Body);
        Assert.Matches("value=\"0\" checked", again.Body);
        Assert.Equal("403", Site.StatusFrom("127.0.0.2", "403"));
        Assert.Equal("403", Site.StatusFrom("127.0.0.2", "403", "PGroupCustomer.aspx?span=today"));
        Assert.Equal("200", Site.StatusFrom("127.0.0.1", "200"));
        Assert.Matches("LocalHostAccessOnly\"[^>]*checked", Site.SignIn().Get("POptions.aspx").Body);
        Assert.Contains("OMT12.50", b.Get("PGroupCustomer.aspx?span=today").Body);
        Assert.Contains("WebReports2PrintColor.css", b.Get("PGroupCustomer.aspx?span=today&pageview=solid").Body);
        Assert.Contains("PMainMenu.aspx", b.Post(again, "ButtonCancelOptions").Url);
      }
      finally { b.Post(before, "ButtonSetOptions"); }
      Assert.DoesNotContain("OMT", b.Get("POptions.aspx").Body);
      Assert.Equal("200", Site.StatusFrom("127.0.0.2", "200"));
    }

    [Fact]
    public void ReportRightsAreSavedAndAppliedAtNextSignIn()
    {
      // The stored password is the uppercase hex MD5 of "omtpw", with BitConverter's dashes
      // removed.
      string hash = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("omtpw"))).Replace("-", "");
      Site.Sql(string.Format("delete from client where nick = 'omt_staff'; insert into client (nick, fname, a_password, access_vector, customer_type) values ('omt_staff', 'Omt Staff', '{0}', '0000010000', 1);", hash));
      // Before rights are set, the new staff account may still open the tickets report.
      Assert.DoesNotContain("PAccessDenied", Site.SignIn("omt_staff", "omtpw").Get("PGroupTicket.aspx").Url);
      Browser admin = Site.SignIn();
      WebPage access = admin.Get("PAccess.aspx");
      // Takes the shared name prefix of omt_staff's report checkboxes from that user's row on the
      // access page; the boxes are then named prefix + index.
      string prefix = Regex.Match(access.Body, @"omt_staff</td>.*?name=""([^""]*\$CheckBoxListReports\$)", RegexOptions.Singleline).Groups[1].Value;
      Assert.NotEqual("", prefix);
      // Builds name/null pairs for indices 1 and 3 through 12, eleven in all; a null value makes
      // FormFields drop the field, which is how a browser sends an unchecked box. Boxes 0 and 2
      // stay as loaded, and the stored list must then read ",Today,Customers".
      var unchecks = Enumerable.Range(0, 13).Where(i => i != 0 && i != 2).SelectMany(i => new[] { prefix + i, null }).ToArray();
      admin.Post(access, "ButtonSetAccessOptions", unchecks);
      Assert.Equal(",Today,Customers", Site.SqlValue("select reports_access from client where nick = 'omt_staff'"));
      // Rights are checked after a fresh sign-in, since they take effect at the next sign-in.
      Browser staff = Site.SignIn("omt_staff", "omtpw");
      Assert.Contains("PAccessDenied", staff.Get("PGroupTicket.aspx").Url);
      Assert.DoesNotContain("PAccessDenied", staff.Get("PGroupCustomer.aspx").Url);
      Assert.Contains("PMainMenu.aspx", admin.Post(admin.Get("PAccess.aspx"), "ButtonCancelAccessOptions").Url);
    }

    [Fact]
    public void MailSettingsAreSavedAndReportsAreSentNowAsHtmlAndZip()
    {
      // quote() makes each row a ready SQL pair such as 'name', 'val', one per output line, which
      // the finally block feeds back into insert statements.
      string backup = Site.SqlValue("select quote(name) || ', ' || quote(val) from sys_options where section = 'mailoptions'");
      Site.Sql(string.Format("delete from client where nick = 'omt_mailcust'; insert into client (nick, fname, customer_type, payment, r_owner, r_service_plan, balance, bdate) values ('omt_mailcust', 'Omt', 0, 2, 3, 1, 3, '{0}');", SiteFixture.Today(-1)));
      string marker = "omt" + DateTime.Now.Ticks + "@example.test";
      Browser b = Site.SignIn();
      try
      {
        // Saves the mail settings: our SMTP server and port, two reports, period 2, format 0 and
        // send time 00:00.
        b.Post(b.Get("PMailReports.aspx"), "ButtonSetMailOptions", "TextBoxSendTo", "html-" + marker, "TextBoxSMTPServerName", "127.0.0.1",
          "TextBoxSMTPServerPort", Smtp.Port.ToString(), "TextBoxCredentialUser", "sender@example.test", "TextBoxCredentialPassword", "omt-pw",
          "CheckBoxListReports$0", "Summary", "CheckBoxListReports$1", "Customers", "RadioButtonListPeriod", "2", "RadioButtonListFormat", "0", "TextBoxSendTime", "00:00");
        WebPage page = b.Get("PMailReports.aspx");
        Assert.Contains("value=\"html-" + marker + "\"", page.Body);
        Assert.Matches("checked=\"checked\" value=\"Customers\"", page.Body);
        // The saved password must stay hidden until the show-password checkbox posts back.
        Assert.DoesNotContain("omt-pw", page.Body);
        Assert.Contains("value=\"omt-pw\"", b.PostBack(page, "CheckBoxShowPassword", "CheckBoxShowPassword", "on").Body);

        // Writes priorsendtime in en-US date form. The update runs first; the insert adds the row
        // only when the update changed nothing, because changes() is 0.
        Site.Sql("update sys_options set val = '12/1/2020 12:00:00 AM' where section = 'mailoptions' and name = 'priorsendtime'; insert into sys_options select 'mailoptions', 'priorsendtime', '12/1/2020 12:00:00 AM' where changes() = 0;");
        page = b.Get("PMailReports.aspx");
        Assert.Matches("LastAutoSent\">12/1/2020", page.Body);
        Assert.Matches("LastAutoSent\">Never", b.Post(page, "ButtonClearAutoSentDate").Body);

        // Sends at once with the saved settings, then waits until the log shows this address's run
        // completed.
        b.Post(b.Get("PMailReports.aspx"), "ButtonSendReports");
        WaitFor(() => MailLogAfter(b, "html-" + marker).Contains("successfully completed"));
        var html = Smtp.Mails().Where(m => m.Contains("html-" + marker)).ToArray();
        // Two reports were chosen, and exactly two mails to this address are expected, one holding
        // an HTML part that lists the yesterday-dated customer.
        Assert.Equal(2, html.Length);
        Assert.Contains(html, m => Parts(m).Any(p => p.Item1 == "text/html" && Encoding.UTF8.GetString(p.Item2).Contains("omt_mailcust")));

        // Sends again to a new address with format 1, leaving out the Summary box. Exactly one
        // mail is then expected, with a zip attachment whose first entry is an HTML file.
        b.Post(b.Get("PMailReports.aspx"), "ButtonSendReports", "TextBoxSendTo", "zip-" + marker, "RadioButtonListFormat", "1", "CheckBoxListReports$0", null);
        WaitFor(() => MailLogAfter(b, "zip-" + marker).Contains("successfully completed"));
        byte[] zip = Parts(Smtp.Mails().Single(m => m.Contains("zip-" + marker))).Single(p => p.Item1 == "application/zip").Item2;
        using (var z = new ZipInputStream(new MemoryStream(zip)))
        {
          Assert.EndsWith(".html", z.GetNextEntry().Name);
          Assert.Contains("omt_mailcust", new StreamReader(z).ReadToEnd());
        }

        // An empty server name must make the send fail, and the log must say the parameter is
        // missing.
        b.Post(b.Get("PMailReports.aspx"), "ButtonSendReports", "TextBoxSendTo", "err-" + marker, "TextBoxSMTPServerName", "");
        WaitFor(() => MailLogAfter(b, "err-" + marker).Contains("Parameters smtpservername of sending mail is not defined"));
      }
      finally
      {
        Site.Sql("delete from sys_options where section = 'mailoptions';" + string.Concat(backup.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
          .Select(r => "insert into sys_options values ('mailoptions', " + r + ");")));
      }
    }

    [Fact]
    public void ScheduledMailingSendsWhenDueAndRecordsThePriorSendTime()
    {
      string backup = Site.SqlValue("select quote(name) || ', ' || quote(val) from sys_options where section = 'mailoptions'");
      string marker = "omt-auto" + DateTime.Now.Ticks + "@example.test";
      // Rewrites the whole mail section as ten name|value pairs. The '|' is turned into "', '" so
      // each pair becomes an insert. Deleting the section also clears priorsendtime, so each call
      // starts as never sent.
      Func<string, string> set = (sendTime) => "delete from sys_options where section = 'mailoptions';" + string.Concat(new[] {
        "reports|,Summary", "period|2", "format|0", "sendto|" + marker, "smtpservername|127.0.0.1", "smtpserverport|" + Smtp.Port,
        "credentialuser|sender@example.test", "credentialpassword|pw", "enableSSL|False", "sendtime|" + sendTime }
        .Select(kv => "insert into sys_options values ('mailoptions', '" + kv.Replace("|", "', '") + "');"));
      string prior = "select val from sys_options where section = 'mailoptions' and name = 'priorsendtime'";
      // Formatted the way priorsendtime is stored, in en-US culture, so the stored value can be
      // compared as a string.
      string today = DateTime.Today.ToString(System.Globalization.CultureInfo.GetCultureInfo("en-US"));
      Func<int> sent = () => Smtp.Mails().Count(m => m.Contains(marker));
      try
      {
        // With period deleted, the trigger page must report it as undefined and record no send.
        Site.Sql(set("00:00") + "delete from sys_options where section = 'mailoptions' and name = 'period';");
        Assert.Contains("Parameters period of sending mail is not defined", Site.NewBrowser().Get("MailStatAndGo.aspx").Body);
        Assert.Equal("", Site.SqlValue(prior));

        // Send time 23:59:59 is not yet due on the same day, so the page succeeds but records
        // nothing.
        Site.Sql(set("23:59:59"));
        Assert.Contains("Success", Site.NewBrowser().Get("MailStatAndGo.aspx").Body);
        Assert.Equal("", Site.SqlValue(prior));

        // With time 00:00 the send is due. The date is recorded and one mail arrives. A second
        // trigger call must not send again, and three seconds are allowed for a stray mail to
        // show.
        Site.Sql(set("00:00"));
        Assert.Contains("Success", Site.NewBrowser().Get("MailStatAndGo.aspx").Body);
        Assert.Equal(today, Site.SqlValue(prior));
        WaitFor(() => sent() == 1);
        Site.NewBrowser().Get("MailStatAndGo.aspx");
        Thread.Sleep(3000);
        Assert.Equal(1, sent());

        // Resetting the options clears priorsendtime again, so the web service entry point can be
        // checked to start a send: its result must be true, and a second mail must arrive.
        Site.Sql(set("00:00"));
        var soap = (HttpWebRequest)WebRequest.Create(Site.Url("WebServiceReports.asmx"));
        soap.Method = "POST"; soap.ContentType = "text/xml; charset=utf-8"; soap.Headers["SOAPAction"] = "\"http://tempuri.org/StartInternal\"";
        byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><StartInternal xmlns=\"http://tempuri.org/\" /></soap:Body></soap:Envelope>");
        using (Stream s = soap.GetRequestStream()) s.Write(body, 0, body.Length);
        using (var r = new StreamReader(soap.GetResponse().GetResponseStream())) Assert.Contains("<StartInternalResult>true</StartInternalResult>", r.ReadToEnd());
        Assert.Equal(today, Site.SqlValue(prior));
        WaitFor(() => sent() == 2);

        Assert.Contains("Hello World", Site.NewBrowser().Get("WebServiceReports.asmx/HelloWorld").Body);
      }
      finally
      {
        Site.Sql("delete from sys_options where section = 'mailoptions';" + string.Concat(backup.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
          .Select(r => "insert into sys_options values ('mailoptions', " + r + ");")));
      }
    }
  }
}
