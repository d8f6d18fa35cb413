namespace WebReports2
{
  public partial class MSingleInventory
  {
    protected WUC_GridInventoryLog dgGridInventoryLog;
    protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;
  }
}
