/*
 * Handles field visits for an employee together with the customer and purpose lookups those visits
 * use. Index passes the employee id to the view, and IndexAsyc feeds a Kendo grid with that
 * employee's visits in a date range. Read prepares a visit form whose dropdowns come from the
 * customer and purpose tables. AddEdit either inserts one visit per listed employee or updates an
 * existing visit. The customer and purpose actions follow the same pattern of reading a form and
 * then saving, where an id of 0 means insert and any other id means update. Save actions reply
 * with a success flag and a message.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Kendo.Mvc.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using Microsoft.Reporting.WebForms;
using SmartOfficePayroll.Models;
using System.Data.SqlClient;
using Newtonsoft.Json;
using log4net;

namespace SmartOfficePayroll.Controllers
{
    public class EmployeeVisitController : Controller
    {
        public ActionResult Index(int EmployeeId)
        {
            ViewBag.EmployeeId = EmployeeId;
            return View();
        }

        /// <summary>
        /// FromDate and ToDate are bound from the request values. The matching list is returned
        /// unpaged, with Total set to its count.
        /// </summary>
        public ActionResult IndexAsyc(int EmployeeId,DateTime FromDate,DateTime ToDate)
        {
            List<HRMS_EmployeeVisit> objList = new EmployeeDAL().GetHRMSEmployeeVisit(EmployeeId, FromDate, ToDate);
            DataSourceResult result = new DataSourceResult()
            {
                Data = objList,//Current page item
                Total = objList.Count()//Total count of items
            };
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        
        /// <summary>
        /// Returns a new visit with only EmployeeId set. No stored visit is loaded here, whatever
        /// the caller intends to edit.
        /// </summary>
        public ActionResult Read(int EmployeeId = 0)
        {

            ListDAL ObjListDAL = new ListDAL();
            // Both lists are loaded in full here. GetCustomerList offers a name-filtered version
            // of the customer list.
            ViewBag.CustomerList = ObjListDAL.GetSelectList("HRMS_Customers", "CustomerId", "CustomerName", "", false, false, false, "");
            ViewBag.PurposeList = ObjListDAL.GetSelectList("HRMS_Purpose", "PurposeId", "PurposeName", "", false, false, false, "");
            HRMS_EmployeeVisit objHRMS_EmployeeVisit = new HRMS_EmployeeVisit();
            objHRMS_EmployeeVisit.EmployeeId = EmployeeId;
                return PartialView("AddEdit", objHRMS_EmployeeVisit);
        }

        public JsonResult AddEdit(HRMS_EmployeeVisit objHRMS_EmployeeVisit)
        {
            try
            {
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                if (ModelState.IsValid)
                {
                    // EmployeeVisitId 0 marks a new visit. Any other value takes the update path,
                    // which saves only the single posted record and does not read EmployeeIds.
                    if (objHRMS_EmployeeVisit.EmployeeVisitId == 0)
                    {
                        // New visits get both actual times set to 3000-01-01 00:00 rather than
                        // left at their default value.
                        objHRMS_EmployeeVisit.ActualVisitBeginTime = Convert.ToDateTime("3000-01-01 00:00");
                        objHRMS_EmployeeVisit.ActualVisitEndTime = Convert.ToDateTime("3000-01-01 00:00");
                        // Inserts one visit per comma-separated id, reusing the same model object
                        // and resetting IsApproved and VisitStatus on each pass. Only the message
                        // from the last insert is returned: for "3,5", the reply carries what the
                        // insert for 5 returned.
                        string[] _List = objHRMS_EmployeeVisit.EmployeeIds.Split(',');
                        string message = null;
                        foreach (string empID in _List)
                        {
                            // Convert.ToInt16 accepts ids only up to 32767 and throws on a blank
                            // entry. In that case, visits inserted earlier in the loop stay saved.
                            objHRMS_EmployeeVisit.EmployeeId = Convert.ToInt16(empID);
                            objHRMS_EmployeeVisit.IsApproved = true;
                            objHRMS_EmployeeVisit.VisitStatus = "Pending";
                            message = objEmployeeDAL.Add_HRMS_EmployeeVisit(objHRMS_EmployeeVisit);
                        }
                        return Json(new { success = true, Message = message }, JsonRequestBehavior.DenyGet);
                    }
                    else
                    {
                        var MSG = objEmployeeDAL.Update_HRMS_EmployeeVisit(objHRMS_EmployeeVisit);
                        return Json(new { success = true, Message = MSG }, JsonRequestBehavior.DenyGet);
                    }
                }
                else
                {
                    var message = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, Message = message }, JsonRequestBehavior.DenyGet);
                }

            }
            catch (Exception ex)
            {
                return Json(new { success = false, Message = ex.Message }, JsonRequestBehavior.DenyGet);
            }

        }

        /// <summary>
        /// Returns the full purpose list as JSON, using the same query Read uses for
        /// ViewBag.PurposeList.
        /// </summary>
        public JsonResult GetPurposrList()
        {
            ListDAL ObjListDAL = new ListDAL();
            List<SelectListItem> PurposeList = ObjListDAL.GetSelectList("HRMS_Purpose", "PurposeId", "PurposeName", "", false, false, false, "");
            return Json(PurposeList, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Searches customers by name only once the text has three or more characters. Shorter
        /// input returns an empty array, so a short search never matches the whole table. Single
        /// quotes are doubled before the text goes into the LIKE pattern: ab'c becomes CustomerName
        /// like '%ab''c%'.
        /// </summary>
        public JsonResult GetCustomerList(string text)
        {
            ListDAL ObjListDAL = new ListDAL();
            var customerlist = new List<SelectListItem>();
            if (text.Length >= 3)
            {
                customerlist = ObjListDAL.GetSelectList("HRMS_Customers", "CustomerId", "CustomerName", "CustomerName like '%" + text.Replace("'", "''") + "%'", false, false, false, "");
            }
            return Json(customerlist, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// The form model is whatever the data layer returns for CustomerId, including for 0 when a
        /// new customer is being added.
        /// </summary>
        public ActionResult CustomersRead(int CustomerId = 0)
        {
            HRMS_Customers objHRMS_Customers = new HRMS_Customers();
            objHRMS_Customers = new EmployeeDAL().Get_HRMS_CustomersDetails(CustomerId);
            return PartialView("CustomersAddEdit", objHRMS_Customers);
        }

        /// <summary>
        /// CustomerId 0 inserts a new customer, and any other value updates the row with that id.
        /// The success reply carries a url for Book/Index, as the training and purpose saves do.
        /// </summary>
        public JsonResult CustomersAddEdit(HRMS_Customers objHRMS_Customers)
        {
            try
            {
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                if (ModelState.IsValid)
                {
                    if (objHRMS_Customers.CustomerId == 0)
                    {
                        objEmployeeDAL.Add_HRMS_Customers(objHRMS_Customers);
                    }
                    else
                    {
                        objEmployeeDAL.Update_HRMS_Customers(objHRMS_Customers);
                    }

                    return Json(new { success = true, url = Url.Action("Index", "Book") }, JsonRequestBehavior.DenyGet);
                }
                else
                {
                    var message = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, Message = message }, JsonRequestBehavior.DenyGet);
                }

            }
            catch (Exception ex)
            {
                return Json(new { success = false, Message = ex.Message }, JsonRequestBehavior.DenyGet);
            }

        }

        /// <summary>
        /// The form model is whatever the data layer returns for PurposeId, including for 0 when a
        /// new purpose is being added.
        /// </summary>
        public ActionResult PurposeRead(int PurposeId = 0)
        {
            HRMS_Purpose objHRMS_Purpose = new HRMS_Purpose();
            objHRMS_Purpose = new EmployeeDAL().Get_HRMS_PurposeDetails(PurposeId);
            return PartialView("PurposeAddEdit", objHRMS_Purpose);
        }

        /// <summary>
        /// PurposeId 0 inserts a new purpose, and any other value updates that row. Validation
        /// errors are joined one per line, and exceptions come back as success false with their
        /// message.
        /// </summary>
        public JsonResult PurposeAddEdit(HRMS_Purpose objHRMS_Purpose)
        {
            try
            {
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                if (ModelState.IsValid)
                {
                    if (objHRMS_Purpose.PurposeId == 0)
                    {
                        objEmployeeDAL.Add_HRMS_Purpose(objHRMS_Purpose);
                    }
                    else
                    {
                        objEmployeeDAL.Update_HRMS_Purpose(objHRMS_Purpose);
                    }

                    return Json(new { success = true, url = Url.Action("Index", "Book") }, JsonRequestBehavior.DenyGet);
                }
                else
                {
                    var message = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, Message = message }, JsonRequestBehavior.DenyGet);
                }

            }
            catch (Exception ex)
            {
                return Json(new { success = false, Message = ex.Message }, JsonRequestBehavior.DenyGet);
            }

        }
    }
}
