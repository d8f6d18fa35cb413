using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebReports2 {
  public partial class MGroupTerminal: MasterDataUI	{
    public DGroupTerminal PageData {
      get { return (DGroupTerminal)((PGroupTerminal)this.Page).PageData; }
    }

    protected void Page_Load(object sender, System.EventArgs e) {

    }
  }
}
