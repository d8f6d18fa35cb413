/*
 * Top-up grid. Outside the "solid" page view it is hyperlinked through CAux. In the solid view
 * column 2 is hidden and column 3 is shown. Refresh binds the table and shows the total of its
 * "delta" column as currency in the amount column's footer.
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
    public class WUC_GridTopups : UserControlUI
    {
        protected System.Web.UI.WebControls.DataGrid dgTopups;
        public DataGrid dgGridTopups { get { return dgTopups; } set { } }

        protected void Page_Load(object sender, EventArgs e)
        {
            String pv = Request["pageview"];

            if ((pv == null) || (pv != "solid"))
            {
                CAux.DoHyperLinkDataGrid(dgTopups);
            }
            else
            {
                dgTopups.Columns[2].Visible = false;
                dgTopups.Columns[3].Visible = true;
            }

            dgTopups.Columns[1].HeaderText = GRT("global", "date");
            dgTopups.Columns[2].HeaderText = GRT("client", "caption");
            dgTopups.Columns[4].HeaderText = GRT("visit", "amount");
            dgTopups.Columns[6].HeaderText = GRT("top_up", "virtual_cash");
            dgTopups.Columns[7].HeaderText = GRT("global", "comments");
        }

        public void Refresh(DataTable Tbl)
        {
            // The footer is set before DataBind so it is rendered with this binding.
            dgTopups.Columns[4].FooterText = CAux.CalcTotals(Tbl, "delta").ToString("c");
            dgTopups.DataSource = Tbl;
            dgTopups.DataBind();
        }
    }
}
