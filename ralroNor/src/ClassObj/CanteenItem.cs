/*
 * Holds one item's status id, code, names, description and two integer contribution amounts as a
 * plain record. Every property simply reads and writes its backing field, with no checks or
 * defaults.
 */
namespace ralroNor.ClassObj
{
    public class CanteenItem
    {
        private int _StatusId;
        private string _StatusCode;
        private string _StatusName;
        private string _FullName;
        /// <summary>
        /// The two contribution amounts are ints, so fractional amounts cannot be stored, and they
        /// are separate values with no total kept or checked here.
        /// </summary>
        private int _EmployeeContribution;
        private int _EmployeerContribution;
        private string _Description;

        public int StatusId
        {
            get { return _StatusId; }
            set { _StatusId = value; }
        }
        public string StatusCode
        {
            get { return _StatusCode; }
            set { _StatusCode = value; }
        }
        public string StatusName
        {
            get { return _StatusName; }
            set { _StatusName = value; }
        }
        public string FullName
        {
            get { return _FullName; }
            set { _FullName = value; }
        }
        public int EmployeeContribution
        {
            get { return _EmployeeContribution; }
            set { _EmployeeContribution = value; }
        }
        public int EmployeerContribution
        {
            get { return _EmployeerContribution; }
            set { _EmployeerContribution = value; }
        }
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
    }
}
