/*
 * End-to-end checks of the running site through the shared SiteFixture, which supplies signed-in
 * or fresh browsers, raw SQL and the site URL. Staff accounts are seeded straight into the client
 * table and then signed in, and each menu entry is judged greyed or active from the rendered
 * markup. Tests that change site-wide state (the language, printer options or web.config) restore
 * it in a finally block, because every test in the "Site" collection shares the same site and
 * xUnit runs them one after another.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace WebReports2.Tests
{
  /// <summary>Sign-in, main menu, access rules, printable view, chart images and talkback (jobs 1-3, 21, 26).</summary>
  [Collection("Site")]
  public class SiteTests
  {
    readonly SiteFixture Site;
    public SiteTests(SiteFixture s) { Site = s; }

    /// <summary>
    /// Replaces any earlier row with the same nick, so a rerun starts from the same account. The
    /// password is stored as an uppercase MD5 hex string with BitConverter's dashes removed. A null
    /// reportsAccess is written as SQL NULL rather than a quoted string.
    /// </summary>
    void AddStaff(string nick, string password, string reportsAccess)
    {
      string hash = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(password))).Replace("-", "");
      Site.Sql(string.Format("delete from client where nick = '{0}'; insert into client (nick, a_password, access_vector, reports_access) values ('{0}', '{1}', '0000010000', {2});",
        nick, hash, reportsAccess == null ? "NULL" : "'" + reportsAccess + "'"));
    }

    /// <summary>
    /// Matches an element whose id ends in "_" plus the anchor and whose tag carries the inline
    /// silver colour. For example, anchor "MenuMail" matches `..._MenuMail" style="color:silver;"`,
    /// but a different attribute between the quote and the style would also match.
    /// </summary>
    static bool Greyed(WebPage page, string anchor)
    {
      return System.Text.RegularExpressions.Regex.IsMatch(page.Body, "_" + anchor + "\"[^>]*style=\"color:silver;\"");
    }

    /// <summary>
    /// Redirects are not followed, so this returns the target the server asked for, with no cookies
    /// and therefore as an unsigned visitor.
    /// </summary>
    string Location(string path)
    {
      var request = (HttpWebRequest)WebRequest.Create(Site.Url(path));
      request.AllowAutoRedirect = false;
      using (var response = (HttpWebResponse)request.GetResponse()) return response.Headers["Location"];
    }

    [Fact]
    public void AdministratorAndStaffSeeTheMenuOfTheirRights()
    {
      WebPage admin = Site.SignIn().Get("PMainMenu.aspx");
      Assert.Contains("PMainMenu.aspx", admin.Url);
      Assert.Contains("href=\"PGroupCustomer.aspx\"", admin.Body);
      Assert.Contains("href=\"PAccess.aspx\"", admin.Body);
      Assert.DoesNotContain("color:silver", admin.Body);

      // A staff account with no reports access keeps the customers menu active while the
      // administrative entries are greyed.
      AddStaff("sitetest_staff", "staffpw", null);
      WebPage staff = Site.SignIn("sitetest_staff", "staffpw").Get("PMainMenu.aspx");
      Assert.False(Greyed(staff, "MenuCustomers"));
      Assert.True(Greyed(staff, "MenuOptions") && Greyed(staff, "MenuMail") && Greyed(staff, "MenuAccess"));

      // With ",Today" access the menu links to PTotalsDetails.aspx, and a direct request for a
      // page it hides lands on the denial page.
      AddStaff("sitetest_today", "todaypw", ",Today");
      Browser today = Site.SignIn("sitetest_today", "todaypw");
      WebPage menu = today.Get("PMainMenu.aspx");
      Assert.Contains("href=\"PTotalsDetails.aspx\"", menu.Body);
      Assert.True(Greyed(menu, "MenuCustomers") && Greyed(menu, "MenuOverall"));
      Assert.DoesNotContain("href=\"PGroupCustomer.aspx\"", menu.Body);
      WebPage denied = today.Get("PGroupCustomer.aspx");
      Assert.Contains("PAccessDenied.aspx", denied.Url);
      Assert.Contains("Access denied", denied.Body);
    }

    [Fact]
    public void WrongPasswordShowsTheFailureText()
    {
      Browser b = Site.NewBrowser();
      WebPage page = b.Post(b.Get("PLogin.aspx"), "ok", "login", "admin", "password", "not-the-password");
      Assert.Contains("PLogin.aspx", page.Url);
      Assert.True(page.Has("Wrong user name or password."));
      // A fresh GET of the login page must not carry the failure text over from the failed post.
      Assert.False(b.Get("PLogin.aspx").Has("Wrong user name or password."));
    }

    [Fact]
    public void LanguageChoiceChangesTheLabelsAndIsKept()
    {
      Browser b = Site.NewBrowser();
      WebPage login = b.Get("PLogin.aspx");
      Assert.Contains("value=\"Log in\"", login.Body);
      try
      {
        Assert.Contains("value=\"Вход\"", b.PostBack(login, "ddlLanguage", "ddlLanguage", "rus").Body);
        // A brand-new browser with no cookies still sees Russian, so the choice is kept by the
        // site and not by the session.
        WebPage again = Site.NewBrowser().Get("PLogin.aspx");
        Assert.Contains("value=\"Вход\"", again.Body);
        Assert.Contains("<option selected=\"selected\" value=\"rus\">", again.Body);
      }
      finally
      {
        // Resets to English through a clean browser so later tests find the English labels.
        Browser r = Site.NewBrowser();
        Assert.Contains("value=\"Log in\"", r.PostBack(r.Get("PLogin.aspx"), "ddlLanguage", "ddlLanguage", "eng").Body);
      }
    }

    [Fact]
    public void LoginPageSignsOutAndUnsignedRequestsGoToDefault()
    {
      Browser b = Site.SignIn();
      Assert.Contains("PMainMenu.aspx", b.Get("PMainMenu.aspx").Url);
      // Visiting the login page signs the browser out, so the next menu request goes back to
      // login.
      b.Get("PLogin.aspx");
      Assert.Contains("PLogin.aspx", b.Get("PMainMenu.aspx").Url);

      Assert.EndsWith("Default.aspx", Location("PMainMenu.aspx"));
      Assert.EndsWith("PAccessDenied.aspx", Location("PGroupCustomer.aspx"));
      Assert.EndsWith("Default.aspx", Location("PAccessDenied.aspx"));
      Assert.EndsWith("PLogin.aspx", Location("Default.aspx"));
      Assert.Contains("PLogin.aspx", Site.NewBrowser().Get("PGroupCustomer.aspx").Url);
    }

    [Fact]
    public void GetObjectReturnsThePngStoredInTheSession()
    {
      Browser b = Site.SignIn();
      WebPage totals = b.Get("PTotals.aspx");
      // The totals page embeds its chart as a GetObject.aspx link whose image name ends in
      // "_sessions.png".
      var m = System.Text.RegularExpressions.Regex.Match(totals.Body, "GetObject\\.aspx\\?image=[^\"]+_sessions\\.png");
      Assert.True(m.Success);
      WebPage png = b.Get(m.Value);
      Assert.Equal("image/png", png.ContentType);
      // These are the first four bytes of the PNG file signature.
      Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, new[] { png.Bytes[0], png.Bytes[1], png.Bytes[2], png.Bytes[3] });
      // A browser without the signed-in session does not get the image.
      Assert.NotEqual("image/png", Site.NewBrowser().Get(m.Value).ContentType);
    }

    [Fact]
    public void PrintableViewHidesTheMenuAndInlinesTheSolidStyle()
    {
      Browser b = Site.SignIn();
      WebPage screen = b.Get("PTotals.aspx");
      Assert.Contains("href=\"WebReports2.css\"", screen.Body);
      Assert.Contains("href=\"PGroupCustomer.aspx\"", screen.Body);
      Assert.Contains("WebReports2PrintGrayscale.css", screen.Body);
      try
      {
        // Removes any existing colorprofile row before inserting '0', so exactly one row exists
        // while the solid view is checked.
        Site.Sql("delete from sys_options where section = 'printer' and name = 'colorprofile'; insert into sys_options (section, name, val) values ('printer', 'colorprofile', '0');");
        WebPage solid = b.Get("PTotals.aspx?pageview=solid");
        Assert.Equal(200, solid.Status);
        Assert.DoesNotContain("href=\"PGroupCustomer.aspx\"", solid.Body);
        Assert.DoesNotContain("href=\"WebReports2.css\"", solid.Body);
        Assert.Contains("Printable view (?pageview=solid)", solid.Body);
        Assert.Contains("WebReports2PrintColor.css", solid.Body);
      }
      finally { Site.Sql("delete from sys_options where section = 'printer' and name = 'colorprofile';"); }
    }

    [Fact]
    public void LocalAccessOnlyRefusesOtherAddresses()
    {
      string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../WebReports2/src/web.config");
      string config = File.ReadAllText(file);
      try
      {
        // Only the exact FALSE setting is replaced; the original text is written back afterwards
        // even if an assertion fails.
        File.WriteAllText(file, config.Replace("\"LocalAccessOnly\" value=\"FALSE\"", "\"LocalAccessOnly\" value=\"TRUE\""));
        Assert.Equal("403", Site.StatusFrom("127.0.0.2", "403"));
        Assert.Equal("200", Site.StatusFrom("127.0.0.1", "200"));
      }
      finally { File.WriteAllText(file, config); }
      // With the file restored, the other address is served again.
      Assert.Equal("200", Site.StatusFrom("127.0.0.2", "200"));
    }

    [Fact]
    public void TalkbackOpens()
    {
      // An unsigned browser can open the talkback page.
      WebPage page = Site.NewBrowser().Get("talkback2.aspx");
      Assert.Equal(200, page.Status);
      Assert.True(page.Has("Talkback"));
    }
  }
}
