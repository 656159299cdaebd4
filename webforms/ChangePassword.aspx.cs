/*
 * Changes the signed-in user's password through UserDAL, using the user id kept in the session,
 * and shows the DAL's answer.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;

public class ChangePassword : System.Web.UI.Page
{
    protected TextBox txt_OldPassword;
    protected TextBox txt_NewPassword;
    protected Button btn_ChangePassword;
    protected Label lbl_Message;
    protected HtmlForm form1;

    protected void btn_ChangePassword_Click(object sender, EventArgs e)
    {
        SystemUser objSystemUser = Session["objSystemUser"] as SystemUser;
        UserDAL objUserDAL = new UserDAL();
        string strResult = objUserDAL.ChangePassword(txt_OldPassword.Text, txt_NewPassword.Text, objSystemUser.UserId.ToString());
        lbl_Message.Text = strResult;
        // Only this exact text leads on to Main.aspx; any other answer stays on the page as the
        // message.
        if (strResult == "Password Changed successfully.")
        {
            Response.Redirect("Main.aspx");
        }
    }
}
