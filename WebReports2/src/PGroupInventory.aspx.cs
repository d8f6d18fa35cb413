/*
 * Page for the inventory group report: it creates the DGroupInventory during Init and links it
 * back to the page. OnPreLoad sets IsUserAccess before the base handler runs, and GetAccessID
 * supplies "Inventory".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebReports2
{
	public class PGroupInventory : PageDataUI
	{
    protected void Page_Init(object sender, EventArgs e)
    {
      _PageData = new DGroupInventory();
      _PageData.Page = this;
    }

    protected override void OnPreLoad(EventArgs e)
    {
      IsUserAccess = true;
      base.OnPreLoad(e);
    }

    protected override string GetAccessID()
    {
      return "Inventory";
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }
	}
}
