/*
 * Reads and writes an employee's three yearly tax declarations, each kept as a single row per
 * employee and financial year. Each Get method starts a model with empty strings, fetches the row
 * through GetYearRow and copies its columns through the null-tolerant readers Amount, Text, Flag
 * and Id. Each Update method passes column names and values, in matching order, to SaveYearRow.
 * SaveYearRow looks the row up first and then issues either an UPDATE or an INSERT. Every query
 * runs on the connection inherited from DatabaseGlobal, which is opened and then closed in a
 * finally block around each call.
 */
using TorroTec.Models;
using System;
using System.Data;
using System.Linq;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// The employee's own declarations for the income-tax calculation of a financial year:
    /// other income (PRoll_EmployeeOtherIncome), a let-out house property
    /// (PRoll_EmployeeLetOutHouseProperty) and a self-occupied house property with a housing loan
    /// (PRoll_EmployeeSelfOccupiedHouseProperty). Each holds one row per employee and year; the
    /// figures are stored as entered, and the tax calculation reads OtherIncome1+OtherIncome2,
    /// ITDeductionAmount and TotalEligibleDeduction from them.
    /// </summary>
    public class EmployeeOtherIncomeManagement : DatabaseGlobal
    {
        /// <summary>
        /// Amount, Text, Flag and Id give the type's empty value (0, "" or false) when the column
        /// is absent from the row's table or holds DBNull, so a table without an optional column
        /// still loads. For example, a NULL OtherIncome2 reads as 0 and a NULL OtherIncome1Name
        /// reads as "". A present value that cannot be converted still makes Convert throw.
        /// </summary>
        private static decimal Amount(DataRow dr, string Column)
        {
            return !dr.Table.Columns.Contains(Column) || dr[Column] == DBNull.Value ? 0 : Convert.ToDecimal(dr[Column]);
        }

        private static string Text(DataRow dr, string Column)
        {
            return !dr.Table.Columns.Contains(Column) || dr[Column] == DBNull.Value ? "" : Convert.ToString(dr[Column]);
        }

        private static bool Flag(DataRow dr, string Column)
        {
            // The && chain short-circuits, so Convert.ToBoolean runs only on a column that exists
            // and is not null; every other case gives false.
            return dr.Table.Columns.Contains(Column) && dr[Column] != DBNull.Value && Convert.ToBoolean(dr[Column]);
        }

        private static int Id(DataRow dr, string Column)
        {
            return !dr.Table.Columns.Contains(Column) || dr[Column] == DBNull.Value ? 0 : Convert.ToInt32(dr[Column]);
        }

        /// <summary>
        /// The employee's row of the year in one of the yearly declaration tables; null when
        /// none is stored.
        /// </summary>
        internal DataRow GetYearRow(string TableName, int EmployeeId, int FinancialYear)
        {
            try
            {
                OpenConnection();
                // TableName is joined into the SQL text, so only the fixed table names used in
                // this class are passed here. The employee and the year are bound as @p0 and @p1.
                DataTable dt = SmartOfficePayroll_FillDataTableWithParameters("select * from " + TableName + " where EmployeeId=@p0 and FinancialYear=@p1", "", EmployeeId, FinancialYear);
                // Should several rows match, only the first row the query returns is used.
                return dt.Rows.Count > 0 ? dt.Rows[0] : null;
            }
            finally
            {
                // The finally block closes the connection both after the return and after a failed
                // query.
                CloseConnection();
            }
        }

        /// <summary>
        /// Writes the given columns of the employee's row of the year in one of the declaration
        /// tables: the row is updated when it exists, so columns not named here (lender details,
        /// for example) keep their values; otherwise it is inserted.
        /// </summary>
        void SaveYearRow(string TableName, int EmployeeId, int FinancialYear, string[] Columns, object[] Values)
        {
            try
            {
                OpenConnection();
                string Query;
                // The existence check makes a save for an employee and year that already has a row
                // rewrite that row, so a repeated save adds no second row.
                if (GetYearRow(TableName, EmployeeId, FinancialYear) != null)
                    Query = "UPDATE " + TableName + " SET " + string.Join(", ", Columns.Select((Column, Index) => Column + "=@p" + (Index + 2).ToString())) +
                            " WHERE EmployeeId=@p0 and FinancialYear=@p1";
                else
                    Query = "INSERT INTO " + TableName + " (EmployeeId, FinancialYear, " + string.Join(", ", Columns) + ") VALUES (" +
                            string.Join(", ", Enumerable.Range(0, Columns.Length + 2).Select(Index => "@p" + Index.ToString())) + ")";
                // Parameters are numbered by position: EmployeeId is @p0, FinancialYear is @p1 and
                // Values[i] is @p(i+2), so Columns and Values must have the same length and order.
                // With Columns {"A","B"}, the UPDATE is SET A=@p2, B=@p3, and the INSERT is
                // (EmployeeId, FinancialYear, A, B) VALUES (@p0, @p1, @p2, @p3).
                SmartOfficePayroll_ExecuteNonQueryWithParameters(Query, "", new object[] { EmployeeId, FinancialYear }.Concat(Values).ToArray());
            }
            finally
            {
                CloseConnection();
            }
        }

        #region Other income

        public EmployeeOtherIncome GetEmployeeOtherIncomeDetails(int EmployeeId, int FinancialYear)
        {
            // A model is returned even when no row is stored, with the names set to "" and the
            // amounts left at their defaults. Callers get a blank declaration rather than null,
            // and OtherIncomeId is set only from a stored row.
            EmployeeOtherIncome objEmployeeOtherIncome = new EmployeeOtherIncome { EmployeeId = EmployeeId, FinancialYear = FinancialYear, OtherIncome1Name = "", OtherIncome2Name = "" };
            DataRow dr = GetYearRow("PRoll_EmployeeOtherIncome", EmployeeId, FinancialYear);
            if (dr != null)
            {
                objEmployeeOtherIncome.OtherIncomeId = Id(dr, "OtherIncomeId");
                objEmployeeOtherIncome.OtherIncome1 = Amount(dr, "OtherIncome1");
                objEmployeeOtherIncome.OtherIncome2 = Amount(dr, "OtherIncome2");
                objEmployeeOtherIncome.OtherIncome1Name = Text(dr, "OtherIncome1Name");
                objEmployeeOtherIncome.OtherIncome2Name = Text(dr, "OtherIncome2Name");
                objEmployeeOtherIncome.IncomeFromHouseProperty = Amount(dr, "IncomeFromHouseProperty");
                objEmployeeOtherIncome.InterestOnHousingLoan = Amount(dr, "InterestOnHousingLoan");
            }
            return objEmployeeOtherIncome;
        }

        public void UpdateEmployeeOtherIncome(EmployeeOtherIncome objEmployeeOtherIncome)
        {
            // A null name is written as "", which matches how Text reads a NULL back. All six
            // columns are overwritten on every save.
            SaveYearRow("PRoll_EmployeeOtherIncome", objEmployeeOtherIncome.EmployeeId, objEmployeeOtherIncome.FinancialYear,
                new[] { "OtherIncome1", "OtherIncome2", "OtherIncome1Name", "OtherIncome2Name", "IncomeFromHouseProperty", "InterestOnHousingLoan" },
                new object[] { objEmployeeOtherIncome.OtherIncome1, objEmployeeOtherIncome.OtherIncome2, objEmployeeOtherIncome.OtherIncome1Name ?? "",
                               objEmployeeOtherIncome.OtherIncome2Name ?? "", objEmployeeOtherIncome.IncomeFromHouseProperty, objEmployeeOtherIncome.InterestOnHousingLoan });
        }

        #endregion

        #region Let-out house property

        public EmployeeLetOutHouseProperty GetEmployeeLetOutHousePropertyDetails(int EmployeeId, int FinancialYear)
        {
            // Address starts as "", so a missing row leaves no null text in the model.
            EmployeeLetOutHouseProperty objProperty = new EmployeeLetOutHouseProperty { EmployeeId = EmployeeId, FinancialYear = FinancialYear, Address = "" };
            DataRow dr = GetYearRow("PRoll_EmployeeLetOutHouseProperty", EmployeeId, FinancialYear);
            if (dr != null)
            {
                objProperty.EmployeeLetOutHousePropertyId = Id(dr, "EmployeeLetOutHousePropertyId");
                objProperty.Address = Text(dr, "Address");
                objProperty.GrossAnnualValue = Amount(dr, "GrossAnnualValue");
                // The IsLetOut flag is false both when the column is NULL and when it is absent.
                objProperty.IsLetOut = Flag(dr, "IsLetOut");
                objProperty.MuncipalTaxPaid = Amount(dr, "MuncipalTaxPaid");
                objProperty.LetOutInterest = Amount(dr, "LetOutInterest");
                objProperty.NetAnnualValue = Amount(dr, "NetAnnualValue");
                objProperty.IncomeFromHP = Amount(dr, "IncomeFromHP");
                objProperty.ITDeductionAmount = Amount(dr, "ITDeductionAmount");
                objProperty.RepairMaintainceCharge = Amount(dr, "RepairMaintainceCharge");
            }
            return objProperty;
        }

        public void UpdateEmployeeLetOutHouseProperty(EmployeeLetOutHouseProperty objProperty)
        {
            // A null Address is saved as "". All nine columns are overwritten on every save, so a
            // caller must send the full set of figures, not only the ones that changed.
            SaveYearRow("PRoll_EmployeeLetOutHouseProperty", objProperty.EmployeeId, objProperty.FinancialYear,
                new[] { "Address", "GrossAnnualValue", "IsLetOut", "MuncipalTaxPaid", "LetOutInterest", "NetAnnualValue", "IncomeFromHP", "ITDeductionAmount", "RepairMaintainceCharge" },
                new object[] { objProperty.Address ?? "", objProperty.GrossAnnualValue, objProperty.IsLetOut, objProperty.MuncipalTaxPaid, objProperty.LetOutInterest,
                               objProperty.NetAnnualValue, objProperty.IncomeFromHP, objProperty.ITDeductionAmount, objProperty.RepairMaintainceCharge });
        }

        #endregion

        #region Self-occupied house property

        /// <summary>
        /// The Str fields carry the two dates as dd-MMM-yyyy text next to the date-times.
        /// </summary>
        public EmployeeSelfOccupiedHouseProperty GetEmployeeSelfOccupiedHousePropertyDetails(int EmployeeId, int FinancialYear)
        {
            // The three text fields start as "", so a missing row leaves no null strings in the
            // model.
            EmployeeSelfOccupiedHouseProperty objProperty = new EmployeeSelfOccupiedHouseProperty { EmployeeId = EmployeeId, FinancialYear = FinancialYear, PropertyAddress = "", JointOwnerName = "", JointOwnerRelationShip = "" };
            DataRow dr = GetYearRow("PRoll_EmployeeSelfOccupiedHouseProperty", EmployeeId, FinancialYear);
            if (dr != null)
            {
                objProperty.EmployeeSelfOccupiedHousePropertyId = Id(dr, "EmployeeSelfOccupiedHousePropertyId");
                objProperty.IsLoanSanctionBefore2016 = Flag(dr, "IsLoanSanctionBefore2016");
                objProperty.PropertyAddress = Text(dr, "PropertyAddress");
                objProperty.LoanSanctionAmount = Amount(dr, "LoanSanctionAmount");
                objProperty.InterestPaidDuringYear = Amount(dr, "InterestPaidDuringYear");
                objProperty.InterestPaidDuringYearJointApplicant = Amount(dr, "InterestPaidDuringYearJointApplicant");
                objProperty.PropertyValueAmount = Amount(dr, "PropertyValueAmount");
                objProperty.TotalEligibleDeduction = Amount(dr, "TotalEligibleDeduction");
                objProperty.EightyEEExemptedAmount = Amount(dr, "EightyEEExemptedAmount");
                // The two dates are read through the indexer rather than a helper, so the table
                // must have these columns. A NULL leaves the date property unset, and the Str
                // lines below treat DateTime.MinValue as no date.
                if (dr["ConstructionCompletionDate"] != DBNull.Value)
                    objProperty.ConstructionCompletionDate = Convert.ToDateTime(dr["ConstructionCompletionDate"]);
                if (dr["PosessionDate"] != DBNull.Value)
                    objProperty.PosessionDate = Convert.ToDateTime(dr["PosessionDate"]);
                objProperty.IsJointLoan = Flag(dr, "IsJointLoan");
                objProperty.ContributionPer = Amount(dr, "ContributionPer");
                objProperty.JointOwnerName = Text(dr, "JointOwnerName");
                objProperty.JointOwnerRelationShip = Text(dr, "JointOwnerRelationShip");
            }
            // A date still at DateTime.MinValue, from a missing row or a NULL column, shows as "".
            // Any other date is formatted as two-digit day, abbreviated month name and four-digit
            // year, with the month name taken from the current culture.
            objProperty.ConstructionCompletionDateStr = objProperty.ConstructionCompletionDate == DateTime.MinValue ? "" : objProperty.ConstructionCompletionDate.ToString("dd-MMM-yyyy");
            objProperty.PosessionDateStr = objProperty.PosessionDate == DateTime.MinValue ? "" : objProperty.PosessionDate.ToString("dd-MMM-yyyy");
            return objProperty;
        }

        public void UpdateEmployeeSelfOccupiedHouseProperty(EmployeeSelfOccupiedHouseProperty objProperty)
        {
            // Both dates are saved through .Date, which drops any time of day. Null text fields
            // are written as "", and all fourteen columns are overwritten on every save.
            SaveYearRow("PRoll_EmployeeSelfOccupiedHouseProperty", objProperty.EmployeeId, objProperty.FinancialYear,
                new[] { "IsLoanSanctionBefore2016", "PropertyAddress", "LoanSanctionAmount", "InterestPaidDuringYear", "InterestPaidDuringYearJointApplicant", "PropertyValueAmount",
                        "TotalEligibleDeduction", "EightyEEExemptedAmount", "ConstructionCompletionDate", "PosessionDate", "IsJointLoan", "ContributionPer", "JointOwnerName", "JointOwnerRelationShip" },
                new object[] { objProperty.IsLoanSanctionBefore2016, objProperty.PropertyAddress ?? "", objProperty.LoanSanctionAmount, objProperty.InterestPaidDuringYear,
                               objProperty.InterestPaidDuringYearJointApplicant, objProperty.PropertyValueAmount, objProperty.TotalEligibleDeduction, objProperty.EightyEEExemptedAmount,
                               objProperty.ConstructionCompletionDate.Date, objProperty.PosessionDate.Date, objProperty.IsJointLoan, objProperty.ContributionPer,
                               objProperty.JointOwnerName ?? "", objProperty.JointOwnerRelationShip ?? "" });
        }

        #endregion
    }
}
