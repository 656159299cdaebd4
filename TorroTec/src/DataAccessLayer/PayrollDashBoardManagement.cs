/*
 * Supplies the payroll dashboard with figures for one payroll month: summed earnings and
 * deductions, headcounts, counts per payment mode, and the employees whose net pay is below zero.
 * Each public method opens the inherited connection, runs its queries and turns the result into a
 * list. It then disposes its DataSet and closes the connection in a finally block. When the
 * current web session holds a SystemUser who is no administrator, the queries are narrowed to that
 * user's companies, mostly through GetCompanyFilter. Months arrive as strings and are parsed with
 * Convert.ToDateTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using TorroTec;
using TorroTec.DataAccessLayer;
using TorroTec.Models;
using System.Web;
using ralroNor.ClassObj;

namespace TorroTec.DataAccessLayer
{
    public class PayrollDashBoardManagement : DatabaseGlobal
    {
        #region PayrollDashBoardManagement




        /// <summary>The clause that keeps a signed-in user who is no administrator to their companies' employees; empty otherwise.</summary>
        private static string GetCompanyFilter(string CompanyIdColumn)
        {
            // Every link is checked because this can run outside a web request or before sign-in;
            // a missing link yields an empty clause, so the query is not narrowed.
            if (System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Session != null && System.Web.HttpContext.Current.Session["objSystemUser"] != null)
            {
                SystemUser objSystemUser = System.Web.HttpContext.Current.Session["objSystemUser"] as SystemUser;
                // With strCompanyIds of 3,7 and column Employees.CompanyId, the clause is " and
                // Employees.CompanyId in (3,7)". The column name is passed in so callers that join
                // tables can qualify it.
                if (!Convert.ToBoolean(objSystemUser.IsAdmin))
                    return " and " + CompanyIdColumn + " in (" + objSystemUser.strCompanyIds + ")";
            }
            return "";
        }

        /// <summary>
        /// Returns total earnings, total deductions and net earnings for the month in that order,
        /// or an empty list if the result table has no row.
        /// </summary>
        public List<decimal> GetActualPayoutForDashBoard(string PayrollMonthYear)
        {
            DataSet ds_CurrentMonthCal = new DataSet();
            List<Decimal> arr = new List<decimal>();

            try
            {
                OpenConnection();
                // A SUM over no matching rows gives NULL, which is turned into 0 below, so a month
                // without earnings yields three zeros. An unparsable month string throws here,
                // after the connection is open, and the finally still closes it.
                string qry = " select SUM(GrossTotal) as TotalEarning,SUM(TotalDeduction) as TotalDeduction,SUM(NetEarning) as NetEarning from PRoll_EmployeeNetEarnings where  PayrollMonth=#" + Convert.ToDateTime(PayrollMonthYear).ToString("yyyy-MM-dd")+"#";

                if (System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Session != null && System.Web.HttpContext.Current.Session["objSystemUser"] != null)
                {
                    SystemUser objSystemUser = System.Web.HttpContext.Current.Session["objSystemUser"] as SystemUser;
                    // Non-administrators get a join to Employees because the company filter is
                    // applied through Employees.CompanyId.
                    if(!Convert.ToBoolean(objSystemUser.IsAdmin))
                    qry = " select SUM(GrossTotal) as TotalEarning,SUM(TotalDeduction) as TotalDeduction,SUM(NetEarning) as NetEarning from PRoll_EmployeeNetEarnings inner join Employees on PRoll_EmployeeNetEarnings.EmployeeId=Employees.EmployeeId where  PayrollMonth=#" + Convert.ToDateTime(PayrollMonthYear).ToString("yyyy-MM-dd") + "# and Employees.CompanyId in ("+objSystemUser.strCompanyIds+")";
                }                
                SmartOfficePayroll_FillDataset(qry, "", ds_CurrentMonthCal, "");

                if (ds_CurrentMonthCal.Tables[0].Rows.Count > 0)
                {
                    Decimal TotalEarning = ds_CurrentMonthCal.Tables[0].Rows[0]["TotalEarning"] != DBNull.Value ? Convert.ToDecimal(ds_CurrentMonthCal.Tables[0].Rows[0]["TotalEarning"]) : 0;
                    Decimal TotalDeduction = ds_CurrentMonthCal.Tables[0].Rows[0]["TotalDeduction"] != DBNull.Value ? Convert.ToDecimal(ds_CurrentMonthCal.Tables[0].Rows[0]["TotalDeduction"]) : 0;
                    Decimal NetEarning = ds_CurrentMonthCal.Tables[0].Rows[0]["NetEarning"] != DBNull.Value ? Convert.ToDecimal(ds_CurrentMonthCal.Tables[0].Rows[0]["NetEarning"]) : 0;

                    arr.Add(TotalEarning);
                    arr.Add(TotalDeduction);
                    arr.Add(NetEarning);
                }

            }
            finally
            {
                ds_CurrentMonthCal.Dispose();
                CloseConnection();
            }

            return arr;


        }
        /// <summary>
        /// Returns five counts in this order: working employees who joined by the payroll end date,
        /// working contract employees, employees resigned within the payroll period, resigned
        /// employees settled within it, and working employees who joined within it.
        /// </summary>
        public List<int> GetEmployeeCountForDashBoard(string PayrollMonthYear)
        {
            DataSet ds_CurrentMonthCal = new DataSet();
            List<Int32> arr = new List<int>();
            try
            {
                OpenConnection();
                int TotalEmployeeCount = 0;
                int TotalContractEmployeeCount = 0;
                int TotalResginedEmployeeCount = 0;
                int TotalSettledEmployeeCount = 0;
                int TotalNewAddedEmployeeCount = 0;

                // An unqualified column name is enough here since each query below reads only
                // Employees; the same clause is appended to all five.
                string CompanyFilter = GetCompanyFilter("CompanyId");


                PRoll_MonthManagement objPRoll_MonthManagement = new PRoll_MonthManagement();
                // The month's PayrollBeginDate and PayrollEndDate bound the date-based counts
                // below.
                TorroTec.Models.PRoll_Month pRoll_Month = objPRoll_MonthManagement.GetPRoll_MonthDetailsByMonth(PayrollMonthYear);


                string qry = "select count(*) from Employees where RecordStatus=1 and status='working' and DOJ<='"+ pRoll_Month.PayrollEndDate.ToString("yyyy-MM-dd") + "'";
                qry = qry + CompanyFilter;

                 TotalEmployeeCount = SmartOfficePayroll_ExecuteScalarInt(qry);

                
                // This count has no date condition, so it gives the current contract headcount
                // whatever month is asked for.
                qry = "select count(*) from Employees where RecordStatus=1 and status='working' and IsContractEmployee='true'";
                qry = qry + CompanyFilter;
                TotalContractEmployeeCount = SmartOfficePayroll_ExecuteScalarInt(qry);


                // The between condition includes both ends, so a DOR on the first or last payroll
                // day is counted.
                qry = "select count(*) from Employees where RecordStatus=1 and status='Resigned' and DOR between #"+ pRoll_Month.PayrollBeginDate.ToString("yyyy-MM-dd") + "# and #" + pRoll_Month.PayrollEndDate.ToString("yyyy-MM-dd") + "# ";
                qry = qry + CompanyFilter;
                TotalResginedEmployeeCount = SmartOfficePayroll_ExecuteScalarInt(qry);

                
                qry = " select count(*) from Employees where RecordStatus=1 and status='Resigned' and IsFinalSettlementDone='true' and SettlementDate between #" + pRoll_Month.PayrollBeginDate.ToString("yyyy-MM-dd") + "# and #" + pRoll_Month.PayrollEndDate.ToString("yyyy-MM-dd") + "# ";
                qry = qry + CompanyFilter;
                TotalSettledEmployeeCount = SmartOfficePayroll_ExecuteScalarInt(qry);

                qry = "select count(*) from Employees where RecordStatus=1 and status='working' and DOJ between #" + pRoll_Month.PayrollBeginDate.ToString("yyyy-MM-dd") + "# and #"+ pRoll_Month.PayrollEndDate.ToString("yyyy-MM-dd") + "#";
                qry = qry + CompanyFilter;
                TotalNewAddedEmployeeCount = SmartOfficePayroll_ExecuteScalarInt(qry);

                // The five counts are placed in a one-row SELECT of literals and read back below
                // in the same order, so the list order follows the column order written here.
                qry="select '"+ TotalEmployeeCount.ToString() + "' as TotalEmployeeCount,  '" + TotalContractEmployeeCount.ToString() + "' as ContractEmployeeCount,'" + TotalResginedEmployeeCount.ToString() + "' as ResginedEmployeeCount,'" + TotalSettledEmployeeCount.ToString() + "' as SettledEmployeeCount,'"+ TotalNewAddedEmployeeCount.ToString() + "' as TotalNewAddedEmployeeCount";
                SmartOfficePayroll_FillDataset(qry, "", ds_CurrentMonthCal, "");

                if (ds_CurrentMonthCal.Tables[0].Rows.Count > 0)
                {

                    arr.Add(Convert.ToInt32(ds_CurrentMonthCal.Tables[0].Rows[0]["TotalEmployeeCount"]));
                    arr.Add(Convert.ToInt32(ds_CurrentMonthCal.Tables[0].Rows[0]["ContractEmployeeCount"]));
                    arr.Add(Convert.ToInt32(ds_CurrentMonthCal.Tables[0].Rows[0]["ResginedEmployeeCount"]));
                    arr.Add(Convert.ToInt32(ds_CurrentMonthCal.Tables[0].Rows[0]["SettledEmployeeCount"]));
                    arr.Add(Convert.ToInt32(ds_CurrentMonthCal.Tables[0].Rows[0]["TotalNewAddedEmployeeCount"]));
                }


            }
            finally
            {
                ds_CurrentMonthCal.Dispose();
                CloseConnection();
            }

            return arr;


        }
        /// <summary>
        /// Returns counts of active, working employees who have a net-earnings row for the month,
        /// split by ModeOfPayment in the order BankTransfer, Cheque, Cash. Employees with any other
        /// mode fall into none of the counts.
        /// </summary>
        public List<int> GetPendingPayoutEmployees(string PayrollMonthYear)
        {
            DataSet ds_CurrentMonthCal = new DataSet();
            List<Int32> arr = new List<int>();
            try
            {
                OpenConnection();
                int BankTransferPayoutPendingemployeeCout = 0;
                int ChequePayoutPendingEmployeeCout = 0;
                int CashPayoutPendingEmployeeCout = 0;



                string qry = "select COUNT(*) from PRoll_EmployeeNetEarnings inner join Employees on PRoll_EmployeeNetEarnings.EmployeeId=Employees.EmployeeId where PayrollMonth=#" + Convert.ToDateTime(PayrollMonthYear).ToString("yyyy-MM-dd") + "# and RecordStatus=1 and Status='Working' and ModeOfPayment='BankTransfer'";
                // The clause is qualified with Employees because the query joins two tables, and
                // it is reused unchanged for all three counts.
                string CompanyFilter = GetCompanyFilter("Employees.CompanyId");
                qry = qry + CompanyFilter;
                 BankTransferPayoutPendingemployeeCout = SmartOfficePayroll_ExecuteScalarInt(qry);



                 qry = "select COUNT(*) from PRoll_EmployeeNetEarnings inner join Employees on PRoll_EmployeeNetEarnings.EmployeeId=Employees.EmployeeId where PayrollMonth=#" + Convert.ToDateTime(PayrollMonthYear).ToString("yyyy-MM-dd") + "# and RecordStatus=1 and Status='Working' and ModeOfPayment='Cheque'";
                qry = qry + CompanyFilter;
                ChequePayoutPendingEmployeeCout = SmartOfficePayroll_ExecuteScalarInt(qry);


                qry = "select COUNT(*) from PRoll_EmployeeNetEarnings inner join Employees on PRoll_EmployeeNetEarnings.EmployeeId=Employees.EmployeeId where PayrollMonth=#" + Convert.ToDateTime(PayrollMonthYear).ToString("yyyy-MM-dd") + "# and RecordStatus=1 and Status='Working' and ModeOfPayment='Cash' ";
                qry = qry + CompanyFilter;
                CashPayoutPendingEmployeeCout = SmartOfficePayroll_ExecuteScalarInt(qry);



                qry = "select '" + BankTransferPayoutPendingemployeeCout.ToString() + "' as BankTransferPayoutPendingemployeeCout,  '" + ChequePayoutPendingEmployeeCout.ToString() + "' as ChequePayoutPendingEmployeeCout,'" + CashPayoutPendingEmployeeCout.ToString() + "' as CashPayoutPendingEmployeeCout";
                SmartOfficePayroll_FillDataset(qry, "", ds_CurrentMonthCal, "");

                if (ds_CurrentMonthCal.Tables[0].Rows.Count > 0)
                {

                    arr.Add(Convert.ToInt32(ds_CurrentMonthCal.Tables[0].Rows[0]["BankTransferPayoutPendingemployeeCout"]));
                    arr.Add(Convert.ToInt32(ds_CurrentMonthCal.Tables[0].Rows[0]["ChequePayoutPendingEmployeeCout"]));
                    arr.Add(Convert.ToInt32(ds_CurrentMonthCal.Tables[0].Rows[0]["CashPayoutPendingEmployeeCout"]));
                }


            }
            finally
            {
                ds_CurrentMonthCal.Dispose();
                CloseConnection();
            }

            return arr;


        }
        /// <summary>
        /// Lists each employee whose net earning for the month is below zero, one NegativeSalary
        /// per row; the list is empty if there are none.
        /// </summary>
        public List<NegativeSalary> GetNegativeSalaryEmployees(string PayrollMonthYear)
        {
            DataSet ds_CurrentMonthCal = new DataSet();
            List<NegativeSalary> arr = new List<NegativeSalary>();
            try
            {
                OpenConnection();



                // EmployeeId is taken explicitly from PRoll_EmployeeNetEarnings because both
                // joined tables carry it. The result column is still named EmployeeId, which the
                // row reader below relies on.
                string qry = "select NetEarning,PRoll_EmployeeNetEarnings.EmployeeId,EmployeeCode,EmployeeName from PRoll_EmployeeNetEarnings inner join Employees on PRoll_EmployeeNetEarnings.EmployeeId=Employees.EmployeeId Where PayrollMonth=#" + Convert.ToDateTime(PayrollMonthYear).ToString("yyyy-MM-dd") + "# and NetEarning<0 ";
                qry = qry + GetCompanyFilter("Employees.CompanyId");
                SmartOfficePayroll_FillDataset(qry, "", ds_CurrentMonthCal, "");

                if (ds_CurrentMonthCal.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds_CurrentMonthCal.Tables[0].Rows)
                    {
                        arr.Add(new NegativeSalary { EmployeeCode = Convert.ToString(dr["EmployeeCode"]), 
                                          EmployeeId = Convert.ToInt32(dr["EmployeeId"]),
                                          EmployeeName = Convert.ToString(dr["EmployeeName"]),
                                          NegativeNetSalary =Convert.ToDecimal(dr["NetEarning"])});
                    }


                }
            }
            finally
            {
                ds_CurrentMonthCal.Dispose();
                CloseConnection();
            }

            return arr;

        }


        #endregion
    }
}
