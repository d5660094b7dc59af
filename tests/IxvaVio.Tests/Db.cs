/*
 * Sets the service library up the way a host would and builds the fresh rows the tests work on.
 * UseHostSettings saves the server name into config and fills the static type and connection
 * strings on the service class. The test classes call it in their constructors, and NewUser calls
 * it again before it registers anyone. Ids get a random suffix, so tests can share one database
 * without matching each other's rows. The assembly attribute runs tests one at a time because they
 * share that static state.
 */
using System;
using System.Data;
using System.Windows.Forms;
using SelnoRex_DataBase_Class;
using Xunit;
using Sub = IxvaVio.SelnoRex_Sub_Service_DataBase_Class;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxvaVio.Tests
{
    /// <summary>
    /// The running MariaDB of db/start-db.sh, set into the library the way a host sets it.
    /// </summary>
    public static class Db
    {
        public const string ServerName = "T1";

        public static string Conn(string db)
        {
            return "Server=127.0.0.1;Port=9171;database=" + db + ";uid=root;pwd=123;";
        }

        public static void UseHostSettings()
        {
            IxvaVio.SaveConfig("ServerName", ServerName);
            // Resetting all of these here undoes any test that pointed a string elsewhere, such as
            // the login test that swaps in an unreachable server.
            Sub._SubServerName = null;
            Sub._DataBaseTypeStr = "MYSQL";
            Sub._SqlConnStr_UserData = Conn("SelnoRex-User-DataBase");
            Sub._SqlConnStr_UserIcon = Conn("SelnoRex-UserIcon-DataBase");
            Sub._SqlConnStr_UserMsg = Conn("SelnoRex-UserMsg-DataBase");
            Sub._SqlConnStr_MainServer = Conn("SelnoRex-Main-Service-DataBase");
        }

        public static string NewId(string prefix)
        {
            // The first ten hex digits of a new GUID, so NewId("wg") gives a 12-character id like
            // wg followed by ten hex digits.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        public static SelnoRex_DataBase_Class.SelnoRex_DataBase_Class Database(string db)
        {
            return new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(Conn(db), DataBaseType.MYSQL);
        }

        public static string NewWorkGroup(string name)
        {
            string id = NewId("wg");
            // A top-level department: its parent id is empty and its sort number is 1.
            Database("SelnoRex-User-DataBase").InsertData("WorkGroup", new[] { "WorkGroupId", "PWorkGroupId", "WorkGroupName", "SortNum" }, new object[] { id, "", name, 1 });
            return id;
        }

        /// <summary>
        /// A user made through registration, approved at once; password "pw".
        /// </summary>
        public static string NewUser(string workGroupId)
        {
            UseHostSettings();
            // With ClientRegisterUserIsAccess set to True, registration is expected to return 1,
            // so the new user can log in at once; when no department is given, a new one is
            // created for the user.
            IxvaVio.SaveConfig("ClientRegisterUserIsAccess", "True");
            string userNo = NewId("u");
            Assert.Equal(1, Sub.ClientCreateNewUser(userNo, "pw", "名" + userNo, 1, 30, "职员", workGroupId ?? NewWorkGroup("部门")));
            return userNo;
        }
    }
}
