/*
 * Browses the signed-in user's document folder as a tree and sends a chosen file back as a
 * download. On first load only folder nodes are built, recursively. A folder's files are added
 * when its node is selected, and selecting a file node streams that file. ToolTip tags nodes as
 * "dir" or "fil", and each node's Value holds the full server path. The root node has no tag, so
 * selecting it does nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using IxvaVio;
using System.IO;
public partial class Client_UserDocument : BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            InitUserDocument();
        }
    }
   
    protected void tvDocument_SelectedNodeChanged(object sender, EventArgs e)
    {
       
        // Dispatch uses the ToolTip tag, and the path is read from the node's Value.
        switch (tvDocument.SelectedNode.ToolTip)
        {
            case "dir": LoadFile(tvDocument.SelectedNode, tvDocument.SelectedNode.Value); break;
            case "fil":DownLoadFile(tvDocument.SelectedNode, tvDocument.SelectedNode.Value); break;
        }
    }
    private void DownLoadFile(TreeNode treeNode, string fullFileName)
    {



        // Response.End throws ThreadAbortException, which the last catch swallows; an IO error
        // (a deleted or locked file) restores the page's own output and reports the failure.
        try
        {
                if (string.IsNullOrEmpty(fullFileName)) return;
            
                FileInfo _fi = new FileInfo(fullFileName);
                Response.Clear();
                Response.ClearHeaders();
                // Unbuffered output sends the file as it is written instead of holding it in
                // server memory.
                Response.Buffer = false;
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("UTF-8");
                Response.ContentType = "application/octet-stream";
                // The name is UTF-8 URL-encoded so that non-ASCII file names survive in the
                // header.
                Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(_fi.Name, System.Text.Encoding.UTF8));
                Response.AppendHeader("Content-Length", _fi.Length.ToString());
                Response.WriteFile(_fi.FullName);
                Response.Flush();
                Response.End();
        }
        catch (IOException)
        {
            Response.ClearHeaders();
            ClientScript.RegisterClientScriptBlock(typeof(System.Web.UI.Page), "msg", "<script type=\"text/javascript\"> alert(\"文件下载失败!\");</script>");
        }
        catch { }
    }
    private void InitUserDocument()
    {
        string _docPath = SelrivanSESSPublic.GetUserDocumentPath() + "\\UserDocuments\\" + base.UserNO;
        if (!Directory.Exists(_docPath)) return;
        TreeNode userDic = new TreeNode();
        userDic.Value = _docPath;
        userDic.Text = "个人文档";
        userDic.ImageUrl = "../Images/document.gif";
        tvDocument.Nodes.Add(userDic);
        LoadDirInfo(_docPath, userDic);
        userDic.Selected = true;

    }
    /// <summary>
    /// Builds the whole folder subtree at once. Each child is filled by recursion before it is
    /// attached to its parent.
    /// </summary>
    private void LoadDirInfo(string paths, TreeNode Tn)
    {
        string[] _dirs = Directory.GetDirectories(paths, "*.*", SearchOption.TopDirectoryOnly);
        for (int i = 0; i < _dirs.Length; i++)
        {
            string _dirName = _dirs[i].Replace(paths + Path.DirectorySeparatorChar, "");
            string[] _dirNameArray = _dirName.Split(Path.DirectorySeparatorChar);


            TreeNode _tn = new TreeNode();
            _tn.Text = _dirNameArray[0];
            _tn.Value = _dirs[i];
            _tn.ToolTip = "dir";
            _tn.ImageUrl = "../Images/document.gif";
            LoadDirInfo(_dirs[i], _tn);
            Tn.ChildNodes.Add(_tn);

        }
    }
    /// <summary>
    /// Adds the folder's top-level files as children. Existing nodes are matched by full path, so
    /// reselecting a folder adds only new files and leaves nodes of deleted files in place.
    /// </summary>
    private void LoadFile(TreeNode Tn, string dir)
    {
        string[] _files = Directory.GetFiles(dir, "*.*", SearchOption.TopDirectoryOnly);
        foreach (string _file in _files)
        {
            FileInfo _fif = new FileInfo(_file);
            TreeNode _tn = FindTreeNode(Tn, _file);
            if (_tn == null)
            {
                _tn = new TreeNode();
                // The size is whole kilobytes by integer division: 1500 bytes shows "1(KB)" and
                // 1000 bytes shows "0(KB)".
                _tn.Text = (Path.GetFileName(_file) + "   " + _fif.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss") + "   " + (_fif.Length / 1024).ToString() + "(KB)");

                _tn.Value = _file;
                _tn.ToolTip = "fil";
                Tn.ChildNodes.Add(_tn);
            }

        }
    }
   
    /// <summary>
    /// Scans only the direct children, comparing Value to key, and returns null when none match.
    /// Folder children hold directory paths, which GetFiles never returns, so they never match a
    /// file.
    /// </summary>
    private TreeNode FindTreeNode(TreeNode tn, string key)
    {
        foreach (TreeNode _tn in tn.ChildNodes)
        {
            if (_tn.Value == key)
            {
                return _tn;
            }
        }
        return null;
    }
}
