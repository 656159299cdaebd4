/*
 * Serves the employee shift screens, and every action reads the "objESSEmployee" session object,
 * which must already be set. Index fills the view's shift list, the reporting-manager list and a
 * mail setting flag. ReadEmployeeShiftDataSource loads the session employee's shifts in a date
 * window for a Kendo grid. ApplyEmployeeShift_Click saves a shift for the session employee as
 * unapproved, or for one of their reporting employees as approved, then sends mail.
 * DeleteEmployeeShift first finds who owns the shift and only deletes it for that employee or
 * their manager.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using SmartOfficePayroll.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;

namespace SmartOfficePayroll.Controllers
{
    public class ShiftController : Controller
    {
        // GET: Shift
        public ActionResult Index()
        {
            ESSEmployee _ObjSession = (ESSEmployee)Session["objESSEmployee"];

            ListDAL list_dal_Obj = new ListDAL();

            ViewBag.Shifts = (list_dal_Obj.GetItems_SelectListItem("ShiftAll", "ShiftId not in (2,3) AND RecordStatus=1", false, "", false, false));
            List<SelectListItem> Managers = new List<SelectListItem>();
            // With no reporting managers the list stays empty rather than null, so the view always
            // gets a list.
            if (_ObjSession.ReportingManagers != null)
            {
                foreach (DictionaryEntry Mgr in _ObjSession.ReportingManagers)
                {
                    // Each entry's key becomes the option value and its value the shown text.
                    Managers.Add(new SelectListItem { Text = Mgr.Value.ToString(), Value = Mgr.Key.ToString() });
                }
            }

            ViewBag.ReportingManagersList = Managers;
            bool SendMailAllReportingManager = Convert.ToBoolean(new ralroNor.Data_Access_Layler.SettingsDAL().LoadVisibleInvisibleOption("SendMailAllReportingManager"));
            ViewBag.SendMailAllReportingManager = SendMailAllReportingManager;

            return PartialView();
        }

        public ActionResult ReadEmployeeShiftDataSource([Kendo.Mvc.UI.DataSourceRequestAttribute] DataSourceRequest objDataSourceRequest, DateTime FromDate, DateTime ToDate)
        {
            ESSEmployee _ObjSession = (ESSEmployee)Session["objESSEmployee"];

            // A row matches when its start (ShiftDate) or its end (ToDate) falls inside the
            // inclusive window. For a window from the 10th to the 20th, a shift from the 5th to
            // the 12th matches through ToDate. Dates use the yyyy-MM-dd form between # marks.
            string Condition = "((ShiftDate between #" + FromDate.ToString("yyyy-MM-dd") + "# and #" + ToDate.ToString("yyyy-MM-dd") + "#) OR (ToDate between #" + FromDate.ToString("yyyy-MM-dd") + "# and #" + ToDate.ToString("yyyy-MM-dd") + "#)) AND EmployeeShift.EmployeeId=" + _ObjSession.EmployeeId.ToString();

            DataGridDAL data_grid_dal_Obj = new DataGridDAL();
            List<EmployeeShift> ListObjEmployeeShift = new List<EmployeeShift>();
         
            DataTable dts = data_grid_dal_Obj.getDataGridRecords("EmployeeShift", Condition, "", "");

            // Each row's dates are turned into dd-MMM-yyyy strings for display.
            foreach (DataRow dr in dts.Rows)
            {
                ListObjEmployeeShift.Add(new EmployeeShift
                {
                    EmployeeShiftId = Convert.ToInt32(dr["EmployeeShiftId"]),
                    EmployeeCode = dr["EmployeeCode"].ToString(),
                    EmployeeName = dr["EmployeeName"].ToString(),
                    ShiftCode = dr["ShiftCode"].ToString(),
                    Shiftdate = Convert.ToDateTime(dr["Shiftdate"]).ToString("dd-MMM-yyyy"),
                    ToDate = Convert.ToDateTime(dr["ToDate"]).ToString("dd-MMM-yyyy"),
                    IsApproved = dr["IsApproved"] == DBNull.Value ? 0 : Convert.ToInt16(dr["IsApproved"]),
                });
            }

            // Paging, sorting and filtering asked for by the grid are applied to the full
            // in-memory list here.
            return Json(ListObjEmployeeShift.ToDataSourceResult(objDataSourceRequest), JsonRequestBehavior.AllowGet);

        }

        public ActionResult ApplyEmployeeShift_Click(int ShiftId, DateTime FromDate, DateTime ToDate, string ReportingManagersMailIds, int EmployeeId = 0)
        {
            try
            {
                ESSEmployee _ObjSession = (ESSEmployee)Session["objESSEmployee"];
                ShiftDAL shift_dal_Obj = new ShiftDAL();

                EmployeeShift EmployeeShift_Obj_Local = new EmployeeShift();
                ArrayList arEmpIds = new ArrayList();

                // An EmployeeId of 0 means the session employee applies for themselves, so the
                // record starts unapproved (0).
                if (EmployeeId == 0)
                {
                    arEmpIds.Add(_ObjSession.EmployeeId.ToString());
                    EmployeeShift_Obj_Local.IsApproved = 0;
                    EmployeeShift_Obj_Local.EmployeeId = _ObjSession.EmployeeId;
                }
                else
                {
                    // A nonzero EmployeeId must be one of the session's reporting employees. A
                    // manager's assignment is stored as already approved (1).
                    if (!_ObjSession.ReportingEmployees.Contains(EmployeeId.ToString()))
                        return Json(new { Result = false, Message = "Employee not found." }, JsonRequestBehavior.AllowGet);
                    arEmpIds.Add(EmployeeId.ToString());
                    EmployeeShift_Obj_Local.IsApproved = 1;
                    EmployeeShift_Obj_Local.EmployeeId = EmployeeId;
                }

                // The list always holds exactly one employee id, the same one set in EmployeeId.
                EmployeeShift_Obj_Local.EmployeeIds = arEmpIds;
                EmployeeShift_Obj_Local.EmployeeShiftId = 0;
                EmployeeShift_Obj_Local.LastModifiedBy = "";
                // Dates are sent to the data layer as yyyy-MM-dd HH:mm:ss strings and parsed back
                // with Convert.ToDateTime for the employee mail below.
                EmployeeShift_Obj_Local.Shiftdate = FromDate.ToString("yyyy-MM-dd HH:mm:ss");
                EmployeeShift_Obj_Local.ToDate = ToDate.ToString("yyyy-MM-dd HH:mm:ss");
                EmployeeShift_Obj_Local.ShiftId = Convert.ToInt16(ShiftId);
                EmployeeShift_Obj_Local.ShiftType = "Shift";

                // An empty or whitespace result means success. Any other text is sent back to the
                // client as the error message.
                var result = shift_dal_Obj.AssignEmployeeShift(EmployeeShift_Obj_Local, "");

                if (string.IsNullOrWhiteSpace(result))
                {
                    ComposeAndSendMail ComposeAndSendMail_Obj = new ComposeAndSendMail();
                    // When mail ids are given, only the managers are mailed. Otherwise only a
                    // manager assignment (EmployeeId > 0) mails the employee. A self-application
                    // with no mail ids sends no mail.
                    if (!string.IsNullOrWhiteSpace(ReportingManagersMailIds))
                        ComposeAndSendMail_Obj.SendMailShiftAllot_Manager(ReportingManagersMailIds, _ObjSession.EmployeeId.ToString(), FromDate.ToString("yyyy-MM-dd HH:mm:ss"), ToDate.ToString("yyyy-MM-dd HH:mm:ss"), ShiftId.ToString());
                    else if (EmployeeId > 0)
                        ComposeAndSendMail_Obj.SendShiftAllotMailToEmployee(_ObjSession.EmployeeId.ToString(), EmployeeShift_Obj_Local.EmployeeId.ToString(), Convert.ToDateTime(EmployeeShift_Obj_Local.Shiftdate), Convert.ToDateTime(EmployeeShift_Obj_Local.ToDate), EmployeeShift_Obj_Local.ShiftId.ToString(), "", Convert.ToBoolean(EmployeeShift_Obj_Local.IsApproved));
                    return Json(new { Result = true, Message = "Shift Applied Successfully" }, JsonRequestBehavior.AllowGet);
                }
                else
                    return Json(new { Result = false, Message = result }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception ex)
            {
                // Any exception, including a missing session object, becomes a Result=false reply
                // carrying the exception message.
                return Json(new { Result = false, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }

        }

        public ActionResult DeleteEmployeeShift(int EmployeeShiftId)
        {
            ESSEmployee _ObjSession = (ESSEmployee)Session["objESSEmployee"];
            // The shift's owner is looked up before anything is deleted, so the owner check below
            // can run.
            int intShiftEmployeeId = new EmployeeShiftDAL().GetEmployeeShiftDetails(EmployeeShiftId).EmployeeId;
            // Deletion is allowed only for the caller's own shift or a reporting employee's shift.
            if (intShiftEmployeeId != _ObjSession.EmployeeId && !_ObjSession.ReportingEmployees.Contains(intShiftEmployeeId.ToString()))
                return Json(new { Result = false, Message = "Employee Shift not found." }, JsonRequestBehavior.AllowGet);
            ShiftDAL shift_dal_Obj = new ShiftDAL();
            string msg = shift_dal_Obj.DeleteEmployeeeShiftId(EmployeeShiftId);
            // Result is true whatever text the delete call returns, and that text is passed on as
            // the message.
            return Json(new { Result = true, Message = msg }, JsonRequestBehavior.AllowGet);
        }
    }
}
