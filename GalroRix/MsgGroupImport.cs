/*
 * Imports message groups and their members from a chosen Access .mdb file into the server
 * database, group rows first and membership rows second. Each row the server add call rejects is
 * appended to a log file under SystemLog. That log is wiped at the start of every run, so the
 * final message points at it only when this run had failures. An exception anywhere ends the
 * import and leaves the dialog open.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CysabexStudioClass;

namespace GalroRix
{
    /// <summary>
    /// 从布谷鸟2010数据库(.mdb)导入群组及其成员，失败的行写入日志
    /// </summary>
    public class MsgGroupImport : Form
    {
        private TextBox txtFile;
        private Button btn_Browse;
        private Button btn_Import;
        private Button btn_Cancel;

        public MsgGroupImport()
        {
            this.txtFile = new TextBox() { Location = new Point(12, 32), Width = 300, Text = "SelnoRexDb.mdb" };
            this.btn_Browse = new Button() { Text = "浏览...", Location = new Point(318, 30) };
            this.btn_Import = new Button() { Text = "导入", Location = new Point(237, 64) };
            this.btn_Cancel = new Button() { Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(318, 64) };
            this.btn_Browse.Click += new EventHandler(this.btn_Browse_Click);
            this.btn_Import.Click += new EventHandler(this.btn_Import_Click);
            this.Controls.AddRange(new Control[] { new Label() { Text = "布谷鸟2010数据库:", Location = new Point(12, 10), AutoSize = true }, this.txtFile, this.btn_Browse, this.btn_Import, this.btn_Cancel });
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new Size(405, 100);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "导入布谷鸟2010群组";
        }

        private void btn_Browse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "*.mdb|*.mdb";
            dlg.FileName = txtFile.Text;
            // Only an OK result replaces the path; cancelling keeps the typed one.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                txtFile.Text = dlg.FileName;
            }
        }

        private void btn_Import_Click(object sender, EventArgs e)
        {
            string tfile = Application.StartupPath + "\\SystemLog\\selnorexImportMsgGroup.txt";
            // The directory must exist before Delete and AppendAllText, which throw when the
            // folder is missing; Delete does nothing when only the file is absent.
            System.IO.Directory.CreateDirectory(Application.StartupPath + "\\SystemLog");
            System.IO.File.Delete(tfile);
            try
            {
                // The Jet 4.0 OLE DB provider opens the file named in the text box.
                CysabexStudioClass.Data.OleDBb odb = new CysabexStudioClass.Data.OleDBb("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + txtFile.Text);
                DataTable dt = odb.DTList("Select * From MsgGroupList");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The level is fixed at 0 and the source type column is parsed as an int; a
                    // non-numeric value throws and jumps to the catch.
                    if (!SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerMsgGroupAdd(dt.Rows[i]["MsgGroupId"].ToString(), dt.Rows[i]["MsgGroupName"].ToString(), dt.Rows[i]["MsgGroupDetail"].ToString(),
                        dt.Rows[i]["MsgGroupRemark"].ToString(), int.Parse(dt.Rows[i]["MsgGroupType"].ToString()), 0))
                    {
                        System.IO.File.AppendAllText(tfile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "----" + "群组:" + dt.Rows[i]["MsgGroupId"].ToString() + "导入失败!\r\n", Encoding.UTF8);
                    }
                }
                dt.Dispose();
                // Members are read after all groups, so each membership row can refer to a group
                // added in the first pass.
                dt = odb.DTList("Select * From MsgGroupUserList");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // IsAdmin is passed through as an int without mapping.
                    if (!SelnoRex_Main_DataBase_Class.ServerDatabaseClass.ServerMsgGroupUserAdd(dt.Rows[i]["MsgGroupId"].ToString(), dt.Rows[i]["UserNo"].ToString(), int.Parse(dt.Rows[i]["IsAdmin"].ToString())))
                    {
                        System.IO.File.AppendAllText(tfile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "----" + "群组成员:" + dt.Rows[i]["MsgGroupId"].ToString() + "/" + dt.Rows[i]["UserNo"].ToString() + "导入失败!\r\n", Encoding.UTF8);
                    }
                }
                dt.Dispose();
                // The log exists only if some row failed in this run, thanks to the earlier
                // delete.
                Dialog.ShowMsgBox("导入完成!" + (System.IO.File.Exists(tfile) ? "\n失败记录见:" + tfile : ""), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // Rows handled before the exception are not rolled back here; the user can retry
                // from the same dialog.
                Dialog.ShowMsgBox("导入出现异常!\n" + ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
