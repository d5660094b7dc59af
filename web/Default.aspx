<%@ Page Language="C#" AutoEventWireup="true" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>布谷鸟手机Web端----用户登录</title>
</head>
<body>
    <form id="form1" runat="server">
        <div>
            用户名：<asp:TextBox ID="txt_UserNo" runat="server"></asp:TextBox><br />
            密　码：<asp:TextBox ID="txtUserpass" runat="server" TextMode="Password"></asp:TextBox><br />
            <asp:Button ID="Button1" runat="server" Text="登录" OnClick="Button1_Click" />
            <a href="Index.aspx">注册</a><br />
            <asp:Label ID="Label1" runat="server"></asp:Label>
        </div>
    </form>
</body>
</html>
