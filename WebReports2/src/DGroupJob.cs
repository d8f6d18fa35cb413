/*
 * Loads the jobs for a period. Refresh joins each job to its visit and service, and keeps jobs
 * whose real_start_time lies in the period and that match the optional WhereFilter. DSingleSession
 * and DSingleTerminal reuse this class by setting WhereFilter before calling Refresh.
 */
using System.Data;
using System.Data.Common;
using System.Text;

namespace WebReports2
{
  public class DGroupJob : DGroup
  {
    DataTable _dtJobs;

    //
    // Публичные свойства
    //

    public DataTable dtJobs
    {
      get { return _dtJobs; }
    }

    //
    // Публичные методы
    //

    public override void Refresh()
    {
      base.Refresh();

      StringBuilder SQLExpression = new StringBuilder(CAux.SMALL_STRING_BUFFER);
      // cost2 applies discount as a percentage. For example, cost 200 with discount 15 gives 200 -
      // 200 * 15/100 = 170.
      SQLExpression.AppendLine("select j.*, j.cost - j.cost * (j.discount / 100) as cost2, v.name as session_name, s.name as service_name");
      SQLExpression.AppendLine("from job j, visit v, service s");
      SQLExpression.AppendLine("where (j.r_visit = v.recno) and (j.r_service = s.recno)");
      // Adding 1 to the end date makes the last day of the period count in full.
      SQLExpression.AppendFormat("and (j.real_start_time >= #{0}# and j.real_start_time < #{1}# + 1)", Period.DateFromSQL, Period.DateIntoSQL);
      SQLExpression.AppendLine();

      // A null WhereFilter adds no extra condition.
      if (WhereFilter != null)
      {
        SQLExpression.AppendFormat("and ({0})", WhereFilter);
        SQLExpression.AppendLine();
      }

      _dtJobs = LoadData(SQLExpression.ToString());
    }
  }
}
