/*
 * Totals master. It fills the totals grid and builds three bar charts from the same table, showing
 * sessions, income and minutes per span_diagram_name. Each chart is stored in the session under
 * the period's SpanGuid plus its own suffix.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing;

using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

namespace WebReports2
{
    public class MTotals : MasterDataUI, IFlowDataProperties
    {
        protected WUC_GridTotals dgGridTotals;
        protected HtmlGenericControl imgGraphs;
        protected ContentPlaceHolder BodyPlaceHolder;

        public DTotals PageData
        {
            get { return (DTotals)((PageDataUI)Page).PageData; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public void BindParams()
        {
        }

        public void BindData()
        {
            // Reads the public _totals table of DTotals directly, for the grid and for all three
            // charts.
            dgGridTotals.Refresh(PageData._totals);

            // Each chart sets only its title, bar colour and data columns; size and style stay at
            // the Chart defaults.
            Chart chartSessions = new Chart();
            chartSessions.Title = GRT("REPclient", "visits");
            chartSessions.BarColor1 = Color.Gold;
            chartSessions.LoadData(PageData._totals, "span_diagram_name", "sessions");
            chartSessions.Build();
            // The three keys differ only in their suffix, so each chart keeps its own session
            // entry for the same period.
            chartSessions.SaveToSession(PageData.Period.SpanGuid.ToString() + "_sessions.png", Session);
            

            Chart chartIncome = new Chart();
            chartIncome.Title = GRT("global", "income");
            chartIncome.BarColor1 = Color.DarkOrange;
            chartIncome.LoadData(PageData._totals, "span_diagram_name", "income");
            chartIncome.Build();
            chartIncome.SaveToSession(PageData.Period.SpanGuid.ToString() + "_income.png", Session);

            Chart chartMinutes = new Chart();
            chartMinutes.Title = GRT("global", "minutes");
            chartMinutes.BarColor1 = Color.Green;
            chartMinutes.LoadData(PageData._totals, "span_diagram_name", "minutes");
            chartMinutes.Build();
            chartMinutes.SaveToSession(PageData.Period.SpanGuid.ToString() + "_minutes.png", Session);
        }
    }
}
