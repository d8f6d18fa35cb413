/*
 * Grid control for an inventory movement log. Page_Load sets translated headers for the first
 * three columns and, outside the solid page view, applies CAux.DoHyperLinkDataGrid. Refresh binds
 * whatever table it is given.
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
    public class WUC_GridInventoryLog : UserControlUI
    {
        protected System.Web.UI.WebControls.DataGrid dgInventoryLog;

        public System.Web.UI.WebControls.DataGrid dgGridInventoryLog
        {
            get { return dgInventoryLog; }
            // The setter discards its value, so the property only exposes the grid.
            set { }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            string PageView = Request["pageview"];
            // A missing pageview, or any value other than solid, gets the hyperlink treatment.
            if (PageView == null || PageView != "solid")
            {
                CAux.DoHyperLinkDataGrid(dgInventoryLog);
            }

            dgGridInventoryLog.Columns[0].HeaderText = GRT("global", "date");
            dgGridInventoryLog.Columns[1].HeaderText = GRT("global", "user");
            dgGridInventoryLog.Columns[2].HeaderText = GRT("global", "amount");
        } //Page_Load


        //refresh the result grid each time when it called
        public void Refresh(DataTable Tbl)
        {
            dgInventoryLog.DataSource = Tbl;
            dgInventoryLog.DataBind();
        }
    }
}
