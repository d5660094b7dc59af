/*
 * Drives the tool's role management and account approval screens from end to end, calling their
 * private handlers by name through the Ui helper and then checking both the controls and the
 * database. Each test runs its body inside Ui.Run, opens the tool with Ui.StartTool or creates a
 * form directly, and closes or disposes it at the end. Dialogs that a handler opens are answered
 * by Ui.OnNextDialog or Ui.Answer, which must be registered before the click that raises them.
 * AddRole and RoleOfUser are shared helpers: one creates a role through the UI, the other reads a
 * user's role back from the database.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GalroRix;
using IxvaVio.Tests;
using Xunit;
using Server = SelnoRex_Main_DataBase_Class.ServerDatabaseClass;
using Sub = IxvaVio.SelnoRex_Sub_Service_DataBase_Class;

namespace Tool.Tests
{
    /// <summary>
    /// Roles and account approval, through the tool's forms and handlers.
    /// </summary>
    public class RoleTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so Db.UseHostSettings runs before every test
        /// in the class.
        /// </summary>
        public RoleTests()
        {
            Db.UseHostSettings();
        }

        /// <summary>
        /// Looks the role tree up by its control name on every call instead of holding a reference
        /// to it.
        /// </summary>
        private static TreeView Roles(MainHome_Controls_Tools tool)
        {
            return Ui.Get<TreeView>(tool, "treeRoleList");
        }

        /// <summary>
        /// Reads the UserRole column of the first row that ClientGetMyInfo returns, so the user
        /// must exist or Rows[0] throws.
        /// </summary>
        private static string RoleOfUser(string user)
        {
            return Sub.ClientGetMyInfo(user).Rows[0]["UserRole"].ToString();
        }

        /// <summary>
        /// Adds a role through RoleAddForm as the 添加角色 menu item does, waits for the role list's loader, and returns its id.
        /// </summary>
        private static string AddRole(MainHome_Controls_Tools tool, string name)
        {
            // The handler must be registered before the menu click, because that click is what
            // opens RoleAddForm.
            Ui.OnNextDialog(f => f is RoleAddForm, f =>
            {
                Ui.Get<TextBox>(f, "txtRoleName").Text = name;
                Ui.Click(f, "btn_OK_Click");
            });
            Ui.Click(tool, "添加权限ToolStripMenuItem_Click");
            // Blocks until IsLoadRoleList is false again, so the tree has reloaded before it is
            // searched. Single then fails if the name is missing or appears twice, and the node's
            // Name is returned as the role id.
            Ui.Until(() => !Ui.Get<bool>(tool, "IsLoadRoleList"));
            Assert.False(tool.IsDisposed);
            return Roles(tool).Nodes.Cast<TreeNode>().Single(n => n.Text == name).Name;
        }

        /// <summary>
        /// Adds six roles, renames the last one and deletes it, checking the tree and the role
        /// table after each step.
        /// </summary>
        [Fact]
        public void RoleListAddModifyAndDelete()
        {
            Ui.Run(() =>
            {
                MainHome_Controls_Tools tool = Ui.StartTool();
                Ui.Click(tool, "权限管理ToolStripMenuItem_Click");
                // Each name is a fixed prefix plus the first six hex digits of a new GUID, so each
                // run adds names it has not used before.
                string[] names = Enumerable.Range(0, 6).Select(i => "a角色" + Guid.NewGuid().ToString("N").Substring(0, 6)).ToArray();
                string[] ids = names.Select(n => AddRole(tool, n)).ToArray();
                Assert.All(ids, added => Assert.NotNull(Roles(tool).Nodes[added]));
                string name = names[5];
                string id = ids[5];
                // Reads every node's Tag as text. The next line expects the tree to list nodes in
                // descending order of that text: Tags "b","a" pass, while "a","b" fail.
                string[] tags = Roles(tool).Nodes.Cast<TreeNode>().Select(n => n.Tag.ToString()).ToArray();
                Assert.Equal(tags.OrderByDescending(t => t).ToArray(), tags);
                // The default Users role must still be in the tree, with the role1 image,
                // alongside the added roles.
                Assert.Contains(Roles(tool).Nodes.Cast<TreeNode>(), n => n.Name == "Users" && n.ImageKey == "role1");

                // The edit button acts on the selected node. The dialog handler checks that the
                // form opens with the current name before it appends a suffix.
                Roles(tool).SelectedNode = Roles(tool).Nodes[id];
                Ui.OnNextDialog(f => f is RoleAddForm, f =>
                {
                    Assert.Equal(name, Ui.Get<TextBox>(f, "txtRoleName").Text);
                    Ui.Get<TextBox>(f, "txtRoleName").Text = name + "改";
                    Ui.Click(f, "btn_OK_Click");
                });
                Ui.Click(tool, "toolStripButton5_Click");
                Assert.Equal(name + "改", Roles(tool).Nodes[id].Text);
                // A DataTable.Select filter on both RoleId and the new name shows that the rename
                // reached the role table as exactly one row.
                Assert.Single(Server.ServerUserRoleGetTable().Select("RoleId ='" + id + "' And RoleName ='" + name + "改'"));

                // Answers Yes to the delete confirmation and records its text so the exact prompt
                // can be checked.
                var answers = Ui.Answer(DialogResult.Yes);
                Ui.Click(tool, "toolStripButton6_Click");
                Assert.Equal(new[] { "是否删除当前角色?" }, answers);
                Assert.Null(Roles(tool).Nodes[id]);
                Assert.Empty(Server.ServerUserRoleGetTable().Select("RoleId ='" + id + "'"));
                tool.Close();
            });
        }

        /// <summary>
        /// With the default Users role selected, the delete button shows a refusal and keeps the
        /// node. The edit button opens RoleAddForm with its OK button disabled and shows a warning.
        /// </summary>
        [Fact]
        public void DefaultRolesAreNotChangedOrDeleted()
        {
            Ui.Run(() =>
            {
                MainHome_Controls_Tools tool = Ui.StartTool();
                Roles(tool).SelectedNode = Roles(tool).Nodes["Users"];
                var refused = Ui.Answer(DialogResult.OK);
                Ui.Click(tool, "toolStripButton6_Click");
                Assert.Equal(new[] { "默认角色不允许删除!" }, refused);
                Assert.NotNull(Roles(tool).Nodes["Users"]);

                // okEnabled starts as true, so the assertion below fails if the dialog never
                // opens.
                bool okEnabled = true;
                var warned = Ui.Answer(DialogResult.OK);
                Ui.OnNextDialog(f => f is RoleAddForm, f =>
                {
                    okEnabled = Ui.Get<Button>(f, "btn_OK").Enabled;
                    // Setting DialogResult on a modal form closes it, which hands control back to
                    // the edit handler.
                    f.DialogResult = DialogResult.Cancel;
                });
                Ui.Click(tool, "toolStripButton5_Click");
                Assert.False(okEnabled);
                Assert.Equal(new[] { "默认角色不允许修改!" }, warned);
                // The role table must still hold Users with IsDefault set to 1.
                Assert.Single(Server.ServerUserRoleGetTable().Select("RoleId ='Users' And IsDefault =1"));
                tool.Close();
            });
        }

        /// <summary>
        /// Creates a workgroup with two users and assigns both to a first role through
        /// SelectUserForm. It then removes one user back to Users and moves the other to a second
        /// role by a simulated drag onto that role's tree node.
        /// </summary>
        [Fact]
        public void AssignRemoveAndDropUsers()
        {
            Ui.Run(() =>
            {
                string mark = Guid.NewGuid().ToString("N").Substring(0, 6);
                string wg = Db.NewWorkGroup("财务部" + mark);
                string[] users = { Db.NewUser(wg), Db.NewUser(wg) };
                Sub.ClientModifyUserDetail(users[0], "pw", "");
                MainHome_Controls_Tools tool = Ui.StartTool();
                Ui.Click(tool, "权限管理ToolStripMenuItem_Click");
                string first = AddRole(tool, "b" + mark);
                string second = AddRole(tool, "c" + mark);
                Assert.NotNull(Roles(tool).Nodes[first]);
                Roles(tool).SelectedNode = Roles(tool).Nodes[first];

                string[] found = null;
                Ui.OnNextDialog(f => f is SelectUserForm, f =>
                {
                    Ui.Get<TextBox>(f, "txt_Serach").Text = users[0].Substring(0, 6);
                    Ui.Call(f, "btn_Serach_LinkClicked", f, null);
                    ListView result = Ui.Get<ListView>(f, "listSearchUserList");
                    found = users.Where(u => result.Items.ContainsKey(u)).ToArray();
                    ListView chosen = Ui.Get<ListView>(f, "listSelectItems");
                    // choose searches for each user by full id and checks that the fifth column
                    // shows the workgroup name in brackets with a trailing space. It then adds all
                    // results and must end with exactly two chosen entries. It runs again after
                    // each removal, so every remove button starts from a full list.
                    Action choose = () =>
                    {
                        foreach (string u in users)
                        {
                            Ui.Get<TextBox>(f, "txt_Serach").Text = u;
                            Ui.Call(f, "btn_Serach_LinkClicked", f, null);
                            Assert.Equal("[财务部" + mark + "] ", result.Items[u].SubItems[4].Text);
                            Ui.Click(f, "btn_AddAll_Click");
                        }
                        Assert.Equal(2, chosen.Items.Count);
                    };
                    choose();
                    // Every chosen item is selected, so the single-remove button is expected to
                    // empty the list.
                    foreach (ListViewItem item in chosen.Items)
                    {
                        item.Selected = true;
                    }
                    Ui.Click(f, "btn_RemoveOne_Click");
                    Assert.Empty(chosen.Items);
                    choose();
                    Ui.Click(f, "btn_RemoveAll_Click");
                    Assert.Empty(chosen.Items);
                    choose();
                    Ui.Click(f, "BtnOk_Click");
                });
                // This menu item opens SelectUserForm. After OK, the tool's member list must hold
                // both users, ordered by id, and the database must give them the first role.
                Ui.Click(tool, "指定用户ToolStripMenuItem_Click");
                ListView members = Ui.Get<ListView>(tool, "listRoleUserList");
                Assert.Equal(users.OrderBy(u => u).ToArray(), members.Items.Cast<ListViewItem>().Select(i => i.Name).ToArray());
                Assert.Equal(first, RoleOfUser(users[1]));

                members.Items[users[0]].Selected = true;
                // After a Yes, the removed user falls back to the Users role and leaves the member
                // list.
                var answers = Ui.Answer(DialogResult.Yes);
                Ui.Click(tool, "toolStripButton8_Click_1");
                Assert.Equal(new[] { "移除后，用户将自动设为普通用户角色。是否继续？" }, answers);
                Assert.Equal("Users", RoleOfUser(users[0]));
                Assert.False(members.Items.ContainsKey(users[0]));

                TreeNode target = Roles(tool).Nodes[second];
                // DragEventArgs takes screen coordinates, so a point two pixels inside the target
                // node's bounds is converted with PointToScreen.
                Point onTarget = Roles(tool).PointToScreen(new Point(target.Bounds.X + 2, target.Bounds.Y + 2));
                // The payload is a FileDrop string array whose single entry is the CysabexUserNo:
                // prefix followed by the user id.
                DataObject data = new DataObject(DataFormats.FileDrop, new[] { "CysabexUserNo:" + users[1] });
                DragEventArgs drag = new DragEventArgs(data, 0, onTarget.X, onTarget.Y, DragDropEffects.Move, DragDropEffects.None);
                // DragEnter runs first, so the Move effect it sets can be checked before DragDrop
                // receives the same arguments.
                Ui.Call(tool, "treeRoleList_DragEnter", Roles(tool), drag);
                Assert.Equal(DragDropEffects.Move, drag.Effect);
                Ui.Call(tool, "treeRoleList_DragDrop", Roles(tool), drag);
                Assert.Equal(second, RoleOfUser(users[1]));
                // users[0] was removed earlier and users[1] has now moved, so the first role's
                // member list is empty.
                Assert.Empty(members.Items);
                tool.Close();
            });
        }

        /// <summary>
        /// Saves a role's item settings through RoleAddForm, then reads them back in a new form
        /// opened for the same role.
        /// </summary>
        [Fact]
        public void RoleItemsRoundTrip()
        {
            Ui.Run(() =>
            {
                string id = Db.NewId("r");
                Server.ServerUserRoleAdd(id, "项目" + id);
                RoleAddForm add = new RoleAddForm { _SelectRoleId = id, _SelectRoleName = "项目" + id };
                add.Show();
                // Collects the check boxes of the four group boxes in a fixed order, so the saved
                // and loaded arrays line up index by index.
                CheckBox[] boxes = new[] { "groupBox1", "groupBox2", "groupBox3", "groupBox4" }.SelectMany(g => Ui.Get<GroupBox>(add, g).Controls.OfType<CheckBox>()).ToArray();
                for (int i = 0; i < boxes.Length; i++)
                {
                    // Boxes at even positions are checked and those at odd positions cleared; five
                    // boxes give true, false, true, false, true. A load that ignores or shifts the
                    // saved values then fails the comparison.
                    boxes[i].Checked = i % 2 == 0;
                }
                Ui.Get<CheckBox>(add, "chk_sendfile").Checked = true;
                Ui.Get<CheckBox>(add, "chk_netDisk").Checked = true;
                Ui.Get<NumericUpDown>(add, "txtSendFileSize").Value = 1234;
                Ui.Get<NumericUpDown>(add, "txtNetDiskSize").Value = 4321;
                bool[] saved = boxes.Select(b => b.Checked).ToArray();
                Ui.Click(add, "btn_OK_Click");
                // btn_OK_Click must have set DialogResult to OK for the save to count as done.
                Assert.Equal(DialogResult.OK, add.DialogResult);
                add.Dispose();

                RoleAddForm again = new RoleAddForm { _SelectRoleId = id, _SelectRoleName = "项目" + id };
                again.Show();
                CheckBox[] loaded = new[] { "groupBox1", "groupBox2", "groupBox3", "groupBox4" }.SelectMany(g => Ui.Get<GroupBox>(again, g).Controls.OfType<CheckBox>()).ToArray();
                Assert.Equal(saved, loaded.Select(b => b.Checked).ToArray());
                Assert.Equal(1234, Ui.Get<NumericUpDown>(again, "txtSendFileSize").Value);
                Assert.Equal(4321, Ui.Get<NumericUpDown>(again, "txtNetDiskSize").Value);
                // The stored row is found by using the send-file box's Tag as RoleItemName, and
                // its value must be the text True.
                Assert.Equal("True", Sub.ClientUserRoleGet(id).Select("RoleItemName ='" + Ui.Get<CheckBox>(again, "chk_sendfile").Tag + "'")[0]["RoleItemValue"]);
                again.Dispose();
            });
        }

        /// <summary>
        /// Registers two users while registration needs approval. It passes one and refuses the
        /// other in UserAuditingTools, then checks login and the user test afterwards.
        /// </summary>
        [Fact]
        public void AccountApproval()
        {
            Ui.Run(() =>
            {
                // Registration is set to need approval, and Sub's private static _userState is set
                // to "0" through reflection, both before the users are created.
                IxvaVio.IxvaVio.SaveConfig("ClientRegisterUserIsAccess", "False");
                typeof(Sub).GetField("_userState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, "0");
                string waiting = Db.NewId("w");
                string refused = Db.NewId("w");
                string wg = Db.NewWorkGroup("待审部");
                // ClientCreateNewUser must return 2 for both users, and a login by the waiting
                // user must return 1 before approval.
                Assert.Equal(2, Sub.ClientCreateNewUser(waiting, "pw", "待审核", 1, 0, "", wg));
                Assert.Equal(2, Sub.ClientCreateNewUser(refused, "pw", "被拒绝", 2, 0, "", wg));
                Assert.Equal(1, Sub.ClientUserLogin(waiting, "pw", "1", "m", "pc", "v"));

                MainHome_Controls_Tools tool = Ui.StartTool();
                Ui.OnNextDialog(f => f is UserAuditingTools, f =>
                {
                    ListView list = Ui.Get<ListView>(f, "listAuditing");
                    // Every column of the waiting user's row is checked, from the id through to
                    // the workgroup name.
                    Assert.Equal(new[] { waiting, "待审核", "男", "保密", "", "待审部" }, list.Items[waiting].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray());
                    list.Items[waiting].Checked = true;
                    Ui.Click(f, "btn_Pass_Click");
                    // Passing removes the checked row from the list. Refusing asks a question,
                    // answered Yes here, and then removes that row too.
                    Assert.False(list.Items.ContainsKey(waiting));
                    list.Items[refused].Checked = true;
                    Ui.Answer(DialogResult.Yes);
                    Ui.Click(f, "btn_Refuse_Click");
                    Assert.False(list.Items.ContainsKey(refused));
                    f.Close();
                });
                Ui.Click(tool, "button2_Click");
                // After approval the same login returns 0, and ClientUserTest returns 0 for the
                // refused id.
                Assert.Equal(0, Sub.ClientUserLogin(waiting, "pw", "1", "m", "pc", "v"));
                Assert.Equal(0, Sub.ClientUserTest(refused));
                tool.Close();
            });
        }
    }
}
