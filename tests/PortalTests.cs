using System;
using System.Text;
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The self-service portal (LoginController.EmployeeLogin) through the data access it calls: the licence rule,
    /// the employee found by login name and the password posted base64-encoded (employees 81xx).
    /// </summary>
    public class PortalTests
    {
        public PortalTests()
        {
            TestDatabase.EnsureCreated();
        }

        [Fact]
        public void AnEmployeeSignsInWithThePostedPasswordAndManagesTheEmployeesReportingToThem()
        {
            var objSettingsDAL = new SettingsDAL();
            // A new installation holds no ESS licence, so the portal refuses every employee until the key grants it.
            Assert.False(objSettingsDAL.GetSettingsScalerBool("SmartProductType", "IsUseSmartAttendanceWithESS"));
            Assert.True(string.IsNullOrWhiteSpace(objSettingsDAL.GetSettingsScalerStr("mastersettings", "EDDetails")));

            objSettingsDAL.eTime_ExecuteNonQueryWithParameters("Insert into Employees(EmployeeName,EmployeeCode,EmployeeCodeInDevice,LoginName,LoginPassword,Gender,RecordStatus,CompanyId,DepartmentId,CategoryId,Status) values('Asha Rao','E8101','8101','asha.rao',@p0,'Female',1,1,1,1,'Working')", "", CommonFunction.Encrypt("Emp@1234"));
            objSettingsDAL.eTime_ExecuteNonQuery("Insert into Employees(EmployeeName,EmployeeCode,EmployeeCodeInDevice,LoginName,RecordStatus,CompanyId,DepartmentId,CategoryId,Status) values('Ravi Kumar','E8102','8102','ravi.kumar',1,1,1,1,'Working')");
            int intAshaId = objSettingsDAL.eTime_ExecuteScalarIntWithParameters("select EmployeeId from Employees where EmployeeCode=@p0", "", "E8101");
            int intRaviId = objSettingsDAL.eTime_ExecuteScalarIntWithParameters("select EmployeeId from Employees where EmployeeCode=@p0", "", "E8102");
            objSettingsDAL.eTime_ExecuteNonQueryWithParameters("Insert into EmployeeReportingManagers(EmployeeId,ReportingManagerId,ManagerLevel) values(@p0,@p1,'Primary')", "", intRaviId, intAshaId);

            // The login page posts the password base64-encoded; the controller decodes and encrypts it.
            Func<string, ESSEmployee> SignIn = strTyped =>
            {
                ESSEmployee objESSEmployee;
                string strPosted = Convert.ToBase64String(Encoding.UTF8.GetBytes(strTyped));
                new LoginDAL().ESSEmployeeLogin("asha.rao", CommonFunction.Encrypt(CommonFunction.DecodeFrom64(strPosted)), out objESSEmployee, false);
                return objESSEmployee;
            };

            ESSEmployee objSignedIn = SignIn("Emp@1234");
            Assert.Equal(intAshaId, objSignedIn.EmployeeId);
            Assert.Equal("Asha Rao", objSignedIn.EmployeeName);
            Assert.True(objSignedIn.IsManager);
            Assert.True(objSignedIn.IsPrimaryManager);
            Assert.Equal(intRaviId.ToString(), objSignedIn.strReportingEmployees);
            Assert.False(new EmployeeDAL().IsPasswordExpired(intAshaId.ToString()));
            Assert.Null(SignIn("emp@1234"));
        }
    }
}
