/*
 * Computes money totals for the period and loads the detail tables shown with them. Real-cash
 * top-ups, promotional credits and postpaid visit payments are each read with one scalar sum
 * query. The total is top-ups plus postpaid, so promotions are left out. Session, top-up and
 * service lists are then loaded through group reports set up with FillProperties.
 */
using System;
using System.Data;
using System.Web.UI;

namespace WebReports2
{
  public class DTotalsDetails : DReport
  {
    public double _topup;
    public double _postpaid;
    public double _total;
    public double _promotion;
    private DataTable _dtSessions;
    public DataTable dtSessions
    {
      get { return _dtSessions; }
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
      return "today.gif";
    }

    protected override string GetReportName()
    {
      return String.Format("{0} ({1})", GRT("reports", "details"), Period.SpanUIFull);
    }

    public override void Refresh()
    {
      base.Refresh();

      object dbres = LoadScalar(String.Format(
        "select sum(delta)" +
        " from balance_change" +
        " where (reg_date >= #{0}# and reg_date < #{1}# + 1) and (real_cash = 'Y')",
        Period.DateFromSQL, Period.DateIntoSQL));
      // A sum over no matching rows returns DBNull, which is read as 0 here and for the two sums
      // below.
      _topup = dbres.Equals(DBNull.Value) ? 0 : Convert.ToDouble(dbres);

      dbres = LoadScalar(String.Format(
        "select sum(delta)" +
        " from balance_change" +
        " where (reg_date >= #{0}# and reg_date < #{1}# + 1) and (real_cash = 'N')",
        Period.DateFromSQL, Period.DateIntoSQL));
      // Credits marked as not real cash are kept apart as the promotion figure.
      _promotion = dbres.Equals(DBNull.Value) ? 0 : Convert.ToDouble(dbres);

      dbres = LoadScalar(String.Format(
        "select sum(payed_money)" +
        " from visit" +
        " where (visit_date >= #{0}# and visit_date < #{1}# + 1)",
        Period.DateFromSQL, Period.DateIntoSQL));
      _postpaid = dbres.Equals(DBNull.Value) ? 0 : Convert.ToDouble(dbres);

      // Promotion credits are reported but not added to the total.
      _total = _topup + _postpaid;

      DGroupSession dSession = (DGroupSession)FillProperties(new DGroupSession());
      dSession.Refresh();
      _dtSessions = dSession.dtSessions;
      DGroupTopup dTopup = (DGroupTopup)FillProperties(new DGroupTopup());
      dTopup.Refresh();
      _dtTopups = dTopup.dtTopups;
      DGroupService dService = (DGroupService)FillProperties(new DGroupService());
      dService.Refresh();
      _dtServices = dService.dtServices;
    }
  }
}
