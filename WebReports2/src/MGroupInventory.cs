/*
 * Master for the inventory list. BindData fills the inventory grid from the page's DGroupInventory
 * data, and solid view hides the link to the turnover report.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace WebReports2
{
    public class MGroupInventory : MasterDataUI, IFlowDataProperties
    {
        protected WUC_GridInventories dgGridInventories;
        protected HtmlAnchor LinkToInventoryTurnover;
        protected ContentPlaceHolder BodyPlaceHolder;

        public DGroupInventory PageData
        {
            // The cast fails unless the hosting page's data object is a DGroupInventory.
            get { return (DGroupInventory)((PageDataUI)Page).PageData; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            String pageview = Request["pageview"];
            if ((pageview != null) && (pageview == "solid")) {
                LinkToInventoryTurnover.Visible = false;
            }
        }

        public void BindParams()
        {
        }

        public void BindData()
        {
            dgGridInventories.Refresh(PageData.dtInventories);
        }
    }
}
