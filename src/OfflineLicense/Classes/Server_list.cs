/*
 * Plain property bag describing one server, with five string properties and no logic.
 */
namespace OfflineLicense.Classes
{
    public class Server_list
    {
        public string ServerName { get; set; }
        public string Guid { get; set; }
        public string IpAddress { get; set; }
        public string PlatformId { get; set; }
        public string NameIP { get; set; }
    }
}
