/*
 * Renders the report pages through a signed-in browser from the shared site fixture and matches
 * their HTML against data placed on one day five years back. The constructor deletes and then
 * inserts rows with recnos from 6101, so each test starts from the same records on a database the
 * tests share. HasRow, NoError and Png are the checks: a regex on the body; status 200 with no
 * "Exception" in it; and a chart link that must serve a PNG.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace WebReports2.Tests
{
  /// <summary>Today's details, overall, payload, URL log and the single pages (jobs 5, 6, 18-20), on a day of their own.</summary>
  [Collection("Site")]
  public class DetailPageTests
  {
    readonly SiteFixture Site;
    static readonly DateTime Day = DateTime.Today.AddYears(-5);
    /// <summary>
    /// The day as yyyyMMdd, the form the pages take for a one-day span.
    /// </summary>
    static readonly string Span = Day.ToString("yyyyMMdd");

    /// <summary>
    /// Hours past 23 run into the next day, so At(24) is midnight after Day.
    /// </summary>
    static string At(int hours, int minutes = 0) { return Day.AddHours(hours).AddMinutes(minutes).ToString("yyyy-MM-dd HH:mm:ss"); }

    public DetailPageTests(SiteFixture s)
    {
      // Deleting the fixed recnos first lets the constructor run again for every test without key
      // clashes on the shared database.
      Site = s;
      // A staff member's shift (stop counted 240 against 250 calculated), one session of customer dt_zoe with 90
      // minutes of terminal time ($30) and two coffees ($10, 50% off), $40 paid, top-ups $100 cash and $15 promotion.
      Site.Sql(string.Format(@"
        delete from client where recno in (6101, 6102); delete from shift where recno in (6101, 6102); delete from visit where recno = 6101;
        delete from service where recno in (6101, 6102); delete from station where recno = 6101; delete from job where recno in (6101, 6102);
        delete from paid where recno = 6101; delete from balance_change where recno in (6101, 6102);
        delete from inventory where recno in (6101, 6102); delete from inventory_trans where recno = 6101;
        insert into client (recno, nick, fname, access_vector, customer_type, payment, r_owner, r_service_plan, balance, bdate)
          values (6101, 'dt_staff', null, '1000000000', 1, 2, 3, 1, 0, '{0}'), (6102, 'dt_zoe', 'Zoe Detail', '0000000000', 0, 2, 3, 1, 0, '{0}');
        insert into service values (6101, 'dt-time', 5, 2, '{0}', '{5}'), (6102, 'dt-coffee', 1, 1, '{0}', '{5}');
        insert into station values (6101, 'dt-terminal', '{0}', '{6}');
        insert into shift values (6101, 1, 6101, 6101, '{1}', '{4}', 100, 100, 40, 250, 240), (6102, 1, 6101, null, '{4}', null, 240, 240, 0, null, null);
        insert into visit values (6101, 'dt-session', 6102, 6101, 6101, 1, '{2}', '{3}', 0, 40, 'N');
        insert into job values (6101, 6101, 6101, 6101, '{2}', '{2}', 90, 30, 0), (6102, 6101, 6102, 6101, '{7}', '{7}', 2, 10, 50);
        insert into paid values (6101, 6101, 6101, '{3}', 40);
        insert into balance_change values (6101, 6102, 6101, '{8}', 100, 'Y', ''), (6102, 6102, 6101, '{8}', 15, 'N', '');
        insert into inventory values (6101, 6102, null), (6102, 6102, '{1}');
        insert into inventory_trans values (6101, 6101, 6101, '{8}', 50);",
        At(0), At(8), At(10), At(11, 30), At(20), At(23), At(24), At(10, 30), At(9)));
    }

    static void HasRow(WebPage page, string pattern)
    {
      Assert.True(Regex.IsMatch(page.Body, pattern), "no match for " + pattern + " on " + page.Url);
    }

    static void NoError(WebPage page)
    {
      Assert.Equal(200, page.Status);
      Assert.DoesNotContain("Exception", page.Body);
    }

    static void Png(Browser b, WebPage page, string suffix)
    {
      // The chart link carries an id of hex digits and dashes followed by the given suffix; the
      // served image must be a PNG, whose first byte is 0x89.
      Match m = Regex.Match(page.Body, "src=\"(GetObject.aspx\\?image=[0-9a-f-]+" + Regex.Escape(suffix) + ")\"");
      Assert.True(m.Success, "no chart " + suffix);
      WebPage image = b.Get(m.Groups[1].Value);
      Assert.Equal("image/png", image.ContentType);
      Assert.Equal(0x89, image.Bytes[0]);
    }

    [Fact]
    public void TodaysDetailsShowTheFourSumsAndTheGrids()
    {
      WebPage page = Site.SignIn().Get("PTotalsDetails.aspx?span=" + Span);
      NoError(page);
      // Sums of the day: top-ups 100 cash, promotion 15, post-paid 40, and total 100 + 40 = 140.
      HasRow(page, "Top-ups</td><td[^>]*>[^<]*100\\.00<");
      HasRow(page, "Promotions</td><td[^>]*>[^<]*15\\.00<");
      HasRow(page, "Post-paid</td><td[^>]*>[^<]*40\\.00<");
      HasRow(page, "Total</td><td[^>]*>[^<]*140\\.00<");
      Assert.Contains(">dt-session</a>", page.Body);
      Assert.Contains(">dt_zoe</a>", page.Body);
      Assert.Contains(">dt-coffee</a>", page.Body);
      Assert.Contains(">dt-time</a>", page.Body);
    }

    [Fact]
    public void OverallShowsSubPeriodsWithLinksAndThreeCharts()
    {
      Browser b = Site.SignIn();
      WebPage year = b.Get("PTotals.aspx?span=" + Day.ToString("yyyy"));
      string monthLink = "PTotals.aspx?span=" + Day.ToString("yyyyMM");
      // The year page must link each month to that month's overall page.
      Assert.Contains("href=\"" + monthLink + "\"", year.Body);
      WebPage month = b.Get(monthLink);
      NoError(month);
      // The day's row: 1 session, services $35, promotion $15, top-ups $100, post-paid $40, income $140, 90 minutes.
      HasRow(month, "<a href=\"PTotalsDetails.aspx\\?span=" + Span + "\">" + Day.Day + "</a></td><td>1</td><td>[^<]*35\\.00</td><td>[^<]*15\\.00</td>"
        + "<td>[^<]*100\\.00</td><td>[^<]*40\\.00</td><td>[^<]*140\\.00</td><td>90</td>");
      // Each of the three charts must be served as a PNG.
      Png(b, month, "_sessions.png");
      Png(b, month, "_income.png");
      Png(b, month, "_minutes.png");
      Assert.Contains("Top-ups</td>", b.Get("PTotalsDetails.aspx?span=" + Span).Body);
      WebPage solid = b.Get(monthLink + "&pageview=solid");
      // The solid view drops the day links but keeps the same row.
      Assert.DoesNotContain("href=\"PTotalsDetails.aspx?span=", solid.Body);
      HasRow(solid, "<td>" + Day.Day + "</td><td>1</td>");
    }

    [Fact]
    public void PayloadShowsTheHoursAndTheSubPeriods()
    {
      Browser b = Site.SignIn();
      WebPage page = b.Get("PPayload.aspx?span=" + Span);
      NoError(page);
      // The terminal is planned all day; the session used 60 minutes of hour 10 and 30 of hour 11.
      HasRow(page, "<td>10</td><td>60</td><td>60</td><td>100\\.0</td>");
      HasRow(page, "<td>11</td><td>30</td><td>60</td><td>50\\.0</td>");
      // The day row shows 90 minutes used against 1440 planned for one terminal all day.
      HasRow(page, "<a href=\"PTotalsDetails.aspx\\?span=" + Span + "\">" + Day.Day + "</a></td><td>90</td><td>1440</td>");
      Png(b, page, "_payload_hour.png");
    }

    [Fact]
    public void UrlLogShowsTheTrafficDatabase()
    {
      // URL rows go to the traffic database; deleting the host first keeps a single row when the
      // test runs again.
      Site.TrafficSql(string.Format("delete from URL where host = 'dt-host.example'; insert into URL values ('{0}', '127.0.0.2', 'dt-host.example', '/dt-page.html');", At(10, 15)));
      WebPage page = Site.SignIn().Get("PURLlog.aspx?span=" + Span);
      NoError(page);
      HasRow(page, "<td>127\\.0\\.0\\.2</td><td>dt-host\\.example</td><td>/dt-page\\.html</td>");
    }

    [Fact]
    public void SinglePagesShowTheirRecordsAndGridLinksOpenThem()
    {
      Browser b = Site.SignIn();
      // Each page gets the day's span and must load without an error.
      Func<string, WebPage> get = path => { WebPage p = b.Get(path + "&span=" + Span); NoError(p); return p; };

      WebPage customer = get("PSingleCustomer.aspx?recno=6102");
      Assert.Contains("Customer: dt_zoe, Zoe Detail", customer.Body);
      Assert.Contains(">dt-session</a>", customer.Body);
      // The 15 promotion shows on the customer page with an empty cell and the word Promotion.
      HasRow(customer, "<td>[^<]*15\\.00</td><td>&nbsp;</td><td>Promotion</td>");
      Assert.Contains(">dt-coffee</a>", get("PSingleSession.aspx?recno=6101").Body);
      Assert.Contains(">dt-session</a>", get("PSingleService.aspx?recno=6102").Body);
      Assert.Contains(">dt-time</a>", get("PSingleTerminal.aspx?recno=6101").Body);
      Assert.Contains("href=\"PSingleShift.aspx?recno=6101\"", get("PSingleStaff.aspx?recno=6101").Body);
      WebPage inventory = get("PSingleInventory.aspx?recno=6102");
      // The two coffees sold appear once as -2 under the staff member, and the 50 received appear
      // as 50.
      Assert.Single(Regex.Matches(inventory.Body, "<td>dt_staff</td><td>-2</td>"));
      HasRow(inventory, "<td>dt_staff</td><td>50</td>");

      // Start calc and fact agree, stop ones differ: only those are red.
      WebPage shift = get("PSingleShift.aspx?recno=6101");
      HasRow(shift, "id_begin_calc_value\">[^<]*100\\.00<");
      HasRow(shift, "id_stop_calc_value\" style=\"color:red\">[^<]*250\\.00<");
      HasRow(shift, "id_stop_fact_value\" style=\"color:red\">[^<]*240\\.00<");
      // The session row links both the session and its shift, then shows the 40 paid.
      HasRow(shift, "<a href=\"PSingleSession.aspx\\?recno=6101\">6101</a></td><td[^>]*><a href=\"PSingleShift.aspx\\?recno=6101\">6101</a></td><td>[^<]*40\\.00</td>");
      Assert.Contains(">dt_zoe</a>", shift.Body);
      Assert.Contains(">dt-coffee</a>", shift.Body);
      // A shift still open has no stop operator.
      Assert.Contains("Shift: 6102, dt_staff", get("PSingleShift.aspx?recno=6102").Body);

      // Every single-page link on today's details opens.
      foreach (Match m in Regex.Matches(b.Get("PTotalsDetails.aspx?span=" + Span).Body, "href=\"(PSingle\\w+\\.aspx\\?recno=\\d+)\""))
        Assert.Contains("TalvaFen. ", get(m.Groups[1].Value).Body);

      // A record that does not exist, or a number that is not one, gives an empty page.
      foreach (string single in new[] { "Customer", "Session", "Service", "Terminal", "Shift", "Staff", "Inventory" })
        foreach (string recno in new[] { "999999", "6102x" })
          Assert.Contains("TalvaFen. ", get("PSingle" + single + ".aspx?recno=" + recno).Body);
    }
  }
}
