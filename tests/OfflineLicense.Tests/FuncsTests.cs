/*
 * Writes a value under a test key in HKEY_LOCAL_MACHINE, checks that ReadKey returns it and gives
 * an empty string for a missing value and for a missing key, then removes the key tree even if an
 * assertion fails. Writing there needs administrator rights.
 */
using Microsoft.Win32;
using OfflineLicense.Classes;
using Xunit;

namespace OfflineLicense.Tests
{
    public class FuncsTests
    {
        [Fact]
        public void ReadKeyGivesTheValueOrEmpty()
        {
            string key = @"SOFTWARE\OfflineLicense.Tests\";
            using (RegistryKey regKey = Registry.LocalMachine.CreateSubKey(key))
            {
                regKey.SetValue("InstallPath", @"C:\Hosting Controller\");
            }
            try
            {
                Assert.Equal(@"C:\Hosting Controller\", Funcs.ReadKey(key, "InstallPath"));
                Assert.Equal("", Funcs.ReadKey(key, "Missing"));
                Assert.Equal("", Funcs.ReadKey(@"SOFTWARE\OfflineLicense.Tests.Absent\", "InstallPath"));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(key);
            }
        }
    }
}
