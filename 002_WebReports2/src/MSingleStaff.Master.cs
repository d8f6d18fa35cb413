namespace WebReports2 {
  public partial class MSingleStaff: MasterDataUI {
    public DSingleStaff PageData {
      get { return (DSingleStaff)((PSingleStaff)this.Page).PageData; }
    }

    protected void Page_Load(object sender, System.EventArgs e) {

    }
  }
}
