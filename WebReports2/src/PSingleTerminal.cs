/*
 * Single terminal page: it creates a DSingleTerminal at init and links it back to the page; load
 * does nothing.
 */
using System;

namespace WebReports2
{
    public class PSingleTerminal : PageDataUI
    {
        protected void Page_Init(object sender, EventArgs e)
        {
            _PageData = new DSingleTerminal();
            _PageData.Page = this;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
