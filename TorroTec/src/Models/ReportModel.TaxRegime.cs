namespace TorroTec.Models
{
    public partial class ReportModel
    {
        /// <summary>
        /// True when the employee has chosen the new income-tax regime for the year.
        /// </summary>
        public bool IsNewTaxRegime { get; set; }
    }
}
