/*
 * Builds an employee's tax statement for a chosen financial year as a PDF download. Index picks a
 * default taxable year and renders a partial view with the financial-year list. The posted form
 * goes to EmployeeITStatementClick, which takes the employee from session and fetches one DataSet.
 * It copies each result table, by position 0 through 7, into a typed Payroll table and binds those
 * tables as named data sources to a local RDLC report. It then passes the viewer to ExporReport,
 * which renders the bytes and writes them straight into the HTTP response.
 */
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using System;
using System.Data;
using System.Web;
using System.Web.Mvc;
using TorroTec;
using TorroTec.DataAccessLayer;
using System.Text;

namespace SmartOfficePayroll.Controllers
{
    public class EmployeeITStatementController : Controller
    {
        // GET: /EmployeeITStatement/

        public ActionResult Index()
        {
            // Fills the financial-year dropdown the partial view binds to.
            ListDAL objListDAL = new ListDAL();
            ViewBag.FinancialYearList = objListDAL.GetSelectList("FinancialYear", "", "", "", false, false, false, "");
            // January to March count toward the financial year that began the previous April. A
            // request in February of year Y yields TaxableYear Y-1, and one in May yields Y.
            if (DateTime.Now.Month <= 3)
            {
                int TaxableYear = (DateTime.Now.Year - 1);
                // EmployeeId 0 is the initial model value; the posted action ignores it and takes
                // the employee from session instead.
                TorroTec.Models.ReportModel reportmodel = new TorroTec.Models.ReportModel() { EmployeeId = 0, TaxableYear = TaxableYear.ToString() };
                return PartialView(reportmodel);
            }
            else
            {
                int TaxableYear = (DateTime.Now.Year);
                TorroTec.Models.ReportModel reportmodel = new TorroTec.Models.ReportModel() { EmployeeId = 0, TaxableYear = TaxableYear.ToString() };
                return PartialView(reportmodel);
            }
        }

