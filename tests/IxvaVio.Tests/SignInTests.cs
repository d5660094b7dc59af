/*
 * Checks sign-in: the password test, login result codes, registration approval and online state.
 * The asserted codes are 0 for success, 1 for a wrong password or an unapproved user, and 2 when
 * the user is online with another machine id. Code 3 is returned for an over-long user number or
 * an unreachable database. The approval test sets a private static through reflection before it
 * starts.
 */
using System.Data;
using System.Reflection;
using Xunit;
using Sub = IxvaVio.SelnoRex_Sub_Service_DataBase_Class;

namespace IxvaVio.Tests
{
    public class SignInTests
    {
        public SignInTests()
        {
            Db.UseHostSettings();
        }

        [Fact]
        public void SignInAndOut()
        {
            string wg = Db.NewWorkGroup("销售部");
            string other = Db.NewUser(wg);
            string user = Db.NewUser(wg);
            Assert.True(Sub.UserAccess(user, "pw"));
            Assert.Equal(1, Sub.ClientUserTest(user));
            Assert.Equal(user, Sub.ClientGetUserNo(user));

            // The first login is expected to leave four contact groups, with the other user of the
            // same department listed as a contact.
            Assert.Equal(0, Sub.ClientUserLogin(user, "pw", "1", "mac1", "pc", "v"));
            DataTable groups = Sub.ClientUserFriendGetGroupList(user);
            Assert.Equal(4, groups.Rows.Count);
            Assert.Single(Sub.ClientUserFriendGetList(user).Select("FriendId ='" + other + "'"));

            Assert.True(Sub.ClientSetUserOnline(user, "1", "mac1", "pc", "v", "127.0.0.1"));
            Assert.True(Sub.ServerGetUserIsOnline(user));
            Assert.True(Sub.ClientUserLogoff(user, "pw"));
            Assert.False(Sub.ServerGetUserIsOnline(user));
        }

        [Fact]
        public void LoginCodes()
        {
            string user = Db.NewUser(null);
            Assert.Equal(1, Sub.ClientUserLogin(user, "wrong", "1", "mac", "pc", "v"));
            // A user number of 101 characters gets code 3.
            Assert.Equal(3, Sub.ClientUserLogin(new string('a', 101), "pw", "1", "mac", "pc", "v"));
            Assert.Equal(0, Sub.ClientUserLogin(user, "pw", "1", "mac", "pc", "v"));
            Sub.ClientSetUserOnline(user, "1", "mac", "pc", "v");
            Assert.Equal(0, Sub.ClientUserLogin(user, "pw", "1", "mac", "pc", "v"));
            // While the user is online with one machine id, a login from another id gets 2 and the
            // same id gets 0; a 40-character id still matches.
            Assert.Equal(2, Sub.ClientUserLogin(user, "pw", "1", "othermac", "pc", "v"));
            string longMac = new string('m', 40);
            Sub.ClientSetUserOnline(user, "1", longMac, "pc", "v");
            Assert.Equal(0, Sub.ClientUserLogin(user, "pw", "1", longMac, "pc", "v"));

            // An unreachable server with a two-second timeout makes login return 3. The next
            // test's constructor restores the string.
            Sub._SqlConnStr_UserData = "Server=127.0.0.1;Port=1;database=x;uid=root;pwd=123;Connection Timeout=2;";
            Assert.Equal(3, Sub.ClientUserLogin(user, "pw", "1", "mac", "pc", "v"));
        }

        [Fact]
        public void RegistrationStateFollowsClientRegisterUserIsAccess()
        {
            IxvaVio.SaveConfig("ClientRegisterUserIsAccess", "False");
            // The approved state, once read, is kept for the life of the process: start from the unapproved one.
            typeof(Sub).GetField("_userState", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "0");
            string wg = Db.NewWorkGroup("部门");
            string waiting = Db.NewId("w");
            // With approval off, registration returns 2. The pending user is not found by
            // ClientGetUserNo and gets 1 at login, yet ClientUserTest reports it exists, and
            // registering the same number again returns 0.
            Assert.Equal(2, Sub.ClientCreateNewUser(waiting, "pw", "待审", 0, 20, "", wg));
            Assert.Null(Sub.ClientGetUserNo(waiting));
            Assert.Equal(1, Sub.ClientUserLogin(waiting, "pw", "1", "m", "pc", "v"));
            Assert.Equal(1, Sub.ClientUserTest(waiting));
            Assert.Equal(0, Sub.ClientCreateNewUser(waiting, "pw", "重名", 0, 20, "", wg));

            // Db.NewUser saves approval as True again, and this user is expected to be found.
            string approved = Db.NewUser(wg);
            Assert.Equal(approved, Sub.ClientGetUserNo(approved));
        }

        [Fact]
        public void SetUserOnlineUpdatesElseInserts()
        {
            string user = Db.NewUser(null);
            // The state is 0 before any online row exists. Setting state 2 after 1 updates that
            // same row, so the online list holds one entry for the user.
            Assert.Equal(0, Sub.ClientGetUserOnlineState(user));
            Assert.True(Sub.ClientSetUserOnline(user, "1", "m"));
            Assert.True(Sub.ClientSetUserOnline(user, "2", "m"));
            Assert.Equal(2, Sub.ClientGetUserOnlineState(user));
            Assert.Single(Sub.ServerGetOnlineUserList().Select("UserNo ='" + user + "'"));
        }
    }
}
