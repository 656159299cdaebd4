/*
 * Stores what attendance devices push about enrolled users and queues commands back to devices,
 * mostly by building SQL text and running it through the eTime_ helpers of DatabaseGlobal.
 * Biometric data (basic records, fingerprints, faces, photos) is saved by deleting the matching
 * row and then inserting a new one, keyed on device user code, device and template ids, so a
 * repeated push replaces a row instead of adding one. Direction methods rewrite AttDirection in
 * DeviceLogs or in month tables named DeviceLogs_M_yyyy. SetAlternateAttDirection fills
 * AlternateAttDirection, which UpdatePushLogDirectionByChangingDeviceDirection later copies for
 * alternate devices. AddDeviceCommand and AddDeviceCommandHysoon skip a command whose title is
 * already Pending for the same serial number, and mirror what they add through AddCommandInFiles.
 * When DatabaseType is Oracle, long fingerprint and command parameter strings are cut into 21
 * pieces stored in numbered columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    public partial class DeviceDAL : DatabaseGlobal
    {
        /// <summary>
        /// Makes sure a pushed device user exists as an employee, then replaces that user's
        /// EmployeesBio row for the pushing device. Everything runs inside one try whose catch is
        /// empty, so an exception at any step ends the method quietly and the later steps do not
        /// run. For example, a failed employee insert also leaves the bio row unwritten.
        /// </summary>
        public void AddPushEmployeeBioBasicInformation(Hashtable objHashtable)
        {
            try
            {
                // Only active employees (RecordStatus=1) are counted; the insert below writes
                // RecordStatus 1, so a second push of the same code finds the row and skips
                // creation.
                string strSql = "Select count(*) from Employees where EmployeeCodeInDevice='" + objHashtable["EmployeeCodeInDevice"] + "' and RecordStatus=1";
                // The count goes through Convert.ToInt16, so it must fit in the Int16 range; any
                // count above zero, duplicates included, skips the creation branch.
                short EmployeeCount_So_Far = Convert.ToInt16(eTime_ExecuteScalar(strSql, ""));
                // DeviceId must lie between -32768 and 32767 or Convert.ToInt16 throws, which the
                // outer catch turns into a silent exit.
                int DeviceId = Convert.ToInt16(objHashtable["DeviceId"]);
                int CompanyId = GetCompanyIdByDeviceId(DeviceId);
                // LocationId comes from the device and becomes the new employee's Location column.
                int LocationId = GetLocationIdByDeviceId(DeviceId);
                string strExec;
                if (EmployeeCount_So_Far == 0)
                {
                    // The EmployeeName key must be present, since a missing key gives null and
                    // ToString throws. A blank or whitespace-only name falls back to the device
                    // code, so a push with name "  " and code 1045 is stored as 1045.
                    string strEmployeeName = objHashtable["EmployeeName"].ToString().Trim();
                    if (strEmployeeName == "")
                    {
                        strEmployeeName = objHashtable["EmployeeCodeInDevice"].ToString();
                    }
                    // Grade, team, designation and employment type take the ids returned by the
                    // GetNone helpers, so the new row can be saved without any manual choice.
                    int Grade = GetNoneGradeId();
                    int TeamId = GetNoneTeamId();
                    int DesignationId = GetNoneDesignationId();
                    int EmploymentId = GetNoneEmploymentTypeId();
                    string Password = "";
                    int StringCode = 0;
                    // Values are placed by position, so this column list and the Values clause
                    // below must stay in step one for one; adding a column means adding its value
                    // at the same place.
                    string strSql1 = "Insert into Employees(Nomenee2,DepartmentId,CompanyId,CategoryId,Status,MotherName,DOC,Nomenee1,Grade" +
                                          ",EmployeeCodeInDevice,DOR,DOJ,Gender,ResidentialAddress,BloodGroup,FatherName,EmployeeName" +
                                          ",Email,Designation,DOB,Team,EmployeeCode,EmployementType,PermanentAddress,ShiftRotationMasterId,ReportTo" +
                                          ",IsRecieveNotification,LoginName,LoginPassword,ShiftType,RecordStatus,StringCode,NumericCode,Location)";
                    // Placeholders fill what a device cannot supply: empty strings for text
                    // fields, one fixed early date for DOB, DOJ and DOC, a far-future date for
                    // DOR, 'Working' status, 'Male' gender, 1 for department, company and
                    // category, and the device code in both EmployeeCodeInDevice and EmployeeCode.
                    strSql1 = strSql1 + " Values(''," + 1 + "," + 1 + "," + 1 + ",'Working','',#1900-01-01#,'','" + Grade + "','" + objHashtable["EmployeeCodeInDevice"].ToString() + "'," +
                                              "#3000-01-01#,#1900-01-01#,'Male','','','','" + strEmployeeName + "','','" + DesignationId + "'," +
                                              "#1900-01-01#,'" + TeamId + "','" + objHashtable["EmployeeCodeInDevice"].ToString() + "','" + EmploymentId + "','',0,0,-1,'','','" +
                                              "Single Shift in a Day','1','"+ Password + "','" + StringCode + "'," + LocationId + ")";
                    eTime_ExecuteNonQuery(strSql1, "");
                    // The new row is found by EmployeeCode, which the insert set to the device
                    // code; this lookup must follow the insert to see the generated EmployeeId,
                    // and Rows[0] throws if nothing comes back.
                    strSql = "Select EmployeeId,CategoryId,Gender from Employees where EmployeeCode='" + objHashtable["EmployeeCodeInDevice"] + "'";
                    DataTable dtEmployee = eTime_ReturnDataTable(strSql, "");
                    DataRow dr = dtEmployee.Rows[0];
                    //Add Leave Summary
                    long EmployeeId = Convert.ToInt64(dr["EmployeeId"]);
                    AddEmployeeLeaveSummary(dr["CategoryId"].ToString(), dr["EmployeeId"].ToString(), dr["Gender"].ToString(), "1900-01-01", "1900-01-01");

                    dtEmployee.Dispose();
                }

                strExec = "";
                // Deleting first means a repeated push for the same code and device replaces this
                // row instead of adding another, whether or not the employee was just created.
                strExec = "Delete from EmployeesBio where EmployeeCodeInDevice='" + objHashtable["EmployeeCodeInDevice"].ToString() + "'" +
                    " and DeviceId=" + objHashtable["DeviceId"].ToString();
                eTime_ExecuteNonQuery(strExec, "");

                // generateInsertCommand is given the whole pushed hashtable, so what reaches
                // EmployeesBio is exactly what the caller put in it.
                strExec = generateInsertCommand("EmployeesBio", objHashtable);
                eTime_ExecuteNonQuery(strExec, "");

            }
            catch (Exception e) { }
        }
        /// <summary>
        /// Does only the bio-row replacement part of AddPushEmployeeBioBasicInformation, with no
        /// employee creation and no try, so errors reach the caller.
        /// </summary>
        public void AddSlaveDevicePushEmployeeBioBasicInformation(Hashtable objHashtable)
        {
            string strExec = "";
            strExec = "Delete from EmployeesBio where EmployeeCodeInDevice='" + objHashtable["EmployeeCodeInDevice"].ToString() + "'" +
                " and DeviceId=" + objHashtable["DeviceId"].ToString();
            eTime_ExecuteNonQuery(strExec, "");

            strExec = generateInsertCommand("EmployeesBio", objHashtable);
            eTime_ExecuteNonQuery(strExec, "");
        }

        private void AddEmployeeLeaveSummary(string CategoryId, string EmployeeId, string Gender, string DOJ, string DOC)
        {
        }

        /// <summary>
        /// Replaces one fingerprint template. The delete matches device code, finger id FID,
        /// BioVersion and DeviceId, and treats a null BioType as a fingerprint, so rows saved
        /// without a BioType are replaced too while Face rows with the same FID are kept.
        /// </summary>
        public void AddPushEmployeeBioFingerPrintInformation(Hashtable objHashtable)
        {
            string strExec;
            strExec = "Delete from UsersFP where EmployeeCodeInDevice='" + objHashtable["EmployeeCodeInDevice"].ToString() + "'" +
                " and (BioType='FP' or BioType is null ) and BioVersion='" + objHashtable["BioVersion"].ToString() + "'" +
                " and FID=" + objHashtable["FID"].ToString() + " and DeviceId=" + objHashtable["DeviceId"].ToString();
            eTime_ExecuteNonQuery(strExec, "");

            strExec = generateInsertCommand("UsersFP", objHashtable);
            eTime_ExecuteNonQuery(strExec, "");
        }
        /// <summary>
        /// Saves a fingerprint template where the delete matches only device code, FID and
        /// DeviceId, so any UsersFP row with that FID on that device is replaced whatever its
        /// BioType or BioVersion.
        /// </summary>
        public void AddHysoonPushEmployeeBioFingerPrintInformation(Hashtable objHashtable)
        {
            string strExec;

            // For Oracle the single FingerPrint value is moved into keys FingerPrint1 to
            // FingerPrint21; other databases keep the one FingerPrint key. Either way the caller's
            // hashtable is changed in place.
            if (DatabaseGlobal.DatabaseType == "Oracle")
            {
                string fprint = objHashtable["FingerPrint"].ToString();
                // Removing the key keeps the full string out of the hashtable handed to
                // generateInsertCommand, so only the pieces go on.
                objHashtable.Remove("FingerPrint");

                string fprint1 = "";
                string fprint2 = "";
                string fprint3 = "";
                string fprint4 = "";
                string fprint5 = "";
                string fprint6 = "";
                string fprint7 = "";
                string fprint8 = "";
                string fprint9 = "";
                string fprint10 = "";
                string fprint11 = "";
                string fprint12 = "";
                string fprint13 = "";
                string fprint14 = "";
                string fprint15 = "";
                string fprint16 = "";
                string fprint17 = "";
                string fprint18 = "";
                string fprint19 = "";
                string fprint20 = "";
                string fprint21 = "";

                try
                {
                    // Each loop copies 3801 characters, piece k starting at index (k-1)*3801, and
                    // the 21 pieces cover indices 0 to 79820; characters after that are not
                    // copied. Indexing past the end of a shorter string throws, the empty catch
                    // stops all copying, and the piece being filled keeps what it had: a
                    // 5000-character print gives piece 1 with 3801 characters, piece 2 with 1199
                    // and pieces 3 to 21 empty.
                    for (int i = 0; i <= 3800; i++)
                    {
                        fprint1 = fprint1 + fprint[i];
                    }
                    for (int i = 3801; i <= 7601; i++)
                    {
                        fprint2 = fprint2 + fprint[i];
                    }

                    for (int i = 7602; i <= 11402; i++)
                    {
                        fprint3 = fprint3 + fprint[i];
                    }
                    for (int i = 11403; i <= 15203; i++)
                    {
                        fprint4 = fprint4 + fprint[i];
                    }
                    for (int i = 15204; i <= 19004; i++)
                    {
                        fprint5 = fprint5 + fprint[i];
                    }
                    for (int i = 19005; i <= 22805; i++)
                    {
                        fprint6 = fprint6 + fprint[i];
                    }
                    for (int i = 22806; i <= 26606; i++)
                    {
                        fprint7 = fprint7 + fprint[i];
                    }
                    for (int i = 26607; i <= 30407; i++)
                    {
                        fprint8 = fprint8 + fprint[i];
                    }
                    for (int i = 30408; i <= 34208; i++)
                    {
                        fprint9 = fprint9 + fprint[i];
                    }
                    for (int i = 34209; i <= 38009; i++)
                    {
                        fprint10 = fprint10 + fprint[i];
                    }
                    for (int i = 38010; i <= 41810; i++)
                    {
                        fprint11 = fprint11 + fprint[i];
                    }
                    for (int i = 41811; i <= 45611; i++)
                    {
                        fprint12 = fprint12 + fprint[i];
                    }
                    for (int i = 45612; i <= 49412; i++)
                    {
                        fprint13 = fprint13 + fprint[i];
                    }
                    for (int i = 49413; i <= 53213; i++)
                    {
                        fprint14 = fprint14 + fprint[i];
                    }
                    for (int i = 53214; i <= 57014; i++)
                    {
                        fprint15 = fprint15 + fprint[i];
                    }
                    for (int i = 57015; i <= 60815; i++)
                    {
                        fprint16 = fprint16 + fprint[i];
                    }
                    for (int i = 60816; i <= 64616; i++)
                    {
                        fprint17 = fprint17 + fprint[i];
                    }
                    for (int i = 64617; i <= 68417; i++)
                    {
                        fprint18 = fprint18 + fprint[i];
                    }
                    for (int i = 68418; i <= 72218; i++)
                    {
                        fprint19 = fprint19 + fprint[i];
                    }
                    for (int i = 72219; i <= 76019; i++)
                    {
                        fprint20 = fprint20 + fprint[i];
                    }
                    for (int i = 76020; i <= 79820; i++)
                    {
                        fprint21 = fprint21 + fprint[i];
                    }
                }
                catch (Exception e)
                {
                }

                // Hashtable.Add throws ArgumentException when the key already exists, so if the
                // caller's hashtable already holds any of FingerPrint1 to FingerPrint21 the method
                // fails here, before the delete or insert runs.
                objHashtable.Add("FingerPrint1", fprint1);
                objHashtable.Add("FingerPrint2", fprint2);
                objHashtable.Add("FingerPrint3", fprint3);
                objHashtable.Add("FingerPrint4", fprint4);
                objHashtable.Add("FingerPrint5", fprint5);
                objHashtable.Add("FingerPrint6", fprint6);
                objHashtable.Add("FingerPrint7", fprint7);
                objHashtable.Add("FingerPrint8", fprint8);
                objHashtable.Add("FingerPrint9", fprint9);
                objHashtable.Add("FingerPrint10", fprint10);
                objHashtable.Add("FingerPrint11", fprint11);
                objHashtable.Add("FingerPrint12", fprint12);
                objHashtable.Add("FingerPrint13", fprint13);
                objHashtable.Add("FingerPrint14", fprint14);
                objHashtable.Add("FingerPrint15", fprint15);
                objHashtable.Add("FingerPrint16", fprint16);
                objHashtable.Add("FingerPrint17", fprint17);
                objHashtable.Add("FingerPrint18", fprint18);
                objHashtable.Add("FingerPrint19", fprint19);
                objHashtable.Add("FingerPrint20", fprint20);
                objHashtable.Add("FingerPrint21", fprint21);
            }

            // This delete and insert run for every database type, after the Oracle split when
            // there is one.
            strExec = "Delete from UsersFP where EmployeeCodeInDevice='" + objHashtable["EmployeeCodeInDevice"].ToString() + "'" +
                " and FID=" + objHashtable["FID"].ToString() + " and DeviceId=" + objHashtable["DeviceId"].ToString();
            eTime_ExecuteNonQuery(strExec, "");

            strExec = generateInsertCommand("UsersFP", objHashtable);
            eTime_ExecuteNonQuery(strExec, "");
        }
        /// <summary>
        /// Replaces one face template, matching BioType 'Face', BioVersion, FID and DeviceId, so
        /// fingerprint rows sharing the FID are kept.
        /// </summary>
        public void AddPushEmployeeBioFaceInformation(Hashtable objHashtable)
        {
            string strExec;
            strExec = "Delete from UsersFP where EmployeeCodeInDevice='" + objHashtable["EmployeeCodeInDevice"].ToString() + "'" +
                " and BioType='Face' and BioVersion='" + objHashtable["BioVersion"].ToString() + "'" +
                " and FID=" + objHashtable["FID"].ToString() + " and DeviceId=" + objHashtable["DeviceId"].ToString();
            eTime_ExecuteNonQuery(strExec, "");

            strExec = generateInsertCommand("UsersFP", objHashtable);
            eTime_ExecuteNonQuery(strExec, "");
        }

        /// <summary>
        /// Removes any earlier UserPic row for this device code and device before inserting, so a
        /// re-pushed photo replaces the old one.
        /// </summary>
        public void AddUserPhoto(Hashtable objHashtable)
        {
            string strExec;
            strExec = "Delete from UserPic where EmployeeCodeInDevice='" + objHashtable["EmployeeCodeInDevice"].ToString() + "'" +
                " and DeviceId=" + objHashtable["DeviceId"].ToString();
            eTime_ExecuteNonQuery(strExec, "");

            strExec = generateInsertCommand("UserPic", objHashtable);
            eTime_ExecuteNonQuery(strExec, "");
        }

        /// <summary>
        /// Replaces the UsersFP row for one FaceId of a device code; the IsSingleDataFP app setting
        /// decides whether the delete is limited to the pushing device.
        /// </summary>
        public void AddPushEmployeeBioPhotoInformation(Hashtable objHashtable)
        {
            // A missing setting means false. A present value must parse as a boolean ("true" or
            // "false", any case), or Convert.ToBoolean throws FormatException.
            bool IsSingleDataFP = System.Configuration.ConfigurationManager.AppSettings["IsSingleDataFP"] != null && Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["IsSingleDataFP"]);

            string strExec;
            strExec = "Delete from UsersFP where EmployeeCodeInDevice='" + objHashtable["EmployeeCodeInDevice"].ToString() + "'" +
                " and FaceId='" + objHashtable["FaceId"].ToString() + "' and DeviceId=" + objHashtable["DeviceId"].ToString();
            // With the setting on, the delete drops the DeviceId filter, so rows for this code and
            // FaceId are cleared on every device and only the newly inserted one is left.
            if (IsSingleDataFP)
            {
                strExec = "Delete from UsersFP where EmployeeCodeInDevice='" + objHashtable["EmployeeCodeInDevice"].ToString() + "'" +
                    " and FaceId='" + objHashtable["FaceId"].ToString() + "'";
            }
            eTime_ExecuteNonQuery(strExec, "");

            strExec = generateInsertCommand("UsersFP", objHashtable);
            eTime_ExecuteNonQuery(strExec, "");
        }

        /// <summary>
        /// Clears biometric data for one device code: UsersFP rows go for every device, while
        /// EmployeesBio rows go only for the given DeviceId.
        /// </summary>
        public void DeleteEmployeeBioUserFpsByEmployeeCodeInDevice(string EmployeeCodeInDevice, string DeviceId)
        {
            string strExec;
            strExec = "Delete from UsersFP where EmployeeCodeInDevice='" + EmployeeCodeInDevice + "'";
            eTime_ExecuteNonQuery(strExec, "");

            strExec = "Delete from EmployeesBio where EmployeeCodeInDevice='" + EmployeeCodeInDevice + "' and DeviceId='" + DeviceId + "'";
            eTime_ExecuteNonQuery(strExec, "");
        }
        /// <summary>
        /// Clears UsersFP and EmployeesBio rows for the device code across all devices.
        /// </summary>
        public void DeleteEmployeeBioUserFpsByEmpCodeInDevice(string EmployeeCodeInDevice)
        {
            string strExec;
            strExec = "Delete from UsersFP where EmployeeCodeInDevice='" + EmployeeCodeInDevice + "'";
            eTime_ExecuteNonQuery(strExec, "");

            strExec = "Delete from EmployeesBio where EmployeeCodeInDevice='" + EmployeeCodeInDevice + "'";
            eTime_ExecuteNonQuery(strExec, "");
        }
        /// <summary>
        /// Clears UsersFP and EmployeesBio rows for every user of one device; DeviceId is compared
        /// as a quoted string here.
        /// </summary>
        public void DeleteEmployeeBioUserFpsByDeviceId(string DeviceId)
        {
            string strExec;
            strExec = "Delete from UsersFP where DeviceId='" + DeviceId + "'";
            eTime_ExecuteNonQuery(strExec, "");

            strExec = "Delete from EmployeesBio where DeviceId='" + DeviceId + "'";
            eTime_ExecuteNonQuery(strExec, "");
        }
        /// <summary>
        /// Rewrites AttDirection for one device's logs in the month tables from ten months back to
        /// two months ahead, following the device's new direction setting.
        /// </summary>
        public void UpdateLogDirectionByChangingDeviceDirectionforMonthWiseTable(string DeviceId, string DeviceDirection)
        {
            AttendanceLogDAL aLog = new AttendanceLogDAL();
            // UpdateAttendanceEntryForMasterChanges runs before any log is touched; each of the
            // direction methods in this class starts with the same call.
            aLog.UpdateAttendanceEntryForMasterChanges();

            objLoggingManagement.InserLog("UpdateLogDirectionByChangingDeviceDirectionforMonthWiseTable for DeviceId-" + DeviceId, "0", "0");
            string strExec = string.Empty; 

            // The loop steps one month at a time from offset -10 to +2 around the current month,
            // so 13 month tables are visited.
            DateTime date = DateTime.Now.AddMonths(-10);
            DateTime finaldate = DateTime.Now.AddMonths(2);
            string TableName = "";


            while (date <= finaldate)
            {
                // The month has no leading zero, so March gives DeviceLogs_3_ followed by the
                // four-digit year, the same pattern as the M_yyyy format in UpdateFTPExport.
                TableName = "DeviceLogs_" + date.Month.ToString() + "_" + date.Year.ToString();
                // The try sits inside the loop, so a failing update for one month only skips that
                // month. Direction strings must match exactly, case included; the \\ in each
                // literal is one backslash, and any other value changes nothing.
                try
                {
                    //To update direction of attendance in IN
                    if (DeviceDirection.Equals("In Device"))
                    {
                        strExec = "Update " + TableName + " set AttDirection='in'  where DeviceId=" + DeviceId;
                        eTime_ExecuteNonQuery(strExec, "");
                    }

                    //To update direction of attendance in OUT
                    else if (DeviceDirection.Equals("Out Device"))
                    {
                        strExec = "Update " + TableName + " set AttDirection='out'  where DeviceId=" + DeviceId;
                        eTime_ExecuteNonQuery(strExec, "");
                    }

                    //To update direction of attendance in ALTERNATE IN\OUT
                    else if (DeviceDirection.Equals("Alternate In\\Out Device"))
                    {
                        // An alternate device gets an empty AttDirection here;
                        // AlternateAttDirection values are not copied, unlike the push variant.
                        strExec = "Update " + TableName + " set AttDirection=''  where DeviceId=" + DeviceId;
                        eTime_ExecuteNonQuery(strExec, "");
                    }

                    //To update direction of attendance in System
                    else if (DeviceDirection.Equals("System Direction(In\\Out Device)"))
                    {
                        // System direction copies each row's own Direction column into
                        // AttDirection.
                        strExec = "Update " + TableName + " set AttDirection=Direction  where DeviceId=" + DeviceId;
                        eTime_ExecuteNonQuery(strExec, "");
                    }
                }
                catch (Exception e) { }
                // AddMonths keeps the time of day and clamps the day to the month's length, so
                // only month and year change what the table name becomes.
                date = date.AddMonths(1);
            }
        }

        /// <summary>
        /// Does the same rewrite on the single DeviceLogs table. Each branch returns once it has
        /// run, and an unknown direction string leaves the logs unchanged after the log entry has
        /// been written.
        /// </summary>
        public void UpdateLogDirectionByChangingDeviceDirection(string DeviceId, string DeviceDirection)
        {
            AttendanceLogDAL aLog = new AttendanceLogDAL();
            aLog.UpdateAttendanceEntryForMasterChanges();

            objLoggingManagement.InserLog("UpdateLogDirectionByChangingDeviceDirection for DeviceId-" + DeviceId, "0", "0");
            string strExec = string.Empty;

            //To update direction of attendance in IN
            if (DeviceDirection.Equals("In Device"))
            {
                strExec = "Update DeviceLogs set AttDirection='in'  where DeviceId=" + DeviceId;
                eTime_ExecuteNonQuery(strExec, "");
                return;
            }

            //To update direction of attendance in OUT
            if (DeviceDirection.Equals("Out Device"))
            {
                strExec = "Update DeviceLogs set AttDirection='out'  where DeviceId=" + DeviceId;
                eTime_ExecuteNonQuery(strExec, "");
                return;
            }

            //To update direction of attendance in ALTERNATE IN\OUT
            if (DeviceDirection.Equals("Alternate In\\Out Device"))
            {
                // Alternate sets AttDirection to an empty string instead of pairing punches;
                // SetAlternateAttDirection is what assigns in and out by position.
                strExec = "Update DeviceLogs set AttDirection=''  where DeviceId=" + DeviceId;
                eTime_ExecuteNonQuery(strExec, "");
                return;
            }

            //To update direction of attendance in System
            if (DeviceDirection.Equals("System Direction(In\\Out Device)"))
            {
                // Copies each row's Direction into AttDirection.
                strExec = "Update DeviceLogs set AttDirection=Direction  where DeviceId=" + DeviceId;
                eTime_ExecuteNonQuery(strExec, "");
            }
        }

        /// <summary>
        /// Direction rewrite for pushed logs in DeviceLogs. An alternate device takes the values
        /// that SetAlternateAttDirection stored in AlternateAttDirection, so that method must have
        /// run over the wanted dates first; otherwise whatever the column held is copied. There is
        /// no System Direction branch, and the log entry is written after the updates.
        /// </summary>
        public void UpdatePushLogDirectionByChangingDeviceDirection(string DeviceId, string DeviceDirection)
        {
            AttendanceLogDAL aLog = new AttendanceLogDAL();
            aLog.UpdateAttendanceEntryForMasterChanges();

            string strExec = string.Empty;

            //To update direction of attendance in IN
            if (DeviceDirection.Equals("In Device"))
            {
                strExec = "Update DeviceLogs set AttDirection='in'  where DeviceId=" + DeviceId;
                eTime_ExecuteNonQuery(strExec, "");
            }

            //To update direction of attendance in OUT
            else if (DeviceDirection.Equals("Out Device"))
            {
                strExec = "Update DeviceLogs set AttDirection='out'  where DeviceId=" + DeviceId;
                eTime_ExecuteNonQuery(strExec, "");
            }

            //To update direction of attendance in ALTERNATE IN\OUT
            if (DeviceDirection.Equals("Alternate In\\Out Device"))
            {
                // This is a separate if rather than else if, but the direction strings differ, so
                // only one branch can run.
                strExec = "Update DeviceLogs set AttDirection=AlternateAttDirection  where DeviceId=" + DeviceId;
                eTime_ExecuteNonQuery(strExec, "");
            }

            objLoggingManagement.InserLog("UpdatePushLogDirectionByChangingDeviceDirection for DeviceId-" + DeviceId, "0", "0");
        }

        /// <summary>
        /// Marks a device's logs from FromLogDate to ToLogDate (whole days, both inclusive) as in
        /// or out by position in each user's day: 1st, 3rd and 5th punches are in, 2nd and 4th are
        /// out. The result goes to AlternateAttDirection, and also to AttDirection when
        /// DeviceDirection is the alternate setting.
        /// </summary>
        public void SetAlternateAttDirection(string DeviceId, string DeviceDirection, DateTime FromLogDate, DateTime ToLogDate)
        {
            AttendanceLogDAL aLog = new AttendanceLogDAL();
            aLog.UpdateAttendanceEntryForMasterChanges();

            objLoggingManagement.InserLog("SetAlternateAttDirection for DeviceId-" + DeviceId, "0", "0");
            string strExec = string.Empty;

            List<string> LstUsers = new List<string>();

            // All logs for the range are loaded once, ordered by LogDate, and then split in memory
            // by day and user.
            strExec = "Select * from DeviceLogs where DeviceId=" + DeviceId + " and LogDate between " +
                        "#" + FromLogDate.ToString("yyyy-MM-dd") + " 00:00 # and #" + ToLogDate.ToString("yyyy-MM-dd") + " 23:59#" +
                        " order by LogDate";
            DataTable dtAllData = new DataTable();
            eTime_FillDataTable(strExec, "", dtAllData, "");

            DataTable dtDistinctUSers;
            try
            {
                // Users are told apart by UserId. ToTable throws when that column is absent, and
                // then EmployeeCode is used instead.
                dtDistinctUSers = dtAllData.DefaultView.ToTable(true, "UserId");
            }
            catch { dtDistinctUSers = dtAllData.DefaultView.ToTable(true, "EmployeeCode"); }

            string strInTime = "";
            string strOutTime = "";

            // FromLogDate is a value-type parameter, so stepping it a day at a time leaves the
            // caller's value alone.
            for (; FromLogDate <= ToLogDate; FromLogDate = FromLogDate.AddDays(1))
            {
                foreach (DataRow dr in dtDistinctUSers.Rows)
                {
                    DataRow[] LogsForTheDay;
                    try
                    {
                        // Picks one user's logs for the current day; the catch retries with
                        // EmployeeCode when UserId is absent, matching the choice made for the
                        // distinct list. The position count below assumes these rows come back in
                        // the time order the query sorted them by.
                        LogsForTheDay = dtAllData.Select("LogDate >= '" + Convert.ToDateTime(FromLogDate.ToString("yyyy-MM-dd") + " 00:00").ToString() + "' and LogDate <='" + FromLogDate.ToString("yyyy-MM-dd") + " 23:59' and UserId='" + dr["UserId"] + "'");
                    }
                    catch { LogsForTheDay = dtAllData.Select("LogDate >= '" + Convert.ToDateTime(FromLogDate.ToString("yyyy-MM-dd") + " 00:00").ToString() + "' and LogDate <='" + FromLogDate.ToString("yyyy-MM-dd") + " 23:59' and EmployeeCode='" + dr["EmployeeCode"] + "'"); }

                    // The counter restarts at 1 for each user and day, so an odd punch count on
                    // one day does not shift the next day. Example: punches at 09:00, 13:00, 14:00
                    // and 18:00 with ids 11, 12, 13, 14 put 11 and 13 in the in list and 12 and 14
                    // in the out list.
                    int i = 1;
                    foreach (DataRow drInOutTime in LogsForTheDay)
                    {
                        if (i % 2 == 0)
                        {
                            // Ids build up as "12,14," with a trailing comma, collected across
                            // every user and day in the range into one list per direction.
                            strOutTime = strOutTime + drInOutTime["DeviceLogId"].ToString() + ",";
                        }
                        else
                        {
                            strInTime = strInTime + drInOutTime["DeviceLogId"].ToString() + ",";
                        }
                        i++;
                    }
                }
            }
            try
            {
                // Drops the final trailing comma. With no ids the string is empty, LastIndexOf
                // returns -1, Remove(-1) throws ArgumentOutOfRangeException, and the catch leaves
                // the string empty so the matching update is skipped.
                strInTime = strInTime.Remove(strInTime.LastIndexOf(","));
            }
            catch { }
            try
            {
                strOutTime = strOutTime.Remove(strOutTime.LastIndexOf(","));
            }
            catch { }

            //To update direction of alternate attendance
            if (strInTime != "")
            {
                // Each list goes into one IN (...) update, so all ids marked in the range are
                // written by a single statement per direction.
                strExec = "Update DeviceLogs set AlternateAttDirection='in'  where DeviceLogId in (" + strInTime + ")";
                eTime_ExecuteNonQuery(strExec, "");
            }
            if (strOutTime != "")
            {
                strExec = "Update DeviceLogs set AlternateAttDirection='out'  where DeviceLogId in (" + strOutTime + ")";
                eTime_ExecuteNonQuery(strExec, "");
            }

            //To update direction of attendance in ALTERNATE IN\OUT
            if (DeviceDirection.Equals("Alternate In\\Out Device"))
            {
                // Only for an alternate device do the same lists also overwrite AttDirection;
                // other settings get only AlternateAttDirection filled.
                if (strInTime != "")
                {
                    strExec = "Update DeviceLogs set AttDirection='in'  where DeviceLogId in (" + strInTime + ")";
                    eTime_ExecuteNonQuery(strExec, "");
                }
                if (strOutTime != "")
                {
                    strExec = "Update DeviceLogs set AttDirection='out'  where DeviceLogId in (" + strOutTime + ")";
                    eTime_ExecuteNonQuery(strExec, "");
                }
            }
        }
        /// <summary>
        /// Adds one device command row and mirrors it through AddCommandInFiles, unless a Pending
        /// command with the same Title and SerialNumber already exists. The same message is
        /// returned whether or not the row was added.
        /// </summary>
        public string AddDeviceCommand(Hashtable objHashtable, string FilterExpression)
        {
            // The insert text is built and logged before the Pending check, so writelogs records
            // it even when the insert is then skipped.
            string strExec = generateInsertCommand("DeviceCommands", objHashtable);
            writelogs(strExec);

            //To add the command only if one same command is not pending to execute on the device.
            //For example a device is ON for authorized users only, and we try to add a new user through web
            //then the device command to add the user is kept in Pending state until device confirms from its side
            //in that period other commands meant for same devices are also added, this makes 
            //ADMS to hung and the options fails to add the users in the device
            string strSql = "SELECT COUNT(*) FROM DeviceCommands with(nolock) WHERE Title='" + objHashtable["Title"].ToString() + "' AND SerialNumber='" + objHashtable["SerialNumber"].ToString() + "' AND Status='" + "Pending" + "'";

            if (eTime_ExecuteScalarInt(strSql, "") == 0)
            {
                eTime_ExecuteNonQuery(strExec, "");

                // These defaults are written into the caller's hashtable after the insert text was
                // built, so they shape only what AddCommandInFiles receives, not the
                // DeviceCommands row. A missing HDeviceCommand takes the DeviceCommand text.
                if (objHashtable["HDeviceCommand"] == null)
                {
                    objHashtable["HDeviceCommand"] = objHashtable["DeviceCommand"];
                }
                if (objHashtable["CmdParmStr"] == null)
                {
                    objHashtable["CmdParmStr"] = "";
                }
                // Title, DeviceCommand and SerialNumber must be present, since ToString on a
                // missing key's null throws.
                AddCommandInFiles(objHashtable["Title"].ToString(), objHashtable["DeviceCommand"].ToString(), objHashtable["HDeviceCommand"].ToString(), objHashtable["CmdParmStr"].ToString(), objHashtable["SerialNumber"].ToString());
            }


            return "Device Command Added Successfully.";
        }
        /// <summary>
        /// Checks for any command with this title on the device, whatever its Status, unlike the
        /// Pending-only check in AddDeviceCommand.
        /// </summary>
        public bool IsDeviceCommandExists(string SerialNumber,string Title)
        {
            string strSql = "select count(*)  from DeviceCommands where SerialNumber='"+ SerialNumber + "' and Title='"+ Title + "'";
            if(eTime_ExecuteScalarInt(strSql, "") > 0)
            {
                return true;
            }
            return false;

        }
        /// <summary>
        /// Adds a command whose parameter string may be long. For Oracle the string is cut into
        /// CmdParmStr1 to CmdParmStr21 with the same 3801-character slicing and
        /// stop-on-short-string behaviour as the fingerprint split; other databases store it whole
        /// in CmdParmStr.
        /// </summary>
        public string AddDeviceCommandHysoon(string Title, string DeviceCommand, string cmd_param, string HDeviceCommand, string SerialNumber, string Status, string CreationDate, string ExecutionDate, string CmdParmStr)
        {
            string fprint1 = "";
            string fprint2 = "";
            string fprint3 = "";
            string fprint4 = "";
            string fprint5 = "";
            string fprint6 = "";
            string fprint7 = "";
            string fprint8 = "";
            string fprint9 = "";
            string fprint10 = "";
            string fprint11 = "";
            string fprint12 = "";
            string fprint13 = "";
            string fprint14 = "";
            string fprint15 = "";
            string fprint16 = "";
            string fprint17 = "";
            string fprint18 = "";
            string fprint19 = "";
            string fprint20 = "";
            string fprint21 = "";

            if (DatabaseGlobal.DatabaseType == "Oracle")
            {
                try
                {
                    // Piece k starts at (k-1)*3801, so a 4000-character parameter fills
                    // CmdParmStr1 with 3801 characters and CmdParmStr2 with 199, and leaves the
                    // rest empty.
                    for (int i = 0; i <= 3800; i++)
                    {
                        fprint1 = fprint1 + CmdParmStr[i];
                    }
                    for (int i = 3801; i <= 7601; i++)
                    {
                        fprint2 = fprint2 + CmdParmStr[i];
                    }

                    for (int i = 7602; i <= 11402; i++)
                    {
                        fprint3 = fprint3 + CmdParmStr[i];
                    }
                    for (int i = 11403; i <= 15203; i++)
                    {
                        fprint4 = fprint4 + CmdParmStr[i];
                    }
                    for (int i = 15204; i <= 19004; i++)
                    {
                        fprint5 = fprint5 + CmdParmStr[i];
                    }
                    for (int i = 19005; i <= 22805; i++)
                    {
                        fprint6 = fprint6 + CmdParmStr[i];
                    }
                    for (int i = 22806; i <= 26606; i++)
                    {
                        fprint7 = fprint7 + CmdParmStr[i];
                    }
                    for (int i = 26607; i <= 30407; i++)
                    {
                        fprint8 = fprint8 + CmdParmStr[i];
                    }
                    for (int i = 30408; i <= 34208; i++)
                    {
                        fprint9 = fprint9 + CmdParmStr[i];
                    }
                    for (int i = 34209; i <= 38009; i++)
                    {
                        fprint10 = fprint10 + CmdParmStr[i];
                    }
                    for (int i = 38010; i <= 41810; i++)
                    {
                        fprint11 = fprint11 + CmdParmStr[i];
                    }
                    for (int i = 41811; i <= 45611; i++)
                    {
                        fprint12 = fprint12 + CmdParmStr[i];
                    }
                    for (int i = 45612; i <= 49412; i++)
                    {
                        fprint13 = fprint13 + CmdParmStr[i];
                    }
                    for (int i = 49413; i <= 53213; i++)
                    {
                        fprint14 = fprint14 + CmdParmStr[i];
                    }
                    for (int i = 53214; i <= 57014; i++)
                    {
                        fprint15 = fprint15 + CmdParmStr[i];
                    }
                    for (int i = 57015; i <= 60815; i++)
                    {
                        fprint16 = fprint16 + CmdParmStr[i];
                    }
                    for (int i = 60816; i <= 64616; i++)
                    {
                        fprint17 = fprint17 + CmdParmStr[i];
                    }
                    for (int i = 64617; i <= 68417; i++)
                    {
                        fprint18 = fprint18 + CmdParmStr[i];
                    }
                    for (int i = 68418; i <= 72218; i++)
                    {
                        fprint19 = fprint19 + CmdParmStr[i];
                    }
                    for (int i = 72219; i <= 76019; i++)
                    {
                        fprint20 = fprint20 + CmdParmStr[i];
                    }
                    for (int i = 76020; i <= 79820; i++)
                    {
                        fprint21 = fprint21 + CmdParmStr[i];
                    }
                }
                catch (Exception e)
                {
                }
            }
            // The DeviceCommand column is filled from cmd_param, while AddCommandInFiles below
            // receives the DeviceCommand argument, so the table and files can hold different text.
            string strExec = "Insert into DeviceCommands(Title,DeviceCommand,SerialNumber,Status,CreationDate,ExecutionDate,HDeviceCommand,CmdParmStr) values('" + Title + "','" + cmd_param + "','" + SerialNumber + "','" + Status + "','" + CreationDate + "','" + ExecutionDate + "','" + HDeviceCommand + "','" + CmdParmStr + "')";
            if (DatabaseGlobal.DatabaseType == "Oracle")
            {
                // For Oracle this replaces the whole statement, and the plain CmdParmStr column is
                // not written.
                strExec = "Insert into DeviceCommands(Title,DeviceCommand,SerialNumber,Status,CreationDate,ExecutionDate,HDeviceCommand,CmdParmStr1,CmdParmStr2,CmdParmStr3,CmdParmStr4,CmdParmStr5,CmdParmStr6,CmdParmStr7,CmdParmStr8,CmdParmStr9,CmdParmStr10,CmdParmStr11,CmdParmStr12,CmdParmStr13,CmdParmStr14,CmdParmStr15,CmdParmStr16,CmdParmStr17,CmdParmStr18,CmdParmStr19,CmdParmStr20,CmdParmStr21) values('" + Title + "','" + cmd_param + "','" + SerialNumber + "','" + Status + "','" + CreationDate + "','" + ExecutionDate + "','" + HDeviceCommand + "','" + fprint1 + "','" + fprint2 + "','" + fprint3 + "','" + fprint4 + "','" + fprint5 + "','" + fprint6 + "','" + fprint7 + "','" + fprint8 + "','" + fprint9 + "','" + fprint10 + "','" + fprint11 + "','" + fprint12 + "','" + fprint13 + "','" + fprint14 + "','" + fprint15 + "','" + fprint16 + "','" + fprint17 + "','" + fprint18 + "','" + fprint19 + "','" + fprint20 + "','" + fprint21 + "')";
            }

            // As in AddDeviceCommand, nothing goes to the table or the files while a Pending
            // command with this Title exists for the serial number.
            string strSql = "select count(*) from DeviceCommands with(nolock) WHERE Title='" + Title + "' AND SerialNumber='" + SerialNumber + "' AND Status='" + "Pending" + "'";
            if (eTime_ExecuteScalarInt(strSql, "") == 0)
            {
                eTime_ExecuteNonQuery(strExec, "");
                // The files get the full CmdParmStr even on Oracle, where the table holds it in
                // pieces.
                AddCommandInFiles(Title, DeviceCommand, HDeviceCommand, CmdParmStr, SerialNumber);
            }

            return "Device Command Added Successfully.";
        }

        /// <summary>
        /// Inserts and mirrors a command with no Pending check, so a title already pending for the
        /// same serial number is not skipped; here the DeviceCommand argument fills the
        /// DeviceCommand column.
        /// </summary>
        public string AddDeviceCommandAnviz(string Title, string DeviceCommand, string cmd_param, string HDeviceCommand, string SerialNumber, string Status, string CreationDate, string ExecutionDate, string CmdParmStr)
        {
            string strExec = "Insert into DeviceCommands(Title,DeviceCommand,SerialNumber,Status,CreationDate,ExecutionDate,HDeviceCommand,CmdParmStr) values('" + Title + "','" + DeviceCommand + "','" + SerialNumber + "','" + Status + "','" + CreationDate + "','" + ExecutionDate + "','" + HDeviceCommand + "','" + CmdParmStr + "')";
            eTime_ExecuteNonQuery(strExec, "");
            AddCommandInFiles(Title, DeviceCommand, HDeviceCommand, CmdParmStr, SerialNumber);

            return "Device Command Added Successfully.";
        }
        void AddCommandToSharedCommandList(long DeviceCommandId, string strTitle, string strDeviceCommand, string strSerialNumber, string strHDeviceCommand, string strCmdParmStr)
        {
        }
        /// <summary>
        /// Tells whether SAPCheckDuplicate already has a row for this device code, log time and
        /// device; the select yields 1 only for such a row, and eTime_ExecuteScalarbool turns the
        /// result into the bool.
        /// </summary>
        public bool CheckforSAPDuplicate(string EmployeeCodeInDevice, string LogDate, string DeviceId)
        {
            string strExec = "select 1 from SAPCheckDuplicate where  EmployeeCodeInDevice='" + EmployeeCodeInDevice + "' " +
                " and LogDate=#" + LogDate + "# and DeviceId=" + DeviceId + "";
            return eTime_ExecuteScalarbool(strExec, "");
        }

        /// <summary>
        /// Flags one log as uploaded in the month table picked from the log's own month and year,
        /// so a November log goes to DeviceLogs_11_ plus the year. LogDate must match to the second
        /// and UserId must equal the device code.
        /// </summary>
        public void UpdateFTPExport(DateTime LogDateTime, string EmployeeCodeInDevice)
        {
            string TableName = "DeviceLogs_" + LogDateTime.ToString("M_yyyy");
            string strExec = "Update " + TableName + " set IsFTPUpload=1 where LogDate=#" + LogDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "# and UserId='" + EmployeeCodeInDevice + "'";
            eTime_ExecuteNonQuery(strExec, "");
        }

        /// <summary>
        /// Reads the IsFTPUpload flag for one log from its month table; if the query throws, the
        /// method returns false.
        /// </summary>
        public bool IsFTPExport(DateTime LogDateTime, string EmployeeCodeInDevice)
        {
            string TableName = "DeviceLogs_" + LogDateTime.ToString("M_yyyy");
            string strExec = "Select IsFTPUpload from " + TableName + " where LogDate=#" + LogDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "# and UserId='" + EmployeeCodeInDevice + "'";

            try
            {
                return eTime_ExecuteScalarbool(strExec, "");
            }
            catch (Exception exec)
            {
                strExec = "alter table " + TableName + " add IsFTPUpload int";
            }
            return false;
        }

        /// <summary>
        /// Adds many command rows. Oracle goes row by row through AddDeviceCommand, so each row
        /// gets the Pending check; other databases use one eTime_BulkInsert with the column mapping
        /// and no Pending check.
        /// </summary>
        public string AddDeviceCommandBulkInsert(DataTable objDataTable, string DBTableName, Hashtable objMappingHashTable)
        {
            if (DatabaseGlobal.DatabaseType.Equals("Oracle"))
            {
                foreach (DataRow dr in objDataTable.Rows)
                {
                    Hashtable objHashTableDeviceCommand = new Hashtable();

                    // Only Title, DeviceCommand, SerialNumber and Status come from each row.
                    // Creation time is now, ExecutionDate is a fixed placeholder date,
                    // HDeviceCommand copies DeviceCommand, and CmdParmStr is the literal text
                    // "CmdParmStr".
                    objHashTableDeviceCommand.Add("Title", dr["Title"].ToString());
                    objHashTableDeviceCommand.Add("DeviceCommand", dr["DeviceCommand"].ToString());
                    objHashTableDeviceCommand.Add("HDeviceCommand", dr["DeviceCommand"].ToString());
                    objHashTableDeviceCommand.Add("SerialNumber", dr["SerialNumber"].ToString());
                    objHashTableDeviceCommand.Add("Status", dr["Status"].ToString());
                    objHashTableDeviceCommand.Add("CreationDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    objHashTableDeviceCommand.Add("ExecutionDate", "1900-01-01");
                    objHashTableDeviceCommand.Add("CmdParmStr", "CmdParmStr");

                    AddDeviceCommand(objHashTableDeviceCommand, "");
                }
            }
            else
            {
                eTime_BulkInsert(objDataTable, DBTableName, objMappingHashTable, "", "");
            }

            // Runs on both paths and is handed every row of the table, including rows the Oracle
            // path skipped as already Pending.
            AddCommandInFiles(objDataTable);

            return "Device Command Added Successfully.";
        }

        /// <summary>
        /// Stamps LastDeleteCommandTriggerOn for resigned employees named in "delete user"
        /// commands. A title such as "Delete User 1045" is lower-cased, the phrase removed and the
        /// rest trimmed, leaving "1045" as the device code; any letters in a code end up lower
        /// case.
        /// </summary>
        void UpdateLastDeleteCommandTriggerOn(DataTable objDataTable)
        {
            EmployeeDAL oEmployee = new EmployeeDAL();

            foreach (DataRow dr in objDataTable.Rows)
            {
                string EmployeeCodeInDevice = dr["Title"].ToString().ToLower();
                if (EmployeeCodeInDevice.ToLower().Contains("delete user"))
                {
                    EmployeeCodeInDevice = EmployeeCodeInDevice.Replace("delete user", "").Trim();
                    // Only employees that EmployeeDAL reports as resigned are stamped; other
                    // delete commands are passed over.
                    if (oEmployee.IsEmployeeResigned(EmployeeCodeInDevice))
                    {
                        // The "is null" condition keeps the first trigger time, so later delete
                        // commands for the same active employee do not move it.
                        string strExec = "Update Employees set LastDeleteCommandTriggerOn='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' " +
                            " where EmployeeCodeInDevice='" + EmployeeCodeInDevice + "' and RecordStatus=1 and LastDeleteCommandTriggerOn is null";
                        eTime_ExecuteNonQuery(strExec, "");
                    }
                }
            }
        }
    }
}
