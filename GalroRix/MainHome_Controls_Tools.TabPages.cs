/*
 * Implements the tool tabs of the main control form. It saves the automatic service-restart
 * settings, imports departments and users from a legacy Access database, and manages roles through
 * a role tree and a list of each role's users. Users can be assigned to a role by menu or by
 * dragging them onto a role, and removed from a role. The online-user, message-group and shortcut
 * lists are loaded on background threads. Each load is guarded by its own IsLoad flag. The
 * online-user and message-group loaders update their list views on the UI thread: they refresh
 * matching items in place, drop stale ones, and add the remaining new items in one batch under
 * listViewLock. A single lvwColumnSorter holds the sort column and order used when a column header
 * is clicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using System.IO;
using System.ServiceProcess;

using System.DirectoryServices;

using System.Threading;

namespace GalroRix
{
    public partial class MainHome_Controls_Tools : Form
    {
        #region 自动重启服务与定时设置
        /// <summary>
        /// 应用重启与定时设置
        /// </summary>
        private void btn_Apply_SecviceReset_Click(object sender, EventArgs e)
        {
            // Each setting is written by its own SaveConfig call under its own key, so nothing
            // here ties the three values together. The checkbox state is stored as the text "True"
            // or "False", and the hour and minute as the decimal text of the NumericUpDown values;
            // an hour of 3 is saved as "3".
            SelnoRex_Controls_Service_Class.SelnoRex_Controls_Service_Static_Class.SaveConfig("IsResetService", chkResetCheck.Checked.ToString());

            SelnoRex_Controls_Service_Class.SelnoRex_Controls_Service_Static_Class.SaveConfig("ResetH", numResetH.Value.ToString());

            SelnoRex_Controls_Service_Class.SelnoRex_Controls_Service_Static_Class.SaveConfig("ResetM", numResetM.Value.ToString());
        }
        #endregion

        #region 导入布谷2010数据
        /// <summary>
        /// 导入2010数据
        /// </summary>
        private void Import2010()
        {
            // The user picks the source Access database. Cancelling the dialog ends the import
            // before anything, including the failure log, is touched.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "*.mdb|*.mdb";
            // The suggested name only pre-fills the dialog. The path actually opened is whatever
            // FileName holds after the dialog closes, which may be in any folder.
            dlg.FileName = "SelnoRexDb.mdb";
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // File.Delete does not throw when the file is missing. Each import therefore starts
            // with an empty log, kept in the install folder's SystemLog as MsgGroupImport keeps its own.
            string tfile = Application.StartupPath + "\\SystemLog\\selnoreximportdata.txt";
            System.IO.Directory.CreateDirectory(Application.StartupPath + "\\SystemLog");
            System.IO.File.Delete(tfile);

            CysabexStudioClass.Data.OleDBb odb = null;
            try
            {
                // The Jet 4.0 OLE DB provider reads the legacy .mdb file, and the chosen path goes
                // directly into the connection string.
                odb = new CysabexStudioClass.Data.OleDBb("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dlg.FileName);

                // Departments are imported before any user, so every department add has already
                // been attempted by the time a user is added with its WorkGroupId. A false result
                // only writes a log line. An exception such as int.Parse failing on SortNum leaves
                // the loop and ends the whole import in the outer catch.
                DataTable dt = odb.DTList("Select * From WorkGroup");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (!SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerWorkGroupAdd(dt.Rows[i]["WorkGroupId"].ToString(), dt.Rows[i]["PWorkGroupId"].ToString(), dt.Rows[i]["WorkGroupName"].ToString(), dt.Rows[i]["WorkGroupRemark"].ToString(), int.Parse(dt.Rows[i]["SortNum"].ToString())))
                    {
                        // Log lines use Encoding.Default, which is the system ANSI code page on
                        // .NET Framework. AppendAllText creates the file on the first failure and
                        // adds one line per failed row after that.
                        System.IO.File.AppendAllText(tfile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "----" + "部门:" + dt.Rows[i]["WorkGroupId"].ToString() + "导入失败!\r\n", Encoding.Default);
                    }
                }
                dt.Dispose();
                dt = odb.DTList("Select * From UserList");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The user number is read before the inner try so that the catch can name the
                    // user in its warning.
                    string tUserid = dt.Rows[i]["UserNo"].ToString();
                    try
                    {
                        // A user number that fails the character check is logged as a failure and
                        // skipped without any call to the server.
                        if (!CysabexStudioClass.CysabexTools.IsChineseOrLetterOrNumeric(tUserid))
                        {
                            System.IO.File.AppendAllText(tfile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "----" + "用户:" + dt.Rows[i]["UserNo"].ToString() + "导入失败!\r\n", Encoding.Default);
                            continue;
                        }
                        // UserSex must parse as an int; bad text throws into the per-user catch
                        // below, so only that user is lost. The 0, the "5" and the two empty
                        // strings are the same for every imported user. The user's single
                        // WorkGroupId is wrapped in a one-element array.
                        if (!SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerUserImport(dt.Rows[i]["UserNo"].ToString(), dt.Rows[i]["UserPass"].ToString(), dt.Rows[i]["UserTName"].ToString(), int.Parse(dt.Rows[i]["UserSex"].ToString()), 0, dt.Rows[i]["UserZW"].ToString(), "5", dt.Rows[i]["UserRemark"].ToString(), dt.Rows[i]["UserTel"].ToString(), dt.Rows[i]["UserMobile"].ToString(), dt.Rows[i]["UserEmail"].ToString(), "", "", dt.Rows[i]["UserDetail"].ToString(), new string[] { dt.Rows[i]["WorkGroupId"].ToString() }))
                        {
                            System.IO.File.AppendAllText(tfile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "----" + "用户:" + dt.Rows[i]["UserNo"].ToString() + "导入失败!\r\n", Encoding.Default);
                        }
                    }
                    catch
                    {
                        // An exception for one user shows a warning naming that user, and the
                        // import moves on to the next row. Each such warning must be closed before
                        // the next user is tried, so many bad rows mean many dialogs.
                        CysabexStudioClass.Dialog.ShowMsgBox("用户导入出现异常! [" + tUserid + "]", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        continue;
                    }
                }
                string tlog = "";
                // The log was deleted at the start and is created only by a failure, so its
                // existence means at least one department or user failed.
                if (System.IO.File.Exists(tfile))
                {
                    // Opens the log with whatever program the shell has associated with .txt
                    // files; where none can open it, the message below names the log instead.
                    try
                    {
                        System.Diagnostics.Process.Start(tfile);
                    }
                    catch
                    {
                        tlog = "\n失败记录见:" + tfile;
                    }
                }
                // The status tab is brought to the front before the completion message, whether or
                // not anything failed.
                tabControl1.SelectedTab = tab运行状态;
                CysabexStudioClass.Dialog.ShowMsgBox("导入完成!" + tlog, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                // This catch is reached by failures to open the database, to read either table, or
                // to parse a department row, and it ends the import. Departments and users already
                // added stay on the server.
                CysabexStudioClass.Dialog.ShowMsgBox("导入出现异常!\n" + ex.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion

        #region 权限类型...
        /// <summary>
        /// 加载权限
        /// </summary>
        private void LoadRoleList()
        {
            // IsLoadRoleList stops a second load from starting while one is running. The worker
            // clears it when it finishes, including on the path where the query returns null.
            if (IsLoadRoleList)
            {
                return;
            }
            IsLoadRoleList = true;
            // The load runs on a background thread, so the process does not wait for it on exit.
            // Every control access in the worker goes through Invoke or BeginInvoke.
            Thread LoadRoleThread = new Thread(new ParameterizedThreadStart(LoadRoleList_Fun));
            LoadRoleThread.IsBackground = true;
            LoadRoleThread.Start();
        }
        /// <summary>
        /// 线程中加载权限
        /// </summary>
        private void LoadRoleList_Fun(object obj)
        {
            try
            {
                // The tree is cleared on the UI thread before the query. It therefore stays empty
                // while the server call runs, and also when the call fails.
                this.Invoke(new MethodInvoker(treeRoleList.Nodes.Clear));

                DataTable dt = SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerUserRoleGetTable();
                if (dt == null)
                {
                    IsLoadRoleList = false;
                    return;
                }

                Queue<TreeNode> qq = new Queue<TreeNode>();

                // Default roles (IsDefault = 1) are taken first, and Select returns them sorted by
                // RoleName.
                DataRow[] mydr = dt.Select("IsDefault =1", "RoleName");
                for (int i = 0; i < mydr.Length; i++)
                {
                    TreeNode node = new TreeNode();
                    node.Name = mydr[i]["RoleId"].ToString();
                    node.Text = mydr[i]["RoleName"].ToString();
                    // Convert.ToInt32 normalises IsDefault, so a bit or Boolean column gives "1"
                    // or "0". That text is stored as the node's Tag, which modif_role and the
                    // delete button read back later.
                    string tIsDefault = Convert.ToInt32(mydr[i]["IsDefault"]).ToString();
                    node.Tag = tIsDefault;
                    if (tIsDefault == "1")
                    {
                        node.ImageKey = "role1";
                    }
                    else
                    {
                        node.ImageKey = "role2";
                    }
                    node.SelectedImageKey = node.ImageKey;
                    qq.Enqueue(node);
                    // Each default row is deleted as soon as its node is built. AcceptChanges
                    // below then removes those rows from the table, so the second loop sees only
                    // the other roles, in the table's own order. For example, with B, A (default)
                    // and C (default), the tree shows A, C, B. Without AcceptChanges, rows marked
                    // deleted would still be counted, and reading them would throw.
                    mydr[i].Delete();
                }
                dt.AcceptChanges();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    TreeNode node = new TreeNode();
                    node.Name = dt.Rows[i]["RoleId"].ToString();
                    node.Text = dt.Rows[i]["RoleName"].ToString();
                    string tIsDefault = Convert.ToInt32(dt.Rows[i]["IsDefault"]).ToString();
                    node.Tag = tIsDefault;
                    if (tIsDefault == "1")
                    {
                        node.ImageKey = "role1";
                    }
                    else
                    {
                        node.ImageKey = "role2";
                    }
                    node.SelectedImageKey = node.ImageKey;
                    qq.Enqueue(node);
                }
                // The queue is copied into an array so that all nodes can be handed to the UI
                // thread in one call.
                TreeNode[] tn = new TreeNode[qq.Count];
                for (int i = 0; i < tn.Length; i++)
                {
                    tn[i] = qq.Dequeue();
                }
                // BeginInvoke followed at once by EndInvoke runs MyTreeViewAddTreeNodes_Fun on the
                // UI thread with the tree and the node array. The worker blocks until that call
                // finishes, so the selection below sees its result.
                IAsyncResult asy = this.BeginInvoke(new MyTreeViewAddTreeNodes(MyTreeViewAddTreeNodes_Fun), new object[] { treeRoleList, tn });
                this.EndInvoke(asy);
                // Selecting the first node raises AfterSelect, which loads that role's users. If
                // the role table has no rows, Nodes[0] throws and the catch below logs it.
                this.Invoke(new MethodInvoker(delegate { treeRoleList.SelectedNode = treeRoleList.Nodes[0]; }));
            }
            catch (Exception ex)
            {
                // Failures are only written to the server log. On screen the tree stays empty or
                // partly filled.
                SelnoRex_Server_Static_Class.SelnoRex_Server_LogFile_Class.Write_LogFile("加载权限失败:" + ex.ToString());
            }
            // The flag is cleared after success and after a logged exception alike, so the next
            // load can start.
            IsLoadRoleList = false;
        }

        /// <summary>
        /// 选中节点改变
        /// </summary>
        private void treeRoleList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The node's Name holds the RoleId, which was set when the tree was built.
            LoadRoleUserList(e.Node.Name);
        }
        /// <summary>
        /// 加载角色下的用户列表
        /// </summary>
        private void LoadRoleUserList(string roleId)
        {
            // The list is cleared first, so a null result or a failed query leaves it empty rather
            // than still showing the previous role's users.
            listRoleUserList.Items.Clear();
            try
            {
                DataTable dt = SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerUserRoleGetUserList(roleId);
                if (dt == null)
                {
                    return;
                }
                // The Tag records which role the list currently shows. It is set only when the
                // query returned a table.
                listRoleUserList.Tag = roleId;
                Queue<ListViewItem> qq = new Queue<ListViewItem>();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    ListViewItem item = new ListViewItem();
                    item.Name = dt.Rows[i]["UserNo"].ToString();
                    item.Text = dt.Rows[i]["UserNo"].ToString();
                    item.SubItems.Add(dt.Rows[i]["UserTName"].ToString());
                    // Only codes 0, 1 and 2 add a sex column. Any other value adds nothing there,
                    // so the job title and phone move one column to the left.
                    switch (dt.Rows[i]["UserSex"].ToString())
                    {
                        case "0":
                            item.SubItems.Add("保密");
                            break;
                        case "1":
                            item.SubItems.Add("男");
                            break;
                        case "2":
                            item.SubItems.Add("女");
                            break;
                    }
                    item.SubItems.Add(dt.Rows[i]["UserZW"].ToString());
                    item.SubItems.Add(dt.Rows[i]["UserTel"].ToString());
                    // UserLevel must parse as an int. Non-numeric text throws and the catch logs
                    // it; because items are only added after the loop, the list then stays empty.
                    // Levels 1 to 4 each get a colour, and any other level keeps the default
                    // colour.
                    switch (int.Parse(dt.Rows[i]["UserLevel"].ToString()))
                    {
                        case 1:
                            item.ForeColor = Color.Blue;
                            break;
                        case 2:
                            item.ForeColor = Color.DarkOrange;
                            break;
                        case 3:
                            item.ForeColor = Color.Green;
                            break;
                        case 4:
                            item.ForeColor = Color.Sienna;
                            break;
                    }
                    item.ImageKey = "user";
                    qq.Enqueue(item);
                }
                dt.Dispose();
                ListViewItem[] lvi = new ListViewItem[qq.Count];
                for (int i = 0; i < lvi.Length; i++)
                {
                    lvi[i] = qq.Dequeue();
                }
                // All users go in with one AddRange instead of one Add per user.
                listRoleUserList.Items.AddRange(lvi);
            }
            catch (Exception ex)
            {
                SelnoRex_Server_Static_Class.SelnoRex_Server_LogFile_Class.Write_LogFile("读取角色下所有用户失败:" + ex.ToString());
            }
        }

        #region 指定用户
        /// <summary>
        /// 指定用户
        /// </summary>
        private void 指定用户ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The picker allows several users to be selected, and MT hands this form to it.
            SelectUserForm sf = new SelectUserForm();
            sf._IsMultSelect = true;
            sf.MT = this;
            if (sf.ShowDialog(this) != DialogResult.OK)
            {
                sf.Dispose(); return;
            }
            // The selection is copied out before Dispose releases the dialog.
            string[] users = sf._SelectUserList;
            sf.Dispose();

            // When no role node is selected, reading SelectedNode.Name throws. The empty catch
            // then keeps "Users" as the target role.
            string rid = "Users";
            try
            {
                rid = treeRoleList.SelectedNode.Name;
            }
            catch
            {
            }
            // On success the list is reloaded from the server for the role just assigned, so it
            // shows the server's state rather than a local guess.
            if (SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerUserRoleUserAdd(rid, users))
            {
                LoadRoleUserList(rid);
            }
            else
            {
                CysabexStudioClass.Dialog.ShowMsgBox("指定角色失败!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region 移除用户角色
        /// <summary>
        /// 移除用户
        /// </summary>
        private void toolStripButton8_Click_1(object sender, EventArgs e)
        {
            // Nothing happens unless both a role and at least one user are selected. Users are
            // never removed from the "Users" node.
            if (treeRoleList.SelectedNode == null)
            {
                return;
            }
            if (listRoleUserList.SelectedItems.Count == 0 || treeRoleList.SelectedNode.Name == "Users")
            {
                return;
            }
            // The prompt warns that removed users fall back to the ordinary user role; only a Yes
            // answer continues.
            if (CysabexStudioClass.Dialog.ShowMsgBox("移除后，用户将自动设为普通用户角色。是否继续？", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }
            // Only user numbers are collected, taken from the item Names; ServerUserRoleUserDelete
            // receives no role id.
            string[] users = new string[listRoleUserList.SelectedItems.Count];
            for (int i = 0; i < listRoleUserList.SelectedItems.Count; i++)
            {
                users[i] = listRoleUserList.SelectedItems[i].Name;
            }
            if (SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerUserRoleUserDelete(users))
            {
                // The selected role is reloaded from the server, so the removed users disappear
                // from the list.
                LoadRoleUserList(treeRoleList.SelectedNode.Name);
            }
            else
            {
                CysabexStudioClass.Dialog.ShowMsgBox("角色移除失败!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region 拖拽用户到组
        /// <summary>
        /// 拖拽开始
        /// </summary>
        private void listRoleUserList_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Each selected user number gets the 14-character prefix "CysabexUserNo:", so user
            // 1001 becomes "CysabexUserNo:1001". The drop targets check for this prefix to tell
            // these entries from real file paths.
            string[] users = new string[listRoleUserList.SelectedItems.Count];
            for (int i = 0; i < users.Length; i++)
            {
                users[i] = "CysabexUserNo:" + listRoleUserList.SelectedItems[i].Name;
            }
            //拖拽数据
            DataObject dataObject = new DataObject(DataFormats.FileDrop, users);
            // The data travels under the FileDrop format. DoDragDrop blocks until the drop
            // completes or is cancelled.
            DoDragDrop(dataObject, DragDropEffects.Move);
        }
        /// <summary>
        /// 进入拖拽区域
        /// </summary>
        private void treeRoleList_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                // The data is read under the same "FileDrop" format that ItemDrag used to pack it.
                object DraggedNodes = e.Data.GetData("FileDrop");
                if (DraggedNodes == null)
                {
                    return;
                }
                string[] tp = DraggedNodes as string[];
                if (tp == null)
                {
                    return;
                }
                // Every entry must start with the prefix; a single mismatch returns with Effect
                // left at None, so the tree refuses the drop. An entry shorter than 14 characters
                // makes Substring throw, and the empty catch gives the same refusal.
                foreach (string s in tp)
                {
                    if (s.Substring(0, 14) != "CysabexUserNo:")
                    {
                        return;
                    }
                }
                e.Effect = DragDropEffects.Move;
            }
            catch
            {
            }
        }
        /// <summary>
        /// 拖拽结束
        /// </summary>
        private void treeRoleList_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // The same null, type and prefix checks as in DragEnter run again here, on the
                // data object this event receives.
                object DraggedNodes = e.Data.GetData("FileDrop");
                if (DraggedNodes == null)
                {
                    return;
                }
                string[] tp = DraggedNodes as string[];
                if (tp == null)
                {
                    return;
                }
                foreach (string s in tp)
                {
                    if (s.Substring(0, 14) != "CysabexUserNo:")
                    {
                        return;
                    }
                }
                // The drop point arrives in screen coordinates and is converted to the tree's
                // client coordinates before GetNodeAt. A drop on empty space finds no node and
                // does nothing.
                Point p = treeRoleList.PointToClient(new Point(e.X, e.Y));
                TreeNode tNode = treeRoleList.GetNodeAt(p.X, p.Y);
                if (tNode == null)
                {
                    return;
                }
                for (int i = 0; i < tp.Length; i++)
                {
                    // Removing the 14-character prefix turns "CysabexUserNo:1001" back into
                    // "1001"; the array is changed in place and then sent as is.
                    tp[i] = tp[i].Substring(14);
                }
                if (SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerUserRoleUserAdd(tNode.Name, tp))
                {
                    for (int i = 0; i < tp.Length; i++)
                    {
                        // The moved users are removed from the list by key, which works because
                        // item Names are user numbers. The list keeps showing the same role as
                        // before the drop.
                        listRoleUserList.Items.RemoveByKey(tp[i]);
                    }
                }
                else
                {
                    CysabexStudioClass.Dialog.ShowMsgBox("指定角色失败!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // Any exception during the drop, including one raised by the server call, is shown
                // with its message instead of being ignored as in DragEnter.
                CysabexStudioClass.Dialog.ShowMsgBox("指定角色失败!\n" + ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region 新增修改删除角色

        /// <summary>
        /// 新增角色
        /// </summary>
        private void 添加权限ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog does the adding itself. On OK the whole role tree is reloaded in the
            // background; cancelling changes nothing.
            RoleAddForm rf = new RoleAddForm();
            if (rf.ShowDialog(this) != DialogResult.OK)
            {
                rf.Dispose();
                return;
            }
            rf.Dispose();
            LoadRoleList();
        }
        /// <summary>
        /// 修改角色
        /// </summary>
        private void toolStripButton5_Click(object sender, EventArgs e)
        {
            modif_role();
        }
        /// <summary>
        /// 选中节点
        /// </summary>
        private void treeRoleList_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A right or middle click selects the node under the pointer, so a context menu then
            // acts on that node. Left clicks are left to the tree's normal selection.
            if (e.Button != MouseButtons.Left)
            {
                treeRoleList.SelectedNode = e.Node;
                return;
            }
        }
        /// <summary>
        /// 双击修改角色
        /// </summary>
        private void treeRoleList_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            modif_role();
        }
        /// <summary>
        /// 修改角色
        /// </summary>
        private void modif_role()
        {
            if (treeRoleList.SelectedNode == null)
            {
                return;
            }
            RoleAddForm rf = new RoleAddForm();
            // Tag holds the "0" or "1" taken from IsDefault, passed in as the role type. int.Parse
            // would throw if a node carried any other tag.
            rf._SelectRoleType = int.Parse(treeRoleList.SelectedNode.Tag.ToString());
            rf._SelectRoleId = treeRoleList.SelectedNode.Name;
            rf._SelectRoleName = treeRoleList.SelectedNode.Text;
            if (rf.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
            {
                rf.Dispose();
                return;
            }
            // On OK only the node's text changes. Its Name, Tag and icon stay the same, and the
            // tree is not reloaded.
            treeRoleList.SelectedNode.Text = rf._SelectRoleName;
            rf.Dispose();
        }
        #endregion

        #region 删除角色
        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            if (treeRoleList.SelectedNode == null)
            {
                return;
            }
            // Tag "0" marks a role that is not a default role. Any other tag means a default role,
            // and its deletion is refused.
            if (treeRoleList.SelectedNode.Tag.ToString() != "0")
            {
                CysabexStudioClass.Dialog.ShowMsgBox("默认角色不允许删除!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (CysabexStudioClass.Dialog.ShowMsgBox("是否删除当前角色?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }
            if (SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerUserRoleDel(treeRoleList.SelectedNode.Name))
            {
                // The user list is cleared because it showed the role that was just deleted.
                listRoleUserList.Items.Clear();
                treeRoleList.SelectedNode.Remove();
            }
            else
            {
                CysabexStudioClass.Dialog.ShowMsgBox("删除失败!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #endregion

        #region 获取在线人员列表
        private void toolStripButton9_Click_1(object sender, EventArgs e)
        {
            LoadUserOnlineList();
        }

        /// <summary>
        /// 线程调用加载
        /// </summary>
        private void LoadUserOnlineList()
        {
            // The 200 ms pause runs on the calling thread before the flag check; when the button
            // starts the load, that is the UI thread.
            Thread.Sleep(200);
            // IsLoadOnlineUserList drops a request while a load is already running; the worker
            // clears it when done.
            if (IsLoadOnlineUserList)
            {
                return;
            }
            IsLoadOnlineUserList = true;
            Thread loadThread = new Thread(new ThreadStart(LoadUserOnlineList_fun));
            loadThread.IsBackground = true;
            loadThread.Start();
        }

        /// <summary>
        /// 获取在线用户列表
        /// </summary>
        private void LoadUserOnlineList_fun()
        {
            try
            {
                DataTable dt = SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerGetOnlineUserList();
                if (dt == null)
                {
                    IsLoadOnlineUserList = false;
                    return;
                }
                // The status shows online users over all users, so 12 of 80 reads "当前在线人数:12/80"
                // followed by the fixed text. The total comes from a second server call, made here
                // on the worker thread.
                string onlineState = "当前在线人数:" + dt.Rows.Count.ToString() + "/" + SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerGetUserCount().ToString() + "             [用户数量无限制]";
                Queue<ListViewItem> qq = new Queue<ListViewItem>();
                // The label and the listed items belong to the UI thread, so they are read and
                // changed there; the count query above stays on this thread.
                this.Invoke(new MethodInvoker(delegate
                {
                    txt_OnlineState.Text = onlineState;
                    foreach (ListViewItem item in listOnlineUsList.Items)
                    {
                        // Listed items are matched to rows by UserNo, with single quotes doubled
                        // for the filter syntax, so O'Neil becomes 'O''Neil'. Items without a row
                        // are queued instead of removed on the spot, because Items cannot be
                        // changed while the foreach walks it.
                        DataRow[] _DataRow = dt.Select("UserNo ='" + item.Name.Replace("'", "''") + "'");
                        if (_DataRow.Length == 0)
                        {
                            qq.Enqueue(item);
                            continue;
                        }
                        // Codes 1 to 6 map to state names, and any other code shows as 在线.
                        string online = "在线";
                        switch (_DataRow[0]["UserOnline"].ToString())
                        {
                            case "1":
                                online = "在线";
                                break;
                            case "2":
                                online = "正忙";
                                break;
                            case "3":
                                online = "隐身";
                                break;
                            case "4":
                                online = "Web在线";
                                break;
                            case "5":
                                online = "手机在线";
                                break;
                            case "6":
                                online = "手机隐身";
                                break;
                        }
                        // The fixed indexes 1 to 6 match the six sub-items that every new item
                        // gets below.
                        item.SubItems[1].Text = online;
                        item.SubItems[2].Text = _DataRow[0]["UserLoginDateTime"].ToString();
                        item.SubItems[3].Text = _DataRow[0]["UserClientVesion"].ToString();
                        item.SubItems[4].Text = _DataRow[0]["UserComputerName"].ToString();
                        item.SubItems[5].Text = _DataRow[0]["SubServerName"].ToString();
                        item.SubItems[6].Text = _DataRow[0]["UserTcpAddress"].ToString();
                        // Each matched row is deleted, and AcceptChanges then removes those rows.
                        // Only users not yet in the list stay in the table.
                        _DataRow[0].Delete();
                    }
                    dt.AcceptChanges();

                    // Stale items are removed after the loop. This also leaves qq empty so that it
                    // can collect the new items.
                    while (qq.Count > 0)
                    {
                        qq.Dequeue().Remove();
                    }
                }));
                // New items are built on the worker thread and are not attached to any control
                // until the Invoke below.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    ListViewItem item = new ListViewItem();
                    item.Name = dt.Rows[i]["UserNo"].ToString();
                    item.Text = dt.Rows[i]["UserTName"].ToString() + "(" + dt.Rows[i]["UserNo"].ToString() + ")";
                    item.ImageKey = "user";
                    string online = "在线";
                    switch (dt.Rows[i]["UserOnline"].ToString())
                    {
                        case "1":
                            online = "在线";
                            break;
                        case "2":
                            online = "正忙";
                            break;
                        case "3":
                            online = "隐身";
                            break;
                        case "4":
                            online = "Web在线";
                            break;
                        case "5":
                            online = "手机在线";
                            break;
                        case "6":
                            online = "手机隐身";
                            break;
                    }
                    item.SubItems.Add(online);
                    item.SubItems.Add(dt.Rows[i]["UserLoginDateTime"].ToString());
                    item.SubItems.Add(dt.Rows[i]["UserClientVesion"].ToString());
                    item.SubItems.Add(dt.Rows[i]["UserComputerName"].ToString());
                    item.SubItems.Add(dt.Rows[i]["SubServerName"].ToString());
                    item.SubItems.Add(dt.Rows[i]["UserTcpAddress"].ToString());
                    qq.Enqueue(item);
                }
                dt.Dispose();

                // Invoke blocks until the new items have been added on the UI thread, so the flag
                // is cleared only after the list is complete.
                this.Invoke(new AddItemToListView(AddItemToListView_Fun), new object[] { listOnlineUsList, qq });
            }
            catch (Exception ex)
            {
                SelnoRex_Server_Static_Class.SelnoRex_Server_LogFile_Class.Write_LogFile("读取在线人员表异常:" + ex.ToString());
            }
            IsLoadOnlineUserList = false;
        }

        /// <summary>
        /// 添加到列表
        /// </summary>
        private void AddItemToListView_Fun(ListView lv, Queue<ListViewItem> llist)
        {
            // listViewLock is held while the queue is drained into an array and added with one
            // AddRange. An empty queue adds nothing.
            lock (listViewLock)
            {
                ListViewItem[] lvi = new ListViewItem[llist.Count];
                for (int i = 0; i < lvi.Length; i++)
                {
                    lvi[i] = llist.Dequeue();
                }
                lv.Items.AddRange(lvi);
            }
        }
        #endregion

        #region 群组列表
        /// <summary>
        /// 加载群组
        /// </summary>
        private void LoadMsgGroupList()
        {
            // The same 200 ms pause and flag guard as for the online list apply here, using
            // IsLoadMsgGroupList.
            Thread.Sleep(200);
            if (IsLoadMsgGroupList)
            {
                return;
            }
            IsLoadMsgGroupList = true;
            Thread lmThread = new Thread(new ThreadStart(LoadMsgGroupList_fun));
            lmThread.IsBackground = true;
            lmThread.Start();
        }
        /// <summary>
        /// 线程中加载群组
        /// </summary>
        private void LoadMsgGroupList_fun()
        {
            try
            {
                DataTable dt = SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerMsgGroupGetList();
                if (dt == null)
                {
                    IsLoadMsgGroupList = false;
                    return;
                }
                Queue<ListViewItem> qq = new Queue<ListViewItem>();

                // The listed items belong to the UI thread, so they are matched, updated and
                // removed there.
                this.Invoke(new MethodInvoker(delegate
                {
                    foreach (ListViewItem item in listMsgGroup.Items)
                    {
                        // Groups are matched by MsgGroupId with quotes doubled, in the same way as
                        // online users. Unmatched items are queued and removed after the loop.
                        DataRow[] _DataRow = dt.Select("MsgGroupId = '" + item.Name.Replace("'", "''") + "'");
                        if (_DataRow.Length == 0)
                        {
                            qq.Enqueue(item);
                            continue;
                        }
                        item.SubItems[1].Text = _DataRow[0]["MsgGroupName"].ToString();
                        item.SubItems[2].Text = _DataRow[0]["MsgGroupRemark"].ToString();
                        item.SubItems[3].Text = _DataRow[0]["Creator"].ToString();
                        item.SubItems[4].Text = _DataRow[0]["UserCount"].ToString();
                        // Unknown level codes show as 普通, and unknown type codes below show as 群组.
                        string lvl = "普通";
                        switch (_DataRow[0]["MsgGroupLevel"].ToString())
                        {
                            case "0":
                                lvl = "普通";
                                break;
                            case "1":
                                lvl = "高级";
                                break;
                            case "2":
                                lvl = "超级";
                                break;
                        }
                        item.SubItems[5].Text = lvl;
                        string grouptype = "群组";
                        switch (_DataRow[0]["MsgGroupType"].ToString())
                        {
                            case "0":
                                grouptype = "群组";
                                break;
                            case "1":
                                grouptype = "多人通讯";
                                break;
                            case "2":
                                grouptype = "其它";
                                break;
                        }
                        item.SubItems[6].Text = grouptype;

                        // The matched row is deleted, so AcceptChanges leaves only new groups in
                        // the table for the loop below.
                        _DataRow[0].Delete();
                    }
                    dt.AcceptChanges();

                    while (qq.Count > 0)
                    {
                        qq.Dequeue().Remove();
                    }
                }));

                // Only type 0 and type 1 groups get an image key; type 2 and unknown types get
                // none. Items that are already listed keep their icon on refresh, since the update
                // above never touches ImageKey.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    ListViewItem item = new ListViewItem();
                    item.Name = dt.Rows[i]["MsgGroupId"].ToString();
                    item.Text = dt.Rows[i]["MsgGroupId"].ToString();
                    item.SubItems.Add(dt.Rows[i]["MsgGroupName"].ToString());
                    item.SubItems.Add(dt.Rows[i]["MsgGroupRemark"].ToString());
                    item.SubItems.Add(dt.Rows[i]["Creator"].ToString());
                    item.SubItems.Add(dt.Rows[i]["UserCount"].ToString());
                    string lvl = "普通";
                    switch (dt.Rows[i]["MsgGroupLevel"].ToString())
                    {
                        case "0":
                            lvl = "普通";
                            break;
                        case "1":
                            lvl = "高级";
                            break;
                        case "2":
                            lvl = "超级";
                            break;
                    }
                    item.SubItems.Add(lvl);
                    string grouptype = "群组";
                    switch (dt.Rows[i]["MsgGroupType"].ToString())
                    {
                        case "0":
                            grouptype = "群组";
                            item.ImageKey = "msggroup";
                            break;
                        case "1":
                            grouptype = "多人通讯";
                            item.ImageKey = "group";
                            break;
                        case "2":
                            grouptype = "其它";
                            break;
                    }
                    item.SubItems.Add(grouptype);
                    qq.Enqueue(item);
                }
                dt.Dispose();

                // The add is done through Invoke, so the flag below is cleared only after the list
                // has been filled.
                this.Invoke(new AddItemToListView(AddItemToListView_Fun), new object[] { listMsgGroup, qq });
            }
            catch (Exception ex)
            {
                SelnoRex_Server_Static_Class.SelnoRex_Server_LogFile_Class.Write_LogFile("加载通讯群组异常:" + ex.ToString());
            }
            IsLoadMsgGroupList = false;
        }

        /// <summary>
        /// 加载通讯群组列表
        /// </summary>
        private void toolStripButton13_Click(object sender, EventArgs e)
        {
            LoadMsgGroupList();
        }
        /// <summary>
        /// 删除群组
        /// </summary>
        private void toolStripButton12_Click(object sender, EventArgs e)
        {
            // Only the first selected group is deleted, even when several are selected.
            if (listMsgGroup.SelectedItems.Count == 0)
            {
                return;
            }
            if (CysabexStudioClass.Dialog.ShowMsgBox("是否删除群组？", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }
            if (!SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerMsgGroupDel(listMsgGroup.SelectedItems[0].Name))
            {
                CysabexStudioClass.Dialog.ShowMsgBox("群组删除失败!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The item is removed from the list only after the server reports success, so a
            // failure leaves the list unchanged.
            listMsgGroup.SelectedItems[0].Remove();
        }
        /// <summary>
        /// 添加群组
        /// </summary>
        private void toolStripButton20_Click(object sender, EventArgs e)
        {
            MsgGroupAdd mf = new MsgGroupAdd();
            mf.MT = this;
            // The list is reloaded only when the dialog returns OK.
            if (mf.ShowDialog(this) == DialogResult.OK)
            {
                LoadMsgGroupList();
            }
            mf.Dispose();
        }
        /// <summary>
        /// 修改群组
        /// </summary>
        private void toolStripButton22_Click(object sender, EventArgs e)
        {
            if (listMsgGroup.SelectedItems.Count == 0)
            {
                return;
            }
            MsgGroupAdd mf = new MsgGroupAdd();
            mf.MT = this;
            mf._MsgGroupId = listMsgGroup.SelectedItems[0].Name;
            // The dialog result is ignored here, so the list is reloaded after every edit dialog,
            // whether it was saved or cancelled.
            mf.ShowDialog(this);
            mf.Dispose();
            LoadMsgGroupList();
        }

        #region 导入布谷鸟2010群组
        /// <summary>
        /// 导入群组
        /// </summary>
        private void 导入布谷鸟2010群组ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MsgGroupImport mf = new MsgGroupImport();
            // As with adding, the group list is reloaded only when the import dialog returns OK.
            if (mf.ShowDialog(this) == DialogResult.OK)
            {
                LoadMsgGroupList();
            }
            mf.Dispose();
        }
        #endregion

        #region 查询群组
        private void toolStripButton23_Click(object sender, EventArgs e)
        {
            MsgGroupFind sf = new MsgGroupFind();
            if (sf.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            // Items are checked in list order, first the ID text and then the name column; the
            // first hit is selected, scrolled into view, and ends the search. IndexOf is
            // case-sensitive and culture-aware. An empty search string matches the first item,
            // because IndexOf returns 0. Items already selected stay selected.
            foreach (ListViewItem item in listMsgGroup.Items)
            {
                if (item.Text.IndexOf(sf._FindMsgGroupName) != -1)
                {
                    item.Selected = true;
                    item.EnsureVisible();
                    return;
                }
                if (item.SubItems[1].Text.IndexOf(sf._FindMsgGroupName) != -1)
                {
                    item.Selected = true;
                    item.EnsureVisible();
                    return;
                }
            }
        }
        #endregion

        #region 排序列表
        private void listOnlineUsList_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // sender is cast to ListView. The same sorter state serves whatever list raised the
            // event.
            Sort_fun(sender as ListView, e);
        }
        /// <summary>
        /// 排序列表信息
        /// </summary>
        private void Sort_fun(ListView lv, ColumnClickEventArgs e)
        {
            // One lvwColumnSorter holds the column and order. Clicking column 2 twice gives
            // ascending then descending, and clicking column 3 after that restarts at ascending.
            // Any exception, such as from a null list, is swallowed.
            try
            {
                // 点击列是当前排序列时，切换升序与降序。
                if (e.Column == lvwColumnSorter.SortColumn)
                {
                    if (lvwColumnSorter.Order == SortOrder.Ascending)
                    {
                        lvwColumnSorter.Order = SortOrder.Descending;
                    }
                    else
                    {
                        lvwColumnSorter.Order = SortOrder.Ascending;
                    }
                }
                else
                {
                    // 设置当前列，从升序开始排序。
                    lvwColumnSorter.SortColumn = e.Column;
                    lvwColumnSorter.Order = SortOrder.Ascending;
                }

                // 执行排序
                lv.Sort();

            }
            catch
            {
            }
        }
        #endregion

        #endregion

        #region 账号审批
        private void button2_Click(object sender, EventArgs e)
        {
            // The audit tool opens modally with this form as MT and is disposed once it closes.
            UserAuditingTools ut = new UserAuditingTools();
            ut.MT = this;
            ut.ShowDialog();
            ut.Dispose();
        }
        #endregion

        #region 获取快捷方式列表
        /// <summary>
        /// 获取快捷方式列表
        /// </summary>
        private void LoadLinkLableList()
        {
            // The same 200 ms pause and flag guard apply here. The loading itself runs in
            // LoadLinkLableList_fun on a background thread.
            Thread.Sleep(200);
            if (IsLoadLinkLableList)
            {
                return;
            }
            IsLoadLinkLableList = true;
            Thread loadThread = new Thread(new ThreadStart(LoadLinkLableList_fun));
            loadThread.IsBackground = true;
            loadThread.Start();
        }
        #endregion
    }
}
