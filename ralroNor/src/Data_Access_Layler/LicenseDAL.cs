/*
 * Checks a license key against activation codes computed from the current database server, the
 * database name and this machine's network adapter. ValidateLicenseKey turns the fifth
 * dash-separated part of the key into a zero-prefixed hex string and accepts it if it equals
 * GetActivationcode or GetNewLogicActivationcode. ValidatePayrollLicenseKey does the same against
 * GetNewLogicActivationcodeForPayroll. Each generator builds an identity string for
 * DatabaseGlobal.DatabaseType, sums its UTF-8 bytes, doubles the sum for web applications and
 * splices in database-type codes from the base class. All generators read the static
 * DatabaseGlobal state, and GetNewLogicActivationcode can set IsWebApplication, so later calls see
 * the changed flag.
 */
namespace ralroNor.Data_Access_Layler
{
    using System;
    using System.Linq;
    using System.Text;
    using eTimeMate;
    using System.Windows.Forms;
    using System.Net.NetworkInformation;

    public partial class LicenseDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// Returns true when the key matches either activation code. On a match it also stores
        /// three product flags, but only if the key carries them.
        /// </summary>
        public bool ValidateLicenseKey(string LicenseKey)
        {
            string strOriginalActivationCode = LicenseKey;

            bool valid = false;

            // The fifth part is parsed as a decimal Int64 and written in lowercase hex, for
            // example "4660" becomes "1234" and then "0001234". A key with fewer than five parts,
            // or a non-numeric fifth part, throws here instead of returning false.
            string strLicensedActivationCode = "000" + Convert.ToString(Convert.ToInt64(LicenseKey.Split(Convert.ToChar("-"))[4]), 16);

            // The order of these calls matters. GetActivationcode runs with IsWebApplication as it
            // was on entry, and only then can GetNewLogicActivationcode set the flag to true.
            string strActualActivationCode = GetActivationcode();

            string strNewLogicActualActivationCode = GetNewLogicActivationcode();


            writeLogFile("LicensedActivationCode-" + strLicensedActivationCode);
            writeLogFile("ActualActivationcode-" + strActualActivationCode);
            writeLogFile("NewLogicActualActivationcode-" + strNewLogicActualActivationCode);


            // This is an ordinal, case-sensitive comparison. A code to match must therefore be
            // "000" followed by the lowercase hex digits.
            if (strLicensedActivationCode.Equals(strActualActivationCode))
                valid = true;
            else if (strLicensedActivationCode.Equals(strNewLogicActualActivationCode))
                valid = true;

            // The seventh part is read only after a match. Length > 6 means the key has at least
            // seven dash-separated parts.
            if (valid && strOriginalActivationCode.Split((Convert.ToChar("-"))).Length > 6)
            {
                try
                {
                    string strOriginalActivationCodeActualSixPart = Convert.ToString(strOriginalActivationCode.Split(Convert.ToChar("-"))[6]);

                    string[] strOriginalActivationCodeActualSixPartSplit = strOriginalActivationCodeActualSixPart.Split(Convert.ToChar(","));

                    // The seventh part holds at least three comma-separated integers, each trimmed
                    // and parsed as Int16. For example, "1, 0,1" gives 1, 0 and 1.
                    int IsUseSmartAttendanceWithESS = Convert.ToInt16(strOriginalActivationCodeActualSixPartSplit[0].ToString().Trim());
                    int IsUseSmartAttendance = Convert.ToInt16(strOriginalActivationCodeActualSixPartSplit[1].ToString().Trim());
                    int IsUseSmartPushServer = Convert.ToInt16(strOriginalActivationCodeActualSixPartSplit[2].ToString().Trim());

                    // The flags are saved one by one under SmartProductType. If parsing fails,
                    // nothing is written. If a write fails partway, the earlier writes stay. In
                    // both cases the caught exception leaves valid as true.
                    SettingsDAL objSettingsDAL = new SettingsDAL();
                    objSettingsDAL.UpdateSettingsScaler("SmartProductType", "IsUseSmartAttendanceWithESS", IsUseSmartAttendanceWithESS.ToString(), "");

                    objSettingsDAL.UpdateSettingsScaler("SmartProductType", "IsUseSmartAttendance", IsUseSmartAttendance.ToString(), "");

                    objSettingsDAL.UpdateSettingsScaler("SmartProductType", "IsUseSmartPushServer", IsUseSmartPushServer.ToString(), "");

                }
                catch (Exception ex)
                {


                }
            }

            return valid;


        }



