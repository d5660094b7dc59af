/*
 * Modal prompt that collects a group id or name. On OK it stores the text in _FindMsgGroupName,
 * for the caller to read after ShowDialog returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CysabexStudioClass;

namespace GalroRix
{
    /// <summary>
    /// 查询群组：输入群组编号或名称
    /// </summary>
    public class MsgGroupFind : Form
    {
        /// <summary>
        /// Stays empty unless the dialog closed through OK.
        /// </summary>
        public string _FindMsgGroupName = "";

        private TextBox txtFind;
        private Button btn_OK;
        private Button btn_Cancel;

        public MsgGroupFind()
        {
            this.txtFind = new TextBox() { Location = new Point(12, 32), Width = 260 };
            this.btn_OK = new Button() { Text = "查询", Location = new Point(116, 64) };
            this.btn_Cancel = new Button() { Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(197, 64) };
            this.btn_OK.Click += new EventHandler(this.btn_OK_Click);
            this.Controls.AddRange(new Control[] { new Label() { Text = "群组编号或名称:", Location = new Point(12, 10), AutoSize = true }, this.txtFind, this.btn_OK, this.btn_Cancel });
            // Enter runs the OK click handler and Escape triggers the cancel button.
            this.AcceptButton = this.btn_OK;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new Size(284, 100);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "查询群组";
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            // Only a fully empty box is rejected; spaces pass through and are returned untrimmed.
            if (txtFind.Text == "")
            {
                Dialog.ShowMsgBox("请输入群组编号或名称!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            _FindMsgGroupName = txtFind.Text;
            // The form closes with OK only after the text has been stored.
            this.DialogResult = DialogResult.OK;
        }
    }
}
