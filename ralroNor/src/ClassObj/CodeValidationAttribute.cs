using System.ComponentModel.DataAnnotations;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// Declares no members of its own, so all it does comes from ValidationAttribute.
    /// </summary>
    public class CodeValidationAttribute : ValidationAttribute
    {
    }
}
