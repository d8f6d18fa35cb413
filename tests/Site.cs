/*
 * Holds the shared test helpers: where the site runs and its database folder, SQL run through the
 * sqlite3 command-line tool, sign-in, and status checks from a chosen source address. Browser
 * keeps cookies and turns a page's HTML form into a POST, much as a browser would. It reads
 * inputs, selects and textareas, adds the pressed button or postback target, then applies per-call
 * overrides. Each response becomes a WebPage, with its body decoded as UTF-8 and the raw bytes
 * also kept.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace WebReports2.Tests
{
  /// <summary>The site that test.sh started (SITE_URL, SITE_DATA), shared by the page tests.</summary>
  public class SiteFixture
  {
    /// <summary>
    /// Both settings come from the environment; when they are unset, the defaults are the local
    /// port 8181 and the data-test folder.
    /// </summary>
    public readonly string BaseUrl = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8181/";
    public readonly string DataDir = Environment.GetEnvironmentVariable("SITE_DATA") ?? "data-test";

    public string Url(string path) { return BaseUrl.TrimEnd('/') + "/" + path.TrimStart('/'); }

    public void Sql(string sql) { Sqlite(Path.Combine(DataDir, "truecafe.db"), sql); }
    /// <summary>
    /// Trims the trailing newline sqlite3 prints. Several rows come back one per line, and the mail
    /// tests split them on '\n'.
    /// </summary>
    public string SqlValue(string sql) { return Sqlite(Path.Combine(DataDir, "truecafe.db"), sql).Trim(); }
    public void TrafficSql(string sql) { Sqlite(Path.Combine(DataDir, "traffic.db"), sql); }

    public static string Sqlite(string db, string sql)
    {
      var psi = new ProcessStartInfo("sqlite3", "\"" + db + "\"") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
      using (var p = Process.Start(psi))
      {
        // ".timeout 5000" makes sqlite3 wait up to five seconds for a database locked by the
        // running site instead of failing at once.
        p.StandardInput.WriteLine(".timeout 5000");
        p.StandardInput.WriteLine(sql);
        p.StandardInput.Close();
        string output = p.StandardOutput.ReadToEnd(), error = p.StandardError.ReadToEnd();
        p.WaitForExit();
        // A nonzero exit from sqlite3 throws with its stderr text, so a bad statement fails the
        // test rather than passing silently.
        if (p.ExitCode != 0) throw new Exception("sqlite3: " + error);
        return output;
      }
    }

    public Browser NewBrowser() { return new Browser(this); }

    /// <summary>
    /// Posts the login form with the "ok" button and fails unless the site lands on the main menu;
    /// the returned browser holds the session cookie.
    /// </summary>
    public Browser SignIn(string user = "admin", string password = "admin")
    {
      Browser b = NewBrowser();
      WebPage menu = b.Post(b.Get("PLogin.aspx"), "ok", "login", user, "password", password);
      Assert.Contains("PMainMenu.aspx", menu.Url);
      return b;
    }

    /// <summary>The status of a page (PLogin.aspx unless named) asked from the given address, once it is the expected one (the site
    /// restarts when web.config changes).</summary>
    public string StatusFrom(string address, string expected, string path = "PLogin.aspx")
    {
      string status = null;
      // Up to 60 tries a second apart. It stops as soon as the status matches, and otherwise
      // returns the last status seen, which the caller's assertion then reports.
      for (int i = 0; i < 60 && status != expected; i++)
      {
        if (i > 0) System.Threading.Thread.Sleep(1000);
        // curl's --interface sets the request's source address, and -w prints only the status code
        // while the body goes to /dev/null.
        var psi = new ProcessStartInfo("curl", "-s -o /dev/null -w %{http_code} --interface " + address + " \"" + Url(path) + "\"") { RedirectStandardOutput = true, UseShellExecute = false };
        using (var p = Process.Start(psi)) { status = p.StandardOutput.ReadToEnd(); p.WaitForExit(); }
      }
      return status;
    }

    /// <summary>
    /// Defaults to noon of the day offset by days, in the same format the rows store.
    /// </summary>
    public static string Today(int days = 0, int hours = 12) { return DateTime.Today.AddDays(days).AddHours(hours).ToString("yyyy-MM-dd HH:mm:ss"); }
  }

  /// <summary>
  /// Every class marked [Collection("Site")] gets the same SiteFixture instance, and xUnit runs
  /// tests in one collection one after another, not in parallel.
  /// </summary>
  [CollectionDefinition("Site")]
  public class SiteCollection : ICollectionFixture<SiteFixture> { }

  public class WebPage
  {
    public int Status;
    public string Url, Body, ContentType;
    public byte[] Bytes;
    public WebHeaderCollection Headers;

    public string Header(string name) { return Headers[name]; }
    public bool Has(string text) { return Body.Contains(text); }

    /// <summary>The full name of the form field whose name is or ends with "$" + lastSegment.</summary>
    public string FieldName(string lastSegment)
    {
      foreach (Match m in Regex.Matches(Body, "name=\"([^\"]+)\""))
      {
        string n = WebUtility.HtmlDecode(m.Groups[1].Value);
        if (n == lastSegment || n.EndsWith("$" + lastSegment)) return n;
      }
      return lastSegment;
    }
  }

  /// <summary>A browser with cookies: fills in and submits the page's form as a browser would.</summary>
  public class Browser
  {
    readonly SiteFixture Site;
    public readonly CookieContainer Cookies = new CookieContainer();

    public Browser(SiteFixture site) { Site = site; }

    /// <summary>
    /// Absolute URLs, such as ones lifted from a page, are used as given; others are joined to the
    /// site URL.
    /// </summary>
    public WebPage Get(string path) { return Send(path.StartsWith("http") ? path : Site.Url(path), null); }

    public WebPage Post(WebPage form, string button, params string[] nameValuePairs)
    {
      var fields = FormFields(form, nameValuePairs);
      // The pressed button's own name and value are added, so the server can tell which submit was
      // used; a null button submits the form without one.
      if (button != null) fields[form.FieldName(button)] = Regex.Match(form.Body, "name=\"" + Regex.Escape(form.FieldName(button)) + "\"[^>]*value=\"([^\"]*)\"").Groups[1].Value;
      return Send(FormAction(form), fields);
    }

    public WebPage PostBack(WebPage form, string eventTarget, params string[] nameValuePairs)
    {
      var fields = FormFields(form, nameValuePairs);
      // Posts as a script-driven postback would: the event target holds the control's full field
      // name, and the argument is empty.
      fields["__EVENTTARGET"] = form.FieldName(eventTarget);
      fields["__EVENTARGUMENT"] = "";
      return Send(FormAction(form), fields);
    }

    static string FormAction(WebPage form)
    {
      string action = WebUtility.HtmlDecode(Regex.Match(form.Body, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
      // The action may be relative or HTML-encoded, so it is decoded and resolved against the URL
      // the page came from.
      return new Uri(new Uri(form.Url), action).ToString();
    }

    static Dictionary<string, string> FormFields(WebPage form, string[] nameValuePairs)
    {
      var fields = new Dictionary<string, string>();
      // Only the text from the first "<form" to the last "</form>" is scanned, so inputs outside
      // the form are not sent.
      string body = Regex.Match(form.Body, "<form.*</form>", RegexOptions.Singleline).Value;
      foreach (Match m in Regex.Matches(body, "<input[^>]*>", RegexOptions.IgnoreCase))
      {
        string tag = m.Value, type = Attr(tag, "type") ?? "text", name = Attr(tag, "name");
        // Hidden inputs are kept, which carries the page's hidden state fields back. Submit,
        // button, image and disabled inputs are left out, as a browser would leave them.
        if (name == null || type == "submit" || type == "button" || type == "image" || tag.Contains("disabled=")) continue;
        // A checkbox or radio counts only when its tag contains "checked". A checked box with no
        // value is sent as "on".
        if ((type == "checkbox" || type == "radio") && !tag.Contains("checked")) continue;
        fields[name] = Attr(tag, "value") ?? (type == "checkbox" ? "on" : "");
      }
      foreach (Match m in Regex.Matches(body, "<select([^>]*)>(.*?)</select>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
      {
        string name = Attr(m.Groups[1].Value, "name");
        if (name == null || m.Groups[1].Value.Contains("disabled=")) continue;
        Match sel = Regex.Match(m.Groups[2].Value, "<option[^>]*selected[^>]*>");
        // With no option marked selected, the first option is sent, as a browser does for a
        // single-choice select.
        if (!sel.Success) sel = Regex.Match(m.Groups[2].Value, "<option[^>]*>");
        if (sel.Success) fields[name] = Attr(sel.Value, "value") ?? "";
      }
      foreach (Match m in Regex.Matches(body, "<textarea([^>]*)>(.*?)</textarea>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
      {
        string name = Attr(m.Groups[1].Value, "name");
        if (name != null) fields[name] = WebUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'));
      }
      // Overrides are read as name, value pairs; an odd trailing name is ignored. A null value
      // removes the field, which is how a box is unchecked.
      for (int i = 0; i + 1 < nameValuePairs.Length; i += 2)
      {
        string name = form.FieldName(nameValuePairs[i]);
        if (nameValuePairs[i + 1] == null) fields.Remove(name); else fields[name] = nameValuePairs[i + 1];
      }
      return fields;
    }

    static string Attr(string tag, string name)
    {
      // The attribute must be double-quoted and preceded by whitespace, so "name" does not match
      // inside "data-name".
      Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
      return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    WebPage Send(string url, Dictionary<string, string> fields)
    {
      var request = (HttpWebRequest)WebRequest.Create(url);
      request.CookieContainer = Cookies;
      // 300 seconds allows for slow report and export pages.
      request.Timeout = 300000;
      if (fields != null)
      {
        var sb = new StringBuilder();
        foreach (var f in fields) sb.Append(sb.Length == 0 ? "" : "&").Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
        byte[] data = Encoding.UTF8.GetBytes(sb.ToString());
        request.Method = "POST";
        request.ContentType = "application/x-www-form-urlencoded";
        using (Stream s = request.GetRequestStream()) s.Write(data, 0, data.Length);
      }
      HttpWebResponse response;
      try { response = (HttpWebResponse)request.GetResponse(); }
      catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
      using (response)
      using (var ms = new MemoryStream())
      {
        response.GetResponseStream().CopyTo(ms);
        var page = new WebPage { Status = (int)response.StatusCode, Url = response.ResponseUri.ToString(), Bytes = ms.ToArray(), ContentType = response.ContentType, Headers = response.Headers };
        // The body is always decoded as UTF-8; Bytes keeps the raw content for binary checks such
        // as images.
        page.Body = Encoding.UTF8.GetString(page.Bytes);
        return page;
      }
    }
  }
}
