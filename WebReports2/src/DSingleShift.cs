/*
 * Builds the report for one shift and the data linked to it. It loads the shift row with its cash
 * desk and operator names, then the payments, top-ups and services, each through a group report
 * set up with FillProperties and filtered to this shift. DGroupPaid, defined here too, reads
 * payment rows in the period with an optional extra condition.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Web;

namespace WebReports2
{
  public class DSingleShift : DSingle
  {
    private DataTable _dtPaids;
    public DataTable dtPaids
    {
      get { return _dtPaids; }
    }
    private DataTable _dtTopups;
    public DataTable dtTopups
    {
      get { return _dtTopups; }
    }
    private DataTable _dtServices;
    public DataTable dtServices
    {
      get { return _dtServices; }
    }

    protected override string GetReportIcon()
    {
      return "null.gif";
    }

    protected override string GetReportName()
    {
      // The title is the shift number, then the start operator and the start date; each of these
      // is added only when it is not empty, so no empty comma parts appear.
      StringBuilder retVal = new StringBuilder(DataRecord["recno"].ToString());
      if (DataRecord["oper1_name"].ToString() != "")
        retVal.Append(", " + DataRecord["oper1_name"]);
      if (DataRecord["start_date"].ToString() != "")
        retVal.Append(", " + DataRecord["start_date"]);
      return String.Format("{0}: {1} ({2})", GRT("shift", "shift"), retVal.ToString(), Period.SpanUIFull);
    }

    /// <summary>
    /// The stop operator is an outer join, so a shift still open is found too.
    /// </summary>
    protected override string SingleDataRecordQuery()
    {
      StringBuilder query = new StringBuilder(CAux.SMALL_STRING_BUFFER);
      query.AppendLine("select s.*, cd.name as cash_desk_name, o1.nick as oper1_name, o2.nick as oper2_name");
      query.AppendLine("from ((shift s inner join cash_desk cd on cd.recno = s.r_cash_desk) inner join client o1 on o1.recno = s.r_start_operator)");
      query.AppendLine("left join client o2 on o2.recno = s.r_stop_operator");
      query.AppendFormat("where (s.recno = {0})", RECNO);
      query.AppendLine();
      return query.ToString();
    }

    public override void Refresh()
    {
      base.Refresh();

      DGroupPaid dPaid = (DGroupPaid)FillProperties(new DGroupPaid());
      dPaid.WhereFilter = String.Format("r_shift = {0}", RECNO);
      dPaid.Refresh();
      _dtPaids = dPaid.dtPaids;

      DGroupTopup dTopup = (DGroupTopup)FillProperties(new DGroupTopup());
      dTopup.WhereFilter = String.Format("r_shift = {0}", RECNO);
      dTopup.Refresh();
      _dtTopups = dTopup.dtTopups;

      DGroupService dService = (DGroupService)FillProperties(new DGroupService());
      // The services are only those with a job on a visit made during this shift. The shift key is
      // also passed to the service group through Recnos under "shift".
      dService.WhereFilter = String.Format("s.recno in (select job.r_service from visit, job where {0} = visit.r_shift and job.r_visit = visit.recno)", RECNO);
      dService.Recnos.Add("shift", RECNO);
      dService.Refresh();
      _dtServices = dService.dtServices;
    }

    public DSingleShift()
    {
    }
  }

  /// <summary>
  /// Loads payment rows whose bdate falls within the period, inclusive of the last day through the
  /// "+ 1", sorted by recno.
  /// </summary>
  public class DGroupPaid : DGroup
  {
    private DataTable _dtPaids;

    public DataTable dtPaids
    {
      get { return _dtPaids; }
    }

    public override void Refresh()
    {
      base.Refresh();

      StringBuilder query = new StringBuilder(CAux.SMALL_STRING_BUFFER);
      query.AppendLine("select * from paid");
      query.AppendFormat("where (bdate >= #{0}# and bdate < #{1}# + 1)", Period.DateFromSQL, Period.DateIntoSQL);
      query.AppendLine();
      // A null WhereFilter adds no condition. Otherwise the filter text is joined with "and" in
      // parentheses, so an "or" inside it cannot widen the date limit.
      if (WhereFilter != null)
      {
        query.AppendFormat("and ({0})", WhereFilter);
        query.AppendLine();
      }
      query.AppendLine("order by recno");
      _dtPaids = LoadData(query.ToString());
    }
  }
}
