/*
 * Top-up report page. It creates a DGroupTopup at Init and ties it to the page. It turns on user
 * access under the "TopUps" ID before the base pre-load runs.
 */
using System;

namespace WebReports2 {
  public class PGroupTopup: PageDataUI	{
    protected void Page_Init(object sender, System.EventArgs e) {
      _PageData = new DGroupTopup();
      _PageData.Page = Page;
    }

    protected override void OnPreLoad(System.EventArgs e) {
      IsUserAccess = true;
      base.OnPreLoad(e);
    }

    protected override string GetAccessID() {
      return "TopUps";
    }

    protected void Page_Load(object sender, System.EventArgs e) {
      
    }
  }
}
