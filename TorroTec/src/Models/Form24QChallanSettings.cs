/*
 * Stores the per-financial-year settings used for a Form 24Q return. These cover the deductor's
 * name, section code and address, and the responsible person's designation, address, contact
 * numbers and PAN. A set of flags chooses which forms and annexures apply, and whether zero-income
 * rows, zero-tax rows or addresses are suppressed or included.
 */
namespace TorroTec.Models
{
    public class Form24QChallanSettings
    {
        /// <summary>
        /// FinancialYear is a plain integer; the caller decides which year form it follows.
        /// </summary>
        public int FinancialYear { get; set; }
        public int Form24QChallanSettingId { get; set; }

        /// <summary>
        /// Deductor and the Person-prefixed properties keep separate address sets, so the deductor
        /// and the responsible person can have different contact details.
        /// </summary>
        public string Deductor { get; set; }
        public string SectionCode { get; set; }
        public string LastReturn { get; set; }
        public string Division { get; set; }
        public string FlatNo { get; set; }
        public string Building { get; set; }
        public string Location { get; set; }
        public string City { get; set; }
        public string Street { get; set; }
        public string State { get; set; }
        public string PINCode { get; set; }
        public string Email { get; set; }
        public string STDCode { get; set; }
        public string TelephoneNo { get; set; }
        public string Name { get; set; }
        public string GstNumber { get; set; }

        public string PersonLocation { set; get; }
        public string PersonDesignation { set; get; }
        public string PersonCity { set; get; }
        public string PersonFlatNo { set; get; }
        public string PersonState { set; get; }
        public string PersonBuilding { set; get; }
        public string PersonPINCode { set; get; }
        public string PersonStreet { set; get; }
        public string PersonEmail { set; get; }
        public string PersonSTDCode { set; get; }
        public string PersonTelephoneNo { set; get; }
        public string PersonLastReturn { set; get; }
        public string PersonPANNo { set; get; }
        public string PersonMobileNo { set; get; }

        public string DeductorName { set; get; }
        /// <summary>
        /// Every flag defaults to false, so each form, annexure or suppression option stays off
        /// until it is set.
        /// </summary>
        public bool IsWithPreviousEmployment { set; get; }
        public bool IsForm24Q { set; get; }
        public bool IsSuppressZeroGrossIncome { set; get; }
        public bool IsForm24QAnnexure1 { set; get; }
        public bool IsSuppressZeroITinAnnexureI { set; get; }
        public bool IsForm24QAnnexure2 { set; get; }
        public bool IsSuppressAddressinAnnexureII { set; get; }
        public bool IsSuppressZeroITinAnnexureII { set; get; }
        public bool IsIncludeZeroITineTds { set; get; }
        public bool IsExcludeEmployeesWithoutPANandZeroITineTds { set; get; }
        public bool IsForm27A { set; get; }
    }
}
