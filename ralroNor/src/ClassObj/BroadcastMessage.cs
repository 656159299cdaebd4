/*
 * Carries one broadcast message setup: the company, department, category, location, employment
 * type and designation ids that pick its audience, a chosen-employee list held as id and name
 * strings, a document/template id, and a trigger start and end date. No property is Required or
 * length-limited, so model validation accepts any values here.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ralroNor.ClassObj
{
    public class BroadcastMessage
    {
        #region Properties

        [Display(Name = "Broadcast MessageId")]
        public int BroadcastMessageId { get; set; }

        [Display(Name = "CompanyId")]
        public int CompanyId { get; set; }

        [Display(Name = "DepartmentId")]
        public int DepartmentId { get; set; }

        [Display(Name = "CategoryId")]
        public int CategoryId { get; set; }

        [Display(Name = "LocationId")]
        public int LocationId { get; set; }

        [Display(Name = "Employment Type Id")]
        public int EmploymentTypeId { get; set; }

        [Display(Name = "DesignationId")]
        public int DesignationId { get; set; }

        [Display(Name = "Selected Employe Ids")]
        public string SelectedEmployeeIds { get; set; }

        [Display(Name = "Selected Employee Names")]
        public string SelectedEmployeeNames { get; set; }

        [Display(Name = "Document/Template Id")]
        public int DocumentTemplateId { get; set; }

        /// <summary>
        /// The trigger dates are strings, with DateTime twins below; nothing in this class converts
        /// between the two forms, so whoever fills one must fill the other.
        /// </summary>
        [Display(Name = "Trigger Message Start Date")]
        public string TriggerMessageStartDate { get; set; }

        [Display(Name = "Trigger Message End Date")]
        public string TriggerMessageEndDate { get; set; }

        public DateTime TriggerMessageStartDate_DateTime { get; set; }
        public DateTime TriggerMessageEndDate_DateTime { get; set; }
        
        /// <summary>
        /// Text names paired with the ids above; they carry no Display or validation attribute.
        /// </summary>
        public string CompanySName { get; set; }
        public string DepartmentSName { get; set; }
        public string CategorySName { get; set; }
        public string LocationName { get; set; }
        public string EmploymentTypeName { get; set; }
        public string DesignationsName { get; set; }
        public string DocumentTemplateName { get; set; }


        #endregion
    }
}
