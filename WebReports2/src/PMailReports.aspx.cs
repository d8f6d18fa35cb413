/*
 * Page for the mail reports settings: it creates a DMailOptions as its data object and lets only
 * users allowed "Mail" access through.
 */
namespace WebReports2
{
  using System;
  using System.Web.UI;

  public partial class PMailReports : PageDataUI
  {
    protected void Page_Init(object sender, EventArgs e)
    {
      // Set in Init, so the data object exists before OnPreLoad and the load events.
      _PageData = new DMailOptions();
      _PageData.Page = this;
    }

    /// <summary>
    /// Turns on the access check keyed by "Mail".
    /// </summary>
    protected override void OnPreLoad(EventArgs e)
    {
      IsUserAccess = true;
      base.OnPreLoad(e);
    }

    protected override string GetAccessID()
    {
      return "Mail";
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }
  }
}
