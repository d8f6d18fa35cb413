/*
 * Grid control for the staff list. Page_Load chooses linked or plain columns and sets localized
 * headers. Refresh binds any DataTable passed to it.
 */
namespace WebReports2
{
  public partial class WUC_GridStaffs : UserControlUI
  {
    public System.Web.UI.WebControls.DataGrid dgGridStaffs
    {
      get { return dgStaffs; }
      // The setter ignores its value, so the exposed grid cannot be replaced.
      set { }
    }

    protected void Page_Load(object sender, System.EventArgs e)
    {
      // set columns visible
      string PageView = Request["pageview"];
      // Any pageview other than "solid", including none, gets hyperlinks. "solid" hides column 0
      // and shows column 1.
      if ((PageView == null) || PageView != "solid")
      {
        CAux.DoHyperLinkDataGrid(dgStaffs);
      }
      else
      {
        dgStaffs.Columns[0].Visible = false;
        dgStaffs.Columns[1].Visible = true;
      }

      // Header indexes must match the column order in the control markup. Column 1 keeps its
      // markup header.
      dgStaffs.Columns[0].HeaderText = GRT("client", "nick");
      dgStaffs.Columns[2].HeaderText = GRT("shift", "shifts");
      dgStaffs.Columns[3].HeaderText = GRT("reports", "topups");
      dgStaffs.Columns[4].HeaderText = GRT("REPclient", "visits");
      dgStaffs.Columns[5].HeaderText = GRT("global", "total");
    }

    public void Refresh(System.Data.DataTable Tbl)
    {
      dgStaffs.DataSource = Tbl;
      dgStaffs.DataBind();
    }
  }
}
