/*
 * Report master. It shows the report's icon and name and turns the date period control's choices
 * into the page data's DateSpan. Solid view hides the period picker, the parameters and the icon,
 * and pages that do not use a period hide the picker before render.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebReports2
{
    public class MReport : MasterDataUI, IFlowDataProperties
    {
        protected HtmlImage imgReportIcon;
        protected Label lblReportName;
        protected WUC_DatePeriod DatePeriod;
        protected ContentPlaceHolder ParamPlaceHolder;
        protected ContentPlaceHolder BodyPlaceHolder;

        public DReport PageData
        {
            get { return (DReport)((PageDataUI)Page).PageData; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            String pageview = Request["pageview"];
            if ((pageview != null) && (pageview == "solid"))
            {
                DatePeriod.Visible = false;
                ParamPlaceHolder.Visible = false;
                imgReportIcon.Visible = false;
            }
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            // IsDatePeriod comes from the hosting page, so each page type decides whether the
            // picker is shown.
            if (!((PageDataUI)Page).IsDatePeriod)
            {
                DatePeriod.Visible = false;
            }
        }

        public void BindParams()
        {
            // Дата

            if (DatePeriod.SpanCustomCheck.Checked)
            {
                PageData.Period = new DateSpan("custom");
            }
            else
            {
                PageData.Period = new DateSpan(DatePeriod.SpansList.SelectedValue);
            }

            PageData.Period.Page = Page;

            // Only the custom span reads the two date boxes; Convert.ToDateTime parses them with
            // the current culture and throws on text it cannot parse.
            if (PageData.Period.SpanKeyword == "custom")
            {
                PageData.Period.DateFrom = Convert.ToDateTime(DatePeriod.DateFromBox.Text);
                PageData.Period.DateInto = Convert.ToDateTime(DatePeriod.DateIntoBox.Text);
            }

            ((PageDataUI)Page).IsRefresh = ((PageDataUI)Page).IsRefresh && DatePeriod.IsRefresh;
        }

        public void BindData()
        {
            // The icon name is resolved under the Image folder; "ticket.gif", for example, becomes
            // Image/ticket.gif.
            imgReportIcon.Src = String.Format("Image/{0}", PageData.ReportIcon);
            lblReportName.Text = PageData.ReportName;
        }
    }
}
