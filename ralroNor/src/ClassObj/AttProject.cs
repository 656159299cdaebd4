/*
 * Holds a project record for MVC model validation: an id, a required code of at most 20 characters
 * also checked by CodeValidation, a required name of at most 50, and a free description.
 */
using System.ComponentModel.DataAnnotations;

namespace ralroNor.ClassObj
{
    public class AttProject
    {
        #region Properties

        [Display(Name = "Project-Id")]
        public int ProjectId { get; set; }

        [Display(Name = "Project Code"), Required(ErrorMessage = "Project Code is required")]
        [StringLength(20, ErrorMessage = "Project Code is too long!")]
        [CodeValidation(ErrorMessage = "The Project Code you entered contains characters that are not valid.")]
        public string ProjectCode { get; set; }

        [Display(Name = "Project Name"), Required(ErrorMessage = "Project Name is required")]
        [StringLength(50, ErrorMessage = "Project Name is too long!")]
        public string ProjectName { get; set; }

        /// <summary>
        /// The description has neither Required nor StringLength, so any length, null included,
        /// passes model validation.
        /// </summary>
        [Display(Name = "Project Description")]
        public string ProjectDescription { get; set; }
             

        #endregion
    }
}
