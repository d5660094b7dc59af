using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.IO;
using CysabexStudioClass;
using SelnoRex_DataBase_Class;
using IxvaVio;

namespace IxvaVio
{
    /// <summary>
    /// Every member is static and the class keeps no instance state. Callers can use the methods in
    /// any order; the cached properties below settle on their first read and then serve every later
    /// call.
    /// </summary>
    public class SelnoRex_Sub_Service_DataBase_Class
    {
        /// <summary>
        /// 子服务器名称-备用服务器才有(写:"7"等)
        /// </summary>
        public static string _SubServerName = null;

        /// <summary>
        /// On first read, asks IxvaVio.GetServerName and caches the answer in _SubServerName; while
        /// the answer is null, the call repeats on every read. The value feeds CysabexJM.JMin for
        /// each connection string that has not been read yet. ClientSetUserOnline also writes it
        /// into UserOnlineList and ClientLinkLabelGetList filters on it, so it must be settled
        /// before any database work starts.
        /// </summary>
        public static string SubServerName
        {
            get
            {
                if (_SubServerName == null)
                {
                    _SubServerName = IxvaVio.GetServerName();
                }
                return _SubServerName;
            }
        }

        /// <summary>
        /// 数据库种类
        /// </summary>
        public static string _DataBaseTypeStr = null;
        /// <summary>
        /// 数据库种类
        /// </summary>
        public static DataBaseType _DataBaseType
        {
            // Only the string is cached in _DataBaseTypeStr. The enum is worked out again by the
            // switch below on every read, and every helper call reads this property once to build
            // its database object.
            get
            {
                if (_DataBaseTypeStr == null)
                {
                    // The default is stored before the file is opened. A missing or unreadable
                    // file therefore leaves "SQL" cached, and the file is not tried again on later
                    // reads.
                    _DataBaseTypeStr = "SQL";

                    StreamReader sr = null;
                    try
                    {
                        // Only the first line of SubConfig\ConfigDataBaseType.ini under the
                        // program's start folder counts. If the file is empty, ReadLine returns
                        // null and the ?? keeps "SQL".
                        sr = new StreamReader(Application.StartupPath + @"\SubConfig\ConfigDataBaseType.ini", Encoding.UTF8);
                        _DataBaseTypeStr = sr.ReadLine() ?? _DataBaseTypeStr;
                    }
                    catch
                    {

                    }
                    // The reader is closed outside the try, so a stream that opened but failed on
                    // ReadLine is still released after the empty catch swallows the error.
                    if (sr != null)
                    {
                        sr.Close();
                        sr.Dispose();
                    }
                }
                // Matching ignores case: a file line of "mysql" becomes "MYSQL" and selects MYSQL.
                // Any other text, including "MySQL " with a trailing space, falls to the default
                // and selects SQL.
                switch (_DataBaseTypeStr.ToUpper())
                {
                    case "SQL":
                        return DataBaseType.SQL;
                    case "MYSQL":
                        return DataBaseType.MYSQL;
                    default:
                        return DataBaseType.SQL;
                }
            }
        }

        /// <summary>
        /// 用户数据库连接字符串
        /// </summary>
        public static string _SqlConnStr_UserData = null;
        /// <summary>
        /// 用户数据库连接字符串
        /// </summary>
        public static string SqlConnStr_UserData
        {
            get
            {
                // A null field means no successful read yet. After a failed read, for example a
                // missing file, the field stays null and the next access tries the file again.
                // Once the field is non-null it is never reloaded while the process runs.
                if (_SqlConnStr_UserData == null)
                {
                    StreamReader sr = null;
                    try
                    {
                        sr = new StreamReader(Application.StartupPath + @"\SubConfig\ConfigUserData.ini", Encoding.UTF8);
                        // The first line of ConfigUserData.ini is not used as it stands. It goes
                        // through CysabexJM.JMin together with SubServerName, and what that
                        // returns becomes the connection string for every UserDataServer helper.
                        _SqlConnStr_UserData = CysabexJM.JMin(sr.ReadLine(), SubServerName);
                    }
                    catch
                    {

                    }
                    if (sr != null)
                    {
                        sr.Close();
                        sr.Dispose();
                    }
                }
                return _SqlConnStr_UserData;
            }
        }

        /// <summary>
        /// 用户头像数据库连接字符串
        /// </summary>
        public static string _SqlConnStr_UserIcon = null;
        /// <summary>
        /// 用户头像数据库连接字符串
        /// </summary>
        public static string SqlConnStr_UserIcon
        {
            get
            {
                // Same lazy, retry-until-loaded pattern as SqlConnStr_UserData, for the icon
                // database that holds the UserIconList images.
                if (_SqlConnStr_UserIcon == null)
                {
                    StreamReader sr = null;
                    try
                    {
                        sr = new StreamReader(Application.StartupPath + @"\SubConfig\ConfigUserIcon.ini", Encoding.UTF8);
                        // The first line of ConfigUserIcon.ini passes through CysabexJM.JMin with
                        // SubServerName, exactly like the user-data string.
                        _SqlConnStr_UserIcon = CysabexJM.JMin(sr.ReadLine(), SubServerName);
                    }
                    catch
                    {

                    }
                    if (sr != null)
                    {
                        sr.Close();
                        sr.Dispose();
                    }
                }
                return _SqlConnStr_UserIcon;
            }
        }
        /// <summary>
        /// 消息数据库连接字符串
        /// </summary>
        public static string _SqlConnStr_UserMsg = null;
        /// <summary>
        /// 消息数据库连接字符串
        /// </summary>
        public static string SqlConnStr_UserMsg
        {
            get
            {
                // Lazy pattern again, for the message database that holds offline messages, group
                // messages, requests, notices and file notices.
                if (_SqlConnStr_UserMsg == null)
                {
                    StreamReader sr = null;
                    try
                    {
                        sr = new StreamReader(Application.StartupPath + @"\SubConfig\ConfigUserMsg.ini", Encoding.UTF8);
                        // ConfigUserMsg.ini goes through CysabexJM.JMin with SubServerName before
                        // use.
                        _SqlConnStr_UserMsg = CysabexJM.JMin(sr.ReadLine(), SubServerName);
                    }
                    catch
                    {

                    }
                    if (sr != null)
                    {
                        sr.Close();
                        sr.Dispose();
                    }
                }
                return _SqlConnStr_UserMsg;
            }
        }

        /// <summary>
        /// 主服数据库连接字符串
        /// </summary>
        public static string _SqlConnStr_MainServer = null;
        /// <summary>
        /// 主服数据库连接字符串
        /// </summary>
        public static string SqlConnStr_MainServer
        {
            get
            {
                // Lazy pattern for the main-server database, which holds the sub-server, document
                // server, mapping server, system message and link lists.
                if (_SqlConnStr_MainServer == null)
                {
                    StreamReader sr = null;
                    try
                    {
                        sr = new StreamReader(Application.StartupPath + @"\SubConfig\ConfigMainServer.ini", Encoding.UTF8);
                        // ConfigMainServer.ini goes through the same CysabexJM.JMin step; all four
                        // strings therefore depend on SubServerName being available at first read.
                        _SqlConnStr_MainServer = CysabexJM.JMin(sr.ReadLine(), SubServerName);
                    }
                    catch
                    {

                    }
                    if (sr != null)
                    {
                        sr.Close();
                        sr.Dispose();
                    }
                }
                return _SqlConnStr_MainServer;
            }
        }

        #region 服务器端-所有执行删除用户在线列表，用户在线状态设定等

        #region 用户在线与离线

