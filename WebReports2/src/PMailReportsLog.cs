/*
 * Mail reports log page: it creates a DMailLog as its page data at init and sets no access check
 * of its own.
 */
using System;

namespace WebReports2
{
    public class PMailReportsLog : PageDataUI
    {
        protected void Page_Init(object sender, EventArgs e)
        {
            _PageData = new DMailLog();
            _PageData.Page = this;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
