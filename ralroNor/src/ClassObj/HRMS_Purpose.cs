namespace ralroNor.ClassObj
{
    /// <summary>
    /// A purpose an employee visits a customer for (HRMS_Purpose).
    /// </summary>
    public class HRMS_Purpose
    {
        public int PurposeId { get; set; }
        public string PurposeName { get; set; }
    }
}
