/*
 * Registration page that checks a new user's input and creates the account through the IxvaVio
 * data class. On the first non-postback load it loads the database settings once, as the login
 * page does, fills the age list and builds an indented work group list from the group tree. Submit
 * runs ServerValidate, then IsCanRegister, which asks ClientUserTest whether the name is free,
 * then calls ClientCreateNewUser. Results 1 and 2 clear the form. Every outcome is reported
 * through ShowMessage as a browser alert.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SelnoRex_Static_Class;
using IxvaVio;

public partial class Index : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e) 
    {
        // Dropdowns are bound only once; on postbacks their items come back from view state, and
        // rebinding here would reset the user's selections.
        if (!IsPostBack) 
        {
            InitDBConnection();
            InitAge();
            InitWorkGroup();
        }
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        if (!this.ServerValidate())
            return;

        if (!IsCanRegister())
            return;
        
        // int.Parse relies on the gender and age lists having only numeric values. The user number
        // is trimmed before it is sent; the password is not.
        int cNCUResult = IxvaVio.SelnoRex_Sub_Service_DataBase_Class.ClientCreateNewUser(this.txtUserNo.Text.Trim(),
            this.txt_NewPass.Text, this.txtUsName.Text, int.Parse(this.ddlGender.SelectedValue), int.Parse(this.ddlAge.SelectedValue),
            this.txtPosition.Text, this.ddlWorkGroup.SelectedValue);

        string MsgString = String.Empty;
        
        // Both 0 and any unknown code count as failure; only 1 and 2 clear the form.
        switch (cNCUResult)
        { 
            case 0:
                MsgString = "用户注册失败!";
                break;
            case 1:
                MsgString = "用户注册成功!";
                InitControls();
                break;
            case 2:
                MsgString = "用户已注册，等待审核!";
                InitControls();
                break;
            default:
                MsgString = "用户注册失败!";
                break;
        }
        ShowMessage(MsgString);
    }

    private void InitWorkGroup()
    {
        try
        {
            DataTable dt = IxvaVio.SelnoRex_Sub_Service_DataBase_Class.ClientGetWorkGroupList();
            if (dt == null)
            {
                ShowMessage("系统异常，请稍后再试!");
                return;
            }

            // Clone copies only the columns, so todt starts empty and receives rows in display
            // order.
            DataTable todt = dt.Clone();
            // Groups whose parent id is '1' form the top level, sorted by SortNum. Each one is
            // imported and then followed at once by all of its descendants, so the list shows the
            // tree depth first.
            DataRow[] drs = dt.Select("PWorkGroupId = '1'", "SortNum");
            for (int i = 0; i < drs.Length; i++)
            {
                todt.ImportRow(drs[i]);

                GetWorkgroupTN(dt, drs[i]["WorkGroupId"].ToString(), "", todt);
            }

            ddlWorkGroup.DataSource = todt;
            ddlWorkGroup.DataTextField = "WorkGroupName";
            ddlWorkGroup.DataValueField = "WorkGroupId";
            ddlWorkGroup.DataBind();

            // todt holds its own copies of the rows made by ImportRow, so disposing the source
            // does not affect the bound list.
            dt.Dispose();
        }
        catch
        { 
            ShowMessage("系统异常，请稍后再试!");
        }
    }

    /// <summary>
    /// Recursive step of the tree walk: every call adds two full-width spaces to the prefix. A
    /// child of a top-level group gets two spaces and a grandchild gets four. Any exception ends
    /// this branch without a message, and the rows imported so far are kept.
    /// </summary>
    private void GetWorkgroupTN(DataTable dt, string PWorkGroupId, string space, DataTable todt)
    {
        try
        {
            space += "　　";
            DataRow[] drs = dt.Select("PWorkGroupId = '" + PWorkGroupId + "'", "SortNum");
            for (int i = 0; i < drs.Length; i++)
            {
                // The name is changed in the source row before ImportRow, so the copy in todt
                // carries the indent.
                drs[i]["WorkGroupName"] = space + drs[i]["WorkGroupName"].ToString();
                todt.ImportRow(drs[i]);

                GetWorkgroupTN(dt, drs[i]["WorkGroupId"].ToString(), space, todt);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// The user number must be 2 to 20 characters after trimming. The display name must be
    /// non-empty, and this check is not trimmed. The two password boxes must match exactly. The
    /// first failed check shows its message and returns false.
    /// </summary>
    public bool ServerValidate()
    {
        if (this.txtUserNo.Text.Trim().Length < 2)
        {
            string message = "用户名不可为空或长度不足!";
            ShowMessage(message);
            return false;
        }
        if (this.txtUserNo.Text.Trim().Length > 20)
        {
            string message = "用户名超出长度限制!";
            ShowMessage(message);
            return false;
        }
        if (this.txtUsName.Text == "")
        {
            string message = "注册信息不完整!";
            ShowMessage(message);
            return false;
        }
        if (this.txt_NewPass.Text != this.txt_ReNewPass.Text)
        {
            string message = "密码输入错误!";
            ShowMessage(message);
            return false;
        }
        return true;
    }

    public void ShowMessage(string msg)
    {
        // Every call uses the same type and key "msg". If a block under that key is already
        // registered in the request, a later call adds no second alert.
        ClientScript.RegisterClientScriptBlock(typeof(System.Web.UI.Page), "msg", "<script type=\"text/javascript\"> alert(\"" + msg + "\");</script>");
    }
    protected void lnkCheckUser_Click(object sender, EventArgs e)
    {
        // The length checks are repeated here because the check-name link calls this method
        // without calling ServerValidate.
        if (!IsCanRegister())
            return;

        string message = "用户不存在，可以注册!";
        ShowMessage(message);
    }

    private void InitDBConnection()
    {
        if (SelnoRex_Web_Static_Class._SelnoRex_Main_Service_DataBase_ConnStr == null)
        {
            string ConfigPath = Server.MapPath(".");
            ConfigPath = ConfigPath.Substring(0, ConfigPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar)); 
            SelnoRex_Web_Static_Class._DataBaseTypeStr = this.GetConfigValue(ConfigPath + "\\Config.xml", "DataBaseType");
            SelnoRex_Web_Static_Class._SelnoRex_Main_Service_DataBase_ConnStr = this.GetConfigValue(ConfigPath + "\\Config.xml", "MainServerSQLConnStr");
            SelnoRex_Web_Static_Class._SelnoRex_User_DataBase_ConnStr = this.GetConfigValue(ConfigPath + "\\Config.xml", "UserDataBaseSQLConnStr");
            SelnoRex_Web_Static_Class._SelnoRex_UserIcon_DataBase_ConnStr = this.GetConfigValue(ConfigPath + "\\Config.xml", "UserIconDataBaseSQLConnStr");
            SelnoRex_Web_Static_Class._SelnoRex_UserMsg_DataBase_ConnStr = this.GetConfigValue(ConfigPath + "\\Config.xml", "UserMsgDataBaseSQLConnStr");
            SelnoRex_Web_Static_Class._SubServerName = this.GetConfigValue(ConfigPath + "\\SubConfig\\SubConfig.xml", "ServerName");

            SelnoRex_Web_Static_Class.Initialize_DataBase();
        }
    }

    private bool IsCanRegister()
    {
        if (this.txtUserNo.Text.Trim().Length < 2)
        {
            string message = "用户名不可为空或长度不足!";
            ShowMessage(message);
            return false;
        }
        if (this.txtUserNo.Text.Trim().Length > 20)
        {
            string message = "用户名超出长度限制!";
            ShowMessage(message);
            return false;
        }

        //检查此用户名
        int cResult = IxvaVio.SelnoRex_Sub_Service_DataBase_Class.ClientUserTest(this.txtUserNo.Text.Trim());
        
        // -1 means the lookup failed, 0 means the name is free, and any other value means it is
        // taken.
        if (cResult == -1)
        {
            string message = "系统异常，请稍后再试!";
            ShowMessage(message);
            return false;
        }
        if (cResult != 0)
        {
            string message = "用户已存在!";
            ShowMessage(message);
            return false;
        }
        return true;
    }

    private void InitAge() 
    {
        // The list holds 151 entries: the "保密" entry with value 0, then ages 1 to 150 with text
        // equal to the value.
        List<UserAge> list = new List<UserAge>();
        UserAge model = new UserAge();
        model.AgeText = "保密";
        model.AgeValue = 0;
        list.Add(model);
        for (int i = 0; i < 150; i++) {
            model = new UserAge();
            model.AgeText = (i+1).ToString();
            model.AgeValue = (i+1);
            list.Add(model);
        }

        ddlAge.DataTextField = "AgeText";
        ddlAge.DataValueField = "AgeValue";
        ddlAge.DataSource = list;
        ddlAge.DataBind();
    }

    private string GetConfigValue(string filepath, string itemname)
    {
        if (System.IO.File.Exists(filepath))
        {
            DataTable appset = new DataTable("SystemConfig");
            appset.ReadXml(filepath);

            DataRow[] drvs = appset.Select("ItemName='" + itemname + "'");

            if (drvs.Length > 0)
            {
                return drvs[0]["ItemValue"].ToString();
            }
        }

        return null;
    }

    private void InitControls()
    {
        this.txt_NewPass.Text = String.Empty;
        this.txt_ReNewPass.Text = String.Empty;
        this.txtUserNo.Text = String.Empty;
        this.txtUsName.Text = String.Empty;
        this.txtPosition.Text = String.Empty;
        // The age list is reset to its value-0 entry. The gender list must also contain a "0"
        // value for this assignment to work.
        this.ddlAge.SelectedValue = "0";
        this.ddlGender.SelectedValue = "0";
    }
}
