/*
 * Writes a device's serial number, id, customer name and direction into the CloudDevices table of
 * the multi-domain database. A serial number not seen before gets a new row, and a known one has
 * its row updated. The class opens its own SqlConnection from
 * DatabaseGlobal.MultiDomainConnectionString instead of using the inherited helpers. On that
 * connection it runs a count query and then one insert or one update.
 */
using System;
using System.Data.SqlClient;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Registers a customer's device in the shared multi-domain database (the one that also
    /// holds domaindetails), so the cloud side knows which customer a serial number belongs to.
    /// Nothing is registered when no multi-domain database is configured.
    /// </summary>
    public class HCloudDeviceDAL : DatabaseGlobal
    {
        public void AddEditDeviceToSybenixCloud(string DeviceId, string LastPing, string SerialNumber, string CustomerName, string DeviceDirection)
        {
            // A blank serial number is skipped as well, because it is the key the row is found by.
            if (string.IsNullOrWhiteSpace(DatabaseGlobal.MultiDomainConnectionString) || string.IsNullOrWhiteSpace(SerialNumber))
            {
                return;
            }
            using (SqlConnection conn = new SqlConnection(DatabaseGlobal.MultiDomainConnectionString))
            {
                conn.Open();
                int intCount;
                using (SqlCommand cmd = new SqlCommand("Select Count(*) from CloudDevices where SerialNumber=@SerialNumber", conn))
                {
                    cmd.Parameters.AddWithValue("@SerialNumber", SerialNumber);
                    intCount = Convert.ToInt32(cmd.ExecuteScalar());
                }
                // Only the insert writes LastPing; the update leaves the stored value as it was.
                string strSQL = intCount == 0
                    ? "Insert into CloudDevices(SerialNumber,DeviceId,CustomerName,DeviceDirection,LastPing) values(@SerialNumber,@DeviceId,@CustomerName,@DeviceDirection,@LastPing)"
                    : "Update CloudDevices set DeviceId=@DeviceId,CustomerName=@CustomerName,DeviceDirection=@DeviceDirection where SerialNumber=@SerialNumber";
                using (SqlCommand cmd = new SqlCommand(strSQL, conn))
                {
                    cmd.Parameters.AddWithValue("@SerialNumber", SerialNumber);
                    // Null text values are stored as empty strings. @LastPing is added for both
                    // statements, but only the insert statement uses it.
                    cmd.Parameters.AddWithValue("@DeviceId", DeviceId ?? "");
                    cmd.Parameters.AddWithValue("@CustomerName", CustomerName ?? "");
                    cmd.Parameters.AddWithValue("@DeviceDirection", DeviceDirection ?? "");
                    cmd.Parameters.AddWithValue("@LastPing", LastPing ?? "");
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }
    }
}
