<%@ Page Language="C#" AutoEventWireup="true" Inherits="Client_MsgSession" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>会话</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Repeater ID="repUserList" runat="server" OnItemDataBound="repUserList_ItemDataBound">
            <ItemTemplate>
                <div><asp:Image ID="imgUserIcon" runat="server" /><asp:HyperLink ID="hplMsgForm" runat="server"><asp:Literal ID="litUserNO" runat="server"></asp:Literal></asp:HyperLink></div>
            </ItemTemplate>
        </asp:Repeater>
        <a href="Main-Client.aspx">返回</a>
    </form>
</body>
</html>
