namespace GalroRix
{
    partial class RoleAddForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RoleAddForm));
            this.label1 = new System.Windows.Forms.Label();
            this.txtRoleName = new System.Windows.Forms.TextBox();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.btn_OK = new System.Windows.Forms.Button();
            this.chk_Password = new System.Windows.Forms.CheckBox();
            this.chk_userInfo = new System.Windows.Forms.CheckBox();
            this.chk_CreateGroup = new System.Windows.Forms.CheckBox();
            this.chk_MultGroup = new System.Windows.Forms.CheckBox();
            this.chk_GroupSend = new System.Windows.Forms.CheckBox();
            this.chk_GBsend = new System.Windows.Forms.CheckBox();
            this.chk_sendfile = new System.Windows.Forms.CheckBox();
            this.txtSendFileSize = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chk_UserHide = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chk_record = new System.Windows.Forms.CheckBox();
            this.chk_remote = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.chk_sound = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.chk_Strut = new System.Windows.Forms.CheckBox();
            this.chk_ShareDocument = new System.Windows.Forms.CheckBox();
            this.chk_ShareDocument_Upload = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtNetDiskSize = new System.Windows.Forms.NumericUpDown();
            this.chk_UserShareFolder = new System.Windows.Forms.CheckBox();
            this.chk_netDisk = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.chk_noticeUser = new System.Windows.Forms.CheckBox();
            this.chk_noticeWorkGroup = new System.Windows.Forms.CheckBox();
            this.chk_noticeAll = new System.Windows.Forms.CheckBox();
            this.chk_SelectAll = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.chk_OnlineUser = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtSendFileSize)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtNetDiskSize)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "角色名称:";
            // 
            // txtRoleName
            // 
            this.txtRoleName.Location = new System.Drawing.Point(77, 8);
            this.txtRoleName.MaxLength = 50;
            this.txtRoleName.Name = "txtRoleName";
            this.txtRoleName.Size = new System.Drawing.Size(287, 24);
            this.txtRoleName.TabIndex = 2;
            this.txtRoleName.Enter += new System.EventHandler(this.txtRoleName_Enter);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(450, 317);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(65, 24);
            this.btn_Cancel.TabIndex = 114;
            this.btn_Cancel.Text = "取消";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            // 
            // btn_OK
            // 
            this.btn_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_OK.Location = new System.Drawing.Point(364, 317);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(80, 24);
            this.btn_OK.TabIndex = 113;
            this.btn_OK.Text = "确定";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // chk_Password
            // 
            this.chk_Password.AutoSize = true;
            this.chk_Password.Location = new System.Drawing.Point(10, 23);
            this.chk_Password.Name = "chk_Password";
            this.chk_Password.Size = new System.Drawing.Size(86, 21);
            this.chk_Password.TabIndex = 1;
            this.chk_Password.Tag = "修改密码";
            this.chk_Password.Text = "修改密码";
            this.chk_Password.UseVisualStyleBackColor = true;
            // 
            // chk_userInfo
            // 
            this.chk_userInfo.AutoSize = true;
            this.chk_userInfo.Location = new System.Drawing.Point(103, 23);
            this.chk_userInfo.Name = "chk_userInfo";
            this.chk_userInfo.Size = new System.Drawing.Size(114, 21);
            this.chk_userInfo.TabIndex = 2;
            this.chk_userInfo.Tag = "修改个人资料";
            this.chk_userInfo.Text = "修改个人资料";
            this.chk_userInfo.UseVisualStyleBackColor = true;
            // 
            // chk_CreateGroup
            // 
            this.chk_CreateGroup.AutoSize = true;
            this.chk_CreateGroup.Location = new System.Drawing.Point(10, 20);
            this.chk_CreateGroup.Name = "chk_CreateGroup";
            this.chk_CreateGroup.Size = new System.Drawing.Size(86, 21);
            this.chk_CreateGroup.TabIndex = 1;
            this.chk_CreateGroup.Tag = "创建群组";
            this.chk_CreateGroup.Text = "创建群组";
            this.chk_CreateGroup.UseVisualStyleBackColor = true;
            // 
            // chk_MultGroup
            // 
            this.chk_MultGroup.AutoSize = true;
            this.chk_MultGroup.Location = new System.Drawing.Point(103, 20);
            this.chk_MultGroup.Name = "chk_MultGroup";
            this.chk_MultGroup.Size = new System.Drawing.Size(114, 21);
            this.chk_MultGroup.TabIndex = 2;
            this.chk_MultGroup.Tag = "创建多人通讯";
            this.chk_MultGroup.Text = "创建多人通讯";
            this.chk_MultGroup.UseVisualStyleBackColor = true;
            // 
            // chk_GroupSend
            // 
            this.chk_GroupSend.AutoSize = true;
            this.chk_GroupSend.Location = new System.Drawing.Point(219, 20);
            this.chk_GroupSend.Name = "chk_GroupSend";
            this.chk_GroupSend.Size = new System.Drawing.Size(58, 21);
            this.chk_GroupSend.TabIndex = 3;
            this.chk_GroupSend.Tag = "群发";
            this.chk_GroupSend.Text = "群发";
            this.chk_GroupSend.UseVisualStyleBackColor = true;
            // 
            // chk_GBsend
            // 
            this.chk_GBsend.AutoSize = true;
            this.chk_GBsend.Location = new System.Drawing.Point(296, 20);
            this.chk_GBsend.Name = "chk_GBsend";
            this.chk_GBsend.Size = new System.Drawing.Size(58, 21);
            this.chk_GBsend.TabIndex = 4;
            this.chk_GBsend.Tag = "广播";
            this.chk_GBsend.Text = "广播";
            this.chk_GBsend.UseVisualStyleBackColor = true;
            // 
            // chk_sendfile
            // 
            this.chk_sendfile.AutoSize = true;
            this.chk_sendfile.Location = new System.Drawing.Point(219, 53);
            this.chk_sendfile.Name = "chk_sendfile";
            this.chk_sendfile.Size = new System.Drawing.Size(86, 21);
            this.chk_sendfile.TabIndex = 8;
            this.chk_sendfile.Tag = "发送文件";
            this.chk_sendfile.Text = "发送文件";
            this.chk_sendfile.UseVisualStyleBackColor = true;
            this.chk_sendfile.CheckedChanged += new System.EventHandler(this.chk_sendfile_CheckedChanged);
            // 
            // txtSendFileSize
            // 
            this.txtSendFileSize.Enabled = false;
            this.txtSendFileSize.Location = new System.Drawing.Point(374, 49);
            this.txtSendFileSize.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.txtSendFileSize.Name = "txtSendFileSize";
            this.txtSendFileSize.Size = new System.Drawing.Size(69, 24);
            this.txtSendFileSize.TabIndex = 120;
            this.txtSendFileSize.Tag = "文件发送限制大小";
            this.txtSendFileSize.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.chk_UserHide);
            this.groupBox1.Controls.Add(this.chk_Password);
            this.groupBox1.Controls.Add(this.chk_userInfo);
            this.groupBox1.Location = new System.Drawing.Point(12, 37);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(503, 50);
            this.groupBox1.TabIndex = 121;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "个人信息";
            // 
            // chk_UserHide
            // 
            this.chk_UserHide.AutoSize = true;
            this.chk_UserHide.Location = new System.Drawing.Point(219, 23);
            this.chk_UserHide.Name = "chk_UserHide";
            this.chk_UserHide.Size = new System.Drawing.Size(86, 21);
            this.chk_UserHide.TabIndex = 3;
            this.chk_UserHide.Tag = "禁止隐身";
            this.chk_UserHide.Text = "禁止隐身";
            this.chk_UserHide.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.chk_record);
            this.groupBox2.Controls.Add(this.chk_remote);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.chk_CreateGroup);
            this.groupBox2.Controls.Add(this.chk_MultGroup);
            this.groupBox2.Controls.Add(this.txtSendFileSize);
            this.groupBox2.Controls.Add(this.chk_GroupSend);
            this.groupBox2.Controls.Add(this.chk_sendfile);
            this.groupBox2.Controls.Add(this.chk_sound);
            this.groupBox2.Controls.Add(this.chk_GBsend);
            this.groupBox2.Location = new System.Drawing.Point(12, 91);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(503, 80);
            this.groupBox2.TabIndex = 122;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "通讯";
            // 
            // chk_record
            // 
            this.chk_record.AutoSize = true;
            this.chk_record.Location = new System.Drawing.Point(380, 20);
            this.chk_record.Name = "chk_record";
            this.chk_record.Size = new System.Drawing.Size(58, 21);
            this.chk_record.TabIndex = 5;
            this.chk_record.Tag = "留言";
            this.chk_record.Text = "留言";
            this.chk_record.UseVisualStyleBackColor = true;
            // 
            // chk_remote
            // 
            this.chk_remote.AutoSize = true;
            this.chk_remote.Location = new System.Drawing.Point(103, 54);
            this.chk_remote.Name = "chk_remote";
            this.chk_remote.Size = new System.Drawing.Size(86, 21);
            this.chk_remote.TabIndex = 7;
            this.chk_remote.Tag = "远程协助";
            this.chk_remote.Text = "远程协助";
            this.chk_remote.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(449, 53);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(32, 17);
            this.label3.TabIndex = 124;
            this.label3.Text = "(兆)";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(309, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 17);
            this.label2.TabIndex = 123;
            this.label2.Text = "最大限制:";
            // 
            // chk_sound
            // 
            this.chk_sound.AutoSize = true;
            this.chk_sound.Location = new System.Drawing.Point(10, 53);
            this.chk_sound.Name = "chk_sound";
            this.chk_sound.Size = new System.Drawing.Size(86, 21);
            this.chk_sound.TabIndex = 6;
            this.chk_sound.Tag = "语音视频";
            this.chk_sound.Text = "语音视频";
            this.chk_sound.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.chk_OnlineUser);
            this.groupBox3.Controls.Add(this.chk_Strut);
            this.groupBox3.Controls.Add(this.chk_ShareDocument);
            this.groupBox3.Controls.Add(this.chk_ShareDocument_Upload);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.txtNetDiskSize);
            this.groupBox3.Controls.Add(this.chk_UserShareFolder);
            this.groupBox3.Controls.Add(this.chk_netDisk);
            this.groupBox3.Location = new System.Drawing.Point(12, 175);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(503, 79);
            this.groupBox3.TabIndex = 123;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "辅助功能";
            // 
            // chk_Strut
            // 
            this.chk_Strut.AutoSize = true;
            this.chk_Strut.Checked = true;
            this.chk_Strut.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chk_Strut.Location = new System.Drawing.Point(411, 22);
            this.chk_Strut.Name = "chk_Strut";
            this.chk_Strut.Size = new System.Drawing.Size(86, 21);
            this.chk_Strut.TabIndex = 130;
            this.chk_Strut.Tag = "组织架构";
            this.chk_Strut.Text = "组织架构";
            this.chk_Strut.UseVisualStyleBackColor = true;
            // 
            // chk_ShareDocument
            // 
            this.chk_ShareDocument.AutoSize = true;
            this.chk_ShareDocument.Location = new System.Drawing.Point(10, 52);
            this.chk_ShareDocument.Name = "chk_ShareDocument";
            this.chk_ShareDocument.Size = new System.Drawing.Size(114, 21);
            this.chk_ShareDocument.TabIndex = 129;
            this.chk_ShareDocument.Tag = "共享网络硬盘";
            this.chk_ShareDocument.Text = "共享网络硬盘";
            this.chk_ShareDocument.UseVisualStyleBackColor = true;
            // 
            // chk_ShareDocument_Upload
            // 
            this.chk_ShareDocument_Upload.AutoSize = true;
            this.chk_ShareDocument_Upload.Location = new System.Drawing.Point(146, 52);
            this.chk_ShareDocument_Upload.Name = "chk_ShareDocument_Upload";
            this.chk_ShareDocument_Upload.Size = new System.Drawing.Size(152, 21);
            this.chk_ShareDocument_Upload.TabIndex = 128;
            this.chk_ShareDocument_Upload.Tag = "共享网络硬盘(上传)";
            this.chk_ShareDocument_Upload.Text = "共享网络硬盘(上传)";
            this.chk_ShareDocument_Upload.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(240, 23);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(32, 17);
            this.label5.TabIndex = 127;
            this.label5.Text = "(兆)";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(100, 24);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(69, 17);
            this.label6.TabIndex = 126;
            this.label6.Text = "最大限制:";
            // 
            // txtNetDiskSize
            // 
            this.txtNetDiskSize.Enabled = false;
            this.txtNetDiskSize.Location = new System.Drawing.Point(165, 19);
            this.txtNetDiskSize.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.txtNetDiskSize.Name = "txtNetDiskSize";
            this.txtNetDiskSize.Size = new System.Drawing.Size(69, 24);
            this.txtNetDiskSize.TabIndex = 125;
            this.txtNetDiskSize.Tag = "网络硬盘限制大小";
            this.txtNetDiskSize.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // chk_UserShareFolder
            // 
            this.chk_UserShareFolder.AutoSize = true;
            this.chk_UserShareFolder.Location = new System.Drawing.Point(296, 22);
            this.chk_UserShareFolder.Name = "chk_UserShareFolder";
            this.chk_UserShareFolder.Size = new System.Drawing.Size(86, 21);
            this.chk_UserShareFolder.TabIndex = 1;
            this.chk_UserShareFolder.Tag = "共享目录";
            this.chk_UserShareFolder.Text = "共享目录";
            this.chk_UserShareFolder.UseVisualStyleBackColor = true;
            this.chk_UserShareFolder.CheckedChanged += new System.EventHandler(this.chk_netDisk_CheckedChanged);
            // 
            // chk_netDisk
            // 
            this.chk_netDisk.AutoSize = true;
            this.chk_netDisk.Location = new System.Drawing.Point(10, 23);
            this.chk_netDisk.Name = "chk_netDisk";
            this.chk_netDisk.Size = new System.Drawing.Size(86, 21);
            this.chk_netDisk.TabIndex = 1;
            this.chk_netDisk.Tag = "网络硬盘";
            this.chk_netDisk.Text = "网络硬盘";
            this.chk_netDisk.UseVisualStyleBackColor = true;
            this.chk_netDisk.CheckedChanged += new System.EventHandler(this.chk_netDisk_CheckedChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox4.Controls.Add(this.chk_noticeUser);
            this.groupBox4.Controls.Add(this.chk_noticeWorkGroup);
            this.groupBox4.Controls.Add(this.chk_noticeAll);
            this.groupBox4.Location = new System.Drawing.Point(12, 259);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(503, 50);
            this.groupBox4.TabIndex = 124;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "公告";
            // 
            // chk_noticeUser
            // 
            this.chk_noticeUser.AutoSize = true;
            this.chk_noticeUser.Location = new System.Drawing.Point(268, 23);
            this.chk_noticeUser.Name = "chk_noticeUser";
            this.chk_noticeUser.Size = new System.Drawing.Size(91, 21);
            this.chk_noticeUser.TabIndex = 3;
            this.chk_noticeUser.Tag = "公告-用户";
            this.chk_noticeUser.Text = "公告-用户";
            this.chk_noticeUser.UseVisualStyleBackColor = true;
            // 
            // chk_noticeWorkGroup
            // 
            this.chk_noticeWorkGroup.AutoSize = true;
            this.chk_noticeWorkGroup.Location = new System.Drawing.Point(146, 23);
            this.chk_noticeWorkGroup.Name = "chk_noticeWorkGroup";
            this.chk_noticeWorkGroup.Size = new System.Drawing.Size(91, 21);
            this.chk_noticeWorkGroup.TabIndex = 2;
            this.chk_noticeWorkGroup.Tag = "公告-部门";
            this.chk_noticeWorkGroup.Text = "公告-部门";
            this.chk_noticeWorkGroup.UseVisualStyleBackColor = true;
            // 
            // chk_noticeAll
            // 
            this.chk_noticeAll.AutoSize = true;
            this.chk_noticeAll.Location = new System.Drawing.Point(10, 23);
            this.chk_noticeAll.Name = "chk_noticeAll";
            this.chk_noticeAll.Size = new System.Drawing.Size(119, 21);
            this.chk_noticeAll.TabIndex = 1;
            this.chk_noticeAll.Tag = "公告-全部组织";
            this.chk_noticeAll.Text = "公告-全部组织";
            this.chk_noticeAll.UseVisualStyleBackColor = true;
            // 
            // chk_SelectAll
            // 
            this.chk_SelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chk_SelectAll.AutoSize = true;
            this.chk_SelectAll.Location = new System.Drawing.Point(12, 318);
            this.chk_SelectAll.Name = "chk_SelectAll";
            this.chk_SelectAll.Size = new System.Drawing.Size(58, 21);
            this.chk_SelectAll.TabIndex = 125;
            this.chk_SelectAll.Text = "全选";
            this.chk_SelectAll.UseVisualStyleBackColor = true;
            this.chk_SelectAll.CheckedChanged += new System.EventHandler(this.chk_SelectAll_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.Red;
            this.label4.Location = new System.Drawing.Point(370, 11);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(26, 17);
            this.label4.TabIndex = 126;
            this.label4.Text = "(*)";
            // 
            // chk_OnlineUser
            // 
            this.chk_OnlineUser.AutoSize = true;
            this.chk_OnlineUser.Checked = true;
            this.chk_OnlineUser.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chk_OnlineUser.Location = new System.Drawing.Point(411, 49);
            this.chk_OnlineUser.Name = "chk_OnlineUser";
            this.chk_OnlineUser.Size = new System.Drawing.Size(86, 21);
            this.chk_OnlineUser.TabIndex = 131;
            this.chk_OnlineUser.Tag = "在线人员";
            this.chk_OnlineUser.Text = "在线人员";
            this.chk_OnlineUser.UseVisualStyleBackColor = true;
            // 
            // RoleAddForm
            // 
            this.AcceptButton = this.btn_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(527, 348);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.chk_SelectAll);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.txtRoleName);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RoleAddForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "添加权限";
            this.Load += new System.EventHandler(this.RoleAddForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.txtSendFileSize)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtNetDiskSize)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtRoleName;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.CheckBox chk_Password;
        private System.Windows.Forms.CheckBox chk_userInfo;
        private System.Windows.Forms.CheckBox chk_CreateGroup;
        private System.Windows.Forms.CheckBox chk_MultGroup;
        private System.Windows.Forms.CheckBox chk_GroupSend;
        private System.Windows.Forms.CheckBox chk_GBsend;
        private System.Windows.Forms.CheckBox chk_sendfile;
        private System.Windows.Forms.NumericUpDown txtSendFileSize;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chk_sound;
        private System.Windows.Forms.CheckBox chk_remote;
        private System.Windows.Forms.CheckBox chk_record;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox chk_netDisk;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox chk_noticeAll;
        private System.Windows.Forms.CheckBox chk_noticeUser;
        private System.Windows.Forms.CheckBox chk_noticeWorkGroup;
        private System.Windows.Forms.CheckBox chk_SelectAll;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown txtNetDiskSize;
        private System.Windows.Forms.CheckBox chk_UserHide;
        private System.Windows.Forms.CheckBox chk_ShareDocument_Upload;
        private System.Windows.Forms.CheckBox chk_ShareDocument;
        private System.Windows.Forms.CheckBox chk_UserShareFolder;
        private System.Windows.Forms.CheckBox chk_Strut;
        private System.Windows.Forms.CheckBox chk_OnlineUser;
    }
}
