<%@ Page Language="C#" Src="ChangePsd.aspx.cs" Inherits="BaseSet_ChangePsd" %>
<form id="form1" runat="server">
原密码：<asp:TextBox ID="TxbOldPsd" runat="server" TextMode="Password" />
新密码：<asp:TextBox ID="TxbNewPsd" runat="server" TextMode="Password" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="TxbNewPsd" ErrorMessage="*" />
确认密码：<asp:TextBox ID="TxbCPsd" runat="server" TextMode="Password" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="TxbCPsd" ErrorMessage="*" />
<asp:Button ID="BtnConfirm" runat="server" Text="确定" OnClick="BtnConfirm_Click" />
</form>
