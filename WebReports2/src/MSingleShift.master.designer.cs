namespace WebReports2
{
  public partial class MSingleShift
  {
    protected System.Web.UI.HtmlControls.HtmlTableCell id_begin_calc_value;
    protected System.Web.UI.HtmlControls.HtmlTableCell id_begin_fact_value;
    protected System.Web.UI.HtmlControls.HtmlTableCell id_stop_calc_value;
    protected System.Web.UI.HtmlControls.HtmlTableCell id_stop_fact_value;
    protected WUC_GridPaids dgGridPaids;
    protected WUC_GridTopups dgGridTopups;
    protected WUC_GridServices dgGridServices;
    protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;
  }
}
