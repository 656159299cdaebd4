/*
 * Derives activation codes from the identity of the database server or machine the program runs
 * against. Each generator builds an identity string whose parts depend on
 * DatabaseGlobal.DatabaseType and sums its UTF-8 bytes into a checksum. The checksum is padded to
 * at least four digits, has database-type codes spliced in, and may get an end code appended;
 * these codes are held by the DatabaseGlobal base. The three generators differ in which machine
 * parts they include, when the checksum is doubled and what prefix they add.
 * GetOSSerialNumberAndSystemMacAddress and GetSystemMacAddress supply the hardware part and fall
 * back to a fixed string on failure.
 */
using System.Data.OleDb;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ralroNor.ClassObj;
using System.Data.Common;
using System.Text;
using eTimeMate;
using System.Net.NetworkInformation;

namespace ralroNor.Data_Access_Layler
{
    public partial class LoginDAL : DatabaseGlobal
    {
        /// <summary>
        /// The identity for SQL Server is the server name, the hardware id and the database name;
        /// for Oracle it is the server host and the database name; for MS Access it is the machine
        /// name and the hardware id. An unknown DatabaseType or a null connection leaves the string
        /// empty, giving a byte sum of 0 and the digits 0000.
        /// </summary>
        public string GetWebNewLogicActivationcode()
        {
            string strServerName = "";
            if (DatabaseGlobal.DatabaseType.Equals("SQL Server"))
            {
                if (objOleDbConnection != null)
                {
                    strServerName = eTime_ExecuteScalar("select @@ServerName", "").ToString() + GetOSSerialNumberAndSystemMacAddress() + ":" + objOleDbConnection.Database;
                }
            }
            else if (DatabaseGlobal.DatabaseType.Equals("Oracle"))
            {
                if (objOleDbConnection != null)
                {
                    try
                    {
                        strServerName = eTime_ExecuteScalar("SELECT SYS_CONTEXT ('USERENV', 'SERVER_HOST') FROM DUAL", "").ToString() + ":" + eTime_ExecuteScalar("select sys_context('userenv','db_name') from dual", "").ToString();
                    }
                    catch (Exception Ex)
                    { 
                        // If either Oracle context query fails, a fixed identity string is used,
                        // so a code is still produced instead of the exception escaping.
                        strServerName = "jdoe:demo"; 
                    }
                }
            }
            else if (DatabaseGlobal.DatabaseType.Equals("MS Access"))
            {
                strServerName = Environment.MachineName + "-" + GetOSSerialNumberAndSystemMacAddress();
            }

            Int64 intServerCalculation = 0;
            // Worked example: an identity of "AB" sums to 65+66=131, is doubled to 262 and padded
            // to 0262. The sum ignores character order, so two identities with the same characters
            // in a different order give the same value.
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(strServerName.ToCharArray()))
            {
                intServerCalculation = intServerCalculation + b;
            }
            intServerCalculation = intServerCalculation * 2;
            // PadLeft only lengthens short numbers, so the first insertion at index 2 has at least
            // four digits to work on, and longer checksums keep all their digits.
            string strLoginCal = intServerCalculation.ToString().PadLeft(4, '0');

            if (DatabaseGlobal.DatabaseType.Equals("SQL Server"))
            {
                // The second Insert index counts characters of the string that already holds the
                // first code, so where the second code lands depends on the length of the first.
                strLoginCal = strLoginCal.Insert(2, SQLDataAbseTypecode1);
                strLoginCal = strLoginCal.Insert(5, SQLDataAbseTypecode2);
            }
            else if (DatabaseGlobal.DatabaseType.Equals("Oracle"))
            {
                strLoginCal = strLoginCal.Insert(2, OracleDataAbseTypecode1);
                strLoginCal = strLoginCal.Insert(5, OracleDataAbseTypecode2);
            }
            else if (DatabaseGlobal.DatabaseType.Equals("MS Access"))
            {
                // MS Access places its second code at index 6 rather than 5.
                strLoginCal = strLoginCal.Insert(2, MSAccessDataAbseTypecode1);
                strLoginCal = strLoginCal.Insert(6, MSAccessDataAbseTypecode2);
            }

            // Only SQL Server and Oracle append an end code; MS Access codes end after the spliced
            // digits.
            if (DatabaseGlobal.DatabaseType.Equals("SQL Server"))
            {
                strLoginCal = strLoginCal + SQLDatabaseEndCode;
            }
            else if (DatabaseGlobal.DatabaseType.Equals("Oracle"))
            {
                strLoginCal = strLoginCal + OracleDatabaseEndCode;
            }

