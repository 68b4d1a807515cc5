/*
 * Holds a licence's state as plain properties with no logic: a validity flag, the key, two text
 * fields, then integer flags and counts. Its integer members share the names of the read-only
 * properties of the Licensing interface, except ErrorCodes, AdObjects and IsAdEnabled, which there
 * are ErrorCode, ADObjects and IsADEnabled, so code copying between the two must map those three
 * by hand.
 */
namespace OfflineLicense.Classes
{
    public class LicenseDto
    {
        /// <summary>
        /// IsValid and LicenseKey have no property of the same name on Licensing; there the key
        /// comes from GetLicenseKey.
        /// </summary>
        public bool IsValid { get; set; }
        public string LicenseKey { get; set; }
        public string ErrorReason { get; set; }
        /// <summary>
        /// A string, as on Licensing, so no date parsing happens here.
        /// </summary>
        public string SupportPlanDate { get; set; }
        public int IsDemoLicense { get; set; }
        public int IsDemoExpired { get; set; }
        public int DemoExpiredRemainingDays { get; set; }
        public int IsLocallyActivated { get; set; }
        public int IsVPSEnabled { get; set; }
        public int VirtualMachines { get; set; }
        public int BlackBerryActivations { get; set; }
        public int IsExchangeEnabled { get; set; }
        public int IsBackupExchange { get; set; }
        public int ExchangeRoles { get; set; }
        public int ExchangeMailDomains { get; set; }
        public int ExchangeMailboxes { get; set; }
        public int IsSharePointEnabled { get; set; }
        public int SharePointSites { get; set; }
        public int SharePointUsers { get; set; }
        public int IsDynamicsCRMEnabled { get; set; }
        public int DynamicsCRMSites { get; set; }
        public int DynamicsCRMUsers { get; set; }
        public int IsLyncEnabled { get; set; }
        public int LyncSites { get; set; }
        public int LyncUsers { get; set; }
        public int IsBESEnabled { get; set; }
        public int IsRentalLicense { get; set; }
        public int IsClickAppsEnabled { get; set; }
        public int IsRBXEnabled { get; set; }
        public int SubscribersLimit { get; set; }
        public int WebsitesLimit { get; set; }
        public int IsVirtualLicense { get; set; }
        public int IsGracePeriodExpired { get; set; }
        public int GracePeriodRemainingDays { get; set; }
        public int SyncObjects { get; set; }
        public int IsDirSyncEnabled { get; set; }
        public int ErrorCodes { get; set; }
        public int CSPUsers { get; set; }
        public int IsCSPEnabled { get; set; }
        public int AdObjects { get; set; }
        public int IsAdEnabled { get; set; }
    }
}
