namespace ralroNor.ClassObj
{
    public class ParallelAttExport
    {
    }
}
