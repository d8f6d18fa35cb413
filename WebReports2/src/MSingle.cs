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
                // Only a number is stored, so only digits reach the reports' SQL and filters; other
                // text becomes "0", as in DSingleCustomer.
                long number;
                PageData.RECNO = long.TryParse(recno, out number) ? number.ToString() : "0";
            }
        }

        public void BindData()
        {
        }
    }
}
