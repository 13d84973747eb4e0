using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Text;

namespace PritaTix.WindowControl.VOLOS
{
    // VOLOS shares VENTUS Z's 256-byte profile record, level byte 6 and DPI encoding.
    using Performace = PritaTix.WindowControl.VENTUSZ.Performace;
    /// <summary>
    /// VOLOS.xaml 的互動邏輯
    /// </summary>
    public partial class VOLOS : Window
    {
        /// <summary>
        /// Worker thread that runs LoadProfileData. LIMG_Tick reads its ThreadState on every tick
        /// to decide between animating and finishing, and both closing handlers abort it while it
        /// is Running. ReadP replaces it each time it is called.
        /// </summary>
        Thread ReadWriteThread;
        /// <summary>
        /// Frame index for the loading animation, kept in the range 0 to 11. ReadP resets it to 0
        /// and LIMG_Tick advances it once per tick while the worker is running.
        /// </summary>
        int Conuter;

        /// <summary>
        /// Sets the language box to the index the shared settings report, then hands every child of
        /// the main grid to the shared routine that applies the strings. The constructor calls it
        /// right after InitializeComponent and before any device access.
        /// </summary>
        void PathUIString()
        {
            Lan.SelectedIndex = MainPage.Functions.LanNumberReturn();
            MainPage.Functions.PathUIString(MainG.Children);
        }

        //888解區段記憶體定義

        private int[] B1Byte = { 54, 55, 56, 57, 58 }; //指向區段
        /// <summary>
        /// Each BnByte array lists five consecutive offsets inside one 256-byte profile record,
        /// which form the slot for one button. Slot k starts at 54 + 5k, so B1 covers 54 to 58 and
        /// B19 ends at 148. Readers add NowProfile * 256: for profile 3, the first byte of B2 is 59
        /// + 768 = 827. MButtomLeftButtonUp walks all 19 slots from B1Byte with a stride of 5, so
        /// the slots have to stay contiguous.
        /// </summary>
        private int[] B2Byte = { 59, 60, 61, 62, 63 }; //指向區段
        private int[] B3Byte = { 64, 65, 66, 67, 68 }; //指向區段
        private int[] B4Byte = { 69, 70, 71, 72, 73 }; //指向區段
        private int[] B5Byte = { 74, 75, 76, 77, 78 }; //指向區段
        private int[] B6Byte = { 79, 80, 81, 82, 83 }; //指向區段
        private int[] B7Byte = { 84, 85, 86, 87, 88 }; //指向區段
        private int[] B8Byte = { 89, 90, 91, 92, 93 }; //指向區段
        private int[] B9Byte = { 94, 95, 96, 97, 98 }; //指向區段
        private int[] B10Byte = { 99, 100, 101, 102, 103 }; //指向區段
        private int[] B11Byte = { 104, 105, 106, 107, 108 }; //指向區段
        private int[] B12Byte = { 109, 110, 111, 112, 113 }; //指向區段
        private int[] B13Byte = { 114, 115, 116, 117, 118 }; //指向區段
        private int[] B14Byte = { 119, 120, 121, 122, 123 }; //指向區段
        private int[] B15Byte = { 124, 125, 126, 127, 128 }; //指向區段
        private int[] B16Byte = { 129, 130, 131, 132, 133 }; //指向區段
        private int[] B17Byte = { 134, 135, 136, 137, 138 }; //指向區段
        /// <summary>
        /// B18Byte and B19Byte feed the wheel labels WU and WD, which are passed to LoadKey with
        /// button numbers 17 and 18.
        /// </summary>
        private int[] B18Byte = { 139, 140, 141, 142, 143 }; //指向區段
        private int[] B19Byte = { 144, 145, 146, 147, 148 }; //指向區段


  

        public VOLOS()
        {
            // The order below matters. The model name and folders are set before any registry or
            // file access. The active profile is read before ReadP, so the finish step in
            // LIMG_Tick checks the right radio. LIMG starts only after ReadP has created the
            // worker, because the tick handler dereferences ReadWriteThread.
            InitializeComponent();
            // ModelName is the last level of the registry key path used by the link handlers, and
            // it is also passed to RunApp when a label is built.
            MainPage.Define.ModelName = "VOLOS";
            MainPage.Define.CommandDelay = 2;
            PathUIString();

            // Both buffers must exist before ReadP starts the worker that fills them.
            // ShowDeviceSetting also indexes them at NowProfile * 256 plus offsets up to
            // 0x0A00-based macro blocks.
            EEPROM.EEPROMAddress.ProfileData = new byte[391680];
            EEPROM.EEPROMAddress.ProfileDataTemp = new byte[391680];
            // Both folders sit under the user's Personal (documents) folder and end in a
            // backslash, so the code appends file names to them directly.
            MainPage.Define.MacroFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\PelbeRex\\GAMING MOUSE\\VOLOS\\Macro\\";
            MainPage.Define.ProfileFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\PelbeRex\\GAMING MOUSE\\VOLOS\\Profile\\";
            // CreateDirectory does nothing when the folder already exists. ListProfile calls
            // Directory.GetFiles on ProfileFolder, which throws if the folder is missing, so these
            // calls have to come first.
            Directory.CreateDirectory(MainPage.Define.ProfileFolder);
            Directory.CreateDirectory(MainPage.Define.MacroFolder);

            //CheckUI
            LIMG.Interval = new TimeSpan(0, 0,0, 0, 200);
            // The timer only polls. It fires every 200 ms on the UI thread, so its handler can
            // change controls directly. It is started further down, after the worker exists.
            LIMG.Tick += LIMG_Tick;

            // Sends a feature report in the same five-byte form the worker's read loop uses, here
            // with address bytes 0x19, 0x00. The reply read on the next line carries the active
            // profile in byte 5. Both calls run synchronously on the UI thread while the window is
            // being constructed.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, 0x19, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
            byte[] CommandAck = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);

            // Keeps only the low hex digit of reply byte 5: the byte is printed as two hex digits
            // and the second digit is parsed. For 0x13 the text is "13", and the digit "3" gives
            // profile 3. Results can range from 0 to 15, while the radio switches in this file
            // cover 0 to 9.
            MainPage.Define.NowProfile = Convert.ToByte(string.Format("{0:X2}", CommandAck[5]).Substring(1, 1), 16);

            // The window opens on the top view. Button_Click switches between the two grids.
            SideGrid.Visibility = Visibility.Hidden;
            TopGrid.Visibility = Visibility.Visible;

            // ReadP returns at once. The grid stays disabled until LIMG_Tick sees that the worker
            // has finished.
            ReadP(); //讀取資料

            // Started after ReadP so that LIMG_Tick never finds ReadWriteThread null.
            LIMG.Start();

            // ListProfile runs while the worker is still reading. It only touches files and the
            // list, not the buffers. When no entry matches the name box, it sets index -1 with the
            // selection handler attached, and that handler ignores -1.
            ListProfile();
        }
        //讀取資料
        void ReadP()
        {
            // The animation restarts at its first frame for each new read.
            Conuter = 0;

            // Any worker left from an earlier call is aborted before a new one is created, so two
            // read loops never fill the buffers at the same time.
            if (ReadWriteThread != null)
            {
                ReadWriteThread.Abort();
                ReadWriteThread = null;
            }
            // The worker fills the shared buffers off the UI thread. This Thread object is the one
            // LIMG_Tick polls.
            ReadWriteThread = new Thread(LoadProfileData);
            ReadWriteThread.Start();

            // Disabling the main grid blocks edits to ProfileData until the read ends; LIMG_Tick
            // enables it again.
            MainG.IsEnabled = false;
            Limg.Visibility = Visibility.Visible;
        }

