/*
 * Computes how busy the stations are over the report period, as minutes of service work against
 * minutes of station availability. Results go into two tables. The hourly table has one row per
 * hour of the day, summed over every day in the period. The second table has one row per sub-span
 * of the period, each with a drill-down link. Plan minutes come from each station's active range
 * (bdate to mdate), and job minutes come from the visit rows of a DPayloadDetail built with the
 * same properties. Refresh recreates both tables, then CustomizeTotals adds the columns before
 * CalculateTotals adds rows, so the two must run in that order.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Web;

namespace WebReports2
{
  public enum ChartStyle { Bars, Pie };

  public class DPayload : DReport
  {
    /// <summary>
    /// Number of hours per day that count toward the plan in the sub-span table. With the default
    /// of 24, a station active for a full 7-day span adds 60*24*7 = 10080 plan minutes. The hourly
    /// table does not use this value.
    /// </summary>
    public int WorkHoursPerDay = 24;

    protected DataTable _dtPayloadsByHours;
    /// <summary>
    /// Has 24 rows, indexed by hour of day, once Refresh has run; it is null before that.
    /// </summary>
    public DataTable dtPayloadsByHours
    {
      get { return _dtPayloadsByHours; }
    }

    protected DataTable _dtPayloads;
    /// <summary>
    /// Has one row per sub-span, in the order of the sub-span list, after Refresh.
    /// </summary>
    public DataTable dtPayloads
    {
      get { return _dtPayloads; }
    }

    public int TerminalCount;
    public int MinutesByHour;
    public int MinutesBySubSpan;

    public DPayload()
    {
    }

    protected override string GetReportIcon()
    {
      return "total.gif";
    }

    protected override string GetReportName()
    {
      return String.Format("{0} ({1})", GRT("reports","payload"), Period.SpanUIFull);
    }

    /// <summary>
    /// Fresh tables are created on each call, so calling Refresh again rebuilds the totals instead
    /// of adding to the old ones.
    /// </summary>
    public override void Refresh()
    {
      base.Refresh();
      _dtPayloadsByHours = new DataTable();
      _dtPayloads = new DataTable();
      CustomizeTotals();
      CalculateTotals();
    }

    /// <summary>
    /// Every numeric column defaults to 0, so a new row can be added to at once, as in
    /// (int)row[...] + n, without a null check.
    /// </summary>
    protected void CustomizeTotals()
    {
      DataColumn col;

      col = new DataColumn("hour_of_day", Type.GetType("System.Int32"));
      col.DefaultValue = 0;
      _dtPayloadsByHours.Columns.Add(col);

      col = new DataColumn("minutes_of_job", Type.GetType("System.Int32"));
      col.DefaultValue = 0;
      _dtPayloadsByHours.Columns.Add(col);

      col = new DataColumn("minutes_of_plan", Type.GetType("System.Int32"));
      col.DefaultValue = 0;
      _dtPayloadsByHours.Columns.Add(col);

      col = new DataColumn("payload", Type.GetType("System.Double"));
      col.DefaultValue = 0;
      _dtPayloadsByHours.Columns.Add(col);

      col = new DataColumn("span", Type.GetType("System.String"));
      col.DefaultValue = "";
      _dtPayloads.Columns.Add(col);

      col = new DataColumn("span_name", Type.GetType("System.String"));
      col.DefaultValue = "";
      _dtPayloads.Columns.Add(col);

      col = new DataColumn("span_diagram_name", Type.GetType("System.String"));
      col.DefaultValue = "";
      _dtPayloads.Columns.Add(col);

      col = new DataColumn("span_url", Type.GetType("System.String"));
      col.DefaultValue = "";
      _dtPayloads.Columns.Add(col);

      col = new DataColumn("minutes_of_job", Type.GetType("System.Int32"));
      col.DefaultValue = 0;
      _dtPayloads.Columns.Add(col);

      col = new DataColumn("minutes_of_plan", Type.GetType("System.Int32"));
      col.DefaultValue = 0;
      _dtPayloads.Columns.Add(col);

      col = new DataColumn("payload", Type.GetType("System.Double"));
      col.DefaultValue = 0;
      _dtPayloads.Columns.Add(col);
    }

    protected void CalculateTotals()
    {
      ArrayList subSpanList;

      // For an all-time period the rows are business years; otherwise they are the period's own
      // sub-spans. Each entry is later turned into a DateSpan through its string form.
      if (Period.SpanKeyword == "alltime")
        subSpanList = BusinessYearList();
      else
        subSpanList = Period.SubSpans();

      int i;
      DataRow newRow;
      // Row i holds hour i, so the code below can address the bucket for an hour directly as
      // Rows[hour].
      for (i = 0; i < 24; i++)
      {
        newRow = _dtPayloadsByHours.NewRow();
        newRow["hour_of_day"] = i;
        _dtPayloadsByHours.Rows.Add(newRow);
      }

      StringBuilder query = new StringBuilder();
      query.Length = 0;
      query.AppendLine("select bdate, mdate from station");
      // Selects stations whose active range overlaps the period: not yet ended, or ended on or
      // after the start, and begun before the day after DateInto. The "+ 1" makes DateInto an
      // inclusive last day.
      query.AppendFormat("where ((mdate is null or mdate >= #{0}#) and bdate < #{1}# + 1)", Period.DateFromSQL, Period.DateIntoSQL);
      query.AppendLine();
      DataTable dtStations = LoadData(query.ToString());

      DateTime d1, d2;
      object tp;
      long intrvl;
      int firstStep, hour;
      foreach (DataRow dr in dtStations.Rows)
      {
        d1 = (DateTime)dr["bdate"];
        // A station that started before the period is counted only from the period start.
        if (DateTime.Compare(d1, Period.DateFrom) < 0) d1 = Period.DateFrom;

        tp = dr["mdate"];
        if (!tp.Equals(DBNull.Value))
          d2 = Convert.ToDateTime(tp);
        else
          d2 = Period.SpanKeyword == "alltime" ? DateTime.Today : Period.DateInto.AddDays(1);

        // Ends past the period's last day are cut back to midnight after it.
        if (DateTime.Compare(d2.Date, Period.DateInto) > 0) d2 = Period.DateInto.AddDays(1);
        intrvl = (long)(d2 - d1).TotalMinutes;
        // firstStep is the part of the starting hour that is left. Example: a start at 10:45 with
        // 135 minutes gives firstStep 15, so hour 10 gets 15, then hours 11 and 12 get 60 each. A
        // 10-minute interval from 10:45 fits in hour 10 alone and skips the loop.
        firstStep = 60 - d1.Minute;
        hour = d1.Hour;
        if (intrvl > firstStep)
        {
          _dtPayloadsByHours.Rows[hour]["minutes_of_plan"] =
            (int)_dtPayloadsByHours.Rows[hour]["minutes_of_plan"] + firstStep;
          intrvl -= firstStep;
        }
        else
        {
          _dtPayloadsByHours.Rows[hour]["minutes_of_plan"] =
            (int)_dtPayloadsByHours.Rows[hour]["minutes_of_plan"] + intrvl;
          continue;
        }
        // Moves to the next hour, wrapping from 23 to 0, because buckets are hours of the day and
        // not points in time.
        hour = (hour >= 24 - 1) ? hour = 0 : ++hour;
        while (intrvl > 0)
        {
          if (intrvl >= 60 )
          {
            _dtPayloadsByHours.Rows[hour]["minutes_of_plan"] =
              (int)_dtPayloadsByHours.Rows[hour]["minutes_of_plan"] + 60;
            intrvl -= 60;
          }
          else
          {
            _dtPayloadsByHours.Rows[hour]["minutes_of_plan"] =
              (int)_dtPayloadsByHours.Rows[hour]["minutes_of_plan"] + intrvl;
            intrvl = 0;
          }
          hour = (hour >= 24 - 1) ? hour = 0 : ++hour;
        }
      }

      // Visit rows come from DPayloadDetail, set up through FillProperties; each row gives a start
      // time and a float duration, which is cut to whole minutes.
      DPayloadDetail dPayloadDetail = (DPayloadDetail)FillProperties(new DPayloadDetail());
      dPayloadDetail.Refresh();
      DataRow row;
      foreach (DataRow dr in dPayloadDetail.dtPayloadDetail.Rows)
      {
        d1 = (DateTime)dr["date_of_start_visit"];
        int serviceVisitDuration = (int)(float)dr["minutes_of_visit"];
        // A visit that began before the period keeps only its part inside it. Example: a visit
        // that began 30 minutes before DateFrom and lasted 50 minutes keeps 20 minutes from
        // DateFrom. A visit that ends before DateFrom is skipped.
        if (DateTime.Compare(d1, Period.DateFrom) < 0)
        {
          serviceVisitDuration -= (int)(Period.DateFrom - d1).TotalMinutes;
          if (serviceVisitDuration <= 0) continue;
          d1 = Period.DateFrom;
        }
        // d2 follows the calendar day of the current hour bucket. Each time the hour wraps to 0,
        // d2 moves on one day, and once it passes DateInto the rest of the visit is dropped.
        d2 = d1.Date;
        hour = d1.Hour;
        firstStep = 60 - d1.Minute;
        if (serviceVisitDuration > firstStep)
        {
          _dtPayloadsByHours.Rows[hour]["minutes_of_job"] =
            (int)_dtPayloadsByHours.Rows[hour]["minutes_of_job"] + firstStep;
          serviceVisitDuration -= firstStep;
        }
        else
        {
          _dtPayloadsByHours.Rows[hour]["minutes_of_job"] =
            (int)_dtPayloadsByHours.Rows[hour]["minutes_of_job"] + serviceVisitDuration;
          continue;
        }
        hour = (hour >= 24 - 1) ? hour = 0 : ++hour;
        if (hour == 0)
        {
          if (DateTime.Compare(d2 = d2.AddDays(1), Period.DateInto) > 0)
            continue;
        }

        while (serviceVisitDuration > 0)
        {
          if (serviceVisitDuration >= 60)
          {
            _dtPayloadsByHours.Rows[hour]["minutes_of_job"] =
              (int)_dtPayloadsByHours.Rows[hour]["minutes_of_job"] + 60;
            serviceVisitDuration -= 60;
          }
          else
          {
            _dtPayloadsByHours.Rows[hour]["minutes_of_job"] =
              (int)_dtPayloadsByHours.Rows[hour]["minutes_of_job"] + serviceVisitDuration;
            serviceVisitDuration = 0;
          }
          hour = (hour >= 24 - 1) ? hour = 0 : ++hour;
          if (hour == 0)
          {
            if (DateTime.Compare(d2 = d2.AddDays(1), Period.DateInto) > 0)
              serviceVisitDuration = 0;
          }
        }
      }

      // Payload is job minutes as a percent of plan minutes, and 0 when there is no plan; 30 job
      // minutes against 120 plan minutes gives 25.
      foreach (DataRow dr in _dtPayloadsByHours.Rows)
      {
        tp = (int)dr["minutes_of_plan"];
        if ((int)tp == 0)
          dr["payload"] = 0;
        else
          dr["payload"] = (double)(int)dr["minutes_of_job"] / (int)tp * 100;
      }

      DateSpan span;
      for (int i2 = 0; i2 < subSpanList.Count; i2++)
      {
        span = new DateSpan(subSpanList[i2].ToString());
        span.Page = Page;
        span.CultInfo = CultInfo;
        row = _dtPayloads.NewRow();
        row["span"] = subSpanList[i2].ToString();
        row["span_name"] = span.SpanUIShort;
        row["span_diagram_name"] = span.SpanUIShortShort;
        // A one-day span links to the day details page, and a longer span links to another payload
        // page for that span.
        row["span_url"] = String.Format("{0}?span={1}", span.DateFrom.AddDays(1) > span.DateInto ? "PTotalsDetails.aspx" : "PPayload.aspx", subSpanList[i2]);
        foreach (DataRow dr in dtStations.Rows)
        {
          d1 = (DateTime)dr["bdate"];
          tp = dr["mdate"];
          // Uses the same open-end rule as above, but the end is not clipped, because the overlap
          // cases below measure against the span itself.
          d2 = tp.Equals(DBNull.Value) ? 
            Period.SpanKeyword == "alltime" ? 
            DateTime.Today : 
            Period.DateInto.AddDays(1) : 
            Convert.ToDateTime(tp);
          // Counts only stations that overlap the half-open range [span.DateFrom, span.DateInto +
          // 1 day).
          if (DateTime.Compare(d2, span.DateFrom) > 0 &&
            DateTime.Compare(d1, span.DateInto.AddDays(1)) < 0)
          {
            // The four cases are: the station covers the whole span, starts before it, ends inside
            // it, or lies fully inside it. TimeSpan.Days counts only whole days, so an overlap of
            // 3.5 days adds 3 * 60 * WorkHoursPerDay minutes.
            if (DateTime.Compare(d1, span.DateFrom) <= 0 &&
              DateTime.Compare(d2, span.DateInto.AddDays(1)) >= 0)
              row["minutes_of_plan"] = (int)row["minutes_of_plan"] + 
                60 * WorkHoursPerDay * span.Days;
            else if (DateTime.Compare(d1, span.DateFrom) <= 0 &&
              DateTime.Compare(d2, span.DateInto.AddDays(1)) < 0)
              row["minutes_of_plan"] = (int)row["minutes_of_plan"] + 
                60 * WorkHoursPerDay * (d2 - span.DateFrom).Days;
            else if (DateTime.Compare(d1, span.DateFrom) > 0 &&
              DateTime.Compare(d2, span.DateInto.AddDays(1)) >= 0)
              row["minutes_of_plan"] = (int)row["minutes_of_plan"] +
                60 * WorkHoursPerDay * (span.DateInto.AddDays(1) - d1).Days;
            else
              row["minutes_of_plan"] = (int)row["minutes_of_plan"] + 
                60 * WorkHoursPerDay * (d2 - d1).Days;
          }
        }
        // A visit's end is its start plus its whole minutes. The same four overlap cases add only
        // the minutes that fall inside the span.
        foreach (DataRow dr in dPayloadDetail.dtPayloadDetail.Rows)
        {
          d1 = (DateTime)dr["date_of_start_visit"];
          int minutes = (int)(float)dr["minutes_of_visit"];
          d2 = d1.AddMinutes(minutes);
          if (DateTime.Compare(d2, span.DateFrom) > 0 &&
            DateTime.Compare(d1, span.DateInto.AddDays(1)) < 0)
          {
            if (DateTime.Compare(d1, span.DateFrom) <= 0 &&
              DateTime.Compare(d2, span.DateInto.AddDays(1)) >= 0)
              row["minutes_of_job"] = (int)row["minutes_of_job"] + 
                (span.DateInto.AddDays(1) - span.DateFrom).TotalMinutes;
            else if (DateTime.Compare(d1, span.DateFrom) <= 0 &&
              DateTime.Compare(d2, span.DateInto.AddDays(1)) < 0)
              row["minutes_of_job"] = (int)row["minutes_of_job"] + 
                (d2 - span.DateFrom).TotalMinutes;
            else if (DateTime.Compare(d1, span.DateFrom) > 0 &&
              DateTime.Compare(d2, span.DateInto.AddDays(1)) >= 0)
              row["minutes_of_job"] = (int)row["minutes_of_job"] +
                (span.DateInto.AddDays(1) - d1).TotalMinutes;
            else
              row["minutes_of_job"] = (int)row["minutes_of_job"] + minutes;
          }
        }
        // Same percentage rule as for the hourly rows, applied to this span's totals.
        tp = (int)row["minutes_of_plan"];
        if ((int)tp == 0)
          row["payload"] = 0;
        else
          row["payload"] = (double)(int)row["minutes_of_job"] / (int)tp * 100;
        // The row is added only after its plan, job and payload values are final.
        _dtPayloads.Rows.Add(row);
      }
    }
  }
}
