/*
 * Services report page: Page_Init supplies DGroupService as its data, IsUserAccess is set before
 * the base OnPreLoad runs, and the access name "Services" is the one MMainMenu checks for its
 * Services entry.
 */
namespace WebReports2
{
  using System;

  public partial class PGroupService : PageDataUI
  {
    protected void Page_Init(object sender, EventArgs e)
    {
      _PageData = new DGroupService();
      _PageData.Page = this;
    }

    protected override void OnPreLoad(EventArgs e)
    {
      IsUserAccess = true;
      base.OnPreLoad(e);
    }

    protected override string GetAccessID()
    {
      return "Services";
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }
  }
}
