namespace WebReports2
{
  public partial class MGroupTopup
  {
    protected WUC_GridTopups dgGridTopups;
    protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;
  }
}