        /// <summary>
        /// Payroll keys are checked only against the payroll code, and the prefix here is "00"
        /// rather than "000".
        /// </summary>
        public bool ValidatePayrollLicenseKey(string LicenseKey)
        {
            bool valid = false;

            string strLicensedActivationCode = "00" + Convert.ToString(Convert.ToInt64(LicenseKey.Split(Convert.ToChar("-"))[4]), 16);

            string strNewLogicActualActivationCode = GetNewLogicActivationcodeForPayroll();


            if (strLicensedActivationCode.Equals(strNewLogicActualActivationCode))
                valid = true;

            return valid;


        }



        /// <summary>
        /// Builds the payroll activation code. It differs from GetNewLogicActivationcode in three
        /// ways: it always mixes in the adapter address, it uses the connection's Database property
        /// and it returns the prefix "001100". It never changes IsWebApplication.
        /// </summary>
        public string GetNewLogicActivationcodeForPayroll()
        {
            string strActivationCode = "";

            if (DatabaseGlobal.DatabaseType.Equals("SQL Server"))
            {
                if (DatabaseGlobal.objOleDbConnection != null)
                {
                    string ServerName = eTime_ExecuteScalar("select @@ServerName", "").ToString();

                    // The SQL Server identity is the server name, then the adapter address, then
                    // ":" and the database name. If the server-name query throws, the exception
                    // leaves this method.
                    strActivationCode = ServerName + GetSystemMacAddress() + ":" + DatabaseGlobal.objOleDbConnection.Database;

                    try
                    {
                        SettingsDAL objSetDal = new SettingsDAL();
                        // The stored value goes through Int16 to bool, so any nonzero value drops
                        // the adapter address. A null value, or any failure inside the try, keeps
                        // the address-based string.
                        object objvalue = objSetDal.GetSettingsScaler("MasterSettings", "IsCheckDBLicenseOnly", "");

                        if (objvalue != null)
                        {
                            bool IsCheckDBLicenseOnly = Convert.ToBoolean(Convert.ToInt16(objvalue));

                            if (IsCheckDBLicenseOnly)
                            {
                                strActivationCode = ServerName + ":" + DatabaseGlobal.objOleDbConnection.Database;
                            }
                        }
                    }
                    catch (Exception ex)
                    { }
                }
            }
            else if (DatabaseGlobal.DatabaseType.Equals("Oracle"))
            {
                if (DatabaseGlobal.objOleDbConnection != null)
                {
                    try
                    {
                        // The Oracle identity is the server host and db_name. If either query
                        // fails, a fixed fallback string is used, so a code can still be computed.
                        strActivationCode = eTime_ExecuteScalar("SELECT SYS_CONTEXT ('USERENV', 'SERVER_HOST') FROM DUAL", "").ToString() + ":" + eTime_ExecuteScalar("select sys_context('userenv','db_name') from dual", "").ToString();
                    }
                    catch (Exception ex)
                    {
                        strActivationCode = "jdoe:smart";
                    }
                }
            }
            else if (DatabaseGlobal.DatabaseType.Equals("MS Access"))
            {
                // For MS Access the identity is the machine name and adapter address. When
                // IsCheckDBLicenseOnly is set, the address is dropped. This settings read is not
                // inside a try.
                strActivationCode = Environment.MachineName + "-" + GetSystemMacAddress();

                SettingsDAL objSetDal = new SettingsDAL();
                if (objSetDal.GetSettingsScalerBool("MasterSettings", "IsCheckDBLicenseOnly", ""))
                {
                    strActivationCode = Environment.MachineName;
                }                
            }

            // The code sums the UTF-8 bytes of the identity. For example, "AB:C" gives 65+66+58+67
            // = 256, which doubles to 512 in a web application.
            long sumCode = 0;

            byte[] strByte = Encoding.UTF8.GetBytes(strActivationCode.ToCharArray());

            foreach (byte byt in strByte)
                sumCode = sumCode + byt;

            if (DatabaseGlobal.IsWebApplication)
                sumCode = sumCode * 2;


            // Padding to four digits makes sure index 2 exists for the first insert. For example,
            // 512 becomes "0512", while sums of four or more digits stay as they are.
            string strSumCode = sumCode.ToString().PadLeft(4, '0');

            if (DatabaseGlobal.DatabaseType.Equals("SQL Server"))
            {
                // The second index counts positions in the string that already holds the first
                // code. MS Access uses 6 where the other types use 5, and each index must not
                // exceed the string's current length.
                strSumCode = strSumCode.Insert(2, SQLDataAbseTypecode1);
                strSumCode = strSumCode.Insert(5, SQLDataAbseTypecode2);
            }
            else if (DatabaseGlobal.DatabaseType.Equals("Oracle"))
            {
                strSumCode = strSumCode.Insert(2, OracleDataAbseTypecode1);
                strSumCode = strSumCode.Insert(5, OracleDataAbseTypecode2);
            }
            else if (DatabaseGlobal.DatabaseType.Equals("MS Access"))
            {
                strSumCode = strSumCode.Insert(2, MSAccessDataAbseTypecode1);
                strSumCode = strSumCode.Insert(6, MSAccessDataAbseTypecode2);
            }


            // The end code is added only for web applications on SQL Server or Oracle.
            if (DatabaseGlobal.DatabaseType.Equals("SQL Server") && DatabaseGlobal.IsWebApplication)
            {
                strSumCode = strSumCode + SQLDatabaseEndCode;
            }
            else if (DatabaseGlobal.DatabaseType.Equals("Oracle") && DatabaseGlobal.IsWebApplication)
            {
                strSumCode = strSumCode + OracleDatabaseEndCode;
            }

            // For a DatabaseType outside the three known ones, the identity stays empty and the
            // sum is 0. The result is then "001100" + "0000".
            return "001100" + strSumCode;
        }

