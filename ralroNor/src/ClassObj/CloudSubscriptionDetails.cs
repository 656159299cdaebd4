/*
 * Carries a cloud account's billing period and amount, employee capacity counts, notification text
 * and one bool flag per subscribed feature, with no behaviour of its own.
 */
namespace ralroNor.ClassObj
{
    public class CloudSubscriptionDetails
    {
        public decimal BillingAmount { get; set; }
        public int BillingEmployeeCount { get; set; }
        /// <summary>
        /// Billing and expiry dates are held as text, so parse them before comparing.
        /// </summary>
        public string BillingEndDate { get; set; }
        public string BillingPeriod { get; set; }
        public string BillingStartDate { get; set; }
        public string CloudAccountExpiredOn { get; set; }
        public string DueDays { get; set; }
        public int FreeCapacity { get; set; }
        public bool IsEnableEmployeeScreenCapture { get; set; }
        public bool IsEndUserBilling { get; set; }
        public bool IsSendMailActualDOJ_ActualDOB { get; set; }
        public bool IsSubscribeForHRMS { get; set; }
        public bool IsSubscribeForPayroll { get; set; }
        public bool IsSubscribeForSalesForce { get; set; }
        /// <summary>
        /// These two flags are spelled ISubscribe, unlike the IsSubscribe flags around them, so any
        /// lookup by name must use this exact spelling.
        /// </summary>
        public bool ISubscribeForCloudMailService { get; set; }
        public bool ISubscribeForVisitorManagement { get; set; }
        public bool IsUseESS { get; set; }
        public bool IsUseGeoFencing { get; set; }
        /// <summary>
        /// MaxEmployeeCapacity and TotalEmployee are strings while FreeCapacity and
        /// OccupiedCapacity are ints, so arithmetic across them needs conversion first.
        /// </summary>
        public string MaxEmployeeCapacity { get; set; }
        public string NotificationMessage { get; set; }
        public int OccupiedCapacity { get; set; }
        public bool ShowNotification { get; set; }
        public string TotalEmployee { get; set; }
    }
}
