/*
 * Turns a DataSet that has already been loaded into typed report tables for three monthly
 * registers: PT, ESI and LWF. Each method reads the master company name and address from the first
 * row of table 0 and builds one typed report row per row of table 1. It fills those rows from
 * lookup tables in the same DataSet, matched by CompanyId or EmployeeId. For every employee it
 * calls EmployeeDAL to find a transfer record for the salary month, and when one is found it
 * overwrites the company short name or the designation. The tables come back in a List in a fixed
 * order.
 */
namespace TorroTec.DataAccessLayer
{
    using System;
    using System.Web.UI;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web.UI.WebControls;  // For web controls (WebForms only)
    using System.Data.OleDb;
    using System.IO;  // For file handling
    using ralroNor.ClassObj;
    using ralroNor.Data_Access_Layler;
    using ralroNor;
    using System.Web;
    using System.Web.Mvc;
    using System.Collections.Generic;
    using System.Linq;
    using static Payroll;
    using MoreLinq;
    public partial class ReportControllerManagement : DatabaseGlobal
    {

        /// <summary>
        /// Reads table 0 as the header, table 1 as per-employee PT rows, table 2 as company rows
        /// keyed by CompanyId, and table 3 as per-employee slab rows. Returns three tables in
        /// order: header, per-employee report and slab summary. If table 0 has no rows, the header
        /// table stays empty and every report row gets empty master name and address.
        /// </summary>
        public List<DataTable> PTRegister_Click(DataSet objDataSet, string SalaryMonth)
        {
            List<DataTable> newds = new List<DataTable>();
            CompanyPTInformationDataTable dtCompanyPTInformation = new CompanyPTInformationDataTable();
            String CompanyName = "";
            String MasterAddress = "";

            DataTable dtPTCommnInfo = objDataSet.Tables[1];

            if (objDataSet.Tables[0].Rows.Count > 0)
            {
                System.Data.DataRow dr = objDataSet.Tables[0].Rows[0];

                CompanyPTInformationRow drCompanyPTInformation = dtCompanyPTInformation.NewCompanyPTInformationRow();
                drCompanyPTInformation.ResponsiblePerosnName = dr["ResponsiblePerosnName"].ToString();
                drCompanyPTInformation.EstablishmentAddress = dr["MasterCompanyAddress"].ToString();
                drCompanyPTInformation.EstablishmentName = dr["MasterCompanyName"].ToString();
                CompanyName = dr["MasterCompanyName"].ToString();
                MasterAddress = dr["MasterCompanyAddress"].ToString();
                dtCompanyPTInformation.AddCompanyPTInformationRow(drCompanyPTInformation);
            }

            MonthlyPTReportDataTable dtMonthlyPTReport = new MonthlyPTReportDataTable();

            DataTable dtPT = objDataSet.Tables[1];
            DataTable dtCompany = objDataSet.Tables[2];
            DataTable dtPTGroupRate = objDataSet.Tables[3];
            // ToTable with distinct set to true keeps one row per PTGroupRateId, so each slab
            // produces at most one summary row.
            DataTable dt = dtPTGroupRate.DefaultView.ToTable(true, "PTGroupRateId");
            var dtsummary = new EmployeePTSummaryDataTable();
            // Counts the rows with PTAmount>0 across all slabs, not per slab, and the same string
            // goes on every summary row. For example, five rows at 200 and three at 0 put "5" on
            // each slab.
            int totalcount = dtPTGroupRate.Select("PTAmount>0").Length;
            foreach (DataRow row in dt.Rows)
            {
                // The id must fit in Int16, or Convert.ToInt16 throws OverflowException.
                int PTGroupRateID = Convert.ToInt16(row["PTGroupRateId"]);
                var newsummary = dtsummary.NewEmployeePTSummaryRow();
                // The filter is built by string concatenation and selects every table 3 row in
                // this slab. Its length becomes TotalEmployeeCount.
                var employeecount = dtPTGroupRate.Select("PTGroupRateId=" + PTGroupRateID);
                if (employeecount.Count() > 0)
                {
                    // The slab label, rate and gender come from the first matching row only. The
                    // other rows in the group are not compared.
                    newsummary.PTSlab = Convert.ToString("Salary> " + employeecount[0]["MiniumSlab"]
                        + " and <=" + employeecount[0]["MaxiumSlab"]);
                    newsummary.PTAmount = Convert.ToDecimal(employeecount[0]["PTRate"]);
                    newsummary.Gender = Convert.ToString(employeecount[0]["Gender"]);
                    newsummary.TotalEmployeeCount = employeecount.Count();
                    newsummary.TotalNonZeroPTEmployeeCount = totalcount.ToString();
                    decimal totalgross = 0; decimal totalvalue = 0;
                    // Adds up gross and PT over the slab's rows. For example, gross amounts of
                    // 12000 and 15000 with PT of 200 each give TotalPTGross 27000 and TotalPT 400.
                    // Unlike the per-employee loop, this loop does not map DBNull to 0, and
                    // Convert.ToDecimal throws InvalidCastException on it.
                    foreach (var item in employeecount)
                    {
                        totalgross += Convert.ToDecimal(item["PTGrossAmount"]);
                        totalvalue += Convert.ToDecimal(item["PTAmount"]);
                    }
                    newsummary.TotalPTGross = totalgross;
                    newsummary.TotalPT = totalvalue;
                    dtsummary.AddEmployeePTSummaryRow(newsummary);
                }
            }

            foreach (System.Data.DataRow dr in dtPT.Rows)
            {
                MonthlyPTReportRow nds = dtMonthlyPTReport.NewMonthlyPTReportRow();
                nds.EmployeeCode = dr["EmployeeCode"].ToString();
                int int_CompanyId = Convert.ToInt16(dr["CompanyId"]);

                // If no company row matches, CompanyPTCode and CompanySName stay unset on this
                // report row.
                DataRow drCompany = dtCompany.Select("CompanyId=" + int_CompanyId).FirstOrDefault();
                if (drCompany != null)
                {
                    nds.CompanyPTCode = drCompany["CertificateNo"].ToString();
                    nds.CompanySName = drCompany["CompanySName"].ToString();
                }
                // Runs one transfer lookup per employee row with a new EmployeeDAL each time. A
                // non-blank StaffCode means a record was found, and its company short name
                // replaces the one taken from table 2.
                EmployeeDAL objemp = new EmployeeDAL();
                Staff objdirectemp = objemp.GetTransferedEmployeeByEmployeeCode(nds.EmployeeCode, SalaryMonth);
                if (!string.IsNullOrWhiteSpace(objdirectemp.StaffCode))
                {
                    nds.CompanySName = objdirectemp.CompanySName;
                }
                nds.EmployeeName = dr["EmployeeName"].ToString();
                nds.StatementMonth = Convert.ToString(SalaryMonth);
                nds.SalaryMonth = Convert.ToString(SalaryMonth);
                // A DBNull amount becomes 0 here, so employees with no PT data still appear with
                // zero values.
                nds.PTGrossAmount = dr["PTGrossAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["PTGrossAmount"]);
                nds.PTAmount = dr["PTAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["PTAmount"]);

                nds.MasterCompanyName = CompanyName;
                nds.MasterCompanyAddress = MasterAddress;



                dtMonthlyPTReport.AddMonthlyPTReportRow(nds);

            }

            // The output order is fixed: header, per-employee rows, slab summary.
            newds.Add(dtCompanyPTInformation);
            newds.Add(dtMonthlyPTReport);
            newds.Add(dtsummary);
            return newds;
        }


        /// <summary>
        /// Reads table 0 as the header, table 1 as per-employee ESI rows, table 2 as attendance
        /// keyed by EmployeeId, and table 3 as company rows keyed by CompanyId. Returns two tables
        /// in order: header, then report.
        /// </summary>
        public List<DataTable> ESIRegister_Click(DataSet objDataSet, String SalaryMonth)
        {
            List<DataTable> newds = new List<DataTable>();

            CompanyESIDetailsDataTable dtCompanyESIInformation = new CompanyESIDetailsDataTable();
            String CompanyName = "";
            String MasterAddress = "";


            if (objDataSet.Tables[0].Rows.Count > 0)
            {
                System.Data.DataRow dr = objDataSet.Tables[0].Rows[0];

                CompanyESIDetailsRow drCompanyESIInformation = dtCompanyESIInformation.NewCompanyESIDetailsRow();
                drCompanyESIInformation.SalaryMonthYear = Convert.ToString(SalaryMonth);
                drCompanyESIInformation.EstablishmentName = dr["MasterCompanyName"].ToString();
                CompanyName = dr["MasterCompanyName"].ToString();
                MasterAddress = dr["MasterCompanyAddress"].ToString();
                dtCompanyESIInformation.AddCompanyESIDetailsRow(drCompanyESIInformation);
            }


            MonthlyESIReportDataTable dtMonthlyEPFReport = new MonthlyESIReportDataTable();

            DataTable dtESI = objDataSet.Tables[1];
            DataTable dtEmployeePreseence = objDataSet.Tables[2];
            DataTable dtCompany = objDataSet.Tables[3];

            foreach (System.Data.DataRow dr in dtESI.Rows)
            {
                MonthlyESIReportRow nds = dtMonthlyEPFReport.NewMonthlyESIReportRow();
                nds.EmployeeCode = dr["EmployeeCode"].ToString();
                int int_CompanyId1 = Convert.ToInt16(dr["CompanyId"]);
                // If no company matches, CompanyESICode stays unset. As in the PT register,
                // CompanyId must fit in Int16.
                DataRow drCompany1 = dtCompany.Select("CompanyId=" + int_CompanyId1).FirstOrDefault();
                if (drCompany1 != null)
                {
                    nds.CompanyESICode = Convert.ToString(drCompany1["ESINumber"]);
                }
                nds.EmployeeName = dr["EmployeeName"].ToString();
                nds.ESINo = Convert.ToString(dr["ESINo"]);
                nds.NameofDispencery = Convert.ToString(dr["ESIDispensary"]);
                // These conversions have no DBNull check, so a null amount in the ESI row throws
                // InvalidCastException.
                nds.ESIGrossAmount = Convert.ToDecimal(dr["ESIGrossAmount"]);
                nds.EmployeeESIContri = Convert.ToDecimal(dr["EmployeeESIAmount"]);
                nds.EmployerESIContri = Convert.ToDecimal(dr["EmployerESIAmount"]);
                nds.MasterCompanyName = CompanyName;
                nds.MasterCompanyAddress = MasterAddress;
                // The short name comes from the ESI row first. The transfer lookup below replaces
                // it only when a transferred staff record exists for the month.
                nds.CompanySName = Convert.ToString(dr["CompanySName"]);
                EmployeeDAL objemp = new EmployeeDAL();
                Staff objdirectemp = objemp.GetTransferedEmployeeByEmployeeCode(nds.EmployeeCode, SalaryMonth);
                if (!string.IsNullOrWhiteSpace(objdirectemp.StaffCode))
                {
                    nds.CompanySName = objdirectemp.CompanySName;
                }
                nds.PayrollMonth = Convert.ToString(SalaryMonth);

                // The EmployeeId value is inserted into the filter as it stands. Only the first
                // attendance row is used, and if none matches, PayDays and PresentDays stay unset.
                var drvEmployeePreseence = dtEmployeePreseence.Select("EmployeeId=" + (dr["EmployeeId"])).FirstOrDefault();
                if (drvEmployeePreseence != null)
                {
                    nds.PayDays = Convert.ToDecimal(drvEmployeePreseence["PayDays"]);
                    nds.PresentDays = Convert.ToDecimal(drvEmployeePreseence["PresentCount"]);
                }
            
                dtMonthlyEPFReport.AddMonthlyESIReportRow(nds);
            }

            newds.Add(dtCompanyESIInformation);
            newds.Add(dtMonthlyEPFReport);

            return newds;
        }
        /// <summary>
        /// Reads table 0 as the header, table 1 as per-employee LWF rows and table 2 as attendance
        /// keyed by EmployeeId. A header row is built, but only the report table is returned. The
        /// header's name and address reach the output only through the copies on each report row.
        /// </summary>
        public List<DataTable> LWFRegister_Click(DataSet objDataSet, String SalaryMonth)
        {
            List<DataTable> newds = new List<DataTable>();

            CompanyESIDetailsDataTable dtCompanyESIInformation = new CompanyESIDetailsDataTable();
            String CompanyName = "";
            String MasterAddress = "";

            if (objDataSet.Tables[0].Rows.Count > 0)
            {
                System.Data.DataRow dr = objDataSet.Tables[0].Rows[0];


                CompanyESIDetailsRow drCompanyESIInformation = dtCompanyESIInformation.NewCompanyESIDetailsRow();
                drCompanyESIInformation.SalaryMonthYear = Convert.ToString(SalaryMonth);
                drCompanyESIInformation.EstablishmentName = dr["MasterCompanyName"].ToString();
                CompanyName = dr["MasterCompanyName"].ToString();
                MasterAddress = dr["MasterCompanyAddress"].ToString();
                dtCompanyESIInformation.AddCompanyESIDetailsRow(drCompanyESIInformation);
            }


            MonthlyLWFReportDataTable dtmMonthLWFReport = new MonthlyLWFReportDataTable();

            DataTable dtLwf = objDataSet.Tables[1];
            DataTable dtPresence = objDataSet.Tables[2];

            foreach (System.Data.DataRow dr in dtLwf.Rows)
            {
                MonthlyLWFReportRow nds = dtmMonthLWFReport.NewMonthlyLWFReportRow();
                nds.EmployeeCode = dr["EmployeeCode"].ToString();
                nds.EmployeeName = dr["EmployeeName"].ToString();
                nds.Grade = dr["Grade"].ToString();
                nds.Team =dr["Team"].ToString();
                nds.Designation = dr["Designation"].ToString();
                EmployeeDAL objemp = new EmployeeDAL();
               
                Staff objdirectemp = objemp.GetTransferedEmployeeByEmployeeCode(nds.EmployeeCode, SalaryMonth);
                if (!string.IsNullOrWhiteSpace(objdirectemp.StaffCode))
                {
                    // A transfer record here replaces Designation, not the company short name as
                    // in the PT and ESI registers.
                    nds.Designation = objdirectemp.Designation;
                }
              
                nds.MasterCompanyName = CompanyName;
                nds.MasterCompanyAddress = MasterAddress;

                int int_CompanyId1 = Convert.ToInt16(dr["CompanyId"]);

                // Employee and employer shares are converted without a DBNull check, so a null
                // contribution throws InvalidCastException.
                nds.EmployeeShare = Convert.ToDecimal(dr["LWFEmployeeContri"]);
                nds.EmployerShare = Convert.ToDecimal(dr["LWFEmployerContri"]);
                nds.CompanySName = Convert.ToString(dr["CompanySName"]);

                nds.PayrollMonth = Convert.ToString(SalaryMonth);

                // Attendance is matched on the first row with the same EmployeeId. When no row
                // matches, PayDays and PresentDays stay unset.
                var drvPresence = dtPresence.Select("EmployeeId=" + (dr["EmployeeId"])).FirstOrDefault();
                if (drvPresence != null)
                {
                    nds.PayDays = Convert.ToDecimal(drvPresence["PayDays"]);
                    nds.PresentDays = Convert.ToDecimal(drvPresence["PresentCount"]);
                }


                dtmMonthLWFReport.AddMonthlyLWFReportRow(nds);


            }

            // The list holds a single table, unlike the other two registers.
            newds.Add(dtmMonthLWFReport);

            return newds;
        }
    }
}
