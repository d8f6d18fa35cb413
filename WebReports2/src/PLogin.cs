/*
 * Login page. It uses DLogin as its page data and turns off the login requirement on load, so
 * visitors who are not logged in can reach it.
 */
using System;
using System.Data.Common;

namespace WebReports2
{
    public class PLogin : PageDataUI
    {
        protected void Page_Init(object sender, EventArgs e)
        {
            _PageData = new DLogin();
            _PageData.Page = this;
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            IsDemandLogin = false;
        }
    }
}
