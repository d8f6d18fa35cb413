/*
 * Loads the shifts report: after the base refresh it queries shifts with their cash desk and start
 * and stop operators, limited to the selected period and an optional WhereFilter, ordered by
 * record number, and exposes the rows through dtShifts.
 */
namespace WebReports2
{
  using System.Data.Odbc;
  using System.Data;
  using System.Text;

  public class DGroupShift : DGroup
  {
    private DataTable _dtShifts;

    public DataTable dtShifts
    {
      get { return _dtShifts; }
    }

    protected override string GetReportName()
    {
      return string.Format("{0} ({1})", GRT("shift", "shifts"), Period.SpanUIFull);
    }

    public override void Refresh() 
    {                   
      base.Refresh();
      //==daset query
      StringBuilder StrSQL = new StringBuilder(CAux.NORMAL_STRING_BUFFER);
      StrSQL.AppendLine("select s.*, cd.name as cash_desk_name, o1.nick as oper1_name, o2.nick as oper2_name");
      StrSQL.AppendLine("from shift s, cash_desk cd, client o1, client o2");
      StrSQL.AppendLine("where cd.recno = s.r_cash_desk and o1.recno = s.r_start_operator and o2.recno = s.r_stop_operator");
      // "+ 1" adds a day so the whole last date counts: from the 1st to the 7th keeps shifts
      // started before the 8th that are still open or that began on or after the 1st and ended
      // before the 8th.
      StrSQL.AppendFormat("and ((s.start_date < #{1}# + 1) and ((s.stop_date is null) or (s.start_date >= #{0}# and s.stop_date < #{1}# + 1)))", Period.DateFromSQL, Period.DateIntoSQL);
      StrSQL.AppendLine();
      if (WhereFilter != null) {
        // WhereFilter is inserted as SQL text inside parentheses.
        StrSQL.AppendFormat("and ({0})", WhereFilter);
        StrSQL.AppendLine();
      }
      StrSQL.AppendLine("order by s.recno");
      //'=======exec query
      _dtShifts = LoadData(StrSQL.ToString());
    }
  }
}
