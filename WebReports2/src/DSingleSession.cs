/*
 * Report for one visit. SingleDataRecordQuery selects the visit whose recno is RECNO, together
 * with the name of its service plan. The title reads DataRecord["name"] from that record. Refresh
 * runs the base refresh, then builds a DGroupJob through FillProperties, limits it to jobs of this
 * visit and keeps the job table it loads.
 */
using System.Data;
using System.Data.Common;
using System.Text;

namespace WebReports2
{
  public class DSingleSession : DSingle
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
      return "session.gif";
    }

    protected override string GetReportName()
    {
      return string.Format("{0}: {1} ({2})", GRT("visit", "caption"), DataRecord["name"], Period.SpanUIFull);
    }

    protected override string SingleDataRecordQuery()
    {
      StringBuilder S = new StringBuilder(CAux.SMALL_STRING_BUFFER);

      S.AppendLine("select v.*, sp.name as pricing_name");
      S.AppendLine("from visit v, service_plan sp");
      // RECNO is written straight into the SQL, so it must be a plain number.
      S.AppendFormat("where (v.r_service_plan = sp.recno) and (v.recno = {0})", RECNO);
      S.AppendLine();

      return S.ToString();
    }

    public override void Refresh()
    {
      base.Refresh();

      DGroupJob GroupJob = (DGroupJob)FillProperties(new DGroupJob());
      // WhereFilter must be set before GroupJob.Refresh, because Refresh reads it while building
      // the query. The column name is left unqualified and resolves to the job alias in
      // DGroupJob's query.
      GroupJob.WhereFilter = string.Format("r_visit = {0}", RECNO);
      GroupJob.Refresh();
      _dtJobs = GroupJob.dtJobs;
    }
  }
}
