/*
 * Declares the user-entered fields of eight profile-section classes. Each is a partial class; for
 * EmployeePastExperience and EmployeeSkills the id columns come from their own files, and the
 * compiler joins the parts into one type. The data-annotation attributes drive the MVC form.
 * Display sets the label text. Required makes model validation fail with the given message when
 * the field is empty. DataType(DataType.Date) marks a value as a date without time for the display
 * and editor templates. Dates are nullable so they can be left blank, while numeric fields are
 * plain value types that read as 0 when not set.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ralroNor.ClassObj
{
    // The fields of the portal's profile sections (ProfileController): each class is one row of its
    // proll_<class> table, entered on the section's add/edit form and listed in its grid.

    public partial class EmployeeAddress
    {
        /// <summary>
        /// AddressType and Address are the only required fields of an address; City, State, Country
        /// and PinCode may stay empty.
        /// </summary>
        [Display(Name = "Address Type"), Required(ErrorMessage = "Address Type is required")]
        public string AddressType { get; set; }
        [Display(Name = "Address"), Required(ErrorMessage = "Address is required")]
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        [Display(Name = "Pin Code")]
        public string PinCode { get; set; }
    }

    public partial class EmployeeContact
    {
        [Display(Name = "Contact Name"), Required(ErrorMessage = "Contact Name is required")]
        public string ContactName { get; set; }
        public string Relation { get; set; }
        /// <summary>
        /// MobileNo is required but carries no format attribute; EmailId below is optional and
        /// likewise unchecked.
        /// </summary>
        [Display(Name = "Mobile No"), Required(ErrorMessage = "Mobile No is required")]
        public string MobileNo { get; set; }
        [Display(Name = "eMail Id")]
        public string EmailId { get; set; }
        /// <summary>
        /// As a non-nullable bool, IsEmergencyContact is false unless the form sets it.
        /// </summary>
        [Display(Name = "Emergency Contact")]
        public bool IsEmergencyContact { get; set; }
    }

    public partial class EmployeeDependents
    {
        [Display(Name = "Dependent Name"), Required(ErrorMessage = "Dependent Name is required")]
        public string DependentName { get; set; }
        [Display(Name = "Relation"), Required(ErrorMessage = "Relation is required")]
        public string Relation { get; set; }
        public string Gender { get; set; }
        /// <summary>
        /// DOB is nullable, so the date of birth may be left blank; DataType only sets how it is
        /// shown and edited, not its range.
        /// </summary>
        [Display(Name = "Date of Birth"), DataType(DataType.Date)]
        public DateTime? DOB { get; set; }
    }

    public partial class EmployeeMedical
    {
        [Display(Name = "Blood Group")]
        public string BloodGroup { get; set; }
        [Display(Name = "Medical Condition"), Required(ErrorMessage = "Medical Condition is required")]
        public string MedicalCondition { get; set; }
        public string Description { get; set; }
        [Display(Name = "Diagnosed On"), DataType(DataType.Date)]
        public DateTime? DiagnosedOn { get; set; }
    }

    public partial class EmployeeSkills
    {
        [Display(Name = "Skill"), Required(ErrorMessage = "Skill is required")]
        public string SkillName { get; set; }
        public string Proficiency { get; set; }
        /// <summary>
        /// A decimal, so part years such as 2.5 can be stored; it reads as 0 when not set.
        /// </summary>
        [Display(Name = "Years of Experience")]
        public decimal YearsOfExperience { get; set; }
    }

    public partial class EmployeeLangugae
    {
        [Display(Name = "Language"), Required(ErrorMessage = "Language is required")]
        public string LanguageName { get; set; }
        /// <summary>
        /// The three language flags are independent, so any combination of read, write and speak
        /// may be set.
        /// </summary>
        [Display(Name = "Read")]
        public bool CanRead { get; set; }
        [Display(Name = "Write")]
        public bool CanWrite { get; set; }
        [Display(Name = "Speak")]
        public bool CanSpeak { get; set; }
    }

    public partial class EmployeePastExperience
    {
        [Display(Name = "Company Name"), Required(ErrorMessage = "Company Name is required")]
        public string CompanyName { get; set; }
        public string Designation { get; set; }
        [Display(Name = "From Date"), DataType(DataType.Date)]
        public DateTime? FromDate { get; set; }
        /// <summary>
        /// FromDate and ToDate carry no rule linking them, and either may be left blank.
        /// </summary>
        [Display(Name = "To Date"), DataType(DataType.Date)]
        public DateTime? ToDate { get; set; }
        [Display(Name = "Last CTC")]
        public decimal LastCTC { get; set; }
        [Display(Name = "Reason for Leaving")]
        public string ReasonForLeaving { get; set; }
        // The attached letter, saved in the employee document folder (ProfileController.SaveLeaveRequestAttachment).
        [Display(Name = "Attachment")]
        public string UploadFileName1 { get; set; }
    }

    public partial class EmployeeEducation
    {
        [Display(Name = "Qualification"), Required(ErrorMessage = "Qualification is required")]
        public string Qualification { get; set; }
        public string Specialization { get; set; }
        public string Institute { get; set; }
        public string University { get; set; }
        /// <summary>
        /// YearOfPassing is a plain int year and reads as 0 when not set.
        /// </summary>
        [Display(Name = "Year of Passing")]
        public int YearOfPassing { get; set; }
        public decimal Percentage { get; set; }
        /// <summary>
        /// Holds the attachment's file name in the same way as UploadFileName1 of
        /// EmployeePastExperience.
        /// </summary>
        [Display(Name = "Attachment")]
        public string UploadFileName1 { get; set; }
    }
}
