namespace WebReports2 {
  public partial class MSingleSession: MasterDataUI	{
    public DSingleSession PageData {
      get { return (DSingleSession)((PSingleSession)this.Page).PageData; }
    }

    protected void Page_Load(object sender, System.EventArgs e) {

    }
  }
}
