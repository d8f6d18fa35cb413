/*
 * Single staff page: it creates a DSingleStaff at init and links it back to the page.
 */
using System;

namespace WebReports2
{
    public class PSingleStaff : PageDataUI
    {
        protected void Page_Init(object sender, EventArgs e)
        {
            _PageData = new DSingleStaff();
            _PageData.Page = this;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
