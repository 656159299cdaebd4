using System;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class LoginDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// Signs in objSystemUser by LoginName and LoginPassword (the password as stored, i.e.
        /// encrypted with CommonFunction.Encrypt). On success the database is brought up to the
        /// current version (each step runs only at its own version, in release order), the licence
        /// is checked into objMasterDetail (trial, key, expiry and counts; the caller acts on the
        /// flags) and objSystemUser is replaced by the full user record. Returns "" on success,
        /// otherwise the message to show. IsgarvenixClient is the flag the web login passes for
        /// that client; the sign-in itself is the same for every client.
        /// </summary>
        public string UserLogin(ref SystemUser objSystemUser, ref MasterDetail objMasterDetail, bool IsWeb, bool IsgarvenixClient)
        {
            if (objSystemUser == null || string.IsNullOrWhiteSpace(objSystemUser.LoginName))
            {
                return "Please enter valid LoginName and Password.";
            }
            int intUserId = eTime_ExecuteScalarIntWithParameters("Select UserId from SystemUsers where LoginName=@p0 and LoginPassword=@p1 and RecordStatus=1", "", objSystemUser.LoginName.Trim(), objSystemUser.LoginPassword ?? "");
            if (intUserId == 0)
            {
                return "Invalid LoginName or Password.";
            }

            if (objMasterDetail == null)
            {
                objMasterDetail = new MasterDetail();
            }
            objMasterDetail.Version = eTime_ExecuteScalarStrWithParameters("Select Version from MasterSettings", "");
            bool IsCloudApplication = eTimeMate.DatabaseGlobal.IsCloudApp;
            OfficueSuite87to88(ref objMasterDetail);
            OfficueSuite2037to2038(ref objMasterDetail, IsCloudApplication);
            OfficueSuite2038to2039(ref objMasterDetail, IsCloudApplication);
            OfficueSuite2039to2040(ref objMasterDetail, IsCloudApplication);
            OfficueSuite2040to2041(ref objMasterDetail, IsCloudApplication);

            CheckLicenseKey(ref objMasterDetail, IsWeb);

            objSystemUser = new UserDAL().GetSystemUserDetails(intUserId);
            return "";
        }
    }
}
