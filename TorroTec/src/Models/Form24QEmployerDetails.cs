/*
 * Carries employer and responsible-person details for a Form 24Q return: the deductor type, the
 * payment section code, and for each party an address, phone, e-mail and an address-changed
 * marker.
 */
using System.Web;

namespace TorroTec.Models
{
    public class Form24QEmployerDetails
    {
        public int Id { get; set; }
        public string TypeOfDeductor { get; set; }
        public string EmployerPaymentSectioncode { get; set; }
        /// <summary>
        /// Address-changed markers are strings, not booleans, so the accepted values depend on
        /// whoever fills them; no check happens here.
        /// </summary>
        public string EmployerHasAddresschanged { get; set; }
        public string EmployerFlatNo { get; set; }
        public string EmployerBuildingName { get; set; }
        public string EmployerArea { get; set; }
        public string EmployerCity { get; set; }
        public string EmployerRoad { get; set; }
        public string EmployerState { get; set; }
        public string EmployerPinCode { get; set; }
        public string EmployerEMail { get; set; }
        public string EmployerSTDCode { get; set; }
        public string EmployerPhonenumber { get; set; }
        /// <summary>
        /// Responsible-person fields mirror the employer ones and add name, designation and mobile
        /// number; all are plain text with no length or format limits.
        /// </summary>
        public string ResponsiblePerName { get; set; }
        public string ResponsiblePerArea { get; set; }
        public string ResponsiblePerDesignation { get; set; }
        public string ResponsiblePerCity { get; set; }
        public string ResponsiblePerFlatNo { get; set; }
        public string ResponsiblePerState { get; set; }
        public string ResponsiblePerBuildingName { get; set; }
        public string ResponsiblePerPinCode { get; set; }
        public string ResponsiblePerStreet { get; set; }
        public string ResponsiblePerEMail { get; set; }
        public string ResponsiblePerSTDCode { get; set; }
        public string ResponsiblePerTelephoneNo { get; set; }
        public string ResponsiblePerMobilenumber { get; set; }
        public string ResponsiblePerHasAddressChanged { get; set; }
    }
}
