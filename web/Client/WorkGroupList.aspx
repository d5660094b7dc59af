<%@ Page Language="C#" AutoEventWireup="true" Inherits="Client_WorkGroupList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>部门</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:TreeView ID="TreeView_WorkGroupList" runat="server" OnSelectedNodeChanged="TreeView_WorkGroupList_SelectedNodeChanged"></asp:TreeView>
        <a href="Main-Client.aspx">返回</a>
    </form>
</body>
</html>
