/*
 * Pulls clocking records from an Anviz terminal through the TimeAttendance.AnvizNew calls and
 * stores those at or after a cutoff time through DeviceDAL, optionally copying each one to a
 * parallel database. The cutoff is the last download time moved back by the configured number of
 * missed-log days. Records arrive in native buffers: each progress call returns a pointer and a
 * count, and every record is copied into the shared clocking field before it is read, after which
 * the buffer is freed. Clearing the device depends on the read finishing, and the connection is
 * closed at the end.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using log4net;
using System;
using System.Collections;
using System.Configuration.Install;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text;
using System.Windows.Forms;

namespace WindowsService1
{
    public partial class Service1 : ServiceBase
    {
        /// <summary>
        /// DeviceDirection is the configured direction text that decides AttDirection.
        /// LastLogDownloadDate must be text that Convert.ToDateTime can parse, or the call throws
        /// before any reading starts.
        /// </summary>
        public void DownLoadLogs_Anviz(int DeviceId, string DeviceName, string DeviceDirection, string LastLogDownloadDate)
        {
            log.Info("{"+DateTime.Now.ToString()+"}" + "Entered DownLoadLogs CheckMisedLogsDays logInfo");

             WriteDownalodLogs("Entered DownLoadLogs CheckMisedLogsDays");
            // cnt_check stays 0 when the setting is null, which leaves the cutoff unchanged; a set
            // value must fit a 16-bit integer to convert.
            Int32 cnt_check = 0;
            if (objDataCollectorService2.CheckMisedLogsDays != null)
                cnt_check = Convert.ToInt16(objDataCollectorService2.CheckMisedLogsDays);
            log.Info("{" + DateTime.Now.ToString() + "}" + "End DownLoadLogs CheckMisedLogsDays");
            // Rewriting the date in a fixed format means the per-record comparison below re-parses
            // text in a known shape.
            LastLogDownloadDate = Convert.ToDateTime(LastLogDownloadDate).ToString("yyyy-MM-dd HH:mm:ss");
            if (cnt_check > 0)
            {
                // For example, a last download of day D at 10:00 with CheckMisedLogsDays of 2
                // gives a cutoff of D minus 2 days at 10:00, so two days of punches are read
                // again.
                LastLogDownloadDate = (Convert.ToDateTime(LastLogDownloadDate).AddDays(-cnt_check)).ToString("yyyy-MM-dd HH:mm:ss");
            }
            log.Info("{" + DateTime.Now.ToString() + "}" + "End DownLoadLogs CheckMisedLogsDays2");
            WriteDownalodLogs("Entered DownLoadLogs");
            string EmployeeID = "0";
            Int32 VerifyMode = 0;
            Int32 InOutMode = 0;
            Int32 WorkCode = 0;
             int iMachineNumber = 0;

             Int64 LogCount = 0;
            int ret_value;
            int Count = 0, i = 0;
            int lastindex = 0;
            int buffercnt = 0;
            int tempi = 0;
            int LogCountTotal = 0;
            bool readFailed = false;

            string LOGRECORDLOCATION = "";

            DeviceDAL objDeviceDAL = new DeviceDAL();
           
           // Device details are fetched once and reused for every record's parallel export.
           Biometric objBiometric= objDeviceDAL.GetDeviceDetails(DeviceId);
           log.Info("{" + DateTime.Now.ToString() + "}" + "Get Device Details from Database");
            try {
               
                // A return of 1 lets reading start, and lastindex then holds the index passed to
                // every progress call.
                if (TimeAttendance.AnvizNew.CKT_GetClockingRecordEx(0, ref lastindex) == 1)
                {
                    int cnt = 1;
                    {

                        int normalindex = lastindex;
                        do
                        {
                            // Each call sets buffercnt to the number of records in this chunk and
                            // i to the address of their native buffer. A return of 0 leaves the
                            // loop at once, while the while condition ends it after a call
                            // returning 1, so that last chunk is still processed.
                            ret_value = TimeAttendance.AnvizNew.CKT_GetClockingRecordProgress(normalindex, ref Count, ref buffercnt, ref i);

                            if (ret_value == 0)
                                break;
                            int nSize = Marshal.SizeOf(clocking);
                                // tempi keeps the buffer start because i moves forward record by
                                // record, and the start is what must be freed.
                                tempi = i;
                            for (int j = 0; j < buffercnt; j++)
                            {
                              
                                // With a record size of N bytes, record j is copied from address
                                // tempi + j*N into the clocking field.
                                RtlMoveMemory(ref clocking, i, nSize);
                                i = i + nSize;
                                // Records with a negative PersonID are skipped and add nothing to
                                // cnt or LogCountTotal.
                                if (clocking.PersonID < 0)
                                    continue;
                                string empId = clocking.PersonID.ToString();
                                // The time bytes are decoded with the system default code page.
                                // Text that does not parse throws into the outer catch, which ends
                                // the whole read and marks it failed.
                                var DateTime_new = Encoding.Default.GetString(clocking.Time).ToString();
                                var Direction = clocking.Stat.ToString();
                                var WorkCode_new = clocking.ID.ToString();
                                var StatusCode = clocking.WorkType.ToString();

                                // The comparison is inclusive, so a punch stamped exactly at the
                                // cutoff is stored.
                                if (Convert.ToDateTime(DateTime_new) >= Convert.ToDateTime(LastLogDownloadDate))
                                {
                                    string DeviceDirection_new = "";
                                    // Stat 128 maps to in and 129 to out; any other value leaves
                                    // the device direction empty.
                                    if (Direction.Equals("128"))
                                    {
                                        DeviceDirection_new = "in";
                                    }
                                    else if (Direction.Equals("129"))
                                    {
                                        DeviceDirection_new = "out";
                                    }

                                    var objBiometricLogs = new BiometricLogs();

                                    Hashtable objHashTableParameter = new Hashtable();
                                   


                                    // The configured device direction decides AttDirection: fixed
                                    // in or out devices override the punch, the system setting
                                    // keeps the punch value, the alternate setting blanks it, and
                                    // any other text keeps the punch value.
                                    string atdDirection = DeviceDirection_new;
                                    if (DeviceDirection == "In Device")
                                        atdDirection = "in";
                                    else if (DeviceDirection == "Out Device")
                                        atdDirection = "out";
                                    else if (DeviceDirection == "System Direction(In\\Out Device)")
                                    {
                                        atdDirection = DeviceDirection_new;
                                        InOutMode.ToString();
                                    }
                                    else if (DeviceDirection == "Alternate In\\Out Device")
                                        atdDirection = "";
                                     // Direction keeps what the device reported, while
                                     // AttDirection carries the configured choice. A new table per
                                     // record keeps Hashtable.Add from throwing on duplicate keys.
                                     objHashTableParameter.Add("DeviceId", DeviceId);
                                    objHashTableParameter.Add("DownloadDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
                                     objHashTableParameter.Add("UserId", empId);
                                    objHashTableParameter.Add("LogDate", Convert.ToDateTime(DateTime_new).ToString("yyyy-MM-dd HH:mm:ss"));
                                     objHashTableParameter.Add("Direction", DeviceDirection_new);
                                    objHashTableParameter.Add("AttDirection", atdDirection);
                                    objHashTableParameter.Add("WorkCode", StatusCode);
                                     objHashTableParameter.Add("StatusCode", StatusCode);
                                    objHashTableParameter.Add("VerificationMode", VerifyMode);
                                    objHashTableParameter.Add("IsApproved", "1");
                                    objHashTableParameter.Add("LOGRECORDLOCATION", " ");
                                    objHashTableParameter.Add("Lattitude", " ");
                                    objHashTableParameter.Add("Longitude", " ");
                                    objHashTableParameter.Add("NetworkLattitude", " ");

                                    WriteDownalodLogs("Hash table Created for New Log");
                                    WriteDownalodLogs("Fetch New Log AttDirection - " + atdDirection);


                                    objDeviceDAL = new DeviceDAL();
                                    // The device's last ping is updated once for each punch that
                                    // passes the cutoff, before storing is attempted.
                                    objDeviceDAL.UpdateDeviceLastPingByDeviceId(DeviceId.ToString());

                                    LogCount++;

                                    // A failed store is only logged; the loop goes on, and the
                                    // parallel export below is still attempted for the same punch.
                                    try
                                    {
                                        objDeviceDAL.AddDeviceLogs(objHashTableParameter, true, "");
                                        WriteDownalodLogs("Begin to Check DownloadLog on Cloud");
                                    }
                                    catch (Exception exdad)
                                    {
                                        log.Error("Error-" + "{" + DateTime.Now.ToString() + "}" + "AddDeviceLogs -" + exdad.Message);
                                    }

                                    try
                                    {
                                        // IsParallelDatabaseExport must convert to a boolean, or
                                        // the exception is caught and logged here.
                                        if (Convert.ToBoolean(objParallelDatabaseExport.IsParallelDatabaseExport))
                                            objDeviceDAL.InsertParallelDatabaseLogs(objBiometric, objParallelDatabaseExport, empId, Convert.ToDateTime(DateTime_new).ToString("yyyy-MM-dd HH:mm:ss"),
                                            DeviceDirection_new, InOutMode.ToString(), "");
                                    }
                                    catch (Exception exdad)
                                    {
                                        log.Error("Error-" + "{" + DateTime.Now.ToString() + "}" + "InsertParallelDatabaseLogs -" + exdad.Message);
                                    }
                                    
                                }
                                cnt++;
                                LogCountTotal++;
                            }

                        // Each chunk's buffer is freed after all of its records have been copied.
                        if (tempi != 0)
                        {
                            TimeAttendance.AnvizNew.CKT_FreeMemory(tempi);
                        }
                    }
                    while ((ret_value != 1));

                    }


                }
            }
            
            catch (Exception exRead)
            {
                // readFailed is set only here. Errors from storing or exporting a single punch are
                // caught inside the loop and leave it false.
                readFailed = true;
                log.Error("Error-" + "{" + DateTime.Now.ToString() + "}" + "DownLoadLogs_Anviz -" + exRead.Message);
                TimeAttendance.AnvizNew.CKT_FreeMemory(tempi);
            }

            // Clearing runs only when reading completed, so punches that were never stored
            // stay on the device.
            if (!readFailed && Convert.ToBoolean(objDataCollectorService2.IsClearAfterDownload))
            {
                TimeAttendance.AnvizNew.CKT_ClearClockingRecord(0, 0, 0);
            }
            // The disconnect runs after the read loop, whether or not the loop threw.
            TimeAttendance.AnvizNew.CKT_Disconnect();
        }
    }
}
