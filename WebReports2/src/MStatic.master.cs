/*
 * Master page with only a content placeholder and no behavior of its own.
 */
namespace WebReports2
{
  using System.Web.UI.WebControls;

  public partial class MStatic : MasterDataUI
  {
    protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;

    protected void Page_Load(object sender, System.EventArgs e)
    {
    }
  }
}
