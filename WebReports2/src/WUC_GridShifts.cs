/*
 * Grid control for shifts. Page_Load picks between the normal and solid layouts and sets
 * translated headers for columns 2 to 11. Refresh binds the given table, and the ItemDataBound
 * handler marks mismatched totals in red. The column indexes here must follow the order of the
 * grid's columns.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace WebReports2
{
    public class WUC_GridShifts : UserControlUI
    {
        protected System.Web.UI.WebControls.DataGrid dgShifts;

        public System.Web.UI.WebControls.DataGrid dgGridShifts
        {
            get { return dgShifts; }
            set { }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            string PageView = Request["pageview"];
            // The normal view applies the hyperlink helper; the solid view instead hides column 0
            // and shows column 1.
            if (PageView == null || PageView != "solid")
            {
                CAux.DoHyperLinkDataGrid(dgShifts);
            }
            else
            {
                dgShifts.Columns[0].Visible = false;
                dgShifts.Columns[1].Visible = true;
            }

            dgShifts.Columns[2].HeaderText = GRT("service", "begin");
            dgShifts.Columns[3].HeaderText = GRT("service", "end");
            dgShifts.Columns[4].HeaderText = GRT("shift", "cash_desk");
            dgShifts.Columns[5].HeaderText = GRT("global","operator") + " 1";
            dgShifts.Columns[6].HeaderText = GRT("global", "operator") + " 2";
            dgShifts.Columns[7].HeaderText = GRT("shift", "start_calc");
            dgShifts.Columns[8].HeaderText = GRT("shift", "start_fact");
            dgShifts.Columns[9].HeaderText = GRT("visit", "payed");
            dgShifts.Columns[10].HeaderText = GRT("shift", "stop_calc");
            dgShifts.Columns[11].HeaderText = GRT("shift", "stop_fact");
        } //Page_Load


        //refresh the result grid each time when it called
        public void Refresh(DataTable Tbl)
        {
            dgShifts.DataSource = Tbl;
            dgShifts.DataBind();
        }
        protected void dgShifts_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
            // Header, footer and other row types are skipped, so only data rows are colored.
            if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                // Calculated and actual start values (columns 7 and 8) and stop values (columns 10
                // and 11) are compared as rendered text, so any textual difference, e.g. 100.00
                // against 100, turns both cells of the pair red.
                if (e.Item.Cells[7].Text != e.Item.Cells[8].Text)
                {
                    e.Item.Cells[7].ForeColor = System.Drawing.Color.Red;
                    e.Item.Cells[8].ForeColor = System.Drawing.Color.Red;
                }

                if (e.Item.Cells[10].Text != e.Item.Cells[11].Text)
                {
                    e.Item.Cells[10].ForeColor = System.Drawing.Color.Red;
                    e.Item.Cells[11].ForeColor = System.Drawing.Color.Red;
                }

            }
        }
    }
}
