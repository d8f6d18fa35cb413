/*
 * Mails reports that the application renders itself: each report's HTML is fetched over HTTP from
 * the loopback address and sent by SMTP, either as an HTML body or zipped as an attachment.
 * LoadConfMailOptions fills the private settings from the database-backed ConfMailReports, and
 * ServerPort must be set by the caller. DoRunReports returns at once while ServerPort is null and
 * throws when a required setting is empty. DoRunReportsAsync queues DoRunReportsLogged on a
 * one-shot timer, which wraps DoRunReports in log entries. The static IsRunning and AccessGuid are
 * shared by every instance and reset when a run ends.
 */
namespace WebReports2
{
  using System;
  using System.Data.Odbc;
  using System.Configuration;
  using System.Net;
  using System.Net.Mail;
  using System.IO;
  using System.Text;
  using System.Web;
  using ICSharpCode.SharpZipLib.Zip;
  using System.Threading;

  public class CMailReports
  {
    public string SendingContext;
    /// <summary>
    /// Static, so it spans all instances; true only between the start of a run's try block and its
    /// finally, and a call made meanwhile returns at once.
    /// </summary>
    public static Boolean IsRunning;
    /// <summary>
    /// Guid.Empty outside a run; each run gets a new value and puts it into every report URL it
    /// requests.
    /// </summary>
    public static Guid AccessGuid;
    /// <summary>
    /// Port of the local web server used in the loopback URLs; while null, DoRunReports does
    /// nothing.
    /// </summary>
    public string ServerPort;
    public CMailReportsLog Log;

    private HttpApplication AppWebReports;
    /// <summary>
    /// Virtual path put between port and page name; "/" is replaced by an empty string so the URL
    /// does not get a double slash.
    /// </summary>
    public  String m_ApplicationPath;

    private String m_Reports;
    /// <summary>
    /// "0", "1" and "2" map to last month, last week and yesterday; any other value makes
    /// DoRunReports skip every report.
    /// </summary>
    private String m_Period;
    /// <summary>
    /// "0" sends the HTML as the body and "1" sends it zipped; any other value sends a message with
    /// no body set.
    /// </summary>
    private String m_Format;
    private String m_SendTo;
    private String m_SMTPServerName;
    private String m_SMTPServerPort;
    private String m_CredentialUser;
    private String m_CredentialPassword;
    private Boolean m_EnableSSL;

    private String m_SendTime;

    /// <summary>
    /// Resets the static IsRunning and AccessGuid, so creating an instance also clears the state of
    /// a run started by another instance.
    /// </summary>
    public CMailReports(HttpApplication App)
    {
      AppWebReports = App;
      ServerPort = null;
      m_ApplicationPath = "";
      TimeSpan DefaultWaitBetweenIterations = new TimeSpan(1 /* ticks */);
      TimeSpan WaitingForEvent = new TimeSpan(0, 0, 10);
      IsRunning = false;
      AccessGuid = Guid.Empty;
    }

    /// <summary>
    /// Plain GET using the process's default credentials that returns the whole body as one string;
    /// an error status or failed connection surfaces as an exception to the caller.
    /// </summary>
    private String ResponseFromServer(String requestUriString)
    {
      WebRequest TheRequest = WebRequest.Create(requestUriString);
      TheRequest.Credentials = CredentialCache.DefaultCredentials;
      HttpWebResponse TheResponse = (HttpWebResponse) TheRequest.GetResponse();
      Stream dataStream = TheResponse.GetResponseStream();
      StreamReader ResultReader = new StreamReader(dataStream);
      String responseFromServer = ResultReader.ReadToEnd();
      ResultReader.Close();
      dataStream.Close();
      TheResponse.Close();
      return responseFromServer;
    }

