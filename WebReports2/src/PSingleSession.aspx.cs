/*
 * Session detail page that sets a DSingleSession tied to itself as its page data at Init.
 */
using System;

namespace WebReports2 {
  public class PSingleSession: PageDataUI	{
    protected void Page_Init(object sender, System.EventArgs e) {
      _PageData = new DSingleSession();
      _PageData.Page = Page;
    }

    protected void Page_Load(object sender, System.EventArgs e) {

    }
  }
}
