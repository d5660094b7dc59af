/*
 * Shows one message group's title and icon, records the group in the user's session list of open
 * conversations, and posts typed messages to it. InitGroupInfo must run before InitUserSession,
 * because the session entry uses the _GroupName field it fills. That field lives only for one
 * request and is empty again on postback. Entries take the form "ToMsgGroup:{gid}|{name}", which
 * the session list page splits apart.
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
public partial class Client_GroupMsgForm : BasePage
{

    /// <summary>
    /// Empty when the query string has no gid, which makes InitUserSession record nothing.
    /// </summary>
    public string GroupID
    {
        get
        {
            string _groupNO = string.Empty;
            if (Request.QueryString["gid"] != null)
                _groupNO = Request.QueryString["gid"];
            return _groupNO;

        }

    }
    string _GroupName = string.Empty;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {   
            InitGroupInfo();
            InitUserSession();
        }

    }
    
    private void InitGroupInfo()
    {
         DataTable _dt = SelnoRex_Sub_Service_DataBase_Class.ClientMsgGroupInfo( GroupID);
        
        // The group id is always shown; the name and icon are added only when the group row is
        // found.
        lblTitle.Text = HttpUtility.HtmlEncode(GroupID);
        if (_dt.Rows.Count > 0)
        {
            _GroupName = _dt.Rows[0]["MsgGroupName"].ToString();
            lblTitle.Text += "（" + HttpUtility.HtmlEncode(_GroupName) + "）";
            // MsgGroupType must be numeric, or int.Parse throws.
            imgGroupIcon.ImageUrl = SelrivanSESSPublic.GetGroupIconByType(int.Parse(_dt.Rows[0]["MsgGroupType"].ToString()));
        }
    }
    private void InitUserSession()
    {
        string _user = Session["UserNo"] as string;
        if (string.IsNullOrEmpty(_user)) return;
        List<string> _sessionList = Session[_user + "-Session"] as List<string>;
        if (_sessionList == null) _sessionList = new List<string>();
        if (GroupID != string.Empty)
        {
            string _group = "ToMsgGroup:" + GroupID+"|"+_GroupName;
            // The name is part of the entry, so the same gid under a different name adds a second
            // entry, e.g. "ToMsgGroup:7|A" and "ToMsgGroup:7|B".
            if (!_sessionList.Contains(_group))
            {
                _sessionList.Add(_group);
                // Reassigning stores the list the first time it is created; later it is the same
                // list object already held in the session.
                Session[_user + "-Session"] = _sessionList;
            }

        }
    }

    /// <summary>
    /// 发送消息给当前群组，发送成功后清空输入框
    /// </summary>
    protected void btnSendMsg_Click(object sender, EventArgs e)
    {
        if (SelrivanSESSPublic.SendGroupMessage(base.UserNO, GroupID, txtMsg.Text))
        {
            txtMsg.Text = string.Empty;
        }
    }
}
