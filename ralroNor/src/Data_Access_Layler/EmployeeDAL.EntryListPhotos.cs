/*
 * Fills in photo URLs on lists of HR records, and reads the ids of active, working staff from the
 * Employees table. Each photo method walks its list and builds the disk path of
 * <EmployeeCode>.jpg, under the app's base directory or, when IsCloudApp is true, under
 * EmployeePhotoCloudPath plus the session's DBName folder. It checks that the file exists, then
 * writes onto the item either a versioned URL to that file or the NoPhotoMale.png placeholder.
 * Some methods emit URLs starting with "../Employee Photos/"; the others use "Employee Photos/"
 * and, in cloud mode, EmployeePhotoStartPath. The id methods run one query through
 * eTime_ReturnDataTable, copy out the EmployeeId column and dispose the table; the filtered ones
 * pass their filter through ToSqlIdLiteral first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// Sets EmployeePhotoUrl on each helpdesk query in place and returns the same list
        /// instance, so a caller may use either the argument or the result. An empty list comes
        /// back untouched, and a null list throws at the foreach. The disk check and the URL are
        /// both built from EmployeeCode, so they always name the same file for a given item.
        /// </summary>
        public List<Onboarding_HelpdeskQuery> SetEmployeeQueryImageInList(List<Onboarding_HelpdeskQuery> objOnboarding_HelpdeskQueryList)
        {

            foreach (Onboarding_HelpdeskQuery ch in objOnboarding_HelpdeskQueryList)
            {
                // A null EmployeeCode concatenates as an empty string, giving ".jpg", which
                // normally does not exist, so such items fall to the placeholder. For example,
                // code E102 gives E102.jpg.
                string FileName = ch.EmployeeCode + ".jpg";
                // Plain concatenation, not Path.Combine, so this relies on BaseDirectory ending
                // with a separator, e.g. <site root>\Employee Photos\E102.jpg.
                var EmployeePhoto = System.AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" + FileName;

                // In cloud mode the local path is replaced outright, and photos are looked up in a
                // folder per database named by Session["DBName"]. This dereferences
                // HttpContext.Current and its Session, so it throws when there is no current
                // request or session. A missing DBName entry becomes an empty string through ?.
                // and leaves the folder segment empty.
                if (IsCloudApp == true) { EmployeePhoto = EmployeePhotoCloudPath + @"Employee Photos\" + HttpContext.Current.Session["DBName"]?.ToString() + @"\" + FileName; }

                // File.Exists returns false instead of throwing for a missing file, an invalid
                // path or one the process cannot read, so every such case lands on the placeholder
                // branch.
                if (File.Exists(EmployeePhoto) != true)
                {
                    // Both branches of the gender test assign the same NoPhotoMale.png path, so
                    // every item without a photo gets it whatever Gender holds. The null check
                    // only keeps StartsWith from throwing, and StartsWith("m") is case-sensitive.
                    if (ch.Gender != null && ch.Gender.StartsWith("m")) { ch.EmployeePhotoUrl = @"../Employee Photos/NoPhotoMale.png"; } else { ch.EmployeePhotoUrl = @"../Employee Photos/NoPhotoMale.png"; }
                }
                else
                {
                    // The URL branch re-tests IsCloudApp, so the URL layout always matches the
                    // disk layout that File.Exists just checked.
                    if (IsCloudApp == true)
                    {
                        // Mirrors the cloud disk layout with forward slashes, e.g. DBName db1,
                        // code E102 and version 3 give ../Employee Photos/db1/E102.jpg?version=3.
                        // Browsers cache by full URL, so a change to EmployeePhotoVersion makes
                        // them fetch the photo again.
                        ch.EmployeePhotoUrl = "../Employee Photos/" + HttpContext.Current.Session["DBName"]?.ToString() + "/" + ch.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion;
                    }
                    else
                    {
                        // The local URL starts with ../, so it resolves one folder above the page
                        // that renders it and keeps the same version suffix as the cloud form.
                        ch.EmployeePhotoUrl = @"../Employee Photos//" + ch.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion;

                    }
                }

            }
            // The items were changed in place; this is the instance the caller passed in.
            return objOnboarding_HelpdeskQueryList;
        }
        /// <summary>
        /// Applies the helpdesk steps to pending approvals, producing the same ../-rooted URLs and
        /// placeholder, so pages showing both lists resolve photos from the same folder.
        /// </summary>
        public List<PendingApproval> SetEmployeePendingApprovalImageInList(List<PendingApproval> objPendingApprovalList)
        {

            foreach (PendingApproval ch in objPendingApprovalList)
            {
                string FileName = ch.EmployeeCode + ".jpg";
                var EmployeePhoto = System.AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" + FileName;

                // Same session requirement as the other cloud paths: in cloud mode this needs a
                // live request with a session holding DBName.
                if (IsCloudApp == true) { EmployeePhoto = EmployeePhotoCloudPath + @"Employee Photos\" + HttpContext.Current.Session["DBName"]?.ToString() + @"\" + FileName; }

                // Any item whose computed file is absent, including one whose code is null, gets
                // the placeholder below.
                if (File.Exists(EmployeePhoto) != true)
                {
                    if (ch.Gender != null && ch.Gender.StartsWith("m")) { ch.EmployeePhotoUrl = @"../Employee Photos/NoPhotoMale.png"; } else { ch.EmployeePhotoUrl = @"../Employee Photos/NoPhotoMale.png"; }
                }
                else
                {
                    if (IsCloudApp == true)
                    {
                        // Cloud URL with the DBName folder and the version query string.
                        ch.EmployeePhotoUrl = "../Employee Photos/" + HttpContext.Current.Session["DBName"]?.ToString() + "/" + ch.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion;
                    }
                    else
                    {
                        ch.EmployeePhotoUrl = @"../Employee Photos//" + ch.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion;

                    }
                }

            }
            // Returns the list it was given, now carrying a URL on every item.
            return objPendingApprovalList;
        }
        /// <summary>
        /// For visitor log rows, and the only method here that writes PhotoImageFileName instead of
        /// EmployeePhotoUrl. Despite that property name, it receives a full relative URL with a
        /// query string, not a bare file name.
        /// </summary>
        public List<VisitorLog> SetEmployeeVisitorReportImageInList(List<VisitorLog> objVisitorLogList)
        {

            foreach (VisitorLog ch in objVisitorLogList)
            {
                string FileName = ch.EmployeeCode + ".jpg";
                var EmployeePhoto = System.AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" + FileName;

                // The path is built from EmployeeCode, so rows are matched to employee photos by
                // that code alone.
                if (IsCloudApp == true) { EmployeePhoto = EmployeePhotoCloudPath + @"Employee Photos\" + HttpContext.Current.Session["DBName"]?.ToString() + @"\" + FileName; }

                if (File.Exists(EmployeePhoto) != true)
                {
                    // The placeholder also goes into PhotoImageFileName, so consumers of that
                    // property get a displayable URL either way.
                    if (ch.Gender != null && ch.Gender.StartsWith("m")) { ch.PhotoImageFileName = @"../Employee Photos/NoPhotoMale.png"; } else { ch.PhotoImageFileName = @"../Employee Photos/NoPhotoMale.png"; }
                }
                else
                {
                    if (IsCloudApp == true)
                    {
                        // Same DBName-based layout as the helpdesk method, but stored in
                        // PhotoImageFileName.
                        ch.PhotoImageFileName = "../Employee Photos/" + HttpContext.Current.Session["DBName"]?.ToString() + "/" + ch.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion;
                    }
                    else
                    {
                        ch.PhotoImageFileName = @"../Employee Photos//" + ch.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion;

                    }
                }

            }
            // The same list instance is returned.
            return objVisitorLogList;
        }

        /// <summary>
        /// Sets photo URLs for performance review form rows in the ../-rooted style. Each item is
        /// updated in place, in list order.
        /// </summary>
        public List<EmployeesPerformenceReviewForm> SetEmployeesPerformenceReviewFormImageInList(List<EmployeesPerformenceReviewForm> objStaffList)
        {

            foreach (EmployeesPerformenceReviewForm staff in objStaffList)
            {
                string FileName = staff.EmployeeCode + ".jpg";
                var EmployeePhoto = System.AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" + FileName;

                // Needs HttpContext.Current.Session in cloud mode, as in the other methods.
                if (IsCloudApp == true) { EmployeePhoto = EmployeePhotoCloudPath + @"Employee Photos\" + HttpContext.Current.Session["DBName"]?.ToString() + @"\" + FileName; }

                if (File.Exists(EmployeePhoto) != true)
                {
                    // Every staff row without a photo file gets the same NoPhotoMale.png path.
                    if (staff.Gender != null && staff.Gender.StartsWith("m")) { staff.EmployeePhotoUrl = @"../Employee Photos/NoPhotoMale.png"; } else { staff.EmployeePhotoUrl = @"../Employee Photos/NoPhotoMale.png"; }
                }
                else
                {
                    if (IsCloudApp == true)
                    {
                        staff.EmployeePhotoUrl = "../Employee Photos/" + HttpContext.Current.Session["DBName"]?.ToString() + "/" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion;
                    }
                    else
                    {
                        staff.EmployeePhotoUrl = @"../Employee Photos//" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion;

                    }
                }

            }
            // Returns the same list.
            return objStaffList;
        }
        /// <summary>
        /// Sets ../-rooted photo URLs on exit entry rows. An empty list is returned as is.
        /// </summary>
        public List<EmployeeExitEntries> SetEmployeeExitEntriesImageInList( List<EmployeeExitEntries> objStaffList)
        {

            foreach (EmployeeExitEntries     staff in  objStaffList)
            {
                string FileName = staff.EmployeeCode + ".jpg";
                var EmployeePhoto = System.AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" + FileName;
                
                if (IsCloudApp == true) { EmployeePhoto = EmployeePhotoCloudPath + @"Employee Photos\" + HttpContext.Current.Session["DBName"]?.ToString() + @"\" + FileName; }

                // A file that exists but is unreadable still counts as present here, so only a
                // missing file or bad path triggers the placeholder.
                if (File.Exists(EmployeePhoto) != true)
                {
                    if (staff.Gender != null && staff.Gender.StartsWith("m")) { staff.EmployeePhotoUrl = @"../Employee Photos/NoPhotoMale.png"; } else { staff.EmployeePhotoUrl = @"../Employee Photos/NoPhotoMale.png"; }
                }
                else
                {
                    if (IsCloudApp == true)
                    {
                        staff.EmployeePhotoUrl = "../Employee Photos/" + HttpContext.Current.Session["DBName"]?.ToString() + "/" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion;
                    }
                    else
                    {
                        // The local URL uses EmployeeCode directly, so codes with characters that
                        // are special in URLs are not escaped.
                        staff.EmployeePhotoUrl = @"../Employee Photos//" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion;

                    }
                }

            }
            return objStaffList;
        }

        /// <summary>
        /// Sets ../-rooted photo URLs on exit workflow rows, using the same path rules as the exit
        /// entries method.
        /// </summary>
        public List<EmployeeExitWorkFlow> SetEmployeeExitWorkFlowEntriesImageInList(List <EmployeeExitWorkFlow>  objStaffList)
        {

            foreach (EmployeeExitWorkFlow staff in  objStaffList)
            {
                string FileName = staff.EmployeeCode + ".jpg";
                var EmployeePhoto = System.AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" + FileName;
                
                // Cloud lookups depend on the session's DBName, so the same code can resolve to
                // different files for different databases.
                if (IsCloudApp == true) { EmployeePhoto = EmployeePhotoCloudPath + @"Employee Photos\" + HttpContext.Current.Session["DBName"]?.ToString() + @"\" + FileName; }

                if (File.Exists(EmployeePhoto) != true)
                {
                    if (staff.Gender != null && staff.Gender.StartsWith("m")) { staff.EmployeePhotoUrl = @"../Employee Photos/NoPhotoMale.png"; } else { staff.EmployeePhotoUrl = @"../Employee Photos/NoPhotoMale.png"; }
                }
                else
                {
                    if (IsCloudApp == true)
                    {
                        staff.EmployeePhotoUrl = "../Employee Photos/" + HttpContext.Current.Session["DBName"]?.ToString() + "/" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion;
                    }
                    else
                    {
                        staff.EmployeePhotoUrl = @"../Employee Photos//" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion;

                    }
                }

            }
            // Returns the same list.
            return objStaffList;
        }

        /// <summary>
        /// Sets ../-rooted photo URLs on document template rows by EmployeeCode.
        /// </summary>
        public List<EmployeeDocumentTemplate> SetEmployeeDocumentTemplateImageInList(List<EmployeeDocumentTemplate> objStaffList)
        {

            foreach (EmployeeDocumentTemplate staff in objStaffList)
            {
                string FileName = staff.EmployeeCode + ".jpg";
                var EmployeePhoto = System.AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" + FileName;
                
                if (IsCloudApp == true) { EmployeePhoto = EmployeePhotoCloudPath + @"Employee Photos\" + HttpContext.Current.Session["DBName"]?.ToString() + @"\" + FileName; }

                if (File.Exists(EmployeePhoto) != true)
                {
                    // Placeholder for rows whose computed file is missing.
                    if (staff.Gender != null && staff.Gender.StartsWith("m")) { staff.EmployeePhotoUrl = @"../Employee Photos/NoPhotoMale.png"; } else { staff.EmployeePhotoUrl = @"../Employee Photos/NoPhotoMale.png"; }
                }
                else
                {
                    if (IsCloudApp == true)
                    {
                        staff.EmployeePhotoUrl = "../Employee Photos/" + HttpContext.Current.Session["DBName"]?.ToString() + "/" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion;
                    }
                    else
                    {
                        staff.EmployeePhotoUrl = @"../Employee Photos//" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion;

                    }
                }

            }
            // Returns the same list.
            return objStaffList;
        }
        /// <summary>
        /// For device log rows, and the first method here using the second URL style: no leading
        /// ../, and in cloud mode a found photo is addressed through EmployeePhotoStartPath rather
        /// than a DBName folder. The existence check still looks in the DBName folder under
        /// EmployeePhotoCloudPath, so a found photo displays only if EmployeePhotoStartPath
        /// addresses those same files.
        /// </summary>
        public List<BiometricLogs> SetEmployeeImageInList_DeviceLog(List<BiometricLogs> objStaffList)
        {
            foreach (BiometricLogs staff in objStaffList)
            {
                string FileName = staff.EmployeeCode + ".jpg";
                var EmployeePhoto = System.AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" + FileName;

                // The disk path is identical to the ../-style methods; only the URLs written below
                // differ.
                if (IsCloudApp == true) { EmployeePhoto = EmployeePhotoCloudPath + @"Employee Photos\" + HttpContext.Current.Session["DBName"]?.ToString() + @"\" + FileName; }

                if (File.Exists(EmployeePhoto) != true)
                {
                    // The placeholder has no ../, matching the relative base of the URLs in this
                    // method.
                    if (staff.Gender != null && staff.Gender.StartsWith("m")) { staff.EmployeePhotoUrl = @"Employee Photos/NoPhotoMale.png"; } else { staff.EmployeePhotoUrl = @"Employee Photos/NoPhotoMale.png"; }
                }
                else
                {
                    // EmployeePhotoStartPath is used as a bare prefix, so it has to end with a
                    // separator, e.g. prefix P/, code E7 and version 3 give P/E7.jpg?version=3.
                    // The local branch produces Employee Photos//E7.jpg?version=3.
                    if (IsCloudApp == true) { staff.EmployeePhotoUrl = EmployeePhotoStartPath + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion; }
                    else { staff.EmployeePhotoUrl = @"Employee Photos//" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion; }
                }

            }
            // Returns the same list.
            return objStaffList;
        }
        /// <summary>
        /// Despite handling biometric visitor logs, this uses the ../-rooted style and the DBName
        /// folder in URLs, not EmployeePhotoStartPath.
        /// </summary>
        public List<VisitorBiometricLogs> SetEmployeeImageInList_VisitorBiometricLogs(List<VisitorBiometricLogs> objStaffList)
        {
            foreach (VisitorBiometricLogs staff in objStaffList)
            {
                string FileName = staff.EmployeeCode + ".jpg";
                var EmployeePhoto = System.AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" + FileName;

                // Needs a current request and session when IsCloudApp is true.
                if (IsCloudApp == true) { EmployeePhoto = EmployeePhotoCloudPath + @"Employee Photos\" + HttpContext.Current.Session["DBName"]?.ToString() + @"\" + FileName; }

                if (File.Exists(EmployeePhoto) != true)
                {
                    // Rows with no matching file get the ../-rooted placeholder.
                    if (staff.Gender != null && staff.Gender.StartsWith("m")) { staff.EmployeePhotoUrl = @"../Employee Photos/NoPhotoMale.png"; } else { staff.EmployeePhotoUrl = @"../Employee Photos/NoPhotoMale.png"; }
                }
                else
                {
                    if (IsCloudApp == true)
                    {
                        staff.EmployeePhotoUrl = "../Employee Photos/" + HttpContext.Current.Session["DBName"]?.ToString() + "/" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion;
                    }
                    else
                    {
                        staff.EmployeePhotoUrl = @"../Employee Photos//" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion;

                    }
                }

            }
            // Returns the same list.
            return objStaffList;
        }
        /// <summary>
        /// Sets second-style URLs, without ../ and with EmployeePhotoStartPath in cloud mode, on
        /// special-entry rows.
        /// </summary>
        public List<EmployeeSpecialEntry> SetEmployeeImageInList_OutDoorEntries(List<EmployeeSpecialEntry> objEmployeeSpecialEntryList)
        {
            foreach (EmployeeSpecialEntry staff in objEmployeeSpecialEntryList)
            {
                string FileName = staff.EmployeeCode + ".jpg";
                var EmployeePhoto = System.AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" + FileName;

                // Cloud existence check in the DBName folder.
                if (IsCloudApp == true) { EmployeePhoto = EmployeePhotoCloudPath + @"Employee Photos\" + HttpContext.Current.Session["DBName"]?.ToString() + @"\" + FileName; }

                if (File.Exists(EmployeePhoto) != true)
                {
                    // The placeholder has no ../, as in the device log method.
                    if (staff.Gender != null && staff.Gender.StartsWith("m")) { staff.EmployeePhotoUrl = @"Employee Photos/NoPhotoMale.png"; } else { staff.EmployeePhotoUrl = @"Employee Photos/NoPhotoMale.png"; }
                }
                else
                {
                    // Cloud URLs come from EmployeePhotoStartPath, and local ones from Employee
                    // Photos relative to the current page.
                    if (IsCloudApp == true) { staff.EmployeePhotoUrl = EmployeePhotoStartPath + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion; }
                    else { staff.EmployeePhotoUrl = @"Employee Photos//" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion; }
                }

            }
            // Returns the same list.
            return objEmployeeSpecialEntryList;
        }
        /// <summary>
        /// Sets second-style photo URLs on leave entry rows, in place.
        /// </summary>
        public List<EmployeeLeaveEntry> SetEmployeeImageInList_LeaveEntries(List<EmployeeLeaveEntry> objEmployeeLeaveEntryList)
        {
            foreach (EmployeeLeaveEntry staff in objEmployeeLeaveEntryList)
            {
                string FileName = staff.EmployeeCode + ".jpg";
                var EmployeePhoto = System.AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" + FileName;

                // Same cloud folder rule as every other method.
                if (IsCloudApp == true) { EmployeePhoto = EmployeePhotoCloudPath + @"Employee Photos\" + HttpContext.Current.Session["DBName"]?.ToString() + @"\" + FileName; }

                if (File.Exists(EmployeePhoto) != true)
                {
                    if (staff.Gender != null && staff.Gender.StartsWith("m")) { staff.EmployeePhotoUrl = @"Employee Photos/NoPhotoMale.png"; } else { staff.EmployeePhotoUrl = @"Employee Photos/NoPhotoMale.png"; }
                }
                else
                {
                    // Needs the EmployeePhotoStartPath prefix to reach the file that File.Exists
                    // found.
                    if (IsCloudApp == true) { staff.EmployeePhotoUrl = EmployeePhotoStartPath + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion; }
                    else { staff.EmployeePhotoUrl = @"Employee Photos//" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion; }
                }

            }
            // Returns the same list.
            return objEmployeeLeaveEntryList;
        }
        /// <summary>
        /// Sets second-style photo URLs on approved overtime rows.
        /// </summary>
        public List<EmployeeOTApproved> SetEmployeeImageInList_OTApproved(List<EmployeeOTApproved> objEmployeeOTApprovedList)
        {
            foreach (EmployeeOTApproved staff in objEmployeeOTApprovedList)
            {
                string FileName = staff.EmployeeCode + ".jpg";
                var EmployeePhoto = System.AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" + FileName;

                if (IsCloudApp == true) { EmployeePhoto = EmployeePhotoCloudPath + @"Employee Photos\" + HttpContext.Current.Session["DBName"]?.ToString() + @"\" + FileName; }

                // Missing or unreachable files lead to the placeholder.
                if (File.Exists(EmployeePhoto) != true)
                {
                    if (staff.Gender != null && staff.Gender.StartsWith("m")) { staff.EmployeePhotoUrl = @"Employee Photos/NoPhotoMale.png"; } else { staff.EmployeePhotoUrl = @"Employee Photos/NoPhotoMale.png"; }
                }
                else
                {
                    if (IsCloudApp == true) { staff.EmployeePhotoUrl = EmployeePhotoStartPath + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion; }
                    else { staff.EmployeePhotoUrl = @"Employee Photos//" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion; }
                }

            }
            // Returns the same list.
            return objEmployeeOTApprovedList;
        }
        /// <summary>
        /// Sets second-style photo URLs on transfer rows, keyed by each row's EmployeeCode.
        /// </summary>
        public List<EmployeeTransfer> SetEmployeeImageInList_TransferList(List<EmployeeTransfer> objEmployeeTransferList)
        {
            foreach (EmployeeTransfer staff in objEmployeeTransferList)
            {
                string FileName = staff.EmployeeCode + ".jpg";
                var EmployeePhoto = System.AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" + FileName;

                if (IsCloudApp == true) { EmployeePhoto = EmployeePhotoCloudPath + @"Employee Photos\" + HttpContext.Current.Session["DBName"]?.ToString() + @"\" + FileName; }

                if (File.Exists(EmployeePhoto) != true)
                {
                    if (staff.Gender != null && staff.Gender.StartsWith("m")) { staff.EmployeePhotoUrl = @"Employee Photos/NoPhotoMale.png"; } else { staff.EmployeePhotoUrl = @"Employee Photos/NoPhotoMale.png"; }
                }
                else
                {
                    // The version suffix is appended in both branches, so cached photos refresh
                    // whenever EmployeePhotoVersion changes.
                    if (IsCloudApp == true) { staff.EmployeePhotoUrl = EmployeePhotoStartPath + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion; }
                    else { staff.EmployeePhotoUrl = @"Employee Photos//" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion; }
                }

            }
            // Returns the same list.
            return objEmployeeTransferList;
        }

        /// <summary>
        /// Sets second-style photo URLs on comp-off request rows.
        /// </summary>
        public List<EmployeeCompOffRequest> SetEmployeeImageInList_CompOffAccrual(List<EmployeeCompOffRequest> objEmployeeCompOffRequestList)
        {
            foreach (EmployeeCompOffRequest staff in objEmployeeCompOffRequestList)
            {
                string FileName = staff.EmployeeCode + ".jpg";
                var EmployeePhoto = System.AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" + FileName;

                if (IsCloudApp == true) { EmployeePhoto = EmployeePhotoCloudPath + @"Employee Photos\" + HttpContext.Current.Session["DBName"]?.ToString() + @"\" + FileName; }

                if (File.Exists(EmployeePhoto) != true)
                {
                    // Placeholder path without ../ for rows lacking a photo.
                    if (staff.Gender != null && staff.Gender.StartsWith("m")) { staff.EmployeePhotoUrl = @"Employee Photos/NoPhotoMale.png"; } else { staff.EmployeePhotoUrl = @"Employee Photos/NoPhotoMale.png"; }
                }
                else
                {
                    if (IsCloudApp == true) { staff.EmployeePhotoUrl = EmployeePhotoStartPath + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion; }
                    else { staff.EmployeePhotoUrl = @"Employee Photos//" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion; }
                }

            }
            // Returns the same list.
            return objEmployeeCompOffRequestList;
        }
        /// <summary>
        /// Sets second-style photo URLs on manual leave and credit rows.
        /// </summary>
        public List<EmployeeLeaveManualandCredit> SetEmployeeImageInList_EmployeeLeaveManualandCredit(List<EmployeeLeaveManualandCredit> objEmployeeLeaveManualandCreditList)
        {
            foreach (EmployeeLeaveManualandCredit staff in objEmployeeLeaveManualandCreditList)
            {
                string FileName = staff.EmployeeCode + ".jpg";
                var EmployeePhoto = System.AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" + FileName;

                if (IsCloudApp == true) { EmployeePhoto = EmployeePhotoCloudPath + @"Employee Photos\" + HttpContext.Current.Session["DBName"]?.ToString() + @"\" + FileName; }

                if (File.Exists(EmployeePhoto) != true)
                {
                    // Every row without a file gets the same placeholder, whatever its Gender.
                    if (staff.Gender != null && staff.Gender.StartsWith("m")) { staff.EmployeePhotoUrl = @"Employee Photos/NoPhotoMale.png"; } else { staff.EmployeePhotoUrl = @"Employee Photos/NoPhotoMale.png"; }
                }
                else
                {
                    if (IsCloudApp == true) { staff.EmployeePhotoUrl = EmployeePhotoStartPath + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion; }
                    else { staff.EmployeePhotoUrl = @"Employee Photos//" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion; }
                }

            }
            // Returns the same list.
            return objEmployeeLeaveManualandCreditList;
        }
        /// <summary>
        /// Sets second-style photo URLs on earned leave credit history rows.
        /// </summary>
        public List<EmployeeEarnedCreditLeaveHistory> SetEmployeeImageInList_EmployeeEarnedCreditLeaveHistory(List<EmployeeEarnedCreditLeaveHistory> objEmployeeEarnedCreditLeaveHistoryList)
        {
            foreach (EmployeeEarnedCreditLeaveHistory staff in objEmployeeEarnedCreditLeaveHistoryList)
            {
                string FileName = staff.EmployeeCode + ".jpg";
                var EmployeePhoto = System.AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" + FileName;

                if (IsCloudApp == true) { EmployeePhoto = EmployeePhotoCloudPath + @"Employee Photos\" + HttpContext.Current.Session["DBName"]?.ToString() + @"\" + FileName; }

                if (File.Exists(EmployeePhoto) != true)
                {
                    // Placeholder without ../.
                    if (staff.Gender != null && staff.Gender.StartsWith("m")) { staff.EmployeePhotoUrl = @"Employee Photos/NoPhotoMale.png"; } else { staff.EmployeePhotoUrl = @"Employee Photos/NoPhotoMale.png"; }
                }
                else
                {
                    if (IsCloudApp == true) { staff.EmployeePhotoUrl = EmployeePhotoStartPath + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion; }
                    else { staff.EmployeePhotoUrl = @"Employee Photos//" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion; }
                }

            }
            // Returns the same list.
            return objEmployeeEarnedCreditLeaveHistoryList;
        }
        /// <summary>
        /// Sets second-style photo URLs on auto leave allotment history rows.
        /// </summary>
        public List<EmpAutoLeaveAllotHistory> SetEmployeeImageInList_EmpAutoLeaveAllot(List<EmpAutoLeaveAllotHistory> obEmpAutoLeaveAllotHistoryList)
        {
            foreach (EmpAutoLeaveAllotHistory staff in obEmpAutoLeaveAllotHistoryList)
            {
                string FileName = staff.EmployeeCode + ".jpg";
                var EmployeePhoto = System.AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" + FileName;

                if (IsCloudApp == true) { EmployeePhoto = EmployeePhotoCloudPath + @"Employee Photos\" + HttpContext.Current.Session["DBName"]?.ToString() + @"\" + FileName; }

                if (File.Exists(EmployeePhoto) != true)
                {
                    if (staff.Gender != null && staff.Gender.StartsWith("m")) { staff.EmployeePhotoUrl = @"Employee Photos/NoPhotoMale.png"; } else { staff.EmployeePhotoUrl = @"Employee Photos/NoPhotoMale.png"; }
                }
                else
                {
                    // Cloud URLs are built from the prefix and local ones from the relative
                    // folder, as in the other second-style methods.
                    if (IsCloudApp == true) { staff.EmployeePhotoUrl = EmployeePhotoStartPath + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion; }
                    else { staff.EmployeePhotoUrl = @"Employee Photos//" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion; }
                }

            }
            // Returns the same list.
            return obEmpAutoLeaveAllotHistoryList;
        }
        /// <summary>
        /// Sets ../-rooted photo URLs on multi-level approver rows, with the same layout as the
        /// helpdesk method.
        /// </summary>
        public List<MultiLevelApproverEntries> SetEmployeeMultiLevelApproverEntries(List<MultiLevelApproverEntries> objEmployeeLeaveManualandCreditList)
        {

            foreach (MultiLevelApproverEntries staff in objEmployeeLeaveManualandCreditList)
            {
                string FileName = staff.EmployeeCode + ".jpg";
                var EmployeePhoto = System.AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" + FileName;

                // Cloud mode needs the session's DBName, as elsewhere.
                if (IsCloudApp == true) { EmployeePhoto = EmployeePhotoCloudPath + @"Employee Photos\" + HttpContext.Current.Session["DBName"]?.ToString() + @"\" + FileName; }

                if (File.Exists(EmployeePhoto) != true)
                {
                    // Placeholder for rows whose file is missing.
                    if (staff.Gender != null && staff.Gender.StartsWith("m")) { staff.EmployeePhotoUrl = @"../Employee Photos/NoPhotoMale.png"; } else { staff.EmployeePhotoUrl = @"../Employee Photos/NoPhotoMale.png"; }
                }
                else
                {
                    if (IsCloudApp == true)
                    {
                        staff.EmployeePhotoUrl = "../Employee Photos/" + HttpContext.Current.Session["DBName"]?.ToString() + "/" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion;
                    }
                    else
                    {
                        staff.EmployeePhotoUrl = @"../Employee Photos//" + staff.EmployeeCode + ".jpg" + "?version=" + EmployeePhotoVersion;

                    }
                }

            }
            // Returns the same list that was passed in.
            return objEmployeeLeaveManualandCreditList;
        }
        /// <summary>
        /// Returns the EmployeeId of every active, working employee as a list, one entry per
        /// returned row.
        /// </summary>
        public List<string> GetDistinctEmployeeIds()
        {
            List<string> Employees = new List<string>();
            string SQL = string.Empty;
            // The filter is fixed text with no caller input; there is no ORDER BY, so the list
            // follows whatever order the database returns.
            SQL = "select EmployeeId from Employees where RecordStatus=1 and Status='Working'";
            DataTable dtTable = eTime_ReturnDataTable(SQL, "");
            foreach (DataRow dtrow in dtTable.Rows)
            {
                // A NULL EmployeeId arrives as DBNull, whose ToString gives an empty string, so it
                // enters the list as "".
                Employees.Add((dtrow["EmployeeId"].ToString()));
            }
            // The table is disposed only after its values have been copied into strings, which
            // stay valid afterwards.
            dtTable.Dispose();
            return Employees;
        }
        /// <summary>
        /// Same query narrowed to one company. The result is a string with a comma after every id,
        /// e.g. rows 12 and 15 give "12,15,", and no rows give an empty string, so a split on
        /// commas yields a trailing empty element.
        /// </summary>
        public string GetDistinctEmployeeIdsWithCompanyId(string CompanyId)
        {
            string SQL = string.Empty;
            string EmployeeIds = string.Empty;
            // CompanyId is reduced by ToSqlIdLiteral to an integer or the word NULL before it is
            // put into the statement text.
            SQL = "select EmployeeId from Employees where RecordStatus=1 and Status='Working' and CompanyId=" + ToSqlIdLiteral(CompanyId);
            DataTable dtTable = eTime_ReturnDataTable(SQL, "");
            foreach (DataRow dtrow in dtTable.Rows)
            {
                // Each id is followed by a comma, including the last.
                EmployeeIds = EmployeeIds + dtrow["EmployeeId"].ToString() + ",";
            }
            dtTable.Dispose();
            return EmployeeIds;
        }
        /// <summary>
        /// Same as the company variant, narrowed by DepartmentId, and it returns the same
        /// comma-terminated string shape.
        /// </summary>
        public string GetDistinctEmployeeIdsWithDepartmentId(string DepartmentId)
        {
            string SQL = string.Empty;
            string EmployeeIds = string.Empty;
            // DepartmentId goes through ToSqlIdLiteral, so non-numeric input becomes NULL in the
            // comparison.
            SQL = "select EmployeeId from Employees where RecordStatus=1 and Status='Working' and DepartmentId=" + ToSqlIdLiteral(DepartmentId);
            DataTable dtTable = eTime_ReturnDataTable(SQL, "");
            foreach (DataRow dtrow in dtTable.Rows)
            {
                EmployeeIds = EmployeeIds + dtrow["EmployeeId"].ToString() + ",";
            }
            dtTable.Dispose();
            return EmployeeIds;
        }
        /// <summary>
        /// Same as the company variant, narrowed by the Location column. The parameter must be
        /// numeric text, or the comparison uses NULL.
        /// </summary>
        public string GetDistinctEmployeeIdsWithLocationId(string Location)
        {
            string SQL = string.Empty;
            string EmployeeIds = string.Empty;
            // Location is compared as a number, since ToSqlIdLiteral never emits quotes.
            SQL = "select EmployeeId from Employees where RecordStatus=1 and Status='Working' and Location=" + ToSqlIdLiteral(Location);
            DataTable dtTable = eTime_ReturnDataTable(SQL, "");
            foreach (DataRow dtrow in dtTable.Rows)
            {
                EmployeeIds = EmployeeIds + dtrow["EmployeeId"].ToString() + ",";
            }
            dtTable.Dispose();
            return EmployeeIds;
        }

        /// <summary>
        /// Trims the text and parses it as a 64-bit integer, then writes the parsed value back out,
        /// e.g. " 042 " becomes "42". Null, empty, non-numeric or out-of-range text, or text with
        /// decimals, yields the word NULL instead, so the SQL text only ever receives an integer or
        /// NULL in place of the caller's string.
        /// </summary>
        private static string ToSqlIdLiteral(string value)
        {
            long number;
            return long.TryParse(value?.Trim(), out number) ? number.ToString() : "NULL";
        }

    }
}