    /// <summary>
    /// Returns a size for the log: the HTML length in characters for format "0", or the byte length
    /// of the zip archive for format "1".
    /// </summary>
    private Int64 SendReportByMail(String HtmlBody)
    {
      Int64 TheCountOfBytes = HtmlBody.Length;
      // The SMTP login user is also the sender, so that setting must parse as a mail address or
      // MailAddress throws.
      MailAddress AddressFrom = new MailAddress(m_CredentialUser);
      MailAddress AddressTo = new MailAddress(m_SendTo);
      MailMessage TheMail = new MailMessage(AddressFrom, AddressTo);
      TheMail.Subject = "TalvaFen Web Reports";
      String TheTitle = "";
      int PosInBody = 0;
      // Takes the subject from the page title, e.g. "<title> Shifts </title>" starts the text 7
      // characters (the length of "<title>") after the tag and trims it to "Shifts"; the search is
      // case-sensitive, so an upper-case tag keeps the default subject.
      int PosFinded = HtmlBody.IndexOf("<title>", PosInBody);
      if (PosFinded != -1) {
        PosInBody = PosFinded;
        PosFinded = HtmlBody.IndexOf("</title>", PosInBody);
        TheTitle = HtmlBody.Substring(PosInBody + 7, PosFinded - PosInBody - 7).Trim();
        TheMail.Subject = TheTitle;
      }
      
      TheMail.BodyEncoding = System.Text.Encoding.UTF8;
      switch (m_Format) {
        case "0": { //Html format
          TheMail.IsBodyHtml = true;
          TheMail.Body = HtmlBody;
          break;
        }
        case "1": { //Zip format
          TheMail.IsBodyHtml = false;
          TheMail.Body = String.Format("'{0}' report at ({1})", TheTitle, m_SendTime);
          MemoryStream ZipStream = new MemoryStream();
          ZipOutputStream TheZipper = new ZipOutputStream(ZipStream);
          TheZipper.UseZip64 = UseZip64.Off;
          TheZipper.PutNextEntry(new ZipEntry(TheTitle + ".html"));
          StreamWriter TheWriter = new StreamWriter(TheZipper, System.Text.Encoding.UTF8);
          TheWriter.Write(HtmlBody);
          // Order matters: flush the writer into the entry, close the entry, then Finish writes
          // the zip directory while the memory stream stays open.
          TheWriter.Flush();
          TheZipper.CloseEntry();
          TheZipper.Finish();
          TheZipper.Flush();
          ZipStream.Flush();
          // Rewinds so the attachment reads the archive from its first byte; without it the
          // attachment would start at the end of the stream.
          ZipStream.Seek(0, SeekOrigin.Begin);
          Attachment TheAttachment = new Attachment(ZipStream, new System.Net.Mime.ContentType("application/zip"));
          TheAttachment.Name = TheTitle + ".zip";
          TheMail.Attachments.Add(TheAttachment);
          TheCountOfBytes = ZipStream.Length;
          break;
        } //1 : Format is zip
      } //switch
      // Both are released after the send, also when it throws; the message releases its attachment.
      using (TheMail)
      using (SmtpClient MailClient = new SmtpClient(m_SMTPServerName, Convert.ToInt32(m_SMTPServerPort))) {
        MailClient.UseDefaultCredentials = false;
        NetworkCredential credential = new NetworkCredential(m_CredentialUser, m_CredentialPassword);
        MailClient.Credentials = credential;
        // Int32.MaxValue milliseconds is about 24.8 days, so a slow server is waited on rather
        // than timed out.
        MailClient.Timeout = Int32.MaxValue;
        MailClient.EnableSsl = m_EnableSSL;
        MailClient.Send(TheMail);
      }
      return TheCountOfBytes;
    }

    /// <summary>
    /// Returns at once; the timer has due time 0 and period -1, so it fires DoRunReportsLogged once
    /// on a thread-pool thread.
    /// </summary>
    public void DoRunReportsAsync()
    {
      new Timer(DoRunReportsLogged, null, 0, -1);
    }

    /// <summary>
    /// Owns a fresh log per run, passes it to DoRunReports as the state object and writes any
    /// exception to it, so nothing escapes onto the timer thread.
    /// </summary>
    public void DoRunReportsLogged(Object state)
    {
      CMailReportsLog TheLog = new CMailReportsLog();
      TheLog.MarkEvent();
      TheLog.LogAction("Sending reports ...");
      try {
        DoRunReports(TheLog);
        TheLog.LogAction("The process has been successfully completed");
      }
      catch (Exception E) {
        TheLog.LogException(E);
      }
    }

