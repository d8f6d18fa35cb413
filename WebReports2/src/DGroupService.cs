/*
 * Builds the per-service report. Refresh loads services with their scale unit name and adds two
 * numeric columns. For each service it runs a scalar sum of job amount in the period, optionally
 * limited to one shift, and stores it in webrep_units. Services with units then get a second sum,
 * of discounted cost, in webrep_amount. Services with zero units are marked deleted.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Web.UI;

namespace WebReports2
{
  public class DGroupService : DGroup
  {
    private DataTable _dtServices;

    //
    // Публичные свойства
    //

    public DataTable dtServices
    {
      get { return _dtServices; }
    }

    //
    // Защищенные
    //

    protected override string GetReportIcon()
    {
      return "service.gif";
    }

    protected override string GetReportName()
    {
      return string.Format("{0} ({1})", GRT("client", "service"), Period.SpanUIFull);
    }

    //
    // Публичные методы
    //

    public override void Refresh()
    {
      base.Refresh();

      StringBuilder SQLExpression = new StringBuilder(CAux.SMALL_STRING_BUFFER);
      SQLExpression.AppendLine("select s.*, su.unit_name");
      SQLExpression.AppendLine("from service s, scale_unit su");
      SQLExpression.AppendLine("where (s.r_scale_unit = su.recno)");
      // {1} is the period end and {0} the start. A service is kept if its bdate is before the end
      // of the last day, and its mdate is either null or inside the period.
      SQLExpression.AppendFormat("and ((s.bdate < #{1}# + 1) and ((s.mdate is null) or (s.mdate >= #{0}# and s.mdate < #{1}# + 1)))", Period.DateFromSQL, Period.DateIntoSQL);
      SQLExpression.AppendLine();

      if (WhereFilter != null)
      {
        SQLExpression.AppendFormat("and ({0})", WhereFilter);
        SQLExpression.AppendLine();
      }

      SQLExpression.AppendLine("order by s.name");

      _dtServices = LoadData(SQLExpression.ToString());

      DataColumn UnitsColumn = new DataColumn("webrep_units", System.Type.GetType("System.Double"));
      _dtServices.Columns.Add(UnitsColumn);

      DataColumn AmountColumn = new DataColumn("webrep_amount", System.Type.GetType("System.Double"));
      _dtServices.Columns.Add(AmountColumn);

      // Query sums units and Query2 sums discounted cost. Both are templates with a {0} slot that
      // is filled with each service's recno.
      string Query, Query2;
      string r_shift = null;
      // When Recnos has a "shift" entry, both templates join visit so that only jobs of that shift
      // are counted.
      if (Recnos.TryGetValue("shift", out r_shift))
      {
        long ShiftRecno;
        // The parse result is ignored. A value that is not a number leaves ShiftRecno at 0.
        long.TryParse(r_shift, out ShiftRecno);
        // The doubled braces survive this first Format as a literal {0}. For example, the template
        // ends in "(job.r_service = {0})", and formatting it with recno 12 gives "(job.r_service =
        // 12)".
        Query = string.Format("select sum(amount) from job, visit where job.r_visit = visit.recno and visit.r_shift = {2} and (job.real_start_time >= #{0}# and job.real_start_time < #{1}# + 1) and (job.r_service = {{0}})", Period.DateFromSQL, Period.DateIntoSQL, ShiftRecno);
        Query2 = string.Format("select sum(cost - cost * (discount / 100)) from job, visit where job.r_visit = visit.recno and visit.r_shift = {2} and (job.real_start_time >= #{0}# and job.real_start_time < #{1}# + 1) and (job.r_service = {{0}})", Period.DateFromSQL, Period.DateIntoSQL, ShiftRecno);
      }
      else
      {
        Query = string.Format("select sum(amount) from job where (real_start_time >= #{0}# and real_start_time < #{1}# + 1) and (r_service = {{0}})", Period.DateFromSQL, Period.DateIntoSQL);
        Query2 = string.Format("select sum(cost - cost * (discount / 100)) from job where (real_start_time >= #{0}# and real_start_time < #{1}# + 1) and (r_service = {{0}})", Period.DateFromSQL, Period.DateIntoSQL);
      }
      foreach (DataRow row in _dtServices.Rows)
      {
        object Result = LoadScalar(string.Format(Query, row["recno"]));
        // A sum over no matching jobs comes back as DBNull, which is stored as 0.
        row["webrep_units"] = (Result.Equals(DBNull.Value)) ? 0 : Convert.ToDouble(Result);

        // Only rows with nonzero units get the cost query.
        if (Convert.ToDouble(row["webrep_units"]) != 0)
        {
          Result = LoadScalar(string.Format(Query2, row["recno"]));
          row["webrep_amount"] = (Result.Equals(DBNull.Value)) ? 0 : Convert.ToDouble(Result);
        }
        else
          row.Delete();
      }
    }
  }
}
