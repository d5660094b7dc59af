/*
 * Loads the database settings into the shared static class once and then handles the login form.
 * On a page load, while the main connection string is still null, it reads the database type, four
 * connection strings and a server name from XML files one folder above the page, then calls
 * Initialize_DataBase. The login button sends the entered number and password to ClientUserLogin.
 * On result 0 it stores the credentials and user info in session, marks the user online and
 * redirects to the client main page; any other result only sets the text of Label1.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SelnoRex_Static_Class;
using IxvaVio;

public partial class _Default : System.Web.UI.Page 
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The static fields outlive one request, so only the first load reads the files. If
        // Config.xml is absent the value stays null and the next load tries again.
        if (SelnoRex_Web_Static_Class._SelnoRex_Main_Service_DataBase_ConnStr == null)
        {
            string ConfigPath = Server.MapPath(".");
            // Server.MapPath(".") names this page's folder; cutting at the last path separator gives
            // its parent, so Config.xml is read one level above the page.
            ConfigPath = ConfigPath.Substring(0, ConfigPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar)); 
            SelnoRex_Web_Static_Class._DataBaseTypeStr = this.GetConfigValue(ConfigPath + "\\Config.xml", "DataBaseType");
            SelnoRex_Web_Static_Class._SelnoRex_Main_Service_DataBase_ConnStr = this.GetConfigValue(ConfigPath + "\\Config.xml", "MainServerSQLConnStr");
            SelnoRex_Web_Static_Class._SelnoRex_User_DataBase_ConnStr = this.GetConfigValue(ConfigPath + "\\Config.xml", "UserDataBaseSQLConnStr");
            SelnoRex_Web_Static_Class._SelnoRex_UserIcon_DataBase_ConnStr = this.GetConfigValue(ConfigPath + "\\Config.xml", "UserIconDataBaseSQLConnStr");
            SelnoRex_Web_Static_Class._SelnoRex_UserMsg_DataBase_ConnStr = this.GetConfigValue(ConfigPath + "\\Config.xml", "UserMsgDataBaseSQLConnStr");
            // The server name comes from a separate file in the SubConfig folder under that same
            // parent directory.
            SelnoRex_Web_Static_Class._SubServerName = this.GetConfigValue(ConfigPath + "\\SubConfig\\SubConfig.xml", "ServerName");

            // Runs only after every value above has been assigned, so initialization sees the full
            // set of settings.
            SelnoRex_Web_Static_Class.Initialize_DataBase();
        }
    }

    /// <summary>
    /// Reads the whole file into a DataTable with ReadXml and filters it on the ItemName column;
    /// for "DataBaseType" the filter is ItemName='DataBaseType'. It returns the first match's
    /// ItemValue as a string, or null when the file is missing or no row matches.
    /// </summary>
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

    protected void Button1_Click(object sender, EventArgs e)
    {
        // The "4", the two empty strings and ServerVesion are passed unchanged, in the same order
        // as in the later ClientSetUserOnline call.
        int cResult = IxvaVio.SelnoRex_Sub_Service_DataBase_Class.ClientUserLogin(this.txt_UserNo.Text, this.txtUserpass.Text,
                    "4", "", "", SelnoRex_Static_Class.SelnoRex_Standard_Class.ServerVesion);
        
        switch (cResult)
        { 
            case 0:
                this.Session["UserNo"] = this.txt_UserNo.Text;
                this.Session["UserPass"] = this.txtUserpass.Text;
                // Session values are filled before the online call, so they are already set even
                // when that call fails.
                this.Session["UserData"] = IxvaVio.SelnoRex_Sub_Service_DataBase_Class.ClientGetMyInfo(this.txt_UserNo.Text);

                bool bResult = IxvaVio.SelnoRex_Sub_Service_DataBase_Class.ClientSetUserOnline(this.txt_UserNo.Text, 
                    "4", "", "", SelnoRex_Static_Class.SelnoRex_Standard_Class.ServerVesion, "");
                
                if (bResult)
                {
                    // After this redirect the client pages are served instead of this login form.
                    Response.Redirect("Client/Main-Client.aspx");
                }
                else
                {
                    this.Label1.Text = "用户登录失败！";
                }
                break;
            case 1: //用户不存在
                this.Label1.Text = "没有当前用户！";
                break;
            case 2: //已经在线
                this.Label1.Text = "已经登录了！";
                break;
            case 3:
                this.Label1.Text = "连接数据库失败！";
                break;
            // Any return code other than 0 to 3 gets the generic failure text.
            default:
                this.Label1.Text = "登录失败！";
                break;
        }
    }
}
