/*
 * Describes one PF group with its name, number, address and DBF file settings.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace TorroTec.Models
{
    public class PFGroup
    {
        public int PFGroupId
        {
            set;
            get;
        }
        /// <summary>
        /// Name and number are Required, so validation rejects them when null, empty or whitespace;
        /// the file code, extension and address are optional.
        /// </summary>
        [Required]
        public string PFGroupName
        {
            set;
            get;
        }
        [Required]
        public string PFNumber
        {
            set;
            get;
        }
        public string PFDBFFilecode //[PF DBF File Code]
        {
            set;
            get;
        }
        public string PFExtension
        {
            set;
            get;
        }
        public string PFDepartmentAddress
        {
            set;
            get;
        }
    }
}
