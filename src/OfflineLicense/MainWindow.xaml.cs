/*
 * Runs a WPF window for licensing servers offline. It reads the install path from the registry,
 * loads database settings from Config.xml and lists the non-deleted servers in a combo box. For
 * the chosen server it shows license status read from a COM licensing object. Activation or
 * upgrade takes two steps: the first button generates a request code with a random number and
 * stores it as a pending row in an offline table, and the save button later submits the returned
 * response and validator with that same number. On success the pending row is deleted and the list
 * is reloaded, with tempIndex carrying the selected position across the reload.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using OfflineLicense.Classes;
using System.Runtime.InteropServices;
using HCAdminLib;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Input;
using System.Xml;
using System.Data;
using System.Security.Cryptography;
using HC.Common.Helpers;
namespace OfflineLicense
  
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set once in the constructor and reused by every reload through CheckServers. The
        /// Config.xml path is appended to it directly, so the value must end with a path separator.
        /// </summary>
        public static string installPath = "";
        /// <summary>
        /// Backs the server combo box. CheckServers clears and refills this same list instance, so
        /// it holds only the rows from the last query.
        /// </summary>
        public List<Server_list> Server_Combobox_list = new List<Server_list>();
        /// <summary>
        /// Index to restore after a reload, with -1 meaning none. The selection handler stores the
        /// current index here, and CheckServers uses it once, resets it to -1, and otherwise falls
        /// back to the first entry.
        /// </summary>
        int tempIndex = -1;
        public MainWindow()
        {
            // Must run first, because CheckServers writes to ServerCombobox, which exists only
            // after the XAML is loaded.
            InitializeComponent();
            string registryKey = @"SOFTWARE\Hosting Controller\";
            // This install path is the base for the Config.xml path built in CheckServers.
            installPath = Funcs.ReadKey(registryKey, "InstallPath");
          
            // Runs before CheckServers, which is the first code here to query through DatabaseCon.
            DatabaseCon.CheckDb();
            
            // Loading the list also sets a selection, which raises SelectionChanged and fills the
            // license view during construction.
            CheckServers(installPath);
          

        }

        /// <summary>
        /// Reads the main database settings from Config.xml and rebuilds the combo box from that
        /// database's servers table. It is called at startup and again after each successful
        /// activation, upgrade or deactivation.
        /// </summary>
        public void CheckServers(string InstallPath)
        {
            // Example: an install path ending in a backslash, such as C:\App\, gives
            // C:\App\Configs\Config.xml.
            string fileName = InstallPath + @"Configs\Config.xml";
            // These four values stay empty strings if the document has no database element.
            string Server_confg = "";
            string DBname_confg = "";
            string DB_User_confg = "";
            string DB_Password = "";
          
            // Each /config/database element overwrites all four values, so with several elements
            // the last one wins. Each element needs server, database, user and password children,
            // because SelectSingleNode returns null for a missing child and reading InnerText on
            // null throws.
            XmlDocument doc = new XmlDocument(); doc.Load(fileName); XmlNodeList databaseNodes = doc.DocumentElement.SelectNodes("/config/database"); foreach (XmlNode databaseNode in databaseNodes)
            {
               Server_confg = databaseNode.SelectSingleNode("server").InnerText;
                DBname_confg = databaseNode.SelectSingleNode("database").InnerText;
                DB_User_confg = databaseNode.SelectSingleNode("user").InnerText;
                DB_Password = databaseNode.SelectSingleNode("password").InnerText;
              
            }
            // The stored password is decrypted before use, with the configured user name passed as
            // the second argument.
            string Decrypted_DB_Password = CryptoHelper.Decrypt(DB_Password, DB_User_confg);
            // The connection details are handed to DatabaseCon before the servers query that
            // follows.
            DatabaseCon.HCcon(Server_confg, DBname_confg, DB_User_confg, Decrypted_DB_Password);

            // Only rows whose IsDeleted is false become combo entries.
            string query = "SELECT * From tblServers where IsDeleted = 'false'";
            DataTable dt = DatabaseCon.ReadingHCTable(query);
            // Clearing the reused list before refilling keeps a reload from appending duplicate
            // servers.
            Server_Combobox_list.Clear();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string ServerName = "";
                if (!string.IsNullOrEmpty(dt.Rows[i][3].ToString()))
                {
                    ServerName = dt.Rows[i][6].ToString() + " (" + dt.Rows[i][3].ToString() + ")";
                }
                else
                {
                    ServerName = dt.Rows[i][6].ToString();
                }
                // ServerName keeps the bare name; the bracketed form goes only into NameIP. The
                // request methods build their machine string from ServerName and IpAddress.
                Server_Combobox_list.Add(new Server_list { ServerName = dt.Rows[i][6].ToString(), Guid = dt.Rows[i][17].ToString() , IpAddress= dt.Rows[i][3].ToString() , PlatformId = dt.Rows[i][2].ToString(), NameIP= ServerName });

            }
            // The success paths set ItemsSource to null before calling here, and this assignment
            // rebinds the refilled list.
            ServerCombobox.ItemsSource = Server_Combobox_list;
            // A pending index from a reload is applied once and cleared; otherwise the first
            // server is selected. Either assignment can raise SelectionChanged, which redraws the
            // license view.
            if (tempIndex != -1)
            {
                ServerCombobox.SelectedIndex = tempIndex;
                tempIndex = -1;
            }
            else
            {
                ServerCombobox.SelectedIndex = 0;
            }
           
        }

        /// <summary>
        /// Refreshes the whole view for the chosen server. It resets the controls, reads the
        /// license state from a new COM Licensing object, and sets the status labels and buttons.
        /// It then draws the details and checks the offline table for a pending request, which
        /// overrides the key, the request and the button state.
        /// </summary>
        private void ServerCombobox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // With no item selected, it forces the first entry and lets the resulting selection
            // change do the work.
            if (ServerCombobox.SelectedItem == null)
            {
                ServerCombobox.SelectedIndex = 0;
            }
            else
            {
                // Everything from the previous server is wiped first, including drawn detail rows.
                // Branches below that set nothing then leave fields blank rather than stale.
                CanvasDet.Children.Clear();
                // Only lblStatus2's colour is reset here; the branches below may colour it red or
                // green.
                lblStatus2.Foreground = Brushes.Black;
                txtrequest.Text = txtresponse.Text =  txtValidator.Text = txtrand.Text = txtEmail.Text = txtKey.Text = lblStatus1.Text = lblStatus2.Text = "";
                // Both buttons start enabled. Setting IsHitTestVisible to false with Opacity 0.2
                // is how this window dims a button and stops mouse clicks on it while still
                // showing it.
                ActivUpgBtn.IsHitTestVisible = true;
                ActivUpgBtn.Opacity = 1;
                DeactivateBtn.IsHitTestVisible = true;
                DeactivateBtn.Opacity = 1;

                // A separate Licensing instance is created in each handler; none is kept between
                // calls.
                HCAdminLib.Licensing _license = null;
                try
                {
                    // The COM class is created from its class id. If creation fails, the exception
                    // is caught below and shown.
                    _license = (HCAdminLib.Licensing)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("A5EF13B3-FE8D-4D37-A495-DFF3915C4416")));
                    LicenseDto dto = new LicenseDto();
                    // The selected item's Guid identifies the server for every licensing call in
                    // this window.
                    string guid = (ServerCombobox.SelectedItem as Server_list).Guid;
                    // Only a result of 1 counts as valid. Any other value makes the demo branch
                    // skip its status text and details.
                    dto.IsValid = (_license.CheckLicenseKey(guid) == 1);
                    // The remaining properties are copied into LicenseDto, so licensingdetails
                    // works from one snapshot.
                    dto.IsDemoLicense = _license.IsDemoLicense;
                    dto.IsDemoExpired = _license.IsDemoExpired;
                    dto.DemoExpiredRemainingDays = _license.DemoExpiredRemainingDays;
                    dto.IsLocallyActivated = _license.IsLocallyActivated;
                   
                    dto.IsVPSEnabled = _license.IsVPSEnabled;
                    dto.VirtualMachines = _license.VirtualMachines;
                    
                    dto.BlackBerryActivations = _license.BlackBerryActivations;
                    dto.IsExchangeEnabled = _license.IsExchangeEnabled;
                    dto.IsBackupExchange = _license.IsBackupExchange;
                    dto.ExchangeRoles = _license.ExchangeRoles;
                    dto.ExchangeMailDomains = _license.ExchangeMailDomains;
                    dto.ExchangeMailboxes = _license.ExchangeMailboxes;
                    dto.IsSharePointEnabled = _license.IsSharePointEnabled;
                    dto.SharePointSites = _license.SharePointSites;
                    dto.SharePointUsers = _license.SharePointUsers;
                    dto.IsDynamicsCRMEnabled = _license.IsDynamicsCRMEnabled;
                    dto.DynamicsCRMSites = _license.DynamicsCRMSites;
                    dto.DynamicsCRMUsers = _license.DynamicsCRMUsers;
                    dto.IsLyncEnabled = _license.IsLyncEnabled;
                    dto.LyncSites = _license.LyncSites;
                    dto.LyncUsers = _license.LyncUsers;
                    dto.IsBESEnabled = _license.IsBESEnabled;
                    dto.IsRentalLicense = _license.IsRentalLicense;
                    dto.IsClickAppsEnabled = _license.IsClickAppsEnabled;
                    dto.IsRBXEnabled = _license.IsRBXEnabled;
                    dto.SubscribersLimit = _license.SubscribersLimit;
                    dto.WebsitesLimit = _license.WebsitesLimit;
                    dto.IsVirtualLicense = _license.IsVirtualLicense;
                    dto.IsGracePeriodExpired = _license.IsGracePeriodExpired;
                    dto.GracePeriodRemainingDays = _license.GracePeriodRemainingDays;
                    dto.SyncObjects = _license.SyncObjects;
                    dto.IsDirSyncEnabled = _license.IsDirSyncEnabled;
                    dto.ErrorCodes = _license.ErrorCode;
                    dto.ErrorReason = _license.ErrorReason;
                    dto.SupportPlanDate = _license.SupportPlanDate;
                    dto.CSPUsers = _license.CSPUsers;
                    dto.IsCSPEnabled = _license.IsCSPEnabled;
                    dto.AdObjects = _license.ADObjects;
                    dto.IsAdEnabled = _license.IsADEnabled;
                    // The key from the licensing object is shown first, but a pending offline row
                    // further down replaces it.
                    dto.LicenseKey = _license.GetLicenseKey(guid);
                    txtKey.Text = dto.LicenseKey;

                    // Integer flags use 1 for true. A demo license cannot be deactivated, so that
                    // button is dimmed and the main button offers Activate.
                    if (dto.IsDemoLicense == 1)
                    {
                        DeactivateBtn.IsHitTestVisible = false;
                        DeactivateBtn.Opacity = 0.2;
                        // The button text doubles as the mode flag. Both click handlers compare it
                        // with Activate to choose activation over upgrade, so changing the text
                        // changes the behaviour.
                        ActivUpgBtn.Content = "Activate";
                       
                        if (dto.IsValid)
                        {
                        
                            if (dto.IsDemoLicense == 1)
                            {
                                lblStatus1.Text = "DEMO";
                                lblStatus1.Foreground = Brushes.Red;
                                // The three checks run in order, and later ones overwrite earlier
                                // text. Expired with 0 days left keeps DEMO(Expired), -1 days
                                // gives DEMO (Unlimited), and 12 days gives 12 Days remaining.
                                if (dto.IsDemoExpired == 1)
                                {
                                    lblStatus2.Text = "DEMO(Expired)";
                                    lblStatus2.Foreground = Brushes.Red;

                                }
                                if (dto.DemoExpiredRemainingDays == -1)
                                {
                                    lblStatus2.Text = "DEMO (Unlimited)";
                                   
                                }
                                if (dto.DemoExpiredRemainingDays > 0)
                                {
                                    lblStatus2.Text = dto.DemoExpiredRemainingDays + " Days remaining";
                                   
                                }
                                // Details are drawn only for a valid demo license; an invalid one
                                // leaves the labels and canvas empty.
                                licensingdetails(dto);

                            }
                        }
                       
                    }
                    else
                    {
                        DeactivateBtn.IsHitTestVisible = true;
                        DeactivateBtn.Opacity = 1;
                        // A licensed server activated locally offers Upgrade and draws its
                        // details. One not activated offers Activate and draws none.
                        if (dto.IsLocallyActivated == 1)
                        {
                            ActivUpgBtn.Content = "Upgrade";
                           
                            lblStatus1.Text = "Licensed";
                            lblStatus1.Foreground = Brushes.Green;

                            lblStatus2.Text = "Activated";
                            lblStatus2.Foreground = Brushes.Green;

                            licensingdetails(dto);
                           

                        }
                        else
                        {
                            // This path sets no colours, so lblStatus2 keeps the black set above.
                            ActivUpgBtn.Content = "Activate";
                            lblStatus1.Text = "Licensed";

                            lblStatus2.Text = "Not activated";
                           
                        }
                    }

                    // The offline table holds pending requests keyed by server guid, and only the
                    // first matching row is read. EscapeSql doubles any quote in the guid before
                    // it goes into the query text.
                    string query = "SELECT * From tblServers where ServerGuid = '" + EscapeSql(guid) + "'";
                    DataTable dt = DatabaseCon.ReadingOfflineTable(query);
                    // A pending row means a request was generated but not yet answered. Its key,
                    // request code and random number (columns 2, 4 and 5) are restored, generating
                    // again is blocked, and saving is enabled so the response can be submitted.
                    if (dt.Rows.Count > 0)
                    {
                        txtKey.Text = dt.Rows[0][2].ToString();
                        txtrequest.Text = dt.Rows[0][4].ToString();
                        txtrand.Text = dt.Rows[0][5].ToString();
                        ActivUpgBtn.IsHitTestVisible = false;
                        ActivUpgBtn.Opacity = 0.2;
                        Save_settings.IsHitTestVisible = true;
                        Save_settings.Opacity = 1;
                    }
                    else
                    {
                        // With nothing pending, save stays dimmed until a request is generated.
                        Save_settings.IsHitTestVisible = false;
                        Save_settings.Opacity = 0.2;
                    }
                    // Recorded only when the refresh completes, so a later reload returns to this
                    // server.
                    tempIndex = ServerCombobox.SelectedIndex;


                }
                catch (Exception ex)
                {
                    // Any failure, whether COM creation or a query, is shown in full and leaves
                    // the view partly filled.
                    MessageBox.Show(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Generates a request code for the selected server once both a key and an email are
        /// entered, choosing activation or upgrade from the button text. If either is missing, each
        /// empty box is outlined in red and a three-second timer is started to restore the borders.
        /// </summary>
        private void ActivUpgBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtKey.Text) && !string.IsNullOrEmpty(txtEmail.Text))
            {
                if (ActivUpgBtn.Content.ToString() == "Activate")
                {
                    GenerateOfflineCode();
                }
                else
                {
                    GenerateUpgradeCode();
                }
                // Save is enabled even when generation failed, because both generate methods catch
                // their own exceptions and return normally.
                Save_settings.IsHitTestVisible = true;
                Save_settings.Opacity = 1;
            }
            else
            {
                if (string.IsNullOrEmpty(txtKey.Text))
                {
                    txtKey.BorderBrush = Brushes.Red;
                    txtKey.BorderThickness = new Thickness(1, 1, 1, 1);
                    // Each empty box gets its own timer, but the shared tick handler resets all
                    // four boxes, so the first timer to fire clears every red border.
                    DispatcherTimer dispatcherTimer = new DispatcherTimer();
                    dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                    dispatcherTimer.Interval = new TimeSpan(0, 0, 3);
                    dispatcherTimer.Start();
                }
                if (string.IsNullOrEmpty(txtEmail.Text))
                {
                    txtEmail.BorderBrush = Brushes.Red;
                    txtEmail.BorderThickness = new Thickness(1, 1, 1, 1);
                    DispatcherTimer dispatcherTimer = new DispatcherTimer();
                    dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                    dispatcherTimer.Interval = new TimeSpan(0, 0, 3);
                    dispatcherTimer.Start();

                }
            }
          

            
        }

        /// <summary>
        /// Builds an activation request for the selected server and shows it for copying. It then
        /// stores the request as a pending row with its random number, so the later response can be
        /// processed against it.
        /// </summary>
        private void GenerateOfflineCode()
        {
            HCAdminLib.Licensing _license = null;
            try
            {
                _license = (HCAdminLib.Licensing)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("A5EF13B3-FE8D-4D37-A495-DFF3915C4416")));
                string guid = (ServerCombobox.SelectedItem as Server_list).Guid;
                string ServerName = (ServerCombobox.SelectedItem as Server_list).ServerName;

                string ServerIP = (ServerCombobox.SelectedItem as Server_list).IpAddress;
                string machineName = ServerName + ":" + ServerIP;

                // The number, from 1000 to 9998, is tied to this request. It is saved in
                // OfflineRand because processing the response needs the same value.
                int rand = NextSecureInt(1000, 9999);
                
                
                // The email is set on the licensing object before the request is generated.
                _license.Email = txtEmail.Text;
                string offlineRequest = _license.GenerateActivationRequest(guid, machineName, "", rand);
               
                txtrequest.Text = offlineRequest.ToString();
                // All text values pass through EscapeSql. true.ToString() puts the bare literal
                // True into the statement, and rand is written as a number; both go in unquoted.
                string insertquery = "INSERT INTO tblServers ( ServerGuid, ServerName, LicenseKey, OfflineApplied, OfflineCode, OfflineRand) VALUES ('" + EscapeSql(guid) + "' , '" + EscapeSql(ServerName) + "' , '" + EscapeSql(txtKey.Text)  + "' , " +true.ToString()+ " , '" + EscapeSql(offlineRequest) + "', " + rand +  ");";
                DatabaseCon.InsertData(insertquery);
                // Generating again is blocked until the pending row is cleared or another server
                // is selected.
                ActivUpgBtn.IsHitTestVisible = false;
                ActivUpgBtn.Opacity = 0.2;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Submits the pasted response and validator for an activation. It rebuilds the same
        /// machine string and reads the random number from the pending row. On a result of 1 it
        /// deletes that row and reloads the servers, keeping the selection.
        /// </summary>
        private void ActivateOfflineCode()
        {
            HCAdminLib.Licensing _license = null;
            try
            {
                _license = (HCAdminLib.Licensing)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("A5EF13B3-FE8D-4D37-A495-DFF3915C4416")));
                string guid = (ServerCombobox.SelectedItem as Server_list).Guid;
                string ServerName = (ServerCombobox.SelectedItem as Server_list).ServerName;

                string ServerIP = (ServerCombobox.SelectedItem as Server_list).IpAddress;
                string machineName = ServerName + ":" + ServerIP;
                // Stays 0 when there is no pending row for this guid.
                int rand = 0;

                string query = "SELECT * From tblServers where ServerGuid = '" + EscapeSql(guid) + "'";
                DataTable dt = DatabaseCon.ReadingOfflineTable(query);
                if (dt.Rows.Count > 0)
                {
                    // Column 5 is where the Generate methods' OfflineRand value is read back. A
                    // non-numeric value makes Convert.ToInt32 throw, and the catch shows it.
                    rand = Convert.ToInt32(dt.Rows[0][5].ToString());
                }

                // The empty third argument matches the one passed to GenerateActivationRequest.
                short flag = _license.ProcessActivationResponse(guid, machineName, "", rand, txtValidator.Text, txtresponse.Text);
                if (flag == 1)
                {
                    // InsertData runs the DELETE here, clearing the pending row so the server no
                    // longer shows a waiting request.
                    string deletequery = "DELETE FROM tblServers where ServerGuid = '" + EscapeSql(guid) + "' ;";
                    DatabaseCon.InsertData(deletequery);
                    MessageBox.Show("License activated successfully.");
                    // The index is saved before ItemsSource is set to null, because CheckServers
                    // restores the selection from tempIndex after rebinding.
                    tempIndex = ServerCombobox.SelectedIndex;
                    ServerCombobox.ItemsSource = null;
                    CheckServers(installPath);
                   
                }
                else
                {
                    // Any other result leaves the pending row in place, so the response can be
                    // corrected and saved again.
                    MessageBox.Show("Error");
                }
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// The upgrade counterpart of GenerateOfflineCode. It builds a refresh request from only
        /// the guid and a new random number, with no email or machine string, and stores the same
        /// kind of pending row.
        /// </summary>
        private void GenerateUpgradeCode()
        {
            HCAdminLib.Licensing _license = null;
            try
            {
                _license = (HCAdminLib.Licensing)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("A5EF13B3-FE8D-4D37-A495-DFF3915C4416")));
                string guid = (ServerCombobox.SelectedItem as Server_list).Guid;
                string ServerName = (ServerCombobox.SelectedItem as Server_list).ServerName;

                // Same 1000 to 9998 range as activation; UpgradeOfflineCode reads it back from the
                // pending row.
                int rand = NextSecureInt(1000, 9999);

             
                string offlineRequest = _license.GenerateRefreshRequest(guid, rand);

                txtrequest.Text = offlineRequest.ToString();
                // Same statement shape as the activation insert, so the restore logic in the
                // selection handler reads both kinds of row alike.
                string insertquery = "INSERT INTO tblServers ( ServerGuid, ServerName, LicenseKey, OfflineApplied, OfflineCode, OfflineRand) VALUES ('" + EscapeSql(guid) + "' , '" + EscapeSql(ServerName) + "' , '" + EscapeSql(txtKey.Text) + "' , " + true.ToString() + " , '" + EscapeSql(offlineRequest) + "', " + rand + ");";
                DatabaseCon.InsertData(insertquery);
                ActivUpgBtn.IsHitTestVisible = false;
                ActivUpgBtn.Opacity = 0.2;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// The upgrade counterpart of ActivateOfflineCode. It passes only the guid, the stored
        /// random number, the validator and the response to ProcessRefreshResponse.
        /// </summary>
        private void UpgradeOfflineCode()
        {
            HCAdminLib.Licensing _license = null;
            try
            {
                _license = (HCAdminLib.Licensing)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("A5EF13B3-FE8D-4D37-A495-DFF3915C4416")));
                string guid = (ServerCombobox.SelectedItem as Server_list).Guid;
                int rand = 0;

                string query = "SELECT * From tblServers where ServerGuid = '" + EscapeSql(guid) + "'";
                DataTable dt = DatabaseCon.ReadingOfflineTable(query);
                if (dt.Rows.Count > 0)
                {
                    rand = Convert.ToInt32(dt.Rows[0][5].ToString());
                }

                // A result of 1 means success, as in the activation path; anything else keeps the
                // pending row.
                short flag = _license.ProcessRefreshResponse(guid, rand, txtValidator.Text, txtresponse.Text);
                if (flag == 1)
                {
                    string deletequery = "DELETE FROM tblServers where ServerGuid = '" + EscapeSql(guid) + "' ;";
                    DatabaseCon.InsertData(deletequery);
                    MessageBox.Show("License upgraded successfully.");
                    tempIndex = ServerCombobox.SelectedIndex;
                    ServerCombobox.ItemsSource = null;
                    CheckServers(installPath);

                }
                else
                {
                    MessageBox.Show("Error");
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }


        /// <summary>
        /// Submits the response once key, email, request, response and validator are all filled in.
        /// The button text picks activation or upgrade, matching the method that produced the
        /// pending request.
        /// </summary>
        private void Save_settings_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtKey.Text) && !string.IsNullOrEmpty(txtEmail.Text) && !string.IsNullOrEmpty(txtrequest.Text) && !string.IsNullOrEmpty(txtresponse.Text) && !string.IsNullOrEmpty(txtValidator.Text))
            {
                if (ActivUpgBtn.Content.ToString() == "Activate")
                {
                    ActivateOfflineCode();
                }
                else
                {
                    UpgradeOfflineCode();
                }
            }
            else
            {
                // Each missing field is outlined in red with its own three-second timer, as in
                // ActivUpgBtn_Click.
                if (string.IsNullOrEmpty(txtKey.Text))
                {
                    txtKey.BorderBrush = Brushes.Red;
                    txtKey.BorderThickness = new Thickness(1, 1, 1, 1);
                    DispatcherTimer dispatcherTimer = new DispatcherTimer();
                    dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                    dispatcherTimer.Interval = new TimeSpan(0, 0, 3);
                    dispatcherTimer.Start();
                }
                if (string.IsNullOrEmpty(txtEmail.Text))
                {
                    txtEmail.BorderBrush = Brushes.Red;
                    txtEmail.BorderThickness = new Thickness(1, 1, 1, 1);
                    DispatcherTimer dispatcherTimer = new DispatcherTimer();
                    dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                    dispatcherTimer.Interval = new TimeSpan(0, 0, 3);
                    dispatcherTimer.Start();

                }
                if (string.IsNullOrEmpty(txtValidator.Text))
                {
                    txtValidator.BorderBrush = Brushes.Red;
                    txtValidator.BorderThickness = new Thickness(1, 1, 1, 1);
                    DispatcherTimer dispatcherTimer = new DispatcherTimer();
                    dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                    dispatcherTimer.Interval = new TimeSpan(0, 0, 3);
                    dispatcherTimer.Start();
                }
                if (string.IsNullOrEmpty(txtresponse.Text))
                {
                    txtresponse.BorderBrush = Brushes.Red;
                    txtresponse.BorderThickness = new Thickness(1, 1, 1, 1);
                    DispatcherTimer dispatcherTimer = new DispatcherTimer();
                    dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                    dispatcherTimer.Interval = new TimeSpan(0, 0, 3);
                    dispatcherTimer.Start();
                }
            }
           
        }

       

        /// <summary>
        /// Deactivates the selected server's license directly through the COM object, with no
        /// offline exchange. On a result of 1 it reloads the list and keeps the current selection.
        /// </summary>
        private void DeactivateBtn_Click(object sender, RoutedEventArgs e)
        {
            HCAdminLib.Licensing _license = null;
            try
            {
                _license = (HCAdminLib.Licensing)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("A5EF13B3-FE8D-4D37-A495-DFF3915C4416")));
                string guid = (ServerCombobox.SelectedItem as Server_list).Guid;

                short flag = _license.DeactivateLicenseKey(guid);
                if (flag == 1)
                {
                    MessageBox.Show("License deactivated successfully.");
                    tempIndex = ServerCombobox.SelectedIndex;
                    ServerCombobox.ItemsSource = null;
                    CheckServers(installPath);
                }
                else
                {
                    MessageBox.Show("Error");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Draws the license features onto CanvasDet as label and value pairs, one 20-pixel row
        /// each, with labels at x 0 and values at x 170. A feature adds a row only when its
        /// condition holds, and -1 counts are shown as Unlimited.
        /// </summary>
        private void licensingdetails(LicenseDto Model)
        {
            // i is the running top offset and is increased before each row, so the first row sits
            // at 20 and the nth at 20 times n.
            int i = 0;
            int left = 0;
            int rightpos = 170;

            // The mailbox row needs both a valid license and Exchange enabled. For example, 50
            // mailboxes with -1 roles gives 50 Mailboxes (Unlimited Roles).
            if (Model.IsValid)
            {
                if (Model.IsExchangeEnabled == 1)
                {
                    string Mails = "";
                    string roles = "";
                    if (Model.ExchangeMailboxes == -1)
                    {
                        Mails = "Unlimited";
                    }
                    else
                    {
                        Mails = Model.ExchangeMailboxes.ToString();
                    }

                    if (Model.ExchangeRoles == -1)
                    {
                        roles = "Unlimited";
                    }
                    else
                    {
                        roles = Model.ExchangeRoles.ToString();
                    }
                    i += 20;
                    var myText = new TextBlock();
                    myText.Text = "Exchange Licensing :";
                    myText.FontSize = 14;
                    myText.FontWeight = FontWeights.SemiBold;
                    CanvasDet.Children.Add(myText);
                    Canvas.SetLeft(myText, left);
                    Canvas.SetTop(myText, i);

                    var myText2 = new TextBlock();
                    myText2.FontSize = 14;
                    CanvasDet.Children.Add(myText2);
                    Canvas.SetLeft(myText2, rightpos);
                    Canvas.SetTop(myText2, i);
                    myText2.Text = Mails + " Mailboxes (" + roles + " Roles)";
                }
            }
            // Adds a mail domain row for Exchange, skipped when the domain count is 0. With 10
            // domains and 5 roles it reads 10 Mail Domains (5 Roles).
            if (Model.IsExchangeEnabled == 1)
            {
                string roles = "";
                string mail = "";
                if (Model.ExchangeMailDomains == -1)
                {
                    mail = "Unlimited";
                }
                else
                {
                    mail = Model.ExchangeMailDomains.ToString();
                }
                if (Model.ExchangeRoles == -1)
                {
                    roles = "Unlimited";
                }
                else
                {
                    roles = Model.ExchangeRoles.ToString();
                }
                if (Model.ExchangeMailDomains != 0)
                {
                    i += 20;
                    var myText = new TextBlock();
                    myText.Text = "Mail Domain";
                    myText.FontSize = 14;
                    myText.FontWeight = FontWeights.SemiBold;
                    CanvasDet.Children.Add(myText);
                    Canvas.SetLeft(myText, left);
                    Canvas.SetTop(myText, i);
                    var myText1 = new TextBlock();
                   
                    myText1.FontSize = 14;
                  
                    
                    CanvasDet.Children.Add(myText1);
                    
                    Canvas.SetLeft(myText1, rightpos);

                    Canvas.SetTop(myText1, i);
                    myText1.Text = mail + " Mail Domains (" + roles + " Roles)";
                }
              
                    
                
               


            }
            // The AD row shows the object count, or Unlimited for -1.
            if (Model.IsAdEnabled == 1)
            {
                string adObjects = "";
                if (Model.AdObjects == -1)
                {
                    adObjects = "Unlimited";
                }
                else
                {
                    adObjects = Model.AdObjects.ToString();
                }
                i += 20;
                var myText = new TextBlock();
                myText.Text = "AD Licensing :";
                myText.FontSize = 14;
                myText.FontWeight = FontWeights.SemiBold;
                CanvasDet.Children.Add(myText);
                Canvas.SetLeft(myText, left);
                Canvas.SetTop(myText, i);
                var myText1 = new TextBlock();

                myText1.FontSize = 14;


                CanvasDet.Children.Add(myText1);

                Canvas.SetLeft(myText1, rightpos);

                Canvas.SetTop(myText1, i);
                myText1.Text = adObjects;


            }
            // Shows Enabled whenever the flag is 1; there is no count.
            if (Model.IsBackupExchange == 1)
            {
                i += 20;
                var myText = new TextBlock();
                myText.Text = "Exchange License(Sec.) :";
                myText.FontSize = 14;
                myText.FontWeight = FontWeights.SemiBold;
                CanvasDet.Children.Add(myText);
                Canvas.SetLeft(myText, left);
                Canvas.SetTop(myText, i);
                var myText1 = new TextBlock();
               
                myText1.FontSize = 14;
               
                CanvasDet.Children.Add(myText1);
                
                Canvas.SetLeft(myText1, rightpos);
               
                Canvas.SetTop(myText1, i);
                myText1.Text = "Enabled";


            }
            // Both 0 and -1 hide this row, so unlimited activations are never shown, unlike the
            // other counts.
            if (Model.BlackBerryActivations != 0 && Model.BlackBerryActivations != -1)
            {
                i += 20;
                var myText = new TextBlock();
                myText.Text = "BlackBerry Activations :";
                myText.FontSize = 14;
                myText.FontWeight = FontWeights.SemiBold;
                CanvasDet.Children.Add(myText);
                Canvas.SetLeft(myText, left);
                Canvas.SetTop(myText, i);
                var myText1 = new TextBlock();

                myText1.FontSize = 14;


                CanvasDet.Children.Add(myText1);

                Canvas.SetLeft(myText1, rightpos);

                Canvas.SetTop(myText1, i);
                myText1.Text = Model.BlackBerryActivations.ToString();



            }
            // The AD Sync row shows the sync object count, or Unlimited for -1.
            if (Model.IsDirSyncEnabled == 1)
            {
                string syncObjects = "";
                if (Model.SyncObjects == -1)
                {
                    syncObjects = "Unlimited";
                }
                else
                {
                    syncObjects = Model.SyncObjects.ToString();
                }
                i += 20;
                var myText = new TextBlock();
                myText.Text = "AD Sync :";
                myText.FontSize = 14;
                myText.FontWeight = FontWeights.SemiBold;
                CanvasDet.Children.Add(myText);
                Canvas.SetLeft(myText, left);
                Canvas.SetTop(myText, i);
                var myText1 = new TextBlock();

                myText1.FontSize = 14;


                CanvasDet.Children.Add(myText1);

                Canvas.SetLeft(myText1, rightpos);

                Canvas.SetTop(myText1, i);
                myText1.Text = syncObjects;


            }
            if (Model.IsCSPEnabled == 1)
            {
                // This row and the virtualization row below start from the text 0, so an enabled
                // feature with a count of 0 still draws a row reading 0.
                string cspUsers = "0";
                if (Model.CSPUsers == -1)
                {
                    cspUsers = "Unlimited";
                }

                else if (Model.CSPUsers != 0)
                {
                    cspUsers = Model.CSPUsers.ToString();
                }
                i += 20;
                var myText = new TextBlock();
                myText.Text = "CSP Licensing :";
                myText.FontSize = 14;
                myText.FontWeight = FontWeights.SemiBold;
                CanvasDet.Children.Add(myText);
                Canvas.SetLeft(myText, left);
                Canvas.SetTop(myText, i);
                var myText1 = new TextBlock();

                myText1.FontSize = 14;


                CanvasDet.Children.Add(myText1);

                Canvas.SetLeft(myText1, rightpos);

                Canvas.SetTop(myText1, i);
                myText1.Text = cspUsers;

            }
            if (Model.IsVPSEnabled == 1)
            {
                string vmCount = "0";
                if (Model.VirtualMachines == -1)
                {
                    vmCount = "Unlimited";
                }

                else if (Model.VirtualMachines != 0)
                {
                    vmCount = Model.VirtualMachines.ToString();
                }
                i += 20;
                var myText = new TextBlock();
                myText.Text = "Virt. Licensing :";
                myText.FontSize = 14;
                myText.FontWeight = FontWeights.SemiBold;
                CanvasDet.Children.Add(myText);
                Canvas.SetLeft(myText, left);
                Canvas.SetTop(myText, i);
                var myText1 = new TextBlock();

                myText1.FontSize = 14;


                CanvasDet.Children.Add(myText1);

                Canvas.SetLeft(myText1, rightpos);

                Canvas.SetTop(myText1, i);
                myText1.Text = vmCount;

            }
            // Lync counts appear under Skype Licensing, with the site count shown as domains.
            if (Model.IsLyncEnabled == 1)
            {
                string users = "";
                string domains = "";
                if (Model.LyncUsers == -1)
                {
                    users = "Unlimited";
                }
                else
                {
                    users = Model.LyncUsers.ToString();
                }
                if (Model.LyncSites == -1)
                {
                    domains = "Unlimited";
                }
                else
                {
                    domains = Model.LyncSites.ToString();
                }
                i += 20;
                var myText = new TextBlock();
                myText.Text = "Skype Licensing :";
                myText.FontSize = 14;
                myText.FontWeight = FontWeights.SemiBold;
                CanvasDet.Children.Add(myText);
                Canvas.SetLeft(myText, left);
                Canvas.SetTop(myText, i);
                var myText1 = new TextBlock();

                myText1.FontSize = 14;


                CanvasDet.Children.Add(myText1);

                Canvas.SetLeft(myText1, rightpos);

                Canvas.SetTop(myText1, i);
                myText1.Text = users + " Users (" + domains + " Domains)";

            }
            // The users and sites counts each map -1 to Unlimited on their own, so a row can read
            // Unlimited Users (3 Sites).
            if (Model.IsSharePointEnabled == 1)
            {
                string users = "";
                string sites = "";
                if (Model.SharePointUsers == -1)
                {
                    users = "Unlimited";
                }
                else
                {
                    users = Model.SharePointUsers.ToString();
                }
                if (Model.SharePointSites == -1)
                {
                    sites = "Unlimited";
                }
                else
                {
                    sites = Model.SharePointSites.ToString();
                }
                i += 20;
                var myText = new TextBlock();
                myText.Text = "SharePoint Licensing :";
                myText.FontSize = 14;
                myText.FontWeight = FontWeights.SemiBold;
                CanvasDet.Children.Add(myText);
                Canvas.SetLeft(myText, left);
                Canvas.SetTop(myText, i);
                var myText1 = new TextBlock();

                myText1.FontSize = 14;


                CanvasDet.Children.Add(myText1);

                Canvas.SetLeft(myText1, rightpos);

                Canvas.SetTop(myText1, i);
                myText1.Text = users + " Users (" + sites + " Sites)";

            }
            // Same pattern as SharePoint, with the label CRM Users.
            if (Model.IsDynamicsCRMEnabled == 1)
            {
                string users = "";
                string sites = "";
                if (Model.DynamicsCRMUsers == -1)
                {
                    users = "Unlimited";
                }
                else
                {
                    users = Model.DynamicsCRMUsers.ToString();
                }
                if (Model.DynamicsCRMSites == -1)
                {
                    sites = "Unlimited";
                }
                else
                {
                    sites = Model.DynamicsCRMSites.ToString();
                }
                i += 20;
                var myText = new TextBlock();
                myText.Text = "CRM Licensing :";
                myText.FontSize = 14;
                myText.FontWeight = FontWeights.SemiBold;
                CanvasDet.Children.Add(myText);
                Canvas.SetLeft(myText, left);
                Canvas.SetTop(myText, i);
                var myText1 = new TextBlock();

                myText1.FontSize = 14;


                CanvasDet.Children.Add(myText1);

                Canvas.SetLeft(myText1, rightpos);

                Canvas.SetTop(myText1, i);
                myText1.Text = users + " CRM Users (" + sites + " Sites)";

            }
            // The website row and the RBX row are drawn together, and only when WebsitesLimit is
            // not 0, so RBX status is hidden whenever websites are. With websites -1 and RBX 0,
            // this draws Unlimited and then Disabled 20 pixels lower.
            if (Model.WebsitesLimit != 0)
            {
                string allowedDomains = "";
                if (Model.WebsitesLimit == -1)
                {
                    allowedDomains = "Unlimited";
                }
                else
                {
                    allowedDomains = Model.WebsitesLimit.ToString();
                }
                i += 20;
                var myText = new TextBlock();
                myText.Text = "Websites Licensing :";
                myText.FontSize = 14;
                myText.FontWeight = FontWeights.SemiBold;
                CanvasDet.Children.Add(myText);
                Canvas.SetLeft(myText, left);
                Canvas.SetTop(myText, i);
                var myText1 = new TextBlock();

                myText1.FontSize = 14;


                CanvasDet.Children.Add(myText1);

                Canvas.SetLeft(myText1, rightpos);

                Canvas.SetTop(myText1, i);
                myText1.Text = allowedDomains;

                string isRBXEnabled = "";
                if (Model.IsRBXEnabled == 1)
                {
                    isRBXEnabled = "Enabled";
                }
                else
                {
                    isRBXEnabled = "Disabled";
                }

                i += 20;
                var myText2 = new TextBlock();
                myText2.Text = "RBX Licensing :";
                myText2.FontSize = 14;
                myText2.FontWeight = FontWeights.SemiBold;
                CanvasDet.Children.Add(myText2);
                Canvas.SetLeft(myText2, left);
                Canvas.SetTop(myText2, i);
                var myText3 = new TextBlock();
                myText3.FontSize = 14;
                CanvasDet.Children.Add(myText3);
                Canvas.SetLeft(myText3, rightpos);
                Canvas.SetTop(myText3, i);
                myText3.Text = isRBXEnabled;



            }
        }

        /// <summary>
        /// Copies the request code to the clipboard on mouse down, so it can be pasted elsewhere.
        /// </summary>
        private void copyclipboard_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Clipboard.SetText(this.txtrequest.Text);
        }

        /// <summary>
        /// The hand cursor is set on the whole window, not on the hovered element; the leave
        /// handler restores the arrow.
        /// </summary>
        private void Dashboard_admin_open_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void Dashboard_admin_open_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Restores all four input boxes to the normal border at once, whichever timer fired,
        /// undoing the red borders set by the click handlers.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            txtKey.BorderThickness = new Thickness(1, 1, 1, 1);
            // A single brush is created and shared by all four boxes.
            SolidColorBrush newbrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFABADB3"));
            txtKey.BorderBrush = newbrush;

            txtEmail.BorderThickness = new Thickness(1, 1, 1, 1);
            txtEmail.BorderBrush = newbrush;

            txtValidator.BorderThickness = new Thickness(1, 1, 1, 1);
            txtValidator.BorderBrush = newbrush;

            txtresponse.BorderThickness = new Thickness(1, 1, 1, 1);
            txtresponse.BorderBrush = newbrush;
        }

        /// <summary>
        /// Makes a value fit inside a single-quoted SQL literal by doubling each quote, so O'Neil
        /// becomes O''Neil. Null becomes an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns an integer from minValue up to maxValue minus one. It reads four random bytes as
        /// an unsigned number and reduces it modulo the span.
        /// </summary>
        private static int NextSecureInt(int minValue, int maxValue)
        {
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                byte[] bytes = new byte[4];
                rng.GetBytes(bytes);
                uint value = BitConverter.ToUInt32(bytes, 0);
                // With 1000 and 9999 the span is 8999, and a raw value of 4,000,000,000 leaves
                // 7,493, giving 8493. maxValue must exceed minValue, since an equal pair makes the
                // span 0 and the modulo throw.
                return minValue + (int)(value % (uint)(maxValue - minValue));
            }
        }
    }
}
