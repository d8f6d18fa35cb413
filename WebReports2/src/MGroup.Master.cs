/*
 * Master page for group reports that exposes the page's data as DGroup; its bind hooks do nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.Common;
using System.Data.Odbc;

namespace WebReports2
{
	public class MGroup : MasterDataUI, WebReports2.IFlowDataProperties
	{
		protected System.Web.UI.WebControls.ContentPlaceHolder ParamPlaceHolder;
		protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;

		/// <summary>
		/// Throws if the hosting page is not a PageDataUI or its data object is not a DGroup.
		/// </summary>
		public DGroup PageData
		{
			get
			{
				return (DGroup)(Page as PageDataUI).PageData;
			}
		}

		protected void Page_Load(object sender, EventArgs e)
		{
		}

		public void BindParams()
		{
		}

		public void BindData()
		{
		}
	}
}
