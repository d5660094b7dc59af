<%@ Page Language="C#" AutoEventWireup="true" Inherits="Client_UserDocument" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>我的文档</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:TreeView ID="tvDocument" runat="server" OnSelectedNodeChanged="tvDocument_SelectedNodeChanged"></asp:TreeView>
        <a href="Main-Client.aspx">返回</a>
    </form>
</body>
</html>
