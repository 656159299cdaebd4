/*
 * Describes one ESI group: its name, number, local office, address and two calculation flags.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace TorroTec.Models
{
    public class ESIGroup
    {

        public int ESIGroupId { set; get; }
        /// <summary>
        /// Required fields fail data-annotation validation when null, empty or only whitespace;
        /// ESIOfficeAddress has no such check.
        /// </summary>
        [Required]
        public string ESIGroupName { set; get; }
        public string ESIOfficeAddress { set; get; }
        [Required]
        public string ESINumber { set; get; }
        [Required]
        public string ESILocalOffice { set; get; }
        public bool IsIndividuallyCalculateEmployeerESI { set; get; }
        public bool LimitESIGross { set; get; }
    }
}