            // The result is the fixed prefix followed by the spliced checksum.
            return "00011" + strLoginCal;


        }
        /// <summary>
        /// Uses the same scheme as GetWebNewLogicActivationcode, but with the MAC address from
        /// GetSystemMacAddress and a different prefix. The doubling and the end code apply only
        /// when IsActualWebRequest is true.
        /// </summary>
        public string GetNewLogicActivationcodeForPayroll(bool IsActualWebRequest)
        {
            string strServerName = "";
            if (DatabaseGlobal.DatabaseType.Equals("SQL Server"))
            {
                if (objOleDbConnection != null)
                {
                    string DbServerName = eTime_ExecuteScalar("select @@ServerName", "").ToString();
                    strServerName = DbServerName + GetSystemMacAddress() + ":" + objOleDbConnection.Database;
                    try
                    {
                        SettingsDAL objSettingsDAL = new SettingsDAL();
                        // When the MasterSettings flag IsCheckDBLicenseOnly is set, the hardware
                        // part is dropped and the code depends only on the server and database
                        // names. Any error while reading the flag is swallowed, and the identity
                        // that includes the hardware part is kept.
                        object IsCheckDBLicenseOnlyObj = objSettingsDAL.GetSettingsScaler("MasterSettings", "IsCheckDBLicenseOnly", "");
                        if (IsCheckDBLicenseOnlyObj!=null && Convert.ToBoolean(Convert.ToInt16(IsCheckDBLicenseOnlyObj)))
                        {
                                strServerName = DbServerName + ":" + objOleDbConnection.Database;
                        }
                    }
                    catch (Exception Ex) { }
                }
            }
            else if (DatabaseGlobal.DatabaseType.Equals("Oracle"))
            {
                if (objOleDbConnection != null)
                {
                    try
                    {
                        strServerName = eTime_ExecuteScalar("SELECT SYS_CONTEXT ('USERENV', 'SERVER_HOST') FROM DUAL", "").ToString() + ":" + eTime_ExecuteScalar("select sys_context('userenv','db_name') from dual", "").ToString();
                    }
                    catch (Exception Ex)
                    {
                        strServerName = "jdoe:demo";
                    }
                }
            }
            else if (DatabaseGlobal.DatabaseType.Equals("MS Access"))
            {
                strServerName = Environment.MachineName + "-"+GetSystemMacAddress();
                SettingsDAL objSettingsDAL = new SettingsDAL();
                // For MS Access the same flag reduces the identity to the machine name alone.
                if (objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsCheckDBLicenseOnly", ""))
                {
                    strServerName = Environment.MachineName;
                }
            }



            Int64 intServerCalculation = 0;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(strServerName.ToCharArray()))
            {
                intServerCalculation = intServerCalculation + b;
            }
            // Example: for a byte sum of 131, a web request yields 262, padded to 0262, while any
            // other call yields 131, padded to 0131.
            if(IsActualWebRequest)
            intServerCalculation = intServerCalculation * 2;


            string strLoginCal = intServerCalculation.ToString().PadLeft(4, '0');

            if (DatabaseGlobal.DatabaseType.Equals("SQL Server"))
            {
                strLoginCal = strLoginCal.Insert(2, SQLDataAbseTypecode1);
                strLoginCal = strLoginCal.Insert(5, SQLDataAbseTypecode2);
            }
            else if (DatabaseGlobal.DatabaseType.Equals("Oracle"))
            {
                strLoginCal = strLoginCal.Insert(2, OracleDataAbseTypecode1);
                strLoginCal = strLoginCal.Insert(5, OracleDataAbseTypecode2);
            }
            else if (DatabaseGlobal.DatabaseType.Equals("MS Access"))
            {
                strLoginCal = strLoginCal.Insert(2, MSAccessDataAbseTypecode1);
                strLoginCal = strLoginCal.Insert(6, MSAccessDataAbseTypecode2);
            }


            if (DatabaseGlobal.DatabaseType.Equals("SQL Server") && IsActualWebRequest)
            {
                strLoginCal = strLoginCal + SQLDatabaseEndCode;
            }
            else if (DatabaseGlobal.DatabaseType.Equals("Oracle") && IsActualWebRequest)
            {
                strLoginCal = strLoginCal + OracleDatabaseEndCode;
            }
            return "001100" + strLoginCal;
        }
        
        /// <summary>
        /// In this older scheme the SQL Server identity has no hardware part and MS Access uses
        /// only the hardware id. The doubling and the end code follow the global IsWebApplication
        /// flag, and no prefix is added.
        /// </summary>
        public string GetPreviousLogicActivationcode()
        {

            string strServerName = "";
            if (DatabaseGlobal.DatabaseType.Equals("SQL Server"))
            {
                if (objOleDbConnection != null)
                {
                    strServerName = eTime_ExecuteScalar("select @@ServerName", "").ToString() + ":" + objOleDbConnection.Database;
                }
            }
            else if (DatabaseGlobal.DatabaseType.Equals("Oracle"))
            {
                if (objOleDbConnection != null)
                {
                    try
                    {
                        strServerName = eTime_ExecuteScalar("SELECT SYS_CONTEXT ('USERENV', 'SERVER_HOST') FROM DUAL", "").ToString() + ":" + eTime_ExecuteScalar("select sys_context('userenv','db_name') from dual", "").ToString();
                    }
                    catch (Exception Ex)
                    {
                        strServerName = "jdoe:demo";
                    }
                }
            }
            else if (DatabaseGlobal.DatabaseType.Equals("MS Access"))
            {
                strServerName = GetOSSerialNumberAndSystemMacAddress();
            }
            Int64 intServerCalculation = 0;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(strServerName.ToCharArray()))
            {
                intServerCalculation = intServerCalculation + b;
            }

