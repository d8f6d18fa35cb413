/*
 * Exercises the report data classes against a new database for each test. The constructor builds
 * it from the schema script with SiteFixture.Sqlite and opens an ODBC connection to it; Dispose
 * closes the connection and deletes the folder. Cafe inserts one shared data set whose sums make
 * up the expected values of most tests, and Run attaches a report to the connection and a period
 * before refreshing it. Dates are written relative to today, so the expectations hold on any day;
 * the one exception, a span crossing a year boundary, is handled in TotalsSumThePeriod.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using Xunit;

namespace WebReports2.Tests
{
  /// <summary>The data classes on a fresh cafe database (stubs/truecafe.sql) through the Access driver stand-in.</summary>
  public class DataTests : IDisposable
  {
    /// <summary>
    /// Two folders up from the test binary is taken as the repository root, where the stubs and
    /// source scripts are found.
    /// </summary>
    static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
    readonly string Dir = Path.Combine(Path.GetTempPath(), "wr2-data-" + Guid.NewGuid().ToString("N"));
    readonly string Db;
    readonly OdbcConnection Conn;

    public DataTests()
    {
      Directory.CreateDirectory(Dir);
      // Db must be set before Sql runs, because Sql works on that file; the schema must be loaded
      // before Open connects.
      Db = Path.Combine(Dir, "truecafe.db");
      Sql(".read '" + Path.Combine(Root, "stubs", "truecafe.sql") + "'");
      Conn = Open(Db);
    }

    public void Dispose() { Conn.Dispose(); Directory.Delete(Dir, true); }

    static OdbcConnection Open(string file)
    {
      // The driver name in the connection string selects the ODBC driver, and DBQ names the
      // database file it opens.
      var c = new OdbcConnection("Driver={Microsoft Access Driver (*.mdb)};DBQ=" + file);
      c.Open();
      return c;
    }

    /// <summary>
    /// Runs SQL on the same file the ODBC connection uses, so rows inserted here are seen by the
    /// reports; output is trimmed so that count queries compare as plain strings.
    /// </summary>
    string Sql(string sql) { return SiteFixture.Sqlite(Db, sql).Trim(); }

    /// <summary>Today plus days, at the hour, as the cafe program stores dates.</summary>
    static string At(int days, double hours = 12) { return "'" + DateTime.Today.AddDays(days).AddHours(hours).ToString("yyyy-MM-dd HH:mm:ss") + "'"; }

    /// <summary>"today", "custom" (12 to 8 days ago) or "alltime".</summary>
    static DateSpan Span(string keyword)
    {
      var span = new DateSpan(keyword);
      // The custom span runs from 12 to 8 days ago inclusive, five days, so Cafe's data from ten
      // days ago falls inside it and today's data does not.
      if (keyword == DateSpan.kwCustom) { span.DateFrom = DateTime.Today.AddDays(-12); span.DateInto = DateTime.Today.AddDays(-8); }
      return span;
    }

    T Run<T>(T report, string span) where T : DReport
    {
      // Connection and Period must be set before Refresh fills the report's tables; returning T
      // lets a test read the subclass's tables directly.
      report.Connection = Conn;
      report.Period = Span(span);
      report.Refresh();
      return report;
    }

    /// <summary>
    /// Rows marked Deleted stay in the table until AcceptChanges, so they are filtered out before
    /// counting or summing.
    /// </summary>
    static DataRow[] Live(DataTable t) { return t.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToArray(); }

    /// <summary>
    /// A small cafe: today customer anna's session 1 (10:00-11:30, shift 1 of staff olga) used 90 minutes of
    /// terminal time on PC1 (cost 200, 10% off) and 2 colas (cost 20, 50% off), paid 30, topped up 100 and got
    /// 20 promotion; ten days ago session 2 (shift 2) used 15 minutes on PC2 (cost 50), paid 7, topped up 40.
    /// Colas in stock: +10 ten days ago, +5 and -1 today; an old inventory row of colas closed fifty days ago.
    /// </summary>
    void Cafe()
    {
      // Worked sums: today's terminal time costs 200 less 10% = 180 and the colas 20 less 50% =
      // 10, so today's services are 190; the 50 from ten days ago brings all time to 240.
      Sql("insert into client (recno, nick, access_vector, customer_type) values (10, 'anna', '0000000000', 0), (11, 'olga', '1000010000', 1);" +
        "insert into service (recno, name, r_scale, r_scale_unit, bdate) values (1, 'Time', 5, 2, " + At(-100, 0) + "), (2, 'Cola', 1, 1, " + At(-100, 0) + ");" +
        "insert into station (recno, name, bdate) values (1, 'PC1', " + At(-100, 0) + "), (2, 'PC2', " + At(-100, 0) + ");" +
        "insert into shift (recno, r_start_operator, start_date, stop_date) values (1, 11, " + At(0, 8) + ", " + At(0, 20) + "), (2, 11, " + At(-10, 8) + ", " + At(-10, 20) + ");" +
        "insert into visit (recno, name, r_client, r_shift, visit_date, close_date, payed_money) values (1, 's1', 10, 1, " + At(0, 10) + ", " + At(0, 11.5) + ", 30), (2, 's2', 10, 2, " + At(-10, 10) + ", " + At(-10, 10.25) + ", 7);" +
        "insert into job (r_visit, r_service, r_station, start_time, real_start_time, amount, cost, discount) values" +
        " (1, 1, 1, " + At(0, 10) + ", " + At(0, 10) + ", 90, 200, 10), (1, 2, 1, " + At(0, 10) + ", " + At(0, 10) + ", 2, 20, 50), (2, 1, 2, " + At(-10, 10) + ", " + At(-10, 10) + ", 15, 50, 0);" +
        "insert into paid (r_visit, r_shift, bdate, amount) values (1, 1, " + At(0) + ", 30), (2, 2, " + At(-10) + ", 7);" +
        "insert into balance_change (r_client, r_shift, reg_date, delta, real_cash) values (10, 1, " + At(0) + ", 100, 'Y'), (10, 1, " + At(0) + ", 20, 'N'), (10, 2, " + At(-10) + ", 40, 'Y');" +
        "insert into inventory (recno, r_service, mdate) values (1, 2, null), (2, 2, " + At(-50) + ");" +
        "insert into inventory_trans (r_inventory, bdate, quantity) values (1, " + At(-10) + ", 10), (1, " + At(0, 9) + ", 5), (1, " + At(0, 9) + ", -1);");
    }

    /// <summary>
    /// Page lists start with a comma and are compared as whole strings with DLogin.AllowedPages; an
    /// administrator gets both lists joined.
    /// </summary>
    const string ReportPages = ",Today,Overall,Customers,Tickets,TopUps,Shifts,Sessions,Services,Terminals,Inventory,Staff,Payload,RegisterLog";
    const string AdmPages = ",UrlLog,Mail,Options,Access";

    [Fact]
    public void SignInGivesPagesByRights()
    {
      const string admin = "'21232F297A57A5A743894A0E4A801FC3'"; // MD5 of "admin"
      // Four users with one password: rep and boss differ only in access vector, limited has its
      // own reports_access list, and cust has customer_type 0.
      Sql("insert into client (recno, nick, a_password, access_vector, reports_access, customer_type) values" +
        " (10, 'rep', " + admin + ", '1000010000', null, 1), (11, 'limited', " + admin + ", '1000010000', ',Today,Staff', 1)," +
        " (12, 'boss', " + admin + ", '1000010001', null, 1), (13, 'cust', " + admin + ", '0000000000', null, 0);");
      Func<string, string, string> signIn = (user, password) =>
      {
        var d = new DLogin { Connection = Conn };
        d.DoLogin(user, password);
        d.Refresh();
        // AllowedPages is read only after Refresh and only when IsLogin is true; null marks a
        // refused sign-in.
        return d.IsLogin ? d.AllowedPages : null;
      };
      // The admin login is not among the inserted rows, yet it signs in with every page.
      Assert.Equal(ReportPages + AdmPages, signIn("admin", "admin"));
      Assert.Equal(ReportPages, signIn("rep", "admin"));
      Assert.Equal(",Today,Staff", signIn("limited", "admin"));
      Assert.Equal(ReportPages + AdmPages, signIn("boss", "admin"));
      // A wrong password and a customer account are both refused.
      Assert.Null(signIn("admin", "wrong"));
      Assert.Null(signIn("cust", "admin"));
    }

    [Fact]
    public void AFailingQueryIsAnErrorNotAnEmptyReport()
    {
      Cafe();
      // With the job table dropped the query fails, and the OdbcException must reach the caller
      // rather than yielding an empty table.
      Sql("drop table job;");
      Assert.Throws<OdbcException>(() => Run(new DGroupService(), "today"));
    }

    [Fact]
    public void SaveOptionInsertsThenUpdates()
    {
      var options = new SysOptions(Conn);
      Assert.Null(options.LoadOption("mailoptions", "host"));
      // The first save inserts the row and the second updates it; the apostrophe checks that the
      // value arrives intact, and the count shows no second row was added.
      options.SaveOption("mailoptions", "host", "first");
      Assert.Equal("first", options.LoadOption("mailoptions", "host"));
      options.SaveOption("mailoptions", "host", "it's second");
      Assert.Equal("it's second", options.LoadOption("mailoptions", "host"));
      Assert.Equal("1", Sql("select count(*) from sys_options where name = 'host';"));
    }

    [Fact]
    public void UpdateReportsAccessForSetsThePagesOfOneUser()
    {
      Sql("insert into client (recno, nick, access_vector, customer_type) values (10, 'rep', '1000010000', 1), (11, 'other', '1000010000', 1);");
      var access = new DAccess { Connection = Conn };
      access.UpdateReportsAccessFor("10", ",Today,Staff");
      // A recno that is not a number must change no row.
      access.UpdateReportsAccessFor("x", ",Mail");
      // Joins both users' reports_access with '|'; ",Today,Staff|" means user 10 got the list and
      // user 11 kept null.
      Assert.Equal(",Today,Staff|", Sql("select ifnull(reports_access, '') || '|' || ifnull((select reports_access from client where recno = 11), '') from client where recno = 10;"));
      access.Refresh();
      // dtUsers lists the staff nicks in alphabetical order.
      Assert.Equal(new[] { "other", "rep" }, access.dtUsers.Rows.Cast<DataRow>().Select(r => (string)r["nick"]));
    }

    [Fact]
    public void GrtReadsTheLabelInTheLanguageOrTheDefault()
    {
      string mdb = Path.Combine(Dir, "local.mdb");
      // Builds the label database from the source's local.sql script.
      SiteFixture.Sqlite(mdb, ".read '" + Path.Combine(Root, "WebReports2", "src", "local.sql") + "'");
      using (OdbcConnection local = Open(mdb))
      {
        Assert.Equal("Overall", CAux.GRT(local, "eng", "reports", "overall", "x"));
        Assert.Equal("Общий", CAux.GRT(local, "rus", "reports", "overall", "x"));
        // An unknown key returns the last argument as the default.
        Assert.Equal("x", CAux.GRT(local, "eng", "reports", "no_such_label", "x"));
      }
    }

    [Theory]
    [InlineData("today", 1, 190, 100, 20, 30, 90)]
    [InlineData("custom", 1, 50, 40, 0, 7, 15)]
    [InlineData("alltime", 2, 240, 140, 20, 37, 105)]
    public void TotalsSumThePeriod(string span, int sessions, double services, double topups, double promotion, double postpaids, int minutes)
    {
      Cafe();
      DataRow[] rows = Live(Run(new DTotals(), span)._totals);
      // Expected rows: five days for custom, one for today, and one per year for all time, which
      // is two when ten days ago falls in the previous year.
      Assert.Equal(span == "custom" ? 5 : span == "today" ? 1 : DateTime.Today.Year - DateTime.Today.AddDays(-10).Year + 1, rows.Length);
      Assert.Equal(sessions, rows.Sum(r => (int)r["sessions"]));
      Assert.Equal(services, rows.Sum(r => (double)r["services"]));
      Assert.Equal(topups, rows.Sum(r => (double)r["topups"]));
      Assert.Equal(promotion, rows.Sum(r => (double)r["promotion"]));
      // Income is top-ups plus post-paid money, e.g. today 100 + 30 = 130; the 20 promotion is not
      // income.
      Assert.Equal(topups + postpaids, rows.Sum(r => (double)r["income"]));
      Assert.Equal(minutes, rows.Sum(r => (int)r["minutes"]));
    }

    [Theory]
    [InlineData("today", 100, 20, 30, 1, 2, 2)]
    [InlineData("custom", 40, 0, 7, 1, 1, 1)]
    [InlineData("alltime", 140, 20, 37, 2, 3, 2)]
    public void TotalsDetailsSumTheDayAndListItsRows(string span, double topup, double promotion, double postpaid, int sessions, int topups, int services)
    {
      Cafe();
      DTotalsDetails d = Run(new DTotalsDetails(), span);
      // Total is top-up plus post-paid, e.g. all time 140 + 37 = 177.
      Assert.Equal(new[] { topup, promotion, postpaid, topup + postpaid }, new[] { d._topup, d._promotion, d._postpaid, d._total });
      // Today has two balance changes (the 100 cash and the 20 promotion) and two service rows,
      // time and cola.
      Assert.Equal(new[] { sessions, topups, services }, new[] { d.dtSessions.Rows.Count, d.dtTopups.Rows.Count, Live(d.dtServices).Length });
    }

    [Fact]
    public void SessionsSumTheirMinutesAndDiscountedCost()
    {
      Cafe();
      DataRow visit = Run(new DGroupSession(), "today").dtSessions.Rows.Cast<DataRow>().Single();
      // Minutes count terminal time only (90), while the amount adds both discounted costs: 180 +
      // 10 = 190.
      Assert.Equal(new[] { 90.0, 190.0 }, new[] { (double)visit["webrep_minutes"], (double)visit["webrep_amount"] });
    }

    [Theory]
    [InlineData("today", "Cola 2 10|Time 90 180")]
    [InlineData("custom", "Time 15 50")]
    [InlineData("alltime", "Cola 2 10|Time 105 230")]
    public void ServicesSumUnitsAndDiscountedCost(string span, string expected)
    {
      Cafe();
      DataTable t = Run(new DGroupService(), span).dtServices;
      // Each row reads name, units and cost; all time sums Time as 90 + 15 = 105 minutes and 180 +
      // 50 = 230.
      Assert.Equal(expected, string.Join("|", Live(t).Select(r => string.Format("{0} {1} {2}", r["name"], r["webrep_units"], r["webrep_amount"]))));
    }

    [Fact]
    public void ServicesOfAShiftCountOnlyItsSessions()
    {
      Cafe();
      var d = new DGroupService();
      // Recnos limits the report to shift 2, so even the all-time span yields only the session
      // from ten days ago.
      d.Recnos["shift"] = "2";
      Assert.Equal("Time 15 50", string.Join("|", Live(Run(d, "alltime").dtServices).Select(r => string.Format("{0} {1} {2}", r["name"], r["webrep_units"], r["webrep_amount"]))));
    }

    [Theory]
    [InlineData("today", "PC1 90 180")]
    [InlineData("custom", "PC2 15 50")]
    [InlineData("alltime", "PC1 90 180|PC2 15 50")]
    public void TerminalsSumTerminalTimeOnly(string span, string expected)
    {
      Cafe();
      // Only terminal time is listed; the colas booked on PC1 are left out, so PC1 shows 90
      // minutes and 180.
      DataTable t = Run(new DGroupTerminal(), span).dtTerminals;
      Assert.Equal(expected, string.Join("|", Live(t).Select(r => string.Format("{0} {1} {2}", r["name"], r["webrep_minutes"], r["webrep_amount"]))));
    }

    [Fact]
    public void InventoryIsReceivedLessWrittenOffLessSold()
    {
      Cafe();
      DataRow row = Run(new DGroupInventory(), "today").dtInventories.Rows.Cast<DataRow>().Single();
      Assert.Equal("Cola", row["service_name"]);
      // Stock of the open inventory: 10 + 5 received, 1 written off and 2 colas sold give 12; the
      // inventory closed fifty days ago is not listed.
      Assert.Equal(12, Convert.ToDouble(row["amount"]));
    }

    [Theory]
    [InlineData("today", 10, 5, 3, 12)]
    [InlineData("custom", 0, 10, 0, 10)]
    [InlineData("alltime", 0, 15, 3, 12)]
    public void InventoryTurnoverGivesOpeningInOutAndClosing(string span, double bal1, double @in, double @out, double bal2)
    {
      Cafe();
      DataRow row = Run(new DGroupInventoryTurnover(), span).dtInventoryTurnover.Rows.Cast<DataRow>().Single();
      Assert.Equal("Cola", row["service_name"]);
      // Today opens at 10 from ten days ago, takes in 5 and puts out 3 (1 written off plus 2 sold)
      // to close at 12; the custom span only receives 10.
      Assert.Equal(new[] { bal1, @in, @out, bal2 }, new[] { "amount_bal1", "amount_in", "amount_out", "amount_bal2" }.Select(c => Convert.ToDouble(row[c])));
    }

    [Theory]
    [InlineData("today", 60, 120, 30, 90)]
    [InlineData("custom", 15, 600, 0, 15)]
    [InlineData("alltime", 75, 12000, 30, 105)]
    public void PayloadSetsUsedMinutesAgainstTerminalMinutes(string span, int jobAt10, int planAt10, int jobAt11, int jobInSpans)
    {
      Cafe();
      DPayload d = Run(new DPayload(), span);
      // Row index is the hour of day. Today's plan for hour 10 is two terminals × 60 = 120
      // minutes; custom gives 5 days × 120 = 600, and all time 12000 = 100 days × 120.
      DataRow ten = d.dtPayloadsByHours.Rows[10];
      Assert.Equal(new[] { jobAt10, planAt10, jobAt11 }, new[] { (int)ten["minutes_of_job"], (int)ten["minutes_of_plan"], (int)d.dtPayloadsByHours.Rows[11]["minutes_of_job"] });
      // Payload is the used share of planned minutes as a percentage, compared to six decimal
      // places.
      Assert.Equal(100.0 * jobAt10 / planAt10, (double)ten["payload"], 6);
      Assert.Equal(jobInSpans, d.dtPayloads.Rows.Cast<DataRow>().Sum(r => (int)r["minutes_of_job"]));
      // Each day plans two terminals × 1440 minutes; all time is skipped, since its day count is
      // not fixed here.
      if (span != "alltime") Assert.Equal(2 * 1440 * Span(span).Days, d.dtPayloads.Rows.Cast<DataRow>().Sum(r => (int)r["minutes_of_plan"]));
    }

    [Fact]
    public void PayloadPlansATerminalRemovedOnTheLastDayUntilItsRemoval()
    {
      // A single terminal removed at noon on the custom span's last day: hour 10 gets 5 days × 60
      // = 300, hour 13 only the 4 earlier days, 240.
      Sql("insert into station (recno, name, bdate, mdate) values (1, 'PC1', " + At(-100, 0) + ", " + At(-8, 12) + ");");
      DPayload d = Run(new DPayload(), "custom");
      Assert.Equal(new[] { 300, 240 }, new[] { (int)d.dtPayloadsByHours.Rows[10]["minutes_of_plan"], (int)d.dtPayloadsByHours.Rows[13]["minutes_of_plan"] });
    }

    [Fact]
    public void PayloadCountsASessionAcrossMidnightIntoTheLastDayOfTheSpan()
    {
      // A 60-minute session from 23:30 nine days ago to 00:30 eight days ago.
      Sql("insert into service (recno, name, r_scale, r_scale_unit, bdate) values (1, 'Time', 5, 2, " + At(-100, 0) + ");" +
        "insert into visit (recno, visit_date, close_date) values (1, " + At(-9, 23.5) + ", " + At(-8, 0.5) + ");" +
        "insert into job (r_visit, r_service, amount) values (1, 1, 60);");
      DPayload d = Run(new DPayload(), "custom");
      // The minutes split 30 into hour 23 and 30 into hour 0, and the day rows show 30 on each of
      // the two days.
      Assert.Equal(new[] { 30, 30 }, new[] { (int)d.dtPayloadsByHours.Rows[23]["minutes_of_job"], (int)d.dtPayloadsByHours.Rows[0]["minutes_of_job"] });
      Assert.Equal(new[] { 30, 30 }, d.dtPayloads.Rows.Cast<DataRow>().Select(r => (int)r["minutes_of_job"]).Where(m => m > 0));
    }

    [Theory]
    [InlineData("today", 1, 120, 30)]
    [InlineData("custom", 1, 40, 7)]
    [InlineData("alltime", 2, 160, 37)]
    public void StaffSumTheirShifts(string span, int shifts, double topups, double paid)
    {
      Cafe();
      DataRow row = Run(new DGroupStaff(), span).dtStaffs.Rows.Cast<DataRow>().Single();
      Assert.Equal("olga", row["client_nick"]);
      // Today: one shift, top-ups 100 + 20 = 120 and 30 paid, total 150; all time has top-ups 140
      // + 20 = 160.
      Assert.Equal(new[] { shifts, topups, paid, topups + paid }, new[] { "shift_amount", "balance_delta", "paid_amount", "total_amount" }.Select(c => Convert.ToDouble(row[c])));
    }

    [Theory]
    [InlineData("today", "anna PC1 11:30")]
    [InlineData("custom", "anna PC2 10:15")]
    [InlineData("alltime", "anna PC1 11:30|anna PC2 10:15")]
    public void RegisterLogListsTerminalSessionsWithTheirLogOut(string span, string expected)
    {
      Cafe();
      DataTable t = Run(new DRegisterLog(), span).dtRegisterLog;
      // Rows are sorted by terminal name because the report's own order is not checked; the
      // log-out time is the session's close time.
      Assert.Equal(expected, string.Join("|", t.Rows.Cast<DataRow>().OrderBy(r => r["station_name"]).Select(r => string.Format("{0} {1} {2:HH:mm}", r["client_fname"], r["station_name"], r["log_out_time"]))));
    }
  }
}