        /// <summary>
        /// Returns the physical address of the adapter named "Ethernet". If there is none, it uses
        /// "Local Area Connection", and after that the first adapter listed. Because the address
        /// depends on which adapter is chosen, the codes built from it depend on it too.
        /// </summary>
        public string GetSystemMacAddress()
        {
            string strMacAddress = "";

            NetworkInterface[] objAllInterFace = NetworkInterface.GetAllNetworkInterfaces();


            if (objAllInterFace.Length != 0)
            {
                NetworkInterface objCurInterFace = objAllInterFace.Where(objInterFace => objInterFace.Name
                                                        == "Ethernet").FirstOrDefault();
                if (objCurInterFace != null)
                {
                    strMacAddress = objCurInterFace.GetPhysicalAddress().ToString();
                    writeLogFile("From Ethernet - " + strMacAddress);
                }
                else
                {
                    NetworkInterface objCurInterFace1 = objAllInterFace.Where(objInterFace => objInterFace.Name
                                        == "Local Area Connection").FirstOrDefault();
                    if (objCurInterFace1 != null)
                    {
                        strMacAddress = objCurInterFace1.GetPhysicalAddress().ToString();
                        writeLogFile("From Local Area Connection - " + strMacAddress);
                    }
                    else
                    {
                        // The fallback depends on the order in which the system lists the
                        // interfaces.
                        strMacAddress = objAllInterFace[0].GetPhysicalAddress().ToString();
                        writeLogFile("From GetPhysicalAddress - " + strMacAddress);
                    }
                }
            }

            // With no network interfaces at all, this returns an empty string.
            return strMacAddress;
        }
        private void writeLogFile(string strMessage)
        {
            

        }

