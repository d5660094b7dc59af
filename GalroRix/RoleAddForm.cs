/*
 * Shows a role editor dialog that loads a role's permission items into checkboxes and numeric
 * limits, then saves them back through ServerDatabaseClass. The caller sets _SelectRoleId,
 * _SelectRoleName and _SelectRoleType before showing the form. Load copies the name into the text
 * box and, for an existing role, sets each control from the stored RoleItemName/RoleItemValue
 * rows, matching them by the control's Tag. On OK, a null id creates a role and a non-null id
 * updates it. In both cases the control values are written as two parallel arrays of Tag names and
 * string values.
 */
using System;
using System.Data;
using System.Windows.Forms;

using CysabexStudioClass;


namespace GalroRix
{
    public partial class RoleAddForm : Form
    {
        public RoleAddForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null means the dialog creates a new role on OK. Otherwise it is the id of the role whose
        /// items are loaded and then saved.
        /// </summary>
        public string _SelectRoleId = null;

        /// <summary>
        /// Shown in the name box on load. After a successful Modify it holds the trimmed new name,
        /// so the caller can read it once the dialog closes.
        /// </summary>
        public string _SelectRoleName = null;

        /// <summary>
        /// 0自建角色，其他为默认角色
        /// </summary>
        public int _SelectRoleType = 0;

