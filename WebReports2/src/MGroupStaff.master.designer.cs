namespace WebReports2
{
  public partial class MGroupStaff
  {
    protected WUC_GridStaffs dgGridStaffs;
    protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;
  }
}
