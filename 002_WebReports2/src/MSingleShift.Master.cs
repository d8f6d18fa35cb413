using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebReports2 {
  public partial class MSingleShift: MasterDataUI {
    public DSingleShift PageData {
      get { return (DSingleShift)((PSingleShift)this.Page).PageData; }
    }

    protected void Page_Load(object sender, System.EventArgs e) {

    }
  }
}
