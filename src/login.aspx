<%@ Page Language="C#" CodeFile="login.aspx.cs" Inherits="Login" %>
<form id="form1" runat="server">
用户名：<asp:TextBox ID="TxbName" runat="server" />
密码：<asp:TextBox ID="TxbPsd" runat="server" TextMode="Password" />
<asp:Button ID="BtnLogin" runat="server" Text="登录" OnClick="BtnLogin_Click" />
</form>
