using System;

namespace ralroNor.ClassObj
{
    public class Staff : Employee
    {
        // The staff record keeps its dates as "yyyy-MM-dd" text; the Employee view of the same
        // object gets the parsed date, so a Staff passed on as an Employee still carries them.
        private string _DOB;
        public new string DOB
        {
            get { return _DOB; }
            set { _DOB = value; base.DOB = ToDate(value); }
        }

        private string _DOC;
        public new string DOC
        {
            get { return _DOC; }
            set { _DOC = value; base.DOC = ToDate(value); }
        }

        private string _DOJ;
        public new string DOJ
        {
            get { return _DOJ; }
            set { _DOJ = value; base.DOJ = ToDate(value); }
        }

        private string _DOR;
        public new string DOR
        {
            get { return _DOR; }
            set { _DOR = value; base.DOR = ToDate(value); }
        }

        private string _EffectiveFrom;
        public new string EffectiveFrom
        {
            get { return _EffectiveFrom; }
            set { _EffectiveFrom = value; base.EffectiveFrom = ToDate(value); }
        }

        // Location of a staff record is the location name (matched against Devices.DeviceLocation).
        public new string Location { get; set; }

        private static DateTime ToDate(string value)
        {
            DateTime date;
            return DateTime.TryParse(value, out date) ? date : DateTime.MinValue;
        }

        public string AadharNumber { get; set; }
        public string AndroidDeviceIMEINo { get; set; }
        // Category, company and department under the staff form's names: one value each with the Employee view.
        public int AttSettingId { get { return CategoryId; } set { CategoryId = value; } }
        public int BranchId { get { return CompanyId; } set { CompanyId = value; } }
        public int CTakeUnlimitedLe { get; set; }
        public int DivisionId { get { return DepartmentId; } set { DepartmentId = value; } }
        public string DurationOfEmpFromDate { get; set; }
        public string DurationOfEmpToDate { get; set; }
        public string DutiesAndResponsibilities { get; set; }
        public string EmployeeInitial { get; set; }
        public string FinancialInstitutionName { get; set; }
        public string FRINExpireOn { get; set; }
        public int HelpDeskReviewDepartmentId { get; set; }
        public int IsContractEmployeeAtt { get; set; }
        public bool IsEnableAutoGeoFence { get; set; }
        public bool IsEnableAutoLocationFetch { get; set; }
        public bool IsEnableBG_GeoLocation { get; set; }
        public bool IsIgnoreIMEIValidation { get; set; }
        public int IsMarkAndroidWebAttendance { get; set; }
        public int IsNavigateGMap { get; set; }
        public int IsSendApproveDeclineSMS { get; set; }
        public string LeaveCreditFromDate { get; set; }
        public int LocationGroupId { get; set; }
        public int MobilePunchTimeZoneId { get; set; }
        public string Nationality { get; set; }
        public string PANNumber { get; set; }
        public string PassportExpireOn { get; set; }
        public int ResignationReasonId { get; set; }
        // The employee's code and id under the staff form's names: one value each, so readers of
        // Employee.EmployeeCode and Employee.EmployeeId (the mails' links, the portal) see them.
        public string StaffCode { get { return EmployeeCode; } set { EmployeeCode = value; } }
        public int StaffId { get { return EmployeeId; } set { EmployeeId = value; } }
        // The employee's name under the staff form's name: one value, so readers of Employee.EmployeeName see it.
        public string StaffName { get { return EmployeeName; } set { EmployeeName = value; } }
        public string VoterIdCardNo { get; set; }
    }
}
