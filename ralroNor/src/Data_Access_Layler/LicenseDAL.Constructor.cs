/*
 * Partial LicenseDAL, deriving from DatabaseGlobal, with an empty parameterless constructor.
 */
using eTimeMate;
using System.Web;
namespace ralroNor.Data_Access_Layler
{
    public partial class LicenseDAL : DatabaseGlobal
    {
        public LicenseDAL()
        { }
    }
}
