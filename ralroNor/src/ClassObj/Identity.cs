/*
 * Declares an empty class with no members.
 */
namespace ralroNor.ClassObj
{
    public class Identity
    {
    }
}
