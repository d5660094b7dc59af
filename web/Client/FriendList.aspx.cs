/*
 * Shows the signed-in user's friend groups as a tree and, when a group is selected, lists that
 * group's friends under it. On first load the group table is fetched once. SetGroupList_Sub then
 * recursively hangs each row under the node whose Value equals its PFriendGroupId. Each node's
 * ToolTip also marks its kind: group nodes get the group marker and friend nodes the user marker.
 * Both the selection handler and the refresh rely on that marker. Session["UserNo"] must be set,
 * since it is read with ToString.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using IxvaVio;
using System.Collections.Generic;

public partial class Client_FriendList : BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            LoadFriendGroupList();
        }
    }
    private void LoadFriendGroupList()
    {
        DataTable _groupDt = SelnoRex_Sub_Service_DataBase_Class.ClientUserFriendGetGroupList(Session["UserNo"].ToString());
        // Only rows whose parent id is '1' become roots, sorted by FriendGroupSort and then by
        // name; every lower level uses the same ordering.
        DataRow[] _drs = _groupDt.Select("PFriendGroupId ='1'", "FriendGroupSort,FriendGroupName");
        for (int i = 0; i < _drs.Length; i++)
        {
            TreeNode _tn =new TreeNode();
            _tn.Value = _drs[i]["FriendGroupId"].ToString();
            _tn.Text = HttpUtility.HtmlEncode(_drs[i]["FriendGroupName"].ToString());
            _tn.ToolTip = "部门";
            TreeView_FriendList.Nodes.Add(_tn);
            // The full table goes down with each call, so every level filters it again by the new
            // node's Value.
            SetGroupList_Sub(_groupDt, _tn);
        }
        _groupDt.Dispose();
    }
    private void SetGroupList_Sub(DataTable GroupDt, TreeNode gtn)
    {
        DataRow[] _drs = GroupDt.Select("PFriendGroupId ='" + gtn.Value + "'", "FriendGroupSort,FriendGroupName");
        for (int i = 0; i < _drs.Length; i++)
        {
            TreeNode _tn = new TreeNode();
            _tn.Value = _drs[i]["FriendGroupId"].ToString();
            _tn.Text = HttpUtility.HtmlEncode(_drs[i]["FriendGroupName"].ToString());
            _tn.ToolTip = "部门";
            gtn.ChildNodes.Add(_tn);
            SetGroupList_Sub(GroupDt, _tn);
        }
    }
    /// <summary>
    /// Only group nodes reload members here; friend nodes carry a NavigateUrl, so clicking one
    /// follows the link instead of selecting it.
    /// </summary>
    protected void TreeView_FriendList_SelectedNodeChanged(object sender, EventArgs e)
    {
        if (TreeView_FriendList.SelectedNode.ToolTip == "部门")
            LoadUserListByFriendGroup( TreeView_FriendList.SelectedNode);   
    }
    private void LoadUserListByFriendGroup( TreeNode gtn )
    {
        DataTable _userDt = SelnoRex_Sub_Service_DataBase_Class.ClientUserFriendGetListForWeb(Session["UserNo"].ToString(), gtn.Value);
        // A null table leaves the group's earlier friend nodes as they were.
        if (_userDt == null) return;
        // Friend nodes are collected first and removed afterwards, because removing from
        // ChildNodes inside the foreach would break the enumeration. Subgroup nodes stay, so
        // reselecting a group replaces its friends without duplicating them.
        Queue<TreeNode> DelNodeQue = new Queue<TreeNode>();
        foreach (TreeNode tn in gtn.ChildNodes)
        {
            if (tn.ToolTip != "部门")
                DelNodeQue.Enqueue(tn);
        }
        while (DelNodeQue.Count > 0)
            gtn.ChildNodes.Remove(DelNodeQue.Dequeue());
        int _i; TreeNode _tn;
        for (_i = 0; _i < _userDt.Rows.Count; _i++)
        {
            _tn = new TreeNode();
            _tn.Value = _userDt.Rows[_i]["UserNo"].ToString();
            _tn.ToolTip = "用户";
            _tn.NavigateUrl = "MsgForm.aspx?UserNO=" + _userDt.Rows[_i]["UserNo"].ToString(); 
            // Status codes map to icons: "1" to s94-1, "2" to s94-3, "4" and "5" to sWeb-1, and
            // "0", "3" or any other value to s94-2. Only the name is HTML-encoded, because Text
            // renders as markup and must keep the img tag.
            switch (_userDt.Rows[_i]["UserOnline"].ToString())
            {
                case "0": _tn.Text = "<img src=\"../images/s94-2.png\" border=\"0\">&nbsp;" + HttpUtility.HtmlEncode(_userDt.Rows[_i]["UserTName"].ToString()); break;
                case "1": _tn.Text = "<img src=\"../images/s94-1.png\" border=\"0\">&nbsp;" + HttpUtility.HtmlEncode(_userDt.Rows[_i]["UserTName"].ToString()); break;
                case "2": _tn.Text = "<img src=\"../images/s94-3.png\" border=\"0\">&nbsp;" + HttpUtility.HtmlEncode(_userDt.Rows[_i]["UserTName"].ToString()); break;
                case "3": _tn.Text = "<img src=\"../images/s94-2.png\" border=\"0\">&nbsp;" + HttpUtility.HtmlEncode(_userDt.Rows[_i]["UserTName"].ToString()); break;
                case "4": _tn.Text = "<img src=\"../images/sWeb-1.png\" border=\"0\">&nbsp;" + HttpUtility.HtmlEncode(_userDt.Rows[_i]["UserTName"].ToString()); break;
                case "5": _tn.Text = "<img src=\"../images/sWeb-1.png\" border=\"0\">&nbsp;" + HttpUtility.HtmlEncode(_userDt.Rows[_i]["UserTName"].ToString()); break;
                default: _tn.Text = "<img src=\"../images/s94-2.png\" border=\"0\">&nbsp;" + HttpUtility.HtmlEncode(_userDt.Rows[_i]["UserTName"].ToString()); break;
            }
            gtn.ChildNodes.Add(_tn);
        }
        _userDt.Dispose();
        // Expanding shows the friends just added without a further click.
        gtn.Expand();   
    }
}
