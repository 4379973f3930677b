namespace Harmony.Common
{
    /// <summary>
    /// One standard as the cloud API sends and receives it.
    /// </summary>
    public class CloudStandardItem
    {
        public CloudStandardItem()
        {

        }

        public string OrganizationId { get; set; }
        public string OrganizationName { get; set; }
        public string StandardId { get; set; }
        public string StandardTitle { get; set; }
        public string StandardDisplayTitle { get; set; }
        public string StandardVersion { get; set; }
        public string StandardStatus { get; set; }
        public string StandardInfrastructure { get; set; }
        public string StandardVendor { get; set; }
        public string StandardApplication { get; set; }
        public string StandardSource { get; set; }
        public string StandardTarget { get; set; }
        public string StandardDescription { get; set; }
    }
}
