/*
 * Grid control for the hourly payload table. Page_Load sets translated headers for hour, fact
 * minutes, plan minutes and payload percent. Refresh puts totals in the footers and binds the
 * table, so the table needs minutes_of_job and minutes_of_plan columns, as DPayload's hourly table
 * has.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Globalization;

namespace WebReports2
{
  public class WUC_PayloadByHour : UserControlUI
  {
    protected System.Web.UI.WebControls.DataGrid dgPayloadByHour;

    public DataGrid dgGridPayloadByHour 
    {
      get { return dgPayloadByHour; }
      // Assigned values are ignored; the getter always returns dgPayloadByHour.
      set { }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
      dgPayloadByHour.Columns[0].HeaderText = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(GRT("service", "hour"));
      dgPayloadByHour.Columns[1].HeaderText = String.Format("{0} ({1})", GRT("reports", "fact"), GRT("global", "minutes"));
      dgPayloadByHour.Columns[2].HeaderText = String.Format("{0} ({1})", GRT("reports", "plan"), GRT("global", "minutes"));
      dgPayloadByHour.Columns[3].HeaderText = String.Format("{0}, %", GRT("reports", "payload"));
    }

    public void Refresh(DataTable Tbl)
    {
      // Footers show the sums of the job and plan columns. Payload has no footer, since a sum of
      // percents would have no meaning.
      dgPayloadByHour.Columns[1].FooterText = CAux.CalcTotals(Tbl, "minutes_of_job").ToString("g");
      dgPayloadByHour.Columns[2].FooterText = CAux.CalcTotals(Tbl, "minutes_of_plan").ToString("g");
      dgPayloadByHour.DataSource = Tbl;
      dgPayloadByHour.DataBind();
    }
  }
}
