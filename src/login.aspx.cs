/*
 * Runs on the login button: it verifies the typed credentials through User, then either issues the
 * forms-authentication ticket and redirects, or shows an alert.
 */
using System;
using System.Configuration;
using System.Web.Security;
using sysBLL;

public partial class Login : System.Web.UI.Page
{
    protected void BtnLogin_Click(object sender, EventArgs e)
    {
        User usr = new User(ConfigurationManager.ConnectionStrings["SysBase"].ConnectionString);

        if (usr.loginuser(TxbName.Text, TxbPsd.Text) > 0)
        {
            // Passing false keeps the authentication cookie non-persistent.
            FormsAuthentication.RedirectFromLoginPage(TxbName.Text, false);
        }
        else
        {
            ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('用户名或密码不正确！')</script>");
        }
    }
}
