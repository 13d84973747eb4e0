/*
 * Edits two on/off settings, held in bytes 11 and 13 of a profile array passed in by the caller,
 * through the checkboxes WheelB and LOGOB, and sends each change to the mouse at once as feature
 * reports. The constructor copies the profile into a working array and an untouched copy, then
 * sets both checkboxes so their Checked/Unchecked handlers run and push the starting values to the
 * device. OK copies the working bytes into the shared EEPROM profile buffers for the profile in
 * MainPage.Define.NowProfile. CANCEL writes the untouched bytes back to the device. A window hook
 * added on load refreshes the checkboxes from EEPROM.EEPROMAddress.ProfileData when certain
 * messages arrive.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace PritaTix.WindowControl.FBLACKV2
{
    /// <summary>
    /// LightOption.xaml 的互動邏輯
    /// </summary>
    public partial class LightOption : Window
    {
        /// <summary>
        /// Data is the working copy that the checkbox handlers change; RawData keeps the bytes as
        /// they were when loaded, so CANCEL can restore bytes 11 and 13 on the device.
        /// </summary>
        byte[] Data, RawData;
        /// <summary>
        /// Last mouse position relative to the window, updated on every MouseMove and read by
        /// Window_MouseLeftButtonDown to decide whether a press may drag the window.
        /// </summary>
        private Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// White brush passed to every MainPage.LabelSet.BackGround call in this window.
        /// </summary>
        SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        public LightOption(byte[] Profile)
        {
            // initData must run after InitializeComponent, because it sets IsChecked on LOGOB and
            // WheelB and their handlers touch Wheel, Logo and the XAML labels.
            InitializeComponent();
            MainPage.Functions.PathUIString(MainG.Children);
            initData(Profile);
        }
        /// <summary>
        /// Fills the shared EEPROM.EEPROMAddress.ProfileData and ProfileName for profile P (0 to
        /// 4). The first time, it reads them from the device. Later calls copy them from the cached
        /// ProfileNData/ProfileNName arrays. Any other P returns without changes.
        /// </summary>
        private void LoadProfileData(byte P)
        {
            switch (P)
            {
                case 0: //取得設定1
                    // A null cache means this profile has never been read, so the bytes come from
                    // the device one address at a time; once filled, the cache is used and the
                    // device is not read again.
                    if (EEPROM.EEPROMAddress.Profile1Data == null)
                    {
                        // Name block base for profile 1 is 256 * 59 = 15104. Profiles 2 to 4 add
                        // 64, 128 and 192, and profile 5 starts at 256 * 60 = 15360, so each name
                        // block is 64 addresses apart.
                        int Address = 256 * 59;
                        // Each read is a pair of calls: a 0xdf report with the address split into
                        // a low byte (index 2, Address % 256) and a high byte (index 4, Address /
                        // 256), then GetFeature, whose byte 2 holds the value. For 15104 that is
                        // low 0, high 59.
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xdf, (byte)(Address % 256), 0x00, (byte)(Address / 256) }, MainPage.Define.MouseDevice, 9);
                        byte[] DataFlash = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                        // The byte at the block base is kept both as this profile's P1L and as the
                        // shared PL.
                        EEPROM.EEPROMAddress.P1L = DataFlash[2];
                        EEPROM.EEPROMAddress.PL = DataFlash[2];
                        DataFlash = new byte[9];
                        // i runs from 1 to 46, so the 46 bytes after the base go to
                        // ProfileName[0..45]. Both name arrays must hold at least 46 bytes.
                        for (int i = 1; i < 47; i++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xdf, (byte)((Address + (i)) % 256), 0x00, (byte)((Address + (i)) / 256) }, MainPage.Define.MouseDevice, 9);
                            DataFlash = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[i - 1] = DataFlash[2];
                            EEPROM.EEPROMAddress.Profile1Name[i - 1] = DataFlash[2];
                        }
                        // Data for profile 1 starts at address 256, separate from the name block.
                        Address = 256; //DATA起始位置
                        // The cache is sized like ProfileData, but only the first 70 bytes are
                        // filled below, so ProfileData must hold at least 70 bytes.
                        EEPROM.EEPROMAddress.Profile1Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int i = 0; i < 70; i++)
                        {
                            // Worked example: the last step i = 69 reads address 325, sent as low
                            // byte 69 and high byte 1.
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xdf, (byte)((Address + (i)) % 256), 0x00, (byte)((Address + (i)) / 256) }, MainPage.Define.MouseDevice, 9);
                            DataFlash = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[(i)] = DataFlash[2];
                            EEPROM.EEPROMAddress.Profile1Data[i] = DataFlash[2];
                        }
                    }
                    else
                    {
                        // Cached path: copies the whole cached data and name into the shared
                        // buffers, which other code reads as the current profile. PL is not
                        // updated on this path.
                        for (int i = 0; EEPROM.EEPROMAddress.Profile1Data.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileData[i] = EEPROM.EEPROMAddress.Profile1Data[i];
                        }
                        for (int i = 0; EEPROM.EEPROMAddress.Profile1Name.Length > i; i++)
                        {
                            EEPROM.EEPROMAddress.ProfileName[i] = EEPROM.EEPROMAddress.Profile1Name[i];
                        }
                    }
                    break;
                case 1: //取得設定2
                    if (EEPROM.EEPROMAddress.Profile2Data == null)
                    {
                        // 15104 + 64 = 15168, sent as low byte 64, high byte 59.
                        int Address = 256 * 59 + 64;
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xdf, (byte)(Address % 256), 0x00, (byte)(Address / 256) }, MainPage.Define.MouseDevice, 9);
                        byte[] DataFlash = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.P2L = DataFlash[2];
                        EEPROM.EEPROMAddress.PL = DataFlash[2];
                        DataFlash = new byte[9];
                        for (int i = 1; i < 47; i++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xdf, (byte)((Address + (i)) % 256), 0x00, (byte)((Address + (i)) / 256) }, MainPage.Define.MouseDevice, 9);
                            DataFlash = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[i - 1] = DataFlash[2];
                            EEPROM.EEPROMAddress.Profile2Name[i - 1] = DataFlash[2];
                        }
                        // Profile 2 data starts at 336, 80 addresses after profile 1; profiles 3,
                        // 4 and 5 start at 416, 512 and 592.
                        Address = 80 + 256; //DATA起始位置
                        EEPROM.EEPROMAddress.Profile2Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int i = 0; i < 70; i++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xdf, (byte)((Address + (i)) % 256), 0x00, (byte)((Address + (i)) / 256) }, MainPage.Define.MouseDevice, 9);
                            DataFlash = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[i] = DataFlash[2];
                            EEPROM.EEPROMAddress.Profile2Data[i] = DataFlash[2];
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
                    }
                    break;
                case 2: //取得設定3
                    if (EEPROM.EEPROMAddress.Profile3Data == null)
                    {
                        // 15104 + 128 = 15232, sent as low byte 128, high byte 59.
                        int Address = 256 * 59 + 128;
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xdf, (byte)(Address % 256), 0x00, (byte)(Address / 256) }, MainPage.Define.MouseDevice, 9);
                        byte[] DataFlash = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.P3L = DataFlash[2];
                        EEPROM.EEPROMAddress.PL = DataFlash[2];
                        DataFlash = new byte[9];
                        for (int i = 1; i < 47; i++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xdf, (byte)((Address + (i)) % 256), 0x00, (byte)((Address + (i)) / 256) }, MainPage.Define.MouseDevice, 9);
                            DataFlash = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[i - 1] = DataFlash[2];
                            EEPROM.EEPROMAddress.Profile3Name[i - 1] = DataFlash[2];
                        }
                        // 416 is sent as low byte 160, high byte 1.
                        Address = 160 + 256; //DATA起始位置
                        EEPROM.EEPROMAddress.Profile3Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int i = 0; i < 70; i++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xdf, (byte)((Address + (i)) % 256), 0x00, (byte)((Address + (i)) / 256) }, MainPage.Define.MouseDevice, 9);
                            DataFlash = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[i] = DataFlash[2];
                            EEPROM.EEPROMAddress.Profile3Data[i] = DataFlash[2];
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
                    }
                    break;
                case 3: //取得設定4
                    if (EEPROM.EEPROMAddress.Profile4Data == null)
                    {
                        // 15104 + 192 = 15296, sent as low byte 192, high byte 59.
                        int Address = 256 * 59 + 192;
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xdf, (byte)(Address % 256), 0x00, (byte)(Address / 256) }, MainPage.Define.MouseDevice, 9);
                        byte[] DataFlash = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.P4L = DataFlash[2];
                        EEPROM.EEPROMAddress.PL = DataFlash[2];
                        DataFlash = new byte[9];
                        for (int i = 1; i < 47; i++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xdf, (byte)((Address + (i)) % 256), 0x00, (byte)((Address + (i)) / 256) }, MainPage.Define.MouseDevice, 9);
                            DataFlash = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[i - 1] = DataFlash[2];
                            EEPROM.EEPROMAddress.Profile4Name[i - 1] = DataFlash[2];
                        }
                        // Profile 4 data starts at 512, 96 addresses after profile 3 rather than
                        // 80.
                        Address = 2 * 256; //DATA起始位置
                        EEPROM.EEPROMAddress.Profile4Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int i = 0; i < 70; i++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xdf, (byte)((Address + (i)) % 256), 0x00, (byte)((Address + (i)) / 256) }, MainPage.Define.MouseDevice, 9);
                            DataFlash = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[i] = DataFlash[2];
                            EEPROM.EEPROMAddress.Profile4Data[i] = DataFlash[2];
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
                    }
                    break;
                case 4: //取得設定5
                    if (EEPROM.EEPROMAddress.Profile5Data == null)
                    {
                        // 15360 is sent as low byte 0, high byte 60.
                        int Address = 256 * 60;
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xdf, (byte)(Address % 256), 0x00, (byte)(Address / 256) }, MainPage.Define.MouseDevice, 9);
                        byte[] DataFlash = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.P5L = DataFlash[2];
                        EEPROM.EEPROMAddress.PL = DataFlash[2];
                        DataFlash = new byte[9];
                        for (int i = 1; i < 47; i++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xdf, (byte)((Address + (i)) % 256), 0x00, (byte)((Address + (i)) / 256) }, MainPage.Define.MouseDevice, 9);
                            DataFlash = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[i - 1] = DataFlash[2];
                            EEPROM.EEPROMAddress.Profile5Name[i - 1] = DataFlash[2];
                        }
                        // 592 is sent as low byte 80, high byte 2; the 70 bytes run up to 661.
                        Address = 80 + 2 * 256; //DATA起始位置
                        EEPROM.EEPROMAddress.Profile5Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int i = 0; i < 70; i++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xdf, (byte)((Address + (i)) % 256), 0x00, (byte)((Address + (i)) / 256) }, MainPage.Define.MouseDevice, 9);
                            DataFlash = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[i] = DataFlash[2];
                            EEPROM.EEPROMAddress.Profile5Data[i] = DataFlash[2];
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
                    }
                    break;
                default:
                    // Profile indexes outside 0 to 4 leave all shared buffers untouched.
                    return;
            }
        }
        /// <summary>
        /// Also called from WndProc, which replaces both arrays with the shared profile. Profile
        /// must hold at least 14 bytes, since bytes 11 and 13 are read.
        /// </summary>
        private void initData(byte[] Profile)
        {
            // Two separate arrays, so edits to Data never change RawData or the caller's array.
            Data = new byte[Profile.Length];
            RawData = new byte[Profile.Length];
            for (int i = 0; Data.Length > i; i++)
            {
                Data[i] = Profile[i];
                RawData[i] = Profile[i];
            }
            // Setting IsChecked to the value it already has raises no event, so the opposite value
            // is set first. This makes the matching handler always run and send the value to the
            // device. A nonzero byte becomes checked, which rewrites it: for example, Data[13] =
            // 0x05 ends as 0x20. If the box was already checked, setting it false first also sends
            // a 0x00 write before the final one.
            if (Data[13] != 0)
            { LOGOB.IsChecked = false; LOGOB.IsChecked = true; }
            else
            { LOGOB.IsChecked = true; LOGOB.IsChecked = false; }
            if (Data[11] != 0)
            { WheelB.IsChecked = false; WheelB.IsChecked = true; }
            else
            { WheelB.IsChecked = true; WheelB.IsChecked = false; }
        }
        /// <summary>
        /// Hook added in Window_Loaded. It returns IntPtr.Zero and never sets handled, so every
        /// message still reaches normal WPF processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            #region WIN7 更新L
            // Only message 0x00FF is looked at; all other messages pass through untouched.
            if (Msg == 0x00FF)
            {
                switch ((int)wParam)
                {
                    // For these two wParam values, Data, RawData and both checkboxes are rebuilt
                    // from the shared ProfileData. This also resets what CANCEL would restore.
                    case 420:
                    case 676:
                        initData(EEPROM.EEPROMAddress.ProfileData);
                        break;
                    default:
                        break;
                }
            }
            #endregion
            return IntPtr.Zero;
        }
        private void OK_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press as handled keeps it from bubbling further as an unhandled
            // MouseDown.
            e.Handled = true;
        }
        /// <summary>
        /// Shared hover handler for the OK and CANCEL labels; both switch to the same "on" button
        /// image, and any other sender is ignored.
        /// </summary>
        private void OK_MouseEnter(object sender, MouseEventArgs e)
        {
            var Text = (Label)sender;
            if (Text.Name == "OK")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
            }
            else if (Text.Name == "CANCEL")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
            }
        }
        /// <summary>
        /// Restores the "off" button image when the pointer leaves OK or CANCEL.
        /// </summary>
        private void OK_MouseLeave(object sender, MouseEventArgs e)
        {
            var Text = (Label)sender;
            if (Text.Name == "OK")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
            }
            else if (Text.Name == "CANCEL")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
            }
        }
        /// <summary>
        /// Release handler for both buttons, told apart by the label's Name.
        /// </summary>
        private void OK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var Text = (Label)sender;
            if (Text.Name == "OK")
            {
                // Each working byte goes into the shared ProfileData and into the cache for
                // NowProfile. That cache must already exist and be at least Data.Length long, or
                // the copy throws. If NowProfile is outside 0 to 4, only ProfileData is updated.
                for (int i = 0; Data.Length > i; i++)
                {
                    EEPROM.EEPROMAddress.ProfileData[i] = Data[i];
                    switch (MainPage.Define.NowProfile)
                    {
                        case 0:
                            EEPROM.EEPROMAddress.Profile1Data[i] = Data[i];
                            break;
                        case 1:
                            EEPROM.EEPROMAddress.Profile2Data[i] = Data[i];
                            break;
                        case 2:
                            EEPROM.EEPROMAddress.Profile3Data[i] = Data[i];
                            break;
                        case 3:
                            EEPROM.EEPROMAddress.Profile4Data[i] = Data[i];
                            break;
                        case 4:
                            EEPROM.EEPROMAddress.Profile5Data[i] = Data[i];
                            break;
                        default:
                            break;
                    }
                }
                // Setting DialogResult closes a window opened with ShowDialog and returns true to
                // the caller.
                this.DialogResult = true;
            }
            else if (Text.Name == "CANCEL")
            {
                // Nothing is written to the shared buffers. The device gets back the bytes 11 and
                // 13 it had when the data was loaded, then the same trailing 3,3,3 report that
                // every change in this window sends.
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 15, 0x00, 11, RawData[11] }, MainPage.Define.MouseDevice, 9);
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 15, 0x00, 13, RawData[13] }, MainPage.Define.MouseDevice, 9);
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 3, 3, 3 }, MainPage.Define.MouseDevice, 9);
                this.DialogResult = false;
            }
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging is allowed only when the last recorded pointer position lies in the
            // top-left strip (x < 359, y < 33). DragMove throws InvalidOperationException when the
            // left button is no longer down, so that exception is ignored.
            try { if (WindowMouseXY.X < 359 && WindowMouseXY.Y < 33) { DragMove(); } }
            catch (InvalidOperationException) { }
        }
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            // Stores the position read by the drag check on the next button press.
            WindowMouseXY = Mouse.GetPosition(this);
        }
        private void WheelB_MouseEnter(object sender, MouseEventArgs e)
        {
            // While the pointer is over WheelB, LinkI shows a connector image; leaving clears it.
            MainPage.LabelSet.BackGround(LinkI, new Uri("pack://application:,,,/Resources/BLACKV2/V2WheelLine.png", UriKind.Absolute), Color1);
        }
        private void WheelB_MouseLeave(object sender, MouseEventArgs e)
        { LinkI.Background = null; }
        private void LOGOB_MouseEnter(object sender, MouseEventArgs e)
        {
            // The same as WheelB, for LOGOB with LinkII.
            MainPage.LabelSet.BackGround(LinkII, new Uri("pack://application:,,,/Resources/BLACKV2/V2LogoLine.png", UriKind.Absolute), Color1);
        }
        private void LOGOB_MouseLeave(object sender, MouseEventArgs e)
        { LinkII.Background = null; }
        /// <summary>
        /// Shared Checked handler for both checkboxes. Checking sets the byte to a fixed nonzero
        /// value, 0x10 for WheelB at index 11 and 0x20 for LOGOB at index 13. It writes that byte
        /// to the device in a 0xc4 report whose index 4 is the byte index.
        /// </summary>
        private void LOGOB_Checked(object sender, RoutedEventArgs e)
        {
            var bx = (CheckBox)sender;
            if (bx.Name == "WheelB")
            {
                // The Checked state gets the localized "Off" text as both content and tooltip.
                bx.Content = MainPage.Language.ReturnToolTipMultiLan("Off");
                bx.ToolTip = bx.Content;
                Data[11] = 0x10;
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 15, 0x00, 11, Data[11] }, MainPage.Define.MouseDevice, 9);
                // Checking also clears this zone's Wheel or Logo background; the Unchecked handler
                // does not set it back.
                Wheel.Background = null;
            }
            else if (bx.Name == "LOGOB")
            {
                bx.Content = MainPage.Language.ReturnToolTipMultiLan("Off");
                bx.ToolTip = bx.Content;
                Data[13] = 0x20;
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 15, 0x00, 13, Data[13] }, MainPage.Define.MouseDevice, 9);
                Logo.Background = null;
            }
            // Sent after every toggle, and after CANCEL's restore, once the byte write is done, so
            // a change always ends with this report.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 3, 3, 3 }, MainPage.Define.MouseDevice, 9);
        }
        /// <summary>
        /// Mirror of the Checked handler: unchecking sets the byte to 0x00, shows the localized
        /// "On" text and sends the same two reports.
        /// </summary>
        private void LOGOB_Unchecked(object sender, RoutedEventArgs e)
        {
            var bx = (CheckBox)sender;
            if (bx.Name == "WheelB")
            {
                bx.Content = MainPage.Language.ReturnToolTipMultiLan("On");
                bx.ToolTip = bx.Content;
                Data[11] = 0x00;
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 15, 0x00, 11, Data[11] }, MainPage.Define.MouseDevice, 9);
            }
            else if (bx.Name == "LOGOB")
            {
                bx.Content = MainPage.Language.ReturnToolTipMultiLan("On");
                bx.ToolTip = bx.Content;
                Data[13] = 0x00;
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 15, 0x00, 13, Data[13] }, MainPage.Define.MouseDevice, 9);
            }
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xc4, 3, 3, 3 }, MainPage.Define.MouseDevice, 9);
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            #region WIN7 WM_Message
            // The window handle exists only once the window has been shown, so the hook is
            // attached in Loaded rather than in the constructor.
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(WndProc);
            #endregion
        }
    }
}
