namespace WebReports2
{
  public partial class WUC_GridStaffs
  {
    protected System.Web.UI.WebControls.DataGrid dgStaffs;
  }
}
