namespace ralroNor.ClassObj
{
    public class CandidateUploadDocument
    {
    }
}
