/*
 * Report for one station. SingleDataRecordQuery selects the station row whose recno is RECNO, and
 * the title shows its name. Refresh loads, through a DGroupJob, only the jobs run on that station
 * in the period.
 */
using System.Data;
using System.Data.Common;

namespace WebReports2
{
	public class DSingleTerminal: DSingle
  {
    private DataTable _dtJobs;

    //
    // Публичные свойства
    //

    public DataTable dtJobs
    {
      get { return _dtJobs; }
    }

    //
    // Защищенные методы
    //

    protected override string GetReportIcon()
    {
      return "terminal.gif";
    }

    protected override string GetReportName()
    {
      return string.Format("{0}: {1} ({2})", GRT("station", "caption"), DataRecord["name"], Period.SpanUIFull);
    }

    protected override string SingleDataRecordQuery()
    {
      System.Text.StringBuilder SQLExpression = new System.Text.StringBuilder(CAux.SMALL_STRING_BUFFER);

      SQLExpression.AppendFormat("select * from station where recno = {0}", RECNO);
      SQLExpression.AppendLine();

      return SQLExpression.ToString();
    }

    public override void Refresh()
    {
      base.Refresh();

      DGroupJob GroupJob = (DGroupJob)FillProperties(new DGroupJob());
      // The filter must be in place before GroupJob.Refresh builds its query. r_station is a job
      // column in that query.
      GroupJob.WhereFilter = string.Format("r_station = {0}", RECNO);
      GroupJob.Refresh();
      _dtJobs = GroupJob.dtJobs;
    }
	}
}
