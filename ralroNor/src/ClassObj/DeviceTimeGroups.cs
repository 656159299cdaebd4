/*
 * Describes a device time group: a required name of at most 50 characters and up to six periods,
 * each with an in time and an out time. The twelve time properties are plain strings with no
 * Required, length or format attribute, so an empty period, or one whose out time comes before its
 * in time, passes model validation here.
 */
using System.ComponentModel.DataAnnotations;

namespace ralroNor.ClassObj
{
    public class DeviceTimeGroups
    {
        #region Properties

        [Display(Name = "Device Time Group Id")]
        public int DeviceTimeGroupId { get; set; }
        
        /// <summary>
        /// Required has no ErrorMessage, so DataAnnotations falls back to its default message built
        /// from the Display name.
        /// </summary>
        [Display(Name = "Time Group"), Required]
        [StringLength(50, ErrorMessage = "Time Group is too long!")]
        public string TimeGroupName { get; set; }

        [Display(Name = "Period1-InTime")]
        public string Period1InTime { get; set; }

        [Display(Name = "Period1-OutTime")]
        public string Period1OutTime { get; set; }

        [Display(Name = "Period2-InTime")]
        public string Period2InTime { get; set; }

        [Display(Name = "Period2-OutTime")]
        public string Period2OutTime { get; set; }


        [Display(Name = "Period3-InTime")]
        public string Period3InTime { get; set; }

        [Display(Name = "Period3-OutTime")]
        public string Period3OutTime { get; set; }

        [Display(Name = "Period4-InTime")]
        public string Period4InTime { get; set; }

        [Display(Name = "Period4-OutTime")]
        public string Period4OutTime { get; set; }

        [Display(Name = "Period5-InTime")]
        public string Period5InTime { get; set; }

        [Display(Name = "Period5-OutTime")]
        public string Period5OutTime { get; set; }

        [Display(Name = "Period6-InTime")]
        public string Period6InTime { get; set; }

        [Display(Name = "Period6-OutTime")]
        public string Period6OutTime { get; set; }

        #endregion
    }
}
