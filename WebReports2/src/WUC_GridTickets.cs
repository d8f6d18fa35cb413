/*
 * Ticket grid control. The page supplies a table through Refresh, which binds it to the DataGrid.
 * On load, normal view gets hyperlink handling from CAux, while solid view changes which of
 * columns 3 and 4 is shown. Column headers are set from localized text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebReports2
{
    public class WUC_GridTickets : UserControlUI
    {
        protected DataGrid dgTickets;

        public DataGrid dgGridTickets
        {
            set {  }
            get { return dgTickets; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            String pageview = Request["pageview"];
            if ((pageview == null) || (pageview != "solid"))
            {
                CAux.DoHyperLinkDataGrid(dgTickets);
            }
            else
            {
                // Columns are addressed by index, so the grid's column order must match these
                // positions; column 4 gets no header text below.
                dgTickets.Columns[3].Visible = false;
                dgTickets.Columns[4].Visible = true;
            }

            dgTickets.Columns[1].HeaderText = GRT("global", "date");
            dgTickets.Columns[2].HeaderText = GRT("REPclient", "deleted");
            dgTickets.Columns[3].HeaderText = GRT("client", "nick");
            dgTickets.Columns[5].HeaderText = GRT("client", "tariff");
            dgTickets.Columns[6].HeaderText = GRT("tickets", "face_value");
            dgTickets.Columns[7].HeaderText = GRT("client", "balance"); 
            dgTickets.Columns[8].HeaderText = GRT("tickets", "owner");
            dgTickets.Columns[9].HeaderText = GRT("client", "expire_date");
        }

        public void Refresh(DataTable Tbl)
        {
            dgTickets.DataSource = Tbl;
            dgTickets.DataBind();
        }
     }
}
