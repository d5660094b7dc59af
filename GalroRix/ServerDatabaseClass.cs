/*
 * Provides the server tool's static data access: each public method builds a SQL statement with
 * named parameters and sends it through GetDataTable for reads or ModifyDataBase for writes. Each
 * call creates a new database object from a connection-string item in Config.xml and re-reads the
 * database type, so config changes apply on the next call. Exceptions are caught and logged with
 * the method name and SQL text; reads then return null and writes return false. Multi-step deletes
 * run as separate statements, and only the first step's result decides the return value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SelnoRex_DataBase_Class;
using SelnoRex_Server_Static_Class;

namespace SelnoRex_Main_DataBase_Class
{
    /// <summary>
    /// 主服务器端数据类(连接字符串与数据库种类取自Config.xml)
    /// </summary>
    public class ServerDatabaseClass
    {
        #region 连接数据库

        /// <summary>
        /// Any value other than MYSQL, compared case-insensitively, selects SQL; a missing item
        /// becomes "" first. For example "mysql" gives MYSQL, while "Oracle" or an absent item
        /// gives SQL.
        /// </summary>
        private static DataBaseType DataBaseTypeValue
        {
            get
            {
                return (SelnoRex_Server_Static_ConfigClass.GetConfig("DataBaseType") ?? "").ToUpper() == "MYSQL" ? DataBaseType.MYSQL : DataBaseType.SQL;
            }
        }

        /// <summary>
        /// connItem is the name of a Config.xml item, not a connection string; the database object
        /// is built per call and not kept.
        /// </summary>
        private static SelnoRex_DataBase_Class.SelnoRex_DataBase_Class DataBase(string connItem)
        {
            return new SelnoRex_DataBase_Class.SelnoRex_DataBase_Class(SelnoRex_Server_Static_ConfigClass.GetConfig(connItem), DataBaseTypeValue);
        }

        /// <summary>
        /// items[i] names the parameter that takes values[i], so both arrays must line up. Returns
        /// null when the query throws, so every caller must check for null; functionName only
        /// labels the log entry.
        /// </summary>
        private static DataTable GetDataTable(string connItem, string sqltxt, string[] items, object[] values, string functionName)
        {
            try
            {
                return DataBase(connItem).DTList(sqltxt, items, values);
            }
            catch (Exception e)
            {
                SelnoRex_Server_LogFile_Class.Write_LogFile("得到数据[" + functionName + "],SQLTEXT[" + sqltxt + "]:" + e.ToString());
            }
            return null;
        }

        /// <summary>
        /// Returns the database object's own result, or false after logging when it throws.
        /// </summary>
        private static bool ModifyDataBase(string connItem, string sqltxt, string[] items, object[] values, string functionName)
        {
            try
            {
                return DataBase(connItem).ModifyDataBase(sqltxt, items, values);
            }
            catch (Exception e)
            {
                SelnoRex_Server_LogFile_Class.Write_LogFile("修改数据库记录[" + functionName + "],SQLTEXT[" + sqltxt + "]:" + e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Config.xml item names for the three connection strings: user data, user messages and the
        /// main server.
        /// </summary>
        private const string UserData = "UserDataBaseSQLConnStr";
        private const string UserMsg = "UserMsgDataBaseSQLConnStr";
        private const string MainServer = "MainServerSQLConnStr";

        /// <summary>
        /// 对一组用户执行带IN条件的语句(用户列表为空时不执行)
        /// </summary>
        private static bool ModifyUsers(string sqlHead, string[] users, string[] items, object[] values, string functionName)
        {
            // A null or empty user list returns false without touching the database.
            if (users == null || users.Length == 0)
            {
                return false;
            }
            // Lists are built from the fixed items and values so AddInParameters, given the
            // "UserNo" prefix and the users, can add the IN-list parameters to them; its returned
            // text goes inside the IN (...) clause.
            List<string> allItems = new List<string>(items);
            List<object> allValues = new List<object>(values);
            string inString = IxvaVio.SelnoRex_Sub_Service_DataBase_Class.AddInParameters("UserNo", users, allItems, allValues);
            // The WHERE clause is appended here, so sqlHead must not contain one; for example
            // "UPDATE UserList SET UserState ='1'" becomes "... Where UserNo In (...)". Every call
            // uses the user-data connection.
            return ModifyDataBase(UserData, sqlHead + " Where UserNo In (" + inString + ")", allItems.ToArray(), allValues.ToArray(), functionName);
        }

        #endregion

        #region 在线用户与服务器

        /// <summary>
        /// 在线用户列表
        /// </summary>
        public static DataTable ServerGetOnlineUserList()
        {
            // The LEFT OUTER JOIN keeps online entries that have no matching UserList row; their
            // UserTName comes back null.
            string msgSql = "SELECT UserOnlineList.UserNo, UserList.UserTName, UserOnlineList.UserOnline, UserOnlineList.UserLoginDateTime, UserOnlineList.UserClientVesion, "
                          + "UserOnlineList.UserComputerName, UserOnlineList.SubServerName, UserOnlineList.UserTcpAddress FROM UserOnlineList LEFT OUTER JOIN UserList ON UserOnlineList.UserNo = UserList.UserNo";
            return GetDataTable(UserData, msgSql, null, null, "ServerGetOnlineUserList");
        }

        /// <summary>
        /// 用户总数
        /// </summary>
        public static int ServerGetUserCount()
        {
            DataTable dt = GetDataTable(UserData, "Select Count(UserNo) As UserCount From UserList", null, null, "ServerGetUserCount");
            // A failed query yields 0, the same as an empty user table.
            if (dt == null)
            {
                return 0;
            }
            // COUNT returns exactly one row, so Rows[0] exists whenever the query succeeded.
            int count = Convert.ToInt32(dt.Rows[0]["UserCount"]);
            dt.Dispose();
            return count;
        }

        /// <summary>
        /// 辅助服务器列表(数据库不可用时返回null)
        /// </summary>
        public static DataTable GetSubServerList()
        {
            // Reads from the main-server connection, not the user database.
            return GetDataTable(MainServer, "Select SubServerName,SubServerNetAddress,SubServerState From SubServerList", null, null, "GetSubServerList");
        }

        /// <summary>
        /// 客户端栏目列表
        /// </summary>
        public static DataTable ServerLinkLabelGetList()
        {
            return GetDataTable(MainServer, "Select LId,LTitle,LLinkAddress,LLinkType,LIcon,LType,LNewWindow From LinkLabelTable Order By LSort,LTitle", null, null, "ServerLinkLabelGetList");
        }

        #endregion

        #region 角色

        /// <summary>
        /// 角色列表(RoleId,RoleName,IsDefault)
        /// </summary>
        public static DataTable ServerUserRoleGetTable()
        {
            // IsDefault marks built-in roles; ServerUserRoleDel only removes rows where it is 0.
            return GetDataTable(UserData, "Select RoleId,RoleName,IsDefault From RoleTable", null, null, "ServerUserRoleGetTable");
        }

        /// <summary>
        /// 角色下的用户
        /// </summary>
        public static DataTable ServerUserRoleGetUserList(string roleId)
        {
            return GetDataTable(UserData, "Select UserNo,UserTName,UserSex,UserZW,UserTel,UserLevel From UserList Where UserRole =@UserRole Order By UserNo",
                new string[] { "UserRole" }, new object[] { roleId }, "ServerUserRoleGetUserList");
        }

        /// <summary>
        /// 指定用户的角色
        /// </summary>
        public static bool ServerUserRoleUserAdd(string roleId, string[] users)
        {
            // Moves every listed user to roleId in one UPDATE; an empty list returns false.
            return ModifyUsers("UPDATE UserList SET UserRole =@UserRole", users, new string[] { "UserRole" }, new object[] { roleId }, "ServerUserRoleUserAdd");
        }

        /// <summary>
        /// 移除用户角色(恢复为普通用户角色Users)
        /// </summary>
        public static bool ServerUserRoleUserDelete(string[] users)
        {
            // "Users" is the ordinary role id; ServerUserRoleDel writes the same literal when it
            // reassigns users.
            return ServerUserRoleUserAdd("Users", users);
        }

        /// <summary>
        /// 删除自建角色，其用户恢复为普通用户角色
        /// </summary>
        public static bool ServerUserRoleDel(string roleId)
        {
            string[] items = { "RoleId" };
            object[] values = { roleId };
            // Only rows with IsDefault =0 match, so built-in roles are not removed by this
            // statement. The later steps run only when this delete reports success.
            if (!ModifyDataBase(UserData, "Delete From RoleTable Where RoleId =@RoleId And IsDefault =0", items, values, "ServerUserRoleDel"))
            {
                return false;
            }
            // Role items and then user reassignment follow; their results are ignored and the
            // method still returns true.
            ModifyDataBase(UserData, "Delete From RoleTableItem Where RoleId =@RoleId", items, values, "ServerUserRoleDel");
            ModifyDataBase(UserData, "UPDATE UserList SET UserRole ='Users' Where UserRole =@RoleId", items, values, "ServerUserRoleDel");
            return true;
        }

        public static bool ServerUserRoleAdd(string roleId, string roleName)
        {
            // New roles are always inserted with IsDefault 0, which is what lets ServerUserRoleDel
            // delete them later.
            return ModifyDataBase(UserData, "INSERT INTO RoleTable(RoleId,RoleName,IsDefault) VALUES (@RoleId,@RoleName,0)",
                new string[] { "RoleId", "RoleName" }, new object[] { roleId, roleName }, "ServerUserRoleAdd");
        }

        public static bool ServerUserRoleModify(string roleId, string roleName)
        {
            return ModifyDataBase(UserData, "UPDATE RoleTable SET RoleName =@RoleName Where RoleId =@RoleId",
                new string[] { "RoleName", "RoleId" }, new object[] { roleName, roleId }, "ServerUserRoleModify");
        }

        /// <summary>
        /// 角色的权限项(RoleItemName,RoleItemValue)
        /// </summary>
        public static DataTable ServerUserRoleItemGetTable(string roleId)
        {
            return GetDataTable(UserData, "Select RoleItemName,RoleItemValue From RoleTableItem Where RoleId =@RoleId",
                new string[] { "RoleId" }, new object[] { roleId }, "ServerUserRoleItemGetTable");
        }

        /// <summary>
        /// 以新的权限项替换角色原有的权限项
        /// </summary>
        public static bool ServerUserRoleItemAdd(string roleId, string[] names, string[] values)
        {
            // Old items are removed first and this result is ignored; if an insert then fails, the
            // role keeps only the items inserted so far.
            ModifyDataBase(UserData, "Delete From RoleTableItem Where RoleId =@RoleId", new string[] { "RoleId" }, new object[] { roleId }, "ServerUserRoleItemAdd");
            // re starts true and is ANDed with each insert, so one failure makes the result false
            // while the remaining inserts still run; empty names returns true.
            bool re = true;
            // values is indexed in step with names, so it needs at least as many entries.
            for (int i = 0; i < names.Length; i++)
            {
                re &= ModifyDataBase(UserData, "INSERT INTO RoleTableItem(RoleId,RoleItemName,RoleItemValue) VALUES (@RoleId,@RoleItemName,@RoleItemValue)",
                    new string[] { "RoleId", "RoleItemName", "RoleItemValue" }, new object[] { roleId, names[i], values[i] }, "ServerUserRoleItemAdd");
            }
            return re;
        }

        #endregion

        #region 用户查找

        /// <summary>
        /// 按姓名或账号查找用户(workGroup不为空时限定部门)
        /// </summary>
        public static DataTable ServerUserFind(string workGroup, string userName, string userNo)
        {
            string msgSql = "SELECT UserList.UserNo, UserList.UserTName, UserList.UserSex, UserList.UserZW, UserOnlineList.UserOnline FROM UserList LEFT OUTER JOIN UserOnlineList ON "
                          + "UserList.UserNo = UserOnlineList.UserNo Where (UserList.UserTName Like @UserTName Or UserList.UserNo Like @UserNo)";
            List<string> items = new List<string> { "UserTName", "UserNo" };
            // Both terms are wrapped in % for substring matching. Because the two are ORed, an
            // empty userName gives "%%", which matches every non-null name and so returns all
            // users.
            List<object> values = new List<object> { "%" + userName + "%", "%" + userNo + "%" };
            // Only the empty string skips the department filter; the subquery limits results to
            // members of that WorkGroupId.
            if (workGroup != "")
            {
                msgSql += " And UserList.UserNo In (Select UserNo From WorkGroupUserList Where WorkGroupId =@WorkGroupId)";
                items.Add("WorkGroupId");
                values.Add(workGroup);
            }
            // Ordering is appended after any filter so it stays at the end of the statement.
            return GetDataTable(UserData, msgSql + " Order By UserList.UserNo", items.ToArray(), values.ToArray(), "ServerUserFind");
        }

        /// <summary>
        /// 用户所在的部门名称
        /// </summary>
        public static string[] ServerUserGetWorkGroupList(string userNo)
        {
            DataTable dt = GetDataTable(UserData, "SELECT WorkGroup.WorkGroupName FROM WorkGroup INNER JOIN WorkGroupUserList ON WorkGroup.WorkGroupId = WorkGroupUserList.WorkGroupId WHERE WorkGroupUserList.UserNo =@UserNo",
                new string[] { "UserNo" }, new object[] { userNo }, "ServerUserGetWorkGroupList");
            // A failed query yields an empty array rather than null.
            if (dt == null)
            {
                return new string[0];
            }
            string[] re = new string[dt.Rows.Count];
            for (int i = 0; i < re.Length; i++)
            {
                re[i] = dt.Rows[i]["WorkGroupName"].ToString();
            }
            dt.Dispose();
            return re;
        }

        /// <summary>
        /// Returns the same result as ServerUserGetWorkGroupList.
        /// </summary>
        public static string[] ServerUserGetWorkGroup(string userNo)
        {
            return ServerUserGetWorkGroupList(userNo);
        }

        #endregion

        #region 账号审批

        /// <summary>
        /// 等待审核的注册用户(UserState为0)
        /// </summary>
        public static DataTable ServerUserAuditingGetList()
        {
            // A user in several departments appears once per department, and a user with none
            // appears once with a null WorkGroupName.
            string msgSql = "SELECT UserList.UserNo, UserList.UserTName, UserList.UserSex, UserList.UserAge, UserList.UserZW, WorkGroup.WorkGroupName FROM UserList LEFT OUTER JOIN "
                          + "WorkGroupUserList ON UserList.UserNo = WorkGroupUserList.UserNo LEFT OUTER JOIN WorkGroup ON WorkGroupUserList.WorkGroupId = WorkGroup.WorkGroupId Where UserList.UserState ='0' Order By UserList.UserNo";
            return GetDataTable(UserData, msgSql, null, null, "ServerUserAuditingGetList");
        }

        /// <summary>
        /// 审核通过(UserState设为1)
        /// </summary>
        public static bool ServerUserAuditingPass(string[] users)
        {
            // The state literal is in the SQL, so only the IN-list parameters added by ModifyUsers
            // are sent.
            return ModifyUsers("UPDATE UserList SET UserState ='1'", users, new string[0], new object[0], "ServerUserAuditingPass");
        }

        /// <summary>
        /// 拒绝注册(删除等待审核的用户及其部门关系)
        /// </summary>
        public static bool ServerUserAuditingRefuse(string[] users)
        {
            // User rows are deleted first; department links are removed only when that succeeds,
            // and the second result is ignored.
            if (!ModifyUsers("Delete From UserList", users, new string[0], new object[0], "ServerUserAuditingRefuse"))
            {
                return false;
            }
            ModifyUsers("Delete From WorkGroupUserList", users, new string[0], new object[0], "ServerUserAuditingRefuse");
            return true;
        }

        #endregion

        #region 通讯群组

        /// <summary>
        /// 群组列表(含创建者与人数)
        /// </summary>
        public static DataTable ServerMsgGroupGetList()
        {
            // Creator is the largest UserNo among members with IsAdmin 3, or null if there are
            // none. UserCount counts all members, so three members including one creator give 3.
            string msgSql = "SELECT MsgGroupList.MsgGroupId, MsgGroupList.MsgGroupName, MsgGroupList.MsgGroupRemark, MsgGroupList.MsgGroupLevel, MsgGroupList.MsgGroupType, "
                          + "(SELECT MAX(UserNo) FROM MsgGroupUserList WHERE MsgGroupUserList.MsgGroupId = MsgGroupList.MsgGroupId AND MsgGroupUserList.IsAdmin = 3) AS Creator, "
                          + "(SELECT COUNT(UserNo) FROM MsgGroupUserList WHERE MsgGroupUserList.MsgGroupId = MsgGroupList.MsgGroupId) AS UserCount FROM MsgGroupList Order By MsgGroupList.MsgGroupCreateTime";
            return GetDataTable(UserData, msgSql, null, null, "ServerMsgGroupGetList");
        }

        /// <summary>
        /// 群组信息
        /// </summary>
        public static DataTable ServerMsgGroupGetInfo(string msgGroupId)
        {
            return GetDataTable(UserData, "Select MsgGroupId,MsgGroupName,MsgGroupDetail,MsgGroupRemark,MsgGroupType,MsgGroupLevel From MsgGroupList Where MsgGroupId =@MsgGroupId",
                new string[] { "MsgGroupId" }, new object[] { msgGroupId }, "ServerMsgGroupGetInfo");
        }

        /// <summary>
        /// 新增群组(成员由ServerMsgGroupUserAdd加入，创建者IsAdmin为3)
        /// </summary>
        public static bool ServerMsgGroupAdd(string msgGroupId, string msgGroupName, string msgGroupDetail, string msgGroupRemark, int msgGroupType, int msgGroupLevel)
        {
            // The group row alone is inserted here; members are added one by one through
            // ServerMsgGroupUserAdd.
            string msgSql = "INSERT INTO MsgGroupList(MsgGroupId,MsgGroupName,MsgGroupDetail,MsgGroupRemark,MsgGroupType,MsgGroupLevel,MsgGroupCreateTime) VALUES "
                          + "(@MsgGroupId,@MsgGroupName,@MsgGroupDetail,@MsgGroupRemark,@MsgGroupType,@MsgGroupLevel,@MsgGroupCreateTime)";
            string[] items = { "MsgGroupId", "MsgGroupName", "MsgGroupDetail", "MsgGroupRemark", "MsgGroupType", "MsgGroupLevel", "MsgGroupCreateTime" };
            // Creation time is stored as a local-time string in yyyy-MM-dd HH:mm:ss form, which
            // sorts in time order for ServerMsgGroupGetList.
            object[] values = { msgGroupId, msgGroupName, msgGroupDetail, msgGroupRemark, msgGroupType, msgGroupLevel, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            return ModifyDataBase(UserData, msgSql, items, values, "ServerMsgGroupAdd");
        }

        public static bool ServerMsgGroupModify(string msgGroupId, string msgGroupName, string msgGroupDetail, string msgGroupRemark, int msgGroupType, int msgGroupLevel)
        {
            string msgSql = "UPDATE MsgGroupList SET MsgGroupName =@MsgGroupName,MsgGroupDetail =@MsgGroupDetail,MsgGroupRemark =@MsgGroupRemark,MsgGroupType =@MsgGroupType,MsgGroupLevel =@MsgGroupLevel Where MsgGroupId =@MsgGroupId";
            string[] items = { "MsgGroupName", "MsgGroupDetail", "MsgGroupRemark", "MsgGroupType", "MsgGroupLevel", "MsgGroupId" };
            object[] values = { msgGroupName, msgGroupDetail, msgGroupRemark, msgGroupType, msgGroupLevel, msgGroupId };
            return ModifyDataBase(UserData, msgSql, items, values, "ServerMsgGroupModify");
        }

        /// <summary>
        /// 加入群组成员(同时建立其群消息列表)
        /// </summary>
        public static bool ServerMsgGroupUserAdd(string msgGroupId, string userNo, int isAdmin)
        {
            // The same parameter set is passed to the lookup and both inserts.
            string[] items = { "MsgGroupId", "UserNo", "IsAdmin" };
            object[] values = { msgGroupId, userNo, isAdmin };
            // A member already in the group is not inserted again.
            DataTable dt = GetDataTable(UserData, "Select IsAdmin From MsgGroupUserList Where MsgGroupId =@MsgGroupId And UserNo =@UserNo", items, values, "ServerMsgGroupUserAdd");
            // An existing membership counts as success and is left unchanged, even if isAdmin
            // differs; a failed lookup (null) falls through to the insert.
            if (dt != null && dt.Rows.Count > 0)
            {
                dt.Dispose();
                return true;
            }
            // Membership goes into the user database; the message list below is written only if
            // this succeeds.
            if (!ModifyDataBase(UserData, "INSERT INTO MsgGroupUserList(MsgGroupId,UserNo,IsAdmin) VALUES (@MsgGroupId,@UserNo,@IsAdmin)", items, values, "ServerMsgGroupUserAdd"))
            {
                return false;
            }
            // The per-user group message list lives in the user-message database and starts with
            // an empty MsgIdList; if this insert fails, the membership row from the previous step
            // remains.
            return ModifyDataBase(UserMsg, "INSERT INTO MsgGroupMessageUserList(MsgGroupId,UserNo,MsgIdList) VALUES (@MsgGroupId,@UserNo,'')", items, values, "ServerMsgGroupUserAdd");
        }

        /// <summary>
        /// 删除群组及其成员和消息
        /// </summary>
        public static bool ServerMsgGroupDel(string msgGroupId)
        {
            string[] items = { "MsgGroupId" };
            object[] values = { msgGroupId };
            // Later deletes run only when the group row itself was deleted.
            if (!ModifyDataBase(UserData, "Delete From MsgGroupList Where MsgGroupId =@MsgGroupId", items, values, "ServerMsgGroupDel"))
            {
                return false;
            }
            // Members are removed from the user database, then messages and per-user message lists
            // from the message database; none of these results affect the return value.
            ModifyDataBase(UserData, "Delete From MsgGroupUserList Where MsgGroupId =@MsgGroupId", items, values, "ServerMsgGroupDel");
            ModifyDataBase(UserMsg, "Delete From MsgGroupMessageTable Where MsgGroupId =@MsgGroupId", items, values, "ServerMsgGroupDel");
            ModifyDataBase(UserMsg, "Delete From MsgGroupMessageUserList Where MsgGroupId =@MsgGroupId", items, values, "ServerMsgGroupDel");
            return true;
        }

        #endregion

        #region 导入

        /// <summary>
        /// 新增部门
        /// </summary>
        public static bool ServerWorkGroupAdd(string workGroupId, string pWorkGroupId, string workGroupName, string workGroupRemark, int sortNum)
        {
            // PWorkGroupId links the department to its parent; SortNum is stored as given.
            return ModifyDataBase(UserData, "INSERT INTO WorkGroup(WorkGroupId,PWorkGroupId,WorkGroupName,WorkGroupRemark,SortNum) VALUES (@WorkGroupId,@PWorkGroupId,@WorkGroupName,@WorkGroupRemark,@SortNum)",
                new string[] { "WorkGroupId", "PWorkGroupId", "WorkGroupName", "WorkGroupRemark", "SortNum" },
                new object[] { workGroupId, pWorkGroupId, workGroupName, workGroupRemark, sortNum }, "ServerWorkGroupAdd");
        }

        /// <summary>
        /// 导入用户(已审核)及其所在部门
        /// </summary>
        public static bool ServerUserImport(string userNo, string userPass, string userTName, int userSex, int userAge, string userZW, string userLevel, string userRemark,
            string userTel, string userMobile, string userEmail, string userAddress, string userWebSite, string userDetail, string[] workGroupIds)
        {
            // UserState is written as '1', so imported users never appear in the audit list, which
            // reads UserState '0'.
            string msgSql = "INSERT INTO UserList(UserId,UserNo,UserPass,UserTName,UserSex,UserAge,UserZW,UserLevel,UserRemark,UserTel,UserMobile,UserEmail,UserAddress,UserWebSite,UserDetail,UserState) VALUES "
                          + "(@UserId,@UserNo,@UserPass,@UserTName,@UserSex,@UserAge,@UserZW,@UserLevel,@UserRemark,@UserTel,@UserMobile,@UserEmail,@UserAddress,@UserWebSite,@UserDetail,'1')";
            string[] items = { "UserId", "UserNo", "UserPass", "UserTName", "UserSex", "UserAge", "UserZW", "UserLevel", "UserRemark", "UserTel", "UserMobile", "UserEmail", "UserAddress", "UserWebSite", "UserDetail" };
            // UserId is filled with the same value as UserNo.
            object[] values = { userNo, userNo, userPass, userTName, userSex, userAge, userZW, userLevel, userRemark, userTel, userMobile, userEmail, userAddress, userWebSite, userDetail };
            if (!ModifyDataBase(UserData, msgSql, items, values, "ServerUserImport"))
            {
                return false;
            }
            // workGroupIds must not be null. Each link gets a new GUID in N format (32 hex digits,
            // no hyphens) as WId, and link insert results are ignored.
            foreach (string workGroupId in workGroupIds)
            {
                ModifyDataBase(UserData, "INSERT INTO WorkGroupUserList(WId,UserNo,WorkGroupId) VALUES (@WId,@UserNo,@WorkGroupId)",
                    new string[] { "WId", "UserNo", "WorkGroupId" }, new object[] { Guid.NewGuid().ToString("N"), userNo, workGroupId }, "ServerUserImport");
            }
            return true;
        }

        #endregion
    }
}
