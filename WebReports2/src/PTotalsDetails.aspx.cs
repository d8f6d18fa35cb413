/*
 * Page code for the totals details report. Page_Init attaches a new DTotalsDetails that points
 * back to this page, OnPreLoad turns on user-access checking, and GetAccessID gives "Today" as
 * this page's access key.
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
	/// <summary>
    /// Summary description for PTotalsDetails.
	/// </summary>
    public class PTotalsDetails : PageDataUI
    {
        protected void Page_Init(object sender, EventArgs e)
        {
            _PageData = new DTotalsDetails();
            _PageData.Page = this;
        }

        protected override void OnPreLoad(EventArgs e)
        {
            // Set before base.OnPreLoad runs so that the base pre-load step sees the flag.
            IsUserAccess = true;

            base.OnPreLoad(e);
        }

        protected override string GetAccessID()
        {
            return ("Today");
        }

		protected void Page_Load(object sender, EventArgs e)
		{
		}
	}
}
