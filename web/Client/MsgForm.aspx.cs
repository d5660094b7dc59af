/*
 * One-to-one chat page that shows the target user's number, name and online-state icon, records
 * that user in the session conversation list, and sends typed messages. Plain user numbers are
 * stored as list entries, while group pages store prefixed entries. The session list page tells
 * the two kinds apart by that prefix.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using IxvaVio;
using System.Collections.Generic;
public partial class Client_MsgForm : BasePage
{
    public string ToUserNO
    {
        get
        {
            string _useNO = string.Empty;
            // Request[...] searches the query string, form, cookies and server variables, with
            // case-insensitive keys. Links using "UserNO" or "UserNo" both reach this.
            if (Request["UserNO"] != null)
                _useNO = Request["UserNO"];
            return _useNO;

        }

    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            InitUserSession();
            InitUserInfo();
        }

    }
    
    private void InitUserInfo()
    {
        DataTable _dt = SelnoRex_Sub_Service_DataBase_Class.ClientGetMyInfo(ToUserNO);
        
        // The number is always shown; the name and icon are added only when a profile row is
        // found.
        lblTitle.Text = HttpUtility.HtmlEncode(ToUserNO);
        if (_dt.Rows.Count > 0)
        {
            lblTitle.Text += "（" + HttpUtility.HtmlEncode(_dt.Rows[0]["UserTName"].ToString()) + "）";
            int _onlinestate = SelnoRex_Sub_Service_DataBase_Class.ClientGetUserOnlineState(ToUserNO);
            // The numeric online state is passed as its string form to pick the icon.
            imgUserIcon.ImageUrl = SelrivanSESSPublic.GetUserOnlineStateIcon(_onlinestate.ToString());
        }
    }
    private void InitUserSession()
    {
        string _user = Session["UserNo"] as string;
        if (string.IsNullOrEmpty(_user)) return;

        List<string> _sessionList = Session[_user+"-Session"] as List<string>;
        if (_sessionList == null) _sessionList = new List<string>();
        // An empty target adds nothing, and a user already listed is not added twice.
        if (ToUserNO != string.Empty && !_sessionList.Contains(ToUserNO))
        {
            _sessionList.Add(ToUserNO);
            Session[_user + "-Session"] = _sessionList;
        }
        
    }

    /// <summary>
    /// 发送消息给当前聊天的用户，发送成功后清空输入框
    /// </summary>
    protected void btnSendMsg_Click(object sender, EventArgs e)
    {
        if (SelrivanSESSPublic.SendUserMessageToOneUser(base.UserNO, ToUserNO, txtMsg.Text))
        {
            txtMsg.Text = string.Empty;
        }
    }
}
