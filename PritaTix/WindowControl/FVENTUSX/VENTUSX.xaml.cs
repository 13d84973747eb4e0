/*
 * Drives the settings window for one mouse model. It reads the active profile and the
 * enabled-profile mask from the device through HID feature reports, keeps each profile's record,
 * name and eight macros in the shared EEPROM.EEPROMAddress buffers, and shows them as button
 * labels, radios and checkboxes. Edits from child dialogs land in
 * EEPROM.EEPROMAddress.ProfileData; WriteProfileData copies that record into the current profile's
 * cache, packs it with name and macros into a 2101-byte .pf file under Documents, and sends
 * checksummed reports to the device. Choosing an entry in ProfileList loads that file and pushes
 * it to the device, but only while windowactive is true, so selections made by code stay local.
 * NowProfile, MainPage.Define.NowProfile and the checked profile radio must agree, and most
 * handlers re-check the radio when the two numbers differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;

namespace PritaTix.WindowControl.FVENTUSX
{
    // VENTUS X shares the VENTUS X PLUS profile layout, so it uses that model's dialogs.
    using Performace = PritaTix.WindowControl.VENTUSXBLUE.Performace;
    using LightOption = PritaTix.WindowControl.VENTUSXBLUE.LightOption;
    public partial class VENTUSX : System.Windows.Window
    {
        #region 函數

        /// <summary>
        /// Called once from the constructor after InitializeComponent, because it touches Lan and
        /// MainG, which exist only after the XAML has been loaded.
        /// </summary>
        private void PathUIString()
        {
            // The combo is put on the index LanNumberReturn gives, so it shows the language
            // already stored when the window opens.
            Lan.SelectedIndex = MainPage.Functions.LanNumberReturn();
            MainPage.Functions.PathUIString(this.MainG.Children);
        }
        #endregion
        #region 變數
        /// <summary>
        /// Last pointer position relative to the window, updated on every mouse move;
        /// Window_MouseLeftButtonDown reads it so that only the top strip starts a drag.
        /// </summary>
        private Point WindowMouseXY = new Point(0, 0);

        /// <summary>
        /// White brush passed to every LabelSet.BackGround call that takes a colour argument.
        /// </summary>
        private SolidColorBrush Color1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Index of the profile this window shows, 0 to 4. Profile1B_Checked also stores 5 here for
        /// a single re-entry, as a marker that a radio is being moved back after the
        /// unsaved-changes warning.
        /// </summary>
        private int NowProfile;
        /// <summary>
        /// Gates ProfileList_SelectionChanged: only while this is true does a list selection read
        /// the .pf file and write it to the device. Code that selects an item just to mirror the
        /// text box sets it to false around the assignment.
        /// </summary>
        private bool windowactive;
        /// <summary>
        /// Image of one .pf file, 2101 bytes. It holds six fixed header bytes, a record copy from
        /// offset 6, the name length and name twice (from 87 and from 134), and eight 240-byte
        /// macros from offset 181. WriteProfileData refills it before each save.
        /// </summary>
        private byte[] ProfileAllData;
        /// <summary>
        /// Helper process started by Button_Click. It is non-null while the helper runs and is
        /// cleared in Process_Exited.
        /// </summary>
        private System.Diagnostics.Process P;
        /// <summary>
        /// Enabled-profile mask kept as an 8-character binary string. Character 7 is profile 1 and
        /// character 3 is profile 5, so the flag of profile n sits at index 8 - n.
        /// </summary>
        private string ProfileOFF = "";
        /// <summary>
        /// Folders under the user's Documents where macros and .pf profile files live. Both paths
        /// end in a backslash, so file names are appended to them directly.
        /// </summary>
        private string MacroFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\PelbeRex\GAMING MOUSE\VENTUSX\Macro\";
        private string ProfileFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\PelbeRex\GAMING MOUSE\VENTUSX\Profile\";

        #endregion
        #region VENTUSX
        /// <summary>
        /// Steps run in a fixed order: shared settings, buffers, folders, device reads, then radios
        /// and the file list, because each later step reads what an earlier one set.
        /// </summary>
        public VENTUSX()
        {

            InitializeComponent();
            // Define holds values shared with the dialogs this window opens. ModelName is also the
            // name of this model's registry subkey, used by ShowDeviceSetting and the link
            // handlers.
            MainPage.Define.ModelName = "VENTUSX";
            MainPage.Define.MacroFolder = MacroFolder;
            MainPage.Define.CommandDelay = 12;
            PathUIString();
            // The six header bytes are written only here. WriteProfileData rewrites offsets 6 and
            // up only, so these bytes open every file this window saves.
            ProfileAllData = new byte[2101];
            ProfileAllData[0] = 0x6D;
            ProfileAllData[1] = 0x29;
            ProfileAllData[2] = 0xB0;
            ProfileAllData[3] = 0x77;
            ProfileAllData[4] = 0x29;
            ProfileAllData[5] = 0x21;
            // Working macro buffers, one per button. Only the first 240 bytes of each are saved,
            // loaded or sent.
            EEPROM.EEPROMAddress.ProfileMacro1 = new byte[256];
            EEPROM.EEPROMAddress.ProfileMacro2 = new byte[256];
            EEPROM.EEPROMAddress.ProfileMacro3 = new byte[256];
            EEPROM.EEPROMAddress.ProfileMacro4 = new byte[256];
            EEPROM.EEPROMAddress.ProfileMacro5 = new byte[256];
            EEPROM.EEPROMAddress.ProfileMacro6 = new byte[256];
            EEPROM.EEPROMAddress.ProfileMacro7 = new byte[256];
            EEPROM.EEPROMAddress.ProfileMacro8 = new byte[256];
            // Per-profile macro copies, five profiles by eight buttons, filled when a file is
            // loaded while that profile is current.
            EEPROM.EEPROMAddress.Profile1Macro1 = new byte[256];
            EEPROM.EEPROMAddress.Profile1Macro2 = new byte[256];
            EEPROM.EEPROMAddress.Profile1Macro3 = new byte[256];
            EEPROM.EEPROMAddress.Profile1Macro4 = new byte[256];
            EEPROM.EEPROMAddress.Profile1Macro5 = new byte[256];
            EEPROM.EEPROMAddress.Profile1Macro6 = new byte[256];
            EEPROM.EEPROMAddress.Profile1Macro7 = new byte[256];
            EEPROM.EEPROMAddress.Profile1Macro8 = new byte[256];
            EEPROM.EEPROMAddress.Profile2Macro1 = new byte[256];
            EEPROM.EEPROMAddress.Profile2Macro2 = new byte[256];
            EEPROM.EEPROMAddress.Profile2Macro3 = new byte[256];
            EEPROM.EEPROMAddress.Profile2Macro4 = new byte[256];
            EEPROM.EEPROMAddress.Profile2Macro5 = new byte[256];
            EEPROM.EEPROMAddress.Profile2Macro6 = new byte[256];
            EEPROM.EEPROMAddress.Profile2Macro7 = new byte[256];
            EEPROM.EEPROMAddress.Profile2Macro8 = new byte[256];
            EEPROM.EEPROMAddress.Profile3Macro1 = new byte[256];
            EEPROM.EEPROMAddress.Profile3Macro2 = new byte[256];
            EEPROM.EEPROMAddress.Profile3Macro3 = new byte[256];
            EEPROM.EEPROMAddress.Profile3Macro4 = new byte[256];
            EEPROM.EEPROMAddress.Profile3Macro5 = new byte[256];
            EEPROM.EEPROMAddress.Profile3Macro6 = new byte[256];
            EEPROM.EEPROMAddress.Profile3Macro7 = new byte[256];
            EEPROM.EEPROMAddress.Profile3Macro8 = new byte[256];
            EEPROM.EEPROMAddress.Profile4Macro1 = new byte[256];
            EEPROM.EEPROMAddress.Profile4Macro2 = new byte[256];
            EEPROM.EEPROMAddress.Profile4Macro3 = new byte[256];
            EEPROM.EEPROMAddress.Profile4Macro4 = new byte[256];
            EEPROM.EEPROMAddress.Profile4Macro5 = new byte[256];
            EEPROM.EEPROMAddress.Profile4Macro6 = new byte[256];
            EEPROM.EEPROMAddress.Profile4Macro7 = new byte[256];
            EEPROM.EEPROMAddress.Profile4Macro8 = new byte[256];
            EEPROM.EEPROMAddress.Profile5Macro1 = new byte[256];
            EEPROM.EEPROMAddress.Profile5Macro2 = new byte[256];
            EEPROM.EEPROMAddress.Profile5Macro3 = new byte[256];
            EEPROM.EEPROMAddress.Profile5Macro4 = new byte[256];
            EEPROM.EEPROMAddress.Profile5Macro5 = new byte[256];
            EEPROM.EEPROMAddress.Profile5Macro6 = new byte[256];
            EEPROM.EEPROMAddress.Profile5Macro7 = new byte[256];
            EEPROM.EEPROMAddress.Profile5Macro8 = new byte[256];
            // Name buffers, 46 bytes as Import and the rename size them.
            EEPROM.EEPROMAddress.ProfileName = new byte[46];
            EEPROM.EEPROMAddress.Profile1Name = new byte[46];
            EEPROM.EEPROMAddress.Profile2Name = new byte[46];
            EEPROM.EEPROMAddress.Profile3Name = new byte[46];
            EEPROM.EEPROMAddress.Profile4Name = new byte[46];
            EEPROM.EEPROMAddress.Profile5Name = new byte[46];

            // CreateDirectory returns without error when the folder already exists, so every start
            // can call it.
            System.IO.Directory.CreateDirectory(ProfileFolder);
            System.IO.Directory.CreateDirectory(MacroFolder);
            // Clearing the caches makes LoadProfileData read each profile from the device the
            // first time it is shown, and use the cached copy after that.
            EEPROM.EEPROMAddress.Profile1Data = null;
            EEPROM.EEPROMAddress.Profile2Data = null;
            EEPROM.EEPROMAddress.Profile3Data = null;
            EEPROM.EEPROMAddress.Profile4Data = null;
            EEPROM.EEPROMAddress.Profile5Data = null;
            // A request is sent and the reply read back; byte 5 of this reply carries the active
            // profile.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, 0x19, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
            byte[] ProfileData = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
            // The byte is printed as two hex digits and only the second digit is kept, which is
            // its low four bits. Example: 0x12 prints as "12", the second digit is "2", so
            // NowProfile is 2. Values above 4 match no case in switchProfile and leave every radio
            // unchecked.
            NowProfile = Convert.ToInt16(string.Format("{0:X2}", ProfileData[5]).Substring(1, 1), 16);
            // Second query; byte 5 of this reply is the enabled-profile mask.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, 0x18, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
            ProfileData = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
            // Convert.ToString with base 2 drops leading zeros, so the loop pads the string to 8
            // characters. Example: 0x05 gives "101", padded to "00000101", which enables profiles
            // 1 and 3.
            ProfileOFF = Convert.ToString(ProfileData[5], 2);
            int i = 0;
            // The counter i is only incremented; the loop ends on the string length alone.
            while (ProfileOFF.Length < 8)
            {
                ProfileOFF = "0" + ProfileOFF;
                i++;
            }

            // Index 7 is the lowest bit, so profile 1 reads the last character and profile 5 reads
            // index 3. The top three characters are never read.
            if (ProfileOFF.Substring(7, 1) == "1")
            {
                Profile1BT.IsChecked = true;
            }
            else
            {
                Profile1BT.IsChecked = false;
            }
            if (ProfileOFF.Substring(6, 1) == "1")
            {
                Profile2BT.IsChecked = true;
            }
            else
            {
                Profile2BT.IsChecked = false;
            }
            if (ProfileOFF.Substring(5, 1) == "1")
            {
                Profile3BT.IsChecked = true;
            }
            else
            {
                Profile3BT.IsChecked = false;
            }
            if (ProfileOFF.Substring(4, 1) == "1")
            {
                Profile4BT.IsChecked = true;
            }
            else
            {
                Profile4BT.IsChecked = false;
            }
            if (ProfileOFF.Substring(3, 1) == "1")
            {
                Profile5BT.IsChecked = true;
            }
            else
            {
                Profile5BT.IsChecked = false;
            }
            // The profile radio is checked only after the checkboxes are set, because
            // Profile1B_Checked reads the enable checkboxes to decide whether a profile may be
            // shown.
            switchProfile();

            // The file list is filled last; its selection mirrors ProTextBox, which holds the name
            // of the profile loaded by this point.
            ListProfile();
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Rebuilds ProfileList from every .pf file under ProfileFolder, subfolders included, and
        /// selects the entry whose shown text equals ProTextBox without loading it. When the folder
        /// has no .pf file, a Default file built from the Default resource is created first.
        /// </summary>
        private void ListProfile()
        {
            ProfileList.Items.Clear();
            // SearchOption.AllDirectories also picks up files in subfolders; their relative path,
            // backslash included, becomes part of the entry text.
            string[] ProfileName = System.IO.Directory.GetFiles(ProfileFolder, "*.pf", System.IO.SearchOption.AllDirectories);
            if (ProfileName.Length == 0)
            {
                // This runs only when the folder holds no .pf file at all; NewFile adds a
                // two-digit suffix if the plain name is taken.
                NewFile(".pf", Properties.Resources.Default, ProfileFolder, "Default", "");
            }

            // Scanned again so that a file created just above appears in the list.
            ProfileName = System.IO.Directory.GetFiles(ProfileFolder, "*.pf", System.IO.SearchOption.AllDirectories);
            for (int x = 0; ProfileName.Length > x; x++)
            {

                ComboBoxItem ProList = new ComboBoxItem();
                ProList.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                ProList.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                ProList.Width = 190;
                ProList.Height = 25;
                ProList.MaxWidth = 190;
                ProList.MinHeight = 190;
                ProList.MaxHeight = 25;
                ProList.MinHeight = 25;
                // TryFindResource returns null instead of throwing when the style is missing, and
                // a null Style leaves the default look.
                ProList.Style = (Style)this.TryFindResource("TtComboBoxItemII");
                ProList.FontSize = 14;
                // The shown text is the path relative to ProfileFolder with ".pf" removed,
                // shortened by SmallerString to 28. The ToolTip keeps the full relative name, and
                // every file operation builds its path from the ToolTip. Example: ProfileFolder +
                // "Game.pf" gives both Content and ToolTip "Game".
                ProList.Content = MainPage.Functions.SmallerString(Convert.ToString(ProfileName[x].Replace(@"\\", @"\")).Replace(ProfileFolder, "").Replace(".pf", ""), 28);
                ProList.ToolTip = @"" + Convert.ToString(ProfileName[x]).Replace(@"\\", @"\").Replace(ProfileFolder, "").Replace(".pf", "");
                this.ProfileList.Items.Add(ProList);
                ProList = null;
            }
            for (int i = 0; ProfileList.Items.Count > i; i++)
            {
                // Matching uses the shortened Content, so a long name matches only if ProTextBox
                // holds the same shortened form. windowactive is lowered during the assignment, so
                // SelectionChanged updates the text box but neither loads the file nor writes the
                // device.
                if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text.ToString())
                {
                    windowactive = false;
                    ProfileList.SelectedIndex = i;
                    windowactive = true;
                    return;
                }
                // Reached on the last item with no match, so nothing stays selected;
                // WriteProfileData then names its next save after ProTextBox.
                if (ProfileList.Items.Count == i + 1)
                {
                    ProfileList.SelectedIndex = -1;
                }
            }
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Same listing as ListProfile(), but it selects by the given shown text, builds an empty
        /// folder's Default file from the Default1 resource, and leaves windowactive as it is. A
        /// match is therefore loaded and written to the device whenever windowactive is true.
        /// </summary>
        private void ListProfile(string SelectName)
        {
            ProfileList.Items.Clear();
            string[] ProfileName = System.IO.Directory.GetFiles(ProfileFolder, "*.pf", System.IO.SearchOption.AllDirectories);
            if (ProfileName.Length == 0)
            {
                NewFile(".pf", Properties.Resources.Default1, ProfileFolder, "Default", "");
            }

            ProfileName = System.IO.Directory.GetFiles(ProfileFolder, "*.pf", System.IO.SearchOption.AllDirectories);
            for (int x = 0; ProfileName.Length > x; x++)
            {

                ComboBoxItem ProList = new ComboBoxItem();
                ProList.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                ProList.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                ProList.Width = 190;
                ProList.Height = 25;
                ProList.MaxWidth = 190;
                ProList.MinHeight = 190;
                ProList.MaxHeight = 25;
                ProList.MinHeight = 25;
                ProList.Style = (Style)this.TryFindResource("TtComboBoxItemII");
                ProList.FontSize = 14;
                ProList.Content = MainPage.Functions.SmallerString(Convert.ToString(ProfileName[x].Replace(@"\\", @"\")).Replace(ProfileFolder, "").Replace(".pf", ""), 28);
                ProList.ToolTip = @"" + Convert.ToString(ProfileName[x]).Replace(@"\\", @"\").Replace(ProfileFolder, "").Replace(".pf", "");
                this.ProfileList.Items.Add(ProList);
                ProList = null;
            }
            for (int i = 0; ProfileList.Items.Count > i; i++)
            {
                if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == SelectName)
                {
                    // Unlike the other overload, windowactive is not lowered here, so this
                    // selection goes through the full load in ProfileList_SelectionChanged.
                    ProfileList.SelectedIndex = i;
                    return;
                }
                if (ProfileList.Items.Count == i + 1)
                {
                    ProfileList.SelectedIndex = -1;
                }
            }
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Copies NowProfile into MainPage.Define.NowProfile and checks the matching radio. Only 0
        /// to 4 are handled; any other value changes nothing.
        /// </summary>
        private void switchProfile()
        {
            switch (NowProfile)
            {
                case 0x00:
                    // Define.NowProfile is a byte while NowProfile is an int; each case writes
                    // both so the two stay equal.
                    MainPage.Define.NowProfile = 0;
                    NowProfile = 0;
                    Profile1B.IsChecked = true;
                    break;
                case 0x01:
                    MainPage.Define.NowProfile = 1;
                    NowProfile = 1;
                    Profile2B.IsChecked = true;
                    break;
                case 0x02:
                    MainPage.Define.NowProfile = 2;
                    NowProfile = 2;
                    Profile3B.IsChecked = true;
                    break;
                case 0x03:
                    MainPage.Define.NowProfile = 3;
                    NowProfile = 3;
                    Profile4B.IsChecked = true;
                    break;
                case 0x04:
                    MainPage.Define.NowProfile = 4;
                    NowProfile = 4;
                    Profile5B.IsChecked = true;
                    break;
            }
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Redraws everything taken from the current ProfileData and the registry: the mode radios
        /// from bytes 23 and 25, the link checkbox from this profile's registry flag, the eight
        /// button labels, and the tooltips. Callers use it after every load or edit so that the
        /// view follows the buffer.
        /// </summary>
        private void ShowDeviceSetting()
        {
            // Byte 23 of 0, 1 or 2 counts as normal mode. Battle mode needs both byte 23 and byte
            // 25 to be 3. Any other combination touches neither radio.
            if (EEPROM.EEPROMAddress.ProfileData[23] == 0x01 || EEPROM.EEPROMAddress.ProfileData[23] == 0x02 || EEPROM.EEPROMAddress.ProfileData[23] == 0x00)
            {
                // The radios are set with BattleB_Checked detached, so showing stored data neither
                // sends bytes 23 and 25 nor enables Apply and OK.
                NormalB.Checked -= new RoutedEventHandler(BattleB_Checked);
                NormalB.IsChecked = true;
                NormalB.Checked += new RoutedEventHandler(BattleB_Checked);
            }
            else if (EEPROM.EEPROMAddress.ProfileData[23] == 0x03 && EEPROM.EEPROMAddress.ProfileData[25] == 0x03)
            {
                BattleB.Checked -= new RoutedEventHandler(BattleB_Checked);
                BattleB.IsChecked = true;
                BattleB.Checked += new RoutedEventHandler(BattleB_Checked);
            }
            try
            {
                // Each level is created if missing and then reopened writable from the root. The
                // last key opened is this model's subkey under HKCU\Software, named by
                // MainPage.Define.ModelName.
                RegistryKey key = Registry.CurrentUser.OpenSubKey("Software", true);
                key = key.CreateSubKey("PelbeRex");

                key = Registry.CurrentUser.OpenSubKey("Software", true);
                key = key.OpenSubKey("PelbeRex", true);
                key = key.CreateSubKey("GAMING MOUSE");

                key = Registry.CurrentUser.OpenSubKey("Software", true);
                key = key.OpenSubKey("PelbeRex", true);
                key = key.OpenSubKey("GAMING MOUSE", true);
                key = key.CreateSubKey(MainPage.Define.ModelName);

                key = Registry.CurrentUser.OpenSubKey("Software", true);
                key = key.OpenSubKey("PelbeRex", true);
                key = key.OpenSubKey("GAMING MOUSE", true);
                key = key.OpenSubKey(MainPage.Define.ModelName, true);
                // A missing ProfileNLinkON value makes GetValue return null, and ToString on null
                // throws. That NullReferenceException is a SystemException, so the catch below
                // shows the link as off.
                switch (NowProfile)
                {
                    case 0:
                        if (key.GetValue("Profile0LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 1:
                        if (key.GetValue("Profile1LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 2:
                        if (key.GetValue("Profile2LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 3:
                        if (key.GetValue("Profile3LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 4:
                        if (key.GetValue("Profile4LinkON").ToString() == "TRUE")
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
                // Any registry failure on the way, not only a missing value, ends here with the
                // link shown as off.
                LinkB.IsChecked = false;
            }
            // Each button owns five consecutive bytes starting at 27: B1 uses 27 to 31, B2 uses 32
            // to 36, and so on up to WD at 62 to 66. The last argument is the button number that
            // LoadKey passes on for macro and application names.
            B1.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[27], EEPROM.EEPROMAddress.ProfileData[28], EEPROM.EEPROMAddress.ProfileData[29], EEPROM.EEPROMAddress.ProfileData[30], EEPROM.EEPROMAddress.ProfileData[31], 0);
            B1.ToolTip = B1.Content;
            B2.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[32], EEPROM.EEPROMAddress.ProfileData[33], EEPROM.EEPROMAddress.ProfileData[34], EEPROM.EEPROMAddress.ProfileData[35], EEPROM.EEPROMAddress.ProfileData[36], 1);
            B2.ToolTip = B2.Content;
            B3.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[37], EEPROM.EEPROMAddress.ProfileData[38], EEPROM.EEPROMAddress.ProfileData[39], EEPROM.EEPROMAddress.ProfileData[40], EEPROM.EEPROMAddress.ProfileData[41], 2);
            B3.ToolTip = B3.Content;
            B4.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[42], EEPROM.EEPROMAddress.ProfileData[43], EEPROM.EEPROMAddress.ProfileData[44], EEPROM.EEPROMAddress.ProfileData[45], EEPROM.EEPROMAddress.ProfileData[46], 3);
            B4.ToolTip = B4.Content;
            B5.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[47], EEPROM.EEPROMAddress.ProfileData[48], EEPROM.EEPROMAddress.ProfileData[49], EEPROM.EEPROMAddress.ProfileData[50], EEPROM.EEPROMAddress.ProfileData[51], 4);
            B5.ToolTip = B5.Content;
            B6.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[52], EEPROM.EEPROMAddress.ProfileData[53], EEPROM.EEPROMAddress.ProfileData[54], EEPROM.EEPROMAddress.ProfileData[55], EEPROM.EEPROMAddress.ProfileData[56], 5);
            B6.ToolTip = B6.Content;
            WU.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[57], EEPROM.EEPROMAddress.ProfileData[58], EEPROM.EEPROMAddress.ProfileData[59], EEPROM.EEPROMAddress.ProfileData[60], EEPROM.EEPROMAddress.ProfileData[61], 6);
            WU.ToolTip = WU.Content;
            WD.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[62], EEPROM.EEPROMAddress.ProfileData[63], EEPROM.EEPROMAddress.ProfileData[64], EEPROM.EEPROMAddress.ProfileData[65], EEPROM.EEPROMAddress.ProfileData[66], 7);
            WD.ToolTip = WD.Content;
            Profile1B.ToolTip = MainPage.Language.Text042;
            Profile2B.ToolTip = MainPage.Language.Text043;
            Profile3B.ToolTip = MainPage.Language.Text044;
            Profile4B.ToolTip = MainPage.Language.Text045;
            Profile5B.ToolTip = MainPage.Language.Text046;
            // All five enable checkboxes share one tooltip text.
            Profile1BT.ToolTip = MainPage.Language.Text096;
            Profile2BT.ToolTip = MainPage.Language.Text096;
            Profile3BT.ToolTip = MainPage.Language.Text096;
            Profile4BT.ToolTip = MainPage.Language.Text096;
            Profile5BT.ToolTip = MainPage.Language.Text096;
            ApplyB.ToolTip = MainPage.Language.Text068;
            CancelB.ToolTip = MainPage.Language.Text161;
            OKB.ToolTip = MainPage.Language.Text067;
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Turns one button's five bytes into its label. Data1 selects the function type and Data2
        /// and Data3 refine it; Data4 and Data5 are not read. Most labels pass through
        /// ReturnToolTipMultiLan for the current language, but GetKeyData fallbacks in the
        /// single-bit Data2 cases do not. Types with an empty case and unmatched sub-codes give an
        /// empty string, and a type code not listed gives Disable.
        /// </summary>
        private string LoadKey(byte Data1, byte Data2, byte Data3, byte Data4, byte Data5, int ButtonNum)
        { 
            string KeyString = "";
            switch (Data1)
            {
                // Type 0: wheel directions, chosen by Data2; any other Data2 gives an empty label.
                case 0x00:
                    switch (Data2)
                    {
                        case 0x00:
                            KeyString = MainPage.Language.ReturnToolTipMultiLan("Scroll Up");
                            break;
                        case 0x01:
                            KeyString = MainPage.Language.ReturnToolTipMultiLan("Scroll Down");
                            break;
                    }
                    break;
                // Type 1: mouse buttons. Data2 is a single bit from 0x01 to 0x10, one per button.
                case 0x01:
                    switch (Data2)
                    {
                        case 0x01:
                            KeyString = MainPage.Language.ReturnToolTipMultiLan("Click");
                            break;
                        case 0x02:
                            KeyString = MainPage.Language.ReturnToolTipMultiLan("Right Button");
                            break;
                        case 0x04:
                            KeyString = MainPage.Language.ReturnToolTipMultiLan("Scroll Button");
                            break;
                        case 0x08:
                            KeyString = MainPage.Language.ReturnToolTipMultiLan("Backward");
                            break;
                        case 0x10:
                            KeyString = MainPage.Language.ReturnToolTipMultiLan("Forward");
                            break;
                    }
                    break;
                // Type 2: key entries. With Data2 0, Data3 is a key index passed to GetKeyData,
                // except 0x3E, which has its own label. For each single-bit Data2 value a few
                // Data3 codes have their own label, and the rest show GetKeyData entry 112 to 119,
                // one per bit: 0x01 gives 112 and 0x80 gives 119.
                case 0x02:
                    switch (Data2)
                    {
                        case 0x00:
                            if (Data3 == 0x3E)
                            {
                                KeyString = MainPage.Language.ReturnToolTipMultiLan("Web Browser refresh");
                            }
                            else
                            {
                                KeyString = MainPage.Language.ReturnToolTipMultiLan(MainPage.Macro.GetKeyData((Data3))[0]);
                            }
                            
                            break;
                        case 0x01:
                            if (Data3 == 0x06)
                            {
                                KeyString = MainPage.Language.ReturnToolTipMultiLan("Copy");
                            }
                            else if (Data3 == 0x19)
                            {
                                KeyString = MainPage.Language.ReturnToolTipMultiLan("Paste");
                            }
                            else
                            {
                                KeyString = MainPage.Macro.GetKeyData(112)[0];
                            }
                            break;
                        case 0x02:
                            KeyString = MainPage.Macro.GetKeyData(113)[0];
                            break;
                        case 0x04:
                            if (Data3 == 0x4A)
                            {
                                KeyString = MainPage.Language.ReturnToolTipMultiLan("Web Browser Home");
                            }
                            else if (Data3 == 0x2B)
                            {
                                KeyString = MainPage.Language.ReturnToolTipMultiLan("Alt-Tab");
                            }
                            else
                            {
                                KeyString = MainPage.Macro.GetKeyData(114)[0];
                            }
                            break;
                        case 0x08:
                            if (Data3 == 0x07)
                            {
                                KeyString = MainPage.Language.ReturnToolTipMultiLan("Show Desktop");
                            }
                            else
                            {
                                KeyString = MainPage.Macro.GetKeyData(115)[0];
                            }
                            break;
                        case 0x10:
                            KeyString = MainPage.Macro.GetKeyData(116)[0];
                            break;
                        case 0x20:
                            KeyString = MainPage.Macro.GetKeyData(117)[0];
                            break;
                        case 0x40:
                            KeyString = MainPage.Macro.GetKeyData(118)[0];
                            break;
                        case 0x80:
                            KeyString = MainPage.Macro.GetKeyData(119)[0];
                            break;
                    }
                    break;
                // Type 3: Data3 picks a group and Data2 the entry within it. Example: Data3 0 with
                // Data2 233 is Volume Up. Pairs not listed give an empty label.
                case 0x03:
                    switch (Data3)
                    {
                        case 0x00:
                            switch (Data2)
                            {
                                case 234:
                                    KeyString = MainPage.Language.ReturnToolTipMultiLan("Volume Down");
                                    break;
                                case 233:
                                    KeyString = MainPage.Language.ReturnToolTipMultiLan("Volume Up");
                                    break;
                                case 181:
                                    KeyString = MainPage.Language.ReturnToolTipMultiLan("Next Track");
                                    break;
                                case 182:
                                    KeyString = MainPage.Language.ReturnToolTipMultiLan("Prev Track");
                                    break;
                                case 205:
                                    KeyString = MainPage.Language.ReturnToolTipMultiLan("Play/ Pause");
                                    break;
                            }
                            break;
                        case 0x01:
                            if (Data2 == 131)
                            {
                                KeyString = MainPage.Language.ReturnToolTipMultiLan("Media Player");
                            }
                            break;
                        case 0x02:
                            if (Data2 == 35)
                            {
                                KeyString = MainPage.Language.ReturnToolTipMultiLan("Web Browser");
                            }
                            break;
                    }
                    break;
                case 0x04:
                    // Type 4 needs no sub-code; Data2 and Data3 are ignored.
                    KeyString = MainPage.Language.ReturnToolTipMultiLan("Double Click");
                    break;
                case 0x05:
                    break;
                case 0x06:
                    // Type 6 shows the macro name that GetMacro returns for this button of the
                    // current profile.
                    KeyString = MainPage.Functions.GetMacro(NowProfile, ButtonNum)[0];
                    break;
                case 0x07:
                    break;
                case 0x08:
                    break;
                case 0x09:
                    KeyString = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Up");
                    break;
                case 0x0A:
                    KeyString = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Down");
                    break;
                case 0x0B:
                    KeyString = MainPage.Language.ReturnToolTipMultiLan("Rotate [+]");
                    break;
                case 0x0C:
                    KeyString = MainPage.Language.ReturnToolTipMultiLan("Rotate [-]");
                    break;
                case 0x0D:
                    KeyString = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [+]");
                    break;
                case 0x0E:
                    KeyString = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [-]");
                    break;
                case 0x0F:
                    // Type 0x0F shows element [1] of RunApp's result for this button. It reads the
                    // profile from MainPage.Define.NowProfile, not NowProfile.
                    KeyString = MainPage.Functions.RunApp(MainPage.Define.NowProfile, ButtonNum, false, MainPage.Define.ModelName)[1];
                    break;
                case 0x10:
                    KeyString = MainPage.Language.ReturnToolTipMultiLan("Temporary");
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
                    KeyString = MainPage.Language.ReturnToolTipMultiLan("On The Fly");
                    break;
                // A type code above 0x15 is shown as Disable.
                default:
                    KeyString = MainPage.Language.ReturnToolTipMultiLan("Disable");
                    break;
            }
            return KeyString;
        }

    #endregion
    #region VendRead
    /// <summary>
    /// Makes profile P current in the shared buffers. The first time a profile is shown, its name
    /// and record are read from the device and cached in ProfileNName and ProfileNData; later calls
    /// copy the cache back into ProfileName and ProfileData instead of asking the device. Either
    /// way ProTextBox gets the name and the list selects the matching file without loading it.
    /// Inside this method, P is the byte parameter, which hides the Process field of the same name.
    /// </summary>
    private void LoadProfileData(Byte P)
    {
        switch (P)
        {
            case 0x00:
                if (EEPROM.EEPROMAddress.Profile1Data == null)
                {
                    // Subcode 0x02 returns the name block: byte 4 is the name length in bytes, and
                    // bytes 5 to 50 are 46 bytes of UTF-16 text.
                    byte[] Name = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xC4, 0x0C, P, 0x02 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0, 78, 150);
                    for (int i = 0; EEPROM.EEPROMAddress.Profile1Name.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = Name[i + 5];
                        EEPROM.EEPROMAddress.Profile1Name[i] = Name[i + 5];
                    }
                    // Both the profile's own length and the shared PL are set from the reply.
                    // WriteProfileData and the rename code read PL.
                    EEPROM.EEPROMAddress.P1L = Name[4];
                    EEPROM.EEPROMAddress.PL = Name[4];
                    try
                    {
                        // The name is decoded as UTF-16 and cut to length / 2 characters. Example:
                        // length 14 keeps 7 characters. A length byte too large for the 23 decoded
                        // characters makes Remove throw, and the catch then leaves the text box as
                        // it was.
                        ProTextBox.Text = System.Text.Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile1Name).Remove(EEPROM.EEPROMAddress.P1L / 2);
                    }
                    catch (System.SystemException) { }

                    // Subcode 0x00 returns the profile record. The returned array becomes
                    // ProfileData itself, and a separate copy of it is kept as this profile's
                    // cache.
                    EEPROM.EEPROMAddress.ProfileData = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xC4, 0x0C, P, 0x00 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0, 78, 150);
                    EEPROM.EEPROMAddress.Profile1Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                    for (int i = 0; EEPROM.EEPROMAddress.Profile1Data.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.Profile1Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    }
                }
                else
                {
                    // Cached path: the cache is copied element by element into the existing
                    // ProfileData and ProfileName arrays, so those arrays are filled in place
                    // rather than replaced.
                    for (int i = 0; EEPROM.EEPROMAddress.Profile1Data.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[i] = EEPROM.EEPROMAddress.Profile1Data[i];
                    }
                    for (int i = 0; EEPROM.EEPROMAddress.Profile1Name.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = EEPROM.EEPROMAddress.Profile1Name[i];
                    }
                    try
                    {
                        ProTextBox.Text = System.Text.Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile1Name).Remove(EEPROM.EEPROMAddress.P1L / 2);
                    }
                    catch (System.SystemException) { }
                }
                break;
            case 0x01:
                if (EEPROM.EEPROMAddress.Profile2Data == null)
                {
                    byte[] Name = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xC4, 0x0C, P, 0x02 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0, 78, 150);
                    // Both replies are read before the name is copied; the data ends up the same
                    // as in the profile 0 branch.
                    EEPROM.EEPROMAddress.ProfileData = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xC4, 0x0C, P, 0x00 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0, 78, 150);
                    for (int i = 0; EEPROM.EEPROMAddress.Profile2Name.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = Name[i + 5];
                        EEPROM.EEPROMAddress.Profile2Name[i] = Name[i + 5];
                    }
                    EEPROM.EEPROMAddress.P2L = Name[4];
                    EEPROM.EEPROMAddress.PL = Name[4];
                    try
                    {
                        ProTextBox.Text = System.Text.Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile2Name).Remove(EEPROM.EEPROMAddress.P2L / 2);
                    }
                    catch (System.SystemException) { }
                    EEPROM.EEPROMAddress.Profile2Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                    for (int i = 0; EEPROM.EEPROMAddress.Profile2Data.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.Profile2Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    }
                }
                else
                {
                    for (int i = 0; EEPROM.EEPROMAddress.Profile2Data.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[i] = EEPROM.EEPROMAddress.Profile2Data[i];
                    }
                    for (int i = 0; EEPROM.EEPROMAddress.Profile2Name.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = EEPROM.EEPROMAddress.Profile2Name[i];
                    }
                    try
                    {
                        ProTextBox.Text = System.Text.Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile2Name).Remove(EEPROM.EEPROMAddress.P2L / 2);
                    }
                    catch (System.SystemException) { }
                }
                break;
            case 0x02:
                if (EEPROM.EEPROMAddress.Profile3Data == null)
                {
                    byte[] Name = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xC4, 0x0C, P, 0x02 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0, 78, 150);
                    EEPROM.EEPROMAddress.ProfileData = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xC4, 0x0C, P, 0x00 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0, 78, 150);
                    for (int i = 0; EEPROM.EEPROMAddress.Profile3Name.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = Name[i + 5];
                        EEPROM.EEPROMAddress.Profile3Name[i] = Name[i + 5];
                    }
                    EEPROM.EEPROMAddress.P3L = Name[4];
                    EEPROM.EEPROMAddress.PL = Name[4];
                    try
                    {
                        ProTextBox.Text = System.Text.Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile3Name).Remove(EEPROM.EEPROMAddress.P3L / 2);
                    }
                    catch (System.SystemException) { }
                    EEPROM.EEPROMAddress.Profile3Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                    for (int i = 0; EEPROM.EEPROMAddress.Profile3Data.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.Profile3Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    }
                }
                else
                {
                    for (int i = 0; EEPROM.EEPROMAddress.Profile3Data.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[i] = EEPROM.EEPROMAddress.Profile3Data[i];
                    }
                    for (int i = 0; EEPROM.EEPROMAddress.Profile3Name.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = EEPROM.EEPROMAddress.Profile3Name[i];
                    }
                    try
                    {
                        ProTextBox.Text = System.Text.Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile3Name).Remove(EEPROM.EEPROMAddress.P3L / 2);
                    }
                    catch (System.SystemException) { }
                }
                break;
            case 0x03:
                if (EEPROM.EEPROMAddress.Profile4Data == null)
                {
                    byte[] Name = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xC4, 0x0C, P, 0x02 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0, 78, 150);
                    EEPROM.EEPROMAddress.ProfileData = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xC4, 0x0C, P, 0x00 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0, 78, 150);
                    for (int i = 0; EEPROM.EEPROMAddress.Profile4Name.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = Name[i + 5];
                        EEPROM.EEPROMAddress.Profile4Name[i] = Name[i + 5];
                    }
                    EEPROM.EEPROMAddress.P4L = Name[4];
                    EEPROM.EEPROMAddress.PL = Name[4];
                    try
                    {
                        ProTextBox.Text = System.Text.Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile4Name).Remove(EEPROM.EEPROMAddress.P4L / 2);
                    }
                    catch (System.SystemException) { }
                    EEPROM.EEPROMAddress.Profile4Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                    for (int i = 0; EEPROM.EEPROMAddress.Profile4Data.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.Profile4Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    }
                }
                else
                {
                    for (int i = 0; EEPROM.EEPROMAddress.Profile4Data.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[i] = EEPROM.EEPROMAddress.Profile4Data[i];
                    }
                    for (int i = 0; EEPROM.EEPROMAddress.Profile4Name.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = EEPROM.EEPROMAddress.Profile4Name[i];
                    }
                    try
                    {
                        ProTextBox.Text = System.Text.Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile4Name).Remove(EEPROM.EEPROMAddress.P4L / 2);
                    }
                    catch (System.SystemException) { }
                }
                break;
            case 0x04:
                if (EEPROM.EEPROMAddress.Profile5Data == null)
                {
                    byte[] Name = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xC4, 0x0C, P, 0x02 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0, 78, 150);
                    EEPROM.EEPROMAddress.ProfileData = MainPage.Functions.HIDSetFeature(new byte[] { 0x00, 0xC4, 0x0C, P, 0x00 }, MainPage.Define.MouseDevice, MainPage.Define.HIDDevice, 78, 5, 0, 78, 150);
                    for (int i = 0; EEPROM.EEPROMAddress.Profile5Name.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = Name[i + 5];
                        EEPROM.EEPROMAddress.Profile5Name[i] = Name[i + 5];
                    }
                    EEPROM.EEPROMAddress.P5L = Name[4];
                    EEPROM.EEPROMAddress.PL = Name[4];
                    try
                    {
                        ProTextBox.Text = System.Text.Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile5Name).Remove(EEPROM.EEPROMAddress.P5L / 2);
                    }
                    catch (System.SystemException) { }
                    EEPROM.EEPROMAddress.Profile5Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                    for (int i = 0; EEPROM.EEPROMAddress.Profile5Data.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.Profile5Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    }
                }
                else
                {
                    for (int i = 0; EEPROM.EEPROMAddress.Profile5Data.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[i] = EEPROM.EEPROMAddress.Profile5Data[i];
                    }
                    for (int i = 0; EEPROM.EEPROMAddress.Profile5Name.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = EEPROM.EEPROMAddress.Profile5Name[i];
                    }
                    try
                    {
                        ProTextBox.Text = System.Text.Encoding.Unicode.GetString(EEPROM.EEPROMAddress.Profile5Name).Remove(EEPROM.EEPROMAddress.P5L / 2);
                    }
                    catch (System.SystemException) { }
                }
                break;
        }
        // Mirrors the loaded name in the list with windowactive off, so this selection neither
        // reloads the file nor writes the device.
        for (int i = 0; ProfileList.Items.Count > i; i++)
        {
            if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text.ToString())
            {
                windowactive = false;
                ProfileList.SelectedIndex = i;
                windowactive = true;
                return;
            }
            if (ProfileList.Items.Count == i + 1)
            {
                ProfileList.SelectedIndex = -1;
            }
        }
    }
    #endregion
    #region VendRead
    /// <summary>
    /// Hook on this window's messages. Only message number 0xFF is examined. Its wParam picks the
    /// action, and digits 2 and 3 of lParam printed as six hex digits carry the value. Example:
    /// lParam 0x000200 prints as "000200", so the value is 0x02. The message is then passed on to
    /// the first owned window. The hook returns zero and leaves handled false, so WPF keeps
    /// processing the message.
    /// </summary>
    IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        if (Msg == 0x00FF)
        {
            // For lParam up to 0xFFFFFF this takes bits 8 to 15; a wider value prints more digits,
            // and Substring then lands on different digits.
            string HexData = string.Format("{0:X6}", (int)lParam);
            int WPara = (int)wParam;
            switch (WPara)
            {
                case 0xA203:
                    this.Cursor = Cursors.Wait;
                    // Profile change: the new index goes into Define, and its radio is checked
                    // while MainG is disabled and the wait cursor is shown.
                    MainPage.Define.NowProfile = System.Convert.ToByte(HexData.Substring(2, 2), 16);
                    this.MainG.IsEnabled = false;
                    switch (MainPage.Define.NowProfile)
                    {
                        case 0x00:
                            Profile1B.IsChecked = true;
                            break;
                        case 0x01:
                            Profile2B.IsChecked = true;
                            break;
                        case 0x02:
                            Profile3B.IsChecked = true;
                            break;
                        case 0x03:
                            Profile4B.IsChecked = true;
                            break;
                        case 0x04:
                            Profile5B.IsChecked = true;
                            break;
                    }
                    this.MainG.IsEnabled = true;
                    this.Cursor = null;
                    break;
                // Values 0 to 3 set ProfileData[7] to 0x40 plus the value; other values leave it
                // unchanged. Only the buffer changes here; nothing is sent or saved.
                case 0xA303:
                   switch (System.Convert.ToByte(HexData.Substring(2, 2), 16))
                   {
                       case 0:
                               EEPROM.EEPROMAddress.ProfileData[7] = 0x40;
                           break;
                       case 1:
                               EEPROM.EEPROMAddress.ProfileData[7] = 0x41;
                           break;
                       case 2:
                               EEPROM.EEPROMAddress.ProfileData[7] = 0x42;
                           break;
                       case 3:
                               EEPROM.EEPROMAddress.ProfileData[7] = 0x43;
                           break;
                   }
                   break;
            }

            // Forwarding lets an open child window get the same notification; with no child the
            // message stops here.
            if (OwnedWindows.Count > 0)
            {
                MainPage.NativeMethods.PostMessage(new WindowInteropHelper(OwnedWindows[0]).Handle, 0xFF, wParam, lParam);
            }
        }
        return IntPtr.Zero;
    }
    #endregion

        #region 按鈕特效

        #region VendRead
        /// <summary>
        /// Runs once the window has a handle. The hook can be attached only then, and the handle is
        /// stored as the VENTUSXHandle value under the GAMING MOUSE key. Apply and OK start
        /// disabled because nothing has been edited yet.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(new HwndSourceHook(WndProc));
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;

            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software", true).CreateSubKey("PelbeRex");
            key = Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).CreateSubKey("GAMING MOUSE");
            // The value is written into the GAMING MOUSE key itself, one level above the per-model
            // subkey the link flags use.
            Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).OpenSubKey("GAMING MOUSE", true).SetValue("VENTUSXHandle", new WindowInteropHelper(this).Handle);
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Closes every owned window so that no dialog outlives this window.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            WindowCollection Child = this.OwnedWindows;
            for (int i = 0; Child.Count > i; i++)
            {
                Child[i].Close();
            }
        }
        #endregion

        /// <summary>
        /// Restores full opacity when no child is open, or when the first child has a DialogResult
        /// set or throws while it is read. It also sets windowactive, so list selections the user
        /// makes after the window shows load and send the profile.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            if (OwnedWindows.Count > 0)
            {
                try
                {
                    if (OwnedWindows[0].DialogResult != null)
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
            windowactive = true;
        }
        #region VendRead
        /// <summary>
        /// Tracks the pointer for the drag check and publishes the window position in Define, where
        /// other windows can read it.
        /// </summary>
        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            WindowMouseXY = System.Windows.Input.Mouse.GetPosition(this);
            MainPage.Define.Top = this.Top;
            MainPage.Define.Left = this.Left;
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Drags only from the title strip: x under 1048 and y under 45, in device-independent
        /// pixels. DragMove throws InvalidOperationException when the left button is no longer
        /// down, and that exception is ignored.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //左鍵按下拖拉視窗
            try
            {
                if (WindowMouseXY.X < 1048 && WindowMouseXY.Y < 45)
                {
                    this.DragMove();
                }
            }
            catch (System.InvalidOperationException) { }
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Marks the press as handled so the routed event stops here instead of reaching handlers
        /// further up, such as the window's drag handler.
        /// </summary>
        private void MouseDownHandle(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        #endregion
        #region VendRead"MouseEnter"
        /// <summary>
        /// Hover handler for B1 to B6: it lights the label and shows the line image for that
        /// button. WU and WD have their own handlers.
        /// </summary>
        private void MButtonEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender,new Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png"), Color1);
            if(((Label)sender).Name == "B1")
            {
                MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonLineB1.png"), Color1);
            }
            else if(((Label)sender).Name == "B2")
            {
                MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonLineB2.png"), Color1);
            }
            else if(((Label)sender).Name == "B3")
            {
                MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonLineB3.png"), Color1);
            }
            else if(((Label)sender).Name == "B4")
            {
                MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonLineB4.png"), Color1);
            }
            else if (((Label)sender).Name == "B5")
            {
                MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonLineB5.png"), Color1);
            }
            else if (((Label)sender).Name == "B6")
            {
                MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonLineB6.png"), Color1);
            }
        }
        #endregion
        #region VendRead"MouseLeave"
        /// <summary>
        /// Clearing MouseLine.Background removes whichever line image the enter handler set.
        /// </summary>
        private void MButtonLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png"), Color1);
            MouseLine.Background = null;
        }
        #endregion
        #region VendRead"MButtomLeftButtonUp"
        /// <summary>
        /// Opens the assignment dialog for the clicked label. The guard counts buttons whose first
        /// two bytes are 0x01 and 0x01, the pair LoadKey labels Click. If the clicked label shows
        /// Language.Text001 and only one such button exists, a popup appears instead and the dialog
        /// does not open.
        /// </summary>
        private void MButtomLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (((Label)sender).Content.ToString() == MainPage.Language.Text001)
            {
                int ActiveCount = 0;
                if (EEPROM.EEPROMAddress.ProfileData[27] == 0x01 && EEPROM.EEPROMAddress.ProfileData[28] == 0x01)
                {
                    ActiveCount++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[32] == 0x01 && EEPROM.EEPROMAddress.ProfileData[33] == 0x01)
                {
                    ActiveCount++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[37] == 0x01 && EEPROM.EEPROMAddress.ProfileData[38] == 0x01)
                {
                    ActiveCount++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[42] == 0x01 && EEPROM.EEPROMAddress.ProfileData[43] == 0x01)
                {
                    ActiveCount++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[47] == 0x01 && EEPROM.EEPROMAddress.ProfileData[48] == 0x01)
                {
                    ActiveCount++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[52] == 0x01 && EEPROM.EEPROMAddress.ProfileData[53] == 0x01)
                {
                    ActiveCount++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[57] == 0x01 && EEPROM.EEPROMAddress.ProfileData[58] == 0x01)
                {
                    ActiveCount++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[62] == 0x01 && EEPROM.EEPROMAddress.ProfileData[63] == 0x01)
                {
                    ActiveCount++;
                }
                if (ActiveCount == 1)
                {
                    MainPage.Functions.ShowPopOneWindow(MainPage.Language.Text106, MainPage.Language.Text101, this);
                    return;
                }
            }
            // The label name maps to the button index 0 to 7 that ButtonAssBackGround receives; an
            // unknown name keeps index 0.
            int index = 0;
            if (((Label)sender).Name == "B1")
            {
                index = 0;
            }
            else if (((Label)sender).Name == "B2")
            {
                index = 1;
            }
            else if (((Label)sender).Name == "B3")
            {
                index = 2;
            }
            else if (((Label)sender).Name == "B4")
            {
                index = 3;
            }
            else if (((Label)sender).Name == "B5")
            {
                index = 4;
            }
            else if (((Label)sender).Name == "B6")
            {
                index = 5;
            }
            else if (((Label)sender).Name == "WU")
            {
                index = 6;
            }
            else if (((Label)sender).Name == "WD")
            {
                index = 7;
            }
            // The dialog receives the shared ProfileData and the index; a true result enables
            // Apply and OK so the change can be written.
            if (MainPage.Functions.ShowWindow(new ButtonAssBackGround(EEPROM.EEPROMAddress.ProfileData, index), this))
            {
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }
            // A dialog may leave MainPage.Define.NowProfile different from NowProfile, for example
            // when WndProc switched profiles while it was open. The radio is then moved and
            // NowProfile synced before the redraw.
            if (NowProfile != MainPage.Define.NowProfile)
            {
                switch (MainPage.Define.NowProfile)
                {
                    case 0: Profile1B.IsChecked = true; break;
                    case 1: Profile2B.IsChecked = true; break;
                    case 2: Profile3B.IsChecked = true; break;
                    case 3: Profile4B.IsChecked = true; break;
                    case 4: Profile5B.IsChecked = true; break;
                }
                NowProfile = MainPage.Define.NowProfile;
            }
            // Labels are redrawn from ProfileData whether or not the dialog changed anything.
            ShowDeviceSetting();
        }
        #endregion
        #region VendRead
        private void WU_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Same pattern as MButtonEnter for the wheel-up label; the line image is drawn only
            // when the sender is WU.
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLUON.png"), Color1);
            if (((Label)sender).Name == "WU")
            {
                MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonLineUp.png"), Color1);
            }
        }
        #endregion
        #region VendRead
        private void WU_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLUOFF.png"), Color1);
            MouseLine.Background = null;
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Wheel-down counterpart of WU_MouseEnter.
        /// </summary>
        private void WD_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLDON.png"), Color1);
            if (((Label)sender).Name == "WD")
            {
                MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonLineDown.png"), Color1);
            }
        }
        #endregion
        #region VendRead
        private void WD_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLDOFF.png"), Color1);
            MouseLine.Background = null;
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Hover images for the title-bar labels, chosen by label name; a name not listed changes
        /// nothing.
        /// </summary>
        private void CloseB_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Label s = (Label)sender;
            if (s.Name == "CloseB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseON.png"), Color1);
            }
            else if (s.Name == "HelpB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/HelpON.png"), Color1);
            }
            else if (s.Name == "WebB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/WebON.png"), Color1);
            }
            else if (s.Name == "RestoreB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/RestoreON.png"), Color1);
            }
            else if (s.Name == "Setting")
            {
                // The Setting label uses shared images from the resource root, not the model
                // folder.
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/Setting_D.png"), Color1);
            }
        }
        #endregion
        #region VendRead
        private void CloseB_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Label s = (Label)sender;
            if (s.Name == "CloseB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseOFF.png"), Color1);
            }
            else if (s.Name == "HelpB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/HelpOFF.png"), Color1);
            }
            else if (s.Name == "WebB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/WebOFF.png"), Color1);
            }
            else if (s.Name == "RestoreB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/RestoreOFF.png"), Color1);
            }
            else if (s.Name == "Setting")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/Setting_N.png"), Color1);
            }
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Opens the Language dialog modally. Setting Lan to -1 and back makes SelectionChanged
        /// fire even when the index ends up the same, so Lan_SelectionChanged applies the texts
        /// again. After OK the index then moves to the language number the dialog stored.
        /// </summary>
        private void Setting_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Language window = new Language();
            window.Owner = this;
            window.ShowDialog();

            if ((bool)window.DialogResult)
            {
                int NowLan = MainPage.Functions.LanNumberReturn();
                int LanIndex = Lan.SelectedIndex;
                Lan.SelectedIndex = -1;
                Lan.SelectedIndex = LanIndex;
                Lan.SelectedIndex = NowLan;
            }
            else
            {
                int LanIndex = Lan.SelectedIndex;
                Lan.SelectedIndex = -1;
                Lan.SelectedIndex = LanIndex;
            }
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Hover images for the file buttons, chosen by label name.
        /// </summary>
        private void FileB_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {    
            Label s = (Label)sender;
            if (s.Name == "FileB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/FileOFF.png"), Color1);
            }
            else if (s.Name == "DeleteB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/deleteON.png"), Color1);
            }
            else if (s.Name == "CopyB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/copyON.png"), Color1);
            }
            else if (s.Name == "ImportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/importON.png"), Color1);
            }
            else if (s.Name == "ExportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/exportON.png"), Color1);
            }
        }
        #endregion
        #region VendRead
        private void FileB_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Label s = (Label)sender;
            if (s.Name == "FileB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/FileON.png"), Color1);
            }
            else if (s.Name == "DeleteB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/deleteOFF.png"), Color1);
            }
            else if (s.Name == "CopyB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/copyOFF.png"), Color1);
            }
            else if (s.Name == "ImportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/importOFF.png"), Color1);
            }
            else if (s.Name == "ExportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/exportOFF.png"), Color1);
            }
        }
        #endregion
        #region VendRead
        private void PerformaceB_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/PerformaceON.png"), Color1);
        }
        #endregion
        #region VendRead
        private void PerformaceB_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/PerformaceOFF.png"), Color1);
        }
        #endregion
        //------------------------
        #region VendRead
        private void Profile1BT_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Shared hover handler. An enable checkbox lights its profile radio, using the
            // BackGround overload without a colour, while Apply, Cancel and OK light themselves.
            Control s = (Control)sender;
            if (s.Name == "Profile1BT")
            {
                MainPage.LabelSet.BackGround(Profile1B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (s.Name == "Profile2BT")
            {
                MainPage.LabelSet.BackGround(Profile2B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (s.Name == "Profile3BT")
            {
                MainPage.LabelSet.BackGround(Profile3B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (s.Name == "Profile4BT")
            {
                MainPage.LabelSet.BackGround(Profile4B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (s.Name == "Profile5BT")
            {
                MainPage.LabelSet.BackGround(Profile5B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            if (s.Name == "ApplyB")
            {
                MainPage.LabelSet.BackGround(ApplyB, new Uri("pack://application:,,,/Resources/VENTUSX/MainApplyON.png"), Color1);
            }
            else if (s.Name == "CancelB")
            {
                MainPage.LabelSet.BackGround(CancelB, new Uri("pack://application:,,,/Resources/VENTUSX/MainCancelON.png"), Color1);
            }
            else if (s.Name == "OKB")
            {
                MainPage.LabelSet.BackGround(OKB, new Uri("pack://application:,,,/Resources/VENTUSX/MainOKON.png"), Color1);
            }
        }
        #endregion
        #region VendRead
        private void Profile1BT_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {   
            Control s = (Control)sender;
            if (s.Name == "Profile1BT")
            {
                MainPage.LabelSet.BackGround(Profile1B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (s.Name == "Profile2BT")
            {
                MainPage.LabelSet.BackGround(Profile2B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (s.Name == "Profile3BT")
            {
                MainPage.LabelSet.BackGround(Profile3B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (s.Name == "Profile4BT")
            {
                MainPage.LabelSet.BackGround(Profile4B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (s.Name == "Profile5BT")
            {
                MainPage.LabelSet.BackGround(Profile5B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            if (s.Name == "ApplyB")
            {
                MainPage.LabelSet.BackGround(ApplyB, new Uri("pack://application:,,,/Resources/VENTUSX/MainApplyOFF.png"), Color1);
            }
            else if (s.Name == "CancelB")
            {
                MainPage.LabelSet.BackGround(CancelB, new Uri("pack://application:,,,/Resources/VENTUSX/MainCancelOFF.png"), Color1);
            }
            else if (s.Name == "OKB")
            {
                MainPage.LabelSet.BackGround(OKB, new Uri("pack://application:,,,/Resources/VENTUSX/MainOKOFF.png"), Color1);
            }
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Hides instead of closing, so the window, its hook and its buffers stay alive and
        /// Window_Closing does not run.
        /// </summary>
        private void CloseB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Hide();
        }
        #endregion
         
        #region VendRead
        /// <summary>
        /// Handles a profile radio being checked. With no unsaved edits it switches only to an
        /// enabled profile, loads it and sends the index to the device; with unsaved edits it warns
        /// and moves the check back. Equal NowProfile and Define.NowProfile mark a user click, and
        /// a difference means the profile changed elsewhere. The closing switch re-checks the radio
        /// of whatever NowProfile ends as, so a refused click does not leave the wrong radio
        /// checked.
        /// </summary>
        private void Profile1B_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            if (ApplyB.IsEnabled == false)
            {
                // NowProfile 5 is the marker set in the warning branch below: this call comes from
                // re-checking the previous radio. Apply is re-enabled so the edits stay pending,
                // NowProfile is restored from Define, and the call returns without loading.
                if (NowProfile == 5)
                {
                    ApplyB.IsEnabled = true;
                    NowProfile = MainPage.Define.NowProfile;
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                    return;
                }
                else if (NowProfile == MainPage.Define.NowProfile)
                {
                    Byte TempValue = 0;
                    if (((RadioButton)sender).Name == "Profile1B")
                    {
                        // Only an enabled profile is switched to. Define, NowProfile and the
                        // buffers are updated first, then 0xC4 0x07 with the new index is sent to
                        // the device.
                        if (Profile1BT.IsChecked.Value)
                        {
                            TempValue = 0;
                            MainPage.Define.NowProfile = 0;
                            NowProfile = TempValue;
                            LoadProfileData(TempValue);
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, TempValue }, MainPage.Define.MouseDevice, 9);
                        }
                        else
                        {
                            // A disabled profile is not switched to; the current profile is
                            // reloaded, and the closing switch puts the check back on its radio.
                            LoadProfileData((Byte)NowProfile);
                        }
                    }
                    else if (((RadioButton)sender).Name == "Profile2B")
                    {
                        if (Profile2BT.IsChecked.Value)
                        {
                            TempValue = 1;
                            MainPage.Define.NowProfile = 1;
                            NowProfile = TempValue;
                            LoadProfileData(TempValue);
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, TempValue }, MainPage.Define.MouseDevice, 9);
                        }
                        else
                        {
                            LoadProfileData((Byte)NowProfile);
                        }
                    }
                    else if (((RadioButton)sender).Name == "Profile3B")
                    {
                        if (Profile3BT.IsChecked.Value)
                        {
                            TempValue = 2;
                            MainPage.Define.NowProfile = 2;
                            NowProfile = TempValue;
                            LoadProfileData(TempValue);
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, TempValue }, MainPage.Define.MouseDevice, 9);
                        }
                        else
                        {
                            LoadProfileData((Byte)NowProfile);
                        }
                    }
                    else if (((RadioButton)sender).Name == "Profile4B")
                    {
                        if (Profile4BT.IsChecked.Value)
                        {
                            TempValue = 3;
                            MainPage.Define.NowProfile = 3;
                            NowProfile = TempValue;
                            LoadProfileData(TempValue);
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, TempValue }, MainPage.Define.MouseDevice, 9);
                        }
                        else
                        {
                            LoadProfileData((Byte)NowProfile);
                        }
                    }
                    else if (((RadioButton)sender).Name == "Profile5B")
                    {
                        if (Profile5BT.IsChecked.Value)
                        {
                            TempValue = 4;
                            MainPage.Define.NowProfile = 4;
                            NowProfile = TempValue;
                            LoadProfileData(TempValue);
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, TempValue }, MainPage.Define.MouseDevice, 9);
                        }
                        else
                        {
                            LoadProfileData((Byte)NowProfile);
                        }
                    }
                }
                else
                {   
                    // Define was changed elsewhere, so this window follows it and loads that
                    // profile.
                    NowProfile = MainPage.Define.NowProfile;
                    LoadProfileData(MainPage.Define.NowProfile);
                }
            }
            else
            {
                // Apply enabled means edits not yet written. On confirmation Apply is turned off
                // so the re-entered call reaches the marker branch, NowProfile is set to 5, and
                // the previous profile's radio is checked again. If the popup returns false,
                // control falls through to the closing switch and redraw.
                if (MainPage.Functions.ShowPopOneWindow("Warning!", "Please save the setting by each individual game profile", this))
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
                    return;
                }
            }
            // Checking a radio that is already checked raises no Checked event in WPF, so this
            // only re-enters the handler when the check has to move.
            switch (NowProfile)
            {
                case 0: Profile1B.IsChecked = true; break;
                case 1: Profile2B.IsChecked = true; break;
                case 2: Profile3B.IsChecked = true; break;
                case 3: Profile4B.IsChecked = true; break;
                case 4: Profile5B.IsChecked = true; break;
            }
            ShowDeviceSetting();
            this.Cursor = null;
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Saves the current profile. It copies ProfileData into this profile's cache, writes the
        /// .pf file, optionally sends each macro assigned to a button, then sends the profile
        /// record to the device. Each report starts with two fixed bytes, the profile index and a
        /// checksum that makes payload plus checksum sum to zero modulo 256. Only the OKB sender
        /// hides the window afterwards. It ends by relisting the files and disabling Apply and OK.
        /// </summary>
        private void WriteProfileData(object sender, bool savemacro)
        {
            this.Cursor = Cursors.Wait;

            // Temp is the 78-byte device report. Its payload, bytes 4 to 77, is copied from
            // ProfileData[4..77] now, and bytes 0 to 3 are filled just before sending, so
            // ProfileData must hold at least 78 bytes.
            byte[] Temp = new byte[78];
            for (int i = 4; i < 78; i++)
            {
                Temp[i] = EEPROM.EEPROMAddress.ProfileData[i];
            }
            // The cache for the current profile must already exist; LoadProfileData creates it the
            // first time the profile is shown.
            if (NowProfile == 0)
            {
                for (int i = 0; EEPROM.EEPROMAddress.ProfileData.Length > i; i++)
                {
                    EEPROM.EEPROMAddress.Profile1Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                }
            }

            if (NowProfile == 1)
            {
                for (int i = 0; EEPROM.EEPROMAddress.ProfileData.Length > i; i++)
                {
                    EEPROM.EEPROMAddress.Profile2Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                }
            }

            if (NowProfile == 2)
            {
                for (int i = 0; EEPROM.EEPROMAddress.ProfileData.Length > i; i++)
                {
                    EEPROM.EEPROMAddress.Profile3Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                }
            }

            if (NowProfile == 3)
            {
                for (int i = 0; EEPROM.EEPROMAddress.ProfileData.Length > i; i++)
                {
                    EEPROM.EEPROMAddress.Profile4Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                }
            }

            if (NowProfile == 4)
            {
                for (int i = 0; EEPROM.EEPROMAddress.ProfileData.Length > i; i++)
                {
                    EEPROM.EEPROMAddress.Profile5Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                }
            }
            
            // File block: ProfileData[4..64], 61 bytes, goes to offsets 6 to 66 of the image.
            for (int i = 6; 67 > i; i++)
            {
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileData[i - 2];
            }
            // The name length byte and the 46-byte name are stored twice: the length at 87 and
            // 134, the name at 88 to 133 and at 135 to 180.
            ProfileAllData[87] = EEPROM.EEPROMAddress.PL;
            ProfileAllData[134] = EEPROM.EEPROMAddress.PL;
            for (int i = 88; 134 > i; i++)
            {
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileName[i - 88];
            }
            for (int i = 135; 181 > i; i++)
            {
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileName[i - 135];
            }
            // Eight macros of 240 bytes each start at offset 181, with macro k at 181 + 240 * (k -
            // 1). Macro 3 fills 661 to 900, and macro 8 ends at 2100, the last byte of the
            // 2101-byte image. Only the first 240 bytes of each 256-byte buffer are stored.
            for (int i = 181; 421 > i; i++)
            {
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileMacro1[i - 181];
            }
            for (int i = 421; 661 > i; i++)
            {
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileMacro2[i - 181 - 240];
            }
            for (int i = 661; 901 > i; i++)
            {
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileMacro3[i - 181 - 480];
            }
            for (int i = 901; 1141 > i; i++)
            {
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileMacro4[i - 181 - 720];
            }
            for (int i = 1141; 1381 > i; i++)
            {
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileMacro5[i - 181 - 960];
            }
            for (int i = 1381; 1621 > i; i++)
            {
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileMacro6[i - 181 - 1200];
            }
            for (int i = 1621; 1861 > i; i++)
            {
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileMacro7[i - 181 - 1440];
            }
            for (int i = 1861; 2101 > i; i++)
            {
                ProfileAllData[i] = EEPROM.EEPROMAddress.ProfileMacro8[i - 181 - 1680];
            }
            // With no list selection, the file is named after the text box. Otherwise it is named
            // after the selected item's ToolTip. WriteAllBytes creates the file or overwrites it.
            if (ProfileList.SelectedIndex < 0)
            {
                System.IO.File.WriteAllBytes(ProfileFolder + ProTextBox.Text + ".pf", ProfileAllData);
            }
            else
            {
                System.IO.File.WriteAllBytes(ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", ProfileAllData);
            }
            
            // Macros are sent only for buttons whose type byte (27, 32, ... 62) is 6, the type
            // LoadKey shows as a macro.
            if (savemacro)
            {
                // Macro report: bytes 0 and 1 fixed, byte 2 the profile, byte 3 the checksum,
                // bytes 4 to 243 the 240 macro bytes. Byte 2 is set once here and reused by every
                // button block below.
                byte[] WriteMacro = new byte[244];
                WriteMacro[0] = 0x04;
                WriteMacro[1] = 0x1A;
                WriteMacro[2] = MainPage.Define.NowProfile;
                byte Checknumber = 0;
                if (EEPROM.EEPROMAddress.ProfileData[27] == 0x06)
                {
                    for (int i = 4; i < 244; i++)
                    {
                        WriteMacro[i] = EEPROM.EEPROMAddress.ProfileMacro1[i - 4];
                    }
                    // Checksum: payload bytes are summed with byte wrap-around, and a non-zero sum
                    // s becomes 256 - s. Example: s = 0x37 gives 0xC9, and 0x37 + 0xC9 = 0x100,
                    // which is 0 in a byte. A zero sum stays 0.
                    for (int i = 4; i < 244; i++)
                    {
                        Checknumber = (byte)(Checknumber + WriteMacro[i]);
                    }
                    if (Convert.ToInt16(Checknumber) != 0)
                    {
                        Checknumber = Convert.ToByte(255 - Checknumber + 1);
                    }
                    WriteMacro[3] = Convert.ToByte(Checknumber);
                    // The macro slot is selected before the data is sent: slot = profile * 8 +
                    // button index. For profile index 2 this block selects slot 16 and the WD
                    // block selects 7 + 16 = 23. A 300 ms pause follows the select.
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0B, (byte)(MainPage.Define.NowProfile * 8), 0x01 }, MainPage.Define.MouseDevice, 9);
                    MainPage.Functions.DelayTime(300);
                    MainPage.Functions.HIDSetFeature(WriteMacro, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, 2053, 4, 1, 2053, 500);
                }
                // Each further block resets bytes 0 and 1 and the checksum, fills the payload from
                // its own macro buffer, and selects its own slot offset.
                if (EEPROM.EEPROMAddress.ProfileData[32] == 0x06)
                {
                    WriteMacro[0] = 0x04;
                    WriteMacro[1] = 0x1A;
                    Checknumber = 0;
                    for (int i = 4; i < 244; i++)
                    {
                        WriteMacro[i] = EEPROM.EEPROMAddress.ProfileMacro2[i - 4];
                    }

                    for (int i = 4; i < 244; i++)
                    {
                        Checknumber = (byte)(Checknumber + WriteMacro[i]);
                    }
                    if (Convert.ToInt16(Checknumber) != 0)
                    {
                        Checknumber = Convert.ToByte(255 - Checknumber + 1);
                    }
                    WriteMacro[3] = Convert.ToByte(Checknumber);
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0B, (byte)(1 + MainPage.Define.NowProfile * 8), 0x01 }, MainPage.Define.MouseDevice, 9);
                    MainPage.Functions.DelayTime(300);
                    MainPage.Functions.HIDSetFeature(WriteMacro, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, 2053, 4, 1, 2053, 500);
                }
                if (EEPROM.EEPROMAddress.ProfileData[37] == 0x06)
                {
                    WriteMacro[0] = 0x04;
                    WriteMacro[1] = 0x1A;
                    Checknumber = 0;
                    for (int i = 4; i < 244; i++)
                    {
                        WriteMacro[i] = EEPROM.EEPROMAddress.ProfileMacro3[i - 4];
                    }

                    for (int i = 4; i < 244; i++)
                    {
                        Checknumber = (byte)(Checknumber + WriteMacro[i]);
                    }
                    if (Convert.ToInt16(Checknumber) != 0)
                    {
                        Checknumber = Convert.ToByte(255 - Checknumber + 1);
                    }
                    WriteMacro[3] = Convert.ToByte(Checknumber);
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0B, (byte)(2 + MainPage.Define.NowProfile * 8), 0x01 }, MainPage.Define.MouseDevice, 9);
                    MainPage.Functions.DelayTime(300);
                    MainPage.Functions.HIDSetFeature(WriteMacro, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, 2053, 4, 1, 2053, 500);
                }
                if (EEPROM.EEPROMAddress.ProfileData[42] == 0x06)
                {
                    WriteMacro[0] = 0x04;
                    WriteMacro[1] = 0x1A;
                    Checknumber = 0;
                    for (int i = 4; i < 244; i++)
                    {
                        WriteMacro[i] = EEPROM.EEPROMAddress.ProfileMacro4[i - 4];
                    }

                    for (int i = 4; i < 244; i++)
                    {
                        Checknumber = (byte)(Checknumber + WriteMacro[i]);
                    }
                    if (Convert.ToInt16(Checknumber) != 0)
                    {
                        Checknumber = Convert.ToByte(255 - Checknumber + 1);
                    }
                    WriteMacro[3] = Convert.ToByte(Checknumber);
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0B, (byte)(3 + MainPage.Define.NowProfile * 8), 0x01 }, MainPage.Define.MouseDevice, 9);
                    MainPage.Functions.DelayTime(300);
                    MainPage.Functions.HIDSetFeature(WriteMacro, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, 2053, 4, 1, 2053, 500);

                }
                if (EEPROM.EEPROMAddress.ProfileData[47] == 0x06)
                {
                    WriteMacro[0] = 0x04;
                    WriteMacro[1] = 0x1A;
                    Checknumber = 0;
                    for (int i = 4; i < 244; i++)
                    {
                        WriteMacro[i] = EEPROM.EEPROMAddress.ProfileMacro5[i - 4];
                    }
                    for (int i = 4; i < 244; i++)
                    {
                        Checknumber = (byte)(Checknumber + WriteMacro[i]);
                    }
                    if (Convert.ToInt16(Checknumber) != 0)
                    {
                        Checknumber = Convert.ToByte(255 - Checknumber + 1);
                    }
                    WriteMacro[3] = Convert.ToByte(Checknumber);
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0B, (byte)(4 + MainPage.Define.NowProfile * 8), 0x01 }, MainPage.Define.MouseDevice, 9);
                    MainPage.Functions.DelayTime(300);
                    MainPage.Functions.HIDSetFeature(WriteMacro, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, 2053, 4, 1, 2053, 500);

                }
                if (EEPROM.EEPROMAddress.ProfileData[52] == 0x06)
                {
                    WriteMacro[0] = 0x04;
                    WriteMacro[1] = 0x1A;
                    Checknumber = 0;
                    for (int i = 4; i < 244; i++)
                    {
                        WriteMacro[i] = EEPROM.EEPROMAddress.ProfileMacro6[i - 4];
                    }
                    for (int i = 4; i < 244; i++)
                    {
                        Checknumber = (byte)(Checknumber + WriteMacro[i]);
                    }
                    if (Convert.ToInt16(Checknumber) != 0)
                    {
                        Checknumber = Convert.ToByte(255 - Checknumber + 1);
                    }
                    WriteMacro[3] = Convert.ToByte(Checknumber);
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0B, (byte)(5 + MainPage.Define.NowProfile * 8), 0x01 }, MainPage.Define.MouseDevice, 9);
                    MainPage.Functions.DelayTime(300);
                    MainPage.Functions.HIDSetFeature(WriteMacro, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, 2053, 4, 1, 2053, 500);

                }
                if (EEPROM.EEPROMAddress.ProfileData[57] == 0x06)
                {
                    WriteMacro[0] = 0x04;
                    WriteMacro[1] = 0x1A;
                    Checknumber = 0;
                    for (int i = 4; i < 244; i++)
                    {
                        WriteMacro[i] = EEPROM.EEPROMAddress.ProfileMacro7[i - 4];
                    }
                    for (int i = 4; i < 244; i++)
                    {
                        Checknumber = (byte)(Checknumber + WriteMacro[i]);
                    }
                    if (Convert.ToInt16(Checknumber) != 0)
                    {
                        Checknumber = Convert.ToByte(255 - Checknumber + 1);
                    }
                    WriteMacro[3] = Convert.ToByte(Checknumber);
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0B, (byte)(6 + MainPage.Define.NowProfile * 8), 0x01 }, MainPage.Define.MouseDevice, 9);
                    MainPage.Functions.DelayTime(300);
                    MainPage.Functions.HIDSetFeature(WriteMacro, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, 2053, 4, 1, 2053, 500);

                }
                if (EEPROM.EEPROMAddress.ProfileData[62] == 0x06)
                {
                    WriteMacro[0] = 0x04;
                    WriteMacro[1] = 0x1A;
                    Checknumber = 0;
                    for (int i = 4; i < 244; i++)
                    {
                        WriteMacro[i] = EEPROM.EEPROMAddress.ProfileMacro8[i - 4];
                    }
                    for (int i = 4; i < 244; i++)
                    {
                        Checknumber = (byte)(Checknumber + WriteMacro[i]);
                    }
                    if (Convert.ToInt16(Checknumber) != 0)
                    {
                        Checknumber = Convert.ToByte(255 - Checknumber + 1);
                    }
                    WriteMacro[3] = Convert.ToByte(Checknumber);
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0B, (byte)(7 + MainPage.Define.NowProfile * 8), 0x01 }, MainPage.Define.MouseDevice, 9);
                    MainPage.Functions.DelayTime(300);
                    MainPage.Functions.HIDSetFeature(WriteMacro, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, 2053, 4, 1, 2053, 500);
                }
            }

            // Profile record report, with the same checksum rule over bytes 4 to 77. Its select
            // command is 0xC4 0x0C with the profile index and 0x01, followed by the same 300 ms
            // pause.
            Temp[0] = 0x05;
            Temp[1] = 0x1A;
            // The record report and its select carry NowProfile, while the macro slots above use
            // MainPage.Define.NowProfile.
            Temp[2] = Convert.ToByte(NowProfile);
            Byte Checknumber1 = 0;
            for (int i = 4; i < 78; i++)
            {
                Checknumber1 = (byte)(Checknumber1 + Temp[i]);
            }
            if (Convert.ToInt16(Checknumber1) != 0)
            {
                Checknumber1 = Convert.ToByte(255 - Checknumber1 + 1);
            }
            Temp[3] = Convert.ToByte(Checknumber1);
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0C, (byte)NowProfile, 0x01 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.DelayTime(300);
            // All three branches send the same report; the OKB branch also hides the window.
            if (((Label)sender).Name == "ApplyB")
            {
                MainPage.Functions.HIDSetFeature(Temp, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, 78, 0, 1, 78, 150);
            }
            else if (((Label)sender).Name == "OKB")
            {
                MainPage.Functions.HIDSetFeature(Temp, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, 78, 0, 1, 78, 150);
                Hide();
            }
            else
            {
                MainPage.Functions.HIDSetFeature(Temp, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, 78, 0, 1, 78, 150);
            }
            // Relisting reselects the entry matching ProTextBox with windowactive off, so the save
            // does not trigger a reload.
            ListProfile();
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;
            this.Cursor = null;
        }
        #endregion


        #region VendRead
        /// <summary>
        /// Apply writes the profile and sends its record but sends no macros.
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            WriteProfileData(sender, false);
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Shared handler for the two mode radios; ShowDeviceSetting attaches it to NormalB.Checked
        /// and BattleB.Checked. Battle sets bytes 23 and 25 to 3 after a confirmation and sends
        /// each byte at once. Normal sets byte 23 to 2 when it is 2 or 3 and byte 25 to 1 when it
        /// is 1 or 3, sending each byte it sets. Example: battle mode (3, 3) becomes (2, 1).
        /// </summary>
        private void BattleB_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (((RadioButton)sender).Name == "BattleB")
            {
                // Nothing is sent when both bytes already hold 3.
                if (EEPROM.EEPROMAddress.ProfileData[23] != 0x03 || EEPROM.EEPROMAddress.ProfileData[25] != 0x03)
                {
                    if (MainPage.Functions.ShowPopWindow("Warning!", "When switched to battle mode, the illumination effects will change according to the clicking frequency", this))
                    {
                        EEPROM.EEPROMAddress.ProfileData[23] = 0x03;
                        EEPROM.EEPROMAddress.ProfileData[25] = 0x03;
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x13, EEPROM.EEPROMAddress.ProfileData[23] }, MainPage.Define.MouseDevice, 9);
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x15, EEPROM.EEPROMAddress.ProfileData[25] }, MainPage.Define.MouseDevice, 9);
                    }
                    else
                    {
                        // Refusing the warning checks NormalB, whose Checked event runs this
                        // handler again, this time through the Normal branch.
                        NormalB.IsChecked = true;
                    }
                }
            }
            else if (((RadioButton)sender).Name == "NormalB")
            {
                if (EEPROM.EEPROMAddress.ProfileData[23] == 0x02 || EEPROM.EEPROMAddress.ProfileData[23] == 0x03)
                {
                    EEPROM.EEPROMAddress.ProfileData[23] = 0x02;
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x13, EEPROM.EEPROMAddress.ProfileData[23] }, MainPage.Define.MouseDevice, 9);
                }
                if (EEPROM.EEPROMAddress.ProfileData[25] == 0x01 || EEPROM.EEPROMAddress.ProfileData[25] == 0x03)
                {
                    EEPROM.EEPROMAddress.ProfileData[25] = 0x01;
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x15, EEPROM.EEPROMAddress.ProfileData[25] }, MainPage.Define.MouseDevice, 9);
                }
            }
            // Apply and OK are enabled on every path, so the file and the full record are written
            // on the next Apply or OK.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Opens LightOption on the shared ProfileData. Afterwards the radio and NowProfile are
        /// synced if Define.NowProfile changed while the dialog was open.
        /// </summary>
        private void LightOptionB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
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
                    case 0: Profile1B.IsChecked = true; break;
                    case 1: Profile2B.IsChecked = true; break;
                    case 2: Profile3B.IsChecked = true; break;
                    case 3: Profile4B.IsChecked = true; break;
                    case 4: Profile5B.IsChecked = true; break;
                }
                NowProfile = MainPage.Define.NowProfile;
            }
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Define.NowProfile is set first so the Performace dialog works on the profile shown here.
        /// </summary>
        private void PerformaceB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MainPage.Define.NowProfile = (Byte)NowProfile;
            if (MainPage.Functions.ShowWindow(new Performace(EEPROM.EEPROMAddress.ProfileData), this))
            {
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }
            if (NowProfile != MainPage.Define.NowProfile)
            {
                switch (MainPage.Define.NowProfile)
                {
                    case 0: Profile1B.IsChecked = true; break;
                    case 1: Profile2B.IsChecked = true; break;
                    case 2: Profile3B.IsChecked = true; break;
                    case 3: Profile4B.IsChecked = true; break;
                    case 4: Profile5B.IsChecked = true; break;
                }
                NowProfile = MainPage.Define.NowProfile;
            }
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Sets the clicked profile's flag in ProfileOFF, sends the whole mask as one byte with
        /// 0xDE 0x18, then sends 0xC4 0x00 0x00 and re-checks the current profile's radio. Example:
        /// "00000101" with Profile2BT checked becomes "00000111", sent as 0x07.
        /// </summary>
        private void Profile1BT_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            Control s = (Control)sender;
            if (s.Name == "Profile1BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 7) + "1";
            }
            else if (s.Name == "Profile2BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 6) + "1" + ProfileOFF.Substring(7, 1);
            }
            else if (s.Name == "Profile3BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 5) + "1" + ProfileOFF.Substring(6, 2);
            }
            else if (s.Name == "Profile4BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 4) + "1" + ProfileOFF.Substring(5, 3);
            }
            else if (s.Name == "Profile5BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 3) + "1" + ProfileOFF.Substring(4, 4);
            }
            // Convert.ToByte with base 2 parses the 8-character string back into the mask byte.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, 0x18, 0x00, Convert.ToByte(ProfileOFF, 2) }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
            switchProfile();
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Clears a profile's flag unless it is the last one enabled. The flag is still set when
        /// this runs, so Substring(3, 5) holds all five flags with the clicked one as "1". Removing
        /// every "1" leaves more than 3 characters only when at most one flag is set. Example:
        /// "00000001" and Profile1BT give "00001", four zeros, so the box is checked again and
        /// nothing is sent.
        /// </summary>
        private void Profile1BT_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            CheckBox s = (CheckBox)sender;
            if (ProfileOFF.Substring(3, 5).Replace("1", "").Length > 3)
            {
                s.IsChecked = true;
                return;
            }
            else
            {
                if (s.Name == "Profile1BT")
                {
                    ProfileOFF = ProfileOFF.Substring(0, 7) + "0";
                }
                else if (s.Name == "Profile2BT")
                {
                    ProfileOFF = ProfileOFF.Substring(0, 6) + "0" + ProfileOFF.Substring(7, 1);
                }
                else if (s.Name == "Profile3BT")
                {
                    ProfileOFF = ProfileOFF.Substring(0, 5) + "0" + ProfileOFF.Substring(6, 2);
                }
                else if (s.Name == "Profile4BT")
                {
                    ProfileOFF = ProfileOFF.Substring(0, 4) + "0" + ProfileOFF.Substring(5, 3);
                }
                else if (s.Name == "Profile5BT")
                {
                    ProfileOFF = ProfileOFF.Substring(0, 3) + "0" + ProfileOFF.Substring(4, 4);
                }
            }
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, 0x18, 0x00, Convert.ToByte(ProfileOFF, 2) }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
            // If the profile just disabled is the one shown, the first enabled profile in order 1
            // to 5 is switched to by checking its radio.
            if (Profile1BT.IsChecked.Value == false && NowProfile == 0)
            {
                if (Profile2BT.IsChecked.Value == true)
                {
                    Profile2B.IsChecked = true;
                }
                else if (Profile3BT.IsChecked.Value == true)
                {
                    Profile3B.IsChecked = true;
                }
                else if (Profile4BT.IsChecked.Value == true)
                {
                    Profile4B.IsChecked = true;
                }
                else if (Profile5BT.IsChecked.Value == true)
                {
                    Profile5B.IsChecked = true;
                }
            }
            else if (Profile2BT.IsChecked.Value == false && NowProfile == 1)
            {
                if (Profile1BT.IsChecked.Value == true)
                {
                    Profile1B.IsChecked = true;
                }
                else if (Profile3BT.IsChecked.Value == true)
                {
                    Profile3B.IsChecked = true;
                }
                else if (Profile4BT.IsChecked.Value == true)
                {
                    Profile4B.IsChecked = true;
                }
                else if (Profile5BT.IsChecked.Value == true)
                {
                    Profile5B.IsChecked = true;
                }
            }
            else if (Profile3BT.IsChecked.Value == false && NowProfile == 2)
            {
                if (Profile1BT.IsChecked.Value == true)
                {
                    Profile1B.IsChecked = true;
                }
                else if (Profile2BT.IsChecked.Value == true)
                {
                    Profile2B.IsChecked = true;
                }
                else if (Profile4BT.IsChecked.Value == true)
                {
                    Profile4B.IsChecked = true;
                }
                else if (Profile5BT.IsChecked.Value == true)
                {
                    Profile5B.IsChecked = true;
                }
            }
            else if (Profile4BT.IsChecked.Value == false && NowProfile == 3)
            {
                if (Profile1BT.IsChecked.Value == true)
                {
                    Profile1B.IsChecked = true;
                }
                else if (Profile2BT.IsChecked.Value == true)
                {
                    Profile2B.IsChecked = true;
                }
                else if (Profile3BT.IsChecked.Value == true)
                {
                    Profile3B.IsChecked = true;
                }
                else if (Profile5BT.IsChecked.Value == true)
                {
                    Profile5B.IsChecked = true;
                }
            }
            else if (Profile5BT.IsChecked.Value == false && NowProfile == 4)
            {
                if (Profile1BT.IsChecked.Value == true)
                {
                    Profile1B.IsChecked = true;
                }
                else if (Profile2BT.IsChecked.Value == true)
                {
                    Profile2B.IsChecked = true;
                }
                else if (Profile3BT.IsChecked.Value == true)
                {
                    Profile3B.IsChecked = true;
                }
                else if (Profile4BT.IsChecked.Value == true)
                {
                    Profile4B.IsChecked = true;
                }
            }
        }
        #endregion

        #region VendRead
        /// <summary>
        /// Opens a help page from a path under the program folder; a missing file or missing
        /// handler throws a SystemException, which is ignored.
        /// </summary>
        private void HelpB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                Process.Start(System.Windows.Forms.Application.StartupPath + @"\VENTUS X\Help\QIG_en.html");
            }
            catch (SystemException) { }
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Opens a fixed web address with the default handler.
        /// </summary>
        private void WebB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://my.vendor.example/");
        }
        #endregion
        #region VendRead
        /// <summary>
        /// After confirmation, overwrites ProfileData[4..64] and this profile's cache with the
        /// first 61 bytes of the Restore resource, the same range WriteProfileData stores in the
        /// file. It then saves and sends the record as Apply does, without macros, sends 0xC4 0x00
        /// and redraws. Bytes from 65 on keep their values.
        /// </summary>
        private void RestoreB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (MainPage.Functions.ShowPopWindow("Warning!", "Press ''OK'' and the device will be reset to the original default, all settings will be lost", this))
            {
                this.Cursor = Cursors.Wait;
                int TSelectProfile = NowProfile;
                switch (TSelectProfile)
                {
                    case 0:
                        for (int i = 4; i < 65; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = Properties.Resources.Restore[i - 4];
                            EEPROM.EEPROMAddress.Profile1Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                        }
                        break;
                    case 1:
                        for (int i = 4; i < 65; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = Properties.Resources.Restore[i - 4];
                            EEPROM.EEPROMAddress.Profile2Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                        }
                        break;
                    case 2:
                        for (int i = 4; i < 65; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = Properties.Resources.Restore[i - 4];
                            EEPROM.EEPROMAddress.Profile3Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                        }
                        break;
                    case 3:
                        for (int i = 4; i < 65; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = Properties.Resources.Restore[i - 4];
                            EEPROM.EEPROMAddress.Profile4Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                        }
                        break;
                    case 4:
                        for (int i = 4; i < 65; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = Properties.Resources.Restore[i - 4];
                            EEPROM.EEPROMAddress.Profile5Data[i] = EEPROM.EEPROMAddress.ProfileData[i];
                        }
                        break;
                }
                // ApplyB is passed as the sender so WriteProfileData sends the record without
                // hiding the window.
                WriteProfileData(ApplyB, false);
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x00 }, MainPage.Define.MouseDevice, 9);
                ShowDeviceSetting();
                this.Cursor = null;
            }
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Lets the user pick an executable for the current profile and stores its file name as
        /// ProfileNLinkName under this model's registry key; a cancelled dialog stores an empty
        /// name. The IsChecked pairs below change LinkB in both directions, so its Checked or
        /// Unchecked event fires even when LinkB already had the final value.
        /// </summary>
        private void LinkToPB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software", true);
            key = key.CreateSubKey("PelbeRex");

            key = Registry.CurrentUser.OpenSubKey("Software", true);
            key = key.OpenSubKey("PelbeRex", true);
            key = key.CreateSubKey("GAMING MOUSE");

            key = Registry.CurrentUser.OpenSubKey("Software", true);
            key = key.OpenSubKey("PelbeRex", true);
            key = key.OpenSubKey("GAMING MOUSE", true);
            key = key.CreateSubKey(MainPage.Define.ModelName);

            key = Registry.CurrentUser.OpenSubKey("Software", true);
            key = key.OpenSubKey("PelbeRex", true);
            key = key.OpenSubKey("GAMING MOUSE", true);
            key = key.OpenSubKey(MainPage.Define.ModelName, true);
            // With true, SelectLinkFile fills slots 2 and 3 only; slot 2 is the bare file name.
            string[] FileInfo = MainPage.WinFormControls.SelectLinkFile(true);
            switch (NowProfile)
            {
                case 0:
                    key.SetValue("Profile0LinkName", FileInfo[2]);
                    break;
                case 1:
                    key.SetValue("Profile1LinkName", FileInfo[2]);
                    break;
                case 2:
                    key.SetValue("Profile2LinkName", FileInfo[2]);
                    break;
                case 3:
                    key.SetValue("Profile3LinkName", FileInfo[2]);
                    break;
                case 4:
                    key.SetValue("Profile4LinkName", FileInfo[2]);
                    break;
            }
            // An empty name ends with LinkB unchecked, so the link is recorded as off.
            if (FileInfo[2] == "")
            {
                this.LinkB.IsChecked = true;
                this.LinkB.IsChecked = false;
                return;
            }
            this.LinkB.IsChecked = false;
            this.LinkB.IsChecked = true;
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Copies the selected profile file to a path chosen in a save dialog, overwriting any file
        /// there. With no entries or no selection it returns without copying, and copy failures,
        /// such as an empty path from a cancelled dialog, are ignored.
        /// </summary>
        private void ExportB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog SaveFileD = new Microsoft.Win32.SaveFileDialog();
            SaveFileD.FileName = "";
            SaveFileD.InitialDirectory = ProfileFolder;
            SaveFileD.Filter = "Profile File(*.Pf)|*.pf";
            SaveFileD.ShowDialog();
            var ControlSecltedProfile = new ComboBoxItem();
            if (ProfileList.Items.Count > 0)
            {
                if (ProfileList.SelectedIndex > -1)
                {
                    ControlSecltedProfile = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                    try
                    {
                        File.Copy(ProfileFolder + ControlSecltedProfile.ToolTip.ToString() + ".pf", SaveFileD.FileName, true);
                    }
                    catch (Exception) { }
                }
                else
                {
                    ControlSecltedProfile = null;
                    return;
                }
            }
            else
            {
                ControlSecltedProfile = null;
                return;
            }
            if (SaveFileD.FileName != string.Empty)
            {
                try
                {
                    File.Copy(ProfileFolder + ControlSecltedProfile.ToolTip.ToString() + ".pf", SaveFileD.FileName, true);
                }
                catch (SystemException) { }
            }
            ControlSecltedProfile = null;
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Copies a chosen .pf into ProfileFolder under its own name, replacing a file with that
        /// name, then selects and loads it. It finally renames the file to the name in ProTextBox
        /// and sends that name, with the same steps as SaveProfileName.
        /// </summary>
        private void ImportB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog OpenFileD = new Microsoft.Win32.OpenFileDialog();
            OpenFileD.FileName = "";
            OpenFileD.InitialDirectory = ProfileFolder;
            OpenFileD.Filter = "Profile File(*.Pf)|*.pf";
            // ShowDialog returns a nullable bool; both false and null end the import.
            if (OpenFileD.ShowDialog() != true)
                return;
            if (OpenFileD.FileName != string.Empty)
            {
                try
                {
                    // Any failed copy is ignored, and the listing below still runs with the chosen
                    // name.
                    File.Copy(OpenFileD.FileName, ProfileFolder + OpenFileD.SafeFileName, true);
                }
                catch (SystemException) { }
            }
            // Reselecting the imported name loads it and writes it to the device once windowactive
            // is true.
            this.ListProfile(OpenFileD.SafeFileName.Replace(".pf", ""));
            this.Cursor = Cursors.Wait;
            // Name bytes are UTF-16. The text box allows at most 14 characters, so at most 28
            // bytes go into the 46-byte buffers. The length byte is characters * 2; for example
            // "Game" gives 8 bytes and length 8.
            byte[] ProTempByte = System.Text.Encoding.Unicode.GetBytes(ProTextBox.Text);
            EEPROM.EEPROMAddress.ProfileName = new byte[46];
            byte[] WriteData = new byte[78];
            switch (NowProfile)
            {
                case 0:
                    EEPROM.EEPROMAddress.P1L = (byte)(ProTextBox.Text.Length * 2);
                    WriteData[4] = EEPROM.EEPROMAddress.P1L;
                    EEPROM.EEPROMAddress.Profile1Name = new byte[46];
                    for (int i = 0; ProTempByte.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = ProTempByte[i];
                        EEPROM.EEPROMAddress.Profile1Name[i] = ProTempByte[i];
                    }
                    break;
                case 1:
                    EEPROM.EEPROMAddress.P2L = (byte)(ProTextBox.Text.Length * 2);
                    WriteData[4] = EEPROM.EEPROMAddress.P2L;
                    EEPROM.EEPROMAddress.Profile2Name = new byte[46];
                    for (int i = 0; ProTempByte.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = ProTempByte[i];
                        EEPROM.EEPROMAddress.Profile2Name[i] = ProTempByte[i];
                    }
                    break;
                case 2:
                    EEPROM.EEPROMAddress.P3L = (byte)(ProTextBox.Text.Length * 2);
                    WriteData[4] = EEPROM.EEPROMAddress.P3L;
                    EEPROM.EEPROMAddress.Profile3Name = new byte[46];
                    for (int i = 0; ProTempByte.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = ProTempByte[i];
                        EEPROM.EEPROMAddress.Profile3Name[i] = ProTempByte[i];
                    }
                    break;
                case 3:
                    EEPROM.EEPROMAddress.P4L = (byte)(ProTextBox.Text.Length * 2);
                    WriteData[4] = EEPROM.EEPROMAddress.P4L;
                    EEPROM.EEPROMAddress.Profile4Name = new byte[46];
                    for (int i = 0; ProTempByte.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = ProTempByte[i];
                        EEPROM.EEPROMAddress.Profile4Name[i] = ProTempByte[i];
                    }
                    break;
                case 4:
                    EEPROM.EEPROMAddress.P5L = (byte)(ProTextBox.Text.Length * 2);
                    WriteData[4] = EEPROM.EEPROMAddress.P5L;
                    EEPROM.EEPROMAddress.Profile5Name = new byte[46];
                    for (int i = 0; ProTempByte.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = ProTempByte[i];
                        EEPROM.EEPROMAddress.Profile5Name[i] = ProTempByte[i];
                    }
                    break;
            }
            EEPROM.EEPROMAddress.PL = WriteData[4];
            // The selected file gets the new length at 87 and 134 and the name at 88 and 135, and
            // is then renamed after the text box.
            if (ProfileList.SelectedIndex > -1)
            {
                byte[] ReadALLData = System.IO.File.ReadAllBytes(ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                ReadALLData[87] = EEPROM.EEPROMAddress.PL;
                ReadALLData[134] = EEPROM.EEPROMAddress.PL;
                for (int i = 0; 46 > i; i++)
                {
                    ReadALLData[i + 135] = EEPROM.EEPROMAddress.ProfileName[i];
                    ReadALLData[i + 88] = EEPROM.EEPROMAddress.ProfileName[i];
                }
                System.IO.File.WriteAllBytes(ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", ReadALLData);
                System.IO.File.Move(ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", ProfileFolder + ProTextBox.Text + ".pf");


            }
            for (int i = 0; i < 46; i++)
            {
                WriteData[i + 5] = EEPROM.EEPROMAddress.ProfileName[i];
            }
            // Name report: fixed bytes 0 and 1, profile at 2, checksum at 3, length at 4 and name
            // at 5 to 50. The select command with subcode 0x03 goes first, with no pause between
            // the two.
            WriteData[0] = 0x06;
            WriteData[1] = 0x1A;
            WriteData[2] = (byte)NowProfile;
            Byte Checknumber1 = 0;
            for (int i = 4; i < 78; i++)
            {
                Checknumber1 = (byte)(Checknumber1 + WriteData[i]);
            }
            if (Convert.ToInt16(Checknumber1) != 0)
            {
                Checknumber1 = Convert.ToByte(255 - Checknumber1 + 1);
            }
            WriteData[3] = Convert.ToByte(Checknumber1);
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0C, (byte)NowProfile, 0x03 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.HIDSetFeature(WriteData, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, 78, 0, 1, 78, 150);
        }
        #endregion
        #region VendRead
        /// <summary>
        /// FileName holds the path without its extension. Copies it + Extension to the first free
        /// "_N" name. For example, for "Game" it tries Game_1.pf, then Game_2.pf, and so on.
        /// </summary>
        private void CopyFile(string FileName, int FileCount, string Extension)
        {
            if (System.IO.File.Exists(FileName + "_" + FileCount + Extension))
            {
                FileCount = FileCount + 1;
                CopyFile(FileName, FileCount, ".pf");
            }
            else
            {
                System.IO.File.Copy(FileName + Extension, FileName + "_" + FileCount + Extension);
            }
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Copies the selected file to the next free "_N" name. A name containing "_" is cut at the
        /// first "_", and numbering continues from that base if its file exists. Example: selecting
        /// "Game_1" with Game.pf present tries Game_1, Game_2 and so on, and copies to the first
        /// missing name.
        /// </summary>
        private void CopyB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (ProfileList.Items.Count > 0)
            {
                if (ProfileList.SelectedIndex > -1)
                {
                    var ControlSecltedProfile = new ComboBoxItem();
                    ControlSecltedProfile = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                    try
                    {
                        // A name without "_" makes IndexOf return -1, Remove throws, and the catch
                        // lets CopyFile number from the full name instead, for example Game to
                        // Game_1.
                        string Base = ProfileFolder + ControlSecltedProfile.ToolTip.ToString().Remove(ControlSecltedProfile.ToolTip.ToString().IndexOf("_"));
                        // When the cut base has no file of its own, the full name is used as the
                        // base, so "Game_1" alone yields Game_1_1.
                        if (!System.IO.File.Exists(Base + ".pf")) Base = ProfileFolder + ControlSecltedProfile.ToolTip;
                        int N = 1;
                        while (System.IO.File.Exists(Base + "_" + N + ".pf")) N++;
                        System.IO.File.Copy(ProfileFolder + ControlSecltedProfile.ToolTip + ".pf", Base + "_" + N + ".pf");
                    }
                    catch (SystemException)
                    {
                        CopyFile(ProfileFolder + ControlSecltedProfile.ToolTip, 1, ".pf");
                    }
                    // Relisting keeps the selection on the entry matching ProTextBox, so the copy
                    // is listed but not loaded.
                    ListProfile();
                    ControlSecltedProfile = null;
                }
            }
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Deletes the selected file only while at least two entries exist, so this button does not
        /// remove the last entry. After relisting, index 0 is selected without lowering
        /// windowactive, so the first file is loaded and sent to the device.
        /// </summary>
        private void DeleteB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (ProfileList.Items.Count > 1)
            {
                if (ProfileList.SelectedIndex > -1)
                {
                    var ControlSecltedProfile = new ComboBoxItem();
                    ControlSecltedProfile = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                    System.IO.File.Delete(ProfileFolder + ControlSecltedProfile.ToolTip + ".pf");
                    ListProfile();
                    ControlSecltedProfile = null;
                    ProfileList.SelectedIndex = 0;
                }
            }
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Next numeric suffix NewFile tries after a name clash; the value is kept between calls.
        /// </summary>
        int filecount = 1;
        /// <summary>
        /// Creates FileFloder\FileName+FileCount+FileExtension from the File bytes with a fresh
        /// name block. FileMode.CreateNew throws IOException when the file exists, and the catch
        /// retries with a two-digit suffix up to 99, then stops without creating a file. An empty
        /// FileCount tries the current filecount; otherwise filecount is raised first. Example:
        /// with filecount 1 and Profile#01.pf present, FileB's call fails on Profile#01 and creates
        /// Profile#02.
        /// </summary>
        private void NewFile(string FileExtension, byte[] File, string FileFloder, string FileName, string FileCount)
        {
            try
            {
                FileStream ins = new FileStream(FileFloder + "\\" + FileName + FileCount + FileExtension, FileMode.CreateNew);
                // Once a "01" name is created, filecount returns to 1, so a later clash starts
                // counting from 02 again.
                if (FileCount == "01")
                {
                    filecount = 1;
                }
                using (BinaryWriter writer = new BinaryWriter(ins))
                {
                    // Name block: [0] gets TempPName.Length * 2 and [1] onward the UTF-16 bytes of
                    // FileName + FileCount. Its first 46 bytes are written at 87 and again at 134,
                    // the offsets WriteProfileData and the rename code use for the length and the
                    // name.
                    byte[] TempPName = System.Text.Encoding.Unicode.GetBytes(FileName + FileCount);
                    byte[] TempPName1 = new byte[47];
                    TempPName1[0] = (byte)(TempPName.Length * 2);
                    for (int i = 1; TempPName.Length + 1 > i; i++)
                    {
                        TempPName1[i] = TempPName[i - 1];
                    }
                    for (int i = 0; 46 > i; i++)
                    {
                        File[i + 134] = TempPName1[i];
                        File[i + 87] = TempPName1[i];
                    }
                    // Bytes are written one at a time through BaseStream. Closing the writer also
                    // closes the FileStream it wraps.
                    for (int i = 0; File.Length > i; i++)
                    {
                        writer.BaseStream.WriteByte(File[i]);
                    }
                    writer.Close();
                }
                ins.Dispose();
            }
            catch (System.IO.IOException)
            {
                // The first clash on a plain name moves to the numbered form with the current
                // filecount.
                if (FileCount == "")
                {
                    NewFile(FileExtension, File, FileFloder, FileName, string.Format("{0:00}", (filecount)));
                }
                else
                {
                    filecount++;
                    if (filecount < 100)
                    {
                        NewFile(FileExtension, File, FileFloder, FileName, string.Format("{0:00}", (filecount)));
                    }
                }
            }
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Adds a new profile file built from the Default resource, named Profile# with the next
        /// free two-digit suffix, and relists.
        /// </summary>
        private void FileB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            NewFile(".pf", Properties.Resources.Default, ProfileFolder, "Profile#", "01");
            ListProfile();
            this.Cursor = null;
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Runs only for the Return key. It stores the text-box name as the current profile's name
        /// in the buffers, writes it into the selected file, renames that file after it, sends the
        /// name to the device, and reselects it in the list without loading.
        /// </summary>
        private void SaveProfileName(object sender, string e)
        {
            if (e == "Return")
            {
                this.Cursor = Cursors.Wait;
                // The length byte is characters * 2, the UTF-16 byte count for ordinary
                // characters. With the 14-character limit the bytes fit the 46-byte buffers.
                byte[] ProTempByte = System.Text.Encoding.Unicode.GetBytes(ProTextBox.Text);
                // A fresh buffer clears any bytes left from a longer previous name.
                EEPROM.EEPROMAddress.ProfileName = new byte[46];
                byte[] WriteData = new byte[78];
                switch (NowProfile)
                {
                    case 0:
                        EEPROM.EEPROMAddress.P1L = (byte)(ProTextBox.Text.Length * 2);
                        WriteData[4] = EEPROM.EEPROMAddress.P1L;
                        EEPROM.EEPROMAddress.Profile1Name = new byte[46];
                        for (int i = 0; ProTempByte.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = ProTempByte[i];
                            EEPROM.EEPROMAddress.Profile1Name[i] = ProTempByte[i];
                        }
                        break;
                    case 1:
                        EEPROM.EEPROMAddress.P2L = (byte)(ProTextBox.Text.Length * 2);
                        WriteData[4] = EEPROM.EEPROMAddress.P2L;
                        EEPROM.EEPROMAddress.Profile2Name = new byte[46];
                        for (int i = 0; ProTempByte.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = ProTempByte[i];
                            EEPROM.EEPROMAddress.Profile2Name[i] = ProTempByte[i];
                        }
                        break;
                    case 2:
                        EEPROM.EEPROMAddress.P3L = (byte)(ProTextBox.Text.Length * 2);
                        WriteData[4] = EEPROM.EEPROMAddress.P3L;
                        EEPROM.EEPROMAddress.Profile3Name = new byte[46];
                        for (int i = 0; ProTempByte.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = ProTempByte[i];
                            EEPROM.EEPROMAddress.Profile3Name[i] = ProTempByte[i];
                        }
                        break;
                    case 3:
                        EEPROM.EEPROMAddress.P4L = (byte)(ProTextBox.Text.Length * 2);
                        WriteData[4] = EEPROM.EEPROMAddress.P4L;
                        EEPROM.EEPROMAddress.Profile4Name = new byte[46];
                        for (int i = 0; ProTempByte.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = ProTempByte[i];
                            EEPROM.EEPROMAddress.Profile4Name[i] = ProTempByte[i];
                        }
                        break;
                    case 4:
                        EEPROM.EEPROMAddress.P5L = (byte)(ProTextBox.Text.Length * 2);
                        WriteData[4] = EEPROM.EEPROMAddress.P5L;
                        EEPROM.EEPROMAddress.Profile5Name = new byte[46];
                        for (int i = 0; ProTempByte.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = ProTempByte[i];
                            EEPROM.EEPROMAddress.Profile5Name[i] = ProTempByte[i];
                        }
                        break;
                }
                EEPROM.EEPROMAddress.PL = WriteData[4];
                if (ProfileList.SelectedIndex > -1)
                {
                    byte[] ReadALLData = System.IO.File.ReadAllBytes(ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                    ReadALLData[87] = EEPROM.EEPROMAddress.PL;
                    ReadALLData[134] = EEPROM.EEPROMAddress.PL;
                    for (int i = 0; 46 > i; i++)
                    {
                        ReadALLData[i + 135] = EEPROM.EEPROMAddress.ProfileName[i];
                        ReadALLData[i + 88] = EEPROM.EEPROMAddress.ProfileName[i];
                    }
                    System.IO.File.WriteAllBytes(ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", ReadALLData);
                    // The file is renamed to the name box, so the list entry and the device name
                    // stay the same. Another file that has the new name is replaced, as the other
                    // models' rename does.
                    if (!string.Equals(ProTextBox.Text, ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip.ToString(), StringComparison.OrdinalIgnoreCase))
                        System.IO.File.Delete(ProfileFolder + ProTextBox.Text + ".pf");
                    System.IO.File.Move(ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", ProfileFolder + ProTextBox.Text + ".pf");
                }
                for (int i = 0; i < 46; i++)
                {
                    WriteData[i + 5] = EEPROM.EEPROMAddress.ProfileName[i];
                }
                WriteData[0] = 0x06;
                WriteData[1] = 0x1A;
                WriteData[2] = (byte)NowProfile;
                // Same checksum rule as WriteProfileData, over bytes 4 to 77.
                Byte Checksum = 0;
                for (int i = 4; i < 78; i++)
                {
                    Checksum = (byte)(Checksum + WriteData[i]);
                }
                if (Convert.ToInt16(Checksum) != 0)
                {
                    Checksum = Convert.ToByte(255 - Checksum + 1);
                }
                WriteData[3] = Convert.ToByte(Checksum);
                // Subcode 0x03 selects the name write, and the report follows with no pause.
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0C, (byte)NowProfile, 0x03 }, MainPage.Define.MouseDevice, 9);//setfeature
                MainPage.Functions.HIDSetFeature(WriteData, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, 78, 0, 1, 78, 150);
                // ListProfile already selects the renamed entry. The loop repeats that selection
                // with windowactive off and clears the wait cursor on either exit.
                ListProfile();
                for (int i = 0; ProfileList.Items.Count > i; i++)
                {
                    if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text.ToString())
                    {
                        windowactive = false;
                        ProfileList.SelectedIndex = i;
                        windowactive = true;
                        this.Cursor = null;
                        return;
                    }
                    if (ProfileList.Items.Count == i + 1)
                    {
                        ProfileList.SelectedIndex = -1;
                    }
                }
                this.Cursor = null;
            }
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Passes the key name as text, so SaveProfileName acts only when it is "Return".
        /// </summary>
        private void ProTextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            SaveProfileName(sender, (e.Key).ToString());
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Keeps the name usable as a file name and short enough for the buffers. Only one kind of
        /// character is removed per call, but assigning Text raises TextChanged again, so each
        /// further kind goes on the next pass. Example: "a/b:c" becomes "ab:c", then "abc".
        /// </summary>
        private void ProTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox s = (TextBox)sender;
            if (s.Text.Contains(@"\"))
            {
                s.Text = s.Text.Replace(@"\", "");
            }
            else if (s.Text.Contains(@"/"))
            {
                s.Text = s.Text.Replace(@"/", "");
            }
            else if (s.Text.Contains(@":"))
            {
                s.Text = s.Text.Replace(@":", "");
            }
            else if (s.Text.Contains(@"*"))
            {
                s.Text = s.Text.Replace(@"*", "");
            }
            else if (s.Text.Contains(@"?"))
            {
                s.Text = s.Text.Replace(@"?", "");
            }
            else if (s.Text.Contains(@""""))
            {
                s.Text = s.Text.Replace(@"""", "");
            }
            else if (s.Text.Contains(@"<"))
            {
                s.Text = s.Text.Replace(@"<", "");
            }
            else if (s.Text.Contains(@">"))
            {
                s.Text = s.Text.Replace(@">", "");
            }
            else if (s.Text.Contains(@"|"))
            {
                s.Text = s.Text.Replace(@"|", "");
            }
            // Text of 15 or more characters is cut to 14, which keeps the name at 28 bytes or
            // fewer.
            if (s.Text.Length >= 15)
            {
                s.Text = s.Text.Substring(0, 14);
            }
            // The caret moves to the end after every change, because replacing Text would
            // otherwise reset it.
            s.Select(s.Text.Length, 0);
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Shows the selected entry in ProTextBox. When windowactive is true, it also loads that
        /// file into the shared buffers and the current profile's caches, writes it to the device
        /// with macros, and sends its name. With nothing selected only the list tooltip is cleared.
        /// </summary>
        private void ProfileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The override cursor covers the whole handler and is reset to Arrow at its end.
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;

            if (ProfileList.SelectedIndex > -1)
            {
                // The list tooltip gets the entry's Content, the possibly shortened name.
                // Assigning it to ProTextBox runs ProTextBox_TextChanged, which cuts it to 14
                // characters.
                ProfileList.ToolTip = ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).Content;
                ProTextBox.Text = ProfileList.ToolTip.ToString();
                ProTextBox.ToolTip = ProfileList.ToolTip.ToString();
                if (windowactive == true)
                {
                    // The file is named after the item's ToolTip, which holds the full name.
                    byte[] ReadALLData = System.IO.File.ReadAllBytes(ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                    
                    // Record bytes come from file offset 6: ProfileData[i] = file[i + 2] for i
                    // from 4 to the end of ProfileData.
                    for (int i = 4; EEPROM.EEPROMAddress.ProfileData.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[i] = ReadALLData[6 + (i - 4)];
                    }
                    // Name from offset 88 and macros from 181, the layout WriteProfileData writes.
                    for (int i = 0; EEPROM.EEPROMAddress.ProfileName.Length > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[i] = ReadALLData[88 + i];
                    }
                    for (int i = 181; 421 > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileMacro1[i - 181] = ReadALLData[i];
                    }
                    for (int i = 421; 661 > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileMacro2[i - 181 - 240] = ReadALLData[i];
                    }
                    for (int i = 661; 901 > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileMacro3[i - 181 - 480] = ReadALLData[i];
                    }
                    for (int i = 901; 1141 > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileMacro4[i - 181 - 720] = ReadALLData[i];
                    }
                    for (int i = 1141; 1381 > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileMacro5[i - 181 - 960] = ReadALLData[i];
                    }
                    for (int i = 1381; 1621 > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileMacro6[i - 181 - 1200] = ReadALLData[i];
                    }
                    for (int i = 1621; 1861 > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileMacro7[i - 181 - 1440] = ReadALLData[i];
                    }
                    for (int i = 1861; 2101 > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileMacro8[i - 181 - 1680] = ReadALLData[i];
                    }
                    // The loaded file also replaces the current profile's cached record, length,
                    // name and eight macros, so switching away and back shows the file's values.
                    switch (NowProfile)
                    {
                        case 0:
                            for (int i = 4; EEPROM.EEPROMAddress.Profile1Data.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Data[i] = ReadALLData[6 + (i - 4)];
                            }
                            EEPROM.EEPROMAddress.P1L = ReadALLData[87];
                            for (int i = 0; EEPROM.EEPROMAddress.Profile1Name.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Name[i] = ReadALLData[88 + i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile1Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i];
                            }
                            break;
                        case 1:
                            for (int i = 4; EEPROM.EEPROMAddress.Profile2Data.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Data[i] = ReadALLData[6 + (i - 4)];
                            }
                            EEPROM.EEPROMAddress.P2L = ReadALLData[87];
                            for (int i = 0; EEPROM.EEPROMAddress.Profile2Name.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Name[i] = ReadALLData[88 + i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile2Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i];
                            }
                            break;
                        case 2:
                            for (int i = 4; EEPROM.EEPROMAddress.Profile3Data.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Data[i] = ReadALLData[6 + (i - 4)];
                            }
                            EEPROM.EEPROMAddress.P3L = ReadALLData[87];
                            for (int i = 0; EEPROM.EEPROMAddress.Profile3Name.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Name[i] = ReadALLData[88 + i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile3Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i];
                            }
                            break;
                        case 3:
                            for (int i = 4; EEPROM.EEPROMAddress.Profile4Data.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Data[i] = ReadALLData[6 + (i - 4)];
                            }
                            EEPROM.EEPROMAddress.P4L = ReadALLData[87];
                            for (int i = 0; EEPROM.EEPROMAddress.Profile4Name.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Name[i] = ReadALLData[88 + i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile4Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i];
                            }
                            break;
                        case 4:
                            for (int i = 4; EEPROM.EEPROMAddress.Profile5Data.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Data[i] = ReadALLData[6 + (i - 4)];
                            }
                            EEPROM.EEPROMAddress.P5L = ReadALLData[87];
                            for (int i = 0; EEPROM.EEPROMAddress.Profile5Name.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Name[i] = ReadALLData[88 + i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro1.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Macro1[i] = EEPROM.EEPROMAddress.ProfileMacro1[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro2.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Macro2[i] = EEPROM.EEPROMAddress.ProfileMacro2[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro3.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Macro3[i] = EEPROM.EEPROMAddress.ProfileMacro3[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro4.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Macro4[i] = EEPROM.EEPROMAddress.ProfileMacro4[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro5.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Macro5[i] = EEPROM.EEPROMAddress.ProfileMacro5[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro6.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Macro6[i] = EEPROM.EEPROMAddress.ProfileMacro6[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro7.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Macro7[i] = EEPROM.EEPROMAddress.ProfileMacro7[i];
                            }
                            for (int i = 0; EEPROM.EEPROMAddress.ProfileMacro8.Length > i; i++)
                            {
                                EEPROM.EEPROMAddress.Profile5Macro8[i] = EEPROM.EEPROMAddress.ProfileMacro8[i];
                            }
                            break;
                    }
                    // Saves the loaded data to the file under its ToolTip name and sends the
                    // record and macros. Its ListProfile call reselects with windowactive off, so
                    // this handler does not load again.
                    WriteProfileData(this.ApplyB, true);
                    MainPage.Functions.DelayTime(500);
                    // Calling with "Return" reuses the rename-and-send path. The name box holds the
                    // file name, cut to 14 characters, so that is what the device receives. The
                    // list was re-selected by that text, so a longer file name is left as it is.
                    SaveProfileName(this.ProTextBox, "Return");
                    // 0xC4 0x00 follows the writes, as in RestoreB, and the labels are then
                    // redrawn.
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x00 }, MainPage.Define.MouseDevice, 9);
                    ShowDeviceSetting();
                }
            }
            else
            {
                ProfileList.ToolTip = null;
            }
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
        }
        #endregion
        #region VendRead
        private void MacroP_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.MacroP.Foreground = System.Windows.Media.Brushes.Red;
        }
        #endregion
        #region VendRead
        private void MacroP_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.MacroP.Foreground = System.Windows.Media.Brushes.White;
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Opens the macro page as a child of this window.
        /// </summary>
        private void MacroP_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MacroP.Foreground = System.Windows.Media.Brushes.Red;
            MainPage.Functions.ShowWindow(new MacroPage(), this);
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Records the link as on for the current profile under this model's registry key;
        /// ShowDeviceSetting reads the same value.
        /// </summary>
        private void LinkB_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software", true);
            key = key.CreateSubKey("PelbeRex");

            key = Registry.CurrentUser.OpenSubKey("Software", true);
            key = key.OpenSubKey("PelbeRex", true);
            key = key.CreateSubKey("GAMING MOUSE");

            key = Registry.CurrentUser.OpenSubKey("Software", true);
            key = key.OpenSubKey("PelbeRex", true);
            key = key.OpenSubKey("GAMING MOUSE", true);
            key = key.CreateSubKey(MainPage.Define.ModelName);

            key = Registry.CurrentUser.OpenSubKey("Software", true);
            key = key.OpenSubKey("PelbeRex", true);
            key = key.OpenSubKey("GAMING MOUSE", true);
            key = key.OpenSubKey(MainPage.Define.ModelName, true);
            switch (NowProfile)
            {
                case 0:
                    key.SetValue("Profile0LinkON", "TRUE");
                    break;
                case 1:
                    key.SetValue("Profile1LinkON", "TRUE");
                    break;
                case 2:
                    key.SetValue("Profile2LinkON", "TRUE");
                    break;
                case 3:
                    key.SetValue("Profile3LinkON", "TRUE");
                    break;
                case 4:
                    key.SetValue("Profile4LinkON", "TRUE");
                    break;
            }
        }
        #endregion
        #region VendRead
        /// <summary>
        /// Records the link as off for the current profile, in the same value LinkB_Checked writes.
        /// </summary>
        private void LinkB_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software", true);
            key = key.CreateSubKey("PelbeRex");

            key = Registry.CurrentUser.OpenSubKey("Software", true);
            key = key.OpenSubKey("PelbeRex", true);
            key = key.CreateSubKey("GAMING MOUSE");

            key = Registry.CurrentUser.OpenSubKey("Software", true);
            key = key.OpenSubKey("PelbeRex", true);
            key = key.OpenSubKey("GAMING MOUSE", true);
            key = key.CreateSubKey(MainPage.Define.ModelName);

            key = Registry.CurrentUser.OpenSubKey("Software", true);
            key = key.OpenSubKey("PelbeRex", true);
            key = key.OpenSubKey("GAMING MOUSE", true);
            key = key.OpenSubKey(MainPage.Define.ModelName, true);
            switch (NowProfile)
            {
                case 0:
                    key.SetValue("Profile0LinkON", "FALSE");
                    break;
                case 1:
                    key.SetValue("Profile1LinkON", "FALSE");
                    break;
                case 2:
                    key.SetValue("Profile2LinkON", "FALSE");
                    break;
                case 3:
                    key.SetValue("Profile3LinkON", "FALSE");
                    break;
                case 4:
                    key.SetValue("Profile4LinkON", "FALSE");
                    break;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Dims the window while a child window is open; Window_Activated restores it.
        /// </summary>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            if (OwnedWindows.Count > 0)
            {
                this.Opacity = MainPage.Define.Opacity;
            }
        }



        #region Lan_Main
        /// <summary>
        /// Applies the chosen language by Windows locale identifier, then translates the main
        /// window's menu texts and this window's elements again. LanNumber is read before
        /// LanguageSelect, so the EX calls get the previous language number. Index -1, or any index
        /// above 13, selects no language but still runs the translation calls.
        /// </summary>
        private void Lan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int LanNumber = MainPage.Language.LanguageReturn();

            switch (Lan.SelectedIndex)
            {
                case 0://English(UnitedStates)
                    MainPage.Language.LanguageSelect(1033, false);
                    break;
                case 1:; //Русский//Russian(Russia)
                    MainPage.Language.LanguageSelect(1049, false);
                    break;
                case 2://deutsch//German(Germany)
                    MainPage.Language.LanguageSelect(1031, false);
                    break;
                case 3://Francais//French(France)
                    MainPage.Language.LanguageSelect(1036, false);
                    break;
                case 4://Spanish(Spain)
                    MainPage.Language.LanguageSelect(3082, false);
                    break;
                case 5://Cesky//Czech(Czech Republic)
                    MainPage.Language.LanguageSelect(1029, false);
                    break;
                case 6://Polish(Poland)
                    MainPage.Language.LanguageSelect(1045, false);
                    break;
                case 7://Thai(Thailand)
                    MainPage.Language.LanguageSelect(1054, false);
                    break;
                case 8://Turkce(Turkey)
                    MainPage.Language.LanguageSelect(1055, false);
                    break;
                case 9://Portuguese(Portugal)
                    MainPage.Language.LanguageSelect(2070, false);
                    break;
                case 10://繁體中文(Taiwan)
                    MainPage.Language.LanguageSelect(1028, false);
                    break;
                case 11://简体中文(PRC)
                    MainPage.Language.LanguageSelect(2052, false);
                    break;
                case 12://日本語(Japan)
                    MainPage.Language.LanguageSelect(1041, false);
                    break;
                case 13://한국어(Korea)
                    MainPage.Language.LanguageSelect(1042, false);
                    break;
            }

            MainWindow.OSD.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.OSD.Text, LanNumber);
            MainWindow.AppStart.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.AppStart.Text, LanNumber);
            MainWindow.Exit.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Exit.Text, LanNumber);
            MainWindow.Web.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Web.Text, LanNumber);
            MainPage.Language.SetTextEX(this.MainG.Children, LanNumber);
        }
        #endregion
        #region VendRead

        /// <summary>
        /// Starts the helper program from the program folder once. P stays set while it runs, so
        /// further clicks do nothing. EnableRaisingEvents is required for Exited to fire, and
        /// Process_Exited clears P.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button sclick = (Button)sender;
            if (sclick.Name == "FP")
            {
                if (P == null)
                {
                    P = new System.Diagnostics.Process();
                    ProcessStartInfo info = new ProcessStartInfo();
                    info.FileName = System.Windows.Forms.Application.StartupPath + @"\PLUS+\PelbeRex PLUS+.exe";
                    info.WorkingDirectory = System.Windows.Forms.Application.StartupPath + @"\PLUS+\";
                    info.CreateNoWindow = true;
                    P.EnableRaisingEvents = true;
                    P.StartInfo = info;
                    P.Exited += new EventHandler(Process_Exited);
                    P.Start();
                }
            }
        }

        /// <summary>
        /// Releases the process handle and clears P so the next click can start the helper again.
        /// </summary>
        private void Process_Exited(object sender, EventArgs e)
        {
            P.Close(); 
            P = null;
        }
        #endregion
    }
}
