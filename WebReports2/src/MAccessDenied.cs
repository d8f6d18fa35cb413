/*
 * Master page for the access-denied screen; its load handler does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Data.Odbc;
using System.Data.Common;


namespace WebReports2
{
    public class MAccessDenied : MasterDataUI
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
