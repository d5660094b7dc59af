/*
 * Code-behind for the client error page; its empty load handler leaves the page to its markup
 * alone.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Client_Error : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