        /// <summary>
        /// Builds the newer activation code. For SQL Server it reads the database name with
        /// DB_NAME(), and in web applications it also mixes in GetOSSerialNumber. The result has
        /// the prefix "00011".
        /// </summary>
        public string GetNewLogicActivationcode()
        {
            string strActivationCode = "";
            if (DatabaseGlobal.DatabaseType.Equals("SQL Server"))
            {
                if (DatabaseGlobal.objOleDbConnection != null)
                {
                    string ServerName = eTime_ExecuteScalar("select @@ServerName", "").ToString();
                    string DatabaseName = eTime_ExecuteScalar("select DB_NAME()", "").ToString();

                    if (DatabaseGlobal.IsWebApplication)
                        strActivationCode = ServerName + GetOSSerialNumber() + ":" + DatabaseName;
                    else
                        strActivationCode = ServerName + ":" + DatabaseName;

                    try
                    {
                        SettingsDAL objSetDal = new SettingsDAL();
                        object objvalue = objSetDal.GetSettingsScaler("MasterSettings", "IsCheckDBLicenseOnly", "");

                        if (objvalue != null)
                        {
                            bool IsCheckDBLicenseOnly = Convert.ToBoolean(Convert.ToInt16(objvalue));

                            if (IsCheckDBLicenseOnly)
                            {
                                // This line sets the shared static flag to true for the rest of
                                // the process. The flag doubles this sum and adds the SQL Server
                                // end code. It also affects every later call to any generator in
                                // this class.
                                DatabaseGlobal.IsWebApplication = true;
                                strActivationCode = ServerName + ":" + DatabaseName;
                            }
                        }
                    }
                    catch (Exception ex)
                    { }
                }
            }
            else if (DatabaseGlobal.DatabaseType.Equals("Oracle"))
            {
                if (DatabaseGlobal.objOleDbConnection != null)
                {
                    try
                    {
                        strActivationCode = eTime_ExecuteScalar("SELECT SYS_CONTEXT ('USERENV', 'SERVER_HOST') FROM DUAL", "").ToString() + ":" + eTime_ExecuteScalar("select sys_context('userenv','db_name') from dual", "").ToString();
                    }
                    catch (Exception ex)
                    {
                        strActivationCode = "jdoe:smart";
                    }
                }
            }
            else if (DatabaseGlobal.DatabaseType.Equals("MS Access"))
            {
                // For MS Access there is no IsCheckDBLicenseOnly check here, so the machine part
                // is always included.
                strActivationCode = Environment.MachineName + "-" + GetOSSerialNumber();
            }


            long sumCode = 0;

            byte[] strByte = Encoding.UTF8.GetBytes(strActivationCode.ToCharArray());

            foreach (byte byt in strByte)
                sumCode = sumCode + byt;

            if (DatabaseGlobal.IsWebApplication)
                sumCode = sumCode * 2;


            string strSumCode = sumCode.ToString().PadLeft(4, '0');

            if (DatabaseGlobal.DatabaseType.Equals("SQL Server"))
            {
                strSumCode = strSumCode.Insert(2, SQLDataAbseTypecode1);
                strSumCode = strSumCode.Insert(5, SQLDataAbseTypecode2);
            }
            else if (DatabaseGlobal.DatabaseType.Equals("Oracle"))
            {
                strSumCode = strSumCode.Insert(2, OracleDataAbseTypecode1);
                strSumCode = strSumCode.Insert(5, OracleDataAbseTypecode2);
            }
            else if (DatabaseGlobal.DatabaseType.Equals("MS Access"))
            {
                strSumCode = strSumCode.Insert(2, MSAccessDataAbseTypecode1);
                strSumCode = strSumCode.Insert(6, MSAccessDataAbseTypecode2);
            }


            if (DatabaseGlobal.DatabaseType.Equals("SQL Server") && DatabaseGlobal.IsWebApplication)
            {
                strSumCode = strSumCode + SQLDatabaseEndCode;
            }
            else if (DatabaseGlobal.DatabaseType.Equals("Oracle") && DatabaseGlobal.IsWebApplication)
            {
                strSumCode = strSumCode + OracleDatabaseEndCode;
            }

            // This has the same "00011" prefix as GetActivationcode. The two codes differ only in
            // how the identity string is built.
            return "00011" + strSumCode;
        }

