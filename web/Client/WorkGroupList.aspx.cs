/*
 * Shows the organisation's work groups as a tree and, when a group is selected, lists its members
 * under it. ClientGetWorkGroupList takes no user argument, so the same tree is built for every
 * viewer. GetWorkgroupTN recursively hangs each row under the node whose Value equals its
 * PWorkGroupId. ToolTip marks group nodes with the group marker and member nodes with the user
 * marker. The selection handler and the member refresh depend on that marker to keep subgroups
 * while replacing members.
 */
using System;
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
public partial class Client_WorkGroupList : BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            LoadWorkGroupList();
         
        }
    }
    private void LoadWorkGroupList()
    {
        DataTable _dt = SelnoRex_Sub_Service_DataBase_Class.ClientGetWorkGroupList();
        // Only rows whose parent id is '1' become roots, ordered by SortNum; child levels use the
        // same ordering.
        DataRow[] _drs = _dt.Select("PWorkGroupId = '1'", "SortNum");
        for (int i = 0; i < _drs.Length; i++)
        {
            TreeNode _tn = new TreeNode();
            _tn.Value =_drs[i]["WorkGroupId"].ToString();
            _tn.Text = HttpUtility.HtmlEncode(_drs[i]["WorkGroupName"].ToString());
            _tn.ToolTip = "部门";
            TreeView_WorkGroupList.Nodes.Add(_tn);
            // The whole table is passed down, and each level filters it again by the new node's
            // Value.
            GetWorkgroupTN(_dt, _tn);
        }
        _dt.Dispose();
    }
    private void GetWorkgroupTN(DataTable dt,TreeNode  Gtn)
    {
        DataRow[] _drs = dt.Select("PWorkGroupId = '" + Gtn.Value + "'", "SortNum");
        for (int i = 0; i < _drs.Length; i++)
        {
            TreeNode _tn = new TreeNode();
            _tn.Value = _drs[i]["WorkGroupId"].ToString();
            _tn.Text = HttpUtility.HtmlEncode(_drs[i]["WorkGroupName"].ToString());
            _tn.ToolTip = "部门";
            Gtn.ChildNodes.Add(_tn);
            GetWorkgroupTN(dt, _tn);
        }
    }

    protected void TreeView_WorkGroupList_SelectedNodeChanged(object sender, EventArgs e)
    {
        // Member nodes carry a NavigateUrl, so clicking one opens the chat page instead of
        // reaching this handler.
        if (TreeView_WorkGroupList.SelectedNode.ToolTip == "部门")
            LoadWorkGroupUserList( TreeView_WorkGroupList.SelectedNode);
    }
    private void LoadWorkGroupUserList(TreeNode Gtn)
    {
        DataTable _dt = SelnoRex_Sub_Service_DataBase_Class.ClientGetWorkGroupUserList(Gtn.Value);
        // A null table leaves the group's earlier member nodes unchanged.
        if (_dt == null) return;
        // Member nodes are queued first and removed after the loop, since removing from ChildNodes
        // during the foreach would break the enumeration. Subgroup nodes remain, so repeated
        // selection does not duplicate members.
        Queue<TreeNode> DelNodeQue = new Queue<TreeNode>();   
        foreach (TreeNode tn in Gtn.ChildNodes)
        {
            if (tn.ToolTip != "部门")
                DelNodeQue.Enqueue(tn);
        }
        while (DelNodeQue.Count > 0)
            Gtn.ChildNodes.Remove(DelNodeQue.Dequeue());
        // Members are ordered by UserLevel and then by name; the loop reads through DefaultView so
        // that order is used.
        _dt.DefaultView.Sort = "UserLevel,UserTName";
        int _i;
        TreeNode _tn;
        for (_i = 0; _i < _dt.DefaultView.Count; _i++)
        {
            _tn = new TreeNode();
            _tn.Value = _dt.DefaultView[_i]["UserNo"].ToString();
            _tn.ToolTip = "用户";
            // The UserNO parameter is what the chat page reads to pick the target user.
            _tn.NavigateUrl = "MsgForm.aspx?UserNO=" + _dt.DefaultView[_i]["UserNo"].ToString(); 
            // Status codes map to icons: "1" to s94-1, "2" to s94-3, "4" and "5" to sWeb-1, and
            // "0", "3" or any other value to s94-2. Only the name is encoded, because Text renders
            // as markup.
            switch (_dt.DefaultView[_i]["UserOnline"].ToString())
            {
                case "0": _tn.Text = "<img src=\"../images/s94-2.png\" border=\"0\">&nbsp;" + HttpUtility.HtmlEncode(_dt.DefaultView[_i]["UserTName"].ToString()); break;
                case "1": _tn.Text = "<img src=\"../images/s94-1.png\" border=\"0\">&nbsp;" + HttpUtility.HtmlEncode(_dt.DefaultView[_i]["UserTName"].ToString()); break;
                case "2": _tn.Text = "<img src=\"../images/s94-3.png\" border=\"0\">&nbsp;" + HttpUtility.HtmlEncode(_dt.DefaultView[_i]["UserTName"].ToString()); break;
                case "3": _tn.Text = "<img src=\"../images/s94-2.png\" border=\"0\">&nbsp;" + HttpUtility.HtmlEncode(_dt.DefaultView[_i]["UserTName"].ToString()); break;
                case "4": _tn.Text = "<img src=\"../images/sWeb-1.png\" border=\"0\">&nbsp;" + HttpUtility.HtmlEncode(_dt.DefaultView[_i]["UserTName"].ToString()); break;
                case "5": _tn.Text = "<img src=\"../images/sWeb-1.png\" border=\"0\">&nbsp;" + HttpUtility.HtmlEncode(_dt.DefaultView[_i]["UserTName"].ToString()); break;
                default: _tn.Text = "<img src=\"../images/s94-2.png\" border=\"0\">&nbsp;" + HttpUtility.HtmlEncode(_dt.DefaultView[_i]["UserTName"].ToString()); break;
            }
            Gtn.ChildNodes.Add(_tn);
        }
                   // Expanding makes the newly added members visible without a further click.
                   Gtn.Expand();   
    }
}
