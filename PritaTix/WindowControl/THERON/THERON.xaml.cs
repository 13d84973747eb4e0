/*
 * Edits a mouse's five profiles in one window, keeping the shared EEPROM.EEPROMAddress.ProfileData
 * array in step with the device over 9-byte HID feature reports and with .pf files in the profile
 * folder. The constructor reads the active profile number from the device. ReadP then starts a
 * worker thread running LoadProfileData, which copies 640 device bytes into ProfileData and
 * ProfileDataTemp, while the LIMG timer animates a spinner and re-checks the active profile's
 * radio button once the thread ends. Child dialogs are handed ProfileData itself; WriteProfileData
 * sends only the bytes that differ from ProfileDataTemp and then saves the active profile as a
 * 2756-byte file. Selecting a list entry loads that file into the active profile and writes it
 * back, so many paths end in ProfileList_SelectionChanged, while registry values and two custom
 * window messages handled in WndProc connect the window to outside code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading;
using System.IO;

using Microsoft.Win32;

using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Interop;
using System.Management;


namespace PritaTix.WindowControl.THERON
{
    /// <summary>
    /// Interaction logic for THERON.xaml
    /// </summary>
    public partial class THERON : Window
    {
        #region parameter

        //multi language
        void PathUIString()
        {
            // Sets the language combo box from the stored language number, then has PathUIString
            // apply text to the controls under MainG; both controls come from the XAML, so this
            // must run after InitializeComponent.
            this.Lan.SelectedIndex = MainPage.Functions.LanNumberReturn();
            //text and mark
            MainPage.Functions.PathUIString(MainG.Children);
        }


        /// <summary>
        /// Offsets inside one 64-byte profile block, one array per button: element 0 is the
        /// button's type byte (14 to 22, one per button) and elements 1 to 4 are its four data
        /// bytes (23 to 58, four per button). For button n counted from 1 the type sits at 13 + n
        /// and the data at 23 + 4(n - 1) onward, so B3 uses 16 and 31 to 34. Add 64 * NowProfile to
        /// reach the active profile.
        /// </summary>
        int[] B1Byte = new int[5] { 14, 23, 24, 25, 26 };
        int[] B2Byte = new int[5] { 15, 27, 28, 29, 30 };
        int[] B3Byte = new int[5] { 16, 31, 32, 33, 34 };
        int[] B4Byte = new int[5] { 17, 35, 36, 37, 38 };
        int[] B5Byte = new int[5] { 18, 39, 40, 41, 42 };
        int[] B6Byte = new int[5] { 19, 43, 44, 45, 46 };
        int[] B7Byte = new int[5] { 20, 47, 48, 49, 50 };
        int[] B8Byte = new int[5] { 21, 51, 52, 53, 54 };
        int[] B9Byte = new int[5] { 22, 55, 56, 57, 58 };

        /// <summary>
        /// Spinner timer started by the constructor; LIMG_Tick advances the loading image and
        /// watches ReadWriteThread to detect when the device read has finished.
        /// </summary>
        DispatcherTimer LIMG = new DispatcherTimer();
        /// <summary>
        /// Worker that runs LoadProfileData; LIMG_Tick, Window_Closing and Window_Closed inspect
        /// its ThreadState, and ReadP aborts and replaces it.
        /// </summary>
        Thread ReadWriteThread;
        /// <summary>
        /// Last cursor position relative to the window, set in Window_MouseMove and used to limit
        /// dragging to the top band.
        /// </summary>
        Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// Index of the next spinner frame, 0 to 11; ReadP resets it so each load starts at the
        /// first image.
        /// </summary>
        int Conuter = 0;

        /// <summary>
        /// White brush handed to LabelSet.BackGround by the hover handlers.
        /// </summary>
        System.Windows.Media.SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));

        Boolean windowactive = false;


        #endregion

        #region Initial
        /// <summary>
        /// Sets up shared buffers and folders before InitializeComponent, then asks the device for
        /// its active profile, starts the background read and fills the profile list. The order
        /// matters: the folders must exist before ListProfile enumerates them, and ReadP must
        /// create ReadWriteThread before LIMG starts, because LIMG_Tick reads its ThreadState on
        /// the first tick.
        /// </summary>
        public THERON()
        {
            // Nine 292-byte macro buffers for the unnumbered set and for each of Profile1 to
            // Profile5, 54 arrays in all, replaced with zero-filled arrays each time this window
            // is built.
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

            // The model name feeds the folder paths below and the registry key name used by
            // ShowDeviceSetting and the link handlers.
            MainPage.Define.ModelName = "THERON";

            // Both folders sit under the user's Personal folder and end in a backslash, so file
            // names are appended directly, as in ProfileFolder + name + ".pf".
            MainPage.Define.MacroFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Tt welteRix\GAMING MOUSE\" + MainPage.Define.ModelName + @"\Macro\";
            MainPage.Define.ProfileFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Tt welteRix\GAMING MOUSE\" + MainPage.Define.ModelName + @"\Profile\";


            // Builds the XAML controls; PathUIString and everything that touches Lan, MainG or the
            // profile controls must come after it.
            InitializeComponent();


            // 200 ms per frame, so the twelve-frame spinner goes round once every 2.4 s.
            LIMG.Interval = new TimeSpan(0, 0, 0, 0, 200);
            LIMG.Tick += new EventHandler(LIMG_Tick);






            PathUIString();

            // Stored in shared state before the first feature report below.
            MainPage.Define.CommandDelay = 7;

            // 13780 = 320 (five 64-byte setting blocks) + 320 (five 64-byte name blocks) + 5 *
            // 2628 (macro blocks from index 640). ProfileDataTemp mirrors the bytes last read from
            // or sent to the device, and WriteProfileData compares the two.
            EEPROM.EEPROMAddress.ProfileData = new byte[13780];
            EEPROM.EEPROMAddress.ProfileDataTemp = new byte[13780];


            // CreateDirectory returns without error when the folder already exists, so this runs
            // on every start.
            System.IO.Directory.CreateDirectory(MainPage.Define.ProfileFolder);
            System.IO.Directory.CreateDirectory(MainPage.Define.MacroFolder);



            //get now profile
            MainPage.Functions.SetFeature(new byte[5] { 0, 0xDF, 0x8C, 0, 0 }, MainPage.Define.MouseDevice, 9);
            // Reads device address 0x008C with the same request shape as LoadProfileData: a 0xDF
            // report with address low byte 0x8C and high byte 0, then a GetFeature whose byte 2
            // holds the value.
            byte[] FeatureData = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
            // Only the low hex digit of the reply is kept. Profile1B_Checked writes 0x50 to 0x54
            // to this address, so a reply of 0x52 formats as "52", keeps "2" and gives profile 2,
            // the one shown by Profile3B.
            MainPage.Define.NowProfile = Convert.ToByte((String.Format("{0:X2}", FeatureData[2]).Substring(1, 1)), 16);

            // Starts LoadProfileData on a worker thread and disables MainG until LIMG_Tick sees
            // the thread finish.
            ReadP();

            LIMG.Start();

            // Runs while the worker may still be reading; the list is filled from the files on
            // disk, not from device data.
            ListProfile();
        }

        #region List profile
        /// <summary>
        /// Rebuilds the profile combo box from every .pf file under the profile folder, recreating
        /// a Default file from a resource when none exist, then selects the entry whose displayed
        /// text equals ProTextBox. Items.Clear leaves the selection empty, so selecting a match
        /// changes the index and raises ProfileList_SelectionChanged, which loads that file into
        /// the active profile and writes it to the device.
        /// </summary>
        private void ListProfile()
        {
            this.ProfileList.Items.Clear();
            // AllDirectories includes subfolders, so a name in the list can contain a relative
            // folder path.
            string[] Profile = System.IO.Directory.GetFiles(MainPage.Define.ProfileFolder, "*.pf", System.IO.SearchOption.AllDirectories);

            // NewFile uses CreateNew and numbers the name on a clash; with no files present it
            // writes Default.pf.
            if (Profile.Length == 0)//no profile file
            {
                NewFile(".pf", PritaTix.Properties.Resources.THERONAPDefault, MainPage.Define.ProfileFolder, "Default", "");
            }

            // Enumerated again so the freshly created default is included.
            Profile = System.IO.Directory.GetFiles(MainPage.Define.ProfileFolder, "*.pf", System.IO.SearchOption.AllDirectories);
            for (int i = 0; i < Profile.Length; i++)
            {
                ComboBoxItem Item = new ComboBoxItem();
                Item.VerticalAlignment = VerticalAlignment.Stretch;
                Item.HorizontalAlignment = HorizontalAlignment.Stretch;
                Item.Width = 190;
                Item.Height = 25;
                Item.MaxWidth = 190;
                Item.MinHeight = 190;
                Item.MaxHeight = 25;
                Item.MinHeight = 25;
                Item.Style = (Style)TryFindResource("TtComboBoxItemII");
                Item.FontSize = 14;
                // The display text is the path with the profile folder prefix and every ".pf"
                // removed, passed through SmallerString with 28; for ProfileFolder + "Game.pf" it
                // is built from "Game".
                Item.Content = MainPage.Functions.SmallerString(Profile[i].Replace(@"\\", @"\").Replace(MainPage.Define.ProfileFolder, "").Replace(".pf", ""), 28);
                // The tooltip keeps the full relative name; the file operations in this class
                // rebuild the path as ProfileFolder + ToolTip + ".pf", while name matching uses
                // Content.
                Item.ToolTip = Profile[i].Replace(@"\\", @"\").Replace(MainPage.Define.ProfileFolder, "").Replace(".pf", "");
                this.ProfileList.Items.Add(Item);
                Item = null;
            }

            // The else branch runs only on the last item, so the selection is cleared only when no
            // item matched.
            for (int i = 0; i < ProfileList.Items.Count; i++)
            {
                if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text.ToString())
                {
                    windowactive = false;
                    ProfileList.SelectedIndex = i;
                    windowactive = true;
                    Mouse.OverrideCursor = Cursors.Arrow;
                    break;
                }
                else if (ProfileList.Items.Count == i + 1)
                {
                    ProfileList.SelectedIndex = -1;
                }
            }

        }

        /// <summary>
        /// Same rebuild as ListProfile(), but selects by the given name instead of the text box and
        /// leaves the cursor alone; ImportB calls it with the imported file's name. Its default
        /// file comes from the Default1 resource.
        /// </summary>
        private void ListProfile(string SelectName)
        {
            this.ProfileList.Items.Clear();
            string[] Profile = System.IO.Directory.GetFiles(MainPage.Define.ProfileFolder, "*.pf", System.IO.SearchOption.AllDirectories);

            if (Profile.Length == 0)//no profile file
            {
                NewFile(".pf", PritaTix.Properties.Resources.Default1, MainPage.Define.ProfileFolder, "Default", "");
            }

            Profile = System.IO.Directory.GetFiles(MainPage.Define.ProfileFolder, "*.pf", System.IO.SearchOption.AllDirectories);
            for (int i = 0; i < Profile.Length; i++)
            {
                ComboBoxItem Item = new ComboBoxItem();
                Item.VerticalAlignment = VerticalAlignment.Stretch;
                Item.HorizontalAlignment = HorizontalAlignment.Stretch;
                Item.Width = 190;
                Item.Height = 25;
                Item.MaxWidth = 190;
                Item.MinHeight = 190;
                Item.MaxHeight = 25;
                Item.MinHeight = 25;
                Item.Style = (Style)TryFindResource("TtComboBoxItemII");
                Item.FontSize = 14;
                Item.Content = MainPage.Functions.SmallerString(Profile[i].Replace(@"\\", @"\").Replace(MainPage.Define.ProfileFolder, "").Replace(".pf", ""), 28);
                Item.ToolTip = Profile[i].Replace(@"\\", @"\").Replace(MainPage.Define.ProfileFolder, "").Replace(".pf", "");
                this.ProfileList.Items.Add(Item);
                Item = null;
            }

            for (int i = 0; i < ProfileList.Items.Count; i++)
            {
                // Compared with Content, so a name that SmallerString changes does not match and
                // the list ends with no selection.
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
        #endregion

        /// <summary>
        /// Refreshes the controls from the active profile's block in ProfileData and from the
        /// registry: the Normal/Battle radio pair, the link check box, the eight button captions
        /// and tooltips, and the translated tooltips of the profile and Apply/Cancel/OK controls.
        /// It only reads state, but setting IsChecked can raise control events, which it suppresses
        /// for the mode buttons.
        /// </summary>
        private void ShowDeviceSetting()
        {
            // Byte 9 of the block selects the mode: 0x30 and above means battle, matching
            // BattleB_Checked, which writes 0x3X there for battle and 0x2X for normal. For profile
            // 1 the byte is ProfileData[73].
            if (EEPROM.EEPROMAddress.ProfileData[9 + 64 * MainPage.Define.NowProfile] < 0x30)
            {
                // The handler is detached while IsChecked is set, so showing the stored mode does
                // not run BattleB_Checked, which would prompt the user and rewrite the device.
                NormalB.Checked -= BattleB_Checked;
                NormalB.IsChecked = true;
                NormalB.Checked += BattleB_Checked;
            }
            else if (EEPROM.EEPROMAddress.ProfileData[9 + 64 * MainPage.Define.NowProfile] >= 0x30)
            {
                BattleB.Checked -= BattleB_Checked;
                BattleB.IsChecked = true;
                BattleB.Checked += BattleB_Checked;
            }

            try
            {
                // Each level is created before being opened for writing, because OpenSubKey
                // returns null for a missing key. After this chain,
                // HKCU\Software\PelbeRex\GAMING MOUSE\<ModelName> exists.
                Microsoft.Win32.RegistryKey RegKey = Microsoft.Win32.Registry.CurrentUser;
                RegKey = RegKey.OpenSubKey("Software", true);
                RegKey = RegKey.CreateSubKey("PelbeRex");
                RegKey = Microsoft.Win32.Registry.CurrentUser;
                RegKey = RegKey.OpenSubKey("Software", true);
                RegKey = RegKey.OpenSubKey("PelbeRex", true);
                RegKey = RegKey.CreateSubKey("GAMING MOUSE");
                RegKey = Microsoft.Win32.Registry.CurrentUser;
                RegKey = RegKey.OpenSubKey("Software", true);
                RegKey = RegKey.OpenSubKey("PelbeRex", true);
                RegKey = RegKey.OpenSubKey("GAMING MOUSE", true);
                RegKey = RegKey.CreateSubKey(MainPage.Define.ModelName);

                RegKey = Microsoft.Win32.Registry.CurrentUser;
                RegKey = RegKey.OpenSubKey("Software", true);
                RegKey = RegKey.OpenSubKey("PelbeRex", true);
                RegKey = RegKey.OpenSubKey("GAMING MOUSE", true);
                RegKey = RegKey.OpenSubKey(MainPage.Define.ModelName, true);

                // Reads the ProfileNLinkON value for the active profile, N from 0 to 4; only the
                // exact string "TRUE" checks the box, as written by LinkB_Checked.
                switch (MainPage.Define.NowProfile)
                {
                    case 0://default
                        //Link
                        if (RegKey.GetValue("Profile0LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 1:
                        //Link
                        if (RegKey.GetValue("Profile1LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 2:
                        //Link
                        if (RegKey.GetValue("Profile2LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 3:
                        //Link
                        if (RegKey.GetValue("Profile3LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 4:
                        //Link
                        if (RegKey.GetValue("Profile4LinkON").ToString() == "TRUE")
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
                // A missing value makes GetValue return null and ToString throw a
                // NullReferenceException, which derives from SystemException and lands here, so an
                // unset profile shows as unlinked.
                LinkB.IsChecked = false;
            }


            // Each caption comes from the button's five bytes in the active block. For B1 with
            // NowProfile = 2 the type is at 14 + 128 = 142 and the data at 151 to 154. The last
            // argument is the zero-based button index, which LoadKey needs to look up macro names.
            B1.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B1Byte[0] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B1Byte[1] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B1Byte[2] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B1Byte[3] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B1Byte[4] + MainPage.Define.NowProfile * 64], 0);

            B1.ToolTip = B1.Content;

            B2.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B2Byte[0] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B2Byte[1] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B2Byte[2] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B2Byte[3] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B2Byte[4] + MainPage.Define.NowProfile * 64], 1);

            B2.ToolTip = B2.Content;

            B3.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B3Byte[0] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B3Byte[1] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B3Byte[2] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B3Byte[3] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B3Byte[4] + MainPage.Define.NowProfile * 64], 2);

            B3.ToolTip = B3.Content;

            B4.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B4Byte[0] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B4Byte[1] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B4Byte[2] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B4Byte[3] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B4Byte[4] + MainPage.Define.NowProfile * 64], 3);

            B4.ToolTip = B4.Content;

            B5.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B5Byte[0] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B5Byte[1] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B5Byte[2] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B5Byte[3] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B5Byte[4] + MainPage.Define.NowProfile * 64], 4);

            B5.ToolTip = B5.Content;

            B6.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B6Byte[0] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B6Byte[1] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B6Byte[2] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B6Byte[3] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B6Byte[4] + MainPage.Define.NowProfile * 64], 5);

            B6.ToolTip = B6.Content;

            B7.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B7Byte[0] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B7Byte[1] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B7Byte[2] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B7Byte[3] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B7Byte[4] + MainPage.Define.NowProfile * 64], 6);

            B7.ToolTip = B7.Content;

            B8.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B8Byte[0] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B8Byte[1] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B8Byte[2] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B8Byte[3] + MainPage.Define.NowProfile * 64],
                                    EEPROM.EEPROMAddress.ProfileData[B8Byte[4] + MainPage.Define.NowProfile * 64], 7);

            B8.ToolTip = B8.Content;

            //All button tooltip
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
        /// Runs on the UI thread every 200 ms while LIMG is started. While ReadWriteThread is
        /// Running it shows the next of twelve spinner frames; once the thread is Aborted or
        /// Stopped it stops the timer, re-checks the active profile's radio button, hides the
        /// spinner, re-enables MainG and reselects the matching list entry.
        /// </summary>
        private void LIMG_Tick(object sender, EventArgs e)
        {
            // ThreadState is compared for equality, so a state with any extra flag, such as
            // WaitSleepJoin, skips both this branch and the completion branch and falls to the
            // last else.
            if (ReadWriteThread.ThreadState == System.Threading.ThreadState.Running)
            {

                switch (Conuter)
                {
                    case 0:
                        MainPage.LabelSet.BackGround(this.Limg, new Uri("pack://application:,,,/Resources/Load_1.png"));
                        break;
                    case 1:
                        MainPage.LabelSet.BackGround(this.Limg, new Uri("pack://application:,,,/Resources/Load_2.png"));
                        break;
                    case 2:
                        MainPage.LabelSet.BackGround(this.Limg, new Uri("pack://application:,,,/Resources/Load_3.png"));
                        break;
                    case 3:
                        MainPage.LabelSet.BackGround(this.Limg, new Uri("pack://application:,,,/Resources/Load_4.png"));
                        break;
                    case 4:
                        MainPage.LabelSet.BackGround(this.Limg, new Uri("pack://application:,,,/Resources/Load_5.png"));
                        break;
                    case 5:
                        MainPage.LabelSet.BackGround(this.Limg, new Uri("pack://application:,,,/Resources/Load_6.png"));
                        break;
                    case 6:
                        MainPage.LabelSet.BackGround(this.Limg, new Uri("pack://application:,,,/Resources/Load_7.png"));
                        break;
                    case 7:
                        MainPage.LabelSet.BackGround(this.Limg, new Uri("pack://application:,,,/Resources/Load_8.png"));
                        break;
                    case 8:
                        MainPage.LabelSet.BackGround(this.Limg, new Uri("pack://application:,,,/Resources/Load_9.png"));
                        break;
                    case 9:
                        MainPage.LabelSet.BackGround(this.Limg, new Uri("pack://application:,,,/Resources/Load_10.png"));
                        break;
                    case 10:
                        MainPage.LabelSet.BackGround(this.Limg, new Uri("pack://application:,,,/Resources/Load_11.png"));
                        break;
                    case 11:
                        // After frame 12, Conuter is set to -1 so the increment below brings it
                        // back to 0.
                        Conuter = -1;
                        MainPage.LabelSet.BackGround(this.Limg, new Uri("pack://application:,,,/Resources/Load_12.png"));
                        break;
                    default:
                        break;
                }
                Conuter++;
            }
            else if (ReadWriteThread.ThreadState == System.Threading.ThreadState.Aborted || ReadWriteThread.ThreadState == System.Threading.ThreadState.Stopped)
            {
                // Stopped first, so this completion branch runs once per load.
                LIMG.Stop();
                // If the radio button for NowProfile was not yet checked, its Checked event runs
                // Profile1B_Checked, which reads the profile name the worker loaded into
                // ProfileData and refreshes the controls.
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
                    default:
                        break;
                }


                MainPage.Functions.DelayTime(500);

                Limg.Source = null;
                Limg.Visibility = Visibility.Collapsed;
                this.MainG.IsEnabled = true;

                // Same name match as ListProfile, but a match here also disables Apply and OK,
                // since the profile just read from the device has no pending edits.
                for (int i = 0; i < ProfileList.Items.Count; i++)
                {
                    if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text.ToString())
                    {
                        windowactive = false;
                        ProfileList.SelectedIndex = i;
                        windowactive = true;
                        ApplyB.IsEnabled = false;
                        OKB.IsEnabled = false;
                        Mouse.OverrideCursor = Cursors.Arrow;
                        break;
                    }
                    else if (ProfileList.Items.Count == i + 1)
                    {
                        ProfileList.SelectedIndex = -1;
                    }
                }

                ApplyB.IsEnabled = false;
                OKB.IsEnabled = false;
            }
            else
            {
                // Reached for any other thread state; only Apply and OK are disabled, and the
                // timer keeps running.
                ApplyB.IsEnabled = false;
                OKB.IsEnabled = false;
            }
        }

        #endregion

        #region Load Data

        /// <summary>
        /// Turns a button's type byte (Data1) and data bytes into caption text. Most results go
        /// through ReturnToolTipMultiLan; the single-bit cases of type 2 take the first entry of
        /// GetKeyData directly. Listed types with no text (5, 7, 8, 0x0F and 0x11 to 0x14) and
        /// unmatched sub-codes return the empty string, while a type above 0x15 returns "Disable".
        /// </summary>
        private string LoadKey(byte Data1, byte Data2, byte Data3, byte Data4, byte Data5, int ButtonNum)
        {
            string KeyText = "";

            switch (Data1)
            {
                // Type 0: Data2 picks the wheel direction, 0 for up and 1 for down.
                case 0:
                    switch (Data2)
                    {
                        case 0x00:
                            KeyText = MainPage.Language.ReturnToolTipMultiLan("Scroll Up");
                            break;
                        case 0x01:
                            KeyText = MainPage.Language.ReturnToolTipMultiLan("Scroll Down");
                            break;
                    }
                    break;
                // Type 1: Data2 is a single bit naming a mouse button, from 0x01 for "Click" to
                // 0x10 for "Forward"; 0x03 is accepted but gives no text.
                case 1:
                    switch (Data2)
                    {
                        case 0x01:
                            KeyText = MainPage.Language.ReturnToolTipMultiLan("Click");
                            break;
                        case 0x02:
                            KeyText = MainPage.Language.ReturnToolTipMultiLan("Right Button");
                            break;
                        case 0x04:
                            KeyText = MainPage.Language.ReturnToolTipMultiLan("Scroll Button");
                            break;
                        case 0x08:
                            KeyText = MainPage.Language.ReturnToolTipMultiLan("Backward");
                            break;
                        case 0x10:
                            KeyText = MainPage.Language.ReturnToolTipMultiLan("Forward");
                            break;
                        case 0x03:
                            break;
                    }
                    break;
                // Type 2 is a key assignment: Data2 holds one bit or none, and Data3 a key code.
                // With Data2 = 0 the key code alone names the key; with one bit set the caption is
                // GetKeyData(0x70 + bit position), so 0x04 gives 0x72, except for the listed
                // two-byte combinations.
                case 2:
                    switch (Data2)
                    {
                        case 0x00:
                            if (Data3 == 0x3E)
                            {
                                KeyText = MainPage.Language.ReturnToolTipMultiLan("Web Browser refresh");
                            }
                            else
                            {
                                KeyText = MainPage.Language.ReturnToolTipMultiLan(MainPage.Macro.GetKeyData(Data3)[0]);
                            }
                            break;
                        case 0x01:
                            // These combinations get their own names; any other key code under
                            // this bit falls back to the bit's own name, and Data3 is ignored.
                            if (Data3 == 0x06)
                            {
                                KeyText = MainPage.Language.ReturnToolTipMultiLan("Copy");
                            }
                            else if (Data3 == 0x19)
                            {
                                KeyText = MainPage.Language.ReturnToolTipMultiLan("Paste");
                            }
                            else
                            {
                                KeyText = MainPage.Macro.GetKeyData(0x70)[0];
                            }
                            break;
                        case 0x02:
                            KeyText = MainPage.Macro.GetKeyData(0x71)[0];
                            break;
                        case 0x04:
                            if (Data3 == 0x4A)
                            {
                                KeyText = MainPage.Language.ReturnToolTipMultiLan("Web Browser Home");
                            }
                            else if (Data3 == 0x2B)
                            {
                                KeyText = MainPage.Language.ReturnToolTipMultiLan("Alt-Tab");
                            }
                            else
                            {
                                KeyText = MainPage.Macro.GetKeyData(0x72)[0];
                            }
                            break;
                        case 0x08:
                            if (Data3 == 0x07)
                            {
                                KeyText = MainPage.Language.ReturnToolTipMultiLan("Show Desktop");
                            }
                            else
                            {
                                KeyText = MainPage.Macro.GetKeyData(0x73)[0];
                            }
                            break;
                        case 0x10:
                            KeyText = MainPage.Macro.GetKeyData(0x74)[0];
                            break;
                        case 0x20:
                            KeyText = MainPage.Macro.GetKeyData(0x75)[0];
                            break;
                        case 0x40:
                            KeyText = MainPage.Macro.GetKeyData(0x76)[0];
                            break;
                        case 0x80:
                            KeyText = MainPage.Macro.GetKeyData(0x77)[0];
                            break;
                        default:
                            break;
                    }
                    break;
                // Type 3 switches on Data3 first and then Data2, so each name depends on both
                // bytes; Data3 = 0x02 with Data2 = 0x23 gives "Web Browser".
                case 3:
                    switch (Data3)
                    {
                        case 0x00:
                            switch (Data2)
                            {
                                case 0xEA:
                                    KeyText = MainPage.Language.ReturnToolTipMultiLan("Volume Down");
                                    break;
                                case 0xE9:
                                    KeyText = MainPage.Language.ReturnToolTipMultiLan("Volume Up");
                                    break;
                                case 0xB5:
                                    KeyText = MainPage.Language.ReturnToolTipMultiLan("Next Track");
                                    break;
                                case 0xB6:
                                    KeyText = MainPage.Language.ReturnToolTipMultiLan("Prev Track");
                                    break;
                                case 0xCD:
                                    KeyText = MainPage.Language.ReturnToolTipMultiLan("Play/ Pause");
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 0x01:
                            switch (Data2)
                            {
                                case 0x83:
                                    KeyText = MainPage.Language.ReturnToolTipMultiLan("Media Player");
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 0x02:
                            switch (Data2)
                            {
                                case 0x23:
                                    KeyText = MainPage.Language.ReturnToolTipMultiLan("Web Browser");
                                    break;
                                default:
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                // Type 4 ignores the data bytes.
                case 4:
                    KeyText = MainPage.Language.ReturnToolTipMultiLan("Double Click");
                    break;
                case 5:
                    break;
                // Type 6 asks THERONGetMacro for the macro of this profile and ButtonNum and shows
                // its first string.
                case 6:
                    KeyText = MainPage.Functions.THERONGetMacro(MainPage.Define.NowProfile, ButtonNum)[0];
                    break;
                case 7:
                    break;
                case 8:
                    break;
                case 9:
                    KeyText = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Up");
                    break;
                case 0x0A:
                    KeyText = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Down");
                    break;
                case 0x0B:
                    KeyText = MainPage.Language.ReturnToolTipMultiLan("Rotate [+]");
                    break;
                case 0x0C:
                    KeyText = MainPage.Language.ReturnToolTipMultiLan("Rotate [-]");
                    break;
                case 0x0D:
                    KeyText = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [+]");
                    break;
                case 0x0E:
                    KeyText = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [-]");
                    break;
                case 0x0F:
                    break;
                case 0x10:
                    KeyText = MainPage.Language.ReturnToolTipMultiLan("Temporary");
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
                    KeyText = MainPage.Language.ReturnToolTipMultiLan("On The Fly");
                    break;
                // Every type above 0x15 lands here.
                default:
                    KeyText = MainPage.Language.ReturnToolTipMultiLan("Disable");
                    break;
            }

            return KeyText;
        }

        #endregion

        #region Key/button function
        /// <summary>
        /// Worker-thread body started by ReadP. It reads the 320 setting bytes at device addresses
        /// 0x0100 to 0x023F and the 320 name bytes at 0x3D00 to 0x3E3F, one byte per request pair,
        /// into both ProfileData and ProfileDataTemp. It ends by aborting its own thread, and
        /// LIMG_Tick treats the resulting Aborted or Stopped state as completion.
        /// </summary>
        private void LoadProfileData()
        {
            byte[] FeatureData = new byte[9];
            int StartAddress = 0x0100;
            for (int i = 0x000; i < 0x140; i++)
            {
                // Request layout: byte 1 is the 0xDF read command, byte 2 the address low byte and
                // byte 4 the high byte. For i = 0x45 the address 0x0145 gives low 0x45 and high
                // 0x01; byte 2 of the reply is the stored value.
                MainPage.Functions.SetFeature(new byte[5] { 0, 0xDF, (byte)((StartAddress + i) % 256), 0, (byte)((StartAddress + i) / 256) }, MainPage.Define.MouseDevice, 9);
                FeatureData = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                // Writing the same value into ProfileDataTemp marks the byte as in sync, so a
                // WriteProfileData right after a load sends nothing from these regions.
                EEPROM.EEPROMAddress.ProfileData[i] = FeatureData[2];
                EEPROM.EEPROMAddress.ProfileDataTemp[i] = FeatureData[2];
            }


            // Device bytes from 0x3D00 land at indices 320 to 639, the name blocks, each a length
            // byte followed by UTF-16 text.
            StartAddress = 0x3D00;
            for (int i = 0x0000; i < 320; i++)
            {
                MainPage.Functions.SetFeature(new byte[5] { 0, 0xDF, (byte)((StartAddress + i) % 256), 0, (byte)((StartAddress + i) / 256) }, MainPage.Define.MouseDevice, 9);
                FeatureData = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                EEPROM.EEPROMAddress.ProfileData[i + 320] = FeatureData[2];
                EEPROM.EEPROMAddress.ProfileDataTemp[i + 320] = FeatureData[2];
            }

            // Aborting the current thread raises ThreadAbortException at this point, so the thread
            // ends in the Aborted or Stopped state that LIMG_Tick waits for.
            ReadWriteThread.Abort();
        }

        /// <summary>
        /// Window-procedure hook added in Window_Loaded. It handles two custom message numbers,
        /// 0xFFFF and 0xFF, and leaves handled false, so WPF goes on processing every message.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            #region TWINS-Interaction/TWINS2-Interaction/THERON-Interaction/VENTUS-X-Interaction

            // 0xFFFF carries a profile index 0 to 4 in wParam and checks that profile's radio
            // button; other values only set and clear the wait cursor.
            if (Msg == 0xFFFF)
            {
                int AA = wParam.ToInt32();
                this.Cursor = Cursors.Wait;


                switch (AA)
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
                    default:
                        break;
                }
                this.Cursor = null;
            }


            // 0xFF uses wParam as a sub-command and packs its argument into lParam's hexadecimal
            // digits.
            if (Msg == 0xFF)
            {
                // Formats lParam as eight uppercase hex digits so single digits can be picked by
                // position; 0x00012000 becomes "00012000".
                string LR = String.Format("{0:X8}", lParam.ToInt32());
                switch (wParam.ToInt32())
                {
                    case 0x1A4:
                        this.Cursor = Cursors.Wait;
                        // Sub-command 0x1A4 takes the fifth digit as the new profile number:
                        // "00012000" gives "2", so NowProfile = 2 and Profile3B is checked. A
                        // digit above 4 is stored but checks no button.
                        MainPage.Define.NowProfile = Convert.ToByte((LR).Substring(4, 1), 16);
                        // MainG is disabled while checking the radio button runs
                        // Profile1B_Checked.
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
                            default:
                                break;
                        }
                        MainG.IsEnabled = true;
                        this.Cursor = null;
                        break;
                    // Sub-command 0x2A4 reads the sixth digit, 0 to 3, and copies it into
                    // SetBitData positions 0 and 1 of byte 0 of the active block: 0 clears both, 1
                    // sets position 0, 2 sets position 1, 3 sets both, and any other digit leaves
                    // the byte alone. Only ProfileData changes here, so the byte differs from
                    // ProfileDataTemp until the next WriteProfileData sends it.
                    case 0x2A4:
                        this.Cursor = Cursors.Wait;
                        switch (Convert.ToByte((LR).Substring(5, 1), 16))
                        {
                            case 0x00:
                                EEPROM.EEPROMAddress.ProfileData[64 * MainPage.Define.NowProfile] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[64 * MainPage.Define.NowProfile], 0, "0");
                                EEPROM.EEPROMAddress.ProfileData[64 * MainPage.Define.NowProfile] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[64 * MainPage.Define.NowProfile], 1, "0");
                                break;
                            case 0x01:
                                EEPROM.EEPROMAddress.ProfileData[64 * MainPage.Define.NowProfile] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[64 * MainPage.Define.NowProfile], 0, "1");
                                EEPROM.EEPROMAddress.ProfileData[64 * MainPage.Define.NowProfile] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[64 * MainPage.Define.NowProfile], 1, "0");
                                break;
                            case 0x02:
                                EEPROM.EEPROMAddress.ProfileData[64 * MainPage.Define.NowProfile] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[64 * MainPage.Define.NowProfile], 0, "0");
                                EEPROM.EEPROMAddress.ProfileData[64 * MainPage.Define.NowProfile] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[64 * MainPage.Define.NowProfile], 1, "1");
                                break;
                            case 0x03:
                                EEPROM.EEPROMAddress.ProfileData[64 * MainPage.Define.NowProfile] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[64 * MainPage.Define.NowProfile], 0, "1");
                                EEPROM.EEPROMAddress.ProfileData[64 * MainPage.Define.NowProfile] = MainPage.Functions.SetBitData(EEPROM.EEPROMAddress.ProfileData[64 * MainPage.Define.NowProfile], 1, "1");
                                break;
                        }
                        MainG.IsEnabled = true;
                        this.Cursor = null;
                        break;
                    default: break;
                }

                // Each 0xFF message is passed on unchanged to the first owned window, if one is
                // open, so a child dialog gets the same notification.
                if (OwnedWindows.Count > 0)
                {
                    MainPage.NativeMethods.PostMessage(new WindowInteropHelper(OwnedWindows[0]).Handle, 0xFF, wParam, lParam);
                }

            }

            #endregion

            // Zero is returned for every message; WPF uses the return value only when handled is
            // set.
            return IntPtr.Zero;
        }


        /// <summary>
        /// Runs once the window has a native handle, which both the hook and the stored handle
        /// need.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(new HwndSourceHook(WndProc));

            Microsoft.Win32.RegistryKey RegKey = Microsoft.Win32.Registry.CurrentUser;
            RegKey = RegKey.OpenSubKey("Software", true);
            RegKey = RegKey.CreateSubKey("PelbeRex");
            RegKey = Microsoft.Win32.Registry.CurrentUser;
            RegKey = RegKey.OpenSubKey("Software", true);
            RegKey = RegKey.OpenSubKey("PelbeRex", true);
            RegKey = RegKey.CreateSubKey("GAMING MOUSE");
            RegKey = Microsoft.Win32.Registry.CurrentUser;
            RegKey = RegKey.OpenSubKey("Software", true);
            RegKey = RegKey.OpenSubKey("PelbeRex", true);
            RegKey = RegKey.OpenSubKey("GAMING MOUSE", true);
            // Publishes this window's handle as THERONHandle under the GAMING MOUSE key, where
            // code that sends the WndProc messages can read it; the key chain is built the same
            // way as in ShowDeviceSetting.
            RegKey.SetValue("THERONHandle", new WindowInteropHelper(this).Handle);

        }


        /// <summary>
        /// Closes owned dialogs first, then stops the spinner timer and aborts a device read still
        /// in progress; an exception from Abort is swallowed so closing continues.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            for (int i = 0; i < this.OwnedWindows.Count; i++)
            {
                this.OwnedWindows[i].Close();
            }

            LIMG.Stop();
            // Only a thread in exactly the Running state is aborted; a finished thread is left
            // alone.
            if (ReadWriteThread != null && ReadWriteThread.ThreadState == System.Threading.ThreadState.Running)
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

        /// <summary>
        /// Restores full opacity when this window regains focus, unless an owned window is still
        /// open without a DialogResult; Window_Deactivated dims it while a child exists.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            if (this.OwnedWindows.Count > 0)
            {
                try
                {
                    // DialogResult stays null until a child dialog produces a result, so the
                    // window stays dimmed until then; if reading it throws, opacity is restored
                    // anyway.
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


            windowactive = true;



        }



        /// <summary>
        /// Keeps the position for the drag check and copies the window's Top and Left into
        /// MainPage.Define on each move.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = e.GetPosition(((IInputElement)(this)));

            //Move window X,Y
            MainPage.Define.Top = this.Top;
            MainPage.Define.Left = this.Left;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Dragging is allowed only in a strip 45 px high at the top, left of x = 1048;
                // DragMove throws InvalidOperationException when the left button is no longer
                // down, and that is ignored.
                if (WindowMouseXY.X < 1048 && WindowMouseXY.Y < 45)
                {
                    this.DragMove();
                }
            }
            catch (InvalidOperationException) { };
        }


        /// <summary>
        /// don't focus the button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseDownHandle(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops it from routing further, so elements above the
            // sender do not receive this mouse-down.
            e.Handled = true;
        }



        /// <summary>
        /// Hover highlight for the button labels. B1B to B8B each get their own picture; any other
        /// sender gets the common "on" picture, and senders named B1 to B8 also draw the matching
        /// connector image into MouseLine.
        /// </summary>
        private void MButtonEnter(object sender, MouseEventArgs e)
        {
            if (((Label)sender).Name == "B1B")
            {
                MainPage.LabelSet.BackGround(((Label)sender), new Uri("pack://application:,,,/Resources/THERON/B1.png"), Color1);
            }
            else if (((Label)sender).Name == "B2B")
            {
                MainPage.LabelSet.BackGround(((Label)sender), new Uri("pack://application:,,,/Resources/THERON/B2.png"), Color1);
            }
            else if (((Label)sender).Name == "B3B")
            {
                MainPage.LabelSet.BackGround(((Label)sender), new Uri("pack://application:,,,/Resources/THERON/B3.png"), Color1);
            }
            else if (((Label)sender).Name == "B4B")
            {
                MainPage.LabelSet.BackGround(((Label)sender), new Uri("pack://application:,,,/Resources/THERON/B4.png"), Color1);
            }
            else if (((Label)sender).Name == "B5B")
            {
                MainPage.LabelSet.BackGround(((Label)sender), new Uri("pack://application:,,,/Resources/THERON/B5.png"), Color1);
            }
            else if (((Label)sender).Name == "B6B")
            {
                MainPage.LabelSet.BackGround(((Label)sender), new Uri("pack://application:,,,/Resources/THERON/B6.png"), Color1);
            }
            else if (((Label)sender).Name == "B7B")
            {
                MainPage.LabelSet.BackGround(((Label)sender), new Uri("pack://application:,,,/Resources/THERON/B7.png"), Color1);
            }
            else if (((Label)sender).Name == "B8B")
            {
                MainPage.LabelSet.BackGround(((Label)sender), new Uri("pack://application:,,,/Resources/THERON/B8.png"), Color1);
            }
            else
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png"), Color1);

                if (((Label)sender).Name == "B1")
                {
                    MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/THERON/MButtonLineB1.png"), Color1);
                }
                else if (((Label)sender).Name == "B2")
                {
                    MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/THERON/MButtonLineB2.png"), Color1);
                }
                else if (((Label)sender).Name == "B3")
                {
                    MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/THERON/MButtonLineB3.png"), Color1);
                }
                else if (((Label)sender).Name == "B4")
                {
                    MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/THERON/MButtonLineB4.png"), Color1);
                }
                else if (((Label)sender).Name == "B5")
                {
                    MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/THERON/MButtonLineB5.png"), Color1);
                }
                else if (((Label)sender).Name == "B6")
                {
                    MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/THERON/MButtonLineB6.png"), Color1);
                }
                else if (((Label)sender).Name == "B7")
                {
                    MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/THERON/MButtonLineB7.png"), Color1);
                }
                else if (((Label)sender).Name == "B8")
                {
                    MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/THERON/MButtonLineB8.png"), Color1);
                }

            }
        }

        /// <summary>
        /// Undoes MButtonEnter: B1B to B8B become transparent, others get the "off" picture and
        /// MouseLine is cleared.
        /// </summary>
        private void MButtonLeave(object sender, MouseEventArgs e)
        {
            if (((Label)sender).Name == "B1B" ||
                        ((Label)sender).Name == "B2B" ||
                        ((Label)sender).Name == "B3B" ||
                        ((Label)sender).Name == "B4B" ||
                        ((Label)sender).Name == "B5B" ||
                        ((Label)sender).Name == "B6B" ||
                        ((Label)sender).Name == "B7B" ||
                        ((Label)sender).Name == "B8B")
            {
                ((Label)sender).Background = Brushes.Transparent;
            }
            else
            {
                MainPage.LabelSet.BackGround(((Label)sender), new Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png"), Color1);
                MouseLine.Background = null;
            }
        }

        /// <summary>
        /// Opens the button-assignment dialog for the clicked label on the active profile, after
        /// the quick-define check in the region below. The dialog gets ProfileData itself and the
        /// zero-based button index; afterwards the active radio button is re-checked and all
        /// captions are redrawn from ProfileData, whatever the dialog returned.
        /// </summary>
        private void MButtomLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            #region v1 firmware quick define filter
            // Counts buttons whose type byte and whose first data byte (BnByte index 1, e.g. offset
            // 23 for B1) are both 0x01, over all nine buttons. If exactly one button qualifies, a
            // message is shown and the assignment dialog is not opened.
            if (((Label)sender).Content.ToString() == MainPage.Language.Text001)
            {
                int CountQu = 0;
                if (EEPROM.EEPROMAddress.ProfileData[14 + (MainPage.Define.NowProfile) * 64] == 0x01 &&
                    EEPROM.EEPROMAddress.ProfileData[23 + (MainPage.Define.NowProfile) * 64] == 0x01)
                {
                    CountQu++;
                }

                if (EEPROM.EEPROMAddress.ProfileData[15 + (MainPage.Define.NowProfile) * 64] == 0x01 &&
                    EEPROM.EEPROMAddress.ProfileData[27 + (MainPage.Define.NowProfile) * 64] == 0x01)
                {
                    CountQu++;
                }

                if (EEPROM.EEPROMAddress.ProfileData[16 + (MainPage.Define.NowProfile) * 64] == 0x01 &&
                    EEPROM.EEPROMAddress.ProfileData[31 + (MainPage.Define.NowProfile) * 64] == 0x01)
                {
                    CountQu++;
                }

                if (EEPROM.EEPROMAddress.ProfileData[17 + (MainPage.Define.NowProfile) * 64] == 0x01 &&
                    EEPROM.EEPROMAddress.ProfileData[35 + (MainPage.Define.NowProfile) * 64] == 0x01)
                {
                    CountQu++;
                }

                if (EEPROM.EEPROMAddress.ProfileData[18 + (MainPage.Define.NowProfile) * 64] == 0x01 &&
                    EEPROM.EEPROMAddress.ProfileData[39 + (MainPage.Define.NowProfile) * 64] == 0x01)
                {
                    CountQu++;
                }

                if (EEPROM.EEPROMAddress.ProfileData[19 + (MainPage.Define.NowProfile) * 64] == 0x01 &&
                    EEPROM.EEPROMAddress.ProfileData[43 + (MainPage.Define.NowProfile) * 64] == 0x01)
                {
                    CountQu++;
                }

                if (EEPROM.EEPROMAddress.ProfileData[20 + (MainPage.Define.NowProfile) * 64] == 0x01 &&
                    EEPROM.EEPROMAddress.ProfileData[47 + (MainPage.Define.NowProfile) * 64] == 0x01)
                {
                    CountQu++;
                }

                if (EEPROM.EEPROMAddress.ProfileData[21 + (MainPage.Define.NowProfile) * 64] == 0x01 &&
                    EEPROM.EEPROMAddress.ProfileData[51 + (MainPage.Define.NowProfile) * 64] == 0x01)
                {
                    CountQu++;
                }

                if (EEPROM.EEPROMAddress.ProfileData[22 + (MainPage.Define.NowProfile) * 64] == 0x01 &&
                    EEPROM.EEPROMAddress.ProfileData[55 + (MainPage.Define.NowProfile) * 64] == 0x01)
                {
                    CountQu++;
                }

                if (CountQu == 1)
                {
                    MainPage.Functions.ShowPopOneWindow(MainPage.Language.Text106, MainPage.Language.Text101, this);
                    return;
                }
            }
            #endregion
            // Zero-based index taken from the sender's name, with or without the B suffix; B1
            // gives 0 and B9 gives 8, and an unrecognised name stays at 0.
            int BN = 0;
            if (((Label)sender).Name == "B1" || ((Label)sender).Name == "B1B")
            {
                BN = 0;
            }
            else if (((Label)sender).Name == "B2" || ((Label)sender).Name == "B2B")
            {
                BN = 1;
            }
            else if (((Label)sender).Name == "B3" || ((Label)sender).Name == "B3B")
            {
                BN = 2;
            }
            else if (((Label)sender).Name == "B4" || ((Label)sender).Name == "B4B")
            {
                BN = 3;
            }
            else if (((Label)sender).Name == "B5" || ((Label)sender).Name == "B5B")
            {
                BN = 4;
            }
            else if (((Label)sender).Name == "B6" || ((Label)sender).Name == "B6B")
            {
                BN = 5;
            }
            else if (((Label)sender).Name == "B7" || ((Label)sender).Name == "B7B")
            {
                BN = 6;
            }
            else if (((Label)sender).Name == "B8" || ((Label)sender).Name == "B8B")
            {
                BN = 7;
            }
            else if (((Label)sender).Name == "B9" || ((Label)sender).Name == "B9B")
            {
                BN = 8;
            }

            // A true result enables Apply and OK, which marks the profile as edited and makes
            // Profile1B_Checked refuse to switch profiles until the edits are written.
            if (MainPage.Functions.ShowWindow(new WindowControl.THERON.ButtonAssBackGround(EEPROM.EEPROMAddress.ProfileData, BN), this))
            {
                //profile do not link
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }

            // Re-checking the radio button for NowProfile raises Checked only when it was
            // unchecked, so normally nothing is re-read here.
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
                default:
                    break;
            }

            ShowDeviceSetting();
        }



        /// <summary>
        /// Hover image for the title-bar labels, chosen by the sender's name; other names are left
        /// unchanged.
        /// </summary>
        private void CloseB_MouseEnter(object sender, MouseEventArgs e)
        {
            Label L = (Label)sender;

            if (L.Name == "CloseB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseON.png"), Color1);
            }
            else if (L.Name == "HelpB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/HelpON.png"), Color1);
            }
            else if (L.Name == "WebB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/WebON.png"), Color1);
            }
            else if (L.Name == "RestoreB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/RestoreON.png"), Color1);
            }
            else if (L.Name == "Setting")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/Setting_D.png"), Color1);
            }
        }

        /// <summary>
        /// Restores the "off" images for the labels handled by CloseB_MouseEnter.
        /// </summary>
        private void CloseB_MouseLeave(object sender, MouseEventArgs e)
        {
            Label L = (Label)sender;

            if (L.Name == "CloseB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseOFF.png"), Color1);
            }
            else if (L.Name == "HelpB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/HelpOFF.png"), Color1);
            }
            else if (L.Name == "WebB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/WebOFF.png"), Color1);
            }
            else if (L.Name == "RestoreB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/RestoreOFF.png"), Color1);
            }
            else if (L.Name == "Setting")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/Setting_N.png"), Color1);
            }
        }

        //Setting
        private void Setting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Shows the language dialog modally with this window as owner, then forces
            // Lan_SelectionChanged to run.
            Language f = new Language();
            f.Owner = this;
            f.ShowDialog();
            if (f.DialogResult.Value)
            {
                // On OK the stored language number is read back. Setting Lan to -1, then the old
                // index, then the new one raises SelectionChanged on each change, so the handler
                // runs even when the index ends where it started; with now = 2 and tmp = 5 it sees
                // -1, 2 and 5.
                int tmp = MainPage.Functions.LanNumberReturn();
                int now = Lan.SelectedIndex;
                Lan.SelectedIndex = -1;
                Lan.SelectedIndex = now;
                Lan.SelectedIndex = tmp;
            }
            else
            {
                // On cancel the index is dropped to -1 and restored, which raises SelectionChanged
                // twice and reapplies the current language text.
                int tmp = Lan.SelectedIndex;
                Lan.SelectedIndex = -1;
                Lan.SelectedIndex = tmp;
            }
        }

        /// <summary>
        /// Hover images for the file labels, matched by name.
        /// </summary>
        private void FileB_MouseEnter(object sender, MouseEventArgs e)
        {
            Label L = (Label)sender;

            if (L.Name == "FileB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/FileOFF.png"), Color1);
            }
            else if (L.Name == "DeleteB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/deleteON.png"), Color1);
            }
            else if (L.Name == "CopyB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/copyON.png"), Color1);
            }
            else if (L.Name == "ImportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/importON.png"), Color1);
            }
            else if (L.Name == "ExportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/exportON.png"), Color1);
            }
        }

        private void FileB_MouseLeave(object sender, MouseEventArgs e)
        {
            Label L = (Label)sender;

            if (L.Name == "FileB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/FileON.png"), Color1);
            }
            else if (L.Name == "DeleteB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/deleteOFF.png"), Color1);
            }
            else if (L.Name == "CopyB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/copyOFF.png"), Color1);
            }
            else if (L.Name == "ImportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/importOFF.png"), Color1);
            }
            else if (L.Name == "ExportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/exportOFF.png"), Color1);
            }
        }




        /// <summary>
        /// Hover image for the performance label.
        /// </summary>
        private void PerformaceB_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/PerformaceON.png"), Color1);
        }

        private void PerformaceB_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/PerformaceOFF.png"), Color1);
        }

        /// <summary>
        /// One handler serves two groups: a control named ProfileNBT highlights the matching
        /// ProfileNB radio button, and ApplyB, CancelB or OKB highlight themselves. The two if
        /// chains are independent, and a name matches at most one of them.
        /// </summary>
        private void Profile1BT_MouseEnter(object sender, MouseEventArgs e)
        {
            Control C = (Control)sender;
            if (C.Name == "Profile1BT")
            {
                MainPage.LabelSet.BackGround(Profile1B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (C.Name == "Profile2BT")
            {
                MainPage.LabelSet.BackGround(Profile2B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (C.Name == "Profile3BT")
            {
                MainPage.LabelSet.BackGround(Profile3B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (C.Name == "Profile4BT")
            {
                MainPage.LabelSet.BackGround(Profile4B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (C.Name == "Profile5BT")
            {
                MainPage.LabelSet.BackGround(Profile5B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }

            if (C.Name == "ApplyB")
            {
                MainPage.LabelSet.BackGround(ApplyB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainApplyON.png"), Color1);
            }
            else if (C.Name == "CancelB")
            {
                MainPage.LabelSet.BackGround(CancelB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainCancelON.png"), Color1);
            }
            else if (C.Name == "OKB")
            {
                MainPage.LabelSet.BackGround(OKB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainOKON.png"), Color1);
            }
        }

        /// <summary>
        /// Mirror of Profile1BT_MouseEnter with the "off" images.
        /// </summary>
        private void Profile1BT_MouseLeave(object sender, MouseEventArgs e)
        {
            Control C = (Control)sender;
            if (C.Name == "Profile1BT")
            {
                MainPage.LabelSet.BackGround(Profile1B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (C.Name == "Profile2BT")
            {
                MainPage.LabelSet.BackGround(Profile2B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (C.Name == "Profile3BT")
            {
                MainPage.LabelSet.BackGround(Profile3B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (C.Name == "Profile4BT")
            {
                MainPage.LabelSet.BackGround(Profile4B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (C.Name == "Profile5BT")
            {
                MainPage.LabelSet.BackGround(Profile5B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }

            if (C.Name == "ApplyB")
            {
                MainPage.LabelSet.BackGround(ApplyB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainApplyOFF.png"), Color1);
            }
            else if (C.Name == "CancelB")
            {
                MainPage.LabelSet.BackGround(CancelB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainCancelOFF.png"), Color1);
            }
            else if (C.Name == "OKB")
            {
                MainPage.LabelSet.BackGround(OKB, new Uri("pack://application:,,,/Resources/VENTUSXOP/MainOKOFF.png"), Color1);
            }
        }

        //Close, Help, Web, Restore
        private void CloseB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Hides rather than closes, so Window_Closing and Window_Closed do not run and the
            // window keeps its state and hook.
            this.Hide();
        }

        /// <summary>
        /// Starts a device read: resets the spinner frame, aborts any earlier worker, starts
        /// LoadProfileData on a new thread, and disables MainG with the spinner shown. LIMG_Tick
        /// undoes the UI changes once the thread ends, so LIMG must be running for that to happen.
        /// </summary>
        private void ReadP()
        {
            Conuter = 0;
            // The earlier worker is aborted first, so it stops filling ProfileData before the new
            // read begins.
            if (this.ReadWriteThread != null)
            {
                this.ReadWriteThread.Abort();
                this.ReadWriteThread = null;
            }
            this.ReadWriteThread = new Thread(new ThreadStart(LoadProfileData));
            this.ReadWriteThread.Start();
            MainG.IsEnabled = false;
            Limg.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shared Checked handler for Profile1B to Profile5B. With no pending edits it tells the
        /// device to switch profile, reads the profile's name from ProfileData into ProTextBox and
        /// selects the matching file; otherwise it warns and puts the radio selection back on the
        /// profile in use.
        /// </summary>
        private void Profile1B_Checked(object sender, RoutedEventArgs e)
        {
            // ApplyB is enabled only after a child dialog returned true, so its state serves as
            // the unsaved-edits flag.
            if (!this.ApplyB.IsEnabled)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                RadioButton RB = (RadioButton)sender;
                if (RB.Name == "Profile1B")
                {
                    MainPage.Define.NowProfile = 0x00;

                    // Writes 0x50 + profile index to device address 0x008C with the 0xDE write
                    // request (byte 2 address low, byte 3 value, byte 4 address high). The
                    // constructor reads the same address and keeps the low digit, so Profile3B's
                    // 0x52 reads back as 2.
                    MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x8C, 0x50, 0 }, MainPage.Define.MouseDevice, 9);
                }
                else if (RB.Name == "Profile2B")
                {
                    MainPage.Define.NowProfile = 0x01;
                    MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x8C, 0x51, 0 }, MainPage.Define.MouseDevice, 9);
                }
                else if (RB.Name == "Profile3B")
                {
                    MainPage.Define.NowProfile = 0x02;
                    MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x8C, 0x52, 0 }, MainPage.Define.MouseDevice, 9);
                }
                else if (RB.Name == "Profile4B")
                {
                    MainPage.Define.NowProfile = 0x03;
                    MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x8C, 0x53, 0 }, MainPage.Define.MouseDevice, 9);
                }
                else if (RB.Name == "Profile5B")
                {
                    MainPage.Define.NowProfile = 0x04;
                    MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, 0x8C, 0x54, 0 }, MainPage.Define.MouseDevice, 9);
                }


                //read profile name
                byte[] Data = new byte[63];
                // The name block of profile p starts at 320 + 64p: a length byte holding the
                // UTF-16 byte count, then up to 63 bytes of text. For p = 1 the length is at 384
                // and the text at 385 to 447.
                for (int i = 0; i < 63; i++)
                {
                    Data[i] = EEPROM.EEPROMAddress.ProfileData[320 + (64) * (MainPage.Define.NowProfile) + 1 + i];
                }

                try
                {
                    // Cutting at the byte count divided by 2 keeps that many characters: a length
                    // of 8 keeps 4 characters, as for "Game". A length larger than the decoded
                    // string allows makes Remove throw, and the catch clears the name and the
                    // selection.
                    ProTextBox.Text = Encoding.Unicode.GetString(Data).Remove(EEPROM.EEPROMAddress.ProfileData[320 + (64) * (MainPage.Define.NowProfile)] / 2);


                    // Selecting the matching entry raises ProfileList_SelectionChanged if the
                    // index changes, and that loads the file into the active profile and writes it
                    // to the device. On a match that changes the index the method returns here, so
                    // the 0xC4 report and ShowDeviceSetting below run only when no entry matched,
                    // the match was already selected, or the name could not be read.
                    for (int i = 0; i < ProfileList.Items.Count; i++)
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
                    ProTextBox.Text = "";
                    ProfileList.SelectedIndex = -1;
                }



                // A 0xC4 report with no arguments, the same one that ends WriteProfileData; the
                // controls are then redrawn for the newly selected profile.
                MainPage.Functions.SetFeature(new byte[5] { 0, 0xC4, 0, 0, 0 }, MainPage.Define.MouseDevice, 9);
                ShowDeviceSetting();
                Mouse.OverrideCursor = Cursors.Arrow;
            }
            else
            {
                // With unsaved edits the switch is refused. If the warning returns true, the radio
                // button of the profile still in use is re-checked while NowProfile briefly holds
                // 5, a value outside 0 to 4, and is then restored.
                if (MainPage.Functions.ShowPopOneWindow("Warning!", "Please save the setting by each individual game profile", this))
                {
                    byte PrevProfile = MainPage.Define.NowProfile;
                    switch (MainPage.Define.NowProfile)
                    {
                        case 0:
                            MainPage.Define.NowProfile = 0x05;
                            Profile1B.IsChecked = true;
                            break;
                        case 1:
                            MainPage.Define.NowProfile = 0x05;
                            Profile2B.IsChecked = true;
                            break;
                        case 2:
                            MainPage.Define.NowProfile = 0x05;
                            Profile3B.IsChecked = true;
                            break;
                        case 3:
                            MainPage.Define.NowProfile = 0x05;
                            Profile4B.IsChecked = true;
                            break;
                        case 4:
                            MainPage.Define.NowProfile = 0x05;
                            Profile5B.IsChecked = true;
                            break;
                        default:
                            break;
                    }
                    // Restoring NowProfile undoes the temporary 5, so later code still addresses
                    // the profile in use.
                    MainPage.Define.NowProfile = PrevProfile;
                }
            }
        }

        /// <summary>
        /// Sends every byte of indices 0 to 639 that differs from ProfileDataTemp to the device,
        /// updates ProfileDataTemp to match, then sends a 0xC4 report. If ProTextBox holds a name,
        /// it also saves the active profile as a 2756-byte .pf file and rebuilds the list. Callers
        /// decide what goes into ProfileData; this method only syncs and saves it.
        /// </summary>
        private void WriteProfileData(Object sender, bool savemacro)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // First region: index i maps to device address 0x0100 + i, mirroring LoadProfileData.
            for (int i = 0; i < 0x140; i++)
            {
                if (EEPROM.EEPROMAddress.ProfileData[i] != EEPROM.EEPROMAddress.ProfileDataTemp[i])
                {
                    // Example: i = 0x41 holding 0x07 sends { 0, 0xDE, 0x41, 0x07, 0x01 }.
                    // ProfileDataTemp is updated right after, so a second call sends nothing for
                    // this byte.
                    MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, (byte)((0x0100 + i) % 256), EEPROM.EEPROMAddress.ProfileData[i], (byte)((0x0100 + i) / 256) }, MainPage.Define.MouseDevice, 9);
                    EEPROM.EEPROMAddress.ProfileDataTemp[i] = EEPROM.EEPROMAddress.ProfileData[i];
                }
            }

            // Second region: index 320 + i maps to device address 0x3D00 + i, the name blocks.
            for (int i = 0x00; i < 320; i++)
            {
                if (EEPROM.EEPROMAddress.ProfileData[i + 0x140] != EEPROM.EEPROMAddress.ProfileDataTemp[i + 0x140])
                {
                    MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, (byte)((0x3D00 + i) % 256), EEPROM.EEPROMAddress.ProfileData[i + 0x140], (byte)((0x3D00 + i) / 256) }, MainPage.Define.MouseDevice, 9);
                    EEPROM.EEPROMAddress.ProfileDataTemp[i + 0x140] = EEPROM.EEPROMAddress.ProfileData[i + 0x140];
                }
            }

            // Sent even when no byte differed.
            MainPage.Functions.SetFeature(new byte[3] { 0, 0xC4, 0 }, MainPage.Define.MouseDevice, 9);

            // An empty name skips the file save; the device write above has already happened.
            if (ProTextBox.Text != "")
            {
                //save profile(key)
                byte[] Data = new byte[2756];

                // File layout: bytes 0 to 63 are the setting block, 64 to 127 the name block, and
                // 128 to 2755 the 2628-byte macro block, which starts in ProfileData at 640 +
                // 2628p, e.g. 3268 for p = 1.
                for (int i = 0; i < 64; i++)
                {
                    Data[i] = EEPROM.EEPROMAddress.ProfileData[i + 64 * (MainPage.Define.NowProfile)];
                }
                for (int i = 0; i < 64; i++)
                {
                    Data[i + 64] = EEPROM.EEPROMAddress.ProfileData[i + 320 + 64 * (MainPage.Define.NowProfile)];
                }

                for (int i = 0; i < 2628; i++)
                {
                    Data[i + 64 + 64] = EEPROM.EEPROMAddress.ProfileData[i + 320 + 320 + 2628 * (MainPage.Define.NowProfile)];
                }


                // With no list selection the file is named from the text box. Otherwise the
                // selected item's file is overwritten, named by its tooltip.
                if (ProfileList.SelectedIndex < 0)
                {
                    File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + @".pf", Data);
                }
                else
                {
                    File.WriteAllBytes(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", Data);
                }
                // Rebuilding the list can reselect the saved entry and raise
                // ProfileList_SelectionChanged; that handler detaches itself before calling this
                // method, so the two do not recurse.
                ListProfile();
            }

            // The profile is now in sync, so the unsaved-edits flag is cleared.
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Apply sends the pending edits to the device and saves the file.
            WriteProfileData(sender, false);


        }



        //Battle
        private void BattleB_Checked(object sender, RoutedEventArgs e)
        {
            // Shared Checked handler for BattleB and NormalB. It rewrites the high hex digit of
            // bytes 9 to 12 of the active block in both ProfileData and ProfileDataTemp, then
            // syncs and sends those four bytes explicitly. Because ProfileDataTemp is updated as
            // well, WriteProfileData sees no difference for them, so the explicit reports below
            // are what carry them to the device.
            if (((RadioButton)sender).Name == "BattleB")
            {
                if (MainPage.Functions.ShowPopWindow("Warning!", "When switched to battle mode, the illumination effects will change according to the clicking frequency", this))
                {
                    // Battle mode sets the high digit of bytes 9 to 12 to 3 and keeps the low
                    // digit: 0x25 formats as "25", becomes "35" and is stored as 0x35.
                    string tmpHex = String.Format("{0:X2}", EEPROM.EEPROMAddress.ProfileData[9 + 64 * (MainPage.Define.NowProfile)]);
                    EEPROM.EEPROMAddress.ProfileData[9 + 64 * (MainPage.Define.NowProfile)] = Convert.ToByte(("3") + (tmpHex).Substring(1, 1), 16);
                    EEPROM.EEPROMAddress.ProfileDataTemp[9 + 64 * (MainPage.Define.NowProfile)] = Convert.ToByte(("3") + (tmpHex).Substring(1, 1), 16);
                    tmpHex = String.Format("{0:X2}", EEPROM.EEPROMAddress.ProfileData[10 + 64 * (MainPage.Define.NowProfile)]);
                    EEPROM.EEPROMAddress.ProfileData[10 + 64 * (MainPage.Define.NowProfile)] = Convert.ToByte(("3") + (tmpHex).Substring(1, 1), 16);
                    EEPROM.EEPROMAddress.ProfileDataTemp[10 + 64 * (MainPage.Define.NowProfile)] = Convert.ToByte(("3") + (tmpHex).Substring(1, 1), 16);
                    tmpHex = String.Format("{0:X2}", EEPROM.EEPROMAddress.ProfileData[11 + 64 * (MainPage.Define.NowProfile)]);
                    EEPROM.EEPROMAddress.ProfileData[11 + 64 * (MainPage.Define.NowProfile)] = Convert.ToByte(("3") + (tmpHex).Substring(1, 1), 16);
                    EEPROM.EEPROMAddress.ProfileDataTemp[11 + 64 * (MainPage.Define.NowProfile)] = Convert.ToByte(("3") + (tmpHex).Substring(1, 1), 16);
                    tmpHex = String.Format("{0:X2}", EEPROM.EEPROMAddress.ProfileData[12 + 64 * (MainPage.Define.NowProfile)]);
                    EEPROM.EEPROMAddress.ProfileData[12 + 64 * (MainPage.Define.NowProfile)] = Convert.ToByte(("3") + (tmpHex).Substring(1, 1), 16);
                    EEPROM.EEPROMAddress.ProfileDataTemp[12 + 64 * (MainPage.Define.NowProfile)] = Convert.ToByte(("3") + (tmpHex).Substring(1, 1), 16);
                }
                else
                {
                    // Declining checks NormalB, which runs this handler again on the NormalB path
                    // before this call continues.
                    NormalB.IsChecked = true;
                }
            }
            else if (((RadioButton)sender).Name == "NormalB")
            {
                // Normal mode puts 2 in the high digit of byte 9 and 1 in bytes 10 to 12, so 0x35
                // in byte 9 becomes 0x25 and 0x34 in byte 10 becomes 0x14.
                string tmpHex = String.Format("{0:X2}", EEPROM.EEPROMAddress.ProfileData[9 + 64 * (MainPage.Define.NowProfile)]);
                EEPROM.EEPROMAddress.ProfileData[9 + 64 * (MainPage.Define.NowProfile)] = Convert.ToByte(("2") + (tmpHex).Substring(1, 1), 16);
                EEPROM.EEPROMAddress.ProfileDataTemp[9 + 64 * (MainPage.Define.NowProfile)] = Convert.ToByte(("2") + (tmpHex).Substring(1, 1), 16);
                tmpHex = String.Format("{0:X2}", EEPROM.EEPROMAddress.ProfileData[10 + 64 * (MainPage.Define.NowProfile)]);
                EEPROM.EEPROMAddress.ProfileData[10 + 64 * (MainPage.Define.NowProfile)] = Convert.ToByte(("1") + (tmpHex).Substring(1, 1), 16);
                EEPROM.EEPROMAddress.ProfileDataTemp[10 + 64 * (MainPage.Define.NowProfile)] = Convert.ToByte(("1") + (tmpHex).Substring(1, 1), 16);
                tmpHex = String.Format("{0:X2}", EEPROM.EEPROMAddress.ProfileData[11 + 64 * (MainPage.Define.NowProfile)]);
                EEPROM.EEPROMAddress.ProfileData[11 + 64 * (MainPage.Define.NowProfile)] = Convert.ToByte(("1") + (tmpHex).Substring(1, 1), 16);
                EEPROM.EEPROMAddress.ProfileDataTemp[11 + 64 * (MainPage.Define.NowProfile)] = Convert.ToByte(("1") + (tmpHex).Substring(1, 1), 16);
                tmpHex = String.Format("{0:X2}", EEPROM.EEPROMAddress.ProfileData[12 + 64 * (MainPage.Define.NowProfile)]);
                EEPROM.EEPROMAddress.ProfileData[12 + 64 * (MainPage.Define.NowProfile)] = Convert.ToByte(("1") + (tmpHex).Substring(1, 1), 16);
                EEPROM.EEPROMAddress.ProfileDataTemp[12 + 64 * (MainPage.Define.NowProfile)] = Convert.ToByte(("1") + (tmpHex).Substring(1, 1), 16);
            }

            // Sends any other pending edits and saves the file if a name is set; bytes 9 to 12 are
            // skipped because both arrays already agree on them.
            WriteProfileData(OKB, false);

            // Explicit 0xDE writes of bytes 9 to 12. The address low byte is (0x0100 + offset +
            // 64p) % 256, so for p = 0 the four go to 0x09 to 0x0C; the high byte is computed from
            // offset 9 in all four reports.
            MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, (byte)((0x0100 + 9 + 64 * (MainPage.Define.NowProfile)) % 256), EEPROM.EEPROMAddress.ProfileData[9 + 64 * (MainPage.Define.NowProfile)], (byte)((0x0100 + 9 + 64 * (MainPage.Define.NowProfile)) / 256) }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, (byte)((0x0100 + 10 + 64 * (MainPage.Define.NowProfile)) % 256), EEPROM.EEPROMAddress.ProfileData[10 + 64 * (MainPage.Define.NowProfile)], (byte)((0x0100 + 9 + 64 * (MainPage.Define.NowProfile)) / 256) }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, (byte)((0x0100 + 11 + 64 * (MainPage.Define.NowProfile)) % 256), EEPROM.EEPROMAddress.ProfileData[11 + 64 * (MainPage.Define.NowProfile)], (byte)((0x0100 + 9 + 64 * (MainPage.Define.NowProfile)) / 256) }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[5] { 0, 0xDE, (byte)((0x0100 + 12 + 64 * (MainPage.Define.NowProfile)) % 256), EEPROM.EEPROMAddress.ProfileData[12 + 64 * (MainPage.Define.NowProfile)], (byte)((0x0100 + 9 + 64 * (MainPage.Define.NowProfile)) / 256) }, MainPage.Define.MouseDevice, 9);
            // A closing 0xC4 report, as after the writes in WriteProfileData.
            MainPage.Functions.SetFeature(new byte[5] { 0, 0xC4, 0, 0, 0 }, MainPage.Define.MouseDevice, 9);

        }

        /// <summary>
        /// Opens the lighting dialog on ProfileData; as with the button dialog, a true result
        /// enables Apply and OK, then the active radio button is re-checked and the controls
        /// redrawn.
        /// </summary>
        private void LightOptionB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MainPage.Functions.ShowWindow(new WindowControl.THERON.LightOption(EEPROM.EEPROMAddress.ProfileData), this))
            {
                //profile do not link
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
                default:
                    break;
            }

            ShowDeviceSetting();
        }

        /// <summary>
        /// Same flow for the performance dialog, except that the controls are not redrawn
        /// afterwards.
        /// </summary>
        private void PerformaceB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            if (MainPage.Functions.ShowWindow(new WindowControl.THERON.Performace(EEPROM.EEPROMAddress.ProfileData), this))
            {
                //profile do not link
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
                default:
                    break;
            }

        }

        /// <summary>
        /// Opens the help page from the application folder with its default handler; if starting it
        /// fails, the exception is ignored.
        /// </summary>
        private void HelpB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(System.Windows.Forms.Application.StartupPath + @"\VENTUS X\Help\QIG_en.html");
            }
            catch (System.SystemException) { }
        }

        private void WebB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Opens the web address with the system's default handler.
            System.Diagnostics.Process.Start("http://my.vendor.example/");
        }

        /// <summary>
        /// After confirmation, copies the 64 default setting bytes for the active profile from the
        /// THERONDefault resource, starting at 256 + 64p, into its block, then writes the
        /// differences to the device and saves the file through WriteProfileData. Only the setting
        /// block is reset; the name and macro blocks are kept.
        /// </summary>
        private void RestoreB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!MainPage.Functions.ShowPopWindow("Warning!", "Press ''OK'' and the device will be reset to the original default, all settings will be lost", this))
            {
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;

            // The case offsets follow 256 + 64p: profile 2 copies resource bytes 384 to 447 into
            // ProfileData 128 to 191. A NowProfile outside 0 to 4 copies nothing.
            switch (MainPage.Define.NowProfile)
            {
                case 0:
                    for (int i = 0; i < 64; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[i + 64 * (MainPage.Define.NowProfile)] = PritaTix.Properties.Resources.THERONDefault[256 + i];
                    }
                    break;
                case 1:
                    for (int i = 0; i < 64; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[i + 64 * (MainPage.Define.NowProfile)] = PritaTix.Properties.Resources.THERONDefault[320 + i];
                    }
                    break;
                case 2:
                    for (int i = 0; i < 64; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[i + 64 * (MainPage.Define.NowProfile)] = PritaTix.Properties.Resources.THERONDefault[384 + i];
                    }
                    break;
                case 3:
                    for (int i = 0; i < 64; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[i + 64 * (MainPage.Define.NowProfile)] = PritaTix.Properties.Resources.THERONDefault[448 + i];
                    }
                    break;
                case 4:
                    for (int i = 0; i < 64; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[i + 64 * (MainPage.Define.NowProfile)] = PritaTix.Properties.Resources.THERONDefault[512 + i];
                    }
                    break;
                default:
                    break;
            }

            // The copied bytes that differ from ProfileDataTemp are the ones sent.
            WriteProfileData(ApplyB, false);

            // A further 0xC4 report after the one sent inside WriteProfileData.
            MainPage.Functions.SetFeature(new byte[3] { 0, 0xC4, 0 }, MainPage.Define.MouseDevice, 9);
            ShowDeviceSetting();
            Mouse.OverrideCursor = Cursors.Arrow;
        }


        /// <summary>
        /// Lets the user pick a file to link to the active profile, stores element 2 of the
        /// picker's result as ProfileNLinkName under the model's key, then sets LinkB to match. The
        /// key chain is created first, the same way as in ShowDeviceSetting.
        /// </summary>
        private void LinkToPB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.RegistryKey RegKey = Microsoft.Win32.Registry.CurrentUser;
            RegKey = RegKey.OpenSubKey("Software", true);
            RegKey = RegKey.CreateSubKey("PelbeRex");
            RegKey = Microsoft.Win32.Registry.CurrentUser;
            RegKey = RegKey.OpenSubKey("Software", true);
            RegKey = RegKey.OpenSubKey("PelbeRex", true);
            RegKey = RegKey.CreateSubKey("GAMING MOUSE");
            RegKey = Microsoft.Win32.Registry.CurrentUser;
            RegKey = RegKey.OpenSubKey("Software", true);
            RegKey = RegKey.OpenSubKey("PelbeRex", true);
            RegKey = RegKey.OpenSubKey("GAMING MOUSE", true);
            RegKey = RegKey.CreateSubKey(MainPage.Define.ModelName);

            RegKey = Microsoft.Win32.Registry.CurrentUser;
            RegKey = RegKey.OpenSubKey("Software", true);
            RegKey = RegKey.OpenSubKey("PelbeRex", true);
            RegKey = RegKey.OpenSubKey("GAMING MOUSE", true);
            RegKey = RegKey.OpenSubKey(MainPage.Define.ModelName, true);

            // Element 2 of the returned array is the value kept; an empty string there leaves the
            // link unchecked below.
            string[] SFile = MainPage.WinFormControls.SelectLinkFile(true);

            switch (MainPage.Define.NowProfile)
            {
                case 0://default
                    RegKey.SetValue("Profile0LinkName", SFile[2]);
                    break;
                case 1:
                    RegKey.SetValue("Profile1LinkName", SFile[2]);
                    break;
                case 2:
                    RegKey.SetValue("Profile2LinkName", SFile[2]);
                    break;
                case 3:
                    RegKey.SetValue("Profile3LinkName", SFile[2]);
                    break;
                case 4:
                    RegKey.SetValue("Profile4LinkName", SFile[2]);
                    break;
                default:
                    break;
            }

            // Each branch sets the opposite state first, so the final assignment always changes
            // IsChecked and raises Checked or Unchecked whatever the previous state was;
            // LinkB_Checked and LinkB_Unchecked then write ProfileNLinkON as TRUE or FALSE.
            if (SFile[2] == "")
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
        /// Copies the selected profile's file to a location chosen in a save dialog. The dialog is
        /// shown before the selection is checked, and with no selection nothing is copied. A
        /// cancelled dialog leaves FileName empty, so File.Copy throws and the exception is
        /// ignored.
        /// </summary>
        private void ExportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog DF = new Microsoft.Win32.SaveFileDialog();
            DF.FileName = "";
            DF.InitialDirectory = MainPage.Define.ProfileFolder;
            DF.Filter = "Profile File(*.Pf)|*.pf";

            DF.ShowDialog();

            ComboBoxItem P = new ComboBoxItem();
            if (ProfileList.Items.Count > 0 && ProfileList.SelectedIndex > -1)
            {
                P = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];

                try
                {
                    File.Copy(MainPage.Define.ProfileFolder + P.ToolTip.ToString() + ".pf", DF.FileName, true);
                }
                catch (Exception) { }
            }
            else
            {
                P = null;
                return;
            }

            if (DF.FileName != string.Empty)
            {
                try
                {
                    File.Copy(MainPage.Define.ProfileFolder + P.ToolTip.ToString() + ".pf", DF.FileName, true);
                }
                catch (System.SystemException) { }
            }
            P = null;
        }

        /// <summary>
        /// Copies a chosen .pf file into the profile folder, overwriting one of the same name, and
        /// selects it; then it renames the active profile to ProTextBox's text, saves it and writes
        /// it to the device.
        /// </summary>
        private void ImportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog DF = new Microsoft.Win32.OpenFileDialog();
            DF.FileName = "";
            DF.InitialDirectory = MainPage.Define.ProfileFolder;
            DF.Filter = "Profile File(*.Pf)|*.pf";
            // Cancelling returns before any file or device work.
            if (DF.ShowDialog() != true)
            {
                return;
            }

            if (DF.FileName != string.Empty)
            {
                try
                {
                    // SafeFileName is the name without its folder, so the copy lands directly in
                    // the profile folder; copy errors are ignored and the steps below still run.
                    File.Copy(DF.FileName, MainPage.Define.ProfileFolder + DF.SafeFileName, true);
                }
                catch (System.SystemException) { }
            }

            // Selecting the imported entry raises ProfileList_SelectionChanged, which loads it
            // into the active profile, sets the text box to its name and writes it to the device.
            // A cancelled dialog returns before this point.
            ListProfile(DF.SafeFileName.Replace(".pf", ""));

            this.Cursor = Cursors.Wait;

            // Stores the text box name in the active name block: a length byte with the UTF-16
            // byte count, then the bytes. "Game" gives length 8 at 320 + 64p and the text in the
            // next 8 bytes.
            byte[] Data = Encoding.Unicode.GetBytes(ProTextBox.Text);
            EEPROM.EEPROMAddress.ProfileData[(64) * (MainPage.Define.NowProfile) + 320] = (byte)(Data.Length);
            for (int i = 0; i < Data.Length; i++)
            {
                EEPROM.EEPROMAddress.ProfileData[320 + (64) * (MainPage.Define.NowProfile) + 1 + i] = Data[i];

            }

            // With an entry selected, its file is rewritten under the text box name with the new
            // name at offsets 64 and 65 onward, the old file is deleted and the selection cleared.
            // Without one, a new file is built from ProfileData.
            if (ProfileList.SelectedIndex > -1)//default is profile 1,2,3,4,5
            {
                byte[] ProFrof = File.ReadAllBytes(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                ProFrof[64] = (byte)(Data.Length);
                for (int i = 0; i < Data.Length; i++)
                {
                    ProFrof[i + 1 + 64] = Data[i];
                }
                File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + @".pf", ProFrof);

                File.Delete(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                ProfileList.SelectedIndex = -1;

            }
            else
            {
                //profile file
                byte[] MacroData = new byte[2756];

                for (int i = 0; i < 64; i++)
                {
                    MacroData[i] = EEPROM.EEPROMAddress.ProfileData[i + 64 * (MainPage.Define.NowProfile)];
                }
                for (int i = 0; i < 64; i++)
                {
                    MacroData[i + 64] = EEPROM.EEPROMAddress.ProfileData[i + 320 + 64 * (MainPage.Define.NowProfile)];
                }

                for (int i = 0; i < 2628; i++)
                {
                    MacroData[i + 64 + 64] = EEPROM.EEPROMAddress.ProfileData[i + 320 + 320 + 2628 * (MainPage.Define.NowProfile)];
                }

                File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + @".pf", MacroData);
            }


            // Sends the name bytes and any other changes to the device and, with the selection
            // cleared, saves the file again under the text box name.
            WriteProfileData(ApplyB, false);

        }

        /// <summary>
        /// Copies FileName + Extension to the first free FileExtension_N.pf, counting N up from
        /// FileCount. For example, "Game.pf" with "Game_1.pf" present becomes "Game_2.pf". Despite
        /// its name, FileName holds the path without the extension.
        /// </summary>
        void CopyFile(string FileName, int FileCount, string Extension)
        {
            if (File.Exists(FileName + "_" + FileCount + Extension))
            {
                FileCount++;
                CopyFile(FileName, FileCount, ".pf");
            }
            else
            {
                System.IO.File.Copy(FileName + Extension, FileName + "_" + FileCount + Extension);
            }
        }

        /// <summary>
        /// Duplicates the selected profile file under a numbered name and rebuilds the list.
        /// </summary>
        private void CopyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ProfileList.Items.Count > 0 && ProfileList.SelectedIndex > -1)
            {

                ComboBoxItem P = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                try
                {
                    // Everything from the first "_" is dropped, so copying "Game_1" makes "Game_2"
                    // rather than "Game_1_1"; the copy is always made from the selected file. A
                    // missing base file keeps the full name, and a name without "_" makes
                    // Remove(-1) throw, and the catch then copies under the full name.
                    string Base = MainPage.Define.ProfileFolder + P.ToolTip.ToString().Remove(P.ToolTip.ToString().IndexOf("_"));
                    if (!File.Exists(Base + ".pf")) Base = MainPage.Define.ProfileFolder + P.ToolTip;
                    int N = 1;
                    while (File.Exists(Base + "_" + N + ".pf")) N++;
                    File.Copy(MainPage.Define.ProfileFolder + P.ToolTip + ".pf", Base + "_" + N + ".pf");
                }
                catch (SystemException)
                {
                    CopyFile(MainPage.Define.ProfileFolder + P.ToolTip, 1, ".pf");
                }
                // ListProfile reselects by ProTextBox, so the copy becomes the selection only if
                // its name matches the text box.
                ListProfile();
                P = null;
            }
        }

        /// <summary>
        /// Deletes the selected profile file only when at least two entries exist, so the list
        /// cannot be emptied this way.
        /// </summary>
        private void DeleteB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ProfileList.Items.Count > 1 && ProfileList.SelectedIndex > -1)
            {
                ComboBoxItem P = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                System.IO.File.Delete(MainPage.Define.ProfileFolder + P.ToolTip + ".pf");
                ListProfile();
                P = null;

                // Selecting the first entry raises ProfileList_SelectionChanged when the index
                // changes, which loads that file into the active profile and writes it to the
                // device.
                ProfileList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Creates the file FileFloder, a backslash, then FileName + FileCount + FileExtension from
        /// the given bytes, with the encoded file name placed inside them. CreateNew throws
        /// IOException when the file exists, and the handler retries with a two-digit counter from
        /// the filecount field: an empty FileCount moves to the current counter, while any other
        /// value increments it first, up to 99.
        /// </summary>
        void NewFile(string FileExtension, byte[] File, string FileFloder, string FileName, string FileCount)
        {
            try
            {
                System.IO.FileStream FS = new System.IO.FileStream(FileFloder + @"\" + FileName + FileCount + FileExtension, System.IO.FileMode.CreateNew);
                // A successful "01" sets the shared counter back to 1; a failed "01" never reaches
                // this line, so numbering then continues from the field's current value.
                if (FileCount == "01")
                {
                    filecount = 1;
                }

                using (BinaryWriter BW = new BinaryWriter(FS))
                {
                    byte[] BA = Encoding.Unicode.GetBytes(FileName + FileCount);
                    // A 65-byte block: byte 0 is set to twice the encoded byte count, and the
                    // UTF-16 name starts at byte 1. A name over 32 characters (64 bytes) overflows
                    // the block, and the resulting IndexOutOfRangeException is not an IOException,
                    // so it is not caught here.
                    byte[] BAA = new byte[65];
                    BAA[0] = (byte)(BA.Length * 2);

                    for (int i = 0; i < BA.Length; i++)
                    {
                        BAA[i + 1] = BA[i];
                    }

                    // Only BAA[0] to BAA[63] are copied, into File[65] to File[128]; this changes
                    // the byte array that was passed in before it is written.
                    for (int i = 0; i < 64; i++)
                    {
                        File[i + 65] = BAA[i];
                    }


                    // Writes the whole array one byte at a time through the writer's stream.
                    for (int i = 0; i < File.Length; i++)
                    {
                        BW.BaseStream.WriteByte(File[i]);
                    }

                    BW.Close();
                }
                FS.Dispose();

            }
            catch (IOException)
            {
                // An IOException for any reason, not only an existing file, leads to a retry. From
                // an unnumbered name the retry uses the current counter unchanged: with Default.pf
                // present and filecount = 1 it tries Default01.pf.
                if (FileCount == "")
                {
                    NewFile(FileExtension, File, FileFloder, FileName, string.Format("{0:00}", filecount));
                }
                else
                {
                    // Numbered names advance the counter first; after "99" fails the method stops
                    // without creating a file. With Profile#01 and Profile#02 present and
                    // filecount = 1, the calls try 01, 02 and then create Profile#03.
                    filecount++;
                    if (filecount < 100)
                    {
                        NewFile(FileExtension, File, FileFloder, FileName, string.Format("{0:00}", filecount));
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new numbered profile file, Profile#01.pf or the next free number, from the
        /// default resource and rebuilds the list.
        /// </summary>
        private void FileB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            NewFile(".pf", PritaTix.Properties.Resources.THERONAPDefault, MainPage.Define.ProfileFolder, "Profile#", "01");
            ListProfile();
            this.Cursor = null;
        }

        /// <summary>
        /// On Return in the name box, renames the active profile. The name goes into ProfileData's
        /// name block; the selected file, if any, is rewritten under the new name and the old one
        /// deleted, or else a new file is built from ProfileData. Then the device is updated, the
        /// list rebuilt and the new name selected.
        /// </summary>
        private void SaveProfileName(Object sender, string e)
        {
            if (e == "Return")
            {
                this.Cursor = Cursors.Wait;


                byte[] Data = Encoding.Unicode.GetBytes(ProTextBox.Text);
                EEPROM.EEPROMAddress.ProfileData[(64) * (MainPage.Define.NowProfile) + 320] = (byte)(Data.Length);
                for (int i = 0; i < Data.Length; i++)
                {
                    EEPROM.EEPROMAddress.ProfileData[320 + (64) * (MainPage.Define.NowProfile) + 1 + i] = Data[i];

                }

                if (ProfileList.SelectedIndex > -1)//default is profile 1,2,3,4,5
                {
                    byte[] ProFrof = File.ReadAllBytes(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                    ProFrof[64] = (byte)(Data.Length);
                    for (int i = 0; i < Data.Length; i++)
                    {
                        ProFrof[i + 1 + 64] = Data[i];
                    }
                    File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + @".pf", ProFrof);

                    File.Delete(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                    ProfileList.SelectedIndex = -1;

                }
                else
                {
                    //profile file
                    byte[] MacroData = new byte[2756];

                    for (int i = 0; i < 64; i++)
                    {
                        MacroData[i] = EEPROM.EEPROMAddress.ProfileData[i + 64 * (MainPage.Define.NowProfile)];
                    }
                    for (int i = 0; i < 64; i++)
                    {
                        MacroData[i + 64] = EEPROM.EEPROMAddress.ProfileData[i + 320 + 64 * (MainPage.Define.NowProfile)];
                    }

                    for (int i = 0; i < 2628; i++)
                    {
                        MacroData[i + 64 + 64] = EEPROM.EEPROMAddress.ProfileData[i + 320 + 320 + 2628 * (MainPage.Define.NowProfile)];
                    }

                    File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + @".pf", MacroData);
                }


                // With the selection cleared, WriteProfileData also saves the file under the text
                // box name before the list is rebuilt.
                WriteProfileData(ApplyB, false);
                ListProfile();
                // Selecting the renamed entry raises ProfileList_SelectionChanged, which reloads
                // it from the file just written and sends it to the device again.
                for (int i = 0; i < ProfileList.Items.Count; i++)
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

        /// <summary>
        /// Counter for numbered file names, shared by all NewFile calls; it keeps its value between
        /// calls.
        /// </summary>
        int filecount = 1;

        /// <summary>
        /// Every key press is passed on as its key name; SaveProfileName acts only on "Return".
        /// </summary>
        private void ProTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            SaveProfileName(sender, e.Key.ToString());
        }

        /// <summary>
        /// Strips characters that Windows does not allow in file names and limits the name to 14
        /// characters, because the text becomes both a .pf file name and the device name block.
        /// </summary>
        private void ProTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox TB = (TextBox)sender;
            // Only the first kind of character found is removed per call. Assigning Text raises
            // TextChanged again, so the next kind is removed in the nested call, until none
            // remain.
            if (TB.Text.Contains(@"\"))
            {
                TB.Text = TB.Text.Replace(@"\", "");
            }
            else if (TB.Text.Contains(@"/"))
            {
                TB.Text = TB.Text.Replace(@"/", "");
            }
            else if (TB.Text.Contains(@":"))
            {
                TB.Text = TB.Text.Replace(@":", "");
            }
            else if (TB.Text.Contains(@"*"))
            {
                TB.Text = TB.Text.Replace(@"*", "");
            }
            else if (TB.Text.Contains(@"?"))
            {
                TB.Text = TB.Text.Replace(@"?", "");
            }
            else if (TB.Text.Contains(@""""))
            {
                TB.Text = TB.Text.Replace(@"""", "");
            }
            else if (TB.Text.Contains(@"<"))
            {
                TB.Text = TB.Text.Replace(@"<", "");
            }
            else if (TB.Text.Contains(@">"))
            {
                TB.Text = TB.Text.Replace(@">", "");
            }
            else if (TB.Text.Contains(@"|"))
            {
                TB.Text = TB.Text.Replace(@"|", "");
            }
            // Names of 15 or more characters are cut to 14, so a 16-character paste keeps its
            // first 14. Fourteen UTF-16 characters take 28 bytes, within the 63-byte name area.
            if (TB.Text.Length >= 15)
            {
                TB.Text = TB.Text.Substring(0, 14);
            }

            // Reassigning Text moves the caret, so it is put back at the end.
            TB.Select(TB.Text.Length, 0);


        }

        /// <summary>
        /// Loads the selected file into the active profile and pushes it to the device: the name
        /// comes from the entry's displayed text, the 64 setting bytes from file bytes 0 to 63, and
        /// the macro block from file bytes 128 to 2755. The file's own name block is not used.
        /// Nothing happens when the selection is cleared.
        /// </summary>
        private void ProfileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ProfileList.SelectedIndex > -1)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                ProfileList.ToolTip = ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).Content;
                ProTextBox.Text = ProfileList.ToolTip.ToString();
                ProTextBox.ToolTip = ProfileList.ToolTip.ToString();

                // The file must hold at least 2756 bytes; a shorter one makes the copy loops below
                // throw.
                byte[] ProFrof = System.IO.File.ReadAllBytes(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                byte[] Data = Encoding.Unicode.GetBytes(ProTextBox.Text);
                // Stores the name as UTF-16 with its byte count, the form Profile1B_Checked reads
                // back.
                EEPROM.EEPROMAddress.ProfileData[(64) * (MainPage.Define.NowProfile) + 320] = (byte)(Data.Length);
                for (int i = 0; i < Data.Length; i++)
                {
                    EEPROM.EEPROMAddress.ProfileData[320 + (64) * (MainPage.Define.NowProfile) + 1 + i] = Data[i];
                }
                for (int i = 0; i < 64; i++)
                {
                    EEPROM.EEPROMAddress.ProfileData[i + (64) * (MainPage.Define.NowProfile)] = ProFrof[i];
                }
                for (int i = 0; i < 2628; i++)
                {
                    EEPROM.EEPROMAddress.ProfileData[i + 320 + 320 + 2628 * (MainPage.Define.NowProfile)] = ProFrof[(64 + 64) + i];
                }
                // Detached during the write because WriteProfileData rebuilds the list and
                // reselects this entry, which would otherwise call this handler again.
                ProfileList.SelectionChanged -= ProfileList_SelectionChanged;
                WriteProfileData(ApplyB, false);
                ProfileList.SelectionChanged += ProfileList_SelectionChanged;
                // Redraws the controls from the data just loaded.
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

        private void MacroP_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MacroP.Foreground = Brushes.Red;
            // Opens the macro editor as a child of this window; the text stays red afterwards
            // until the mouse leaves.
            MainPage.Functions.ShowWindow(new WindowControl.MacroPage(), this);
        }


        /// <summary>
        /// Records that the active profile's link is on by writing the string TRUE to
        /// ProfileNLinkON under the model's key, creating the key chain first. ShowDeviceSetting
        /// reads the same value.
        /// </summary>
        private void LinkB_Checked(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.RegistryKey RegKey = Microsoft.Win32.Registry.CurrentUser;
            RegKey = RegKey.OpenSubKey("Software", true);
            RegKey = RegKey.CreateSubKey("PelbeRex");
            RegKey = Microsoft.Win32.Registry.CurrentUser;
            RegKey = RegKey.OpenSubKey("Software", true);
            RegKey = RegKey.OpenSubKey("PelbeRex", true);
            RegKey = RegKey.CreateSubKey("GAMING MOUSE");
            RegKey = Microsoft.Win32.Registry.CurrentUser;
            RegKey = RegKey.OpenSubKey("Software", true);
            RegKey = RegKey.OpenSubKey("PelbeRex", true);
            RegKey = RegKey.OpenSubKey("GAMING MOUSE", true);
            RegKey = RegKey.CreateSubKey(MainPage.Define.ModelName);

            RegKey = Microsoft.Win32.Registry.CurrentUser;
            RegKey = RegKey.OpenSubKey("Software", true);
            RegKey = RegKey.OpenSubKey("PelbeRex", true);
            RegKey = RegKey.OpenSubKey("GAMING MOUSE", true);
            RegKey = RegKey.OpenSubKey(MainPage.Define.ModelName, true);

            switch (MainPage.Define.NowProfile)
            {
                case 0://default
                    RegKey.SetValue("Profile0LinkON", "TRUE");
                    break;
                case 1:
                    RegKey.SetValue("Profile1LinkON", "TRUE");
                    break;
                case 2:
                    RegKey.SetValue("Profile2LinkON", "TRUE");
                    break;
                case 3:
                    RegKey.SetValue("Profile3LinkON", "TRUE");
                    break;
                case 4:
                    RegKey.SetValue("Profile4LinkON", "TRUE");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Counterpart that writes FALSE; a NowProfile outside 0 to 4 writes nothing.
        /// </summary>
        private void LinkB_Unchecked(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.RegistryKey RegKey = Microsoft.Win32.Registry.CurrentUser;
            RegKey = RegKey.OpenSubKey("Software", true);
            RegKey = RegKey.CreateSubKey("PelbeRex");
            RegKey = Microsoft.Win32.Registry.CurrentUser;
            RegKey = RegKey.OpenSubKey("Software", true);
            RegKey = RegKey.OpenSubKey("PelbeRex", true);
            RegKey = RegKey.CreateSubKey("GAMING MOUSE");
            RegKey = Microsoft.Win32.Registry.CurrentUser;
            RegKey = RegKey.OpenSubKey("Software", true);
            RegKey = RegKey.OpenSubKey("PelbeRex", true);
            RegKey = RegKey.OpenSubKey("GAMING MOUSE", true);
            RegKey = RegKey.CreateSubKey(MainPage.Define.ModelName);

            RegKey = Microsoft.Win32.Registry.CurrentUser;
            RegKey = RegKey.OpenSubKey("Software", true);
            RegKey = RegKey.OpenSubKey("PelbeRex", true);
            RegKey = RegKey.OpenSubKey("GAMING MOUSE", true);
            RegKey = RegKey.OpenSubKey(MainPage.Define.ModelName, true);

            switch (MainPage.Define.NowProfile)
            {
                case 0://default
                    RegKey.SetValue("Profile0LinkON", "FALSE");
                    break;
                case 1:
                    RegKey.SetValue("Profile1LinkON", "FALSE");
                    break;
                case 2:
                    RegKey.SetValue("Profile2LinkON", "FALSE");
                    break;
                case 3:
                    RegKey.SetValue("Profile3LinkON", "FALSE");
                    break;
                case 4:
                    RegKey.SetValue("Profile4LinkON", "FALSE");
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Dims the window to the shared opacity while it owns another window; Window_Activated
        /// restores it.
        /// </summary>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            if (this.OwnedWindows.Count > 0)
            {
                this.Opacity = MainPage.Define.Opacity;
            }
        }



        /// <summary>
        /// A second abort check after closing, for a read still in the Running state.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (ReadWriteThread != null && ReadWriteThread.ThreadState == System.Threading.ThreadState.Running)
            {
                ReadWriteThread.Abort();
            }
        }



        /// <summary>
        /// Switches the application language to the one at Lan's index and retranslates texts. The
        /// previous language number is captured first and passed with each current text to
        /// ReturnToolTipMultiLanEX and SetTextEX.
        /// </summary>
        private void Lan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int NowLan = MainPage.Language.LanguageReturn();
            // Indexes 0 to 13 each map to one numeric language code passed to LanguageSelect; -1
            // or any other index selects nothing, but the texts below are still processed.
            switch (this.Lan.SelectedIndex)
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
                default:
                    break;
            }

            // The four tray texts of MainWindow and the controls under MainG are given the old
            // language number along with their current text.
            MainWindow.OSD.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.OSD.Text, NowLan);
            MainWindow.AppStart.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.AppStart.Text, NowLan);
            MainWindow.Exit.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Exit.Text, NowLan);
            MainWindow.Web.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Web.Text, NowLan);

            MainPage.Language.SetTextEX(this.MainG.Children, NowLan);
        }

        /// <summary>
        /// Starts the external helper program from the PLUS+ subfolder when the FP button is
        /// clicked, one instance at a time: P stays set until the process exits.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button B = (Button)sender;

            if (B.Name == "FP")
            {
                if (P == null)
                {
                    P = new System.Diagnostics.Process();
                    System.Diagnostics.ProcessStartInfo Tri = new System.Diagnostics.ProcessStartInfo();
                    Tri.FileName = System.Windows.Forms.Application.StartupPath + @"\PLUS+\PelbeRex PLUS+.exe";
                    Tri.WorkingDirectory = System.Windows.Forms.Application.StartupPath + @"\PLUS+\";
                    Tri.CreateNoWindow = true;
                    // Without EnableRaisingEvents the Exited event is not raised, and P would
                    // never be cleared.
                    P.EnableRaisingEvents = true;
                    P.StartInfo = Tri;
                    P.Exited += new EventHandler(Process_Exited);
                    P.Start();
                }
            }
        }


        /// <summary>
        /// Handle of the helper process started by Button_Click; null when none is running.
        /// </summary>
        System.Diagnostics.Process P;


        /// <summary>
        /// Releases the process handle and clears P so the button can start the helper again;
        /// Exited is raised on a thread-pool thread, not the UI thread.
        /// </summary>
        private void Process_Exited(object sender, EventArgs e)
        {
            P.Close();
            P = null;
        }
        #endregion

    }
}
