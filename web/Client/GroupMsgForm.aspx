<%@ Page Language="C#" AutoEventWireup="true" Inherits="Client_GroupMsgForm" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>群聊</title>
</head>
<body>
    <form id="form1" runat="server">
        <div><asp:Image ID="imgGroupIcon" runat="server" /><asp:Label ID="lblTitle" runat="server"></asp:Label></div>
        <asp:TextBox ID="txtMsg" runat="server" TextMode="MultiLine"></asp:TextBox><br />
        <asp:FileUpload ID="filSendFile" runat="server" />
        <asp:Button ID="btnSendMsg" runat="server" Text="发送" OnClick="btnSendMsg_Click" />
        <a href="Main-Client.aspx">返回</a>
    </form>
</body>
</html>
