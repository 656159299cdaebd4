/*
 * Builds the device summary for the licence. One query reads the serial number and vendor of each
 * device with DeviceId above 5, and the rows are sorted into a total list and three vendor lists.
 * The counts and the comma-joined serial numbers of those lists are set on a ClientBiometricInfo,
 * together with the application URL from DeviceDAL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class LicenseDAL
    {
        /// <summary>
        /// Counts the licensed devices (DeviceId above 5, as the licence check counts them) in total and per
        /// vendor, where a device belongs to the vendor its DeviceVendor names (BMX, SSL or GKTech), and lists
        /// their serial numbers. ServerURL is the address the devices last reported to.
        /// </summary>
        public ClientBiometricInfo GetClientBiometricInfoDetails()
        {
            ClientBiometricInfo objClientBiometricInfo = new ClientBiometricInfo();
            DataTable dtDevices = eTime_ReturnDataTableWithParameters("SELECT SerialNumber, DeviceVendor FROM Devices WHERE DeviceId>@p0 ORDER BY DeviceId", "", 5);

            List<string> AllSerialNumbers = new List<string>();
            List<string> BMXSerialNumbers = new List<string>();
            List<string> SSLSerialNumbers = new List<string>();
            List<string> GKTechSerialNumbers = new List<string>();
            foreach (DataRow dr in dtDevices.Rows)
            {
                // Null columns become empty strings, so a device without a serial number still
                // counts and adds an empty entry to the joined lists.
                string SerialNumber = dr["SerialNumber"] == DBNull.Value ? "" : dr["SerialNumber"].ToString().Trim();
                string DeviceVendor = dr["DeviceVendor"] == DBNull.Value ? "" : dr["DeviceVendor"].ToString().Trim();
                AllSerialNumbers.Add(SerialNumber);
                // Vendors match by case-insensitive substring, and the first match wins. A vendor
                // text holding both BMX and SSL counts only as BMX, and one holding none of the
                // three names counts only in the total.
                if (DeviceVendor.IndexOf("BMX", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    BMXSerialNumbers.Add(SerialNumber);
                }
                else if (DeviceVendor.IndexOf("SSL", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    SSLSerialNumbers.Add(SerialNumber);
                }
                else if (DeviceVendor.IndexOf("GKTech", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    GKTechSerialNumbers.Add(SerialNumber);
                }
            }

            objClientBiometricInfo.TotalDeviceCount = AllSerialNumbers.Count;
            objClientBiometricInfo.BMXDeviceCount = BMXSerialNumbers.Count;
            objClientBiometricInfo.SSLDevCount = SSLSerialNumbers.Count;
            objClientBiometricInfo.GKTechDevCount = GKTechSerialNumbers.Count;
            // Serial numbers are joined with commas and no spaces, in DeviceId order.
            objClientBiometricInfo.AllSerialNumber = string.Join(",", AllSerialNumbers);
            objClientBiometricInfo.BMXDeviceSerialNumber = string.Join(",", BMXSerialNumbers);
            objClientBiometricInfo.SSLSerialNumber = string.Join(",", SSLSerialNumbers);
            objClientBiometricInfo.GKTechSerialNumber = string.Join(",", GKTechSerialNumbers);
            objClientBiometricInfo.ServerURL = new DeviceDAL().GetApplicationURL();
            return objClientBiometricInfo;
        }
    }
}
