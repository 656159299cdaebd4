/*
 * Holds one holiday entry as a plain record whose properties read and write their backing fields,
 * plus a public CompanySName field.
 */
namespace ralroNor.ClassObj
{
    public class Holiday
    {
        private int _HolidayId;
        private int _CompanyId;
        private int _HolidayGroupId;
        private string _HolidayName;
        /// <summary>
        /// HolidayDate is a string, not a DateTime, so comparing or sorting holidays needs parsing
        /// by the caller. Compared as text, dates order correctly only if the writer uses one fixed
        /// year-first format.
        /// </summary>
        private string _HolidayDate;
        private string _HolidayType;
        private string _Description;
        public int HolidayId
        {
            get { return _HolidayId; }
            set { _HolidayId = value; }
        }
     
        public int CompanyId
        {
            get { return _CompanyId; }
            set { _CompanyId = value; }
        }
        public int HolidayGroupId
        {
            get { return _HolidayGroupId; }
            set { _HolidayGroupId = value; }
        }

        public string HolidayName
        {
            get { return _HolidayName; }
            set { _HolidayName = value; }
        }
        public string HolidayType
        {
            get { return _HolidayType; }
            set { _HolidayType = value; }
        }
        public string HolidayDate
        {
            get { return _HolidayDate; }
            set { _HolidayDate = value; }
        }
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }


        /// <summary>
        /// Unlike the members above, CompanySName is a public field with no backing property, and
        /// it starts null.
        /// </summary>
        public string CompanySName;
    }
}
