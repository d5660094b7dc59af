<%@ Page Language="C#" AutoEventWireup="true" Inherits="Client_FriendList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>联系人</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:TreeView ID="TreeView_FriendList" runat="server" OnSelectedNodeChanged="TreeView_FriendList_SelectedNodeChanged"></asp:TreeView>
        <a href="Main-Client.aspx">返回</a>
    </form>
</body>
</html>
