/*
 * Master page for the payload report. BindData fills the by-hour and detail grids from the page's
 * DPayload tables, then builds a green bar chart of payload per hour of day. The chart image is
 * saved in the session for the page to display.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.Common;
using System.Data.Odbc;
using System.Drawing;

namespace WebReports2
{
	public class MPayload : MasterDataUI, WebReports2.IFlowDataProperties
	{
		protected System.Web.UI.WebControls.ContentPlaceHolder ParamPlaceHolder;
		protected WUC_PayloadByHour dgGridPayloadByHour;
		protected WUC_Payloads dgGridPayloads;
		protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;

		public DPayload PageData
		{
			get
			{
				// Throws if the hosting page is not a PageDataUI or its data object is not a
				// DPayload.
				return (DPayload)(Page as PageDataUI).PageData;
			}
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
			}
		}

		public void BindParams()
		{
		}

		public void BindData()
		{
			dgGridPayloadByHour.Refresh(PageData.dtPayloadsByHours);
			dgGridPayloads.Refresh(PageData.dtPayloads);

			// bar
			WebReports2.Chart Chrt = new WebReports2.Chart();
			Chrt.Title = String.Format("{0} ({1})", GRT("reports", "payload"), GRT("global", "hours"));
			Chrt.BarColor1 = Color.Green;
			Chrt.LoadData(PageData.dtPayloadsByHours, "hour_of_day", "payload");
			Chrt.Build();
			// The image key starts with the period's GUID, so charts for different periods get
			// separate session entries.
			Chrt.SaveToSession(PageData.Period.SpanGuid.ToString() + "_payload_hour.png", this.Session);
		}

		protected void WorkHoursPerDay_SelectedIndexChanged(object sender, EventArgs e)
		{
		}
	}
}
