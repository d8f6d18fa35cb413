namespace WebReports2
{
  public partial class WUC_Payloads
  {
    protected System.Web.UI.WebControls.DataGrid dgPayloads;
  }
}
