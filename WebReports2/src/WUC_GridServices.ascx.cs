/*
 * Services grid control: the normal view gets links through CAux, pageview=solid swaps column 1
 * for column 2, headers are localized, and Refresh binds a table with an amount total.
 */
namespace WebReports2
{
  using System;
  using System.Web.UI.WebControls;
  using System.Data;

  public partial class WUC_GridServices : UserControlUI
  {
    protected System.Web.UI.WebControls.DataGrid dgServices;

    public DataGrid dgGridServices
    {
      get { return dgServices; }
      set { }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
      string PageView = Request["pageview"];
      if ((PageView == null)||(PageView != "solid")) {
        CAux.DoHyperLinkDataGrid(dgServices);
      } else {
        dgServices.Columns[1].Visible = false;
        dgServices.Columns[2].Visible = true;
      }
      dgServices.Columns[1].HeaderText = GRT("global", "name");
      dgServices.Columns[3].HeaderText = GRT("visit", "units");
      dgServices.Columns[4].HeaderText = GRT("REPclient", "unit");
      dgServices.Columns[5].HeaderText = GRT("visit", "amount");
    }

    public void Refresh(DataTable Tbl)
    {
      // The total of webrep_amount is written in the current culture's currency format into the
      // amount column's footer before binding.
      dgServices.Columns[5].FooterText = CAux.CalcTotals(Tbl, "webrep_amount").ToString("c");
      dgServices.DataSource = Tbl;
      dgServices.DataBind();
    }
  }
}
