/*
 * Builds the report for a single service: it loads the service record by RECNO and then its jobs.
 * The jobs come from a DGroupJob that shares this report's properties and is filtered to r_service
 * = RECNO.
 */
using System;
using System.Data;
using System.Text;
using System.Web;

namespace WebReports2
{
  public class DSingleService : DSingle
  {
    private DataTable _dtJobs;
    public DataTable dtJobs
    {
      get { return _dtJobs; }
    }

    protected override string GetReportIcon()
    {
      return "service.gif";
    }

    protected override string GetReportName()
    {
      // The title uses the loaded record's name, so it needs DataRecord, which is filled from
      // SingleDataRecordQuery.
      return string.Format("{0}: {1} ({2})", GRT("servicelist", "service"),
        DataRecord["name"], Period.SpanUIFull);
    }

    protected override string SingleDataRecordQuery()
    {
      StringBuilder query = new StringBuilder(CAux.SMALL_STRING_BUFFER);
      query.AppendFormat("select * from service where recno = {0}", RECNO);
      query.AppendLine();
      return query.ToString();
    }

    public override void Refresh()
    {
      base.Refresh();

      DGroupJob dJob = (DGroupJob)FillProperties(new DGroupJob());
      dJob.WhereFilter = String.Format("r_service = {0}", RECNO);
      dJob.Refresh();
      // After Refresh, dtJobs refers to the job group's table itself.
      _dtJobs = dJob.dtJobs;
    }
  }
}
