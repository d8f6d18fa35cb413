/*
 * Sessions grid control: in the normal view CAux adds links, and with pageview=solid, as used by
 * the mailing requests, column 3 is hidden and column 4 shown. Headers are localized on each load,
 * and Refresh writes minute, amount and paid totals to the footers before binding.
 */
namespace WebReports2
{
  using System;
  using System.Web.UI.WebControls;
  using System.Data;

  public partial class WUC_GridSessions : UserControlUI
  {
    protected System.Web.UI.WebControls.DataGrid dgSessions;

    public DataGrid dgGridSessions
    {
      get { return dgSessions; }
      set { }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
      string PageView = Request["pageview"];
      if ((PageView == null)||(PageView != "solid")) {
        CAux.DoHyperLinkDataGrid(dgSessions);
      } else {
        dgSessions.Columns[3].Visible = false;
        dgSessions.Columns[4].Visible = true;
      }
      dgSessions.Columns[1].HeaderText = GRT("visit", "state_6");
      dgSessions.Columns[2].HeaderText = GRT("visit", "state_7");
      dgSessions.Columns[3].HeaderText = GRT("global", "name");
      dgSessions.Columns[5].HeaderText = GRT("client", "balance");
      dgSessions.Columns[6].HeaderText = GRT("global", "minutes");
      dgSessions.Columns[7].HeaderText = GRT("visit", "amount");
      dgSessions.Columns[8].HeaderText = GRT("visit", "payed");
      dgSessions.Columns[9].HeaderText = GRT("receipt", "receipt");
    }

    public void Refresh(DataTable Tbl)
    {
      // Convert.ToInt32 turns the minutes total into a whole number; a fractional total rounds
      // half to even, so 12.5 shows as 12 and 13.5 as 14.
      dgSessions.Columns[6].FooterText = Convert.ToInt32(CAux.CalcTotals(Tbl, "webrep_minutes")).ToString();
      dgSessions.Columns[7].FooterText = CAux.CalcTotals(Tbl, "webrep_amount").ToString("c");
      // Amount and paid totals use the current culture's currency format.
      dgSessions.Columns[8].FooterText = CAux.CalcTotals(Tbl, "payed_money").ToString("c");
      dgSessions.DataSource = Tbl;
      dgSessions.DataBind();
    }

  }
}
