/*
 * Names the mail log report from a localized text; everything else comes from DBase.
 */
namespace WebReports2
{
  using System.Data.Odbc;

  public class DMailLog : DBase
  {
    protected override string GetReportName()
    {
      return GRT("reports", "mail_log");
    }
  }

}
