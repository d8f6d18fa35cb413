/*
 * Page for the ticket group report. It creates its DGroupTicket data in Page_Init, marks itself
 * for user access checking, and names "Tickets" as its access ID.
 */
namespace WebReports2
{
  public partial class PGroupTicket : PageDataUI
  {
    protected void Page_Init(object sender, System.EventArgs e)
    {
      // The data object is created in Page_Init, so it exists before OnPreLoad and any later page
      // events use it.
      _PageData = new DGroupTicket();
      _PageData.Page = this;
    }

    protected override void OnPreLoad(System.EventArgs e)
    {
      // IsUserAccess is set before base.OnPreLoad runs.
      IsUserAccess = true;
      base.OnPreLoad(e);
    }

    protected override string GetAccessID()
    {
      return "Tickets";
    }

    protected void Page_Load(object sender, System.EventArgs e)
    {
    }
  }
}
