/*
 * Grid of users and their report access. On load it localizes three column headers, and Refresh
 * binds a table. For each bound row, the embedded checklist of reports is captioned and then
 * ticked from the row's reports_access text.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.Common;
using System.Data.Odbc;
using System.Collections.Generic;

namespace WebReports2
{
    public class WUC_GridAccess : UserControlUI
    {
        protected System.Web.UI.WebControls.DataGrid dgUserAccess;
	public DataGrid dgUserAccessPublic { get { return dgUserAccess; } }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Column 0 keeps its markup header.
            dgUserAccess.Columns[1].HeaderText = GRT("client", "nick");
            dgUserAccess.Columns[2].HeaderText = GRT("client", "name");
            dgUserAccess.Columns[3].HeaderText = GRT("main", "reports");
        }

        public void Refresh(DataTable Tbl)
        {
            dgUserAccess.DataSource = Tbl;
            dgUserAccess.DataBind();
        }

        protected void dgUserAccess_DataBinding(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each item is ticked when the access text contains its keyword; for example,
        /// "Today,Staff" ticks items 0 and 10 only.
        /// </summary>
        protected void dgUserAccess_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            System.Web.UI.WebControls.CheckBoxList cbl = (CheckBoxList)e.Item.FindControl("CheckBoxListReports");

            if (cbl != null)
            {
                // Clearing first makes each row start from no selections, so only this row's
                // access text decides the ticks.
                cbl.ClearSelection();
                cbl.Items[0].Text = GRT("shift_report", "period1");
                cbl.Items[1].Text = GRT("reports", "overall");
                cbl.Items[2].Text = GRT("client", "client");
                cbl.Items[3].Text = GRT("tickets", "tickets");
                cbl.Items[4].Text = GRT("reports", "topups");
                cbl.Items[5].Text = GRT("shift", "shifts");
                cbl.Items[6].Text = GRT("REPclient", "visits");
                cbl.Items[7].Text = GRT("client", "service");
                cbl.Items[8].Text = GRT("client", "station");
                cbl.Items[9].Text = GRT("inventory", "inventory");
                cbl.Items[10].Text = GRT("reports", "staff");
                cbl.Items[11].Text = GRT("reports", "payload");

                DataRowView RowView = (DataRowView)e.Item.DataItem;

                try
                {
                    // The bound row must have a reports_access column.
                    object obj = RowView.Row["reports_access"];

                    if (obj != System.DBNull.Value)
                    {
                        cbl.Items[0].Selected = ((string)obj).Contains("Today");
                        cbl.Items[1].Selected = ((string)obj).Contains("Overall");
                        cbl.Items[2].Selected = ((string)obj).Contains("Customers");
                        cbl.Items[3].Selected = ((string)obj).Contains("Tickets");
                        cbl.Items[4].Selected = ((string)obj).Contains("TopUps");
                        cbl.Items[5].Selected = ((string)obj).Contains("Shifts");
                        cbl.Items[6].Selected = ((string)obj).Contains("Sessions");
                        cbl.Items[7].Selected = ((string)obj).Contains("Services");
                        cbl.Items[8].Selected = ((string)obj).Contains("Terminals");
                        cbl.Items[9].Selected = ((string)obj).Contains("Inventory");
                        cbl.Items[10].Selected = ((string)obj).Contains("Staff");
                        cbl.Items[11].Selected = ((string)obj).Contains("Payload");
                        // Item 12 is ticked by "RegisterLog" but gets no caption here, so it keeps
                        // its markup text.
                        cbl.Items[12].Selected = ((string)obj).Contains("RegisterLog");

                    }
                    else
                    {
                        var iter = from ListItem item in cbl.Items
                                   select item;

                        // The query is copied into a List so ForEach can set each item.
                        var LItems = new List<ListItem>(iter);

                        LItems.ForEach( item => { item.Selected = true; } );
                    }
                }
                catch
                {
                }
            }
        }
    }
}
