namespace WebReports2
{
  public partial class MGroupTerminal
  {
    protected WUC_GridTerminals dgGridTerminals;
    protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;
  }
}
