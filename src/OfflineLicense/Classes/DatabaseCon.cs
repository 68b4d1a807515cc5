/*
 * Keeps the tool's two stores: a SQLite file beside the executable, whose tblServers table holds
 * offline codes and random numbers keyed by server GUID, and a SQL Server database reached through
 * a connection string that HCcon builds and keeps. CheckDb creates the table, InsertData runs any
 * statement that returns no rows, and ReadingOfflineTable runs any query on that file.
 * ReadingHCTable reuses the string from the last HCcon call, so HCcon must run first.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.IO;

namespace OfflineLicense.Classes
{
    public static class DatabaseCon
    {
        /// <summary>
        /// Anchored to the program's base directory, not the working directory.
        /// </summary>
        static readonly string offlineConString = "Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OfflineLicense.db");
        static string hcConString = "";

        public static void CheckDb()
        {
            InsertData("CREATE TABLE IF NOT EXISTS tblServers (ServerGuid TEXT, ServerName TEXT, LicenseKey TEXT, OfflineApplied INTEGER, OfflineCode TEXT, OfflineRand INTEGER);");
        }

        public static void InsertData(string query)
        {
            using (SQLiteConnection con = new SQLiteConnection(offlineConString))
            using (SQLiteCommand cmd = new SQLiteCommand(query, con))
            {
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }

        public static DataTable ReadingOfflineTable(string query)
        {
            DataTable dt = new DataTable();
            using (SQLiteDataAdapter da = new SQLiteDataAdapter(query, offlineConString))
            {
                da.Fill(dt);
            }
            return dt;
        }

        public static int HCcon(string server, string database, string user, string password)
        {
            // Stored before the try, so even a failed check replaces the previous string.
            hcConString = new SqlConnectionStringBuilder { DataSource = server, InitialCatalog = database, UserID = user, Password = password }.ConnectionString;
            try
            {
                using (SqlConnection con = new SqlConnection(hcConString))
                {
                    con.Open();
                }
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static DataTable ReadingHCTable(string query)
        {
            DataTable dt = new DataTable();
            using (SqlDataAdapter da = new SqlDataAdapter(query, hcConString))
            {
                da.Fill(dt);
            }
            return dt;
        }
    }
}
