/*
 * Main window of the server management tool. On load it gives four list views one shared column
 * sorter, sets the window and tray titles, and runs environment checks. It then asks for the lock
 * password, adds firewall exceptions, runs the startup configuration and starts the service before
 * loading settings, license and lists. Whether the service is running decides which controls are
 * enabled: ScanStartOrStopService and Stop_Service keep the start and stop buttons, their menu
 * items and the whole tab control in step. The license counts as valid only when the license
 * file's second line is a valid RSA SHA-1 signature of its first line under the embedded public
 * key, which ReadPublicKey parses by hand from DER. List loading builds items off the UI thread
 * and hands them to the controls through Control.Invoke, using the two delegates declared here.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CysabexStudioClass;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Activation;
using Microsoft.Win32;
using System.ServiceProcess;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography;
using System.Text;

namespace GalroRix
{
    /// <summary>
    /// Signature used to marshal adding a batch of tree nodes onto the UI thread through
    /// Control.Invoke. MyTreeViewAddTreeNodes_Fun matches it.
    /// </summary>
    public delegate void MyTreeViewAddTreeNodes(TreeView tv, TreeNode[] nodes);

    /// <summary>
    /// Signature used with Control.Invoke so a worker thread can pass a queue of prepared items to
    /// a list view. LoadLinkLableList_fun uses it with AddItemToListView_Fun.
    /// </summary>
    public delegate void AddItemToListView(ListView lv, Queue<ListViewItem> llist);

   public partial class MainHome_Controls_Tools : Form
    {
        //启动时，加载用户组织结构
        bool IsLoadCompanyStuct = false;
        //启动时，加载角色列表
        bool IsLoadRoleList = false;
        //启动时，加载在线用户列表
        bool IsLoadOnlineUserList = false;
        //启动时，加载消息组列表
        bool IsLoadMsgGroupList = false;
        //重写 ListBox的排序类
        private ListViewColumnSorterClass lvwColumnSorter;

        //启动时，加载菜单栏目列表
        bool IsLoadLinkLableList = false;

        //是否已授权使用
        bool isLicense = false;

        private IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem 功能GToolStripMenuItem;
        private ToolStripMenuItem 启动服务ToolStripMenuItem;
        private ToolStripMenuItem 停止服务ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem 查看日志ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem 退出ToolStripMenuItem;
        private ToolStripMenuItem 设置ToolStripMenuItem;
        private ToolStripMenuItem 窗口WToolStripMenuItem;
        private ToolStripMenuItem 帮助HToolStripMenuItem;
        private ToolStrip toolStrip1;
        private ToolStripButton btn_StartService;
        private ToolStripButton btn_StopService;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripStatusLabel toolStripStatusLabel2;
        private Panel panel_main;
        private TabControl tabControl1;
        private TabPage tab运行状态;
        private TabPage tab用户管理;
        private ListView listUserList;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private ColumnHeader columnHeader8;
        private ColumnHeader columnHeader9;
        private TreeView treeGroupList;
        private ToolStrip toolStrip3;
        private ToolStripSeparator toolStripSeparator3;
        private TabPage tab相关工具;
        private Button btn_SystemMsg;
        private TabPage tab插件;
        private TabPage tab系统设置;
        private ToolStripSeparator toolStripSeparator9;
        /// <summary>
        /// Tray icon. Load copies the window title into its text, and clicking it makes a hidden
        /// window visible again.
        /// </summary>
        private NotifyIcon notifyIcon1;
        private GroupBox groupBox3;
        private NumericUpDown autoUpdatePort;
        private Label label3;
        private RadioButton _clinet_Upate2;
        private RadioButton _clinet_Upate1;
        private Label label27;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private ToolStripMenuItem 添加部门ToolStripMenuItem;
        private ToolStripMenuItem 添加子部门ToolStripMenuItem;
        private ToolStripButton toolStripButton15;
        private ToolStripButton toolStripButton16;
        private ToolStripButton toolStripButton14;
        private Panel panel1;
        private Splitter splitter1;
        private Panel panel2;
        private ToolStrip toolStrip4;
        private ToolStripDropDownButton toolStripDropDownButton3;
        private ToolStripMenuItem 添加用户ToolStripMenuItem2;
        private ToolStripMenuItem 批量添加ToolStripMenuItem;
        private ToolStripButton toolStripButton17;
        private ToolStripButton toolStripButton19;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripButton toolStripButton3;
        private ToolStripButton toolStripButton10;
        private CheckBox chkClientCreateUser;
        private GroupBox groupBox1;
        private TabPage tab权限管理;
        private CheckBox chk_UserRegisterIsAccess;
        private TabPage tab通讯群组;
        private Button button2;
        private Button btn_ServerConfig_Save;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem 系统设置ToolStripMenuItem;
        private ToolStripMenuItem 用户设置ToolStripMenuItem;
        private ToolStripMenuItem 权限管理ToolStripMenuItem;
        private ToolStripMenuItem 通讯群组设置ToolStripMenuItem;
        private GroupBox groupBox4;
        private TextBox txt_documentPath;
        private Label label5;
        private Label label4;
        private NumericUpDown txt_document_clearTime;
        private Label label6;
        private Label label7;
        private LinkLabel btn_SelectDocumentPath;
        /// <summary>
        /// The only public control field, so code outside this form can reach this image list.
        /// </summary>
        public ImageList imageuserlist;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem 相关工具ToolStripMenuItem;
        private ToolStripMenuItem 插件ToolStripMenuItem;
        private Label label8;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton2;
        private ToolStripButton toolStripButton4;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem 隐藏ToolStripMenuItem;
        private ToolStripMenuItem 显示ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem 最大化ToolStripMenuItem;
        private ToolStripMenuItem 最小化ToolStripMenuItem;
        private ToolStripMenuItem 标准ToolStripMenuItem;
        private Panel panel3;
        private Panel panel4;
        private Splitter splitter2;
        private ToolStrip toolStrip2;
        private ToolStripDropDownButton toolStripDropDownButton2;
        private ToolStripButton toolStripButton5;
        private ToolStripButton toolStripButton6;
        private TreeView treeRoleList;
        private ToolStrip toolStrip5;
        private ToolStripDropDownButton toolStripDropDownButton4;
        private ToolStripButton toolStripButton8;
        private ListView listRoleUserList;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader10;
        private ToolStripMenuItem 指定用户ToolStripMenuItem;
        private ToolStripMenuItem 添加权限ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem 导入布谷鸟2010数据库ToolStripMenuItem1;
        private ListView listOnlineUsList;
        private ColumnHeader coUserName;
        private ColumnHeader coUserStut;
        private ColumnHeader coLoginTime;
        private ColumnHeader coVersion;
        private ColumnHeader coComputerName;
        private ColumnHeader coAtServerName;
        private ToolStrip toolStrip6;
        private ToolStripSeparator toolStripSeparator19;
        private ToolStripButton toolStripButton9;
        private ToolStripButton toolStripButton11;
        private ToolStrip toolStrip7;
        private ToolStripButton toolStripButton22;
        private ToolStripButton toolStripButton12;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripButton toolStripButton13;
        private ListView listMsgGroup;
        private ColumnHeader columnHeader11;
        private ColumnHeader columnHeader15;
        private ColumnHeader columnHeader16;
        private ColumnHeader columnHeader17;
        private ColumnHeader columnHeader12;
        private ColumnHeader columnHeader13;
        private ColumnHeader columnHeader14;
        private ToolStripDropDownButton toolStripDropDownButton5;
        private ToolStripMenuItem 添加群组ToolStripMenuItem;
        private ToolStripMenuItem 导入布谷鸟2010群组ToolStripMenuItem;
        private TextBox txt_OnlineState;
        private TextBox txtUserCount;
        private TabPage tab栏目设置;
        private TabPage tab特别授权;
        private TabPage tab授权功能;
        private ToolStrip toolStrip8;
        private ToolStripButton toolStripButton7;
        private ToolStripButton toolStripButton18;
        private ToolStripButton toolStripButton20;
        private ListView listClientPageSet;
        private ColumnHeader columnHeader18;
        private ColumnHeader columnHeader19;
        private ColumnHeader columnHeader21;
        private ColumnHeader columnHeader22;
        private Panel panel5;
        private GroupBox groupBox15;
        private Label label35;
        private Panel panel7;
        private GroupBox groupBox14;
        private Label label34;
        private Panel panel6;
        private Button button7;
        private LinkLabel linkLabel1;
        private Button button5;
        private GroupBox groupBox7;
        private DateTimePicker date_End;
        private DateTimePicker date_Start;
        private Label label15;
        private Label label16;
        private TextBox txt_email;
        private Label label17;
        private TextBox txt_Tel;
        private TextBox txt_LinkMan;
        private TextBox txt_Postcode;
        private TextBox txt_Address;
        private Label label18;
        private Label label19;
        private Label label20;
        private Label label21;
        private TextBox txt_Title;
        private TextBox txt_CompanyName;
        private Label label22;
        private Label label23;
        private Panel panTT;
        private Label label29;
        private Button button10;
        private GroupBox groupBox9;
        private Button button11;
        private CheckBox chkServerSaveClientMsg;
        private Label label28;
        private ListView listPlugList;
        private ColumnHeader columnHeader20;
        private ColumnHeader columnHeader23;
        private ColumnHeader columnHeader24;
        private ColumnHeader coUserTcpAddress;
        private Button button1;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem 服务器端程序登录密码ToolStripMenuItem;
        private GroupBox groupBox13;
        private Button btn_Apply_SecviceReset;
        /// <summary>
        /// Together with numResetH and chkResetCheck, filled from the saved service-reset settings
        /// by SystemConfigLoad.
        /// </summary>
        private NumericUpDown numResetM;
        private NumericUpDown numResetH;
        private Label label32;
        private Label label33;
        private Label label31;
        private CheckBox chkResetCheck;
        private GroupBox groupBox2;
        private Label label1;
        private NumericUpDown txt_RecodeMsgOutTime;
        private Label label2;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 添加ToolStripMenuItem;
        private ToolStripMenuItem 修改ToolStripMenuItem;
        private ToolStripMenuItem 删除ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripMenuItem 禁用帐号ToolStripMenuItem;
        private ToolStripMenuItem 用户约束ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripMenuItem 取消ToolStripMenuItem;
        private Button btn_BackupDataBase;
        private ToolStripMenuItem 备份ToolStripMenuItem;
        private ToolStripMenuItem 备份数据库ToolStripMenuItem;
        private ToolStripMenuItem 还原数据库ToolStripMenuItem;
        private Button btn_ReDataBase;
        private Button button3;
        private Button button4;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem 添加ToolStripMenuItem1;
        private ToolStripMenuItem 添加部门ToolStripMenuItem1;
        private ToolStripMenuItem 添加子部门ToolStripMenuItem1;
        private ToolStripMenuItem 修改ToolStripMenuItem1;
        private ToolStripMenuItem 删除ToolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem 设置约束ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator17;
        private ToolStripMenuItem 取消ToolStripMenuItem1;
        private Button btn_Restrict;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripMenuItem 导入布谷鸟2010数据库ToolStripMenuItem;
        private GroupBox groupBox5;
        private Label label9;
        private NumericUpDown txt_MulteMsgGroupNum;
        private Label label10;
        private Label label11;
        private TabPage tab帮助信息;
        /// <summary>
        /// Filled from the RTF help file in the startup folder during Load, but only when that file
        /// exists.
        /// </summary>
        private RichTextBox txt_helper;
        private CheckBox chkRoamMsg;
        private CheckBox chk_WebDownload;
        private ToolStripSeparator toolStripSeparator18;
        private ToolStripButton toolStripButton23;
        private GroupBox groupBox6;
        private CheckBox chk_HideTopUser;
        private Label label12;
        private Button button6;
        private Button button8;
        private ToolStripMenuItem 帮助ToolStripMenuItem;

        //公钥
        private string _PublicKey = "MIGdMA0GCSqGSIb3DQEBAQUAA4GLADCBhwKBgQCeH4EwWro0mq0q1VmoU79pPgArZCaJkGUQ9JC4nzv5KtChmDNh5s/KsBWglTqBgYgStAMttidiBNPPYbwr9FRZYUi5rP8v5wSJBgqNrxDUqXIkOvs53aYi1u9sKq64xxhOSRlVyXTCG+ZmcfGror7sEzcaxkyyMM4qxBbGLUN6YwIBAw==";

        //引用锁
        private object listViewLock = new object();

        /// <summary>
        /// 
        /// </summary> 服务器管理主界面
        ///
        public MainHome_Controls_Tools()
        {
            // Creates and lays out the controls held in the fields above. It must run before the
            // Load handler or anything else touches them.
            InitializeComponent();
        }

        //程序加载时
        private void MainHome_Controls_Tools_Load(object sender, EventArgs e)
        {
            // Any exception from a later step lands in the catch below, which shows it. The
            // remaining startup steps are then skipped, so the order of the calls in this block
            // matters.
            try
            {
                //设置排序
                lvwColumnSorter = new ListViewColumnSorterClass();
                // A single sorter instance serves all four lists, so any sort state it keeps is
                // shared between them rather than kept per list.
                listOnlineUsList.ListViewItemSorter = lvwColumnSorter;
                listUserList.ListViewItemSorter = lvwColumnSorter;
                listRoleUserList.ListViewItemSorter = lvwColumnSorter;
                listMsgGroup.ListViewItemSorter = lvwColumnSorter;


                // The version text is appended after a fixed edition marker: a custom title "X"
                // with server version "3.0" gives "X(单服务器版)  V3.0". The tray icon then reuses the
                // same text.
                this.Text = UserCustomVersionClass.GetCustomTitle() + "(单服务器版)  V" + SelnoRex_Static_Class.SelnoRex_Standard_Class.ServerVesion;
                notifyIcon1.Text = this.Text;

                //检测是否存在不安全的组策略
                ScanFIPS();


                //客户自定义DLL设置
                SetCustomVesion();

                //检测程序是否以管理员身份运行
                IsAdmin();

                // The window is made visible before the password prompt, which uses CenterParent
                // and is owned by this form, so it appears over a visible main window.
                this.Show();

                //锁定
                if (!LockPassYN())
                {
                    // Application.Exit only queues the shutdown and does not end this method, so
                    // the return is what stops the firewall, service and list steps from running
                    // after a refused password.
                    Application.Exit();
                    return;
                }

                //执行防火墙设置
                OpenFirPort();

                //启动时的简单配置
                if (!StartConfig())
                {
                    // Same pattern as above: a cancelled startup configuration dialog closes the
                    // program before the service is started.
                    Application.Exit();
                    return;
                }

                //启动服务
                StartService_Fun();

                //首次加载系统设置
                SystemConfigLoad();

                //首次加载
                LoadLicense();

                //加载在线用户列表
                LoadUserOnlineList();

                //加载角色、群组及栏目列表
                LoadRoleList();
                // Role, group and menu lists load after the service start, by which point the tab
                // control has already been enabled or disabled by the service status.
                LoadMsgGroupList();
                LoadLinkLableList();

                //加载帮助文档
                if (System.IO.File.Exists(Application.StartupPath + "\\SelnoRex-Help.rtf"))
                {
                    // RichTextBox.LoadFile without a stream type expects RTF content. A file that
                    // exists but is not RTF throws, and the catch below reports it.
                    this.txt_helper.LoadFile(Application.StartupPath + "\\SelnoRex-Help.rtf");
                }
            }
            catch (Exception ex)
            {
                // Only the message text is shown, so the exception type and stack are lost. The
                // form stays open in whatever state the steps before the failure left it.
                Dialog.ShowMsgBox(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 方法:扫描系统不安全的组策略
        /// </summary>
        private void ScanFIPS()
        {
            // Any exception from this call is taken as a sign that the operating system blocks the
            // operation. The exception message is inserted into the dialog so it can be searched
            // for.
            try
            {
                CysabexStudioClass.CysabexJM.JMout("CysabexStudio2018", "CysabexStudio2018");
            }
            catch (Exception E)
            {
                Dialog.ShowMsgBox("操作系统存在异常！请进行修复，否则程序可能无法正常运行。\n\n解决办法：\n1.请在“百度”、“谷歌”中搜索 “" + E.Message + "”来进行解决。\n2.或者在注册表中搜索所有“FipsAlgorithmPolicy”项，并将“Enabled”设置为 0.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The failure is only reported and startup continues.
                return;
            }
        }

        /// <summary>
        /// 方法:管理员提示
        /// </summary>
        private void IsAdmin()
        {
            // Only a warning: startup goes on even when the tool is not elevated.
            if (!CysabexTools.IsAdministrator())
            {
                Dialog.ShowMsgBox("服务器端管理工具未以管理员身份运行，可能会导致无法配置和连接数据库！\n\nWin7/Vista/Win2008/Win8等操作系统，请按如下步骤操作:\n1.打开程序安装目录;\n2.找到“SelnoRex-Controls-Service-Tools.exe”文件;\n3.鼠标右键->以管理员身份运行。", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// 方法:自定义版本
        /// </summary>
        private void SetCustomVesion()
        {
            // Non-custom builds keep every tab and menu text unchanged.
            if (!UserCustomVersionClass.GetIsCustomVersion())
            {
                return;
            }

            try
            {
                // The plugin tab is always removed in custom builds. The special-license tabs
                // below are removed only when the custom setting reads exactly "N".
                tabControl1.TabPages.Remove(tab插件);

                CysabexStudioClass.Dialog tt = new Dialog();
                tt.ToString("CysabexStudio2010" + UserCustomVersionClass.GetCompany());

                if (UserCustomVersionClass.GetCustomString("特别授权") == "N")
                {
                    tabControl1.TabPages.Remove(tab特别授权);
                    tabControl1.TabPages.Remove(tab授权功能);
                }

                // The custom client name replaces the default product word in three import menu
                // items and one label. If the setting is empty, that word is simply removed from
                // those texts.
                string PageName = UserCustomVersionClass.GetCustomString("客户端名称");
                导入布谷鸟2010数据库ToolStripMenuItem.Text = 导入布谷鸟2010数据库ToolStripMenuItem.Text.Replace("布谷鸟", PageName);
                导入布谷鸟2010数据库ToolStripMenuItem1.Text = 导入布谷鸟2010数据库ToolStripMenuItem1.Text.Replace("布谷鸟", PageName);
                导入布谷鸟2010群组ToolStripMenuItem.Text = 导入布谷鸟2010群组ToolStripMenuItem.Text.Replace("布谷鸟", PageName);

                // The empty catch means an exception at any step above silently skips the steps
                // after it, so the tabs may already be removed while the texts stay unchanged.
                label33.Text = label33.Text.Replace("布谷鸟", PageName);
               
            }
            catch
            {
            }
        }

        /// <summary>
        /// 方法：启动或关闭服务
        /// </summary>
        /// <returns>bool</returns>
        private bool StartService_Fun()
        {  
            //如果服务未运行，则启动服务
            if (!ScanStartOrStopService())
            {
                // The start request targets the controls service, while running state is judged by
                // the main service. The modal StartServiceForm gives the start time before that
                // status is checked.
                CysabexSystemServiceTools.SystemServiceStart("SelnoRex-Controls-Service");

                StartServiceForm ssf = new StartServiceForm();
                // The check after the wait lives in the FormClosed handler, so it runs however the
                // waiting form is closed.
                ssf.FormClosed += new FormClosedEventHandler(ssf_FormClosed);
                ssf.ShowDialog(this);
                ssf.Dispose();
            }

            // Re-reading the status also refreshes the buttons, menu items and tab control, so the
            // UI matches the result even when the service was already running.
            return ScanStartOrStopService();
        }

        void ssf_FormClosed(object sender, FormClosedEventArgs e)
        {
            // If the main service is not running once the waiting form closes, the controls
            // service is stopped again so it is not left half started, and the failure is shown.
            if (CysabexSystemServiceTools.SystemServiceStatus("SelnoRex-Main-Service") != ServiceControllerStatus.Running)
            {
                CysabexSystemServiceTools.SystemServiceStop("SelnoRex-Controls-Service");
                Dialog.ShowMsgBox("服务启动失败!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// 方法:自动监测当前系统是否正在运行服务
        /// </summary>
        /// <returns>bool</returns>
        public bool ScanStartOrStopService()
        {
            //服务的状态
            bool ServiceStatus = false;

            // Only the exact Running state counts. StartPending, StopPending and the other states
            // are all treated as not running.
            if (CysabexSystemServiceTools.SystemServiceStatus("SelnoRex-Main-Service") == ServiceControllerStatus.Running)
            {
                ServiceStatus = true;
            }

            if (ServiceStatus)
            {
                btn_StartService.Enabled = false;
                btn_StopService.Enabled = true;

                // The whole tab control is locked while the service is down, so no setting can be
                // edited without a running service.
                this.tabControl1.Enabled = true;
            }
            else
            {
                btn_StartService.Enabled = true;
                btn_StopService.Enabled = false;

                this.tabControl1.Enabled = false;
            }

            // The menu items copy the button states so both entry points always agree.
            启动服务ToolStripMenuItem.Enabled = btn_StartService.Enabled;
            停止服务ToolStripMenuItem.Enabled = btn_StopService.Enabled;
            return ServiceStatus;
        }

        /// <summary>
        /// 启动服务器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btn_StartService_Click(object sender, EventArgs e)
        {
            // On failure the user may see two messages, one from ssf_FormClosed and this one,
            // because both report the same outcome.
            if (!StartService_Fun())
            {
                Dialog.ShowMsgBox("启动服务失败!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// 停止服务器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_StopService_Click(object sender, EventArgs e)
        {
            // The stop runs only after an explicit Yes. The menu item goes through this handler,
            // so it asks the same question.
            if (Dialog.ShowMsgBox("是否停止服务？", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Stop_Service();
            }
        }

        /// <summary>
        /// Stops the controls service and, on success, puts the UI into the not-running state
        /// directly instead of re-reading the service status.
        /// </summary>
        public bool Stop_Service()
        {
            // On failure the buttons and tabs are left unchanged, so the UI keeps showing the
            // service as running.
            if (!CysabexSystemServiceTools.SystemServiceStop("SelnoRex-Controls-Service"))
            {
                Dialog.ShowMsgBox("停止服务失败!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            btn_StartService.Enabled = true;
            btn_StopService.Enabled = false;
            this.tabControl1.Enabled = false;
            启动服务ToolStripMenuItem.Enabled = btn_StartService.Enabled;
            停止服务ToolStripMenuItem.Enabled = btn_StopService.Enabled;
            return true;
        }

        /// <summary>
        /// 方法:软件启动的简单配置
        /// </summary>
        private bool StartConfig()
        {
            //读取配置文件
            string documentPath = System.Windows.Forms.Application.StartupPath + "\\SelnoRex-Controls-Config.ini";

            // A missing or unreadable config file makes ReadAllText throw. That exception reaches
            // the catch in the Load handler, which shows it and skips every later startup step.
            // The file is read in the system's default ANSI encoding.
            string configText = System.IO.File.ReadAllText(documentPath, System.Text.Encoding.Default).Trim();

            // A config file holding only whitespace counts as empty: startup continues without
            // showing the configuration dialog.
            if (configText == "")
            {
                return true;
            }

            // A non-empty config file opens the configuration dialog. Only an OK result lets
            // startup continue, and any other result makes the caller exit the program.
            StartConfig ConfigForm = new StartConfig();
            if (ConfigForm.ShowDialog(this) == DialogResult.OK)
            {
                ConfigForm.Dispose();
                return true;
            }
            return false;
        }

        //方法:建立防火墙的例外
        private void OpenFirPort()
        {
            // The firewall exceptions are registered for all eight executables before any of them
            // is launched. An exception, for example from Process.Start when an executable is
            // missing, skips every later call in this block.
            try
            {
                //将程序添加至例外
                CysabexTools.FireWallSetException(Application.StartupPath + "\\SelnoRex-Mapping-Port-Service.exe", "布谷鸟端口映射服务");
                // Each executable gets its own exception entry, with a display name passed
                // alongside its path.
                CysabexTools.FireWallSetException(Application.StartupPath + "\\SelnoRex-NetRelay-Service.exe", "布谷鸟数据中转服务");
                CysabexTools.FireWallSetException(Application.StartupPath + "\\SelnoRex-Sub-Info-Service.exe", "布谷鸟辅助服务器信息服务");
                CysabexTools.FireWallSetException(Application.StartupPath + "\\SelnoRex-Sub-Service.exe", "布谷鸟辅助服务器");
                CysabexTools.FireWallSetException(Application.StartupPath + "\\SelnoRex-Document-Info-Service.exe", "布谷鸟文档信息服务");
                CysabexTools.FireWallSetException(Application.StartupPath + "\\SelnoRex-Documents-Service.exe", "布谷鸟文档传输服务");
                CysabexTools.FireWallSetException(Application.StartupPath + "\\SelnoRex-Main-Service.exe", "布谷鸟主控服务器");
                CysabexTools.FireWallSetException(Application.StartupPath + "\\SelnoRex-Main-Service-RemotingService.exe", "布谷鸟主控服务器信息服务");

                //打开端口
                System.Diagnostics.Process.Start(Application.StartupPath + "\\SelnoRex-Mapping-Port-Service.exe", "OpenReport");
                // Each service executable is launched with the argument "OpenReport" and not
                // waited for, so these processes run alongside the rest of startup.
                System.Diagnostics.Process.Start(Application.StartupPath + "\\SelnoRex-NetRelay-Service.exe", "OpenReport");
                System.Diagnostics.Process.Start(Application.StartupPath + "\\SelnoRex-Sub-Info-Service.exe", "OpenReport");
                System.Diagnostics.Process.Start(Application.StartupPath + "\\SelnoRex-Sub-Service.exe", "OpenReport");
                System.Diagnostics.Process.Start(Application.StartupPath + "\\SelnoRex-Document-Info-Service.exe", "OpenReport");
                System.Diagnostics.Process.Start(Application.StartupPath + "\\SelnoRex-Documents-Service.exe", "OpenReport");
                System.Diagnostics.Process.Start(Application.StartupPath + "\\SelnoRex-Main-Service.exe", "OpenReport");
                System.Diagnostics.Process.Start(Application.StartupPath + "\\SelnoRex-Main-Service-RemotingService.exe", "OpenReport");
            }
            catch (Exception E)
            {
                // Errors are shown here rather than passed on, so a firewall or launch failure
                // does not stop the Load handler from continuing.
                Dialog.ShowMsgBox(E.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Imports user data through Import2010, the same handler target as the other import menu
        /// entry.
        /// </summary>
        private void 导入布谷鸟2010数据库ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Import2010();
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // Opens the log viewer as a modal dialog and disposes it once it closes.
            ShowLogInfoForm LogInfo_f = new ShowLogInfoForm();
            LogInfo_f.ShowDialog(this);
            LogInfo_f.Dispose();
        }

        private void 启动服务ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reuses the button handler so the menu path shows the same failure message.
            btn_StartService_Click(sender, e);
        }

        private void 停止服务ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reuses the button handler, including its Yes/No confirmation.
            btn_StopService_Click(sender, e);
        }

        private void 退出ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closes the main form, which ends the program when this is the application's main
            // window.
            this.Close();
        }

        private void 首选配置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the configuration dialog on demand. Unlike StartConfig, its result is ignored.
            StartConfig ConfigForm = new StartConfig();
            ConfigForm.ShowDialog(this);
            ConfigForm.Dispose();
        }

        private void 系统设置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu items below only switch tabs. They do not enable the tab control, which
            // stays locked while the service is down.
            tabControl1.SelectedTab = tab系统设置;
        }

        private void 用户设置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tabControl1.SelectedTab = tab用户管理;
        }

        private void 权限管理ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tabControl1.SelectedTab = tab权限管理;
        }

        private void 通讯群组设置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tabControl1.SelectedTab = tab通讯群组;
        }

        private void 相关工具ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tabControl1.SelectedTab = tab相关工具;
        }

        private void 插件ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // In custom builds the plugin tab has been removed from the control by
            // SetCustomVesion.
            tabControl1.SelectedTab = tab插件;
        }


        /// <summary>
        /// Hides the window completely, including from the taskbar. It comes back through the tray
        /// icon or the show menu item.
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            //隐藏窗体
            this.Visible = false;
        }

        /// <summary>
        /// Any mouse button on the tray icon restores visibility. The window state is left as it
        /// was.
        /// </summary>
        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            // 显示窗体
            this.Visible = true;
        }

        private void 显示ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //显示窗体
            this.Visible = true;
        }

      
        /// <summary>
        /// The three items below set the window state directly, independently of whether the window
        /// is hidden.
        /// </summary>
        private void 最大化ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Maximized;
        }

        private void 最小化ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void 标准ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Normal;
        }

        #region 锁定密码
        /// <summary>
        /// 服务器设置中没有锁定密码时返回true；有则要求输入，相符才返回true
        /// </summary>
        private bool LockPassYN()
        {
            // An empty or missing LockPass setting means no lock, and the prompt is skipped.
            string lockPass = SelnoRex_Server_Static_Class.SelnoRex_Server_Static_ConfigClass.GetConfig("LockPass");
            if (string.IsNullOrEmpty(lockPass))
            {
                return true;
            }
            // The prompt form is built in code. The using block disposes it and the controls added
            // to it, whatever path leaves the block.
            using (Form passForm = new Form())
            {
                TextBox txtPass = new TextBox() { PasswordChar = '*', Location = new System.Drawing.Point(12, 36), Width = 260 };
                Button btnOk = new Button() { Text = "确定", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(116, 68) };
                Button btnCancel = new Button() { Text = "取消", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(197, 68) };
                passForm.Text = "请输入服务器端程序登录密码";
                passForm.ClientSize = new System.Drawing.Size(284, 104);
                passForm.FormBorderStyle = FormBorderStyle.FixedDialog;
                passForm.StartPosition = FormStartPosition.CenterParent;
                passForm.Controls.AddRange(new Control[] { new Label() { Text = "登录密码:", Location = new System.Drawing.Point(12, 12), AutoSize = true }, txtPass, btnOk, btnCancel });
                // Enter triggers OK and Esc triggers Cancel. Both buttons close the dialog through
                // their DialogResult, without click handlers.
                passForm.AcceptButton = btnOk;
                passForm.CancelButton = btnCancel;
                // Cancelling or closing the prompt returns false, which makes the Load handler
                // exit the program.
                if (passForm.ShowDialog(this) != DialogResult.OK)
                {
                    return false;
                }
                // The typed text is hashed by CysabexJM.MD5String and compared with the stored
                // value by exact string equality, so the stored value must be in the same form
                // that method produces. Only one attempt is allowed.
                if (CysabexJM.MD5String(txtPass.Text, true) != lockPass)
                {
                    Dialog.ShowMsgBox("登录密码错误!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region 系统设置
        /// <summary>
        /// 显示已保存的自动重启服务设置
        /// </summary>
        private void SystemConfigLoad()
        {
            // The three values are parsed in order inside one try. A failure on the first leaves
            // the hour and minute fields at their designer values, and NumericUpDown throws for
            // values outside its Minimum–Maximum range.
            try
            {
                // bool.Parse accepts only "True" or "False", ignoring case and surrounding spaces.
                // Any other text throws and is swallowed by the empty catch below.
                chkResetCheck.Checked = bool.Parse(SelnoRex_Controls_Service_Class.SelnoRex_Controls_Service_Static_Class.GetConfig("IsResetService"));
                numResetH.Value = decimal.Parse(SelnoRex_Controls_Service_Class.SelnoRex_Controls_Service_Static_Class.GetConfig("ResetH"));
                numResetM.Value = decimal.Parse(SelnoRex_Controls_Service_Class.SelnoRex_Controls_Service_Static_Class.GetConfig("ResetM"));
            }
            catch
            {
            }
        }
        #endregion

        #region 授权
        /// <summary>
        /// 检查授权文件(第一行为授权内容，第二行为其签名)，签名与公钥相符才算已授权
        /// </summary>
        private void LoadLicense()
        {
            // The flag is cleared first, so any exit below without a successful verification
            // leaves the program unlicensed.
            isLicense = false;
            string licensePath = Application.StartupPath + "\\SelnoRex-License.lic";
            if (!File.Exists(licensePath))
            {
                return;
            }
            try
            {
                // A file with fewer than two lines throws IndexOutOfRangeException at the array
                // access below, and a bad Base64 signature throws FormatException. Both are logged
                // and leave isLicense false.
                string[] lines = File.ReadAllLines(licensePath, Encoding.UTF8);
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                {
                    // The key is parsed by hand from its DER bytes into modulus and exponent, then
                    // imported into the provider.
                    rsa.ImportParameters(ReadPublicKey(Convert.FromBase64String(_PublicKey)));
                    // The first line is re-encoded as UTF-8 without its line break and checked
                    // against the Base64 signature on the second line, using SHA-1 with the
                    // provider's PKCS#1 v1.5 verification.
                    isLicense = rsa.VerifyData(Encoding.UTF8.GetBytes(lines[0]), new SHA1CryptoServiceProvider(), Convert.FromBase64String(lines[1]));
                }
            }
            catch (Exception ex)
            {
                // Only the reason is logged. The user sees no message and the program runs
                // unlicensed.
                SelnoRex_Server_Static_Class.SelnoRex_Server_LogFile_Class.Write_LogFile("授权文件无效:" + ex.Message);
            }
        }

        /// <summary>
        /// 从X.509公钥(SubjectPublicKeyInfo)中取出RSA的模数与指数
        /// </summary>
        private static RSAParameters ReadPublicKey(byte[] der)
        {
            // Walks the structure in order: outer SEQUENCE, AlgorithmIdentifier SEQUENCE, BIT
            // STRING, inner SEQUENCE, then two INTEGERs. A tag mismatch at any step throws a
            // CryptographicException.
            int pos = 0;
            ReadDer(der, ref pos, 0x30);
            int algorithmLength = ReadDer(der, ref pos, 0x30);
            // The algorithm identifier is not inspected. Its whole content is skipped using the
            // length just read.
            pos += algorithmLength;
            ReadDer(der, ref pos, 0x03);
            // Skips the BIT STRING's leading unused-bits byte, so pos lands on the inner SEQUENCE.
            pos++;
            ReadDer(der, ref pos, 0x30);
            RSAParameters p = new RSAParameters();
            // The modulus comes first and the exponent second, matching the RSAPublicKey field
            // order.
            p.Modulus = ReadDerInteger(der, ref pos);
            p.Exponent = ReadDerInteger(der, ref pos);
            return p;
        }

        /// <summary>
        /// Checks the tag byte, then reads a DER length and returns it with pos left at the first
        /// content byte.
        /// </summary>
        private static int ReadDer(byte[] der, ref int pos, byte tag)
        {
            if (der[pos++] != tag)
            {
                throw new CryptographicException("公钥格式错误");
            }
            // A length byte above 0x80 uses the long form: its low bits give how many big-endian
            // length bytes follow. For example, 0x82 0x01 0x0A gives count 2 and length 0x010A =
            // 266.
            int length = der[pos++];
            if (length > 0x80)
            {
                int count = length - 0x80;
                length = 0;
                for (int i = 0; i < count; i++)
                {
                    length = (length << 8) | der[pos++];
                }
            }
            return length;
        }

        /// <summary>
        /// Reads an INTEGER and returns its magnitude bytes without leading zero bytes, which
        /// RSAParameters expects.
        /// </summary>
        private static byte[] ReadDerInteger(byte[] der, ref int pos)
        {
            int length = ReadDer(der, ref pos, 0x02);
            int start = pos;
            // pos moves past the whole encoded integer before the trimming, so the stripped zero
            // bytes are still consumed.
            pos += length;
            // DER puts a 0x00 sign byte in front of a positive value whose top bit is set, so a
            // 129-byte encoding starting with 00 becomes 128 bytes. At least one byte is always
            // kept, so a value such as 0x01 0x00 0x01 keeps all three bytes.
            while (length > 1 && der[start] == 0)
            {
                start++;
                length--;
            }
            byte[] value = new byte[length];
            Array.Copy(der, start, value, 0, length);
            return value;
        }
        #endregion

        #region 列表加载公用
        /// <summary>
        /// 输入框获得焦点时打开输入法
        /// </summary>
        public static void SetIMEInput(object sender)
        {
            ((Control)sender).ImeMode = ImeMode.On;
        }

        /// <summary>
        /// Invoke target matching MyTreeViewAddTreeNodes. AddRange inserts all nodes in one call on
        /// the UI thread.
        /// </summary>
        private void MyTreeViewAddTreeNodes_Fun(TreeView tv, TreeNode[] nodes)
        {
            tv.Nodes.AddRange(nodes);
        }

        /// <summary>
        /// 线程中加载客户端栏目列表
        /// </summary>
        private void LoadLinkLableList_fun()
        {
            // Runs off the UI thread: the items are built here, and only the clear and add steps
            // are sent to the UI thread.
            try
            {
                DataTable dt = SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerLinkLabelGetList();
                // A null table ends the load without touching the list, which then keeps its
                // previous items.
                if (dt == null)
                {
                    IsLoadLinkLableList = false;
                    return;
                }
                Queue<ListViewItem> qq = new Queue<ListViewItem>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    ListViewItem item = new ListViewItem();
                    // The row id becomes the item's Name, so items can be found by key later. The
                    // title is the visible text.
                    item.Name = dt.Rows[i]["LId"].ToString();
                    item.Text = dt.Rows[i]["LTitle"].ToString();
                    item.SubItems.Add(dt.Rows[i]["LLinkAddress"].ToString());
                    item.SubItems.Add(dt.Rows[i]["LType"].ToString());
                    // Only the exact text "1" shows as yes. Any other value, including DBNull,
                    // which turns into an empty string, shows as no.
                    item.SubItems.Add(dt.Rows[i]["LNewWindow"].ToString() == "1" ? "是" : "否");
                    qq.Enqueue(item);
                }
                // The table is disposed once all items are built. The queue holds only the copied
                // text, so the table is no longer needed.
                dt.Dispose();
                // Clearing and adding are two separate Invoke calls, so the list is empty for a
                // moment between them. Invoke blocks until each has run on the UI thread.
                this.Invoke(new MethodInvoker(listClientPageSet.Items.Clear));
                this.Invoke(new AddItemToListView(AddItemToListView_Fun), new object[] { listClientPageSet, qq });
            }
            catch (Exception ex)
            {
                // Exceptions, including an Invoke failure when the form has no window handle yet,
                // are logged with the full stack rather than shown.
                SelnoRex_Server_Static_Class.SelnoRex_Server_LogFile_Class.Write_LogFile("加载栏目列表异常:" + ex.ToString());
            }
            // The flag is cleared on every exit path (null table, exception or success), so it
            // never stays set after this method ends.
            IsLoadLinkLableList = false;
        }
        #endregion
    }
}
