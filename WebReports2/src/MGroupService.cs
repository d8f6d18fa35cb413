/*
 * Master for the services report. It fills the services grid and builds a 400 by 240 pie chart of
 * webrep_amount per service name, stored in the session under a key built from the period's
 * SpanGuid. Solid view hides the graph element.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace WebReports2
{
    public class MGroupService : MasterDataUI, IFlowDataProperties
    {
        protected WUC_GridServices dgGridServices;
        protected HtmlGenericControl imgGraph;
        protected ContentPlaceHolder BodyPlaceHolder;

        public DGroupService PageData
        {
            get { return (DGroupService)((PageDataUI)Page).PageData; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            String pageview = Request["pageview"];
            if ((pageview != null) && (pageview == "solid"))
            {
                imgGraph.Visible = false;
            }
        }

        public void BindParams()
        {
        }

        public void BindData()
        {
            dgGridServices.Refresh(PageData.dtServices);

            Chart chart = new Chart();
            chart.Style = ChartStyle.Pie;
            chart.Height = 240;
            chart.Width = 400;

            chart.Title = GRT("client", "service");
            chart.LoadData(PageData.dtServices, "name", "webrep_amount");
            chart.Build();
            // The key joins the period's SpanGuid with a fixed suffix, so the chart is stored
            // separately for each SpanGuid value.
            chart.SaveToSession(PageData.Period.SpanGuid.ToString() + "_services.png", Session);
        }
    }
}
