/*
 * Tests sign-in through LoginDAL.UserLogin against the test database the constructor ensures
 * exists. One test blanks the stored trial date, signs in as admin twice and checks the
 * fourteen-day trial. The other checks that a wrong password gets the refusal message.
 */
using System;
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Xunit;

namespace Tests
{
    public class LoginTests
    {
        public LoginTests()
        {
            TestDatabase.EnsureCreated();
        }

        [Fact]
        public void AdministratorSignsInAndANewDatabaseStartsTheFourteenDayTrial()
        {
            string strMessage = "";
            var objSystemUser = new SystemUser();
            var objMasterDetail = new MasterDetail();
            // Blanking TrialDate makes the next sign-in act as on a new database, whatever earlier
            // tests stored.
            new SettingsDAL().eTime_ExecuteNonQuery("update MasterSettings set TrialDate=''");
            // The first sign-in on a new database stores today as the trial's start; every sign-in reads it back.
            for (int intLogin = 0; intLogin < 2; intLogin++)
            {
                // Fresh objects on each pass, since UserLogin fills them by ref; only the second
                // pass is checked.
                objSystemUser = new SystemUser { LoginName = "admin", LoginPassword = CommonFunction.Encrypt("admin") };
                objMasterDetail = new MasterDetail();
                strMessage = new LoginDAL().UserLogin(ref objSystemUser, ref objMasterDetail, true, false);
            }

            // An empty message is a successful sign-in.
            Assert.Equal("", strMessage);
            Assert.Equal("admin", objSystemUser.LoginName);
            Assert.Equal(DateTime.Today, Convert.ToDateTime(objMasterDetail.TrialStartDate).Date);
            Assert.Equal(DateTime.Today.AddDays(14), objMasterDetail.ExpiredDate.Date);
        }

        [Fact]
        public void AWrongPasswordIsRefused()
        {
            // The password is encrypted like a real one, so only its value differs from a valid
            // login.
            var objSystemUser = new SystemUser { LoginName = "admin", LoginPassword = CommonFunction.Encrypt("wrong") };
            var objMasterDetail = new MasterDetail();

            string strMessage = new LoginDAL().UserLogin(ref objSystemUser, ref objMasterDetail, true, false);

            Assert.Equal("Invalid LoginName or Password.", strMessage);
        }
    }
}
