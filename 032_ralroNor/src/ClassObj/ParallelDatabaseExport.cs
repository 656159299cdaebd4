namespace ralroNor.ClassObj
{
    public class ParallelDatabaseExport
    {
    }
}
