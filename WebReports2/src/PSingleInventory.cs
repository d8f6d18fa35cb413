/*
 * Single inventory page: it creates a DSingleInventory at init and links it back to the page; load
 * does nothing.
 */
using System;

namespace WebReports2
{
    public class PSingleInventory : PageDataUI
    {
        protected void Page_Init(object sender, EventArgs e)
        {
            _PageData = new DSingleInventory();
            _PageData.Page = this;
        }
 
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
