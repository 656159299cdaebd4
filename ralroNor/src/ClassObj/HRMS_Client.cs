/*
 * Holds a client record for MVC model validation: a required name of at most 50 characters, a
 * required code of at most 20 also checked by CodeValidation, the ReposiblePersonId, and optional
 * contact name, e-mail and description.
 */
using System.ComponentModel.DataAnnotations;

namespace ralroNor.ClassObj
{
    public class HRMS_Client
    {
        #region Properties

        [Display(Name = "Client Id")]
        public int ClientId { get; set; }

        [Display(Name = "Repsoible Person Id")]
        public int ReposiblePersonId { get; set; }

        [Display(Name = "Client Name"), Required]
        [StringLength(50, ErrorMessage = "Client Name is too long!")]
        public string ClientName { get; set; }

        [Display(Name = "Client Code"), Required]
        [StringLength(20, ErrorMessage = "Client Code is too long!")]
        [CodeValidation(ErrorMessage = "Invalid characters, Client Code you entered contains characters that are not valid.")]
        public string ClientCode { get; set; }

        /// <summary>
        /// The contact fields and description are not Required, and StringLength lets null through,
        /// so only the 50-character limit applies when a value is given.
        /// </summary>
        [Display(Name = "Contact Name")]
        [StringLength(50, ErrorMessage = "Contact Name is too long!")]
        public string ClientContactName { get; set; }

        /// <summary>
        /// The e-mail carries both EmailValidation and a 50-character StringLength, and each
        /// reports its own message.
        /// </summary>
        [Display(Name = "Contact E-mail")]
        [EmailValidation(ErrorMessage = "Contact E-mail ID you entered contains characters that are not valid.")]
        [StringLength(50, ErrorMessage = "Client E-mail is too long!")]
        public string ClientContactEmail { get; set; }

        [Display(Name = "Client Description")]
        [StringLength(50, ErrorMessage = "Client Description is too long!")]
        public string ClientDescrption { get; set; }

        #endregion
    }
}
