/*
 * Code-behind for a mouse settings window. It mirrors five device profiles and their macro slots
 * in the shared EEPROM.EEPROMAddress.ProfileData buffer, shows each button's assignment, and
 * writes changes back through HID feature reports. The constructor reads the active profile and
 * the enabled-profile mask, then starts a worker thread (LoadProfileData) that fills ProfileData
 * and its shadow ProfileDataTemp while a DispatcherTimer animates a loader. Edits made in child
 * dialogs land in ProfileData, and WriteProfileData sends only the bytes that differ from the
 * shadow, then saves the current profile as a .pf file. Profile files are listed, renamed, copied,
 * imported and exported, and per-profile link flags live in the current user's registry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Interop;

namespace PritaTix.WindowControl.VENTUSXOP
{
    public partial class VENTUSXOP
    {
        /// <summary>
        /// Size of one profile record and of one macro slot. ProfileData holds five records at
        /// indices 0..1279 (256 × 5), followed by the macro slots, twelve per profile, from index
        /// 1280 onward.
        /// </summary>
        private const int ProfileLength = 256;
        /// <summary>
        /// Offsets, within one profile record, of the five bytes that describe a button. The first
        /// is the function code and the second its value, and all five go to LoadKey as
        /// Data1..Data5. The absolute index adds NowProfile × 256, so B3's function byte for
        /// profile 2 is 89 + 512 = 601.
        /// </summary>
        private int[] B1Byte = { 79, 80, 81, 82, 83 };
        private int[] B2Byte = { 84, 85, 86, 87, 88 };
        private int[] B3Byte = { 89, 90, 91, 92, 93 };
        private int[] B4Byte = { 94, 95, 96, 97, 98 };
        private int[] B5Byte = { 99, 100, 101, 102, 103 };
        private int[] B6Byte = { 104, 105, 106, 107, 108 };
        /// <summary>
        /// B11 and B12 continue the same five-byte layout at 109 and 114 and are handled as button
        /// numbers 6 and 7.
        /// </summary>
        private int[] B11Byte = { 109, 110, 111, 112, 113};
        private int[] B12Byte = { 114, 115, 116, 117, 118 };
        /// <summary>
        /// Eight-character binary form of the enabled-profile mask. Character 7 is bit 0 (profile
        /// 1) and character 3 is bit 4 (profile 5). It is edited as text and turned back into a
        /// byte with Convert.ToByte(..., 2) before it is sent.
        /// </summary>
        private string ProfileOFF = "";
        /// <summary>
        /// Worker that runs LoadProfileData. LIMG_Tick polls its ThreadState to choose between
        /// animating and finishing, and ReadP and the closing handlers abort it.
        /// </summary>
        private System.Threading.Thread ReadWriteThread;

        /// <summary>
        /// 200 ms UI timer that animates the loading image while the worker runs and restores the
        /// window once it has stopped.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer LIMG = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Last mouse position relative to the window, updated on mouse move and checked before a
        /// drag starts.
        /// </summary>
        private Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// White brush passed along with most of the hover images.
        /// </summary>
        private SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));

        private bool windowactive;
        /// <summary>
        /// Set by the worker when it stops, whether by success, early exit or exception. LIMG_Tick
        /// finishes the load only once this is true and the thread is no longer running.
        /// </summary>
        private bool LoadDone;
        /// <summary>
        /// filecount is the name-suffix counter that NewFile keeps across calls. Conuter is the
        /// frame index 0..11 of the loading animation.
        /// </summary>
        private int filecount = 1, Conuter;
        /// <summary>
        /// Last feature-report response, written both by the constructor and by the worker thread.
        /// </summary>
        private byte[] N;
        /// <summary>
        /// 54 bytes from profile offset 25, saved when battle mode is chosen so that switching back
        /// to normal can restore them.
        /// </summary>
        private byte[] Light;
        /// <summary>
        /// Helper process started by Button_Click. It stays non-null while the process runs, so
        /// further clicks start nothing.
        /// </summary>
        private Process P;

        /// <summary>
        /// Order matters here. The EEPROM buffers and folder paths are set before
        /// InitializeComponent, the named controls exist only after it, and the device is read
        /// before the profile checkboxes are set, so their states come from the mouse.
        /// </summary>
        public VENTUSXOP()
        {
            #region Profile init
            // Allocates 45 buffers in five groups of nine, each 256 + 36 bytes, on the shared
            // EEPROM class. They are replaced every time this window is constructed.
            EEPROM.EEPROMAddress.ProfileMacro1 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.ProfileMacro2 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.ProfileMacro3 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.ProfileMacro4 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.ProfileMacro5 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.ProfileMacro6 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.ProfileMacro7 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.ProfileMacro8 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.ProfileMacro9 = new byte[ProfileLength + 36];

            EEPROM.EEPROMAddress.Profile1Macro1 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile1Macro2 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile1Macro3 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile1Macro4 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile1Macro5 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile1Macro6 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile1Macro7 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile1Macro8 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile1Macro9 = new byte[ProfileLength + 36];

            EEPROM.EEPROMAddress.Profile2Macro1 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile2Macro2 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile2Macro3 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile2Macro4 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile2Macro5 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile2Macro6 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile2Macro7 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile2Macro8 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile2Macro9 = new byte[ProfileLength + 36];

            EEPROM.EEPROMAddress.Profile3Macro1 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile3Macro2 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile3Macro3 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile3Macro4 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile3Macro5 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile3Macro6 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile3Macro7 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile3Macro8 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile3Macro9 = new byte[ProfileLength + 36];

            EEPROM.EEPROMAddress.Profile4Macro1 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile4Macro2 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile4Macro3 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile4Macro4 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile4Macro5 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile4Macro6 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile4Macro7 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile4Macro8 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile4Macro9 = new byte[ProfileLength + 36];

            EEPROM.EEPROMAddress.Profile5Macro1 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile5Macro2 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile5Macro3 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile5Macro4 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile5Macro5 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile5Macro6 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile5Macro7 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile5Macro8 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.Profile5Macro9 = new byte[ProfileLength + 36];

            // ModelName is part of both folder paths and the registry key name, so it must be set
            // before those paths and before any registry access.
            MainPage.Define.ModelName = "VENTUSXOP";
            // Both folders sit under the user's Documents folder and end with a backslash, so file
            // names are appended directly.
            MainPage.Define.MacroFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\PelbeRex\\GAMING MOUSE\\" + MainPage.Define.ModelName + "\\Macro\\";
            MainPage.Define.ProfileFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\PelbeRex\\GAMING MOUSE\\" + MainPage.Define.ModelName + "\\Profile\\";
            #endregion


            InitializeComponent();
            // The timer is configured only after InitializeComponent, because its Tick handler
            // draws into the Limg control.
            LIMG.Interval = new TimeSpan(0, 0, 0, 0, 200);
            LIMG.Tick += LIMG_Tick;
            PathUIString();


            MainPage.Define.CommandDelay = 10;
            // Size is 256 × 5 + 2048 × 10 = 21760 bytes: 1280 for the profile records and 20480 of
            // macro space. Both the working copy and the shadow start as 255. Any byte never read
            // from the device is therefore equal in both, and WriteProfileData does not treat it
            // as a change.
            EEPROM.EEPROMAddress.ProfileData = new byte[ProfileLength * 5 + 2048 * 10];
            EEPROM.EEPROMAddress.ProfileDataTemp = new byte[ProfileLength * 5 + 2048 * 10];
            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileData.Length; i++)
            {
                EEPROM.EEPROMAddress.ProfileData[i] = 255;
                EEPROM.EEPROMAddress.ProfileDataTemp[i] = 255;
            }


            // CreateDirectory does nothing when the folder already exists. Calling it here
            // guarantees that the GetFiles calls in ListProfile find a folder.
            Directory.CreateDirectory(MainPage.Define.ProfileFolder);
            Directory.CreateDirectory(MainPage.Define.MacroFolder);

            /*ON the fly ON*/
            MainPage.Functions.SetFeature(new byte[5] { 0, 0xDF, 0x19, 0, 0 }, MainPage.Define.MouseDevice, 9);

            N = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
            // Only the low hex digit of byte 5 is kept. 0x13 formats as "13", Substring(1, 1) is
            // "3", so NowProfile becomes 3.
            MainPage.Define.NowProfile = Convert.ToByte(string.Format("{0:X2}", N[5]).Substring(1, 1), 16);
            /*ON the fly OFF*/
            MainPage.Functions.SetFeature(new byte[5] { 0, 0xDF, 0x18, 0, 0 }, MainPage.Define.MouseDevice, 9);

            N = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
            // Convert.ToString(..., 2) drops leading zeros, so the loop pads the result to eight
            // digits. 0x05 gives "101" and then "00000101", which enables profiles 1 and 3.
            ProfileOFF = Convert.ToString(N[5], 2);
            int count = 0;
            while (ProfileOFF.Length < 8)
            {
                ProfileOFF = "0" + ProfileOFF;
                count++;
            }
            // All five checkboxes share one handler pair. The handlers are detached while the
            // initial states are set, so these assignments send nothing back to the mouse, and
            // they are attached again below.
            Profile1BT.Checked -= Profile1BT_Checked;
            Profile2BT.Checked -= Profile1BT_Checked;
            Profile3BT.Checked -= Profile1BT_Checked;
            Profile4BT.Checked -= Profile1BT_Checked;
            Profile5BT.Checked -= Profile1BT_Checked;

            Profile1BT.Unchecked -= Profile1BT_Unchecked;
            Profile2BT.Unchecked -= Profile1BT_Unchecked;
            Profile3BT.Unchecked -= Profile1BT_Unchecked;
            Profile4BT.Unchecked -= Profile1BT_Unchecked;
            Profile5BT.Unchecked -= Profile1BT_Unchecked;

            // Character 7 is bit 0, so profile 1 reads the rightmost digit and profile 5 reads the
            // fifth digit from the right.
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

            Profile1BT.Checked += Profile1BT_Checked;
            Profile2BT.Checked += Profile1BT_Checked;
            Profile3BT.Checked += Profile1BT_Checked;
            Profile4BT.Checked += Profile1BT_Checked;
            Profile5BT.Checked += Profile1BT_Checked;

            Profile1BT.Unchecked += Profile1BT_Unchecked;
            Profile2BT.Unchecked += Profile1BT_Unchecked;
            Profile3BT.Unchecked += Profile1BT_Unchecked;
            Profile4BT.Unchecked += Profile1BT_Unchecked;
            Profile5BT.Unchecked += Profile1BT_Unchecked;

            // ReadP starts the worker and disables the main grid. The timer started next ends the
            // load, and ListProfile fills the file list while the worker runs.
            ReadP();
            LIMG.Start();
            ListProfile();
        }

        /// <summary>
        /// Selects the index returned by LanNumberReturn in Lan, which raises Lan_SelectionChanged
        /// when the index changes. It then passes the grid's children to the shared PathUIString
        /// helper.
        /// </summary>
        private void PathUIString()
        {
            Lan.SelectedIndex = MainPage.Functions.LanNumberReturn();
            MainPage.Functions.PathUIString(MainG.Children);
        }
        /// <summary>
        /// Rebuilds the profile combo box from every .pf file in the profile folder and its
        /// subfolders. Each item's Content is a shortened display name, and its ToolTip is the full
        /// name relative to the folder, which other handlers use to rebuild the file path. The item
        /// whose Content equals the text box is then selected.
        /// </summary>
        private void ListProfile()
        {
            ProfileList.Items.Clear();
            string[] files = Directory.GetFiles(MainPage.Define.ProfileFolder, "*.pf", System.IO.SearchOption.AllDirectories);
            // With no files the list would be empty, so a Default profile is created from an
            // embedded image and the folder is listed again.
            if (files.Length == 0)
                NewFile(".pf", Properties.Resources.VENTUSXAPDefault, MainPage.Define.ProfileFolder, "Default", "");

            files = Directory.GetFiles(MainPage.Define.ProfileFolder, "*.pf", System.IO.SearchOption.AllDirectories);
            for (int i = 0; files.Length > i; i++)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.VerticalAlignment = VerticalAlignment.Stretch;
                item.HorizontalAlignment = HorizontalAlignment.Stretch;
                item.Width = 190;
                item.Height = 25;
                item.MaxWidth = 190;
                item.MinHeight = 190;
                item.MaxHeight = 25;
                item.MinHeight = 25;

                item.Style = (Style)TryFindResource("TtComboBoxItemII");
                item.FontSize = 14;
                // Removing the folder prefix and the extension turns "...\Profile\Game.pf" into
                // "Game". Doubled backslashes are collapsed first, so the prefix text can match.
                item.Content = MainPage.Functions.SmallerString(files[i].Replace("\\\\", "\\").Replace(MainPage.Define.ProfileFolder, "").Replace(".pf", ""), 28);
                item.ToolTip = files[i].Replace("\\\\", "\\").Replace(MainPage.Define.ProfileFolder, "").Replace(".pf", "");
                ProfileList.Items.Add(item);
                item = null;
            }
            // Setting SelectedIndex raises ProfileList_SelectionChanged, which loads that file
            // into the current profile and writes it to the device. With no match, the last pass
            // sets the index to -1. With an empty list the loop does not run, and the selection
            // stays as the Clear left it.
            for (int i = 0; ProfileList.Items.Count > i; i++)
            {
                if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text.ToString())
                {
                    windowactive = false;
                    ProfileList.SelectedIndex = i;
                    windowactive = true;
                    Mouse.OverrideCursor = Cursors.Arrow;
                    break;
                }
                if (ProfileList.Items.Count == i + 1)
                    ProfileList.SelectedIndex = -1;
            }
        }
        /// <summary>
        /// Same rebuild as ListProfile(), but the entry to select is named by the caller (ImportB
        /// passes the imported file's name) instead of being taken from the text box. The fallback
        /// file uses a different embedded image.
        /// </summary>
        private void ListProfile(string SelectName)//Begin No Select Sroll up
        {
            ProfileList.Items.Clear();
            string[] files = Directory.GetFiles(MainPage.Define.ProfileFolder, "*.pf", System.IO.SearchOption.AllDirectories);
            if (files.Length == 0)
                NewFile(".pf", Properties.Resources.Default1, MainPage.Define.ProfileFolder, "Default", "");

            files = Directory.GetFiles(MainPage.Define.ProfileFolder, "*.pf", System.IO.SearchOption.AllDirectories);
            for (int i = 0; files.Length > i; i++)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.VerticalAlignment = VerticalAlignment.Stretch;
                item.HorizontalAlignment = HorizontalAlignment.Stretch;
                item.Width = 190;
                item.Height = 25;
                item.MaxWidth = 190;
                item.MinHeight = 190;
                item.MaxHeight = 25;
                item.MinHeight = 25;

                item.Style = (Style)TryFindResource("TtComboBoxItemII");
                item.FontSize = 14;
                item.Content = MainPage.Functions.SmallerString(files[i].Replace("\\\\", "\\").Replace(MainPage.Define.ProfileFolder, "").Replace(".pf", ""), 28);
                item.ToolTip = files[i].Replace("\\\\", "\\").Replace(MainPage.Define.ProfileFolder, "").Replace(".pf", "");
                ProfileList.Items.Add(item);
                item = null;
            }
            for (int i = 0; ProfileList.Items.Count > i; i++)
            {
                // Selecting a match raises ProfileList_SelectionChanged and loads that file. If
                // the last item does not match, the selection is cleared.
                if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == SelectName)
                {
                    ProfileList.SelectedIndex = i;
                    break;
                }
                else if (ProfileList.Items.Count == i + 1)
                    ProfileList.SelectedIndex = -1;
            }
        }
        /// <summary>
        /// Checks the radio button for NowProfile. Checking a radio that was not already checked
        /// raises Profile1B_Checked, which reloads that profile; a value outside 0..4 does nothing.
        /// </summary>
        private void switchProfile()
        {
            switch (MainPage.Define.NowProfile)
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
                default: return;
            }
        }
        /// <summary>
        /// Refreshes the window from the working buffer for NowProfile: the normal/battle radio,
        /// the link checkbox from the registry, and the eight button labels through LoadKey, whose
        /// text also becomes each tooltip. Setting LinkB raises LinkB_Checked or LinkB_Unchecked,
        /// which write the same flag back to the registry.
        /// </summary>
        private void ShowDeviceSetting()/*Device Setting*/
        {
            // Profile byte 25 equal to 3 selects battle mode, and any other value selects normal.
            // BattleB_Checked is detached while a radio is set, so a plain refresh neither shows
            // the battle prompt nor changes any bytes.
            if (EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 25] < 3 || EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 25] > 3)/*Normal*/
            {
                NormalB.Checked -= BattleB_Checked;
                NormalB.IsChecked = true;
                NormalB.Checked += BattleB_Checked;
            }
            else if (EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 25] == 3)/*Battle*/
            {
                BattleB.Checked -= BattleB_Checked;
                BattleB.IsChecked = true;
                BattleB.Checked += BattleB_Checked;
            }
            // The key path is built one level at a time: CreateSubKey creates a level if it is
            // missing, and the path is then reopened writable down to the model key. A missing
            // ProfileNLinkON value makes GetValue return null and ToString throw, and the catch
            // clears LinkB.
            try
            {
                RegistryKey rk = Registry.CurrentUser;
                rk = rk.OpenSubKey("Software", true);
                rk = rk.CreateSubKey("PelbeRex");

                rk = Registry.CurrentUser;
                rk = rk.OpenSubKey("Software", true);
                rk = rk.OpenSubKey("PelbeRex", true);
                rk = rk.CreateSubKey("GAMING MOUSE");

                rk = Registry.CurrentUser;
                rk = rk.OpenSubKey("Software", true);
                rk = rk.OpenSubKey("PelbeRex", true);
                rk = rk.OpenSubKey("GAMING MOUSE", true);
                rk = rk.CreateSubKey(MainPage.Define.ModelName);

                rk = Registry.CurrentUser;
                rk = rk.OpenSubKey("Software", true);
                rk = rk.OpenSubKey("PelbeRex", true);
                rk = rk.OpenSubKey("GAMING MOUSE", true);
                rk = rk.OpenSubKey(MainPage.Define.ModelName, true);

                // Value names use the zero-based profile index, so profile 1 reads Profile0LinkON.
                // Only the exact string TRUE checks the box.
                switch (MainPage.Define.NowProfile)
                {
                    case 0:
                        if (rk.GetValue("Profile0LinkON").ToString() == "TRUE")
                            LinkB.IsChecked = true;
                        else
                            LinkB.IsChecked = false;
                        break;
                    case 1:
                        if (rk.GetValue("Profile1LinkON").ToString() == "TRUE")
                            LinkB.IsChecked = true;
                        else
                            LinkB.IsChecked = false;
                        break;
                    case 2:
                        if (rk.GetValue("Profile2LinkON").ToString() == "TRUE")
                            LinkB.IsChecked = true;
                        else
                            LinkB.IsChecked = false;
                        break;
                    case 3:
                        if (rk.GetValue("Profile3LinkON").ToString() == "TRUE")
                            LinkB.IsChecked = true;
                        else
                            LinkB.IsChecked = false;
                        break;
                    case 4:
                        if (rk.GetValue("Profile4LinkON").ToString() == "TRUE")
                            LinkB.IsChecked = true;
                        else
                            LinkB.IsChecked = false;
                        break;
                }
            }
            catch (SystemException) { LinkB.IsChecked = false; }
            // Each label passes its five bytes plus its button number 0..7. LoadKey uses the
            // number to pick the macro slot and the run-app entry.
            B1.Content = LoadKey
                (EEPROM.EEPROMAddress.ProfileData[B1Byte[0] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B1Byte[1] + MainPage.Define.NowProfile * ProfileLength]
                , EEPROM.EEPROMAddress.ProfileData[B1Byte[2] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B1Byte[3] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B1Byte[4] + MainPage.Define.NowProfile * ProfileLength], 0);
            B1.ToolTip = B1.Content;
            B2.Content = LoadKey
                (EEPROM.EEPROMAddress.ProfileData[B2Byte[0] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B2Byte[1] + MainPage.Define.NowProfile * ProfileLength]
                , EEPROM.EEPROMAddress.ProfileData[B2Byte[2] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B2Byte[3] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B2Byte[4] + MainPage.Define.NowProfile * ProfileLength], 1);
            B2.ToolTip = B2.Content;
            B3.Content = LoadKey
                (EEPROM.EEPROMAddress.ProfileData[B3Byte[0] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B3Byte[1] + MainPage.Define.NowProfile * ProfileLength]
                , EEPROM.EEPROMAddress.ProfileData[B3Byte[2] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B3Byte[3] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B3Byte[4] + MainPage.Define.NowProfile * ProfileLength], 2);
            B3.ToolTip = B3.Content;
            B4.Content = LoadKey
                (EEPROM.EEPROMAddress.ProfileData[B4Byte[0] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B4Byte[1] + MainPage.Define.NowProfile * ProfileLength]
                , EEPROM.EEPROMAddress.ProfileData[B4Byte[2] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B4Byte[3] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B4Byte[4] + MainPage.Define.NowProfile * ProfileLength], 3);
            B4.ToolTip = B4.Content;
            B5.Content = LoadKey
                (EEPROM.EEPROMAddress.ProfileData[B5Byte[0] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B5Byte[1] + MainPage.Define.NowProfile * ProfileLength]
                , EEPROM.EEPROMAddress.ProfileData[B5Byte[2] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B5Byte[3] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B5Byte[4] + MainPage.Define.NowProfile * ProfileLength], 4);
            B5.ToolTip = B5.Content;
            B6.Content = LoadKey
                (EEPROM.EEPROMAddress.ProfileData[B6Byte[0] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B6Byte[1] + MainPage.Define.NowProfile * ProfileLength]
                , EEPROM.EEPROMAddress.ProfileData[B6Byte[2] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B6Byte[3] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B6Byte[4] + MainPage.Define.NowProfile * ProfileLength], 5);
            B6.ToolTip = B6.Content;
            B11.Content = LoadKey
                (EEPROM.EEPROMAddress.ProfileData[B11Byte[0] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B11Byte[1] + MainPage.Define.NowProfile * ProfileLength]
                , EEPROM.EEPROMAddress.ProfileData[B11Byte[2] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B11Byte[3] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B11Byte[4] + MainPage.Define.NowProfile * ProfileLength], 6);
            B11.ToolTip = B11.Content;
            B12.Content = LoadKey
                (EEPROM.EEPROMAddress.ProfileData[B12Byte[0] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B12Byte[1] + MainPage.Define.NowProfile * ProfileLength]
                , EEPROM.EEPROMAddress.ProfileData[B12Byte[2] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B12Byte[3] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B12Byte[4] + MainPage.Define.NowProfile * ProfileLength], 7);
            B12.ToolTip = B12.Content;
            // Profile radio and Apply/Cancel/OK tooltips are set again on every refresh, so they
            // follow the current language.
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
        /// Animates while the worker runs. Once the worker has stopped with LoadDone set, it stops
        /// the timer and hands the window back to the user.
        /// </summary>
        private void LIMG_Tick(object sender, EventArgs e)
        {
            if (ReadWriteThread.ThreadState == System.Threading.ThreadState.Running)
            {
                // Conuter steps through twelve frames. Case 11 sets it to -1, so the increment
                // below wraps it back to 0.
                switch (Conuter)
                {
                    case 0:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_1.png", UriKind.RelativeOrAbsolute));
                        break;
                    case 1:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_2.png", UriKind.RelativeOrAbsolute));
                        break;
                    case 2:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_3.png", UriKind.RelativeOrAbsolute));
                        break;
                    case 3:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_4.png", UriKind.RelativeOrAbsolute));
                        break;
                    case 4:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_5.png", UriKind.RelativeOrAbsolute));
                        break;
                    case 5:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_6.png", UriKind.RelativeOrAbsolute));
                        break;
                    case 6:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_7.png", UriKind.RelativeOrAbsolute));
                        break;
                    case 7:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_8.png", UriKind.RelativeOrAbsolute));
                        break;
                    case 8:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_9.png", UriKind.RelativeOrAbsolute));
                        break;
                    case 9:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_10.png", UriKind.RelativeOrAbsolute));
                        break;
                    case 10:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_11.png", UriKind.RelativeOrAbsolute));
                        break;
                    case 11:
                        Conuter = -1;
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_12.png", UriKind.RelativeOrAbsolute));
                        break;
                }
                Conuter++;
            }
            else
            {
                // If the thread is not running but LoadDone is still false, only Apply and OK are
                // disabled, and the timer keeps ticking.
                if (LoadDone)
                {
                    LIMG.Stop();
                    // The radio is checked while MainG is still disabled. Profile1B_Checked
                    // therefore reloads the name and the labels but skips its profile-switch
                    // command, which it sends only when MainG is enabled.
                    switch (MainPage.Define.NowProfile)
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
                    MainPage.Functions.DelayTime(500);
                    Limg.Source = null;
                    Limg.Visibility = Visibility.Hidden;
                    MainG.IsEnabled = true;

                    // Selecting the matching entry raises SelectionChanged, which loads that file.
                    // On a match the method returns with Apply and OK disabled; otherwise they are
                    // disabled after the loop.
                    for (int i = 0; ProfileList.Items.Count > i; i++)
                    {
                        if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text.ToString())
                        {
                            windowactive = false;
                            ProfileList.SelectedIndex = i;
                            windowactive = true;
                            ApplyB.IsEnabled = false;
                            OKB.IsEnabled = false;
                            Mouse.OverrideCursor = Cursors.Arrow;
                            return;
                        }
                        if (ProfileList.Items.Count == i + 1)
                            ProfileList.SelectedIndex = -1;
                    }
                }
                ApplyB.IsEnabled = false;
                OKB.IsEnabled = false;
            }
        }
        /// <summary>
        /// Turns a button's bytes into display text. Data1 is the function code and picks the
        /// branch; Data2, and for keys and media also Data3, refine it. ButtonNum matters only for
        /// macro names and run-app entries. Codes 5, 7, 8 and 17..20 give an empty string, and any
        /// code of 22 or more gives the localized Disable.
        /// </summary>
        private string LoadKey(byte Data1, byte Data2, byte Data3, byte Data4, byte Data5, int ButtonNum)/*Data1:Function,Data2:Value*/
        {
            string KeyName = "";
            switch (Data1)
            {
                // Data2 0 and 1 give scroll up and scroll down; any other value leaves the text
                // empty.
                case 0://Scroll
                    switch (Data2)
                    {
                        case 0://Scroll Up
                            KeyName = MainPage.Language.ReturnToolTipMultiLan("Scroll Up");
                            break;
                        case 1://Scroll Down
                            KeyName = MainPage.Language.ReturnToolTipMultiLan("Scroll Down");
                            break;
                    }
                    return KeyName;
                // Values are single bits (1, 2, 4, 8, 16). A combination or any other value gives
                // an empty name.
                case 1://Mouse Button
                    switch (Data2)
                    {
                        case 1:
                            KeyName = MainPage.Language.ReturnToolTipMultiLan("Click");
                            break;
                        case 2:
                            KeyName = MainPage.Language.ReturnToolTipMultiLan("Right Button");
                            break;
                        case 4:
                            KeyName = MainPage.Language.ReturnToolTipMultiLan("Scroll Button");
                            break;
                        case 8:
                            KeyName = MainPage.Language.ReturnToolTipMultiLan("Backward");
                            break;
                        case 16:
                            KeyName = MainPage.Language.ReturnToolTipMultiLan("Forward");
                            break;
                    }
                    return KeyName;
                // Data2 is one modifier bit and Data3 the key. A few modifier-plus-key pairs get a
                // named shortcut; otherwise only the modifier's name, from GetKeyData entries
                // 112..119, is shown. Data2 of 0 names Data3 itself. Other Data2 values give an
                // empty name.
                case 2:/*KEY*/
                    switch (Data2)
                    {
                        case 0:/*web browser*/
                            if (Data3 == 62)
                                KeyName = MainPage.Language.ReturnToolTipMultiLan("Web Browser refresh");
                            else
                                KeyName = MainPage.Language.ReturnToolTipMultiLan(MainPage.Macro.GetKeyData(Data3)[0]);
                            break;
                        case 1:/*ctrl*/
                            if (Data3 == 6)
                                KeyName = MainPage.Language.ReturnToolTipMultiLan("Copy");
                            else if (Data3 == 25)
                                KeyName = MainPage.Language.ReturnToolTipMultiLan("Paste");
                            else
                                KeyName = MainPage.Macro.GetKeyData(112)[0];
                            break;
                        case 2:/*shift*/
                            KeyName = MainPage.Macro.GetKeyData(113)[0];
                            break;
                        case 4:/*alt*/
                            if (Data3 == 74)
                                KeyName = MainPage.Language.ReturnToolTipMultiLan("Web Browser Home");
                            else if (Data3 == 43)
                                KeyName = MainPage.Language.ReturnToolTipMultiLan("Alt-Tab");
                            else
                                KeyName = MainPage.Macro.GetKeyData(114)[0];
                            break;
                        case 8:/*win*/
                            if (Data3 == 7)
                                KeyName = MainPage.Language.ReturnToolTipMultiLan("Show Desktop");
                            else
                                KeyName = MainPage.Macro.GetKeyData(115)[0];
                            break;
                        case 16:/*right ctrl*/
                            KeyName = MainPage.Macro.GetKeyData(116)[0];
                            break;
                        case 32:/*right shift*/
                            KeyName = MainPage.Macro.GetKeyData(117)[0];
                            break;
                        case 64:/*right alt*/
                            KeyName = MainPage.Macro.GetKeyData(118)[0];
                            break;
                        case 128:/*right win*/
                            KeyName = MainPage.Macro.GetKeyData(119)[0];
                            break;
                    }
                    return KeyName;
                // Here Data3 picks the group (0 media keys, 1 player, 2 web) and Data2 the item
                // within it. Unknown pairs give an empty name.
                case 3:/*Multimedia*/
                    switch (Data3)
                    {
                        case 0:/*Multimedia*/
                            switch (Data2)
                            {
                                case 234:/*Volume Down*/
                                    KeyName = MainPage.Language.ReturnToolTipMultiLan("Volume Down");
                                    break;
                                case 233:/*Volume Up*/
                                    KeyName = MainPage.Language.ReturnToolTipMultiLan("Volume Up");
                                    break;
                                case 181:/*Next Track*/
                                    KeyName = MainPage.Language.ReturnToolTipMultiLan("Next Track");
                                    break;
                                case 182:/*Prev Track*/
                                    KeyName = MainPage.Language.ReturnToolTipMultiLan("Prev Track");
                                    break;
                                case 205:/*Play/ Pause*/
                                    KeyName = MainPage.Language.ReturnToolTipMultiLan("Play/ Pause");
                                    break;
                            }
                            break;
                        case 1:/*Player*/
                            if (Data2 == 131)
                                KeyName = MainPage.Language.ReturnToolTipMultiLan("Media Player");
                            break;
                        case 2:/*Web*/
                            if (Data2 == 35)
                                KeyName = MainPage.Language.ReturnToolTipMultiLan("Web Browser");
                            break;
                    }
                    return KeyName;
                case 4:/*Double Click*/
                    KeyName = MainPage.Language.ReturnToolTipMultiLan("Double Click");
                    return KeyName;
                case 5:
                    return KeyName;
                // The macro slot for profile p and button b starts at 1280 + 256 × (12p + b). Its
                // byte 5 is the name length in bytes, and bytes 6..55 hold the UTF-16 name.
                // Remove(MaxCount / 2) cuts the 25 decoded characters to that length, so a 4-byte
                // name "Go" keeps 2 characters. A length of 52 or more makes Remove throw, and the
                // catch leaves the name empty.
                case 6:/*Macro*/
                    try
                    {
                        int MaxCount = (EEPROM.EEPROMAddress.ProfileData[5 * ProfileLength + ProfileLength * (12 * MainPage.Define.NowProfile + ButtonNum) + 5]);
                        byte[] MacroName = new byte[50];
                        for (int i = 0; 50 > i; i++)
                            MacroName[i] = EEPROM.EEPROMAddress.ProfileData[5 * ProfileLength + ProfileLength * (12 * MainPage.Define.NowProfile + ButtonNum) + 6 + i];

                        KeyName = Encoding.Unicode.GetString(MacroName).Remove(MaxCount / 2).Replace("\0", "");
                    }
                    catch (SystemException) { }
                    return KeyName;
                case 7:
                    return KeyName;
                case 8:
                    return KeyName;
                case 9:/*DPI +*/
                    KeyName = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Up");
                    return KeyName;
                case 10:/*DPI -*/
                    KeyName = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Down");
                    return KeyName;
                case 11:/*Rotate +*/
                    KeyName = MainPage.Language.ReturnToolTipMultiLan("Rotate [+]");
                    return KeyName;
                case 12:/*Rotate -*/
                    KeyName = MainPage.Language.ReturnToolTipMultiLan("Rotate [-]");
                    return KeyName;
                case 13:/*Profile +*/
                    KeyName = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [+]");
                    return KeyName;
                case 14:/*Profile -*/
                    KeyName = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [-]");
                    return KeyName;
                case 15:/*Run App*/
                    // The text is the second element that RunApp returns for this profile and
                    // button.
                    KeyName = MainPage.Functions.RunApp(MainPage.Define.NowProfile, ButtonNum, false, MainPage.Define.ModelName)[1];
                    return KeyName;
                case 16:/*DPI Shift*/
                    KeyName = MainPage.Language.ReturnToolTipMultiLan("Temporary");
                    return KeyName;
                case 17:
                    return KeyName;
                case 18:
                    return KeyName;
                case 19:
                    return KeyName;
                case 20:
                    return KeyName;
                case 21:/*On The Fly*/
                    KeyName = MainPage.Language.ReturnToolTipMultiLan("On The Fly");
                    return KeyName;
                default:
                    KeyName = MainPage.Language.ReturnToolTipMultiLan("Disable");
                    return KeyName;
            }
        }

        /// <summary>
        /// Reads one 2048-byte block and compares it with a default image, skipping absolute
        /// offsets 128..136 and 240..255. Both ranges lie inside the first block, so they only
        /// matter when Block is 0. At the first difference the whole block is rewritten from the
        /// image and the loop stops. The method returns true on every path that does not throw.
        /// </summary>
        private bool VerifyEEPROM(byte Block)
        {
            // The response carries the block data from index 4, so block byte j is compared with
            // N[j + 4 - Block × 2048].
            byte[] N = MainPage.Functions.HIDSetFeature(new byte[5] { 0x0C, 0xC4, 0x13, Block, 0 }, MainPage.Define.HIDDevice, MainPage.Define.HIDDevice, (2048 + 5), 14, 0, 2048 + 5, 500);
            for (int j = (Block * 2048); j < (2048 + Block * 2048); j++)
            {
                if ((j < 240) || (j > 255))
                {
                    if ((j < 128) || (j > 136))
                    {
                        if (Properties.Resources.VENTUSRDefault[j] != N[j + 4 - Block * 2048])
                        {
                            byte[] b = new byte[2053];

                            for (int i = 4; i < (2048 + 4); i++)
                            {
                                b[i] = Properties.Resources.VENTUSRDefault[i + Block * 2048 - 4];
                            }

                            // Four header bytes come first, and the 2048 data bytes follow at
                            // indices 4..2051.
                            b[0] = 14;
                            b[1] = 0x00;
                            b[2] = Block;
                            // The data bytes are summed modulo 256 and the two's complement is
                            // stored, so header byte 3 plus all the data totals 0 mod 256. A sum
                            // of 0x30 gives 255 - 0x30 + 1 = 0xD0. A zero sum stays zero, which
                            // the if below skips.
                            byte checksum = 0x00;

                            for (int i = 4; i < (2053); i++)
                            {
                                checksum += b[i];
                            }

                            if (Convert.ToInt16(checksum) != 0)
                            {
                                checksum = Convert.ToByte(255 - checksum + 1);
                            }
                            b[3] = Convert.ToByte(checksum);

                            MainPage.Functions.SetFeature(new byte[5] { 0x0C, 0xC4, 0x13, Block, 0x01 }, MainPage.Define.HIDDevice, 9);
                            MainPage.Functions.HIDSetFeature(b, MainPage.Define.HIDDevice, MainPage.Define.HIDDevice, 9, 12, 0x1, (2048 + 5), 500);

                            break;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Runs on ReadWriteThread and touches only the shared buffers and LoadDone, never
        /// controls. It copies the profile records from block 0 and five macro blocks into both
        /// ProfileData and the shadow, then may rewrite one device range from a default image.
        /// Every exit sets LoadDone, including a response starting with 255 and a caught
        /// SystemException, so LIMG_Tick can end the load.
        /// </summary>
        private void LoadProfileData()
        {
            try
            {
                #region 讀取Profile
                N = MainPage.Functions.HIDSetFeature(new byte[5] { 0x0C, 0xC4, 0x13, 0, 0 }, MainPage.Define.HIDDevice, MainPage.Define.HIDDevice, 2053, 14, 0, 2053, 500);
                if (N[0] == 255)
                {
                    LoadDone = true;
                    return;
                }
                // The profile records sit 256 bytes into block 0, after the 4-byte response
                // header. N[260 + i] is device address 256 + i, the same address WriteProfileData
                // writes for buffer index i.
                for (int i = 0; i < 1280; i++)
                {
                    EEPROM.EEPROMAddress.ProfileData[i] = N[260 + i];
                    EEPROM.EEPROMAddress.ProfileDataTemp[i] = N[260 + i];
                }
                // Blocks 3..7 start at device address 6144 (3 × 2048) and fill buffer indices
                // 1280..11519. WriteProfileData maps macro index j back to address 6144 + j, so
                // reads and writes line up.
                for (int Block = 3; Block < 8; Block++)
                {
                    N = MainPage.Functions.HIDSetFeature(new byte[5] { 0x0C, 0xC4, 0x13, (byte)Block, 0 }, MainPage.Define.HIDDevice, MainPage.Define.HIDDevice, 2053, 14, 0, 2053, 500);
                    if (N[0] == 255)
                    {
                        LoadDone = true;
                        return;
                    }
                    for (int i = 0; i < 2048; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[1280 + i + 2048 * (Block - 3)] = N[4 + i];
                        EEPROM.EEPROMAddress.ProfileDataTemp[1280 + i + 2048 * (Block - 3)] = N[4 + i];
                    }
                }
                // If byte 4 of this reply is not 3, addresses 1536 through 5631 are written one
                // byte per report from the default image, followed by one more command.
                N = MainPage.Functions.HIDSetFeature(new byte[5] { 0x00, 0xC5, 0x01, 0x2A, 0x00 }, MainPage.Define.MouseDevice, MainPage.Define.MouseDevice, 9, 0, 0, 9, 150);
                if (N[4] != 3)
                {
                    // Each report carries the address as low byte then high byte, then the value,
                    // so address 1536 goes out as 0 and 6.
                    for (int i = 1536; i < (16 * 256 + 1536); i++)
                        MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, (byte)(i % 256), (byte)(i / 256), Properties.Resources.VENTUSXOPDefault[i] }, MainPage.Define.MouseDevice, 9);
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x01, 0X00 }, MainPage.Define.MouseDevice, 9);
                }

                #endregion
                LoadDone = true;
            }
            catch (SystemException) { }
            LoadDone = true;
        }

        /// <summary>
        /// Hook for message 255 sent to this window. wParam picks the action, and the second-lowest
        /// byte of lParam carries a number. The same message is then posted to the first owned
        /// window so an open dialog sees it too. Returning zero without setting handled lets normal
        /// processing continue.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (Msg == 255)
            {
                // lParam is formatted as six hex digits and characters 2..3 are kept. 0x000300
                // gives "000300" and then "03", which is 3.
                string lParam1 = string.Format("{0:X6}", (int)lParam);
                int wParam1 = (int)wParam;
                switch (wParam1)
                {
                    // Switches the displayed profile without re-reading the device. Checking a
                    // radio raises Profile1B_Checked, and because MainG is disabled during the
                    // switch, that handler skips its profile-change command.
                    case 41475:
                        Cursor = Cursors.Wait;
                        MainPage.Define.NowProfile = Convert.ToByte(lParam1.Substring(2, 2), 16);

                        MainG.IsEnabled = false;
                        switch (MainPage.Define.NowProfile)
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
                    case 41731:/*DPI ON Power Off. */
                        // Replaces the low four bits of profile byte 6 with the received value
                        // 0..4 and keeps the high four, so 0x35 with value 2 becomes 0x32. Other
                        // values leave the byte as it was. Only the buffer changes, so a later
                        // WriteProfileData sees the byte as differing from the shadow and sends
                        // it.
                        string DPISpeed = Convert.ToString(EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 6], 2);
                        if (DPISpeed.Length < 8)
                        {
                            int count = 0;
                            while (DPISpeed.Length < 8)
                            {
                                DPISpeed = "0" + DPISpeed;
                                count++;
                            }
                        }
                        switch (Convert.ToByte(lParam1.Substring(2, 2), 16))
                        {
                            case 0:
                                EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 6] = Convert.ToByte((DPISpeed.Substring(0, 4) + "0000"), 2);
                                break;
                            case 1:
                                EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 6] = Convert.ToByte((DPISpeed.Substring(0, 4) + "0001"), 2);
                                break;
                            case 2:
                                EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 6] = Convert.ToByte((DPISpeed.Substring(0, 4) + "0010"), 2);
                                break;
                            case 3:
                                EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 6] = Convert.ToByte((DPISpeed.Substring(0, 4) + "0011"), 2);
                                break;
                            case 4:
                                EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 6] = Convert.ToByte((DPISpeed.Substring(0, 4) + "0100"), 2);
                                break;
                        }
                        break;
                }
                // PostMessage queues the message and returns without waiting for the dialog to
                // handle it.
                if (OwnedWindows.Count > 0)
                {
                    MainPage.NativeMethods.PostMessage(new WindowInteropHelper(OwnedWindows[0]).Handle, 255, wParam, lParam);
                }
            }
            return IntPtr.Zero;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The hook needs the window handle, which exists once the window is loaded.
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(WndProc);

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.CreateSubKey("PelbeRex");
            rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.OpenSubKey("PelbeRex", true);
            rk = rk.CreateSubKey("GAMING MOUSE");
            rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.OpenSubKey("PelbeRex", true);
            rk = rk.OpenSubKey("GAMING MOUSE", true);
            // The window handle is stored under HKCU\Software\PelbeRex\GAMING MOUSE after each
            // level of that path has been created. An IntPtr is stored as its string form.
            // WndProc, hooked above, handles message 255 sent to this window.
            rk.SetValue("VENTUSXOPHandle", new WindowInteropHelper(this).Handle);
        }
        /// <summary>
        /// Closes owned dialogs, stops the timer, and aborts the loader if it is still running; a
        /// failed abort is ignored.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            WindowCollection OW = OwnedWindows;
            for (int i = 0; OW.Count > i; i++)
                OW[i].Close();

            LIMG.Stop();
            if (ReadWriteThread != null)
                if (ReadWriteThread.ThreadState == System.Threading.ThreadState.Running)
                    try { ReadWriteThread.Abort(); }
                    catch (Exception) { }
        }
        /// <summary>
        /// Restores full opacity when no dialog is owned or when the first owned window has a
        /// DialogResult. An exception while checking also restores it. Window_Deactivated dims the
        /// window again while a dialog is open.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            if (OwnedWindows.Count > 0)
            {
                try
                {
                    if (OwnedWindows[0].DialogResult != null)
                    {
                        Opacity = 1;
                    }
                }
                catch (Exception)
                {
                    Opacity = 1;
                }
            }
            else { Opacity = 1; }
            windowactive = true;
        }
        /// <summary>
        /// Records the pointer for the drag check and copies the window position into the shared
        /// Define.Top and Define.Left.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = Mouse.GetPosition(this);
            MainPage.Define.Top = Top;
            MainPage.Define.Left = Left;
        }
        /// <summary>
        /// Dragging is allowed only from the top strip, x &lt; 1048 and y &lt; 45 in window
        /// coordinates. DragMove throws InvalidOperationException when the left button is no longer
        /// down, and that is ignored.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if ((WindowMouseXY.X < 1048) && (WindowMouseXY.Y < 45))
                    this.DragMove();
            }
            catch (InvalidOperationException) { }
        }
        /// <summary>
        /// Marks the mouse-down as handled so it stops bubbling to parent elements, including the
        /// window's drag handler.
        /// </summary>
        private void MouseDownHandle(object sender, MouseButtonEventArgs e) { e.Handled = true; }
        /// <summary>
        /// Hover highlight for the button labels. Every label gets the generic highlight, the two
        /// scroll labels then replace it with their own image, and MouseLine shows the guide image
        /// for that button.
        /// </summary>
        private void MButtonEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png", UriKind.RelativeOrAbsolute), Color1);
            switch (((Label)sender).Name)
            {
                case "B1"://Mouse Button 1 Line
                    MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSXOP/B1MouseLine.png", UriKind.RelativeOrAbsolute), Color1);
                    break;
                case "B2":
                    MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSXOP/B2MouseLine.png", UriKind.RelativeOrAbsolute), Color1);
                    break;
                case "B3":
                    MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSXOP/B3MouseLine.png", UriKind.RelativeOrAbsolute), Color1);
                    break;
                case "B4":
                    MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSXOP/B4MouseLine.png", UriKind.RelativeOrAbsolute), Color1);
                    break;
                case "B5":
                    MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSXOP/B5MouseLine.png", UriKind.RelativeOrAbsolute), Color1);
                    break;
                case "B6":
                    MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSXOP/B6MouseLine.png", UriKind.RelativeOrAbsolute), Color1);
                    break;
                case "B11":
                    MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLUON.png", UriKind.RelativeOrAbsolute), Color1);
                    MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSXOP/B11MouseLine.png", UriKind.RelativeOrAbsolute), Color1);
                    break;
                case "B12":
                    MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLDON.png", UriKind.RelativeOrAbsolute), Color1);
                    MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSXOP/B12MouseLine.png", UriKind.RelativeOrAbsolute), Color1);
                    break;
            }
        }
        /// <summary>
        /// Restores the resting image (the scroll labels again use their own) and removes the guide
        /// line.
        /// </summary>
        private void MButtonLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png", UriKind.RelativeOrAbsolute), Color1);
            switch (((Label)sender).Name)
            {
                case "B11":
                    MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLUOFF.png", UriKind.RelativeOrAbsolute), Color1);
                    break;
                case "B12":
                    MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLDOFF.png", UriKind.RelativeOrAbsolute), Color1);
                    break;
            }
            MouseLine.Background = null;
        }
        /// <summary>
        /// Opens the assignment dialog for the clicked button on the shared ProfileData buffer,
        /// then redraws the labels. A true result enables Apply and OK, because the buffer may now
        /// differ from the device.
        /// </summary>
        private void MButtomLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            #region Check Phrase
            // Runs only when the clicked label shows the Text001 string. It counts the buttons
            // whose function and value bytes are both 1, which LoadKey names Click. With exactly
            // one such button, a message is shown and no dialog opens.
            if (((Label)sender).Content.ToString() == MainPage.Language.Text001) //Disable'
            {
                int Counter = 0;
                if (EEPROM.EEPROMAddress.ProfileData[B1Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 1 && EEPROM.EEPROMAddress.ProfileData[B1Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 1)
                    Counter++;
                if (EEPROM.EEPROMAddress.ProfileData[B2Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 1 && EEPROM.EEPROMAddress.ProfileData[B2Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 1)
                    Counter++;
                if (EEPROM.EEPROMAddress.ProfileData[B3Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 1 && EEPROM.EEPROMAddress.ProfileData[B3Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 1)
                    Counter++;
                if (EEPROM.EEPROMAddress.ProfileData[B4Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 1 && EEPROM.EEPROMAddress.ProfileData[B4Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 1)
                    Counter++;
                if (EEPROM.EEPROMAddress.ProfileData[B5Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 1 && EEPROM.EEPROMAddress.ProfileData[B5Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 1)
                    Counter++;
                if (EEPROM.EEPROMAddress.ProfileData[B6Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 1 && EEPROM.EEPROMAddress.ProfileData[B6Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 1)
                    Counter++;
                if (EEPROM.EEPROMAddress.ProfileData[B11Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 1 && EEPROM.EEPROMAddress.ProfileData[B11Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 1)
                    Counter++;
                if (EEPROM.EEPROMAddress.ProfileData[B12Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 1 && EEPROM.EEPROMAddress.ProfileData[B12Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 1)
                    Counter++;
                if (Counter == 1)
                {
                    MainPage.Functions.ShowPopOneWindow(MainPage.Language.Text106, MainPage.Language.Text101, this);
                    return;
                }
            }
            #endregion

            // Button numbers 0..7 follow the same order as LoadKey and the macro slots, and the
            // B1B..B6B names map to the same numbers as B1..B6. Any other name keeps 0.
            int ButtonNum = 0;

            switch (((Label)sender).Name)
            {
                case "B1":
                case "B1B":
                    ButtonNum = 0;
                    break;
                case "B2":
                case "B2B":
                    ButtonNum = 1;
                    break;
                case "B3":
                case "B3B":
                    ButtonNum = 2;
                    break;
                case "B4":
                case "B4B":
                    ButtonNum = 3;
                    break;
                case "B5":
                case "B5B":
                    ButtonNum = 4;
                    break;
                case "B6":
                case "B6B":
                    ButtonNum = 5;
                    break;
                case "B11":
                    ButtonNum = 6;
                    break;
                case "B12":
                    ButtonNum = 7;
                    break;
            }
            #region Button Ass
            if (MainPage.Functions.ShowWindow(new ButtonAssBackGround(EEPROM.EEPROMAddress.ProfileData, ButtonNum, ((Label)sender).Content.ToString()), this))
            {
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }
            // Re-checking the current profile radio raises no event when it is already checked.
            // ShowDeviceSetting then redraws the labels from the edited buffer.
            switch (MainPage.Define.NowProfile)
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
            #endregion
        }
        /// <summary>
        /// Shared hover handler for the title-bar labels; the sender's name picks the highlighted
        /// image.
        /// </summary>
        private void CloseB_MouseEnter(object sender, MouseEventArgs e)
        {
            Label s = (Label)sender;
            if (s.Name == "CloseB")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseON.png", UriKind.RelativeOrAbsolute), Color1);
            else if (s.Name == "HelpB")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/HelpON.png", UriKind.RelativeOrAbsolute), Color1);
            else if (s.Name == "WebB")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/WebON.png", UriKind.RelativeOrAbsolute), Color1);
            else if (s.Name == "RestoreB")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/RestoreON.png", UriKind.RelativeOrAbsolute), Color1);
            else if (s.Name == "Setting")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/Setting_D.png", UriKind.RelativeOrAbsolute), Color1);
        }
        /// <summary>
        /// Restores the resting image for the same labels by name.
        /// </summary>
        private void CloseB_MouseLeave(object sender, MouseEventArgs e)
        {
            Label s = (Label)sender;
            if (s.Name == "CloseB")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseOFF.png", UriKind.RelativeOrAbsolute), Color1);
            else if (s.Name == "HelpB")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/HelpOFF.png", UriKind.RelativeOrAbsolute), Color1);
            else if (s.Name == "WebB")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/WebOFF.png", UriKind.RelativeOrAbsolute), Color1);
            else if (s.Name == "RestoreB")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/RestoreOFF.png", UriKind.RelativeOrAbsolute), Color1);
            else if (s.Name == "Setting")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/Setting_N.png", UriKind.RelativeOrAbsolute), Color1);
        }
        /// <summary>
        /// Shows the language dialog. Stepping Lan to -1 and back forces Lan_SelectionChanged to
        /// run even when the index is unchanged. After OK, the index is also set to the language
        /// the dialog stored.
        /// </summary>
        private void Setting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Language w = new Language
            {
                Owner = this,
            };
            w.ShowDialog();
            if (w.DialogResult == true)
            {
                int LANNumber = MainPage.Functions.LanNumberReturn();
                int i = Lan.SelectedIndex;
                Lan.SelectedIndex = -1;
                Lan.SelectedIndex = i;
                Lan.SelectedIndex = LANNumber;
            }
            else
            {
                int i = Lan.SelectedIndex;
                Lan.SelectedIndex = -1;
                Lan.SelectedIndex = i;
            }
        }

        /// <summary>
        /// Shared hover handler for the file buttons; the sender's name picks the image.
        /// </summary>
        private void FileB_MouseEnter(object sender, MouseEventArgs e)
        {
            Label s = (Label)sender;
            if (s.Name == "FileB")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/FileOFF.png", UriKind.RelativeOrAbsolute), Color1);
            else if (s.Name == "DeleteB")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/deleteON.png", UriKind.RelativeOrAbsolute), Color1);
            else if (s.Name == "CopyB")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/copyON.png", UriKind.RelativeOrAbsolute), Color1);
            else if (s.Name == "ImportB")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/importON.png", UriKind.RelativeOrAbsolute), Color1);
            else if (s.Name == "ExportB")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/exportON.png", UriKind.RelativeOrAbsolute), Color1);
        }
        private void FileB_MouseLeave(object sender, MouseEventArgs e)
        {
            Label s = (Label)sender;
            if (s.Name == "FileB")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/FileON.png", UriKind.RelativeOrAbsolute), Color1);
            else if (s.Name == "DeleteB")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/deleteOFF.png", UriKind.RelativeOrAbsolute), Color1);
            else if (s.Name == "CopyB")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/copyOFF.png", UriKind.RelativeOrAbsolute), Color1);
            else if (s.Name == "ImportB")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/importOFF.png", UriKind.RelativeOrAbsolute), Color1);
            else if (s.Name == "ExportB")
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/exportOFF.png", UriKind.RelativeOrAbsolute), Color1);
        }

        private void PerformaceB_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/PerformaceON.png", UriKind.RelativeOrAbsolute), Color1);
        }
        /// <summary>
        /// Restores the resting image of the performance label.
        /// </summary>
        private void PerformaceB_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/PerformaceOFF.png", UriKind.RelativeOrAbsolute), Color1);
        }

        /// <summary>
        /// Shared by the five profile checkboxes and the Apply, Cancel and OK labels. Hovering a
        /// checkbox highlights the profile radio paired with it.
        /// </summary>
        private void Profile1BT_MouseEnter(object sender, MouseEventArgs e)
        {
            Control s = (Control)sender;
            switch (s.Name)
            {
                case "Profile1BT":
                    MainPage.LabelSet.BackGround(Profile1B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png", UriKind.RelativeOrAbsolute));
                    break;
                case "Profile2BT":
                    MainPage.LabelSet.BackGround(Profile2B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png", UriKind.RelativeOrAbsolute));
                    break;
                case "Profile3BT":
                    MainPage.LabelSet.BackGround(Profile3B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png", UriKind.RelativeOrAbsolute));
                    break;
                case "Profile4BT":
                    MainPage.LabelSet.BackGround(Profile4B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png", UriKind.RelativeOrAbsolute));
                    break;
                case "Profile5BT":
                    MainPage.LabelSet.BackGround(Profile5B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png", UriKind.RelativeOrAbsolute));
                    break;
            }
            switch (s.Name)
            {
                case "ApplyB":
                    MainPage.LabelSet.BackGround(ApplyB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainApplyON.png", UriKind.RelativeOrAbsolute), Color1);
                    break;
                case "CancelB":
                    MainPage.LabelSet.BackGround(CancelB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainCancelON.png", UriKind.RelativeOrAbsolute), Color1);
                    break;
                case "OKB":
                    MainPage.LabelSet.BackGround(OKB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainOKON.png", UriKind.RelativeOrAbsolute), Color1);
                    break;
            }
        }
        private void Profile1BT_MouseLeave(object sender, MouseEventArgs e)
        {
            Control s = (Control)sender;
            switch (s.Name)
            {
                case "Profile1BT":
                    MainPage.LabelSet.BackGround(Profile1B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", UriKind.RelativeOrAbsolute));
                    break;
                case "Profile2BT":
                    MainPage.LabelSet.BackGround(Profile2B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", UriKind.RelativeOrAbsolute));
                    break;
                case "Profile3BT":
                    MainPage.LabelSet.BackGround(Profile3B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", UriKind.RelativeOrAbsolute));
                    break;
                case "Profile4BT":
                    MainPage.LabelSet.BackGround(Profile4B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", UriKind.RelativeOrAbsolute));
                    break;
                case "Profile5BT":
                    MainPage.LabelSet.BackGround(Profile5B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", UriKind.RelativeOrAbsolute));
                    break;
            }
            switch (s.Name)
            {
                case "ApplyB":
                    MainPage.LabelSet.BackGround(ApplyB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainApplyOFF.png", UriKind.RelativeOrAbsolute), Color1);
                    break;
                case "CancelB":
                    MainPage.LabelSet.BackGround(CancelB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainCancelOFF.png", UriKind.RelativeOrAbsolute), Color1);
                    break;
                case "OKB":
                    MainPage.LabelSet.BackGround(OKB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainOKOFF.png", UriKind.RelativeOrAbsolute), Color1);
                    break;
            }
        }
        /// <summary>
        /// Hides the window instead of closing it, so the instance and its state stay alive and the
        /// closing handlers do not run.
        /// </summary>
        private void CloseB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Hide();
        }
        /// <summary>
        /// Starts a fresh load: any previous worker is aborted, Conuter is reset so the animation
        /// starts at the first frame, and the grid is disabled with the loading image shown.
        /// LIMG_Tick undoes both once the worker finishes; this method does not start the timer,
        /// the constructor does.
        /// </summary>
        private void ReadP()
        {
            Conuter = 0;
            if (ReadWriteThread != null)
            {
                ReadWriteThread.Abort();
                ReadWriteThread = null;
            }
            ReadWriteThread = new System.Threading.Thread(LoadProfileData);
            ReadWriteThread.Start();
            MainG.IsEnabled = false;
            Limg.Visibility = Visibility.Visible;

        }
        /// <summary>
        /// Sets the sender's bit in the mask string, sends the new mask byte followed by a second
        /// command, then checks the radio for NowProfile. Checking profile 3 on "00000001" gives
        /// "00000101", which is sent as 5.
        /// </summary>
        private void Profile1BT_Checked(object sender, RoutedEventArgs e)
        {
            Control s = (Control)sender;

            if (s.Name == "Profile1BT")
                ProfileOFF = ProfileOFF.Substring(0, 7) + "1";
            else if (s.Name == "Profile2BT")
                ProfileOFF = ProfileOFF.Substring(0, 6) + "1" + ProfileOFF.Substring(7, 1);
            else if (s.Name == "Profile3BT")
                ProfileOFF = ProfileOFF.Substring(0, 5) + "1" + ProfileOFF.Substring(6, 2);
            else if (s.Name == "Profile4BT")
                ProfileOFF = ProfileOFF.Substring(0, 4) + "1" + ProfileOFF.Substring(5, 3);
            else if (s.Name == "Profile5BT")
                ProfileOFF = ProfileOFF.Substring(0, 3) + "1" + ProfileOFF.Substring(4, 4);

            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, 0x18, 0x00, Convert.ToByte(ProfileOFF, 2) }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[4] { 0x00, 0xC4, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);

            switchProfile();
        }
        /// <summary>
        /// At this point the mask still holds the sender's 1. More than three zeros among
        /// characters 3..7 means the sender is the only enabled profile: "00010000" leaves "0000".
        /// The box is then re-checked, which runs Profile1BT_Checked and resends the mask, so this
        /// handler never leaves all five profiles disabled.
        /// </summary>
        private void Profile1BT_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox S = (CheckBox)sender;
            if (ProfileOFF.Substring(3, 5).Replace("1", "").Length > 3)
            {
                S.IsChecked = true;
                return;
            }
            if (S.Name == "Profile1BT")
                ProfileOFF = ProfileOFF.Substring(0, 7) + "0";
            else if (S.Name == "Profile2BT")
                ProfileOFF = ProfileOFF.Substring(0, 6) + "0" + ProfileOFF.Substring(7, 1);
            else if (S.Name == "Profile3BT")
                ProfileOFF = ProfileOFF.Substring(0, 5) + "0" + ProfileOFF.Substring(6, 2);
            else if (S.Name == "Profile4BT")
                ProfileOFF = ProfileOFF.Substring(0, 4) + "0" + ProfileOFF.Substring(5, 3);
            else if (S.Name == "Profile5BT")
                ProfileOFF = ProfileOFF.Substring(0, 3) + "0" + ProfileOFF.Substring(4, 4);

            // The cleared bit goes out the same way as in Profile1BT_Checked: the mask byte first,
            // then the second command.
            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, 0x18, 0x00, Convert.ToByte(ProfileOFF, 2) }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[4] { 0x00, 0xC4, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);

            // If the profile just disabled is the active one, the first still-enabled profile in
            // order 1..5 is checked. That raises Profile1B_Checked and switches to it.
            if (Profile1BT.IsChecked == false && MainPage.Define.NowProfile == 0)
            {
                if (Profile2BT.IsChecked == true)
                {
                    Profile2B.IsChecked = true;
                }
                else if (Profile3BT.IsChecked == true)
                {
                    Profile3B.IsChecked = true;
                }
                else if (Profile4BT.IsChecked == true)
                {
                    Profile4B.IsChecked = true;
                }
                else if (Profile5BT.IsChecked == true)
                {
                    Profile5B.IsChecked = true;
                }
            }
            else if (Profile2BT.IsChecked == false && MainPage.Define.NowProfile == 1)
            {
                if (Profile1BT.IsChecked == true)
                {
                    Profile1B.IsChecked = true;
                }
                else if (Profile3BT.IsChecked == true)
                {
                    Profile3B.IsChecked = true;
                }
                else if (Profile4BT.IsChecked == true)
                {
                    Profile4B.IsChecked = true;
                }
                else if (Profile5BT.IsChecked == true)
                {
                    Profile5B.IsChecked = true;
                }
            }
            else if (Profile3BT.IsChecked == false && MainPage.Define.NowProfile == 2)
            {
                if (Profile1BT.IsChecked == true)
                {
                    Profile1B.IsChecked = true;
                }
                else if (Profile2BT.IsChecked == true)
                {
                    Profile2B.IsChecked = true;
                }
                else if (Profile4BT.IsChecked == true)
                {
                    Profile4B.IsChecked = true;
                }
                else if (Profile5BT.IsChecked == true)
                {
                    Profile5B.IsChecked = true;
                }
            }
            else if (Profile4BT.IsChecked == false && MainPage.Define.NowProfile == 3)
            {
                if (Profile1BT.IsChecked == true)
                {
                    Profile1B.IsChecked = true;
                }
                else if (Profile2BT.IsChecked == true)
                {
                    Profile2B.IsChecked = true;
                }
                else if (Profile3BT.IsChecked == true)
                {
                    Profile3B.IsChecked = true;
                }
                else if (Profile5BT.IsChecked == true)
                {
                    Profile5B.IsChecked = true;
                }
            }
            else if (Profile5BT.IsChecked == false && MainPage.Define.NowProfile == 4)
            {
                if (Profile1BT.IsChecked == true)
                {
                    Profile1B.IsChecked = true;
                }
                else if (Profile2BT.IsChecked == true)
                {
                    Profile2B.IsChecked = true;
                }
                else if (Profile3BT.IsChecked == true)
                {
                    Profile3B.IsChecked = true;
                }
                else if (Profile4BT.IsChecked == true)
                {
                    Profile4B.IsChecked = true;
                }
            }
        }
        /// <summary>
        /// Switches the window to the profile of the checked radio. With no pending edits (Apply
        /// disabled) it sets NowProfile, tells the mouse when the grid is enabled, reads the stored
        /// name, selects the matching file and redraws the labels. With pending edits it shows a
        /// warning instead.
        /// </summary>
        private void Profile1B_Checked(object sender, RoutedEventArgs e)
        {
            if (ApplyB.IsEnabled == false)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                RadioButton s = (RadioButton)sender;
                switch (s.Name)
                {
                    case "Profile1B":
                        MainPage.Define.NowProfile = 0x00;
                        break;
                    case "Profile2B":
                        MainPage.Define.NowProfile = 0x01;
                        break;
                    case "Profile3B":
                        MainPage.Define.NowProfile = 0x02;
                        break;
                    case "Profile4B":
                        MainPage.Define.NowProfile = 0x03;
                        break;
                    case "Profile5B":
                        MainPage.Define.NowProfile = 0x04;
                        break;
                }

                // The grid is disabled during the initial load and during the profile switch in
                // WndProc, so those paths change the display without sending this command.
                if (MainG.IsEnabled == true)
                    MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xC4, 0x07, MainPage.Define.NowProfile, 0x00 }, MainPage.Define.MouseDevice, 9);

                #region Read Profile Name
                // The name is stored from profile offset 210 as up to 46 bytes of UTF-16, with its
                // byte length at offset 209, and Remove(length / 2) keeps that many characters. A
                // stored length of 48 or more, such as an unread 255 giving 127, makes Remove
                // throw, and the catch clears the text and the selection.
                byte[] ProfileName = new byte[46];
                for (int i = 0; 46 > i; i++)
                    ProfileName[i] = EEPROM.EEPROMAddress.ProfileData[MainPage.Define.NowProfile * ProfileLength + 210 + i];
                try
                {
                    ProTextBox.Text = Encoding.Unicode.GetString(ProfileName).Remove(EEPROM.EEPROMAddress.ProfileData[MainPage.Define.NowProfile * ProfileLength + 209] / 2);
                    for (int i = 0; ProfileList.Items.Count > i; i++)
                    {
                        // A matching item is selected, and when the index changes this raises
                        // ProfileList_SelectionChanged, which loads that file into the current
                        // profile. The method then returns here; an item already selected only
                        // ends the search, so ShowDeviceSetting below runs.
                        if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text.ToString())
                        {
                            if (ProfileList.SelectedIndex == i)
                                break;
                            windowactive = false;
                            ProfileList.SelectedIndex = i;
                            windowactive = true;
                            Mouse.OverrideCursor = Cursors.Arrow;
                            return;
                        }
                        if (ProfileList.Items.Count == i + 1)
                            ProfileList.SelectedIndex = -1;
                    }
                }
                catch (Exception)
                {
                    ProTextBox.Text = "";
                    ProfileList.SelectedIndex = -1;
                }
                #endregion
                ShowDeviceSetting();
                Mouse.OverrideCursor = Cursors.Arrow;
            }
            else
            {
                // When the popup returns true, the radio for NowProfile is checked with this
                // handler detached, so the pending edits stay and nothing is reloaded.
                if (MainPage.Functions.ShowPopOneWindow("Warning!", "Please save the setting by each individual game profile", this))
                {
                    switch (MainPage.Define.NowProfile)
                    {
                        case 0:
                            Profile1B.Checked -= Profile1B_Checked;
                            Profile1B.IsChecked = true;
                            Profile1B.Checked += Profile1B_Checked;
                            break;
                        case 1:
                            Profile2B.Checked -= Profile1B_Checked;
                            Profile2B.IsChecked = true;
                            Profile2B.Checked += Profile1B_Checked;
                            break;
                        case 2:
                            Profile3B.Checked -= Profile1B_Checked;
                            Profile3B.IsChecked = true;
                            Profile3B.Checked += Profile1B_Checked;
                            break;
                        case 3:
                            Profile4B.Checked -= Profile1B_Checked;
                            Profile4B.IsChecked = true;
                            Profile4B.Checked += Profile1B_Checked;
                            break;
                        case 4:
                            Profile5B.Checked -= Profile1B_Checked;
                            Profile5B.IsChecked = true;
                            Profile5B.Checked += Profile1B_Checked;
                            break;
                    }
                };
            }
        }

        /// <summary>
        /// Pushes edits to the mouse and saves the current profile to its file. Bytes that differ
        /// from the shadow ProfileDataTemp are sent one per report, and the shadow is updated as
        /// each goes out, so an immediate second call sends nothing. Macro space is compared only
        /// when some button of the current profile has function 6, but then the whole 20480-byte
        /// range is scanned.
        /// </summary>
        private void WriteProfileData(object sender, bool savemacro)
        {
            #region STEP 1. Profile
            Mouse.OverrideCursor = Cursors.Wait;
            bool Writeback = false, WriteMacro = false;
            for (int i = 0; i < 1280; i++)
            {
                if (EEPROM.EEPROMAddress.ProfileData[i] != EEPROM.EEPROMAddress.ProfileDataTemp[i])
                {
                    // Buffer index i goes to device address 256 + i, sent as low byte then high
                    // byte. i = 25 becomes address 281, sent as 25 and 1.
                    MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, (byte)((ProfileLength + i) % ProfileLength), (byte)((ProfileLength + i) / ProfileLength), EEPROM.EEPROMAddress.ProfileData[i] }, MainPage.Define.MouseDevice, 9);
                    EEPROM.EEPROMAddress.ProfileDataTemp[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    Writeback = true;
                }
            }
            #endregion

            if (EEPROM.EEPROMAddress.ProfileData[B1Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 6 || EEPROM.EEPROMAddress.ProfileData[B2Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 6 ||
               EEPROM.EEPROMAddress.ProfileData[B3Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 6 || EEPROM.EEPROMAddress.ProfileData[B4Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 6 ||
               EEPROM.EEPROMAddress.ProfileData[B5Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 6 || EEPROM.EEPROMAddress.ProfileData[B6Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 6 ||
               EEPROM.EEPROMAddress.ProfileData[B11Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 6 ||
               EEPROM.EEPROMAddress.ProfileData[B12Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 6)
                WriteMacro = true;

            if (WriteMacro)
            {
                for (int j = 0; j < 20480; j++)
                {
                    if (EEPROM.EEPROMAddress.ProfileData[j + 5 * ProfileLength] != EEPROM.EEPROMAddress.ProfileDataTemp[j + 5 * ProfileLength])
                    {
                        // Macro index j goes to address 6144 + j, the start of block 3 that
                        // LoadProfileData reads from. j = 0 is sent as 0 and 24.
                        MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xDE, (byte)((24 * ProfileLength + j) % ProfileLength), (byte)((24 * ProfileLength + j) / ProfileLength), EEPROM.EEPROMAddress.ProfileData[j + 5 * ProfileLength] }, MainPage.Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.ProfileDataTemp[j + 5 * ProfileLength] = EEPROM.EEPROMAddress.ProfileData[j + 5 * ProfileLength];
                        Writeback = true;
                    }
                }
            }

            // The closing command goes out only when at least one byte was sent.
            if (Writeback == true)
                MainPage.Functions.SetFeature(new byte[3] { 0x00, 0xC4, 0x00 }, MainPage.Define.MouseDevice, 9);
            // With a non-empty name the file is 13 × 256 = 3328 bytes: the profile record, then
            // its twelve macro slots, the layout ProfileList_SelectionChanged reads back. It is
            // written under the selected item's full name, or under the typed name when nothing is
            // selected. The list is then rebuilt, which can reselect and reload a matching file.
            if (ProTextBox.Text != "")
            {
                byte[] temp = new byte[ProfileLength * 13];

                for (int i = 0; i < ProfileLength; i++)
                    temp[i] = EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * MainPage.Define.NowProfile];
                for (int i = 0; i < ProfileLength * 12; i++)
                    temp[i + ProfileLength] = EEPROM.EEPROMAddress.ProfileData[i + 5 * ProfileLength + ProfileLength * 12 * MainPage.Define.NowProfile];

                if (ProfileList.SelectedIndex < 0)
                    File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + ".pf", temp);
                else
                    File.WriteAllBytes(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", temp);
                ListProfile();
            }
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;
            Mouse.OverrideCursor = Cursors.Arrow;
        }
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            WriteProfileData(sender, false);
        }
        /// <summary>
        /// Shared by both mode radios. Battle, once confirmed, saves 54 bytes from profile offset
        /// 25 into Light and sets offsets 25 and 52 to 3; declining checks NormalB, which runs this
        /// handler for it. Normal restores the saved bytes, or, with nothing saved, sets offsets 25
        /// and 52 to 2 and 1 and saves the result.
        /// </summary>
        private void BattleB_Checked(object sender, RoutedEventArgs e)
        {
            if (((RadioButton)sender).Name == "BattleB")
            {
                if (MainPage.Functions.ShowPopWindow("Warning!", "When switched to battle mode, the illumination effects will change according to the clicking frequency", this))
                {
                    Light = new byte[54];
                    for (int i = 0; Light.Length > i; i++)
                        Light[i] = EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 25 + i];
                    EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 25] = 3;
                    EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 52] = 3;
                }
                else
                {
                    NormalB.IsChecked = true;
                }
            }
            else if (((RadioButton)sender).Name == "NormalB")
            {
                if (Light == null)
                {
                    Light = new byte[54];
                    EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 25] = 2;
                    EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 52] = 1;
                    for (int i = 0; Light.Length > i; i++)
                        Light[i] = EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 25 + i];
                }
                else
                {
                    for (int i = 0; Light.Length > i; i++)
                        EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 25 + i] = Light[i];
                }
            }
            // Either way Apply and OK are enabled, because the buffer may now differ from the
            // device.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }

        /// <summary>
        /// Opens the lighting dialog on the shared buffer. A true result enables Apply and OK, and
        /// the labels are then redrawn for the current profile.
        /// </summary>
        private void LightOptionB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            #region Lighting Option
            if (MainPage.Functions.ShowWindow(new LightOption(EEPROM.EEPROMAddress.ProfileData), this))
            {
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }
            switch (MainPage.Define.NowProfile)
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
            #endregion
        }

        /// <summary>
        /// Opens the performance dialog on the shared buffer and re-checks the current profile
        /// radio. Unlike the button and lighting dialogs, it does not redraw the labels afterwards.
        /// </summary>
        private void PerformaceB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            #region Performattce
            if (MainPage.Functions.ShowWindow(new Performace(EEPROM.EEPROMAddress.ProfileData), this))
            {
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }
            switch (MainPage.Define.NowProfile)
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
                default: return;
            }
            #endregion
        }
        /// <summary>
        /// Errors while opening the help page, such as a missing file, are caught and ignored.
        /// </summary>
        private void HelpB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Process.Start(System.Windows.Forms.Application.StartupPath + "\\VENTUS X\\Help\\QIG_en.html");
            }
            catch (SystemException) { }
        }
        private void WebB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start("http://my.vendor.example/");
        }
        /// <summary>
        /// After confirmation, copies the default image's record for NowProfile into the buffer:
        /// profile p takes image bytes from 256 × (p + 1), so profile 2 takes 768..1023, matching
        /// device address 256 + index. WriteProfileData then sends the differing bytes and saves
        /// the file, one more closing command follows, and the labels are redrawn. Macro slots and
        /// the other profiles are left as they are.
        /// </summary>
        private void RestoreB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MainPage.Functions.ShowPopWindow("Warning!", "Press ''OK'' and the device will be reset to the original default, all settings will be lost", this))
            {

                Mouse.OverrideCursor = Cursors.Wait;
                byte ProfileNumber = MainPage.Define.NowProfile;
                switch (ProfileNumber)
                {
                    case 0:
                        for (int i = 0; ProfileLength > i; i++)
                            EEPROM.EEPROMAddress.ProfileData[ProfileNumber * ProfileLength + i] = Properties.Resources.VENTUSXOPDefault[ProfileLength + i];
                        break;
                    case 1:
                        for (int i = 0; ProfileLength > i; i++)
                            EEPROM.EEPROMAddress.ProfileData[ProfileNumber * ProfileLength + i] = Properties.Resources.VENTUSXOPDefault[ProfileLength * 2 + i];
                        break;
                    case 2:
                        for (int i = 0; ProfileLength > i; i++)
                            EEPROM.EEPROMAddress.ProfileData[ProfileNumber * ProfileLength + i] = Properties.Resources.VENTUSXOPDefault[ProfileLength * 3 + i];
                        break;
                    case 3:
                        for (int i = 0; ProfileLength > i; i++)
                            EEPROM.EEPROMAddress.ProfileData[ProfileNumber * ProfileLength + i] = Properties.Resources.VENTUSXOPDefault[ProfileLength * 4 + i];
                        break;
                    case 4:
                        for (int i = 0; ProfileLength > i; i++)
                            EEPROM.EEPROMAddress.ProfileData[ProfileNumber * ProfileLength + i] = Properties.Resources.VENTUSXOPDefault[ProfileLength * 5 + i];
                        break;
                }
                WriteProfileData(ApplyB, false);
                MainPage.Functions.SetFeature(new byte[3] { 0x00, 0xC4, 0x00 }, MainPage.Define.MouseDevice, 9);
                ShowDeviceSetting();
                Mouse.OverrideCursor = Cursors.Arrow;
            }
        }
        /// <summary>
        /// Stores the third element returned by SelectLinkFile as the link name for NowProfile,
        /// under a zero-based value name. Toggling LinkB off then on, or on then off, raises
        /// Checked or Unchecked even when the final state is the same, so the ON flag is rewritten
        /// either way: TRUE for a non-empty name, FALSE for an empty one.
        /// </summary>
        private void LinkToPB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            #region 偏好設定檔連結設定
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.CreateSubKey("PelbeRex");

            rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.OpenSubKey("PelbeRex", true);
            rk = rk.CreateSubKey("GAMING MOUSE");

            rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.OpenSubKey("PelbeRex", true);
            rk = rk.OpenSubKey("GAMING MOUSE", true);
            rk = rk.CreateSubKey(MainPage.Define.ModelName);

            rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.OpenSubKey("PelbeRex", true);
            rk = rk.OpenSubKey("GAMING MOUSE", true);
            rk = rk.OpenSubKey(MainPage.Define.ModelName, true);

            string[] Name = MainPage.WinFormControls.SelectLinkFile(true);
            switch (MainPage.Define.NowProfile)
            {
                case 0:
                    rk.SetValue("Profile0LinkName", Name[2]);
                    break;
                case 1:
                    rk.SetValue("Profile1LinkName", Name[2]);
                    break;
                case 2:
                    rk.SetValue("Profile2LinkName", Name[2]);
                    break;
                case 3:
                    rk.SetValue("Profile3LinkName", Name[2]);
                    break;
                case 4:
                    rk.SetValue("Profile4LinkName", Name[2]);
                    break;
            }

            if (Name[2] != "")
            {
                LinkB.IsChecked = false;
                LinkB.IsChecked = true;
            }
            else
            {
                LinkB.IsChecked = true;
                LinkB.IsChecked = false;
            }
            #endregion
        }

        /// <summary>
        /// Copies the selected item's file to the path chosen in the save dialog, overwriting any
        /// existing file. With no selection nothing is copied, and copy errors are ignored.
        /// </summary>
        private void ExportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            #region 匯出
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.FileName = "";
            dlg.InitialDirectory = MainPage.Define.ProfileFolder;
            dlg.Filter = "Profile File(*.Pf)|*.pf";
            dlg.ShowDialog();
            ComboBoxItem SelectedItem = new ComboBoxItem();

            if (ProfileList.Items.Count > 0 && ProfileList.SelectedIndex > -1)
            {
                SelectedItem = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                try { File.Copy(MainPage.Define.ProfileFolder + SelectedItem.ToolTip.ToString() + ".pf", dlg.FileName, true); }
                catch (Exception) { }
            }
            else
            {
                SelectedItem = null;
                return;
            }
            if (dlg.FileName != string.Empty)
                try { File.Copy(MainPage.Define.ProfileFolder + SelectedItem.ToolTip.ToString() + ".pf", dlg.FileName, true); }
                catch (SystemException) { }
            SelectedItem = null;
            #endregion
        }
        /// <summary>
        /// Copies the chosen file into the profile folder under its own name, overwriting a
        /// same-named file, and lists the folder with that name selected. The selection raises
        /// ProfileList_SelectionChanged, which loads the file into NowProfile and puts its name in
        /// the text box. The name bytes are then stored in the buffer and the file, and
        /// WriteProfileData sends and saves the result.
        /// </summary>
        private void ImportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            #region 匯入
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.FileName = "";
            dlg.InitialDirectory = MainPage.Define.ProfileFolder;
            dlg.Filter = "Profile File(*.Pf)|*.pf";
            if (dlg.ShowDialog() != true)
                return;
            if (dlg.FileName != string.Empty)
            {
                try { File.Copy(dlg.FileName, MainPage.Define.ProfileFolder + dlg.SafeFileName, true); }
                catch (SystemException) { }
            }
            ListProfile(dlg.SafeFileName.Replace(".pf", ""));

            Cursor = Cursors.Wait;
            byte[] Profile_Name = Encoding.Unicode.GetBytes(ProTextBox.Text);

            EEPROM.EEPROMAddress.ProfileData[MainPage.Define.NowProfile * ProfileLength + 209] = (byte)Profile_Name.Length;
            for (int i = 0; i < Profile_Name.Length; i++)
                EEPROM.EEPROMAddress.ProfileData[MainPage.Define.NowProfile * ProfileLength + 209 + 1 + i] = Profile_Name[i];

            // With a selection, the file is read, its name bytes from offset 209 are patched, it
            // is written under the text-box name, and the selected file is deleted. The selection
            // is then cleared, so the final save writes under the typed name.
            if (ProfileList.SelectedIndex > -1)
            {
                byte[] temp;
                temp = File.ReadAllBytes(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                temp[209] = (byte)Profile_Name.Length;
                for (int i = 0; i < Profile_Name.Length; i++)
                    temp[i + 1 + 209] = Profile_Name[i];
                File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + ".pf", temp);
                File.Delete(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                ProfileList.SelectedIndex = -1;
            }
            else
            {
                // Without a selection, a 3328-byte file is built from NowProfile's record and its
                // twelve macro slots.
                byte[] temp = new byte[ProfileLength * 13];

                for (int i = 0; i < ProfileLength; i++)
                    temp[i] = EEPROM.EEPROMAddress.ProfileData[i + MainPage.Define.NowProfile * ProfileLength];
                for (int i = 0; i < ProfileLength * 12; i++)
                    temp[i + ProfileLength] = EEPROM.EEPROMAddress.ProfileData[i + 5 * ProfileLength + MainPage.Define.NowProfile * ProfileLength * 12];
                File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + ".pf", temp);
            }
            WriteProfileData(ApplyB, false);
            #endregion
        }
        /// <summary>
        /// Copies base + Extension to base + "_" + n + Extension, using the first free n from FileCount
        /// upward. For example, with Game_1.pf present, Game.pf is copied to Game_2.pf.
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
        private void CopyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ProfileList.Items.Count > 0 && ProfileList.SelectedIndex > -1)
            {
                ComboBoxItem SelectedItem = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                try
                {
                    // Cutting at the first underscore numbers copies of copies from the base name,
                    // so "Game_2" is copied to the next free Game_N.pf; a missing base file keeps
                    // the full name. Without an underscore, IndexOf returns -1 and Remove throws,
                    // and the catch copies the item under its full name.
                    string Base = MainPage.Define.ProfileFolder + SelectedItem.ToolTip.ToString().Remove(SelectedItem.ToolTip.ToString().IndexOf("_"));
                    if (!File.Exists(Base + ".pf")) Base = MainPage.Define.ProfileFolder + SelectedItem.ToolTip;
                    // N counts up from 1 to the first unused suffix. With Game_1.pf and Game_2.pf
                    // present, the copy becomes Game_3.pf.
                    int N = 1;
                    while (File.Exists(Base + "_" + N + ".pf")) N++;
                    File.Copy(MainPage.Define.ProfileFolder + SelectedItem.ToolTip + ".pf", Base + "_" + N + ".pf");
                }
                catch (SystemException) { CopyFile(MainPage.Define.ProfileFolder + SelectedItem.ToolTip, 1, ".pf"); }
                // The list is rebuilt so the new file appears.
                ListProfile();
                SelectedItem = null;
            }
        }
        /// <summary>
        /// Refuses to delete the last remaining file. After deleting and rebuilding, index 0 is
        /// selected, which raises SelectionChanged, loads that file into NowProfile and writes it
        /// to the mouse.
        /// </summary>
        private void DeleteB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ProfileList.Items.Count > 1 && ProfileList.SelectedIndex > -1)
            {
                ComboBoxItem SelectedItem = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                File.Delete(MainPage.Define.ProfileFolder + SelectedItem.ToolTip + ".pf");

                ListProfile();
                SelectedItem = null;
                ProfileList.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Creates a profile file named folder + "\" + FileName + FileCount + extension from a byte
        /// image, and stores the file's own name in the image: its byte length at offset 209 and
        /// the UTF-16 text from 210. FileMode.CreateNew throws IOException when the name exists,
        /// and the catch retries with a two-digit suffix. An empty suffix takes the counter as it
        /// stands; a non-empty one takes the next value, stopping once the counter reaches 100.
        /// </summary>
        private void NewFile(string FileExtension, byte[] File, string FileFloder, string FileName, string FileCount)
        {
            try
            {
                FileStream FS = new FileStream(FileFloder + "\\" + FileName + FileCount + FileExtension, FileMode.CreateNew);
                // The counter resets to 1 only when a "01" file is actually created; a failed
                // attempt keeps the earlier value.
                if (FileCount == "01")
                    filecount = 1;
                using (BinaryWriter w = new BinaryWriter(FS))
                {
                    // For "Default" this is 14 bytes, so temp1 holds 14 followed by the 14 name
                    // bytes. Only the first 46 of temp1's 47 bytes are copied, so the name can
                    // fill offsets 210..254.
                    byte[] temp = Encoding.Unicode.GetBytes(FileName + FileCount);
                    byte[] temp1 = new byte[47];

                    temp1[0] = (byte)temp.Length;
                    for (int j = 1; temp.Length + 1 > j; j++)
                        temp1[j] = temp[j - 1];
                    for (int i = 0; 46 > i; i++)
                        File[i + 209] = temp1[i];

                    for (int i = 0; File.Length > i; i++)
                        w.BaseStream.WriteByte(File[i]);
                    w.Close();
                }
                FS.Dispose();
            }
            catch (IOException)
            {
                if (FileCount == "")
                {
                    // With the counter at 1 and Default.pf present, this tries Default01; if that
                    // exists too, the branch below tries Default02, and so on.
                    NewFile(FileExtension, File, FileFloder, FileName, String.Format("{0:00}", filecount));
                }
                else
                {
                    filecount++;
                    if (filecount < 100)
                    {
                        NewFile(FileExtension, File, FileFloder, FileName, String.Format("{0:00}", filecount));
                    }
                }
            }
        }
        /// <summary>
        /// Creates "Profile#01.pf", or the next free number, from the default image and refreshes
        /// the list.
        /// </summary>
        private void FileB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Cursor = Cursors.Wait;
            NewFile(".pf", Properties.Resources.VENTUSXAPDefault, MainPage.Define.ProfileFolder, "Profile#", "01");
            ListProfile();
            Cursor = null;
        }
        /// <summary>
        /// Runs on every key press but acts only when the key name is "Return". It writes the typed
        /// name into NowProfile's record, renames or creates the file under that name, sends and
        /// saves through WriteProfileData, rebuilds the list, and selects the renamed entry.
        /// </summary>
        private void SaveProfileName(object sender, string e)
        {
            if (e == "Return")
            {
                Cursor = Cursors.Wait;
                #region 儲存新名稱
                byte[] Profile_Name = Encoding.Unicode.GetBytes(ProTextBox.Text);
                // Byte 209 takes the name length in bytes. The text box is limited to 14
                // characters, so this is at most 28, within the 46-byte field.
                EEPROM.EEPROMAddress.ProfileData[MainPage.Define.NowProfile * ProfileLength + 209] = (byte)Profile_Name.Length;
                for (int i = 0; i < Profile_Name.Length; i++)
                    EEPROM.EEPROMAddress.ProfileData[MainPage.Define.NowProfile * ProfileLength + 209 + 1 + i] = Profile_Name[i];

                // With a selection, the old file is read, its name bytes are patched, it is
                // written under the new name, and the old file is deleted; the selection is then
                // cleared.
                if (ProfileList.SelectedIndex > -1)
                {
                    byte[] temp;
                    temp = File.ReadAllBytes(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                    temp[209] = (byte)Profile_Name.Length;
                    for (int i = 0; i < Profile_Name.Length; i++)
                        temp[i + 1 + 209] = Profile_Name[i];
                    File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + ".pf", temp);
                    File.Delete(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                    ProfileList.SelectedIndex = -1;
                }
                else
                {
                    // Without a selection, the file is built as 256 record bytes plus 3072 macro
                    // bytes, the same 3328-byte layout WriteProfileData saves.
                    byte[] temp = new byte[ProfileLength + ProfileLength * 12];
                    for (int i = 0; ProfileLength > i; i++)
                        temp[i] = EEPROM.EEPROMAddress.ProfileData[i + MainPage.Define.NowProfile * ProfileLength];
                    for (int i = 0; ProfileLength * 12 > i; i++)
                        temp[i + ProfileLength] = EEPROM.EEPROMAddress.ProfileData[i + 5 * ProfileLength + ProfileLength * 12 * MainPage.Define.NowProfile];
                    File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + ".pf", temp);
                }
                WriteProfileData(ApplyB, false);
                ListProfile();
                #endregion


                // Selecting the matching entry raises SelectionChanged, which loads that file back
                // into NowProfile.
                for (int i = 0; ProfileList.Items.Count > i; i++)
                {
                    if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text.ToString())
                    {
                        windowactive = false;
                        ProfileList.SelectedIndex = i;
                        windowactive = true;
                        Mouse.OverrideCursor = Cursors.Arrow;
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
        private void ProTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox s = (TextBox)sender;
            #region 偵測特殊字元

            // Each assignment to s.Text raises TextChanged again. One pass removes only the first
            // kind of forbidden file-name character it finds, but the nested calls repeat until
            // none remain.
            if (s.Text.Contains(@"\"))
                s.Text = s.Text.Replace(@"\", "");
            else if (s.Text.Contains(@"/"))
                s.Text = s.Text.Replace(@"/", "");
            else if (s.Text.Contains(":"))
                s.Text = s.Text.Replace(":", "");
            else if (s.Text.Contains(@"*"))
                s.Text = s.Text.Replace(@"*", "");
            else if (s.Text.Contains(@"?"))
                s.Text = s.Text.Replace(@"?", "");
            else if (s.Text.Contains('"'))
                s.Text = s.Text.Replace('"'.ToString(), "");
            else if (s.Text.Contains(@"<"))
                s.Text = s.Text.Replace(@"<", "");
            else if (s.Text.Contains(@">"))
                s.Text = s.Text.Replace(@">", "");
            else if (s.Text.Contains(@"|"))
                s.Text = s.Text.Replace(@"|", "");

            #endregion
            #region 超過十四字元，截斷
            // Names are cut to 14 characters, which keeps the UTF-16 name at 28 bytes, and the
            // caret is then moved to the end.
            if (s.Text.Length >= 15)
                s.Text = s.Text.Substring(0, 14);
            #endregion
            s.Select(s.Text.Length, 0);
        }

        /// <summary>
        /// Loads the selected file into NowProfile: the first 256 bytes replace its record and the
        /// next 3072 its twelve macro slots, then the changes are sent and saved. The file must
        /// hold at least 3328 bytes for the copy to finish. Index -1, raised when the list is
        /// cleared or reset, does nothing.
        /// </summary>
        private void ProfileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            #region 如果選擇的名稱存在則載入否則新增
            if (ProfileList.SelectedIndex > -1)
            {
                #region 載入
                Mouse.OverrideCursor = Cursors.Wait;
                ProfileList.ToolTip = ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).Content;
                ProTextBox.Text = ProfileList.ToolTip.ToString();
                ProTextBox.ToolTip = ProfileList.ToolTip.ToString();
                byte[] temp =File.ReadAllBytes(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                byte[] Profile_Name = Encoding.Unicode.GetBytes(ProTextBox.Text);

                EEPROM.EEPROMAddress.ProfileData[MainPage.Define.NowProfile * ProfileLength + 209] = (byte)Profile_Name.Length;
                for (int i = 0; ProfileLength > i; i++)
                    EEPROM.EEPROMAddress.ProfileData[MainPage.Define.NowProfile * ProfileLength + i] = temp[i];
                for (int i = 0; ProfileLength * 12 > i; i++)
                    EEPROM.EEPROMAddress.ProfileData[i + 5 * ProfileLength + ProfileLength * 12 * MainPage.Define.NowProfile] = temp[i + ProfileLength]; 
                // The handler is detached around WriteProfileData because that call rebuilds the
                // list and reselects the entry, which would otherwise raise this handler again.
                ProfileList.SelectionChanged -= ProfileList_SelectionChanged;
                WriteProfileData(ApplyB, false);
                ProfileList.SelectionChanged += ProfileList_SelectionChanged;
                ShowDeviceSetting();
                Mouse.OverrideCursor = Cursors.Arrow;
                #endregion
            }
            #endregion
        }

        private void MacroP_MouseEnter(object sender, MouseEventArgs e)
        {
            MacroP.Foreground = Brushes.Red;
        }
        private void MacroP_MouseLeave(object sender, MouseEventArgs e)
        {
            MacroP.Foreground = Brushes.White;
        }
        /// <summary>
        /// Opens the macro editor as an owned window and keeps the link text highlighted.
        /// </summary>
        private void MacroP_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MacroP.Foreground = Brushes.Red;
            MainPage.Functions.ShowWindow(new MacroPage(), this);
        }

        /// <summary>
        /// Writes TRUE under the zero-based ProfileNLinkON value for NowProfile, creating the key
        /// path first if it is missing. ShowDeviceSetting reads these values back.
        /// </summary>
        private void LinkB_Checked(object sender, RoutedEventArgs e)
        {
            #region Link Profile ON

            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.CreateSubKey("PelbeRex");

            rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.OpenSubKey("PelbeRex", true);
            rk = rk.CreateSubKey("GAMING MOUSE");

            rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.OpenSubKey("PelbeRex", true);
            rk = rk.OpenSubKey("GAMING MOUSE", true);
            rk = rk.CreateSubKey(MainPage.Define.ModelName);

            rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.OpenSubKey("PelbeRex", true);
            rk = rk.OpenSubKey("GAMING MOUSE", true);
            rk = rk.OpenSubKey(MainPage.Define.ModelName, true);
            switch (MainPage.Define.NowProfile)
            {
                case 0:
                    rk.SetValue("Profile0LinkON", "TRUE");
                    break;
                case 1:
                    rk.SetValue("Profile1LinkON", "TRUE");
                    break;
                case 2:
                    rk.SetValue("Profile2LinkON", "TRUE");
                    break;
                case 3:
                    rk.SetValue("Profile3LinkON", "TRUE");
                    break;
                case 4:
                    rk.SetValue("Profile4LinkON", "TRUE");
                    break;
            }
            #endregion
        }
        /// <summary>
        /// Same key handling as LinkB_Checked, but stores FALSE for NowProfile.
        /// </summary>
        private void LinkB_Unchecked(object sender, RoutedEventArgs e)
        {
            #region Link Profile OFF
            RegistryKey rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.CreateSubKey("PelbeRex");

            rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.OpenSubKey("PelbeRex", true);
            rk = rk.CreateSubKey("GAMING MOUSE");

            rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.OpenSubKey("PelbeRex", true);
            rk = rk.OpenSubKey("GAMING MOUSE", true);
            rk = rk.CreateSubKey(MainPage.Define.ModelName);

            rk = Registry.CurrentUser;
            rk = rk.OpenSubKey("Software", true);
            rk = rk.OpenSubKey("PelbeRex", true);
            rk = rk.OpenSubKey("GAMING MOUSE", true);
            rk = rk.OpenSubKey(MainPage.Define.ModelName, true);
            switch (MainPage.Define.NowProfile)
            {
                case 0:
                    rk.SetValue("Profile0LinkON", "FALSE");
                    break;
                case 1:
                    rk.SetValue("Profile1LinkON", "FALSE");
                    break;
                case 2:
                    rk.SetValue("Profile2LinkON", "FALSE");
                    break;
                case 3:
                    rk.SetValue("Profile3LinkON", "FALSE");
                    break;
                case 4:
                    rk.SetValue("Profile4LinkON", "FALSE");
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Dims the window to the shared opacity while a dialog is open; Window_Activated restores
        /// it.
        /// </summary>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            if (OwnedWindows.Count > 0)
            {
                Opacity = MainPage.Define.Opacity;
            }
        }
        /// <summary>
        /// Aborts the loader again if it is still running when the window has closed.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (ReadWriteThread != null)
                if (ReadWriteThread.ThreadState == System.Threading.ThreadState.Running)
                    ReadWriteThread.Abort();
        }

        /// <summary>
        /// Maps list index 0..13 to a fixed code passed to LanguageSelect; any other index,
        /// including -1, leaves the language as it is. Backup holds the previous language, so the
        /// tray texts and every text in the main grid can be translated from that language into the
        /// new one.
        /// </summary>
        private void Lan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int Backup = MainPage.Language.LanguageReturn();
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
            MainWindow.OSD.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.OSD.Text, Backup);
            MainWindow.AppStart.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.AppStart.Text, Backup);
            MainWindow.Exit.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Exit.Text, Backup);
            MainWindow.Web.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Web.Text, Backup);
            MainPage.Language.SetTextEX(MainG.Children, Backup);
        }

        /// <summary>
        /// Only the button named FP acts. It starts a helper program from a folder under the
        /// application's start path, and only while P is null, so repeated clicks start a single
        /// instance.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (((Button)sender).Name == "FP")
            {
                if (P == null)
                {
                    P = new Process();
                    ProcessStartInfo PRO = new ProcessStartInfo();
                    PRO.FileName = System.Windows.Forms.Application.StartupPath + "\\PLUS+\\PelbeRex PLUS+.exe";
                    PRO.WorkingDirectory = System.Windows.Forms.Application.StartupPath + "\\PLUS+\\";
                    PRO.CreateNoWindow = true;
                    P.EnableRaisingEvents = true;
                    P.StartInfo = PRO;
                    P.Exited += Process_Exited;
                    P.Start();
                }
            }
        }
        /// <summary>
        /// Raised because EnableRaisingEvents is set. Closing and clearing P lets the next click
        /// start the helper again.
        /// </summary>
        private void Process_Exited(object sender, EventArgs e)
        {
            P.Close();
            P = null;
        }
    }
}