        [HttpPost]
        public ActionResult EmployeeITStatementClick(FormCollection objFormCollection)
        {
            // FormCollection returns the field as a string, so a missing field converts to 0,
            // while non-numeric text or a value outside the Int16 range throws.
            int Year = Convert.ToInt16(objFormCollection["drp_FinancialYearList"]);
            // The action needs a logged-in employee stored under this session key, because its
            // EmployeeId is read below with no null check.
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            var objEmployeeDAL = new EmployeeDAL();
            StringBuilder sb = new StringBuilder();
            // Only the Year parts of these two dates are used, as BeginYear and EndYear. For Year
            // Y they give Y and Y+1.
            DateTime fromdate = Convert.ToDateTime(Year.ToString() + "-04-01");
            DateTime todate = Convert.ToDateTime((Year + 1).ToString() + "-03-01");
            ListDAL objListDAL = new ListDAL();
            ViewBag.FinancialYearList = objListDAL.GetSelectList("FinancialYear", "", "", "", false, false, false, "");
            ViewBag.EmployeeList = objListDAL.GetSelectList("Employees", "EmployeeId", "EmployeeName", "RecordStatus=1 and Status='Working'", false, false, false, "");


            // The raw dropdown text is kept for the download file name; a missing field gives an
            // empty string.
            string Parm_FinancialYearList = objFormCollection["drp_FinancialYearList"] == null ? "" : Convert.ToString(objFormCollection["drp_FinancialYearList"].ToString());

            // The result must contain at least eight tables, because the code below reads
            // Tables[0] to Tables[7] by position and a shorter DataSet throws.
            DataSet ITStatementDataSet = new EmployeeTDSExemptionManagement().GetITStatementDataSet(Convert.ToInt16(objESSEmployee.EmployeeId), Convert.ToInt16(Year));

            CommonFunction.GetFinancialYearBeginDateByYear(Year);
            CommonFunction.GetFinancialYearEndDateByYear(Year);
            // Holds the code from the last row of table 0 for the file name; it stays empty if
            // that table has no rows.
            string EmployeeCode = "";
               Payroll.EmployeeDeatilsDataTable dtEmployeeDeatils = new Payroll.EmployeeDeatilsDataTable();
                // Table 0 supplies the header details, one typed row per source row. Unlike the
                // amount columns, DOB and DOJ have no DBNull check, so Convert.ToDateTime requires
                // them to be present.
                foreach (DataRow dr in ITStatementDataSet.Tables[0].Rows)
                {
                    Payroll.EmployeeDeatilsRow drEmployeeDeatils = dtEmployeeDeatils.NewEmployeeDeatilsRow();
                    drEmployeeDeatils.BeginYear = Convert.ToString(fromdate.Year);
                    drEmployeeDeatils.EndYear = Convert.ToString(todate.Year);
                    drEmployeeDeatils.FatherName = Convert.ToString(dr["FatherName"]);
                    drEmployeeDeatils.Designation = Convert.ToString(dr["Designation"]);
                    EmployeeCode = drEmployeeDeatils.EmployeeCode = Convert.ToString(dr["EmployeeCode"]);
                    drEmployeeDeatils.EmployeeName = Convert.ToString(dr["EmployeeName"]);
                    drEmployeeDeatils.Gender = Convert.ToString(dr["Gender"]);
                    drEmployeeDeatils.ContactNo = Convert.ToString(dr["ContactNo"]);
                    // The MMM part is formatted with the current thread culture, so month
                    // abbreviations follow the server's culture.
                    drEmployeeDeatils.DOB = Convert.ToDateTime(dr["DOB"]).ToString("dd-MMM-yyyy");
                    drEmployeeDeatils.DOJ = Convert.ToDateTime(dr["DOJ"]).ToString("dd-MMM-yyyy");
                    drEmployeeDeatils.Location = Convert.ToString(dr["Location"]);
                    drEmployeeDeatils.PANNo = Convert.ToString(dr["PANNo"]);
                    dtEmployeeDeatils.AddEmployeeDeatilsRow(drEmployeeDeatils);
                }
                // Table 1 becomes the ChapviA deduction rows; a null DeclaredAmount is shown as 0.
                Payroll.objDeductionUnderChapviADataSetDataTable dtdeclarationamounts = new Payroll.objDeductionUnderChapviADataSetDataTable();
                DataTable dt1 = ITStatementDataSet.Tables[1];
                if (dt1.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt1.Rows)
                    {
                        Payroll.objDeductionUnderChapviADataSetRow drdeclarationamounts = dtdeclarationamounts.NewobjDeductionUnderChapviADataSetRow();
                        drdeclarationamounts.DeclaredAmount = (dr["DeclaredAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["DeclaredAmount"]));
                        drdeclarationamounts.ExemptionName = Convert.ToString(dr["ExemptionName"]);
                        dtdeclarationamounts.AddobjDeductionUnderChapviADataSetRow(drdeclarationamounts);
                    }
                }
                // Table 2 has the same DeclaredAmount and ExemptionName shape as table 1 and fills
                // the second deduction table.
                Payroll.objDeductionNotUnderChapviADataSetDataTable dtdeclarationamounts1 = new Payroll.objDeductionNotUnderChapviADataSetDataTable();
                DataTable dt2 = ITStatementDataSet.Tables[2];
                if (dt2.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt2.Rows)
                    {
                        Payroll.objDeductionNotUnderChapviADataSetRow drdeclarationamounts = dtdeclarationamounts1.NewobjDeductionNotUnderChapviADataSetRow();
                        drdeclarationamounts.DeclaredAmount = (dr["DeclaredAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["DeclaredAmount"]));
                        drdeclarationamounts.ExemptionName = Convert.ToString(dr["ExemptionName"]);
                        dtdeclarationamounts1.AddobjDeductionNotUnderChapviADataSetRow(drdeclarationamounts);
                    }
                }
                // Table 3 maps YearlyTotalAmount to AnnualDeclared and SalaryHeadName to TDSRef,
                // with null amounts as 0.
                Payroll.objEmployeeFBPDeclarationDataSetDataTable dtFBPdeclarationamounts = new Payroll.objEmployeeFBPDeclarationDataSetDataTable();
                DataTable dt3 = ITStatementDataSet.Tables[3];
                if (dt3.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt3.Rows)
                    {
                        Payroll.objEmployeeFBPDeclarationDataSetRow drdeclarationamounts = dtFBPdeclarationamounts.NewobjEmployeeFBPDeclarationDataSetRow();
                        drdeclarationamounts.AnnualDeclared = (dr["YearlyTotalAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["YearlyTotalAmount"]));
                        drdeclarationamounts.TDSRef = Convert.ToString(dr["SalaryHeadName"]);
                        dtFBPdeclarationamounts.AddobjEmployeeFBPDeclarationDataSetRow(drdeclarationamounts);
                    }
                }
                // Table 4 fills the HRA rows; null amounts become 0.
                Payroll.objEmployeeHRATaxDataSetDataTable dtdeclarationHRAamounts = new Payroll.objEmployeeHRATaxDataSetDataTable();
                DataTable dt4 = ITStatementDataSet.Tables[4];
                if (dt4.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt4.Rows)
                    {
                        Payroll.objEmployeeHRATaxDataSetRow drdeclarationHRAamounts = dtdeclarationHRAamounts.NewobjEmployeeHRATaxDataSetRow();
                        drdeclarationHRAamounts.DeclaredAmount = (dr["DeclaredAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["DeclaredAmount"]));
                        drdeclarationHRAamounts.ExemptionName = Convert.ToString(dr["ExemptionName"]);
                        dtdeclarationHRAamounts.AddobjEmployeeHRATaxDataSetRow(drdeclarationHRAamounts);
                    }
                }
                Payroll.objEmployeeOtherIncomeDataSetDataTable dtOIamounts = new Payroll.objEmployeeOtherIncomeDataSetDataTable();
                // The variable names do not follow the table positions: dt6 holds Tables[5] (other
                // income) and dt5 below holds Tables[6] (house property).
                DataTable dt6 = ITStatementDataSet.Tables[5];
                if (dt6.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt6.Rows)
                    {
                        // Each source row holds two income slots and yields one or two output
                        // rows. With amounts 5000 and 2000, the first row gets 5000 and name 1 and
                        // is added in the inner branch, then a fresh row gets 2000 and name 2. If
                        // only one amount is positive, one row carries it. If neither is, one row
                        // is still added with amount and name never set.
                        Payroll.objEmployeeOtherIncomeDataSetRow drOIamounts = dtOIamounts.NewobjEmployeeOtherIncomeDataSetRow();
                        decimal DeclaredAmount1 = (dr["OtherIncome1"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["OtherIncome1"]));
                        decimal DeclaredAmount2 = (dr["OtherIncome2"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["OtherIncome2"]));
                        string ExemptionName1 = Convert.ToString(dr["OtherIncome1Name"]);
                        string ExemptionName2 = Convert.ToString(dr["OtherIncome2Name"]);
                        if (DeclaredAmount1 > 0)
                        {
                            drOIamounts.DeclaredAmount = DeclaredAmount1;
                            drOIamounts.ExemptionName = ExemptionName1;
                        }
                        if (DeclaredAmount2 > 0)
                        { 
                            // The first row must be committed and replaced before the second slot
                            // is written; otherwise the second amount and name would overwrite the
                            // first.
                            if (DeclaredAmount1 > 0)
                            {
                                dtOIamounts.AddobjEmployeeOtherIncomeDataSetRow(drOIamounts);
                                drOIamounts = dtOIamounts.NewobjEmployeeOtherIncomeDataSetRow();
                            }
                            drOIamounts.DeclaredAmount = DeclaredAmount2;
                            drOIamounts.ExemptionName = ExemptionName2;
                        }
                        // Adds whichever row is current: the only filled row, the second slot's
                        // row, or an unfilled row when both amounts are 0 or null.
                        dtOIamounts.AddobjEmployeeOtherIncomeDataSetRow(drOIamounts);
                    }
                }
                Payroll.objEmployeeSelfOccupiedHousePropertyDataSetDataTable dtSelfOccupiedHouseProperty = new Payroll.objEmployeeSelfOccupiedHousePropertyDataSetDataTable();
                // Table 6 fills the self-occupied property rows, and every row gets the same fixed
                // label text.
                DataTable dt5 = ITStatementDataSet.Tables[6];
                if (dt5.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt5.Rows)
                    {
                        Payroll.objEmployeeSelfOccupiedHousePropertyDataSetRow drSelfOccupiedHouseProperty = dtSelfOccupiedHouseProperty.NewobjEmployeeSelfOccupiedHousePropertyDataSetRow();
                        drSelfOccupiedHouseProperty.ExemptionName = "1. House/property income or loss (enter loss as negative)";
                        drSelfOccupiedHouseProperty.InterestPaidDuringYear = (dr["InterestPaidDuringYear"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["InterestPaidDuringYear"]));
                        drSelfOccupiedHouseProperty.LoanSanctionAmount = (dr["LoanSanctionAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["LoanSanctionAmount"]));
                        drSelfOccupiedHouseProperty.PropertyValueAmount = (dr["PropertyValueAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["PropertyValueAmount"]));
                        drSelfOccupiedHouseProperty.TotalEligibleDeduction = (dr["TotalEligibleDeduction"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["TotalEligibleDeduction"]));  
                        
                        drSelfOccupiedHouseProperty.PropertyAddress =Convert.ToString(dr["PropertyAddress"]);
                        // A null or false IsJointLoan is shown as "No", and only true is shown as
                        // "Yes".
                        drSelfOccupiedHouseProperty.IsJointLoan =dr["IsJointLoan"] == DBNull.Value ? "No" : (Convert.ToBoolean( dr["IsJointLoan"]) == true ? "Yes" : "No");
                        // A percentage value of 50 is shown as "50%"; null gives an empty string
                        // rather than "%".
                        drSelfOccupiedHouseProperty.ContributionPer =Convert.ToString( dr["ContributionPer"] == DBNull.Value ? "" : (dr["ContributionPer"] + "%"));
                        drSelfOccupiedHouseProperty.InterestPaidDuringYearJointApplicant =Convert.ToString(dr["InterestPaidDuringYearJointApplicant"] == DBNull.Value ? "" : dr["InterestPaidDuringYearJointApplicant"]);
                        drSelfOccupiedHouseProperty.JointOwnerName = Convert.ToString(dr["ContributionPer"] == DBNull.Value ? "" : dr["JointOwnerName"]);
                        drSelfOccupiedHouseProperty.JointOwnerRelationShip = Convert.ToString(dr["JointOwnerRelationShip"] == DBNull.Value ? "" : dr["JointOwnerRelationShip"]);
                        // A null completion or possession date is shown as empty text instead of
                        // throwing, unlike DOB and DOJ above.
                        drSelfOccupiedHouseProperty.ConstructionCompletionDate =  dr["ConstructionCompletionDate"] == DBNull.Value ? "" : Convert.ToDateTime(dr["ConstructionCompletionDate"]).ToString("dd-MMM-yyyy");
                        drSelfOccupiedHouseProperty.PosessionDate =  dr["PosessionDate"] == DBNull.Value ? "" : Convert.ToDateTime(dr["PosessionDate"]).ToString("dd-MMM-yyyy");
                        dtSelfOccupiedHouseProperty.AddobjEmployeeSelfOccupiedHousePropertyDataSetRow(drSelfOccupiedHouseProperty);
                    }
                }
                // Table 7 fills the 80TTA rows; null amounts become 0.
                Payroll.objSectoin80TTADataSetDataTable dtSection80TTA = new Payroll.objSectoin80TTADataSetDataTable();
                DataTable dt7 = ITStatementDataSet.Tables[7];
                if (dt7.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt7.Rows)
                    {
                        Payroll.objSectoin80TTADataSetRow droSection80TTA = dtSection80TTA.NewobjSectoin80TTADataSetRow();
                        droSection80TTA.DeclaredAmount = (dr["DeclaredAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["DeclaredAmount"]));
                        droSection80TTA.ExemptionName = Convert.ToString(dr["ExemptionName"]);
                        dtSection80TTA.AddobjSectoin80TTADataSetRow(droSection80TTA);
                    }
                }
                string EmployeeITFileRepository = new SettingsDAL().GetSettingsScaler("MasterSettings", "EmployeeDocumentRepository", "");
            
            // The viewer is used only to render in memory and is disposed once the export has been
            // written.
            using (Microsoft.Reporting.WebForms.ReportViewer ReportViewer1 = new Microsoft.Reporting.WebForms.ReportViewer())
            {
                // The RDLC file is loaded from the Reports folder under the application base
                // directory, so it must be deployed there.
                ReportViewer1.LocalReport.ReportPath = AppDomain.CurrentDomain.BaseDirectory + "/Reports/EmployeeITStatementReport.rdlc";
                ReportViewer1.LocalReport.DataSources.Clear();
                // Allows the report to load images referenced by external URL, which local reports
                // block by default.
                ReportViewer1.LocalReport.EnableExternalImages = true;

                // Each data source name must match a dataset name defined in the RDLC file, or the
                // report cannot bind that data. DefaultView exposes the typed table's rows.
                Microsoft.Reporting.WebForms.ReportDataSource rds0 = new Microsoft.Reporting.WebForms.ReportDataSource("EmployeeDetails", dtEmployeeDeatils.DefaultView);
                ReportViewer1.LocalReport.DataSources.Add(rds0);
                Microsoft.Reporting.WebForms.ReportDataSource rds1 = new Microsoft.Reporting.WebForms.ReportDataSource("DeductionUnderChapviA", dtdeclarationamounts.DefaultView);
                ReportViewer1.LocalReport.DataSources.Add(rds1);
                Microsoft.Reporting.WebForms.ReportDataSource rds2 = new Microsoft.Reporting.WebForms.ReportDataSource("DeductionNotUnderChapviA", dtdeclarationamounts1.DefaultView);
                ReportViewer1.LocalReport.DataSources.Add(rds2);
                Microsoft.Reporting.WebForms.ReportDataSource rds3 = new Microsoft.Reporting.WebForms.ReportDataSource("EmployeeHRATax", dtdeclarationHRAamounts.DefaultView);
                ReportViewer1.LocalReport.DataSources.Add(rds3);
                Microsoft.Reporting.WebForms.ReportDataSource rds4 = new Microsoft.Reporting.WebForms.ReportDataSource("EmployeeOtherIncome", dtOIamounts.DefaultView);
                ReportViewer1.LocalReport.DataSources.Add(rds4);
                Microsoft.Reporting.WebForms.ReportDataSource rds5 = new Microsoft.Reporting.WebForms.ReportDataSource("EmployeeSelfOccupiedHouseProperty", dtSelfOccupiedHouseProperty.DefaultView);
                ReportViewer1.LocalReport.DataSources.Add(rds5);
                // This source is registered under the table type's name rather than a short name
                // like the others; the report definition must use this exact string.
                Microsoft.Reporting.WebForms.ReportDataSource rds6 = new Microsoft.Reporting.WebForms.ReportDataSource("objSectoin80TTADataSetDataTable", dtSection80TTA.DefaultView);
                ReportViewer1.LocalReport.DataSources.Add(rds6);
                Microsoft.Reporting.WebForms.ReportDataSource rds7 = new Microsoft.Reporting.WebForms.ReportDataSource("EmployeeFBPDeclaration", dtFBPdeclarationamounts.DefaultView);
                ReportViewer1.LocalReport.DataSources.Add(rds7);
                
                // Spaces are removed from the employee code, and the dropdown text and a timestamp
                // to the second are appended. Code "E 01" with year "2024" becomes
                // "E01_EmployeeITStatement_2024_" followed by the ddMMyyyyHHmmss stamp.
                string FileName = EmployeeCode.Replace(" ", "") + "_EmployeeITStatement_" + Parm_FinancialYearList + "_" + DateTime.Now.ToString("ddMMyyyyHHmmss");
                ExporReport(ReportViewer1, "PDF", FileName, "EmployeeITStatementReport");
            }
            return Json(new { hasError = false, message = "EmployeeITStatementReport Generated Successfully." }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Renders the report in the requested format and sends it to the browser as a file
        /// attachment. The format name is passed to Render unchanged, then lowercased for the file
        /// extension.
        /// </summary>
        protected void ExporReport(Microsoft.Reporting.WebForms.ReportViewer ReportViewer1, string extension, string FileName, string ReportName)
        {
            Microsoft.Reporting.WebForms.Warning[] warnings;
            string[] streamids;
            string mimeType;
            string encoding;
            string filenameExtension;
            // A null device-info argument uses the renderer's default settings; the whole document
            // is held in memory as one byte array.
            byte[] bytes = ReportViewer1.LocalReport.Render(
                 extension, null, out mimeType, out encoding, out filenameExtension,
                 out streamids, out warnings);
            // Only "Excel" and "PDF" are mapped to file extensions; any other format name is used
            // as the extension exactly as given.
            if (extension == "Excel")
            {
                extension = "xls";
            }
            if (extension == "PDF")
            {
                extension = "pdf";
            }
            // Clearing the buffered output first leaves only the report bytes in the body, so no
            // earlier view content is mixed into the file.
            Response.Buffer = true;
            Response.Clear();
            // Uses the MIME type reported by the renderer, so it matches whichever format was
            // rendered.
            Response.ContentType = mimeType;
            // The attachment disposition makes the browser download the content instead of
            // displaying it.
            Response.AddHeader("content-disposition", "attachment; filename= " + FileName + "." + extension);
            Response.OutputStream.Write(bytes, 0, bytes.Length);
            Response.Flush();
            // Ends the response after the flush so nothing written later is appended to the
            // downloaded file.
            Response.End();
        }

    }
}
