/*
 * Paid-amount grid. Outside the "solid" page view it is hyperlinked through CAux. In the solid
 * view columns 1 and 2 are hidden and columns 3 and 4 are shown. Refresh binds the table and puts
 * the total of its "amount" column in the amount column's footer.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.Common;
using System.Data.Odbc;

namespace WebReports2
{
    public class WUC_GridPaids : UserControlUI
    {
        protected System.Web.UI.WebControls.DataGrid dgPaids;
        public DataGrid dgGridPaids { get { return dgPaids; } set { } }

        protected void Page_Load(object sender, EventArgs e)
        {
            String pv = Request["pageview"];

            if ((pv == null) || (pv != "solid"))
            {
                CAux.DoHyperLinkDataGrid(dgPaids);
            }
            else
            {
                dgPaids.Columns[1].Visible = false;
                dgPaids.Columns[2].Visible = false;
                dgPaids.Columns[3].Visible = true;
                dgPaids.Columns[4].Visible = true;
            }

            dgPaids.Columns[0].HeaderText = GRT("global", "date");
            dgPaids.Columns[1].HeaderText = GRT("visit", "caption");
            dgPaids.Columns[2].HeaderText = GRT("shift", "shift");
            dgPaids.Columns[5].HeaderText = GRT("visit", "amount");

        }

        public void Refresh(DataTable Tbl)
        {
            // The "c" format uses the thread culture, whose currency symbol PageDataUI may have
            // replaced with the stored currency sign.
            dgPaids.Columns[5].FooterText = CAux.CalcTotals(Tbl, "amount").ToString("c");
            dgPaids.DataSource = Tbl;
            dgPaids.DataBind();
        }
    }
}
