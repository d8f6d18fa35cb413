/*
 * Runs the group reports against fixed rows and checks them through the signed-in site. The
 * constructor rewrites the same fixed recnos before every test, so each test sees the same data.
 * The data covers a day six years back and the day before it. Each test signs in through the
 * shared SiteFixture and drives pages with a cookie-keeping Browser. Report results are checked as
 * plain substrings of the returned HTML, so expected values are written as they appear between
 * tags, such as ">$22.00<".
 */
using System;
using Xunit;

namespace WebReports2.Tests
{
  /// <summary>The period picker and the group reports (jobs 4, 7-17, 21) on a day of their own and the day before it.</summary>
  [Collection("Site")]
  public class GroupReportTests
  {
    readonly SiteFixture Site;
    /// <summary>
    /// Fixed per run at six years before today; every row time below is built from it through At.
    /// </summary>
    static readonly DateTime Day = DateTime.Today.AddYears(-6);
    /// <summary>
    /// Span is the yyyyMMdd form passed as the span query value; Box is the yyyy.MM.dd form the
    /// date boxes show, so tests can find it in a value attribute.
    /// </summary>
    static readonly string Span = Day.ToString("yyyyMMdd"), Box = Day.ToString("yyyy.MM.dd");

    /// <summary>
    /// Offsets Day by whole days and hours, then formats it the way the rows store times; for
    /// example At(0, 10, 5) is Day at 10:05:00 and At(-1, 20) is the day before at 20:00:00.
    /// </summary>
    static string At(int days, int hours, int minutes = 0) { return Day.AddDays(days).AddHours(hours).AddMinutes(minutes).ToString("yyyy-MM-dd HH:mm:ss"); }

    public GroupReportTests(SiteFixture s)
    {
      Site = s;
      // On the day: member gr_member ($5.25) and ticket gr_ticket ($8.50), a shift of staff gr_staff (start counted $90
      // against $101.25), session gr-sess (60 minutes of gr-time $20 less 10%, 2 gr-cola $4; $12.40 paid), top-up $25.10.
      // The day before: ticket gr_old, shift, session gr-oldsess, top-up gr-oldtop; 50 gr-cola into stock (3 out on the day).
      Site.Sql(string.Format(@"
        delete from client where recno between 5201 and 5204; delete from shift where recno in (5201, 5202);
        delete from service where recno in (5201, 5202); delete from station where recno = 5201;
        delete from visit where recno in (5201, 5202); delete from job where recno between 5201 and 5203;
        delete from balance_change where recno in (5201, 5202); delete from receipt where recno = 5201;
        delete from paid where recno in (5201, 5202); delete from inventory where recno = 5201;
        delete from inventory_trans where recno in (5201, 5202);
        insert into client (recno, nick, fname, access_vector, customer_type, payment, r_owner, r_service_plan, balance, face_value, bdate)
          values (5201, 'gr_member', 'Gr Member', '0000000000', 1, 2, 3, 1, 5.25, null, '{0}'),
          (5202, 'gr_ticket', null, '0000000000', 2, 2, 3, 1, 8.5, 10, '{1}'),
          (5203, 'gr_old', null, '0000000000', 2, 2, 3, 1, 3, 10, '{2}'),
          (5204, 'gr_staff', null, '1000000000', 1, 2, 3, 1, 0, null, '{3}');
        insert into shift values (5201, 1, 5204, 5204, '{4}', '{5}', 101.25, 90, 50, 150, 150), (5202, 1, 5204, 5204, '{2}', '{6}', 70, 70, 30, 100, 100);
        insert into service values (5201, 'gr-time', 5, 2, '{3}', null), (5202, 'gr-cola', 1, 1, '{3}', null);
        insert into station values (5201, 'gr-pc', '{3}', null);
        insert into visit values (5201, 'gr-sess', 5201, 3, 5201, 1, '{0}', '{1}', 5, 12.4, 'Y'), (5202, 'gr-oldsess', 5203, 3, 5202, 1, '{2}', '{6}', 3, 10, 'N');
        insert into job values (5201, 5201, 5201, 5201, '{0}', '{0}', 60, 20, 10), (5202, 5201, 5202, 5201, '{7}', '{7}', 2, 4, 0),
          (5203, 5202, 5201, 5201, '{2}', '{2}', 30, 10, 0);
        insert into balance_change values (5201, 5201, 5201, '{8}', 25.1, 'Y', 'gr-top'), (5202, 5203, 5202, '{2}', 7, 'N', 'gr-oldtop');
        insert into receipt values (5201, 2, 5201, 5777);
        insert into paid values (5201, 5201, 5201, '{1}', 12.4), (5202, 5202, 5202, '{2}', 10);
        insert into inventory values (5201, 5202, null);
        insert into inventory_trans values (5201, 5201, 3, '{2}', 50), (5202, 5201, 3, '{8}', -3);",
        At(0, 10), At(0, 11), At(-1, 10), At(-2, 0), At(0, 8), At(0, 20), At(-1, 20), At(0, 10, 5), At(0, 9)));
    }

