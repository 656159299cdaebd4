namespace ralroNor.ClassObj
{
    /// <summary>
    /// The company introduction a candidate sees first in the onboarding portal
    /// (Onboarding_WelcomeProfile); Logo is a file name in the employee document folder.
    /// </summary>
    public class WelcomeProfile
    {
        public int WelcomeProfileId { get; set; }
        public string CompanyName { get; set; }
        public string Description { get; set; }
        public string YoutubeLink { get; set; }
        public string Logo { get; set; }
    }
}
