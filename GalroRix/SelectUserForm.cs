/*
 * A dialog for picking users: the typed text is sent to a server user search, and the matching
 * users are shown in a search list keyed by UserNo. In multi-select mode, the arrow buttons copy
 * rows into a second, chosen list through addtouser, and confirming returns the chosen users in
 * two index-aligned arrays. In single-select mode, the form is narrowed so only the search side
 * shows, and confirming returns the number, name and first work group of the selected row. Callers
 * assign MT before showing the form, because Load reads its image list; they read the result
 * fields only after DialogResult is OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace GalroRix
{
    /// <summary>
    /// SelectUserForm 的摘要说明。
    /// </summary>
    public class SelectUserForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Callers set MT and _IsMultSelect before showing the dialog and read the _Select fields
        /// after it returns OK.
        /// </summary>
        public MainHome_Controls_Tools MT;
        /// <summary>
        /// Written only in single-select mode, from the selected search row's Name, which holds its
        /// UserNo.
        /// </summary>
        public string _SelectUserNo;
        public string _SelectUserName;
        /// <summary>
        /// Empty when the server returned no work group for the chosen user.
        /// </summary>
        public string _SelectUserWorkGroup;
        /// <summary>
        /// Read once in Load to size the form and again on every confirm; changing it after Load
        /// does not widen the form back.
        /// </summary>
        public bool _IsMultSelect;
        /// <summary>
        /// Filled only in multi-select mode, one UserNo per chosen item, in the order the chosen
        /// list shows them.
        /// </summary>
        public string[] _SelectUserList;
        public string[] _SelectUserNameList;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView listSearchUserList;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Panel panel2;
        private CysabexStudioControls.CysabexXPStyleButton BtnCancel;
        private CysabexStudioControls.CysabexXPStyleButton BtnOk;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.LinkLabel btn_Serach;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txt_Serach;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btn_AddAll;
        private System.Windows.Forms.Button btn_RemoveAll;
        private System.Windows.Forms.Button btn_RemoveOne;
        private System.Windows.Forms.Button btn_AddOne;
        private System.Windows.Forms.ListView listSelectItems;
        private System.Windows.Forms.ColumnHeader columnHeader6;

        public SelectUserForm()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base form
        /// release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// The search list spans x 11 to 560, the arrow buttons sit at x 588 and the chosen list at
        /// x 629, which is what the width set in Load relies on. BtnCancel closes with Cancel and
        /// is also the form's CancelButton, so Escape cancels.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectUserForm));
            this.listSearchUserList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.panel2 = new System.Windows.Forms.Panel();
            this.BtnCancel = new CysabexStudioControls.CysabexXPStyleButton();
            this.BtnOk = new CysabexStudioControls.CysabexXPStyleButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btn_Serach = new System.Windows.Forms.LinkLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.txt_Serach = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btn_AddAll = new System.Windows.Forms.Button();
            this.btn_RemoveAll = new System.Windows.Forms.Button();
            this.btn_RemoveOne = new System.Windows.Forms.Button();
            this.btn_AddOne = new System.Windows.Forms.Button();
            this.listSelectItems = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            //
            // listSearchUserList
            //
            this.listSearchUserList.BackColor = System.Drawing.Color.White;
            this.listSearchUserList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listSearchUserList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader3});
            this.listSearchUserList.FullRowSelect = true;
            this.listSearchUserList.HideSelection = false;
            this.listSearchUserList.Location = new System.Drawing.Point(11, 57);
            this.listSearchUserList.Name = "listSearchUserList";
            this.listSearchUserList.Size = new System.Drawing.Size(549, 251);
            this.listSearchUserList.TabIndex = 50;
            this.listSearchUserList.UseCompatibleStateImageBehavior = false;
            this.listSearchUserList.View = System.Windows.Forms.View.Details;
            this.listSearchUserList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listSearchUserList_MouseDoubleClick);
            //
            // columnHeader1
            //
            this.columnHeader1.Text = "姓名";
            this.columnHeader1.Width = 100;
            //
            // columnHeader2
            //
            this.columnHeader2.Text = "用户名";
            this.columnHeader2.Width = 90;
            //
            // columnHeader4
            //
            this.columnHeader4.Text = "性别";
            this.columnHeader4.Width = 50;
            //
            // columnHeader5
            //
            this.columnHeader5.Text = "职位";
            this.columnHeader5.Width = 80;
            //
            // columnHeader3
            //
            this.columnHeader3.Text = "部门";
            this.columnHeader3.Width = 200;
            //
            // panel2
            //
            this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.Controls.Add(this.BtnCancel);
            this.panel2.Controls.Add(this.BtnOk);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 315);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(791, 33);
            this.panel2.TabIndex = 51;
            //
            // BtnCancel
            //
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.BtnCancel.DefaultScheme = true;
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Hint = "";
            this.BtnCancel.Location = new System.Drawing.Point(723, 4);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Scheme = CysabexStudioControls.CysabexXPStyleButton.Schemes.OliveGreen;
            this.BtnCancel.Size = new System.Drawing.Size(58, 26);
            this.BtnCancel.TabIndex = 15;
            this.BtnCancel.Text = "取消";
            //
            // BtnOk
            //
            this.BtnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnOk.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.BtnOk.DefaultScheme = true;
            this.BtnOk.DialogResult = System.Windows.Forms.DialogResult.None;
            this.BtnOk.Hint = "";
            this.BtnOk.Location = new System.Drawing.Point(659, 4);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Scheme = CysabexStudioControls.CysabexXPStyleButton.Schemes.OliveGreen;
            this.BtnOk.Size = new System.Drawing.Size(58, 26);
            this.BtnOk.TabIndex = 14;
            this.BtnOk.Text = "确定";
            this.BtnOk.Click += new System.EventHandler(this.BtnOk_Click);
            //
            // groupBox1
            //
            this.groupBox1.Controls.Add(this.btn_Serach);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txt_Serach);
            this.groupBox1.Location = new System.Drawing.Point(11, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(547, 49);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "查询";
            //
            // btn_Serach
            //
            this.btn_Serach.AutoSize = true;
            this.btn_Serach.Location = new System.Drawing.Point(498, 20);
            this.btn_Serach.Name = "btn_Serach";
            this.btn_Serach.Size = new System.Drawing.Size(29, 12);
            this.btn_Serach.TabIndex = 46;
            this.btn_Serach.TabStop = true;
            this.btn_Serach.Text = "查找";
            this.btn_Serach.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btn_Serach_LinkClicked);
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 12);
            this.label2.TabIndex = 14;
            this.label2.Text = "姓名/用户名:";
            //
            // txt_Serach
            //
            this.txt_Serach.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_Serach.Location = new System.Drawing.Point(87, 18);
            this.txt_Serach.Name = "txt_Serach";
            this.txt_Serach.Size = new System.Drawing.Size(398, 21);
            this.txt_Serach.TabIndex = 36;
            this.txt_Serach.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Serach_KeyDown);
            this.txt_Serach.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_Serach_KeyPress);
            this.txt_Serach.Enter += new System.EventHandler(this.txt_Serach_Enter);
            //
            // label6
            //
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(626, 4);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(107, 12);
            this.label6.TabIndex = 58;
            this.label6.Text = "已选择的用户列表:";
            //
            // btn_AddAll
            //
            this.btn_AddAll.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_AddAll.Location = new System.Drawing.Point(588, 121);
            this.btn_AddAll.Name = "btn_AddAll";
            this.btn_AddAll.Size = new System.Drawing.Size(36, 23);
            this.btn_AddAll.TabIndex = 57;
            this.btn_AddAll.Text = ">>";
            this.btn_AddAll.UseVisualStyleBackColor = true;
            this.btn_AddAll.Click += new System.EventHandler(this.btn_AddAll_Click);
            //
            // btn_RemoveAll
            //
            this.btn_RemoveAll.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.btn_RemoveAll.Location = new System.Drawing.Point(588, 217);
            this.btn_RemoveAll.Name = "btn_RemoveAll";
            this.btn_RemoveAll.Size = new System.Drawing.Size(36, 23);
            this.btn_RemoveAll.TabIndex = 56;
            this.btn_RemoveAll.Text = "<<";
            this.btn_RemoveAll.UseVisualStyleBackColor = true;
            this.btn_RemoveAll.Click += new System.EventHandler(this.btn_RemoveAll_Click);
            //
            // btn_RemoveOne
            //
            this.btn_RemoveOne.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.btn_RemoveOne.Location = new System.Drawing.Point(588, 188);
            this.btn_RemoveOne.Name = "btn_RemoveOne";
            this.btn_RemoveOne.Size = new System.Drawing.Size(36, 23);
            this.btn_RemoveOne.TabIndex = 55;
            this.btn_RemoveOne.Text = "<";
            this.btn_RemoveOne.UseVisualStyleBackColor = true;
            this.btn_RemoveOne.Click += new System.EventHandler(this.btn_RemoveOne_Click);
            //
            // btn_AddOne
            //
            this.btn_AddOne.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.btn_AddOne.Location = new System.Drawing.Point(588, 150);
            this.btn_AddOne.Name = "btn_AddOne";
            this.btn_AddOne.Size = new System.Drawing.Size(36, 23);
            this.btn_AddOne.TabIndex = 54;
            this.btn_AddOne.Text = ">";
            this.btn_AddOne.UseVisualStyleBackColor = true;
            this.btn_AddOne.Click += new System.EventHandler(this.btn_AddOne_Click);
            //
            // listSelectItems
            //
            this.listSelectItems.BackColor = System.Drawing.Color.White;
            this.listSelectItems.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listSelectItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6});
            this.listSelectItems.FullRowSelect = true;
            this.listSelectItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listSelectItems.HideSelection = false;
            this.listSelectItems.Location = new System.Drawing.Point(629, 21);
            this.listSelectItems.Name = "listSelectItems";
            this.listSelectItems.Size = new System.Drawing.Size(152, 287);
            this.listSelectItems.TabIndex = 53;
            this.listSelectItems.UseCompatibleStateImageBehavior = false;
            this.listSelectItems.View = System.Windows.Forms.View.Details;
            //
            // columnHeader6
            //
            this.columnHeader6.Text = "用户";
            this.columnHeader6.Width = 130;
            //
            // SelectUserForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(791, 348);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btn_AddAll);
            this.Controls.Add(this.btn_RemoveAll);
            this.Controls.Add(this.btn_RemoveOne);
            this.Controls.Add(this.btn_AddOne);
            this.Controls.Add(this.listSelectItems);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.listSearchUserList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectUserForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "查找用户";
            this.Load += new System.EventHandler(this.SelectUserForm_Load);
            this.panel2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private void SelectUserForm_Load(object sender, System.EventArgs e)
        {
            txt_Serach.Focus();
            // MT must be assigned before the form is shown; both lists take their icons from it.
            this.listSearchUserList.SmallImageList = MT.imageuserlist;
            this.listSelectItems.SmallImageList = MT.imageuserlist;
            // In single-select mode, width 576 hides everything right of the search list, which
            // ends at x 560; the add/remove buttons and chosen list start at x 588.
            if (_IsMultSelect == false)
            {
                this.Width = 576;
            }
        }

        private void btn_Serach_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            Find();
        }

        private void txt_Serach_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Return runs the search; the matching KeyPress handler then swallows the same key's
            // character.
            if (e.KeyCode == Keys.Return)
            {
                Find();
            }
        }

        /// <summary>
        /// Enter is already handled in KeyDown; marking '\r' handled stops it from reaching the
        /// text box as a character.
        /// </summary>
        private void txt_Serach_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Replaces the search list with one row per user whose name or login matches. The columns
        /// are display name, UserNo, gender text, position and a bracketed list of work groups.
        /// </summary>
        private void Find()
        {
            // An empty box, or a null table below, leaves the previous results on screen.
            if (txt_Serach.Text == "")
            {
                return;
            }

            // The same text is passed for both name and login, so a match on either one is listed.
            DataTable tempDT = SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerUserFind("", this.txt_Serach.Text, this.txt_Serach.Text);

            if (tempDT == null)
            {
                return;
            }

            // Cleared only once a table has come back, so zero rows empties the list while a null
            // table keeps the old results.
            this.listSearchUserList.Items.Clear();

            for (int i = 0; i < tempDT.Rows.Count; i++)
            {
                // Rows whose UserNo already has an item are skipped, so only the first row per
                // UserNo is listed.
                if (this.listSearchUserList.Items[tempDT.Rows[i]["UserNo"].ToString()] == null)
                {
                    ListViewItem itemT = new ListViewItem();
                    // Name holds UserNo and is the key used by the duplicate check above and by
                    // ContainsKey in addtouser.
                    itemT.Name = tempDT.Rows[i]["UserNo"].ToString();
                    itemT.Text = tempDT.Rows[i]["UserTName"].ToString();
                    // Sub-item 1 holds UserNo, and addtouser reads it for the part in parentheses.
                    itemT.SubItems.Add(tempDT.Rows[i]["UserNo"].ToString());
                    // The icon shows only if MT.imageuserlist holds an image under the key "user".
                    itemT.ImageKey = "user";

                    string strTemp1 = "";
                    // Codes other than "0", "1" and "2" leave the gender column empty.
                    switch (tempDT.Rows[i]["UserSex"].ToString())
                    {
                        case "0":
                            strTemp1 = "保密";
                            break;
                        case "1":
                            strTemp1 = "男";
                            break;
                        case "2":
                            strTemp1 = "女";
                            break;
                    }
                    itemT.SubItems.Add(strTemp1);
                    itemT.SubItems.Add(tempDT.Rows[i]["UserZW"].ToString());
                    // Each listed user costs two more server calls, here and for the tooltip
                    // below.
                    string[] arrWGListTemp = SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerUserGetWorkGroupList(itemT.Name);

                    System.Text.StringBuilder strTempSb = new System.Text.StringBuilder();

                    // Each work group becomes "[x] ", so groups A and B give "[A] [B] " with a
                    // trailing space.
                    foreach (string wgno in arrWGListTemp)
                    {
                        strTempSb.Append("[" + wgno + "] ");
                    }

                    itemT.SubItems.Add(strTempSb.ToString());
                    // A separate call supplies the tooltip; only its first entry is kept, and this
                    // is the value SelectUser returns as the work group.
                    string[] arrWGTemp = SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerUserGetWorkGroup(itemT.Name);
                    if (arrWGTemp != null)
                    {
                        if (arrWGTemp.Length != 0)
                            itemT.ToolTipText = arrWGTemp[0];
                    }

                    this.listSearchUserList.Items.Add(itemT);
                }
            }

            // The rows are no longer needed once every item has copied its strings out of them.
            tempDT.Dispose();
        }

        private void listSearchUserList_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // In multi-select mode a double-click confirms the chosen list rather than adding the
            // clicked row.
            SelectUser();
        }

        private void BtnOk_Click(object sender, System.EventArgs e)
        {
            // On success this sets DialogResult to OK, which closes the modal dialog.
            SelectUser();
        }

        /// <summary>
        /// BtnOk has DialogResult None, so the dialog closes only when this method sets OK; with
        /// nothing chosen it stays open.
        /// </summary>
        private void SelectUser()
        {
            // In multi-select mode only the chosen list counts; the selection in the search list
            // is ignored.
            if (_IsMultSelect == true)
            {
                // With an empty chosen list nothing is written and the form stays open.
                if (this.listSelectItems.Items.Count == 0)
                {
                    return;
                }
                // Both arrays share indexes: entry i of the names belongs to entry i of the user
                // numbers.
                this._SelectUserList = new string[this.listSelectItems.Items.Count];
                this._SelectUserNameList = new string[this.listSelectItems.Items.Count];
                for (int i = 0; i < this.listSelectItems.Items.Count; i++)
                {
                    this._SelectUserList[i] = this.listSelectItems.Items[i].Name;
                    // In the chosen list, ToolTipText holds the plain display name set by
                    // addtouser, not a work group.
                    this._SelectUserNameList[i] = this.listSelectItems.Items[i].ToolTipText;
                }
                this.DialogResult = DialogResult.OK;
                return;
            }

            // In single-select mode the first selected row is used; with no selection the form
            // stays open.
            if (this.listSearchUserList.SelectedItems.Count == 0)
            {
                return;
            }

            this._SelectUserNo = this.listSearchUserList.SelectedItems[0].Name;
            this._SelectUserName = this.listSearchUserList.SelectedItems[0].Text;
            // In the search list, ToolTipText holds the user's first work group, or stays empty if
            // none came back.
            this._SelectUserWorkGroup = this.listSearchUserList.SelectedItems[0].ToolTipText;
            this.DialogResult = DialogResult.OK;
        }

        private void btn_AddAll_Click(object sender, System.EventArgs e)
        {
            // Copies every row of the search list; users already chosen are skipped by addtouser.
            foreach (ListViewItem itemT in this.listSearchUserList.Items)
            {
                addtouser(itemT);
            }
        }

        private void btn_AddOne_Click(object sender, System.EventArgs e)
        {
            // Adds only the highlighted search rows, in selection order.
            foreach (ListViewItem itemT in this.listSearchUserList.SelectedItems)
            {
                addtouser(itemT);
            }
        }

        private void btn_RemoveOne_Click(object sender, System.EventArgs e)
        {
            // The selection is copied first, because removing an item changes SelectedItems while
            // it is being walked.
            foreach (ListViewItem itemT in new System.Collections.ArrayList(this.listSelectItems.SelectedItems))
            {
                itemT.Remove();
            }
        }

        private void btn_RemoveAll_Click(object sender, System.EventArgs e)
        {
            // A copy is walked for the same reason as in btn_RemoveOne_Click: removing items
            // changes the live collection.
            foreach (ListViewItem itemT in new System.Collections.ArrayList(this.listSelectItems.Items))
            {
                itemT.Remove();
            }
        }

        /// <summary>
        /// Builds a separate item for the chosen list instead of moving the search item, so the
        /// search results stay intact.
        /// </summary>
        private void addtouser(ListViewItem lvi)
        {
            // The chosen list is keyed by UserNo, so adding the same user twice has no effect.
            if (listSelectItems.Items.ContainsKey(lvi.Name) == true)
            {
                return;
            }

            ListViewItem itemR = new ListViewItem();
            // Keeping UserNo as Name is what makes the ContainsKey check work and what SelectUser
            // returns.
            itemR.Name = lvi.Name;
            // Display text is name plus login, e.g. "Wang" and "wang01" give "Wang(wang01)".
            itemR.Text = lvi.Text + "(" + lvi.SubItems[1].Text + ")";
            itemR.ImageKey = lvi.ImageKey;
            // Without this, the entries of _SelectUserNameList would be empty.
            itemR.ToolTipText = lvi.Text;

            listSelectItems.Items.Add(itemR);

        }

        /// <summary>
        /// Each time the search box gains focus, including through the Focus call in Load, it is
        /// passed to MainHome_Controls_Tools.SetIMEInput.
        /// </summary>
        private void txt_Serach_Enter(object sender, EventArgs e)
        {
            try
            {
                // Any failure is ignored, so entering the box never raises an error.
                MainHome_Controls_Tools.SetIMEInput(sender);
            }
            catch
            {
            }
        }
    }
}
