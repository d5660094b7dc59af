/*
 * Reviews pending registrations: the list view is filled from ServerUserAuditingGetList, and the
 * account numbers of the checked rows are passed to ServerUserAuditingPass or
 * ServerUserAuditingRefuse. After either action the list is reloaded from the database. MT must be
 * set before the form loads, because Load reads its image list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CysabexStudioClass;

namespace GalroRix
{
    /// <summary>
    /// 账号审批：列出注册后等待审核的账号，通过或拒绝勾选的账号
    /// </summary>
    public class UserAuditingTools : Form
    {
        /// <summary>
        /// Owning main form; it must be assigned before showing this form, since Load dereferences
        /// it.
        /// </summary>
        public MainHome_Controls_Tools MT;

        private ListView listAuditing;
        private Button btn_Pass;
        private Button btn_Refuse;
        private Button btn_Close;

        public UserAuditingTools()
        {
            this.listAuditing = new ListView() { Location = new Point(12, 12), Size = new Size(560, 300), View = View.Details, CheckBoxes = true, FullRowSelect = true };
            foreach (string column in new string[] { "账号", "姓名", "性别", "年龄", "职位", "部门" })
            {
                this.listAuditing.Columns.Add(column, 90);
            }
            this.btn_Pass = new Button() { Text = "审核通过", Location = new Point(335, 322) };
            this.btn_Refuse = new Button() { Text = "拒绝", Location = new Point(416, 322) };
            // DialogResult Cancel closes a modal form without a click handler, and CancelButton
            // also maps Esc to it.
            this.btn_Close = new Button() { Text = "关闭", DialogResult = DialogResult.Cancel, Location = new Point(497, 322) };
            this.btn_Pass.Click += new EventHandler(this.btn_Pass_Click);
            this.btn_Refuse.Click += new EventHandler(this.btn_Refuse_Click);
            this.Controls.AddRange(new Control[] { this.listAuditing, this.btn_Pass, this.btn_Refuse, this.btn_Close });
            this.CancelButton = this.btn_Close;
            this.ClientSize = new Size(584, 358);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "账号审批";
            this.Load += new EventHandler(this.UserAuditingTools_Load);
        }

        private void UserAuditingTools_Load(object sender, EventArgs e)
        {
            this.listAuditing.SmallImageList = MT.imageuserlist;
            LoadAuditingList();
        }

        private void LoadAuditingList()
        {
            // Cleared first so a reload after pass or refuse shows only accounts still waiting.
            listAuditing.Items.Clear();
            DataTable dt = SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerUserAuditingGetList();
            if (dt == null)
            {
                return;
            }
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ListViewItem item = new ListViewItem();
                // Name holds the account number so CheckedUsers can read it back from each checked
                // item.
                item.Name = dt.Rows[i]["UserNo"].ToString();
                item.Text = dt.Rows[i]["UserNo"].ToString();
                item.ImageKey = "user";
                item.SubItems.Add(dt.Rows[i]["UserTName"].ToString());
                string sex = "保密";
                // "1" and "2" map to the male and female labels; any other value, including empty,
                // keeps the undisclosed label.
                switch (dt.Rows[i]["UserSex"].ToString())
                {
                    case "1":
                        sex = "男";
                        break;
                    case "2":
                        sex = "女";
                        break;
                }
                item.SubItems.Add(sex);
                // An age of 0 is shown as undisclosed rather than as a number.
                item.SubItems.Add(dt.Rows[i]["UserAge"].ToString() == "0" ? "保密" : dt.Rows[i]["UserAge"].ToString());
                item.SubItems.Add(dt.Rows[i]["UserZW"].ToString());
                // A user in several departments gets one row per department, all with the same
                // Name, so checking any of them passes the same account.
                item.SubItems.Add(dt.Rows[i]["WorkGroupName"].ToString());
                listAuditing.Items.Add(item);
            }
            dt.Dispose();
        }

        /// <summary>
        /// Collects checked items, not selected ones.
        /// </summary>
        private string[] CheckedUsers()
        {
            List<string> users = new List<string>();
            foreach (ListViewItem item in listAuditing.CheckedItems)
            {
                users.Add(item.Name);
            }
            return users.ToArray();
        }

        private void btn_Pass_Click(object sender, EventArgs e)
        {
            string[] users = CheckedUsers();
            // With nothing checked, nothing is called and no message is shown.
            if (users.Length == 0)
            {
                return;
            }
            if (!SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerUserAuditingPass(users))
            {
                Dialog.ShowMsgBox("审核失败!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The list is reloaded even after a failure, so it always reflects the database.
            LoadAuditingList();
        }

        private void btn_Refuse_Click(object sender, EventArgs e)
        {
            string[] users = CheckedUsers();
            if (users.Length == 0)
            {
                return;
            }
            // Only refusal asks for confirmation, because it deletes the accounts and their
            // department links.
            if (Dialog.ShowMsgBox("是否拒绝所选账号的注册?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            if (!SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerUserAuditingRefuse(users))
            {
                Dialog.ShowMsgBox("操作失败!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LoadAuditingList();
        }
    }
}