        /// <summary>
        /// Clears the whole UserOnlineList, rows of every sub-server included.
        /// ServerClearUserOnline, by contrast, deletes only the rows tagged with one SubServerName.
        /// The helper's bool is returned, and the catch turns any escaping exception into false.
        /// </summary>
        public static bool ServerAllUserOutline(string ServerName)
        {
            try
            {
                string deleteString = "Delete From UserOnlineList";
                return UserDataServerModifyDataBase(deleteString, "ServerAllUserOutline");
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 得到备用服务器列表
        /// </summary>
        /// <param name="ServerName"></param>
        /// <returns></returns>
        public static DataTable ServerGetSubServerList(string ServerName)
        {
            try
            {
                // Reads from the main-server database, not the user database. It lists the other
                // sub-servers, excluding the one named by ServerName, whose SubServerState is 1,
                // with the address needed to reach each.
                string msgSql = "Select SubServerName,SubServerNetAddress From SubServerList Where SubServerName <>@SubServerName And SubServerState =1";
                string[] items = { "SubServerName" };
                object[] values = { ServerName };
                DataTable dt = MainServerGetDataTable(msgSql, items, values, "ServerGetSubServerList");
                return dt;
            }
            catch
            {

            }
            // Reached only after an exception. A null table from the helper is already returned
            // from inside the try.
            return null;
        }

        /// <summary>
        /// 用户下线
        /// </summary>
        /// <param name="userno"></param>
        /// <returns></returns>
        public static bool ServerUserOutline(string userno)
        {
            try
            {
                // Removes the user's online row whatever server wrote it. ClientUserLogoff calls
                // this only after UserAccess succeeds; server code can call it directly.
                string msgSql = "Delete From UserOnlineList Where UserNo =@UserNo";

                string[] items = { "UserNo" };
                object[] values = { userno };
                return UserDataServerModifyDataBase(msgSql, items, values, "ServerUserOutline");
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 设定用户是在线状态
        /// </summary>
        /// <param name="userNo">用户账号</param>
        /// <param name="user_online">在线状态</param>
        /// <param name="clientIp">用户的IP</param>
        /// <returns></returns>
        public static bool ServerSetUserOnline(string userNo, string user_online, string clientIp)
        {
            // A null or empty IP is stored as the literal "未知", so UserTcpAddress never gets an
            // empty value from this path.
            if (clientIp == null || clientIp == "")
            {
                clientIp = "未知";
            }
            //更新在线状态
            //不更新服务器名
            string updateString = "UPDATE UserOnlineList SET UserOnline =@UserOnline,UserLastDateTime =@UserLastDateTime,UserTcpAddress=@UserTcpAddress WHERE UserNo =@UserNo";
            // This path only updates and has no insert fallback, unlike ClientSetUserOnline. A
            // user without a UserOnlineList row stays absent, and the helper's bool is returned.
            // UserLastDateTime is written as a local-time string to the second.
            string[] items = { "UserOnline", "UserLastDateTime", "UserTcpAddress", "UserNo" };
            // Items and values pair up by index. A parameter added to one array must be added at
            // the same position in the other, or values land in the wrong columns.
            object[] values = { user_online, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), clientIp, userNo };
            return UserDataServerModifyDataBase(updateString, items, values, "ServerSetUserOnline(IP版本)");
        }

        /// <summary>
        /// 用户下线或在线时，用下线的这个用户 的IP地址去通知相同IP地址的在线用户或下线的这个用户
        /// </summary>
        /// <param name="userno"></param>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static bool ServerUserSetIpAddress(string userno, string ip)
        {
            try
            {
                //不能修改SubServerName因为可以跨服务器
                string updateString = "UPDATE UserOnlineList Set UserTcpAddress = @UserTcpAddress Where UserNo =@UserNo And "
                                    + "(UserOnlineList.UserOnline <> 4 And UserOnlineList.UserOnline <> 5)";
                // Rows whose UserOnline is 4 or 5 are left alone. The presence queries below
                // filter out the same pair of values.
                string[] items = { "UserTcpAddress", "UserNo" };
                object[] values = { ip, userno };
                return UserDataServerModifyDataBase(updateString, items, values, "ServerUserSetIpAddress");
            }
            catch
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// 得到用户的联系人列表
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static DataTable ServerUserFriendGetList(string userNo)
        {
            try
            {
                // The join runs the opposite way to ClientUserFriendGetList. It matches rows whose
                // FriendId is userNo, so it lists the users who keep userNo as a contact, with
                // their online state and sub-server. Users with UserOnline 4 or 5 are left out.
                string msgSql = "SELECT UserFriendList.UserNo, UserFriendList.FriendId, UserOnlineList.UserOnline, UserOnlineList.SubServerName FROM UserFriendList INNER JOIN "
                              + "UserOnlineList ON UserFriendList.UserNo = UserOnlineList.UserNo Where UserFriendList.FriendId =@FriendId And (UserOnlineList.UserOnline <> 4 And UserOnlineList.UserOnline <> 5)";
                string[] items = { "FriendId" };
                object[] values = { userNo };
                DataTable userDatatable = UserDataServerGetDataTable(msgSql, items, values, "ServerUserFriendGetList");
                return userDatatable;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 得到服务器端列的所有在线用户
        /// </summary>
        /// <returns></returns>
        public static DataTable ServerGetOnlineUserList()
        {
            // No filter on UserOnline and no try/catch here; the helper already logs and returns
            // null on failure.
            string msgSql = "Select SubServerName,UserNo From UserOnlineList";
            DataTable returnTable = UserDataServerGetDataTable(msgSql, "ServerGetOnlineUserList");
            return returnTable;
        }

        /// <summary>
        /// 得到某一个用户的所在子服务器名称
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static string ServerGetUserSubServerName(string userNo)
        {
            string subServerName = null;
            try
            {
                // Only the first row's SubServerName is used. Null means no matching row, a failed
                // query, or a row whose UserOnline is 4 or 5.
                string msgSql = "Select SubServerName From UserOnlineList Where UserNo =@UserNo And (UserOnline <>4 And UserOnline <>5)";
                string[] items = { "UserNo" };
                object[] values = { userNo };
                DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ServerGetUserSubServerName");
                if (dt == null)
                {
                    return null;
                }
                if (dt.Rows.Count == 0)
                {
                    dt.Dispose();
                    return null;
                }
                // ToString on a DBNull column gives "", so a row with no server name returns an
                // empty string rather than null.
                subServerName = dt.Rows[0]["SubServerName"].ToString();
                dt.Dispose();
            }
            catch
            {
            }
            return subServerName;
        }

        /// <summary>
        /// 得到某个用户是否是在线状态
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static bool ServerGetUserIsOnline(string userNo)
        {
            try
            {
                // Returns true as soon as any row matches. A null table and a caught exception
                // both report false, so a database failure looks the same to callers as the user
                // being offline.
                string msgSql = "Select UserNo,UserOnline From UserOnlineList Where UserNo =@UserNo And (UserOnline <> 4 And UserOnline <> 5)";
                string[] items = { "UserNo" };
                object[] values = { userNo };
                DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ServerGetUserIsOnline");
                if (dt == null)
                {
                    return false;
                }
                if (dt.Rows.Count == 0)
                {
                    dt.Dispose();
                    return false;
                }
                dt.Dispose();
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// 写入聊天记录到子服务器上(用于离线发送消息失败后的使用)
        /// </summary>
        /// <param name="cmdid"></param>
        /// <param name="userNo"></param>
        /// <param name="sender"></param>
        /// <param name="MsgByte"></param>
        /// <returns></returns>
        public static bool ServerSaveUserMsgToDatabase(string cmdid, string userNo, string sender, byte[] MsgByte)
        {
            // The row lands in MsgTempTable on the message database, with the body as a byte array
            // and the creation time as a local-time string. ClientGetMsgIdList and
            // ClientGetMsgDetail later list these rows and delete each one as it is read.
            string[] items = { "MsgId", "UserNo", "MsgDetail", "Sender", "MsgCreateTime" };
            object[] values = { cmdid, userNo, MsgByte, sender, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            return UserMsgServerInsertData("MsgTempTable", items, values, "ServerSaveUserMsgToDatabase");
        }

        /// <summary>
        /// 得到某工作组(部门)下的在线人员
        /// </summary>
        /// <param name="worgGroupId"></param>
        /// <returns></returns>
        public static DataTable ServerGetWorkGroupOnlineUserList(string worgGroupId)
        {
            // Joined through UserOnlineList, so only department members who have an online row
            // appear, excluding UserOnline 4 and 5. Each row carries the SubServerName needed to
            // route a message to that user.
            string msgSql = "SELECT WorkGroupUserList.UserNo, UserOnlineList.SubServerName FROM WorkGroupUserList INNER JOIN "
                          + "UserOnlineList ON WorkGroupUserList.UserNo = UserOnlineList.UserNo WHERE WorkGroupUserList.WorkGroupId = @WorkGroupId And "
                          + "(UserOnlineList.UserOnline <> 4 And UserOnlineList.UserOnline <> 5)";
            string[] items = { "WorkGroupId" };
            object[] values = { worgGroupId };
            DataTable returnTable = UserDataServerGetDataTable(msgSql, items, values, "ServerGetWorkGroupOnlineUserList");
            return returnTable;
        }

        /// <summary>
        /// 得到某聊天组下的在线人员
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <returns></returns>
        public static DataTable ServerGetMsgGroupOnlineUserList(string msgGroupId)
        {
            // Same shape as the department query, for one chat group: online members only, each
            // with the sub-server that holds their connection.
            string msgSql = "SELECT MsgGroupUserList.UserNo, UserOnlineList.SubServerName FROM MsgGroupUserList INNER JOIN "
              + "UserOnlineList ON MsgGroupUserList.UserNo = UserOnlineList.UserNo WHERE MsgGroupUserList.MsgGroupId = @MsgGroupId And "
              + "(UserOnlineList.UserOnline <> 4 And UserOnlineList.UserOnline <> 5)";
            string[] items = { "MsgGroupId" };
            object[] values = { msgGroupId };
            DataTable returnTable = UserDataServerGetDataTable(msgSql, items, values, "ServerGetMsgGroupOnlineUserList");
            return returnTable;
        }

        /// <summary>
        /// 得到某聊天组下的在线管理员(无用户名和Email和电话)
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <returns></returns>
        public static DataTable ServerGetMsgGroupOnlineAdminUserList(string msgGroupId)
        {
            // IsAdmin > 1 keeps ranks 2 and 3 from the ranking described on
            // ClientMsgGroupGetUserAdmin, and drops plain members and rank 1.
            string msgSql = "SELECT UserOnlineList.UserNo,UserOnlineList.SubServerName FROM MsgGroupUserList INNER JOIN "
                          + "UserOnlineList ON MsgGroupUserList.UserNo = UserOnlineList.UserNo WHERE MsgGroupUserList.IsAdmin > 1 And MsgGroupUserList.MsgGroupId =@MsgGroupId And "
                          + "(UserOnlineList.UserOnline <> 4 And UserOnlineList.UserOnline <> 5)";
            string[] items = { "MsgGroupId" };
            object[] values = { msgGroupId };
            DataTable returnTable = UserDataServerGetDataTable(msgSql, items, values, "ServerGetMsgGroupOnlineAdminUserList");
            return returnTable;
        }

        /// <summary>
        /// 得到某人所在的所有聊天组的在线人员列表(无用户自己)
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static DataTable ServerGetMsgGroupOnlineUserListByUserNo(string userNo)
        {
            // The subquery collects every group userNo belongs to. The outer query lists the
            // online members of those groups other than userNo. DISTINCT turns a person who shares
            // several groups with userNo into a single row.
            string msgSql = "SELECT DISTINCT UserOnlineList.UserNo,UserOnlineList.SubServerName FROM MsgGroupUserList  INNER JOIN UserOnlineList ON "
                          + "MsgGroupUserList.UserNo = UserOnlineList.UserNo WHERE MsgGroupUserList.MsgGroupId IN (SELECT MsgGroupUserList.MsgGroupId FROM MsgGroupUserList "
                          + "WHERE MsgGroupUserList.UserNo = @UserNo) AND MsgGroupUserList.UserNo<>@UserNo And (UserOnlineList.UserOnline <> 4 And UserOnlineList.UserOnline <> 5)";
            string[] items = { "UserNo" };
            object[] values = { userNo };
            DataTable returnTable = UserDataServerGetDataTable(msgSql, items, values, "ServerGetMsgGroupOnlineUserListByUserNo");
            return returnTable;
        }

        /// <summary>
        /// 插入插件消息到数据库下等待发送
        /// </summary>
        /// <param name="cmdid"></param>
        /// <param name="plugid"></param>
        /// <param name="detail"></param>
        /// <returns></returns>
        public static bool ServerSaveUserPluginMsgToDatabase(string cmdid, string plugid, byte[] detail, string toUserNo)
        {
            // Stored in PlugInMsgTable on the message database. ClientPluginMsgGet later returns
            // and deletes every row addressed to PlugMsgToUserNo.
            string[] items = { "PlugMsgId", "PlugId", "PlugMsgDetail", "PlugMsgDateTime", "PlugMsgToUserNo" };
            object[] values = { cmdid, plugid, detail, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), toUserNo };
            return UserMsgServerInsertData("PlugInMsgTable", items, values, "ServerSaveUserPluginMsgToDatabase");
        }

        /// <summary>
        /// 得到系统通知信息(注意的是:根据时间表，只能先执行服务器端，在执行客户端)
        /// </summary>
        /// <returns></returns>
        public static DataTable ServerGetSystemMsg(string ServerName)
        {
            try
            {
                // Two kinds of row match: MsgType 1 rows aimed at this server's name, and MsgType
                // 0 rows meant for every server. Both are limited to the time window below and
                // sorted by time.
                string msgSql = "Select MsgTitle,MsgDetail,MsgDateTime From SystemMsgTable Where "
                              + "(SubServerName =@SubServerName And MsgType =1 And MsgDateTime between @MsgDateTime1 and @MsgDateTime2) Or (MsgType =0 And MsgDateTime between  @MsgDateTime1 and  @MsgDateTime2) Order By MsgDateTime";
                string[] items = { "SubServerName", "MsgDateTime1", "MsgDateTime2" };
                // The window uses minute-precision strings with inclusive ends. A call at 10:07:30
                // covers 10:02 to 10:07, so a message stamped 10:02 is returned by calls from
                // 10:02 through 10:07. Calls spaced closer than that can return a message twice,
                // and calls spaced further apart can miss one.
                object[] values = { ServerName, DateTime.Now.AddMinutes(-5).ToString("yyyy-MM-dd HH:mm"), DateTime.Now.ToString("yyyy-MM-dd HH:mm") };
                DataTable dt = MainServerGetDataTable(msgSql, items, values, "ServerGetSystemMsg");
                return dt;
            }
            catch
            {

            }
            return null;
        }

        #endregion

        #region 服务器端-执行删除用户在线列表，用户在线状态设定等(IM100子服务器执行)

        /// <summary>
        /// 删除服务器端上的用户上线记录
        /// </summary>
        /// <param name="ServerName"></param>
        public static bool ServerClearUserOnline(string ServerName)
        {
            // Removes only the online rows tagged with ServerName, leaving users held by other
            // sub-servers in place.
            string deleteString = "Delete From UserOnlineList Where SubServerName =@SubServerName";
            string[] items = { "SubServerName" };
            object[] values = { ServerName };
            return UserDataServerModifyDataBase(deleteString, items, values, "ServerClearUserOnline");
        }

        #endregion

        #region 客户端-检验-账号验证(IM100子服务器执行)

        /// <summary>
        /// 客户端获取身份是否有权限
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="userPass"></param>
        /// <returns></returns>
        public static bool UserAccess(string userNo, string userPass)
        {
            try
            {
                // The password is never compared as given. CysabexJM.MD5String(userPass, true)
                // produces the value matched against UserList.UserPass, and every method here that
                // writes UserPass uses the same call. UserState is not tested, so a stopped
                // account still passes; ClientUserLogin adds that condition.
                string msgSql = "Select UserNo From UserList Where UserNo =@UserNo And UserPass =@UserPass";
                string[] items = { "UserNo", "UserPass" };
                object[] values = { userNo, CysabexJM.MD5String(userPass, true) };
                DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "UserAccess");
                // True needs at least one matching row. A null table, zero rows or an exception
                // all give false.
                if (dt == null)
                {
                    return false;
                }
                if (dt.Rows.Count == 0)
                {
                    dt.Dispose();
                    return false;
                }
                dt.Dispose();
                return true;
            }
            catch
            {
            }
            return false;
        }

        #endregion

        #region 客户端-登录-登出-注册(IM100子服务器执行)

        /// <summary>
        /// 用户登录，并返回用户的登录状态
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="userPass"></param>
        /// <param name="user_online"></param>
        /// <returns>返回0为成功登录执行，1为账号或密码错误，2为该账户在其他PC上登录，3为传入字符串太长，4为无法获得该用户信息（可能是数据库服务器问题）</returns>
        public static int ClientUserLogin(string userNo, string userPass, string user_online, string user_mac, string computerName, string version)
        {
            try
            {
                // Over-long input is turned away before any query. The limit of 100 applies to
                // account and password alike, and a null argument throws here and ends in the
                // catch with 4.
                if (userNo.Length > 100 || userPass.Length > 100)
                {
                    return 3;
                }
                // The LEFT OUTER JOIN keeps users who have never been online. Their UserMAC comes
                // back as DBNull, whose ToString is "", so the MAC check below lets them through.
                // UserState must be '1'.
                string msgSql = "SELECT UserList.UserNo,UserList.UserNo,UserList.UserPass,UserList.UserState, UserOnlineList.UserMAC FROM UserList LEFT OUTER JOIN UserOnlineList ON "
                              + "UserList.UserNo = UserOnlineList.UserNo Where UserList.UserNo =@UserNo And UserList.UserPass =@UserPass And UserList.UserState ='1'";
                string[] items = { "UserNo", "UserPass" };
                object[] values = { userNo, CysabexJM.MD5String(userPass, true) };
                DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ClientUserLogin");
                if (dt == null)
                {
                    // A null table from the helper also returns 3, the code the summary gives for
                    // over-long input.
                    return 3;
                }
                if (dt.Rows.Count == 0)
                {
                    dt.Dispose();
                    // A wrong account, a wrong password and a stopped account all end here with 1,
                    // because each simply yields no row.
                    return 1;
                }
                // The client MAC is normalised exactly as ClientSetUserOnline stores it, so the
                // comparison is like for like. An empty MAC becomes userNo + computerName, cut to
                // 49 characters when longer than 50.
                user_mac = ClientUserMac(userNo, user_mac, computerName);
                // Returns 2 only when a stored MAC exists and differs. The stored value comes from
                // the last ClientSetUserOnline and stays until ServerUserOutline,
                // ServerClearUserOnline or ServerAllUserOutline deletes the row.
                if (dt.Rows[0]["UserMAC"].ToString() != "" && dt.Rows[0]["UserMAC"].ToString() != user_mac)
                {
                    dt.Dispose();
                    return 2;
                }

                dt.Dispose();
                // Runs on every successful login. Default groups and department contacts are
                // therefore created lazily and old temporary contacts are pruned each time; its
                // own failures are logged and do not change the 0 result.
                SetUserDefaltFriendGroup(userNo);
                return 0;
            }
            catch
            {
            }
            // Reached only through the catch, so 4 stands for any unexpected exception, such as a
            // null userNo or userPass at the length check.
            return 4;
        }

        /// <summary>
        /// 用户离线
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="userPass"></param>
        /// <returns></returns>
        public static bool ClientUserLogoff(string userNo, string userPass)
        {
            // Credentials are checked again before the online row is deleted; a wrong pair returns
            // false without touching UserOnlineList.
            if (!UserAccess(userNo, userPass))
            {
                return false;
            }
            return ServerUserOutline(userNo);
        }

        /// <summary>
        /// 得到没有被停用的账户
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static string ClientGetUserNo(string userNo)
        {
            string returnUserNo = null;
            try
            {
                // Returns the account as stored in UserList, not the argument, and only when
                // UserState is '1'; null covers no row, a stopped account and a failed query.
                string msgSql = "Select UserNo From UserList Where UserNo =@UserNo And UserState ='1'";
                string[] items = { "UserNo" };
                object[] values = { userNo };
                DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ClientGetUserNo");
                if (dt == null)
                {
                    return null;
                }
                if (dt.Rows.Count == 0)
                {
                    dt.Dispose();
                    return null;
                }
                returnUserNo = dt.Rows[0]["UserNo"].ToString();
                dt.Dispose();
            }
            catch
            {
            }
            return returnUserNo;
        }

        /// <summary>
        /// 设置新用户默认联系人及组
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        private static void SetUserDefaltFriendGroup(string userNo)
        {
            // An exception in any step is logged once with the user number and skips the remaining
            // steps. Nothing is reported to the caller, so a login still succeeds.
            try
            {
                #region 删除超过1天的临时用户

                // Contacts in the user's temporary group, id "MyOtherLinkUser" + userNo, are
                // deleted when CreateDateTime is before the cutoff. The cutoff is yesterday's date
                // with no time, so on day N rows created on day N-2 or earlier go and rows from
                // day N-1 stay.
                string delString = "Delete From UserFriendList Where FriendGroupId = @FriendGroupId And CreateDateTime <@CreateDateTime";
                string[] delItems = { "FriendGroupId", "CreateDateTime" };
                object[] delValues = { "MyOtherLinkUser" + userNo, DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") };
                UserDataServerModifyDataBase(delString, delItems, delValues, "SetUserDefaltFriendGroup(清理超过3天的临时联系人)");

                #endregion

                #region 增加默认联系人及分组

                // The "MyFriend" + userNo group is the marker. If it exists, all three default
                // groups are taken as present and none is recreated.
                bool isExist = ClientUserFriendGroupExist(userNo, "MyFriend" + userNo);
                if (!isExist)
                {
                    // Group ids are fixed prefixes plus userNo, with parent "1".
                    // ClientUserFriendExist and ClientUserFriendDelete build the same ids to
                    // recognise the temporary and black-list groups, so the prefixes must stay in
                    // step.
                    ClientUserFriendGroupAdd(userNo, "MyFriend" + userNo, "1", "联系人", "-1");
                    ClientUserFriendGroupAdd(userNo, "MyOtherLinkUser" + userNo, "1", "临时联系人", "9999");
                    ClientUserFriendGroupAdd(userNo, "MyBlackUser" + userNo, "1", "黑名单", "10001");
                }

                #endregion

                // The user's current contacts are loaded once and used below to skip colleagues
                // who are already contacts. A null result ends the method before any department
                // work.
                DataTable userFriendTable = ClientUserFriendGetList(userNo);
                if (userFriendTable == null)
                {
                    return;
                }

                #region 取得用户所在部门(以5.0.2.0为准)

                // Each entry is "WorkGroupId\nWorkGroupName", as built by
                // ClientGetUserWorkGroupInfo. Null means no department rows or a failed query, and
                // is logged as an unset department.
                string[] workgroupIdArr = ClientGetUserWorkGroupInfo(userNo);
                if (workgroupIdArr == null)
                {
                    IxvaVio.Write_LogFile("用户:[" + userNo + "]未设置部门。");
                    return;
                }

                #endregion

                #region 加入用户所在的默认分组及联系人

                foreach (string groupstr in workgroupIdArr)
                {
                    string[] workgroupIdAndName = groupstr.Split('\n');
                    // The per-user department group id is userNo followed by the department id,
                    // cut to its first 49 characters when longer than 50. For example, a
                    // 30-character account plus a 25-character id gives 55 characters, stored as
                    // the first 49.
                    string newWorkgroupId = userNo + workgroupIdAndName[0];
                    if (newWorkgroupId.Length > 50)
                    {
                        newWorkgroupId = newWorkgroupId.Substring(0, 49);
                    }

                    // Members come from ClientGetWorkGroupUserList, which already drops accounts
                    // whose UserState is not 1.
                    DataTable userWorkGroupTable = ClientGetWorkGroupUserList(workgroupIdAndName[0]);
                    if (userWorkGroupTable == null)
                    {
                        continue;
                    }
                    // The user's own row is removed before the emptiness test, so a department
                    // whose only member is the user gets no group at all.
                    DataRow[] currUserRowArr = userWorkGroupTable.Select("UserNo ='" + userNo + "'");
                    if (currUserRowArr.Length > 0)
                    {
                        currUserRowArr[0].Delete();
                    }
                    // AcceptChanges makes the row deletion final, so Rows.Count below no longer
                    // counts the removed row.
                    userWorkGroupTable.AcceptChanges();
                    if (userWorkGroupTable.Rows.Count == 0)
                    {
                        userWorkGroupTable.Dispose();
                        continue;
                    }
                    // A department group that already exists is reused. If inserting a new one
                    // fails, that department is skipped entirely and no contacts are added for it.
                    isExist = ClientUserFriendGroupExist(userNo, newWorkgroupId);
                    if (!isExist)
                    {
                        bool isAdded = ClientUserFriendGroupAdd(userNo, newWorkgroupId, "1", workgroupIdAndName[1], "9990");
                        if (!isAdded)
                        {
                            continue;
                        }
                    }
                    // Only colleagues who are nowhere in the user's contact list are added, into
                    // the department group. A colleague who is already a contact in another group
                    // stays where they are.
                    for (int j = 0; j < userWorkGroupTable.Rows.Count; j++)
                    {
                        if (userWorkGroupTable.Rows[j]["UserNo"].ToString().ToLower() == userNo)
                        {
                            continue;
                        }
                        DataRow[] friendDataRowArr = userFriendTable.Select("FriendId ='" + userWorkGroupTable.Rows[j]["UserNo"].ToString() + "'");
                        if (friendDataRowArr.Length <= 0)
                        {
                            // The remark name is left empty. ClientUserFriendAdd also refuses
                            // self-adds, a second guard on top of the row removal above.
                            ClientUserFriendAdd(userNo, userWorkGroupTable.Rows[j]["UserNo"].ToString(), "", newWorkgroupId);
                        }
                    }
                    userWorkGroupTable.Dispose();
                }
                userFriendTable.Dispose();

                #endregion
            }
            catch (Exception e)
            {
                IxvaVio.Write_LogFile("加入默认联系人分组异常,用户(" + userNo + "):" + e.ToString());
            }
        }

        /// <summary>
        /// 登录比较与在线记录共用的MAC：为空时取用户编号+计算机名，超过50位时截取前49位
        /// </summary>
        private static string ClientUserMac(string userNo, string user_mac, string computerName)
        {
            // For example, with userNo "u01", computerName "PC-A" and no MAC, the result is
            // "u01PC-A". A null computerName adds nothing, because string concatenation treats
            // null as empty.
            if (user_mac == "" || user_mac == null)
            {
                user_mac = userNo + computerName;
            }
            // Values over 50 characters keep their first 49, so a 60-character value becomes 49
            // long while a value of exactly 50 is kept whole.
            if (user_mac.Length > 50)
            {
                user_mac = user_mac.Substring(0, 49);
            }
            return user_mac;
        }

        /// <summary>
        /// Backing value for _UserState. It starts at "0" and code here only ever sets it to "1".
        /// </summary>
        private static string _userState = "0";
        /// <summary>
        /// 默认新用户审核状态是否为允许
        /// </summary>
        private static string _UserState
        {
            // Reads the ClientRegisterUserIsAccess setting on every access. Once any read parses
            // true, the field stays "1", so later reads return "1" even if the setting is changed
            // or fails to parse. A missing or unparsable setting before that leaves "0".
            get
            {
                try
                {
                    bool taccess = bool.Parse(IxvaVio.GetConfig("ClientRegisterUserIsAccess"));
                    if (taccess)
                    {
                        _userState = "1";
                    }
                }
                catch
                {

                }
                return _userState;
            }
        }

        /// <summary>
        /// 注册新用户
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="userPass"></param>
        /// <param name="UserTName"></param>
        /// <param name="UserSex"></param>
        /// <param name="UserAge"></param>
        /// <param name="UserZW"></param>
        /// <param name="WorkGroupId"></param>
        /// <returns></returns>
        public static int ClientCreateNewUser(string userNo, string userPass, string UserTName, int UserSex, int UserAge, string UserZW, string WorkGroupId)
        {
            // Over-long input returns 0, the same code as a failed insert, so callers cannot tell
            // the two cases apart.
            if (userNo.Length > 100 || userPass.Length > 100)
            {
                return 0;
            }
            string msgSql = "INSERT INTO UserList(UserId,UserNo,UserPass,UserTName,UserSex,UserAge,UserZW,UserState) VALUES "
                          + "(@UserId,@UserNo,@UserPass,@UserTName,@UserSex,@UserAge,@UserZW,@UserState)";

            string[] items = { "UserId", "UserNo", "UserPass", "UserTName", "UserSex", "UserAge", "UserZW", "UserState" };
            // UserId is set equal to userNo. The password is stored in CysabexJM.MD5String form so
            // UserAccess and ClientUserLogin can match it. UserState comes from _UserState and is
            // either "1" or "0".
            object[] values = { userNo, userNo, CysabexJM.MD5String(userPass, true), UserTName, UserSex, UserAge, UserZW, _UserState };
            if (!UserDataServerModifyDataBase(msgSql, items, values, "ClientCreateNewUser_UserList"))
            {
                return 0;
            }

            msgSql = "INSERT INTO WorkGroupUserList(WId,UserNo,WorkGroupId) VALUES (@WId,@UserNo,@WorkGroupId)";
            string[] items1 = { "WId", "UserNo", "WorkGroupId" };
            // Each department link gets a fresh 32-character GUID string (format "N") as WId. If
            // this insert fails after the UserList insert succeeded, the user row stays in place
            // and 0 is still returned.
            object[] values1 = { Guid.NewGuid().ToString("N"), userNo, WorkGroupId };
            if (!UserDataServerModifyDataBase(msgSql, items1, values1, "ClientCreateNewUser_WorkGroupUserList"))
            {
                return 0;
            }

            // Reads _UserState again instead of reusing the value written above. 1 reports an
            // account created active; 2 reports one created with state "0".
            if (_UserState == "1")
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }

        #endregion

        #region 客户端-用户查询与测试(IM100子服务器执行)

        /// <summary>
        /// 测试账户是否存在(时间很长，不推荐用)
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static int ClientUserTest(string userNo)
        {
            // -1 covers both an over-long account and any failure. Otherwise the method returns
            // the number of UserList rows with that account, 0 when it does not exist.
            int returnNum = -1;
            try
            {
                if (userNo.Length > 100)
                {
                    return -1;
                }
                string msgSql = "Select UserNo From UserList Where UserNo =@UserNo";
                string[] items = { "UserNo" };
                object[] values = { userNo };
                DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ClientUserTest");
                if (dt != null)
                {
                    returnNum = dt.Rows.Count;
                    dt.Dispose();
                }
            }
            catch
            {
            }
            return returnNum;
        }

        #endregion

        #region 客户端在线状态设置

        /// <summary>
        /// 设定是在线状态
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="user_online"></param>
        /// <param name="user_mac"></param>
        /// <returns></returns>
        public static bool ClientSetUserOnline(string userNo, string user_online, string user_mac)
        {
            // Fills computer name, version and IP with "未知". user_mac still passes through
            // ClientUserMac, so an empty MAC becomes userNo + "未知".
            return ClientSetUserOnline(userNo, user_online, user_mac, "未知", "未知", "未知");
        }

        /// <summary>
        /// 设定是在线状态
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="user_online"></param>
        /// <param name="user_mac"></param>
        /// <param name="computerName"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public static bool ClientSetUserOnline(string userNo, string user_online, string user_mac, string computerName, string version)
        {
            // Only the IP defaults to "未知"; computer name and version pass through to the full
            // overload, which applies its own limits.
            return ClientSetUserOnline(userNo, user_online, user_mac, computerName, version, "未知");
        }

        /// <summary>
        /// 设定是在线状态(IP版本)
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="user_online">新加列</param>
        /// <param name="user_mac"></param>
        /// <param name="clientIp">新加列</param>
        /// <returns></returns>
        public static bool ClientSetUserOnline(string userNo, string user_online, string user_mac, string computerName, string version, string clientIp)
        {
            // An IP that is missing or longer than 25 characters is replaced by "未知" rather than
            // shortened.
            if (clientIp == null || clientIp == "")
            {
                clientIp = "未知";
            }
            if (clientIp.Length > 25)
            {
                clientIp = "未知";
            }
            // The MAC is derived from the raw computerName before that name is normalised below,
            // which matches what ClientUserLogin compares against.
            user_mac = ClientUserMac(userNo, user_mac, computerName);
            if (computerName == null || computerName == "")
            {
                computerName = "未知";
            }
            // Computer names over 30 characters also become "未知" rather than being cut.
            if (computerName.Length > 30)
            {
                computerName = "未知";
            }
            #region 先更新在线状态

            //更新在线状态
            string updateString = "UPDATE UserOnlineList SET UserOnline =@UserOnline,UserMAC =@UserMAC,UserLastDateTime =@UserLastDateTime,"
                                + "UserClientVesion =@UserClientVesion,UserComputerName =@UserComputerName,UserTcpAddress=@UserTcpAddress,UserAtServerName=@UserAtServerName,SubServerName=@SubServerName WHERE UserNo =@UserNo";
            // Both UserAtServerName and SubServerName receive this process's SubServerName, so
            // going online moves the user's row to this server. Nine names pair with nine values
            // by position.
            string[] items = { "UserOnline", "UserMAC", "UserLastDateTime", "UserClientVesion", "UserComputerName", "UserTcpAddress", "UserAtServerName", "SubServerName", "UserNo" };
            object[] values = { user_online, user_mac, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), version, computerName, clientIp, SubServerName, SubServerName, userNo };
            bool isSet = UserDataServerModifyDataBase(updateString, items, values, "ClientSetUserOnline(IP版本)");
            // Any false result from the update leads to the insert below. That covers the first
            // time a user goes online, when no row exists yet.
            if (isSet)
            {
                return isSet;
            }

            #endregion

            #region 更新失败则执行新增

            //如果用户是第一次上线
            updateString = "INSERT INTO UserOnlineList(UId,UserNo,UserOnline,UserMAC,UserLoginDateTime,"
                         + "UserLastDateTime,UserAtServerName,SubServerName,UserClientVesion,UserComputerName,UserTcpAddress) VALUES "
                         + "(@UId,@UserNo,@UserOnline,@UserMAC,@UserLoginDateTime,"
                         + "@UserLastDateTime,@UserAtServerName,@SubServerName,@UserClientVesion,@UserComputerName,@UserTcpAddress)";
            string[] items1 = { "UId", "UserNo", "UserOnline", "UserMAC", "UserLoginDateTime", "UserLastDateTime", 
                                "UserAtServerName", "SubServerName", "UserClientVesion", "UserComputerName", "UserTcpAddress" };
            // UId is set to userNo, and the login and last-seen times get the same timestamp
            // string.
            object[] values1 = { userNo, userNo, user_online, user_mac, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 
                                 SubServerName, SubServerName, version, computerName, clientIp };
            isSet = UserDataServerModifyDataBase(updateString, items1, values1, "ClientSetUserOnline(IP版本)");

            #endregion

            // The insert's result decides the return; if both statements fail, false.
            return isSet;
        }

        #endregion

        #region 客户端的用户个人信息

        /// <summary>
        /// 返回用户自已的全部信息
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static DataTable ClientGetMyInfo(string userNo)
        {
            try
            {
                // Reads one user's profile columns, password excluded, from UserList.
                string msgSql = "Select UserNo,UserTName,UserDetail,UserTel,UserIcon,UserMobile,UserEmail,"
                              + "UserSex,UserZW,UserRemark,UserAddress,UserWebSite,UserLevel,UserAge,UserRole From UserList Where UserNo =@UserNo";
                string[] items = { "UserNo" };
                object[] values = { userNo };
                DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ClientGetMyInfo");
                if (dt == null)
                {
                    return null;
                }
                // An empty FriendRemarkName column is added so the table carries the same remark
                // column as ClientGetFriendInfo's result. TableName is set to the account, just as
                // ClientGetFriendInfo sets it to the friend id, so receivers can tell tables apart
                // by name.
                if (!dt.Columns.Contains("FriendRemarkName"))
                {
                    dt.Columns.Add("FriendRemarkName");
                }
                dt.TableName = userNo;
                return dt;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 比较用户头像是否有更新
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static string ClientGetMyInfoModifyStr(string userNo)
        {
            try
            {
                // UserList.UserIcon holds a GUID string that each profile, detail, icon or photo
                // change replaces; it is not image data. Returning that string lets a client
                // compare it with the value it saw before and fetch again when it differs. ""
                // means no row or a failure.
                string msgSql = "Select UserNo,UserIcon From UserList Where UserNo =@UserNo";
                string[] items = { "UserNo" };
                object[] values = { userNo };
                DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ClientGetMyInfoModifyStr");
                if (dt == null)
                {
                    return "";
                }
                if (dt.Rows.Count == 0)
                {
                    dt.Dispose();
                    return "";
                }
                string re = dt.Rows[0]["UserIcon"].ToString();
                dt.Dispose();
                return re;
            }
            catch
            {

            }
            return "";
        }

        /// <summary>
        /// 修改用户资料，不包括用户密码
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="userPass"></param>
        /// <param name="userdt"></param>
        /// <returns></returns>
        public static bool ClientModifyUserInfo(string userNo, string userPass, DataTable userdt)
        {
            try
            {
                // Both UserNo and the password in MD5String form must match, so a wrong password
                // updates nothing. Only row 0 of userdt is read, and every listed column must
                // exist in it, or the catch returns false.
                string msgSql = "UPDATE UserList SET UserTName =@UserTName,UserDetail =@UserDetail,UserTel =@UserTel,UserMobile =@UserMobile,UserEmail =@UserEmail,"
                              + "UserSex =@UserSex,UserZW =@UserZW,UserRemark =@UserRemark,UserAddress =@UserAddress,UserWebSite =@UserWebSite,UserIcon =@UserIcon,"
                              + "UserAge =@UserAge Where UserNo =@UserNo And UserPass =@UserPass";
                string[] items = { "UserTName", "UserDetail", "UserTel", "UserMobile", "UserEmail", "UserSex", 
                                   "UserZW", "UserRemark", "UserAddress", "UserWebSite", "UserIcon", "UserAge", "UserNo", "UserPass" };
                // UserIcon gets a new GUID even though no image changes, so clients watching
                // ClientGetMyInfoModifyStr reload the profile after any edit.
                object[] values = { userdt.Rows[0]["UserTName"].ToString(), userdt.Rows[0]["UserDetail"].ToString(), userdt.Rows[0]["UserTel"].ToString(), userdt.Rows[0]["UserMobile"].ToString(), userdt.Rows[0]["UserEmail"].ToString(),
                                  userdt.Rows[0]["UserSex"].ToString(), userdt.Rows[0]["UserZW"].ToString(), userdt.Rows[0]["UserRemark"].ToString(), userdt.Rows[0]["UserAddress"].ToString(), userdt.Rows[0]["UserWebSite"].ToString(),
                                  Guid.NewGuid().ToString("N"), userdt.Rows[0]["UserAge"].ToString(), userNo, CysabexJM.MD5String(userPass, true) };
                return UserDataServerModifyDataBase(msgSql, items, values, "ClientModifyUserInfo");
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Updates only UserDetail, under the same account and password condition. It also
        /// refreshes the UserIcon token so ClientGetMyInfoModifyStr reports the change.
        /// </summary>
        public static bool ClientModifyUserDetail(string userNo, string userPass, string Detail)
        {
            try
            {
                //更新详细信息
                string msgSql = "UPDATE UserList SET UserDetail =@UserDetail,UserIcon =@UserIcon Where UserNo =@UserNo And UserPass =@UserPass";
                string[] items = { "UserDetail", "UserIcon", "UserNo", "UserPass" };
                object[] values = { Detail, Guid.NewGuid().ToString("N"), userNo, CysabexJM.MD5String(userPass, true) };
                return UserDataServerModifyDataBase(msgSql, items, values, "ClientModifyUserDetail");
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="userPass"></param>
        /// <param name="newPass"></param>
        /// <returns></returns>
        public static bool ClientModifyUserPassword(string userNo, string userPass, string newPass)
        {
            try
            {
                // The old password, transformed the same way, guards the update, and the new one
                // is stored in the same MD5String form that UserAccess compares against.
                string msgSql = "UPDATE UserList SET UserPass =@newUserPass Where UserNo =@UserNo And UserPass =@UserPass";
                string[] items = { "newUserPass", "UserNo", "UserPass" };
                object[] values = { CysabexJM.MD5String(newPass, true), userNo, CysabexJM.MD5String(userPass, true) };
                return UserDataServerModifyDataBase(msgSql, items, values, "ClientModifyUserPassword");
            }
            catch
            {

            }
            return false;
        }

        #endregion

        #region 客户端的联系人及联系人组

        /// <summary>
        /// 把用户的联系人分组设定回归原始化状态
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static bool ClientUserFriendGetReset(string userNo)
        {
            // Sets every group of the user to parent '1', the parent SetUserDefaltFriendGroup
            // gives its default groups. This flattens any nesting the user built.
            string msgSql = "UPDATE UserFriendGroupList SET PFriendGroupId ='1' WHERE UserNo =@UserNo";
            string[] items = { "UserNo" };
            object[] values = { userNo };
            return UserDataServerModifyDataBase(msgSql, items, values, "ClientUserFriendGetReset");
        }

        /// <summary>
        /// 得到用户的联系人列表
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static DataTable ClientUserFriendGetList(string userNo)
        {
            try
            {
                // FriendUserNo is the list owner, and UserList.UserNo equals FriendId. The inner
                // join to UserList drops contacts whose account row no longer exists. The left
                // join to UserOnlineList keeps offline contacts, with a null UserOnline.
                string msgSql = "SELECT UserFriendList.UserNo As FriendUserNo,UserFriendList.FriendId,UserFriendList.FriendGroupId,UserFriendList.OnlinePrompt,UserFriendList.StopMessage,UserList.UserNo, "
                              + "UserList.UserIcon, UserList.UserLevel, UserOnlineList.UserOnline FROM UserFriendList INNER JOIN "
                              + "UserList ON UserFriendList.FriendId = UserList.UserNo LEFT OUTER JOIN "
                              + "UserOnlineList ON UserList.UserNo = UserOnlineList.UserNo Where UserFriendList.UserNo =@UserNo";
                string[] items = { "UserNo" };
                object[] values = { userNo };
                DataTable userDatatable = UserDataServerGetDataTable(msgSql, items, values, "ClientUserFriendGetList");
                return userDatatable;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 利用分组ID得到组中联系人(按聊天组)
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="FriendGroupId"></param>
        /// <returns></returns>
        public static DataTable ClientUserFriendGetList(string userNo, string FriendGroupId)
        {
            try
            {
                // Same columns as the one-argument overload, limited to one group and sorted
                // newest contact first.
                string msgSql = "SELECT UserFriendList.UserNo As FriendUserNo,UserFriendList.FriendId,UserFriendList.FriendGroupId,UserFriendList.OnlinePrompt,UserFriendList.StopMessage,UserList.UserNo, "
                              + "UserList.UserIcon, UserList.UserLevel, UserOnlineList.UserOnline FROM UserFriendList INNER JOIN "
                              + "UserList ON UserFriendList.FriendId = UserList.UserNo LEFT OUTER JOIN "
                              + "UserOnlineList ON UserList.UserNo = UserOnlineList.UserNo Where UserFriendList.UserNo =@UserNo And UserFriendList.FriendGroupId =@FriendGroupId "
                              + "Order By UserFriendList.CreateDateTime DESC";
                string[] items = { "UserNo", "FriendGroupId" };
                object[] values = { userNo, FriendGroupId };
                DataTable userDatatable = UserDataServerGetDataTable(msgSql, items, values, "ClientUserFriendGetList(按聊天组)");
                return userDatatable;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 利用分组ID得到组中联系人(用于BS)
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="FriendGroupId"></param>
        /// <returns></returns>
        public static DataTable ClientUserFriendGetListForWeb(string userNo, string FriendGroupId)
        {
            try
            {
                // Adds UserTName and UserDetail to the group query for the web client; the
                // filtering and sort match the overload above.
                string msgSql = "SELECT UserFriendList.UserNo As FriendUserNo,UserFriendList.FriendId,UserFriendList.FriendGroupId,UserFriendList.OnlinePrompt,UserFriendList.StopMessage,UserList.UserNo, "
                              + "UserList.UserTName,UserList.UserDetail, UserList.UserIcon, UserList.UserLevel, UserOnlineList.UserOnline FROM UserFriendList INNER JOIN "
                              + "UserList ON UserFriendList.FriendId = UserList.UserNo LEFT OUTER JOIN "
                              + "UserOnlineList ON UserList.UserNo = UserOnlineList.UserNo Where UserFriendList.UserNo =@UserNo And UserFriendList.FriendGroupId =@FriendGroupId "
                              + "Order By UserFriendList.CreateDateTime DESC";
                string[] items = { "UserNo", "FriendGroupId" };
                object[] values = { userNo, FriendGroupId };
                DataTable userDatatable = UserDataServerGetDataTable(msgSql, items, values, "ClientUserFriendGetList(按聊天组)");
                return userDatatable;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 得到用户的在线联系人列表
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static DataTable ClientUserFriendGetOnlineList(string userNo)
        {
            try
            {
                return null;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 得到联系人分组列表
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static DataTable ClientUserFriendGetGroupList(string userNo)
        {
            try
            {
                // Returns every column of the user's groups; the tree is expressed through
                // PFriendGroupId.
                string msgSql = "Select * From UserFriendGroupList Where UserNo =@UserNo";
                string[] items = { "UserNo" };
                object[] values = { userNo };
                DataTable reDt = UserDataServerGetDataTable(msgSql, items, values, "ClientUserFriendGetGroupList");
                return reDt;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 得到某组的下级组
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="FriendGroupId"></param>
        /// <returns></returns>
        public static DataTable ClientUserFriendGetSubList(string userNo, string FriendGroupId)
        {
            try
            {
                // Direct children only. UserFriendGroupDelete_Sub runs the same query recursively
                // to reach deeper levels.
                string msgSql = "Select * From UserFriendGroupList Where UserNo =@UserNo And PFriendGroupId = @PFriendGroupId";
                string[] items = { "UserNo", "PFriendGroupId" };
                object[] values = { userNo, FriendGroupId };
                DataTable reDt = UserDataServerGetDataTable(msgSql, items, values, "ClientUserFriendGetSubList");
                return reDt;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 添加联系人
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="FriendId"></param>
        /// <param name="FriendRemarkName"></param>
        /// <param name="FriendGroupId"></param>
        /// <returns></returns>
        public static bool ClientUserFriendAdd(string userNo, string FriendId, string FriendRemarkName, string FriendGroupId)
        {
            // Self-adds are refused, ignoring case, so "Ab" cannot add "aB".
            if (userNo.ToLower() == FriendId.ToLower())
            {
                return false;
            }

            // Any existing row for the pair is found regardless of group, black list included.
            string msgSql = "Select UserNo,FriendId From UserFriendList Where UserNo =@UserNo And FriendId =@FriendId";
            string[] items = { "UserNo", "FriendId" };
            object[] values = { userNo, FriendId };
            DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ClientUserFriendAdd");
            if (dt == null)
            {
                return false;
            }
            // An existing pair is not duplicated. Its remark is overwritten and it is moved into
            // FriendGroupId; the move's result is returned and the remark update's result is
            // ignored.
            if (dt.Rows.Count > 0)
            {
                dt.Dispose();
                ClientModifyFriendRemarkName(userNo, FriendId, FriendRemarkName);
                return ClientModifyUserFriendGroup(userNo, FriendId, FriendGroupId);
            }
            dt.Dispose();

            msgSql = "INSERT INTO UserFriendList(CId,UserNo,FriendId,FriendRemarkName,FriendGroupId,CreateDateTime) VALUES "
                   + "(@CId,@UserNo,@FriendId,@FriendRemarkName,@FriendGroupId,@CreateDateTime)";
            string[] items1 = { "CId", "UserNo", "FriendId", "FriendRemarkName", "FriendGroupId", "CreateDateTime" };
            // CId is userNo + FriendId, so the same pair always yields the same key.
            object[] values1 = { userNo + FriendId, userNo, FriendId, FriendRemarkName, FriendGroupId, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            return UserDataServerModifyDataBase(msgSql, items1, values1, "ClientUserFriendAdd");
        }

        /// <summary>
        /// 得到用户的其他联系人类别初始化
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static string[] ClientUserOtherFrientReset(string userNo)
        {
            string[] fGroupId = null;
            return fGroupId;
        }

        /// <summary>
        /// 删除联系人
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="FriendId"></param>
        /// <returns></returns>
        public static bool ClientUserFriendDelete(string userNo, string FriendId)
        {
            // Deletes the user's row for that contact in any group, black list included.
            string msgSql = "Delete From UserFriendList WHERE UserNo =@UserNo And FriendId =@FriendId";
            string[] items = { "UserNo", "FriendId" };
            object[] values = { userNo, FriendId };
            return UserDataServerModifyDataBase(msgSql, items, values, "ClientUserFriendDelete");
        }

        /// <summary>
        /// 删除联系人
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="FriendId"></param>
        /// <param name="IsOtherUser">是否是其它链接用户（不是这个用户就被删除需要加黑名单时）</param>
        /// <returns></returns>
        public static bool ClientUserFriendDelete(string userNo, string FriendId, bool IsOtherUser)
        {
            // For IsOtherUser, only userNo's own row is removed, and only when it is not in
            // userNo's black-list group.
            string msgSql = "Delete From UserFriendList WHERE UserNo =@UserNo And FriendId =@FriendId And FriendGroupId <>@FriendGroupId";
            string[] items = { "UserNo", "FriendId", "FriendGroupId" };
            object[] values = { userNo, FriendId, "MyBlackUser" + userNo };
            if (!IsOtherUser)
            {
                // Otherwise both directions go: userNo's row for FriendId in any group, and
                // FriendId's row for userNo unless it sits in FriendId's own black list. For
                // example, when A deletes B, A's row for B always goes, and B's row for A goes
                // only if it is outside "MyBlackUser" + B.
                msgSql = "Delete From UserFriendList WHERE (UserNo =@UserNo And FriendId =@FriendId) Or "
                       + "(UserNo =@UserNo1 And FriendId =@FriendId1 And FriendGroupId <>@FriendGroupId)";
                string[] items1 = { "UserNo", "FriendId", "UserNo1", "FriendId1", "FriendGroupId" };
                object[] values1 = { userNo, FriendId, FriendId, userNo, "MyBlackUser" + FriendId };
                items = items1;
                values = values1;
            }
            return UserDataServerModifyDataBase(msgSql, items, values, "ClientUserFriendDelete(Other)");
        }

        /// <summary>
        /// 查询联系人是否存在
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="FriendId"></param>
        /// <returns></returns>
        public static bool ClientUserFriendExist(string userNo, string FriendId)
        {
            try
            {
                // Contacts held in the temporary or black-list groups do not count, so such a row
                // returns false.
                string msgSql = "Select UserNo,FriendId From UserFriendList Where UserNo =@UserNo And FriendId =@FriendId And FriendGroupId <>@FriendGroupId1 And FriendGroupId <>@FriendGroupId2";
                string[] items = { "UserNo", "FriendId", "FriendGroupId1", "FriendGroupId2" };
                object[] values = { userNo, FriendId, "MyOtherLinkUser" + userNo, "MyBlackUser" + userNo };
                DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ClientUserFriendExist");
                if (dt == null)
                {
                    return false;
                }
                if (dt.Rows.Count > 0)
                {
                    dt.Dispose();
                    return true;
                }

                dt.Dispose();
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// 是否存在联系人分组(分组ID是否有重复)
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="FriendGroupId"></param>
        /// <returns></returns>
        private static bool ClientUserFriendGroupExist(string userNo, string FriendGroupId)
        {
            try
            {
                // Checks one group id among the user's own groups; any matching row means it
                // exists.
                string msgSql = "Select FriendGroupId From UserFriendGroupList Where UserNo =@UserNo And FriendGroupId =@FriendGroupId";
                string[] items = { "UserNo", "FriendGroupId" };
                object[] values = { userNo, FriendGroupId };
                DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ClientUserFriendGroupExist");
                if (dt == null)
                {
                    return false;
                }
                if (dt.Rows.Count > 0)
                {
                    dt.Dispose();
                    return true;
                }

                dt.Dispose();
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// 添加联系人分组
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="FriendGroupId"></param>
        /// <param name="PFriendGroupId"></param>
        /// <param name="FriendGroupName"></param>
        /// <param name="FriendGroupSort"></param>
        /// <returns></returns>
        public static bool ClientUserFriendGroupAdd(string userNo, string FriendGroupId, string PFriendGroupId, string FriendGroupName, string FriendGroupSort)
        {
            // A plain insert with no existence check. SetUserDefaltFriendGroup calls
            // ClientUserFriendGroupExist first; other callers must avoid duplicates themselves.
            string msgSql = "INSERT INTO UserFriendGroupList(FriendGroupId,PFriendGroupId,FriendGroupName,FriendGroupSort,UserNo) VALUES "
                          + "(@FriendGroupId,@PFriendGroupId,@FriendGroupName,@FriendGroupSort,@UserNo)";
            string[] items = { "FriendGroupId", "PFriendGroupId", "FriendGroupName", "FriendGroupSort", "UserNo" };
            object[] values = { FriendGroupId, PFriendGroupId, FriendGroupName, FriendGroupSort, userNo };
            return UserDataServerModifyDataBase(msgSql, items, values, "ClientUserFriendGroupAdd");
        }

        /// <summary>
        /// 修改联系人分组
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="FriendGroupId"></param>
        /// <param name="PFriendGroupId"></param>
        /// <param name="FriendGroupName"></param>
        /// <param name="FriendGroupSort"></param>
        /// <returns></returns>
        public static bool ClientUserFriendGroupModify(string userNo, string FriendGroupId, string PFriendGroupId, string FriendGroupName, string FriendGroupSort)
        {
            // Rewrites parent, name and sort for one group id of the user. Giving a group its own
            // descendant as parent is not checked here.
            string msgSql = "UPDATE UserFriendGroupList SET PFriendGroupId =@PFriendGroupId,FriendGroupName =@FriendGroupName,FriendGroupSort =@FriendGroupSort "
                          + "WHERE UserNo =@UserNo And FriendGroupId =@FriendGroupId";
            string[] items = { "PFriendGroupId", "FriendGroupName", "FriendGroupSort", "UserNo", "FriendGroupId" };
            object[] values = { PFriendGroupId, FriendGroupName, FriendGroupSort, userNo, FriendGroupId };
            return UserDataServerModifyDataBase(msgSql, items, values, "ClientUserFriendGroupModify");
        }

        /// <summary>
        /// 删除联系人分组
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="FriendGroupId"></param>
        /// <returns></returns>
        public static bool ClientUserFriendGroupDelete(string userNo, string FriendGroupId)
        {
            // Descendants are deleted first, then the group itself; only that final delete decides
            // the return value.
            UserFriendGroupDelete_Sub(userNo, FriendGroupId);
            return UserFriendGroupDelete_Sub_Pro(userNo, FriendGroupId);
        }

        /// <summary>
        /// 递归删除分组下的子组
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="FriendGroupId"></param>
        private static bool UserFriendGroupDelete_Sub(string userNo, string FriendGroupId)
        {
            // Depth-first traversal: for each child it clears the child's own subtree, then
            // deletes the child. For A with child B and grandchild C, the deletes run C, then B,
            // and ClientUserFriendGroupDelete then deletes A. A null table stops that branch, and
            // callers ignore its result.
            string msgSql = "Select * From UserFriendGroupList WHERE UserNo =@UserNo And PFriendGroupId =@PFriendGroupId";
            string[] items = { "UserNo", "PFriendGroupId" };
            object[] values = { userNo, FriendGroupId };
            DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "UserFriendGroupDelete_Sub");
            if (dt == null)
            {
                return false;
            }
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                UserFriendGroupDelete_Sub(userNo, dt.Rows[i]["FriendGroupId"].ToString());
                UserFriendGroupDelete_Sub_Pro(userNo, dt.Rows[i]["FriendGroupId"].ToString());
            }
            dt.Dispose();
            return true;
        }

        /// <summary>
        /// 递归删除联系人分组中的内容
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="FriendGroupId"></param>
        private static bool UserFriendGroupDelete_Sub_Pro(string userNo, string FriendGroupId)
        {
            // Deletes one group row by id for the user; the recursion lives in
            // UserFriendGroupDelete_Sub.
            string msgSql = "Delete From UserFriendGroupList WHERE UserNo =@UserNo And FriendGroupId =@FriendGroupId";
            string[] items = { "UserNo", "FriendGroupId" };
            object[] values = { userNo, FriendGroupId };
            return UserDataServerModifyDataBase(msgSql, items, values, "UserFriendGroupDelete_Sub_Pro");
        }

        /// <summary>
        /// 查看联系人的资料
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="FrientId"></param>
        /// <returns></returns>
        public static DataTable ClientGetFriendInfo(string userNo, string FrientId)
        {
            try
            {
                // The join goes through userNo's contact list, so a FrientId that is not one of
                // userNo's contacts gives an empty table. FriendRemarkName is userNo's remark for
                // that contact.
                string msgSql = "SELECT UserList.UserNo, UserList.UserTName, UserList.UserDetail, UserList.UserTel, UserList.UserMobile, "
                              + "UserList.UserEmail, UserList.UserIcon, UserList.UserSex, UserList.UserZW, UserList.UserRemark, UserList.UserLevel, "
                              + "UserList.UserAddress, UserList.UserWebSite, UserList.UserAge, UserFriendList.FriendRemarkName FROM UserFriendList INNER JOIN "
                              + "UserList ON UserFriendList.FriendId = UserList.UserNo Where UserList.UserNo =@FrientId And UserFriendList.UserNo =@UserNo";
                string[] items = { "FrientId", "UserNo" };
                object[] values = { FrientId, userNo };
                DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ClientGetFriendInfo");
                if (dt == null)
                {
                    return null;
                }
                dt.TableName = FrientId;
                return dt;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Returns 0 when there is no online row, the column is null or not a number, or the query
        /// fails. Otherwise it returns the stored UserOnline value, without filtering out 4 or 5.
        /// </summary>
        public static int ClientGetUserOnlineState(string userNo)
        {
            int re = 0;
            try
            {
                string msgSql = "Select UserOnline From UserOnlineList Where UserNo =@UserNo";
                string[] items = { "UserNo" };
                object[] values = { userNo };
                DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ClientGetUserOnlineState");
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        re = int.Parse(dt.Rows[0]["UserOnline"].ToString());
                    }
                    dt.Dispose();
                }
            }
            catch
            {

            }
            return re;
        }

        /// <summary>
        /// 修改联系人的备注
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="FriendId"></param>
        /// <param name="RemarkName"></param>
        /// <returns></returns>
        public static bool ClientModifyFriendRemarkName(string userNo, string FriendId, string RemarkName)
        {
            // Changes the remark only for an existing pair; no row is added when none matches.
            string msgSql = "UPDATE UserFriendList SET FriendRemarkName =@FriendRemarkName WHERE UserNo =@UserNo And FriendId =@FriendId";
            string[] items = { "FriendRemarkName", "UserNo", "FriendId" };
            object[] values = { RemarkName, userNo, FriendId };
            return UserDataServerModifyDataBase(msgSql, items, values, "ClientModifyFriendRemarkName");
        }

        /// <summary>
        /// 修改联系人的单独设置
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="FriendId"></param>
        /// <param name="onlinePrompt"></param>
        /// <param name="stopMessage"></param>
        /// <returns></returns>
        public static bool ClientModifyFriendOtherSet(string userNo, string FriendId, string onlinePrompt, string stopMessage)
        {
            // OnlinePrompt and StopMessage are stored as the given strings for one contact pair.
            string msgSql = "UPDATE UserFriendList SET OnlinePrompt =@OnlinePrompt,StopMessage =@StopMessage WHERE UserNo =@UserNo And FriendId =@FriendId";
            string[] items = { "OnlinePrompt", "StopMessage", "UserNo", "FriendId" };
            object[] values = { onlinePrompt, stopMessage, userNo, FriendId };
            return UserDataServerModifyDataBase(msgSql, items, values, "ClientModifyFriendOtherSet");
        }

        /// <summary>
        /// 添加联系人请求
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="userNo"></param>
        /// <param name="toUserNo"></param>
        /// <returns></returns>
        public static bool ClientUserFriendAddRequest(string cid, string cDetail, string cRemarkName, string cFriendGroupId, string userNo, string toUserNo)
        {
            string msgSql = "INSERT INTO AddFriendRequest(Cid,CDetail,CRemarkName,CFriendGroupId,UserNo,ToUserNo,CState,CCreateTime) VALUES "
                          + "(@Cid,@CDetail,@CRemarkName,@CFriendGroupId,@UserNo,@ToUserNo,@CState,@CCreateTime)";
            //CState:/0刚发送请求 1已同意 2已拒绝/
            string[] items = { "Cid", "CDetail", "CRemarkName", "CFriendGroupId", "UserNo", "ToUserNo", "CState", "CCreateTime" };
            // CState starts at 0, following the state note above. The request lives in the message
            // database rather than the user database.
            object[] values = { cid, cDetail, cRemarkName, cFriendGroupId, userNo, toUserNo, 0, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            return UserMsgServerModifyDataBase(msgSql, items, values, "ClientUserFriendAddRequest");
        }

        /// <summary>
        /// 设定联系人请求验证的状态
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="cstate"></param>
        /// <returns></returns>
        public static bool ClientUserFriendSetRequest(string cid, string cstate)
        {
            // Sets the state for one request id without checking its previous state.
            string msgSql = "UPDATE AddFriendRequest SET CState =@CState WHERE Cid =@Cid";
            string[] items = { "CState", "Cid" };
            object[] values = { cstate, cid };
            return UserMsgServerModifyDataBase(msgSql, items, values, "ClientUserFriendSetRequest");
        }

        /// <summary>
        /// 设定联系人请求验证的状态
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="cstate"></param>
        /// <param name="credetail"></param>
        /// <returns></returns>
        public static bool ClientUserFriendSetRequest(string cid, string cstate, string credetail)
        {
            string msgSql = "UPDATE AddFriendRequest SET CState =@CState,CToUserNoDetail =@CToUserNoDetail WHERE Cid =@Cid";
            string[] items = { "CState", "CToUserNoDetail", "Cid" };
            object[] values = { cstate, credetail, cid };
            return UserMsgServerModifyDataBase(msgSql, items, values, "ClientUserFriendSetRequest(3参)");
        }

        /// <summary>
        /// 设定联系人请求验证的完成状态
        /// </summary>
        /// <param name="cid"></param>
        /// <returns></returns>
        public static bool ClientUserFriendSetRequestFinish(string cid)
        {
            // Setting CFinish to 1 removes the request from both views of
            // ClientUserFriendGetRequest(userNo, IsSender).
            string msgSql = "UPDATE AddFriendRequest SET CFinish =1 WHERE Cid =@Cid";
            string[] items = { "Cid" };
            object[] values = { cid };
            return UserMsgServerModifyDataBase(msgSql, items, values, "ClientUserFriendSetRequestFinish");
        }

        /// <summary>
        /// 设定联系人请求验证的完成状态
        /// </summary>
        /// <param name="cid"></param>
        /// <returns></returns>
        public static bool ClientUserFriendSetRequestFinish(string cid, string cstate)
        {
            // Sets a final state and CFinish in one statement, so the request leaves both pending
            // views at once.
            string msgSql = "UPDATE AddFriendRequest SET CState = @CState,CFinish =1 WHERE Cid =@Cid";
            string[] items = { "CState", "Cid" };
            object[] values = { cstate, cid };
            return UserMsgServerModifyDataBase(msgSql, items, values, "ClientUserFriendSetRequestFinish(2参)");
        }

        /// <summary>
        /// 得到当前用户发送的请求或收到的请求
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static DataTable ClientUserFriendGetRequest(string cid, string userNo)
        {
            try
            {
                // Matches only a request that userNo sent with this id; a receiver asking by the
                // same id gets an empty table.
                string msgSql = "Select * From AddFriendRequest Where Cid =@Cid And UserNo =@UserNo";
                string[] items = { "Cid", "UserNo" };
                object[] values = { cid, userNo };
                DataTable dt = UserMsgServerGetDataTable(msgSql, items, values, "ClientUserFriendGetRequest(得到当前用户发送的请求)");
                return dt;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 得到当前用户发送的请求或收到的请求
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="IsSender"></param>
        /// <returns></returns>
        public static DataTable ClientUserFriendGetRequest(string userNo, bool IsSender)
        {
            try
            {
                string msgSql = null;
                // The sender's view lists answered requests (CState not 0), and the receiver's
                // view lists pending ones (CState 0). Both exclude rows with CFinish 1, so marking
                // a request finished removes it from either view.
                if (IsSender)
                {
                    msgSql = "Select * From AddFriendRequest Where UserNo =@UserNo And CState <>0 And CFinish =0";
                }
                else
                {
                    msgSql = "Select * From AddFriendRequest Where ToUserNo =@UserNo And CState =0 And CFinish =0";
                }
                string[] items = { "UserNo" };
                object[] values = { userNo };
                DataTable dt = UserMsgServerGetDataTable(msgSql, items, values, "ClientUserFriendGetRequest(得到当前用户收到或发送的请求)");
                return dt;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 联系人修改所在联系人分组
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="FriendId"></param>
        /// <param name="FriendGroupId"></param>
        /// <returns></returns>
        public static bool ClientModifyUserFriendGroup(string userNo, string FriendId, string FriendGroupId)
        {
            // Moves one contact to another group. ClientUserFriendAdd calls it when the pair
            // already exists.
            string msgSql = "UPDATE UserFriendList SET FriendGroupId =@FriendGroupId WHERE UserNo =@UserNo And FriendId =@FriendId";
            string[] items = { "FriendGroupId", "UserNo", "FriendId" };
            object[] values = { FriendGroupId, userNo, FriendId };
            return UserDataServerModifyDataBase(msgSql, items, values, "ClientModifyUserFriendGroup");
        }

        #endregion

        #region 客户端的工作组

        /// <summary>
        /// 得到用户所属工作组的名称
        /// </summary>
        /// <returns></returns>
        public static string[] ClientGetUserWorkGroup(string userNo)
        {
            try
            {
                // Each id becomes a path name through ClientGetUserWorkGroup_Name. The array has
                // one entry per id in the same order, and an entry is null where that lookup
                // failed.
                string[] workGroupIds = ClientGetUserWorkGroupId(userNo);
                if (workGroupIds == null)
                {
                    return null;
                }
                string[] re = new string[workGroupIds.Length];
                for (int i = 0; i < workGroupIds.Length; i++)
                {
                    re[i] = ClientGetUserWorkGroup_Name(workGroupIds[i]);
                }
                return re;

            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 得到用户所在工作组和唯一编号(以\n分隔)
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static string[] ClientGetUserWorkGroupInfo(string userNo)
        {
            try
            {
                // Joins WorkGroup, so department links whose WorkGroup row is gone drop out here
                // while ClientGetUserWorkGroupId still reports them.
                string msgSql = "SELECT WorkGroup.WorkGroupName, WorkGroup.WorkGroupId FROM WorkGroup INNER JOIN "
                              + "WorkGroupUserList ON WorkGroup.WorkGroupId = WorkGroupUserList.WorkGroupId WHERE WorkGroupUserList.UserNo =@UserNo";
                string[] items = { "UserNo" };
                object[] values = { userNo };
                DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ClientGetUserWorkGroupInfo");

                if (dt == null)
                {
                    return null;
                }
                if (dt.Rows.Count == 0)
                {
                    return null;
                }
                string[] re = new string[dt.Rows.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Entries are "id\nname". SetUserDefaltFriendGroup splits on '\n' and uses
                    // part 0 as the id and part 1 as the group name.
                    re[i] = dt.Rows[i]["WorkGroupId"].ToString() + "\n" + dt.Rows[i]["WorkGroupName"].ToString();
                }
                dt.Dispose();
                return re;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 得到用户所属工作组的工作组Id号
        /// </summary>
        /// <returns></returns>
        public static string[] ClientGetUserWorkGroupId(string userNo)
        {
            try
            {
                // Ids only, read straight from WorkGroupUserList without a join, so every
                // department link of the user is reported.
                string msgSql = "Select UserNo,WorkGroupId From WorkGroupUserList Where UserNo =@UserNo";
                string[] items = { "UserNo" };
                object[] values = { userNo };
                DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ClientGetUserWorkGroupId");

                if (dt == null)
                {
                    return null;
                }
                if (dt.Rows.Count == 0)
                {
                    dt.Dispose();
                    return null;
                }
                string[] re = new string[dt.Rows.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    re[i] = dt.Rows[i]["WorkGroupId"].ToString();
                }
                dt.Dispose();
                return re;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 得到用户的工作组的权限
        /// </summary>
        /// <param name="workGroupId"></param>
        /// <returns></returns>
        public static string ClientGetUserWorkGroupRestrict(string workGroupId)
        {
            string re = null;
            try
            {
                // Returns the WorkGroupRestrict string of one department as stored, or null when
                // there is no row.
                string msgSql = "Select WorkGroupRestrict From WorkGroup Where WorkGroupId =@WorkGroupId";
                string[] items = { "WorkGroupId" };
                object[] values = { workGroupId };
                DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ClientGetUserWorkGroupRestrict");

                if (dt == null)
                {
                    return null;
                }
                if (dt.Rows.Count == 0)
                {
                    dt.Dispose();
                    return null;
                }
                re = dt.Rows[0]["WorkGroupRestrict"].ToString();
                dt.Dispose();

            }
            catch
            {

            }
            return re;
        }

        /// <summary>
        /// 返回用户所属工作组名称
        /// </summary>
        /// <returns></returns>
        private static string ClientGetUserWorkGroup_Name(string WorkGroupId)
        {
            string retString = null;
            try
            {
                // Builds the department path by walking up the parents. For C whose parent is B,
                // whose parent is A with parent "1", the result is "A\B\C".
                string msgSql = "Select WorkGroupId,PWorkGroupId,WorkGroupName From WorkGroup Where WorkGroupId =@WorkGroupId";
                string[] items = { "WorkGroupId" };
                object[] values = { WorkGroupId };
                DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ClientGetUserWorkGroup_Item");
                if (dt == null)
                {
                    return retString;
                }
                if (dt.Rows.Count > 0)
                {
                    retString = dt.Rows[0]["WorkGroupName"].ToString();
                }
                // A parent id of "1" ends the walk; any other parent is resolved recursively and
                // placed before this name with a backslash.
                if (dt.Rows[0]["PWorkGroupId"].ToString() != "1")
                {
                    retString = ClientGetUserWorkGroup_Name(dt.Rows[0]["PWorkGroupId"].ToString()) + "\\" + retString;
                }
                dt.Dispose();
            }
            catch
            {
            }
            return retString;
        }

        /// <summary>
        /// 得到系统的工作组列表
        /// </summary>
        /// <returns></returns>
        public static DataTable ClientGetWorkGroupList()
        {
            DataTable dt = null;
            try
            {
                // All departments with parent and sort columns, unfiltered and unsorted, from the
                // user database.
                string msgSql = "Select WorkGroupId,PWorkGroupId,WorkGroupName,SortNum From WorkGroup";
                dt = UserDataServerGetDataTable(msgSql, "ClientGetWorkGroupList");
                if (dt == null)
                {
                    return null;
                }
            }
            catch
            {

            }
            return dt;
        }

        /// <summary>
        /// 得到指定工作组的人员列表
        /// </summary>
        /// <returns></returns>
        public static DataTable ClientGetWorkGroupUserList(string workgroupid)
        {
            DataTable dt = null;
            try
            {
                // Only active accounts (UserState 1). The left join leaves UserOnline null for
                // members who have no online row.
                string msgSql = "SELECT UserList.UserNo, UserList.UserTName, UserList.UserEmail, UserList.UserMobile, UserList.UserLevel, UserOnlineList.UserOnline "
                        + "FROM WorkGroupUserList INNER JOIN UserList ON WorkGroupUserList.UserNo = UserList.UserNo LEFT OUTER JOIN UserOnlineList ON "
                        + "UserList.UserNo = UserOnlineList.UserNo WHERE WorkGroupUserList.WorkGroupId = @WorkGroupId AND UserList.UserState=1";
                string[] items = { "WorkGroupId" };
                object[] values = { workgroupid };
                dt = UserDataServerGetDataTable(msgSql, items, values, "ClientGetWorkGroupUserList");
                if (dt == null)
                {
                    return null;
                }
            }
            catch
            {
            }
            return dt;
        }

        /// <summary>
        /// Time of the last fetch into _ClientGetWorkGroupUserListTable; compared with the current
        /// time to decide whether to refresh.
        /// </summary>
        private static DateTime _ClientGetWorkGroupUserList_LastTime;
        private static object _ClientGetWorkGroupUserList_Lock = new object();//加这个锁是为了不同时执行
        /// <summary>
        /// The cached result is handed to every caller as the same DataTable object, so a caller
        /// that disposes or edits it affects all the others.
        /// </summary>
        private static DataTable _ClientGetWorkGroupUserListTable = null;

        /// <summary>
        /// 得到工作组在线人员UserNo列表
        /// </summary>
        /// <returns></returns>
        public static DataTable ClientGetWorkGroupUserList()
        {
            try
            {
                // The lock is held across the database fetch, so concurrent callers wait for one
                // query instead of each running their own.
                lock (_ClientGetWorkGroupUserList_Lock)
                {
                    if (_ClientGetWorkGroupUserListTable == null)
                    {
                        // On first load the time is stamped before the fetch; the refresh branch
                        // stamps it after.
                        _ClientGetWorkGroupUserList_LastTime = DateTime.Now;
                        _ClientGetWorkGroupUserListTable = ClientGetWorkGroupUserList_Fun();
                    }
                    else
                    {
                        // Refreshes once more than one minute has passed. A table fetched at
                        // 10:00:00 is reused at 10:00:50 and fetched again at 10:01:01. If a fetch
                        // returns null, the cache becomes null and the next call fetches again
                        // straight away.
                        if (DateTime.Now.Subtract(_ClientGetWorkGroupUserList_LastTime).TotalMinutes > 1)
                        {
                            _ClientGetWorkGroupUserListTable = ClientGetWorkGroupUserList_Fun();
                            _ClientGetWorkGroupUserList_LastTime = DateTime.Now;
                        }
                    }
                }

            }
            catch
            {
            }
            //返回旧的数据
            return _ClientGetWorkGroupUserListTable;
        }


        /// <summary>
        /// Loads every department membership with its online state in one query for the cache
        /// above.
        /// </summary>
        private static DataTable ClientGetWorkGroupUserList_Fun()
        {
            DataTable dt = null;
            try
            {
                // RIGHT OUTER JOIN keeps every department link, with UserOnline null for users
                // without an online row. Each row is one user in one department, so a user in two
                // departments appears twice.
                string msgSql = "SELECT WorkGroupUserList.WorkGroupId, WorkGroupUserList.UserNo, UserOnlineList.UserOnline "
                              + "FROM UserOnlineList RIGHT OUTER JOIN WorkGroupUserList ON UserOnlineList.UserNo = WorkGroupUserList.UserNo";
                dt = UserDataServerGetDataTable(msgSql, "ClientGetWorkGroupUserList_Fun()");
            }
            catch
            {

            }
            return dt;
        }

        /// <summary>
        /// 得到指定工作组的在线人数和总人数
        /// </summary>
        /// <param name="workgroupid"></param>
        /// <returns></returns>
        public static int[] ClientGetWorkGroupOnlineUserCount(string workgroupid)
        {
            int[] re = new int[2];
            re[0] = 0;
            re[1] = 0;
            return re;
        }

        #endregion

        #region 客户端-搜索人员

        /// <summary>
        /// 搜索用户
        /// </summary>
        /// <returns>返回20行数据</returns>
        public static DataTable ClientSearchUserList(string userNo, string userName, bool userOnline, int startNum, int endNum)
        {
            DataTable dt = null;
            try
            {
                // userNo and userName pass through GetDataStr and go inside LIKE patterns; both
                // must match, and only active accounts qualify. An empty string matches any
                // non-null value.
                string msgSql = "SELECT UserList.UserNo, UserList.UserTName, UserList.UserZW, UserList.UserSex, UserList.UserLevel, UserOnlineList.UserOnline FROM UserList LEFT OUTER JOIN UserOnlineList ON UserList.UserNo = UserOnlineList.UserNo "
                                + "Where (UserList.UserNo Like '%" + GetDataStr(userNo) + "%' And UserList.UserTName Like '%" + GetDataStr(userName) + "%') And UserList.UserState=1 Order By UserList.UserTName";
                if (userOnline)
                {
                    // The online variant uses an inner join and excludes UserOnline 0, 3 and null.
                    msgSql = "SELECT UserList.UserNo, UserList.UserTName, UserList.UserSex, UserList.UserZW, UserList.UserLevel, UserOnlineList.UserOnline FROM UserList INNER JOIN "
                           + "UserOnlineList ON UserList.UserNo = UserOnlineList.UserNo "
                           + "WHERE (UserOnlineList.UserOnline <> 0 AND UserOnlineList.UserOnline <> 3 And UserOnlineList.UserOnline Is Not Null And UserList.UserNo Like '%" + GetDataStr(userNo) + "%' And UserList.UserTName Like '%" + GetDataStr(userName) + "%') And UserList.UserState=1 Order By UserList.UserTName";
                }
                // startNum and endNum go unchanged to the paging overload of DTList. An empty page
                // returns null rather than an empty table.
                dt = UserDataServerGetDataTable(msgSql, startNum, endNum, "ClientSearchUserList_1");
                if (dt == null)
                {
                    return null;
                }
                if (dt.Rows.Count == 0)
                {
                    dt.Dispose();
                    return null;
                }
            }
            catch
            {

            }
            return dt;
        }

        /// <summary>
        /// 搜索用户(包含上级部门写法)
        /// </summary>
        /// <returns>返回20行数据</returns>
        public static DataTable ClientSearchUserList(string workGroup, int userSex, string userTel, string userMobile, string userZW, string userMail, bool userOnline, int startNum, int endNum)
        {
            DataTable dt = null;
            try
            {
                // Each contact field is a substring match, so passing "" for a field matches any
                // non-null value in that column.
                string msgSql = "SELECT WorkGroup.WorkGroupId, UserList.UserNo, UserList.UserTName, UserList.UserSex, UserList.UserZw, UserList.UserLevel, UserOnlineList.UserOnline FROM WorkGroupUserList INNER JOIN "
                              + "WorkGroup ON WorkGroupUserList.WorkGroupId = WorkGroup.WorkGroupId INNER JOIN "
                              + "UserList ON WorkGroupUserList.UserNo = UserList.UserNo LEFT OUTER JOIN UserOnlineList ON UserList.UserNo = UserOnlineList.UserNo "
                              + "WHERE (UserList.UserTel Like '%" + GetDataStr(userTel) + "%' And UserList.UserMobile Like '%" + GetDataStr(userMobile) + "%' And UserList.UserZW Like '%" + GetDataStr(userZW)
                              + "%' And UserList.UserEmail Like '%" + GetDataStr(userMail) + "%') And UserList.UserState=1 ";
                // An empty workGroup skips the department condition; a non-empty one must equal
                // the department id exactly.
                if (workGroup != "")
                {
                    msgSql = msgSql + " And WorkGroupUserList.WorkGroupId = '" + GetDataStr(workGroup) + "'";
                }
                // userSex 0 means any sex; other values are compared as numbers.
                if (userSex != 0)
                {
                    msgSql = msgSql + " And UserList.UserSex =" + userSex.ToString();
                }
                if (userOnline)
                {
                    // Same online filter as the first overload, added to the WHERE clause.
                    msgSql += " And UserOnlineList.UserOnline <> 0 AND UserOnlineList.UserOnline <> 3 And UserOnlineList.UserOnline Is Not Null";
                }
                msgSql += " Order By UserList.UserTName";
                dt = UserDataServerGetDataTable(msgSql, startNum, endNum, "ClientSearchUserList_2");
                if (dt == null)
                {
                    return null;
                }
                if (dt.Rows.Count == 0)
                {
                    dt.Dispose();
                    return null;
                }
            }
            catch
            {

            }
            return dt;
        }

        /// <summary>
        /// 搜索用户(不包含上级部门写法)
        /// </summary>
        /// <returns></returns>
        public static DataTable ClientSearchUserList(string workGroup, string userNo, string userName)
        {
            DataTable dt = null;
            try
            {
                // This overload passes its values as parameters and matches account OR name. It
                // has no paging, and a user in several departments appears once per department.
                string msgSql = "SELECT WorkGroup.WorkGroupId, UserList.UserNo, UserList.UserTName, UserList.UserSex, UserList.UserZw, UserList.UserLevel, UserOnlineList.UserOnline FROM WorkGroupUserList INNER JOIN "
                              + "WorkGroup ON WorkGroupUserList.WorkGroupId = WorkGroup.WorkGroupId INNER JOIN "
                              + "UserList ON WorkGroupUserList.UserNo = UserList.UserNo LEFT OUTER JOIN UserOnlineList ON UserList.UserNo = UserOnlineList.UserNo "
                              + "WHERE (UserList.UserNo Like @UserNo Or UserList.UserTName Like @UserTName) And UserList.UserState=1 ";
                string[] items = null;
                object[] values = null;
                // With a department, its id is a third parameter; without one, only the two LIKE
                // patterns are sent.
                if (workGroup != "")
                {
                    msgSql += " And WorkGroupUserList.WorkGroupId = @WorkGroupId";
                    string[] items1 = { "UserNo", "UserTName", "WorkGroupId" };
                    object[] values1 = { "%" + userNo + "%", "%" + userName + "%", workGroup };
                    items = items1;
                    values = values1;
                }
                else
                {
                    string[] items1 = { "UserNo", "UserTName" };
                    object[] values1 = { "%" + userNo + "%", "%" + userName + "%" };
                    items = items1;
                    values = values1;
                }
                msgSql += " Order By UserList.UserTName";
                dt = UserDataServerGetDataTable(msgSql, items, values, "ClientSearchUserList_3");
                if (dt == null)
                {
                    return null;
                }
                if (dt.Rows.Count == 0)
                {
                    dt.Dispose();
                    return null;
                }
            }
            catch
            {

            }
            return dt;
        }

        /// <summary>
        /// 搜索用户(只搜索姓名账号)
        /// </summary>
        /// <param name="searchtxt"></param>
        /// <returns></returns>
        public static DataTable ClientSearchUserList(string searchtxt)
        {
            if (searchtxt == null)
            {
                return null;
            }
            // Search text longer than 50 characters keeps its first 49. Null returns null before
            // any query.
            if (searchtxt.Length > 50)
            {
                searchtxt = searchtxt.Substring(0, 49);
            }
            // One parameter serves both LIKE tests, so the text matches either name or account;
            // only active accounts appear, sorted by name.
            string msgSql = "SELECT UserList.UserNo, UserList.UserTName, UserList.UserLevel, UserOnlineList.UserOnline "
                          + "FROM UserList LEFT OUTER JOIN UserOnlineList ON UserList.UserNo = UserOnlineList.UserNo "
                          + "WHERE (UserList.UserTName Like @UserTName Or UserList.UserNo Like @UserTName) And UserList.UserState=1 Order By UserList.UserTName";

            string[] items = { "UserTName" };
            object[] values = { "%" + searchtxt + "%" };
            DataTable re = UserDataServerGetDataTable(msgSql, items, values, "ClientSearchUserList");

            return re;
        }

        #endregion

        #region 客户端-得到系统中所有人

        public static DataTable ClientGetAllUserList(string userNo, string pass)
        {
            // Credentials are checked first, and a wrong pair returns null instead of the list.
            if (!UserAccess(userNo, pass))
            {
                return null;
            }
            string msgSql = "SELECT UserNo, UserTName From UserList Where UserState=1 Order By UserTName";
            return UserDataServerGetDataTable(msgSql, "ClientGetAllUserList");
        }

        #endregion

        #region 客户端-得到在线用户人数

        /// <summary>
        /// 得到在线用户列表
        /// </summary>
        /// <returns></returns>
        public static DataTable ClientGetOnlineUserList(int startNum, int endNum)
        {
            // The RIGHT OUTER JOIN starts from UserOnlineList, but the UserState condition drops
            // online rows with no matching active UserList account. UserOnline 3 is excluded, as
            // in the count below.
            string msgSql = "SELECT UserList.UserNo, UserList.UserTName, UserList.UserLevel, UserOnlineList.UserOnline, UserList.UserEmail FROM UserList RIGHT OUTER JOIN "
                          + "UserOnlineList ON UserList.UserNo = UserOnlineList.UserNo WHERE UserList.UserState=1 And UserOnlineList.UserOnline <> 3 ORDER BY UserList.UserTName";
            DataTable retTable = UserDataServerGetDataTable(msgSql, startNum, endNum, "ClientGetOnlineUserList");
            return retTable;
        }

        /// <summary>
        /// 得到在线用户人数
        /// </summary>
        /// <returns></returns>
        public static int ClientGetOnlineUserListCount()
        {
            int re = 0;
            try
            {
                // Counts UserOnlineList rows except those with UserOnline 3. This is the same rule
                // as ClientGetOnlineUserList, but without its UserState test, so the count can
                // exceed that list's length.
                string msgSql = "Select Count(UserNo) As UserCount From UserOnlineList Where UserOnline <> 3 ";

                DataTable retTable = UserDataServerGetDataTable(msgSql, "ClientGetOnlineUserListCount");
                if (retTable == null)
                {
                    return 0;
                }
                if (retTable.Rows.Count == 0)
                {
                    retTable.Dispose();
                    return 0;
                }
                re = int.Parse(retTable.Rows[0]["UserCount"].ToString());
                retTable.Dispose();
            }
            catch
            {

            }
            return re;
        }

        /// <summary>
        /// 得到用户人数
        /// </summary>
        /// <returns></returns>
        public static int ClientGetUserListCount()
        {
            int re = 0;
            try
            {
                // Counts active accounts only; 0 also stands for a failed query or an unparsable
                // result.
                string msgSql = "Select Count(UserNo) As UserCount From UserList Where UserState=1";

                DataTable retTable = UserDataServerGetDataTable(msgSql, "ClientGetUserListCount");
                if (retTable == null)
                {
                    return 0;
                }
                if (retTable.Rows.Count == 0)
                {
                    retTable.Dispose();
                    return 0;
                }
                re = int.Parse(retTable.Rows[0]["UserCount"].ToString());
                retTable.Dispose();
            }
            catch
            {

            }
            return re;
        }

        #endregion

        #region 客户端-用户头像等

        /// <summary>
        /// 得到用户Icon
        /// </summary>
        /// <returns></returns>
        public static byte[] ClientGetUserIcon(string userNo)
        {
            try
            {
                // Reads from the icon database, not the user database.
                string msgSql = "Select UserIcon From UserIconList Where UserNo =@UserNo";
                string[] items = { "UserNo" };
                object[] values = { userNo };
                DataTable retTable = UserIconServerGetDataTable(msgSql, items, values, "ClientGetUserIcon");
                if (retTable == null)
                {
                    return null;
                }
                if (retTable.Rows.Count == 0)
                {
                    retTable.Dispose();
                    return null;
                }
                // The as-cast gives null for a DBNull or non-binary column, so callers get null
                // both when no icon was stored and on failure.
                byte[] msg = retTable.Rows[0]["UserIcon"] as byte[];
                retTable.Dispose();
                return msg;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 得到用户全身照
        /// </summary>
        /// <returns></returns>
        public static byte[] ClientGetUserPhoto(string userNo)
        {
            try
            {
                // Same lookup for the full photo column; the log label is shared with the icon
                // reader.
                string msgSql = "Select UserPhoto From UserIconList Where UserNo =@UserNo";
                string[] items = { "UserNo" };
                object[] values = { userNo };
                DataTable retTable = UserIconServerGetDataTable(msgSql, items, values, "ClientGetUserIcon");
                if (retTable == null)
                {
                    return null;
                }
                if (retTable.Rows.Count == 0)
                {
                    retTable.Dispose();
                    return null;
                }
                byte[] msg = retTable.Rows[0]["UserPhoto"] as byte[];
                retTable.Dispose();
                return msg;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 更新用户Icon头像
        /// </summary>
        /// <returns></returns>
        public static bool ClientSetUserIcon(string userNo, string userPass, byte[] bytes)
        {
            try
            {
                // Credentials first; a wrong pair changes nothing in either database.
                if (!UserAccess(userNo, userPass))
                {
                    return false;
                }

                bool returnBool = false;

                // The UserList token is refreshed before the image is stored. This result is
                // overwritten below, so the return reflects only the icon-database write.
                string msgSql = "Update UserList Set UserIcon =@UserIcon Where UserNo =@UserNo";
                string[] items = { "UserIcon", "UserNo" };
                object[] values = { Guid.NewGuid().ToString("N"), userNo };
                returnBool = UserDataServerModifyDataBase(msgSql, items, values, "ClientSetUserIcon");

                msgSql = "Select UserNo From UserIconList Where UserNo =@UserNo";
                string[] items1 = { "UserNo" };
                object[] values1 = { userNo };
                DataTable retTable = UserIconServerGetDataTable(msgSql, items1, values1, "ClientSetUserIcon");
                if (retTable == null)
                {
                    return false;
                }
                // Insert-or-update: a new UserIconList row is inserted when none exists for the
                // user; otherwise only the UserIcon column is updated, leaving any photo intact.
                if (retTable.Rows.Count == 0)
                {
                    string[] items2 = { "UserNo", "UserIcon" };
                    object[] values2 = { userNo, bytes };
                    returnBool = UserIconServerInsertData("UserIconList", items2, values2, "ClientSetUserIcon");
                }
                else
                {
                    string[] items2 = { "UserIcon", "UserNo" };
                    object[] values2 = { bytes, userNo };
                    returnBool = UserIconServerModifyDataBase("UPDATE UserIconList SET UserIcon =@UserIcon WHERE UserNo =@UserNo", items2, values2, "ClientSetUserIcon");
                }
                retTable.Dispose();
                return returnBool;
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// 更新用户全身照
        /// </summary>
        /// <returns></returns>
        public static bool ClientSetUserPhoto(string userNo, string userPass, byte[] bytes)
        {
            try
            {
                if (!UserAccess(userNo, userPass))
                {
                    return false;
                }

                bool returnBool = false;
                string msgSql = "Update UserList Set UserIcon =@UserIcon Where UserNo =@UserNo";
                string[] items = { "UserIcon", "UserNo" };
                object[] values = { Guid.NewGuid().ToString("N"), userNo };
                returnBool = UserDataServerModifyDataBase(msgSql, items, values, "ClientSetUserPhoto");
                // Unlike ClientSetUserIcon, a failed token update stops here with false before the
                // photo is written.
                if (!returnBool)
                {
                    return false;
                }

                msgSql = "Select UserNo From UserIconList Where UserNo =@UserNo";
                string[] items1 = { "UserNo" };
                object[] values1 = { userNo };
                DataTable retTable = UserIconServerGetDataTable(msgSql, items1, values1, "ClientSetUserIcon");
                if (retTable == null)
                {
                    return false;
                }
                // Same insert-or-update pattern for UserPhoto; an existing icon in the row is left
                // as it is.
                if (retTable.Rows.Count == 0)
                {
                    string[] items2 = { "UserNo", "UserPhoto" };
                    object[] values2 = { userNo, bytes };
                    returnBool = UserIconServerInsertData("UserIconList", items2, values2, "ClientSetUserPhoto");
                }
                else
                {
                    string[] items2 = { "UserPhoto", "UserNo" };
                    object[] values2 = { bytes, userNo };
                    returnBool = UserIconServerModifyDataBase("UPDATE UserIconList SET UserPhoto =@UserPhoto WHERE UserNo =@UserNo", items2, values2, "ClientSetUserPhoto");
                }
                retTable.Dispose();
                return returnBool;
            }
            catch
            {

            }
            return false;
        }

        #endregion

        #region 客户端-用户的配置信息

        /// <summary>
        /// 得到用户的配置信息
        /// </summary>
        /// <returns></returns>
        public static string ClientGetUserConfig(string userNo, string ConfigItem)
        {
            try
            {
                // Returns null when the user has no row for that item; an existing empty value
                // returns "".
                string msgSql = "Select ConfigItem,ConfigItemValue From UserConfigTable Where UserNo =@UserNo And ConfigItem =@ConfigItem";
                string[] items = { "UserNo", "ConfigItem" };
                object[] values = { userNo, ConfigItem };
                DataTable retTable = UserDataServerGetDataTable(msgSql, items, values, "ClientGetUserConfig");
                if (retTable == null)
                {
                    return null;
                }
                if (retTable.Rows.Count == 0)
                {
                    retTable.Dispose();
                    return null;
                }
                string returnData = retTable.Rows[0]["ConfigItemValue"].ToString();
                retTable.Dispose();
                return returnData;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 设置用户的配置信息(数组配置)
        /// </summary>
        /// <returns></returns>
        public static bool ClientSetUserConfig(string userNo, string userPass, string[] ConfigItem, string[] ConfigItemValue)
        {
            bool use = UserAccess(userNo, userPass);
            if (!use)
            {
                return false;
            }

            // Names and values pair by index, so arrays of different length are rejected before
            // any write.
            if (ConfigItem.Length != ConfigItemValue.Length)
            {
                return false;
            }
            for (int i = 0; i < ConfigItem.Length; i++)
            {
                string msgSql = "UPDATE UserConfigTable SET ConfigItemValue =@ConfigItemValue WHERE UserNo =@UserNo And ConfigItem =@ConfigItem";
                string[] items = { "ConfigItemValue", "UserNo", "ConfigItem" };
                object[] values = { ConfigItemValue[i], userNo, ConfigItem[i] };
                // Each item is tried as an update first, then inserted with a new GUID CId when
                // the update reports false. The loop stops at the first failed insert and earlier
                // items stay written: with three items and a failure on the second, the first
                // remains saved and false is returned.
                bool re = UserDataServerModifyDataBase(msgSql, items, values, "ClientSetUserConfig");
                if (!re)
                {
                    msgSql = "INSERT INTO UserConfigTable(CId,ConfigItem,ConfigItemValue,UserNo) VALUES (@CId,@ConfigItem,@ConfigItemValue,@UserNo)";
                    string[] items1 = { "CId", "ConfigItem", "ConfigItemValue", "UserNo" };
                    object[] values1 = { Guid.NewGuid().ToString("N"), ConfigItem[i], ConfigItemValue[i], userNo };
                    re = UserDataServerModifyDataBase(msgSql, items1, values1, "ClientSetUserConfig");
                    if (!re)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 得到穿越代理服务器列表
        /// </summary>
        /// <returns></returns>
        public static DataTable ClientGetMappingPortServerList()
        {
            // Mapping servers with MappingState 1, read from the main-server database.
            string msgSql = "Select MappingServerAddress From MappingPortServerList Where MappingState =1";
            DataTable returnTable = MainServerGetDataTable(msgSql, "ClientGetMappingPortServerList");
            return returnTable;
        }

        #endregion

        #region 客户端-离线聊天记录

        /// <summary>
        /// 得到离线聊天记录编码列表
        /// </summary>
        /// <returns></returns>
        public static string[] ClientGetMsgIdList(string userNo, string userPass)
        {
            string[] ls = null;
            try
            {
                // The id list is released only to the owner's credentials; a wrong pair returns
                // null.
                bool access = UserAccess(userNo, userPass);
                if (!access)
                {
                    return null;
                }

                // Ids only, ordered by sender and then creation time, so the client can fetch each
                // body with ClientGetMsgDetail in that order.
                string msgSql = "Select MsgId,UserNo From MsgTempTable Where UserNo =@UserNo Order By Sender,MsgCreateTime";// 按顺序Sender,消息时间
                string[] items = { "UserNo" };
                object[] values = { userNo };
                DataTable dt = UserMsgServerGetDataTable(msgSql, items, values, "ClientGetMsgIdList");
                if (dt == null)
                {
                    return null;
                }
                // A table with no columns is treated like no result.
                if (dt.Columns.Count == 0)
                {
                    dt.Dispose();
                    return null;
                }
                if (dt.Rows.Count == 0)
                {
                    dt.Dispose();
                    return null;
                }
                ls = new string[dt.Rows.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    ls[i] = dt.Rows[i]["MsgId"].ToString();
                }
                dt.Dispose();
            }
            catch (Exception e)
            {
                IxvaVio.Write_LogFile("服务器端聊天记录的编号异常:" + e.ToString());
            }
            return ls;
        }

        /// <summary>
        /// 得到离线聊天记录的详细内容
        /// </summary>
        /// <param name="CmdId"></param>
        /// <returns></returns>
        public static byte[] ClientGetMsgDetail(string userNo, string CmdId)
        {
            byte[] ls = null;
            try
            {
                string msgSql = "Select MsgId,UserNo,MsgDetail From MsgTempTable Where UserNo =@UserNo And MsgId =@MsgId";
                string[] items = { "UserNo", "MsgId" };
                object[] values = { userNo, CmdId };
                DataTable dt = UserMsgServerGetDataTable(msgSql, items, values, "ClientGetMsgDetail");
                if (dt == null)
                {
                    return null;
                }
                if (dt.Columns.Count == 0)
                {
                    dt.Dispose();
                    return null;
                }
                if (dt.Rows.Count == 0)
                {
                    dt.Dispose();
                    return null;
                }
                // The body is copied out before the row is deleted, so reading a message also
                // consumes it.
                ls = dt.Rows[0]["MsgDetail"] as byte[];
                dt.Dispose();

                #region 删除已经读取到的消息

                //执行删除指定编号的离线消息
                msgSql = "Delete From MsgTempTable Where MsgId =@MsgId";
                string[] items1 = { "MsgId" };
                object[] values1 = { CmdId };
                // If the delete fails it is logged and the body is still returned, so the same
                // message can be delivered again on a later call.
                bool retBool = UserMsgServerModifyDataBase(msgSql, items1, values1, "ClientGetMsgDetail");
                if (!retBool)
                {
                    IxvaVio.Write_LogFile("已读聊天记录删除失败:" + CmdId);
                }

                #endregion

            }
            catch (Exception e)
            {
                IxvaVio.Write_LogFile("得到聊天记录内容异常:" + e.ToString());
            }
            return ls;
        }

        #endregion

        #region 客户端-文档存储服务器

        /// <summary>
        /// 得到文档存储服务器列表
        /// </summary>
        /// <returns></returns>
        public static DataTable ClientGetDocumentServerList()
        {
            try
            {
                // DocumentServerList rows with DServerState 1 are the document servers.
                // ClientGetNotifyServerList reads the rows with state 0 from the same table.
                string msgSql = "Select * From DocumentServerList Where DServerState =1";
                DataTable returnTable = MainServerGetDataTable(msgSql, "GetDocumentServerList");
                return returnTable;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 得到文档存储服务器(IsUserOrMsgGroup:true为用户文档服务器，false为群文档服务器)
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static string ClientGetDocumentServerList(string userNo, bool IsUserOrMsgGroup)
        {
            try
            {
                string tuPreName = "";
                // Groups share the user config table under the key "SelnoRex_MsgGroup_" + id;
                // users use their plain number.
                if (!IsUserOrMsgGroup)
                {
                    tuPreName = "SelnoRex_MsgGroup_";
                }
                string msgSql = "Select ConfigItemValue From UserConfigTable Where UserNo =@UserNo And  ConfigItem ='DocumentServerAddress' ";
                string[] items = { "UserNo" };
                object[] values = { tuPreName + userNo };
                DataTable returnTable = UserDataServerGetDataTable(msgSql, items, values, "ClientGetDocumentServerList");
                if (returnTable == null)
                {
                    return null;
                }
                // A saved assignment takes priority, so each user or group keeps the server it was
                // first given.
                if (returnTable.Rows.Count > 0)
                {
                    string userServerAddress = returnTable.Rows[0]["ConfigItemValue"].ToString();
                    returnTable.Dispose();
                    return userServerAddress;
                }

                //如果找不到，则随机给用户分配存储器
                returnTable.Dispose();
                returnTable = ClientGetDocumentServerList();
                if (returnTable == null)
                {
                    return null;
                }
                if (returnTable.Rows.Count == 0)
                {
                    returnTable.Dispose();
                    return null;
                }
                // A new Random picks a row index in [0, Count); with three servers the index is 0,
                // 1 or 2.
                Random ran = new Random();
                int num = ran.Next(returnTable.Rows.Count);

                //随机存储用户资料日记
                string serverAddress = returnTable.Rows[num]["DServerAddress"].ToString();

                returnTable.Dispose();
                #region 把随机的用户文件准备地放进去

                msgSql = "INSERT INTO UserConfigTable(CId,ConfigItem,ConfigItemValue,UserNo) VALUES (@CId,@ConfigItem,@ConfigItemValue,@UserNo)";
                string[] items1 = { "CId", "ConfigItem", "ConfigItemValue", "UserNo" };
                object[] values1 = { Guid.NewGuid().ToString("N"), "DocumentServerAddress", serverAddress, tuPreName + userNo };
                // The pick is stored as DocumentServerAddress so later calls return it. If storing
                // fails, null is returned even though a server was chosen, and the next call picks
                // again.
                bool ms = UserDataServerModifyDataBase(msgSql, items1, values1, "ClientGetDocumentServerList");
                if (ms)
                {
                    return serverAddress;
                }

                #endregion
            }
            catch (Exception e)
            {
                IxvaVio.Write_LogFile("分配用户或群组文档地址异常:" + e.ToString());
            }
            return null;
        }

        #endregion

        #region 客户端-得到通知通告服务器

        /// <summary>
        /// 得到通知通告服务器列表
        /// </summary>
        /// <returns></returns>
        public static DataTable ClientGetNotifyServerList()
        {
            try
            {
                // Same table as ClientGetDocumentServerList, rows with DServerState 0; the log
                // label is shared.
                string msgSql = "Select * From DocumentServerList Where DServerState =0";
                DataTable returnTable = MainServerGetDataTable(msgSql, "GetDocumentServerList");
                return returnTable;
            }
            catch
            {

            }
            return null;
        }

        #endregion

        #region 客户端-用户文件传送

        /// <summary>
        /// 用户发送文件到对方端(通知消息的内容)
        /// </summary>
        /// <param name="sendid"></param>
        /// <param name="ShowText"></param>
        /// <param name="SendIsFile"></param>
        /// <param name="SendFileCount"></param>
        /// <param name="UserNo"></param>
        /// <param name="FromUserNo"></param>
        /// <returns></returns>
        public static bool ClientUserSendFileToUser(string sendid, string ShowText, int SendIsFile, int SendFileCount, string UserNo, string FromUserNo)
        {
            // One notice row per recipient in the message database. SendFileState is not among the
            // inserted columns, while ClientUserSendFileGetList reads rows whose state is 0.
            string msgSql = "INSERT INTO SendFileTempTable(SendFileId,UserNo,FromUserNo,SendedTime,ShowText,SendFileCount,SendIsFile) VALUES "
                          + "(@SendFileId,@UserNo,@FromUserNo,@SendedTime,@ShowText,@SendFileCount,@SendIsFile)";
            string[] items = { "SendFileId", "UserNo", "FromUserNo", "SendedTime", "ShowText", "SendFileCount", "SendIsFile" };
            object[] values = { sendid, UserNo, FromUserNo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ShowText, SendFileCount, SendIsFile };
            return UserMsgServerModifyDataBase(msgSql, items, values, "ClientUserSendFileToUser");
        }

        /// <summary>
        /// 发送文件到群(通知消息的内容)
        /// </summary>
        /// <param name="sendid"></param>
        /// <param name="ShowText"></param>
        /// <param name="UserNo"></param>
        /// <param name="FromUserNo"></param>
        /// <returns></returns>
        public static bool ClientUserSendFileToGroupUser(string sendid, string ShowText, string[] UserNo, string FromUserNo)
        {
            // A single INSERT ... SELECT ... UNION SELECT statement adds one row per recipient in
            // one round trip. Each SELECT carries its own GUID and timestamp literal; recipients,
            // sender and text are parameters, and SendFileCount, SendIsFile and SendType are fixed
            // at 1.
            StringBuilder sqlBuilder = new StringBuilder("INSERT INTO SendFileTempTable(SendFileId,UserNo,FromUserNo,SendedTime,ShowText,SendFileCount,SendIsFile,SendType) ");
            List<string> items = new List<string> { "FromUserNo", "ShowText" };
            // ShowText is stored as sendid + "\n" + the text, because SendFileId holds a fresh
            // GUID per row rather than sendid.
            List<object> values = new List<object> { FromUserNo, sendid + "\n" + ShowText };
            for (int i = 0; i < UserNo.Length; i++)
            {
                items.Add("UserNo" + i.ToString());
                values.Add(UserNo[i]);
                // For recipients ["a","b"] the body becomes SELECT ...,@UserNo0,... UNION SELECT
                // ...,@UserNo1,...; only the last SELECT has no trailing UNION. UserNo needs at
                // least one entry for the statement to have a row source.
                if (i == UserNo.Length - 1)
                {
                    sqlBuilder.Append("SELECT  '" + Guid.NewGuid().ToString("N") + "',@UserNo" + i.ToString() + ",@FromUserNo,'"
                                    + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',@ShowText,1,1,1 ");
                }
                else
                {
                    sqlBuilder.Append("SELECT  '" + Guid.NewGuid().ToString("N") + "',@UserNo" + i.ToString() + ",@FromUserNo,'"
                                    + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',@ShowText,1,1,1 UNION ");
                }
            }
            return UserMsgServerModifyDataBase(sqlBuilder.ToString(), items.ToArray(), values.ToArray(), "ClientUserSendFileToGroupUser");
        }

        /// <summary>
        /// 更新接收文件状态
        /// </summary>
        /// <param name="sendid"></param>
        /// <param name="UserNo"></param>
        /// <returns></returns>
        public static bool ClientUserSendFileRecv(string sendid, string UserNo)
        {
            // Receiving a file removes that recipient's notice row for the send id.
            string msgSql = "Delete From SendFileTempTable Where UserNo =@UserNo And SendFileId =@SendFileId";
            string[] items = { "UserNo", "SendFileId" };
            object[] values = { UserNo, sendid };
            return UserMsgServerModifyDataBase(msgSql, items, values, "ClientUserSendFileRecv");
        }

        /// <summary>
        /// 得到文件发送列表
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static DataTable ClientUserSendFileGetList(string userNo)
        {
            try
            {
                // Only rows with SendFileState 0, oldest first, then by sender; an empty result
                // returns null.
                string msgSql = "Select * From SendFileTempTable Where UserNo =@UserNo And SendFileState = 0 Order By SendedTime,FromUserNo";
                string[] items = { "UserNo" };
                object[] values = { userNo };
                DataTable returnTable = UserMsgServerGetDataTable(msgSql, items, values, "ClientUserSendFileGetList");
                if (returnTable == null)
                {
                    return null;
                }
                if (returnTable.Rows.Count == 0)
                {
                    returnTable.Dispose();
                    return null;
                }
                return returnTable;
            }
            catch
            {

            }
            return null;
        }

        #endregion

        #region 客户端-聊天组相关函数

        /// <summary>
        /// 创建聊天组
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <param name="msgGroupName"></param>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static bool ClientMsgGroupCreate(string msgGroupId, string msgGroupName, string msgGroupDetail, int msgGroupType, string userNo)
        {
            bool isCreate = false;
            try
            {
                // The group row goes into the user database with a local creation time; the
                // creator is then added with rank 3 through the single-user add.
                string msgSql = "INSERT INTO MsgGroupList(MsgGroupId,MsgGroupName,MsgGroupDetail,MsgGroupType,MsgGroupCreateTime) VALUES "
                              + "(@MsgGroupId,@MsgGroupName,@MsgGroupDetail,@MsgGroupType,@MsgGroupCreateTime)";
                string[] items = { "MsgGroupId", "MsgGroupName", "MsgGroupDetail", "MsgGroupType", "MsgGroupCreateTime" };
                object[] values = { msgGroupId, msgGroupName, msgGroupDetail, msgGroupType, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
                isCreate = UserDataServerModifyDataBase(msgSql, items, values, "ClientMsgGroupCreate");
                if (!isCreate)
                {
                    return false;
                }
                // If adding the creator fails, the group row already inserted stays and false is
                // returned.
                isCreate = ClientMsgGroupAddUserTo(msgGroupId, userNo, 3);
            }
            catch
            {
            }
            return isCreate;
        }

        /// <summary>
        /// 修改聊天组属性(只有管理员才操作得了)
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <param name="msgGroupName"></param>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static bool ClientMsgGroupModify(string msgGroupId, string msgGroupName, string msgGroupDetail, string msgGroupRemark, string userNo)
        {
            bool isModify = false;
            try
            {
                // Any nonzero rank may edit name, detail and remark. Non-members get rank 0 and
                // are refused.
                int isCanDo = ClientMsgGroupGetUserAdmin(msgGroupId, userNo);
                if (isCanDo == 0)
                {
                    return false;
                }
                string msgSql = "UPDATE MsgGroupList SET MsgGroupName =@MsgGroupName,MsgGroupDetail =@MsgGroupDetail,MsgGroupRemark =@MsgGroupRemark WHERE MsgGroupId =@MsgGroupId";
                string[] items = { "MsgGroupName", "MsgGroupDetail", "MsgGroupRemark", "MsgGroupId" };
                object[] values = { msgGroupName, msgGroupDetail, msgGroupRemark, msgGroupId };
                isModify = UserDataServerModifyDataBase(msgSql, items, values, "ClientMsgGroupModify");
            }
            catch
            {
            }
            return isModify;
        }

        /// <summary>
        /// 删除聊天组(只有管理员才操作得了)
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static bool ClientMsgGroupDel(string msgGroupId, string userNo)
        {
            bool isDelete = false;
            try
            {
                int isCanDo = ClientMsgGroupGetUserAdmin(msgGroupId, userNo);
                // Only the creator (rank 3) may delete the group.
                if (isCanDo != 3)
                {
                    return false;
                }
                // Only this delete decides the return value. The two message-database deletes that
                // follow run regardless, and their results are ignored.
                string msgSql = "Delete From MsgGroupList Where MsgGroupId =@MsgGroupId";
                string[] items = { "MsgGroupId" };
                object[] values = { msgGroupId };
                isDelete = UserDataServerModifyDataBase(msgSql, items, values, "ClientMsgGroupDel");
                msgSql = "Delete From MsgGroupMessageTable Where MsgGroupId =@MsgGroupId";
                UserMsgServerModifyDataBase(msgSql, items, values, "ClientMsgGroupDel");
                msgSql = "Delete From MsgGroupMessageUserList Where MsgGroupId =@MsgGroupId";
                UserMsgServerModifyDataBase(msgSql, items, values, "ClientMsgGroupDel(MsgGroupMessageUserList)");
            }
            catch
            {
            }
            return isDelete;
        }

        /// <summary>
        /// 添加用户到聊天组(用编码和聊天详细)
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <param name="userNo">（用户编码）(只有管理员才操作得了)</param>
        /// <param name="userNolist">（用户编码列表）(只有管理员才操作得了)</param>
        /// <returns></returns>
        public static bool ClientMsgGroupAddUserTo(string msgGroupId, string userNo, string[] userNolist, int isAdmin)
        {
            // A null or empty list is refused before the permission lookup.
            if (userNolist == null)
            {
                return false;
            }
            if (userNolist.Length == 0)
            {
                return false;
            }
            // The caller must hold some nonzero rank. isAdmin for the new members is passed
            // through as given.
            int isCanDo = ClientMsgGroupGetUserAdmin(msgGroupId, userNo);
            if (isCanDo == 0)
            {
                return false;
            }
            return ClientMsgGroupAddUserTo(msgGroupId, userNolist, isAdmin);
        }

        /// <summary>
        /// 添加用户到聊天组(size<=999个用户)(实际代码)
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <param name="userNo"></param>
        /// <returns></returns>
        private static bool ClientMsgGroupAddUserTo(string msgGroupId, string[] userNo, int isAdmin)
        {
            bool re = false;
            try
            {
                #region 得到该聊天组编码下已有的用户列表

                // userList starts as a copy of the input and loses each number that is already a
                // member, so only newcomers are inserted. If none remain, the call counts as a
                // success.
                List<string> userList = new List<string>(userNo);
                List<string> selItems = new List<string> { "MsgGroupId" };
                List<object> selValues = new List<object> { msgGroupId };
                // AddInParameters turns the input into @UserNo0, @UserNo1, … and appends them
                // after MsgGroupId in the lists.
                string inString = AddInParameters("UserNo", userNo, selItems, selValues);
                string sqltext = "Select UserNo From MsgGroupUserList Where MsgGroupId =@MsgGroupId And UserNo IN (" + inString + ")";
                DataTable dt = UserDataServerGetDataTable(sqltext, selItems.ToArray(), selValues.ToArray(), "ClientMsgGroupAddUserTo(多用户)");
                if (dt == null)
                {
                    return false;
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // List.Remove drops one occurrence for each matching row.
                    userList.Remove(dt.Rows[i]["UserNo"].ToString());
                }
                dt.Dispose();
                if (userList.Count == 0)
                {
                    return true;
                }

                #endregion

                #region 添加临时消息用户表

                //批量添加消息表，把其中用户id ='' 则消息清空
                StringBuilder strB = new StringBuilder("INSERT INTO MsgGroupUserList(MsgGroupId,UserNo,IsAdmin) ");
                StringBuilder strB1 = new StringBuilder("INSERT INTO MsgGroupMessageUserList(MsgGroupId,UserNo) ");
                List<string> insItems = new List<string> { "MsgGroupId" };
                List<object> insValues = new List<object> { msgGroupId };
                for (int i = 0; i < userList.Count; i++)
                {
                    //先执行删除
                    string sql = "Delete From MsgGroupMessageUserList Where MsgGroupId =@MsgGroupId And UserNo =@UserNo";
                    // Any leftover message-list row for a newcomer is deleted first, so old
                    // pending ids for that pair are gone before the new row is inserted.
                    string[] delItems = { "MsgGroupId", "UserNo" };
                    object[] delValues = { msgGroupId, userList[i] };
                    UserMsgServerModifyDataBase(sql, delItems, delValues, "ClientMsgGroupRemoveUser(adduser)");
                    // Both INSERT statements use the same names, MsgGroupId with UserNo0, UserNo1,
                    // …, so one items/values pair serves both.
                    string userParam = "@UserNo" + i.ToString();
                    insItems.Add("UserNo" + i.ToString());
                    insValues.Add(userList[i]);
                    if (i == userList.Count - 1)
                    {
                        // isAdmin is written into the SQL as a number literal. UNION merges
                        // identical SELECT rows, so a number listed twice among the newcomers is
                        // inserted once.
                        strB.Append("SELECT  @MsgGroupId," + userParam + "," + isAdmin.ToString() + " ");
                        strB1.Append("SELECT  @MsgGroupId," + userParam + " ");
                    }
                    else
                    {
                        strB.Append("SELECT  @MsgGroupId," + userParam + "," + isAdmin.ToString() + " UNION ");
                        strB1.Append("SELECT  @MsgGroupId," + userParam + " UNION ");
                    }
                }
                // Message-list rows are inserted first, and membership rows follow only when that
                // succeeds; a failure there leaves no new members.
                re = UserMsgServerModifyDataBase(strB1.ToString(), insItems.ToArray(), insValues.ToArray(), "ClientMsgGroupAddUserTo(多用户MsgGroupMessageUserList)");
                if (re)
                {
                    re = UserDataServerModifyDataBase(strB.ToString(), insItems.ToArray(), insValues.ToArray(), "ClientMsgGroupAddUserTo(多用户)");
                }

                #endregion
            }
            catch
            {

            }
            return re;
        }

        /// <summary>
        /// 添加用户到聊天组(实际代码)(单用户)
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <param name="userNo"></param>
        /// <param name="isAdmin">是否管理员0否,1审核加入管理管理员，2消息管理员，3创建者管理员</param>
        /// <returns></returns>
        private static bool ClientMsgGroupAddUserTo(string msgGroupId, string userNo, int isAdmin)
        {
            bool re = false;
            try
            {
                // An existing membership returns true without changing the stored rank.
                string sqltext = "Select IsAdmin From MsgGroupUserList Where MsgGroupId =@MsgGroupId And UserNo =@UserNo";
                string[] items = { "MsgGroupId", "UserNo" };
                object[] values = { msgGroupId, userNo };
                DataTable dt = UserDataServerGetDataTable(sqltext, items, values, "ClientMsgGroupAddUserTo");
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        dt.Dispose();
                        return true;
                    }
                }

                #region 添加临时消息用户表

                // The message list starts empty (''), and membership is inserted only if that
                // succeeds. The same MsgGroupId/UserNo parameters serve both statements, and
                // isAdmin is a literal.
                sqltext = "INSERT INTO MsgGroupMessageUserList(MsgGroupId,UserNo,MsgIdList) VALUES (@MsgGroupId,@UserNo,'')";
                re = UserMsgServerModifyDataBase(sqltext, items, values, "ClientMsgGroupAddUserTo");
                if (re)
                {
                    sqltext = "INSERT INTO MsgGroupUserList(MsgGroupId,UserNo,IsAdmin) VALUES (@MsgGroupId,@UserNo," + isAdmin.ToString() + ")";
                    re = UserDataServerModifyDataBase(sqltext, items, values, "ClientMsgGroupAddUserTo");
                }

                #endregion
            }
            catch
            {

            }
            return re;
        }

        /// <summary>
        /// 从组中移除指定用户的编码(只有管理员才操作得了)
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static bool ClientMsgGroupRemoveUser(string msgGroupId, string userNo, string[] userNolist)
        {
            try
            {
                if (userNolist == null)
                {
                    return false;
                }
                if (userNolist.Length == 0)
                {
                    return false;
                }
                //得到本人的级别
                int isAdmin = ClientMsgGroupGetUserAdmin(msgGroupId, userNo);
                // Ranks come from ClientMsgGroupGetUserAdmin, from 3 for the creator down to 0 for
                // a non-member; non-members cannot remove anyone.
                if (isAdmin == 0)
                {
                    return false;
                }

                //如果有要删除的管理员的等级高于本身则不能执行删除
                for (int i = 0; i < userNolist.Length; i++)
                {
                    string userNoStr = userNolist[i];
                    // Callers cannot remove themselves, and each target must rank strictly below
                    // the caller: rank 2 can remove ranks 0 or 1 but not 2 or 3. A target who is
                    // not a member ranks 0 and passes. One disallowed entry rejects the whole
                    // list.
                    if (userNoStr == userNo)
                    {
                        return false;
                    }
                    int tisAdmin = ClientMsgGroupGetUserAdmin(msgGroupId, userNoStr);
                    if (tisAdmin >= isAdmin)
                    {
                        return false;
                    }
                }
                List<string> items = new List<string> { "MsgGroupId" };
                List<object> values = new List<object> { msgGroupId };
                string inString = AddInParameters("UserNo", userNolist, items, values);

                // The membership delete decides the result. The message-list delete in the message
                // database then runs with the same IN list, and its result is ignored.
                string msgSql = "Delete From MsgGroupUserList Where MsgGroupId =@MsgGroupId And UserNo In (" + inString + ")";
                bool isok = UserDataServerModifyDataBase(msgSql, items.ToArray(), values.ToArray(), "ClientMsgGroupRemoveUser");
                msgSql = "Delete From MsgGroupMessageUserList Where MsgGroupId =@MsgGroupId And UserNo In (" + inString + ")";
                UserMsgServerModifyDataBase(msgSql, items.ToArray(), values.ToArray(), "ClientMsgGroupRemoveUser(MsgGroupMessageUserList)");

                return isok;
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// 设定某些成员为管理员或去除他们的管理员身份(只有管理员才操作得了)
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <param name="userNo"></param>
        /// <param name="isAdmin"></param>
        /// <returns></returns>
        public static bool ClientMsgGroupSetUserIsAdmin(string msgGroupId, string userNo, string[] userNolist, int isAdmin)
        {
            try
            {
                if (userNolist == null)
                {
                    return false;
                }
                if (userNolist.Length == 0)
                {
                    return false;
                }
                int currUserIsAdmin = ClientMsgGroupGetUserAdmin(msgGroupId, userNo);
                if (currUserIsAdmin != 3)
                {
                    return false;//如果本身不是创建者，无权力修改其他用户管理员字段
                }

                // The IN list uses @UserNo0, @UserNo1, … after MsgGroupId.
                List<string> items = new List<string> { "MsgGroupId" };
                List<object> values = new List<object> { msgGroupId };
                string inString = AddInParameters("UserNo", userNolist, items, values);

                //执行更新管理字段
                string sql = "UPDATE MsgGroupUserList SET IsAdmin =" + isAdmin.ToString() + " Where MsgGroupId =@MsgGroupId And UserNo In("
                           + inString + ")";
                // isAdmin goes into the UPDATE as a literal; all listed members get the same rank
                // in one statement.
                return UserDataServerModifyDataBase(sql, items.ToArray(), values.ToArray(), "ClientMsgGroupSetUserIsAdmin");
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// 返回用户在聊天组中的等级(3是组创建者,2是需要验证的组管理员，1只是聊天组中的管理员，0不是)
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <param name="userNo"></param>
        /// <returns></returns>
        private static int ClientMsgGroupGetUserAdmin(string msgGroupId, string userNo)
        {
            int re = 0;
            try
            {
                // Returns 0 for non-members, failed queries and unparsable values, so every
                // failure reads as no rights to the callers.
                string msgSql = "Select IsAdmin From MsgGroupUserList Where MsgGroupId =@MsgGroupId And UserNo =@UserNo";
                string[] items = { "MsgGroupId", "UserNo" };
                object[] values = { msgGroupId, userNo };
                DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ClientMsgGroupGetUserAdmin");
                if (dt == null)
                {
                    return 0;
                }
                if (dt.Rows.Count == 0)
                {
                    dt.Dispose();
                    return 0;
                }
                re = int.Parse(dt.Rows[0]["IsAdmin"].ToString());
                dt.Dispose();
            }
            catch
            {

            }
            return re;
        }

        /// <summary>
        /// 返回聊天组的创建者
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <returns></returns>
        private static string ClientMsgGroupGetGroupCreater(string msgGroupId)
        {
            string re = null;
            try
            {
                // The creator is the member whose IsAdmin is 3; the first such row is returned.
                string msgSql = "Select UserNo From MsgGroupUserList Where MsgGroupId =@MsgGroupId And IsAdmin =3";
                string[] items = { "MsgGroupId" };
                object[] values = { msgGroupId };
                DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ClientMsgGroupGetGroupCreater");
                if (dt == null)
                {
                    return null;
                }
                if (dt.Rows.Count == 0)
                {
                    dt.Dispose();
                    return null;
                }
                re = dt.Rows[0]["UserNo"].ToString();
                dt.Dispose();
            }
            catch
            {

            }
            return re;
        }

        /// <summary>
        /// 搜索聊天组列表
        /// </summary>
        /// <param name="GroupName"></param>
        /// <returns></returns>
        public static DataTable ClientMsgGroupSearchList(string GroupName)
        {
            DataTable dt = null;
            try
            {
                // Only groups with MsgGroupType 0 and a creator row are listed. The IsAdmin = 3
                // test in WHERE makes the outer join act like an inner one, and Creater is the
                // creator's number. One pattern matches either name or id.
                string msgSql = "SELECT MsgGroupList.MsgGroupId, MsgGroupList.MsgGroupName, MsgGroupList.MsgGroupRemark,MsgGroupList.MsgGroupType, MsgGroupList.MsgGroupLevel,"
                              + " MsgGroupList.MsgGroupCreateTime, MsgGroupUserList.UserNo AS Creater, MsgGroupUserList.IsAdmin FROM MsgGroupList LEFT OUTER JOIN MsgGroupUserList ON "
                              + "MsgGroupList.MsgGroupId = MsgGroupUserList.MsgGroupId Where (MsgGroupList.MsgGroupName Like @MsgGroupName Or MsgGroupList.MsgGroupId Like @MsgGroupName ) "
                              + "And MsgGroupList.MsgGroupType =0 And MsgGroupUserList.IsAdmin =3";
                string[] items = { "MsgGroupName" };
                object[] values = { "%" + GroupName + "%" };
                dt = UserDataServerGetDataTable(msgSql, items, values, "ClientMsgGroupSearchList");
            }
            catch
            {

            }
            return dt;
        }

        /// <summary>
        /// 得到所有已经建立的某类型的聊天组列表
        /// </summary>
        /// <returns></returns>
        public static DataTable ClientMsgGroupGetList(int Grouptype)
        {
            DataTable dt = null;
            try
            {
                // Same creator join for every group of the given type; groups lacking a creator
                // row do not appear.
                string msgSql = "SELECT MsgGroupList.*, MsgGroupUserList.UserNo AS Creater, MsgGroupUserList.IsAdmin FROM MsgGroupList LEFT OUTER JOIN MsgGroupUserList ON "
                              + "MsgGroupList.MsgGroupId = MsgGroupUserList.MsgGroupId Where MsgGroupList.MsgGroupType =@MsgGroupType And MsgGroupUserList.IsAdmin =3";
                string[] items = { "MsgGroupType" };
                object[] values = { Grouptype };
                dt = UserDataServerGetDataTable(msgSql, items, values, "ClientMsgGroupGetList");
            }
            catch
            {

            }
            return dt;
        }

        /// <summary>
        /// 得到用户已经加入的所有的聊天组列表(只显示得到创建者信息)
        /// </summary>
        /// <returns></returns>
        public static DataTable ClientMsgGroupGetList(string userNo)
        {
            DataTable dt = null;
            try
            {
                // The inner query finds the groups userNo belongs to and pairs each with its
                // creator as Creater. The outer join brings back userNo's own membership row to
                // add MsgGroupState and userNo's IsAdmin. Groups with no creator row do not
                // appear.
                string msgSql = "SELECT temptable.*,MsgGroupUserList.MsgGroupState,MsgGroupUserList.IsAdmin FROM (SELECT MsgGroupList.MsgGroupName, "
                              + "MsgGroupList.MsgGroupId, MsgGroupList.MsgGroupType, MsgGroupList.MsgGroupLevel, MsgGroupList.MsgGroupCreateTime, "
                              + "MsgGroupUserList.UserNo AS Creater FROM MsgGroupList INNER JOIN MsgGroupUserList ON MsgGroupList.MsgGroupId = MsgGroupUserList.MsgGroupId WHERE "
                              + "MsgGroupUserList.MsgGroupId IN (SELECT MsgGroupUserList.MsgGroupId FROM MsgGroupUserList WHERE MsgGroupUserList.UserNo = @UserNo) AND "
                              + "MsgGroupUserList.IsAdmin = 3) as temptable INNER JOIN MsgGroupUserList ON temptable.MsgGroupId = MsgGroupUserList.MsgGroupId where MsgGroupUserList.UserNo = @UserNo"
                              + " and temptable.MsgGroupId = MsgGroupUserList.MsgGroupId";
                string[] items = { "UserNo" };
                object[] values = { userNo };
                dt = UserDataServerGetDataTable(msgSql, items, values, "ClientMsgGroupGetList(0)");
            }
            catch
            {

            }
            return dt;
        }

        /// <summary>
        /// 是否是聊天组的用户
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static bool ClientMsgGroupIsGroupUser(string msgGroupId, string userNo)
        {
            //返回消息组中的有的用户
            string msgSql = "Select UserNo From MsgGroupUserList Where MsgGroupId =@MsgGroupId And UserNo =@UserNo";
            // True when a membership row exists; a failed query also gives false.
            string[] items = { "MsgGroupId", "UserNo" };
            object[] values = { msgGroupId, userNo };
            DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ClientMsgGroupIsGroupUser");
            if (dt == null)
            {
                return false;
            }
            if (dt.Rows.Count == 0)
            {
                dt.Dispose();
                return false;
            }
            dt.Dispose();
            return true;
        }

        /// <summary>
        /// 得到聊天组中的全体用户列表(包含管理员标志)不仅仅显示在线用户
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <returns></returns>
        public static DataTable ClientMsgGroupGetUserList(string msgGroupId)
        {
            DataTable dt = null;
            try
            {
                // Starts from MsgGroupUserList through a RIGHT OUTER JOIN, so every member
                // appears, including those with no UserList or online row; for those, name and
                // state are null.
                string msgSql = "SELECT MsgGroupUserList.UserNo, MsgGroupUserList.IsAdmin, UserList.UserTName, UserList.UserLevel, UserOnlineList.UserOnline "
                            + "FROM UserList LEFT OUTER JOIN UserOnlineList ON UserList.UserNo = UserOnlineList.UserNo RIGHT OUTER JOIN MsgGroupUserList ON "
                            + "UserList.UserNo = MsgGroupUserList.UserNo WHERE MsgGroupUserList.MsgGroupId = @MsgGroupId ";
                string[] items = { "MsgGroupId" };
                object[] values = { msgGroupId };
                dt = UserDataServerGetDataTable(msgSql, items, values, "ClientMsgGroupGetUserList");
            }
            catch
            {

            }
            return dt;
        }

        /// <summary>
        /// 得到聊天组中在线的用户列表（不包含管理员标志)
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <returns></returns>
        public static DataTable ClientMsgGroupGetOnlineUserList(string msgGroupId)
        {
            // Same result as the server-side query: online members with their sub-server and no
            // rank column.
            return ServerGetMsgGroupOnlineUserList(msgGroupId);
        }

        /// <summary>
        /// 用户来接收聊天组中的消息，当调用此函数时将清空某聊天组的信息
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static DataTable ClientMsgGroupGetMsgList(string msgGroupId, string userNo)
        {
            try
            {
                // Each member's MsgGroupMessageUserList row holds a list of pending message ids,
                // each followed by ';', which ClientMsgGroupAddMsgTo appends to.
                string msgSql = "Select MsgIdList From MsgGroupMessageUserList Where MsgGroupId =@MsgGroupId And UserNo =@UserNo";
                string[] items = { "MsgGroupId", "UserNo" };
                object[] values = { msgGroupId, userNo };
                DataTable lsdt = UserMsgServerGetDataTable(msgSql, items, values, "ClientMsgGroupGetMsgList");
                if (lsdt == null)
                {
                    return null;
                }
                if (lsdt.Rows.Count == 0)
                {
                    lsdt.Dispose();
                    return null;
                }
                string msgstr = lsdt.Rows[0]["MsgIdList"].ToString();
                lsdt.Dispose();
                // An empty list means nothing is pending.
                if (msgstr == "")
                {
                    return null;
                }

                #region 从消息里获取

                // The trailing ';' is dropped before splitting, so "m1;m2;" becomes ["m1","m2"],
                // which AddInParameters turns into @MsgId0,@MsgId1.
                string[] msgIdArr = msgstr.Substring(0, msgstr.Length - 1).Split(';');
                List<string> msgItems = new List<string> { "MsgGroupId" };
                List<object> msgValues = new List<object> { msgGroupId };
                msgstr = AddInParameters("MsgId", msgIdArr, msgItems, msgValues);
                // Bodies come back oldest first by MsgDataTime. The message rows themselves stay;
                // only this member's id list is cleared.
                msgSql = "Select MsgDetail,MsgType,MsgSender From MsgGroupMessageTable Where MsgGroupId =@MsgGroupId And MsgId In(" + msgstr + ") Order By MsgDataTime";
                DataTable dtmsg = UserMsgServerGetDataTable(msgSql, msgItems.ToArray(), msgValues.ToArray(), "ClientMsgGroupGetMsgList");

                #endregion

                #region 清空用户的消息列表

                //重置消息列表(读取失败时保留)
                if (dtmsg != null)
                {
                    // Clearing the list makes the read one-shot for this member; other members
                    // keep their own lists.
                    msgSql = "UPDATE MsgGroupMessageUserList SET MsgIdList ='' Where MsgGroupId =@MsgGroupId And UserNo =@UserNo";
                    UserMsgServerModifyDataBase(msgSql, items, values, "ClientMsgGroupGetMsgList");
                }
                return dtmsg;

                #endregion
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 增加聊天记录到某个消息组下
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <param name="userNo"></param>
        /// <param name="msgDetail"></param>
        /// <returns></returns>
        public static bool ClientMsgGroupAddMsgTo(string msgGroupId, string msgId, string userNo, byte[] msgDetail, int msgType)
        {
            bool re = false;
            try
            {
                //批量添加消息表
                string[] items = { "MsgId", "MsgGroupId", "MsgSender", "MsgDetail", "MsgDataTime", "MsgType" };
                // The body is stored once in MsgGroupMessageTable; members only receive its id.
                object[] values = { msgId, msgGroupId, userNo, msgDetail, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), msgType };
                re = UserMsgServerInsertData("MsgGroupMessageTable", items, values, "ClientMsgGroupAddMsgTo");
                if (!re)
                {
                    return false;
                }

                //批量修改用户消息表
                int keepLength = (msgId.Length + 1) * 100;
                string sqltext = null;
                // Each list is capped at its last (msgId.Length + 1) * 100 characters before the
                // new id is appended, which is room for 100 ids of this length with their ';'.
                // With 32-character ids the cap is 3300 characters; anything older is cut from the
                // left.
                switch (_DataBaseType)
                {
                    case DataBaseType.MYSQL:
                        // MySQL joins the strings with CONCAT, and the default branch uses the +
                        // operator. Both keep the right end of the list, where the newest ids are.
                        sqltext = "UPDATE MsgGroupMessageUserList SET MsgIdList =CONCAT(RIGHT(MsgIdList," + keepLength.ToString() + "),@MsgIdItem) Where MsgGroupId =@MsgGroupId And UserNo <> @UserNo";
                        break;
                    default:
                        sqltext = "UPDATE MsgGroupMessageUserList SET MsgIdList =RIGHT(MsgIdList," + keepLength.ToString() + ")+@MsgIdItem Where MsgGroupId =@MsgGroupId And UserNo <> @UserNo";
                        break;
                }
                string[] items1 = { "MsgIdItem", "MsgGroupId", "UserNo" };
                // The sender's own row is excluded through UserNo <> @UserNo, so members never get
                // their own message back as pending.
                object[] values1 = { msgId + ";", msgGroupId, userNo };

                // The result of this update is not checked; the method returns true once the
                // message row exists.
                UserMsgServerModifyDataBase(sqltext, items1, values1, "ClientMsgGroupAddMsgTo");

                return re;
            }
            catch (Exception e)
            {
                IxvaVio.Write_LogFile("记录群组消息异常:" + e.ToString());
            }
            return re;
        }

        /// <summary>
        /// 查询聊天组的信息
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <returns></returns>
        public static DataTable ClientMsgGroupInfo(string msgGroupId)
        {
            DataTable dt = null;
            try
            {
                // Group columns plus the creator's number; a group with no creator row returns an
                // empty table.
                string msgSql = "SELECT MsgGroupList.*, MsgGroupUserList.UserNo FROM MsgGroupList INNER JOIN MsgGroupUserList ON MsgGroupList.MsgGroupId = MsgGroupUserList.MsgGroupId "
                              + "WHERE MsgGroupUserList.IsAdmin = 3 AND MsgGroupList.MsgGroupId = @MsgGroupId";
                string[] items = { "MsgGroupId" };
                object[] values = { msgGroupId };
                dt = UserDataServerGetDataTable(msgSql, items, values, "ClientMsgGroupInfo");
            }
            catch
            {
            }
            return dt;
        }

        /// <summary>
        /// 修改聊天组名称(只有管理员才操作得了)
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <param name="msgGroupName"></param>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static bool ClientMsgGroupSetName(string msgGroupId, string msgGroupName, string userNo)
        {
            bool re = false;
            try
            {
                // Any nonzero rank may rename the group.
                int isAdmin = ClientMsgGroupGetUserAdmin(msgGroupId, userNo);
                if (isAdmin == 0)
                {
                    return false;
                }
                string msgSql = "UPDATE MsgGroupList SET MsgGroupName =@MsgGroupName WHERE MsgGroupId =@MsgGroupId";
                string[] items = { "MsgGroupName", "MsgGroupId" };
                object[] values = { msgGroupName, msgGroupId };
                re = UserDataServerModifyDataBase(msgSql, items, values, "ClientMsgGroupSetTitle");
            }
            catch
            {
            }
            return re;
        }

        /// <summary>
        /// 修改用户的消息提示的内容
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <param name="userNo"></param>
        /// <param name="ists"></param>
        /// <returns></returns>
        public static bool ClientMsgGroupSetMsgPrompt(string msgGroupId, string userNo, int ists)
        {
            // MsgGroupState is stored per member, so only userNo's setting changes.
            string msgSql = "UPDATE MsgGroupUserList SET MsgGroupState =@MsgGroupState Where MsgGroupId =@MsgGroupId And UserNo =@UserNo";
            string[] items = { "MsgGroupState", "MsgGroupId", "UserNo" };
            object[] values = { ists, msgGroupId, userNo };
            return UserDataServerModifyDataBase(msgSql, items, values, "ClientMsgGroupSetMsgPrompt");
        }

        /// <summary>
        /// 加入聊天组发送请求(核心代码)
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="msgGroupId"></param>
        /// <returns></returns>
        public static bool ClientMsgGroupAddRequest(string msgGroupId, string userNo, string Detail)
        {
            // New requests get a GUID CId. CState is not among the inserted columns, and the
            // reviewer query reads rows with CState 0.
            string msgSql = "INSERT INTO AddMsgGroupRequest(CId,MsgGroupId,CDetail,UserNo,CCreateTime) VALUES (@CId,@MsgGroupId,@CDetail,@UserNo,@CCreateTime)";
            string[] items = { "CId", "MsgGroupId", "CDetail", "UserNo", "CCreateTime" };
            object[] values = { Guid.NewGuid().ToString("N"), msgGroupId, Detail, userNo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            return UserMsgServerModifyDataBase(msgSql, items, values, "ClientMsgGroupAddRequest");
        }

        /// <summary>
        /// 验证聊天组管理员请求
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="msgGroupId"></param>
        /// <param name="userNo"></param>
        /// <param name="cState"></param>
        /// <returns></returns>
        public static bool ClientMsgGroupAddRequestSetState(string cid, string msgGroupId, string userNo, string detail, int cState)
        {
            int isAdmin = ClientMsgGroupGetUserAdmin(msgGroupId, userNo);
            if (isAdmin == 0)
            {
                return false;
            }
            // Any nonzero rank may decide. The CState = 0 condition leaves an already decided
            // request unchanged, and AdminUserNo records who decided it.
            string msgSql = "UPDATE AddMsgGroupRequest SET CState =@CState,AdminUserNo =@AdminUserNo,CDetail =@CDetail Where CId =@CId And MsgGroupId =@MsgGroupId And CState = 0";
            string[] items = { "CState", "AdminUserNo", "CDetail", "CId", "MsgGroupId" };
            object[] values = { cState, userNo, detail, cid, msgGroupId };
            return UserMsgServerModifyDataBase(msgSql, items, values, "ClientMsgGroupAddRequest");
        }

        /// <summary>
        /// 得到审核后消息组验证的结果
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static DataTable ClientMsgGroupAddRequestUserGet(string userNo)
        {
            // Decided requests (CState 1 or 2) are returned once: after reading, every returned
            // CId is deleted, so the next call does not see them again.
            string msgSql = "Select CId,MsgGroupId,CState,CDetail,AdminUserNo From AddMsgGroupRequest Where UserNo = @UserNo And CState In (1,2)";
            string[] items = { "UserNo" };
            object[] values = { userNo };

            DataTable dt = UserMsgServerGetDataTable(msgSql, items, values, "ClientMsgGroupAddRequestUserGet");
            if (dt == null)
            {
                return null;
            }
            if (dt.Rows.Count == 0)
            {
                dt.Dispose();
                return null;
            }
            List<string> cidList = new List<string>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                cidList.Add(dt.Rows[i]["CId"].ToString());
            }
            List<string> delItems = new List<string>();
            List<object> delValues = new List<object>();
            // AddInParameters builds @CId0, @CId1, …. The delete result is ignored, so if the
            // delete fails, the same results come back next time.
            msgSql = "Delete From AddMsgGroupRequest Where CId In (" + AddInParameters("CId", cidList, delItems, delValues) + ")";
            UserMsgServerModifyDataBase(msgSql, delItems.ToArray(), delValues.ToArray(), "ClientMsgGroupAddRequestUserGet");
            return dt;
        }

        /// <summary>
        /// 得到审核后消息组验证的结果
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static DataTable ClientMsgGroupAddRequestUserGet(string userNo, string cid)
        {
            // Same read-then-delete for one request id of the user; at most that id is removed.
            string msgSql = "Select CId,MsgGroupId,CState,CDetail,AdminUserNo From AddMsgGroupRequest Where UserNo = @UserNo And CState In (1,2) And cid =@cid";
            string[] items = { "UserNo", "cid" };
            object[] values = { userNo, cid };

            DataTable dt = UserMsgServerGetDataTable(msgSql, items, values, "ClientMsgGroupAddRequestUserGet");
            if (dt == null)
            {
                return null;
            }
            if (dt.Rows.Count == 0)
            {
                dt.Dispose();
                return null;
            }
            List<string> cidList = new List<string>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                cidList.Add(dt.Rows[i]["CId"].ToString());
            }
            List<string> delItems = new List<string>();
            List<object> delValues = new List<object>();
            msgSql = "Delete From AddMsgGroupRequest Where CId In (" + AddInParameters("CId", cidList, delItems, delValues) + ")";
            UserMsgServerModifyDataBase(msgSql, delItems.ToArray(), delValues.ToArray(), "ClientMsgGroupAddRequestUserGet");
            return dt;
        }

        /// <summary>
        /// 审核时，得到消息结果
        /// </summary>
        /// <param name="msgGroupId"></param>
        /// <param name="userNo">(guid号)</param>
        /// <returns></returns>
        public static DataTable ClientMsgGroupAddRequestGet(string msgGroupId, string userNo)
        {
            // Only members with a nonzero rank see pending requests; here userNo is the reviewer,
            // not the applicant.
            int isAdmin = ClientMsgGroupGetUserAdmin(msgGroupId, userNo);
            if (isAdmin == 0)
            {
                return null;
            }
            string msgSql = "Select CId,MsgGroupId,UserNo,CDetail,CCreateTime From AddMsgGroupRequest Where msgGroupId = @msgGroupId And CState = 0";
            string[] items = { "msgGroupId" };
            object[] values = { msgGroupId };
            return UserMsgServerGetDataTable(msgSql, items, values, "ClientMsgGroupAddRequestGet");
        }

        #endregion

        #region 客户端-即时录音功能

        /// <summary>
        /// 发送录音给某个人
        /// </summary>
        /// <returns></returns>
        public static bool ClientRecordSoundSendTo(string userNo, string sendToUserNo, byte[] record)
        {
            bool re = false;
            try
            {
                string[] items = { "RecordSender", "RecordToUserNo", "Record", "RecordDateTime" };
                object[] values = { userNo, sendToUserNo, record, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
                // Stored in the message database with a local timestamp, to be collected by
                // ClientRecordSoundGet.
                re = UserMsgServerInsertData("RecordSoundTempTable", items, values, "ClientRecordSoundSendTo");
            }
            catch
            {

            }
            return re;
        }

        /// <summary>
        /// 得到录音记录
        /// </summary>
        /// <returns></returns>
        public static DataTable ClientRecordSoundGet(string userNo)
        {
            DataTable dt = null;
            try
            {
                // All records addressed to userNo; they are deleted right after being read, so
                // each record is delivered once.
                string msgSql = "Select RecordSender,RecordToUserNo,Record,RecordDateTime From RecordSoundTempTable Where RecordToUserNo = @RecordToUserNo";
                string[] items = { "RecordToUserNo" };
                object[] values = { userNo };
                dt = UserMsgServerGetDataTable(msgSql, items, values, "ClientRecordSoundGet");
                if (dt == null)
                {
                    return null;
                }
                if (dt.Rows.Count == 0)
                {
                    dt.Dispose();
                    return null;
                }
                //删除表
                msgSql = "Delete From RecordSoundTempTable Where RecordToUserNo = @RecordToUserNo";
                // The delete uses the same filter and runs only when rows were found; its result
                // is ignored.
                UserMsgServerModifyDataBase(msgSql, items, values, "RecordSoundTempTable");
            }
            catch
            {

            }
            return dt;
        }

        #endregion

        #region 客户端-得到插件消息

        /// <summary>
        /// 得到某用户的系统插件消息
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static DataTable ClientPluginMsgGet(string userNo)
        {
            DataTable dt = null;
            try
            {
                // All plugin messages for the user are read in one query.
                string msgSql = "Select PlugId,PlugMsgDetail From PlugInMsgTable Where PlugMsgToUserNo = @PlugMsgToUserNo";
                string[] items = { "PlugMsgToUserNo" };
                object[] values = { userNo };
                dt = UserMsgServerGetDataTable(msgSql, items, values, "ClientPluginMsgGet");

                //删除表(读取失败时保留消息)
                if (dt != null)
                {
                    // The delete runs whenever the read returned a table, even an empty one, and
                    // removes every row for that recipient.
                    msgSql = "Delete From PlugInMsgTable Where PlugMsgToUserNo = @PlugMsgToUserNo";
                    UserMsgServerModifyDataBase(msgSql, items, values, "ClientPluginMsgGet");
                }
            }
            catch
            {

            }
            return dt;
        }

        #endregion

        #region 客户端-得到用户的角色

        public static DataTable ClientUserRoleGet(string roleId)
        {
            // Role items for one role id, in no particular order.
            string msgSql = "Select RoleItemName,RoleItemValue From RoleTableItem Where RoleId =@RoleId";
            string[] items = { "RoleId" };
            object[] values = { roleId };
            DataTable dt = UserDataServerGetDataTable(msgSql, items, values, "ClientUserRoleGet");
            return dt;
        }

        #endregion

        #region 客户端-公共通知

        /// <summary>
        /// 得到新加任务或通知列表(每次登录时调用,传部门返回4行，分别是自己的0和1和2和全服)
        /// </summary>
        /// <returns></returns>
        public static DataTable ClinetNotifyGetNewList(string userNo)
        {
            try
            {
                //显示类型为系统广播
                string msgSql = "Select NotifyId,NotifyTitle,NotifySender,NotifyDateTime,NotifyForce,NotifyTo,NotifyType From NotifyTable Where NotifyType = 2 And NotifyDateTime >=@NotifyDateTime And " +
                                "(NotifyReaderList not Like @NotifyReaderList Or NotifyReaderList IS NULL)";
                // Three passes build one table: broadcasts (NotifyType 2), department notices
                // (type 1) for each of the user's departments, and personal notices (type 0)
                // naming the user in NotifyTo. Each pass keeps the last five days and notices
                // whose NotifyReaderList lacks "{userNo}".
                string[] itemsW = { "NotifyDateTime", "NotifyReaderList" };
                // Reader lists hold entries like "{u1}{u2}". The pattern "%{u2}%" finds u2
                // exactly, because the braces keep "u2" from matching inside "u21".
                object[] valuesW = { DateTime.Now.AddDays(-5).ToString("yyyy-MM-dd"), "%{" + userNo + "}%" };
                DataTable retTable = UserMsgServerGetDataTable(msgSql, itemsW, valuesW, "ClientNotifyGetList");
                if (retTable == null)
                {
                    return null;
                }

                // Without departments the broadcasts are returned as they are; the personal pass
                // and the read marking are both skipped on that path.
                string[] workGroupId = ClientGetUserWorkGroupId(userNo);
                if (workGroupId == null)
                {
                    IxvaVio.Write_LogFile("用户:[" + userNo + "]未设置部门。");
                    return retTable;
                }
                foreach (string groupid in workGroupId)
                {
                    //显示类型为所在部门的通知(通知类型为条件)(在所有订阅中去掉重复通知)
                    msgSql = "Select NotifyId,NotifyTitle,NotifySender,NotifyDateTime,NotifyForce,NotifyTo,NotifyType From NotifyTable Where NotifyType = 1 And NotifyTo Like @NotifyTo And NotifyDateTime >=@NotifyDateTime And " +
                             "(NotifyReaderList not Like @NotifyReaderList Or NotifyReaderList IS NULL)";
                    string[] itemsW1 = { "NotifyTo", "NotifyDateTime", "NotifyReaderList" };
                    // NotifyTo for department notices lists ids in the same brace form, matched
                    // with "%{" + groupid + "}%".
                    object[] valuesW1 = { "%{" + groupid + "}%", DateTime.Now.AddDays(-5).ToString("yyyy-MM-dd"), "%{" + userNo + "}%" };
                    DataTable retTable1 = UserMsgServerGetDataTable(msgSql, itemsW1, valuesW1, "ClientNotifyGetList(部门)");
                    if (retTable1 == null)
                    {
                        continue;
                    }
                    for (int ia = 0; ia < retTable1.Rows.Count; ia++)
                    {
                        // A notice already reached through an earlier department is not imported
                        // twice; the check is a DataTable.Select on NotifyId.
                        DataRow[] drs = retTable.Select("NotifyId ='" + retTable1.Rows[ia]["NotifyId"].ToString() + "'");
                        if (drs.Length <= 0)
                        {
                            retTable.ImportRow(retTable1.Rows[ia]);
                        }
                    }
                    retTable1.Dispose();
                }
                retTable.AcceptChanges();
                //显示类型为所有人(0)且是没有读的通知
                msgSql = "Select NotifyId,NotifyTitle,NotifySender,NotifyDateTime,NotifyForce,NotifyTo,NotifyType From NotifyTable Where NotifyType = 0 And NotifyTo Like @NotifyReaderList And NotifyDateTime >=@NotifyDateTime And " +
                             "(NotifyReaderList not Like @NotifyReaderList Or NotifyReaderList IS NULL)";
                // Personal notices reuse the reader-list pattern for NotifyTo. The same
                // "%{userNo}%" must appear in NotifyTo and must not appear in NotifyReaderList.
                string[] itemsW2 = { "NotifyDateTime", "NotifyReaderList" };

                //加快通知时间有效性
                object[] valuesW2 = { DateTime.Now.AddDays(-5).ToString("yyyy-MM-dd"), "%{" + userNo + "}%" };
                DataTable retTable2 = UserMsgServerGetDataTable(msgSql, itemsW2, valuesW2, "ClientNotifyGetList(用户)");
                for (int ia = 0; ia < retTable2.Rows.Count; ia++)
                {
                    DataRow[] drs = retTable.Select("NotifyId ='" + retTable2.Rows[ia]["NotifyId"].ToString() + "'");
                    if (drs.Length <= 0)
                    {
                        retTable.ImportRow(retTable2.Rows[ia]);
                    }
                }
                retTable2.Dispose();
                retTable.AcceptChanges();

                //执行通知已读
                for (int ia = 0; ia < retTable.Rows.Count; ia++)
                {
                    // Every returned notice is marked read one by one through
                    // ClientNotifySetReaded, so the next call skips it; failures there are
                    // ignored.
                    ClientNotifySetReaded(retTable.Rows[ia]["NotifyId"].ToString(), userNo);
                }
                return retTable;
            }
            catch (Exception e)
            {
                IxvaVio.Write_LogFile("得到公告异常:" + e.ToString());
            }

            return null;
        }

        /// <summary>
        /// 得到通知公告列表
        /// </summary>
        /// <returns></returns>
        public static DataTable ClientNotifyGetList(string userNo)
        {
            return null;
        }

        /// <summary>
        /// 得到通知公告列表(::查询)
        /// </summary>
        /// <returns></returns>
        public static DataTable ClientNotifyGetList(string userNo, string title, int NotifyType, DateTime StartDate, DateTime EndDate)
        {
            string msgSql = null;
            string[] items = null;
            object[] values = null;
            // Dates are compared as yyyy-MM-dd strings, so EndDate counts only up to its start: a
            // notice stamped at noon on EndDate falls outside the range.
            switch (NotifyType)
            {
                case 0:
                    // Type 0 is personal: NotifyTo must contain "{userNo}". Type 2 ignores
                    // NotifyTo entirely.
                    msgSql = "Select NotifyId,NotifyTitle,NotifySender,NotifyDateTime,NotifyForce,NotifyTo,NotifyType From NotifyTable Where NotifyTitle Like @NotifyTitle And NotifyType = 0 And NotifyTo "
                           + "Like @NotifyTo And NotifyDateTime >=@StartDate And NotifyDateTime <=@EndDate Order By NotifyDateTime DESC";
                    items = new string[] { "NotifyTitle", "NotifyTo", "StartDate", "EndDate" };
                    values = new object[] { "%" + title + "%", "%{" + userNo + "}%", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd") };
                    break;
                case 1:
                    // Type 1 is answered by merging all of the user's departments in
                    // ClientNotifyGetWorkGroupList.
                    return ClientNotifyGetWorkGroupList(userNo, title, StartDate, EndDate);
                case 2:
                    msgSql = "Select NotifyId,NotifyTitle,NotifySender,NotifyDateTime,NotifyForce,NotifyTo,NotifyType From NotifyTable Where NotifyTitle Like @NotifyTitle And NotifyType = 2 And NotifyDateTime >="
                           + "@StartDate And NotifyDateTime <=@EndDate Order By NotifyDateTime DESC";
                    items = new string[] { "NotifyTitle", "StartDate", "EndDate" };
                    values = new object[] { "%" + title + "%", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd") };
                    break;
            }

            DataTable dt = UserMsgServerGetDataTable(msgSql, items, values, "ClientNotifyGetList(查询)");
            return dt;
        }

        /// <summary>
        /// 查询部门的查询
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="title"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        private static DataTable ClientNotifyGetWorkGroupList(string userNo, string title, DateTime StartDate, DateTime EndDate)
        {
            DataTable dt = null;
            try
            {
                // Results from each department are merged into one table, with duplicates by
                // NotifyId skipped.
                string[] workGroupId = ClientGetUserWorkGroupId(userNo);
                if (workGroupId == null)
                {
                    IxvaVio.Write_LogFile("用户:[" + userNo + "]未设置部门。");
                    return null;
                }
                foreach (string groupid in workGroupId)
                {
                    try
                    {
                        // A failure for one department is caught inside the loop, so the remaining
                        // departments still run.
                        string msgSql = "Select NotifyId,NotifyTitle,NotifySender,NotifyDateTime,NotifyForce,NotifyTo,NotifyType From NotifyTable Where NotifyTitle Like @NotifyTitle And NotifyType = 1 And NotifyTo "
                                      + "Like @NotifyTo And NotifyDateTime >=@StartDate And NotifyDateTime <=@EndDate Order By NotifyDateTime DESC";
                        string[] items = { "NotifyTitle", "NotifyTo", "StartDate", "EndDate" };
                        object[] values = { "%" + title + "%", "%{" + groupid + "}%", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd") };
                        DataTable lsdt = UserMsgServerGetDataTable(msgSql, items, values, "ClientNotifyGetWorkGroupList");
                        // dt takes its schema from the first department result's Clone and stays
                        // null until one arrives, so the method returns null when none did.
                        if (dt == null)
                        {
                            dt = lsdt.Clone();
                        }
                        for (int i = 0; i < lsdt.Rows.Count; i++)
                        {
                            DataRow[] drs = dt.Select("NotifyId ='" + lsdt.Rows[i]["NotifyId"].ToString() + "'");
                            if (drs.Length <= 0)
                            {
                                dt.ImportRow(lsdt.Rows[i]);
                            }
                        }
                        lsdt.Dispose();
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }
            return dt;
        }

        /// <summary>
        /// 得到我自己发送的通知列表
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public static DataTable ClientNotifyGetMySendList(string userNo)
        {
            string msgSql = "Select NotifyId,NotifyTitle,NotifySender,NotifyDateTime,NotifyForce,NotifyTo,NotifyType From NotifyTable Where NotifySender =@NotifySender Order By NotifyDateTime DESC";
            string[] items = { "NotifySender" };
            object[] values = { userNo };
            DataTable dt = UserMsgServerGetDataTable(msgSql, items, values, "ClientNotifyGetMySendList");
            return dt;
        }

        /// <summary>
        /// 得到任务或通知详细
        /// </summary>
        /// <returns></returns>
        public static DataTable ClientNotifyDetail(string notifyId)
        {
            try
            {
                string msgSql = "Select * From NotifyTable Where NotifyId =@NotifyId";
                string[] items = { "NotifyId" };
                object[] values = { notifyId };
                DataTable dt = UserMsgServerGetDataTable(msgSql, items, values, "ClientNotifyDetail");
                // NotifyReaderList is dropped from the detail; ClientNotifyGetReader returns it
                // separately.
                dt.Columns.Remove("NotifyReaderList");
                return dt;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 得到任务或通知阅读详细
        /// </summary>
        /// <returns></returns>
        public static DataTable ClientNotifyGetReader(string notifyId)
        {
            try
            {
                // Returns only the raw brace-delimited reader list for one notice.
                string msgSql = "Select NotifyReaderList From NotifyTable Where NotifyId = @NotifyId";
                string[] items = { "NotifyId" };
                object[] values = { notifyId };
                DataTable dt = UserMsgServerGetDataTable(msgSql, items, values, "ClientNotifyDetail");
                return dt;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 添加通知
        /// </summary>
        /// <returns></returns>
        public static bool ClientNotifyAdd(string NotifyId, string NotifyTitle, byte[] NotifyDetail, string NotifyFiles, string NotifyTo,
                                    int NotifyType, string NotifyAddrss, int NotifyForce, string NotifySender)
        {
            // NotifyDateTime is set here, not taken from the caller, and the reader list starts
            // unset.
            string[] items = { "NotifyId", "NotifyTitle", "NotifyDetail", "NotifyFiles", "NotifyTo", 
                             "NotifyType", "NotifyDateTime", "NotifyAddrss", "NotifySender", "NotifyForce" };
            object[] values = { NotifyId, NotifyTitle, NotifyDetail, NotifyFiles, NotifyTo, 
                            NotifyType, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), NotifyAddrss, NotifySender, NotifyForce };
            return UserMsgServerInsertData("NotifyTable", items, values, "ClientNotifyAdd");
        }

        /// <summary>
        /// 设置通知状态(已阅)
        /// </summary>
        /// <returns></returns>
        public static bool ClientNotifySetReaded(string notifyId, string userNo)
        {
            try
            {
                string msgSql = "Select NotifyReaderList From NotifyTable Where NotifyId =@NotifyId";
                string[] items = { "NotifyId" };
                object[] values = { notifyId };
                DataTable dt = UserMsgServerGetDataTable(msgSql, items, values, "ClientNotifySetReaded");
                if (dt == null)
                {
                    return false;
                }
                if (dt.Rows.Count == 0)
                {
                    dt.Dispose();
                    return false;
                }
                string res = dt.Rows[0]["NotifyReaderList"].ToString();
                dt.Dispose();
                // Marking as read can be repeated safely: if "{userNo}" is already in the list,
                // true is returned without an update.
                if (res.IndexOf("{" + userNo + "}") != -1)
                {
                    return true;
                }
                // The entry is appended in the database, with null treated as "": a list "{u1}"
                // becomes "{u1}{u2}". MySQL uses CONCAT and IFNULL; the default branch uses ISNULL
                // and +.
                switch (_DataBaseType)
                {
                    case DataBaseType.MYSQL:
                        msgSql = "UPDATE NotifyTable SET NotifyReaderList =CONCAT(IFNULL(NotifyReaderList,''),@NotifyReaderList) Where NotifyId = @NotifyId";
                        break;
                    default:
                        msgSql = "UPDATE NotifyTable SET NotifyReaderList =ISNULL(NotifyReaderList,'')+@NotifyReaderList Where NotifyId = @NotifyId";
                        break;
                }
                string[] items1 = { "NotifyReaderList", "NotifyId" };
                object[] values1 = { "{" + userNo + "}", notifyId };
                return UserMsgServerModifyDataBase(msgSql, items1, values1, "ClientNotifySetReaded");
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// 删除某个通知或任务
        /// </summary>
        /// <returns></returns>
        public static bool ClientNotifyDelete(string notifyId)
        {
            // Deletes the notice row, reader list included.
            string msgSql = "Delete From NotifyTable Where NotifyId =@NotifyId";
            string[] items = { "NotifyId" };
            object[] values = { notifyId };
            return UserMsgServerModifyDataBase(msgSql, items, values, "ClientNotifyDelete");
        }

        /// <summary>
        /// 得到快捷访问地址列表
        /// </summary>
        /// <returns></returns>
        public static DataTable ClientLinkLabelGetList()
        {
            // Links with an empty SubServerName apply to every server; others apply only to the
            // server whose name matches this process's SubServerName. Rows are sorted by LSort,
            // then title.
            string msgSql = "Select LId,LTitle,LLinkAddress,LLinkType,LIcon,LType,LNewWindow From LinkLabelTable Where SubServerName = '' OR SubServerName =@SubServerName Order By LSort,LTitle";
            string[] items = { "SubServerName" };
            object[] values = { SubServerName };
            DataTable dt = MainServerGetDataTable(msgSql, items, values, "ClientLinkLabelGetList");
            return dt;
        }

        #endregion

        /// <summary>
        /// 插入监视聊天记录到数据库下
        /// </summary>
        /// <param name="cmdid"></param>
        /// <returns></returns>
        public static bool ServerSaveWatchMsgToDatabase(string cmdid, string userNo, string sender, byte[] MsgByte, int msgType)
        {
            // Copies go to MsgTempRecordTable, separate from MsgTempTable, so the read-and-delete
            // of offline messages does not touch them.
            string[] items = { "MsgId", "UserNo", "MsgDetail", "Sender", "MsgCreateTime", "MsgType" };
            object[] values = { cmdid, userNo, MsgByte, sender, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), msgType };
            return UserMsgServerInsertData("MsgTempRecordTable", items, values, "ServerSaveWatchMsgToDatabase");
        }

        #region 所有服务器端子类都是用的静态方法(IM100和IM200都要用)
        //服务器端以下是用来接收客户端的方法

        #region 连接用户信息库

        public static DataTable UserDataServerGetDataTable(string sqltxt, string FunctionName)
        {
            // Each helper follows the same shape. It returns early when the connection string is
            // not loaded, builds a new SelnoRex_DataBase_Class from that string and _DataBaseType,
            // and makes one call. On an exception it logs the function name and SQL text and
            // returns null or false.
            if (SqlConnStr_UserData == null)
            {
                return null;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            DataTable dt = null;
            try
            {
                // A new database object is created for each call; nothing is shared or kept
                // between calls.
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_UserData, _DataBaseType);
                dt = db.DTList(sqltxt);
            }
            catch (Exception e)
            {
                IxvaVio.Write_LogFile("得到数据[" + FunctionName + "],SQLTEXT[" + sqltxt + "]:" + e.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Parameterised read: Items and Values go to DTList as parallel arrays of names without
        /// '@' and their values.
        /// </summary>
        public static DataTable UserDataServerGetDataTable(string sqltxt, string[] Items, object[] Values, string FunctionName)
        {
            if (SqlConnStr_UserData == null)
            {
                return null;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            DataTable dt = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_UserData, _DataBaseType);
                dt = db.DTList(sqltxt, Items, Values);
            }
            catch (Exception e)
            {
                string con = null;
                try
                {
                    for (int i = 0; i < Items.Length; i++)
                    {
                        // The log lists each parameter as "@Name=value ; ". Names containing
                        // "Pass" in any case are written as ***, so "UserPass" and "newUserPass"
                        // appear masked. A null value, or a Values array shorter than Items, stops
                        // the loop through the inner catch and keeps what was built so far.
                        con = con + "@" + Items[i] + "=" + (Items[i].IndexOf("Pass", StringComparison.OrdinalIgnoreCase) >= 0 ? "***" : Values[i].ToString()) + " ; ";
                    }
                }
                catch
                {
                }
                IxvaVio.Write_LogFile("得到数据[" + FunctionName + "],SQLTEXT[" + sqltxt + "][" + con + "]:" + e.ToString());
            }
            return dt;
        }

        /// <summary>
        /// startnum and endnum go to DTList unchanged; which rows they select is decided there.
        /// </summary>
        public static DataTable UserDataServerGetDataTable(string sqltxt, int startnum, int endnum, string FunctionName)
        {
            if (SqlConnStr_UserData == null)
            {
                return null;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            DataTable dt = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_UserData, _DataBaseType);
                dt = db.DTList(sqltxt, startnum, endnum);
            }
            catch (Exception e)
            {
                IxvaVio.Write_LogFile("得到数据[" + FunctionName + "],SQLTEXT[" + sqltxt + "]:" + e.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Runs unparameterised SQL, such as the fixed delete in ServerAllUserOutline, against the
        /// user database.
        /// </summary>
        public static bool UserDataServerModifyDataBase(string sqltxt, string FunctionName)
        {
            if (SqlConnStr_UserData == null)
            {
                return false;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_UserData, _DataBaseType);
                return db.ModifyDataBase(sqltxt);
            }
            catch (Exception e)
            {
                IxvaVio.Write_LogFile("修改数据库记录[" + FunctionName + "],SQLTEXT[" + sqltxt + "]:" + e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Parameterised write on the user database, logged with the same masking as the reads.
        /// </summary>
        public static bool UserDataServerModifyDataBase(string sqltxt, string[] Items, object[] Values, string FunctionName)
        {
            if (SqlConnStr_UserData == null)
            {
                return false;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_UserData, _DataBaseType);
                return db.ModifyDataBase(sqltxt, Items, Values);
            }
            catch (Exception e)
            {
                string con = null;
                try
                {
                    for (int i = 0; i < Items.Length; i++)
                    {
                        con = con + "@" + Items[i] + "=" + (Items[i].IndexOf("Pass", StringComparison.OrdinalIgnoreCase) >= 0 ? "***" : Values[i].ToString()) + " ; ";
                    }
                }
                catch
                {
                }
                IxvaVio.Write_LogFile("修改数据库记录(传参)[" + FunctionName + "],SQLTEXT[" + sqltxt + "][" + con + "]:" + e.ToString());
            }
            return false;
        }

        #endregion

        #region 工具类

        /// <summary>
        /// Wraps CysabexStudioClass.Data.SQLTool.GetDataStr. The search builders pass each user
        /// string through it before placing it inside a LIKE pattern in the SQL text.
        /// </summary>
        public static string GetDataStr(string text)
        {
            return CysabexStudioClass.Data.SQLTool.GetDataStr(text);
        }

        /// <summary>
        /// 为IN列表生成参数名(@前缀0,@前缀1...)，并把参数加入列表
        /// </summary>
        public static string AddInParameters(string prefix, IList<string> list, List<string> items, List<object> values)
        {
            // Appends one parameter per element to the caller's lists and returns the placeholder
            // text. Prefix "UserNo" with ["a","b"] returns "@UserNo0,@UserNo1" and adds UserNo0
            // and UserNo1 with "a" and "b". Numbering restarts at 0 on each call, so each IN list
            // in one statement needs its own prefix.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(",");
                }
                sb.Append("@" + prefix + i.ToString());
                items.Add(prefix + i.ToString());
                values.Add(list[i]);
            }
            return sb.ToString();
        }

        #endregion

        #region 服务器端连接用户大数据库

        /// <summary>
        /// Icon-database versions of the read and write helpers; only ClientGetUserIcon,
        /// ClientGetUserPhoto and the two setters use them.
        /// </summary>
        public static DataTable UserIconServerGetDataTable(string sqltxt, string FunctionName)
        {
            if (SqlConnStr_UserIcon == null)
            {
                return null;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            DataTable dt = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_UserIcon, _DataBaseType);
                dt = db.DTList(sqltxt);
            }
            catch (Exception e)
            {
                IxvaVio.Write_LogFile("得到数据[" + FunctionName + "],SQLTEXT[" + sqltxt + "]:" + e.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Parameterised read on the icon database.
        /// </summary>
        public static DataTable UserIconServerGetDataTable(string sqltxt, string[] Items, object[] Values, string FunctionName)
        {
            if (SqlConnStr_UserIcon == null)
            {
                return null;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            DataTable dt = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_UserIcon, _DataBaseType);
                dt = db.DTList(sqltxt, Items, Values);
            }
            catch (Exception e)
            {
                string con = null;
                try
                {
                    for (int i = 0; i < Items.Length; i++)
                    {
                        con = con + "@" + Items[i] + "=" + Values[i].ToString() + " ; ";
                    }
                }
                catch
                {
                }
                IxvaVio.Write_LogFile("得到数据[" + FunctionName + "],SQLTEXT[" + sqltxt + "][" + con + "]:" + e.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Unparameterised write on the icon database.
        /// </summary>
        public static bool UserIconServerModifyDataBase(string sqltxt, string FunctionName)
        {
            if (SqlConnStr_UserIcon == null)
            {
                return false;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_UserIcon, _DataBaseType);
                return db.ModifyDataBase(sqltxt);
            }
            catch (Exception e)
            {
                IxvaVio.Write_LogFile("修改数据库记录[" + FunctionName + "],SQLTEXT[" + sqltxt + "]:" + e.ToString());
            }
            return false;
        }

        public static bool UserIconServerModifyDataBase(string sqltxt, string[] Items, object[] Values, string FunctionName)
        {
            if (SqlConnStr_UserIcon == null)
            {
                return false;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_UserIcon, _DataBaseType);
                return db.ModifyDataBase(sqltxt, Items, Values);
            }
            catch (Exception e)
            {
                string con = null;
                try
                {
                    for (int i = 0; i < Items.Length; i++)
                    {
                        con = con + "@" + Items[i] + "=" + Values[i].ToString() + " ; ";
                    }
                }
                catch
                {
                }
                IxvaVio.Write_LogFile("修改数据库记录[" + FunctionName + "],SQLTEXT[" + sqltxt + "][" + con + "]:" + e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Passes table, key column, key value and the column lists to ModifyData on the icon
        /// database.
        /// </summary>
        public static bool UserIconServerUpdateDataBase(string TableName, string WhereName, string WhereValue, string[] Items, object[] values, string FunctionName)
        {
            if (SqlConnStr_UserIcon == null)
            {
                return false;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_UserIcon, _DataBaseType);
                return db.ModifyData(TableName, WhereName, WhereValue, Items, values);
            }
            catch (Exception e)
            {
                IxvaVio.Write_LogFile("更新数据库[" + FunctionName + "]:" + e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Inserts through InsertData into the icon database by table name and column lists;
        /// byte-array values go in as given.
        /// </summary>
        public static bool UserIconServerInsertData(string tableName, string[] items, object[] values, string FunctionName)
        {
            if (SqlConnStr_UserData == null)
            {
                return false;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_UserIcon, _DataBaseType);
                return db.InsertData(tableName, items, values);
            }
            catch (Exception e)
            {
                IxvaVio.Write_LogFile("插入数据库记录[" + FunctionName + "]:" + e.ToString());
            }
            return false;
        }

        #endregion

        #region 服务器端连接用户大信息数据库

        /// <summary>
        /// Inserts through InsertData into the message database. Offline messages, plugin messages,
        /// sound records, notices and group messages all arrive through here.
        /// </summary>
        public static bool UserMsgServerInsertData(string tableName, string[] items, object[] values, string FunctionName)
        {
            if (SqlConnStr_UserData == null)
            {
                return false;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_UserMsg, _DataBaseType);
                return db.InsertData(tableName, items, values);
            }
            catch (Exception e)
            {
                IxvaVio.Write_LogFile("插入数据库记录[" + FunctionName + "]:" + e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Message-database versions of the read and write helpers, with the same null-on-failure
        /// behaviour.
        /// </summary>
        public static DataTable UserMsgServerGetDataTable(string sqltxt, string FunctionName)
        {
            if (SqlConnStr_UserMsg == null)
            {
                return null;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            DataTable dt = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_UserMsg, _DataBaseType);
                dt = db.DTList(sqltxt);
            }
            catch (Exception e)
            {
                IxvaVio.Write_LogFile("得到数据[" + FunctionName + "],SQLTEXT[" + sqltxt + "]:" + e.ToString());
            }
            return dt;
        }

        public static DataTable UserMsgServerGetDataTable(string sqltxt, string[] Items, object[] Values, string FunctionName)
        {
            if (SqlConnStr_UserMsg == null)
            {
                return null;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            DataTable dt = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_UserMsg, _DataBaseType);
                dt = db.DTList(sqltxt, Items, Values);
            }
            catch (Exception e)
            {
                string con = null;
                try
                {
                    for (int i = 0; i < Items.Length; i++)
                    {
                        con = con + "@" + Items[i] + "=" + Values[i].ToString() + " ; ";
                    }
                }
                catch
                {
                }
                IxvaVio.Write_LogFile("得到数据[" + FunctionName + "],SQLTEXT[" + sqltxt + "][" + con + "]:" + e.ToString());
            }
            return dt;
        }

        public static bool UserMsgServerModifyDataBase(string sqltxt, string FunctionName)
        {
            if (SqlConnStr_UserMsg == null)
            {
                return false;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_UserMsg, _DataBaseType);
                return db.ModifyDataBase(sqltxt);
            }
            catch (Exception e)
            {
                IxvaVio.Write_LogFile("修改数据库记录[" + FunctionName + "],SQLTEXT[" + sqltxt + "]:" + e.ToString());
            }
            return false;
        }

        public static bool UserMsgServerModifyDataBase(string sqltxt, string[] Items, object[] Values, string FunctionName)
        {
            if (SqlConnStr_UserMsg == null)
            {
                return false;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_UserMsg, _DataBaseType);
                return db.ModifyDataBase(sqltxt, Items, Values);
            }
            catch (Exception e)
            {
                string con = null;
                try
                {
                    for (int i = 0; i < Items.Length; i++)
                    {
                        con = con + "@" + Items[i] + "=" + Values[i].ToString() + " ; ";
                    }
                }
                catch
                {
                }
                IxvaVio.Write_LogFile("修改数据库记录[" + FunctionName + "],SQLTEXT[" + sqltxt + "][" + con + "]:" + e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Hands a whole DataTable with a command string to DbUpDate on the message database.
        /// </summary>
        public static bool UserMsgServerUpdateDataBase(DataTable dt, string tableName, string sqlcmdStr, string FunctionName)
        {
            if (SqlConnStr_UserMsg == null)
            {
                return false;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_UserMsg, _DataBaseType);
                return db.DbUpDate(dt, tableName, sqlcmdStr);
            }
            catch (Exception e)
            {
                IxvaVio.Write_LogFile("更新数据库[" + FunctionName + "],SQLTEXT[" + sqlcmdStr + "]:" + e.ToString());
            }
            return false;
        }

        #endregion

        #region 服务器端连接主服大数据库

        /// <summary>
        /// Main-server database helpers, used for the sub-server, system message, mapping, document
        /// server and link lists.
        /// </summary>
        public static DataTable MainServerGetDataTable(string sqltxt, string FunctionName)
        {
            if (SqlConnStr_MainServer == null)
            {
                return null;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            DataTable dt = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_MainServer, _DataBaseType);
                dt = db.DTList(sqltxt);
            }
            catch (Exception e)
            {
                IxvaVio.Write_LogFile("得到数据[" + FunctionName + "],SQLTEXT[" + sqltxt + "]:" + e.ToString());
            }
            return dt;
        }

        public static DataTable MainServerGetDataTable(string sqltxt, string[] Items, object[] Values, string FunctionName)
        {
            if (SqlConnStr_MainServer == null)
            {
                return null;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            DataTable dt = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_MainServer, _DataBaseType);
                dt = db.DTList(sqltxt, Items, Values);
            }
            catch (Exception e)
            {
                string con = null;
                try
                {
                    for (int i = 0; i < Items.Length; i++)
                    {
                        con = con + "@" + Items[i] + "=" + Values[i].ToString() + " ; ";
                    }
                }
                catch
                {
                }
                IxvaVio.Write_LogFile("得到数据(参数)[" + FunctionName + "],SQLTEXT[" + sqltxt + "][" + con + "]:" + e.ToString());
            }
            return dt;
        }

        public static bool MainServerModifyDataBase(string sqltxt, string FunctionName)
        {
            if (SqlConnStr_MainServer == null)
            {
                return false;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_MainServer, _DataBaseType);
                return db.ModifyDataBase(sqltxt);
            }
            catch (Exception e)
            {
                IxvaVio.Write_LogFile("修改数据库记录[" + FunctionName + "],SQLTEXT[" + sqltxt + "]:" + e.ToString());
            }
            return false;
        }

        public static bool MainServerModifyDataBase(string sqltxt, string[] Items, object[] Values, string FunctionName)
        {
            if (SqlConnStr_MainServer == null)
            {
                return false;
            }
            SelnoRex_DataBase_Class.SelnoRex_DataBase_Class db = null;
            try
            {
                db = new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SqlConnStr_MainServer, _DataBaseType);
                return db.ModifyDataBase(sqltxt, Items, Values);
            }
            catch (Exception e)
            {
                string con = null;
                try
                {
                    for (int i = 0; i < Items.Length; i++)
                    {
                        con = con + "@" + Items[i] + "=" + Values[i].ToString() + " ; ";
                    }
                }
                catch
                {
                }
                IxvaVio.Write_LogFile("修改数据库记录[" + FunctionName + "],SQLTEXT[" + sqltxt + "][" + con + "]:" + e.ToString());
            }
            return false;
        }

        #endregion

        #region 获取系统最新版本和端口号

        /// <summary>
        /// Returns three strings: UpdateNo from the first row of the Version table in
        /// SelnoRexUpdate\SelnoRexUpdate.xml, then the UpdatePort and IsForceUpdate settings. A
        /// missing file or any read error returns null.
        /// </summary>
        public static string[] GetSoftwareVersion
        {
            get
            {
                try
                {
                    string xmlname = Application.StartupPath + @"\SelnoRexUpdate\SelnoRexUpdate.xml";
                    if (!File.Exists(xmlname))
                    {
                        return null;
                    }
                    DataSet ds = new DataSet();
                    ds.ReadXml(xmlname);
                    // The array order is fixed at version, port, force flag, so callers read the
                    // items by index.
                    string[] values = new string[3] { ds.Tables["Version"].Rows[0]["UpdateNo"].ToString(), IxvaVio.GetConfig("UpdatePort"), IxvaVio.GetConfig("IsForceUpdate") };
                    ds.Dispose();
                    return values;
                }
                catch
                {
                    return null;
                }
            }
        }

        #endregion

        #endregion
    }
}
