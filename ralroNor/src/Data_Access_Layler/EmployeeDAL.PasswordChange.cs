using System;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Self-service portal: the employee changes the own login password.
    /// </summary>
    public partial class EmployeeDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// The portal's change of password (the caller has already checked the old one). Under the strong password
        /// policy (MasterSettings.IsStrongPasswordPolicy) the new password must not hold the login name and needs a
        /// digit, a lower and an upper case letter and one of @#$% in 8 to 20 characters; the message says what is
        /// wrong. Else the password is stored and the change is written to SystemUserPasswordHistory under the
        /// EmployeeId, where IsPasswordExpired looks for the last change.
        /// </summary>
        public string ChangePassword(string OldPassword, string NewPassword, string EmployeeId)
        {
            int intEmployeeId;
            if (!int.TryParse(EmployeeId, out intEmployeeId))
            {
                return "Employee not found.";
            }
            SettingsDAL objSettingsDAL = new SettingsDAL();
            if (objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsStrongPasswordPolicy"))
            {
                string strLoginName = eTime_ExecuteScalarStrWithParameters("select LoginName from Employees where EmployeeId=@p0", "", intEmployeeId);
                if (!string.IsNullOrWhiteSpace(strLoginName) && NewPassword.Contains(strLoginName.Trim()))
                {
                    return "Password Should not contain LoginName";
                }
                string pattern = @"((?=.*\d)(?=.*[a-z])(?=.*[A-Z])(?=.*[@#$%]).{8,20})";
                if (!System.Text.RegularExpressions.Regex.IsMatch(NewPassword, pattern))
                {
                    return "Password Should be having one digit from 0-9 and one lowercase characters and one uppercase characters and one special symbols in the list @#$%";
                }
            }
            ChangePassword(NewPassword, EmployeeId);
            string oldPasswordStored = string.IsNullOrEmpty(OldPassword) ? "" : CommonFunction.Encrypt(OldPassword);
            eTime_ExecuteNonQueryWithParameters("Insert into SystemUserPasswordHistory(UserId,OldPassword,NewPassword,LastModifiedDate) values(@p0,@p1,@p2,@p3)", "",
                intEmployeeId, oldPasswordStored, CommonFunction.Encrypt(NewPassword), DateTime.Now);
            return "Password Changed successfully.";
        }
    }
}
