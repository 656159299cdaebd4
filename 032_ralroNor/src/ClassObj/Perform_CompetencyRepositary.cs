namespace ralroNor.ClassObj
{
    public class Perform_CompetencyRepositary
    {
    }
}
