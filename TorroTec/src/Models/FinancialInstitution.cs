/*
 * Describes a bank or other financial institution with its branch, address, contact details and
 * IFSC code.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace TorroTec.Models
{
    public class FinancialInstitution
    {
        public int FinancialInstitutionId
        {
            set;
            get;
        }
        /// <summary>
        /// Name, address, branch and IFSC code are marked Required, so validation fails when any of
        /// them is null, empty or whitespace. Contact number, e-mail and PIN code stay optional,
        /// and no field's format is checked.
        /// </summary>
        [Required]
        public string FinancialInstitutionName
        {
            set;
            get;
        }
        [Required]
        public string FinancialInstitutionAddress
        {
            set;
            get;
        }
        public string ContactNumber
        {
            set;
            get;
        }
        public string eMail
        {
            set;
            get;
        }
        [Required]
        public string Branch
        {
            set;
            get;
        }
        public string PinCode
        {
            set;
            get;
        }
        [Required]
        public string IFSCCode
        {
            set;
            get;
        }
    }
}
