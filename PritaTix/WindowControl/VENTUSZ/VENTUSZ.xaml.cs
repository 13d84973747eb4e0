/*
 * Keeps a shared in-memory copy of a mouse's profile memory (EEPROM.EEPROMAddress.ProfileData) in
 * step with the device and with .pf files on disk, and shows and edits the slot that
 * Define.NowProfile selects. The constructor sends fixed feature reports, reads the current
 * profile index and the enabled-profile mask, and then calls ReadP. ReadP runs LoadProfileData on
 * a background thread while LIMG_Tick animates, and when the thread ends LIMG_Tick re-enables the
 * window and calls ShowDeviceSetting. Edits made here or in child editors change ProfileData;
 * WriteProfileData then sends only the bytes that differ from ProfileDataTemp, copies them into
 * it, and saves the slot to a profile file. Selecting a file in ProfileList loads it into the
 * current slot and writes it to the device, while a window-message hook follows profile changes
 * reported from outside.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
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

namespace PritaTix.WindowControl.VENTUSZ
{
    public partial class VENTUSZ : Window
    {
        /// <summary>
        /// Bytes per profile slot. Slot n of the settings area starts at 256 * n, so the five slots
        /// fill bytes 0 to 1279 and the macro area begins at 1280. For example, slot 2 covers bytes
        /// 512 to 767.
        /// </summary>
        private const int ProfileLength = 256;

        /// <summary>
        /// These are the offsets within a slot of the five bytes stored for each of the twelve
        /// buttons. Element 0 is the action type that LoadKey switches on, and element 1 is its
        /// first value. Button k starts at 55 + 5 * (k - 1), so B12 ends at 114. For slot 2, B3
        /// reads bytes 577 to 581.
        /// </summary>
        private readonly int[] B1Byte = new int[5] {55,56,57,58,59};
        private readonly int[] B2Byte = new int[5] { 60, 61, 62, 63, 64 };
        private readonly int[] B3Byte = new int[5] { 65, 66, 67, 68, 69 };
        private readonly int[] B4Byte = new int[5] { 70, 71, 72, 73, 74 };
        private readonly int[] B5Byte = new int[5] { 75, 76, 77, 78, 79 };
        private readonly int[] B6Byte = new int[5] { 80, 81, 82, 83, 84 };
        private readonly int[] B7Byte = new int[5] { 85, 86, 87, 88, 89 };
        private readonly int[] B8Byte = new int[5] { 90, 91, 92, 93, 94 };
        private readonly int[] B9Byte = new int[5] { 95, 96, 97, 98, 99 };
        private readonly int[] B10Byte = new int[5] { 100, 101, 102, 103, 104 };
        private readonly int[] B11Byte = new int[5] { 105, 106, 107, 108, 109 };
        private readonly int[] B12Byte = new int[5] { 110, 111, 112, 113, 114 };
        /// <summary>
        /// Enabled-profile mask held as an eight-character binary string. Character 7 belongs to
        /// Profile1BT and character 3 to Profile5BT. The checkbox handlers rewrite one character
        /// and send Convert.ToByte(ProfileOFF, 2) to the device.
        /// </summary>
        private string ProfileOFF = "";

        /// <summary>
        /// Ticks every 200 ms. It steps the loading animation and, once ReadWriteThread has ended,
        /// restores the UI and stops itself.
        /// </summary>
        private readonly DispatcherTimer LIMG = new DispatcherTimer();
        /// <summary>
        /// Background thread that runs LoadProfileData. ReadP replaces it, and the closing handlers
        /// abort it only while its state is exactly Running.
        /// </summary>
        private Thread ReadWriteThread;
        /// <summary>
        /// Last pointer position relative to the window. Window_MouseLeftButtonDown uses it to
        /// allow dragging only from the top strip.
        /// </summary>
        private Point WindowMouseXY = new Point(0, 0);
        private readonly SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        private bool windowactive;
        /// <summary>
        /// Set by LoadProfileData after all reads finish or an exception ends them. An early return
        /// on a 0xFF reply leaves it unchanged. LIMG_Tick re-selects the profile radio and the list
        /// entry only when it is true.
        /// </summary>
        private bool LoadDone;
        /// <summary>
        /// Animation frame index from 0 to 11 for LIMG_Tick; ReadP resets it to 0.
        /// </summary>
        private int Conuter;
        /// <summary>
        /// Next two-digit suffix that NewFile tries after a name collision. It carries over between
        /// calls and is reset to 1 only when a name ending in 01 is created.
        /// </summary>
        private int filecount = 1;
        /// <summary>
        /// External process started by Button_Click. While it is non-null, further clicks start
        /// nothing; Process_Exited clears it.
        /// </summary>
        private Process P;

        /// <summary>
        /// The steps run in a required order. Buffers and folders are prepared before the device is
        /// queried. The mask is then applied to the checkboxes with their handlers detached.
        /// Finally ReadP starts the bulk read before LIMG.Start and ListProfile run.
        /// </summary>
        public VENTUSZ()
        {
            // Each macro buffer gets a fresh 292-byte array whenever this window is constructed,
            // replacing whatever the shared EEPROM.EEPROMAddress fields held before.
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

            // ModelName has to be set first. It feeds the folder paths below and the registry key
            // names read by ShowDeviceSetting and written by the link handlers.
            Define.ModelName = "VENTUSZ";
            // The macro and profile folders live under the user's Personal (Documents) folder, one
            // subtree per model name. Both paths end in a backslash because file names are
            // appended to them directly.
            Define.MacroFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\PelbeRex\\GAMING MOUSE\\" + Define.ModelName + "\\Macro\\";
            Define.ProfileFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\PelbeRex\\GAMING MOUSE\\" + Define.ModelName + "\\Profile\\";
            // InitializeComponent must run before PathUIString and the checkbox code below,
            // because they touch named controls such as Lan, MainG and Profile1BT.
            this.InitializeComponent();
            LIMG.Interval = new TimeSpan(0, 0, 0, 0,200);
            LIMG.Tick += LIMG_Tick;
            PathUIString();


            // Shared delay setting read through Define. BattleB_Checked lowers it to 1 for its
            // burst of writes and then sets it back to 10.
            Define.CommandDelay = 10;

            // Both buffers hold 21760 bytes: the 1280-byte slot area plus ten 2048-byte macro
            // blocks. That is exactly the amount LoadProfileData fills.
            EEPROM.EEPROMAddress.ProfileData = new byte[21760];
            EEPROM.EEPROMAddress.ProfileDataTemp = new byte[21760];
            // Filling both buffers with 0xFF gives unread data a known value. Until a load
            // succeeds, every button type is 0xFF, which LoadKey shows as Disable. The name length
            // 0xFF makes the name decode in Profile1B_Checked throw and clear the name. Because
            // both buffers are equal, WriteProfileData finds nothing to send.
            for (int i = 0; EEPROM.EEPROMAddress.ProfileData.Length > i; i++)
            {
                EEPROM.EEPROMAddress.ProfileData[i] = 0xFF;
                EEPROM.EEPROMAddress.ProfileDataTemp[i] = 0xFF;
            }
            // CreateDirectory leaves existing folders as they are, so these calls run on every
            // start. ListProfile needs the profile folder to exist.
            Directory.CreateDirectory(Define.ProfileFolder);
            Directory.CreateDirectory(Define.MacroFolder);

            // Five fixed feature writes go to the mouse device on every construction, before
            // anything is read back. The byte values are used as they stand.
            Functions.SetFeature(new byte[5] { 0, 0xDE, 0xC0, 0x00, 0x02}, Define.MouseDevice, 9);
            Functions.SetFeature(new byte[5] { 0, 0xDE, 0xC1, 0x00, 0x04 }, Define.MouseDevice, 9);
            Functions.SetFeature(new byte[5] { 0, 0xDE, 0xC2, 0x00, 0x06 }, Define.MouseDevice, 9);
            Functions.SetFeature(new byte[5] { 0, 0xDE, 0xC3, 0x00, 0x08 }, Define.MouseDevice, 9);
            Functions.SetFeature(new byte[5] { 0, 0xDE, 0xC4, 0x00, 0x0A }, Define.MouseDevice, 9);

            // Each query is a SetFeature whose second byte is 0xDF, followed by a GetFeature whose
            // byte 5 carries the answer.
            Functions.SetFeature(new byte[5] { 0, 0xDF, 0x19, 0x00, 0x00 }, Define.MouseDevice, 9);
            byte[] Feature = Functions.GetFeature(0x00, Define.MouseDevice, 9);
            // The current profile index is the low hex digit of the reply byte. For example, 0x13
            // formats as "13", Substring(1, 1) gives "3", and the index becomes 3; the high digit
            // is dropped.
            Define.NowProfile = Convert.ToByte(string.Format("{0:X2}", Feature[5]).Substring(1, 1), 16);
            // The same query pattern with 0xDF 0x18 reads the enabled-profile mask into byte 5.
            Functions.SetFeature(new byte[5] { 0, 0xDF, 0x18, 0x00, 0x00 }, Define.MouseDevice, 9);
            Feature = Functions.GetFeature(0x00, Define.MouseDevice, 9);
            // Convert.ToString(value, 2) drops leading zeros, so 0x1D becomes "11101". The loop
            // pads it to "00011101", giving the fixed eight characters that every later Substring
            // call relies on.
            ProfileOFF = Convert.ToString(Feature[5], 2);
            int NumberCount = 0;
            while (8 > ProfileOFF.Length)
            {
                ProfileOFF = "0" + ProfileOFF;
                NumberCount++;
            }
            // The Checked and Unchecked handlers are detached while the checkboxes take the
            // device's mask. Otherwise these assignments would run Profile1BT_Checked or
            // Profile1BT_Unchecked, which send the mask back to the device and can move the
            // current profile.
            Profile1BT.Checked -= new RoutedEventHandler(Profile1BT_Checked);
            Profile2BT.Checked -= new RoutedEventHandler(Profile1BT_Checked);
            Profile3BT.Checked -= new RoutedEventHandler(Profile1BT_Checked);
            Profile4BT.Checked -= new RoutedEventHandler(Profile1BT_Checked);
            Profile5BT.Checked -= new RoutedEventHandler(Profile1BT_Checked);

            Profile1BT.Unchecked -= new RoutedEventHandler(Profile1BT_Unchecked);
            Profile2BT.Unchecked -= new RoutedEventHandler(Profile1BT_Unchecked);
            Profile3BT.Unchecked -= new RoutedEventHandler(Profile1BT_Unchecked);
            Profile4BT.Unchecked -= new RoutedEventHandler(Profile1BT_Unchecked);
            Profile5BT.Unchecked -= new RoutedEventHandler(Profile1BT_Unchecked);
            // Character 7 is the lowest bit. With "00011101", profiles 1, 3, 4 and 5 are checked
            // and profile 2 is not.
            if ("1" == ProfileOFF.Substring(7, 1))
            {
                Profile1BT.IsChecked = true;
            }
            else
            {
                Profile1BT.IsChecked = false;
            }
            if ("1" == ProfileOFF.Substring(6, 1))
            {
                Profile2BT.IsChecked = true;
            }
            else
            {
                Profile2BT.IsChecked = false;
            }
            if ("1" == ProfileOFF.Substring(5, 1))
            {
                Profile3BT.IsChecked = true;
            }
            else
            {
                Profile3BT.IsChecked = false;
            }
            if ("1" == ProfileOFF.Substring(4, 1))
            {
                Profile4BT.IsChecked = true;
            }
            else
            {
                Profile4BT.IsChecked = false;
            }
            if ("1" == ProfileOFF.Substring(3, 1))
            {
                Profile5BT.IsChecked = true;
            }
            else
            {
                Profile5BT.IsChecked = false;
            }
            // The handlers are reattached only after all five boxes hold the device's state, so
            // later user clicks reach them.
            Profile1BT.Checked += new RoutedEventHandler(Profile1BT_Checked);
            Profile2BT.Checked += new RoutedEventHandler(Profile1BT_Checked);
            Profile3BT.Checked += new RoutedEventHandler(Profile1BT_Checked);
            Profile4BT.Checked += new RoutedEventHandler(Profile1BT_Checked);
            Profile5BT.Checked += new RoutedEventHandler(Profile1BT_Checked);

            Profile1BT.Unchecked += new RoutedEventHandler(Profile1BT_Unchecked);
            Profile2BT.Unchecked += new RoutedEventHandler(Profile1BT_Unchecked);
            Profile3BT.Unchecked += new RoutedEventHandler(Profile1BT_Unchecked);
            Profile4BT.Unchecked += new RoutedEventHandler(Profile1BT_Unchecked);
            Profile5BT.Unchecked += new RoutedEventHandler(Profile1BT_Unchecked);

            // ReadP disables MainG and starts the background load. LIMG must start right after it,
            // because LIMG_Tick is what notices the thread has ended and re-enables the window.
            ReadP();
            LIMG.Start();
            // ListProfile runs while the background load may still be filling ProfileData.
            // LIMG_Tick repeats the list match after a completed load.
            ListProfile();
        }

        /// <summary>
        /// Sets Lan to the stored language index, which can raise Lan_SelectionChanged, and then
        /// hands MainG's child controls to Functions.PathUIString.
        /// </summary>
        private void PathUIString()
        {
            Lan.SelectedIndex = Functions.LanNumberReturn();
            Functions.PathUIString(this.MainG.Children);
        }
        /// <summary>
        /// Rebuilds ProfileList from every .pf file in the profile folder, creating a Default file
        /// from the VENTUSZPF resource when none exists. It then selects the entry whose text
        /// equals ProTextBox. A selection that changes the index raises
        /// ProfileList_SelectionChanged, which loads that file into the current slot and writes it
        /// to the device.
        /// </summary>
        private void ListProfile()
        {
            // Clearing the items drops the selection to -1. ProfileList_SelectionChanged ignores
            // -1, so this step loads nothing.
            ProfileList.Items.Clear();
            // Because of AllDirectories, files in subfolders are listed too, and their entries
            // keep the relative subfolder path in front of the name.
            string[] PathPF = Directory.GetFiles(Define.ProfileFolder, "*.pf", SearchOption.AllDirectories);
            if (0 == PathPF.Length)
            {
                // NewFile writes the resource bytes with the name stored at offset 209. It is
                // reached only when the folder has no .pf file at all.
                this.NewFile(".pf", Properties.Resources.VENTUSZPF, Define.ProfileFolder, "Default", "");
            }
            // The folder is listed again so that a file created just above is included.
            PathPF = Directory.GetFiles(Define.ProfileFolder, "*.pf", SearchOption.AllDirectories);
            for (int i = 0; PathPF.Length > i; i++)
            {
                ComboBoxItem CI = new ComboBoxItem();
                CI.VerticalAlignment = VerticalAlignment.Stretch;
                CI.HorizontalAlignment = HorizontalAlignment.Stretch;
                // Each entry is 190 by 25. The second MinHeight assignment, 25, is the one that
                // stays in effect.
                CI.Width = 190;
                CI.Height = 25;

                CI.MaxWidth = 190;
                CI.MinHeight = 190;
                CI.MaxHeight = 25;
                CI.MinHeight = 25;

                // TryFindResource returns null when the style key is not found, leaving the item
                // with its default style.
                CI.Style = (Style)TryFindResource("TtComboBoxItemII");
                CI.FontSize = 14;
                // Doubled backslashes are collapsed first so the folder prefix can be matched and
                // removed. Content is the remaining name passed through Functions.SmallerString
                // with 28. The ToolTip keeps the full name, and other handlers build file paths
                // from it. For example, folder + "Game.pf" gives the name "Game".
                CI.Content = Functions.SmallerString(PathPF[i].Replace("\\\\", "\\").Replace(Define.ProfileFolder, "").Replace(".pf", ""), 28);
                CI.ToolTip = PathPF[i].Replace("\\\\", "\\").Replace(Define.ProfileFolder, "").Replace(".pf", "");
                ProfileList.Items.Add(CI);
                CI = null;
            }
            // A matching entry is selected and the method returns. If the last entry does not
            // match, the selection is cleared. The comparison uses the shortened Content, not the
            // ToolTip.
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
                else if (ProfileList.Items.Count == i + 1)
                {
                    ProfileList.SelectedIndex = -1;
                }
            }
        }
        /// <summary>
        /// Performs the same rebuild as ListProfile(), with two differences: the default file comes
        /// from the Default1 resource, and the entry selected is the one whose Content equals
        /// SelectName. ImportB_MouseLeftButtonUp passes the imported file name without .pf. A
        /// change of index raises ProfileList_SelectionChanged.
        /// </summary>
        private void ListProfile(string SelectName)
        {
            ProfileList.Items.Clear();
            string[] PathPF = Directory.GetFiles(Define.ProfileFolder, "*.pf", SearchOption.AllDirectories);
            if (0 == PathPF.Length)
            {
                this.NewFile(".pf", Properties.Resources.Default1, Define.ProfileFolder, "Default", "");
            }
            PathPF = Directory.GetFiles(Define.ProfileFolder, "*.pf", SearchOption.AllDirectories);
            for (int i = 0; PathPF.Length > i; i++)
            {
                ComboBoxItem CI = new ComboBoxItem();
                CI.VerticalAlignment = VerticalAlignment.Stretch;
                CI.HorizontalAlignment = HorizontalAlignment.Stretch;
                CI.Width = 190;
                CI.Height = 25;

                CI.MaxWidth = 190;
                CI.MinHeight = 190;
                CI.MaxHeight = 25;
                CI.MinHeight = 25;

                CI.Style = (Style)TryFindResource("TtComboBoxItemII");
                CI.FontSize = 14;
                CI.Content = Functions.SmallerString(PathPF[i].Replace("\\\\", "\\").Replace(Define.ProfileFolder, "").Replace(".pf", ""), 28);
                CI.ToolTip = PathPF[i].Replace("\\\\", "\\").Replace(Define.ProfileFolder, "").Replace(".pf", "");
                ProfileList.Items.Add(CI);
                CI = null;
            }
            for (int i = 0; ProfileList.Items.Count > i; i++)
            {
                if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == SelectName)
                {
                    ProfileList.SelectedIndex = i;
                    break;
                }
                else if (ProfileList.Items.Count == i + 1)
                {
                    ProfileList.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Checks the radio button for Define.NowProfile; an index outside 0 to 4 changes nothing.
        /// Checking a button that was unchecked raises Profile1B_Checked.
        /// </summary>
        private void switchProfile()
        {
            switch (Define.NowProfile)
            {
                case 0x00:
                    {
                        Profile1B.IsChecked = true;
                        break;
                    }
                case 0x01:
                    {
                        Profile2B.IsChecked = true;
                        break;
                    }
                case 0x02:
                    {
                        Profile3B.IsChecked = true;
                        break;
                    }
                case 0x03:
                    {
                        Profile4B.IsChecked = true;
                        break;
                    }
                case 0x04:
                    {
                        Profile5B.IsChecked = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// Refreshes what is shown for slot Define.NowProfile: the mode radio buttons from
        /// ProfileData, the link checkbox from the registry, and the twelve button labels with
        /// tooltips. Callers run it after ProfileData changes, for example after a load, a file
        /// selection or the close of a child editor.
        /// </summary>
        private void ShowDeviceSetting()
        {
            // Byte 19 of the slot selects the mode shown: exactly 0x03 checks BattleB, and any
            // other value checks NormalB. Slot 1 reads byte 275. BattleB_Checked, which handles
            // both radios, is detached around each assignment. This way, showing a value does not
            // resend bytes 19 to 49 or enable Apply and OK.
            if (EEPROM.EEPROMAddress.ProfileData[19 + ProfileLength * Define.NowProfile] < 0x03 || EEPROM.EEPROMAddress.ProfileData[19 + ProfileLength * Define.NowProfile] > 0x03)
            {
                NormalB.Checked -= new RoutedEventHandler(BattleB_Checked);
                NormalB.IsChecked = true;
                NormalB.Checked += new RoutedEventHandler(BattleB_Checked);
            }
            else if (EEPROM.EEPROMAddress.ProfileData[19 + ProfileLength * Define.NowProfile] == 0x03)
            {
                BattleB.Checked -= new RoutedEventHandler(BattleB_Checked);
                BattleB.IsChecked = true;
                BattleB.Checked += new RoutedEventHandler(BattleB_Checked);
            }

            // Each CreateSubKey creates its key only if it is missing, and the chain is reopened
            // from CurrentUser so the key ending in ModelName exists before it is read. A failure
            // anywhere ends in the catch and unchecks the link box. So does a missing value,
            // because GetValue returns null and ToString then throws.
            try
            {
                RegistryKey SubKey;
                SubKey = Registry.CurrentUser;
                SubKey = SubKey.OpenSubKey("Software", true);
                SubKey = SubKey.CreateSubKey("PelbeRex");
                SubKey = Registry.CurrentUser;
                SubKey = SubKey.OpenSubKey("Software", true);
                SubKey = SubKey.OpenSubKey("PelbeRex", true);
                SubKey = SubKey.CreateSubKey("GAMING MOUSE");
                SubKey = Registry.CurrentUser;
                SubKey = SubKey.OpenSubKey("Software", true);
                SubKey = SubKey.OpenSubKey("PelbeRex", true);
                SubKey = SubKey.OpenSubKey("GAMING MOUSE", true);
                SubKey = SubKey.CreateSubKey(Define.ModelName);
                SubKey = Registry.CurrentUser;
                SubKey = SubKey.OpenSubKey("Software", true);
                SubKey = SubKey.OpenSubKey("PelbeRex", true);
                SubKey = SubKey.OpenSubKey("GAMING MOUSE", true);
                SubKey = SubKey.OpenSubKey(Define.ModelName, true);
                switch (Define.NowProfile)
                {
                    // The value name carries the zero-based slot index, so Profile1B reads
                    // Profile0LinkON, and only the exact string TRUE checks the box. Setting
                    // IsChecked can run LinkB_Checked or LinkB_Unchecked, which write the same
                    // value back.
                    case 0x00:
                        {
                            if ("TRUE" == SubKey.GetValue("Profile0LinkON").ToString())
                            {
                                LinkB.IsChecked = true;
                            }
                            else
                            {
                                LinkB.IsChecked = false;
                            }
                            break;
                        }
                    case 0x01:
                        {
                            if ("TRUE" == SubKey.GetValue("Profile1LinkON").ToString())
                            {
                                LinkB.IsChecked = true;
                            }
                            else
                            {
                                LinkB.IsChecked = false;
                            }
                            break;
                        }
                    case 0x02:
                        {
                            if ("TRUE" == SubKey.GetValue("Profile2LinkON").ToString())
                            {
                                LinkB.IsChecked = true;
                            }
                            else
                            {
                                LinkB.IsChecked = false;
                            }
                            break;
                        }
                    case 0x03:
                        {
                            if ("TRUE" == SubKey.GetValue("Profile3LinkON").ToString())
                            {
                                LinkB.IsChecked = true;
                            }
                            else
                            {
                                LinkB.IsChecked = false;
                            }
                            break;
                        }
                    case 0x04:
                        {
                            if ("TRUE" == SubKey.GetValue("Profile4LinkON").ToString())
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
            }
            catch (SystemException)
            {
                // Any registry failure or missing value ends here, so the box shows unchecked
                // rather than the previous slot's state.
                LinkB.IsChecked = false;
            }

            // Each label's text comes from its five button bytes in this slot. The last argument
            // is the button index 0 to 11, which LoadKey needs to find macro names and app
            // entries. Each tooltip repeats the label's text.
            B1.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B1Byte[0] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B1Byte[1] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B1Byte[2] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B1Byte[3] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B1Byte[4] + (Define.NowProfile * ProfileLength)], 0x00);
            B1.ToolTip = B1.Content;
            B2.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B2Byte[0] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B2Byte[1] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B2Byte[2] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B2Byte[3] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B2Byte[4] + (Define.NowProfile * ProfileLength)], 0x01);
            B2.ToolTip = B2.Content;
            B3.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B3Byte[0] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B3Byte[1] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B3Byte[2] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B3Byte[3] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B3Byte[4] + (Define.NowProfile * ProfileLength)], 0x02);
            B3.ToolTip = B3.Content;
            B4.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B4Byte[0] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B4Byte[1] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B4Byte[2] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B4Byte[3] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B4Byte[4] + (Define.NowProfile * ProfileLength)], 0x03);
            B4.ToolTip = B4.Content;
            B5.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B5Byte[0] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B5Byte[1] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B5Byte[2] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B5Byte[3] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B5Byte[4] + (Define.NowProfile * ProfileLength)], 0x04);
            B5.ToolTip = B5.Content;
            B6.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B6Byte[0] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B6Byte[1] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B6Byte[2] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B6Byte[3] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B6Byte[4] + (Define.NowProfile * ProfileLength)], 0x05);
            B6.ToolTip = B6.Content;
            B7.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B7Byte[0] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B7Byte[1] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B7Byte[2] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B7Byte[3] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B7Byte[4] + (Define.NowProfile * ProfileLength)], 0x06);
            B7.ToolTip = B7.Content;
            B8.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B8Byte[0] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B8Byte[1] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B8Byte[2] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B8Byte[3] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B8Byte[4] + (Define.NowProfile * ProfileLength)], 0x07);
            B8.ToolTip = B8.Content;
            B9.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B9Byte[0] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B9Byte[1] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B9Byte[2] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B9Byte[3] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B9Byte[4] + (Define.NowProfile * ProfileLength)], 0x08);
            B9.ToolTip = B9.Content;
            B10.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B10Byte[0] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B10Byte[1] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B10Byte[2] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B10Byte[3] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B10Byte[4] + (Define.NowProfile * ProfileLength)], 0x09);
            B10.ToolTip = B10.Content;
            B11.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B11Byte[0] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B11Byte[1] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B11Byte[2] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B11Byte[3] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B11Byte[4] + (Define.NowProfile * ProfileLength)], 0x0A);
            B11.ToolTip = B11.Content;
            B12.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B12Byte[0] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B12Byte[1] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B12Byte[2] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B12Byte[3] + (Define.NowProfile * ProfileLength)], EEPROM.EEPROMAddress.ProfileData[B12Byte[4] + (Define.NowProfile * ProfileLength)], 0x0B);
            B12.ToolTip = B12.Content;
        }

        /// <summary>
        /// Handles two phases. While ReadWriteThread is alive, it shows the next of twelve frames.
        /// Once the thread has ended, it restores the UI and stops the timer. ReadWriteThread must
        /// be set before LIMG starts, as the constructor arranges by calling ReadP first.
        /// </summary>
        private void LIMG_Tick(object sender, EventArgs e)
        {
            // The animation keeps going while the thread is alive in any state, such as
            // WaitSleepJoin; only an ended thread is treated as finished.
            if (ReadWriteThread.IsAlive)
            {
                // Conuter picks frames Load_1 to Load_12. At 200 ms per tick, one full cycle takes
                // 2.4 seconds.
                switch (Conuter)
                {
                    case 0x00:
                        {
                            LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_1.png"));
                            break;
                        }
                    case 0x01:
                        {
                            LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_2.png"));
                            break;
                        }
                    case 0x02:
                        {
                            LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_3.png"));
                            break;
                        }
                    case 0x03:
                        {
                            LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_4.png"));
                            break;
                        }
                    case 0x04:
                        {
                            LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_5.png"));
                            break;
                        }
                    case 0x05:
                        {
                            LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_6.png"));
                            break;
                        }
                    case 0x06:
                        {
                            LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_7.png"));
                            break;
                        }
                    case 0x07:
                        {
                            LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_8.png"));
                            break;
                        }
                    case 0x08:
                        {
                            LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_9.png"));
                            break;
                        }
                    case 0x09:
                        {
                            LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_10.png"));
                            break;
                        }
                    case 0x0A:
                        {
                            LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_11.png"));
                            break;
                        }
                    case 0xB:
                        {
                            // Setting -1 here lets the increment below bring the index back to 0,
                            // so frame 12 is followed by frame 1.
                            Conuter = -1;
                            LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_12.png"));
                            break;
                        }
                }
                Conuter++;
            }
            else
            {
                // This runs only after a completed load. Checking the radio for NowProfile can run
                // Profile1B_Checked, which decodes the slot's stored name into ProTextBox. Because
                // MainG is still disabled at this point, that handler does not send a
                // profile-switch command.
                if (LoadDone)
                {
                    byte ProfileNum = Define.NowProfile;
                    switch (ProfileNum)
                    {
                        case 0x00:
                            {
                                Profile1B.IsChecked = true;
                                break;
                            }
                        case 0x01:
                            {
                                Profile2B.IsChecked = true;
                                break;
                            }
                        case 0x02:
                            {
                                Profile3B.IsChecked = true;
                                break;
                            }
                        case 0x03:
                            {
                                Profile4B.IsChecked = true;
                                break;
                            }
                        case 0x04:
                            {
                                Profile5B.IsChecked = true;
                                break;
                            }
                    }
                    // Selects the list entry that matches ProTextBox, or clears the selection when
                    // none matches. A changed index raises ProfileList_SelectionChanged, which
                    // loads that file into the slot.
                    for (int i = 0; ProfileList.Items.Count > i; i++)
                    {
                        if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text.ToString())
                        {
                            ProfileList.SelectedIndex = i;
                            break;
                        }
                        else if (ProfileList.Items.Count == i + 1)
                        {
                            ProfileList.SelectedIndex = -1;
                        }
                    }
                }
                // These steps run however the thread ended, including a failed read. The animation
                // is hidden, the timer stops, the labels are refreshed from ProfileData, Apply and
                // OK start disabled, and MainG is enabled again.
                Limg.Source = null;
                Limg.Visibility = Visibility.Hidden;
                LIMG.Stop();
                ShowDeviceSetting();
                ApplyB.IsEnabled = false;
                OKB.IsEnabled = false;
                MainG.IsEnabled = true;
            }
        }
        /// <summary>
        /// Turns one button's stored bytes into display text. Data1 is the action type and picks
        /// the branch. Data2 and Data3 pick the key or function. ButtonNum (0 to 11) locates
        /// per-button data for macros and apps. Texts pass through Language.ReturnToolTipMultiLan.
        /// An unmatched value inside a listed type gives an empty string, while a type above 0x15
        /// gives Disable.
        /// </summary>
        private string LoadKey(byte Data1, byte Data2, byte Data3, byte Data4, byte Data5, int ButtonNum)
        {
            string TempText = "";
            switch (Data1)
            {
                // Type 0 uses Data2 alone, where 0 and 1 are the two wheel directions. Any other
                // value gives an empty label.
                case 0x00:
                    {
                        switch (Data2)
                        {
                            case 0x00:
                                {
                                    TempText = MainPage.Language.ReturnToolTipMultiLan("Scroll Up");
                                    break;
                                }
                            case 0x01:
                                {
                                    TempText = MainPage.Language.ReturnToolTipMultiLan("Scroll Down");
                                    break;
                                }
                        }
                        return TempText;
                    }
                // Type 1 expects a single-bit Data2 from 0x01 to 0x10, one per mouse button. A
                // combination of bits matches no case and gives an empty label.
                case 0x01:
                    {
                        switch (Data2)
                        {
                            case 0x01:
                                {
                                    TempText = MainPage.Language.ReturnToolTipMultiLan("Click");
                                    break;
                                }
                            case 0x02:
                                {
                                    TempText = MainPage.Language.ReturnToolTipMultiLan("Right Button");
                                    break;
                                }
                            case 0x04:
                                {
                                    TempText = MainPage.Language.ReturnToolTipMultiLan("Scroll Button");
                                    break;
                                }
                            case 0x08:
                                {
                                    TempText = MainPage.Language.ReturnToolTipMultiLan("Backward");
                                    break;
                                }
                            case 0x10:
                                {
                                    TempText = MainPage.Language.ReturnToolTipMultiLan("Forward");
                                    break;
                                }
                        }
                        return TempText;
                    }
                // Type 2 with Data2 0 shows the key named by Macro.GetKeyData(Data3)[0]. A single
                // bit in Data2, from 0x01 to 0x80, shows the fixed key from GetKeyData(0x70) to
                // GetKeyData(0x77). The exception is the listed Data3 values, which name a
                // shortcut instead. For example, Data2 0x04 with Data3 0x2b shows Alt-Tab.
                case 0x02:
                    {
                        switch (Data2)
                        {
                            case 0x00:
                                {
                                    if (Data3 == 0x3e) { TempText = MainPage.Language.ReturnToolTipMultiLan("Web Browser refresh"); }
                                    else { TempText = MainPage.Language.ReturnToolTipMultiLan(Macro.GetKeyData(Data3)[0x00]); }
                                    break;
                                }
                            case 0x01:
                                {
                                    if (Data3 == 0x06) { TempText = MainPage.Language.ReturnToolTipMultiLan("Copy"); }
                                    else if (Data3 == 0x19) { TempText = MainPage.Language.ReturnToolTipMultiLan("Paste"); }
                                    else { TempText = MainPage.Language.ReturnToolTipMultiLan(Macro.GetKeyData(0x70)[0x00]); }
                                    break;
                                }
                            case 0x02:
                                {
                                    TempText = MainPage.Language.ReturnToolTipMultiLan(Macro.GetKeyData(0x71)[0x00]); break;
                                }
                            case 0x04:
                                {
                                    if (Data3 == 0x4a) { TempText = MainPage.Language.ReturnToolTipMultiLan("Web Browser Home"); }
                                    else if (Data3 == 0x2b) { TempText = MainPage.Language.ReturnToolTipMultiLan("Alt-Tab"); }
                                    else { TempText = MainPage.Language.ReturnToolTipMultiLan(Macro.GetKeyData(0x72)[0x00]); }
                                    break;
                                }
                            case 0x08:
                                {
                                    if (Data3 == 0x07) { TempText = MainPage.Language.ReturnToolTipMultiLan("Show Desktop"); }
                                    else { TempText = MainPage.Language.ReturnToolTipMultiLan(Macro.GetKeyData(0x73)[0x00]); }
                                    break;
                                }
                            case 0x10:
                                {
                                    TempText = MainPage.Language.ReturnToolTipMultiLan(Macro.GetKeyData(0x74)[0x00]); break;
                                }
                            case 0x20:
                                {
                                    TempText = MainPage.Language.ReturnToolTipMultiLan(Macro.GetKeyData(0x75)[0x00]); break;
                                }
                            case 0x40:
                                {
                                    TempText = MainPage.Language.ReturnToolTipMultiLan(Macro.GetKeyData(0x76)[0x00]); break;
                                }
                            case 0x80:
                                {
                                    TempText = MainPage.Language.ReturnToolTipMultiLan(Macro.GetKeyData(0x77)[0x00]); break;
                                }
                        }
                        return TempText;
                    }
                // Type 3 switches on Data3 first and then on Data2. With Data3 0, the listed Data2
                // values are media functions; Data3 1 and 2 each accept one Data2 value. For
                // example, Data3 0 with Data2 0xE9 shows Volume Up.
                case 0x03:
                    {
                        switch (Data3)
                        {
                            case 0x00:
                                {
                                    switch (Data2)
                                    {
                                        case 0xEA:
                                            {
                                                TempText = MainPage.Language.ReturnToolTipMultiLan("Volume Down"); break;
                                            }
                                        case 0xE9:
                                            {
                                                TempText = MainPage.Language.ReturnToolTipMultiLan("Volume Up"); break;
                                            }
                                        case 0xB5:
                                            {
                                                TempText = MainPage.Language.ReturnToolTipMultiLan("Next Track"); break;
                                            }
                                        case 0xB6:
                                            {
                                                TempText = MainPage.Language.ReturnToolTipMultiLan("Prev Track"); break;
                                            }
                                        case 0xCD:
                                            {
                                                TempText = MainPage.Language.ReturnToolTipMultiLan("Play/ Pause"); break;
                                            }
                                    }
                                    break;
                                }
                            case 0x01:
                                {
                                    if (Data2 == 0x83) { TempText = MainPage.Language.ReturnToolTipMultiLan("Media Player"); }
                                    break;
                                }
                            case 0x02:
                                {
                                    if (Data2 == 0x23) { TempText = MainPage.Language.ReturnToolTipMultiLan("Web Browser"); }
                                    break;
                                }
                        }
                        return TempText;
                    }
                case 0x04:
                    {
                        TempText = MainPage.Language.ReturnToolTipMultiLan("Double Click");
                        return TempText;
                    }
                // Type 5 returns an empty label, as do types 7, 8 and 0x11 to 0x14 below.
                case 0x05: { return TempText; }
                // Type 6 reads a name from the macro area. Each button owns 256 bytes at 1280 +
                // 256 * (12 * NowProfile + ButtonNum): byte 5 holds the name length in bytes, and
                // 50 bytes from byte 6 hold UTF-16 text. For profile 1, button 2, the block starts
                // at 4864 and the length is at 4869. Remove keeps length / 2 characters; a length
                // over 51 makes Remove throw, and the label stays empty.
                case 0x06:
                    {
                        try
                        {
                            int VarLength = EEPROM.EEPROMAddress.ProfileData[1280 + (0x100 * (0x0C * Define.NowProfile + ButtonNum)) + 0x05];
                            byte[] VarString = new byte[50];
                            for (int i = 0; 50 > i; i++) { VarString[i] = EEPROM.EEPROMAddress.ProfileData[1280 + (0x100 * (0x0C * Define.NowProfile + ButtonNum)) + 0x06 + i]; }
                            TempText = Encoding.Unicode.GetString(VarString).Remove(VarLength / 2);
                        }
                        catch (SystemException) { }
                        return TempText;
                    }//MACRO
                case 0x07: { return TempText; }
                case 0x08: { return TempText; }
                case 0x09:
                    {
                        TempText = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Up");
                        return TempText;
                    }
                case 0x0A:
                    {
                        TempText = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Down");
                        return TempText;
                    }
                case 0x0B:
                    {
                        TempText = MainPage.Language.ReturnToolTipMultiLan("Rotate [+]");
                        return TempText;
                    }
                case 0x0C:
                    {
                        TempText = MainPage.Language.ReturnToolTipMultiLan("Rotate [-]");
                        return TempText;
                    }
                case 0x0D:
                    {
                        TempText = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [+]");
                        return TempText;
                    }
                case 0x0E:
                    {
                        TempText = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [-]");
                        return TempText;
                    }
                // Type 0x0F shows the second string that Functions.RunApp returns for this slot
                // and button.
                case 0x0F:
                    {
                        TempText = Functions.RunApp(Define.NowProfile, ButtonNum, false, Define.ModelName)[0x01]; return TempText;
                    }//APP
                case 0x10:
                    {
                        TempText = MainPage.Language.ReturnToolTipMultiLan("Temporary");
                        return TempText;
                    }
                case 0x11: { return TempText; }
                case 0x12: { return TempText; }
                case 0x13: { return TempText; }
                case 0x14: { return TempText; }
                case 0x15:
                    {
                        TempText = MainPage.Language.ReturnToolTipMultiLan("On The Fly");
                        return TempText;
                    }//On The Fly
                // Any unlisted type shows Disable, including 0xFF in a slot that was never loaded.
                default:
                    {
                        TempText = MainPage.Language.ReturnToolTipMultiLan("Disable");
                        return TempText;
                    }
            }
        }

        /// <summary>
        /// This runs on ReadWriteThread and fills ProfileData and ProfileDataTemp while MainG is
        /// disabled. LIMG_Tick enables the window again once the thread has ended.
        /// </summary>
        private void LoadProfileData()
        {
            try
            {
                // The first request returns a block whose bytes from offset 260 fill the 1280-byte
                // slot area. A reply whose first byte is 0xFF ends the load at once without
                // setting LoadDone, and both buffers keep their previous contents.
                byte[] Feature = Functions.HIDSetFeature(new byte[5] { 0x0C, 0xC4, 0x13, 0x00, 0x00 }, Define.HIDDevice, Define.HIDDevice, 2053, 14, 0x00, 2053, 500);
                if (0xFF == Feature[0])
                {
                    return;
                }
                for (int i = 0; 1280 > i; i++)
                {
                    EEPROM.EEPROMAddress.ProfileData[i] = Feature[260 + i];
                    EEPROM.EEPROMAddress.ProfileDataTemp[i] = Feature[260 + i];
                }
                // Requests 4 to 13 each add 2048 bytes at 1280 + 2048 * (j - 4): j = 4 fills 1280
                // to 3327, and j = 13 ends at 21759, the buffer's last byte. Both buffers receive
                // the same bytes, so after a load WriteProfileData sees nothing to send.
                for (int j = 4; 14 > j; j++)
                {
                    Feature = Functions.HIDSetFeature(new byte[5] { 0x0C, 0xC4, 0x13, (byte)j, 0x00 }, Define.HIDDevice, Define.HIDDevice, 2053, 14, 0x00, 2053, 500);
                    if (0xFF == Feature[0]){return;}
                    for (int k = 0; 2048 > k; k++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[1280 + k + 2048 * (j - 4)] = Feature[4 + k];
                        EEPROM.EEPROMAddress.ProfileDataTemp[1280 + k + 2048 * (j - 4)] = Feature[4 + k];
                    }
                }
            }
            catch (SystemException)
            {
            }
            // This line is reached after all reads or after a swallowed exception. A partial read
            // therefore still counts as done, and bytes not yet read keep their previous values.
            LoadDone = true;
        }


        /// <summary>
        /// Added as a hook in Window_Loaded. Only message number 0xFF is acted on. wParam 41475
        /// reports a new current profile, and 41731 sets byte 6 of the current slot; both take
        /// their value from the low byte of lParam. Every such message is then posted on to the
        /// first owned window. Returning zero without setting handled lets WPF continue its own
        /// processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (0xFF == Msg)
            {
                // lParam is formatted as at least six hex digits, and digits 4 and 5 are read.
                // That is its low byte while it fits in six digits: 0x000102 gives "000102" and
                // the value 2.
                string VarLParam = string.Format("{0:X6}", (int)lParam);
                int VarWParam = (int)wParam;
                switch (VarWParam)
                {
                    case 41475:
                        {
                            this.Cursor = Cursors.Wait;
                            // The reported index becomes NowProfile, and the matching radio is
                            // checked.
                            Define.NowProfile = Convert.ToByte(VarLParam.Substring(4, 2), 16);
                            // MainG is disabled around the radio change so that Profile1B_Checked
                            // does not send the switch command back to the device that reported
                            // it.
                            MainG.IsEnabled = false;
                            switch (Define.NowProfile)
                            {
                                case 0x00:
                                    {
                                        Profile1B.IsChecked = true;
                                        break;
                                    }
                                case 0x01:
                                    {
                                        Profile2B.IsChecked = true;
                                        break;
                                    }
                                case 0x02:
                                    {
                                        Profile3B.IsChecked = true;
                                        break;
                                    }
                                case 0x03:
                                    {
                                        Profile4B.IsChecked = true;
                                        break;
                                    }
                                case 0x04:
                                    {
                                        Profile5B.IsChecked = true;
                                        break;
                                    }
                            }
                            MainG.IsEnabled = true;
                            this.Cursor = null;
                            break;
                        }
                    case 41731:
                        {
                            // Values 0 to 3 store 0x40 to 0x43 in byte 6 of the slot, and any
                            // other value changes nothing. Only ProfileData changes here; the byte
                            // then differs from ProfileDataTemp, so the next WriteProfileData
                            // sends it.
                            switch (Convert.ToByte(VarLParam.Substring(4, 2), 16))
                            {
                                case 00:
                                    {
                                        EEPROM.EEPROMAddress.ProfileData[ProfileLength * Define.NowProfile + 6] = 0x40;
                                        break;
                                    }
                                case 01:
                                    {
                                        EEPROM.EEPROMAddress.ProfileData[ProfileLength * Define.NowProfile + 6] = 0x41;
                                        break;
                                    }
                                case 02:
                                    {
                                        EEPROM.EEPROMAddress.ProfileData[ProfileLength * Define.NowProfile + 6] = 0x42;
                                        break;
                                    }
                                case 00003:
                                    {
                                        EEPROM.EEPROMAddress.ProfileData[ProfileLength * Define.NowProfile + 6] = 0x43;
                                        break;
                                    }
                            }
                            break;
                        }
                }
                // PostMessage queues the same message for the child window without waiting for it
                // to be handled.
                if (0 < OwnedWindows.Count)
                {
                    NativeMethods.PostMessage(new WindowInteropHelper(OwnedWindows[0]).Handle, 0xFF, wParam, lParam);
                }
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Runs once the window has a handle. It adds WndProc as a message hook and stores the
        /// handle as the VENTUSZHandle value under the current user's Software tree, where other
        /// code can read it to address this window.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
            Registry.CurrentUser.OpenSubKey("Software", true).CreateSubKey("PelbeRex");
            Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).CreateSubKey("GAMING MOUSE");
            Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).OpenSubKey("GAMING MOUSE", true).SetValue("VENTUSZHandle", new WindowInteropHelper(this).Handle);
        }
        /// <summary>
        /// Closes child windows first, then stops the timer. The load thread is aborted only when
        /// its state is exactly Running; a thread blocked in a wait reports WaitSleepJoin and is
        /// left alone. Any exception from Abort is ignored.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            foreach (Window W in OwnedWindows)
            {
                W.Close();
            }
            LIMG.Stop();
            if (null != ReadWriteThread && ReadWriteThread.ThreadState == System.Threading.ThreadState.Running)
            {
                try { ReadWriteThread.Abort(); }
                catch (Exception) { }
            }
        }
        /// <summary>
        /// Restores full opacity when no child window is owned, or when the first owned window
        /// already has a DialogResult. If reading it throws, opacity is also restored.
        /// Window_Deactivated dims the window to Define.Opacity while children are open.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            if (0 < OwnedWindows.Count)
            {
                try
                {
                    if (OwnedWindows[0].DialogResult.HasValue)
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
        /// <summary>
        /// Records the pointer position for the drag check and copies the window position into
        /// Define.Top and Define.Left on every move.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = e.GetPosition(this);
            Define.Top = this.Top;
            Define.Left = this.Left;
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging starts only within the top 45 pixels and left of x 1048. DragMove throws
            // InvalidOperationException when the left button is no longer down, and that exception
            // is ignored.
            try { if (1048 > WindowMouseXY.X && 45 > WindowMouseXY.Y) { this.DragMove(); } }
            catch (InvalidOperationException) { }
        }
        private void MouseDownHandle(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled keeps it from reaching later handlers on its route that do
            // not ask for handled events.
            e.Handled = true;
        }
        /// <summary>
        /// Hover highlight for the picture hot spots B1B to B10B and the text labels B1 to B12. A
        /// hot spot switches to its own image. In every case, MouseLine shows the leader line for
        /// that button.
        /// </summary>
        private void MButtonEnter(object sender, MouseEventArgs e)
        {
            if (((Label)sender).Name == "B1B")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSZ/B1.png"),Color1);
                LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB1.png"),Color1);
            }
            else if (((Label)sender).Name == "B2B")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSZ/B2.png"), Color1);
                LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB2.png"), Color1);
            }
            else if (((Label)sender).Name == "B3B")
            {
                LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB3.png"), Color1);
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSZ/B3.png"), Color1);
            }
            else if (((Label)sender).Name == "B4B")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSZ/B4.png"), Color1);
                LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB4.png"), Color1);
            }
            else if (((Label)sender).Name == "B5B")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSZ/B5.png"), Color1);
                LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB5.png"), Color1);
            }
            else if (((Label)sender).Name == "B6B")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSZ/B6.png"), Color1);
                LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB6.png"), Color1);
            }
            else if (((Label)sender).Name == "B7B")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSZ/B7.png"), Color1);
                LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB7.png"), Color1);
            }
            else if (((Label)sender).Name == "B8B")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSZ/B8.png"), Color1);
                LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB8.png"), Color1);
            }
            else if (((Label)sender).Name == "B9B")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSZ/B9.png"), Color1);
                LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB9.png"), Color1);
            }
            else if (((Label)sender).Name == "B10B")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSZ/B10.png"), Color1);
                LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB10.png"), Color1);
            }
            else
            {
                // Any other sender is one of the text labels. It gets the shared highlight image
                // first, which B11 and B12 then replace with their scroll images.
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png"), Color1);
                if (((Label)sender).Name == "B1")
                {
                    LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB1.png"), Color1);
                }
                else if (((Label)sender).Name == "B2")
                {
                    LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB2.png"), Color1);
                }
                else if (((Label)sender).Name == "B3")
                {
                    LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB3.png"), Color1);
                }
                else if (((Label)sender).Name == "B4")
                {
                    LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB4.png"), Color1);
                }
                else if (((Label)sender).Name == "B5")
                {
                    LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB5.png"), Color1);
                }
                else if (((Label)sender).Name == "B6")
                {
                    LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB6.png"), Color1);
                }
                else if (((Label)sender).Name == "B7")
                {
                    LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB7.png"), Color1);
                }
                else if (((Label)sender).Name == "B8")
                {
                    LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB8.png"), Color1);
                }
                else if (((Label)sender).Name == "B9")
                {
                    LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB9.png"), Color1);
                }
                else if (((Label)sender).Name == "B10")
                {
                    LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB10.png"), Color1);
                }
                else if (((Label)sender).Name == "B11")
                {
                    LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLUON.png"), Color1);
                    LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB11.png"), Color1);
                }
                else if (((Label)sender).Name == "B12")
                {
                    LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLDON.png"), Color1);
                    LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VENTUSZ/MButtonLineB12.png"), Color1);
                }
            }
        }
        /// <summary>
        /// Reverses MButtonEnter. Every sender, hot spots included, first gets the plain OFF image;
        /// B11 and B12 then get their scroll images, and the leader line is cleared.
        /// </summary>
        private void MButtonLeave(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png"), Color1);
            if (((Label)sender).Name == "B11")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLUOFF.png"), Color1);
            }
            else if (((Label)sender).Name == "B12")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLDOFF.png"), Color1);
            }
            MouseLine.Background = null;
        }
        /// <summary>
        /// Opens the assignment editor for the clicked button, passing the shared ProfileData
        /// buffer and the button index j. When the editor returns true, Apply and OK are enabled so
        /// that the changes can be written.
        /// </summary>
        private void MButtomLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The editor does not open, and a message is shown instead, in one case. That case is
            // when the label shows Language.Text001 and exactly one of the twelve buttons in this
            // slot holds type 1 with value 1, which LoadKey labels Click. This keeps the only
            // button holding that assignment from being edited here.
            if (((Label)sender).Content.ToString() == MainPage.Language.Text001)
            {
                int SameRightClick = 0;

                if (1 == EEPROM.EEPROMAddress.ProfileData[B1Byte[0] + (ProfileLength * Define.NowProfile)] && 1 == EEPROM.EEPROMAddress.ProfileData[B1Byte[1] + (ProfileLength * Define.NowProfile)]) { SameRightClick++; }
                if (1 == EEPROM.EEPROMAddress.ProfileData[B2Byte[0] + (ProfileLength * Define.NowProfile)] && 1 == EEPROM.EEPROMAddress.ProfileData[B2Byte[1] + (ProfileLength * Define.NowProfile)]) { SameRightClick++; }
                if (1 == EEPROM.EEPROMAddress.ProfileData[B3Byte[0] + (ProfileLength * Define.NowProfile)] && 1 == EEPROM.EEPROMAddress.ProfileData[B3Byte[1] + (ProfileLength * Define.NowProfile)]) { SameRightClick++; }
                if (1 == EEPROM.EEPROMAddress.ProfileData[B4Byte[0] + (ProfileLength * Define.NowProfile)] && 1 == EEPROM.EEPROMAddress.ProfileData[B4Byte[1] + (ProfileLength * Define.NowProfile)]) { SameRightClick++; }
                if (1 == EEPROM.EEPROMAddress.ProfileData[B5Byte[0] + (ProfileLength * Define.NowProfile)] && 1 == EEPROM.EEPROMAddress.ProfileData[B5Byte[1] + (ProfileLength * Define.NowProfile)]) { SameRightClick++; }
                if (1 == EEPROM.EEPROMAddress.ProfileData[B6Byte[0] + (ProfileLength * Define.NowProfile)] && 1 == EEPROM.EEPROMAddress.ProfileData[B6Byte[1] + (ProfileLength * Define.NowProfile)]) { SameRightClick++; }
                if (1 == EEPROM.EEPROMAddress.ProfileData[B7Byte[0] + (ProfileLength * Define.NowProfile)] && 1 == EEPROM.EEPROMAddress.ProfileData[B7Byte[1] + (ProfileLength * Define.NowProfile)]) { SameRightClick++; }
                if (1 == EEPROM.EEPROMAddress.ProfileData[B8Byte[0] + (ProfileLength * Define.NowProfile)] && 1 == EEPROM.EEPROMAddress.ProfileData[B8Byte[1] + (ProfileLength * Define.NowProfile)]) { SameRightClick++; }
                if (1 == EEPROM.EEPROMAddress.ProfileData[B9Byte[0] + (ProfileLength * Define.NowProfile)] && 1 == EEPROM.EEPROMAddress.ProfileData[B9Byte[1] + (ProfileLength * Define.NowProfile)]) { SameRightClick++; }
                if (1 == EEPROM.EEPROMAddress.ProfileData[B10Byte[0] + (ProfileLength * Define.NowProfile)] && 1 == EEPROM.EEPROMAddress.ProfileData[B10Byte[1] + (ProfileLength * Define.NowProfile)]) { SameRightClick++; }
                if (1 == EEPROM.EEPROMAddress.ProfileData[B11Byte[0] + (ProfileLength * Define.NowProfile)] && 1 == EEPROM.EEPROMAddress.ProfileData[B11Byte[1] + (ProfileLength * Define.NowProfile)]) { SameRightClick++; }
                if (1 == EEPROM.EEPROMAddress.ProfileData[B12Byte[0] + (ProfileLength * Define.NowProfile)] && 1 == EEPROM.EEPROMAddress.ProfileData[B12Byte[1] + (ProfileLength * Define.NowProfile)]) { SameRightClick++; }
                if (1 == SameRightClick)
                {
                    Functions.ShowPopOneWindow(MainPage.Language.Text106, MainPage.Language.Text101, this); return;
                }
            }
            // j is the zero-based button index. Hot spots B1B to B10B share the indexes of labels
            // B1 to B10, and a name that matches nothing falls back to 0.
            int j = 0;
            if (((Label)sender).Name == "B1" || ((Label)sender).Name == "B1B")
            { j = 00; }
            else if (((Label)sender).Name == "B2" || ((Label)sender).Name == "B2B")
            { j = 01; }
            else if (((Label)sender).Name == "B3" || ((Label)sender).Name == "B3B")
            { j = 02; }
            else if (((Label)sender).Name == "B4" || ((Label)sender).Name == "B4B")
            { j = 03; }
            else if (((Label)sender).Name == "B5" || ((Label)sender).Name == "B5B")
            { j = 04; }
            else if (((Label)sender).Name == "B6" || ((Label)sender).Name == "B6B")
            { j = 05; }
            else if (((Label)sender).Name == "B7" || ((Label)sender).Name == "B7B")
            { j = 06; }
            else if (((Label)sender).Name == "B8" || ((Label)sender).Name == "B8B")
            { j = 07; }
            else if (((Label)sender).Name == "B9" || ((Label)sender).Name == "B9B")
            { j = 08; }
            else if (((Label)sender).Name == "B10" || ((Label)sender).Name == "B10B")
            { j = 09; }
            else if (((Label)sender).Name == "B11")
            { j = 10; }
            else if (((Label)sender).Name == "B12")
            { j = 11; }

            // ButtonAssBackGround receives the label's current text along with the buffer and the
            // index.
            if (Functions.ShowWindow(new ButtonAssBackGround(EEPROM.EEPROMAddress.ProfileData, j, ((Label)sender).Content.ToString()), this))
            {
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }
            // After the editor closes, the radio for NowProfile is re-checked and
            // ShowDeviceSetting refreshes the labels from ProfileData. The radio assignment raises
            // Profile1B_Checked only if that button had become unchecked.
            switch (Define.NowProfile)
            {
                case 0x00:
                    {
                        Profile1B.IsChecked = true;
                        break;
                    }
                case 0x01:
                    {
                        Profile2B.IsChecked = true;
                        break;
                    }
                case 0x02:
                    {
                        Profile3B.IsChecked = true;
                        break;
                    }
                case 0x03:
                    {
                        Profile4B.IsChecked = true;
                        break;
                    }
                case 0x04:
                    {
                        Profile5B.IsChecked = true;
                        break;
                    }
            }
            ShowDeviceSetting();
        }
        /// <summary>
        /// Hover images for the title-bar labels; names not listed keep their background.
        /// </summary>
        private void CloseB_MouseEnter(object sender, MouseEventArgs e)
        {
            Label L = (Label)sender;
            if (L.Name == "CloseB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseON.png"), Color1);
            }
            else if (L.Name == "HelpB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/HelpON.png"), Color1);
            }
            else if (L.Name == "WebB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/WebON.png"), Color1);
            }
            else if (L.Name == "RestoreB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/RestoreON.png"), Color1);
            }
            else if (L.Name == "Setting")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/Setting_D.png"), Color1);
            }
        }
        private void CloseB_MouseLeave(object sender, MouseEventArgs e)
        {
            Label L = (Label)sender;
            if (L.Name == "CloseB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseOFF.png"), Color1);
            }
            else if (L.Name == "HelpB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/HelpOFF.png"), Color1);
            }
            else if (L.Name == "WebB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/WebOFF.png"), Color1);
            }
            else if (L.Name == "RestoreB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/RestoreOFF.png"), Color1);
            }
            else if (L.Name == "Setting")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/Setting_N.png"), Color1);
            }
        }
        /// <summary>
        /// Shows the language dialog modally and then makes Lan reapply a language, whether the
        /// dialog ends with OK or not.
        /// </summary>
        private void Setting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Language La = new Language();
            La.Owner = this;
            La.ShowDialog();
            if (La.DialogResult.Value)
            {
                int Temp = Functions.LanNumberReturn();
                int Temp2 = Lan.SelectedIndex;
                // Passing through -1 first guarantees that each later assignment is a real index
                // change, so Lan_SelectionChanged runs even when the final index equals the old
                // one. After OK, the sequence visits the old index before the stored one.
                Lan.SelectedIndex = -1;
                Lan.SelectedIndex = Temp2;
                Lan.SelectedIndex = Temp;
            }
            else
            {
                int Temp2 = Lan.SelectedIndex;
                Lan.SelectedIndex = -1;
                Lan.SelectedIndex = Temp2;
            }
        }
        /// <summary>
        /// Hover images for the file-management labels; names not listed keep their background.
        /// </summary>
        private void FileB_MouseEnter(object sender, MouseEventArgs e)
        {
            Label L = (Label)sender;
            if (L.Name == "FileB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/FileOFF.png"), Color1);
            }
            else if (L.Name == "DeleteB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/deleteON.png"), Color1);
            }
            else if (L.Name == "CopyB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/copyON.png"), Color1);
            }
            else if (L.Name == "ImportB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/importON.png"), Color1);
            }
            else if (L.Name == "ExportB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/exportON.png"), Color1);
            }
        }
        private void FileB_MouseLeave(object sender, MouseEventArgs e)
        {
            Label L = (Label)sender;
            if (L.Name == "FileB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/FileON.png"), Color1);
            }
            else if (L.Name == "DeleteB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/deleteOFF.png"), Color1);
            }
            else if (L.Name == "CopyB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/copyOFF.png"), Color1);
            }
            else if (L.Name == "ImportB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/importOFF.png"), Color1);
            }
            else if (L.Name == "ExportB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/exportOFF.png"), Color1);
            }
        }
        private void PerformaceB_MouseEnter(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/PerformaceON.png"), Color1);
        }
        private void PerformaceB_MouseLeave(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/PerformaceOFF.png"), Color1);
        }
        /// <summary>
        /// Shared hover handler. A profile checkbox lights the image of the matching profile radio,
        /// while ApplyB, CancelB and OKB light their own images; any other control is left
        /// unchanged.
        /// </summary>
        private void Profile1BT_MouseEnter(object sender, MouseEventArgs e)
        {
            Control CO = (Control)sender;
            if (CO.Name == "Profile1BT")
            {
                LabelSet.BackGround(Profile1B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (CO.Name == "Profile2BT")
            {
                LabelSet.BackGround(Profile2B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (CO.Name == "Profile3BT")
            {
                LabelSet.BackGround(Profile3B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (CO.Name == "Profile4BT")
            {
                LabelSet.BackGround(Profile4B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (CO.Name == "Profile5BT")
            {
                LabelSet.BackGround(Profile5B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }

            if (CO.Name == "ApplyB")
            {
                LabelSet.BackGround(ApplyB, new Uri("pack://application:,,,/Resources/VENTUSX/MainApplyON.png"), Color1);
            }
            else if (CO.Name == "CancelB")
            {
                LabelSet.BackGround(CancelB, new Uri("pack://application:,,,/Resources/VENTUSX/MainCancelON.png"), Color1);
            }
            else if (CO.Name == "OKB")
            {
                LabelSet.BackGround(OKB, new Uri("pack://application:,,,/Resources/VENTUSX/MainOKON.png"), Color1);
            }

        }
        private void Profile1BT_MouseLeave(object sender, MouseEventArgs e)
        {
            Control CO = (Control)sender;
            if (CO.Name == "Profile1BT")
            {
                LabelSet.BackGround(Profile1B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (CO.Name == "Profile2BT")
            {
                LabelSet.BackGround(Profile2B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (CO.Name == "Profile3BT")
            {
                LabelSet.BackGround(Profile3B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (CO.Name == "Profile4BT")
            {
                LabelSet.BackGround(Profile4B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (CO.Name == "Profile5BT")
            {
                LabelSet.BackGround(Profile5B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }

            if (CO.Name == "ApplyB")
            {
                LabelSet.BackGround(ApplyB, new Uri("pack://application:,,,/Resources/VENTUSX/MainApplyOFF.png"), Color1);
            }
            else if (CO.Name == "CancelB")
            {
                LabelSet.BackGround(CancelB, new Uri("pack://application:,,,/Resources/VENTUSX/MainCancelOFF.png"), Color1);
            }
            else if (CO.Name == "OKB")
            {
                LabelSet.BackGround(OKB, new Uri("pack://application:,,,/Resources/VENTUSX/MainOKOFF.png"), Color1);
            }
        }
        /// <summary>
        /// Hides rather than closes, so Window_Closing and Window_Closed do not run, and the timer,
        /// load thread and message hook stay as they are.
        /// </summary>
        private void CloseB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Hide();
        }
        /// <summary>
        /// Starts a fresh LoadProfileData thread and disables MainG while the animation image is
        /// visible. LIMG_Tick, which must also be running, enables MainG again once the thread
        /// ends.
        /// </summary>
        private void ReadP()
        {
            Conuter = 0;
            // Any earlier thread is aborted and dropped before a new one is created, whether or
            // not it has finished.
            if (null != ReadWriteThread)
            {
                ReadWriteThread.Abort();
                ReadWriteThread = null;
            }
            ReadWriteThread = new Thread(LoadProfileData);
            ReadWriteThread.Start();
            MainG.IsEnabled = false;
            Limg.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Sets the clicked profile's character in ProfileOFF to 1 and sends the mask with a 0xDE
        /// 0x18 write, followed by a 0xC4 command. It then re-checks the radio for NowProfile. For
        /// example, "00011101" with Profile2BT becomes "000111" + "1" + "1" = "00011111", which is
        /// sent as 0x1F.
        /// </summary>
        private void Profile1BT_Checked(object sender, RoutedEventArgs e)
        {
            Control A = (Control)sender;
            if (A.Name == "Profile1BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 7) + 1;
            }
            else if (A.Name == "Profile2BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 6) + 1 + ProfileOFF.Substring(7, 1);
            }
            else if (A.Name == "Profile3BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 5) + 1 + ProfileOFF.Substring(6, 2);
            }
            else if (A.Name == "Profile4BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 4) + 1 + ProfileOFF.Substring(5, 3);
            }
            else if (A.Name == "Profile5BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 3) + 1 + ProfileOFF.Substring(4, 4);
            }
            Functions.SetFeature(new byte[5] { 0, 0xDE, 0x18, 0x00, Convert.ToByte(ProfileOFF, 2) }, Define.MouseDevice, 9);
            Functions.SetFeature(new byte[4] { 0, 0xC4, 0x00, 0x00 }, Define.MouseDevice, 9);
            switchProfile();
        }
        /// <summary>
        /// Runs after the box is already unchecked but before ProfileOFF changes, so the mask still
        /// holds the old state.
        /// </summary>
        private void Profile1BT_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox A = (CheckBox)sender;
            // Counts the zeros in characters 3 to 7 of the old mask. Four or more zeros mean this
            // was the only enabled profile, so the box is checked again and nothing else happens
            // here. For example, "00000100" gives "00100", which has four zeros. Re-checking runs
            // Profile1BT_Checked, which resends the unchanged mask.
            if (3 < ProfileOFF.Substring(3, 5).Replace("1", "").Length)
            {
                A.IsChecked = true;
            }
            else
            {
                if (A.Name == "Profile1BT")
                {
                    ProfileOFF = ProfileOFF.Substring(0, 7) + 0;
                }
                else if (A.Name == "Profile2BT")
                {
                    ProfileOFF = ProfileOFF.Substring(0, 6) + 0 + ProfileOFF.Substring(7, 1);
                }
                else if (A.Name == "Profile3BT")
                {
                    ProfileOFF = ProfileOFF.Substring(0, 5) + 0 + ProfileOFF.Substring(6, 2);
                }
                else if (A.Name == "Profile4BT")
                {
                    ProfileOFF = ProfileOFF.Substring(0, 4) + 0 + ProfileOFF.Substring(5, 3);
                }
                else if (A.Name == "Profile5BT")
                {
                    ProfileOFF = ProfileOFF.Substring(0, 3) + 0 + ProfileOFF.Substring(4, 4);
                }
                Functions.SetFeature(new byte[5] { 0, 0xDE, 0x18, 0x00, Convert.ToByte(ProfileOFF, 2) }, Define.MouseDevice, 9);

                Functions.SetFeature(new byte[4] { 0, 0xC4, 0x00, 0x00 }, Define.MouseDevice, 9);
                // If the profile just disabled is the current one, the first other enabled profile
                // in the order 1 to 5 is picked. Checking its radio runs Profile1B_Checked, which
                // makes it current.
                if (!Profile1BT.IsChecked.Value && Define.NowProfile == 0x00)
                {
                    if (Profile2BT.IsChecked.Value)
                    {
                        Profile2B.IsChecked = true;
                    }
                    else if (Profile3BT.IsChecked.Value)
                    {
                        Profile3B.IsChecked = true;
                    }
                    else if (Profile4BT.IsChecked.Value)
                    {
                        Profile4B.IsChecked = true;
                    }
                    else if (Profile5BT.IsChecked.Value)
                    {
                        Profile5B.IsChecked = true;
                    }
                }
                else if (!Profile2BT.IsChecked.Value && Define.NowProfile == 0x01)
                {
                    if (Profile1BT.IsChecked.Value)
                    {
                        Profile1B.IsChecked = true;
                    }
                    else if (Profile3BT.IsChecked.Value)
                    {
                        Profile3B.IsChecked = true;
                    }
                    else if (Profile4BT.IsChecked.Value)
                    {
                        Profile4B.IsChecked = true;
                    }
                    else if (Profile5BT.IsChecked.Value)
                    {
                        Profile5B.IsChecked = true;
                    }
                }
                else if (!Profile3BT.IsChecked.Value && Define.NowProfile == 0x02)
                {
                    if (Profile1BT.IsChecked.Value)
                    {
                        Profile1B.IsChecked = true;
                    }
                    else if (Profile2BT.IsChecked.Value)
                    {
                        Profile2B.IsChecked = true;
                    }
                    else if (Profile4BT.IsChecked.Value)
                    {
                        Profile4B.IsChecked = true;
                    }
                    else if (Profile5BT.IsChecked.Value)
                    {
                        Profile5B.IsChecked = true;
                    }
                }
                else if (!Profile4BT.IsChecked.Value && Define.NowProfile == 0x03)
                {
                    if (Profile1BT.IsChecked.Value)
                    {
                        Profile1B.IsChecked = true;
                    }
                    else if (Profile2BT.IsChecked.Value)
                    {
                        Profile2B.IsChecked = true;
                    }
                    else if (Profile3BT.IsChecked.Value)
                    {
                        Profile3B.IsChecked = true;
                    }
                    else if (Profile5BT.IsChecked.Value)
                    {
                        Profile5B.IsChecked = true;
                    }
                }
                else if (!Profile5BT.IsChecked.Value && Define.NowProfile == 0x04)
                {
                    if (Profile1BT.IsChecked.Value)
                    {
                        Profile1B.IsChecked = true;
                    }
                    else if (Profile2BT.IsChecked.Value)
                    {
                        Profile2B.IsChecked = true;
                    }
                    else if (Profile3BT.IsChecked.Value)
                    {
                        Profile3B.IsChecked = true;
                    }
                    else if (Profile4BT.IsChecked.Value)
                    {
                        Profile4B.IsChecked = true;
                    }
                }
            }
        }
        /// <summary>
        /// Makes the clicked radio's profile current. If ApplyB is disabled, meaning there are no
        /// pending edits, it updates NowProfile, tells the device only when MainG is enabled, shows
        /// the slot's stored name and matches it to a file. If ApplyB is enabled, it shows a
        /// warning instead.
        /// </summary>
        private void Profile1B_Checked(object sender, RoutedEventArgs e)
        {
            if (!ApplyB.IsEnabled)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                RadioButton A = (RadioButton)sender;
                if (A.Name == "Profile1B") { Define.NowProfile = 0x00; }
                else if (A.Name == "Profile2B") { Define.NowProfile = 0x01; }
                else if (A.Name == "Profile3B") { Define.NowProfile = 0x02; }
                else if (A.Name == "Profile4B") { Define.NowProfile = 0x03; }
                else if (A.Name == "Profile5B") { Define.NowProfile = 0x04; }
                // MainG is disabled while the load runs and while WndProc reflects a switch
                // reported by the device. In those cases, the device is not told to switch again.
                if (MainG.IsEnabled)
                {
                    // The fourth byte of the 0xC4 0x07 feature carries the new zero-based profile
                    // index.
                    Functions.SetFeature(new byte[5] { 0, 0xC4, 0x07, Define.NowProfile, 0x00 }, Define.MouseDevice, 9);
                }
                // The profile name occupies bytes 210 to 255 of the slot as UTF-16, and byte 209
                // holds its length in bytes, so up to 23 characters fit. A length of 8 keeps 4
                // characters. A length of 0xFF from an unloaded slot makes Remove throw, and the
                // catch clears the text and the selection.
                byte[] Name = new byte[46];
                for (int i = 0; 46 > i; i++)
                {
                    Name[i] = EEPROM.EEPROMAddress.ProfileData[(ProfileLength * Define.NowProfile) + 210 + i];
                }
                try
                {
                    ProTextBox.Text = Encoding.Unicode.GetString(Name).Remove(EEPROM.EEPROMAddress.ProfileData[209 + (ProfileLength * Define.NowProfile)] / 2);
                    // When the index changes, selecting the matching file raises
                    // ProfileList_SelectionChanged, which loads that file into this slot and
                    // writes it to the device. A match that changes the index returns before
                    // ShowDeviceSetting below.
                    for (int i = 0; ProfileList.Items.Count > i; i++)
                    {
                        if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text.ToString())
                        {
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
                        else if (ProfileList.Items.Count == i + 1)
                        {
                            ProfileList.SelectedIndex = -1;
                        }
                    }
                }
                catch (Exception)
                {
                    // On any decode or matching failure, the name and list selection are cleared
                    // before the settings are shown.
                    ProTextBox.Text = ""; ProfileList.SelectedIndex = -1;
                }
                ShowDeviceSetting();
                Mouse.OverrideCursor = Cursors.Arrow;
            }
            else if (Functions.ShowPopOneWindow("Warning!", "Please save the setting by each individual game profile", this))
            {
                // Runs only when the warning popup returns true. The radio for the unchanged
                // NowProfile is checked again with this handler detached, so restoring the radio
                // does not run the switch logic a second time.
                switch (Define.NowProfile)
                {
                    case 0x00:
                        {
                            Profile1B.Checked -= new RoutedEventHandler(Profile1B_Checked);
                            Profile1B.IsChecked = true;
                            Profile1B.Checked += new RoutedEventHandler(Profile1B_Checked);
                            break;
                        }
                    case 0x01:
                        {
                            Profile2B.Checked -= new RoutedEventHandler(Profile1B_Checked);
                            Profile2B.IsChecked = true;
                            Profile2B.Checked += new RoutedEventHandler(Profile1B_Checked);
                            break;
                        }
                    case 0x02:
                        {
                            Profile3B.Checked -= new RoutedEventHandler(Profile1B_Checked);
                            Profile3B.IsChecked = true;
                            Profile3B.Checked += new RoutedEventHandler(Profile1B_Checked);
                            break;
                        }
                    case 0x03:
                        {
                            Profile4B.Checked -= new RoutedEventHandler(Profile1B_Checked);
                            Profile4B.IsChecked = true;
                            Profile4B.Checked += new RoutedEventHandler(Profile1B_Checked);
                            break;
                        }
                    case 0x04:
                        {
                            Profile5B.Checked -= new RoutedEventHandler(Profile1B_Checked);
                            Profile5B.IsChecked = true;
                            Profile5B.Checked += new RoutedEventHandler(Profile1B_Checked);
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Sends the changed bytes of ProfileData to the device and saves the current slot to its
        /// profile file. Each byte that differs from ProfileDataTemp is written with a 0xDE feature
        /// and then copied into ProfileDataTemp, so an immediate second call sends nothing. Apply
        /// and OK end disabled.
        /// </summary>
        private void WriteProfileData(object sender, bool savemacro)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            bool writeprofiledata_flag = false;
            for (int i = 0; 1280 > i; i++)
            {
                if (EEPROM.EEPROMAddress.ProfileData[i] != EEPROM.EEPROMAddress.ProfileDataTemp[i])
                {
                    // Slot bytes are addressed at i + 0x100, split into a low byte and a high
                    // byte. For example, i = 300 gives 556, sent as 0x2C then 0x02.
                    Functions.SetFeature(new byte[5] { 0, 0xDE, Convert.ToByte(((i + 0x100) % 0x100)), Convert.ToByte(((i + 0x100) / 0x100)), EEPROM.EEPROMAddress.ProfileData[i] }, Define.MouseDevice, 9);
                    EEPROM.EEPROMAddress.ProfileDataTemp[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    writeprofiledata_flag = true;
                }
            }
            bool QQ = false;
            // The macro area is compared only when some button of the current slot has type 6,
            // which LoadKey treats as a macro. Otherwise, any macro differences stay unsent and
            // remain different in ProfileDataTemp.
            if (6 == EEPROM.EEPROMAddress.ProfileData[B1Byte[0] + Define.NowProfile * ProfileLength] || 6 == EEPROM.EEPROMAddress.ProfileData[B2Byte[0] + Define.NowProfile * ProfileLength] || 6 == EEPROM.EEPROMAddress.ProfileData[B3Byte[0] + Define.NowProfile * ProfileLength] || 6 == EEPROM.EEPROMAddress.ProfileData[B4Byte[0] + Define.NowProfile * ProfileLength] || 6 == EEPROM.EEPROMAddress.ProfileData[B5Byte[0] + Define.NowProfile * ProfileLength] || 6 == EEPROM.EEPROMAddress.ProfileData[B6Byte[0] + Define.NowProfile * ProfileLength] || 6 == EEPROM.EEPROMAddress.ProfileData[B7Byte[0] + Define.NowProfile * ProfileLength] || 6 == EEPROM.EEPROMAddress.ProfileData[B8Byte[0] + Define.NowProfile * ProfileLength] || 6 == EEPROM.EEPROMAddress.ProfileData[B9Byte[0] + Define.NowProfile * ProfileLength] || 6 == EEPROM.EEPROMAddress.ProfileData[B10Byte[0] + Define.NowProfile * ProfileLength] || 6 == EEPROM.EEPROMAddress.ProfileData[B11Byte[0] + Define.NowProfile * ProfileLength] || 6 == EEPROM.EEPROMAddress.ProfileData[B12Byte[0] + Define.NowProfile * ProfileLength])
            {
                QQ = true;
            }
            if (QQ)
            {
                // The 5 * 4096 = 20480 bytes from offset 1280 run to index 21759, the end of the
                // buffer. They are addressed at i + 0x2000, so i = 0 is sent as 0x00, 0x20 and the
                // last byte as 0xFF, 0x6F.
                for (int i = 0; 5 * 4096 > i; i++)
                {
                    if (EEPROM.EEPROMAddress.ProfileData[i + 1280] != EEPROM.EEPROMAddress.ProfileDataTemp[i + 1280])
                    {
                        Functions.SetFeature(new byte[5] { 0, 0xDE, Convert.ToByte(((i + 0x2000) % 0x100)), Convert.ToByte(((i + 0x2000) / 0x100)), EEPROM.EEPROMAddress.ProfileData[i + 1280] }, Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.ProfileDataTemp[i + 1280] = EEPROM.EEPROMAddress.ProfileData[i + 1280];
                        writeprofiledata_flag = true;
                    }
                }
            }
            // One 0xC4 command follows the writes, and only when at least one byte was sent.
            if (writeprofiledata_flag) { Functions.SetFeature(new byte[3] { 0, 0xC4, 0x00 }, Define.MouseDevice, 9); }
            // A file is saved only when ProTextBox has text. The file is 3328 bytes: the 256-byte
            // slot followed by this profile's 3072-byte macro block at 1280 + 3072 * NowProfile,
            // which is the layout ProfileList_SelectionChanged reads back. For profile 2, that
            // means bytes 512 to 767 and 7424 to 10495.
            if (ProTextBox.Text != "")
            {
                byte[] ProfileByte = new byte[3328];
                for (int i = 0; ProfileLength > i; i++) { ProfileByte[i] = EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * Define.NowProfile]; }
                for (int i = 0; 3072 > i; i++) { ProfileByte[i + ProfileLength] = EEPROM.EEPROMAddress.ProfileData[i + 1280 + 3072 * Define.NowProfile]; }
                // With no list selection, the file is named from ProTextBox. Otherwise the
                // selected item's tooltip is used, so the text box does not rename a selected file
                // here.
                if (-1 == ProfileList.SelectedIndex)
                {
                    File.WriteAllBytes(Define.ProfileFolder + ProTextBox.Text + ".pf", ProfileByte);
                }
                else
                {
                    File.WriteAllBytes(Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", ProfileByte);
                }
                // ListProfile re-selects the entry that matches ProTextBox. A changed index raises
                // ProfileList_SelectionChanged, which reads the file just written back into the
                // slot.
                ListProfile();
            }
            // Apply and OK are disabled even when no file was saved because ProTextBox was empty.
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;
            Mouse.OverrideCursor = Cursors.Arrow;
        }
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            WriteProfileData(sender, false);
        }
        /// <summary>
        /// Handles both mode radios. BattleB asks for confirmation and stores 0x03 in byte 19 of
        /// the slot, or falls back to NormalB if declined; NormalB stores 0x02. Bytes 19 to 49 of
        /// the slot are then sent one by one with a 0xC4 0x0F feature that carries each offset and
        /// value, and Apply and OK are enabled.
        /// </summary>
        private void BattleB_Checked(object sender, RoutedEventArgs e)
        {
            if (((RadioButton)sender).Name == "BattleB")
            {
                if (Functions.ShowPopWindow("Warning!", "When switched to battle mode, the illumination effects will change according to the clicking frequency", this))
                {
                    EEPROM.EEPROMAddress.ProfileData[19 + (Define.NowProfile * ProfileLength)] = 0x03;
                }
                else
                {
                    // Checking NormalB runs this handler again for NormalB, which stores 0x02 and
                    // sends the bytes itself.
                    NormalB.IsChecked = true;
                }
            }
            else if (((RadioButton)sender).Name == "NormalB")
            {
                EEPROM.EEPROMAddress.ProfileData[19 + (Define.NowProfile * ProfileLength)] = 0x02;
            }
            // The delay is lowered to 1 for the 31 writes of bytes 19 to 49 and then set back to
            // 10.
            Define.CommandDelay = 0x01;
            for (int i = 19; 50 > i; i++)
            {
                Functions.SetFeature(new byte[6] { 0, 0xC4, 0x0F, 0x00, Convert.ToByte(i), EEPROM.EEPROMAddress.ProfileData[i + (ProfileLength * Define.NowProfile)] }, Define.MouseDevice, 9);
            }
            Define.CommandDelay = 10;
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }
        /// <summary>
        /// Opens the lighting editor on the shared buffer. If it returns true, the mode radio is
        /// set from byte 19 as ShowDeviceSetting does, and Apply and OK are enabled. Because
        /// BattleB_Checked stays attached here, a radio change runs it, including the confirmation
        /// prompt. Either way, the radio for NowProfile is re-checked and the view refreshed.
        /// </summary>
        private void LightOptionB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Functions.ShowWindow(new LightOption(EEPROM.EEPROMAddress.ProfileData), this))
            {
                if (EEPROM.EEPROMAddress.ProfileData[19 + (Define.NowProfile * ProfileLength)] < 0x03 || EEPROM.EEPROMAddress.ProfileData[19 + (Define.NowProfile * ProfileLength)] > 0x03)
                {
                    NormalB.IsChecked = true;
                }
                else if (EEPROM.EEPROMAddress.ProfileData[19 + (Define.NowProfile * ProfileLength)] == 0x03)
                {
                    BattleB.IsChecked = true;
                }
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }
            switch (Define.NowProfile)
            {
                case 0x00:
                    {
                        Profile1B.IsChecked = true;
                        break;
                    }
                case 0x01:
                    {
                        Profile2B.IsChecked = true;
                        break;
                    }
                case 0x02:
                    {
                        Profile3B.IsChecked = true;
                        break;
                    }
                case 0x03:
                    {
                        Profile4B.IsChecked = true;
                        break;
                    }
                case 0x04:
                    {
                        Profile5B.IsChecked = true;
                        break;
                    }
            }
            ShowDeviceSetting();
        }
        /// <summary>
        /// Opens the performance editor on the shared buffer. A true result enables Apply and OK,
        /// and the radio for NowProfile is re-checked afterwards either way.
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
                case 0x00:
                    {
                        Profile1B.IsChecked = true;
                        break;
                    }
                case 0x01:
                    {
                        Profile2B.IsChecked = true;
                        break;
                    }
                case 0x02:
                    {
                        Profile3B.IsChecked = true;
                        break;
                    }
                case 0x03:
                    {
                        Profile4B.IsChecked = true;
                        break;
                    }
                case 0x04:
                    {
                        Profile5B.IsChecked = true;
                        break;
                    }
            }
        }
        /// <summary>
        /// Opens the help page under the application's startup folder through the shell; a missing
        /// file or other system error is ignored.
        /// </summary>
        private void HelpB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try { System.Diagnostics.Process.Start(System.Windows.Forms.Application.StartupPath + "\\VENTUS X\\Help\\QIG_en.html"); }
            catch (SystemException) { }
        }
        /// <summary>
        /// Opens a fixed web address with the shell's default handler; this call has no try block.
        /// </summary>
        private void WebB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start("http://my.pelberex.com/");
        }
        /// <summary>
        /// After confirmation, copies the 256 default bytes for the current slot from the
        /// VENTUSZDefault resource. Slot n takes resource bytes from 256 * (n + 1), so slot 0
        /// starts at 256 and slot 4 at 1280. WriteProfileData then sends the differences and saves
        /// the file, an extra 0xC4 command follows, and the view is refreshed. The macro area is
        /// left as it is.
        /// </summary>
        private void RestoreB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!Functions.ShowPopWindow("Warning!", "Press ''OK'' and the device will be reset to the original default, all settings will be lost", this))
            {
                return;
            }
            Mouse.OverrideCursor = Cursors.Wait;
            switch (Define.NowProfile)
            {
                case 0x00:
                    {
                        for (int i = 0; ProfileLength > i; i++) { EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * Define.NowProfile] = Properties.Resources.VENTUSZDefault[ProfileLength + i]; }
                        break;
                    }
                case 0x01:
                    {
                        for (int i = 0; ProfileLength > i; i++) { EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * Define.NowProfile] = Properties.Resources.VENTUSZDefault[512 + i]; }
                        break;
                    }
                case 0x02:
                    {
                        for (int i = 0; ProfileLength > i; i++) { EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * Define.NowProfile] = Properties.Resources.VENTUSZDefault[768 + i]; }
                        break;
                    }
                case 0x03:
                    {
                        for (int i = 0; ProfileLength > i; i++) { EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * Define.NowProfile] = Properties.Resources.VENTUSZDefault[1024 + i]; }
                        break;
                    }
                case 0x04:
                    {
                        for (int i = 0; ProfileLength > i; i++) { EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * Define.NowProfile] = Properties.Resources.VENTUSZDefault[1280 + i]; }
                        break;
                    }
            }
            WriteProfileData(ApplyB, false);
            Functions.SetFeature(new byte[3] { 0, 0xC4, 0x00 }, Define.MouseDevice, 9);
            ShowDeviceSetting();
            Mouse.OverrideCursor = Cursors.Arrow;
        }
        /// <summary>
        /// Lets the user pick a link file and stores element 2 of the returned array as
        /// ProfileNLinkName for the current slot, where N is the zero-based index. Missing keys in
        /// the chain are created first.
        /// </summary>
        private void LinkToPB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            RegistryKey SubKey;
            SubKey = Registry.CurrentUser;
            SubKey = SubKey.OpenSubKey("Software", true);
            SubKey = SubKey.CreateSubKey("PelbeRex");
            SubKey = Registry.CurrentUser;
            SubKey = SubKey.OpenSubKey("Software", true);
            SubKey = SubKey.OpenSubKey("PelbeRex", true);
            SubKey = SubKey.CreateSubKey("GAMING MOUSE");
            SubKey = Registry.CurrentUser;
            SubKey = SubKey.OpenSubKey("Software", true);
            SubKey = SubKey.OpenSubKey("PelbeRex", true);
            SubKey = SubKey.OpenSubKey("GAMING MOUSE", true);
            SubKey = SubKey.CreateSubKey(Define.ModelName);
            SubKey = Registry.CurrentUser;
            SubKey = SubKey.OpenSubKey("Software", true);
            SubKey = SubKey.OpenSubKey("PelbeRex", true);
            SubKey = SubKey.OpenSubKey("GAMING MOUSE", true);
            SubKey = SubKey.OpenSubKey(Define.ModelName, true);
            string[] LinkFile = WinFormControls.SelectLinkFile(true);
            switch (Define.NowProfile)
            {
                case 0x00:
                    {
                        SubKey.SetValue("Profile0LinkName", LinkFile[2]);
                        break;
                    }
                case 0x01:
                    {
                        SubKey.SetValue("Profile1LinkName", LinkFile[2]);
                        break;
                    }
                case 0x02:
                    {
                        SubKey.SetValue("Profile2LinkName", LinkFile[2]);
                        break;
                    }
                case 0x03:
                    {
                        SubKey.SetValue("Profile3LinkName", LinkFile[2]);
                        break;
                    }
                case 0x04:
                    {
                        SubKey.SetValue("Profile4LinkName", LinkFile[2]);
                        break;
                    }
            }
            // Setting the box to the opposite value first makes the second assignment a real
            // change, so LinkB_Checked or LinkB_Unchecked always runs. An empty path ends
            // unchecked and stores FALSE; any other path stores TRUE.
            if ("" == LinkFile[2])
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
        /// Copies the selected profile file to a path chosen in a save dialog, overwriting any
        /// existing file. With no selected entry, nothing is copied. A cancelled dialog leaves
        /// FileName empty, so File.Copy throws and the exception is ignored.
        /// </summary>
        private void ExportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = "";
            dialog.InitialDirectory = Define.ProfileFolder;
            dialog.Filter = "Profile File(*.Pf)|*.pf";
            dialog.ShowDialog();
            ComboBoxItem Pro = new ComboBoxItem();
            try { if (0 < ProfileList.Items.Count && -1 < ProfileList.SelectedIndex) { Pro = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]; File.Copy(Define.ProfileFolder + Pro.ToolTip.ToString() + ".pf", dialog.FileName, true); } else { Pro = null; return; } }
            catch (Exception) { }
            if (dialog.FileName != string.Empty) { try { File.Copy(Define.ProfileFolder + Pro.ToolTip.ToString() + ".pf", dialog.FileName, true); } catch (SystemException) { } }
            Pro = null;
        }
        /// <summary>
        /// Imports a .pf file. It is copied into the profile folder under its own name, overwriting
        /// a file of that name. The list is then rebuilt with it selected, which runs
        /// ProfileList_SelectionChanged to load it into the current slot and set ProTextBox. The
        /// name in ProTextBox is then stored in the slot and in a file of that name.
        /// </summary>
        private void ImportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.FileName = "";
            dialog.InitialDirectory = Define.ProfileFolder;
            dialog.Filter = "Profile File(*.Pf)|*.pf";
            // ShowDialog returns null or false when cancelled, so any result other than true ends
            // the import.
            if (true != dialog.ShowDialog()) { return; }
            if (dialog.FileName != string.Empty) { try { File.Copy(dialog.FileName, Define.ProfileFolder + dialog.SafeFileName, true); } catch (SystemException) { } }
            // ListProfile selects the imported entry only when its Content equals the file name
            // without .pf.
            ListProfile(dialog.SafeFileName.Replace(".pf", ""));
            Cursor = Cursors.Wait;
            byte[] UnicodeBpArray = Encoding.Unicode.GetBytes(ProTextBox.Text);
            // Byte 209 of the slot gets the name's length in bytes, followed by the UTF-16 bytes.
            // ProTextBox holds at most 14 characters, so at most 28 bytes are written. Older bytes
            // past them stay in place behind the length byte.
            EEPROM.EEPROMAddress.ProfileData[(ProfileLength * Define.NowProfile) + 209] = (byte)UnicodeBpArray.Length;
            for (int i = 0; UnicodeBpArray.Length > i; i++)
            {
                EEPROM.EEPROMAddress.ProfileData[209 + (ProfileLength * Define.NowProfile) + 1 + i] = UnicodeBpArray[i];
            }
            // With an entry selected, its file is read, its name field is patched the same way,
            // and it is written under the ProTextBox name. The file named by the entry's tooltip
            // is then deleted. Setting the selection to -1 raises ProfileList_SelectionChanged,
            // which ignores -1.
            if (-1 < ProfileList.SelectedIndex)
            {
                byte[] ProfileByte = File.ReadAllBytes(Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                ProfileByte[209] = (byte)UnicodeBpArray.Length;
                for (int i = 0; UnicodeBpArray.Length > i; i++)
                {
                    ProfileByte[i + 1 + 209] = UnicodeBpArray[i];
                }
                File.WriteAllBytes(Define.ProfileFolder + ProTextBox.Text + ".pf", ProfileByte);
                File.Delete(Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                ProfileList.SelectedIndex = -1;
            }
            else
            {
                // Without a selection, the file is built from the slot and its macro block in the
                // same 3328-byte layout that WriteProfileData uses.
                byte[] ProfileByte = new byte[3328];
                for (int i = 0; ProfileLength > i; i++) { ProfileByte[i] = EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * Define.NowProfile]; }
                for (int i = 0; 3072 > i; i++) { ProfileByte[i + ProfileLength] = EEPROM.EEPROMAddress.ProfileData[i + 1280 + 3072 * Define.NowProfile]; }
                File.WriteAllBytes(Define.ProfileFolder + ProTextBox.Text + ".pf", ProfileByte);
            }
            // WriteProfileData sends the new name bytes to the device. With no selection at this
            // point, it also saves the file named by ProTextBox.
            WriteProfileData(ApplyB, false);
        }

        /// <summary>
        /// FileName holds the full path without ".pf". The method tries base_1.pf, base_2.pf
        /// and so on until one is free, then copies base.pf to it. Example: with Game_1.pf present,
        /// Game.pf is copied to Game_2.pf.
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
        /// Copies the selected profile file to a numbered name; the note inside explains how the
        /// base name is chosen.
        /// </summary>
        private void CopyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (0 < ProfileList.Items.Count && -1 < ProfileList.SelectedIndex)
            {
                ComboBoxItem Pro = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                try
                {
                    // The copy is named from the part of the name before the first "_"; for
                    // example, "Game_2" is copied to the next free Game_N.pf. A missing base file
                    // keeps the full name, and with no "_", Remove(-1) throws and the catch copies
                    // under the full name, such as Game_2.pf to Game_2_1.pf.
                    string Base = Define.ProfileFolder + Pro.ToolTip.ToString().Remove(Pro.ToolTip.ToString().IndexOf("_"));
                    if (!File.Exists(Base + ".pf")) Base = Define.ProfileFolder + Pro.ToolTip;
                    int N = 1;
                    while (File.Exists(Base + "_" + N + ".pf")) N++;
                    File.Copy(Define.ProfileFolder + Pro.ToolTip + ".pf", Base + "_" + N + ".pf");
                }
                catch (SystemException)
                {
                    CopyFile(Define.ProfileFolder + Pro.ToolTip, 1, ".pf");
                }
                // The copy does not change the current slot. ListProfile rebuilds the list and
                // re-selects the entry that matches ProTextBox.
                ListProfile();
                Pro = null;
            }
        }
        /// <summary>
        /// Deletes the selected profile file only while more than one entry is listed, so this
        /// handler never removes the last file. The list is then rebuilt.
        /// </summary>
        private void DeleteB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (1 < ProfileList.Items.Count && -1 < ProfileList.SelectedIndex)
            {
                ComboBoxItem Pro = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                File.Delete(Define.ProfileFolder + Pro.ToolTip + ".pf");
                ListProfile();
                Pro = null;
                // If this changes the selection, ProfileList_SelectionChanged loads the first file
                // into the current slot and writes it to the device.
                ProfileList.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Creates FileFloder\FileName + FileCount + FileExtension from the given bytes after
        /// storing the name FileName + FileCount in them. FileMode.CreateNew throws IOException
        /// when the name is taken, and the catch retries with a two-digit suffix taken from
        /// filecount.
        /// </summary>
        private void NewFile(string FileExtension, byte[] File, string FileFloder, string FileName, string FileCount)
        {
            try
            {
                FileStream fs = new FileStream(FileFloder + "\\" + FileName + FileCount + FileExtension, FileMode.CreateNew);
                // A successful create with suffix 01 resets the shared counter to 1.
                if ("01" == FileCount)
                {
                    filecount = 1;
                }
                using (BinaryWriter bw = new BinaryWriter(fs))
                {
                    byte[] UnicodeBpArray = Encoding.Unicode.GetBytes(FileName + FileCount);
                    // The 47-byte buffer starts zeroed, so bytes after the name are written as
                    // zeros. Only the first 46 go into the file bytes, covering offsets 209 to
                    // 254. For example, "Profile#01" is 20 bytes, so byte 209 becomes 20.
                    byte[] CorrectionUnicodeBpArray = new byte[47];
                    CorrectionUnicodeBpArray[0] = (byte)UnicodeBpArray.Length;
                    for (int i = 1; UnicodeBpArray.Length + 1 > i; i++)
                    {
                        CorrectionUnicodeBpArray[i] = UnicodeBpArray[i - 1];
                    }
                    for (int i = 0; 46 > i; i++)
                    {
                        File[i + 209] = CorrectionUnicodeBpArray[i];
                    }
                    for (int i = 0; File.Length > i; i++)
                    {
                        bw.BaseStream.WriteByte(File[i]);
                    }
                    bw.Close();
                }
                fs.Dispose();
            }
            catch (IOException)
            {
                // An empty suffix means the plain name was taken, and the first retry uses
                // filecount as it stands. Otherwise the counter is increased, and when it reaches
                // 100 no further attempt is made and nothing is created. Any IOException is
                // treated as a taken name.
                if ("" == FileCount)
                {
                    this.NewFile(FileExtension, File, FileFloder, FileName, string.Format("{0:00}", filecount));
                }
                else
                {
                    filecount++;
                    if (filecount < 100)
                    {
                        this.NewFile(FileExtension, File, FileFloder, FileName, string.Format("{0:00}", filecount));
                    }
                }
            }
        }
        /// <summary>
        /// Creates a new profile file from the VENTUSZPF resource, named Profile#01 or a later
        /// two-digit suffix, and adds it to the list.
        /// </summary>
        private void FileB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            this.NewFile(".pf", Properties.Resources.VENTUSZPF, Define.ProfileFolder, "Profile#", "01");
            ListProfile();
            this.Cursor = null;
        }
        /// <summary>
        /// Called for every key press in ProTextBox, but acts only when the key's name is "Return".
        /// It stores the typed name in the slot, saves the profile file under that name, sends the
        /// changes and selects the renamed entry.
        /// </summary>
        private void SaveProfileName(object sender, string e)
        {
            if (e == "Return")
            {
                this.Cursor = Cursors.Wait;
                byte[] UnicodeBpArray = Encoding.Unicode.GetBytes(ProTextBox.Text);
                EEPROM.EEPROMAddress.ProfileData[(ProfileLength * Define.NowProfile) + 209] = (byte)UnicodeBpArray.Length;
                for (int i = 0; UnicodeBpArray.Length > i; i++)
                {
                    EEPROM.EEPROMAddress.ProfileData[209 + (ProfileLength * Define.NowProfile) + 1 + i] = UnicodeBpArray[i];
                }
                // With a selected entry, the existing file is rewritten under the new name with
                // its name field updated. The old file, named by the entry's tooltip, is then
                // deleted.
                if (-1 < ProfileList.SelectedIndex)
                {
                    byte[] ProfileByte = File.ReadAllBytes(Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                    ProfileByte[209] = (byte)UnicodeBpArray.Length;
                    for (int i = 0; UnicodeBpArray.Length > i; i++)
                    {
                        ProfileByte[i + 1 + 209] = UnicodeBpArray[i];
                    }
                    File.WriteAllBytes(Define.ProfileFolder + ProTextBox.Text + ".pf", ProfileByte);
                    File.Delete(Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                    ProfileList.SelectedIndex = -1;
                }
                else
                {
                    byte[] ProfileByte = new byte[3328];
                    for (int i = 0; ProfileLength > i; i++) { ProfileByte[i] = EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * Define.NowProfile]; }
                    for (int i = 0; 3072 > i; i++) { ProfileByte[i + ProfileLength] = EEPROM.EEPROMAddress.ProfileData[i + 1280 + 3072 * Define.NowProfile]; }
                    File.WriteAllBytes(Define.ProfileFolder + ProTextBox.Text + ".pf", ProfileByte);
                }
                // WriteProfileData sends the changed name bytes. With the selection cleared, it
                // also saves the file named by ProTextBox.
                WriteProfileData(ApplyB, false);
                ListProfile();

                // Selecting the renamed entry raises ProfileList_SelectionChanged, which reloads
                // the file into the slot.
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
                    else if (ProfileList.Items.Count == i + 1)
                    {
                        ProfileList.SelectedIndex = -1;
                    }
                }
                this.Cursor = null;
            }
        }
        private void ProTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            SaveProfileName(sender, e.Key.ToString());
        }
        /// <summary>
        /// Keeps the name usable as a file name and within the slot's name field. Each call removes
        /// one kind of forbidden character, and because assigning Text raises this handler again,
        /// the cycle repeats until none remain. For example, "a:b*c" becomes "ab*c" and then "abc".
        /// </summary>
        private void ProTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox Tb = (TextBox)sender;
            if (Tb.Text.Contains("\\"))
            {
                Tb.Text = Tb.Text.Replace("\\", "");
            }
            else if (Tb.Text.Contains("/"))
            {
                Tb.Text = Tb.Text.Replace("/", "");
            }
            else if (Tb.Text.Contains(":"))
            {
                Tb.Text = Tb.Text.Replace(":", "");
            }
            else if (Tb.Text.Contains("*"))
            {
                Tb.Text = Tb.Text.Replace("*", "");
            }
            else if (Tb.Text.Contains("?"))
            {
                Tb.Text = Tb.Text.Replace("?", "");
            }
            else if (Tb.Text.Contains('"'))
            {
                Tb.Text = Tb.Text.Replace('"'.ToString(), "");
            }
            else if (Tb.Text.Contains("<"))
            {
                Tb.Text = Tb.Text.Replace("<", "");
            }
            else if (Tb.Text.Contains(">"))
            {
                Tb.Text = Tb.Text.Replace(">", "");
            }
            else if (Tb.Text.Contains("|"))
            {
                Tb.Text = Tb.Text.Replace("|", "");
            }
            // Text of 15 or more characters is cut to 14, which is at most 28 UTF-16 bytes.
            if (15 <= Tb.Text.Length)
            {
                Tb.Text = Tb.Text.Substring(0, 14);
            }
            // Places the caret after the last character.
            Tb.Select(Tb.Text.Length, 0);
        }
        /// <summary>
        /// Loads the selected file into the current slot and writes it to the device. The 256 slot
        /// bytes are always copied, but the 3072 macro bytes are copied only when the file's last
        /// byte is 0xFF. For profile 1, the slot is bytes 256 to 511 and the macros go to 4352 to
        /// 7423.
        /// </summary>
        private void ProfileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (-1 < ProfileList.SelectedIndex)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // The list tooltip and ProTextBox get the shortened Content, while the file is
                // opened by the item's tooltip, which holds the full name.
                ProfileList.ToolTip = ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).Content;
                ProTextBox.Text = ProfileList.ToolTip.ToString();
                ProTextBox.ToolTip = ProfileList.ToolTip.ToString();
                byte[] ProfileByte = File.ReadAllBytes(Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                byte[] UnicodeBpArray = Encoding.Unicode.GetBytes(ProTextBox.Text);
                // The loop below then copies all 256 bytes from the file, byte 209 included, so
                // the file's stored length is the one that remains.
                EEPROM.EEPROMAddress.ProfileData[(ProfileLength * Define.NowProfile) + 209] = (byte)UnicodeBpArray.Length;
                for (int i = 0; ProfileLength > i; i++)
                {
                    EEPROM.EEPROMAddress.ProfileData[(ProfileLength * Define.NowProfile) + i] = ProfileByte[i];
                }
                // The last byte of the file decides whether its macro block replaces the slot's
                // macros.
                if (0xFF == ProfileByte[ProfileByte.Length - 1])
                {
                    for (int i = 0; 3072 > i; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[i + 1280 + 3072 * Define.NowProfile] = ProfileByte[i + ProfileLength];
                    }
                }
                // WriteProfileData ends with ListProfile, whose re-selection would enter this
                // handler again. Detaching the handler for that call prevents the loop.
                ProfileList.SelectionChanged -= new SelectionChangedEventHandler(ProfileList_SelectionChanged);
                WriteProfileData(ApplyB, false);
                ProfileList.SelectionChanged += new SelectionChangedEventHandler(ProfileList_SelectionChanged);
                ShowDeviceSetting();
                Mouse.OverrideCursor = Cursors.Arrow;
            }
        }
        private void MacroP_MouseEnter(object sender, MouseEventArgs e)
        {
            MacroP.Foreground = Brushes.Red;
        }
        /// <summary>
        /// Dims the window to Define.Opacity while it owns at least one child window;
        /// Window_Activated restores it.
        /// </summary>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            if (0 < OwnedWindows.Count)
            {
                Opacity = Define.Opacity;
            }
        }
        private void MacroP_MouseLeave(object sender, MouseEventArgs e)
        {
            MacroP.Foreground = Brushes.White;
        }
        /// <summary>
        /// Shows the macro editor through Functions.ShowWindow, passing this window.
        /// </summary>
        private void MacroP_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MacroP.Foreground = Brushes.Red;
            Functions.ShowWindow(new MacroPage(), this);
        }
        /// <summary>
        /// Stores TRUE under ProfileNLinkON for the current slot, where N is 0 to 4, and
        /// ShowDeviceSetting reads it back. Missing keys in the chain are created, as in
        /// ShowDeviceSetting, but no exception is caught here.
        /// </summary>
        private void LinkB_Checked(object sender, RoutedEventArgs e)
        {
            RegistryKey SubKey;
            SubKey = Registry.CurrentUser;
            SubKey = SubKey.OpenSubKey("Software", true);
            SubKey = SubKey.CreateSubKey("PelbeRex");
            SubKey = Registry.CurrentUser;
            SubKey = SubKey.OpenSubKey("Software", true);
            SubKey = SubKey.OpenSubKey("PelbeRex", true);
            SubKey = SubKey.CreateSubKey("GAMING MOUSE");
            SubKey = Registry.CurrentUser;
            SubKey = SubKey.OpenSubKey("Software", true);
            SubKey = SubKey.OpenSubKey("PelbeRex", true);
            SubKey = SubKey.OpenSubKey("GAMING MOUSE", true);
            SubKey = SubKey.CreateSubKey(Define.ModelName);
            SubKey = Registry.CurrentUser;
            SubKey = SubKey.OpenSubKey("Software", true);
            SubKey = SubKey.OpenSubKey("PelbeRex", true);
            SubKey = SubKey.OpenSubKey("GAMING MOUSE", true);
            SubKey = SubKey.OpenSubKey(Define.ModelName, true);
            switch (Define.NowProfile)
            {
                case 0x00:
                    {
                        SubKey.SetValue("Profile0LinkON", "TRUE");
                        break;
                    }
                case 0x01:
                    {
                        SubKey.SetValue("Profile1LinkON", "TRUE");
                        break;
                    }
                case 0x02:
                    {
                        SubKey.SetValue("Profile2LinkON", "TRUE");
                        break;
                    }
                case 0x03:
                    {
                        SubKey.SetValue("Profile3LinkON", "TRUE");
                        break;
                    }
                case 0x04:
                    {
                        SubKey.SetValue("Profile4LinkON", "TRUE");
                        break;
                    }
            }
        }
        /// <summary>
        /// Counterpart of LinkB_Checked that stores FALSE for the current slot.
        /// </summary>
        private void LinkB_Unchecked(object sender, RoutedEventArgs e)
        {
            RegistryKey SubKey;
            SubKey = Registry.CurrentUser;
            SubKey = SubKey.OpenSubKey("Software", true);
            SubKey = SubKey.CreateSubKey("PelbeRex");
            SubKey = Registry.CurrentUser;
            SubKey = SubKey.OpenSubKey("Software", true);
            SubKey = SubKey.OpenSubKey("PelbeRex", true);
            SubKey = SubKey.CreateSubKey("GAMING MOUSE");
            SubKey = Registry.CurrentUser;
            SubKey = SubKey.OpenSubKey("Software", true);
            SubKey = SubKey.OpenSubKey("PelbeRex", true);
            SubKey = SubKey.OpenSubKey("GAMING MOUSE", true);
            SubKey = SubKey.CreateSubKey(Define.ModelName);
            SubKey = Registry.CurrentUser;
            SubKey = SubKey.OpenSubKey("Software", true);
            SubKey = SubKey.OpenSubKey("PelbeRex", true);
            SubKey = SubKey.OpenSubKey("GAMING MOUSE", true);
            SubKey = SubKey.OpenSubKey(Define.ModelName, true);
            switch (Define.NowProfile)
            {
                case 0x00:
                    {
                        SubKey.SetValue("Profile0LinkON", "FALSE");
                        break;
                    }
                case 0x01:
                    {
                        SubKey.SetValue("Profile1LinkON", "FALSE");
                        break;
                    }
                case 0x02:
                    {
                        SubKey.SetValue("Profile2LinkON", "FALSE");
                        break;
                    }
                case 0x03:
                    {
                        SubKey.SetValue("Profile3LinkON", "FALSE");
                        break;
                    }
                case 0x04:
                    {
                        SubKey.SetValue("Profile4LinkON", "FALSE");
                        break;
                    }
            }
        }
        /// <summary>
        /// Aborts the load thread if it still reports Running after the window has closed;
        /// Window_Closing performs the same check earlier.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (null != ReadWriteThread && ReadWriteThread.ThreadState == System.Threading.ThreadState.Running)
            {
                ReadWriteThread.Abort();
            }
        }

        /// <summary>
        /// Applies the language chosen in Lan and updates the visible texts. temp, the language
        /// read before the change, is passed with each current text to ReturnToolTipMultiLanEX and
        /// SetTextEX. Indexes 0 to 13 each pass a fixed numeric code to LanguageSelect. Any other
        /// index, including -1, keeps the current language and only re-runs the text update.
        /// </summary>
        private void Lan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int temp = MainPage.Language.LanguageReturn();
            switch (Lan.SelectedIndex)
            {
                case 0x00:
                    {
                        MainPage.Language.LanguageSelect(1033, false);
                        break;
                    }
                case 0x01:
                    {
                        MainPage.Language.LanguageSelect(1049, false);
                        break;
                    }
                case 0x02:
                    {
                        MainPage.Language.LanguageSelect(1031, false);
                        break;
                    }
                case 0x03:
                    {
                        MainPage.Language.LanguageSelect(1036, false);
                        break;
                    }
                case 0x04:
                    {
                        MainPage.Language.LanguageSelect(3082, false);
                        break;
                    }
                case 0x05:
                    {
                        MainPage.Language.LanguageSelect(1029, false);
                        break;
                    }
                case 0x06:
                    {
                        MainPage.Language.LanguageSelect(1045, false);
                        break;
                    }
                case 0x07:
                    {
                        MainPage.Language.LanguageSelect(1054, false);
                        break;
                    }
                case 0x08:
                    {
                        MainPage.Language.LanguageSelect(1055, false);
                        break;
                    }
                case 0x09:
                    {
                        MainPage.Language.LanguageSelect(2070, false);
                        break;
                    }
                case 0x0A:
                    {
                        MainPage.Language.LanguageSelect(1028, false);
                        break;
                    }
                case 0x0B:
                    {
                        MainPage.Language.LanguageSelect(2052, false);
                        break;
                    }
                case 0x0C:
                    {
                        MainPage.Language.LanguageSelect(1041, false);
                        break;
                    }
                case 0x0D:
                    {
                        MainPage.Language.LanguageSelect(1042, false);
                        break;
                    }
            }
            // Four static texts on MainWindow are updated along with this window's controls.
            MainWindow.OSD.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.OSD.Text, temp);
            MainWindow.AppStart.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.AppStart.Text, temp);
            MainWindow.Exit.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Exit.Text, temp);
            MainWindow.Web.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Web.Text, temp);
            MainPage.Language.SetTextEX(this.MainG.Children, temp);
        }

        /// <summary>
        /// When the button named FP is clicked, starts an executable from a subfolder of the
        /// application's startup path without a window. EnableRaisingEvents must be set for Exited
        /// to fire. Until it does, P stays non-null and further clicks do nothing.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button B = (Button)sender;
            if (B.Name == "FP")
            {
                if (P == null)
                {
                    P = new Process();
                    ProcessStartInfo PSI = new ProcessStartInfo();
                    PSI.FileName = System.Windows.Forms.Application.StartupPath + "\\PLUS+\\PelbeRex PLUS+.exe";                    
                    PSI.WorkingDirectory = System.Windows.Forms.Application.StartupPath + "\\PLUS+\\";
                    PSI.CreateNoWindow = true;
                    P.EnableRaisingEvents = true;
                    P.StartInfo = PSI;
                    P.Exited += Process_Exited;
                    P.Start();
                }
            }
        }

        /// <summary>
        /// Runs when the started process ends, on a thread other than the UI thread. It releases
        /// the Process object and clears P so the button can start the program again.
        /// </summary>
        private void Process_Exited(object sender, EventArgs e)
        {
            P.Close();
            P = null;
        }
    }
}
