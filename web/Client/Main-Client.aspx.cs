/*
 * Shows the signed-in user's real name on every load, and logs out by clearing the whole session
 * and redirecting to the site's Default page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Client_Main_Client : BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        lab_UserTName.Text = base.UserTrueName;
    }
    protected void lnbLoginOut_Click(object sender, EventArgs e)
    {
        this.Session.Clear();
        Response.Redirect("~/Default.aspx");

    }
}
