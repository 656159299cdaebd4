namespace ralroNor.ClassObj
{
    public class EmployeesPerformenceReviewForm
    {
    }
}
