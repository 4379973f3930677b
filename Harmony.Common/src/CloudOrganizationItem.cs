namespace Harmony.Common
{
    /// <summary>
    /// The signed-in organisation's values in GlobalVariables, kept aside while a cloud answer for
    /// another organisation overwrites them (CloudApiCaller.Get sets them from every answer), and
    /// put back by SetGlobalVariables. The expiration date is kept by the callers.
    /// </summary>
    public class CloudOrganizationItem
    {
        public string OrganizationCode { get; set; }
        public string OrganizationName { get; set; }
        public string SubscriptionType { get; set; }
        public bool Trial { get; set; }

        public void SetGlobalVariables()
        {
            GlobalVariables.organizationCode = OrganizationCode;
            GlobalVariables.organizationName = OrganizationName;
            GlobalVariables.subscriptionType = SubscriptionType;
            GlobalVariables.trialMode = Trial;
        }
    }
}