    /// <summary>
    /// Only a CMailReportsLog passed as state receives log lines; any other state runs the same
    /// steps without logging.
    /// </summary>
    public void DoRunReports(Object state)
    {
      if ((IsRunning) || (ServerPort == null)) return;
      if (state is CMailReportsLog)
        ((CMailReportsLog)state).LogNow(
          String.Format("{0}\nSend to: {1}\nReports: {2}\nPeriod: {3}\nSend at: {4}\nFormat: {5}\n"
                       +"SMTP server: {6}\nSMTP port: {7}\nUser: {8}\nEnable SSL: {9}\n"
                      ,SendingContext
                      ,m_SendTo
                      ,m_Reports
                      ,m_Period
                      ,m_SendTime
                      ,m_Format
                      ,m_SMTPServerName
                      ,m_SMTPServerPort
                      ,m_CredentialUser
                      , m_EnableSSL
                      )
        );

      // These checks run before IsRunning is set, so a missing setting throws without touching the
      // shared flags.
      if (String.IsNullOrEmpty(m_SendTo)) throw new Exception(String.Format("Parameters {0} of sending mail is not defined", "sendto"));
      if (String.IsNullOrEmpty(m_SMTPServerName)) throw new Exception(String.Format("Parameters {0} of sending mail is not defined", "smtpservername"));
      if (String.IsNullOrEmpty(m_SMTPServerPort)) throw new Exception(String.Format("Parameters {0} of sending mail is not defined", "smtpserverport"));
      if (String.IsNullOrEmpty(m_CredentialUser)) throw new Exception(String.Format("Parameters {0} of sending mail is not defined", "credentialuser"));
      if (String.IsNullOrEmpty(m_CredentialPassword)) throw new Exception(String.Format("Parameters {0} of sending mail is not defined", "credentialpassword"));
      try {
        IsRunning = true;
        AccessGuid = Guid.NewGuid();
        // Names may be separated by spaces, commas, periods or colons; "Summary, Tickets" yields
        // "Summary", "" and "Tickets", and the empty entry, like any unknown or differently cased
        // name, finds no page and is skipped below.
        String[] ReportList = m_Reports.Split(' ', ',', '.', ':');
        foreach (String Rept in ReportList) {
          String RemotePage = "";
          switch (Rept) {
            case "Summary":  RemotePage = "PTotalsDetails.aspx"; break;
            case "Customers": RemotePage = "PGroupCustomer.aspx"; break;
            case "Tickets":  RemotePage = "PGroupTicket.aspx"; break;
            case "Top-ups":    RemotePage = "PGroupTopup.aspx"; break;
            case "Shifts":   RemotePage = "PGroupShift.aspx"; break;
            case "Sessions": RemotePage = "PGroupSession.aspx"; break;
            case "Services": RemotePage = "PGroupService.aspx"; break;
            case "Terminals": RemotePage = "PGroupTerminal.aspx"; break;
            case "Inventory": RemotePage = "PGroupInventory.aspx"; break;
            case "Staff": RemotePage = "PGroupStaff.aspx"; break;
            case "RegisterLog": RemotePage = "PGroupRegisterLog.aspx"; break;
          };
          String TheSpan = "";
          switch (m_Period) {
            case "0": TheSpan = "lastmonth"; break;
            case "1": TheSpan = "lastweek"; break;
            case "2": TheSpan = "yesterday"; break;
          };
          if ((RemotePage != "")&&(TheSpan != "")) {
            String RequestPath = String.Format(
               "http://127.0.0.1:{0}{4}/{1}?AccessGuid={2}&span={3}&pageview=solid"
              ,this.ServerPort
              ,RemotePage
              ,AccessGuid.ToString()
              ,TheSpan
              ,m_ApplicationPath == "/" ? "" : m_ApplicationPath
            );
            if (state is CMailReportsLog)
              ((CMailReportsLog)state).LogNow(String.Format("Building '{0}' report", Rept));
            // Reports are fetched and mailed one after another; an exception in any of them stops
            // the remaining ones.
            String ReportHtml = ResponseFromServer(RequestPath);
            if (state is CMailReportsLog)
              ((CMailReportsLog)state).LogNow(String.Format("Done '{0}'", Rept));
            if (state is CMailReportsLog)
              ((CMailReportsLog)state).LogNow(String.Format("Sending '{0}' report", Rept));
            Int64 TheSize = SendReportByMail(ReportHtml);
            if (state is CMailReportsLog)
              ((CMailReportsLog)state).LogNow(String.Format("Sent '{0}', size {1}", Rept, TheSize));
          } //if
        } //foreach
      }
      catch {
        throw;
      }
      finally {
        // Runs on success and failure alike, so a failed run does not block the next one.
        AccessGuid = Guid.Empty;
        IsRunning = false;
      }
    }

    /// <summary>
    /// Returns "" for a missing key and for a key whose value is null.
    /// </summary>
    protected String LoadConfKey(Configuration conf, String ConfKey)
    {
      String result = "";
      KeyValueConfigurationElement value = conf.AppSettings.Settings[ConfKey];
      if (value != null) {
        String TheValue = value.Value;
        if (TheValue != null) result = TheValue;
      }
      return result;
    }

    public void LoadConfMailOptions(OdbcConnection _conn)
    {
      ConfMailReports Conf = new ConfMailReports(_conn);
      m_Reports = Conf.LoadConfKey("reports");
      m_Period = Conf.LoadConfKey("period");
      m_Format = Conf.LoadConfKey("format");
      m_SendTo = Conf.LoadConfKey("sendto");
      m_SMTPServerName = Conf.LoadConfKey("smtpservername");
      m_SMTPServerPort = Conf.LoadConfKey("smtpserverport");
      m_CredentialUser = Conf.LoadConfKey("credentialuser");
      m_CredentialPassword = Conf.LoadConfKey("credentialpassword");
      try {
        // Convert.ToBoolean accepts "true" or "false" in any case; an empty or other string throws
        // and is turned into false.
        m_EnableSSL = Convert.ToBoolean(Conf.LoadConfKey("enableSSL"));
      }
      catch { 
        m_EnableSSL = false;
      }
      m_SendTime = Conf.LoadConfKey("sendtime");
    }

  }
}
