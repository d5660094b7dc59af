/*
 * Exercises the service library's calls for own profile, contacts, contact requests, departments
 * and the user directory. Each test works on newly registered users whose password is the one
 * Db.NewUser sets. Each change goes through a password-checked or user-keyed call and is read back
 * through the matching getter, so a write that fails shows up as a wrong read. RowsExtension at
 * the end turns a DataRowCollection into typed DataRows, which is what Rows.Cast() hands to
 * Assert.Single.
 */
using System.Data;
using Xunit;
using Sub = IxvaVio.SelnoRex_Sub_Service_DataBase_Class;

namespace IxvaVio.Tests
{
    /// <summary>
    /// Own profile, contacts, contact requests, departments, directory.
    /// </summary>
    public class PeopleTests
    {
        public PeopleTests()
        {
            Db.UseHostSettings();
        }

        [Fact]
        public void OwnProfileIconsAndConfig()
        {
            string user = Db.NewUser(null);
            DataTable me = Sub.ClientGetMyInfo(user);
            me.Rows[0]["UserTel"] = "12345";
            me.Rows[0]["UserAge"] = 40;
            // The modify stamp is read before the change, so the test can show that a successful
            // modify replaces it.
            string stamp = Sub.ClientGetMyInfoModifyStr(user);
            // The second argument is the password, and a wrong one refuses the write.
            Assert.False(Sub.ClientModifyUserInfo(user, "bad", me));
            Assert.True(Sub.ClientModifyUserInfo(user, "pw", me));
            Assert.Equal("12345", Sub.ClientGetMyInfo(user).Rows[0]["UserTel"]);
            Assert.NotEqual(stamp, Sub.ClientGetMyInfoModifyStr(user));
            Assert.True(Sub.ClientModifyUserDetail(user, "pw", "签名"));
            Assert.True(Sub.ClientModifyUserPassword(user, "pw", "pw2"));
            // After the change the old password fails UserAccess, and the rest of the test uses
            // pw2.
            Assert.False(Sub.UserAccess(user, "pw"));

            Assert.False(Sub.ClientSetUserIcon(user, "pw", new byte[] { 1 }));
            Assert.True(Sub.ClientSetUserIcon(user, "pw2", new byte[] { 1, 2 }));
            // The second icon replaces the first, so only its bytes come back.
            Assert.True(Sub.ClientSetUserIcon(user, "pw2", new byte[] { 3 }));
            Assert.Equal(new byte[] { 3 }, Sub.ClientGetUserIcon(user));
            Assert.True(Sub.ClientSetUserPhoto(user, "pw2", new byte[] { 9 }));
            Assert.Equal(new byte[] { 9 }, Sub.ClientGetUserPhoto(user));

            Assert.True(Sub.ClientSetUserConfig(user, "pw2", new[] { "Theme" }, new[] { "blue" }));
            // A config key set twice keeps its latest value.
            Assert.True(Sub.ClientSetUserConfig(user, "pw2", new[] { "Theme" }, new[] { "red" }));
            Assert.Equal("red", Sub.ClientGetUserConfig(user, "Theme"));
            // Key and value arrays of different lengths are refused.
            Assert.False(Sub.ClientSetUserConfig(user, "pw2", new[] { "A", "B" }, new[] { "1" }));
        }

        [Fact]
        public void ContactsAndContactGroups()
        {
            string user = Db.NewUser(null);
            string friend = Db.NewUser(null);
            Assert.True(Sub.ClientUserFriendGroupAdd(user, "g1" + user, "1", "同学", "1"));
            // g2 names g1 as its parent, so the sub-list of g1 returns exactly that one row.
            Assert.True(Sub.ClientUserFriendGroupAdd(user, "g2" + user, "g1" + user, "子组", "2"));
            Assert.True(Sub.ClientUserFriendGroupModify(user, "g1" + user, "1", "老同学", "1"));
            Assert.Single(Sub.ClientUserFriendGetSubList(user, "g1" + user).Rows.Cast());

            Assert.True(Sub.ClientUserFriendAdd(user, friend, "小王", "g2" + user));
            // Adding oneself as a contact is refused.
            Assert.False(Sub.ClientUserFriendAdd(user, user, "自己", "g2" + user));
            Assert.True(Sub.ClientUserFriendExist(user, friend));
            Assert.Equal(friend, Sub.ClientUserFriendGetListForWeb(user, "g2" + user).Rows[0]["FriendId"]);
            Assert.True(Sub.ClientModifyFriendRemarkName(user, friend, "老王"));
            Assert.True(Sub.ClientModifyFriendOtherSet(user, friend, "1", "0"));
            Assert.Equal("老王", Sub.ClientGetFriendInfo(user, friend).Rows[0]["FriendRemarkName"]);
            // Moving the contact into g1 leaves exactly one contact listed under g1.
            Assert.True(Sub.ClientModifyUserFriendGroup(user, friend, "g1" + user));
            Assert.Equal(1, Sub.ClientUserFriendGetList(user, "g1" + user).Rows.Count);

            // Deleting g1 leaves this user with no groups at all, so the subgroup g2 goes too.
            Assert.True(Sub.ClientUserFriendGroupDelete(user, "g1" + user));
            Assert.Equal(0, Sub.ClientUserFriendGetGroupList(user).Rows.Count);
            Assert.True(Sub.ClientUserFriendDelete(user, friend));
            Assert.False(Sub.ClientUserFriendExist(user, friend));
        }

