/*
 * Single service page: it creates a DSingleService at init and links it back to the page.
 */
using System;

namespace WebReports2
{
    public class PSingleService : PageDataUI
    {
        protected void Page_Init(object sender, EventArgs e)
        {
            _PageData = new DSingleService();
            _PageData.Page = this;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
