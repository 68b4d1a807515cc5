/*
 * Runs DatabaseCon against the real SQLite file beside the test binaries, keying rows by fresh
 * GUIDs so leftovers from earlier runs do not interfere. The first test shows CheckDb keeps
 * existing rows and that a DELETE by GUID removes only the matching row. The second test checks
 * HCcon against a loopback port that was just released.
 */
using System;
using System.Data;
using OfflineLicense.Classes;
using Xunit;

namespace OfflineLicense.Tests
{
    public class DatabaseConTests
    {
        static string InsertQuery(string guid, string request, int rand)
        {
            // As MainWindow.GenerateOfflineCode builds it.
            return "INSERT INTO tblServers ( ServerGuid, ServerName, LicenseKey, OfflineApplied, OfflineCode, OfflineRand) VALUES ('" + guid + "' , 'web1' , 'KEY-1234' , " + true.ToString() + " , '" + request + "', " + rand + ");";
        }

        static DataTable Pending(string guid)
        {
            return DatabaseCon.ReadingOfflineTable("SELECT * From tblServers where ServerGuid = '" + guid + "'");
        }

        [Fact]
        public void PendingRequestIsKeptAcrossCheckDbUntilDeleted()
        {
            string guid = Guid.NewGuid().ToString();
            string other = Guid.NewGuid().ToString();
            DatabaseCon.CheckDb();
            DatabaseCon.InsertData(InsertQuery(guid, "ACTIVATE;request", 4321));
            DatabaseCon.InsertData(InsertQuery(other, "REFRESH;request", 1234));

            DatabaseCon.CheckDb();
            DataTable dt = Pending(guid);
            Assert.Equal(1, dt.Rows.Count);
            // Columns are read by position: 2 is LicenseKey, 4 OfflineCode and 5 OfflineRand,
            // following the CREATE TABLE order.
            Assert.Equal("KEY-1234", dt.Rows[0][2].ToString());
            Assert.Equal("ACTIVATE;request", dt.Rows[0][4].ToString());
            // The value is read through ToString, so the check holds whatever integer type SQLite
            // returns.
            Assert.Equal(4321, Convert.ToInt32(dt.Rows[0][5].ToString()));

            DatabaseCon.InsertData("DELETE FROM tblServers where ServerGuid = '" + guid + "' ;");
            Assert.Equal(0, Pending(guid).Rows.Count);
            Assert.Equal(1, Pending(other).Rows.Count);
        }

        [Fact]
        public void HCconGivesZeroWhereNothingListens()
        {
            // Port 0 lets the OS choose a free port; stopping the listener leaves nothing on it,
            // so the connection fails and HCcon returns 0.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Assert.Equal(0, DatabaseCon.HCcon("127.0.0.1," + port, "HC", "sa", "secret"));
        }
    }
}
