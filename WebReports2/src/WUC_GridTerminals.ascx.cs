/*
 * Terminals grid control: in the normal view CAux adds links, and with pageview=solid column 3 is
 * hidden and column 4 shown. Headers are localized on each load, and Refresh writes minute and
 * amount totals to the footers of columns 6 and 7 before binding.
 */
namespace WebReports2
{
  using System;
  using System.Web.UI.WebControls;
  using System.Data;

  public partial class WUC_GridTerminals : UserControlUI
  {
    protected System.Web.UI.WebControls.DataGrid dgTerminals;

    public DataGrid dgGridTerminals
    {
      get { return dgTerminals; }
      set { }
    }         

    protected void Page_Load(object sender, EventArgs e)
    {
      string PageView = Request["pageview"];
      if ((PageView == null)||(PageView != "solid")) {
        CAux.DoHyperLinkDataGrid(dgTerminals);
      } else {
        dgTerminals.Columns[3].Visible = false;
        dgTerminals.Columns[4].Visible = true;
      }
      dgTerminals.Columns[1].HeaderText = GRT("global", "date");
      dgTerminals.Columns[2].HeaderText = GRT("REPclient", "deleted");
      dgTerminals.Columns[3].HeaderText = GRT("global", "name");
      dgTerminals.Columns[6].HeaderText = GRT("global", "minutes");
      dgTerminals.Columns[7].HeaderText = GRT("visit", "amount");
    }

    public void Refresh(DataTable Tbl)
    {
      // A fractional minutes total rounds half to even in Convert.ToInt32, e.g. 12.5 becomes 12.
      dgTerminals.Columns[6].FooterText = Convert.ToInt32(CAux.CalcTotals(Tbl, "webrep_minutes")).ToString();
      dgTerminals.Columns[7].FooterText = CAux.CalcTotals(Tbl, "webrep_amount").ToString("c");
      dgTerminals.DataSource = Tbl;
      dgTerminals.DataBind();
    }

  }
}
