using System;

namespace WebReports2 {
  public partial class PSingleStaff: PageDataUI	{
    protected void Page_Init(object sender, System.EventArgs e) {
      _PageData = new DSingleStaff();
      _PageData.Page = Page;
    }

    protected void Page_Load(object sender, EventArgs e) {

    }
  }
}
