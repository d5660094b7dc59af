/*
 * Drives the message-group calls of the service library against the live database and asserts what
 * they return. Each test registers fresh users and a fresh group id through Db, so rows left by
 * earlier runs never match. The three tests cover a group from creation to member removal, who may
 * change or delete a group, and join requests going from pending to answered.
 */
using System.Data;
using System.Text;
using Xunit;
using Sub = IxvaVio.SelnoRex_Sub_Service_DataBase_Class;

namespace IxvaVio.Tests
{
    /// <summary>
    /// Message groups and group join requests.
    /// </summary>
    public class MsgGroupTests
    {
        public MsgGroupTests()
        {
            Db.UseHostSettings();
        }

        [Fact]
        public void GroupLifecycleMembersAndMessages()
        {
            string owner = Db.NewUser(null);
            string member = Db.NewUser(null);
            string gid = Db.NewId("g");
            Assert.True(Sub.ClientMsgGroupCreate(gid, "项目组" + gid, "详情", 0, owner));
            // The last argument 0 adds the member without admin rights. The count of 2 that
            // follows shows the creator is listed as a member too.
            Assert.True(Sub.ClientMsgGroupAddUserTo(gid, owner, new[] { member }, 0));
            Assert.True(Sub.ClientMsgGroupIsGroupUser(gid, member));
            Assert.Equal(2, Sub.ClientMsgGroupGetUserList(gid).Rows.Count);
            Assert.Single(Sub.ClientMsgGroupSearchList(gid).Rows.Cast());
            // The group list is looked up both by member number and through the int overload with
            // 0, and both results must contain the new group.
            Assert.Single(Sub.ClientMsgGroupGetList(member).Select("MsgGroupId ='" + gid + "'"));
            Assert.Single(Sub.ClientMsgGroupGetList(0).Select("MsgGroupId ='" + gid + "'"));

            Assert.True(Sub.ClientMsgGroupSetUserIsAdmin(gid, owner, new[] { member }, 1));
            Assert.True(Sub.ClientMsgGroupSetName(gid, "新名", member));
            Assert.Equal("新名", Sub.ClientMsgGroupInfo(gid).Rows[0]["MsgGroupName"]);
            Assert.True(Sub.ClientMsgGroupSetMsgPrompt(gid, member, 1));

            Assert.True(Sub.ClientMsgGroupAddMsgTo(gid, Db.NewId("m"), owner, Encoding.UTF8.GetBytes("大家好"), 0));
            // Reading a group's messages consumes them for the reader: the member's second read
            // returns null, and the sender's read returns null as well.
            DataTable msgs = Sub.ClientMsgGroupGetMsgList(gid, member);
            Assert.Equal(owner, msgs.Rows[0]["MsgSender"]);
            Assert.Null(Sub.ClientMsgGroupGetMsgList(gid, member));
            Assert.Null(Sub.ClientMsgGroupGetMsgList(gid, owner));

            Assert.True(Sub.ClientMsgGroupRemoveUser(gid, owner, new[] { member }));
            Assert.False(Sub.ClientMsgGroupIsGroupUser(gid, member));
        }

        [Fact]
        public void OnlyAdminsModifyAndOnlyTheCreatorDeletes()
        {
            string owner = Db.NewUser(null);
            string member = Db.NewUser(null);
            string outsider = Db.NewUser(null);
            string gid = Db.NewId("g");
            Sub.ClientMsgGroupCreate(gid, "组", "", 0, owner);
            Sub.ClientMsgGroupAddUserTo(gid, owner, new[] { member }, 1);

            // An outsider's modify is refused, while a member added with admin flag 1 may modify;
            // the fourth argument lands in MsgGroupRemark.
            Assert.False(Sub.ClientMsgGroupModify(gid, "x", "x", "x", outsider));
            Assert.True(Sub.ClientMsgGroupModify(gid, "改名", "d", "r", member));
            Assert.Equal("r", Sub.ClientMsgGroupInfo(gid).Rows[0]["MsgGroupRemark"]);
            // An outsider cannot add itself, and an admin member cannot grant level 3.
            Assert.False(Sub.ClientMsgGroupAddUserTo(gid, outsider, new[] { outsider }, 1));
            Assert.False(Sub.ClientMsgGroupSetUserIsAdmin(gid, member, new[] { member }, 3));

            // Only the creator's delete succeeds. After it, the info call returns an empty table
            // rather than null.
            Assert.False(Sub.ClientMsgGroupDel(gid, member));
            Assert.False(Sub.ClientMsgGroupDel(gid, outsider));
            Assert.True(Sub.ClientMsgGroupDel(gid, owner));
            Assert.Equal(0, Sub.ClientMsgGroupInfo(gid).Rows.Count);
        }

        [Fact]
        public void JoinRequests()
        {
            string owner = Db.NewUser(null);
            string asker = Db.NewUser(null);
            string gid = Db.NewId("g");
            Sub.ClientMsgGroupCreate(gid, "组", "", 0, owner);
            Assert.True(Sub.ClientMsgGroupAddRequest(gid, asker, "请加我"));
            // Pending requests are shown to the group's owner; the asker gets null.
            Assert.Null(Sub.ClientMsgGroupAddRequestGet(gid, asker));
            DataTable waiting = Sub.ClientMsgGroupAddRequestGet(gid, owner);
            string cid = waiting.Rows[0]["CId"].ToString();
            // The asker cannot approve its own request. The owner's state 1 succeeds, and the
            // owner's text then reaches the asker as CDetail.
            Assert.False(Sub.ClientMsgGroupAddRequestSetState(cid, gid, asker, "自己同意", 1));
            Assert.True(Sub.ClientMsgGroupAddRequestSetState(cid, gid, owner, "欢迎", 1));
            Assert.Equal("欢迎", Sub.ClientMsgGroupAddRequestUserGet(asker, cid).Rows[0]["CDetail"]);
            Assert.True(Sub.ClientMsgGroupAddRequest(gid, asker, "再次"));
            string cid2 = Sub.ClientMsgGroupAddRequestGet(gid, owner).Rows[0]["CId"].ToString();
            string own = Db.NewId("g");
            Sub.ClientMsgGroupCreate(own, "自建", "", 0, asker);
            // Creating a different group does not let the asker answer a request to this one. The
            // owner then answers with state 2, and the asker's request list, read without a
            // request id, holds one row.
            Assert.False(Sub.ClientMsgGroupAddRequestSetState(cid2, own, asker, "自己同意", 1));
            Assert.True(Sub.ClientMsgGroupAddRequestSetState(cid2, gid, owner, "拒绝", 2));
            Assert.Single(Sub.ClientMsgGroupAddRequestUserGet(asker).Rows.Cast());
        }
    }
}
