/*
 * Holds an employee's device credentials: card number, password, QR code, an int privilege and a
 * count of RFID issues.
 */
namespace ralroNor.ClassObj
{
    public class EmployeeBioDetails
    {
        public string CardNumber { get; set; }
        /// <summary>
        /// Ten separate bools, IsFP1 to IsFP10, with no array, so each is read and set by name.
        /// </summary>
        public bool IsFP1 { get; set; }
        public bool IsFP10 { get; set; }
        public bool IsFP2 { get; set; }
        public bool IsFP3 { get; set; }
        public bool IsFP4 { get; set; }
        public bool IsFP5 { get; set; }
        public bool IsFP6 { get; set; }
        public bool IsFP7 { get; set; }
        public bool IsFP8 { get; set; }
        public bool IsFP9 { get; set; }
        public string Password { get; set; }
        public int Privilege { get; set; }
        public string QRCode { get; set; }
        public int RFIDIssuedNoOfTimes { get; set; }
    }
}
