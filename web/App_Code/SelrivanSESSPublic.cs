/*
 * Static helpers for the web client's messaging: they map state codes to icon paths, write
 * outgoing messages as files, read a document path from an XML config, and turn stored messages
 * into HTML. Sending goes through SendMsg from the public wrappers, which rewrites "(/:name)" face
 * tokens into image tags built with DefaltFaceCode and writes five lines to a new .sisenmsg file.
 * Reading goes the other way: GetGroupMessageList deserializes rows from ClientMsgGroupGetMsgList,
 * and GetMessage HTML-encodes each message, restores face images, applies the DecodeMessage marker
 * replacements and wraps the result in div blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

/// <summary>
/// 布谷鸟手机平台WEB版使用的静态成员
/// </summary>
public class SelrivanSESSPublic
{
    //收到文件状态码
    public const string H_RecvedFile = "53237d3b-3810-47f8-853c-63b1d2302166";
    //拒收文件状态码
    public const string H_RecvedFileCancel = "c716e0e8-3d1e-451c-9c49-cfd31990c269";
    //自动回复消息的状态码
    public const string H_AutoReTalk = "a431dff1-702c-4544-8844-c1678d95a52e";

    public const string H_AllUser = "ALLUser";
    /// <summary>
    /// 消息群组（客户端给服务端填写自己相对应的toUserNo）
    /// </summary>
    public const string H_MsgGroup = "MsgGroup";

    //群发消息
    public const string H_GroupSendMsg = "4aa43c5a-78a8-4ba9-9f63-8efefb9ea8b3";

    //CysabexStudioFaceImagesReplace2008
    public const string DefaltFaceCode = "CysabexStudioFaceImagesReplace2008";

    //服务器提醒收到消息提示
    public const string H_CheckMsg = "3f852891-3a99-4dbf-bc27-2efd387e542e";

    /// <summary>
    /// 获取用户状态对应的显示方式
    /// </summary>
    /// <param name="online">用户状态码</param>
    /// <returns>状态码对应的显示方式</returns>
    public static string GetUserOnlineStateIcon(string online)
    {
        string ImagePath = string.Empty;
        // Codes "0" and "3" and any unmatched value, including null, share s94-2.png; "4" and "5"
        // share sWeb-1.png.
        switch (online)
        {
            case "0":
                ImagePath = "../images/s94-2.png";
                break;
            case "1":
                ImagePath = "../images/s94-1.png";
                break;
            case "2":
                ImagePath = "../images/s94-3.png";
                break;
            case "3":
                ImagePath = "../images/s94-2.png";
                break;
            case "4":
                ImagePath = "../images/sWeb-1.png";
                break;
            case "5":
                ImagePath = "../images/sWeb-1.png";
                break;
            default:
                ImagePath = "../images/s94-2.png";
                break;
        }
        return ImagePath;
    }

    /// <summary>
    /// 发送系统消息
    /// </summary>
    /// <param name="toUserNO">发送给谁？________多个以“,”隔开____________</param>
    /// <param name="message">系统消息内容</param>
    /// <returns>返回布尔是否发送成功</returns>
    public static bool SendSystemMsgToOneUser(string toUserNO, string message)
    {
        // Passes false for isSendToAllUser, so the recipient string is written unchanged as a
        // single target field.
        return SendSystemMessage(toUserNO, message, false);
    }

    /// <summary>
    /// 发送系统消息
    /// </summary>
    /// <param name="toUserNO">接受消息的用户编号，群发时附加GroupNo:群组编号</param>
    /// <param name="message">消息内容</param>
    /// <param name="isSendToAllUser">是否群发，true是</param>
    /// <returns>True发送成功，False失败</returns>
    public static bool SendSystemMessage(string toUserNO, string message, bool isSendToAllUser)
    {
        // System messages always carry an empty sender and false for isUserMsg; the first line of
        // the written file is what tells them apart from user messages.
        return SendMsg(string.Empty, toUserNO, message, false, isSendToAllUser);
    }

    /// <summary>
    /// 发送用户之间的聊天信息
    /// </summary>
    /// <param name="userNO">发送消息身边的用户编号</param>
    /// <param name="toUserNO">接受消息的用户编号，群发时附加GroupNo:群组编号</param>
    /// <param name="message">消息内容</param>
    /// <returns>True发送成功，False失败</returns>
    public static bool SendUserMessage(string userNO, string toUserNO, string message, bool isSendToAllUser)
    {
        // Same file format as system messages, but with a real sender number and isUserMsg set to
        // true.
        return SendMsg(userNO, toUserNO, message, true, isSendToAllUser);
    }

    /// <summary>
    /// 发送用户之间的聊天信息
    /// </summary>
    /// <param name="userNO">发送消息身边的用户编号</param>
    /// <param name="toUserNO">接受消息的用户编号</param>
    /// <param name="message">消息内容</param>
    /// <returns>True发送成功，False失败</returns>
    public static bool SendUserMessageToOneUser(string userNO, string toUserNO, string message)
    {
        return SendUserMessage(userNO, toUserNO, message, false);
    }

    /// <summary>
    /// 发送群组聊天消息
    /// </summary>
    /// <param name="userNO">发送消息人的编号</param>
    /// <param name="toGroupNO">接受消息组的编号（组服务机上保的是一条消息，但用户操作时只操作一次）</param>
    public static bool SendGroupMessage(string userNO, string toGroupNO, string message)
    {
        // The group is addressed through the recipient field, e.g. group "12" becomes
        // "ToMsgGroup:12", with send-to-all off.
        return SendMsg(userNO,"ToMsgGroup:" + toGroupNO,message,true,false);
    }
    /// <summary>
    /// 发送消息方法
    /// </summary>
    /// <param name="userNO">发送消息的人</param>
    /// <param name="toUserNO">要发送的人</param>
    /// <param name="message">消息</param>
    /// <param name="isUserMsg">是否为用户消息</param>
    /// <param name="isSendToAllUser">是否是群发消息</param>
    /// <returns>是否成功</returns>
    private static bool SendMsg(string userNO, string toUserNO, string message, bool isUserMsg, bool isSendToAllUser)
    {
        // Starts true; only an exception while building the path or writing the file turns it
        // false.
        bool IsSendMsg = true;
        //修正表情
        while (message.IndexOf(@"(/:") >= 0)
        {
            int index_temp = message.IndexOf(@"(/:");
            string KeyString = message.Substring(index_temp);
            int close_index = KeyString.IndexOf(@")");
            // A "(/:" with no ")" after it ends the loop, so that token and any later ones stay as
            // plain text.
            if (close_index < 0) break;
            KeyString = KeyString.Substring(0, close_index + 1);
            string FaceNameKeyString = KeyString.Replace(@"(/:", "").Replace(@")", "");
            message = message.Replace(KeyString, "<IMG src=\"file:///" + DefaltFaceCode +
                FaceNameKeyString + "\">");
        }

        StreamWriter swriter = null;
        try
        {
            string msgPath = System.Web.HttpContext.Current.Server.MapPath("..");
            // MapPath("..") gives a physical folder, and cutting at its last separator climbs one
            // more level; e.g. "C:\site\web" becomes "C:\site" plus the ServerMsgList folder and a
            // 32-hex-digit GUID name, so each message gets its own new file.
            msgPath = msgPath.Substring(0, msgPath.LastIndexOf(Path.DirectorySeparatorChar)) + @"\Server_Plug_in\Abet_File\ServerMsgList\" + Guid.NewGuid().ToString("N") + ".sisenmsg";

            // false means an existing file would be overwritten instead of appended to; the text
            // is written as UTF-8.
            swriter = new StreamWriter(msgPath, false, System.Text.Encoding.UTF8);
            // Line order is the file format: user flag as "True"/"False", sender, recipient,
            // send-to-all flag, then the body last, so any line breaks inside the body come after
            // the four header lines.
            swriter.WriteLine(isUserMsg.ToString());
            swriter.WriteLine(userNO);
            swriter.WriteLine(toUserNO);
            swriter.WriteLine(isSendToAllUser.ToString());
            swriter.WriteLine(message);

        }
        catch (Exception)
        {
            //发送消息失败
            IsSendMsg = false;
        }
        finally
        {
            // Disposing flushes and closes the writer whether or not writing failed, and this runs
            // before the result is returned.
            if (swriter != null) swriter.Dispose();
        }

        return IsSendMsg;
    }
    /// <summary>
    /// 获取用户的文档上传路径
    /// </summary>
    /// <returns>文档上传的服务器路径</returns>
    public static string GetUserDocumentPath()
    {
        string exePath = System.Web.HttpContext.Current.Server.MapPath("..");
        // Same upward step as in SendMsg, so the config folder sits next to the message folder.
        exePath = exePath.Substring(0, exePath.LastIndexOf(Path.DirectorySeparatorChar));
        // Returns null when the config file is missing or has no matching item.
        string document_path = GetConfigValue(exePath + "\\DocumentConfig\\DocumentConfig.xml", "DocumentPath");

        return document_path;
    }

    /// <summary>
    /// 从参数文件里获取对应的值
    /// </summary>
    /// <param name="filepath">文件路径</param>
    /// <param name="itemname">获取时要相对应的Key值</param>
    /// <returns>返回对应的值</returns>
    private static string GetConfigValue(string filepath, string itemname)
    {
        if (System.IO.File.Exists(filepath))
        {
            DataTable table = new DataTable("SystemConfig");
            table.ReadXml(filepath);
            // Only the first row whose ItemName equals itemname is used; its ItemValue is returned
            // as text.
            DataRow[] rows = table.Select("ItemName='" + itemname + "'");
            if (rows.Length > 0)
            {
                return rows[0]["ItemValue"].ToString();
            }
        }
        return null;
    }

    /// <summary>
    /// 添加一个群组的类型对应的显示图标 
    /// </summary>
    /// <param name="type_temp">类型：0公开群，1私密群</param>
    /// <returns>显示的群图标</returns>
    public static string GetGroupIconByType(int type_temp)
    {
        // Type 0, type 1 and any other value all yield this same image path.
        string GroupIcon = "../Images/3fda.jpg";

        switch (type_temp)
        {
            case 0:
                GroupIcon = "../Images/3fda.jpg";
                break;
            case 1:
                GroupIcon = "../Images/3fda.jpg";
                break;
        }
        return GroupIcon;
    }

    /// <summary>
    /// 解码消息，并替换状态消息，图片消息等。
    /// </summary>
    /// <param name="msgtext">要解码的消息</param>
    /// <returns>解码后的消息</returns>
    public static string DecodeMessage(string msgtext)
    {
        string RecvFileStr = "已接收。";
        string RefRecvFileStr = "拒绝接收。";
        string FileStr = "文件:";
        string AutoTalk = "自动回复";
        //群发消息请注意
        string SendGrpMsg = "群发消息";
        //消息签收
        string CheckMsg = "消息已签收";

        string Message = msgtext;


        // Only the first marker found, in this order, is handled, and Replace rewrites every copy
        // of it; e.g. H_RecvedFile followed by "a.txt" becomes an info icon, the file label,
        // "a.txt", a comma and the received text inside one Font element.
        if (Message.IndexOf(H_RecvedFile) != -1)
        {
            Message = Message.Replace(H_RecvedFile, "<img src='../Images/info.gif'><Font color=#0099CC style=\"font-size:12px; font-family:宋体;\">" + FileStr);
            Message = Message + "，" + RecvFileStr + "</Font>";
        }
        else if (Message.IndexOf(H_RecvedFileCancel) != -1)
        {
            Message = Message.Replace(H_RecvedFileCancel, "<img src='../Images/error.bmp'><Font color=#0099CC style=\"font-size:12px; font-family:宋体;\">" + FileStr);
            Message = Message + "，" + RefRecvFileStr + "</Font>";
        }
        else if (Message.IndexOf(H_AutoReTalk) != -1)
        {
            Message = Message.Replace(H_AutoReTalk, "<img src='../Images/info.gif'><Font color=#0099CC style=\"font-size:12px; font-family:宋体;\">" + AutoTalk + ":");
            Message = Message + "</Font>";
        }
        else if (Message.IndexOf(H_GroupSendMsg) != -1)
        {
            // Unlike the three cases above, the Font element closes right after the label, so the
            // rest of the message is not styled.
            Message = Message.Replace(H_GroupSendMsg, "<img src='../Images/info.gif'><Font color=#0099CC style=\"font-size:12px; font-family:宋体;\">" + SendGrpMsg + ":</Font>");
        }
        else if (Message.IndexOf(H_CheckMsg) != -1)
        {
            // The whole message goes inside a highlighted dashed-border div, and the
            // signed-receipt label is added after the div.
            Message = Message.Replace(H_CheckMsg, "<div style=\"MARGIN-RIGHT: 0px;background-color:#FFFFCC; overflow-x:hidden;border: 1px dashed #FF0000;width:100%\">");
            Message = Message + "</div><img src='../Images/info.gif'><Font color=#0099CC style=\"font-size:12px; font-family:宋体;\">" + CheckMsg + ":</Font>";
        }
        return Message;
    }

    /// <summary>
    /// 通过消息的结构得到消息的文本
    /// </summary>
    /// <param name="msgList">消息列表</param>
    /// <returns>消息文本</returns>
    public static string GetMessage(System.Collections.Generic.List<SelnoRex_Static_Class.SelnoRex_UserMsg_Sturct> msgList)
    {
        string MessageStr = string.Empty;
        if (msgList == null || msgList.Count == 0)
        {
            return MessageStr;
        }

        // Takes items from the front and removes each one after use, so the caller's list is empty
        // when this returns.
        while (msgList.Count > 0)
        {
            SelnoRex_Static_Class.SelnoRex_UserMsg_Sturct msg = msgList[0];

            //消息文本编码后显示，只还原表情图片
            msg.Detail = System.Web.HttpUtility.HtmlEncode(msg.Detail);
            if (msg.Detail.IndexOf("file:///" + DefaltFaceCode) >= 0)
            {
                msg.Detail = System.Text.RegularExpressions.Regex.Replace(msg.Detail, "&lt;img src=&quot;file:///" + DefaltFaceCode + "([^&]*)&quot;&gt;", "<img src=\"../DefaltFace/$1\">", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }

            // The markers are letters, digits and hyphens, which HtmlEncode leaves unchanged, so
            // DecodeMessage still finds them, and the HTML it inserts is not escaped.
            msg.Detail = DecodeMessage(msg.Detail);
            // Every field from the message record is HTML-encoded before it goes into the header
            // div, which is followed by the message body div.
            string add_message_str = "<div class='touserinfo'>" + System.Web.HttpUtility.HtmlEncode(msg.UserNo) + @" ( " + System.Web.HttpUtility.HtmlEncode(msg.UserNo) + @" ) " + System.Web.HttpUtility.HtmlEncode(msg.MsgDateTime) + "</div>" + "<div class='usermsg'>" + msg.Detail + "</div>";
            MessageStr += add_message_str;
            msgList.RemoveAt(0);
        }

        return MessageStr;

    }

    /// <summary>
    /// 获取组消息的方法
    /// </summary>
    /// <param name="groupID">群组编号</param>
    /// <returns>组消息</returns>
    public static System.Collections.Generic.List<SelnoRex_Static_Class.SelnoRex_UserMsg_Sturct> GetGroupMessageList(string groupID, string userNO)
    {
        DataTable table = IxvaVio.SelnoRex_Sub_Service_DataBase_Class.ClientMsgGroupGetMsgList(groupID, userNO);
        System.Collections.Generic.List<SelnoRex_Static_Class.SelnoRex_UserMsg_Sturct> GetList = null;
        // Null is returned for a null or empty table, and also when rows exist but none has type
        // 0, since the list is only created for a type-0 row.
        if (table != null)
        {
            if (table.Rows.Count > 0)
            {
                foreach (DataRow row in table.Rows)
                {
                    byte[] MsgDetail = row["MsgDetail"] as byte[];
                    string MsgType = row["MsgType"].ToString();
                    int MsgType_int = 0;
                    try
                    {
                        // A MsgType that fails to parse leaves the value at 0, so such rows are
                        // treated as type 0.
                        MsgType_int = Int32.Parse(MsgType);
                    }
                    catch { }
                    if (MsgType_int == 0)
                    {
                        if (GetList == null)
                        {
                            GetList = new System.Collections.Generic.List<SelnoRex_Static_Class.SelnoRex_UserMsg_Sturct>();
                        }

                        try
                        {
                            // A failed deserialization, or an object of another type, skips the
                            // row without error; type-0 rows that all fail still give an empty,
                            // non-null list.
                            object obj = SelnoRex_Static_Class.SelnoRex_Standard_Class.BytesToObject(MsgDetail);
                            if (obj is SelnoRex_Static_Class.SelnoRex_UserMsg_Sturct)
                            {
                                SelnoRex_Static_Class.SelnoRex_UserMsg_Sturct man = (SelnoRex_Static_Class.SelnoRex_UserMsg_Sturct)obj;
                                GetList.Add(man);
                            }
                        }
                        catch { }
                    }

                }
                return GetList;
            }
        }
        return null;
    }
}
