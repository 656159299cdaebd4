using System;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Questions about a salary head as it is assigned in a salary structure for a given month
    /// (PRoll_SalaryStructureHeads rows are valid from ValidFrom to ValidTo), and the month lock.
    /// </summary>
    public class AssignSalaryHeadsManagement : DatabaseGlobal
    {
        // PRoll_TDSRef row meaning "no TDS reference": heads carrying it are left out of tax
        // computation (the Form 16 and section 10 reports read only TDSRefId>1).
        const int TDSRefNoneId = 1;

        /// <summary>
        /// True when the given month or any later month is already locked, so data of that month
        /// can no longer change.
        /// </summary>
        public bool udf_IsAnyMonthIsLocked(DateTime PayrollMonth)
        {
            EmployeeVolPFManagement objEmployeeVolPFManagement = new EmployeeVolPFManagement();
            return objEmployeeVolPFManagement.udf_IsAnyMonthIsLocked(PayrollMonth);
        }

        /// <summary>
        /// TDS exemption reference (PRoll_TDSRef.TDSRefId) of the head in the structure row valid
        /// for the month; 0 when the head is not assigned for that month.
        /// </summary>
        public int GetTDSRef(string SalaryMonthYear, int SalaryStructureId, int SalaryHeadId)
        {
            string strQuery = "select top 1 TDSExemptionReferenceId from PRoll_SalaryStructureHeads where SalaryStructureId=@p0 and SalaryHeadId=@p1" +
                              " and @p2 between ValidFrom and ValidTo order by ValidFrom desc";
            return GetStructureHeadInt(strQuery, SalaryMonthYear, SalaryStructureId, SalaryHeadId);
        }

        /// <summary>
        /// Runs a query over the head's structure rows that names the structure @p0, the head @p1
        /// and the month @p2; its value as a whole number, 0 when it gives none.
        /// </summary>
        int GetStructureHeadInt(string strQuery, string SalaryMonthYear, int SalaryStructureId, int SalaryHeadId)
        {
            try
            {
                OpenConnection();
                return SmartOfficePayroll_ExecuteScalarIntWithParameters(strQuery, "", SalaryStructureId, SalaryHeadId, Convert.ToDateTime(SalaryMonthYear));
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// True when the head's TDS reference for the month is "None".
        /// </summary>
        public bool IsTDSRefNone(string SalaryMonthYear, int SalaryHeadId, int SalaryStructureId)
        {
            return GetTDSRef(SalaryMonthYear, SalaryStructureId, SalaryHeadId) == TDSRefNoneId;
        }

        /// <summary>
        /// True when the TDS reference is the "Tax-Prerequisite" one (as the payroll run flags
        /// open components with IsPrerequisiteHead).
        /// </summary>
        public bool IsPreRequisiteComponent(int TDSRefId)
        {
            string strQuery = "select TDSRef from PRoll_TDSRef where TDSRefId=@p0";
            string TDSExemptionReference = SmartOfficePayroll_ExecuteScalarStringWithParameters(strQuery, "", TDSRefId);
            return TDSExemptionReference == "Tax-Prerequisite";
        }

        /// <summary>
        /// True when the head is included in CTC only (it is never paid).
        /// </summary>
        public bool IsIncludeInCTCOnlyComponent(int SalaryHeadId)
        {
            string strQuery = "select IsIncludeInCTCOnly from PRoll_SalaryHeads where SalaryHeadId=@p0";
            return SmartOfficePayroll_ExecuteScalarBoolWithParameters(strQuery, "", SalaryHeadId);
        }

        /// <summary>
        /// True when the head is a manual head of the structure for the month whose value is not
        /// carried forward to the next month.
        /// </summary>
        public bool IsManulAndNotCarryForward(string SalaryMonthYear, int SalaryHeadId, int SalaryStructureId)
        {
            string strQuery = "select count(*) from PRoll_SalaryStructureHeads where SalaryStructureId=@p0 and SalaryHeadId=@p1" +
                              " and CalcType='Manual' and (IsCarryForwardValueNextMonth=0 or IsCarryForwardValueNextMonth is null)" +
                              " and @p2 between ValidFrom and ValidTo";
            return GetStructureHeadInt(strQuery, SalaryMonthYear, SalaryStructureId, SalaryHeadId) > 0;
        }

        /// <summary>
        /// True when the head is assigned in the structure for the month.
        /// </summary>
        public bool IsSalaryHeadValid(string SalaryMonthYear, int SalaryHeadId, int SalaryStructureId)
        {
            string strQuery = "select count(*) from PRoll_SalaryStructureHeads where SalaryStructureId=@p0 and SalaryHeadId=@p1" +
                              " and @p2 between ValidFrom and ValidTo";
            return GetStructureHeadInt(strQuery, SalaryMonthYear, SalaryStructureId, SalaryHeadId) > 0;
        }

        /// <summary>
        /// True when the head is an open component in the structure row valid for the month.
        /// </summary>
        public bool IsOpenComponent(string SalaryMonthYear, int SalaryHeadId, int SalaryStructureId)
        {
            bool result = false;
            try
            {
                OpenConnection();
                string strQuery = "select top 1 IsOpenComponent from PRoll_SalaryStructureHeads where SalaryStructureId=@p0 and SalaryHeadId=@p1" +
                                  " and @p2 between ValidFrom and ValidTo order by ValidFrom desc";
                result = SmartOfficePayroll_ExecuteScalarBoolWithParameters(strQuery, "", SalaryStructureId, SalaryHeadId, Convert.ToDateTime(SalaryMonthYear));
            }
            finally
            {
                CloseConnection();
            }
            return result;
        }

        /// <summary>
        /// Non-taxable upper limit of the head in the structure, from its latest row; 0 means no
        /// limit.
        /// </summary>
        public decimal GetNonTaxableUpperLimit(int SalaryStructureId, int SalaryHeadId)
        {
            string strQuery = "select top 1 NonTaxableUpperLimit from PRoll_SalaryStructureHeads where SalaryStructureId=@p0 and SalaryHeadId=@p1 order by ValidTo desc";
            return SmartOfficePayroll_ExecuteScalarDecimalWithParameters(strQuery, "", SalaryStructureId, SalaryHeadId);
        }
    }
}
