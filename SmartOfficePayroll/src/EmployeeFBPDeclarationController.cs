/*
 * Serves the employee self-service screen where an employee declares amounts against flexible
 * benefit salary heads for a financial year. The employee is always taken from the session object
 * "objESSEmployee", so an employee id sent by the client is overwritten before use. Index renders
 * the monthly declarations for the current financial year, ReadAsync supplies grid data for any
 * type and year, and Update saves the edited rows, refusing if the year's IT declaration is
 * locked. Update receives each column as a comma-separated string, and the strings are matched by
 * position.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using ralroNor.Data_Access_Layler;
using ralroNor.ClassObj;
using TorroTec.Models;
using TorroTec.DataAccessLayer;
using Kendo.Mvc.UI;
namespace SmartOfficePayroll.Controllers
{
    public class EmployeeFBPDeclarationController : Controller
    {
        // GET: /EmployeeFBPDeclaration/
        public ActionResult Index()
        {
            ListDAL ldl = new ListDAL();
            ViewBag.FinancialYearList = ldl.GetSelectList("FinancialYear", string.Empty, string.Empty, string.Empty, false, false, false, string.Empty);
            ViewBag.FBPTypeList = ldl.GetSelectList("FBPType", string.Empty, string.Empty, string.Empty, false, false, false, string.Empty);
            int _EmployeeId;

            _EmployeeId = (int)(Session["objESSEmployee"] as ESSEmployee).EmployeeId;
            EmployeeFBPDeclarationManagement employeeFBPDeclarationManagement = new EmployeeFBPDeclarationManagement();
            int EffectiveFrom = 0;
            // The financial year starts in April, so January to March belong to the year that
            // began the previous calendar year; in February 2024, EffectiveFrom is 2023 and from
            // April 2024 it is 2024.
            if (DateTime.Now.Month <= 3)
            {
                EffectiveFrom = DateTime.Now.Year-1;
            }
            else
            {
                EffectiveFrom = DateTime.Now.Year;
            }
            List<EmployeeFBPDeclarationMonthly> employeeFBPDeclarationMonthly = employeeFBPDeclarationManagement.GetBPDeclarationList("Monthly", _EmployeeId, EffectiveFrom);
            return PartialView(employeeFBPDeclarationMonthly);
        }

        /// <summary>
        /// Returns the rows wrapped in a Kendo DataSourceResult whose Total is the row count; the
        /// EmployeeId argument is replaced by the session employee's id.
        /// </summary>
        public ActionResult ReadAsync(string FBPType, int EmployeeId, int EffectiveFrom)
        {
            EmployeeId = (int)(Session["objESSEmployee"] as ESSEmployee).EmployeeId;
            List<EmployeeFBPDeclarationMonthly> employeeFBPDeclarationMonthly = new EmployeeFBPDeclarationManagement().GetBPDeclarationList(FBPType, EmployeeId, EffectiveFrom);
            DataSourceResult result = new DataSourceResult
            {
                Data = employeeFBPDeclarationMonthly,
                Total = employeeFBPDeclarationMonthly.Count
            };
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        
        [HttpPost]
        public JsonResult Update(string EmployeeId,string SalaryHeadIds, string AnnualEntitlements, string DeclaredAmounts,string FinancialYear,string Remarks)
        {
            try
            {
                EmployeeId = (Session["objESSEmployee"] as ESSEmployee).EmployeeId.ToString();
                // A locked year returns a failure message before anything is parsed or saved.
                if (new EmployeeTDSExemptionManagement().IsITDeclarationLocked(Convert.ToInt32(EmployeeId), Convert.ToInt32(FinancialYear)))
                {
                    return this.Json(new { success = false, message = "IT Declaration has been locked for the selected financial year." });
                }
                // The three lists are parallel: position i in each describes the same salary head,
                // so DeclaredAmounts and AnnualEntitlements need at least as many entries as
                // SalaryHeadIds.
                string[] arrSalaryHeadIds = SalaryHeadIds.Split(',');
                string[] arrDeclaredAmount = DeclaredAmounts.Split(',');
                string[] arrAnnualEntitlement = AnnualEntitlements.Split(',');
                EmployeeFBPDeclarationManagement employeeFBPDeclarationManagement = new EmployeeFBPDeclarationManagement();
                for (int counter = 0; counter < arrSalaryHeadIds.Length; counter++)
                {
                    // Blank entries, such as the one left by a trailing comma, are skipped rather
                    // than converted.
                    if (!string.IsNullOrWhiteSpace(arrSalaryHeadIds[counter]))
                    {

                        Int16 _SalaryHeadId = Convert.ToInt16(arrSalaryHeadIds[counter]);

                        EmployeeFBPDeclarationMonthly employeeFBPDeclarationMonthly = new EmployeeFBPDeclarationMonthly();
                        employeeFBPDeclarationMonthly.EmployeeId = Convert.ToInt32(EmployeeId);
                        employeeFBPDeclarationMonthly.FinancialYear = Convert.ToInt32(FinancialYear);
                        employeeFBPDeclarationMonthly.SalaryHeadId = (int)(Convert.ToInt16(arrSalaryHeadIds[counter]));
                        employeeFBPDeclarationMonthly.AnnualDeclared = Convert.ToDecimal(arrDeclaredAmount[counter]);
                        employeeFBPDeclarationMonthly.YearlyTotalEntitlement = Convert.ToDecimal(arrAnnualEntitlement[counter]);                        
                        // FBPDeclaredAmount keeps the amount as entered, while AnnualDeclared is
                        // then capped at the entitlement; a declaration of 30000 against an
                        // entitlement of 24000 stores 30000 and 24000 respectively.
                        employeeFBPDeclarationMonthly.FBPDeclaredAmount = employeeFBPDeclarationMonthly.AnnualDeclared;
                        if(employeeFBPDeclarationMonthly.AnnualDeclared > employeeFBPDeclarationMonthly.YearlyTotalEntitlement)
                        {
                            employeeFBPDeclarationMonthly.AnnualDeclared = employeeFBPDeclarationMonthly.YearlyTotalEntitlement;
                        }
                        // Each row is saved as soon as it is built, so rows handled before a later
                        // conversion or indexing failure remain saved even though the response
                        // reports failure.
                        employeeFBPDeclarationManagement.UpdateEmployeeFBPDeclarationMonthly(employeeFBPDeclarationMonthly);
                    }
                }
                return this.Json(new { success = true, message = "FBP Updated Successfully." });
            }
            catch (Exception ex)
            {
                // Any exception, including a malformed number or a missing list entry, is returned
                // as a failure message rather than an error status.
                return this.Json(new { success = false, message = ex.Message });
            }

        }
    }
}
