/*
 * Terminals page. It creates a DGroupTerminal at init and turns on the user access check under the
 * ID "Terminals".
 */
using System;

namespace WebReports2
{
    public class PGroupTerminal : PageDataUI
    {
        protected void Page_Init(object sender, EventArgs e)
        {
            _PageData = new DGroupTerminal();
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
            return "Terminals";
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
