/*
 * Dialog that creates a message group or edits the group whose id is in _MsgGroupId. In edit mode,
 * Load fills the fields from the stored row. OK validates the input, then either adds the group
 * under a new id with the chosen creator as a member, or modifies the existing row. The dialog
 * closes with DialogResult.OK only when the save reports success. MT is handed on to the user
 * picker.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CysabexStudioClass;

namespace GalroRix
{
    /// <summary>
    /// 添加或修改通讯群组(_MsgGroupId为null时添加，否则修改该群组)
    /// </summary>
    public class MsgGroupAdd : Form
    {
        public MainHome_Controls_Tools MT;
        public string _MsgGroupId = null;

        private TextBox txtMsgGroupName;
        private TextBox txtMsgGroupRemark;
        private TextBox txtMsgGroupDetail;
        private ComboBox cmbMsgGroupType;
        private ComboBox cmbMsgGroupLevel;
        private TextBox txtCreator;
        private LinkLabel lnkSelectCreator;
        private Button btn_OK;
        private Button btn_Cancel;

        public MsgGroupAdd()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.txtMsgGroupName = new TextBox();
            this.txtMsgGroupRemark = new TextBox();
            this.txtMsgGroupDetail = new TextBox();
            this.cmbMsgGroupType = new ComboBox();
            this.cmbMsgGroupLevel = new ComboBox();
            this.txtCreator = new TextBox();
            this.lnkSelectCreator = new LinkLabel();
            this.btn_OK = new Button();
            this.btn_Cancel = new Button();
            string[] labels = { "群组名称:", "群组备注:", "群组说明:", "群组类型:", "群组级别:", "创建者:" };
            for (int i = 0; i < labels.Length; i++)
            {
                this.Controls.Add(new Label() { Text = labels[i], Location = new Point(12, 15 + i * 30), AutoSize = true });
            }
            Control[] inputs = { this.txtMsgGroupName, this.txtMsgGroupRemark, this.txtMsgGroupDetail, this.cmbMsgGroupType, this.cmbMsgGroupLevel, this.txtCreator };
            for (int i = 0; i < inputs.Length; i++)
            {
                inputs[i].Location = new Point(90, 12 + i * 30);
                inputs[i].Width = 220;
                this.Controls.Add(inputs[i]);
            }
            this.cmbMsgGroupType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMsgGroupType.Items.AddRange(new object[] { "群组", "多人通讯" });
            this.cmbMsgGroupLevel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMsgGroupLevel.Items.AddRange(new object[] { "普通", "高级", "超级" });
            this.txtCreator.ReadOnly = true;
            this.txtCreator.Width = 170;
            this.lnkSelectCreator.Text = "选择";
            this.lnkSelectCreator.Location = new Point(270, 165);
            this.lnkSelectCreator.AutoSize = true;
            this.lnkSelectCreator.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkSelectCreator_LinkClicked);
            this.btn_OK.Text = "确定";
            this.btn_OK.Location = new Point(154, 200);
            this.btn_OK.Click += new EventHandler(this.btn_OK_Click);
            this.btn_Cancel.Text = "取消";
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new Point(235, 200);
            this.Controls.AddRange(new Control[] { this.lnkSelectCreator, this.btn_OK, this.btn_Cancel });
            this.AcceptButton = this.btn_OK;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new Size(326, 236);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "添加群组";
            this.Load += new EventHandler(this.MsgGroupAdd_Load);
        }

        private void MsgGroupAdd_Load(object sender, EventArgs e)
        {
            // Defaults are set before the add-mode return, so both combo boxes always have a
            // selection.
            cmbMsgGroupType.SelectedIndex = 0;
            cmbMsgGroupLevel.SelectedIndex = 0;
            if (_MsgGroupId == null)
            {
                return;
            }
            this.Text = "修改群组";
            // The creator cannot be changed in edit mode, since the modify call takes no creator.
            lnkSelectCreator.Enabled = false;
            DataTable dt = SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerMsgGroupGetInfo(_MsgGroupId);
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }
            txtMsgGroupName.Text = dt.Rows[0]["MsgGroupName"].ToString();
            txtMsgGroupRemark.Text = dt.Rows[0]["MsgGroupRemark"].ToString();
            txtMsgGroupDetail.Text = dt.Rows[0]["MsgGroupDetail"].ToString();
            // A stored type of 1 selects the second entry; any other value falls back to the
            // first.
            cmbMsgGroupType.SelectedIndex = Convert.ToInt32(dt.Rows[0]["MsgGroupType"]) == 1 ? 1 : 0;
            // The level is clamped into the three entries, e.g. 5 becomes index 2 and -1 becomes
            // 0.
            cmbMsgGroupLevel.SelectedIndex = Math.Min(Math.Max(Convert.ToInt32(dt.Rows[0]["MsgGroupLevel"]), 0), 2);
            dt.Dispose();
        }

        private void lnkSelectCreator_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SelectUserForm sf = new SelectUserForm();
            sf.MT = MT;
            sf._IsMultSelect = false;
            if (sf.ShowDialog(this) == DialogResult.OK)
            {
                txtCreator.Text = sf._SelectUserNo;
            }
            sf.Dispose();
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            // Trim rejects whitespace-only names; the name is saved trimmed, while detail and
            // remark are saved as typed.
            if (txtMsgGroupName.Text.Trim() == "")
            {
                Dialog.ShowMsgBox("群组名称不可为空!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            bool saved;
            if (_MsgGroupId == null)
            {
                if (txtCreator.Text == "")
                {
                    Dialog.ShowMsgBox("请选择群组创建者!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The "N" format yields 32 hex digits with no hyphens.
                string id = Guid.NewGuid().ToString("N");
                // && skips the member insert when the group insert fails, and saved is false if
                // either call fails.
                saved = SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerMsgGroupAdd(id, txtMsgGroupName.Text.Trim(), txtMsgGroupDetail.Text, txtMsgGroupRemark.Text, cmbMsgGroupType.SelectedIndex, cmbMsgGroupLevel.SelectedIndex)
                     && SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerMsgGroupUserAdd(id, txtCreator.Text, 3);
            }
            else
            {
                saved = SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerMsgGroupModify(_MsgGroupId, txtMsgGroupName.Text.Trim(), txtMsgGroupDetail.Text, txtMsgGroupRemark.Text, cmbMsgGroupType.SelectedIndex, cmbMsgGroupLevel.SelectedIndex);
            }
            if (!saved)
            {
                Dialog.ShowMsgBox("群组保存失败!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Setting DialogResult closes the modal form; on failure the form stays open for
            // another try.
            this.DialogResult = DialogResult.OK;
        }
    }
}
