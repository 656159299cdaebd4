using System;

/// <summary>
/// Ends the signed-in user's session and sends the user to the login page.
/// </summary>
public partial class LogOff : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Session.Clear();
        Session.Abandon();
        Response.Redirect("Default.aspx");
    }
}