        [Fact]
        public void ContactRequests()
        {
            string user = Db.NewUser(null);
            string to = Db.NewUser(null);
            string cid = Db.NewId("c");
            Assert.True(Sub.ClientUserFriendAddRequest(cid, "加个好友", "小李", "MyFriend" + user, user, to));
            // With false the call lists requests the user has received. Setting state "1" empties
            // that list, while the sender's list with true holds the answered request until
            // SetRequestFinish clears it.
            Assert.Single(Sub.ClientUserFriendGetRequest(to, false).Rows.Cast());
            Assert.True(Sub.ClientUserFriendSetRequest(cid, "1", "好的"));
            Assert.Equal(0, Sub.ClientUserFriendGetRequest(to, false).Rows.Count);
            // The overload keyed by request id returns the answer text in CToUserNoDetail.
            Assert.Equal("好的", Sub.ClientUserFriendGetRequest(cid, user).Rows[0]["CToUserNoDetail"]);
            Assert.Single(Sub.ClientUserFriendGetRequest(user, true).Rows.Cast());
            Assert.True(Sub.ClientUserFriendSetRequestFinish(cid));
            Assert.Equal(0, Sub.ClientUserFriendGetRequest(user, true).Rows.Count);
        }

        [Fact]
        public void Departments()
        {
            string wg = Db.NewWorkGroup("研发部");
            string user = Db.NewUser(wg);
            Assert.Equal(new[] { wg }, Sub.ClientGetUserWorkGroupId(user));
            Assert.Contains("研发部", Sub.ClientGetUserWorkGroupInfo(user)[0]);
            Assert.Contains("研发部", Sub.ClientGetUserWorkGroup(user)[0]);
            Assert.Single(Sub.ClientGetWorkGroupList().Select("WorkGroupId ='" + wg + "'"));
            Assert.Equal(user, Sub.ClientGetWorkGroupUserList(wg).Rows[0]["UserNo"]);
            Assert.Single(Sub.ClientGetWorkGroupUserList().Select("UserNo ='" + user + "'"));
            // A newly inserted department is expected to report restriction "0".
            Assert.Equal("0", Sub.ClientGetUserWorkGroupRestrict(wg));
        }

        [Fact]
        public void DirectorySearchAndCounts()
        {
            string wg = Db.NewWorkGroup("市场部");
            string user = Db.NewUser(wg);
            string other = Db.NewUser(wg);
            // The user count is read once and compared later with the full list. That only holds
            // if no other test adds a user in between, which the disabled parallel runs ensure.
            int users = Sub.ClientGetUserListCount();
            Assert.True(users >= 2);
            Assert.Single(Sub.ClientSearchUserList(user).Rows.Cast());
            Assert.Single(Sub.ClientSearchUserList(wg, user, "名" + user).Rows.Cast());
            Assert.Single(Sub.ClientSearchUserList(user, "", false, 0, 20).Rows.Cast());
            // A search text shaped as an SQL injection is expected to return null rather than
            // rows.
            Assert.Null(Sub.ClientSearchUserList("", "\\') OR 1=1 #", false, 0, 20));
            // The department search with these arguments finds exactly its two users.
            Assert.Equal(2, Sub.ClientSearchUserList(wg, 1, "", "", "", "", false, 0, 20).Rows.Count);
            Assert.Null(Sub.ClientGetAllUserList(user, "bad"));
            Assert.Equal(users, Sub.ClientGetAllUserList(user, "pw").Rows.Count);

            // The online count is compared relative to this reading, because setting one user
            // online must add exactly one.
            int online = Sub.ClientGetOnlineUserListCount();
            Sub.ClientSetUserOnline(other, "1", "m");
            Assert.Equal(online + 1, Sub.ClientGetOnlineUserListCount());
            Assert.Single(Sub.ClientSearchUserList(other, "", true, 0, 20).Rows.Cast());
            Assert.Single(Sub.ClientGetOnlineUserList(0, 100000).Select("UserNo ='" + other + "'"));
        }
    }

    internal static class RowsExtension
    {
        /// <summary>
        /// Lets tests write rows.Cast() without a type argument, by wrapping
        /// Enumerable.Cast&lt;DataRow&gt;.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<DataRow> Cast(this DataRowCollection rows)
        {
            return System.Linq.Enumerable.Cast<DataRow>(rows);
        }
    }
}
