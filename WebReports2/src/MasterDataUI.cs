/*
 * Base for master pages. It reports the file version of the application's assembly in bin and
 * looks up localized text from the session's connection and language entries.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ServiceModel.Configuration;
using System.Diagnostics;

using System.Data.Common;
using System.Data.Odbc;

namespace WebReports2
{
  public class MasterDataUI : MasterPage
  {
    public string VersionOfApplication()
    {
      
      // MapPath resolves the app-relative bin path to a physical file path for FileVersionInfo.
      FileVersionInfo fi = System.Diagnostics.FileVersionInfo.GetVersionInfo(MapPath("~\\bin\\WebReports2.dll"));
      
      if (fi!=null)
      {
        return fi.FileVersion;
      }
      
      return "not found";
    }
    
    public String GRT(String aSection, String aRes)
    {
      return GRT(aSection, aRes, "(error)");
    }

    public String GRT(String aSection, String aRes, String aDefault)
    {
      return CAux.GRT(Session["TrueCafeLocalConnection"], Session["LocalLanguage"], aSection, aRes, aDefault);
    }
	}
}
