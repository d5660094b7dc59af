/*
 * Drives the tool's message-group screen and import menus through their private handlers, against
 * the same live database the service library uses. Groups are set up and checked through the
 * library's calls, while the tests read the tool's group ListView, its dialogs and its
 * IsLoadMsgGroupList flag. With2010Tables writes one CSV per table beside an empty .mdb file and
 * puts a shell script named mdb-export at the front of PATH. That script prints the CSV for a
 * given file and table, and PATH is restored afterwards. Each import test runs the same import
 * twice and compares the failure log with the rows that already existed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CysabexStudioClass;
using GalroRix;
using IxvaVio.Tests;
using Xunit;
using Sub = IxvaVio.SelnoRex_Sub_Service_DataBase_Class;

namespace Tool.Tests
{
    /// <summary>
    /// Message groups and the 2010 database import, through the tool's handlers.
    /// </summary>
    public class GroupTests
    {
        public GroupTests()
        {
            Db.UseHostSettings();
        }

        private static ListView Groups(MainHome_Controls_Tools tool)
        {
            return Ui.Get<ListView>(tool, "listMsgGroup");
        }

        /// <summary>
        /// The list is read only after IsLoadMsgGroupList is false again following the refresh
        /// click.
        /// </summary>
        private static void Refresh(MainHome_Controls_Tools tool)
        {
            Ui.Click(tool, "toolStripButton13_Click");
            Ui.Until(() => !Ui.Get<bool>(tool, "IsLoadMsgGroupList"));
        }

        [Fact]
        public void RefreshAddModifyDeleteAndFind()
        {
            Ui.Run(() =>
            {
                string owner = Db.NewUser(null);
                string member = Db.NewUser(null);
                string gid = Db.NewId("g");
                Sub.ClientMsgGroupCreate(gid, "旧群" + gid, "", 1, owner);
                MainHome_Controls_Tools tool = Ui.StartTool();
                Ui.Click(tool, "通讯群组设置ToolStripMenuItem_Click");
                // The member is added after the screen has opened, so the member count only shows
                // 2 after the refresh.
                Sub.ClientMsgGroupAddUserTo(gid, owner, new[] { member }, 0);
                Groups(tool).Items[gid].EnsureVisible();
                string later = Db.NewId("g");
                Sub.ClientMsgGroupCreate(later, "后建" + later, "", 1, owner);
                Refresh(tool);
                Assert.True(Groups(tool).Items.ContainsKey(later));
                // The expected columns are id, name, empty detail, creator, member count 2, and
                // then two fixed texts for the group's type and kind.
                Assert.Equal(new[] { gid, "旧群" + gid, "", owner, "2", "普通", "多人通讯" }, Groups(tool).Items[gid].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray());

                string name = "新群" + Guid.NewGuid().ToString("N").Substring(0, 6);
                // The add dialog's handler fills in the name and remark. It then opens the user
                // picker, where searching for the owner's number and selecting that row sets the
                // creator before OK is clicked.
                Ui.OnNextDialog(f => f is MsgGroupAdd, f =>
                {
                    Ui.Get<TextBox>(f, "txtMsgGroupName").Text = name;
                    Ui.Get<TextBox>(f, "txtMsgGroupRemark").Text = "备注";
                    Ui.OnNextDialog(s => s is SelectUserForm, s =>
                    {
                        Ui.Get<TextBox>(s, "txt_Serach").Text = owner;
                        Ui.Call(s, "btn_Serach_LinkClicked", s, null);
                        Ui.Get<ListView>(s, "listSearchUserList").Items[owner].Selected = true;
                        Ui.Click(s, "BtnOk_Click");
                    });
                    Ui.Call(f, "lnkSelectCreator_LinkClicked", f, null);
                    Ui.Click(f, "btn_OK_Click");
                });
                Ui.Click(tool, "toolStripButton20_Click");
                // The tool picks the new group's id itself, so the row is found by its name and
                // its id is taken from the item's Name.
                Ui.Until(() => !Ui.Get<bool>(tool, "IsLoadMsgGroupList") && Groups(tool).Items.Cast<ListViewItem>().Any(i => i.SubItems[1].Text == name));
                ListViewItem added = Groups(tool).Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == name);
                // A member count of 1 means the creator is the only member.
                Assert.Equal(new[] { "备注", owner, "1", "普通", "群组" }, new[] { 2, 3, 4, 5, 6 }.Select(i => added.SubItems[i].Text).ToArray());
                Assert.Single(Sub.ClientMsgGroupGetList(owner).Select("MsgGroupId ='" + added.Name + "'"));

                // Modify works on the selected item, and the dialog opens with the current name
                // filled in.
                Groups(tool).Items[gid].Selected = true;
                Ui.OnNextDialog(f => f is MsgGroupAdd, f =>
                {
                    Assert.Equal("旧群" + gid, Ui.Get<TextBox>(f, "txtMsgGroupName").Text);
                    Ui.Get<TextBox>(f, "txtMsgGroupName").Text = "改名" + gid;
                    Ui.Click(f, "btn_OK_Click");
                });
                Ui.Click(tool, "toolStripButton22_Click");
                Ui.Until(() => !Ui.Get<bool>(tool, "IsLoadMsgGroupList") && Groups(tool).Items[gid].SubItems[1].Text == "改名" + gid);
                Assert.Equal("改名" + gid, Sub.ClientMsgGroupInfo(gid).Rows[0]["MsgGroupName"]);

                // Find is tried once by id and once by name, and each must leave exactly the added
                // group selected.
                foreach (string text in new[] { added.Name, name })
                {
                    Groups(tool).SelectedItems.Clear();
                    Ui.OnNextDialog(f => f is MsgGroupFind, f =>
                    {
                        Ui.Get<TextBox>(f, "txtFind").Text = text;
                        Ui.Click(f, "btn_OK_Click");
                    });
                    Ui.Click(tool, "toolStripButton23_Click");
                    Assert.Equal(new[] { added.Name }, Groups(tool).SelectedItems.Cast<ListViewItem>().Select(i => i.Name).ToArray());
                }

                Groups(tool).SelectedItems.Clear();
                Groups(tool).Items[gid].Selected = true;
                // Delete asks for confirmation. Answering Yes removes the list item, the group row
                // and its members.
                Ui.Answer(DialogResult.Yes);
                Ui.Click(tool, "toolStripButton12_Click");
                Assert.False(Groups(tool).Items.ContainsKey(gid));
                Assert.Equal(0, Sub.ClientMsgGroupInfo(gid).Rows.Count);
                Assert.False(Sub.ClientMsgGroupIsGroupUser(gid, member));
                tool.Close();
            });
        }

        [Fact]
        public void EmptyNameAndFindTextAreRefused()
        {
            Ui.Run(() =>
            {
                // An empty name is refused first, and then a name without a creator. The dialog
                // result stays None, so the form is not dismissed.
                MsgGroupAdd add = new MsgGroupAdd();
                add.Show();
                var texts = Ui.Answer(DialogResult.OK);
                Ui.Click(add, "btn_OK_Click");
                Assert.Equal(new[] { "群组名称不可为空!" }, texts);
                Ui.Get<TextBox>(add, "txtMsgGroupName").Text = "无创建者";
                texts = Ui.Answer(DialogResult.OK);
                Ui.Click(add, "btn_OK_Click");
                Assert.Equal(new[] { "请选择群组创建者!" }, texts);
                Assert.Equal(DialogResult.None, add.DialogResult);
                add.Dispose();

                MsgGroupFind find = new MsgGroupFind();
                find.Show();
                texts = Ui.Answer(DialogResult.OK);
                Ui.Click(find, "btn_OK_Click");
                Assert.Equal(new[] { "请输入群组编号或名称!" }, texts);
                find.Dispose();
            });
        }

        [Fact]
        public void ImportsOfAFileThatIsNoMdb()
        {
            Ui.Run(() =>
            {
                // A text file given an .mdb name.
                string file = Path.Combine(Path.GetTempPath(), "notmdb-" + Guid.NewGuid().ToString("N") + ".mdb");
                File.WriteAllText(file, "这不是数据库");
                MainHome_Controls_Tools tool = Ui.StartTool();
                ChooseFile(file);
                var texts = Ui.Answer(DialogResult.OK);
                // The menu import reports an error message that starts with the import-error text
                // and mentions mdb-export.
                Ui.Click(tool, "导入布谷鸟2010数据库ToolStripMenuItem_Click");
                Assert.StartsWith("导入出现异常!", texts.Single());
                Assert.Contains("mdb-export", texts.Single());

                // The group import dialog reports the same error and leaves its DialogResult at
                // None.
                MsgGroupImport import = new MsgGroupImport();
                import.Show();
                Ui.Get<TextBox>(import, "txtFile").Text = file;
                texts = Ui.Answer(DialogResult.OK);
                Ui.Click(import, "btn_Import_Click");
                Assert.StartsWith("导入出现异常!", texts.Single());
                Assert.Equal(DialogResult.None, import.DialogResult);
                import.Dispose();
                tool.Close();
            });
        }

        /// <summary>
        /// Answers the next file dialog with the file, as a user types its name and clicks Open.
        /// </summary>
        private static void ChooseFile(string file)
        {
            // Matches the next form that has controls. It writes the path into each editable combo
            // box, then clicks the button whose text, with the & mnemonic removed, is Open or
            // contains the Chinese open label.
            Ui.OnNextDialog(f => f.Controls.OfType<Control>().Any(), f =>
            {
                foreach (ComboBox name in All(f).OfType<ComboBox>().Where(c => c.DropDownStyle == ComboBoxStyle.DropDown))
                {
                    name.Text = file;
                }
                All(f).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open" || b.Text.Contains("打开")).PerformClick();
            });
        }

        /// <summary>
        /// Yields every control under parent depth-first, each one before its children.
        /// </summary>
        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c))
                {
                    yield return d;
                }
            }
        }

        /// <summary>
        /// A 2010 database for the body: the test's own mdb-export, first on PATH, prints the CSV of each table, written beside the file.
        /// </summary>
        private static void With2010Tables(Dictionary<string, string> tables, Action<string> body)
        {
            string dir = Path.Combine(Path.GetTempPath(), "mdb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The .mdb file stays empty, and the data lives in files named after it, such as
            // SelnoRexDb.mdb.UserList.csv.
            string file = Path.Combine(dir, "SelnoRexDb.mdb");
            File.WriteAllText(file, "");
            foreach (KeyValuePair<string, string> table in tables)
            {
                File.WriteAllText(file + "." + table.Key + ".csv", table.Value);
            }
            // The script prints "$1.$2.csv", so mdb-export called with the file and WorkGroup
            // prints SelnoRexDb.mdb.WorkGroup.csv.
            File.WriteAllText(Path.Combine(dir, "mdb-export"), "#!/bin/sh\nexec cat \"$1.$2.csv\"\n");
            // The script must be executable before the import can run it. The ':' PATH separator
            // and chmod assume a Unix-like system.
            Process.Start("chmod", "+x \"" + Path.Combine(dir, "mdb-export") + "\"").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            try
            {
                body(file);
            }
            finally
            {
                // Restoring PATH in finally, even when the body throws, keeps the script's folder
                // off PATH for later tests.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        private static string[] FailedRows(string log)
        {
            // Keeps each log line's text after its first "----", so "x----部门:wg1导入失败!" becomes
            // "部门:wg1导入失败!". The file is read with Encoding.Default.
            return File.ReadAllLines(log, Encoding.Default).Select(l => l.Substring(l.IndexOf("----") + 4)).ToArray();
        }

        [Fact]
        public void Import2010TwiceLogsFailedRowsAndGoesOn()
        {
            string top = Db.NewId("wg");
            string sub = Db.NewId("wg");
            string user = Db.NewId("i");
            // The top department's parent column is 1, and the sub department points at top. The
            // user's password column holds MD5String of "pw", so after the import the user logs in
            // with "pw".
            Dictionary<string, string> tables = new Dictionary<string, string>
            {
                { "WorkGroup", "WorkGroupId,PWorkGroupId,WorkGroupName,WorkGroupRemark,SortNum\n" + top + ",1,导入总部,,1\n" + sub + "," + top + ",导入分部,备注,2\n" },
                { "UserList", "UserNo,UserPass,UserTName,UserSex,UserZW,UserRemark,UserTel,UserMobile,UserEmail,UserDetail,WorkGroupId\n"
                    + user + "," + CysabexJM.MD5String("pw", true) + ",导入用户,1,主管,,123,456,a@b.c,," + sub + "\n" }
            };
            With2010Tables(tables, file => Ui.Run(() =>
            {
                MainHome_Controls_Tools tool = Ui.StartTool();
                string log = Path.Combine(Application.StartupPath, "SystemLog", "selnoreximportdata.txt");
                ChooseFile(file);
                var texts = Ui.Answer(DialogResult.OK);
                Ui.Click(tool, "导入布谷鸟2010数据库ToolStripMenuItem_Click");
                // The first import completes without writing a failure log.
                Assert.Equal(new[] { "导入完成!" }, texts);
                Assert.False(File.Exists(log));
                Assert.Equal(0, Sub.ClientUserLogin(user, "pw", "1", "m", "pc", "v"));
                Assert.Equal(new[] { sub }, Sub.ClientGetUserWorkGroupId(user));
                // The parent link survives the import: the sub department's PWorkGroupId is top.
                Assert.Single(Sub.ClientGetWorkGroupList().Select("WorkGroupId ='" + sub + "' And PWorkGroupId ='" + top + "'"));

                ChooseFile(file);
                texts = Ui.Answer(DialogResult.OK);
                Ui.Click(tool, "导入布谷鸟2010数据库ToolStripMenuItem_Click");
                Assert.StartsWith("导入完成!", texts.Single());
                // The second import of the same rows still reports completion, but logs both
                // departments and the user as failed, in import order.
                Assert.Equal(new[] { "部门:" + top + "导入失败!", "部门:" + sub + "导入失败!", "用户:" + user + "导入失败!" }, FailedRows(log));
                tool.Close();
            }));
        }

        [Fact]
        public void MsgGroupImportTwiceKeepsEachMemberOnce()
        {
            string owner = Db.NewUser(null);
            string member = Db.NewUser(null);
            string gid = Db.NewId("g");
            // Both members are existing users. The row with IsAdmin 3 is the one later shown as
            // the group's creator.
            Dictionary<string, string> tables = new Dictionary<string, string>
            {
                { "MsgGroupList", "MsgGroupId,MsgGroupName,MsgGroupDetail,MsgGroupRemark,MsgGroupType\n" + gid + ",导入群,,,1\n" },
                { "MsgGroupUserList", "MsgGroupId,UserNo,IsAdmin\n" + gid + "," + owner + ",3\n" + gid + "," + member + ",0\n" }
            };
            // Reads the group's member numbers straight from the user database, sorted, so they
            // can be compared after each run.
            Func<string[]> members = () => Db.Database("SelnoRex-User-DataBase").DTList("Select UserNo From MsgGroupUserList Where MsgGroupId =@MsgGroupId Order By UserNo",
                new[] { "MsgGroupId" }, new object[] { gid }).Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()).ToArray();
            With2010Tables(tables, file => Ui.Run(() =>
            {
                MainHome_Controls_Tools tool = Ui.StartTool();
                string log = Path.Combine(Application.StartupPath, "SystemLog", "selnorexImportMsgGroup.txt");
                // After each of the two runs the members are exactly owner and member, so the
                // second run adds no duplicates. The group row itself is logged as failed once.
                for (int run = 0; run < 2; run++)
                {
                    List<string> texts = null;
                    Ui.OnNextDialog(f => f is MsgGroupImport, f =>
                    {
                        Ui.Get<TextBox>(f, "txtFile").Text = file;
                        texts = Ui.Answer(DialogResult.OK);
                        Ui.Click(f, "btn_Import_Click");
                    });
                    Ui.Click(tool, "导入布谷鸟2010群组ToolStripMenuItem_Click");
                    Assert.StartsWith("导入完成!", texts.Single());
                    Assert.Equal(new[] { owner, member }.OrderBy(u => u).ToArray(), members());
                }
                // The list is checked only after loading ends and the imported group is present;
                // column 3 is expected to show the owner as creator.
                Ui.Until(() => !Ui.Get<bool>(tool, "IsLoadMsgGroupList") && Groups(tool).Items.ContainsKey(gid));
                Assert.Equal(owner, Groups(tool).Items[gid].SubItems[3].Text);
                Assert.Equal(new[] { "群组:" + gid + "导入失败!" }, FailedRows(log));
                tool.Close();
            }));
        }
    }
}
