namespace ralroNor.ClassObj
{
    public class ExitQuestionMaster
    {
    }
}
