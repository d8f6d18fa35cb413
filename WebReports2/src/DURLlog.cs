/*
 * Holds the rows for the URL traffic report. Refresh selects from the URL table over a separately
 * supplied traffic connection, keeps rows whose url_date falls in the report period, sorts them by
 * that date, and exposes them through dtURLlog.
 */
namespace WebReports2
{
  using System.Data.Common;
  using System.Text;
  using System.Data;

  public class DURLlog : DReport
  {
    private DataTable _dtURLlog;

    /// <summary>
    /// Must be set before Refresh; a null value makes Refresh skip the query entirely.
    /// </summary>
    public DbConnection ConnectionTraffic { get; set; }

    public DataTable dtURLlog
    {
      get { return _dtURLlog; }
    }

    protected override string GetReportName()
    {
      return string.Format("{0} ({1})", GRT("traffic", "url_log"), Period.SpanUIFull);
    }

    /// <summary>
    /// With no traffic connection, the table is null rather than empty.
    /// </summary>
    public override void Refresh()
    {
      base.Refresh();
      if (ConnectionTraffic != null) { 
        StringBuilder StrSQL = new StringBuilder(CAux.SMALL_STRING_BUFFER);    
        StrSQL.AppendLine("select * from URL");
        StrSQL.AppendLine("where");
        StrSQL.AppendLine(WhereDateBetween("url_date"));
        StrSQL.AppendLine("order by url_date");
        _dtURLlog = LoadData(StrSQL.ToString(), ConnectionTraffic);
      } else _dtURLlog = null;
    }
  }
}