        //讀取資料_程式
        void LoadProfileData()
        {
            // Reads 2560 bytes, one per request. Each pass sends the read-form report with a
            // two-byte address, reads the reply and keeps byte 5. The same value goes into the
            // same index of ProfileData and ProfileDataTemp, so both buffers start out equal and
            // WriteProfileData finds nothing to send. This loop fills indexes 0 to 2559 only; the
            // macro blocks LoadKey reads from 0x0A00 onward are outside it.
            byte[] CommandAck = new byte[9];
            for (int i = 0; i < 2560; ++i)
            {
                // The address is i + 256, sent as low byte then high byte. For i = 0 the bytes are
                // 0x00, 0x01 (address 256); for i = 2559 they are 0xFF, 0x0A (address 2815).
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, (byte)((i + 256) % 256), (byte)((i + 256) / 256), 0x00 }, MainPage.Define.MouseDevice, 9);
                CommandAck = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                EEPROM.EEPROMAddress.ProfileData[i] = CommandAck[5];
                EEPROM.EEPROMAddress.ProfileDataTemp[i] = CommandAck[5];
            }
            // The worker aborts itself after the last byte. LIMG_Tick treats both Aborted and
            // Stopped as finished, so either end state releases the UI.
            ReadWriteThread.Abort();
        }

        /// <summary>
        /// A DispatcherTimer raises Tick on the UI thread, which is why LIMG_Tick can set images
        /// and enable controls without dispatching.
        /// </summary>
        DispatcherTimer LIMG = new DispatcherTimer();

        //Load image
        private void LIMG_Tick(object sender, EventArgs e)
        {
            // ThreadState is compared for exact equality. Running animates and returns, and
            // Aborted or Stopped runs the finish step. Any other state, such as Unstarted or
            // AbortRequested, matches neither branch and only reaches the two lines at the end
            // that disable Apply and OK, so the next tick tests the state again.
            if (ReadWriteThread.ThreadState == ThreadState.Running) //如果確定正在執行中，就會啟動動畫
            {
                // Frames Load_1 to Load_12 follow Conuter values 0 to 11. At 11 the counter is set
                // to -1, so the increment below brings it back to 0. That gives a 12-frame loop
                // lasting 2.4 seconds at 200 ms per tick.
                switch (Conuter)
                {
                    case 0:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_1.png"));
                        break;
                    case 1:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_2.png"));
                        break;
                    case 2:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_3.png"));
                        break;
                    case 3:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_4.png"));
                        break;
                    case 4:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_5.png"));
                        break;
                    case 5:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_6.png"));
                        break;
                    case 6:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_7.png"));
                        break;
                    case 7:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_8.png"));
                        break;
                    case 8:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_9.png"));
                        break;
                    case 9:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_10.png"));
                        break;
                    case 10:
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_11.png"));
                        break;
                    case 11:
                        Conuter = -1;
                        MainPage.LabelSet.BackGround(Limg, new Uri("pack://application:,,,/Resources/Load_12.png"));
                        break;
                }

                Conuter++;
                return;
            }
            else if (ReadWriteThread.ThreadState == ThreadState.Aborted | ReadWriteThread.ThreadState == ThreadState.Stopped)
            {
                // The timer is stopped first, so the finish step runs only once.
                LIMG.Stop();
                // Checks the radio for the profile read in the constructor. If that radio was not
                // already checked, this raises Profile1B_Checked, which, with Apply disabled,
                // sends the profile switch and draws the button labels from the freshly read
                // buffer. A NowProfile above 9 checks no radio.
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
                    case 5:
                        Profile6B.IsChecked = true;
                        break;
                    case 6:
                        Profile7B.IsChecked = true;
                        break;
                    case 7:
                        Profile8B.IsChecked = true;
                        break;
                    case 8:
                        Profile9B.IsChecked = true;
                        break;
                    case 9:
                        Profile10B.IsChecked = true;
                        break;
                }
                //始動按鈕

                Limg.Source = null;
                // Hides the animation and enables the grid that ReadP disabled.
                Limg.Visibility = Visibility.Hidden;
                MainG.IsEnabled = true;

                // Selects the file entry whose displayed name equals the profile name box. If none
                // matches, the list is left with no selection. The override cursor is reset only
                // on a match. The file is not loaded: VOLOS keeps no settings in its .pf files.
                for (int i = 0; ProfileList.Items.Count > i; i++)
                {
                    if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text.ToString())
                    {
                        ProfileList.SelectionChanged -= new SelectionChangedEventHandler(ProfileList_SelectionChanged);
                        ProfileList.SelectedIndex = i;
                        ProfileList.SelectionChanged += new SelectionChangedEventHandler(ProfileList_SelectionChanged);
                        // A matching entry also leaves Apply and OK disabled and returns early, so
                        // the final two lines of the method are skipped.
                        ApplyB.IsEnabled = false;
                        OKB.IsEnabled = false;
                        Mouse.OverrideCursor = Cursors.Arrow;
                        return;
                    }
                    else if (ProfileList.Items.Count == i + 1)
                    {
                        ProfileList.SelectedIndex = -1;
                    }
                }
            }

            // These lines are reached after the finish step when no list entry matched the name
            // box, and on ticks where the worker state matched neither branch.
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;
        }

        private void ListProfile()
        {
            // Clearing empties the selection. Any SelectionChanged this raises carries index -1,
            // which ProfileList_SelectionChanged ignores.
            ProfileList.Items.Clear();

            // AllDirectories includes subfolders, so an entry's name can keep a relative folder,
            // such as "Game\Fast".
            string[] Folderfiles = System.IO.Directory.GetFiles(MainPage.Define.ProfileFolder, "*.pf", System.IO.SearchOption.AllDirectories);

            // When the folder is empty, a file named "Default" is created from the embedded
            // template. The list then has at least one entry unless that creation fails.
            if (Folderfiles.Length == 0)
            {
                //NewFile
                NewFile(".pf", Properties.Resources.Default, MainPage.Define.ProfileFolder, "Default", "");
            }
            // The folder is scanned again so the file just created is listed.
            Folderfiles = System.IO.Directory.GetFiles(MainPage.Define.ProfileFolder, "*.pf", System.IO.SearchOption.AllDirectories);
            for (int i = 0; Folderfiles.Length > i; i++) //更新遊戲檔案
            {
                ComboBoxItem TOnITEM = new ComboBoxItem();
                TOnITEM.VerticalAlignment = VerticalAlignment.Stretch;
                TOnITEM.HorizontalAlignment = HorizontalAlignment.Stretch;
                TOnITEM.Width = 190;
                TOnITEM.Height = 25;
                TOnITEM.MaxWidth = 190;
                // MinHeight is assigned twice, and the later value, 25, is the one kept, so each
                // item is fixed at 190 by 25.
                TOnITEM.MinHeight = 190;
                TOnITEM.MaxHeight = 25;
                TOnITEM.MinHeight = 25;
                TOnITEM.Style = (Style)TryFindResource("TtComboBoxItemII");
                TOnITEM.FontSize = 14;

                // Doubled backslashes are collapsed before the folder prefix is stripped, and then
                // ".pf" is removed, so "...\Profile\Game\Fast.pf" becomes "Game\Fast". Content is
                // cut to 28 characters for display, while ToolTip keeps the full relative name.
                // File operations in this window rebuild paths from ToolTip, while name matching
                // compares Content.
                TOnITEM.Content = MainPage.Functions.SmallerString(Folderfiles[i].Replace(@"\\", @"\").Replace(MainPage.Define.ProfileFolder, "").Replace(".pf", ""), 28);
                TOnITEM.ToolTip = Folderfiles[i].Replace(@"\\", @"\").Replace(MainPage.Define.ProfileFolder, "").Replace(".pf", "");
                ProfileList.Items.Add(TOnITEM);
                TOnITEM = null;
            }
            // Only an entry whose displayed name equals the name box is selected, without loading
            // it. Otherwise there is no selection.
            for (int i = 0; ProfileList.Items.Count > i; i++)
            {
                if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text.ToString())
                {
                    ProfileList.SelectionChanged -= new SelectionChangedEventHandler(ProfileList_SelectionChanged);
                    ProfileList.SelectedIndex = i;
                    ProfileList.SelectionChanged += new SelectionChangedEventHandler(ProfileList_SelectionChanged);
                    return;
                }
                else if (ProfileList.Items.Count == i + 1)
                {
                    ProfileList.SelectedIndex = -1;
                }
            }
        }
        /// <summary>
        /// Re-checks the radio for NowProfile. Each case writes back the value it matched, so
        /// NowProfile itself does not change. Profile1BT_Checked calls this after sending a new
        /// enable mask; if the radio is already checked, no Checked event is raised and nothing is
        /// sent again. Values above 9 do nothing.
        /// </summary>
        private void switchProfile()
        {
            switch (MainPage.Define.NowProfile)
            {
                case 0:
                    MainPage.Define.NowProfile = 0;
                    Profile1B.IsChecked = true;
                    break;
                case 1:
                    MainPage.Define.NowProfile = 1;
                    Profile2B.IsChecked = true;
                    break;
                case 2:
                    MainPage.Define.NowProfile = 2;
                    Profile3B.IsChecked = true;
                    break;
                case 3:
                    MainPage.Define.NowProfile = 3;
                    Profile4B.IsChecked = true;
                    break;
                case 4:
                    MainPage.Define.NowProfile = 4;
                    Profile5B.IsChecked = true;
                    break;
                case 5:
                    MainPage.Define.NowProfile = 5;
                    Profile6B.IsChecked = true;
                    break;
                case 6:
                    MainPage.Define.NowProfile = 6;
                    Profile7B.IsChecked = true;
                    break;
                case 7:
                    MainPage.Define.NowProfile = 7;
                    Profile8B.IsChecked = true;
                    break;
                case 8:
                    MainPage.Define.NowProfile = 8;
                    Profile9B.IsChecked = true;
                    break;
                case 9:
                    MainPage.Define.NowProfile = 9;
                    Profile10B.IsChecked = true;
                    break;
            }
        }

        //顯示裝置設定
        private void ShowDeviceSetting()
        {

            #region 顯示151參數

            //顯示反饋頻率
            if (EEPROM.EEPROMAddress.ProfileData[38 + MainPage.Define.NowProfile * 256] < 3)
            {
                // The four bytes at profile offsets 38, 42, 46 and 50 hold the mode. A value below
                // 3 at offset 38 means normal; all four equal to 3 means battle. Any other mix
                // checks neither radio. The radios are set with BattleB_Checked detached, so
                // showing stored data neither rewrites nor sends the zone modes.
                NormalB.Checked -= new RoutedEventHandler(BattleB_Checked);
                NormalB.IsChecked = true;
                NormalB.Checked += new RoutedEventHandler(BattleB_Checked);
            }

            else if ((EEPROM.EEPROMAddress.ProfileData[38 + MainPage.Define.NowProfile * 256] == 3) &&
                (EEPROM.EEPROMAddress.ProfileData[42 + MainPage.Define.NowProfile * 256] == 3) &&
                (EEPROM.EEPROMAddress.ProfileData[46 + MainPage.Define.NowProfile * 256] == 3) &&
                (EEPROM.EEPROMAddress.ProfileData[50 + MainPage.Define.NowProfile * 256] == 3))
            {
                // When neither condition holds, neither radio is set here, so the radio left
                // checked from the previous profile stays checked.
                BattleB.Checked -= new RoutedEventHandler(BattleB_Checked);
                BattleB.IsChecked = true;
                BattleB.Checked += new RoutedEventHandler(BattleB_Checked);
            }
            #endregion

            #region 顯示程式位置
            // The four blocks below build the key path one level at a time. Each CreateSubKey
            // creates a missing level or opens the existing one, and the last chain opens the
            // model key for writing. The path is the current user's Software key, a vendor subkey,
            // "GAMING MOUSE" and ModelName. OpenSubKey returns null for a missing key, so a null
            // at any level ends in NullReferenceException, which the catch below also handles.
            try
            {
                RegistryKey aKey = Registry.CurrentUser;
                aKey = aKey.OpenSubKey("Software", true);
                aKey = aKey.CreateSubKey("PelbeRex");

                aKey = Registry.CurrentUser;
                aKey = aKey.OpenSubKey("Software", true);
                aKey = aKey.OpenSubKey("PelbeRex", true);
                aKey = aKey.CreateSubKey("GAMING MOUSE");

                aKey = Registry.CurrentUser;
                aKey = aKey.OpenSubKey("Software", true);
                aKey = aKey.OpenSubKey("PelbeRex", true);
                aKey = aKey.OpenSubKey("GAMING MOUSE", true);
                aKey = aKey.CreateSubKey(MainPage.Define.ModelName);

                aKey = Registry.CurrentUser;
                aKey = aKey.OpenSubKey("Software", true);
                aKey = aKey.OpenSubKey("PelbeRex", true);
                aKey = aKey.OpenSubKey("GAMING MOUSE", true);
                aKey = aKey.OpenSubKey(MainPage.Define.ModelName, true);

                // The value name carries NowProfile as a digit, from Profile0LinkON to
                // Profile9LinkON, and only the exact string "TRUE" counts as linked. A NowProfile
                // above 9 matches no case and leaves LinkB as it was.
                switch (MainPage.Define.NowProfile)
                {
                    case 0:
                        // A missing value makes GetValue return null, and ToString then throws
                        // NullReferenceException. That is a SystemException, so the catch below
                        // treats a missing value as "not linked". Setting LinkB raises
                        // LinkB_Checked or LinkB_Unchecked, which writes the value back.
                        if (aKey.GetValue("Profile0LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 1:
                        if (aKey.GetValue("Profile1LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 2:
                        if (aKey.GetValue("Profile2LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 3:
                        if (aKey.GetValue("Profile3LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 4:
                        if (aKey.GetValue("Profile4LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 5:
                        if (aKey.GetValue("Profile5LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 6:
                        if (aKey.GetValue("Profile6LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 7:
                        if (aKey.GetValue("Profile7LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 8:
                        if (aKey.GetValue("Profile8LinkON").ToString() == "TRUE")
                        {
                            LinkB.IsChecked = true;
                        }
                        else
                        {
                            LinkB.IsChecked = false;
                        }
                        break;
                    case 9:
                        if (aKey.GetValue("Profile9LinkON").ToString() == "TRUE")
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
                // Any SystemException from the key chain, including access errors, shows the
                // profile as not linked.
                LinkB.IsChecked = false;
            }

            #endregion

            // Each label's text comes from LoadKey, given the five slot bytes of the current
            // record and the button number. For B1 in profile 2 those are ProfileData[566] to
            // [570]. The tooltip repeats the label so that long names can still be read. Because
            // this method runs after every editor and profile change, the labels are rebuilt from
            // ProfileData each time, not read back from the device.
            B1.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B1Byte[0] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B1Byte[1] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B1Byte[2] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B1Byte[3] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B1Byte[4] + (MainPage.Define.NowProfile * 256)],0);
            B1.ToolTip = B1.Content;
            B2.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B2Byte[0] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B2Byte[1] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B2Byte[2] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B2Byte[3] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B2Byte[4] + (MainPage.Define.NowProfile * 256)],1);
            B2.ToolTip = B2.Content;
            B3.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B3Byte[0] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B3Byte[1] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B3Byte[2] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B3Byte[3] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B3Byte[4] + (MainPage.Define.NowProfile * 256)],2);
            B3.ToolTip = B3.Content;
            B4.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B4Byte[0] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B4Byte[1] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B4Byte[2] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B4Byte[3] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B4Byte[4] + (MainPage.Define.NowProfile * 256)],3);
            B4.ToolTip = B4.Content;
            B5.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B5Byte[0] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B5Byte[1] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B5Byte[2] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B5Byte[3] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B5Byte[4] + (MainPage.Define.NowProfile * 256)],4);
            B5.ToolTip = B5.Content;
            B6.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B6Byte[0] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B6Byte[1] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B6Byte[2] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B6Byte[3] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B6Byte[4] + (MainPage.Define.NowProfile * 256)], 5);
            B6.ToolTip = B6.Content;
            B7.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B7Byte[0] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B7Byte[1] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B7Byte[2] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B7Byte[3] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B7Byte[4] + (MainPage.Define.NowProfile * 256)], 6);
            B7.ToolTip = B7.Content;
            B8.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B8Byte[0] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B8Byte[1] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B8Byte[2] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B8Byte[3] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B8Byte[4] + (MainPage.Define.NowProfile * 256)], 7);
            B8.ToolTip = B8.Content;
            B9.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B9Byte[0] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B9Byte[1] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B9Byte[2] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B9Byte[3] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B9Byte[4] + (MainPage.Define.NowProfile * 256)], 8);
            B9.ToolTip = B9.Content;
            B10.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B10Byte[0] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B10Byte[1] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B10Byte[2] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B10Byte[3] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B10Byte[4] + (MainPage.Define.NowProfile * 256)], 9);
            B10.ToolTip = B10.Content;
            B11.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B11Byte[0] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B11Byte[1] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B11Byte[2] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B11Byte[3] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B11Byte[4] + (MainPage.Define.NowProfile * 256)], 10);
            B11.ToolTip = B11.Content;
            B12.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B12Byte[0] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B12Byte[1] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B12Byte[2] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B12Byte[3] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B12Byte[4] + (MainPage.Define.NowProfile * 256)], 11);
            B12.ToolTip = B12.Content;
            B13.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B13Byte[0] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B13Byte[1] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B13Byte[2] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B13Byte[3] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B13Byte[4] + (MainPage.Define.NowProfile * 256)], 12);
            B13.ToolTip = B13.Content;
            B14.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B14Byte[0] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B14Byte[1] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B14Byte[2] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B14Byte[3] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B14Byte[4] + (MainPage.Define.NowProfile * 256)], 13);
            B14.ToolTip = B14.Content;
            // WU reads B18Byte and passes 17, and WD reads B19Byte and passes 18. These match the
            // numbers MButtomLeftButtonUp gives the editor for the two wheel labels.
            WU.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B18Byte[0] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B18Byte[1] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B18Byte[2] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B18Byte[3] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B18Byte[4] + (MainPage.Define.NowProfile * 256)],17);
            WU.ToolTip = WU.Content;
            WD.Content = LoadKey(EEPROM.EEPROMAddress.ProfileData[B19Byte[0] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B19Byte[1] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B19Byte[2] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B19Byte[3] + (MainPage.Define.NowProfile * 256)], EEPROM.EEPROMAddress.ProfileData[B19Byte[4] + (MainPage.Define.NowProfile * 256)], 18);
            WD.ToolTip = WD.Content;

            // The three tooltips are set again on every redraw, so a language change shows up
            // after the next redraw.
            ApplyB.ToolTip = MainPage.Language.Text068;
            CancelB.ToolTip = MainPage.Language.Text161;
            OKB.ToolTip = MainPage.Language.Text067;
        }

        private string LoadKey(byte Data1, byte Data2, byte Data3, byte Data4, byte Data5, int ButtonNum)
        {
            // Builds a label from one five-byte slot. Data1 picks the function group, and Data2
            // and Data3 refine it; Data4 and Data5 are not read in this method. ButtonNum,
            // together with NowProfile, locates the macro block or the RunApp entry for the slot.
            // A known group with an unknown sub-code returns this empty string, and an unknown
            // Data1 returns the translated "Disable".
            string SendToB = "";

            #region 功能集合
            switch (Data1)
            {
                case 0x00: //捲動

                    // Data2 values 0 and 1 name the two scroll directions; any other value leaves
                    // the label empty.
                    switch (Data2)
                    {
                        case 0x00:
                            SendToB = MainPage.Language.ReturnToolTipMultiLan("Scroll Up");
                            break;
                        case 0x01:
                            SendToB = MainPage.Language.ReturnToolTipMultiLan("Scroll Down");
                            break;

                        default:
                            break;
                    }

                    break;

                case 0x01: //滑鼠

                    // Here Data2 is a single bit. Each listed bit has its own label, and any other
                    // value, including a mix of bits, gives an empty label.
                    switch (Data2)
                    {
                        case 0x01:
                            SendToB = MainPage.Language.ReturnToolTipMultiLan("Click");
                            break;
                        case 0x02:
                            SendToB = MainPage.Language.ReturnToolTipMultiLan("Right Button");
                            break;
                        case 0x04:
                            SendToB = MainPage.Language.ReturnToolTipMultiLan("Scroll Button");
                            break;
                        case 0x08:
                            SendToB = MainPage.Language.ReturnToolTipMultiLan("Backward");
                            break;
                        case 0x10:
                            SendToB = MainPage.Language.ReturnToolTipMultiLan("Forward");
                            break;

                        default:
                            break;
                    }

                    break;

                case 0x02: //組合鍵

                    // Data2 is again a single bit. With Data2 at 0, the key in Data3 is named from
                    // the shared key table. The other single-bit values map to table entries 112
                    // to 119, except that a few Data3 values under 0x01, 0x04 and 0x08 get their
                    // own names instead.
                    switch (Data2)
                    {
                        case 0x00:
                            //指向字典檔
                            if (Data3 == 0x3E) //網頁重新整理
                            {
                                SendToB = MainPage.Language.ReturnToolTipMultiLan("Web Browser refresh");
                            }
                            else
                            {
                                // The table's first column is passed through the translator here.
                                // The entries 112 to 119 below are shown exactly as the table
                                // holds them, without translation.
                                SendToB = MainPage.Language.ReturnToolTipMultiLan(MainPage.Macro.GetKeyData(Data3)[0]);
                            }
                            break;

                        case 0x01:
                            if (Data3 == 0x06)
                            {
                                SendToB = MainPage.Language.ReturnToolTipMultiLan("Copy");
                            }
                            else if (Data3 == 0x19)
                            {
                                SendToB = MainPage.Language.ReturnToolTipMultiLan("Paste");
                            }
                            else
                            {
                                SendToB = MainPage.Macro.GetKeyData(112)[0];
                            }
                            break;

                        case 0x02:
                            SendToB = MainPage.Macro.GetKeyData(113)[0];
                            break;

                        case 0x04:
                            if (Data3 == 0x4A)
                            {
                                SendToB = MainPage.Language.ReturnToolTipMultiLan("Web Browser Home");
                            }
                            else if (Data3 == 0x2B)
                            {
                                SendToB = MainPage.Language.ReturnToolTipMultiLan("Alt-Tab");
                            }
                            else
                            {
                                SendToB = MainPage.Macro.GetKeyData(114)[0];
                            }
                            break;

                        case 0x08:
                            if (Data3 == 0x07)
                            {
                                SendToB = MainPage.Language.ReturnToolTipMultiLan("Show Desktop");
                            }
                            else
                            {
                                SendToB = MainPage.Macro.GetKeyData(115)[0];
                            }
                            break;

                        case 0x10:
                            SendToB = MainPage.Macro.GetKeyData(116)[0];
                            break;

                        case 0x20:
                            SendToB = MainPage.Macro.GetKeyData(117)[0];
                            break;

                        case 0x40:
                            SendToB = MainPage.Macro.GetKeyData(118)[0];
                            break;

                        case 0x80:
                            SendToB = MainPage.Macro.GetKeyData(119)[0];
                            break;

                        default:
                            break;
                    }

                    break;

                case 0x03: //影音

                    // The media group switches on Data3 first and only then matches Data2, so a
                    // Data2 code counts only under its own Data3 value. For example, Data2 0x83
                    // under Data3 0 gives an empty label.
                    switch (Data3)
                    {
                        case 0x00:
                            switch (Data2)
                            {
                                case 0xEA:
                                    SendToB = MainPage.Language.ReturnToolTipMultiLan("Volume Down");
                                    break;
                                case 0xE9:
                                    SendToB = MainPage.Language.ReturnToolTipMultiLan("Volume Up");
                                    break;
                                case 0xB5:
                                    SendToB = MainPage.Language.ReturnToolTipMultiLan("Next Track");
                                    break;
                                case 0xB6:
                                    SendToB = MainPage.Language.ReturnToolTipMultiLan("Prev Track");
                                    break;
                                case 0xCD:
                                    SendToB = MainPage.Language.ReturnToolTipMultiLan("Play/ Pause");
                                    break;
                            }
                            break;
                        case 0x01:
                            if (Data2 == 0x83)
                            {
                                SendToB = MainPage.Language.ReturnToolTipMultiLan("Media Player");
                            }
                            break;
                        case 0x02:
                            if (Data2 == 0x23)
                            {
                                SendToB = MainPage.Language.ReturnToolTipMultiLan("Web Browser");
                            }
                            break;

                        default:
                            break;
                    }

                    break;

                // Double Click needs no sub-code, so the other bytes are not examined.
                case 0x04: //連按
                    SendToB = MainPage.Language.ReturnToolTipMultiLan("Double Click");
                    break;

                // Groups 0x05, 0x07, 0x08 and 0x11 to 0x14 produce an empty label.
                case 0x05:
                    break;
                case 0x06:
                    //宏指令


                    int Loa = EEPROM.EEPROMAddress.ProfileData[(0x0A00 + (0x0100 * ((12 * MainPage.Define.NowProfile) + ButtonNum))) + (0x0005)];
                    // The macro block for a button is at 0x0A00 + 0x0100 × (12 × profile +
                    // ButtonNum), past the ten profile records. Byte +5 holds the name length
                    // in bytes, and +6 starts 50 bytes of UTF-16 text. For profile 1, button 3:
                    // 0x0A00 + 0x0100 × 15 = 0x1900.
                    byte[] Mb = new byte[50];
                    for (int i = 0; i < 50; i++)
                    {
                        Mb[i] = EEPROM.EEPROMAddress.ProfileData[(0x0A00 + (0x0100 * ((12 * MainPage.Define.NowProfile) + ButtonNum))) + (0x0006) + i];
                    }

                    // Decodes all 50 bytes as UTF-16, which gives 25 characters, and keeps the
                    // first Loa / 2 of them. A length byte of 10 keeps five characters; an odd
                    // length such as 11 also keeps five, dropping the half character. A length
                    // byte of 52 or more makes Remove throw ArgumentOutOfRangeException, which
                    // this method does not catch.
                    SendToB = Encoding.Unicode.GetString(Mb).Remove((int)(Loa / 2));

                    break;
                case 0x07:
                    break;
                case 0x08:
                    break;

                case 0x09:
                    SendToB = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Up");
                    break;
                case 0x0A:
                    SendToB = MainPage.Language.ReturnToolTipMultiLan("Sensitivity-Down");
                    break;
                case 0x0B:
                    SendToB = MainPage.Language.ReturnToolTipMultiLan("Rotate [+]");
                    break;
                case 0x0C:
                    SendToB = MainPage.Language.ReturnToolTipMultiLan("Rotate [-]");
                    break;
                case 0x0D:
                    SendToB = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [+]");

                    break;
                case 0x0E:
                    SendToB = MainPage.Language.ReturnToolTipMultiLan("Profile Switch [-]");
                    break;
                case 0x0F:

                    // A launcher label comes from RunApp, keyed by profile, button and model;
                    // element [1] of its result is shown untranslated.
                    SendToB = MainPage.Functions.RunApp(MainPage.Define.NowProfile, ButtonNum, false, MainPage.Define.ModelName)[1];

                    break;
                case 0x10:
                    //暫時
                    SendToB = MainPage.Language.ReturnToolTipMultiLan("Temporary");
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
                    SendToB = MainPage.Language.ReturnToolTipMultiLan("On The Fly");
                    break;
                default:
                    // Every group value above 0x15 lands here and shows the translated "Disable".
                    SendToB = MainPage.Language.ReturnToolTipMultiLan("Disable");
                    break;
            }
            #endregion

            return SendToB;
        }







        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // 0xFF is WM_INPUT, the raw input message. Every other message falls through and
            // returns zero without setting handled, so normal processing continues.
            if (Msg == 0xFF)
            {
                // GetRawData replaces this array with its own. The code below reads data[0][2] as
                // the device handle, compares data[0][1] with 2, and formats data[3][0] as the
                // report value.
                ArrayList[] data = new ArrayList[4];
                data = MainPage.Functions.GetRawData(lParam);
                { uint pcbSize = 0;
                    // This is the usual two-call pattern: the first GetRawInputDeviceInfo call,
                    // with a null buffer, only reports the size, and the second fills the
                    // unmanaged buffer. The buffer is freed as soon as the string has been copied
                    // out. 0x20000007 is RIDI_DEVICENAME.
                    MainPage.RawHIDInput.GetRawInputDeviceInfo((IntPtr)data[0][2], 0x20000007, IntPtr.Zero, ref pcbSize);
                    IntPtr pName = Marshal.AllocHGlobal((int)pcbSize);
                    MainPage.RawHIDInput.GetRawInputDeviceInfo((IntPtr)data[0][2], 0x20000007, pName, ref pcbSize);
                    string deviceName = Marshal.PtrToStringAnsi(pName);
                    Marshal.FreeHGlobal(pName);
                    // The device path is upper-cased so the ID match ignores case. Only a device
                    // whose path contains both ID strings is handled; input from any other device
                    // is ignored.
                    deviceName = deviceName.ToUpper();
                    if (deviceName.Contains("PID_1007") && deviceName.Contains("VID_264A"))
                    {
                       int wParamI= Convert.ToInt32(data[0][1]);
                        if (wParamI == 2)
                        {
                            // The value is printed as at least ten hex digits, padded with zeros.
                            // The last four digits name the message type and digits 4 and 5 carry
                            // its argument. For example, 0x02A303 prints as "000002A303", which is
                            // type "A303" with argument 2.
                            string CheckCode = string.Format("{0:X10}", data[3][0]);
                            if (CheckCode.Length > 4)
                            {
                                if (CheckCode.Substring(CheckCode.Length - 4, 4) == "A303")
                                {
                                    // Only the low hex digit of the level byte, offset 6 of the
                                    // current profile, is replaced; the high digit is kept. With
                                    // 0x52 and a code of 3, the string becomes "5" + "3", which
                                    // is 0x53. Codes other than 0 to 3 leave the byte unchanged.
                                    string Ste = string.Format("{0:X2}", EEPROM.EEPROMAddress.ProfileData[256 * MainPage.Define.NowProfile + 6]);
                                    // Only arguments 0 to 3 are handled. The new value goes into
                                    // ProfileData but not ProfileDataTemp, so the two now differ
                                    // and the next WriteProfileData sends this byte to the device.
                                    switch (Convert.ToInt16(CheckCode.Substring(4, 2), 16))
                                    {
                                        case 0:
                                            EEPROM.EEPROMAddress.ProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte((Ste.Substring(0, 1)) + "0", 16);
                                            break;
                                        case 1:
                                            EEPROM.EEPROMAddress.ProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte((Ste.Substring(0, 1)) + "1", 16);
                                            break;
                                        case 2:
                                            EEPROM.EEPROMAddress.ProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte((Ste.Substring(0, 1)) + "2", 16);
                                            break;
                                        case 3:
                                            EEPROM.EEPROMAddress.ProfileData[256 * MainPage.Define.NowProfile + 6] = Convert.ToByte((Ste.Substring(0, 1)) + "3", 16);
                                            break;


                                    }

                                }
                                else if (CheckCode.Substring(CheckCode.Length - 4, 4) == "A203")
                                {
                                    // The wait cursor covers the radio check below, whose handler
                                    // sends the switch and redraws the labels.
                                    Cursor = Cursors.Wait;
                                    byte OldProfile = MainPage.Define.NowProfile;
                                    // The device reports its own profile change. Checking a radio
                                    // below raises Profile1B_Checked, which sends the switch
                                    // command for that profile and redraws the button labels.
                                    MainPage.Define.NowProfile = Convert.ToByte(CheckCode.Substring(4, 2), 16);
                                    // The argument is stored in NowProfile directly, so a value
                                    // above 9 is kept without any radio being checked. When the
                                    // new value equals the old profile, nothing is redrawn.
                                    if (MainPage.Define.NowProfile != OldProfile)
                                    {

                                        // If Apply is enabled when the device switches profile,
                                        // Profile1B_Checked shows its unsaved-changes warning
                                        // instead of taking the quick switch path.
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
                                            case 5:
                                                Profile6B.IsChecked = true;
                                                break;
                                            case 6:
                                                Profile7B.IsChecked = true;
                                                break;
                                            case 7:
                                                Profile8B.IsChecked = true;
                                                break;
                                            case 8:
                                                Profile9B.IsChecked = true;
                                                break;
                                            case 9:
                                                Profile10B.IsChecked = true;
                                                break;


                                        }
                                    }

                                    Cursor = null;
                                }
                            }
                        }
                    }
                }
            }
            return IntPtr.Zero;
        }





        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The window handle exists once Loaded has fired, so the hook is added here. From then
            // on WndProc sees every message sent to this window's handle.
            HwndSource source = HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle);
            source.AddHook(new HwndSourceHook(WndProc));
            // Apply and OK start disabled; only edits, the editors and the mode radios enable
            // them.
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;
        }



        //視窗關閉_前_判別
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Owned windows are closed first, so none of them outlives this window.
            WindowCollection Childs = this.OwnedWindows;
            for (int i = 0; Childs.Count > i; i++)
            {
                Childs[i].Close();
            }

            // The timer is stopped before the worker is touched, so no tick polls a thread that is
            // being torn down. Any exception from Abort is ignored and closing continues.
            LIMG.Stop();
            if (ReadWriteThread != null)
            {
                if (ReadWriteThread.ThreadState == ThreadState.Running)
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
        /// The last cursor position relative to the window, refreshed on every move and read by the
        /// drag check.
        /// </summary>
        Point WindowMouseXY = new Point(0, 0);
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = Mouse.GetPosition(this);

            // The window's position is copied into shared state on every mouse move inside it.
            MainPage.Define.Top = Top;
            MainPage.Define.Left = Left;
        }


        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only a press in the top strip, with X below 1048 and Y below 45, starts a drag.
                // DragMove throws InvalidOperationException when the left button is no longer
                // down, and that case is ignored.
                if (WindowMouseXY.X < 1048 && WindowMouseXY.Y < 45)
                {
                    DragMove();
                }
            }
            catch (InvalidOperationException)
            {
            }
        }
        /// <summary>
        /// Marking the event handled stops its route, so handlers on ancestors do not run for this
        /// press unless they were registered for handled events.
        /// </summary>
        private void MouseDownHandle(object sender, MouseButtonEventArgs e)
        {
            //步驟1 將Handled設為true
            e.Handled = true; //e指的是那個 MouseButtonEventArgs
        }

        /// <summary>
        /// One white brush shared by every BackGround call in this window.
        /// </summary>
        private SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        //MouseButton - Enter
        private void MButtonEnter(object sender, MouseEventArgs e)
        {
            // Every button label switches to the same highlighted frame, and its name then picks a
            // leader-line image for that button. B4, B5 and B11 to B14 draw on MouseLine2, the
            // others on MouseLine. MButtonLeave clears both.
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png"), Color1);
            if (((Label)sender).Name == "B1")
            {
                MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VOLOS/B1line.png"), Color1);
            }
            else if (((Label)sender).Name == "B2")
            {
                MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VOLOS/B2line.png"), Color1);
            }
            else if (((Label)sender).Name == "B3")
            {
                MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VOLOS/B3line.png"), Color1);
            }
            else if (((Label)sender).Name == "B4")
            {
                MainPage.LabelSet.BackGround(MouseLine2, new Uri("pack://application:,,,/Resources/VOLOS/B4line.png"), Color1);
            }
            else if (((Label)sender).Name == "B5")
            {
                MainPage.LabelSet.BackGround(MouseLine2, new Uri("pack://application:,,,/Resources/VOLOS/B5line.png"), Color1);
            }
            else if (((Label)sender).Name == "B6")
            {
                MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VOLOS/B6line.png"), Color1);
            }
            else if (((Label)sender).Name == "B7")
            {
                MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VOLOS/B7line.png"), Color1);
            }
            else if (((Label)sender).Name == "B8")
            {
                MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VOLOS/B8Line.png"), Color1);
            }
            else if (((Label)sender).Name == "B9")
            {
                MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VOLOS/B9line.png"), Color1);
            }
            else if (((Label)sender).Name == "B10")
            {
                MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VOLOS/B10line.png"), Color1);
            }
            else if (((Label)sender).Name == "B11")
            {
                MainPage.LabelSet.BackGround(MouseLine2, new Uri("pack://application:,,,/Resources/VOLOS/B11line.png"), Color1);
            }
            else if (((Label)sender).Name == "B12")
            {
                MainPage.LabelSet.BackGround(MouseLine2, new Uri("pack://application:,,,/Resources/VOLOS/B12line.png"), Color1);
            }
            else if (((Label)sender).Name == "B13")
            {
                MainPage.LabelSet.BackGround(MouseLine2, new Uri("pack://application:,,,/Resources/VOLOS/B13line.png"), Color1);
            }
            else if (((Label)sender).Name == "B14")
            {
                MainPage.LabelSet.BackGround(MouseLine2, new Uri("pack://application:,,,/Resources/VOLOS/B14line.png"), Color1);
            }
        }


        //MouseButton - Out
        private void MButtonLeave(object sender, MouseEventArgs e)
        {
            // Restores the plain frame and clears both line overlays, whichever one the enter
            // handler used.
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png"), Color1);
            MouseLine.Background = null;
            MouseLine2.Background = null;
        }


        //MouseButton - DStyle - ButtonAssi - OpenWindow
        private void MButtomLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // When the clicked label shows Text001, the 19 button slots at profile offsets 54 + 5k
            // and 55 + 5k (k = 0 to 18) are checked. If exactly one slot has both bytes equal to 1,
            // the editor is not opened and a popup is shown.
            if (((Label)sender).Content.ToString() == MainPage.Language.Text001)
            {
                int ContentPlus = 0;
                for (int k = 0; k < 19; k++)
                {
                    if (EEPROM.EEPROMAddress.ProfileData[B1Byte[0] + 5 * k + (256 * MainPage.Define.NowProfile)] == 1 && EEPROM.EEPROMAddress.ProfileData[B1Byte[1] + 5 * k + (256 * MainPage.Define.NowProfile)] == 1)
                    {
                        ContentPlus++;
                    }
                }
                if (ContentPlus == 1)
                {
                    MainPage.Functions.ShowPopOneWindow(MainPage.Language.Text106, MainPage.Language.Text101, this);
                    return;
                }

            }

            // The label name becomes the editor's button number: B1 to B15 give 0 to 14, WU gives
            // 17 and WD gives 18. A name that is not listed keeps 0, which opens the editor for
            // B1.
            int ButtonNumber = 0;
            if (((Label)sender).Name == "B1")
            {
                ButtonNumber = 0;
            }
            else if (((Label)sender).Name == "B2")
            {
                ButtonNumber = 1;
            }
            else if (((Label)sender).Name == "B3")
            {
                ButtonNumber = 2;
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
                ButtonNumber = 5;
            }
            else if (((Label)sender).Name == "B7")
            {
                ButtonNumber = 6;
            }
            else if (((Label)sender).Name == "B8")
            {
                ButtonNumber = 7;
            }
            else if (((Label)sender).Name == "B9")
            {
                ButtonNumber = 8;
            }
            else if (((Label)sender).Name == "B10")
            {
                ButtonNumber = 9;
            }
            else if (((Label)sender).Name == "B11")
            {
                ButtonNumber = 10;
            }
            else if (((Label)sender).Name == "B12")
            {
                ButtonNumber = 11;
            }
            else if (((Label)sender).Name == "B13")
            {
                ButtonNumber = 12;
            }
            else if (((Label)sender).Name == "B14")
            {
                ButtonNumber = 13;
            }
            else if (((Label)sender).Name == "B15")
            {
                ButtonNumber = 14;
            }
            else if (((Label)sender).Name == "WU")
            {
                ButtonNumber = 17;
            }
            else if (((Label)sender).Name == "WD")
            {
                ButtonNumber = 18;
            }

            #region 按鈕設置視窗開啓檢查

            //編輯器由此開始

            if (MainPage.Functions.ShowWindow(new ButtonAssBackGround(EEPROM.EEPROMAddress.ProfileData, ButtonNumber), this))
            {
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }


            #endregion
            // The labels are rebuilt whatever the dialog returned.
            ShowDeviceSetting();
        }

        private void WU_MouseEnter(object sender, MouseEventArgs e)
        {
            // Highlights the upper wheel label and draws its leader line on MouseLine;
            // WU_MouseLeave clears that line again.
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLUON.png"), Color1);
            if (((Label)sender).Name == "WU")
            {
                MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VOLOS/B18line.png"), Color1);
            }
        }

        private void WU_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLUOFF.png"), Color1);
            MouseLine.Background = null;
        }

        private void WD_MouseEnter(object sender, MouseEventArgs e)
        {
            // Same pattern for the lower wheel label, whose line also goes on MouseLine.
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLDON.png"), Color1);
            if (((Label)sender).Name == "WD")
            {
                MainPage.LabelSet.BackGround(MouseLine, new Uri("pack://application:,,,/Resources/VOLOS/B19line.png"), Color1);
            }
        }

        private void WD_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MSCROLLDOFF.png"), Color1);
            MouseLine.Background = null;
        }

        private void CloseB_MouseEnter(object sender, MouseEventArgs e)
        {
            // One pair of hover handlers serves the title-bar labels. The label's name picks the
            // ON image, and a name not listed changes nothing.
            Label LSender = (Label)sender;
            if (LSender.Name == "CloseB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseON.png"), Color1);
            }
            else if (LSender.Name == "HelpB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/HelpON.png"), Color1);
            }
            else if (LSender.Name == "WebB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/WebON.png"), Color1);
            }
            else if (LSender.Name == "RestoreB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/RestoreON.png"), Color1);
            }
            else if(LSender.Name == "Setting")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/Setting_D.png"), Color1);
            }
        }

        private void CloseB_MouseLeave(object sender, MouseEventArgs e)
        {
            // Mirror of the enter handler that restores the OFF images.
            Label LSender = (Label)sender;
            if (LSender.Name == "CloseB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseOFF.png"), Color1);
            }
            else if (LSender.Name == "HelpB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/HelpOFF.png"), Color1);
            }
            else if (LSender.Name == "WebB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/WebOFF.png"), Color1);

            }
            else if (LSender.Name == "RestoreB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/RestoreOFF.png"), Color1);

            }
            else if(LSender.Name == "Setting")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/Setting_N.png"), Color1);
            }

        }

        private void Setting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The language dialog is modal. On OK the box is set to -1, back to its old index, and
            // then to the stored index. The -1 step guarantees a change, so SelectionChanged runs
            // even when the chosen language has the same index. On cancel the same -1 step raises
            // SelectionChanged again for the current index.
            Language LS = new Language();
            LS.Owner = this;
            LS.ShowDialog();
            if (LS.DialogResult.Value)
            {
                int Convertertemp =  MainPage.Functions.LanNumberReturn();
                int Lantemp = Lan.SelectedIndex;
                Lan.SelectedIndex = -1;
                Lan.SelectedIndex = Lantemp;
                Lan.SelectedIndex = Convertertemp;
            }
            else
            {
                int Lantemp = Lan.SelectedIndex;
                Lan.SelectedIndex = -1;
                Lan.SelectedIndex = Lantemp;

            }
        }

        private void FileB_MouseEnter(object sender, MouseEventArgs e)
        {
            Label LSender = (Label)sender;
            // FileB shows the OFF image while hovered and the ON image on leave, the reverse of
            // the other file labels.
            if (LSender.Name == "FileB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/FileOFF.png"), Color1);
            }
            else if (LSender.Name == "DeleteB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/deleteON.png"), Color1);
            }
            else if (LSender.Name == "CopyB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/copyON.png"), Color1);
            }
            else if (LSender.Name == "ImportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/importON.png"), Color1);
            }
            else if (LSender.Name == "ExportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/exportON.png"), Color1);
            }
        }

        private void FileB_MouseLeave(object sender, MouseEventArgs e)
        {
            Label LSender = (Label)sender;
            if (LSender.Name == "FileB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/FileON.png"), Color1);
            }
            else if (LSender.Name == "DeleteB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/deleteOFF.png"), Color1);
            }
            else if (LSender.Name == "CopyB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/copyOFF.png"), Color1);
            }
            else if (LSender.Name == "ImportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/importOFF.png"), Color1);
            }
            else if (LSender.Name == "ExportB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/exportOFF.png"), Color1);
            }
        }

        private void PerformaceB_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/PerformaceON.png"), Color1);
        }

        private void PerformaceB_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/PerformaceOFF.png"), Color1);
        }

        private void Profile1BT_MouseEnter(object sender, MouseEventArgs e)
        {
            Control LSender = (Control)sender;
            // Hovering checkbox ProfileNBT highlights radio ProfileNB; only profiles 1 to 5 have
            // such checkboxes here. The second if chain is separate from the first, so the same
            // handler also serves Apply, Cancel and OK.
            if (LSender.Name == "Profile1BT")
            {
                MainPage.LabelSet.BackGround(Profile1B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (LSender.Name == "Profile2BT")
            {
                MainPage.LabelSet.BackGround(Profile2B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (LSender.Name == "Profile3BT")
            {
                MainPage.LabelSet.BackGround(Profile3B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (LSender.Name == "Profile4BT")
            {
                MainPage.LabelSet.BackGround(Profile4B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            else if (LSender.Name == "Profile5BT")
            {
                MainPage.LabelSet.BackGround(Profile5B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileON.png"));
            }
            if (LSender.Name == "ApplyB")
            {
                MainPage.LabelSet.BackGround(ApplyB, new Uri("pack://application:,,,/Resources/VENTUSX/MainApplyON.png"), Color1);
            }
            else if (LSender.Name == "CancelB")
            {
                MainPage.LabelSet.BackGround(CancelB, new Uri("pack://application:,,,/Resources/VENTUSX/MainCancelON.png"), Color1);
            }
            else if (LSender.Name == "OKB")
            {
                MainPage.LabelSet.BackGround(OKB, new Uri("pack://application:,,,/Resources/VENTUSX/MainOKON.png"), Color1);
            }

        }

        private void Profile1BT_MouseLeave(object sender, MouseEventArgs e)
        {
            Control LSender = (Control)sender;
            // Mirror of the enter handler that restores the OFF images for the same controls.
            if (LSender.Name == "Profile1BT")
            {
                MainPage.LabelSet.BackGround(Profile1B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (LSender.Name == "Profile2BT")
            {
                MainPage.LabelSet.BackGround(Profile2B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (LSender.Name == "Profile3BT")
            {
                MainPage.LabelSet.BackGround(Profile3B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (LSender.Name == "Profile4BT")
            {
                MainPage.LabelSet.BackGround(Profile4B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            else if (LSender.Name == "Profile5BT")
            {
                MainPage.LabelSet.BackGround(Profile5B, new Uri("pack://application:,,,/Resources/VENTUSX/ProfileOFF.png"));
            }
            if (LSender.Name == "ApplyB")
            {
                MainPage.LabelSet.BackGround(ApplyB, new Uri("pack://application:,,,/Resources/VENTUSX/MainApplyOFF.png"), Color1);
            }
            else if (LSender.Name == "CancelB")
            {
                MainPage.LabelSet.BackGround(CancelB, new Uri("pack://application:,,,/Resources/VENTUSX/MainCancelOFF.png"), Color1);
            }
            else if (LSender.Name == "OKB")
            {
                MainPage.LabelSet.BackGround(OKB, new Uri("pack://application:,,,/Resources/VENTUSX/MainOKOFF.png"), Color1);
            }

        }

        #region 結束視窗

        //結束視窗_結束時
        private void CloseB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The window is only hidden. Closing and Closed do not run, so the timer, any worker
            // and the raw input hook are left as they are.
            this.Hide();
        }
        #endregion


        #region 轉換Profile,升級版

        private void Profile1B_Checked(object sender, RoutedEventArgs e)
        {
            // Handles a profile radio being checked. With Apply disabled, the radio's name sets
            // NowProfile, a four-byte report carrying the profile number is sent, and the labels
            // are redrawn from the stored record. With Apply enabled there are unsent edits, and
            // the user is warned first.
            if (!ApplyB.IsEnabled)
            {
                byte ProfileNumber = 0;
                if (((RadioButton)sender).Name == "Profile1B")
                {
                    ProfileNumber = 0;
                    MainPage.Define.NowProfile = ProfileNumber;
                    // The report carries only the profile index; no record bytes are sent when
                    // switching profiles.
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, ProfileNumber }, MainPage.Define.MouseDevice, 9);
                }
                else if (((RadioButton)sender).Name == "Profile2B")
                {
                    ProfileNumber = 1;
                    MainPage.Define.NowProfile = ProfileNumber;
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, ProfileNumber }, MainPage.Define.MouseDevice, 9);
                }
                else if (((RadioButton)sender).Name == "Profile3B")
                {
                    ProfileNumber = 2;
                    MainPage.Define.NowProfile = ProfileNumber;
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, ProfileNumber }, MainPage.Define.MouseDevice, 9);
                }
                else if (((RadioButton)sender).Name == "Profile4B")
                {
                    ProfileNumber = 3;
                    MainPage.Define.NowProfile = ProfileNumber;
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, ProfileNumber }, MainPage.Define.MouseDevice, 9);
                }
                else if (((RadioButton)sender).Name == "Profile5B")
                {
                    ProfileNumber = 4;
                    MainPage.Define.NowProfile = ProfileNumber;
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, ProfileNumber }, MainPage.Define.MouseDevice, 9);
                }
                else if (((RadioButton)sender).Name == "Profile6B")
                {
                    ProfileNumber = 5;
                    MainPage.Define.NowProfile = ProfileNumber;
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, ProfileNumber }, MainPage.Define.MouseDevice, 9);
                }
                else if (((RadioButton)sender).Name == "Profile7B")
                {
                    ProfileNumber = 6;
                    MainPage.Define.NowProfile = ProfileNumber;
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, ProfileNumber }, MainPage.Define.MouseDevice, 9);
                }
                else if (((RadioButton)sender).Name == "Profile8B")
                {
                    ProfileNumber = 7;
                    MainPage.Define.NowProfile = ProfileNumber;
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, ProfileNumber }, MainPage.Define.MouseDevice, 9);
                }
                else if (((RadioButton)sender).Name == "Profile9B")
                {
                    ProfileNumber = 8;
                    MainPage.Define.NowProfile = ProfileNumber;
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, ProfileNumber }, MainPage.Define.MouseDevice, 9);
                }
                else if (((RadioButton)sender).Name == "Profile10B")
                {
                    ProfileNumber = 9;
                    MainPage.Define.NowProfile = ProfileNumber;
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, ProfileNumber }, MainPage.Define.MouseDevice, 9);
                }
            }
            else
            {
                // When the popup returns true, Apply is disabled and the radio for the unchanged
                // NowProfile is checked again. That re-enters this handler on the quick path,
                // which resends that profile and redraws. The edits stay in ProfileData, still
                // different from ProfileDataTemp, and go out with the next WriteProfileData. When
                // the popup returns false, the new radio stays checked while NowProfile and the
                // labels stay on the previous profile.
                if (MainPage.Functions.ShowPopOneWindow("Warning!", "Please save the setting by each individual game profile", this))
                {
                    ApplyB.IsEnabled = false;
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
                        case 5:
                            Profile6B.IsChecked = true;
                            break;
                        case 6:
                            Profile7B.IsChecked = true;
                            break;
                        case 7:
                            Profile8B.IsChecked = true;
                            break;
                        case 8:
                            Profile9B.IsChecked = true;
                            break;
                        case 9:
                            Profile10B.IsChecked = true;
                            break;
                    }
                    return;
                }
            }

            ShowDeviceSetting();
        }
        #endregion

        
        //寫入顯示
        private void WriteProfileData(object sender, bool savemacro)
        {
            // Sends each of the first 2560 bytes that differs from ProfileDataTemp and updates
            // ProfileDataTemp as it goes, so each change is sent once. The override cursor shows
            // the wait cursor over every control while this loop runs on the UI thread. Bytes from
            // index 2560 upward are not compared or sent by this method.
            Mouse.OverrideCursor = Cursors.Wait;

            for (int i = 0; 2560 > i; i++)
            {
                if (EEPROM.EEPROMAddress.ProfileData[i] != EEPROM.EEPROMAddress.ProfileDataTemp[i])
                {
                    // The write report uses the same address form as the worker's reads. Index 300
                    // becomes address 556, sent as bytes 0x2C and 0x02, followed by the new value.
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, (byte)((i + 256) % 256), (byte)((i + 256) / 256), EEPROM.EEPROMAddress.ProfileData[i] }, MainPage.Define.MouseDevice, 9);
                    EEPROM.EEPROMAddress.ProfileDataTemp[i] = EEPROM.EEPROMAddress.ProfileData[i];
                }
            }

            // This four-byte report follows every write pass, even one that sent no bytes.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);

            // Apply and OK are disabled because ProfileData and ProfileDataTemp now match across
            // the range just written.
            ApplyB.IsEnabled = false;
            OKB.IsEnabled = false;

            Mouse.OverrideCursor = null;
        }

        //EDITSave按鈕
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            WriteProfileData(sender, false);
        }

        #region 震動反饋
        private void BattleB_Checked(object sender, RoutedEventArgs e)
        {

            // Both mode radios share this handler and are told apart by name.
            if (((RadioButton)sender).Name == "BattleB")
            {
                // The warning appears only when the profile is not already in battle mode.
                if (EEPROM.EEPROMAddress.ProfileData[38 + 256 * MainPage.Define.NowProfile] != 3)
                {
                    if (MainPage.Functions.ShowPopWindow("Warning!", "When switched to battle mode, the illumination effects will change according to the clicking frequency", this))
                    {
                        // Battle mode writes 3 to all four mode bytes of the current record and
                        // sends each one at once. The four reports carry the record offset, 38 to
                        // 50, but not the profile number. ProfileDataTemp is not updated, so a
                        // later WriteProfileData sends the same bytes again in the address form.
                        EEPROM.EEPROMAddress.ProfileData[46 + 256 * MainPage.Define.NowProfile] = 3;
                        EEPROM.EEPROMAddress.ProfileData[38 + 256 * MainPage.Define.NowProfile] = 3;
                        EEPROM.EEPROMAddress.ProfileData[42 + 256 * MainPage.Define.NowProfile] = 3;
                        EEPROM.EEPROMAddress.ProfileData[50 + 256 * MainPage.Define.NowProfile] = 3;
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 38, EEPROM.EEPROMAddress.ProfileData[38 + 256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 42, EEPROM.EEPROMAddress.ProfileData[42 + 256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 46, EEPROM.EEPROMAddress.ProfileData[46 + 256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 50, EEPROM.EEPROMAddress.ProfileData[50 + 256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                    }
                    else
                    {
                        // Declining checks NormalB, which re-enters this handler and writes and
                        // sends the normal values. So a declined switch to battle mode sets the
                        // mode to normal.
                        NormalB.IsChecked = true;
                    }
                }

            }
            else if (((RadioButton)sender).Name == "NormalB")
            {
                // Normal mode is 2 at offset 46 and 1 at offsets 38, 42 and 50. ShowDeviceSetting
                // recognises it by offset 38 being below 3.
                EEPROM.EEPROMAddress.ProfileData[46 + 256 * MainPage.Define.NowProfile] = 2;
                EEPROM.EEPROMAddress.ProfileData[38 + 256 * MainPage.Define.NowProfile] = 1;
                EEPROM.EEPROMAddress.ProfileData[42 + 256 * MainPage.Define.NowProfile] = 1;
                EEPROM.EEPROMAddress.ProfileData[50 + 256 * MainPage.Define.NowProfile] = 1;
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 38, EEPROM.EEPROMAddress.ProfileData[38 + 256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 42, EEPROM.EEPROMAddress.ProfileData[42 + 256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 46, EEPROM.EEPROMAddress.ProfileData[46 + 256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 50, EEPROM.EEPROMAddress.ProfileData[50 + 256 * MainPage.Define.NowProfile] }, MainPage.Define.MouseDevice, 9);
            }
            // This three-byte report is sent after either branch, including a click on BattleB
            // when the profile is already in battle mode.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x03, 0x03, 0x03 }, MainPage.Define.MouseDevice, 9);

            // Apply/OK are enabled even when nothing changed, for example when battle was
            // already active.
            ApplyB.IsEnabled = true;
            OKB.IsEnabled = true;
        }
        #endregion



        #region 燈光設定
        private void LightOptionB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // The lighting editor works on the shared array in place, and the labels are redrawn
            // afterwards whatever it returns.
            if (MainPage.Functions.ShowWindow(new LightOption(EEPROM.EEPROMAddress.ProfileData), this))
            {
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }
            ShowDeviceSetting();
        }
        #endregion

        #region 效能設定
        private void PerformaceB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // The performance editor is the shared class aliased at the top of the file; it also
            // edits ProfileData in place. The labels are not redrawn after it.
            if (MainPage.Functions.ShowWindow(new Performace(EEPROM.EEPROMAddress.ProfileData), this))
            {
                ApplyB.IsEnabled = true;
                OKB.IsEnabled = true;
            }
        }
        #endregion

        /// <summary>
        /// Enable mask held as a string of binary digits, most significant digit first. Profile1BT
        /// owns character 7, Profile2BT character 6, and so on down to Profile5BT at character 3;
        /// the three leading characters are carried over unchanged. Convert.ToByte(ProfileOFF, 2)
        /// turns the string into the byte that is sent: "00010111" is 0x17.
        /// </summary>
        private string ProfileOFF = "";
        #region 啓用程式檢查
        private void Profile1BT_Checked(object sender, RoutedEventArgs e)
        {
            Control Checkbox = (Control)sender;
            if (Checkbox.Name == "Profile1BT")
            {
                // Each branch sets one digit to 1 by rebuilding the string around it. For
                // Profile3BT that is characters 0 to 4, then "1", then characters 6 and 7.
                ProfileOFF = ProfileOFF.Substring(0, 7) + "1";
            }
            else if (Checkbox.Name == "Profile2BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 6) + "1" + ProfileOFF.Substring(7, 1);
            }
            else if (Checkbox.Name == "Profile3BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 5) + "1" + ProfileOFF.Substring(6, 2);
            }
            else if (Checkbox.Name == "Profile4BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 4) + "1" + ProfileOFF.Substring(5, 3);
            }
            else if (Checkbox.Name == "Profile5BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 3) + "1" + ProfileOFF.Substring(4, 4);
            }
            // The mask byte is sent with address bytes 0x18, 0x00, followed by the same four-byte
            // report WriteProfileData ends with. ProfileData is not changed.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, 0x18, 0x00, Convert.ToByte(ProfileOFF, 2) }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);

            // Re-checks the radio for NowProfile, so enabling a profile never changes the active
            // one.
            switchProfile();
        }

        private void Profile1BT_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox ThisProfileBT = (CheckBox)sender;
            // Refuses to clear the last enabled profile. The check runs before this profile's
            // digit is cleared. Removing the "1"s from the five flag digits leaves one character
            // per disabled profile, so a length above 3 means at most one profile is enabled. For
            // "00000100" the flags "00100" leave "0000", length 4, so the box is checked again,
            // which runs Profile1BT_Checked and resends the mask.
            if (ProfileOFF.Substring(3, 5).Replace("1", "").Length > 3)
            {
                ThisProfileBT.IsChecked = true;
                return;
            }

            if (ThisProfileBT.Name == "Profile1BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 7) + "0";
            }
            else if (ThisProfileBT.Name == "Profile2BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 6) + "0" + ProfileOFF.Substring(7, 1);
            }
            else if (ThisProfileBT.Name == "Profile3BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 5) + "0" + ProfileOFF.Substring(6, 2);
            }
            else if (ThisProfileBT.Name == "Profile4BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 4) + "0" + ProfileOFF.Substring(5, 3);
            }
            else if (ThisProfileBT.Name == "Profile5BT")
            {
                ProfileOFF = ProfileOFF.Substring(0, 3) + "0" + ProfileOFF.Substring(4, 4);
            }
            // Sent the same way as in Profile1BT_Checked.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, 0x18, 0x00, Convert.ToByte(ProfileOFF, 2) }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);

            // If the profile just disabled is the active one, the first profile among 1 to 5 that
            // is still enabled, skipping itself, is checked, and its radio handler switches the
            // device. Disabling an inactive profile changes no radio.
            if (!Profile1BT.IsChecked.Value & MainPage.Define.NowProfile == 0)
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
            else if (!Profile2BT.IsChecked.Value & MainPage.Define.NowProfile == 1)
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
            else if (!Profile3BT.IsChecked.Value & MainPage.Define.NowProfile == 2)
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
            else if (!Profile4BT.IsChecked.Value & MainPage.Define.NowProfile == 3)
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
            else if (!Profile5BT.IsChecked.Value & MainPage.Define.NowProfile == 4)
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
        #endregion

        #region 幫助教學
        private void HelpB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {

                // Opens a help page under the application folder with its default handler. A
                // missing file or any other SystemException is ignored.
                System.Diagnostics.Process.Start(System.Windows.Forms.Application.StartupPath + @"\VENTUS X\Help\QIG_en.html");
            }
            catch (SystemException)
            {

            }
        }
        #endregion
        #region 官網連結
        private void WebB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Opens a fixed web address with the default handler; an exception here is not caught.
            System.Diagnostics.Process.Start("http://my.gamegear.example/");
        }
        #endregion
        #region 還原初值 Restore
        private void RestoreB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MainPage.Functions.ShowPopWindow("Warning!", "Press ''OK'' and the device will be reset to the original default, all settings will be lost", this))
            {

                Cursor = Cursors.Wait;

                // Every case copies the same way. The switch only leaves out NowProfile values
                // above 9, which restore nothing but still reach the write below.
                switch (MainPage.Define.NowProfile)
                {
                    case 0:
                        for (int i = 4; 65 > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile] = Properties.Resources.Restore[i -4];
                        }
                        break;
                    case 1:
                        for (int i = 4; 65 > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile] = Properties.Resources.Restore[i - 4];
                        }
                        break;
                    case 2:
                        for (int i = 4; 65 > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile] = Properties.Resources.Restore[i - 4];
                        }
                        break;
                    case 3:
                        for (int i = 4; 65 > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile] = Properties.Resources.Restore[i - 4];
                        }
                        break;
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        for (int i = 4; 65 > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile] = Properties.Resources.Restore[i - 4];
                        }
                        break;
                }
                // The restore copies 61 bytes, Restore[0..60], into offsets 4..64 of the current
                // profile's record. WriteProfileData then sends just the bytes that changed.
                WriteProfileData(ApplyB, false);
                // A three-byte report follows the four-byte one that WriteProfileData has already
                // sent.
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x00 }, MainPage.Define.MouseDevice, 9);
                // The labels are redrawn from the restored record.
                ShowDeviceSetting();

                Cursor = null;
            }
        }
        #endregion

        private void LinkToPB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Lets the user pick a program for the current profile and stores its name in the
            // registry value ProfileNLinkName, where N is NowProfile. The key path is built the
            // same way as in ShowDeviceSetting. Registry errors are not caught in this handler.
            RegistryKey aKey = Registry.CurrentUser;
            aKey = aKey.OpenSubKey("Software", true);
            aKey = aKey.CreateSubKey("PelbeRex");

            aKey = Registry.CurrentUser;
            aKey = aKey.OpenSubKey("Software", true);
            aKey = aKey.OpenSubKey("PelbeRex", true);
            aKey = aKey.CreateSubKey("GAMING MOUSE");

            aKey = Registry.CurrentUser;
            aKey = aKey.OpenSubKey("Software", true);
            aKey = aKey.OpenSubKey("PelbeRex", true);
            aKey = aKey.OpenSubKey("GAMING MOUSE", true);
            aKey = aKey.CreateSubKey(MainPage.Define.ModelName);

            aKey = Registry.CurrentUser;
            aKey = aKey.OpenSubKey("Software", true);
            aKey = aKey.OpenSubKey("PelbeRex", true);
            aKey = aKey.OpenSubKey("GAMING MOUSE", true);
            aKey = aKey.OpenSubKey(MainPage.Define.ModelName, true);
            // Entry [2] of the result is stored as this profile's link name.
            string[] Link = MainPage.WinFormControls.SelectLinkFile(true);
            switch (MainPage.Define.NowProfile)
            {
                case 0:
                    aKey.SetValue("Profile0LinkName", Link[2]);
                    break;
                case 1:
                    aKey.SetValue("Profile1LinkName", Link[2]);
                    break;
                case 2:
                    aKey.SetValue("Profile2LinkName", Link[2]);
                    break;
                case 3:
                    aKey.SetValue("Profile3LinkName", Link[2]);
                    break;
                case 4:
                    aKey.SetValue("Profile4LinkName", Link[2]);
                    break;
                case 5:
                    aKey.SetValue("Profile5LinkName", Link[2]);
                    break;
                case 6:
                    aKey.SetValue("Profile6LinkName", Link[2]);
                    break;
                case 7:
                    aKey.SetValue("Profile7LinkName", Link[2]);
                    break;
                case 8:
                    aKey.SetValue("Profile8LinkName", Link[2]);
                    break;
                case 9:
                    aKey.SetValue("Profile9LinkName", Link[2]);
                    break;
            }

            // LinkB is set twice so that the intended handler runs even when LinkB already holds
            // the final value. An empty name ends unchecked, which raises LinkB_Unchecked and
            // stores FALSE. A chosen name ends checked, which raises LinkB_Checked and stores
            // TRUE.
            if (Link[2] == "")
            {
                //強制
                LinkB.IsChecked = true;
                LinkB.IsChecked = false;
            }
            else
            {
                //強制
                LinkB.IsChecked = false;
                LinkB.IsChecked = true;
            }
        }
        private void ExportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The save dialog is shown before the selection is checked. With no entry selected,
            // the method returns without copying anything.
            SaveFileDialog SaveEncoding = new SaveFileDialog();
            SaveEncoding.FileName = "";
            SaveEncoding.InitialDirectory = MainPage.Define.ProfileFolder;
            SaveEncoding.Filter = "Profile File(*.Pf)|*.pf";
            SaveEncoding.ShowDialog();
            ComboBoxItem LV = new ComboBoxItem();
            if (ProfileList.Items.Count > 0 && ProfileList.SelectedIndex > -1)
            {
                LV = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];

                try
                {
                    // Copy overwrites an existing target. If the dialog was cancelled, the empty
                    // target name makes Copy throw, and the exception is ignored.
                    System.IO.File.Copy((MainPage.Define.ProfileFolder + LV.ToolTip + ".pf"), SaveEncoding.FileName, true);
                }
                catch (System.Exception)
                {
                }

            }
            else
            {
                LV = null;
                return;
            }

            if (SaveEncoding.FileName != string.Empty)
            {
                try
                {
                    // This second copy runs only when a target name was chosen, and it overwrites
                    // the target too.
                    System.IO.File.Copy((MainPage.Define.ProfileFolder + LV.ToolTip + ".pf"), SaveEncoding.FileName, true);
                }
                catch (System.SystemException)
                {
                }

            }
            LV = null;
        }

        private void ImportB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            OpenFileDialog OpenEncoding = new OpenFileDialog();
            OpenEncoding.FileName = "";
            OpenEncoding.InitialDirectory = MainPage.Define.ProfileFolder;
            OpenEncoding.Filter = "Profile File(*.Pf)|*.pf";
            OpenEncoding.ShowDialog();

            if (OpenEncoding.FileName != string.Empty)
            {
                try
                {
                    // The file keeps its own name and goes into the root of the profile folder. An
                    // existing file with that name is overwritten, and copy errors are ignored.
                    System.IO.File.Copy(OpenEncoding.FileName, (MainPage.Define.ProfileFolder + OpenEncoding.SafeFileName), true);
                }
                catch (System.SystemException)
                {

                }

            }
            // The list is rebuilt whether or not anything was imported.
            ListProfile();

        }

        private void CopyFile(string FileName, int FileCount, string Extension)
        {
            // Finds the first free numbered name by recursion. With A.pf, A_1.pf and A_2.pf
            // present, the calls try _1 and _2 and then copy A.pf to A_3.pf. Each recursive call
            // passes ".pf" as the extension. The final Copy is not guarded, so its exceptions
            // reach the caller.
            if (System.IO.File.Exists(FileName + "_" + FileCount + Extension))
            {
                FileCount++;
                CopyFile(FileName, FileCount, ".pf");
            }
            else
            {
                System.IO.File.Copy((FileName + Extension), (FileName + "_" + FileCount + Extension));
            }
        }

        private void CopyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ProfileList.Items.Count > 0 && ProfileList.SelectedIndex > -1)
            {
                ComboBoxItem LoV = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];

                try
                {
                    // The base name is the tooltip cut at its first underscore. Copying "Game_2"
                    // therefore makes "Game_N" when Game.pf exists; otherwise the full name is the
                    // base, so "My_Game" gives "My_Game_1". N is the first number without a file.
                    // A name with no underscore makes IndexOf return -1 and Remove throw
                    // ArgumentOutOfRangeException, so "Fast" is copied by CopyFile in the catch,
                    // giving "Fast_1".
                    string Base = MainPage.Define.ProfileFolder + LoV.ToolTip.ToString().Remove(LoV.ToolTip.ToString().IndexOf("_"));
                    if (!System.IO.File.Exists(Base + ".pf")) Base = MainPage.Define.ProfileFolder + LoV.ToolTip;
                    int N = 1;
                    while (System.IO.File.Exists(Base + "_" + N + ".pf")) N++;
                    System.IO.File.Copy(MainPage.Define.ProfileFolder + LoV.ToolTip + ".pf", Base + "_" + N + ".pf");
                }
                catch (SystemException)
                {
                    CopyFile(MainPage.Define.ProfileFolder + LoV.ToolTip, 1, ".pf");
                }

                // The list is rebuilt. The selection ListProfile restores follows the name box,
                // not the new copy.
                ListProfile();

                LoV = null;
            }
        }

        private void DeleteB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Deleting needs at least two entries, so this handler never removes the last one. The
            // file is found through the entry's tooltip.
            if (ProfileList.Items.Count > 1 && ProfileList.SelectedIndex > -1)
            {
                ComboBoxItem LoV = (ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex];
                System.IO.File.Delete(MainPage.Define.ProfileFolder + LoV.ToolTip + ".pf");
                ListProfile();

                LoV = null;
            }
            // Runs even when nothing was deleted. The entry is selected without loading it.
            ProfileList.SelectionChanged -= new SelectionChangedEventHandler(ProfileList_SelectionChanged);
            ProfileList.SelectedIndex = 0;
            ProfileList.SelectionChanged += new SelectionChangedEventHandler(ProfileList_SelectionChanged);
        }


        //新增檔案
        private void NewFile(string FileExtension, byte[] File, string FileFloder, string FileName, string FileCount)
        {
            try
            {                             
                    // Creates a profile file from a template. FileMode.CreateNew throws
                    // IOException when the name already exists, and the catch retries with a
                    // two-digit suffix taken from the filecount field.
                    System.IO.FileStream Sr = new System.IO.FileStream(FileFloder + "\\" + FileName + FileCount + FileExtension, System.IO.FileMode.CreateNew);
                // The counter is reset to 1 only when the "01" name itself was free.
                if (FileCount == "01")
                {
                    filecount = 1;
                }

                using (System.IO.BinaryWriter Bw = new System.IO.BinaryWriter(Sr))
                {
                    // The name is encoded as UTF-16, two bytes per character. The first byte of
                    // the 47-byte block stores twice that byte count, so "Default", 14 bytes,
                    // stores 28.
                    byte[] ChangeProfileName2 = Encoding.Unicode.GetBytes(FileName + "" + FileCount);
                    byte[] ChangeProfileName = new byte[47];
                    ChangeProfileName[0] = (byte)((ChangeProfileName2.Length) * 2);
                    for (int i = 1; ChangeProfileName2.Length + 1 > i; i++)
                    {
                        ChangeProfileName[i] = ChangeProfileName2[i - 1];
                    }

                    // The first 46 bytes of the block, the length byte followed by the name, go
                    // into the template at offset 87 and again at 134, the same places
                    // SaveProfileName rewrites. The template array itself is modified before it is
                    // written.
                    for (int i = 0; 46 > i; i++)
                    {
                        File[i + 134] = ChangeProfileName[i];
                        File[i + 87] = ChangeProfileName[i];
                    }

                    // Every template byte is written one at a time through the writer's base
                    // stream.
                    for (int i = 0; File.Length > i; i++)
                    {
                        Bw.BaseStream.WriteByte(File[i]);
                    }

                    Bw.Close();
                }

                Sr.Dispose();
            }
            catch (System.IO.IOException)
            {
                // An unsuffixed name that already exists retries with the current counter, for
                // example "Default01".
                if (FileCount == "")
                {
                    NewFile(FileExtension, File, FileFloder, FileName, string.Format("{0:00}", filecount));
                }
                else
                {
                    // A suffixed name that already exists increases the counter and tries again.
                    // The attempts stop silently once the counter reaches 100, with no file
                    // created.
                    filecount++;
                    if (filecount < 100)
                    {
                        NewFile(FileExtension, File, FileFloder, FileName, string.Format("{0:00}", filecount));

                    }
                }
            }
        }

        private void FileB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Creates the next free "Profile#NN" file, starting from 01, and lists it. The new
            // file is selected only if the name box already holds its name, and it is not loaded.
            Cursor = Cursors.Wait;

            NewFile(".pf", Properties.Resources.Default, MainPage.Define.ProfileFolder, "Profile#", "01");
            ListProfile();

            Cursor = null;
        }

        private void SaveProfileName(object sender, string e)
        {
            // Runs on every key press but acts only for Return. The name box text, at most 14
            // characters after TextChanged trimming, becomes up to 28 UTF-16 bytes in a fresh
            // 46-byte ProfileName. Its length byte is the character count times two, so "Game"
            // gives 8.
            if (e == "Return")
            {
                Cursor = Cursors.Wait;
                byte[] ChangeProfileName = Encoding.Unicode.GetBytes(ProTextBox.Text);
                EEPROM.EEPROMAddress.ProfileName = new byte[46];
                byte[] MouseData = new byte[78];
                switch (MainPage.Define.NowProfile)
                {
                    case 0:
                        // Profiles 0 to 4 also keep their own length byte and name copy in
                        // EEPROMAddress.
                        EEPROM.EEPROMAddress.P1L = (byte)((ProTextBox.Text.Length) * 2);
                        MouseData[4] = EEPROM.EEPROMAddress.P1L;
                        //Profile1Name
                        EEPROM.EEPROMAddress.Profile1Name = new byte[46];
                        for (int i = 0; ChangeProfileName.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = ChangeProfileName[i];
                            EEPROM.EEPROMAddress.Profile1Name[i] = ChangeProfileName[i];
                        }
                        break;
                    case 1:
                        EEPROM.EEPROMAddress.P2L = (byte)((ProTextBox.Text.Length) * 2);
                        MouseData[4] = EEPROM.EEPROMAddress.P2L;
                        //Profile2Name
                        EEPROM.EEPROMAddress.Profile2Name = new byte[46];
                        for (int i = 0; ChangeProfileName.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = ChangeProfileName[i];
                            EEPROM.EEPROMAddress.Profile2Name[i] = ChangeProfileName[i];
                        }
                        break;
                    case 2:
                        EEPROM.EEPROMAddress.P3L = (byte)((ProTextBox.Text.Length) * 2);
                        MouseData[4] = EEPROM.EEPROMAddress.P3L;
                        //Profile3Name
                        EEPROM.EEPROMAddress.Profile3Name = new byte[46];
                        for (int i = 0; ChangeProfileName.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = ChangeProfileName[i];
                            EEPROM.EEPROMAddress.Profile3Name[i] = ChangeProfileName[i];
                        }
                        break;
                    case 3:
                        EEPROM.EEPROMAddress.P4L = (byte)((ProTextBox.Text.Length) * 2);
                        MouseData[4] = EEPROM.EEPROMAddress.P4L;
                        //Profile4Name
                        EEPROM.EEPROMAddress.Profile4Name = new byte[46];
                        for (int i = 0; ChangeProfileName.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = ChangeProfileName[i];
                            EEPROM.EEPROMAddress.Profile4Name[i] = ChangeProfileName[i];
                        }
                        break;
                    case 4:
                        EEPROM.EEPROMAddress.P5L = (byte)((ProTextBox.Text.Length) * 2);
                        MouseData[4] = EEPROM.EEPROMAddress.P5L;
                        //Profile5Name
                        EEPROM.EEPROMAddress.Profile5Name = new byte[46];
                        for (int i = 0; ChangeProfileName.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = ChangeProfileName[i];
                            EEPROM.EEPROMAddress.Profile5Name[i] = ChangeProfileName[i];
                        }
                        break;
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        // EEPROMAddress keeps per-profile name copies for five profiles only, and
                        // VOLOS reads none of them; the name goes to the mouse below.
                        MouseData[4] = (byte)((ProTextBox.Text.Length) * 2);
                        for (int i = 0; ChangeProfileName.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = ChangeProfileName[i];
                        }
                        break;
                }
                EEPROM.EEPROMAddress.PL = MouseData[4];
                // With a list entry selected, the name and its length byte are written into that
                // file at the same places NewFile uses, and the file is then renamed to the new
                // name in the root of the profile folder. File.Move throws if another file already
                // has that name, and nothing here catches it.
                if (ProfileList.SelectedIndex > -1)
                {
                    // The file is found by the entry's tooltip, the full relative name.
                    byte[] FileByte = System.IO.File.ReadAllBytes(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                    //新增三個OSD名稱最後面 範圍87,..134,135..181
                    FileByte[87] = EEPROM.EEPROMAddress.PL;
                    FileByte[134] = EEPROM.EEPROMAddress.PL;
                    for (int i = 0; 46 > i; i++)
                    {
                        FileByte[i + 135] = EEPROM.EEPROMAddress.ProfileName[i];
                        FileByte[i + 88] = EEPROM.EEPROMAddress.ProfileName[i];
                    }

                    System.IO.File.WriteAllBytes(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", FileByte);


                    System.IO.File.Move(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf", MainPage.Define.ProfileFolder + ProTextBox.Text + ".pf");
                }

                //封包命令
                for (int i = 0; i < 46; i++)
                {
                    MouseData[i + 5] = EEPROM.EEPROMAddress.ProfileName[i];
                }
                // Layout of the 78-byte report: byte 0 is 6, byte 1 is 26, byte 2 is the profile,
                // byte 3 the checksum, byte 4 the name length, bytes 5 to 50 the name, and the
                // rest zero.
                MouseData[0] = 6;
                MouseData[1] = 26;
                MouseData[2] = MainPage.Define.NowProfile;
                // The checksum is the two's complement of the sum of bytes 4 to 77, so bytes 3 to
                // 77 add up to 0 mod 256. For "Game": 8 + 71 + 97 + 109 + 101 = 386, which wraps
                // to 130, so byte 3 is 126. A sum of 0 stays 0, because 256 - 0 would not fit in a
                // byte.
                byte CheckNumber = 0;
                for (int i = 4; i < 78; i++)
                {
                    CheckNumber = (byte)(CheckNumber + MouseData[i]);
                }
                if (Convert.ToInt16(CheckNumber) != 0)
                {
                    CheckNumber = Convert.ToByte(255 - CheckNumber + 1);
                }
                MouseData[3] = Convert.ToByte(CheckNumber);
                // A five-byte report with the profile number goes first, then the full 78-byte
                // report goes through the HID path.
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 12, MainPage.Define.NowProfile, 0x03 }, MainPage.Define.MouseDevice, 9);
                MainPage.Functions.HIDSetFeature(MouseData, MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, 78, 0, 1, 78, 150);

                
                // When the renamed entry's Content equals the name box, ListProfile selects it
                // itself with the selection handler detached. Setting the same index below then
                // raises no SelectionChanged, so the file is not reloaded into the device.
                ListProfile();

                for (int i = 0; ProfileList.Items.Count > i; i++)
                {
                    if (((ComboBoxItem)ProfileList.Items[i]).Content.ToString() == ProTextBox.Text.ToString())
                    {
                        ProfileList.SelectedIndex = i;

                        Cursor = null;
                        return;
                    }
                    else if (ProfileList.Items.Count == i + 1)
                    {
                        ProfileList.SelectedIndex = -1;
                    }
                }
                Cursor = null;
            }
        }

        private void ProTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Passes the key's name; SaveProfileName acts only on "Return".
            SaveProfileName(sender, e.Key.ToString());
        }

        /// <summary>
        /// Retry counter shared by NewFile's recursive attempts; its value carries over between
        /// calls.
        /// </summary>
        int filecount = 1;
        private void ProTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

            //禁止輸入的
            TextBox TfB = (TextBox)sender;
            // Removes one kind of forbidden file-name character per pass. Assigning Text raises
            // TextChanged again, so the next kind is removed in the nested call: "a/b:c" loses "/"
            // and then ":" and ends as "abc".
            if (TfB.Text.Contains(@"\"))
            {
                TfB.Text = TfB.Text.Replace(@"\", "");
            }
            else if (TfB.Text.Contains(@"/"))
            {
                TfB.Text = TfB.Text.Replace(@"/", "");
            }
            else if (TfB.Text.Contains(@":"))
            {
                TfB.Text = TfB.Text.Replace(@":", "");
            }
            else if (TfB.Text.Contains(@"*"))
            {
                TfB.Text = TfB.Text.Replace(@"*", "");
            }
            else if (TfB.Text.Contains(@"?"))
            {
                TfB.Text = TfB.Text.Replace(@"?", "");
            }
            else if (TfB.Text.Contains(@""""))
            {
                TfB.Text = TfB.Text.Replace(@"""", "");
            }
            else if (TfB.Text.Contains(@"<"))
            {
                TfB.Text = TfB.Text.Replace(@"<", "");
            }
            else if (TfB.Text.Contains(@">"))
            {
                TfB.Text = TfB.Text.Replace(@">", "");
            }
            else if (TfB.Text.Contains(@"|"))
            {
                TfB.Text = TfB.Text.Replace(@"|", "");
            }
            // Fifteen or more characters are cut to 14, which keeps the name within 28 UTF-16
            // bytes for the 46-byte name fields.
            if (TfB.Text.Length >= 15)
            {
                TfB.Text = TfB.Text.Substring(0, 14);
            }

            // Puts the caret after the last character once the text has been adjusted.
            TfB.Select(TfB.Text.Length, 0);
        }

        /// <summary>
        /// Selecting a file loads it into the current profile's record and writes the result to
        /// the device. Index -1, which also follows clearing the list, does nothing.
        /// </summary>
        private void ProfileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ProfileList.SelectedIndex > -1)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // The list tooltip and the name box take the entry's displayed Content, which can
                // be cut to 28 characters; the name box then trims it further to 14.
                ProfileList.ToolTip = ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).Content;
                ProTextBox.Text = ProfileList.ToolTip.ToString();
                ProTextBox.ToolTip = ProfileList.ToolTip.ToString();
                byte[] ProfileByte = System.IO.File.ReadAllBytes(MainPage.Define.ProfileFolder + ((ComboBoxItem)ProfileList.Items[ProfileList.SelectedIndex]).ToolTip + ".pf");
                // VOLOS's .pf files are the Default template with the name at 87 to 180 (NewFile,
                // SaveProfileName). The template keeps record offsets 4 to 64, the range Restore
                // writes, at file bytes 6 to 66.
                for (int i = 4; 65 > i; i++)
                {
                    // For i = 4 the byte comes from file offset 6, and for i = 64 from offset 66.
                    // Each goes into the current record at NowProfile * 256 + i.
                    EEPROM.EEPROMAddress.ProfileData[i + 256 * MainPage.Define.NowProfile] = ProfileByte[6 + (i - 4)];
                }
                // The loaded bytes are sent to the device at once, without going through Apply.
                WriteProfileData(ApplyB, false);
                ShowDeviceSetting();
                Mouse.OverrideCursor = Cursors.Arrow;
            }
        }

        private void MacroP_MouseEnter(object sender, MouseEventArgs e)
        {
            MacroP.Foreground = Brushes.Red;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button ThisButton = (Button)sender;
            // S1 and S2 both switch between the side and top views, showing whichever grid is
            // currently hidden.
            if (ThisButton.Name == "S1")
            {
                if (SideGrid.IsVisible)
                {
                    SideGrid.Visibility = Visibility.Hidden;
                    TopGrid.Visibility = Visibility.Visible;
                }
                else
                {
                    SideGrid.Visibility = Visibility.Visible;
                    TopGrid.Visibility = Visibility.Hidden;
                }
            }
            else if (ThisButton.Name == "S2")
            {
                if (SideGrid.IsVisible)
                {
                    SideGrid.Visibility = Visibility.Hidden;
                    TopGrid.Visibility = Visibility.Visible;
                }
                else
                {
                    SideGrid.Visibility = Visibility.Visible;
                    TopGrid.Visibility = Visibility.Hidden;
                }
            }
        }

        private void MacroP_MouseLeave(object sender, MouseEventArgs e)
        {
            MacroP.Foreground = Brushes.White;
        }

        private void MacroP_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MacroP.Foreground = Brushes.Red;
            // The macro page opens as an owned window. The label stays red after it closes, until
            // the mouse leaves.
            MainPage.Functions.ShowWindow(new MacroPage(), this);
        }

        #region 啓用程式
        private void LinkB_Checked(object sender, RoutedEventArgs e)
        {
            // Stores TRUE in ProfileNLinkON for the current profile, creating the key path if it
            // is missing. It also runs when ShowDeviceSetting or LinkToPB checks LinkB, so
            // redrawing a linked profile writes the same value again. Registry errors are not
            // caught here, and a NowProfile above 9 writes nothing.
            RegistryKey aKey = Registry.CurrentUser;
            aKey = aKey.OpenSubKey("Software", true);
            aKey = aKey.CreateSubKey("PelbeRex");

            aKey = Registry.CurrentUser;
            aKey = aKey.OpenSubKey("Software", true);
            aKey = aKey.OpenSubKey("PelbeRex", true);
            aKey = aKey.CreateSubKey("GAMING MOUSE");

            aKey = Registry.CurrentUser;
            aKey = aKey.OpenSubKey("Software", true);
            aKey = aKey.OpenSubKey("PelbeRex", true);
            aKey = aKey.OpenSubKey("GAMING MOUSE", true);
            aKey = aKey.CreateSubKey(MainPage.Define.ModelName);

            aKey = Registry.CurrentUser;
            aKey = aKey.OpenSubKey("Software", true);
            aKey = aKey.OpenSubKey("PelbeRex", true);
            aKey = aKey.OpenSubKey("GAMING MOUSE", true);
            aKey = aKey.OpenSubKey(MainPage.Define.ModelName, true);
            switch (MainPage.Define.NowProfile)
            {
                case 0:
                    aKey.SetValue("Profile0LinkON", "TRUE");
                    break;
                case 1:
                    aKey.SetValue("Profile1LinkON", "TRUE");
                    break;
                case 2:
                    aKey.SetValue("Profile2LinkON", "TRUE");
                    break;
                case 3:
                    aKey.SetValue("Profile3LinkON", "TRUE");
                    break;
                case 4:
                    aKey.SetValue("Profile4LinkON", "TRUE");
                    break;
                case 5:
                    aKey.SetValue("Profile5LinkON", "TRUE");
                    break;
                case 6:
                    aKey.SetValue("Profile6LinkON", "TRUE");
                    break;
                case 7:
                    aKey.SetValue("Profile7LinkON", "TRUE");
                    break;
                case 8:
                    aKey.SetValue("Profile8LinkON", "TRUE");
                    break;
                case 9:
                    aKey.SetValue("Profile9LinkON", "TRUE");
                    break;
            }

        }
        #endregion
        #region 結束啓用程式
        private void LinkB_Unchecked(object sender, RoutedEventArgs e)
        {
            // Counterpart that stores FALSE. It also runs when ShowDeviceSetting unchecks a box
            // that was checked for the previous profile, so the current profile gets an explicit
            // FALSE value.
            RegistryKey aKey = Registry.CurrentUser;
            aKey = aKey.OpenSubKey("Software", true);
            aKey = aKey.CreateSubKey("PelbeRex");

            aKey = Registry.CurrentUser;
            aKey = aKey.OpenSubKey("Software", true);
            aKey = aKey.OpenSubKey("PelbeRex", true);
            aKey = aKey.CreateSubKey("GAMING MOUSE");

            aKey = Registry.CurrentUser;
            aKey = aKey.OpenSubKey("Software", true);
            aKey = aKey.OpenSubKey("PelbeRex", true);
            aKey = aKey.OpenSubKey("GAMING MOUSE", true);
            aKey = aKey.CreateSubKey(MainPage.Define.ModelName);

            aKey = Registry.CurrentUser;
            aKey = aKey.OpenSubKey("Software", true);
            aKey = aKey.OpenSubKey("PelbeRex", true);
            aKey = aKey.OpenSubKey("GAMING MOUSE", true);
            aKey = aKey.OpenSubKey(MainPage.Define.ModelName, true);
            switch (MainPage.Define.NowProfile)
            {
                case 0:
                    aKey.SetValue("Profile0LinkON", "FALSE");
                    break;
                case 1:
                    aKey.SetValue("Profile1LinkON", "FALSE");
                    break;
                case 2:
                    aKey.SetValue("Profile2LinkON", "FALSE");
                    break;
                case 3:
                    aKey.SetValue("Profile3LinkON", "FALSE");
                    break;
                case 4:
                    aKey.SetValue("Profile4LinkON", "FALSE");
                    break;
                case 5:
                    aKey.SetValue("Profile5LinkON", "FALSE");
                    break;
                case 6:
                    aKey.SetValue("Profile6LinkON", "FALSE");
                    break;
                case 7:
                    aKey.SetValue("Profile7LinkON", "FALSE");
                    break;
                case 8:
                    aKey.SetValue("Profile8LinkON", "FALSE");
                    break;
                case 9:
                    aKey.SetValue("Profile9LinkON", "FALSE");
                    break;
            }

        }
        #endregion

        private void Window_Deactivated(object sender, EventArgs e)
        {
            // While an owned window is open, losing focus dims this window to the shared opacity.
            if (OwnedWindows.Count > 0)
            {
                Opacity = MainPage.Define.Opacity; //不透明度
            }
        }

        private void Window_Activated(object sender, EventArgs e)
        {


            if (OwnedWindows.Count > 0)
            {
                try
                {
                    // Full opacity returns once the first owned window has a dialog result, or if
                    // reading it throws. An owned window that is still open without a result keeps
                    // this window dimmed.
                    if (OwnedWindows[0].DialogResult.HasValue) //判別視窗子系是否有顯示
                    {
                        Opacity = 1;
                    }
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
        }

        //結束視窗_執行是否有取消
        private void Window_Closed(object sender, EventArgs e)
        {
            // Aborts the worker only while it is Running; a finished or unstarted worker is left
            // alone.
            if (ReadWriteThread != null)
            {
                if (ReadWriteThread.ThreadState == ThreadState.Running)
                {
                    ReadWriteThread.Abort();
                }
            }
        }

        private void Lan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The current language id is read before switching, because ReturnToolTipMultiLanEX
            // and SetTextEX convert existing texts from that language. Index -1, which the
            // language dialog handler sets briefly, selects nothing but still runs the conversion,
            // with the same language on both sides.
            int LId =  MainPage.Language.LanguageReturn();
            switch (Lan.SelectedIndex)
            {
                case 0: //英文 1033
                    MainPage.Language.LanguageSelect(1033, false);
                    break;
                case 1: //俄文 1049
                    MainPage.Language.LanguageSelect(1049, false);
                    break;
                case 2: //德文 1031
                    MainPage.Language.LanguageSelect(1031, false);

                    break;
                case 3: //法文 1036


                    MainPage.Language.LanguageSelect(1036, false);
                    break;
                case 4: //西班牙文 3082

                    MainPage.Language.LanguageSelect(3082, false);
                    break;
                case 5: //捷克共和國 1029

                    MainPage.Language.LanguageSelect(1029, false);
                    break;
                case 6: //波蘭 1045

                    MainPage.Language.LanguageSelect(1045, false);
                    break;
                case 7: //泰文 1054


                    MainPage.Language.LanguageSelect(1054, false);
                    break;
                case 8: //土耳其文 1055

                    MainPage.Language.LanguageSelect(1055, false);
                    break;
                case 9: //葡萄牙文 2070
                    MainPage.Language.LanguageSelect(2070, false);
                    break;
                case 10: //繁體中文 1028
                    MainPage.Language.LanguageSelect(1028, false);
                    break;
                case 11: // 簡 2052
                    MainPage.Language.LanguageSelect(2052, false);
                    break;
                case 12: // 日 1041
                    MainPage.Language.LanguageSelect(1041, false);
                    break;
                case 13: // 韓 1042
                    MainPage.Language.LanguageSelect(1042, false);
                    break;
            }

            //語系轉換測試
            MainWindow.OSD.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.OSD.Text, LId);
            // The main window's shared text fields are converted from LId to the newly selected
            // language, one field at a time.
            MainWindow.AppStart.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.AppStart.Text, LId);
            MainWindow.Exit.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Exit.Text, LId);
            MainWindow.Web.Text = MainPage.Language.ReturnToolTipMultiLanEX(MainWindow.Web.Text, LId);

            // Finally, the texts of every child of this window's main grid are converted from LId.
            MainPage.Language.SetTextEX(MainG.Children, LId);
        }
    }
}
