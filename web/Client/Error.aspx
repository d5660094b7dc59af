<%@ Page Language="C#" AutoEventWireup="true" Inherits="Client_Error" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>错误</title>
</head>
<body>
    <form id="form1" runat="server">
        <div>您尚未登录或登录已过期，请<a href="../Default.aspx">重新登录</a>。</div>
    </form>
</body>
</html>
