namespace WebReports2 {
  public partial class PGroupStaff: PageDataUI	{
    protected void Page_Init(object sender, System.EventArgs e) {
      _PageData = new DGroupStaff();
      _PageData.Page = Page;
    }

    protected void Page_Load(object sender, System.EventArgs e) {

    }
  }
}
