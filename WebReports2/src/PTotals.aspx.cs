/*
 * Overall totals page. At init it creates a DTotals bound to this page and turns off the
 * date-period flag. Before loading it requires "Overall" access.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.Common;
using System.Data.Odbc;

namespace WebReports2
{
	public class PTotals : PageDataUI
	{
		protected void Page_Init(object sender, EventArgs e)
		{
			_PageData = new DTotals();
			_PageData.Page = this;

			IsDatePeriod = false;
		}

		protected override void OnPreLoad(EventArgs e)
		{
			// Set before calling the base OnPreLoad, because the base uses this flag to decide
			// whether to check the user's allowed pages.
			IsUserAccess = true;
			base.OnPreLoad(e);
		}

		protected override string GetAccessID()
		{
			return "Overall";
		}

		protected void Page_Load(object sender, EventArgs e)
		{
		}
	}
}
