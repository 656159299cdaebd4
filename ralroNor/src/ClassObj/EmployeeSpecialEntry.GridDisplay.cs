using System;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// The out-door entry as the portal's grids show it: its dates read back as dates (for showing and ordering),
    /// and the approval as Yes/No.
    /// </summary>
    public partial class EmployeeSpecialEntry
    {
        /// <summary>
        /// SpecialEntryDate read as a date; DateTime.MinValue when it holds none.
        /// </summary>
        public DateTime SpecialEntryDateDateTime
        {
            get
            {
                DateTime dtValue;
                DateTime.TryParse(SpecialEntryDate, out dtValue);
                return dtValue;
            }
        }

        /// <summary>
        /// ToDate read as a date; DateTime.MinValue when it holds none.
        /// </summary>
        public DateTime ToDateDateTime
        {
            get
            {
                DateTime dtValue;
                DateTime.TryParse(ToDate, out dtValue);
                return dtValue;
            }
        }

        public string IsApprovedStr { get; set; }
    }
}
