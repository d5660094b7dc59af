/*
 * Calls the static SelrivanSESSPublic helpers directly, without a web request. The icon and
 * message-decoding helpers are checked with fixed inputs. Group message reading runs against the
 * databases prepared through Db. The group test stores messages through the sub-service class,
 * reads them as a member and renders them to HTML, then checks that a second read returns nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using IxvaVio.Tests;
using SelnoRex_Static_Class;
using Xunit;
using Sub = IxvaVio.SelnoRex_Sub_Service_DataBase_Class;

namespace Web.Tests
{
    /// <summary>
    /// The public calls of SelrivanSESSPublic that need no request.
    /// </summary>
    public class PublicTests
    {
        [Fact]
        public void IconsAndDecodeMessage()
        {
            // States 1 and 5 map to different icons; an unknown state such as x falls back to the
            // s94-2 icon.
            Assert.Equal("../images/s94-1.png", SelrivanSESSPublic.GetUserOnlineStateIcon("1"));
            Assert.Equal("../images/sWeb-1.png", SelrivanSESSPublic.GetUserOnlineStateIcon("5"));
            Assert.Equal("../images/s94-2.png", SelrivanSESSPublic.GetUserOnlineStateIcon("x"));
            Assert.Equal("../Images/3fda.jpg", SelrivanSESSPublic.GetGroupIconByType(1));

            // Text starting with one of the H_ prefixes is turned into HTML with an icon; other
            // text comes back unchanged.
            string recv = SelrivanSESSPublic.DecodeMessage(SelrivanSESSPublic.H_RecvedFile + "a.txt");
            Assert.StartsWith("<img src='../Images/info.gif'>", recv);
            Assert.EndsWith("文件:a.txt，已接收。</Font>", recv);
            Assert.Contains("error.bmp", SelrivanSESSPublic.DecodeMessage(SelrivanSESSPublic.H_RecvedFileCancel + "b"));
            Assert.Contains("消息已签收", SelrivanSESSPublic.DecodeMessage(SelrivanSESSPublic.H_CheckMsg + "c"));
            Assert.Equal("plain", SelrivanSESSPublic.DecodeMessage("plain"));
        }

        [Fact]
        public void GroupMessagesReadAndFormatted()
        {
            Db.UseHostSettings();
            string owner = Db.NewUser(null);
            string member = Db.NewUser(null);
            string gid = Db.NewId("g");
            Sub.ClientMsgGroupCreate(gid, "组", "", 0, owner);
            Sub.ClientMsgGroupAddUserTo(gid, owner, new[] { member }, 0);
            // One message uses the default-face image code and one carries raw markup, so both
            // rewriting and encoding are exercised.
            foreach (string detail in new[] { "看<img src=\"file:///" + SelrivanSESSPublic.DefaltFaceCode + "1.gif\">", "<b>粗体</b>" })
            {
                MemoryStream ms = new MemoryStream();
                // Messages are stored as BinaryFormatter bytes of SelnoRex_UserMsg_Sturct, with
                // the date kept as a plain string.
                new BinaryFormatter().Serialize(ms, new SelnoRex_UserMsg_Sturct { UserNo = owner, Detail = detail, MsgDateTime = "2026-12-01 10:00:00" });
                Assert.True(Sub.ClientMsgGroupAddMsgTo(gid, Db.NewId("m"), owner, ms.ToArray(), 0));
            }

            List<SelnoRex_UserMsg_Sturct> list = SelrivanSESSPublic.GetGroupMessageList(gid, member);
            Assert.Equal(2, list.Count);
            // The owner fills both slots of the header line; the face image path is rewritten to
            // ../DefaltFace/ and other tags are HTML-encoded.
            string html = SelrivanSESSPublic.GetMessage(list);
            string info = "<div class='touserinfo'>" + owner + " ( " + owner + " ) 2026-12-01 10:00:00</div>";
            Assert.Contains(info + "<div class='usermsg'>看<img src=\"../DefaltFace/1.gif\"></div>", html);
            Assert.Contains(info + "<div class='usermsg'>&lt;b&gt;粗体&lt;/b&gt;</div>", html);
            // GetMessage leaves the list it renders empty, and a second read for the same member
            // returns null.
            Assert.Empty(list);
            Assert.Null(SelrivanSESSPublic.GetGroupMessageList(gid, member));
        }
    }
}
