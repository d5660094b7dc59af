/*
 * Lists the signed-in user's message groups as a flat tree. Each node links to the group chat page
 * through its gid and keeps the group type in its ToolTip.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using IxvaVio;

public partial class Client_MsgGroupList : BasePage
{


    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
            LoadMsgGroupList();
        
    }

    private void LoadMsgGroupList()
    {

        DataTable _dt= SelnoRex_Sub_Service_DataBase_Class.ClientMsgGroupGetList( Session["UserNo"].ToString() );
        if (_dt == null) return;
      // The loop reads through DefaultView, not the table's rows, so the sort by type and then
      // name holds.
      _dt.DefaultView.Sort = "MsgGroupType,MsgGroupName";
      for (int i = 0; i < _dt.DefaultView.Count; i++)
      {
          string _gid = _dt.DefaultView[i]["MsgGroupId"].ToString();
          // MsgGroupType must be numeric, or int.Parse throws.
          int _gtype = int.Parse(_dt.DefaultView[i]["MsgGroupType"].ToString());
          string _gname = HttpUtility.HtmlEncode(_dt.DefaultView[i]["MsgGroupName"].ToString());
          string _creater = _dt.DefaultView[i]["Creater"].ToString();
          TreeNode _tn = new TreeNode();
          _tn.Value = _gid;
          _tn.NavigateUrl = "GroupMsgForm.aspx?gid=" + _gid;
          _tn.ToolTip = _gtype.ToString();
          // Only types 0 and 1 set Text with an icon; any other type leaves Text unset. The name
          // is encoded before being joined to the img markup.
          switch (_gtype)
          {
              case 0: _tn.Text = "<img src=\"../images/3fda.jpg\" border=\"0\">&nbsp;" + _gname; break;
              case 1: _tn.Text = "<img src=\"../images/23.png\" border=\"0\">&nbsp;" + _gname; break;
          }
          TreeView_MsgGroupList.Nodes.Add(_tn);
      }
      _dt.Dispose();


    }
}
