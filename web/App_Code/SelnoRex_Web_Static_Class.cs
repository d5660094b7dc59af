/*
 * Holds the database type, connection strings and sub-server name in public static fields, and
 * Initialize_DataBase copies each one onto the matching static field of
 * SelnoRex_Sub_Service_DataBase_Class.
 */
using IxvaVio;

/// <summary>
/// 布谷鸟手机平台Web端静态类
/// </summary>
public class SelnoRex_Web_Static_Class
{
    #region 初始化布谷鸟手机平台Web端
    public static string _DataBaseTypeStr = "MYSQL";
    public static string _SelnoRex_Main_Service_DataBase_ConnStr = null;
    public static string _SelnoRex_User_DataBase_ConnStr = null;
    public static string _SelnoRex_UserIcon_DataBase_ConnStr = null;
    public static string _SelnoRex_UserMsg_DataBase_ConnStr = null;
    public static string _SubServerName = null;

    /// <summary>
    /// Call this only after the fields above are set: the values are copied once, so later changes
    /// here do not reach the database class until this method runs again.
    /// </summary>
    public static void Initialize_DataBase()
    {
        SelnoRex_Sub_Service_DataBase_Class._DataBaseTypeStr = _DataBaseTypeStr;

        SelnoRex_Sub_Service_DataBase_Class._SqlConnStr_MainServer = _SelnoRex_Main_Service_DataBase_ConnStr;

        SelnoRex_Sub_Service_DataBase_Class._SqlConnStr_UserData = _SelnoRex_User_DataBase_ConnStr;
        SelnoRex_Sub_Service_DataBase_Class._SqlConnStr_UserIcon = _SelnoRex_UserIcon_DataBase_ConnStr;
        SelnoRex_Sub_Service_DataBase_Class._SqlConnStr_UserMsg = _SelnoRex_UserMsg_DataBase_ConnStr;

        SelnoRex_Sub_Service_DataBase_Class._SubServerName = _SubServerName;
    }

    #endregion
}
