/*
 * Page for the session list. Init creates a DGroupSession linked to the page. OnPreLoad sets
 * IsUserAccess before the base runs, and GetAccessID supplies "Sessions".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebReports2
{
  public class PGroupSession : PageDataUI
  {
    protected void Page_Init(object sender, EventArgs e)
    {
      _PageData = new DGroupSession();
      _PageData.Page = this;
    }

    protected override void OnPreLoad(EventArgs e)
    {
      IsUserAccess = true;
      base.OnPreLoad(e);
    }

    protected override string GetAccessID()
    {
      return "Sessions";
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }
  }
}
