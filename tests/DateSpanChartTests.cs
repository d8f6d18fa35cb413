/*
 * Checks date-span arithmetic and chart image output without a database. DateSpanTests derive the
 * expected bounds of the keyword spans from today's date and use fixed numeric strings for year,
 * month and day spans. ChartTests fill a small table, build each chart style and read the saved
 * PNG back to check its size.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using Xunit;

namespace WebReports2.Tests
{
  public class DateSpanTests
  {
    [Fact]
    public void KeywordsGiveTheirDays()
    {
      DateTime today = DateTime.Today;
      // DayOfWeek counts Sunday as 0, so (d + 6) % 7 is the number of days since Monday: Sunday
      // gives 6, Monday 0.
      DateTime monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
      var week = new DateSpan(DateSpan.kwThisWeek);
      Assert.Equal(monday, week.DateFrom);
      Assert.Equal(monday.AddDays(6), week.DateInto);
      var lastWeek = new DateSpan(DateSpan.kwLastWeek);
      Assert.Equal(monday.AddDays(-7), lastWeek.DateFrom);
      var lastMonth = new DateSpan(DateSpan.kwLastMonth);
      Assert.Equal(1, lastMonth.DateFrom.Day);
      Assert.Equal(lastMonth.DateFrom.AddMonths(1).AddDays(-1), lastMonth.DateInto);
      Assert.Equal(new DateTime(today.Year - 1, 12, 31), new DateSpan(DateSpan.kwLastYear).DateInto);
      Assert.Equal(today.AddDays(-1), new DateSpan(DateSpan.kwYesterday).DateFrom);
      var all = new DateSpan(DateSpan.kwAllTime);
      Assert.Equal(DateTime.MinValue, all.DateFrom);
      Assert.Equal(DateTime.MaxValue, all.DateInto);
      // An unknown keyword throws, and so does setting DateFrom on a span that is not custom.
      Assert.Throws<Exception>(() => new DateSpan("someday"));
      Assert.Throws<Exception>(() => { week.DateFrom = today; });
    }

    [Fact]
    public void NumberSpansAreCustomYearMonthOrDay()
    {
      // Four digits make a year span, six a month and eight a day, all reported under the custom
      // keyword.
      var year = new DateSpan("2025");
      Assert.Equal(DateSpan.kwCustom, year.SpanKeyword);
      Assert.Equal(new DateTime(2025, 12, 31), year.DateInto);
      Assert.Equal("2025", year.SpanUIShort);
      var month = new DateSpan("202402");
      Assert.Equal(new DateTime(2024, 2, 1), month.DateFrom);
      // A leap-year February ends on the 29th.
      Assert.Equal(new DateTime(2024, 2, 29), month.DateInto);
      var day = new DateSpan("20240305");
      Assert.Equal(day.DateFrom, day.DateInto);
      Assert.Equal(1, day.Days);
      day.CultInfo = CultureInfo.CreateSpecificCulture("en-US");
      // With a culture set, DateFromSQL uses that culture's general date format; without one,
      // dates come out as yyyy.MM.dd.
      Assert.Equal("3/5/2024 12:00:00 AM", day.DateFromSQL);
      day.CultInfo = null;
      Assert.Equal("2024.03.05", day.DateIntoSQL);
    }

    [Fact]
    public void SubSpansSplitIntoYearsMonthsOrDays()
    {
      Assert.Equal(new[] { "202401", "202402", "202403", "202404", "202405", "202406", "202407", "202408", "202409", "202410", "202411", "202412" }, new DateSpan("2024").SubSpans().ToArray());
      Assert.Equal(29, new DateSpan("202402").SubSpans().Count);
      Assert.Equal("20240229", new DateSpan("202402").SubSpans()[28]);
      var custom = new DateSpan(DateSpan.kwCustom);
      custom.DateFrom = new DateTime(2022, 6, 1);
      custom.DateInto = new DateTime(2024, 7, 1);
      // A custom span longer than a year splits into every year it touches, partial ones included.
      Assert.Equal(new[] { "2022", "2023", "2024" }, custom.SubSpans().ToArray());
    }
  }

  public class ChartTests
  {
    [Fact]
    public void BuildsBarAndPiePngsFromATable()
    {
      var table = new DataTable();
      table.Columns.Add("name", typeof(string));
      table.Columns.Add("value", typeof(double));
      table.Rows.Add("a", 10.0);
      table.Rows.Add("b", 30.0);
      // The deleted row checks that LoadData skips it: the sum stays 10 + 30 = 40.
      table.Rows.Add("c", 0.0).Delete();
      foreach (ChartStyle style in new[] { ChartStyle.Bars, ChartStyle.Pie })
      {
        var chart = new Chart { Title = "Test", Style = style, Width = 400 };
        chart.LoadData(table, "name", "value");
        Assert.Equal(40, chart.ValueSum);
        chart.Build();
        string file = Path.GetTempFileName();
        chart.Save(file);
        using (var png = new Bitmap(file))
        {
          // Bar charts come out 360 pixels wide although Width is 400; pie charts keep 400.
          Assert.Equal(style == ChartStyle.Bars ? 360 : 400, png.Width);
          Assert.Equal(200, png.Height);
        }
        File.Delete(file);
      }
    }
  }
}
