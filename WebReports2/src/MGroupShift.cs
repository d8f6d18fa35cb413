/*
 * Master for the shifts report; BindData hands the page's DGroupShift table to the grid control,
 * and that is all it does.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

namespace WebReports2
{
    public class MGroupShift : MasterDataUI, IFlowDataProperties
    {
        protected WUC_GridShifts dgGridShifts;
        protected ContentPlaceHolder BodyPlaceHolder;

        public DGroupShift PageData
        {
            // The cast requires the page's data object to be a DGroupShift.
            get { return (DGroupShift)((PageDataUI)Page).PageData; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public void BindParams()
        {
        }

        public void BindData()
        {
            dgGridShifts.Refresh(PageData.dtShifts);
        }
    }
}
