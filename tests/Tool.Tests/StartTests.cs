/*
 * Covers the tool's start and its everyday screens: the start sequence with service stop and
 * start, the lock password prompt, failed starts, the online user list, the log viewer, restart
 * settings, window and tray commands, and the client link list. Most tests open the tool with
 * Ui.StartTool, call private handlers by name and read private fields through Ui.Get. Dialogs and
 * message boxes are answered by Ui.OnNextDialog and Ui.Answer, registered before the action that
 * shows them. LockPass is cleared in a finally block, so later starts find no stored password.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Windows.Forms;
using CysabexStudioClass;
using GalroRix;
using IxvaVio.Tests;
using Xunit;
using Sub = IxvaVio.SelnoRex_Sub_Service_DataBase_Class;

namespace Tool.Tests
{
    /// <summary>
    /// Start, services, log viewer, online users, restart settings, window commands, link list.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so Db.UseHostSettings runs before every one.
        /// </summary>
        public StartTests()
        {
            Db.UseHostSettings();
        }

        /// <summary>
        /// Starts the tool with the controls service stopped and the firewall log deleted. It then
        /// checks the title, the running Main service, the enabled tabs and the firewall entry, and
        /// ends with a stop through the menu and a start through the button.
        /// </summary>
        [Fact]
        public void StartSequenceAndServices()
        {
            Ui.Run(() =>
            {
                Ui.PrepareInstall();
                CysabexSystemServiceTools.SystemServiceStop("SelnoRex-Controls-Service");
                // Deleting firewall.log first means its contents at the end come from this start
                // alone.
                File.Delete(Path.Combine(CysabexSystemServiceTools.StateFolder, "firewall.log"));
                MainHome_Controls_Tools tool = Ui.StartTool();
                Assert.StartsWith(UserCustomVersionClass.GetCustomTitle(), tool.Text);
                Assert.EndsWith("(单服务器版)  V" + SelnoRex_Static_Class.SelnoRex_Standard_Class.ServerVesion, tool.Text);
                Assert.Equal(ServiceControllerStatus.Running, CysabexSystemServiceTools.SystemServiceStatus("SelnoRex-Main-Service"));
                Assert.True(Ui.Get<TabControl>(tool, "tabControl1").Enabled);
                // Once the services run, the start button is disabled and isLicense is false.
                Assert.False(Ui.Get<ToolStripButton>(tool, "btn_StartService").Enabled);
                Assert.False(Ui.Get<bool>(tool, "isLicense"));
                string firewall = File.ReadAllText(Path.Combine(CysabexSystemServiceTools.StateFolder, "firewall.log"));
                // The firewall line is a display name, a tab, then the Main service executable's
                // full path.
                Assert.Contains("布谷鸟主控服务器\t" + Application.StartupPath + "\\SelnoRex-Main-Service.exe", firewall);

                var texts = Ui.Answer(DialogResult.Yes);
                Ui.Click(tool, "停止服务ToolStripMenuItem_Click");
                Assert.Equal(new[] { "是否停止服务？" }, texts);
                // After a Yes, the Main service is stopped, and the tab control and stop menu item
                // stay disabled until the start button runs again.
                Assert.Equal(ServiceControllerStatus.Stopped, CysabexSystemServiceTools.SystemServiceStatus("SelnoRex-Main-Service"));
                Assert.False(Ui.Get<TabControl>(tool, "tabControl1").Enabled);
                Assert.False(Ui.Get<ToolStripMenuItem>(tool, "停止服务ToolStripMenuItem").Enabled);

                Ui.Click(tool, "btn_StartService_Click");
                Assert.True(Ui.Get<TabControl>(tool, "tabControl1").Enabled);
                Assert.True(Ui.Get<ToolStripMenuItem>(tool, "停止服务ToolStripMenuItem").Enabled);
                tool.Close();
            });
        }

        /// <summary>
        /// With no LockPass stored, LockPassYN returns true without asking. Once an MD5 of a word
        /// is stored, it prompts for a password.
        /// </summary>
        [Fact]
        public void LockPasswordIsAskedOnlyWhenStored()
        {
            Ui.Run(() =>
            {
                MainHome_Controls_Tools tool = Ui.StartTool();
                Assert.True((bool)Ui.Call(tool, "LockPassYN"));
                SelnoRex_Server_Static_Class.SelnoRex_Server_Static_ConfigClass.SaveConfig("LockPass", CysabexJM.MD5String("锁定", true));
                try
                {
                    foreach (string typed in new[] { "错误", "锁定" })
                    {
                        // The prompt is recognised as any form holding a text box, and its accept
                        // button submits the typed text.
                        Ui.OnNextDialog(f => f.Controls.OfType<TextBox>().Any(), f =>
                        {
                            f.Controls.OfType<TextBox>().Single().Text = typed;
                            f.AcceptButton.PerformClick();
                        });
                        var texts = Ui.Answer(DialogResult.OK);
                        // A wrong entry returns false with one error message; the right entry
                        // returns true with no message.
                        Assert.Equal(typed == "锁定", (bool)Ui.Call(tool, "LockPassYN"));
                        Assert.Equal(typed == "锁定" ? new string[0] : new[] { "登录密码错误!" }, texts);
                    }
                }
                finally
                {
                    // Cleared even on failure, so a later start, including this test's first
                    // assertion on a rerun, finds no stored password.
                    SelnoRex_Server_Static_Class.SelnoRex_Server_Static_ConfigClass.SaveConfig("LockPass", "");
                }
                tool.Close();
            });
        }

        [Fact]
        public void FailedStartStepIsShown()
        {
            Ui.Run(() =>
            {
                Ui.PrepareInstall();
                // Without the ini the start fails at one step, shown as a single message that
                // names the file.
                File.Delete(Path.Combine(Application.StartupPath, "SelnoRex-Controls-Config.ini"));
                var texts = Ui.Answer(DialogResult.OK);
                MainHome_Controls_Tools tool = new MainHome_Controls_Tools();
                tool.Show();
                Assert.Contains("SelnoRex-Controls-Config.ini", Assert.Single(texts));
                tool.Close();
            });
        }

        [Fact]
        public void FailedStartStopsTheControlsServiceAgain()
        {
            Ui.Run(() =>
            {
                MainHome_Controls_Tools tool = Ui.StartTool();
                // The services are stopped and the Main service deleted so that StartService_Fun
                // fails. The start form it opens is closed as soon as it appears.
                tool.Stop_Service();
                CysabexSystemServiceTools.SystemServiceDel("SelnoRex-Main-Service");
                Ui.OnNextDialog(f => f is StartServiceForm, f => f.Close());
                var texts = Ui.Answer(DialogResult.OK);
                Assert.False((bool)Ui.Call(tool, "StartService_Fun"));
                Assert.Equal(new[] { "服务启动失败!" }, texts);
                // A failed start leaves the controls service stopped and the tab control disabled.
                Assert.Equal(ServiceControllerStatus.Stopped, CysabexSystemServiceTools.SystemServiceStatus("SelnoRex-Controls-Service"));
                Assert.False(Ui.Get<TabControl>(tool, "tabControl1").Enabled);
                tool.Close();
            });
        }

        [Fact]
        public void OnlineUsersCountLineAndSorting()
        {
            Ui.Run(() =>
            {
                string a = Db.NewUser(null);
                string b = Db.NewUser(null);
                // Sets two users online with states "2" and "5" and their own machine names and
                // addresses, which the list must show as specific texts.
                Sub.ClientSetUserOnline(a, "2", "m", "pcA", "v1", "10.1.1.1");
                Sub.ClientSetUserOnline(b, "5", "m", "pcB", "v1", "10.1.1.2");
                MainHome_Controls_Tools tool = Ui.StartTool();
                Assert.StartsWith("当前在线人数:", Ui.Get<TextBox>(tool, "txt_OnlineState").Text);
                ListView list = Ui.Get<ListView>(tool, "listOnlineUsList");
                Ui.Click(tool, "toolStripButton9_Click_1");
                // Waits until IsLoadOnlineUserList is false so that the refreshed list is read.
                Ui.Until(() => !Ui.Get<bool>(tool, "IsLoadOnlineUserList"));
                ListViewItem itemA = list.Items[a];
                Assert.Equal("名" + a + "(" + a + ")", itemA.Text);
                // Sub-items 1, 3, 4, 5 and 6 hold status, version, machine name, server name and
                // address; sub-item 2 is not checked.
                Assert.Equal(new[] { "正忙", "v1", "pcA", Db.ServerName, "10.1.1.1" }, new[] { 1, 3, 4, 5, 6 }.Select(i => itemA.SubItems[i].Text).ToArray());
                Assert.Equal("手机在线", list.Items[b].SubItems[1].Text);
                int online = Sub.ServerGetOnlineUserList().Rows.Count;
                // The status line shows the online count over the total user count, then a fixed
                // suffix; 3 online out of 40 gives the prefix, 3/40 and the suffix.
                Assert.Equal("当前在线人数:" + online + "/" + SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerGetUserCount() + "             [用户数量无限制]", Ui.Get<TextBox>(tool, "txt_OnlineState").Text);

                // Once b is marked offline, the next refresh drops b's row.
                Sub.ServerUserOutline(b);
                Ui.Click(tool, "toolStripButton9_Click_1");
                Ui.Until(() => !Ui.Get<bool>(tool, "IsLoadOnlineUserList"));
                Assert.False(list.Items.ContainsKey(b));

                // The first click on column 0 sorts names in ascending current-culture order, and
                // a second click reverses that order.
                ColumnClickEventArgs byName = new ColumnClickEventArgs(0);
                Ui.Call(tool, "listOnlineUsList_ColumnClick", list, byName);
                string[] ascending = list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                Assert.Equal(ascending.OrderBy(t => t, StringComparer.CurrentCulture).ToArray(), ascending);
                Ui.Call(tool, "listOnlineUsList_ColumnClick", list, byName);
                Assert.Equal(ascending.Reverse().ToArray(), list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
                tool.Close();
            });
        }

        [Fact]
        public void LogViewerShowsTheChosenLog()
        {
            Ui.Run(() =>
            {
                string mark = Guid.NewGuid().ToString("N");
                // Writes a unique mark to the server log and later picks today's file by its dated
                // name, so the date must not change between the two steps.
                SelnoRex_Server_Static_Class.SelnoRex_Server_LogFile_Class.Write_LogFile(mark);
                MainHome_Controls_Tools tool = Ui.StartTool();
                string shown = null;
                Ui.OnNextDialog(f =>
                {
                    ListBox files = Ui.Get<ListBox>(f, "listLogFiles");
                    // The file name is Server, then the date in the year-month-day pattern with
                    // its unit characters, then .log.
                    files.SelectedItem = "Server" + DateTime.Now.ToString("yyyy年MM月dd日") + ".log";
                    shown = Ui.Get<TextBox>(f, "txtLog").Text;
                    f.Close();
                });
                Ui.Click(tool, "toolStripButton1_Click");
                Assert.Contains(mark, shown);
                tool.Close();
            });
        }

        [Fact]
        public void RestartSettingsSavedAndShownAtNextStart()
        {
            Ui.Run(() =>
            {
                MainHome_Controls_Tools tool = Ui.StartTool();
                // The check box is flipped from the loaded value, so reading the same value at the
                // next start shows it was saved rather than left at its default.
                bool check = !Ui.Get<CheckBox>(tool, "chkResetCheck").Checked;
                Ui.Get<CheckBox>(tool, "chkResetCheck").Checked = check;
                Ui.Get<NumericUpDown>(tool, "numResetH").Value = 3;
                Ui.Get<NumericUpDown>(tool, "numResetM").Value = 45;
                Ui.Click(tool, "btn_Apply_SecviceReset_Click");
                tool.Close();

                // A new tool instance must load the saved flag, hour and minute when it starts.
                MainHome_Controls_Tools again = Ui.StartTool();
                Assert.Equal(check, Ui.Get<CheckBox>(again, "chkResetCheck").Checked);
                Assert.Equal(3, Ui.Get<NumericUpDown>(again, "numResetH").Value);
                Assert.Equal(45, Ui.Get<NumericUpDown>(again, "numResetM").Value);
                again.Close();
            });
        }

        [Fact]
        public void WindowTrayAndMenuCommands()
        {
            Ui.Run(() =>
            {
                MainHome_Controls_Tools tool = Ui.StartTool();
                // This button hides the window, and a left click on the tray icon shows it again.
                Ui.Click(tool, "toolStripButton2_Click");
                Assert.False(tool.Visible);
                Ui.Call(tool, "notifyIcon1_MouseClick", tool, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.True(tool.Visible);
                Ui.Click(tool, "权限管理ToolStripMenuItem_Click");
                // The menu item selects the tab with the matching text.
                Assert.Equal("权限管理", Ui.Get<TabControl>(tool, "tabControl1").SelectedTab.Text);

                Type opened = null;
                // Records and cancels the next dialog of any type, showing that the preferences
                // item opens StartConfig.
                Ui.OnNextDialog(f =>
                {
                    opened = f.GetType();
                    f.DialogResult = DialogResult.Cancel;
                });
                Ui.Click(tool, "首选配置ToolStripMenuItem_Click");
                Assert.Equal(typeof(StartConfig), opened);

                // Exit disposes the tool rather than only hiding it.
                Ui.Click(tool, "退出ToolStripMenuItem_Click");
                Assert.True(tool.IsDisposed);
            });
        }

        [Fact]
        public void LinkList()
        {
            Ui.Run(() =>
            {
                string id = Db.NewId("l");
                // Inserts a link row directly into LinkLabelTable. The tool must list it under its
                // id with the title, the address, the type as text, and an LNewWindow of 1 shown
                // as the yes text.
                Db.Database("SelnoRex-Main-Service-DataBase").InsertData("LinkLabelTable", new[] { "LId", "LTitle", "LLinkAddress", "LType", "LNewWindow" }, new object[] { id, "公司主页", "http://127.0.0.1/", 1, 1 });
                MainHome_Controls_Tools tool = Ui.StartTool();
                ListViewItem item = Ui.Get<ListView>(tool, "listClientPageSet").Items[id];
                Assert.Equal(new[] { "公司主页", "http://127.0.0.1/", "1", "是" }, item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray());
                tool.Close();
            });
        }
    }
}