        /// <summary>
        /// Builds the older activation code. For SQL Server the identity is just the server name,
        /// ":" and the connection's database name, with no machine part.
        /// </summary>
        public string GetActivationcode()
        {
            string strActivationCode = "";

            if (DatabaseGlobal.DatabaseType.Equals("SQL Server"))
            {
                if (DatabaseGlobal.objOleDbConnection != null)
                    strActivationCode = eTime_ExecuteScalar("select @@ServerName", "").ToString() + ":" + DatabaseGlobal.objOleDbConnection.Database;
            }
            else if (DatabaseGlobal.DatabaseType.Equals("Oracle"))
            {
                if (DatabaseGlobal.objOleDbConnection != null)
                {
                    try
                    {
                        strActivationCode = eTime_ExecuteScalar("SELECT SYS_CONTEXT ('USERENV', 'SERVER_HOST') FROM DUAL", "").ToString() + ":" + eTime_ExecuteScalar("select sys_context('userenv','db_name') from dual", "").ToString();
                    }
                    catch (Exception ex)
                    {
                        strActivationCode = "jdoe:smart";
                    }
                }
            }
            else if (DatabaseGlobal.DatabaseType.Equals("MS Access"))
            {
                // GetOSSerialNumber returns the adapter address, so this MS Access identity is the
                // machine name joined to that address.
                strActivationCode = Environment.MachineName + "-" + GetOSSerialNumber();
            }


            long sumCode = 0;

            byte[] strByte = Encoding.UTF8.GetBytes(strActivationCode.ToCharArray());

            foreach (byte byt in strByte)
                sumCode = sumCode + byt;

            if (DatabaseGlobal.IsWebApplication)
                sumCode = sumCode * 2;


            string strSumCode = sumCode.ToString().PadLeft(4, '0');

            if (DatabaseGlobal.DatabaseType.Equals("SQL Server"))
            {
                strSumCode = strSumCode.Insert(2, SQLDataAbseTypecode1);
                strSumCode = strSumCode.Insert(5, SQLDataAbseTypecode2);
            }
            else if (DatabaseGlobal.DatabaseType.Equals("Oracle"))
            {
                strSumCode = strSumCode.Insert(2, OracleDataAbseTypecode1);
                strSumCode = strSumCode.Insert(5, OracleDataAbseTypecode2);
            }
            else if (DatabaseGlobal.DatabaseType.Equals("MS Access"))
            {
                strSumCode = strSumCode.Insert(2, MSAccessDataAbseTypecode1);
                strSumCode = strSumCode.Insert(6, MSAccessDataAbseTypecode2);
            }


            if (DatabaseGlobal.DatabaseType.Equals("SQL Server") && DatabaseGlobal.IsWebApplication)
            {
                strSumCode = strSumCode + SQLDatabaseEndCode;
            }
            else if (DatabaseGlobal.DatabaseType.Equals("Oracle") && DatabaseGlobal.IsWebApplication)
            {
                strSumCode = strSumCode + OracleDatabaseEndCode;
            }

            return "00011" + strSumCode;
        }






        /// <summary>
        /// Returns the same string as GetSystemMacAddress.
        /// </summary>
        public string GetOSSerialNumber()
        {
            return GetSystemMacAddress();
        }
    }
}
