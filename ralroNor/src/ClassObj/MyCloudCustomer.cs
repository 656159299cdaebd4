/*
 * Holds one customer domain's summary: creation time and counts kept as text, last payroll month
 * and last login as DateTime, and an integer payroll subscription flag.
 */
using System;

namespace ralroNor.ClassObj
{
   public  class MyCloudCustomer
    {
        public string DomainName { get; set; }

        public string Creation { get; set; }
        public string TotalDevicesAdded { get; set; }
        public string TotalEmployeeCount { get; set; }
        public DateTime  LastPayrollProcessMonth { get; set; }
        public DateTime LastLogin { get; set; }
        public string ResponsiblePersonName { get; set; }
        public int  IsSubscribeForPayroll { get; set; }


    }
}
