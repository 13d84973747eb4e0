/*
 * Drives a modal WPF dialog that edits one mouse profile held in a byte array: its DPI stage count
 * and active stage, per-stage X and Y sensitivity, report rate and a lift-off value. The
 * constructor copies the passed bytes into a working buffer and a second buffer, then decodes them
 * into the controls. Each control handler writes its change straight back into the working buffer
 * at offset 64 * MainPage.Define.NowProfile, so every edit depends on which profile is current.
 * The flag windowisactive separates code-driven control updates from user edits. The OK, Apply and
 * Cancel handlers move the working bytes against EEPROM.EEPROMAddress.ProfileData and the second
 * buffer, and the lift-off slider and the Apply and OK buttons send feature reports to
 * MainPage.Define.MouseDevice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace PritaTix.WindowControl.THERON
{
    /// <summary>
    /// Performace.xaml 的互動邏輯
    /// </summary>
    public partial class Performace : Window
    {
        /// <summary>
        /// Hands the children of the root grid MainG to the shared MainPage.Functions.PathUIString
        /// helper; the constructor calls it right after InitializeComponent, once those named
        /// elements exist.
        /// </summary>
        private void PathUIString()
        {
            MainPage.Functions.PathUIString(MainG.Children);
        }
        /// <summary>
        /// 視窗滑鼠座標
        /// </summary>
        private Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// White brush passed with the button images whenever the Apply label's background is
        /// swapped on mouse enter and leave.
        /// </summary>
        private SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        /// <summary>
        /// 滑鼠按鍵DPI數值
        /// </summary>
        private byte[] BProfileData;
        /// <summary>
        /// Second copy of the profile bytes, filled alongside the working copy in initData; the
        /// Apply handler copies changed bytes from index 4 onward into it, and the shown code never
        /// reads it otherwise.
        /// </summary>
        private byte[] BProfileRawData;
        /// <summary>
        /// Guard flag: while false, the slider, text and link handlers skip writing to the working
        /// buffer, so code that fills controls during a refresh does not count as a user edit. It
        /// is cleared at the start of a refresh and set again once the text boxes have been filled.
        /// </summary>
        private bool windowisactive;

        #region InitData
        /// <summary>
        /// Order matters here: the XAML elements must exist before PathUIString and initData touch
        /// them, and initData must run before the window is shown so the controls start out showing
        /// the passed profile.
        /// </summary>
        public Performace(byte[] Data)
        {
            InitializeComponent();
            PathUIString();
            initData(Data);
        }
        /// <summary>
        /// 改變DPI層級
        /// </summary>
        private void SwitchDPI()
        {
            // The profile's first byte is turned into an eight-character binary string, padded
            // with leading zeros so fixed positions work. Characters 0 to 3 hold the stage count,
            // 4 to 5 the report rate, and 6 to 7 the active stage. For example, 0x25 (37) gives
            // "100101", which is padded to "00100101".
            string s = Convert.ToString(BProfileData[64 * MainPage.Define.NowProfile], 2);
            if(s.Length<8)
            {
                int count=0;
                while(s.Length<8)
                {
                    s="0"+s;
                    count++;
                }
            }
            string d;
            d = s.Substring(6, 2);
            // The low two bits select the active stage and bring its panel to the front. Other
            // handlers find the active stage by checking which of D1 to D4 has ZIndex 1, so
            // exactly one panel must be set to 1. For example, "01" puts D2 on top.
            switch (Convert.ToInt32(d, 2))
            {
                case 0:
                    Panel.SetZIndex(D1, 1);
                    Panel.SetZIndex(D2, 0);
                    Panel.SetZIndex(D3, 0);
                    Panel.SetZIndex(D4, 0);
                    break;
                case 1:
                    Panel.SetZIndex(D1, 0);
                    Panel.SetZIndex(D2, 1);
                    Panel.SetZIndex(D3, 0);
                    Panel.SetZIndex(D4, 0);
                    break;
                case 2:
                    Panel.SetZIndex(D1, 0);
                    Panel.SetZIndex(D2, 0);
                    Panel.SetZIndex(D3, 1);
                    Panel.SetZIndex(D4, 0);
                    break;
                case 3:
                    Panel.SetZIndex(D1, 0);
                    Panel.SetZIndex(D2, 0);
                    Panel.SetZIndex(D3, 0);
                    Panel.SetZIndex(D4, 1);
                    break;
            }
            // The high nibble holds the stage count from 1 to 4, and SelectedIndex is set to that
            // count minus one. For example, "0010" selects index 1. Any other value matches no
            // case and leaves the selection unchanged. Changing the index fires
            // DLEVELS_SelectionChanged, which rewrites this same byte.
            switch (Convert.ToInt32(s.Substring(0, 4), 2))
            {
                case 1:
                    DLEVELS.SelectedIndex = 0;
                    break;
                case 2:
                    DLEVELS.SelectedIndex = 1;
                    break;
                case 3:
                    DLEVELS.SelectedIndex = 2;
                    break;
                case 4:
                    DLEVELS.SelectedIndex = 3;
                    break;
            }
            // The stage number is passed on so UpdateDPIUIValue can load that stage's values into
            // the sliders; the ZIndex must already be set, which is why this call comes last.
            UpdateDPIUIValue(Convert.ToByte(d, 2));
        }

        /// <summary>
        /// Resets the working copy and the second copy from Data, then decodes the stage, report
        /// rate and lift-off value into the controls. WndProc calls it again to reload, so any
        /// unsaved edits in the working copy are dropped.
        /// </summary>
        private void initData(byte[] Data)
        {
            BProfileData = new byte[Data.Length];
            BProfileRawData = new byte[Data.Length];
            for (int i = 0; Data.Length > i; i++)
            {
                BProfileData[i] = Data[i];
                BProfileRawData[i] = Data[i];
            }
            // SwitchDPI reads the buffer, so the copy loop above must finish first.
            SwitchDPI();
            #region 讀取鼠標ReportRate
            string s;
            s = Convert.ToString(BProfileData[64 * MainPage.Define.NowProfile], 2);
            if (s.Length < 8)
            {
                int count = 0;
                while (s.Length < 8)
                {
                    s = "0" + s;
                    count++;
                }
            }
            // Characters 4 to 5 of the padded byte give the report rate. 00 checks P1000, 01
            // checks P500, 10 checks P250 and 11 checks P125, and P125_Checked writes back with
            // this same mapping. Checking a button fires that handler, which rewrites the byte and
            // enables ApplyB.
            switch (Convert.ToByte(s.Substring(4, 2), 2))
            {
                case 0:
                    P1000.IsChecked = true;
                    break;
                case 1:
                    P500.IsChecked = true;
                    break;
                case 2:
                    P250.IsChecked = true;
                    break;
                case 3:
                    P125.IsChecked = true;
                    break;
            }
            #endregion

            #region 讀取鼠標Liftoff值
            // The lift-off value is read from the device instead of the profile buffer: a feature
            // report is written first, then a report is read back from the same device, and byte 2
            // of the reply holds the value.
            byte[] Rdata = { 0x00, 0xDF, 0x8E, 0x00, 0x00 };
            MainPage.Functions.SetFeature(Rdata, MainPage.Define.MouseDevice, 9);

            byte[] info;
            info = MainPage.Functions.GetFeature(0x00, MainPage.Define.MouseDevice, 0x09);
            // Only the low hex digit of the reply byte is used. For example, 0x27 formats as "27",
            // and the digit "7" sets the slider to 7. Digits below 5 snap the slider to its
            // Minimum.
            s = string.Format("{0:X2}", info[2]);
            string s1 = s.Substring(1, 1);
            if (Convert.ToInt16(s1, 16) < 5)
            {
                LiftOFFSlider.Value = LiftOFFSlider.Minimum;
            }
            else if (Convert.ToInt16(s1, 16) > 15)
            {
                LiftOFFSlider.Value = LiftOFFSlider.Maximum;
            }
            else
            {
                // Changing the slider's value here fires LiftOFFSlider_ValueChanged, which sends
                // the value straight back to the device.
                LiftOFFSlider.Value = Convert.ToInt16(s1, 16);
            }
            #endregion
        }

        /// <summary>
        /// Rebuilds the stage text boxes and sensitivity sliders from the working buffer; c is the
        /// active stage from 0 to 3. Stage n (1 to 4) keeps its Y value at offset n and its X value
        /// at offset n + 4. When the two bytes are equal, the stage is treated as linked and shows
        /// a single XY box instead of separate X and Y boxes.
        /// </summary>
        private void UpdateDPIUIValue(int c)
        {
            // Cleared first so the text and slider assignments below fire their change handlers
            // without writing back into the buffer or copying slider values.
            windowisactive = false;
            string s;
            s = ((LinkB2.Background as ImageBrush).ImageSource).ToString();
            // Linked check for stage 1: offset 1 (Y) against offset 5 (X). The three blocks that
            // follow do the same for stages 2 to 4, with offsets 2/6, 3/7 and 4/8.
            if (BProfileData[1 + 64 * MainPage.Define.NowProfile] == BProfileData[5 + 64 * MainPage.Define.NowProfile])//XY
            {
                T1X.Visibility = Visibility.Hidden;
                T1Y.Visibility = Visibility.Hidden;
                LT1X.Visibility = Visibility.Hidden;
                LT1Y.Visibility = Visibility.Hidden;
                T1X.IsEnabled = false;
                T1Y.IsEnabled = false;
                LT1X.IsEnabled = false;
                LT1Y.IsEnabled = false;
                T1XY.Visibility = Visibility.Visible;
                T1XY.IsEnabled = true;
            }
            else
            {
                T1X.Visibility = Visibility.Visible;
                T1Y.Visibility = Visibility.Visible;
                LT1X.Visibility = Visibility.Visible;
                LT1Y.Visibility = Visibility.Visible;
                T1X.IsEnabled = true;
                T1Y.IsEnabled = true;
                LT1X.IsEnabled = true;
                LT1Y.IsEnabled = true;
                T1XY.Visibility = Visibility.Hidden;
                T1XY.IsEnabled = false;
            }

            if (BProfileData[2 + 64 * MainPage.Define.NowProfile] == BProfileData[6 + 64 * MainPage.Define.NowProfile])//XY
            {
                T2X.Visibility = Visibility.Hidden;
                T2Y.Visibility = Visibility.Hidden;
                LT2X.Visibility = Visibility.Hidden;
                LT2Y.Visibility = Visibility.Hidden;
                T2X.IsEnabled = false;
                T2Y.IsEnabled = false;
                LT2X.IsEnabled = false;
                LT2Y.IsEnabled = false;
                T2XY.Visibility = Visibility.Visible;
                T2XY.IsEnabled = true;
            }
            else
            {
                T2X.Visibility = Visibility.Visible;
                T2Y.Visibility = Visibility.Visible;
                LT2X.Visibility = Visibility.Visible;
                LT2Y.Visibility = Visibility.Visible;
                T2X.IsEnabled = true;
                T2Y.IsEnabled = true;
                LT2X.IsEnabled = true;
                LT2Y.IsEnabled = true;
                T2XY.Visibility = Visibility.Hidden;
                T2XY.IsEnabled = false;
            }

            if (BProfileData[3 + 64 * MainPage.Define.NowProfile] == BProfileData[7 + 64 * MainPage.Define.NowProfile])//XY
            {
                T3X.Visibility = Visibility.Hidden;
                T3Y.Visibility = Visibility.Hidden;
                LT3X.Visibility = Visibility.Hidden;
                LT3Y.Visibility = Visibility.Hidden;
                T3X.IsEnabled = false;
                T3Y.IsEnabled = false;
                LT3X.IsEnabled = false;
                LT3Y.IsEnabled = false;
                T3XY.Visibility = Visibility.Visible;
                T3XY.IsEnabled = true;
            }
            else
            {
                T3X.Visibility = Visibility.Visible;
                T3Y.Visibility = Visibility.Visible;
                LT3X.Visibility = Visibility.Visible;
                LT3Y.Visibility = Visibility.Visible;
                T3X.IsEnabled = true;
                T3Y.IsEnabled = true;
                LT3X.IsEnabled = true;
                LT3Y.IsEnabled = true;
                T3XY.Visibility = Visibility.Hidden;
                T3XY.IsEnabled = false;
            }

            if (BProfileData[4 + 64 * MainPage.Define.NowProfile] == BProfileData[8 + 64 * MainPage.Define.NowProfile])//XY
            {
                T4X.Visibility = Visibility.Hidden;
                T4Y.Visibility = Visibility.Hidden;
                LT4X.Visibility = Visibility.Hidden;
                LT4Y.Visibility = Visibility.Hidden;
                T4X.IsEnabled = false;
                T4Y.IsEnabled = false;
                LT4X.IsEnabled = false;
                LT4Y.IsEnabled = false;
                T4XY.Visibility = Visibility.Visible;
                T4XY.IsEnabled = true;
            }
            else
            {
                T4X.Visibility = Visibility.Visible;
                T4Y.Visibility = Visibility.Visible;
                LT4X.Visibility = Visibility.Visible;
                LT4Y.Visibility = Visibility.Visible;
                T4X.IsEnabled = true;
                T4Y.IsEnabled = true;
                LT4X.IsEnabled = true;
                LT4Y.IsEnabled = true;
                T4XY.Visibility = Visibility.Hidden;
                T4XY.IsEnabled = false;
            }
            // Each byte goes through A95PathSliderValue to get a slider position, then through
            // PathDPIValue to get display text. The X boxes read offsets 5 to 8, the Y boxes read
            // offsets 1 to 4, and the XY box reuses the X byte.
            T1X.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[5 + 64 * MainPage.Define.NowProfile]));
            T1Y.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[1 + 64 * MainPage.Define.NowProfile]));
            T1XY.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[5 + 64 * MainPage.Define.NowProfile]));

            T2X.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[6 + 64 * MainPage.Define.NowProfile]));
            T2Y.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[2 + 64 * MainPage.Define.NowProfile]));
            T2XY.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[6 + 64 * MainPage.Define.NowProfile]));

            T3X.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[7 + 64 * MainPage.Define.NowProfile]));
            T3Y.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[3 + 64 * MainPage.Define.NowProfile]));
            T3XY.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[7 + 64 * MainPage.Define.NowProfile]));

            T4X.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[8 + 64 * MainPage.Define.NowProfile]));
            T4Y.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[4 + 64 * MainPage.Define.NowProfile]));
            T4XY.Text = MainPage.Functions.PathDPIValue(MainPage.Functions.A95PathSliderValue(BProfileData[8 + 64 * MainPage.Define.NowProfile]));

            // Only the active stage's values are loaded into the sliders; the other stages appear
            // only in their text boxes.
            switch (c)
            {
                case 0:
                    if (BProfileData[1 + 64 * MainPage.Define.NowProfile] == BProfileData[5 + 64 * MainPage.Define.NowProfile])//XY
                    {
                        // Setting the box true and then false makes an Unchecked transition happen
                        // even if it was already unchecked, so the single-slider layout is
                        // applied. Because windowisactive is still false, that handler does not
                        // copy slider values.
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;
                        // windowisactive is true again by this point, so if the value changes,
                        // SenSlider_ValueChanged writes it to both the X and Y offsets of the
                        // stage on top.
                        SenSlider.Value = MainPage.Functions.A95PathSliderValue(BProfileData[1 + 64 * MainPage.Define.NowProfile]);
                    }
                    else
                    {
                        // In the unlinked case the two-slider grid is shown directly. The
                        // false-then-true toggle makes a Checked transition happen, and the X and
                        // Y sliders are then set separately so each writes only its own offset.
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        SenSliderX.Value = MainPage.Functions.A95PathSliderValue(BProfileData[5 + 64 * MainPage.Define.NowProfile]);
                        SenSliderY.Value = MainPage.Functions.A95PathSliderValue(BProfileData[1 + 64 * MainPage.Define.NowProfile]);
                    }
                    break;
                case 1:
                    if (BProfileData[2 + 64 * MainPage.Define.NowProfile] == BProfileData[6 + 64 * MainPage.Define.NowProfile])//XY
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;
                        SenSlider.Value = MainPage.Functions.A95PathSliderValue(BProfileData[2 + 64 * MainPage.Define.NowProfile]);
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        SenSliderX.Value = MainPage.Functions.A95PathSliderValue(BProfileData[6 + 64 * MainPage.Define.NowProfile]);
                        SenSliderY.Value = MainPage.Functions.A95PathSliderValue(BProfileData[2 + 64 * MainPage.Define.NowProfile]);
                    }
                    break;
                case 2:
                    if (BProfileData[3 + 64 * MainPage.Define.NowProfile] == BProfileData[7 + 64 * MainPage.Define.NowProfile])//XY
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;
                        SenSlider.Value = MainPage.Functions.A95PathSliderValue(BProfileData[3 + 64 * MainPage.Define.NowProfile]);
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        SenSliderX.Value = MainPage.Functions.A95PathSliderValue(BProfileData[7 + 64 * MainPage.Define.NowProfile]);
                        SenSliderY.Value = MainPage.Functions.A95PathSliderValue(BProfileData[3 + 64 * MainPage.Define.NowProfile]);
                    }
                    break;
                case 3:
                    if (BProfileData[4 + 64 * MainPage.Define.NowProfile] == BProfileData[8 + 64 * MainPage.Define.NowProfile])//XY
                    {
                        LinkB2.IsChecked = true;
                        LinkB2.IsChecked = false;
                        windowisactive = true;
                        SenSlider.Value = MainPage.Functions.A95PathSliderValue(BProfileData[4 + 64 * MainPage.Define.NowProfile]);
                    }
                    else
                    {
                        SenSliderGrid.Visibility = Visibility.Visible;
                        SenSlider.Visibility = Visibility.Hidden;
                        XY.Visibility = Visibility.Hidden;
                        LinkB2.IsChecked = false;
                        LinkB2.IsChecked = true;
                        windowisactive = true;
                        SenSliderX.Value = MainPage.Functions.A95PathSliderValue(BProfileData[8 + 64 * MainPage.Define.NowProfile]);
                        SenSliderY.Value = MainPage.Functions.A95PathSliderValue(BProfileData[4 + 64 * MainPage.Define.NowProfile]);
                    }
                    break;
            }
        }
        #endregion

        #region EventHandle

        #region HandleAPI
        /// <summary>
        /// Window message hook installed in Window_Loaded. It reacts only to message 0x00FF with
        /// wParam 0x1A4 or 0x2A4. It always returns IntPtr.Zero and never sets handled, so every
        /// message still reaches normal processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (Msg)
            {
                case 0x00FF:
                    string keydata = string.Format("{0:X8}", (int)lParam);
                    int keyid = (int)wParam;
                    switch (keyid)
                    {
                        case 0x1A4:
                        case 0x2A4:
                            // Reloads from the shared EEPROM.EEPROMAddress.ProfileData rather than
                            // from the array given to the constructor, so the dialog picks up
                            // whatever that shared array holds when the message arrives.
                            initData(EEPROM.EEPROMAddress.ProfileData);
                            break;
                    }
                    break;
            }
            return IntPtr.Zero;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            (HwndSource.FromHwnd(new WindowInteropHelper(this).Handle)).AddHook(new HwndSourceHook(WndProc));
            // ApplyB is disabled after the constructor's initial decode, which may have enabled it
            // through the selection and radio handlers. The window therefore opens with nothing
            // pending to apply.
            windowisactive = true;
            ApplyB.IsEnabled = false;
        }
        #endregion
        /// <summary>
        /// 移動視窗
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //如果滑鼠座標<545即在上方未被匡起的區域
            try
            {
                // Only a press inside the strip 545 pixels wide and 33 high at the top starts a
                // drag. The position comes from the last MouseMove, not from this event. DragMove
                // throws InvalidOperationException if the left button is no longer down, and the
                // catch below swallows it.
                if (WindowMouseXY.X < 545 && WindowMouseXY.Y < 33)
                {
                    DragMove();
                }
            }
            catch (InvalidOperationException) { }
        }
        /// <summary>
        /// 滑鼠座標重制，變數WindowMouseXY是視窗滑鼠座標
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            // Keeps the pointer position relative to the window up to date for the drag check in
            // Window_MouseLeftButtonDown.
            WindowMouseXY = Mouse.GetPosition(this);
        }

        private void ApplyB_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover feedback: the label's background image changes to the ON image, and back to
            // the OFF image on leave.
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonON.png", UriKind.Absolute), Color1);
        }

        private void ApplyB_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/KeyButtonOFF.png", UriKind.Absolute), Color1);
        }

        private void ApplyB_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled stops it bubbling on to ancestor handlers that skip
            // handled events; the click is still acted on in MouseLeftButtonUp.
            e.Handled = true;
        }

        /// <summary>
        /// Discards edits by copying the shared EEPROM.EEPROMAddress.ProfileData back into the
        /// working copy from index 4 onward, then closes the dialog with a false result. Setting
        /// DialogResult closes the window only when it was opened with ShowDialog.
        /// </summary>
        private void CancelB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int i = 4; BProfileData.Length > i; i++)
            {
                if (BProfileData[i] != EEPROM.EEPROMAddress.ProfileData[i])
                {
                    BProfileData[i] = EEPROM.EEPROMAddress.ProfileData[i];
                }
            }
            this.DialogResult = false;
        }

        /// <summary>
        /// Commits the dialog: every byte of the working copy that differs is written into the
        /// shared EEPROM.EEPROMAddress.ProfileData, starting at index 0. A feature report is then
        /// sent to the mouse, and the dialog closes with a true result.
        /// </summary>
        private void OKB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The loop indexes the shared array by the working copy's length, so the shared array
            // must be at least as long as the buffer passed to the constructor.
            for (int i = 0; BProfileData.Length > i; i++)
            {
                if (BProfileData[i] != EEPROM.EEPROMAddress.ProfileData[i])
                {
                    EEPROM.EEPROMAddress.ProfileData[i] = BProfileData[i];
                }
            }
            byte[] wdata = { 0x00, 0xc4, 0x00, 0x00 };
            MainPage.Functions.SetFeature(wdata, MainPage.Define.MouseDevice, 9);
            this.DialogResult = true;
        }

        /// <summary>
        /// Copies changed bytes from index 4 onward into the second buffer and sends a feature
        /// report. Its third byte is 0x01, where the OK handler sends 0x00. Unlike OK, it leaves
        /// EEPROM.EEPROMAddress.ProfileData unchanged and keeps the dialog open.
        /// </summary>
        private void ApplyB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int i = 4; BProfileData.Length > i; i++)
            {
                if (BProfileData[i] != BProfileRawData[i])
                {
                    BProfileRawData[i] = BProfileData[i];
                }
            }
            byte[] wdata = { 0x00, 0xc4, 0x01, 0x00 };
            MainPage.Functions.SetFeature(wdata, MainPage.Define.MouseDevice, 9);
        }

        /// <summary>
        /// Writes a new stage count into the high nibble, keeps the report-rate bits, and pulls the
        /// active stage down if it no longer fits. For example, with "00110010" (3 stages, stage
        /// index 2) and index 1 chosen, the stage is clamped to "01" and D2 is brought forward.
        /// That gives "0010" + "00" + "01" = 0x21, which shows D1 and D2.
        /// </summary>
        private void DLEVELS_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string s = Convert.ToString(BProfileData[64 * MainPage.Define.NowProfile], 2);
            if (s.Length < 8)
            {
                int count = 0;
                while (s.Length < 8)
                {
                    s = "0" + s;
                    count++;
                }
            }
            string fs, s1;
            // fs holds the current active-stage bits and s1 the report-rate bits; the byte is
            // rebuilt from these two pieces around the new count.
            fs = s.Substring(6, 2);
            s1 = s.Substring(4, 2);
            switch ((DLEVELS.SelectedIndex))
            {
                case 0:
                    // If the active stage is still within the new count, fs and the ZIndex values
                    // stay as they are, so the visible panel does not change.
                    if (Convert.ToInt16(fs, 2) > 0)
                    {
                        Panel.SetZIndex(D1, 1);
                        Panel.SetZIndex(D2, 0);
                        Panel.SetZIndex(D3, 0);
                        Panel.SetZIndex(D4, 0);
                        fs = "00";
                    }
                    // The literal prefix is the new stage count in four binary digits: index 0
                    // writes 1, index 1 writes 2, and so on. It must match the decoding in
                    // SwitchDPI.
                    s = "0001" + s1 + fs;
                    BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte(s, 2);
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Hidden;
                    D3.Visibility = Visibility.Hidden;
                    D4.Visibility = Visibility.Hidden;
                    break;
                case 1:
                    if (Convert.ToInt16(fs, 2) > 1)
                    {
                        Panel.SetZIndex(D1, 0);
                        Panel.SetZIndex(D2, 1);
                        Panel.SetZIndex(D3, 0);
                        Panel.SetZIndex(D4, 0);
                        fs = "01";
                    }
                    s = "0010" + s1 + fs;
                    BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte(s, 2);
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Hidden;
                    D4.Visibility = Visibility.Hidden;
                    break;
                case 2:
                    if (Convert.ToInt16(fs, 2) > 2)
                    {
                        Panel.SetZIndex(D1, 0);
                        Panel.SetZIndex(D2, 0);
                        Panel.SetZIndex(D3, 1);
                        Panel.SetZIndex(D4, 0);
                        fs = "10";
                    }
                    s = "0011" + s1 + fs;
                    BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte(s, 2);
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Visible;
                    D4.Visibility = Visibility.Hidden;
                    break;
                case 3:
                    if (Convert.ToInt16(fs, 2) > 3)
                    {
                        Panel.SetZIndex(D1, 0);
                        Panel.SetZIndex(D2, 0);
                        Panel.SetZIndex(D3, 0);
                        Panel.SetZIndex(D4, 1);
                        fs = "11";
                    }
                    s = "0100" + s1 + fs;
                    BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte(s, 2);
                    D1.Visibility = Visibility.Visible;
                    D2.Visibility = Visibility.Visible;
                    D3.Visibility = Visibility.Visible;
                    D4.Visibility = Visibility.Visible;
                    break;
            }
            // Refreshes the text boxes and sliders for the possibly clamped stage, then enables
            // Apply because the buffer has changed.
            UpdateDPIUIValue(Convert.ToByte(fs, 2));
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Handles the press so it does not bubble further; stage selection happens on release in
        /// D1_MouseLeftButtonUp.
        /// </summary>
        private void D1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Shared release handler for the four stage panels, told apart by the sender's Name. It
        /// rewrites the low two bits of the profile byte to the clicked stage, brings that panel
        /// forward, and loads its values into the sliders. The text-box handlers call it directly
        /// with a panel as sender.
        /// </summary>
        private void D1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Cleared so the LinkB2 toggles below do not copy slider values; each branch sets it
            // again before assigning the slider whose change should be stored.
            windowisactive = false;
            string s;
            s = ((LinkB2.Background as ImageBrush).ImageSource).ToString();
            s = Convert.ToString(BProfileData[64 * MainPage.Define.NowProfile], 2);
            if (s.Length < 8)
            {
                int count = 0;
                while (s.Length < 8)
                {
                    s = "0" + s;
                    count++;
                }
            }

            if (((Grid)sender).Name == "D1")
            {
                // Keeps the first six characters (stage count and report rate) and replaces the
                // stage bits. For example, "00100101" clicked on D1 becomes "00100100".
                BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte(s.Substring(0, 6) + "00", 2);
                Panel.SetZIndex(D1, 1);
                Panel.SetZIndex(D2, 0);
                Panel.SetZIndex(D3, 0);
                Panel.SetZIndex(D4, 0);
                // Same linked test as in UpdateDPIUIValue: equal Y and X bytes give the single
                // slider, and different bytes give the separate X and Y sliders. The same pattern
                // repeats for D2 to D4 with their own offsets.
                if (BProfileData[1 + 64 * MainPage.Define.NowProfile] == BProfileData[5 + 64 * MainPage.Define.NowProfile])//XY
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = MainPage.Functions.A95PathSliderValue(BProfileData[1 + 64 * MainPage.Define.NowProfile]);
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = MainPage.Functions.A95PathSliderValue(BProfileData[5 + 64 * MainPage.Define.NowProfile]);
                    SenSliderY.Value = MainPage.Functions.A95PathSliderValue(BProfileData[1 + 64 * MainPage.Define.NowProfile]);
                }
            }
            else if (((Grid)sender).Name == "D2")
            {
                BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte(s.Substring(0, 6) + "01", 2);
                Panel.SetZIndex(D1, 0);
                Panel.SetZIndex(D2, 1);
                Panel.SetZIndex(D3, 0);
                Panel.SetZIndex(D4, 0);
                if (BProfileData[2 + 64 * MainPage.Define.NowProfile] == BProfileData[6 + 64 * MainPage.Define.NowProfile])//XY
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = MainPage.Functions.A95PathSliderValue(BProfileData[2 + 64 * MainPage.Define.NowProfile]);
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = MainPage.Functions.A95PathSliderValue(BProfileData[6 + 64 * MainPage.Define.NowProfile]);
                    SenSliderY.Value = MainPage.Functions.A95PathSliderValue(BProfileData[2 + 64 * MainPage.Define.NowProfile]);
                }
            }
            else if (((Grid)sender).Name == "D3")
            {
                BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte(s.Substring(0, 6) + "10", 2);
                Panel.SetZIndex(D1, 0);
                Panel.SetZIndex(D2, 0);
                Panel.SetZIndex(D3, 1);
                Panel.SetZIndex(D4, 0);
                if (BProfileData[3 + 64 * MainPage.Define.NowProfile] == BProfileData[7 + 64 * MainPage.Define.NowProfile])//XY
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = MainPage.Functions.A95PathSliderValue(BProfileData[3 + 64 * MainPage.Define.NowProfile]);
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = MainPage.Functions.A95PathSliderValue(BProfileData[7 + 64 * MainPage.Define.NowProfile]);
                    SenSliderY.Value = MainPage.Functions.A95PathSliderValue(BProfileData[3 + 64 * MainPage.Define.NowProfile]);
                }
            }
            else if (((Grid)sender).Name == "D4")
            {
                BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte(s.Substring(0, 6) + "11", 2);
                Panel.SetZIndex(D1, 0);
                Panel.SetZIndex(D2, 0);
                Panel.SetZIndex(D3, 0);
                Panel.SetZIndex(D4, 1);
                if (BProfileData[4 + 64 * MainPage.Define.NowProfile] == BProfileData[8 + 64 * MainPage.Define.NowProfile])//XY
                {
                    LinkB2.IsChecked = true;
                    LinkB2.IsChecked = false;
                    windowisactive = true;
                    SenSlider.Value = MainPage.Functions.A95PathSliderValue(BProfileData[4 + 64 * MainPage.Define.NowProfile]);
                }
                else
                {
                    SenSliderGrid.Visibility = Visibility.Visible;
                    SenSlider.Visibility = Visibility.Hidden;
                    XY.Visibility = Visibility.Hidden;
                    LinkB2.IsChecked = false;
                    LinkB2.IsChecked = true;
                    windowisactive = true;
                    SenSliderX.Value = MainPage.Functions.A95PathSliderValue(BProfileData[8 + 64 * MainPage.Define.NowProfile]);
                    SenSliderY.Value = MainPage.Functions.A95PathSliderValue(BProfileData[4 + 64 * MainPage.Define.NowProfile]);
                }
            }
            // Any stage click counts as a pending change, even when the clicked stage was already
            // active.
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Shared value handler for SenSliderX, SenSliderY and SenSlider, told apart by Name. It
        /// snaps the value to a whole number and moves the matching value label. It then stores the
        /// converted byte for the stage whose panel has ZIndex 1. The X slider writes offsets 5 to
        /// 8, the Y slider offsets 1 to 4, and the single slider writes both, which keeps the stage
        /// linked.
        /// </summary>
        private void SenSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Skipped while a refresh is running, so code-driven slider moves do not overwrite the
            // buffer or enable Apply.
            if (windowisactive)
            {
                // The null checks cover events raised before the value labels X, Y and XY are
                // created.
                if (X != null && Y != null && XY != null)
                {
                    ((Slider)sender).Value = Convert.ToInt32(((Slider)sender).Value);
                    // Rounding the value above sets it again, which re-enters this handler with a
                    // whole number. The work below then runs for the rounded value as well.
                    if (((Slider)sender).Name == "SenSliderX")
                    {
                        // The label follows the thumb at 5.8 pixels per step from a left edge of
                        // 11. For example, value 10 gives 11 + 9 * 5.8 = 63.2. The Y label uses
                        // the same formula with a top margin of 33.
                        X.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 5.8, 4, 0, 0);
                        X.Content = MainPage.Functions.PathDPIValue(((Slider)sender).Value);
                        if(Panel.GetZIndex(D1)==1)
                        {
                            T1X.Text = X.Content.ToString();
                            BProfileData[5 + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D2) == 1)
                        {
                            T2X.Text = X.Content.ToString();
                            BProfileData[6 + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D3) == 1)
                        {
                            T3X.Text = X.Content.ToString();
                            BProfileData[7 + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D4) == 1)
                        {
                            T4X.Text = X.Content.ToString();
                            BProfileData[8 + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                    }
                    else if (((Slider)sender).Name == "SenSliderY")
                    {
                        Y.Margin = new Thickness(11 + (((Slider)sender).Value - 1) * 5.8, 33, 0, 0);
                        Y.Content = MainPage.Functions.PathDPIValue(((Slider)sender).Value);
                        if (Panel.GetZIndex(D1) == 1)
                        {
                            T1Y.Text = Y.Content.ToString();
                            BProfileData[1 + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D2) == 1)
                        {
                            T2Y.Text = Y.Content.ToString();
                            BProfileData[2 + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D3) == 1)
                        {
                            T3Y.Text = Y.Content.ToString();
                            BProfileData[3 + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D4) == 1)
                        {
                            T4Y.Text = Y.Content.ToString();
                            BProfileData[4 + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                    }
                    else if (((Slider)sender).Name == "SenSlider")
                    {
                        // The single-slider label starts at 80 pixels and sits 214 pixels down,
                        // but steps by the same 5.8 pixels per value.
                        XY.Margin = new Thickness(80 + (((Slider)sender).Value - 1) * 5.8, 214, 0, 0);
                        XY.Content = MainPage.Functions.PathDPIValue(((Slider)sender).Value);
                        if (Panel.GetZIndex(D1) == 1)
                        {
                            T1XY.Text = XY.Content.ToString();
                            BProfileData[1 + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                            BProfileData[5 + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D2) == 1)
                        {
                            T2XY.Text = XY.Content.ToString();
                            BProfileData[2 + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                            BProfileData[6 + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D3) == 1)
                        {
                            T3XY.Text = XY.Content.ToString();
                            BProfileData[3 + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                            BProfileData[7 + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                        else if (Panel.GetZIndex(D4) == 1)
                        {
                            T4XY.Text = XY.Content.ToString();
                            BProfileData[4 + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                            BProfileData[8 + 64 * MainPage.Define.NowProfile] = MainPage.Functions.A95PathDPIValue(((Slider)sender).Value);
                        }
                    }
                }
                // Any user move of a slider enables Apply, even when no stage panel had ZIndex 1
                // and nothing was written.
                ApplyB.IsEnabled = true;
            }
        }

        /// <summary>
        /// Shared Checked handler for the four report-rate buttons. It replaces characters 4 to 5
        /// of the padded profile byte and keeps the stage count and active stage. For example,
        /// "00100101" with P125 checked becomes "00101101" (0x2D).
        /// </summary>
        private void P125_Checked(object sender, RoutedEventArgs e)
        {
            string s = Convert.ToString(BProfileData[64 * MainPage.Define.NowProfile], 2);
            if (s.Length < 8)
            {
                int count = 0;
                while (s.Length < 8)
                {
                    s = "0" + s;
                    count++;
                }
            }
            if (((RadioButton)sender).Name == "P125")
            {
                BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte(s.Substring(0, 4) + "11" + s.Substring(6, 2), 2);
            }
            else if (((RadioButton)sender).Name == "P250")
            {
                BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte(s.Substring(0, 4) + "10" + s.Substring(6, 2), 2);
            }
            else if (((RadioButton)sender).Name == "P500")
            {
                BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte(s.Substring(0, 4) + "01" + s.Substring(6, 2), 2);
            }
            else if (((RadioButton)sender).Name == "P1000")
            {
                BProfileData[64 * MainPage.Define.NowProfile] = Convert.ToByte(s.Substring(0, 4) + "00" + s.Substring(6, 2), 2);
            }
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Sends every change of the lift-off slider straight to the device, without waiting for OK
        /// or Apply. The null check skips events raised while InitializeComponent runs, before
        /// initData has created the buffer.
        /// </summary>
        private void LiftOFFSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (BProfileData != null)
            {
                // Rounding the value sets it again and re-enters the handler with the whole
                // number, so the report below is sent for that value as well.
                LiftOFFSlider.Value = Convert.ToInt16(LiftOFFSlider.Value);
                // The value's low hex digit is placed after a fixed high digit 2. For example, 7
                // formats as "07", giving "27" and the byte 0x27; 10 formats as "0A", giving 0x2A.
                // This is the same digit that initData reads from byte 2 of the device reply.
                byte[] wdata = { 0x00, 0xDE, 0x8E, Convert.ToByte("2" + string.Format("{0:X2}", (int)LiftOFFSlider.Value).Substring(1, 1), 16), 0x00 };
                MainPage.Functions.SetFeature(wdata, MainPage.Define.MouseDevice, 9);
            }
        }

        /// <summary>
        /// Filters the DPI text boxes: only top-row and keypad digits 0 to 9 get through. Every
        /// other key is marked handled, so the box ignores it.
        /// </summary>
        private void T1X_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.D0 && e.Key != Key.D1 && e.Key != Key.D2 && e.Key != Key.D3 && e.Key != Key.D4 && e.Key != Key.D5 && e.Key != Key.D6 && e.Key != Key.D7 && e.Key != Key.D8 && e.Key != Key.D9 && e.Key != Key.NumPad0 && e.Key != Key.NumPad1 && e.Key != Key.NumPad2 && e.Key != Key.NumPad3 && e.Key != Key.NumPad4 && e.Key != Key.NumPad5 && e.Key != Key.NumPad6 && e.Key != Key.NumPad7 && e.Key != Key.NumPad8 && e.Key != Key.NumPad9)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shared TextChanged handler for the separate X and Y boxes. It caps input at four
        /// characters and 5700, then moves the matching slider to the text divided by 100 with
        /// integer division. For example, "3250" sets the slider to 32. Changing Text inside the
        /// handler raises it again with the corrected text.
        /// </summary>
        private void T1X_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (((TextBox)sender).Text.Length > 4)
            {
                ((TextBox)sender).Text = ((TextBox)sender).Text.Remove(4);
            }
            try
            {
                // Empty or non-numeric text makes Convert throw; the empty catch leaves the text
                // as it is.
                if (Convert.ToInt32(((TextBox)sender).Text) > 5700)
                {
                    ((TextBox)sender).Text = 5700.ToString();
                }
            }
            catch (SystemException) { }
            if (windowisactive)
            {
                // The slider is picked by whether the box's Name contains "X": the X boxes drive
                // SenSliderX, and every other box routed here drives SenSliderY.
                if (((TextBox)sender).Name.Contains("X"))
                {
                    try
                    {
                        // Only the slider is set here; its ValueChanged handler writes the buffer
                        // and may rewrite the box text in the rounded DPI format.
                        SenSliderX.Value = (Convert.ToInt32(((TextBox)sender).Text) / 100);
                    }
                    catch (SystemException) { }
                }
                else
                {
                    try
                    {
                        SenSliderY.Value = (Convert.ToInt32(((TextBox)sender).Text) / 100);
                    }
                    catch (SystemException) { }
                }
            }
            ((TextBox)sender).Select(((TextBox)sender).Text.Length, 0);
        }

        /// <summary>
        /// Clicking a box on a stage that is not active first selects that stage through the shared
        /// panel handler, then gives the box back its focus, so typing edits the stage the user
        /// clicked.
        /// </summary>
        private void T1X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D1) == 0)
            {
                // The panel itself is passed as sender because D1_MouseLeftButtonUp picks the
                // stage by the sender's Name. T2X to T4X below pass D2 to D4.
                D1_MouseLeftButtonUp(D1, e);
                ((Control)sender).Focus();
            }
        }

        private void T2X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D2) == 0)
            {
                D1_MouseLeftButtonUp(D2, e);
                ((Control)sender).Focus();
            }
        }

        private void T3X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D3) == 0)
            {
                D1_MouseLeftButtonUp(D3, e);
                ((Control)sender).Focus();
            }
        }

        private void T4X_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Panel.GetZIndex(D4) == 0)
            {
                D1_MouseLeftButtonUp(D4, e);
                ((Control)sender).Focus();
            }
        }

        /// <summary>
        /// Same four-character and 5700 caps as the X and Y boxes, but the linked box always drives
        /// SenSlider. Its handler then writes both the X and Y offsets of the active stage.
        /// </summary>
        private void T1XY_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (((TextBox)sender).Text.Length > 4)
            {
                ((TextBox)sender).Text = ((TextBox)sender).Text.Remove(4);
            }
            try
            {
                if (Convert.ToInt32(((TextBox)sender).Text) > 5700)
                {
                    ((TextBox)sender).Text = 5700.ToString();
                }
            }
            catch (SystemException) { }
            if (windowisactive)
            {
                try
                {
                    SenSlider.Value = (Convert.ToInt32(((TextBox)sender).Text) / 100);
                }
                catch (SystemException) { }
            }
            ((TextBox)sender).Select(((TextBox)sender).Text.Length, 0);
        }

        /// <summary>
        /// Switches the active stage to separate X and Y editing: it shows the two-slider grid and
        /// swaps that stage's XY box for its X and Y boxes. For a user toggle, both sliders start
        /// at the linked value, and their handlers then write it to the stage's X and Y offsets.
        /// </summary>
        private void LinkB2_Checked(object sender, RoutedEventArgs e)
        {
            SenSliderGrid.Visibility = Visibility.Visible;
            SenSlider.Visibility = Visibility.Hidden;
            XY.Visibility = Visibility.Hidden;
            // During a refresh the copy is skipped, because the refresh sets SenSliderX and
            // SenSliderY itself right afterwards.
            if (windowisactive)
            {
                SenSliderX.Value = SenSlider.Value;
                SenSliderY.Value = SenSlider.Value;
            }
            // Only the stage on top has its boxes switched; the other stages keep the layout from
            // the last refresh.
            if (Panel.GetZIndex(D1) == 1)
            {
                T1X.Visibility = Visibility.Visible;
                T1Y.Visibility = Visibility.Visible;
                LT1X.Visibility = Visibility.Visible;
                LT1Y.Visibility = Visibility.Visible;
                T1X.IsEnabled = true;
                T1Y.IsEnabled = true;
                LT1X.IsEnabled = true;
                LT1Y.IsEnabled = true;
                T1XY.Visibility = Visibility.Hidden;
                T1XY.IsEnabled = false;
            }
            else if (Panel.GetZIndex(D2) == 1)
            {
                T2X.Visibility = Visibility.Visible;
                T2Y.Visibility = Visibility.Visible;
                LT2X.Visibility = Visibility.Visible;
                LT2Y.Visibility = Visibility.Visible;
                T2X.IsEnabled = true;
                T2Y.IsEnabled = true;
                LT2X.IsEnabled = true;
                LT2Y.IsEnabled = true;
                T2XY.Visibility = Visibility.Hidden;
                T2XY.IsEnabled = false;
            }
            else if (Panel.GetZIndex(D3) == 1)
            {
                T3X.Visibility = Visibility.Visible;
                T3Y.Visibility = Visibility.Visible;
                LT3X.Visibility = Visibility.Visible;
                LT3Y.Visibility = Visibility.Visible;
                T3X.IsEnabled = true;
                T3Y.IsEnabled = true;
                LT3X.IsEnabled = true;
                LT3Y.IsEnabled = true;
                T3XY.Visibility = Visibility.Hidden;
                T3XY.IsEnabled = false;
            }
            else if (Panel.GetZIndex(D4) == 1)
            {
                T4X.Visibility = Visibility.Visible;
                T4Y.Visibility = Visibility.Visible;
                LT4X.Visibility = Visibility.Visible;
                LT4Y.Visibility = Visibility.Visible;
                T4X.IsEnabled = true;
                T4Y.IsEnabled = true;
                LT4X.IsEnabled = true;
                LT4Y.IsEnabled = true;
                T4XY.Visibility = Visibility.Hidden;
                T4XY.IsEnabled = false;
            }
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Switches the active stage back to one linked value: it shows the single slider and swaps
        /// its X and Y boxes for the XY box. For a user toggle, the X slider's value is adopted for
        /// both axes.
        /// </summary>
        private void LinkB2_Unchecked(object sender, RoutedEventArgs e)
        {
            SenSliderGrid.Visibility = Visibility.Hidden;
            SenSlider.Visibility = Visibility.Visible;
            XY.Visibility = Visibility.Visible;
            if (windowisactive)
            {
                // ValueChanged fires only when the value actually changes, and that handler is
                // what writes X and Y together. If SenSlider already equals SenSliderX, it is
                // nudged one step away and then set back, so the write still happens.
                if (SenSlider.Value != SenSliderX.Value)
                {
                    SenSlider.Value = SenSliderX.Value;
                }
                else
                {
                    // At Minimum it steps up and at Maximum it steps down, so the nudge stays in
                    // range and still counts as a change. For example, with a Minimum of 1, the
                    // value goes 1 to 2 and back to 1.
                    if (SenSlider.Value == SenSlider.Minimum)
                    {
                        SenSlider.Value++;
                        SenSlider.Value = SenSliderX.Value;
                    }
                    else if (SenSlider.Value == SenSlider.Maximum)
                    {
                        SenSlider.Value--;
                        SenSlider.Value = SenSliderX.Value;
                    }
                    else
                    {
                        SenSlider.Value++;
                        SenSlider.Value = SenSliderX.Value;
                    }
                }
            }
            if (Panel.GetZIndex(D1) == 1)
            {
                T1X.Visibility = Visibility.Hidden;
                T1Y.Visibility = Visibility.Hidden;
                LT1X.Visibility = Visibility.Hidden;
                LT1Y.Visibility = Visibility.Hidden;
                T1X.IsEnabled = false;
                T1Y.IsEnabled = false;
                LT1X.IsEnabled = false;
                LT1Y.IsEnabled = false;
                T1XY.Visibility = Visibility.Visible;
                T1XY.IsEnabled = true;
            }
            else if (Panel.GetZIndex(D2) == 1)
            {
                T2X.Visibility = Visibility.Hidden;
                T2Y.Visibility = Visibility.Hidden;
                LT2X.Visibility = Visibility.Hidden;
                LT2Y.Visibility = Visibility.Hidden;
                T2X.IsEnabled = false;
                T2Y.IsEnabled = false;
                LT2X.IsEnabled = false;
                LT2Y.IsEnabled = false;
                T2XY.Visibility = Visibility.Visible;
                T2XY.IsEnabled = true;
            }
            else if (Panel.GetZIndex(D3) == 1)
            {
                T3X.Visibility = Visibility.Hidden;
                T3Y.Visibility = Visibility.Hidden;
                LT3X.Visibility = Visibility.Hidden;
                LT3Y.Visibility = Visibility.Hidden;
                T3X.IsEnabled = false;
                T3Y.IsEnabled = false;
                LT3X.IsEnabled = false;
                LT3Y.IsEnabled = false;
                T3XY.Visibility = Visibility.Visible;
                T3XY.IsEnabled = true;
            }
            else if (Panel.GetZIndex(D4) == 1)
            {
                T4X.Visibility = Visibility.Hidden;
                T4Y.Visibility = Visibility.Hidden;
                LT4X.Visibility = Visibility.Hidden;
                LT4Y.Visibility = Visibility.Hidden;
                T4X.IsEnabled = false;
                T4Y.IsEnabled = false;
                LT4X.IsEnabled = false;
                LT4Y.IsEnabled = false;
                T4XY.Visibility = Visibility.Visible;
                T4XY.IsEnabled = true;
            }
            ApplyB.IsEnabled = true;
        }

        /// <summary>
        /// Leaves the press unhandled so the text box still gets its normal mouse-down behaviour;
        /// the stage switch happens on release in the PreviewMouseLeftButtonUp handlers.
        /// </summary>
        private void T1X_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = false;
        }
        #endregion
    }
}
