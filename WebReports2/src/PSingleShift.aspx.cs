/*
 * Page for one shift. It creates a DSingleShift in Page_Init and links it back to this page.
 */
namespace WebReports2
{
  public partial class PSingleShift : PageDataUI
  {
    protected void Page_Init(object sender, System.EventArgs e)
    {
      _PageData = new DSingleShift();
      _PageData.Page = this;
    }

    protected void Page_Load(object sender, System.EventArgs e)
    {
    }
  }
}
