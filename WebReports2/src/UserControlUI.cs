/*
 * Base for user controls that looks up localized text from the session's connection and language
 * entries, with "(error)" as the default.
 */
using System;
using System.Web.UI;

namespace WebReports2
{
    public class UserControlUI : System.Web.UI.UserControl
    {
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
