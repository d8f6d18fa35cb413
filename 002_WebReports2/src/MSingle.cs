using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebReports2
{
    public class MSingle : MasterDataUI, IFlowDataProperties
    {
        protected ContentPlaceHolder SinglePlaceHolder;
        protected ContentPlaceHolder BodyPlaceHolder;

        public DSingle PageData
        {
            get
            {
                return (DSingle)((PageDataUI)Page).PageData;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        public void BindParams()
        {
            // Without a "recno" parameter, RECNO keeps its previous value.
            String recno = Request["recno"];
            if (recno != null)
            {
                // The raw text is stored as given. DSingleCustomer converts it to a number before
                // it reaches SQL.
                PageData.RECNO = recno;
            }
        }

        public void BindData()
        {
        }
    }
}
