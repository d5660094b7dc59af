using System.Drawing;
using System.Windows.Forms;

namespace GalroRix
{
    partial class MainHome_Controls_Tools
    {
        private ToolStripMenuItem 首选配置ToolStripMenuItem;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new MenuStrip();
            this.功能GToolStripMenuItem = new ToolStripMenuItem();
            this.启动服务ToolStripMenuItem = new ToolStripMenuItem();
            this.停止服务ToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator8 = new ToolStripSeparator();
            this.查看日志ToolStripMenuItem = new ToolStripMenuItem();
            this.导入布谷鸟2010数据库ToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.退出ToolStripMenuItem = new ToolStripMenuItem();
            this.设置ToolStripMenuItem = new ToolStripMenuItem();
            this.首选配置ToolStripMenuItem = new ToolStripMenuItem();
            this.窗口WToolStripMenuItem = new ToolStripMenuItem();
            this.隐藏ToolStripMenuItem = new ToolStripMenuItem();
            this.显示ToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.最大化ToolStripMenuItem = new ToolStripMenuItem();
            this.最小化ToolStripMenuItem = new ToolStripMenuItem();
            this.标准ToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator6 = new ToolStripSeparator();
            this.系统设置ToolStripMenuItem = new ToolStripMenuItem();
            this.用户设置ToolStripMenuItem = new ToolStripMenuItem();
            this.权限管理ToolStripMenuItem = new ToolStripMenuItem();
            this.通讯群组设置ToolStripMenuItem = new ToolStripMenuItem();
            this.相关工具ToolStripMenuItem = new ToolStripMenuItem();
            this.插件ToolStripMenuItem = new ToolStripMenuItem();
            this.toolStrip1 = new ToolStrip();
            this.btn_StartService = new ToolStripButton();
            this.btn_StopService = new ToolStripButton();
            this.toolStripButton1 = new ToolStripButton();
            this.toolStripButton2 = new ToolStripButton();
            this.notifyIcon1 = new NotifyIcon(this.components);
            this.imageuserlist = new ImageList(this.components);
            this.tabControl1 = new TabControl();
            this.tab运行状态 = new TabPage();
            this.toolStrip6 = new ToolStrip();
            this.toolStripButton9 = new ToolStripButton();
            this.txt_OnlineState = new TextBox();
            this.listOnlineUsList = new ListView();
            this.tab用户管理 = new TabPage();
            this.toolStrip4 = new ToolStrip();
            this.toolStripDropDownButton3 = new ToolStripDropDownButton();
            this.导入布谷鸟2010数据库ToolStripMenuItem1 = new ToolStripMenuItem();
            this.button2 = new Button();
            this.listUserList = new ListView();
            this.tab权限管理 = new TabPage();
            this.toolStrip2 = new ToolStrip();
            this.toolStripDropDownButton2 = new ToolStripDropDownButton();
            this.添加权限ToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripButton5 = new ToolStripButton();
            this.toolStripButton6 = new ToolStripButton();
            this.treeRoleList = new TreeView();
            this.splitter2 = new Splitter();
            this.toolStrip5 = new ToolStrip();
            this.toolStripDropDownButton4 = new ToolStripDropDownButton();
            this.指定用户ToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripButton8 = new ToolStripButton();
            this.listRoleUserList = new ListView();
            this.tab通讯群组 = new TabPage();
            this.toolStrip7 = new ToolStrip();
            this.toolStripDropDownButton5 = new ToolStripDropDownButton();
            this.添加群组ToolStripMenuItem = new ToolStripMenuItem();
            this.导入布谷鸟2010群组ToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripButton20 = new ToolStripButton();
            this.toolStripButton22 = new ToolStripButton();
            this.toolStripButton12 = new ToolStripButton();
            this.toolStripButton13 = new ToolStripButton();
            this.toolStripButton23 = new ToolStripButton();
            this.listMsgGroup = new ListView();
            this.tab栏目设置 = new TabPage();
            this.listClientPageSet = new ListView();
            this.tab相关工具 = new TabPage();
            this.tab插件 = new TabPage();
            this.tab系统设置 = new TabPage();
            this.groupBox13 = new GroupBox();
            this.chkResetCheck = new CheckBox();
            this.label31 = new Label();
            this.numResetH = new NumericUpDown();
            this.label32 = new Label();
            this.numResetM = new NumericUpDown();
            this.label33 = new Label();
            this.btn_Apply_SecviceReset = new Button();
            this.tab特别授权 = new TabPage();
            this.tab授权功能 = new TabPage();
            this.tab帮助信息 = new TabPage();
            this.txt_helper = new RichTextBox();
            //
            // menuStrip1
            //
            this.功能GToolStripMenuItem.Text = "功能(&G)";
            this.功能GToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.启动服务ToolStripMenuItem, this.停止服务ToolStripMenuItem, this.toolStripSeparator8, this.查看日志ToolStripMenuItem,
                this.导入布谷鸟2010数据库ToolStripMenuItem, this.toolStripSeparator1, this.退出ToolStripMenuItem });
            this.启动服务ToolStripMenuItem.Text = "启动服务";
            this.启动服务ToolStripMenuItem.Click += new System.EventHandler(this.启动服务ToolStripMenuItem_Click);
            this.停止服务ToolStripMenuItem.Text = "停止服务";
            this.停止服务ToolStripMenuItem.Click += new System.EventHandler(this.停止服务ToolStripMenuItem_Click);
            this.查看日志ToolStripMenuItem.Text = "查看日志";
            this.查看日志ToolStripMenuItem.Click += new System.EventHandler(this.toolStripButton1_Click);
            this.导入布谷鸟2010数据库ToolStripMenuItem.Text = "导入布谷鸟2010数据库";
            this.导入布谷鸟2010数据库ToolStripMenuItem.Click += new System.EventHandler(this.导入布谷鸟2010数据库ToolStripMenuItem_Click);
            this.退出ToolStripMenuItem.Text = "退出";
            this.退出ToolStripMenuItem.Click += new System.EventHandler(this.退出ToolStripMenuItem_Click);
            this.设置ToolStripMenuItem.Text = "设置(&S)";
            this.设置ToolStripMenuItem.DropDownItems.Add(this.首选配置ToolStripMenuItem);
            this.首选配置ToolStripMenuItem.Text = "首选配置";
            this.首选配置ToolStripMenuItem.Click += new System.EventHandler(this.首选配置ToolStripMenuItem_Click);
            this.窗口WToolStripMenuItem.Text = "窗口(&W)";
            this.窗口WToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.隐藏ToolStripMenuItem, this.显示ToolStripMenuItem, this.toolStripSeparator5, this.最大化ToolStripMenuItem, this.最小化ToolStripMenuItem,
                this.标准ToolStripMenuItem, this.toolStripSeparator6, this.系统设置ToolStripMenuItem, this.用户设置ToolStripMenuItem, this.权限管理ToolStripMenuItem,
                this.通讯群组设置ToolStripMenuItem, this.相关工具ToolStripMenuItem, this.插件ToolStripMenuItem });
            this.隐藏ToolStripMenuItem.Text = "隐藏";
            this.隐藏ToolStripMenuItem.Click += new System.EventHandler(this.toolStripButton2_Click);
            this.显示ToolStripMenuItem.Text = "显示";
            this.显示ToolStripMenuItem.Click += new System.EventHandler(this.显示ToolStripMenuItem_Click);
            this.最大化ToolStripMenuItem.Text = "最大化";
            this.最大化ToolStripMenuItem.Click += new System.EventHandler(this.最大化ToolStripMenuItem_Click);
            this.最小化ToolStripMenuItem.Text = "最小化";
            this.最小化ToolStripMenuItem.Click += new System.EventHandler(this.最小化ToolStripMenuItem_Click);
            this.标准ToolStripMenuItem.Text = "标准";
            this.标准ToolStripMenuItem.Click += new System.EventHandler(this.标准ToolStripMenuItem_Click);
            this.系统设置ToolStripMenuItem.Text = "系统设置";
            this.系统设置ToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.D1;
            this.系统设置ToolStripMenuItem.Click += new System.EventHandler(this.系统设置ToolStripMenuItem_Click);
            this.用户设置ToolStripMenuItem.Text = "用户设置";
            this.用户设置ToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.D2;
            this.用户设置ToolStripMenuItem.Click += new System.EventHandler(this.用户设置ToolStripMenuItem_Click);
            this.权限管理ToolStripMenuItem.Text = "权限管理";
            this.权限管理ToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.D3;
            this.权限管理ToolStripMenuItem.Click += new System.EventHandler(this.权限管理ToolStripMenuItem_Click);
            this.通讯群组设置ToolStripMenuItem.Text = "通讯群组设置";
            this.通讯群组设置ToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.D4;
            this.通讯群组设置ToolStripMenuItem.Click += new System.EventHandler(this.通讯群组设置ToolStripMenuItem_Click);
            this.相关工具ToolStripMenuItem.Text = "相关工具";
            this.相关工具ToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.D5;
            this.相关工具ToolStripMenuItem.Click += new System.EventHandler(this.相关工具ToolStripMenuItem_Click);
            this.插件ToolStripMenuItem.Text = "插件";
            this.插件ToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.D6;
            this.插件ToolStripMenuItem.Click += new System.EventHandler(this.插件ToolStripMenuItem_Click);
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.功能GToolStripMenuItem, this.设置ToolStripMenuItem, this.窗口WToolStripMenuItem });
            //
            // toolStrip1
            //
            this.btn_StartService.Text = "启动服务";
            this.btn_StartService.Click += new System.EventHandler(this.btn_StartService_Click);
            this.btn_StopService.Text = "停止服务";
            this.btn_StopService.Click += new System.EventHandler(this.btn_StopService_Click);
            this.toolStripButton1.Text = "查看日志";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            this.toolStripButton2.Text = "隐藏";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.btn_StartService, this.btn_StopService, this.toolStripButton1, this.toolStripButton2 });
            //
            // notifyIcon1
            //
            this.notifyIcon1.Icon = SystemIcons.Application;
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseClick += new MouseEventHandler(this.notifyIcon1_MouseClick);
            //
            // imageuserlist
            //
            this.imageuserlist.ColorDepth = ColorDepth.Depth32Bit;
            this.imageuserlist.ImageSize = new Size(16, 16);
            foreach (string key in new string[] { "user", "role1", "role2", "msggroup", "group" })
            {
                this.imageuserlist.Images.Add(key, new Bitmap(16, 16));
            }
            //
            // tab运行状态
            //
            this.toolStripButton9.Text = "刷新";
            this.toolStripButton9.Click += new System.EventHandler(this.toolStripButton9_Click_1);
            this.toolStrip6.Items.Add(this.toolStripButton9);
            this.txt_OnlineState.Dock = DockStyle.Bottom;
            this.txt_OnlineState.ReadOnly = true;
            SetListView(this.listOnlineUsList, new string[] { "用户", "状态", "登录时间", "版本", "计算机名", "所在服务器", "IP地址" });
            this.tab运行状态.Text = "运行状态";
            this.tab运行状态.Controls.AddRange(new Control[] { this.listOnlineUsList, this.txt_OnlineState, this.toolStrip6 });
            //
            // tab用户管理
            //
            this.toolStripDropDownButton3.Text = "导入";
            this.toolStripDropDownButton3.DropDownItems.Add(this.导入布谷鸟2010数据库ToolStripMenuItem1);
            this.导入布谷鸟2010数据库ToolStripMenuItem1.Text = "导入布谷鸟2010数据库";
            this.导入布谷鸟2010数据库ToolStripMenuItem1.Click += new System.EventHandler(this.导入布谷鸟2010数据库ToolStripMenuItem_Click);
            this.toolStrip4.Items.Add(this.toolStripDropDownButton3);
            this.button2.Text = "账号审批";
            this.button2.Dock = DockStyle.Bottom;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            SetListView(this.listUserList, new string[] { "账号", "姓名" });
            this.tab用户管理.Text = "用户管理";
            this.tab用户管理.Controls.AddRange(new Control[] { this.listUserList, this.button2, this.toolStrip4 });
            //
            // tab权限管理
            //
            this.toolStripDropDownButton2.Text = "添加";
            this.toolStripDropDownButton2.DropDownItems.Add(this.添加权限ToolStripMenuItem);
            this.添加权限ToolStripMenuItem.Text = "添加角色";
            this.添加权限ToolStripMenuItem.Click += new System.EventHandler(this.添加权限ToolStripMenuItem_Click);
            this.toolStripButton5.Text = "修改";
            this.toolStripButton5.Click += new System.EventHandler(this.toolStripButton5_Click);
            this.toolStripButton6.Text = "删除";
            this.toolStripButton6.Click += new System.EventHandler(this.toolStripButton6_Click);
            this.toolStrip2.Items.AddRange(new ToolStripItem[] { this.toolStripDropDownButton2, this.toolStripButton5, this.toolStripButton6 });
            this.treeRoleList.Dock = DockStyle.Left;
            this.treeRoleList.Width = 200;
            this.treeRoleList.AllowDrop = true;
            this.treeRoleList.HideSelection = false;
            this.treeRoleList.ImageList = this.imageuserlist;
            this.treeRoleList.AfterSelect += new TreeViewEventHandler(this.treeRoleList_AfterSelect);
            this.treeRoleList.DragEnter += new DragEventHandler(this.treeRoleList_DragEnter);
            this.treeRoleList.DragDrop += new DragEventHandler(this.treeRoleList_DragDrop);
            this.treeRoleList.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.treeRoleList_NodeMouseClick);
            this.treeRoleList.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.treeRoleList_NodeMouseDoubleClick);
            this.splitter2.Dock = DockStyle.Left;
            this.toolStripDropDownButton4.Text = "用户";
            this.toolStripDropDownButton4.DropDownItems.Add(this.指定用户ToolStripMenuItem);
            this.指定用户ToolStripMenuItem.Text = "指定用户";
            this.指定用户ToolStripMenuItem.Click += new System.EventHandler(this.指定用户ToolStripMenuItem_Click);
            this.toolStripButton8.Text = "移除";
            this.toolStripButton8.Click += new System.EventHandler(this.toolStripButton8_Click_1);
            this.toolStrip5.Items.AddRange(new ToolStripItem[] { this.toolStripDropDownButton4, this.toolStripButton8 });
            SetListView(this.listRoleUserList, new string[] { "账号", "姓名", "性别", "职位", "电话" });
            this.listRoleUserList.ItemDrag += new ItemDragEventHandler(this.listRoleUserList_ItemDrag);
            this.tab权限管理.Text = "权限管理";
            this.tab权限管理.Controls.AddRange(new Control[] { this.listRoleUserList, this.toolStrip5, this.splitter2, this.treeRoleList, this.toolStrip2 });
            //
            // tab通讯群组
            //
            this.toolStripDropDownButton5.Text = "添加";
            this.toolStripDropDownButton5.DropDownItems.AddRange(new ToolStripItem[] { this.添加群组ToolStripMenuItem, this.导入布谷鸟2010群组ToolStripMenuItem });
            this.添加群组ToolStripMenuItem.Text = "添加群组";
            this.添加群组ToolStripMenuItem.Click += new System.EventHandler(this.toolStripButton20_Click);
            this.导入布谷鸟2010群组ToolStripMenuItem.Text = "导入布谷鸟2010群组";
            this.导入布谷鸟2010群组ToolStripMenuItem.Click += new System.EventHandler(this.导入布谷鸟2010群组ToolStripMenuItem_Click);
            this.toolStripButton20.Text = "添加群组";
            this.toolStripButton20.Click += new System.EventHandler(this.toolStripButton20_Click);
            this.toolStripButton22.Text = "修改";
            this.toolStripButton22.Click += new System.EventHandler(this.toolStripButton22_Click);
            this.toolStripButton12.Text = "删除";
            this.toolStripButton12.Click += new System.EventHandler(this.toolStripButton12_Click);
            this.toolStripButton13.Text = "刷新";
            this.toolStripButton13.Click += new System.EventHandler(this.toolStripButton13_Click);
            this.toolStripButton23.Text = "查询";
            this.toolStripButton23.Click += new System.EventHandler(this.toolStripButton23_Click);
            this.toolStrip7.Items.AddRange(new ToolStripItem[] { this.toolStripDropDownButton5, this.toolStripButton20, this.toolStripButton22, this.toolStripButton12, this.toolStripButton13, this.toolStripButton23 });
            SetListView(this.listMsgGroup, new string[] { "群组编号", "群组名称", "备注", "创建者", "人数", "级别", "类型" });
            this.tab通讯群组.Text = "通讯群组";
            this.tab通讯群组.Controls.AddRange(new Control[] { this.listMsgGroup, this.toolStrip7 });
            //
            // tab栏目设置
            //
            SetListView(this.listClientPageSet, new string[] { "栏目名称", "链接地址", "类型", "新窗口" });
            this.tab栏目设置.Text = "栏目设置";
            this.tab栏目设置.Controls.Add(this.listClientPageSet);
            this.tab相关工具.Text = "相关工具";
            this.tab插件.Text = "插件";
            //
            // tab系统设置
            //
            this.chkResetCheck.Text = "每天定时重启服务";
            this.chkResetCheck.Location = new Point(16, 24);
            this.chkResetCheck.AutoSize = true;
            this.label31.Text = "时间:";
            this.label31.Location = new Point(16, 56);
            this.label31.AutoSize = true;
            this.numResetH.Location = new Point(60, 54);
            this.numResetH.Maximum = 23;
            this.numResetH.Width = 50;
            this.label32.Text = "时";
            this.label32.Location = new Point(112, 56);
            this.label32.AutoSize = true;
            this.numResetM.Location = new Point(136, 54);
            this.numResetM.Maximum = 59;
            this.numResetM.Width = 50;
            this.label33.Text = "分 (布谷鸟服务将在此时自动重启)";
            this.label33.Location = new Point(188, 56);
            this.label33.AutoSize = true;
            this.btn_Apply_SecviceReset.Text = "应用";
            this.btn_Apply_SecviceReset.Location = new Point(16, 88);
            this.btn_Apply_SecviceReset.Click += new System.EventHandler(this.btn_Apply_SecviceReset_Click);
            this.groupBox13.Text = "自动重启服务";
            this.groupBox13.Location = new Point(8, 8);
            this.groupBox13.Size = new Size(520, 124);
            this.groupBox13.Controls.AddRange(new Control[] { this.chkResetCheck, this.label31, this.numResetH, this.label32, this.numResetM, this.label33, this.btn_Apply_SecviceReset });
            this.tab系统设置.Text = "系统设置";
            this.tab系统设置.Controls.Add(this.groupBox13);
            this.tab特别授权.Text = "特别授权";
            this.tab授权功能.Text = "授权功能";
            //
            // tab帮助信息
            //
            this.txt_helper.Dock = DockStyle.Fill;
            this.txt_helper.ReadOnly = true;
            this.tab帮助信息.Text = "帮助信息";
            this.tab帮助信息.Controls.Add(this.txt_helper);
            //
            // tabControl1
            //
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.TabPages.AddRange(new TabPage[] { this.tab运行状态, this.tab用户管理, this.tab权限管理, this.tab通讯群组, this.tab栏目设置,
                this.tab相关工具, this.tab插件, this.tab系统设置, this.tab特别授权, this.tab授权功能, this.tab帮助信息 });
            //
            // MainHome_Controls_Tools
            //
            this.ClientSize = new Size(900, 600);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainHome_Controls_Tools";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "服务器端管理工具";
            this.Load += new System.EventHandler(this.MainHome_Controls_Tools_Load);
        }

        /// <summary>
        /// 详细信息视图的列表(列头按顺序添加，点击列头排序)
        /// </summary>
        private void SetListView(ListView lv, string[] columns)
        {
            lv.Dock = DockStyle.Fill;
            lv.View = View.Details;
            lv.FullRowSelect = true;
            lv.HideSelection = false;
            lv.SmallImageList = this.imageuserlist;
            foreach (string column in columns)
            {
                lv.Columns.Add(column, 120);
            }
            lv.ColumnClick += new ColumnClickEventHandler(this.listOnlineUsList_ColumnClick);
        }

        #endregion
    }
}
