/*
 * Builds the register log. Refresh joins each job to its station, its visit, the visit's client
 * and its service. It keeps services whose r_scale is 5 and visits dated inside the period, plus
 * any WhereFilter, ordered by client fname. After loading, it fills in blank first names and adds
 * a computed out time for each row.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;

namespace WebReports2
{
  public class DRegisterLog : DGroup
  {
    private DataTable _dtRegisterLog;

    //
    // Публичные свойства
    //

    public DataTable dtRegisterLog
    {
      get { return _dtRegisterLog; }
    }

    //
    // Защищенные методы
    //

    protected override string GetReportName()
    {
      return string.Format("{0} ({1})", "Register log", Period.SpanUIFull);
    }

    //
    // Публичные методы
    //

    public override void Refresh()
    {
      base.Refresh();

      StringBuilder SQLExpression = new StringBuilder(CAux.SMALL_STRING_BUFFER);

      // Each column is aliased with its table prefix, so same-named fields from different tables
      // do not clash in the DataTable.
      SQLExpression.AppendLine("select j.real_start_time as job_real_start_time, j.amount as job_amount, c.fname as client_fname, c.address as client_address, c.gender as client_gender, c.phone as client_phone, c.document as client_document, c.nick as client_nick, v.visit_date as visit_visit_date, s.name as station_name");
      SQLExpression.AppendLine("from job j, station s, visit v, client c, service srv");
      SQLExpression.AppendLine("where j.r_visit = v.recno and v.r_client = c.recno and j.r_station = s.recno");
      SQLExpression.AppendLine("and j.r_service = srv.recno and srv.r_scale = 5");
      SQLExpression.AppendFormat("and (v.visit_date >= #{0}# and v.visit_date < #{1}# + 1)", Period.DateFromSQL, Period.DateIntoSQL);
      SQLExpression.AppendLine();

      if (WhereFilter != null)
      {
        SQLExpression.AppendFormat("and ({0})", WhereFilter);
        SQLExpression.AppendLine();
      }

      SQLExpression.AppendLine("order by c.fname");

      _dtRegisterLog = LoadData(SQLExpression.ToString());

      DataColumn OutTime = new DataColumn("log_out_time", System.Type.GetType("System.DateTime"));
      _dtRegisterLog.Columns.Add(OutTime);
      // The SQL has already sorted the rows by fname. A row whose empty fname is replaced by the
      // nick stays where nulls sorted, not in alphabetical position.
      foreach (DataRow row in _dtRegisterLog.Rows)
      {
        if (row["client_fname"].Equals(DBNull.Value))
          row["client_fname"] = row["client_nick"];
        // The out time is the start time plus job_amount minutes. For example, a 10:00 start with
        // amount 90 gives 11:30. The unboxing cast requires the column to come back as a float
        // (Single).
        row["log_out_time"] = ((DateTime)row["job_real_start_time"]).AddMinutes((float)row["job_amount"]);
      }
    }
  }
}
