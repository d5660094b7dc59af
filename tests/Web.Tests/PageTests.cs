/*
 * End-to-end tests of the web client. Each test drives a Browser against the shared Site and seeds
 * users, work groups and message groups through Db and the sub-service class. It then checks the
 * returned URLs, spans, alerts, tree nodes and database or file state. Sign-in goes through the
 * Default.aspx form, and later requests in the same Browser rely on the cookies it leaves. Ids and
 * message texts come from Db.NewId or GUIDs, which keeps text-based lookups such as LastMessage
 * and Node unique among rows and files left by other tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using IxvaVio.Tests;
using Xunit;
using Sub = IxvaVio.SelnoRex_Sub_Service_DataBase_Class;

namespace Web.Tests
{
    /// <summary>
    /// Joins the xUnit collection that shares one Site fixture, so the server is started once and
    /// handed to this constructor.
    /// </summary>
    [Collection("site")]
    public class PageTests
    {
        private readonly Site _site;

        public PageTests(Site site)
        {
            _site = site;
            Db.UseHostSettings();
        }

        private Browser SignIn(string user)
        {
            // Loads the sign-in page first so Post can echo its hidden form fields, then submits
            // the user with password pw plus the button's name and value, which is how the page
            // sees Button1 as clicked.
            Browser b = _site.NewBrowser().Get("Default.aspx");
            return b.Post("txt_UserNo", user, "txtUserpass", "pw", "Button1", "登录");
        }

        private static string TopWorkGroup(string name)
        {
            // Adds a WorkGroup row under parent id 1 with sort number 0 and returns its fresh id;
            // other tests hang child groups or users under it.
            string id = Db.NewId("wg");
            Db.Database("SelnoRex-User-DataBase").InsertData("WorkGroup", new[] { "WorkGroupId", "PWorkGroupId", "WorkGroupName", "SortNum" }, new object[] { id, "1", name, 0 });
            return id;
        }

        private static string[] LastMessage(string text)
        {
            // Picks the one message file in the installed server's ServerMsgList folder that has
            // exactly five lines and whose fifth line equals the text; Single throws when none or
            // several match, and exact equality keeps text and text plus a suffix apart.
            string dir = Path.Combine(Site.Install, "Server_Plug_in", "Abet_File", "ServerMsgList");
            return Directory.GetFiles(dir, "*.sisenmsg").Select(f => File.ReadAllLines(f)).Single(l => l.Length == 5 && l[4] == text);
        }

        [Fact]
        public void SignInShowsMainPageAndSignOutEndsTheSession()
        {
            string user = Db.NewUser(null);
            Browser b = SignIn(user);
            // Redirects are followed, so Url is the final page reached after sign-in.
            Assert.EndsWith("Client/Main-Client.aspx", b.Url);
            Assert.Equal("名" + user, b.Span("lab_UserTName"));
            Assert.Contains("布谷鸟手机Web端----主页", b.Html);
            // The web sign-in shows up in the sub-service's online state, which the test expects
            // to be 4.
            Assert.Equal(4, Sub.ClientGetUserOnlineState(user));

            // After sign-out, a client page fetched with the same cookies lands on Error.aspx, so
            // the session no longer counts as signed in.
            b.PostBack("lnbLoginOut", "");
            Assert.EndsWith("Default.aspx", b.Url);
            Assert.EndsWith("Client/Error.aspx", b.Get("Client/FriendList.aspx").Url);
        }

        [Fact]
        public void SignInMessages()
        {
            string user = Db.NewUser(null);
            Browser b = _site.NewBrowser().Get("Default.aspx");
            // A wrong password is answered on the same page through Label1, so b stays on
            // Default.aspx and can post again from it.
            Assert.Equal("没有当前用户！", b.Post("txt_UserNo", user, "txtUserpass", "bad", "Button1", "登录").Span("Label1"));
            // A second browser signs in and out, then signs in again from the page it was left on,
            // showing sign-out lets the user back in.
            Browser again = SignIn(user).PostBack("lnbLoginOut", "");
            Assert.EndsWith("Client/Main-Client.aspx", again.Post("txt_UserNo", user, "txtUserpass", "pw", "Button1", "登录").Url);
            // Marks the user online from another machine; b's correct-password post must then be
            // refused with the already-signed-in message.
            Sub.ClientSetUserOnline(user, "1", "othermac", "pc", "v");
            Assert.Equal("已经登录了！", b.Post("txt_UserNo", user, "txtUserpass", "pw", "Button1", "登录").Span("Label1"));
        }

        [Fact]
        public void ClientPagesWithoutSessionGoToError()
        {
            // A fresh Browser has no cookies, so each client page must redirect to Error.aspx.
            Browser b = _site.NewBrowser();
            foreach (string page in new[] { "Main-Client", "FriendList", "WorkGroupList", "MsgGroupList", "MsgSession", "MsgForm", "GroupMsgForm", "UserDocument" })
            {
                Assert.EndsWith("Client/Error.aspx", b.Get("Client/" + page + ".aspx").Url);
            }
        }

        [Fact]
        public void Register()
        {
            // Builds a two-level tree with sub under top, so the registration dropdown shows both,
            // the child indented.
            string top = TopWorkGroup("总部");
            string sub = Db.NewId("wg");
            Db.Database("SelnoRex-User-DataBase").InsertData("WorkGroup", new[] { "WorkGroupId", "PWorkGroupId", "WorkGroupName", "SortNum" }, new object[] { sub, top, "研发部", 0 });
            Browser b = _site.NewBrowser().Get("Index.aspx");
            // Keeps the age options whose value equals their text, plus the one whose text is 保密;
            // that option must come first and 150 last.
            string[] ages = Regex.Matches(b.Html, "<option value=\"(\\d+)\">([^<]*)</option>").Cast<Match>().Where(m => m.Groups[1].Value == m.Groups[2].Value || m.Groups[2].Value == "保密").Select(m => m.Groups[2].Value).ToArray();
            Assert.Equal("保密", ages[0]);
            Assert.Equal("150", ages.Last());
            Assert.Contains("<option value=\"" + top + "\">总部</option>", b.Html);
            // A child work group's option text is prefixed with two full-width spaces.
            Assert.Contains("<option value=\"" + sub + "\">　　研发部</option>", b.Html);
            Assert.Contains("<option value=\"2\">女</option>", b.Html);

            string user = Db.NewId("r");
            // Posting with __EVENTTARGET lnkCheckUser raises the check link's postback, whose
            // answer comes back as a script alert.
            Assert.Equal("用户不存在，可以注册!", b.Post("txtUserNo", user, "__EVENTTARGET", "lnkCheckUser").Alert());
            // __EVENTTARGET is cleared so this post counts as the btnSubmit click rather than
            // another name check; gender 2 and age 30 are option values from the page.
            b.Post("txtUserNo", user, "txt_NewPass", "pw", "txt_ReNewPass", "pw", "txtUsName", "注册者", "ddlGender", "2", "ddlAge", "30",
                "txtPosition", "经理", "ddlWorkGroup", sub, "btnSubmit", "注册", "__EVENTTARGET", "");
            Assert.Equal("用户已注册，等待审核!", b.Alert());
            // A new registration is stored with UserState 0, and the chosen work group and gender
            // are read back through the sub-service.
            Assert.Equal("0", Db.Database("SelnoRex-User-DataBase").DTList("Select UserState From UserList Where UserNo =@UserNo", new[] { "UserNo" }, new object[] { user }).Rows[0][0].ToString());
            Assert.Equal(new[] { sub }, Sub.ClientGetUserWorkGroupId(user));
            Assert.Equal("2", Sub.ClientGetMyInfo(user).Rows[0]["UserSex"].ToString());
        }

        [Fact]
        public void RegisterValidation()
        {
            string taken = Db.NewUser(null);
            Browser b = _site.NewBrowser().Get("Index.aspx");
            // Each call posts from the page left by the previous one, with gender and age fixed at
            // 0, varying only the user name and the repeated password.
            Func<string, string, string> submit = (name, again) => b.Post("txtUserNo", name, "txt_NewPass", "pw", "txt_ReNewPass", again, "txtUsName", "某人",
                "ddlGender", "0", "ddlAge", "0", "btnSubmit", "注册").Alert();
            // A one-letter name is too short, 21 letters too long, a mismatched repeat fails the
            // password check, and a taken name is refused.
            Assert.Equal("用户名不可为空或长度不足!", submit("a", "pw"));
            Assert.Equal("用户名超出长度限制!", submit(new string('a', 21), "pw"));
            Assert.Equal("密码输入错误!", submit(Db.NewId("r"), "other"));
            Assert.Equal("用户已存在!", submit(taken, "pw"));
        }

        [Fact]
        public void ContactsAndDepartmentTrees()
        {
            // A random four-character suffix keeps the department name unique, since Node and the
            // tree checks match by text.
            string dept = "销售部" + Guid.NewGuid().ToString("N").Substring(0, 4);
            string wg = TopWorkGroup(dept);
            string colleague = Db.NewUser(wg);
            string user = Db.NewUser(wg);
            Browser b = SignIn(user).Get("Client/FriendList.aspx");
            // The user's own department appears as the second of the four top-level nodes of the
            // contact tree.
            Assert.Equal(new[] { "联系人", dept, "临时联系人", "黑名单" }, b.Texts("TreeView_FriendList").ToArray());
            string deptNode = b.Node("TreeView_FriendList", dept);
            // Posting the node's postback argument expands it, after which the colleague appears
            // as a MsgForm link with the display name asserted below.
            b.PostBack("TreeView_FriendList", deptNode);
            Assert.Contains("href=\"MsgForm.aspx?UserNO=" + colleague + "\"", b.Html);
            Assert.Contains("名" + colleague, b.Html);

            b.Get("Client/WorkGroupList.aspx");
            // The work-group tree lists every member of the department, including the signed-in
            // user.
            b.PostBack("TreeView_WorkGroupList", b.Node("TreeView_WorkGroupList", dept));
            Assert.Contains("名" + colleague, b.Html);
            Assert.Contains("名" + user, b.Html);
        }

        [Fact]
        public void GroupsConversationsAndSending()
        {
            string other = Db.NewUser(null);
            string user = Db.NewUser(null);
            string gid = Db.NewId("g");
            // Creates the message group with user as creator, so it appears in that user's group
            // list.
            Sub.ClientMsgGroupCreate(gid, "讨论组" + gid, "", 0, user);
            Browser b = SignIn(user).Get("Client/MsgGroupList.aspx");
            Assert.Contains("href=\"GroupMsgForm.aspx?gid=" + gid + "\"", b.Html);

            b.Get("Client/MsgForm.aspx?UserNO=" + other);
            Assert.Equal(other + "（名" + other + "）", b.Span("lblTitle"));
            string text = "你好 " + Guid.NewGuid().ToString("N");
            // Sending writes a .sisenmsg file whose five lines LastMessage checks: True, sender,
            // receiver, False and the text; the textarea comes back empty.
            b.Post("txtMsg", text, "btnSendMsg", "发送");
            Assert.Equal(new[] { "True", user, other, "False", text }, LastMessage(text));
            Assert.Matches("<textarea[^>]*>\\s*</textarea>", b.Html);

            b.Get("Client/GroupMsgForm.aspx?gid=" + gid);
            Assert.Equal(gid + "（讨论组" + gid + "）", b.Span("lblTitle"));
            Assert.Contains("../Images/3fda.jpg", b.Html);
            b.Post("txtMsg", text + "群", "btnSendMsg", "发送");
            // For a group, the receiver line is ToMsgGroup: followed by the group id.
            Assert.Equal(new[] { "True", user, "ToMsgGroup:" + gid, "False", text + "群" }, LastMessage(text + "群"));

            // The conversation list then holds both the one-to-one and the group conversation,
            // with the group's name in brackets.
            b.Get("Client/MsgSession.aspx");
            Assert.Contains("href=\"MsgForm.aspx?UserNo=" + other + "\"", b.Html);
            Assert.Contains("href=\"GroupMsgForm.aspx?gid=" + gid + "\"", b.Html);
            Assert.Contains("（讨论组" + gid + "）", b.Html);
        }

        [Fact]
        public void DocumentTreeAndDownload()
        {
            string user = Db.NewUser(null);
            // Documents live under the configured document path in UserDocuments and the user
            // number; a folder, a subfolder and one text file are created there.
            string root = Path.Combine(GetDocumentPath(), "UserDocuments", user);
            Directory.CreateDirectory(Path.Combine(root, "资料", "子目录"));
            File.WriteAllText(Path.Combine(root, "资料", "说明.txt"), "文档内容");
            Browser b = SignIn(user).Get("Client/UserDocument.aspx");
            // Before any expansion, the tree shows the root and the folders but not the file.
            Assert.Equal(new[] { "个人文档", "资料", "子目录" }, b.Texts("tvDocument").ToArray());
            // Expanding the folder adds the file node and a size given in KB.
            b.PostBack("tvDocument", b.Node("tvDocument", "资料"));
            string file = b.Node("tvDocument", "说明.txt");
            Assert.Contains("(KB)", b.Html);
            // Posting the file node returns the file's bytes as the whole response, sent as an
            // attachment.
            b.PostBack("tvDocument", file);
            Assert.Equal("文档内容", b.Html);
            Assert.Contains("attachment", b.Response.Content.Headers.GetValues("Content-Disposition").First());
        }

        private static string GetDocumentPath()
        {
            // Reads DocumentConfig.xml into a table named SystemConfig and returns the ItemValue
            // of the DocumentPath row; indexing [0] throws if that row is missing.
            System.Data.DataTable t = new System.Data.DataTable("SystemConfig");
            t.ReadXml(Path.Combine(Site.Install, "DocumentConfig", "DocumentConfig.xml"));
            return t.Select("ItemName='DocumentPath'")[0]["ItemValue"].ToString();
        }
    }
}
