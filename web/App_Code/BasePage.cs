/*
 * Base page that, during initialization, adds a prefix to the title, checks the session for a
 * signed-in user and copies that user's number and name into two properties. OnInit runs these
 * steps in that order, so the properties are filled only after the session check. A missing
 * session key, a UserData value that is not a DataTable, or an empty table sends the request to
 * Error.aspx.
 */
using System;
using System.Data;
/// <summary>
/// BasePage 的摘要说明
/// </summary>

public class BasePage : System.Web.UI.Page
{
    /// <summary>
    /// 验证身份信息变量
    /// </summary>
    private string _UserNO = string.Empty;

    public string UserNO
    {
        get { return _UserNO; }
        set { _UserNO = value; }
    }

    private string _UserTrueName = string.Empty;

    public string UserTrueName
    {
        get { return _UserTrueName; }
        set { _UserTrueName = value; }
    }

    public BasePage()
    {
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        //修改页面标题
        InitPageTitle();

        //验证客户端的身份
        ValidateUserInfo();

        //获取用户信息
        InitUserInfo();

    }

    /// <summary>
    /// 修改页面的标题
    /// </summary>
    private void InitPageTitle()
    {
        // Prepends a fixed prefix to the title the page already has, so a page titled "Login"
        // becomes the prefix followed by "Login".
        Title = "布谷鸟手机Web端----" + Title;
    }

    /// <summary>
    /// 验证用户身份
    /// </summary>
    private void ValidateUserInfo()
    {
        // UserPass is only checked for presence; its value is not read here.
        if (Session["UserNo"] == null || Session["UserPass"] == null || Session["UserData"] == null)
        {
            Response.Redirect("Error.aspx");
        }
        else
        {
            if ((Session["UserData"] as DataTable) == null)
            {
                Response.Redirect("Error.aspx");
            }
            else
            {
                if ((Session["UserData"] as DataTable).Rows.Count == 0)
                {
                    (Session["UserData"] as DataTable).Dispose();
                    Response.Redirect("Error.aspx");
                }
            }
        }
    }

    /// <summary>
    /// 初试化当前登录的用户信息
    /// </summary>
    private void InitUserInfo()
    {
        if ((Session["UserData"] as DataTable) != null)
        {
            // Exactly one row is required; zero or several rows leave both properties as empty
            // strings.
            if ((Session["UserData"] as DataTable).Rows.Count == 1)
            {
                this._UserNO = (Session["UserData"] as DataTable).Rows[0]["UserNo"].ToString();
                this._UserTrueName = (Session["UserData"] as DataTable).Rows[0]["UserTName"].ToString();
            }
        }
    }
}
