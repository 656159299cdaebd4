using System.Data;
using System.Linq;
using eTimeMate;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// A category's row under its own column names (Category), as the portal reads its weekly offs.
    /// </summary>
    public partial class CategoryDAL : DatabaseGlobal
    {
        /// <summary>
        /// An unknown id gives an empty Category.
        /// </summary>
        public Category GetCategory(int CategoryId)
        {
            DataTable dtCategory = eTime_ReturnDataTableWithParameters("SELECT * FROM Categories WHERE CategoryId=@p0", "", CategoryId);
            return CommonFunction.ConvertDataTable<Category>(dtCategory).FirstOrDefault() ?? new Category();
        }
    }
}
