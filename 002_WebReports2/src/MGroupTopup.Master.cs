using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebReports2 {
  public partial class MGroupTopup: MasterDataUI	{
    public DGroupTopup PageData {
      get { return (DGroupTopup)((PGroupTopup)this.Page).PageData; }
    }

    protected void Page_Load(object sender, System.EventArgs e) {

    }
  }
}
