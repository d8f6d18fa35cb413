/*
 * Main menu page whose data object, a DMainMenu, is created in Page_Init, which runs before
 * Page_Load, and linked back to this page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace WebReports2
{
    public class PMainMenu : PageDataUI
    {
        protected void Page_Init(object sender, EventArgs e)
        {
            _PageData = new DMainMenu();
            _PageData.Page = this;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
