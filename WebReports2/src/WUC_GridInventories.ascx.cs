/*
 * Inventory grid control: in the normal view CAux turns the grid into links, while pageview=solid,
 * which the mailing requests use, hides column 1 and shows column 2 instead; headers are localized
 * on each load and Refresh binds a table.
 */
namespace WebReports2
{
  using System;
  using System.Web.UI.WebControls;
  using System.Data;

  public partial class WUC_GridInventories : UserControlUI
  {
    protected System.Web.UI.WebControls.DataGrid dgInventories;

    public DataGrid dgGridInventories
    {
      get { return dgInventories; }
      set { }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
      string PageView = Request["pageview"];
      if ((PageView == null)||(PageView != "solid")) {
        CAux.DoHyperLinkDataGrid(dgInventories);
      } else {
        dgInventories.Columns[1].Visible = false;
        dgInventories.Columns[2].Visible = true;
      }
      dgInventories.Columns[1].HeaderText = GRT("global", "name");
      dgInventories.Columns[3].HeaderText = GRT("inventory", "available");
    }

    public void Refresh(DataTable Tbl)
    {
      dgInventories.DataSource = Tbl;
      dgInventories.DataBind();
    }
  }
}
