<%@ Page Language="C#" AutoEventWireup="true" Inherits="Index" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>布谷鸟手机Web端----用户注册</title>
</head>
<body>
    <form id="form1" runat="server">
        <div>
            用户名：<asp:TextBox ID="txtUserNo" runat="server"></asp:TextBox>
            <asp:LinkButton ID="lnkCheckUser" runat="server" OnClick="lnkCheckUser_Click">检查用户名</asp:LinkButton><br />
            密　码：<asp:TextBox ID="txt_NewPass" runat="server" TextMode="Password"></asp:TextBox><br />
            确认密码：<asp:TextBox ID="txt_ReNewPass" runat="server" TextMode="Password"></asp:TextBox><br />
            姓　名：<asp:TextBox ID="txtUsName" runat="server"></asp:TextBox><br />
            性　别：<asp:DropDownList ID="ddlGender" runat="server">
                <asp:ListItem Value="0">保密</asp:ListItem>
                <asp:ListItem Value="1">男</asp:ListItem>
                <asp:ListItem Value="2">女</asp:ListItem>
            </asp:DropDownList><br />
            年　龄：<asp:DropDownList ID="ddlAge" runat="server"></asp:DropDownList><br />
            职　位：<asp:TextBox ID="txtPosition" runat="server"></asp:TextBox><br />
            部　门：<asp:DropDownList ID="ddlWorkGroup" runat="server"></asp:DropDownList><br />
            <asp:Button ID="btnSubmit" runat="server" Text="注册" OnClick="btnSubmit_Click" />
            <a href="Default.aspx">返回登录</a>
        </div>
    </form>
</body>
</html>
