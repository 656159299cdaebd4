namespace SmartOffice__WebAPI.Models
{
    /// <summary>
    /// Answer to a face device that pushed a recognition record (SetIdentify): result 1 and success true
    /// tell the device the record was taken.
    /// </summary>
    public class SetIdentityResponse
    {
        public int result { get; set; }
        public bool success { get; set; }
    }
}