            if (DatabaseGlobal.IsWebApplication)
            {
                intServerCalculation = intServerCalculation * 2;
            }


            string strLoginCal = intServerCalculation.ToString().PadLeft(4, '0');

            if (DatabaseGlobal.DatabaseType.Equals("SQL Server"))
            {
                strLoginCal = strLoginCal.Insert(2, SQLDataAbseTypecode1);
                strLoginCal = strLoginCal.Insert(5, SQLDataAbseTypecode2);
            }
            else if (DatabaseGlobal.DatabaseType.Equals("Oracle"))
            {
                strLoginCal = strLoginCal.Insert(2, OracleDataAbseTypecode1);
                strLoginCal = strLoginCal.Insert(5, OracleDataAbseTypecode2);
            }
            else if (DatabaseGlobal.DatabaseType.Equals("MS Access"))
            {
                strLoginCal = strLoginCal.Insert(2, MSAccessDataAbseTypecode1);
                strLoginCal = strLoginCal.Insert(6, MSAccessDataAbseTypecode2);
            }


            if (DatabaseGlobal.DatabaseType.Equals("SQL Server") && IsWebApplication)
            {
                strLoginCal = strLoginCal + SQLDatabaseEndCode;
            }
            else if (DatabaseGlobal.DatabaseType.Equals("Oracle") && IsWebApplication)
            {
                strLoginCal = strLoginCal + OracleDatabaseEndCode;
            }

            return strLoginCal;
        }

        /// <summary>
        /// Returns the result of GetSystemMacAddress. Only if that call throws does it query WMI
        /// for the operating system serial number, returning the first non-empty one. Any failure
        /// on the WMI path yields a fixed fallback string.
        /// </summary>
        public string GetOSSerialNumberAndSystemMacAddress()
        {
            try
            {
                try
                {
                    
                   return GetSystemMacAddress();
                   
                }
                catch (Exception ex)
                {

                }
              
                    string serialNumber = "";
                    System.Management.ManagementObjectSearcher m = new System.Management.ManagementObjectSearcher("Select SerialNumber from  Win32_operatingSystem ");
                    System.Management.ManagementObjectCollection moc = m.Get();
                    System.Management.ManagementObjectCollection.ManagementObjectEnumerator mocEnum = moc.GetEnumerator();
                    while (mocEnum.MoveNext())
                    {
                        serialNumber = (string)((System.Management.ManagementObject)mocEnum.Current)["SerialNumber"];
                        if (serialNumber != "")
                            return serialNumber;
                    }
                    m.Dispose();
                    moc.Dispose();
                    mocEnum.Dispose();
                    return serialNumber;
               
            }
            catch (Exception ex)
            {
                return "123456";
            }
        }

        /// <summary>
        /// Picks the adapter named Ethernet, else the one named Local Area Connection, else the
        /// first adapter listed, and logs which one was used. The result is
        /// PhysicalAddress.ToString, hex digits without separators. No adapters gives an empty
        /// string, and any exception gives a fixed fallback.
        /// </summary>
        public string GetSystemMacAddress()
        {
            string SystemMacAddress = "";
            try
            {

                NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();

                if (nics.Length > 0)
                {

                    // Names are matched exactly and case-sensitively, so a renamed adapter falls
                    // through to the first adapter in the list, in the order the OS returns them.
                    NetworkInterface Ethernet = nics.Where(objInterFace => objInterFace.Name == "Ethernet").FirstOrDefault() as NetworkInterface;

                    if (Ethernet != null)
                    {
                        SystemMacAddress = (Ethernet.GetPhysicalAddress().ToString());
                        writeLogFile("GetSystemMacAddress From Ethernet - "+ SystemMacAddress);
                    }
                    else
                    {
                        NetworkInterface LocalAreaConnection = nics.Where(objInterFace => objInterFace.Name == "Local Area Connection").FirstOrDefault() as NetworkInterface;
                        if (LocalAreaConnection != null)
                        {
                            SystemMacAddress = (LocalAreaConnection.GetPhysicalAddress().ToString());
                            writeLogFile("GetSystemMacAddress From Local Area Connection - " + SystemMacAddress);
                        }
                        else
                        {
                            SystemMacAddress = (nics[0].GetPhysicalAddress().ToString());
                            writeLogFile("GetSystemMacAddress From GetPhysicalAddress - " + SystemMacAddress);
                        }
                    }

                }
                return SystemMacAddress;

            }
            catch (Exception ex)
            {
                return "123456";
            }
        }
    }
}
