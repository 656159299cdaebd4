/*
 * Holds a daily deduction scheme: four late and four early bands, each with int Min and Max and a
 * double deduction share, plus an int switch and a salary head id string.
 */
namespace ralroNor.ClassObj
{
    public class DailyLOPSettings
    {
        /// <summary>
        /// Bands are four fixed sets of properties, not a list. Min and Max are ints while
        /// DeductionPer is a double, so a band can take a fractional share.
        /// </summary>
        public double EarlyDuration1DeductionPer { get; set; }
        public int EarlyDuration1Max { get; set; }
        public int EarlyDuration1Min { get; set; }
        public double EarlyDuration2DeductionPer { get; set; }
        public int EarlyDuration2Max { get; set; }
        public int EarlyDuration2Min { get; set; }
        public double EarlyDuration3DeductionPer { get; set; }
        public int EarlyDuration3Max { get; set; }
        public int EarlyDuration3Min { get; set; }
        public double EarlyDuration4DeductionPer { get; set; }
        public int EarlyDuration4Max { get; set; }
        public int EarlyDuration4Min { get; set; }
        public int IsDailyLateEarlySettings { get; set; }
        public double LateDuration1DeductionPer { get; set; }
        public int LateDuration1Max { get; set; }
        public int LateDuration1Min { get; set; }
        public double LateDuration2DeductionPer { get; set; }
        public int LateDuration2Max { get; set; }
        public int LateDuration2Min { get; set; }
        public double LateDuration3DeductionPer { get; set; }
        public int LateDuration3Max { get; set; }
        public int LateDuration3Min { get; set; }
        public double LateDuration4DeductionPer { get; set; }
        public int LateDuration4Max { get; set; }
        public int LateDuration4Min { get; set; }
        /// <summary>
        /// A single string rather than a list, so callers must parse it.
        /// </summary>
        public string SalaryHeadIds { get; set; }
    }
}
