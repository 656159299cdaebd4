/*
 * Describes one PTGroup by name, state, certificate and circle numbers, address and return period,
 * with no behavior.
 */
namespace TorroTec.Models
{
    using System.ComponentModel.DataAnnotations;
    public class PTGroup
    {
        public int PTGroupId { get; set; }

        /// <summary>
        /// PTGroupName is the only member of this class marked Required.
        /// </summary>
        [Required]
        public string PTGroupName { get; set; }
        public string PTGroupState { get; set; }
        public int StateId { get; set; }
        public string CertificateNo { get; set; }
        public string PTOCircleNo { get; set; }
        public string Address { get; set; }
        public string ReturnPeriod { get; set; }
        public bool LockEditing { get; set; }
    }
}
