/*
 * Single-record report type that adds nothing to DSingle.
 */
using System.Web;

namespace WebReports2
{
    public class DSingleJob: DSingle
    {
    }
}
