/*
 * Drives a WPF settings window for a mouse by mirroring the device's memory in the shared array
 * EEPROM.EEPROMAddress.ProfileData, with ProfileDataTemp as the reference copy that writes are
 * compared against. The constructor allocates the buffers and reads the active profile and the
 * enabled-profile mask through feature reports. ReadP then starts a worker thread running
 * LoadProfileData, while the 200 ms LIMG timer animates a loading image; once the thread has
 * ended, the timer re-enables the grid and calls ShowDeviceSetting to fill the controls for
 * MainPage.Define.NowProfile. Dialogs and radio buttons change ProfileData and enable ApplyB and
 * OKB, and that enabled state is what marks changes as pending. WriteProfileData sends the bytes
 * that differ from ProfileDataTemp, then saves the current profile as a 3328-byte .pf file that
 * ProfileList offers for loading back. Registry values under the current user hold this window's
 * handle and, for each profile, a link flag and a link name.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Interop;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using PritaTix.Properties;

namespace PritaTix.WindowControl.L10MAIR
{
    /// <summary>
    /// L10MAIR.xaml 的互動邏輯
    /// </summary>
    public partial class L10MAIR : System.Windows.Window
    {
        /// <summary>
        /// Selects the language entry from LanNumberReturn before MainPage.Functions.PathUIString
        /// walks the children of MainG. The constructor calls this right after InitializeComponent,
        /// so the named controls already exist.
        /// </summary>
        private void PathUIString()
        {
            Lan.SelectedIndex = MainPage.Functions.LanNumberReturn();
            MainPage.Functions.PathUIString(MainG.Children);
        }

        /// <summary>
        /// Each array holds the five offsets, inside one 256-byte profile block, of one button's
        /// assignment; the twelve groups cover offsets 100 to 159 in steps of five. Callers add
        /// NowProfile * ProfileLength to reach the absolute byte, so for profile index 2 the first
        /// byte of B3Byte is 110 + 512 = 622. The group number minus one is the button index handed
        /// to LoadKey and ButtonAssBackGround.
        /// </summary>
        private int[] B1Byte = { 100, 101, 102, 103, 104 };
        private int[] B2Byte = { 105, 106, 107, 108, 109 };
        private int[] B3Byte = { 110, 111, 112, 113, 114 };
        private int[] B4Byte = { 115, 116, 117, 118, 119 };
        private int[] B5Byte = { 120, 121, 122, 123, 124 };
        private int[] B6Byte = { 125, 126, 127, 128, 129 };
        private int[] B7Byte = { 130, 131, 132, 133, 134 };
        private int[] B8Byte = { 135, 136, 137, 138, 139 };
        private int[] B9Byte = { 140, 141, 142, 143, 144 };
        private int[] B10Byte = { 145, 146, 147, 148, 149 };
        private int[] B11Byte = { 150, 151, 152, 153, 154 };
        private int[] B12Byte = { 155, 156, 157, 158, 159 };
        /// <summary>
        /// Eight-character binary form of the enabled-profile mask read in the constructor.
        /// Character 7 is the lowest bit and belongs to Profile1BT, character 3 to Profile5BT;
        /// characters 0 to 2 are carried back to the device unchanged by the Checked and Unchecked
        /// handlers.
        /// </summary>
        private string ProfileOFF = "";

        /// <summary>
        /// Size of one profile block: profile n occupies bytes n * 256 to n * 256 + 255 of
        /// ProfileData, so the five profiles fill bytes 0 to 1279 and the macro area starts at
        /// 1280.
        /// </summary>
        private const int ProfileLength = 256; //PROFILE 長度
        /// <summary>
        /// Length of each macro buffer the constructor allocates in EEPROM.EEPROMAddress.
        /// </summary>
        private const int MacroLength = 292;
        /// <summary>
        /// Animation timer for the loading image. Besides driving LIMG_Tick, its IsEnabled flag
        /// tells ProfileList_SelectionChanged to ignore selections while the device is still being
        /// read.
        /// </summary>
        System.Windows.Threading.DispatcherTimer LIMG = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Worker thread that runs LoadProfileData; ReadP replaces it, and LIMG_Tick polls its
        /// state to know when loading has finished.
        /// </summary>
        private Thread ReadWriteThread;
        private bool windowactive;
        /// <summary>
        /// Last cursor position relative to the window, kept by Window_MouseMove so
        /// Window_MouseLeftButtonDown can limit dragging to the top strip.
        /// </summary>
        Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// White brush passed to the LabelSet.BackGround calls that take a colour.
        /// </summary>
        SolidColorBrush Color1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Conuter is the current frame, 0 to 11, of the loading animation. filecount is the
        /// numeric suffix NewFile tries next; it keeps its value across calls and is reset to 1
        /// only when a name ending in 01 is created.
        /// </summary>
        int Conuter, filecount = 1;
        /// <summary>
        /// Helper process started by the FP button. It stays non-null while that process runs,
        /// which keeps a second click from starting another.
        /// </summary>
        Process P;

        public L10MAIR() : this("Level 10 M ADVANCE") { }
        /// <summary>
        /// ModelName is the registry subkey and folder name; the wireless Level 10 M passes its own.
        /// </summary>
        protected L10MAIR(string ModelName)
        {
            // Gives each of the 54 macro buffers, nine ProfileMacro fields plus nine for each of
            // Profile1 to Profile5, a fresh zero-filled array of MacroLength bytes. Creating this
            // window replaces any arrays these shared fields already held.
            EEPROM.EEPROMAddress.ProfileMacro1 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.ProfileMacro2 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.ProfileMacro3 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.ProfileMacro4 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.ProfileMacro5 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.ProfileMacro6 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.ProfileMacro7 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.ProfileMacro8 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.ProfileMacro9 = new Byte[MacroLength]; //儲存滑鼠

            EEPROM.EEPROMAddress.Profile1Macro1 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile1Macro2 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile1Macro3 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile1Macro4 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile1Macro5 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile1Macro6 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile1Macro7 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile1Macro8 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile1Macro9 = new Byte[MacroLength]; //儲存滑鼠

            EEPROM.EEPROMAddress.Profile2Macro1 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile2Macro2 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile2Macro3 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile2Macro4 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile2Macro5 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile2Macro6 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile2Macro7 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile2Macro8 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile2Macro9 = new Byte[MacroLength]; //儲存滑鼠

            EEPROM.EEPROMAddress.Profile3Macro1 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile3Macro2 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile3Macro3 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile3Macro4 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile3Macro5 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile3Macro6 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile3Macro7 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile3Macro8 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile3Macro9 = new Byte[MacroLength]; //儲存滑鼠

            EEPROM.EEPROMAddress.Profile4Macro1 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile4Macro2 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile4Macro3 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile4Macro4 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile4Macro5 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile4Macro6 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile4Macro7 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile4Macro8 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile4Macro9 = new Byte[MacroLength]; //儲存滑鼠

            EEPROM.EEPROMAddress.Profile5Macro1 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile5Macro2 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile5Macro3 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile5Macro4 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile5Macro5 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile5Macro6 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile5Macro7 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile5Macro8 = new Byte[MacroLength]; //儲存滑鼠
            EEPROM.EEPROMAddress.Profile5Macro9 = new Byte[MacroLength]; //儲存滑鼠

            // The model name must be set before the two folder paths, which are built from it
            // under the user's Documents folder. Both paths end in a backslash, so file names are
            // appended directly and ListProfile can cut ProfileFolder off a full path to get a
            // relative name.
            MainPage.Define.ModelName = ModelName;
            MainPage.Define.MacroFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\PelbeRex\\GAMING MOUSE\\" + MainPage.Define.ModelName + "\\Macro\\";
            MainPage.Define.ProfileFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\PelbeRex\\GAMING MOUSE\\" + MainPage.Define.ModelName + "\\Profile\\";

            // Builds the XAML tree; PathUIString and every control access below need the named
            // elements to exist.
            InitializeComponent();           

            // At 200 ms per frame the twelve loading images make one cycle every 2.4 seconds. The
            // timer is started only after ReadP has launched the worker thread.
            LIMG.Interval = new TimeSpan(0, 0, 0, 0, 200);
            LIMG.Tick += new EventHandler(LIMG_Tick);
            PathUIString();
            // Shared delay value for device commands. BattleB_Checked lowers it to 3 while
            // streaming lighting bytes and sets it to 10 afterwards.
            MainPage.Define.CommandDelay = 15; //Device Delay
            //先宣告出記憶體的大小，才可以讀資料。說明以下兩筆資料
            //EEPROM,是devicce的記憶體，一共有 21760 bytes
            //Profile Data,為每一筆Profile所佔的空間，一共是 256 bytes
            EEPROM.EEPROMAddress.ProfileData = new byte[21760]; //EEPROM一共有 21760 bytes              
            // ProfileData is the working copy that the UI edits and ProfileDataTemp the reference
            // that WriteProfileData compares against. The 21760 bytes are the 1280-byte profile
            // area plus a 20480-byte macro area.
            EEPROM.EEPROMAddress.ProfileDataTemp = new byte[21760]; //EEPROM temp data 21760 bytes

            // Both copies start as 0xFF. LoadProfileData fills only bytes 0 to 13567 (1280 + 6 *
            // 2048), so the rest keep 0xFF in both arrays and produce no writes unless something
            // changes them.
            for (int i = 0; i < EEPROM.EEPROMAddress.ProfileData.Length; i++)
            {
                EEPROM.EEPROMAddress.ProfileData[i] = 0xFF;
                EEPROM.EEPROMAddress.ProfileDataTemp[i] = 0xFF;
            }
            // CreateDirectory also creates missing parent folders and does nothing when the folder
            // exists, so it runs on each start before ListProfile reads the folder.
            Directory.CreateDirectory(MainPage.Define.ProfileFolder);
            Directory.CreateDirectory(MainPage.Define.MacroFolder);          

            // Sends a request report and then reads the answer; the second hex digit of byte 5
            // becomes the active profile index. Example: a reply byte of 0x12 formats as "12",
            // Substring(1, 1) gives "2", and NowProfile becomes 2, the third profile. The upper
            // digit is ignored.
            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xdf, 0x19, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
            byte[] ReadBuffer = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
            MainPage.Define.NowProfile = Convert.ToByte(String.Format("{0:X2}", ReadBuffer[5]).Substring(1, 1), 16);

            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xdf, 0x18, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
            ReadBuffer = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
            // Convert.ToString drops leading zeros, so a mask of 0x05 arrives as "101" and the
            // loop pads it to "00000101"; every later Substring call relies on exactly eight
            // characters. In that example profiles 1 and 3 are enabled.
            ProfileOFF = Convert.ToString(ReadBuffer[5], 2);
            int padCount = 0;
            while (ProfileOFF.Length < 8)
            {
                ProfileOFF = "0" + ProfileOFF;
                padCount++;
            }

            // All five check boxes share one Checked and one Unchecked handler. They are detached
            // while the boxes are set from the device mask, so this initial state is not sent back
            // to the device and the at-least-one rule in Profile1BT_Unchecked does not run.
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
            // Character 7 drives Profile1BT, and each box after it reads one character further
            // left, ending with character 3 for Profile5BT.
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
            // Reattached only after all five states are set, so from now on user clicks run the
            // shared handlers.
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

            // ReadP disables MainG and launches the background read before the timer starts.
            ReadP();
            // The timer must be running before ListProfile. Any selection ListProfile makes raises
            // ProfileList_SelectionChanged, which returns at once while LIMG is enabled, so no
            // profile file is copied into ProfileData during the device read.
            LIMG.Start();
            ListProfile();
        }

        /// <summary>
        /// Rebuilds ProfileList from every .pf file under ProfileFolder, subfolders included. Each
        /// entry's ToolTip holds the name relative to the folder without extension, and other
        /// methods rebuild the path as ProfileFolder + ToolTip + ".pf"; Content holds that name
        /// passed through MainPage.Functions.SmallerString with 28. Afterwards the entry whose
        /// Content equals ProTextBox.Text is selected, or none.
        /// </summary>
        private void ListProfile()
        {
            // Clearing the items also clears the selection.
            ProfileList.Items.Clear();

            //用資料夾的方式記錄Profile，並製作選單
            String[] ProfileFileName = Directory.GetFiles(MainPage.Define.ProfileFolder, "*.pf", SearchOption.AllDirectories);

            // An empty folder gets one file made from the L10MAPDefault resource. With an empty
            // FileCount, NewFile first tries the plain name Default and moves to numbered names if
            // that fails.
            if (ProfileFileName.Length == 0)
                NewFile(".pf", PritaTix.Properties.Resources.L10MAPDefault, MainPage.Define.ProfileFolder, "Default", "");

            // Read again so that a file just created by NewFile is listed.
            ProfileFileName = Directory.GetFiles(MainPage.Define.ProfileFolder, "*.pf", SearchOption.AllDirectories);
            for (int i = 0; i < ProfileFileName.Length; i++)
            {
                System.Windows.Controls.ComboBoxItem item = new System.Windows.Controls.ComboBoxItem();
                item.VerticalAlignment = VerticalAlignment.Stretch;
                item.HorizontalAlignment = HorizontalAlignment.Stretch;

                item.Width = 190; item.Height = 25; item.MaxWidth = 190; item.MinHeight = 190; item.MaxHeight = 25; item.MinHeight = 25;
                // TryFindResource returns null when no such style is found, which leaves the item
                // with its default style.
                item.Style = TryFindResource("TtComboBoxItemII") as Style; //套用Windows Style
                item.FontSize = 14;

                // Collapsing doubled backslashes lets the full path match ProfileFolder, which
                // uses single ones, before the folder prefix is cut off. Example: ProfileFolder +
                // "FPS.pf" becomes "FPS", and a file in a subfolder Sub becomes "Sub\FPS". Replace
                // removes each occurrence of ".pf" in the name, not only the final extension.
                item.Content = MainPage.Functions.SmallerString(ProfileFileName[i].Replace(@"\\", @"\").Replace(MainPage.Define.ProfileFolder, "").Replace(".pf", ""), 28);
                item.ToolTip = ProfileFileName[i].Replace(@"\\", @"\").Replace(MainPage.Define.ProfileFolder, "").Replace(".pf", "");
                ProfileList.Items.Add(item);
                item = null;
            }

            // Compares with Content, the shortened text, not with the ToolTip. The last entry
            // without a match clears the selection; with no entries the loop does not run and the
            // selection stays cleared by Items.Clear.
            for (int i = 0; ProfileList.Items.Count > i; i++)
            {
                if (((System.Windows.Controls.ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text.ToString())
                {
                    windowactive = false;
                    // A changed index raises ProfileList_SelectionChanged, which loads that file
                    // into the current profile and writes it to the device, unless LIMG is enabled
                    // or that handler is detached.
                    ProfileList.SelectedIndex = i;
                    windowactive = true;
                    // The wait cursor that Profile1B_Checked sets is cleared here when an entry
                    // matches.
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                    break;
                }
                if (ProfileList.Items.Count == (i + 1))
                {
                    ProfileList.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Same rebuild as ListProfile(), except that an empty folder is seeded from the Default1
        /// resource and the entry to select is named by SelectName. It leaves windowactive and the
        /// cursor override alone.
        /// </summary>
        private void ListProfile(String SelectName)
        {
            ProfileList.Items.Clear();

            //用資料夾的方式記錄Profile，並製作選單
            String[] ProfileFileName = Directory.GetFiles(MainPage.Define.ProfileFolder, "*.pf", SearchOption.AllDirectories);

            if (ProfileFileName.Length == 0)
                NewFile(".pf", PritaTix.Properties.Resources.Default1, MainPage.Define.ProfileFolder, "Default", "");

            ProfileFileName = Directory.GetFiles(MainPage.Define.ProfileFolder, "*.pf", SearchOption.AllDirectories);
            for (int i = 0; i < ProfileFileName.Length; i++)
            {
                System.Windows.Controls.ComboBoxItem item = new System.Windows.Controls.ComboBoxItem();
                item.VerticalAlignment = VerticalAlignment.Stretch;
                item.HorizontalAlignment = HorizontalAlignment.Stretch;

                item.Width = 190; item.Height = 25; item.MaxWidth = 190; item.MinHeight = 190; item.MaxHeight = 25; item.MinHeight = 25;
                item.Style = TryFindResource("TtComboBoxItemII") as Style; //套用Windows Style
                item.FontSize = 14;

                item.Content = MainPage.Functions.SmallerString(ProfileFileName[i].Replace(@"\\", @"\").Replace(MainPage.Define.ProfileFolder, "").Replace(".pf", ""), 28);
                item.ToolTip = ProfileFileName[i].Replace(@"\\", @"\").Replace(MainPage.Define.ProfileFolder, "").Replace(".pf", "");
                ProfileList.Items.Add(item);
                item = null;
            }

            for (int i = 0; ProfileList.Items.Count > i; i++)
            {
                // SelectName is compared with Content, so the caller must pass the name in the
                // form Content shows; selecting a different index raises
                // ProfileList_SelectionChanged.
                if (((System.Windows.Controls.ComboBoxItem)ProfileList.Items[i]).Content.ToString() == SelectName)
                {
                    ProfileList.SelectedIndex = i;
                    break;
                }
                if (ProfileList.Items.Count == (i + 1))
                {
                    ProfileList.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Checks the radio button for NowProfile 0 to 4; any other value leaves the radios as they
        /// are. Checking a radio that was not already checked raises Profile1B_Checked, the handler
        /// these radios share.
        /// </summary>
        private void switchProfile()
        {
            switch (MainPage.Define.NowProfile)
            {
                case 0:
                    {
                        Profile1B.IsChecked = true;
                        break;
                    }
                case 1:
                    {
                        Profile2B.IsChecked = true;
                        break;
                    }
                case 2:
                    {
                        Profile3B.IsChecked = true;
                        break;
                    }
                case 3:
                    {
                        Profile4B.IsChecked = true;
                        break;
                    }
                case 4:
                    {
                        Profile5B.IsChecked = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// Refreshes the controls for NowProfile from ProfileData: the Normal or Battle radio,
        /// LinkB from the registry, the text and tooltip of the ten button labels, and the tooltips
        /// of the profile and action buttons.
        /// </summary>
        private void ShowDeviceSetting()
        {
            // Bytes 19, 46 and 73 of the profile decide the mode. The first test is true as soon
            // as any of them differs from 0x03, so the else branch runs only when all three are
            // 0x03. Example: 0x03, 0x03, 0x01 shows Normal.
            if (EEPROM.EEPROMAddress.ProfileData[19 + (ProfileLength * MainPage.Define.NowProfile)] < 0x03 || EEPROM.EEPROMAddress.ProfileData[19 + (ProfileLength * MainPage.Define.NowProfile)] > 0x03 ||
                EEPROM.EEPROMAddress.ProfileData[46 + (ProfileLength * MainPage.Define.NowProfile)] < 0x03 || EEPROM.EEPROMAddress.ProfileData[46 + (ProfileLength * MainPage.Define.NowProfile)] > 0x03 ||
                EEPROM.EEPROMAddress.ProfileData[73 + (ProfileLength * MainPage.Define.NowProfile)] < 0x03 || EEPROM.EEPROMAddress.ProfileData[73 + (ProfileLength * MainPage.Define.NowProfile)] > 0x03)
            {
                // NormalB and BattleB share BattleB_Checked, which asks for confirmation and
                // streams lighting bytes to the device. It is detached here so that merely
                // displaying the stored mode does neither.
                NormalB.Checked -= new RoutedEventHandler(BattleB_Checked);
                NormalB.IsChecked = true;
                NormalB.Checked += new RoutedEventHandler(BattleB_Checked);
            }
            else if (EEPROM.EEPROMAddress.ProfileData[19 + (ProfileLength * MainPage.Define.NowProfile)] == 0x03 || EEPROM.EEPROMAddress.ProfileData[46 + (ProfileLength * MainPage.Define.NowProfile)] == 0x03 ||
                EEPROM.EEPROMAddress.ProfileData[73 + (ProfileLength * MainPage.Define.NowProfile)] == 0x03)
            {
                BattleB.Checked -= new RoutedEventHandler(BattleB_Checked);
                BattleB.IsChecked = true;
                BattleB.Checked += new RoutedEventHandler(BattleB_Checked);
            }

            // Builds Software\PelbeRex\GAMING MOUSE\<ModelName> one level at a time; CreateSubKey
            // opens a key that already exists. If the LinkON value is missing, GetValue returns
            // null and ToString throws. The catch turns that into an unchecked box.
            try
            {
                RegistryKey objKey = null;
                objKey = Registry.CurrentUser;
                objKey = objKey.OpenSubKey("Software", true);
                objKey = objKey.CreateSubKey("PelbeRex");
                objKey = Registry.CurrentUser;
                objKey = objKey.OpenSubKey("Software", true);
                objKey = objKey.OpenSubKey("PelbeRex", true);
                objKey = objKey.CreateSubKey("GAMING MOUSE");

                objKey = Registry.CurrentUser;
                objKey = objKey.OpenSubKey("Software", true);
                objKey = objKey.OpenSubKey("PelbeRex", true);
                objKey = objKey.OpenSubKey("GAMING MOUSE", true);
                objKey = objKey.CreateSubKey(MainPage.Define.ModelName);

                objKey = Registry.CurrentUser;
                objKey = objKey.OpenSubKey("Software", true);
                objKey = objKey.OpenSubKey("PelbeRex", true);
                objKey = objKey.OpenSubKey("GAMING MOUSE", true);
                objKey = objKey.OpenSubKey(MainPage.Define.ModelName, true);                
                // Reads Profile0LinkON to Profile4LinkON according to NowProfile; only the exact
                // text TRUE checks LinkB.
                switch (MainPage.Define.NowProfile)
                {
                    case 0:
                        {
                            if (objKey.GetValue("Profile0LinkON").ToString() == "TRUE")
                                LinkB.IsChecked = true;
                            else
                                LinkB.IsChecked = false;                                
                            break;
                        }
                    case 1:
                        {
                            if (objKey.GetValue("Profile1LinkON").ToString() == "TRUE")
                                LinkB.IsChecked = true;
                            else
                                LinkB.IsChecked = false;
                            break;
                        }
                    case 2:
                        {
                            if (objKey.GetValue("Profile2LinkON").ToString() == "TRUE")
                                LinkB.IsChecked = true;
                            else
                                LinkB.IsChecked = false;
                            break;
                        }
                    case 3:
                        {
                            if (objKey.GetValue("Profile3LinkON").ToString() == "TRUE")
                                LinkB.IsChecked = true;
                            else
                                LinkB.IsChecked = false;
                            break;
                        }
                    case 4:
                        {
                            if (objKey.GetValue("Profile4LinkON").ToString() == "TRUE")
                                LinkB.IsChecked = true;
                            else
                                LinkB.IsChecked = false;
                            break;
                        }
                }
            }
            catch (SystemException)
            {
                LinkB.IsChecked = false;
            }

            // Each label shows the LoadKey text for its five bytes in the current profile; for
            // profile index 1, B1 reads bytes 356 to 360. The last argument is the button index
            // that LoadKey uses for macro names and RunApp.
            B1.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B1Byte[0] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B1Byte[1] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B1Byte[2] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B1Byte[3] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B1Byte[4] + MainPage.Define.NowProfile * ProfileLength], 0);
            B1.ToolTip = B1.Content;
            B2.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B2Byte[0] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B2Byte[1] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B2Byte[2] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B2Byte[3] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B2Byte[4] + MainPage.Define.NowProfile * ProfileLength], 1);
            B2.ToolTip = B2.Content;
            B3.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B3Byte[0] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B3Byte[1] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B3Byte[2] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B3Byte[3] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B3Byte[4] + MainPage.Define.NowProfile * ProfileLength], 2);
            B3.ToolTip = B3.Content;
            B4.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B4Byte[0] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B4Byte[1] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B4Byte[2] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B4Byte[3] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B4Byte[4] + MainPage.Define.NowProfile * ProfileLength], 3);
            B4.ToolTip = B4.Content;
            B5.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B5Byte[0] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B5Byte[1] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B5Byte[2] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B5Byte[3] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B5Byte[4] + MainPage.Define.NowProfile * ProfileLength], 4);
            B5.ToolTip = B5.Content;
            // Label B9 shows group B6Byte with index 5, B6 shows B7Byte (6), B10 shows B9Byte (8)
            // and B7 shows B10Byte (9). MButtomLeftButtonUp uses the same label-to-index pairs, so
            // a label always edits the group it displays. Groups B11Byte and B12Byte have no label
            // here.
            B9.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B6Byte[0] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B6Byte[1] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B6Byte[2] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B6Byte[3] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B6Byte[4] + MainPage.Define.NowProfile * ProfileLength], 5);
            B9.ToolTip = B9.Content;
            B6.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B7Byte[0] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B7Byte[1] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B7Byte[2] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B7Byte[3] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B7Byte[4] + MainPage.Define.NowProfile * ProfileLength], 6);
            B6.ToolTip = B6.Content;
            B8.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B8Byte[0] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B8Byte[1] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B8Byte[2] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B8Byte[3] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B8Byte[4] + MainPage.Define.NowProfile * ProfileLength], 7);
            B8.ToolTip = B8.Content;
            B10.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B9Byte[0] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B9Byte[1] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B9Byte[2] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B9Byte[3] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B9Byte[4] + MainPage.Define.NowProfile * ProfileLength], 8);
            B10.ToolTip = B10.Content;
            B7.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B10Byte[0] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B10Byte[1] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B10Byte[2] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B10Byte[3] + MainPage.Define.NowProfile * ProfileLength], EEPROM.EEPROMAddress.ProfileData[B10Byte[4] + MainPage.Define.NowProfile * ProfileLength], 9);
            B7.ToolTip = B7.Content;
            // Tooltips are reassigned on each refresh so they follow the language chosen in
            // Lan_SelectionChanged.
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
        /// Runs every 200 ms on the UI thread. While the worker is alive it only advances the
        /// animation; afterwards it restores the profile radio and list selection, hides the
        /// loading image, stops itself and gives control back to the user.
        /// </summary>
        private void LIMG_Tick(object sender, EventArgs e)
        {
            // The animation continues while the thread is alive in any state, such as
            // WaitSleepJoin. Once it has ended, the teardown below runs.
            if (ReadWriteThread.IsAlive)
            {
                // Conuter 0 to 11 shows Load_1 to Load_12. Frame 11 sets Conuter to -1, and the
                // increment below brings it back to 0, so the images loop.
                switch (Conuter)
                {
                    case 0: { MainPage.LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_1.png", System.UriKind.Absolute)); break; }
                    case 1: { MainPage.LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_2.png", System.UriKind.Absolute)); break; }
                    case 2: { MainPage.LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_3.png", System.UriKind.Absolute)); break; }
                    case 3: { MainPage.LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_4.png", System.UriKind.Absolute)); break; }
                    case 4: { MainPage.LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_5.png", System.UriKind.Absolute)); break; }
                    case 5: { MainPage.LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_6.png", System.UriKind.Absolute)); break; }
                    case 6: { MainPage.LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_7.png", System.UriKind.Absolute)); break; }
                    case 7: { MainPage.LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_8.png", System.UriKind.Absolute)); break; }
                    case 8: { MainPage.LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_9.png", System.UriKind.Absolute)); break; }
                    case 9: { MainPage.LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_10.png", System.UriKind.Absolute)); break; }
                    case 10: { MainPage.LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_11.png", System.UriKind.Absolute)); break; }
                    case 11: { Conuter = -1; MainPage.LabelSet.BackGround(Limg, new System.Uri("pack://application:,,,/Resources/Load_12.png", System.UriKind.Absolute)); break; }
                }
                // Returning here keeps the teardown below from running while the read continues.
                Conuter++;
                return;
            }
            else if (ReadWriteThread.ThreadState == System.Threading.ThreadState.Stopped || ReadWriteThread.ThreadState == System.Threading.ThreadState.Aborted)
            {
                // MainG is still disabled here, so Profile1B_Checked, if this raises it, sends no
                // profile-switch command. LIMG is still enabled, so the list selection below does
                // not load a file into the profile.
                switch (MainPage.Define.NowProfile)
                {
                    case 0: { Profile1B.IsChecked = true; break; }
                    case 1: { Profile2B.IsChecked = true; break; }
                    case 2: { Profile3B.IsChecked = true; break; }
                    case 3: { Profile4B.IsChecked = true; break; }
                    case 4: { Profile5B.IsChecked = true; break; }
                }
                // Selects the entry matching ProTextBox.Text, or none when the last entry does not
                // match.
                for (int i = 0; ProfileList.Items.Count > i; i++)
                {
                    if (((System.Windows.Controls.ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text.ToString())
                    {
                        ProfileList.SelectedIndex = i;
                        break;
                    }
                    if (ProfileList.Items.Count == (i + 1))
                    {
                        ProfileList.SelectedIndex = -1;
                    }
                }
            }
            // These steps run whenever the thread is no longer alive, whatever its final state;
            // only the reselection above depends on Stopped or Aborted.
            Limg.Source = null;
            Limg.Visibility = System.Windows.Visibility.Hidden;
            LIMG.Stop();
            // Fills the controls from the freshly read data; ApplyB and OKB are disabled because
            // nothing has been edited since the read.
            ShowDeviceSetting();
            ApplyB.IsEnabled = false; OKB.IsEnabled = false;
            MainG.IsEnabled = true;
        }

        /// <summary>
        /// Turns one five-byte assignment into display text. Data1 selects the kind of action and
        /// Data2 or Data3 the detail. Data1 values without a case give the localized Disable text,
        /// while a known kind with an unlisted detail, and the kinds whose case is empty, return an
        /// empty string.
        /// </summary>
        private string LoadKey(byte Data1, byte Data2, byte Data3, byte Data4, byte Data5, int ButtonNum)
        {
            string Write = "";
            switch (Data1)
            {
                case 0x00: // Scroll
                    {
                        switch (Data2)
                        {
                            case 0x00: // Scroll Up
                                {
                                    Write = MainPage.Language.ReturnToolTipMultiLan("Scroll Up");
                                    break;
                                }
                            case 0x01: // Scroll Down
                                {
                                    Write = MainPage.Language.ReturnToolTipMultiLan("Scroll Down");
                                    break;
                                }
                        }
                        break;
                    }
                case 0x01: // Mouse Button
                    {
                        switch (Data2)
                        {
                            case 0x01: // Left Button
                                {
                                    Write = MainPage.Language.ReturnToolTipMultiLan("Click");
                                    break;
                                }
                            case 0x02: // Right Button
                                {
                                    Write = MainPage.Language.ReturnToolTipMultiLan("Right Button");
                                    break;
                                }
                            case 0x04: // Center Button
                                {
                                    Write = MainPage.Language.ReturnToolTipMultiLan("Scroll Button");
                                    break;
                                }
                            case 0x08: // Back Button
                                {
                                    Write = MainPage.Language.ReturnToolTipMultiLan("Backward");
                                    break;
                                }
                            case 0x10: // Forward Button
                                {
                                    Write = MainPage.Language.ReturnToolTipMultiLan("Forward");
                                    break;
                                }
                        }
                        break;
                    }
                case 0x02: // Keyboard
                    {
                        // For keyboard assignments Data2 holds the modifier and Data3 the key.
                        // With no modifier the key's own name comes from
                        // MainPage.Macro.GetKeyData; with a modifier only the listed combinations
                        // get a name, and any other key shows the entry GetKeyData returns for a
                        // fixed code per modifier. Example: Data2 0x01 with Data3 0x19 shows
                        // Paste, with any other Data3 it shows GetKeyData(0x70).
                        switch (Data2)
                        {
                            case 0x00: // None
                                {
                                    if (Data3 == 0x3E)//F4
                                        Write = MainPage.Language.ReturnToolTipMultiLan("Web Browser refresh");
                                    else
                                        Write = MainPage.Language.ReturnToolTipMultiLan(MainPage.Macro.GetKeyData(Data3)[0]);
                                    break;
                                }
                            case 0x01: // ctrl
                                {
                                    if (Data3 == 0x06)
                                        Write = MainPage.Language.ReturnToolTipMultiLan("Copy");
                                    else if (Data3 == 0x19)
                                        Write = MainPage.Language.ReturnToolTipMultiLan("Paste");
                                    else
                                        Write = MainPage.Language.ReturnToolTipMultiLan(MainPage.Macro.GetKeyData(0x70)[0]);
                                    break;
                                }
                            case 0x02: // shift
                                {
                                    Write = MainPage.Language.ReturnToolTipMultiLan(MainPage.Macro.GetKeyData(0x71)[0]);
                                    break;
                                }
                            case 0x04: // Alt
                                {
                                    if (Data3 == 0x4A)
                                        Write = MainPage.Language.ReturnToolTipMultiLan("Web Browser Home");
                                    else if (Data3 == 0x2B)
                                        Write = MainPage.Language.ReturnToolTipMultiLan("Alt-Tab");
                                    else
                                        Write = MainPage.Language.ReturnToolTipMultiLan(MainPage.Macro.GetKeyData(0x72)[0]);
                                    break;
                                }
                            case 0x08: // win
                                {
                                    if (Data3 == 0x07)
                                        Write = MainPage.Language.ReturnToolTipMultiLan("Show Desktop");
                                    else
                                        Write = MainPage.Language.ReturnToolTipMultiLan(MainPage.Macro.GetKeyData(0x73)[0]);
                                    break;
                                }
                            case 0x10: // ctrl
                                {
                                    Write = MainPage.Language.ReturnToolTipMultiLan(MainPage.Macro.GetKeyData(0x74)[0]);
                                    break;
                                }
                            case 0x20: // shift
                                {
                                    Write = MainPage.Language.ReturnToolTipMultiLan(MainPage.Macro.GetKeyData(0x75)[0]);
                                    break;
                                }
                            case 0x40: // Alt
                                {
                                    Write = MainPage.Language.ReturnToolTipMultiLan(MainPage.Macro.GetKeyData(0x76)[0]);
                                    break;
                                }
                            case 0x80: // win
                                {
                                    Write = MainPage.Language.ReturnToolTipMultiLan(MainPage.Macro.GetKeyData(0x77)[0]);
                                    break;
                                }
                        }
                        break;
                    }
                case 0x03: // Media
                    {
                        // Media assignments switch on Data3 first. For Data3 0x00 the function
                        // code is in Data2, while 0x01 and 0x02 name an application only when
                        // Data2 holds the one accepted value.
                        switch (Data3)
                        {
                            case 0x00: // Navi Function
                                {
                                    switch (Data2)
                                    {
                                        case 0xEA: //-
                                            {
                                                Write = MainPage.Language.ReturnToolTipMultiLan("Volume Down");
                                                break;
                                            }
                                        case 0xE9: //+
                                            {
                                                Write = MainPage.Language.ReturnToolTipMultiLan("Volume Up");
                                                break;
                                            }
                                        case 0xB5: //>>
                                            {
                                                Write = MainPage.Language.ReturnToolTipMultiLan("Next Track");
                                                break;
                                            }
                                        case 0xB6: //<<
                                            {
                                                Write = MainPage.Language.ReturnToolTipMultiLan("Prev Track");
                                                break;
                                            }
                                        case 0xCD: //>/||
                                            {
                                                Write = MainPage.Language.ReturnToolTipMultiLan("Play/ Pause");
                                                break;
                                            }
                                    }
                                    break;
                                }
                            case 0x01: // Play Media
                                {
                                    if (Data2 == 0x83)
                                        Write = MainPage.Language.ReturnToolTipMultiLan("Media Player");
                                    break;
                                }
                            case 0x02: // Open Browser
                                {
                                    if (Data2 == 0x23)
                                        Write = MainPage.Language.ReturnToolTipMultiLan("Web Browser");
                                    break;
                                }
                        }
                        break;
                    }
                case 0x04: // double click
                    {
                        Write = MainPage.Language.ReturnToolTipMultiLan("Double Click");
                        break;
                    }
                case 0x05: // mouse move
                    {
                        break;
                    }
                case 0x06: // Keyboard Macro
                    {
                        try
                        {
                            // Each profile owns twelve 256-byte macro slots after offset 1280, one
                            // per button index, so a slot starts at 1280 + (12 * NowProfile +
                            // ButtonNum) * 256. Its byte 5 is the name length in bytes and bytes 6
                            // to 55 hold up to 25 UTF-16 characters. Example: profile 1, button 2
                            // gives slot 4864 with the length at 4869; a length of 8 keeps 4
                            // characters. A length of 52 or more makes Remove throw, and the catch
                            // leaves Write empty.
                            int LN = EEPROM.EEPROMAddress.ProfileData[1280 + (12 * MainPage.Define.NowProfile + ButtonNum) * ProfileLength + 5];
                            Byte[] name = new Byte[50];
                            for (int i = 0; i < 50; i++)
                            {
                                name[i] = EEPROM.EEPROMAddress.ProfileData[1280 + (12 * MainPage.Define.NowProfile + ButtonNum) * ProfileLength + 6 + i];
                            }
                            Write = System.Text.Encoding.Unicode.GetString(name).Remove(LN / 2);
                        }
                        catch (SystemException) { }
                        break;
                    }
                case 0x07: // Mouse Macro
                    {
                        break;
                    }
                case 0x08: // Mouse Macro
                    {
                        break;
                    }
                case 0x09: // Sensitivity
                    {
                        Write = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Up");
                        break;
                    }
                case 0x0A:
                    {
                        Write = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Down");
                        break;
                    }
                case 0x0B:
                    {
                        Write = MainPage.Language.ReturnToolTipMultiLan("Rotate [+]");
                        break;
                    }
                case 0x0C:
                    {
                        Write = MainPage.Language.ReturnToolTipMultiLan("Rotate [-]");
                        break;
                    }
                case 0x0D:
                    {
                        Write = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [+]");
                        break;
                    }
                case 0x0E:
                    {
                        Write = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [-]");
                        break;
                    }
                case 0x0F:
                    {
                        // The text is the second element of the array MainPage.Functions.RunApp
                        // returns for this profile and button.
                        Write = MainPage.Functions.RunApp(MainPage.Define.NowProfile, ButtonNum, false, MainPage.Define.ModelName)[1];
                        break;
                    }
                case 0x10: // Snip
                    {
                        Write = MainPage.Language.ReturnToolTipMultiLan("Temporary");
                        break;
                    }
                case 0x11: // Back Ground Effect
                    {
                        break;
                    }
                case 0x12: // Polling
                    {
                        break;
                    }
                case 0x13: // RF_DPI
                    {
                        break;
                    }
                case 0x14: // BK
                    {
                        break;
                    }
                case 0x15:
                    {
                        Write = MainPage.Language.ReturnToolTipMultiLan("On The Fly");
                        break;
                    }
                default:
                    {
                        Write = MainPage.Language.ReturnToolTipMultiLan("Disable");
                        break;
                    }
            }
            return Write;
        }

        /// <summary>
        /// Runs on ReadWriteThread, not the UI thread, while MainG is disabled, and fills
        /// ProfileData and ProfileDataTemp with identical bytes so no change is pending afterwards.
        /// The first reply carries the 1280-byte profile area starting at its offset 260.
        /// </summary>
        private void LoadProfileData()
        {
            byte[] Buffre;

            //1280 EEPROM
            Buffre = MainPage.Functions.HIDSetFeature(new byte[5] { 0x0c, 0xC4, 0x13, 0x00, 0x00 }, MainPage.Define.HIDDevice, MainPage.Define.HIDDevice, 0x805, 0x0E, 0x0000, 0x805, 500);
            for (int i = 0; i < 1280; i++) //ptofile
            {
                EEPROM.EEPROMAddress.ProfileData[i + 0 * 0] = Buffre[260 + i];
                EEPROM.EEPROMAddress.ProfileDataTemp[i + 0 * 0] = Buffre[260 + i];
            }

            for (int i = 2; i < 8; i++) //macro
            {
                // Each request differs only in byte 3, which carries the block number i from 2 to
                // 7; each reply gives 2048 macro bytes starting at its offset 4.
                Buffre = MainPage.Functions.HIDSetFeature(new byte[5] { 0x0c, 0xC4, 0x13, (byte)(0X00 + (i)), 0X00 }, MainPage.Define.HIDDevice, MainPage.Define.HIDDevice, 0x805, 0x0E, 0x0000, 0x805, 500);
                for (int j = 0; j < 2048; j++)
                {
                    // Block i lands at 1280 + 2048 * (i - 2); block 4, for example, fills bytes
                    // 5376 to 7423.
                    EEPROM.EEPROMAddress.ProfileData[(1280 + j + 2048 * (i - 2))] = Buffre[4 + j];
                    EEPROM.EEPROMAddress.ProfileDataTemp[(1280 + j + 2048 * (i - 2))] = Buffre[4 + j];
                }
            }
            // ReadWriteThread is the thread running this method, so this call ends it; LIMG_Tick
            // then sees IsAlive false and finishes the load on the UI thread.
            ReadWriteThread.Abort();
        }

        /// <summary>
        /// Window hook added in Window_Loaded. Only message 0xFF is acted on, and handled is left
        /// false, so WPF still processes each message. The message is then posted on to the first
        /// owned window, if any, so an open child window receives it too.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            if (Msg == 0xFF)
            {
                // lParam is printed as six hex digits and characters 2 and 3 are parsed. Example:
                // lParam 0x000300 gives "000300", so the value is 0x03.
                string str = String.Format("{0:X6}", lParam.ToInt32());

                switch (wParam.ToInt32())
                {
                    case 0xA1C3: // Go profile Switch
                        {
                            this.Cursor = System.Windows.Input.Cursors.Wait;
                            // NowProfile is set before the radio is checked, so the handlers
                            // raised by the check and ShowDeviceSetting work on the new profile.
                            MainPage.Define.NowProfile = Convert.ToByte(str.Substring(2, 2), 16);
                            // MainG is disabled while the radio is checked, so Profile1B_Checked
                            // refreshes the view without sending its own profile-switch command.
                            MainG.IsEnabled = false;
                            switch (MainPage.Define.NowProfile)
                            {
                                case 0:
                                    {
                                        Profile1B.IsChecked = true;
                                        break;
                                    }
                                case 1:
                                    {
                                        Profile2B.IsChecked = true;
                                        break;
                                    }
                                case 2:
                                    {
                                        Profile3B.IsChecked = true;
                                        break;
                                    }
                                case 3:
                                    {
                                        Profile4B.IsChecked = true;
                                        break;
                                    }
                                case 4:
                                    {
                                        Profile5B.IsChecked = true;
                                        break;
                                    }
                            }
                            MainG.IsEnabled = true;
                            this.Cursor = null;
                            break;
                        }
                    case 0xA2C3: //  DPI Switch
                        {
                            // The parsed value picks the byte stored at offset 5 of the current
                            // profile.
                            switch (Convert.ToByte(str.Substring(2, 2), 16))
                            {
                                case 0x00:
                                    {
                                        // Only ProfileData changes, not ProfileDataTemp, so the
                                        // next WriteProfileData finds this byte different and
                                        // sends it. Values 0 to 3 become 0x40 to 0x43; others
                                        // leave the byte alone.
                                        EEPROM.EEPROMAddress.ProfileData[(ProfileLength * MainPage.Define.NowProfile) + 5] = 0x40;
                                        break;
                                    }
                                case 0x01:
                                    {
                                        EEPROM.EEPROMAddress.ProfileData[(ProfileLength * MainPage.Define.NowProfile) + 5] = 0x41;
                                        break;
                                    }
                                case 0x02:
                                    {
                                        EEPROM.EEPROMAddress.ProfileData[(ProfileLength * MainPage.Define.NowProfile) + 5] = 0x42;
                                        break;
                                    }
                                case 0x03:
                                    {
                                        EEPROM.EEPROMAddress.ProfileData[(ProfileLength * MainPage.Define.NowProfile) + 5] = 0x43;
                                        break;
                                    }
                            }
                            break;
                        }
                }
                if (OwnedWindows.Count > 0)
                {
                    MainPage.NativeMethods.PostMessage(new WindowInteropHelper(OwnedWindows[0]).Handle, Msg, wParam, lParam);
                }
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// The hook needs the window handle, which exists once the window is loaded. The handle is
        /// then stored as L10MAIRHandle in the key one level above the model subkey, so code that
        /// reads this value can address this window. Each level is created with CreateSubKey before
        /// the next is opened, and no catch surrounds these calls.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Interop.HwndSource source = System.Windows.Interop.HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
            RegistryKey objKey = null;
            objKey = Registry.CurrentUser;
            objKey = objKey.OpenSubKey("Software", true);
            objKey = objKey.CreateSubKey("PelbeRex");
            objKey = Registry.CurrentUser;
            objKey = objKey.OpenSubKey("Software", true);
            objKey = objKey.OpenSubKey("PelbeRex", true);
            objKey = objKey.CreateSubKey("GAMING MOUSE");

            objKey = Registry.CurrentUser;
            objKey = objKey.OpenSubKey("Software", true);
            objKey = objKey.OpenSubKey("PelbeRex", true);
            objKey = objKey.OpenSubKey("GAMING MOUSE", true);
            objKey.SetValue("L10MAIRHandle", new WindowInteropHelper(this).Handle);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closes child windows first, then stops the animation and aborts the worker, but only
            // when its state is exactly Running.
            for (int i = 0; OwnedWindows.Count > i; i++)
            {
                OwnedWindows[i].Close();
            }
            LIMG.Stop();
            if (ReadWriteThread != null && ReadWriteThread.ThreadState == System.Threading.ThreadState.Running)
            {
                try
                {
                    ReadWriteThread.Abort();
                }
                catch (System.Exception) { }
            }
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            // Full opacity returns when no owned window exists or the first one has a
            // DialogResult; while it still has none, the dimmed value from Window_Deactivated
            // stays.
            if (OwnedWindows.Count > 0)
            {
                try
                {
                    if (OwnedWindows[0].DialogResult != null)
                        this.Opacity = 1;
                }
                catch (System.Exception)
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

        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            WindowMouseXY = System.Windows.Input.Mouse.GetPosition(this);
            // Also writes the window position into the shared MainPage.Define.Top and Left fields
            // on each move.
            MainPage.Define.Top = this.Top; MainPage.Define.Left = this.Left;
        }

        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Only a press within the strip 45 units high and left of x = 1048 drags the
                // window. DragMove throws InvalidOperationException when the left button is no
                // longer down, which the empty catch absorbs.
                if (WindowMouseXY.X < 1048 && WindowMouseXY.Y < 45)
                    this.DragMove();
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Marking the event handled stops later handlers on its route from receiving it unless
        /// they ask for handled events.
        /// </summary>
        private void MouseDownHandle(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //just listen for the event
            e.Handled = true;
        }

        /// <summary>
        /// Hover highlight: the label gets its lit image and MouseLine shows the guide line for
        /// that button. B1 to B5 share one lit image; labels without a case get nothing.
        /// </summary>
        private void MButtonEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (((Label)sender).Name == "B1")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/WL10M/19.png", System.UriKind.Absolute), Color1);
                MainPage.LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10MAIR/MButtonLineB1.png", System.UriKind.Absolute), Color1);
            }
            else if (((Label)sender).Name == "B2")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/WL10M/19.png", System.UriKind.Absolute), Color1);
                MainPage.LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10MAIR/MButtonLineB2.png", System.UriKind.Absolute), Color1);
            }
            else if (((Label)sender).Name == "B3")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/WL10M/19.png", System.UriKind.Absolute), Color1);
                MainPage.LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10MAIR/MButtonLineB3.png", System.UriKind.Absolute), Color1);
            }
            else if (((Label)sender).Name == "B4")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/WL10M/19.png", System.UriKind.Absolute), Color1);
                MainPage.LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10MAIR/MButtonLineB4.png", System.UriKind.Absolute), Color1);
            }
            else if (((Label)sender).Name == "B5")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/WL10M/19.png", System.UriKind.Absolute), Color1);
                MainPage.LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10MAIR/MButtonLineB5.png", System.UriKind.Absolute), Color1);
            }
            else if (((Label)sender).Name == "B6")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/WL10M/15.png", System.UriKind.Absolute), Color1);
                MainPage.LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10MAIR/MButtonLineB6.png", System.UriKind.Absolute), Color1);
            }
            else if (((Label)sender).Name == "B7")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/WL10M/17.png", System.UriKind.Absolute), Color1);
                MainPage.LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10MAIR/MButtonLineB7.png", System.UriKind.Absolute), Color1);
            }
            else if (((Label)sender).Name == "B8")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/WL10M/16.png", System.UriKind.Absolute), Color1);
                MainPage.LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10MAIR/MButtonLineB8.png", System.UriKind.Absolute), Color1);
            }
            else if (((Label)sender).Name == "B9")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/WL10M/14.png", System.UriKind.Absolute), Color1);
                MainPage.LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10MAIR/MButtonLineB9.png", System.UriKind.Absolute), Color1);
            }
            else if (((Label)sender).Name == "B10")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/L10MAIR/M5MiddleON.png", System.UriKind.Absolute), Color1);
                MainPage.LabelSet.BackGround(MouseLine, new System.Uri("pack://application:,,,/Resources/L10MAIR/MButtonLineB10.png", System.UriKind.Absolute), Color1);
            }
        }

        /// <summary>
        /// Restores the unlit image, with B8, B9, B7, B10 and B6 using their own and every other
        /// label sharing one, then clears the guide line.
        /// </summary>
        private void MButtonLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (((Label)sender).Name == "B8")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/WL10M/12.png", System.UriKind.Absolute), Color1);
            }
            else if (((Label)sender).Name == "B9")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/WL10M/10.png", System.UriKind.Absolute), Color1);
            }
            else if (((Label)sender).Name == "B7")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/WL10M/13.png", System.UriKind.Absolute), Color1);
            }
            else if (((Label)sender).Name == "B10")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/L10MAIR/M5MiddleOFF.png", System.UriKind.Absolute), Color1);
            }
            else if (((Label)sender).Name == "B6")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/WL10M/11.png", System.UriKind.Absolute), Color1);
            }
            else
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/WL10M/18.png", System.UriKind.Absolute), Color1);
            }
            MouseLine.Background = null;
        }

        private void MButtomLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // When the clicked label shows Language.Text001, the twelve groups are counted for the
            // pair 0x01, 0x01, which LoadKey names Click. If exactly one holds it, a popup is
            // shown and the editor does not open. B11Byte and B12Byte count even though no label
            // shows them.
            if ((((Label)sender).Content.ToString() == MainPage.Language.Text001))
            {
                int NullEvent = 0;
                if (EEPROM.EEPROMAddress.ProfileData[B1Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 0x01
                    && EEPROM.EEPROMAddress.ProfileData[B1Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 0x01)
                    NullEvent = NullEvent + 1;
                if (EEPROM.EEPROMAddress.ProfileData[B2Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 0x01
                    && EEPROM.EEPROMAddress.ProfileData[B2Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 0x01)
                    NullEvent = NullEvent + 1;
                if (EEPROM.EEPROMAddress.ProfileData[B3Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 0x01
                    && EEPROM.EEPROMAddress.ProfileData[B3Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 0x01)
                    NullEvent = NullEvent + 1;
                if (EEPROM.EEPROMAddress.ProfileData[B4Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 0x01
                    && EEPROM.EEPROMAddress.ProfileData[B4Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 0x01)
                    NullEvent = NullEvent + 1;
                if (EEPROM.EEPROMAddress.ProfileData[B5Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 0x01
                    && EEPROM.EEPROMAddress.ProfileData[B5Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 0x01)
                    NullEvent = NullEvent + 1;
                if (EEPROM.EEPROMAddress.ProfileData[B6Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 0x01
                    && EEPROM.EEPROMAddress.ProfileData[B6Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 0x01)
                    NullEvent = NullEvent + 1;
                if (EEPROM.EEPROMAddress.ProfileData[B7Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 0x01
                    && EEPROM.EEPROMAddress.ProfileData[B7Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 0x01)
                    NullEvent = NullEvent + 1;
                if (EEPROM.EEPROMAddress.ProfileData[B8Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 0x01
                    && EEPROM.EEPROMAddress.ProfileData[B8Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 0x01)
                    NullEvent = NullEvent + 1;
                if (EEPROM.EEPROMAddress.ProfileData[B9Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 0x01
                    && EEPROM.EEPROMAddress.ProfileData[B9Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 0x01)
                    NullEvent = NullEvent + 1;
                if (EEPROM.EEPROMAddress.ProfileData[B10Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 0x01
                    && EEPROM.EEPROMAddress.ProfileData[B10Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 0x01)
                    NullEvent = NullEvent + 1;
                if (EEPROM.EEPROMAddress.ProfileData[B11Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 0x01
                    && EEPROM.EEPROMAddress.ProfileData[B11Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 0x01)
                    NullEvent = NullEvent + 1;
                if (EEPROM.EEPROMAddress.ProfileData[B12Byte[0] + ProfileLength * MainPage.Define.NowProfile] == 0x01
                    && EEPROM.EEPROMAddress.ProfileData[B12Byte[1] + ProfileLength * MainPage.Define.NowProfile] == 0x01)
                    NullEvent = NullEvent + 1;

                if (NullEvent == 1)
                {
                    MainPage.Functions.ShowPopOneWindow(MainPage.Language.Text106, MainPage.Language.Text101, this);
                    return;
                }
            }
            // Maps the label, or its B-suffixed twin, to the group index, with the same pairs as
            // ShowDeviceSetting; B9, for example, edits index 5 (B6Byte). A name not listed leaves
            // index 0.
            int buttonIndex = 0;
            if (((Label)sender).Name == "B1" || ((Label)sender).Name == "B1B")
            {
                buttonIndex = 0;
            }
            else if (((Label)sender).Name == "B2" || ((Label)sender).Name == "B2B")
            {
                buttonIndex = 1;
            }
            else if (((Label)sender).Name == "B3" || ((Label)sender).Name == "B3B")
            {
                buttonIndex = 2;
            }
            else if (((Label)sender).Name == "B4" || ((Label)sender).Name == "B4B")
            {
                buttonIndex = 3;
            }
            else if (((Label)sender).Name == "B5" || ((Label)sender).Name == "B5B")
            {
                buttonIndex = 4;
            }
            else if (((Label)sender).Name == "B6" || ((Label)sender).Name == "B6B")
            {
                buttonIndex = 6;
            }
            else if (((Label)sender).Name == "B7" || ((Label)sender).Name == "B7B")
            {
                buttonIndex = 9;
            }
            else if (((Label)sender).Name == "B8" || ((Label)sender).Name == "B8B")
            {
                buttonIndex = 7;
            }
            else if (((Label)sender).Name == "B9" || ((Label)sender).Name == "B9B")
            {
                buttonIndex = 5;
            }
            else if (((Label)sender).Name == "B10" || ((Label)sender).Name == "B10B")
            {
                buttonIndex = 8;
            }
            else if (((Label)sender).Name == "B11")
            {
                buttonIndex = 11;
            }
            else if (((Label)sender).Name == "B12")
            {
                buttonIndex = 10;
            }

            // The editor receives the shared ProfileData and the button's current text; a true
            // result from ShowWindow marks changes pending by enabling ApplyB and OKB.
            if (MainPage.Functions.ShowWindow(new ButtonAssBackGround(EEPROM.EEPROMAddress.ProfileData, buttonIndex, ((Label)sender).Content.ToString()), this))
            {
                ApplyB.IsEnabled = true; OKB.IsEnabled = true;
            }
            // Re-checks the radio for NowProfile and refreshes the labels. Checking an already
            // checked radio raises no Checked event, so usually this only redraws.
            switch (MainPage.Define.NowProfile)
            {
                case 0:
                    {
                        Profile1B.IsChecked = true;
                        break;
                    }
                case 1:
                    {
                        Profile2B.IsChecked = true;
                        break;
                    }
                case 2:
                    {
                        Profile3B.IsChecked = true;
                        break;
                    }
                case 3:
                    {
                        Profile4B.IsChecked = true;
                        break;
                    }
                case 4:
                    {
                        Profile5B.IsChecked = true;
                        break;
                    }
            }
            ShowDeviceSetting();
        }

        private void CloseB_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hover images for the title-bar labels, matched by name; any other label keeps its
            // image.
            Label label = (Label)sender;
            if (label.Name == "CloseB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/CloseON.png", System.UriKind.Absolute), Color1);
            }
            else if (label.Name == "HelpB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/HelpON.png", System.UriKind.Absolute), Color1);
            }
            else if (label.Name == "WebB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/WebON.png", System.UriKind.Absolute), Color1);
            }
            else if (label.Name == "RestoreB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/RestoreON.png", System.UriKind.Absolute), Color1);
            }
            else if (label.Name == "Setting")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/Setting_D.png", System.UriKind.Absolute), Color1);
            }
        }

        private void CloseB_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Puts back the unlit title-bar images, chosen the same way as in CloseB_MouseEnter.
            Label label = (Label)sender;
            if (label.Name == "CloseB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/CloseOFF.png", System.UriKind.Absolute), Color1);
            }
            else if (label.Name == "HelpB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/HelpOFF.png", System.UriKind.Absolute), Color1);
            }
            else if (label.Name == "WebB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/WebOFF.png", System.UriKind.Absolute), Color1);
            }
            else if (label.Name == "RestoreB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/RestoreOFF.png", System.UriKind.Absolute), Color1);
            }
            else if (label.Name == "Setting")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/Setting_N.png", System.UriKind.Absolute), Color1);
            }
        }

        private void Setting_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Opens the language dialog modally before the Lan selection is re-applied.
            Language Win = new Language();
            Win.Owner = this;
            Win.ShowDialog();
            if (Win.DialogResult.Value)
            {
                int newIndex = MainPage.Functions.LanNumberReturn();
                // Setting the index to -1 and back raises SelectionChanged even when the language
                // did not change, so the texts are re-applied. Example: old index 2 and new index
                // 5 give changes to -1, then 2, then 5.
                int oldIndex = Lan.SelectedIndex;
                Lan.SelectedIndex = -1;
                Lan.SelectedIndex = oldIndex;

                Lan.SelectedIndex = newIndex;
            }
            else
            {
                // A cancelled dialog still re-applies the current language through the same -1
                // round trip.
                int oldIndex = Lan.SelectedIndex;
                Lan.SelectedIndex = -1;
                Lan.SelectedIndex = oldIndex;
            }
        }

        private void FileB_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover images for the file buttons, matched by name.
            Label label = (Label)sender;
            if (label.Name == "FileB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/FileOFF.png", System.UriKind.Absolute), Color1);
            }
            else if (label.Name == "DeleteB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/deleteON.png", System.UriKind.Absolute), Color1);
            }
            else if (label.Name == "CopyB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/copyON.png", System.UriKind.Absolute), Color1);
            }
            else if (label.Name == "ImportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/importON.png", System.UriKind.Absolute), Color1);
            }
            else if (label.Name == "ExportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/exportON.png", System.UriKind.Absolute), Color1);
            }
        }

        private void FileB_MouseLeave(object sender, MouseEventArgs e)
        {
            Label label = (Label)sender;
            if (label.Name == "FileB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/FileON.png", System.UriKind.Absolute), Color1);
            }
            else if (label.Name == "DeleteB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/deleteOFF.png", System.UriKind.Absolute), Color1);
            }
            else if (label.Name == "CopyB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/copyOFF.png", System.UriKind.Absolute), Color1);
            }
            else if (label.Name == "ImportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/importOFF.png", System.UriKind.Absolute), Color1);
            }
            else if (label.Name == "ExportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/exportOFF.png", System.UriKind.Absolute), Color1);
            }
        }

        private void PerformaceB_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/PerformaceON.png", System.UriKind.Absolute), Color1);
        }

        private void PerformaceB_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new System.Uri("pack://application:,,,/Resources/VENTUSX/PerformaceOFF.png", System.UriKind.Absolute), Color1);
        }

        /// <summary>
        /// Shared by the profile check boxes and the Apply, Cancel and OK buttons. The first chain
        /// lights the radio button next to the hovered check box, the second lights the hovered
        /// action button.
        /// </summary>
        private void Profile1BT_MouseEnter(object sender, MouseEventArgs e)
        {
            Control ctl = (Control)sender;
            if (ctl.Name == "Profile1BT")
            {
                MainPage.LabelSet.BackGround(Profile1B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png", System.UriKind.Absolute));
            }
            else if (ctl.Name == "Profile2BT")
            {
                MainPage.LabelSet.BackGround(Profile2B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png", System.UriKind.Absolute));
            }
            else if (ctl.Name == "Profile3BT")
            {
                MainPage.LabelSet.BackGround(Profile3B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png", System.UriKind.Absolute));
            }
            else if (ctl.Name == "Profile4BT")
            {
                MainPage.LabelSet.BackGround(Profile4B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png", System.UriKind.Absolute));
            }
            else if (ctl.Name == "Profile5BT")
            {
                MainPage.LabelSet.BackGround(Profile5B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png", System.UriKind.Absolute));
            }
            if (ctl.Name == "ApplyB")
            {
                MainPage.LabelSet.BackGround(ApplyB, new System.Uri("pack://application:,,,/Resources/VENTUSXOP/MainApplyON.png", System.UriKind.Absolute), Color1);
            }
            else if (ctl.Name == "CancelB")
            {
                MainPage.LabelSet.BackGround(CancelB, new System.Uri("pack://application:,,,/Resources/VENTUSXOP/MainCancelON.png", System.UriKind.Absolute), Color1);
            }
            else if (ctl.Name == "OKB")
            {
                MainPage.LabelSet.BackGround(OKB, new System.Uri("pack://application:,,,/Resources/VENTUSXOP/MainOKON.png", System.UriKind.Absolute), Color1);
            }
        }

        private void Profile1BT_MouseLeave(object sender, MouseEventArgs e)
        {
            // Mirror of Profile1BT_MouseEnter with the unlit images.
            Control ctl = (Control)sender;
            if (ctl.Name == "Profile1BT")
            {
                MainPage.LabelSet.BackGround(Profile1B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", System.UriKind.Absolute));
            }
            else if (ctl.Name == "Profile2BT")
            {
                MainPage.LabelSet.BackGround(Profile2B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", System.UriKind.Absolute));
            }
            else if (ctl.Name == "Profile3BT")
            {
                MainPage.LabelSet.BackGround(Profile3B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", System.UriKind.Absolute));
            }
            else if (ctl.Name == "Profile4BT")
            {
                MainPage.LabelSet.BackGround(Profile4B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", System.UriKind.Absolute));
            }
            else if (ctl.Name == "Profile5BT")
            {
                MainPage.LabelSet.BackGround(Profile5B, new System.Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png", System.UriKind.Absolute));
            }
            if (ctl.Name == "ApplyB")
            {
                MainPage.LabelSet.BackGround(ApplyB, new System.Uri("pack://application:,,,/Resources/VENTUSXOP/MainApplyOFF.png", System.UriKind.Absolute), Color1);
            }
            else if (ctl.Name == "CancelB")
            {
                MainPage.LabelSet.BackGround(CancelB, new System.Uri("pack://application:,,,/Resources/VENTUSXOP/MainCancelOFF.png", System.UriKind.Absolute), Color1);
            }
            else if (ctl.Name == "OKB")
            {
                MainPage.LabelSet.BackGround(OKB, new System.Uri("pack://application:,,,/Resources/VENTUSXOP/MainOKOFF.png", System.UriKind.Absolute), Color1);
            }
        }

        private void CloseB_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only hides the window, so Window_Closing does not run; the hook, timer and data stay
            // in place for when it is shown again.
            this.Hide();
        }

        /// <summary>
        /// Starts a fresh device read. MainG is disabled so nothing can edit ProfileData while the
        /// worker writes it, and the loading image is shown; the caller starts LIMG.
        /// </summary>
        private void ReadP()
        {
            Conuter = 0;
            // An earlier worker is aborted first, so the field always refers to the thread
            // LIMG_Tick should watch.
            if (ReadWriteThread != null)
            {
                ReadWriteThread.Abort();
                ReadWriteThread = null;
            }
            ReadWriteThread = new Thread(new ThreadStart(LoadProfileData));
            ReadWriteThread.Start();
            MainG.IsEnabled = false;
            Limg.Visibility = System.Windows.Visibility.Visible;
        }

        private void Profile1BT_Checked(object sender, RoutedEventArgs e)
        {
            Control ctl = (Control)sender;
            // Sets this box's character in ProfileOFF to 1, with Profile1BT at character 7 and
            // each later box one character further left. Example: "00000101" with Profile2BT
            // checked becomes "00000111", sent as the byte 7.
            if (ctl.Name == "Profile1BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 7) + "1";
            }
            else if (ctl.Name == "Profile2BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 6) + "1" + ProfileOFF.Substring(7, 1);
            }
            else if (ctl.Name == "Profile3BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 5) + "1" + ProfileOFF.Substring(6, 2);
            }
            else if (ctl.Name == "Profile4BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 4) + "1" + ProfileOFF.Substring(5, 3);
            }
            else if (ctl.Name == "Profile5BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 3) + "1" + ProfileOFF.Substring(4, 4);
            }
            // The whole mask goes out as one byte, followed by a second short command;
            // switchProfile then re-checks the radio for NowProfile.
            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xde, 0x18, 0x00, Convert.ToByte(ProfileOFF, 2) }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[4] { 0x00, 0xC4, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
            switchProfile();
        }

        private void Profile1BT_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox ctl = (CheckBox)sender;
            // Substring(3, 5) covers the five profile characters, and this box still reads 1
            // there. With only this profile enabled four zeros remain, more than 3, so the box is
            // checked again, which reruns Profile1BT_Checked with an unchanged mask. With two
            // enabled, three zeros remain and the uncheck goes ahead.
            if (ProfileOFF.Substring(3, 5).Replace("1", "").Length > 3) //設定檔最少必須開啟一個
            {
                ctl.IsChecked = true;
                return;
            }

            // Clears this box's character, mirroring Profile1BT_Checked.
            if (ctl.Name == "Profile1BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 7) + "0";
            }
            else if (ctl.Name == "Profile2BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 6) + "0" + ProfileOFF.Substring(7, 1);
            }
            else if (ctl.Name == "Profile3BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 5) + "0" + ProfileOFF.Substring(6, 2);
            }
            else if (ctl.Name == "Profile4BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 4) + "0" + ProfileOFF.Substring(5, 3);
            }
            else if (ctl.Name == "Profile5BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 3) + "0" + ProfileOFF.Substring(4, 4);
            }

            // If the profile just disabled is the active one, the first still-enabled profile in
            // order 1 to 5 is selected through its radio, which raises Profile1B_Checked. This
            // happens before the new mask is sent below.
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
            // The updated mask goes out after any radio switch above, followed by the same second
            // command as in Profile1BT_Checked.
            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xde, 0x18, 0x00, Convert.ToByte(ProfileOFF, 2) }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[4] { 0x00, 0xC4, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
        }

        private void Profile1B_Checked(object sender, RoutedEventArgs e)
        {
            // An enabled ApplyB means unsaved edits, and then the switch is refused after a popup.
            // Otherwise the radio's name sets NowProfile and the view is rebuilt from the
            // profile's stored name.
            if (!ApplyB.IsEnabled)
            {
                // Wait cursor until the view is rebuilt; each exit of this branch sets it back to
                // Arrow.
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                RadioButton ctl = (RadioButton)sender;
                if (ctl.Name == "Profile1B")
                {
                    MainPage.Define.NowProfile = 0;
                }
                else if (ctl.Name == "Profile2B")
                {
                    MainPage.Define.NowProfile = 1;
                }
                else if (ctl.Name == "Profile3B")
                {
                    MainPage.Define.NowProfile = 2;
                }
                else if (ctl.Name == "Profile4B")
                {
                    MainPage.Define.NowProfile = 3;
                }
                else if (ctl.Name == "Profile5B")
                {
                    MainPage.Define.NowProfile = 4;
                }
                // The switch command is sent only while MainG is enabled, so the radio checks made
                // by LIMG_Tick during loading and by WndProc send nothing.
                if (MainG.IsEnabled)
                    MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xC4, 0x07, MainPage.Define.NowProfile, 0x00 }, MainPage.Define.MouseDevice, 9);
                // Bytes 209 to 254 of the profile hold the name as UTF-16 and byte 208 its length
                // in bytes; Remove keeps length / 2 characters. Example: length 6 keeps 3
                // characters. An unset length of 0xFF asks for 127 of the 23 characters, Remove
                // throws, and the catch clears the text and the selection.
                byte[] Buffer = new byte[46];
                for (int i = 0; i < 46; i++)
                    Buffer[i] = EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 209 + (i + 0)];
                try
                {
                    ProTextBox.Text = System.Text.Encoding.Unicode.GetString(Buffer).Remove(EEPROM.EEPROMAddress.ProfileData[208 + ProfileLength * MainPage.Define.NowProfile] / 2);
                    // On a match that changes the index the method returns here, and
                    // ShowDeviceSetting below does not run. Selecting the entry raises
                    // ProfileList_SelectionChanged only if the index changes. That handler loads
                    // the file into this profile and writes it to the device.
                    for (int i = 0; ProfileList.Items.Count > i; i++)
                    {
                        if (((System.Windows.Controls.ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text.ToString())
                        {
                            // When the entry is already selected no SelectionChanged will follow,
                            // so the loop stops and ShowDeviceSetting below refreshes the view.
                            if (ProfileList.SelectedIndex == i)
                                break;
                            windowactive = false;
                            ProfileList.SelectedIndex = i;
                            windowactive = true;
                            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                            return;
                        }
                        if (ProfileList.Items.Count == (i + 1))
                        {
                            ProfileList.SelectedIndex = -1;
                        }
                    }
                }
                catch (System.Exception)
                {
                    ProTextBox.Text = "";
                    ProfileList.SelectedIndex = -1;
                }
                ShowDeviceSetting();
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            }
            else
            {
                // With the popup confirmed, the radio for the unchanged NowProfile is checked
                // again with the handler detached, undoing the click without re-entering this
                // method.
                if (MainPage.Functions.ShowPopOneWindow("Warning!", "Please save the setting by each individual game profile", this))
                {
                    switch (MainPage.Define.NowProfile)
                    {
                        case 0:
                            {
                                Profile1B.Checked -= new RoutedEventHandler(Profile1B_Checked);
                                Profile1B.IsChecked = true;
                                Profile1B.Checked += new RoutedEventHandler(Profile1B_Checked);
                                break;
                            }
                        case 1:
                            {
                                Profile2B.Checked -= new RoutedEventHandler(Profile1B_Checked);
                                Profile2B.IsChecked = true;
                                Profile2B.Checked += new RoutedEventHandler(Profile1B_Checked);
                                break;
                            }
                        case 2:
                            {
                                Profile3B.Checked -= new RoutedEventHandler(Profile1B_Checked);
                                Profile3B.IsChecked = true;
                                Profile3B.Checked += new RoutedEventHandler(Profile1B_Checked);
                                break;
                            }
                        case 3:
                            {
                                Profile4B.Checked -= new RoutedEventHandler(Profile1B_Checked);
                                Profile4B.IsChecked = true;
                                Profile4B.Checked += new RoutedEventHandler(Profile1B_Checked);
                                break;
                            }
                        case 4:
                            {
                                Profile5B.Checked -= new RoutedEventHandler(Profile1B_Checked);
                                Profile5B.IsChecked = true;
                                Profile5B.Checked += new RoutedEventHandler(Profile1B_Checked);
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Writes each changed byte to the device one feature command at a time and copies it into
        /// ProfileDataTemp, commits once if anything was sent, then saves the current profile to
        /// its .pf file when ProTextBox has a name. Finally ApplyB and OKB are disabled, which
        /// clears the pending-change state.
        /// </summary>
        private void WriteProfileData(object sender, Boolean savemacro)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            Boolean WriteEvent = false;

            // The whole 1280-byte profile area is scanned here, all five profiles and not only the
            // current one.
            for (int i = 0; i < 1280; i++)
            {
                if (EEPROM.EEPROMAddress.ProfileData[i] != EEPROM.EEPROMAddress.ProfileDataTemp[i])
                {
                    // The address goes out as low byte (i + 256) % 256, which equals i % 256, and
                    // high byte (i + 256) / 256, one more than the profile index. Example: i = 300
                    // sends 44 and 2.
                    MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xde, (Byte)((i + ProfileLength) % ProfileLength), (Byte)((i + ProfileLength) / ProfileLength), EEPROM.EEPROMAddress.ProfileData[i] }, MainPage.Define.MouseDevice, 9);
                    EEPROM.EEPROMAddress.ProfileDataTemp[i] = EEPROM.EEPROMAddress.ProfileData[i];
                    WriteEvent = true;
                }
            }
            Boolean SaveMacroEvent = false;
            // Macro bytes are compared only if one of the twelve buttons of the current profile,
            // as now stored in ProfileDataTemp, has kind 0x06, the keyboard macro in LoadKey.
            if (EEPROM.EEPROMAddress.ProfileDataTemp[B1Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 0x06
                || EEPROM.EEPROMAddress.ProfileDataTemp[B2Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 0x06
                || EEPROM.EEPROMAddress.ProfileDataTemp[B3Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 0x06
                || EEPROM.EEPROMAddress.ProfileDataTemp[B4Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 0x06
                || EEPROM.EEPROMAddress.ProfileDataTemp[B5Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 0x06
                || EEPROM.EEPROMAddress.ProfileDataTemp[B6Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 0x06
                || EEPROM.EEPROMAddress.ProfileDataTemp[B7Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 0x06
                || EEPROM.EEPROMAddress.ProfileDataTemp[B8Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 0x06
                || EEPROM.EEPROMAddress.ProfileDataTemp[B9Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 0x06
                || EEPROM.EEPROMAddress.ProfileDataTemp[B10Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 0x06
                || EEPROM.EEPROMAddress.ProfileDataTemp[B11Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 0x06
                || EEPROM.EEPROMAddress.ProfileDataTemp[B12Byte[0] + MainPage.Define.NowProfile * ProfileLength] == 0x06)
                SaveMacroEvent = true;
            if (SaveMacroEvent)
            {
                for (int i = 0; i < 20480; i++)
                {
                    if (EEPROM.EEPROMAddress.ProfileData[i + 1280] != EEPROM.EEPROMAddress.ProfileDataTemp[i + 1280])
                    {
                        // The macro address is i + 8192: low byte i % 256, high byte i / 256 + 32.
                        // Example: i = 3072 sends 0 and 44. The largest i, 20479, gives a high
                        // byte of 111, so the cast does not wrap.
                        MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xde, (Byte)((i + (ProfileLength * 32)) % ProfileLength), (Byte)((i + (ProfileLength * 32)) / (ProfileLength)), EEPROM.EEPROMAddress.ProfileData[i + 1280] }, MainPage.Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.ProfileDataTemp[i + 1280] = EEPROM.EEPROMAddress.ProfileData[i + 1280];
                        WriteEvent = true;
                    }
                }
            }
            if (WriteEvent)
            {
                // One closing command after the last byte write, sent only when at least one write
                // happened.
                MainPage.Functions.SetFeature(new byte[3] { 0x00, 0xC4, 0x00 }, MainPage.Define.MouseDevice, 9);
            }
            if (ProTextBox.Text != "")
            {
                // The file image is 3328 bytes: the 256-byte profile block followed by that
                // profile's twelve 256-byte macro slots. Example: profile index 2 copies bytes 512
                // to 767 and then 7424 to 10495.
                byte[] Buffer = new byte[3328];
                for (int i = 0; i < ProfileLength; i++)
                    Buffer[i] = EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * MainPage.Define.NowProfile];
                for (int i = 0; i < 3072; i++)
                    Buffer[i + ProfileLength] = EEPROM.EEPROMAddress.ProfileData[i + 1280 + 3072 * MainPage.Define.NowProfile];
                // With no list selection, the file takes the typed name. Otherwise the selected
                // entry's tooltip names the file, so the typed text does not rename it here.
                if (ProfileList.SelectedIndex < 0)
                {
                    File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + ".pf", Buffer);
                }
                else
                {
                    File.WriteAllBytes(MainPage.Define.ProfileFolder + ((System.Windows.Controls.ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", Buffer);
                }
                // Rebuilding the list reselects the entry whose Content matches ProTextBox.Text.
                ListProfile();
            }
            ApplyB.IsEnabled = false; OKB.IsEnabled = false;
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
        }

        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Commits pending edits to the device and to the profile file.
            WriteProfileData(sender, false);
        }

        /// <summary>
        /// Shared Checked handler for BattleB and NormalB, told apart by name. Battle writes 0x03
        /// to bytes 19, 46 and 73 after confirmation; Normal writes 0x02, 0x01 and 0x01.
        /// </summary>
        private void BattleB_Checked(object sender, RoutedEventArgs e)
        {
            if (((RadioButton)sender).Name == "BattleB")
            {
                if (MainPage.Functions.ShowPopWindow("Warning!", "When switched to battle mode, the illumination effects will change according to the clicking frequency", this))
                {
                    EEPROM.EEPROMAddress.ProfileData[19 + (ProfileLength * MainPage.Define.NowProfile)] = 0x03;
                    EEPROM.EEPROMAddress.ProfileData[46 + (ProfileLength * MainPage.Define.NowProfile)] = 0x03;
                    EEPROM.EEPROMAddress.ProfileData[73 + (ProfileLength * MainPage.Define.NowProfile)] = 0x03;
                }
                else
                {
                    // Checking NormalB raises this handler again with the Normal values before the
                    // code below continues.
                    NormalB.IsChecked = true;
                }
            }
            else if (((RadioButton)sender).Name == "NormalB")
            {
                EEPROM.EEPROMAddress.ProfileData[19 + (ProfileLength * MainPage.Define.NowProfile)] = 0x02;
                EEPROM.EEPROMAddress.ProfileData[46 + (ProfileLength * MainPage.Define.NowProfile)] = 0x01;
                EEPROM.EEPROMAddress.ProfileData[73 + (ProfileLength * MainPage.Define.NowProfile)] = 0x01;
            }
            // Bytes 19 to 90 of the profile, 3 * 24 = 72 of them, go to the device at once, each
            // tagged with its offset, with the delay lowered to 3 during the burst.
            // ProfileDataTemp is not updated, so the next WriteProfileData sends again those that
            // differ from it, and ApplyB and OKB are enabled to mark them pending.
            MainPage.Define.CommandDelay = 3;
            for (int i = 19; 19 + (3 * 24) > i; i++)
            {
                MainPage.Functions.SetFeature(new byte[6] { 0x00, 0xC4, 0x0F, 0x00, (byte)i, EEPROM.EEPROMAddress.ProfileData[i + (ProfileLength * MainPage.Define.NowProfile)] }, MainPage.Define.MouseDevice, 9);
            }
            // The delay stays at 10 for the commands sent after the burst.
            MainPage.Define.CommandDelay = 10;
            ApplyB.IsEnabled = true; OKB.IsEnabled = true;
        }

        private void LightOptionB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Opens the lighting dialog on the shared ProfileData. On a true result the Normal or
            // Battle radio is set by the same rule as in ShowDeviceSetting but with the handlers
            // attached, so a change of radio runs BattleB_Checked.
            if (MainPage.Functions.ShowWindow(new LightOption(EEPROM.EEPROMAddress.ProfileData), this))
            {
                ApplyB.IsEnabled = true; OKB.IsEnabled = true;
                if (EEPROM.EEPROMAddress.ProfileData[19 + (ProfileLength * MainPage.Define.NowProfile)] < 0x03 || EEPROM.EEPROMAddress.ProfileData[19 + (ProfileLength * MainPage.Define.NowProfile)] > 0x03 ||
                EEPROM.EEPROMAddress.ProfileData[46 + (ProfileLength * MainPage.Define.NowProfile)] < 0x03 || EEPROM.EEPROMAddress.ProfileData[46 + (ProfileLength * MainPage.Define.NowProfile)] > 0x03 ||
                EEPROM.EEPROMAddress.ProfileData[73 + (ProfileLength * MainPage.Define.NowProfile)] < 0x03 || EEPROM.EEPROMAddress.ProfileData[73 + (ProfileLength * MainPage.Define.NowProfile)] > 0x03)
                {
                    NormalB.IsChecked = true;
                }
                else if (EEPROM.EEPROMAddress.ProfileData[19 + (ProfileLength * MainPage.Define.NowProfile)] == 0x03 || EEPROM.EEPROMAddress.ProfileData[46 + (ProfileLength * MainPage.Define.NowProfile)] == 0x03 ||
                EEPROM.EEPROMAddress.ProfileData[73 + (ProfileLength * MainPage.Define.NowProfile)] == 0x03)
                {
                    BattleB.IsChecked = true;
                }
            }

            // Re-checks the radio for NowProfile, then refreshes the view.
            switch (MainPage.Define.NowProfile)
            {
                case 0:
                    {
                        Profile1B.IsChecked = true;
                        break;
                    }
                case 1:
                    {
                        Profile2B.IsChecked = true;
                        break;
                    }
                case 2:
                    {
                        Profile3B.IsChecked = true;
                        break;
                    }
                case 3:
                    {
                        Profile4B.IsChecked = true;
                        break;
                    }
                case 4:
                    {
                        Profile5B.IsChecked = true;
                        break;
                    }
            }
            ShowDeviceSetting();
        }

        private void PerformaceB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Opens the performance dialog on the shared ProfileData and marks changes pending on
            // a true result; the radio is re-checked afterwards as in the other editors.
            if (MainPage.Functions.ShowWindow(new Performace(EEPROM.EEPROMAddress.ProfileData), this))
            {
                ApplyB.IsEnabled = true; OKB.IsEnabled = true;
            }
            switch (MainPage.Define.NowProfile)
            {
                case 0:
                    {
                        Profile1B.IsChecked = true;
                        break;
                    }
                case 1:
                    {
                        Profile2B.IsChecked = true;
                        break;
                    }
                case 2:
                    {
                        Profile3B.IsChecked = true;
                        break;
                    }
                case 3:
                    {
                        Profile4B.IsChecked = true;
                        break;
                    }
                case 4:
                    {
                        Profile5B.IsChecked = true;
                        break;
                    }
            }
        }

        private void HelpB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Opens a help page under the application's startup folder; an exception from starting
            // it is ignored.
            try
            {
                Process.Start(System.Windows.Forms.Application.StartupPath + "\\VENTUS X\\Help\\QIG_en.html");
            }
            catch (SystemException) { }
        }

        private void WebB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Opens a fixed web address through Process.Start.
            Process.Start("http://my.mousevendor.example/");
        }

        private void RestoreB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // After confirmation the current profile block is overwritten with the default
            // resource block at offset 256 * (NowProfile + 1); profile index 2 copies resource
            // bytes 768 to 1023. The five cases differ only in that offset, and macro bytes are
            // left as they are.
            if (MainPage.Functions.ShowPopWindow("Warning!", "Press ''OK'' and the device will be reset to the original default, all settings will be lost", this))
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                switch (MainPage.Define.NowProfile)
                {
                    case 0:
                        {
                            for (int i = 0; 256 > i; i++)
                                EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * MainPage.Define.NowProfile] = PritaTix.Properties.Resources.L10MAIRDEFAULT[256 + i];
                            break;
                        }
                    case 1:
                        {
                            for (int i = 0; 256 > i; i++)
                                EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * MainPage.Define.NowProfile] = PritaTix.Properties.Resources.L10MAIRDEFAULT[512 + i];
                            break;
                        }
                    case 2:
                        {
                            for (int i = 0; 256 > i; i++)
                                EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * MainPage.Define.NowProfile] = PritaTix.Properties.Resources.L10MAIRDEFAULT[768 + i];
                            break;
                        }
                    case 3:
                        {
                            for (int i = 0; 256 > i; i++)
                                EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * MainPage.Define.NowProfile] = PritaTix.Properties.Resources.L10MAIRDEFAULT[1024 + i];
                            break;
                        }
                    case 4:
                        {
                            for (int i = 0; 256 > i; i++)
                                EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * MainPage.Define.NowProfile] = PritaTix.Properties.Resources.L10MAIRDEFAULT[1280 + i];
                            break;
                        }
                }
                // WriteProfileData sends the restored bytes and saves the profile file if a name
                // is set; an extra closing command follows, then the view is refreshed.
                WriteProfileData(ApplyB, false);
                MainPage.Functions.SetFeature(new byte[3] { 0x00, 0xC4, 0x00 }, MainPage.Define.MouseDevice, 9);
                ShowDeviceSetting();
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        private void LinkToPB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            RegistryKey objKey = null;
            objKey = Registry.CurrentUser;
            objKey = objKey.OpenSubKey("Software", true);
            objKey = objKey.CreateSubKey("PelbeRex");
            objKey = Registry.CurrentUser;
            objKey = objKey.OpenSubKey("Software", true);
            objKey = objKey.OpenSubKey("PelbeRex", true);
            objKey = objKey.CreateSubKey("GAMING MOUSE");

            objKey = Registry.CurrentUser;
            objKey = objKey.OpenSubKey("Software", true);
            objKey = objKey.OpenSubKey("PelbeRex", true);
            objKey = objKey.OpenSubKey("GAMING MOUSE", true);
            objKey = objKey.CreateSubKey(MainPage.Define.ModelName);

            objKey = Registry.CurrentUser;
            objKey = objKey.OpenSubKey("Software", true);
            objKey = objKey.OpenSubKey("PelbeRex", true);
            objKey = objKey.OpenSubKey("GAMING MOUSE", true);
            objKey = objKey.OpenSubKey(MainPage.Define.ModelName, true);


            // Element 2 of the array MainPage.WinFormControls.SelectLinkFile returns is stored as
            // Profile0LinkName to Profile4LinkName for the current profile.
            String[] FileName = MainPage.WinFormControls.SelectLinkFile(true);
            switch (MainPage.Define.NowProfile)
            {
                case 0:
                    {
                        objKey.SetValue("Profile0LinkName", FileName[2]);
                        break;
                    }
                case 1:
                    {
                        objKey.SetValue("Profile1LinkName", FileName[2]);
                        break;
                    }
                case 2:
                    {
                        objKey.SetValue("Profile2LinkName", FileName[2]);
                        break;
                    }
                case 3:
                    {
                        objKey.SetValue("Profile3LinkName", FileName[2]);
                        break;
                    }
                case 4:
                    {
                        objKey.SetValue("Profile4LinkName", FileName[2]);
                        break;
                    }
            }
            // Setting LinkB twice makes the last assignment a real state change, so Unchecked for
            // an empty name or Checked for a name is raised even when LinkB already had that
            // state; LinkB_Unchecked and LinkB_Checked store the matching LinkON value.
            if (FileName[2] == "")
            {
                LinkB.IsChecked = true; LinkB.IsChecked = false;
            }
            else
            {
                LinkB.IsChecked = false; LinkB.IsChecked = true;
            }
        }

        private void ExportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Asks for a target path, then copies the selected profile file there with overwrite;
            // with no entry selected nothing is copied.
            Microsoft.Win32.SaveFileDialog PFfile = new Microsoft.Win32.SaveFileDialog();
            PFfile.FileName = "";
            PFfile.InitialDirectory = MainPage.Define.ProfileFolder;
            PFfile.Filter = "Profile File(*.Pf)|*.pf";
            PFfile.ShowDialog();
            System.Windows.Controls.ComboBoxItem Folder_I = new System.Windows.Controls.ComboBoxItem();
            if (ProfileList.Items.Count > 0 && ProfileList.SelectedIndex > -1)
            {
                Folder_I = (System.Windows.Controls.ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                try
                {
                    // A cancelled dialog leaves FileName empty, so File.Copy throws and the catch
                    // ignores it.
                    File.Copy(MainPage.Define.ProfileFolder + Folder_I.ToolTip.ToString() + ".pf", PFfile.FileName, true);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                Folder_I = null;
                return;
            }
            if (PFfile.FileName != string.Empty)
            {
                try
                {
                    File.Copy(MainPage.Define.ProfileFolder + Folder_I.ToolTip.ToString() + ".pf", PFfile.FileName, true);
                }
                catch (SystemException)
                {
                }
            }
            Folder_I = null;
        }

        private void ImportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Copies a chosen .pf file into the profile folder under its own name, overwriting a
            // file of that name, then selects it and stores the name shown in ProTextBox into the
            // current profile and its file.
            Microsoft.Win32.OpenFileDialog ImportP = new Microsoft.Win32.OpenFileDialog();
            ImportP.FileName = "";
            ImportP.InitialDirectory = MainPage.Define.ProfileFolder;

            ImportP.Filter = "Profile File(*.Pf)|*.pf";
            // A dialog closed without choosing a file returns before anything is copied or
            // selected.
            if (ImportP.ShowDialog() != true)
                return;
            if (ImportP.FileName != string.Empty)
            {
                try
                {
                    // SafeFileName is the file name without its directory, so the copy keeps that
                    // name inside the profile folder.
                    File.Copy(ImportP.FileName, MainPage.Define.ProfileFolder + ImportP.SafeFileName, true);
                }
                catch (SystemException)
                {
                }
            }
            // Selecting the imported entry raises ProfileList_SelectionChanged, which loads it
            // into the current profile and writes it to the device. A cancelled dialog returns
            // before this point.
            ListProfile(ImportP.SafeFileName.Replace(".pf", ""));
            this.Cursor = System.Windows.Input.Cursors.Wait;
            // The name is stored as UTF-16, two bytes per character: byte 208 gets the byte count
            // and the text starts at 209. ProTextBox keeps at most 14 characters, so at most 28
            // bytes land in the 46-byte name field.
            Byte[] Name = System.Text.Encoding.Unicode.GetBytes(ProTextBox.Text);
            EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 208] = (byte)Name.Length;
            for (int i = 0; i < Name.Length; i++)
                EEPROM.EEPROMAddress.ProfileData[208 + ProfileLength * MainPage.Define.NowProfile + 1 + i] = Name[i];
            if (ProfileList.SelectedIndex > -1)
            {
                Byte[] Buffer = File.ReadAllBytes(MainPage.Define.ProfileFolder + ((System.Windows.Controls.ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                Buffer[209] = (byte)Name.Length;
                for (int i = 0; i < Name.Length; i++)
                    Buffer[i + 1 + 208] = Name[i];
                File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + ".pf", Buffer);
                File.Delete(MainPage.Define.ProfileFolder + ((System.Windows.Controls.ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                ProfileList.SelectedIndex = -1;
            }
            else
            {
                // With nothing selected, the file image is built from the current profile: its 256
                // profile bytes followed by its 3072 macro bytes.
                Byte[] Buffer = new byte[3328];
                for (int i = 0; i < ProfileLength; i++)
                    Buffer[i] = EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * MainPage.Define.NowProfile];
                for (int i = 0; i < 3072; i++)
                    Buffer[i + ProfileLength] = EEPROM.EEPROMAddress.ProfileData[i + 1280 + 3072 * MainPage.Define.NowProfile];
                File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + ".pf", Buffer);
            }
            // Sends the new name bytes and any other pending change to the device, then disables
            // ApplyB and OKB.
            WriteProfileData(ApplyB, false);
        }

        /// <summary>
        /// FileName is the path without its extension. The method tries _1, _2 and so on until
        /// a name is free, then copies the base file there. For "Default" it writes Default_1.pf,
        /// or Default_2.pf if that already exists.
        /// </summary>
        void CopyFile(String FileName, int FileCount, String Extension)
        {
            if (File.Exists(FileName + "_" + FileCount + Extension) == true)
            {
                FileCount = FileCount + 1;
                CopyFile(FileName, FileCount, ".pf");
            }
            else
            {
                File.Copy(FileName + Extension, FileName + "_" + FileCount + Extension);
            }
        }

        /// <summary>
        /// Duplicates the selected profile. The name is cut at its first underscore, so copying
        /// "FPS_2" copies FPS_2.pf to the next free FPS_N.pf. Without an underscore, Remove(-1)
        /// throws and the full name is used. A missing base file FPS.pf also keeps the full
        /// name.
        /// </summary>
        private void CopyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ProfileList.Items.Count > 0 && ProfileList.SelectedIndex > -1)
            {
                System.Windows.Controls.ComboBoxItem item = (System.Windows.Controls.ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                try
                {
                    string Base = MainPage.Define.ProfileFolder + item.ToolTip.ToString().Remove(item.ToolTip.ToString().IndexOf("_"));
                    if (!File.Exists(Base + ".pf")) Base = MainPage.Define.ProfileFolder + item.ToolTip;
                    int N = 1;
                    while (File.Exists(Base + "_" + N + ".pf")) N++;
                    // File.Copy without overwrite; the copy takes the first free suffix found by
                    // the loop above.
                    File.Copy(MainPage.Define.ProfileFolder + item.ToolTip + ".pf", Base + "_" + N + ".pf");
                }
                catch (SystemException)
                {
                    CopyFile(MainPage.Define.ProfileFolder + item.ToolTip, 1, ".pf");
                }
                // ListProfile reselects by ProTextBox.Text, so the selection stays on the entry
                // being shown rather than moving to the copy.
                ListProfile();
                item = null;
            }
        }

        private void DeleteB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // At least two entries are required, so DeleteB leaves the last profile file in place.
            if (ProfileList.Items.Count > 1 && ProfileList.SelectedIndex > -1)
            {
                System.Windows.Controls.ComboBoxItem item = (System.Windows.Controls.ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                // The ToolTip holds the relative name, so the path is rebuilt from it.
                File.Delete(MainPage.Define.ProfileFolder + item.ToolTip + ".pf");
                ListProfile();
                item = null;
                // Moves to the first entry. If that changes the index,
                // ProfileList_SelectionChanged loads the file into the current profile and writes
                // it to the device.
                ProfileList.SelectedIndex = 0;
            }
        }
        #region 新增檔案
        /// <summary>
        /// Creates FileFloder\FileName + FileCount + FileExtension from a template after writing
        /// the file's name into the template's name field. FileMode.CreateNew throws IOException
        /// when the file exists, and the catch retries with the next two-digit suffix.
        /// </summary>
        private void NewFile(String FileExtension, Byte[] File, String FileFloder, String FileName, String FileCount)
        {
            try
            {
                FileStream Newfile = new FileStream(FileFloder + "\\" + FileName + FileCount + FileExtension, FileMode.CreateNew);
                // Runs only once the file has been created, so a successful name ending in 01
                // restarts the counter at 1.
                if (FileCount == "01") { filecount = 1; }
                using (BinaryWriter writer = new BinaryWriter(Newfile))
                {
                    // Byte 0 of the name field is the name length in bytes and the UTF-16 text
                    // follows. Only the first 46 field bytes go into the template at offset 208,
                    // so the length sits at 208 and the text from 209, as Profile1B_Checked reads
                    // it. Example: "Profile#01" is 10 characters, 20 bytes, length 20.
                    Byte[] nameBytes = System.Text.Encoding.Unicode.GetBytes(FileName + FileCount);
                    Byte[] nameField = new Byte[47]; nameField[0] = (byte)nameBytes.Length;
                    for (int i = 0; i < nameBytes.Length; i++)
                        nameField[i + 1] = nameBytes[i];
                    for (int i = 0; i < 46; i++)
                        File[i + 208] = nameField[i];
                    for (int i = 0; i < File.Length; i++)
                        writer.BaseStream.WriteByte(File[i]);
                    writer.Close();
                }
                Newfile.Dispose();
            }
            catch (System.IO.IOException)
            {
                // With no suffix, the retry uses the current counter. With a suffix the counter is
                // raised first, up to 99; after that the method gives up silently. Example: when
                // Profile#01.pf exists and the counter is 1, the retry creates Profile#02.pf.
                if (FileCount == "")
                {
                    NewFile(FileExtension, File, FileFloder, FileName, String.Format("{0:00}", filecount));
                }
                else
                {
                    filecount = filecount + 1;
                    if (filecount < 100)
                    {
                        NewFile(FileExtension, File, FileFloder, FileName, String.Format("{0:00}", filecount));
                    }
                }
            }
        }
        #endregion
        private void FileB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            // Creates the next free Profile# file from the L10MAPDefault template, starting with
            // suffix 01, then lists it.
            NewFile(".pf", PritaTix.Properties.Resources.L10MAPDefault, MainPage.Define.ProfileFolder, "Profile#", "01");
            ListProfile();
            this.Cursor = null;
        }

        /// <summary>
        /// Runs on each key press in ProTextBox but acts only when the key's name is Return. It
        /// writes the typed name into the current profile, renames or creates the matching file,
        /// writes the device and reselects the entry.
        /// </summary>
        private void SaveProfileName(object sender, string e)
        {
            if (e == "Return")
            {
                this.Cursor = System.Windows.Input.Cursors.Wait;
                Byte[] Name = System.Text.Encoding.Unicode.GetBytes(ProTextBox.Text);
                EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 208] = (byte)Name.Length;
                for (int i = 0; i < Name.Length; i++)
                    EEPROM.EEPROMAddress.ProfileData[208 + ProfileLength * MainPage.Define.NowProfile + 1 + i] = Name[i];
                // With an entry selected, its file is read, written back under the typed name and
                // the old file deleted; with none, a fresh file image is built from the current
                // profile as in WriteProfileData.
                if (ProfileList.SelectedIndex > -1)
                {
                    Byte[] Buffer = File.ReadAllBytes(MainPage.Define.ProfileFolder + ((System.Windows.Controls.ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                    Buffer[209] = (byte)Name.Length;
                    for (int i = 0; i < Name.Length; i++)
                        Buffer[i + 1 + 208] = Name[i];
                    File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + ".pf", Buffer);
                    File.Delete(MainPage.Define.ProfileFolder + ((System.Windows.Controls.ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                    ProfileList.SelectedIndex = -1;
                }
                else
                {
                    Byte[] Buffer = new byte[3328];
                    for (int i = 0; i < ProfileLength; i++)
                        Buffer[i] = EEPROM.EEPROMAddress.ProfileData[i + ProfileLength * MainPage.Define.NowProfile];
                    for (int i = 0; i < 3072; i++)
                        Buffer[i + ProfileLength] = EEPROM.EEPROMAddress.ProfileData[i + 1280 + 3072 * MainPage.Define.NowProfile];
                    File.WriteAllBytes(MainPage.Define.ProfileFolder + ProTextBox.Text + ".pf", Buffer);
                }
                WriteProfileData(ApplyB, false);

                ListProfile();

                // Selects the entry for the new name; a changed index raises
                // ProfileList_SelectionChanged, which loads that file and writes it to the device.
                for (int i = 0; ProfileList.Items.Count > i; i++)
                {
                    if (((System.Windows.Controls.ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text.ToString())
                    {
                        windowactive = false;
                        ProfileList.SelectedIndex = i;
                        windowactive = true;
                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                        return;
                    }
                    if (ProfileList.Items.Count == (i + 1))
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
        /// Strips characters not allowed in Windows file names, because the text becomes a file
        /// name. Only the first kind found is removed per call, but assigning Text raises
        /// TextChanged again, so the nested calls remove the rest. Example: "a/b:c" loses the
        /// slash, the nested call removes the colon, leaving "abc".
        /// </summary>
        private void ProTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            System.Windows.Controls.TextBox ctl = (System.Windows.Controls.TextBox)sender;
            if (ctl.Text.Contains(@"\"))
            {
                ctl.Text = ctl.Text.Replace(@"\", @"");
            }
            else if (ctl.Text.Contains("/"))
            {
                ctl.Text = ctl.Text.Replace("/", "");
            }
            else if (ctl.Text.Contains(":"))
            {
                ctl.Text = ctl.Text.Replace(":", "");
            }
            else if (ctl.Text.Contains("*"))
            {
                ctl.Text = ctl.Text.Replace("*", "");
            }
            else if (ctl.Text.Contains("?"))
            {
                ctl.Text = ctl.Text.Replace("?", "");
            }
            else if (ctl.Text.Contains('"'))
            {
                char quoteMark = '"';
                ctl.Text = ctl.Text.Replace(quoteMark.ToString(), "");
            }
            else if (ctl.Text.Contains("<"))
            {
                ctl.Text = ctl.Text.Replace("<", "");
            }
            else if (ctl.Text.Contains(">"))
            {
                ctl.Text = ctl.Text.Replace(">", "");
            }
            else if (ctl.Text.Contains("|"))
            {
                ctl.Text = ctl.Text.Replace("|", "");
            }
            // Fifteen or more characters are cut to 14, which keeps the stored name at 28 bytes at
            // most; the caret then moves to the end.
            if (ctl.Text.Length >= 15)
                ctl.Text = ctl.Text.Substring(0, 14);
            ctl.Select(ctl.Text.Length, 0);
        }

        /// <summary>
        /// Loads the selected file into the current profile and writes it to the device. Nothing
        /// happens with no selection or while LIMG is enabled, that is, during the device read.
        /// </summary>
        private void ProfileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ProfileList.SelectedIndex > -1 && LIMG.IsEnabled == false)
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                // ProTextBox takes the entry's Content, while the file is opened through its
                // ToolTip, the full relative name.
                ProfileList.ToolTip = ((System.Windows.Controls.ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).Content;
                ProTextBox.Text = ProfileList.ToolTip.ToString();
                ProTextBox.ToolTip = ProfileList.ToolTip.ToString();
                Byte[] Buffer = File.ReadAllBytes(MainPage.Define.ProfileFolder + ((System.Windows.Controls.ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                Byte[] Profile_Name = System.Text.Encoding.Unicode.GetBytes(ProTextBox.Text);
                EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + 209] = (byte)Profile_Name.Length;
                // The first 256 file bytes replace the whole profile block, name field included.
                for (int i = 0; ProfileLength > i; i++)
                {
                    EEPROM.EEPROMAddress.ProfileData[ProfileLength * MainPage.Define.NowProfile + i] = Buffer[i];
                }
                // The 3072 macro bytes go into this profile's twelve slots only when the file's
                // last byte is 0xFF; otherwise the current macros stay.
                if (Buffer[Buffer.Length - 1] == 0xff)
                {
                    for (int i = 0; i < 3072; i++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[i + 1280 + 3072 * MainPage.Define.NowProfile] = Buffer[i + ProfileLength];
                    }
                }
                // Detached during the write because WriteProfileData ends with ListProfile, whose
                // reselection would otherwise call this handler again and rewrite the same file.
                ProfileList.SelectionChanged -= new SelectionChangedEventHandler(ProfileList_SelectionChanged);
                WriteProfileData(ApplyB, false);
                ProfileList.SelectionChanged += new SelectionChangedEventHandler(ProfileList_SelectionChanged);
                ShowDeviceSetting();
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        private void MacroP_MouseEnter(object sender, MouseEventArgs e)
        {
            // Red while hovered, white again on leave.
            MacroP.Foreground = System.Windows.Media.Brushes.Red;
        }

        private void MacroP_MouseLeave(object sender, MouseEventArgs e)
        {
            MacroP.Foreground = System.Windows.Media.Brushes.White;
        }

        private void MacroP_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MacroP.Foreground = System.Windows.Media.Brushes.Red;
            // Opens the macro editor as an owned window through ShowWindow.
            MainPage.Functions.ShowWindow(new MacroPage(), this);
        }

        /// <summary>
        /// Stores TRUE as Profile0LinkON to Profile4LinkON for NowProfile, the value
        /// ShowDeviceSetting reads back. Each key level is created before it is opened for writing.
        /// </summary>
        private void LinkB_Checked(object sender, RoutedEventArgs e)
        {
            RegistryKey objKey = null;
            objKey = Registry.CurrentUser;
            objKey = objKey.OpenSubKey("Software", true);
            objKey = objKey.CreateSubKey("PelbeRex");
            objKey = Registry.CurrentUser;
            objKey = objKey.OpenSubKey("Software", true);
            objKey = objKey.OpenSubKey("PelbeRex", true);
            objKey = objKey.CreateSubKey("GAMING MOUSE");

            objKey = Registry.CurrentUser;
            objKey = objKey.OpenSubKey("Software", true);
            objKey = objKey.OpenSubKey("PelbeRex", true);
            objKey = objKey.OpenSubKey("GAMING MOUSE", true);
            objKey = objKey.CreateSubKey(MainPage.Define.ModelName);

            objKey = Registry.CurrentUser;
            objKey = objKey.OpenSubKey("Software", true);
            objKey = objKey.OpenSubKey("PelbeRex", true);
            objKey = objKey.OpenSubKey("GAMING MOUSE", true);
            objKey = objKey.OpenSubKey(MainPage.Define.ModelName, true);
            switch (MainPage.Define.NowProfile)
            {
                case 0:
                    {
                        objKey.SetValue("Profile0LinkON", "TRUE");
                        break;
                    }
                case 1:
                    {
                        objKey.SetValue("Profile1LinkON", "TRUE");
                        break;
                    }
                case 2:
                    {
                        objKey.SetValue("Profile2LinkON", "TRUE");
                        break;
                    }
                case 3:
                    {
                        objKey.SetValue("Profile3LinkON", "TRUE");
                        break;
                    }
                case 4:
                    {
                        objKey.SetValue("Profile4LinkON", "TRUE");
                        break;
                    }
            }
        }

        /// <summary>
        /// Counterpart of LinkB_Checked that stores FALSE for the current profile.
        /// </summary>
        private void LinkB_Unchecked(object sender, RoutedEventArgs e)
        {
            RegistryKey objKey = null;
            objKey = Registry.CurrentUser;
            objKey = objKey.OpenSubKey("Software", true);
            objKey = objKey.CreateSubKey("PelbeRex");
            objKey = Registry.CurrentUser;
            objKey = objKey.OpenSubKey("Software", true);
            objKey = objKey.OpenSubKey("PelbeRex", true);
            objKey = objKey.CreateSubKey("GAMING MOUSE");

            objKey = Registry.CurrentUser;
            objKey = objKey.OpenSubKey("Software", true);
            objKey = objKey.OpenSubKey("PelbeRex", true);
            objKey = objKey.OpenSubKey("GAMING MOUSE", true);
            objKey = objKey.CreateSubKey(MainPage.Define.ModelName);

            objKey = Registry.CurrentUser;
            objKey = objKey.OpenSubKey("Software", true);
            objKey = objKey.OpenSubKey("PelbeRex", true);
            objKey = objKey.OpenSubKey("GAMING MOUSE", true);
            objKey = objKey.OpenSubKey(MainPage.Define.ModelName, true);
            switch (MainPage.Define.NowProfile)
            {
                case 0:
                    {
                        objKey.SetValue("Profile0LinkON", "FALSE");
                        break;
                    }
                case 1:
                    {
                        objKey.SetValue("Profile1LinkON", "FALSE");
                        break;
                    }
                case 2:
                    {
                        objKey.SetValue("Profile2LinkON", "FALSE");
                        break;
                    }
                case 3:
                    {
                        objKey.SetValue("Profile3LinkON", "FALSE");
                        break;
                    }
                case 4:
                    {
                        objKey.SetValue("Profile4LinkON", "FALSE");
                        break;
                    }
            }
        }

        /// <summary>
        /// Dims the window to MainPage.Define.Opacity while it owns another window;
        /// Window_Activated restores it.
        /// </summary>
        private void Window_Deactivated(object sender, EventArgs e)
        {
            if (OwnedWindows.Count > 0)
                this.Opacity = MainPage.Define.Opacity;
        }

        /// <summary>
        /// Aborts the worker if it is still exactly in the Running state once the window has
        /// closed.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (ReadWriteThread != null && ReadWriteThread.ThreadState == System.Threading.ThreadState.Running)
                ReadWriteThread.Abort();
        }

        private void Lan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The language in force before the switch is kept so ReturnToolTipMultiLanEX and
            // SetTextEX can translate texts from it to the new one. Indexes 0 to 13 each select
            // one language number; any other index, such as -1 during the round trip in
            // Setting_MouseLeftButtonUp, selects nothing but still reruns the text updates.
            int previousLanguage = MainPage.Language.LanguageReturn();
            switch (Lan.SelectedIndex)
            {
                case 0: { MainPage.Language.LanguageSelect(1033, false); break; }
                case 1: { MainPage.Language.LanguageSelect(1049, false); break; }
                case 2: { MainPage.Language.LanguageSelect(1031, false); break; }
                case 3: { MainPage.Language.LanguageSelect(1036, false); break; }
                case 4: { MainPage.Language.LanguageSelect(3082, false); break; }
                case 5: { MainPage.Language.LanguageSelect(1029, false); break; }
                case 6: { MainPage.Language.LanguageSelect(1045, false); break; }
                case 7: { MainPage.Language.LanguageSelect(1054, false); break; }
                case 8: { MainPage.Language.LanguageSelect(1055, false); break; }
                case 9: { MainPage.Language.LanguageSelect(2070, false); break; }
                case 10: { MainPage.Language.LanguageSelect(1028, false); break; }
                case 11: { MainPage.Language.LanguageSelect(2052, false); break; }
                case 12: { MainPage.Language.LanguageSelect(1041, false); break; }
                case 13: { MainPage.Language.LanguageSelect(1042, false); break; }
            }
            // Texts shown by MainWindow are translated too, not only the controls under MainG.
            MainWindow.OSD.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.OSD.Text, previousLanguage);
            MainWindow.AppStart.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.AppStart.Text, previousLanguage);
            MainWindow.Exit.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Exit.Text, previousLanguage);
            MainWindow.Web.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Web.Text, previousLanguage);
            MainPage.Language.SetTextEX(MainG.Children, previousLanguage);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button button = (System.Windows.Controls.Button)sender;
            switch (button.Name)
            {
                // The FP button starts the helper executable from a subfolder of the startup path,
                // with that subfolder as working directory, only when P is null.
                // EnableRaisingEvents is needed for Process.Exited to fire, and Process_Exited
                // clears P so a later click can start it again.
                case "FP": { if (P == null) { P = new Process(); ProcessStartInfo startInfo = new ProcessStartInfo(); startInfo.FileName = System.Windows.Forms.Application.StartupPath + @"\PLUS+\PelbeRex PLUS+.exe"; startInfo.WorkingDirectory = System.Windows.Forms.Application.StartupPath + @"\PLUS+\"; startInfo.CreateNoWindow = true; P.EnableRaisingEvents = true; P.StartInfo = startInfo; P.Exited += Process_Exited; P.Start(); } break; }
            }
        }

        private void Process_Exited(object sender, EventArgs e)
        {
            // Releases the process object and clears P. Exited can arrive on a worker thread; this
            // handler touches nothing but P.
            P.Close();
            P = null;
        }
    }
}
