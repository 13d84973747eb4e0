/*
 * Drives the settings window for one mouse model: it mirrors the device's configuration memory in
 * the shared EEPROM.EEPROMAddress.ProfileData buffer, shows and edits that buffer, and mirrors the
 * active profile into .pf files in a per-model folder. On construction a background thread pulls
 * the buffer's first 720 bytes from the device through feature reports, while a 200 ms timer
 * animates a loading image and re-enables the UI once the thread has ended. Edits made here or in
 * child dialogs change ProfileData and enable Apply/OK. WriteProfileData then sends only the bytes
 * that differ from ProfileDataTemp, the copy of what the device last held, and saves the active
 * profile to its file. Selecting a file in ProfileList copies it into the active profile and
 * writes it, and a window-message hook lets other processes switch profiles or change one profile
 * bit. Define.NowProfile (0–4) selects the 80-byte block, the 64-byte name block and the 2816-byte
 * area that the profile methods index.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Threading;
using PritaTix.MainPage;

namespace PritaTix.WindowControl.L10M
{
    /// <summary>
    /// Interaction logic for L10M.xaml
    /// </summary>
    public partial class L10M : Window
    {
        /// <summary>
        /// Offsets of button slot 0 inside a profile's 80-byte block, added to 80 *
        /// Define.NowProfile before use. Element 0 is the slot's type byte, and bytes 14–24 hold
        /// one type byte per table. Elements 1–4 are its four data bytes, and bytes 25–68 hold four
        /// per table. ShowDeviceSetting reads these tables in slot order, but the label each slot
        /// feeds does not follow the table number, e.g. B2Byte (slot 1) feeds label B3.
        /// </summary>
        int[] B1Byte = { 14, 25, 26, 27, 28 };
        int[] B2Byte = { 15, 29, 30, 31, 32 };
        int[] B3Byte = { 16, 33, 34, 35, 36 };
        int[] B4Byte = { 17, 37, 38, 39, 40 };
        int[] B5Byte = { 18, 41, 42, 43, 44 };
        int[] B6Byte = { 19, 45, 46, 47, 48 };
        int[] B7Byte = { 20, 49, 50, 51, 52 };
        int[] B8Byte = { 21, 53, 54, 55, 56 };
        int[] B9Byte = { 22, 57, 58, 59, 60 };
        int[] B10Byte = { 23, 61, 62, 63, 64 };
        /// <summary>
        /// The last slot, 10, has type byte 24 and data bytes 65–68, which ends the button area.
        /// MButtomLeftButtonUp's click count checks the same type/first-data pairs, 14/25 through
        /// 24/65.
        /// </summary>
        int[] B11Byte = { 24, 65, 66, 67, 68 };

        /// <summary>
        /// Animation timer: LIMG_Tick runs every 200 ms (the interval is set in the constructor)
        /// while ReadWriteThread is loading, and stops the timer once that thread has ended.
        /// </summary>
        System.Windows.Threading.DispatcherTimer LIMG = new DispatcherTimer();
        /// <summary>
        /// Thread running LoadProfileData. ReadP creates it, LIMG_Tick polls its ThreadState, and
        /// Window_Closing and Window_Closed abort it if it is still running.
        /// </summary>
        System.Threading.Thread ReadWriteThread;
        /// <summary>
        /// Last pointer position relative to the window, kept by Window_MouseMove so that
        /// Window_MouseLeftButtonDown can restrict dragging to the top strip.
        /// </summary>
        Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// White brush passed as the extra argument to most LabelSet.BackGround calls for hover
        /// images.
        /// </summary>
        SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));

        private bool windowactive = false;
        /// <summary>
        /// Frame index 0–11 for the loading animation. ReadP resets it to 0, and LIMG_Tick wraps it
        /// from 11 back to 0.
        /// </summary>
        int Conuter = 0;
        /// <summary>
        /// Numeric suffix that NewFile tries next when a file name is taken. It persists between
        /// calls and goes back to 1 only when a name with the suffix "01" is actually created.
        /// </summary>
        int filecount = 1;
        /// <summary>
        /// Helper process started by Button_Click. It is null while none is running, so a second
        /// click starts no second copy, and Process_Exited resets it to null.
        /// </summary>
        Process P;
        /// <summary>
        /// Sets up model paths and shared buffers, reads the device's current profile, then starts
        /// the background load. The order matters. ModelName must be set before the folder paths
        /// are built from it. InitializeComponent must run before PathUIString and ReadP touch Lan,
        /// MainG and Limg. The two 14800-byte buffers must exist before LoadProfileData fills them.
        /// ReadP must create ReadWriteThread before LIMG starts, because LIMG_Tick reads its
        /// ThreadState without a null check.
        /// </summary>
        public L10M()
        {
            Define.ModelName = "Level 10 M";
            // Both folders sit under the user's Documents (Personal) folder, inside a fixed vendor
            // path and then the model name. They end in a backslash, so callers append file names
            // directly.
            Define.MacroFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tt welteRix\\GAMING MOUSE\\" + Define.ModelName + "\\Macro\\";
            Define.ProfileFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tt welteRix\\GAMING MOUSE\\" + Define.ModelName + "\\Profile\\";
            InitializeComponent();
            // One animation frame every 200 ms, so the twelve frames repeat about every 2.4
            // seconds.
            LIMG.Interval = new TimeSpan(0, 0, 0, 0, 200);
            LIMG.Tick += new EventHandler(LIMG_Tick);
            PathUIString();
            Define.CommandDelay = 7;
            // 14800 bytes is the sum of three regions. Five 80-byte profile blocks take bytes
            // 0–399, five 64-byte name blocks take bytes 400–719, and five 2816-byte areas take
            // bytes 720–14799. ProfileDataTemp holds what the device is taken to contain, so
            // WriteProfileData can send only the bytes that differ.
            EEPROM.EEPROMAddress.ProfileData = new byte[14800];
            EEPROM.EEPROMAddress.ProfileDataTemp = new byte[14800];
            // CreateDirectory does nothing when the folder already exists, so this runs harmlessly
            // on every start.
            System.IO.Directory.CreateDirectory(Define.ProfileFolder);
            System.IO.Directory.CreateDirectory(Define.MacroFolder);
            // Feature reports here are 5 bytes long. Byte [1] is the command, [2] the low address
            // byte and [4] the high address byte, as LoadProfileData and WriteProfileData build
            // them; for 0xde writes, [3] carries the value. This 0xdf request names address 0x8c,
            // the address to which Profile1B_Checked writes 0x50–0x54 with 0xde.
            Functions.SetFeature(new byte[5] { 0x00, 0xdf, 0x8c, 0x00, 0x00 }, Define.MouseDevice, 9);
            byte[] Data = Functions.GetFeature(0, Define.MouseDevice, 9);
            // The profile number is the low hex digit of reply byte [2]. For example, 0x52 formats
            // as "52", Substring(1, 1) gives "2", and NowProfile becomes 2.
            Define.NowProfile = Convert.ToByte(String.Format("{0:X2}", Data[2]).Substring(1, 1), 16);
            // Starts the background load. MainG stays disabled until LIMG_Tick sees the thread
            // end.
            ReadP();
            LIMG.Start();
            // Fills ProfileList and selects the entry whose label equals ProTextBox's text,
            // leaving no selection when none does.
            ListProfile();
        }
        /// <summary>
        /// Rebuilds ProfileList from every .pf file under ProfileFolder, subfolders included, and
        /// creates a Default profile from L10MDefaultPF when there are none. Each item shows the
        /// file's path relative to the folder without ".pf", cut to 28 characters by SmallerString.
        /// Its ToolTip keeps the full relative name, which the other handlers use to rebuild the
        /// file path. Finally it selects the item whose label equals ProTextBox. When that changes
        /// the index, ProfileList_SelectionChanged loads the file into the active profile.
        /// </summary>
        void ListProfile()
        {
            ProfileList.Items.Clear();
            // The search is recursive, so a profile inside a subfolder is listed with that
            // subfolder in its label.
            string[] Profile = Directory.GetFiles(Define.ProfileFolder, "*.pf", System.IO.SearchOption.AllDirectories);
            if (Profile.Length == 0)
            {
                // Ensures at least one entry when the folder holds no profile. The folder is
                // rescanned right after so the new file appears.
                NewFile(".pf", PritaTix.Properties.Resources.L10MDefaultPF, Define.ProfileFolder, "Default", "");
            }
            Profile = Directory.GetFiles(Define.ProfileFolder, "*.pf", System.IO.SearchOption.AllDirectories);

            for (int a = 0; a < Profile.Length; a++)
            {
                ComboBoxItem ComboBoxItem = new ComboBoxItem();
                ComboBoxItem.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                ComboBoxItem.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                ComboBoxItem.Width = 190;
                ComboBoxItem.Height = 25;
                ComboBoxItem.MaxWidth = 190;
                ComboBoxItem.MinHeight = 190;
                ComboBoxItem.MaxHeight = 25;
                ComboBoxItem.MinHeight = 25;
                ComboBoxItem.Style = (Style)TryFindResource("TtComboBoxItemII");
                ComboBoxItem.FontSize = 14;
                
                // Replace("\\\\", "\\") collapses doubled backslashes so that the folder prefix
                // matches and can be stripped. Example: "<ProfileFolder>Game.pf" becomes "Game".
                ComboBoxItem.Content = Functions.SmallerString(Profile[a].Replace("\\\\", "\\").Replace(Define.ProfileFolder, "").Replace(".pf", ""), 28);
                ComboBoxItem.ToolTip = Profile[a].Replace("\\\\", "\\").Replace(Define.ProfileFolder, "").Replace(".pf", "");
                ProfileList.Items.Add(ComboBoxItem);
                ComboBoxItem = null;
            }

            for (int a = 0; a < ProfileList.Items.Count; a++)
            {
                // Compares the shortened label, not the ToolTip, with ProTextBox. The first match
                // is selected and the loop stops.
                if (((ComboBoxItem)ProfileList.Items[a]).Content.ToString() == ProTextBox.Text.ToString())
                {
                    windowactive = false;
                    ProfileList.SelectedIndex = a;
                    windowactive = true;
                    Mouse.OverrideCursor = Cursors.Arrow;
                    break;
                }
                // Reached only on the last item when nothing matched, and clears any previous
                // selection. ProfileList_SelectionChanged ignores an index of -1.
                if (ProfileList.Items.Count == a + 1)
                {
                    ProfileList.SelectedIndex = -1;
                }
            }
        }
        /// <summary>
        /// Same rebuild as ListProfile(), but it selects the item whose label equals SelectName
        /// instead of ProTextBox, and it seeds an empty folder from the Default1 resource.
        /// ImportB_MouseLeftButtonUp uses it to select the file it has just copied.
        /// </summary>
        void ListProfile(string SelectName)
        {
            ProfileList.Items.Clear();

            string[] Profile = System.IO.Directory.GetFiles(Define.ProfileFolder, "*.pf", System.IO.SearchOption.AllDirectories);
            if (Profile.Length == 0)
            {
                NewFile(".pf", PritaTix.Properties.Resources.Default1, Define.ProfileFolder, "Default", "");
            }
            Profile = Directory.GetFiles(Define.ProfileFolder, "*.pf", System.IO.SearchOption.AllDirectories);
            for (int a = 0; a < Profile.Length; a++)
            {
                ComboBoxItem ComboBoxItem = new ComboBoxItem();
                ComboBoxItem.VerticalAlignment = VerticalAlignment.Stretch;
                ComboBoxItem.HorizontalAlignment = HorizontalAlignment.Stretch;
                ComboBoxItem.Width = 190;
                ComboBoxItem.Height = 25;
                ComboBoxItem.MaxWidth = 190;
                ComboBoxItem.MinHeight = 190;
                ComboBoxItem.MaxHeight = 25;
                ComboBoxItem.MinHeight = 25;
                ComboBoxItem.Style = (Style)TryFindResource("TtComboBoxItemII");
                ComboBoxItem.FontSize = 14;
                ComboBoxItem.Content = Functions.SmallerString(Profile[a].Replace("\\\\", "\\").Replace(Define.ProfileFolder, "").Replace(".pf", ""), 28);
                ComboBoxItem.ToolTip = Profile[a].Replace("\\\\", "\\").Replace(Define.ProfileFolder, "").Replace(".pf", "");
                ProfileList.Items.Add(ComboBoxItem);
                ComboBoxItem = null;
            }
            for (int a = 0; a < ProfileList.Items.Count; a++)
            {
                // When this changes the index, ProfileList_SelectionChanged runs, copies the file
                // into the active profile and writes it to the device.
                if (((ComboBoxItem)ProfileList.Items[a]).Content.ToString() == SelectName)
                {
                    ProfileList.SelectedIndex = a;
                    break;
                }
                if (ProfileList.Items.Count == a + 1)
                {
                    ProfileList.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Refreshes the controls for the active profile from ProfileData. It sets the
        /// Normal/Battle radio from byte 11, LinkB from the per-profile registry flag, the eleven
        /// button labels through LoadKey, and the translated tooltips. It reads ProfileData without
        /// changing it, so callers run it after anything that changes the buffer or NowProfile.
        /// </summary>
        void ShowDeviceSetting()
        {
            // A byte 11 value below 48 (0x30) shows Normal. BattleB_Checked sets the byte's high
            // hex digit to 3 for Battle and 2 for Normal, so 0x25 shows Normal and 0x35 shows
            // Battle.
            if (EEPROM.EEPROMAddress.ProfileData[11 + 80 * Define.NowProfile] < 48)
            {
                // The shared BattleB_Checked handler is detached while the radio is set, so a
                // display refresh neither shows the Battle warning nor calls WriteProfileData.
                NormalB.Checked -= new RoutedEventHandler(BattleB_Checked);
                NormalB.IsChecked = true;
                // Reattached at once, so a user click on either radio still reaches the handler.
                NormalB.Checked += new RoutedEventHandler(BattleB_Checked);
            }
            else if (EEPROM.EEPROMAddress.ProfileData[11 + 80 * Define.NowProfile] >= 48)
            {
                BattleB.Checked -= new RoutedEventHandler(BattleB_Checked);
                BattleB.IsChecked = true;
                BattleB.Checked += new RoutedEventHandler(BattleB_Checked);
            }
            try
            {
                // Each registry level is created if missing, then reopened writable from
                // HKEY_CURRENT_USER. The path ends at Software, the vendor key, GAMING MOUSE and
                // then the model name.
                RegistryKey Folder = Registry.CurrentUser;
                Folder = Folder.OpenSubKey("Software", true);
                Folder = Folder.CreateSubKey("PelbeRex");
                Folder = Microsoft.Win32.Registry.CurrentUser;
                Folder = Folder.OpenSubKey("Software", true);
                Folder = Folder.OpenSubKey("PelbeRex", true);
                Folder = Folder.CreateSubKey("GAMING MOUSE");
                Folder = Microsoft.Win32.Registry.CurrentUser;
                Folder = Folder.OpenSubKey("Software", true);
                Folder = Folder.OpenSubKey("PelbeRex", true);
                Folder = Folder.OpenSubKey("GAMING MOUSE", true);
                Folder = Folder.CreateSubKey(Define.ModelName);
                Folder = Microsoft.Win32.Registry.CurrentUser;
                Folder = Folder.OpenSubKey("Software", true);
                Folder = Folder.OpenSubKey("PelbeRex", true);
                Folder = Folder.OpenSubKey("GAMING MOUSE", true);
                Folder = Folder.OpenSubKey(Define.ModelName, true);
                // Only profiles 0–4 have a flag. The stored string must be exactly "TRUE", as
                // LinkB_Checked writes it, for LinkB to show checked.
                switch (Define.NowProfile)
                {
                    case 0:
                        if (Folder.GetValue("Profile0LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 1:
                        if (Folder.GetValue("Profile1LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 2:
                        if (Folder.GetValue("Profile2LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 3:
                        if (Folder.GetValue("Profile3LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 4:
                        if (Folder.GetValue("Profile4LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                }

            }
            catch (SystemException)
            {
                // When the value is missing, GetValue returns null and ToString throws
                // NullReferenceException, which is a SystemException. A profile that was never
                // linked therefore shows LinkB unchecked.
                LinkB.IsChecked = false;
            }

            // Each call passes one table's five bytes, offset by 80 * NowProfile, plus the slot
            // number that LoadKey hands to the macro lookup. Table and label do not pair by number
            // (B2Byte feeds B3, B6Byte feeds B11, B10Byte feeds B6). This pairing must stay in
            // step with the ButtonNumber mapping in MButtomLeftButtonUp.
            B1.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B1Byte[0] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B1Byte[1] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B1Byte[2] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B1Byte[3] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B1Byte[4] + Define.NowProfile * 80], 0);
            B1.ToolTip = B1.Content;
            B3.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B2Byte[0] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B2Byte[1] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B2Byte[2] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B2Byte[3] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B2Byte[4] + Define.NowProfile * 80], 1);
            B3.ToolTip = B3.Content;
            B2.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B3Byte[0] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B3Byte[1] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B3Byte[2] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B3Byte[3] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B3Byte[4] + Define.NowProfile * 80], 2);
            B2.ToolTip = B2.Content;
            B4.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B4Byte[0] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B4Byte[1] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B4Byte[2] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B4Byte[3] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B4Byte[4] + Define.NowProfile * 80], 3);
            B4.ToolTip = B4.Content;
            B5.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B5Byte[0] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B5Byte[1] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B5Byte[2] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B5Byte[3] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B5Byte[4] + Define.NowProfile * 80], 4);
            B5.ToolTip = B5.Content;
            B11.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B6Byte[0] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B6Byte[1] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B6Byte[2] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B6Byte[3] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B6Byte[4] + Define.NowProfile * 80], 5);
            B11.ToolTip = B11.Content;
            B7.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B7Byte[0] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B7Byte[1] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B7Byte[2] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B7Byte[3] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B7Byte[4] + Define.NowProfile * 80], 6);
            B7.ToolTip = B7.Content;
            B9.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B8Byte[0] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B8Byte[1] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B8Byte[2] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B8Byte[3] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B8Byte[4] + Define.NowProfile * 80], 7);
            B9.ToolTip = B9.Content;
            B8.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B9Byte[0] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B9Byte[1] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B9Byte[2] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B9Byte[3] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B9Byte[4] + Define.NowProfile * 80], 8);
            B8.ToolTip = B8.Content;
            B6.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B10Byte[0] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B10Byte[1] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B10Byte[2] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B10Byte[3] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B10Byte[4] + Define.NowProfile * 80], 9);
            B6.ToolTip = B6.Content;
            B10.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B11Byte[0] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B11Byte[1] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B11Byte[2] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B11Byte[3] + Define.NowProfile * 80], EEPROM.EEPROMAddress.ProfileData[B11Byte[4] + Define.NowProfile * 80], 10);
            B10.ToolTip = B10.Content;

            // Tooltip texts are read from MainPage.Language at refresh time, so they follow a
            // language change on the next refresh.
            Profile1B.ToolTip = MainPage.Language.Text042;
            Profile2B.ToolTip = MainPage.Language.Text043;
            Profile3B.ToolTip = MainPage.Language.Text044;
            Profile4B.ToolTip = MainPage.Language.Text045;
            Profile5B.ToolTip = MainPage.Language.Text046;

            ApplyB.ToolTip = MainPage.Language.Text068;
            CancelB.ToolTip = MainPage.Language.Text161;
            OKB.ToolTip = MainPage.Language.Text067;

        }

        /// <summary>
        /// Runs on the UI thread every 200 ms. While the loader thread is Running, it shows the
        /// next of twelve loading frames and returns. Once the thread is Aborted or Stopped
        /// (LoadProfileData ends by aborting itself), it stops the timer and checks the radio for
        /// NowProfile. It then waits 500 ms, hides the image, re-enables MainG and reselects the
        /// list entry that matches ProTextBox. Other states, such as Unstarted or WaitSleepJoin,
        /// match neither branch.
        /// </summary>
        private void LIMG_Tick(object sender, EventArgs e)
        {

            if (ReadWriteThread.ThreadState == System.Threading.ThreadState.Running)
            {
                // Conuter picks the frame: 0 shows Load_1 and so on up to 10 for Load_11. At 11 it
                // shows Load_12 and sets Conuter to -1, which the increment below turns back to 0.
                switch (Conuter)
                {

                    case 0:
                        LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_1.png"));
                        break;
                    case 1:
                        LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_2.png"));
                        break;
                    case 2:
                        LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_3.png"));
                        break;
                    case 3:
                        LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_4.png"));
                        break;
                    case 4:
                        LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_5.png"));
                        break;
                    case 5:
                        LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_6.png"));
                        break;
                    case 6:
                        LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_7.png"));
                        break;
                    case 7:
                        LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_8.png"));
                        break;
                    case 8:
                        LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_9.png"));
                        break;
                    case 9:
                        LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_10.png"));
                        break;
                    case 10:
                        LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_11.png"));
                        break;
                    case 11:
                        Conuter = -1;
                        LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_12.png"));
                        break;
                }
                Conuter++;
                return;
            }
            else if (ReadWriteThread.ThreadState == System.Threading.ThreadState.Aborted || ReadWriteThread.ThreadState == System.Threading.ThreadState.Stopped)
            {
                LIMG.Stop();
                // Checks the radio for the profile the device reported. A NowProfile outside 0–4
                // checks no radio.
                switch (Define.NowProfile)
                {
                    case 0:
                        Profile1B.IsChecked = true;
                        break;
                    case 1:
                        Profile2B.IsChecked = true;
                        break;
                    case 2:
                        Profile3B.IsChecked = true;
                        break;
                    case 3:
                        Profile4B.IsChecked = true;
                        break;
                    case 4:
                        Profile5B.IsChecked = true;
                        break;
                }
                Functions.DelayTime(500);
                // Clearing Source and hiding the image ends the animation that the timer drew.
                Limg.Source = null;
                Limg.Visibility = System.Windows.Visibility.Hidden;
                // ReadP disabled MainG, and it stays disabled until here, so no edit can reach the
                // buffers while the thread is still filling them.
                MainG.IsEnabled = true;
                for (int a = 0; a < ProfileList.Items.Count; a++)
                {
                    if (((ComboBoxItem)ProfileList.Items[a]).Content.ToString() == ProTextBox.Text.ToString())
                    {
                        windowactive = false;
                        ProfileList.SelectedIndex = a;
                        windowactive = true;
                        ApplyB.IsEnabled = false;
                        OKB.IsEnabled = false;
                        Mouse.OverrideCursor = Cursors.Arrow;
                        break;
                    }
                    if (ProfileList.Items.Count == a + 1)
                    {
                        ProfileList.SelectedIndex = -1;
                    }
                }
            }
            // Skipped by the return above while the thread runs. Every other tick, including the
            // final one, disables Apply and OK, so no edit is pending after a load.
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;

        }

        /// <summary>
        /// Turns a button's stored assignment into display text. Data1 is the assignment type and
        /// picks the branch. Data2 and Data3 refine types 0x00–0x03, and Data4 and Data5 do not
        /// affect the text. ButtonNum matters only for type 0x06, where it selects the macro name
        /// of that slot in the active profile. Most fixed texts pass through ReturnToolTipMultiLan
        /// for translation. Types with no text return an empty string, and any type from 0x16
        /// upward returns "Disable".
        /// </summary>
        string LoadKey(byte Data1, byte Data2, byte Data3, byte Data4, byte Data5, int ButtonNum)
        {
            string ReturnString = "";
            switch (Data1)
            {
                case 0x00:
                    // Type 0x00 covers the wheel: Data2 0 is up and 1 is down. Any other Data2
                    // yields an empty label.
                    switch (Data2)
                    {
                        case 0x00:
                            ReturnString = MainPage.Language.ReturnToolTipMultiLan("Scroll Up");
                            break;
                        case 0x01:
                            ReturnString = MainPage.Language.ReturnToolTipMultiLan("Scroll Down");
                            break;
                    }
                    return ReturnString;
                case 0x01:
                    // Type 0x01 expects one mouse-button bit in Data2: 0x01, 0x02, 0x04, 0x08 or
                    // 0x10. A combination of bits matches no case and gives an empty label.
                    switch (Data2)
                    {
                        case 0x01:
                            ReturnString = MainPage.Language.ReturnToolTipMultiLan("Click");
                            break;
                        case 0x02:
                            ReturnString = MainPage.Language.ReturnToolTipMultiLan("Right Button");
                            break;
                        case 0x04:
                            ReturnString = MainPage.Language.ReturnToolTipMultiLan("Scroll Button");
                            break;
                        case 0x08:
                            ReturnString = MainPage.Language.ReturnToolTipMultiLan("Backward");
                            break;
                        case 0x10:
                            ReturnString = MainPage.Language.ReturnToolTipMultiLan("Forward");
                            break;
                    }
                    return ReturnString;
                case 0x02:
                    // Type 0x02 is a key, with Data2 read as a bit value. Data2 0 looks up key
                    // code Data3 through Macro.GetKeyData, except 0x3E, which has its own text.
                    // Each single-bit Data2 first checks a few listed Data3 values. Otherwise it
                    // shows fixed key code 0x70 plus the bit position, from 0x01→0x70 up to
                    // 0x80→0x77. Example: Data2 0x01 with Data3 0x06 gives Copy, and with any
                    // other Data3 the text for code 0x70.
                    switch (Data2)
                    {
                        case 0x00:
                            if (Data3 == 0x3E)
                            {
                                ReturnString = MainPage.Language.ReturnToolTipMultiLan("Web Browser refresh");
                            }
                            else
                            {
                                ReturnString = MainPage.Language.ReturnToolTipMultiLan(MainPage.Macro.GetKeyData(Data3)[0]);
                            }

                            break;
                        case 0x01:
                            if (Data3 == 0x06)
                            {
                                ReturnString = MainPage.Language.ReturnToolTipMultiLan("Copy");
                            }
                            else if (Data3 == 0x19)
                            {
                                ReturnString = MainPage.Language.ReturnToolTipMultiLan("Paste");
                            }
                            else
                            {
                                ReturnString = MainPage.Macro.GetKeyData(0x70)[0]; //寫死
                            }
                            break;
                        case 0x02:
                            ReturnString = MainPage.Macro.GetKeyData(0x71)[0]; //寫死
                            break;
                        case 0x04:
                            if (Data3 == 0x4A)
                            {
                                ReturnString = MainPage.Language.ReturnToolTipMultiLan("Web Browser Home");
                            }
                            else if (Data3 == 0x2B)
                            {
                                ReturnString = MainPage.Language.ReturnToolTipMultiLan("Alt-Tab");
                            }
                            else
                            {
                                ReturnString = MainPage.Macro.GetKeyData(0x72)[0]; //寫死
                            }

                            break;
                        case 0x08:
                            if (Data3 == 0x07)
                            {
                                ReturnString = MainPage.Language.ReturnToolTipMultiLan("Show Desktop");
                            }
                            else
                            {
                                ReturnString = MainPage.Macro.GetKeyData(0x73)[0]; //寫死
                            }
                            break;
                        case 0x10:
                            ReturnString = MainPage.Macro.GetKeyData(0x74)[0]; //寫死
                            break;
                        case 0x20:
                            ReturnString = MainPage.Macro.GetKeyData(0x75)[0]; //寫死
                            break;
                        case 0x40:
                            ReturnString = MainPage.Macro.GetKeyData(0x76)[0]; //寫死
                            break;
                        case 0x80:
                            ReturnString = MainPage.Macro.GetKeyData(0x77)[0]; //寫死
                            break;
                    }
                    return ReturnString;
                case 0x03:
                    // Type 0x03 is keyed first by Data3 (0, 1 or 2) and then by Data2, and pairs
                    // not listed leave the label empty. Example: Data3 0 with Data2 233 is Volume
                    // Up, while Data3 1 with Data2 233 gives an empty label.
                    switch (Data3)
                    {
                        case 0:
                            switch (Data2)
                            {
                                case 234:
                                    ReturnString = MainPage.Language.ReturnToolTipMultiLan("Volume Down");
                                    break;
                                case 233:
                                    ReturnString = MainPage.Language.ReturnToolTipMultiLan("Volume Up");
                                    break;
                                case 181:
                                    ReturnString = MainPage.Language.ReturnToolTipMultiLan("Next Track");
                                    break;
                                case 182:
                                    ReturnString = MainPage.Language.ReturnToolTipMultiLan("Prev Track");
                                    break;
                                case 205:
                                    ReturnString = MainPage.Language.ReturnToolTipMultiLan("Play/ Pause");
                                    break;
                            }
                            break;
                        case 0x01:
                            if (Data2 == 131)
                            {
                                ReturnString = MainPage.Language.ReturnToolTipMultiLan("Media Player");
                            }
                            break;
                        case 0x02:
                            if (Data2 == 0x23)
                            {
                                ReturnString = MainPage.Language.ReturnToolTipMultiLan("Web Browser");
                            }
                            break;
                    }
                    return ReturnString;
                case 0x04:
                    ReturnString = MainPage.Language.ReturnToolTipMultiLan("Double Click");
                    return ReturnString;
                // Types 0x05, 0x07, 0x08, 0x0F and 0x11–0x14 produce an empty label rather than
                // Disable.
                case 0x05:
                    return ReturnString;
                case 0x06:
                    // The macro name comes from L10MGetMacro for the active profile and this slot,
                    // which is why ShowDeviceSetting passes a slot number with every call.
                    ReturnString = MainPage.Functions.L10MGetMacro(Define.NowProfile, ButtonNum)[0];
                    return ReturnString;
                case 0x07:
                    return ReturnString;
                case 0x08:
                    return ReturnString;
                case 0x09:
                    ReturnString = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Up");
                    return ReturnString;
                case 0x0A:
                    ReturnString = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Down");
                    return ReturnString;
                case 0x0B:
                    ReturnString = MainPage.Language.ReturnToolTipMultiLan("Rotate [+]");
                    return ReturnString;
                case 0x0C:
                    ReturnString = MainPage.Language.ReturnToolTipMultiLan("Rotate [-]");
                    return ReturnString;
                case 0x0D:
                    ReturnString = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [+]");
                    return ReturnString;
                case 0x0E:
                    ReturnString = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [-]");
                    return ReturnString;
                case 0x0F:
                    return ReturnString;
                case 0x10:
                    ReturnString = MainPage.Language.ReturnToolTipMultiLan("Temporary");
                    return ReturnString;
                case 0x11:
                    return ReturnString;
                case 0x12:
                    return ReturnString;
                case 0x13:
                    return ReturnString;
                case 0x14:
                    return ReturnString;
                case 0x15:
                    ReturnString = MainPage.Language.ReturnToolTipMultiLan("On The Fly");
                    return ReturnString;
                // Covers every type from 0x16 to 0xFF.
                default:
                    ReturnString = MainPage.Language.ReturnToolTipMultiLan("Disable");
                    return ReturnString;
            }
        }
        /// <summary>
        /// Runs on ReadWriteThread and fills both buffers from the device one byte at a time, so it
        /// must not touch any WPF control. Bytes 0–399 (the profile blocks) come from device
        /// addresses 0x100–0x1EF and then 0x200–0x29F, skipping 0x1F0–0x1FF. Bytes 400–719 (the
        /// name blocks) come from 0x3B00–0x3C3F. The 2816-byte areas from 720 on are not read here.
        /// Each byte takes one 0xdf request and one GetFeature, so a load makes 720 request/reply
        /// pairs.
        /// </summary>
        void LoadProfileData()
        {
            byte[] RData = new byte[9];

            for (int a = 0; a < 0x190; a++)
            {
                // Example: a = 240 gives 0x1F0, which becomes 0x200 after adding 0x10, and a = 399
                // gives 0x29F. WriteProfileData applies the same jump (x + 256 >= 496), and the
                // two must stay identical.
                if (0x100 + a >= 0x1F0)
                {
                    // The address is split into a low byte (% 0x100) at [2] and a high byte (/
                    // 0x100) at [4]. For 0x200, the report carries 0x00 and 0x02.
                    Functions.SetFeature(new byte[5] { 0x00, 0xdf, (byte)((0x100 + a + 0x10) % 0x100), 0x00, (byte)((0x100 + a + 0x10) / 0x100) }, Define.MouseDevice, 9);
                }
                else
                {
                    Functions.SetFeature(new byte[5] { 0x00, 0xdf, (byte)((0x100 + a) % 0x100), 0x00, (byte)((0x100 + a) / 0x100) }, Define.MouseDevice, 9);
                }
                // Each request is followed by its GetFeature before the next address is selected.
                RData = Functions.GetFeature(0, Define.MouseDevice, 9);
                // Only reply byte [2] is kept. Writing it into both buffers marks the byte as
                // unchanged for WriteProfileData.
                EEPROM.EEPROMAddress.ProfileData[a] = RData[2];
                EEPROM.EEPROMAddress.ProfileDataTemp[a] = RData[2];
            }
            for (int a = 0; a < 0x140; a++)
            {
                // 0x3B00 is 15104, the same base WriteProfileData uses for the name blocks.
                Functions.SetFeature(new byte[5] { 0x00, 0xdf, (byte)((0x3B00 + a) % 0x100), 0x00, (byte)((0x3B00 + a) / 0x100) }, Define.MouseDevice, 9);
                RData = Functions.GetFeature(0, Define.MouseDevice, 9);
                EEPROM.EEPROMAddress.ProfileData[a + 0x190] = RData[2];
                EEPROM.EEPROMAddress.ProfileDataTemp[a + 0x190] = RData[2];
            }
            // Ending with Abort leaves the thread Aborted, which LIMG_Tick accepts alongside
            // Stopped as the signal that loading is over.
            ReadWriteThread.Abort();
        }
        /// <summary>
        /// Window-message hook installed in Window_Loaded. Other processes can find this window
        /// through the L10MHandle registry value. Message 0xFFFF checks the profile radio given in
        /// wParam (0–4). Message 0x00FF carries a sub-code in wParam and a value in lParam: 0x1A4
        /// selects a profile, and 0x2A4 sets bits 0 and 1 of the active profile's first byte. Every
        /// 0x00FF message is then posted on to the first owned window. The hook never sets handled
        /// and returns zero, so WPF still processes each message.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (Msg == 0xFFFF)
            {
                // A wParam outside 0–4 checks no radio, and only the cursor changes.
                Cursor = System.Windows.Input.Cursors.Wait; int ProfileNumber = (int)wParam;
                switch (ProfileNumber)
                {
                    case 0:
                        Profile1B.IsChecked = true;
                        break;
                    case 1:
                        Profile2B.IsChecked = true;
                        break;
                    case 2:
                        Profile3B.IsChecked = true;
                        break;
                    case 3:
                        Profile4B.IsChecked = true;
                        break;
                    case 4:
                        Profile5B.IsChecked = true;
                        break;
                }
                Cursor = null;
            }

            if (Msg == 0x000FF)
            {
                // lParam is formatted as eight hex digits so that parts can be cut out by
                // position. For lParam 0x00001200, the string is "00001200".
                string printValue = string.Format("{0:X8}", (int)lParam);
                switch ((int)wParam)
                {
                    case 0x1A4:
                        Cursor = System.Windows.Input.Cursors.Wait;
                        // The fifth hex digit is the profile: "00001200".Substring(4, 1) is "1",
                        // so NowProfile becomes 1 before its radio is checked. A digit above 4
                        // leaves NowProfile outside 0–4, and no radio is checked.
                        Define.NowProfile = Convert.ToByte(printValue.Substring(4, 1), 16);
                        MainG.IsEnabled = false;
                        switch (Define.NowProfile)
                        {
                            case 0:
                                Profile1B.IsChecked = true;
                                break;
                            case 1:
                                Profile2B.IsChecked = true;
                                break;
                            case 2:
                                Profile3B.IsChecked = true;
                                break;
                            case 3:
                                Profile4B.IsChecked = true;
                                break;
                            case 4:
                                Profile5B.IsChecked = true;
                                break;
                        }
                        MainG.IsEnabled = true;
                        Cursor = null;
                        break;
                    case 0x2A4:
                        Cursor = Cursors.Wait;
                        // Digits five and six form the value. "00000300" gives 0x03, which sets
                        // bits 0 and 1 to "1". 0x01 sets only bit 0, 0x02 only bit 1, and 0x00
                        // clears both, while other values change nothing. Only ProfileData changes
                        // here: nothing is sent to the device or redrawn.
                        switch (Convert.ToByte(printValue.Substring(4, 2), 16))
                        {
                            case 0x00:
                                EEPROM.EEPROMAddress.ProfileData[0x00 + 80 * Define.NowProfile] = Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0x00 + 80 * Define.NowProfile], 0, "0");
                                EEPROM.EEPROMAddress.ProfileData[0x00 + 80 * Define.NowProfile] = Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0x00 + 80 * Define.NowProfile], 1, "0");
                                break;
                            case 0x01:
                                EEPROM.EEPROMAddress.ProfileData[0x00 + 80 * Define.NowProfile] = Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0x00 + 80 * Define.NowProfile], 0, "1");
                                EEPROM.EEPROMAddress.ProfileData[0x00 + 80 * Define.NowProfile] = Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0x00 + 80 * Define.NowProfile], 1, "0");
                                break;
                            case 0x02:
                                EEPROM.EEPROMAddress.ProfileData[0x00 + 80 * Define.NowProfile] = Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0x00 + 80 * Define.NowProfile], 0, "0");
                                EEPROM.EEPROMAddress.ProfileData[0x00 + 80 * Define.NowProfile] = Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0x00 + 80 * Define.NowProfile], 1, "1");
                                break;
                            case 0x03:
                                EEPROM.EEPROMAddress.ProfileData[0x00 + 80 * Define.NowProfile] = Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0x00 + 80 * Define.NowProfile], 0, "1");
                                EEPROM.EEPROMAddress.ProfileData[0x00 + 80 * Define.NowProfile] = Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0x00 + 80 * Define.NowProfile], 1, "1");
                                break;
                        }
                        MainG.IsEnabled = true;
                        Cursor = null;
                        break;
                }

                //傳給OSD
                if (OwnedWindows.Count > 0)
                {
                    // PostMessage queues the same message number and parameters to the first owned
                    // window without waiting for it to handle them.
                    NativeMethods.PostMessage(new WindowInteropHelper(OwnedWindows[0]).Handle, 0xFF, wParam, lParam);
                }
            }

            return IntPtr.Zero;
        }
        /// <summary>
        /// Installs the message hook and stores this window's handle as the L10MHandle value under
        /// the GAMING MOUSE registry key, so another process can address messages to WndProc. Both
        /// steps need the Win32 handle, which exists by the time Loaded is raised.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            // AddHook lets WndProc see the messages sent to this window before WPF handles them.
            source.AddHook(new HwndSourceHook(WndProc));
            RegistryKey Folder = Registry.CurrentUser;
            Folder = Folder.OpenSubKey("Software", true);
            Folder = Folder.CreateSubKey("PelbeRex");
            Folder = Registry.CurrentUser;
            Folder = Folder.OpenSubKey("Software", true);
            Folder = Folder.OpenSubKey("PelbeRex", true);
            Folder = Folder.CreateSubKey("GAMING MOUSE");
            Folder = Microsoft.Win32.Registry.CurrentUser;
            Folder = Folder.OpenSubKey("Software", true);
            Folder = Folder.OpenSubKey("PelbeRex", true);
            Folder = Folder.OpenSubKey("GAMING MOUSE", true);
            // SetValue is given an IntPtr, which is not one of the registry's numeric types, so it
            // is stored in its string form.
            Folder.SetValue("L10MHandle", new WindowInteropHelper(this).Handle);
        }
        /// <summary>
        /// Closes owned dialogs, stops the animation and aborts the loader if it is still running.
        /// An exception from Abort is swallowed so that closing goes on.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            WindowCollection windows = OwnedWindows;
            for (int a = 0; a < windows.Count; a++)
            {
                windows[a].Close();
            }
            LIMG.Stop();
            if (ReadWriteThread != null)
            {
                if (ReadWriteThread.ThreadState == System.Threading.ThreadState.Running)
                {
                    try
                    {
                        ReadWriteThread.Abort();
                    }
                    catch (Exception ex)
                    {

                    }

                }
            }
        }


        /// <summary>
        /// Restores full opacity on activation when no owned window is open, or when the first
        /// owned window already has a DialogResult. If reading that result throws, opacity is
        /// restored as well. The windowactive flag is set to true each time.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            if (OwnedWindows.Count > 0)
            {
                try
                {
                    if (OwnedWindows[0].DialogResult.HasValue)
                    {
                        this.Opacity = 1;
                    }
                }
                catch (Exception E)
                {
                    this.Opacity = 1;
                }
            }
            else
            {
                this.Opacity = 1;
            }
            windowactive = true;
        }

        /// <summary>
        /// Records the pointer for the drag check and copies the window position to Define.Top and
        /// Define.Left.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = Mouse.GetPosition(this);
            Define.Top = this.Top;
            Define.Left = this.Left;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only the strip above y = 45 and left of x = 1048 starts a drag. DragMove throws
                // InvalidOperationException when the left button is not down, and that exception
                // is ignored.
                if (WindowMouseXY.X < 1048 && WindowMouseXY.Y < 45)
                {
                    this.DragMove();
                }
            }
            catch (System.InvalidOperationException E)
            {
            }

        }
        private void MouseDownHandle(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops it from bubbling up to parent handlers such as the
            // window's drag handler.
            e.Handled = true;
        }
        /// <summary>
        /// Hover effect for the eleven button labels. It lights the label, draws the matching
        /// leader line in MouseLine, and sets the window background to BackGround, BackGroundSide1
        /// or BackGroundSide2, depending on the button.
        /// </summary>
        private void MButtonEnter(object sender, MouseEventArgs e)
        {
            if (((Label)sender).Name == "B1")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png"), Color1);
                LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10M/L10M-Line1.png"), Color1);
                LabelSet.BackGround(this, new System.Uri("pack://application:,,,/Resources/L10M/BackGround.png"));
            }
            else if (((Label)sender).Name == "B2")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png"), Color1);
                LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10M/L10M-Line2.png"), Color1);
                LabelSet.BackGround(this, new System.Uri("pack://application:,,,/Resources/L10M/BackGround.png"));
            }
            else if (((Label)sender).Name == "B3")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png"), Color1);
                LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10M/L10M-Line3.png"), Color1);
                LabelSet.BackGround(this, new System.Uri("pack://application:,,,/Resources/L10M/BackGround.png"));
            }
            else if (((Label)sender).Name == "B4")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png"), Color1);
                LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10M/D219-Line4.png"), Color1);
                LabelSet.BackGround(this, new System.Uri("pack://application:,,,/Resources/L10M/BackGroundSide1.png"));
            }
            else if (((Label)sender).Name == "B5")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png"), Color1);
                LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10M/D219-Line5.png"), Color1);
                LabelSet.BackGround(this, new System.Uri("pack://application:,,,/Resources/L10M/BackGroundSide1.png"));
            }
            else if (((Label)sender).Name == "B6")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/L10M/ButtonU_ON.png"), Color1);
                LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10M/D219-LineU.png"), Color1);
                LabelSet.BackGround(this, new System.Uri("pack://application:,,,/Resources/L10M/BackGroundSide1.png"));
            }
            else if (((Label)sender).Name == "B7")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/L10M/ButtonR_ON.png"), Color1);
                LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10M/D219-LineR.png"), Color1);
                LabelSet.BackGround(this, new System.Uri("pack://application:,,,/Resources/L10M/BackGroundSide1.png"));
            }
            else if (((Label)sender).Name == "B8")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png"), Color1);
                LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10M/L10M-Line8.png"), Color1);
                LabelSet.BackGround(this, new System.Uri("pack://application:,,,/Resources/L10M/BackGroundSide2.png"));
            }
            else if (((Label)sender).Name == "B9")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png"), Color1);
                LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10M/L10M-Line9.png"), Color1);
                LabelSet.BackGround(this, new System.Uri("pack://application:,,,/Resources/L10M/BackGroundSide2.png"));
            }
            else if (((Label)sender).Name == "B10")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/L10M/ButtonD_ON.png"), Color1);
                LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10M/D219-LineD.png"), Color1);
                LabelSet.BackGround(this, new System.Uri("pack://application:,,,/Resources/L10M/BackGroundSide1.png"));
            }
            else if (((Label)sender).Name == "B11")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/L10M/ButtonL_ON.png"), Color1);
                LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10M/D219-LineL.png"), Color1);
                LabelSet.BackGround(this, new System.Uri("pack://application:,,,/Resources/L10M/BackGroundSide1.png"));
            }
        }
        /// <summary>
        /// Resets only the label image and MouseLine. The window background chosen by MButtonEnter
        /// stays until the next hover.
        /// </summary>
        private void MButtonLeave(object sender, MouseEventArgs e)
        {
            if (((Label)sender).Name == "B1")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png"), Color1);
            }
            else if (((Label)sender).Name == "B2")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png"), Color1);
            }
            else if (((Label)sender).Name == "B3")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png"), Color1);
            }
            else if (((Label)sender).Name == "B4")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png"), Color1);
            }
            else if (((Label)sender).Name == "B5")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png"), Color1);
            }
            else if (((Label)sender).Name == "B6")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/L10M/ButtonU_OFF.png"), Color1);
            }
            else if (((Label)sender).Name == "B7")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/L10M/ButtonR_OFF.png"), Color1);
            }
            else if (((Label)sender).Name == "B8")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png"), Color1);
            }
            else if (((Label)sender).Name == "B9")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png"), Color1);
            }
            else if (((Label)sender).Name == "B10")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/L10M/ButtonD_OFF.png"), Color1);
            }
            else if (((Label)sender).Name == "B11")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/L10M/ButtonL_OFF.png"), Color1);
            }
            MouseLine.Background = null;
        }

        /// <summary>
        /// Opens the assignment dialog for the clicked button, then re-checks the profile radio and
        /// refreshes. The dialog receives the ProfileData array itself, not a copy. A true result
        /// only enables Apply and OK, and nothing reaches the device until WriteProfileData runs.
        /// </summary>
        private void MButtomLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Applies only when the label shows Text001. It counts slots whose type byte and first
            // data byte are both 0x01, the pair LoadKey shows as Click. Example: if only B1 has
            // 0x01/0x01 (bytes 14 and 25), DCNumber is 1, a message appears and the dialog does
            // not open.
            if (((Label)sender).Content.ToString() == MainPage.Language.Text001)
            {
                int DCNumber = 0;
                if (EEPROM.EEPROMAddress.ProfileData[14 + Define.NowProfile * 80] == 0x01 && EEPROM.EEPROMAddress.ProfileData[25 + Define.NowProfile * 80] == 0x01)
                {
                    DCNumber++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[15 + Define.NowProfile * 80] == 0x01 && EEPROM.EEPROMAddress.ProfileData[29 + Define.NowProfile * 80] == 0x01)
                {
                    DCNumber++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[16 + Define.NowProfile * 80] == 0x01 && EEPROM.EEPROMAddress.ProfileData[33 + Define.NowProfile * 80] == 0x01)
                {
                    DCNumber++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[17 + Define.NowProfile * 80] == 0x01 && EEPROM.EEPROMAddress.ProfileData[37 + Define.NowProfile * 80] == 0x01)
                {
                    DCNumber++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[18 + Define.NowProfile * 80] == 0x01 && EEPROM.EEPROMAddress.ProfileData[41 + Define.NowProfile * 80] == 0x01)
                {
                    DCNumber++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[19 + Define.NowProfile * 80] == 0x01 && EEPROM.EEPROMAddress.ProfileData[45 + Define.NowProfile * 80] == 0x01)
                {
                    DCNumber++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[20 + Define.NowProfile * 80] == 0x01 && EEPROM.EEPROMAddress.ProfileData[49 + Define.NowProfile * 80] == 0x01)
                {
                    DCNumber++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[21 + Define.NowProfile * 80] == 0x01 && EEPROM.EEPROMAddress.ProfileData[53 + Define.NowProfile * 80] == 0x01)
                {
                    DCNumber++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[22 + Define.NowProfile * 80] == 0x01 && EEPROM.EEPROMAddress.ProfileData[57 + Define.NowProfile * 80] == 0x01)
                {
                    DCNumber++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[23 + Define.NowProfile * 80] == 0x01 && EEPROM.EEPROMAddress.ProfileData[61 + Define.NowProfile * 80] == 0x01)
                {
                    DCNumber++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[24 + Define.NowProfile * 80] == 0x01 && EEPROM.EEPROMAddress.ProfileData[65 + Define.NowProfile * 80] == 0x01)
                {
                    DCNumber++;
                }
                if (DCNumber == 1)
                {
                    Functions.ShowPopOneWindow(MainPage.Language.Text106, MainPage.Language.Text101, this);
                    return;
                }
            }
            // Maps the label to the slot index used by the byte tables and by LoadKey's ButtonNum.
            // The order does not follow the label numbers (B2 is slot 2, B3 slot 1, B11 slot 5)
            // and must match ShowDeviceSetting.
            int ButtonNumber = 0;
            if (((Label)sender).Name == "B1")
            {
                ButtonNumber = 0;
            }
            else if (((Label)sender).Name == "B2")
            {
                ButtonNumber = 2;
            }
            else if (((Label)sender).Name == "B3")
            {
                ButtonNumber = 1;
            }
            else if (((Label)sender).Name == "B4")
            {
                ButtonNumber = 3;
            }
            else if (((Label)sender).Name == "B5")
            {
                ButtonNumber = 4;
            }
            else if (((Label)sender).Name == "B6")
            {
                ButtonNumber = 9;
            }
            else if (((Label)sender).Name == "B7")
            {
                ButtonNumber = 6;
            }
            else if (((Label)sender).Name == "B8")
            {
                ButtonNumber = 8;
            }
            else if (((Label)sender).Name == "B9")
            {
                ButtonNumber = 7;
            }
            else if (((Label)sender).Name == "B10")
            {
                ButtonNumber = 10;
            }
            else if (((Label)sender).Name == "B11")
            {
                ButtonNumber = 5;
            }
            // A false result leaves Apply and OK as they were, so earlier edits stay pending.
            if (Functions.ShowWindow(new ButtonAssBackGround(EEPROM.EEPROMAddress.ProfileData, ButtonNumber), this))
            {
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }
            // Re-checks the active profile's radio before the refresh. If it is already checked,
            // WPF raises no Checked event.
            switch (Define.NowProfile)
            {
                case 0:
                    Profile1B.IsChecked = true;
                    break;
                case 1:
                    Profile2B.IsChecked = true;
                    break;
                case 2:
                    Profile3B.IsChecked = true;
                    break;
                case 3:
                    Profile4B.IsChecked = true;
                    break;
                case 4:
                    Profile5B.IsChecked = true;
                    break;
            }
            // The refresh shows any assignment the dialog wrote into ProfileData.
            ShowDeviceSetting();
        }

        /// <summary>
        /// Hover images for the title-bar buttons, chosen by the sender's Name. Any other name
        /// changes nothing.
        /// </summary>
        private void CloseB_MouseEnter(object sender, MouseEventArgs e)
        {
            Label CloseButton = (Label)sender;
            if (CloseButton.Name == "CloseB")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/CloseON.png"), Color1);
            }
            else if (CloseButton.Name == "HelpB")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/HelpON.png"), Color1);
            }
            else if (CloseButton.Name == "WebB")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/WebON.png"), Color1);
            }
            else if (CloseButton.Name == "RestoreB")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/RestoreON.png"), Color1);
            }
            else if (CloseButton.Name == "Setting")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/Setting_D.png"), Color1);
            }

        }

        /// <summary>
        /// Puts back the normal images for the same title-bar buttons.
        /// </summary>
        private void CloseB_MouseLeave(object sender, MouseEventArgs e)
        {
            Label CloseButton = (Label)sender;
            if (CloseButton.Name == "CloseB")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/CloseOFF.png"), Color1);
            }
            else if (CloseButton.Name == "HelpB")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/HelpOFF.png"), Color1);
            }
            else if (CloseButton.Name == "WebB")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/WebOFF.png"), Color1);
            }
            else if (CloseButton.Name == "RestoreB")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/RestoreOFF.png"), Color1);
            }
            else if (CloseButton.Name == "Setting")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/Setting_N.png"), Color1);
            }
        }

        /// <summary>
        /// Opens the language dialog modally. Setting Lan.SelectedIndex to -1 and back raises
        /// SelectionChanged even when the index does not change, so Lan_SelectionChanged applies
        /// the texts again. On OK, the index then moves to the language Functions.LanNumberReturn
        /// reports.
        /// </summary>
        private void Setting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Language Win = new Language();
            Win.Owner = this;
            Win.ShowDialog();
            if ((bool)Win.DialogResult)
            {
                int Number = Functions.LanNumberReturn();
                int nowIndex = Lan.SelectedIndex;
                Lan.SelectedIndex = -1;
                Lan.SelectedIndex = nowIndex;
                Lan.SelectedIndex = Number;
            }
            else
            {
                int nowIndex = Lan.SelectedIndex;
                Lan.SelectedIndex = -1;
                Lan.SelectedIndex = nowIndex;
            }
        }

        /// <summary>
        /// Hover images for the profile file buttons, chosen by the sender's Name.
        /// </summary>
        private void FileB_MouseEnter(object sender, MouseEventArgs e)
        {
            Label MButtonB = (Label)sender;
            if (MButtonB.Name == "FileB")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/FileOFF.png"), Color1);
            }
            else if (MButtonB.Name == "DeleteB")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/deleteON.png"), Color1);
            }
            else if (MButtonB.Name == "CopyB")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/copyON.png"), Color1);
            }
            else if (MButtonB.Name == "ImportB")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/importON.png"), Color1);
            }
            else if (MButtonB.Name == "ExportB")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/exportON.png"), Color1);
            }
        }

        /// <summary>
        /// Counterpart of FileB_MouseEnter for the same five names.
        /// </summary>
        private void FileB_MouseLeave(object sender, MouseEventArgs e)
        {
            Label MButtonB = (Label)sender;
            if (MButtonB.Name == "FileB")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/FileON.png"), Color1);
            }
            else if (MButtonB.Name == "DeleteB")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/deleteOFF.png"), Color1);
            }
            else if (MButtonB.Name == "CopyB")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/copyOFF.png"), Color1);
            }
            else if (MButtonB.Name == "ImportB")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/importOFF.png"), Color1);
            }
            else if (MButtonB.Name == "ExportB")
            {
                LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/exportOFF.png"), Color1);
            }
        }

        private void PerformaceB_MouseEnter(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/PerformaceON.png"), Color1);
        }

        private void PerformaceB_MouseLeave(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/PerformaceOFF.png"), Color1);
        }

        /// <summary>
        /// Shared hover handler with two independent if-chains. A ProfileNBT element lights the
        /// background of the matching ProfileNB radio, and ApplyB, CancelB and OKB light
        /// themselves.
        /// </summary>
        private void Profile1BT_MouseEnter(object sender, MouseEventArgs e)
        {
            Control ControlTag = (Control)sender;
            if (ControlTag.Name == "Profile1BT")
            {
                LabelSet.BackGround(Profile1B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (ControlTag.Name == "Profile2BT")
            {
                LabelSet.BackGround(Profile2B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (ControlTag.Name == "Profile3BT")
            {
                LabelSet.BackGround(Profile3B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (ControlTag.Name == "Profile4BT")
            {
                LabelSet.BackGround(Profile4B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (ControlTag.Name == "Profile5BT")
            {
                LabelSet.BackGround(Profile5B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            if (ControlTag.Name == "ApplyB")
            {
                LabelSet.BackGround(ApplyB, new System.Uri("pack://application:,,,/Resources/VENTUSXOP/MainApplyON.png"), Color1);
            }
            else if (ControlTag.Name == "CancelB")
            {
                LabelSet.BackGround(CancelB, new System.Uri("pack://application:,,,/Resources/VENTUSXOP/MainCancelON.png"), Color1);
            }
            else if (ControlTag.Name == "OKB")
            {
                LabelSet.BackGround(OKB, new System.Uri("pack://application:,,,/Resources/VENTUSXOP/MainOKON.png"), Color1);
            }
        }

        /// <summary>
        /// Counterpart of Profile1BT_MouseEnter for the same names.
        /// </summary>
        private void Profile1BT_MouseLeave(object sender, MouseEventArgs e)
        {
            Control ControlTag = (Control)sender;
            if (ControlTag.Name == "Profile1BT")
            {
                LabelSet.BackGround(Profile1B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (ControlTag.Name == "Profile2BT")
            {
                LabelSet.BackGround(Profile2B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (ControlTag.Name == "Profile3BT")
            {
                LabelSet.BackGround(Profile3B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (ControlTag.Name == "Profile4BT")
            {
                LabelSet.BackGround(Profile4B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (ControlTag.Name == "Profile5BT")
            {
                LabelSet.BackGround(Profile5B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }

            if (ControlTag.Name == "ApplyB")
            {
                LabelSet.BackGround(ApplyB, new System.Uri("pack://application:,,,/Resources/VENTUSXOP/MainApplyOFF.png"), Color1);
            }
            else if (ControlTag.Name == "CancelB")
            {
                LabelSet.BackGround(CancelB, new System.Uri("pack://application:,,,/Resources/VENTUSXOP/MainCancelOFF.png"), Color1);
            }
            else if (ControlTag.Name == "OKB")
            {
                LabelSet.BackGround(OKB, new System.Uri("pack://application:,,,/Resources/VENTUSXOP/MainOKOFF.png"), Color1);
            }
        }

        /// <summary>
        /// Hides the window instead of closing it, so the window, its message hook and the handle
        /// stored in the registry stay valid.
        /// </summary>
        private void CloseB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Starts a fresh device load on ReadWriteThread. Any previous loader is aborted first so
        /// it stops filling the buffers. MainG is disabled and the loading image shown until
        /// LIMG_Tick sees the thread end, so LIMG must be running for the UI to come back.
        /// </summary>
        void ReadP()
        {
            // Restarts the animation at Load_1.
            Conuter = 0;
            if (ReadWriteThread != null)
            {
                ReadWriteThread.Abort();
                ReadWriteThread = null;
            }
            // The new thread runs LoadProfileData. It is a foreground thread by default, so it
            // keeps the process alive until the load ends or is aborted.
            ReadWriteThread = new Thread(LoadProfileData);
            ReadWriteThread.Start();
            MainG.IsEnabled = false;
            Limg.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Shared by the profile radios, which are told apart by Name. With no pending edit (ApplyB
        /// disabled), it sets NowProfile, tells the device which profile is active, and reads that
        /// profile's name from its name block into ProTextBox. It then either selects the matching
        /// file or sends 0xC4 and refreshes. With a pending edit, it warns instead and, on OK,
        /// checks the previous profile's radio again.
        /// </summary>
        private void Profile1B_Checked(object sender, RoutedEventArgs e)
        {
            if (!ApplyB.IsEnabled)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                RadioButton ProfileB = (RadioButton)sender;
                if (ProfileB.Name == "Profile1B")
                {
                    Define.NowProfile = 0;
                    // The 0xde report writes value [3] to address 0x8c ([2] low byte, [4] high
                    // byte 0). The radios differ only in that value, 0x50 to 0x54, i.e. 0x50 plus
                    // the profile index.
                    Functions.SetFeature(new byte[5] { 0x00, 0xde, 0x8c, 0x50, 0x00 }, Define.MouseDevice, 9);
                }
                else if (ProfileB.Name == "Profile2B")
                {
                    Define.NowProfile = 1;
                    Functions.SetFeature(new byte[5] { 0x00, 0xde, 0x8c, 0x51, 0x00 }, Define.MouseDevice, 9);
                }
                else if (ProfileB.Name == "Profile3B")
                {
                    Define.NowProfile = 2;
                    Functions.SetFeature(new byte[5] { 0x00, 0xde, 0x8c, 0x52, 0x00 }, Define.MouseDevice, 9);
                }
                else if (ProfileB.Name == "Profile4B")
                {
                    Define.NowProfile = 3;
                    Functions.SetFeature(new byte[5] { 0x00, 0xde, 0x8c, 0x53, 0x00 }, Define.MouseDevice, 9);
                }
                else if (ProfileB.Name == "Profile5B")
                {
                    Define.NowProfile = 4;
                    Functions.SetFeature(new byte[5] { 0x00, 0xde, 0x8c, 0x54, 0x00 }, Define.MouseDevice, 9);
                }
                // The name block starts at byte 400 + 64 * NowProfile with the name's length in
                // bytes. The 64 bytes after that length byte are copied here.
                byte[] PName = new byte[64];
                for (int FP = 0; FP < 64; FP++)
                {
                    PName[FP] = EEPROM.EEPROMAddress.ProfileData[400 + 64 * Define.NowProfile + 1 + FP];
                }
                try
                {
                    // UTF-16 uses two bytes per character, so the length byte is halved. A stored
                    // name "Game" has length 8, and Remove(4) keeps four characters. A length too
                    // large for the 32 decoded characters throws, and the catch clears the name
                    // and the selection.
                    ProTextBox.Text = UnicodeEncoding.Unicode.GetString(PName).Remove(EEPROM.EEPROMAddress.ProfileData[400 + 64 * Define.NowProfile] / 2);
                    for (int x = 0; x < ProfileList.Items.Count; x++)
                    {
                        if (((ComboBoxItem)ProfileList.Items[x]).Content.ToString() == ProTextBox.Text.ToString())
                        {
                            // If the match is already selected, the loop breaks and execution
                            // falls through to the 0xC4 report and the refresh, since no
                            // SelectionChanged will fire.
                            if (ProfileList.SelectedIndex == x)
                            {
                                break;
                            }
                            windowactive = false;
                            ProfileList.SelectedIndex = x;
                            windowactive = true;
                            Mouse.OverrideCursor = Cursors.Arrow;
                            // Returning here skips the 0xC4 command and ShowDeviceSetting below.
                            // SelectedIndex changes here, so ProfileList_SelectionChanged writes
                            // that file into the profile and refreshes the display instead.
                            return;
                        }
                        if (ProfileList.Items.Count == x + 1)
                        {
                            ProfileList.SelectedIndex = -1;
                        }
                    }
                }
                catch (Exception E)
                {
                    // A name that cannot be decoded leaves the text empty and nothing selected.
                    // The device command and refresh below still run.
                    ProTextBox.Text = "";
                    ProfileList.SelectedIndex = -1;
                }
                // Sent after a profile change, as WriteProfileData also does after its writes. The
                // display is then refreshed from data loaded earlier, with no new read from the
                // device.
                Functions.SetFeature(new byte[5] { 0x00, 0xC4, 0x00, 0x00, 0x00 }, Define.MouseDevice, 9);
                ShowDeviceSetting();
                Mouse.OverrideCursor = Cursors.Arrow;
            }
            else
            {
                // ApplyB enabled means an edit is pending. On OK, NowProfile is set to 5 before
                // the previous profile's radio is checked again. 5 lies outside 0–4, so this
                // handler's switches match no case for it.
                if (Functions.ShowPopOneWindow("Warning!", "Please save the setting by each individual game profile", this) == true)
                {
                    switch (Define.NowProfile)
                    {
                        case 0:
                            Define.NowProfile = 5;
                            Profile1B.IsChecked = true;
                            break;
                        case 1:
                            Define.NowProfile = 5;
                            Profile2B.IsChecked = true;
                            break;
                        case 2:
                            Define.NowProfile = 5;
                            Profile3B.IsChecked = true;
                            break;
                        case 3:
                            Define.NowProfile = 5;
                            Profile4B.IsChecked = true;
                            break;
                        case 4:
                            Define.NowProfile = 5;
                            Profile5B.IsChecked = true;
                            break;
                    }
                }
            }

        }
        /// <summary>
        /// Pushes the buffer to the device and saves the active profile to disk. Only bytes that
        /// differ from ProfileDataTemp are sent, one 0xde report each, and Temp is updated as each
        /// byte goes, so an immediate second call sends no byte writes. Bytes 0–399 and 400–719 use
        /// the same address mapping as LoadProfileData, and the 2816-byte areas are not sent. A
        /// 0xC4 report follows. If ProTextBox is not empty, the 2960-byte file image is then
        /// written and ProfileList rebuilt. Apply and OK end disabled.
        /// </summary>
        void WriteProfileData(object sender, bool savemacro)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            for (int x = 0; x < 400; x++)
            {
                // A difference means the byte changed since the last read or write. Equal bytes
                // cost no report.
                if (EEPROM.EEPROMAddress.ProfileData[x] != EEPROM.EEPROMAddress.ProfileDataTemp[x])
                {
                    // Example: x = 250 gives 506, which is at least 496, so the address becomes
                    // 522 = 0x20A, sent as 0x0A in [2] and 0x02 in [4]. x = 10 gives 0x10A. This
                    // is the 0x10 jump from LoadProfileData.
                    if (x + 256 >= 496)
                    {
                        Functions.SetFeature(new byte[5] { 0x00, 0xde, (byte)((x + 256 + 16) % 256), EEPROM.EEPROMAddress.ProfileData[x], (byte)((x + 256 + 16) / 256) }, Define.MouseDevice, 9);
                    }
                    else
                    {
                        Functions.SetFeature(new byte[5] { 0x00, 0xde, (byte)((x + 256) % 256), EEPROM.EEPROMAddress.ProfileData[x], (byte)((x + 256 + 16) / 256) }, Define.MouseDevice, 9);
                    }
                    // Updated right after sending, so a later call does not send this byte again.
                    EEPROM.EEPROMAddress.ProfileDataTemp[x] = EEPROM.EEPROMAddress.ProfileData[x];
                }
            }
            for (int x = 0; x < 320; x++)
            {
                if (EEPROM.EEPROMAddress.ProfileData[x + 400] != EEPROM.EEPROMAddress.ProfileDataTemp[x + 400])
                {
                    // 15104 is 0x3B00. x = 0 writes address 0x3B00, sent as 0x00 and 0x3B.
                    Functions.SetFeature(new byte[5] { 0x00, 0xde, (byte)((x + 15104) % 256), EEPROM.EEPROMAddress.ProfileData[x + 400], (byte)((x + 15104) / 256) }, Define.MouseDevice, 9);
                    EEPROM.EEPROMAddress.ProfileDataTemp[x + 400] = EEPROM.EEPROMAddress.ProfileData[x + 400];
                }
            }
            // Sent even when no byte changed.
            Functions.SetFeature(new byte[3] { 0x00, 0xc4, 0x00 }, Define.MouseDevice, 9);

            if (ProTextBox.Text != "")
            {
                // Layout written here, 2960 bytes, as SaveProfileName and ProfileList_SelectionChanged
                // use it: profile block from 0, name block from 64, 2816-byte area from 144.
                byte[] ProfileValue = new byte[80 + 64 + 2816];

                // The active profile block is buffer bytes 80 * NowProfile to 80 * NowProfile +
                // 79, e.g. 160–239 for profile 2.
                for (int b = 0; b < 80; b++)
                {
                    ProfileValue[0 + b] = EEPROM.EEPROMAddress.ProfileData[0 + b + 80 * Define.NowProfile];
                }
                // The active name block starts at 400 + 64 * NowProfile, so profile 2 uses bytes
                // 528–591.
                for (int b = 0; b < 64; b++)
                {
                    ProfileValue[64 + b] = EEPROM.EEPROMAddress.ProfileData[0 + b + 400 + 64 * Define.NowProfile];
                }
                // The active 2816-byte area starts at 720 + 2816 * NowProfile, so profile 2 uses
                // bytes 6352–9167.
                for (int b = 0; b < 2816; b++)
                {
                    ProfileValue[64 + 80 + b] = EEPROM.EEPROMAddress.ProfileData[400 + 320 + b + 2816 * Define.NowProfile];
                }
                // With no list selection the file is named after ProTextBox; otherwise the
                // selected entry's file, named by its tooltip, is overwritten.
                if (ProfileList.SelectedIndex < 0)
                {
                    File.WriteAllBytes(Define.ProfileFolder + ProTextBox.Text + ".pf", ProfileValue);
                }
                else
                {
                    File.WriteAllBytes(Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", ProfileValue);
                }
                // The rebuild reselects the ProTextBox entry. ProfileList_SelectionChanged
                // detaches itself before it calls this method, so that reselection does not load
                // the file again from inside it.
                ListProfile();
            }
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;
            Mouse.OverrideCursor = Cursors.Arrow;
        }
        /// <summary>
        /// Writes the pending edits to the device and saves them to the current profile file.
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            WriteProfileData(sender, false);
        }
        /// <summary>
        /// Shared Checked handler for BattleB and NormalB. Battle asks for confirmation and, if
        /// given, sets the high hex digit of bytes 11, 12 and 13 to 3. Normal sets byte 11's high
        /// digit to 2 and the high digit of bytes 12 and 13 to 1. Each byte keeps its low hex
        /// digit. The result is written to the device at once.
        /// </summary>
        private void BattleB_Checked(object sender, RoutedEventArgs e)
        {
            if (((RadioButton)sender).Name == "BattleB")
            {
                // Declining checks NormalB, which re-enters this handler on the Normal branch, so
                // both passes call WriteProfileData.
                if (Functions.ShowPopWindow("Warning!", "When switched to battle mode, the illumination effects will change according to the clicking frequency", this) == true)
                {
                    // Example: 0x25 formats as "25", Substring(1, 1) keeps "5", and "3" + "5"
                    // parses back to 0x35.
                    string TempString = String.Format("{0:X2}", EEPROM.EEPROMAddress.ProfileData[11 + 80 * Define.NowProfile]);
                    EEPROM.EEPROMAddress.ProfileData[11 + 80 * Define.NowProfile] = Convert.ToByte("3" + TempString.Substring(1, 1), 16);

                    TempString = String.Format("{0:X2}", EEPROM.EEPROMAddress.ProfileData[12 + 80 * Define.NowProfile]);
                    EEPROM.EEPROMAddress.ProfileData[12 + 80 * Define.NowProfile] = Convert.ToByte("3" + TempString.Substring(1, 1), 16);

                    TempString = String.Format("{0:X2}", EEPROM.EEPROMAddress.ProfileData[13 + 80 * Define.NowProfile]);
                    EEPROM.EEPROMAddress.ProfileData[13 + 80 * Define.NowProfile] = Convert.ToByte("3" + TempString.Substring(1, 1), 16);
                }
                else
                {
                    NormalB.IsChecked = true;
                }
            }
            else if (((RadioButton)sender).Name == "NormalB")
            {
                // Example: 0x35 becomes 0x25 for byte 11 and 0x15 for bytes 12 and 13.
                string TempString = String.Format("{0:X2}", EEPROM.EEPROMAddress.ProfileData[11 + 80 * Define.NowProfile]);
                EEPROM.EEPROMAddress.ProfileData[11 + 80 * Define.NowProfile] = Convert.ToByte("2" + TempString.Substring(1, 1), 16);

                TempString = String.Format("{0:X2}", EEPROM.EEPROMAddress.ProfileData[12 + 80 * Define.NowProfile]);
                EEPROM.EEPROMAddress.ProfileData[12 + 80 * Define.NowProfile] = Convert.ToByte("1" + TempString.Substring(1, 1), 16);

                TempString = String.Format("{0:X2}", EEPROM.EEPROMAddress.ProfileData[13 + 80 * Define.NowProfile]);
                EEPROM.EEPROMAddress.ProfileData[13 + 80 * Define.NowProfile] = Convert.ToByte("1" + TempString.Substring(1, 1), 16);
            }
            WriteProfileData(ApplyB, false);
        }
        /// <summary>
        /// Opens the lighting dialog on the ProfileData array. As with the button dialog, a true
        /// result only marks edits pending; the radio is then checked again and the display
        /// refreshed.
        /// </summary>
        private void LightOptionB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Functions.ShowWindow(new LightOption(EEPROM.EEPROMAddress.ProfileData), this))
            {
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }
            switch (Define.NowProfile)
            {
                case 0:
                    Profile1B.IsChecked = true;
                    break;
                case 1:
                    Profile2B.IsChecked = true;
                    break;
                case 2:
                    Profile3B.IsChecked = true;
                    break;
                case 3:
                    Profile4B.IsChecked = true;
                    break;
                case 4:
                    Profile5B.IsChecked = true;
                    break;
            }
            ShowDeviceSetting();
        }
        /// <summary>
        /// Same pattern as LightOptionB_MouseLeftButtonUp, but without ShowDeviceSetting
        /// afterwards, so labels and radios are not redrawn here.
        /// </summary>
        private void PerformaceB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Functions.ShowWindow(new Performace(EEPROM.EEPROMAddress.ProfileData), this))
            {
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }
            switch (Define.NowProfile)
            {
                case 0:
                    Profile1B.IsChecked = true;
                    break;
                case 1:
                    Profile2B.IsChecked = true;
                    break;
                case 2:
                    Profile3B.IsChecked = true;
                    break;
                case 3:
                    Profile4B.IsChecked = true;
                    break;
                case 4:
                    Profile5B.IsChecked = true;
                    break;
            }


        }

        /// <summary>
        /// Opens the local help page in the folder next to the executable. A missing file or
        /// missing handler raises a SystemException, which is ignored.
        /// </summary>
        private void HelpB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Process.Start(System.Windows.Forms.Application.StartupPath + "\\VENTUS X\\Help\\QIG_en.html");
            }
            catch (SystemException E)
            {

            }

        }

        /// <summary>
        /// Opens the fixed support address with the shell's default handler.
        /// </summary>
        private void WebB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start("http://support.example/");
        }

        /// <summary>
        /// After confirmation, overwrites the active profile's 80-byte block with defaults from the
        /// L10MDefault resource. It then writes the differences to the device, sends 0xC4 again and
        /// refreshes. Name blocks, 2816-byte areas and the other profiles stay as they were.
        /// </summary>
        private void RestoreB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Functions.ShowPopWindow("Warning!", "Press ''OK'' and the device will be reset to the original default, all settings will be lost", this) == true)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // Source offsets per profile are 256, 336, 416, 512 and 592 for profiles 0–4. For
                // example, profile 1 copies resource bytes 336–415 into buffer bytes 80–159.
                switch (Define.NowProfile)
                {
                    case 0:
                        for (int FileR = 0; FileR < 80; FileR++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[FileR + 80 * Define.NowProfile] = PritaTix.Properties.Resources.L10MDefault[256 + FileR];
                        }
                        break;
                    case 1:
                        for (int FileR = 0; FileR < 80; FileR++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[FileR + 80 * Define.NowProfile] = PritaTix.Properties.Resources.L10MDefault[336 + FileR];
                        }
                        break;
                    case 2:
                        for (int FileR = 0; FileR < 80; FileR++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[FileR + 80 * Define.NowProfile] = PritaTix.Properties.Resources.L10MDefault[416 + FileR];
                        }
                        break;
                    case 3:
                        for (int FileR = 0; FileR < 80; FileR++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[FileR + 80 * Define.NowProfile] = PritaTix.Properties.Resources.L10MDefault[512 + FileR];
                        }
                        break;
                    case 4:
                        for (int FileR = 0; FileR < 80; FileR++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[FileR + 80 * Define.NowProfile] = PritaTix.Properties.Resources.L10MDefault[592 + FileR];
                        }
                        break;
                }
                // Besides sending the changed bytes, this also saves the restored block into the
                // profile file when ProTextBox holds a name.
                WriteProfileData(ApplyB, false);
                Functions.SetFeature(new byte[3] { 0x00, 0xC4, 0x00 }, Define.MouseDevice, 9);
                ShowDeviceSetting();
                Mouse.OverrideCursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Stores the link picked through WinFormControls.SelectLinkFile as ProfileNLinkName for
        /// the active profile and sets LinkB to match. The registry path is opened level by level,
        /// as in ShowDeviceSetting.
        /// </summary>
        private void LinkToPB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            RegistryKey Folder = Registry.CurrentUser;
            Folder = Folder.OpenSubKey("Software", true);
            Folder = Folder.CreateSubKey("PelbeRex");
            Folder = Registry.CurrentUser;
            Folder = Folder.OpenSubKey("Software", true);
            Folder = Folder.OpenSubKey("PelbeRex", true);
            Folder = Folder.CreateSubKey("GAMING MOUSE");
            Folder = Microsoft.Win32.Registry.CurrentUser;
            Folder = Folder.OpenSubKey("Software", true);
            Folder = Folder.OpenSubKey("PelbeRex", true);
            Folder = Folder.OpenSubKey("GAMING MOUSE", true);
            Folder = Folder.CreateSubKey(Define.ModelName);
            Folder = Microsoft.Win32.Registry.CurrentUser;
            Folder = Folder.OpenSubKey("Software", true);
            Folder = Folder.OpenSubKey("PelbeRex", true);
            Folder = Folder.OpenSubKey("GAMING MOUSE", true);
            Folder = Folder.OpenSubKey(Define.ModelName, true);
            // Element [2] of the returned array is what gets stored, and an empty string there
            // counts as no link.
            string[] LinkFile = WinFormControls.SelectLinkFile(true);
            switch (Define.NowProfile)
            {
                case 0:
                    Folder.SetValue("Profile0LinkName", LinkFile[2]);
                    break;
                case 1:
                    Folder.SetValue("Profile1LinkName", LinkFile[2]);
                    break;
                case 2:
                    Folder.SetValue("Profile2LinkName", LinkFile[2]);
                    break;
                case 3:
                    Folder.SetValue("Profile3LinkName", LinkFile[2]);
                    break;
                case 4:
                    Folder.SetValue("Profile4LinkName", LinkFile[2]);
                    break;
            }
            // Toggling LinkB both ways makes the final state raise its event even if LinkB already
            // had that state. An empty link ends unchecked, so LinkB_Unchecked writes FALSE.
            // Otherwise it ends checked, and LinkB_Checked writes TRUE.
            if (LinkFile[2] == "")
            {
                LinkB.IsChecked = true;
                LinkB.IsChecked = false;
            }
            else
            {
                LinkB.IsChecked = false;
                LinkB.IsChecked = true;
            }

        }
        /// <summary>
        /// Copies the selected profile file to the path picked in a save dialog, overwriting any
        /// file there. With no selection, nothing is copied. The copy is tried right after the
        /// dialog and again when a path was chosen, and errors in both attempts are ignored.
        /// </summary>
        private void ExportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            SaveFileDialog SaveFileExplorer = new SaveFileDialog();
            SaveFileExplorer.FileName = "";
            SaveFileExplorer.InitialDirectory = Define.ProfileFolder;
            SaveFileExplorer.Filter = "Profile File(*.Pf)|*.pf";
            SaveFileExplorer.ShowDialog();
            ComboBoxItem SelectProfile = new ComboBoxItem();
            if (ProfileList.Items.Count > 0 && ProfileList.SelectedIndex > -1)
            {
                SelectProfile = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                try
                { File.Copy(Define.ProfileFolder + SelectProfile.ToolTip.ToString() + ".pf", SaveFileExplorer.FileName, true); }
                catch (Exception E)
                {
                }
            }
            else
            {
                SelectProfile = null; return;
            }
            if (SaveFileExplorer.FileName != String.Empty)
            {
                try
                {
                    File.Copy(Define.ProfileFolder + SelectProfile.ToolTip.ToString() + ".pf", SaveFileExplorer.FileName, true);
                }
                catch (SystemException E)
                {

                }
            }
            SelectProfile = null;
        }

        /// <summary>
        /// Copies a chosen .pf file into the profile folder under its own name and selects it
        /// through ListProfile(string). That selection loads its data through
        /// ProfileList_SelectionChanged and puts its label in ProTextBox. The name is then written
        /// into the active name block, and the file is saved under ProTextBox's name with the same
        /// steps SaveProfileName uses. WriteProfileData then pushes everything to the device.
        /// </summary>
        private void ImportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            OpenFileDialog OpenFileExplorer = new OpenFileDialog();
            OpenFileExplorer.FileName = "";
            OpenFileExplorer.InitialDirectory = Define.ProfileFolder;
            OpenFileExplorer.Filter = "Profile File(*.Pf)|*.pf";
            // A cancelled dialog returns before anything changes.
            if (OpenFileExplorer.ShowDialog() != true)
                return;
            if (OpenFileExplorer.FileName != String.Empty)
            {
                try
                {
                    // Replaces a file of the same name in the profile folder. Copy errors are
                    // ignored and the import goes on.
                    File.Copy(OpenFileExplorer.FileName, Define.ProfileFolder + OpenFileExplorer.SafeFileName, true);
                }
                catch (SystemException E)
                {
                }
            }
            // If no label equals this name, nothing is selected, and the else branch below saves
            // the current buffer under ProTextBox's name.
            ListProfile(OpenFileExplorer.SafeFileName.Replace(".pf", ""));
            Cursor = Cursors.Wait;
            byte[] PName = UnicodeEncoding.Unicode.GetBytes(ProTextBox.Text);
            EEPROM.EEPROMAddress.ProfileData[64 * Define.NowProfile + 400] = (byte)(PName.Length);

            for (int x = 0; x < PName.Length; x++)
            {
                EEPROM.EEPROMAddress.ProfileData[400 + 64 * Define.NowProfile + 1 + x] = PName[x];
            }
            if (ProfileList.SelectedIndex > -1)
            {
                byte[] ReadF = System.IO.File.ReadAllBytes(Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                ReadF[64] = (byte)(PName.Length);

                for (int x = 0; x < PName.Length; x++)
                {
                    ReadF[x + 1 + 80] = PName[x];
                }

                File.WriteAllBytes(Define.ProfileFolder + ProTextBox.Text + ".pf", ReadF);
                File.Delete(Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                ProfileList.SelectedIndex = -1;
            }
            else
            {
                byte[] ProfileValue = new byte[80 + 64 + 2816];

                for (int b = 0; b < 80; b++)
                {
                    ProfileValue[0 + b] = EEPROM.EEPROMAddress.ProfileData[0 + b + 80 * Define.NowProfile];
                }
                for (int b = 0; b < 64; b++)
                {
                    ProfileValue[64 + b] = EEPROM.EEPROMAddress.ProfileData[0 + b + 400 + 64 * Define.NowProfile];
                }
                for (int b = 0; b < 2816; b++)
                {
                    ProfileValue[64 + 80 + b] = EEPROM.EEPROMAddress.ProfileData[400 + 320 + b + 2816 * Define.NowProfile];
                }
                File.WriteAllBytes(Define.ProfileFolder + ProTextBox.Text + ".pf", ProfileValue);
            }
            // Pushes the new name block and the loaded data to the device and writes the profile
            // file once more.
            WriteProfileData(ApplyB, false);
        }
        /// <summary>
        /// Recursively finds the first free "&lt;FileName&gt;_&lt;n&gt;.pf", starting at FileCount,
        /// and copies "&lt;FileName&gt;&lt;Extension&gt;" there. Example: with Game_1.pf and
        /// Game_2.pf present, CopyFile(folder + "Game", 1, ".pf") copies Game.pf to Game_3.pf. Each
        /// existing copy adds one level of recursion.
        /// </summary>
        void CopyFile(string FileName, int FileCount, string Extension)
        {
            if (System.IO.File.Exists(FileName + "_" + FileCount + Extension))
            {
                FileCount++;
                CopyFile(FileName, FileCount, ".pf");
            }
            else
            {
                System.IO.File.Copy(FileName + Extension, FileName + "_" + FileCount + Extension);
            }
        }
        private void CopyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Needs a selected entry. The source file is named by that entry's ToolTip.
            if (ProfileList.Items.Count > 0 && ProfileList.SelectedIndex > -1)
            {
                ComboBoxItem SelectProfile = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                try
                {
                    // The base name is the label up to its first "_", and the selected file is
                    // copied to the first free "<base>_n.pf". Example: "Game_2" copies
                    // "Game_2.pf" to "Game_1.pf" when that name is free. A missing "<base>.pf"
                    // keeps the whole name as the base. Without "_", Remove(-1) throws
                    // ArgumentOutOfRangeException, and the catch copies the whole name instead,
                    // e.g. "Game_2.pf" to "Game_2_1.pf".
                    string Base = Define.ProfileFolder + SelectProfile.ToolTip.ToString().Remove(SelectProfile.ToolTip.ToString().IndexOf("_"));
                    if (!System.IO.File.Exists(Base + ".pf")) Base = Define.ProfileFolder + SelectProfile.ToolTip;
                    int N = 1;
                    while (System.IO.File.Exists(Base + "_" + N + ".pf")) N++;
                    System.IO.File.Copy(Define.ProfileFolder + SelectProfile.ToolTip + ".pf", Base + "_" + N + ".pf");
                }
                catch (SystemException E)
                {
                    CopyFile(Define.ProfileFolder + SelectProfile.ToolTip, 1, ".pf");
                }
                // The rebuild keeps the selection on the ProTextBox entry, so the new copy is
                // listed but not selected.
                ListProfile();
                SelectProfile = null;
            }
        }
        /// <summary>
        /// Deletes the selected profile file, rebuilds the list and selects the first entry. It
        /// requires at least two entries, so this handler never removes the last profile.
        /// </summary>
        private void DeleteB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ProfileList.Items.Count > 1 && ProfileList.SelectedIndex > -1)
            {
                ComboBoxItem SelectProfile = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                System.IO.File.Delete(Define.ProfileFolder + SelectProfile.ToolTip + ".pf");
                // The deleted file's label usually equals ProTextBox, so the rebuild finds no
                // match and leaves the index at -1 before index 0 is set.
                ListProfile();
                SelectProfile = null;
                // If the index changes, ProfileList_SelectionChanged loads the first file into the
                // active profile and writes it.
                ProfileList.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Creates "&lt;FileName&gt;&lt;FileCount&gt;&lt;FileExtension&gt;" in FileFloder from the
        /// template bytes File, with the name encoded into the template. It never overwrites:
        /// FileMode.CreateNew throws IOException for an existing file, and the catch retries with a
        /// two-digit suffix. An empty FileCount tries the bare name first and then the current
        /// filecount. Retries stop once filecount reaches 100, leaving no file and raising no
        /// error.
        /// </summary>
        void NewFile(string FileExtension, byte[] File, string FileFloder, string FileName, string FileCount)
        {

            try
            {
                // CreateNew is what sends an existing name into the IOException retry path.
                System.IO.FileStream fStream = new System.IO.FileStream(FileFloder + "\\" + FileName + FileCount + FileExtension, System.IO.FileMode.CreateNew);
                if (FileCount == "01")
                {
                    filecount = 1;
                }

                using (System.IO.BinaryWriter BinaryWriter = new System.IO.BinaryWriter(fStream))
                {
                    // A is the UTF-16 text. B[0] holds twice A's byte count, and the text follows
                    // from B[1]. For "Profile#01", A has 20 bytes and B[0] is 40.
                    byte[] A = System.Text.Encoding.Unicode.GetBytes(FileName + FileCount);
                    byte[] B = new byte[65];
                    B[0] = (byte)(A.Length * 2);

                    for (int x = 1; x < A.Length + 1; x++)
                    {
                        B[x] = A[x - 1];
                    }
                    // Template bytes 81–144 receive B[0] to B[63], i.e. the count at 81 and the
                    // text from 82.
                    for (int x = 0; x < 64; x++)
                    {
                        File[81 + x] = B[x];
                    }
                    for (int a = 0; a < File.Length; a++)
                    {
                        BinaryWriter.BaseStream.WriteByte(File[a]);
                    }
                    BinaryWriter.Close();
                }
                fStream.Dispose();
            }
            catch (System.IO.IOException E)
            {
                if (FileCount == "")
                {
                    // The first fallback for an empty FileCount reuses the current filecount
                    // without advancing it.
                    NewFile(FileExtension, File, FileFloder, FileName, String.Format("{0:00}", filecount));
                }
                else
                {
                    // Each further collision advances filecount. With Profile#01 and Profile#02
                    // taken and filecount at 1, the calls try 01 and 02, then create Profile#03.
                    filecount++;
                    if (filecount < 100)
                    {
                        NewFile(FileExtension, File, FileFloder, FileName, String.Format("{0:00}", filecount));
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new profile file from the L10MDefaultPF template, named Profile#01 or the next
        /// free number, and rebuilds the list. The new entry is selected only if its label matches
        /// ProTextBox.
        /// </summary>
        private void FileB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Cursor = Cursors.Wait;
            NewFile(".pf", PritaTix.Properties.Resources.L10MDefaultPF, Define.ProfileFolder, "Profile#", "01");
            ListProfile();
            Cursor = null;
        }


        /// <summary>
        /// Saves or renames the active profile when Return is pressed in ProTextBox. The name goes
        /// into the active name block as UTF-16 text after a byte-count prefix. If an entry is
        /// selected, its file is rewritten under the new name, the old path is deleted and the
        /// selection cleared. Otherwise the current buffer is saved as a new file. WriteProfileData
        /// then sends the changes, and the list is rebuilt with the new entry selected.
        /// </summary>
        private void SaveProfileName(object sender, string e)
        {
            if (e == "Return")
            {
                Cursor = Cursors.Wait;
                // Example: "Game" encodes to 8 bytes, so profile 0 gets length 8 at byte 400 and
                // text in bytes 401–408. ProTextBox_TextChanged caps names at 14 characters, i.e.
                // 28 bytes. Bytes past the new length keep whatever the previous name left there.
                byte[] PName = UnicodeEncoding.Unicode.GetBytes(ProTextBox.Text);
                EEPROM.EEPROMAddress.ProfileData[64 * Define.NowProfile + 400] = (byte)(PName.Length);

                for (int x = 0; x < PName.Length; x++)
                {
                    EEPROM.EEPROMAddress.ProfileData[400 + 64 * Define.NowProfile + 1 + x] = PName[x];
                }
                if (ProfileList.SelectedIndex > -1)
                {
                    byte[] ReadF = System.IO.File.ReadAllBytes(Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                    // In the file, byte 64 receives the length, and the text is written from byte
                    // 81.
                    ReadF[64] = (byte)(PName.Length);

                    for (int x = 0; x < PName.Length; x++)
                    {
                        ReadF[x + 1 + 80] = PName[x];
                    }

                    File.WriteAllBytes(Define.ProfileFolder + ProTextBox.Text + ".pf", ReadF);
                    File.Delete(Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                    ProfileList.SelectedIndex = -1;
                }
                else
                {
                    byte[] ProfileValue = new byte[80 + 64 + 2816];

                    for (int b = 0; b < 80; b++)
                    {
                        ProfileValue[0 + b] = EEPROM.EEPROMAddress.ProfileData[0 + b + 80 * Define.NowProfile];
                    }
                    for (int b = 0; b < 64; b++)
                    {
                        ProfileValue[64 + b] = EEPROM.EEPROMAddress.ProfileData[0 + b + 400 + 64 * Define.NowProfile];
                    }
                    for (int b = 0; b < 2816; b++)
                    {
                        ProfileValue[64 + 80 + b] = EEPROM.EEPROMAddress.ProfileData[400 + 320 + b + 2816 * Define.NowProfile];
                    }
                    File.WriteAllBytes(Define.ProfileFolder + ProTextBox.Text + ".pf", ProfileValue);
                }
                // With the selection now -1, WriteProfileData also saves the buffer image under
                // the ProTextBox name, replacing the file just written.
                WriteProfileData(ApplyB, false);
                ListProfile();
                // Selects the entry whose label equals the new name and restores the cursor. If no
                // label matches, the selection stays at -1.
                for (int x = 0; x < ProfileList.Items.Count; x++)
                {
                    if (((ComboBoxItem)ProfileList.Items[x]).Content.ToString() == ProTextBox.Text.ToString())
                    {
                        windowactive = false;
                        ProfileList.SelectedIndex = x;
                        windowactive = true;
                        Mouse.OverrideCursor = Cursors.Arrow;
                        return;
                    }
                    if (ProfileList.Items.Count == x + 1)
                    {
                        ProfileList.SelectedIndex = -1;
                    }
                }
                Cursor = null;
            }
        }
        /// <summary>
        /// Sets the language list to the saved language, then MainPage.Functions.PathUIString fills
        /// the texts of MainG's children. It needs the controls InitializeComponent creates.
        /// </summary>
        void PathUIString()
        {
            Lan.SelectedIndex = Functions.LanNumberReturn();
            MainPage.Functions.PathUIString(MainG.Children);
        }
        /// <summary>
        /// Passes the key name on. SaveProfileName acts only when it is "Return".
        /// </summary>
        private void ProTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            SaveProfileName(sender, e.Key.ToString());
        }

        /// <summary>
        /// Keeps the profile name usable as a file name by removing characters Windows forbids in
        /// file names and capping the length at 14. Each pass removes only the first forbidden kind
        /// it finds, but assigning Text raises TextChanged again, so the remaining kinds are
        /// removed in nested passes. Example: "a/b:c" becomes "ab:c", then "abc".
        /// </summary>
        private void ProTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox T = (TextBox)sender;
            if (T.Text.Contains("\\"))
            {
                T.Text = T.Text.Replace("\\", "");
            }
            else if (T.Text.Contains("/"))
            {
                T.Text = T.Text.Replace("/", "");
            }
            else if (T.Text.Contains(":"))
            {
                T.Text = T.Text.Replace(":", "");
            }
            else if (T.Text.Contains("*"))
            {
                T.Text = T.Text.Replace("*", "");
            }
            else if (T.Text.Contains("?"))
            {
                T.Text = T.Text.Replace("?", "");
            }
            else if (T.Text.Contains('"'))
            {
                T.Text = T.Text.Replace('"'.ToString(), "");
            }
            else if (T.Text.Contains("<"))
            {
                T.Text = T.Text.Replace("<", "");
            }
            else if (T.Text.Contains(">"))
            {
                T.Text = T.Text.Replace(">", "");
            }
            else if (T.Text.Contains("|"))
            {
                T.Text = T.Text.Replace("|", "");
            }
            // Text of 15 or more characters is cut to its first 14. Fourteen characters are 28
            // UTF-16 bytes, well inside the 64-byte name block.
            if (T.Text.Length >= 15)
            {
                T.Text = T.Text.Substring(0, 14);
            }
            // Replacing Text moves the caret, so it is put back at the end.
            T.Select(T.Text.Length, 0);
        }

        /// <summary>
        /// Dims the window to Define.Opacity while an owned dialog is open. Window_Activated
        /// restores it.
        /// </summary>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            if (OwnedWindows.Count > 0)
            {
                this.Opacity = Define.Opacity;
            }
        }


        /// <summary>
        /// Loads the selected .pf file into the active profile and pushes it to the device.
        /// ProTextBox takes the item's label, and the name block is rebuilt from that label. File
        /// bytes 0–63 replace the first 64 bytes of the active 80-byte block, leaving bytes 64–79
        /// unchanged. File bytes 144–2959 replace the active 2816-byte area. An index of -1 does
        /// nothing.
        /// </summary>
        private void ProfileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ProfileList.SelectedIndex > -1)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                ProfileList.ToolTip = ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).Content;
                // Setting ProTextBox runs ProTextBox_TextChanged, so the name written below is the
                // cleaned form of the label, at most 14 characters.
                ProTextBox.Text = ProfileList.ToolTip.ToString();
                ProTextBox.ToolTip = ProfileList.ToolTip.ToString();
                // The path comes from the ToolTip, which holds the full relative name, not from
                // the label, which may be shortened.
                byte[] tmpRead = System.IO.File.ReadAllBytes(Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                byte[] PName = UnicodeEncoding.Unicode.GetBytes(ProTextBox.Text);
                EEPROM.EEPROMAddress.ProfileData[64 * Define.NowProfile + 400] = (byte)(PName.Length);

                for (int x = 0; x < PName.Length; x++)
                {
                    EEPROM.EEPROMAddress.ProfileData[400 + 64 * Define.NowProfile + 1 + x] = PName[x];
                }

                for (int x = 0; x < 64; x++)
                {
                    EEPROM.EEPROMAddress.ProfileData[x + 80 * Define.NowProfile] = tmpRead[x];
                }

                for (int x = 0; x < 2816; x++)
                {
                    EEPROM.EEPROMAddress.ProfileData[x + 400 + 320 + 2816 * Define.NowProfile] = tmpRead[x + 80 + 64];
                }
                // WriteProfileData ends by calling ListProfile, which reselects the ProTextBox
                // entry. Detaching this handler stops that reselection from re-entering it.
                ProfileList.SelectionChanged -= new SelectionChangedEventHandler(ProfileList_SelectionChanged);
                WriteProfileData(ApplyB, false);
                ProfileList.SelectionChanged += new SelectionChangedEventHandler(ProfileList_SelectionChanged);
                // Refreshes after the write so the labels show the loaded assignments.
                ShowDeviceSetting();
                Mouse.OverrideCursor = Cursors.Arrow;
            }
        }

        private void MacroP_MouseEnter(object sender, MouseEventArgs e)
        {
            MacroP.Foreground = System.Windows.Media.Brushes.Red;
        }

        private void MacroP_MouseLeave(object sender, MouseEventArgs e)
        {
            MacroP.Foreground = System.Windows.Media.Brushes.White;
        }

        /// <summary>
        /// Opens the macro editor as an owned dialog. Its result is not used here.
        /// </summary>
        private void MacroP_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MacroP.Foreground = System.Windows.Media.Brushes.Red;
            Functions.ShowWindow(new MacroPage(), this);
        }

        /// <summary>
        /// Records TRUE under ProfileNLinkON for the active profile, the value ShowDeviceSetting
        /// tests. The key path is created level by level as elsewhere, and a NowProfile outside 0–4
        /// writes nothing.
        /// </summary>
        private void LinkB_Checked(object sender, RoutedEventArgs e)
        {
            RegistryKey Folder = Registry.CurrentUser;
            Folder = Folder.OpenSubKey("Software", true);
            Folder = Folder.CreateSubKey("PelbeRex");
            Folder = Registry.CurrentUser;
            Folder = Folder.OpenSubKey("Software", true);
            Folder = Folder.OpenSubKey("PelbeRex", true);
            Folder = Folder.CreateSubKey("GAMING MOUSE");
            Folder = Microsoft.Win32.Registry.CurrentUser;
            Folder = Folder.OpenSubKey("Software", true);
            Folder = Folder.OpenSubKey("PelbeRex", true);
            Folder = Folder.OpenSubKey("GAMING MOUSE", true);
            Folder = Folder.CreateSubKey(Define.ModelName);
            Folder = Microsoft.Win32.Registry.CurrentUser;
            Folder = Folder.OpenSubKey("Software", true);
            Folder = Folder.OpenSubKey("PelbeRex", true);
            Folder = Folder.OpenSubKey("GAMING MOUSE", true);
            Folder = Folder.OpenSubKey(Define.ModelName, true);
            switch (Define.NowProfile)
            {
                case 0:
                    Folder.SetValue("Profile0LinkON", "TRUE");
                    break;
                case 1:
                    Folder.SetValue("Profile1LinkON", "TRUE");
                    break;
                case 2:
                    Folder.SetValue("Profile2LinkON", "TRUE");
                    break;
                case 3:
                    Folder.SetValue("Profile3LinkON", "TRUE");
                    break;
                case 4:
                    Folder.SetValue("Profile4LinkON", "TRUE");
                    break;
            }
        }

        /// <summary>
        /// Counterpart writing FALSE. ShowDeviceSetting treats FALSE and a missing value alike.
        /// </summary>
        private void LinkB_Unchecked(object sender, RoutedEventArgs e)
        {
            RegistryKey Folder = Registry.CurrentUser;
            Folder = Folder.OpenSubKey("Software", true);
            Folder = Folder.CreateSubKey("PelbeRex");
            Folder = Registry.CurrentUser;
            Folder = Folder.OpenSubKey("Software", true);
            Folder = Folder.OpenSubKey("PelbeRex", true);
            Folder = Folder.CreateSubKey("GAMING MOUSE");
            Folder = Microsoft.Win32.Registry.CurrentUser;
            Folder = Folder.OpenSubKey("Software", true);
            Folder = Folder.OpenSubKey("PelbeRex", true);
            Folder = Folder.OpenSubKey("GAMING MOUSE", true);
            Folder = Folder.CreateSubKey(Define.ModelName);
            Folder = Microsoft.Win32.Registry.CurrentUser;
            Folder = Folder.OpenSubKey("Software", true);
            Folder = Folder.OpenSubKey("PelbeRex", true);
            Folder = Folder.OpenSubKey("GAMING MOUSE", true);
            Folder = Folder.OpenSubKey(Define.ModelName, true);
            switch (Define.NowProfile)
            {
                case 0:
                    Folder.SetValue("Profile0LinkON", "FALSE");
                    break;
                case 1:
                    Folder.SetValue("Profile1LinkON", "FALSE");
                    break;
                case 2:
                    Folder.SetValue("Profile2LinkON", "FALSE");
                    break;
                case 3:
                    Folder.SetValue("Profile3LinkON", "FALSE");
                    break;
                case 4:
                    Folder.SetValue("Profile4LinkON", "FALSE");
                    break;
            }
        }

        /// <summary>
        /// Aborts the loader if it is still running when the window has closed, after the same
        /// check in Window_Closing.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (ReadWriteThread != null)
            {
                if (ReadWriteThread.ThreadState == System.Threading.ThreadState.Running)
                {
                    ReadWriteThread.Abort();
                }
            }
        }

        /// <summary>
        /// Switches the program language from the list index and translates the visible texts
        /// again. BeforeLN is read before the switch, so ReturnToolTipMultiLanEX and SetTextEX can
        /// map texts from the old language to the new one. Indexes 0–13 each pass one fixed numeric
        /// language ID. An index of -1 or any other value switches nothing, but the retranslation
        /// below still runs.
        /// </summary>
        private void Lan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int BeforeLN = MainPage.Language.LanguageReturn();
            switch (Lan.SelectedIndex)
            {
                case 0:
                    MainPage.Language.LanguageSelect(0x0409, false);
                    break;
                case 1:
                    MainPage.Language.LanguageSelect(0x0419, false);
                    break;
                case 2:
                    MainPage.Language.LanguageSelect(0x0407, false);
                    break;
                case 3:
                    MainPage.Language.LanguageSelect(0x040C, false);
                    break;
                case 4:
                    MainPage.Language.LanguageSelect(0x0C0A, false);
                    break;
                case 5:
                    MainPage.Language.LanguageSelect(0x0405, false);
                    break;
                case 6:
                    MainPage.Language.LanguageSelect(0x0415, false);
                    break;
                case 7:
                    MainPage.Language.LanguageSelect(0x041E, false);
                    break;
                case 8:
                    MainPage.Language.LanguageSelect(0x041F, false);
                    break;
                case 9:
                    MainPage.Language.LanguageSelect(0x0816, false);
                    break;
                case 10:
                    MainPage.Language.LanguageSelect(0x0404, false);
                    break;
                case 11:
                    MainPage.Language.LanguageSelect(0x0804, false);
                    break;
                case 12:
                    MainPage.Language.LanguageSelect(0x0411, false);
                    break;
                case 13:
                    MainPage.Language.LanguageSelect(0x0412, false);
                    break;
            }
            // Texts kept by MainWindow are translated along with this window's controls.
            MainWindow.OSD.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.OSD.Text, BeforeLN);
            MainWindow.AppStart.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.AppStart.Text, BeforeLN);
            MainWindow.Exit.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Exit.Text, BeforeLN);
            MainWindow.Web.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Web.Text, BeforeLN);
            // SetTextEX works through MainG's children, using the language ID in effect before the
            // switch.
            MainPage.Language.SetTextEX(MainG.Children, BeforeLN);
        }
        /// <summary>
        /// When the FP button is pressed and no helper is running, starts the helper program from
        /// its subfolder next to the executable. EnableRaisingEvents is set before Start so that
        /// Exited is raised, and Process_Exited clears P so the helper can be started again.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button TB = (Button)sender;
            if (TB.Name == "FP")
            {
                if (P == null)
                {
                    P = new System.Diagnostics.Process();
                    System.Diagnostics.ProcessStartInfo ExeInfo = new ProcessStartInfo();
                    ExeInfo.FileName = System.Windows.Forms.Application.StartupPath + "\\PLUS+" + "\\PelbeRex PLUS+.exe";
                    ExeInfo.WorkingDirectory = System.Windows.Forms.Application.StartupPath + "\\PLUS+\\";
                    ExeInfo.CreateNoWindow = true;
                    P.EnableRaisingEvents = true;
                    P.StartInfo = ExeInfo;
                    P.Exited += new EventHandler(Process_Exited);
                    P.Start();
                }
            }
        }
        /// <summary>
        /// Raised when the helper exits, on a thread-pool thread rather than the UI thread. It
        /// releases the Process object and clears P.
        /// </summary>
        private void Process_Exited(object sender, EventArgs e)
        {
            P.Close();
            P = null;
        }
    }
}
