/*
 * Lists the conversations opened during this session from Session[user + "-Session"], which the
 * chat pages fill. Each entry is either a bare user number or a "ToMsgGroup:id|name" string. The
 * item-bound handler tells them apart by that prefix and looks up current details for each. It
 * then sets that row's icon, label and link.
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

public partial class Client_MsgSession : BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            InitUserSessionList();    
        }
    }
    private void InitUserSessionList()
    {
 
        string _user=Session["UserNo"] as string;
        List<string> _sessionList=Session[_user+"-Session"] as List<string>;
 
        // When no conversation has been opened yet the list is null, and the Repeater binds no
        // items.
        repUserList.DataSource = _sessionList;
        repUserList.DataBind();   
    }
    protected void repUserList_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        string _userno = e.Item.DataItem.ToString();
        Image imgUserIcon = e.Item.FindControl("imgUserIcon") as Image;
        Literal litUserNO = e.Item.FindControl("litUserNO") as Literal;
        HyperLink hplMsgForm = e.Item.FindControl("hplMsgForm") as HyperLink;
        // Items whose template lacks any of the three controls are skipped.
        if (imgUserIcon == null || litUserNO == null || hplMsgForm == null) return;
        if (_userno.Contains("ToMsgGroup:"))
        {
            // Example: "ToMsgGroup:12|Team" becomes "12|Team", then splits into "12" and "Team".
            // The displayed name comes from the database lookup, not from the entry.
            string _groupNoStr = _userno.Replace("ToMsgGroup:", "");
            string[] _groupNoName = _groupNoStr.Split('|');
            string _groupNo = _groupNoName[0];
            string _groupName = _groupNoName[1];
            DataTable _groupdt= SelnoRex_Sub_Service_DataBase_Class.ClientMsgGroupInfo(_groupNo);
            // If the group is not found, the row keeps no link and no icon.
            if (_groupdt.Rows.Count > 0)
            {
                litUserNO.Text += "（" + HttpUtility.HtmlEncode(_groupdt.Rows[0]["MsgGroupName"].ToString()) + "）";
                imgUserIcon.ImageUrl =SelrivanSESSPublic.GetGroupIconByType( int.Parse( _groupdt.Rows[0]["MsgGroupType"].ToString()));
                hplMsgForm.NavigateUrl = "GroupMsgForm.aspx?gid=" + _groupNo;
            }
                
        }
        else
        {
            DataTable _dt = SelnoRex_Sub_Service_DataBase_Class.ClientGetMyInfo(_userno);

            // The number is always shown; the name, icon and link are set only when a profile row
            // exists.
            litUserNO.Text = HttpUtility.HtmlEncode(_userno);

            if (_dt.Rows.Count > 0)
            {
                litUserNO.Text += "（" + HttpUtility.HtmlEncode(_dt.Rows[0]["UserTName"].ToString()) + "）";
                int _onlinestate = SelnoRex_Sub_Service_DataBase_Class.ClientGetUserOnlineState(_userno);
                imgUserIcon.ImageUrl = SelrivanSESSPublic.GetUserOnlineStateIcon( _onlinestate.ToString());
                // MsgForm reads this "UserNo" key through its case-insensitive Request lookup.
                hplMsgForm.NavigateUrl = "MsgForm.aspx?UserNo=" + _userno;
            
            }
        
        }
    }
}
