/*
 * Serves an image held in session state: the image query value names the session entry, whose byte
 * array is written back inline as PNG with its length set. Nothing is done when the name is empty.
 * If the entry is missing, the buffered output is cleared and the page continues with its own
 * rendering.
 */
using System;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Web;
using System.Net.Mail;

namespace WebReports2
{
    public class GetObject : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            string ImageName = Request["image"];
            if (!string.IsNullOrEmpty(ImageName))
            {
                //user wants to download image
                Response.Clear();
                object ObjImageData = Session[ImageName];
                if (ObjImageData != null)
                {
                    Response.AppendHeader("Content-Disposition", "inline");
                    Response.AppendHeader("Content-Length", ((byte[])(ObjImageData)).Length.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    Response.ContentType = "image/png";
                    Response.BinaryWrite((byte[])(ObjImageData));
                    Response.End();
                }
            }
        }
    }
}
