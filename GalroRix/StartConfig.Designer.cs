using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GalroRix
{
    partial class StartConfig : Form
    {

		///<summary>
		///Clean up any resources being used.
		///</summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
            	components.Dispose();
            }
			base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartConfig));
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.btn_OK = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.rad_UserNo = new System.Windows.Forms.RadioButton();
            this.rad_Windows = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtMainPass = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtMainUser = new System.Windows.Forms.TextBox();
            this.rd_Mysql = new System.Windows.Forms.RadioButton();
            this.rd_SqlServer = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtSqlName = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(9, 239);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(397, 20);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 29;
            this.progressBar1.Visible = false;
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(333, 266);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_Cancel.TabIndex = 28;
            this.btn_Cancel.Text = "取消";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(251, 266);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(75, 23);
            this.btn_OK.TabIndex = 27;
            this.btn_OK.Text = "确定";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 13);
            this.label2.TabIndex = 26;
            this.label2.Text = "数据库类型:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtSqlName);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.rad_UserNo);
            this.groupBox1.Controls.Add(this.rad_Windows);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Enabled = false;
            this.groupBox1.Location = new System.Drawing.Point(9, 26);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(397, 207);
            this.groupBox1.TabIndex = 25;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Sql-Server配置";
            this.groupBox1.Visible = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(27, 168);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(321, 30);
            this.label1.TabIndex = 26;
            this.label1.Text = "注:如果您选择使用Sql-Server数据库，请先将安装目录下的DataBase目录中的数据库文件附加到SQLServer.";
            // 
            // rad_UserNo
            // 
            this.rad_UserNo.AutoSize = true;
            this.rad_UserNo.Location = new System.Drawing.Point(174, 18);
            this.rad_UserNo.Name = "rad_UserNo";
            this.rad_UserNo.Size = new System.Drawing.Size(97, 17);
            this.rad_UserNo.TabIndex = 25;
            this.rad_UserNo.Text = "用户密码验证";
            this.rad_UserNo.UseVisualStyleBackColor = true;
            this.rad_UserNo.CheckedChanged += new System.EventHandler(this.rad_Windows_CheckedChanged);
            // 
            // rad_Windows
            // 
            this.rad_Windows.AutoSize = true;
            this.rad_Windows.Checked = true;
            this.rad_Windows.Location = new System.Drawing.Point(30, 18);
            this.rad_Windows.Name = "rad_Windows";
            this.rad_Windows.Size = new System.Drawing.Size(92, 17);
            this.rad_Windows.TabIndex = 24;
            this.rad_Windows.TabStop = true;
            this.rad_Windows.Text = "Windows验证";
            this.rad_Windows.UseVisualStyleBackColor = true;
            this.rad_Windows.CheckedChanged += new System.EventHandler(this.rad_Windows_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.txtMainPass);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.txtMainUser);
            this.groupBox3.Enabled = false;
            this.groupBox3.Location = new System.Drawing.Point(30, 83);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(338, 82);
            this.groupBox3.TabIndex = 23;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "SQL用户及密码";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(13, 25);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(71, 13);
            this.label8.TabIndex = 4;
            this.label8.Text = "数据库用户:";
            // 
            // txtMainPass
            // 
            this.txtMainPass.Location = new System.Drawing.Point(91, 49);
            this.txtMainPass.Name = "txtMainPass";
            this.txtMainPass.PasswordChar = '*';
            this.txtMainPass.Size = new System.Drawing.Size(227, 21);
            this.txtMainPass.TabIndex = 7;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(13, 52);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(71, 13);
            this.label9.TabIndex = 6;
            this.label9.Text = "数据库密码:";
            // 
            // txtMainUser
            // 
            this.txtMainUser.Location = new System.Drawing.Point(91, 22);
            this.txtMainUser.Name = "txtMainUser";
            this.txtMainUser.Size = new System.Drawing.Size(227, 21);
            this.txtMainUser.TabIndex = 5;
            this.txtMainUser.Text = "sa";
            // 
            // rd_Mysql
            // 
            this.rd_Mysql.AutoSize = true;
            this.rd_Mysql.Checked = true;
            this.rd_Mysql.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rd_Mysql.Location = new System.Drawing.Point(103, 3);
            this.rd_Mysql.Name = "rd_Mysql";
            this.rd_Mysql.Size = new System.Drawing.Size(134, 17);
            this.rd_Mysql.TabIndex = 24;
            this.rd_Mysql.TabStop = true;
            this.rd_Mysql.Text = "MySql数据库(默认)";
            this.rd_Mysql.UseVisualStyleBackColor = true;
            this.rd_Mysql.CheckedChanged += new System.EventHandler(this.rd_Mysql_CheckedChanged);
            // 
            // rd_SqlServer
            // 
            this.rd_SqlServer.AutoSize = true;
            this.rd_SqlServer.Location = new System.Drawing.Point(257, 3);
            this.rd_SqlServer.Name = "rd_SqlServer";
            this.rd_SqlServer.Size = new System.Drawing.Size(111, 17);
            this.rd_SqlServer.TabIndex = 23;
            this.rd_SqlServer.Text = "Sql-Server数据库";
            this.rd_SqlServer.UseVisualStyleBackColor = true;
            this.rd_SqlServer.CheckedChanged += new System.EventHandler(this.rd_Mysql_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.rd_SqlServer);
            this.panel1.Controls.Add(this.rd_Mysql);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(420, 250);
            this.panel1.TabIndex = 30;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.Blue;
            this.label4.Location = new System.Drawing.Point(44, 93);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(306, 13);
            this.label4.TabIndex = 27;
            this.label4.Text = "提示: 系统自带了MySql数据库，点击确定即可完成配置。";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 271);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(235, 13);
            this.label3.TabIndex = 31;
            this.label3.Text = "首次运行，正在进行数据库配置。请稍候...";
            this.label3.Visible = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(48, 54);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(66, 13);
            this.label5.TabIndex = 27;
            this.label5.Text = "SQL实例名:";
            // 
            // txtSqlName
            // 
            this.txtSqlName.Location = new System.Drawing.Point(121, 51);
            this.txtSqlName.Name = "txtSqlName";
            this.txtSqlName.Size = new System.Drawing.Size(227, 21);
            this.txtSqlName.TabIndex = 28;
            this.txtSqlName.Text = "(local)";
            // 
            // StartConfig
            // 
            this.AcceptButton = this.btn_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(420, 293);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label3);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StartConfig";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "首选配置";
            this.Load += new System.EventHandler(this.StartConfig_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rad_UserNo;
        private System.Windows.Forms.RadioButton rad_Windows;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtMainPass;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtMainUser;
        private System.Windows.Forms.RadioButton rd_Mysql;
        private System.Windows.Forms.RadioButton rd_SqlServer;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtSqlName;
    }
}