    /// <summary>
    /// Passes the page through once it has status 200 and no server error text, so a failing report
    /// stops the test here instead of at a later substring check.
    /// </summary>
    static WebPage Ok(WebPage page)
    {
      Assert.Equal(200, page.Status);
      Assert.DoesNotContain("Server Error", page.Body);
      return page;
    }

    /// <summary>
    /// Each case gives the report name, the texts that must appear joined by '|', and the texts
    /// that must not. Worked totals: customers 5.25 + 8.50 = $13.75; session 60 minutes at $20 less
    /// 10% is $18.00, plus $4.00 of cola, is $22.00; staff $25.10 topped up + $12.40 paid = $37.50.
    /// The turnover row expects 50 held, 0 in, 5 out and 45 left, and 50 − 3 moved out − 2 sold =
    /// 45.
    /// </summary>
    [Theory]
    [InlineData("PGroupCustomer", ">gr_member</a>|>gr_ticket</a>|$13.75", "gr_old")]
    [InlineData("PGroupTicket", ">gr_ticket</a>|>$10.00<|>$8.50<", "gr_old|gr_member")]
    [InlineData("PGroupTopup", ">gr_member</a>|>5777<|gr-top<|>$25.10<", "gr-oldtop")]
    [InlineData("PGroupShift", "PSingleShift.aspx?recno=5201|color:Red;\">$101.25<|color:Red;\">$90.00<|>gr_staff<", "recno=5202")]
    [InlineData("PGroupSession", ">gr-sess</a>|>60<|>$22.00<|>$12.40<|>Yes<", "gr-oldsess")]
    [InlineData("PGroupService", ">gr-time</a>|>$18.00<|>gr-cola</a>|>$4.00<|>$22.00<", "")]
    [InlineData("PGroupTerminal", ">gr-pc</a>|>60<|>$18.00<", "")]
    [InlineData("PGroupInventory", "PGroupInventoryTurnover.aspx|>gr-cola</a></td><td>45<", "")]
    [InlineData("PGroupInventoryTurnover", ">gr-cola</a></td><td>50</td><td>0</td><td>5</td><td>45<", "")]
    [InlineData("PGroupStaff", ">gr_staff</a></td><td>1</td><td>$25.10</td><td>$12.40</td><td>$37.50<", "")]
    [InlineData("PGroupRegisterLog", ">Gr Member<|>gr-pc<", "gr_old")]
    [InlineData("PGroupJob", ">gr-sess</a>|>gr-time</a>|>gr-cola</a>|>$22.00<", "gr-oldsess")]
    public void ReportListsThePeriodsRowsWithTotals(string report, string present, string absent)
    {
      WebPage page = Ok(Site.SignIn().Get(report + ".aspx?span=" + Span));
      foreach (string text in present.Split('|')) Assert.Contains(text, page.Body);
      // Empty entries are dropped because an absent list of "" would otherwise yield one empty
      // string, and every body contains "", so the check would always fail.
      foreach (string text in absent.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)) Assert.DoesNotContain(text, page.Body);
    }

