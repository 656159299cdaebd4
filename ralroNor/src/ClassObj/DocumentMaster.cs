/*
 * Holds a document type: an id, a required name of at most 50 characters, and a description.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace ralroNor.ClassObj
{
    public class DocumentMaster
    {
        #region Properties

        [Display(Name = "Document Master Id")]
        public int DocumentMasterId { get; set; }

        
        /// <summary>
        /// Remote makes the MVC client post the name, plus the _DocumentMasterId field, to
        /// ValidateDocumentName on the Validation controller and show the in-use message when that
        /// action rejects it.
        /// </summary>
        [Display(Name = "Document Name"), Required]
        [StringLength(50, ErrorMessage = "Document Name is too long!")]
        [Remote("ValidateDocumentName", "Validation", HttpMethod = "POST", AdditionalFields = "_DocumentMasterId", ErrorMessage = "Document name already in use")]
        public string DocumentName { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }

        #endregion
    }
}
