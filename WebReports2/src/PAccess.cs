/*
 * Access settings page. At init it creates a DAccess as its page data and links it back to the
 * page; before load it turns on the user access check under the ID "Access".
 */
using System;
using System.Data.Common;

namespace WebReports2
{
    public class PAccess : PageDataUI
    {
        protected void Page_Init(object sender, EventArgs e)
        {
            _PageData = new DAccess();
            _PageData.Page = this;
        }

        protected override void OnPreLoad(EventArgs e)
        {
            // The flag is set before base.OnPreLoad runs, so the base class already sees it.
            IsUserAccess = true;
            base.OnPreLoad(e);
        }

        protected override String GetAccessID()
        {
            return "Access";
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