    [Fact]
    public void CustomerFilterPicksMembersOrTickets()
    {
      Browser b = Site.SignIn();
      WebPage page = b.Get("PGroupCustomer.aspx?span=" + Span);
      // Posts the page's form with the refresh button and the filter dropdown set; the second post
      // reuses the returned page so its form state carries over.
      WebPage members = Ok(b.Post(page, "DateRefresh", "FilterCustomer", "members"));
      Assert.Contains(">gr_member</a>", members.Body);
      Assert.DoesNotContain(">gr_ticket</a>", members.Body);
      WebPage tickets = Ok(b.Post(members, "DateRefresh", "FilterCustomer", "tickets"));
      Assert.Contains(">gr_ticket</a>", tickets.Body);
      Assert.DoesNotContain(">gr_member</a>", tickets.Body);
    }

    [Fact]
    public void CustomSpanTypedIntoTheBoxesIsKeptInTheSession()
    {
      Browser b = Site.SignIn();
      // Starts from all time, then switches to a custom span whose from and to boxes are both the
      // test day, so only that day's session may show.
      WebPage sessions = Ok(b.Post(b.Get("PGroupSession.aspx?span=alltime"), "DateRefresh", "SpanKind", "SpanCustom", "DateFrom", Box, "DateInto", Box));
      Assert.Contains(">gr-sess</a>", sessions.Body);
      Assert.DoesNotContain("gr-oldsess", sessions.Body);
      // Another report opened without a span shows the same dates.
      WebPage topups = Ok(b.Get("PGroupTopup.aspx"));
      Assert.Contains("value=\"" + Box + "\"", topups.Body);
      Assert.Contains("gr-top<", topups.Body);
      Assert.DoesNotContain("gr-oldtop", topups.Body);
      // Back to a span from the list: all time holds both days.
      Ok(b.Post(topups, "DateRefresh", "SpanKind", "SpanPredef", "Spans", "alltime"));
      Assert.Contains("gr-oldtop", Ok(b.Get("PGroupTopup.aspx")).Body);
    }

    [Fact]
    public void PrintableViewHasNoLinksOrPicker()
    {
      Browser b = Site.SignIn();
      foreach (string report in new[] { "PGroupCustomer", "PGroupJob", "PGroupService", "PGroupInventory" })
      {
        // The solid page view is requested with the test day's span. Each report must drop
        // anchors, the date picker and image links, yet still show a row. That is why the expected
        // text is ">name<" and not ">name</a>".
        WebPage page = Ok(b.Get(report + ".aspx?pageview=solid&span=" + Span));
        Assert.DoesNotContain("<a ", page.Body);
        Assert.DoesNotContain("DateFrom", page.Body);
        Assert.DoesNotContain("GetObject.aspx", page.Body);
        Assert.Contains(report == "PGroupCustomer" ? ">gr_member<" : report == "PGroupJob" ? ">gr-sess<" : ">gr-cola<", page.Body);
      }
    }

    [Fact]
    public void ServicesChartIsAPng()
    {
      Browser b = Site.SignIn();
      // Finds the chart image link, whose id is hex digits and dashes ending in _services.png, and
      // fetches it with the same browser so its cookies go along.
      var m = System.Text.RegularExpressions.Regex.Match(Ok(b.Get("PGroupService.aspx?span=" + Span)).Body, "src=\"(GetObject.aspx\\?image=[0-9a-f-]+_services.png)\"");
      Assert.True(m.Success);
      WebPage image = b.Get(m.Groups[1].Value);
      Assert.Equal("image/png", image.ContentType);
      Assert.Equal(0x89, image.Bytes[0]);
    }

    [Theory]
    [InlineData("btnGenerateXLS", "application/vnd.ms-excel", "jobs.xls")]
    [InlineData("btnGenerateHTML", "text/html", "jobs.html")]
    public void JobsExportAsXlsAndHtml(string button, string contentType, string fileName)
    {
      Browser b = Site.SignIn();
      // Posts the jobs page with only the export button pressed, so the response is the file
      // itself, not a page; its rows show gr-time at 18, the 20 less 10%.
      WebPage export = b.Post(b.Get("PGroupJob.aspx?span=" + Span), button);
      Assert.StartsWith(contentType, export.ContentType);
      Assert.Contains(fileName, export.Header("Content-Disposition"));
      Assert.Contains("<td>gr-sess</td><td>gr-time</td><td>60</td><td>18</td>", export.Body);
      Assert.Contains("<td>gr-sess</td><td>gr-cola</td><td>2</td><td>4</td>", export.Body);
      Assert.DoesNotContain("gr-oldsess", export.Body);
    }
  }
}
