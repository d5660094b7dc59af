<%@ Page Language="C#" AutoEventWireup="true" Inherits="Client_Main_Client" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>主页</title>
</head>
<body>
    <form id="form1" runat="server">
        <div>欢迎您，<asp:Label ID="lab_UserTName" runat="server"></asp:Label>
            <asp:LinkButton ID="lnbLoginOut" runat="server" OnClick="lnbLoginOut_Click">退出</asp:LinkButton></div>
        <asp:Label ID="lblErrorMsg" runat="server"></asp:Label><asp:Label ID="lblNewMsg" runat="server"></asp:Label>
        <ul>
            <li><a href="FriendList.aspx">联系人</a></li>
            <li><a href="WorkGroupList.aspx">部门</a></li>
            <li><a href="MsgGroupList.aspx">我的群组</a></li>
            <li><a href="MsgSession.aspx">会话</a></li>
            <li><a href="UserDocument.aspx">我的文档</a></li>
        </ul>
    </form>
</body>
</html>
