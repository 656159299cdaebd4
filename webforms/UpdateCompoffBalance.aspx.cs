/*
 * Runs leave-balance updates from a web form. On first load it fills the year list and selects the
 * current year. Each button passes the typed employee code and the selected year to a data-access
 * call, then shows a fixed success message. The two compoff buttons call the same method and
 * differ only in the last argument, 0 or 1. The label is set after the call returns, so it stays
 * unchanged if the call throws.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using ASP;
using System.Web.Profile;

public class UpdateCompoffBalance : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected TextBox txt_EmployeeCode;
    protected DropDownList drp_Year;
    protected Button btn_Credit_AllYears;
    protected Button btn_Credit;
    protected Button btn_Credit_EarnedLeave;
    protected Button btn_MigrateMasterValues;
    protected Label lbl_Message;
    protected HtmlForm form1;

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }

    protected global_asax ApplicationInstance
    {
        get { return (global_asax)Context.ApplicationInstance; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // The year list is filled only on the first request, so a postback keeps the user's chosen
        // year instead of resetting it.
        if (!IsPostBack)
        {
            ralroNor.CommonFunction.LoadYear(ref drp_Year);
            // The current year must be one of the values LoadYear added, or setting SelectedValue
            // throws.
            drp_Year.SelectedValue = Convert.ToString(DateTime.Now.Year);
        }
    }
    protected void btn_Credit_Click(object sender, EventArgs e)
    {
         ralroNor.Data_Access_Layler.EmployeeLeaveEntryDAL objEmployeeLeaveEmployeyDAL = new ralroNor.Data_Access_Layler.EmployeeLeaveEntryDAL();
         // For a DropDownList, Text returns the selected value, for example "2024". The employee
         // code is passed exactly as typed, even when empty.
         objEmployeeLeaveEmployeyDAL.UpdateCompoffBalanceByEmployee(txt_EmployeeCode.Text.ToString(), drp_Year.Text.ToString(),0);
         lbl_Message.Text ="Entries Updated successfully.";
    }
    protected void btn_Credit_AllYears_Click(object sender, EventArgs e)
    {
        ralroNor.Data_Access_Layler.EmployeeLeaveEntryDAL objEmployeeLeaveEmployeyDAL = new ralroNor.Data_Access_Layler.EmployeeLeaveEntryDAL();
        // This is the same call as the single-year button, but it passes 1 as the last argument.
        objEmployeeLeaveEmployeyDAL.UpdateCompoffBalanceByEmployee(txt_EmployeeCode.Text.ToString(), drp_Year.Text.ToString(),1);
        lbl_Message.Text ="Entries Updated successfully.";
    }
    protected void btn_MigrateMasterValues_Click(object sender, EventArgs e)
    {
        ralroNor.Data_Access_Layler.EmployeeDAL objEmployeeDAL = new ralroNor.Data_Access_Layler.EmployeeDAL();
        // This call takes neither the employee code nor the year.
        objEmployeeDAL.MigRateMatserValuesAfterUpdate();
        lbl_Message.Text ="MigrateMasterValues Updated successfully.";
    }
    protected void btn_CreditEarnedLeave_Click(object sender, EventArgs e)
    {
        ralroNor.Data_Access_Layler.EmployeeLeaveEntryDAL objEmployeeLeaveEmployeyDAL = new ralroNor.Data_Access_Layler.EmployeeLeaveEntryDAL();
        objEmployeeLeaveEmployeyDAL.UpdateEarnedLeave(txt_EmployeeCode.Text.ToString(), drp_Year.Text.ToString());
        lbl_Message.Text = "CreditEarnedLeave Updated successfully.";
    }
}
