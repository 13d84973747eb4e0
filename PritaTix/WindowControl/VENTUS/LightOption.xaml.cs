/*
 * Shows a dialog with three on/off check boxes, named logo, wheel and left, and sends each change
 * to the mouse as soon as it is made. The constructor copies the given profile into a working copy
 * and a snapshot, then sets each box from byte 11, 13 or 12. Setting a box runs the shared Checked
 * or Unchecked handler, which rewrites the matching working byte and sends feature reports. OK
 * copies the working copy into the shared current profile and into the slot array chosen by
 * NowProfile, while Cancel sends the snapshot bytes back to the device. LoadProfileData fills the
 * shared profile and name buffers for a slot, either by reading device memory one byte per request
 * or from that slot's cached arrays.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Input;
using System.Drawing.Printing;
using Microsoft.Win32;

namespace PritaTix.WindowControl.VENTUS
{
    /// <summary>
    /// LightOption.xaml 的互動邏輯
    /// </summary>
    public partial class LightOption : Window
    {
        /// <summary>
        /// Working copy of the profile. The check-box handlers write indices 11, 12 and 13 here,
        /// and OK copies all of it into the shared profile buffers.
        /// </summary>
        private byte[] Data;
        /// <summary>
        /// Snapshot of the profile as passed in, or as reloaded by WndProc. Cancel sends its bytes
        /// 11 to 13 back to the device to undo the changes the check boxes made live.
        /// </summary>
        private byte[] RawData;
        /// <summary>
        /// Last mouse position relative to the window, set by Window_MouseMove and read by
        /// Window_MouseLeftButtonDown to decide whether a press starts a drag. It stays (0,0) until
        /// the first move.
        /// </summary>
        private System.Windows.Point WindowMouseXY = new System.Windows.Point(0, 0);
        /// <summary>
        /// White brush passed as the third argument to every MainPage.LabelSet.BackGround call in
        /// this window.
        /// </summary>
        private SolidColorBrush Color1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        /*=================================
        *  初始建構式
        *=================================*/
        #region Initialize and Get UI Data
        public LightOption(byte[] Profile)
        {
            // InitializeComponent must run first, because initData sets the check boxes, and their
            // handlers use the named elements Wheel, Logo and LeftL.
            InitializeComponent();
            PathUIString();
            // Setting the boxes raises their Checked or Unchecked handlers. Building the window
            // therefore already sends feature reports to the mouse for all three settings.
            initData(Profile);
        }
        private void PathUIString()
        {
            MainPage.Functions.PathUIString(this.MainG.Children);
        }
        /// <summary>
        /// Makes EEPROMAddress.ProfileData and ProfileName hold slot P, for P from 0 to 4; any
        /// other P changes nothing. On a slot's first use it reads the device one byte per
        /// SetFeature/GetFeature pair and caches the bytes in the slot's own arrays. Later calls
        /// only copy from that cache.
        /// </summary>
        private void LoadProfileData(byte P)
        {
            switch (P)
            {
                case 0:
                    if (EEPROM.EEPROMAddress.Profile1Data == null)
                    {
                        // Slot 0's header starts at 0x3B00: one byte at the base, then 46 name
                        // bytes at base+1 to base+46. Slots 1 to 4 use the bases 0x3B40, 0x3B80,
                        // 0x3BC0 and 0x3C00, each 0x40 apart.
                        int MicAddress = 0x3B00;

                        // A read request is 0x00, 0xDF, address low byte, 0x00, address high byte,
                        // and the byte read back sits at index 2 of the GetFeature reply. For
                        // 0x3B00 the request carries 0x00 as the low byte and 0x3B as the high
                        // byte.
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, (byte)(MicAddress % 256), 0x00, (byte)(MicAddress / 256) }, MainPage.Define.MouseDevice, 9);
                        byte[] rticOutData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                        // The byte at the base address is stored both for this slot (P1L) and as
                        // the current value (PL).
                        EEPROM.EEPROMAddress.P1L = rticOutData[2];
                        EEPROM.EEPROMAddress.PL = rticOutData[2];

                        byte[] Name = new byte[9];
                        // x runs from 1 to 46, so the name bytes fill indices 0 to 45. For x = 5
                        // the address is 0x3B05, sent as low byte 0x05 and high byte 0x3B.
                        for (int x = 1; x < 47; x++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, (byte)((MicAddress + x) % 256), 0x00, (byte)((MicAddress + x) / 256) }, MainPage.Define.MouseDevice, 9);
                            Name = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[x - 1] = Name[2];
                            EEPROM.EEPROMAddress.Profile1Name[x - 1] = Name[2];
                        }

                        // The 70 data bytes of slots 0 to 4 start at 0x100, 0x150, 0x1A0, 0x200
                        // and 0x250.
                        MicAddress = 0x100;
                        // The cache is sized like ProfileData, but only its first 70 bytes come
                        // from the device. Because it is no longer null, the next call for this
                        // slot takes the cached path.
                        EEPROM.EEPROMAddress.Profile1Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int x = 0; x < 70; x++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, (byte)((MicAddress + x) % 256), 0x00, (byte)((MicAddress + x) / 256) }, MainPage.Define.MouseDevice, 9);
                            Name = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[x] = Name[2];
                            EEPROM.EEPROMAddress.Profile1Data[x] = Name[2];
                        }
                        return;
                    }
                    // Cached path: every cache byte and every name byte is copied over the current
                    // buffers. PL is not set here and keeps its last value.
                    for (int x = 0; x < EEPROM.EEPROMAddress.Profile1Data.Length; x++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[x] = EEPROM.EEPROMAddress.Profile1Data[x];
                    }
                    for (int x = 0; x < EEPROM.EEPROMAddress.Profile1Name.Length; x++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[x] = EEPROM.EEPROMAddress.Profile1Name[x];
                    }
                    return;
                // Slots 1 to 4 follow the same steps as case 0, each with its own addresses,
                // length field and cache arrays.
                case 1:
                    if (EEPROM.EEPROMAddress.Profile2Data == null)
                    {
                        int MicAddress = 0x3B40;

                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, (byte)(MicAddress % 256), 0x00, (byte)(MicAddress / 256) }, MainPage.Define.MouseDevice, 9);
                        byte[] rticOutData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.P2L = rticOutData[2];
                        EEPROM.EEPROMAddress.PL = rticOutData[2];

                        byte[] Name = new byte[9];
                        for (int x = 1; x < 47; x++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, (byte)((MicAddress + x) % 256), 0x00, (byte)((MicAddress + x) / 256) }, MainPage.Define.MouseDevice, 9);
                            Name = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[x - 1] = Name[2];
                            EEPROM.EEPROMAddress.Profile2Name[x - 1] = Name[2];
                        }

                        MicAddress = 0x150;
                        EEPROM.EEPROMAddress.Profile2Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int x = 0; x < 70; x++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, (byte)((MicAddress + x) % 256), 0x00, (byte)((MicAddress + x) / 256) }, MainPage.Define.MouseDevice, 9);
                            Name = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[x] = Name[2];
                            EEPROM.EEPROMAddress.Profile2Data[x] = Name[2];
                        }
                        return;
                    }
                    for (int x = 0; x < EEPROM.EEPROMAddress.Profile2Data.Length; x++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[x] = EEPROM.EEPROMAddress.Profile2Data[x];
                    }
                    for (int x = 0; x < EEPROM.EEPROMAddress.Profile2Name.Length; x++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[x] = EEPROM.EEPROMAddress.Profile2Name[x];
                    }
                    return;
                case 2:
                    if (EEPROM.EEPROMAddress.Profile3Data == null)
                    {
                        int MicAddress = 0x3B80;

                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, (byte)(MicAddress % 256), 0x00, (byte)(MicAddress / 256) }, MainPage.Define.MouseDevice, 9);
                        byte[] rticOutData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.P3L = rticOutData[2];
                        EEPROM.EEPROMAddress.PL = rticOutData[2];

                        byte[] Name = new byte[9];
                        for (int x = 1; x < 47; x++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, (byte)((MicAddress + x) % 256), 0x00, (byte)((MicAddress + x) / 256) }, MainPage.Define.MouseDevice, 9);
                            Name = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[x - 1] = Name[2];
                            EEPROM.EEPROMAddress.Profile3Name[x - 1] = Name[2];
                        }

                        MicAddress = 0x1A0;
                        EEPROM.EEPROMAddress.Profile3Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int x = 0; x < 70; x++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, (byte)((MicAddress + x) % 256), 0x00, (byte)((MicAddress + x) / 256) }, MainPage.Define.MouseDevice, 9);
                            Name = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[x] = Name[2];
                            EEPROM.EEPROMAddress.Profile3Data[x] = Name[2];
                        }
                        return;
                    }
                    for (int x = 0; x < EEPROM.EEPROMAddress.Profile3Data.Length; x++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[x] = EEPROM.EEPROMAddress.Profile3Data[x];
                    }
                    for (int x = 0; x < EEPROM.EEPROMAddress.Profile3Name.Length; x++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[x] = EEPROM.EEPROMAddress.Profile3Name[x];
                    }
                    return;
                case 3:
                    if (EEPROM.EEPROMAddress.Profile4Data == null)
                    {
                        int MicAddress = 0x3BC0;

                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, (byte)(MicAddress % 256), 0x00, (byte)(MicAddress / 256) }, MainPage.Define.MouseDevice, 9);
                        byte[] rticOutData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.P4L = rticOutData[2];
                        EEPROM.EEPROMAddress.PL = rticOutData[2];

                        byte[] Name = new byte[9];
                        for (int x = 1; x < 47; x++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, (byte)((MicAddress + x) % 256), 0x00, (byte)((MicAddress + x) / 256) }, MainPage.Define.MouseDevice, 9);
                            Name = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[x - 1] = Name[2];
                            EEPROM.EEPROMAddress.Profile4Name[x - 1] = Name[2];
                        }

                        MicAddress = 0x200;
                        EEPROM.EEPROMAddress.Profile4Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int x = 0; x < 70; x++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, (byte)((MicAddress + x) % 256), 0x00, (byte)((MicAddress + x) / 256) }, MainPage.Define.MouseDevice, 9);
                            Name = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[x] = Name[2];
                            EEPROM.EEPROMAddress.Profile4Data[x] = Name[2];
                        }
                        return;
                    }
                    for (int x = 0; x < EEPROM.EEPROMAddress.Profile4Data.Length; x++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[x] = EEPROM.EEPROMAddress.Profile4Data[x];
                    }
                    for (int x = 0; x < EEPROM.EEPROMAddress.Profile4Name.Length; x++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[x] = EEPROM.EEPROMAddress.Profile4Name[x];
                    }
                    return;
                case 4:
                    if (EEPROM.EEPROMAddress.Profile5Data == null)
                    {
                        int MicAddress = 0x3C00;

                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, (byte)(MicAddress % 256), 0x00, (byte)(MicAddress / 256) }, MainPage.Define.MouseDevice, 9);
                        byte[] rticOutData = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                        EEPROM.EEPROMAddress.P5L = rticOutData[2];
                        EEPROM.EEPROMAddress.PL = rticOutData[2];

                        byte[] Name = new byte[9];
                        for (int x = 1; x < 47; x++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, (byte)((MicAddress + x) % 256), 0x00, (byte)((MicAddress + x) / 256) }, MainPage.Define.MouseDevice, 9);
                            Name = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileName[x - 1] = Name[2];
                            EEPROM.EEPROMAddress.Profile5Name[x - 1] = Name[2];
                        }

                        MicAddress = 0x250;
                        EEPROM.EEPROMAddress.Profile5Data = new byte[EEPROM.EEPROMAddress.ProfileData.Length];
                        for (int x = 0; x < 70; x++)
                        {
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, (byte)((MicAddress + x) % 256), 0x00, (byte)((MicAddress + x) / 256) }, MainPage.Define.MouseDevice, 9);
                            Name = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 9);
                            EEPROM.EEPROMAddress.ProfileData[x] = Name[2];
                            EEPROM.EEPROMAddress.Profile5Data[x] = Name[2];
                        }
                        return;
                    }
                    for (int x = 0; x < EEPROM.EEPROMAddress.Profile5Data.Length; x++)
                    {
                        EEPROM.EEPROMAddress.ProfileData[x] = EEPROM.EEPROMAddress.Profile5Data[x];
                    }
                    for (int x = 0; x < EEPROM.EEPROMAddress.Profile5Name.Length; x++)
                    {
                        EEPROM.EEPROMAddress.ProfileName[x] = EEPROM.EEPROMAddress.Profile5Name[x];
                    }
                    return;
            }
        }
        private void initData(byte[] Profile)
        {
            // Both arrays take the profile's length. Indices 11 to 13 are read below, so the
            // profile must hold at least 14 bytes.
            Data = new byte[Profile.Length];
            RawData = new byte[Profile.Length];
            for (int i = 0; i < Data.Length; i++)
            {
                Data[i] = Profile[i];
                RawData[i] = Profile[i];
            }

            // Each box is first set to the opposite state, because WPF raises Checked and
            // Unchecked only when the state changes; this way the handler always runs. Example:
            // Data[11] = 5 sets LOGOB false, then true. LOGOB_Checked then stores 32 in Data[11]
            // and sends it, while RawData[11] keeps 5.
            if (Data[11] != 0)
            {
                LOGOB.IsChecked = false;
                LOGOB.IsChecked = true;
            }
            else
            {
                LOGOB.IsChecked = true;
                LOGOB.IsChecked = false;
            }
            // The boxes are handled in the order logo (11), wheel (13), left (12). Each handler
            // sends its own report and then the trailing 0xC4 03 03 03 report.
            if (Data[13] != 0)
            {
                WheelB.IsChecked = false;
                WheelB.IsChecked = true;
            }
            else
            {
                WheelB.IsChecked = true;
                WheelB.IsChecked = false;
            }
            if (Data[12] != 0)
            {
                LeftB.IsChecked = false;
                LeftB.IsChecked = true;
            }
            else
            {
                LeftB.IsChecked = true;
                LeftB.IsChecked = false;
            }
        }
        /// <summary>
        /// Message hook added in Window_Loaded. For message 0xFF with wParam 420 or 676 it reloads
        /// Data and RawData from the shared ProfileData and runs the three handlers again. A later
        /// Cancel therefore restores the reloaded values, not the ones given to the constructor.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (Msg == 0xFF)
            {
                int wParamhwidth = (int)wParam;
                if (wParamhwidth == 420 || wParamhwidth == 676)
                {
                    initData(EEPROM.EEPROMAddress.ProfileData);
                }
            }

            // Returning zero without setting handled leaves every message, including the ones
            // acted on, to normal processing.
            return IntPtr.Zero;
        }
        #endregion Initialize and Get UI Data

        #region MetroWindow Click

        /// <summary>
        /// Marks the press as handled so the routed event goes no further up the element tree.
        /// </summary>
        private void OK_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Only labels named OK or CANCEL change, and both get the same ON image; any other sender
        /// is left as it is. The cast throws if the sender is not a Label.
        /// </summary>
        private void OK_MouseEnter(object sender, MouseEventArgs e)
        {
            Label LB = (Label)sender;
            string LBN = LB.Name;
            if (LBN == "OK")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
            }
            else if (LBN == "CANCEL")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
            }
        }

        /// <summary>
        /// Puts the OFF image back on the same two labels. Other label names are ignored.
        /// </summary>
        private void OK_MouseLeave(object sender, MouseEventArgs e)
        {
            Label LB = (Label)sender;
            string LBN = LB.Name;
            if (LBN == "OK")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
            }
            else if (LBN == "CANCEL")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
            }
        }

        private void OK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Label LB = (Label)sender;
            string LBN = LB.Name;
            // OK commits the working copy; the device already holds these values from the
            // check-box handlers.
            if (LBN == "OK")
            {
                // Copies Data.Length bytes, so ProfileData and the chosen slot array must exist
                // and be at least that long. A NowProfile outside 0 to 4 updates ProfileData only.
                for (int i = 0; i < Data.Length; i++)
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
                    }
                }
                // Setting DialogResult closes the window when it was opened with ShowDialog, and
                // that call returns true.
                DialogResult = true;
            }
            else if (LBN == "CANCEL")
            {
                // Each report is 0x00, 0xC4, 0x0F, 0x00, then the index (0x0B = 11, 0x0C = 12,
                // 0x0D = 13) and the snapshot byte at that index. It is followed by the same 0xC4
                // 03 03 03 report the check-box handlers end with.
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x0B, RawData[11] }, MainPage.Define.MouseDevice, 9);
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x0C, RawData[12] }, MainPage.Define.MouseDevice, 9);
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x0D, RawData[13] }, MainPage.Define.MouseDevice, 9);
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x03, 0x03, 0x03 }, MainPage.Define.MouseDevice, 9);
                DialogResult = false;
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException when the left button is no longer down.
            // That exception is caught and ignored, so the press does nothing.
            try
            {
                // 361 - 1 - 1 = 359 and 35 - 1 - 1 = 33, so a drag starts only when the last
                // tracked position is left of x 359 and above y 33.
                if (WindowMouseXY.X < 361 - 1 - 1 && WindowMouseXY.Y < 35 - 1 - 1)
                {
                    //因為是無邊框視窗，所以呼叫DragMove達到拖移視窗的目的
                    DragMove();
                }
            }
            catch (System.InvalidOperationException)
            {

            }
        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            // The position is measured from the window's top-left corner.
            WindowMouseXY = Mouse.GetPosition(this);
        }

        /// <summary>
        /// Hovering a check box shows its guide image on LinkI, and the matching MouseLeave clears
        /// it to no background.
        /// </summary>
        private void WheelB_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround(LinkI, new Uri("pack://application:,,,/Resources/VENTUS/LightOptionWheelLine.png", UriKind.Absolute), Color1);
        }

        private void WheelB_MouseLeave(object sender, MouseEventArgs e)
        {
            LinkI.Background = null;
        }

        private void LOGOB_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround(LinkI, new Uri("pack://application:,,,/Resources/VENTUS/LightOptionLOGOLine.png", UriKind.Absolute), Color1);
        }

        private void LOGOB_MouseLeave(object sender, MouseEventArgs e)
        {
            LinkI.Background = null;
        }

        private void LeftB_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround(LinkI, new Uri("pack://application:,,,/Resources/VENTUS/LightOptionLeftLine.png", UriKind.Absolute), Color1);
        }

        private void LeftB_MouseLeave(object sender, MouseEventArgs e)
        {
            LinkI.Background = null;
        }

        /// <summary>
        /// Shared Checked handler for the three boxes, told apart by Name. It writes the on value
        /// (wheel 16, logo 32, left 16) into Data and sends it at once. The index byte in each
        /// report equals the Data position: 0x0D = 13, 0x0B = 11, 0x0C = 12.
        /// </summary>
        private void LOGOB_Checked(object sender, RoutedEventArgs e)
        {
            if (((CheckBox)sender).Name == "WheelB")
            {
                ((CheckBox)sender).Content = MainPage.Language.ReturnToolTipMultiLan("Off");
                ((CheckBox)sender).ToolTip = ((CheckBox)sender).Content;
                // The Content and ToolTip lines above set the box to the localized text for "Off".
                Data[13] = 16;
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x0D, Data[13] }, MainPage.Define.MouseDevice, 9);
                MainPage.LabelSet.BackGround(Wheel, new Uri("pack://application:,,,/Resources/VENTUS/LightOptionWheelON.png", UriKind.Absolute), Color1);
            }
            else if (((CheckBox)sender).Name == "LOGOB")
            {
                ((CheckBox)sender).Content = MainPage.Language.ReturnToolTipMultiLan("Off");
                ((CheckBox)sender).ToolTip = ((CheckBox)sender).Content;
                Data[11] = 32;
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x0B, Data[11] }, MainPage.Define.MouseDevice, 9);
                // The matching picture (Wheel, Logo or LeftL) gets its ON image; the Unchecked
                // handler clears it again.
                MainPage.LabelSet.BackGround(Logo, new Uri("pack://application:,,,/Resources/VENTUS/LightOptionLOGOON.png", UriKind.Absolute), Color1);
            }
            else if (((CheckBox)sender).Name == "LeftB")
            {
                ((CheckBox)sender).Content = MainPage.Language.ReturnToolTipMultiLan("Off");
                ((CheckBox)sender).ToolTip = ((CheckBox)sender).Content;
                Data[12] = 16;
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x0C, Data[12] }, MainPage.Define.MouseDevice, 9);
                MainPage.LabelSet.BackGround(LeftL, new Uri("pack://application:,,,/Resources/VENTUS/LightOptionLeftON.png", UriKind.Absolute), Color1);
            }
            // This report is sent after any branch, even when the sender's name matches none of
            // them.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x03, 0x03, 0x03 }, MainPage.Define.MouseDevice, 9);
        }
        /// <summary>
        /// Shared Unchecked handler: sets the box text to the localized "On", writes 0 to the same
        /// Data index, sends it with the same report layout as Checked, and clears the picture.
        /// </summary>
        private void LOGOB_Unchecked(object sender, RoutedEventArgs e)
        {
            if (((CheckBox)sender).Name == "WheelB")
            {
                ((CheckBox)sender).Content = MainPage.Language.ReturnToolTipMultiLan("On");
                ((CheckBox)sender).ToolTip = ((CheckBox)sender).Content;
                Data[13] = 0;
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x0D, Data[13] }, MainPage.Define.MouseDevice, 9);
                Wheel.Background = null;
            }
            else if (((CheckBox)sender).Name == "LOGOB")
            {
                ((CheckBox)sender).Content = MainPage.Language.ReturnToolTipMultiLan("On");
                ((CheckBox)sender).ToolTip = ((CheckBox)sender).Content;
                Data[11] = 0;
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x0B, Data[11] }, MainPage.Define.MouseDevice, 9);
                // The logo branch sets the ON image and then clears Background at once, so it ends
                // with no background like the other two.
                MainPage.LabelSet.BackGround(Logo, new Uri("pack://application:,,,/Resources/VENTUS/LightOptionLOGOON.png", UriKind.Absolute), Color1);
                Logo.Background = null;
            }
            else if (((CheckBox)sender).Name == "LeftB")
            {
                ((CheckBox)sender).Content = MainPage.Language.ReturnToolTipMultiLan("On");
                ((CheckBox)sender).ToolTip = ((CheckBox)sender).Content;
                Data[12] = 0;
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x0F, 0x00, 0x0C, Data[12] }, MainPage.Define.MouseDevice, 9);
                LeftL.Background = null;
            }
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x03, 0x03, 0x03 }, MainPage.Define.MouseDevice, 9);
        }
        #endregion MetroWindow Click

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The hook needs the window handle, which exists once Loaded is raised. WndProc sees
            // no messages before this point.
            var source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            // The hook stays attached for the life of the window's HwndSource.
            source.AddHook(new HwndSourceHook(this.WndProc));
        }
    }
}
