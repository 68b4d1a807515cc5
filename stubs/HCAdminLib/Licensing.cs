// Stand-in for HCAdminLib, Hosting Controller's licensing COM component (CLSID A5EF13B3-FE8D-4D37-A495-DFF3915C4416).
// It is no licence service: it always refuses (demo, expired, nothing valid, activated, upgraded or deactivated),
// and only makes request texts from its arguments so that the window's offline flows run on.
using System.Runtime.InteropServices;

namespace HCAdminLib
{
    public interface Licensing
    {
        short CheckLicenseKey(string guid);
        string GetLicenseKey(string guid);
        string Email { get; set; }
        string GenerateActivationRequest(string guid, string machineName, string extra, int rand);
        short ProcessActivationResponse(string guid, string machineName, string extra, int rand, string validator, string response);
        string GenerateRefreshRequest(string guid, int rand);
        short ProcessRefreshResponse(string guid, int rand, string validator, string response);
        short DeactivateLicenseKey(string guid);

        int IsDemoLicense { get; }
        int IsDemoExpired { get; }
        int DemoExpiredRemainingDays { get; }
        int IsLocallyActivated { get; }
        int IsVPSEnabled { get; }
        int VirtualMachines { get; }
        int BlackBerryActivations { get; }
        int IsExchangeEnabled { get; }
        int IsBackupExchange { get; }
        int ExchangeRoles { get; }
        int ExchangeMailDomains { get; }
        int ExchangeMailboxes { get; }
        int IsSharePointEnabled { get; }
        int SharePointSites { get; }
        int SharePointUsers { get; }
        int IsDynamicsCRMEnabled { get; }
        int DynamicsCRMSites { get; }
        int DynamicsCRMUsers { get; }
        int IsLyncEnabled { get; }
        int LyncSites { get; }
        int LyncUsers { get; }
        int IsBESEnabled { get; }
        int IsRentalLicense { get; }
        int IsClickAppsEnabled { get; }
        int IsRBXEnabled { get; }
        int SubscribersLimit { get; }
        int WebsitesLimit { get; }
        int IsVirtualLicense { get; }
        int IsGracePeriodExpired { get; }
        int GracePeriodRemainingDays { get; }
        int SyncObjects { get; }
        int IsDirSyncEnabled { get; }
        int ErrorCode { get; }
        string ErrorReason { get; }
        string SupportPlanDate { get; }
        int CSPUsers { get; }
        int IsCSPEnabled { get; }
        int ADObjects { get; }
        int IsADEnabled { get; }
    }

    [ComVisible(true)]
    [Guid("A5EF13B3-FE8D-4D37-A495-DFF3915C4416")]
    [ClassInterface(ClassInterfaceType.None)]
    public class LicensingClass : Licensing
    {
        public short CheckLicenseKey(string guid) { return 0; }
        public string GetLicenseKey(string guid) { return ""; }
        public string Email { get; set; }

        public string GenerateActivationRequest(string guid, string machineName, string extra, int rand)
        {
            return "ACTIVATE;" + guid + ";" + machineName + ";" + extra + ";" + rand + ";" + Email;
        }

        public short ProcessActivationResponse(string guid, string machineName, string extra, int rand, string validator, string response) { return 0; }

        public string GenerateRefreshRequest(string guid, int rand)
        {
            return "REFRESH;" + guid + ";" + rand;
        }

        public short ProcessRefreshResponse(string guid, int rand, string validator, string response) { return 0; }
        public short DeactivateLicenseKey(string guid) { return 0; }

        public int IsDemoLicense { get { return 1; } }
        public int IsDemoExpired { get { return 1; } }
        public int DemoExpiredRemainingDays { get { return 0; } }
        public int IsLocallyActivated { get { return 0; } }
        public int IsVPSEnabled { get { return 0; } }
        public int VirtualMachines { get { return 0; } }
        public int BlackBerryActivations { get { return 0; } }
        public int IsExchangeEnabled { get { return 0; } }
        public int IsBackupExchange { get { return 0; } }
        public int ExchangeRoles { get { return 0; } }
        public int ExchangeMailDomains { get { return 0; } }
        public int ExchangeMailboxes { get { return 0; } }
        public int IsSharePointEnabled { get { return 0; } }
        public int SharePointSites { get { return 0; } }
        public int SharePointUsers { get { return 0; } }
        public int IsDynamicsCRMEnabled { get { return 0; } }
        public int DynamicsCRMSites { get { return 0; } }
        public int DynamicsCRMUsers { get { return 0; } }
        public int IsLyncEnabled { get { return 0; } }
        public int LyncSites { get { return 0; } }
        public int LyncUsers { get { return 0; } }
        public int IsBESEnabled { get { return 0; } }
        public int IsRentalLicense { get { return 0; } }
        public int IsClickAppsEnabled { get { return 0; } }
        public int IsRBXEnabled { get { return 0; } }
        public int SubscribersLimit { get { return 0; } }
        public int WebsitesLimit { get { return 0; } }
        public int IsVirtualLicense { get { return 0; } }
        public int IsGracePeriodExpired { get { return 0; } }
        public int GracePeriodRemainingDays { get { return 0; } }
        public int SyncObjects { get { return 0; } }
        public int IsDirSyncEnabled { get { return 0; } }
        public int ErrorCode { get { return 0; } }
        public string ErrorReason { get { return "No licence service: this is a stand-in that always refuses."; } }
        public string SupportPlanDate { get { return ""; } }
        public int CSPUsers { get { return 0; } }
        public int IsCSPEnabled { get { return 0; } }
        public int ADObjects { get { return 0; } }
        public int IsADEnabled { get { return 0; } }
    }
}