        #region INIT
        /// <summary>
        /// 载入
        /// </summary>
        private void RoleAddForm_Load(object sender, EventArgs e)
        {
            // A default role can still be viewed, but OK is disabled and btn_OK_Click repeats the
            // same check before any save.
            if (_SelectRoleType != 0)
            {
                this.btn_OK.Enabled = false;
                Dialog.ShowMsgBox("默认角色不允许修改!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            txtRoleName.Text = _SelectRoleName;

            // Runs after the name is set. The CheckedChanged handlers fired while loading can then
            // enable the size boxes to match the loaded flags.
            LoadRole();

        }

        private void LoadRole()
        {
            // For a new role the designer defaults stay in place: organization and online-user
            // boxes checked, both sizes at 500.
            if (_SelectRoleId == null)
            {
                return;
            }
            DataTable _dt = SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerUserRoleItemGetTable(_SelectRoleId);
            if (_dt == null)
            {
                return;
            }

            //个人信息
            foreach (Control _c in this.groupBox1.Controls)
            {
                try
                {
                    CheckBox _chk = _c as CheckBox;
                    if (_chk != null)
                    {
                        // A missing item makes getRoleValue return null, so ToString throws. A
                        // value other than "True"/"False" makes bool.Parse throw. Either way the
                        // catch keeps the checkbox's current state. Setting chk_sendfile or
                        // chk_netDisk here also fires their handlers, which enable the matching
                        // size box.
                        _chk.Checked = bool.Parse(getRoleValue(_dt, _chk.Tag.ToString()).ToString());
                    }
                }
                catch { }
            }

            //通讯
            foreach (Control _c in this.groupBox2.Controls)
            {
                try
                {
                    // groupBox2 also holds labels and txtSendFileSize. The as-cast yields null for
                    // those, so only checkboxes are set.
                    CheckBox _chk = _c as CheckBox;
                    if (_chk != null)
                    {
                        _chk.Checked = bool.Parse(getRoleValue(_dt, _chk.Tag.ToString()).ToString());
                    }
                }
                catch { }
            }

            //辅助功能
            foreach (Control _c in this.groupBox3.Controls)
            {
                try
                {
                    CheckBox _chk = _c as CheckBox;
                    if (_chk != null)
                    {
                        _chk.Checked = bool.Parse(getRoleValue(_dt, _chk.Tag.ToString()).ToString());
                    }
                }
                catch { }
            }

            //公告
            foreach (Control _c in this.groupBox4.Controls)
            {
                try
                {
                    CheckBox _chk = _c as CheckBox;
                    if (_chk != null)
                    {
                        _chk.Checked = bool.Parse(getRoleValue(_dt, _chk.Tag.ToString()).ToString());
                    }
                }
                catch { }
            }

            try
            {
                // Set separately because the loops above touch only checkboxes. A missing,
                // unparsable, or out-of-range value (the range is 0 to 100000000) throws and is
                // ignored, leaving 500.
                this.txtSendFileSize.Value = decimal.Parse(getRoleValue(_dt, this.txtSendFileSize.Tag.ToString()).ToString());
            }
            catch { }

            try
            {
                this.txtNetDiskSize.Value = decimal.Parse(getRoleValue(_dt, this.txtNetDiskSize.Tag.ToString()).ToString());
            }
            catch { }

            // The table is used only within this method, so it is released here.
            _dt.Dispose();


        }

        /// <summary>
        /// Returns the RoleItemValue of the first row whose RoleItemName equals keys, or null when
        /// none matches. The key is placed inside single quotes in the DataTable filter expression
        /// as is, so a key must not contain a quote itself.
        /// </summary>
        private object getRoleValue(DataTable dt, string keys)
        {
            DataRow[] drs = dt.Select("RoleItemName ='" + keys + "'");
            if (drs.Length > 0)
            {
                return drs[0]["RoleItemValue"];
            }
            else
            {
                return null;
            }

        }

        #endregion

        #region Controls_Events

        private void chk_sendfile_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the size limit editable only while file sending is allowed. Loading or Select
            // All fires this too.
            this.txtSendFileSize.Enabled = this.chk_sendfile.Checked;
        }

        private void chk_netDisk_CheckedChanged(object sender, EventArgs e)
        {
            // Reads chk_netDisk whichever box raised the event. The designer also attaches this
            // handler to chk_UserShareFolder, so toggling that box re-applies the net disk state.
            this.txtNetDiskSize.Enabled = this.chk_netDisk.Checked;
        }

        /// <summary>
        /// chk_SelectAll sits on the form itself, not in any group box. It is therefore never
        /// reached by these loops, and setting the others cannot re-enter this handler.
        /// </summary>
        private void chk_SelectAll_CheckedChanged(object sender, EventArgs e)
        {
            foreach (Control _c in this.groupBox1.Controls)
            {
                try
                {
                    CheckBox _chk = _c as CheckBox;
                    if (_chk != null)
                    {
                        // Assigning Checked raises CheckedChanged, so the two size boxes follow
                        // along with their checkboxes.
                        _chk.Checked = this.chk_SelectAll.Checked;
                    }
                }
                catch { }
            }

            foreach (Control _c in this.groupBox2.Controls)
            {
                try
                {
                    CheckBox _chk = _c as CheckBox;
                    if (_chk != null)
                    {
                        _chk.Checked = this.chk_SelectAll.Checked;
                    }
                }
                catch { }
            }

            foreach (Control _c in this.groupBox3.Controls)
            {
                try
                {
                    CheckBox _chk = _c as CheckBox;
                    if (_chk != null)
                    {
                        _chk.Checked = this.chk_SelectAll.Checked;
                    }
                }
                catch { }
            }

            foreach (Control _c in this.groupBox4.Controls)
            {
                try
                {
                    CheckBox _chk = _c as CheckBox;
                    if (_chk != null)
                    {
                        _chk.Checked = this.chk_SelectAll.Checked;
                    }
                }
                catch { }
            }
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            // Guards the Enter key as well, since btn_OK is the AcceptButton.
            if (_SelectRoleType != 0)
            {
                Dialog.ShowMsgBox("默认角色不允许修改!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Whitespace-only names count as empty. The trimmed text is also what Add and Modify
            // store.
            if (this.txtRoleName.Text.Trim() == "")
            {
                Dialog.ShowMsgBox("角色名不可为空!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (this._SelectRoleId == null)
            {
                Add();
            }
            else
            {
                Modify();
            }
        }

        private void Add()
        {
            // Format "N" gives 32 hex digits with no hyphens.
            string _id = Guid.NewGuid().ToString("N");
            // If the role row is not created, the method returns before any items are written.
            // DialogResult is left unset, so the dialog stays open.
            if (!SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerUserRoleAdd(_id, this.txtRoleName.Text.Trim()))
            {
                Dialog.ShowMsgBox("添加角色失败!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            string[] names = GetSetValueName();
            string[] values = GetSetValue();
            // Items go under the new id only after the role row exists.
            SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerUserRoleItemAdd(_id, names, values);
            // Setting DialogResult closes the modal dialog and reports success to the caller.
            this.DialogResult = DialogResult.OK;
        }

        private void Modify()
        {
            // On failure the items are not written and the dialog stays open.
            if (!SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerUserRoleModify(this._SelectRoleId, txtRoleName.Text.Trim()))
            {
                Dialog.ShowMsgBox("角色修改失败!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            string[] names = GetSetValueName();
            string[] values = GetSetValue();
            // Uses the same item call as Add, passing the existing id.
            SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerUserRoleItemAdd(this._SelectRoleId, names, values);
            this._SelectRoleName = txtRoleName.Text.Trim();
            this.DialogResult = DialogResult.OK;
        }

        private string[] GetSetValue()
        {
            // The order must match GetSetValueName index for index, 22 entries each, because the
            // two arrays are stored as name/value pairs. Booleans become "True"/"False", which
            // bool.Parse accepts in LoadRole, and sizes become decimal text such as "500", which
            // decimal.Parse reads back.
            return new string[]{ 
                this.chk_Password.Checked.ToString(),
                this.chk_userInfo.Checked.ToString(),
                this.chk_CreateGroup.Checked.ToString(),
                this.chk_MultGroup.Checked.ToString(),
                this.chk_GroupSend.Checked.ToString(),
                this.chk_GBsend.Checked.ToString(),                
                this.chk_record.Checked.ToString(),
                this.chk_sound.Checked.ToString(),
                this.chk_remote.Checked.ToString(),
                this.chk_sendfile.Checked.ToString(),
                this.txtSendFileSize.Value.ToString(),
                this.chk_netDisk.Checked.ToString(),
                this.txtNetDiskSize.Value.ToString(),
                this.chk_noticeAll.Checked.ToString(),
                this.chk_noticeWorkGroup.Checked.ToString(),
                this.chk_noticeUser.Checked.ToString(),
                this.chk_UserHide.Checked.ToString(),
                this.chk_ShareDocument.Checked.ToString(),
                this.chk_ShareDocument_Upload.Checked.ToString(),
                this.chk_UserShareFolder.Checked.ToString(),
                this.chk_Strut.Checked.ToString(),
                this.chk_OnlineUser.Checked.ToString()
            };
        }

        private string[] GetSetValueName()
        {
            // Each name is the control's Tag. LoadRole uses the same Tag to find the stored value,
            // so changing a Tag breaks the lookup of rows already saved under the old name.
            return new string[]{ 
                this.chk_Password.Tag.ToString(),
                this.chk_userInfo.Tag.ToString(),
                this.chk_CreateGroup.Tag.ToString(),
                this.chk_MultGroup.Tag.ToString(),
                this.chk_GroupSend.Tag.ToString(),
                this.chk_GBsend.Tag.ToString(),
                this.chk_record.Tag.ToString(),
                this.chk_sound.Tag.ToString(),
                this.chk_remote.Tag.ToString(),
                this.chk_sendfile.Tag.ToString(),
                this.txtSendFileSize.Tag.ToString(),
                this.chk_netDisk.Tag.ToString(),
                this.txtNetDiskSize.Tag.ToString(),
                this.chk_noticeAll.Tag.ToString(),
                this.chk_noticeWorkGroup.Tag.ToString(),
                this.chk_noticeUser.Tag.ToString(),
                this.chk_UserHide.Tag.ToString(),
                this.chk_ShareDocument.Tag.ToString(),
                this.chk_ShareDocument_Upload.Tag.ToString(),
                this.chk_UserShareFolder.Tag.ToString(),
                this.chk_Strut.Tag.ToString(),
                this.chk_OnlineUser.Tag.ToString()
            };
        }
        #endregion

        private void txtRoleName_Enter(object sender, EventArgs e)
        {
            try
            {
                // Passes the focused text box to the helper. Any exception is ignored, so entering
                // the field never fails.
                MainHome_Controls_Tools.SetIMEInput(sender);
            }
            catch { }
        }


       
    }
}
