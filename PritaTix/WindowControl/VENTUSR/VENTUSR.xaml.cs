/*
 * Edits a mouse's five on-device profiles from a WPF window by sending HID feature reports. The
 * window keeps an image of the device memory in the shared EEPROM.EEPROMAddress.ProfileData array,
 * and ProfileDataTemp mirrors what the device last held. The constructor reads the active profile
 * and the enabled-profile mask. ReadP then runs LoadProfileData on a background thread, while the
 * LIMG timer animates a loading image and re-enables the window once LoadDone is set. Dialogs and
 * handlers edit ProfileData for the profile in MainPage.Define.NowProfile. WriteProfileData sends
 * only the bytes that differ from ProfileDataTemp and saves the profile with its macro slots to a
 * .pf file, and ProfileList's selection copies such a file back into the current profile. Detached
 * handlers and a disabled MainG keep UI updates, including profile switches reported through
 * WndProc message 0xFF, from being sent back to the device.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;

namespace PritaTix.WindowControl.VENTUSR
{
    public partial class VENTUSR
    {
        /// <summary>
        /// Offsets of each button's five bytes inside a 256-byte profile record. Add NowProfile ×
        /// 256 to reach the current profile. For example, B3 in profile 3 starts at 89 + 512 = 601.
        /// </summary>
        private readonly int[] B1Byte = {79, 80, 81, 82, 83};
        /// <summary>
        /// B2Byte to B5Byte continue in five-byte steps right after B1, so B2 starts at 84 and B5
        /// ends at 103. ShowDeviceSetting passes each group to LoadKey with ButtonNum 1–4, and
        /// WriteProfileData tests the first byte of each group for the macro type 6.
        /// </summary>
        private readonly int[] B2Byte = {84, 85, 86, 87, 88};
        private readonly int[] B3Byte = {89, 90, 91, 92, 93};
        private readonly int[] B4Byte = {94, 95, 96, 97, 98};
        private readonly int[] B5Byte = {99, 100, 101, 102, 103};
        /// <summary>
        /// B11 and B12 continue the same run at 104 and 109, so the seven buttons together use
        /// bytes 79–113 of a record. They are ButtonNum 5 and 6 in LoadKey, which picks their macro
        /// slots, and In 5 and 6 when MButtomLeftButtonUp opens the assignment dialog.
        /// </summary>
        private readonly int[] B11Byte = {104, 105, 106, 107, 108};
        private readonly int[] B12Byte = {109, 110, 111, 112, 113};
        /// <summary>
        /// Size of one record in ProfileData and the unit for every offset in this class: profile
        /// records, macro slots, the 0x100 step between profiles in the default image, and the
        /// address split in WriteProfileData. There, the remainder and quotient by 256 give the low
        /// and high address bytes.
        /// </summary>
        private const int ProfileLength = 256;
        /// <summary>
        /// 8-character binary mask of enabled profiles. The rightmost character is profile 1.
        /// </summary>
        private string ProfileOFF = "";
        /// <summary>
        /// Background thread that ReadP creates to run LoadProfileData. LIMG_Tick reads its
        /// ThreadState on every tick to choose between animating and finishing. Window_Closing and
        /// Window_Closed abort it while it is still in the Running state.
        /// </summary>
        private Thread ReadWriteThread;
        /// <summary>
        /// Timer for the loading animation. The constructor sets its 200 ms interval and Tick
        /// handler and starts it after ReadP. LIMG_Tick stops it once LoadDone is true and the
        /// loader has left the Running state.
        /// </summary>
        private readonly DispatcherTimer LIMG = new DispatcherTimer();

        /// <summary>
        /// Cursor position relative to the window's top-left corner, stored by Window_MouseMove.
        /// Window_MouseLeftButtonDown uses it to allow a drag only in the top strip, so a click
        /// before any mouse move is tested against the initial (0, 0).
        /// </summary>
        private Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// Set to true by Window_Activated, and cleared then set again around each programmatic
        /// ProfileList selection in ListProfile, LIMG_Tick, Profile1B_Checked and SaveProfileName.
        /// </summary>
        private bool windowactive;
        /// <summary>
        /// Written on the loader thread and polled on the UI thread by LIMG_Tick. LoadProfileData
        /// sets it when the load finishes, when a block answer starts with 255, and after a
        /// SystemException inside its try block.
        /// </summary>
        private bool LoadDone;
        /// <summary>
        /// Frame number of the loading animation, 0–11. ReadP resets it to 0. LIMG_Tick shows frame
        /// n + 1 and then increments it, and case 11 wraps it through -1.
        /// </summary>
        private int Conuter;
        /// <summary>
        /// Companion process that Button_Click starts for the FP button. It stays non-null from the
        /// start until Process_Exited closes and clears it, and that null test is what stops a
        /// second click from starting another copy.
        /// </summary>
        private Process P;
        /// <summary>
        /// White brush that most hover handlers pass as the third argument of
        /// MainPage.LabelSet.BackGround. The profile checkbox hover handlers call the two-argument
        /// form instead.
        /// </summary>
        private readonly SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Suffix counter for NewFile. It starts at 1 and is a field rather than a local, so a
        /// search that stopped at some number continues from there the next time an unsuffixed name
        /// is taken. It goes back to 1 only when a call with "01" finds that name free.
        /// </summary>
        private int filecount = 1;

        /// <summary>
        /// Builds the window state in a fixed order: shared buffers, model name and folders,
        /// controls, timer, device queries, checkbox states, then the background load and the
        /// profile list. Several steps read what an earlier step set, so reordering them breaks the
        /// dependencies noted below.
        /// </summary>
        public VENTUSR()
        {
            // Each macro buffer is one 256-byte record plus 36 bytes.
            EEPROM.EEPROMAddress.ProfileMacro1 = new byte[ProfileLength+36];
            EEPROM.EEPROMAddress.ProfileMacro2 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.ProfileMacro3 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.ProfileMacro4 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.ProfileMacro5 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.ProfileMacro6 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.ProfileMacro7 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.ProfileMacro8 = new byte[ProfileLength + 36];
            EEPROM.EEPROMAddress.ProfileMacro9 = new byte[ProfileLength + 36];

            // The nine unnumbered macro buffers above and the nine for each of profiles 1–5 all
            // get the same 292-byte size, so every construction of the window allocates 54 buffers
            // of 292 bytes.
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

            // ModelName is set first because both folder paths below include it.
            MainPage.Define.ModelName = "VENTUSR";
            // Both paths start at the user's Documents folder, given by SpecialFolder.Personal,
            // and end with a backslash. Later code depends on that trailing separator: it appends
            // bare names such as ProTextBox.Text + ".pf", and ListProfile strips the folder prefix
            // from full paths to get relative names.
            MainPage.Define.MacroFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                                                 "\\PelbeRex\\GAMING MOUSE\\" + MainPage.Define.ModelName + "\\Macro\\";
            MainPage.Define.ProfileFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                                                 "\\PelbeRex\\GAMING MOUSE\\" + MainPage.Define.ModelName + "\\Profile\\";

            // The named controls exist only after InitializeComponent, and the timer and
            // PathUIString use them.
            InitializeComponent();
            // At 200 ms per frame, the twelve frames repeat every 2.4 seconds while the loader
            // stays in the Running state.
            LIMG.Interval = new TimeSpan(0, 0, 0, 0, 200);
            LIMG.Tick += LIMG_Tick;
            // The language is applied before the device is queried, so the window's texts already
            // match the saved language when it is first shown.
            PathUIString();

            // CommandDelay is a shared MainPage.Define setting. This window sets it to 10 before
            // sending its first device command below.
            MainPage.Define.CommandDelay = 10;

            // ProfileData holds 85 records of 256 bytes each. Records 0–4 (bytes 0–1279) are
            // profiles 1–5. From byte 1280 comes the macro area, with seven 256-byte slots per
            // profile: profile p, slot b starts at 1280 + 256 * (7p + b). WriteProfileData scans
            // 80 records from 1280, which ends exactly at the last byte, 21759. Both arrays are
            // filled with the same 255 so that no byte differs, and WriteProfileData sends nothing
            // before the device data arrives.
            EEPROM.EEPROMAddress.ProfileData = new byte[ProfileLength * 85];
            EEPROM.EEPROMAddress.ProfileDataTemp = new byte[ProfileLength * 85];
            for (int i = 0; EEPROM.EEPROMAddress.ProfileData.Length > i; i++)
            {
                EEPROM.EEPROMAddress.ProfileData[i] = 255;
                EEPROM.EEPROMAddress.ProfileDataTemp[i] = 255;
            }
            // CreateDirectory does nothing if the folder exists. ListProfile below needs the
            // folder to enumerate.
            Directory.CreateDirectory(MainPage.Define.ProfileFolder);
            Directory.CreateDirectory(MainPage.Define.MacroFolder);

            // Each query is a SetFeature and GetFeature pair on the mouse device. The command
            // bytes 0, 0xDF and an index go out first, and the 9-byte answer read back carries the
            // value in byte 5. Index 25 is stored as the active profile, and index 24 below as the
            // enabled-profile mask.
            MainPage.Functions.SetFeature(new byte[] {0, 0xDF, 25, 0, 0}, MainPage.Define.MouseDevice, 9u);
            var read = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
            // Only the low hex digit of byte 5 is kept. For example, 0x32 formats as "32", and "2"
            // gives profile index 2.
            MainPage.Define.NowProfile = Convert.ToByte(String.Format("{0:X2}", read[5]).Substring(1, 1), 16);
            MainPage.Functions.SetFeature(new byte[] {0, 0xDF, 24, 0, 0}, MainPage.Define.MouseDevice, 9u);
            read = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
            ProfileOFF = Convert.ToString(read[5], 2);
            // Convert.ToString(x, 2) drops leading zeros, but later code indexes [3]..[7] and
            // takes Substring(0, 7), so the string must be exactly 8 characters. For example, 5
            // gives "101", which becomes "00000101".
            while (ProfileOFF.Length < 8)
            {
                ProfileOFF = "0" + ProfileOFF;
            }

            // Handlers are detached so that showing the stored mask does not send it back to the
            // device.
            Profile1BT.Checked -= Profile1BT_Checked;
            // All five checkboxes share one Checked and one Unchecked handler, which tell the
            // boxes apart by Name. Each line here removes that same handler from a different
            // control.
            Profile2BT.Checked -= Profile1BT_Checked;
            Profile3BT.Checked -= Profile1BT_Checked;
            Profile4BT.Checked -= Profile1BT_Checked;
            Profile5BT.Checked -= Profile1BT_Checked;
            Profile1BT.Unchecked -= Profile1BT_Unchecked;
            Profile2BT.Unchecked -= Profile1BT_Unchecked;
            Profile3BT.Unchecked -= Profile1BT_Unchecked;
            Profile4BT.Unchecked -= Profile1BT_Unchecked;
            Profile5BT.Unchecked -= Profile1BT_Unchecked;

            // Character 7 is bit 0, for profile 1; character 3 is bit 4, for profile 5.
            Profile1BT.IsChecked = ProfileOFF[7] == '1';
            Profile2BT.IsChecked = ProfileOFF[6] == '1';
            Profile3BT.IsChecked = ProfileOFF[5] == '1';
            Profile4BT.IsChecked = ProfileOFF[4] == '1';
            Profile5BT.IsChecked = ProfileOFF[3] == '1';

            // The handlers are reattached only after all five states are set. After this, each
            // user click on a box changes one character of ProfileOFF and sends the whole mask to
            // the device.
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
            // Starts the background load and disables the window until LIMG_Tick re-enables it.
            ReadP();

            // The timer must start after ReadP, because LIMG_Tick reads
            // ReadWriteThread.ThreadState without a null check.
            LIMG.Start();
            // The profile folder was created above, so GetFiles finds the directory. If ProTextBox
            // matches an entry, ListProfile selects it, which runs ProfileList_SelectionChanged
            // and loads that file into the current profile.
            ListProfile();
        }

        /// <summary>
        /// Called once from the constructor. Selecting the saved language index and then converting
        /// MainG's children applies the stored language to every text in the window.
        /// </summary>
        private void PathUIString()
        {
            // Setting the index runs Lan_SelectionChanged.
            Lan.SelectedIndex = MainPage.Functions.LanNumberReturn();
            MainPage.Functions.PathUIString(MainG.Children);
        }

        /// <summary>
        /// Rebuilds the list from every .pf file under the profile folder, including subfolders.
        /// Content may be shortened to 28 characters, while ToolTip keeps the full relative name.
        /// If the folder is empty, a "Default" profile is created first.
        /// </summary>
        private void ListProfile()
        {
            // Clearing the items resets SelectedIndex to -1. If an entry was selected, the
            // SelectionChanged that follows is ignored by ProfileList_SelectionChanged, which acts
            // only on indexes of 0 or more.
            ProfileList.Items.Clear();
            var Pf = Directory.GetFiles(MainPage.Define.ProfileFolder, "*.pf", SearchOption.AllDirectories);
            if (Pf.Length == 0)
            {
                // If the folder holds no .pf file, including in subfolders, a profile named
                // "Default" is written from the built-in template. The list then has at least that
                // entry, unless creating it throws something other than an IOException.
                NewFile(".pf", PritaTix.Properties.Resources.VENRUSRPF, MainPage.Define.ProfileFolder, "Default", "");
            }
            // The folder is listed a second time so that a Default file created just above appears
            // in the list.
            Pf = Directory.GetFiles(MainPage.Define.ProfileFolder, "*.pf", SearchOption.AllDirectories);
            for (int i = 0; Pf.Length > i; i++)
            {
                // For example, a file Sub\Game.pf under the profile folder becomes "Sub\Game".
                // File code appends ".pf" to the ToolTip and prefixes the folder to find the file
                // again, so the ToolTip must stay in the same relative form.
                var NewL = new ComboBoxItem
                {
                    VerticalAlignment = VerticalAlignment.Stretch,
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    Width = 190,
                    Height = 25,
                    MaxWidth = 190,
                    MaxHeight = 25,
                    MinHeight = 25,
                    Style = (Style)TryFindResource("TtComboBoxItemII"),
                    FontSize = 14,
                    Content = MainPage.Functions.SmallerString(Pf[i].Replace("\\\\", "\\").Replace(MainPage.Define.ProfileFolder, "").Replace(".pf", ""), 28),
                    ToolTip = Pf[i].Replace("\\\\", "\\").Replace(MainPage.Define.ProfileFolder, "").Replace(".pf", "")
                };
                ProfileList.Items.Add(NewL);
                NewL = null;
            }
            // Each entry's displayed text is compared with the name in ProTextBox. The first match
            // wins, so if two files share a displayed text, the one earlier in GetFiles order is
            // selected.
            for (int i = 0; ProfileList.Items.Count > i; i++)
            {
                if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text)
                {
                    windowactive = false;
                    // Setting the index loads that file into the current profile and writes it to
                    // the device through ProfileList_SelectionChanged.
                    ProfileList.SelectedIndex = i;
                    windowactive = true;
                    // The cursor is forced back to the arrow only on a match. Without one,
                    // Mouse.OverrideCursor stays as the caller left it.
                    Mouse.OverrideCursor = Cursors.Arrow;
                    return;
                }

                // -1 is set only after the last entry fails to match. An empty list leaves the
                // selection as Clear left it.
                if (ProfileList.Items.Count == i+1)
                {
                    ProfileList.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Same as ListProfile(), but matches the given name and leaves the cursor and windowactive
        /// alone.
        /// </summary>
        private void ListProfile(string SelectName)
        {
            ProfileList.Items.Clear();
            var Pf = Directory.GetFiles(MainPage.Define.ProfileFolder, "*.pf", SearchOption.AllDirectories);
            if (Pf.Length == 0)
            {
                // This overload seeds an empty folder from the Default1 resource, while the
                // parameterless ListProfile uses the VENRUSRPF resource.
                NewFile(".pf", PritaTix.Properties.Resources.Default1, MainPage.Define.ProfileFolder, "Default", "");
            }
            Pf = Directory.GetFiles(MainPage.Define.ProfileFolder, "*.pf", SearchOption.AllDirectories);
            for (int i = 0; Pf.Length > i; i++)
            {
                var NewL = new ComboBoxItem
                {
                    VerticalAlignment = VerticalAlignment.Stretch,
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    Width = 190,
                    Height = 25,
                    MaxWidth = 190,
                    MaxHeight = 25,
                    MinHeight = 25,
                    Style = (Style)TryFindResource("TtComboBoxItemII"),
                    FontSize = 14,
                    Content = MainPage.Functions.SmallerString(Pf[i].Replace("\\\\", "\\").Replace(MainPage.Define.ProfileFolder, "").Replace(".pf", ""), 28),
                    ToolTip = Pf[i].Replace("\\\\", "\\").Replace(MainPage.Define.ProfileFolder, "").Replace(".pf", "")
                };
                ProfileList.Items.Add(NewL);
                NewL = null;
            }
            for (int i = 0; ProfileList.Items.Count > i; i++)
            {
                // ImportB calls this with the imported file's name. A match sets SelectedIndex,
                // which runs ProfileList_SelectionChanged and loads that file into the current
                // profile. No match leaves the list with no selection.
                if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == SelectName)
                {
                    ProfileList.SelectedIndex = i;
                    return;
                }

                if (ProfileList.Items.Count == i + 1)
                {
                    ProfileList.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Only indexes 0–4 have a radio. Other values leave the selection unchanged.
        /// </summary>
        private void switchProfile()
        {
            // Called by Profile1BT_Checked after the mask is sent. If the matching radio is
            // already checked, nothing more happens; otherwise Profile1B_Checked runs for it.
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
        }

        /// <summary>
        /// Refreshes the current profile's view from ProfileData and the registry: the
        /// Normal/Battle radio from byte 25, LinkB from the stored link flag, and the seven button
        /// labels through LoadKey. It sends nothing to the device, but LinkB's handlers may write
        /// the link flag back to the registry.
        /// </summary>
        private void ShowDeviceSetting()
        {
            // Any value other than 3 shows Normal. The handler is detached so that no warning
            // appears and nothing is written.
            if (EEPROM.EEPROMAddress.ProfileData[25 + (ProfileLength * MainPage.Define.NowProfile)] < 3 || EEPROM.EEPROMAddress.ProfileData[25 + (ProfileLength * MainPage.Define.NowProfile)] > 3)
            {
                NormalB.Checked -= BattleB_Checked;
                NormalB.IsChecked = true;
                NormalB.Checked += BattleB_Checked;
            }
            else if (EEPROM.EEPROMAddress.ProfileData[25 + (ProfileLength * MainPage.Define.NowProfile)] == 3)
            {
                BattleB.Checked -= BattleB_Checked;
                BattleB.IsChecked = true;
                BattleB.Checked += BattleB_Checked;
            }
            try
            {
                // OpenSubKey returns null for a missing key, so each level is created before the
                // next one is opened.
                Registry.CurrentUser.OpenSubKey("Software", true).CreateSubKey("PelbeRex");
                Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true)
                    .CreateSubKey("GAMING MOUSE");
                Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true)
                    .OpenSubKey("GAMING MOUSE", true).CreateSubKey(MainPage.Define.ModelName);
                var ModelKey = Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true)
                    .OpenSubKey("GAMING MOUSE", true).OpenSubKey(MainPage.Define.ModelName, true);
                // Only indexes 0–4 have a value name, and any other NowProfile leaves LinkB
                // unchanged. The value names run from Profile0LinkON to Profile4LinkON, one less
                // than the profile number shown.
                switch (MainPage.Define.NowProfile)
                {
                    case 0:
                        // A missing value makes GetValue return null, so ToString throws a
                        // NullReferenceException. The catch below then shows the link as off.
                        // Setting IsChecked raises LinkB_Checked or LinkB_Unchecked, which writes
                        // the value back.
                        LinkB.IsChecked = ModelKey.GetValue("Profile0LinkON").ToString() == "TRUE";
                        break;
                    case 1:
                        LinkB.IsChecked = ModelKey.GetValue("Profile1LinkON").ToString() == "TRUE";
                        break;
                    case 2:
                        LinkB.IsChecked = ModelKey.GetValue("Profile2LinkON").ToString() == "TRUE";
                        break;
                    case 3:
                        LinkB.IsChecked = ModelKey.GetValue("Profile3LinkON").ToString() == "TRUE";
                        break;
                    case 4:
                        LinkB.IsChecked = ModelKey.GetValue("Profile4LinkON").ToString() == "TRUE";
                        break;
                }
            }
            catch (SystemException)
            {

                // Any SystemException lands here, not only the missing-value case, so a registry
                // error anywhere in the chain above also shows the link as off.
                LinkB.IsChecked = false;
            }



            // Each label comes from that button's five bytes in the current record. The last
            // argument is the ButtonNum that LoadKey uses for macro and app lookups. With
            // NowProfile 1, the second profile, B1 reads bytes 335–339.
            B1.Content = LoadKey(
                EEPROM.EEPROMAddress.ProfileData[B1Byte[0] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B1Byte[1] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B1Byte[2] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B1Byte[3] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B1Byte[4] + (MainPage.Define.NowProfile * ProfileLength)], 0);
            B1.ToolTip = B1.Content;
            B2.Content = LoadKey(
                EEPROM.EEPROMAddress.ProfileData[B2Byte[0] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B2Byte[1] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B2Byte[2] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B2Byte[3] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B2Byte[4] + (MainPage.Define.NowProfile * ProfileLength)], 1);
            B2.ToolTip = B2.Content;
            B3.Content = LoadKey(
                EEPROM.EEPROMAddress.ProfileData[B3Byte[0] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B3Byte[1] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B3Byte[2] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B3Byte[3] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B3Byte[4] + (MainPage.Define.NowProfile * ProfileLength)], 2);
            B3.ToolTip = B3.Content;
            B4.Content = LoadKey(
                EEPROM.EEPROMAddress.ProfileData[B4Byte[0] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B4Byte[1] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B4Byte[2] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B4Byte[3] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B4Byte[4] + (MainPage.Define.NowProfile * ProfileLength)], 3);
            B4.ToolTip = B4.Content;
            B5.Content = LoadKey(
                EEPROM.EEPROMAddress.ProfileData[B5Byte[0] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B5Byte[1] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B5Byte[2] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B5Byte[3] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B5Byte[4] + (MainPage.Define.NowProfile * ProfileLength)], 4);
            B5.ToolTip = B5.Content;

            // B11 and B12 use ButtonNum 5 and 6, the same numbers MButtomLeftButtonUp passes to
            // the assignment dialog for these buttons.
            B11.Content = LoadKey(
                EEPROM.EEPROMAddress.ProfileData[B11Byte[0] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B11Byte[1] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B11Byte[2] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B11Byte[3] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B11Byte[4] + (MainPage.Define.NowProfile * ProfileLength)], 5);
            B11.ToolTip = B11.Content;
            B12.Content = LoadKey(
                EEPROM.EEPROMAddress.ProfileData[B12Byte[0] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B12Byte[1] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B12Byte[2] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B12Byte[3] + (MainPage.Define.NowProfile * ProfileLength)],
                EEPROM.EEPROMAddress.ProfileData[B12Byte[4] + (MainPage.Define.NowProfile * ProfileLength)], 6);
            B12.ToolTip = B12.Content;
            // These texts are read from MainPage.Language on every refresh, so the tooltips take
            // whatever the language settings hold at that moment.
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
        /// Runs every 200 ms on the UI thread. While the loader thread is Running, it steps the
        /// animation. Once the thread has left Running and LoadDone is set, it stops the timer,
        /// checks the current profile's radio, hides the animation, enables MainG and selects the
        /// file whose name matches ProTextBox.
        /// </summary>
        private void LIMG_Tick(object sender, EventArgs e)
        {
            // ThreadState is exactly Running only while the loader is not blocked. During a wait
            // or sleep, the else branch runs, which only disables Apply/OK until LoadDone is set.
            if (ReadWriteThread.ThreadState == System.Threading.ThreadState.Running)
            {
                // Frames 0–10 show Load_1 to Load_11, and frame 11 shows Load_12 and wraps.
                switch (Conuter)
                {
                    case 0:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_1.png", UriKind.Absolute));
                        break;
                    case 1:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_2.png", UriKind.Absolute));
                        break;
                    case 2:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_3.png", UriKind.Absolute));
                        break;
                    case 3:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_4.png", UriKind.Absolute));
                        break;
                    case 4:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_5.png", UriKind.Absolute));
                        break;
                    case 5:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_6.png", UriKind.Absolute));
                        break;
                    case 6:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_7.png", UriKind.Absolute));
                        break;
                    case 7:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_8.png", UriKind.Absolute));
                        break;
                    case 8:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_9.png", UriKind.Absolute));
                        break;
                    case 9:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_10.png", UriKind.Absolute));
                        break;
                    case 10:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_11.png", UriKind.Absolute));
                        break;
                    // Setting -1 here makes the increment below restart the 12-frame cycle at 0.
                    case 11:
                        Conuter = -1;
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_12.png", UriKind.Absolute));
                        break;
                }
                // After case 11, this takes Conuter from -1 back to 0, so the next tick shows
                // Load_1 again.
                Conuter++;
            }
            else
            {
                if (LoadDone)
                {
                    // The timer is stopped first, so this block runs only once, and no later tick
                    // can enable the window again or repeat the selection.
                    LIMG.Stop();
                    // Checking a radio that is already checked raises no Checked event. This runs
                    // with MainG still disabled, so nothing is sent to the device.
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
                    // Clearing Source and hiding the image removes the animation that has been
                    // drawn over the window since ReadP.
                    Limg.Source = null;
                    Limg.Visibility = Visibility.Hidden;
                    // The window is enabled only after the radio is set, which keeps the profile
                    // selection from being echoed to the device.
                    MainG.IsEnabled = true;
                    // Setting SelectedIndex to a different index raises
                    // ProfileList_SelectionChanged, which loads that file into the current profile
                    // and writes it to the device. That handler does not check windowactive.
                    for (int i = 0; ProfileList.Items.Count > i; i++)
                    {
                        if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text)
                        {
                            windowactive = false;
                            ProfileList.SelectedIndex = i;
                            windowactive = true;
                            // Apply and OK are turned off after the selection, the same state
                            // WriteProfileData leaves them in.
                            ApplyB.IsEnabled = false;
                            OKB.IsEnabled = false;
                            Mouse.OverrideCursor = Cursors.Arrow;
                            return;
                        }
                        if (ProfileList.Items.Count == i+1)
                        {
                            ProfileList.SelectedIndex = -1;
                        }
                    }
                }
                // This also runs after LoadDone when no list entry matched, and on every tick
                // while the loader is blocked. Apply and OK therefore stay off until the user
                // edits something.
                ApplyB.IsEnabled = false;
                OKB.IsEnabled = false;
            }

        }

        /// <summary>
        /// Turns a button's five stored bytes into its label. Data1 is the action type. Unknown
        /// types show "Disable", and a known type with an unmatched code gives an empty string.
        /// </summary>
        private string LoadKey(byte Data1, byte Data2, byte Data3, byte Data4, byte Data5, int ButtonNum)
        {
            // OutPut starts empty, so a case that matches none of its listed codes returns an
            // empty label, not "Disable".
            string OutPut = "";
            switch (Data1)
            {
                // Every type from 0x00 to 0x15 has its own case, so only 0x16–0xFF reach this
                // default. An erased byte of 255, the value ProfileData starts with, therefore
                // reads as Disable.
                default:
                    OutPut = MainPage.Language.ReturnToolTipMultiLan("Disable");
                    break;

                // Type 0: Data2 values 0 and 1 are the two scroll directions, and any other value
                // gives an empty label.
                case 0x00:
                    switch (Data2)
                    {
                        case 0x00:
                            OutPut = MainPage.Language.ReturnToolTipMultiLan("Scroll Up");
                            break;
                        case 0x01:
                            OutPut = MainPage.Language.ReturnToolTipMultiLan("Scroll Down");
                            break;
                    }
                    break;
                // Type 1: only the single-bit Data2 values 0x01 to 0x10 are listed, so a combined
                // value such as 0x03 matches no case and gives an empty label.
                case 0x01:
                    switch (Data2)
                    {
                        case 0x01:
                            OutPut = MainPage.Language.ReturnToolTipMultiLan("Click");
                            break;
                        case 0x02:
                            OutPut = MainPage.Language.ReturnToolTipMultiLan("Right Button");
                            break;
                        case 0x04:
                            OutPut = MainPage.Language.ReturnToolTipMultiLan("Scroll Button");
                            break;
                        case 0x08:
                            OutPut = MainPage.Language.ReturnToolTipMultiLan("Backward");
                            break;
                        case 0x10:
                            OutPut = MainPage.Language.ReturnToolTipMultiLan("Forward");
                            break;
                    }
                    break;
                // Each single bit of Data2 maps to one key from 0x70–0x77 in GetKeyData, apart
                // from the Data3 special cases. Several bits set at once give an empty label.
                case 0x02:
                    switch (Data2)
                    {
                        // With no Data2 bit set, the label comes from Data3 alone. 0x3E has a
                        // fixed name, and every other code is looked up through GetKeyData, whose
                        // first element is the display text.
                        case 0x00:
                            if (Data3 == 0x3E)
                            {
                                OutPut = MainPage.Language.ReturnToolTipMultiLan("Web Browser refresh");
                            }
                            else
                            {
                                OutPut = MainPage.Language.ReturnToolTipMultiLan(MainPage.Macro.GetKeyData(Data3)[0]);
                            }
                            break;
                        case 0x01:
                            if (Data3 == 0x06)
                            {
                                OutPut = MainPage.Language.ReturnToolTipMultiLan("Copy");
                            }
                            else if (Data3 == 0x19)
                            {
                                OutPut = MainPage.Language.ReturnToolTipMultiLan("Paste");
                            }
                            else
                            {
                                // Without the Copy or Paste code, only the name for this Data2 bit
                                // is shown, and Data3 does not appear in the label.
                                OutPut = MainPage.Macro.GetKeyData(0x70)[0];
                            }
                            break;
                        case 0x02:
                            OutPut = MainPage.Macro.GetKeyData(0x71)[0];
                            break;
                        case 0x04:
                            if (Data3 == 0x4A)
                            {
                                OutPut = MainPage.Language.ReturnToolTipMultiLan("Web Browser Home");
                            }
                            else if (Data3 == 0x2B)
                            {
                                OutPut = MainPage.Language.ReturnToolTipMultiLan("Alt-Tab");
                            }
                            else
                            {
                                OutPut = MainPage.Macro.GetKeyData(0x72)[0];
                            }
                            break;
                        case 0x08:
                            if (Data3 == 0x07)
                            {
                                OutPut = MainPage.Language.ReturnToolTipMultiLan("Show Desktop");
                            }
                            else
                            {
                                OutPut = MainPage.Macro.GetKeyData(0x73)[0];
                            }
                            break;
                        case 0x10:
                            OutPut = MainPage.Macro.GetKeyData(0x74)[0];
                            break;
                        case 0x20:
                            OutPut = MainPage.Macro.GetKeyData(0x75)[0];
                            break;
                        case 0x40:
                            OutPut = MainPage.Macro.GetKeyData(0x76)[0];
                            break;
                        case 0x80:
                            OutPut = MainPage.Macro.GetKeyData(0x77)[0];
                            break;
                    }
                    break;
                case 0x03:
                    // For this type, Data3 selects the group and Data2 the code within it.
                    switch (Data3)
                    {
                        case 0x00:
                            switch (Data2)
                            {
                                case 0xEA:
                                    OutPut = MainPage.Language.ReturnToolTipMultiLan("Volume Down");
                                    break;
                                case 0xE9:
                                    OutPut = MainPage.Language.ReturnToolTipMultiLan("Volume Up");
                                    break;
                                case 0xB5:
                                    OutPut = MainPage.Language.ReturnToolTipMultiLan("Next Track");
                                    break;
                                case 0xB6:
                                    OutPut = MainPage.Language.ReturnToolTipMultiLan("Prev Track");
                                    break;
                                case 0xCD:
                                    OutPut = MainPage.Language.ReturnToolTipMultiLan("Play/ Pause");
                                    break;
                            }
                            break;
                        // Group 1 lists only code 0x83 and group 2 only 0x23. Any other Data2, or
                        // a group above 2, gives an empty label.
                        case 0x01:
                            if (Data2 == 0x83)
                            {
                                OutPut = MainPage.Language.ReturnToolTipMultiLan("Media Player");
                            }
                            break;
                        case 0x02:
                            if (Data2 == 0x23)
                            {
                                OutPut = MainPage.Language.ReturnToolTipMultiLan("Web Browser");
                            }
                            break;
                    }
                    break;
                // Types 0x04, 0x09–0x0E, 0x10 and 0x15 are labelled from Data1 alone, and their
                // other four bytes are not read.
                case 0x04:
                    OutPut = MainPage.Language.ReturnToolTipMultiLan("Double Click");
                    break;
                // Types 0x05, 0x07, 0x08 and 0x11–0x14 return an empty label.
                case 0x05:
                    break;
                case 0x06:
                    try
                    {
                        // Macro slot for this profile and button: byte +5 holds the name length in
                        // bytes, and the UTF-16 name starts at +6. For profile index 1 and
                        // ButtonNum 2, the slot is 1280 + 256 × 9 = 3584, so the length is at
                        // 3589.
                        int Length = EEPROM.EEPROMAddress.ProfileData[1280 + (ProfileLength * ((7 * MainPage.Define.NowProfile) + ButtonNum)) + 5];
                        // Up to 50 bytes, or 25 UTF-16 characters, are read. For the last button,
                        // ButtonNum 6, the read ends at offset 55 of its slot, well inside the 256
                        // bytes.
                        byte[] WordArray = new byte[50];
                        for (int i = 0; 50 > i; i++)
                        {
                            WordArray[i] = EEPROM.EEPROMAddress.ProfileData[1280 + (ProfileLength * ((7 * MainPage.Define.NowProfile) + ButtonNum)) + 6 + i];
                        }
                        // Length / 2 characters are kept. A length above 50 makes Remove throw,
                        // and the label stays empty.
                        OutPut = Encoding.Unicode.GetString(WordArray).Remove(Length / 2);
                    }
                    catch (SystemException)
                    {
                    }

                    break;
                case 0x07:
                    break;
                case 0x08:
                    break;
                case 0x09:
                    OutPut = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Up");
                    break;
                case 0x0a:
                    OutPut = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Down");
                    break;
                case 0x0B:
                    OutPut = MainPage.Language.ReturnToolTipMultiLan("Rotate [+]");
                    break;
                case 0x0C:
                    OutPut = MainPage.Language.ReturnToolTipMultiLan("Rotate [-]");
                    break;
                case 0x0D:
                    OutPut = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [+]");
                    break;
                case 0x0E:
                    OutPut = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [-]");
                    break;
                case 0x0F:
                    // The label is element 1 of the array that RunApp returns for this profile,
                    // button and model, with false as the third argument.
                    OutPut = MainPage.Functions.RunApp(MainPage.Define.NowProfile, ButtonNum, false, MainPage.Define.ModelName)[1];
                    break;
                case 0x10:
                    OutPut = MainPage.Language.ReturnToolTipMultiLan("Temporary");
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
                    OutPut = MainPage.Language.ReturnToolTipMultiLan("On The Fly");
                    break;
            }
            return OutPut;
        }

        /// <summary>
        /// Compares one 0x800-byte device block with the built-in defaults and writes the defaults
        /// back if they differ.
        /// </summary>
        private bool VerifyEEPROM(byte Block)
        {
            // The reply is indexed up to 0x803, so it must hold a 4-byte header plus the block's
            // 0x800 bytes. The request names the block in byte 3 and has 0 in byte 4, where the
            // rewrite announcement below has 1.
            var Data = MainPage.Functions.HIDSetFeature(new byte[] { 0x0C, 0xc4, 0x13, Block, 0 }, MainPage.Define.HIDDevice, MainPage.Define.HIDDevice, 2053, 14, 0, 2053u, 500);

            // i is the absolute device offset, so VENTUSRDefault must hold at least 4 × 0x800
            // bytes. The answer byte is found 4 header bytes in, relative to the block start.
            for (int i = (Block * 0x800); i < 0x800 + (Block * 0x800); i++)
            {
                // Offsets 0xF0–0xFF and 0x80–0x88 are left out of the comparison. Both ranges lie
                // in block 0, so other blocks compare every byte.
                if (i < 0xF0 || i > 0xFF)
                {
                    if (i < 0x80 || i > 0x88)
                    {
                        // For block 2, for example, i runs from 0x1000 to 0x17FF and is compared
                        // with Data[4] to Data[0x803].
                        if (PritaTix.Properties.Resources.VENTUSRDefault[i] != Data[i + 4 - (Block * 0x800)])
                        {
                            // On the first mismatch, the whole block is rewritten from the
                            // defaults and the scan stops. The method returns true in every case.
                            var Data2 = new byte[0x805];
                            // Data2[4..0x803] receives the whole default block. For block 1,
                            // Data2[4] is default byte 0x800 and Data2[0x803] is default byte
                            // 0xFFF.
                            for (int j = 4; j < 0x804; j++)
                            {
                                Data2[j] = PritaTix.Properties.Resources.VENTUSRDefault[j + (Block * 0x800) - 4];
                            }
                            // Frame layout: [0] 0x0E, [1] 0, [2] block number, [3] checksum,
                            // [4..0x803] the 0x800 block bytes.
                            Data2[0] = 0x0E;
                            Data2[1] = 0;
                            Data2[2] = Block;
                            // The sum wraps in a byte over data bytes 4..0x804. The last of these
                            // is never filled, so it adds zero.
                            byte CheckSum = 0;
                            for (int j = 4; j < 0x805; j++)
                            {
                                CheckSum += Data2[j];
                            }
                            // This takes the two's complement so that data plus checksum sum to 0
                            // mod 256. For example, a sum of 0x37 gives 0xC9, and 0x37 + 0xC9 =
                            // 0x100. A sum of 0 is skipped because 256 would overflow
                            // Convert.ToByte.
                            if (Convert.ToInt16(CheckSum) != 0)
                            {
                                CheckSum = Convert.ToByte(255 - CheckSum + 1);
                            }
                            Data2[3] = Convert.ToByte(CheckSum);
                            // The block number is announced with 1 in the last byte before the
                            // 0x805-byte frame goes out on the HID interface.
                            MainPage.Functions.SetFeature(new byte[] { 0x0C, 0xc4, 0x13, Block, 1 }, MainPage.Define.HIDDevice, 9u);
                            MainPage.Functions.HIDSetFeature(Data2, MainPage.Define.HIDDevice, MainPage.Define.HIDDevice, 9, 12, 1, 2053u, 500);
                            break;
                        }
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Runs on ReadWriteThread, so it touches only the shared arrays, the device and LoadDone,
        /// never WPF controls.
        /// </summary>
        private void LoadProfileData()
        {
            // Byte 5 of this answer decides whether the defaults check below runs. Nothing else
            // from the reply is used.
            MainPage.Functions.SetFeature(new byte[] {0, 0xdf, 2, 0, 0}, MainPage.Define.MouseDevice, 9u);
            // Blocks 0–3 are checked against the defaults only when byte 5 of this answer is not
            // 4.
            if (MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9)[5] != 4)
            {
                VerifyEEPROM(0);
                VerifyEEPROM(1);
                VerifyEEPROM(2);
                VerifyEEPROM(3);
                // After the four checks, a 0xC4 command with zero arguments goes to the mouse
                // interface. WriteProfileData sends the same command byte after its writes.
                MainPage.Functions.SetFeature(new byte[] { 0, 0xc4, 0x00, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9u);
            }
            try
            {
                // Block 0 is read once. The copy below needs at least 260 + 1280 = 1540 bytes in
                // the reply, and the 255 check runs before any byte is copied.
                var Data = MainPage.Functions.HIDSetFeature(new byte[] { 0x0c, 0xc4, 0x13, 0x00, 0x00 }, MainPage.Define.HIDDevice, MainPage.Define.HIDDevice, 2053, 14, 0, 2053u, 500);
                // An answer whose first byte is 255 ends the load, with LoadDone set as after an
                // exception, so the window is enabled again.
                if (Data[0] == 255)
                {
                    LoadDone = true;
                    return;
                }
                for (int i = 0; i < ProfileLength * 5; i++)
                {
                    // Each block answer starts with a 4-byte header. Offset 260 skips that header
                    // and the first 256 bytes of block 0, so profile p is read from device address
                    // 0x100 * (p + 1). That matches the +ProfileLength in WriteProfileData and the
                    // default offsets used by RestoreB.
                    EEPROM.EEPROMAddress.ProfileData[i] = Data[260 + i];
                    // Both arrays receive the same bytes. Right after a load, WriteProfileData
                    // therefore finds no difference and sends nothing until a handler edits
                    // ProfileData.
                    EEPROM.EEPROMAddress.ProfileDataTemp[i] = Data[260 + i];
                }

                // Blocks 1 and 2 are not read here; the macro area in ProfileData comes from
                // device blocks 3–7.
                for (int Block = 3; Block < 8; Block++)
                {
                    Data = MainPage.Functions.HIDSetFeature(new byte[] { 0x0c, 0xc4, 0x13, (byte)Block, 0x00 }, MainPage.Define.HIDDevice, MainPage.Define.HIDDevice, 2053, 14, 0, 2053u, 500);
                    if (Data[0] == 255)
                    {
                        LoadDone = true;
                        return;
                    }
                    for (int i = 0; i < 0x800; i++)
                    {
                        // Blocks 3–7 fill the macro area in order. Block 5, for example, lands at
                        // 1280 + 2 * 0x800 = 5376. The five blocks cover 10240 bytes, which is the
                        // 5 × 7 × 256 macro slots.
                        EEPROM.EEPROMAddress.ProfileData[(ProfileLength * 5) + i + (0x800 * (Block - 3))] = Data[4 + i];
                        EEPROM.EEPROMAddress.ProfileDataTemp[(ProfileLength * 5) + i + (0x800 * (Block - 3))] = Data[4 + i];
                    }
                }
            }
            catch (SystemException)
            {
                
            }

            // LIMG_Tick waits for this flag before re-enabling the window. The flag is only ever
            // set to true.
            LoadDone = true;
        }

        /// <summary>
        /// Window_Loaded hooks this into the window's message loop. Only message 0xFF is handled:
        /// wParam picks the event and lParam carries its value. It returns IntPtr.Zero without
        /// setting handled, so normal processing goes on for every message.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (Msg == 0xff)
            {
                // lParam is formatted as 6 hex digits, and characters 2–3 are bits 8–15. For
                // example, 0x000200 gives "02", which selects Profile3B.
                string ReadLparam = string.Format("{0:X6}", (int) lParam);
                int ReadWparam = (int) wParam;
                switch (ReadWparam)
                {
                    // 0xA203 reports a profile change from the device. NowProfile is set from
                    // lParam before the radio changes. A value above 4 matches no radio, so
                    // NowProfile changes but no radio is updated.
                    case 0xA203:
                        Cursor = Cursors.Wait;
                        MainPage.Define.NowProfile = Convert.ToByte(ReadLparam.Substring(2, 2), 16);
                        // The grid is disabled before the radio changes so that Profile1B_Checked
                        // does not send a switch back to the device that reported it.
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
                        // Clearing Cursor returns this window to its default cursor after the wait
                        // cursor set at the start of the case.
                        Cursor = null;
                        break;
                    // Byte 6 changes only in ProfileData, while ProfileDataTemp keeps the old
                    // value. The next WriteProfileData therefore sends this byte to the device
                    // along with any other edits.
                    case 0xA303:
                        // Values 0–3 store 64–67 in byte 6 of the current profile. Any other value
                        // changes nothing.
                        switch (Convert.ToByte(ReadLparam.Substring(2, 2), 16))
                        {
                            case 0:
                                EEPROM.EEPROMAddress.ProfileData[(ProfileLength * MainPage.Define.NowProfile)+6] = 64;
                                break;
                            case 1:
                                EEPROM.EEPROMAddress.ProfileData[(ProfileLength * MainPage.Define.NowProfile) + 6] = 65;
                                break;
                            case 2:
                                EEPROM.EEPROMAddress.ProfileData[(ProfileLength * MainPage.Define.NowProfile) + 6] = 66;
                                break;
                            case 3:
                                EEPROM.EEPROMAddress.ProfileData[(ProfileLength * MainPage.Define.NowProfile) + 6] = 67;
                                break;
                        }
                        break;
                }

                // The same message goes to the first owned window, so an open dialog also sees it.
                if (OwnedWindows.Count > 0)
                {
                    MainPage.NativeMethods.PostMessage(new WindowInteropHelper(OwnedWindows[0]).Handle, 0xff, wParam, lParam);
                }
            }
            return IntPtr.Zero;
        }
        /// <summary>
        /// Registers WndProc on the window handle, which now exists, and stores that handle in the
        /// registry after creating the key levels.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A window handle exists only once the window is loaded, so the hook cannot be added
            // in the constructor.
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);

            Registry.CurrentUser.OpenSubKey("Software", true).CreateSubKey("PelbeRex");
            Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).CreateSubKey("GAMING MOUSE");
            // The handle is stored under the model's registry key.
            Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).OpenSubKey("GAMING MOUSE", true).SetValue("VENTUSRHandle", new WindowInteropHelper(this).Handle);
        }

        /// <summary>
        /// Closes every owned window, stops the animation, and aborts the loader if it is still
        /// Running. Cancel is never set, so the close always goes ahead.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            var Temp = OwnedWindows;
            for (int i = 0; Temp.Count > i; i++)
            {
                Temp[i].Close();
            }
            LIMG.Stop();
            if (ReadWriteThread != null && ReadWriteThread.ThreadState == System.Threading.ThreadState.Running)
            {
                try
                {
                    // Abort raises ThreadAbortException inside LoadProfileData. Any exception from
                    // the Abort call itself is swallowed, and closing continues.
                    ReadWriteThread.Abort();
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// windowactive is set to true on every activation, whether or not the opacity changes.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            // Full opacity returns unless the first owned window is still open with no
            // DialogResult.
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
                    // If reading DialogResult throws, full opacity is restored anyway.
                    Opacity = 1;
                }
            }
            else
            {
                Opacity = 1;
            }
            windowactive = true;
        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            // The position is relative to this window, so the drag test in
            // Window_MouseLeftButtonDown does not depend on where the window sits on screen.
            WindowMouseXY = Mouse.GetPosition(this);
            // The window's screen position is copied into the shared MainPage.Define fields on
            // every mouse move over the window.
            MainPage.Define.Top = Top;
            MainPage.Define.Left = Left;
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Dragging starts only in the top 45 pixels and left of x = 1048, keeping the
                // title-bar buttons clickable.
                if (WindowMouseXY.X < 1048 && WindowMouseXY.Y < 45)
                {
                    // DragMove throws InvalidOperationException when the left button is not down,
                    // and the catch ignores that case.
                    DragMove();
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void MouseDownHandle(object sender, MouseButtonEventArgs e)
        {
            // Marks clicks on buttons as handled so that they do not bubble up to the window and
            // start a drag.
            e.Handled = true;
        }

        /// <summary>
        /// Hover handler for the button labels. Names ending in "B" get their own image and a
        /// matching line image. The plain names B1–B12 get the generic highlight and a line, and
        /// B11 and B12 also get their scroll images.
        /// </summary>
        private void MButtonEnter(object sender, MouseEventArgs e)
        {
            if (((Label) sender).Name == "B1B")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSZ/B1.png", UriKind.Absolute), Color1);
                MainPage.LabelSet.BackGround(MouseLine,
                    new Uri(@"pack://application:,,,/Resources/VENTUS R/VentusR-Line-1.png", UriKind.Absolute), Color1);
            }
            else if (((Label) sender).Name == "B2B")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSZ/B2.png", UriKind.Absolute), Color1);
                MainPage.LabelSet.BackGround(MouseLine,
                    new Uri(@"pack://application:,,,/Resources/VENTUSZ/MButtonLineB2.png"), Color1);
            }
            else if (((Label) sender).Name == "B3B")
            {
                MainPage.LabelSet.BackGround(MouseLine,
                    new Uri(@"pack://application:,,,/Resources/VENTUSZ/MButtonLineB3.png"), Color1);
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSZ/B3.png", UriKind.Absolute), Color1);
            }
            else if (((Label) sender).Name == "B4B")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSZ/B4.png", UriKind.Absolute), Color1);
                MainPage.LabelSet.BackGround(MouseLine,
                    new Uri(@"pack://application:,,,/Resources/VENTUSZ/MButtonLineB4.png", UriKind.Absolute), Color1);
            }
            else if (((Label) sender).Name == "B5B")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSZ/B5.png", UriKind.Absolute), Color1);
                MainPage.LabelSet.BackGround(MouseLine,
                    new Uri(@"pack://application:,,,/Resources/VENTUSZ/MButtonLineB5.png", UriKind.Absolute), Color1);
            }
            else if (((Label) sender).Name == "B6B")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSZ/B6.png", UriKind.Absolute), Color1);
                MainPage.LabelSet.BackGround(MouseLine,
                    new Uri(@"pack://application:,,,/Resources/VENTUSZ/MButtonLineB6.png", UriKind.Absolute), Color1);
            }
            else if (((Label) sender).Name == "B7B")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSZ/B7.png", UriKind.Absolute), Color1);
                MainPage.LabelSet.BackGround(MouseLine,
                    new Uri(@"pack://application:,,,/Resources/VENTUSZ/MButtonLineB7.png", UriKind.Absolute), Color1);
            }
            else if (((Label) sender).Name == "B8B")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSZ/B8.png", UriKind.Absolute), Color1);
                MainPage.LabelSet.BackGround(MouseLine,
                    new Uri(@"pack://application:,,,/Resources/VENTUSZ/MButtonLineB8.png", UriKind.Absolute), Color1);
            }
            else if (((Label) sender).Name == "B9B")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSZ/B9.png", UriKind.Absolute), Color1);
                MainPage.LabelSet.BackGround(MouseLine,
                    new Uri(@"pack://application:,,,/Resources/VENTUSZ/MButtonLineB9.png", UriKind.Absolute), Color1);
            }
            else if (((Label) sender).Name == "B10B")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSZ/B10.png", UriKind.Absolute), Color1);
                MainPage.LabelSet.BackGround(MouseLine,
                    new Uri(@"pack://application:,,,/Resources/VENTUSZ/MButtonLineB10.png", UriKind.Absolute), Color1);
            }
            else
            {
                // B11 and B12 get this generic image first, and their scroll images below replace
                // it.
                MainPage.LabelSet.BackGround(((Label)sender), new Uri(@"pack://application:,,,/Resources/VENTUSX/MButtonON.png", UriKind.Absolute), Color1);
                if (((Label) sender).Name == "B1")
                {
                    MainPage.LabelSet.BackGround(MouseLine,
                        new Uri(@"pack://application:,,,/Resources/VENTUS R/VentusR-Line-1.png", UriKind.Absolute),
                        Color1);
                }
                else if (((Label) sender).Name == "B2")
                {
                    MainPage.LabelSet.BackGround(MouseLine,
                        new Uri(@"pack://application:,,,/Resources/VENTUS R/VentusR-Line-2.png", UriKind.Absolute),
                        Color1);
                }
                else if (((Label) sender).Name == "B3")
                {
                    MainPage.LabelSet.BackGround(MouseLine,
                        new Uri(@"pack://application:,,,/Resources/VENTUS R/VentusR-Line-3.png", UriKind.Absolute),
                        Color1);
                }
                else if (((Label) sender).Name == "B4")
                {
                    // B4 shows line image 5, and B5 shows line image 4.
                    MainPage.LabelSet.BackGround(MouseLine,
                        new Uri(@"pack://application:,,,/Resources/VENTUS R/VentusR-Line-5.png", UriKind.Absolute),
                        Color1);
                }
                else if (((Label) sender).Name == "B5")
                {
                    MainPage.LabelSet.BackGround(MouseLine,
                        new Uri(@"pack://application:,,,/Resources/VENTUS R/VentusR-Line-4.png", UriKind.Absolute),
                        Color1);
                }
                else if (((Label) sender).Name == "B6")
                {
                    MainPage.LabelSet.BackGround(MouseLine,
                        new Uri(@"pack://application:,,,/Resources/VENTUSZ/MButtonLineB6.png"), Color1);
                }
                else if (((Label) sender).Name == "B7")
                {
                    MainPage.LabelSet.BackGround(MouseLine,
                        new Uri(@"pack://application:,,,/Resources/VENTUSZ/MButtonLineB7.png"), Color1);
                }
                else if (((Label) sender).Name == "B8")
                {
                    MainPage.LabelSet.BackGround(MouseLine,
                        new Uri(@"pack://application:,,,/Resources/VENTUSZ/MButtonLineB8.png"), Color1);
                }
                else if (((Label) sender).Name == "B9")
                {
                    MainPage.LabelSet.BackGround(MouseLine,
                        new Uri(@"pack://application:,,,/Resources/VENTUSZ/MButtonLineB9.png"), Color1);
                }
                else if (((Label) sender).Name == "B10")
                {
                    MainPage.LabelSet.BackGround(MouseLine,
                        new Uri(@"pack://application:,,,/Resources/VENTUSZ/MButtonLineB10.png"), Color1);
                }
                else if (((Label) sender).Name == "B11")
                {
                    MainPage.LabelSet.BackGround(((Label) sender),
                        new Uri(@"pack://application:,,,/Resources/VENTUSX/MSCROLLUON.png", UriKind.Absolute), Color1);
                    MainPage.LabelSet.BackGround(MouseLine,
                        new Uri(@"pack://application:,,,/Resources/VENTUS R/VentusR-Line-U.png", UriKind.Absolute),
                        Color1);
                }
                else if (((Label) sender).Name == "B12")
                {
                    MainPage.LabelSet.BackGround(((Label) sender),
                        new Uri(@"pack://application:,,,/Resources/VENTUSX/MSCROLLDON.png", UriKind.Absolute), Color1);
                    MainPage.LabelSet.BackGround(MouseLine,
                        new Uri(@"pack://application:,,,/Resources/VENTUS R/VentusR-Line-D.png", UriKind.Absolute),
                        Color1);
                }
            }
        }

        /// <summary>
        /// Reverses MButtonEnter: every label returns to the off image, B11 and B12 then to their
        /// scroll images, and the line is cleared.
        /// </summary>
        private void MButtonLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround(((Label)sender), new Uri(@"pack://application:,,,/Resources/VENTUSX/MButtonOFF.png", UriKind.Absolute), Color1);
            if (((Label) sender).Name == "B11")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSX/MSCROLLUOFF.png", UriKind.Absolute), Color1);
            }
            else if (((Label) sender).Name == "B12")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSX/MSCROLLDOFF.png", UriKind.Absolute), Color1);
            }
            // Clearing Background hides whichever line image MButtonEnter put on MouseLine.
            MouseLine.Background = null;
        }


        /// <summary>
        /// Opens the assignment dialog for the clicked button, then sets the current profile's
        /// radio again and redraws all labels from ProfileData.
        /// </summary>
        private void MButtomLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The guard applies only when the clicked label shows MainPage.Language.Text001. Other
            // labels go straight to the dialog.
            if (((Label) sender).Content.ToString() == MainPage.Language.Text001)
            {
                // Depth counts matching buttons across all seven. For example, in a profile where
                // only B1 is set to Click, Depth ends at 1 and the guard refuses.
                int Depth = 0;
                // Counts this profile's buttons set to type 1, code 1, which LoadKey labels
                // "Click". If only one is left, it cannot be reassigned.
                if (EEPROM.EEPROMAddress.ProfileData[B1Byte[0] + (ProfileLength * MainPage.Define.NowProfile)] == 1 && EEPROM.EEPROMAddress.ProfileData[B1Byte[1] + (ProfileLength * MainPage.Define.NowProfile)] == 1)
                {
                    Depth++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[B2Byte[0] + (ProfileLength * MainPage.Define.NowProfile)] == 1 && EEPROM.EEPROMAddress.ProfileData[B2Byte[1] + (ProfileLength * MainPage.Define.NowProfile)] == 1)
                {
                    Depth++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[B3Byte[0] + (ProfileLength * MainPage.Define.NowProfile)] == 1 && EEPROM.EEPROMAddress.ProfileData[B3Byte[1] + (ProfileLength * MainPage.Define.NowProfile)] == 1)
                {
                    Depth++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[B4Byte[0] + (ProfileLength * MainPage.Define.NowProfile)] == 1 && EEPROM.EEPROMAddress.ProfileData[B4Byte[1] + (ProfileLength * MainPage.Define.NowProfile)] == 1)
                {
                    Depth++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[B5Byte[0] + (ProfileLength * MainPage.Define.NowProfile)] == 1 && EEPROM.EEPROMAddress.ProfileData[B5Byte[1] + (ProfileLength * MainPage.Define.NowProfile)] == 1)
                {
                    Depth++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[B11Byte[0] + (ProfileLength * MainPage.Define.NowProfile)] == 1 && EEPROM.EEPROMAddress.ProfileData[B11Byte[1] + (ProfileLength * MainPage.Define.NowProfile)] == 1)
                {
                    Depth++;
                }
                if (EEPROM.EEPROMAddress.ProfileData[B12Byte[0] + (ProfileLength * MainPage.Define.NowProfile)] == 1 && EEPROM.EEPROMAddress.ProfileData[B12Byte[1] + (ProfileLength * MainPage.Define.NowProfile)] == 1)
                {
                    Depth++;
                }
                // With exactly one such button, the popup is shown and the method returns. With
                // none or several, the dialog opens as usual.
                if (Depth == 1)
                {
                    MainPage.Functions.ShowPopOneWindow(MainPage.Language.Text106, MainPage.Language.Text101, this);
                    return;
                }
            }


            // In is the slot passed to ButtonAssBackGround. B11 and B12 use 5 and 6, the same
            // ButtonNum that LoadKey uses for their macro slots.
            int In = 0;
            // A label and its "B"-suffixed image map to the same slot. B1–B5 give 0–4 and B6–B10
            // give 5–9, so B6 shares 5 with B11 and B7 shares 6 with B12.
            if (((Label) sender).Name == "B1" || ((Label) sender).Name == "B1B")
            {
                In = 0;
            }
            else if (((Label) sender).Name == "B2" || ((Label) sender).Name == "B2B")
            {
                In = 1;
            }
            else if (((Label) sender).Name == "B3" || ((Label) sender).Name == "B3B")
            {
                In = 2;
            }
            else if (((Label) sender).Name == "B4" || ((Label) sender).Name == "B4B")
            {
                In = 3;
            }
            else if (((Label) sender).Name == "B5" || ((Label) sender).Name == "B5B")
            {
                In = 4;
            }
            else if (((Label) sender).Name == "B6" || ((Label) sender).Name == "B6B")
            {
                In = 5;
            }
            else if (((Label) sender).Name == "B7" || ((Label) sender).Name == "B7B")
            {
                In = 6;
            }
            else if (((Label) sender).Name == "B8" || ((Label) sender).Name == "B8B")
            {
                In = 7;
            }
            else if (((Label) sender).Name == "B9" || ((Label) sender).Name == "B9B")
            {
                In = 8;
            }
            else if (((Label) sender).Name == "B10" || ((Label) sender).Name == "B10B")
            {
                In = 9;
            }
            else if (((Label) sender).Name == "B11")
            {
                In = 5;
            }
            else if (((Label) sender).Name == "B12")
            {
                In = 6;
            }
            // The dialog receives the ProfileData array itself rather than a copy, together with
            // the slot and the label text. A true result enables Apply and OK so that the edits
            // can be sent.
            if (MainPage.Functions.ShowWindow(new ButtonAssBackGround(EEPROM.EEPROMAddress.ProfileData, In, ((Label)sender).Content.ToString()), this))
            {
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }
            // The radio for NowProfile is set again. If it is already checked, no Checked event
            // follows and nothing is sent.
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

            // The labels are re-read from ProfileData after the dialog closes.
            ShowDeviceSetting();
        }

        /// <summary>
        /// Title-bar hover images are chosen by Name, and any other name keeps its current image.
        /// </summary>
        private void CloseB_MouseEnter(object sender, MouseEventArgs e)
        {
            var L = (Label) sender;
            if (L.Name == "CloseB")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSX/CloseON.png", UriKind.Absolute), Color1);
            }
            else if (L.Name == "HelpB")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSX/HelpON.png", UriKind.Absolute), Color1);
            }
            else if (L.Name == "WebB")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSX/WebON.png", UriKind.Absolute), Color1);
            }
            else if (L.Name == "RestoreB")
            {
                MainPage.LabelSet.BackGround(((Label)sender), new Uri(@"pack://application:,,,/Resources/VENTUSX/RestoreON.png", UriKind.Absolute), Color1);
            }
            else if (L.Name == "Setting")
            {
                MainPage.LabelSet.BackGround(((Label)sender), new Uri(@"pack://application:,,,/Resources/Setting_D.png", UriKind.Absolute), Color1);
            }
        }

        /// <summary>
        /// Restores the images that MouseEnter replaced, matched by the same five names.
        /// </summary>
        private void CloseB_MouseLeave(object sender, MouseEventArgs e)
        {
            var L = (Label) sender;
            if (L.Name == "CloseB")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSX/CloseOFF.png", UriKind.Absolute), Color1);
            }
            else if (L.Name == "HelpB")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSX/HelpOFF.png", UriKind.Absolute), Color1);
            }
            else if (L.Name == "WebB")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSX/WebOFF.png", UriKind.Absolute), Color1);
            }
            else if (L.Name == "RestoreB")
            {
                MainPage.LabelSet.BackGround(((Label)sender), new Uri(@"pack://application:,,,/Resources/VENTUSX/RestoreOFF.png", UriKind.Absolute), Color1);
            }
            else if (L.Name == "Setting")
            {
                MainPage.LabelSet.BackGround(((Label)sender), new Uri(@"pack://application:,,,/Resources/Setting_N.png", UriKind.Absolute), Color1);
            }
        }
        /// <summary>
        /// Opens the language dialog modally. Each branch makes Lan_SelectionChanged run at least
        /// once more, so every text is converted again even when the index ends up the same.
        /// </summary>
        private void Setting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var LanSetting = new Language()
            {
                Owner = this
            };
            LanSetting.ShowDialog();
            // A null DialogResult skips both branches and leaves the texts as they are.
            if (LanSetting.DialogResult != null)
                if ((bool)LanSetting.DialogResult)
                {
                    int Change = MainPage.Functions.LanNumberReturn();
                    int OriginalValue = Lan.SelectedIndex;
                    // SelectionChanged fires only on a real change. Passing through -1 makes the
                    // next assignment run Lan_SelectionChanged even when the index is the same.
                    Lan.SelectedIndex = -1;
                    Lan.SelectedIndex = OriginalValue;
                    // When the saved number differs from OriginalValue, this third change converts
                    // the texts to the newly chosen language.
                    Lan.SelectedIndex = Change;
                }
                else
                {
                    // On cancel, the same -1 round trip converts the texts again in the current
                    // language.
                    int OriginalValue = Lan.SelectedIndex;
                    Lan.SelectedIndex = -1;
                    Lan.SelectedIndex = OriginalValue;
                }
        }




        /// <summary>
        /// FileB shows its OFF image on enter and its ON image on leave, the reverse of the other
        /// labels in this handler.
        /// </summary>
        private void FileB_MouseEnter(object sender, MouseEventArgs e)
        {
            var L = (Label) sender;
            if (L.Name == "FileB")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSX/FileOFF.png", UriKind.Absolute), Color1);
            }
            else if (L.Name == "DeleteB")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSX/deleteON.png", UriKind.Absolute), Color1);
            }
            else if (L.Name == "CopyB")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSX/copyON.png", UriKind.Absolute), Color1);
            }
            else if (L.Name == "ImportB")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSX/importON.png", UriKind.Absolute), Color1);
            }
            else if (L.Name == "ExportB")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSX/exportON.png", UriKind.Absolute), Color1);
            }
        }

        private void FileB_MouseLeave(object sender, MouseEventArgs e)
        {
            var L = (Label) sender;
            if (L.Name == "FileB")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSX/FileON.png", UriKind.Absolute), Color1);
            }
            else if (L.Name == "DeleteB")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSX/deleteOFF.png", UriKind.Absolute), Color1);
            }
            else if (L.Name == "CopyB")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSX/copyOFF.png", UriKind.Absolute), Color1);
            }
            else if (L.Name == "ImportB")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSX/importOFF.png", UriKind.Absolute), Color1);
            }
            else if (L.Name == "ExportB")
            {
                MainPage.LabelSet.BackGround(((Label) sender),
                    new Uri(@"pack://application:,,,/Resources/VENTUSX/exportOFF.png", UriKind.Absolute), Color1);
            }
        }

        private void PerformaceB_MouseEnter(object sender, MouseEventArgs e)
        {

            MainPage.LabelSet.BackGround(((Label)sender), new Uri(@"pack://application:,,,/Resources/VENTUSX/PerformaceON.png", UriKind.Absolute), Color1);
        }
        private void PerformaceB_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround(((Label)sender), new Uri(@"pack://application:,,,/Resources/VENTUSX/PerformaceOFF.png", UriKind.Absolute), Color1);
        }

        /// <summary>
        /// Hovering a profile checkbox highlights the matching profile radio, not the checkbox.
        /// Apply, Cancel and OK share this handler for their own images, and any other sender
        /// changes nothing.
        /// </summary>
        private void Profile1BT_MouseEnter(object sender, MouseEventArgs e)
        {
            var Name = (Control) sender;
            if (Name.Name == "Profile1BT")
            {
                MainPage.LabelSet.BackGround(Profile1B, new Uri(@"pack://application:,,,/Resources/VENTUSX/ProfileON.png", UriKind.Absolute));
            }
            else if (Name.Name == "Profile2BT")
            {
                MainPage.LabelSet.BackGround(Profile2B, new Uri(@"pack://application:,,,/Resources/VENTUSX/ProfileON.png", UriKind.Absolute));
            }
            else if (Name.Name == "Profile3BT")
            {
                MainPage.LabelSet.BackGround(Profile3B, new Uri(@"pack://application:,,,/Resources/VENTUSX/ProfileON.png", UriKind.Absolute));
            }
            else if (Name.Name == "Profile4BT")
            {
                MainPage.LabelSet.BackGround(Profile4B, new Uri(@"pack://application:,,,/Resources/VENTUSX/ProfileON.png", UriKind.Absolute));
            }
            else if (Name.Name == "Profile5BT")
            {
                MainPage.LabelSet.BackGround(Profile5B, new Uri(@"pack://application:,,,/Resources/VENTUSX/ProfileON.png", UriKind.Absolute));
            }
            if (Name.Name == "ApplyB")
            {
                MainPage.LabelSet.BackGround(ApplyB,
                    new Uri(@"pack://application:,,,/Resources/VENTUSXOP/MainApplyON.png", UriKind.Absolute), Color1);
            }
            else if (Name.Name == "CancelB")
            {
                MainPage.LabelSet.BackGround(CancelB,
                    new Uri(@"pack://application:,,,/Resources/VENTUSXOP/MainCancelON.png", UriKind.Absolute), Color1);
            }
            else if (Name.Name == "OKB")
            {
                MainPage.LabelSet.BackGround(OKB,
                    new Uri(@"pack://application:,,,/Resources/VENTUSXOP/MainOKON.png", UriKind.Absolute), Color1);
            }
        }

        private void Profile1BT_MouseLeave(object sender, MouseEventArgs e)
        {
            var Name = (Control) sender;
            if (Name.Name == "Profile1BT")
            {
                MainPage.LabelSet.BackGround(Profile1B, new Uri(@"pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", UriKind.Absolute));
            }
            else if (Name.Name == "Profile2BT")
            {
                MainPage.LabelSet.BackGround(Profile2B, new Uri(@"pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", UriKind.Absolute));
            }
            else if (Name.Name == "Profile3BT")
            {
                MainPage.LabelSet.BackGround(Profile3B, new Uri(@"pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", UriKind.Absolute));
            }
            else if (Name.Name == "Profile4BT")
            {
                MainPage.LabelSet.BackGround(Profile4B, new Uri(@"pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", UriKind.Absolute));
            }
            else if (Name.Name == "Profile5BT")
            {
                MainPage.LabelSet.BackGround(Profile5B, new Uri(@"pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", UriKind.Absolute));
            }
            if (Name.Name == "ApplyB")
            {
                MainPage.LabelSet.BackGround(ApplyB,
                    new Uri(@"pack://application:,,,/Resources/VENTUSXOP/MainApplyOFF.png", UriKind.Absolute), Color1);
            }
            else if (Name.Name == "CancelB")
            {
                MainPage.LabelSet.BackGround(CancelB,
                    new Uri(@"pack://application:,,,/Resources/VENTUSXOP/MainCancelOFF.png", UriKind.Absolute), Color1);
            }
            else if (Name.Name == "OKB")
            {
                MainPage.LabelSet.BackGround(OKB,
                    new Uri(@"pack://application:,,,/Resources/VENTUSXOP/MainOKOFF.png", UriKind.Absolute), Color1);
            }
        }

        /// <summary>
        /// Hides rather than closes. CancelB shares this handler, so cancelling keeps pending edits
        /// in ProfileData.
        /// </summary>
        private void CloseB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Aborts any earlier loader before starting a new one, so only one thread fills
        /// ProfileData.
        /// </summary>
        private void ReadP()
        {
            // The animation restarts at frame 0.
            Conuter = 0;
            if (ReadWriteThread != null)
            {
                ReadWriteThread.Abort();
                ReadWriteThread = null;
            }
            ReadWriteThread = new Thread(LoadProfileData);
            ReadWriteThread.Start();
            // MainG stays disabled until LIMG_Tick sees LoadDone with the loader out of the
            // Running state.
            MainG.IsEnabled = false;
            Limg.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Enables one profile. Its character in ProfileOFF becomes '1', the whole mask is sent
        /// with the 0xDE command at index 24, a 0xC4 command follows, and switchProfile checks the
        /// current profile's radio again.
        /// </summary>
        private void Profile1BT_Checked(object sender, RoutedEventArgs e)
        {
            var SetName = (Control) sender;
            if (SetName.Name == "Profile1BT")
            {
                // ProfileOFF[7 - k] is profile k + 1. Only that character changes, and the whole
                // 8-bit mask is sent. For example, "00010101" with profile 2 enabled becomes
                // "00010111", sent as 0x17.
                ProfileOFF = ProfileOFF.Substring(0, 7) + "1";
            }
            else if (SetName.Name == "Profile2BT")
            {
                // For profile 2, the kept parts are characters 0–5 and character 7.
                ProfileOFF = ProfileOFF.Substring(0, 6) + "1" + ProfileOFF.Substring(7, 1);
            }
            else if (SetName.Name == "Profile3BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 5) + "1" + ProfileOFF.Substring(6, 2);
            }
            else if (SetName.Name == "Profile4BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 4) + "1" + ProfileOFF.Substring(5, 3);
            }
            else if (SetName.Name == "Profile5BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 3) + "1" + ProfileOFF.Substring(4, 4);
            }

            // The mask goes in byte 4 at index 24, the same index the constructor reads with its
            // 0xDF query.
            MainPage.Functions.SetFeature(new byte[] { 0, 0xde, 24, 0,Convert.ToByte(ProfileOFF, 2) }, MainPage.Define.MouseDevice, 9u);
            // A 0xC4 command with zero arguments follows each mask change, as it does after
            // WriteProfileData sends bytes.
            MainPage.Functions.SetFeature(new byte[] {0, 0xc4, 0x00, 0x00}, MainPage.Define.MouseDevice, 9u);
            switchProfile();
        }

        /// <summary>
        /// Disables one profile unless it is the last enabled one. After the mask is sent, a
        /// disabled active profile hands over to the first enabled one.
        /// </summary>
        private void Profile1BT_Unchecked(object sender, RoutedEventArgs e)
        {
            var Name = (CheckBox)sender;
            // Substring(3, 5) holds profiles 5..1, and removing the '1's leaves the count of
            // disabled ones. More than 3 zeros means this box is the only enabled profile. For
            // example, "00001" has 4 zeros. Re-checking it raises Profile1BT_Checked, which
            // rewrites the same mask.
            if (ProfileOFF.Substring(3, 5).Replace("1", "").Length > 3)
            {
                Name.IsChecked = true;
            }
            else
            {
                // Clearing one character mirrors Profile1BT_Checked, and the other seven
                // characters are kept as they were.
                if (Name.Name == "Profile1BT")
                {
                    ProfileOFF = ProfileOFF.Substring(0, 7) + "0";
                }
                else if (Name.Name == "Profile2BT")
                {
                    ProfileOFF = ProfileOFF.Substring(0, 6) + "0" + ProfileOFF.Substring(7, 1);
                }
                else if (Name.Name == "Profile3BT")
                {
                    ProfileOFF = ProfileOFF.Substring(0, 5) + "0" + ProfileOFF.Substring(6, 2);
                }
                else if (Name.Name == "Profile4BT")
                {
                    ProfileOFF = ProfileOFF.Substring(0, 4) + "0" + ProfileOFF.Substring(5, 3);
                }
                else if (Name.Name == "Profile5BT")
                {
                    ProfileOFF = ProfileOFF.Substring(0, 3) + "0" + ProfileOFF.Substring(4, 4);
                }

                MainPage.Functions.SetFeature(new byte[] { 0, 0xde, 24, 0, Convert.ToByte(ProfileOFF, 2) }, MainPage.Define.MouseDevice, 9u);
                MainPage.Functions.SetFeature(new byte[] { 0, 0xc4, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9u);
                // If the active profile was just disabled, the first still-enabled profile in
                // order 1..5 becomes active. The radio's Checked handler then switches the device.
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
        }


        /// <summary>
        /// Handles a profile radio becoming checked, by a click or from code. With no unsaved
        /// edits, it sets NowProfile, tells the device when MainG is enabled, loads the stored name
        /// into ProTextBox, and selects the matching file or redraws the labels. With unsaved
        /// edits, it warns and puts the old radio back.
        /// </summary>
        private void Profile1B_Checked(object sender, RoutedEventArgs e)
        {
            // Apply enabled means there are unsaved edits. Switching is then refused, and the
            // previous radio is re-checked with its handler detached so this method does not run
            // again.
            if (ApplyB.IsEnabled == false)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // Only the five known names change NowProfile, and any other sender keeps the old
                // index.
                var SetName = (RadioButton)sender;
                if (SetName.Name == "Profile1B")
                {
                    MainPage.Define.NowProfile = 0;
                }
                else if (SetName.Name == "Profile2B")
                {
                    MainPage.Define.NowProfile = 1;
                }
                else if (SetName.Name == "Profile3B")
                {
                    MainPage.Define.NowProfile = 2;
                }
                else if (SetName.Name == "Profile4B")
                {
                    MainPage.Define.NowProfile = 3;
                }
                else if (SetName.Name == "Profile5B")
                {
                    MainPage.Define.NowProfile = 4;
                }

                // Called with MainG disabled, as at load end and for profile switches reported by
                // the device, the selection is only shown and not sent back.
                if (MainG.IsEnabled)
                {
                    // 0xC4 at index 7 carries the new profile index in byte 3.
                    MainPage.Functions.SetFeature(new byte[] { 0, 0xc4, 7, MainPage.Define.NowProfile, 0 }, MainPage.Define.MouseDevice, 9u);
                }

                // The 46-byte name field runs from record offset 210 to 255, the last byte of the
                // record.
                var Temp = new byte[46];
                for (int j = 0; 46 > j; j++)
                {
                    Temp[j] = EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 210 + j];
                }
                try
                {
                    // The name length in bytes is at 209 and the UTF-16 name at 210, so 46 bytes
                    // read holds up to 23 characters. A length above 46 throws, and the catch
                    // clears the name.
                    ProTextBox.Text = Encoding.Unicode.GetString(Temp).Remove((EEPROM.EEPROMAddress.ProfileData[209 + ProfileLength * MainPage.Define.NowProfile]) / 2);
                    for (int i = 0; ProfileList.Items.Count > i; i++)
                    {
                        if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text)
                        {
                            // If the matching entry is already selected, the loop stops and
                            // ShowDeviceSetting below redraws the labels, because setting the same
                            // index would raise no SelectionChanged.
                            if (ProfileList.SelectedIndex == i)
                            {
                                break;
                            }
                            windowactive = false;
                            ProfileList.SelectedIndex = i;
                            windowactive = true;
                            Mouse.OverrideCursor = Cursors.Arrow;
                            return;
                        }
                        if (ProfileList.Items.Count == i+1)
                        {
                            ProfileList.SelectedIndex = -1;
                        }
                    }

                }
                catch (Exception)
                {
                    // An unreadable name clears the text box and the selection, and the labels are
                    // still redrawn below.
                    ProTextBox.Text = "";
                    ProfileList.SelectedIndex = -1;
                }

                // When a list entry matches and the selection changes, the method returns above.
                // The labels are then refreshed by ProfileList_SelectionChanged.
                ShowDeviceSetting();
                Mouse.OverrideCursor = Cursors.Arrow;
            }
            else
            {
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
                }
            }
        }

        /// <summary>
        /// Sends every changed byte of the five profile records and, when the current profile uses
        /// a macro, of the macro area. Each sent byte is copied into ProfileDataTemp, so it is not
        /// sent again unless it changes. The method then saves the current profile to a .pf file,
        /// rebuilds the list and turns Apply and OK off.
        /// </summary>
        private void WriteProfileData(object sender, bool savemacro)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            bool TempBool = false;
            // Sends one feature report per changed byte, so an unchanged buffer sends nothing. For
            // example, profile 1's first byte, index 0, goes to address 0x100 and is sent as 0 and
            // 1.
            for (int i = 0; (ProfileLength * 5) > i; i++)
            {
                if (EEPROM.EEPROMAddress.ProfileData[i] != EEPROM.EEPROMAddress.ProfileDataTemp[i])
                {
                    // The device address is i + 0x100, sent as low byte then high byte. For
                    // example, profile 3's B3 first byte is index 89 + 512 = 601, so address 857
                    // is sent as 89 and 3. The high byte stays at 5 or below for i < 1280.
                    MainPage.Functions.SetFeature(new byte[]
                    {
                        0, 0xDE, Convert.ToByte((i + ProfileLength) % ProfileLength),
                        Convert.ToByte((i + ProfileLength)/ProfileLength),
                        EEPROM.EEPROMAddress.ProfileData[i]
                    }, MainPage.Define.MouseDevice, 9u);
                    // Copying the byte into ProfileDataTemp right after sending keeps the two
                    // arrays equal at this index, so a second Apply without edits sends nothing.
                    EEPROM.EEPROMAddress.ProfileDataTemp[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    TempBool = true;
                }
            }

            // The macro area is written only if a button of the current profile has type 6, which
            // LoadKey shows as a macro name. Macro edits for other profiles stay pending until
            // then.
            if (EEPROM.EEPROMAddress.ProfileData[B1Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 6 ||
                EEPROM.EEPROMAddress.ProfileData[B2Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 6 ||
                EEPROM.EEPROMAddress.ProfileData[B3Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 6 ||
                EEPROM.EEPROMAddress.ProfileData[B4Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 6 ||
                EEPROM.EEPROMAddress.ProfileData[B5Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 6 ||
                EEPROM.EEPROMAddress.ProfileData[B11Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 6 ||
                EEPROM.EEPROMAddress.ProfileData[B12Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 6)
            {
                // Bytes past the 10240 that LoadProfileData fills stay at 255 in both arrays, so
                // they are sent only after something writes into them.
                for (int i = 0; (80 * ProfileLength) > i; i++)
                {
                    if (EEPROM.EEPROMAddress.ProfileData[i + (ProfileLength * 5)] !=
                        EEPROM.EEPROMAddress.ProfileDataTemp[i + (ProfileLength * 5)])
                    {
                        // Macro byte i of the buffer goes to device address 0x1800 + i (6144),
                        // which is where block 3 begins in LoadProfileData. For the last index,
                        // 20479, the high byte is 103, so it fits Convert.ToByte.
                        MainPage.Functions.SetFeature(new byte[]
                        {
                            0, 0xDE, Convert.ToByte(((i + 6144) % ProfileLength)),
                            Convert.ToByte((i + 6144)/ProfileLength),
                            EEPROM.EEPROMAddress.ProfileData[i + (ProfileLength * 5)]
                        }, MainPage.Define.MouseDevice, 9u);
                        EEPROM.EEPROMAddress.ProfileDataTemp[i + (ProfileLength * 5)] =
                            EEPROM.EEPROMAddress.ProfileData[i + (ProfileLength * 5)];
                        TempBool = true;
                    }
                }
            }

            // The closing command is sent only when at least one byte went to the device.
            if (TempBool)
            {
                MainPage.Functions.SetFeature(new byte[] { 0, 0xc4, 0x00 }, MainPage.Define.MouseDevice, 9u);
            }
            // An empty name skips the file save, but Apply and OK are still turned off below.
            if (ProTextBox.Text != "")
            {
                // A .pf written here is 2048 bytes: the current profile record, then its seven
                // macro slots. ProfileList_SelectionChanged reads back the same layout.
                var Temp = new byte[2048];
                for (int i = 0; ProfileLength > i; i++)
                {
                    Temp[i] = EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * MainPage.Define.NowProfile];
                }
                // The seven slots for profile p start at 1280 + 1792 × p. For profile index 2,
                // that is 4864.
                for (int i = 0; (7 * ProfileLength) > i; i++)
                {
                    Temp[i + ProfileLength] =
                        EEPROM.EEPROMAddress.ProfileData[i + (ProfileLength*5) +
                                                         ((7 * ProfileLength) *
                                                          MainPage.Define.NowProfile)];
                }
                // With no list selection, the file is named after the text box. Otherwise it takes
                // the selected entry's tooltip, the full relative name.
                if (ProfileList.SelectedIndex < 0)
                {
                    File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + ".pf", Temp);
                }
                else
                {
                    File.WriteAllBytes(MainPage.Define.ProfileFolder + ((ComboBoxItem) ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", Temp);
                }
                // ListProfile rebuilds the list and selects the entry matching ProTextBox again,
                // which also picks up a newly created file.
                ListProfile();
            }
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;

            Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// OKB uses this same handler.
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            WriteProfileData(sender, false);
        }

        /// <summary>
        /// Handles both mode radios, told apart by Name. ShowDeviceSetting detaches it while it
        /// shows the stored mode.
        /// </summary>
        private void BattleB_Checked(object sender, RoutedEventArgs e)
        {
            // Declining battle mode re-checks NormalB, which runs this handler again and stores
            // the normal values.
            var Name = sender as RadioButton;
            if (Name != null)
                if (Name.Name == "BattleB")
                {
                    // The two bytes change only when the popup returns true.
                    if (MainPage.Functions.ShowPopWindow("Warning!",
                        "When switched to battle mode, the illumination effects will change according to the clicking frequency", this))
                    {
                        // Battle mode writes 3 to bytes 25 and 52; Normal writes 2 and 1.
                        // ShowDeviceSetting looks only at byte 25.
                        EEPROM.EEPROMAddress.ProfileData[25 + ProfileLength * MainPage.Define.NowProfile] = 3;
                        EEPROM.EEPROMAddress.ProfileData[52 + ProfileLength * MainPage.Define.NowProfile] = 3;
                    }
                    else
                    {
                        NormalB.IsChecked = true;
                    }
                }
                else if (Name.Name == "NormalB")
                {
                    // Normal stores 2 in byte 25. ShowDeviceSetting tests for exactly 3, so it
                    // shows this as Normal.
                    EEPROM.EEPROMAddress.ProfileData[25 + ProfileLength * MainPage.Define.NowProfile] = 2;
                    EEPROM.EEPROMAddress.ProfileData[52 + ProfileLength * MainPage.Define.NowProfile] = 1;
                }
            // Apply/OK are enabled even when the change was declined.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;

        }

        /// <summary>
        /// The lighting dialog gets the ProfileData array itself. After it closes, the current
        /// radio is set again and the labels are redrawn, as after the button dialog.
        /// </summary>
        private void LightOptionB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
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
        }

        /// <summary>
        /// Same pattern as LightOptionB, but no ShowDeviceSetting follows, so the labels are not
        /// redrawn here.
        /// </summary>
        private void PerformaceB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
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
            }
        }

        private void HelpB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A missing help file is ignored.
                Process.Start(System.Windows.Forms.Application.StartupPath + "\\VENTUS X\\Help\\QIG_en.html");
            }
            catch (SystemException)
            {
            }
        }

        /// <summary>
        /// Opens a fixed web address through the shell with Process.Start.
        /// </summary>
        private void WebB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start("http://my.vendor.example/");
        }

        private void RestoreB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MainPage.Functions.ShowPopWindow("Warning!", "Press ''OK'' and the device will be reset to the original default, all settings will be lost", this))
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // The default image holds profile n at 0x100 × (n + 1), the same layout
                // LoadProfileData reads from block 0. Every case writes to the current profile's
                // record.
                switch (MainPage.Define.NowProfile)
                {
                    case 0:
                        // Case 0 uses ProfileLength, 0x100, as its default offset, and cases 1–4
                        // use 0x200–0x500, one 0x100 step per profile.
                        for (int i = 0; ProfileLength > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * MainPage.Define.NowProfile] = PritaTix.Properties.Resources.VENTUSRDefault[ProfileLength + i];
                        }
                        break;
                    case 1:
                        for (int i = 0; ProfileLength > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * MainPage.Define.NowProfile] = PritaTix.Properties.Resources.VENTUSRDefault[0x200 + i];
                        }
                        break;
                    case 2:
                        for (int i = 0; ProfileLength > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * MainPage.Define.NowProfile] = PritaTix.Properties.Resources.VENTUSRDefault[0x300 + i];
                        }
                        break;
                    case 3:
                        for (int i = 0; ProfileLength > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * MainPage.Define.NowProfile] = PritaTix.Properties.Resources.VENTUSRDefault[0x400 + i];
                        }
                        break;
                    case 4:
                        for (int i = 0; ProfileLength > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * MainPage.Define.NowProfile] = PritaTix.Properties.Resources.VENTUSRDefault[0x500 + i];
                        }
                        break;
                }
                // The restored bytes differ from ProfileDataTemp, so WriteProfileData sends them.
                WriteProfileData(ApplyB, false);
                MainPage.Functions.SetFeature(new byte[] { 0, 0xc4, 0x00 }, MainPage.Define.MouseDevice, 9u);
                // The labels are redrawn from the restored record.
                ShowDeviceSetting();

                Mouse.OverrideCursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Picks a file through SelectLinkFile and stores element 2 of the result as this profile's
        /// link name. LinkB is then turned on when that name is not empty, or off when it is.
        /// </summary>
        private void LinkToPB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Registry.CurrentUser.OpenSubKey("Software", true).CreateSubKey("PelbeRex");
            Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true)
                .CreateSubKey("GAMING MOUSE");
            Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true)
                .OpenSubKey("GAMING MOUSE", true).CreateSubKey(MainPage.Define.ModelName);
            var ModelKey = Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true)
                .OpenSubKey("GAMING MOUSE", true).OpenSubKey(MainPage.Define.ModelName,true);
            string[] FilePath = MainPage.WinFormControls.SelectLinkFile(true);
            switch (MainPage.Define.NowProfile)
            {
                case 0:
                    ModelKey.SetValue("Profile0LinkName", FilePath[2]);
                    break;
                case 1:
                    ModelKey.SetValue("Profile1LinkName", FilePath[2]);
                    break;
                case 2:
                    ModelKey.SetValue("Profile2LinkName", FilePath[2]);
                    break;
                case 3:
                    ModelKey.SetValue("Profile3LinkName", FilePath[2]);
                    break;
                case 4:
                    ModelKey.SetValue("Profile4LinkName", FilePath[2]);
                    break;
            }
            if (FilePath[2] != "")
            {
                // Going through the opposite state first guarantees that the Checked or Unchecked
                // handler runs and stores LinkON, even when the box already had that state.
                LinkB.IsChecked = false;
                LinkB.IsChecked = true;
            }
            else
            {
                LinkB.IsChecked = true;
                LinkB.IsChecked = false;
            }
        }

        /// <summary>
        /// Copies the selected profile's file to the path chosen in the save dialog. With no
        /// selected entry, nothing is copied.
        /// </summary>
        private void ExportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var SV = new SaveFileDialog
            {
                FileName = "",
                InitialDirectory = MainPage.Define.ProfileFolder,
                Filter = "Profile File(*.Pf)|*.pf"
            };
            SV.ShowDialog();

            ComboBoxItem O = new ComboBoxItem();
            // File paths use ToolTip, because Content may be shortened.
            if (ProfileList.Items.Count>0 && ProfileList.SelectedIndex>-1)
            {
                O = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                try
                {
                    // Both copies overwrite an existing target, because the third argument of
                    // File.Copy is true.
                    File.Copy(MainPage.Define.ProfileFolder + O.ToolTip.ToString() + ".pf", SV.FileName, true);
                }
                catch (Exception)
                {

                }
            }
            else
            {
                O = null;
                return;
            }
            if (SV.FileName != string.Empty)
            {
                try
                {
                    File.Copy(
                        MainPage.Define.ProfileFolder + O.ToolTip.ToString() + ".pf",
                        SV.FileName, true);
                }
                catch (SystemException)
                {
                }
            }
            O = null;
        }

        /// <summary>
        /// Copies the chosen file into the profile folder and selects it. It then stamps the
        /// current name into the data and the file, and writes the profile to the device and to
        /// disk.
        /// </summary>
        private void ImportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var OV = new OpenFileDialog
            {
                FileName = "",
                InitialDirectory = MainPage.Define.ProfileFolder,
                Filter = "Profile File(*.Pf)|*.pf"
            };
            // Cancelling or closing without a choice ends the method before anything is copied.
            if (OV.ShowDialog() != true)
            {
                return;
            }

            if (OV.FileName != string.Empty)
            {
                try
                {
                    // SafeFileName is the bare file name, so the copy lands directly in the
                    // profile folder and replaces a file of that name.
                    File.Copy(OV.FileName,
                        MainPage.Define.ProfileFolder + OV.SafeFileName, true);
                }
                catch (SystemException)
                {
                }
            }
            // Selecting the imported name loads that file into the current profile through
            // SelectionChanged.
            ListProfile(OV.SafeFileName.Replace(".pf", ""));
            Cursor = Cursors.Wait;
            //Get Data
            var TempName = Encoding.Unicode.GetBytes(ProTextBox.Text);
            // The name is stored as its UTF-16 byte count at 209 and its bytes from 210, the
            // layout Profile1B_Checked reads back.
            EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 209] = (byte)TempName.Length;
            for (int f = 0; TempName.Length > f; f++)
            {
                EEPROM.EEPROMAddress.ProfileData[209 + ProfileLength * MainPage.Define.NowProfile + 1 + f] = TempName[f];
            }


            if (ProfileList.SelectedIndex > -1)
            {
                var Temp = File.ReadAllBytes(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                //Change Name
                Temp[209] = (byte)TempName.Length;
                for (int f = 0; TempName.Length > f; f++)
                {
                    Temp[f + 1 + 209] = TempName[f];
                } 
                File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + ".pf", Temp);
                File.Delete(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                ProfileList.SelectedIndex = -1;
            }
            else
            {
                // Without a selection, the file is built from ProfileData: 13 records, made of the
                // profile record plus 0xC00 macro bytes (12 × 256). That gives 3328 bytes, more
                // than the 2048 that WriteProfileData writes.
                var File2S = new byte[ProfileLength * 13];
                for (int i = 0; ProfileLength > i; i++)
                {
                    File2S[i] = EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * MainPage.Define.NowProfile];
                }
                for (int i = 0; 0xC00 > i; i++)
                {
                    File2S[i + ProfileLength] =
                        EEPROM.EEPROMAddress.ProfileData[i + 1280 + (7 * ProfileLength) * MainPage.Define.NowProfile];
                }
                File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + ".pf", File2S);
            }
            // WriteProfileData then sends the changed bytes and saves the file again under the
            // name in ProTextBox, since no entry is selected at this point.
            WriteProfileData(ApplyB, false);
        }



        private void CopyFile(string FileName, int FileCount, string Extension)
        {
            // This looks for the first unused "_n" suffix. For example, if Name_1.pf exists,
            // Name.pf is copied to Name_2.pf. Every caller passes ".pf".
            if (File.Exists(
                FileName +
                "_" +
                FileCount + Extension))
            {
                FileCount++;
                // Each existing copy adds one level of recursion before a free name is found.
                CopyFile(FileName, FileCount, ".pf");
            }
            else
            {
                File.Copy(
                    FileName + Extension,
                    FileName + "_" +
                    FileCount +
                    Extension);
            }
        }
        /// <summary>
        /// Copies the selected profile to the next free "_n" name and rebuilds the list. Nothing
        /// happens without a selection.
        /// </summary>
        private void CopyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ComboBoxItem O = new ComboBoxItem();
            if (ProfileList.Items.Count > 0 && ProfileList.SelectedIndex > -1)
            {
                O = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                try
                {
                    // The name is cut at its first "_", so copying "Name_1" yields the next free
                    // "Name_n" rather than "Name_1_1". With no "_", Remove(-1) throws, and the
                    // full name is used instead.
                    string Base = MainPage.Define.ProfileFolder + O.ToolTip.ToString().Remove(O.ToolTip.ToString().IndexOf("_"));
                    // If the file at the cut point does not exist, for example "My_Game" with no
                    // "My.pf", the full name becomes the base, which gives "My_Game_1".
                    if (!File.Exists(Base + ".pf")) Base = MainPage.Define.ProfileFolder + O.ToolTip;
                    // N counts up from 1. With _1 and _2 present, it ends at 3.
                    int N = 1;
                    while (File.Exists(Base + "_" + N + ".pf")) N++;
                    File.Copy(MainPage.Define.ProfileFolder + O.ToolTip + ".pf", Base + "_" + N + ".pf");
                }
                catch (SystemException)
                {
                    CopyFile(MainPage.Define.ProfileFolder + O.ToolTip, 1, ".pf");
                }
                ListProfile();
                O = null;
            }

        }

        private void DeleteB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ComboBoxItem O = new ComboBoxItem();
            // At least two entries are required, so the last profile file is never deleted.
            if (ProfileList.Items.Count > 1 && ProfileList.SelectedIndex > -1)
            {
                O = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                // The file is deleted through its ToolTip, the full relative name, so an entry in
                // a subfolder is deleted in that subfolder.
                File.Delete(MainPage.Define.ProfileFolder + O.ToolTip + ".pf");
                ListProfile();
                O = null;
                // Index 0 loads the first file into the current profile and writes it to the
                // device through SelectionChanged.
                ProfileList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Creates a file from a template with its name stamped in, adding a two-digit suffix when
        /// the name is taken. The search stops after 99.
        /// </summary>
        private void NewFile(string FileExtension, byte[] File, string FileFloder, string FileName, string FileCount)
        {
            try
            {
                // CreateNew throws IOException when the file exists, and the catch retries with a
                // two-digit suffix up to 99. For example, if Profile#01 and Profile#02 exist,
                // Profile#03 is created.
                FileStream CreateFile =
                    new FileStream(
                        FileFloder + "\\" + FileName + FileCount + FileExtension,
                        FileMode.CreateNew);
                // filecount carries over between calls. It goes back to 1 only when the "01" name
                // was free.
                if (FileCount == "01")
                {
                    filecount = 1;
                }
                using (var bw = new BinaryWriter(CreateFile))
                {
                    // The stored name is FileName plus FileCount. For example, "Profile#01" has 10
                    // characters, which is 20 UTF-16 bytes, so Temp2[0] = 20.
                    var Temp = Encoding.Unicode.GetBytes(FileName + FileCount);
                    var Temp2 = new byte[47];
                    // Byte 0 holds the name's byte length and the name follows from byte 1, which
                    // become offsets 209 and 210 once copied into the template.
                    Temp2[0] = (byte) (Temp.Length);
                    for (int i = 1; Temp.Length + 1 > i; i++)
                    {
                        Temp2[i] = Temp[i - 1];
                    }

                    for (int i = 0; 46 > i; i++)
                    {
                        // The name is stamped into the passed template itself: its byte length at
                        // 209 and up to 45 name bytes from 210.
                        File[i + 209] = Temp2[i];
                    }
                    // The whole template, now carrying the name, is written one byte at a time,
                    // and its length sets the file size.
                    for (int i = 0; File.Length > i; i++)
                    {
                        bw.BaseStream.WriteByte(File[i]);
                    }
                    bw.Close();
                }
                // The writer's Close has already closed the stream, so this Dispose finds it
                // closed.
                CreateFile.Dispose();
            }
            catch (IOException)
            {
                // An unsuffixed name that exists continues with the current filecount, formatted
                // as "00".
                if (FileCount == "")
                {
                    NewFile(FileExtension, File, FileFloder, FileName, String.Format("{0:00}", filecount));
                }
                else
                {
                    filecount++;
                    // If every name up to suffix 99 exists, no file is created and the method
                    // returns without an error.
                    if (filecount < 100)
                    {
                        NewFile(FileExtension, File, FileFloder, FileName, String.Format("{0:00}", filecount));
                    }
                }
            }
        }

        /// <summary>
        /// Makes a new "Profile#nn" file from the template, starting the suffix search at 01, and
        /// rebuilds the list. The current selection is kept because ProTextBox is unchanged.
        /// </summary>
        private void FileB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Cursor = Cursors.Wait;
            NewFile(".pf", PritaTix.Properties.Resources.VENRUSRPF, MainPage.Define.ProfileFolder, "Profile#", "01");
            ListProfile();
            Cursor = null;
        }

        /// <summary>
        /// Renames the current profile. The new name goes into ProfileData and into the selected
        /// file, which is rewritten under the new name before the old file is deleted. The profile
        /// is then written to the device and saved, and the list selects the new name.
        /// </summary>
        private void SaveProfileName(object sender, string e)
        {
            // Only a key whose name is "Return" saves. Every other key is ignored.
            if (e == "Return")
            {
                Cursor = Cursors.Wait;
                //Get Data
                var TempName = Encoding.Unicode.GetBytes(ProTextBox.Text);
                // Only the length byte and the new name's bytes are written. Old bytes past the
                // new length stay, and readers stop at the length.
                EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 209] = (byte)TempName.Length;
                for (int f = 0; TempName.Length > f; f++)
                {
                    EEPROM.EEPROMAddress.ProfileData[209 + ProfileLength * MainPage.Define.NowProfile + 1 + f] = TempName[f];
                }


                if (ProfileList.SelectedIndex > -1)
                {
                    // The selected file is read in full, so its macro bytes are kept and only the
                    // name field changes.
                    var Temp = File.ReadAllBytes(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                    //Change Name
                    Temp[209] = (byte)(TempName.Length);
                    for (int f = 0; TempName.Length > f; f++)
                    {
                        Temp[f + 1 + 209] = TempName[f];
                    }
                    File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + ".pf", Temp);
                    File.Delete(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                    // The selection is cleared first so that WriteProfileData below saves the
                    // record under the new name. If the new name equals the old one, that write
                    // also recreates the file deleted just above.
                    ProfileList.SelectedIndex = -1;
                }
                else
                {
                    var File2S = new byte[ProfileLength * 13];
                    for (int i = 0; ProfileLength > i; i++)
                    {
                        File2S[i] = EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * MainPage.Define.NowProfile];
                    }
                    for (int i = 0; 0xC00 > i; i++)
                    {
                        File2S[i + ProfileLength] =
                            EEPROM.EEPROMAddress.ProfileData[i + 1280 + (7 * ProfileLength) * MainPage.Define.NowProfile];
                    }
                    File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + ".pf", File2S);
                }
                WriteProfileData(ApplyB, false);
                ListProfile();
                // The list was rebuilt just above, and the loop selects the entry whose text
                // equals the new name.
                for (int i = 0; ProfileList.Items.Count > i; i++)
                {
                    if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text)
                    {
                        windowactive = false;
                        ProfileList.SelectedIndex = i;
                        windowactive = true;
                        Mouse.OverrideCursor = Cursors.Arrow;
                        return;
                    }
                    if (ProfileList.Items.Count == i+1)
                    {
                        ProfileList.SelectedIndex = -1;
                    }
                }

                // This reset is reached only when no entry matched. A match returns earlier, after
                // resetting Mouse.OverrideCursor instead.
                Cursor = null;
            }

        }

        private void ProTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            SaveProfileName(sender,e.Key.ToString());
        }
        private void ProTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any assignment to Text raises this handler again, and the caret reset at the end
            // runs on every pass.
            var Temp = (TextBox) sender;
            // Each pass removes one kind of file-name character. Assigning Text raises TextChanged
            // again, so any other kinds go on later passes.
            if (Temp.Text.Contains("\\"))
            {
                Temp.Text = Temp.Text.Replace("\\", "");
            }
            else if (Temp.Text.Contains("/"))
            {
                Temp.Text = Temp.Text.Replace("/", "");
            }
            else if (Temp.Text.Contains(":"))
            {
                Temp.Text = Temp.Text.Replace(":", "");
            }
            else if (Temp.Text.Contains("*"))
            {
                Temp.Text = Temp.Text.Replace("*", "");
            }
            else if (Temp.Text.Contains("?"))
            {
                Temp.Text = Temp.Text.Replace("?", "");
            }
            else if (Temp.Text.Contains('"'))
            {
                char A = '"';
                Temp.Text = Temp.Text.Replace(A.ToString(), "");
            }
            else if (Temp.Text.Contains("<"))
            {
                Temp.Text = Temp.Text.Replace("<", "");
            }
            else if (Temp.Text.Contains(">"))
            {
                Temp.Text = Temp.Text.Replace(">", "");
            }
            else if (Temp.Text.Contains("|"))
            {
                Temp.Text = Temp.Text.Replace("|", "");
            }
            // This keeps at most 14 characters, which is 28 UTF-16 bytes and fits the 46-byte name
            // field at 210.
            if (Temp.Text.Length >= 15)
            {
                Temp.Text = Temp.Text.Substring(0, 14);
            }
            // Replacing Text moves the caret, so it is put back at the end.
            Temp.Select(Temp.Text.Length, 0);
        }

        /// <summary>
        /// Loads the selected .pf file into the current profile: its first 256 bytes replace the
        /// record and the next 1792 bytes replace the seven macro slots. The result is written to
        /// the device and saved, and the labels are redrawn. Index -1, from clearing or from a
        /// failed match, is ignored.
        /// </summary>
        private void ProfileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ProfileList.SelectedIndex>-1)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // The list's ToolTip is set to the entry's Content, which SmallerString may have
                // shortened, and ProTextBox takes the same text.
                ProfileList.ToolTip = ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).Content;
                ProTextBox.Text = ProfileList.ToolTip.ToString();
                ProTextBox.ToolTip = ProfileList.ToolTip.ToString();
                // The file must hold at least 2048 bytes: 256 for the profile record plus 7 × 256
                // macro bytes. A shorter file throws here, and nothing catches it.
                var F = File.ReadAllBytes(MainPage.Define.ProfileFolder + ((ComboBoxItem) ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                var TempName = Encoding.Unicode.GetBytes(ProTextBox.Text);
                EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 209] = (byte)(TempName.Length);
                for (int i = 0; ProfileLength > i; i++)
                {
                    // This overwrites the current profile's whole record, including the name bytes
                    // at 209 onward. The file's own copy of the name wins.
                    EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + i] = F[i];
                }

                // For profile index 1, the slots start at 1280 + 1792 = 3072.
                for (int i = 0; (7 * ProfileLength)>i; i++)
                {
                    EEPROM.EEPROMAddress.ProfileData[i + (ProfileLength*5) +
                                                     ((7 * ProfileLength) * MainPage.Define.NowProfile)] = F[i + ProfileLength];
                }
                // WriteProfileData calls ListProfile, which sets SelectedIndex again. With this
                // handler still attached, that would reload the file and write to the device again
                // from inside itself.
                ProfileList.SelectionChanged -= ProfileList_SelectionChanged;
                WriteProfileData(ApplyB, false);
                ProfileList.SelectionChanged += ProfileList_SelectionChanged;
                // The labels are redrawn from the record just loaded.
                ShowDeviceSetting();
                Mouse.OverrideCursor = Cursors.Arrow;
            }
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
        /// Opens the macro editor owned by this window. The text stays red afterwards until the
        /// pointer leaves it.
        /// </summary>
        private void MacroP_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MacroP.Foreground = Brushes.Red;
            MainPage.Functions.ShowWindow(new MacroPage(),this);
        }

        /// <summary>
        /// Stores TRUE under Profile&lt;n&gt;LinkON for profiles 0–4, the value name
        /// ShowDeviceSetting reads. Other indexes store nothing.
        /// </summary>
        private void LinkB_Checked(object sender, RoutedEventArgs e)
        {
            Registry.CurrentUser.OpenSubKey("Software", true).CreateSubKey("PelbeRex");
            Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true)
                .CreateSubKey("GAMING MOUSE");
            Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true)
                .OpenSubKey("GAMING MOUSE", true).CreateSubKey(MainPage.Define.ModelName);
            var ModelKey = Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true)
                .OpenSubKey("GAMING MOUSE", true).OpenSubKey(MainPage.Define.ModelName, true);
            switch (MainPage.Define.NowProfile)
            {
                case 0:
                    ModelKey.SetValue("Profile0LinkON", "TRUE");
                    break;
                case 1:
                    ModelKey.SetValue("Profile1LinkON", "TRUE");
                    break;
                case 2:
                    ModelKey.SetValue("Profile2LinkON", "TRUE");
                    break;
                case 3:
                    ModelKey.SetValue("Profile3LinkON", "TRUE");
                    break;
                case 4:
                    ModelKey.SetValue("Profile4LinkON", "TRUE");
                    break;
            }
        }

        /// <summary>
        /// Stores FALSE under the same per-profile value name, again only for indexes 0–4.
        /// </summary>
        private void LinkB_Unchecked(object sender, RoutedEventArgs e)
        {
            Registry.CurrentUser.OpenSubKey("Software", true).CreateSubKey("PelbeRex");
            Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true)
                .CreateSubKey("GAMING MOUSE");
            Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true)
                .OpenSubKey("GAMING MOUSE", true).CreateSubKey(MainPage.Define.ModelName);
            var ModelKey = Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true)
                .OpenSubKey("GAMING MOUSE", true).OpenSubKey(MainPage.Define.ModelName, true);
            switch (MainPage.Define.NowProfile)
            {
                case 0:
                    ModelKey.SetValue("Profile0LinkON", "FALSE");
                    break;
                case 1:
                    ModelKey.SetValue("Profile1LinkON", "FALSE");
                    break;
                case 2:
                    ModelKey.SetValue("Profile2LinkON", "FALSE");
                    break;
                case 3:
                    ModelKey.SetValue("Profile3LinkON", "FALSE");
                    break;
                case 4:
                    ModelKey.SetValue("Profile4LinkON", "FALSE");
                    break;
            }
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            // The window is dimmed only while it owns another window.
            if (OwnedWindows.Count > 0)
            {
                Opacity = MainPage.Define.Opacity;
            }
        }

        /// <summary>
        /// Aborts the loader again if it is still Running after the window has closed.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (ReadWriteThread != null && ReadWriteThread.ThreadState == System.Threading.ThreadState.Running)
            {
                ReadWriteThread.Abort();
            }
        }


        private void Lan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int OriginalValue = MainPage.Language.LanguageReturn();
            // Each index passes the Windows locale ID of the language at that position in the XAML
            // list, so the two lists must keep the same order. Index -1 selects none.
            switch (Lan.SelectedIndex)
            {
                case 0:
                    MainPage.Language.LanguageSelect(0x409, false);
                    break;
                case 1:
                    MainPage.Language.LanguageSelect(0x419, false);
                    break;
                case 2:
                    MainPage.Language.LanguageSelect(0x407, false);
                    break;
                case 3:
                    MainPage.Language.LanguageSelect(0x40C, false);
                    break;
                case 4:
                    MainPage.Language.LanguageSelect(0xC0A, false);
                    break;
                case 5:
                    MainPage.Language.LanguageSelect(0x405, false);
                    break;
                case 6:
                    MainPage.Language.LanguageSelect(0x415, false);
                    break;
                case 7:
                    MainPage.Language.LanguageSelect(0x41E, false);
                    break;
                case 8:
                    MainPage.Language.LanguageSelect(0x41F, false);
                    break;
                case 9:
                    MainPage.Language.LanguageSelect(0x816, false);
                    break;
                case 10:
                    MainPage.Language.LanguageSelect(0x404, false);
                    break;
                case 11:
                    MainPage.Language.LanguageSelect(0x804, false);
                    break;
                case 12:
                    MainPage.Language.LanguageSelect(0x411, false);
                    break;
                case 13:
                    MainPage.Language.LanguageSelect(0x412, false);
                    break;
            }
            // The texts are converted from the previous language, so OriginalValue has to be read
            // before LanguageSelect runs.
            MainWindow.OSD.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.OSD.Text, OriginalValue);
            // These MainWindow texts are converted the same way as OSD, from OriginalValue to the
            // language now set.
            MainWindow.AppStart.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.AppStart.Text, OriginalValue);
            MainWindow.Exit.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Exit.Text, OriginalValue);
            MainWindow.Web.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Web.Text, OriginalValue);
            // SetTextEX converts every text under MainG from the previous language.
            MainPage.Language.SetTextEX(MainG.Children, OriginalValue);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button Name = (Button) sender;
            if (Name.Name == "FP")
            {
                // Only one companion process is started at a time. P is cleared when it exits.
                if (P == null)
                {
                    P = new Process();
                    ProcessStartInfo I = new ProcessStartInfo();
                    // The program is started from a fixed subfolder of the application's startup
                    // path, with that folder as its working directory.
                    I.FileName = System.Windows.Forms.Application.StartupPath + "\\PLUS+\\PelbeRex PLUS+.exe";
                    I.WorkingDirectory = System.Windows.Forms.Application.StartupPath + "\\PLUS+\\";
                    I.CreateNoWindow = true;
                    // EnableRaisingEvents must be true before Start, or Exited is never raised.
                    P.EnableRaisingEvents = true;
                    P.StartInfo = I;
                    P.Exited += Process_Exited;
                    P.Start();
                }
            }
        }

        /// <summary>
        /// Exited is raised on a thread-pool thread, not on the UI thread.
        /// </summary>
        private void Process_Exited(object sender, EventArgs e)
        {
            // Releasing P allows the next click to start the process again.
            P.Close();
            P = null;
        }
        /// <summary>
        /// Dims the window when the FP button is pressed. Window_Activated sets the opacity back to
        /// 1 on activation while the window owns no other window.
        /// </summary>
        private void FP_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Opacity = MainPage.Define.Opacity;
        }
    }
}
