/*
 * Payload page. It creates a DPayload at init and turns on the user access check under the ID
 * "Payload".
 */
using System;
using System.Data.Common;

namespace WebReports2
{
    public class PPayload : PageDataUI
    {
        protected void Page_Init(object sender, EventArgs e)
        {
            _PageData = new DPayload();
            _PageData.Page = this;
        }

        protected override void OnPreLoad(EventArgs e)
        {
            // The flag is set before base.OnPreLoad so that the base pre-load sees it.
            IsUserAccess = true;
            base.OnPreLoad(e);
        }

        protected override String GetAccessID()
        {
            return "Payload";
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
