/*
 * Grid control for payloads. Page_Load sets linked or plain columns from the pageview parameter.
 * Refresh writes column totals into the footers and binds the table.
 */
namespace WebReports2
{
  public partial class WUC_Payloads : System.Web.UI.UserControl
  {
    public System.Web.UI.WebControls.DataGrid dgGridPayloads
    {
      get { return dgPayloads; }
      // Assignments to this property are discarded.
      set { }
    }

    protected void Page_Load(object sender, System.EventArgs e)
    {
      // set columns visible
      string PageView = Request["pageview"];
      // Only pageview "solid" hides column 0 and shows column 1. Every other case goes through
      // CAux.DoHyperLinkDataGrid.
      if ((PageView == null) || PageView != "solid")
      {
        CAux.DoHyperLinkDataGrid(dgPayloads);
      }
      else
      {
        dgPayloads.Columns[0].Visible = false;
        dgPayloads.Columns[1].Visible = true;
      }
    }

    public void Refresh(System.Data.DataTable Tbl)
    {
      // Footer totals are computed from the same table before binding, for the minutes_of_job and
      // minutes_of_plan columns, and formatted with "g".
      dgPayloads.Columns[2].FooterText = CAux.CalcTotals(Tbl, "minutes_of_job").ToString("g");
      dgPayloads.Columns[3].FooterText = CAux.CalcTotals(Tbl, "minutes_of_plan").ToString("g");

      dgPayloads.DataSource = Tbl;
      dgPayloads.DataBind();
    }
  }
}
