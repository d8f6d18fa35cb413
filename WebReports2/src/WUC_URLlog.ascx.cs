/*
 * Grid control for the URL log: Page_Load sets translated headers for its four columns, with no
 * separate handling for the solid view, and Refresh binds the table it receives.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace WebReports2
{
    public class WUC_URLlog : UserControlUI
    {
        protected System.Web.UI.WebControls.DataGrid dgURLlog;

        public System.Web.UI.WebControls.DataGrid dgGridURLlog
        {
            get { return dgURLlog; }
            // The setter discards its value, so the property only exposes the grid.
            set {}
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            dgURLlog.Columns[0].HeaderText = GRT("global", "date");
            dgURLlog.Columns[1].HeaderText = GRT("traffic", "source_ip");
            dgURLlog.Columns[2].HeaderText = GRT("traffic", "host");
            dgURLlog.Columns[3].HeaderText = GRT("traffic", "file");
        } //Page_Load


        //refresh the result grid each time when it called
        public void Refresh(DataTable Tbl)
        {
            // Each call replaces the data source and binds again.
            dgURLlog.DataSource = Tbl;
            dgURLlog.DataBind();
        }
    }
}
