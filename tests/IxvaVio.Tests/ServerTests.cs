/*
 * Checks the service library's server-side calls: online state per sub-server, stored messages
 * that are read once, server and link lists, file sends, notices and roles. Where a call only
 * reads a table, the test inserts the row itself through a SelnoRex_DataBase_Class on the main or
 * user database. It then looks for that row's unique id in the call's result, so other rows in the
 * shared tables do not affect the assertions. The server name is Db.ServerName, which
 * UseHostSettings saves into config.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Xunit;
using Sub = IxvaVio.SelnoRex_Sub_Service_DataBase_Class;

namespace IxvaVio.Tests
{
    /// <summary>
    /// Online tracking, offline messages, server lists and file sends, notices, roles and links.
    /// </summary>
    public class ServerTests
    {
        public ServerTests()
        {
            Db.UseHostSettings();
        }

        [Fact]
        public void OnlineTracking()
        {
            string user = Db.NewUser(null);
            // The server-side online update fails while the user has no online row.
            // ClientSetUserOnline creates that row, and the same update then succeeds.
            Assert.False(Sub.ServerSetUserOnline(user, "1", "10.0.0.1"));
            Sub.ClientSetUserOnline(user, "1", "m");
            Assert.True(Sub.ServerSetUserOnline(user, "2", "10.0.0.2"));
            Assert.True(Sub.ServerUserSetIpAddress(user, "10.0.0.3"));
            // The sub-server recorded for the user is the name Db saved into config.
            Assert.Equal(Db.ServerName, Sub.ServerGetUserSubServerName(user));
            Assert.True(Sub.ServerUserOutline(user));
            Assert.False(Sub.ServerGetUserIsOnline(user));

            Sub.ClientSetUserOnline(user, "1", "m");
            // Clearing by server name removes the user that was set online just before.
            Assert.True(Sub.ServerClearUserOnline(Db.ServerName));
            Assert.Empty(Sub.ServerGetOnlineUserList().Select("UserNo ='" + user + "'"));

            var main = Db.Database("SelnoRex-Main-Service-DataBase");
            string title = Db.NewId("t");
            // A system message tagged with this server's name is returned for that name and not
            // for any other.
            main.InsertData("SystemMsgTable", new[] { "MsgTitle", "MsgDetail", "MsgDateTime", "MsgType", "SubServerName" },
                new object[] { title, "停机维护", DateTime.Now.ToString("yyyy-MM-dd HH:mm"), 1, Db.ServerName });
            Assert.Single(Sub.ServerGetSystemMsg(Db.ServerName).Select("MsgTitle ='" + title + "'"));
            Assert.Empty(Sub.ServerGetSystemMsg("other").Select("MsgTitle ='" + title + "'"));

            string sub = Db.NewId("s");
            main.InsertData("SubServerList", new[] { "SubServerName", "SubServerNetAddress", "SubServerState" }, new object[] { sub, "127.0.0.1", 1 });
            // The sub-server list leaves out the asking server: the new entry shows in
            // Db.ServerName's list but not in its own.
            Assert.Single(Sub.ServerGetSubServerList(Db.ServerName).Select("SubServerName ='" + sub + "'"));
            Assert.Empty(Sub.ServerGetSubServerList(sub).Select("SubServerName ='" + sub + "'"));
        }

        [Fact]
        public void OfflineWatchedPluginAndVoiceMessages()
        {
            string user = Db.NewUser(null);
            string id = Db.NewId("m");
            Assert.True(Sub.ServerSaveUserMsgToDatabase(id, user, "sender", Encoding.UTF8.GetBytes("你好")));
            // Message ids require the user's password. Once the ids and the detail have been read,
            // a second id read returns null.
            Assert.Null(Sub.ClientGetMsgIdList(user, "bad"));
            Assert.Equal(new[] { id }, Sub.ClientGetMsgIdList(user, "pw"));
            Assert.Equal("你好", Encoding.UTF8.GetString(Sub.ClientGetMsgDetail(user, id)));
            Assert.Null(Sub.ClientGetMsgIdList(user, "pw"));

            Assert.True(Sub.ServerSaveWatchMsgToDatabase(Db.NewId("w"), user, "sender", new byte[] { 1 }, 0));

            Assert.True(Sub.ServerSaveUserPluginMsgToDatabase(Db.NewId("p"), "plug1", new byte[] { 7 }, user));
            // Plugin messages and voice records are also read once. A second read gives an empty
            // table for plugins and null for voice.
            DataTable plug = Sub.ClientPluginMsgGet(user);
            Assert.Equal("plug1", plug.Rows[0]["PlugId"]);
            Assert.Empty(Sub.ClientPluginMsgGet(user).Rows.Cast<DataRow>());

            Assert.True(Sub.ClientRecordSoundSendTo("sender", user, new byte[] { 1, 2, 3 }));
            DataTable sound = Sub.ClientRecordSoundGet(user);
            Assert.Equal(new byte[] { 1, 2, 3 }, (byte[])sound.Rows[0]["Record"]);
            Assert.Null(Sub.ClientRecordSoundGet(user));
        }

        [Fact]
        public void ServerListsAndFileSends()
        {
            var main = Db.Database("SelnoRex-Main-Service-DataBase");
            string map = Db.NewId("map");
            main.InsertData("MappingPortServerList", new[] { "MappingServerAddress", "MappingState" }, new object[] { map, 1 });
            Assert.Single(Sub.ClientGetMappingPortServerList().Select("MappingServerAddress ='" + map + "'"));
            string doc = Db.NewId("doc");
            main.InsertData("DocumentServerList", new[] { "DServerAddress", "DServerState" }, new object[] { doc, 1 });
            string notify = Db.NewId("ntf");
            // In DocumentServerList, state 0 rows make up the notify list and state 1 rows the
            // document list, so the state 0 row shows in the first and not in the second.
            main.InsertData("DocumentServerList", new[] { "DServerAddress", "DServerState" }, new object[] { notify, 0 });
            Assert.Single(Sub.ClientGetNotifyServerList().Select("DServerAddress ='" + notify + "'"));
            Assert.Empty(Sub.ClientGetDocumentServerList().Select("DServerAddress ='" + notify + "'"));

            string user = Db.NewUser(null);
            // With true, the call gives the user one of the listed document servers, and asking
            // again returns the same address.
            string assigned = Sub.ClientGetDocumentServerList(user, true);
            Assert.NotNull(Sub.ClientGetDocumentServerList().Select("DServerAddress ='" + assigned + "'").FirstOrDefault());
            Assert.Equal(assigned, Sub.ClientGetDocumentServerList(user, true));

            string other = Db.NewUser(null);
            string send = Db.NewId("f");
            Assert.True(Sub.ClientUserSendFileToUser(send, "a.txt", 1, 1, user, other));
            // The group send adds a row for this user as well, so together with the direct send
            // the user has two pending files. Receiving the direct send leaves one.
            Assert.True(Sub.ClientUserSendFileToGroupUser(Db.NewId("g"), "b.txt", new[] { user, other }, other));
            Assert.Equal(2, Sub.ClientUserSendFileGetList(user).Rows.Count);
            Assert.True(Sub.ClientUserSendFileRecv(send, user));
            Assert.Equal(1, Sub.ClientUserSendFileGetList(user).Rows.Count);
        }

        [Fact]
        public void NoticesRolesAndLinks()
        {
            string wg = Db.NewWorkGroup("通知部");
            string user = Db.NewUser(wg);
            string all = Db.NewId("n");
            string dept = Db.NewId("n");
            // Two notices are added. Type 2 with an empty target goes to everyone, and type 1
            // targets the department written in braces. Both appear as new for a member of that
            // department.
            Assert.True(Sub.ClientNotifyAdd(all, "全员通知", Encoding.UTF8.GetBytes("内容"), "", "", 2, "", 0, "admin"));
            Assert.True(Sub.ClientNotifyAdd(dept, "部门通知", new byte[0], "", "{" + wg + "}", 1, "", 1, "admin"));
            DataTable fresh = Sub.ClinetNotifyGetNewList(user);
            Assert.Single(fresh.Select("NotifyId ='" + all + "'"));
            Assert.Single(fresh.Select("NotifyId ='" + dept + "'"));
            Assert.Equal("全员通知", Sub.ClientNotifyDetail(all).Rows[0]["NotifyTitle"]);
            Assert.Single(Sub.ClientNotifyGetMySendList("admin").Select("NotifyId ='" + dept + "'"));

            // Marking a notice read adds the user, in braces, to NotifyReaderList and drops the
            // notice from that user's new list.
            Assert.True(Sub.ClientNotifySetReaded(all, user));
            Assert.Contains("{" + user + "}", Sub.ClientNotifyGetReader(all).Rows[0]["NotifyReaderList"].ToString());
            Assert.Empty(Sub.ClinetNotifyGetNewList(user).Select("NotifyId ='" + all + "'"));
            Assert.True(Sub.ClientNotifyDelete(dept));
            Assert.Equal(0, Sub.ClientNotifyDetail(dept).Rows.Count);

            string role = Db.NewId("r");
            // The role item is inserted directly, and ClientUserRoleGet returns its value by role
            // id.
            Db.Database("SelnoRex-User-DataBase").InsertData("RoleTableItem", new[] { "RoleId", "RoleItemName", "RoleItemValue" }, new object[] { role, "SendFile", "True" });
            Assert.Equal("True", Sub.ClientUserRoleGet(role).Rows[0]["RoleItemValue"]);

            string link = Db.NewId("l");
            Db.Database("SelnoRex-Main-Service-DataBase").InsertData("LinkLabelTable", new[] { "LId", "LTitle", "LLinkAddress", "SubServerName" }, new object[] { link, "主页", "http://127.0.0.1/", "" });
            Assert.Single(Sub.ClientLinkLabelGetList().Select("LId ='" + link + "'"));
        }
    }
}
