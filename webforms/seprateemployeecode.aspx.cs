/*
 * Page whose two button handlers each create a new EmployeeDAL, run one bulk data operation on it,
 * then write to the shared message label; loading the page does nothing.
 */
using System;
using System.Web.UI;
using System.Web.SessionState;
public partial class SeprateEmployeeCode : System.Web.UI.Page, IRequiresSessionState {

  
    protected void Page_Load(object sender, EventArgs e) {
       
      
    }

    protected void btn_SeprateStringCodeNumericCode_Click(object sender, EventArgs e)
    {
        ralroNor.Data_Access_Layler.EmployeeDAL objEmployeeDAL = new ralroNor.Data_Access_Layler.EmployeeDAL();
        objEmployeeDAL.SegregateEmployeeCodeWithStringCode();
        // Reached only if the call returns without throwing; nothing it reports is checked.
        lbl_Message.Text = "Updated Successfully.";
    }

    protected void btn_MigrateMasterValue_Click(object sender, EventArgs e)
    {
        ralroNor.Data_Access_Layler.EmployeeDAL objEmployeeDAL = new ralroNor.Data_Access_Layler.EmployeeDAL();
        objEmployeeDAL.MigRateMatserValuesAfterUpdate();
        lbl_Message.Text = "Updated Successfully.";
    }
}
