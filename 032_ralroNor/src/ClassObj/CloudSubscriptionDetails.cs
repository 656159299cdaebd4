namespace ralroNor.ClassObj
{
    public class CloudSubscriptionDetails
    {
    }
}
