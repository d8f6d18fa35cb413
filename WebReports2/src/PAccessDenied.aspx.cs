/*
 * Access-denied page with a plain DBase as its data, titled with the localized denial message once
 * loading completes.
 */
namespace WebReports2
{
  using System;

  public partial class PAccessDenied : PageDataUI
  {
    protected void Page_Init(object sender, EventArgs e)
    {
      _PageData = new DBase();
      _PageData.Page = this;
    }

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected override void OnLoadComplete(EventArgs e)
    {
      base.OnLoadComplete(e);
      Title = GRT("common", "deniedmsg");
    }
  }
}
