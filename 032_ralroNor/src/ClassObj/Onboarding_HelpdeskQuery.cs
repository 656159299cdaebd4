namespace ralroNor.ClassObj
{
    public class Onboarding_HelpdeskQuery
    {
    }
}
