namespace WebReports2
{
  public partial class MMailReports
  {
    protected System.Web.UI.WebControls.PlaceHolder divReportIsRUN;
    protected System.Web.UI.HtmlControls.HtmlTableCell LastAutoSent;
    protected System.Web.UI.WebControls.Button ButtonClearAutoSentDate;
    protected System.Web.UI.WebControls.TextBox TextBoxSendTo;
    protected System.Web.UI.WebControls.CheckBoxList CheckBoxListReports;
    protected System.Web.UI.WebControls.RadioButtonList RadioButtonListPeriod;
    protected System.Web.UI.WebControls.TextBox TextBoxSendTime;
    protected System.Web.UI.WebControls.RadioButtonList RadioButtonListFormat;
    protected System.Web.UI.HtmlControls.HtmlGenericControl GmailPreset;
    protected System.Web.UI.HtmlControls.HtmlGenericControl HotmailPreset;
    protected System.Web.UI.WebControls.TextBox TextBoxSMTPServerName;
    protected System.Web.UI.WebControls.TextBox TextBoxSMTPServerPort;
    protected System.Web.UI.WebControls.TextBox TextBoxCredentialUser;
    protected System.Web.UI.WebControls.TextBox TextBoxCredentialPassword;
    protected System.Web.UI.WebControls.CheckBox CheckBoxShowPassword;
    protected System.Web.UI.WebControls.CheckBox CheckBoxEnableSSL;
    protected System.Web.UI.WebControls.Button ButtonSetMailOptions;
    protected System.Web.UI.WebControls.Button ButtonCancelEditMailOptions;
    protected System.Web.UI.WebControls.Button ButtonSendReports;
    protected System.Web.UI.WebControls.CheckBox IsExtendedLog;
    protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;
  }
}
