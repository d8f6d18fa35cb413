/*
 * Job report page. It creates a DGroupJob at Init and ties it to the page. It turns on user access
 * under the "Tickets" ID before the base pre-load runs.
 */
namespace WebReports2 {
  public class PGroupJob: PageDataUI	{
    protected void Page_Init(object sender, System.EventArgs e) {
      _PageData = new DGroupJob();
      _PageData.Page = Page;
    }

    protected override void OnPreLoad(System.EventArgs e) {
      IsUserAccess = true;
      base.OnPreLoad(e);
    }

    protected override string GetAccessID() {
      return "Tickets";
    }

    protected void Page_Load(object sender, System.EventArgs e) {

    }
  }
}
