/*
 * Derives from ValidationAttribute and adds no members of its own.
 */
using System.ComponentModel.DataAnnotations;

namespace ralroNor.ClassObj
{
    public class EmailValidationAttribute : ValidationAttribute
    {
    }
}
