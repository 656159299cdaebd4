/*
 * Holds a single boolean setting, IsValidateWoHoExists, and nothing else.
 */
namespace ralroNor.ClassObj
{
    public class MasterSettings
    {
        public bool IsValidateWoHoExists { get; set; }
    }
}
