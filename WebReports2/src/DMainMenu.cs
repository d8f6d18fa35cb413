/*
 * Main menu page data; it supplies only the localized report title.
 */
using System;
using System.Data.Common;

namespace WebReports2
{
    public class DMainMenu: DBase
    {
        protected override String GetReportName()
        {
            return GRT("service", "main");
        }

    }
}
