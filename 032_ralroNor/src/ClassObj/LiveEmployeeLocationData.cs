namespace ralroNor.ClassObj
{
    public class LiveEmployeeLocationData
    {
    }
}
