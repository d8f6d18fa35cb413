/*
 * Master for the register log. BindData passes the page's DRegisterLog table to the grid control;
 * load and parameter binding do nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebReports2
{
    public class MGroupRegisterLog : MasterDataUI, IFlowDataProperties
    {
        protected WUC_GridRegisterLog dgGridRegisterLog;
        protected ContentPlaceHolder BodyPlaceHolder;

        public DRegisterLog PageData
        {
            // The cast requires the page's data object to be a DRegisterLog.
            get { return (DRegisterLog)((PageDataUI)Page).PageData; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        public void BindParams()
        {
        }

        public void BindData()
        {
            dgGridRegisterLog.Refresh(PageData.dtRegisterLog);
        }

    }
}
