/*
 * Page for the inventory turnover report: it creates its DGroupInventoryTurnover during Init and
 * links it to the page, with no access overrides.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebReports2
{
	public class PGroupInventoryTurnover : PageDataUI
	{
    protected void Page_Init(object sender, EventArgs e)
    {
      _PageData = new DGroupInventoryTurnover();
      _PageData.Page = this;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }
	}
}
