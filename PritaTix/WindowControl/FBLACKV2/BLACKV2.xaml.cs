/*
 * Drives the settings window for one mouse model. It reads each of five on-device profiles through
 * feature reports (MainPage.Functions.SetFeature and GetFeature) into the shared
 * EEPROM.EEPROMAddress buffers, shows the button assignments, and writes edits back both to the
 * device and to .pf files in a folder under the user's Documents. ProfileData and ProfileName hold
 * the active profile, while Profile1Data to Profile5Data and their name and macro arrays cache
 * each profile, so switching back does not re-read the device. A profile switch goes through a
 * radio's Checked handler, which calls LoadProfileData and starts the LIMG timer; the timer's tick
 * refreshes the controls once LoadDone is set. Apply, Restore and choosing a file in ProfileList
 * all end in WriteProfileData, which packs a 2809-byte file image and sends 70 setting bytes to
 * the profile's device address, while enable flags, link options and the window handle live on the
 * device or in the current user's registry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;

namespace PritaTix.WindowControl.FBLACKV2
{
    /// <summary>
    /// BLACKV2.xaml 的互動邏輯
    /// </summary>
    public partial class BLACKV2 : Window
    {
        /// <summary>
        /// LIMG polls for LoadDone at the 200 ms interval set in the constructor. Its tick is what
        /// redraws the controls and re-enables MainG after a profile load, so any path that loads a
        /// profile has to start it; in this class only Profile1B_Checked does.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer LIMG = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// Worker thread for LoadProfileData, started by ReadP; Window_Closing and Window_Closed
        /// abort it if it is still running.
        /// </summary>
        private System.Threading.Thread ReadWriteThread;

        /// <summary>
        /// Last cursor position relative to the window, updated by Window_MouseMove and read by
        /// Window_MouseLeftButtonDown to allow dragging only from the top band.
        /// </summary>
        private System.Windows.Point WindowMouseXY = new System.Windows.Point(0, 0);
        /// <summary>
        /// White brush passed to every LabelSet.BackGround call that takes a color argument.
        /// </summary>
        SolidColorBrush Color1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));

        /// <summary>
        /// Index of the profile being edited, 0 to 4 for the five device profiles.
        /// Profile1B_Checked also uses 5 as a marker meaning the radio change is a revert after the
        /// unsaved-changes warning and must not load anything.
        /// </summary>
        private byte NowProfile;

        /// <summary>
        /// Eight-character binary string of the device's profile enable byte; character 7 is
        /// profile 1 and character 3 is profile 5, so "00000101" means profiles 1 and 3 are
        /// enabled.
        /// </summary>
        private string ProfileOFF = "";
        /// <summary>
        /// Macro file folder under the user's Documents folder (SpecialFolder.Personal); the
        /// constructor creates it and hands it to MainPage.Define.
        /// </summary>
        private string MacroFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\PelbeRex\\GAMING MOUSE\\BLACK V2\\Macro\\";
        /// <summary>
        /// Folder holding the .pf files listed in ProfileList. Its path is stripped from file names
        /// to get the display names and is rebuilt by plain concatenation whenever a file is read,
        /// written, copied or deleted.
        /// </summary>
        private string ProfileFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\PelbeRex\\GAMING MOUSE\\BLACK V2\\Profile\\";
        /// <summary>
        /// Name of the registry subkey under GAMING MOUSE that holds the per-profile link settings;
        /// it is also handed to MainPage.Define.
        /// </summary>
        private string ModelName="BLACK V2";


        /// <summary>
        /// Gate for ProfileList_SelectionChanged: while false, selecting an item only updates the
        /// name box; while true, it loads the chosen file into the active profile and writes it to
        /// the device. Code that selects items itself clears it around the change.
        /// </summary>
        private bool windowactive = false;
        /// <summary>
        /// Image of one .pf file: bytes 0 to 5 a fixed header, 6 to 77 profile settings, 87 and 134
        /// the name length, 88 to 133 and 135 to 180 two copies of the name, and from 181 nine
        /// 292-byte macro slots, which end exactly at 181 + 9 × 292 = 2809.
        /// </summary>
        private byte[] ProfileAllData = new byte[2809];
        /// <summary>
        /// Set by LoadProfileData once the device read or cache copy is done. LIMG_Tick waits for
        /// it, and Profile1BT_Checked writes the enable byte only while it is true.
        /// </summary>
        private bool LoadDone = false;

        /// <summary>
        /// Suffix counter NewFile uses when a file name is already taken; it is reset to 1 whenever
        /// a "01" suffix is requested.
        /// </summary>
        private int filecount = 1;
        int Conuter = 0;

        /// <summary>
        /// External process started by Button_Click. It stays non-null until its Exited event runs,
        /// which keeps a second click from starting another one.
        /// </summary>
        Process P;

        // --------------------------------------------------------------
        public BLACKV2()
        {
            // From here on control events are live, so the IsChecked and SelectedIndex assignments
            // below already run their handlers during construction.
            this.InitializeComponent();

            // LIMG is configured here but not started; Profile1B_Checked starts it after each
            // load.
            LIMG.Interval = new TimeSpan(0, 0, 0, 0, 200);  //時間間隔設定
            LIMG.Tick += new EventHandler(LIMG_Tick);       //增加事件
            // ============================================================PathString
            this.PathUIString();
            // ============================================================PathString
            MainPage.Define.CommandDelay = 15;
            // Shared values in MainPage.Define are set before any child window (the button editor,
            // lighting, performance and macro windows) can be opened from this window.
            MainPage.Define.ModelName = ModelName;
            MainPage.Define.MacroFolder = MacroFolder;
            // ============================================================PathString
            ProfileAllData[0] = 109;
            // Bytes 0 to 5 of ProfileAllData are set once here and WriteProfileData never
            // overwrites them, so every saved .pf file starts with these six values.
            ProfileAllData[1] = 41;
            ProfileAllData[2] = 176;
            ProfileAllData[3] = 119;
            ProfileAllData[4] = 41;
            ProfileAllData[5] = 33;
            // ============================================================                        
            EEPROM.EEPROMAddress.ProfileData = new byte[78];
            // ProfileData is 78 bytes, of which LoadProfileData fills 70 from the device. Each
            // macro buffer is 292 bytes, the size of one slot in the file image; ProfileMacro1 to
            // 9 hold the active profile's macros and Profile1Macro1 to Profile5Macro9 the
            // per-profile copies filled by ProfileList_SelectionChanged.
            EEPROM.EEPROMAddress.ProfileMacro1 = new byte[292];
            EEPROM.EEPROMAddress.ProfileMacro2 = new byte[292];
            EEPROM.EEPROMAddress.ProfileMacro3 = new byte[292];
            EEPROM.EEPROMAddress.ProfileMacro4 = new byte[292];
            EEPROM.EEPROMAddress.ProfileMacro5 = new byte[292];
            EEPROM.EEPROMAddress.ProfileMacro6 = new byte[292];
            EEPROM.EEPROMAddress.ProfileMacro7 = new byte[292];
            EEPROM.EEPROMAddress.ProfileMacro8 = new byte[292];
            EEPROM.EEPROMAddress.ProfileMacro9 = new byte[292];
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
            // ============================================================
            Directory.CreateDirectory(ProfileFolder);
            // CreateDirectory does nothing when the folder already exists, so this runs on every
            // start and ListProfile can count on ProfileFolder being present.
            Directory.CreateDirectory(MacroFolder);
            // ============================================================                        
            EEPROM.EEPROMAddress.Profile1Data = null;
            // A null per-profile array marks a profile as not yet read. LoadProfileData goes to
            // the device only for a null cache, so each new window re-reads a profile from the
            // device the first time it is selected and uses the cache after that.
            EEPROM.EEPROMAddress.Profile2Data = null;
            EEPROM.EEPROMAddress.Profile3Data = null;
            EEPROM.EEPROMAddress.Profile4Data = null;
            EEPROM.EEPROMAddress.Profile5Data = null;
            // Name buffers are 64 bytes; LoadProfileData fills the first 46 and the remainder
            // stays zero.
            EEPROM.EEPROMAddress.ProfileName = new byte[64];
            EEPROM.EEPROMAddress.Profile1Name = new byte[64];
            EEPROM.EEPROMAddress.Profile2Name = new byte[64];
            EEPROM.EEPROMAddress.Profile3Name = new byte[64];
            EEPROM.EEPROMAddress.Profile4Name = new byte[64];
            EEPROM.EEPROMAddress.Profile5Name = new byte[64];
            // ============================================================            
            byte[] Feature = new byte[5] { 0, 0xDF, 0x8C, 0x00, 0x00 };

            // A 0xDF report carries an address as low byte in element 2 and high byte in element
            // 4, here 0x8C and 0; the GetFeature that follows returns the stored value in element
            // 2 of its reply.
            MainPage.Functions.SetFeature(Feature, MainPage.Define.MouseDevice, 9);

            Feature = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
            // Only the low hex digit of the byte is kept. Example: 0x52 formats as "52",
            // Substring(1, 1) gives "2", so NowProfile is 2, the third profile. LIMG_Tick writes
            // 0x50 plus the profile index to this address, so this reads back the profile selected
            // last.
            NowProfile = Convert.ToByte(String.Format("{0:X2}", Feature[2]).Substring(1, 1), 16); // 目前Profile
            //=======================================
            Feature = new byte[5] { 0, 0xDF, 0x8B, 0x00, 0x00 };

            // Same request pattern for address 0x8B, the profile enable byte.
            MainPage.Functions.SetFeature(Feature, MainPage.Define.MouseDevice, 9);

            Feature = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
            // Convert.ToString(value, 2) drops leading zeros, so 5 gives "101"; the loop pads it
            // to "00000101" so characters 3 to 7 always line up with profiles 5 to 1.
            ProfileOFF = Convert.ToString(Feature[2], 2); // Profile開關
            int ProCount = 0;
            while (ProfileOFF.Length < 8)
            {
                ProfileOFF = "0" + ProfileOFF;
                ProCount++;
            }
            // Checking a box here raises Profile1BT_Checked, which rewrites the same flag into
            // ProfileOFF. The first checked box loads the profile through switchProfile, so each
            // later box sends the unchanged flags back. Setting an already unchecked box to false
            // raises no event.
            if (ProfileOFF.Substring(7, 1) == "1")
            {
                this.Profile1BT.IsChecked = true;
            }
            else
            {
                this.Profile1BT.IsChecked = false;
            }
            //=======================================
            if (ProfileOFF.Substring(6, 1) == "1")
            {
                // Flag characters count down from the right: 6 is profile 2, 5 profile 3, 4
                // profile 4 and 3 profile 5.
                this.Profile2BT.IsChecked = true;
            }
            else
            {
                this.Profile2BT.IsChecked = false;
            }
            //=======================================
            if (ProfileOFF.Substring(5, 1) == "1")
            {
                this.Profile3BT.IsChecked = true;
            }
            else
            {
                this.Profile3BT.IsChecked = false;
            }
            //=======================================
            if (ProfileOFF.Substring(4, 1) == "1")
            {
                this.Profile4BT.IsChecked = true;
            }
            else
            {
                this.Profile4BT.IsChecked = false;
            }
            //=======================================
            if (ProfileOFF.Substring(3, 1) == "1")
            {
                this.Profile5BT.IsChecked = true;
            }
            else
            {
                this.Profile5BT.IsChecked = false;
            }
            //=======================================
            this.switchProfile();
            //读取存储器的资料=======================
            this.ListProfile();
        }

        /// <summary>
        /// Rebuilds ProfileList from every .pf file under ProfileFolder, subfolders included, and
        /// reselects the item whose text equals ProTextBox. When the folder has no .pf file it
        /// first writes a "Default" file from the V2DefauleProfile template, so the list is never
        /// empty after this call. The selection is made with windowactive cleared so it does not
        /// load the file into the device.
        /// </summary>
        private void ListProfile()
        {
            // Clearing the items drops the selection, which raises ProfileList_SelectionChanged
            // with index -1; that handler does nothing for -1.
            this.ProfileList.Items.Clear();
            string[] ReadFile = Directory.GetFiles(ProfileFolder, "*.pf", SearchOption.AllDirectories);
            if (ReadFile.Length == 0)
            {
                this.NewFile(".pf", PritaTix.Properties.Resources.V2DefauleProfile, ProfileFolder, "Default", "");
            }
            // The folder is listed again because NewFile may have just created the default file.
            ReadFile = Directory.GetFiles(ProfileFolder, "*.pf", SearchOption.AllDirectories);
            for (int Start = 0; ReadFile.Length > Start; Start++)
            {
                ComboBoxItem AddItem = new ComboBoxItem();
                AddItem.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                AddItem.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                AddItem.Width = 190;
                AddItem.Height = 25;
                AddItem.MaxWidth = 190;
                AddItem.MinHeight = 190;
                AddItem.MaxHeight = 25;
                AddItem.MinHeight = 25;
                AddItem.Style = (Style)TryFindResource("TtComboBoxItemII");
                AddItem.FontSize = 14;
                // Display text is the path relative to ProfileFolder without ".pf", passed through
                // SmallerString with a limit of 28; the tooltip keeps the full relative name, and
                // every later file path is rebuilt from the tooltip rather than the display text.
                // Example: ProfileFolder + "Raid.pf" shows as "Raid".
                AddItem.Content = MainPage.Functions.SmallerString(ReadFile[Start].Replace("\\\\", "\\").Replace(ProfileFolder, "").Replace(".pf", ""), 28);
                AddItem.ToolTip = ReadFile[Start].Replace("\\\\", "\\").Replace(ProfileFolder, "").Replace(".pf", "");
                this.ProfileList.Items.Add(AddItem);
                AddItem = null;
            }
            // Matching is against the display text; when the last item fails to match, the list is
            // left unselected, and an empty list leaves the loop without running.
            for (int Count = 0; this.ProfileList.Items.Count > Count; Count++)
            {
                if (((ComboBoxItem)this.ProfileList.Items.GetItemAt(Count)).Content.ToString() == this.ProTextBox.Text.ToString())
                {
                    // windowactive is cleared only around the assignment, so SelectionChanged
                    // updates the name box without reading the file; it is set to true afterwards
                    // even if it was false before.
                    windowactive = false;
                    this.ProfileList.SelectedIndex = Count;
                    windowactive = true;
                    break;
                }
                else
                {
                    if (this.ProfileList.Items.Count == Count + 1)
                    {
                        this.ProfileList.SelectedIndex = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Same rebuild as ListProfile(), but selects by SelectName and leaves windowactive as it
        /// is, so while windowactive is true the selection loads the file into the active profile
        /// through ProfileList_SelectionChanged. ImportB relies on this to apply an imported file.
        /// An empty folder gets a "Default" file made from the Default1 resource.
        /// </summary>
        private void ListProfile(string SelectName)
        {
            this.ProfileList.Items.Clear();
            string[] ReadFile = Directory.GetFiles(ProfileFolder, "*.pf", SearchOption.AllDirectories);
            if (ReadFile.Length == 0)
            {
                this.NewFile(".pf", PritaTix.Properties.Resources.Default1, ProfileFolder, "Default", "");
            }
            ReadFile = Directory.GetFiles(ProfileFolder, "*.pf", SearchOption.AllDirectories);
            for (int Start = 0; ReadFile.Length > Start; Start++)
            {
                ComboBoxItem AddItem = new ComboBoxItem();
                AddItem.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                AddItem.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                AddItem.Width = 190;
                AddItem.Height = 25;
                AddItem.MaxWidth = 190;
                AddItem.MinHeight = 190;
                AddItem.MaxHeight = 25;
                AddItem.MinHeight = 25;
                AddItem.Style = (Style)TryFindResource("TtComboBoxItemII");
                AddItem.FontSize = 14;
                AddItem.Content = MainPage.Functions.SmallerString(ReadFile[Start].Replace("\\\\", "\\").Replace(ProfileFolder, "").Replace(".pf", ""), 28);
                AddItem.ToolTip = ReadFile[Start].Replace("\\\\", "\\").Replace(ProfileFolder, "").Replace(".pf", "");
                
                this.ProfileList.Items.Add(AddItem);
                AddItem = null;
            }
            for (int Count = 0; this.ProfileList.Items.Count > Count; Count++)
            {
                // SelectName is compared with the display text, which SmallerString may have
                // shortened; with no match the list ends unselected and nothing is loaded.
                if (((ComboBoxItem)this.ProfileList.Items.GetItemAt(Count)).Content.ToString() == SelectName)
                {
                    this.ProfileList.SelectedIndex = Count;
                    break;
                }
                else
                {
                    if (this.ProfileList.Items.Count == Count + 1)
                    {
                        this.ProfileList.SelectedIndex = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the radio for NowProfile and copies the index to MainPage.Define.NowProfile.
        /// Checking a radio that was not already checked raises Profile1B_Checked, which does the
        /// actual load; a value outside 0 to 4 matches no case and changes nothing.
        /// </summary>
        private void switchProfile()
        {
            switch (this.NowProfile)
            {
                case 0x00:
                    // Define.NowProfile is set before the radio is checked, so Profile1B_Checked
                    // sees both indexes equal and takes the profile from the radio's name.
                    MainPage.Define.NowProfile = 0x00;
                    this.NowProfile = 0x00;
                    this.Profile1B.IsChecked = true;
                    break;
                case 0x01:
                    MainPage.Define.NowProfile = 0x01;
                    this.NowProfile = 0x01;
                    this.Profile2B.IsChecked = true;
                    break;
                case 0x02:
                    MainPage.Define.NowProfile = 0x02;
                    this.NowProfile = 0x02;
                    this.Profile3B.IsChecked = true;
                    break;
                case 0x03:
                    MainPage.Define.NowProfile = 0x03;
                    this.NowProfile = 0x03;
                    this.Profile4B.IsChecked = true;
                    break;
                case 0x04:
                    MainPage.Define.NowProfile = 0x04;
                    this.NowProfile = 0x04;
                    this.Profile5B.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Refreshes the window from ProfileData: the mode radios, the link box from the registry,
        /// the nine button labels through LoadKey, and the localized tooltips. Checking a radio or
        /// LinkB here raises their handlers, so BattleB_Checked may send mode bytes and enable
        /// Apply, and the LinkB handlers write the registry value back. Callers that want Apply
        /// disabled (LIMG_Tick, RestoreB, ProfileList_SelectionChanged) call this first and disable
        /// or save afterwards.
        /// </summary>
        private void ShowDeviceSetting() 
        {
            // Byte 11 at 0x00, 0x10 or 0x20 counts as normal mode; battle mode needs both byte 11
            // and byte 13 at 0x30. Any other combination leaves both radios as they were.
            if (EEPROM.EEPROMAddress.ProfileData[11] == 0x10 || EEPROM.EEPROMAddress.ProfileData[11] == 0x20 || EEPROM.EEPROMAddress.ProfileData[11] == 0x00)
            {
                this.NormalB.IsChecked = true;
            }
            else if (EEPROM.EEPROMAddress.ProfileData[11] == 0x30 && EEPROM.EEPROMAddress.ProfileData[13] == 0x30)
            {
                this.BattleB.IsChecked = true;
            }
            try
            {
                // The chain creates each level (Software, the vendor key, GAMING MOUSE, then the
                // ModelName subkey) and reopens it from HKEY_CURRENT_USER with write access, so
                // the final KeyN is the writable model key even on a first run.
                RegistryKey KeyN = Registry.CurrentUser;
                KeyN = KeyN.OpenSubKey("Software", true);
                KeyN = KeyN.CreateSubKey("PelbeRex");
                KeyN = Registry.CurrentUser;
                KeyN = KeyN.OpenSubKey("Software", true);
                KeyN = KeyN.OpenSubKey("PelbeRex", true);
                KeyN = KeyN.CreateSubKey("GAMING MOUSE");
                KeyN = Registry.CurrentUser;
                KeyN = KeyN.OpenSubKey("Software", true);
                KeyN = KeyN.OpenSubKey("PelbeRex", true);
                KeyN = KeyN.OpenSubKey("GAMING MOUSE", true);
                KeyN = KeyN.CreateSubKey(ModelName);
                KeyN = Registry.CurrentUser;
                KeyN = KeyN.OpenSubKey("Software", true);
                KeyN = KeyN.OpenSubKey("PelbeRex", true);
                KeyN = KeyN.OpenSubKey("GAMING MOUSE", true);
                KeyN = KeyN.OpenSubKey(ModelName, true);
                String CheckOpen = "";

                // Each profile has its own "Profile{n}LinkON" value with n the 0-based NowProfile,
                // holding "TRUE" or "FALSE" as written by LinkB_Checked and LinkB_Unchecked.
                switch (NowProfile)
                {
                    case 0:
                        // GetValue returns null for a missing value, so ToString throws a
                        // NullReferenceException, which the SystemException catch below turns into
                        // an unchecked box.
                        CheckOpen = KeyN.GetValue("Profile0LinkON").ToString();
                        if (CheckOpen == "TRUE")
                        {
                            this.LinkB.IsChecked = true;
                        }
                        else
                        {
                            this.LinkB.IsChecked = false;
                        }
                        break;
                    case 1:
                        CheckOpen = KeyN.GetValue("Profile1LinkON").ToString();
                        if (CheckOpen == "TRUE")
                        {
                            this.LinkB.IsChecked = true;
                        }
                        else
                        {
                            this.LinkB.IsChecked = false;
                        }
                        break;
                    case 2:
                        CheckOpen = KeyN.GetValue("Profile2LinkON").ToString();
                        if (CheckOpen == "TRUE")
                        {
                            this.LinkB.IsChecked = true;
                        }
                        else
                        {
                            this.LinkB.IsChecked = false;
                        }
                        break;
                    case 3:
                        CheckOpen = KeyN.GetValue("Profile3LinkON").ToString();
                        if (CheckOpen == "TRUE")
                        {
                            this.LinkB.IsChecked = true;
                        }
                        else
                        {
                            this.LinkB.IsChecked = false;
                        }
                        break;
                    case 4:
                        CheckOpen = KeyN.GetValue("Profile4LinkON").ToString();
                        if (CheckOpen == "TRUE")
                        {
                            this.LinkB.IsChecked = true;
                        }
                        else
                        {
                            this.LinkB.IsChecked = false;
                        }
                        break;
                }
            }
            catch (SystemException)
            {
                this.LinkB.IsChecked = false;
            }
            // Button i (B1 = 0 up to WD = 8) has its type byte at ProfileData[14 + i] and four
            // data bytes at 25 + 4i to 28 + 4i. For B3, i = 2: type at 16 and data at 33 to 36.
            this.B1.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[14], EEPROM.EEPROMAddress.ProfileData[25], EEPROM.EEPROMAddress.ProfileData[26], EEPROM.EEPROMAddress.ProfileData[27], EEPROM.EEPROMAddress.ProfileData[28], 0);
            this.B1.ToolTip = this.B1.Content;
            this.B2.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[15], EEPROM.EEPROMAddress.ProfileData[29], EEPROM.EEPROMAddress.ProfileData[30], EEPROM.EEPROMAddress.ProfileData[31], EEPROM.EEPROMAddress.ProfileData[32], 1);
            this.B2.ToolTip = this.B2.Content;
            this.B3.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[16], EEPROM.EEPROMAddress.ProfileData[33], EEPROM.EEPROMAddress.ProfileData[34], EEPROM.EEPROMAddress.ProfileData[35], EEPROM.EEPROMAddress.ProfileData[36], 2);
            this.B3.ToolTip = this.B3.Content;
            this.B4.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[17], EEPROM.EEPROMAddress.ProfileData[37], EEPROM.EEPROMAddress.ProfileData[38], EEPROM.EEPROMAddress.ProfileData[39], EEPROM.EEPROMAddress.ProfileData[40], 3);
            this.B4.ToolTip = this.B4.Content;
            this.B5.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[18], EEPROM.EEPROMAddress.ProfileData[41], EEPROM.EEPROMAddress.ProfileData[42], EEPROM.EEPROMAddress.ProfileData[43], EEPROM.EEPROMAddress.ProfileData[44], 4);
            this.B5.ToolTip = this.B5.Content;
            this.B6.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[19], EEPROM.EEPROMAddress.ProfileData[45], EEPROM.EEPROMAddress.ProfileData[46], EEPROM.EEPROMAddress.ProfileData[47], EEPROM.EEPROMAddress.ProfileData[48], 5);
            this.B6.ToolTip = this.B6.Content;
            this.B7.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[20], EEPROM.EEPROMAddress.ProfileData[49], EEPROM.EEPROMAddress.ProfileData[50], EEPROM.EEPROMAddress.ProfileData[51], EEPROM.EEPROMAddress.ProfileData[52], 6);
            this.B7.ToolTip = this.B7.Content;
            this.WU.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[21], EEPROM.EEPROMAddress.ProfileData[53], EEPROM.EEPROMAddress.ProfileData[54], EEPROM.EEPROMAddress.ProfileData[55], EEPROM.EEPROMAddress.ProfileData[56], 7);
            this.WU.ToolTip = this.WU.Content;
            this.WD.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[22], EEPROM.EEPROMAddress.ProfileData[57], EEPROM.EEPROMAddress.ProfileData[58], EEPROM.EEPROMAddress.ProfileData[59], EEPROM.EEPROMAddress.ProfileData[60], 8);
            this.WD.ToolTip = this.WD.Content;
            // Tooltips are reassigned on every refresh from MainPage.Language, so they follow the
            // language that is current at the time of the refresh.
            this.Profile1B.ToolTip = MainPage.Language.Text042;
            this.Profile2B.ToolTip = MainPage.Language.Text043;
            this.Profile3B.ToolTip = MainPage.Language.Text044;
            this.Profile4B.ToolTip = MainPage.Language.Text045;
            this.Profile5B.ToolTip = MainPage.Language.Text046;

            this.Profile1BT.ToolTip = MainPage.Language.Text096;
            this.Profile2BT.ToolTip = MainPage.Language.Text096;
            this.Profile3BT.ToolTip = MainPage.Language.Text096;
            this.Profile4BT.ToolTip = MainPage.Language.Text096;
            this.Profile5BT.ToolTip = MainPage.Language.Text096;

            this.ApplyB.ToolTip = MainPage.Language.Text068;
            this.CancelB.ToolTip = MainPage.Language.Text161;
            this.OKB.ToolTip = MainPage.Language.Text067;
        }

        /// <summary>
        /// Runs every 200 ms after a profile switch. Once LoadDone is true it stops the timer,
        /// redraws the controls, shows the profile name, sends the active profile to the device,
        /// waits, re-enables MainG and selects the matching file. Apply and OK are disabled at the
        /// end of every tick, which also undoes the enabling caused by a mode radio that
        /// ShowDeviceSetting changed.
        /// </summary>
        private void LIMG_Tick(object sender, EventArgs e)
        {
            if (LoadDone == true)
            {
                // The timer is stopped before the body runs, so the refresh happens once per load.
                this.LIMG.Stop();
                this.ShowDeviceSetting();
                this.Limg.Source = null;
                switch (NowProfile)
                {
                    case 0x00:                        
                        // A stored length above 46 bytes does not fit the 46 name bytes read from
                        // the device, so the box is cleared instead. Otherwise the UTF-16 name is
                        // cut to length / 2 characters: a length of 14 keeps 7 characters.
                        if (EEPROM.EEPROMAddress.P1L > 46)
                        {
                            this.ProTextBox.Text = "";
                        }
                        else
                        {
                            this.ProTextBox.Text = Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile1Name).Remove(EEPROM.EEPROMAddress.P1L / 2);
                        }                        
                        // Writes 0x50 plus the profile index (0x50 here for profile 0) to address
                        // 0x8C, the address the constructor reads at start-up; the second report
                        // passes NowProfile with command 0x07.
                        MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x8C, 0x50, 0x00 }, MainPage.Define.MouseDevice, 9);
                        MainPage.Functions.SetFeature(new byte[4] { 0, 0xC4, 0x07, NowProfile }, MainPage.Define.MouseDevice, 9);
                        break;
                    case 0x01:                       
                        if (EEPROM.EEPROMAddress.P2L > 46)
                        {
                            this.ProTextBox.Text = "";
                        }
                        else
                        {
                            this.ProTextBox.Text = Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile2Name).Remove(EEPROM.EEPROMAddress.P2L / 2);
                        }                        
                        MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x8C, 0x51, 0x00 }, MainPage.Define.MouseDevice, 9);
                        MainPage.Functions.SetFeature(new byte[4] { 0, 0xC4, 0x07, NowProfile }, MainPage.Define.MouseDevice, 9);
                        break;
                    case 0x02:                                               
                        if (EEPROM.EEPROMAddress.P3L > 46)
                        {
                            this.ProTextBox.Text = "";
                        }
                        else
                        {
                            this.ProTextBox.Text = Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile3Name).Remove(EEPROM.EEPROMAddress.P3L / 2);
                        }                        
                        MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x8C, 0x52, 0x00 }, MainPage.Define.MouseDevice, 9);
                        MainPage.Functions.SetFeature(new byte[4] { 0, 0xC4, 0x07, NowProfile }, MainPage.Define.MouseDevice, 9);
                        break;
                    case 0x03:                       
                        if (EEPROM.EEPROMAddress.P4L > 46)
                        {
                            this.ProTextBox.Text = "";
                        }
                        else
                        {
                            this.ProTextBox.Text = Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile4Name).Remove(EEPROM.EEPROMAddress.P4L / 2);
                        }                        
                        MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x8C, 0x53, 0x00 }, MainPage.Define.MouseDevice, 9);
                        MainPage.Functions.SetFeature(new byte[4] { 0, 0xC4, 0x07, NowProfile }, MainPage.Define.MouseDevice, 9);
                        break;
                    case 0x04:                       
                        if (EEPROM.EEPROMAddress.P5L > 46)
                        {
                            this.ProTextBox.Text = "";
                        }
                        else
                        {
                            this.ProTextBox.Text = Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile5Name).Remove(EEPROM.EEPROMAddress.P5L / 2);
                        }                        
                        MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x8C, 0x54, 0x00 }, MainPage.Define.MouseDevice, 9);
                        MainPage.Functions.SetFeature(new byte[4] { 0, 0xC4, 0x07, NowProfile }, MainPage.Define.MouseDevice, 9);
                        break;
                }
                // DelayTime(500) runs after the reports and before MainG is enabled again.
                MainPage.Functions.DelayTime(500);
                this.Limg.Visibility = Visibility.Hidden;
                this.MainG.IsEnabled = true;
                // Selecting the file with windowactive cleared only updates the name box; it does
                // not reload the file over the data just read from the device.
                for (int Count = 0; this.ProfileList.Items.Count > Count; Count++)
                {
                    if (((ComboBoxItem)this.ProfileList.Items.GetItemAt(Count)).Content.ToString() == this.ProTextBox.Text.ToString())
                    {
                        windowactive = false;
                        this.ProfileList.SelectedIndex = Count;
                        windowactive = true; 
                        this.ApplyB.IsEnabled = false;
                        this.OKB.IsEnabled = false;
                        break;
                    }
                    else
                    {
                        if (this.ProfileList.Items.Count == Count + 1)
                        {
                            this.ProfileList.SelectedIndex = -1;
                        }
                    }
                }
            }
            this.ApplyB.IsEnabled = false;
            this.OKB.IsEnabled = false;
        }

        /// <summary>
        /// Turns one button's stored bytes into its label text. Data1 is the action type and picks
        /// the branch, Data2 and Data3 refine it, Data4 and Data5 are not consulted, and ButtonNum
        /// (0 to 8) is used only for macro and program names. Types 0x05, 0x07, 0x08 and 0x11 to
        /// 0x14, and subcodes without a case, give an empty string; types above 0x15 give the
        /// "Disable" text.
        /// </summary>
        private string LoadKey(Byte Data1, Byte Data2, Byte Data3, Byte Data4, Byte Data5,int ButtonNum)
        {
            string DataS = "";
            switch (Data1)
            {
                // Type 0x00 is a wheel action: Data2 0 is up and 1 is down.
                case 0x00:
                    switch (Data2)
                    {
                        case 0x00:
                            DataS = MainPage.Language.ReturnToolTipMultiLan("Scroll Up");
                            break;
                        case 0x01:
                            DataS = MainPage.Language.ReturnToolTipMultiLan("Scroll Down");
                            break;
                    }
                    break;
                // Type 0x01 is a mouse button with a single-bit Data2: 0x01 Click, 0x02 right,
                // 0x04 wheel button, 0x08 back, 0x10 forward. MButtomLeftButtonUp counts (0x01,
                // 0x01) pairs to keep one Click assigned.
                case 0x01:
                    switch (Data2)
                    {
                        case 0x01:
                            DataS = MainPage.Language.ReturnToolTipMultiLan("Click");
                            break;
                        case 0x02:
                            DataS = MainPage.Language.ReturnToolTipMultiLan("Right Button");
                            break;
                        case 0x04:
                            DataS = MainPage.Language.ReturnToolTipMultiLan("Scroll Button");
                            break;
                        case 0x08:
                            DataS = MainPage.Language.ReturnToolTipMultiLan("Backward");
                            break;
                        case 0x10:
                            DataS = MainPage.Language.ReturnToolTipMultiLan("Forward");
                            break;
                    }
                    break;
                // Type 0x02 is a key: Data2 0 is a plain key whose code Data3 is named through
                // Macro.GetKeyData. A single-bit Data2 is a combination; a few Data3 values get
                // fixed texts and the rest fall back to GetKeyData codes 112 to 119, one per bit
                // from 0x01 to 0x80. A Data2 with more than one bit set gives an empty string.
                case 0x02:
                    switch (Data2)
                    {
                        case 0x00:
                            if (Data3 == 0x3E)
                            {
                                DataS = MainPage.Language.ReturnToolTipMultiLan("Web Browser refresh");
                            }
                            else
                            {
                                DataS = MainPage.Language.ReturnToolTipMultiLan(MainPage.Macro.GetKeyData(Data3)[0]);
                            }
                            break;
                        case 0x01:
                            if (Data3 == 0x06)
                            {
                                DataS = MainPage.Language.ReturnToolTipMultiLan("Copy");
                            }
                            else if (Data3 == 0x19)
                            {
                                DataS = MainPage.Language.ReturnToolTipMultiLan("Paste");
                            }
                            else
                            {
                                DataS = MainPage.Macro.GetKeyData(112)[0];
                            }
                            break;
                        case 0x02:
                            DataS = MainPage.Macro.GetKeyData(113)[0];
                            break;
                        case 0x04:
                            if (Data3 == 0x4A)
                            {
                                DataS = MainPage.Language.ReturnToolTipMultiLan("Web Browser Home");
                            }
                            else if (Data3 == 0x2B)
                            {
                                DataS = MainPage.Language.ReturnToolTipMultiLan("Alt-Tab");
                            }
                            else
                            {
                                DataS = MainPage.Macro.GetKeyData(114)[0];
                            }
                            break;
                        case 0x08:
                            if (Data3 == 0x07)
                            {
                                DataS = MainPage.Language.ReturnToolTipMultiLan("Show Desktop");
                            }
                            else
                            {
                                DataS = MainPage.Macro.GetKeyData(115)[0];
                            }
                            break;
                        case 0x10:
                            DataS = MainPage.Macro.GetKeyData(116)[0];
                            break;
                        case 0x20:
                            DataS = MainPage.Macro.GetKeyData(117)[0];
                            break;
                        case 0x40:
                            DataS = MainPage.Macro.GetKeyData(118)[0];
                            break;
                        case 0x80:
                            DataS = MainPage.Macro.GetKeyData(119)[0];
                            break;
                    }
                    break;
                // Type 0x03 switches on Data3 first and then Data2: Data3 0 selects the volume and
                // track texts, Data3 1 with Data2 0x83 the media player text, Data3 2 with Data2
                // 0x23 the browser text.
                case 0x03:
                    switch (Data3)
                    {
                        case 0x00:
                            switch (Data2)
                            {
                                case 0xEA:
                                    DataS = MainPage.Language.ReturnToolTipMultiLan("Volume Down");
                                    break;
                                case 0xE9:
                                    DataS = MainPage.Language.ReturnToolTipMultiLan("Volume Up");
                                    break;
                                case 0xB5:
                                    DataS = MainPage.Language.ReturnToolTipMultiLan("Next Track");
                                    break;
                                case 0xB6:
                                    DataS = MainPage.Language.ReturnToolTipMultiLan("Prev Track");
                                    break;
                                case 0xCD:
                                    DataS = MainPage.Language.ReturnToolTipMultiLan("Play/ Pause");
                                    break;
                            }
                            break;
                        case 0x01:
                            if (Data2 == 0x83)
                            {
                                DataS = MainPage.Language.ReturnToolTipMultiLan("Media Player");
                            }
                            break;
                        case 0x02:
                            if (Data2 == 0x23)
                            {
                                DataS = MainPage.Language.ReturnToolTipMultiLan("Web Browser");
                            }
                            break;
                    }
                    //Special Key
                    break;
                case 0x04:
                    DataS = MainPage.Language.ReturnToolTipMultiLan("Double Click");
                    break;
                case 0x05:
                    break;
                case 0x06:
                    // Type 0x06 takes element 0 of V2GetMacro's result for this profile and
                    // button.
                    DataS = MainPage.Functions.V2GetMacro(NowProfile, ButtonNum)[0];
                    //Macro name
                    break;
                case 0x07:
                    break;
                case 0x08:
                    break;
                case 0x09:
                    DataS = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Up");
                    break;
                case 0x0A:
                    DataS = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Down");
                    break;
                case 0x0B:
                    DataS = MainPage.Language.ReturnToolTipMultiLan("Rotate [+]");
                    break;
                case 0x0C:
                    DataS = MainPage.Language.ReturnToolTipMultiLan("Rotate [-]");
                    break;
                case 0x0D:
                    DataS = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [+]");
                    break;
                case 0x0E:
                    DataS = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [-]");
                    break;
                case 0x0F:
                    //App Start
                    DataS = MainPage.Functions.BLACKV2RunApp(NowProfile, ButtonNum, false)[1];
                    break;
                case 0x10:
                    DataS = MainPage.Language.ReturnToolTipMultiLan("Temporary");
                    break;
                case 0x11:
                    break;
                case 0x12:
                   
                    break;
                case 0x13:
                   
                    break;
                case 0x14:
                   
                    break;
                case 0x15:
                    DataS = MainPage.Language.ReturnToolTipMultiLan("On The Fly");
                    break;
                // Every type not listed above, that is anything over 0x15, is shown as disabled.
                default:
                    DataS = MainPage.Language.ReturnToolTipMultiLan("Disable");
                    break;
            }

            return DataS;
        }

        /// <summary>
        /// Fills ProfileData and ProfileName for NowProfile. For a null cache it reads the device
        /// one byte per request pair: a 0xDF report with the address split into low and high byte,
        /// then GetFeature, whose element 2 is the value. The length and 46 name bytes come from
        /// 0x3B00 + 0x40 × n and the 70 setting bytes from 0x100, 0x150, 0x1A0, 0x200 or 0x250,
        /// each stored in both the active buffer and the cache; a non-null cache is copied with no
        /// device traffic. It touches no controls, which lets ReadP run it on a worker thread.
        /// </summary>
        private void LoadProfileData()
        {
            int Readstart;
            byte[] ReadFeature = new byte[9];
            byte[] ProfileName = new byte[9];

            switch (NowProfile)
            {
                case 0x00:                    
                    if (EEPROM.EEPROMAddress.Profile1Data == null)
                    {
                        Readstart = 0x3B00;
                        // Address 0x3B00 splits into 0x00 and 0x3B; the byte there is the name
                        // length, kept in P1L for this profile and in PL for the active one.
                        MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDF, (byte)((Readstart) % 256), 0x00, (byte)((Readstart) / 256) }, MainPage.Define.MouseDevice, 9);
                        ReadFeature = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.P1L = ReadFeature[2];
                        EEPROM.EEPROMAddress.PL = ReadFeature[2];

                        // Count runs from 1 to 46 (0x2E), so name bytes at 0x3B01 to 0x3B2E land
                        // at indices 0 to 45 of the 64-byte arrays.
                        for (int Count = 0x01; Count < 0x2F; Count++)
                        {
                            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDF, (byte)((Readstart + Count) % 256), 0x00, (byte)((Readstart + Count) / 256) }, MainPage.Define.MouseDevice, 9);
                            ProfileName = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[Count - 1] = ProfileName[2];
                            EEPROM.EEPROMAddress.Profile1Name[Count - 1] = ProfileName[2];
                        }

                        // Profile 1 settings start at 0x100. Only 0x46 = 70 bytes are read, so
                        // indices 70 to 77 of the new 78-byte cache stay zero and those bytes of
                        // ProfileData keep their previous values.
                        Readstart = 0x100;
                        EEPROM.EEPROMAddress.Profile1Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int Count = 0x00; Count < 0x46; Count++)
                        {
                            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDF, (byte)((Readstart + Count) % 256), 0x00, (byte)((Readstart + Count) / 256) }, MainPage.Define.MouseDevice, 9);
                            ProfileName = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[Count] = ProfileName[2];
                            EEPROM.EEPROMAddress.Profile1Data[Count] = ProfileName[2];
                        }
                    }
                    else
                    {
                        // Cached path: the full 78-byte cache and 64-byte name are copied over the
                        // active buffers; P1L and PL are left as they are.
                        for (int Count = 0; Count < EEPROM.EEPROMAddress.Profile1Data.Length; Count++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[Count] = EEPROM.EEPROMAddress.Profile1Data[Count];
                        }
                        for (int Count = 0; Count < EEPROM.EEPROMAddress.Profile1Name.Length; Count++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[Count] = EEPROM.EEPROMAddress.Profile1Name[Count];
                        }
                    }
                    break;
                case 0x01:                    
                    if (EEPROM.EEPROMAddress.Profile2Data == null)
                    {
                        // Profile 2 uses name base 0x3B40 and settings base 0x150; each later
                        // profile moves the name base up by 0x40.
                        Readstart = 0x3B40;

                        MainPage.Functions.SetFeature(new byte[] { 0, 0xDF, (byte)((Readstart + 0) % 256), 0x00, (byte)((Readstart + 0) / 256) }, MainPage.Define.MouseDevice, 9);
                        ReadFeature = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.P2L = ReadFeature[2];
                        EEPROM.EEPROMAddress.PL = ReadFeature[2];

                        for (int Count = 0x01; Count < 0x2F; Count++)
                        {
                            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDF, (byte)((Readstart + Count) % 256), 0x00, (byte)((Readstart + Count) / 256) }, MainPage.Define.MouseDevice, 9);
                            ProfileName = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[Count - 1] = ProfileName[2];
                            EEPROM.EEPROMAddress.Profile2Name[Count - 1] = ProfileName[2];
                        }

                        Readstart = 0x150;
                        EEPROM.EEPROMAddress.Profile2Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int Count = 0x00; Count < 0x46; Count++)
                        {
                            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDF, (byte)((Readstart + Count) % 256), 0x00, (byte)((Readstart + Count) / 256) }, MainPage.Define.MouseDevice, 9);
                            ProfileName = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[Count] = ProfileName[2];
                            EEPROM.EEPROMAddress.Profile2Data[Count] = ProfileName[2];
                        }
                    }
                    else
                    {
                        for (int Count = 0; Count < EEPROM.EEPROMAddress.Profile2Data.Length; Count++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[Count] = EEPROM.EEPROMAddress.Profile2Data[Count];
                        }
                        for (int Count = 0; Count < EEPROM.EEPROMAddress.Profile2Name.Length; Count++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[Count] = EEPROM.EEPROMAddress.Profile2Name[Count];
                        }
                    }
                    break;
                case 0x02:
                    if (EEPROM.EEPROMAddress.Profile3Data == null)
                    {
                        // Profile 3 reads its name from 0x3B80 and its settings from 0x1A0.
                        Readstart = 0x3B80;

                        MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDF, (byte)((Readstart + 0) % 256), 0x00, (byte)((Readstart + 0) / 256) }, MainPage.Define.MouseDevice, 9);
                        ReadFeature = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.P3L = ReadFeature[2];
                        EEPROM.EEPROMAddress.PL = ReadFeature[2];

                        for (int Count = 0x01; Count < 0x2F; Count++)
                        {
                            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDF, (byte)((Readstart + Count) % 256), 0x00, (byte)((Readstart + Count) / 256) }, MainPage.Define.MouseDevice, 9);
                            ProfileName = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[Count - 1] = ProfileName[2];
                            EEPROM.EEPROMAddress.Profile3Name[Count - 1] = ProfileName[2];
                        }

                        Readstart = 0x1A0;
                        EEPROM.EEPROMAddress.Profile3Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int Count = 0x00; Count < 0x46; Count++)
                        {
                            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDF, (byte)((Readstart + Count) % 256), 0x00, (byte)((Readstart + Count) / 256) }, MainPage.Define.MouseDevice, 9);
                            ProfileName = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[Count] = ProfileName[2];
                            EEPROM.EEPROMAddress.Profile3Data[Count] = ProfileName[2];
                        }
                    }
                    else
                    {
                        for (int Count = 0; Count < EEPROM.EEPROMAddress.Profile3Data.Length; Count++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[Count] = EEPROM.EEPROMAddress.Profile3Data[Count];
                        }
                        for (int Count = 0; Count < EEPROM.EEPROMAddress.Profile3Name.Length; Count++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[Count] = EEPROM.EEPROMAddress.Profile3Name[Count];
                        }
                    }
                    break;
                case 0x03:
                    if (EEPROM.EEPROMAddress.Profile4Data == null)
                    {
                        // Profile 4 reads from 0x3BC0 and 0x200. Its settings base lies 0x10 past
                        // the 0x50 spacing of the first three profiles, which WriteProfileData
                        // mirrors by adding 0x10 for indexes 3 and 4.
                        Readstart = 0x3BC0;

                        MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDF, (byte)((Readstart + 0) % 256), 0x00, (byte)((Readstart + 0) / 256) }, MainPage.Define.MouseDevice, 9);
                        ReadFeature = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.P4L = ReadFeature[2];
                        EEPROM.EEPROMAddress.PL = ReadFeature[2];

                        for (int Count = 0x01; Count < 0x2F; Count++)
                        {
                            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDF, (byte)((Readstart + Count) % 256), 0x00, (byte)((Readstart + Count) / 256) }, MainPage.Define.MouseDevice, 9);
                            ProfileName = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[Count - 1] = ProfileName[2];
                            EEPROM.EEPROMAddress.Profile4Name[Count - 1] = ProfileName[2];
                        }

                        Readstart = 0x200;
                        EEPROM.EEPROMAddress.Profile4Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int Count = 0x00; Count < 0x46; Count++)
                        {
                            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDF, (byte)((Readstart + Count) % 256), 0x00, (byte)((Readstart + Count) / 256) }, MainPage.Define.MouseDevice, 9);
                            ProfileName = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[Count] = ProfileName[2];
                            EEPROM.EEPROMAddress.Profile4Data[Count] = ProfileName[2];
                        }
                    }
                    else
                    {
                        for (int Count = 0; Count < EEPROM.EEPROMAddress.Profile4Data.Length; Count++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[Count] = EEPROM.EEPROMAddress.Profile4Data[Count];
                        }
                        for (int Count = 0; Count < EEPROM.EEPROMAddress.Profile4Name.Length; Count++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[Count] = EEPROM.EEPROMAddress.Profile4Name[Count];
                        }
                    }
                    break;
                case 0x04:
                    if (EEPROM.EEPROMAddress.Profile5Data == null)
                    {
                        // Profile 5 reads its name from 0x3C00, where the high address byte
                        // becomes 0x3C, and its settings from 0x250.
                        Readstart = 0x3C00;

                        MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDF, (byte)((Readstart + 0) % 256), 0x00, (byte)((Readstart + 0) / 256) }, MainPage.Define.MouseDevice, 9);
                        ReadFeature = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.P5L = ReadFeature[2];
                        EEPROM.EEPROMAddress.PL = ReadFeature[2];

                        for (int Count = 0x01; Count < 0x2F; Count++)
                        {
                            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDF, (byte)((Readstart + Count) % 256), 0x00, (byte)((Readstart + Count) / 256) }, MainPage.Define.MouseDevice, 9);
                            ProfileName = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[Count - 1] = ProfileName[2];
                            EEPROM.EEPROMAddress.Profile5Name[Count - 1] = ProfileName[2];
                        }

                        Readstart = 0x250;
                        EEPROM.EEPROMAddress.Profile5Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int Count = 0x00; Count < 0x46; Count++)
                        {
                            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDF, (byte)((Readstart + Count) % 256), 0x00, (byte)((Readstart + Count) / 256) }, MainPage.Define.MouseDevice, 9);
                            ProfileName = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[Count] = ProfileName[2];
                            EEPROM.EEPROMAddress.Profile5Data[Count] = ProfileName[2];
                        }
                    }
                    else
                    {
                        for (int Count = 0; Count < EEPROM.EEPROMAddress.Profile5Data.Length; Count++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[Count] = EEPROM.EEPROMAddress.Profile5Data[Count];
                        }
                        for (int Count = 0; Count < EEPROM.EEPROMAddress.Profile5Name.Length; Count++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[Count] = EEPROM.EEPROMAddress.Profile5Name[Count];
                        }
                    }
                    break;
            }
            // The closing 0xC4 report is sent after all reads and before LoadDone is set, so
            // LIMG_Tick cannot act on LoadDone before this report has gone out.
            MainPage.Functions.SetFeature(new byte[4] { 0, 0xC4, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
            LoadDone = true;
        }

        #region HwndHook
        /// <summary>
        /// Window message hook added in Window_Loaded. Message 0xFFFF carries a profile index 0 to
        /// 4 in wParam and checks that profile's radio. Message 0xFF carries a command in wParam
        /// and a value in lParam, and after handling it is passed on to the first owned window if
        /// one is open. handled is never set and IntPtr.Zero is returned, so WPF still processes
        /// every message.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            if (Msg == 0xFFFF)
            {
                this.Cursor = System.Windows.Input.Cursors.Wait;
                // Checking a radio raises Profile1B_Checked, which loads the profile, or shows the
                // unsaved-changes warning when Apply is enabled.
                switch (wParam.ToInt32())
                {
                    case 0x00:
                        this.Profile1B.IsChecked = true;
                        break;
                    case 0x01:
                        this.Profile2B.IsChecked = true;
                        break;
                    case 0x02:
                        this.Profile3B.IsChecked = true;
                        break;
                    case 0x03:
                        this.Profile4B.IsChecked = true;
                        break;
                    case 0x04:
                        this.Profile5B.IsChecked = true;
                        break;
                }
                this.Cursor = null;
            }
            if (Msg == 0xFF)
            {
                string strms;
                // lParam is formatted as eight hex digits, most significant first, so Substring(4,
                // 1) is bits 12 to 15 and Substring(5, 1) is bits 8 to 11. Example: lParam
                // 0x00002300 gives "00002300", profile digit 2 and mode digit 3.
                strms = String.Format("{0:X8}", lParam.ToInt32());
                switch (wParam.ToInt32())
                {
                    case 0x01A4:
                        this.Cursor = System.Windows.Input.Cursors.Wait;
                        // Define.NowProfile is updated before the radio is checked, so
                        // Profile1B_Checked sees it differ from NowProfile and adopts it instead
                        // of reading the radio name. A digit above 4 matches no case below.
                        MainPage.Define.NowProfile = Convert.ToByte(strms.Substring(4, 1), 16);
                        this.MainG.IsEnabled = false;
                        switch (MainPage.Define.NowProfile)
                        {
                            case 0x00:
                                this.Profile1B.IsChecked = true;
                                break;
                            case 0x01:
                                this.Profile2B.IsChecked = true;
                                break;
                            case 0x02:
                                this.Profile3B.IsChecked = true;
                                break;
                            case 0x03:
                                this.Profile4B.IsChecked = true;
                                break;
                            case 0x04:
                                this.Profile5B.IsChecked = true;
                                break;
                        }
                        this.MainG.IsEnabled = true;
                        this.Cursor = null;
                        break;
                    case 0x02A4:
                        this.Cursor = System.Windows.Input.Cursors.Wait;
                        // The digit's value 0 to 3 is spread over bits 0 and 1 of ProfileData[0]
                        // through SetBitData; digit 2 sets bit 0 to "0" and bit 1 to "1". Only the
                        // buffer changes here, and a digit above 3 changes nothing.
                        switch (Convert.ToByte(strms.Substring(5, 1),16))
                        {
                            case 0x00:
                                EEPROM.EEPROMAddress.ProfileData[0] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 0, "0");
                                EEPROM.EEPROMAddress.ProfileData[0] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 1, "0");
                                break;
                            case 0x01:
                                EEPROM.EEPROMAddress.ProfileData[0] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 0, "1");
                                EEPROM.EEPROMAddress.ProfileData[0] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 1, "0");
                                break;
                            case 0x02:
                                EEPROM.EEPROMAddress.ProfileData[0] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 0, "0");
                                EEPROM.EEPROMAddress.ProfileData[0] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 1, "1");
                                break;
                            case 0x03:
                                EEPROM.EEPROMAddress.ProfileData[0] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 0, "1");
                                EEPROM.EEPROMAddress.ProfileData[0] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[0], 1, "1");
                                break;
                        }
                        this.MainG.IsEnabled = true;
                        this.Cursor = null;
                        break;                    
                }
                // The same message and arguments go to the first owned window only.
                if (this.OwnedWindows.Count > 0)
                {
                    MainPage.NativeMethods.PostMessage(new WindowInteropHelper(this.OwnedWindows[0]).Handle, 0xFF, wParam, lParam);
                }                
            }
            return (IntPtr.Zero);
        }
        #endregion

        #region Window
        /// <summary>
        /// Adds WndProc as a message hook once the window has a handle, and records that handle in
        /// the registry.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            #region Hook code
            // HwndSource.FromHwnd needs the native window handle, which exists by the time Loaded
            // is raised; in the constructor the handle would still be zero.
            HwndSource source = System.Windows.Interop.HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(new HwndSourceHook(WndProc));
            #endregion

            // Each key level is created with CreateSubKey and then reopened from HKEY_CURRENT_USER
            // with write access. This ensures Software\PelbeRex\GAMING MOUSE exists before a value
            // is set in it, because OpenSubKey returns null for a missing key.
            RegistryKey KeyN = Registry.CurrentUser;
            KeyN = KeyN.OpenSubKey("Software", true);
            KeyN = KeyN.CreateSubKey("PelbeRex");
            KeyN = Registry.CurrentUser;
            KeyN = KeyN.OpenSubKey("Software", true);
            KeyN = KeyN.OpenSubKey("PelbeRex", true);
            KeyN = KeyN.CreateSubKey("GAMING MOUSE");
            KeyN = Registry.CurrentUser;
            KeyN = KeyN.OpenSubKey("Software", true);
            KeyN = KeyN.OpenSubKey("PelbeRex", true);
            KeyN = KeyN.OpenSubKey("GAMING MOUSE", true);
            KeyN.SetValue("BLACKV2Handle", new WindowInteropHelper(this).Handle);
        }

        /// <summary>
        /// Closes every owned window, stops LIMG and aborts the worker thread if it is still
        /// running; an exception from Abort is ignored so closing goes on.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // 關閉所有子視窗
            System.Windows.WindowCollection wcollection;
            wcollection = this.OwnedWindows;
            for (Int32 start = 0; wcollection.Count > start; start++)
            {
                wcollection[start].Close();
            }

            this.LIMG.Stop();

            if (this.ReadWriteThread != null)
            {
                if (this.ReadWriteThread.ThreadState == System.Threading.ThreadState.Running)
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
        /// Restores full opacity unless the first owned window is still open without a
        /// DialogResult; Window_Deactivated is where the window is dimmed. windowactive is set on
        /// every activation, which arms ProfileList_SelectionChanged to load files.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            if (this.OwnedWindows.Count > 0)
            {
                try
                {
                    if (this.OwnedWindows[0].DialogResult != null)
                    {
                        this.Opacity = 1;
                    }
                }
                catch (Exception)
                {
                    this.Opacity = 1;
                }
            }
            else
            {
                this.Opacity = 1;
            }

            this.windowactive = true;
        }

        /// <summary>
        /// Tracks the cursor for dragging and copies the window position to MainPage.Define.Top and
        /// Left on every move.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            this.WindowMouseXY = Mouse.GetPosition(this);
            MainPage.Define.Top = this.Top;
            MainPage.Define.Left = this.Left;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only a press in the top 45 pixels left of x = 1048 starts DragMove, so clicks
                // elsewhere reach their controls. DragMove throws InvalidOperationException when
                // the left button is no longer down, and that case is ignored.
                if (this.WindowMouseXY.X < 1048 && this.WindowMouseXY.Y < 45)
                {
                    this.DragMove();
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Marks the mouse event handled so it does not travel on to handlers further up the tree,
        /// such as Window_MouseLeftButtonDown.
        /// </summary>
        private void MouseDownHandle(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        #endregion

        #region Button        

        /// <summary>
        /// Hover effect for labels B1 to B7: highlights the label and shows on MouseLine the line
        /// image for that button; MButtonLeave clears both.
        /// </summary>
        private void MButtonEnter(object sender, MouseEventArgs e)
        {     
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png", UriKind.RelativeOrAbsolute), Color1);
            if (((Label)sender).Name == "B1")
            {
                MainPage.LabelSet.BackGround(this.MouseLine, new Uri("pack://application:,,,/Resources/BLACKV2/V2MButtonLineB1.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (((Label)sender).Name == "B2")
            {
                MainPage.LabelSet.BackGround(this.MouseLine, new Uri("pack://application:,,,/Resources/BLACKV2/V2MButtonLineB2.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (((Label)sender).Name == "B3")
            {
                MainPage.LabelSet.BackGround(this.MouseLine, new Uri("pack://application:,,,/Resources/BLACKV2/V2MButtonLineB3.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (((Label)sender).Name == "B4")
            {
                MainPage.LabelSet.BackGround(this.MouseLine, new Uri("pack://application:,,,/Resources/BLACKV2/V2MButtonLineB5.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (((Label)sender).Name == "B5")
            {
                MainPage.LabelSet.BackGround(this.MouseLine, new Uri("pack://application:,,,/Resources/BLACKV2/V2MButtonLineB4.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (((Label)sender).Name == "B6")
            {
                MainPage.LabelSet.BackGround(this.MouseLine, new Uri("pack://application:,,,/Resources/BLACKV2/V2MButtonLineB6.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (((Label)sender).Name == "B7")
            {
                MainPage.LabelSet.BackGround(this.MouseLine, new Uri("pack://application:,,,/Resources/BLACKV2/V2MButtonLineB7.png", UriKind.RelativeOrAbsolute), Color1);
            }
        }

        private void MButtonLeave(object sender, MouseEventArgs e)
        {           
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png", UriKind.RelativeOrAbsolute), Color1);
            // Clearing MouseLine removes the line image MButtonEnter set.
            this.MouseLine.Background = null;
        }

        /// <summary>
        /// Opens the ButtonAssBackGround editor for the clicked button on ProfileData and enables
        /// Apply and OK when it returns true. Afterwards it follows a profile change made inside
        /// the editor by checking that profile's radio, then redraws the labels.
        /// </summary>
        private void MButtomLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //防呆
            if (((Label)sender).Content.ToString() == MainPage.Language.Text001)
            {
                // When the clicked label shows Text001, the guard counts buttons whose pair is
                // (0x01, 0x01), the Click assignment in LoadKey. If exactly one button has it, the
                // editor is not opened and a message is shown, so a profile keeps at least one
                // Click.
                int AppCount = 0;
                if (EEPROM.EEPROMAddress.ProfileData[14] == 0x01 && EEPROM.EEPROMAddress.ProfileData[25] == 0x01)
                {
                    AppCount++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[15] == 0x01 && EEPROM.EEPROMAddress.ProfileData[29] == 0x01)
                {
                    AppCount++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[16] == 0x01 && EEPROM.EEPROMAddress.ProfileData[33] == 0x01)
                {
                    AppCount++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[17] == 0x01 && EEPROM.EEPROMAddress.ProfileData[37] == 0x01)
                {
                    AppCount++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[18] == 0x01 && EEPROM.EEPROMAddress.ProfileData[41] == 0x01)
                {
                    AppCount++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[19] == 0x01 && EEPROM.EEPROMAddress.ProfileData[45] == 0x01)
                {
                    AppCount++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[20] == 0x01 && EEPROM.EEPROMAddress.ProfileData[49] == 0x01)
                {
                    AppCount++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[21] == 0x01 && EEPROM.EEPROMAddress.ProfileData[53] == 0x01)
                {
                    AppCount++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[22] == 0x01 && EEPROM.EEPROMAddress.ProfileData[57] == 0x01)
                {
                    AppCount++;
                }
                if (AppCount == 0x01)
                {
                    MainPage.Functions.ShowPopOneWindow(MainPage.Language.Text106, MainPage.Language.Text101, this);
                    return;
                }
            }

            // Label names map to the button index used by LoadKey and the editor: B1 to B7 are 0
            // to 6, WU is 7 and WD is 8; an unknown name leaves 0.
            int Count = 0;
            if (((Label)sender).Name == "B1")
            {
                Count = 0;
            }
            else if (((Label)sender).Name == "B2")
            {
                Count = 1;
            }
            else if (((Label)sender).Name == "B3")
            {
                Count = 2;
            }
            else if (((Label)sender).Name == "B4")
            {
                Count = 3;
            }
            else if (((Label)sender).Name == "B5")
            {
                Count = 4;
            }
            else if (((Label)sender).Name == "B6")
            {
                Count = 5;
            }
            else if (((Label)sender).Name == "B7")
            {
                Count = 6;
            }
            else if (((Label)sender).Name == "WU")
            {
                Count = 7;
            }
            else if (((Label)sender).Name == "WD")
            {
                Count = 8;
            }
            if (MainPage.Functions.ShowWindow(new ButtonAssBackGround(EEPROM.EEPROMAddress.ProfileData, Count), this))
            {
                this.ApplyB.IsEnabled = true;
                this.OKB.IsEnabled = true;
            }
            // When MainPage.Define.NowProfile differs after the editor closes, checking the radio
            // raises Profile1B_Checked, which sees the indexes differ and loads the new profile
            // before NowProfile is synced here.
            if (NowProfile != MainPage.Define.NowProfile)
            {
                switch (MainPage.Define.NowProfile)
                {
                    case 0x00:
                        this.Profile1B.IsChecked = true;
                        break;
                    case 0x01:
                        this.Profile2B.IsChecked = true;
                        break;
                    case 0x02:
                        this.Profile3B.IsChecked = true;
                        break;
                    case 0x03:
                        this.Profile4B.IsChecked = true;
                        break;
                    case 0x04:
                        this.Profile5B.IsChecked = true;
                        break;
                }
                this.NowProfile = MainPage.Define.NowProfile;
            }
            this.ShowDeviceSetting();
        }

        /// <summary>
        /// Hover effect for the wheel-up label, showing the upward line image on MouseLine.
        /// </summary>
        private void WU_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLUON.png", UriKind.RelativeOrAbsolute), Color1);
            if (((Label)sender).Name == "WU")
            {
                MainPage.LabelSet.BackGround(this.MouseLine, new Uri("pack://application:,,,/Resources/BLACKV2/V2MButtonLineUp.png", UriKind.RelativeOrAbsolute), Color1);
            }
        }

        private void WU_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLUOFF.png", UriKind.RelativeOrAbsolute), Color1);
            this.MouseLine.Background = null;
        }

        /// <summary>
        /// Hover effect for the wheel-down label, showing the downward line image on MouseLine.
        /// </summary>
        private void WD_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLDON.png", UriKind.RelativeOrAbsolute), Color1);
            if (((Label)sender).Name == "WD")
            {
                MainPage.LabelSet.BackGround(this.MouseLine, new Uri("pack://application:,,,/Resources/BLACKV2/V2MButtonLineDown.png", UriKind.RelativeOrAbsolute), Color1);
            }
        }

        private void WD_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLDOFF.png", UriKind.RelativeOrAbsolute), Color1);
            this.MouseLine.Background = null;
        }

        /// <summary>
        /// Shared hover handler for the title-bar labels; the label name picks the ON image, and
        /// CloseB_MouseLeave puts back the OFF image.
        /// </summary>
        private void CloseB_MouseEnter(object sender, MouseEventArgs e)
        {
            Label TempButton = (Label)sender;
            if (TempButton.Name == "CloseB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseON.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (TempButton.Name == "HelpB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/HelpON.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (TempButton.Name == "WebB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/WebON.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (TempButton.Name == "RestoreB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/RestoreON.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (TempButton.Name == "Setting")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/Setting_D.png", UriKind.RelativeOrAbsolute), Color1);
            }
        }

        private void CloseB_MouseLeave(object sender, MouseEventArgs e)
        {
            Label TempButton = (Label)sender;
            if (TempButton.Name == "CloseB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseOFF.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (TempButton.Name == "HelpB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/HelpOFF.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (TempButton.Name == "WebB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/WebOFF.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (TempButton.Name == "RestoreB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/RestoreOFF.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (TempButton.Name == "Setting")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/Setting_N.png", UriKind.RelativeOrAbsolute), Color1);
            }
        }

        /// <summary>
        /// Opens the Language dialog. Setting Lan.SelectedIndex to -1 and back raises
        /// Lan_SelectionChanged even when the index stays the same, so the texts are applied again;
        /// after a confirmed dialog the index then moves to the number LanNumberReturn gives.
        /// </summary>
        private void Setting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Language LanguageWindow = new Language();
            LanguageWindow.Owner = this;
            LanguageWindow.ShowDialog();
            if (LanguageWindow.DialogResult.Value == true)
            {
                int LanInt = MainPage.Functions.LanNumberReturn();
                int Countc = this.Lan.SelectedIndex;
                Lan.SelectedIndex=-1;
                Lan.SelectedIndex = Countc;
                this.Lan.SelectedIndex = LanInt;
            }
            else
            {
                int Countc = this.Lan.SelectedIndex;
                Lan.SelectedIndex = -1;
                Lan.SelectedIndex = Countc;
            }   
        }

        /// <summary>
        /// Shared hover handler for the file buttons; the label name picks the image to show.
        /// </summary>
        private void FileB_MouseEnter(object sender, MouseEventArgs e)
        {
            Label TempButton = (Label)sender;
            if (TempButton.Name == "FileB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/FileOFF.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (TempButton.Name == "DeleteB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/deleteON.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (TempButton.Name == "CopyB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/copyON.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (TempButton.Name == "ImportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/importON.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (TempButton.Name == "ExportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/exportON.png", UriKind.RelativeOrAbsolute), Color1);
            }
        }

        private void FileB_MouseLeave(object sender, MouseEventArgs e)
        {
            Label TempButton = (Label)sender;
            if (TempButton.Name == "FileB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/FileON.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (TempButton.Name == "DeleteB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/deleteOFF.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (TempButton.Name == "CopyB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/copyOFF.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (TempButton.Name == "ImportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/importOFF.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (TempButton.Name == "ExportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/exportOFF.png", UriKind.RelativeOrAbsolute), Color1);
            }
        }

        /// <summary>
        /// Hover images for the performance button.
        /// </summary>
        private void PerformaceB_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/PerformaceON.png", UriKind.RelativeOrAbsolute), Color1);   
        }

        private void PerformaceB_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/PerformaceOFF.png", UriKind.RelativeOrAbsolute), Color1);
        }

        /// <summary>
        /// Shared hover handler: for the enable boxes it highlights the matching profile radio
        /// rather than the box itself, and for ApplyB, CancelB and OKB it swaps their own image.
        /// </summary>
        private void Profile1BT_MouseEnter(object sender, MouseEventArgs e)
        {
            Control Temp = (Control)sender;
            if (Temp.Name == "Profile1BT")
            {
                MainPage.LabelSet.BackGround(this.Profile1B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png", UriKind.RelativeOrAbsolute));
            }
            else if (Temp.Name == "Profile2BT")
            {
                MainPage.LabelSet.BackGround(this.Profile2B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png", UriKind.RelativeOrAbsolute));
            }
            else if (Temp.Name == "Profile3BT")
            {
                MainPage.LabelSet.BackGround(this.Profile3B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png", UriKind.RelativeOrAbsolute));
            }
            else if (Temp.Name == "Profile4BT")
            {
                MainPage.LabelSet.BackGround(this.Profile4B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png", UriKind.RelativeOrAbsolute));
            }
            else if (Temp.Name == "Profile5BT")
            {
                MainPage.LabelSet.BackGround(this.Profile5B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png", UriKind.RelativeOrAbsolute));
            }

            if (Temp.Name == "ApplyB")
            {
                MainPage.LabelSet.BackGround(this.ApplyB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainApplyON.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (Temp.Name == "CancelB")
            {
                MainPage.LabelSet.BackGround(this.CancelB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainCancelON.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (Temp.Name == "OKB")
            {
                MainPage.LabelSet.BackGround(this.OKB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainOKON.png", UriKind.RelativeOrAbsolute), Color1);
            }
        }

        private void Profile1BT_MouseLeave(object sender, MouseEventArgs e)
        {
            Control Temp = (Control)sender;
            if (Temp.Name == "Profile1BT")
            {
                MainPage.LabelSet.BackGround(this.Profile1B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", UriKind.RelativeOrAbsolute));
            }
            else if (Temp.Name == "Profile2BT")
            {
                MainPage.LabelSet.BackGround(this.Profile2B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", UriKind.RelativeOrAbsolute));
            }
            else if (Temp.Name == "Profile3BT")
            {
                MainPage.LabelSet.BackGround(this.Profile3B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", UriKind.RelativeOrAbsolute));
            }
            else if (Temp.Name == "Profile4BT")
            {
                MainPage.LabelSet.BackGround(this.Profile4B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", UriKind.RelativeOrAbsolute));
            }
            else if (Temp.Name == "Profile5BT")
            {
                MainPage.LabelSet.BackGround(this.Profile5B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", UriKind.RelativeOrAbsolute));
            }

            if (Temp.Name == "ApplyB")
            {
                MainPage.LabelSet.BackGround(this.ApplyB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainApplyOFF.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (Temp.Name == "CancelB")
            {
                MainPage.LabelSet.BackGround(this.CancelB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainCancelOFF.png", UriKind.RelativeOrAbsolute), Color1);
            }
            else if (Temp.Name == "OKB")
            {
                MainPage.LabelSet.BackGround(this.OKB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainOKOFF.png", UriKind.RelativeOrAbsolute), Color1);
            }
        }

        /// <summary>
        /// Hides rather than closes the window, so its state is kept and Window_Closing does not
        /// run.
        /// </summary>
        private void CloseB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Starts LoadProfileData on a new worker thread, aborting any previous one, and shows the
        /// loading image with MainG disabled. Hiding Limg and enabling MainG again is done by
        /// LIMG_Tick, so the timer must be running for the window to come back.
        /// </summary>
        private void ReadP()
        {
            this.Conuter = 0;
            if (this.ReadWriteThread != null)
            {
                ReadWriteThread.Abort();
                ReadWriteThread = null;
            }
            ReadWriteThread = new System.Threading.Thread(LoadProfileData);
            ReadWriteThread.Start();
            this.MainG.IsEnabled = false;
            this.Limg.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Handles a profile radio being checked. With Apply disabled it picks the profile, loads
        /// it through LoadProfileData on the UI thread and starts LIMG to refresh the window. With
        /// Apply enabled there are unsaved edits, so it shows a warning and, on confirmation,
        /// re-checks the current radio.
        /// </summary>
        private void Profile1B_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ApplyB.IsEnabled == false)
            {              
                Mouse.OverrideCursor = Cursors.Wait;
                // 5 marks the revert set in the else branch below: the re-check of the old radio
                // lands here, Apply is turned back on so the edits stay pending, and NowProfile is
                // restored from Define.NowProfile, which the revert never changed. Nothing is
                // loaded.
                if (this.NowProfile == 5)
                {
                    this.ApplyB.IsEnabled = true;
                    NowProfile = MainPage.Define.NowProfile;
                    Mouse.OverrideCursor = Cursors.Arrow;
                    return;
                }
                if (this.NowProfile == MainPage.Define.NowProfile)
                {
                    Byte ProfileNum = 0;
                    if (((RadioButton)sender).Name == "Profile1B")
                    {
                        // A radio whose enable box is unchecked leaves NowProfile as it is, so the
                        // current profile is loaded again.
                        if (Profile1BT.IsChecked == true)
                        {
                            ProfileNum = 0x00;                            
                            MainPage.Define.NowProfile = 0x00;
                            NowProfile = ProfileNum;                            
                            MainPage.Define.NowProfile = NowProfile;
                        }
                    }
                    else if (((RadioButton)sender).Name == "Profile2B")
                    {
                        if (Profile2BT.IsChecked == true)
                        {
                            ProfileNum = 0x01;                            
                            MainPage.Define.NowProfile = 0x01;
                            NowProfile = ProfileNum;                            
                            MainPage.Define.NowProfile = NowProfile;
                        }
                    }
                    else if (((RadioButton)sender).Name == "Profile3B")
                    {
                        if (Profile3BT.IsChecked == true)
                        {
                            ProfileNum = 0x02;                            
                            MainPage.Define.NowProfile = 0x02;
                            NowProfile = ProfileNum;                            
                            MainPage.Define.NowProfile = NowProfile;
                        }
                    }
                    else if (((RadioButton)sender).Name == "Profile4B")
                    {
                        if (Profile4BT.IsChecked == true)
                        {
                            ProfileNum = 0x03;                            
                            MainPage.Define.NowProfile = 0x03;
                            NowProfile = ProfileNum;                            
                            MainPage.Define.NowProfile = NowProfile;
                        }
                    }
                    else if (((RadioButton)sender).Name == "Profile5B")
                    {
                        if (Profile5BT.IsChecked == true)
                        {
                            ProfileNum = 0x04;                            
                            MainPage.Define.NowProfile = 0x04;
                            NowProfile = ProfileNum;                                    
                            MainPage.Define.NowProfile = NowProfile;
                        }
                    }
                }
                else
                {
                    // Define.NowProfile was changed elsewhere, by WndProc or a child window, and
                    // takes precedence over the radio's name.
                    this.NowProfile = MainPage.Define.NowProfile;
                }
                // LoadDone is cleared before the load so LIMG_Tick waits for this result; the load
                // runs synchronously here, so by the first tick it is already set.
                LoadDone = false;  
                LoadProfileData();
                LIMG.Start();
                Mouse.OverrideCursor = Cursors.Arrow;
            }
            else
            {
                //====防呆
                if (MainPage.Functions.ShowPopOneWindow("Warning!", "Please save the setting by each individual game profile", this))
                {
                    this.ApplyB.IsEnabled = false;
                    switch (this.NowProfile)
                    {
                        case 0x00:
                            // Checking the old radio again re-enters this handler with Apply now
                            // disabled, and NowProfile 5 sends it into the revert branch. Example:
                            // while editing profile 1 (index 0), clicking Profile3B and confirming
                            // re-checks Profile1B and keeps the edits pending.
                            NowProfile = 0x05;
                            this.Profile1B.IsChecked = true;
                            break;
                        case 0x01:
                            NowProfile = 0x05;
                            this.Profile2B.IsChecked = true;
                            break;
                        case 0x02:
                            NowProfile = 0x05;
                            this.Profile3B.IsChecked = true;
                            break;
                        case 0x03:
                            NowProfile = 0x05;
                            this.Profile4B.IsChecked = true;
                            break;
                        case 0x04:
                            NowProfile = 0x05;
                            this.Profile5B.IsChecked = true;
                            break;
                    }
                }
                //==========================
            }
        }

        /// <summary>
        /// Saves the active profile: copies ProfileData into the cache for NowProfile, packs
        /// ProfileAllData with settings, name and all nine macro slots, writes it to the selected
        /// file or to one named after ProTextBox, sends the 70 setting bytes to the device, relists
        /// the files and disables Apply and OK. The cache for NowProfile must already exist, as
        /// LoadProfileData creates it. When sender is OKB the window is hidden as well.
        /// </summary>
        private void WriteProfileData(object sender, Boolean savemacro)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            // The whole 78-byte cache is updated, so switching back to this profile later shows
            // the saved values without a device read.
            if (NowProfile == 0)
            {
                for (int Count = 0; Count < EEPROM.EEPROMAddress.ProfileData.Length; Count++)
                {
                    EEPROM.EEPROMAddress.Profile1Data[Count] = EEPROM.EEPROMAddress.ProfileData[Count];
                }
            }
            if (NowProfile == 1)
            {
                for (int Count = 0; Count < EEPROM.EEPROMAddress.ProfileData.Length; Count++)
                {
                    EEPROM.EEPROMAddress.Profile2Data[Count] = EEPROM.EEPROMAddress.ProfileData[Count];
                }
            }
            if (NowProfile == 2)
            {
                for (int Count = 0; Count < EEPROM.EEPROMAddress.ProfileData.Length; Count++)
                {
                    EEPROM.EEPROMAddress.Profile3Data[Count] = EEPROM.EEPROMAddress.ProfileData[Count];
                }
            }
            if (NowProfile == 3)
            {
                for (int Count = 0; Count < EEPROM.EEPROMAddress.ProfileData.Length; Count++)
                {
                    EEPROM.EEPROMAddress.Profile4Data[Count] = EEPROM.EEPROMAddress.ProfileData[Count];
                }
            }
            if (NowProfile == 4)
            {
                for (int Count = 0; Count < EEPROM.EEPROMAddress.ProfileData.Length; Count++)
                {
                    EEPROM.EEPROMAddress.Profile5Data[Count] = EEPROM.EEPROMAddress.ProfileData[Count];
                }
            }


            // File offsets 6 to 77 take ProfileData[0] to ProfileData[71]; 0x4E is 78.
            for (int Count = 0x06; Count < 0x4E; Count++)
            {
                ProfileAllData[Count] = EEPROM.EEPROMAddress.ProfileData[Count - 0x06];
            }
            // PL, the active name length, goes in front of both name copies, at 87 and at 134.
            ProfileAllData[87] = EEPROM.EEPROMAddress.PL;
            ProfileAllData[134] = EEPROM.EEPROMAddress.PL;
            // 0x58 is 88, so the 46 name bytes follow the length byte at 87.
            for (int Count = 0x58; Count < 0x58 + 46; Count++)
            {
                ProfileAllData[Count] = EEPROM.EEPROMAddress.ProfileName[Count - 0x58];
            }
            // 0x87 is 135, so the second 46-byte copy follows the length byte at 134.
            for (int Count = 0x87; Count < 0x87 + 46; Count++)
            {
                ProfileAllData[Count] = EEPROM.EEPROMAddress.ProfileName[Count - 0x87];
            }

            // Macro slot k (1 to 9) starts at 0xB5 + 292 × (k − 1): slot 2 at 0x1D9 = 473 and slot
            // 9 at 0x9D5 = 2517, ending at 2809. Each loop subtracts the same start to index its
            // source buffer from 0.
            for (Int32 Count = 0xB5; Count < 0xB5 + 292; Count++)
            {
                ProfileAllData[Count] = EEPROM.EEPROMAddress.ProfileMacro1[Count - 0xB5];
            }

            for (Int32 Count = 0x1D9; Count < 0x1D9 + 292; Count++)
            {
                ProfileAllData[Count] = EEPROM.EEPROMAddress.ProfileMacro2[Count - 0xB5 - 292];
            }

            for (Int32 Count = 0x2FD; Count < 0x2FD + 292; Count++)
            {
                ProfileAllData[Count] = EEPROM.EEPROMAddress.ProfileMacro3[Count - 0xB5 - 292*2];
            }

            for (Int32 Count = 0x421; Count < 0x421 + 292; Count++)
            {
                ProfileAllData[Count] = EEPROM.EEPROMAddress.ProfileMacro4[Count - 0xB5 - 292*3];
            }

            for (Int32 Count = 0x545; Count < 0x545 + 292; Count++)
            {
                ProfileAllData[Count] = EEPROM.EEPROMAddress.ProfileMacro5[Count - 0xB5 - 292*4];
            }

            for (Int32 Count = 0x669; Count < 0x669 + 292; Count++)
            {
                ProfileAllData[Count] = EEPROM.EEPROMAddress.ProfileMacro6[Count - 0xB5 - 292*5];
            }

            for (Int32 Count = 0x78D; Count < 0x78D + 292; Count++)
            {
                ProfileAllData[Count] = EEPROM.EEPROMAddress.ProfileMacro7[Count - 0xB5 - 292*6];
            }

            for (Int32 Count = 0x8B1; Count < 0x8B1 + 292; Count++)
            {
                ProfileAllData[Count] = EEPROM.EEPROMAddress.ProfileMacro8[Count - 0xB5 - 292*7];
            }

            for (Int32 Count = 0x9D5; Count < 0x9D5 + 292; Count++)
            {
                ProfileAllData[Count] = EEPROM.EEPROMAddress.ProfileMacro9[Count - 0xB5 - 292 * 8];
            }
            //+====寫入存檔
            if (ProfileList.SelectedIndex < 0)
            {
                File.WriteAllBytes(ProfileFolder + ProTextBox.Text + ".pf", ProfileAllData);
            }
            else
            {
                File.WriteAllBytes(ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", ProfileAllData);
            }
            //+======寫入裝置
            if (((Label)sender).Name == "ApplyB")
            {
                // Settings go to 0x100 + 0x50 × n, plus 0x10 for n = 3 and 4, giving the same
                // bases LoadProfileData reads. Each report carries low address byte, value, high
                // address byte; for n = 3 the loop covers 0x200 to 0x245.
                if (NowProfile < 3)
                {
                    for (int Count = 0x100 + 0x50 * NowProfile; Count < 0x100 + 0x50 * NowProfile + 0x46; Count++)
                    {
                        MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, (byte)((Count) % 256), EEPROM.EEPROMAddress.ProfileData[Count - (0x100 + 0x50 * NowProfile)], (byte)((Count) / 256) }, MainPage.Define.MouseDevice, 9);
                    }
                }
                else
                {
                    for (int Count = 0x100 + 0x50 * NowProfile + 0x10; Count < 0x100 + 0x50 * NowProfile + 0x10 + 0x46; Count++)
                    {
                        MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, (byte)((Count) % 256), EEPROM.EEPROMAddress.ProfileData[Count - (0x100 + 0x50 * NowProfile + 0x10)], (byte)((Count) / 256) }, MainPage.Define.MouseDevice, 9);
                    }
                }
            }
            else if (((Label)sender).Name == "OKB")
            {
                // Same device write as ApplyB; OK then hides the window.
                if (NowProfile < 3)
                {
                    for (int Count = 0x100 + 0x50 * NowProfile; Count < 0x100 + 0x50 * NowProfile + 0x46; Count++)
                    {
                        MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, (byte)((Count) % 256), EEPROM.EEPROMAddress.ProfileData[Count - (0x100 + 0x50 * NowProfile)], (byte)((Count) / 256) }, MainPage.Define.MouseDevice, 9);
                    }
                }
                else
                {
                    for (int Count = 0x100 + 0x50 * NowProfile + 0x10; Count < 0x100 + 0x50 * NowProfile + 0x10 + 0x46; Count++)
                    {
                        MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, (byte)((Count) % 256), EEPROM.EEPROMAddress.ProfileData[Count - (0x100 + 0x50 * NowProfile + 0x10)], (byte)((Count) / 256) }, MainPage.Define.MouseDevice, 9);
                    }
                }
                this.Hide();
            }
            else
            {
                if (NowProfile < 3)
                {
                    for (int Count = 0x100 + 0x50 * NowProfile; Count < 0x100 + 0x50 * NowProfile + 0x46; Count++)
                    {
                        MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, (byte)((Count) % 256), EEPROM.EEPROMAddress.ProfileData[Count - (0x100 + 0x50 * NowProfile)], (byte)((Count) / 256) }, MainPage.Define.MouseDevice, 9);
                    }
                }
                else
                {
                    for (int Count = 0x100 + 0x50 * NowProfile + 0x10; Count < 0x100 + 0x50 * NowProfile + 0x10 + 0x46; Count++)
                    {
                        MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, (byte)((Count) % 256), EEPROM.EEPROMAddress.ProfileData[Count - (0x100 + 0x50 * NowProfile + 0x10)], (byte)((Count) / 256) }, MainPage.Define.MouseDevice, 9);
                    }
                }
            }
            // Closing 0xC4 report, sent once after the whole batch of setting bytes.
            MainPage.Functions.SetFeature(new byte[3] { 0x00, 0xC4, 0x00 }, MainPage.Define.MouseDevice, 9);
            // Relisting picks up a newly created file and reselects the item named in ProTextBox
            // without reloading it.
            this.ListProfile();
            this.ApplyB.IsEnabled = false;
            this.OKB.IsEnabled = false;
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Apply saves to file and device through WriteProfileData with ApplyB as the sender.
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.WriteProfileData(sender,false);
        }

        /// <summary>
        /// Shared Checked handler for BattleB and NormalB. Battle mode sets bytes 11 and 13 to 0x30
        /// after a confirmation, sending each through a 0xC4 0x0F report that names the byte index;
        /// declining checks NormalB, which re-enters this handler. Normal mode maps byte 11 from
        /// 0x10 or 0x30 to 0x10 and byte 13 from 0x20 or 0x30 to 0x20. In every case Apply and OK
        /// are enabled, since the change is only sent live and not saved.
        /// </summary>
        private void BattleB_Checked(object sender, RoutedEventArgs e)
        {
            if (((RadioButton)sender).Name == "BattleB")
            {
                // Nothing is asked or sent when both bytes are already 0x30, as when
                // ShowDeviceSetting checks BattleB for a profile already in battle mode.
                if (EEPROM.EEPROMAddress.ProfileData[11] != 0x30 || EEPROM.EEPROMAddress.ProfileData[13] != 0x30)
                {
                    if (MainPage.Functions.ShowPopWindow("Warning!", "When switched to battle mode, the illumination effects will change according to the clicking frequency", this))
                    {
                        EEPROM.EEPROMAddress.ProfileData[11] = 0x30;
                        EEPROM.EEPROMAddress.ProfileData[13] = 0x30;
                        MainPage.Functions.SetFeature(new byte[6] { 0, 0xC4, 0x0F, 0x00, 11, EEPROM.EEPROMAddress.ProfileData[11] }, MainPage.Define.MouseDevice, 9);
                        MainPage.Functions.SetFeature(new byte[6] { 0, 0xC4, 0x0F, 0x00, 13, EEPROM.EEPROMAddress.ProfileData[13] }, MainPage.Define.MouseDevice, 9);
                    }
                    else
                    {
                        this.NormalB.IsChecked = true;
                    }
                }
            }
            else if (((RadioButton)sender).Name == "NormalB")
            {
                // Values of byte 11 or 13 outside these pairs are left as they are and not sent.
                if (EEPROM.EEPROMAddress.ProfileData[11] == 0x10 || EEPROM.EEPROMAddress.ProfileData[11] == 0x30)
                {
                    EEPROM.EEPROMAddress.ProfileData[11] = 0x10;
                    MainPage.Functions.SetFeature(new byte[6] { 0, 0xC4, 0x0F, 0x00, 11, EEPROM.EEPROMAddress.ProfileData[11] }, MainPage.Define.MouseDevice, 9);
                }
                if (EEPROM.EEPROMAddress.ProfileData[13] == 0x20 || EEPROM.EEPROMAddress.ProfileData[13] == 0x30)
                {
                    EEPROM.EEPROMAddress.ProfileData[13] = 0x20;
                    MainPage.Functions.SetFeature(new byte[6] { 0, 0xC4, 0x0F, 0x00, 13, EEPROM.EEPROMAddress.ProfileData[13] }, MainPage.Define.MouseDevice, 9);
                }
            }
            MainPage.Functions.SetFeature(new byte[5] { 0, 0xC4, 0x03, 0x03, 0x03 }, MainPage.Define.MouseDevice, 9);
            this.ApplyB.IsEnabled = true;
            this.OKB.IsEnabled = true;
        }

        /// <summary>
        /// Opens the lighting window on ProfileData, enabling Apply and OK when it returns true,
        /// then follows any profile switch made inside it and redraws the controls.
        /// </summary>
        private void LightOptionB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MainPage.Functions.ShowWindow(new LightOption(EEPROM.EEPROMAddress.ProfileData), this))
            {
                this.ApplyB.IsEnabled = true;
                this.OKB.IsEnabled = true;
            }
            if (NowProfile != MainPage.Define.NowProfile)
            {
                switch (MainPage.Define.NowProfile)
                {
                    case 0x00:
                        this.Profile1B.IsChecked = true;
                        break;
                    case 0x01:
                        this.Profile2B.IsChecked = true;
                        break;
                    case 0x02:
                        this.Profile3B.IsChecked = true;
                        break;
                    case 0x03:
                        this.Profile4B.IsChecked = true;
                        break;
                    case 0x04:
                        this.Profile5B.IsChecked = true;
                        break;
                }
                this.NowProfile = MainPage.Define.NowProfile;
            }
            this.ShowDeviceSetting();
        }

        /// <summary>
        /// Sets MainPage.Define.NowProfile from NowProfile before opening the performance window,
        /// so any difference afterwards comes from that window; the switch is followed by checking
        /// its radio, without a call to ShowDeviceSetting.
        /// </summary>
        private void PerformaceB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MainPage.Define.NowProfile = this.NowProfile;
            if (MainPage.Functions.ShowWindow(new Performace(EEPROM.EEPROMAddress.ProfileData), this))
            {
                this.ApplyB.IsEnabled = true;
                this.OKB.IsEnabled = true;
            }
            if (NowProfile != MainPage.Define.NowProfile)
            {
                switch (MainPage.Define.NowProfile)
                {
                    case 0x00:
                        this.Profile1B.IsChecked = true;
                        break;
                    case 0x01:
                        this.Profile2B.IsChecked = true;
                        break;
                    case 0x02:
                        this.Profile3B.IsChecked = true;
                        break;
                    case 0x03:
                        this.Profile4B.IsChecked = true;
                        break;
                    case 0x04:
                        this.Profile5B.IsChecked = true;
                        break;
                }
                this.NowProfile = MainPage.Define.NowProfile;
            }
        }

        /// <summary>
        /// Enable box checked: sets that profile's flag character in ProfileOFF, sends the flag
        /// byte to address 0x8B when LoadDone is true, and calls switchProfile for NowProfile.
        /// </summary>
        private void Profile1BT_Checked(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            Control Temp = (Control)sender;
            if (Temp.Name == "Profile1BT")
            {
                // Each branch rebuilds the string with one character replaced; Profile3BT, for
                // example, keeps characters 0 to 4, puts "1" at 5 and keeps 6 and 7.
                this.ProfileOFF = (this.ProfileOFF).Substring(0, 7) + "1";
            }
            else if (Temp.Name == "Profile2BT")
            {
                this.ProfileOFF = (this.ProfileOFF).Substring(0, 6) + "1" + (this.ProfileOFF).Substring(7, 1);
            }
            else if (Temp.Name == "Profile3BT")
            {
                this.ProfileOFF = (this.ProfileOFF).Substring(0, 5) + "1" + (this.ProfileOFF).Substring(6, 2);
            }
            else if (Temp.Name == "Profile4BT")
            {
                this.ProfileOFF = (this.ProfileOFF).Substring(0, 4) + "1" + (this.ProfileOFF).Substring(5, 3);
            }
            else if (Temp.Name == "Profile5BT")
            {
                this.ProfileOFF = (this.ProfileOFF).Substring(0, 3) + "1" + (this.ProfileOFF).Substring(4, 4);
            }
            if (LoadDone == true)
            {
                // Convert.ToByte(…, 2) turns the eight-character flag string back into the byte
                // read from address 0x8B; "00010101" sends 0x15. The write is skipped while
                // LoadDone is false, which covers only the first check the constructor makes from
                // the value it has just read; the later ones send that value back unchanged.
                MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x8B, Convert.ToByte((this.ProfileOFF), 2), 0x00 }, MainPage.Define.MouseDevice, 9);
                MainPage.Functions.DelayTime(100);
            }
            // switchProfile re-checks the current profile's radio; when that radio is already
            // checked no Checked event follows and nothing is reloaded.
            this.switchProfile();
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Enable box cleared: refuses to disable the last enabled profile, otherwise clears its
        /// flag, sends the flag byte to 0x8B and, if the active profile was the one disabled,
        /// checks the radio of the first profile still enabled.
        /// </summary>
        private void Profile1BT_Unchecked(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            CheckBox Temp = (CheckBox)sender;
            // Counts zeros among the five flags before this one is cleared. "00000001" gives
            // "00001", four zeros, so the box is checked again and the method returns; that
            // re-check raises Profile1BT_Checked, which sends the unchanged flags.
            if ((this.ProfileOFF).Substring(3, 5).Replace("1", "").Length > 3)
            {
                Temp.IsChecked = true;
                return;
            }
            if (Temp.Name == "Profile1BT")
            {
                this.ProfileOFF = (this.ProfileOFF).Substring(0, 7) + "0";
            }
            else if (Temp.Name == "Profile2BT")
            {
                this.ProfileOFF = (this.ProfileOFF).Substring(0, 6) + "0" + (this.ProfileOFF).Substring(7, 1);
            }
            else if (Temp.Name == "Profile3BT")
            {
                this.ProfileOFF = (this.ProfileOFF).Substring(0, 5) + "0" + (this.ProfileOFF).Substring(6, 2);
            }
            else if (Temp.Name == "Profile4BT")
            {
                this.ProfileOFF = (this.ProfileOFF).Substring(0, 4) + "0" + (this.ProfileOFF).Substring(5, 3);
            }
            else if (Temp.Name == "Profile5BT")
            {
                this.ProfileOFF = (this.ProfileOFF).Substring(0, 3) + "0" + (this.ProfileOFF).Substring(4, 4);
            }
            
            // This write is sent whatever the state of LoadDone.
            MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x8B, Convert.ToByte((this.ProfileOFF), 2), 0x00 }, MainPage.Define.MouseDevice, 9);

            // Only the branch for the profile currently shown can run. Checking another radio
            // raises Profile1B_Checked, which loads that profile, or warns first when Apply is
            // enabled.
            if (this.Profile1BT.IsChecked == false && this.NowProfile == 0)
            {
                if (this.Profile2BT.IsChecked == true)
                {
                    this.Profile2B.IsChecked = true;
                }
                else if (this.Profile3BT.IsChecked == true)
                {
                    this.Profile3B.IsChecked = true;
                }
                else if (this.Profile4BT.IsChecked == true)
                {
                    this.Profile4B.IsChecked = true;
                }
                else if (this.Profile5BT.IsChecked == true)
                {
                    this.Profile5B.IsChecked = true;
                }
            }
            else if (this.Profile2BT.IsChecked == false && this.NowProfile == 1)
            {
                if (this.Profile1BT.IsChecked == true)
                {
                    this.Profile1B.IsChecked = true;
                }
                else if (this.Profile3BT.IsChecked == true)
                {
                    this.Profile3B.IsChecked = true;
                }
                else if (this.Profile4BT.IsChecked == true)
                {
                    this.Profile4B.IsChecked = true;
                }
                else if (this.Profile5BT.IsChecked == true)
                {
                    this.Profile5B.IsChecked = true;
                }
            }
            else if (this.Profile3BT.IsChecked == false && this.NowProfile == 2)
            {
                if (this.Profile1BT.IsChecked == true)
                {
                    this.Profile1B.IsChecked = true;
                }
                else if (this.Profile2BT.IsChecked == true)
                {
                    this.Profile2B.IsChecked = true;
                }
                else if (this.Profile4BT.IsChecked == true)
                {
                    this.Profile4B.IsChecked = true;
                }
                else if (this.Profile5BT.IsChecked == true)
                {
                    this.Profile5B.IsChecked = true;
                }
            }
            else if (this.Profile4BT.IsChecked == false && this.NowProfile == 3)
            {
                if (this.Profile1BT.IsChecked == true)
                {
                    this.Profile1B.IsChecked = true;
                }
                else if (this.Profile2BT.IsChecked == true)
                {
                    this.Profile2B.IsChecked = true;
                }
                else if (this.Profile3BT.IsChecked == true)
                {
                    this.Profile3B.IsChecked = true;
                }
                else if (this.Profile5BT.IsChecked == true)
                {
                    this.Profile5B.IsChecked = true;
                }
            }
            else if (this.Profile5BT.IsChecked == false && this.NowProfile == 4)
            {
                if (this.Profile1BT.IsChecked == true)
                {
                    this.Profile1B.IsChecked = true;
                }
                else if (this.Profile2BT.IsChecked == true)
                {
                    this.Profile2B.IsChecked = true;
                }
                else if (this.Profile3BT.IsChecked == true)
                {
                    this.Profile3B.IsChecked = true;
                }
                else if (this.Profile4BT.IsChecked == true)
                {
                    this.Profile4B.IsChecked = true;
                }
            }
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Opens the help page from a folder under the application's startup path; a missing file
        /// or failed start is ignored.
        /// </summary>
        private void HelpB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(System.Windows.Forms.Application.StartupPath + "\\VENTUS X\\Help\\QIG_en.html");
            }
            catch (System.SystemException)
            {
            }
        }

        /// <summary>
        /// Opens a fixed web address through Process.Start, which hands it to the default browser.
        /// </summary>
        private void WebB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://my.mousevendor.example/");
        }

        /// <summary>
        /// After confirmation, overwrites the active profile's 78 setting bytes and its cache with
        /// the V2Restore resource, redraws, then saves to file and device through WriteProfileData
        /// with ApplyB. Names and macros are not changed.
        /// </summary>
        private void RestoreB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MainPage.Functions.ShowPopWindow("Warning!", "Press \'\'OK\'\' and the device will be reset to the original default, all settings will be lost", this))
            {
                this.Cursor = System.Windows.Input.Cursors.Wait;                
                switch (NowProfile)
                {
                    case 0x00:
                        for (int i = 0; i < 0x4E; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = PritaTix.Properties.Resources.V2Restore[i];
                            EEPROM.EEPROMAddress.Profile1Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                        }
                        break;
                    case 0x01:
                        for (int i = 0; i < 0x4E; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = PritaTix.Properties.Resources.V2Restore[i];
                            EEPROM.EEPROMAddress.Profile2Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                        }
                        break;
                    case 0x02:
                        for (int i = 0; i < 0x4E; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = PritaTix.Properties.Resources.V2Restore[i];
                            EEPROM.EEPROMAddress.Profile3Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                        }
                        break;
                    case 0x03:
                        for (int i = 0; i < 0x4E; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = PritaTix.Properties.Resources.V2Restore[i];
                            EEPROM.EEPROMAddress.Profile4Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                        }
                        break;
                    case 0x04:
                        for (int i = 0; i < 0x4E; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = PritaTix.Properties.Resources.V2Restore[i];
                            EEPROM.EEPROMAddress.Profile5Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                        }
                        break;
                }
                // ShowDeviceSetting runs before the save, so any Apply enabling caused by a mode
                // radio change is cleared again at the end of WriteProfileData.
                ShowDeviceSetting();
                this.WriteProfileData(this.ApplyB,false);
                MainPage.Functions.SetFeature(new byte[3] { 0, 0xC4, 0x00 }, MainPage.Define.MouseDevice, 9);
                this.Cursor = null;
            }
        }

        /// <summary>
        /// Lets the user pick a program link for the active profile, stores element 2 of the result
        /// under Profile{n}LinkName, and sets LinkB to match.
        /// </summary>
        private void LinkToPB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            RegistryKey KeyN = Registry.CurrentUser;
            KeyN = KeyN.OpenSubKey("Software", true);
            KeyN = KeyN.CreateSubKey("PelbeRex");
            KeyN = Registry.CurrentUser;
            KeyN = KeyN.OpenSubKey("Software", true);
            KeyN = KeyN.OpenSubKey("PelbeRex", true);
            KeyN = KeyN.CreateSubKey("GAMING MOUSE");
            KeyN = Registry.CurrentUser;
            KeyN = KeyN.OpenSubKey("Software", true);
            KeyN = KeyN.OpenSubKey("PelbeRex", true);
            KeyN = KeyN.OpenSubKey("GAMING MOUSE", true);
            KeyN = KeyN.CreateSubKey(ModelName);
            KeyN = Registry.CurrentUser;
            KeyN = KeyN.OpenSubKey("Software", true);
            KeyN = KeyN.OpenSubKey("PelbeRex", true);
            KeyN = KeyN.OpenSubKey("GAMING MOUSE", true);
            KeyN = KeyN.OpenSubKey(ModelName, true);
            // Element 2 of the result is the value stored; an empty string turns the link off
            // below.
            String[] FileLink = MainPage.WinFormControls.SelectLinkFile(true);
            switch (NowProfile)
            {
                case 0:
                    KeyN.SetValue("Profile0LinkName", FileLink[2]);
                    break;
                case 1:
                    KeyN.SetValue("Profile1LinkName", FileLink[2]);
                    break;
                case 2:
                    KeyN.SetValue("Profile2LinkName", FileLink[2]);
                    break;
                case 3:
                    KeyN.SetValue("Profile3LinkName", FileLink[2]);
                    break;
                case 4:
                    KeyN.SetValue("Profile4LinkName", FileLink[2]);
                    break;
            }
            if (FileLink[2] == "")
            {
                // Setting the opposite value first makes the final assignment raise Checked or
                // Unchecked, so Profile{n}LinkON is rewritten even when the box already had that
                // state. Example: an empty choice with LinkB off goes true then false and writes
                // "FALSE".
                this.LinkB.IsChecked = true;
                this.LinkB.IsChecked = false;
            }
            else
            {
                this.LinkB.IsChecked = false;
                this.LinkB.IsChecked = true;
            }
        }

        /// <summary>
        /// Copies the selected profile file to the path picked in the save dialog, overwriting it;
        /// with nothing selected it returns. Copy errors, including an empty path from a cancelled
        /// dialog, are ignored.
        /// </summary>
        private void ExportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog saveFileDialog1 = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog1.FileName = "";
            saveFileDialog1.InitialDirectory = ProfileFolder;
            saveFileDialog1.Filter = "Profile File(*.Pf)|*.pf";
            saveFileDialog1.ShowDialog();
            ComboBoxItem ReName = new ComboBoxItem();
            if (this.ProfileList.Items.Count > 0 && this.ProfileList.SelectedIndex > -1)
            {
                ReName = (ComboBoxItem)this.ProfileList.Items[this.ProfileList.SelectedIndex];
                try
                {
                    File.Copy(ProfileFolder + ReName.ToolTip.ToString() + ".pf", saveFileDialog1.FileName, true);
                }
                catch (Exception)
                {
                }                
            }
            else
            {
                ReName = null;
                return;
            }
            if (saveFileDialog1.FileName != string.Empty)
            {
                try
                {
                    File.Copy(ProfileFolder + ReName.ToolTip.ToString() + ".pf", saveFileDialog1.FileName, true);
                }
                catch (System.SystemException)
                {
                }
            }
            ReName = null;
        }

        /// <summary>
        /// Copies a chosen .pf file into ProfileFolder under its own file name, overwriting a file
        /// of that name, then selects it through ListProfile(string), which loads it into the
        /// active profile and the device while windowactive is true. It then writes the name from
        /// ProTextBox to the device and into the file in the same way as SaveProfileName.
        /// </summary>
        private void ImportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.FileName = "";
            openFileDialog.InitialDirectory = ProfileFolder;
            openFileDialog.Filter = "Profile File(*.Pf)|*.pf";
            openFileDialog.ShowDialog();            
            if (openFileDialog.FileName != string.Empty)
            {
                try
                {
                    File.Copy(openFileDialog.FileName, ProfileFolder + openFileDialog.SafeFileName, true);
                }
                catch (System.SystemException)
                {
                    // A failed copy is accepted only when the file already sits at the destination
                    // (same full path, case ignored), as when the file was picked from
                    // ProfileFolder itself; any other failure ends the import.
                    if (!String.Equals(Path.GetFullPath(openFileDialog.FileName), Path.GetFullPath(ProfileFolder + openFileDialog.SafeFileName), StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }
                }
            }
            else
            {
                return;
            }
            this.ListProfile(openFileDialog.SafeFileName.Replace(".pf", ""));
            this.Cursor = System.Windows.Input.Cursors.Wait;
            // Encoding.Unicode is UTF-16, two bytes per ordinary character, so the stored length
            // is Text.Length × 2; the 14-character cap in ProTextBox_TextChanged keeps it at 28 or
            // less.
            byte[] Profilename = Encoding.Unicode.GetBytes(this.ProTextBox.Text);
            EEPROM.EEPROMAddress.ProfileName = new byte[64];
            switch (NowProfile)
            {
                case 0x00:
                    EEPROM.EEPROMAddress.P1L = Convert.ToByte((this.ProTextBox.Text.Length) * 2);
                    EEPROM.EEPROMAddress.Profile1Name = new byte[64];
                    for (int MP = 0; MP < Profilename.Length; MP++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[MP] = Profilename[MP];
                        EEPROM.EEPROMAddress.Profile1Name[MP] = Profilename[MP];
                    }
                    // Name writes for profile n go to base 0x3B00 + 0x40 × n: the length at the
                    // base (low byte 0x00, high 0x3B for n = 0), then 46 bytes from base + 1;
                    // profile 5 uses 0x3C00.
                    MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x00, EEPROM.EEPROMAddress.P1L, 0x3B }, MainPage.Define.MouseDevice, 9);
                    for (int Count = 0x3B01; Count < 0x3B2F; Count++)
                    {
                        MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, (byte)((Count) % 256), EEPROM.EEPROMAddress.Profile1Name[Count - 0x3B01], (byte)((Count) / 256) }, MainPage.Define.MouseDevice, 9);
                    }
                    break;
                case 0x01:
                    EEPROM.EEPROMAddress.P2L = Convert.ToByte((this.ProTextBox.Text.Length) * 2);
                    EEPROM.EEPROMAddress.Profile2Name = new byte[64];
                    for (int MP = 0; MP < Profilename.Length; MP++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[MP] = Profilename[MP];
                        EEPROM.EEPROMAddress.Profile2Name[MP] = Profilename[MP];
                    }
                    MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x40, EEPROM.EEPROMAddress.P2L, 0x3B }, MainPage.Define.MouseDevice, 9);
                    for (int Count = 0x3B41; Count < 0x3B6F; Count++)
                    {
                        MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, (byte)((Count) % 256), EEPROM.EEPROMAddress.Profile2Name[Count - 0x3B41], (byte)((Count) / 256) }, MainPage.Define.MouseDevice, 9);
                    }
                    break;
                case 0x02:
                    EEPROM.EEPROMAddress.P3L = Convert.ToByte((this.ProTextBox.Text.Length) * 2);
                    EEPROM.EEPROMAddress.Profile3Name = new byte[64];
                    for (int MP = 0; MP < Profilename.Length; MP++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[MP] = Profilename[MP];
                        EEPROM.EEPROMAddress.Profile3Name[MP] = Profilename[MP];
                    }
                    MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x80, EEPROM.EEPROMAddress.P3L, 0x3B }, MainPage.Define.MouseDevice, 9);
                    for (int Count = 0x3B81; Count < 0x3BAF; Count++)
                    {
                        MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, (byte)((Count) % 256), EEPROM.EEPROMAddress.Profile3Name[Count - 0x3B81], (byte)((Count) / 256) }, MainPage.Define.MouseDevice, 9);
                    }
                    break;
                case 0x03:
                    EEPROM.EEPROMAddress.P4L = Convert.ToByte((this.ProTextBox.Text.Length) * 2);
                    EEPROM.EEPROMAddress.Profile4Name = new byte[64];
                    for (int MP = 0; MP < Profilename.Length; MP++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[MP] = Profilename[MP];
                        EEPROM.EEPROMAddress.Profile4Name[MP] = Profilename[MP];
                    }
                    MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0xC0, EEPROM.EEPROMAddress.P4L, 0x3B }, MainPage.Define.MouseDevice, 9);
                    for (int Count = 0x3BC1; Count < 0x3BEF; Count++)
                    {
                        MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, (byte)((Count) % 256), EEPROM.EEPROMAddress.Profile4Name[Count - 0x3BC1], (byte)((Count) / 256) }, MainPage.Define.MouseDevice, 9);
                    }
                    break;
                case 0x04:
                    EEPROM.EEPROMAddress.P5L = Convert.ToByte((this.ProTextBox.Text.Length) * 2);
                    EEPROM.EEPROMAddress.Profile5Name = new byte[64];
                    for (int MP = 0; MP < Profilename.Length; MP++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[MP] = Profilename[MP];
                        EEPROM.EEPROMAddress.Profile5Name[MP] = Profilename[MP];
                    }
                    MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x00, EEPROM.EEPROMAddress.P5L, 0x3C }, MainPage.Define.MouseDevice, 9);
                    for (int Count = 0x3C01; Count < 0x3C2F; Count++)
                    {
                        MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, (byte)((Count) % 256), EEPROM.EEPROMAddress.Profile5Name[Count - 0x3C01], (byte)((Count) / 256) }, MainPage.Define.MouseDevice, 9);
                    }
                    break;
            }
            EEPROM.EEPROMAddress.PL = Convert.ToByte((this.ProTextBox.Text.Length) * 2);
            if (this.ProfileList.SelectedIndex > -1)
            {
                // The selected file is rewritten with the new length at 87 and 134 and the name at
                // 88 and 135, saved under the text box name; the old file is deleted only when the
                // names differ beyond letter case.
                byte[] Data = File.ReadAllBytes(ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                Data[87] = EEPROM.EEPROMAddress.PL;
                Data[134] = EEPROM.EEPROMAddress.PL;
                for (int MP = 0; MP < 46; MP++)
                {
                    Data[MP + 135] = EEPROM.EEPROMAddress.ProfileName[MP];
                    Data[MP + 88] = EEPROM.EEPROMAddress.ProfileName[MP];
                }
                
                File.WriteAllBytes(ProfileFolder + ProTextBox.Text + ".pf", Data);
                if (!String.Equals(((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).Content.ToString(), ProTextBox.Text, StringComparison.OrdinalIgnoreCase))
                {
                    File.Delete(ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                }
            }
            else
            {
                // With nothing selected, the whole profile is saved and sent through
                // WriteProfileData instead.
                this.WriteProfileData(this.ApplyB, false);
            }
            this.Cursor = null;
        }

        /// <summary>
        /// Copies FileName + Extension to the first free FileName_N + Extension, counting up from
        /// FileCount. Example: with Raid_1.pf present and FileCount 1, it recurses with 2 and
        /// copies Raid.pf to Raid_2.pf.
        /// </summary>
        private void CopyFile(String FileName, Int32 FileCount, String Extension)
        {
            if (File.Exists(FileName + '_' + FileCount + Extension))
            {
                FileCount++;
                CopyFile(FileName, FileCount, ".pf");
            }
            else
            {
                File.Copy(FileName + Extension, FileName + '_' + FileCount + Extension);
            }
        }

        /// <summary>
        /// Duplicates the selected profile file under a numbered name and relists; with nothing
        /// selected it does nothing.
        /// </summary>
        private void CopyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.ProfileList.Items.Count > 0 && this.ProfileList.SelectedIndex > -1)
            {
                ComboBoxItem Temp = (ComboBoxItem)this.ProfileList.Items[this.ProfileList.SelectedIndex];
                try
                {
                    // The base name is everything before the first "_". Copying "Raid_2" therefore
                    // copies Raid_2.pf to the first free Raid_n.pf. Without a Raid.pf the full name
                    // is the base instead. A name without "_" makes Remove(-1) throw
                    // ArgumentOutOfRangeException, and the catch copies the selected file under
                    // its full name.
                    string Base = ProfileFolder + Temp.ToolTip.ToString().Remove(Temp.ToolTip.ToString().IndexOf("_"));
                    if (!File.Exists(Base + ".pf")) Base = ProfileFolder + Temp.ToolTip;
                    int N = 1;
                    while (File.Exists(Base + "_" + N + ".pf")) N++;
                    File.Copy(ProfileFolder + Temp.ToolTip + ".pf", Base + "_" + N + ".pf");
                }
                catch (System.SystemException)
                {
                    CopyFile(ProfileFolder + Temp.ToolTip, 1, ".pf");
                }
                // ListProfile keeps the selection on the item that matches ProTextBox, so the copy
                // is listed but not selected.
                this.ListProfile();
                Temp = null;
            }
        }

        /// <summary>
        /// Deletes the selected file only when at least two files are listed, so one always
        /// remains.
        /// </summary>
        private void DeleteB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.ProfileList.Items.Count > 1 && ProfileList.SelectedIndex > -1)
            {
                ComboBoxItem Temp = (ComboBoxItem)this.ProfileList.Items[this.ProfileList.SelectedIndex];
                File.Delete(ProfileFolder + Temp.ToolTip + ".pf");
                this.ListProfile();
                Temp = null;
                // Selecting the first item raises ProfileList_SelectionChanged; while windowactive
                // is true that loads the file into the active profile and the device.
                this.ProfileList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Creates FileFloder\FileName + FileCount + FileExtension from the template bytes, with
        /// the name written into them. FileMode.CreateNew throws an IOException when the name
        /// exists, and the catch retries with a two-digit suffix from filecount. Example: with
        /// filecount at 1 and "Default" taken, it tries "Default01", then "Default02", and gives up
        /// after 99.
        /// </summary>
        private void NewFile(string FileExtension, byte[] File, string FileFloder, string FileName, string FileCount) //新增檔案
        {
            try
            {
                FileStream fs = new FileStream(FileFloder + "\\" + FileName + FileCount + FileExtension, FileMode.CreateNew);
                if (FileCount == "01")
                {
                    filecount = 1;
                }
                using (BinaryWriter bw = new BinaryWriter(fs))
                {
                    // The name record has the UTF-16 byte length in element 0 and the name bytes
                    // after it; its first 46 bytes go to offsets 87 and 134, the length and name
                    // slots WriteProfileData uses. "Profile#01" is 10 characters, so its length
                    // byte is 20.
                    byte[] NameBytes = Encoding.Unicode.GetBytes(FileName + FileCount);
                    byte[] NameData = new byte[47];
                    NameData[0] = (byte)(NameBytes.Length);
                    for (int i = 1; i < NameBytes.Length + 1; i++)
                    {
                        NameData[i] = NameBytes[i - 1];
                    }
                    for (int i = 0; i < 46; i++)
                    {
                        // The File array passed in is changed in place before it is written out.
                        File[i + 134] = NameData[i];
                        File[i + 87] = NameData[i];
                    }
                    for (int i = 0; i < File.Length; i++)
                    {
                        bw.BaseStream.WriteByte(File[i]);
                    }
                    bw.Close();
                }
                fs.Dispose();
            }
            catch (IOException)
            {
                // The first collision comes from the unsuffixed name and retries with the current
                // filecount; later collisions count upward.
                if (FileCount == "")
                {
                    this.NewFile(FileExtension, File, FileFloder, FileName, String.Format("{0:00}", filecount));
                }
                else
                {
                    filecount++;
                    if (filecount < 100)
                    {
                        this.NewFile(FileExtension, File, FileFloder, FileName, String.Format("{0:00}", filecount));
                    }
                }
            }
        }

        //===============================================================================
        private void FileB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            // Adds a profile file from the V2DefauleProfile template named "Profile#" plus the
            // first free suffix from 01; passing "01" also resets filecount to 1.
            this.NewFile(".pf", PritaTix.Properties.Resources.V2DefauleProfile, ProfileFolder, "Profile#", "01");
            this.ListProfile();
            this.Cursor = null;
        }

        /// <summary>
        /// On Return, stores the name typed in ProTextBox as the active profile's name: in the name
        /// buffers, on the device at the profile's name addresses, and in the selected file, which
        /// is renamed to match. With no selection it saves the whole profile through
        /// WriteProfileData. It then relists and reselects the item by name.
        /// </summary>
        private void SaveProfileName(object sender, String e) 
        {
            // e is the key name passed by ProTextBox_KeyDown; ProfileList_SelectionChanged passes
            // "Return" directly to force a save.
            if (e == "Return")
            {
                this.Cursor = System.Windows.Input.Cursors.Wait;
                byte[] Profilename = Encoding.Unicode.GetBytes(this.ProTextBox.Text);
                // The active name buffer becomes a fresh zeroed 64-byte array, so bytes past the
                // new name are zero and no tail of a longer old name remains.
                EEPROM.EEPROMAddress.ProfileName = new byte[64];
                switch (NowProfile)
                {
                    case 0x00:
                        EEPROM.EEPROMAddress.P1L = Convert.ToByte((this.ProTextBox.Text.Length) * 2);
                        EEPROM.EEPROMAddress.Profile1Name = new byte[64];
                        for (int MP = 0; MP < Profilename.Length; MP++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[MP] = Profilename[MP];
                            EEPROM.EEPROMAddress.Profile1Name[MP] = Profilename[MP];
                        }
                        // Length goes to 0x3B00 and the name bytes to 0x3B01 to 0x3B2E, the
                        // addresses LoadProfileData reads for profile 1.
                        MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x00, EEPROM.EEPROMAddress.P1L, 0x3B }, MainPage.Define.MouseDevice, 9);
                        for (int Count = 0x3B01; Count < 0x3B2F; Count++)
                        {
                            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, (byte)((Count) % 256), EEPROM.EEPROMAddress.Profile1Name[Count - 0x3B01], (byte)((Count) / 256) }, MainPage.Define.MouseDevice, 9);
                        }
                        break;
                    case 0x01:
                        EEPROM.EEPROMAddress.P2L = Convert.ToByte((this.ProTextBox.Text.Length) * 2);
                        EEPROM.EEPROMAddress.Profile2Name = new byte[64];
                        for (int MP = 0; MP < Profilename.Length; MP++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[MP] = Profilename[MP];
                            EEPROM.EEPROMAddress.Profile2Name[MP] = Profilename[MP];
                        }
                        MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x40, EEPROM.EEPROMAddress.P2L, 0x3B }, MainPage.Define.MouseDevice, 9);
                        for (int Count = 0x3B41; Count < 0x3B6F; Count++)
                        {
                            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, (byte)((Count) % 256), EEPROM.EEPROMAddress.Profile2Name[Count - 0x3B41], (byte)((Count) / 256) }, MainPage.Define.MouseDevice, 9);
                        }
                        break;
                    case 0x02:
                        EEPROM.EEPROMAddress.P3L = Convert.ToByte((this.ProTextBox.Text.Length) * 2);
                        EEPROM.EEPROMAddress.Profile3Name = new byte[64];
                        for (int MP = 0; MP < Profilename.Length; MP++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[MP] = Profilename[MP];
                            EEPROM.EEPROMAddress.Profile3Name[MP] = Profilename[MP];
                        }
                        MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x80, EEPROM.EEPROMAddress.P3L, 0x3B }, MainPage.Define.MouseDevice, 9);
                        for (int Count = 0x3B81; Count < 0x3BAF; Count++)
                        {
                            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, (byte)((Count) % 256), EEPROM.EEPROMAddress.Profile3Name[Count - 0x3B81], (byte)((Count) / 256) }, MainPage.Define.MouseDevice, 9);
                        }
                        break;
                    case 0x03:
                        EEPROM.EEPROMAddress.P4L = Convert.ToByte((this.ProTextBox.Text.Length) * 2);
                        EEPROM.EEPROMAddress.Profile4Name = new byte[64];
                        for (int MP = 0; MP < Profilename.Length; MP++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[MP] = Profilename[MP];
                            EEPROM.EEPROMAddress.Profile4Name[MP] = Profilename[MP];
                        }
                        MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0xC0, EEPROM.EEPROMAddress.P4L, 0x3B }, MainPage.Define.MouseDevice, 9);
                        for (int Count = 0x3BC1; Count < 0x3BEF; Count++)
                        {
                            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, (byte)((Count) % 256), EEPROM.EEPROMAddress.Profile4Name[Count - 0x3BC1], (byte)((Count) / 256) }, MainPage.Define.MouseDevice, 9);
                        }
                        break;
                    case 0x04:
                        EEPROM.EEPROMAddress.P5L = Convert.ToByte((this.ProTextBox.Text.Length) * 2);
                        EEPROM.EEPROMAddress.Profile5Name = new byte[64];
                        for (int MP = 0; MP < Profilename.Length; MP++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[MP] = Profilename[MP];
                            EEPROM.EEPROMAddress.Profile5Name[MP] = Profilename[MP];
                        }
                        MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x00, EEPROM.EEPROMAddress.P5L, 0x3C }, MainPage.Define.MouseDevice, 9);
                        for (int Count = 0x3C01; Count < 0x3C2F; Count++)
                        {
                            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, (byte)((Count) % 256), EEPROM.EEPROMAddress.Profile5Name[Count - 0x3C01], (byte)((Count) / 256) }, MainPage.Define.MouseDevice, 9);
                        }
                        break;
                }
                EEPROM.EEPROMAddress.PL = Convert.ToByte((this.ProTextBox.Text.Length) * 2);
                if (this.ProfileList.SelectedIndex > -1)
                {
                    byte[] Data = File.ReadAllBytes(ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                    Data[87] = EEPROM.EEPROMAddress.PL;
                    Data[134] = EEPROM.EEPROMAddress.PL;
                    for (int MP = 0; MP < 46; MP++)
                    {
                        Data[MP + 135] = EEPROM.EEPROMAddress.ProfileName[MP];
                        Data[MP + 88] = EEPROM.EEPROMAddress.ProfileName[MP];
                    }

                    // The file is written under the new name first and the old one deleted
                    // afterwards, only when the names differ beyond letter case, because on a
                    // case-insensitive file system both paths would name the same file.
                    File.WriteAllBytes(ProfileFolder + ProTextBox.Text + ".pf", Data);
                    if (!String.Equals(((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).Content.ToString(), ProTextBox.Text, StringComparison.OrdinalIgnoreCase))
                    {
                        File.Delete(ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                    }
                }
                else
                {
                    this.WriteProfileData(this.ApplyB, false);
                }
                this.ListProfile();

                // Reselecting with windowactive cleared only updates the name box and does not
                // reload the file just saved.
                for (int Count = 0; this.ProfileList.Items.Count > Count; Count++)
                {
                    if (((ComboBoxItem)this.ProfileList.Items.GetItemAt(Count)).Content.ToString() == this.ProTextBox.Text.ToString())
                    {
                        windowactive = false;
                        this.ProfileList.SelectedIndex = Count;
                        windowactive = true;
                        this.Cursor = null;
                        break;
                    }
                    else
                    {
                        if (this.ProfileList.Items.Count == Count + 1)
                        {
                            this.ProfileList.SelectedIndex = -1;
                        }
                    }
                }
                this.Cursor = null;
            }
        }

        /// <summary>
        /// Every key goes to SaveProfileName, which acts only on "Return".
        /// </summary>
        private void ProTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            SaveProfileName(sender, e.Key.ToString());
        }

        /// <summary>
        /// Removes characters not allowed in Windows file names, since the text becomes a .pf file
        /// name. Only the first kind found is removed per call, but assigning Text raises
        /// TextChanged again, so the rest go in nested calls. Example: "a:b*" becomes "ab*" and
        /// then "ab".
        /// </summary>
        private void ProTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox Tempb = (TextBox)sender;
            if (Tempb.Text.Contains("\\"))
            {
                Tempb.Text = Tempb.Text.Replace("\\", "");
            }
            else if (Tempb.Text.Contains("/"))
            {
                Tempb.Text = Tempb.Text.Replace("/", "");
            }
            else if (Tempb.Text.Contains(":"))
            {
                Tempb.Text = Tempb.Text.Replace(":", "");
            }
            else if (Tempb.Text.Contains("*"))
            {
                Tempb.Text = Tempb.Text.Replace("*", "");
            }
            else if (Tempb.Text.Contains("?"))
            {
                Tempb.Text = Tempb.Text.Replace("?", "");
            }
            else if (Tempb.Text.Contains("\""))
            {
                Tempb.Text = Tempb.Text.Replace("\"", "");
            }
            else if (Tempb.Text.Contains("<"))
            {
                Tempb.Text = Tempb.Text.Replace("<", "");
            }
            else if (Tempb.Text.Contains(">"))
            {
                Tempb.Text = Tempb.Text.Replace(">", "");
            }
            else if (Tempb.Text.Contains("|"))
            {
                Tempb.Text = Tempb.Text.Replace("|", "");
            }
            // Text of 15 or more characters is cut to 14, which keeps the UTF-16 name at no more
            // than 28 bytes.
            if (Tempb.Text.Length >= 15)
            {
                Tempb.Text = Tempb.Text.Substring(0, 14);
            }            
            // The caret is placed at the end of the text after any rewrite.
            Tempb.Select(Tempb.Text.Length, 0);
        }

        /// <summary>
        /// Shows the chosen item's name in the name box and, while windowactive is true, applies
        /// the file to the active profile: settings, name and macros go into the active buffers and
        /// the profile's caches, then the profile is saved, sent to the device and its name written
        /// as well.
        /// </summary>
        private void ProfileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            if (this.ProfileList.SelectedIndex > -1)
            {
                this.ProfileList.ToolTip = ((ComboBoxItem)this.ProfileList.Items[this.ProfileList.SelectedIndex]).Content;
                // ProTextBox gets the display text, which SmallerString may have shortened, and
                // its TextChanged handler then strips and caps it.
                this.ProTextBox.Text = this.ProfileList.ToolTip.ToString();
                this.ProTextBox.ToolTip = this.ProfileList.ToolTip.ToString();
                if (this.windowactive == true)
                {
                    byte[] ProfileData = File.ReadAllBytes(ProfileFolder + ((ComboBoxItem)this.ProfileList.Items[this.ProfileList.SelectedIndex]).ToolTip + ".pf");
                    // Settings come from file offset 6 and the name from offset 88, the layout
                    // WriteProfileData produces.
                    for (int i = 0; i < EEPROM.EEPROMAddress.ProfileData.Length; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[i] = ProfileData[6 + i];
                    }
                    for (int i = 0; i < EEPROM.EEPROMAddress.ProfileName.Length; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = ProfileData[88 + i];
                    }
                    // Files saved by WriteProfileData hold nine 292-byte macro slots and are as
                    // long as ProfileAllData. Files made by NewFile from V2DefauleProfile (2101
                    // bytes) hold eight 240-byte slots and no macro 9, which is cleared for them.
                    int Stride = ProfileData.Length < ProfileAllData.Length ? 0xF0 : 292;
                    // With Stride 292, slot k starts at 0xB5 + 292 × (k − 1), matching
                    // WriteProfileData; with 240 it starts at 0xB5 + 240 × (k − 1), so slot 2
                    // begins at 421 instead of 473.
                    for (int i = 0xB5; i < 0xB5 + Stride; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileMacro1[i - 0xB5] = ProfileData[i];
                    }
                    for (int i = 0xB5 + Stride; i < 0xB5 + Stride * 2; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileMacro2[i - 0xB5 - Stride] = ProfileData[i];
                    }
                    for (int i = 0xB5 + Stride * 2; i < 0xB5 + Stride * 3; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileMacro3[i - 0xB5 - Stride * 2] = ProfileData[i];
                    }
                    for (int i = 0xB5 + Stride * 3; i < 0xB5 + Stride * 4; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileMacro4[i - 0xB5 - Stride * 3] = ProfileData[i];
                    }
                    for (int i = 0xB5 + Stride * 4; i < 0xB5 + Stride * 5; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileMacro5[i - 0xB5 - Stride * 4] = ProfileData[i];
                    }
                    for (int i = 0xB5 + Stride * 5; i < 0xB5 + Stride * 6; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileMacro6[i - 0xB5 - Stride * 5] = ProfileData[i];
                    }
                    for (int i = 0xB5 + Stride * 6; i < 0xB5 + Stride * 7; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileMacro7[i - 0xB5 - Stride * 6] = ProfileData[i];
                    }
                    for (int i = 0xB5 + Stride * 7; i < 0xB5 + Stride * 8; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileMacro8[i - 0xB5 - Stride * 7] = ProfileData[i];
                    }
                    for (int i = 0x9D5; i < 0x9D5 + 292; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileMacro9[i - 0xB5 - 292 * 8] = Stride == 292 ? ProfileData[i] : (byte)0;
                    }                    
                    // The per-profile copies take the settings, the length from offset 87 into
                    // P{n}L, the name and macros 1 to 8; macro 9 is kept only in ProfileMacro9.
                    switch (NowProfile)
                    {
                        case 0x00:
                            for (int i = 0; i < EEPROM.EEPROMAddress.Profile1Data.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Data[i] = ProfileData[6 + i];
                            }
                            EEPROM.EEPROMAddress.P1L = ProfileData[87];
                            for (int i = 0; i < EEPROM.EEPROMAddress.Profile1Name.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Name[i] = ProfileData[88 + i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro1.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro2.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro3.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro4.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro5.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro6.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro7.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro8.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i];
                            }
                            break;
                        case 0x01:
                            for (int i = 0; i < EEPROM.EEPROMAddress.Profile2Data.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Data[i] = ProfileData[6 + i];
                            }
                            EEPROM.EEPROMAddress.P2L = ProfileData[87];
                            for (int i = 0; i < EEPROM.EEPROMAddress.Profile2Name.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Name[i] = ProfileData[88 + i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro1.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro2.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro3.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro4.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro5.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro6.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro7.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro8.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i];
                            }
                            break;
                        case 0x02:
                            for (int i = 0; i < EEPROM.EEPROMAddress.Profile3Data.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Data[i] = ProfileData[6 + i];
                            }
                            EEPROM.EEPROMAddress.P3L = ProfileData[87];
                            for (int i = 0; i < EEPROM.EEPROMAddress.Profile3Name.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Name[i] = ProfileData[88 + i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro1.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro2.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro3.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro4.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro5.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro6.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro7.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro8.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i];
                            }
                            break;
                        case 0x03:
                            for (int i = 0; i < EEPROM.EEPROMAddress.Profile4Data.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Data[i] = ProfileData[6 + i];
                            }
                            EEPROM.EEPROMAddress.P4L = ProfileData[87];
                            for (int i = 0; i < EEPROM.EEPROMAddress.Profile4Name.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Name[i] = ProfileData[88 + i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro1.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro2.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro3.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro4.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro5.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro6.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro7.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro8.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i];
                            }
                            break;
                        case 0x04:
                            for (int i = 0; i < EEPROM.EEPROMAddress.Profile5Data.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Data[i] = ProfileData[6 + i];
                            }
                            EEPROM.EEPROMAddress.P5L = ProfileData[87];
                            for (int i = 0; i < EEPROM.EEPROMAddress.Profile5Name.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Name[i] = ProfileData[88 + i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro1.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro2.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro3.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro4.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro5.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro6.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro7.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i];
                            }
                            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileMacro8.Length; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i];
                            }
                            break;
                    }
                    // The controls are set first, as in Restore, so a mode radio that changes
                    // cannot enable Apply after the save. Passing ApplyB writes the loaded file to
                    // the active profile on the device and saves it. The SaveProfileName call then
                    // writes the name from ProTextBox, set above from the selected item, to the
                    // device and the file.
                    this.ShowDeviceSetting();
                    this.WriteProfileData(this.ApplyB, true);
                    this.SaveProfileName(this.ProTextBox, "Return");
                    MainPage.Functions.SetFeature(new byte[3] { 0, 0xC4, 0x00 }, MainPage.Define.MouseDevice, 9);
                }
            }
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Hover colour for the macro link.
        /// </summary>
        private void MacroP_MouseEnter(object sender, MouseEventArgs e)
        {
            this.MacroP.Foreground = System.Windows.Media.Brushes.Red;
        }

        private void MacroP_MouseLeave(object sender, MouseEventArgs e)
        {
            this.MacroP.Foreground = System.Windows.Media.Brushes.White;
        }

        /// <summary>
        /// Opens the macro editor window; the link stays red after it closes until the mouse
        /// leaves.
        /// </summary>
        private void MacroP_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.MacroP.Foreground = System.Windows.Media.Brushes.Red;
            MainPage.Functions.ShowWindow(new MacroPage(), this);
        }

        /// <summary>
        /// Records "TRUE" under Profile{n}LinkON for the active profile, the value
        /// ShowDeviceSetting reads back; the key chain creates any missing level first.
        /// </summary>
        private void LinkB_Checked(object sender, RoutedEventArgs e)
        {
            RegistryKey KeyN = Registry.CurrentUser;
            KeyN = KeyN.OpenSubKey("Software", true);
            KeyN = KeyN.CreateSubKey("PelbeRex");
            KeyN = Registry.CurrentUser;
            KeyN = KeyN.OpenSubKey("Software", true);
            KeyN = KeyN.OpenSubKey("PelbeRex", true);
            KeyN = KeyN.CreateSubKey("GAMING MOUSE");
            KeyN = Registry.CurrentUser;
            KeyN = KeyN.OpenSubKey("Software", true);
            KeyN = KeyN.OpenSubKey("PelbeRex", true);
            KeyN = KeyN.OpenSubKey("GAMING MOUSE", true);
            KeyN = KeyN.CreateSubKey(ModelName);
            KeyN = Registry.CurrentUser;
            KeyN = KeyN.OpenSubKey("Software", true);
            KeyN = KeyN.OpenSubKey("PelbeRex", true);
            KeyN = KeyN.OpenSubKey("GAMING MOUSE", true);
            KeyN = KeyN.OpenSubKey(ModelName, true);
            switch (NowProfile)
            {
                case 0:
                    KeyN.SetValue("Profile0LinkON", "TRUE");
                    break;
                case 1:
                    KeyN.SetValue("Profile1LinkON", "TRUE");
                    break;
                case 2:
                    KeyN.SetValue("Profile2LinkON", "TRUE");
                    break;
                case 3:
                    KeyN.SetValue("Profile3LinkON", "TRUE");
                    break;
                case 4:
                    KeyN.SetValue("Profile4LinkON", "TRUE");
                    break;
            }
        }

        /// <summary>
        /// Records "FALSE" under Profile{n}LinkON for the active profile, through the same key
        /// chain.
        /// </summary>
        private void LinkB_Unchecked(object sender, RoutedEventArgs e)
        {
            RegistryKey KeyN = Registry.CurrentUser;
            KeyN = KeyN.OpenSubKey("Software", true);
            KeyN = KeyN.CreateSubKey("PelbeRex");
            KeyN = Registry.CurrentUser;
            KeyN = KeyN.OpenSubKey("Software", true);
            KeyN = KeyN.OpenSubKey("PelbeRex", true);
            KeyN = KeyN.CreateSubKey("GAMING MOUSE");
            KeyN = Registry.CurrentUser;
            KeyN = KeyN.OpenSubKey("Software", true);
            KeyN = KeyN.OpenSubKey("PelbeRex", true);
            KeyN = KeyN.OpenSubKey("GAMING MOUSE", true);
            KeyN = KeyN.CreateSubKey(ModelName);
            KeyN = Registry.CurrentUser;
            KeyN = KeyN.OpenSubKey("Software", true);
            KeyN = KeyN.OpenSubKey("PelbeRex", true);
            KeyN = KeyN.OpenSubKey("GAMING MOUSE", true);
            KeyN = KeyN.OpenSubKey(ModelName, true);
            switch (NowProfile)
            {
                case 0:
                    KeyN.SetValue("Profile0LinkON", "FALSE");
                    break;
                case 1:
                    KeyN.SetValue("Profile1LinkON", "FALSE");
                    break;
                case 2:
                    KeyN.SetValue("Profile2LinkON", "FALSE");
                    break;
                case 3:
                    KeyN.SetValue("Profile3LinkON", "FALSE");
                    break;
                case 4:
                    KeyN.SetValue("Profile4LinkON", "FALSE");
                    break;
            }
        }

        /// <summary>
        /// Dims the window to MainPage.Define.Opacity while it owns an open window;
        /// Window_Activated restores full opacity.
        /// </summary>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            if (this.OwnedWindows.Count > 0)
            {
                this.Opacity = MainPage.Define.Opacity;
            }
        }

        /// <summary>
        /// Aborts the worker thread if it is still running once the window has closed.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (this.ReadWriteThread != null)
            {
                if (this.ReadWriteThread.ThreadState == System.Threading.ThreadState.Running)
                {
                    this.ReadWriteThread.Abort();
                }
            }
        }

        /// <summary>
        /// Switches the application language to the locale ID for the chosen index, then
        /// retranslates the tray menu texts and this window's texts; an index without a case leaves
        /// the language unchanged.
        /// </summary>
        private void Lan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The previous language number is read before LanguageSelect and passed to each EX
            // call together with the current text.
            int LanNum = MainPage.Language.LanguageReturn();
            switch (this.Lan.SelectedIndex)
            {
                case 0:
                    MainPage.Language.LanguageSelect(1033, false);//English (United States)
                    break;
                case 1:
                    MainPage.Language.LanguageSelect(1049, false);//Русский
                    break;
                case 2:
                    MainPage.Language.LanguageSelect(1031, false);//Deutsch (Deutschland)
                    break;
                case 3:
                    MainPage.Language.LanguageSelect(1036, false);//Français (France)
                    break;
                case 4:
                    MainPage.Language.LanguageSelect(3082, false);//Español (España, alfabetización internacional)
                    break;
                case 5:
                    MainPage.Language.LanguageSelect(1029, false);//Čeština
                    break;
                case 6:
                    MainPage.Language.LanguageSelect(1045, false);//Polski
                    break;
                case 7:
                    MainPage.Language.LanguageSelect(1054, false);//ไทย
                    break;
                case 8:
                    MainPage.Language.LanguageSelect(1055, false);//Türkçe
                    break;
                case 9:
                    MainPage.Language.LanguageSelect(2070, false);//Português (Portugal)
                    break;
                case 10:
                    MainPage.Language.LanguageSelect(1028, false);//漢字
                    break;
                case 11:
                    MainPage.Language.LanguageSelect(2052, false);//漢字 (簡化)
                    break;
                case 12:
                    MainPage.Language.LanguageSelect(1041, false);//日本語
                    break;
                case 13:
                    MainPage.Language.LanguageSelect(1042, false);//한국어
                    break;
            }

            MainWindow.OSD.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.OSD.Text, LanNum);
            MainWindow.AppStart.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.AppStart.Text, LanNum);
            MainWindow.Exit.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Exit.Text, LanNum);
            MainWindow.Web.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Web.Text, LanNum);

            MainPage.Language.SetTextEX(this.MainG.Children, LanNum);
        }

        /// <summary>
        /// Sets Lan to the saved language index, which raises Lan_SelectionChanged during
        /// construction when the index changes, then applies the path strings to MainG's children.
        /// </summary>
        private void PathUIString()
        {
            this.Lan.SelectedIndex = MainPage.Functions.LanNumberReturn();
            MainPage.Functions.PathUIString(this.MainG.Children);
        }

        /// <summary>
        /// When button FP is clicked and no process is held in P, starts an external program from a
        /// subfolder of the startup path; P is kept until the process exits, so further clicks do
        /// nothing meanwhile.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button Temp = (Button)sender;
            if (Temp.Name == "FP")
            {
                if (P == null)
                {
                    P = new Process();
                    ProcessStartInfo PS = new ProcessStartInfo();
                    PS.FileName = System.Windows.Forms.Application.StartupPath + "\\PLUS+\\PelbeRex PLUS+.exe";
                    PS.WorkingDirectory = System.Windows.Forms.Application.StartupPath + "\\PLUS+\\";
                    PS.CreateNoWindow = true;
                    // EnableRaisingEvents must be true for the Exited event to be raised.
                    P.EnableRaisingEvents = true;
                    P.StartInfo = PS;
                    P.Exited += Process_Exited;
                    P.Start();
                }
            }
        }

        /// <summary>
        /// Releases the Process object and clears P so FP can start the program again.
        /// </summary>
        private void Process_Exited(object sender, EventArgs e)
        {
            P.Close();
            P = null;
        }
        #endregion
    }
}
