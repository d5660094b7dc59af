/*
 * Holds what server and client share: a version string, a helper that turns BinaryFormatter bytes
 * back into an object, and a [Serializable] message struct of three strings.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace SelnoRex_Static_Class
{
    /// <summary>
    /// 服务器端、客户端共用的标准类
    /// </summary>
    public class SelnoRex_Standard_Class
    {
        /// <summary>
        /// 服务器版本号
        /// </summary>
        public static string ServerVesion = "2.0.0";

        /// <summary>
        /// 把序列化的字节还原为对象
        /// </summary>
        public static object BytesToObject(byte[] bytes)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                // Callers must cast the result to the expected type, and null bytes make
                // MemoryStream throw.
                return new BinaryFormatter().Deserialize(ms);
            }
        }
    }

    /// <summary>
    /// 用户消息结构
    /// </summary>
    [Serializable]
    public struct SelnoRex_UserMsg_Sturct
    {
        public string UserNo;
        public string Detail;
        public string MsgDateTime;
    }
}
