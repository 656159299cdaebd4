/*
 * Records what one company deposited for a payroll month for PF, ESI, income tax and professional
 * tax: amounts, deposit dates, challan numbers and cheque numbers. Income tax keeps only an
 * amount. PT carries its own month and company id beside the general PayrollMonth and CompanyId.
 */
using System;
using System.Web;

namespace TorroTec.Models
{
    /// <summary>
    /// Define Table Name MonthlyPF_PT_ESI_ITChallanDetails
    /// </summary>
    public class MonthlyPF_PT_ESI_ITChallanDetails
    {
        public int MonthlyPF_PT_ESI_ITChallanId 
        { 
            set; 
            get; 
        }
        /// <summary>
        /// PTChallanCompanyId is separate from CompanyId, so a PT challan can name a different
        /// company than the record's own; the class does not link the two.
        /// </summary>
        public int PTChallanCompanyId 
        { 
            set; 
            get; 
        }
        public DateTime PayrollMonth 
        { 
            set; 
            get; 
        }
        public DateTime PTMonth 
        { 
            set; 
            get; 
        }
        /// <summary>
        /// Amounts are Decimal and dates are DateTime, so unset dates read as DateTime.MinValue,
        /// not null.
        /// </summary>
        public Decimal PFAmountDeposited 
        { 
            set; 
            get; 
        }
        public DateTime PFDepositedDate 
        { 
            set; 
            get; 
        }
        public string PFChallanNo 
        { 
            set; 
            get; 
        }
        public string PFDepositedChequeNumber 
        { 
            set; 
            get; 
        }
        public Decimal ESIAmountDeposited 
        { 
            set; 
            get; 
        }
        public DateTime ESIDepositedDate
        { 
            set; 
            get; 
        }
        public string ESIChallanNo 
        { 
            set; 
            get; 
        }
        public string ESIDepositedChequeNumber 
        { 
            set; 
            get; 
        }
        public Decimal ITAmountDeposited 
        { 
            set; 
            get; 
        }
        public Decimal PTAmountDeposited 
        { 
            set; 
            get; 
        }
        public DateTime PTDepositedDate 
        { 
            set; 
            get; 
        }
        public string PTChallanNo 
        { 
            set; 
            get; 
        }
        public string PTDepositedChequeNumber 
        { 
            set; 
            get; 
        }
        public int CompanyId 
        { 
            set; 
            get; 
        }
    }
}
