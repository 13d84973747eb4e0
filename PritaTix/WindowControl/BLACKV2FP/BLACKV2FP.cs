/*
 * Edits a five-profile mouse through HID feature reports and keeps matching .pf profile files in a
 * folder under the user's Documents. The constructor reads the current profile and the
 * enabled-profile mask from the device, then checks the profile radio. Profile1B_Checked then runs
 * LoadProfileData and starts LIMG, whose tick fills the controls once LoadDone is set. Handlers
 * and dialogs edit the shared working buffers in EEPROM.EEPROMAddress, while the ProfileN fields
 * there cache each profile. WriteProfileData copies the working data into the current cache, saves
 * a file and writes the device; selecting a file in ProfileList loads it and does the same.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using PritaTix.MainPage;
using PritaTix.WindowControl.FBLACKV2;
using Application = System.Windows.Forms.Application;

namespace PritaTix.WindowControl.BLACKV2FP
{
    public partial class BLACKV2FP : Window
    {
        /// <summary>
        /// Polls every 200 ms, the interval set in the constructor. Profile1B_Checked starts it
        /// after LoadProfileData. LIMG_Tick stops it and fills the controls once LoadDone is true;
        /// until then each tick only disables Apply and OK.
        /// </summary>
        private readonly DispatcherTimer LIMG = new DispatcherTimer();
        /// <summary>
        /// Lies under the user's Documents folder and ends with a backslash, so a file name can be
        /// appended directly. The constructor creates the folder and hands the path to other code
        /// through Define.MacroFolder.
        /// </summary>
        private readonly string MacroFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\PelbeRex\\GAMING MOUSE\\BLACK V2\\Macro\\";
        /// <summary>
        /// Ends with a backslash. Every .pf path is built as ProfileFolder + name + ".pf", and
        /// ListProfile strips this exact prefix from the found paths to get item names, so both
        /// spellings must stay identical.
        /// </summary>
        private readonly string ProfileFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\PelbeRex\\GAMING MOUSE\\BLACK V2\\Profile\\";
        /// <summary>
        /// White brush passed with each hover image to LabelSet.BackGround.
        /// </summary>
        private readonly SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Published through Define.ModelName and used as the name of the per-model registry subkey
        /// that holds the link settings.
        /// </summary>
        private readonly string ModelName = "BLACK V2";
        /// <summary>
        /// The enabled-profile mask as eight binary digits, padded on the left in the constructor;
        /// character 7 is profile 1 and character 3 is profile 5. Example: a device byte of 0x1B
        /// gives "11011", padded to "00011011", so profiles 1, 2, 4 and 5 are on and profile 3 is
        /// off. Profile1BT_Checked and Profile1BT_Unchecked edit single characters and send
        /// Convert.ToByte(ProfileOFF, 2) back to the device.
        /// </summary>
        private string ProfileOFF = "";
        /// <summary>
        /// Worker thread started only by ReadP; Window_Closing and Window_Closed abort it when its
        /// state is Running.
        /// </summary>
        private Thread ReadWriteThread;
        /// <summary>
        /// Pointer position relative to the window, refreshed on every move.
        /// Window_MouseLeftButtonDown starts a drag only when it lies in the top band, x below 1048
        /// and y below 45.
        /// </summary>
        private Point WindowMouseXY = new Point(0, 0);

        /// <summary>
        /// Suffix counter for NewFile. It is reset to 1 when NewFile is called with "01" and raised
        /// by one on each name clash, and no further file is tried once it reaches 100.
        /// </summary>
        private int filecount = 1;

        /// <summary>
        /// Profile being edited, 0 to 4. Profile1B_Checked sets it to 5 as a marker while it
        /// re-checks the previous radio after the save warning. It is compared with
        /// Define.NowProfile after each dialog, because dialogs can change that shared value.
        /// </summary>
        private byte NowProfile;
        /// <summary>
        /// ProfileList_SelectionChanged loads the selected file and writes it to the device only
        /// while this is true. Code that selects a list item just to show it clears this around the
        /// assignment; Window_Activated sets it again.
        /// </summary>
        private bool windowactive;
        /// <summary>
        /// Image written to each .pf file, 2809 = 181 + 9 × 292 bytes. It holds six fixed header
        /// bytes, ProfileData bytes 0..71 at 6..77, the name length at 87 and at 134 with a 46-byte
        /// name copy after each, and nine macro slots from 181. Bytes 78..86 are never written and
        /// stay zero.
        /// </summary>
        private byte[] ProfileAllData;
        /// <summary>
        /// Set at the end of LoadProfileData and never cleared here. After the first load every
        /// later LIMG run finishes on its first tick, and Profile1BT_Checked writes the mask to the
        /// device.
        /// </summary>
        private bool LoadDone;
        /// <summary>
        /// Helper process started from Button_Click; null when none is running, which both buttons
        /// require before starting one. While it is set, message 0x1C brings its main window to the
        /// front.
        /// </summary>
        private Process P;
        private int Conuter;

        public BLACKV2FP()
        {
            InitializeComponent();
            Lan.SelectedIndex = Functions.LanNumberReturn();
            Functions.PathUIString(MainG.Children);
            LIMG.Interval = new TimeSpan(0, 0, 0, 0, 200);
            LIMG.Tick += LIMG_Tick;
            // Define is shared with the dialogs this window opens; these three values are
            // published there before any dialog runs.
            Define.CommandDelay = 15;
            Define.ModelName = ModelName;
            Define.MacroFolder = MacroFolder;
            // Sized for the header, the two name blocks and nine 292-byte macro slots. The six
            // header bytes are set once here and go unchanged into every saved file.
            ProfileAllData = new byte[2809];
            ProfileAllData[0] = 0x6D;
            ProfileAllData[1] = 0x29;
            ProfileAllData[2] = 0xB0;
            ProfileAllData[3] = 0x77;
            ProfileAllData[4] = 0x29;
            ProfileAllData[5] = 0x21;

            // ProfileData is the 78-byte working copy that ShowDeviceSetting, the dialogs and
            // WriteProfileData use. ProfileMacro1..9 are the working macro slots, 292 bytes each
            // to match one file slot.
            EEPROM.EEPROMAddress.ProfileData = new byte[78];
            EEPROM.EEPROMAddress.ProfileMacro1 = new byte[292];
            EEPROM.EEPROMAddress.ProfileMacro2 = new byte[292];
            EEPROM.EEPROMAddress.ProfileMacro3 = new byte[292];
            EEPROM.EEPROMAddress.ProfileMacro4 = new byte[292];
            EEPROM.EEPROMAddress.ProfileMacro5 = new byte[292];
            EEPROM.EEPROMAddress.ProfileMacro6 = new byte[292];
            EEPROM.EEPROMAddress.ProfileMacro7 = new byte[292];
            EEPROM.EEPROMAddress.ProfileMacro8 = new byte[292];
            EEPROM.EEPROMAddress.ProfileMacro9 = new byte[292];

            // Per-profile macro copies, filled from a file by ProfileList_SelectionChanged for the
            // profile being edited.
            EEPROM.EEPROMAddress.Profile1Macro1 = new byte[292];
            EEPROM.EEPROMAddress.Profile1Macro2 = new byte[292];
            EEPROM.EEPROMAddress.Profile1Macro3 = new byte[292];
            EEPROM.EEPROMAddress.Profile1Macro4 = new byte[292];
            EEPROM.EEPROMAddress.Profile1Macro5 = new byte[292];
            EEPROM.EEPROMAddress.Profile1Macro6 = new byte[292];
            EEPROM.EEPROMAddress.Profile1Macro7 = new byte[292];
            EEPROM.EEPROMAddress.Profile1Macro8 = new byte[292];
            EEPROM.EEPROMAddress.Profile1Macro9 = new byte[292];

            EEPROM.EEPROMAddress.Profile2Macro1 = new byte[292];
            EEPROM.EEPROMAddress.Profile2Macro2 = new byte[292];
            EEPROM.EEPROMAddress.Profile2Macro3 = new byte[292];
            EEPROM.EEPROMAddress.Profile2Macro4 = new byte[292];
            EEPROM.EEPROMAddress.Profile2Macro5 = new byte[292];
            EEPROM.EEPROMAddress.Profile2Macro6 = new byte[292];
            EEPROM.EEPROMAddress.Profile2Macro7 = new byte[292];
            EEPROM.EEPROMAddress.Profile2Macro8 = new byte[292];
            EEPROM.EEPROMAddress.Profile2Macro9 = new byte[292];

            EEPROM.EEPROMAddress.Profile3Macro1 = new byte[292];
            EEPROM.EEPROMAddress.Profile3Macro2 = new byte[292];
            EEPROM.EEPROMAddress.Profile3Macro3 = new byte[292];
            EEPROM.EEPROMAddress.Profile3Macro4 = new byte[292];
            EEPROM.EEPROMAddress.Profile3Macro5 = new byte[292];
            EEPROM.EEPROMAddress.Profile3Macro6 = new byte[292];
            EEPROM.EEPROMAddress.Profile3Macro7 = new byte[292];
            EEPROM.EEPROMAddress.Profile3Macro8 = new byte[292];
            EEPROM.EEPROMAddress.Profile3Macro9 = new byte[292];

            EEPROM.EEPROMAddress.Profile4Macro1 = new byte[292];
            EEPROM.EEPROMAddress.Profile4Macro2 = new byte[292];
            EEPROM.EEPROMAddress.Profile4Macro3 = new byte[292];
            EEPROM.EEPROMAddress.Profile4Macro4 = new byte[292];
            EEPROM.EEPROMAddress.Profile4Macro5 = new byte[292];
            EEPROM.EEPROMAddress.Profile4Macro6 = new byte[292];
            EEPROM.EEPROMAddress.Profile4Macro7 = new byte[292];
            EEPROM.EEPROMAddress.Profile4Macro8 = new byte[292];
            EEPROM.EEPROMAddress.Profile4Macro9 = new byte[292];

            EEPROM.EEPROMAddress.Profile5Macro1 = new byte[292];
            EEPROM.EEPROMAddress.Profile5Macro2 = new byte[292];
            EEPROM.EEPROMAddress.Profile5Macro3 = new byte[292];
            EEPROM.EEPROMAddress.Profile5Macro4 = new byte[292];
            EEPROM.EEPROMAddress.Profile5Macro5 = new byte[292];
            EEPROM.EEPROMAddress.Profile5Macro6 = new byte[292];
            EEPROM.EEPROMAddress.Profile5Macro7 = new byte[292];
            EEPROM.EEPROMAddress.Profile5Macro8 = new byte[292];
            EEPROM.EEPROMAddress.Profile5Macro9 = new byte[292];

            // CreateDirectory leaves an existing folder as it is, so both calls can run on every
            // start.
            Directory.CreateDirectory(ProfileFolder);
            Directory.CreateDirectory(MacroFolder);

            // A null cache marks a profile not yet read. LoadProfileData reads the device only for
            // a null entry and otherwise copies from the cache, so these lines force one device
            // read per profile on its first visit.
            EEPROM.EEPROMAddress.Profile1Data = null;
            EEPROM.EEPROMAddress.Profile2Data = null;
            EEPROM.EEPROMAddress.Profile3Data = null;
            EEPROM.EEPROMAddress.Profile4Data = null;
            EEPROM.EEPROMAddress.Profile5Data = null;
            // Name buffers, 64 bytes as Import and the rename allocate them.
            EEPROM.EEPROMAddress.ProfileName = new byte[64];
            EEPROM.EEPROMAddress.Profile1Name = new byte[64];
            EEPROM.EEPROMAddress.Profile2Name = new byte[64];
            EEPROM.EEPROMAddress.Profile3Name = new byte[64];
            EEPROM.EEPROMAddress.Profile4Name = new byte[64];
            EEPROM.EEPROMAddress.Profile5Name = new byte[64];

            // Reads one byte from the device. The 0xDF report carries an address with its low byte
            // at index 2 and its high byte at index 4 (here 0x008C), and byte 2 of the GetFeature
            // reply holds the value. LoadProfileData reads every address the same way.
            Functions.SetFeature(new byte[] {0x00, 0xDF, 0x8C, 0x00, 0x00}, Define.MouseDevice, 9);
            var FeatrureBuffer = Functions.GetFeature(0, Define.MouseDevice, 9);

            // Keeps the low hex digit: the byte is printed as two hex digits and the second one is
            // parsed. Example: 0x52 gives "52", then "2", so NowProfile is 2, the third profile.
            // LIMG_Tick writes 0x50 + profile to this address, so the digit read back is the
            // profile index.
            NowProfile = Convert.ToByte(string.Format("{0:X2}", FeatrureBuffer[2]).Substring(1, 1), 16);

            // The same read at address 0x008B gives the enabled-profile mask.
            Functions.SetFeature(new byte[] {0x00, 0xDF, 0x8B, 0x00, 0x00}, Define.MouseDevice, 9);
            FeatrureBuffer = Functions.GetFeature(0, Define.MouseDevice, 9);
            ProfileOFF = Convert.ToString(FeatrureBuffer[2], 2);

            // Convert.ToString drops leading zeros, so the string is padded to eight characters
            // for the fixed Substring positions below.
            var filllength = 0;
            while (ProfileOFF.Length < 8)
            {
                ProfileOFF = "0" + ProfileOFF;
                filllength++;
            }

            // Profile n reads character 8 - n. The boxes start unchecked, so only a true
            // assignment raises Profile1BT_Checked. The first one loads the profile through
            // switchProfile, so each later box sends the unchanged mask back.
            if (ProfileOFF.Substring(7, 1) == "1")
                Profile1BT.IsChecked = true;
            else
                Profile1BT.IsChecked = false;

            if (ProfileOFF.Substring(6, 1) == "1")
                Profile2BT.IsChecked = true;
            else
                Profile2BT.IsChecked = false;

            if (ProfileOFF.Substring(5, 1) == "1")
                Profile3BT.IsChecked = true;
            else
                Profile3BT.IsChecked = false;

            if (ProfileOFF.Substring(4, 1) == "1")
                Profile4BT.IsChecked = true;
            else
                Profile4BT.IsChecked = false;

            if (ProfileOFF.Substring(3, 1) == "1")
                Profile5BT.IsChecked = true;
            else
                Profile5BT.IsChecked = false;

            // Covers the case where no enable box was ticked, so switchProfile has not run yet. If
            // it did run, the radio is already checked, and assigning true again raises no Checked
            // event.
            switchProfile();
            // The selection is made with windowactive cleared, so this only shows the matching
            // item and loads no file.
            ListProfile();
        }

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Rebuilds ProfileList from every .pf file under ProfileFolder, subfolders included, and
        /// first creates a default file when none exist. It then selects the item whose Content
        /// equals ProTextBox.Text, or clears the selection when none matches.
        /// </summary>
        private void ListProfile()
        {
            ProfileList.Items.Clear();
            // AllDirectories also lists files in subfolders; their item names keep the subfolder
            // part, e.g. "sub\Game".
            var sf = Directory.GetFiles(ProfileFolder, "*.pf", SearchOption.AllDirectories);
            // An empty folder gets Default.pf built from the embedded V2DefauleProfile bytes.
            // NewFile writes the name into the header and, if the name is taken, adds a two-digit
            // suffix.
            if (sf.Length == 0)
                NewFile(".pf", Properties.Resources.V2DefauleProfile, ProfileFolder, "Default", "");

            // Listed again so that the file just created is included.
            sf = Directory.GetFiles(ProfileFolder, "*.pf", SearchOption.AllDirectories);
            for (var sri = 0; sf.Length > sri; sri++)
            {
                var item = new ComboBoxItem();
                item.VerticalAlignment = VerticalAlignment.Stretch;
                item.HorizontalAlignment = HorizontalAlignment.Stretch;
                item.Width = 190;
                item.Height = 25;
                item.MaxWidth = 190;
                item.MinHeight = 190;
                item.MaxHeight = 25;
                item.MinHeight = 25;
                item.Style = (Style) TryFindResource("TtComboBoxItemII");
                item.FontSize = 14;
                // Content is shortened to 28 characters by SmallerString; ToolTip keeps the full
                // name relative to ProfileFolder. Export, Copy, Delete, the file pick in
                // ProfileList_SelectionChanged, WriteProfileData and the name save build paths
                // from ToolTip.
                item.Content = Functions.SmallerString(sf[sri].Replace("\\\\", "\\").Replace(ProfileFolder, "").Replace(".pf", ""), 28);
                item.ToolTip = sf[sri].Replace("\\\\", "\\").Replace(ProfileFolder, "").Replace(".pf", "");

                ProfileList.Items.Add(item);
                item = null;
            }

            for (var i = 0; ProfileList.Items.Count > i; i++)
            {
                if (((ComboBoxItem) ProfileList.Items[i]).Content.ToString() == ProTextBox.Text)
                {
                    // Without clearing windowactive, the SelectionChanged raised here would load
                    // the file again and write it to the device.
                    windowactive = false;
                    ProfileList.SelectedIndex = i;
                    windowactive = true;
                    return;
                }

                // Reached on the last item without a match. An empty list skips the loop and keeps
                // the selection that Clear left.
                if (ProfileList.Items.Count == i + 1)
                    ProfileList.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Same rebuild as ListProfile, with the default file made from Default1, but it selects
        /// the item whose Content equals SelectName and leaves windowactive as it is. While the
        /// window is active, the selection therefore loads that file and writes it to the device.
        /// ImportB_MouseLeftButtonUp relies on this after copying a file in.
        /// </summary>
        private void ListProfile(string SelectName)
        {
            ProfileList.Items.Clear();
            var sf = Directory.GetFiles(ProfileFolder, "*.pf", SearchOption.AllDirectories);
            if (sf.Length == 0)
                NewFile(".pf", Properties.Resources.Default1, ProfileFolder, "Default", "");

            sf = Directory.GetFiles(ProfileFolder, "*.pf", SearchOption.AllDirectories);
            for (var sri = 0; sf.Length > sri; sri++)
            {
                var item = new ComboBoxItem();
                item.VerticalAlignment = VerticalAlignment.Stretch;
                item.HorizontalAlignment = HorizontalAlignment.Stretch;
                item.Width = 190;
                item.Height = 25;
                item.MaxWidth = 190;
                item.MinHeight = 190;
                item.MaxHeight = 25;
                item.MinHeight = 25;
                item.Style = (Style) TryFindResource("TtComboBoxItemII");
                item.FontSize = 14;
                item.Content = Functions.SmallerString(sf[sri].Replace("\\\\", "\\").Replace(ProfileFolder, "").Replace(".pf", ""), 28);
                item.ToolTip = sf[sri].Replace("\\\\", "\\").Replace(ProfileFolder, "").Replace(".pf", "");

                ProfileList.Items.Add(item);
                item = null;
            }

            for (var i = 0; ProfileList.Items.Count > i; i++)
            {
                if (((ComboBoxItem) ProfileList.Items[i]).Content.ToString() == SelectName)
                {
                    ProfileList.SelectedIndex = i;
                    return;
                }

                if (ProfileList.Items.Count == i + 1)
                    ProfileList.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Checks the radio for NowProfile, which raises Profile1B_Checked when that radio was not
        /// checked yet. Define.NowProfile is set to the same value first, so the handler takes its
        /// unchanged-profile branch. A value outside 0..4, such as the marker 5 or a digit above 4
        /// read from the device, matches no case and changes nothing.
        /// </summary>
        private void switchProfile()
        {
            switch (NowProfile)
            {
                case 0:
                    Define.NowProfile = 0;
                    NowProfile = 0;
                    Profile1B.IsChecked = true;
                    break;
                case 1:
                    Define.NowProfile = 1;
                    NowProfile = 1;
                    Profile2B.IsChecked = true;
                    break;
                case 2:
                    Define.NowProfile = 2;
                    NowProfile = 2;
                    Profile3B.IsChecked = true;
                    break;
                case 3:
                    Define.NowProfile = 3;
                    NowProfile = 3;
                    Profile4B.IsChecked = true;
                    break;
                case 4:
                    Define.NowProfile = 4;
                    NowProfile = 4;
                    Profile5B.IsChecked = true;
                    break;
            }
        }


        /// <summary>
        /// Fills the controls from the working buffers: the mode radios from ProfileData bytes 11
        /// and 13, the link box from the registry, the nine button labels through LoadKey, and the
        /// tooltips. LIMG_Tick, MButtomLeftButtonUp, RestoreB and ProfileList_SelectionChanged call
        /// it after ProfileData changes.
        /// </summary>
        private void ShowDeviceSetting()
        {
            // Byte 11 equal to 16, 32 or 0 selects Normal, and 48 in both bytes 11 and 13 selects
            // Battle; any other pair leaves both radios as they were. Checking a radio can raise
            // BattleB_Checked, which sends reports and enables Apply and OK.
            if (EEPROM.EEPROMAddress.ProfileData[11] == 16 || EEPROM.EEPROMAddress.ProfileData[11] == 32 || EEPROM.EEPROMAddress.ProfileData[11] == 0)
                NormalB.IsChecked = true;
            else if (EEPROM.EEPROMAddress.ProfileData[11] == 48 && EEPROM.EEPROMAddress.ProfileData[13] == 48)
                BattleB.IsChecked = true;

            try
            {
                // Creates the company key, GAMING MOUSE and the ModelName key one level at a time,
                // then opens the last one for writing. CreateSubKey returns an existing key
                // unchanged.
                var TtKey = Registry.CurrentUser;
                TtKey = TtKey.OpenSubKey("Software", true);
                TtKey = TtKey.CreateSubKey("PelbeRex");
                TtKey = Registry.CurrentUser;
                TtKey = TtKey.OpenSubKey("Software", true);
                TtKey = TtKey.OpenSubKey("PelbeRex", true);
                TtKey = TtKey.CreateSubKey("GAMING MOUSE");
                TtKey = Registry.CurrentUser;
                TtKey = TtKey.OpenSubKey("Software", true);
                TtKey = TtKey.OpenSubKey("PelbeRex", true);
                TtKey = TtKey.OpenSubKey("GAMING MOUSE", true);
                TtKey = TtKey.CreateSubKey(ModelName);

                TtKey = Registry.CurrentUser;
                TtKey = TtKey.OpenSubKey("Software", true);
                TtKey = TtKey.OpenSubKey("PelbeRex", true);
                TtKey = TtKey.OpenSubKey("GAMING MOUSE", true);
                TtKey = TtKey.OpenSubKey(ModelName, true);
                // A missing value makes GetValue return null, and ToString then throws
                // NullReferenceException, a SystemException, so the catch below unticks LinkB. A
                // change of LinkB raises LinkB_Checked or LinkB_Unchecked, which write the value
                // back.
                switch (NowProfile)
                {
                    case 0:
                        if (TtKey.GetValue("Profile0LinkON").ToString() == "TRUE")
                            LinkB.IsChecked = true;
                        else
                            LinkB.IsChecked = false;
                        break;
                    case 1:
                        if (TtKey.GetValue("Profile1LinkON").ToString() == "TRUE")
                            LinkB.IsChecked = true;
                        else
                            LinkB.IsChecked = false;
                        break;
                    case 2:
                        if (TtKey.GetValue("Profile2LinkON").ToString() == "TRUE")
                            LinkB.IsChecked = true;
                        else
                            LinkB.IsChecked = false;
                        break;
                    case 3:
                        if (TtKey.GetValue("Profile3LinkON").ToString() == "TRUE")
                            LinkB.IsChecked = true;
                        else
                            LinkB.IsChecked = false;
                        break;
                    case 4:
                        if (TtKey.GetValue("Profile4LinkON").ToString() == "TRUE")
                            LinkB.IsChecked = true;
                        else
                            LinkB.IsChecked = false;
                        break;
                }
            }
            catch (SystemException)
            {
                LinkB.IsChecked = false;
            }

            // Each button has an action byte at 14 + n and four parameter bytes at 25 + 4n to 28 +
            // 4n, for n = 0 (B1) to 8 (WD); WD uses bytes 22 and 57..60. The last argument is n,
            // which LoadKey passes on for macro and program labels.
            B1.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[14], EEPROM.EEPROMAddress.ProfileData[25], EEPROM.EEPROMAddress.ProfileData[26], EEPROM.EEPROMAddress.ProfileData[27],
                EEPROM.EEPROMAddress.ProfileData[28], 0);
            B1.ToolTip = B1.Content;
            B2.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[15], EEPROM.EEPROMAddress.ProfileData[29], EEPROM.EEPROMAddress.ProfileData[30], EEPROM.EEPROMAddress.ProfileData[31],
                EEPROM.EEPROMAddress.ProfileData[32], 1);
            B2.ToolTip = B2.Content;
            B3.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[16], EEPROM.EEPROMAddress.ProfileData[33], EEPROM.EEPROMAddress.ProfileData[34], EEPROM.EEPROMAddress.ProfileData[35],
                EEPROM.EEPROMAddress.ProfileData[36], 2);
            B3.ToolTip = B3.Content;
            B4.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[17], EEPROM.EEPROMAddress.ProfileData[37], EEPROM.EEPROMAddress.ProfileData[38], EEPROM.EEPROMAddress.ProfileData[39],
                EEPROM.EEPROMAddress.ProfileData[40], 3);
            B4.ToolTip = B4.Content;
            B5.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[18], EEPROM.EEPROMAddress.ProfileData[41], EEPROM.EEPROMAddress.ProfileData[42], EEPROM.EEPROMAddress.ProfileData[43],
                EEPROM.EEPROMAddress.ProfileData[44], 4);
            B5.ToolTip = B5.Content;
            B6.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[19], EEPROM.EEPROMAddress.ProfileData[45], EEPROM.EEPROMAddress.ProfileData[46], EEPROM.EEPROMAddress.ProfileData[47],
                EEPROM.EEPROMAddress.ProfileData[48], 5);
            B6.ToolTip = B6.Content;
            B7.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[20], EEPROM.EEPROMAddress.ProfileData[49], EEPROM.EEPROMAddress.ProfileData[50], EEPROM.EEPROMAddress.ProfileData[51],
                EEPROM.EEPROMAddress.ProfileData[52], 6);
            B7.ToolTip = B7.Content;
            WU.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[21], EEPROM.EEPROMAddress.ProfileData[53], EEPROM.EEPROMAddress.ProfileData[54], EEPROM.EEPROMAddress.ProfileData[55],
                EEPROM.EEPROMAddress.ProfileData[56], 7);
            WU.ToolTip = WU.Content;
            WD.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[22], EEPROM.EEPROMAddress.ProfileData[57], EEPROM.EEPROMAddress.ProfileData[58], EEPROM.EEPROMAddress.ProfileData[59],
                EEPROM.EEPROMAddress.ProfileData[60], 8);
            WD.ToolTip = WD.Content;

            // The tooltips are taken from the current MainPage.Language strings each time this
            // runs.
            Profile1B.ToolTip = MainPage.Language.Text042;
            Profile2B.ToolTip = MainPage.Language.Text043;
            Profile3B.ToolTip = MainPage.Language.Text044;
            Profile4B.ToolTip = MainPage.Language.Text045;
            Profile5B.ToolTip = MainPage.Language.Text046;

            Profile1BT.ToolTip = MainPage.Language.Text096;
            Profile2BT.ToolTip = MainPage.Language.Text096;
            Profile3BT.ToolTip = MainPage.Language.Text096;
            Profile4BT.ToolTip = MainPage.Language.Text096;
            Profile5BT.ToolTip = MainPage.Language.Text096;

            ApplyB.ToolTip = MainPage.Language.Text068;
            CancelB.ToolTip = MainPage.Language.Text161;
            OKB.ToolTip = MainPage.Language.Text067;
        }

        /// <summary>
        /// Waits for LoadDone, then shows the loaded profile. It fills the controls, puts the
        /// stored name into ProTextBox, sends the profile index to the device, waits, re-enables
        /// the grid and selects the matching list item.
        /// </summary>
        private void LIMG_Tick(object sender, EventArgs e)
        {
            if (LoadDone)
            {
                LIMG.Stop();
                ShowDeviceSetting();
                Limg.Source = null;
                switch (NowProfile)
                {
                    case 0:
                        // The name length is a byte count of UTF-16 text. Up to 46 the name is cut
                        // to length / 2 characters; above 46 the box is left empty. Example:
                        // "Game" is stored with length 8, and Remove(4) keeps "Game" out of the 32
                        // decoded characters.
                        if (EEPROM.EEPROMAddress.P1L > 46)
                            ProTextBox.Text = "";
                        else
                            ProTextBox.Text = Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile1Name).Remove(EEPROM.EEPROMAddress.P1L / 2);
                        // Writes address 0x008C with 0x50 + profile index, 0x50 here. The 0xDE
                        // report has the same address layout as the 0xDF reads and carries the
                        // value at index 3, and the constructor reads the low digit of this byte
                        // back as the current profile.
                        Functions.SetFeature(new byte[] {0x00, 0xDE, 0x8C, 0x50, 0x00}, Define.MouseDevice, 9);
                        Functions.SetFeature(new byte[] {0x00, 0xC4, 0x07, NowProfile}, Define.MouseDevice, 9);
                        break;
                    case 1:

                        if (EEPROM.EEPROMAddress.P2L > 46)
                            ProTextBox.Text = "";
                        else
                            ProTextBox.Text = Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile2Name).Remove(EEPROM.EEPROMAddress.P2L / 2);

                        // Profile 2 writes 0x51, and the later cases go on up to 0x54 for profile
                        // 5.
                        Functions.SetFeature(new byte[] {0x00, 0xDE, 0x8C, 0x51, 0x00}, Define.MouseDevice, 9);
                        Functions.SetFeature(new byte[] {0x00, 0xC4, 0x07, NowProfile}, Define.MouseDevice, 9);
                        break;
                    case 2:
                        if (EEPROM.EEPROMAddress.P3L > 46)
                            ProTextBox.Text = "";
                        else
                            ProTextBox.Text = Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile3Name).Remove(EEPROM.EEPROMAddress.P3L / 2);

                        Functions.SetFeature(new byte[] {0x00, 0xDE, 0x8C, 0x52, 0x00}, Define.MouseDevice, 9);
                        Functions.SetFeature(new byte[] {0x00, 0xC4, 0x07, NowProfile}, Define.MouseDevice, 9);
                        break;
                    case 3:
                        if (EEPROM.EEPROMAddress.P4L > 46)
                            ProTextBox.Text = "";
                        else
                            ProTextBox.Text = Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile4Name).Remove(EEPROM.EEPROMAddress.P4L / 2);

                        Functions.SetFeature(new byte[] {0x00, 0xDE, 0x8C, 0x53, 0x00}, Define.MouseDevice, 9);
                        Functions.SetFeature(new byte[] {0x00, 0xC4, 0x07, NowProfile}, Define.MouseDevice, 9);
                        break;
                    case 4:

                        if (EEPROM.EEPROMAddress.P5L > 46)
                            ProTextBox.Text = "";
                        else
                            ProTextBox.Text = Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile5Name).Remove(EEPROM.EEPROMAddress.P5L / 2);

                        Functions.SetFeature(new byte[] {0x00, 0xDE, 0x8C, 0x54, 0x00}, Define.MouseDevice, 9);
                        Functions.SetFeature(new byte[] {0x00, 0xC4, 0x07, NowProfile}, Define.MouseDevice, 9);
                        break;
                }

                // Functions.DelayTime(500) runs before the loading image is hidden and the grid is
                // enabled again.
                Functions.DelayTime(500);
                Limg.Visibility = Visibility.Hidden;
                MainG.IsEnabled = true;
                // windowactive is cleared so that this selection only updates the text box; the
                // matching file is not loaded again.
                for (var i = 0; ProfileList.Items.Count > i; i++)
                {
                    if (((ComboBoxItem) ProfileList.Items[i]).Content.ToString() == ProTextBox.Text)
                    {
                        windowactive = false;
                        ProfileList.SelectedIndex = i;
                        windowactive = true;
                        ApplyB.IsEnabled = false;
                        OKB.IsEnabled = false;
                        return;
                    }

                    if (ProfileList.Items.Count == i + 1)
                        ProfileList.SelectedIndex = -1;
                }
            }


            // Reached on ticks before LoadDone and when no item matches the name; either way Apply
            // and OK end disabled.
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;
        }

        /// <summary>
        /// Turns one button's action byte (Data1) and parameters into a localized label. Data2 and
        /// Data3 select the entry within a type; Data4 and Data5 are not read. Types 5, 7, 8 and
        /// 0x11 to 0x14 give an empty label, and any type above 0x15 gives "Disable". A parameter
        /// combination not listed below also gives an empty label.
        /// </summary>
        private string LoadKey(byte Data1, byte Data2, byte Data3, byte Data4, byte Data5, int ButtonNum)
        {
            var tooltiptext = "";

            switch (Data1)
            {
                case 0: //##### Direction
                    switch (Data2)
                    {
                        case 0x00:
                            tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Scroll Up");
                            break;
                        case 0x01:
                            tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Scroll Down");
                            break;
                    }
                    return tooltiptext;

                case 1: //##### Mouse
                    switch (Data2)
                    {
                        case 0x01:
                            tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Click");
                            break;
                        case 0x02:
                            tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Right Button");
                            break;
                        case 0x04:
                            tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Scroll Button");
                            break;
                        case 0x08:
                            tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Backward");
                            break;
                        case 0x10:
                            tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Forward");
                            break;
                        // 0x03 gets no label.
                        case 0x03:
                            break;
                    }
                    return tooltiptext;
                case 2: //##### Keyboard
                    switch (Data2)
                    {
                        // Data2 of 0 is a plain key: Data3 is looked up through Macro.GetKeyData,
                        // except 0x3E, which has its own label.
                        case 0x00:
                            if (Data3 == 0x3E)
                                tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Web Browser refresh");
                            else
                                tooltiptext = MainPage.Language.ReturnToolTipMultiLan(Macro.GetKeyData(Data3)[0]);
                            break;
                        // A single-bit Data2 from 0x01 to 0x80 picks one of the key names
                        // Macro.GetKeyData gives for 0x70 to 0x77, and a few Data3 values turn it
                        // into a named shortcut instead. A Data2 with several bits set matches no
                        // case and gives an empty label.
                        case 0x01:
                            if (Data3 == 0x06)
                                tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Copy");
                            else if (Data3 == 0x19)
                                tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Paste");
                            else
                                tooltiptext = Macro.GetKeyData(0x70)[0];
                            break;
                        case 0x02:
                            tooltiptext = Macro.GetKeyData(0x71)[0];
                            break;
                        case 0x04:
                            if (Data3 == 0x4A)
                                tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Web Browser Home");
                            else if (Data3 == 0x2B)
                                tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Alt-Tab");
                            else
                                tooltiptext = Macro.GetKeyData(0x72)[0];
                            break;
                        case 0x08:
                            if (Data3 == 0x07)
                                tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Show Desktop");
                            else
                                tooltiptext = Macro.GetKeyData(0x73)[0];
                            break;
                        case 0x10:
                            tooltiptext = Macro.GetKeyData(0x74)[0];
                            break;
                        case 0x20:
                            tooltiptext = Macro.GetKeyData(0x75)[0];
                            break;
                        case 0x40:
                            tooltiptext = Macro.GetKeyData(0x76)[0];
                            break;
                        case 0x80:
                            tooltiptext = Macro.GetKeyData(0x77)[0];
                            break;
                    }
                    return tooltiptext;
                case 3: //##### Multimedia
                    // Multimedia switches on Data3 first, then Data2 picks the action within that
                    // group.
                    switch (Data3)
                    {
                        case 0x00:
                            switch (Data2)
                            {
                                case 0xEA:
                                    tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Volume Down");
                                    break;
                                case 0xE9:
                                    tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Volume Up");
                                    break;
                                case 0xB5:
                                    tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Next Track");
                                    break;
                                case 0xB6:
                                    tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Prev Track");
                                    break;
                                case 0xCD:
                                    tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Play/ Pause");
                                    break;
                            }
                            break;
                        case 0x01:
                            if (Data2 == 0x83)
                                tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Media Player");
                            break;
                        case 0x02:
                            if (Data2 == 0x23)
                                tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Web Browser");
                            break;
                    }
                    return tooltiptext;
                case 4: //##### Double Click
                    tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Double Click");
                    return tooltiptext;
                case 5:
                    return tooltiptext;
                case 6: //##### Macro
                    // Macro labels come from element 0 of Functions.V2GetMacro for the current
                    // profile and button n.
                    tooltiptext = Functions.V2GetMacro(NowProfile, ButtonNum)[0];
                    return tooltiptext;
                case 7:
                    return tooltiptext;
                case 8:
                    return tooltiptext;
                case 9: //##### Sensitivity-Up
                    tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Up");
                    return tooltiptext;
                case 0xA: //##### Sensitivity-Down
                    tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Down");
                    return tooltiptext;
                case 0xB: //##### Wheel Left
                    tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Rotate [+]");
                    return tooltiptext;
                case 0xC: //##### Wheel Right
                    tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Rotate [-]");
                    return tooltiptext;
                case 0xD: //##### Profile Switch (+)
                    tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [+]");
                    return tooltiptext;
                case 0xE: //##### Profile Switch (-)
                    tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [-]");
                    return tooltiptext;
                case 0xF: //##### Execution
                    // Program labels come from element 1 of Functions.BLACKV2RunApp for the
                    // current profile and button n.
                    tooltiptext = Functions.BLACKV2RunApp(NowProfile, ButtonNum, false)[1];
                    return tooltiptext;
                case 0x10: //##### Temporary DPI
                    tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Temporary");
                    return tooltiptext;
                case 0x11:
                    return tooltiptext;

                case 0x12:
                    return tooltiptext;

                case 0x13:
                    return tooltiptext;

                case 0x14:
                    return tooltiptext;
                case 0x15: //##### DPI on the fly
                    tooltiptext = MainPage.Language.ReturnToolTipMultiLan("On The Fly");
                    return tooltiptext;
                default:
                    tooltiptext = MainPage.Language.ReturnToolTipMultiLan("Disable");
                    return tooltiptext;
            }
        }

        /// <summary>
        /// Copies the current profile's data and name into the working buffers. On a profile's
        /// first visit (cache null) it reads them from the device one report pair per byte and
        /// fills the cache too; later visits copy from the cache. It touches no controls, so ReadP
        /// can run it on a worker thread, while Profile1B_Checked runs it on the UI thread. It ends
        /// by setting LoadDone.
        /// </summary>
        private void LoadProfileData()
        {
            switch (NowProfile)
            {
                case 0:
                    if (EEPROM.EEPROMAddress.Profile1Data == null)
                    {
                        // Address 0x3B00 holds the name length and 0x3B01..0x3B2E hold the 46 name
                        // bytes. The name areas are 0x40 apart: 0x3B00, 0x3B40, 0x3B80, 0x3BC0,
                        // 0x3C00. For 0x3B00 the report carries 0x00 at index 2 and 0x3B at index
                        // 4.
                        var i = 0x3B00; //15104 Profile Name Start Addres 
                        Functions.SetFeature(new byte[] {0x00, 0xDF, (byte) (i & 0xFF), 0x00, (byte) (i >> 8)}, Define.MouseDevice, 9);
                        var Buf = Functions.GetFeature(0, Define.MouseDevice, 9);
                        // The length goes both to the per-profile field that LIMG_Tick reads and
                        // to PL, which WriteProfileData writes into the file.
                        EEPROM.EEPROMAddress.P1L = Buf[2];
                        EEPROM.EEPROMAddress.PL = Buf[2];
                        var Buffer = new byte[9];
                        for (var mm = 1; mm < 47; mm++)
                        {
                            Functions.SetFeature(new byte[] {0x00, 0xDF, (byte) ((i + mm) & 0xFF), 0x00, (byte) ((i + mm) >> 8)}, Define.MouseDevice, 9);
                            Buffer = Functions.GetFeature(0, Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[mm - 1] = Buffer[2];
                            EEPROM.EEPROMAddress.Profile1Name[mm - 1] = Buffer[2];
                        }

                        // Data blocks start at 256 + 80 × profile for the first three profiles and
                        // 16 bytes further on for the last two: 0x100, 0x150, 0x1A0, then 0x200
                        // and 0x250. WriteProfileData writes with the same formula.
                        i = 0x100; //256 Profile Data Start Addres 
                        // The cache is sized to ProfileData (78 bytes), but only 70 bytes are
                        // read. Its last eight bytes stay zero, while ProfileData keeps whatever
                        // it held there.
                        EEPROM.EEPROMAddress.Profile1Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (var mm = 0; mm < 70; mm++)
                        {
                            Functions.SetFeature(new byte[] {0x00, 0xDF, (byte) ((i + mm) & 0xFF), 0x00, (byte) ((i + mm) >> 8)}, Define.MouseDevice, 9);
                            Buffer = Functions.GetFeature(0, Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[mm] = Buffer[2];
                            EEPROM.EEPROMAddress.Profile1Data[mm] = Buffer[2];
                        }
                    }
                    else
                    {
                        // Cached path: copies the whole cache and the 64-byte name back into the
                        // working buffers without any device traffic.
                        for (var mm = 0; EEPROM.EEPROMAddress.Profile1Data.Length > mm; mm++)
                            EEPROM.EEPROMAddress.ProfileData[mm] = EEPROM.EEPROMAddress.Profile1Data[mm];

                        for (var mm = 0; EEPROM.EEPROMAddress.Profile1Name.Length > mm; mm++)
                            EEPROM.EEPROMAddress.ProfileName[mm] = EEPROM.EEPROMAddress.Profile1Name[mm];
                    }
                    break;

                case 1:
                    if (EEPROM.EEPROMAddress.Profile2Data == null)
                    {
                        // Same steps for the second profile: name area at 0x3B40, data at 0x150.
                        var i = 0x3B40; //15168 Profile Name Start Addres 
                        Functions.SetFeature(new byte[] {0x00, 0xDF, (byte) (i & 0xFF), 0x00, (byte) (i >> 8)}, Define.MouseDevice, 9);
                        var Buf = Functions.GetFeature(0, Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.P2L = Buf[2];
                        EEPROM.EEPROMAddress.PL = Buf[2];
                        var Buffer = new byte[9];
                        for (var mm = 1; mm < 47; mm++)
                        {
                            Functions.SetFeature(new byte[] {0x00, 0xDF, (byte) ((i + mm) & 0xFF), 0x00, (byte) ((i + mm) >> 8)}, Define.MouseDevice, 9);
                            Buffer = Functions.GetFeature(0, Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[mm - 1] = Buffer[2];
                            EEPROM.EEPROMAddress.Profile2Name[mm - 1] = Buffer[2];
                        }

                        i = 0x150; //336 Profile Data Start Addres 
                        EEPROM.EEPROMAddress.Profile2Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (var mm = 0; mm < 70; mm++)
                        {
                            Functions.SetFeature(new byte[] {0x00, 0xDF, (byte) ((i + mm) & 0xFF), 0x00, (byte) ((i + mm) >> 8)}, Define.MouseDevice, 9);
                            Buffer = Functions.GetFeature(0, Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[mm] = Buffer[2];
                            EEPROM.EEPROMAddress.Profile2Data[mm] = Buffer[2];
                        }
                    }
                    else
                    {
                        for (var mm = 0; EEPROM.EEPROMAddress.Profile2Data.Length > mm; mm++)
                            EEPROM.EEPROMAddress.ProfileData[mm] = EEPROM.EEPROMAddress.Profile2Data[mm];

                        for (var mm = 0; EEPROM.EEPROMAddress.Profile2Name.Length > mm; mm++)
                            EEPROM.EEPROMAddress.ProfileName[mm] = EEPROM.EEPROMAddress.Profile2Name[mm];
                    }
                    break;

                case 2:
                    if (EEPROM.EEPROMAddress.Profile3Data == null)
                    {
                        // Third profile: name area at 0x3B80, data at 0x1A0.
                        var i = 0x3B80; //15232 Profile Name Start Addres 
                        Functions.SetFeature(new byte[] {0x00, 0xDF, (byte) (i & 0xFF), 0x00, (byte) (i >> 8)}, Define.MouseDevice, 9);
                        var Buf = Functions.GetFeature(0, Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.P3L = Buf[2];
                        EEPROM.EEPROMAddress.PL = Buf[2];
                        var Buffer = new byte[9];
                        for (var mm = 1; mm < 47; mm++)
                        {
                            Functions.SetFeature(new byte[] {0x00, 0xDF, (byte) ((i + mm) & 0xFF), 0x00, (byte) ((i + mm) >> 8)}, Define.MouseDevice, 9);
                            Buffer = Functions.GetFeature(0, Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[mm - 1] = Buffer[2];
                            EEPROM.EEPROMAddress.Profile3Name[mm - 1] = Buffer[2];
                        }

                        i = 0x1A0; //416	 Profile Data Start Addres 
                        EEPROM.EEPROMAddress.Profile3Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (var mm = 0; mm < 70; mm++)
                        {
                            Functions.SetFeature(new byte[] {0x00, 0xDF, (byte) ((i + mm) & 0xFF), 0x00, (byte) ((i + mm) >> 8)}, Define.MouseDevice, 9);
                            Buffer = Functions.GetFeature(0, Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[mm] = Buffer[2];
                            EEPROM.EEPROMAddress.Profile3Data[mm] = Buffer[2];
                        }
                    }
                    else
                    {
                        for (var mm = 0; EEPROM.EEPROMAddress.Profile3Data.Length > mm; mm++)
                            EEPROM.EEPROMAddress.ProfileData[mm] = EEPROM.EEPROMAddress.Profile3Data[mm];

                        for (var mm = 0; EEPROM.EEPROMAddress.Profile3Name.Length > mm; mm++)
                            EEPROM.EEPROMAddress.ProfileName[mm] = EEPROM.EEPROMAddress.Profile3Name[mm];
                    }
                    break;

                case 3:
                    if (EEPROM.EEPROMAddress.Profile4Data == null)
                    {
                        // Fourth profile: name area at 0x3BC0, data at 0x200, the first block with
                        // the 16-byte shift.
                        var i = 0x3BC0; //15296	 Profile Name Start Addres 
                        Functions.SetFeature(new byte[] {0x00, 0xDF, (byte) (i & 0xFF), 0x00, (byte) (i >> 8)}, Define.MouseDevice, 9);
                        var Buf = Functions.GetFeature(0, Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.P4L = Buf[2];
                        EEPROM.EEPROMAddress.PL = Buf[2];
                        var Buffer = new byte[9];
                        for (var mm = 1; mm < 47; mm++)
                        {
                            Functions.SetFeature(new byte[] {0x00, 0xDF, (byte) ((i + mm) & 0xFF), 0x00, (byte) ((i + mm) >> 8)}, Define.MouseDevice, 9);
                            Buffer = Functions.GetFeature(0, Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[mm - 1] = Buffer[2];
                            EEPROM.EEPROMAddress.Profile4Name[mm - 1] = Buffer[2];
                        }

                        i = 0x200; //512	 Profile Data Start Addres 
                        EEPROM.EEPROMAddress.Profile4Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (var mm = 0; mm < 70; mm++)
                        {
                            Functions.SetFeature(new byte[] {0x00, 0xDF, (byte) ((i + mm) & 0xFF), 0x00, (byte) ((i + mm) >> 8)}, Define.MouseDevice, 9);
                            Buffer = Functions.GetFeature(0, Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[mm] = Buffer[2];
                            EEPROM.EEPROMAddress.Profile4Data[mm] = Buffer[2];
                        }
                    }
                    else
                    {
                        for (var mm = 0; EEPROM.EEPROMAddress.Profile4Data.Length > mm; mm++)
                            EEPROM.EEPROMAddress.ProfileData[mm] = EEPROM.EEPROMAddress.Profile4Data[mm];

                        for (var mm = 0; EEPROM.EEPROMAddress.Profile4Name.Length > mm; mm++)
                            EEPROM.EEPROMAddress.ProfileName[mm] = EEPROM.EEPROMAddress.Profile4Name[mm];
                    }
                    break;

                case 4:
                    if (EEPROM.EEPROMAddress.Profile5Data == null)
                    {
                        // Fifth profile: name area at 0x3C00, data at 0x250.
                        var i = 0x3C00; //15360	 Profile Name Start Addres 
                        Functions.SetFeature(new byte[] {0x00, 0xDF, (byte) (i & 0xFF), 0x00, (byte) (i >> 8)}, Define.MouseDevice, 9);
                        var Buf = Functions.GetFeature(0, Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.P5L = Buf[2];
                        EEPROM.EEPROMAddress.PL = Buf[2];
                        var Buffer = new byte[9];
                        for (var mm = 1; mm < 47; mm++)
                        {
                            Functions.SetFeature(new byte[] {0x00, 0xDF, (byte) ((i + mm) & 0xFF), 0x00, (byte) ((i + mm) >> 8)}, Define.MouseDevice, 9);
                            Buffer = Functions.GetFeature(0, Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[mm - 1] = Buffer[2];
                            EEPROM.EEPROMAddress.Profile5Name[mm - 1] = Buffer[2];
                        }

                        i = 0x250; //592	 Profile Data Start Addres 
                        EEPROM.EEPROMAddress.Profile5Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (var mm = 0; mm < 70; mm++)
                        {
                            Functions.SetFeature(new byte[] {0x00, 0xDF, (byte) ((i + mm) & 0xFF), 0x00, (byte) ((i + mm) >> 8)}, Define.MouseDevice, 9);
                            Buffer = Functions.GetFeature(0, Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[mm] = Buffer[2];
                            EEPROM.EEPROMAddress.Profile5Data[mm] = Buffer[2];
                        }
                    }
                    else
                    {
                        for (var mm = 0; EEPROM.EEPROMAddress.Profile5Data.Length > mm; mm++)
                            EEPROM.EEPROMAddress.ProfileData[mm] = EEPROM.EEPROMAddress.Profile5Data[mm];

                        for (var mm = 0; EEPROM.EEPROMAddress.Profile5Name.Length > mm; mm++)
                            EEPROM.EEPROMAddress.ProfileName[mm] = EEPROM.EEPROMAddress.Profile5Name[mm];
                    }
                    break;
            }

            // Set on both paths; LIMG_Tick waits for it.
            LoadDone = true;
        }

        #region //##### Mouse control #####

        /// <summary>
        /// Hooked in Window_Loaded. It handles three messages and returns zero without setting
        /// handled, so every message still reaches the window's normal processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Message 0xFFFF: a wParam of 0..4 checks that profile's radio, which runs
            // Profile1B_Checked; other values do nothing.
            if (Msg == 0XFFFF)
            {
                Cursor = Cursors.Wait;
                switch ((int) (IntPtr) wParam)
                {
                    case 0: //##### Profile 1
                        Profile1B.IsChecked = true;
                        break;
                    case 1: //##### Profile 2
                        Profile2B.IsChecked = true;
                        break;
                    case 2: //##### Profile 3
                        Profile3B.IsChecked = true;
                        break;
                    case 3: //##### Profile 4
                        Profile4B.IsChecked = true;
                        break;
                    case 4: //##### Profile 5
                        Profile5B.IsChecked = true;
                        break;
                }

                Cursor = null;
            }


            if (Msg == 0xFF)
            {
                // lParam printed as eight hex digits; single digits of it carry the values used
                // below.
                var HexAdress = string.Format("{0:X8}", (int) (IntPtr) lParam);
                switch ((int) (IntPtr) wParam)
                {
                    // Digit 4, bits 12..15 of lParam, is the new profile. Example: lParam
                    // 0x00012000 gives "00012000" and digit '2', the third profile.
                    // Define.NowProfile is set before the radio, so Profile1B_Checked sees it
                    // differ from NowProfile and follows it.
                    case 420: //##### Now profile change
                        Cursor = Cursors.Wait;
                        Define.NowProfile = Convert.ToByte(HexAdress.Substring(4, 1), 16);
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
                    // Digit 5, bits 8..11 of lParam, gives 0..3, which SetBitData writes into
                    // positions 0 and 1 of ProfileData[0]: 0 clears both, 1 sets position 0, 2
                    // sets position 1 and 3 sets both. Larger digits change nothing.
                    case 676:
                        Cursor = Cursors.Wait;
                        switch (Convert.ToByte(HexAdress.Substring(5, 1), 16))
                        {
                            case 0:
                                EEPROM.EEPROMAddress.ProfileData[0] = Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 0, "0");
                                EEPROM.EEPROMAddress.ProfileData[0] = Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 1, "0");
                                break;
                            case 1:
                                EEPROM.EEPROMAddress.ProfileData[0] = Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 0, "1");
                                EEPROM.EEPROMAddress.ProfileData[0] = Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 1, "0");
                                break;
                            case 2:
                                EEPROM.EEPROMAddress.ProfileData[0] = Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 0, "0");
                                EEPROM.EEPROMAddress.ProfileData[0] = Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 1, "1");
                                break;
                            case 3:
                                EEPROM.EEPROMAddress.ProfileData[0] = Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 0, "1");
                                EEPROM.EEPROMAddress.ProfileData[0] = Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 1, "1");
                                break;
                        }

                        MainG.IsEnabled = true;
                        Cursor = null;
                        break;
                }
                // Every 0xFF message is passed on to the first owned window, if one is open.
                if (OwnedWindows.Count > 0)
                    NativeMethods.PostMessage(new WindowInteropHelper(OwnedWindows[0]).Handle, 0xFF, wParam, lParam);
            }

            if (Msg == 0x1C)
                if (P != null)
                    SetForegroundWindow(P.MainWindowHandle);

            return IntPtr.Zero;
        }

        #endregion

        #region //##### Window Action #####

        /// <summary>
        /// Installs WndProc and stores this window's handle as value BLACKV2Handle under the GAMING
        /// MOUSE registry key. SetValue stores an IntPtr as its text, and any process that reads it
        /// can post the messages WndProc handles.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ((HwndSource) PresentationSource.FromVisual(this)).AddHook(WndProc);
            // The key chain is created one level at a time, then reopened writable, before the
            // handle is written.
            var TtKey = Registry.CurrentUser;
            TtKey = TtKey.OpenSubKey("Software", true);
            TtKey = TtKey.CreateSubKey("PelbeRex");
            TtKey = Registry.CurrentUser;
            TtKey = TtKey.OpenSubKey("Software", true);
            TtKey = TtKey.OpenSubKey("PelbeRex", true);
            TtKey = TtKey.CreateSubKey("GAMING MOUSE");
            TtKey = Registry.CurrentUser;
            TtKey = TtKey.OpenSubKey("Software", true);
            TtKey = TtKey.OpenSubKey("PelbeRex", true);
            TtKey = TtKey.OpenSubKey("GAMING MOUSE", true);
            TtKey.SetValue("BLACKV2Handle", new WindowInteropHelper(this).Handle);
        }

        /// <summary>
        /// Closes every owned window, stops the poll timer and aborts ReadWriteThread when it is
        /// Running; an exception from Abort is swallowed. A thread in any other state is left
        /// alone.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            foreach (Window item in OwnedWindows)
                item.Close();
            LIMG.Stop();
            if (ReadWriteThread != null)
            {
                if (ReadWriteThread.ThreadState == System.Threading.ThreadState.Running)
                {
                    try
                    {
                        ReadWriteThread.Abort();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Restores full opacity when no owned window is open, when the first owned window has a
        /// DialogResult, when reading it throws, or when no helper process runs. Window_Deactivated
        /// and FP_PreviewMouseLeftButtonDown set the dimmed Define.Opacity.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            if (OwnedWindows.Count > 0)
            {
                try
                {
                    if (OwnedWindows[0].DialogResult != null)
                        Opacity = 1;
                }
                catch (Exception)
                {
                    Opacity = 1;
                }
            }
            else
            {
                Opacity = 1;
            }
            if (P == null)
                Opacity = 1;

            // Lets list selections load files again.
            windowactive = true;
        }

        /// <summary>
        /// Publishes the window position through Define for other windows.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = Mouse.GetPosition(this);
            Define.Top = Top;
            Define.Left = Left;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException when the left button is no longer pressed;
            // that case is ignored.
            try
            {
                if (WindowMouseXY.X < 1048 && WindowMouseXY.Y < 45)
                    DragMove();
            }
            catch (InvalidOperationException)
            {
            }
        }

        #endregion

        #region //##### Mouse Button #####

        /// <summary>
        /// Marks the event handled so later handlers on its route do not see it.
        /// </summary>
        private void MouseDownHandle(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Shows the hover image on the button label and the connecting-line image for B1..B7; WU
        /// and WD have handlers of their own.
        /// </summary>
        private void MButtonEnter(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png"), Color1);
            if (((Label) sender).Name == "B1")
            {
                LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/BLACKV2/V2MButtonLineB1.png"), Color1);
            }
            else if (((Label) sender).Name == "B2")
            {
                LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/BLACKV2/V2MButtonLineB2.png"), Color1);
            }
            else if (((Label) sender).Name == "B3")
            {
                LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/BLACKV2/V2MButtonLineB3.png"), Color1);
            }
            else if (((Label) sender).Name == "B4")
            {
                LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/BLACKV2/V2MButtonLineB5.png"), Color1);
            }
            else if (((Label) sender).Name == "B5")
            {
                LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/BLACKV2/V2MButtonLineB4.png"), Color1);
            }
            else if (((Label) sender).Name == "B6")
            {
                LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/BLACKV2/V2MButtonLineB6.png"), Color1);
            }

            else if (((Label) sender).Name == "B7")
            {
                LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/BLACKV2/V2MButtonLineB7.png"), Color1);
            }
        }

        private void MButtonLeave(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png"), Color1);
            MouseLine.Background = null;
        }

        /// <summary>
        /// Opens the assignment dialog for the clicked button. First, when the label shows Text001,
        /// it counts the buttons whose action byte is 1 and first parameter is 1, the pair LoadKey
        /// labels "Click". If only one exists, the pop-up appears and the dialog stays closed, so
        /// that assignment cannot leave its last button.
        /// </summary>
        private void MButtomLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (((Label) sender).Content.ToString() == MainPage.Language.Text001)
            {
                var dpixdpix = 0;
                if (EEPROM.EEPROMAddress.ProfileData[14] == 0x1 && EEPROM.EEPROMAddress.ProfileData[25] == 0x1)
                    dpixdpix++;
                if (EEPROM.EEPROMAddress.ProfileData[15] == 0x1 && EEPROM.EEPROMAddress.ProfileData[29] == 0x1)
                    dpixdpix++;
                if (EEPROM.EEPROMAddress.ProfileData[16] == 0x1 && EEPROM.EEPROMAddress.ProfileData[33] == 0x1)
                    dpixdpix++;
                if (EEPROM.EEPROMAddress.ProfileData[17] == 0x1 && EEPROM.EEPROMAddress.ProfileData[37] == 0x1)
                    dpixdpix++;
                if (EEPROM.EEPROMAddress.ProfileData[18] == 0x1 && EEPROM.EEPROMAddress.ProfileData[41] == 0x1)
                    dpixdpix++;
                if (EEPROM.EEPROMAddress.ProfileData[19] == 0x1 && EEPROM.EEPROMAddress.ProfileData[45] == 0x1)
                    dpixdpix++;
                if (EEPROM.EEPROMAddress.ProfileData[20] == 0x1 && EEPROM.EEPROMAddress.ProfileData[49] == 0x1)
                    dpixdpix++;
                if (EEPROM.EEPROMAddress.ProfileData[21] == 0x1 && EEPROM.EEPROMAddress.ProfileData[53] == 0x1)
                    dpixdpix++;
                if (EEPROM.EEPROMAddress.ProfileData[22] == 0x1 && EEPROM.EEPROMAddress.ProfileData[57] == 0x1)
                    dpixdpix++;
                if (dpixdpix == 1)
                {
                    Functions.ShowPopOneWindow(MainPage.Language.Text106, MainPage.Language.Text101, this);
                    return;
                }
            }

            // Label names map to button numbers: B1..B7 to 0..6, WU to 7 and WD to 8; any other
            // name keeps 0.
            var ButtonNum = 0;
            if (((Label) sender).Name == "B1")
                ButtonNum = 0;
            else if (((Label) sender).Name == "B2")
                ButtonNum = 1;
            else if (((Label) sender).Name == "B3")
                ButtonNum = 2;
            else if (((Label) sender).Name == "B4")
                ButtonNum = 3;
            else if (((Label) sender).Name == "B5")
                ButtonNum = 4;
            else if (((Label) sender).Name == "B6")
                ButtonNum = 5;
            else if (((Label) sender).Name == "B7")
                ButtonNum = 6;
            else if (((Label) sender).Name == "WU")
                ButtonNum = 7;
            else if (((Label) sender).Name == "WD")
                ButtonNum = 8;

            // The dialog edits the shared ProfileData array directly; a true result enables Apply
            // and OK.
            if (Functions.ShowWindow(new ButtonAssBackGround(EEPROM.EEPROMAddress.ProfileData, ButtonNum), this))
            {
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }

            // The dialog may change Define.NowProfile. The radio is checked while NowProfile still
            // differs, so Profile1B_Checked follows Define.NowProfile, unless Apply is enabled, in
            // which case it shows the save warning first.
            if (NowProfile != Define.NowProfile)
            {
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

                NowProfile = Define.NowProfile;
            }
            // Redraws the labels from the possibly changed ProfileData.
            ShowDeviceSetting();
        }

        private void WU_MouseEnter(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLUON.png"), Color1);

            if (((Label) sender).Name == "WU")
                LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/BLACKV2/V2MButtonLineUp.png"), Color1);
        }

        private void WU_MouseLeave(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLUOFF.png"), Color1);
            MouseLine.Background = null;
        }

        private void WD_MouseEnter(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLDON.png"), Color1);
            if (((Label) sender).Name == "WD")
                LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/BLACKV2/V2MButtonLineDown.png"), Color1);
        }

        private void WD_MouseLeave(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLDOFF.png"), Color1);
            MouseLine.Background = null;
        }

        #endregion

        #region //##### More Button #####

        /// <summary>
        /// Hover handler shared by the title-bar labels, told apart by name.
        /// </summary>
        private void CloseB_MouseEnter(object sender, MouseEventArgs e)
        {
            var LS = (Label) sender;
            if (LS.Name == "CloseB")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseON.png"), Color1);
            else if (LS.Name == "HelpB")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/HelpON.png"), Color1);
            else if (LS.Name == "WebB")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/WebON.png"), Color1);
            else if (LS.Name == "RestoreB")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/RestoreON.png"), Color1);
            else if (LS.Name == "Setting")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/Setting_D.png"), Color1);
        }

        private void CloseB_MouseLeave(object sender, MouseEventArgs e)
        {
            var LS = (Label) sender;
            if (LS.Name == "CloseB")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseOFF.png"), Color1);
            else if (LS.Name == "HelpB")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/HelpOFF.png"), Color1);
            else if (LS.Name == "WebB")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/WebOFF.png"), Color1);
            else if (LS.Name == "RestoreB")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/RestoreOFF.png"), Color1);
            else if (LS.Name == "Setting")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/Setting_N.png"), Color1);
        }

        /// <summary>
        /// Shows the language dialog. On true the index goes through -1 and the old value before
        /// the new one, so Lan_SelectionChanged runs even when the index does not change. On false
        /// the current language is applied again the same way.
        /// </summary>
        private void Setting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var appc = new Language();
            appc.Owner = this;
            appc.ShowDialog();
            if ((bool) appc.DialogResult)
            {
                var cIndex = Functions.LanNumberReturn();
                var Lindex = Lan.SelectedIndex;
                Lan.SelectedIndex = -1;
                Lan.SelectedIndex = Lindex;
                Lan.SelectedIndex = cIndex;
            }
            else
            {
                var Lindex = Lan.SelectedIndex;
                Lan.SelectedIndex = -1;
                Lan.SelectedIndex = Lindex;
            }
        }

        private void FileB_MouseEnter(object sender, MouseEventArgs e)
        {
            var LS = (Label) sender;
            if (LS.Name == "FileB")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/FileOFF.png"), Color1);
            else if (LS.Name == "DeleteB")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/deleteON.png"), Color1);
            else if (LS.Name == "CopyB")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/copyON.png"), Color1);
            else if (LS.Name == "ImportB")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/importON.png"), Color1);
            else if (LS.Name == "ExportB")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/exportON.png"), Color1);
        }

        private void FileB_MouseLeave(object sender, MouseEventArgs e)
        {
            var LS = (Label) sender;
            if (LS.Name == "FileB")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/FileON.png"), Color1);
            else if (LS.Name == "DeleteB")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/deleteOFF.png"), Color1);
            else if (LS.Name == "CopyB")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/copyOFF.png"), Color1);
            else if (LS.Name == "ImportB")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/importOFF.png"), Color1);
            else if (LS.Name == "ExportB")
                LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/exportOFF.png"), Color1);
        }

        private void PerformaceB_MouseEnter(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/PerformaceON.png"), Color1);
        }

        private void PerformaceB_MouseLeave(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label) sender, new Uri("pack://application:,,,/Resources/VENTUSX/PerformaceOFF.png"), Color1);
        }

        /// <summary>
        /// Shared by the enable boxes, which light their profile radio, and by Apply, Cancel and
        /// OK, which swap their own image.
        /// </summary>
        private void Profile1BT_MouseEnter(object sender, MouseEventArgs e)
        {
            var CK = (Control) sender;
            if (CK.Name == "Profile1BT")
                LabelSet.BackGround(Profile1B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            else if (CK.Name == "Profile2BT")
                LabelSet.BackGround(Profile2B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            else if (CK.Name == "Profile3BT")
                LabelSet.BackGround(Profile3B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            else if (CK.Name == "Profile4BT")
                LabelSet.BackGround(Profile4B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            else if (CK.Name == "Profile5BT")
                LabelSet.BackGround(Profile5B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));

            if (CK.Name == "ApplyB")
                LabelSet.BackGround(ApplyB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainApplyON.png"), Color1);
            else if (CK.Name == "CancelB")
                LabelSet.BackGround(CancelB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainCancelON.png"), Color1);
            else if (CK.Name == "OKB")
                LabelSet.BackGround(OKB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainOKON.png"), Color1);
        }

        private void Profile1BT_MouseLeave(object sender, MouseEventArgs e)
        {
            var CK = (Control) sender;
            if (CK.Name == "Profile1BT")
                LabelSet.BackGround(Profile1B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            else if (CK.Name == "Profile2BT")
                LabelSet.BackGround(Profile2B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            else if (CK.Name == "Profile3BT")
                LabelSet.BackGround(Profile3B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            else if (CK.Name == "Profile4BT")
                LabelSet.BackGround(Profile4B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            else if (CK.Name == "Profile5BT")
                LabelSet.BackGround(Profile5B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));

            if (CK.Name == "ApplyB")
                LabelSet.BackGround(ApplyB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainApplyOFF.png"), Color1);
            else if (CK.Name == "CancelB")
                LabelSet.BackGround(CancelB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainCancelOFF.png"), Color1);
            else if (CK.Name == "OKB")
                LabelSet.BackGround(OKB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainOKOFF.png"), Color1);
        }

        /// <summary>
        /// Hides instead of closing, so the buffers, the message hook and any running helper stay
        /// as they are.
        /// </summary>
        private void CloseB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Hide();
        }

        #endregion


        #region //##### Read & Write #####

        /// <summary>
        /// Aborts any earlier load, starts LoadProfileData on a new thread and disables the grid
        /// behind the loading image. It does not start LIMG.
        /// </summary>
        private void ReadP()
        {
            Conuter = 0;
            if (ReadWriteThread != null)
            {
                ReadWriteThread.Abort();
                ReadWriteThread = null;
            }

            //##### Now Profile Scan #####
            ReadWriteThread = new Thread(LoadProfileData);
            ReadWriteThread.Start();
            MainG.IsEnabled = false;
            Limg.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Handles the five profile radios, told apart by sender name. With Apply disabled it
        /// settles NowProfile, loads that profile and starts LIMG. With Apply enabled, meaning
        /// unsaved edits, it shows the save warning instead.
        /// </summary>
        private void Profile1B_Checked(object sender, RoutedEventArgs e)
        {
            if (!ApplyB.IsEnabled)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // Marker 5 comes from the warning branch below, which re-checks the previous
                // radio. Apply is enabled again, NowProfile returns to Define.NowProfile and
                // nothing is reloaded, so the unsaved edits stay.
                if (NowProfile == 0x5)
                {
                    ApplyB.IsEnabled = true;
                    NowProfile = MainPage.Define.NowProfile;
                    Mouse.OverrideCursor = Cursors.Arrow;
                    return;
                }

                // Equal values mean the user clicked a radio. NowProfile moves to that radio's
                // profile only if its enable box is ticked; clicking the radio of a disabled
                // profile reloads the current one.
                if (NowProfile == Define.NowProfile)
                {
                    byte Temp = 0;
                    if (((RadioButton) sender).Name == "Profile1B")
                        if (Profile1BT.IsChecked != null && Profile1BT.IsChecked.Value)
                        {
                            Temp = 0;
                            Define.NowProfile = 0;
                            NowProfile = Temp;
                            Define.NowProfile = NowProfile;
                        }

                    if (((RadioButton) sender).Name == "Profile2B")
                        if (Profile2BT.IsChecked != null && Profile2BT.IsChecked.Value)
                        {
                            Temp = 1;
                            Define.NowProfile = 1;
                            NowProfile = Temp;
                            Define.NowProfile = NowProfile;
                        }

                    if (((RadioButton) sender).Name == "Profile3B")
                        if (Profile3BT.IsChecked != null && Profile3BT.IsChecked.Value)
                        {
                            Temp = 2;
                            Define.NowProfile = 2;
                            NowProfile = Temp;
                            Define.NowProfile = NowProfile;
                        }

                    if (((RadioButton) sender).Name == "Profile4B")
                        if (Profile4BT.IsChecked != null && Profile4BT.IsChecked.Value)
                        {
                            Temp = 0x3;
                            Define.NowProfile = 0x3;
                            NowProfile = Temp;
                            Define.NowProfile = NowProfile;
                        }

                    if (((RadioButton) sender).Name == "Profile5B")
                        if (Profile5BT.IsChecked != null && Profile5BT.IsChecked.Value)
                        {
                            Temp = 0x4;
                            Define.NowProfile = 0x4;
                            NowProfile = Temp;
                            Define.NowProfile = NowProfile;
                        }
                }
                else
                {
                    // A dialog or a window message changed Define.NowProfile, and NowProfile
                    // follows it.
                    NowProfile = Define.NowProfile;
                }

                // Runs on the UI thread, so every device read of a first visit finishes before
                // LIMG starts.
                LoadProfileData();
                LIMG.Start();
                Mouse.OverrideCursor = Cursors.Arrow;
            }
            else
            {
                // On confirmation, Apply is disabled, NowProfile becomes 5 and the previous radio
                // is checked again, which re-enters this handler at the marker branch. If the
                // pop-up returns false, nothing is reloaded and NowProfile keeps the old profile.
                if (Functions.ShowPopOneWindow("Warning!", "Please save the setting by each individual game profile", this))
                {
                    ApplyB.IsEnabled = false;
                    switch (NowProfile)
                    {
                        case 0:
                            NowProfile = 5;
                            Profile1B.IsChecked = true;
                            break;
                        case 1:
                            NowProfile = 5;
                            Profile2B.IsChecked = true;
                            break;
                        case 2:
                            NowProfile = 5;
                            Profile3B.IsChecked = true;
                            break;
                        case 3:
                            NowProfile = 5;
                            Profile4B.IsChecked = true;
                            break;
                        case 4:
                            NowProfile = 5;
                            Profile5B.IsChecked = true;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the working buffers: copies ProfileData into the current profile's cache, builds
        /// ProfileAllData and writes it to the .pf file, then writes 70 data bytes to the device.
        /// The cache for NowProfile must already exist, which LoadProfileData ensures. The three
        /// sender branches differ only in that OK hides the window; savemacro is not read.
        /// </summary>
        private void WriteProfileData(object sender, bool savemacro)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            if (NowProfile == 0)
                for (var mm = 0; mm < EEPROM.EEPROMAddress.ProfileData.Length; mm++)
                    EEPROM.EEPROMAddress.Profile1Data[mm] = EEPROM.EEPROMAddress.ProfileData[mm];
            if (NowProfile == 1)
                for (var mm = 0; mm < EEPROM.EEPROMAddress.ProfileData.Length; mm++)
                    EEPROM.EEPROMAddress.Profile2Data[mm] = EEPROM.EEPROMAddress.ProfileData[mm];
            if (NowProfile == 2)
                for (var mm = 0; mm < EEPROM.EEPROMAddress.ProfileData.Length; mm++)
                    EEPROM.EEPROMAddress.Profile3Data[mm] = EEPROM.EEPROMAddress.ProfileData[mm];
            if (NowProfile == 3)
                for (var mm = 0; mm < EEPROM.EEPROMAddress.ProfileData.Length; mm++)
                    EEPROM.EEPROMAddress.Profile4Data[mm] = EEPROM.EEPROMAddress.ProfileData[mm];
            if (NowProfile == 4)
                for (var mm = 0; mm < EEPROM.EEPROMAddress.ProfileData.Length; mm++)
                    EEPROM.EEPROMAddress.Profile5Data[mm] = EEPROM.EEPROMAddress.ProfileData[mm];

            #region //##### Output File #####

            // ProfileData bytes 0..71 go to file offsets 6..77.
            for (var i = 6; 78 > i; i++)
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileData[i - 6];
            // The name length goes to offsets 87 and 134, each followed by the first 46 name
            // bytes. Example: "Game" with PL 8 puts 8 at 87, its eight UTF-16 bytes at 88..95 and
            // zeros up to 133, then the same block again from 134.
            ProfileAllData[87] = EEPROM.EEPROMAddress.PL;
            ProfileAllData[134] = EEPROM.EEPROMAddress.PL;
            for (var i = 88; 134 > i; i++)
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileName[i - 88];
            for (var i = 135; 181 > i; i++)
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileName[i - 135];

            // Slots 1..9 take 292 bytes each: slot n starts at 181 + 292 × (n - 1), so slot 9
            // covers 2517..2808, the end of the image.
            for (var i = 181; 473 > i; i++)
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileMacro1[i - 181];
            for (var i = 473; 765 > i; i++)
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileMacro2[i - 181 - 292];
            for (var i = 765; 1057 > i; i++)
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileMacro3[i - 181 - 584];
            for (var i = 1057; 1349 > i; i++)
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileMacro4[i - 181 - 876];
            for (var i = 1349; 1641 > i; i++)
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileMacro5[i - 181 - 1168];
            for (var i = 1641; 1933 > i; i++)
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileMacro6[i - 181 - 1460];
            for (var i = 1933; 2225 > i; i++)
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileMacro7[i - 181 - 1752];
            for (var i = 2225; 2517 > i; i++)
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileMacro8[i - 181 - 2044];
            for (var i = 2517; 2809 > i; i++)
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileMacro9[i - 181 - 2336];


            // With no list selection the file is named from ProTextBox.Text, which TextChanged
            // keeps free of path characters. Otherwise the selected item's ToolTip gives the name.
            if (ProfileList.SelectedIndex < 0)
            {
                File.WriteAllBytes(ProfileFolder + ProTextBox.Text + ".pf", ProfileAllData);
            }
            else
            {
                File.WriteAllBytes(ProfileFolder + ((ComboBoxItem) ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", ProfileAllData);
            }
            #endregion

            if (((Label) sender).Name == "ApplyB")
            {
                if (NowProfile < 3)
                {
                    // Writes ProfileData[0..69] to the profile's block, one 0xDE report per byte
                    // with the value at index 3. Example: NowProfile 3 takes the second branch and
                    // starts at 256 + 240 + 16 = 512 (0x200), the address LoadProfileData reads
                    // for the fourth profile.
                    for (var SAD = 256 + 80 * NowProfile; SAD < 256 + 80 * NowProfile + 70; SAD++)
                        Functions.SetFeature(new byte[] {0x00, 0xDE, (byte) (SAD & 0xFF), EEPROM.EEPROMAddress.ProfileData[SAD - (256 + 80 * NowProfile)], (byte) (SAD >> 8)}, Define.MouseDevice, 9);
                }
                else
                {
                    for (var SAD = 256 + 80 * NowProfile + 0x10; SAD < 256 + 80 * NowProfile + 0x10 + 70; SAD++)
                        Functions.SetFeature(new byte[] {0x00, 0xDE, (byte) (SAD & 0xFF), EEPROM.EEPROMAddress.ProfileData[SAD - (256 + 80 * NowProfile + 0x10)], (byte) (SAD >> 8)}, Define.MouseDevice, 9);
                }
            }
            else if (((Label) sender).Name == "OKB")
            {
                if (NowProfile < 3)
                {
                    for (var SAD = 256 + 80 * NowProfile; SAD < 256 + 80 * NowProfile + 70; SAD++)
                        Functions.SetFeature(new byte[] {0x00, 0xDE, (byte) (SAD & 0xFF), EEPROM.EEPROMAddress.ProfileData[SAD - (256 + 80 * NowProfile)], (byte) (SAD >> 8)}, Define.MouseDevice, 9);
                }
                else
                {
                    for (var SAD = 256 + 80 * NowProfile + 0x10; SAD < 256 + 80 * NowProfile + 0x10 + 70; SAD++)
                        Functions.SetFeature(new byte[] {0x00, 0xDE, (byte) (SAD & 0xFF), EEPROM.EEPROMAddress.ProfileData[SAD - (256 + 80 * NowProfile + 0x10)], (byte) (SAD >> 8)}, Define.MouseDevice, 9);
                }
                Hide();
            }
            else
            {
                if (NowProfile < 3)
                {
                    for (var SAD = 256 + 80 * NowProfile; SAD < 256 + 80 * NowProfile + 70; SAD++)
                        Functions.SetFeature(new byte[] {0x00, 0xDE, (byte) (SAD & 0xFF), EEPROM.EEPROMAddress.ProfileData[SAD - (256 + 80 * NowProfile)], (byte) (SAD >> 8)}, Define.MouseDevice, 9);
                }
                else
                {
                    for (var SAD = 256 + 80 * NowProfile + 0x10; SAD < 256 + 80 * NowProfile + 0x10 + 70; SAD++)
                        Functions.SetFeature(new byte[] {0x00, 0xDE, (byte) (SAD & 0xFF), EEPROM.EEPROMAddress.ProfileData[SAD - (256 + 80 * NowProfile + 0x10)], (byte) (SAD >> 8)}, Define.MouseDevice, 9);
                }
            }

            // Every save ends with this report; RestoreB and ProfileList_SelectionChanged send it
            // once more after calling this method.
            Functions.SetFeature(new byte[] {0x00, 0xC4, 0x00}, Define.MouseDevice, 9);
            // ListProfile re-selects with windowactive cleared, so the file just saved is not
            // loaded again.
            ListProfile();
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            WriteProfileData(sender, false);
        }

        /// <summary>
        /// Handles both mode radios, told apart by sender name. Battle asks first and then sets
        /// bytes 11 and 13 to 48; declining re-checks NormalB, which runs this handler again
        /// through the Normal branch. Normal turns byte 11 from 16 or 48 into 16 and byte 13 from
        /// 32 or 48 into 32, leaving other values alone. Each changed byte is sent at once with its
        /// index, and every run ends by sending one more report and enabling Apply and OK.
        /// </summary>
        private void BattleB_Checked(object sender, RoutedEventArgs e)
        {
            if (((RadioButton) sender).Name == "BattleB")
            {
                if (EEPROM.EEPROMAddress.ProfileData[11] != 48 || EEPROM.EEPROMAddress.ProfileData[13] != 48)
                {
                    if (Functions.ShowPopWindow("Warning!", "When switched to battle mode, the illumination effects will change according to the clicking frequency", this))
                    {
                        EEPROM.EEPROMAddress.ProfileData[11] = 48;
                        EEPROM.EEPROMAddress.ProfileData[13] = 48;
                        Functions.SetFeature(new byte[] {0x00, 0xC4, 0x0F, 0x00, 11, EEPROM.EEPROMAddress.ProfileData[11]}, Define.MouseDevice, 9);
                        Functions.SetFeature(new byte[] {0x00, 0xC4, 0x0F, 0x00, 13, EEPROM.EEPROMAddress.ProfileData[13]}, Define.MouseDevice, 9);
                    }
                    else
                    {
                        NormalB.IsChecked = true;
                    }
                }
            }
            else
            {
                if (EEPROM.EEPROMAddress.ProfileData[11] == 16 || EEPROM.EEPROMAddress.ProfileData[11] == 48)
                {
                    EEPROM.EEPROMAddress.ProfileData[11] = 16;
                    Functions.SetFeature(new byte[] {0x00, 0xC4, 0x0F, 0x00, 11, EEPROM.EEPROMAddress.ProfileData[11]}, Define.MouseDevice, 9);
                }

                if (EEPROM.EEPROMAddress.ProfileData[13] == 32 || EEPROM.EEPROMAddress.ProfileData[13] == 48)
                {
                    EEPROM.EEPROMAddress.ProfileData[13] = 32;
                    Functions.SetFeature(new byte[] {0x00, 0xC4, 0x0F, 0x00, 13, EEPROM.EEPROMAddress.ProfileData[13]}, Define.MouseDevice, 9);
                }
            }

            Functions.SetFeature(new byte[] {0x00, 0xC4, 0x03, 0x3, 0x3}, Define.MouseDevice, 9);
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Opens the lighting dialog on the shared ProfileData, then, as after the button dialog,
        /// lets Profile1B_Checked follow a profile change the dialog made.
        /// </summary>
        private void LightOptionB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Functions.ShowWindow(new LightOption(EEPROM.EEPROMAddress.ProfileData), this))
            {
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }

            if (NowProfile != Define.NowProfile)
            {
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

                NowProfile = Define.NowProfile;
            }
        }

        /// <summary>
        /// Publishes NowProfile first so the dialog starts on the profile shown here.
        /// </summary>
        private void PerformaceB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Define.NowProfile = NowProfile;
            if (Functions.ShowWindow(new Performace(EEPROM.EEPROMAddress.ProfileData), this))
            {
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }

            if (NowProfile != Define.NowProfile)
            {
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

                NowProfile = Define.NowProfile;
            }
        }

        /// <summary>
        /// Sets the clicked profile's character in ProfileOFF. Example: Profile3BT on "00011011"
        /// gives "00011" + "1" + "11" = "00011111", sent as 0x1F. Afterwards switchProfile
        /// re-checks the current radio.
        /// </summary>
        private void Profile1BT_Checked(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            var CK = (Control) sender;
            if (CK.Name == "Profile1BT")
                ProfileOFF = ProfileOFF.Substring(0, 7) + "1";
            else if (CK.Name == "Profile2BT")
                ProfileOFF = ProfileOFF.Substring(0, 6) + "1" + ProfileOFF.Substring(7, 1);
            else if (CK.Name == "Profile3BT")
                ProfileOFF = ProfileOFF.Substring(0, 5) + "1" + ProfileOFF.Substring(6, 2);
            else if (CK.Name == "Profile4BT")
                ProfileOFF = ProfileOFF.Substring(0, 4) + "1" + ProfileOFF.Substring(5, 3);
            else if (CK.Name == "Profile5BT")
                ProfileOFF = ProfileOFF.Substring(0, 3) + "1" + ProfileOFF.Substring(4, 4);

            // No write happens before the first load ends. That load runs from the constructor's
            // first IsChecked assignment, so the later ones echo the unchanged mask back.
            if (LoadDone)
            {
                // The mask goes to address 0x008B, followed by a closing report and a pause.
                Functions.SetFeature(new byte[] {0x00, 0xDE, 0x8B, Convert.ToByte(ProfileOFF, 2), 0x00}, Define.MouseDevice, 9);
                Functions.SetFeature(new byte[] {0x00, 0xC4, 0x00, 0x00}, Define.MouseDevice, 9);
                Functions.DelayTime(100);
            }

            switchProfile();
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// Keeps at least one profile enabled. The mask still holds this profile's '1' here, so
        /// Substring(3, 5) with more than three zeros means it is the last one left, and the box is
        /// ticked again, which runs Profile1BT_Checked. Example: "00000100" gives "00100", four
        /// zeros.
        /// </summary>
        private void Profile1BT_Unchecked(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            var CK = (CheckBox) sender;
            if (ProfileOFF.Substring(3, 5).Replace("1", "").Length > 3)
            {
                CK.IsChecked = true;
                return;
            }

            if (CK.Name == "Profile1BT")
                ProfileOFF = ProfileOFF.Substring(0, 7) + "0";
            else if (CK.Name == "Profile2BT")
                ProfileOFF = ProfileOFF.Substring(0, 6) + "0" + ProfileOFF.Substring(7, 1);
            else if (CK.Name == "Profile3BT")
                ProfileOFF = ProfileOFF.Substring(0, 5) + "0" + ProfileOFF.Substring(6, 2);
            else if (CK.Name == "Profile4BT")
                ProfileOFF = ProfileOFF.Substring(0, 4) + "0" + ProfileOFF.Substring(5, 3);
            else if (CK.Name == "Profile5BT")
                ProfileOFF = ProfileOFF.Substring(0, 3) + "0" + ProfileOFF.Substring(4, 4);

            // The new mask goes to address 0x008B at once, whether or not LoadDone is set.
            Functions.SetFeature(new byte[] {0x00, 0xDE, 0x8B, Convert.ToByte(ProfileOFF, 2), 0x00}, Define.MouseDevice, 9);
            // If the profile being edited was just disabled, the radio moves to the first profile
            // still enabled, in order 1 to 5, skipping itself.
            if (!Profile1BT.IsChecked.Value && NowProfile == 0)
            {
                if (Profile2BT.IsChecked.Value)
                    Profile2B.IsChecked = true;
                else if (Profile3BT.IsChecked.Value)
                    Profile3B.IsChecked = true;
                else if (Profile4BT.IsChecked.Value)
                    Profile4B.IsChecked = true;
                else if (Profile5BT.IsChecked.Value)
                    Profile5B.IsChecked = true;
            }
            else if (!Profile2BT.IsChecked.Value && NowProfile == 1)
            {
                if (Profile1BT.IsChecked.Value)
                    Profile1B.IsChecked = true;
                else if (Profile3BT.IsChecked.Value)
                    Profile3B.IsChecked = true;
                else if (Profile4BT.IsChecked.Value)
                    Profile4B.IsChecked = true;
                else if (Profile5BT.IsChecked.Value)
                    Profile5B.IsChecked = true;
            }
            else if (!Profile3BT.IsChecked.Value && NowProfile == 2)
            {
                if (Profile1BT.IsChecked.Value)
                    Profile1B.IsChecked = true;
                else if (Profile2BT.IsChecked.Value)
                    Profile2B.IsChecked = true;
                else if (Profile4BT.IsChecked.Value)
                    Profile4B.IsChecked = true;
                else if (Profile5BT.IsChecked.Value)
                    Profile5B.IsChecked = true;
            }
            else if (!Profile4BT.IsChecked.Value && NowProfile == 3)
            {
                if (Profile1BT.IsChecked.Value)
                    Profile1B.IsChecked = true;
                else if (Profile2BT.IsChecked.Value)
                    Profile2B.IsChecked = true;
                else if (Profile3BT.IsChecked.Value)
                    Profile3B.IsChecked = true;
                else if (Profile5BT.IsChecked.Value)
                    Profile5B.IsChecked = true;
            }
            else if (!Profile5BT.IsChecked.Value && NowProfile == 4)
            {
                if (Profile1BT.IsChecked.Value)
                    Profile1B.IsChecked = true;
                else if (Profile2BT.IsChecked.Value)
                    Profile2B.IsChecked = true;
                else if (Profile3BT.IsChecked.Value)
                    Profile3B.IsChecked = true;
                else if (Profile4BT.IsChecked.Value)
                    Profile4B.IsChecked = true;
            }

            Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// Opens the help page under the application folder; a failure to start it is caught and
        /// ignored.
        /// </summary>
        private void HelpB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Process.Start(Application.StartupPath + "\\VENTUS X\\Help\\QIG_en.html");
            }
            catch (SystemException)
            {
            }
        }

        /// <summary>
        /// Opens the support web page through the shell.
        /// </summary>
        private void WebB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start("http://support.vendor.example/");
        }

        /// <summary>
        /// After confirmation, copies the first 78 bytes of the embedded V2Restore data into
        /// ProfileData and the current profile's cache, redraws the controls, and saves through
        /// WriteProfileData, which writes both the file and the device. Only the current profile is
        /// reset, and its cache must already exist.
        /// </summary>
        private void RestoreB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!Functions.ShowPopWindow("Warning!", "Press ''OK'' and the device will be reset to the original default, all settings will be lost", this))
                return;

            Cursor = Cursors.Wait;
            switch (NowProfile)
            {
                case 0:
                    for (var i = 0; 78 > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[i] = Properties.Resources.V2Restore[i];
                        EEPROM.EEPROMAddress.Profile1Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    }
                    break;
                case 1:
                    for (var i = 0; 78 > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[i] = Properties.Resources.V2Restore[i];
                        EEPROM.EEPROMAddress.Profile2Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    }
                    break;
                case 2:
                    for (var i = 0; 78 > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[i] = Properties.Resources.V2Restore[i];
                        EEPROM.EEPROMAddress.Profile3Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    }
                    break;
                case 3:
                    for (var i = 0; 78 > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[i] = Properties.Resources.V2Restore[i];
                        EEPROM.EEPROMAddress.Profile4Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    }
                    break;
                case 4:
                    for (var i = 0; 78 > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[i] = Properties.Resources.V2Restore[i];
                        EEPROM.EEPROMAddress.Profile5Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    }
                    break;
            }

            // The controls are set before the save, so a mode radio that changes here enables
            // Apply only for WriteProfileData to disable it again.
            ShowDeviceSetting();
            WriteProfileData(ApplyB, false);
            Functions.SetFeature(new byte[] {0x00, 0xC4, 0x00}, Define.MouseDevice, 9);
            Cursor = null;
        }

        /// <summary>
        /// Lets the user pick a link file for the current profile and stores element 2 of the
        /// result as ProfileNLinkName, where N is NowProfile. The local P hides the process field.
        /// </summary>
        private void LinkToPB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var P = new string[3];
            var TtKey = Registry.CurrentUser;
            TtKey = TtKey.OpenSubKey("Software", true);
            TtKey = TtKey.CreateSubKey("PelbeRex");
            TtKey = Registry.CurrentUser;
            TtKey = TtKey.OpenSubKey("Software", true);
            TtKey = TtKey.OpenSubKey("PelbeRex", true);
            TtKey = TtKey.CreateSubKey("GAMING MOUSE");
            TtKey = Registry.CurrentUser;
            TtKey = TtKey.OpenSubKey("Software", true);
            TtKey = TtKey.OpenSubKey("PelbeRex", true);
            TtKey = TtKey.OpenSubKey("GAMING MOUSE", true);
            TtKey = TtKey.CreateSubKey(ModelName);

            TtKey = Registry.CurrentUser;
            TtKey = TtKey.OpenSubKey("Software", true);
            TtKey = TtKey.OpenSubKey("PelbeRex", true);
            TtKey = TtKey.OpenSubKey("GAMING MOUSE", true);
            TtKey = TtKey.OpenSubKey(ModelName, true);

            P = WinFormControls.SelectLinkFile(true);
            switch (NowProfile)
            {
                case 0:
                    TtKey.SetValue("Profile0LinkName", P[2]);
                    break;
                case 1:
                    TtKey.SetValue("Profile1LinkName", P[2]);
                    break;
                case 2:
                    TtKey.SetValue("Profile2LinkName", P[2]);
                    break;
                case 3:
                    TtKey.SetValue("Profile3LinkName", P[2]);
                    break;
                case 4:
                    TtKey.SetValue("Profile4LinkName", P[2]);
                    break;
            }

            // LinkB goes through the opposite state so that its handler always runs. An empty name
            // ends unchecked and stores "FALSE"; any other name ends checked and stores "TRUE".
            if (P[2] == "")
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
        /// Copies the selected profile's file to a place the user picks; with no selection nothing
        /// is copied. A cancelled dialog leaves FileName empty, File.Copy then throws
        /// ArgumentException, and the catch ignores it.
        /// </summary>
        private void ExportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var savefile = new Microsoft.Win32.SaveFileDialog();
            savefile.FileName = "";
            savefile.InitialDirectory = ProfileFolder;
            savefile.Filter = "Profile File(*.Pf)|*.pf";
            savefile.ShowDialog();

            var CBI = new ComboBoxItem();
            if (ProfileList.Items.Count > 0 && ProfileList.SelectedIndex > -1)
            {
                CBI = (ComboBoxItem) ProfileList.Items[ProfileList.SelectedIndex];

                try
                {
                    File.Copy(ProfileFolder + CBI.ToolTip + ".pf", savefile.FileName, true);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                CBI = null;
                return;
            }

            if (savefile.FileName != string.Empty)
                try
                {
                    File.Copy(ProfileFolder + CBI.ToolTip + ".pf", savefile.FileName, true);
                }
                catch (SystemException)
                {
                }

            CBI = null;
        }

        /// <summary>
        /// Copies a picked .pf file into ProfileFolder, overwriting one with the same name, and
        /// selects it through ListProfile(string). While the window is active, that selection loads
        /// the file, writes it to the device and renames it after the text box. The name in
        /// ProTextBox is then written to the device and into the file header, and the file is moved
        /// to that name.
        /// </summary>
        private void ImportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var openFile = new Microsoft.Win32.OpenFileDialog();
            openFile.FileName = "";
            openFile.InitialDirectory = ProfileFolder;
            openFile.Filter = "Profile File(*.Pf)|*.pf";
            openFile.ShowDialog();
            if (openFile.FileName != string.Empty)
                try
                {
                    File.Copy(openFile.FileName, ProfileFolder + openFile.SafeFileName, true);
                }
                catch (SystemException)
                {
                    // A file picked in ProfileFolder itself cannot be copied onto itself and is
                    // loaded as it is; any other failed copy imports nothing.
                    if (!string.Equals(Path.GetFullPath(openFile.FileName), Path.GetFullPath(ProfileFolder + openFile.SafeFileName), StringComparison.OrdinalIgnoreCase))
                        return;
                }
            else
                return;

            ListProfile(openFile.SafeFileName.Replace(".pf", ""));

            Cursor = Cursors.Wait;
            // TextChanged caps the text at 14 characters, so the UTF-16 name is at most 28 bytes
            // and fits the 64-byte buffers and the 46 bytes sent.
            var profilebuffer = Encoding.Unicode.GetBytes(ProTextBox.Text);
            EEPROM.EEPROMAddress.ProfileName = new byte[64];
            switch (NowProfile)
            {
                case 0:
                    EEPROM.EEPROMAddress.P1L = Convert.ToByte(ProTextBox.Text.Length * 2);
                    EEPROM.EEPROMAddress.Profile1Name = new byte[64];
                    for (var i = 0; profilebuffer.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = profilebuffer[i];
                        EEPROM.EEPROMAddress.Profile1Name[i] = profilebuffer[i];
                    }
                    // The length goes to the name base, 0x3B00 here (0x00 at index 2, 0x3B at
                    // index 4), then name bytes 0..45 go to the next 46 addresses. The other cases
                    // use bases 0x3B40, 0x3B80, 0x3BC0 and 0x3C00.
                    Functions.SetFeature(new byte[] {0x00, 0xDE, 0x00, EEPROM.EEPROMAddress.P1L, 0x3B}, Define.MouseDevice, 9);
                    for (var mm = 0x3B01; mm < 0x3B2F; mm++)
                        Functions.SetFeature(new byte[] {0x00, 0xDE, (byte) (mm & 0xFF), EEPROM.EEPROMAddress.Profile1Name[mm - (15105 + 46 * NowProfile)], (byte) (mm >> 8)}, Define.MouseDevice, 9);
                    break;

                case 1:
                    EEPROM.EEPROMAddress.P2L = Convert.ToByte(ProTextBox.Text.Length * 2);
                    EEPROM.EEPROMAddress.Profile2Name = new byte[64];
                    for (var i = 0; profilebuffer.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = profilebuffer[i];
                        EEPROM.EEPROMAddress.Profile2Name[i] = profilebuffer[i];
                    }
                    // Second profile: length at 0x3B40 and name at 0x3B41..0x3B6E, indexed from
                    // base + 1.
                    Functions.SetFeature(new byte[] {0x00, 0xDE, 0x40, EEPROM.EEPROMAddress.P2L, 0x3B}, Define.MouseDevice, 9);
                    for (var mm = 0x3B41; mm < 0x3B6F; mm++)
                        Functions.SetFeature(new byte[] {0x00, 0xDE, (byte) (mm & 0xFF), EEPROM.EEPROMAddress.Profile2Name[mm - 0x3B41], (byte) (mm >> 8)}, Define.MouseDevice, 9);
                    break;

                case 2:
                    EEPROM.EEPROMAddress.P3L = Convert.ToByte(ProTextBox.Text.Length * 2);
                    EEPROM.EEPROMAddress.Profile3Name = new byte[64];
                    for (var i = 0; profilebuffer.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = profilebuffer[i];
                        EEPROM.EEPROMAddress.Profile3Name[i] = profilebuffer[i];
                    }
                    Functions.SetFeature(new byte[] {0x00, 0xDE, 0x80, EEPROM.EEPROMAddress.P3L, 0x3B}, Define.MouseDevice, 9);
                    for (var mm = 0x3B81; mm < 0x3BAF; mm++)
                        Functions.SetFeature(new byte[] {0x00, 0xDE, (byte) (mm & 0xFF), EEPROM.EEPROMAddress.Profile3Name[mm - 0x3B81], (byte) (mm >> 8)}, Define.MouseDevice, 9);
                    break;

                case 3:
                    EEPROM.EEPROMAddress.P4L = Convert.ToByte(ProTextBox.Text.Length * 2);
                    EEPROM.EEPROMAddress.Profile4Name = new byte[64];
                    for (var i = 0; profilebuffer.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = profilebuffer[i];
                        EEPROM.EEPROMAddress.Profile4Name[i] = profilebuffer[i];
                    }
                    Functions.SetFeature(new byte[] {0x00, 0xDE, 0xC0, EEPROM.EEPROMAddress.P4L, 0x3B}, Define.MouseDevice, 9);
                    for (var mm = 0x3BC1; mm < 0x3BEF; mm++)
                        Functions.SetFeature(new byte[] {0x00, 0xDE, (byte) (mm & 0xFF), EEPROM.EEPROMAddress.Profile4Name[mm - 0x3BC1], (byte) (mm >> 8)}, Define.MouseDevice, 9);
                    break;

                case 4:
                    EEPROM.EEPROMAddress.P5L = Convert.ToByte(ProTextBox.Text.Length * 2);
                    EEPROM.EEPROMAddress.Profile5Name = new byte[64];
                    for (var i = 0; profilebuffer.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = profilebuffer[i];
                        EEPROM.EEPROMAddress.Profile5Name[i] = profilebuffer[i];
                    }
                    // The fifth base is 0x3C00, so index 4 carries 0x3C.
                    Functions.SetFeature(new byte[] {0x00, 0xDE, 0x00, EEPROM.EEPROMAddress.P5L, 0x3C}, Define.MouseDevice, 9);
                    for (var mm = 0x3C01; mm < 0x3C2F; mm++)
                        Functions.SetFeature(new byte[] {0x00, 0xDE, (byte) (mm & 0xFF), EEPROM.EEPROMAddress.Profile5Name[mm - 0x3C01], (byte) (mm >> 8)}, Define.MouseDevice, 9);
                    break;
            }

            EEPROM.EEPROMAddress.PL = Convert.ToByte(ProTextBox.Text.Length * 2);
            // With a selection, the file's two name blocks are patched and the file is moved to
            // the text box name; without one, WriteProfileData writes a new file under that name.
            if (ProfileList.SelectedIndex > -1)
            {
                // The selected file is read back, patched at offsets 87..180 and written over
                // itself before the move.
                var Buffer = File.ReadAllBytes(ProfileFolder + ((ComboBoxItem) ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");

                Buffer[87] = EEPROM.EEPROMAddress.PL;
                Buffer[134] = EEPROM.EEPROMAddress.PL;

                for (var i = 0; 46 > i; i++)
                {
                    Buffer[i + 135] = EEPROM.EEPROMAddress.ProfileName[i];
                    Buffer[i + 88] = EEPROM.EEPROMAddress.ProfileName[i];
                }

                File.WriteAllBytes(ProfileFolder + ((ComboBoxItem) ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", Buffer);
                File.Move(ProfileFolder + ((ComboBoxItem) ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", ProfileFolder + ProTextBox.Text + ".pf");
            }
            else
            {
                WriteProfileData(ApplyB, false);
            }
        }

        /// <summary>
        /// Copies FileName + Extension to the first free name with suffix _1, _2, and so on. For
        /// example, base "Game" tries Game_1.pf, then Game_2.pf, and copies Game.pf to the first
        /// one that does not exist. Each existing copy adds one level of recursion.
        /// </summary>
        private void CopyFile(string FileName, int FileCount, string Extension)
        {
            if (File.Exists(FileName + "_" + FileCount + Extension))
            {
                FileCount++;
                CopyFile(FileName, FileCount, ".pf");
            }
            else
            {
                File.Copy(FileName + Extension, FileName + "_" + FileCount + Extension);
            }
        }

        /// <summary>
        /// Copies the selected profile file to a free numbered name and re-lists. ListProfile
        /// selects by ProTextBox.Text, so the selection stays on the source.
        /// </summary>
        private void CopyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ProfileList.Items.Count > 0 && ProfileList.SelectedIndex > -1)
            {
                var CBI = new ComboBoxItem();
                CBI = (ComboBoxItem) ProfileList.Items[ProfileList.SelectedIndex];
                try
                {
                    // Copies are named from the base name before the first underscore, so copying
                    // "Game_2" adds another Game_N made from Game_2.pf. With no underscore, IndexOf
                    // returns -1 and Remove throws ArgumentOutOfRangeException; a missing base
                    // file Game.pf keeps the full name. Both fall back to the full name as the
                    // base, e.g. Game_2_1.pf.
                    string Base = ProfileFolder + CBI.ToolTip.ToString().Remove(CBI.ToolTip.ToString().IndexOf("_"));
                    if (!File.Exists(Base + ".pf")) Base = ProfileFolder + CBI.ToolTip;
                    int N = 1;
                    while (File.Exists(Base + "_" + N + ".pf")) N++;
                    File.Copy(ProfileFolder + CBI.ToolTip + ".pf", Base + "_" + N + ".pf");
                }
                catch (SystemException)
                {
                    CopyFile(ProfileFolder + CBI.ToolTip, 1, ".pf");
                }

                ListProfile();
                CBI = null;
            }
        }

        /// <summary>
        /// Needs at least two items, so the last profile file is never deleted.
        /// </summary>
        private void DeleteB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ProfileList.Items.Count > 1 && ProfileList.SelectedIndex > -1)
            {
                var CBI = new ComboBoxItem();
                CBI = (ComboBoxItem) ProfileList.Items[ProfileList.SelectedIndex];
                // Deletes the file named by the item's ToolTip, the full name.
                File.Delete(ProfileFolder + CBI.ToolTip + ".pf");
                ListProfile();
                CBI = null;

                // The selection moves to the first entry; with the window active this loads that
                // file and writes it to the device.
                ProfileList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Writes a new profile file from template bytes, with the file name stamped into the
        /// header. FileMode.CreateNew throws IOException when the file exists, and the catch
        /// retries with a two-digit suffix. Example: if Profile#01.pf exists, filecount goes from 1
        /// to 2 and Profile#02.pf is tried next.
        /// </summary>
        private void NewFile(string FileExtension, byte[] File, string FileFloder, string FileName, string FileCount)
        {
            try
            {
                var FILE = new FileStream(FileFloder + "\\" + FileName + FileCount + FileExtension, FileMode.CreateNew);
                if (FileCount == "01")
                    filecount = 1;

                using (var Write = new BinaryWriter(FILE))
                {
                    // The header block is a count byte followed by the UTF-16 name. The same 46
                    // bytes go to offsets 87 and 134 of the template, which is changed in place
                    // before it is written.
                    var temp = Encoding.Unicode.GetBytes(FileName + FileCount);
                    var buffer = new byte[47];
                    buffer[0] = Convert.ToByte(temp.Length * 2);
                    for (var i = 1; temp.Length + 1 > i; i++)
                        buffer[i] = temp[i - 1];

                    for (var i = 0; 46 > i; i++)
                    {
                        File[i + 134] = buffer[i];
                        File[i + 87] = buffer[i];
                    }

                    for (var i = 0; File.Length > i; i++)
                        Write.BaseStream.WriteByte(File[i]);

                    Write.Close();
                }

                FILE.Dispose();
            }
            catch (IOException)
            {
                if (FileCount == "")
                {
                    // First clash of an unsuffixed name: tries filecount as it stands, which is
                    // not reset on this path.
                    NewFile(FileExtension, File, FileFloder, FileName, string.Format("{0:00}", filecount));
                }
                else
                {
                    filecount++;
                    // After 99 no further name is tried and no file is created.
                    if (filecount < 100)
                        NewFile(FileExtension, File, FileFloder, FileName, string.Format("{0:00}", filecount));
                }
            }
        }

        /// <summary>
        /// Creates Profile#01.pf, or the next free number up to 99, from the default template, then
        /// re-lists.
        /// </summary>
        private void FileB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Cursor = Cursors.Wait;
            NewFile(".pf", Properties.Resources.V2DefauleProfile, ProfileFolder, "Profile#", "01");
            ListProfile();
            Cursor = null;
        }

        /// <summary>
        /// Runs only for the Return key. Writes the text box name to the current profile's cache
        /// and the device, updates the name blocks of the selected file and saves it under the new
        /// name, deleting the old file when the names differ beyond case. Then it re-lists and
        /// selects the renamed item with windowactive cleared.
        /// </summary>
        private void SaveProfileName(object sender, string e)
        {
            if (e == "Return")
            {
                Cursor = Cursors.Wait;
                var profilebuffer = Encoding.Unicode.GetBytes(ProTextBox.Text);
                EEPROM.EEPROMAddress.ProfileName = new byte[64];
                switch (NowProfile)
                {
                    case 0:
                        EEPROM.EEPROMAddress.P1L = Convert.ToByte(ProTextBox.Text.Length * 2);
                        EEPROM.EEPROMAddress.Profile1Name = new byte[64];
                        for (var i = 0; profilebuffer.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = profilebuffer[i];
                            EEPROM.EEPROMAddress.Profile1Name[i] = profilebuffer[i];
                        }
                        Functions.SetFeature(new byte[] {0x00, 0xDE, 0x00, EEPROM.EEPROMAddress.P1L, 0x3B}, Define.MouseDevice, 9);
                        // Name bytes go to base + 1 .. base + 46; for the first profile that is
                        // 15105 = 0x3B01 to 0x3B2E, and the later cases add 0x40, 0x80, 0xC0 and
                        // 0x100.
                        for (var mm = 15105; mm < 15105 + 46; mm++)
                            Functions.SetFeature(new byte[] {0x00, 0xDE, (byte) (mm & 0xFF), EEPROM.EEPROMAddress.Profile1Name[mm - (15105 + 46 * NowProfile)], (byte) (mm >> 8)}, Define.MouseDevice, 9);
                        break;

                    case 1:
                        EEPROM.EEPROMAddress.P2L = Convert.ToByte(ProTextBox.Text.Length * 2);
                        EEPROM.EEPROMAddress.Profile2Name = new byte[64];
                        for (var i = 0; profilebuffer.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = profilebuffer[i];
                            EEPROM.EEPROMAddress.Profile2Name[i] = profilebuffer[i];
                        }
                        Functions.SetFeature(new byte[] {0x00, 0xDE, 0x40, EEPROM.EEPROMAddress.P2L, 0x3B}, Define.MouseDevice, 9);
                        for (var mm = 15105 + 0x40; mm < 15105 + 46 + 0x40; mm++)
                            Functions.SetFeature(new byte[] {0x00, 0xDE, (byte) (mm & 0xFF), EEPROM.EEPROMAddress.Profile2Name[mm - (15105 + 0x40)], (byte) (mm >> 8)}, Define.MouseDevice, 9);
                        break;

                    case 2:
                        EEPROM.EEPROMAddress.P3L = Convert.ToByte(ProTextBox.Text.Length * 2);
                        EEPROM.EEPROMAddress.Profile3Name = new byte[64];
                        for (var i = 0; profilebuffer.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = profilebuffer[i];
                            EEPROM.EEPROMAddress.Profile3Name[i] = profilebuffer[i];
                        }
                        Functions.SetFeature(new byte[] {0x00, 0xDE, 0x80, EEPROM.EEPROMAddress.P3L, 0x3B}, Define.MouseDevice, 9);
                        for (var mm = 15105 + 0x80; mm < 15105 + 46 + 0x80; mm++)
                            Functions.SetFeature(new byte[] {0x00, 0xDE, (byte) (mm & 0xFF), EEPROM.EEPROMAddress.Profile3Name[mm - (15105 + 0x80)], (byte) (mm >> 8)}, Define.MouseDevice, 9);
                        break;

                    case 3:
                        EEPROM.EEPROMAddress.P4L = Convert.ToByte(ProTextBox.Text.Length * 2);
                        EEPROM.EEPROMAddress.Profile4Name = new byte[64];
                        for (var i = 0; profilebuffer.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = profilebuffer[i];
                            EEPROM.EEPROMAddress.Profile4Name[i] = profilebuffer[i];
                        }
                        Functions.SetFeature(new byte[] {0x00, 0xDE, 0xC0, EEPROM.EEPROMAddress.P4L, 0x3B}, Define.MouseDevice, 9);
                        for (var mm = 15105 + 0xC0; mm < 15105 + 46 + 0xC0; mm++)
                            Functions.SetFeature(new byte[] {0x00, 0xDE, (byte) (mm & 0xFF), EEPROM.EEPROMAddress.Profile4Name[mm - (15105 + 0xC0)], (byte) (mm >> 8)}, Define.MouseDevice, 9);
                        break;

                    case 4:
                        EEPROM.EEPROMAddress.P5L = Convert.ToByte(ProTextBox.Text.Length * 2);
                        EEPROM.EEPROMAddress.Profile5Name = new byte[64];
                        for (var i = 0; profilebuffer.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = profilebuffer[i];
                            EEPROM.EEPROMAddress.Profile5Name[i] = profilebuffer[i];
                        }
                        Functions.SetFeature(new byte[] {0x00, 0xDE, 0x00, EEPROM.EEPROMAddress.P5L, 0x3C}, Define.MouseDevice, 9);
                        for (var mm = 15105 + 0x100; mm < 15105 + 46 + 0x100; mm++)
                            Functions.SetFeature(new byte[] {0x00, 0xDE, (byte) (mm & 0xFF), EEPROM.EEPROMAddress.Profile5Name[mm - (15105 + 0x100)], (byte) (mm >> 8)}, Define.MouseDevice, 9);
                        break;
                }

                EEPROM.EEPROMAddress.PL = Convert.ToByte(ProTextBox.Text.Length * 2);
                if (ProfileList.SelectedIndex > -1)
                {
                    // The selected file is read and its name blocks patched from ProfileName at
                    // the offsets WriteProfileData uses.
                    var Buffer = File.ReadAllBytes(ProfileFolder + ((ComboBoxItem) ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");

                    Buffer[87] = EEPROM.EEPROMAddress.PL;
                    Buffer[134] = EEPROM.EEPROMAddress.PL;

                    for (var i = 0; 46 > i; i++)
                    {
                        Buffer[i + 135] = EEPROM.EEPROMAddress.ProfileName[i];
                        Buffer[i + 88] = EEPROM.EEPROMAddress.ProfileName[i];
                    }

                    // The new file is written first and the old one deleted after, so an unchanged
                    // name just rewrites the file.
                    File.WriteAllBytes(ProfileFolder + ProTextBox.Text + ".pf", Buffer);
                    var OldProfile = ProfileFolder + ((ComboBoxItem) ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf";
                    // The case-insensitive check keeps a rename that only changes case from
                    // deleting the file just written, since Windows file names ignore case.
                    if (!string.Equals(OldProfile, ProfileFolder + ProTextBox.Text + ".pf", StringComparison.OrdinalIgnoreCase))
                        File.Delete(OldProfile);
                }
                else
                {
                    WriteProfileData(ApplyB, false);
                }

                ListProfile();

                // Same selection as in ListProfile, repeated after it; the cursor is restored on
                // both exits.
                for (var i = 0; ProfileList.Items.Count > i; i++)
                {
                    if (((ComboBoxItem) ProfileList.Items[i]).Content.ToString() == ProTextBox.Text)
                    {
                        windowactive = false;
                        ProfileList.SelectedIndex = i;
                        windowactive = true;
                        Cursor = null;
                        return;
                    }

                    if (ProfileList.Items.Count == i + 1)
                        ProfileList.SelectedIndex = -1;
                }

                Cursor = null;
            }
        }

        private void ProTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            SaveProfileName(sender, e.Key.ToString());
        }

        /// <summary>
        /// Removes one kind of character not allowed in file names per pass; each assignment raises
        /// TextChanged again, so the next kind goes on the next pass. Example: "a/b:c" loses "/"
        /// first, then ":" on the nested call, ending as "abc". Text of 15 or more characters is
        /// cut to 14, and the caret moves to the end.
        /// </summary>
        private void ProTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var TK = (TextBox) sender;
            if (TK.Text.Contains(@"\"))
                TK.Text = TK.Text.Replace(@"\", "");
            else if (TK.Text.Contains("/"))
                TK.Text = TK.Text.Replace("/", "");
            else if (TK.Text.Contains(":"))
                TK.Text = TK.Text.Replace(":", "");
            else if (TK.Text.Contains("*"))
                TK.Text = TK.Text.Replace("*", "");
            else if (TK.Text.Contains("?"))
                TK.Text = TK.Text.Replace("?", "");
            else if (TK.Text.Contains('"'))
                TK.Text = TK.Text.Replace('"'.ToString(), "");
            else if (TK.Text.Contains("<"))
                TK.Text = TK.Text.Replace("<", "");
            else if (TK.Text.Contains(">"))
                TK.Text = TK.Text.Replace(">", "");
            else if (TK.Text.Contains("|"))
                TK.Text = TK.Text.Replace("|", "");


            if (TK.Text.Length >= 15)
                TK.Text = TK.Text.Substring(0, 14);
            TK.Select(TK.Text.Length, 0);
        }

        /// <summary>
        /// Shows the selected item's name. While windowactive is true, it also loads the file into
        /// the working buffers and the current profile's cache, then saves it to the device and
        /// renames it after the text box.
        /// </summary>
        private void ProfileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            if (ProfileList.SelectedIndex > -1)
            {
                // The list tooltip and the text box take Content, the shortened name.
                ProfileList.ToolTip = ((ComboBoxItem) ProfileList.Items[ProfileList.SelectedIndex]).Content;
                ProTextBox.Text = ProfileList.ToolTip.ToString();
                ProTextBox.ToolTip = ProfileList.ToolTip.ToString();


                if (windowactive)
                {
                    #region //##### Read Profile #####

                    // The path is built from the item's ToolTip, which holds the full file name.
                    var Buffer = File.ReadAllBytes(ProfileFolder + ((ComboBoxItem) ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                    // ProfileData takes file bytes 6..83, since it is 78 long, and ProfileName
                    // takes bytes 88..151, since it is 64 long.
                    for (var i = 0; EEPROM.EEPROMAddress.ProfileData.Length > i; i++)
                        EEPROM.EEPROMAddress.ProfileData[i] = Buffer[6 + i];
                    for (var i = 0; EEPROM.EEPROMAddress.ProfileName.Length > i; i++)
                        EEPROM.EEPROMAddress.ProfileName[i] = Buffer[88 + i];

                    // Files saved by WriteProfileData hold nine 292-byte macro slots and are as
                    // long as ProfileAllData. Files made by NewFile from V2DefauleProfile (2101
                    // bytes) hold eight 240-byte slots and no macro 9, which is cleared for them.
                    var Stride = ProfileAllData.Length > Buffer.Length ? 240 : 292;
                    for (var i = 181; 181 + Stride > i; i++)
                        EEPROM.EEPROMAddress.ProfileMacro1[i - 181] = Buffer[i];
                    for (var i = 181 + Stride; 181 + Stride * 2 > i; i++)
                        EEPROM.EEPROMAddress.ProfileMacro2[i - 181 - Stride] = Buffer[i];
                    for (var i = 181 + Stride * 2; 181 + Stride * 3 > i; i++)
                        EEPROM.EEPROMAddress.ProfileMacro3[i - 181 - Stride * 2] = Buffer[i];
                    for (var i = 181 + Stride * 3; 181 + Stride * 4 > i; i++)
                        EEPROM.EEPROMAddress.ProfileMacro4[i - 181 - Stride * 3] = Buffer[i];
                    for (var i = 181 + Stride * 4; 181 + Stride * 5 > i; i++)
                        EEPROM.EEPROMAddress.ProfileMacro5[i - 181 - Stride * 4] = Buffer[i];
                    for (var i = 181 + Stride * 5; 181 + Stride * 6 > i; i++)
                        EEPROM.EEPROMAddress.ProfileMacro6[i - 181 - Stride * 5] = Buffer[i];
                    for (var i = 181 + Stride * 6; 181 + Stride * 7 > i; i++)
                        EEPROM.EEPROMAddress.ProfileMacro7[i - 181 - Stride * 6] = Buffer[i];
                    for (var i = 181 + Stride * 7; 181 + Stride * 8 > i; i++)
                        EEPROM.EEPROMAddress.ProfileMacro8[i - 181 - Stride * 7] = Buffer[i];
                    for (var i = 2517; 2809 > i; i++)
                        EEPROM.EEPROMAddress.ProfileMacro9[i - 181 - 2336] = Stride == 292 ? Buffer[i] : (byte) 0;

                    // The file's data, name length, name and macros 1 to 8 go into the current
                    // profile's cache. The cache array must exist, which LoadProfileData ensures.
                    switch (NowProfile)
                    {
                        case 0:
                            for (var i = 0; EEPROM.EEPROMAddress.Profile1Data.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile1Data[i] = Buffer[6 + i];
                            // The length byte at offset 87 becomes the name length LIMG_Tick uses.
                            EEPROM.EEPROMAddress.P1L = Buffer[87];
                            for (var i = 0; EEPROM.EEPROMAddress.Profile1Name.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile1Name[i] = Buffer[88 + i];

                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile1Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile1Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile1Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile1Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile1Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile1Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile1Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile1Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i];
                            break;

                        case 1:
                            for (var i = 0; EEPROM.EEPROMAddress.Profile2Data.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile2Data[i] = Buffer[6 + i];
                            EEPROM.EEPROMAddress.P2L = Buffer[87];
                            for (var i = 0; EEPROM.EEPROMAddress.Profile2Name.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile2Name[i] = Buffer[88 + i];

                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile2Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile2Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile2Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile2Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile2Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile2Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile2Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile2Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i];
                            break;

                        case 2:
                            for (var i = 0; EEPROM.EEPROMAddress.Profile3Data.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile3Data[i] = Buffer[6 + i];
                            EEPROM.EEPROMAddress.P3L = Buffer[87];
                            for (var i = 0; EEPROM.EEPROMAddress.Profile3Name.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile3Name[i] = Buffer[88 + i];

                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile3Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile3Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile3Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile3Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile3Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile3Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile3Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile3Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i];
                            break;

                        case 3:
                            for (var i = 0; EEPROM.EEPROMAddress.Profile4Data.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile4Data[i] = Buffer[6 + i];
                            EEPROM.EEPROMAddress.P4L = Buffer[87];
                            for (var i = 0; EEPROM.EEPROMAddress.Profile4Name.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile4Name[i] = Buffer[88 + i];

                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile4Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile4Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile4Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile4Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile4Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile4Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile4Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile4Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i];
                            break;

                        case 4:
                            for (var i = 0; EEPROM.EEPROMAddress.Profile5Data.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile5Data[i] = Buffer[6 + i];
                            EEPROM.EEPROMAddress.P5L = Buffer[87];
                            for (var i = 0; EEPROM.EEPROMAddress.Profile5Name.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile5Name[i] = Buffer[88 + i];

                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile5Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile5Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile5Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile5Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile5Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile5Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile5Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i];
                            for (var i = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > i; i++)
                                EEPROM.EEPROMAddress.Profile5Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i];
                            break;
                    }

                    #endregion


                    // The controls are set first, as in Restore, so a mode radio that changes
                    // cannot enable Apply after the save. WriteProfileData runs before
                    // SaveProfileName and pushes the data bytes. Their ListProfile calls re-select
                    // with windowactive cleared, so neither re-enters this load.
                    ShowDeviceSetting();
                    WriteProfileData(ApplyB, true);
                    SaveProfileName(ProTextBox, "Return");
                    Functions.SetFeature(new byte[] {0x00, 0xC4, 0x00}, Define.MouseDevice, 9);
                }
            }

            Mouse.OverrideCursor = Cursors.Arrow;
        }

        #endregion


        #region // ##### Link #####

        private void MacroP_MouseEnter(object sender, MouseEventArgs e)
        {
            MacroP.Foreground = Brushes.Red;
        }

        /// <summary>
        /// Raised on a thread-pool thread when the FILEP process exits. P is closed and cleared on
        /// the UI thread, which reads it, and that allows another launch.
        /// </summary>
        private void Process_Exited(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                P.Close();
                P = null;
            }));
        }

        /// <summary>
        /// Starts one helper program at a time; both buttons require P to be null. FP waits for its
        /// program on the UI thread, while FILEP returns at once and Process_Exited clears P later.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var button = (Button) sender;
            if (button.Name == "FP")
            {
                if (P == null)
                {
                    P = new Process();
                    var Start = new ProcessStartInfo();
                    Start.FileName = Application.StartupPath + "\\Finger printer\\SynapticsFingerprintManager.exe";
                    Start.WorkingDirectory = Application.StartupPath + "\\Finger printer\\";
                    Start.CreateNoWindow = true;
                    P.EnableRaisingEvents = true;
                    P.StartInfo = Start;
                    P.Start();
                    UpdateLayout();
                    // Blocks the UI thread until the program exits, then closes P and clears it.
                    P.WaitForExit();
                    P.Close();
                    P = null;
                    Focus();
                }
            }
            else if (button.Name == "FILEP")
            {
                if (P == null)
                {
                    P = new Process();
                    var Start = new ProcessStartInfo();
                    Start.FileName = Application.StartupPath + "\\PLUS+\\PelbeRex PLUS+.exe";
                    Start.WorkingDirectory = Application.StartupPath + "\\PLUS+\\";
                    Start.CreateNoWindow = true;
                    // Exited is raised only when EnableRaisingEvents is true; Process_Exited then
                    // clears P.
                    P.EnableRaisingEvents = true;
                    P.StartInfo = Start;
                    P.Exited += Process_Exited;
                    P.Start();
                }
            }
        }

        /// <summary>
        /// Dims the window before a click on the helper button; Window_Activated restores it.
        /// </summary>
        private void FP_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Opacity = Define.Opacity;
        }

        private void MacroP_MouseLeave(object sender, MouseEventArgs e)
        {
            MacroP.Foreground = Brushes.White;
        }

        /// <summary>
        /// Opens the macro editor as a window owned by this one.
        /// </summary>
        private void MacroP_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MacroP.Foreground = Brushes.Red;
            Functions.ShowWindow(new MacroPage(), this);
        }

        /// <summary>
        /// Stores "TRUE" as ProfileNLinkON for the current profile, and ShowDeviceSetting reads it
        /// back. The key path is created step by step, as there.
        /// </summary>
        private void LinkB_Checked(object sender, RoutedEventArgs e)
        {
            var TtKey = Registry.CurrentUser;
            TtKey = TtKey.OpenSubKey("Software", true);
            TtKey = TtKey.CreateSubKey("PelbeRex");
            TtKey = Registry.CurrentUser;
            TtKey = TtKey.OpenSubKey("Software", true);
            TtKey = TtKey.OpenSubKey("PelbeRex", true);
            TtKey = TtKey.CreateSubKey("GAMING MOUSE");
            TtKey = Registry.CurrentUser;
            TtKey = TtKey.OpenSubKey("Software", true);
            TtKey = TtKey.OpenSubKey("PelbeRex", true);
            TtKey = TtKey.OpenSubKey("GAMING MOUSE", true);
            TtKey = TtKey.CreateSubKey(ModelName);

            TtKey = Registry.CurrentUser;
            TtKey = TtKey.OpenSubKey("Software", true);
            TtKey = TtKey.OpenSubKey("PelbeRex", true);
            TtKey = TtKey.OpenSubKey("GAMING MOUSE", true);
            TtKey = TtKey.OpenSubKey(ModelName, true);
            switch (NowProfile)
            {
                case 0:
                    TtKey.SetValue("Profile0LinkON", "TRUE");
                    break;
                case 1:
                    TtKey.SetValue("Profile1LinkON", "TRUE");
                    break;
                case 2:
                    TtKey.SetValue("Profile2LinkON", "TRUE");
                    break;
                case 3:
                    TtKey.SetValue("Profile3LinkON", "TRUE");
                    break;
                case 4:
                    TtKey.SetValue("Profile4LinkON", "TRUE");
                    break;
            }
        }

        /// <summary>
        /// Same as LinkB_Checked, storing "FALSE".
        /// </summary>
        private void LinkB_Unchecked(object sender, RoutedEventArgs e)
        {
            var TtKey = Registry.CurrentUser;
            TtKey = TtKey.OpenSubKey("Software", true);
            TtKey = TtKey.CreateSubKey("PelbeRex");
            TtKey = Registry.CurrentUser;
            TtKey = TtKey.OpenSubKey("Software", true);
            TtKey = TtKey.OpenSubKey("PelbeRex", true);
            TtKey = TtKey.CreateSubKey("GAMING MOUSE");
            TtKey = Registry.CurrentUser;
            TtKey = TtKey.OpenSubKey("Software", true);
            TtKey = TtKey.OpenSubKey("PelbeRex", true);
            TtKey = TtKey.OpenSubKey("GAMING MOUSE", true);
            TtKey = TtKey.CreateSubKey(ModelName);

            TtKey = Registry.CurrentUser;
            TtKey = TtKey.OpenSubKey("Software", true);
            TtKey = TtKey.OpenSubKey("PelbeRex", true);
            TtKey = TtKey.OpenSubKey("GAMING MOUSE", true);
            TtKey = TtKey.OpenSubKey(ModelName, true);
            switch (NowProfile)
            {
                case 0:
                    TtKey.SetValue("Profile0LinkON", "FALSE");
                    break;
                case 1:
                    TtKey.SetValue("Profile1LinkON", "FALSE");
                    break;
                case 2:
                    TtKey.SetValue("Profile2LinkON", "FALSE");
                    break;
                case 3:
                    TtKey.SetValue("Profile3LinkON", "FALSE");
                    break;
                case 4:
                    TtKey.SetValue("Profile4LinkON", "FALSE");
                    break;
            }
        }

        /// <summary>
        /// Dims the window while an owned window is open.
        /// </summary>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            if (OwnedWindows.Count > 0)
                Opacity = Define.Opacity;
        }

        /// <summary>
        /// Aborts the load thread once more if it is still Running after closing.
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

        #endregion

        #region //##### More Functions #####

        /// <summary>
        /// Switches the UI language. The old language is read first so that ReturnToolTipMultiLanEX
        /// and SetTextEX can translate texts already shown from it to the new one. Indexes 0 to 13
        /// each pass a numeric code to LanguageSelect; -1, set briefly by
        /// Setting_MouseLeftButtonUp, keeps the language but still runs the translation.
        /// </summary>
        private void Lan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var L = MainPage.Language.LanguageReturn();
            switch (Lan.SelectedIndex)
            {
                case 0:
                    MainPage.Language.LanguageSelect(1033, false);
                    break;
                case 1:
                    MainPage.Language.LanguageSelect(1049, false);
                    break;
                case 2:
                    MainPage.Language.LanguageSelect(1031, false);
                    break;
                case 3:
                    MainPage.Language.LanguageSelect(1036, false);
                    break;
                case 4:
                    MainPage.Language.LanguageSelect(3082, false);
                    break;
                case 5:
                    MainPage.Language.LanguageSelect(1029, false);
                    break;
                case 6:
                    MainPage.Language.LanguageSelect(1045, false);
                    break;
                case 7:
                    MainPage.Language.LanguageSelect(1054, false);
                    break;
                case 8:
                    MainPage.Language.LanguageSelect(1055, false);
                    break;
                case 9:
                    MainPage.Language.LanguageSelect(2070, false);
                    break;
                case 10:
                    MainPage.Language.LanguageSelect(1028, false);
                    break;
                case 11:
                    MainPage.Language.LanguageSelect(2052, false);
                    break;
                case 12:
                    MainPage.Language.LanguageSelect(1041, false);
                    break;
                case 13:
                    MainPage.Language.LanguageSelect(1042, false);
                    break;
            }

            // MainWindow's OSD, AppStart, Exit and Web texts are translated from the old language
            // as well.
            MainWindow.OSD.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.OSD.Text, L);
            MainWindow.AppStart.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.AppStart.Text, L);
            MainWindow.Exit.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Exit.Text, L);
            MainWindow.Web.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Web.Text, L);

            MainPage.Language.SetTextEX(MainG.Children, L);
        }

        #endregion
    }
}
