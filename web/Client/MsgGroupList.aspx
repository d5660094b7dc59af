<%@ Page Language="C#" AutoEventWireup="true" Inherits="Client_MsgGroupList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>我的群组</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:TreeView ID="TreeView_MsgGroupList" runat="server"></asp:TreeView>
        <a href="Main-Client.aspx">返回</a>
    </form>
</body>
</html>
