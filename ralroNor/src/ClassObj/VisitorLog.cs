/*
 * Data holder for one visitor: codes, gender, photo file name, QR and RFID card identifiers, the
 * host employee's id and an expiry count in days.
 */
namespace ralroNor.ClassObj
{
    public class VisitorLog
    {
        public string EmployeeCode { get; set; }
        public string Gender { get; set; }
        public int HostEmployeeId { get; set; }
        public string PhotoImageFileName { get; set; }
        public string QRCodeID { get; set; }
        public string RFIDCardNumber { get; set; }
        public int UserExpireInDays { get; set; }
        public int VisitorId { get; set; }
    }
}
