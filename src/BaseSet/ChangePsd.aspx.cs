using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using sysBLL;

/// <summary>
/// Page that lets the signed-in user change their own password, either through the form button or
/// through a request that Page_Load answers with plain text.
/// </summary>
public class BaseSet_ChangePsd : System.Web.UI.Page
{
    protected TextBox TxbOldPsd;
    protected TextBox TxbNewPsd;
    protected RequiredFieldValidator RequiredFieldValidator2;
    protected TextBox TxbCPsd;
    protected RequiredFieldValidator RequiredFieldValidator3;
    protected Button BtnConfirm;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // A request with otype=changepw skips normal rendering: the page writes only the changepw
        // result ("1" or a message), and Response.End stops the rest of the page lifecycle.
        if (Request["otype"] == "changepw")
        {
            string oldpsd = Request["oldpsd"].ToString();
            string newpsd = Request["newpsd"].ToString();
            string result = changepw(oldpsd, newpsd);
            Response.Clear();
            Response.Write(result);
            Response.End();
        }
        
    }
    protected void BtnConfirm_Click(object sender, EventArgs e)
    {

        string newPsd = TxbNewPsd.Text;

        string cPsd = TxbCPsd.Text;

        // The new password and its confirmation must match before the old password is checked, so
        // a mismatch never reaches the database.
        if (newPsd != cPsd)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('两次密码不一致！')</script>");
            return;
        }

        string oldPsd = TxbOldPsd.Text;

        // The name comes from the authenticated identity, so only the current user's password is
        // checked and changed.
        string uName = HttpContext.Current.User.Identity.Name;



        User usr = new User(ConfigurationManager.ConnectionStrings["SysBase"].ConnectionString);

        // A result above zero from loginuser is taken to mean the old password is correct.
        int isLogin = usr.loginuser(uName, oldPsd);

        if (isLogin > 0)
        {
            try
            {
                usr.SetUserPsd(uName, newPsd);
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('修改成功！');window.close();</script>");
            }
            catch (Exception ex)
            {
                string str = ex.Message;
                // "\r\n" is removed before "\n" so that Windows line breaks go as a pair, and the
                // message then stays on one line inside the alert call.
                str = str.Replace("\r\n","");
                str = str.Replace("\n", "");
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert(\"" + HttpUtility.JavaScriptStringEncode(str) + "\")</script>");
            }

        }
        else
        {
            ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('原密码不正确！')</script>");
        }

    }


    /// <summary>
    /// Performs the same check-and-set as BtnConfirm_Click but returns text: "1" on success, the
    /// exception message without line breaks on failure, or the wrong-old-password message.
    /// </summary>
    private string  changepw(string oldPsd, string newPsd)
    {
        string uName = HttpContext.Current.User.Identity.Name;



        User usr = new User(ConfigurationManager.ConnectionStrings["SysBase"].ConnectionString);

        int isLogin = usr.loginuser(uName, oldPsd);
        string msg;
        if (isLogin > 0)
        {
            try
            {

                usr.SetUserPsd(uName, newPsd);
                msg = "1";
            }
            catch (Exception ex)
            {
                string str = ex.Message;
                str = str.Replace("\r\n", "");
                str = str.Replace("\n", "");
                msg=str;
            }
        }
        else
        {
            msg="原密码不正确！";
        }

        return msg;
    }
}
