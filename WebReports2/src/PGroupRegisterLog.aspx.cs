/*
 * Page for the register log report: it builds a DRegisterLog as its data object and admits only
 * users whose rights include "RegisterLog".
 */
namespace WebReports2
{
  using System;

  public partial class PGroupRegisterLog : PageDataUI
  {
    protected void Page_Init(object sender, EventArgs e)
    {
      // Set in Init, so the data object exists before OnPreLoad and the load events.
      _PageData = new DRegisterLog();
      _PageData.Page = this;
    }

    /// <summary>
    /// Turns on the access check keyed by "RegisterLog".
    /// </summary>
    protected override void OnPreLoad(EventArgs e)
    {
      IsUserAccess = true;
      base.OnPreLoad(e);
    }

    protected override string GetAccessID()
    {
      return "RegisterLog";
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }
  }
}
